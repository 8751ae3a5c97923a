using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using メールが届いています;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 試験用の POP3 サーバー (pop3/start.sh) に Form1 からつなぐ。
public class Form1Tests
{
	static Form1 Open()
	{
		// Written before the form is built because the constructor reads setting1.txt for account
		// "1".
		File.WriteAllLines(Path.Combine(Application.StartupPath, "setting1.txt"), new[] { "127.0.0.1", "test", "secret" });
		Form1 form = new Form1(new[] { "1", "仕事" });
		form.Show();
		return form;
	}

	static ListView MailList(Form1 form)
	{
		return (ListView)form.Controls["listView1"];
	}

	static string Status(Form1 form)
	{
		return ((StatusStrip)form.Controls["statusStrip1"]).Items[0].Text;
	}

	// STAT のあと一覧の row 行目を選び、menuItem があればそれを押して、本文の表示を返す。
	static string Read(Form1 form, int row, string menuItem = null)
	{
		ListView list = MailList(form);
		// Selecting a row fires SelectedIndexChanged, which loads the plain body; a menu click
		// then reloads the same row as HTML or log.
		list.Items[row].Selected = true;
		if (menuItem != null)
			list.ContextMenuStrip.Items[menuItem].PerformClick();
		return form.Controls["richTextBox1"].Text;
	}

	[Fact]
	public void 起動するとアカウントの設定を読み題名に番号と名前を出す()
	{
		using (Form1 form = Open())
		{
			Assert.Equal("メールが届いています #1 仕事", form.Text);
			Assert.Equal("127.0.0.1", form.Controls["textBoxServer"].Text);
			Assert.Equal("test", form.Controls["textBoxUser"].Text);
			Assert.Equal("secret", form.Controls["textBoxPassword"].Text);
		}
	}

	[Fact]
	public void STATはメールを新しい順に並べ件名を戻す()
	{
		using (Form1 form = Open())
		{
			form.buttonSTAT.PerformClick();
			Assert.Equal("4通のメールが届いています", Status(form));
			ListViewItem[] rows = MailList(form).Items.Cast<ListViewItem>().ToArray();
			Assert.Equal(new[] { "HTML only", "見積もり No.1", "二つの形式", "会議のお知らせ" }, rows.Select(r => r.SubItems[2].Text));
			// An unknown charset makes DecodeHeader leave the encoded word unchanged.
			Assert.Equal("=?unknown-8bit?Q?News?= <news@example.jp>", rows[0].SubItems[1].Text);
			// Converted to local time as the form does, so the expected text holds in any time
			// zone.
			string received = new DateTimeOffset(2026, 12, 7, 9, 15, 0, TimeSpan.FromHours(9)).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss");
			Assert.Equal(new[] { received, "山田 太郎 <yamada@example.jp>", "会議のお知らせ", "351" }, rows[3].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
		}
	}

	[Fact]
	public void パスワードが違うと状態行にエラーを出し一覧を空にする()
	{
		using (Form1 form = Open())
		{
			form.buttonSTAT.PerformClick();
			form.Controls["textBoxPassword"].Text = "wrong";
			// The second check, with a wrong password, must clear the rows left by the first.
			form.buttonSTAT.PerformClick();
			Assert.Equal("user name or password error", Status(form));
			Assert.Empty(MailList(form).Items);
		}
	}

	[Fact]
	public void 選んだメールの本文を表示する()
	{
		using (Form1 form = Open())
		{
			form.buttonSTAT.PerformClick();
			string multipart = Read(form, 2);
			Assert.Contains("テキストの本文です。", multipart);
			// The HTML part of the two-part message must not appear in the plain view.
			Assert.DoesNotContain("html", multipart);
			Assert.Contains("明日の会議は10時からです。", Read(form, 3));
			Assert.Contains("見積もりを送ります。", Read(form, 1));
		}
	}

	[Fact]
	public void 応答の途中で接続が切れると本文読み込みのエラーを出す()
	{
		// 127.0.0.2:110 で 1 通だけのサーバーになり、1 回目の接続は一覧に答え、2 回目は TOP の、3 回目は RETR の応答を "." の前で切る。
		string[] mail = { "Message-ID: <m5@example.jp>", "", "body" };
		TcpListener listener = new TcpListener(IPAddress.Parse("127.0.0.2"), 110);
		listener.Start();
		Task.Run(() =>
		{
			foreach (string cut in new[] { "", "TOP", "RETR" })
				using (TcpClient client = listener.AcceptTcpClient())
				{
					StreamReader rd = new StreamReader(client.GetStream());
					StreamWriter wr = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
					wr.WriteLine("+OK");
					for (string cmd; (cmd = rd.ReadLine()) != null; )
					{
						string name = cmd.Split(' ')[0];
						// Reports one message of 100 octets to both STAT and LIST.
						wr.WriteLine(name == "STAT" || name == "LIST" ? "+OK 1 100" : "+OK");
						if (name != "TOP" && name != "RETR") continue;
						foreach (string line in name == "TOP" ? mail.Take(1) : mail)
							wr.WriteLine(line);
						// Breaking leaves the using block and closes the socket before "." is
						// sent.
						if (name == cut) break;
						wr.WriteLine(".");
					}
				}
		});
		try
		{
			using (Form1 form = Open())
			{
				// Points the form at the scripted server after Open loaded 127.0.0.1.
				form.Controls["textBoxServer"].Text = "127.0.0.2";
				form.buttonSTAT.PerformClick();
				// The first read uses the second connection, cut in TOP; the log read uses the
				// third, cut in RETR.
				Assert.StartsWith("本文読み込み中にエラーが起きました。", Read(form, 0));
				Assert.StartsWith("本文読み込み中にエラーが起きました。", Read(form, 0, "toolStripMenuItemLog"));
			}
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void 右クリックのメニューでHTMLとログを表示する()
	{
		using (Form1 form = Open())
		{
			form.buttonSTAT.PerformClick();
			Assert.Contains("<p>HTMLの本文です。</p>", Read(form, 2, "toolStripMenuItemHtml"));
			string log = Read(form, 2, "toolStripMenuItemLog");
			Assert.Contains("RETR 2", log);
			Assert.Contains("Content-Transfer-Encoding: base64", log);
			Assert.Contains("QUIT", log);
		}
	}

	[Fact]
	public void HTMLだけのメールはHTMLメールがあると知らせる()
	{
		using (Form1 form = Open())
		{
			form.buttonSTAT.PerformClick();
			Assert.StartsWith("普通のメールはありません。HTMLメールがあります。", Read(form, 0));
		}
	}

	[Fact]
	public void サーバーから消えたメールは見つからないと知らせる()
	{
		using (Form1 form = Open())
		{
			form.buttonSTAT.PerformClick();
			try
			{
				// A second session deletes message 1 after the list was built; with four messages
				// listed newest first, that is row 3.
				using (TcpClient pop = new TcpClient("127.0.0.1", 110))
				{
					StreamReader rd = new StreamReader(pop.GetStream());
					StreamWriter wr = new StreamWriter(pop.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
					rd.ReadLine();
					foreach (string cmd in new[] { "USER test", "PASS secret", "DELE 1", "QUIT" })
					{
						wr.WriteLine(cmd);
						Assert.StartsWith("+OK", rd.ReadLine());
					}
				}
				Assert.StartsWith("該当するメールが見つかりません。", Read(form, 3));
			}
			finally
			{
				// 見本のメールボックスに戻す。
				string start = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../pop3/start.sh");
				// Runs even if an assertion fails, so later tests see the full mailbox.
				Process.Start("bash", "\"" + start + "\"").WaitForExit();
			}
		}
	}
}
