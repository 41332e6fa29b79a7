/*
 * Keeps static serving state and runs a polling TCP accept loop that hands each client socket to
 * HttpServerThread. The loaders open a container file and walk its entries. For each entry they
 * pass the entry's name, start offset and length to AddDBPath, and its path to AddHomePath. The
 * constructor must run before any loader, because it creates HOME_PATHList and FileDBList, which
 * are null until then. Start picks a port, clears isStop and launches Run on a new thread. Stop
 * sets the shared static flag that ends every accept loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using zenviRio;
using alvofen;
using yhJMPDF;
using alvofen.Base;

namespace HttpServer
{
    public partial class HttpServer
    {
        /// <summary>
        /// Set by the constructor and overwritten by AddJMFile and AddJMFileB after every entry of
        /// a non-".pdf" container has been registered; being static, it is shared by all instances.
        /// </summary>
        public static string HOME_PATH;
        /// <summary>
        /// Holds each registered path once, because AddHomePath checks Contains before adding.
        /// </summary>
        public static List<string> HOME_PATHList;
        public static string DEFAULT;
        public static int sPort = 80;

        /// <summary>
        /// Created in Run for wwwPort and stopped when the accept loop ends.
        /// </summary>
        private TcpListener listener;
        private Thread thread;

        public int wwwPort;
        /// <summary>
        /// Every loader except the offset-based AddJMPath overload appends here, and nothing in
        /// this class removes entries.
        /// </summary>
        public static List<yhSQlite> FileDBList;

        /// <summary>
        /// Static, so one Stop ends the loop of every running instance.
        /// </summary>
        public static bool isStop;

        public static string KeyKK = "KEY_HERE";
        /// <summary>
        /// Used as the DES IV by both EncryptDES and DecryptDES, so it must stay 8 bytes, the DES
        /// block size.
        /// </summary>
        static byte[] Keys = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        #region

        /// <summary>
        /// Port search covers BEGIN_PORT inclusive to MAX_PORT exclusive, that is 9000 through
        /// 29999.
        /// </summary>
        public static int MAX_PORT = 30000;
        public static int BEGIN_PORT = 9000;
        /// <summary>
        /// Resolves the machine's own host name and returns every address it maps to as text, in
        /// resolver order, IPv6 included.
        /// </summary>
        public List<string> GetLocalIp()
        {
            List<string> ipaddrs = new List<string>();
            IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress s in ips)
            {
                ipaddrs.Add(s.ToString());
            }

            return ipaddrs;
        }


        /// <summary>
        /// The container is parsed from memory. Each entry's length is the next entry's offset
        /// minus its own. For example, entries at 100 and 400 with a first xref file offset of 900
        /// give lengths 300 and 500, registered as path + "/" + name.
        /// </summary>
        public void AddJMPath(string path, byte[] buf)
        {

            PDF p = PDF.Load(buf);
         
            yhSQlite db = new yhSQlite("", p.buf, true, new KeyValueList<string, bool>());
            FileDBList.Add(db);

            int files = p.GetFileCount();
            int na = p.pdf_xref_lowlevel_offset();
            // With no positive low-level offset, the buffer length is used instead. A 1000-byte
            // buffer whose last entry starts at 600 then gives eo 999 and a length of 399.
            if (na <= 0)
            {
                na = buf.Length;
            }
            KeyValueList<int, int> fileOffsets = p.pdf_xref_file_offset();
            for (int i = 0; i < files; ++i)
            {
                String ho = path + "/" + p.GetFileName(i);
                int so = (int)p.GetFileOffset(i);
                int eo;
                if (i < files - 1)
                {
                    eo = (int)p.GetFileOffset(i + 1);
                }
                else
                {

                    // The first xref file offset takes priority over na as the end of the last
                    // entry.
                    if (fileOffsets.Count > 0)
                    {
                        eo = fileOffsets[0].value;
                    }
                    else
                    {
                        eo = na - 1;
                    }
                }

                int fileOffsetCont = (eo - so);
                AddDBPath(ho, so, fileOffsetCont, db);
                AddHomePath(ho, db);
            }

        }


        /// <summary>
        /// Registers a container by file name and returns it so the caller can map entries into it.
        /// </summary>
        public static yhSQlite AddFileDB(string fn)
        {
            yhSQlite db = new yhSQlite("", fn, true, new KeyValueList<string, bool>());
            FileDBList.Add(db);
            return db;
        }


        /// <summary>
        /// Adds p only if it isn't already listed; fn is not read. The Contains check scans the
        /// whole list, so each add costs time linear in the number of paths.
        /// </summary>
        public static string AddHomePath(string p, string fn)
        {
            if (!HOME_PATHList.Contains(p))
            {
                HOME_PATHList.Add(p);
            }
            return p;
        }


        /// <summary>
        /// Joins with a slash, so ("docs", "7") registers "docs/7".
        /// </summary>
        public static void AddpathHP(string path, string pathid, string fn)
        {
            AddHomePath(path + "/" + pathid, fn);
        }


        /// <summary>
        /// Maps a single byte range of ffn to path. The new object here is not added to FileDBList.
        /// </summary>
        public void AddJMPath(String path, int s, int len, String ffn)
        {
            yhSQlite db = new yhSQlite("", ffn, true, new KeyValueList<string, bool>());

            AddDBPath(path, s, len, db);
            AddHomePath(path, db);

        }


        /// <summary>
        /// Names ending in ".pdf" are read fully and handed to the byte-based AddJMPath, which
        /// returns without touching HOME_PATH. Other names are opened directly, and each entry
        /// keeps its stored name and its size from GetFileSize.
        /// </summary>
        public void AddJMFile(String jmFn)
        {
            if (jmFn.EndsWith(".pdf"))
            {
                FileStream fs = new FileStream(jmFn, FileMode.Open, FileAccess.Read);

                fs.Dispose();
                byte[] buf = System.IO.File.ReadAllBytes(jmFn);

                AddJMPath(jmFn, buf);

                return;
            }
            try
            {
                PDF p = PDF.Open(jmFn);
                yhSQlite db = new yhSQlite("", jmFn, true, new KeyValueList<string, bool>());
                FileDBList.Add(db);

                int files = p.GetFileCount();
                for (int i = 0; i < files; ++i)
                {
                    String ho = p.GetFileName(i);
                    int so = (int)p.GetFileOffset(i);
                    int eo = (int)p.GetFileSize(i);
                    AddDBPath(ho, so, eo, db);
                    AddHomePath(ho, db);
                }

                HOME_PATH = jmFn;
            }
            catch (Exception r)
            {
                // Both exceptions are logged only when DecryptDES also throws. In either case the
                // method returns without setting HOME_PATH.
                try
                {
                    DecryptDES(jmFn, KeyKK);

                }
                catch (Exception r2)
                {

                    HttpServer.WriteExceptionLog(r);
                    HttpServer.WriteExceptionLog(r2);

                }
                return;
            }
        }


        /// <summary>
        /// Substring throws if the key has fewer than 8 characters. The provider's defaults are CBC
        /// mode and PKCS7 padding, so a 5-byte input becomes one 8-byte block (12 Base64
        /// characters), and an 8-byte input gains a full padding block (16 bytes, 24 characters).
        /// </summary>
        public static string EncryptDES(string encryptString, string encryptKey)
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));//转换为字节
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Convert.ToBase64String(mStream.ToArray());
        }
        /// <summary>
        /// 解密
        /// </summary>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            // As in EncryptDES, only the first 8 characters of the key are used.
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            byte[] rgbIV = Keys;
            // Throws FormatException for non-Base64 input. A wrong key usually fails the padding
            // check at FlushFinalBlock with a CryptographicException.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }

        /// <summary>
        /// Works like AddJMFile, but each ".txt" entry's contents are also decoded as UTF-8 and
        /// saved under the same name with ".aspx".
        /// </summary>
        public void AddJMFileB(String jmFn)
        {
            if (jmFn.EndsWith(".pdf"))
            {
                FileStream fs = new FileStream(jmFn, FileMode.Open, FileAccess.Read);

                fs.Dispose();
                byte[] buf = System.IO.File.ReadAllBytes(jmFn);

                AddJMPath(jmFn, buf);

                return;
            }
            try
            {


                PDF p = PDF.Open(jmFn);
                yhSQlite db = new yhSQlite("", jmFn, true, new KeyValueList<string, bool>());
                FileDBList.Add(db);

                int files = p.GetFileCount();
                if (files > 0)
                {
                    for (int i = 0; i < files; ++i)
                    {
                        String ho = p.GetFileName(i);
                        int so = (int)p.GetFileOffset(i);
                        int eo = (int)p.GetFileSize(i);
                        if (ho.EndsWith(".txt"))
                        {
                            byte[] buf = db.ReadContents(ho);
                            // When the contents are null, nothing is saved, but the entry is still
                            // registered below.
                            if (buf != null)
                            {
                                // Replace changes every ".txt" occurrence, so "a.txt.txt" becomes
                                // "a.aspx.aspx".
                                String fno = ho.Replace(".txt", ".aspx");
                                SaveFile(BytesToString(buf, System.Text.UTF8Encoding.UTF8), fno);
                            }
                        }
                        AddDBPath(ho, so, eo, db);
                        AddHomePath(ho, db);
                    }
                }

                HOME_PATH = jmFn;
            }
            catch (Exception r)
            {
                try
                {
                    DecryptDES(jmFn, KeyKK);
                }
                catch (Exception r2)
                {

                    HttpServer.WriteExceptionLog(r);
                    HttpServer.WriteExceptionLog(r2);

                }
                return;
            }
        }
        /// <summary>
        /// Splits str on the literal text a, since Regex.Escape disables pattern characters. Empty
        /// pieces are kept: "x,,y" split on "," gives "x", "", "y". When a is absent, the whole
        /// string comes back as the only item.
        /// </summary>
        List<String> strLisp(String a, String str)
        {
            List<String> sls = new List<string>();
            if (str.IndexOf(a) == -1)
            {

                sls.Add(str);
                return sls;
            }
            else
            {
                String[] ss;
                ss = Regex.Split(str, Regex.Escape(a));
                return new List<string>(ss);
            }
        }
        #endregion
        /// <summary>
        /// Assigns the static fields, so creating a second instance replaces the first one's path
        /// lists and container list.
        /// </summary>
        public HttpServer(string homepath, string defaultDoc = "index.html")
        {
            HOME_PATH = homepath;
            DEFAULT = defaultDoc;
            HOME_PATHList = new List<string>();
            FileDBList = new List<yhSQlite>();
            KeyKK = "KEY_HERE";




        }

        /// <summary>
        /// Returns the lowest port in the search range that PortIsUsed doesn't report, and throws
        /// once all 21000 are taken.
        /// </summary>
        public static int GetFirstAvailablePort()
        {
            IList portUsed = PortIsUsed();
            for (int port = BEGIN_PORT; port < MAX_PORT; port++)
            {
                if (!portUsed.Contains(port))
                {
                    return port;
                }
            }
            throw new Exception("可能用完了端口啦。。。");
        }

        /// <summary>
        /// Ports are gathered from TCP listeners, UDP listeners and the local ends of active TCP
        /// connections, so duplicates can occur. They are stored boxed, and ArrayList.Contains
        /// compares with Equals, so an int argument still matches by value.
        /// </summary>
        public static IList PortIsUsed()
        {
            //获取本地计算机的网络连接和通信统计数据的信息
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            //返回本地计算机上的Internet协议版本4(IPV4 传输控制协议(TCP)连接的信息。
            IPEndPoint[] ipsTCP = ipGlobalProperties.GetActiveTcpListeners();

            //返回本地计算机上的Internet协议版本4(IPV4) 用户数据报协议(UDP)监听器的信息。
            IPEndPoint[] ipsUDP = ipGlobalProperties.GetActiveUdpListeners();

            //返回有关本地计算机的Internet协议版本4(IPV4) 传输控制协议(TCP)统计数据的信息。
            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();

            IList allPorts = new ArrayList();

            foreach (IPEndPoint ep in ipsTCP) allPorts.Add(ep.Port);
            foreach (IPEndPoint ep in ipsUDP) allPorts.Add(ep.Port);
            foreach (TcpConnectionInformation conn in tcpConnInfoArray) allPorts.Add(conn.LocalEndPoint.Port);

            return allPorts;
        }

        /// <summary>
        /// Gives the same answer as !PortIsUsed().Contains(port), by scanning the list.
        /// </summary>
        public static bool PortIsAvailable(int port)
        {
            bool isAvailable = true;

            //如果当前端口没有被禁用，并处于活动状态
            IList portUsed = PortIsUsed();

            foreach (int p in portUsed)
            {
                if (p == port)
                {
                    isAvailable = false; break;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Always picks the port automatically. It returns before the new thread has bound the
        /// listener.
        /// </summary>
        public int Start()
        {
            wwwPort = GetFirstAvailablePort();
            isStop = false;
            thread = new Thread(new ThreadStart(Run));
            thread.Start();
            return wwwPort;
        }

        //是否可用，不可用，就自动从新分配一个可用端口
        public int Start(int port)
        {
            // A port of zero or less, or one already in use, falls back to the automatic search.
            if (port > 0 && !PortIsUsed().Contains(port))
            {
                wwwPort = port;
            }
            else
            {
                wwwPort = GetFirstAvailablePort();
            }

            isStop = false;
            thread = new Thread(new ThreadStart(Run));
            thread.Start();
            return wwwPort;
        }

        /// <summary>
        /// Port selection and thread start match Start(int).
        /// </summary>
        public int Start(int port, String fidr)
        {
            if (port > 0 && !PortIsUsed().Contains(port))
            {
                wwwPort = port;
            }
            else
            {
                wwwPort = GetFirstAvailablePort();
            }

            isStop = false;
            thread = new Thread(new ThreadStart(Run));
            thread.Start();

            return wwwPort;
        }

        /// <summary>
        /// Bind attempts repeat every 10 ms until listener.Start succeeds. The loop then polls
        /// Pending instead of blocking in AcceptSocket, so isStop is checked about every 10 ms.
        /// </summary>
        private void Run()
        {
            bool flag = true;
            listener = new TcpListener(IPAddress.Any, wwwPort);
            while (flag)
            {
                try
                {

                    listener.Start();
                    flag = false;
                }
                catch (Exception e)
                {

                    Thread.Sleep(10);
                    // Each retry binds with a fresh listener on the same port.
                    listener = new TcpListener(IPAddress.Any, wwwPort);
                }
            }

            while (!isStop)
            {
                if (listener.Pending())
                {
                    Socket sock = listener.AcceptSocket();
                    // Each client gets its own HttpServerThread, and Run goes straight back to
                    // polling without waiting for it.
                    HttpServerThread httpThr = new HttpServerThread(sock);
                    httpThr.Start();
                }
                else
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
            // Stop closes only the listening socket. Sockets already accepted were handed to
            // HttpServerThread above.
            listener.Stop();
        }

        public void Stop()
        {
            // isStop is static, so this stops the accept loop of every instance until a Start
            // clears it. The 200 ms wait gives the 10 ms poll time to see the flag.
            isStop = true;
            System.Threading.Thread.Sleep(200);
        }
    }
}
