// Stand-in for user32 (FindWindow, FindWindowEx, SendMessage) as 007 SetupLauncher calls it in the
// namespace CSharpLauncherMessaging. user32 is not on Linux: no window of another program is ever
// found, and sends do nothing.
using System;

namespace CSharpLauncherMessaging
{
    public static class User32
    {
        public const int TCM_SETCURFOCUS = 0x1330;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int IDOK = 1;

        public static IntPtr FindWindowByCaption(IntPtr zeroOnly, string lpWindowName)
        {
            return IntPtr.Zero;
        }

        public static IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, IntPtr lpszWindow)
        {
            return IntPtr.Zero;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
        {
            return IntPtr.Zero;
        }
    }
}
