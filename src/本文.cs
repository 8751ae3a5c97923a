/*
 * Fetches one mail message from a POP3 server and turns it into display text. ReadHonbun stores
 * the server, account and message identity in fields. ConnectSubSub then logs in, walks the
 * messages from newest to oldest, picks one by size and then by its headers, and RETRs it into
 * m_list. Write makes m_list serve as the session log as well, so after a fetch it holds the raw
 * message followed by the closing session lines. MakeHonbunText then walks m_list with the shared
 * cursor m_j: Boundary recurses through MIME parts, while Base64, QuotedPrintable and AddHonbun
 * collect the wanted text into m_honbun and a plain-text fallback into m_textHonbun.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;

namespace メールが届いています
{
    class 本文
    {
        /// <summary>
        /// These prefixes are compared against lowercased lines, so they must stay lowercase.
        /// </summary>
        const string m_contentTypeHeader="content-type:";
        const string m_contentTeHeader="content-transfer-encoding:";
        const string m_textplain="text/plain";
        const string m_texthtml="text/html";

        TcpClient m_server;
        NetworkStream m_netStrm;
        StreamReader m_rdStrm;
        string m_data;
        byte[] m_szData;

        string m_serverName;
        string m_userName;
        string m_password;
        string m_msgSize;
        string m_received;
        string m_msgID;

        /// <summary>
        /// ConnectSubSub clears this at its start; any text left after it finishes is reported as
        /// an error by ReadHonbun.
        /// </summary>
        string m_status;
        bool m_msgHasFound;
        string m_honbun="";
        string m_textHonbun="";
        Form1 m_form1;
        /// <summary>
        /// Shared cursor into m_list. Each parsing loop stops with it on the line that ended that
        /// loop, so the caller can examine that line again.
        /// </summary>
        int m_j;
        /// <summary>
        /// Receives every line passed to Write. After a match it is cleared, so it then holds only
        /// the fetched message and the session lines that follow it.
        /// </summary>
        List<string> m_list = new List<string>();
        /// <summary>
        /// Last line read by IsOk; ConnectSubSub splits it to get the STAT count and the LIST size.
        /// </summary>
        string m_response="";
        /// <summary>
        /// Copy of the caller's HTML request, read by IsReturnOK while parts are collected.
        /// </summary>
        bool m_bRequestHtml;

        public 本文(Form1 form1)
        {
            m_form1 = form1;
        }

        /// <summary>
        /// On return, bRequestHtml is true only when HTML was requested and HTML text was found, so
        /// the caller can tell whether the result is HTML. bThereIsHtml is only ever set to true
        /// here, never cleared.
        /// </summary>
        public string ReadHonbun(
                string serverName,
                string userName,
                string password,
                string msgSize,
                string received,
                string msgID,
                bool bLog,
                ref bool bRequestHtml,
                ref bool bThereIsHtml
            )
        {
            try
            {
                m_serverName = serverName;
                m_userName = userName;
                m_password = password;
                m_msgSize = msgSize;
                m_received = received;
                m_msgID = msgID;
                m_msgHasFound = false;
                ConnectSubSub();
                // This is checked before the found flag because a failed LIST or TOP on another
                // message leaves m_status set even if a later message matches.
                if (m_status != "")
                {
                    bRequestHtml = false; 
                    return "本文読み込み中にエラーが起きました。 " + m_status;
                }
                if (m_msgHasFound == false)
                {
                    bRequestHtml = false;
                    return "該当するメールが見つかりません。サーバーから削除されたものとおもわれます。";
                }
                // On success m_list holds the RETR command, the +OK line, the message lines up to
                // ".", and then the QUIT exchange and timestamps.
                return MakeHonbunText(0,bLog,ref bRequestHtml,ref bThereIsHtml);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message, "ReadHonbun");
                bRequestHtml = false; 
                return "";
            }
       }
        /// <summary>
        /// With bLog the raw m_list is returned unchanged. Otherwise the text of the requested type
        /// is returned; if HTML was requested and none exists, the collected plain text is returned
        /// instead. If neither exists, a message says what is missing.
        /// </summary>
        string MakeHonbunText(int i, bool bLog, ref bool bRequestHtml, ref bool bThereIsHtml)
        {
            if (bLog == true)
            {
                bRequestHtml = false;
                return MakeLog();
            }
            // Boundary pre-increments m_j, so the scan starts at index 0.
            m_j = -1;
            m_honbun = "";
            m_textHonbun = "";
            m_bRequestHtml = bRequestHtml;

            // These defaults apply when the message has no Content-Type or
            // Content-Transfer-Encoding header. Boundary "." makes the top-level body stop at the
            // POP3 terminator line.
            string textType = m_textplain;
            string charset = "ISO-2022-JP";
            string boundary = ".";
            string contentTE = "";
           
            Boundary(textType,charset,boundary,contentTE,ref bThereIsHtml);

            // Holds parts of the requested type: HTML when bRequestHtml is set, plain text
            // otherwise.
            if (m_honbun != "") return m_honbun;
            if (bRequestHtml == true)
            {
                bRequestHtml = false;
                if (m_textHonbun != "") return  m_textHonbun;
                else return "HTMLメールも普通のメールもありません。";
            }
            if (bThereIsHtml == true)
                return "普通のメールはありません。HTMLメールがあります。\nHTMLメールを表示するにはマウスを右クリックすると表示されるメニューの「HTMLメールを表示」を押します。";
            else
                return "普通のメールもHTMLメールもありません。";
        }

        /// <summary>
        /// Parses the headers of one part and then its body, ending at the parent's delimiter
        /// p_boundary. A multipart body calls Boundary again for each "--boundary" line. The
        /// charset is inherited from the parent unless this part's Content-Type overrides it.
        /// </summary>
        void Boundary(
                string p_textType,
                string p_charset,
                string p_boundary,
                string p_contentTE,
                ref bool bThereIsHtml
            )
        {
            try
            {
                string textType=p_textType;
                string charset=p_charset;
                // The part's own boundary starts as "." and changes only if its Content-Type
                // carries boundary=; p_boundary belongs to the parent.
                string boundary=".";
                string contentTE=p_contentTE;

                // Headers run until the first empty line or the end of m_list.
                for (m_j++; ; m_j++)
                {
                    if (IsHeaderEnd() == true) break;
                    if (m_list[m_j].ToLower().StartsWith(m_contentTypeHeader))
                        ContentType(ref textType, ref charset, ref boundary);
                    if (m_list[m_j].ToLower().StartsWith(m_contentTeHeader))
                        ContentTe(ref contentTE);
                }

                // Only the type of the part itself is checked; nested HTML parts set the flag in
                // their own call.
                if (textType.ToLower()==m_texthtml) bThereIsHtml = true;
                // Base64 and QuotedPrintable consume the body up to the parent's delimiter and
                // leave m_j on it.
                if (contentTE.ToLower() == "base64")
                    Base64(textType,charset,p_boundary);
                else if (contentTE.ToLower() == "quoted-printable")
                    QuotedPrintable(textType,charset,p_boundary);
                else
                {
                    for (m_j++; ; m_j++)
                    {
                        // The parent's delimiter or the "." line is tested first, so it ends this
                        // part before it could be taken as one of this part's own delimiters.
                        if (IsBoundaryEnd(p_boundary) == true) break;
                        // The closing delimiter of this part's own children ends no part here; the
                        // parent's delimiter or "." still has to come.
                        if (m_list[m_j].StartsWith("--"+boundary+"--") == true) continue;
                        if (m_list[m_j].StartsWith("--" + boundary) == true)
                        {
                            // The child stops on the next delimiter line. The m_j-- makes the loop
                            // increment land on that same line, so it can start the next child or
                            // be skipped as the closing line.
                            Boundary(textType,charset,boundary,contentTE,ref bThereIsHtml);
                            m_j--;
                            continue;
                        }
                        // The line is encoded with the part's charset and decoded again in
                        // AddHonbun. An unknown charset name throws, which the catch below
                        // reports.
                        byte[] dat = Encoding.GetEncoding(charset).GetBytes(m_list[m_j]);
                        AddHonbun(textType, charset, dat);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Boundary");
            }
        }

        /// <summary>
        /// An empty line ends a header block, and running past the list counts as the end too.
        /// </summary>
        bool IsHeaderEnd()
        {
            if (m_j > m_list.Count - 1) return true;
            if (m_list[m_j].Length == 0) return true;
			return false;
        }

        /// <summary>
        /// For p_boundary "abc", the lines "--abc" and "--abc--" and a lone "." all end the current
        /// body.
        /// </summary>
        bool IsBoundaryEnd(string p_boundary)
        {
            if (m_j > m_list.Count-1) return true;
            if (m_list[m_j] == ".") return true;
            if (m_list[m_j].StartsWith("--" + p_boundary + "--") == true) return true;
            if (m_list[m_j].StartsWith("--" + p_boundary) == true) return true;
            return false;
        }

        /// <summary>
        /// Text of the requested type goes to m_honbun. Plain text that is not requested, which
        /// happens only in HTML mode, goes to m_textHonbun as the fallback. Any other type is
        /// dropped.
        /// </summary>
        void AddHonbun(string textType, string charset, byte[] dat)
        {
            if (IsReturnOK(textType))
                m_honbun = m_honbun + Encoding.GetEncoding(charset).GetString(dat) + "\r\n";
            else
                if (textType.ToLower()==m_textplain)
                    m_textHonbun = m_textHonbun + Encoding.GetEncoding(charset).GetString(dat) + "\r\n";
        }

        /// <summary>
        /// In HTML mode only text/html matches; otherwise only text/plain matches.
        /// </summary>
        bool IsReturnOK(string textType)
        {
            if (m_bRequestHtml == true)
            {
                if (textType.ToLower() == m_texthtml) return true;
                else return false;
            }
            else
            {
                if (textType.ToLower() == m_textplain) return true;
                else return false;
            }
        }


        /// <summary>
        /// Joins the encoded lines without separators before decoding, since base64 ignores line
        /// breaks. Invalid input throws, which is shown in a message box, and nothing from the part
        /// is added.
        /// </summary>
        void Base64(string textType,string charset,string p_boundary)
        {
            try
            {
                string text = "";
                for (m_j++; ; m_j++)
                {
                    if (IsBoundaryEnd(p_boundary) == true) break;
                    text = text + m_list[m_j];
                }
                byte[] dat = Convert.FromBase64String(text);
                AddHonbun(textType, charset, dat);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Base64");
            }
        }

        /// <summary>
        /// Decodes one quoted-printable body. A line ending in "=" is a soft break and is joined to
        /// the next line before decoding. For example, "abc=" followed by "def" decodes as
        /// "abcdef". Each decoded line ends with "\r".
        /// </summary>
        void QuotedPrintable(string textType, string charset, string p_boundary)
        {
            try
            {
                string honbun = "";
                bool isEqualEnd = false;
                string text = "";
                for (m_j++; ; m_j++)
                {
                    if (IsBoundaryEnd(p_boundary) == true) break;

                    if (isEqualEnd == true)
                    {
                        // Only the trailing soft-break "=" is removed from the held text before
                        // the next line is appended.
                        text = text.TrimEnd(new char[] { '=' });
                        text = text + m_list[m_j];
                    }
                    else
                    {
                        text = m_list[m_j];
                    }
                    // The empty check runs before the "=" check, so a blank line adds a separator
                    // without being decoded.
                    if (text == "")
                        honbun += "\n\r";
                    else if (text.EndsWith("="))
                        isEqualEnd = true;
                    else
                    {
                        byte[] dat;
                        isEqualEnd = false;
                        // The form's QuotedPrintable turns the joined text into bytes, which are
                        // then decoded with the part's charset.
                        dat = m_form1.QuotedPrintable(text);
                        
                            honbun = honbun + Encoding.GetEncoding(charset).GetString(dat) + "\r";
                    }
                }
                // The whole part is routed by the same rule as AddHonbun.
                if (IsReturnOK(textType))
                    m_honbun = m_honbun + honbun;
                else
                    if (textType.ToLower()==m_textplain)
                        m_textHonbun = m_textHonbun + honbun;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Honbun-QuotedPrintable");
            }
        }

        /// <summary>
        /// Reads a Content-Type header together with its folded continuation lines. For example,
        /// "Content-Type: multipart/alternative;" plus an indented line "boundary=\"abc\"" join
        /// into one string, which splits on ':' and ';' into the type "multipart/alternative" and
        /// boundary "abc".
        /// </summary>
        void ContentType(ref string textType, ref string charset,ref string boundary)
        {
            string boundaryHeader="boundary=";
			try
			{
                string ctype = m_list[m_j].Trim();
                for (m_j++; ; m_j++)
                {
                    // A continuation line starts with whitespace. A line equal to its TrimStart,
                    // including an empty line, begins something else and ends the header.
                    if (m_j > m_list.Count-1 || m_list[m_j] == m_list[m_j].TrimStart())
                        break;
                    ctype = ctype + m_list[m_j].Trim();
                }
                // This leaves m_j on the last header line, so the caller's loop increment reaches
                // the line that stopped the scan.
                m_j--;
                string[] s = ctype.Split(new char[] { ':', ';' });
                textType = s[1].Trim();
                for (int k = 1; k <= s.Length - 1; k++)
                {
                    String header = s[k].Trim();
                    if (header.ToLower().StartsWith("charset="))
                    {
                        string[] s1 =
                            header.Split(new char[] { '=' });
                        // For charset="UTF-8", the text after '=' with its quotes trimmed gives
                        // UTF-8.
                        charset = s1[1].Trim(new char[] { '"' });
                    }
                    else if (header.ToLower().StartsWith(boundaryHeader))
                    {
                        // For a quoted value, the text between the first pair of quotes is taken.
                        // For an unquoted one, for example boundary=abc, everything after
                        // "boundary=" is taken.
                        string[] s1 =
                            header.Split(new char[] { '"' });
                        if (s1.Length >= 2)
                            boundary = s1[1];
                        else
                            boundary = header.Substring(boundaryHeader.Length);
                    }
                }
            }
            catch (Exception e)
            {
				MessageBox.Show(e.Message,"ContentType");
            }
        }

        /// <summary>
        /// Takes the text after the first ':', so "Content-Transfer-Encoding: base64" gives
        /// "base64".
        /// </summary>
        void ContentTe(ref string contentTE)
        {
            string text = m_list[m_j];
            string[] s =
                text.Split(new char[] { ':' });
            contentTE = s[1].Trim();
        }

        /// <summary>
        /// Returns every line of m_list, including the protocol lines, joined with CRLF.
        /// </summary>
        string MakeLog()
        {
            string text = "";
            for (int i = 0; ; i++)
            {
                if (i > m_list.Count-1) break;
                text = text + m_list[i] + "\r\n";
            }
            return text;
        }

        /// <summary>
        /// Sends QUIT and logs one reply line. Failures here go only to the log, not to m_status,
        /// so they do not turn a found message into an error.
        /// </summary>
        void Disconnect()
        {
            try
            {
                Write("QUIT");
                m_data = "QUIT\r\n";
                m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                m_netStrm.Write(m_szData, 0, m_szData.Length);
                Write(m_rdStrm.ReadLine());
                m_netStrm.Close();
                m_rdStrm.Close();
            }
            catch (InvalidOperationException e)
            {
                Write("Invalid operation in Disconnect: " + e.ToString());
            }
            catch (Exception e)
            {
                Write("An error occurred in Disconnect: " + e.Message);
            }
        }

        /// <summary>
        /// Every log and message line passes through here, so the message text and the session log
        /// share one list.
        /// </summary>
        void Write(string text)
        {
            try
            {
                m_list.Add(text);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "  count=" + m_list.Count.ToString() + " " + text, "Write");
            }
        }

        /// <summary>
        /// Reads one reply line and logs it. A null or shorter-than-three-character reply throws,
        /// and ConnectSubSub's catch turns that into m_status.
        /// </summary>
        private bool IsOk()
        {
            m_response = m_rdStrm.ReadLine();
            Write(m_response); 
            return m_response.Substring(0, 3) == "+OK";
        }

        /// <summary>
        /// Runs the whole POP3 session and leaves its result in m_status, m_msgHasFound and m_list.
        /// Disconnect, the button and the cursor are restored after the inner try, whatever the
        /// protocol outcome.
        /// </summary>
        void ConnectSubSub()
        {
            try
            {
                m_status = "";
                Write(DateTime.Now.ToString());
                Write(m_serverName);
                // The connection uses plain POP3 on port 110. A failure here reaches the outer
                // catch as a server name or communication error.
                m_server = new TcpClient(m_serverName, 110);
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                m_form1.buttonSTAT.Enabled = false;
                try
                {
                    m_netStrm = m_server.GetStream();
                    // Reads and writes time out after 10000 ms and throw, which the inner catch
                    // records in m_status.
                    m_netStrm.ReadTimeout = 10000;
                    m_netStrm.WriteTimeout = 10000;

                    m_rdStrm = new StreamReader(m_server.GetStream());

                    if (IsOk() == false)
                    {
                        m_status = "server error";
                    }
                    else
                    {
                        Write("USER " + m_userName);
                        m_data = "USER " + m_userName + "\r\n";
                        m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                        m_netStrm.Write(m_szData, 0, m_szData.Length);
                        if (IsOk() == false)
                        {
                            m_status = "user name error";
                        }
                        else
                        {
                            // Only a masked form of the password enters m_list, because the log
                            // can be shown through MakeLog.
                            Write("PASS ******");
                            m_data = "PASS " + m_password + "\r\n";
                            m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                            m_netStrm.Write(m_szData, 0, m_szData.Length);
                            if (IsOk() == false)
                            {
                                m_status = "user name or password error";
                            }
                            else
                            {
                                Write("STAT");
                                m_data = "STAT\r\n";
                                m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                                m_netStrm.Write(m_szData, 0, m_szData.Length);
                                if (IsOk() == false)
                                {
                                    m_status = "STAT error";
                                }
                                else
                                {
                                    // A STAT reply such as "+OK 5 12345" gives 5 as the highest
                                    // message number.
                                    string[] response_array = m_response.Split(new char[] { ' ' });

                                    int msgLast = Convert.ToInt32(response_array[1]);


                                    string response = "";

                                    // Newest first, so the received-value check below can stop the
                                    // scan once messages are older than the target.
                                    for (int i = msgLast; i >= 1; i--) // last msg から順に取る。
                                    {
                                        string cmd;
                                        cmd = "LIST " + i.ToString();

                                        Write(cmd);
                                        m_data = cmd + "\r\n";
                                        m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                                        m_netStrm.Write(m_szData, 0, m_szData.Length);
                                        if (IsOk() == false)
                                        {
                                            // A failed LIST skips only this message, but m_status
                                            // stays set for the rest of the call.
                                            m_status = cmd + "error"; continue;
                                        }

                                        string[] list_response_array = m_response.Split(new char[] { ' ' });
                                        // A LIST reply such as "+OK 3 2048" gives "2048", compared
                                        // as a string with the stored size.
                                        string size = list_response_array[2];

                                        if (size == m_msgSize)
                                        {

                                            // Clearing here drops the earlier session lines, so
                                            // the header helpers see only this message's headers.
                                            m_list.Clear();  // size が一致すれば値を得る。
                                            // TOP with 0 body lines fetches the headers only,
                                            // which is cheaper than RETR for checking the
                                            // identity.
                                            cmd = "TOP " + i.ToString() + " 0";

                                            Write(cmd);

                                            m_data = cmd + "\r\n";

                                            m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                                            m_netStrm.Write(m_szData, 0, m_szData.Length);

                                            if (IsOk() == false)
                                            {
                                                m_status = cmd + "error"; continue;
                                            }


                                            response = m_rdStrm.ReadLine();
                                            Write(response);

                                            // A reply whose first line starts with '-' has no
                                            // further lines to read; otherwise lines are read up
                                            // to the "." terminator.
                                            if (response[0] != '-')
                                            {
                                                for (; response != "."; )
                                                {
                                                    response = m_rdStrm.ReadLine();
                                                    if (response == null) throw new IOException(cmd + "error");
                                                    Write(response);
                                                }
                                            }

                                            // The value extracted by Class1.ReceivedSub is
                                            // compared as a string. Once it sorts before the
                                            // target, older messages are not checked.
                                            if (Class1.ReceivedSub(m_list).CompareTo(m_received) < 0) break;
                                            // A size match alone is not enough; the message id
                                            // must match too.
                                            if (Class1.MsgIdSub(m_list) != m_msgID) continue;

                                            // The header lines are dropped so that only the full
                                            // RETR copy is parsed.
                                            m_list.Clear();  // msg id が一致すれば全部読む。

                                            cmd = "RETR " + i.ToString();
                                            Write(cmd);
                                            m_data = cmd + "\r\n";
                                            m_szData = System.Text.Encoding.ASCII.GetBytes(m_data.ToCharArray());
                                            m_netStrm.Write(m_szData, 0, m_szData.Length);

                                            if (IsOk() == false)
                                            {
                                                m_status = cmd + "error"; continue;
                                            }

                                            response = m_rdStrm.ReadLine();
                                            Write(response);
                                            if (response[0] != '-')
                                            {
                                                for (; response !=".";)
                                                {
                                                    response = m_rdStrm.ReadLine();
                                                    if (response == null) throw new IOException(cmd + "error");
                                                    Write(response);
                                                }
                                            }
                                            // The loop stops at the first full match, so m_list
                                            // holds one message.
                                            m_msgHasFound = true;
                                            break; // 全部読んだら、loop end
                                        }
                                    }
                                }
                            }
                        }
                    }
                } // ネットワークを通したstreamを作ってからの try
                catch (InvalidOperationException e)
                {
                    m_status = "Invalid operation: " + e.ToString();
                } // ネットワークを通したストリーム作成からのcatch
                catch (Exception e)
                {
                    m_status = "An error occurred: " + e.Message;
                }
                // Its QUIT exchange and the timestamp lines below are appended after the message's
                // "." line, and the parser stops at that "." line.
                Disconnect();
                m_form1.buttonSTAT.Enabled = true;
                Cursor.Current = currentCursor;
                Write(DateTime.Now.ToString());
                Write("");
            }
            catch (Exception e)
            {
                Write("An error occurred in Connnect: " + e.Message);
                // This status replaces any earlier one, so ReadHonbun reports a connection
                // problem.
                m_status = "server name error or 通信 error";
            }

        }
    }
}
