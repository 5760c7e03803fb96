using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// The add customer view: the customer grid and a save button. A saved customer is handed on
    /// through CustomerAdded, and FormMain goes on to the add vehicle view.
    /// </summary>
    internal class FormAddCustomer : FormChildTemplate
    {
        private FormMessage frmMessage;
        private CustomerDataGridManager customerDataGridMgr;

        private CustomerDataGrid customerDataGrid1;
        private TgrButton btnSave;
        private TgrLabel lblRequiredFieldsCustomer;

        public FormAddCustomer(Form mdiParent, Resizer resizer, BorderStyle borderStyle = BorderStyle.None)
            : base(mdiParent, resizer, borderStyle)
        {
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            this.InitializeComponent();
            this.SetDefaultAppearance();

            this.customerDataGridMgr = new CustomerDataGridManager(this.customerDataGrid1,
                GlobalInt32SettingsHandler.GetValue("INPUT_FIELDS_MAX_LENGTH"), false);

            this.btnSave.DataBindings.Add("Enabled", this, "IsEdited");
            this.customerDataGrid1.PropertyChanged += this.customerDataGrid1_PropertyChanged;
            this.btnSave.Click += this.btnSave_Click;
        }

        public event EventHandler<CustomerEventArgs> CustomerAdded;

        public bool IsEdited
        {
            get { return this.customerDataGrid1.IsEdited; }
            set { this.customerDataGrid1.IsEdited = value; }
        }

        public bool RequiredFieldsAreEmpty
        {
            get { return RequiredCustomerFieldsAreEmpty(this.customerDataGrid1); }
        }

        /// <summary>
        /// The fields marked with an asterisk: surname, name, street, town, district, country.
        /// </summary>
        internal static bool RequiredCustomerFieldsAreEmpty(CustomerDataGrid cdg)
        {
            return string.IsNullOrEmpty((cdg.SurnameValue ?? "").Trim()) ||
                   string.IsNullOrEmpty((cdg.NameValue ?? "").Trim()) ||
                   string.IsNullOrEmpty((cdg.StreetValue ?? "").Trim()) ||
                   string.IsNullOrEmpty((cdg.TownValue ?? "").Trim()) ||
                   string.IsNullOrEmpty((cdg.DistrictValue ?? "").Trim()) ||
                   string.IsNullOrEmpty((cdg.CountryValue ?? "").Trim());
        }

        /// <summary>
        /// The labels are those FormTabs gives its customer grid.
        /// </summary>
        private static void LoadCustomerLabels(CustomerDataGrid cdg)
        {
            cdg.CustomerPersonalDetailsHeader = GlobalResHandler.GetString("IDS_PERSONAL_DETAILS");
            cdg.CustomerAddressHeader = GlobalResHandler.GetString("IDS_ADDRESS");
            cdg.CustomerContactsHeader = GlobalResHandler.GetString("IDS_CONTACTS");
            cdg.SurnameTitle = GlobalResHandler.GetString("IDS_SURNAME") + "*";
            cdg.NameTitle = GlobalResHandler.GetString("IDS_NAME") + "*";
            cdg.BusinessNameTitle = GlobalResHandler.GetString("IDS_BUSINESS_NAME");
            cdg.TaxCodeTitle = GlobalResHandler.GetString("IDS_TAX_CODE_VATIN");
            cdg.StreetTitle = GlobalResHandler.GetString("IDS_STREET") + "*";
            cdg.TownTitle = GlobalResHandler.GetString("IDS_TOWN") + "*";
            cdg.DistrictTitle = GlobalResHandler.GetString("IDS_DISTRICT") + "*";
            cdg.CountryTitle = GlobalResHandler.GetString("IDS_COUNTRY") + "*";
            cdg.ZipCodeTitle = GlobalResHandler.GetString("IDS_ZIPCODE");
            cdg.PhoneTitle = GlobalResHandler.GetString("IDS_PHONE");
            cdg.MobileTitle = GlobalResHandler.GetString("IDS_MOBILE");
            cdg.EmailTitle = GlobalResHandler.GetString("IDS_EMAIL");
        }

        public void ResetAllFields()
        {
            this.customerDataGrid1.SurnameValue = string.Empty;
            this.customerDataGrid1.NameValue = string.Empty;
            this.customerDataGrid1.BusinessNameValue = string.Empty;
            this.customerDataGrid1.TaxCodeValue = string.Empty;
            this.customerDataGrid1.StreetValue = string.Empty;
            this.customerDataGrid1.TownValue = string.Empty;
            this.customerDataGrid1.DistrictValue = string.Empty;
            this.customerDataGrid1.CountryValue = string.Empty;
            this.customerDataGrid1.ZipCodeValue = string.Empty;
            this.customerDataGrid1.PhoneValue = string.Empty;
            this.customerDataGrid1.MobileValue = string.Empty;
            this.customerDataGrid1.EmailValue = string.Empty;
            this.IsEdited = false;
        }

        protected override void SetDefaultAppearance()
        {
            base.SetDefaultAppearance();

            LoadCustomerLabels(this.customerDataGrid1);
            this.btnSave.Text = GlobalResHandler.GetString("IDS_SAVE");
            this.lblRequiredFieldsCustomer.Text = string.Format("({0})", GlobalResHandler.GetString("IDS_REQUIRED_FIELDS"));
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.RequiredFieldsAreEmpty)
            {
                using (this.frmMessage = new FormMessage(
                    GlobalResHandler.GetString("IDS_ADD_CUSTOMER_TITLE"),
                    string.Format("{0} {1}", GlobalResHandler.GetString("IDS_FORWARD_ERROR"), GlobalResHandler.GetString("IDS_REQUIRED_FIELDS").ToLowerInvariant()),
                    MessageType.Warning))
                {
                    this.frmMessage.ShowDialog();
                }

                return;
            }

            long customerID;
            if (this.customerDataGridMgr.Add(out customerID) <= 0 || customerID < 0)
            {
                using (this.frmMessage = new FormMessage(
                    GlobalResHandler.GetString("IDS_ADD_CUSTOMER_TITLE"),
                    GlobalResHandler.GetString("IDS_UPDATE_CUSTOMER_FAILURE"),
                    MessageType.Error))
                {
                    this.frmMessage.ShowDialog();
                }

                return;
            }

            EventHandler<CustomerEventArgs> handler = this.CustomerAdded;
            if (handler != null)
                handler(this, new CustomerEventArgs(customerID));
        }

        private void customerDataGrid1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Edited" && e.PropertyName != "IsEdited")
                return;

            this.btnSave.DataBindings["Enabled"].ReadValue();
        }

        private void InitializeComponent()
        {
            this.customerDataGrid1 = new CustomerDataGrid();
            this.btnSave = new TgrButton();
            this.lblRequiredFieldsCustomer = new TgrLabel();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.lblRequiredFieldsCustomer);
            this.pnlButtons.Controls.Add(this.btnSave);
            // 
            // customerDataGrid1
            // 
            this.customerDataGrid1.DimensionType = DimensionType.Relative;
            this.customerDataGrid1.Dock = DockStyle.Fill;
            this.customerDataGrid1.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.customerDataGrid1.IsEdited = false;
            this.customerDataGrid1.LocationType = LocationType.Relative;
            this.customerDataGrid1.Margin = new Padding(0);
            this.customerDataGrid1.Name = "customerDataGrid1";
            this.customerDataGrid1.Size = new Size(800, 464);
            this.customerDataGrid1.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.AutoEllipsis = true;
            this.btnSave.BackColor = Color.FromArgb(51, 51, 51);
            this.btnSave.BackColorDefault = Color.FromArgb(51, 51, 51);
            this.btnSave.BackColorSelected = Color.FromArgb(250, 198, 28);
            this.btnSave.BorderColor = Color.White;
            this.btnSave.BorderStyle = BorderType.None;
            this.btnSave.CharacterCasing = CharacterCasingEx.Upper;
            this.btnSave.Cursor = Cursors.Hand;
            this.btnSave.Dock = DockStyle.Right;
            this.btnSave.FlatAppearance.BorderColor = Color.White;
            this.btnSave.FlatAppearance.MouseDownBackColor = Color.FromArgb(250, 198, 28);
            this.btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(250, 198, 28);
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = Color.White;
            this.btnSave.ForeColorDefault = Color.White;
            this.btnSave.ForeColorSelected = Color.FromArgb(51, 51, 51);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(152, 40);
            this.btnSave.TabIndex = 1;
            this.btnSave.TextAlign = ContentAlignment.MiddleLeft;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.VerticalAlignment = StringAlignment.Center;
            // 
            // lblRequiredFieldsCustomer
            // 
            this.lblRequiredFieldsCustomer.AutoEllipsis = true;
            this.lblRequiredFieldsCustomer.BorderStyle = BorderType.None;
            this.lblRequiredFieldsCustomer.CharacterCasing = CharacterCasingEx.Normal;
            this.lblRequiredFieldsCustomer.DimensionType = DimensionType.Relative;
            this.lblRequiredFieldsCustomer.Dock = DockStyle.Left;
            this.lblRequiredFieldsCustomer.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblRequiredFieldsCustomer.ForeColor = Color.White;
            this.lblRequiredFieldsCustomer.LocationType = LocationType.Relative;
            this.lblRequiredFieldsCustomer.Name = "lblRequiredFieldsCustomer";
            this.lblRequiredFieldsCustomer.Size = new Size(320, 40);
            this.lblRequiredFieldsCustomer.TabIndex = 4;
            this.lblRequiredFieldsCustomer.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // FormAddCustomer
            // 
            this.ClientSize = new Size(800, 504);
            this.Controls.Add(this.customerDataGrid1);
            this.Controls.SetChildIndex(this.customerDataGrid1, 0);
            this.Name = "FormAddCustomer";
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
