/*
 * Extension methods that fill the grid of a VehicleDataGridManager: Reset blanks its fields, and
 * SetVehicle copies a VehicleData's display values into it.
 */
using System;

namespace cmdatahandler
{
    public static class VehicleDataGridExtension
    {
        /// <summary>
        /// Text fields become empty strings, not null, and the registration date becomes the
        /// current moment including its time of day, while SetVehicle stores only the date part.
        /// </summary>
        public static void Reset(this VehicleDataGridManager vehicleDataGridManager)
        {
            vehicleDataGridManager.VehicleDataGrid.PlateValue = "";
            vehicleDataGridManager.VehicleDataGrid.BrandValue = "";
            vehicleDataGridManager.VehicleDataGrid.EngineCodeValue = "";
            vehicleDataGridManager.VehicleDataGrid.EngineValue = "";
            vehicleDataGridManager.VehicleDataGrid.ModelValue = "";
            vehicleDataGridManager.VehicleDataGrid.NotesValue = "";
            vehicleDataGridManager.VehicleDataGrid.RegistrationCountryValue = "";
            vehicleDataGridManager.VehicleDataGrid.RegistrationDateValue = DateTime.Now;
            vehicleDataGridManager.VehicleDataGrid.VinValue = "";
        }

        /// <summary>
        /// Only display strings and the registration date are copied; ids, insertion date,
        /// category, period and silhouette do not reach the grid.
        /// </summary>
        public static void SetVehicle(this VehicleDataGridManager vehicleDataGridMgr, VehicleData vehicleData)
        {
            // Null strings from vehicleData pass through as null, unlike Reset's empty strings.
            vehicleDataGridMgr.VehicleDataGrid.PlateValue = vehicleData.Plate;
            vehicleDataGridMgr.VehicleDataGrid.BrandValue = vehicleData.Brand;
            vehicleDataGridMgr.VehicleDataGrid.EngineCodeValue = vehicleData.EngineCode;
            vehicleDataGridMgr.VehicleDataGrid.EngineValue = vehicleData.Engine;
            vehicleDataGridMgr.VehicleDataGrid.ModelValue = vehicleData.Model;
            vehicleDataGridMgr.VehicleDataGrid.NotesValue = vehicleData.Notes;
            vehicleDataGridMgr.VehicleDataGrid.RegistrationCountryValue = vehicleData.RegistrationCountry;
            // A null registration date leaves whatever date the grid already holds, so calling
            // Reset first gives the current date instead of a previous vehicle's.
            if(vehicleData.RegistrationDateValue != null)
                vehicleDataGridMgr.VehicleDataGrid.RegistrationDateValue = vehicleData.RegistrationDateValue.Value.Date;
            vehicleDataGridMgr.VehicleDataGrid.VinValue = vehicleData.VIN;
        }
    }
}
