/*
 * Handles command-line runs that look up a vehicle by plate. CheckArgs stores the parser and
 * accepts a "t" value of 4 or any "tr" argument. Run then updates, initializes and migrates the
 * database, and takes the plate from the argument or, failing that, from the data XML. It tries an
 * exact match through SearchPlateExact and, in some cases, a broader search with a selection form.
 * Outcomes are written through FileStatusHelper as a status code plus a localized message. When no
 * earlier branch returns, the main form opens in add-customer mode.
 */
using System;
using System.Windows.Forms;
using cmdatahandler;
using pelvozo;
using cmdbupdater;
using mivarex;

namespace customermanagement
{
    /// <summary>
    /// Provides methods used by SearchPlate service to initialize tasks.
    /// </summary>
    public class SearchPlateService : ServiceBase
    {
        private const string PLATE_NO_PARAM_ID = "tr";

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        public override string Name
        {
            get { return "SearchPlate"; }
        }

        /// <summary>
        /// Gets the plate to be searched.
        /// </summary>
        public string Plate { get; private set; }

        /// <summary>
        /// Gets the selected vehicle.
        /// </summary>
        public vehicles SelectedVehicle { get; private set; }

        /// <summary>
        /// Checks the command line parameters.
        /// </summary>
        /// <param name="cmdLine">A <see cref="CommandLineParser"/> object containing the command line parameters identified.</param>
        /// <returns><strong>true</strong> if the service is available for the given command line parameters, otherwise <strong>false</strong>.</returns>
        public override bool CheckArgs(CommandLineParser cmdLine)
        {
            CmdLine = cmdLine;

            // Either condition is enough, so a "tr" argument alone selects this service whatever
            // "t" holds.
            return (cmdLine.ContainsKey("t") && cmdLine["t"] == "4") || cmdLine.ContainsKey(PLATE_NO_PARAM_ID);
        }

        /// <summary>
        /// Executes the service.
        /// </summary>
        public override void Run()
        {
            TraceLogger.Instance.Info("{0}::Run()", Name);

            //DB update
            Startup.UpdateDb();
            TraceLogger.Instance.Info("Database update: ok");

            //Force initialize db
            Startup.ForceInitialize();
            TraceLogger.Instance.Info("Database initialization: ok");

            DatabaseMigrator migrator = new DatabaseMigrator();
            migrator.Run();
            // When migration asks to close, the run stops before any plate lookup and saves no
            // status.
            if (migrator.CloseRequired)
            {
                TraceLogger.Instance.Info("Close required after migration process.");
                Program.RunnerShutdown();
                return;
            }

            // The argument takes priority; a blank or whitespace-only "tr" value counts as missing
            // and falls through to the data XML.
            Plate = CmdLine.ContainsKey(PLATE_NO_PARAM_ID) ? CmdLine[PLATE_NO_PARAM_ID].Trim() : "";
            var dataPath = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml;
            
            // xmlData stays null when the plate came from the command line, which skips the
            // broader search below.
            data xmlData = null;
            if (string.IsNullOrEmpty(Plate))
            {
                if (dataxmlInfo.Retrieve(out xmlData, ""))
                {
                    // The XML "targa" value is used only after a successful retrieval, and
                    // trimming means a blank value also reaches the error below.
                    Plate = xmlData.vehicles.targa.Trim();
                    TraceLogger.Instance.Info("Plate found in file \"{0}\": {1}", dataPath, Plate);
                }
                else
                {
                    Plate = string.Empty;
                    TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
                }
            }

            // The plate is still empty only if neither the argument nor the XML supplied one.
            if (string.IsNullOrEmpty(Plate))
            {
                TraceLogger.Instance.Warning("Cannot retrieve plate neither from arguments, nor from file \"{0}\"", dataPath);
                FileStatusHelper.Save((sbyte)SearchPlateStatus.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));
                Program.RunnerShutdown();
                return;
            }

            // An "mtx" value of "1" turns on matrix mode; this instance serves only the broader
            // SearchByPlate, separate from the one inside SearchPlateExact.
            SearchPlateInfo info = new SearchPlateInfo(CmdLine.ContainsKey("mtx") && CmdLine["mtx"] == "1");
            try
            {
                // A result of 1 means a single exact row whose status is already saved; any other
                // value, including -1, continues below.
                int result = SearchPlateExact();
                if (result == 1)
                {
                    Program.RunnerShutdown();
                    return;
                }

                // The broader search runs only when the plate came from the XML and the XML
                // vehicle has no id; a negative SearchByPlate result ends the run without saving a
                // new status.
                if (xmlData != null && string.IsNullOrEmpty(xmlData.vehicles.id))
                {
                    if (info.SearchByPlate(Plate) < 0) { Program.RunnerShutdown(); return; }
                    if (info.Vehicles.Count == 0)
                    {
                        TraceLogger.Instance.Warning("Plate number not found in db: {0}", Plate);
                        FileStatusHelper.Save((sbyte)SearchPlateStatus.NoRows, GlobalResHandler.GetSearchPlateString("IDS_NO_ROWS"));
                        Program.RunnerShutdown();
                        return;
                    }

                    // Matrix mode offers no selection and records NoModelSelected instead.
                    if (!info.IsMatrix)
                    {
                        using (FormSelectPlate form = new FormSelectPlate(info.Vehicles, GlobalResHandler.GetString("IDS_PLATE"), GlobalResHandler.GetString("IDS_OK"), GlobalResHandler.GetString("IDS_CANCEL")))
                        {
                            form.StartPosition = FormStartPosition.CenterScreen;
                            form.TopMost = true;

                            // On OK, Plate is replaced with the chosen plate and the exact search
                            // repeats. A single hit saves that row; otherwise the chosen vehicle
                            // itself is saved as a success.
                            if (form.ShowDialog() == DialogResult.OK)
                            {
                                Plate = form.SelectedPlate;
                                var selectedVehicle = form.SelectedVehicle;

                                SearchPlateExact(selectedVehicle);
                                Program.RunnerShutdown();
                                return;
                            }
                            else
                            {
                                // Cancelling saves OperationAborted, and the shutdown below still
                                // runs.
                                FileStatusHelper.Save((sbyte)SearchPlateStatus.OperationAborted, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_ABORTED"));
                            }
                        }
                        Program.RunnerShutdown();
                        return;
                    }
                    else
                    {
                        FileStatusHelper.Save((sbyte)SearchPlateStatus.NoModelSelected, GlobalResHandler.GetSearchPlateString("IDS_NO_MODEL_SELECTED"));
                        Program.RunnerShutdown();
                        return;
                    }
                }

                GlobalMessages.AX4_DisableRotation();

                // Foreground mode starts a message loop on the main form and switches to
                // add-customer mode when initialization completes. The handler is removed before
                // it is added so that it is attached only once.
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
                    // Background mode reuses the existing form: it shows it in the taskbar, sets
                    // the mode, centres it for the current size, then brings it forward with two
                    // Win32 calls.
                    Program.SafeRun(
                        () =>
                        {
                            FormMain.Instance.ShowInTaskbar = true;
                            FormMain.Instance.InitDefaultMode_AddCustomer();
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
            catch (Exception ex)
            {
                // Any exception from the lookups or form startup saves GenericError with the
                // exception message appended.
                FileStatusHelper.Save((sbyte)SearchPlateStatus.GenericError, string.Format("{0}: {1}", GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"), ex.Message));
                Program.RunnerShutdown();
            }
            finally
            {
                // Runs on every exit from the try, including the early returns.
                GlobalMessages.StopHourglass(IntPtr.Zero);
            }
        }

        private void FormMain_InitializationCompleted(object sender, EventArgs e)
        {
            FormMain.Instance.InitDefaultMode_AddCustomer();
        }

        /// <summary>
        /// Builds its own SearchPlateInfo with the same "mtx" flag. It returns -1 when the search
        /// fails or throws, and 1 for a single row; otherwise it returns the row count. For
        /// example, two rows with a selectedVehicle passed in save that vehicle as a success and
        /// return 2.
        /// </summary>
        private int SearchPlateExact(vehicles selectedVehicle = null)
        {
            SearchPlateInfo info = new SearchPlateInfo(CmdLine.ContainsKey("mtx") && CmdLine["mtx"] == "1");
            try
            {
                if (!info.SearchByPlateExact(Plate))
                {
                    FileStatusHelper.Save((sbyte)SearchPlateStatus.GenericError, GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"));
                    GlobalMessages.StopHourglass(IntPtr.Zero);

                    return -1;
                }

                if (info.Vehicles.Count == 1)
                {
                    // A single row missing its id or path id is not saved, yet 1 is still returned
                    // so the caller stops.
                    if (string.IsNullOrEmpty(info.Vehicles[0].id) || string.IsNullOrEmpty(info.Vehicles[0].pathid))
                    {
                        FileStatusHelper.Save((sbyte)SearchPlateStatus.NoModelSelected, GlobalResHandler.GetSearchPlateString("IDS_NO_MODEL_SELECTED"));
                    }
                    else
                    {
                        // The only place SelectedVehicle is set.
                        SelectedVehicle = info.Vehicles[0];
                        info.SavePlateInfo(SelectedVehicle);
                        FileStatusHelper.Save((sbyte)SearchPlateStatus.OperationSuccess, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_SUCCESS"));
                    }
                    return 1;
                }
                else if (selectedVehicle != null)
                {
                    info.SavePlateInfo(selectedVehicle);
                    FileStatusHelper.Save((sbyte)SearchPlateStatus.OperationSuccess, GlobalResHandler.GetSearchPlateString("IDS_OPERATION_SUCCESS"));
                }

                // With no selectedVehicle, zero or several rows save nothing here, and the caller
                // decides what follows.
                return info.Vehicles.Count;
            }
            catch (Exception ex)
            {
                FileStatusHelper.Save((sbyte)SearchPlateStatus.GenericError, string.Format("{0}: {1}", GlobalResHandler.GetSearchPlateString("IDS_GENERIC_ERROR"), ex.Message));
                // The hourglass is stopped here too because the caller may not return immediately
                // after -1.
                GlobalMessages.StopHourglass(IntPtr.Zero);

                return -1;
            }
        }
    }
}
