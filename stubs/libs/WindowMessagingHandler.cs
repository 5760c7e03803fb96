// Stand-in for the maker's WindowMessagingHandler library (user32 window messages to and from the
// other programs of the product, and the Axone4 on-screen keyboard). user32 is not on Linux:
// registered-message ids are distinct numbers, a message posted to a window of this process is
// queued on its thread for its window procedure, sends to other programs do nothing, the on-screen
// keyboard is never open and the foreground calls activate the form of this process.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WindowMessagingHandler
{
    public static class Win32
    {
        public enum AX4KeyboardStatus
        {
            NotVisible = 0,
            Open = 1,
            Status2 = 2
        }

        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int HT_CAPTION = 2;

        private static readonly Dictionary<string, int> registeredMessages = new Dictionary<string, int>();

        public static readonly int AX4_CloseHW = RegisterWindowMessage("9EEC10E7-0165-4244-B4B2-11D4B0CE8CCE__CLOSE-EXE").ToInt32();
        public static readonly IntPtr AX4_KeyboardHandle = RegisterWindowMessage("1D75CE9C-04C8-454e-BB46-8F54DC06A5C0");
        public static readonly int SINGLEINSTANCE_SET_WIN_TOP_MESSAGE = RegisterWindowMessage("SINGLEINSTANCE_SET_WIN_TOP_MESSAGE").ToInt32();
        public static readonly IntPtr WM_REQUEST_FOREGROUND = RegisterWindowMessage("WM_REQUEST_FOREGROUND");

        /// <summary>
        /// Same string, same id; ids start where Windows starts them (0xC000).
        /// </summary>
        public static IntPtr RegisterWindowMessage(string lpString)
        {
            lock (registeredMessages)
            {
                int id;
                if (!registeredMessages.TryGetValue(lpString, out id))
                {
                    id = 0xC000 + registeredMessages.Count;
                    registeredMessages.Add(lpString, id);
                }
                return new IntPtr(id);
            }
        }

        /// <summary>
        /// Queues the message on the thread of a window of this process and hands it to the
        /// window's procedure there; other windows (and HWND_BROADCAST) belong to other programs.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, IntPtr msg, int wParam, int lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            Message message = Message.Create(hWnd, msg.ToInt32(), new IntPtr(wParam), new IntPtr(lParam));
            control.BeginInvoke((MethodInvoker)(() => wndProc.Invoke(control, new object[] { message })));
            return true;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return IntPtr.Zero;
        }

        public static void Send_IDC4_Start_Loading_Start() { }
        public static void Send_IDC4_Start_Loading_Stop() { }
        public static void Send_IDC4_MStart_Loading_Start() { }
        public static void Send_IDC4_MStart_Loading_Stop() { }
        public static void Send_Idc4_Hourglass_Loading_Stop(IntPtr hWnd) { }

        public static bool FreeLibrary(IntPtr hModule)
        {
            return hModule != IntPtr.Zero;
        }

        public static AX4KeyboardStatus AX4_KeyboardIsVisible(bool isAxone)
        {
            return AX4KeyboardStatus.NotVisible;
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;
            form.Activate();
            return true;
        }

        public static bool SetForegroundWindowInternal(IntPtr hWnd)
        {
            return SetForegroundWindow(hWnd);
        }

        public static bool Try_Force_ForegroundWindow(IntPtr hWnd)
        {
            return SetForegroundWindow(hWnd);
        }

        public static bool AllowSetForegroundWindow(int processId)
        {
            return true;
        }

        public static IntPtr SetCapture(IntPtr hWnd)
        {
            return IntPtr.Zero;
        }

        public static bool ReleaseCapture()
        {
            return true;
        }

        /// <summary>
        /// No other program feeds this thread: the button-up ends the callers' modal loops.
        /// </summary>
        public static bool GetMessage(out Message msg, IntPtr hWnd, int filterMin, int filterMax)
        {
            msg = Message.Create(hWnd, WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
            return true;
        }

        public static IntPtr DispatchMessage(ref Message msg)
        {
            return IntPtr.Zero;
        }

        public static int HiWord(int number)
        {
            return (number >> 16) & 0xFFFF;
        }
    }

    public static class Axone4Keyboard
    {
        /// <summary>
        /// The on-screen keyboard is never open here, so it takes no room.
        /// </summary>
        public static Size GetSize()
        {
            return Size.Empty;
        }
    }
}
