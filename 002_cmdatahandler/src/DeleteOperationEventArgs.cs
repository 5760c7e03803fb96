/*
 * Cancelable operation delete: the operation ID is stored as the base class id and read back
 * through OperationID, while WorkID is kept separately.
 */
namespace cmdatahandler
{
    public class DeleteOperationEventArgs : DeleteEventArgs
    {
        public DeleteOperationEventArgs(long operationID, long workID) : base(operationID)
        {
            WorkID = workID;
        }

        #region Properties
        public long OperationID
        {
            get { return id; }
        }

        public long WorkID { get; private set; }
        #endregion
    }
}
