using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// Sets the border of the client area in which an MDI parent shows its child forms. On Windows
    /// it is the sunken client edge of the MdiClient window; elsewhere (Mono) that window style
    /// does not exist and the area keeps its own look.
    /// </summary>
    public static class MdiClientSupport
    {
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const int WS_BORDER = 0x00800000;
        private const int WS_EX_CLIENTEDGE = 0x00000200;
        private const uint SWP_NOSIZE_NOMOVE_NOZORDER_FRAMECHANGED = 0x0001 | 0x0002 | 0x0004 | 0x0020;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        public static void SetMdiClientBorderStyle(Form mdiParent, BorderStyle borderStyle)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }

            foreach (Control control in mdiParent.Controls)
            {
                MdiClient client = control as MdiClient;
                if (client == null)
                {
                    continue;
                }

                int style = GetWindowLong(client.Handle, GWL_STYLE) & ~WS_BORDER;
                int exStyle = GetWindowLong(client.Handle, GWL_EXSTYLE) & ~WS_EX_CLIENTEDGE;
                if (borderStyle == BorderStyle.FixedSingle)
                {
                    style |= WS_BORDER;
                }
                else if (borderStyle == BorderStyle.Fixed3D)
                {
                    exStyle |= WS_EX_CLIENTEDGE;
                }

                SetWindowLong(client.Handle, GWL_STYLE, style);
                SetWindowLong(client.Handle, GWL_EXSTYLE, exStyle);
                // The frame is redrawn only when the window is told its frame changed.
                SetWindowPos(client.Handle, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE_NOMOVE_NOZORDER_FRAMECHANGED);
            }
        }
    }
}
