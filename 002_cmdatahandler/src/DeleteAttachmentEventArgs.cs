/*
 * Cancelable delete request for one named object, adding ObjectName to the operation and work IDs
 * held by DeleteOperationEventArgs.
 */
namespace cmdatahandler
{
    public sealed class DeleteAttachmentEventArgs : DeleteOperationEventArgs
    {
        public DeleteAttachmentEventArgs(long operationID, long workID, string objectName)
            : base(operationID, workID)
        {
            ObjectName = objectName;
        }

        #region Properties
        public string ObjectName { get; private set; }
        #endregion
    }
}
