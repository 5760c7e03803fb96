using System;
using System.Windows.Forms;
using cmdatahandler;
using mivarex;
using pelvozo;

namespace customermanagement
{
    /// <summary>
    /// Asks the vehicle data that "-infoVeicolo" adds to a printed document. With appendData the
    /// vehicle in data.xml is offered.
    /// </summary>
    public class FormVehicleInfo : TgrFormDialogTemplate
    {
        public FormVehicleInfo(bool appendData)
            : base(GlobalTgresize4.Instance.Resizer)
        {
            this.AppendData = appendData;
            this.VehicleInfo = new vehicles();

            data dataXml;
            if (appendData && dataxmlInfo.Retrieve(out dataXml, "") && dataXml.vehicles != null)
                this.VehicleInfo = dataXml.vehicles;
        }

        public bool AppendData { get; private set; }

        public vehicles VehicleInfo { get; private set; }
    }
}
