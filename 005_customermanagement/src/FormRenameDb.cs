namespace customermanagement
{
    using pelvozo;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using mivarex;

    /// <summary>
    /// Dialog that asks for a database file, its new name and whether the renamed file becomes
    /// the one in use. Callers read SelectedDbFile, NewDbFileName and SetAsDbInUse after it closes
    /// with DialogResult.OK.
    /// </summary>
    public class FormRenameDb : TgrFormDialogTemplate
    {
        private IContainer components = null;
        private TgrButton btnBrowse;
        private TgrButton btnCancel;
        private TgrButton btnOk;
        private TgrCheckBox chkSetAsDbInUse;
        private TgrLabel lblNewFileName;
        private TgrLabel lblSrcFile;
        private TgrLabel lblTitle;
        private TgrPanel pnlBody;
        private TgrPanel pnlBottomCB;
        private TgrPanel pnlContent;
        private TgrPanel pnlNewNameItems;
        private TgrPanel pnlFooter;
        private TgrPanel pnlHeader;
        private TgrPanel pnlSrcItems;
        private TextBox txbFilePath;
        private TextBox txbNewFileName;

        public FormRenameDb() : base(GlobalTgresize4.Instance.Resizer)
        {
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
            base.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetDefaultAppearance();
            this.LoadLangResources();
            this.KeyPress += new KeyPressEventHandler(this.FormRenameDb_KeyPress);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
        }

        public FileInfo SelectedDbFile { get; private set; }

        public string NewDbFileName { get; private set; }

        /// <summary>
        /// This reads the checkbox directly, so the value can change until the form is disposed.
        /// </summary>
        public bool SetAsDbInUse
        {
            get
            {
                return this.chkSetAsDbInUse.Checked;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "CustomerManagement database file (*.db3)|*.db3";
                dialog.FilterIndex = 1;
                this.txbFilePath.Text = dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DoClose(DialogResult.Cancel);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txbFilePath.Text.Trim()) || string.IsNullOrEmpty(this.txbNewFileName.Text.Trim()))
            {
                using (FormMessage message = new FormMessage(GlobalResHandler.GetString("IDS_SETTINGS_RENAME_DB"), string.Format("{0}\r\n{1}", GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED"), GlobalResHandler.GetString("IDS_DO_SELECTION")), MessageType.Warning))
                {
                    message.ShowDialog(this);
                    this.SelectedDbFile = null;
                    this.NewDbFileName = null;
                }
            }
            else
            {
                this.SelectedDbFile = new FileInfo(this.txbFilePath.Text.Trim());
                this.NewDbFileName = this.txbNewFileName.Text.Trim();
                base.DoClose(DialogResult.OK);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FormRenameDb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape closes the form the same way as Cancel.
            if (e.KeyChar == '\x001b')
            {
                base.DoClose(DialogResult.Cancel);
            }
        }

        private void InitializeComponent()
        {
            this.pnlHeader = new TgrPanel();
            this.lblTitle = new TgrLabel();
            this.pnlFooter = new TgrPanel();
            this.btnOk = new TgrButton();
            this.btnCancel = new TgrButton();
            this.pnlBody = new TgrPanel();
            this.pnlContent = new TgrPanel();
            this.pnlNewNameItems = new TgrPanel();
            this.txbNewFileName = new TextBox();
            this.lblNewFileName = new TgrLabel();
            this.pnlSrcItems = new TgrPanel();
            this.btnBrowse = new TgrButton();
            this.txbFilePath = new TextBox();
            this.lblSrcFile = new TgrLabel();
            this.pnlBottomCB = new TgrPanel();
            this.chkSetAsDbInUse = new TgrCheckBox();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlNewNameItems.SuspendLayout();
            this.pnlSrcItems.SuspendLayout();
            this.pnlBottomCB.SuspendLayout();
            base.SuspendLayout();
            DialogLayout.Header(this.pnlHeader, this.lblTitle);
            DialogLayout.Footer(this.pnlFooter, this.btnOk, this.btnCancel);
            DialogLayout.Row(this.pnlSrcItems, this.txbFilePath, this.btnBrowse);
            DialogLayout.Row(this.pnlNewNameItems, this.txbNewFileName, null);
            DialogLayout.Label(this.lblSrcFile);
            DialogLayout.Label(this.lblNewFileName);
            DialogLayout.CheckBox(this.pnlBottomCB, this.chkSetAsDbInUse);
            this.pnlHeader.Name = "pnlHeader";
            this.lblTitle.Name = "lblTitle";
            this.pnlFooter.Name = "pnlFooter";
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 4;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 5;
            this.pnlSrcItems.Name = "pnlSrcItems";
            this.txbFilePath.Name = "txbFilePath";
            this.txbFilePath.TabIndex = 0;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 1;
            this.lblSrcFile.Name = "lblSrcFile";
            this.pnlNewNameItems.Name = "pnlNewNameItems";
            this.txbNewFileName.Name = "txbNewFileName";
            this.txbNewFileName.TabIndex = 2;
            this.lblNewFileName.Name = "lblNewFileName";
            this.pnlBottomCB.Name = "pnlBottomCB";
            this.chkSetAsDbInUse.Name = "chkSetAsDbInUse";
            this.chkSetAsDbInUse.TabIndex = 3;
            this.pnlBody.BorderStyle = BorderType.None;
            this.pnlBody.Controls.Add(this.pnlContent);
            this.pnlBody.Controls.Add(this.pnlBottomCB);
            this.pnlBody.DimensionType = DimensionType.Height;
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.LocationType = LocationType.Y;
            this.pnlBody.Name = "pnlBody";
            this.pnlContent.BorderStyle = BorderType.None;
            this.pnlContent.Controls.Add(this.pnlNewNameItems);
            this.pnlContent.Controls.Add(this.lblNewFileName);
            this.pnlContent.Controls.Add(this.pnlSrcItems);
            this.pnlContent.Controls.Add(this.lblSrcFile);
            this.pnlContent.DimensionType = DimensionType.Height;
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.LocationType = LocationType.Y;
            this.pnlContent.Name = "pnlContent";
            base.ClientSize = new Size(0x182, 0xce);
            base.Controls.Add(this.pnlBody);
            base.Controls.Add(this.pnlFooter);
            base.Controls.Add(this.pnlHeader);
            base.Name = "FormRenameDb";
            this.pnlHeader.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlNewNameItems.ResumeLayout(false);
            this.pnlNewNameItems.PerformLayout();
            this.pnlSrcItems.ResumeLayout(false);
            this.pnlSrcItems.PerformLayout();
            this.pnlBottomCB.ResumeLayout(false);
            this.pnlBottomCB.PerformLayout();
            base.ResumeLayout(false);
        }

        private void LoadLangResources()
        {
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_SETTINGS_RENAME_DB");
            this.lblSrcFile.Text = GlobalResHandler.GetString("IDS_SOURCE_FILE");
            this.lblNewFileName.Text = GlobalResHandler.GetString("IDS_DESTINATION_FILE");
            this.btnOk.Text = GlobalResHandler.GetString("IDS_OK");
            this.btnCancel.Text = GlobalResHandler.GetString("IDS_CANCEL");
            this.btnBrowse.Text = GlobalResHandler.GetString("IDS_BROWSE");
            this.chkSetAsDbInUse.Text = GlobalResHandler.GetString("IDS_SET_DB_AS_DEFAULT");
        }
    }
}
