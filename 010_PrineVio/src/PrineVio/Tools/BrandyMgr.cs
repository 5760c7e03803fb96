/*
 * Wraps the entry points of the native library brandyexu-18.0.dll behind the AbstractBrandyMgr
 * overrides, so callers get brand paths, colours, logo, language, IDs and product classification
 * as managed values. Each override creates its own output buffer or byte, calls the matching
 * static extern, and treats a nonzero byte result as success. On a zero result or an exception,
 * most overrides log to the console or through Log.writeLog and return a fallback such as null, an
 * empty string, -1, a default colour or an UNKNOWN enum member. The class holds no fields, so the
 * overrides can be called in any order. The one exception is freeResources, which its own summary
 * places after all brand-based resources are finished with.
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
    public class BrandyMgr : AbstractBrandyMgr
    {
        #region native methods
        /// <summary>
        /// Every entry point below is resolved from brandyexu-18.0.dll with CharSet.Unicode, so
        /// strings and StringBuilder buffers cross as UTF-16. The library is loaded on the first
        /// call to any of them. A missing library or entry point shows up as an exception at that
        /// call, which the wrappers' catch blocks turn into their fallback values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetID(ref byte id);

        /// <summary>
        /// Buffer-filling entry points like this one take a StringBuilder, which interop passes as
        /// a writable character buffer, plus a length in characters. Every wrapper passes the
        /// builder's own Capacity as that length, so the declared size and the real buffer always
        /// match.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetDescription(System.Text.StringBuilder str, int len);

        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetLogoEx(System.Text.StringBuilder str, int len);

        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetLogo(System.Text.StringBuilder str, int len);

        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetLang(System.Text.StringBuilder str, int len);

        /// <summary>
        /// Fills both colours in one call through the two ref parameters. GetBackColor and
        /// GetForeColor each make this call and keep only one of the two values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetClockColor(ref UInt32 clrText, ref UInt32 clrBk);

        /// <summary>
        /// Unlike the other entry points this returns bool, which interop marshals by default as a
        /// four-byte Win32 BOOL rather than a single byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool FreeResources();

        /// <summary>
        /// instrument and lang are plain strings, so interop passes them in only; destination is
        /// the only buffer the call can write to.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetInstrumentLangName(string instrument, string lang, System.Text.StringBuilder destination, int lenDestination);

        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetRegistryKey(System.Text.StringBuilder destination, int lenDestination);

        /// <summary>
        /// The int receives the underlying value of an AbstractBrandyMgr.CSIDL_BRAND member, cast
        /// in the GetBrandPath(CSIDL_BRAND) override.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetBrandPath(int CSIDL_BRAND, System.Text.StringBuilder destination, int lenDestination);

        /// <summary>
        /// Each entry point in this group reports one value through a ref byte. The wrappers cast
        /// that byte straight to the matching enum without checking that it names a defined member.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("brandyexu-18.0.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern byte GetComponent(ref byte component);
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
            // Unlike the other wrappers, this method has no try/catch. A null instrument throws
            // from ToLower, and library-load or marshalling errors reach the caller. A zero native
            // result returns null without logging. ToLower uses the current culture, so under a
            // Turkish culture "I" becomes a dotless "ı" rather than "i".
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);

            // instrument must be lower case               
            if (GetInstrumentLangName(instrument.ToLower(), lang, path, path.Capacity) != 0)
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

            // The StringBuilder gets 2048 characters of capacity, and the same Capacity is passed
            // as the length the native side may fill.
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                // The two arguments select the static extern GetRegistryKey, not this
                // parameterless override, so there is no recursion. A nonzero byte means the
                // buffer holds the key.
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
        /// <returns>result of the native call, true if the call fails</returns>
        public override bool freeResources()
        {
            // The bare catch swallows every exception, including a missing DLL or entry point, and
            // returns true. A true result therefore does not prove the native call ran.
            try
            {
                return FreeResources();
            }
            catch
            {
                return true;
            }
        }
        /// <summary>
        /// Returns backcolor for given brand in viewer
        /// </summary>
        /// <returns>color used for background within viewer</returns>
        public override Color GetBackColor()
        {
            // Both colours start at 0, so they hold a defined value even if the native call does
            // not write them; only clrBk is used here.
            UInt32 clrBk = 0;
            UInt32 clrText = 0;
            try
            {
                // ColorTranslator.FromWin32 reads the value as a Win32 COLORREF laid out
                // 0x00BBGGRR. For example, clrBk 0x000000FF gives R=255, G=0, B=0 (red), and
                // 0x00FF0000 gives blue.
                if (GetClockColor(ref clrText, ref clrBk) != 0)
                {
                    // reverse colors since in brandy the native format in windows is used, which equals the opposite given by System.Drawing.Color structure
                    return ColorTranslator.FromWin32((int)clrBk);

                }
                else
                {
                    System.Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    // White is the background fallback for both failure paths, a zero result here
                    // and any exception below.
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
                // This is the same native call as in GetBackColor, but here the text value is
                // converted. A caller that wants both colours triggers two separate native calls.
                if (GetClockColor(ref clrText, ref clrBk) != 0)
                {
                    // reverse colors since in brandy the native format in windows is used, which equals the opposite given by System.Drawing.Color structure
                    return ColorTranslator.FromWin32((int)clrText);
                }
                else
                {
                    System.Console.WriteLine("GetClockColor(text,bk) return FALSE");
                    // Black is the text fallback on both failure paths, the counterpart of White
                    // in GetBackColor.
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
            // Returns null in three cases: a zero native result, a path that does not exist on
            // disk, or any exception. Exceptions include one thrown by Image.FromFile for a file
            // it cannot read as an image.
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                String s;
                if (GetLogo(path, path.Capacity) != 0)
                {
                    s = path.ToString();
                    if (System.IO.File.Exists(s))
                    {
                        // Image.FromFile keeps the file open for as long as the returned Image
                        // lives. The caller owns the Image and should dispose it before anything
                        // replaces or deletes the logo file.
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
        /// Calls the same native GetLogo as GetLogo() but returns the path instead of loading the
        /// image. Null means the native call returned zero or threw. An empty string means the call
        /// succeeded but no file exists at the reported path.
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
        /// <returns>ISO-639 Language identifier or null in case of error</returns>
        public override string GetLang()
        {
            // Here failure yields null, whereas BrandyMgr_blu.GetLang yields an empty string. Code
            // that may receive either manager must handle both results.
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                if (GetLang(path, path.Capacity) != 0)
                {
                    string s = path.ToString();
                    return s;
                }
                else
                {
                    System.Console.WriteLine("GetLang() return FALSE");
                    return null;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
        }
        public override string GetDescription()
        {
            System.Text.StringBuilder path = new System.Text.StringBuilder(2048);
            try
            {
                // Same buffer pattern as GetRegistryKey: a nonzero result returns whatever text
                // the native side wrote, otherwise null.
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
            // The byte widens to a value from 0 to 255, so the -1 fallback can never collide with
            // a real ID.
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
        /// Gets the vehicle fleet type of the product.
        /// <see cref="VEHICLE_FLEET_TYPE"/>
        /// </summary>
        /// <returns>the fleet type reported by brandy; VEHICLE_FLEET_TYPE.BRAND_VEHICLEFLEET_UNKNOWN in case of any kind of processing error.</returns>
        public override VEHICLE_FLEET_TYPE GetVehicleFleetType()
        {
            byte fleetType = 0;
            try
            {
                // On success the byte is cast directly, so a value outside VEHICLE_FLEET_TYPE's
                // members comes back as an undefined enum value, not as
                // BRAND_VEHICLEFLEET_UNKNOWN.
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

        /// <summary>
        /// Returns the platform-dependant brand path
        /// </summary>
        /// <param name="id">a csidl</param>
        /// <returns>platform-dependant brand path</returns>
        public override string GetBrandPath(CSIDL_BRAND id)
        {

            // 4096 characters, twice the other buffers, are reserved for the path. Callers that
            // append a file name must check for null first. In C#, null + "\\bmFuBin.exe" yields
            // just "\\bmFuBin.exe", so the concatenation would not fail but would return a
            // relative-looking name.
            System.Text.StringBuilder path = new System.Text.StringBuilder(4096);
            try
            {
                // (int)id passes the enum's underlying value unchanged to the native call; no
                // range check is made here.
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

        /// <summary>
        /// This wrapper and the five that follow log through Log.writeLog instead of the console,
        /// and fall back to their enum's UNKNOWN member.
        /// </summary>
        public override INSTALLTYPE GetInstallProductType()
        {
            byte Type = 0;
            try
            {
                if (GetInstallProductType(ref Type) != 0)
                {
                    // The byte is cast without a range check. Only a zero native result or an
                    // exception maps to BRAND_INSTALLTYPE_UNKNOWN.
                    return (INSTALLTYPE)Type;
                }
                else
                {
                    Log.writeLog("GetProductType() return FALSE");
                    return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
                }
            }
            catch (Exception e)
            {
                Log.writeLog("Exception in GetProductType():" + e.ToString());
                return INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
            }
        }

        public override ACTIVETYPE GetActiveProductType()
        {
            byte Type = 0;
            try
            {
                // Same pattern: the byte is cast to ACTIVETYPE on success, and
                // BRAND_ACTIVETYPE_UNKNOWN covers both failure paths.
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
                // The component byte is cast unchecked. Unlike its neighbours, the exception path
                // logs only e.ToString() with no method-name prefix.
                if (GetComponent(ref Component) != 0)
                {
                    return (COMPONENT)Component;
                }
                else
                {
                    Log.writeLog("GetComponent() return FALSE");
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
                // PLATFORM is filled from the native byte the same way; BRAND_PLATFORM_UNKNOWN
                // marks both failure paths.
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
                // Returns whichever GAS_COMPLIANT value the byte casts to. IsMp2GasCompliant below
                // differs only in the entry point it calls and its log text.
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
                // Same cast-or-UNKNOWN pattern, reading the second compliance flag.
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

        #endregion
    }
}
