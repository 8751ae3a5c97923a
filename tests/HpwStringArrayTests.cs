/*
 * Tests that HpwStringArray grows past 100 items, that InsertAt and RemoveAt shift later items,
 * and that Copy replaces contents while Append adds to them.
 */
using Xunit;
using メールが届いています;

public class HpwStringArrayTests
{
	[Fact]
	public void 追加は100を超えて伸び挿入と削除は後ろをずらしCopyとAppendは写す()
	{
		HpwStringArray ar = new HpwStringArray();
		for (int i = 0; i < 100; i++)
			ar.Add(i.ToString());
		ar.InsertAt(0, "先頭");
		ar.Add("最後");
		// GetUpperBound is the last index, so 102 items give 101.
		Assert.Equal(101, ar.GetUpperBound());
		Assert.Equal("先頭", ar.GetAt(0));
		Assert.Equal("99", ar.GetAt(100));
		Assert.Equal("最後", ar.GetAt(101));

		ar.RemoveAt(0);
		Assert.Equal("0", ar.GetAt(0));
		Assert.Equal("最後", ar.GetAt(100));

		HpwStringArray copy = new HpwStringArray();
		copy.Add("消える");
		copy.Copy(ar);
		copy.Append(ar);
		// Copy dropped "消える", so 101 + 101 items give 201.
		Assert.Equal(201, copy.GetUpperBound());
		Assert.Equal("0", copy.GetAt(0));
		Assert.Equal("0", copy.GetAt(101));
		Assert.Equal("最後", copy.GetAt(201));
	}
}
