using System;
using System.Xml;
using System.IO;
using System.Drawing;

namespace PrineVio.Tools
{
    /// <summary>
    /// Single shared holder of the wizard's layout colours and skin image paths. The colours come
    /// from wizard_layout.xml in the brand's install configuration folder
    /// (/root/colors/color[@name=LIST_COLOR name], "R;G;B"), the images from the skin folder.
    /// </summary>
    public class Theme
    {
        private static Theme m_instance = null;
        public XmlDocument wizardLayoutXml;
        private Color[] UI_colors;
        /// <summary>
        /// One more than the highest LIST_COLOR value.
        /// </summary>
        private const int UI_ITEM = 76;
        private string SETTING_NAME = "tswconfigurationwizard\\wizard_layout.xml";

        /// <summary>
        /// Brand ids that change the look of some controls.
        /// </summary>
        public enum LOGO
        {
            JALVEFEN_AXONE = 10
        }

        /// <summary>
        /// A layout file that fails to load leaves every colour black; construction never throws.
        /// </summary>
        private Theme()
        {
            UI_colors = new Color[UI_ITEM];
            try
            {
                wizardLayoutXml = new XmlDocument();
                wizardLayoutXml.Load(Path.Combine(Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_CONF), SETTING_NAME));
                init_UI_colors();
            }
            catch (Exception e)
            {
                Log.writeLog("Theme: unable to load " + SETTING_NAME + ": " + e.Message);
            }
        }

        private void init_UI_colors()
        {
            char[] split = { ';', ',' };
            foreach (LIST_COLOR item in Enum.GetValues(typeof(LIST_COLOR)))
            {
                XmlNode node = wizardLayoutXml.SelectSingleNode("/root/colors/color[@name='" + item + "']");
                if (node == null)
                {
                    Log.writeLog("Theme: colour " + item + " missing");
                    continue;
                }
                string[] rgb = node.InnerText.Split(split);
                UI_colors[(int)item] = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
            }
        }

        /// <summary>
        /// A colour missing from the layout file is black.
        /// </summary>
        public Color GetColor(LIST_COLOR item)
        {
            Color c = UI_colors[(int)item];
            return c.IsEmpty ? Color.Black : c;
        }

        /// <summary>
        /// Spaces in name become underscores in the file name. For "Misura continua", 32, A it tries
        /// Misura continua\Misura_continua_32_A.png, then Misura_continua_32.png, then
        /// Misura_continua_32.png, and returns an empty string if none exists.
        /// </summary>
        public string GetPathImage(string name, int dim, FLAG_IMAGE flag)
        {
            string path = Brandy.Instance().GetBrandPath(AbstractBrandyMgr.CSIDL_BRAND.CSIDL_BRAND_INSTALLDIR_SKINIMAGES);
            string temp = name.Replace(' ', '_');
            string pngName = temp + "_" + dim + "_" + flag + ".png";
            path = Path.Combine(path, temp.Replace('_', ' '));

            if (!File.Exists(Path.Combine(path, pngName)))
                pngName = temp + "_" + dim + ".png";
            if (!File.Exists(Path.Combine(path, pngName)))
                pngName = temp + "_32.png";
            if (!File.Exists(Path.Combine(path, pngName)))
                return string.Empty;
            return Path.Combine(path, pngName);
        }

        public string GetPathImage(string name, int dim)
        {
            return GetPathImage(name, dim, FLAG_IMAGE.A);
        }

        /// <summary>
        /// Created on the first call.
        /// </summary>
        public static Theme Instance()
        {
            if (m_instance == null)
            {
                m_instance = new Theme();
            }
            return m_instance;
        }
    }
}
