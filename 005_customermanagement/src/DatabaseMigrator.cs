/*
 * Offers once to move data from the database at MSDbPath into the SQLite database, and records the
 * outcome in the MS_DB_MIGRATION_DONE setting. Run asks first with a yes/no dialog. On OK it shows
 * a progress form whose Shown handler calls Execute, so the migration runs on the UI thread while
 * that modal form is open. Execute rebuilds any existing SQLite file, clears the works storage
 * folder and runs the updater, whose exception event sets hasException. After a reported
 * exception, Run deletes the SQLite file and then either sets CloseRequired or rebuilds an empty
 * database.
 */
using System;
using System.IO;
using System.Windows.Forms;
using pelvozo;
using cmdatahandler;
using cmdbupdater;

namespace customermanagement
{
	internal class DatabaseMigrator
	{
        #region Public Properties

        /// <summary>
        /// Set only when the user declines to go on after a failed migration; the caller shuts the
        /// runner down when it is true.
        /// </summary>
        public bool CloseRequired { get; private set; }

        #endregion // Public Properties

        #region Public Methods

		public void Run()
		{
            // Reset on every call so an answer from an earlier run is not reused.
            CloseRequired = false;

			// Skipped only when the flag is set and the SQLite file exists; with the flag set but
			// the file gone, the user is asked again.
			if (Check() && File.Exists(PathResolver.SQLiteDbPath))
				return;

            if (!File.Exists(PathResolver.MSDbPath))
                return;

            var checkBoxIsChecked = false;
            using (frmMessageYN = new FormMessageYesNo(GlobalResHandler.GetString("IDS_DATA_MIGRATION"), 
                                                                        GlobalResHandler.GetString("IDS_DATA_MIGRATION_REQUEST"), MessageType.Question, true))
            {
                frmMessageYN.FlagText = GlobalResHandler.GetString("IDS_DO_NOT_SHOW_AGAIN");
                frmMessageYN.StartPosition = FormStartPosition.CenterScreen;
                frmMessageYN.TopMost = true;
                if (frmMessageYN.ShowDialog() == DialogResult.OK)                
                {
                    Application.DoEvents();

                    using (frmMigration = new FormMigration(GlobalResHandler.GetString("IDS_DATA_MIGRATION"), 
                                                                                  GlobalResHandler.GetString("IDS_DATA_MIGRATION_IN_PROGRESS"), MessageType.DataMigration))
                    {
                        frmMigration.StartPosition = FormStartPosition.CenterScreen;
                        frmMigration.TopMost = true;
                        frmMigration.Shown += new EventHandler(formMigration_Shown);
                        frmMigration.ShowDialog();
                    }
                }

                // Read after the dialog closes but before disposal, whether or not the user chose
                // OK.
                checkBoxIsChecked = frmMessageYN.IsFlagChecked;
            }

            // Success always marks migration as done; otherwise the do-not-show-again box decides.
            // Declining with the box ticked stores true and the question never returns; declining
            // with it unticked stores false and it is asked again at the next start.
            GlobalSettingsHandler.SetValue("MS_DB_MIGRATION_DONE", migrationSuccess ? true : checkBoxIsChecked);

            // Only an exception reported through the updater's event leads to the failure dialog;
            // a false return from Migrate alone does not.
            if (!hasException)
                return;

            using (frmMessageYN = new FormMessageYesNo(GlobalResHandler.GetString("IDS_DATA_MIGRATION"), 
                                                           GlobalResHandler.GetString("IDS_DATA_MIGRATION_FAILURE_QUESTION"), MessageType.CriticalError, false))
            {
                frmMessageYN.StartPosition = FormStartPosition.CenterScreen;
                frmMessageYN.TopMost = true;

                // The partly written SQLite file is removed before the user answers, so it is gone
                // on both branches.
                File.Delete(PathResolver.SQLiteDbPath);

                if (frmMessageYN.ShowDialog() != DialogResult.OK)
                {
                    this.CloseRequired = true;
                    return;
                }

                // On OK a fresh, empty database is created and initialized in place of the deleted
                // one.
                Startup.UpdateDb();
                TraceLogger.Instance.Info("Database update: ok");
                Startup.ForceInitialize();
                TraceLogger.Instance.Info("Database initialization: ok");
            }

		}

        #endregion // Public Methods
        #region Private Methods

		private bool Check()
		{
			return GlobalBooleanSettingsHandler.GetValue("MS_DB_MIGRATION_DONE");
		}

		private bool Execute()
		{
			// Having nothing to migrate counts as success.
			if (!File.Exists(PathResolver.MSDbPath))
				return true;

            // in case file is broken
			if (File.Exists(PathResolver.SQLiteDbPath))
			{
				File.Delete(PathResolver.SQLiteDbPath);

                Startup.UpdateDb();
                TraceLogger.Instance.Info("Database update: ok");
                Startup.ForceInitialize();
                TraceLogger.Instance.Info("Database initialization: ok");
			}

            // Any existing works storage folder is deleted with all its contents before migrating.
            var dirInfo = new DirectoryInfo(System.IO.Path.GetFullPath(PathResolver.WorksStorageDir));
            if (dirInfo.Exists) 
                dirInfo.Delete(true);

            hasException = false;
			var updater = new MsToSQLiteUpdater();
            updater.MigrationException += new EventHandler<ThreadExceptionEventArgs>(msToSQLiteUpdater_MigrationException);
			return updater.Migrate();
		}

		#endregion // Private Methods

        #region EventHandler

        void formMigration_Shown(object sender, EventArgs e)
        {
            // Lets the form finish painting before the blocking migration starts on this same
            // thread.
            Application.DoEvents();

            migrationSuccess = Execute();
            // Closing the form ends ShowDialog in Run, which then reads migrationSuccess.
            frmMigration.Close();
        }

        void msToSQLiteUpdater_MigrationException(object sender, ThreadExceptionEventArgs e)
        {
            hasException = true;
        }  

        #endregion // EventHandler

        #region Private Members

        /// <summary>
        /// Stays false when the user declines, since only formMigration_Shown sets it.
        /// </summary>
        bool migrationSuccess;
        bool hasException;

        FormMessageYesNo frmMessageYN;
		FormMigration frmMigration;
        #endregion // Private Members


    }
}
