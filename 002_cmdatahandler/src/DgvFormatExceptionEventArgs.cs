/*
 * Event data holding a title, a message and a MessageType, all fixed at construction by private
 * setters.
 */
using System;
using pelvozo;

namespace cmdatahandler
{
    public sealed class DgvFormatExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// MessageType defaults to Warning when the caller omits it.
        /// </summary>
        public DgvFormatExceptionEventArgs(string title, string message,
            MessageType messageType = MessageType.Warning)
        {
            Title = title;
            Message = message;
            MessageType = messageType;
        }

        #region Properties
        public string Message { get; private set; }

        public MessageType MessageType { get; private set; }

        public string Title { get; private set; }
        #endregion
    }
}
