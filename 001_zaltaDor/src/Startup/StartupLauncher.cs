/*
 * Starts the desktop application. It kills processes matching a keyword and repeats until none
 * remain, forces TLS 1.2, and stops if the startup path contains Chinese characters or if
 * HasNetwork() returns true. Otherwise it shows the BeginBM window without blocking, calls
 * ZCTime.getNetSQ, and runs Form1 as the main message loop. Startup errors are reported in a
 * message box.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO.Compression;
using System.Reflection.Emit;
using System.Security.Policy;
using System.Windows.Forms;
using yhCmemory;
using selsaNia;
using zaltaDor.TOOL.z1;
using yhMath01;
namespace Startup
{
    static partial class StartupLauncher
    {
        /// <summary>
        /// Typed as object and cast to Control before Show, so any code reading it must cast it
        /// back.
        /// </summary>
        public static object MainControl;
        /// <summary>
        /// WinForms requires a single-threaded apartment on the UI thread for dialogs, the
        /// clipboard and COM-based controls.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // The returned dictionary has one entry per matching process. The loop exits only when
            // a call finds none, so processes that restart or survive a kill are retried.
            Dictionary<string, bool> dts = zaltaDor.ProcessHelper.QuickKillProcessesByKeyword("地理国情统计分析");
            while (dts.Count > 0)
            {
                zaltaDor.ProcessHelper.QuickKillProcessesByKeyword("地理国情统计分析");
                dts = zaltaDor.ProcessHelper.QuickKillProcessesByKeyword("地理国情统计分析");
            }
            // Set before any network call in this process, so later web requests negotiate TLS
            // 1.2.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            if (IsStartupPathChinese())
            {
                MessageBox.Show("数据库存放路径不能为中文！");
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                return;
            }
            // Form1.DPI is static and is set before any Form1 is constructed, so the main form can
            // scale its layout from it.
            zaltaDor.Form1.DPI = XYDES.PrimaryScreen.ScaleX;
            // When HasNetwork() returns true, the setup-requirements message is shown and the
            // process exits with code 0 before any window opens.
            if (HasNetwork())
            {
                MessageBox.Show("为使软件能正常使用，请检查计算机配置：\r\n" +
                    "请确保计算机是64位系统，\r\n" +
                        "并确发已经安装了.net flamework 3以上，\r\n" +
                        "和C++20101二个运行环境,\r\n" +
                        "并且安装在C：\\Windows\\\r\n" +
                        "然后再安装系统数据库\r\n" +
                        "再安装系统主程序并且注意不要\r\n" +
                        "重复安装！");
                Environment.Exit(0);
                return;
            }
            try
            {
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                // TaskRunner starts before the first window is shown.
                TaskRunner.Start();
                // BeginBM is shown non-modally, so it stays visible while getNetSQ runs and Form1
                // is built on this same thread.
                MainControl = new zaltaDor.BeginBM();
                ((Control)MainControl).Show();
                zaltaDor.ZCTime.getNetSQ();
                // Blocks until Form1 closes, and Main returns after that.
                System.Windows.Forms.Application.Run(new zaltaDor.Form1());
            }
            catch (Exception ex)
            {
                // Only failures inside this block reach here; after the message Main returns and
                // the process ends.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
