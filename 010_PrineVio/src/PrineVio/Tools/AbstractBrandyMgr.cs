using System;
using System.Drawing;

namespace PrineVio.Tools
{
    /// <summary>
    /// Common surface of the brand library wrappers (BrandyMgr on brandyexu-18.0.dll, BrandyMgr_blu
    /// on brandyexbu-18.0.dll, Brandy_NotImplemented). Brandy.Instance() hands out the one in use.
    /// </summary>
    public abstract class AbstractBrandyMgr
    {
        /// <summary>
        /// Folder and file ids of the native brand library, passed to it by their integer value.
        /// </summary>
        public enum CSIDL_BRAND : int
        {
            /*installation dir of brand where service and agri package need are or are
            they       
            *MULTIPEGASO-2 common can run (only update-distribution unpacked)          
            */
            CSIDL_BRAND_INSTALLDIR_ROOT = 0x000,
            CSIDL_BRAND_INSTALLDIR = 0x001,
            CSIDL_BRAND_INSTALLDIR_BIN = 0x002,
            CSIDL_BRAND_INSTALLDIR_CONF = 0x003,
            CSIDL_BRAND_INSTALLDIR_DATA = 0x004,
            CSIDL_BRAND_INSTALLDIR_LANG = 0x005,
            CSIDL_BRAND_INSTALLDIR_SKININI = 0x006,
            CSIDL_BRAND_INSTALLDIR_SKINIMAGES = 0x007,
            CSIDL_BRAND_INSTALLDIR_COMMON = 0x011,
            CSIDL_BRAND_INSTALLDIR_COMMON_BIN = 0x012,
            CSIDL_BRAND_INSTALLDIR_COMMON_CONF = 0x013,
            CSIDL_BRAND_INSTALLDIR_COMMON_DATA = 0x014,
            CSIDL_BRAND_INSTALLDIR_COMMON_LANG = 0x015,
            CSIDL_BRAND_INSTALLDIR_COMMON_SKININI = 0x016,
            CSIDL_BRAND_INSTALLDIR_COMMON_SKINIMAGES = 0x017,
            CSIDL_BRAND_INSTALLDIR_COMMON_SKINXML = 0x018,
            /*MULTIPEGASO-2 common runtimedir (store files for Agri,Service,Car, runtimeupdate) */
            CSIDL_BRAND_COMMONDATADIR = 0x101,
            CSIDL_BRAND_COMMONDATADIR_BIN = 0x102,
            CSIDL_BRAND_COMMONDATADIR_CONF = 0x103,
            CSIDL_BRAND_COMMONDATADIR_DATA = 0x104,
            CSIDL_BRAND_COMMONDATADIR_LOG = 0x105,
            CSIDL_BRAND_COMMONDATADIR_TEMP = 0x106,
            CSIDL_BRAND_COMMONDATADIR_LANG = 0x107,
            CSIDL_BRAND_COMMONDATADIR_COMMONCONFIGXML = 0x108,
            CSIDL_BRAND_COMMONDATADIR_CONFWIZARDXML = 0x109,
            CSIDL_BRAND_COMMONDATADIR_DATAXML = 0x10A,
            CSIDL_BRAND_COMMONDATADIR_REGXML = 0x10B,
            CSIDL_BRAND_COMMONDATADIR_COMMON = 0x111,
            CSIDL_BRAND_COMMONDATADIR_COMMON_BIN = 0x112,
            CSIDL_BRAND_COMMONDATADIR_COMMON_CONF = 0x113,
            CSIDL_BRAND_COMMONDATADIR_COMMON_DATA = 0x114,
            CSIDL_BRAND_COMMONDATADIR_COMMON_LOG = 0x115,
            CSIDL_BRAND_COMMONDATADIR_COMMON_TEMP = 0x116,
            CSIDL_BRAND_COMMONDATADIR_COMMON_LANG = 0x117,
            CSIDL_BRAND_COMMONDATADIR_COMMON_COMMONCONFIGXML = 0x118,
            CSIDL_BRAND_COMMONDATADIR_COMMON_CONFWIZARDXML = 0x119,
            CSIDL_BRAND_COMMONDATADIR_COMMON_DATAXML = 0x11A,
            CSIDL_BRAND_COMMONDATADIR_COMMON_REGXML = 0x11B,
            /*SD files */
            /*from INSTALLDIR for product including SD MPSAMP-2*/
            CSIDL_BRAND_SDDIR_ROOT = 0x200,
            CSIDL_BRAND_SDDIR = 0x201,
            CSIDL_BRAND_SDDIR_BIN = 0x202,
            CSIDL_BRAND_SDDIR_CONF = 0x203,
            CSIDL_BRAND_SDDIR_DATA = 0x204,
            CSIDL_BRAND_SDDIR_LANG = 0x205,
            CSIDL_BRAND_SDDIR_COMMON = 0x211,
            CSIDL_BRAND_SDDIR_COMMON_BIN = 0x212,
            CSIDL_BRAND_SDDIR_COMMON_CONF = 0x213,
            CSIDL_BRAND_SDDIR_COMMON_DATA = 0x214,
            CSIDL_BRAND_SDDIR_COMMON_LANG = 0x215,
            CSIDL_BRAND_SDDIR_CAR = 0x221,
            CSIDL_BRAND_SDDIR_CAR_BIN = 0x222,
            CSIDL_BRAND_SDDIR_CAR_CONF = 0x223,
            CSIDL_BRAND_SDDIR_CAR_DATA = 0x224,
            CSIDL_BRAND_SDDIR_CAR_LANG = 0x225,
            CSIDL_BRAND_SDDIR_TRUCK = 0x231,
            CSIDL_BRAND_SDDIR_TRUCK_BIN = 0x232,
            CSIDL_BRAND_SDDIR_TRUCK_CONF = 0x233,
            CSIDL_BRAND_SDDIR_TRUCK_DATA = 0x234,
            CSIDL_BRAND_SDDIR_TRUCK_LANG = 0x235,
            CSIDL_BRAND_SDDIR_BIKE = 0x241,
            CSIDL_BRAND_SDDIR_BIKE_BIN = 0x242,
            CSIDL_BRAND_SDDIR_BIKE_CONF = 0x243,
            CSIDL_BRAND_SDDIR_BIKE_DATA = 0x244,
            CSIDL_BRAND_SDDIR_BIKE_LANG = 0x245,
            CSIDL_BRAND_SDDIR_AGRI = 0x251,
            CSIDL_BRAND_SDDIR_AGRI_BIN = 0x252,
            CSIDL_BRAND_SDDIR_AGRI_CONF = 0x253,
            CSIDL_BRAND_SDDIR_AGRI_DATA = 0x254,
            CSIDL_BRAND_SDDIR_AGRI_LANG = 0x255,
            CSIDL_BRAND_SDDIR_MARINE_DATA = 0x264,
            CSIDL_BRAND_SDDIR_MARINE_LANG = 0x265,
            CSIDL_BRAND_SDDIR_MARINE = 0x261,
            CSIDL_BRAND_SDDIR_MARINE_CONF = 0x263,
            CSIDL_BRAND_SDDIR_MARINE_BIN = 0x262,


        }

        public abstract string GetDevLangName(string instrument, string lang);
        public abstract string GetRegistryKey();
        public abstract bool freeResources();
        public abstract Color GetBackColor();
        public abstract Color GetForeColor();
        public abstract Image GetLogo();
        public abstract string GetLogoPath();
        public abstract string GetLang();
        public abstract string GetDescription();
        public abstract int GetID();
        public abstract VEHICLE_FLEET_TYPE GetVehicleFleetType();
        public abstract string GetBrandPath(CSIDL_BRAND id);
        public abstract INSTALLTYPE GetInstallProductType();
        public abstract ACTIVETYPE GetActiveProductType();
        public abstract COMPONENT GetComponent();
        public abstract PLATFORM GetPlatform();
        public abstract GAS_COMPLIANT IsMpGasCompliant();
        public abstract GAS_COMPLIANT IsMp2GasCompliant();
    }

    /// <summary>
    /// The brand library the wizard talks to: the blu one when the wizard runs with -blu, else the
    /// standard one. Chosen on the first call, so WizardForm.blu must be set before.
    /// </summary>
    public static class Brandy
    {
        private static AbstractBrandyMgr m_instance = null;

        public static AbstractBrandyMgr Instance()
        {
            if (m_instance == null)
            {
                if (WizardForm.blu)
                    m_instance = new BrandyMgr_blu();
                else
                    m_instance = new BrandyMgr();
            }
            return m_instance;
        }
    }
}
