/*
 * Declares the wizard's button-kind enumerations and two parameterless-or-event delegate types;
 * TypeButtons and defaultButtons number their members independently, so equal names do not share
 * values.
 */
using System.Windows.Forms;

namespace Gui.Wizard
{
    public enum TypeButtons
    {
        NONE = 0,
        OK = 1,
        SI = 2,
        NO = 3,
        CANCEL = 4,
        ANNULLA = 5,
    }

    public enum defaultButtons
    {
        OK = 0,
        CANCEL = 1,
        YES = 2,
        NO = 3,
	    RETRY = 4,
        NONE = 5
    }

    public delegate void myDelegate();

    public delegate void PageEventHandler(object sender, PageEventArgs e);
}
