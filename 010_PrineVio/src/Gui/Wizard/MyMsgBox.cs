using System.Windows.Forms;

namespace Gui.Wizard
{
    /// <summary>
    /// Message box called with the title before the text; shows a MsgBoxExt.
    /// </summary>
    public static class MyMsgBox
    {
        public static DialogResult ShowMyMsgBox(IWin32Window owner, string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon, defaultButtons defButton)
        {
            TypeButtons def = TypeButtons.NONE;
            switch (defButton)
            {
                case defaultButtons.YES: def = TypeButtons.SI; break;
                case defaultButtons.NO: def = TypeButtons.NO; break;
                case defaultButtons.OK: def = TypeButtons.OK; break;
                case defaultButtons.CANCEL: def = TypeButtons.CANCEL; break;
            }
            return MsgBoxExt.ShowMyMessagebox(owner, text, title, buttons, icon, def);
        }
    }
}
