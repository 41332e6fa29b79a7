/*
 * Customizes a Chromium browser hosted in a WinForms window. A per-request handler sets the
 * referrer on requests whose URL contains a looked-up marker, F12 opens developer tools, and every
 * context menu is emptied. Dialog and lifespan handlers keep default behaviour, and a small type
 * holds a port string. Startup either runs a command-line pack job and blocks until its callback
 * reports completion, or opens the main form with the first argument; any exception thrown there
 * closes the application.
 */
using System;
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


namespace ResourceHandling
{
    class CustomResourceRequestHandler : ResourceRequestHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            // The check is > 0, not >= 0, so a marker found at the very start of the URL does not
            // count as a match.
            bool isMetaSpxVideo = request.Url.IndexOf((string)GetResourceString(2218)) > 0;
            if (isMetaSpxVideo)
            {
                // The referrer value comes from the same lookup at another index and is applied
                // with ReferrerPolicy.Default.
                string referrer = (string)GetResourceString(2252);
                request.SetReferrer(referrer, ReferrerPolicy.Default);
            }
            // Every request continues whether or not it matched, so this handler only edits
            // requests and never blocks or defers them.
            return CefReturnValue.Continue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetResourceString (int a)
        {
            return (Object)ResourceStrings.Instance2.BWGD9P4p8(a);
        }
    }
}
namespace WindowsFormsApp7
{
    public class CustomKeyboardHandler : IKeyboardHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            bool result = false;
            // Only the key-down event for F12 opens developer tools, and returning true marks that
            // event handled. Every other key falls through to default handling.
            if (type == KeyType.KeyDown && windowsKeyCode == (int)Keys.F12)
            {
                chromiumWebBrowser.ShowDevTools();
                result = true;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, Boolean isSystemKey, ref bool isKeyboardShortcut)
        {
            // Returning false lets every key go on to the page and to OnKeyEvent.
            return false;
        }
    }
    /// <summary>
    /// Each callback returns false or does nothing, which keeps Chromium's default JavaScript
    /// dialog handling.
    /// </summary>
    public class jsDialogHandler : IJsDialogHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }
    /// <summary>
    /// DoClose returning false lets browsers close normally, and OnBeforePopup returning false with
    /// a null newBrowser leaves popups to the default handling.
    /// </summary>
    public class lifeSpanHandler : ILifeSpanHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            return false;
        }
    }
	/// <summary>
	/// Holds a port string set once in the constructor, which getPort returns unchanged.
	/// </summary>
	public class BoundObject
	{
		public string jsport;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BoundObject(string port)
		{
			jsport = port;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string getPort()
		{
			return jsport;
		}
	}
    public class CustomMenuHandler : IContextMenuHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // Clearing the model before display leaves the context menu with no entries.
            model.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // Returning false lets Chromium show the now-empty menu itself.
            return false;
        }
    }
}
namespace Startup
{
    static class Program
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                RuntimeHost.Bootstrap.exh8jSqz9RXtj();
                // Pack mode needs exactly three arguments, with the literal "pack" first. The
                // other two go to SaveFile, and the process exits without opening a window.
                if (args.Length == 3 && args[0] == "pack")
                {
                    var done = new System.Threading.ManualResetEvent(false);
                    // Each message is printed. The first message with no '/' releases the wait,
                    // while messages containing '/' keep the main thread blocked.
                    new DorvoDex.yhFileStore.SaveFile(args[1], args[2], true, msg => { Console.WriteLine(msg); if (msg.IndexOf('/') < 0) done.Set(); }).Start();
                    done.WaitOne();
                    return;
                }
                // Outside pack mode args[0] is required, so with no arguments the
                // IndexOutOfRangeException reaches the catch and the application exits.
                System.Windows.Forms.Application.Run(((System.Windows.Forms.Form)(new WindowsFormsApp7.Form1(args[0]))));
            }
            catch
            {
                System.Windows.Forms.Application.Exit();
            }
        }
    }

}
