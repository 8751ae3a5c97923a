using System.IO;
using System.Windows.Forms;
using Xunit;
using メールが届いています;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Form1Tests
{
	[Fact]
	public void 起動するとアカウントの設定を読み題名に番号と名前を出す()
	{
		File.WriteAllLines(Path.Combine(Application.StartupPath, "setting1.txt"), new[] { "127.0.0.1", "test", "secret" });
		using (Form1 form = new Form1(new[] { "1", "仕事" }))
		{
			Assert.Equal("メールが届いています #1 仕事", form.Text);
			Assert.Equal("127.0.0.1", form.Controls["textBoxServer"].Text);
			Assert.Equal("test", form.Controls["textBoxUser"].Text);
			Assert.Equal("secret", form.Controls["textBoxPassword"].Text);
		}
	}
}
