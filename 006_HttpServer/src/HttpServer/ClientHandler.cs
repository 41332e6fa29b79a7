/*
 * Serves one TCP connection as a minimal HTTP exchange: Run reads the request line, takes its
 * second space-separated token as the URI and calls JMSendStr, which stores a 200 answer with body
 * "success" in the responseHeader field. Run then writes that header and body, or the 500 header
 * set when any step throws, and closes the client. The static lists hpList and jmList are shared
 * by every handler, and AddPath appends to hpList. The class also carries static helpers for
 * splitting text on a marker character, building random strings, checking whether a socket is
 * still open and gzip compression.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Security.Cryptography;
namespace HttpServer
{
    public partial class ClientHandler
    {
        public static string MIME_PLAINTEXT;
        public static string MIME_HTML;
        public static string MIME_DEFAULT_BINARY;
        private TcpClient client;
        private ResponseHeader responseHeader;
        /// <summary>
        /// Only the first character of this string is used, as the split marker in getFGstr; the
        /// static constructor sets it to "hp", so the marker is 'h'.
        /// </summary>
        public static string FGstr;

        /// <summary>
        /// Static, so one list is shared by every handler instance; AddPath appends HomePath
        /// entries here.
        /// </summary>
        public static List<HomePath> hpList = new List<HomePath>();
        public static List<JMPath> jmList = new List<JMPath>();


        /// <summary>
        /// Runs once before the class is first used, so the MIME constants and the marker are set
        /// before any handler reads them.
        /// </summary>
        static ClientHandler()
        {
            MIME_PLAINTEXT = "text/plain";
            MIME_HTML = "text/html";
            MIME_DEFAULT_BINARY = "application/octet-stream";

            FGstr = "hp";
        }


        public ClientHandler(TcpClient client)
        {
            this.client = client;
        }



        /// <summary>
        /// Splits str at each marker character and drops the marker; characters before the first
        /// marker become one-character entries, and after it each marker opens a new empty entry
        /// that later characters are appended to. With marker 'h', "xyhabhc" gives "x", "y", "ab",
        /// "c". Adjacent markers or a trailing marker leave an empty entry, and null or empty input
        /// returns null rather than an empty list.
        /// </summary>
        public static List<string> getFGstr(String str)
        {
            if (String.IsNullOrEmpty(str)) return null;
            char[] FGsep = FGstr.ToCharArray();
            List<string> strlist = new List<string>();

            // Stays true once the first marker is seen, which switches from one entry per
            // character to appending to the last entry.
            bool IsGauge = false;
            for (int i = 0; i < str.Length; ++i)
            {

                char ch = str[i];

                if (ch == FGsep[0])
                {
                    strlist.Add("");
                    IsGauge = true;
                    continue;
                }

                if (IsGauge)
                    strlist[strlist.Count - 1] += ch;
                else
                    strlist.Add(ch.ToString());
            }
            return strlist;
        }

        public void Run()
        {
            // Reader and writer share the client's network stream; the writer buffers its output
            // until Flush.
            StreamReader reader = new StreamReader(client.GetStream());
            StreamWriter writer = new StreamWriter(client.GetStream());
            String s = String.Empty;
            String requestString = String.Empty;
            try
            {

                // Only the request line is read, because the loop breaks after one pass. ReadLine
                // returns null on a closed stream, so Equals then throws and control goes to the
                // catch.
                while (!(s = reader.ReadLine()).Equals(""))
                {
                    requestString += s + "<br>";
                    break;
                }

                // For "GET /a?b HTTP/1.1<br>" the tokens are "GET", "/a?b" and "HTTP/1.1<br>"; a
                // line without a space makes tokens[1] throw, which leads to the 500 answer.
                string[] tokens = requestString.Split(' ');
                string uri = tokens[1];

                Request request = ToObject(requestString);
                // JMSendStr only fills responseHeader; nothing reaches the socket until the writer
                // calls after the try/catch.
                JMSendStr(client.GetStream(), uri);
            }
            catch (Exception e)
            {

                // Any exception while reading or parsing ends here, such as a closed stream or a
                // request line without a space.
                responseHeader = new ResponseHeader
                {
                    HttpVersion = "HTTP/1.1",
                    StatusCode = "500",
                    ContentType = MIME_PLAINTEXT,
                    ContentEncoding = "UTF-8",
                    Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString()
                };
                //error 500
            }
            // The header and body are written after the try/catch, so either the success answer or
            // the error header set above is sent before the connection closes.
            writer.Write(responseHeader.PrintResponseHeader());
            writer.Write(responseHeader.Body);
            writer.Flush();

            // The connection is closed after a single request, so each client gets exactly one
            // answer.
            client.Close();

        }


        public static string getFGhpListStr()
        {
            return "";
        }

        public static string getFGdblist()
        {
            return "";
        }

        public static string getFGhpListStr(string keyStr)
        {
            return "";
        }
        #region 随机字符串函数
        /// <summary>
        /// The alphabet is custom followed by the enabled sets, so a character that appears in more
        /// than one of them is drawn more often. Random is seeded from 4 cryptographic bytes so
        /// calls made in quick succession do not share a seed. A length of 0 returns null, not an
        /// empty string, because s starts as null.
        /// </summary>
        public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
        {
            byte[] b = new byte[4];
            new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(b);
            Random r = new Random(BitConverter.ToInt32(b, 0));
            string s = null, str = custom;
            if (useNum) { str += "0123456789"; }
            if (useLow) { str += "abcdefghijklmnopqrstuvwxyz"; }
            if (useUpp) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
            if (useSpe) { str += "!@#$%^&*()_+=-"; }
            // Each pass picks one index in 0 to str.Length - 1. An empty alphabet with length
            // above zero throws, from Substring on null or out of range.
            for (int i = 0; i < length; i++)
            {
                s += str.Substring(r.Next(0, str.Length), 1);
            }
            return s;
        }
        #endregion

        private string GetRequestString(NetworkStream ns)
        {

            StreamReader reader = new StreamReader(ns);
            StreamWriter writer = new StreamWriter(ns);
            List<byte> iBlock = new List<byte>();
            int iByte;

            while ((iByte = ns.ReadByte()) != -1)
                iBlock.Add((byte)iByte);
            char[] sr = new char[iBlock.Count];

            for (int i = 0; i < iBlock.Count; ++i)
            {
                char d = (char)iBlock[i];
                sr[i] = (char)iBlock[i];
            }
            return new string(sr);
        }

        /// <summary>
        /// The method is the text before the first space and the uri is the text between the first
        /// and second spaces; with no space IndexOf returns -1 and Substring throws.
        /// </summary>
        private Request ToObject(string requestMsg)
        {
            int i = requestMsg.IndexOf(' ');
            string method = requestMsg.Substring(0, i);
            int j = requestMsg.IndexOf(' ', i + 1);
            string uri = requestMsg.Substring(i + 1, j - i - 1);
            string requestBody = GetDictValue(requestMsg, 2);
            Request request = new Request(method, uri, requestBody);

            return request;
        }

        private void processDict(Request request, string[] info)
        {

        }



        /// <summary>
        /// Stores the path and name fn under a newly generated 7-character PathID and returns p
        /// unchanged.
        /// </summary>
        static public string AddPath(string p, string fn)
        {
            hpList.Add(new HomePath(p, fn));
            return p;
        }




        private bool DBSendStr(NetworkStream ns, string uri, Request request)
        {

            if (jmList.Count <= 0) return false;

            try
            {
                string GetItemStr = "000";
                int GetItemStrResultLen = 0;

                var qcl = getFGstr(uri.Substring(uri.IndexOf("?") + 1));

                if (GetItemStrResultLen == 0) return false;


                if (String.IsNullOrEmpty(GetItemStr))
                {
                    responseHeader = new ResponseHeader
                    {
                        HttpVersion = "HTTP/1.1",
                        StatusCode = "404",
                        ContentType = MIME_PLAINTEXT,
                        ContentEncoding = "UTF-8",
                        Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString(),
                    };
                    return false;
                }

                byte[] byData = System.Text.Encoding.UTF8.GetBytes(GetItemStr);
                this.responseHeader = new ResponseHeader() { HttpVersion = "HTTP/1.1", StatusCode = "200", ContentType = "text; charset=us-ascii", ContentLength = GetItemStr.Length.ToString(), Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString(), Body = GetItemStr };
                return true;
            }
            catch (Exception e)
            {
            }

            responseHeader = new ResponseHeader
            {
                HttpVersion = "HTTP/1.1",
                StatusCode = "501",
                ContentType = MIME_PLAINTEXT,
                ContentEncoding = "UTF-8",
                Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString(),
            };
            return false;
        }








        private void WriteResponseStream(NetworkStream ns, string uri, Request request)
        {

            byte[] fileContents;

            try
            {


                if (DBSendStr(ns, uri, request))
                {
                    var enc = Encoding.GetEncoding(ContentEncoding.EncodingMap[responseHeader.ContentEncoding]);
                    fileContents = enc.GetBytes(responseHeader.Body);

                }
                else
                {

                    responseHeader = new ResponseHeader
                    {
                        HttpVersion = "HTTP/1.1",
                        StatusCode = "501",
                        ContentType = MIME_PLAINTEXT,
                        ContentEncoding = "UTF-8",
                        Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString(),
                    };
                }

            }
            catch (Exception e)
            {
                if (e is FileNotFoundException)
                {
                    responseHeader = new ResponseHeader
                    {
                        HttpVersion = "HTTP/1.1",
                        StatusCode = "500",
                        ContentType = MIME_PLAINTEXT,
                        ContentEncoding = "UTF-8",
                        Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString(),
                    };
                }

            }

        }



        /// <summary>
        /// A zero-timeout read poll reports true both when data is waiting and when the peer has
        /// closed. Peeking one byte tells these apart, because Receive returns 0 only on an orderly
        /// close, and Peek leaves any waiting byte for the next read.
        /// </summary>
        public static bool IsOnline(TcpClient c)
        {
            if (c == null || !c.Connected)
                return false;
            if (c.Client.Poll(0, SelectMode.SelectRead))
            {
                return (c.Client.Receive(new byte[1], SocketFlags.Peek) != 0);
            }
            return true;
        }



        /// <summary>
        /// The output is read after the using block because disposing GZipStream writes the gzip
        /// footer; ToArray still works on the closed MemoryStream.
        /// </summary>
        public static byte[] CompressBytes(byte[] bytes)
        {
            MemoryStream inStream = new MemoryStream(bytes);
            MemoryStream outStream = new MemoryStream();
            using (System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(outStream, System.IO.Compression.CompressionMode.Compress))
            {
                inStream.CopyTo(zipStream);
            }
            return outStream.ToArray();
        }


        /// <summary>
        /// Expects complete gzip data, such as the output of CompressBytes; malformed input makes
        /// the copy throw.
        /// </summary>
        public static byte[] Decompress(byte[] bytes)
        {
            MemoryStream inStream = new MemoryStream(bytes);
            MemoryStream outStream = new MemoryStream();
            using (System.IO.Compression.GZipStream zipStream = new System.IO.Compression.GZipStream(inStream, System.IO.Compression.CompressionMode.Decompress))
            {
                zipStream.CopyTo(outStream);
            }
            return outStream.ToArray();
        }





        /// <summary>
        /// Ignores ns and uri and always stores a 200 header with body "success". ContentLength is
        /// the character count, 7, which equals the byte count because the text is ASCII.
        /// </summary>
        public bool JMSendStr(NetworkStream ns, string uri)
        {

            byte[] byData = System.Text.Encoding.UTF8.GetBytes("success");

            this.responseHeader = new ResponseHeader() { HttpVersion = "HTTP/1.1", StatusCode = "200",
                ContentType = "text; charset=us-ascii", ContentLength = "success".Length.ToString(),
                Date = DateTime.Now.ToString("ddd, dd MMM yyyy") + " " + DateTime.Now.ToShortTimeString(), Body = "success" };


            return true;
        }
    }
}
