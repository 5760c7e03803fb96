using System.Drawing;
using System.Windows.Forms;

namespace SetupLauncher
{
    /// <summary>
    /// The launcher's message box: title panel, text and BtnExt buttons, in the Theme's MSGBOXEXT colours.
    /// </summary>
    class MsgBoxExt : Form
    {
        private MsgBoxExt(string text, MessageBoxButtons buttons)
        {
            Theme theme = Theme.Instance();
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(384, 182);
            Text = SetupLauncherRes.Msgbx_Title;
            BackColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_BKG);

            Label lblText = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Text = text, Font = new Font("Verdana", 9, FontStyle.Bold),
                ForeColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE), BackColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG) };
            Panel pnlTop = new Panel { Dock = DockStyle.Top, Height = 32, BackColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLTOP_BKG) };
            pnlTop.Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(8, 0, 0, 0), Text = Text, TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLTOP_FORE) });
            Panel pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 42, BackColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG),
                ForeColor = theme.GetColor(Theme.LIST_COLOR.MSGBOXEXT_PNLBOTTOM_FORE) };
            Controls.Add(lblText);
            Controls.Add(pnlTop);
            Controls.Add(pnlBottom);

            // Docked to the right in order, so the last one added stands rightmost.
            if (buttons == MessageBoxButtons.RetryCancel)
                AddButton(pnlBottom, SetupLauncherRes.Msgbx_Btn_retry, DialogResult.Retry);
            else
                AddButton(pnlBottom, SetupLauncherRes.Msgbx_Btn_OK, DialogResult.OK);
            if (buttons != MessageBoxButtons.OK)
                AddButton(pnlBottom, SetupLauncherRes.Msgbx_Btn_cancel, DialogResult.Cancel);
        }

        private void AddButton(Panel pnlBottom, string text, DialogResult result)
        {
            BtnExt btn = new BtnExt { Text = text, DialogResult = result, Dock = DockStyle.Right };
            pnlBottom.Controls.Add(btn);
            if (AcceptButton == null)
                AcceptButton = btn;
            CancelButton = btn;
        }

        /// <summary>
        /// Shows text modally with OK, OKCancel or RetryCancel buttons and returns the button pressed.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            using (MsgBoxExt box = new MsgBoxExt(text, buttons))
                return box.ShowDialog(owner);
        }
    }
}
