/*
 * Delete outcome for a customer and vehicle pair: the customer ID is passed as the base id and
 * surfaced as CustomerID, beside VehicleID and Success.
 */
namespace cmdatahandler
{
    public sealed class DeleteSearchResultEventArgs : DeleteResultEventArgs
    {
        public DeleteSearchResultEventArgs(long customerID, long vehicleID, bool success)
            : base(customerID, success)
        {
            VehicleID = vehicleID;
        }

        #region Properties
        public long CustomerID
        {
            get { return id; }
        }

        public long VehicleID { get; private set; }
        #endregion
    }
}
