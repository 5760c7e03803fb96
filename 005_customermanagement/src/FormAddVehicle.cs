/*
 * Lets the user attach a vehicle to the customer in CustomerID and save it, filling the vehicle
 * grid by hand, from the data XML read when the view is activated, or from an outside vehicle
 * selection whose reply arrives as a window message. On Save the grid's plate is searched first.
 * With no match a new vehicle is added. With matches, a three-way dialog lets the user update an
 * existing vehicle (picking one when there are several) or still add a new one. Each successful
 * add raises CustomerVehiclePairAdded with the customer and vehicle ids. The Save button's Enabled
 * is bound to IsEdited, which has no storage of its own and mirrors the grid's flag, and the
 * grid's PropertyChanged handler refreshes that binding by hand.
 */
using cmdatahandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using mivarex;

using pelvozo;


namespace customermanagement
{
    internal class FormAddVehicle : FormChildTemplate
    {
        private TgrButton btnSave;
        private TgrButton btnSelectVehicle;
        /// <summary>
        /// These three dialog fields are assigned inside using blocks, so
        /// MoveToStartPositionFormContainerDialog can reach whichever dialog is open.
        /// </summary>
        private FormMessage frmMessage;
        private FormMessageTriState frmMessageTriState;
        private FormSelectVehicle frmSelectVehicle;
        private TgrLabel lblRequiredFieldsVehicle;
        private VehicleDataGrid vehicleDataGrid1;
        /// <summary>
        /// Runs the plate search, adds, resets and vehicle loading against vehicleDataGrid1.
        /// </summary>
        private VehicleDataGridManager vehicleDataGridMgr;
		
		public FormAddVehicle(System.Windows.Forms.Form mdiParent, Resizer resizer, string plate = "", BorderStyle borderStyle = BorderStyle.None)
            : this(mdiParent, resizer, borderStyle)
        {
            // This runs after the chained constructor has already built the grid manager, so the
            // plate goes to the grid through Plate.
            this.Plate = plate;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the grid manager at construction
        /// always receives this empty value; a caller's plate arrives later through Plate.
        /// </summary>
        private string plate = string.Empty;
        private FormAddVehicle(System.Windows.Forms.Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
            : base(mdiParent, resizer, borderStyle)
        {

            // Double-buffered, fully user-painted drawing, which avoids flicker when the grid
            // repaints.
            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer,
                true);

            // The controls must exist before SetDefaultAppearance, because it writes their
            // captions through LoadLangResources.
            InitializeComponent();
            this.SetDefaultAppearance();
            // The VIN and plate length limits come from global integer settings, read once per
            // form.
            this.vehicleDataGridMgr = new VehicleDataGridManager(this.vehicleDataGrid1,
                this.plate,
                GlobalInt32SettingsHandler.GetValue("VIN_VALUE_MAX_LENGTH"),
                GlobalInt32SettingsHandler.GetValue("PLATE_VALUE_MAX_LENGTH"),
                false);
        }

        /// <summary>
        /// Raised after each successful database add, once per Save click at most.
        /// </summary>
        public event EventHandler<CustomerVehiclePairEventArgs> CustomerVehiclePairAdded;

        /// <summary>
        /// Result of the last save attempt; a cancelled dialog leaves the previous value untouched.
        /// </summary>
        public bool AddVehicleSuccess
        { get; private set; }

        /// <summary>
        /// A negative value makes both AddVehicle overloads log a warning and return false; the
        /// default of 0 passes that check.
        /// </summary>
        public long CustomerID
        { get; internal set; }

        /// <summary>
        /// When null at activation the form tries to read one; its vehicles.id decides whether
        /// Select Vehicle is enabled, and it is passed to the manager when a new vehicle is added.
        /// </summary>
        public data DataXml
        { get; internal set; }

        /// <summary>
        /// Reads and writes the grid's own flag; the Save button's binding reads this property.
        /// </summary>
        public bool IsEdited
        {
            get { return this.vehicleDataGrid1.IsEdited; }
            set
            {
                this.vehicleDataGrid1.IsEdited = value;
            }
        }

        public string Plate
        {
            get { return this.plate; }
            internal set
            {
                this.plate = value;
                // As the grid manager does with the plate it is built with: an empty one keeps the
                // grid's plate.
                if (!string.IsNullOrEmpty(value))
                    this.vehicleDataGrid1.PlateValue = value;
            }
        }

        /// <summary>
        /// Only the plate is required; whitespace counts as empty, so "  " trims to "" and blocks
        /// the save.
        /// </summary>
        public bool RequiredFieldsAreEmpty
        { get { return string.IsNullOrEmpty(this.vehicleDataGrid1.PlateValue.Trim()); } }
        public override void MoveToStartPositionFormContainerDialog()
        {
            base.MoveToStartPositionFormContainerDialog();

            //sposto i form di messaggio in un punto visibilie
            TgrFormEx.MoveToStartPositionFormContainerCascade(this.frmMessage);
            TgrFormEx.MoveToStartPositionFormContainerCascade(this.frmMessageTriState);
            TgrFormEx.MoveToStartPositionFormContainerCascade(this.frmSelectVehicle);
        }

        /// <summary>
        /// Clears the grid through the manager.
        /// </summary>
        public void ResetAllFields()
        {
            this.vehicleDataGridMgr.Reset();
        }

        // Whether the view was activated and not deactivated since.
        private bool activated;

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Windows deactivates a view that is hidden and activates it each time it is shown;
            // Mono activates an MDI child only once, so a view shown while it still counts as
            // active is activated here, and reads data.xml again.
            bool stillActive = this.Visible && this.activated;
            base.OnVisibleChanged(e);
            if (stillActive)
                this.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            // Cleared here so that the next time the view is shown, OnVisibleChanged leaves
            // activation to the platform.
            this.activated = false;
            base.OnDeactivate(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            this.activated = true;

            // Only the first activation without data tries to read the file; a successful read
            // fills the grid and marks it edited so Save is enabled.
            if (this.DataXml == null)
            {
                // verifico se è presente il file .XML
                if (dataxmlInfo.Retrieve(out data dataXml, ""))
                {
                    this.DataXml = dataXml;
                    dataxmlInfo.SetVehicleFromDataXml(this.vehicleDataGrid1, dataXml);
                    this.IsEdited = true;
                    this.btnSave.Enabled = true;
                }
            }
            else if (!this.IsEdited)
            {
                // DataXml supplied by the caller is applied to the grid again on each activation
                // that finds no unsaved edits, so the user's changes are kept.
                dataxmlInfo.SetVehicleFromDataXml(this.vehicleDataGrid1, this.DataXml);
                this.IsEdited = true;
                this.btnSave.Enabled = true;
            }

            // OnActivated runs repeatedly, and WinForms throws if a second binding is added for
            // the same property, so the old one is cleared first.
            this.btnSave.DataBindings.Clear();
            // The form raises no change notification for IsEdited, so
            // vehicleDataGrid1_PropertyChanged refreshes this binding by hand.
            this.btnSave.DataBindings.Add("Enabled", this, "IsEdited");

            // Remove-then-add keeps exactly one handler over repeated activations.
            this.vehicleDataGrid1.PropertyChanged -= this.vehicleDataGrid1_PropertyChanged;
            this.vehicleDataGrid1.PropertyChanged += this.vehicleDataGrid1_PropertyChanged;

            // Enabled only outside saving mode and only for data that carries vehicles with an
            // empty id; for example vehicles.id of "" enables it, while any id disables it.
            this.btnSelectVehicle.Enabled = (!Program.Globals.IsSavingMode &&
                this.DataXml != null &&
                this.DataXml.vehicles != null &&
                string.IsNullOrEmpty(this.DataXml.vehicles.id));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //ordino il concatenamento dei campi della datagrid in base
            //allo scorrimento dell'form
            if (this.Resizer != null)
            {
                this.Resizer.ReorderButtonConcat(this);
            }

            // Load runs again when the window is made again (the main form's ShowInTaskbar does
            // that under Mono); removing before adding keeps one handler for each click.
            this.btnSelectVehicle.Click -= this.btnSelectVehicle_Click;
            this.btnSelectVehicle.Click += this.btnSelectVehicle_Click;
            this.btnSave.Click -= this.btnSave_Click;
            this.btnSave.Click += this.btnSave_Click;
        }

        /// <summary>
        /// The delegate is copied to a local so that a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected virtual void RaiseCustomerVehiclePairAdded(CustomerVehiclePairEventArgs e)
        {
            EventHandler<CustomerVehiclePairEventArgs> handler = this.CustomerVehiclePairAdded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Adds the language captions on top of the base appearance.
        /// </summary>
        protected override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();
            this.LoadLangResources();
        }

        protected override void WndProc(ref Message m)
        {
            // The reply to the request posted by btnSelectVehicle_Click; the button stays disabled
            // until this arrives.
            if (m.Msg == GlobalMessages.Notify_Vehicle_Selection_Response.ToInt32()) //riuscito
            {
                this.btnSelectVehicle.Enabled = true;

                TraceLogger.Instance.Info("NotifyVehicleSelectionResponse message received.");

                //lParam: risposta a boolean: true=1, false=0)
                int response = m.LParam.ToInt32();
                // DataXml is replaced only when the reply is positive and the selection can be
                // read back into the grid; Save is enabled and the grid marked edited either way.
                if (response == 1 && 
                    dataxmlInfo.GetVehicleInfoFromDataXmlAfterSelection(this.vehicleDataGrid1, out data dataXml))
                {
                    this.DataXml = dataXml;
                }

                this.btnSave.Enabled = true;
                this.vehicleDataGrid1.IsEdited = true;

                // The click minimized the MDI parent, so the form is brought forward again, and
                // pending messages are pumped so it repaints at once.
                this.RaiseSetForegroundRequested();
                this.BringToFront();
                Application.DoEvents();
            }

            // Every message, the handled one included, still goes through default processing.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Path for saving a new vehicle. Checks run in order: a customer must be set, the plate
        /// must be filled, then the manager adds. vehicleID stays -1 unless the add gets that far.
        /// </summary>
        private bool AddVehicle(out long vehicleID)
        {
            vehicleID = -1;

            if (this.CustomerID < 0)
            {
                TraceLogger.Instance.Warning("Add vehicle error: related customerID not defined.");
                return false;
            }

            if (this.RequiredFieldsAreEmpty)
            {
                // Assigning the field lets the repositioning method move this dialog while it is
                // shown.
                using (this.frmMessage = new FormMessage(
                      GlobalResHandler.GetString("IDS_ADD_NEW_VEHICLE_TITLE"),
                      string.Format("{0} {1}", GlobalResHandler.GetString("IDS_FORWARD_ERROR"), GlobalResHandler.GetString("IDS_REQUIRED_FIELDS").ToLowerInvariant()),
                      MessageType.Warning))
                {
                    frmMessage.ShowDialog();
                }

                return false;
            }

            bool success = this.vehicleDataGridMgr.Add(this.CustomerID, this.DataXml, out vehicleID);

            // Both conditions are needed: for example Add returning true with id -1 still shows
            // the save error.
            if (success && vehicleID >= 0)
            {
                return true;
            }
            else
            {
                using (this.frmMessage = new FormMessage(
                   GlobalResHandler.GetString("IDS_ADD_NEW_VEHICLE_TITLE"),
                   GlobalResHandler.GetString("IDS_VEHICLE_SAVE_ERROR"),
                   MessageType.Warning))
                {
                    frmMessage.ShowDialog();
                }

                return false;
            }
        }

        /// <summary>
        /// Path for updating an existing vehicle. The same checks as the new-vehicle overload
        /// apply, but no id is returned because callers take it from vehicleData.Id.
        /// </summary>
        private bool AddVehicle(VehicleData vehicleData)
        {
            if (this.CustomerID < 0)
            {
                TraceLogger.Instance.Warning("Add vehicle error: related customerID not defined.");
                return false;
            }

            if (this.RequiredFieldsAreEmpty)
            {
                using (this.frmMessage = new FormMessage(
                      GlobalResHandler.GetString("IDS_ADD_NEW_VEHICLE_TITLE"),
                      string.Format("{0} {1}", GlobalResHandler.GetString("IDS_FORWARD_ERROR"), GlobalResHandler.GetString("IDS_REQUIRED_FIELDS").ToLowerInvariant()),
                      MessageType.Warning))
                {
                    frmMessage.ShowDialog();
                }

                return false;
            }

            bool success = this.vehicleDataGridMgr.Add(this.CustomerID, vehicleData);

            if (success)
            {
                return true;
            }
            else
            {
                using (this.frmMessage = new FormMessage(
                   GlobalResHandler.GetString("IDS_ADD_NEW_VEHICLE_TITLE"),
                   GlobalResHandler.GetString("IDS_VEHICLE_SAVE_ERROR"),
                   MessageType.Warning))
                {
                    frmMessage.ShowDialog();
                }

                return false;
            }
        }

        /// <summary>
        /// Searches by the grid's plate, then adds a new vehicle or lets the user update a match.
        /// Every branch that saves raises CustomerVehiclePairAdded only on success.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // ricerca per targa inserita
            List<VehicleData> vehicleList = this.vehicleDataGridMgr.SearchForVehiclesByPlate();

            // No vehicle with this plate exists, so the vehicle is saved as new.
            if (vehicleList.Count == 0)
            {
                //salvataggio come nuovo e associazione a parent customer
                this.AddVehicleSuccess = this.AddVehicle(out long vehicleID);
                if (this.AddVehicleSuccess)
                {
                    this.RaiseCustomerVehiclePairAdded(new CustomerVehiclePairEventArgs(this.CustomerID, vehicleID));
                }
            }
            else
            {
                // A header line, a blank line, then one instruction per dialog button, each naming
                // its uppercase caption in quotes.
                string message = string.Format("{0}\r\n\r\n{1}\r\n{2}\r\n{3}",
                                GlobalResHandler.GetString("IDS_EXISTING_PLATE_FOUND"),
                                string.Format(GlobalResHandler.GetString("IDS_EXISTING_PLATE_FOUND_INSTRUCTION_1"), "\"" + GlobalResHandler.GetString("IDS_OK").ToUpper() + "\""),
                                string.Format(GlobalResHandler.GetString("IDS_EXISTING_PLATE_FOUND_INSTRUCTION_2"), "\"" + GlobalResHandler.GetString("IDS_NEW_VEHICLE").ToUpper() + "\""),
                                string.Format(GlobalResHandler.GetString("IDS_EXISTING_PLATE_FOUND_INSTRUCTION_3"), "\"" + GlobalResHandler.GetString("IDS_CANCEL").ToUpper() + "\""));

                using (this.frmMessageTriState = new FormMessageTriState(GlobalResHandler.GetString("IDS_ADD_NEW_VEHICLE_TITLE"),
                                                                                 message,
                                                                                 GlobalResHandler.GetString("IDS_OK"),
                                                                                 GlobalResHandler.GetString("IDS_NEW_VEHICLE"),
                                                                                 GlobalResHandler.GetString("IDS_CANCEL"),
                                                                                 MessageType.Warning))
                {
                    //ShowDialog(this) per non impostare in foreground la finestra chiamante
                    DialogResult result = this.frmMessageTriState.ShowDialog(this);
                    // Cancel or closing the dialog leaves without saving, and AddVehicleSuccess
                    // keeps its earlier value.
                    if (result != DialogResult.OK)
                    {
                        return;
                    }

                    //scelta: 1 ok (aggiorna), 2 nuovo veicolo
                    switch (this.frmMessageTriState.SelectedOption)
                    {
                        // Option 1 updates an existing vehicle with the grid's data.
                        case 1:

                            // A single match is used directly; several matches open a picker.
                            if (vehicleList.Count == 1)
                            {
                                // Loads the match through the manager before the add.
                                this.vehicleDataGridMgr.SetVehicle(vehicleList[0]);

                                //aggiornamento dati per veicolo (dall'elenco)
                                this.AddVehicleSuccess = this.AddVehicle(vehicleList[0]);
                                if (this.AddVehicleSuccess)
                                {
                                    this.RaiseCustomerVehiclePairAdded(new CustomerVehiclePairEventArgs(this.CustomerID, vehicleList[0].Id));
                                }
                            }
                            else
                            {
                                //merge
                                //scelta tra più veicoli (vehicle.Count > 1)
                                using (this.frmSelectVehicle = new FormSelectVehicle(vehicleList))
                                {
                                    DialogResult tabFormSelectVehicle = this.frmSelectVehicle.ShowDialog(this);
                                    // Closing the picker without OK abandons the save.
                                    if (tabFormSelectVehicle != DialogResult.OK)
                                    {
                                        return;
                                    }

                                    //scelta veicolo fra più associati a cliente
                                    VehicleData vehicleData = this.frmSelectVehicle.SelectedVehicle;
                                    this.vehicleDataGridMgr.SetVehicle(vehicleData);

                                    //aggiornamento dati per veicolo (dall'elenco)
                                    this.AddVehicleSuccess = this.AddVehicle(vehicleData);
                                    if (this.AddVehicleSuccess)
                                    {
                                        this.RaiseCustomerVehiclePairAdded(new CustomerVehiclePairEventArgs(this.CustomerID, vehicleData.Id));
                                    }
                                }
                            }
                            return;

                        // Option 2 ignores the matches and adds a new vehicle. Any other option
                        // value does nothing.
                        case 2:
                            //salvataggio come nuovo e associazione a parent customer
                            this.AddVehicleSuccess = this.AddVehicle(out long vehicleID);
                            if (this.AddVehicleSuccess)
                            {
                                this.RaiseCustomerVehiclePairAdded(new CustomerVehiclePairEventArgs(this.CustomerID, vehicleID));
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the outside vehicle selection. The button stays disabled until the WndProc reply
        /// re-enables it. The parent window is minimized, and the request carries this form's
        /// handle so the reply returns here.
        /// </summary>
        private void btnSelectVehicle_Click(object sender, EventArgs e)
        {
            this.btnSelectVehicle.Enabled = false;

            //questo client
            this.MdiParent.WindowState = FormWindowState.Minimized;

            // richiesta di selezione veicolo
            TraceLogger.Instance.Info("Sending NotifyVehicleSelectionRequest message.");
            GlobalMessages.VehicleSelectionPostMessage(this.Handle);
        }

        /// <summary>
        /// Fills captions from the language resources. The plate label's asterisk marks the one
        /// field RequiredFieldsAreEmpty checks. For one brand id, the model, engine and engine-code
        /// labels use other strings.
        /// </summary>
        private void LoadLangResources()
        {
            //dati veicolo
            this.vehicleDataGrid1.VehicleDataHeader = GlobalResHandler.GetString("IDS_DATA");
            this.vehicleDataGrid1.VehicleNotesHeader = GlobalResHandler.GetString("IDS_NOTES");

            //label
            this.vehicleDataGrid1.PlateLabel = GlobalResHandler.GetString("IDS_PLATE") + "*";
            this.vehicleDataGrid1.VinLabel = GlobalResHandler.GetString("IDS_VIN");
            this.vehicleDataGrid1.BrandLabel = GlobalResHandler.GetString("IDS_BRAND");
            this.vehicleDataGrid1.ModelLabel = GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.LanciFiat ? GlobalResHandler.GetString("IDS_FAMILY") : GlobalResHandler.GetString("IDS_MODEL");
            this.vehicleDataGrid1.RegistrationDateLabel = GlobalResHandler.GetString("IDS_REGISTRATION_DATE");
            this.vehicleDataGrid1.RegistrationCountryLabel = GlobalResHandler.GetString("IDS_REGISTRATION_COUNTRY");
            this.vehicleDataGrid1.EngineLabel = GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.LanciFiat ? GlobalResHandler.GetString("IDS_VERSION") : GlobalResHandler.GetString("IDS_ENGINE");
            this.vehicleDataGrid1.EngineCodeLabel = GlobalBrandyLiteManager.Instance.Variable.BRAND_ID == BrandyManagerLite.BRAND_IDs.LanciFiat ? GlobalResHandler.GetString("IDS_VEHICLE_CODE") : GlobalResHandler.GetString("IDS_ENGINE_CODE");

            //pulsanti
            this.btnSave.Text = GlobalResHandler.GetString("IDS_SAVE");
            this.btnSelectVehicle.Text = GlobalResHandler.GetString("IDS_SELECT_VEHICLE_IDC4");
            this.lblRequiredFieldsVehicle.Text = string.Format("({0})", GlobalResHandler.GetString("IDS_REQUIRED_FIELDS"));
        }

        /// <summary>
        /// Builds the buttons, label and grid. The design-time Text values are replaced by
        /// LoadLangResources right after.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSelectVehicle = new TgrButton();
            this.vehicleDataGrid1 = new VehicleDataGrid();
            this.btnSave = new TgrButton();
            this.lblRequiredFieldsVehicle = new TgrLabel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.lblRequiredFieldsVehicle);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnSelectVehicle);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnSelectVehicle
            // 
            this.btnSelectVehicle.AutoEllipsis = true;
            this.btnSelectVehicle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSelectVehicle.BackColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSelectVehicle.BackColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnSelectVehicle.BorderColor = System.Drawing.Color.White;
            this.btnSelectVehicle.BorderStyle = BorderType.None;
            this.btnSelectVehicle.CharacterCasing = CharacterCasingEx.Normal;
            this.btnSelectVehicle.ConcatDirection = ConcatDirection.Horizontal;
            this.btnSelectVehicle.ConcatLabel = "";
            this.btnSelectVehicle.ConcatNum = 0;
            this.btnSelectVehicle.ConcatOrder = 0;
            this.btnSelectVehicle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectVehicle.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSelectVehicle.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnSelectVehicle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnSelectVehicle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectVehicle.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectVehicle.ForceTextToCenter = false;
            this.btnSelectVehicle.ForeColor = System.Drawing.Color.White;
            this.btnSelectVehicle.ForeColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSelectVehicle.ForeColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSelectVehicle.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelectVehicle.ImageMargin = 4;
            this.btnSelectVehicle.ImageOver_A = "";
            this.btnSelectVehicle.ImageSrc_A = "";
            this.btnSelectVehicle.ImageSrc_D = "";
            this.btnSelectVehicle.KeepForecolor = false;
            this.btnSelectVehicle.Location = new System.Drawing.Point(496, 0);
            this.btnSelectVehicle.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelectVehicle.Name = "btnSelectVehicle";
            this.btnSelectVehicle.Size = new System.Drawing.Size(152, 40);
            this.btnSelectVehicle.TabIndex = 0;
            this.btnSelectVehicle.Text = "Seleziona veicolo";
            this.btnSelectVehicle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectVehicle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectVehicle.UseVisualStyleBackColor = false;
            this.btnSelectVehicle.VerticalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // vehicleDataGrid1
            // 
            this.vehicleDataGrid1.DimensionType = DimensionType.Relative;
            this.vehicleDataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vehicleDataGrid1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vehicleDataGrid1.IsEdited = false;
            this.vehicleDataGrid1.Location = new System.Drawing.Point(0, 0);
            this.vehicleDataGrid1.LocationType = LocationType.Relative;
            this.vehicleDataGrid1.Margin = new System.Windows.Forms.Padding(0);
            this.vehicleDataGrid1.Name = "vehicleDataGrid1";
            this.vehicleDataGrid1.PreviousRegistrationDateValue = new System.DateTime(((long)(0)));
            this.vehicleDataGrid1.ReadOnly = true;
            this.vehicleDataGrid1.RegistrationDateValue = new System.DateTime(2015, 2, 16, 14, 25, 30, 295);
            this.vehicleDataGrid1.Size = new System.Drawing.Size(800, 464);
            this.vehicleDataGrid1.TabIndex = 0;
            this.vehicleDataGrid1.VinValueMaxLength = 0;
            // 
            // btnSave
            // 
            this.btnSave.AutoEllipsis = true;
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSave.BackColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSave.BackColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnSave.BorderColor = System.Drawing.Color.White;
            this.btnSave.BorderStyle = BorderType.None;
            this.btnSave.CharacterCasing = CharacterCasingEx.Upper;
            this.btnSave.ConcatDirection = ConcatDirection.Horizontal;
            this.btnSave.ConcatLabel = "";
            this.btnSave.ConcatNum = 0;
            this.btnSave.ConcatOrder = 0;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(198)))), ((int)(((byte)(28)))));
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForceTextToCenter = false;
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.ForeColorDefault = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSave.ForeColorSelected = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.ImageMargin = 4;
            this.btnSave.ImageOver_A = "";
            this.btnSave.ImageSrc_A = "";
            this.btnSave.ImageSrc_D = "";
            this.btnSave.KeepForecolor = false;
            this.btnSave.Location = new System.Drawing.Point(648, 0);
            this.btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(152, 40);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Salva";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.VerticalAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblRequiredFieldsVehicle
            // 
            this.lblRequiredFieldsVehicle.AutoEllipsis = true;
            this.lblRequiredFieldsVehicle.BorderStyle = BorderType.None;
            this.lblRequiredFieldsVehicle.CharacterCasing = CharacterCasingEx.Normal;
            this.lblRequiredFieldsVehicle.DimensionType = DimensionType.Relative;
            this.lblRequiredFieldsVehicle.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblRequiredFieldsVehicle.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRequiredFieldsVehicle.ForeColor = System.Drawing.Color.White;
            this.lblRequiredFieldsVehicle.Location = new System.Drawing.Point(0, 0);
            this.lblRequiredFieldsVehicle.LocationType = LocationType.Relative;
            this.lblRequiredFieldsVehicle.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblRequiredFieldsVehicle.Name = "lblRequiredFieldsVehicle";
            this.lblRequiredFieldsVehicle.Size = new System.Drawing.Size(320, 40);
            this.lblRequiredFieldsVehicle.TabIndex = 4;
            this.lblRequiredFieldsVehicle.Text = "(*: campi obbligatori)";
            this.lblRequiredFieldsVehicle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormAddVehicle
            // 
            this.ClientSize = new System.Drawing.Size(800, 504);
            this.Controls.Add(this.vehicleDataGrid1);
            this.Name = "FormAddVehicle";
            this.Controls.SetChildIndex(this.pnlButtons, 0);
            this.Controls.SetChildIndex(this.vehicleDataGrid1, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only the grid's edit flag matters here, under either property name. ReadValue pulls
        /// IsEdited into btnSave.Enabled.
        /// </summary>
        private void vehicleDataGrid1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Edited" && e.PropertyName != "IsEdited")
            {
                return;
            }

            this.btnSave.DataBindings["Enabled"].ReadValue();
        }
    }
}
