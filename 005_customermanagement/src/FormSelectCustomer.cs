/*
 * A dialog that shows a list of matching customer records one at a time and lets the user step
 * through them before confirming one with OK or backing out with Cancel. The constructor builds
 * the controls, applies localized texts, shows the first record and wires the handlers. The back
 * and forward panels move selectedIndex with wrap-around, update the "n / N" label and rebuild the
 * list through LoadCustomers, which also sets selectedCustomer. OK, Cancel and Escape all close
 * through DoClose with a matching DialogResult, and callers then read SelectedCustomer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using cmdatahandler;
using pelvozo;
using mivarex;

namespace customermanagement
{
    public class FormSelectCustomer : TgrFormDialogTemplate
    {
        /// <summary>
        /// Caller-supplied records, read by index. The constructor reads Count and element 0 right
        /// away, so a null list throws NullReferenceException and an empty one throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly IList<CustomerData> matchingCustomers;
        /// <summary>
        /// Set only by LoadCustomers, which keeps it pointing at matchingCustomers[selectedIndex].
        /// </summary>
        private CustomerData selectedCustomer = null;
        /// <summary>
        /// Zero-based position of the record on screen; lblSequence shows it one-based, so index 0
        /// of 5 reads "1 / 5".
        /// </summary>
        private int selectedIndex = 0;

        private IContainer components;
        private TgrPanel pnlHeader;
        private TgrLabel lblTitle;
        private TgrPanel pnlFooter;
        private TgrButton btnOk;
        private TgrButton btnCancel;
        private TgrPanel pnlBody;
        private TgrPanel pnlBodyBottom;
        private TgrPanel pnlContent;
        private TgrListView lsvCustomers;
        private TgrPanel pnlImgForward;
        private TgrPanel pnlImgBack;
        private TgrLabel lblSequence;

        public FormSelectCustomer(IList<CustomerData> matchingCustomers) : base(GlobalTgresize4.Instance.Resizer)
        {
            this.matchingCustomers = matchingCustomers;
            // Read before InitializeComponent so the layout direction is known when the controls
            // are created.
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");

            // User painting with double buffering, so the form draws itself off screen before
            // showing it.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Must come before the calls below: SetDefaultAppearance, LoadLangResources and
            // LoadCustomers all touch controls created here.
            this.InitializeComponent();

            this.SetDefaultAppearance();
            this.LoadLangResources();
            
            // Starts at "1 / N" to match the default index 0 that LoadCustomers uses on the next
            // line.
            this.lblSequence.Text = string.Format("1 / {0}", matchingCustomers.Count);
            // Runs after InitializeComponent because it sizes the columns from
            // lsvCustomers.ClientSize.
            this.LoadCustomers();

            // events
            this.KeyPress += new KeyPressEventHandler(FormSelectCustomer_KeyPress);
            // The back and forward panels get a hand cursor while hovered so they read as
            // clickable.
            this.pnlImgBack.MouseEnter += new EventHandler(pnlImgBack_MouseEnter);
            this.pnlImgBack.MouseLeave += new EventHandler(pnlImgBack_MouseLeave);
            this.pnlImgForward.MouseEnter += new EventHandler(pnlImgForward_MouseEnter);
            this.pnlImgForward.MouseLeave += new EventHandler(pnlImgForward_MouseLeave);
            // Navigation fires on MouseUp with any mouse button, not on Click.
            this.pnlImgBack.MouseUp += new MouseEventHandler(pnlImgBack_MouseUp);
            this.pnlImgForward.MouseUp += new MouseEventHandler(pnlImgForward_MouseUp);
            this.btnOk.Click += new EventHandler(btnOk_Click);
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
        }

        // properties

        public CustomerData SelectedCustomer
        {
            // Holds the last record shown even after Cancel or Escape, so only the DialogResult
            // tells a confirmed choice from a cancelled one.
            get { return this.selectedCustomer; }
            private set { this.selectedCustomer = value; }
        }

        // events

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // DoClose comes from the base template; the three close paths differ only in the
            // DialogResult passed.
            this.DoClose(DialogResult.Cancel);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DoClose(DialogResult.OK);
        }

        private void FormSelectCustomer_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape, which closes the dialog the same way as Cancel.
            if (e.KeyChar == 27)
            {
                this.DoClose(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Rebuilds the whole list for one record: it clears columns and items, adds three columns,
        /// then adds one row per customer field. The index must lie in 0..Count-1 or the list
        /// indexer throws. It does not touch lblSequence; the navigation handlers set that label
        /// before calling it.
        /// </summary>
        private void LoadCustomers(int index = 0)
        {
            this.selectedIndex = index;
            this.selectedCustomer = matchingCustomers[index];

            this.lsvCustomers.Columns.Clear();
            this.lsvCustomers.Items.Clear();

            this.lsvCustomers.ShowItemToolTips = true;
            this.lsvCustomers.FullRowSelect = true;
            this.lsvCustomers.GridLines = true;
            this.lsvCustomers.HeaderStyle = ColumnHeaderStyle.None;

            // Each item's own Text lands in this first column, and it stays empty, so it gets
            // width 0 and the caption and value sub-items fill columns two and three.
            ColumnHeader clm = this.lsvCustomers.Columns.Add("");
            ColumnHeader clmCaption = this.lsvCustomers.Columns.Add("Caption");
            ColumnHeader clmValue = this.lsvCustomers.Columns.Add("Value");

            clm.Width = 0;
            // Each visible column gets half the client width, rounded down. A width of 314 gives
            // 157 + 157; 315 also gives 157 each, leaving one pixel spare.
            clmCaption.Width = (int)Math.Floor((double)this.lsvCustomers.ClientSize.Width / 2);
            clmValue.Width = (int)Math.Floor((double)this.lsvCustomers.ClientSize.Width / 2);

            ListViewItem item;
            ListViewItem.ListViewSubItem lsSubItem;
            ListViewItem.ListViewSubItem lsSubItem2;

            // SURNAME
            item = new ListViewItem();
            // Without this, the item's style would override the per-sub-item fonts, and the bold
            // captions and regular values would look the same.
            item.UseItemStyleForSubItems = false;

            // The caption text comes from the localized resources; the value text comes straight
            // from the customer's matching property.
            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_SURNAME"));
            // A new Font is built for each sub-item on every rebuild.
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].Surname);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            // Order matters: the caption must be added first to land in column two, and the value
            // lands in column three.
            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // NAME
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_NAME"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].Name);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // business NAME
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_BUSINESS_NAME"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].BusinessName);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // tax code / vatin
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_TAX_CODE_VATIN"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].TaxCode_VATIN);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // address
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            // The address field uses the street caption key.
            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_STREET"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].Address);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // town
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_TOWN"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].Town);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // district
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_DISTRICT"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].District);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // country
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_COUNTRY"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].Country);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // zip code
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_ZIPCODE"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].ZipCode);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // phone no
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_PHONE"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].PhoneNo);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // mobile no
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_MOBILE"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].MobileNo);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // email
            item = new ListViewItem();
            item.UseItemStyleForSubItems = false;

            lsSubItem = new ListViewItem.ListViewSubItem(item, GlobalResHandler.GetString("IDS_EMAIL"));
            lsSubItem.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Bold);

            lsSubItem2 = new ListViewItem.ListViewSubItem(item, matchingCustomers[index].Email);
            lsSubItem2.Font = new Font(this.lsvCustomers.Font.FontFamily, this.lsvCustomers.Font.Size, FontStyle.Regular);

            item.SubItems.Add(lsSubItem);
            item.SubItems.Add(lsSubItem2);
            this.lsvCustomers.Items.Add(item);

            // Details view is set again after the rebuild so the column layout applies (the
            // designer also sets it).
            this.lsvCustomers.View = View.Details;
        }

        /// <summary>
        /// Replaces the designer's placeholder texts ("Title", "Ok", "Cancel") with localized
        /// strings.
        /// </summary>
        private void LoadLangResources()
        {
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_SELECT_CUSTOMER");
            this.btnOk.Text = GlobalResHandler.GetString("IDS_OK");
            this.btnCancel.Text = GlobalResHandler.GetString("IDS_CANCEL");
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
        /// Steps back one record and wraps from the first to the last. The label is set before
        /// LoadCustomers changes selectedIndex, so the old index already equals the new one-based
        /// position. With 5 records at index 3, the label becomes "3 / 5" and index 2 loads; at
        /// index 0 it becomes "5 / 5" and index 4 loads.
        /// </summary>
        private void pnlImgBack_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.selectedIndex == 0)
            {
                this.lblSequence.Text = string.Format("{0} / {1}", this.matchingCustomers.Count, this.matchingCustomers.Count);
                this.LoadCustomers(this.matchingCustomers.Count-1);
            }
            else
            {
                this.lblSequence.Text = string.Format("{0} / {1}", this.selectedIndex, this.matchingCustomers.Count);
                this.LoadCustomers(this.selectedIndex - 1);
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
        /// Steps forward one record and wraps from the last to the first. The label uses old index
        /// + 2, because the new index is old + 1 and the display is one-based. With 5 records at
        /// index 1, the label becomes "3 / 5" and index 2 loads; at index 4 it becomes "1 / 5" and
        /// index 0 loads. With a single record, both directions reload index 0.
        /// </summary>
        private void pnlImgForward_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.selectedIndex == (this.matchingCustomers.Count - 1))
            {
                this.lblSequence.Text = string.Format("1 / {0}", this.matchingCustomers.Count);
                this.LoadCustomers(0);
            }
            else
            {
                this.lblSequence.Text = string.Format("{0} / {1}", this.selectedIndex + 2, this.matchingCustomers.Count);
                this.LoadCustomers(this.selectedIndex + 1);
            }
        }

        // proteced / private methods

        protected override void Dispose(bool disposing) 
        {
            // Disposes the component container only on an explicit dispose and only if it exists,
            // then lets the base form release the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout with layout suspended so the docking is worked out once at the end.
        /// pnlBody (Fill) is added to the form before the bottom footer and top header, so it takes
        /// the space they leave: a 35-high header, a 40-high footer with OK and Cancel docked
        /// right, and between them the list flanked by 36-wide back and forward strips above a
        /// 30-high sequence label.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new TgrPanel();
            this.lblTitle = new TgrLabel();
            this.pnlFooter = new TgrPanel();
            this.btnOk = new TgrButton();
            this.btnCancel = new TgrButton();
            this.pnlBody = new TgrPanel();
            this.pnlContent = new TgrPanel();
            this.lsvCustomers = new TgrListView();
            this.pnlImgForward = new TgrPanel();
            this.pnlImgBack = new TgrPanel();
            this.pnlBodyBottom = new TgrPanel();
            this.lblSequence = new TgrLabel();
            this.pnlHeader.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlBodyBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BorderColor = Color.White;
            this.pnlHeader.BorderStyle = BorderType.NONE;
            this.pnlHeader.ChildControlsResizable = true;
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.DimensionType = DimensionType.SCALABLE;
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.LocationType = LocationType.SCALABLE;
            this.pnlHeader.Margin = new Padding(0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(386, 35);
            this.pnlHeader.TabIndex = 2;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.BackColor = Color.FromArgb(51, 51, 51);
            this.lblTitle.BorderStyle = BorderType.NONE;
            this.lblTitle.CharacterCasing = CharacterCasingEx.NORMAL;
            this.lblTitle.DimensionType = DimensionType.SCALABLE;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("Verdana", 14F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.LocationType = LocationType.SCALABLE;
            this.lblTitle.Margin = new Padding(3, 0, 3, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(5);
            this.lblTitle.Size = new Size(386, 35);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title";
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = Color.FromArgb(51, 51, 51);
            this.pnlFooter.BorderColor = Color.White;
            this.pnlFooter.BorderStyle = BorderType.NONE;
            this.pnlFooter.ChildControlsResizable = true;
            this.pnlFooter.Controls.Add(this.btnOk);
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.DimensionType = DimensionType.SCALABLE;
            this.pnlFooter.Dock = DockStyle.Bottom;
            this.pnlFooter.Location = new Point(0, 289);
            this.pnlFooter.LocationType = LocationType.SCALABLE;
            this.pnlFooter.Margin = new Padding(0);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new Size(386, 40);
            this.pnlFooter.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.AutoEllipsis = true;
            this.btnOk.BackColor = Color.FromArgb(51, 51, 51);
            this.btnOk.BackColorDefault = Color.FromArgb(51, 51, 51);
            this.btnOk.BackColorSelected = Color.FromArgb(250, 198, 28);
            this.btnOk.BorderColor = Color.White;
            this.btnOk.BorderStyle = BorderType.SINGLE_LINE;
            this.btnOk.CharacterCasing = CharacterCasingEx.UPPER;
            this.btnOk.ConcatDirection = ConcatDirection.VERTICAL;
            this.btnOk.ConcatLabel = "";
            this.btnOk.ConcatNum = 0;
            this.btnOk.ConcatOrder = 0;
            this.btnOk.Cursor = Cursors.Hand;
            this.btnOk.Dock = DockStyle.Right;
            this.btnOk.FlatAppearance.BorderColor = Color.White;
            this.btnOk.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            this.btnOk.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnOk.ForceTextToCenter = false;
            this.btnOk.ForeColor = Color.White;
            this.btnOk.ForeColorDefault = Color.FromArgb(255, 255, 255);
            this.btnOk.ForeColorSelected = Color.FromArgb(51, 51, 51);
            this.btnOk.ImageAlign = ContentAlignment.TopLeft;
            this.btnOk.ImageMargin = 4;
            this.btnOk.ImageOver_A = "";
            this.btnOk.ImageSrc_A = "";
            this.btnOk.ImageSrc_D = "";
            this.btnOk.KeepForecolor = false;
            this.btnOk.Location = new Point(86, 0);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(150, 40);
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
            this.btnCancel.BackColor = Color.FromArgb(51, 51, 51);
            this.btnCancel.BackColorDefault = Color.FromArgb(51, 51, 51);
            this.btnCancel.BackColorSelected = Color.FromArgb(250, 198, 28);
            this.btnCancel.BorderColor = Color.White;
            this.btnCancel.BorderStyle = BorderType.SINGLE_LINE;
            this.btnCancel.CharacterCasing = CharacterCasingEx.UPPER;
            this.btnCancel.ConcatDirection = ConcatDirection.VERTICAL;
            this.btnCancel.ConcatLabel = "";
            this.btnCancel.ConcatNum = 0;
            this.btnCancel.ConcatOrder = 0;
            this.btnCancel.Cursor = Cursors.Hand;
            this.btnCancel.Dock = DockStyle.Right;
            this.btnCancel.FlatAppearance.BorderColor = Color.White;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCancel.ForceTextToCenter = false;
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.ForeColorDefault = Color.FromArgb(255, 255, 255);
            this.btnCancel.ForeColorSelected = Color.FromArgb(51, 51, 51);
            this.btnCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnCancel.ImageMargin = 4;
            this.btnCancel.ImageOver_A = "";
            this.btnCancel.ImageSrc_A = "";
            this.btnCancel.ImageSrc_D = "";
            this.btnCancel.KeepForecolor = false;
            this.btnCancel.Location = new Point(236, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(150, 40);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.VerticalAlignment = StringAlignment.Center;
            // 
            // pnlBody
            // 
            this.pnlBody.BorderColor = Color.White;
            this.pnlBody.BorderStyle = BorderType.NONE;
            this.pnlBody.ChildControlsResizable = true;
            this.pnlBody.Controls.Add(this.pnlContent);
            this.pnlBody.Controls.Add(this.pnlBodyBottom);
            this.pnlBody.DimensionType = DimensionType.SCALABLE;
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Location = new Point(0, 35);
            this.pnlBody.LocationType = LocationType.SCALABLE;
            this.pnlBody.Margin = new Padding(0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new Size(386, 254);
            this.pnlBody.TabIndex = 4;
            // 
            // pnlContent
            // 
            this.pnlContent.BorderColor = Color.White;
            this.pnlContent.BorderStyle = BorderType.NONE;
            this.pnlContent.ChildControlsResizable = true;
            this.pnlContent.Controls.Add(this.lsvCustomers);
            this.pnlContent.Controls.Add(this.pnlImgForward);
            this.pnlContent.Controls.Add(this.pnlImgBack);
            this.pnlContent.DimensionType = DimensionType.SCALABLE;
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Location = new Point(0, 0);
            this.pnlContent.LocationType = LocationType.SCALABLE;
            this.pnlContent.Margin = new Padding(0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(386, 224);
            this.pnlContent.TabIndex = 1;
            // 
            // lsvCustomers
            // 
            this.lsvCustomers.BorderStyle = BorderStyle.None;
            this.lsvCustomers.Dock = DockStyle.Fill;
            this.lsvCustomers.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lsvCustomers.FullRowSelect = true;
            this.lsvCustomers.GridLines = true;
            this.lsvCustomers.Location = new Point(36, 0);
            this.lsvCustomers.Name = "lsvCustomers";
            this.lsvCustomers.Size = new Size(314, 224);
            this.lsvCustomers.TabIndex = 5;
            this.lsvCustomers.UseCompatibleStateImageBehavior = false;
            this.lsvCustomers.View = View.Details;
            // 
            // pnlImgForward
            // 
            this.pnlImgForward.BorderColor = Color.White;
            this.pnlImgForward.BorderStyle = BorderType.NONE;
            this.pnlImgForward.ChildControlsResizable = true;
            this.pnlImgForward.DimensionType = DimensionType.SCALABLE;
            this.pnlImgForward.Dock = DockStyle.Right;
            this.pnlImgForward.Location = new Point(350, 0);
            this.pnlImgForward.LocationType = LocationType.SCALABLE;
            this.pnlImgForward.Margin = new Padding(0);
            this.pnlImgForward.Name = "pnlImgForward";
            this.pnlImgForward.Size = new Size(36, 224);
            this.pnlImgForward.TabIndex = 4;
            // 
            // pnlImgBack
            // 
            this.pnlImgBack.BorderColor = Color.White;
            this.pnlImgBack.BorderStyle = BorderType.NONE;
            this.pnlImgBack.ChildControlsResizable = true;
            this.pnlImgBack.DimensionType = DimensionType.SCALABLE;
            this.pnlImgBack.Dock = DockStyle.Left;
            this.pnlImgBack.Location = new Point(0, 0);
            this.pnlImgBack.LocationType = LocationType.SCALABLE;
            this.pnlImgBack.Margin = new Padding(0);
            this.pnlImgBack.Name = "pnlImgBack";
            this.pnlImgBack.Size = new Size(36, 224);
            this.pnlImgBack.TabIndex = 3;
            // 
            // pnlBodyBottom
            // 
            this.pnlBodyBottom.BorderColor = Color.White;
            this.pnlBodyBottom.BorderStyle = BorderType.NONE;
            this.pnlBodyBottom.ChildControlsResizable = true;
            this.pnlBodyBottom.Controls.Add(this.lblSequence);
            this.pnlBodyBottom.DimensionType = DimensionType.SCALABLE;
            this.pnlBodyBottom.Dock = DockStyle.Bottom;
            this.pnlBodyBottom.Location = new Point(0, 224);
            this.pnlBodyBottom.LocationType = LocationType.SCALABLE;
            this.pnlBodyBottom.Margin = new Padding(0);
            this.pnlBodyBottom.Name = "pnlBodyBottom";
            this.pnlBodyBottom.Size = new Size(386, 30);
            this.pnlBodyBottom.TabIndex = 0;
            // 
            // lblSequence
            // 
            this.lblSequence.AutoEllipsis = true;
            this.lblSequence.BorderStyle = BorderType.NONE;
            this.lblSequence.CharacterCasing = CharacterCasingEx.NORMAL;
            this.lblSequence.DimensionType = DimensionType.SCALABLE;
            this.lblSequence.Dock = DockStyle.Fill;
            this.lblSequence.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblSequence.Location = new Point(0, 0);
            this.lblSequence.LocationType = LocationType.SCALABLE;
            this.lblSequence.Margin = new Padding(3, 0, 3, 0);
            this.lblSequence.Name = "lblSequence";
            this.lblSequence.Size = new Size(386, 30);
            this.lblSequence.TabIndex = 0;
            this.lblSequence.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FormSelectCustomer
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(386, 329);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.pnlHeader);
            this.Name = "FormSelectCustomer";
            this.pnlHeader.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlBodyBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
