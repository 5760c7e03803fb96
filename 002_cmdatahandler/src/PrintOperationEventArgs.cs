/*
 * Event data naming an operation ID, a file name and an operation type.
 */
using System;

namespace cmdatahandler
{
    public sealed class PrintOperationEventArgs : EventArgs
    {
        public PrintOperationEventArgs(long operationID, string fileName, long operationType)
        {
            OperationID = operationID;
            FileName = fileName;
            OperationType = operationType;
        }

        #region Properties
        public string FileName { get; private set; }

        public long OperationID { get; private set; }

        /// <summary>
        /// Unlike the other two values, the type has a public setter, so handlers can change it
        /// after construction.
        /// </summary>
        public long OperationType { get; set; }
        #endregion
    }
}
