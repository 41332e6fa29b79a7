/*
 * Wraps one accepted TCP connection, then opens its stream and builds an HttpProcess for it on a
 * new thread, so the constructor returns at once.
 */
using System.Net.Sockets;
using System.Threading;

namespace DorvoDex.zenviRio
{
    public class ClientHandler
    {
        public TcpClient tcpClient;
        public HttpServer Server;
        public NetworkStream ClientStream;

        public ClientHandler(TcpClient t, HttpServer hs)
        {
            ClientStream = null;
            tcpClient = t;
            Server = hs;
            Thread t1 = new Thread(delegate () {

                ClientStream = tcpClient.GetStream();
                HttpProcess HP = new HttpProcess(this);
            });
            // A background thread does not keep the process running once all foreground threads
            // have finished.
            t1.IsBackground = true;
            t1.Start();
        }
    }
}
