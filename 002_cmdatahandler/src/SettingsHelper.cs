/*
 * Manages the application's SQLite database file: creating, backing up, renaming, deleting and
 * switching the file in use, and recording the chosen path in the DATABASE_FILE_PATH setting.
 * Create, backup and rename do not choose files themselves; each raises its event with a fresh
 * args object, and a subscriber fills in the file locations and the SetAsDbInUse flag, or sets
 * Cancel. The int-returning operations give -1 when cancelled, 0 for a failure that was logged,
 * and 1 for success. SelectDb initializes the chosen file, copies the works storage folder beside
 * it, then records it as in use, stopping at the first step that fails.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using pelvozo;

namespace cmdatahandler
{
    public sealed class SettingsHelper
    {
        /// <summary>
        /// DbBackupRequested is raised before the try block, so an exception thrown by a subscriber
        /// reaches the caller instead of being logged; the args start with null file infos that the
        /// subscriber must set.
        /// </summary>
        public int BackupDb()
        {
            var args = new BackupDbEventArgs(null, null, false);
            RaiseDbBackupRequested(args);

            if (args.Cancel)
                return(-1);
            try
            {
                // The backup file is created and its schema initialized first, and only that
                // result decides the return value; the copy below runs even when it returned
                // false.
                var ok = Startup.ForceInitialize(args.BackupDbFileInfo.FullName);
                // Both connections are disposed by the using blocks as soon as BackupDatabase
                // returns.
                using(var sourceConn = new CmSQLiteHelper(args.DbFileInfo.FullName, false))
                using(var destConn = new CmSQLiteHelper(args.BackupDbFileInfo.FullName, false))
                    sourceConn.BackupDatabase(destConn.SQLiteConnection);
                if(args.SetAsDbInUse)
                    SetDbInUse(args.BackupDbFileInfo);
                return(Convert.ToInt32(ok));
            }
            catch(Exception e)
            {
                // The null checks keep the log call from throwing when the subscriber left either
                // file info unset.
                TraceLogger.Instance.Error("Backup db '{0}' to '{1}' error.{2}{3}", args.DbFileInfo != null ? args.DbFileInfo.FullName : null, args.BackupDbFileInfo != null ? args.BackupDbFileInfo.FullName : null, Environment.NewLine, e.ToString());
                return(default(int));
            }
        }

        /// <summary>
        /// Unlike BackupDb, the event is raised inside the try, so a throwing subscriber yields 0
        /// and a log entry.
        /// </summary>
        public int CreateNewDb()
        {
            try
            {
                var args = new CreateDbEventArgs(null, false);
                RaiseDbCreationRequested(args);

                if(args.Cancel)
                    return(-1);
                // ForceInitialize creates the SQLite folder if needed and initializes the file,
                // and its bool becomes 1 or 0.
                var ok = Startup.ForceInitialize(args.DbFileInfo.FullName);
                if(args.SetAsDbInUse)
                    SetDbInUse(args.DbFileInfo);
                return(Convert.ToInt32(ok));
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Create new database file error. {0}{1}", Environment.NewLine, e.ToString());
                return(default(int));
            }
        }

        /// <summary>
        /// Reports problems by throwing localized messages instead of returning a code; any
        /// File.Delete failure is logged and rethrown as an IOException, so the caller sees one
        /// exception type.
        /// </summary>
        public void DeleteDb(string fileName)
        {
            if(string.IsNullOrEmpty(fileName))
                throw(new ArgumentNullException(GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED")));
            if(!File.Exists(fileName))
                throw(new FileNotFoundException(GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS")));
            try
            {
                File.Delete(fileName);
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Delete file '{0}' error.{1}{2}", fileName, Environment.NewLine, e.ToString());
                throw(new IOException(GlobalResHandler.GetString("IDS_DELETE_FILE_FAILURE")));
            }
        }

        public int RenameDb()
        {
            try
            {
                var args = new RenameDbEventArgs(null, "", false);
                RaiseDbRenameRequested(args);

                if(args.Cancel)
                    return(-1);
                // Only the new name without its extension is used, and the file keeps its folder
                // and old extension: cm.db renamed with NewDbFileName "archive.sqlite" becomes
                // archive.db in the same folder. MoveTo updates DbFileInfo to the new path, so
                // SetDbInUse below records the renamed file.
                args.DbFileInfo.MoveTo(Path.GetFullPath(Path.Combine(args.DbFileInfo.DirectoryName, Path.GetFileNameWithoutExtension(args.NewDbFileName) + args.DbFileInfo.Extension)));
                if(args.SetAsDbInUse)
                    SetDbInUse(args.DbFileInfo);
                // Success is 1 whatever SetDbInUse returned.
                return(1);
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Rename database error. {0}{1}", Environment.NewLine, e.ToString());
                return(default(int));
            }
        }

        public bool SelectDb(string destFileName)
        {
            try
            {
                var finalFileName = destFileName.StartsWith(@"\\") ? string.Format(@"\\{0}", destFileName) : destFileName;
                // The && chain short-circuits: if initialization fails the storage folder is not
                // copied, and if the copy fails the setting is not changed. The storage
                // destination is the WORKS_STORAGE_DIR setting resolved against the new database's
                // folder.
                return(Startup.ForceInitialize(finalFileName) && MoveWorksStorageFolder(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(finalFileName), GlobalStringSettingsHandler.GetValue("WORKS_STORAGE_DIR")))) && SetDbInUse(new FileInfo(finalFileName)));
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Change db path failure. {0}{1}", Environment.NewLine, e.ToString());
                return(default(bool));
            }
        }

        /// <summary>
        /// Returns true with nothing done when the current storage folder does not exist, or is
        /// the destination itself (a database chosen in the same folder).
        /// </summary>
        static bool MoveWorksStorageFolder(string destDirName)
        {
            try
            {
                // The comparison below ignores case, so C:\Data and c:\data count as the same
                // folder and nothing is copied.
                var srcDirInfo = new DirectoryInfo(PathResolver.WorksStorageDir);
                var destDirInfo = new DirectoryInfo(destDirName);
                if(!srcDirInfo.Exists || string.Equals(srcDirInfo.FullName, destDirInfo.FullName, StringComparison.OrdinalIgnoreCase))
                    return(true);
                // An existing destination is removed with all its contents before the copy, so
                // none of its old files remain.
                if(destDirInfo.Exists)
                    destDirInfo.Delete(true);
                using(var process = new Process())
                {
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.FileName = "xcopy";
                    // xcopy switches: /e copies subfolders including empty ones, /r overwrites
                    // read-only files, /y suppresses overwrite prompts, /i treats the destination
                    // as a folder; both paths are quoted so spaces survive. The source folder is
                    // copied, not removed.
                    process.StartInfo.Arguments = "/e" + " /r" + " /y" + " /i" + " \"" + srcDirInfo.FullName + "\"" + " \"" + destDirInfo.FullName + "\"";
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    process.Start();
                    // xcopy exit codes above 1 mean the copy failed; 1 only means no files were
                    // found to copy.
                    process.WaitForExit();
                    if(process.ExitCode > 1)
                        return(false);
                }
                return(true);
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Move works storage directory failure. {0}{1}", Environment.NewLine, e.ToString());
                return(default(bool));
            }
        }

        static bool SetDbInUse(FileInfo file)
        {
            try
            {
                // When the file does not exist, the current DATABASE_FILE_PATH value is written
                // back unchanged, yet the method still returns true.
                var address = file.Exists ? file.FullName : GlobalStringSettingsHandler.GetValue("DATABASE_FILE_PATH");
                GlobalSettingsHandler.SetValue("DATABASE_FILE_PATH", address);
                return(true);
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error("Set database in use failure. {0}{1}", Environment.NewLine, e.ToString());
                return(default(bool));
            }
        }

        #region Events
        /// <summary>
        /// Subscribers supply DbFileInfo for the new database, or set Cancel.
        /// </summary>
        public event EventHandler<CreateDbEventArgs> DbCreationRequested;

        void RaiseDbCreationRequested(CreateDbEventArgs e)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var handler = DbCreationRequested;
            if(handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Subscribers supply both the source and the backup file infos, or set Cancel.
        /// </summary>
        public event EventHandler<BackupDbEventArgs> DbBackupRequested;

        void RaiseDbBackupRequested(BackupDbEventArgs e)
        {
            var handler = DbBackupRequested;
            if(handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Subscribers supply DbFileInfo and NewDbFileName, or set Cancel.
        /// </summary>
        public event EventHandler<RenameDbEventArgs> DbRenameRequested;

        void RaiseDbRenameRequested(RenameDbEventArgs e)
        {
            var handler = DbRenameRequested;
            if(handler != null)
                handler(this, e);
        }
        #endregion
    }
}
