using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Lets the user pick one of the vehicles found for a plate; OK closes with the vehicle
    /// selected in the list.
    /// </summary>
    public class FormSelectPlate : TgrFormDialogTemplate
    {
        private readonly List<vehicles> vehicleList;
        private readonly ListBox lstVehicles;
        private readonly TgrButton btnOk;
        private readonly TgrButton btnCancel;

        public FormSelectPlate(List<vehicles> vehicleList, string caption, string okText, string cancelText)
            : base(GlobalTgresize4.Instance.Resizer)
        {
            this.vehicleList = vehicleList ?? new List<vehicles>();
            this.IsRtl = GlobalBooleanSettingsHandler.GetValue("RTL_LAYOUT");
            this.Text = caption;
            this.ClientSize = new Size(386, 240);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            this.lstVehicles = new ListBox { Dock = DockStyle.Fill, Name = "lstVehicles", Font = new Font("Verdana", 9F) };
            foreach (vehicles v in this.vehicleList)
                this.lstVehicles.Items.Add(string.Format("{0}  {1} {2} {3}", v.targa, v.brand, v.model, v.motor).Trim());
            if (this.lstVehicles.Items.Count > 0)
                this.lstVehicles.SelectedIndex = 0;

            var pnlFooter = new TgrPanel { Dock = DockStyle.Bottom, Height = 40, BackColor = Color.FromArgb(51, 51, 51), Name = "pnlFooter" };
            this.btnOk = new TgrButton { Dock = DockStyle.Right, Width = 150, Text = okText, Name = "btnOk", ForeColor = Color.White, FlatStyle = FlatStyle.Flat };
            this.btnCancel = new TgrButton { Dock = DockStyle.Right, Width = 150, Text = cancelText, Name = "btnCancel", ForeColor = Color.White, FlatStyle = FlatStyle.Flat };
            pnlFooter.Controls.Add(this.btnOk);
            pnlFooter.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lstVehicles);
            this.Controls.Add(pnlFooter);

            this.btnOk.Click += (s, e) => this.DoClose(this.SelectedVehicle != null ? DialogResult.OK : DialogResult.Cancel);
            this.btnCancel.Click += (s, e) => this.DoClose(DialogResult.Cancel);
            this.lstVehicles.DoubleClick += (s, e) => this.DoClose(DialogResult.OK);
            this.SetRtlStyle(this.IsRtl);
        }

        public vehicles SelectedVehicle
        {
            get
            {
                int index = this.lstVehicles.SelectedIndex;
                return index >= 0 && index < this.vehicleList.Count ? this.vehicleList[index] : null;
            }
        }

        public string SelectedPlate
        {
            get { return this.SelectedVehicle != null ? this.SelectedVehicle.targa : string.Empty; }
        }
    }
}
