/*
 * Base for delete outcomes: a protected id, which subclasses rename, and a Success flag, both
 * fixed at construction.
 */
using System;

namespace cmdatahandler
{
    public class DeleteResultEventArgs : EventArgs
    {
        protected readonly long id;

        public DeleteResultEventArgs(long id, bool success)
        {
            this.id = id;

            Success = success;
        }

        #region Properties
        public bool Success { get; private set; }
        #endregion
    }
}
