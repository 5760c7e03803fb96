using System;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// The tabs of one customer-vehicle pair: customer, vehicle and works. This piece holds the
    /// constructor, the state, the views and the wiring of the handlers in FormTabs.cs and
    /// FormTabs.Handlers.cs.
    /// </summary>
    internal sealed partial class FormTabs : FormChildTemplate
    {
        #region Fields

        private EventHandler<TabViewEventArgs> ah;
        private EventHandler ai;

        private TabViewType currentTabView = TabViewType.Undefined;
        private TabViewType previousTabView = TabViewType.Undefined;
        private bool isWorkEdited;
        private bool isOperationEdited;

        private long selectedOperationRow_operationid = -1;
        private long selectedOperationRow_workid = -1;
        private long selectedOperationRow_operationType = -1;
        private string jsonFileName;
        private long isupportRequest_workid = -1;
        private long isupportRequest_operationid = -1;

        private FormMessage frmMessage;
        private FormMessageYesNo frmMessageYesNo;
        private FormSelectCustomer frmSelectCustomer;

        private CustomerDataGridManager customerDataGridManager;
        private VehicleDataGridManager vehicleDataGridManager;
        private Works works;
        private WorkDetails1 workDetails1;
        private WorkDetails2 workDetails2;
        private AddWorkDetails1 addWorkDetails1;
        private AddWorkDetails2 addWorkDetails2;
        private AddWorkOperations addWorkOperations;
        private Operations operations;
        private NewOperation newOperation;
        private OperationDetails operationDetails;
        private OperationAttachments operationAttachments;
        private AddOperationAttachments addOperationAttachments;

        #endregion Fields

        public FormTabs(Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
            : base(mdiParent, resizer, borderStyle)
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.InitializeComponent();
            this.SetDefaultAppearance();

            // Customer and vehicle stay read-only until their Edit button is pressed.
            this.customerDataGridManager = new CustomerDataGridManager(this.cdgMain,
                GlobalInt32SettingsHandler.GetValue("INPUT_FIELDS_MAX_LENGTH"), true);
            this.vehicleDataGridManager = new VehicleDataGridManager(this.vdgMain, "",
                GlobalInt32SettingsHandler.GetValue("VIN_VALUE_MAX_LENGTH"),
                GlobalInt32SettingsHandler.GetValue("PLATE_VALUE_MAX_LENGTH"), true);
            this.works = new Works(this.dgvWorks);
            this.workDetails1 = new WorkDetails1(this.dgvWorkDetails1);
            this.workDetails2 = new WorkDetails2(this.dgvWorkDetails2);
            this.operations = new Operations(this.dgvOperations);
            this.addWorkDetails1 = new AddWorkDetails1(this.dgvAddWorkDetails1);
            this.addWorkDetails2 = new AddWorkDetails2(this.dgvAddWorkDetails2);
            this.addWorkOperations = new AddWorkOperations(this.dgvAddWorkOperations);
            this.newOperation = new NewOperation(this.dgvNewOperation);
            this.operationDetails = new OperationDetails(this.dgvOperationDetails);
            this.operationAttachments = new OperationAttachments(this.dgvOperationAttachments);
            this.addOperationAttachments = new AddOperationAttachments(this.dgvAddOperationAttachments);
            foreach (DataGridViewManager manager in new DataGridViewManager[] { this.works, this.workDetails1, this.workDetails2,
                this.operations, this.addWorkDetails1, this.addWorkDetails2, this.addWorkOperations, this.newOperation,
                this.operationDetails, this.operationAttachments, this.addOperationAttachments })
            {
                manager.Init();
                manager.PropertyChanged += this.OnPropertyChangedNotified;
            }

            this.works.WorkRowDoubleClick += this.works_WorkRowDoubleClick;
            this.works.DeleteWorkCellClick += this.works_DeleteWorkCellClick;
            this.works.WorkRowDeleted += this.works_WorkRowDeleted;
            this.workDetails1.DgvFormatException += this.workDetails1_DgvFormatException;
            this.addWorkDetails1.DgvFormatException += this.addWorkDetails1_DgvFormatException;
            this.addWorkOperations.LoadCompleted += this.addWorkOperations_LoadCompleted;
            this.addWorkOperations.DeleteOperationCellClick += this.operations_DeleteOperationCellClick;
            this.addWorkOperations.PrintOperationCellClick += this.operations_PrintOperationCellClick;
            this.addWorkOperations.ExportOperationCellClick += this.operations_ExportOperationCellClick;
            this.operations.LoadCompleted += this.operations_LoadCompleted;
            this.operations.RowSelected += this.operations_RowSelected;
            this.operations.OperationRowDoubleClick += this.operations_OperationRowDoubleClick;
            this.operations.DeleteOperationCellClick += this.operations_DeleteOperationCellClick;
            this.operations.OperationRowDeleted += this.operations_OperationRowDeleted;
            this.operations.PrintOperationCellClick += this.operations_PrintOperationCellClick;
            this.operations.ExportOperationCellClick += this.operations_ExportOperationCellClick;
            this.newOperation.DgvFormatException += this.operation_DgvFormatException;
            this.operationDetails.DgvFormatException += this.operation_DgvFormatException;
            this.operationAttachments.DeleteAttachmentCellClick += this.operationAttachments_DeleteAttachmentCellClick;
            this.operationAttachments.AttachmentRowDeleted += this.operationAttachments_AttachmentRowDeleted;
            this.operationAttachments.ISupportRequestCreated += this.operationAttachments_ISupportRequestCreated;
            this.operationAttachments.PrintDiaSessionRecCellClick += this.operations_PrintOperationCellClick;
            this.operationAttachments.ExportDiaSessionRecCellClick += this.operations_ExportOperationCellClick;

            this.customerDataGridManager.PropertyChanged += this.OnPropertyChangedNotified;
            this.vehicleDataGridManager.PropertyChanged += this.OnPropertyChangedNotified;

            this.btnSaveCustomer.DataBindings.Add("Enabled", this, "IsCustomerEdited");
            this.btnSaveVehicle.DataBindings.Add("Enabled", this, "IsVehicleEdited");
            this.btnSaveWork.DataBindings.Add("Enabled", this, "IsWorkEdited");
            this.btnSaveOperation.DataBindings.Add("Enabled", this, "IsOperationEdited");

            this.tabTop.SelectedIndexChangedRequired += this.tabTop_SelectedIndexChangedRequired;
            this.tabTop.SelectedIndexChanged += this.tabTop_SelectedIndexChanged;
            this.tabTop.TabClicked += this.tabTop_TabClicked;

            this.btnSearchCustomer2.Click += this.btnSearchCustomer2_Click;
            this.btnEditCustomer.Click += this.btnEditCustomer_Click;
            this.btnSaveCustomer.Click += this.btnSaveCustomer_Click;
            this.btnSelectVehicle.Click += this.btnSelectVehicle_Click;
            this.btnEditVehicle.Click += this.btnEditVehicle_Click;
            this.btnSaveVehicle.Click += this.btnSaveVehicle_Click;
            this.btnAddWork.Click += this.btnAddWork_Click;
            this.btnSaveWork.Click += this.btnSaveWork_Click;
            this.btnAddOperation.Click += this.btnAddOperation_Click;
            this.btnAddAttachment.Click += this.btnAddAttachment_Click;
            this.btnSaveOperation.Click += this.btnSaveOperation_Click;
            this.btnOpenMatrixSession.Click += this.btnOpenMatrixSession_Click;
            this.btnOpenRECTxxSession.Click += this.btnOpenRECTxxSession_Click;
        }

        #region Properties

        public TabViewType CurrentView
        {
            get { return this.currentTabView; }
        }

        public TabViewType PreviousView
        {
            get { return this.previousTabView; }
        }

        /// <summary>
        /// Any of the four parts edited; setting it sets all four.
        /// </summary>
        public bool IsEdited
        {
            get { return this.IsCustomerEdited || this.IsVehicleEdited || this.IsWorkEdited || this.IsOperationEdited; }
            set
            {
                this.IsCustomerEdited = value;
                this.IsVehicleEdited = value;
                this.IsWorkEdited = value;
                this.IsOperationEdited = value;
            }
        }

        public bool IsCustomerEdited
        {
            get { return this.customerDataGridManager != null && this.customerDataGridManager.IsEdited; }
            set
            {
                if (this.customerDataGridManager != null)
                    this.customerDataGridManager.IsEdited = value;
                this.ReadSaveButtonState(this.btnSaveCustomer);
            }
        }

        public bool IsVehicleEdited
        {
            get { return this.vehicleDataGridManager != null && this.vehicleDataGridManager.IsEdited; }
            set
            {
                if (this.vehicleDataGridManager != null)
                    this.vehicleDataGridManager.IsEdited = value;
                this.ReadSaveButtonState(this.btnSaveVehicle);
            }
        }

        public bool IsWorkEdited
        {
            get
            {
                return this.isWorkEdited || IsAnyEdited(this.workDetails1, this.workDetails2, this.addWorkDetails1,
                    this.addWorkDetails2, this.addWorkOperations, this.operations);
            }
            set
            {
                this.isWorkEdited = value;
                SetEdited(value, this.workDetails1, this.workDetails2, this.addWorkDetails1,
                    this.addWorkDetails2, this.addWorkOperations, this.operations);
                this.ReadSaveButtonState(this.btnSaveWork);
            }
        }

        public bool IsOperationEdited
        {
            get
            {
                return this.isOperationEdited || IsAnyEdited(this.newOperation, this.operationDetails,
                    this.operationAttachments, this.addOperationAttachments);
            }
            set
            {
                this.isOperationEdited = value;
                SetEdited(value, this.newOperation, this.operationDetails, this.operationAttachments, this.addOperationAttachments);
                this.ReadSaveButtonState(this.btnSaveOperation);
            }
        }

        public bool RequiredCustomerFieldsAreEmpty
        {
            get { return FormAddCustomer.RequiredCustomerFieldsAreEmpty(this.cdgMain); }
        }

        public bool RequiredVehicleFieldsAreEmpty
        {
            get { return string.IsNullOrEmpty((this.vdgMain.PlateValue ?? "").Trim()); }
        }

        /// <summary>
        /// The vehicle of the pair loaded last; PrintService prints it on operations.
        /// </summary>
        public VehicleInfo VehicleInfo { get; private set; }

        #endregion Properties

        #region Views

        /// <summary>
        /// Shows the panel and the buttons of the view, selects its tab and tells FormMain, which
        /// keeps the view in its history when addToHistory is true.
        /// </summary>
        internal void SetCurrentTabView(TabViewType view, bool addToHistory = true)
        {
            this.previousTabView = this.currentTabView;
            this.currentTabView = view;

            this.SuspendLayout();

            this.pnlLoading.Visible = view == TabViewType.LoadData;
            this.pnlCustomer.Visible = view == TabViewType.CustomerInfo;
            this.pnlVehicle.Visible = view == TabViewType.VehicleInfo;
            this.pnlWorksInfo.Visible = view == TabViewType.WorksInfo;
            this.pnlWorkDetails.Visible = view == TabViewType.WorkDetails;
            this.pnlAddWork.Visible = view == TabViewType.AddWork;
            this.pnlAddOperation.Visible = view == TabViewType.AddOperation;
            this.pnlOperationDetails.Visible = view == TabViewType.OperationDetails;

            this.btnSearchCustomer2.Visible = view == TabViewType.CustomerInfo;
            this.btnEditCustomer.Visible = view == TabViewType.CustomerInfo;
            this.btnSaveCustomer.Visible = view == TabViewType.CustomerInfo;
            this.btnSelectVehicle.Visible = view == TabViewType.VehicleInfo;
            this.btnEditVehicle.Visible = view == TabViewType.VehicleInfo;
            this.btnSaveVehicle.Visible = view == TabViewType.VehicleInfo;
            this.btnAddWork.Visible = view == TabViewType.WorksInfo;
            this.btnEditWork.Visible = view == TabViewType.WorkDetails;
            this.btnSaveWork.Visible = view == TabViewType.WorkDetails || view == TabViewType.AddWork;
            this.btnAddOperation.Visible = view == TabViewType.WorkDetails || view == TabViewType.AddWork;
            this.btnAddAttachment.Visible = view == TabViewType.AddOperation || view == TabViewType.OperationDetails;
            this.btnSaveOperation.Visible = view == TabViewType.AddOperation || view == TabViewType.OperationDetails;
            // operations_RowSelected shows these for the selected session operation.
            this.btnOpenMatrixSession.Visible = false;
            this.btnOpenRECTxxSession.Visible = false;

            switch (view)
            {
                case TabViewType.CustomerInfo:
                    this.tabTop.SelectedIndex = 0;
                    break;
                case TabViewType.VehicleInfo:
                    this.tabTop.SelectedIndex = 1;
                    break;
                case TabViewType.LoadData:
                case TabViewType.Undefined:
                    this.pnlLoading.BringToFront();
                    break;
                default:
                    this.tabTop.SelectedIndex = 2;
                    break;
            }

            this.ResumeLayout(true);

            this.SetTabsSubtitles();

            if (this.Resizer != null)
                this.Resizer.ReorderButtonConcat(this);

            this.RaiseTabViewChanged(new TabViewEventArgs(view, addToHistory));
        }

        protected override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();
            this.LoadLangResources();
        }

        #endregion Views

        #region Customer and vehicle

        private void btnSearchCustomer2_Click(object sender, EventArgs e)
        {
            // The customer found becomes the one the next save writes and links to the vehicle.
            long customerid;
            if (this.SearchForCustomer(out customerid))
                Program.Globals.CustomerID = customerid;
        }

        private void btnEditCustomer_Click(object sender, EventArgs e)
        {
            this.customerDataGridManager.ReadOnly = false;
        }

        private void btnEditVehicle_Click(object sender, EventArgs e)
        {
            this.vehicleDataGridManager.ReadOnly = false;
        }

        #endregion Customer and vehicle

        #region Sessions

        /// <summary>
        /// Opens the viewer of the session operation operations_RowSelected keeps: the trip viewer
        /// for a matrix session, the REC viewers for the two REC session types.
        /// </summary>
        private void btnOpenMatrixSession_Click(object sender, EventArgs e)
        {
            TripGraphViewerProcLauncher.Start(this.selectedOperationRow_operationid, this.selectedOperationRow_workid);
        }

        private void btnOpenRECTxxSession_Click(object sender, EventArgs e)
        {
            if (this.selectedOperationRow_operationType == (long)OperationType.RECTxbeSession)
                RECTxxBattViewerProcLauncher.Start(this.selectedOperationRow_operationid, this.selectedOperationRow_workid);
            else
                RecTXTViewerProcLauncher.Start(this.selectedOperationRow_operationid, this.selectedOperationRow_workid);
        }

        #endregion Sessions

        #region Window messages

        /// <summary>
        /// The answer to the vehicle selection btnSelectVehicle_Click asks for: LParam 1 means
        /// data.xml holds the vehicle chosen, which fills the vehicle grid for saving. The
        /// browser's info request sends the iSupport request.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == GlobalMessages.Notify_Vehicle_Selection_Response.ToInt32())
            {
                TraceLogger.Instance.Info("NotifyVehicleSelectionResponse message received.");
                this.btnSelectVehicle.Enabled = true;

                data dataXml;
                if (m.LParam.ToInt32() == 1 && this.vdgMain.GetVehicleInfoFromDataXmlAfterSelection(out dataXml))
                {
                    this.vehicleDataGridManager.ReadOnly = false;
                    this.IsVehicleEdited = true;
                }

                this.RaiseSetForegroundRequested();
                this.BringToFront();
                Application.DoEvents();
            }
            else if (m.Msg == GlobalMessages.Notify_TBrowser_Info_Request.ToInt32())
            {
                TraceLogger.Instance.Info("Notify_TBrowser_Info_Request message received.");
                this.SendISupportRequest();
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// The browser operationAttachments_ISupportRequestCreated started has the request ready:
        /// the JSON file kept there is posted. A refused request opens the result dialog, whose
        /// registration (its OK) asks for another try; a request sent disables its row.
        /// </summary>
        private void SendISupportRequest()
        {
            GlobalMessages.StopHourglass(this.Handle);
            try
            {
                while (!ISupportRequestManager.Send(this.jsonFileName))
                {
                    using (var frmRequestRes = new ISupportRequestRes())
                    {
                        if (frmRequestRes.ShowDialog() != DialogResult.OK)
                            return;
                    }
                }
            }
            catch (Exception err)
            {
                TraceLogger.Instance.Error(err.ToString());
                using (this.frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_DIASESSION_ISUPPORT"),
                    GlobalResHandler.GetString("IDS_ISUPPORTREQ_SENDING_ERROR"), MessageType.Warning))
                    this.frmMessage.ShowDialog();
                return;
            }

            if (this.operationAttachments.DisableISupportRow(this.jsonFileName, this.isupportRequest_workid))
                this.LoadOperationData(this.isupportRequest_operationid, this.isupportRequest_workid);
        }

        #endregion Window messages

        #region Helpers

        private void ReadSaveButtonState(Control button)
        {
            if (button != null && button.DataBindings["Enabled"] != null)
                button.DataBindings["Enabled"].ReadValue();
        }

        private static bool IsAnyEdited(params DataGridViewManager[] managers)
        {
            foreach (DataGridViewManager manager in managers)
            {
                if (manager != null && manager.IsEdited)
                    return true;
            }

            return false;
        }

        private static void SetEdited(bool value, params DataGridViewManager[] managers)
        {
            foreach (DataGridViewManager manager in managers)
            {
                if (manager != null)
                    manager.IsEdited = value;
            }
        }

        #endregion Helpers
    }
}
