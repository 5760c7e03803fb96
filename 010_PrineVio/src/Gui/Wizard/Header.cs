using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVio.Tools;

namespace Gui.Wizard
{
    /// <summary>
    /// Title band at the top of a wizard page: brand logo, title, wizard picture and the close
    /// picture, which closes the wizard's form.
    /// </summary>
    public class Header : UserControl
    {
        private PictureBox pbIcon;
        private Label lblTitle;
        private PictureBox pbWizard;
        private PictureBox pbChiudi;
        private Panel pnlBorder;

        public Header()
        {
            pbIcon = new PictureBox();
            lblTitle = new Label();
            pbWizard = new PictureBox();
            pbChiudi = new PictureBox();
            pnlBorder = new Panel();

            this.Dock = DockStyle.Top;
            this.Height = 62;

            pbIcon.Location = new Point(4, 4);
            pbIcon.Size = new Size(150, 52);
            pbIcon.SizeMode = PictureBoxSizeMode.Zoom;

            lblTitle.Location = new Point(160, 4);
            lblTitle.Size = new Size(480, 52);
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.Font = new Font("Verdana", 14F, FontStyle.Bold);

            pbWizard.Location = new Point(644, 4);
            pbWizard.Size = new Size(64, 52);
            pbWizard.SizeMode = PictureBoxSizeMode.Zoom;

            pbChiudi.Location = new Point(716, 14);
            pbChiudi.Size = new Size(32, 32);
            pbChiudi.SizeMode = PictureBoxSizeMode.Zoom;
            pbChiudi.Cursor = Cursors.Hand;
            pbChiudi.Click += new EventHandler(pbChiudi_Click);

            pnlBorder.Dock = DockStyle.Bottom;
            pnlBorder.Height = 2;

            this.Controls.Add(pbIcon);
            this.Controls.Add(lblTitle);
            this.Controls.Add(pbWizard);
            this.Controls.Add(pbChiudi);
            this.Controls.Add(pnlBorder);

            if (!DesignMode)
            {
                this.BackColor = Theme.Instance().GetColor(LIST_COLOR.HEADER_PNLDOCKPADDING_BKG);
                lblTitle.ForeColor = Theme.Instance().GetColor(LIST_COLOR.HEADER_LBLBTITLE_FORE);
                lblTitle.BackColor = Theme.Instance().GetColor(LIST_COLOR.HEADER_LBLBTITLE_BKG);
                pbIcon.BackColor = Theme.Instance().GetColor(LIST_COLOR.HEADER_PNLIMG_BKG);
                pnlBorder.BackColor = Theme.Instance().GetColor(LIST_COLOR.HEADER_BORDER_BKG);
            }
        }

        private void pbChiudi_Click(object sender, EventArgs e)
        {
            Form f = FindForm();
            if (f != null) f.Close();
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public Image ImageIcon
        {
            get { return pbIcon.Image; }
            set { pbIcon.Image = value; }
        }

        public Image ImageWizard
        {
            get { return pbWizard.Image; }
            set { pbWizard.Image = value; }
        }

        public Image ImageChiudi
        {
            get { return pbChiudi.Image; }
            set { pbChiudi.Image = value; }
        }
    }

    /// <summary>
    /// Framed area of a page with a title line on top.
    /// </summary>
    public class InfoContainer : UserControl
    {
        public Label lblTitle;

        public InfoContainer()
        {
            lblTitle = new Label();
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 30;
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.Font = new Font("Verdana", 11F, FontStyle.Bold);
            this.Controls.Add(lblTitle);
            if (!DesignMode)
            {
                this.BackColor = Theme.Instance().GetColor(LIST_COLOR.INFOC_BKG);
                lblTitle.BackColor = Theme.Instance().GetColor(LIST_COLOR.INFOC_LBLTITLE_BKG);
                lblTitle.ForeColor = Theme.Instance().GetColor(LIST_COLOR.INFOC_LBLTITLE_FORE);
            }
        }

        public string PageTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }
    }
}
