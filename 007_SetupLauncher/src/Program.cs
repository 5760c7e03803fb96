using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SetupLauncher
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Presses away the crash dialogs of the product's programs while the launcher runs.
            CorrettoreAlreDex.Run();
            Application.Run(CreateMainForm());
        }

        /// <summary>
        /// The main window, its strings in the brand's language.
        /// </summary>
        public static MainForm CreateMainForm()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(BrandyMgr.Instance().GetLang());
            return new MainForm();
        }
    }
}
