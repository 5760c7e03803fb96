/*
 * Service, selected by an unload argument, that ends background mode. It tells the runner to
 * close, releases both pipe servers, closes and disposes the main form on its UI thread, and exits
 * the message loop, so Application.Run in StartBackgroundMode returns.
 */
using System;
using System.Windows.Forms;
using pelvozo;

namespace customermanagement
{
    internal class ExitBackgroundMode : ServiceBase
    {
        #region Service Members

        public override string Name
        {
            get
            {
                return "ExitBackgroundMode";
            }
        }

        #endregion // Service Members        

        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;
            return CmdLine.ContainsKey("unload");
        }

        public override void Run()
        {
            TraceLogger.Instance.Info("{0}::Run()", this.Name);
            Program.RunnerShutdown();
            Program.PipeServerShutdown();

            Program.SafeRun(new Action(() => { FormMain.Instance.Close(); }));
            FormMain.Instance.Dispose();
            Application.ExitThread();
            Application.Exit();
        }
    }
}
