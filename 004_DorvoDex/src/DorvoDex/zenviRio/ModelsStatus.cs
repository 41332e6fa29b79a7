/*
 * Maps a fixed set of HTTP status codes to reason text and formats each pair for use in a status
 * line. GetDescription reads the shared static table, so any change to sStatusData at runtime
 * changes every later lookup.
 */
using System;
using System.Collections.Generic;

namespace DorvoDex.zenviRio
{
    public class ModelsStatus
    {

        /// <summary>
        /// Each value starts with the standard English reason phrase, then further text; codes
        /// absent here, such as 302 or 502, get no description.
        /// </summary>
        public static Dictionary<int, string> sStatusData = new Dictionary<int, string>()
        {
            {101,"Switching Protocols 切换协议 - 客户端请求升级协议（如HTTP升级到WebSocket）"},
            {200,"OK 成功 - 标准成功响应"},
            {201,"Created 已创建 - 成功创建资源（如POST请求）"},
            {202,"Accepted 已接受 - 请求已接受但处理未完成"},
            {204,"No Content 无内容 - 成功处理但无返回内容（如DELETE）"},
            {206,"Partial Content 部分内容 - 接受范围请求（用于文件分块下载）"},
            {301,"Moved Permanently 永久重定向 - 资源永久移动到新位置"},
            {304,"Not Modified 未修改 - 资源未改变，使用缓存"},
            {400,"Bad Request 错误请求 - 请求语法错误"},
            {401,"Unauthorized 未授权 - 需要身份验证（如缺少或失效令牌）"},
            {403,"Forbidden 禁止 - 拒绝执行请求（权限不足）"},
            {404,"Not Found 未找到 - 资源不存在"},
            {405,"Method Not Allowed 方法不允许 - 服务器禁止该HTTP方法"},
            {416,"Range Not Satisfiable 范围不符合 - 请求范围无效"},
            {500,"Internal Server Error 服务器内部错误 - 服务器执行异常"}
        };

        public static string GetDescription(int status)
        {
            // Returns null for any code not in the table. For 404 it yields "404 Not Found 未找到 -
            // 资源不存在", with the code, a space, then the table text.
            return sStatusData.ContainsKey(status) ? $"{status} {sStatusData[status]}" : null;
        }

    }
}
