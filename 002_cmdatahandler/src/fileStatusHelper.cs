using pelvozo;
using System;

namespace cmdatahandler
{
    /// <summary>
    /// Writes the status file read at PathResolver.FileStatusPath.
    /// </summary>
    public static class FileStatusHelper
    {
        public enum FileActivationStatus : sbyte
        {
            /// <summary>
            /// No request is in progress: the status written when the main window closes.
            /// </summary>
            Undefined = -1
        }

        /// <summary>
        /// id_status becomes id_err in the file, and description becomes Descrizione.
        /// </summary>
        public static bool Save(sbyte id_status, string description)
        {
            fileStatus fileStatusInfo = new fileStatus() 
            { 
                date    = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                file    = "",
                id_err  = id_status,
                Descrizione = description
            };

            // Serialize overwrites the file, so each call replaces the previous status.
            return SerializationExtension.Serialize<fileStatus>(fileStatusInfo, PathResolver.FileStatusPath, "");
        }
    }
}
