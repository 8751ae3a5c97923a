/*
 * Static helpers read values from a mail header held as a list of lines. HeaderSub finds the first
 * line that starts with a given name and joins the folded lines after it. ReceivedSub and MsgIdSub
 * build on HeaderSub.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace メールが届いています
{
	class Class1
	{
		// 最初の Received: ヘッダーの最後の ; の後の日時を、ローカル時刻の "yyyy/MM/dd HH:mm:ss" で返す。
		public static string ReceivedSub(List<string> list)
		{
			string received = HeaderSub(list, "received:");
			int n = received.LastIndexOf(';');
			if (n < 0) return "";
			string date = Regex.Replace(received.Substring(n + 1), @"\(.*?\)", "").Trim();
			// Rewrites a trailing zone such as +0900 as +09:00 before TryParse runs.
			date = Regex.Replace(date, @"([+-]\d\d)(\d\d)$", "$1:$2");
			DateTimeOffset time;
			if (!DateTimeOffset.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out time))
				return "";
			return time.LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss");
		}

		// Message-ID: ヘッダーの値を返す。
		public static string MsgIdSub(List<string> list)
		{
			return HeaderSub(list, "message-id:");
		}

		// 最初に見つかった header の値を、折り返された行をつないで返す。
		public static string HeaderSub(List<string> list, string header)
		{
			for (int i = 0; i < list.Count; i++)
			{
				// Only the line is lowercased, so header must be passed in lowercase with its
				// colon, as "from:".
				if (!list[i].ToLower().StartsWith(header)) continue;
				string value = list[i].Substring(header.Length).Trim();
				// A line starting with a space or tab continues the header, and an empty line ends
				// it.
				for (i++; i < list.Count && list[i].Length > 0 && (list[i][0] == ' ' || list[i][0] == '\t'); i++)
					value = value + " " + list[i].Trim();
				return value.Trim();
			}
			return "";
		}
	}
}
