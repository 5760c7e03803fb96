/*
 * Event data carrying one error message, which handlers can overwrite because its setter is
 * public.
 */
using System;

namespace cmdatahandler
{
    public sealed class PrintErrorEventArgs : EventArgs
    {
        public PrintErrorEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        #region Properties
        public string ErrorMessage { get; set; }
        #endregion
    }
}
