/*
 * Reports the primary screen's size and orientation through WinForms Screen.PrimaryScreen. Marker
 * files in the current directory can force an orientation, and the landscape check otherwise
 * returns the negation of the portrait check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace mivarex
{
    public class Monitor
    {
		private const string FORCE_LANDSCAPE_FILE = "tgr_force_landscape.tmp";
		private const string FORCE_PORTRAIT_FILE = "tgr_force_portrait.tmp";
		
		/// <summary>
		/// The working area leaves out the taskbar and docked bars, while Bounds below covers the
		/// whole screen.
		/// </summary>
		public static Size GetMonitorSize()
		{
			return new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
		}
		
		public static Size AX4_GetMonitorSize()
		{
			return new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
		}
		
		public static bool IsFullScreenMode(SizeF sizeForm)
		{
			// float.Epsilon is the smallest positive float, so this demands an exact match with
			// the working area.
			return Math.Abs(Screen.PrimaryScreen.WorkingArea.Width - sizeForm.Width) < float.Epsilon &&
				Math.Abs(Screen.PrimaryScreen.WorkingArea.Height - sizeForm.Height) < float.Epsilon;
		}
		
		public static bool IsScreenLandscape()
		{
			// When both marker files exist, neither override applies, so the width and height
			// comparison decides, and a square area counts as landscape.
			if (File.Exists(Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, FORCE_LANDSCAPE_FILE))) &&
			    !File.Exists(Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, FORCE_PORTRAIT_FILE))))
			{
				return true;
			}
			
			return !IsScreenPortrait();
		}
		
		public static bool IsScreenPortrait()
		{
			if (File.Exists(Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, FORCE_PORTRAIT_FILE))) &&
			    !File.Exists(Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, FORCE_LANDSCAPE_FILE))))
			{
				return true;
			}
			
			return Screen.PrimaryScreen.WorkingArea.Height > Screen.PrimaryScreen.WorkingArea.Width;
		}
    }
}
