/*
 * Runs a three-tab child form for a customer, their vehicle and that vehicle's works and
 * operations. Tab changes go through tabTop: a change request is checked against unsaved edits,
 * then the chosen index maps to a view through SetCurrentTabView. SetTabsSubtitles summarises the
 * customer and vehicle grids in the tab headers. Outside Mode.Normal, when an operations grid
 * finishes loading it gets a prepared operation row from the Program.Globals session object that
 * matches the mode. Saving a work passes its id to the first non-null session instance, then
 * resets the mode and every session instance to Normal and null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using mivarex;
using pelvozo;
using cmdatahandler;

namespace customermanagement
{
    internal sealed partial class FormTabs : FormChildTemplate
    {
        /// <summary>
        /// Subscribers are invoked by RaiseTabViewChanged, with this form as sender and the view
        /// arguments passed to it.
        /// </summary>
        public event EventHandler<TabViewEventArgs> TabViewChanged
        {
            add
            {
                this.ah += value;
            }
            remove
            {
                this.ah -= value;
            }
        }
        /// <summary>
        /// Subscribers are invoked by RaiseItemEdited with empty arguments. In the code shown this
        /// happens only at the end of the AddWork branch of btnSaveWork_Click, when that branch
        /// does not return early on failure.
        /// </summary>
        public event EventHandler ItemEdited
        {
            add
            {
                this.ai += value;
            }
            remove
            {
                this.ai -= value;
            }
        }
        /// <summary>
        /// One subscription is forwarded to both attachment controls, so a handler hears file-open
        /// requests from the new-operation attachments and from the existing operation's
        /// attachments. Removal detaches it from both in the same way.
        /// </summary>
        public event EventHandler<AttachedFileEventArgs> FileOpeningRequested
        {
            add
            {
                addOperationAttachments.FileOpeningRequested += value;
                operationAttachments.FileOpeningRequested += value;
            }
            remove
            {
                addOperationAttachments.FileOpeningRequested -= value;
                operationAttachments.FileOpeningRequested -= value;
            }
        }

        #region Utility
        /// <summary>
        /// Fills every visible caption from GlobalResHandler. The order of the titles fixes the tab
        /// indices that tabTop_SelectedIndexChanged and tabTop_TabClicked rely on: 0 is customer
        /// data, 1 is vehicle data and 2 is works.
        /// </summary>
        private void LoadLangResources()
        {
            this.tabTop.Titles = new string[] {
                GlobalResHandler.GetString("IDS_CUSTOMER_DATA"), 
                GlobalResHandler.GetString("IDS_VEHICLE_DATA"),
                GlobalResHandler.GetString("IDS_WORKS")
            };
            // The loading panel text is the resource string followed by a space and three dots.
            this.lblLoading.Text = GlobalResHandler.GetString("IDS_LOADING") + " ...";

            //
            //cdgMain // Labels
            //
            this.cdgMain.CustomerPersonalDetailsHeader = GlobalResHandler.GetString("IDS_PERSONAL_DETAILS");
            this.cdgMain.CustomerAddressHeader = GlobalResHandler.GetString("IDS_ADDRESS");
            this.cdgMain.CustomerContactsHeader = GlobalResHandler.GetString("IDS_CONTACTS");

            // A trailing asterisk marks the required fields: surname, name, street, town, district
            // and country here, and plate for the vehicle below.
            this.cdgMain.SurnameTitle = GlobalResHandler.GetString("IDS_SURNAME") + "*";
            this.cdgMain.NameTitle = GlobalResHandler.GetString("IDS_NAME") + "*";
            this.cdgMain.BusinessNameTitle = GlobalResHandler.GetString("IDS_BUSINESS_NAME");
            this.cdgMain.TaxCodeTitle = GlobalResHandler.GetString("IDS_TAX_CODE_VATIN");
            this.cdgMain.StreetTitle = GlobalResHandler.GetString("IDS_STREET") + "*";
            this.cdgMain.TownTitle = GlobalResHandler.GetString("IDS_TOWN") + "*";
            this.cdgMain.DistrictTitle = GlobalResHandler.GetString("IDS_DISTRICT") + "*";
            this.cdgMain.CountryTitle = GlobalResHandler.GetString("IDS_COUNTRY") + "*";
            this.cdgMain.ZipCodeTitle = GlobalResHandler.GetString("IDS_ZIPCODE");
            this.cdgMain.PhoneTitle = GlobalResHandler.GetString("IDS_PHONE");
            this.cdgMain.MobileTitle = GlobalResHandler.GetString("IDS_MOBILE");
            this.cdgMain.EmailTitle = GlobalResHandler.GetString("IDS_EMAIL");

            this.btnEditCustomer.Text = GlobalResHandler.GetString("IDS_EDIT_CUSTOMER");
            this.btnSaveCustomer.Text = GlobalResHandler.GetString("IDS_SAVE_CUSTOMER");

            //
            //vdgMain // Labels
            //
            this.vdgMain.VehicleDataHeader = GlobalResHandler.GetString("IDS_DATA");
            this.vdgMain.VehicleNotesHeader = GlobalResHandler.GetString("IDS_NOTES");

            this.vdgMain.PlateLabel = GlobalResHandler.GetString("IDS_PLATE") + "*";
            this.vdgMain.VinLabel = GlobalResHandler.GetString("IDS_VIN");
            this.vdgMain.BrandLabel = GlobalResHandler.GetString("IDS_BRAND");
            // When the configured brand id equals BRAND_ID_230, the model, engine and engine-code
            // labels use the alternate keys IDS_FAMILY, IDS_VERSION and IDS_VEHICLE_CODE. Any
            // other id keeps the standard keys.
            this.vdgMain.ModelLabel = GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.BRAND_ID_230 ? GlobalResHandler.GetString("IDS_FAMILY") : GlobalResHandler.GetString("IDS_MODEL");
            this.vdgMain.RegistrationDateLabel = GlobalResHandler.GetString("IDS_REGISTRATION_DATE");
            this.vdgMain.RegistrationCountryLabel = GlobalResHandler.GetString("IDS_REGISTRATION_COUNTRY");
            this.vdgMain.EngineLabel = GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.BRAND_ID_230 ? GlobalResHandler.GetString("IDS_VERSION") : GlobalResHandler.GetString("IDS_ENGINE");
            this.vdgMain.EngineCodeLabel = GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.BRAND_ID_230 ? GlobalResHandler.GetString("IDS_VEHICLE_CODE") : GlobalResHandler.GetString("IDS_ENGINE_CODE");
            this.btnEditVehicle.Text = GlobalResHandler.GetString("IDS_EDIT_VEHICLE");
            this.btnSaveVehicle.Text = GlobalResHandler.GetString("IDS_SAVE_VEHICLE");

            // These captions cover the works tab and the session buttons, whose visibility
            // operations_RowSelected toggles.
            this.btnAddWork.Text = GlobalResHandler.GetString("IDS_ADD_WORK");
            this.btnAddAttachment.Text = GlobalResHandler.GetString("IDS_ATTACH");
            this.btnAddOperation.Text = GlobalResHandler.GetString("IDS_ADD_OPERATION");
            this.btnEditWork.Text = GlobalResHandler.GetString("IDS_EDIT_WORK");
            this.btnSaveOperation.Text = GlobalResHandler.GetString("IDS_SAVE_OPERATION");
            this.btnSaveWork.Text = GlobalResHandler.GetString("IDS_SAVE_WORK");
            this.btnSelectVehicle.Text = GlobalResHandler.GetString("IDS_SELECT_VEHICLE_IDC4");
            this.btnOpenMatrixSession.Text = GlobalResHandler.GetString("IDS_SHOW_MATRIXSESSION");
            this.btnOpenRECTxxSession.Text = GlobalResHandler.GetString("IDS_SHOW_RECTXXSESSION");
            this.btnSearchCustomer2.Text = GlobalResHandler.GetString("IDS_SEARCH_CUSTOMER");
        }

        /// <summary>
        /// Reacts only to the Edited and IsEdited property names. For those, each save button's
        /// Enabled binding re-reads its source, so the button's enabled state follows the edited
        /// flag without waiting for a normal binding refresh. A button with no Enabled binding
        /// gives null from the indexer and is skipped.
        /// </summary>
        private void OnPropertyChangedNotified(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Edited" && e.PropertyName != "IsEdited")
            {
                return;
            }
            if ((this.btnSaveCustomer.DataBindings["Enabled"] != null))
            {
                this.btnSaveCustomer.DataBindings["Enabled"].ReadValue();
            }
            if ((this.btnSaveVehicle.DataBindings["Enabled"] != null))
            {
                this.btnSaveVehicle.DataBindings["Enabled"].ReadValue();
            }
            if ((this.btnSaveWork.DataBindings["Enabled"] != null))
            {
                this.btnSaveWork.DataBindings["Enabled"].ReadValue();
            }
            if ((this.btnSaveOperation.DataBindings["Enabled"] != null))
            {
                this.btnSaveOperation.DataBindings["Enabled"].ReadValue();
            }
        }

        /// <summary>
        /// Stores the selected row's operation id, work id and type in fields for later actions,
        /// then sets the session buttons. Type 4 shows the matrix-session button, types 5 and 6
        /// show the RECTxx-session button, and any other type hides both.
        /// </summary>
        private void operations_RowSelected(object sender, OperationRowSelectedEventArgs e)
        {
            selectedOperationRow_operationid = e.OperationID;
            selectedOperationRow_workid = e.WorkID;
            selectedOperationRow_operationType = e.OperationType;

            this.btnOpenMatrixSession.Visible = (e.OperationType == 4);
            this.btnOpenRECTxxSession.Visible = (e.OperationType == 5 || e.OperationType == 6);

            //riordino i buttons
            if ((this.Resizer != null))
            {
                // Button visibility has just changed, so the resizer lays out the button strip
                // again. This step is skipped when no resizer is attached.
                this.Resizer.ReorderButtonConcat(this);
            }
        }

        /// <summary>
        /// Clears the headers by giving each of the three tabs an empty subtitle.
        /// </summary>
        private void ResetTabsSubtitles()
        {
            this.tabTop.Subtitles = new string[] {
                "",
                "",
                "",
            };
        }

        /// <summary>
        /// Searches through customerDataGridManager and copies a match into the customer grid.
        /// Exactly one match is applied directly. Several matches open FormSelectCustomer. A
        /// confirmed pick or a single match sets IsCustomerEdited and returns true with that
        /// customer's id. No match returns false, with an info dialog unless showMessages is false.
        /// Exceptions are logged and return false.
        /// </summary>
        private bool SearchForCustomer(out long customerid, bool showMessages = true)
        {
            // The current global customer id is the default, so every path that does not apply a
            // match hands it back unchanged.
            customerid = Program.Globals.CustomerID;
            try
            {
                List<CustomerData> customers = this.customerDataGridManager.SearchForCustomers();
                if (customers.Count > 0)
                {
                    if (customers.Count == 1)
                    {
                        CustomerData data = customers[0];

                        this.cdgMain.SurnameValue = data.Surname;
                        this.cdgMain.NameValue = data.Name;
                        this.cdgMain.StreetValue = data.Address;
                        this.cdgMain.TownValue = data.Town;
                        this.cdgMain.DistrictValue = data.District;
                        this.cdgMain.CountryValue = data.Country;
                        this.cdgMain.BusinessNameValue = data.BusinessName;
                        this.cdgMain.TaxCodeValue = data.TaxCode_VATIN;
                        this.cdgMain.ZipCodeValue = data.ZipCode;
                        this.cdgMain.PhoneValue = data.PhoneNo;
                        this.cdgMain.MobileValue = data.MobileNo;
                        this.cdgMain.EmailValue = data.Email;
                        // The matched id replaces the default only after all twelve grid fields
                        // are filled.
                        customerid = data.Id;
                        this.IsCustomerEdited = true;
                        return true;
                    }
                    // The using block disposes the picker once its dialog closes. Only
                    // DialogResult.OK accepts the selection.
                    using (this.frmSelectCustomer = new FormSelectCustomer(customers))
                    {
                        if (this.frmSelectCustomer.ShowDialog() == DialogResult.OK)
                        {
                            CustomerData data = this.frmSelectCustomer.SelectedCustomer;

                            this.cdgMain.SurnameValue = data.Surname;
                            this.cdgMain.NameValue = data.Name;
                            this.cdgMain.StreetValue = data.Address;
                            this.cdgMain.TownValue = data.Town;
                            this.cdgMain.DistrictValue = data.District;
                            this.cdgMain.CountryValue = data.Country;
                            this.cdgMain.BusinessNameValue = data.BusinessName;
                            this.cdgMain.TaxCodeValue = data.TaxCode_VATIN;
                            this.cdgMain.ZipCodeValue = data.ZipCode;
                            this.cdgMain.PhoneValue = data.PhoneNo;
                            this.cdgMain.MobileValue = data.MobileNo;
                            this.cdgMain.EmailValue = data.Email;
                            customerid = data.Id;
                            this.IsCustomerEdited = true;
                            return true;
                        }
                    }
                    // Reached when the picker closes without OK. Matches existed, so the method
                    // still returns true, but IsCustomerEdited is cleared and customerid stays at
                    // Program.Globals.CustomerID.
                    this.IsCustomerEdited = false;
                    return true;
                }
                // showMessages set to false gives a silent false for callers that handle the
                // no-match case themselves.
                if (showMessages)
                {
                    using (this.frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_SEARCH_CUSTOMER"), GlobalResHandler.GetString("IDS_NO_DB_MATCHES"), pelvozo.MessageType.Info))
                    {
                        this.frmMessage.ShowDialog();
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Builds multi-line subtitles for the three tabs from the current grid values and the
        /// current view. The works tab's subtitle font is first reset to regular, using its
        /// existing family and size, and only the WorksInfo case makes it bold again, so the bold
        /// style never carries over to another view.
        /// </summary>
        private void SetTabsSubtitles()
        {
            Font subtitlefnt = this.tabTop.TabItems[2].SubtitleFont;

            this.tabTop.TabItems[2].SubtitleFont
                = new Font(subtitlefnt.FontFamily, subtitlefnt.Size, FontStyle.Regular);

            // A business name, when present, comes first followed by a space. For example,
            // business X, surname Y and name Z give "X Y Z". An empty business name gives "Y Z".
            string customer = (String.IsNullOrEmpty(this.cdgMain.BusinessNameValue) ? "" : this.cdgMain.BusinessNameValue + " ")
                + this.cdgMain.SurnameValue + " " + this.cdgMain.NameValue;

            // Five CRLF-separated lines: full name, town, phone, mobile and email. An empty or
            // null value still leaves its line in place, so the layout stays fixed.
            string customersubtitle
                = String.Format(
                    "{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}",
                    customer,
                    this.cdgMain.TownValue,
                    this.cdgMain.PhoneValue,
                    this.cdgMain.MobileValue,
                    this.cdgMain.EmailValue);

            // Brand and model share the second line, so the vehicle subtitle has four lines:
            // plate, brand and model, engine, and engine code.
            string vehiclesubtitle = String.Format(
                "{0}\r\n{1} {2}\r\n{3}\r\n{4}",
                this.vdgMain.PlateValue,
                this.vdgMain.BrandValue,
                this.vdgMain.ModelValue,
                this.vdgMain.EngineValue,
                this.vdgMain.EngineCodeValue);

            string worksubtitle = "";
            switch (this.CurrentView)
            {
                case TabViewType.WorkDetails:
                    // Work subtitles are upper-cased with the invariant culture, so the casing
                    // does not depend on the current UI culture.
                    worksubtitle = GlobalResHandler.GetString("IDS_WORK_DETAILS").ToUpperInvariant();
                    break;
                case TabViewType.WorksInfo:
                    // In Normal mode this view has no work subtitle. Any other mode prompts the
                    // user to select or add a work, in bold.
                    worksubtitle
                        = Program.Globals.CurrentMode == Mode.Normal ?
                        "" : GlobalResHandler.GetString("IDS_SELECT_OR_ADD_WORK").ToUpperInvariant();
                    this.tabTop.TabItems[2].SubtitleFont
                        = new Font(subtitlefnt.FontFamily, subtitlefnt.Size, FontStyle.Bold);
                    break;
                case TabViewType.AddWork:
                    worksubtitle = GlobalResHandler.GetString("IDS_ADD_WORK").ToUpperInvariant();
                    break;
                case TabViewType.AddOperation:
                    worksubtitle = GlobalResHandler.GetString("IDS_ADD_OPERATION").ToUpperInvariant();
                    break;
                case TabViewType.OperationDetails:
                    worksubtitle = GlobalResHandler.GetString("IDS_OPERATION_DETAILS").ToUpperInvariant();
                    break;
                default:
                    worksubtitle = "";
                    break;
            }

            // The order must match the tab order set in LoadLangResources: customer, vehicle,
            // works.
            this.tabTop.Subtitles = new[] {
                customersubtitle, vehiclesubtitle, worksubtitle
            };
        }

        /// <summary>
        /// Each known index maps to one view, and the flag passed is always true. An index outside
        /// 0 to 2 changes nothing.
        /// </summary>
        private void tabTop_SelectedIndexChanged(object sender, SelectedIndexEventArgs e)
        {
            if (e.Index == 0)
            {
                this.SetCurrentTabView(TabViewType.CustomerInfo, true);
            }
            if (e.Index == 1)
            {
                this.SetCurrentTabView(TabViewType.VehicleInfo, true);
            }
            if (e.Index == 2)
            {
                this.SetCurrentTabView(TabViewType.WorksInfo, true);
            }

        }

        /// <summary>
        /// Called before tabTop commits a tab change. When there are unsaved edits the user must
        /// confirm, and any result other than OK cancels the switch. On confirmation IsEdited is
        /// cleared and LoadData is called with the global customer and vehicle ids before the
        /// switch goes ahead.
        /// </summary>
        private void tabTop_SelectedIndexChangedRequired(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //vedo se le tab hanno info modificate
            if (this.IsEdited)
            {
                using (this.frmMessageYesNo = new FormMessageYesNo(GlobalResHandler.GetString("IDS_MAIN_TITLE"),
                    GlobalResHandler.GetString("IDS_NOT_SAVED_CHANGES_QUESTION"), MessageType.Question, false))
                {
                    if (this.frmMessageYesNo.ShowDialog() != DialogResult.OK)
                    {
                        e.Cancel = true;
                        return;
                    }
                    this.IsEdited = false;
                    this.LoadData(Program.Globals.CustomerID, Program.Globals.VehicleID);
                }
            }
            // Without pending edits, or after a confirmed reload, the change is explicitly
            // allowed.
            e.Cancel = false;
        }

        /// <summary>
        /// Clicking the works tab while a detail view is open moves up one level: WorkDetails goes
        /// to WorksInfo, and OperationDetails goes to WorkDetails. Clicks on the other tabs are
        /// ignored here, because their changes arrive through SelectedIndexChanged.
        /// </summary>
        private void tabTop_TabClicked(object sender, int tabIndex)
        {
            if (tabIndex != 2)
            {
                return;
            }
            if (this.currentTabView == TabViewType.WorkDetails)
            {
                this.SetCurrentTabView(TabViewType.WorksInfo, true);
            }
            if (this.currentTabView == TabViewType.OperationDetails)
            {
                this.SetCurrentTabView(TabViewType.WorkDetails, true);
            }
        }

        /// <summary>
        /// Shows a grid formatting error reported by the work details control in a modal box, using
        /// the title, text and message type the event carries.
        /// </summary>
        private void workDetails1_DgvFormatException(object sender, DgvFormatExceptionEventArgs e)
        {
            using (this.frmMessage = new FormMessage(e.Title, e.Message, e.MessageType))
            {
                this.frmMessage.ShowDialog();
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot lead to invoking null.
        /// </summary>
        private void RaiseTabViewChanged(TabViewEventArgs e)
        {
            EventHandler<TabViewEventArgs> handler = this.ah;
            if ((handler != null))
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Same copy-then-check pattern as RaiseTabViewChanged, with EventArgs.Empty as the
        /// arguments.
        /// </summary>
        private void RaiseItemEdited()
        {
            EventHandler handler = this.ai;
            if ((handler != null))
            {
                handler(this, EventArgs.Empty);
            }
        }

        #region Operations
        /// <summary>
        /// In each of the four save modes handled here, asks the matching Program.Globals session
        /// object for a prepared operation row, stamps it with workID and appends it to the
        /// operations grid. IsWorkEdited is set first and cleared again only when the mode matches
        /// none of these branches, for example in Normal mode.
        /// </summary>
        internal void AddOperationRow(long workID)
        {
            this.IsWorkEdited = true;

            if (Program.Globals.CurrentMode == Mode.SaveTest)
            {
                OperationRow operationRow = Program.Globals.TestInfoInstance.GetOperationRow();
                operationRow.WorkID = workID;
                this.operations.AddRow(operationRow);
                return;
            }
            if (Program.Globals.CurrentMode == Mode.SaveDiaSession)
            {
                OperationRow operationRow = Program.Globals.DiaSessionInfoInstance.GetDiaSessionOperationRow();
                operationRow.WorkID = workID;
                this.operations.AddRow(operationRow);
                return;
            }
            if (Program.Globals.CurrentMode == Mode.SaveMaintenance)
            {
                OperationRow operationRow = Program.Globals.MaintenanceInfoInstance.GetOperationRow();
                operationRow.WorkID = workID;
                this.operations.AddRow(operationRow);
                return;
            }
            if (Program.Globals.CurrentMode == Mode.SaveMatrixSession)
            {
                OperationRow operationRow = Program.Globals.MatrixSessionInfoInstance.GetOperationRow();
                operationRow.WorkID = workID;
                this.operations.AddRow(operationRow);
                return;
            }
            this.IsWorkEdited = false;
        }

        /// <summary>
        /// Runs when the operations grid finishes loading. In any mode other than Normal, the
        /// pending row is appended to the work the grid just loaded, identified by the grid's own
        /// WorkID.
        /// </summary>
        private void operations_LoadCompleted(object sender, EventArgs e)
        {
            if (Program.Globals.CurrentMode == Mode.Normal)
            {
                return;
            }
            long workid = this.operations.WorkID;
            this.AddOperationRow(workid);
        }
        #endregion Operations


        #region Works
        /// <summary>
        /// The loading panel is shown and Application.DoEvents pumps messages so the panel paints
        /// before the synchronous LoadWorkData occupies the UI thread. The panel is then hidden and
        /// the work details view is opened.
        /// </summary>
        private void works_WorkRowDoubleClick(object sender, WorkRowSelectedEventArgs e)
        {
            //mostro un pannello di loading
            this.pnlLoading.Visible = true;
            this.pnlLoading.BringToFront();
            Application.DoEvents();

            this.LoadWorkData(e.WorkID);

            this.pnlLoading.SendToBack();
            this.pnlLoading.Visible = false;

            //mostro la pagina contenente i dettagli del lavoro
            this.SetCurrentTabView(TabViewType.WorkDetails, true);
        }
        #endregion Works


        #region Add
        /// <summary>
        /// Creates a work in steps. addWorkDetails1.Add inserts it for the global vehicle and
        /// customer and outputs the new id. addWorkDetails2.Update writes its second part under
        /// that id, and Common.CreateZip runs last. workID starts at -1, so a missing control
        /// returns false with -1.
        /// </summary>
        private bool AddWork(out long workID)
        {
            workID = -1;
            try
            {
                if (this.addWorkDetails1 == null || this.addWorkDetails2 == null)
                {
                    return false;
                }

                //recupero il workid che mi viene restituito dalla funzione Add()
                bool result = this.addWorkDetails1.Add(Program.Globals.VehicleID, Program.Globals.CustomerID, out workID);

                // A negative id stops the process before anything else is written. A false result
                // from Add alone does not stop the Update, but it still makes the method return
                // false.
                if (workID < 0)
                {
                    return false;
                }

                result &= this.addWorkDetails2.Update(workID);

                // The && short-circuits, so CreateZip runs only when both earlier steps reported
                // success.
                return result && Common.CreateZip(workID);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Uses the same per-mode row injection as AddOperationRow, but appends to
        /// addWorkOperations and switches to the AddWork view after each append. When no mode
        /// matches, it only clears IsWorkEdited.
        /// </summary>
        private void AddWork_AddOperationRow(long workID)
        {
            this.IsWorkEdited = true;

            if (Program.Globals.CurrentMode == Mode.SaveTest)
            {
                OperationRow operationRow = Program.Globals.TestInfoInstance.GetOperationRow();
                operationRow.WorkID = workID;
                this.addWorkOperations.AddRow(operationRow);
                this.SetCurrentTabView(TabViewType.AddWork, true);
                return;
            }
            if (Program.Globals.CurrentMode == Mode.SaveDiaSession)
            {
                OperationRow operationRow = Program.Globals.DiaSessionInfoInstance.GetDiaSessionOperationRow();
                operationRow.WorkID = workID;
                this.addWorkOperations.AddRow(operationRow);
                this.SetCurrentTabView(TabViewType.AddWork, true);
                return;
            }
            if (Program.Globals.CurrentMode == Mode.SaveMaintenance)
            {
                OperationRow operationRow = Program.Globals.MaintenanceInfoInstance.GetOperationRow();
                operationRow.WorkID = workID;
                this.addWorkOperations.AddRow(operationRow);
                this.SetCurrentTabView(TabViewType.AddWork, true);
                return;
            }
            if (Program.Globals.CurrentMode == Mode.SaveMatrixSession)
            {
                OperationRow operationRow = Program.Globals.MatrixSessionInfoInstance.GetOperationRow();
                operationRow.WorkID = workID;
                this.addWorkOperations.AddRow(operationRow);
                this.SetCurrentTabView(TabViewType.AddWork, true);
                return;
            }
            this.IsWorkEdited = false;
        }

        private void addWorkDetails1_DgvFormatException(object sender, DgvFormatExceptionEventArgs e)
        {
            using (this.frmMessage = new FormMessage(e.Title, e.Message, e.MessageType))
            {
                this.frmMessage.ShowDialog();
            }
        }

        /// <summary>
        /// The id passed on is the work id of the add-work operations grid, which becomes the
        /// WorkID stamped onto the new row.
        /// </summary>
        private void addWorkOperations_LoadCompleted(object sender, EventArgs e)
        {
            if (Program.Globals.CurrentMode == Mode.Normal)
            {
                return;
            }
            long rowid = this.addWorkOperations.WorkID;
            this.AddWork_AddOperationRow(rowid);
        }
        #endregion Add
        #endregion Utility


        #region Buttons event handlers
        /// <summary>
        /// Prepares the add-work view through LoadNewWorkData.
        /// </summary>
        private void btnAddWork_Click(object sender, EventArgs e)
        {
            this.LoadNewWorkData();
        }

        /// <summary>
        /// Behaviour depends on the view. In WorkDetails in Normal mode, the existing work is
        /// updated and the outcome is reported. In WorkDetails in a save mode, the pending
        /// operation is attached to the open work. In AddWork, the work is created first and then
        /// the operation is attached. After a successful attach the mode returns to Normal, all six
        /// session instances are set to null and the work is reloaded. Views other than these two,
        /// and WorkDetails paths that break, end by clearing IsWorkEdited and reloading the works
        /// list.
        /// </summary>
        private void btnSaveWork_Click(object sender, EventArgs e)
        {
            switch (this.CurrentView)
            {
                case TabViewType.WorkDetails:
                    bool result = true;
                    if (Program.Globals.CurrentMode == Mode.Normal)
                    {
                        result = this.UpdateWorkDetails();
                        using (frmMessage = result ? new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_WORK"),
                            GlobalResHandler.GetString("IDS_UPDATE_WORK_SUCCESS"), MessageType.Success)
                            : new FormMessage(GlobalResHandler.GetString("IDS_UPDATE_WORK"),
                            GlobalResHandler.GetString("IDS_UPDATE_WORK_FAILURE"), MessageType.Error))
                        {
                            this.frmMessage.ShowDialog();
                        }
                        break;
                    }

                    // In save modes the target is the work loaded in the operations grid. Only the
                    // first non-null session instance, in the fixed order below, receives the id.
                    // If none is set, result stays true and success is reported.
                    long workid = this.operations.WorkID;
                    if (Program.Globals.TestInfoInstance != null)
                    {
                        result &= Program.Globals.TestInfoInstance.AddOperation(workid);
                    }
                    else if (Program.Globals.DiaSessionInfoInstance != null)
                    {
                        result &= Program.Globals.DiaSessionInfoInstance.AddOperation(workid);
                    }
                    else if (Program.Globals.MaintenanceInfoInstance != null)
                    {
                        result &= Program.Globals.MaintenanceInfoInstance.AddOperation(workid);
                    }
                    else if (Program.Globals.MatrixSessionInfoInstance != null)
                    {
                        result &= Program.Globals.MatrixSessionInfoInstance.AddOperation(workid);
                    }
                    else if (Program.Globals.RECTxxSessionInfoInstance != null)
                    {
                        result &= Program.Globals.RECTxxSessionInfoInstance.AddOperation(workid);
                    }
                    else if (Program.Globals.RECTxbeSessionInfoInstance != null)
                    {
                        result &= Program.Globals.RECTxbeSessionInfoInstance.AddOperation(workid);
                    }
                    using (frmMessage = result ? new FormMessage(GlobalResHandler.GetString("IDS_ADD_WORK"),
                            GlobalResHandler.GetString("IDS_ADD_WORK_SUCCESS"), MessageType.Success)
                        : new FormMessage(GlobalResHandler.GetString("IDS_ADD_WORK"),
                        GlobalResHandler.GetString("IDS_ADD_WORK_FAILURE"), MessageType.Error))
                    {
                        this.frmMessage.ShowDialog();
                    }
                    // On failure the method returns before the reset, so the mode and session
                    // instances stay as they were.
                    if (!result)
                    {
                        return;
                    }
                    Program.Globals.CurrentMode = Mode.Normal;
                    Program.Globals.TestInfoInstance = null;
                    Program.Globals.DiaSessionInfoInstance = null;
                    Program.Globals.MaintenanceInfoInstance = null;
                    Program.Globals.MatrixSessionInfoInstance = null;
                    Program.Globals.RECTxxSessionInfoInstance = null;
                    Program.Globals.RECTxbeSessionInfoInstance = null;
                    this.LoadWorkData(workid);
                    break;
                case TabViewType.AddWork:
                    // Without edits nothing is created. The view still returns to WorksInfo, the
                    // works list is reloaded and ItemEdited is raised.
                    if (this.IsEdited)
                    {
                        long rowid = -1;
                        bool result1 = this.AddWork(out rowid);
                        // Adding operations is enabled once the work itself has been created,
                        // whatever the outcome of the operation attach below.
                        this.btnAddOperation.Enabled = result1;

                        if (result1)
                        {
                            if (Program.Globals.TestInfoInstance != null)
                            {
                                result1 &= Program.Globals.TestInfoInstance.AddOperation(rowid);
                            }
                            else if (Program.Globals.DiaSessionInfoInstance != null)
                            {
                                result1 &= Program.Globals.DiaSessionInfoInstance.AddOperation(rowid);
                            }
                            else if (Program.Globals.MaintenanceInfoInstance != null)
                            {
                                result1 &= Program.Globals.MaintenanceInfoInstance.AddOperation(rowid);
                            }
                            else if (Program.Globals.MatrixSessionInfoInstance != null)
                            {
                                result1 &= Program.Globals.MatrixSessionInfoInstance.AddOperation(rowid);
                            }
                            else if (Program.Globals.RECTxxSessionInfoInstance != null)
                            {
                                result1 &= Program.Globals.RECTxxSessionInfoInstance.AddOperation(rowid);
                            }
                            else if (Program.Globals.RECTxbeSessionInfoInstance != null)
                            {
                                result1 &= Program.Globals.RECTxbeSessionInfoInstance.AddOperation(rowid);
                            }
                        }

                        using (frmMessage = result1 ? new FormMessage(GlobalResHandler.GetString("IDS_ADD_WORK"),
                            GlobalResHandler.GetString("IDS_ADD_WORK_SUCCESS"), MessageType.Success)
                            : new FormMessage(GlobalResHandler.GetString("IDS_ADD_WORK"),
                            GlobalResHandler.GetString("IDS_ADD_WORK_FAILURE"), MessageType.Error))
                        {
                            this.frmMessage.ShowDialog();
                        }

                        if (!result1)
                        {
                            return;
                        }
                        Program.Globals.CurrentMode = Mode.Normal;
                        Program.Globals.TestInfoInstance = null;
                        Program.Globals.DiaSessionInfoInstance = null;
                        Program.Globals.MaintenanceInfoInstance = null;
                        Program.Globals.MatrixSessionInfoInstance = null;
                        Program.Globals.RECTxxSessionInfoInstance = null;
                        Program.Globals.RECTxbeSessionInfoInstance = null;
                        this.LoadWorkData(rowid);
                    }
                    // This view change and list reload run whether or not a work was added, as
                    // long as no failure returned earlier.
                    this.SetCurrentTabView(TabViewType.WorksInfo, true);
                    if (this.works != null)
                    {
                        this.works.Load(Program.Globals.VehicleID, Program.Globals.CustomerID);
                    }
                    this.IsWorkEdited = false;
                    this.RaiseItemEdited();
                    return;
            }
            this.IsWorkEdited = false;
            if (this.works != null)
            {
                this.works.Load(Program.Globals.VehicleID, Program.Globals.CustomerID);
            }
            // Pumps pending messages after the list reload so the grid repaints before the handler
            // returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Saves both parts of an existing work. The &amp;&amp; skips workDetails2 when the first
        /// update fails. A missing control or an exception returns false.
        /// </summary>
        private bool UpdateWorkDetails()
        {
            try
            {
                if (this.workDetails1 == null || this.workDetails2 == null)
                {
                    return false;
                }
                return this.workDetails1.Update() && this.workDetails2.Update(); 
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        #region addoperation
        /// <summary>
        /// Adds the new operation with a customer id of 0, then saves its attachments under the new
        /// operation id and the operation's WorkID. A missing control, a false Add or a negative id
        /// returns false before any attachment is written. Exceptions are logged and return false.
        /// </summary>
        private bool AddNewOperationToWork()
        {
            try
            {
                if (this.newOperation == null || this.addOperationAttachments == null)
                {
                    return false;
                }
                long customerid = 0;//non viene popolato perche' nella funzione update non viene passato ne vengono bindati dati riguardo al cliente
                long rowid = -1;
                bool result = this.newOperation.Add(customerid, out rowid);

                if (!result || rowid < 0)
                {
                    return false;
                }
                // Attachments are saved only after the operation row exists, because they are
                // stored under its new id.
                return this.addOperationAttachments.Update(rowid, this.newOperation.WorkID);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }
        #endregion AddOperation

        /// <summary>
        /// Takes the work id from the details control that belongs to the current view. In any view
        /// other than AddWork and WorkDetails, the click does nothing.
        /// </summary>
        private void btnAddOperation_Click(object sender, EventArgs e)
        {
            long workid;
            switch (this.CurrentView)
            {
                case TabViewType.AddWork:
                    workid = this.addWorkDetails1.WorkID;
                    break;
                case TabViewType.WorkDetails:
                    workid = this.workDetails1.WorkID;
                    break;
                default:
                    return;
            }
            this.LoadNewOperationData(workid);
        }
        #endregion Buttons event handlers
    }
}
