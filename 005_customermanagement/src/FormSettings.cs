/*
 * Shows a window that lists settings in a grid and runs the selected one: create, delete, back up,
 * select or rename a database file. The constructor builds the controls, picks an icon for the
 * brand and applies texts and logo. It also wires the grid, close and run-button events. OnLoad
 * fills the grid through Settings. A run-button click or a row double-click maps the row to its
 * SettingRow name and passes it to RunSetting, which dispatches on that name. For create, backup
 * and rename, RunSetting subscribes handlers that show a modal dialog and copy the user's choices
 * into the event args; the helper's integer result then picks the status text under the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using cmdatahandler;
using pelvozo;
using mivarex;

namespace customermanagement
{
    public class FormSettings : FormParentTemplate
    {
        /// <summary>
        /// These dialog fields are set only while the matching dialog is being shown by its
        /// handler, so MoveToStartPositionFormContainerDialog can reposition them; each assignment
        /// sits in a using block, so afterwards the field still refers to the disposed form.
        /// </summary>
        private FormBackupDb formBackupDb;
        private FormCreateDb formCreateDb;
        private FormMessage frmMessage;
        private FormRenameDb formRenameDb;

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components = null;
        private TgrPanel pnlButtonsSettings;
        private TgrButton btnRunSetting;
        private TgrPanel pnlContentSettings;
        private TgrDataGridView dgvSettings;
        private TgrLabel lblMessageSettings;

        public FormSettings()
            : base(GlobalTgresize4.Instance.Resizer)
        {
            // User painting, painting inside WM_PAINT and an off-screen buffer together reduce
            // flicker while the form redraws.
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // The resource name combines a fixed prefix with the brand logo ID, so an ID of 3
            // looks up "cm_settings_3"; this runs after InitializeComponent and so replaces the
            // designer icon.
            String iconID = String.Format("cm_settings_{0}", GlobalBrandyLiteManager.Instance.Variable.BRAND_Logo_ID);
            var iconResource = Properties.Resources.ResourceManager.GetObject(iconID) as Icon;
            // If no resource has that name, or it is not an Icon, the default settings icon is
            // used.
            this.Icon = iconResource ?? Properties.Resources.cm_settings;

            // Must follow InitializeComponent, because it overwrites texts set there, such as the
            // designer caption of btnRunSetting.
            SetDefaultAppearance();

            dgvSettings.RowDoubleClick += this.dgvSettings_RowDoubleClick;
            dgvSettings.SelectionChanged += this.dgvSettings_SelectionChanged;
            this.CloseButtonClick += this.FormSettings_CloseButtonClick;

            this.btnRunSetting.Click += this.btnRunSetting_Click;
        }

        /// <summary>
        /// MoveToStartPositionFormContainerDialog
        /// </summary>
        public override void MoveToStartPositionFormContainerDialog()
        {
            // After the base moves this form, each dialog field is cascaded so that an open child
            // dialog stays placed relative to it.
            base.MoveToStartPositionFormContainerDialog();

            TgrFormEx.MoveToStartPositionFormContainerCascade(frmMessage);
            TgrFormEx.MoveToStartPositionFormContainerCascade(formCreateDb);
            TgrFormEx.MoveToStartPositionFormContainerCascade(formBackupDb);
            TgrFormEx.MoveToStartPositionFormContainerCascade(formRenameDb);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A new Settings object is bound to the grid on each load; Init runs before Load on
            // that same grid.
            Settings settings = new Settings(this.dgvSettings);
            settings.Init();
            settings.Load();
        }

        private void FormSettings_CloseButtonClick(object sender, CancelEventArgs e)
        {
            // The CancelEventArgs is not touched, so closing is never cancelled here.
            Program.RunnerShutdown();
        }

        protected sealed override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();

            this.LoadLangResources();
            this.CustomizeByBrand();
        }

        private void btnRunSetting_Click(object sender, EventArgs e)
        {
            // With no selected row, a warning whose two resource lines are joined by CRLF is shown
            // and nothing runs.
            if (this.dgvSettings.SelectedRows.Count == 0)
            {
                String title = GlobalResHandler.GetString("IDS_ATTENTION");
                String message = String.Format("{0}\r\n{1}",
                                               GlobalResHandler.GetString("IDS_NO_ROW_SELECTED"),
                                               GlobalResHandler.GetString("IDS_DO_SELECTION"));

                // The using block disposes the message form when ShowDialog returns.
                using (frmMessage = new FormMessage(title, message, MessageType.WARNING))
                {
                    this.frmMessage.ShowDialog();
                }

                return;
            }

            // If the grid is not bound to a list of SettingRow, the click does nothing.
            IList<SettingRow> settingRowList = this.dgvSettings.DataSource as IList<SettingRow>;

            if (settingRowList == null) return;

            // MultiSelect is off, so SelectedRows[0] is the only selection; its grid index is used
            // directly as the list index, which holds only while grid rows keep the list's order.
            SettingRow settingRow = settingRowList[this.dgvSettings.SelectedRows[0].Index];

            this.RunSetting(settingRow.Name);
        }

        private void CustomizeByBrand()
        {
            if (GlobalBrandyLiteManager.Instance.Variable.BRAND_Logo != null)
            {
                this.pnlLogo.BackgroundImage = GlobalBrandyLiteManager.Instance.Variable.BRAND_Logo;
            }
        }

        private void dgvSettings_RowDoubleClick(object sender, TgrDataGridViewCellEventArgs e)
        {
            IList<SettingRow> settingRowList = this.dgvSettings.DataSource as IList<SettingRow>;

            if (settingRowList == null) return;

            // The same index mapping as the run button, but it uses the double-clicked row instead
            // of the selection.
            SettingRow settingRow = settingRowList[e.RowIndex];

            this.RunSetting(settingRow.Name);
        }

        private void dgvSettings_SelectionChanged(object sender, EventArgs e)
        {
            // Clears the last result so it is not shown beside a different row.
            this.lblMessageSettings.Text = String.Empty;
        }

        private void DisableAllControls()
        {
            this.pnlContentSettings.Enabled = false;
            this.pnlButtonsSettings.Enabled = false;
        }

        private void formBackupDb_OkButtonClick(object sender, EventArgs e)
        {
            // DoEvents handles pending messages so that the in-progress text is painted before
            // control returns to the code that raised the OK click.
            this.lblMessageSettings.Text = GlobalResHandler.GetString("IDS_SETTINGS_BACKUP_DB_IN_PROGRESS");
            Application.DoEvents();
        }

        private void formCreateDb_OkButtonClick(object sender, EventArgs e)
        {
            this.lblMessageSettings.Text = GlobalResHandler.GetString("IDS_SETTINGS_CREATE_NEW_DB_IN_PROGRESS");
            Application.DoEvents();
        }

        private void FormSettings_CloseButtonClick(object sender, EventArgs e)
        {
            this.DisableAllControls();
        }

        private void LoadLangResources()
        {
            // Every visible text comes from resource strings; the info label is left blank.
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_MAIN_TITLE");
            this.lblSubtitle.Text = GlobalResHandler.GetString("IDS_SERVICE_MENU");
            this.lblInfo.Text = String.Empty;
            this.btnRunSetting.Text = GlobalResHandler.GetString("IDS_RUN");
        }

        /// <summary>
        /// The name is trimmed and lower-cased invariantly, so " CreateNewDb " matches
        /// "createnewdb"; an unknown name matches no case and only leaves the label cleared. Each
        /// call builds a new helper and subscribes this form's dialog handlers to it.
        /// </summary>
        private void RunSetting(String p)
        {
            int cloneRetCode;
            var createDbRetCode = -1;
            int backupDbRetCode;

            this.lblMessageSettings.Text = String.Empty;

            SettingsHelper settingsHelper = new SettingsHelper();
            settingsHelper.DbCreationRequested += settingsHelper_DbCreationRequested;
            settingsHelper.DbBackupRequested += settingsHelper_DbBackupRequested;
            settingsHelper.DbRenameRequested += settingsHelper_DbRenameRequested;

            switch (p.Trim().ToLowerInvariant())
            {
                case "createnewdb":
                    createDbRetCode = settingsHelper.CreateNewDb();

                    // A negative code leaves the label empty. Code 1 shows success, and any other
                    // non-negative value, such as 0, shows failure.
                    if (createDbRetCode < 0)
                    {
                        this.lblMessageSettings.Text = String.Empty;
                        break;
                    }
                    
                    this.lblMessageSettings.Text = createDbRetCode == 1 ? GlobalResHandler.GetString("IDS_SETTINGS_CREATE_NEW_DB_SUCCESS") : GlobalResHandler.GetString("IDS_SETTINGS_CREATE_NEW_DB_FAILURE");
                    break;

                case "deletedb":
                    // The picker is limited to *.db3 files; cancelling breaks out of the switch,
                    // and the using block disposes the dialog.
                    using (OpenFileDialog openFileDialog = new OpenFileDialog())
                    {
                        openFileDialog.Filter =
                            "CustomerManagement database file (*.db3)|*.db3";
                        openFileDialog.FilterIndex = 1;

                        if (openFileDialog.ShowDialog(this) != DialogResult.OK) break;

                        // Success text is shown only if DeleteDb returns without throwing. The
                        // three caught types each show the failure text plus the exception message
                        // on a new line, and any other exception propagates. FileNotFoundException
                        // must be caught before IOException, its base type.
                        try
                        {
                            settingsHelper.DeleteDb(openFileDialog.FileName);
                        }
                        catch (FileNotFoundException ex)
                        {
                            this.lblMessageSettings.Text = GlobalResHandler.GetString("IDS_SETTINGS_DELETE_DB_FAILURE") + "\r\n" + ex.Message;
                            break;
                        }
                        catch (ArgumentNullException ex)
                        {
                            this.lblMessageSettings.Text = GlobalResHandler.GetString("IDS_SETTINGS_DELETE_DB_FAILURE") + "\r\n" + ex.Message;
                            break;
                        }
                        catch (IOException ex)
                        {
                            this.lblMessageSettings.Text = GlobalResHandler.GetString("IDS_SETTINGS_DELETE_DB_FAILURE") + "\r\n" + ex.Message;
                            break;
                        }

                        this.lblMessageSettings.Text = GlobalResHandler.GetString("IDS_SETTINGS_DELETE_DB_SUCCESS");
                    }

                    break;

                case "backupdb":
                    // Same code convention as creation: below 0 gives an empty label, 1 gives
                    // success, and anything else gives failure.
                    backupDbRetCode = settingsHelper.BackupDb();

                    if (backupDbRetCode < 0)
                    {
                        this.lblMessageSettings.Text = String.Empty;
                        break;
                    }

                    this.lblMessageSettings.Text = backupDbRetCode == 1 ? GlobalResHandler.GetString("IDS_SETTINGS_BACKUP_DB_SUCCESS") : GlobalResHandler.GetString("IDS_SETTINGS_BACKUP_DB_FAILURE");
                    break;

                case "selectdb":
                    using (OpenFileDialog openFileDialog = new OpenFileDialog())
                    {
                        openFileDialog.Filter =
                            "CustomerManagement database file (*.db3)|*.db3";
                        openFileDialog.FilterIndex = 1;

                        if (openFileDialog.ShowDialog(this) != DialogResult.OK) break;

                        // Only a boolean result, so there is no empty-label case here.
                        bool isSet = settingsHelper.SelectDb(openFileDialog.FileName);

                        this.lblMessageSettings.Text = isSet ? GlobalResHandler.GetString("IDS_SETTINGS_SELECT_DB_SUCCESS") : GlobalResHandler.GetString("IDS_SETTINGS_SELECT_DB_FAILURE");
                    }

                    break;

                case "renamedb":
                    // Same convention as backup: below 0 gives an empty label, 1 gives success,
                    // and anything else gives failure.
                    cloneRetCode = settingsHelper.RenameDb();

                    if (cloneRetCode < 0)
                    {
                        this.lblMessageSettings.Text = String.Empty;
                        break;
                    }

                    this.lblMessageSettings.Text = cloneRetCode == 1 ? GlobalResHandler.GetString("IDS_SETTINGS_RENAME_DB_SUCCESS") : GlobalResHandler.GetString("IDS_SETTINGS_RENAME_DB_FAILURE");
                    break;
            }
        }

        /// <summary>
        /// Any dialog result other than OK sets Cancel. The chosen files and flag are copied even
        /// when cancelled, and they must be read inside the using block, before the form is
        /// disposed.
        /// </summary>
        private void settingsHelper_DbBackupRequested(object sender, BackupDbEventArgs e)
        {
            using (formBackupDb = new FormBackupDb())
            {
                // Lets the form show an in-progress message once the user confirms the backup.
                this.formBackupDb.OkButtonClick += formBackupDb_OkButtonClick;

                e.Cancel = this.formBackupDb.ShowDialog(this) != DialogResult.OK;

                e.DbFileInfo = this.formBackupDb.SelectedDbFile;
                e.BackupDbFileInfo = this.formBackupDb.SelectedBackupDbFile;
                e.SetAsDbInUse = this.formBackupDb.SetAsDbInUse;
            }
        }

        private void settingsHelper_DbCreationRequested(object sender, CreateDbEventArgs e)
        {
            using (formCreateDb = new FormCreateDb())
            {
                // Lets the form show an in-progress message once the user confirms the creation.
                this.formCreateDb.OkButtonClick += formCreateDb_OkButtonClick;

                e.Cancel = this.formCreateDb.ShowDialog(this) != DialogResult.OK;

                e.DbFileInfo = this.formCreateDb.SelectedDbFile;
                e.SetAsDbInUse = this.formCreateDb.SetAsDbInUse;
            }
        }

        private void settingsHelper_DbRenameRequested(object sender, RenameDbEventArgs e)
        {
            // No OK handler is attached, so renaming shows no in-progress text.
            using (formRenameDb = new FormRenameDb())
            {
                e.Cancel = this.formRenameDb.ShowDialog(this) != DialogResult.OK;

                e.DbFileInfo = this.formRenameDb.SelectedDbFile;
                e.NewDbFileName = this.formRenameDb.NewDbFileName;
                e.SetAsDbInUse = this.formRenameDb.SetAsDbInUse;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not during
            // finalization.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a 152-pixel button panel docked left, and a content panel filling the
        /// rest, with the grid above an 80-pixel multiline status label. The grid allows single,
        /// full-row selection with no adding, deleting or resizing. SetChildIndex fixes the docking
        /// order among header, footer and the two panels.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.pnlButtonsSettings = new mivarex.TgrPanel();
            this.btnRunSetting = new mivarex.TgrButton();
            this.pnlContentSettings = new mivarex.TgrPanel();
            this.dgvSettings = new mivarex.TgrDataGridView();
            this.lblMessageSettings = new mivarex.TgrLabel();
            this.pnlFooter.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlIconContainer.SuspendLayout();
            this.pnlLogoContainer.SuspendLayout();
            this.pnlSubtitleContainer.SuspendLayout();
            this.pnlTitleContainer.SuspendLayout();
            this.pnlButtonsSettings.SuspendLayout();
            this.pnlContentSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnBack.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            // 
            // btnHome
            // 
            this.btnHome.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnHome.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnHome.Visible = false;
            // 
            // lblDateTime
            // 
            this.lblDateTime.Text = "2/20/2015 4:56 PM";
            // 
            // tmrDateTime
            // 
            this.tmrDateTime.Enabled = true;
            this.tmrDateTime.Interval = 1000;
            // 
            // pnlButtonsSettings
            // 
            this.pnlButtonsSettings.BackColor = System.Drawing.Color.FromArgb(144, 144, 144);
            this.pnlButtonsSettings.BorderColor = System.Drawing.Color.White;
            this.pnlButtonsSettings.BorderStyle = mivarex.BorderType.NONE;
            this.pnlButtonsSettings.ChildControlsResizable = true;
            this.pnlButtonsSettings.Controls.Add(this.btnRunSetting);
            this.pnlButtonsSettings.DimensionType = mivarex.DimensionType.NONE;
            this.pnlButtonsSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlButtonsSettings.Location = new System.Drawing.Point(0, 76);
            this.pnlButtonsSettings.LocationType = mivarex.LocationType.NONE;
            this.pnlButtonsSettings.Margin = new System.Windows.Forms.Padding(0);
            this.pnlButtonsSettings.Name = "pnlButtonsSettings";
            this.pnlButtonsSettings.Size = new System.Drawing.Size(152, 504);
            this.pnlButtonsSettings.TabIndex = 2;
            // 
            // btnRunSetting
            // 
            this.btnRunSetting.AutoEllipsis = true;
            this.btnRunSetting.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnRunSetting.BackColorDefault = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnRunSetting.BackColorSelected = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnRunSetting.BorderColor = System.Drawing.Color.White;
            this.btnRunSetting.BorderStyle = mivarex.BorderType.NONE;
            this.btnRunSetting.CharacterCasing = mivarex.CharacterCasingEx.TITLE;
            this.btnRunSetting.ConcatDirection = mivarex.ConcatDirection.NONE;
            this.btnRunSetting.ConcatLabel = "";
            this.btnRunSetting.ConcatNum = 0;
            this.btnRunSetting.ConcatOrder = 0;
            this.btnRunSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRunSetting.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnRunSetting.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnRunSetting.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(250, 198, 28);
            this.btnRunSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRunSetting.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRunSetting.ForceTextToCenter = false;
            this.btnRunSetting.ForeColor = System.Drawing.Color.White;
            this.btnRunSetting.ForeColorDefault = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnRunSetting.ForeColorSelected = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnRunSetting.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRunSetting.ImageMargin = 4;
            this.btnRunSetting.ImageOver_A = "";
            this.btnRunSetting.ImageSrc_A = "";
            this.btnRunSetting.ImageSrc_D = "";
            this.btnRunSetting.KeepForecolor = false;
            this.btnRunSetting.Location = new System.Drawing.Point(0, 0);
            this.btnRunSetting.Margin = new System.Windows.Forms.Padding(0);
            this.btnRunSetting.Name = "btnRunSetting";
            this.btnRunSetting.Size = new System.Drawing.Size(152, 40);
            this.btnRunSetting.TabIndex = 2;
            this.btnRunSetting.Text = "Esegui";
            this.btnRunSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRunSetting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRunSetting.UseVisualStyleBackColor = false;
            this.btnRunSetting.VerticalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // pnlContentSettings
            // 
            this.pnlContentSettings.BorderColor = System.Drawing.Color.White;
            this.pnlContentSettings.BorderStyle = mivarex.BorderType.NONE;
            this.pnlContentSettings.ChildControlsResizable = true;
            this.pnlContentSettings.Controls.Add(this.dgvSettings);
            this.pnlContentSettings.Controls.Add(this.lblMessageSettings);
            this.pnlContentSettings.DimensionType = mivarex.DimensionType.BOTH;
            this.pnlContentSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContentSettings.Location = new System.Drawing.Point(152, 76);
            this.pnlContentSettings.LocationType = mivarex.LocationType.BOTH;
            this.pnlContentSettings.Margin = new System.Windows.Forms.Padding(0);
            this.pnlContentSettings.Name = "pnlContentSettings";
            this.pnlContentSettings.Size = new System.Drawing.Size(648, 504);
            this.pnlContentSettings.TabIndex = 4;
            // 
            // dgvSettings
            // 
            this.dgvSettings.AllowUserToAddRows = false;
            this.dgvSettings.AllowUserToDeleteRows = false;
            this.dgvSettings.AllowUserToResizeColumns = false;
            this.dgvSettings.AllowUserToResizeRows = false;
            this.dgvSettings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSettings.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSettings.CellAlternateBackColor = System.Drawing.Color.White;
            this.dgvSettings.CellAlternateForeColor = System.Drawing.Color.Black;
            this.dgvSettings.CellBackColor = System.Drawing.Color.White;
            this.dgvSettings.CellForeColor = System.Drawing.Color.Black;
            this.dgvSettings.CellImgPadding = new System.Windows.Forms.Padding(0);
            this.dgvSettings.CellPadding = new System.Windows.Forms.Padding(0);
            this.dgvSettings.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgvSettings.ColumnHeaderBackColor = System.Drawing.Color.White;
            this.dgvSettings.ColumnHeaderForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSettings.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSettings.IsEdited = false;
            this.dgvSettings.KeyColumnName = "key_column";
            this.dgvSettings.Location = new System.Drawing.Point(0, 0);
            this.dgvSettings.Margin = new System.Windows.Forms.Padding(0);
            this.dgvSettings.MultiSelect = false;
            this.dgvSettings.Name = "dgvSettings";
            this.dgvSettings.RefreshImageColumns = true;
            this.dgvSettings.RowHeadersVisible = false;
            this.dgvSettings.Selectable = true;
            this.dgvSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSettings.Size = new System.Drawing.Size(648, 424);
            this.dgvSettings.Size_600x800 = new System.Drawing.Size(0, 0);
            this.dgvSettings.Size_800x600 = new System.Drawing.Size(0, 0);
            this.dgvSettings.TabIndex = 4;
            // 
            // lblMessageSettings
            // 
            this.lblMessageSettings.AutoEllipsis = true;
            this.lblMessageSettings.BackColor = System.Drawing.Color.White;
            this.lblMessageSettings.BorderStyle = mivarex.BorderType.NONE;
            this.lblMessageSettings.CharacterCasing = mivarex.CharacterCasingEx.NONE;
            this.lblMessageSettings.DimensionType = mivarex.DimensionType.BOTH;
            this.lblMessageSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMessageSettings.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessageSettings.Location = new System.Drawing.Point(0, 424);
            this.lblMessageSettings.LocationType = mivarex.LocationType.BOTH;
            this.lblMessageSettings.Margin = new System.Windows.Forms.Padding(0);
            this.lblMessageSettings.Multiline = true;
            this.lblMessageSettings.Name = "lblMessageSettings";
            this.lblMessageSettings.Size = new System.Drawing.Size(648, 80);
            this.lblMessageSettings.TabIndex = 5;
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.pnlContentSettings);
            this.Controls.Add(this.pnlButtonsSettings);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormSettings";
            this.Controls.SetChildIndex(this.pnlHeader, 0);
            this.Controls.SetChildIndex(this.pnlFooter, 0);
            this.Controls.SetChildIndex(this.pnlButtonsSettings, 0);
            this.Controls.SetChildIndex(this.pnlContentSettings, 0);
            this.pnlFooter.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlIconContainer.ResumeLayout(false);
            this.pnlLogoContainer.ResumeLayout(false);
            this.pnlSubtitleContainer.ResumeLayout(false);
            this.pnlTitleContainer.ResumeLayout(false);
            this.pnlButtonsSettings.ResumeLayout(false);
            this.pnlContentSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSettings)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
