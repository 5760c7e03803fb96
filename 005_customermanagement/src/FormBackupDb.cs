/*
 * A dialog that asks for a source database file and a destination path for its backup, then hands
 * both back as FileInfo properties along with a checkbox flag. The browse buttons fill the two
 * text boxes from open and save file dialogs. OK checks that both boxes hold text, replaces the
 * destination with an empty file, raises OkButtonClick, stores the paths and closes with
 * DialogResult.OK. Cancel or Escape closes with DialogResult.Cancel without setting the paths.
 * Callers read SelectedDbFile, SelectedBackupDbFile and SetAsDbInUse after the dialog closes.
 */
namespace customermanagement
{
    using pelvozo;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using mivarex;

    public class FormBackupDb : TgrFormDialogTemplate
    {
        private IContainer components = null;
        private TgrButton btnBrowse2;
        private TgrButton btnBrowseBackup;
        private TgrButton btnCancel;
        private TgrButton btnOk;
        private TgrCheckBox chkSetAsDbInUse2;
        private TgrLabel lblDestFile;
        private TgrLabel lblSrcFile;
        private TgrLabel lblTitle;
        private TgrPanel pnlBody;
        private TgrPanel pnlBottomCB;
        private TgrPanel pnlContent;
        private TgrPanel pnlDestItems;
        private TgrPanel pnlFooter;
        private TgrPanel pnlHeader;
        private TgrPanel pnlSrcItems;
        private TgrCustomTextBox txbBackupFilePath;
        private TgrCustomTextBox txbFilePath2;

        public event EventHandler OkButtonClick;

        /// <summary>
        /// InitializeComponent must run first, because the RTL flag, the default appearance and the
        /// translated captions set later all act on the controls it creates.
        /// </summary>
        public FormBackupDb() : base(GlobalTgresize4.Instance.Resizer)
        {
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
            base.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetDefaultAppearance();
            this.LoadLangResources();
            this.KeyPress += new KeyPressEventHandler(this.FormBackupDb_KeyPress);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnBrowse2.Click += new EventHandler(this.btnBrowse_Click);
            this.btnBrowseBackup.Click += new EventHandler(this.btnBrowseBackup_Click);
        }

        /// <summary>
        /// Cancelling the open dialog clears the source box, so any earlier choice is lost rather
        /// than kept.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "CustomerManagement database file (*.db3)|*.db3";
                dialog.FilterIndex = 1;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.txbFilePath2.Text = dialog.FileName;
                }
                else
                {
                    this.txbFilePath2.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// OverwritePrompt makes the save dialog ask before an existing file is chosen. Cancelling
        /// clears the destination box, just as the source browse does.
        /// </summary>
        private void btnBrowseBackup_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CustomerManagement database file (*.db3)|*.db3";
                dialog.FilterIndex = 1;
                dialog.OverwritePrompt = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.txbBackupFilePath.Text = dialog.FileName;
                }
                else
                {
                    this.txbBackupFilePath.Text = string.Empty;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DoClose(DialogResult.Cancel);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Both paths are trimmed, so a box holding only spaces counts as empty and leads to
            // the warning. In that case the dialog stays open and both path properties are reset
            // to null.
            if (string.IsNullOrEmpty(this.txbFilePath2.Text.Trim()) || string.IsNullOrEmpty(this.txbBackupFilePath.Text.Trim()))
            {
                using (FormMessage message = new FormMessage(GlobalResHandler.GetString("IDS_SETTINGS_BACKUP_DB"), string.Format("{0}\r\n{1}", GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED"), GlobalResHandler.GetString("IDS_DO_SELECTION")), MessageType.Warning))
                {
                    message.ShowDialog(this);
                    this.SelectedDbFile = null;
                    this.SelectedBackupDbFile = null;
                }
            }
            else
            {
                // The chosen destination is replaced with an empty file only once OK is pressed.
                string backupPath = this.txbBackupFilePath.Text.Trim();
                // An existing destination is deleted and then recreated with zero length. Close
                // releases the handle returned by File.Create so that later code can open the
                // file. Exceptions from a bad or locked path are not caught here.
                if (File.Exists(backupPath))
                {
                    File.Delete(backupPath);
                }
                File.Create(backupPath).Close();
                // Handlers run before the two path properties are assigned below, so during the
                // event they still hold null or earlier values.
                this.RaiseOkButtonClick();
                // Each FileInfo is built from the trimmed text, so leading and trailing spaces
                // typed in a box are dropped.
                this.SelectedDbFile = new FileInfo(this.txbFilePath2.Text.Trim());
                this.SelectedBackupDbFile = new FileInfo(this.txbBackupFilePath.Text.Trim());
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

        private void FormBackupDb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\x001b' is the Escape character, so Escape acts the same as the Cancel button.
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
            this.btnBrowseBackup = new TgrButton();
            this.txbBackupFilePath = new TgrCustomTextBox();
            this.lblDestFile = new TgrLabel();
            this.pnlSrcItems = new TgrPanel();
            this.btnBrowse2 = new TgrButton();
            this.txbFilePath2 = new TgrCustomTextBox();
            this.lblSrcFile = new TgrLabel();
            this.pnlBottomCB = new TgrPanel();
            this.chkSetAsDbInUse2 = new TgrCheckBox();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlDestItems.SuspendLayout();
            this.pnlSrcItems.SuspendLayout();
            this.pnlBottomCB.SuspendLayout();
            base.SuspendLayout();
            this.pnlHeader.BorderColor = Color.White;
            this.pnlHeader.BorderStyle = BorderType.None;
            this.pnlHeader.ChildControlsResizable = true;
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.DimensionType = DimensionType.Height;
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.LocationType = LocationType.Y;
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(0x182, 0x23);
            this.pnlHeader.TabIndex = 1;
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.lblTitle.BorderStyle = BorderType.None;
            this.lblTitle.CharacterCasing = CharacterCasingEx.Normal;
            this.lblTitle.DimensionType = DimensionType.Height;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("Verdana", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.LocationType = LocationType.Y;
            this.lblTitle.Margin = new Padding(3, 0, 3, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(5);
            this.lblTitle.Size = new Size(0x182, 0x23);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";
            this.pnlFooter.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.pnlFooter.BorderColor = Color.White;
            this.pnlFooter.BorderStyle = BorderType.None;
            this.pnlFooter.ChildControlsResizable = true;
            this.pnlFooter.Controls.Add(this.btnOk);
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.DimensionType = DimensionType.Height;
            this.pnlFooter.Dock = DockStyle.Bottom;
            this.pnlFooter.Location = new Point(0, 0xa6);
            this.pnlFooter.LocationType = LocationType.Y;
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new Size(0x182, 40);
            this.pnlFooter.TabIndex = 2;
            this.btnOk.AutoEllipsis = true;
            this.btnOk.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnOk.BackColorDefault = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnOk.BackColorSelected = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnOk.BorderColor = Color.White;
            this.btnOk.BorderStyle = BorderType.FixedSingle;
            this.btnOk.CharacterCasing = CharacterCasingEx.Upper;
            this.btnOk.ConcatDirection = ConcatDirection.None;
            this.btnOk.ConcatLabel = "";
            this.btnOk.ConcatNum = 0;
            this.btnOk.ConcatOrder = 0;
            this.btnOk.Cursor = Cursors.Hand;
            this.btnOk.Dock = DockStyle.Right;
            this.btnOk.FlatAppearance.BorderColor = Color.White;
            this.btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnOk.ForceTextToCenter = false;
            this.btnOk.ForeColor = Color.White;
            this.btnOk.ForeColorDefault = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnOk.ForeColorSelected = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnOk.ImageAlign = ContentAlignment.TopLeft;
            this.btnOk.ImageMargin = 4;
            this.btnOk.ImageOver_A = "";
            this.btnOk.ImageSrc_A = "";
            this.btnOk.ImageSrc_D = "";
            this.btnOk.KeepForecolor = false;
            this.btnOk.Location = new Point(0x56, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(150, 40);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.TextAlign = ContentAlignment.MiddleLeft;
            this.btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.VerticalAlignment = StringAlignment.Center;
            this.btnCancel.AutoEllipsis = true;
            this.btnCancel.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnCancel.BackColorDefault = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnCancel.BackColorSelected = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnCancel.BorderColor = Color.White;
            this.btnCancel.BorderStyle = BorderType.FixedSingle;
            this.btnCancel.CharacterCasing = CharacterCasingEx.Upper;
            this.btnCancel.ConcatDirection = ConcatDirection.None;
            this.btnCancel.ConcatLabel = "";
            this.btnCancel.ConcatNum = 0;
            this.btnCancel.ConcatOrder = 0;
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.Dock = DockStyle.Right;
            this.btnCancel.FlatAppearance.BorderColor = Color.White;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCancel.ForceTextToCenter = false;
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.ForeColorDefault = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnCancel.ForeColorSelected = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnCancel.ImageMargin = 4;
            this.btnCancel.ImageOver_A = "";
            this.btnCancel.ImageSrc_A = "";
            this.btnCancel.ImageSrc_D = "";
            this.btnCancel.KeepForecolor = false;
            this.btnCancel.Location = new Point(0xec, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(150, 40);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.VerticalAlignment = StringAlignment.Center;
            this.pnlBody.BorderColor = Color.White;
            this.pnlBody.BorderStyle = BorderType.None;
            this.pnlBody.ChildControlsResizable = true;
            this.pnlBody.Controls.Add(this.pnlContent);
            this.pnlBody.Controls.Add(this.pnlBottomCB);
            this.pnlBody.DimensionType = DimensionType.Height;
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Location = new Point(0, 0x23);
            this.pnlBody.LocationType = LocationType.Y;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new Size(0x182, 0x83);
            this.pnlBody.TabIndex = 3;
            this.pnlContent.BorderColor = Color.White;
            this.pnlContent.BorderStyle = BorderType.None;
            this.pnlContent.ChildControlsResizable = true;
            this.pnlContent.Controls.Add(this.pnlDestItems);
            this.pnlContent.Controls.Add(this.lblDestFile);
            this.pnlContent.Controls.Add(this.pnlSrcItems);
            this.pnlContent.Controls.Add(this.lblSrcFile);
            this.pnlContent.DimensionType = DimensionType.Height;
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Location = new Point(0, 0);
            this.pnlContent.LocationType = LocationType.Y;
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(0x182, 0x65);
            this.pnlContent.TabIndex = 1;
            this.pnlDestItems.BorderColor = Color.White;
            this.pnlDestItems.BorderStyle = BorderType.None;
            this.pnlDestItems.ChildControlsResizable = true;
            this.pnlDestItems.Controls.Add(this.btnBrowseBackup);
            this.pnlDestItems.Controls.Add(this.txbBackupFilePath);
            this.pnlDestItems.DimensionType = DimensionType.Height;
            this.pnlDestItems.Dock = DockStyle.Top;
            this.pnlDestItems.Location = new Point(0, 0x40);
            this.pnlDestItems.LocationType = LocationType.Y;
            this.pnlDestItems.Margin = new Padding(0, 0, 0, 0);
            this.pnlDestItems.Name = "pnlDestItems";
            this.pnlDestItems.Size = new Size(0x182, 30);
            this.pnlDestItems.TabIndex = 7;
            this.btnBrowseBackup.AutoEllipsis = true;
            this.btnBrowseBackup.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowseBackup.BackColorDefault = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowseBackup.BackColorSelected = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnBrowseBackup.BorderColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowseBackup.BorderStyle = BorderType.None;
            this.btnBrowseBackup.CharacterCasing = CharacterCasingEx.Normal;
            this.btnBrowseBackup.ConcatDirection = ConcatDirection.None;
            this.btnBrowseBackup.ConcatLabel = "";
            this.btnBrowseBackup.ConcatNum = 0;
            this.btnBrowseBackup.ConcatOrder = 0;
            this.btnBrowseBackup.Cursor = Cursors.Hand;
            this.btnBrowseBackup.FlatAppearance.BorderColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowseBackup.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnBrowseBackup.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnBrowseBackup.FlatStyle = FlatStyle.Flat;
            this.btnBrowseBackup.ForceTextToCenter = false;
            this.btnBrowseBackup.ForeColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnBrowseBackup.ForeColorDefault = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnBrowseBackup.ForeColorSelected = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowseBackup.ImageAlign = ContentAlignment.TopLeft;
            this.btnBrowseBackup.ImageMargin = 4;
            this.btnBrowseBackup.ImageOver_A = "";
            this.btnBrowseBackup.ImageSrc_A = "";
            this.btnBrowseBackup.ImageSrc_D = "";
            this.btnBrowseBackup.KeepForecolor = false;
            this.btnBrowseBackup.Location = new Point(0x137, 0);
            this.btnBrowseBackup.Margin = new Padding(0, 0, 0, 0);
            this.btnBrowseBackup.Name = "btnBrowseBackup";
            this.btnBrowseBackup.Size = new Size(0x4b, 30);
            this.btnBrowseBackup.TabIndex = 5;
            this.btnBrowseBackup.Text = "Browse";
            this.btnBrowseBackup.TextAlign = ContentAlignment.MiddleLeft;
            this.btnBrowseBackup.UseVisualStyleBackColor = false;
            this.btnBrowseBackup.VerticalAlignment = StringAlignment.Center;
            this.txbBackupFilePath.BackColorDisabled = Color.FromArgb(0xd3, 0xd3, 0xd3);
            this.txbBackupFilePath.BackColorEnabledNotFocused = Color.FromArgb(0xff, 0xff, 0xff);
            this.txbBackupFilePath.BorderColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.txbBackupFilePath.CaretIndex = 0;
            this.txbBackupFilePath.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txbBackupFilePath.HorizontalContentAlign = System.Windows.HorizontalAlignment.Center;
            this.txbBackupFilePath.Location = new Point(0, 0);
            this.txbBackupFilePath.Margin = new Padding(0, 0, 0, 0);
            this.txbBackupFilePath.MaxLength = 0;
            this.txbBackupFilePath.Name = "txbBackupFilePath";
            this.txbBackupFilePath.Size = new Size(0x131, 30);
            this.txbBackupFilePath.TabIndex = 4;
            this.txbBackupFilePath.TextHorizontalAlign = System.Windows.TextAlignment.Center;
            this.txbBackupFilePath.VerticalContentAlign = System.Windows.VerticalAlignment.Center;
            this.lblDestFile.AutoEllipsis = true;
            this.lblDestFile.AutoSize = true;
            this.lblDestFile.BorderStyle = BorderType.None;
            this.lblDestFile.CharacterCasing = CharacterCasingEx.Normal;
            this.lblDestFile.DimensionType = DimensionType.Height;
            this.lblDestFile.Dock = DockStyle.Top;
            this.lblDestFile.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblDestFile.Location = new Point(0, 0x2f);
            this.lblDestFile.LocationType = LocationType.Y;
            this.lblDestFile.Margin = new Padding(0);
            this.lblDestFile.Name = "lblDestFile";
            this.lblDestFile.Padding = new Padding(0, 2, 0, 2);
            this.lblDestFile.Size = new Size(0x47, 0x11);
            this.lblDestFile.TabIndex = 6;
            this.lblDestFile.Text = "Destination";
            this.pnlSrcItems.BorderColor = Color.White;
            this.pnlSrcItems.BorderStyle = BorderType.None;
            this.pnlSrcItems.ChildControlsResizable = true;
            this.pnlSrcItems.Controls.Add(this.btnBrowse2);
            this.pnlSrcItems.Controls.Add(this.txbFilePath2);
            this.pnlSrcItems.DimensionType = DimensionType.Height;
            this.pnlSrcItems.Dock = DockStyle.Top;
            this.pnlSrcItems.Location = new Point(0, 0x11);
            this.pnlSrcItems.LocationType = LocationType.Y;
            this.pnlSrcItems.Margin = new Padding(0, 0, 0, 0);
            this.pnlSrcItems.Name = "pnlSrcItems";
            this.pnlSrcItems.Size = new Size(0x182, 30);
            this.pnlSrcItems.TabIndex = 5;
            this.btnBrowse2.AutoEllipsis = true;
            this.btnBrowse2.BackColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowse2.BackColorDefault = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowse2.BackColorSelected = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnBrowse2.BorderColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowse2.BorderStyle = BorderType.None;
            this.btnBrowse2.CharacterCasing = CharacterCasingEx.Normal;
            this.btnBrowse2.ConcatDirection = ConcatDirection.None;
            this.btnBrowse2.ConcatLabel = "";
            this.btnBrowse2.ConcatNum = 0;
            this.btnBrowse2.ConcatOrder = 0;
            this.btnBrowse2.Cursor = Cursors.Hand;
            this.btnBrowse2.FlatAppearance.BorderColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowse2.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnBrowse2.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 0xc6, 0x1c);
            this.btnBrowse2.FlatStyle = FlatStyle.Flat;
            this.btnBrowse2.ForceTextToCenter = false;
            this.btnBrowse2.ForeColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnBrowse2.ForeColorDefault = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnBrowse2.ForeColorSelected = Color.FromArgb(0x33, 0x33, 0x33);
            this.btnBrowse2.ImageAlign = ContentAlignment.TopLeft;
            this.btnBrowse2.ImageMargin = 4;
            this.btnBrowse2.ImageOver_A = "";
            this.btnBrowse2.ImageSrc_A = "";
            this.btnBrowse2.ImageSrc_D = "";
            this.btnBrowse2.KeepForecolor = false;
            this.btnBrowse2.Location = new Point(0x137, 0);
            this.btnBrowse2.Margin = new Padding(0, 0, 0, 0);
            this.btnBrowse2.Name = "btnBrowse2";
            this.btnBrowse2.Size = new Size(0x4b, 30);
            this.btnBrowse2.TabIndex = 3;
            this.btnBrowse2.Text = "Browse";
            this.btnBrowse2.TextAlign = ContentAlignment.MiddleLeft;
            this.btnBrowse2.UseVisualStyleBackColor = false;
            this.btnBrowse2.VerticalAlignment = StringAlignment.Center;
            this.txbFilePath2.BackColorDisabled = Color.FromArgb(0xd3, 0xd3, 0xd3);
            this.txbFilePath2.BackColorEnabledNotFocused = Color.FromArgb(0xff, 0xff, 0xff);
            this.txbFilePath2.BorderColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.txbFilePath2.CaretIndex = 0;
            this.txbFilePath2.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txbFilePath2.HorizontalContentAlign = System.Windows.HorizontalAlignment.Center;
            this.txbFilePath2.Location = new Point(0, 0);
            this.txbFilePath2.Margin = new Padding(0, 0, 0, 0);
            this.txbFilePath2.MaxLength = 0;
            this.txbFilePath2.Name = "txbFilePath2";
            this.txbFilePath2.Size = new Size(0x131, 30);
            this.txbFilePath2.TabIndex = 2;
            this.txbFilePath2.TextHorizontalAlign = System.Windows.TextAlignment.Center;
            this.txbFilePath2.VerticalContentAlign = System.Windows.VerticalAlignment.Center;
            this.lblSrcFile.AutoEllipsis = true;
            this.lblSrcFile.AutoSize = true;
            this.lblSrcFile.BorderStyle = BorderType.None;
            this.lblSrcFile.CharacterCasing = CharacterCasingEx.Normal;
            this.lblSrcFile.DimensionType = DimensionType.Height;
            this.lblSrcFile.Dock = DockStyle.Top;
            this.lblSrcFile.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblSrcFile.Location = new Point(0, 0);
            this.lblSrcFile.LocationType = LocationType.Y;
            this.lblSrcFile.Margin = new Padding(0);
            this.lblSrcFile.Name = "lblSrcFile";
            this.lblSrcFile.Padding = new Padding(0, 2, 0, 2);
            this.lblSrcFile.Size = new Size(0x2f, 0x11);
            this.lblSrcFile.TabIndex = 4;
            this.lblSrcFile.Text = "Source";
            this.pnlBottomCB.BorderColor = Color.White;
            this.pnlBottomCB.BorderStyle = BorderType.None;
            this.pnlBottomCB.ChildControlsResizable = true;
            this.pnlBottomCB.Controls.Add(this.chkSetAsDbInUse2);
            this.pnlBottomCB.DimensionType = DimensionType.Height;
            this.pnlBottomCB.Dock = DockStyle.Bottom;
            this.pnlBottomCB.Location = new Point(0, 0x65);
            this.pnlBottomCB.LocationType = LocationType.Y;
            this.pnlBottomCB.Margin = new Padding(0, 0, 0, 0);
            this.pnlBottomCB.Name = "pnlBottomCB";
            this.pnlBottomCB.Size = new Size(0x182, 30);
            this.pnlBottomCB.TabIndex = 0;
            this.chkSetAsDbInUse2.AutoSize = true;
            this.chkSetAsDbInUse2.BackColor = Color.FromArgb(0xe9, 0xe9, 0xe9);
            this.chkSetAsDbInUse2.BackColorDefault = Color.White;
            this.chkSetAsDbInUse2.BackColorDisabled = Color.White;
            this.chkSetAsDbInUse2.BackColorFocused = Color.White;
            this.chkSetAsDbInUse2.Dock = DockStyle.Fill;
            this.chkSetAsDbInUse2.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkSetAsDbInUse2.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.chkSetAsDbInUse2.ForeColorDefault = Color.FromArgb(0x33, 0x33, 0x33);
            this.chkSetAsDbInUse2.ForeColorDisabled = Color.FromArgb(0x90, 0x90, 0x90);
            this.chkSetAsDbInUse2.ForeColorFocused = Color.FromArgb(0x33, 0x33, 0x33);
            this.chkSetAsDbInUse2.Location = new Point(0, 0);
            this.chkSetAsDbInUse2.Margin = new Padding(0, 0, 0, 0);
            this.chkSetAsDbInUse2.Name = "chkSetAsDbInUse2";
            this.chkSetAsDbInUse2.Padding = new Padding(5, 0, 5, 0);
            this.chkSetAsDbInUse2.Size = new Size(0x182, 30);
            this.chkSetAsDbInUse2.TabIndex = 0;
            this.chkSetAsDbInUse2.Text = "Set as db in use";
            this.chkSetAsDbInUse2.UseVisualStyleBackColor = false;
            base.ClientSize = new Size(0x182, 0xce);
            base.Controls.Add(this.pnlBody);
            base.Controls.Add(this.pnlFooter);
            base.Controls.Add(this.pnlHeader);
            base.Name = "FormBackupDb";
            this.pnlHeader.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlDestItems.ResumeLayout(false);
            this.pnlSrcItems.ResumeLayout(false);
            this.pnlBottomCB.ResumeLayout(false);
            this.pnlBottomCB.PerformLayout();
            base.ResumeLayout(false);
        }

        private void LoadLangResources()
        {
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_SETTINGS_BACKUP_DB");
            this.lblSrcFile.Text = GlobalResHandler.GetString("IDS_SOURCE_FILE");
            this.lblDestFile.Text = GlobalResHandler.GetString("IDS_DESTINATION_FILE");
            this.btnOk.Text = GlobalResHandler.GetString("IDS_OK");
            this.btnCancel.Text = GlobalResHandler.GetString("IDS_CANCEL");
            this.btnBrowse2.Text = GlobalResHandler.GetString("IDS_BROWSE");
            this.btnBrowseBackup.Text = GlobalResHandler.GetString("IDS_BROWSE");
            this.chkSetAsDbInUse2.Text = GlobalResHandler.GetString("IDS_SET_DB_AS_DEFAULT");
        }

        private void RaiseOkButtonClick()
        {
            // With no subscribers the event is null, and nothing is raised.
            if (this.OkButtonClick != null)
            {
                this.OkButtonClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stays null until OK succeeds, and is reset to null when validation fails.
        /// </summary>
        public FileInfo SelectedBackupDbFile { get; private set; }

        public FileInfo SelectedDbFile { get; private set; }

        /// <summary>
        /// Read live from the checkbox, so it reflects the box even after Cancel; callers should
        /// check the DialogResult first.
        /// </summary>
        public bool SetAsDbInUse
        {
            get
            {
                return this.chkSetAsDbInUse2.Checked;
            }
        }
    }
}
