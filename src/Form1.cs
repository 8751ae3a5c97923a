using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace メールが届いています
{
	public partial class Form1 : Form
	{
		string m_settingFile;

		public Form1(string[] sSet)
		{
			InitializeComponent();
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

		// =XX をバイト XX に、ほかの文字はそのままバイトにする。
		public byte[] QuotedPrintable(string text)
		{
			List<byte> dat = new List<byte>();
			for (int i = 0; i < text.Length; i++)
			{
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
