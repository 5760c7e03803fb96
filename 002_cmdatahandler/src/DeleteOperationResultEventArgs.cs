/*
 * Delete outcome for an operation: the first constructor argument becomes the base id that
 * OperationID reads, and WorkID is stored here beside Success.
 */
namespace cmdatahandler
{
    public class DeleteOperationResultEventArgs : DeleteResultEventArgs
    {
        public DeleteOperationResultEventArgs(long operationID, long workID, bool success)
            : base(operationID, success)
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
