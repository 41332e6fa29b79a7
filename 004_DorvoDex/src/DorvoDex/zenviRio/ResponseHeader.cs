/*
 * Builds the text of an HTTP/1.1 response header block from a status code, content type, length
 * and extra header pairs. Both render methods take the status text from ModelsStatus and stamp the
 * current time. They then append each Headers entry and the blank line that ends the header block.
 */
using System;
using System.Collections.Generic;

namespace DorvoDex.zenviRio
{
    public class ResponseHeader
    {
        public int Status { get; set; }
        public string ContentType { get; set; }
        public long ContentLength { get; set; }
        public Dictionary<string, string> Headers { get; set; }

        public ResponseHeader()
        {
            // Starts empty so the render methods can read Headers.Count without a null check.
            Headers = new Dictionary<string, string>();
        }

        public override string ToString()
        {
            var headerBuilder = new System.Text.StringBuilder();
            headerBuilder.AppendFormat("HTTP/1.1 {0}\r\n", ModelsStatus.GetDescription(Status));
            // The r format writes RFC 1123 text labelled GMT without converting the time, which is
            // why UtcNow is used.
            headerBuilder.AppendFormat("Date: {0:r}\r\n", DateTime.UtcNow);

            headerBuilder.AppendFormat("Content-Type: {0}\r\n", ContentType);
            headerBuilder.AppendFormat("Content-Length: {0}\r\n", ContentLength);

            // 添加其他响应头
            if (Headers.Count > 0)
            {
                foreach (var header in Headers)
                {
                    headerBuilder.AppendFormat("{0}: {1}\r\n", header.Key, header.Value);
                }
            }

            // 结束头部
            headerBuilder.Append("\r\n");

            return headerBuilder.ToString();
        }

        //nl
        public string ToStringnl()
        {
            // Same as ToString except that no Content-Length line is written, so ContentLength is
            // ignored here.
            var headerBuilder = new System.Text.StringBuilder();
            headerBuilder.AppendFormat("HTTP/1.1 {0}\r\n", ModelsStatus.GetDescription(Status));
            headerBuilder.AppendFormat("Date: {0:r}\r\n", DateTime.UtcNow);

            headerBuilder.AppendFormat("Content-Type: {0}\r\n", ContentType);

            // 添加其他响应头
            if (Headers.Count > 0)
            {
                foreach (var header in Headers)
                {
                    headerBuilder.AppendFormat("{0}: {1}\r\n", header.Key, header.Value);
                }
            }

            // 结束头部
            headerBuilder.Append("\r\n");

            return headerBuilder.ToString();
        }
    }
}
