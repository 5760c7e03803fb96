/*
 * Two customer-and-vehicle event types. DeleteSearchEventArgs is a cancelable delete request whose
 * base id holds the customer ID. CustomerVehiclePairEventArgs extends CustomerEventArgs with a
 * vehicle ID and has no Cancel flag.
 */
namespace cmdatahandler
{
    public sealed class DeleteSearchEventArgs : DeleteEventArgs
    {
        public DeleteSearchEventArgs(long customerID, long vehicleID)
            : base(customerID)
        {
            VehicleID = vehicleID;
        }

        #region Properties
        /// <summary>
        /// Reads the base id, which the constructor filled with the customer ID.
        /// </summary>
        public long CustomerID
        {
            get { return id; }
        }

        public long VehicleID { get; private set; }
        #endregion
    }

    public class CustomerVehiclePairEventArgs : CustomerEventArgs
    {
        public CustomerVehiclePairEventArgs(long customerID, long vehicleID) : base(customerID)
        {
            VehicleID = vehicleID;
        }

        #region Properties
        public long VehicleID { get; private set; }
        #endregion
    }
}
