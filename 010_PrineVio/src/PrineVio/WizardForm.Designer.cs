using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using System.IO.Ports;
using System.Management;
using System.Threading;
using Microsoft.Win32;
using System.Reflection;

using PrineVio.Tools;
using Gui.Wizard;
using PrineVio.Configurations;

namespace PrineVio
{
	public partial class WizardForm : System.Windows.Forms.Form
	{
		public PrineVio.Tools.COMPONENT currentCategory = PrineVio.Tools.COMPONENT.BRAND_COMPONENT_UNKNOWN;
		public PrineVio.Tools.INSTALLTYPE installProductType = PrineVio.Tools.INSTALLTYPE.BRAND_INSTALLTYPE_UNKNOWN;
		public PrineVio.Tools.ACTIVETYPE activeProductType = PrineVio.Tools.ACTIVETYPE.BRAND_ACTIVETYPE_UNKNOWN;
		public PrineVio.Tools.PLATFORM currentPlatform = PrineVio.Tools.PLATFORM.BRAND_PLATFORM_UNKNOWN;
        public PrineVio.Tools.VEHICLE_FLEET_TYPE currentFleet = PrineVio.Tools.VEHICLE_FLEET_TYPE.BRAND_VEHICLEFLEET_UNKNOWN;
        
		public int currentLogo = -1;

        public bool IMPOSTAZIONE_MANUALE_COM_BT_ANNULLATA = false;

    private bool CANCELLA_CONFIGURAZIONI = false;

		private uint LOCALE_SISO3166CTRYNAME =0x5A;

		public bool retValueLastLaunchBtConfig = true;
		private IntPtr pWndBtConfig = IntPtr.Zero;

		public PrineVio.Configurations.IDprodotti idProdMgr = new PrineVio.Configurations.IDprodotti();

		private int configCorrente = 0;
		
		     
        private DeviceInfo dev = new DeviceInfo();

        public bool LangSelected = false;

        public bool QUICKMODE = false;
        public bool WIZARDMODE = true;
		
		private IntPtr keyboardHandle = IntPtr.Zero;
		
		private InsertOperatorForm fOperator = null;
		
		private bool isVisibleKeyboard = false;
		
		private string MSG_CSHARP_TO_C_ShowHideKeyboard = "1D75CE9C-04C8-454e-BB46-8F54DC06A5C0";
		
		private string MSG_CSHARP_TO_C_HardwareButtonAxone4 = "9EEC10E7-0165-4244-B4B2-11D4B0CE8CCE" + "__" + "CLOSE-EXE";
		private string MSG_CSHARP_TO_C_EnableDisableRotation = "1FEAAB20-7D80-4168-A6DE-83CBE4652B65" + "__" + "BLUETOOTH-ROTATION";

		private uint messageKeyboardAlredex = 0;
		
		private uint messageHwButton = 0;
		
		private uint messageRotationAxone4 = 0;

		public WizardForm()
		{
			bwWaiting   = new System.ComponentModel.BackgroundWorker();
            bwWaiting.WorkerSupportsCancellation = true;
            bwWaiting.DoWork += new System.ComponentModel.DoWorkEventHandler(bwWaiting_DoWork);
            bwWaiting.RunWorkerAsync();

            _resourcemgr = new System.Resources.ResourceManager("PrineVio.Wizard",Assembly.GetExecutingAssembly());

            releaseManager = new releaseXMLmanager(this);
            Log.writeLog("this.releaseManager = new releaseXMLmanager(this); OK");

			installProductType=Brandy.Instance().GetInstallProductType();
            Log.writeLog("Chiama Brandy.Instance().GetInstallProductType() returned -> " + installProductType);

			activeProductType=Brandy.Instance().GetActiveProductType();
            Log.writeLog("Chiama Brandy.Instance().GetActiveProductType() returned -> " + activeProductType);
			
			currentPlatform=Brandy.Instance().GetPlatform();
            Log.writeLog("Chiama Brandy.Instance().GetPlatform() returned -> " + currentPlatform);

			instrumentPlatform = getInstrumentPlatform();
            Log.writeLog("Chiama getInstrumentPlatform() returned -> " + instrumentPlatform);

            currentFleet = Brandy.Instance().GetVehicleFleetType();
            Log.writeLog("Chiama getInstrumentPlatform() returned -> " + instrumentPlatform);

            Log.writeLog("chiama loadXMLfiles()");
			loadXMLfiles();
			
            String fileLang = "en-GB";
            try
            {
                String s = Brandy.Instance().GetLang();
                Log.writeLog("chiama Brandy.Instance().GetLang() returned -> " + s);
                if (s != null && s != "")
                {
                    fileLang = s;
                }
                else
                {
                    fileLang = LoadLangFromXML();
                    Log.writeLog("chiama LoadLangFromXML() returned -> " + fileLang);
                    if (fileLang == "")
                    {
                        Application.Exit();
                    }
                }
                if (fileLang.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == (SERBO_LATINO.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture)))
                {
                    fileLang = "sr";
                }
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(fileLang);
                Log.writeLog("Set Thread.CurrentThread.CurrentUICulture -> " + fileLang);

            }
            catch (Exception s)
            {
                fileLang = LoadLangFromXML();
                Log.writeLog("Exception: chiama LoadLangFromXML() returned -> " + fileLang);
                if (fileLang == "")
                {
                    Application.Exit();
                }
                if (fileLang.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture) == (SERBO_LATINO.ToLower(System.Threading.Thread.CurrentThread.CurrentUICulture)))
                {
                    fileLang = "sr";
                }
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(fileLang);
                Log.writeLog("Exception: Set Thread.CurrentThread.CurrentUICulture -> " + fileLang);

            }

			Log.writeLog("Before InitializeComponent()");
			InitializeComponent();
			Log.writeLog("After InitializeComponent()");

			if(isVersionWithoutInstrument())
			{
				btn_attivaquickmenu.Visible = false;
			}

			if(!isEmbedded())
			{
				Log.writeLog("!embedded => No resize");
				this.Size = new System.Drawing.Size(this.wizard1.Size.Width + 6, this.wizard1.Size.Height + 6);
				this.ControlBox = false;
				this.wizard1.Location = new System.Drawing.Point(0,0);
				CenterToScreen();
				this.Refresh();
			}
			else if(isAxone4())
			{
				Log.writeLog("Embedded: Axone4 => resize");
				int screenHeight = Screen.PrimaryScreen.Bounds.Height;
				int screenWidth = Screen.PrimaryScreen.Bounds.Width;

				this.FormBorderStyle = FormBorderStyle.None;

				this.Size = new System.Drawing.Size(screenWidth, screenHeight);

				int xLoc = ((screenWidth - wizard1.Width) / 2);
				int yLoc = ((screenHeight - wizard1.Height) / 2);

				wizard1.Location = new System.Drawing.Point(xLoc, yLoc);
			}
			else
			{
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				Log.writeLog("Embedded: !Axone4 => NO resize");
			}

			this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor
							| ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText | ControlStyles.DoubleBuffer, true);					
 

            //gestione logo
            currentLogo = Brandy.Instance().GetID();
            Log.writeLog("Chiama Brandy.Instance().GetID(); returned -> " + currentLogo);

			currentCategory=Brandy.Instance().GetComponent();
            Log.writeLog("Chiama Brandy.Instance().GetComponent() returned -> " + currentCategory);

			if (blu)
			{
				cbxA.Enabled = false;
				cbxM.Enabled = true;
				cbxSignal.Enabled = true;
				cbxOscilloscopio.Enabled = true;
				cbxG.Enabled = false;
				cbxRC3.Enabled = false;
				cbxAvviamentoRicarica.Enabled = true;
				cbxT.Enabled = true;
				cbxTpms.Enabled = false;
			}
			else
			{
				Log.writeLog("Enable / Disable CK quick menu");
				
				cbxA.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "autodiagnosis");
				cbxM.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "measures");
				cbxSignal.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "signgen");
				cbxOscilloscopio.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "oscillo");
				cbxG.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "smokeAnalysis");
				cbxRC3.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "revcounter");
				cbxAvviamentoRicarica.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "battery");
				cbxT.Enabled = releaseManager.isSupportedFeature(instrumentPlatform, "tnet");
				cbxTpms.Enabled = releaseManager.isSupportedFeature(instrumentPlatform,"tpms");
				
				Log.writeLog("Fine Enable / Disable CK quick menu");
			}

			LangManager lw = new LangManager(this, _resourcemgr, fileLang);
			lw.loadRes();
            Log.writeLog("Chiama langMgr.loadRes()");
			
			LoadHeaderImg();
            Log.writeLog("Chiama LoadHeaderImg()");

			LoadImgControlButton();
            Log.writeLog("Chiama LoadImgControlButton()");

			LoadImgQuickMenu();
            Log.writeLog("Chiama LoadImgInfoContainer()");

			setGraphicWizardform();
            Log.writeLog("Chiama setGraphicWizardform()");

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void WizardForm_Load(object sender, System.EventArgs e)
		{
			Log.writeLog("WizardForm_Load");

			locationWizardForm = this.Location;
			sizeWizardForm = this.Size;
			locationWizard = this.wizard1.Location; 
			sizeWizard = this.wizard1.Size; 

			SystemEvents.DisplaySettingsChanged += new EventHandler(this.displaySettingsChanged);

			
			autodiaConf = new AutodiaConf(this);
			misureConf = new MisureConf(this);
			oscilloConf = new OscilloConf(this);
			ctgConf = new ContagiriConf(this);
			gasConf = new GasTestConf(this);
      tpmsConf = new TpmsConf(this);
 
			this.releaseManager.setPlatform(instrumentPlatform);
            Log.writeLog("this.releaseManager.setPlatform(this.platform);\t OK");

			wpAUTODIAGNOSIS_1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_AUTODIA");
            Log.writeLog("this.wpAUTODIAGNOSIS_1.FrendlyName\t OK");

			wpMISURE1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_MISURE");
            Log.writeLog("this.wpMISURE1.FrendlyName\t OK");

			wpOscillo1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_OSCILLO");
            Log.writeLog("this.wpOscillo1.FrendlyName\t OK");

			wpSignal1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_SIGNAL");
            Log.writeLog("this.wpSignal1.FrendlyName\t OK");

			wpGAS1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_GAS");
            Log.writeLog("this.wpGAS1.FrendlyName\t OK");

			wpBATT1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_BATT");
            Log.writeLog("this.wpBATT1.FrendlyName\t OK");

			wpTNET1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_TNET");
            Log.writeLog("this.wpTNET1.FrendlyName\t OK");

			wpRC3_1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_CONTAGIRI");
            Log.writeLog("this.wpRC3_1.FrendlyName\t OK");

			wpTpms1.FrendlyName = this._resourcemgr.GetString("wpInizio_Label_nome_TPMS");
            Log.writeLog("this.wpTpms1.FrendlyName\t OK");

			wpCuffie.FrendlyName = this._resourcemgr.GetString("wpCuffie_Label_nome");
            Log.writeLog("this.wpCuffie.FrendlyName\t OK");
                        
			
            userProducts = this.releaseManager.loadUserProducts(this.instrumentPlatform);
            Log.writeLog("this.userProducts = this.releaseManager.loadUserProducts(this.platform);\t OK");

			loadState_new();  //AGGIORNO CBX A,M,T,G
            Log.writeLog("loadState(); \t OK");
         
			selectItemQuickMenu();
            Log.writeLog("selectItemQuickMenu(); \t OK");

			bool retValue = this.releaseManager.loadUIconfiguration();
			if(!retValue)
			{
				this.disable_preview_logo();
			}

            //Close splashscreen of waiting
            this.bwWaiting.CancelAsync();

			if(isAxone3())
			{
				this.TopMost = false;
			}
		}

        private void bwWaiting_DoWork(object sender, DoWorkEventArgs e)
        {
            PrineVio.Controls.WaitForm wf = new PrineVio.Controls.WaitForm();
            wf.Show();
            while (!bwWaiting.CancellationPending)
            {
                // Spin until the form calls bwWaiting.CancelAsync()
                Application.DoEvents();
            }
            wf.Close();
            Application.DoEvents();
        }

		private void setGraphicWizardform()
		{
			try
			{
				//Pannelli
				infoContainerQuickMenu.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_INFOC_BKG);
				infoContainer3.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_INFOC_BKG);
				panelPreview.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_PNLIMAGE_BKG);

				//Titoli
				Color titleBkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLTITLE_BKG);
				Color titleForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLTITLE_FORE);
				setColorLabelTitle(titleForeColor, titleBkgColor);

				//Descrizioni
				Color descBkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLDESCRIPTION_BKG);
				Color descForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLDESCRIPTION_FORE);
				setColorLabelDescription(descForeColor, descBkgColor);

				//Label generiche
				Color lblGenericForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLGENERIC_FORE);
				Color lblGenericBkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_LBLGENERIC_BKG);
				setColorLabelGeneric(lblGenericForeColor, lblGenericBkgColor);

				//Checkbox
				Color ckForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_CKGENERIC_FORE);
				Color ckBkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_CKGENERIC_BKG);
				setColorCheckbox(ckForeColor, ckBkgColor);

				//Textbox
				Color tbForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_TEXTBOX_FORE);
				Color tbBkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_TEXTBOX_BKG);
				setColorTextbox(tbForeColor, tbBkgColor);

				//Combobox
				Color cbForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_COMBOBOX_FORE);
				Color cbBkgColor = Theme.Instance().GetColor(LIST_COLOR.WF_COMBOBOX_BKG);
				setColorCombobox(cbForeColor, cbBkgColor);

				//Button load quickmenu
				btn_cancellaConfigurazioni.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_BKG);
				btn_cancellaConfigurazioni.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);
				btn_attivaquickmenu.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_BKG);
				btn_attivaquickmenu.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);
				btn_configura.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_BKG);
				btn_configura.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIK_FORE);
				btn_cancellaConfigurazioni.FlatAppearance.MouseDownBackColor =  Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
				btn_cancellaConfigurazioni.FlatAppearance.MouseOverBackColor =  Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
				btn_attivaquickmenu.FlatAppearance.MouseDownBackColor =  Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
				btn_attivaquickmenu.FlatAppearance.MouseOverBackColor =  Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
				btn_configura.FlatAppearance.MouseDownBackColor =  Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);
				btn_configura.FlatAppearance.MouseOverBackColor =  Theme.Instance().GetColor(LIST_COLOR.WF_BTQUIKCLICK_BKG);


				//Button logo
				bt_sfoglia_logo.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
				bt_sfoglia_logo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_FORE);
				bt_sfoglia_logo.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BORDER);
				bt_preview.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
				bt_preview.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_FORE);
				bt_preview.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BORDER);
				bt_resetLogo.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
				bt_resetLogo.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_FORE);
				bt_resetLogo.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BORDER);

				//Button com
				buttonCercaCOM.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BKG);
				buttonCercaCOM.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_FORE);
				buttonCercaCOM.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BORDER);
				
				btAddOperatore.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
				btAddOperatore.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_FORE);
				btAddOperatore.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BORDER);
				
				bt_deleteOperatore.BackColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNLOGO_BKG);
				bt_deleteOperatore.ForeColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_FORE);
				bt_deleteOperatore.FlatAppearance.BorderColor = Theme.Instance().GetColor(LIST_COLOR.WF_BTNCOM_BORDER);
				
				if (currentLogo == (int)PRODUCTS.BRAND_PRODUCT_ID_AXONE3_PLUS_CERTIFICATE)
				{
					this.wpAUTODIAGNOSIS_1._categoryImage.Visible = false;
					this.wpAUTODIAGNOSIS_2._categoryImage.Visible = false;
					this.wpAUTODIAGNOSIS_3._categoryImage.Visible = false;
				}
			}
			catch(Exception ex)
			{
				MsgBoxExt.ShowMyMessagebox("Error in Set Graphic Wizardform: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void setColorCombobox(Color foreColor, Color bkgColor)
		{
			cbxStati.ForeColor = foreColor;
			cbxOperatore.ForeColor = foreColor;
			comboBoxCOM.ForeColor = foreColor;
			
			cbxStati.BackColor = bkgColor;
			cbxOperatore.BackColor = bkgColor;
			comboBoxCOM.BackColor = bkgColor;
		}

		private void setColorTextbox(Color foreColor, Color bkgColor)
		{
			textBox1.ForeColor = foreColor;
			textBox2.ForeColor = foreColor;
			textBox3.ForeColor = foreColor;
			textBox4.ForeColor = foreColor;
			textBox5.ForeColor = foreColor;
			textBox6.ForeColor = foreColor;
			textBox8.ForeColor = foreColor;
			textBox9.ForeColor = foreColor;
			textBox10.ForeColor = foreColor;
			textBox11.ForeColor = foreColor;

			textBox1.BackColor = bkgColor;
			textBox2.BackColor = bkgColor;
			textBox3.BackColor = bkgColor;
			textBox4.BackColor = bkgColor;
			textBox5.BackColor = bkgColor;
			textBox6.BackColor = bkgColor;
			textBox8.BackColor = bkgColor;
			textBox9.BackColor = bkgColor;
			textBox10.BackColor = bkgColor;
			textBox11.BackColor = bkgColor;
		}

		private void setColorCheckbox(Color foreColor, Color bkgColor)
		{
			cbxA.BackColor = bkgColor;
			cbxG.BackColor = bkgColor;
			cbxM.BackColor = bkgColor;
			cbxOscilloscopio.BackColor = bkgColor;
			cbxAvviamentoRicarica.BackColor = bkgColor;
			cbxT.BackColor = bkgColor;
			cbxRC3.BackColor = bkgColor;
			checkBox4.BackColor = bkgColor;
            cbxSignal.BackColor = bkgColor;
			cbxTpms.BackColor = bkgColor;

			cbxA.ForeColor = foreColor;
			cbxG.ForeColor = foreColor;
			cbxM.ForeColor = foreColor;
			cbxOscilloscopio.ForeColor = foreColor;
			cbxAvviamentoRicarica.ForeColor = foreColor;
			cbxT.ForeColor = foreColor;
			cbxRC3.ForeColor = foreColor;
			checkBox4.ForeColor = foreColor;
            cbxSignal.ForeColor = foreColor;
            cbxTpms.ForeColor = foreColor;
			
		}

		private void setColorLabelGeneric(Color foreColor, Color bkgColor)
		{
			tLabel_ragionesociale.ForeColor = foreColor;
			tLabel_indirizzo.ForeColor = foreColor;
			tLabel_Civico.ForeColor = foreColor;
			tLabel_cap.ForeColor = foreColor;
			tLabel_citta.ForeColor = foreColor;
			tLabel_provincia.ForeColor = foreColor;
			tLabel_stato.ForeColor = foreColor;
			tLabel_telefono.ForeColor = foreColor;
			tLabel_cellulare.ForeColor = foreColor;
			tLabel_fax.ForeColor = foreColor;
			tLabel_email.ForeColor = foreColor;
			tLabel_logo.ForeColor = foreColor;
            this.tLabel_wpstart1.ForeColor = foreColor;
            this.tLabel_wpstart2.ForeColor = foreColor;
            this.tLabel_wpstart3.ForeColor = foreColor;
            this.tLabel_wpstart4.ForeColor = foreColor;
			tLabel_operatore.ForeColor = foreColor;
			tLabel_ragionesociale.BackColor = bkgColor;
			tLabel_indirizzo.BackColor = bkgColor;
			tLabel_Civico.BackColor = bkgColor;
			tLabel_cap.BackColor = bkgColor;
			tLabel_citta.BackColor = bkgColor;
			tLabel_provincia.BackColor = bkgColor;
			tLabel_stato.BackColor = bkgColor;
			tLabel_telefono.BackColor = bkgColor;
			tLabel_cellulare.BackColor = bkgColor;
			tLabel_fax.BackColor = bkgColor;
			tLabel_email.BackColor = bkgColor;
			tLabel_logo.BackColor = bkgColor;
            this.tLabel_wpstart1.BackColor = bkgColor;
            this.tLabel_wpstart2.BackColor = bkgColor;
            this.tLabel_wpstart3.BackColor = bkgColor;
            this.tLabel_wpstart4.BackColor = bkgColor;
			tLabel_operatore.BackColor = bkgColor;

            this.tLabel_wpend1.ForeColor = foreColor;
            this.tLabel_wpend2.ForeColor = foreColor;
            this.tLabel_wpend3.ForeColor = foreColor;
            this.tLabel_wpend4.ForeColor = foreColor;
            this.tLabel_wpend1.BackColor = bkgColor;
            this.tLabel_wpend2.BackColor = bkgColor;
            this.tLabel_wpend3.BackColor = bkgColor;
            this.tLabel_wpend4.BackColor = bkgColor;
		}
	}
}
