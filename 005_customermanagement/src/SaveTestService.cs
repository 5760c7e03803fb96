using System;
using System.Text;
using System.Windows.Forms;
using cmdatahandler;
using pelvozo;
using cmdbupdater;
using mivarex;

namespace customermanagement
{
    /// <summary>
    /// Provides methods used by SaveTest service to initialize and execute tasks.
    /// </summary>
    internal class SaveTestService : ServiceBase
    {
        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        public override string Name
        {
            get { return "SaveTest"; }
        }

        /// <summary>
        /// Gets whether new data can be appended to the current file.
        /// </summary>
        public bool AppendData { get; private set; }

        /// <summary>
        /// Gets the srcFile.
        /// </summary>
        public string SrcFileName { get; private set; }

        /// <summary>
        /// Checks the command line parameters.
        /// </summary>
        /// <param name="cmdLine">A <see cref="CommandLineParser"/> object containing the command line parameters identified.</param>
        /// <returns><strong>true</strong> if the service is available for the given command line parameters, otherwise <strong>false</strong>.</returns>
        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            // Only t values of 1 or 9, compared after trimming, select this service; any other
            // value or a missing t leaves it unavailable.
            return CmdLine.ContainsKey("t") && (CmdLine["t"].Trim() == "1" || CmdLine["t"].Trim() == "9");
        }

        /// <summary>
        /// Executes the service.
        /// </summary>
        public override void Run()
        {
            // CmdLine is set only by CheckArgs, so Run does nothing if it is called without a
            // prior CheckArgs.
            if (CmdLine == null) { return; }

            TraceLogger.Instance.Info("{0}::Run()", Name);

            //DB update
            Startup.UpdateDb();
            TraceLogger.Instance.Info("Database update: ok");

            //Force initialize db
            Startup.ForceInitialize();
            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator migrator = new DatabaseMigrator();
            migrator.Run();
            // When the migrator asks to close, the process shuts down before any file or window is
            // touched.
            if (migrator.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");
                Program.RunnerShutdown();
                return;
            }

            AppendData = CmdLine.ContainsKey("data");

            if (CmdLine.ContainsKey("f")) { SrcFileName = CmdLine["f"]; }
            // A relative f value is resolved against the Temp data directory, not the working
            // directory; a rooted path is kept as given.
            if (!string.IsNullOrEmpty(SrcFileName) && !System.IO.Path.IsPathRooted(SrcFileName))
            {
                SrcFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, SrcFileName));
            }

            // An empty name and a missing file show different messages, but both stop the service
            // without shutting the runner down.
            if (string.IsNullOrEmpty(SrcFileName) || !System.IO.File.Exists(SrcFileName))
            {
                string message = string.IsNullOrEmpty(SrcFileName) ?
                    GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED") :
                    GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS");
                using (FormMessage form = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"), message, MessageType.Warning))
                {
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.TopMost = true;
                    form.ShowDialog();
                }
                return;
            }


            TestInfo testInfo = new TestInfo(SrcFileName);
            // A test that already has work assigned only gets an operation added and never opens
            // the main form.
            if (testInfo.IsWorkAssigned)
            {
                GlobalMessages.StopHourglass(IntPtr.Zero);
                testInfo.AddOperation();
                Program.RunnerShutdown();
                return;
            }


            GlobalMessages.AX4_DisableRotation();
            Program.Globals.TestInfoInstance = testInfo;

            if (!Program.BackgroundModeActivated)
            {
                GlobalMessages.StartHourglass();
                // Removing the handler before adding it keeps it attached once even if Run
                // executes more than once on the shared FormMain instance.
                FormMain.Instance.InitializationCompleted -= FormMain_InitializationCompleted;
                FormMain.Instance.InitializationCompleted += FormMain_InitializationCompleted;
                Application.Run(FormMain.Instance);
            }
            else
            {
                // In background mode the form is shown through SafeRun and configured directly
                // instead of waiting for InitializationCompleted.
                GlobalMessages.StopStartHourglass();
                Program.SafeRun(
                    () =>
                    {
                        // ShowInTaskbar recreates the window and its views' windows, so it comes
                        // before the view is set, as on closing.
                        FormMain.Instance.ShowInTaskbar = true;
                        FormMain.Instance.InitSaveTestMode();
                        FormMain.Instance.Location = GlobalTgresize4.CheckEmbedded.IsAxone4 ?
                        Utility.AX4_GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize) :
                        Utility.GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize);
                        FormMain.Instance.Show();
                        FormMain.Instance.BringToFront();
                        WindowMessagingHandler.Win32.SetForegroundWindow(FormMain.Instance.Handle);
                        WindowMessagingHandler.Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
                    });
            }
        }

        private void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            FormMain.Instance.InitSaveTestMode();
        }
    }
}
