/*
 * Polls every 500 ms for error dialogs whose captions are the ax3webcam.exe and ax3bright.exe
 * application-error titles, and dismisses each one by sending mouse messages to its first button.
 * Run creates the shared log on first use and starts a System.Threading.Timer. Its callback,
 * clockToDo, runs on thread-pool threads, tries both dialogs on each tick, and disposes the timer
 * once both have been clicked and are no longer found. All state is static and shared by every
 * call.
 */
namespace SetupLauncher
{
	using System;
    using CSharpLauncherMessaging;
    
	public class CorrettoreAlreDex
	{
        private static System.Threading.Timer m_clock = null;
        /// <summary>
        /// Each flag becomes true only after a click was sent and a follow-up search no longer
        /// finds that caption. Polling stops only when both flags are true.
        /// </summary>
        private static bool m_ClosedWebCam = false;
        private static bool m_ClosedBright = false;
        private static string m_WebCamName = "ax3webcam.exe - Application Error";
        private static string m_BrightName = "ax3bright.exe - Application Error";
        private static Log m_log = null;
        public static void clockToDo(object o) {
            try {
                if (CloseErrorMessageWindow(FindWindows(m_WebCamName)))
                {
                    // Searches again straight away; if the dialog is still present, the flag stays
                    // false and the next tick tries again.
                    m_ClosedWebCam=( IntPtr.Zero== FindWindows(m_WebCamName));
                }
                if(CloseErrorMessageWindow(FindWindows(m_BrightName)))
                {
                    m_ClosedBright = (IntPtr.Zero == FindWindows(m_BrightName));
                }
                if (m_ClosedWebCam && m_ClosedBright)
                {
                    m_clock.Dispose();
                }    
            
            }catch{}
        }
        private static bool CloseErrorMessageWindow(IntPtr WHnd)
        {
            if (IntPtr.Zero != WHnd)
            {
                m_log.WriteLine("##########    CloseMainWindow Found, WHnd=" + WHnd);
                try
                {
                    // Takes the first child window of class "Button" in the dialog.
                    IntPtr WHndButton = User32.FindWindowEx(WHnd, IntPtr.Zero, "Button", IntPtr.Zero);
                    if (WHndButton == IntPtr.Zero)
                    {
                        m_log.WriteLine("##########    CloseMainWindow, Button Not Found");
                        return false;
                    }
                    else
                    {
                        m_log.WriteLine("##########    CloseMainWindow Found, WHndButton=" + WHndButton);
                        // Focus, then left button down and left button up are sent synchronously
                        // in that order, acting as a click on that button.
                        User32.SendMessage(WHndButton, User32.TCM_SETCURFOCUS, User32.IDOK, IntPtr.Zero); 
                        m_log.WriteLine("##########    User32.SendMessage TCM_SETCURFOCUS");
                        User32.SendMessage(WHndButton, User32.WM_LBUTTONDOWN, User32.IDOK, IntPtr.Zero);
                        m_log.WriteLine("##########    User32.SendMessage WM_LBUTTONDOWN");
                        User32.SendMessage(WHndButton, User32.WM_LBUTTONUP, User32.IDOK, IntPtr.Zero);
                        m_log.WriteLine("##########    User32.SendMessage WM_LBUTTONUP");
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    m_log.WriteLine("##########    CloseMainWindow Exception( " + ex.Message + " )");
                    return false;
                }
            }
            return false;
        }
        private static IntPtr FindWindows(string name)
        {
            return User32.FindWindowByCaption(IntPtr.Zero, name);
        }
        public static void Run()
        {
            if (m_log == null)
            {
                m_log = new Log();
            }
            m_log.WriteLine("##########    Run");
            // Due time 1 ms, period 500 ms. The timer is stored in the static field so that
            // clockToDo can dispose it once both dialogs are gone.
            m_clock = new System.Threading.Timer(new System.Threading.TimerCallback(clockToDo), null, 1, 500);
        }
	}
}
