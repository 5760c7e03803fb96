using System.Drawing;
using System.Windows.Forms;

namespace PrineVio.Controls
{
    /// <summary>
    /// Splash shown while the wizard loads its files and builds its pages.
    /// </summary>
    public class WaitForm : Form
    {
        public WaitForm()
        {
            Label lbl = new Label();
            lbl.Dock = DockStyle.Fill;
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.Font = new Font("Verdana", 12F, FontStyle.Bold);
            lbl.Text = "...";
            this.Controls.Add(lbl);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = new Size(240, 80);
            this.ShowInTaskbar = false;
            this.TopMost = true;
        }
    }
}
