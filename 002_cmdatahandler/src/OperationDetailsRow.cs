/*
 * Keeps one operation's detail row, where the Date and Time text properties are two views over a
 * single nullable end timestamp. Each text setter joins its input with the other half before
 * parsing, so setting one keeps the part the other already holds. Empty or unparsable input leaves
 * the stored value unchanged. GetValueByName returns a property by its exact name.
 */
using System;

namespace cmdatahandler
{
	public class OperationDetailsRow
	{
		public string Date
		{
			get
			{
				// Formats with the current culture's short date pattern ("d"), or returns an empty
				// string when there is no end timestamp.
				DateTime? dateTimeEndValue = this.DateTimeEndValue;
				if (!dateTimeEndValue.HasValue)
				{
					return "";
				}
				return this.DateTimeEndValue.Value.ToString("d");
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					return;
				}
				// The current time is appended so that setting the date does not reset the time of
				// day to midnight.
				string str = string.IsNullOrEmpty(this.Time) ? value : string.Format("{0} {1}", value, this.Time);
				DateTime value2;
				// A failed parse keeps the previous DateTimeEndValue instead of clearing it.
				if (DateTime.TryParse(str, out value2))
				{
					this.DateTimeEndValue = new DateTime?(value2);
				}
			}
		}

		public DateTime? DateTimeEndValue { get; set; }

		public DateTime? DateTimeStartValue { get; set; }

		public string Notes { get; set; }

		public long OperationID { get; set; }

		public string Reason { get; set; }

		public string Time
		{
			get
			{
				DateTime? dateTimeEndValue = this.DateTimeEndValue;
				if (!dateTimeEndValue.HasValue)
				{
					return "";
				}
				return this.DateTimeEndValue.Value.ToString("t");
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					return;
				}
				// With no date yet, today's date is used, so a time set on its own gives today at
				// that time.
				string s = string.Format("{0} {1}", string.IsNullOrEmpty(this.Date) ? DateTime.Now.ToString("d") : this.Date, value);
				DateTime value2;
				if (DateTime.TryParse(s, out value2))
				{
					this.DateTimeEndValue = new DateTime?(value2);
				}
			}
		}

		public long WorkID { get; set; }

		public OperationDetailsRow()
		{
			this.DateTimeStartValue = null;
			this.DateTimeEndValue = null;
			this.Reason = "";
			this.Notes = "";
		}

		/// <summary>
		/// Names must match exactly, including case. DateTimeStartValue cannot be reached this way,
		/// and a null or unknown name returns an empty string, not null.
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
						if (!(text == "Reason"))
						{
							if (!(text == "Notes"))
							{
								if (!(text == "OperationID"))
								{
									if (text == "WorkID")
									{
										return this.WorkID;
									}
								}
								else
								{
									return this.OperationID;
								}
							}
							else
							{
								return this.Notes;
							}
						}
						else
						{
							return this.Reason;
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
