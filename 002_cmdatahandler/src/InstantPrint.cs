using System;
using System.Xml;
using commondatahandler;

namespace cmdatahandler
{
    /// <summary>
    /// Represents a final layout print handler.
    /// </summary>
    public class InstantPrint : PrintBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstantPrint"/> class.
        /// </summary>
        /// <param name="srcFileName">Name of the source file.</param>
        /// <param name="workshopInfo">The workshop info.</param>
        /// <param name="operatorInfo">The operator info.</param>
        /// <param name="langInfo">The lang info.</param>
        /// <param name="logoFileName">Name of the logo file.</param>
        /// <param name="stampAndSignatureInfo">The stamp and signature info.</param>
        /// <param name="dataXml">The data XML.</param>
        public InstantPrint(
            string srcFileName,
            WorkshopInfo workshopInfo,
            OperatorInfo operatorInfo,
            LangInfo langInfo,
            string logoFileName,
            StampAndSignatureInfo stampAndSignatureInfo,
            data dataXml)
            : base(
                srcFileName,
                workshopInfo,
                operatorInfo,
                langInfo,
                logoFileName)
        {
            this.stampAndSignatureInfo = stampAndSignatureInfo;
            this.dataXml = dataXml;
        }

        /// <summary>
        /// Processes this instance.
        /// </summary>
        /// <returns>
        /// True if successful, false otherwise.
        /// </returns>
        public override bool Process()
        {
            // The base pass must succeed first; stamp and signature data are appended to the
            // source file only after it.
            if (!base.Process())
            {
                return false;
            }

            var success = true;

            var doc = new XmlDocument();

            try
            {
                XmlNode node1 = null;

                // A null stamp and signature info leaves node1 null, which AppendNode receives as
                // is.
                if (stampAndSignatureInfo != null)
                {
                    var xml = stampAndSignatureInfo.ToXml();
                    if (string.IsNullOrEmpty(xml))
                    {
                        return false;
                    }

                    // Both fragments are loaded into the same XmlDocument, so loading the data XML
                    // replaces the stamp and signature root held in node1.
                    doc.LoadXml(xml);

                    node1 = doc.DocumentElement;
                }

                XmlNode node2 = null;
                if (dataXml != null)
                {
                    var xml = dataXml.ToXml();
                    if (string.IsNullOrEmpty(xml))
                    {
                        return false;
                    }

                    doc.LoadXml(xml);

                    node2 = doc.DocumentElement;
                }

                var xmlDoc = new XmlDocumentEx();
                xmlDoc.Load(SrcFileName);

                // success accumulates with &=, so a single failed append prevents the file from
                // being saved.
                success &= xmlDoc.AppendNode(node1);
                success &= xmlDoc.AppendNode(node2);

                if (success)
                {
                    xmlDoc.Save(SrcFileName);
                }

                // Returns true even when an append failed and the file was not saved; only
                // exceptions and empty fragments report failure.
                return true;
            }
            catch (Exception ex)
            {
                pelvozo.TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        private readonly data dataXml;
        private readonly StampAndSignatureInfo stampAndSignatureInfo;
    }
}
