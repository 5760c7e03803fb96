/*
 * Cancelable base for delete requests; subclasses expose the protected id under their own property
 * names.
 */
using System.ComponentModel;

namespace cmdatahandler
{
    public class DeleteEventArgs : CancelEventArgs
    {
        protected readonly long id;

        public DeleteEventArgs(long id)
        {
            this.id = id;
        }
    }
}
