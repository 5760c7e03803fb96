using System;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Asks the vehicle data that "-infoVeicolo" adds to a printed document. With appendData the
    /// vehicle in data.xml is offered. OK keeps what the user typed in VehicleInfo.
    /// </summary>
    public class FormVehicleInfo : TgrFormDialogTemplate
    {
        private readonly TextBox txtPlate, txtBrand, txtModel, txtEngineCode, txtVin, txtMileage;

        public FormVehicleInfo(bool appendData)
            : base(GlobalTgresize4.Instance.Resizer)
        {
            this.AppendData = appendData;
            this.VehicleInfo = new vehicles();

            data dataXml;
            if (appendData && dataxmlInfo.Retrieve(out dataXml, "") && dataXml.vehicles != null)
                this.VehicleInfo = dataXml.vehicles;

            this.Text = GlobalResHandler.GetString("IDS_VEHICLE_DATA");
            this.Icon = global::customermanagement.Properties.Resources.cm_print;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new System.Drawing.Size(420, 250);

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            this.txtPlate = AddField(table, "IDS_PLATE", this.VehicleInfo.targa);
            this.txtBrand = AddField(table, "IDS_BRAND", this.VehicleInfo.brand);
            this.txtModel = AddField(table, "IDS_MODEL", this.VehicleInfo.model);
            this.txtEngineCode = AddField(table, "IDS_ENGINE_CODE", this.VehicleInfo.motorcode);
            this.txtVin = AddField(table, "IDS_VIN", this.VehicleInfo.vin);
            this.txtMileage = AddField(table, "IDS_MILEAGE", this.VehicleInfo.kilometri);

            var btnOk = new Button { Name = "btnOk", Text = GlobalResHandler.GetString("IDS_OK"), AutoSize = true };
            var btnCancel = new Button { Name = "btnCancel", Text = GlobalResHandler.GetString("IDS_CANCEL"), AutoSize = true };
            btnOk.Click += this.btnOk_Click;
            btnCancel.Click += (sender, e) => this.DoClose(DialogResult.Cancel);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            this.Controls.Add(table);
            this.Controls.Add(buttons);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        public bool AppendData { get; private set; }

        public vehicles VehicleInfo { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.VehicleInfo.targa = this.txtPlate.Text.Trim();
            this.VehicleInfo.brand = this.txtBrand.Text.Trim();
            this.VehicleInfo.model = this.txtModel.Text.Trim();
            this.VehicleInfo.motorcode = this.txtEngineCode.Text.Trim();
            this.VehicleInfo.vin = this.txtVin.Text.Trim();
            this.VehicleInfo.kilometri = this.txtMileage.Text.Trim();
            this.DoClose(DialogResult.OK);
        }

        private static TextBox AddField(TableLayoutPanel table, string ids, string value)
        {
            var textBox = new TextBox { Text = value ?? "", Dock = DockStyle.Fill };
            table.Controls.Add(new Label { Text = GlobalResHandler.GetString(ids), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(textBox);
            return textBox;
        }
    }
}
