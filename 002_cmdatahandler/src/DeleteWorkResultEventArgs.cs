/*
 * Delete outcome for a work item: the work ID and Success go to the base class, WorkID reads that
 * id back, and the customer and vehicle IDs sit alongside.
 */
namespace cmdatahandler
{
    public sealed class DeleteWorkResultEventArgs : DeleteResultEventArgs
    {
        public DeleteWorkResultEventArgs(long workID, long customerID, long vehicleID, bool success)
            : base(workID, success)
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
