/*
 * Collects the shared declarations the wizard form and its helpers rely on: static flags and Win32
 * constants on the partial WizardForm, small data holders for a device connection and a country
 * locale, and a forward/back cursor over an array of productImg entries. The PrineVio.Tools enums
 * describe brand configuration values, most of them byte-sized with a sentinel for unknown, plus
 * integer indices into a colour table. NativeMethods exposes the kernel32 calls needed to load a
 * native library at run time, look up an export by name and release it again.
 */
using System;
using System.Windows.Forms;
using PrineVio.Tools;
using System.Runtime.InteropServices;
using System.Management;

namespace PrineVio
{
    public partial class WizardForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// All of these flags start false and, being static, are shared by every WizardForm
        /// instance, so setting one from any form is seen by all of them.
        /// </summary>
        private static bool quickAutodiagnosi = false;
        private static bool quickGas = false;
        private static bool quickMisure = false;
        private static bool quickOscillo = false;
        private static bool quickSignal = false;
        private static bool quickRicarica = false;
        private static bool quickTnet = false;
        private static bool quickRc3 = false;
        private static bool quickTpms = false;
        public static bool blu = false;
        /// <summary>
        /// Culture name for Serbian written in Latin script.
        /// </summary>
        private static string SERBO_LATINO = "sr-Latn";
        public static bool modedebug = false;
        public static string MULTIPEGASO = "instrument_037";
        public static bool enableHwButtonMessage = true;
        /// <summary>
        /// Locale information types in the form the Win32 GetLocaleInfo family expects: the country
        /// name in English and the localized country name.
        /// </summary>
        private static uint LOCALE_SENGCOUNTRY = 0x00001002;
        private static uint LOCALE_SCOUNTRY = 0x00000006;
        /// <summary>
        /// Can be OR'ed onto either type above to ask for the system default rather than the user's
        /// customised value.
        /// </summary>
        private static uint LOCALE_NOUSEROVERRIDE = 0x80000000;
        /// <summary>
        /// Win32 error code reporting that a named object already exists.
        /// </summary>
        public static int ERROR_ALREADY_EXISTS = 183;

        /// <summary>
        /// Flags lets several members be OR'ed into one uint value for the Win32 SetWindowPos call,
        /// e.g. SWP_NOMOVE | SWP_NOSIZE = 0x0003 keeps both position and size.
        /// </summary>
        [Flags]
        public enum SetWindowPosFlags : uint
        {
            SWP_ASYNCWINDOWPOS = 0x4000,
            SWP_DEFERERASE = 0x2000,
            SWP_DRAWFRAME = 0x0020,
            /// <summary>
            /// Same bit as SWP_DRAWFRAME; Win32 defines both names for 0x0020.
            /// </summary>
            SWP_FRAMECHANGED = 0x0020,
            SWP_HIDEWINDOW = 0x0080,
            SWP_NOACTIVATE = 0x0010,
            SWP_NOCOPYBITS = 0x0100,
            SWP_NOMOVE = 0x0002,
            SWP_NOOWNERZORDER = 0x200,
            SWP_NOREDRAW = 0x0008,
            /// <summary>
            /// Same bit as SWP_NOOWNERZORDER, again two Win32 names for one value.
            /// </summary>
            SWP_NOREPOSITION = 0x0200,
            SWP_NOSENDCHANGING = 0x0400,
            SWP_NOSIZE = 0x0001,
            SWP_NOZORDER = 0x0004,
            SWP_SHOWWINDOW = 0x0040,
        }
        /// <summary>
        /// Special insert-after handles for SetWindowPos: -1 and -2 move a window into or out of
        /// the topmost band, 0 and 1 place it at the top or bottom of the z-order.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private static readonly IntPtr HWND_TOP = new IntPtr(0);
        private static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
        /// <summary>
        /// Non-client left-button-down message and the caption hit-test code; together they make
        /// Windows treat a click as a press on the title bar, so the window can be dragged.
        /// </summary>
        public static int WM_NCLBUTTONDOWN = 0xA1;
        public static int HT_CAPTION = 0x2;

        /// <summary>
        /// No member has value 0, so default(EnumConnection) is not a named member.
        /// </summary>
        public enum EnumConnection { SERIAL = 1, USB = 2 };

        /// <summary>
        /// Numbering jumps from 14 to 17, so values cannot be used as contiguous array indices.
        /// </summary>
        public enum logo
        {
            JALVEFEN = 1,
            JALDAVAN = 2,
            WELRAVIO = 3,
            EVSALIA = 4,
            SIEMENS = 5,
            BRADAREN = 6,
            SOLNENIX = 7,
            LANRERIX = 8,
            JALDAVANBYTEXA = 9,
            BRISATOR = 10,
            EVLELIX = 11,
            MILEZA = 12,
            EVROVO = 13,
            VALROTIX = 14,
            DRARITRA = 17
        }
    }

    /// <summary>
    /// Holds a name and a com string together as public fields, set once by the constructor.
    /// </summary>
    public class deviceConnection
    {
        public String i_name;
        public String i_com;
        public deviceConnection(String name, String com)
        {
            i_name = name;
            i_com = com;
        }
    }

    /// <summary>
    /// Pairs a display name with an integer locale; the fields are public, while NAME and LOCALE
    /// give read-only access to the same values.
    /// </summary>
    public class Country
    {
        public string m_name;
        public int m_locale;
        public Country(string name, int locale)
        {
            m_name = name;
            m_locale = locale;
        }
        public string NAME
        {
            get { return m_name; }
        }
        public int LOCALE
        {
            get { return m_locale; }
        }
    }

    /// <summary>
    /// Cursor over a productImg array that starts at index 0; nothing checks bounds, so callers
    /// must keep the index inside the array.
    /// </summary>
    public class IteraConfigurazione
    {
        private int numIterazione;
        private productImg[] iterList;

        public IteraConfigurazione(productImg[] list)
        {
            iterList = list;
            numIterazione = 0;
        }

        /// <summary>
        /// Moves one step forward. With a 3-element list, two calls make
        /// getCurrentItemConfiguration return the third item, and a third call makes it throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void setNumIter()
        {
            numIterazione++;
        }

        /// <summary>
        /// Moves one step back; called at index 0 it gives -1, and the next item lookup throws.
        /// </summary>
        public void setNumIterBack()
        {
            numIterazione--;
        }

        public int getCurrentIter()
        {
            return numIterazione;
        }

        /// <summary>
        /// Reads the array at the current index, so the array passed to the constructor must be
        /// non-null.
        /// </summary>
        public productImg getCurrentItemConfiguration()
        {
            return iterList[numIterazione];
        }
    }
}

namespace PrineVio.Tools
{
    public enum FLAG_IMAGE { D, A, AX };

    /// <summary>
    /// Byte-sized so each value fits one byte; 255 marks an unknown install type.
    /// </summary>
    public enum INSTALLTYPE : byte
    {
        BRAND_INSTALLTYPE_UNKNOWN = 255,
        BRAND_INSTALLTYPE_SERVICE = 3,
        BRAND_INSTALLTYPE_UNIQUE = 4,
    }

    public enum ACTIVETYPE : byte
    {
        BRAND_ACTIVETYPE_UNKNOWN = 255,
        BRAND_ACTIVETYPE_PLUS = 0,
        BRAND_ACTIVETYPE_LIGHT = 1,
        BRAND_ACTIVETYPE_MATRIX = 2,
        BRAND_ACTIVETYPE_SERVICE_TIRE = 3,
        BRAND_ACTIVETYPE_MATRIXPLUS = 4,
        BRAND_ACTIVETYPE_PLUSINFO = 5,
        BRAND_ACTIVETYPE_PLUSINFOMATRIX = 6,
        BRAND_ACTIVETYPE_PREMIUM = 7,
        BRAND_ACTIVETYPE_BASIC = 8,
        BRAND_ACTIVETYPE_SERVICE_FAST_FIT = 9,
        BRAND_ACTIVETYPE_SERVICE_FAST_PTI = 10
    }

    public enum VEHICLE_FLEET_TYPE : byte
    {
        /// <summary>
        /// Unknown is 31 here, not 255 as in the other brand enums.
        /// </summary>
        BRAND_VEHICLEFLEET_UNKNOWN = 31,
        BRAND_VEHICLEFLEET_EUROPE = 1,
        BRAND_VEHICLEFLEET_BRASIL = 2,
        BRAND_VEHICLEFLEET_SOUTHAMERICA = 3,
        BRAND_VEHICLEFLEET_NORTHAMERICA = 4,
        BRAND_VEHICLEFLEET_CALVINEX = 5
    }

    public enum COMPONENT : byte
    {
        BRAND_COMPONENT_UNKNOWN = 0,
        BRAND_COMPONENT_COMMON = 1,
        BRAND_COMPONENT_CAR = 2,
        BRAND_COMPONENT_TRUCK = 3,
        BRAND_COMPONENT_BIKE = 4,
        BRAND_COMPONENT_AGRI = 5,
        BRAND_COMPONENT_MARINE = 6
    }

    /// <summary>
    /// Values are not in declaration order: each number from 0 to 75 is used exactly once, so a new
    /// entry needs 76 rather than the next position in the list.
    /// </summary>
    public enum LIST_COLOR
    {
        HEADER_PNLDOCKPADDING_BKG = 0,
        HEADER_LBLBTITLE_FORE = 1,
        HEADER_LBLBTITLE_BKG = 2,
        HEADER_PNLIMG_BKG = 3,
        HEADER_BORDER_BKG = 70,
        INFOC_LBLTITLE_BKG = 4,
        INFOC_LBLTITLE_FORE = 5,
        INFOC_BKG = 6,
        WIZPAGE_BKG = 7,
        WIZ_BKG = 8,
        WIZ_PNLBUTTON_BKG = 9,
        WIZ_PNLBUTTON_BT_BKG = 10,
        WIZ_PNLBUTTON_BT_FORE = 11,
        WIZ_PNLBUTTON_BTCLICK_BKG = 12,
        WIZ_PNLBUTTON_BTCLICK_FORE = 13,
        WIZ_PNLBUTTON_BTDISABLED_BKG = 66,
        WIZ_PNLBUTTON_BTDISABLED_FORE = 67,
        WIZ_BORDER_BKG = 71,
        PRODIMG_RADIO_BKG = 14,
        PRODIMG_CHECKBOX_BKG = 15,
        PRODIMG_RADIO_FORE = 62,
        PRODIMG_CHECKBOX_FORE = 63,
        PRODIMG_LABEL_FORE = 64,
        PRODIMG_LABELCLICK_FORE = 65,
        WF_INFOC_BKG = 16,
        WF_LBLTITLE_BKG = 17,
        WF_LBLTITLE_FORE = 18,
        WF_LBLDESCRIPTION_BKG = 19,
        WF_LBLDESCRIPTION_FORE = 20,
        WF_LBLGENERIC_BKG = 21,
        WF_LBLGENERIC_FORE = 22,
        WF_BTQUIK_BKG = 23,
        WF_BTQUIK_FORE = 24,
        WF_BTQUIKCLICK_BKG = 25,
        WF_BTQUIKCLICK_FORE = 26,
        WF_PNLIMAGE_BKG = 27,
        WF_CKGENERIC_BKG = 28,
        WF_CKGENERIC_FORE = 29,
        WF_BTNLOGO_FORE = 30,
        WF_BTNLOGO_BKG = 31,
        WF_BTNLOGO_BORDER = 68,
        WF_BTNCOM_FORE = 32,
        WF_BTNCOM_BKG = 33,
        WF_BTNCOM_BORDER = 69,
        WF_TEXTBOX_FORE = 34,
        WF_TEXTBOX_BKG = 35,
        WF_COMBOBOX_FORE = 36,
        WF_COMBOBOX_BKG = 37,
        BTMANUAL_PNLHEADER_BKG = 38,
        BTMANUAL_LBLTITLE_FORE = 39,
        BTMANUAL_LBLTITLE_BKG = 40,
        BTMANUAL_PNLPADDING_BKG = 41,
        BTMANUAL_BUTTON_FORE = 42,
        BTMANUAL_BUTTON_BKG = 43,
        BTMANUAL_BUTTONCLICK_FORE = 44,
        BTMANUAL_BUTTONCLICK_BKG = 45,
        BTMANUAL_COMBOBOX_FORE = 46,
        BTMANUAL_COMBOBOX_BKG = 47,
        BTMANUAL_BKG = 48,
        BTMANUAL_LBLGENERIC_BKG = 49,
        BTMANUAL_LBLGENERIC_FORE = 50,
        BTNEXT_FORE = 51,
        BTNEXT_BKG = 52,
        BTNEXTCLICK_FORE = 53,
        BTNEXTCLICK_BKG = 54,
        MSGBOXEXT_BKG = 55,
        MSGBOXEXT_PNLTOP_FORE = 56,
        MSGBOXEXT_PNLTOP_BKG = 57,
        MSGBOXEXT_PNLBOTTOM_FORE = 58,
        MSGBOXEXT_PNLBOTTOM_BKG = 59,
        MSGBOXEXT_LBLGENERIC_BKG = 60,
        MSGBOXEXT_LBLGENERIC_FORE = 61,
        BTSHOWALL_BKG = 72,
        BTSHOWALL_FORE = 73,
        BTSHOWALLCLICK_BKG = 74,
        BTSHOWALLCLICK_FORE = 75
    }

    public enum PLATFORM : byte
    {
        BRAND_PLATFORM_UNKNOWN = 255,
        BRAND_PLATFORM_AXONE3 = 0,
        BRAND_PLATFORM_PEGASO_MOBILE = 1,
        BRAND_PLATFORM_PC = 2,
        BRAND_PLATFORM_PEGASO_EXPANDER = 3,
        BRAND_PLATFORM_MULTI_PEGASO = 4,
        BRAND_PLATFORM_AXONE4 = 5,
        BRAND_PLATFORM_MULTIPEGASO2 = 6,
    }

    enum ThemeStyle
    {
        IDC3,
        IDC4
    }

    /// <summary>
    /// Byte values: 0x00 and 0x01 for the two answers, 0xFF for unknown.
    /// </summary>
    public enum GAS_COMPLIANT : byte
    {
        NOT_COMPATIBLE = 0x00,
        COMPATIBLE = 0x01,
        UNKNOWN = 0xFF,
    }

    /// <summary>
    /// Run-time loading: LoadLibrary gives a module handle, GetProcAddress finds an export in it,
    /// and FreeLibrary releases the handle once the export is no longer needed.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// Returns IntPtr.Zero when the library cannot be loaded.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Returns IntPtr.Zero when the module has no export with that name; hModule must come from
        /// LoadLibrary.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        /// <summary>
        /// After this call, function pointers obtained from the module must not be called.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);
    }
}
