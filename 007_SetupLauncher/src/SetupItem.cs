/*
 * Shows one setup entry as a row with a status icon, a name label, a divider line and a launch
 * button that starts hidden. The caller fills in program data through the setter methods, then
 * sets Installed, which swaps the icon between the images stored under the "enable" and "disable"
 * keys. EnableState and DisableState replace those images. Clicking the button raises
 * avviaApplicazione with the stored path, parameters, caption, extraction flag and split mode.
 * Colors come from Theme when the control is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SetupLauncher
{
    public class SetupItem : UserControl
    {
        /// <summary>
        /// The control passes itself both as sender and as currentBtn.
        /// </summary>
        public delegate void Delegate_AvviaApplicazione(object sender, String prgName, String prgParam, String stato, SetupItem currentBtn, string prgCaption, bool isCommonExtraction, string prgSplitMode);

        /// <summary>
        /// Raised only from the button click, and only when a handler is attached.
        /// </summary>
        public event Delegate_AvviaApplicazione avviaApplicazione;

        private Label label_name;
        private PictureBox pictureBox1;
        private Panel pnlBorder;
        private IContainer components;
        private ImageList imageList1;
        private Button buttonAvvia;

        /// <summary>
        /// The icon is not set until Installed is assigned, because the constructor never calls
        /// installedChange.
        /// </summary>
        private bool installed = false;
        private bool commonExtr = false;
        /// <summary>
        /// Filled by the set methods; prgPath, prgParam, prgCaption and prgSplitMode are the ones
        /// sent with the launch event.
        /// </summary>
        private String prgPath;
        private String prgSource;
        private String prgParam;
        private String prgStato;
        private String prgCounter;
        private String prgRequired;
        private String prgNdvd;
        private String prgCaption;
        private String prgSplitMode;
        /// <summary>
        /// Btn_Start becomes the button caption; the theme colors applied last replace the
        /// transparent back color set just before.
        /// </summary>
        public SetupItem(string Btn_Start)
        {
            InitializeComponent();
            Application.EnableVisualStyles();

            // The style must be on before the transparent BackColor is assigned, since a control
            // without it rejects Color.Transparent.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            this.buttonAvvia.Text = Btn_Start;
            setGraphicSetupItem();
        }

        private void setGraphicSetupItem()
        {
            this.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_BKG);
            this.pnlBorder.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_BORDER_BKG);
            this.label_name.BackColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_LBL_BKG);
            this.label_name.ForeColor = Theme.Instance().GetColor(Theme.LIST_COLOR.ITEM_LBL_FORE);
        }

        /// <summary>
        /// Disposing components also frees imageList1, which was created inside that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();

            }
            base.Dispose(disposing);
        }

        public bool Installed
        {
            get { return installed; }
            // The icon is refreshed on every assignment, even when the value does not change.
            set
            {
                installed = value;
                installedChange();
            }
        }
        
        public bool IsCommonExtraction
        {
            get { return commonExtr; }
            set { commonExtr = value; }
        }

        [Category("IDC4")]
        public Image manualButtonImage
        {
            get { return buttonAvvia.BackgroundImage; }
            set
            {
                buttonAvvia.BackgroundImage = value;
                buttonAvvia.BackgroundImageLayout = ImageLayout.Zoom;
            }

        }

        [Category("IDC4")]
        public Image EnableState
        {
            // Removing the old key first keeps "enable" unique. The current icon changes only on
            // the next Installed assignment.
            set
            {
                imageList1.Images.RemoveByKey("enable");
                imageList1.Images.Add("enable", value);
            }
        }

        [Category("IDC4")]
        public Image DisableState
        {
            set
            {
                imageList1.Images.RemoveByKey("disable");
                imageList1.Images.Add("disable", value);
            }
        }

        /// <summary>
        /// Backs the status icon, scaled with Zoom to fit the 28x28 box.
        /// </summary>
        public Image ctrlImage
        {
            get { return this.pictureBox1.BackgroundImage; }
            set
            {
                this.pictureBox1.BackgroundImage = value;
                this.pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            }
        }

        public bool visibleImage
        {
            get { return this.pictureBox1.Visible; }
            set
            {
                this.pictureBox1.Visible = value;
            }
        }

        /// <summary>
        /// Reads and writes the same label as setText.
        /// </summary>
        public string text
        {
            get { return this.label_name.Text; }
            set { this.label_name.Text = value; }
        }

        public void setText(string text)
        {
            this.label_name.Text = text;
        }

        /// <summary>
        /// The image is picked by its key, as EnableState and DisableState store it.
        /// </summary>
        private void installedChange()
        {
            // The ImageList key indexer returns null for a missing key, which clears the icon
            // instead of throwing.
            if (installed)
                ctrlImage = imageList1.Images["enable"];
            else
                ctrlImage = imageList1.Images["disable"];
        }

        public void setPrgPath(String prgPath)
        {
            this.prgPath = prgPath;
        }

        public void setPrgSource(String prgSource)
        {
            this.prgSource = prgSource;
        }

        public void setPrgParam(String prgParam)
        {
            this.prgParam = prgParam;
        }

        public void setPrgStato(String prgStato)
        {
            this.prgStato = prgStato;
        }

        public void setPrgCounter(String prgCounter)
        {
            this.prgCounter = prgCounter;
        }

        public void setPrgRequired(String prgRequired)
        {
            this.prgRequired = prgRequired;
        }

        public void setPrgNdvd(String prgNdvd)
        {
            this.prgNdvd = prgNdvd;
        }

        public void setPrgCaption(String prgCaption)
        {
            this.prgCaption = prgCaption;
        }

        public void setSplitMode(String prgSplitMode)
        {
            this.prgSplitMode = prgSplitMode;
        }

        public String GetSplitMode()
        {
            return prgSplitMode;
        }

        public String getPrgCaption()
        {
            return prgCaption;
        }

        public String getPrgNdvd()
        {
            return prgNdvd;
        }

        public void setLabelNameColor(Color c)
        {
            label_name.ForeColor = c;
        }

        /// <summary>
        /// The button starts hidden, so a caller must pass true here before the user can launch
        /// anything.
        /// </summary>
        public void setBtnVisible(bool visible)
        {
            buttonAvvia.Visible = visible;
        }

        public void setBtnEnable(bool enable)
        {
            buttonAvvia.Enabled = enable;
        }

        /// <summary>
        /// Designer layout: the image list is loaded from the resource stream and its two images
        /// are named "disable" (index 0) and "enable" (index 1), which installedChange later looks
        /// up.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SetupItem));
            this.label_name = new Label();
            this.pictureBox1 = new PictureBox();
            this.pnlBorder = new Panel();
            this.imageList1 = new ImageList(this.components);
            this.buttonAvvia = new Button();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label_name.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_name.Location = new Point(41, 14);
            this.label_name.Name = "label_name";
            this.label_name.Size = new Size(503, 14);
            this.label_name.TabIndex = 0;
            this.label_name.Text = "Application Name";
            this.label_name.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Location = new Point(3, 1);
            this.pictureBox1.Margin = new Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(28, 28);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // pnlBorder
            // 
            this.pnlBorder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlBorder.BackColor = Color.FromArgb(51, 51, 51);
            this.pnlBorder.Location = new Point(4, 30);
            this.pnlBorder.Name = "pnlBorder";
            this.pnlBorder.Size = new Size(577, 1);
            this.pnlBorder.TabIndex = 2;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "disable");
            this.imageList1.Images.SetKeyName(1, "enable");
            // 
            // buttonAvvia
            // 
            this.buttonAvvia.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonAvvia.BackColor = Color.Transparent;
            this.buttonAvvia.BackgroundImage = ((Image)(resources.GetObject("buttonAvvia.BackgroundImage")));
            this.buttonAvvia.BackgroundImageLayout = ImageLayout.Zoom;
            this.buttonAvvia.Cursor = Cursors.Hand;
            this.buttonAvvia.FlatAppearance.BorderSize = 0;
            this.buttonAvvia.FlatStyle = FlatStyle.Flat;
            this.buttonAvvia.Location = new Point(553, 1);
            this.buttonAvvia.Margin = new Padding(0);
            this.buttonAvvia.Name = "buttonAvvia";
            this.buttonAvvia.Size = new Size(28, 28);
            this.buttonAvvia.TabIndex = 4;
            this.buttonAvvia.UseVisualStyleBackColor = false;
            this.buttonAvvia.Visible = false;
            this.buttonAvvia.Click += new EventHandler(this.button1_Click);
            // 
            // SetupItem
            // 
            this.Controls.Add(this.buttonAvvia);
            this.Controls.Add(this.pnlBorder);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_name);
            this.Margin = new Padding(3, 0, 3, 0);
            this.Name = "SetupItem";
            this.Size = new Size(585, 32);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The stato argument is always the literal "1", not prgStato.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (avviaApplicazione != null)
            {
                avviaApplicazione(this, prgPath, prgParam, "1", this, prgCaption, commonExtr, prgSplitMode);
            }
        }
    }
}
