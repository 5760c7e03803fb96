/*
 * Provides the read-only display row bound to the Works grid. Date shows the short date or "-".
 * Status maps code 1 to the localized open text, any other code to closed, and null to an empty
 * string. The loader assigns the images, and GetValueByName returns display strings for Date and
 * Status and boxed longs for the ids.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using pelvozo;

namespace cmdatahandler
{
	public class WorkRow
	{
		public long CustomerID { get; set; }

		[Category("DateTimeString")]
		public string Date
		{
			get
			{
				DateTime? dateValue = this.DateValue;
				if (!dateValue.HasValue)
				{
					return "-";
				}
				return this.DateValue.Value.ToString("d");
			}
		}

		public DateTime? DateValue { get; set; }

		public Image DeleteImage { get; set; }

		public Image OpenImage { get; set; }

		public string Operator { get; set; }

		public string Reason { get; set; }

		public string Status
		{
			get
			{
				long? statusValue = this.StatusValue;
				if (!statusValue.HasValue)
				{
					return "";
				}
				if (this.StatusValue.Value != 1L)
				{
					return GlobalResHandler.GetString("IDS_CLOSED");
				}
				return GlobalResHandler.GetString("IDS_OPEN");
			}
		}

		public long? StatusValue { get; set; }

		public long VehicleID { get; set; }

		public long WorkID { get; set; }

		public WorkRow()
		{
			this.DateValue = null;
			this.Reason = "";
			this.Operator = "";
			this.StatusValue = null;
			this.DeleteImage = null;
		}

		/// <summary>
		/// The images and the raw DateValue and StatusValue cannot be reached by name. Any other
		/// name, or null, falls to the default "".
		/// </summary>
		public object GetValueByName(string valueName)
		{
			string text = valueName;
			switch (text)
			{
			case "Date":
				return this.Date;
			case "Reason":
				return this.Reason;
			case "Operator":
				return this.Operator;
			case "Status":
				return this.Status;
			case "CustomerID":
				return this.CustomerID;
			case "VehicleID":
				return this.VehicleID;
			case "WorkID":
				return this.WorkID;
			default:
				return "";
			}
		}
	}
}
