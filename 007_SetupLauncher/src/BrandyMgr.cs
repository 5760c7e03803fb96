/*
 * Wraps the exported functions of the native brandyexu-19.0.dll behind a lazily created single
 * instance, turning their status codes and caller-supplied buffers into .NET strings, enums and
 * colors. Each string wrapper allocates a StringBuilder (2048 characters, or 4096 for brand
 * paths), passes its capacity as the buffer length, and reads the text back only when the native
 * call returns nonzero. On failure most wrappers write a line to the shared Log field and return
 * null, an empty string, or a fallback such as white, black or an UNKNOWN enum member. The Log
 * field is static but is assigned only by the private constructor, so it is set once Instance()
 * has run.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SetupLauncher
{
	/// <summary>
	/// The constructor is private, so Instance() is the only way to obtain an object of this class.
	/// </summary>
	public class BrandyMgr
	{
		/// <summary>
		/// Holds the object that every Instance() call after the first returns.
		/// </summary>
		static BrandyMgr m_instance = null;
		/// <summary>
		/// Shared by all wrapper methods; assigned in the private constructor.
		/// </summary>
		static Log l = null;

        /// <summary>
        /// Most exports return a byte status that the wrappers below treat as success when nonzero.
        /// The exports declared bool are marshalled as a 4-byte Win32 BOOL by default.
        /// CharSet.Unicode makes string and StringBuilder arguments UTF-16.
        /// </summary>
        [DllImport("brandyexu-19.0.dll", EntryPoint="GetID", CharSet=CharSet.Unicode)]
		public static extern byte GetID(ref byte id);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetDescription", CharSet=CharSet.Unicode)]
		public static extern byte GetDescription(StringBuilder str, int len);
		
        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetLogoEx", CharSet=CharSet.Unicode)]
		public static extern byte GetLogoEx(StringBuilder str, int len);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetLang", CharSet = CharSet.Unicode)]
		public static extern byte GetLang(StringBuilder str, int len);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetFirstLang", CharSet = CharSet.Unicode)]
		public static extern byte GetFirstLang(StringBuilder str, int len);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetClockColor", CharSet=CharSet.Unicode)]
		public static extern byte GetClockColor(ref uint clrText, ref uint clrBk);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "FreeResources", CharSet=CharSet.Unicode)]
		public static extern bool FreeResources();

        [DllImport("brandyexu-19.0.dll", EntryPoint="GetInstrumentLangName", CharSet=CharSet.Unicode)]
		public static extern byte GetInstrumentLangName(string instrument, string lang, StringBuilder destination, int lenDestination);

        /// <summary>
        /// Because the string is passed by ref, the native side receives a pointer to the string
        /// pointer rather than the string itself.
        /// </summary>
        [DllImport("brandyexu-19.0.dll", EntryPoint = "SetPath", CharSet=CharSet.Unicode)]
		public static extern byte SetPath(ref string Path);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetRegistryKey", CharSet=CharSet.Unicode)]
		public static extern byte GetRegistryKey(StringBuilder destination, int lenDestination); 

        /// <summary>
        /// The int is a directory id and takes the values of the CSIDL_BRAND enum below.
        /// </summary>
        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetBrandPath", CharSet=CharSet.Unicode)]
		public static extern byte GetBrandPath(int CSIDL_BRAND, StringBuilder destination, int lenDestination);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetComponent", CharSet=CharSet.Unicode)]
		public static extern byte GetComponent(ref byte component);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetComponentName", CharSet=CharSet.Unicode)]
		public static extern byte GetComponentName(StringBuilder destination, int lenDestination);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "IsMpGas2Compliant", CharSet=CharSet.Unicode)]
		public static extern bool IsMpGas2Compliant(ref byte compliant);

        [DllImport("brandyexu-19.0.dll", EntryPoint = "GetActiveProductType", CharSet=CharSet.Unicode)]
		public static extern byte GetActiveProductType(ref byte type);
        
        [DllImport("brandyexu-19.0.dll", EntryPoint="IsSplitInstallation", CharSet=CharSet.Unicode)]
		public static extern bool IsSplitInstallation(ref byte split);
        
        
        /// <summary>
        /// Values reported by GetActiveProductType. 0xff is kept for the failure case because 0x00
        /// already means PLUS.
        /// </summary>
        public enum ACTIVETYPE : byte
		{
			BRAND_ACTIVETYPE_UNKNOWN        = 0xff,
			BRAND_ACTIVETYPE_PLUS 	        = 0x00,
			BRAND_ACTIVETYPE_LIGHT	        = 0x01,
			BRAND_ACTIVETYPE_MATRIX	        = 0x02,
			BRAND_ACTIVETYPE_SERVICE_TIRE	= 0x03,
			BRAND_ACTIVETYPE_MATRIXPLUS	    = 0x04,
			BRAND_ACTIVETYPE_PLUSINFO	    = 0x05,
			BRAND_ACTIVETYPE_PLUSINFOMATRIX	= 0x06,
			BRAND_ACTIVETYPE_PREMIUM	    = 0x07,
			BRAND_ACTIVETYPE_BASIC	    	= 0x08,
			BRAND_ACTIVETYPE_SERVICE_FAST_FIT	= 0x09,
			BRAND_ACTIVETYPE_SERVICE_FAST_PTI	= 0x0A,
		};
		/// <summary>
		/// Values of the byte returned by GetComponent. The string wrapper maps each of them to a
		/// lowercase name.
		/// </summary>
		public enum COMPONENT : byte
		{
			/*Pegaso/Multipegaso coomponent type */
			BRAND_COMPONENT_UNKNOWN	= 0x0,
			BRAND_COMPONENT_COMMON	= 0x1,
			BRAND_COMPONENT_CAR	= 0x2,
			BRAND_COMPONENT_TRUCK	= 0x3,
			BRAND_COMPONENT_BIKE	= 0x4,
			BRAND_COMPONENT_AGRI	= 0x5,
			BRAND_COMPONENT_MARINE	= 0x6,
		};
		/*CSIDL_BRAND dir ID for Common product */
		public enum CSIDL_BRAND : int
		{
			/*installation dir of brand where service and agri package need are or are
			they					  
			*MULTIPEGASO-2 common can run (only update-distribution unpacked)          
			*/
			CSIDL_BRAND_INSTALLDIR_ROOT	= 0x000,
			/// <summary>
			/// The high hex digit picks the tree (0x0__ install dir, 0x1__ common data dir, 0x2__
			/// SD dir), and a middle digit of 1 selects that tree's COMMON subfolder. For example,
			/// 0x012 is COMMON_BIN under the install dir.
			/// </summary>
			CSIDL_BRAND_INSTALLDIR	= 0x001,
			CSIDL_BRAND_INSTALLDIR_BIN	= 0x002,
			CSIDL_BRAND_INSTALLDIR_CONF	= 0x003,
			CSIDL_BRAND_INSTALLDIR_DATA	= 0x004,
			CSIDL_BRAND_INSTALLDIR_LANG	= 0x005,
			CSIDL_BRAND_INSTALLDIR_SKININI	= 0x006,
			CSIDL_BRAND_INSTALLDIR_SKINIMAGES	= 0x007,
			CSIDL_BRAND_INSTALLDIR_COMMON	= 0x011,
			CSIDL_BRAND_INSTALLDIR_COMMON_BIN	= 0x012,
			CSIDL_BRAND_INSTALLDIR_COMMON_CONF	= 0x013,
			CSIDL_BRAND_INSTALLDIR_COMMON_DATA	= 0x014,
			CSIDL_BRAND_INSTALLDIR_COMMON_LANG	= 0x015,
			CSIDL_BRAND_INSTALLDIR_COMMON_SKININI	= 0x016,
			CSIDL_BRAND_INSTALLDIR_COMMON_SKINIMAGES	= 0x017,
			CSIDL_BRAND_INSTALLDIR_COMMON_SKINXML	= 0x018,
			/*MULTIPEGASO-2 common runtimedir (store files for Agri,Service,Car, runtimeupdate) */
			CSIDL_BRAND_COMMONDATADIR	= 0x101,
			CSIDL_BRAND_COMMONDATADIR_BIN	= 0x102,
			CSIDL_BRAND_COMMONDATADIR_CONF	= 0x103,
			CSIDL_BRAND_COMMONDATADIR_DATA	= 0x104,
			CSIDL_BRAND_COMMONDATADIR_LOG	= 0x105,
			CSIDL_BRAND_COMMONDATADIR_TEMP	= 0x106,
			CSIDL_BRAND_COMMONDATADIR_LANG	= 0x107,
			CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML	= 0x108,
			CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML	= 0x109,
			CSIDL_BRAND_COMMONDATADIR_DATAXML	= 0x10A,
			CSIDL_BRAND_COMMONDATADIR_REGXML	= 0x10B,
			CSIDL_BRAND_COMMONDATADIR_COMMON	= 0x111,
			CSIDL_BRAND_COMMONDATADIR_COMMON_BIN	= 0x112,
			CSIDL_BRAND_COMMONDATADIR_COMMON_CONF	= 0x113,
			CSIDL_BRAND_COMMONDATADIR_COMMON_DATA	= 0x114,
			CSIDL_BRAND_COMMONDATADIR_COMMON_LOG	= 0x115,
			CSIDL_BRAND_COMMONDATADIR_COMMON_TEMP	= 0x116,
			CSIDL_BRAND_COMMONDATADIR_COMMON_LANG	= 0x117,
			CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML	= 0x118,
			CSIDL_BRAND_COMMONDATADIR_COMMON_CONFWIZARDXML	= 0x119,
			CSIDL_BRAND_COMMONDATADIR_COMMON_DATAXML	= 0x11A,
			CSIDL_BRAND_COMMONDATADIR_COMMON_REGXML	= 0x11B,
			/*SD files */
			/*from INSTALLDIR for product including SD MPSAMP-2*/
			CSIDL_BRAND_SDDIR_ROOT	= 0x200,
			/// <summary>
			/// In the SD block the middle digit selects the vehicle subtree: 0x22_ CAR, 0x23_
			/// TRUCK, 0x24_ BIKE, 0x25_ AGRI, 0x26_ MARINE.
			/// </summary>
			CSIDL_BRAND_SDDIR	= 0x201,
			CSIDL_BRAND_SDDIR_BIN	= 0x202,
			CSIDL_BRAND_SDDIR_CONF	= 0x203,
			CSIDL_BRAND_SDDIR_DATA	= 0x204,
			CSIDL_BRAND_SDDIR_LANG	= 0x205,
			CSIDL_BRAND_SDDIR_COMMON	= 0x211,
			CSIDL_BRAND_SDDIR_COMMON_BIN	= 0x212,
			CSIDL_BRAND_SDDIR_COMMON_CONF	= 0x213,
			CSIDL_BRAND_SDDIR_COMMON_DATA	= 0x214,
			CSIDL_BRAND_SDDIR_COMMON_LANG	= 0x215,
			CSIDL_BRAND_SDDIR_CAR	= 0x221,
			CSIDL_BRAND_SDDIR_CAR_BIN	= 0x222,
			CSIDL_BRAND_SDDIR_CAR_CONF	= 0x223,
			CSIDL_BRAND_SDDIR_CAR_DATA	= 0x224,
			CSIDL_BRAND_SDDIR_CAR_LANG	= 0x225,
			CSIDL_BRAND_SDDIR_TRUCK	= 0x231,
			CSIDL_BRAND_SDDIR_TRUCK_BIN	= 0x232,
			CSIDL_BRAND_SDDIR_TRUCK_CONF	= 0x233,
			CSIDL_BRAND_SDDIR_TRUCK_DATA	= 0x234,
			CSIDL_BRAND_SDDIR_TRUCK_LANG	= 0x235,
			CSIDL_BRAND_SDDIR_BIKE	= 0x241,
			CSIDL_BRAND_SDDIR_BIKE_BIN	= 0x242,
			CSIDL_BRAND_SDDIR_BIKE_CONF	= 0x243,
			CSIDL_BRAND_SDDIR_BIKE_DATA	= 0x244,
			CSIDL_BRAND_SDDIR_BIKE_LANG	= 0x245,
			CSIDL_BRAND_SDDIR_AGRI	= 0x251,
			CSIDL_BRAND_SDDIR_AGRI_BIN	= 0x252,
			CSIDL_BRAND_SDDIR_AGRI_CONF	= 0x253,
			CSIDL_BRAND_SDDIR_AGRI_DATA	= 0x254,
			CSIDL_BRAND_SDDIR_AGRI_LANG	= 0x255,
			/// <summary>
			/// The MARINE entries are listed out of numeric order. Enum values do not depend on
			/// position, so they remain 0x261 to 0x265.
			/// </summary>
			CSIDL_BRAND_SDDIR_MARINE_DATA = 0x264,
			CSIDL_BRAND_SDDIR_MARINE_LANG = 0x265,
			CSIDL_BRAND_SDDIR_MARINE = 0x261,
			CSIDL_BRAND_SDDIR_MARINE_CONF = 0x263,
			CSIDL_BRAND_SDDIR_MARINE_BIN = 0x262,


		};
		/// <summary>
		/// Result type of isMultipegaso2_gasCompliant; UNKNOWN is what that method returns when the
		/// native call fails.
		/// </summary>
		public enum GAS_COMPLIANT : byte
		{
			NOT_COMPATIBLE = 0x00,
			COMPATIBLE = 0x01,
			UNKNOWN = 0xff,
		};


		/// <summary>
		/// Creates the single BrandyMgr on the first call and returns that same object on later
		/// calls.
		/// </summary>
		public static BrandyMgr Instance()
		{
			if(m_instance == null)
			{
				m_instance = new BrandyMgr();
			}
			return m_instance;
		}
		private BrandyMgr()
		{
            // Runs only once, through Instance(), so every wrapper method writes to this one Log
            // object.
            l = new Log();
		}

		///<summary>Get language amd instrument name from localized inf file according to lang parameter.</summary>
		public string GetDevLangName(string instrument, string lang)
		{
			// Returns null when the native call reports failure; unlike most wrappers here, it
			// writes no log line.
			StringBuilder dest = new StringBuilder(2048);
			if(GetInstrumentLangName(instrument, lang, dest, dest.Capacity) != 0)
				return dest.ToString();
			return null;
		}

		public string GetRegistryKey()
		{
			StringBuilder dest = new StringBuilder(2048);
			// The argument list selects the two-argument extern overload, so this is not a
			// recursive call to this method. The same holds for the other same-named wrappers.
			if(GetRegistryKey(dest, dest.Capacity) != 0)
			{
				return dest.ToString();
			}
			else
			{
				l.WriteLine("GetRegistryKey() return FALSE");
				return null;
			}
		}

		public bool freeResources()
		{
			// Passes the native result through unchanged.
			return FreeResources();
		}
		/**
		 * Return true if this instrument work with GAS apparatus 2.0, false otherwise.
		 * @return true if this instrument work with GAS apparatus 2.0, false otherwise.
		 */
		public GAS_COMPLIANT isMultipegaso2_gasCompliant()
		{
			byte type = 0;
			if(IsMpGas2Compliant(ref type))
			{
				// The byte is cast only when the native call returns true. A byte other than 0x00,
				// 0x01 or 0xff still casts without error and yields an unnamed enum value.
				return (GAS_COMPLIANT)type;
			}
			return GAS_COMPLIANT.UNKNOWN;
		}
		public ACTIVETYPE GetActiveProductType()
		{
			byte type = 0;
			if(GetActiveProductType(ref type) != 0)
			{
				// A nonzero status means the byte holds a product type; for example, 0x07 casts to
				// BRAND_ACTIVETYPE_PREMIUM.
				return (ACTIVETYPE)type;
			}
			return ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
		}

        public System.Drawing.Color GetBackColor()
        {
            uint bk = 0;
            uint fg = 0;

            // GetClockColor fills the text color first and the background second, matching the
            // argument order fg, bk.
            if (GetClockColor(ref fg, ref bk)!=0)
            {
                // The uint is cast to int for FromWin32, which reads it as a COLORREF with red in
                // the low byte; for example, 0x0000FF gives red.
                return System.Drawing.ColorTranslator.FromWin32((int)bk);
            }
            else
            {
                l.WriteLine("GetClockColor(text,bk) return FALSE");
                // On failure the background falls back to white, which pairs with GetForeColor's
                // fallback of black.
                return System.Drawing.Color.White;
            }
        }

        public System.Drawing.Color GetForeColor()
        {
            uint bk = 0;
            uint fg = 0;

            // Repeats the same native call as GetBackColor but keeps only the text color.
            if (GetClockColor(ref fg, ref bk) != 0)
            {
                return System.Drawing.ColorTranslator.FromWin32((int)fg);
            }
            else
            {
                l.WriteLine("GetClockColor(text,bk) return FALSE");
                return System.Drawing.Color.Black;
            }
        }

        public string GetLogoPath()
        {
            StringBuilder dest = new StringBuilder(2048);
            // There are three outcomes: the path when the call succeeds and the file exists, ""
            // when the call succeeds but the file is missing, and null when the call fails. This
            // lets callers tell the two failure kinds apart.
            if (GetLogoEx(dest, dest.Capacity) != 0)
            {
                if (File.Exists(dest.ToString()))
                    return dest.ToString();
                else
                    return "";
            }
            else
            {
                l.WriteLine("GetLogoPath() return FALSE");
                return null;
            }
        }
        public string GetLang()
        {
            StringBuilder dest = new StringBuilder(2048);
            // If GetLang fails, GetFirstLang is tried with the same buffer. Only when both fail is
            // "" returned (not null) and a line logged.
            if (GetLang(dest, dest.Capacity) != 0)
            {
                return dest.ToString();
            }
            else if (GetFirstLang(dest, dest.Capacity) != 0)
            {
                return dest.ToString();
            }
            else
            {
                l.WriteLine("GetLang() return FALSE");
                return "";
            }
        }

        public string GetComponent()
        {
			byte id = 0;
			if(GetComponent(ref id) != 0)
			{
				// The raw byte is compared against each COMPONENT value; for example, 0x5 gives
				// "agri". A byte matching no member returns null without a log line, whereas a
				// failed native call returns null with one.
				switch(id)
				{
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_AGRI:
						return "agri";
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_BIKE:
						return "bike";
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_CAR:
						return "car";
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_COMMON:
						return "common";
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_MARINE:
						return "marine";
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_TRUCK:
						return "truck";
					case (int)BrandyMgr.COMPONENT.BRAND_COMPONENT_UNKNOWN:
						return "unknown";
					default:
						return null;
				}
			}
			l.WriteLine("GetComponent() return FALSE");
			return null;
        }
        
        public string GetComponentName()
        {
            StringBuilder dest = new StringBuilder(2048);
			if(GetComponentName(dest, dest.Capacity) != 0)
			{
				return dest.ToString();
			}
			else
			{
				l.WriteLine("GetComponentName() return FALSE");
				return null;
			}
        }

        //non avevo possibilita' di operare diversamente!
        public void SetPathFile(string Path)
        {
            // The native status byte is neither returned nor logged, so callers cannot tell
            // whether the path was accepted.
            SetPath(ref Path);
        }

        public string GetDescription()
        {
            StringBuilder dest = new StringBuilder(2048);
            if (GetDescription(dest, dest.Capacity) != 0)
            {
                return dest.ToString();
            }
            else
            {
                l.WriteLine("GetDescription() return FALSE");
                return null;
            }
        }

        public string GetBrandPath(CSIDL_BRAND path)
        {
            // Uses a 4096-character buffer, twice the size used for the other strings. The enum is
            // cast to int because the extern takes an int id.
            StringBuilder dest = new StringBuilder(4096);
            if(GetBrandPath((int)path, dest, dest.Capacity) != 0)
            {
                return dest.ToString();
            }
            else
            {
                l.WriteLine("GetBrandPath() return FALSE");
                return null;
            }
        }

		public bool IsSplitted()
		{
			byte splitinstallation = 0;
			bool bret = IsSplitInstallation(ref splitinstallation);
			// Returns true only when the native call leaves the byte equal to 1; any other value,
			// including the initial 0, gives false.
			return 1 == splitinstallation;
		}

	}
}
