/*
 * Plain data holder for one operation record: its ID, a work ID, start and end times, type,
 * result, reason, notes and an attachments string.
 */
using System;

namespace cmdatahandler
{
    public class OperationData
    {
        // ---- INTERFACE ------------------------------------------------------------------
        public string attachments { get; set; }
        /// <summary>
        /// The nullable members let an operation exist without times, a type or a result.
        /// </summary>
        public Nullable<DateTime> datetime_end { get; set; }
        public Nullable<DateTime> datetime_start { get; set; }
        public long id { get; set; }
        public long id_work { get; set; }
        public string notes { get; set; }
        public string operation_reason { get; set; }
        public Nullable<long> operation_type { get; set; }
        public Nullable<long> result { get; set; }
    }
}
