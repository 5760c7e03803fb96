/*
 * Event handlers and loaders for the tabs of FormTabs, which save, update, delete, print and
 * export customer, vehicle, work, operation and attachment data. Each save handler hands the work
 * to a grid manager or details object and shows the outcome in a FormMessage dialog held in the
 * shared frmMessage field. It then clears the matching edited flag and either reloads data or
 * calls RaiseItemEdited. Deletions use two events: a cell-click event whose Cancel is set from a
 * yes/no dialog, then a row-deleted event that reloads the data and reports the result. LoadData
 * stores the customer and vehicle IDs in Program.Globals, and the customer, vehicle and print
 * handlers read them back, so it must run before those handlers.
 */
using System;
using System.Windows.Forms;

using mivarex;
using pelvozo;
using cmdatahandler;
using commondatahandler;

namespace customermanagement
{
    internal sealed partial class FormTabs : FormChildTemplate
    {
        #region Events Handling Methods

        /// <summary>
        /// 1. Save the new operation or update the edited operation.<br/>
        /// 2. Show the result message.<br/>
        /// 3. Reload the related data and switch the tab view.
        /// </summary>
        void btnSaveOperation_Click(object sender, EventArgs e)
        {
            bool result;

            // The add-operation and operation-details views share this save button, and
            // CurrentView decides between an insert and an update. In any other view the click
            // does nothing.
            switch (CurrentView)
            {
                case TabViewType.AddOperation:

                    // Without the new-operation handler there is nothing to insert and no WorkID
                    // to reload with, so the click is ignored with no message.
                    if (newOperation == null)
                        return;

                    // Save new operation to database & insert New in OperationsGridView
                    result = AddNewOperationToWork();

                    // The insert result only picks the message text and type. Unlike the update
                    // branch, the flow goes on to leave the add view even when the insert failed.
                    using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_ADD_OPERATION"),
                        result ?
                        GlobalResHandler.GetString("IDS_ADD_OPERATION_SUCCESS") :
                        GlobalResHandler.GetString("IDS_ADD_OPERATION_FAILURE"),
                        result ?
                        MessageType.Success :
                        MessageType.Error))
                        frmMessage.ShowDialog();

                    // The flag is cleared even after a failed insert, before the view switches
                    // away.
                    IsOperationEdited = false;

                    // Returns to the view that started the add and reloads its operations grid
                    // with the new operation's WorkID so the inserted row appears. For any other
                    // previous view the add view stays on screen.
                    switch (PreviousView)
                    {
                        case TabViewType.WorkDetails:

                            if (operations != null)
                                operations.Load(newOperation.WorkID);

                            SetCurrentTabView(TabViewType.WorkDetails, true);
                            break;

                        case TabViewType.AddWork:

                            // LoadNewWorkData loaded this grid with -1. Reloading it with the new
                            // operation's WorkID shows the row just added.
                            if (addWorkOperations != null)
                                addWorkOperations.Load(newOperation.WorkID);

                            SetCurrentTabView(TabViewType.AddWork, true);
                            break;
                    }
                    break;

                case TabViewType.OperationDetails:

                    result = UpdateOperation();

                    using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_OPERATION"),
                        result ?
                        GlobalResHandler.GetString("IDS_UPDATE_OPERATION_SUCCESS") :
                        GlobalResHandler.GetString("IDS_UPDATE_OPERATION_FAILURE"),
                        result ?
                        MessageType.Success :
                        MessageType.Error))
                        frmMessage.ShowDialog();

                    // On failure the edited flag stays set and nothing is reloaded, so the user's
                    // unsaved values stay in the view for another attempt.
                    if (!result) return;
                    IsOperationEdited = false;
                    // Reloads details and attachments from the IDs held by operationDetails, so
                    // the view shows what was actually stored.
                    LoadOperationData(operationDetails.OperationID, operationDetails.WorkID);
                    break;
            }
        }

        /// <summary>
        /// Shows a grid formatting error, using the title, text and message type that the grid
        /// supplies in the event args.
        /// </summary>
        void operation_DgvFormatException(object sender, DgvFormatExceptionEventArgs e)
        {
            using (frmMessage = new FormMessage(e.Title, e.Message, e.MessageType))
                frmMessage.ShowDialog();
        }

        /// <summary>
        /// Returns true only when both the details and the attachments update succeed. Because
        /// &amp;&amp; short-circuits, the attachments are not updated when the details update
        /// returns false. Exceptions are logged and reported as false.
        /// </summary>
        bool UpdateOperation()
        {
            try
            {
                if (operationDetails == null || operationAttachments == null)
                    return false;

                return operationDetails.Update() && operationAttachments.Update();
            }
            catch (Exception err)
            {
                TraceLogger.Instance.Error(err);
                return false;
            }
        }

        void btnAddAttachment_Click(object sender, EventArgs e)
        {
            using (var fileDlg = new OpenFileDialog())
            {
                // The same setting fills both halves of the filter. For example, a value of
                // "*.pdf;*.jpg" gives "(*.pdf, *.jpg)|*.pdf;*.jpg", so the label lists the
                // patterns with commas while the dialog matches the semicolon list.
                fileDlg.Filter = string.Format("({0})|{1}",
                    GlobalStringSettingsHandler.GetValue("SUPPORTED_ATTACHMENTS_EXT").Replace(";", ", "),
                    GlobalStringSettingsHandler.GetValue("SUPPORTED_ATTACHMENTS_EXT"));

                if (fileDlg.ShowDialog() != DialogResult.OK)
                    return;

                // The chosen file goes into the attachments grid of the current view only. Both
                // views build the same row, with -1 for OperationID and WorkID. In any other view
                // the selection is dropped.
                switch (CurrentView)
                {
                    case TabViewType.AddOperation:

                        if (addOperationAttachments != null)
                            addOperationAttachments.AddRow(
                                new AttachmentRow
                                {
                                    FileName = fileDlg.FileName,
                                    OperationID = -1L,
                                    WorkID = -1L
                                }
                            );
                        break;

                    case TabViewType.OperationDetails:

                        if (operationAttachments != null)
                            operationAttachments.AddRow(
                                new AttachmentRow
                                {
                                    FileName = fileDlg.FileName,
                                    OperationID = -1L,
                                    WorkID = -1L
                                }
                            );
                        break;
                }
            }
        }

        void btnSaveCustomer_Click(object sender, EventArgs e)
        {
            // When required fields are empty nothing is saved. The user is warned, the edits are
            // discarded by reloading the customer stored in Program.Globals, and the method
            // returns.
            if (RequiredCustomerFieldsAreEmpty)
            {
                // The warning text joins IDS_FORWARD_ERROR and the lower-cased IDS_REQUIRED_FIELDS
                // with a single space.
                using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_CUSTOMER"),
                    string.Format("{0} {1}", GlobalResHandler.GetString("IDS_FORWARD_ERROR"),
                    GlobalResHandler.GetString("IDS_REQUIRED_FIELDS").ToLowerInvariant()),
                    MessageType.Warning))
                    frmMessage.ShowDialog();

                IsCustomerEdited = false;

                if (customerDataGridManager != null)
                    customerDataGridManager.Load(Program.Globals.CustomerID);

                return;
            }

            // Uses the IDs stored by LoadData, not values read from the grid.
            bool result = UpdateCustomer(Program.Globals.CustomerID, Program.Globals.VehicleID);

            using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_CUSTOMER"),
                result ?
                GlobalResHandler.GetString("IDS_UPDATE_CUSTOMER_SUCCESS") :
                GlobalResHandler.GetString("IDS_UPDATE_CUSTOMER_FAILURE"),
                result ?
                MessageType.Success :
                MessageType.Error))
                frmMessage.ShowDialog();

            // The flag is cleared and RaiseItemEdited is called whether or not the update
            // succeeded.
            IsCustomerEdited = false;

            RaiseItemEdited();
        }

        /// <summary>
        /// Returns false when there is no customer grid manager. Tab subtitles are refreshed only
        /// after a successful update so they show the saved values. Exceptions are logged and
        /// returned as false.
        /// </summary>
        bool UpdateCustomer(long customerid, long vehicleid)
        {
            try
            {
                if (customerDataGridManager == null)
                    return false;

                bool result = customerDataGridManager.Update(customerid, vehicleid);

                if (result)
                    SetTabsSubtitles();

                return result;
            }
            catch (Exception err)
            {
                TraceLogger.Instance.Error(err);
                return false;
            }
        }

        void btnSaveVehicle_Click(object sender, EventArgs e)
        {
            // Same validation path as the customer save: warn, reload the vehicle stored in
            // Program.Globals to discard the edits, and return without saving.
            if (RequiredVehicleFieldsAreEmpty)
            {
                using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_VEHICLE"),
                    string.Format("{0} {1}", GlobalResHandler.GetString("IDS_FORWARD_ERROR"),
                    GlobalResHandler.GetString("IDS_REQUIRED_FIELDS").ToLowerInvariant()),
                    MessageType.Warning))
                    frmMessage.ShowDialog();

                IsVehicleEdited = false;

                if (vehicleDataGridManager != null)
                    vehicleDataGridManager.Load(Program.Globals.VehicleID);

                return;
            }

            data dataxml;
            dataxmlInfo.Retrieve(out dataxml, ""); // to keep the values of the fields which are not on the form

            // The record retrieved above goes with the vehicle ID to the grid manager, which
            // applies the form's values when it updates.
            bool result = UpdateVehicle(Program.Globals.VehicleID, dataxml);

            using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_VEHICLE"),
                result ?
                GlobalResHandler.GetString("IDS_UPDATE_VEHICLE_SUCCESS") :
                GlobalResHandler.GetString("IDS_UPDATE_VEHICLE_FAILURE"),
                result ?
                MessageType.Success :
                MessageType.Error))
                frmMessage.ShowDialog();

            // As with the customer save, the flag is cleared and listeners are notified even after
            // a failed update.
            IsVehicleEdited = false;

            RaiseItemEdited();
        }

        /// <summary>
        /// Same contract as UpdateCustomer. A missing manager or an exception gives false, and
        /// subtitles are refreshed only on success.
        /// </summary>
        bool UpdateVehicle(long vehicleID, data dataxml)
        {
            try
            {
                if (vehicleDataGridManager == null)
                    return false;

                bool result = vehicleDataGridManager.Update(vehicleID, dataxml);

                if (result)
                    SetTabsSubtitles();

                return result;
            }
            catch (Exception err)
            {
                TraceLogger.Instance.Error(err);
                return false;
            }
        }

        /// <summary>
        /// The delete goes ahead unless the dialog returns Cancel. Any other dialog result leaves
        /// Cancel false.
        /// </summary>
        void works_DeleteWorkCellClick(object sender, DeleteWorkEventArgs e)
        {
            using (frmMessageYesNo = new FormMessageYesNo(GlobalResHandler.GetString("IDS_DELETE_WORK"),
                GlobalResHandler.GetString("IDS_DELETE_WORK_QUESTION"), MessageType.Question, false))
                e.Cancel = frmMessageYesNo.ShowDialog() == DialogResult.Cancel;
        }

        /// <summary>
        /// Reloads every grid for the customer and vehicle named in the event args before
        /// reporting, so the views are current whether or not the delete succeeded. RaiseItemEdited
        /// runs in both cases.
        /// </summary>
        void works_WorkRowDeleted(object sender, DeleteWorkResultEventArgs e)
        {
            LoadData(e.CustomerID, e.VehicleID);
            RaiseItemEdited();

            using (frmMessage = e.Success ?
                new FormMessage(GlobalResHandler.GetString("IDS_DELETE_WORK"),
                GlobalResHandler.GetString("IDS_DELETE_WORK_SUCCESS"), MessageType.Success) :
                new FormMessage(GlobalResHandler.GetString("IDS_DELETE_WORK"),
                GlobalResHandler.GetString("IDS_DELETE_WORK_FAILURE"), MessageType.Error))
                frmMessage.ShowDialog();
        }

        /// <summary>
        /// Here the using statement declares a local named frmMessage that hides the shared field,
        /// so the field is not reassigned by this method.
        /// </summary>
        void operations_DeleteOperationCellClick(object sender, DeleteOperationEventArgs e)
        {
            using (FormMessageYesNo frmMessage = new FormMessageYesNo(GlobalResHandler.GetString("IDS_DELETE_OPERATION"),
                GlobalResHandler.GetString("IDS_DELETE_OPERATION_QUESTION"), MessageType.Question, false))
                e.Cancel = frmMessage.ShowDialog() == DialogResult.Cancel;
        }

        /// <summary>
        /// Only the operations grid is reloaded, with the work ID from the event. The work details
        /// grids are left as they are.
        /// </summary>
        void operations_OperationRowDeleted(object sender, DeleteOperationResultEventArgs e)
        {
            if (operations != null)
                operations.Load(e.WorkID);

            RaiseItemEdited();

            using (frmMessage = e.Success ?
                new FormMessage(GlobalResHandler.GetString("IDS_DELETE_OPERATION"),
                GlobalResHandler.GetString("IDS_DELETE_OPERATION_SUCCESS"), MessageType.Success) :
                new FormMessage(GlobalResHandler.GetString("IDS_DELETE_OPERATION"),
                GlobalResHandler.GetString("IDS_DELETE_OPERATION_FAILURE"), MessageType.Error))
                frmMessage.ShowDialog();
        }

        /// <summary>
        /// Print the operation
        /// </summary>
        void operations_PrintOperationCellClick(object sender, PrintOperationEventArgs e)
        {
            // The hourglass starts before the file name is checked.
            GlobalMessages.StartHourglass();

            string filename = e.FileName;

            if (filename == null)
                return;

            // Get extension of filename.
            string ext = System.IO.Path.GetExtension(filename);

            // Case .xml
            if (ext.Equals(".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                // Operations whose type equals OperationType.Estimate print with AdvancedPrint,
                // and every other type uses RegularPrint.
                PrintType printType = PrintType.RegularPrint;
                if (e.OperationType == (long)OperationType.Estimate)
                    printType = PrintType.AdvancedPrint;

                {
                    // A new PrintService is created per click. Its error event is subscribed
                    // before Run, so errors raised during Run show in an error dialog owned by
                    // this form.
                    PrintService savedTestPrintService = new PrintService(printType);
                    savedTestPrintService.PrintServiceError += savedTestPrintService_PrintServiceError;
                    // Passes false as the last argument, where the export handler passes true for
                    // the same call.
                    savedTestPrintService.Run(e.FileName, VehicleInfo, e.OperationID, Program.Globals.VehicleID, false);
                }
            }

            // Case .pdf
            else
            {
                // Every extension other than .xml lands here, not just .pdf. The hourglass is
                // stopped before the file is handed to another program.
                GlobalMessages.StopHourglass(this.Handle);

                // Process.Start with a file path opens it with the program associated with its
                // extension. It may return null when no new process is started, hence the check
                // before waiting up to 5000 ms for it to become idle.
                System.Diagnostics.Process file = System.Diagnostics.Process.Start(filename);

                if (file != null)
                    file.WaitForInputIdle(5000);
            }
        }

        void savedTestPrintService_PrintServiceError(object sender, PrintErrorEventArgs e)
        {
            using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"),
                e.ErrorMessage, MessageType.Error))
                frmMessage.ShowDialog(this);
        }

        /// <summary>
        /// Export the .xml operation to .pdf
        /// </summary>
        void operations_ExportOperationCellClick(object sender, PrintOperationEventArgs e)
        {
            // Only .xml files can be exported, and any other extension returns at once.
            GlobalMessages.StartHourglass();

            string filename = e.FileName;

            if (filename == null)
                return;

            // Get extension of filename.
            string ext = System.IO.Path.GetExtension(filename);

            // Case .xml
            if (!ext.Equals(".xml", StringComparison.InvariantCultureIgnoreCase))
                return;

            // Same print-type choice as the print handler: Estimate gets AdvancedPrint, everything
            // else RegularPrint.
            PrintType printType = PrintType.RegularPrint;
            if (e.OperationType == (long)OperationType.Estimate)
                printType = PrintType.AdvancedPrint;

            {
                PrintService savedTestPrintService = new PrintService(printType);
                savedTestPrintService.PrintServiceError += savedTestPrintService_PrintServiceError;
                // Runs with true as the last argument. An empty DestFileName afterwards means no
                // output file was produced, so the method stops there.
                savedTestPrintService.Run(e.FileName, VehicleInfo, e.OperationID, Program.Globals.VehicleID, true);

                if (string.IsNullOrEmpty(savedTestPrintService.DestFileName))
                {
                    GlobalMessages.StopHourglass(this.Handle);
                    return;
                }

                // The application data path is passed with the produced file to find the file's
                // xml-stylesheet processing instruction, which yields the stylesheet file name.
                string installDir = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path;

                string xslFileName = XmlUtilities.GetProcessingInstruction(
                    installDir,
                    savedTestPrintService.DestFileName,
                    "xml-stylesheet",
                    false
                );

                // Concatenate .xml + .xsl to create .html
                string htmlFileName = PrintService.GetStyledPrintDoc(
                    savedTestPrintService.DestFileName,
                    xslFileName
                );

                // Get extension of filename.
                ext = System.IO.Path.GetExtension(htmlFileName);

                // Case .html
                if (!ext.Equals(".html", StringComparison.InvariantCultureIgnoreCase))
                {
                    // When GetStyledPrintDoc does not return a .html file, no PDF is attempted.
                    GlobalMessages.StopHourglass(this.Handle);
                    return;
                }

                // Create a .pdf version of .html file
                PdfHelper.ConvertHtmlDocToPdf(htmlFileName);
            }
        }

        /// <summary>
        /// The loading panel is shown and Application.DoEvents lets it paint before the slow load.
        /// Attachments are set up for the operation type before their data is loaded. The view is
        /// switched only after loading ends.
        /// </summary>
        void operations_OperationRowDoubleClick(object sender, OperationRowSelectedEventArgs e)
        {
            pnlLoading.Visible = true;
            pnlLoading.BringToFront();
            Application.DoEvents();

            OperationType operationType = (OperationType)e.OperationType;

            operationAttachments.Init(operationType);
            LoadOperationData(e.OperationID, e.WorkID);

            pnlLoading.SendToBack();
            pnlLoading.Visible = false;

            SetCurrentTabView(TabViewType.OperationDetails, true);
        }

        /// <summary>
        /// Reloads both details and attachments for the operation before reporting, so the grid
        /// reflects the delete whatever its outcome.
        /// </summary>
        void operationAttachments_AttachmentRowDeleted(object sender, DeleteAttachmentResultEventArgs e)
        {
            LoadOperationData(e.OperationID, e.WorkID);

            using (frmMessage = e.Success ?
                new FormMessage(GlobalResHandler.GetString("IDS_DELETE_FILE"),
                GlobalResHandler.GetString("IDS_DELETE_FILE_SUCCESS"), MessageType.Success) :
                new FormMessage(GlobalResHandler.GetString("IDS_DELETE_FILE"),
                GlobalResHandler.GetString("IDS_DELETE_FILE_FAILURE"), MessageType.Error))
                frmMessage.ShowDialog();
        }

        /// <summary>
        /// Same confirmation pattern as work and operation deletes: only a Cancel result stops the
        /// delete.
        /// </summary>
        void operationAttachments_DeleteAttachmentCellClick(object sender, DeleteAttachmentEventArgs e)
        {
            using (FormMessageYesNo frmMessage = new FormMessageYesNo(GlobalResHandler.GetString("IDS_DELETE_FILE"),
                GlobalResHandler.GetString("IDS_DELETE_FILE_QUESTION"), MessageType.Question, false))
                e.Cancel = frmMessage.ShowDialog() == DialogResult.Cancel;
        }

        /// <summary>
        /// Own iSupport request related data is created and send.
        /// Now show Underlying Browser to continue.
        /// </summary>
        void operationAttachments_ISupportRequestCreated(object sender, ISupportRequestEventArgs e)
        {
            GlobalMessages.StartHourglass();

            // Saves the current vehicle's data before the browser starts.
            dataxmlInfo.Save(Program.Globals.VehicleID);

            // The JSON file name, work ID and operation ID are kept in fields, so they remain
            // available after this handler returns.
            jsonFileName = e.JsonFileName;
            isupportRequest_workid = e.WorkID;
            isupportRequest_operationid = e.OperationID;

            // StartBrowser gets this form's handle and 5000 as its last argument. The hourglass
            // started above is stopped only in the catch blocks below.
            try
            {
                // Create new Underlying Browser.
                ISupportRequestManager.StartBrowser(Handle, 5000);
            }
            catch (ExceptionExtension.iSupportRequestTimeoutException)
            {
                // A timeout gives a sending-error warning.
                GlobalMessages.StopHourglass(this.Handle);
                using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_DIASESSION_ISUPPORT"),
                GlobalResHandler.GetString("IDS_ISUPPORTREQ_SENDING_ERROR"), MessageType.Warning))
                    frmMessage.ShowDialog();
            }
            catch (ExceptionExtension.iSupportConnectivityException)
            {
                // A connectivity failure gives the same sending error, followed by a line saying
                // there is no internet connection.
                GlobalMessages.StopHourglass(this.Handle);
                using (frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_DIASESSION_ISUPPORT"),
                    string.Format("{0}\r\n{1}",
                    GlobalResHandler.GetString("IDS_ISUPPORTREQ_SENDING_ERROR"),
                    GlobalResHandler.GetString("IDS_NO_INTERNET_CONNECTION")),
                    MessageType.Warning))
                    frmMessage.ShowDialog();
            }
            catch (Exception err)
            {
                // Any other exception is only logged, with no message shown to the user.
                TraceLogger.Instance.Error(err.ToString());
                GlobalMessages.StopHourglass(this.Handle);
            }
        }

        #endregion Events Handling Methods

        #region Button Click Handling Methods

        void btnSelectVehicle_Click(object sender, EventArgs e)
        {
            // The button is disabled so the selection request is not posted twice.
            btnSelectVehicle.Enabled = false;

            // Minimize FormTabs Form.
            // Necessary to show VehicleSelection MDI Form on VehicleSelection request.
            MdiParent.WindowState = FormWindowState.Minimized;
            TraceLogger.Instance.Info("Sending NotifyVehicleSelectionRequest message.");
            // The request is posted with this form's handle.
            GlobalMessages.VehicleSelectionPostMessage(Handle);
        }

        #endregion Button Click Handling Methods

        #region Load Data Methods

        internal void LoadData(long customerID, long vehicleID)
        {
            // The IDs are stored first because the save, print and validation handlers read them
            // back from Program.Globals.
            Program.Globals.CustomerID = customerID;
            Program.Globals.VehicleID = vehicleID;

            // Used by PrintService, FormSaveAs and WorkOperationsGridView.
            VehicleInfo = cmdatahandler.VehicleInfo.Retrieve(vehicleID);

            // VehicleInfo must be retrieved before this log call, because the call reads its
            // Plate.
            TraceLogger.Instance.Info(
                "Loading data: customer ID = \"{0}\", vehicle ID = \"{1}\", vehicle PLATE = \"{2}\"",
                    customerID, vehicleID, VehicleInfo.Plate
                );

            // Filled in LoadData routine to pass customerID and vehicleID.
            if (customerDataGridManager != null)
                customerDataGridManager.Load(customerID);

            if (vehicleDataGridManager != null)
                vehicleDataGridManager.Load(vehicleID);

            // The works grid takes the vehicle ID first and the customer ID second, the reverse of
            // this method's parameters.
            if (works != null)
                works.Load(vehicleID, customerID);

            // Lets the UI process pending messages, so the reloaded grids repaint before control
            // returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Loads the empty new-operation form and attachments for the given work, then shows the
        /// add-operation view.
        /// </summary>
        internal void LoadNewOperationData(long workID)
        {
            if (newOperation != null)
                newOperation.Load(workID);

            if (addOperationAttachments != null)
                addOperationAttachments.Load();

            SetCurrentTabView(TabViewType.AddOperation, true);
        }

        /// <summary>
        /// Prepares the add-work view. Its operations grid is loaded with -1 because no work ID
        /// exists yet for the new work.
        /// </summary>
        internal void LoadNewWorkData()
        {
            if (addWorkDetails1 != null)
                addWorkDetails1.Load();

            if (addWorkDetails2 != null)
                addWorkDetails2.Load();

            if (addWorkOperations != null)
                addWorkOperations.Load(-1L);

            SetCurrentTabView(TabViewType.AddWork, true);

            // Add Operation is disabled after switching to the new-work view.
            btnAddOperation.Enabled = false;
        }

        /// <summary>
        /// Loads details and attachments with the same two IDs. It is called after saves, deletes
        /// and double-clicks to refresh the operation view, and each handler it uses is skipped
        /// when null.
        /// </summary>
        void LoadOperationData(long operationID, long workID)
        {
            // Load (operationID) Handler information.
            if (operationDetails != null)
                operationDetails.Load(operationID, workID);

            // Load (operationID) Handler attachments.
            if (operationAttachments != null)
                operationAttachments.Load(operationID, workID);
        }

        /// <summary>
        /// Loads both work detail grids and the operations grid for one work ID, skipping any
        /// handler that is null.
        /// </summary>
        void LoadWorkData(long workID)
        {
            // Load (datagridview1) Handler information.
            if (workDetails1 != null)
                workDetails1.Load(workID);

            // Load (datagridview2) Handler information.
            if (workDetails2 != null)
                workDetails2.Load(workID);

            // Load Operations information.
            if (operations != null)
                operations.Load(workID);
        }

        #endregion Load Data Methods

        /// <summary>
        /// Dispose of this object's resources.
        /// </summary>
        /// <param name="disposing">
        /// A boolean indicating whether or not managed resources should be released/disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Clean up any components being used.
            if (disposing && (components != null))
                components.Dispose();

            // The base Dispose runs after the components container is disposed.
            base.Dispose(disposing);
        }
    }
}
