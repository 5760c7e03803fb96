/*
 * Flat WinForms button that takes its colors from the shared Theme and sets a fixed font and size
 * in its constructor. Gaining focus only reselects it. ImageDisabled and IsEsc just store values
 * for other code to read.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;


namespace SetupLauncher
{
    class BtnExt : Button
    {
        private Image imageDisabled;
        private bool isEsc;
        private FontFamily ff = new FontFamily("Verdana");
        public BtnExt()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderColor = Color.White;
            this.FlatAppearance.BorderSize = 1;
            // The checked, mouse-down and mouse-over backgrounds all use BTNEXTCLICK_BKG, and
            // BTNEXTCLICK_FORE is not applied here. The first Theme.Instance() call in the program
            // loads the theme XML.
            this.FlatAppearance.CheckedBackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
            this.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXT_FORE);
            this.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXT_BKG);
            this.Font = new Font(ff, 9, FontStyle.Bold, GraphicsUnit.Point);
            this.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
            this.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.BTNEXTCLICK_BKG);
            this.GotFocus += new EventHandler(BtnExt_GotFocus);
            isEsc = false;
            this.Size = new System.Drawing.Size(152, 42);
        }

        private void BtnExt_GotFocus(object sender, EventArgs e)
        {
            this.Select();
        }

        /// <summary>
        /// This value is only stored, and nothing in this class draws it.
        /// </summary>
        public Image ImageDisabled
        {
            get
            {
                return imageDisabled;
            }
            set
            {
                imageDisabled = value;
            }
        }

        public bool IsEsc
        {
            get
            {
                return isEsc;
            }
            set
            {
                isEsc = value;
            }
        }

    }
}
