// Stand-in for the maker's BrandyManagerLite library: the managed brand data of 001, 002, 003 and
// 005, read from the native brand library stand-in (stubs/native/brandy.c), brandyexu-lite-17.0.dll
// for the IDC4 product and brandyexbu-18.0.dll for the MSS (-blu) product.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BrandyManagerLite
{
    /// <summary>
    /// Brand ids as the brand library numbers them. One brand is spelt four ways by the callers.
    /// </summary>
    public enum BRAND_IDs
    {
        BRAND_ID_230 = 230,
        ALFA_ROMEO = BRAND_ID_230,
        LanciFiat = BRAND_ID_230,
        BRAND_VW_PORSCHE = BRAND_ID_230
    }

    public enum BRAND_COMPONENTs : byte
    {
        BRAND_COMPONENT_UNKNOWN = 0,
        BRAND_COMPONENT_COMMON = 1,
        BRAND_COMPONENT_CAR = 2,
        BRAND_COMPONENT_TRUCK = 3,
        BRAND_COMPONENT_BIKE = 4,
        BRAND_COMPONENT_AGRI = 5,
        BRAND_COMPONENT_MARINE = 6
    }

    public enum BRAND_PLATFORMs : byte
    {
        BRAND_PLATFORM_UNKNOWN = 255,
        BRAND_PLATFORM_AXONE3 = 0,
        BRAND_PLATFORM_PEGASO_MOBILE = 1,
        BRAND_PLATFORM_PC = 2,
        BRAND_PLATFORM_PEGASO_EXPANDER = 3,
        BRAND_PLATFORM_MULTI_PEGASO = 4,
        BRAND_PLATFORM_AXONE4 = 5,
        BRAND_PLATFORM_MULTIPEGASO2 = 6
    }

    /// <summary>
    /// Folders of one component under the install root.
    /// </summary>
    public class BrandyLiteInstallDirPaths
    {
        public string Bin;
        public string Conf;
        public string Data;
        public string Lang;
    }

    /// <summary>
    /// Folders and files of one component under the writable data root.
    /// </summary>
    public class BrandyLiteDataDirPaths
    {
        public string Root;
        public string Conf;
        public string Data;
        public string Log;
        public string Temp;
        public string Lang;
        public string CommonConfigXml;
        public string ConfWizardXml;
        public string DataXml;
    }

    public class BrandyLiteVariable
    {
        public BRAND_IDs BRAND_ID;
        public BRAND_COMPONENTs BRAND_Component;
        public BRAND_PLATFORMs BRAND_Platform;
        public string BRAND_Logo_ID;
        public string BRAND_Application;
        public Color BRAND_BackColor;
        public Color BRAND_ForeColor;
        public string BRAND_Component_Name;
        public bool BRAND_Is_Embedded_Platform;
        public bool BRAND_Is_MpGas_Compliant;
        public bool BRAND_Is_MpGas2_Compliant;
        public string BRAND_Lang;
        public Image BRAND_Logo;
        public string BRAND_Logo_Path;

        public BrandyLiteInstallDirPaths BRAND_Current_InstallDir_Paths;
        public string BRAND_Current_InstallDir_Data_Application_Path;
        public string BRAND_Current_InstallDir_Conf_Application_Path;
        public string BRAND_Current_InstallDir_Images_Path;
        public BrandyLiteInstallDirPaths BRAND_Common_InstallDir_Paths;
        public BrandyLiteInstallDirPaths BRAND_Car_InstallDir_Paths;
        public BrandyLiteInstallDirPaths BRAND_Truck_InstallDir_Paths;
        public BrandyLiteInstallDirPaths BRAND_Bike_InstallDir_Paths;
        public BrandyLiteInstallDirPaths BRAND_Agri_InstallDir_Paths;
        public BrandyLiteInstallDirPaths BRAND_Marine_InstallDir_Paths;

        public BrandyLiteDataDirPaths BRAND_Current_DataDir_Paths;
        public string BRAND_Current_DataDir_Data_Application_Path;
        public string BRAND_Current_DataDir_Conf_Application_Path;
        public BrandyLiteDataDirPaths BRAND_Common_DataDir_Paths;
        public BrandyLiteDataDirPaths BRAND_Car_DataDir_Paths;
        public BrandyLiteDataDirPaths BRAND_Truck_DataDir_Paths;
        public BrandyLiteDataDirPaths BRAND_Bike_DataDir_Paths;
        public BrandyLiteDataDirPaths BRAND_Agri_DataDir_Paths;
        public BrandyLiteDataDirPaths BRAND_Marine_DataDir_Paths;

        public string BRAND_Layout_XML;
        public string BRAND_Layout_LandPort_XML_Landscape_LTR;
        public string BRAND_Layout_LandPort_XML_Landscape_RTL;
        public string BRAND_Layout_LandPort_XML_Portrait_LTR;
        public string BRAND_Layout_LandPort_XML_Portrait_RTL;
    }

    public interface IBrandyLiteMgr
    {
        BRAND_IDs Get_ID();
        BRAND_COMPONENTs Get_Component();
        BRAND_PLATFORMs Get_Platform();
        string Get_Application();
        Color Get_BackColor();
        Color Get_ForeColor();
        string Get_Component_Name();
        bool Is_Embedded_Platform();
        bool Is_MpGas_Compliant();
        bool Is_MpGas2_Compliant();
        string Get_Lang();
        Image Get_Logo();
        string Get_Logo_Path();
        BrandyLiteInstallDirPaths Get_Current_InstallDir_Paths();
        BrandyLiteInstallDirPaths Get_Common_InstallDir_Paths();
        BrandyLiteInstallDirPaths Get_Car_InstallDir_Paths();
        BrandyLiteInstallDirPaths Get_Truck_InstallDir_Paths();
        BrandyLiteInstallDirPaths Get_Bike_InstallDir_Paths();
        BrandyLiteInstallDirPaths Get_Agri_InstallDir_Paths();
        BrandyLiteInstallDirPaths Get_Marine_InstallDir_Paths();
        BrandyLiteDataDirPaths Get_Current_DataDir_Paths();
        BrandyLiteDataDirPaths Get_Common_DataDir_Paths();
        BrandyLiteDataDirPaths Get_Car_DataDir_Paths();
        BrandyLiteDataDirPaths Get_Truck_DataDir_Paths();
        BrandyLiteDataDirPaths Get_Bike_DataDir_Paths();
        BrandyLiteDataDirPaths Get_Agri_DataDir_Paths();
        BrandyLiteDataDirPaths Get_Marine_DataDir_Paths();
        void Free_Resources();
    }

    /// <summary>
    /// The brand data of the IDC4 product. A failed native call throws, as the callers expect.
    /// </summary>
    public class BrandyLiteIDC4Mgr : IBrandyLiteMgr
    {
        const string Lib = "brandyexu-lite-17.0.dll";

        [DllImport(Lib, EntryPoint = "GetID", CharSet = CharSet.Unicode)] static extern byte LiteGetID(ref byte id);
        [DllImport(Lib, EntryPoint = "GetComponent", CharSet = CharSet.Unicode)] static extern byte LiteGetComponent(ref byte component);
        [DllImport(Lib, EntryPoint = "GetPlatform", CharSet = CharSet.Unicode)] static extern byte LiteGetPlatform(ref byte platform);
        [DllImport(Lib, EntryPoint = "IsMpGasCompliant", CharSet = CharSet.Unicode)] static extern byte LiteIsMpGasCompliant(ref byte compliant);
        [DllImport(Lib, EntryPoint = "IsMp2GasCompliant", CharSet = CharSet.Unicode)] static extern byte LiteIsMp2GasCompliant(ref byte compliant);
        [DllImport(Lib, EntryPoint = "GetClockColor", CharSet = CharSet.Unicode)] static extern byte LiteGetClockColor(ref uint clrText, ref uint clrBk);
        [DllImport(Lib, EntryPoint = "GetDescription", CharSet = CharSet.Unicode)] static extern byte LiteGetDescription(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetComponentName", CharSet = CharSet.Unicode)] static extern byte LiteGetComponentName(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetLang", CharSet = CharSet.Unicode)] static extern byte LiteGetLang(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetLogo", CharSet = CharSet.Unicode)] static extern byte LiteGetLogo(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetBrandPath", CharSet = CharSet.Unicode)] static extern byte LiteGetBrandPath(int csidl, StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "FreeResources", CharSet = CharSet.Unicode)] static extern bool LiteFreeResources();

        protected virtual byte GetID(ref byte id) { return LiteGetID(ref id); }
        protected virtual byte GetComponent(ref byte component) { return LiteGetComponent(ref component); }
        protected virtual byte GetPlatform(ref byte platform) { return LiteGetPlatform(ref platform); }
        protected virtual byte IsMpGasCompliant(ref byte compliant) { return LiteIsMpGasCompliant(ref compliant); }
        protected virtual byte IsMp2GasCompliant(ref byte compliant) { return LiteIsMp2GasCompliant(ref compliant); }
        protected virtual byte GetClockColor(ref uint clrText, ref uint clrBk) { return LiteGetClockColor(ref clrText, ref clrBk); }
        protected virtual byte GetDescription(StringBuilder str, int len) { return LiteGetDescription(str, len); }
        protected virtual byte GetComponentName(StringBuilder str, int len) { return LiteGetComponentName(str, len); }
        protected virtual byte GetLang(StringBuilder str, int len) { return LiteGetLang(str, len); }
        protected virtual byte GetLogo(StringBuilder str, int len) { return LiteGetLogo(str, len); }
        protected virtual byte GetBrandPath(int csidl, StringBuilder str, int len) { return LiteGetBrandPath(csidl, str, len); }
        protected virtual bool FreeResources() { return LiteFreeResources(); }

        delegate byte ByteCall(ref byte value);
        delegate byte TextCall(StringBuilder str, int len);

        static byte Byte(ByteCall call, string name)
        {
            byte value = 0;
            if (call(ref value) == 0)
                throw new InvalidOperationException(name + "() return FALSE");
            return value;
        }

        static string Text(TextCall call, string name)
        {
            var str = new StringBuilder(2048);
            if (call(str, str.Capacity) == 0)
                throw new InvalidOperationException(name + "() return FALSE");
            return str.ToString();
        }

        string Path(int csidl)
        {
            var str = new StringBuilder(4096);
            if (GetBrandPath(csidl, str, str.Capacity) == 0)
                throw new InvalidOperationException("GetBrandPath(0x" + csidl.ToString("X3") + ") return FALSE");
            return str.ToString();
        }

        Color ClockColor(bool text)
        {
            uint clrText = 0, clrBk = 0;
            if (GetClockColor(ref clrText, ref clrBk) == 0)
                throw new InvalidOperationException("GetClockColor() return FALSE");
            return ColorTranslator.FromWin32((int)(text ? clrText : clrBk));
        }

        // Folder ids: 0x0G? under the install root, 0x1G? under the data root, G the component
        // (0 the current one, 1 common, 2 car ... 6 marine).
        BrandyLiteInstallDirPaths InstallDirPaths(int group)
        {
            int id = group << 4;
            return new BrandyLiteInstallDirPaths
            {
                Bin = Path(id | 0x2),
                Conf = Path(id | 0x3),
                Data = Path(id | 0x4),
                Lang = Path(id | 0x5)
            };
        }

        BrandyLiteDataDirPaths DataDirPaths(int group)
        {
            int id = 0x100 | group << 4;
            return new BrandyLiteDataDirPaths
            {
                Root = Path(id | 0x1),
                Conf = Path(id | 0x3),
                Data = Path(id | 0x4),
                Log = Path(id | 0x5),
                Temp = Path(id | 0x6),
                Lang = Path(id | 0x7),
                CommonConfigXml = Path(id | 0x8),
                ConfWizardXml = Path(id | 0x9),
                DataXml = Path(id | 0xA)
            };
        }

        public BRAND_IDs Get_ID() { return (BRAND_IDs)Byte(GetID, "GetID"); }
        public BRAND_COMPONENTs Get_Component() { return (BRAND_COMPONENTs)Byte(GetComponent, "GetComponent"); }
        public BRAND_PLATFORMs Get_Platform() { return (BRAND_PLATFORMs)Byte(GetPlatform, "GetPlatform"); }
        public bool Is_MpGas_Compliant() { return Byte(IsMpGasCompliant, "IsMpGasCompliant") == 1; }
        public bool Is_MpGas2_Compliant() { return Byte(IsMp2GasCompliant, "IsMp2GasCompliant") == 1; }
        public string Get_Application() { return Text(GetDescription, "GetDescription"); }
        public string Get_Component_Name() { return Text(GetComponentName, "GetComponentName"); }
        public string Get_Lang() { return Text(GetLang, "GetLang"); }
        public string Get_Logo_Path() { return Text(GetLogo, "GetLogo"); }
        public Color Get_BackColor() { return ClockColor(false); }
        public Color Get_ForeColor() { return ClockColor(true); }

        public bool Is_Embedded_Platform()
        {
            switch (Get_Platform())
            {
                case BRAND_PLATFORMs.BRAND_PLATFORM_AXONE3:
                case BRAND_PLATFORMs.BRAND_PLATFORM_PEGASO_MOBILE:
                case BRAND_PLATFORMs.BRAND_PLATFORM_MULTI_PEGASO:
                case BRAND_PLATFORMs.BRAND_PLATFORM_AXONE4:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The logo image, or null when the brand has no logo file.
        /// </summary>
        public Image Get_Logo()
        {
            string path = Get_Logo_Path();
            if (!File.Exists(path))
                return null;
            using (var image = Image.FromFile(path))
                return new Bitmap(image);
        }

        public BrandyLiteInstallDirPaths Get_Current_InstallDir_Paths() { return InstallDirPaths(0); }
        public BrandyLiteInstallDirPaths Get_Common_InstallDir_Paths() { return InstallDirPaths(1); }
        public BrandyLiteInstallDirPaths Get_Car_InstallDir_Paths() { return InstallDirPaths(2); }
        public BrandyLiteInstallDirPaths Get_Truck_InstallDir_Paths() { return InstallDirPaths(3); }
        public BrandyLiteInstallDirPaths Get_Bike_InstallDir_Paths() { return InstallDirPaths(4); }
        public BrandyLiteInstallDirPaths Get_Agri_InstallDir_Paths() { return InstallDirPaths(5); }
        public BrandyLiteInstallDirPaths Get_Marine_InstallDir_Paths() { return InstallDirPaths(6); }
        public BrandyLiteDataDirPaths Get_Current_DataDir_Paths() { return DataDirPaths(0); }
        public BrandyLiteDataDirPaths Get_Common_DataDir_Paths() { return DataDirPaths(1); }
        public BrandyLiteDataDirPaths Get_Car_DataDir_Paths() { return DataDirPaths(2); }
        public BrandyLiteDataDirPaths Get_Truck_DataDir_Paths() { return DataDirPaths(3); }
        public BrandyLiteDataDirPaths Get_Bike_DataDir_Paths() { return DataDirPaths(4); }
        public BrandyLiteDataDirPaths Get_Agri_DataDir_Paths() { return DataDirPaths(5); }
        public BrandyLiteDataDirPaths Get_Marine_DataDir_Paths() { return DataDirPaths(6); }

        public void Free_Resources() { FreeResources(); }
    }

    /// <summary>
    /// The brand data of the MSS product (-blu), from its own library.
    /// </summary>
    public class BrandyMSSMgr : BrandyLiteIDC4Mgr
    {
        const string Lib = "brandyexbu-18.0.dll";

        [DllImport(Lib, EntryPoint = "GetID", CharSet = CharSet.Unicode)] static extern byte BluGetID(ref byte id);
        [DllImport(Lib, EntryPoint = "GetComponent", CharSet = CharSet.Unicode)] static extern byte BluGetComponent(ref byte component);
        [DllImport(Lib, EntryPoint = "GetPlatform", CharSet = CharSet.Unicode)] static extern byte BluGetPlatform(ref byte platform);
        [DllImport(Lib, EntryPoint = "IsMpGasCompliant", CharSet = CharSet.Unicode)] static extern byte BluIsMpGasCompliant(ref byte compliant);
        [DllImport(Lib, EntryPoint = "IsMp2GasCompliant", CharSet = CharSet.Unicode)] static extern byte BluIsMp2GasCompliant(ref byte compliant);
        [DllImport(Lib, EntryPoint = "GetClockColor", CharSet = CharSet.Unicode)] static extern byte BluGetClockColor(ref uint clrText, ref uint clrBk);
        [DllImport(Lib, EntryPoint = "GetDescription", CharSet = CharSet.Unicode)] static extern byte BluGetDescription(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetComponentName", CharSet = CharSet.Unicode)] static extern byte BluGetComponentName(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetLang", CharSet = CharSet.Unicode)] static extern byte BluGetLang(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetLogo", CharSet = CharSet.Unicode)] static extern byte BluGetLogo(StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "GetBrandPath", CharSet = CharSet.Unicode)] static extern byte BluGetBrandPath(int csidl, StringBuilder str, int len);
        [DllImport(Lib, EntryPoint = "FreeResources", CharSet = CharSet.Unicode)] static extern bool BluFreeResources();

        protected override byte GetID(ref byte id) { return BluGetID(ref id); }
        protected override byte GetComponent(ref byte component) { return BluGetComponent(ref component); }
        protected override byte GetPlatform(ref byte platform) { return BluGetPlatform(ref platform); }
        protected override byte IsMpGasCompliant(ref byte compliant) { return BluIsMpGasCompliant(ref compliant); }
        protected override byte IsMp2GasCompliant(ref byte compliant) { return BluIsMp2GasCompliant(ref compliant); }
        protected override byte GetClockColor(ref uint clrText, ref uint clrBk) { return BluGetClockColor(ref clrText, ref clrBk); }
        protected override byte GetDescription(StringBuilder str, int len) { return BluGetDescription(str, len); }
        protected override byte GetComponentName(StringBuilder str, int len) { return BluGetComponentName(str, len); }
        protected override byte GetLang(StringBuilder str, int len) { return BluGetLang(str, len); }
        protected override byte GetLogo(StringBuilder str, int len) { return BluGetLogo(str, len); }
        protected override byte GetBrandPath(int csidl, StringBuilder str, int len) { return BluGetBrandPath(csidl, str, len); }
        protected override bool FreeResources() { return BluFreeResources(); }
    }
}
