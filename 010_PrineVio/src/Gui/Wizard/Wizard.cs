using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrineVio.Tools;

namespace Gui.Wizard
{
    /// <summary>
    /// Page container with Back, Next and Cancel buttons. Next and Back raise the current page's
    /// CloseFromNext/CloseFromBack with the neighbouring page of Pages; the page the handler leaves
    /// in PageEventArgs.Page is shown and gets ShowFromNext/ShowFromBack. Next past the last page
    /// (Page left null) and Cancel close the form.
    /// </summary>
    public class Wizard : UserControl
    {
        public List<WizardPage> Pages = new List<WizardPage>();
        public Button btnBack;
        public Button btnNext;
        public Button btnCancel;
        private Panel pnlButtons;
        private WizardPage page;

        public Wizard()
        {
            pnlButtons = new Panel();
            btnBack = new Button();
            btnNext = new Button();
            btnCancel = new Button();

            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 44;
            pnlButtons.Controls.Add(btnBack);
            pnlButtons.Controls.Add(btnNext);
            pnlButtons.Controls.Add(btnCancel);

            InitButton(btnBack, "btnBack", new Point(310, 2));
            InitButton(btnNext, "btnNext", new Point(460, 2));
            InitButton(btnCancel, "btnCancel", new Point(610, 2));
            btnBack.Click += new EventHandler(btnBack_Click);
            btnNext.Click += new EventHandler(btnNext_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);

            this.Size = new Size(764, 470);
            this.Controls.Add(pnlButtons);
            if (!DesignMode)
            {
                this.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_BKG);
                pnlButtons.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BKG);
            }
        }

        private void InitButton(Button b, string name, Point location)
        {
            b.Name = name;
            b.Location = location;
            b.Size = new Size(148, 40);
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.TextImageRelation = TextImageRelation.ImageBeforeText;
            b.Font = new Font("Verdana", 9F, FontStyle.Bold);
            if (!DesignMode)
            {
                b.BackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_BKG);
                b.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BT_FORE);
                b.FlatAppearance.MouseOverBackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG);
                b.FlatAppearance.MouseDownBackColor = Theme.Instance().GetColor(LIST_COLOR.WIZ_PNLBUTTON_BTCLICK_BKG);
                b.EnabledChanged += new EventHandler(btn_EnabledChanged);
            }
        }

        private void btn_EnabledChanged(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            b.BackColor = Theme.Instance().GetColor(b.Enabled ? LIST_COLOR.WIZ_PNLBUTTON_BT_BKG : LIST_COLOR.WIZ_PNLBUTTON_BTDISABLED_BKG);
            b.ForeColor = Theme.Instance().GetColor(b.Enabled ? LIST_COLOR.WIZ_PNLBUTTON_BT_FORE : LIST_COLOR.WIZ_PNLBUTTON_BTDISABLED_FORE);
        }

        /// <summary>
        /// The page shown; the first of Pages until Next or Back moves on.
        /// </summary>
        public WizardPage Page
        {
            get { return page; }
        }

        public Image ImageNext
        {
            get { return btnNext.Image; }
            set { btnNext.Image = value; }
        }

        public Image ImageBack
        {
            get { return btnBack.Image; }
            set { btnBack.Image = value; }
        }

        public Image ImageClose
        {
            get { return btnCancel.Image; }
            set { btnCancel.Image = value; }
        }

        /// <summary>
        /// Captions of the Back, Next and Cancel buttons.
        /// </summary>
        public void setBtn(string back, string next, string cancel)
        {
            btnBack.Text = back;
            btnNext.Text = next;
            btnCancel.Text = cancel;
        }

        public void setfocusNEXT()
        {
            btnNext.Focus();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (page == null && Pages.Count > 0)
                ActivatePage(Pages[0]);
        }

        private void ActivatePage(WizardPage newPage)
        {
            foreach (WizardPage p in Pages)
                p.Visible = (p == newPage);
            page = newPage;
            if (page.Parent != this)
                this.Controls.Add(page);
            page.Visible = true;
            page.BringToFront();
            btnBack.Enabled = Pages.IndexOf(page) > 0;
        }

        public void btnNext_Click(object sender, EventArgs e)
        {
            if (page == null) ActivatePage(Pages[0]);
            int i = Pages.IndexOf(page);
            PageEventArgs args = new PageEventArgs(i + 1 < Pages.Count ? Pages[i + 1] : null);
            page.OnCloseFromNext(args);
            if (args.Page == null)
            {
                Form f = FindForm();
                if (f != null) f.Close();
            }
            else if (args.Page != page)
            {
                ActivatePage(args.Page);
                page.OnShowFromNext();
            }
        }

        public void btnBack_Click(object sender, EventArgs e)
        {
            if (page == null) return;
            int i = Pages.IndexOf(page);
            PageEventArgs args = new PageEventArgs(i > 0 ? Pages[i - 1] : null);
            page.OnCloseFromBack(args);
            if (args.Page != null && args.Page != page)
            {
                ActivatePage(args.Page);
                page.OnShowFromBack();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Form f = FindForm();
            if (f != null) f.Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!DesignMode)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Theme.Instance().GetColor(LIST_COLOR.WIZ_BORDER_BKG), ButtonBorderStyle.Solid);
        }
    }
}
