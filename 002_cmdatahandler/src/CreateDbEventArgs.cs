/*
 * Cancelable event data holding a database file and a SetAsDbInUse flag; handlers may rewrite both
 * or set Cancel.
 */
using System.ComponentModel;
using System.IO;

namespace cmdatahandler
{
    public sealed class CreateDbEventArgs : CancelEventArgs
    {
        /// <summary>
        /// An omitted argument leaves the file null and the flag false.
        /// </summary>
        public CreateDbEventArgs(FileInfo dbFileInfo = null, bool setAsDbInUse = false)
        {
            DbFileInfo = dbFileInfo;
            SetAsDbInUse = setAsDbInUse;
        }

        #region Properties
        public FileInfo DbFileInfo { get; set; }
        public bool SetAsDbInUse { get; set; }
        #endregion
    }
}
