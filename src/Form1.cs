/*
 * Runs the POP3 mail-check window. The constructor loads server, user and password for one account
 * number from a settings file; the check button saves them, clears the view and calls Stat. Stat
 * opens port 110, and StatSub logs in and walks the messages from the highest number down, taking
 * the size from LIST and the header from TOP n 0. It fills the list view and three parallel arrays
 * indexed by row, which ShowHonbun passes to 本文 for the body, HTML or log view. m_netStrm and
 * m_rdStrm are shared with Command and are set up anew by each Stat call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace メールが届いています
{
	public partial class Form1 : Form
	{
		string m_settingFile;
		NetworkStream m_netStrm;
		StreamReader m_rdStrm;
		// 一覧の行ごとのサイズ、受信日時、Message-ID (本文を読むときに使う)
		HpwStringArray m_msgSize = new HpwStringArray();
		HpwStringArray m_received = new HpwStringArray();
		HpwStringArray m_msgID = new HpwStringArray();

		public Form1(string[] sSet)
		{
			InitializeComponent();
			// sSet[0] is the account number, also used in the settings file name, so account 1
			// with name 仕事 gives the title suffix " #1 仕事".
			if (sSet[0] != "")
				this.Text += " #" + sSet[0] + " " + sSet[1];

			// アカウントごとの設定 (サーバー名、ユーザー名、パスワード)
			m_settingFile = Path.Combine(Application.StartupPath, "setting" + sSet[0] + ".txt");
			if (File.Exists(m_settingFile))
			{
				using (StreamReader sr = new StreamReader(m_settingFile))
				{
					textBoxServer.Text = sr.ReadLine();
					textBoxUser.Text = sr.ReadLine();
					textBoxPassword.Text = sr.ReadLine();
				}
			}
		}

		private void buttonSTAT_Click(object sender, EventArgs e)
		{
			// Settings are saved before connecting, so they are kept even if the check then fails.
			File.WriteAllLines(m_settingFile, new string[] { textBoxServer.Text, textBoxUser.Text, textBoxPassword.Text });
			listView1.Items.Clear();
			richTextBox1.Clear();
			// The arrays are cleared together with the list so that row i keeps matching index i.
			m_msgSize.RemoveAll();
			m_received.RemoveAll();
			m_msgID.RemoveAll();
			toolStripStatusLabel1.Text = Stat();
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowHonbun(false, false);
		}

		private void toolStripMenuItemHtml_Click(object sender, EventArgs e)
		{
			ShowHonbun(false, true);
		}

		private void toolStripMenuItemLog_Click(object sender, EventArgs e)
		{
			ShowHonbun(true, false);
		}

		// 選んだ行のメールの本文 (bRequestHtml なら HTML、bLog ならログ) を表示する。
		void ShowHonbun(bool bLog, bool bRequestHtml)
		{
			if (listView1.SelectedIndices.Count == 0) return;
			// MultiSelect is off, so the first selected index is the only one.
			int i = listView1.SelectedIndices[0];
			bool bThereIsHtml = false;
			richTextBox1.Text = new 本文(this).ReadHonbun(textBoxServer.Text, textBoxUser.Text, textBoxPassword.Text,
				m_msgSize.GetAt(i), m_received.GetAt(i), m_msgID.GetAt(i), bLog, ref bRequestHtml, ref bThereIsHtml);
		}

		// サーバーのメールを新しいものから順に一覧に入れ、結果を返す。
		string Stat()
		{
			TcpClient server;
			try
			{
				server = new TcpClient(textBoxServer.Text, 110);
			}
			catch (Exception)
			{
				return "server name error or 通信 error";
			}
			Cursor currentCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			string status;
			try
			{
				m_netStrm = server.GetStream();
				// With 10 s timeouts a silent server raises an exception that is caught below,
				// instead of blocking the window.
				m_netStrm.ReadTimeout = 10000;
				m_netStrm.WriteTimeout = 10000;
				m_rdStrm = new StreamReader(m_netStrm);
				status = StatSub();
				Command("QUIT");
			}
			catch (Exception e)
			{
				status = "An error occurred: " + e.Message;
			}
			server.Close();
			Cursor.Current = currentCursor;
			return status;
		}

		string StatSub()
		{
			if (!m_rdStrm.ReadLine().StartsWith("+OK")) return "server error";
			if (!Command("USER " + textBoxUser.Text).StartsWith("+OK")) return "user name error";
			if (!Command("PASS " + textBoxPassword.Text).StartsWith("+OK")) return "user name or password error";
			string response = Command("STAT");
			if (!response.StartsWith("+OK")) return "STAT error";
			// STAT answers "+OK count octets", so [1] is the message count; with 0 the loop does
			// not run.
			int msgLast = Convert.ToInt32(response.Split(' ')[1]);
			for (int i = msgLast; i >= 1; i--) // last msg から順に取る。
			{
				string cmd = "LIST " + i.ToString();
				response = Command(cmd);
				if (!response.StartsWith("+OK")) return cmd + "error";
				// LIST n answers "+OK n size", so [2] is the size in octets.
				string size = response.Split(' ')[2];
				cmd = "TOP " + i.ToString() + " 0";
				if (!Command(cmd).StartsWith("+OK")) return cmd + "error";
				List<string> header = new List<string>();
				// Reads the multi-line TOP reply up to its lone "." line.
				for (string line; (line = m_rdStrm.ReadLine()) != null && line != "."; )
					header.Add(line);

				string received = Class1.ReceivedSub(header);
				listView1.Items.Add(new ListViewItem(new string[] { received,
					DecodeHeader(Class1.HeaderSub(header, "from:")), DecodeHeader(Class1.HeaderSub(header, "subject:")), size }));
				m_msgSize.Add(size);
				m_received.Add(received);
				m_msgID.Add(Class1.MsgIdSub(header));
			}
			if (msgLast == 0) return "メールは届いていません";
			return msgLast.ToString() + "通のメールが届いています";
		}

		// コマンドを送り、応答の 1 行を返す。
		string Command(string cmd)
		{
			byte[] szData = Encoding.ASCII.GetBytes(cmd + "\r\n");
			m_netStrm.Write(szData, 0, szData.Length);
			return m_rdStrm.ReadLine();
		}

		// =?charset?B?…?= と =?charset?Q?…?= を戻す。
		string DecodeHeader(string text)
		{
			// Joins adjacent encoded words, so no space appears between their decoded text.
			text = Regex.Replace(text, @"\?=\s+=\?", "?==?");
			return Regex.Replace(text, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", m =>
			{
				try
				{
					Encoding encoding = Encoding.GetEncoding(m.Groups[1].Value);
					if (m.Groups[2].Value.ToUpper() == "B")
						return encoding.GetString(Convert.FromBase64String(m.Groups[3].Value));
					// In Q encoding an underscore stands for a space.
					return encoding.GetString(QuotedPrintable(m.Groups[3].Value.Replace('_', ' ')));
				}
				catch (Exception)
				{
					return m.Value; // 知らない charset や壊れた Base64 はそのまま出す。
				}
			});
		}

		// =XX をバイト XX に、ほかの文字はそのままバイトにする。
		public byte[] QuotedPrintable(string text)
		{
			List<byte> dat = new List<byte>();
			for (int i = 0; i < text.Length; i++)
			{
				// "=E3" becomes byte 0xE3 and i skips both digits; a "=" without two hex digits
				// after it is kept as itself.
				if (text[i] == '=' && i + 2 < text.Length && Uri.IsHexDigit(text[i + 1]) && Uri.IsHexDigit(text[i + 2]))
				{
					dat.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					dat.Add((byte)text[i]);
			}
			return dat.ToArray();
		}
	}
}
