/*
 * Shows a list of matching vehicles one at a time in a modal dialog and lets the user pick one.
 * The constructor builds the controls, applies localized texts, shows the first vehicle and wires
 * the handlers. The back and forward panels page through the list, wrapping at both ends. Each
 * handler updates the sequence label and then calls LoadVehicles, which rebuilds the eight
 * caption/value rows and records the shown vehicle. SelectedVehicle exposes that vehicle after OK
 * or Cancel closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using mivarex;
using BrandyManagerLite;
using pelvozo;
using cmdatahandler;
using System.Collections;
using System.Drawing;

namespace customermanagement
{
    public class FormSelectVehicle : TgrFormDialogTemplate
    {
        /// <summary>
        /// Holds the reference passed to the constructor. Every index used against it assumes the
        /// list keeps the same count while the dialog is open.
        /// </summary>
        private readonly IList<VehicleData> matchingVehicles;
        /// <summary>
        /// Zero-based position of the shown vehicle; the sequence label shows it plus one.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// Kept equal to matchingVehicles[selectedIndex] by LoadVehicles.
        /// </summary>
        private VehicleData selectedVehicle;
        private IContainer components;
        private mivarex.TgrPanel pnlHeader;
        private mivarex.TgrLabel lblTitle;
        private mivarex.TgrPanel pnlFooter;
        private mivarex.TgrButton btnOk;
        private mivarex.TgrButton btnCancel;
        private mivarex.TgrPanel pnlBody;
        private mivarex.TgrPanel pnlBodyBottom;
        private mivarex.TgrPanel pnlContent;
        private mivarex.TgrListView lsvVehicles;
        private mivarex.TgrPanel pnlImgForward;
        private mivarex.TgrPanel pnlImgBack;
        private mivarex.TgrLabel lblSequence;

        /// <summary>
        /// The list must hold at least one entry: LoadVehicles reads index 0 here, so an empty list
        /// throws ArgumentOutOfRangeException. InitializeComponent must run before the lines that
        /// set texts or fill the list, because it creates those controls.
        /// </summary>
        public FormSelectVehicle(IList<VehicleData> matchingVehicles)
            : base(GlobalTgresize4.Instance.Resizer)
        {
            this.matchingVehicles = matchingVehicles;
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            // These three styles give double-buffered painting, which reduces flicker when the
            // list is rebuilt on every page turn.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            this.SetDefaultAppearance();
            this.LoadLangResources();

            // Starts at "1 / N" because the LoadVehicles call below uses its default index 0.
            this.lblSequence.Text = string.Format("1 / {0}", matchingVehicles.Count);

            this.LoadVehicles();

            KeyPress += FormSelectVehicle_KeyPress;

            this.pnlImgBack.MouseEnter += pnlImgBack_MouseEnter;
            this.pnlImgBack.MouseLeave += pnlImgBack_MouseLeave;

            this.pnlImgForward.MouseEnter += pnlImgForward_MouseEnter;
            this.pnlImgForward.MouseLeave += pnlImgForward_MouseLeave;

            // MouseUp does not check e.Button, so any mouse button turns the page.
            this.pnlImgBack.MouseUp += pnlImgBack_MouseUp;
            this.pnlImgForward.MouseUp += pnlImgForward_MouseUp;

            this.btnOk.Click += btnOk_Click;
            this.btnCancel.Click += btnCancel_Click;
        }

        /// <summary>
        /// Returns the last shown vehicle whichever button closed the dialog, including Cancel and
        /// Escape, so callers must check the dialog result before using it.
        /// </summary>
        public VehicleData SelectedVehicle
        {
            get { return this.selectedVehicle; }
            private set { this.selectedVehicle = value; }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose(DialogResult.Cancel);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DoClose(DialogResult.OK);
        }

        private void FormSelectVehicle_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 27 is Escape, so it closes the dialog as Cancel.
            if (e.KeyChar == 27)
            {
                DoClose(DialogResult.Cancel);
            }
        }

        private void LoadLangResources()
        {
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_SELECT_VEHICLE");
            this.btnOk.Text = GlobalResHandler.GetString("IDS_OK");
            this.btnCancel.Text = GlobalResHandler.GetString("IDS_CANCEL");
        }

        /// <summary>
        /// Clears and rebuilds every column and row on each call. The index must lie in 0..Count-1,
        /// because it indexes matchingVehicles directly without a range check.
        /// </summary>
        private void LoadVehicles(int index = 0)
        {
            this.selectedIndex = index;
            this.selectedVehicle = matchingVehicles[index];

            this.lsvVehicles.Columns.Clear();
            this.lsvVehicles.Items.Clear();

            this.lsvVehicles.ShowItemToolTips = true;
            this.lsvVehicles.FullRowSelect = true;
            this.lsvVehicles.GridLines = true;

            this.lsvVehicles.HeaderStyle = ColumnHeaderStyle.None;

            // Column 0 holds each item's own text, which stays empty. Its width of 0 hides it, so
            // the caption and value sub-items show as the two visible columns.
            ColumnHeader header = this.lsvVehicles.Columns.Add("");
            ColumnHeader columnHeader = this.lsvVehicles.Columns.Add("Caption");
            ColumnHeader columnHeader2 = this.lsvVehicles.Columns.Add("Value");

            header.Width = 0;
            // Splits the client width evenly between the two columns. For example, a width of 314
            // gives 157 each, and an odd width of 315 also gives 157 each because the halves are
            // floored.
            columnHeader.Width = (int)Math.Floor((double)((float)lsvVehicles.ClientSize.Width / 2));
            columnHeader2.Width = (int)Math.Floor((double)((float)lsvVehicles.ClientSize.Width / 2));

            // 1st.

            ListViewItem item = new ListViewItem { UseItemStyleForSubItems = false };
            // Each row's UseItemStyleForSubItems is false. Without that, the per-sub-item fonts
            // (bold caption, regular value) would be replaced by the item's own style.
            ListViewItem.ListViewSubItem subItem1 = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_PLATE"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            ListViewItem.ListViewSubItem subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].Plate)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            // The add order decides the columns: the caption lands in column 1 and the value in
            // column 2.
            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // 2nd.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_VIN"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].VIN)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // 3rd.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_BRAND"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].Brand)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // 4th.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            // For the BRAND_VW_PORSCHE brand only the caption text changes; the value shown is
            // still Model. The rows at 222 and 239 follow the same rule for Engine and EngineCode.
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BRAND_IDs.BRAND_VW_PORSCHE ? GlobalResHandler.GetString("IDS_FAMILY") : GlobalResHandler.GetString("IDS_MODEL"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].Model)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // 5th.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_REGISTRATION_DATE"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].RegistrationDate)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);


            // 6th.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_REGISTRATION_COUNTRY"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].RegistrationCountry)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // 7th.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BRAND_IDs.BRAND_VW_PORSCHE ? GlobalResHandler.GetString("IDS_VERSION") : GlobalResHandler.GetString("IDS_ENGINE"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].Engine)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // 8th.

            item = new ListViewItem { UseItemStyleForSubItems = false };
            subItem1 = new ListViewItem.ListViewSubItem(item, GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BRAND_IDs.BRAND_VW_PORSCHE ? GlobalResHandler.GetString("IDS_VEHICLE_CODE") : GlobalResHandler.GetString("IDS_ENGINE_CODE"))
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Bold)
            };
            subItem2 = new ListViewItem.ListViewSubItem(item, this.matchingVehicles[index].EngineCode)
            {
                Font = new Font(this.lsvVehicles.Font.FontFamily, this.lsvVehicles.Font.Size, FontStyle.Regular)
            };

            item.SubItems.Add(subItem1);
            item.SubItems.Add(subItem2);

            this.lsvVehicles.Items.Add(item);

            // Switches the list to Details view after the rows are filled, so the three columns
            // are shown.
            this.lsvVehicles.View = System.Windows.Forms.View.Details;
        }

        private void pnlImgBack_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void pnlImgBack_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Wraps backwards: from index 0 it jumps to the last vehicle and shows "N / N". Otherwise
        /// the label is set before LoadVehicles changes selectedIndex, so the old index already
        /// equals the new one-based position. For example, with 5 vehicles at index 3 the label
        /// reads "3 / 5" and index 2 is loaded.
        /// </summary>
        private void pnlImgBack_MouseUp(object sender, MouseEventArgs e)
        {
            if (selectedIndex == 0)
            {
                this.lblSequence.Text = string.Format("{0} / {1}", this.matchingVehicles.Count, this.matchingVehicles.Count);
                this.LoadVehicles(this.matchingVehicles.Count - 1);
            }
            else
            {
                this.lblSequence.Text = string.Format("{0} / {1}", this.selectedIndex, this.matchingVehicles.Count);
                this.LoadVehicles(this.selectedIndex - 1);
            }            
        }

        private void pnlImgForward_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void pnlImgForward_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Wraps forwards: from the last index it returns to index 0 and shows "1 / N". Otherwise
        /// the new one-based position is the old index plus 2. For example, with 5 vehicles at
        /// index 1 the label reads "3 / 5" and index 2 is loaded.
        /// </summary>
        private void pnlImgForward_MouseUp(object sender, MouseEventArgs e)
        {
            if (selectedIndex == (this.matchingVehicles.Count - 1))
            {
                this.lblSequence.Text = string.Format("{0} / {1}", 1, this.matchingVehicles.Count);
                this.LoadVehicles(0);
            }
            else
            {
                this.lblSequence.Text = string.Format("{0} / {1}", this.selectedIndex + 2, this.matchingVehicles.Count);
                this.LoadVehicles(this.selectedIndex + 1);
            }
        }

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base class release the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a header, a body and a footer of OK/Cancel buttons. The body holds the list,
        /// flanked by the back and forward panels, above the sequence label. Each Fill control is
        /// added before its edge-docked siblings, so the edge docks claim their space first and the
        /// Fill control takes what remains. Layout is suspended while the properties are set and
        /// resumed without an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new mivarex.TgrPanel();
            this.lblTitle = new mivarex.TgrLabel();
            this.pnlFooter = new mivarex.TgrPanel();
            this.btnOk = new mivarex.TgrButton();
            this.btnCancel = new mivarex.TgrButton();
            this.pnlBody = new mivarex.TgrPanel();
            this.pnlContent = new mivarex.TgrPanel();
            this.lsvVehicles = new mivarex.TgrListView();
            this.pnlImgForward = new mivarex.TgrPanel();
            this.pnlImgBack = new mivarex.TgrPanel();
            this.pnlBodyBottom = new mivarex.TgrPanel();
            this.lblSequence = new mivarex.TgrLabel();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlBodyBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BorderColor = System.Drawing.Color.White;
            this.pnlHeader.BorderStyle = BorderType.None;
            this.pnlHeader.ChildControlsResizable = true;
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.DimensionType = DimensionType.relative;
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.LocationType = LocationType.absolute;
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(386, 35);
            this.pnlHeader.TabIndex = 2;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblTitle.BorderStyle = BorderType.None;
            this.lblTitle.CharacterCasing = CharacterCasingEx.none;
            this.lblTitle.DimensionType = DimensionType.relative;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTitle.Font = new System.Drawing.Font("Verdana", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.LocationType = LocationType.absolute;
            this.lblTitle.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(5);
            this.lblTitle.Size = new System.Drawing.Size(386, 35);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pnlFooter.BorderColor = System.Drawing.Color.White;
            this.pnlFooter.BorderStyle = BorderType.None;
            this.pnlFooter.ChildControlsResizable = true;
            this.pnlFooter.Controls.Add(this.btnOk);
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.DimensionType = DimensionType.relative;
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFooter.Location = new System.Drawing.Point(0, 214);
            this.pnlFooter.LocationType = LocationType.absolute;
            this.pnlFooter.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(386, 40);
            this.pnlFooter.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.AutoEllipsis = true;
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnOk.BackColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnOk.BackColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnOk.BorderColor = System.Drawing.Color.White;
            this.btnOk.BorderStyle = BorderType.FlatFixed;
            this.btnOk.CharacterCasing = CharacterCasingEx.lower;
            this.btnOk.ConcatDirection = ConcatDirection.none;
            this.btnOk.ConcatLabel = "";
            this.btnOk.ConcatNum = 0;
            this.btnOk.ConcatOrder = 0;
            this.btnOk.Cursor = Cursors.Hand;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.ForceTextToCenter = false;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.ForeColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOk.ForeColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnOk.ImageAlign = ContentAlignment.TopLeft;
            this.btnOk.ImageMargin = 4;
            this.btnOk.ImageOver_A = "";
            this.btnOk.ImageSrc_A = "";
            this.btnOk.ImageSrc_D = "";
            this.btnOk.KeepForecolor = false;
            this.btnOk.Location = new System.Drawing.Point(86, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(150, 40);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.TextAlign = ContentAlignment.MiddleLeft;
            this.btnOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.VerticalAlignment = StringAlignment.Center;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoEllipsis = true;
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnCancel.BackColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnCancel.BackColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnCancel.BorderColor = System.Drawing.Color.White;
            this.btnCancel.BorderStyle = BorderType.FlatFixed;
            this.btnCancel.CharacterCasing = CharacterCasingEx.lower;
            this.btnCancel.ConcatDirection = ConcatDirection.none;
            this.btnCancel.ConcatLabel = "";
            this.btnCancel.ConcatNum = 0;
            this.btnCancel.ConcatOrder = 0;
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ForceTextToCenter = false;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.ForeColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancel.ForeColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnCancel.ImageMargin = 4;
            this.btnCancel.ImageOver_A = "";
            this.btnCancel.ImageSrc_A = "";
            this.btnCancel.ImageSrc_D = "";
            this.btnCancel.KeepForecolor = false;
            this.btnCancel.Location = new System.Drawing.Point(236, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(150, 40);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.VerticalAlignment = StringAlignment.Center;
            // 
            // pnlBody
            // 
            this.pnlBody.BorderColor = System.Drawing.Color.White;
            this.pnlBody.BorderStyle = BorderType.None;
            this.pnlBody.ChildControlsResizable = true;
            this.pnlBody.Controls.Add(this.pnlContent);
            this.pnlBody.Controls.Add(this.pnlBodyBottom);
            this.pnlBody.DimensionType = DimensionType.relative;
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(0, 35);
            this.pnlBody.LocationType = LocationType.absolute;
            this.pnlBody.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(386, 179);
            this.pnlBody.TabIndex = 4;

            // 
            // pnlContent
            // 
            this.pnlContent.BorderColor = System.Drawing.Color.White;
            this.pnlContent.BorderStyle = BorderType.None;
            this.pnlContent.ChildControlsResizable = true;
            this.pnlContent.Controls.Add(this.lsvVehicles);
            this.pnlContent.Controls.Add(this.pnlImgForward);
            this.pnlContent.Controls.Add(this.pnlImgBack);
            this.pnlContent.DimensionType = DimensionType.relative;
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 0);
            this.pnlContent.LocationType = LocationType.absolute;
            this.pnlContent.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(386, 149);
            this.pnlContent.TabIndex = 1;
            // 
            // lsvVehicles
            // 
            this.lsvVehicles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lsvVehicles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lsvVehicles.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsvVehicles.FullRowSelect = true;
            this.lsvVehicles.GridLines = true;
            this.lsvVehicles.Location = new System.Drawing.Point(36, 0);
            this.lsvVehicles.Name = "lsvVehicles";
            this.lsvVehicles.Size = new System.Drawing.Size(314, 149);
            this.lsvVehicles.TabIndex = 5;
            this.lsvVehicles.UseCompatibleStateImageBehavior = false;
            this.lsvVehicles.View = System.Windows.Forms.View.Details;
            // 
            // pnlImgForward
            // 
            this.pnlImgForward.BorderColor = System.Drawing.Color.White;
            this.pnlImgForward.BorderStyle = BorderType.None;
            this.pnlImgForward.ChildControlsResizable = true;
            this.pnlImgForward.DimensionType = DimensionType.relative;
            this.pnlImgForward.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlImgForward.Location = new System.Drawing.Point(350, 0);
            this.pnlImgForward.LocationType = LocationType.absolute;
            this.pnlImgForward.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlImgForward.Name = "pnlImgForward";
            this.pnlImgForward.Size = new System.Drawing.Size(36, 149);
            this.pnlImgForward.TabIndex = 4;
            // 
            // pnlImgBack
            // 
            this.pnlImgBack.BorderColor = System.Drawing.Color.White;
            this.pnlImgBack.BorderStyle = BorderType.None;
            this.pnlImgBack.ChildControlsResizable = true;
            this.pnlImgBack.DimensionType = DimensionType.relative;
            this.pnlImgBack.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlImgBack.Location = new System.Drawing.Point(0, 0);
            this.pnlImgBack.LocationType = LocationType.absolute;
            this.pnlImgBack.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlImgBack.Name = "pnlImgBack";
            this.pnlImgBack.Size = new System.Drawing.Size(36, 149);
            this.pnlImgBack.TabIndex = 3;
            // 
            // pnlBodyBottom
            // 
            this.pnlBodyBottom.BorderColor = System.Drawing.Color.White;
            this.pnlBodyBottom.BorderStyle = BorderType.None;
            this.pnlBodyBottom.ChildControlsResizable = true;
            this.pnlBodyBottom.Controls.Add(this.lblSequence);
            this.pnlBodyBottom.DimensionType = DimensionType.relative;
            this.pnlBodyBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBodyBottom.Location = new System.Drawing.Point(0, 149);
            this.pnlBodyBottom.LocationType = LocationType.absolute;
            this.pnlBodyBottom.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.pnlBodyBottom.Name = "pnlBodyBottom";
            this.pnlBodyBottom.Size = new System.Drawing.Size(386, 30);
            this.pnlBodyBottom.TabIndex = 0;
            // 
            // lblSequence
            // 
            this.lblSequence.AutoEllipsis = true;
            this.lblSequence.BorderStyle = BorderType.None;
            this.lblSequence.CharacterCasing = CharacterCasingEx.none;
            this.lblSequence.DimensionType = DimensionType.relative;
            this.lblSequence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSequence.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSequence.Location = new System.Drawing.Point(0, 0);
            this.lblSequence.LocationType = LocationType.absolute;
            this.lblSequence.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblSequence.Name = "lblSequence";
            this.lblSequence.Size = new System.Drawing.Size(386, 30);
            this.lblSequence.TabIndex = 0;
            this.lblSequence.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormSelectVehicle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(386, 254);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.pnlHeader);
            this.Name = "FormSelectVehicle";
            this.pnlHeader.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlBodyBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
