using System;
using System.Globalization;
using System.IO;
using BrandyManagerLite;

namespace pelvozo
{
    /// <summary>
    /// Process-wide brand data of CustomerManagement, read through BrandyManagerLite. The first use
    /// of Instance fills Variable, because the settings paths are read before Load is called.
    /// </summary>
    public sealed class GlobalBrandyLiteManager
    {
        private const string APPLICATION_NAME = "customermanagement";
        private const string LAYOUT_XML_BRAND_FILENAME = "customermanagement_layout_{0}.xml";
        private const string LAYOUT_XML_DEFAULT_FILENAME = "customermanagement_layout.xml";
        private const string LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME = "customermanagement_landscape_ltr.xml";
        private const string LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME = "customermanagement_landscape_rtl.xml";
        private const string LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME = "customermanagement_portrait_ltr.xml";
        private const string LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME = "customermanagement_portrait_rtl.xml";

        private static readonly object syncRoot = new object();
        private static volatile GlobalBrandyLiteManager instance;

        private IBrandyLiteMgr bMgr;

        private GlobalBrandyLiteManager()
        {
            Variable = new BrandyLiteVariable();
        }

        public static GlobalBrandyLiteManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            var manager = new GlobalBrandyLiteManager();
                            manager.Load();
                            instance = manager;
                        }
                    }
                }

                return instance;
            }
        }

        public BrandyLiteVariable Variable { get; private set; }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Fills Variable from the brand library, as checkhelp2 does for its own. Returns false,
        /// leaving the fields read so far, when the library fails.
        /// </summary>
        public bool Load()
        {
            lock (syncRoot)
            {
                try
                {
                    if (bMgr == null) bMgr = new BrandyLiteIDC4Mgr();

                    var variable = new BrandyLiteVariable();
                    Variable = variable;

                    variable.BRAND_ID = bMgr.Get_ID();
                    variable.BRAND_Component = bMgr.Get_Component();
                    variable.BRAND_Platform = bMgr.Get_Platform();
                    variable.BRAND_Logo_ID = ((int)variable.BRAND_ID).ToString(CultureInfo.InvariantCulture);

                    variable.BRAND_Application = bMgr.Get_Application();
                    variable.BRAND_BackColor = bMgr.Get_BackColor();
                    variable.BRAND_Component_Name = bMgr.Get_Component_Name();
                    variable.BRAND_ForeColor = bMgr.Get_ForeColor();
                    variable.BRAND_Is_Embedded_Platform = bMgr.Is_Embedded_Platform();
                    variable.BRAND_Is_MpGas_Compliant = bMgr.Is_MpGas_Compliant();
                    variable.BRAND_Is_MpGas2_Compliant = bMgr.Is_MpGas2_Compliant();
                    variable.BRAND_Lang = bMgr.Get_Lang();
                    variable.BRAND_Logo = bMgr.Get_Logo();
                    variable.BRAND_Logo_Path = bMgr.Get_Logo_Path();

                    // InstallDir Paths
                    var installDir = bMgr.Get_Current_InstallDir_Paths();
                    variable.BRAND_Current_InstallDir_Paths = installDir;
                    variable.BRAND_Current_InstallDir_Data_Application_Path = Path.Combine(installDir.Data, APPLICATION_NAME);
                    variable.BRAND_Current_InstallDir_Conf_Application_Path = Path.Combine(installDir.Conf, APPLICATION_NAME);
                    variable.BRAND_Current_InstallDir_Images_Path = Path.Combine(installDir.Data, "images");
                    variable.BRAND_Common_InstallDir_Paths = bMgr.Get_Common_InstallDir_Paths();
                    variable.BRAND_Car_InstallDir_Paths = bMgr.Get_Car_InstallDir_Paths();
                    variable.BRAND_Truck_InstallDir_Paths = bMgr.Get_Truck_InstallDir_Paths();
                    variable.BRAND_Bike_InstallDir_Paths = bMgr.Get_Bike_InstallDir_Paths();
                    variable.BRAND_Agri_InstallDir_Paths = bMgr.Get_Agri_InstallDir_Paths();
                    variable.BRAND_Marine_InstallDir_Paths = bMgr.Get_Marine_InstallDir_Paths();

                    // DataDir Paths
                    var dataDir = bMgr.Get_Current_DataDir_Paths();
                    variable.BRAND_Current_DataDir_Paths = dataDir;
                    variable.BRAND_Current_DataDir_Data_Application_Path = Path.Combine(dataDir.Data, APPLICATION_NAME);
                    variable.BRAND_Current_DataDir_Conf_Application_Path = Path.Combine(dataDir.Conf, APPLICATION_NAME);
                    variable.BRAND_Common_DataDir_Paths = bMgr.Get_Common_DataDir_Paths();
                    variable.BRAND_Car_DataDir_Paths = bMgr.Get_Car_DataDir_Paths();
                    variable.BRAND_Truck_DataDir_Paths = bMgr.Get_Truck_DataDir_Paths();
                    variable.BRAND_Bike_DataDir_Paths = bMgr.Get_Bike_DataDir_Paths();
                    variable.BRAND_Agri_DataDir_Paths = bMgr.Get_Agri_DataDir_Paths();
                    variable.BRAND_Marine_DataDir_Paths = bMgr.Get_Marine_DataDir_Paths();

                    // Layout frame names; a brand without its own layout uses the default one.
                    var confApplication = variable.BRAND_Current_InstallDir_Conf_Application_Path;
                    variable.BRAND_Layout_XML = Path.Combine(confApplication, string.Format(LAYOUT_XML_BRAND_FILENAME, variable.BRAND_Logo_ID));
                    variable.BRAND_Layout_LandPort_XML_Landscape_LTR = Path.Combine(confApplication, LAYOUT_LANDPORT_XML_LANDSCAPE_LTR_FILENAME);
                    variable.BRAND_Layout_LandPort_XML_Portrait_LTR = Path.Combine(confApplication, LAYOUT_LANDPORT_XML_PORTRAIT_LTR_FILENAME);
                    variable.BRAND_Layout_LandPort_XML_Landscape_RTL = Path.Combine(confApplication, LAYOUT_LANDPORT_XML_LANDSCAPE_RTL_FILENAME);
                    variable.BRAND_Layout_LandPort_XML_Portrait_RTL = Path.Combine(confApplication, LAYOUT_LANDPORT_XML_PORTRAIT_RTL_FILENAME);
                    if (!File.Exists(variable.BRAND_Layout_XML))
                    {
                        variable.BRAND_Layout_XML = Path.Combine(confApplication, LAYOUT_XML_DEFAULT_FILENAME);
                    }

                    IsLoaded = true;
                    return true;
                }
                catch (Exception)
                {
                    IsLoaded = false;
                    return false;
                }
            }
        }

        /// <summary>
        /// Frees the brand library's resources; a later Load opens it again.
        /// </summary>
        public void Release()
        {
            lock (syncRoot)
            {
                if (bMgr == null) return;
                bMgr.Free_Resources();
                bMgr = null;
                IsLoaded = false;
            }
        }
    }
}
