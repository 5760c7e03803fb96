/*
 * Event data carrying one customer ID, fixed at construction because its setter is private.
 */
using System;

namespace cmdatahandler
{
    public class CustomerEventArgs : EventArgs
    {
        public CustomerEventArgs(long customerID)
        {
            CustomerID = customerID;
        }

        #region Properties
        public long CustomerID { get; private set; }
        #endregion
    }
}
