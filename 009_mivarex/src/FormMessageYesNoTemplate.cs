using System.ComponentModel;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// A message with two buttons: the message form with a second button (btnCancel) left of
    /// btnOk in the footer. The form built on it decides what each button does.
    /// </summary>
    public class FormMessageYesNoTemplate : FormMessageTemplate
    {
        protected TgrButton btnCancel;

        public FormMessageYesNoTemplate()
        {
            btnCancel = new TgrButton();
            btnCancel.AutoEllipsis = true;
            btnCancel.BackColorDefault = btnOk.BackColorDefault;
            btnCancel.BackColorSelected = btnOk.BackColorSelected;
            btnCancel.BorderColor = btnOk.BorderColor;
            btnCancel.BorderStyle = btnOk.BorderStyle;
            btnCancel.CharacterCasing = btnOk.CharacterCasing;
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.Dock = DockStyle.Right;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Font = btnOk.Font;
            btnCancel.ForeColorDefault = btnOk.ForeColorDefault;
            btnCancel.ForeColorSelected = btnOk.ForeColorSelected;
            btnCancel.Name = "btnCancel";
            btnCancel.Size = btnOk.Size;
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.TextAlign = btnOk.TextAlign;
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += (sender, e) => DoClose(DialogResult.Cancel);
            // Added after btnOk, so it docks to the left of it.
            pnlFooter.Controls.Add(btnCancel);
        }

        /// <summary>
        /// Get or Set text of button 1 (shown on the right)
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        public string Button1Text
        {
            get { return btnOk.Text; }
            set { btnOk.Text = value; }
        }

        /// <summary>
        /// Get or Set text of button 2 (shown on the left)
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        public string Button2Text
        {
            get { return btnCancel.Text; }
            set { btnCancel.Text = value; }
        }
    }
}
