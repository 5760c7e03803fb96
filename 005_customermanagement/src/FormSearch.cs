using System;
using System.Drawing;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// The search view: a filter box over the list of customer-vehicle pairs (002 Search). A
    /// double-click or the open button opens the pair; the add button starts a new customer.
    /// </summary>
    internal class FormSearch : FormChildTemplate
    {
        private FormMessage frmMessage;
        private FormMessageYesNo frmMessageYesNo;
        private Search search;
        private bool loaded;

        private TgrPanel pnlSearchBox;
        private TgrPanel pnlSearchIcon;
        private TextBox txtSearch;
        private TgrDataGridView dgvSearch;
        private TgrButton btnAddNewItem;

        public FormSearch(Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
            : base(mdiParent, resizer, borderStyle)
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.InitializeComponent();
            this.SetDefaultAppearance();

            this.search = new Search(this.dgvSearch);
            this.search.Init();
            this.search.SearchRowDoubleClick += this.search_SearchRowDoubleClick;
            this.search.SearchDeleteCellClick += this.search_SearchDeleteCellClick;
            this.search.SearchRowDeleted += this.search_SearchRowDeleted;

            this.txtSearch.TextChanged += this.txtSearch_TextChanged;
            this.btnAddNewItem.Click += this.btnAddNewItem_Click;
        }

        public event EventHandler<CustomerVehiclePairEventArgs> SearchRowDoubleClick;

        public event EventHandler ButtonAddNewItemClick;

        public string TextBox_Text
        {
            get { return this.txtSearch.Text; }
            set { this.txtSearch.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Shows the pairs matching the filter, or the text in the box when the filter is empty.
        /// The list is read from the database the first time.
        /// </summary>
        public void Filter(string filter)
        {
            if (!this.loaded)
                this.LoadData();

            this.search.Filter(string.IsNullOrEmpty(filter) ? this.txtSearch.Text : filter);
        }

        /// <summary>
        /// Reads the list again from the database and applies the text in the box.
        /// </summary>
        public void LoadData()
        {
            // Search fills the grid through Invoke, which needs the grid's window handle.
            if (!this.dgvSearch.IsHandleCreated)
                this.dgvSearch.CreateControl();
            this.loaded = this.search.LoadSynchronously();
            this.search.Filter(this.txtSearch.Text);
        }

        public void ResetTextBox()
        {
            this.txtSearch.Text = string.Empty;
        }

        protected override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();
            this.btnAddNewItem.Text = GlobalResHandler.GetString("IDS_ADD_CUSTOMER_TITLE");
        }

        private void btnAddNewItem_Click(object sender, EventArgs e)
        {
            EventHandler handler = this.ButtonAddNewItemClick;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void search_SearchDeleteCellClick(object sender, DeleteSearchEventArgs e)
        {
            using (this.frmMessageYesNo = new FormMessageYesNo(GlobalResHandler.GetString("IDS_DELETE"),
                GlobalResHandler.GetString("IDS_DELETE_CUSTOMER_VEHICLE_QUESTION"), MessageType.Question, false))
            {
                e.Cancel = this.frmMessageYesNo.ShowDialog() != DialogResult.OK;
            }
        }

        private void search_SearchRowDeleted(object sender, DeleteSearchResultEventArgs e)
        {
            this.LoadData();
            if (e.Success)
                return;

            using (this.frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_DELETE"),
                GlobalResHandler.GetString("IDS_DELETE_CUSTOMER_VEHICLE_FAILURE"), MessageType.Error))
            {
                this.frmMessage.ShowDialog();
            }
        }

        private void search_SearchRowDoubleClick(object sender, CustomerVehiclePairEventArgs e)
        {
            EventHandler<CustomerVehiclePairEventArgs> handler = this.SearchRowDoubleClick;
            if (handler != null)
                handler(this, e);
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            if (this.loaded)
                this.search.Filter(this.txtSearch.Text);
        }

        private void InitializeComponent()
        {
            this.pnlSearchBox = new TgrPanel();
            this.pnlSearchIcon = new TgrPanel();
            this.txtSearch = new TextBox();
            this.dgvSearch = new TgrDataGridView();
            this.btnAddNewItem = new TgrButton();
            this.pnlButtons.SuspendLayout();
            this.pnlSearchBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnAddNewItem);
            // 
            // pnlSearchBox
            // 
            this.pnlSearchBox.BackColor = Color.FromArgb(233, 233, 233);
            this.pnlSearchBox.BorderColor = Color.White;
            this.pnlSearchBox.BorderStyle = BorderType.None;
            this.pnlSearchBox.Controls.Add(this.txtSearch);
            this.pnlSearchBox.Controls.Add(this.pnlSearchIcon);
            this.pnlSearchBox.DimensionType = DimensionType.Proportional;
            this.pnlSearchBox.Dock = DockStyle.Top;
            this.pnlSearchBox.LocationType = LocationType.Proportional;
            this.pnlSearchBox.Name = "pnlSearchBox";
            this.pnlSearchBox.Padding = new Padding(8);
            this.pnlSearchBox.Size = new Size(800, 48);
            this.pnlSearchBox.TabIndex = 0;
            // 
            // pnlSearchIcon
            // 
            this.pnlSearchIcon.BackgroundImage = global::customermanagement.Properties.Resources.Trova_32_A;
            this.pnlSearchIcon.BackgroundImageLayout = ImageLayout.Zoom;
            this.pnlSearchIcon.BorderColor = Color.White;
            this.pnlSearchIcon.BorderStyle = BorderType.None;
            this.pnlSearchIcon.DimensionType = DimensionType.Proportional;
            this.pnlSearchIcon.Dock = DockStyle.Left;
            this.pnlSearchIcon.LocationType = LocationType.Proportional;
            this.pnlSearchIcon.Name = "pnlSearchIcon";
            this.pnlSearchIcon.Size = new Size(32, 32);
            // 
            // txtSearch
            // 
            this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSearch.Dock = DockStyle.Fill;
            this.txtSearch.Font = new Font("Verdana", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.TabIndex = 0;
            // 
            // dgvSearch
            // 
            this.dgvSearch.AllowUserToAddRows = false;
            this.dgvSearch.AllowUserToDeleteRows = false;
            this.dgvSearch.AllowUserToResizeRows = false;
            this.dgvSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSearch.CellAlternateBackColor = Color.FromArgb(233, 233, 233);
            this.dgvSearch.CellAlternateForeColor = Color.FromArgb(51, 51, 51);
            this.dgvSearch.CellBackColor = Color.White;
            this.dgvSearch.CellForeColor = Color.FromArgb(51, 51, 51);
            this.dgvSearch.ColumnHeaderBackColor = Color.FromArgb(51, 51, 51);
            this.dgvSearch.ColumnHeaderForeColor = Color.White;
            this.dgvSearch.Dock = DockStyle.Fill;
            this.dgvSearch.IsEdited = false;
            this.dgvSearch.MultiSelect = false;
            this.dgvSearch.Name = "dgvSearch";
            this.dgvSearch.RowHeadersVisible = false;
            this.dgvSearch.Selectable = true;
            this.dgvSearch.Size = new Size(800, 416);
            this.dgvSearch.TabIndex = 1;
            // 
            // btnAddNewItem
            // 
            this.btnAddNewItem.AutoEllipsis = true;
            this.btnAddNewItem.BackColor = Color.FromArgb(51, 51, 51);
            this.btnAddNewItem.BackColorDefault = Color.FromArgb(51, 51, 51);
            this.btnAddNewItem.BackColorSelected = Color.FromArgb(250, 198, 28);
            this.btnAddNewItem.BorderColor = Color.White;
            this.btnAddNewItem.BorderStyle = BorderType.None;
            this.btnAddNewItem.CharacterCasing = CharacterCasingEx.Upper;
            this.btnAddNewItem.Cursor = Cursors.Hand;
            this.btnAddNewItem.Dock = DockStyle.Right;
            this.btnAddNewItem.FlatAppearance.BorderColor = Color.White;
            this.btnAddNewItem.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            this.btnAddNewItem.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            this.btnAddNewItem.FlatStyle = FlatStyle.Flat;
            this.btnAddNewItem.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnAddNewItem.ForeColor = Color.White;
            this.btnAddNewItem.ForeColorDefault = Color.White;
            this.btnAddNewItem.ForeColorSelected = Color.FromArgb(51, 51, 51);
            this.btnAddNewItem.Name = "btnAddNewItem";
            this.btnAddNewItem.Size = new Size(200, 40);
            this.btnAddNewItem.TabIndex = 0;
            this.btnAddNewItem.TextAlign = ContentAlignment.MiddleLeft;
            this.btnAddNewItem.UseVisualStyleBackColor = false;
            this.btnAddNewItem.VerticalAlignment = StringAlignment.Center;
            // 
            // FormSearch
            // 
            this.ClientSize = new Size(800, 504);
            this.Controls.Add(this.dgvSearch);
            this.Controls.Add(this.pnlSearchBox);
            this.Controls.SetChildIndex(this.dgvSearch, 0);
            this.Name = "FormSearch";
            this.pnlSearchBox.ResumeLayout(false);
            this.pnlSearchBox.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
