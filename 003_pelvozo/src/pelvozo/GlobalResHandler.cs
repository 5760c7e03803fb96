using System;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Globalization;
using System.Xml;

namespace pelvozo
{
    /// <summary>
    /// Static lookups of localized texts from resources embedded in this assembly, one resource
    /// base name per section. Each lookup tries the LANGUAGE setting first and DEFAULT_LANGUAGE
    /// second. When neither has the key, it returns an empty string rather than null.
    /// </summary>
    public class GlobalResHandler
    {
        #region Global Method

        /// <summary>
        /// Get String of Print Section
        /// </summary>
        /// <param name="ids">string Resource Id.</param>
        /// <returns>localized string according to language</returns>
        public static String GetPrintString(string ids)
        {
            // Failures in this block other than a missing resource set are logged and returned as
            // an empty string. That includes a LANGUAGE value CultureInfo rejects and a null ids.
            try
            {
                CultureInfo culture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                ResourceManager manager = new ResourceManager("pelvozo.Lang.Print.Print", Assembly.GetExecutingAssembly());
                // With tryParents set, a culture without its own satellite falls back through its
                // parent cultures to the neutral resources. MissingManifestResourceException is
                // raised only when even those are absent.
                ResourceSet resource = manager.GetResourceSet(culture, true, true);
                string printString = resource.GetString(ids);
                // An empty value counts as missing, so a blank translation still gets the
                // default-language text.
                if (!string.IsNullOrEmpty(printString))
                {
                    return printString;
                }

                CultureInfo defaultCulture = new CultureInfo(GlobalStringSettingsHandler.GetValue("DEFAULT_LANGUAGE"));
                manager = new ResourceManager("pelvozo.Lang.Print.Print", Assembly.GetExecutingAssembly());
                resource = manager.GetResourceSet(defaultCulture, true, true);
                // Null here means the key exists in neither language; callers get an empty string
                // instead.
                return resource.GetString(ids) ?? String.Empty;
            }
            catch (MissingManifestResourceException)
            {
                ResourceSet resource = GetDefaultResourceSet("pelvozo.Lang.Print.Print");
                return resource == null ? String.Empty : resource.GetString(ids) ?? String.Empty;
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Exports every print text whose key starts with "IDS_" as one XML document in the
        /// configured language. It switches to the default language only when the first lookup
        /// throws MissingManifestResourceException. Only the entries of the single resource set
        /// found are listed; keys are not merged in from other languages.
        /// </summary>
        public static String GetPrintStringsAsXml()
        {
            ResourceSet resource = null;
            try
            {
                CultureInfo culture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                ResourceManager manager = new ResourceManager("pelvozo.Lang.Print.Print", Assembly.GetExecutingAssembly());
                resource = manager.GetResourceSet(culture, true, true);
            }
            catch (MissingManifestResourceException)
            {
                resource = GetDefaultResourceSet("pelvozo.Lang.Print.Print");
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return string.Empty;
            }

            // An empty string means nothing was exported, the same result as a logged failure.
            if(resource == null)
            {
                return string.Empty;
            }

            string xmlString = @"<?xml version=""1.0"" encoding=""utf-8""?>";
            xmlString += "<root>";

            var enumerator = resource.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var key = enumerator.Key;
                // Trim lets keys with leading spaces through, but the name attribute keeps the key
                // as stored. Example: key "IDS_TITLE" with value "Report" becomes <data
                // name="IDS_TITLE"><value>Report</value></data>.
                if (key.ToString().Trim().StartsWith("IDS_"))
                {
                    xmlString += string.Format("<data name=\"{0}\">", SecurityElement.Escape(enumerator.Key.ToString()));
                    xmlString += string.Format("<value>{0}</value>", SecurityElement.Escape(Convert.ToString(enumerator.Value)));
                    xmlString += "</data>";
                }
            }

            xmlString += "</root>";

            // Keys and values are escaped above, so any text can be exported. OuterXml returns the
            // parsed document re-serialized by XmlDocument.
            var doc = new XmlDocument();
            doc.LoadXml(xmlString);

            return doc.OuterXml;
        }

        /// <summary>
        /// Get String of Global Section
        /// </summary>
        /// <param name="ids">string Resource Id.</param>
        /// <returns>localized string according to language</returns>
        public static String GetString(string ids)
        {
            // Same lookup and fallback order as GetPrintString, against the Global resources.
            try
            {
                CultureInfo culture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                ResourceManager manager = new ResourceManager("pelvozo.Lang.Global.Global", Assembly.GetExecutingAssembly());
                ResourceSet resource = manager.GetResourceSet(culture, true, true);
                string globalString = resource.GetString(ids);
                if (!string.IsNullOrEmpty(globalString))
                {
                    return globalString;
                }

                CultureInfo defaultCulture = new CultureInfo(GlobalStringSettingsHandler.GetValue("DEFAULT_LANGUAGE"));
                manager = new ResourceManager("pelvozo.Lang.Global.Global", Assembly.GetExecutingAssembly());
                resource = manager.GetResourceSet(defaultCulture, true, true);
                return resource.GetString(ids) ?? String.Empty;
            }
            catch (MissingManifestResourceException)
            {
                ResourceSet resource = GetDefaultResourceSet("pelvozo.Lang.Global.Global");
                return resource == null ? String.Empty : resource.GetString(ids) ?? String.Empty;
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Get String of PrintData Section
        /// </summary>
        /// <param name="ids">string Resource Id.</param>
        /// <returns>localized string according to language</returns>
        public static String GetPrintDataString(string ids)
        {
            // Same lookup and fallback order as GetPrintString, against the PrintData resources.
            try
            {
                CultureInfo culture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                ResourceManager manager = new ResourceManager("pelvozo.Lang.PrintData.PrintData", Assembly.GetExecutingAssembly());
                ResourceSet resource = manager.GetResourceSet(culture, true, true);
                string printDataString = resource.GetString(ids);
                if (!string.IsNullOrEmpty(printDataString))
                {
                    return printDataString;
                }

                CultureInfo defaultCulture = new CultureInfo(GlobalStringSettingsHandler.GetValue("DEFAULT_LANGUAGE"));
                manager = new ResourceManager("pelvozo.Lang.PrintData.PrintData", Assembly.GetExecutingAssembly());
                resource = manager.GetResourceSet(defaultCulture, true, true);
                return resource.GetString(ids) ?? String.Empty;
            }
            catch (MissingManifestResourceException)
            {
                ResourceSet resource = GetDefaultResourceSet("pelvozo.Lang.PrintData.PrintData");
                return resource == null ? String.Empty : resource.GetString(ids) ?? String.Empty;
            }
            catch(Exception e)
            {
                TraceLogger.Instance.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Get String of SearchPlate Section
        /// </summary>
        /// <param name="ids">string Resource Id.</param>
        /// <returns>localized string according to language</returns>
        public static String GetSearchPlateString(string ids)
        {
            // Same lookup and fallback order as GetPrintString, against the SearchPlate resources.
            try
            {
                CultureInfo culture = new CultureInfo(GlobalStringSettingsHandler.GetValue("LANGUAGE"));
                ResourceManager manager = new ResourceManager("pelvozo.Lang.SearchPlate.SearchPlate", Assembly.GetExecutingAssembly());
                ResourceSet resource = manager.GetResourceSet(culture, true, true);
                string searchPlateString = resource.GetString(ids);
                if (!string.IsNullOrEmpty(searchPlateString))
                {
                    return searchPlateString;
                }

                CultureInfo defaultCulture = new CultureInfo(GlobalStringSettingsHandler.GetValue("DEFAULT_LANGUAGE"));
                manager = new ResourceManager("pelvozo.Lang.SearchPlate.SearchPlate", Assembly.GetExecutingAssembly());
                resource = manager.GetResourceSet(defaultCulture, true, true);
                return resource.GetString(ids) ?? String.Empty;
            }
            catch (MissingManifestResourceException)
            {
                ResourceSet resource = GetDefaultResourceSet("pelvozo.Lang.SearchPlate.SearchPlate");
                return resource == null ? String.Empty : resource.GetString(ids) ?? String.Empty;
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// The resources of the DEFAULT_LANGUAGE setting, or null (logged) when they can't be had,
        /// so a lookup that failed in the current language ends in an empty string.
        /// </summary>
        private static ResourceSet GetDefaultResourceSet(string baseName)
        {
            try
            {
                CultureInfo defaultCulture = new CultureInfo(GlobalStringSettingsHandler.GetValue("DEFAULT_LANGUAGE"));
                ResourceManager manager = new ResourceManager(baseName, Assembly.GetExecutingAssembly());
                return manager.GetResourceSet(defaultCulture, true, true);
            }
            catch (Exception e)
            {
                TraceLogger.Instance.Error(e);
                return null;
            }
        }

        #endregion
    }
}
