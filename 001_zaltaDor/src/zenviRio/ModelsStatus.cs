/*
 * Maps a fixed set of HTTP status codes to their standard reason phrases, builds the table once in
 * the static constructor, and looks codes up by number.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace zenviRio
{
    public static class ModelsStatus
    {
        /// <summary>
        /// The field is public and can be changed, so any entries callers add or replace also
        /// change what GetDescription returns.
        /// </summary>
        public static Dictionary<int, string> sStatusData;

        static ModelsStatus()
        {
            // Only the listed codes are known: one 1xx code, five 2xx codes, two 3xx codes, six
            // 4xx codes and one 5xx code.
            sStatusData = new Dictionary<int, string>()
            {
                //【1XX：信息，请求正在处理】
                { 101, "Switching Protocols"},//请求者已要求服务器切换协议，服务器已确认并准备切换
        
                //【2XX：成功，请求正常处理】
                { 200, "OK"},//请求成功
                { 201, "Created"},//请求成功并且服务器已创建新的资源。
                { 202, "Accepted"},//服务器已接受请求，但尚未处理。
                { 204, "No Content"},//服务器成功处理请求，但不返回任何内容。
                { 206, "Partial Content"},//服务器成功处理了部分请求。

                //【3XX：重定向，需要进一步操作以完成】
                { 301, "Moved Permanently"},//页面永久迁移，需重新定向
                { 304, "Not Modified"},//自从上次请求后，请求的网页未被修改。

                //【4XX：客户端错误，请求包含语法错误或无法完成】
                { 400, "Bad Request"},//服务器不理解请求的语法。
                { 401, "Unauthorized"},//请求要求身份验证。
                { 403, "Forbidden"},//服务器拒绝请求。 
                { 404, "Not Found"},//服务器找不到请求的网页。
                { 405, "Method Not Allowed"},//请求中指定的方法被禁止
                { 416, "Requested range not satisfiable"},//请求的范围无效

                //【5XX：服务内部错误，服务器处理请求时内部错误】
                { 500, "Internal Server Error"},//服务器内部错误
            };
        }

        /// <summary>
        /// Returns the phrase for a listed code, so 404 gives "Not Found", while an unlisted code
        /// such as 302 gives an empty string.
        /// </summary>
        public static string GetDescription(int status)
        {
            string desc = "";
            // On a miss TryGetValue sets desc to null, so the explicit empty return keeps null
            // from reaching the caller.
            if (!sStatusData.TryGetValue(status, out desc))
                return "";

            return desc;
        }
    }

}
