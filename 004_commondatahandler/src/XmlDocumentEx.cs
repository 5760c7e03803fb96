using System;
using System.Xml;

namespace commondatahandler
{

	/// <summary>
	/// Subclass of XmlDocument that stores the file name of the loaded XML doc.
	/// </summary>
	public class XmlDocumentEx : XmlDocument
	{
		#region Property Definitions
		public String Filename { get; set; }
		#endregion
			
		/// <summary>
		/// Filename is set before base.Load, so it still holds the path even if loading throws.
		/// </summary>
		public override void Load(String filename)
		{
			Filename = filename;
			base.Load(filename);
		}
	}
}
