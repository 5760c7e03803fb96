/*
 * Carries a database file, a backup file and a SetAsDbInUse flag to backup handlers. Because it
 * inherits CancelEventArgs, any handler can stop the step by setting Cancel.
 */
using System.ComponentModel;
using System.IO;

namespace cmdatahandler
{
    public sealed class BackupDbEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Every argument is optional; an omitted file stays null and the flag stays false.
        /// </summary>
        public BackupDbEventArgs(FileInfo dbFileInfo = null, FileInfo backupDbFileInfo = null, bool setAsDbInUse = false)
        {
            DbFileInfo = dbFileInfo;
            BackupDbFileInfo = backupDbFileInfo;
            SetAsDbInUse = setAsDbInUse;
        }

        #region Properties
        public FileInfo BackupDbFileInfo { get; set; }
        public FileInfo DbFileInfo { get; set; }
        public bool SetAsDbInUse { get; set; }
        #endregion
    }
}
