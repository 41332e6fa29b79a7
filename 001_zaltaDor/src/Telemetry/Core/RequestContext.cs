/*
 * Holds one request's method code, URL, content length and header map behind paired get/set
 * methods, and formats the first three as a one-line summary.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Management;

namespace Telemetry.Core
{
    class RequestContext
    {
        int method;
        string url;
        long contentLen;
        Dictionary<string, string> headers;

        public RequestContext()
        {
        }
        /// <summary>
        /// These accessors use other names than the fields: the RetryCount pair reads and writes
        /// method, the Label pair url, and the Timestamp pair contentLen.
        /// </summary>
        public int GetRetryCount() => method;
        public void SetRetryCount(int value) => method = value;
        public string GetLabel() => url;
        public void SetLabel(string value) => url = value;
        public long GetTimestamp() => contentLen;
        public void SetTimestamp(long value) => contentLen = value;
        public Dictionary<string, string> GetHeaders() => headers;
        public void SetHeaders(Dictionary<string, string> value) => headers = value;

        public override string ToString()
        {
            // A method of 0 prints GET and any other value, such as 1 or -3, prints POST; headers
            // are left out.
            return String.Format("Method={0} Url={1} ContentLen={2}", method == 0 ? "GET" : "POST", url, contentLen);
        }
    }
}
