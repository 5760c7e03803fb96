/*
 * Holds a work's reason text, and GetValueByName returns it for "Reason" and an empty string for
 * any other or null name.
 */
namespace cmdatahandler
{
	public class WorkDetails2Row
	{
		public long IdWork { get; set; }

		public string Reason { get; set; }

		public WorkDetails2Row()
		{
			this.Reason = "";
		}

		public object GetValueByName(string valueName)
		{
			string text;
			if ((text = valueName) != null)
			{
				if (text == "Reason")
				{
					return this.Reason;
				}
			}
			return "";
		}
	}
}
