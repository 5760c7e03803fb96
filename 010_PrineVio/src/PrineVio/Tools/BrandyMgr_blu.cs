/*
 * Provides a second AbstractBrandyMgr implementation over a set of native entry points with the
 * same names and signatures as in BrandyMgr, so callers can swap one manager for the other through
 * the base type. Each override fills a local buffer or byte, treats a nonzero byte result as
 * success, and otherwise logs and returns a fallback value. Its behaviour differs from BrandyMgr
 * in three places: GetDevLangName passes the instrument name as given, freeResources lets
 * exceptions through, and GetLang fails with an empty string rather than null. No fields are kept,
 * so call order does not matter apart from freeResources coming last.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace PrineVio.Tools
{
    /// <summary>
    /// BrandyMgr is a wrapper for native brandy
    /// </summary>
    /// <example>
    /// 
    /// public void getBrandMainExecutable()
    /// {
    ///   BrandyMgr brandyMgr = new BrandyMgr();
    ///   String executableName = brandyMgr.GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_BIN_MENU)+"\\bmFuBin.exe";
    ///   return executableName;    
    ///   
    ///   BrandyMgr brandyMgr = new BrandyMgr();
    ///   String executableName = brandyMgr.GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_BIN_MENU);
    ///   return executableName;    
    /// </example>
    /// <see cref="BrandyMgr"></see>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Namespace bleibt so, da in allen Klassen eindeutig einsetzbar")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification="int und bool sind typisch schlechte Identifier, auf diese Enumeration aber zutreffend und eindeutig anwendbar")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification="Klasse unterstuetzt auch bool-Datentypen, ja.")]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification="Anstrich des Enum-Namens ist Absicht")]
    public class BrandyMgr_blu : AbstractBrandyMgr
    {
        #region native methods
        /// <summary>
        /// The entry points in this block resolve from brandyexbu-18.0.dll with CharSet.Unicode.
        /// That library is loaded on the first call, and load or lookup failures appear as
        /// exceptions at the calling wrapper.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetID(ref byte id);

        /// <summary>
        /// Text entry points take a StringBuilder, which interop passes as a writable character
        /// buffer, and a length that the wrappers always set to the builder's Capacity.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetDescription(System.Text.StringBuilder str, int len);

        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetLogoEx(System.Text.StringBuilder str, int len);

        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetLogo(System.Text.StringBuilder str, int len);

        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetLang(System.Text.StringBuilder str, int len);

        /// <summary>
        /// One call returns both the text and the background colour by reference; each colour
        /// wrapper keeps only one of them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetClockColor(ref UInt32 clrText, ref UInt32 clrBk);

        /// <summary>
        /// The bool return is marshalled as a four-byte Win32 BOOL by default.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool FreeResources();

        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetInstrumentLangName(string instrument, string lang, System.Text.StringBuilder destination, int lenDestination);

        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetRegistryKey(System.Text.StringBuilder destination, int lenDestination);

        /// <summary>
        /// Receives the underlying int of an AbstractBrandyMgr.CSIDL_BRAND member.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetBrandPath(int CSIDL_BRAND, System.Text.StringBuilder destination, int lenDestination);

        [System.Runtime.InteropServices.DllImport("brandyexbu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetComponent(ref byte component);
        /// <summary>
        /// The entry points from here down each report one value through a ref byte, which the
        /// wrappers cast unchecked to the matching enum.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetInstallProductType(ref byte type);
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetActiveProductType(ref byte type);
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetPlatform(ref byte type);
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte IsMpGasCompliant(ref byte type);
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte IsMp2GasCompliant(ref byte type);
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetVehicleFleetType(ref byte type);

        #endregion

        #region implemented methods
        /// <summary>
        /// returns the localized name of an instrument  
        /// ie INSTRUMENT=KRUEMEL, LANGUAGE=en, CSIDL_BRAND_PROJ=premium => "speedOMeter"
        /// </summary>
        /// <param name="instrument">in kruemel|kf|qk</param>
        /// <param name="lang">ie: 'de','en','it'...</param>
        public override string GetDevLangName(string instrument, string lang)
        {
            // There is no try/catch and no lower-casing here. The instrument string reaches the
            // native call exactly as given, and any interop exception propagates to the caller. A
            // zero result returns null without logging.
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);

            if (GetInstrumentLangName(instrument, lang, path, path.Capacity) != 0)
                return path.ToString();
            else
                return null;
        }

        /// <summary>
        /// Returns the registry key of the brand
        /// </summary>
        /// <returns>registry key or null in case of error</returns>
        public override string GetRegistryKey()
        {

            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                // The two arguments select the static extern overload, not this parameterless
                // override. A nonzero byte means the buffer holds the key; otherwise null is
                // returned.
                if (GetRegistryKey(path, path.Capacity) != 0)
                {
                    return path.ToString();
                }
                else
                {
                    System.Console.WriteLine("GetDescription() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// some brandy versions do not remove all resources on free(). To prevent unnecessary log-entries,
        /// the call to Brandy::FreeResources(); should be placed after all brandy-based resources are not in use anymore within c#-application
        /// </summary>
        /// <returns>result of the native call</returns>
        public override bool freeResources()
        {
            // No try/catch: a missing library or entry point throws to the caller. In BrandyMgr
            // the same failure is turned into true.
            return FreeResources();
        }
        /// <summary>
        /// Returns backcolor for given brand in viewer
        /// </summary>
        /// <returns>color used for background within viewer</returns>
        public override Color GetBackColor()
        {
            UInt32 clrBk = 0;
            UInt32 clrText = 0;
            try
            {
                // FromWin32 reads the value as a COLORREF laid out 0x00BBGGRR. For example,
                // 0x0000FF00 gives R=0, G=255, B=0 (green).
                if (GetClockColor(ref clrText, ref clrBk) != 0)
                {
                    // reverse colors since in brandy the native format in windows is used, which equals the opposite given by System.Drawing.Color structure
                    return ColorTranslator.FromWin32((int)clrBk);
                }
                else
                {
                    System.Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    // White is the background fallback on both a zero result and any exception.
                    return Color.White;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return Color.White;
            }
        }
        /// <summary>
        /// Returns forecolor for given brand in viewer
        /// </summary>
        /// <returns>color used for text within viewer</returns>
        public override Color GetForeColor()
        {
            UInt32 clrBk = 0;
            UInt32 clrText = 0;
            try
            {
                // This repeats the native call made by GetBackColor and converts the text value
                // instead. Fetching both colours costs two calls.
                if (GetClockColor(ref clrText, ref clrBk) != 0)
                {
                    // reverse colors since in brandy the native format in windows is used, which equals the opposite given by System.Drawing.Color structure
                    return ColorTranslator.FromWin32((int)clrText);
                }
                else
                {
                    System.Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    // Black is returned as the text colour on both failure paths.
                    return Color.Black;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return Color.Black;
            }
        }
        /// <summary>
        /// Returns the brand-logo
        /// </summary>
        /// <returns>brand-logo or null if error occurs</returns>
        public override Image GetLogo()
        {
            // Null comes back when the native call returns zero, the reported file is missing, or
            // anything throws, including Image.FromFile on an unreadable file.
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                String s;
                if (GetLogo(path, path.Capacity) != 0)
                {
                    s = path.ToString();
                    if (System.IO.File.Exists(s))
                    {
                        // Image.FromFile holds the file open until the returned Image is disposed.
                        // The caller owns that Image.
                        return Image.FromFile(path.ToString());
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    System.Console.WriteLine("GetLogo() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }
        /// <summary>
        /// Uses the native GetLogo without loading the image. A return of null signals a failed or
        /// throwing call, while an empty string signals success with no file at the reported path.
        /// </summary>
        public override string GetLogoPath()
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                if (GetLogo(path, path.Capacity) != 0)
                {
                    if (System.IO.File.Exists(path.ToString()))
                    {
                        return path.ToString();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    System.Console.WriteLine("GetLogoPath() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }
        /// <summary>
        /// Returns the language identifier
        /// </summary>
        /// <returns>ISO-639 Language identifier or an empty string in case of error</returns>
        public override string GetLang()
        {
            // Both failure paths return an empty string rather than null. Callers testing only for
            // null would treat a failure here as a valid, empty language.
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                if (GetLang(path, path.Capacity) != 0)
                {
                    return path.ToString();
                }
                else
                {
                    System.Console.WriteLine("GetLang() return FALSE");
                    return "";
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return "";
            }
        }
        public override string GetDescription()
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                // A nonzero result yields the written text; otherwise null is returned after a
                // console message.
                if (GetDescription(path, path.Capacity) != 0)
                {
                    return path.ToString();
                }
                else
                {
                    System.Console.WriteLine("GetDescription() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }
        public override int GetID()
        {
            // The byte widens to 0 through 255, so the -1 fallback never matches a real ID.
            byte id = 0;
            try
            {
                if (GetID(ref id) != 0)
                {
                    return Convert.ToInt32(id);
                }
                else
                {
                    System.Console.WriteLine("GetID() return FALSE");
                    return -1;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Returns the platform-dependant brand path
        /// </summary>
        /// <param name="id">a csidl</param>
        /// <returns>platform-dependant brand path</returns>
        public override string GetBrandPath(CSIDL_BRAND id)
        {

            // 4096 characters of capacity are reserved for the path. A null return concatenated
            // with a file name in C# leaves only the file name, so callers should check for null
            // before building on it.
            System.Text.StringBuilder path = new System.Text.StringBuilder(4096);
            try
            {
                if (GetBrandPath((int)id, path, path.Capacity) != 0)
                {
                    return path.ToString();
                }
                else
                {
                    System.Console.WriteLine("GetBrandPath() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }

        public override INSTALLTYPE GetInstallProductType()
        {
            byte Type = 0;
            try
            {
                // This wrapper and the five after it log through Log.writeLog. A nonzero result
                // casts the byte unchecked, so values outside INSTALLTYPE still come back as
                // undefined members.
                if (GetInstallProductType(ref Type) != 0)
                {
                    return (INSTALLTYPE)Type;
                }
                else
                {
                    Log.writeLog("GetInstallProductType() return FALSE");
                    return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in GetInstallProductType():" + e.ToString());
                return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
            }
        }

        public override ACTIVETYPE GetActiveProductType()
        {
            byte Type = 0;
            try
            {
                // The byte is cast to ACTIVETYPE on success, and BRAND_ACTIVETYPE_UNKNOWN covers a
                // zero result and any exception.
                if (GetActiveProductType(ref Type) != 0)
                {
                    return (ACTIVETYPE)Type;
                }
                else
                {
                    Log.writeLog("GetActiveProductType() return FALSE");
                    return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in GetActiveProductType():" + e.ToString());
                return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
            }
        }

        public override COMPONENT GetComponent()
        {
            byte Component = 0;
            try
            {
                // The exception path logs only e.ToString(), with no method-name prefix.
                if (GetComponent(ref Component) != 0)
                {
                    return (COMPONENT)Component;
                }
                else
                {
                    Log.writeLog("GetID() return FALSE");
                    return COMPONENT.BRAND_COMPONENT_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog(e.ToString());
                return COMPONENT.BRAND_COMPONENT_UNKNOWN;
            }
        }

        public override PLATFORM GetPlatform()
        {
            byte platform = 0;
            try
            {
                // PLATFORM follows the same cast-or-UNKNOWN rule.
                if (GetPlatform(ref platform) != 0)
                {
                    return (PLATFORM)platform;
                }
                else
                {
                    Log.writeLog("GetPlatform() return FALSE");
                    return PLATFORM.BRAND_PLATFORM_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in GetPlatform():" + e.ToString());
                return PLATFORM.BRAND_PLATFORM_UNKNOWN;
            }
        }

        public override GAS_COMPLIANT IsMpGasCompliant()
        {
            byte Compliant = 0;
            try
            {
                // Returns whatever GAS_COMPLIANT value the byte casts to, or GAS_COMPLIANT.UNKNOWN
                // on a zero result or exception.
                if (IsMpGasCompliant(ref Compliant) != 0)
                {
                    return (GAS_COMPLIANT)Compliant;
                }
                else
                {
                    Log.writeLog("IsMpGasCompliant() return FALSE");
                    return GAS_COMPLIANT.UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in IsMpGasCompliant():" + e.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }

        public override GAS_COMPLIANT IsMp2GasCompliant()
        {
            byte Compliant = 0;
            try
            {
                // Identical to IsMpGasCompliant except for the entry point it calls and its log
                // text.
                if (IsMp2GasCompliant(ref Compliant) != 0)
                {
                    return (GAS_COMPLIANT)Compliant;
                }
                else
                {
                    Log.writeLog("IsMp2GasCompliant() return FALSE");
                    return GAS_COMPLIANT.UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in IsMp2GasCompliant():" + e.ToString());
                return GAS_COMPLIANT.UNKNOWN;
            }
        }

        public override VEHICLE_FLEET_TYPE GetVehicleFleetType()
        {
            byte fleetType = 0;
            try
            {
                // Unlike the wrappers just above, this one logs to the console.
                // BRAND_VEHICLEFLEET_UNKNOWN covers both failure paths, while a successful but
                // undefined byte is cast through unchanged.
                if (GetVehicleFleetType(ref fleetType) != 0)
                {
                    return (VEHICLE_FLEET_TYPE)fleetType;
                }
                else
                {
                    System.Console.WriteLine("GetVehicleFleetType() return FALSE");
                    return VEHICLE_FLEET_TYPE.BRAND_VEHICLEFLEET_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return VEHICLE_FLEET_TYPE.BRAND_VEHICLEFLEET_UNKNOWN;
            }
        }
        #endregion
    }
}
