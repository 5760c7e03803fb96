using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace mivarex
{
    /// <summary>
    /// The main window of a program: a container with a header (logo, title, subtitle, date and
    /// time, info) and a footer with the Back, Home and Close buttons, which raise
    /// BackButtonClick, HomeButtonClick and CloseButtonClick. The child forms show between them.
    /// </summary>
    public class FormParentTemplate : TgrFormContainerTemplate
    {
        #region Visual Controls
        protected TgrButton btnBack;
        protected TgrButton btnClose;
        protected TgrButton btnHome;
        protected TgrLabel lblDateTime;
        protected TgrLabel lblInfo;
        protected TgrLabel lblSubtitle;
        protected TgrLabel lblTitle;
        protected TgrPanel pnlFooter;
        protected TgrPanel pnlHeader;
        protected TgrPanel pnlIconContainer;
        protected TgrPanel pnlLogo;
        protected TgrPanel pnlLogoContainer;
        protected TgrPanel pnlSubtitleContainer;
        protected TgrPanel pnlTitleContainer;
        protected Timer tmrDateTime;
        #endregion

        private IContainer components;

        /// <summary>
        /// for designer
        /// </summary>
        public FormParentTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create FormParentTemplate; the form built on it sets its default appearance once its
        /// own controls are in place.
        /// </summary>
        /// <param name="resizer">resizer object</param>
        public FormParentTemplate(Resizer resizer) : base(resizer)
        {
            InitializeComponent();
        }

        #region Events
        public event EventHandler BackButtonClick;

        public event EventHandler HomeButtonClick;

        /// <summary>
        /// Raised before the form closes on the Close button; Cancel keeps it open.
        /// </summary>
        public event EventHandler<CancelEventArgs> CloseButtonClick;
        #endregion

        /// <summary>
        /// Closes the form.
        /// </summary>
        protected virtual void DoClose()
        {
            Close();
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
            CancelEventArgs ce = new CancelEventArgs();
            EventHandler<CancelEventArgs> handler = CloseButtonClick;
            if (handler != null)
            {
                handler(this, ce);
            }

            if (!ce.Cancel)
            {
                DoClose();
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            EventHandler handler = BackButtonClick;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void btnHome_Click(object sender, EventArgs e)
        {
            EventHandler handler = HomeButtonClick;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void tmrDateTime_Tick(object sender, EventArgs e)
        {
            lblDateTime.Text = DateTime.Now.ToString("g");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Header (56) and footer (40) leave 800 x 504 for the child forms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pnlHeader = new TgrPanel();
            pnlLogoContainer = new TgrPanel();
            pnlLogo = new TgrPanel();
            pnlTitleContainer = new TgrPanel();
            lblTitle = new TgrLabel();
            pnlSubtitleContainer = new TgrPanel();
            lblSubtitle = new TgrLabel();
            pnlIconContainer = new TgrPanel();
            lblDateTime = new TgrLabel();
            lblInfo = new TgrLabel();
            pnlFooter = new TgrPanel();
            btnBack = new TgrButton();
            btnHome = new TgrButton();
            btnClose = new TgrButton();
            tmrDateTime = new Timer(components);
            pnlHeader.SuspendLayout();
            pnlFooter.SuspendLayout();
            SuspendLayout();

            Color dark = Color.FromArgb(51, 51, 51);
            foreach (TgrLabel label in new[] { lblTitle, lblSubtitle, lblDateTime, lblInfo })
            {
                label.AutoEllipsis = true;
                label.Dock = DockStyle.Fill;
                label.ForeColor = Color.White;
                label.Multiline = false;
                label.TextAlign = ContentAlignment.MiddleLeft;
            }

            lblTitle.Font = new Font("Verdana", 14F, FontStyle.Bold);
            lblTitle.Name = "lblTitle";
            lblSubtitle.Font = new Font("Verdana", 9F);
            lblSubtitle.Name = "lblSubtitle";
            lblDateTime.Dock = DockStyle.Top;
            lblDateTime.Font = new Font("Verdana", 8.25F);
            lblDateTime.Name = "lblDateTime";
            lblDateTime.Size = new Size(160, 28);
            lblDateTime.TextAlign = ContentAlignment.MiddleRight;
            lblInfo.Font = new Font("Verdana", 8.25F);
            lblInfo.Name = "lblInfo";
            lblInfo.TextAlign = ContentAlignment.MiddleRight;

            pnlLogo.BackgroundImageLayout = ImageLayout.Zoom;
            pnlLogo.Dock = DockStyle.Fill;
            pnlLogo.Name = "pnlLogo";
            pnlLogoContainer.Controls.Add(pnlLogo);
            pnlLogoContainer.Dock = DockStyle.Left;
            pnlLogoContainer.Name = "pnlLogoContainer";
            pnlLogoContainer.Padding = new Padding(5);
            pnlLogoContainer.Size = new Size(160, 56);
            pnlTitleContainer.Controls.Add(lblTitle);
            pnlTitleContainer.Dock = DockStyle.Top;
            pnlTitleContainer.Name = "pnlTitleContainer";
            pnlTitleContainer.Size = new Size(480, 32);
            pnlSubtitleContainer.Controls.Add(lblSubtitle);
            pnlSubtitleContainer.Dock = DockStyle.Fill;
            pnlSubtitleContainer.Name = "pnlSubtitleContainer";
            pnlIconContainer.Controls.Add(lblInfo);
            pnlIconContainer.Controls.Add(lblDateTime);
            pnlIconContainer.Dock = DockStyle.Right;
            pnlIconContainer.Name = "pnlIconContainer";
            pnlIconContainer.Size = new Size(160, 56);

            pnlHeader.BackColor = dark;
            pnlHeader.Controls.Add(pnlSubtitleContainer);
            pnlHeader.Controls.Add(pnlTitleContainer);
            pnlHeader.Controls.Add(pnlIconContainer);
            pnlHeader.Controls.Add(pnlLogoContainer);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(800, 56);

            foreach (TgrButton button in new[] { btnBack, btnHome, btnClose })
            {
                button.AutoEllipsis = true;
                button.BackColorDefault = dark;
                button.BorderStyle = BorderType.Left;
                button.CharacterCasing = CharacterCasingEx.ToCamel;
                button.Cursor = Cursors.Hand;
                button.FlatStyle = FlatStyle.Flat;
                button.Font = new Font("Verdana", 9F, FontStyle.Bold);
                button.Size = new Size(150, 40);
                button.TextAlign = ContentAlignment.MiddleLeft;
                button.UseVisualStyleBackColor = false;
            }

            btnBack.Dock = DockStyle.Left;
            btnBack.Name = "btnBack";
            btnBack.Text = "Back";
            btnBack.Click += btnBack_Click;
            btnHome.Dock = DockStyle.Left;
            btnHome.Name = "btnHome";
            btnHome.Text = "Home";
            btnHome.Click += btnHome_Click;
            btnClose.Dock = DockStyle.Right;
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.Click += btnClose_Click;

            pnlFooter.BackColor = dark;
            pnlFooter.Controls.Add(btnClose);
            pnlFooter.Controls.Add(btnHome);
            pnlFooter.Controls.Add(btnBack);
            pnlFooter.Dock = DockStyle.Bottom;
            pnlFooter.Name = "pnlFooter";
            pnlFooter.Size = new Size(800, 40);

            tmrDateTime.Tick += tmrDateTime_Tick;

            ClientSize = new Size(800, 600);
            Controls.Add(pnlFooter);
            Controls.Add(pnlHeader);
            Name = "FormParentTemplate";

            pnlHeader.ResumeLayout(false);
            pnlFooter.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
