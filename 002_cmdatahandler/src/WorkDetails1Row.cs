/*
 * Holds an editable work detail row. Date, Mileage and Status are text views that parse into
 * nullable backing values. Any empty or unparsable text clears the backing value to null. Status
 * stores code 1 for the localized "open" text and 2 for anything else, and it reads back through
 * GlobalResHandler.
 */
using System;
using System.Globalization;
using pelvozo;

namespace cmdatahandler
{
	public class WorkDetails1Row
	{
		public string Date
		{
			get
			{
				DateTime? dateValue = this.DateValue;
				if (!dateValue.HasValue)
				{
					return "";
				}
				return this.DateValue.Value.ToString("d");
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.DateValue = null;
					return;
				}
				DateTime value2;
				// DateTime.TryParse uses the current culture, so the accepted formats follow the
				// machine's regional settings.
				if (DateTime.TryParse(value, out value2))
				{
					this.DateValue = new DateTime?(value2);
					return;
				}
				this.DateValue = null;
			}
		}

		public DateTime? DateValue { get; set; }

		public long IdWork { get; set; }

		public string Mileage
		{
			get
			{
				long? mileageValue = this.MileageValue;
				if (!mileageValue.HasValue)
				{
					return "";
				}
				// Invariant formatting adds no group separators; for example, 12345 gives "12345".
				// On the way back, long.TryParse with default integer style rejects "12,345" and
				// stores null.
				return this.MileageValue.Value.ToString(CultureInfo.InvariantCulture);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.MileageValue = null;
					return;
				}
				long value2;
				if (long.TryParse(value, out value2))
				{
					this.MileageValue = new long?(value2);
					return;
				}
				this.MileageValue = null;
			}
		}

		public long? MileageValue { get; set; }

		public string Notes { get; set; }

		public string Operator { get; set; }

		public string Status
		{
			get
			{
				long? statusValue = this.StatusValue;
				if (!statusValue.HasValue)
				{
					return "";
				}
				// Any code other than 1, including 0 or 2, displays as closed.
				if (this.StatusValue.Value != 1L)
				{
					return GlobalResHandler.GetString("IDS_CLOSED");
				}
				return GlobalResHandler.GetString("IDS_OPEN");
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.StatusValue = null;
					return;
				}
				// Only an exact match with the localized "open" string maps to 1, so any other
				// non-empty text, even a typo, is stored as closed (2).
				string value2 = (value == GlobalResHandler.GetString("IDS_OPEN")) ? "1" : "2";
				long value3;
				if (long.TryParse(value2, out value3))
				{
					this.StatusValue = new long?(value3);
					return;
				}
				this.StatusValue = null;
			}
		}

		public long? StatusValue { get; set; }

		public WorkDetails1Row()
		{
			this.DateValue = null;
			this.MileageValue = null;
			this.Operator = "";
			this.StatusValue = null;
		}

		/// <summary>
		/// Date, Mileage and Status return their display strings, and IdWork returns a boxed long.
		/// A null or unknown name gives "".
		/// </summary>
		public object GetValueByName(string valueName)
		{
			string text;
			if ((text = valueName) != null)
			{
				if (!(text == "Date"))
				{
					if (!(text == "Mileage"))
					{
						if (!(text == "Operator"))
						{
							if (!(text == "Status"))
							{
								if (!(text == "Notes"))
								{
									if (text == "IdWork")
									{
										return this.IdWork;
									}
								}
								else
								{
									return this.Notes;
								}
							}
							else
							{
								return this.Status;
							}
						}
						else
						{
							return this.Operator;
						}
					}
					else
					{
						return this.Mileage;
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
