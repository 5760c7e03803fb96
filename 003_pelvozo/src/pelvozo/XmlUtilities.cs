/*
 * Checks that an XML file reads as one well-formed document, and finds the stylesheet file named
 * by a document's xml-stylesheet instruction. Both methods are static, keep no state and treat a
 * missing file as passing or as no result.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace pelvozo {
	public class XmlUtilities {
		public static bool CheckConformanceLevel(string fileName) {
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) {
				return true;
			}
			XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Document };
			XmlReader reader = XmlReader.Create(fileName, settings);
			try {
				// Reading to the end parses the whole file; any failure is rethrown wrapped with
				// the file name.
				while (reader.Read()) {}
				return true;
			}
			catch (Exception ex) {
				throw new ExceptionExtension.XmlConformanceException(fileName, ex);
			}
			finally {
				reader.Close();
			}
		}

		public static string GetProcessingInstruction(string stylesheetRootFolder, string xmlFileName, string name, bool isConfWizardDoc = false) {
			if (string.IsNullOrEmpty(xmlFileName) || !File.Exists(xmlFileName) || Path.GetExtension(xmlFileName).ToLowerInvariant() != ".xml") { 
				return string.Empty;
			}
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(xmlFileName);

			// The stylesheet is looked up only if a top-level instruction with the given name
			// exists.
			XmlNode pi = doc.SelectSingleNode(string.Format("processing-instruction('{0}')", name));
			if (pi == null) {
				return string.Empty;
			}

			XmlNode stylesheet = doc.SelectSingleNode("processing-instruction('xml-stylesheet')");

			XmlProcessingInstruction p = stylesheet as XmlProcessingInstruction;
			if (p == null) {
				return string.Empty;
			}

			string href = Regex.Match(p.Data, @"href=('|"")(?<url>.*?)('|"")").Groups["url"].Value;
			// Strips any run of leading dots and backslashes, so ..\x.xsl becomes x.xsl.
			href = href.TrimStart(@"..\".ToCharArray());

			if (string.IsNullOrEmpty(href)) { 
				return string.Empty;
			}

			href = href.Trim();

			if (href.EndsWith(".xsl", StringComparison.InvariantCultureIgnoreCase) && !isConfWizardDoc) {
				// Unless isConfWizardDoc, x.xsl becomes Template\x.xslt below, resolved under
				// stylesheetRootFolder.
				href = href.Replace(".xsl", ".xslt").Trim();
			}

			if (!Path.IsPathRooted(href) && !href.StartsWith(@"Template\", StringComparison.InvariantCultureIgnoreCase) && !isConfWizardDoc) {
				href = string.Format(@"Template\{0}", href);
			}

	        string file = Path.IsPathRooted(href) ? href : Path.GetFullPath(Path.Combine(stylesheetRootFolder, href));
			
			if (File.Exists(file)) {
				return file;
			}
			return string.Empty;
		}
	}
}
