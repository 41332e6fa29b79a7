/*
 * Handles one HTTP request per client connection. The constructor reads the first chunk from the
 * client stream, parses the request line, query string and headers into fields, then dispatches on
 * the method. GET and HEAD requests try a fixed sequence of sources and stop at the first that
 * answers: JSON files from the server's list, the server's own hook, a .ufiles store, files under
 * the temp folder, a jsonPath mapping, folder mappings in PathDic, and store files in FileMap.
 * POST requests stream their body into a temp file that JsonProcess may move into place; otherwise
 * a fixed "ok" is returned. Each sender writes a ResponseHeader, then the body, then closes the
 * stream and the client connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DorvoDex.yh_tools;

using DorvoDex.yhFileStore;
namespace DorvoDex.zenviRio
{
    /// <summary>
    /// All work runs inside the constructor, so creating an instance answers the request. url, Mode
    /// and recheads must be filled before JsonProcess or any sender runs, because those methods
    /// read them.
    /// </summary>
    public class HttpProcess
    {
        /// <summary>
        /// GET的url
        /// </summary>
        public string url;

        /// <summary>
        /// 请求的方法类型:GET、POST、PUT等
        /// </summary>
        public string Mode;

        /// <summary>
        /// GET的参数
        /// </summary>
        public Dictionary<string, string> GET_Parameter = new Dictionary<string, string>();

        /// <summary>
        /// 网络流
        /// </summary>
        public NetworkStream networkStream = null;

        /// <summary>
        /// HTTP服务对象
        /// </summary>
        public HttpServer Server;

        /// <summary>
        /// 收到的请求头
        /// </summary>
        public Dictionary<string, string> recheads = new Dictionary<string, string>();//收到的请求头
        /// <summary>
        /// 收到的文件
        /// </summary>
        public string recFile = "";//收到的文件
        /// <summary>
        /// Supplies the server, the client stream and the TcpClient that each exit path closes.
        /// </summary>
        public ClientHandler clientHandler;
        /// <summary>
        /// 进程处理构造函数
        /// </summary>
        /// <param name="ch"></param> 
        public HttpProcess(ClientHandler ch)
        {
            // Any exception below, whether from parsing, a duplicate key or a failed read, lands
            // in the empty catch and reaches the close after it without a response.
            try
            {
                Server = ch.Server;
                clientHandler = ch;
                networkStream = ch.ClientStream;

                // Only this one read is parsed for the request line and headers, so header lines
                // beyond the first 2048 bytes are not seen. For POST, the rest of this buffer is
                // handed to recData as body.
                byte[] ReceiveBuffer = new byte[2048];//接收缓冲区，注意接收缓冲区不能太小

                int n = networkStream.Read(ReceiveBuffer, 0, ReceiveBuffer.Length);//实际接收到的字符个数
                string headerStr = Encoding.ASCII.GetString(ReceiveBuffer, 0, n);//请求头字符串


                List<string> headers = yhSplit.getSpList("\r\n", headerStr);
                string mode = headers[0].Split(' ')[0];//请求方式，一般为get请求
                url = headers[0].Split(' ')[1]; //完整路径名称
                //这里url要做编码转化，编码之后才是完整路径
                url = url.Replace("/", @"\");//修改斜杠
                // Slashes are swapped to backslashes around the decode so that encoded %2F and %5C
                // both end up as '/': "/a%2Fb" becomes "\a%2Fb", then "\a/b", then "/a/b".
                url = System.Web.HttpUtility.UrlDecode(url);
                url = url.Replace(@"\", @"/");
                // Decoding happens before this split, so an encoded '&' or '=' also acts as a
                // separator. Only pairs containing '=' are kept, and the value stops at a second
                // '=': "a=1=2" stores a -> 1. A repeated name makes Add throw.
                if (url.Split('?').Length > 1)
                {
                    string[] parameters = url.Split('?')[1].Split('&');
                    foreach (string parameter in parameters)
                    {
                        string[] kv = parameter.Split('=');
                        if (kv.Length > 1)
                        {
                            GET_Parameter.Add(kv[0], kv[1]);
                        }
                    }
                }
                // From here on, url is the path without the query string, and every later match
                // uses it.
                url = url.Split('?')[0];
                Mode = mode;
                //提取请求头
                for (int i = 1; i < headers.Count; i++)
                {
                    // Splitting on ':' keeps only the text up to a second colon, including its
                    // leading space: "Host: h:80" stores " h". A repeated header name makes Add
                    // throw.
                    string[] kv = headers[i].Split(':');
                    if (kv.Length > 1)
                    {
                        recheads.Add(kv[0], kv[1]);
                    }
                }

                //根据请求方式进行相应处理
                switch (mode)
                {
                    // HEAD runs through the same chain as GET and gets a full body. JsonProcess
                    // only matches Mode "GET", so it never serves a JSON file for HEAD.
                    case "HEAD":
                    case "GET":
                        if (JsonProcess())
                        {
                            clientHandler.tcpClient.Close();
                            return;
                        }
                        // The server's hook gets its chance to answer after JsonProcess and before
                        // any file lookup; true means it has already responded.
                        if (Server.runHttpProcess(this))
                        {
                            clientHandler.tcpClient.Close();
                            return;
                        }
                        // The text after the prefix is split at ".ufiles": "d:/s.ufiles/img/a.png"
                        // gives table "d:/s.ufiles" and key "/img/a.png". Keys are made to start
                        // with '/', and an empty key or one ending in '/' gets "_all_" appended,
                        // so "" becomes "/_all_".
                        if (url.IndexOf(Server.httpHost + "/yhFileStore/ufile/") == 0)////大文件传输
                        {
                            string hy_path = "";
                            hy_path = url.Replace(Server.httpHost + "/yhFileStore/ufile/", "");
                            if (hy_path.IndexOf("index.jsonp") == 0) hy_path = hy_path.Substring(6, hy_path.Length - 6);
                            int e = hy_path.IndexOf(".ufiles");
                            if (e > 0)
                            {
                                e += 7;
                                string tablename = hy_path.Substring(0, e);
                                string key = hy_path.Substring(e, hy_path.Length - e);
                                if (File.Exists(tablename))
                                {
                                    key = key.Replace("\\", "/");
                                    if (key.Length < 1) key = key + "/";
                                    if (key[0] != '/') key = "/" + key;
                                    if (key[key.Length - 1] == '/') key = key + "_all_";
                                    byte[] sdata = SaveFile.getFile(tablename, key);
                                    if (sdata != null)
                                    {
                                        // The MIME type comes from the key's last path segment,
                                        // and the reply is marked gzip-encoded. If the table file
                                        // or the key is missing, control falls through to the next
                                        // source.
                                        sendData(sdata, key.Substring(key.LastIndexOf("/"), key.Length - key.LastIndexOf("/")), true, null, 200);
                                        return;
                                    }
                                }
                            }
                        }
                        //访问网页下载文件
                        if (url.IndexOf(Server.httpHost + "/yhFileStore/Open/") == 0)
                        {
                            string bn = "";
                            bn = url.Replace(Server.httpHost + "/yhFileStore/Open/", "");
                            if (url[url.Length - 1] == '/') bn = bn + "/";
                            if (bn.IndexOf(".download") == 0) bn = bn.Substring(7, bn.Length - 7);
                            // A bare name gets a leading '/' and is joined to webTemp, and
                            // IsUnderFolder must confirm it stays inside that folder. A name
                            // containing a backslash is used as the given path and only needs to
                            // exist.
                            if (bn.IndexOf("/") != 0 && bn.IndexOf(@"\") < 0)
                            {
                                bn = "/" + bn;
                            }
                            bool inTemp = bn.IndexOf("/") == 0 && bn.IndexOf(@"\") < 0;
                            if (inTemp) bn = Server.webTemp + bn;
                            if ((!inTemp || IsUnderFolder(Server.webTemp, bn)) && File.Exists(bn))
                            {
                                sendFile(bn, 0, 0, 200);
                                return;
                            }
                        }
                        //Url+Json
                        if (url.IndexOf(Server.httpHost + "/") == 0)
                        {
                            string jsonFilePath = "";
                            jsonFilePath = url.Replace(Server.httpHost + "/", Server.jsonPath + "/");
                            if (url[url.Length - 1] == '/') jsonFilePath = jsonFilePath + "/";
                            if (jsonFilePath.IndexOf("index.jsonp") == 0) jsonFilePath = jsonFilePath.Substring(8, jsonFilePath.Length - 8);
                            sendhttpFile(jsonFilePath, 200);
                            return;
                        }
                        // The "*" key maps the whole url under its folder with backslashes; other
                        // keys are prefixes. For example, key "/static" with folder "D:\web" turns
                        // "/static/a.js" into "D:\web/a.js". A key that does not match leaves fn
                        // empty and is skipped, and IsUnderFolder keeps the result inside the
                        // mapped folder. Enumeration order decides which mapping wins.
                        foreach (KeyValuePair<string, string> kv in Server.PathDic)
                        {
                            bool t0 = kv.Key == "*";
                            string fn = "";
                            string baseFolder = t0 ? Server.PathDic["*"] : kv.Value;
                            if (t0)
                            {
                                fn = Server.PathDic["*"] + url.Replace("/", @"\");
                            }
                            else if (url.IndexOf(kv.Key) == 0)
                            {
                                fn = kv.Value + url.Substring(kv.Key.Length, url.Length - kv.Key.Length);
                            }
                            bool t1 = url[url.Length - 1] == '/';
                            if (t1)
                            {
                                fn = fn + "\\";
                            }
                            if (fn.Length > 0 && IsUnderFolder(baseFolder, fn) && File.Exists(fn))
                            {
                                sendFile(fn, 0, 0, 200);
                                return;
                            }

                        }
                        ///数据库文件搜索
                        foreach (KeyValuePair<string, string> kv in Server.FileMap)
                        {
                            // Keys match anywhere in url, and the text after the first occurrence
                            // becomes the store key. For example, key "/db" with url
                            // "/x/db/a/b.txt" reads "/a/b.txt" from the store file kv.Value,
                            // normalized the same way as .ufiles keys.
                            bool t0 = url.IndexOf(kv.Key) >= 0;
                            if (t0)
                            {
                                string xx = url.Remove(0, url.IndexOf(kv.Key) + kv.Key.Length);
                                if (xx.Length < 1) xx = xx + "/";
                                if (xx[0] != '/') xx = "/" + xx;
                                if (xx[xx.Length - 1] == '/') xx = xx + "_all_";
                                byte[] filedata = SaveFile.getFile(kv.Value, xx);
                                if (filedata != null)
                                {
                                    sendData(filedata, xx.Substring(xx.LastIndexOf("/"), xx.Length - xx.LastIndexOf("/")), true, null, 200);
                                    return;
                                }
                            }
                        }
                        // No source answered, so the connection is closed below without sending
                        // any response.
                        break;
                    case "POST":
                        // The body must be on disk before JsonProcess runs, because its POST
                        // branch moves recFile into place.
                        recData(ReceiveBuffer, n);
                        if (JsonProcess())
                        {
                            clientHandler.tcpClient.Close();
                            return;
                        }
                        if (Server.runHttpProcess(this))
                        {
                            clientHandler.tcpClient.Close();
                            return;
                        }
                        // Fallback reply for a POST that nothing else handled: a 200 with the body
                        // "ok".
                        byte[] rex = Encoding.Default.GetBytes("ok");
                        ResponseHeader rh = new ResponseHeader();
                        rh.Status = 200;
                        rh.Headers.Add("Connection", "keep-alive");
                        rh.Headers.Add("Server", "elibtt/1.0.0.0");
                        rh.ContentLength = rex.Length;

                        string rtext = rh.ToString();
                        byte[] btext = Encoding.Default.GetBytes(rtext);
                        networkStream.Write(btext, 0, btext.Length);
                        networkStream.Write(rex, 0, rex.Length);
                        networkStream.Flush();
                        clientHandler.tcpClient.Close();
                        return;
                }
            }
            catch (Exception) { }
            clientHandler.tcpClient.Close();
        }
        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            try
            {
                // The separator appended to the root stops a sibling such as "C:\web2" from
                // matching "C:\web", and GetFullPath resolves ".." first. For example, folder
                // "C:\web" with path "C:\web\..\x.txt" gives "C:\x.txt", which is outside. Invalid
                // paths throw and count as outside.
                string root = Path.GetFullPath((folder ?? "") + Path.DirectorySeparatorChar);
                if (root[root.Length - 1] != Path.DirectorySeparatorChar) root += Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 判断是否为jsonURL
        /// </summary>
        /// <returns></returns> 
        private bool JsonProcess()
        {
            string fn;
            // The first list entry found after the first character of url decides the result. A
            // GET whose file does not exist moves on to the next entry, and returning false sends
            // the caller on to its other sources.
            foreach (string jsonType in Server.JsonList)
            {
                fn = Server.JsonPath + "\\" + jsonType;

                ///如果请求的是Json链接，执行修改，查询，删除
                if (url.IndexOf(jsonType) > 0 && Mode.Equals("POST"))
                {
                    // The existing file is deleted first because File.Move does not overwrite. The
                    // temp upload is moved, not copied, so recFile no longer exists afterwards.
                    if (File.Exists(fn)) File.Delete(fn);
                    File.Move(recFile, fn);
                    return true;
                }
                if (url.IndexOf(jsonType) > 0 && Mode.Equals("GET"))
                {
                    if (File.Exists(fn))
                    {
                        sendFile(fn, 0, 0, 200);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 接收文件
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="len"></param>
        public void recData(byte[] buf, int len)
        {
            {
                FileStream fs = null;
                try
                {


                    string header = Encoding.ASCII.GetString(buf, 0, len); //这是http请求头


                    //从请求头Content-Length中提取总字节数
                    long allConnlength = Convert.ToInt64(recheads["Content-Length"]);
                    // The Content-Length header must be present, or the lookup above throws and
                    // the upload is abandoned. The body is stored in webTemp under a random
                    // 13-character name.
                    recFile = Server.webTemp + "\\" + yhRandomString.GetRandomString(13);

                    fs = new FileStream(recFile, FileMode.OpenOrCreate);
                    // The first buffer still holds the request head, so writing starts after the
                    // blank line; every later read is body only.
                    int index = header.IndexOf("\r\n\r\n") + 4;//用于判断http请求头在第一个包里
                    int n = index;
                    long l = 0;
                    // The count is compared after each whole buffer is written. For example, with
                    // Content-Length 5000 and a 300-byte head in a 2048-byte first read, 1748
                    // bytes are written, two more 2048-byte reads bring the count to 5844, and the
                    // loop stops.
                    while (l < allConnlength)
                    {
                        l += (len - n);
                        fs.Write(buf, n, len - n);

                        if (l >= allConnlength) break;
                        //获取文件数据，循环写入
                        len = networkStream.Read(buf, 0, buf.Length);
                        // If the connection closes before the full length arrives, an IOException
                        // is thrown. The catch closes the file and rethrows, so the constructor
                        // drops the connection.
                        if (len <= 0) throw new IOException();
                        n = 0;//http请求头在第一个包里，此后的包头全为文件数据内容
                    }
                    fs.Close();
                }
                catch
                {
                    if (fs != null) fs.Close();
                    throw;
                }
            }
        }
        /// <summary>
        /// send 指定Http文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="Status"></param>
        public void sendhttpFile(string url, int Status = 200)
        {
            // The extension comes from the path with the scheme stripped. The slashes are then
            // normalized and, when no '/' appears past the first character, turned into
            // backslashes before the fetch.
            FileInfo f = new FileInfo(url.Replace(@"http://", "").Replace(@"://", ""));
            string extension = f.Extension;
            url = url.Replace("\\", "/");
            bool t0;
            t0 = url.IndexOf(@"://") <= 0;
            if (t0) url = url.Replace(@"http://", "");
            t0 = url.IndexOf(@"/") < 1;
            if (t0) url = url.Replace("/", @"\");
            try
            {
                byte[] allFile;
                string mime;
                WebClient mywebclient = new WebClient();
                // WebClient reads the whole target into memory before anything is sent. Any
                // failure is swallowed, and the client is closed with no response.
                allFile = mywebclient.DownloadData(url);
                mywebclient.Dispose();

                mime = "." + extension.Split('.')[extension.Split('.').Length - 1];
                ResponseHeader rh = new ResponseHeader();
                rh.Status = Status;
                rh.Headers.Add("Connection", "keep-alive");
                rh.Headers.Add("Server", "elibtt/1.0.0.0");
                rh.ContentType = MimeUtil.GetMIMEType(mime);
                rh.ContentLength = allFile.Length;

                string headerStr = rh.ToString();
                byte[] heads = Encoding.Default.GetBytes(headerStr);
                networkStream.Write(heads, 0, heads.Length);
                networkStream.Write(allFile, 0, allFile.Length);
                networkStream.Flush();
                networkStream.Close();
            }
            catch (Exception ex)
            {
            }
            clientHandler.tcpClient.Close();
        }

        public void sendFile(string fn, long s = 0, long e = 0, int Status = 200)
        {

            try
            {
                FileInfo f;
                string mime;
                f = new FileInfo(fn);
                mime = "." + f.Extension.Split('.')[f.Extension.Split('.').Length - 1];

                ResponseHeader rh = new ResponseHeader();
                rh.Status = Status;
                // A Range header makes the reply 206 whatever Status was passed. "bytes=100-199"
                // sends 100 bytes with Content-Range "bytes 100-199/size". "bytes=100-" fails to
                // parse the end and sends through the last byte. An end past the file is clamped.
                // Without a Range header, the whole file from s onward is sent.
                if (recheads.ContainsKey("Range"))
                {
                    //拿到请求范围
                    string range = recheads["Range"];
                    //分割字符，得到我们想要的结果
                    string[] hd = range.Split('=')[1].Split('-');
                    if (hd.Length > 1)
                    {
                        s = Convert.ToInt64(hd[0]);
                        try
                        {
                            e = Convert.ToInt64(hd[1]);
                        }
                        catch
                        {
                            e = f.Length - 1;
                        }
                    }
                    else
                    {
                        s = 0;
                        e = f.Length - 1;
                    }
                    if (e > f.Length - 1) e = f.Length - 1;

                    rh.Status = 206;
                    rh.Headers.Add("Content-Range", "bytes " + s.ToString()
                        + "-" + e.ToString() + "/" + f.Length.ToString());
                }
                else
                {
                    e = f.Length - 1;
                }
                rh.Headers.Add("Connection", "keep-alive");
                rh.Headers.Add("Server", "elibtt/1.0.0.0");

                string responseContent;

                byte[] heads;
                rh.ContentType = MimeUtil.GetMIMEType(mime);
                rh.ContentLength = e - s + 1;
                responseContent = rh.ToString();
                heads = Encoding.Default.GetBytes(responseContent);
                networkStream.Write(heads, 0, heads.Length);
                var fs = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                var tmp = new byte[40960000];
                fs.Seek(s, SeekOrigin.Begin);
                // Full chunks are sent while another whole buffer fits before e, with a 10 ms
                // pause between them. The remainder, e - s + 1 bytes, is read in one call below,
                // so a range smaller than the buffer skips the loop.
                while (s + tmp.Length - 1 < e)
                {
                    int r = fs.Read(tmp, 0, tmp.Length);
                    if (r <= 0) break;
                    s += r;
                    networkStream.Write(tmp, 0, r);
                    System.Threading.Thread.Sleep(10);
                }
                if (s < e + 1)
                {
                    int s0 = fs.Read(tmp, 0, Convert.ToInt32(e - s + 1));
                    networkStream.Write(tmp, 0, s0);
                }
                fs.Close();
                networkStream.Flush();
                networkStream.Close();
            }
            catch (Exception ex)
            { }
            clientHandler.tcpClient.Close();
        }
        /// <summary>
        /// The buffer is sent as-is in one write. The MIME type comes from the text after the last
        /// '.' in Extension, so "/a.png" gives ".png". isGzip only adds the Content-Encoding
        /// header.
        /// </summary>
        public void sendData(byte[] buf, string Extension, bool isGzip, Encoding eod = null, int Status = 200)
        {
            try
            {

                string mime;

                ResponseHeader rh = new ResponseHeader();
                rh.Status = Status;
                rh.Headers.Add("Connection", "keep-alive");
                rh.Headers.Add("Server", "elibtt/1.0.0.0");
                mime = "." + Extension.Split('.')[Extension.Split('.').Length - 1];
                rh.ContentType = MimeUtil.GetMIMEType(mime);

                if (isGzip) rh.Headers.Add("Content-Encoding", "gzip");
                rh.ContentLength = buf.Length;

                string responseContent = rh.ToString();
                byte[] heads = Encoding.Default.GetBytes(responseContent);
                networkStream.Write(heads, 0, heads.Length);
                networkStream.Write(buf, 0, buf.Length);
                networkStream.Flush();
                networkStream.Close();
            }
            catch
            { }
            clientHandler.tcpClient.Close();
            return;
        }
    }
}
