using System;
using System.Windows.Forms;

namespace Jalvefen.Windows.WorkingSetProcessManager
{
    static class Program
    {
        /// <summary>
        /// With arguments, resets the working-set limits of the named processes without a window;
        /// without, opens the manager window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                new MainForm(args);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
