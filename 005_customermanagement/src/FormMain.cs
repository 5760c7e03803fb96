/*
 * Runs the application's main window as a lazily created singleton that hosts embedded child forms
 * and switches between them. The constructor shows only a layer form; on the first idle, a
 * background worker posts Init back to the UI thread, which builds the search, tabs, add-customer
 * and add-vehicle forms, wires their events and raises InitializationCompleted. The Init...Mode
 * methods read data.xml, fill Program.Globals and pick the Search or Tabs view, so they must run
 * after Init, because SetCurrentMainView dereferences every embedded form without a null check.
 * SetCurrentMainView and tab changes push onto ChildFormsHistory, which Back pops and Home clears.
 * WndProc forwards custom window messages to child forms, or waits for external viewer processes
 * to exit before taking focus back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using cmdatahandler;
using pelvozo;
using mivarex;
using WindowMessagingHandler;

namespace customermanagement
{
    internal partial class FormMain : FormParentTemplate
    {
        /// <summary>
        /// Fixed message number compared with m.Msg in WndProc; when it arrives, the search form
        /// reloads its data. Unlike the other handled messages, it is a constant here and not a
        /// value read from GlobalMessages.
        /// </summary>
        private const int RecGarageDataReadyMessage = 0x8001;

        /// <summary>
        /// Both fields start as Undefined. SetCurrentMainView copies the current value into the
        /// previous one before assigning the new view, so PreviousView is the view shown just
        /// before the latest switch, whether or not that switch was added to history.
        /// </summary>
        private MainViewType currentMainView;
        private MainViewType previousMainView;

        /// <summary>
        /// Raised once by RaiseInitializationCompleted at the end of a successful Init, on the UI
        /// thread. Subscribers must attach before the first idle cycle after construction, or they
        /// miss it.
        /// </summary>
        public event EventHandler InitializationCompleted;

        /// <summary>
        /// Holds boxed MainViewType and TabViewType values, with the top entry being the screen
        /// currently shown. SetCurrentMainView pushes when addToHistory is true,
        /// frmTabs_TabViewChanged pushes when the event asks for it, the Back handler pops, and
        /// Home and a completed vehicle add clear it.
        /// </summary>
        public readonly Stack<object> ChildFormsHistory;

        #region Embedded external forms instance declarations

        /// <summary>
        /// Apart from frmLayer, which the constructor creates, these stay null until Init runs.
        /// frmMessageYesNo is replaced by a new instance for every confirmation and disposed by its
        /// using block, so it is only meaningful while a dialog is open.
        /// </summary>
        private FormAddCustomer frmAddCustomer;
        private FormAddVehicle frmAddVehicle;
        private FormLayer frmLayer;
        private FormMessageYesNo frmMessageYesNo;
        private FormPdfViewer frmPdfViewer;
        private FormSearch frmSearch;
        private FormTabs frmTabs;

        #endregion Embedded external forms instance declarations
        #region Native methods

        /// <summary>
        /// Shell lookup of the program associated with a file. A return value greater than 32 means
        /// success, with the program path written into lpResult; the caller supplies a
        /// StringBuilder with a capacity of 260 characters.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        private static extern IntPtr FindExecutable(string lpFile, string lpDirectory, [Out] StringBuilder lpResult);

        #endregion Native methods
        #region Constructors

        /// <summary>
        /// Protected, so instances are created only through Instance. The order matters: styles are
        /// set and designer controls are built first, then the brand icon and appearance are
        /// applied, then the layer form is shown, and the idle hook that starts Init is registered
        /// last.
        /// </summary>
        protected FormMain() : base(GlobalTgresize4.Instance.Resizer)
        {
            previousMainView = MainViewType.Undefined;
            currentMainView = MainViewType.Undefined;

            this.ChildFormsHistory = new Stack<object>();

            // Enable double-buffered painting.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            
            // Set special styles
            string iconName = string.Format("cm_{0}", GlobalBrandyLiteManager.Instance.Variable.BRAND_Logo_ID);
            // The icon resource name is "cm_" followed by the brand logo ID; for example, logo ID
            // 7 looks up "cm_7". A missing resource, or one that is not an Icon, makes the "as"
            // cast yield null, and the default cm icon is used.
            var res = global::customermanagement.Properties.Resources.ResourceManager.GetObject(iconName) as System.Drawing.Icon;
            this.Icon = res ?? global::customermanagement.Properties.Resources.cm;

            // Sets the title text from resources and applies the brand logo; see LoadLangResources
            // and CustomizeByBrand.
            SetDefaultAppearance();
            
            // Intialize embedded forms 
            frmLayer = new FormLayer(this, this.Resizer, BorderStyle.None);
            // The layer is the only embedded form created and shown before Init, so it fills the
            // window while the other forms are built. The first SetCurrentMainView call hides it
            // and sends it to the back.
            frmLayer.Dock = DockStyle.Fill;
            frmLayer.WindowState = FormWindowState.Normal;
            frmLayer.BringToFront();
            frmLayer.Show();
            // Pumps pending messages so the layer can paint before the constructor returns.
            Application.DoEvents();

            // Hooked here and removed by the handler itself, so Init is scheduled only once, after
            // the message loop has started and reaches its first idle.
            Application.Idle += new EventHandler(Application_Idle);
        }

        #endregion Constructors
        #region Singleton stuff

        /// <summary>
        /// Volatile, so the double-checked read below sees a fully published instance on other
        /// threads.
        /// </summary>
        private static volatile FormMain instance;
        private static object syncRoot = new object();
        
        /// <summary>
        /// Singleton thread mode.
        /// </summary>
        public static FormMain Instance 
        {
            get
            {
                // The first check avoids taking the lock once the instance exists. The second
                // check, made under the lock, stops two threads that both saw null from each
                // constructing a form.
                if (instance == null) 
                {
                    lock (syncRoot) 
                    {
                        if (instance == null) 
                            instance = new FormMain();
                    }
                }
                return instance;
            }
        }
        
        #endregion Singleton stuff
        #region Properties

        public MainViewType CurrentView
        {
            get { return currentMainView; }
        }

        /// <summary>
        /// Checked by the close-button handler: when it is true, closing is cancelled and the
        /// window is parked off-screen. DoClose looks at Program.BackgroundModeActivated instead of
        /// this property.
        /// </summary>
        public bool IsBackgroundMode
        {
            get; internal set;
        }

        /// <summary>
        /// The getter ORs the three per-form flags, and the setter writes the same value to all
        /// three. Each per-form property ignores a null form, so before Init the getter returns
        /// false and the setter has no effect.
        /// </summary>
        public bool IsEdited
        {
            get { return IsFrmAddCustomerEdited || IsFrmAddVehicleEdited || IsFrmTabsEdited; }
            internal set
            {
                this.IsFrmAddCustomerEdited = value;
                this.IsFrmAddVehicleEdited = value;
                this.IsFrmTabsEdited = value;
            }
        }

        public bool IsFrmAddCustomerEdited
        {
            get { return frmAddCustomer != null ? frmAddCustomer.IsEdited : false; }
            private set
            {
                if (frmAddCustomer != null)
                    frmAddCustomer.IsEdited = value;
            }
        }

        public bool IsFrmAddVehicleEdited
        {
            get { return frmAddVehicle != null ? frmAddVehicle.IsEdited : false; }
            private set
            {
                if (frmAddVehicle != null)
                    frmAddVehicle.IsEdited = value;
            }
        }

        public bool IsFrmTabsEdited
        {
            get { return frmTabs != null ? frmTabs.IsEdited : false; }
            private set
            {
                if (frmTabs != null)
                    frmTabs.IsEdited = value;
            }
        }

        public MainViewType PreviousView
        {
            get { return previousMainView; }
        }

        #endregion Properties
        #region Overridden methods

        /// <summary>
        /// Repositions this form through the base class, then cascades the same start-position
        /// logic to every embedded form, including the layer and the confirmation dialog field.
        /// </summary>
        public override void MoveToStartPositionFormContainerDialog()
        {
            base.MoveToStartPositionFormContainerDialog();
            // Resize/move automatically embedded post-built forms
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmSearch);
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmTabs);
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmAddCustomer);
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmAddVehicle);
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmMessageYesNo);
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmPdfViewer);
            TgrFormEx.MoveToStartPositionFormContainerCascade(frmLayer);
        }

        /// <summary>
        /// Normal start: reads data.xml from the default location (empty path), clears all session
        /// info globals, stores the IDs and plate, then picks the first screen. For example,
        /// idcliente "12" and idveicolo "" give 12 and -1; because they are not both ≤ 0, Tabs
        /// opens with LoadData(12, -1).
        /// </summary>
        internal void InitDefaultMode()
        {
            // Retrieve info from data.xml
            data info;
            // A failed read is only logged; execution continues and reads the IDs and plate from
            // info anyway.
            if (!dataxmlInfo.Retrieve(out info, ""))
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            else
                TraceLogger.Instance.Info("Info retrieved from data.xml: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    new Object[]{info.vehicles.idcliente, info.vehicles.idveicolo, info.vehicles.targa});
            
            long customerValue;
            // TryParse fails on null, empty, non-numeric or out-of-range text, and such IDs become
            // -1. Below, both -1 and 0 count as "no ID".
            if (!long.TryParse(info.vehicles.idcliente, out customerValue))
                customerValue = -1;

            long vehicleValue;
            if (!long.TryParse(info.vehicles.idveicolo, out vehicleValue))
                vehicleValue = -1;

            string plateValue = info.vehicles.targa;
            // The plate is handed to the add-vehicle form on both branches, before any view
            // switch.
            this.frmAddVehicle.Plate = plateValue;
            
            // Normal mode drops all six session info objects. The save modes below leave them as
            // they are.
            Program.Globals.CurrentMode = Mode.Normal;
            Program.Globals.DiaSessionInfoInstance = null;
            Program.Globals.MaintenanceInfoInstance = null;
            Program.Globals.TestInfoInstance = null;
            Program.Globals.MatrixSessionInfoInstance = null;
            Program.Globals.RECTxxSessionInfoInstance = null;
            Program.Globals.RECTxbeSessionInfoInstance = null;
            
            // Try filling main data
            Program.Globals.SearchKey = plateValue;
            Program.Globals.CustomerID = customerValue;
            Program.Globals.VehicleID = vehicleValue;
            
            // Check if customerValue and vehicleValue are valid and set the initial visual status
            if (customerValue <= 0 && vehicleValue <= 0)
            {
                // No usable ID on either side: the search list opens unfiltered, and the tabs form
                // is set back to WorksInfo so it starts there when it is next shown.
                this.SetCurrentMainView(MainViewType.Search);
                this.frmSearch.Filter("");
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
            else
            {
                // The main view switches to Tabs without a history push. The LoadData tab is shown
                // while LoadData runs, then WorksInfo is selected. A single valid ID is enough for
                // this branch, and the other ID is passed on as -1 or 0.
                this.SetCurrentMainView(MainViewType.Tabs, false);
                this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
                this.frmTabs.LoadData(customerValue, vehicleValue);
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
        }

        /// <summary>
        /// Same data.xml read and global setup as the normal start, but it always opens
        /// AddCustomer, pushing it onto history. The parsed IDs are stored in the globals but do
        /// not affect which view opens.
        /// </summary>
        internal void InitDefaultMode_AddCustomer()
        {
            // Retrieve info from data.xml
            data info;
            if (!dataxmlInfo.Retrieve(out info, ""))
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            else
                TraceLogger.Instance.Info("Info retrieved from data.xml: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    new Object[]{info.vehicles.idcliente, info.vehicles.idveicolo, info.vehicles.targa});

            long customerValue;
            if (!long.TryParse(info.vehicles.idcliente, out customerValue))
                customerValue = -1;

            long vehicleValue;
            if (!long.TryParse(info.vehicles.idveicolo, out vehicleValue))
                vehicleValue = -1;

            string plateValue = info.vehicles.targa;
            // Both add forms are cleared, as the search view's Add button does, so the new customer
            // and vehicle start from empty fields with the plate of data.xml.
            this.frmAddCustomer.ResetAllFields();
            this.frmAddVehicle.ResetAllFields();
            this.frmAddVehicle.Plate = plateValue;
            Program.Globals.CurrentMode = Mode.Normal;
            Program.Globals.DiaSessionInfoInstance = null;
            Program.Globals.MaintenanceInfoInstance = null;
            Program.Globals.TestInfoInstance = null;
            Program.Globals.MatrixSessionInfoInstance = null;
            Program.Globals.RECTxxSessionInfoInstance = null;
            Program.Globals.RECTxbeSessionInfoInstance = null;
            
            // Try filling main data
            Program.Globals.SearchKey = plateValue;
            Program.Globals.CustomerID = customerValue;
            Program.Globals.VehicleID = vehicleValue;

            // Pushed with the default addToHistory, so AddCustomer becomes the top of
            // ChildFormsHistory.
            this.SetCurrentMainView(MainViewType.AddCustomer);
        }

        /// <summary>
        /// Dia-session save start: like InitDefaultMode, but it sets Mode.SaveDiaSession, keeps the
        /// session info objects, and leaves SearchKey untouched.
        /// </summary>
        internal void InitSaveDiaSessionMode()
        {
            // Retrieve info from data.xml
            data info;
            if (!dataxmlInfo.Retrieve(out info, ""))
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            else
                TraceLogger.Instance.Info("Info retrieved from data.xml: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    new Object[]{info.vehicles.idcliente, info.vehicles.idveicolo, info.vehicles.targa});
            
            long customerValue;
            if (!long.TryParse(info.vehicles.idcliente, out customerValue))
                customerValue = -1;

            long vehicleValue;
            if (!long.TryParse(info.vehicles.idveicolo, out vehicleValue))
                vehicleValue = -1;

            string plateValue = info.vehicles.targa;
            
            Program.Globals.CurrentMode = Mode.SaveDiaSession;
            
            // Try filling main data
            Program.Globals.CustomerID = customerValue;
            Program.Globals.VehicleID = vehicleValue;
            
            // Check if customerValue and vehicleValue are valid and set the initial visual status
            if (customerValue <= 0 && vehicleValue <= 0)
            {
                this.SetCurrentMainView(MainViewType.Search);
                // The search box is filled from SearchKey before filtering, so the search view
                // reopens with the key set earlier in the session.
                this.frmSearch.TextBox_Text = Program.Globals.SearchKey;
                this.frmSearch.Filter("");
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
            else
            {
                this.SetCurrentMainView(MainViewType.Tabs, false);
                this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
                this.frmTabs.LoadData(customerValue, vehicleValue);
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
        }

        /// <summary>
        /// Maintenance save start; its flow matches InitSaveDiaSessionMode, with
        /// Mode.SaveMaintenance. The close handler skips the fileStatus.ini reset when
        /// PreviousMode, not CurrentMode, is SaveMaintenance.
        /// </summary>
        internal void InitSaveMaintenanceMode()
        {
            // Retrieve info from data.xml
            data info;
            if (!dataxmlInfo.Retrieve(out info, ""))
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            else
                TraceLogger.Instance.Info("Info retrieved from data.xml: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    new Object[]{info.vehicles.idcliente, info.vehicles.idveicolo, info.vehicles.targa});
            
            long customerValue;
            if (!long.TryParse(info.vehicles.idcliente, out customerValue))
                customerValue = -1;

            long vehicleValue;
            if (!long.TryParse(info.vehicles.idveicolo, out vehicleValue))
                vehicleValue = -1;

            string plateValue = info.vehicles.targa;
            
            Program.Globals.CurrentMode = Mode.SaveMaintenance;
            
            // Try filling main data
            Program.Globals.CustomerID = customerValue;
            Program.Globals.VehicleID = vehicleValue;
            
            // Check if customerValue and vehicleValue are valid and set the initial visual status
            if (customerValue <= 0 && vehicleValue <= 0)
            {
                this.SetCurrentMainView(MainViewType.Search);
                this.frmSearch.TextBox_Text = Program.Globals.SearchKey;
                this.frmSearch.Filter("");
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
            else
            {
                this.SetCurrentMainView(MainViewType.Tabs, false);
                this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
                this.frmTabs.LoadData(customerValue, vehicleValue);
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
        }

        /// <summary>
        /// Matrix-session save start. It is the only start mode that reads data.xml from a
        /// caller-supplied path, and the only one that hands the whole parsed data object to the
        /// add-vehicle form.
        /// </summary>
        internal void InitSaveMatrixSessionMode(string dataxmlFilePath)
        {
            // Retrieve info from data.xml
            data info;
            if (!dataxmlInfo.Retrieve(out info, dataxmlFilePath))
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            else
                TraceLogger.Instance.Info("Info retrieved from data.xml: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    new Object[]{info.vehicles.idcliente, info.vehicles.idveicolo, info.vehicles.targa});
            
            long customerValue;
            if (!long.TryParse(info.vehicles.idcliente, out customerValue))
                customerValue = -1;

            long vehicleValue;
            if (!long.TryParse(info.vehicles.idveicolo, out vehicleValue))
                vehicleValue = -1;

            string plateValue = info.vehicles.targa;
            
            Program.Globals.CurrentMode = Mode.SaveMatrixSession;
            
            // Try filling main data
            Program.Globals.CustomerID = customerValue;
            Program.Globals.VehicleID = vehicleValue;

            // Assigned before the view choice, so the add-vehicle form holds it on both branches.
            // The background-mode close in FormMain_CloseButtonClick sets it back to null.
            this.frmAddVehicle.DataXml = info;
            
            // Check if customerValue and vehicleValue are valid and set the initial visual status
            if (customerValue <= 0 && vehicleValue <= 0)
            {
                this.SetCurrentMainView(MainViewType.Search);
                this.frmSearch.TextBox_Text = Program.Globals.SearchKey;
                this.frmSearch.Filter("");
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
            else
            {
                this.SetCurrentMainView(MainViewType.Tabs, false);
                this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
                this.frmTabs.LoadData(customerValue, vehicleValue);
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
        }

        /// <summary>
        /// Test save start; its flow matches InitSaveDiaSessionMode, with Mode.SaveTest.
        /// </summary>
        internal void InitSaveTestMode()
        {
            // Retrieve info from data.xml
            data info;
            if (!dataxmlInfo.Retrieve(out info, ""))
                TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
            else
                TraceLogger.Instance.Info("Info retrieved from data.xml: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    new Object[]{info.vehicles.idcliente, info.vehicles.idveicolo, info.vehicles.targa});
            
            long customerValue;
            if (!long.TryParse(info.vehicles.idcliente, out customerValue))
                customerValue = -1;

            long vehicleValue;
            if (!long.TryParse(info.vehicles.idveicolo, out vehicleValue))
                vehicleValue = -1;

            string plateValue = info.vehicles.targa;
            
            Program.Globals.CurrentMode = Mode.SaveTest;
            
            // Try filling main data
            Program.Globals.CustomerID = customerValue;
            Program.Globals.VehicleID = vehicleValue;
            
            // Check if customerValue and vehicleValue are valid and set the initial visual status
            if (customerValue <= 0 && vehicleValue <= 0)
            {
                this.SetCurrentMainView(MainViewType.Search);
                this.frmSearch.TextBox_Text = Program.Globals.SearchKey;
                this.frmSearch.Filter("");
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
            else
            {
                this.SetCurrentMainView(MainViewType.Tabs, false);
                this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
                this.frmTabs.LoadData(customerValue, vehicleValue);
                this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            }
        }

        /// <summary>
        /// Re-enables rotation first, then either closes through the base class or, when
        /// Program.BackgroundModeActivated is set, keeps the process alive by parking the window.
        /// </summary>
        protected override void DoClose()
        {
            GlobalMessages.AX4_EnableRotation();

            if (!Program.BackgroundModeActivated)
            {
                // Normal behavior
                base.DoClose();
            }
            else
            {
                // Revert to "background mode"
                Instance.Visible = false;
                // The form is hidden, removed from the taskbar, moved to (-10000, -10000) and
                // shown again. It therefore stays a shown window that can receive messages in
                // WndProc, while lying outside the visible screen area.
                Instance.ShowInTaskbar = false;
                Instance.StartPosition = FormStartPosition.Manual;
                Instance.Location = new System.Drawing.Point(-10000, -10000);
                Instance.Visible = true;
                    
                // The next time the window is brought back, it opens on Search (pushed to history)
                // with all edit flags cleared, so no unsaved-changes prompt carries over.
                this.SetCurrentMainView(MainViewType.Search);
                this.IsEdited = false;
                MemoryManagement.Flush();
            }

            // The runner is answered once the window is back in its state, so a request sent
            // right after the answer finds the window ready.
            Program.RunnerShutdown();
            Program.RunnerShutdown_Print();
        }
        
        #region Page override methods

        /// <summary>
        /// Overridden with an empty body, so base.OnShown is not called and the Shown event is not
        /// raised for this form.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
        }

        /// <summary>
        /// Sealed so that derived classes cannot alter the order: base appearance first, then
        /// texts, then the brand logo.
        /// </summary>
        protected sealed override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();

            this.LoadLangResources();
            this.CustomizeByBrand();
        }

        #endregion Page override methods

        #region Window procedure

        /// <summary>
        /// Each handled message returns without calling base.WndProc, so it is consumed here. Any
        /// message not matched falls through to base.WndProc at the end.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // User clicked on the close [x] button on Windows HW Layer
            if (m.Msg == Win32.AX4_CloseHW && CheckEmbedded.IsAxone4)
            {
                btnClose_Click(this.btnClose, EventArgs.Empty);
                return;
            }

            if (m.Msg == GlobalMessages.Notify_Vehicle_Selection_Response.ToInt32())
            {
                TraceLogger.Instance.Info("Notify_Vehicle_Selection_Response message received. h: {0} | w: {1} | l: {2}", 
                                          m.HWnd, m.WParam, m.LParam);
                
                // Forwarded with PostMessage only to the child whose handle equals WParam.
                // IsHandleCreated is checked first because reading Control.Handle would otherwise
                // create the handle. If neither child matches, the message is consumed without
                // effect.
                if (frmAddVehicle != null && frmAddVehicle.IsHandleCreated && m.WParam == frmAddVehicle.Handle)
                {
                    WindowMessagingHandler.Win32.PostMessage(this.frmAddVehicle.Handle, new IntPtr(m.Msg), m.WParam.ToInt32(), m.LParam.ToInt32());
                }

                if (frmTabs != null && frmTabs.IsHandleCreated && m.WParam == frmTabs.Handle)
                {
                    WindowMessagingHandler.Win32.PostMessage(this.frmTabs.Handle, new IntPtr(m.Msg), m.WParam.ToInt32(), m.LParam.ToInt32());
                }
                return;
            }
            
            if (m.Msg == GlobalMessages.Notify_TBrowser_Info_Request.ToInt32())
            {
                // Forwarded to the tabs form whenever it exists, with no WParam check. Before Init
                // it is dropped.
                if (frmTabs != null)
                {
                    TraceLogger.Instance.Info("Notify_TBrowser_Info_Request message received. h: {0} | w: {1} | l: {2}", 
                                              m.HWnd, m.WParam, m.LParam);
                    WindowMessagingHandler.Win32.PostMessage(this.frmTabs.Handle, new IntPtr(m.Msg), m.WParam.ToInt32(), m.LParam.ToInt32());
                }
                return;
            }

            if (m.Msg == GlobalMessages.Start4_Viewer_Response.ToInt32())
            {
                if (frmPdfViewer != null)
                {
                    TraceLogger.Instance.Info("Start4_Viewer_Response message received. h: {0} | w: {1} | l: {2}", 
                                              m.HWnd, m.WParam, m.LParam);
                    WindowMessagingHandler.Win32.PostMessage(this.frmPdfViewer.Handle, new IntPtr(m.Msg), m.WParam.ToInt32(), m.LParam.ToInt32());
                }
                return;
            }

            if (m.Msg == GlobalMessages.RecTxtViewer_Closing_Notify.ToInt32())
            {
                TraceLogger.Instance.Info("RecTxtViewer_Closing_Notify message received. h: {0} | w: {1} | l: {2}", 
                                          m.HWnd, m.WParam, m.LParam);
                // WParam carries a brand component value. A mismatch is logged and the message is
                // ignored, with no waiting and no focus change.
                int brand = m.WParam.ToInt32();
                if (brand != (int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component)
                {
                    TraceLogger.Instance.Warning("RecTxtViewer_Closing_Notify message category mismatch.");
                    return;
                }

                // Polls for up to about 3000 ms while any process named RecTXTViewer exists,
                // pumping messages so the UI keeps responding. Focus is taken back whether the
                // process exited or the time ran out.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                while (Process.GetProcessesByName("RecTXTViewer").Length > 0 && sw.ElapsedMilliseconds <= 3000)
                {
                    Application.DoEvents();
                }
                sw.Stop(); 
                    
                // Three steps bring the window forward: Activate, SetForegroundWindow, and the
                // helper's SetForegroundWindowInternal.
                Instance.Activate();
                WindowMessagingHandler.Win32.SetForegroundWindow(Instance.Handle);
                bool result = WindowMessagingHandler.Win32.SetForegroundWindowInternal(Instance.Handle);
                return;
            }

            if (m.Msg == GlobalMessages.TripGraphViewer_Closing_Notify.ToInt32())
            {
                TraceLogger.Instance.Info("TripGraphViewer_Closing_Notify message received. h: {0} | w: {1} | l: {2}", 
                                          m.HWnd, m.WParam, m.LParam);
                int brand = m.WParam.ToInt32();
                if (brand != (int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component)
                {
                    TraceLogger.Instance.Warning("TripGraphViewer_Closing_Notify message category mismatch.");
                    return;
                }

                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Same wait-then-refocus pattern as the RecTXTViewer case, but for processes named
                // TripGraphViewer.
                while (Process.GetProcessesByName("TripGraphViewer").Length > 0 && sw.ElapsedMilliseconds <= 3000)
                {
                    Application.DoEvents();
                }
                sw.Stop(); 
                
                Instance.Activate();
                WindowMessagingHandler.Win32.SetForegroundWindow(Instance.Handle);
                bool result = WindowMessagingHandler.Win32.SetForegroundWindowInternal(Instance.Handle);
                return;                
            }

            if (m.Msg == GlobalMessages.TBrowser_Closing_Notify.ToInt32())
            {
                TraceLogger.Instance.Info("TBrowser_Closing_Notify message received. h: {0} | w: {1} | l: {2}", 
                                          m.HWnd, m.WParam, m.LParam);
                // WPARAM: 
                // LOWORD = Version
                // HIWORD = Brand
                int wparam = m.WParam.ToInt32();
                Int16 version = (Int16)wparam;
                Int16 brand = (Int16)(wparam >> 16);
                if (brand != (Int16)(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component)
                {
                    TraceLogger.Instance.Warning("TBrowser_Closing_Notify message category mismatch.");
                    return;
                }
                // The second check compares the low word with BRAND_ID. Both checks must pass
                // before the wait for processes named Browser begins.
                if (version != (Int16)(int)GlobalBrandyLiteManager.Instance.Variable.BRAND_ID)
                {
                    TraceLogger.Instance.Warning("TBrowser_Closing_Notify message brand mismatch.");
                    return;
                }
                
                Stopwatch sw = new Stopwatch();
                sw.Start();
                while (Process.GetProcessesByName("Browser").Length > 0 && sw.ElapsedMilliseconds <= 3000)
                {
                    Application.DoEvents();
                }
                sw.Stop();
                    
                Instance.Activate();
                WindowMessagingHandler.Win32.SetForegroundWindow(Instance.Handle);
                bool result = WindowMessagingHandler.Win32.SetForegroundWindowInternal(Instance.Handle);
                return;        
            }

            if (m.Msg == GlobalMessages.RecTxxBattViewer_Closing_Notify.ToInt32())
            {
                TraceLogger.Instance.Info("RecTxxBattViewer_Closing_Notify message received. h: {0} | w: {1} | l: {2}", 
                                          m.HWnd, m.WParam, m.LParam);
                int brand = m.WParam.ToInt32();
                if (brand != (int)GlobalBrandyLiteManager.Instance.Variable.BRAND_Component)
                {
                    TraceLogger.Instance.Warning("RecTxxBattViewer_Closing_Notify message category mismatch.");
                    return;
                }
                    
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Same wait-then-refocus pattern as the RecTXTViewer case, but for processes named
                // RecTxxBattViewer.
                while (Process.GetProcessesByName("RecTxxBattViewer").Length > 0 && sw.ElapsedMilliseconds <= 3000)
                {
                    Application.DoEvents();
                }
                sw.Stop(); 

                Instance.Activate();
                WindowMessagingHandler.Win32.SetForegroundWindow(Instance.Handle);
                bool result = WindowMessagingHandler.Win32.SetForegroundWindowInternal(Instance.Handle);
                return;                
            }

            if (m.Msg == GlobalMessages.Oscillo_Closing_Notify.ToInt32())
            {
                TraceLogger.Instance.Info("Oscillo_Closing_Notify message received. h: {0} | w: {1} | l: {2}", 
                                          m.HWnd, m.WParam, m.LParam);
                
                try
                {
                    #region Validate Customer Management's Oscillo release mode

                    // Only Oscillo processes started from the same directory as this executable
                    // are considered.
                    string currentDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);

                    // Array.Find returns the first match or null. Reading MainModule of another
                    // process can throw, and any exception here or in the WMI queries ends in the
                    // catch below, which logs and skips the refocus.
                    Process oscilloUni = Array.Find(Process.GetProcessesByName("OscilloUni"), p => Path.GetDirectoryName(p.MainModule.FileName).Equals(currentDir, StringComparison.CurrentCultureIgnoreCase));
                    if (oscilloUni != null)
                    {
                        // WMI is queried for the command line of the found process. The process is
                        // kept only if its command line contains "-m:vis"; otherwise the variable
                        // is set back to null.
                        string query = string.Format("select CommandLine from Win32_Process where ProcessId = {0}", oscilloUni.Id);
                        using (ManagementObjectSearcher search = new ManagementObjectSearcher(query))
                        {
                            bool customerManagementRelease = false;
                            foreach (ManagementObject process in search.Get())
                            {
                                if (!process["CommandLine"].ToString().Contains("-m:vis"))
                                    continue;
                                
                                customerManagementRelease = true;
                                break;
                            }
                            if (!customerManagementRelease)
                                oscilloUni = null;
                        }
                    }
                    
                    Process oscilloTwin = Array.Find(Process.GetProcessesByName("OscilloTwin"), p => Path.GetDirectoryName(p.MainModule.FileName).Equals(currentDir, StringComparison.CurrentCultureIgnoreCase));
                    if (oscilloTwin != null)
                    {
                        string query = string.Format("select CommandLine from Win32_Process where ProcessId = {0}", oscilloTwin.Id);
                        using (ManagementObjectSearcher search = new ManagementObjectSearcher(query))
                        {
                            bool customerManagementRelease = false;
                            foreach (ManagementObject process in search.Get())
                            {
                                if (!process["CommandLine"].ToString().Contains("-m:vis"))
                                    continue;
                                
                                customerManagementRelease = true;
                                break;
                            }
                            if (!customerManagementRelease)
                                oscilloTwin = null;
                        }
                    }
                    
                    // If no qualifying OscilloUni or OscilloTwin process exists when the
                    // notification arrives, the handler returns without waiting and without
                    // refocusing.
                    if ((oscilloUni == null) && (oscilloTwin == null))
                    {
                        TraceLogger.Instance.Warning("Unable to find OscilloUni or OscilloTwin matching process.");
                        return;
                    }
                    
                    #endregion Validata Customer Management's Oscillo release mode

                    // The stopwatch starts before the lookups are repeated, so the 3000 ms budget
                    // also covers the WMI query time.
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    // Wait for Oscillo application exit
                    oscilloUni = Array.Find(Process.GetProcessesByName("OscilloUni"), p => Path.GetDirectoryName(p.MainModule.FileName).Equals(currentDir, StringComparison.CurrentCultureIgnoreCase));
                    if (oscilloUni != null)
                    {
                        string query = string.Format("select CommandLine from Win32_Process where ProcessId = {0}", oscilloUni.Id);
                        using (ManagementObjectSearcher search = new ManagementObjectSearcher(query))
                        {
                            bool customerManagementRelease = false;
                            foreach (ManagementObject process in search.Get())
                            {
                                if (!process["CommandLine"].ToString().Contains("-m:vis"))
                                    continue;
                                
                                customerManagementRelease = true;
                                break;
                            }
                            if (!customerManagementRelease)
                                oscilloUni = null;
                        }
                    }
                    
                    oscilloTwin = Array.Find(Process.GetProcessesByName("OscilloTwin"), p => Path.GetDirectoryName(p.MainModule.FileName).Equals(currentDir, StringComparison.CurrentCultureIgnoreCase));
                    if (oscilloTwin != null)
                    {
                        string query = string.Format("select CommandLine from Win32_Process where ProcessId = {0}", oscilloTwin.Id);
                        using (ManagementObjectSearcher search = new ManagementObjectSearcher(query))
                        {
                            bool customerManagementRelease = false;
                            foreach (ManagementObject process in search.Get())
                            {
                                if (!process["CommandLine"].ToString().Contains("-m:vis"))
                                    continue;
                                
                                customerManagementRelease = true;
                                break;
                            }
                            if (!customerManagementRelease)
                                oscilloTwin = null;
                        }
                    }

                    while (((oscilloUni != null) || (oscilloTwin != null)) && (sw.ElapsedMilliseconds <= 3000))
                    {
                        Application.DoEvents();
                        
                        oscilloUni = Array.Find(Process.GetProcessesByName("OscilloUni"), p => Path.GetDirectoryName(p.MainModule.FileName).Equals(currentDir, StringComparison.CurrentCultureIgnoreCase));
                        if (oscilloUni != null)
                        {
                            string query = string.Format("select CommandLine from Win32_Process where ProcessId = {0}", oscilloUni.Id);
                            using (ManagementObjectSearcher search = new ManagementObjectSearcher(query))
                            {
                                bool customerManagementRelease = false;
                                foreach (ManagementObject process in search.Get())
                                {
                                    if (!process["CommandLine"].ToString().Contains("-m:vis"))
                                        continue;
                                    
                                    customerManagementRelease = true;
                                    break;
                                }
                                if (!customerManagementRelease)
                                    oscilloUni = null;
                            }
                        }
                        
                        oscilloTwin = Array.Find(Process.GetProcessesByName("OscilloTwin"), p => Path.GetDirectoryName(p.MainModule.FileName).Equals(currentDir, StringComparison.CurrentCultureIgnoreCase));
                        if (oscilloTwin != null)
                        {
                            string query = string.Format("select CommandLine from Win32_Process where ProcessId = {0}", oscilloTwin.Id);
                            using (ManagementObjectSearcher search = new ManagementObjectSearcher(query))
                            {
                                bool customerManagementRelease = false;
                                foreach (ManagementObject process in search.Get())
                                {
                                    if (!process["CommandLine"].ToString().Contains("-m:vis"))
                                        continue;
                                    
                                    customerManagementRelease = true;
                                    break;
                                }
                                if (!customerManagementRelease)
                                    oscilloTwin = null;
                            }
                        }
                    }
                    sw.Stop(); 
                    
                    // Restore focus
                    Instance.Activate();
                    WindowMessagingHandler.Win32.SetForegroundWindow(Instance.Handle);
                    bool result = WindowMessagingHandler.Win32.SetForegroundWindowInternal(Instance.Handle);
                }
                catch (Exception exc)
                {
                    TraceLogger.Instance.Error("Oscillo_Closing_Notify message processing error\r\n{0}", exc.ToString());
                }
                return;
            }
            
            if (m.Msg == RecGarageDataReadyMessage)
            {
                // Ignored before Init has created the search form.
                if (frmSearch != null)
                    frmSearch.LoadData();
                return;
            }
            
            base.WndProc(ref m);
        }
        
        #endregion Window procedure
        #endregion Overridden methods
        #region Child form management

        /// <summary>
        /// Runs on the first idle after the message loop starts and unsubscribes itself, so exactly
        /// one loader is started. The worker does no loading of its own; its DoWork only posts Init
        /// back to the UI thread.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            BackgroundWorker bgwLoader = new BackgroundWorker();
            bgwLoader.WorkerSupportsCancellation = false;
            bgwLoader.DoWork += bgwLoader_DoWork;
            bgwLoader.RunWorkerCompleted += bgwLoader_RunWorkerCompleted;
            bgwLoader.RunWorkerAsync();

            Application.Idle -= Application_Idle;
        }

        /// <summary>
        /// Runs on a thread-pool thread. If the window handle does not exist yet, Init is never
        /// scheduled. BeginInvoke returns at once, so Init runs later on the UI thread, not inside
        /// this worker.
        /// </summary>
        private void bgwLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!this.IsHandleCreated) 
                return;
            
            System.Windows.Forms.MethodInvoker method = Init;
            this.BeginInvoke(method);
        }
        
        /// <summary>
        /// Stops the hourglass shown for this window's handle and flushes memory once the worker
        /// has finished.
        /// </summary>
        private void bgwLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GlobalMessages.StopHourglass(base.Handle);
            MemoryManagement.Flush();
        }

        /// <summary>
        /// Child forms ask the main window to close through this handler, so their closes follow
        /// DoClose's normal or background-mode logic.
        /// </summary>
        private void childForm_CloseRequested(object sender, EventArgs e)
        {
            Application.DoEvents();
            this.DoClose();
        }
        
        /// <summary>
        /// Restores, shows and raises the main window when a child form asks to be brought to the
        /// foreground.
        /// </summary>
        private void childForm_SetForegroundRequested(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            this.Show();
            this.BringToFront();
            Application.DoEvents();
        }
        
        private void CustomizeByBrand()
         {
            // Without a brand logo, the designer's background image stays in place.
            if (GlobalBrandyLiteManager.Instance.Variable.BRAND_Logo != null)
                this.pnlLogo.BackgroundImage = GlobalBrandyLiteManager.Instance.Variable.BRAND_Logo;
        }

        /// <summary>
        /// Disables each embedded form that exists and skips null ones. The layer form is not
        /// touched.
        /// </summary>
        private void DisableAllControls()
        {
            if (this.frmAddCustomer != null)
                this.frmAddCustomer.Enabled = false;

            if (this.frmAddVehicle != null)
                this.frmAddVehicle.Enabled = false;

            if (this.frmSearch != null)
                this.frmSearch.Enabled = false;

            if (this.frmTabs != null)
                this.frmTabs.Enabled = false;
        }

        /// <summary>
        /// If there are unsaved edits, a Yes/No dialog is shown and only OK continues. The edit
        /// flags are then cleared and the tabs reload from the global IDs, which drops unsaved tab
        /// changes.
        /// </summary>
        private void FormMain_BackButtonClick(object sender, EventArgs e)
        {
            if (this.IsEdited)
            {
                using (frmMessageYesNo = new FormMessageYesNo(GlobalResHandler.GetString("IDS_MAIN_TITLE"),
                                                              GlobalResHandler.GetString("IDS_NOT_SAVED_CHANGES_QUESTION"),
                                                              MessageType.YesNo, false))
                {
                    if (frmMessageYesNo.ShowDialog() != DialogResult.OK)
                        return;

                    if (currentMainView == MainViewType.AddCustomer)
                        this.IsFrmAddCustomerEdited = false;
                    if (currentMainView == MainViewType.AddVehicle)
                        this.IsFrmAddVehicleEdited = false;
                    this.IsEdited = false;
                    this.frmTabs.LoadData(Program.Globals.CustomerID, Program.Globals.VehicleID);
                }    
            }
            
            // The add form of the current view is reset even when nothing was edited, so returning
            // to it later starts with empty fields.
            if (currentMainView == MainViewType.AddCustomer)
                frmAddCustomer.ResetAllFields();

            if (currentMainView == MainViewType.AddVehicle)
                frmAddVehicle.ResetAllFields();
            
            // At least two entries are needed. The top, which is the current screen, is popped,
            // and the one below is only peeked, so it stays as the new top. For example, with
            // [Search, AddCustomer], Back leaves [Search] and shows Search without pushing it
            // again.
            if (ChildFormsHistory.Count == 1 || ChildFormsHistory.Count <= 0)
                return;
            
            ChildFormsHistory.Pop();
            object childForm = ChildFormsHistory.Peek();
            
            // The runtime type of the boxed entry decides the action: a MainViewType switches the
            // main view, while a TabViewType only switches the tab and leaves the main view as it
            // is.
            if (childForm.GetType().IsAssignableFrom(typeof(MainViewType)))
                this.SetCurrentMainView((MainViewType)childForm, false);
            
            if (childForm.GetType().IsAssignableFrom(typeof(TabViewType)))
                this.frmTabs.SetCurrentTabView((TabViewType)childForm, false);
        }
        
        private void FormMain_CloseButtonClick(object sender, CancelEventArgs e)
        {
            // In a saving mode the prompt appears even without edits. Here the dialog is owned by
            // this form, unlike in the Back and Home handlers.
            if (this.IsEdited || Program.Globals.IsSavingMode)
            {
                using (frmMessageYesNo = new FormMessageYesNo(GlobalResHandler.GetString("IDS_MAIN_TITLE"),
                                                              GlobalResHandler.GetString("IDS_NOT_SAVED_CHANGES_QUESTION"),
                                                              MessageType.YesNo, false))
                {
                    if (frmMessageYesNo.ShowDialog(this) != DialogResult.OK) 
                    {
                        // Cancelling here stops the close before the fileStatus.ini reset and
                        // before any background-mode handling.
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Reset single fileStatus.ini
            if (Program.Globals.PreviousMode != Mode.SaveMaintenance)
                FileStatusHelper.Save((sbyte)FileStatusHelper.FileActivationStatus.Undefined, string.Empty);

            // In background mode the close is always cancelled. The window is moved out of sight,
            // the search box and DataXml are cleared, edits are dropped and runners are shut
            // down, so the process stays alive on an empty Search view. The fileStatus.ini
            // reset above happens in both cases, except when PreviousMode is SaveMaintenance.
            if (this.IsBackgroundMode)
            {
                e.Cancel = true;
                GlobalMessages.AX4_EnableRotation();
                
                // Revert to "background mode"
                Instance.Visible = false;
                Instance.ShowInTaskbar = false;
                Instance.StartPosition = FormStartPosition.Manual;
                Instance.Location = new System.Drawing.Point(-10000, -10000);
                Instance.Visible = true;

                if (this.frmSearch != null)
                    this.frmSearch.ResetTextBox();

                if (this.frmAddVehicle != null)
                    frmAddVehicle.DataXml = null;

                this.SetCurrentMainView(MainViewType.Search);
                MemoryManagement.Flush();
                this.IsEdited = false;
                // Answered last, when the window is back in its background state.
                Program.RunnerShutdown();
                Program.RunnerShutdown_Print();
                return;
            }
            
            // Outside background mode, the close goes ahead.
            e.Cancel = false;
            return;
        }

        private void FormMain_HomeButtonClick(object sender, EventArgs e)
        {
            // On the Search view, Home only clears the search box: there is no prompt, and history
            // and filter are left untouched.
            if (this.CurrentView == MainViewType.Search && this.frmSearch != null)
            {
                this.frmSearch.ResetTextBox();
                return;
            }
            if (this.IsEdited)
            {
                using (frmMessageYesNo = new FormMessageYesNo(GlobalResHandler.GetString("IDS_MAIN_TITLE"),
                                                              GlobalResHandler.GetString("IDS_NOT_SAVED_CHANGES_QUESTION"),
                                                              MessageType.YesNo, false))
                {
                    if (frmMessageYesNo.ShowDialog() != DialogResult.OK)
                        return;
                    
                    if (currentMainView == MainViewType.AddCustomer)
                        this.IsFrmAddCustomerEdited = false;
                    if (currentMainView == MainViewType.AddVehicle)
                        this.IsFrmAddVehicleEdited = false;
                    this.IsEdited = false;
                    this.frmTabs.LoadData(Program.Globals.CustomerID, Program.Globals.VehicleID);
                }    
            }
            
            // The add form of the current view is reset whether or not the user was asked about
            // changes.
            if (currentMainView == MainViewType.AddCustomer)
                frmAddCustomer.ResetAllFields();

            if (currentMainView == MainViewType.AddVehicle)
                frmAddVehicle.ResetAllFields();

            // History is cleared and Search is then pushed, so the stack starts again from the
            // search screen and Back there does nothing.
            this.ChildFormsHistory.Clear();
            this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo, false);
            this.SetCurrentMainView(MainViewType.Search);
            this.frmSearch.Filter("");
        }
        
        /// <summary>
        /// After a customer is saved, its ID is handed to the add-vehicle form and AddVehicle is
        /// opened with a history push, so the vehicle is attached to that customer.
        /// </summary>
        private void frmAddNewCustomer_CustomerAdded(object sender, CustomerEventArgs e)
        {
            this.frmAddCustomer.IsEdited = false;

            this.frmAddVehicle.CustomerID = e.CustomerID;
            this.SetCurrentMainView(MainViewType.AddVehicle);
        }
        
        private void frmAddNewVehicle_CustomerVehiclePairAdded(object sender, CustomerVehiclePairEventArgs e)
        {
            this.frmAddVehicle.IsEdited = false;

            // History is cleared on both paths. SetCurrentMainView(Tabs, false) below adds
            // nothing, so in that branch Back has no main-view entry to return to.
            ChildFormsHistory.Clear();

            // In a saving mode, a pair added from the AddVehicle view opens its tabs and starts
            // new work data. Otherwise the search list is reloaded so the new pair appears.
            if (currentMainView == MainViewType.AddVehicle && Program.Globals.IsSavingMode)
            {
                this.SetCurrentMainView(MainViewType.Tabs, false);
                this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
                this.frmTabs.LoadData(e.CustomerID, e.VehicleID);
                this.frmTabs.LoadNewWorkData();
                return;
            }
            
            this.SetCurrentMainView(MainViewType.Search);
            this.frmSearch.LoadData();
            this.frmSearch.Filter("");
        }

        /// <summary>
        /// Both add forms are cleared before AddCustomer opens, so a new customer and vehicle start
        /// from empty fields.
        /// </summary>
        private void frmSearch_ButtonAddNewItemClick(object sender, EventArgs eventArgs)
        {
            if (frmAddCustomer != null)
                frmAddCustomer.ResetAllFields();

            if (frmAddVehicle != null)
                frmAddVehicle.ResetAllFields();

            this.SetCurrentMainView(MainViewType.AddCustomer);
        }

        private void frmSearch_SearchRowDoubleClick(object sender, CustomerVehiclePairEventArgs e)
        {
            Application.DoEvents();
            // Tabs opens without a main-view history push. The final SetCurrentTabView uses the
            // default second argument, unlike the start modes, which pass false.
            this.SetCurrentMainView(MainViewType.Tabs, false);

            this.frmTabs.SetCurrentTabView(TabViewType.LoadData, false);
            this.frmTabs.LoadData(e.CustomerID, e.VehicleID);
            this.frmTabs.SetCurrentTabView(TabViewType.WorksInfo);
        }
        
        private void frmTabs_FileOpeningRequested(object sender, AttachedFileEventArgs args)
        {
            try
            {
                Process photoView = new Process();
                StringBuilder executableFile = new StringBuilder(260);

                string processInfo = "";
                string arguments = "";

                // On Axone4 the file always opens in mspaint with the path quoted. Elsewhere the
                // program associated with the file is looked up.
                if (GlobalTgresize4.CheckEmbedded.IsAxone4)
                {
                    processInfo = "mspaint";
                    arguments = string.Format("\"{0}\"", args.FileName);                    
                }
                else
                {
                    int ret = FindExecutable(Path.GetFileName(args.FileName), Path.GetDirectoryName(args.FileName), executableFile).ToInt32();
                    TraceLogger.Instance.Info("FindExecutable result is '{0}'", ret);
                    // A return value of 32 or less means no association was found. The file is
                    // then opened by the shell directly, and the method returns without maximizing
                    // or refocusing.
                    if (ret <= 32)
                    {
                        // If no executable file was found to interact with file, use shell
                        photoView.StartInfo.FileName = args.FileName;
                        photoView.StartInfo.UseShellExecute = true;
                        
                        photoView.Start();
                        return;
                    }
    
                    processInfo = executableFile.ToString();
                    arguments = "\"" + args.FileName + "\"";

                    TraceLogger.Instance.Info("Default executable file associated with document '{0}' is '{1}'", args.FileName, processInfo);
                }
                
                // When the association is one of these two image-viewer DLLs, rundll32 is started
                // with the ImageView_Fullscreen entry. For example, processInfo "C:\v\shimgvw.dll"
                // and file "a.jpg" give the arguments "\"C:\v\shimgvw.dll\", ImageView_Fullscreen
                // a.jpg".
                if (Path.GetFileName(processInfo).Equals("PhotoViewer.dll", StringComparison.InvariantCultureIgnoreCase))
                {
                    arguments = string.Format("\"{0}\", ImageView_Fullscreen {1}", processInfo, args.FileName);
                    processInfo = "rundll32";
                }
                if (Path.GetFileName(processInfo).Equals("shimgvw.dll", StringComparison.InvariantCultureIgnoreCase))
                {
                    arguments = string.Format("\"{0}\", ImageView_Fullscreen {1}", processInfo, args.FileName);
                    processInfo = "rundll32";
                }
                
                photoView.StartInfo.FileName = processInfo;
                photoView.StartInfo.Arguments = arguments;
                photoView.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                
                photoView.Start();
                // Waits up to one second for the new process to become idle before the main window
                // takes the foreground back. On Axone4 the viewer is left in front.
                photoView.WaitForInputIdle(1000);
                    
                if (GlobalTgresize4.CheckEmbedded.IsAxone4)
                    return;
                    
                Instance.Activate();
                WindowMessagingHandler.Win32.SetForegroundWindow(Instance.Handle);
                bool result = WindowMessagingHandler.Win32.SetForegroundWindowInternal(Instance.Handle);
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error("Opening file '{0}' failure.\r\n{1}", args.FileName, e.ToString());
                return;
            }
        }

        private void frmTabs_ItemEdited(object sender, EventArgs e)
        {
            // The search list reloads after any edit in the tabs, so changed customer or vehicle
            // data shows up there.
            this.frmSearch.LoadData();
        }

        private void frmTabs_Load(object sender, EventArgs e)
        {
            // Removing the handler before adding it keeps a single subscription even if Load is
            // raised more than once.
            frmTabs.FileOpeningRequested -= frmTabs_FileOpeningRequested;
            frmTabs.FileOpeningRequested += frmTabs_FileOpeningRequested;
        }
        
        private void frmTabs_TabViewChanged(object sender, TabViewEventArgs e)
        {
            // Only tab changes flagged for history are pushed, next to the main-view entries in
            // the same stack.
            if (e.AddToHistory)
                ChildFormsHistory.Push(e.TabView);
        }

        /// <summary>
        /// Creates the four embedded forms hidden and docked to fill the window, then subscribes
        /// this form's button events and every child event. If anything throws, the error is
        /// logged, Program.InitCompleted stays unset and InitializationCompleted is not raised.
        /// </summary>
        private void Init()
        {
            try
            {
                #region Embedded forms preloading control management

                // Preload embedded external forms
                frmAddCustomer = new FormAddCustomer(this, this.Resizer, BorderStyle.None);
                frmAddCustomer.Dock = DockStyle.Fill;
                frmAddCustomer.Visible = false;

                frmSearch = new FormSearch(this, this.Resizer, BorderStyle.None);
                frmSearch.Dock = DockStyle.Fill;
                frmSearch.Visible = false;

                frmAddVehicle = new FormAddVehicle(this, this.Resizer, "", BorderStyle.None);
                frmAddVehicle.Dock = DockStyle.Fill;
                frmAddVehicle.Visible = false;

                frmTabs = new FormTabs(this, this.Resizer, BorderStyle.None);
                frmTabs.Dock = DockStyle.Fill;
                frmTabs.Visible = false;
                
                // Set event handlers to control/intercept related actions
                HomeButtonClick += FormMain_HomeButtonClick;
                BackButtonClick += FormMain_BackButtonClick;
                CloseButtonClick += FormMain_CloseButtonClick;

                // Search usage
                frmSearch.SearchRowDoubleClick += frmSearch_SearchRowDoubleClick;
                frmSearch.ButtonAddNewItemClick += frmSearch_ButtonAddNewItemClick;
                frmSearch.SetForegroundRequested += childForm_SetForegroundRequested;
                frmSearch.CloseRequested += childForm_CloseRequested;

                // Tabs usage
                frmTabs.TabViewChanged += frmTabs_TabViewChanged;
                frmTabs.ItemEdited += frmTabs_ItemEdited;
                frmTabs.SetForegroundRequested += childForm_SetForegroundRequested;
                frmTabs.CloseRequested += childForm_CloseRequested;
                frmTabs.Load += frmTabs_Load;

                // AddCustomer usage
                frmAddCustomer.CustomerAdded += frmAddNewCustomer_CustomerAdded;
                frmAddCustomer.SetForegroundRequested += childForm_SetForegroundRequested;
                frmAddCustomer.CloseRequested += childForm_CloseRequested;

                // AddVehicle usage
                frmAddVehicle.CustomerVehiclePairAdded += frmAddNewVehicle_CustomerVehiclePairAdded;
                frmAddVehicle.SetForegroundRequested += childForm_SetForegroundRequested;
                frmAddVehicle.CloseRequested += childForm_CloseRequested;

                #endregion Embedded forms preloading control management
                #region Init completed

                // Init completed, raise signal
                Program.InitCompleted = true;
                this.RaiseInitializationCompleted();

                #endregion Init completed
            } 
            catch (Exception exc)
            {
                TraceLogger.Instance.Error(exc.ToString());
            }
        }

        protected void RaiseInitializationCompleted()
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave a null handler to invoke.
            var handler = InitializationCompleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        
        private void LoadLangResources()
        {
            this.lblTitle.Text = GlobalResHandler.GetString("IDS_MAIN_TITLE");
            // The info and subtitle labels start blank; SetCurrentMainView later sets the subtitle
            // for the add views.
            this.lblInfo.Text = "";
            this.lblSubtitle.Text = "";
        }

        /// <summary>
        /// Hides all five embedded forms, including the layer, records the previous view, then
        /// shows the requested one with its subtitle. An unhandled value such as Undefined shows a
        /// message box with the enum name and returns with every form hidden and nothing pushed.
        /// The finally block runs on every path.
        /// </summary>
        private void SetCurrentMainView(MainViewType view, bool addToHistory = true)
        {
            try
            {
                Application.DoEvents();
                
                this.frmLayer.SendToBack();
                this.frmLayer.Visible = false;
                
                this.frmSearch.SendToBack();
                this.frmSearch.Visible = false;
                
                this.frmTabs.SendToBack();
                this.frmTabs.Visible = false;
                
                this.frmAddCustomer.SendToBack();
                this.frmAddCustomer.Visible = false;
                
                this.frmAddVehicle.SendToBack();
                this.frmAddVehicle.Visible = false;

                // Recorded even when the same view is selected again; for example, Search followed
                // by Search makes PreviousView Search.
                previousMainView = currentMainView;
                currentMainView = view;
                
                switch (view)
                {
                    case MainViewType.Tabs:
                        this.lblSubtitle.Text = "";
                        if (this.frmTabs != null)
                        {
                            this.frmTabs.WindowState = FormWindowState.Normal;
                            this.frmTabs.Visible = true;
                            this.frmTabs.BringToFront();
                        }
                        break;

                    case MainViewType.Search:
                        this.lblSubtitle.Text = "";
                        if (this.frmSearch != null)
                        {
                            this.frmSearch.WindowState = FormWindowState.Normal;
                            this.frmSearch.Visible = true;
                            this.frmSearch.BringToFront();
                        }
                        break;

                    case MainViewType.AddCustomer:
                        this.lblSubtitle.Text = GlobalResHandler.GetString("IDS_ADD_CUSTOMER_TITLE");
                        if (this.frmAddCustomer != null)
                        {
                            this.frmAddCustomer.WindowState = FormWindowState.Normal;
                            this.frmAddCustomer.Visible = true;
                            this.frmAddCustomer.BringToFront();
                        }
                        break;

                    case MainViewType.AddVehicle:
                        this.lblSubtitle.Text = GlobalResHandler.GetString("IDS_ADD_NEW_VEHICLE_TITLE");
                        if (this.frmAddVehicle != null)
                        {
                            this.frmAddVehicle.WindowState = FormWindowState.Normal;
                            this.frmAddVehicle.Visible = true;
                            this.frmAddVehicle.BringToFront();
                        }
                        break;
                        
                    default:
                        MessageBox.Show(view.ToString());
                        return;
                }
                Application.DoEvents();
                

                // Add Normal mode screen chronology to history
                if (addToHistory)
                    ChildFormsHistory.Push(view);
            }
            finally
            {
                // Runs even when the switch returns early or throws, so layout is resumed and
                // recalculated after every call.
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }
        
        #endregion Child form management
    }
}
