/*
 * Cancelable event data for renaming a database file: the current file, the new name and a
 * SetAsDbInUse flag, all rewritable by handlers.
 */
using System.ComponentModel;
using System.IO;

namespace cmdatahandler
{
    public sealed class RenameDbEventArgs : CancelEventArgs
    {
        /// <summary>
        /// NewDbFileName defaults to an empty string, not null.
        /// </summary>
        public RenameDbEventArgs(FileInfo dbFileInfo = null, string newDbFileName = "", bool setAsDbInUse = false)
        {
            DbFileInfo = dbFileInfo;
            NewDbFileName = newDbFileName;
            SetAsDbInUse = setAsDbInUse;
        }

        #region Properties
        public FileInfo DbFileInfo { get; set; }

        public string NewDbFileName { get; set; }

        public bool SetAsDbInUse { get; set; }
        #endregion
    }
}
