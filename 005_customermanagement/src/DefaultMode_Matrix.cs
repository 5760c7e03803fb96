/*
 * Service that opens the main window in default mode when the command line carries t=998. Run
 * first brings the database up to date and runs the data migrator, and shuts the runner down if
 * the migrator asks to close. In background mode the main form already runs its message loop, so
 * the window is reinitialized and shown on the UI thread through SafeRun. Otherwise Run starts the
 * message loop itself and sets up default mode once the form reports that initialization is
 * complete.
 */
using System;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;
using WindowMessagingHandler;

namespace customermanagement
{
    /// <summary>
    /// Used to Initialize the Default Mode Window.
    /// </summary>
    internal sealed class DefaultMode_Matrix : ServiceBase
    {
        #region Service's Members

        public override string Name
        {
            get
            {
                return "DefaultMode_Matrix";
            }
        }

        #endregion // Service's Members

        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            // Matches only when the t argument, trimmed, is exactly 998; a missing t key gives
            // false.
            return CmdLine.ContainsKey(TypeParamId) && CmdLine[TypeParamId].Trim() == "998";
        }

        public override void Run()
        {
            TraceLogger.Instance.Info("{0}::Run()", this.Name);
            Startup.UpdateDb();
            TraceLogger.Instance.Info("Database update: ok");
            Startup.ForceInitialize();
            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator migrator = new DatabaseMigrator();
            migrator.Run();

            // After a declined failure dialog the runner is told to close and the form is never
            // shown.
            if (migrator.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");
                Program.RunnerShutdown();
                return;
            }

            GlobalMessages.AX4_DisableRotation();

            if (Program.BackgroundModeActivated)
            {
                GlobalMessages.StopStartHourglass();

                Program.SafeRun(new Action(() =>
                {
                    // The reload request goes only to a form whose window handle already exists.
                    if (FormMain.Instance != null && FormMain.Instance.IsHandleCreated)
                    {
                        GlobalMessages.SendReloadDataRequest(FormMain.Instance.Handle);
                    }

                    FormMain.Instance.ShowInTaskbar = true;
                    FormMain.Instance.InitDefaultMode();

                    // Centered on the monitor at the resizer's current size, using the AX4 helper
                    // when IsAxone4 holds.
                    FormMain.Instance.Location =
                                GlobalTgresize4.CheckEmbedded.IsAxone4 ?
                                Utility.AX4_GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize) :
                                Utility.GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize);

                    FormMain.Instance.Show();
                    FormMain.Instance.BringToFront();

                    Win32.SetForegroundWindow(FormMain.Instance.Handle);
                    Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
                }));

                return;
            }

            GlobalMessages.StartHourglass();
            // Removing before adding keeps the handler attached only once, even if Run executes
            // again.
            FormMain.Instance.InitializationCompleted -= new EventHandler(FormMain_InitializationCompleted);
            FormMain.Instance.InitializationCompleted += new EventHandler(FormMain_InitializationCompleted);
            // Blocks until the main form closes.
            Application.Run(FormMain.Instance);
        }
        
        #region EventHandler
        void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            FormMain.Instance.InitDefaultMode();
        }
        #endregion // EventHandler
    }
}
