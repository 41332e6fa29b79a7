using System.Net;
using System.Threading.Tasks;

namespace zaltaDor
{
    public partial class AutoPortHttpServer
    {
        public delegate Task RequestHandler(HttpListenerRequest request, HttpListenerResponse response);
    }
}
