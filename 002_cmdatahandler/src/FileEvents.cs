/*
 * Event data for two kinds of events: one carries a JSON file name with work and operation IDs,
 * the other a single file name. The constructors fill every property, and the public setters let
 * handlers reassign them.
 */
using System;

namespace cmdatahandler
{
    public class ISupportRequestEventArgs : EventArgs 
    {
        public ISupportRequestEventArgs(string jsonFileName, long workID, long operationID) 
        {
            JsonFileName = jsonFileName;
            WorkID = workID;
            OperationID = operationID;
        }

        public string JsonFileName { get; set; }
        public long WorkID { get; set; }
        public long OperationID { get; set; }

    }

    public class AttachedFileEventArgs : EventArgs
    {
        public AttachedFileEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; set; }
    }
}
