using System.Drawing;
using System.Windows.Forms;
using mivarex;

namespace customermanagement
{
    internal sealed partial class FormTabs
    {
        private System.ComponentModel.IContainer components;

        private CustomTab tabTop;
        private TgrPanel pnlLoading;
        private TgrLabel lblLoading;
        private TgrPanel pnlCustomer;
        private CustomerDataGrid cdgMain;
        private TgrPanel pnlVehicle;
        private VehicleDataGrid vdgMain;
        private TgrPanel pnlWorksInfo;
        private TgrDataGridView dgvWorks;
        private TgrPanel pnlWorkDetails;
        private TgrDataGridView dgvWorkDetails1;
        private TgrDataGridView dgvWorkDetails2;
        private TgrDataGridView dgvOperations;
        private TgrPanel pnlAddWork;
        private TgrDataGridView dgvAddWorkDetails1;
        private TgrDataGridView dgvAddWorkDetails2;
        private TgrDataGridView dgvAddWorkOperations;
        private TgrPanel pnlAddOperation;
        private TgrDataGridView dgvNewOperation;
        private TgrDataGridView dgvAddOperationAttachments;
        private TgrPanel pnlOperationDetails;
        private TgrDataGridView dgvOperationDetails;
        private TgrDataGridView dgvOperationAttachments;

        private TgrButton btnSearchCustomer2;
        private TgrButton btnEditCustomer;
        private TgrButton btnSaveCustomer;
        private TgrButton btnSelectVehicle;
        private TgrButton btnEditVehicle;
        private TgrButton btnSaveVehicle;
        private TgrButton btnAddWork;
        private TgrButton btnEditWork;
        private TgrButton btnSaveWork;
        private TgrButton btnAddOperation;
        private TgrButton btnAddAttachment;
        private TgrButton btnSaveOperation;
        private TgrButton btnOpenMatrixSession;
        private TgrButton btnOpenRECTxxSession;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabTop = new CustomTab();
            this.pnlLoading = NewPanel("pnlLoading");
            this.lblLoading = new TgrLabel();
            this.pnlCustomer = NewPanel("pnlCustomer");
            this.cdgMain = new CustomerDataGrid();
            this.pnlVehicle = NewPanel("pnlVehicle");
            this.vdgMain = new VehicleDataGrid();
            this.pnlWorksInfo = NewPanel("pnlWorksInfo");
            this.dgvWorks = NewGrid("dgvWorks", DockStyle.Fill, 0);
            this.pnlWorkDetails = NewPanel("pnlWorkDetails");
            this.dgvWorkDetails1 = NewGrid("dgvWorkDetails1", DockStyle.Top, 90);
            this.dgvWorkDetails2 = NewGrid("dgvWorkDetails2", DockStyle.Top, 90);
            this.dgvOperations = NewGrid("dgvOperations", DockStyle.Fill, 0);
            this.pnlAddWork = NewPanel("pnlAddWork");
            this.dgvAddWorkDetails1 = NewGrid("dgvAddWorkDetails1", DockStyle.Top, 90);
            this.dgvAddWorkDetails2 = NewGrid("dgvAddWorkDetails2", DockStyle.Top, 90);
            this.dgvAddWorkOperations = NewGrid("dgvAddWorkOperations", DockStyle.Fill, 0);
            this.pnlAddOperation = NewPanel("pnlAddOperation");
            this.dgvNewOperation = NewGrid("dgvNewOperation", DockStyle.Top, 180);
            this.dgvAddOperationAttachments = NewGrid("dgvAddOperationAttachments", DockStyle.Fill, 0);
            this.pnlOperationDetails = NewPanel("pnlOperationDetails");
            this.dgvOperationDetails = NewGrid("dgvOperationDetails", DockStyle.Top, 180);
            this.dgvOperationAttachments = NewGrid("dgvOperationAttachments", DockStyle.Fill, 0);
            this.btnSearchCustomer2 = NewButton("btnSearchCustomer2");
            this.btnEditCustomer = NewButton("btnEditCustomer");
            this.btnSaveCustomer = NewButton("btnSaveCustomer");
            this.btnSelectVehicle = NewButton("btnSelectVehicle");
            this.btnEditVehicle = NewButton("btnEditVehicle");
            this.btnSaveVehicle = NewButton("btnSaveVehicle");
            this.btnAddWork = NewButton("btnAddWork");
            this.btnEditWork = NewButton("btnEditWork");
            this.btnSaveWork = NewButton("btnSaveWork");
            this.btnAddOperation = NewButton("btnAddOperation");
            this.btnAddAttachment = NewButton("btnAddAttachment");
            this.btnSaveOperation = NewButton("btnSaveOperation");
            this.btnOpenMatrixSession = NewButton("btnOpenMatrixSession");
            this.btnOpenRECTxxSession = NewButton("btnOpenRECTxxSession");
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabTop
            // 
            this.tabTop.Controls.Add(new CustomTabItem());
            this.tabTop.Controls.Add(new CustomTabItem());
            this.tabTop.Controls.Add(new CustomTabItem());
            this.tabTop.Dock = DockStyle.Top;
            this.tabTop.Location = new Point(0, 0);
            this.tabTop.Name = "tabTop";
            this.tabTop.Size = new Size(800, 110);
            this.tabTop.TabIndex = 0;
            // 
            // lblLoading
            // 
            this.lblLoading.BorderStyle = BorderType.None;
            this.lblLoading.CharacterCasing = CharacterCasingEx.Normal;
            this.lblLoading.DimensionType = DimensionType.Proportional;
            this.lblLoading.Dock = DockStyle.Fill;
            this.lblLoading.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading.ForeColor = Color.FromArgb(51, 51, 51);
            this.lblLoading.LocationType = LocationType.Proportional;
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.TextAlign = ContentAlignment.MiddleCenter;
            this.pnlLoading.Controls.Add(this.lblLoading);
            // 
            // cdgMain, vdgMain
            // 
            this.cdgMain.DimensionType = DimensionType.Relative;
            this.cdgMain.Dock = DockStyle.Fill;
            this.cdgMain.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cdgMain.IsEdited = false;
            this.cdgMain.LocationType = LocationType.Relative;
            this.cdgMain.Name = "cdgMain";
            this.cdgMain.ReadOnly = true;
            this.pnlCustomer.Controls.Add(this.cdgMain);
            this.vdgMain.DimensionType = DimensionType.Relative;
            this.vdgMain.Dock = DockStyle.Fill;
            this.vdgMain.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.vdgMain.IsEdited = false;
            this.vdgMain.LocationType = LocationType.Relative;
            this.vdgMain.Name = "vdgMain";
            this.vdgMain.ReadOnly = true;
            this.pnlVehicle.Controls.Add(this.vdgMain);
            // 
            // works panels: the fill grid is added first, so the top grids dock above it
            // 
            this.pnlWorksInfo.Controls.Add(this.dgvWorks);
            this.pnlWorkDetails.Controls.Add(this.dgvOperations);
            this.pnlWorkDetails.Controls.Add(this.dgvWorkDetails2);
            this.pnlWorkDetails.Controls.Add(this.dgvWorkDetails1);
            this.pnlAddWork.Controls.Add(this.dgvAddWorkOperations);
            this.pnlAddWork.Controls.Add(this.dgvAddWorkDetails2);
            this.pnlAddWork.Controls.Add(this.dgvAddWorkDetails1);
            this.pnlAddOperation.Controls.Add(this.dgvAddOperationAttachments);
            this.pnlAddOperation.Controls.Add(this.dgvNewOperation);
            this.pnlOperationDetails.Controls.Add(this.dgvOperationAttachments);
            this.pnlOperationDetails.Controls.Add(this.dgvOperationDetails);
            // 
            // pnlButtons: docked right, the first added stands rightmost
            // 
            this.pnlButtons.Controls.Add(this.btnSaveCustomer);
            this.pnlButtons.Controls.Add(this.btnEditCustomer);
            this.pnlButtons.Controls.Add(this.btnSearchCustomer2);
            this.pnlButtons.Controls.Add(this.btnSaveVehicle);
            this.pnlButtons.Controls.Add(this.btnEditVehicle);
            this.pnlButtons.Controls.Add(this.btnSelectVehicle);
            this.pnlButtons.Controls.Add(this.btnSaveWork);
            this.pnlButtons.Controls.Add(this.btnAddOperation);
            this.pnlButtons.Controls.Add(this.btnEditWork);
            this.pnlButtons.Controls.Add(this.btnAddWork);
            this.pnlButtons.Controls.Add(this.btnSaveOperation);
            this.pnlButtons.Controls.Add(this.btnAddAttachment);
            this.pnlButtons.Controls.Add(this.btnOpenMatrixSession);
            this.pnlButtons.Controls.Add(this.btnOpenRECTxxSession);
            // 
            // FormTabs
            // 
            this.ClientSize = new Size(800, 504);
            this.Controls.Add(this.tabTop);
            this.Controls.Add(this.pnlLoading);
            this.Controls.Add(this.pnlCustomer);
            this.Controls.Add(this.pnlVehicle);
            this.Controls.Add(this.pnlWorksInfo);
            this.Controls.Add(this.pnlWorkDetails);
            this.Controls.Add(this.pnlAddWork);
            this.Controls.Add(this.pnlAddOperation);
            this.Controls.Add(this.pnlOperationDetails);
            // The tab strip and the button strip dock first, the view panels fill what is left.
            this.Controls.SetChildIndex(this.pnlButtons, this.Controls.Count - 1);
            this.Controls.SetChildIndex(this.tabTop, this.Controls.Count - 2);
            this.Name = "FormTabs";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private static TgrPanel NewPanel(string name)
        {
            var panel = new TgrPanel();
            panel.BorderColor = Color.White;
            panel.BorderStyle = BorderType.None;
            panel.ChildControlsResizable = true;
            panel.DimensionType = DimensionType.Proportional;
            panel.Dock = DockStyle.Fill;
            panel.LocationType = LocationType.Proportional;
            panel.Margin = new Padding(0);
            panel.Name = name;
            panel.Visible = false;
            return panel;
        }

        private static TgrDataGridView NewGrid(string name, DockStyle dock, int height)
        {
            var grid = new TgrDataGridView();
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            grid.CellAlternateBackColor = Color.FromArgb(233, 233, 233);
            grid.CellAlternateForeColor = Color.FromArgb(51, 51, 51);
            grid.CellBackColor = Color.White;
            grid.CellForeColor = Color.FromArgb(51, 51, 51);
            grid.ColumnHeaderBackColor = Color.FromArgb(51, 51, 51);
            grid.ColumnHeaderForeColor = Color.White;
            grid.Dock = dock;
            grid.IsEdited = false;
            grid.MultiSelect = false;
            grid.Name = name;
            grid.RowHeadersVisible = false;
            if (height > 0)
                grid.Size = new Size(800, height);
            return grid;
        }

        private static TgrButton NewButton(string name)
        {
            var button = new TgrButton();
            button.AutoEllipsis = true;
            button.BackColor = Color.FromArgb(51, 51, 51);
            button.BackColorDefault = Color.FromArgb(51, 51, 51);
            button.BackColorSelected = Color.FromArgb(250, 198, 28);
            button.BorderColor = Color.White;
            button.BorderStyle = BorderType.None;
            button.CharacterCasing = CharacterCasingEx.Upper;
            button.Cursor = Cursors.Hand;
            button.Dock = DockStyle.Right;
            button.FlatAppearance.BorderColor = Color.White;
            button.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            button.FlatStyle = FlatStyle.Flat;
            button.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            button.ForeColor = Color.White;
            button.ForeColorDefault = Color.White;
            button.ForeColorSelected = Color.FromArgb(51, 51, 51);
            button.Name = name;
            button.Size = new Size(152, 40);
            button.TextAlign = ContentAlignment.MiddleLeft;
            button.UseVisualStyleBackColor = false;
            button.VerticalAlignment = StringAlignment.Center;
            button.Visible = false;
            return button;
        }
    }
}
