using System.Drawing;
using System.Windows.Forms;

namespace checkhelp2.Views.LightMessages
{
    /// <summary>
    /// A small question box: Yes closes it with OK, No with Cancel.
    /// </summary>
    public class Form_MessageYesNo : Form
    {
        public enum TipoMessaggio
        {
            Domanda,
            Informazione,
            Errore
        }

        public Form_MessageYesNo(string title, string msg, TipoMessaggio tipo)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(400, 140);
            Icon = tipo == TipoMessaggio.Errore ? SystemIcons.Error
                : tipo == TipoMessaggio.Informazione ? SystemIcons.Information : SystemIcons.Question;

            var label = new Label { Text = msg, Location = new Point(12, 12), Size = new Size(376, 76) };
            var yes = new Button { Text = "Yes", DialogResult = DialogResult.OK, Location = new Point(212, 100), Size = new Size(80, 28) };
            var no = new Button { Text = "No", DialogResult = DialogResult.Cancel, Location = new Point(308, 100), Size = new Size(80, 28) };
            Controls.AddRange(new Control[] { label, yes, no });
            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
