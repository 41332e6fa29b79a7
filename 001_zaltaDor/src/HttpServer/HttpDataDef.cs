using System;
using System.IO;
using System.Web;
using System.Drawing.Imaging;
using System.Management;
using System.Collections.Generic;

namespace HttpServer
{
    public static class ModelsStatus
    {
        /// <summary>
        /// Shared mutable table keyed by numeric HTTP status; codes absent here fall through to the
        /// "Unknow" text below.
        /// </summary>
        public static Dictionary<int, string> sStatusData = new Dictionary<int, string>
        {
            {101, "Switching Protocols"},
            { 200, "OK" },
            { 201, "Created" },
            { 202, "Accepted" },
            { 204, "No Content" },
            { 206, "Partial Content" },
            { 301, "Moved Permanently" },
            { 304, "Not Modified" },
            { 400, "Bad Request" },
            { 401, "Unauthorized" },
            { 403, "Forbidden" },
            { 404, "Not Found/File Not Exists" },
            { 405, "Method Not Allowed" },
            { 416, "Requested Range Not Satisfiable" },
            { 500, "Internal Server Error" }
        };

        /// <summary>
        /// 获取状态描述
        /// </summary>
        public static string GetDescription(int status)
        {
            // Lookup first so an unlisted code never throws KeyNotFoundException.
            if (sStatusData.ContainsKey(status))
            {
                return sStatusData[status];
            }
            // Returned for any code not in the table, including zero or negative values.
            return "Unknow";
        }
    }

    public partial class UILog
    {
        /// <summary>
        /// Static backing delegate, so handlers added through any instance reach every HandleMsg
        /// call.
        /// </summary>
        private static MessageHandler handler;

        public event MessageHandler Recevied
        {
            add { handler += value; }
            remove { handler -= value; }
        }

        /// <summary>
        /// With no subscriber the message is dropped without error.
        /// </summary>
        public static void HandleMsg(string msg)
        {
            if (handler != null)
                handler(msg);
        }
    }

    /// <summary>
    /// 对路径及文件名，目录名进行封装的类。
    /// </summary>
    public class JMPath
    {
        public string Path;
        public string FileName;

        /// <summary>
        /// Start and Len stay zero unless the four-argument constructor sets them.
        /// </summary>
        public int Start = 0;
        public int Len = 0;
        public byte[] buf = null;
        public string Str = null;

        public JMPath(string p, int s, int len, string fn)
        {
            Path = p;
            Start = s;
            Len = len;
            FileName = fn;
        }

        /// <summary>
        /// Leaves Start and Len at zero and buf and Str null.
        /// </summary>
        public JMPath(string p, string s)
        {
            Path = p;
            FileName = s;
        }
    }
}
