/*
 * Passes a control its container form and flags, and sets whether it is movable.
 */
using System.Windows.Forms;

namespace mivarex
{
    public interface IMovableControl
    {
        void SetMovableInformation(Form formContainer, bool isAxone, bool isEmbedded, bool isFullScreen);

        void SetMovableElement (bool movableState);
    }
}
