using System;
using System.Runtime.InteropServices;
using System.Text;

namespace zaltaDor
{
    public static class yhGetWindows
    {
        public struct WindowInfo
        {
            public IntPtr hWnd;
            public string ClassName;
            public string Title;
        }

        delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern bool EnumWindows(EnumWindowsProc proc, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern bool EnumChildWindows(IntPtr parent, EnumWindowsProc proc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetClassName(IntPtr hWnd, StringBuilder name, int count);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int cmd);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        public static WindowInfo FindZK(IntPtr parent, string classPart, string titlePart)
        {
            WindowInfo found = new WindowInfo { hWnd = IntPtr.Zero };
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return found;
            EnumWindowsProc proc = (h, l) =>
            {
                StringBuilder cls = new StringBuilder(256), title = new StringBuilder(512);
                GetClassName(h, cls, cls.Capacity);
                GetWindowText(h, title, title.Capacity);
                if (!cls.ToString().Contains(classPart) || !title.ToString().Contains(titlePart))
                    return true;
                found = new WindowInfo { hWnd = h, ClassName = cls.ToString(), Title = title.ToString() };
                return false;
            };
            if (parent == IntPtr.Zero)
                EnumWindows(proc, IntPtr.Zero);
            else
                EnumChildWindows(parent, proc, IntPtr.Zero);
            return found;
        }

        public static void ActiveWindow(IntPtr h)
        {
            if (IsIconic(h))
                ShowWindow(h, 9); // SW_RESTORE
            SetForegroundWindow(h);
        }
    }
}
