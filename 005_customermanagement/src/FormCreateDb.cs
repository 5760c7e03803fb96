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
    /// Dialog that asks for the file of a new database and whether it becomes the one in use.
    /// Callers read SelectedDbFile and SetAsDbInUse after it closes with DialogResult.OK;
    /// OkButtonClick is raised before it closes.
    /// </summary>
    public class FormCreateDb : TgrFormDialogTemplate
    {
        private IContainer components = null;
        private TgrButton btnBrowse;
        private TgrButton btnCancel;
        private TgrButton btnOk;
        private TgrCheckBox chkSetAsDbInUse;
        private TgrLabel lblDestFile;
        private TgrLabel lblTitle;
        private TgrPanel pnlBody;
        private TgrPanel pnlBottomCB;
        private TgrPanel pnlContent;
        private TgrPanel pnlDestItems;
        private TgrPanel pnlFooter;
        private TgrPanel pnlHeader;
        private TextBox txbFilePath;

        public event EventHandler OkButtonClick;

        public FormCreateDb() : base(GlobalTgresize4.Instance.Resizer)
        {
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
            base.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetDefaultAppearance();
            this.LoadLangResources();
            this.KeyPress += new KeyPressEventHandler(this.FormCreateDb_KeyPress);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
        }

        public FileInfo SelectedDbFile { get; private set; }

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
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CustomerManagement database file (*.db3)|*.db3";
                dialog.FilterIndex = 1;
                dialog.OverwritePrompt = true;
                this.txbFilePath.Text = dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DoClose(DialogResult.Cancel);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txbFilePath.Text.Trim()))
            {
                using (FormMessage message = new FormMessage(GlobalResHandler.GetString("IDS_SETTINGS_CREATE_NEW_DB"), string.Format("{0}\r\n{1}", GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED"), GlobalResHandler.GetString("IDS_DO_SELECTION")), MessageType.Warning))
                {
                    message.ShowDialog(this);
                    this.SelectedDbFile = null;
                }
            }
            else
            {
                this.RaiseOkButtonClick();
                this.SelectedDbFile = new FileInfo(this.txbFilePath.Text.Trim());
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

        private void FormCreateDb_KeyPress(object sender, KeyPressEventArgs e)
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
            this.pnlDestItems = new TgrPanel();
            this.btnBrowse = new TgrButton();
            this.txbFilePath = new TextBox();
            this.lblDestFile = new TgrLabel();
            this.pnlBottomCB = new TgrPanel();
            this.chkSetAsDbInUse = new TgrCheckBox();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlDestItems.SuspendLayout();
            this.pnlBottomCB.SuspendLayout();
            base.SuspendLayout();
            DialogLayout.Header(this.pnlHeader, this.lblTitle);
            DialogLayout.Footer(this.pnlFooter, this.btnOk, this.btnCancel);
            DialogLayout.Row(this.pnlDestItems, this.txbFilePath, this.btnBrowse);
            DialogLayout.Label(this.lblDestFile);
            DialogLayout.CheckBox(this.pnlBottomCB, this.chkSetAsDbInUse);
            this.pnlHeader.Name = "pnlHeader";
            this.lblTitle.Name = "lblTitle";
            this.pnlFooter.Name = "pnlFooter";
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 3;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            this.pnlDestItems.Name = "pnlDestItems";
            this.txbFilePath.Name = "txbFilePath";
            this.txbFilePath.TabIndex = 0;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.TabIndex = 1;
            this.lblDestFile.Name = "lblDestFile";
            this.pnlBottomCB.Name = "pnlBottomCB";
            this.chkSetAsDbInUse.Name = "chkSetAsDbInUse";
            this.chkSetAsDbInUse.TabIndex = 2;
            this.pnlBody.BorderStyle = BorderType.None;
            this.pnlBody.Controls.Add(this.pnlContent);
            this.pnlBody.Controls.Add(this.pnlBottomCB);
            this.pnlBody.DimensionType = DimensionType.Height;
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.LocationType = LocationType.Y;
            this.pnlBody.Name = "pnlBody";
            this.pnlContent.BorderStyle = BorderType.None;
            this.pnlContent.Controls.Add(this.pnlDestItems);
            this.pnlContent.Controls.Add(this.lblDestFile);
            this.pnlContent.DimensionType = DimensionType.Height;
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.LocationType = LocationType.Y;
            this.pnlContent.Name = "pnlContent";
            base.ClientSize = new Size(0x182, 0xae);
            base.Controls.Add(this.pnlBody);
            base.Controls.Add(this.pnlFooter);
            base.Controls.Add(this.pnlHeader);
            base.Name = "FormCreateDb";
            this.pnlHeader.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlDestItems.ResumeLayout(false);
            this.pnlDestItems.PerformLayout();
            this.pnlBottomCB.ResumeLayout(false);
            this.pnlBottomCB.PerformLayout();
            base.ResumeLayout(false);
        }

        private void LoadLangResources()
        {
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_SETTINGS_CREATE_NEW_DB");
            this.lblDestFile.Text = GlobalResHandler.GetString("IDS_DESTINATION_FILE");
            this.btnOk.Text = GlobalResHandler.GetString("IDS_OK");
            this.btnCancel.Text = GlobalResHandler.GetString("IDS_CANCEL");
            this.btnBrowse.Text = GlobalResHandler.GetString("IDS_BROWSE");
            this.chkSetAsDbInUse.Text = GlobalResHandler.GetString("IDS_SET_DB_AS_DEFAULT");
        }

        private void RaiseOkButtonClick()
        {
            if (this.OkButtonClick != null)
            {
                this.OkButtonClick(this, EventArgs.Empty);
            }
        }
    }
}
