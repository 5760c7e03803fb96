/*
 * Cancelable work delete request: the work ID becomes the base id, read back through WorkID, while
 * the customer and vehicle IDs are stored alongside it.
 */
namespace cmdatahandler
{
    public sealed class DeleteWorkEventArgs : DeleteEventArgs
    {
        public DeleteWorkEventArgs(long workID, long customerID, long vehicleID) : base(workID)
        {
            CustomerID = customerID;
            VehicleID = vehicleID;
        }

        #region Properties
        public long CustomerID { get; private set; }

        public long VehicleID { get; private set; }

        public long WorkID
        {
            get { return id; }
        }
        #endregion
    }
}
