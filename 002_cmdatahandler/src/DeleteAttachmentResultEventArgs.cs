/*
 * Reports the outcome of deleting a named object: the IDs and Success come from the base class,
 * and ObjectName is added here.
 */
namespace cmdatahandler
{
    public sealed class DeleteAttachmentResultEventArgs : DeleteOperationResultEventArgs
    {
        public DeleteAttachmentResultEventArgs(long operationID, long workID, string objectName, bool success)
            : base(operationID, workID, success)
        {
            ObjectName = objectName;
        }

        #region Properties
        public string ObjectName { get; private set; }
        #endregion
    }
}
