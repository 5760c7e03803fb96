/*
 * Event data for a selected row, holding its operation ID, work ID and operation type, all set by
 * the constructor. Derived classes can reassign the two IDs, but only this class can change the
 * type.
 */
using System;

namespace cmdatahandler
{
    public class OperationRowSelectedEventArgs : EventArgs
    {
        public OperationRowSelectedEventArgs(long operationID, long workID, long operationType)
        {
            OperationID = operationID; 
            WorkID = workID;
            OperationType = operationType;
        }

        public long OperationID { get; protected set; }
        public long WorkID { get; protected set; }
        public long OperationType { get; private set; }
    }
}
