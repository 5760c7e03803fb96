/*
 * Pairs a message with the exception behind it; both setters are public, so handlers can replace
 * either.
 */
using System;

namespace cmdatahandler
{
    public class ThreadExceptionEventArgs : EventArgs
    {
        public ThreadExceptionEventArgs(string message, Exception exception)
        {
            Message = message;
            Exception = exception;
        }

        #region Properties
        public Exception Exception { get; set; }
        public string Message { get; set; }
        #endregion
    }
}
