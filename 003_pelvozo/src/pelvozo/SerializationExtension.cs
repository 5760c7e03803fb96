using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace pelvozo
{
    public static class SerializationExtension
    {
        /// <summary>
        /// Deserializes the specified object file.
        /// </summary>
        /// <param name="file">The object file.</param>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if success, <c>false</c> otherwise.
        /// </returns>
        public static bool Deserialize<T>(this FileInfo file, out T obj)
            where T : class
        {
            // T needs a public parameterless constructor; without one this throws before the try
            // and reaches the caller. Because obj is assigned first, every false return still
            // hands back a fresh default instance.
            obj = Activator.CreateInstance<T>();

            try
            {
                if (!file.Exists)
                {
                    return false;
                }
                
                // A file failing this check returns false, with obj left as the default instance.
                if (!XmlUtilities.CheckConformanceLevel(file.FullName))
                {
                    return false;
                }

                var rset = new XmlReaderSettings { IgnoreWhitespace = true };
                using (var xr = XmlReader.Create(file.FullName, rset))
                {
                    var xs = new XmlSerializer(typeof(T));
                    obj = (T)xs.Deserialize(xr);
                    xr.Close();
                }

                return true;
            }
            catch (ExceptionExtension.XmlConformanceException xml)
            {
                TraceLogger.Instance.Error(xml.Message);
                return false;
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        ///   <c>true</c> if success, <c>false</c> otherwise.
        /// </returns>
        public static bool Serialize<T>(this T obj, string fileName, string procInstStylesheetFileName = "", bool omitXmlDeclaration = true)
            where T : class
        {
            try
            {
                var ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops XmlSerializer from adding the
                // xsi and xsd declarations to the root.
                ns.Add(string.Empty, string.Empty);

                // Encoding.Unicode writes the file as UTF-16.
                var settings = new XmlWriterSettings
                                   {
                                       Encoding = Encoding.Unicode,
                                       Indent = true,
                                       OmitXmlDeclaration = omitXmlDeclaration
                                   };

                // An existing file at fileName is overwritten.
                using (var xw = XmlWriter.Create(fileName, settings))
                {
                    // The stylesheet instruction has to precede the root element, so it is written
                    // before serialization starts.
                    if (!string.IsNullOrEmpty(procInstStylesheetFileName))
                    {
                        xw.WriteProcessingInstruction("xml-stylesheet", string.Format("type=\"text/xsl\" href=\"{0}\"", procInstStylesheetFileName));
                    }

                    var xs = new XmlSerializer(typeof(T));
                    xs.Serialize(xw, obj, ns);
                }

                return true;
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return false;
            }
        }
    }
}
