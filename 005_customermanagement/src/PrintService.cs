/*
 * Prints documents for the command-line mode chosen by t=5, and for callers that construct the
 * service with a non-default PrintType. The parameterless Run reads switches into the properties
 * and resolves and checks the source path. It can collect vehicle data and write it into the XML,
 * then runs GetPrintDoc (InstantPrint) and opens FormPrint on the same file. The Run overload
 * instead processes a saved Info or Check document and shows the result modally. Run needs
 * CheckArgs to have stored CmdLine first, and the properties it sets are later read by
 * GetPrintDoc, AddVehicleInfoNode and the form handlers; failures surface through
 * PrintServiceError.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using cmdatahandler;
using pelvozo;
using CommonConfigHandler;
using System.Xml;
using System.Xml.Xsl;
using mivarex;
using WindowMessagingHandler;
using System.Windows.Forms;

namespace customermanagement
{
	#region Using Directives

	#endregion

	/// <summary>
	/// Print service
	/// </summary>
	public sealed class PrintService : ServiceBase
	{
		#region Readonly & Static Fields

		/// <summary>
		/// Fixed at construction and decides which Run does any work: Default goes to the
		/// parameterless Run, every other value to the overload, and each Run returns at once on
		/// the other kind.
		/// </summary>
		public readonly PrintType Type;

		#endregion

		#region Fields

		/// <summary>
		/// Raised only through RaisePrintServiceError with a localized message, when the overload
		/// gets a missing file or a printer's Process returns false; with no subscriber the message
		/// goes nowhere.
		/// </summary>
		public event EventHandler<PrintErrorEventArgs> PrintServiceError;

		#endregion

		#region Constructor

		/// <summary>
		/// AppendDataFileName and DestFileName are not set here, so they stay null until a Run
		/// assigns them.
		/// </summary>
		public PrintService(PrintType type = PrintType.Default)
		{
			Type = type;

			AppendData = false;
			AppendStamp = false;
			IsRtlLang = false;
			SrcFileName = string.Empty;
			VehicleInfoRequired = false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Append vehicle data flag
		/// </summary>
		public bool AppendData { get; private set; }

		/// <summary>
		/// Append vehicle data file path
		/// </summary>
		public string AppendDataFileName { get; private set; }

		/// <summary>
		/// Append stamp and signature flag
		/// </summary>
		public bool AppendStamp { get; private set; }

		/// <summary>
		/// Reset to "" on each call of the Run overload and filled from the Info or Check printer;
		/// for PrintType.Report it stays "" and that empty name is what FormPrint receives.
		/// </summary>
		public string DestFileName { get; private set; }

		/// <summary>
		/// Get if the file is the configuration wizard document
		/// </summary>
		public bool IsConfigurationWizardDoc
		{
			get
			{
				// Recomputed on every read from the current SrcFileName and compares only the file
				// name, ignoring case, so any directory matches and the answer can change once Run
				// rewrites the path.
				return Path.GetFileName(SrcFileName).Equals("ConfigurationWizard.xml",
															StringComparison.InvariantCultureIgnoreCase);
			}
		}

		/// <summary>
		/// Language arabic flag
		/// </summary>
		public bool IsRtlLang { get; private set; }

		/// <summary>
		/// Service name
		/// </summary>
		public override string Name
		{
			get
			{
				return "Print";
			}
		}

		/// <summary>
		/// Source file path
		/// </summary>
		public string SrcFileName { get; private set; }

		/// <summary>
		/// Vehicle data required flag
		/// </summary>
		public bool VehicleInfoRequired { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Applies the XSLT at stylesheetUri to srcUri and returns the output path, or "" when
		/// either argument is empty, either file is missing, or anything in the transform throws.
		/// The output extension comes from the stylesheet's output method: a stylesheet named
		/// report.xsl with html output is written to Temp\report.html.
		/// </summary>
		public static string GetStyledPrintDoc(string srcUri, string stylesheetUri)
		{
			if (string.IsNullOrEmpty(stylesheetUri) || string.IsNullOrEmpty(srcUri))
			{
				return string.Empty;
			}
			if (!File.Exists(stylesheetUri) || !File.Exists(srcUri))
			{
				return string.Empty;
			}
			
			// The print strings are saved as an XML file so the stylesheet can read them through
			// the locale-url parameter; a random name such as "k3f9a2bq.x1z" loses its extension
			// and gets ".xml".
			var xml = GlobalResHandler.GetPrintStringsAsXml();
			var localeUrl = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
															Path.GetFileNameWithoutExtension(Path.GetRandomFileName()))) + ".xml";
			var localeDoc = new XmlDocument();
			localeDoc.LoadXml(xml);
			localeDoc.Save(localeUrl);

			// The CSS and both images are resolved against the install data directory using
			// relative paths read from settings.
			var cssUri = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue(@"PRINT_CSS_RELATIVEPATH")));
			var imgOkPath = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue(@"PRINT_OK_IMG_RELATIVEPATH")));
			var imgKoPath = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue(@"PRINT_KO_IMG_RELATIVEPATH")));
			
			var args = new XsltArgumentList();
			args.AddParam("locale-url", string.Empty, localeUrl);
			args.AddParam("stylesheet-url", string.Empty, cssUri);
			args.AddParam("ok-img-path", string.Empty, imgOkPath);
			args.AddParam("ko-img-path", string.Empty, imgKoPath);
			try
			{
				var xmlReader = XmlReader.Create(srcUri);
				// The first flag enables the XSLT document() function and the second disables
				// embedded script; with the XmlUrlResolver the stylesheet can read the files named
				// by its URL parameters.
				var settings = new XsltSettings(true, false);
				var transform = new XslCompiledTransform();
				transform.Load(stylesheetUri, settings, new XmlUrlResolver());
				// The name depends only on the stylesheet, so each run with the same stylesheet
				// overwrites the previous output.
				var file = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
															Path.GetFileNameWithoutExtension(stylesheetUri))) + "." +
							transform.OutputSettings.OutputMethod.ToString().ToLowerInvariant();
				var xmlWriter = XmlWriter.Create(file, transform.OutputSettings);
				// Both reader and writer are disposed before the path is returned, so the output
				// file is complete and closed when the caller opens it.
				using (xmlReader)
				{
					using (xmlWriter)
					{
						transform.Transform(xmlReader, args, xmlWriter);
					}
				}
				return file;
			}
			catch (Exception ex)
			{
				TraceLogger.Instance.Error(ex);
				return string.Empty;
			}
			finally
			{
				// Runs on success and on error alike; the transform has finished with the locale
				// file by this point.
				if (File.Exists(localeUrl))
				{
					File.Delete(localeUrl);
				}
			}
		}

		/// <summary>
		/// Preliminary checks
		/// </summary>
		/// <param name="cmdLine"></param>
		/// <returns></returns>
		public override bool CheckArgs(CommandLineParser cmdLine)
		{
			CmdLine = cmdLine;
			// Selects this service only when the t switch, trimmed, equals "5"; the parser is kept
			// for Run.
			return (CmdLine.ContainsKey("t") && CmdLine["t"].Trim() == "5");
		}

		/// <summary>
		/// Runs the service
		/// </summary>
		public override void Run()
		{
			// CmdLine is null unless CheckArgs ran first.
			if (CmdLine == null)
			{
				return;
			}
			if (Type != PrintType.Default)
			{
				return;
			}
			// Only the presence of these switches matters; any value they carry is ignored.
			AppendData = CmdLine.ContainsKey("data");
			AppendStamp = CmdLine.ContainsKey("timbro");
			if (CmdLine.ContainsKey("tLang"))
			{
				int num;
				// Any nonzero integer turns RTL on: "1" gives true, while "0" or "abc" give false.
				IsRtlLang = (Int32.TryParse(CmdLine["tLang"], out num) && Convert.ToBoolean(num));
			}

			if (CmdLine.ContainsKey("fs"))
			{
				SrcFileName = CmdLine["fs"];
			}

			if (CmdLine.ContainsKey("dataxml"))
			{
				// Strips leading and trailing newline characters, e.g. a trailing "\r\n" left on
				// the value.
				AppendDataFileName = CmdLine["dataxml"].Trim(Environment.NewLine.ToCharArray());
			}

			// A relative configuration-wizard name is replaced by the fixed wizard path, and any
			// other relative name is taken as relative to the temp directory.
			if (!Path.IsPathRooted(SrcFileName))
			{
				if (IsConfigurationWizardDoc)
				{
					SrcFileName = Path.GetFullPath(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.ConfWizardXml);
				}
				else
				{
					SrcFileName = Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp, SrcFileName));
				}
			}

			VehicleInfoRequired = CmdLine.ContainsKey("infoVeicolo");

			if (string.IsNullOrEmpty(SrcFileName))
			{
				using (var frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"),
														GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED"),
														MessageType.Critical))
				{
					frmMessage.StartPosition = FormStartPosition.CenterScreen;
					frmMessage.TopMost = true;
					frmMessage.ShowDialog();
				}
				return;
			}
			// A missing file gets one rescue: if its path contains the data root's folder name as
			// a segment, everything from that segment on is rebased under the current root's
			// parent. With root D:\App\Data and E:\Old\Data\Temp\a.xml, the first "\Data\"
			// (case-sensitive) gives Data\Temp\a.xml, and so D:\App\Data\Temp\a.xml.
			if (!File.Exists(SrcFileName))
			{
				var rootDir = new DirectoryInfo(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Root).Name;
				var index = SrcFileName.IndexOf(@"\" + rootDir + @"\");
				if (index < 0)
				{
					using (var frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"),
															GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS"),
															MessageType.Critical))
					{
						frmMessage.StartPosition = FormStartPosition.CenterScreen;
						frmMessage.TopMost = true;
						frmMessage.ShowDialog();
					}
					return;
				}
				else
				{
					var tmp = SrcFileName.Substring(index);
					SrcFileName =
						Path.Combine(new DirectoryInfo(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Root).Parent.FullName,
										tmp.TrimStart(new [] {'\\'}));
					if (!File.Exists(SrcFileName))
					{
						using (var frmMessage = new FormMessage(GlobalResHandler.GetString("IDS_ERROR"),
																GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS"),
																MessageType.Critical))
						{
							frmMessage.StartPosition = FormStartPosition.CenterScreen;
							frmMessage.TopMost = true;
							frmMessage.ShowDialog();
						}
						return;
					}
				}
			}

			if (VehicleInfoRequired)
			{
				// With no message loop yet, the vehicle dialog runs on its own loop first: a cancel
				// ends printing, OK adds the data given to the document, which the preview then
				// shows on a loop of its own.
				if (!Program.BackgroundModeActivated && Application.OpenForms.Count == 0)
				{
					var frmVehicleInfo = new FormVehicleInfo(AppendData);
					Application.Run(frmVehicleInfo);
					// Called once the dialog's loop has ended, before the result is checked, so it
					// runs for cancel as well as OK.
					Program.RunnerShutdown_Print();
					if (frmVehicleInfo.DialogResult != DialogResult.OK)
					{
						return;
					}

					AddVehicleInfoNode(frmVehicleInfo.VehicleInfo);
					// Cleared so GetPrintDoc does not also read vehicle data from the dataxml
					// file; the dialog's values are now in the document itself.
					AppendData = false;
					GetPrintDoc(SrcFileName);
					var frmPrint = new FormPrint(SrcFileName, IsConfigurationWizardDoc, "");
					// The preview can ask for the document to be regenerated; the handler re-runs
					// GetPrintDoc on the name it passes.
					frmPrint.RefreshDocRequired += FormPrint_RefreshDocRequired;
					Application.Run(frmPrint);
					return;
				}

				// In background mode or with forms already open, the dialog is shown modelessly
				// and the rest of the flow continues in frmVehicleInfo_FormClosed.
				Program.SafeRun(new Action(delegate
				{
					var frmVehicleInfo = new FormVehicleInfo(AppendData);
					frmVehicleInfo.FormClosed -= frmVehicleInfo_FormClosed;
					frmVehicleInfo.FormClosed += frmVehicleInfo_FormClosed;
					frmVehicleInfo.Show();
					frmVehicleInfo.BringToFront();

					Win32.SetForegroundWindow(frmVehicleInfo.Handle);
					Win32.SetForegroundWindowInternal(frmVehicleInfo.Handle);
				}));
			}
			else
			{
				// Without vehicle data the shutdown step comes before the document is processed.
				Program.RunnerShutdown_Print();

				GetPrintDoc(SrcFileName);
				// As with the vehicle dialog, the preview gets its own loop only when not in
				// background mode and no form is open; otherwise it is shown modelessly through
				// SafeRun.
				if (!Program.BackgroundModeActivated && Application.OpenForms.Count == 0)
				{
					var frmPrint = new FormPrint(SrcFileName,
													IsConfigurationWizardDoc,
													"");
					frmPrint.RefreshDocRequired += FormPrint_RefreshDocRequired;
					Application.Run(frmPrint);
				}
				else
				{
					Program.SafeRun(new Action(delegate
					{
						var frmPrint = new FormPrint(SrcFileName,
														IsConfigurationWizardDoc,
														"");
						frmPrint.RefreshDocRequired += FormPrint_RefreshDocRequired;
						frmPrint.Show();
						frmPrint.BringToFront();

						Win32.SetForegroundWindow(frmPrint.Handle);
						Win32.SetForegroundWindowInternal(frmPrint.Handle);
					}));
				}
			}
		}

		/// <summary>
		/// Builds workshop, technician, language and logo inputs, runs the printer for Type, and
		/// previews DestFileName modally; with hideForm_forced set, only the hourglass is stopped.
		/// </summary>
		public void Run(string srcFileName, VehicleInfo vehicleInfo, long operationID, long vehicleID, bool hideForm_forced)
		{
			if (Type == PrintType.Default)
			{
				return;
			}

			// Empty or null gives IDS_NO_FILE_SPECIFIED, and a path that does not exist gives
			// IDS_FILE_NOT_EXISTS.
			if (string.IsNullOrEmpty(srcFileName) || !File.Exists(srcFileName))
			{
				var errMsg = string.IsNullOrEmpty(srcFileName)
								 ? GlobalResHandler.GetString("IDS_NO_FILE_SPECIFIED")
								 : GlobalResHandler.GetString("IDS_FILE_NOT_EXISTS");
				RaisePrintServiceError(errMsg);
				return;
			}

			// Workshop info
			var commonConfig = CommonConfigHandler.CommonConfigHandler.GetCustomerInfo(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml);
			var workshopInfo = new WorkshopInfo
			{
				BusinessName = commonConfig.RagioneSociale,
				Address = commonConfig.Indirizzo,
				StreetNo = commonConfig.Civico,
				Zipcode = commonConfig.CAP,
				Town = commonConfig.Citta,
				District = commonConfig.Provincia,
				Country = commonConfig.Stato,
				PhoneNo = commonConfig.Telefono,
				Email = commonConfig.EMail
			};
			// Technician Info
			var technicianNameTmp = CommonConfigHandler.CommonConfigHandler.GetUserInfo(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml);
			var technicianInfo = new OperatorInfo {Name = technicianNameTmp};
			// Lang Info
			var langInfo = new LangInfo {Rtl = IsRtlLang ? @"RTL" : ""};
			// Logo build path
			var logoDefaultPath =
				Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue(@"DEFAULT_LOGO_FILENAME")));
			var logoFolder =
				Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data, GlobalStringSettingsHandler.GetValue(@"LOGO_FOLDER_PATH")));
			// Logo choice: no folder means the default logo. Otherwise the first top-level
			// "Bottom.*" file Directory.GetFiles returns is used (its order is not guaranteed, so
			// with Bottom.png and Bottom.jpg either may win), else LOGO_FILENAME in that folder,
			// else the default if that file is absent too.
			var logoUri = string.Empty;
			if (!Directory.Exists(logoFolder))
			{
				logoUri = logoDefaultPath;
			}
			else
			{
				var files = Directory.GetFiles(logoFolder, "Bottom.*", SearchOption.TopDirectoryOnly);
				var file = files.Length > 0 ? files[0] :
											Path.GetFullPath(Path.Combine(logoFolder, GlobalStringSettingsHandler.GetValue(@"LOGO_FILENAME")));
				logoUri = File.Exists(file) ? file : logoDefaultPath;
			}

			DestFileName = "";
			// Info and Check each raise the error event when Process fails and stop the hourglass
			// without a preview when ShowForm is false; Report does nothing, and any other value,
			// reachable here only through an unhandled enum, throws.
			switch (Type)
			{
				case PrintType.Info:
					var infoPrinter = new SavedTestPrint(srcFileName,
															workshopInfo,
															technicianInfo,
															langInfo,
															logoUri,
															vehicleInfo,
															operationID,
															vehicleID);
					if (!infoPrinter.Process())
					{
						RaisePrintServiceError(GlobalResHandler.GetString("IDS_DOC_PROCESSING_ERROR"));
						return;
					}
					if (!infoPrinter.ShowForm)
					{
						GlobalMessages.StopHourglass(IntPtr.Zero);
						return;
					}
					DestFileName = infoPrinter.DestFileName;
					break;

				case PrintType.Check:
					var checkPrinter = new SavedManuProgPrint(srcFileName,
																workshopInfo,
																technicianInfo,
																langInfo,
																logoUri,
																vehicleInfo,
																operationID);
					if (!checkPrinter.Process())
					{
						RaisePrintServiceError(GlobalResHandler.GetString("IDS_DOC_PROCESSING_ERROR"));
						return;
					}
					if (!checkPrinter.ShowForm)
					{
						GlobalMessages.StopHourglass(IntPtr.Zero);
						return;
					}
					DestFileName = checkPrinter.DestFileName;
					break;

				case PrintType.Report:
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}

			// The preview is modal; once it closes FormMain is shown and brought forward, so
			// FormMain.Instance must exist on this path.
			if (!hideForm_forced)
			{
				Program.RunnerShutdown_Print();

				using (var frmPrint = new FormPrint(DestFileName, false, ""))
				{
					frmPrint.RefreshDocRequired += FormPrint_RefreshDocRequired;
					frmPrint.ShowDialog();

					FormMain.Instance.Show();
					FormMain.Instance.BringToFront();

					// this works also in another monitor
					Win32.SetForegroundWindow(FormMain.Instance.Handle);
					Win32.SetForegroundWindowInternal(FormMain.Instance.Handle);
				}
			}
			else
			{
				GlobalMessages.StopHourglass(IntPtr.Zero);
			}
		}

		/// <summary>
		/// Works only on files whose extension is ".xml" in any case. An existing root/vehicles
		/// element has only the attributes it already carries overwritten, for each pair in the
		/// order written below, and nothing is added. Otherwise, under /Dataset/dataset, a root
		/// element is created if needed and a vehicles element with six attributes is appended.
		/// </summary>
		void AddVehicleInfoNode(vehicles vehicleInfo)
		{
			if (Path.GetExtension(SrcFileName).ToLowerInvariant() != ".xml")
			{
				return;
			}

			var document = new XmlDocument();
			// With no resolver, external resources such as DTDs are not fetched while loading.
			document.XmlResolver = null;
			document.Load(SrcFileName);

			#region Vehicle data specified using element attributes

			// The leading "//" finds a root element at any depth, not only at the top.
			var vehiclesNode = document.SelectSingleNode(@"//root/vehicles");
			if (vehiclesNode != null)
			{
				// append vehicle data as node attributes.
				// For some compatibility reasons, vehicle data
				// can be expressed in two forms: one form uses
				// italian words as attribute names, while the other
				// one uses english words; both names refer to the same
				// data item, so we need to know the node schema in order
				// to put data in the shape the print stylesheet expects

				#region Vehicle plate

				if (vehiclesNode.Attributes["targa"] != null)
				{
					vehiclesNode.Attributes["targa"].Value = vehicleInfo.targa;
				}

				#endregion

				#region Motor code

				if (vehiclesNode.Attributes["cod_motore"] != null)
				{
					vehiclesNode.Attributes["cod_motore"].Value = vehicleInfo.motorcode;
				}
				else
				{
					if (vehiclesNode.Attributes["motorcode"] != null)
					{
						vehiclesNode.Attributes["motorcode"].Value = vehicleInfo.motorcode;
					}
				}

				#endregion

				#region VIN

				if (vehiclesNode.Attributes["VIN"] != null)
				{
					vehiclesNode.Attributes["VIN"].Value = vehicleInfo.vin;
				}
				else
				{
					if (vehiclesNode.Attributes["telaio"] != null)
					{
						vehiclesNode.Attributes["telaio"].Value = vehicleInfo.vin;
					}
				}

				#endregion

				#region Kilometers

				if (vehiclesNode.Attributes["km"] != null)
				{
					vehiclesNode.Attributes["km"].Value = vehicleInfo.kilometri;
				}
				else
				{
					if (vehiclesNode.Attributes["kilometri"] != null)
					{
						vehiclesNode.Attributes["kilometri"].Value = vehicleInfo.kilometri;
					}
				}

				#endregion

				#region Brand

				if (vehiclesNode.Attributes["marca"] != null)
				{
					vehiclesNode.Attributes["marca"].Value = vehicleInfo.brand;
				}
				else
				{
					if (vehiclesNode.Attributes["brand"] != null)
					{
						vehiclesNode.Attributes["brand"].Value = vehicleInfo.brand;
					}
				}

				#endregion

				#region Model

				if (vehiclesNode.Attributes["modello"] != null)
				{
					vehiclesNode.Attributes["modello"].Value = vehicleInfo.model;
				}
				else
				{
					if (vehiclesNode.Attributes["model"] != null)
					{
						vehiclesNode.Attributes["model"].Value = vehicleInfo.model;
					}
				}

				#endregion

				// Saving and returning here keeps the element-building branch below from running
				// on the same document.
				document.Save(SrcFileName);
				return;
			}

			#endregion

			#region Vehicle data specified using element

			// Documents whose top element is not Dataset with a dataset child are left unchanged.
			var datasetsNode = document.SelectSingleNode(@"/Dataset/dataset");
			if (datasetsNode == null)
			{
				return;
			}

			// A newly created root is saved at once, and the file is saved again after vehicles is
			// added.
			var rootNode = document.SelectSingleNode(@"//root");
			if (rootNode == null)
			{
				rootNode = document.CreateNode(XmlNodeType.Element, "root", null);
				rootNode.InnerText = "";
				datasetsNode.AppendChild(rootNode);
				document.Save(SrcFileName);
			}

			var userInfoNode = document.SelectSingleNode(@"//root/vehicles");
			if (userInfoNode == null)
			{
				// Each item gets one name of the pairs handled above: targa, marca, modello,
				// cod_motore, VIN and km.
				var infoNode = document.CreateNode(XmlNodeType.Element, "vehicles", null);
				var attrTarga = document.CreateAttribute("targa", null);
				attrTarga.Value = vehicleInfo.targa;
				infoNode.Attributes.Append(attrTarga);

				var attrBrand = document.CreateAttribute("marca", null);
				attrBrand.Value = vehicleInfo.brand;
				infoNode.Attributes.Append(attrBrand);

				var attrModel = document.CreateAttribute("modello", null);
				attrModel.Value = vehicleInfo.model;
				infoNode.Attributes.Append(attrModel);

				var attrMotorcode = document.CreateAttribute("cod_motore", null);
				attrMotorcode.Value = vehicleInfo.motorcode;
				infoNode.Attributes.Append(attrMotorcode);

				var attrVin = document.CreateAttribute("VIN", null);
				attrVin.Value = vehicleInfo.vin;
				infoNode.Attributes.Append(attrVin);

				var attrKm = document.CreateAttribute("km", null);
				attrKm.Value = vehicleInfo.kilometri;
				infoNode.Attributes.Append(attrKm);

				rootNode.AppendChild(infoNode);
				document.Save(SrcFileName);
			}

			#endregion
		}
		
		void FormPrint_RefreshDocRequired(string fileName)
		{
			GetPrintDoc(fileName);
		}

		/// <summary>
		/// The modeless counterpart of the Application.Run branch in Run: shutdown step, stop on
		/// anything but OK, then write the vehicle node, clear AppendData, process and show the
		/// preview.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		void frmVehicleInfo_FormClosed(object sender, FormClosedEventArgs e)
		{
			var frmVehicleInfo = sender as FormVehicleInfo;
			if (frmVehicleInfo == null)
			{
				return;
			}

			Program.RunnerShutdown_Print();

			if (frmVehicleInfo.DialogResult != DialogResult.OK)
			{
				return;
			}

			AddVehicleInfoNode(frmVehicleInfo.VehicleInfo);
			AppendData = false;
			GetPrintDoc(SrcFileName);

			Program.SafeRun(new Action(delegate
			{
				var frmPrint = new FormPrint(SrcFileName,
												IsConfigurationWizardDoc,
												"");
				frmPrint.RefreshDocRequired += FormPrint_RefreshDocRequired;
				frmPrint.Show();
				frmPrint.BringToFront();

				Win32.SetForegroundWindow(frmPrint.Handle);
				Win32.SetForegroundWindowInternal(frmPrint.Handle);
			}));
		}
		
		/// <summary>
		/// Builds the same workshop, technician, language and logo inputs as the Run overload, adds
		/// vehicle data from the dataxml file when AppendData is set and an empty stamp object when
		/// AppendStamp is set, then runs InstantPrint. A missing file returns quietly without
		/// raising the error event.
		/// </summary>
		void GetPrintDoc(string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
			{
				return;
			}

			// Workshop info
			var commonConfig = CommonConfigHandler.CommonConfigHandler.GetCustomerInfo(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml);
			var workshopInfo = new WorkshopInfo
			{
				BusinessName = commonConfig.RagioneSociale,
				Address = commonConfig.Indirizzo,
				StreetNo = commonConfig.Civico,
				Zipcode = commonConfig.CAP,
				Town = commonConfig.Citta,
				District = commonConfig.Provincia,
				Country = commonConfig.Stato,
				PhoneNo = commonConfig.Telefono,
				Email = commonConfig.EMail
			};
			// Technician Info
			var technicianNameTmp = CommonConfigHandler.CommonConfigHandler.GetUserInfo(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.CommonConfigXml);
			var technicianInfo = new OperatorInfo { Name = technicianNameTmp };
			// Vehicle Info
			data vehicleInfo;
			if (AppendData)
			{
				// Fills vehicleInfo from the file named by the dataxml switch.
				dataxmlInfo.Retrieve(out vehicleInfo, AppendDataFileName);
			}
			else
			{
				vehicleInfo = null;
			}
			// Stamp and Signature Info
			StampAndSignatureInfo stampAndSignatureInfo = null;
			if (AppendStamp)
			{
				stampAndSignatureInfo = new StampAndSignatureInfo();
			}
			// Lang Info
			var langInfo = new LangInfo {Rtl = IsRtlLang ? @"RTL" : ""};
			// Logo build path
			var logoDefaultPath =
				Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path, GlobalStringSettingsHandler.GetValue(@"DEFAULT_LOGO_FILENAME")));
			var logoFolder =
				Path.GetFullPath(Path.Combine(GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data, GlobalStringSettingsHandler.GetValue(@"LOGO_FOLDER_PATH")));
			var logoUri = string.Empty;
			if (!Directory.Exists(logoFolder))
			{
				logoUri = logoDefaultPath;
			}
			else
			{
				var files = Directory.GetFiles(logoFolder, "Bottom.*", SearchOption.TopDirectoryOnly);
				var file = files.Length > 0 ? files[0] :
											Path.GetFullPath(Path.Combine(logoFolder, GlobalStringSettingsHandler.GetValue(@"LOGO_FILENAME")));
				logoUri = File.Exists(file) ? file : logoDefaultPath;
			}

			var printer = new InstantPrint(fileName,
											workshopInfo,
											technicianInfo,
											langInfo,
											logoUri,
											stampAndSignatureInfo,
											vehicleInfo
											);
			if (!printer.Process())
			{
				RaisePrintServiceError(GlobalResHandler.GetString("IDS_DOC_PROCESSING_ERROR"));
				return;
			}
		}
		void RaisePrintServiceError(string errorMessage)
		{
			// Copying the delegate first keeps an unsubscribe on another thread between the check
			// and the call from leaving a null to invoke.
			var handler = PrintServiceError;
			if (handler != null)
			{
				handler(this, new PrintErrorEventArgs(errorMessage));
			}
		}

		#endregion
	}

} // namespace customermanagement
