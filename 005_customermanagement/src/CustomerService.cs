/*
 * Five command-line services that import data into the customer database, each deriving from
 * ServiceBase and picked by the keys it tests in CheckArgs. Every Run starts the same way: update
 * and initialize the database, run DatabaseMigrator, and shut the runner down if migration asks
 * for a close. The dia-session and maintenance services then build a session object and hand it to
 * the main form, as the application window or, in background mode, by showing the existing
 * instance in the matching save mode. The matrix, RECTxbe and RECTxx services instead resolve the
 * vehicle by plate, add vehicle, work and operation records, write a status through
 * FileStatusHelper and shut down; the matrix one opens the main form when the file has no plate.
 * Run does nothing while CmdLine is null, and CheckArgs is where these classes set it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using pelvozo;
using cmdatahandler;
using cmdbupdater;

using customermanagement.Properties;

namespace customermanagement
{
    #region SaveDiaSessionService

    /// <summary>
    /// Handles the "diasession" switch. After the shared database start-up it builds a
    /// DiaSessionInfo from the folder given by "f". It then either records an operation at once,
    /// when work is already assigned, or opens the main form in save-dia-session mode.
    /// </summary>
    internal class SaveDiaSessionService : ServiceBase
    {
        #region Public Properties

        /// <summary>
        /// Set in Run from the mere presence of the "data" key; the value after the key is not
        /// read.
        /// </summary>
        public bool AppendData
        {
            get;
            private set;
        }

        public override string Name
        {
            get
            {
                return "SaveDiaSession";
            }
        }

        /// <summary>
        /// Folder taken verbatim from the "f" argument; it stays null when "f" is absent.
        /// </summary>
        public string SrcSessionFolder
        {
            get;
            private set;
        }

        #endregion

        #region IService
        
        /// <summary>
        /// Keeps the parser for Run and returns true only when a "diasession" key is present,
        /// whatever its value.
        /// </summary>
        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            return CmdLine.ContainsKey("diasession");
        }


        public override void Run()
        {
            // CmdLine is assigned in CheckArgs, so Run on an instance whose CheckArgs was never
            // called returns before touching the database.
            if (CmdLine == null)
            {
                return;
            }

            TraceLogger.Instance.Info("{0}::Run()", Name);

            // Schema update and forced initialization happen before any argument is read, so even
            // a run that later stops on a bad argument has already updated the database.
            Startup.UpdateDb();

            TraceLogger.Instance.Info("Database update: ok");

            Startup.ForceInitialize();

            TraceLogger.Instance.Info("Database initialization: ok");

            // The migrator can ask for the process to close; then the runner is shut down and no
            // session data is imported.
            DatabaseMigrator m = new DatabaseMigrator();
            m.Run();

            if (m.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");

                Program.RunnerShutdown();

                return;
            }

            AppendData = CmdLine.ContainsKey("data");

            if (CmdLine.ContainsKey("f"))
            {
                SrcSessionFolder = CmdLine["f"];
            }

            // The folder is passed as it is, possibly null; unlike the file-based services,
            // nothing checks its existence before DiaSessionInfo is built.
            DiaSessionInfo diaSessionInfo = new DiaSessionInfo(SrcSessionFolder);

            // With work already assigned, the operation is recorded through AddOperation with no
            // work id, the hourglass is stopped and the runner shuts down without showing any
            // window.
            if (diaSessionInfo.IsWorkAssigned) // In lavorazione
            {
                GlobalMessages.StopHourglass(IntPtr.Zero);

                diaSessionInfo.AddOperation();

                Program.RunnerShutdown();

                return;
            }

            GlobalMessages.AX4_DisableRotation();

            // The session object is published on Program.Globals before either UI path starts, so
            // it is already set when the form switches into save mode.
            Program.Globals.DiaSessionInfoInstance = diaSessionInfo;

            // Two ways to show the UI: in the foreground case FormMain becomes the message-loop
            // window and Application.Run blocks until it closes; in background mode the existing
            // form is reconfigured inside the action passed to Program.SafeRun.
            if (!Program.BackgroundModeActivated)
            {
                GlobalMessages.StartHourglass();

                // Removing before adding leaves exactly one subscription on the FormMain
                // singleton, so a repeated Run does not enter save mode twice for one
                // initialization.
                FormMain.Instance.InitializationCompleted -= FormMain_InitializationCompleted;
                FormMain.Instance.InitializationCompleted += FormMain_InitializationCompleted;

                Application.Run(FormMain.Instance);
            }
            else
            {
                // In background mode the save mode is entered directly inside the action instead
                // of waiting for InitializationCompleted.
                GlobalMessages.StopStartHourglass();

                Program.SafeRun(new Action(delegate()
                {
                    FormMain.Instance.ShowInTaskbar = true;
                    FormMain.Instance.InitSaveDiaSessionMode();

                    // The centered position is computed from the resizer's current size by one of
                    // two helpers, chosen by the IsAxone4 flag.
                    FormMain.Instance.Location = GlobalTgresize4.CheckEmbedded.IsAxone4 ? mivarex.Utility.AX4_GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize) : mivarex.Utility.GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize);
                    FormMain.Instance.Show();
                    FormMain.Instance.BringToFront();

                    // Both foreground calls use the form's handle after Show, by which point the
                    // handle has been created.
                    WindowMessagingHandler.Win32.SetForegroundWindow(FormMain.Instance.Handle);
                    WindowMessagingHandler.Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
                }));
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Raised once FormMain finishes initializing in the foreground branch; it switches the
        /// form into save-dia-session mode.
        /// </summary>
        void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            FormMain.Instance.InitSaveDiaSessionMode();
        }

        #endregion
    }

    #endregion

    #region SaveMaintenanceService

    /// <summary>
    /// Handles "t" equal to "6": loads the maintenance file named by "f" and, like the dia-session
    /// service, either records an operation at once or hands the MaintenanceInfo to the main form.
    /// </summary>
    internal sealed class SaveMaintenanceService : ServiceBase
    {
        #region Public Properties

        /// <summary>
        /// Resolved path of the maintenance file; null when "f" is missing, which Run reports as no
        /// file specified.
        /// </summary>
        public string SrcFileName
        {
            get;
            private set;
        }

        #endregion

        #region IService
        
        /// <summary>
        /// The value is trimmed before comparing, so " 6 " matches while "06" does not; ToString on
        /// the trimmed string returns the same text.
        /// </summary>
        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            return CmdLine.ContainsKey("t")
                && (CmdLine["t"].Trim().ToString() == "6");
        }

        public override string Name
        {
            get 
            {
                return "SaveMaintenance";
            } 
        }

        public override void Run()
        {
            if (CmdLine == null)
            {
                return;
            }

            TraceLogger.Instance.Info("{0}::Run()", Name);

            Startup.UpdateDb();

            TraceLogger.Instance.Info("Database update: ok");

            Startup.ForceInitialize();

            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator m = new DatabaseMigrator();
            m.Run();

            if(m.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");

                Program.RunnerShutdown();

                return;
            }

            if (CmdLine.ContainsKey("f"))
            {
                SrcFileName = CmdLine["f"];

                // A relative name is taken as relative to the current temp data directory, e.g.
                // "m.xml" becomes Temp joined with "m.xml"; a rooted path is kept. Unlike the
                // session services, the joined path is not passed through GetFullPath.
                SrcFileName = System.IO.Path.IsPathRooted(SrcFileName) ? SrcFileName : System.IO.Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, SrcFileName);
            }

            // An empty name and a missing file give different messages; both are shown in a
            // top-most modal dialog, after which Run returns without importing anything.
            if (string.IsNullOrEmpty(SrcFileName) || !System.IO.File.Exists(SrcFileName))
            {
                string sMessage = string.IsNullOrEmpty(SrcFileName) ? GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED") : GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS");

                using (var frm = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"), sMessage, MessageType.OK))
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.TopMost = true;
                    frm.ShowDialog();
                }

                return;
            }

            MaintenanceInfo maintenanceInfo = new MaintenanceInfo(SrcFileName);

            // Work already assigned: the operation is appended and the runner shuts down, with no
            // window opened.
            if (maintenanceInfo.IsWorkAssigned) // In lavorazione
            {
                GlobalMessages.StopHourglass(IntPtr.Zero);

                maintenanceInfo.AddOperation();

                Program.RunnerShutdown();

                return;
            }

            GlobalMessages.AX4_DisableRotation();

            // Published on Program.Globals before either UI path, so the maintenance data is in
            // place before InitSaveMaintenanceMode is called.
            Program.Globals.MaintenanceInfoInstance = maintenanceInfo;

            if (!Program.BackgroundModeActivated)
            {
                GlobalMessages.StartHourglass();

                // Same single-subscription pattern as the dia-session service, here leading to
                // maintenance save mode.
                FormMain.Instance.InitializationCompleted -= FormMain_InitializationCompleted;
                FormMain.Instance.InitializationCompleted += FormMain_InitializationCompleted;

                Application.Run(FormMain.Instance);
            }
            else
            {
                GlobalMessages.StopStartHourglass();

                Program.SafeRun(new Action(delegate()
                {
                    FormMain.Instance.ShowInTaskbar = true;
                    // Background path: the mode is set directly, then the form is centered, shown
                    // and brought forward.
                    FormMain.Instance.InitSaveMaintenanceMode();

                    FormMain.Instance.Location = GlobalTgresize4.CheckEmbedded.IsAxone4 ? mivarex.Utility.AX4_GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize) : mivarex.Utility.GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize);
                    FormMain.Instance.Show();
                    FormMain.Instance.BringToFront();
                    
                    WindowMessagingHandler.Win32.SetForegroundWindow(FormMain.Instance.Handle);
                    WindowMessagingHandler.Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
                }));
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Foreground counterpart of the background branch, run after FormMain's initialization
        /// completes.
        /// </summary>
        void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            FormMain.Instance.InitSaveMaintenanceMode();
        }

        #endregion
    }

    #endregion

    #region SaveMatrixSessionService

    /// <summary>
    /// Imports a session file: finds or adds the vehicle by plate, records work and operation,
    /// writes a status file and shuts down. Without a plate the main window opens instead.
    /// </summary>
    internal sealed class SaveMatrixSessionService : ServiceBase
    {
        #region Public Properties

        /// <summary>
        /// Set from the presence of the "data" key; Run passes AppendDataFileName, not this flag,
        /// to MatrixSessionInfo.
        /// </summary>
        public bool AppendData
        {
            get;
            private set;
        }

        /// <summary>
        /// Path from the "dataxml" argument, or null when that key is absent; it reaches both
        /// MatrixSessionInfo and InitSaveMatrixSessionMode.
        /// </summary>
        public string AppendDataFileName
        {
            get;
            private set;
        }

        public override string Name
        {
            get
            {
                return "SaveMatrixSession";
            }
        }

        /// <summary>
        /// Source session file, made absolute against the temp data directory when given as a
        /// relative name.
        /// </summary>
        public string SrcFileName
        {
            get;
            private set;
        }
        #endregion

        #region IService

        /// <summary>
        /// Selected when "t" is "999" after trimming, so " 999" matches and "0999" does not.
        /// </summary>
        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            return CmdLine.ContainsKey("t")
                && (CmdLine["t"].Trim().ToString() == "999");
        }


        public override void Run()
        {
            if (CmdLine == null)
            {
                return;
            }

            TraceLogger.Instance.Info("{0}::Run()", Name);

            Startup.UpdateDb();

            TraceLogger.Instance.Info("Database update: ok");

            Startup.ForceInitialize();

            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator m = new DatabaseMigrator();
            m.Run();

            if (m.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");

                Program.RunnerShutdown();

                return;
            }

            // Arguments are read only after the database is ready and no migration close was
            // requested.
            AppendData = CmdLine.ContainsKey("data");

            if (CmdLine.ContainsKey("f"))
            {
                SrcFileName = CmdLine["f"];
            }

            if (CmdLine.ContainsKey("dataxml"))
            {
                // Trim removes every carriage return and line feed at either end, e.g.
                // "extra.xml\r\n" becomes "extra.xml"; spaces are kept.
                AppendDataFileName = CmdLine["dataxml"].Trim(Environment.NewLine.ToCharArray());
            }

            // GetFullPath also resolves relative segments: "..\s.xml" ends up beside the Temp
            // folder, not inside it.
            if (!string.IsNullOrEmpty(SrcFileName) && !System.IO.Path.IsPathRooted(SrcFileName))
                SrcFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, SrcFileName));

            if (string.IsNullOrEmpty(SrcFileName) || !System.IO.File.Exists(SrcFileName))
            {
                string sMessage = string.IsNullOrEmpty(SrcFileName) ? GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED") : GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS");

                using (FormMessage frm = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"), sMessage, MessageType.OK))
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.TopMost = true;
                    frm.ShowDialog();
                }

                return;
            }

            // AppendDataFileName goes to the constructor as it is, null when no "dataxml" was
            // given.
            MatrixSessionInfo iInfo = new MatrixSessionInfo(SrcFileName, AppendDataFileName);

            // Already-assigned work: the operation is added without a work id and, unlike the
            // plate path, no status file is written.
            if (iInfo.IsWorkAssigned) // In lavorazione
            {
                GlobalMessages.StopHourglass(IntPtr.Zero);

                iInfo.AddOperation();

                Program.RunnerShutdown();

                return;
            }

            // Published before the plate branch, so it is set even on paths that later shut down
            // without any window.
            Program.Globals.MatrixSessionInfoInstance = iInfo;

            // The plate comes from the vehicle data parsed out of the session file.
            string sPlate = iInfo.DataXml.vehicles.targa;

            // Without a plate there is nothing to search: the main window opens in the session's
            // save mode, where the user picks or adds the vehicle and the work.
            if (string.IsNullOrEmpty(sPlate))
            {
                // This block repeats the UI start of the other services, passing
                // AppendDataFileName into matrix save mode in both branches.
                GlobalMessages.AX4_DisableRotation();

                if (!Program.BackgroundModeActivated)
                {
                    GlobalMessages.StartHourglass();

                    FormMain.Instance.InitializationCompleted -= FormMain_InitializationCompleted;
                    FormMain.Instance.InitializationCompleted += FormMain_InitializationCompleted;

                    Application.Run(FormMain.Instance);
                }
                else
                {
                    GlobalMessages.StopStartHourglass();

                    Program.SafeRun(new Action(delegate()
                    {
                        FormMain.Instance.ShowInTaskbar = true;
                        FormMain.Instance.InitSaveMatrixSessionMode(AppendDataFileName);

                        FormMain.Instance.Location = GlobalTgresize4.CheckEmbedded.IsAxone4 ? mivarex.Utility.AX4_GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize) : mivarex.Utility.GetFormPositionCenteredInMonitor(GlobalTgresize4.Instance.Resizer.CurrentSize);
                        FormMain.Instance.Show();
                        FormMain.Instance.BringToFront();

                        WindowMessagingHandler.Win32.SetForegroundWindow(FormMain.Instance.Handle);
                        WindowMessagingHandler.Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
                    }));
                }

                // Returning here keeps the plate-based import below from running after the UI
                // path.
                return;
            }

            // The search flag is true only when "mtx" is exactly "1"; there is no trim here, so "1
            // " gives false.
            SearchPlateInfo iSpl = new SearchPlateInfo(CmdLine.ContainsKey("mtx") && (CmdLine["mtx"] == "1"));

            // A failed search, as opposed to zero hits, writes a GenericError status and ends;
            // every later failure uses the same status write, hourglass stop and shutdown.
            if (!iSpl.SearchByPlateExact(sPlate))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            // Both ids start at 0; lIdCliente stays 0 whenever a new vehicle is added, and AddWork
            // then receives 0 as customer id.
            long lIdVeicolo = 0;
            long lIdCliente = 0;

            // No match: a vehicle is created from the session data and its new id comes back
            // through lIdVeicolo.
            if (iSpl.Vehicles.Count == 0)
            {
                if (!iInfo.AddVehicle(out lIdVeicolo))
                {
                    FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                    GlobalMessages.StopHourglass(IntPtr.Zero);

                    Program.RunnerShutdown();

                    return;
                }
            }
            else // >= 1
            {
                // With one or more matches the first is the default; the selection dialog appears
                // only for two or more.
                vehicles selectedVehicle = iSpl.Vehicles[0];
                string sIdVeicolo = selectedVehicle.idveicolo;
                string sIdCliente = selectedVehicle.idcliente;

                if (iSpl.Vehicles.Count > 1)
                {
                    using (FormSelectPlate frmSelect = new FormSelectPlate(iSpl.Vehicles, GlobalResHandler.GetString("IDS_PLATE"), GlobalResHandler.GetString("IDS_OK"), GlobalResHandler.GetString("IDS_CANCEL")))
                    {
                        frmSelect.StartPosition = FormStartPosition.CenterScreen;
                        frmSelect.TopMost = true;

                        // Cancelling the dialog stops the hourglass and shuts down with nothing
                        // added and no status file written.
                        if (frmSelect.ShowDialog() == DialogResult.OK)
                        {
                            selectedVehicle = frmSelect.SelectedVehicle;
                            sIdVeicolo = selectedVehicle.idveicolo;
                            sIdCliente = selectedVehicle.idcliente;
                        }
                        else
                        {
                            GlobalMessages.StopHourglass(IntPtr.Zero);

                            Program.RunnerShutdown();

                            return;
                        }
                    }
                }

                // A match is reused only when the file carries no pathid or the pathids agree;
                // e.g. file pathid "P2" against a match with "P1" adds a new vehicle even though
                // the plate is the same.
                if (!String.IsNullOrEmpty(iInfo.DataXml.vehicles.pathid) && selectedVehicle.pathid != iInfo.DataXml.vehicles.pathid)
                {
                    if (!iInfo.AddVehicle(out lIdVeicolo))
                    {
                        FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                        GlobalMessages.StopHourglass(IntPtr.Zero);

                        Program.RunnerShutdown();

                        return;
                    }
                }
                else
                {
                    // Stored ids are strings: a vehicle id that does not parse as a long aborts
                    // with GenericError, while an unparsable customer id, such as an empty one,
                    // falls back to 0.
                    if (!long.TryParse(sIdVeicolo, out lIdVeicolo))
                    {
                        FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                        GlobalMessages.StopHourglass(IntPtr.Zero);

                        Program.RunnerShutdown();

                        return;
                    }
                    if (!long.TryParse(sIdCliente, out lIdCliente))
                    {
                        lIdCliente = 0;
                    }
                }
            }

            long lIdLavoro = 0;

            // AddWork yields the work id that AddOperation needs, so the order vehicle, work,
            // operation cannot change; a failure at either step leaves the records already added
            // in place.
            if (!iInfo.AddWork(lIdVeicolo, out lIdLavoro, lIdCliente))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            if (!iInfo.AddOperation(lIdLavoro))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            // The success status is written only after both the work and the operation were added.
            FileStatusHelper.Save((sbyte)DBError.OperationSuccess, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_SUCCESS"));

            // If the main form exists here with a created handle, it is asked to reload its data;
            // otherwise only the status file reports the result.
            if (FormMain.Instance != null && FormMain.Instance.IsHandleCreated)
            {
                GlobalMessages.SendReloadDataRequest(FormMain.Instance.Handle);
            }

            GlobalMessages.StopHourglass(IntPtr.Zero);

            Program.RunnerShutdown();
        }

        #endregion

        #region Event

        /// <summary>
        /// Subscribed only in the empty-plate branch; switches the started form into matrix save
        /// mode with the same data file name.
        /// </summary>
        void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            FormMain.Instance.InitSaveMatrixSessionMode(AppendDataFileName);
        }

        #endregion
    }

    #endregion

    #region SaveRECTxbeSessionService

    /// <summary>
    /// Same plate-based import as SaveMatrixSessionService, selected by the "rectxbe" key and
    /// driven by RECTxbeSessionInfo. There is no empty-plate branch, so the plate from the file
    /// always goes to SearchByPlateExact, and Run never opens the main form.
    /// </summary>
    internal sealed class SaveRECTxbeSessionService : ServiceBase
    {
        #region Public Properties

        /// <summary>
        /// Set from the presence of the "data" key; only AppendDataFileName is passed on.
        /// </summary>
        public bool AppendData
        {
            get;
            private set;
        }

        /// <summary>
        /// Taken from "dataxml" with line-break characters trimmed from both ends; null when the
        /// key is absent.
        /// </summary>
        public string AppendDataFileName
        {
            get;
            private set;
        }

        public override string Name
        {
            get
            {
                return "SaveRECTxbeSession";
            }
        }

        public string SrcFileName
        {
            get;
            private set;
        }
        #endregion

        #region IService

        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            // Only the presence of "rectxbe" is tested, not its value.
            return CmdLine.ContainsKey("rectxbe");
        }


        public override void Run()
        {
            if (CmdLine == null)
            {
                return;
            }

            TraceLogger.Instance.Info("{0}::Run()", Name);

            // Same database start-up as the other services, ahead of any argument handling.
            Startup.UpdateDb();

            TraceLogger.Instance.Info("Database update: ok");

            Startup.ForceInitialize();

            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator m = new DatabaseMigrator();
            m.Run();

            if (m.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");

                Program.RunnerShutdown();

                return;
            }

            AppendData = CmdLine.ContainsKey("data");

            if (CmdLine.ContainsKey("f"))
            {
                SrcFileName = CmdLine["f"];
            }

            if (CmdLine.ContainsKey("dataxml"))
            {
                AppendDataFileName = CmdLine["dataxml"].Trim(Environment.NewLine.ToCharArray());
            }

            // A relative name is resolved against the temp data directory and normalized with
            // GetFullPath.
            if (!string.IsNullOrEmpty(SrcFileName) && !System.IO.Path.IsPathRooted(SrcFileName))
                SrcFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, SrcFileName));

            // An empty name and a missing file each get their own message before Run returns.
            if (string.IsNullOrEmpty(SrcFileName) || !System.IO.File.Exists(SrcFileName))
            {
                string sMessage = string.IsNullOrEmpty(SrcFileName) ? GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED") : GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS");

                using (FormMessage frm = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"), sMessage, MessageType.OK))
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.TopMost = true;
                    frm.ShowDialog();
                }

                return;
            }

            RECTxbeSessionInfo iInfo = new RECTxbeSessionInfo(SrcFileName, AppendDataFileName);

            // Already-assigned work takes the short path: operation added, runner shut down, no
            // status file.
            if (iInfo.IsWorkAssigned) // In lavorazione
            {
                GlobalMessages.StopHourglass(IntPtr.Zero);

                iInfo.AddOperation();

                Program.RunnerShutdown();

                return;
            }

            // Published on Program.Globals even though this service shows no main form.
            Program.Globals.RECTxbeSessionInfoInstance = iInfo;

            // Used as it is; an empty plate is still searched, unlike the matrix service.
            string sPlate = iInfo.DataXml.vehicles.targa;

            // Search flag is true only for an exact "mtx" value of "1".
            SearchPlateInfo iSpl = new SearchPlateInfo(CmdLine.ContainsKey("mtx") && (CmdLine["mtx"] == "1"));

            if (!iSpl.SearchByPlateExact(sPlate))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            long lIdVeicolo = 0;
            long lIdCliente = 0;

            // Zero hits create a new vehicle; two or more open the plate selection dialog, where
            // cancel ends the run silently.
            if (iSpl.Vehicles.Count == 0)
            {
                if (!iInfo.AddVehicle(out lIdVeicolo))
                {
                    FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                    GlobalMessages.StopHourglass(IntPtr.Zero);

                    Program.RunnerShutdown();

                    return;
                }
            }
            else // >= 1
            {
                vehicles selectedVehicle = iSpl.Vehicles[0];
                string sIdVeicolo = selectedVehicle.idveicolo;
                string sIdCliente = selectedVehicle.idcliente;

                if (iSpl.Vehicles.Count > 1)
                {
                    using (FormSelectPlate frmSelect = new FormSelectPlate(iSpl.Vehicles, GlobalResHandler.GetString("IDS_PLATE"), GlobalResHandler.GetString("IDS_OK"), GlobalResHandler.GetString("IDS_CANCEL")))
                    {
                        frmSelect.StartPosition = FormStartPosition.CenterScreen;
                        frmSelect.TopMost = true;

                        if (frmSelect.ShowDialog() == DialogResult.OK)
                        {
                            selectedVehicle = frmSelect.SelectedVehicle;
                            sIdVeicolo = selectedVehicle.idveicolo;
                            sIdCliente = selectedVehicle.idcliente;
                        }
                        else
                        {
                            GlobalMessages.StopHourglass(IntPtr.Zero);

                            Program.RunnerShutdown();

                            return;
                        }
                    }
                }

                // A differing non-empty pathid forces a new vehicle even when the chosen match has
                // the same plate.
                if (!String.IsNullOrEmpty(iInfo.DataXml.vehicles.pathid) && selectedVehicle.pathid != iInfo.DataXml.vehicles.pathid)
                {
                    if (!iInfo.AddVehicle(out lIdVeicolo))
                    {
                        FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                        GlobalMessages.StopHourglass(IntPtr.Zero);

                        Program.RunnerShutdown();

                        return;
                    }
                }
                else
                {
                    // An unparsable vehicle id aborts with GenericError; an unparsable customer id
                    // becomes 0.
                    if (!long.TryParse(sIdVeicolo, out lIdVeicolo))
                    {
                        FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                        GlobalMessages.StopHourglass(IntPtr.Zero);

                        Program.RunnerShutdown();

                        return;
                    }
                    if (!long.TryParse(sIdCliente, out lIdCliente))
                    {
                        lIdCliente = 0;
                    }
                }
            }

            long lIdLavoro = 0;

            // Work, then operation: the operation needs the work id that AddWork returns.
            if (!iInfo.AddWork(lIdVeicolo, out lIdLavoro, lIdCliente))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            if (!iInfo.AddOperation(lIdLavoro))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            // Written only when vehicle, work and operation steps all succeeded.
            FileStatusHelper.Save((sbyte)DBError.OperationSuccess, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_SUCCESS"));

            // The reload request goes only to a main form that already has a window handle.
            if (FormMain.Instance != null && FormMain.Instance.IsHandleCreated)
            {
                GlobalMessages.SendReloadDataRequest(FormMain.Instance.Handle);
            }

            GlobalMessages.StopHourglass(IntPtr.Zero);

            Program.RunnerShutdown();
        }

        #endregion
    }

    #endregion

    #region SaveRECTxxSessionService

    /// <summary>
    /// Same plate-based import again, selected by the "rectxt" key and driven by RECTxxSessionInfo;
    /// it also lacks the empty-plate branch and the main-form path.
    /// </summary>
    internal sealed class SaveRECTxxSessionService : ServiceBase
    {
        #region Public Properties

        public bool AppendData
        {
            get;
            private set;
        }

        /// <summary>
        /// Data file path from "dataxml", with carriage returns and line feeds trimmed from both
        /// ends.
        /// </summary>
        public string AppendDataFileName
        {
            get;
            private set;
        }

        public override string Name
        {
            get
            {
                return "SaveRECTxxSession";
            }
        }

        public string SrcFileName
        {
            get;
            private set;
        }
        #endregion

        #region IService

        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            // True whenever a "rectxt" key is present, whatever its value.
            return CmdLine.ContainsKey("rectxt");
        }


        public override void Run()
        {
            if (CmdLine == null)
            {
                return;
            }

            TraceLogger.Instance.Info("{0}::Run()", Name);

            Startup.UpdateDb();

            TraceLogger.Instance.Info("Database update: ok");

            Startup.ForceInitialize();

            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator m = new DatabaseMigrator();
            m.Run();

            if (m.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");

                Program.RunnerShutdown();

                return;
            }

            // Only the presence of "data" is recorded.
            AppendData = CmdLine.ContainsKey("data");

            if (CmdLine.ContainsKey("f"))
            {
                SrcFileName = CmdLine["f"];
            }

            if (CmdLine.ContainsKey("dataxml"))
            {
                AppendDataFileName = CmdLine["dataxml"].Trim(Environment.NewLine.ToCharArray());
            }

            // For example "r.txt" becomes the full path of "r.txt" inside the temp data directory;
            // rooted paths stay unchanged.
            if (!string.IsNullOrEmpty(SrcFileName) && !System.IO.Path.IsPathRooted(SrcFileName))
                SrcFileName = System.IO.Path.GetFullPath(System.IO.Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, SrcFileName));

            if (string.IsNullOrEmpty(SrcFileName) || !System.IO.File.Exists(SrcFileName))
            {
                string sMessage = string.IsNullOrEmpty(SrcFileName) ? GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED") : GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS");

                using (var frm = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"), sMessage, MessageType.OK))
                {
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.TopMost = true;
                    frm.ShowDialog();
                }

                return;
            }

            RECTxxSessionInfo iInfo = new RECTxxSessionInfo(SrcFileName, AppendDataFileName);

            // With work already assigned, only the operation is added before the shutdown.
            if (iInfo.IsWorkAssigned) // In lavorazione
            {
                GlobalMessages.StopHourglass(IntPtr.Zero);

                iInfo.AddOperation();

                Program.RunnerShutdown();

                return;
            }

            Program.Globals.RECTxxSessionInfoInstance = iInfo;

            // The plate is passed to the search even when empty.
            string sPlate = iInfo.DataXml.vehicles.targa;

            // Exact value "1" for "mtx" is the only case that sets the flag.
            SearchPlateInfo iSpl = new SearchPlateInfo(CmdLine.ContainsKey("mtx") && (CmdLine["mtx"] == "1"));

            if (!iSpl.SearchByPlateExact(sPlate))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            long lIdVeicolo = 0;
            long lIdCliente = 0;

            // Zero hits create a vehicle from the file; its id comes back through lIdVeicolo.
            if (iSpl.Vehicles.Count == 0)
            {
                if (!iInfo.AddVehicle(out lIdVeicolo))
                {
                    FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                    GlobalMessages.StopHourglass(IntPtr.Zero);

                    Program.RunnerShutdown();

                    return;
                }
            }
            else // >= 1
            {
                vehicles selectedVehicle = iSpl.Vehicles[0];
                string sIdVeicolo = selectedVehicle.idveicolo;
                string sIdCliente = selectedVehicle.idcliente;

                // With several matches the user chooses; otherwise the single match stays
                // selected.
                if (iSpl.Vehicles.Count > 1)
                {
                    using (FormSelectPlate frmSelect = new FormSelectPlate(iSpl.Vehicles, GlobalResHandler.GetString("IDS_PLATE"), GlobalResHandler.GetString("IDS_OK"), GlobalResHandler.GetString("IDS_CANCEL")))
                    {
                        frmSelect.StartPosition = FormStartPosition.CenterScreen;
                        frmSelect.TopMost = true;

                        if (frmSelect.ShowDialog() == DialogResult.OK)
                        {
                            selectedVehicle = frmSelect.SelectedVehicle;
                            sIdVeicolo = selectedVehicle.idveicolo;
                            sIdCliente = selectedVehicle.idcliente;
                        }
                        else
                        {
                            GlobalMessages.StopHourglass(IntPtr.Zero);

                            Program.RunnerShutdown();

                            return;
                        }
                    }
                }

                // An existing vehicle is reused only when the file's pathid is empty or equal to
                // the match's pathid.
                if (!String.IsNullOrEmpty(iInfo.DataXml.vehicles.pathid) && selectedVehicle.pathid != iInfo.DataXml.vehicles.pathid)
                {
                    if (!iInfo.AddVehicle(out lIdVeicolo))
                    {
                        FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                        GlobalMessages.StopHourglass(IntPtr.Zero);

                        Program.RunnerShutdown();

                        return;
                    }
                }
                else
                {
                    if (!long.TryParse(sIdVeicolo, out lIdVeicolo))
                    {
                        FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                        GlobalMessages.StopHourglass(IntPtr.Zero);

                        Program.RunnerShutdown();

                        return;
                    }
                    // A customer id that fails to parse is replaced by 0 rather than aborting the
                    // import.
                    if (!long.TryParse(sIdCliente, out lIdCliente))
                    {
                        lIdCliente = 0;
                    }
                }
            }

            long lIdLavoro = 0;

            // AddWork receives the resolved vehicle and customer ids and returns the work id used
            // for the operation.
            if (!iInfo.AddWork(lIdVeicolo, out lIdLavoro, lIdCliente))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            if (!iInfo.AddOperation(lIdLavoro))
            {
                FileStatusHelper.Save((sbyte)DBError.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));

                GlobalMessages.StopHourglass(IntPtr.Zero);

                Program.RunnerShutdown();

                return;
            }

            // Success status, then an optional reload request, hourglass stop and shutdown, as in
            // the other plate-based services.
            FileStatusHelper.Save((sbyte)DBError.OperationSuccess, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_SUCCESS"));

            if (FormMain.Instance != null && FormMain.Instance.IsHandleCreated)
            {
                GlobalMessages.SendReloadDataRequest(FormMain.Instance.Handle);
            }

            GlobalMessages.StopHourglass(IntPtr.Zero);

            Program.RunnerShutdown();
        }

        #endregion
    }

    #endregion
}
