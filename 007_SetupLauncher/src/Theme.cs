/*
 * Supplies the launcher's UI colors and skin image paths from files under the brand configuration
 * and skin-image folders. The first call to Instance() creates the one shared instance, which
 * loads setuplauncher_layout.xml and copies one color string per LIST_COLOR member into an array
 * indexed by the enum value. GetColor parses those strings into RGB colors on every call and falls
 * back to black with a message box on any error. GetPathImage builds PNG paths with size and flag
 * fallbacks, and GetSetting reads a separate settings XML fresh each time.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace SetupLauncher
{
    class Theme
    {
        /// <summary>
        /// Holds the one instance created by Instance(), and stays null until the first call.
        /// </summary>
        private static Theme m_instance = null;
        public XmlDocument setuplauncherLayoutXml;
        /// <summary>
        /// Raw color strings indexed by (int)LIST_COLOR. The array stays null if the layout XML
        /// failed to load, and entries after a missing XML node stay null.
        /// </summary>
        private string[] UI_colors;
        /// <summary>
        /// The array length. The enum runs from 1 to 33, so index 0 is never filled, and a new
        /// LIST_COLOR member needs this raised so its index stays in range.
        /// </summary>
        private const int UI_ITEM = 34;
        private string SETTING_NAME = "setuplauncherTheme.xml";
        /// <summary>
        /// Returned by Style, and nothing in this class assigns it after initialization.
        /// </summary>
        private ThemeStyle m_style = ThemeStyle.IDC4;


        /// <summary>
        /// Starts at 1 so that each member's value is its slot in UI_colors. init_UI_colors maps
        /// each member to one XPath in the layout XML.
        /// </summary>
        public enum LIST_COLOR
        {
            MSGBOXEXT_BKG = 1,
            MSGBOXEXT_PNLTOP_FORE,
            MSGBOXEXT_PNLTOP_BKG,
            MSGBOXEXT_PNLBOTTOM_FORE,
            MSGBOXEXT_PNLBOTTOM_BKG,
            MSGBOXEXT_LBLGENERIC_BKG,
            MSGBOXEXT_LBLGENERIC_FORE,
            BTNEXT_FORE,
            BTNEXT_BKG,
            BTNEXTCLICK_FORE,
            BTNEXTCLICK_BKG,
            PNLTOP_BKG,
            PNLTOP_LBLTITLE_BKG,
            PNLTOP_LBLTITLE_FORE,
            PNLTOP_PNLLOGO_BKG,
            PNLBOTTOM_BKG,
            PNLBOTTOM_BTN_BKG,
            PNLBOTTOM_BTN_FORE,
            PNLBOTTOM_BTNCLICK_BKG,
            PNLBOTTOM_BTNCLICK_FORE,
            PNLBOTTOM_BTNDISABLE_BKG,
            PNLBOTTOM_BTNDISABLE_FORE,
            LBLGENERIC_BKG,
            LBLGENERIC_FORE,
            PNLCONTROLS_BKG,
            BORDER_BKG,
            MAIN_FORM_BKG,
            ITEM_BKG,
            ITEM_LBL_BKG,
            ITEM_LBL_FORE,
            ITEM_BORDER_BKG,
            ITEM_LABEL_FORE_SELECTED,
            ITEM_LABEL_BKG_SELECTED,
        };

        /// <summary>
        /// Errors are shown in message boxes instead of being thrown, so construction always yields
        /// an instance. If the XML load fails, color loading is skipped, and every later GetColor
        /// call shows an error and returns black.
        /// </summary>
        private Theme()
        {
            try
            {
                loadSetuplauncherLayoutXml();
            }
            catch
            {
                MessageBox.Show("Unable to load setuplauncher_layout.xml");
                return;
            }
            try
            {
                init_UI_colors();
            }
            catch (Exception e)
            {
                MessageBox.Show("init_UI_colors FAIL: " + e.Message);
            }
        }

        private void loadSetuplauncherLayoutXml()
        {
            setuplauncherLayoutXml = new XmlDocument();
            // The layout file sits in the setuplauncher subfolder of the brand configuration
            // directory. Path.Combine throws if GetBrandPath returns null, and the constructor
            // catches that.
            string pathFile = Path.Combine(
                BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF),
                "setuplauncher\\setuplauncher_layout.xml");
            setuplauncherLayoutXml.Load(pathFile);
        }

        private void init_UI_colors()
        {
            // A fresh array is made on each call, so a failure partway through leaves the
            // remaining entries null instead of holding older values.
            UI_colors = new string[UI_ITEM];

            // If an XPath has no match, SelectSingleNode returns null and InnerText throws, which
            // stops the assignments at that point. The constructor catches the exception.
            XmlNode node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/forecolor");
            UI_colors[(int)LIST_COLOR.BTNEXT_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/bkgcolor");
            UI_colors[(int)LIST_COLOR.BTNEXT_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/forecolorclick");
            UI_colors[(int)LIST_COLOR.BTNEXTCLICK_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/btnext/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.BTNEXTCLICK_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/paneltop/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLTOP_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/paneltop/forecolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLTOP_FORE] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/panelbottom/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLBOTTOM_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/panelbottom/forecolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_PNLBOTTOM_FORE] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/lblgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_LBLGENERIC_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/msgboxext/lblgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.MSGBOXEXT_LBLGENERIC_FORE] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/bkgcolor");
            UI_colors[(int)LIST_COLOR.PNLTOP_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/labeltitle/bkgcolor");
            UI_colors[(int)LIST_COLOR.PNLTOP_LBLTITLE_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/labeltitle/forecolor");
            UI_colors[(int)LIST_COLOR.PNLTOP_LBLTITLE_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/paneltop/panellogo/bkgcolor");
            UI_colors[(int)LIST_COLOR.PNLTOP_PNLLOGO_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/bkgcolor");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/bkgcolor");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTN_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/forecolor");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTN_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/bkgcolorclick");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNCLICK_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/forecolorclick");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNCLICK_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/bkgcolordisabled");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNDISABLE_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelbottom/button/forecolordisabled");
            UI_colors[(int)LIST_COLOR.PNLBOTTOM_BTNDISABLE_FORE] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/labelgeneric/forecolor");
            UI_colors[(int)LIST_COLOR.LBLGENERIC_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/labelgeneric/bkgcolor");
            UI_colors[(int)LIST_COLOR.LBLGENERIC_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/panelcontrols/bkgcolor");
            UI_colors[(int)LIST_COLOR.PNLCONTROLS_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/border/bkgcolor");
            UI_colors[(int)LIST_COLOR.BORDER_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/mainform/bkgcolor");
            UI_colors[(int)LIST_COLOR.MAIN_FORM_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/bkgcolor");
            UI_colors[(int)LIST_COLOR.ITEM_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/bkgcolor");
            UI_colors[(int)LIST_COLOR.ITEM_LBL_BKG] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/forecolor");
            UI_colors[(int)LIST_COLOR.ITEM_LBL_FORE] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/border/bkgcolor");
            UI_colors[(int)LIST_COLOR.ITEM_BORDER_BKG] = node.InnerText;

            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/forecolorselected");
            UI_colors[(int)LIST_COLOR.ITEM_LABEL_FORE_SELECTED] = node.InnerText;
            node = setuplauncherLayoutXml.SelectSingleNode("/root/form/setupitem/labelname/bkgcolorselected");
            UI_colors[(int)LIST_COLOR.ITEM_LABEL_BKG_SELECTED] = node.InnerText;
        }

        /// <summary>
        /// Parses the stored string as red, green and blue separated by ';' or ','. For example,
        /// "255;128,0" gives (255, 128, 0), and any parts after the third are ignored.
        /// </summary>
        public Color GetColor(LIST_COLOR item)
        {
            try
            {
                char[] split = { ';', ',' };
                string[] split_color = UI_colors[(int)item].Split(split);
                Color item_color = Color.FromArgb(int.Parse(split_color[0]), int.Parse(split_color[1]), int.Parse(split_color[2]));
                return item_color;
            }
            catch (Exception e)
            {
                // A null entry, fewer than three parts, non-numeric text or a component outside
                // 0-255 all end up here, so each failing call shows a message box and returns
                // black.
                MessageBox.Show("GetColor() FAIL: " + e.Message);
                Color item_color = Color.FromArgb(0, 0, 0);
                return item_color;
            }
        }

        /// <summary>
        /// Looks in a subfolder of the skin-images directory named after name and tries
        /// name_dim_flag.png, then name_dim.png, then name_32.png, returning the first that exists
        /// or an empty string. For name "Setup Tool" and dim 48, the folder is "Setup Tool" and the
        /// first candidate is "Setup_Tool_48_" followed by the flag's text and ".png".
        /// </summary>
        public string GetPathImage(string name, int dim, FLAG_IMAGE flag)
        {
            string path = BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_SKINIMAGES);
            string pngName;
            string temp = name.Replace(' ', '_');
            pngName = temp + "_" + dim + "_" + flag + ".png";
            // Underscores are turned back into spaces for the folder name, including any that were
            // already in name, so "a_b" is looked up in the folder "a b".
            path = Path.Combine(path, temp.Replace('_',' '));

            if (!File.Exists(Path.Combine(path, pngName)))
                pngName = temp + "_" + dim + ".png";
            // When dim is 32, this check repeats the previous one.
            if (!File.Exists(Path.Combine(path, pngName)))
                pngName = temp + "_32.png";
            if (!File.Exists(Path.Combine(path, pngName)))
                return string.Empty;
            return Path.Combine(path, pngName);
        }

        /// <summary>
        /// These overloads default the size to 32 and the flag to FLAG_IMAGE.A.
        /// </summary>
        public string GetPathImage(string name, int dim)
        {
            return GetPathImage(name, dim, FLAG_IMAGE.A);
        }

        public string GetPathImage(string name, FLAG_IMAGE flag)
        {
            return GetPathImage(name, 32, flag);
        }

        public string GetPathImage(string name)
        {
            return GetPathImage(name, 32, FLAG_IMAGE.A);
        }


        /// <summary>
        /// Reads setuplauncherTheme.xml from the same setuplauncher configuration folder on every
        /// call, with no caching, and throws FileNotFoundException with the full path when the file
        /// is absent. Unlike the layout XML, load errors here reach the caller.
        /// </summary>
        public XmlDocument GetSetting()
        {
            XmlDocument xmlSetting = new XmlDocument();
            FileInfo fileXml = new FileInfo(Path.Combine(
                BrandyMgr.Instance().GetBrandPath(BrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF),
                "setuplauncher\\" + SETTING_NAME));
            if (!fileXml.Exists)
            {
                throw new FileNotFoundException("File not found.", fileXml.FullName);
            }
            xmlSetting.Load(fileXml.FullName);
            return xmlSetting;
        }

        /// <summary>
        /// The first call runs the constructor, which may show message boxes, and later calls
        /// return the same object.
        /// </summary>
        public static Theme Instance()
        {
            if (m_instance == null)
            {
                m_instance = new Theme();
            }
            return m_instance;
        }

        public ThemeStyle Style
        {
            get
            {
                return m_style;
            }
        }
    }
}
