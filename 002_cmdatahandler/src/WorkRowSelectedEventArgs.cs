/*
 * Event data carrying the work ID of a selected item, fixed at construction by a private setter.
 */
using System;

namespace cmdatahandler
{
    public sealed class WorkRowSelectedEventArgs : EventArgs
    {
        public WorkRowSelectedEventArgs(long workid)
        {
            WorkID = workid;
        }

        #region Properties
        public long WorkID { get; private set; }
        #endregion
    }
}
