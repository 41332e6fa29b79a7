/*
 * Serves HTTP on a localhost port chosen at construction by probing ports with throwaway
 * listeners, skipping Form1.ServerHandlerPort. Callers register handlers keyed first by HTTP
 * method and then by path, and then call Start. Start begins an accept loop that is not awaited,
 * and the loop hands each request to ProcessRequestAsync without waiting for it to finish. A
 * request whose method and trimmed path match a handler runs that handler and has its response
 * closed. Any other request gets a 404 from SendResponseAsync, and handlers can use the static
 * helpers to write a UTF-8 body or read a POST body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace zaltaDor
{
    /// <summary>
    /// 优化的自动端口HTTP服务器类
    /// </summary>
    public partial class AutoPortHttpServer
    {
        private readonly HttpListener _httpListener;
        /// <summary>
        /// Set in the constructor and changed afterwards only when Start fails to bind and moves to
        /// a higher port.
        /// </summary>
        private int _port;
        /// <summary>
        /// Makes repeat calls to Start and Stop do nothing, and ends the accept loop once it is
        /// cleared.
        /// </summary>
        private bool _isRunning = false;
        /// <summary>
        /// Set only by the Form1 constructor; the int constructor leaves it null.
        /// </summary>
        public Form1 OwnerForm;

        // 请求处理器字典，包含GET和POST请求处理器
        private readonly Dictionary<string, Dictionary<string, RequestHandler>> _handlers =
            new Dictionary<string, Dictionary<string, RequestHandler>>();

        /// <summary>
        /// 获取实际使用的端口号
        /// </summary>
        public int Port => _port;

        /// <summary>
        /// 构造函数 - 自动分配空闲端口
        /// </summary>
        public AutoPortHttpServer(Form1 fm)
        {
            OwnerForm = fm;
            _httpListener = new HttpListener();
            // 自动分配空闲端口
            _port = FindAvailablePort();
        }

        /// <summary>
        /// 构造函数 - 优先使用指定端口
        /// </summary>
        public AutoPortHttpServer(int preferredPort)
        {
            _httpListener = new HttpListener();
            // 优先使用指定端口，若不可用则自动分配
            _port = IsPortAvailable(preferredPort) ? preferredPort : FindAvailablePort();
        }

        /// <summary>
        /// Scans upward from startPort through 65535 and returns the first port that passes
        /// IsPortAvailable. For example, if 4898 is taken and 4899 is free, it returns 4899; if no
        /// port qualifies, it throws.
        /// </summary>
        private int FindAvailablePort(int startPort = 4898)
        {
            for (int port = startPort; port <= 65535; port++)
            {
                if (IsPortAvailable(port))
                {
                    // 额外检查ServerHandler中定义的固定端口
                    if (port != (int) Form1.ServerHandlerPort)
                        return port;
                }
            }

            throw new Exception("无可用端口");
        }
        /// <summary>
        /// 检查端口是否可用
        /// </summary>
        private bool IsPortAvailable(int port)
        {
            // 检查ServerHandler中的固定端口
            if (port == (int) Form1.ServerHandlerPort) return false;
            
            try
            {
                // 检查当前HttpListener是否正在使用该端口
                using (var listener = new HttpListener())
                {
                    // Binds the same localhost prefix that Start will use. The probe listener is
                    // stopped and disposed straight away, which frees the port again.
                    listener.Prefixes.Add($"http://localhost:{port}/");
                    listener.Start();
                    listener.Stop();
                    return true;
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is System.Net.Sockets.SocketException)
            {
                // Only listener and socket errors mean the port is taken; any other exception
                // propagates to the caller.
                return false;
            }
        }
       
        /// <summary>
        /// 启动HTTP服务器
        /// </summary>
        public void Start()
        {
            if (_isRunning)
            {
                return;
            }

            // 添加URL前缀
            _httpListener.Prefixes.Add($"http://localhost:{_port}/");
            
            try
            {
                _httpListener.Start();
                // The flag must be set before the loop starts, because the loop exits at once
                // while it is false.
                _isRunning = true;
                Console.WriteLine($"HTTP服务器已启动，地址: http://localhost:{_port}/");
                
                // 开始处理请求
                ProcessRequestsAsync();
            }
            catch (System.Net.HttpListenerException ex)
            {
                // The search resumes one port above the failed one, and the prefixes are cleared
                // so the failed prefix is not kept. The recursion ends when a bind succeeds or
                // FindAvailablePort throws.
                Console.WriteLine($"启动服务器时出错: {ex.Message}");
                // 尝试重新分配端口
                _port = FindAvailablePort(_port + 1);
                _httpListener.Prefixes.Clear();
                _httpListener.Prefixes.Add($"http://localhost:{_port}/");
                Start(); // 重新启动
            }
        }

        /// <summary>
        /// 停止HTTP服务器
        /// </summary>
        public void Stop()
        {
            if (!_isRunning)
            {
                return;
            }

            // Once the listener stops, a pending GetContextAsync that fails with
            // HttpListenerException ends the accept loop.
            _httpListener.Stop();
            _isRunning = false;
            Console.WriteLine("HTTP服务器已停止");
        }

        /// <summary>
        /// 注册GET请求处理器
        /// </summary>
        public void RegisterGetHandler(string path, RequestHandler handler)
        {
            RegisterHandler("GET", path, handler);
        }

        /// <summary>
        /// 注册POST请求处理器
        /// </summary>
        public void RegisterPostHandler(string path, RequestHandler handler)
        {
            RegisterHandler("POST", path, handler);
        }
        /// <summary>
        /// 注册请求处理器
        /// </summary>
        public void RegisterHandler(string method, string path, RequestHandler handler)
        {
            // Both arguments must be non-empty.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("路径不能为空", nameof(path));
            }

            if (string.IsNullOrEmpty(method))
            {
                throw new ArgumentException("请求方法不能为空", nameof(method));
            }

            if (!_handlers.ContainsKey(method))
            {
                _handlers[method] = new Dictionary<string, RequestHandler>();
            }

            // Registering the same method and path again replaces the earlier handler. Keys are
            // compared case-sensitively against the request path with its surrounding slashes
            // trimmed, so "api/status" matches /api/status/, while "/api/status" never matches.
            _handlers[method][path] = handler;
        }

        /// <summary>
        /// 监听并处理请求
        /// </summary>
        private async void ProcessRequestsAsync()
        {
            while (_isRunning)
            {
                try
                {
                    // The context is handed off without being awaited, so the next accept starts
                    // at once. Errors other than HttpListenerException are logged and the loop
                    // keeps accepting.
                    var context = await _httpListener.GetContextAsync().ConfigureAwait(false);
                    // 不等待请求处理完成，让它在后台运行
                    _ = ProcessRequestAsync(context);
                }
                catch (HttpListenerException)
                {
                    // HttpListener正在关闭，退出循环
                    break;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"处理请求时出错: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// 处理单个HTTP请求
        /// </summary>
        private async Task ProcessRequestAsync(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var method = request.HttpMethod;
            // Trimming the slashes turns the root path "/" into an empty string, which never
            // matches a handler and gets the 404.
            var path = request.Url?.AbsolutePath.Trim('/');

            Console.WriteLine($"收到请求: {method} {request.Url}");

            // 检查是否有匹配的请求方法和路径
            if (_handlers.ContainsKey(method) &&
                !string.IsNullOrEmpty(path) &&
                _handlers[method].ContainsKey(path))
            {
                var handler = _handlers[method][path];
                // The response is closed after the handler returns, so a handler must finish
                // writing before its task completes; a handler that throws has its error written
                // out and its connection dropped.
                try
                {
                    await handler(request, response).ConfigureAwait(false);
                    response.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"处理请求时出错: {ex.Message}");
                    response.Abort();
                }
            }
            else
            {
                // 404 错误
                await SendResponseAsync(response, HttpStatusCode.NotFound,
                    $"错误: 找不到路径 '{path}' 的 {method} 处理程序");
            }
        }
        /// <summary>
        /// 发送响应
        /// </summary>
        public static async Task SendResponseAsync(HttpListenerResponse response, HttpStatusCode statusCode, 
            string content, string contentType = "application/json; charset=utf-8")
        {
            // Status and headers are set before the body is written because they go out with the
            // first write. ContentLength64 is the UTF-8 byte count rather than the character
            // count, so "é" counts as 2.
            response.StatusCode = (int)statusCode;
            response.ContentType = contentType;

            byte[] buffer = Encoding.UTF8.GetBytes(content);

            response.ContentLength64 = buffer.Length;
            await response.OutputStream.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
            // Closes the response, so a handler that calls this must not write afterwards.
            response.Close();
        }

        /// <summary>
        /// 读取POST请求数据
        /// </summary>
        public static async Task<string> ReadPostDataAsync(HttpListenerRequest request)
        {
            if (request.HttpMethod != "POST")
                throw new InvalidOperationException("非POST请求");

            // The body is decoded with the request's declared content encoding and read to the
            // end.
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}
