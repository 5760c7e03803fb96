using System.Drawing;
using System.Windows.Forms;

namespace PrineVio
{
    /// <summary>
    /// Label whose background lets its parent show through.
    /// </summary>
    public class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }
    }
}
