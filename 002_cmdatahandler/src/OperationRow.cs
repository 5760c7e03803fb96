/*
 * Provides a read-only display row for a job's operation list. Date and Time format the end
 * timestamp and show "-" when it is missing. The icon properties choose which image to return from
 * the Supports flags. GetValueByName returns Date, Time, Operation and the numeric ids by name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace cmdatahandler
{
	/// <summary>
	/// Row for a job's operations. The icon properties read each file from disk once, and the
	/// returned images are cached and shared by all rows.
	/// </summary>
	public class OperationRow
	{
		/// <summary>
		/// Static cache fields, one for each icon variant. Each stays null until its property is
		/// first read.
		/// </summary>
		private static Image deleteImageDisabled;

		private static Image deleteImageEnabled;

		private static Image openImage;

		private static Image printImage;

		[Category("DateTimeString")]
		public string Date
		{
			get
			{
				DateTime? dateTimeEndValue = this.DateTimeEndValue;
				if (!dateTimeEndValue.HasValue)
				{
					return "-";
				}
				return this.DateTimeEndValue.Value.ToString("d");
			}
		}

		public DateTime? DateTimeEndValue { get; set; }

		public Image DeleteImage
		{
			get
			{
				if (!this.SupportsDeleteOperation)
				{
					// The disabled or enabled variant is chosen on every read from
					// SupportsDeleteOperation, so switching the flag later changes the icon.
					// Image.FromFile throws if the file is missing.
					return deleteImageDisabled ?? (deleteImageDisabled = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, "Cestino\\Cestino_64_D.png"))));
				}
				return deleteImageEnabled ?? (deleteImageEnabled = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, "Cestino\\Cestino_64_A.png"))));
			}
		}

		public Image OpenImage
		{
			get
			{
				return openImage ?? (openImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, "Trova\\Trova_64_A.png"))));
			}
		}

		public string Operation { get; set; }

		public long OperationID { get; set; }

		public long OperationType { get; set; }

		public Image PrintImage
		{
			get
			{
				if (!this.SupportsPrintOperation)
				{
					// Rows without print support get no image at all, not a greyed-out one.
					return null;
				}
				return printImage ?? (printImage = Image.FromFile(Path.GetFullPath(Path.Combine(PathResolver.ImagesDirPath, "Anteprima stampa\\Anteprima_stampa_64_A.png"))));
			}
		}

		public bool SupportsDeleteOperation { get; set; }

		public bool SupportsExportOperation { get; set; }

		public bool SupportsPrintOperation { get; set; }

		[Category("DateTimeString")]
		public string Time
		{
			get
			{
				DateTime? dateTimeEndValue = this.DateTimeEndValue;
				// A time that formats as "00:00" counts as "no time" and shows "-". The check
				// compares formatted strings, so it applies only where the culture's short-time
				// pattern renders midnight as "00:00".
				if (dateTimeEndValue != null && (this.DateTimeEndValue.Value.ToString("t") != "00:00"))
				{
					return this.DateTimeEndValue.Value.ToString("t");
				}
				return "-";
			}
		}

		public long WorkID { get; set; }

		public OperationRow()
		{
			this.DateTimeEndValue = null;
			this.Operation = "";
		}

		/// <summary>
		/// Only the listed names are matched, exactly. The Supports flags and images cannot be
		/// reached here, and a null or unknown name returns an empty string.
		/// </summary>
		public object GetValueByName(string valueName)
		{
			string text;
			if ((text = valueName) != null)
			{
				if (!(text == "Date"))
				{
					if (!(text == "Time"))
					{
						if (!(text == "Operation"))
						{
							if (!(text == "OperationID"))
							{
								if (!(text == "OperationType"))
								{
									if (text == "WorkID")
									{
										return this.WorkID;
									}
								}
								else
								{
									return this.OperationType;
								}
							}
							else
							{
								return this.OperationID;
							}
						}
						else
						{
							return this.Operation;
						}
					}
					else
					{
						return this.Time;
					}
				}
				else
				{
					return this.Date;
				}
			}
			return "";
		}
	}
}
