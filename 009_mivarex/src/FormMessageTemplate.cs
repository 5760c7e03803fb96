/*
 * Shows a modal message box with a title bar, an optional picture on the left, a wrapped message
 * and one button, closing through DoClose with OK from the button or Cancel on Escape. The
 * parameterised constructor fills the labels and sizes the form, then sets the button text and the
 * image. Setting ImagePath immediately renders the file into the image panel. SetFormSize adds
 * extra height when the message wraps past the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;

namespace mivarex
{
    public class FormMessageTemplate : TgrFormDialogTemplate
    {
        #region Persisted Fields

        /// <summary>
        /// Raw path behind ImagePath; the property setter also redraws the image.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string imagePath;

        #endregion

        #region Sub_Controls

        private IContainer components;
        protected TgrButton btnOk;
        protected TgrLabel lblMessage;
        protected TgrLabel lblTitle;
        protected TgrPanel pnlBody;
        protected TgrPanel pnlContainer;
        protected TgrPanel pnlFooter;
        protected TgrPanel pnlHeader;
        protected TgrPanel pnlImage;
        protected TgrPanel pnlImageContainer;

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterless form for the designer; it leaves Resizer unset and keeps the designer
        /// texts.
        /// </summary>
        public FormMessageTemplate()
        {
            InitializeComponent();
            SetDefaultAppearance();

            KeyPress += FormMessageTemplate_KeyPress;
            btnOk.Click += btnOk_Click;
        }

        public FormMessageTemplate(Resizer resizer, string title, string message, string buttonText, string imagePath)
        {
            InitializeComponent();

            Resizer = resizer;
            // Set before SetDefaultAppearance, whose sizing grows the form to fit the message.
            Message = message;
            SetDefaultAppearance();

            Title = title;
            ButtonText = buttonText;
            // Assigned after SetDefaultAppearance, so SetImage draws at the image panel's size as
            // it stands then.
            ImagePath = imagePath;

            KeyPress += FormMessageTemplate_KeyPress;
            btnOk.Click += btnOk_Click;
        }

        #endregion

        #region Public properties

        [BrowsableAttribute(true)]
        [DefaultValue("")]
        public string ButtonText
        {
            get { return btnOk.Text; }
            set { btnOk.Text = value; }
        }

        [DefaultValue("")]
        [BrowsableAttribute(true)]
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                SetImage();
            }
        }

        [DefaultValue("")]
        [BrowsableAttribute(true)]
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        [DefaultValue("")]
        [BrowsableAttribute(true)]
        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        #endregion

        #region Appearance Configurations

        /// <summary>
        /// Sealed so subclasses cannot change how the dialog is styled; it clears the window icon
        /// after the base styling.
        /// </summary>
        protected sealed override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();

            Icon = null;
        }

        #endregion

        #region Component Events

        private void btnOk_Click(object sender, EventArgs e)
        {
            DoClose(DialogResult.OK);
        }

        private void FormMessageTemplate_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape, so pressing it closes with Cancel rather than OK.
            if (e.KeyChar == 27)
            {
                DoClose(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Only grows the form. For example, a label 131 high with text measuring 171 overflows by
        /// 40, which is padded by 10% to 44, so Height increases by 44. Text that fits leaves the
        /// form unchanged.
        /// </summary>
        private void ResizeByText()
        {
            using (Graphics g = CreateGraphics())
            {
                // Measuring at the label's width wraps the text as the label would, so only the
                // height varies.
                var size = g.MeasureString(Message, lblMessage.Font, lblMessage.Width);

                if (size.Height > lblMessage.Height)
                {
                    var newHeight = (size.Height - lblMessage.Height) * 1.1f;

                    Height = (int) Math.Ceiling(Height + newHeight);
                }
            }
        }

        #endregion

        #region Private Methods

        private void SetImage()
        {
            // An empty or missing path returns early and leaves any earlier background image in
            // place.
            if (string.IsNullOrEmpty(ImagePath) || !File.Exists(ImagePath))
            {
                return;
            }

            // The bitmap is already scaled to the panel, so it is shown as is rather than
            // stretched.
            pnlImage.BackgroundImageLayout = ImageLayout.None;
            Bitmap img = new Bitmap(pnlImage.Width, pnlImage.Height);

            try
            {
                using (Graphics g = Graphics.FromImage(img))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Draws the whole file scaled into the panel's current width and height,
                    // ignoring the aspect ratio.
                    g.DrawImage(Image.FromFile(ImagePath), 0, 0, pnlImage.Width, pnlImage.Height);
                }
            }
            finally
            {
                // Runs even if loading the file throws, so the panel then gets the blank bitmap.
                pnlImage.BackgroundImage = img;
                pnlImage.Refresh();
            }
        }

        #endregion

        #region Public Methods

        public override void SetFormSize()
        {
            base.SetFormSize();

            // Runs after the base sizing, so the text growth is added on top of it.
            ResizeByText();
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Body is added before footer and header so the docked bars are laid out first and the
        /// filled body takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            pnlHeader = new TgrPanel();
            lblTitle = new TgrLabel();
            pnlFooter = new TgrPanel();
            btnOk = new TgrButton();
            pnlBody = new TgrPanel();
            pnlContainer = new TgrPanel();
            lblMessage = new TgrLabel();
            pnlImageContainer = new TgrPanel();
            pnlImage = new TgrPanel();
            pnlHeader.SuspendLayout();
            pnlFooter.SuspendLayout();
            pnlBody.SuspendLayout();
            pnlContainer.SuspendLayout();
            pnlImageContainer.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.BorderColor = Color.White;
            pnlHeader.BorderStyle = BorderType.None;
            pnlHeader.ChildControlsResizable = true;
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.DimensionType = DimensionType.Proportional;
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.LocationType = LocationType.Proportional;
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(386, 35);
            pnlHeader.TabIndex = 0;
            // 
            // lblTitle
            // 
            lblTitle.AutoEllipsis = true;
            lblTitle.BackColor = Color.FromArgb(51, 51, 51);
            lblTitle.BorderStyle = BorderType.None;
            lblTitle.CharacterCasing = CharacterCasingEx.Normal;
            lblTitle.DimensionType = DimensionType.Proportional;
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Font = new Font("Verdana", 14F, FontStyle.Bold, GraphicsUnit.Point,
                ((byte) (0)));
            lblTitle.ForeColor = Color.White;
            lblTitle.Location = new Point(0, 0);
            lblTitle.LocationType = LocationType.Proportional;
            lblTitle.Margin = new Padding(3, 0, 3, 0);
            lblTitle.Name = "lblTitle";
            lblTitle.Padding = new Padding(5);
            lblTitle.Size = new Size(386, 35);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "Title";
            // 
            // pnlFooter
            // 
            pnlFooter.BackColor = Color.FromArgb(51, 51, 51);
            pnlFooter.BorderColor = Color.White;
            pnlFooter.BorderStyle = BorderType.None;
            pnlFooter.ChildControlsResizable = true;
            pnlFooter.Controls.Add(btnOk);
            pnlFooter.DimensionType = DimensionType.Proportional;
            pnlFooter.Dock = DockStyle.Bottom;
            pnlFooter.Location = new Point(0, 166);
            pnlFooter.LocationType = LocationType.Proportional;
            pnlFooter.Name = "pnlFooter";
            pnlFooter.Size = new Size(386, 40);
            pnlFooter.TabIndex = 0;
            // 
            // btnOk
            // 
            btnOk.AutoEllipsis = true;
            btnOk.BackColor = Color.FromArgb(51, 51, 51);
            btnOk.BackColorDefault = Color.FromArgb(51, 51, 51);
            btnOk.BackColorSelected = Color.FromArgb(250, 198, 28);
            btnOk.BorderColor = Color.White;
            btnOk.BorderStyle = BorderType.Left;
            btnOk.CharacterCasing = CharacterCasingEx.ToCamel;
            btnOk.ConcatDirection = ConcatDirection.Vertical;
            btnOk.ConcatLabel = "";
            btnOk.ConcatNum = 0;
            btnOk.ConcatOrder = 0;
            btnOk.Cursor = Cursors.Hand;
            btnOk.Dock = DockStyle.Right;
            btnOk.FlatAppearance.BorderColor = Color.White;
            btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            btnOk.FlatStyle = FlatStyle.Flat;
            btnOk.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            btnOk.ForceTextToCenter = false;
            btnOk.ForeColor = Color.White;
            btnOk.ForeColorDefault = Color.FromArgb(255, 255, 255);
            btnOk.ForeColorSelected = Color.FromArgb(51, 51, 51);
            btnOk.ImageAlign = ContentAlignment.TopLeft;
            btnOk.ImageMargin = 4;
            btnOk.ImageOver_A = "";
            btnOk.ImageSrc_A = "";
            btnOk.ImageSrc_D = "";
            btnOk.KeepForecolor = false;
            btnOk.Location = new Point(236, 0);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(150, 40);
            btnOk.TabIndex = 0;
            btnOk.Text = "Ok";
            btnOk.TextAlign = ContentAlignment.MiddleLeft;
            btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnOk.UseVisualStyleBackColor = false;
            btnOk.VerticalAlignment = StringAlignment.Center;
            // 
            // pnlBody
            // 
            pnlBody.BorderColor = Color.White;
            pnlBody.BorderStyle = BorderType.None;
            pnlBody.ChildControlsResizable = true;
            pnlBody.Controls.Add(pnlContainer);
            pnlBody.Controls.Add(pnlImageContainer);
            pnlBody.DimensionType = DimensionType.Proportional;
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.Location = new Point(0, 35);
            pnlBody.LocationType = LocationType.Proportional;
            pnlBody.Name = "pnlBody";
            pnlBody.Size = new Size(386, 131);
            pnlBody.TabIndex = 2;
            // 
            // pnlContainer
            // 
            pnlContainer.BorderColor = Color.White;
            pnlContainer.BorderStyle = BorderType.None;
            pnlContainer.ChildControlsResizable = true;
            pnlContainer.Controls.Add(lblMessage);
            pnlContainer.DimensionType = DimensionType.Proportional;
            pnlContainer.Dock = DockStyle.Fill;
            pnlContainer.Location = new Point(76, 0);
            pnlContainer.LocationType = LocationType.Proportional;
            pnlContainer.Name = "pnlContainer";
            pnlContainer.Size = new Size(310, 131);
            pnlContainer.TabIndex = 1;
            // 
            // lblMessage
            // 
            lblMessage.AutoEllipsis = true;
            lblMessage.BorderStyle = BorderType.None;
            lblMessage.CharacterCasing = CharacterCasingEx.Normal;
            lblMessage.DimensionType = DimensionType.Proportional;
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point,
                ((byte) (0)));
            lblMessage.ForeColor = Color.FromArgb(51, 51, 51);
            lblMessage.Location = new Point(0, 0);
            lblMessage.LocationType = LocationType.Proportional;
            lblMessage.Margin = new Padding(3, 0, 3, 0);
            lblMessage.Name = "lblMessage";
            lblMessage.Padding = new Padding(3, 10, 3, 10);
            lblMessage.Size = new Size(310, 131);
            lblMessage.TabIndex = 0;
            lblMessage.Text = "Message";
            // 
            // pnlImageContainer
            // 
            pnlImageContainer.BorderColor = Color.White;
            pnlImageContainer.BorderStyle = BorderType.None;
            pnlImageContainer.ChildControlsResizable = true;
            pnlImageContainer.Controls.Add(pnlImage);
            pnlImageContainer.DimensionType = DimensionType.Proportional;
            pnlImageContainer.Dock = DockStyle.Left;
            pnlImageContainer.Location = new Point(0, 0);
            pnlImageContainer.LocationType = LocationType.Proportional;
            pnlImageContainer.Name = "pnlImageContainer";
            pnlImageContainer.Padding = new Padding(6, 5, 6, 0);
            pnlImageContainer.Size = new Size(76, 131);
            pnlImageContainer.TabIndex = 0;
            // 
            // pnlImage
            // 
            pnlImage.BackgroundImageLayout = ImageLayout.Stretch;
            pnlImage.BorderColor = Color.White;
            pnlImage.BorderStyle = BorderType.None;
            pnlImage.ChildControlsResizable = true;
            pnlImage.DimensionType = DimensionType.Proportional;
            pnlImage.Dock = DockStyle.Top;
            pnlImage.Location = new Point(6, 5);
            pnlImage.LocationType = LocationType.Proportional;
            pnlImage.Name = "pnlImage";
            pnlImage.Size = new Size(64, 64);
            pnlImage.TabIndex = 0;
            // 
            // FormMessageTemplate
            // 
            ClientSize = new Size(386, 206);
            Controls.Add(pnlBody);
            Controls.Add(pnlFooter);
            Controls.Add(pnlHeader);
            Name = "FormMessageTemplate";
            pnlHeader.ResumeLayout(false);
            pnlFooter.ResumeLayout(false);
            pnlBody.ResumeLayout(false);
            pnlContainer.ResumeLayout(false);
            pnlImageContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
