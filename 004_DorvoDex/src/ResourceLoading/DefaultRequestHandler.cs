/*
 * Gives each resource request that reaches this request handler a new
 * CustomResourceRequestHandler, so the referrer check runs on every load.
 */
using System.Runtime.CompilerServices;
using System.Net.WebSockets;
using Microsoft.Win32;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Internals;
using System.Windows.Forms;
using CefSharp.WinForms;
using System.Data.SQLite;
using System.Web;
using CefSharp.DevTools.Runtime;
using System.Security.Policy;


namespace ResourceLoading
{
    class DefaultRequestHandler : RequestHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            // A new instance is created per request, and disableDefaultHandling is left unchanged.
            return new ResourceHandling.CustomResourceRequestHandler();
        }
    }
}
