using System;
using System.Drawing;
using System.Windows.Forms;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Message dialog with three choices. The first two close with OK and set SelectedOption to 1
    /// or 2; the third, like Escape, closes with Cancel and sets it to 3.
    /// </summary>
    public class FormMessageTriState : FormMessageTemplate
    {
        private TgrButton btnOption2;
        private TgrButton btnOption3;

        public FormMessageTriState(string title, string message, string button1Text, string button2Text, string button3Text, MessageType messageType)
            : base(GlobalTgresize4.Instance.Resizer, title, message, button1Text, FormMessage.GetPathImage(messageType))
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SelectedOption = 1;

            this.btnOption2 = CreateButton("btnOption2", button2Text);
            this.btnOption3 = CreateButton("btnOption3", button3Text);
            this.pnlFooter.SuspendLayout();
            // Docked right in reverse order, so the buttons read 1, 2, 3 from the left.
            this.pnlFooter.Controls.Add(this.btnOption2);
            this.pnlFooter.Controls.Add(this.btnOption3);
            this.pnlFooter.Controls.SetChildIndex(this.btnOption3, 0);
            this.pnlFooter.Controls.SetChildIndex(this.btnOption2, 1);
            this.pnlFooter.Controls.SetChildIndex(this.btnOk, 2);
            this.pnlFooter.ResumeLayout(false);
            this.ClientSize = new Size(Math.Max(this.ClientSize.Width, 3 * this.btnOk.Width + 10), this.ClientSize.Height);
            this.SetRtlStyle(this.IsRtl);

            this.btnOption2.Click += (s, e) => { this.SelectedOption = 2; this.DoClose(DialogResult.OK); };
            this.btnOption3.Click += (s, e) => { this.SelectedOption = 3; this.DoClose(DialogResult.Cancel); };
            this.KeyPress += (s, e) => { if (e.KeyChar == (char)Keys.Escape) this.SelectedOption = 3; };
        }

        /// <summary>
        /// 1, 2 or 3: the button that closed the dialog.
        /// </summary>
        public int SelectedOption { get; private set; }

        private TgrButton CreateButton(string name, string text)
        {
            var button = new TgrButton();
            button.AutoEllipsis = true;
            button.BackColor = this.btnOk.BackColor;
            button.BackColorDefault = this.btnOk.BackColorDefault;
            button.BackColorSelected = this.btnOk.BackColorSelected;
            button.BorderColor = Color.White;
            button.BorderStyle = BorderType.Left;
            button.CharacterCasing = CharacterCasingEx.ToCamel;
            button.Cursor = Cursors.Hand;
            button.Dock = DockStyle.Right;
            button.FlatAppearance.BorderColor = Color.White;
            button.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            button.FlatStyle = FlatStyle.Flat;
            button.Font = this.btnOk.Font;
            button.ForeColor = Color.White;
            button.ForeColorDefault = this.btnOk.ForeColorDefault;
            button.ForeColorSelected = this.btnOk.ForeColorSelected;
            button.Name = name;
            button.Size = this.btnOk.Size;
            button.Text = text;
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.UseVisualStyleBackColor = false;
            button.VerticalAlignment = StringAlignment.Center;
            return button;
        }
    }
}
