/*
 * Holds one search result row. It pairs raw values (ids, nullable work id, nullable date) with
 * display strings that show "-" when a value is missing. The Plate and VIN setters both recompute
 * PlateOrVIN, so it stays correct whichever is set first or last. GetValueByName returns either
 * raw ids or display strings by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using pelvozo;

namespace cmdatahandler
{
	public class SearchRow
	{
		public bool Archived { get; set; }

		public string CustomerID
		{
			get
			{
				// "D" gives plain decimal digits; for example, 42 gives "42" and the default -1
				// gives "-1".
				return this.CustomerIdValue.ToString("D");
			}
		}

		public long CustomerIdValue { get; set; }

		public string CustomerName
		{
			get
			{
				if (!string.IsNullOrEmpty(this.CustomerNameValue))
				{
					return this.CustomerNameValue;
				}
				return "-";
			}
		}

		public string CustomerNameValue { get; set; }

		public Image DeleteImage { get; set; }

		public Image OpenImage { get; set; }

		[Category("DateTimeString")]
		public string LastWorkDate
		{
			get
			{
				DateTime? lastWorkDateValue = this.LastWorkDateValue;
				if (!lastWorkDateValue.HasValue)
				{
					return "-";
				}
				return this.LastWorkDateValue.Value.ToString("d");
			}
		}

		[Category("NullableDateTime")]
		public DateTime? LastWorkDateValue { get; set; }

		private string model;
		public string Model
		{
			get
			{
				return this.model;
			}
			set
			{
				// Null or whitespace-only input becomes "-", but other values are stored untrimmed.
				this.model = ((value == null || string.IsNullOrEmpty(value.Trim())) ? "-" : value);
			}
		}

		private string plate;
		public string Plate
		{
			get
			{
				return this.plate;
			}
			set
			{
				this.plate = value;
				// For example, plate "AB123" with VIN "X1" gives "AB123 / X1". With no VIN it is
				// just the plate.
				this.PlateOrVIN = (string.IsNullOrEmpty(this.VIN) ? this.plate : (this.plate + " / " + this.VIN));
			}
		}

		public string PlateOrVIN { get; private set; }

		public string VehicleID
		{
			get
			{
				return this.VehicleIdValue.ToString("D");
			}
		}

		public long VehicleIdValue { get; set; }

		private string vin;
		public string VIN
		{
			get
			{
				return this.vin;
			}
			set
			{
				this.vin = value;
				// If the plate is null and a VIN is set, the null concatenates as empty, which
				// gives " / X1".
				this.PlateOrVIN = (string.IsNullOrEmpty(this.VIN) ? this.Plate : (this.Plate + " / " + this.vin));
			}
		}

		public string WorkID
		{
			get
			{
				long? workIdValue = this.WorkIdValue;
				if (!workIdValue.HasValue)
				{
					return "-";
				}
				// The constructor sets WorkIdValue to -1, not null, so this shows "-1" unless the
				// value is explicitly nulled.
				return this.WorkIdValue.Value.ToString("D");
			}
		}

		public long? WorkIdValue { get; set; }

		public SearchRow()
		{
			this.Archived = false;
			// PlateOrVIN is set directly because neither Plate nor VIN is assigned here. Assigning
			// "" to Model goes through its setter and stores "-".
			this.VehicleIdValue = -1L;
			this.WorkIdValue = new long?(-1L);
			this.CustomerNameValue = "";
			this.PlateOrVIN = "";
			this.Model = "";
			this.LastWorkDateValue = null;
		}

		/// <summary>
		/// Ids come back as boxed longs, and WorkIdValue as a boxed nullable, which is null when it
		/// has no value. A null or unknown name falls to the default and returns "". Archived,
		/// Plate and VIN are not reachable here.
		/// </summary>
		public object GetValueByName(string valueName)
		{
			string text = valueName;
			switch (text)
			{
			case "VehicleIdValue":
				return this.VehicleIdValue;
			case "CustomerIdValue":
				return this.CustomerIdValue;
			case "WorkIdValue":
				return this.WorkIdValue;
			case "CustomerName":
				return this.CustomerName;
			case "PlateOrVIN":
				return this.PlateOrVIN;
			case "Model":
				return this.Model;
			case "LastWorkDate":
				return this.LastWorkDate;
			default:
				return "";
			}
		}
	}
}
