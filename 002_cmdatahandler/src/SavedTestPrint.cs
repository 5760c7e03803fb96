/*
 * Turns a saved test data file into a printable XML document, or, for recording-based test types,
 * hands a recording path to an external viewer. Process deserializes SrcFileName into a
 * TestDataFile and then takes one of two paths. On the viewer path it resolves the recording path
 * and starts the viewer. On the document path it maps each TblDatiInfo row to a TestValuesInfo
 * inside a SavedTestDataFile, with localized descriptions, normalized dates and dashes for missing
 * fields. BuildPrintableDoc writes that document, and SrcFileName is then pointed at the result so
 * the base class's Process runs on it.
 */
using System;
using System.Globalization;
using System.IO;
using pelvozo;

namespace cmdatahandler
{
    /// <summary>
    /// Represents a saved test print handler.
    /// </summary>
    public class SavedTestPrint : PrintBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SavedTestPrint"/> class.
        /// </summary>
        /// <param name="srcFileName">Name of the source file.</param>
        /// <param name="workshopInfo">The workshop info.</param>
        /// <param name="operatorInfo">The operator info.</param>
        /// <param name="langInfo">The lang info.</param>
        /// <param name="logoFileName">Name of the logo file.</param>
        /// <param name="vehicleInfo">The vehicle info.</param>
        /// <param name="operationID">The operation identifier.</param>
        /// <param name="vehicleID">The vehicle identifier.</param>
        public SavedTestPrint(
            string srcFileName,
            WorkshopInfo workshopInfo,
            OperatorInfo operatorInfo,
            LangInfo langInfo,
            string logoFileName,
            VehicleInfo vehicleInfo,
            long operationID,
            long vehicleID)
            : base(
                srcFileName,
                workshopInfo,
                operatorInfo,
                langInfo,
                logoFileName)
        {
            // The vehicle info becomes the Veicolo element of the generated document; it is stored
            // as given, so a null value means no Veicolo element is written.
            this.vehicleInfo = vehicleInfo;
            // operationID is only passed to BuildPrintableDoc, where GetPrintInfo puts it into the
            // generated file name.
            this.operationID = operationID;
            // vehicleID is used only on the viewer path, where it is passed to dataxmlInfo.Save.
            this.vehicleID = vehicleID;
        }

        /// <summary>
        /// Gets the destination name of the file.
        /// </summary>
        public string DestFileName { get; private set; }

        /// <summary>
        /// Processes this instance.
        /// </summary>
        /// <returns>
        /// True if successful, false otherwise.
        /// </returns>
        public override bool Process()
        {
            // Cleared first so that any failure, including an exception, leaves DestFileName empty
            // rather than holding the result of an earlier call.
            DestFileName = "";

            // True is the default for the document path; only the external-viewer branch clears
            // it.
            ShowForm = true;

            try
            {
                // Deserializes the input file.
                TestDataFile testDataFile;
                // A failed deserialization is logged and ends the call; at that point only
                // DestFileName and ShowForm have been reset.
                if (!new FileInfo(SrcFileName).Deserialize(out testDataFile))
                {
                    TraceLogger.Instance.Error($"Cannot deserialize file \"{SrcFileName}\"");
                    return false;
                }

                // Obtain test type description string.
                var typeTestStrCode = $"IDS_TIPOPROVA_{testDataFile.TblProve.TestType.ToString(CultureInfo.InvariantCulture).PadLeft(3, '0')}";

                // For the Oscilloscope and Audio Test, there is no need to create stylesheet
                // file. The external viewer is launched instead.
                if (testDataFile.TblProve.TestType == 26
                    || testDataFile.TblProve.TestType == 27
                    || testDataFile.TblProve.TestType == 77)
                {
                    // Types 26, 27 and 77 are the same set GetPrintInfo files under TestOscillo.
                    // The recording folder starts at the data directory and is narrowed below by
                    // the file extension.
                    var workingDir = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data;
                    var temp = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;
                    var filePath = "";

                    // 1) OSCILLOSCOPE
                    if (testDataFile.TblProve.TblDatiList.Count == 1
                        && testDataFile.TblProve.TblDatiList[0].DataType == 21)
                    {
                        // Only a data list holding exactly one row of type 21 names a recording;
                        // otherwise filePath stays empty and the viewer is started with an empty
                        // string.
                        var fileName = testDataFile.TblProve.TblDatiList[0].DataValue;

                        // Extensions come from string settings and are compared
                        // case-insensitively; a name matching none of them keeps the data
                        // directory as its folder.
                        if (fileName.EndsWith(
                                GlobalStringSettingsHandler.GetValue("AD_REC_EXT"),
                                StringComparison.OrdinalIgnoreCase))
                        {
                            workingDir = Path.GetFullPath(Path.Combine(workingDir, GlobalStringSettingsHandler.GetValue("AD_REC_DIR")));
                        }

                        // Oscilloscope and TWN recordings share the OSC_REC_DIR subfolder.
                        if (fileName.EndsWith(
                                GlobalStringSettingsHandler.GetValue("OSC_REC_EXT"),
                                StringComparison.OrdinalIgnoreCase)
                            || fileName.EndsWith(
                                GlobalStringSettingsHandler.GetValue("TWN_REC_EXT"),
                                StringComparison.OrdinalIgnoreCase))
                        {
                            workingDir = Path.GetFullPath(Path.Combine(workingDir, GlobalStringSettingsHandler.GetValue("OSC_REC_DIR")));
                        }

                        // The viewer receives the file name combined with the resolved working
                        // folder.
                        filePath = Path.Combine(workingDir, fileName);
                    }

                    // Cleared because this branch produces no printable document; DestFileName
                    // also stays empty.
                    ShowForm = false;

                    // Save runs before the viewer is launched and receives the vehicle identifier;
                    // this branch never builds an XML document.
                    dataxmlInfo.Save(vehicleID);

                    OscilloProcLauncher.Start(filePath);

                    // Success is reported without checking whether filePath names an existing
                    // file.
                    return true;
                }

                // For all other type of tests simply normalize the test date and time
                // to current culture. Build destination xml file.
                var testDate = testDataFile.TblProve.TestDate.ToString(CultureInfo.InvariantCulture);
                // testDate is the raw numeric date formatted with the invariant culture, so it
                // holds digits only. This raw form, not the normalized one, is what later goes
                // into the file name.
                TraceLogger.Instance.Info("date = {0}", testDate);

                var testDate1 = "";
                // A long always formats to a non-empty string, so the parse below always runs. A
                // zero date becomes eight zeros, which neither pattern accepts, so the exception
                // reaches the outer catch and Process returns false.
                if (!string.IsNullOrEmpty(testDate))
                {
                    try
                    {
                        // Year-first order is tried first. The value is left-padded to eight
                        // digits, so a seven-digit number gains a leading zero. The result is
                        // rewritten in the current culture's short date pattern.
                        testDate1 = DateTime.ParseExact(
                                        testDate.PadLeft(8, '0'), "yyyyMMdd",
                                        CultureInfo.CurrentCulture).ToString("d");
                    }
                    catch (Exception)
                    {
                        // Day-first fallback for values that are not a valid yyyyMMdd date; if
                        // this parse also throws, the exception reaches the outer catch and
                        // Process returns false.
                        testDate1 = DateTime.ParseExact(
                                        testDate.PadLeft(8, '0'), "ddMMyyyy",
                                        CultureInfo.CurrentCulture).ToString("d");
                    }
                }
                TraceLogger.Instance.Info("testDataFile.TblProve.TestDate = {0}", testDate1);


                // Start and end times are strings parsed with the current culture and rewritten in
                // its general date-time pattern. A null or empty string becomes empty, and an
                // unparsable one throws into the outer catch.
                var testTime = testDataFile.TblProve.TestStartTime;

                var testTime1 = string.IsNullOrEmpty(testTime)
                                    ? ""
                                    : DateTime.Parse(testTime, CultureInfo.CurrentCulture).ToString("G");
                // Logs the raw input string, not the reformatted one.
                TraceLogger.Instance.Info("testDataFile.TblProve.TestStartTime = {0}", testTime);

                var testEndTime = testDataFile.TblProve.TestEndTime;

                var testEndTime1 = string.IsNullOrEmpty(testEndTime)
                                    ? ""
                                    : DateTime.Parse(testEndTime, CultureInfo.CurrentCulture).ToString("G");
                TraceLogger.Instance.Info("testDataFile.TblProve.TestEndTime = {0}", testEndTime);

                // A TestTypeInfo carried by the input file is used as is, and the computed
                // description, date and times are discarded in that case. One is built from the
                // localized type string (for example IDS_TIPOPROVA_005 for type 5) and the
                // normalized values only when it is null.
                var ti = testDataFile.TestTypeInfo ??
                            new TestTypeInfo
                            {
                                Description = GlobalResHandler.GetPrintDataString(typeTestStrCode), 
                                Date = testDate1,
                                StartTime = testTime1,
                                EndTime = testEndTime1
                            };
                // The type identifier is overwritten in both cases, mutating the input's own
                // TestTypeInfo when one exists. BuildPrintableDoc uses it to choose the file name
                // prefix and stylesheet.
                ti.TestTypeID = testDataFile.TblProve.TestType;

                // Start to build the save file data information.
                var savedTestDataFile = new SavedTestDataFile
                {
                    TestID = -1,
                    TestType = ti,
                    Vehicle = vehicleInfo
                };

                // ECU data is copied across only when present; SavedTestDataFile omits the InfoEcu
                // element while it stays null.
                var infoEcu = testDataFile.InfoEcu;
                if (infoEcu != null)
                {
                    savedTestDataFile.InfoEcu = infoEcu;
                }

                // Type 53 fills the system family; Find returns the first match, so later rows of
                // the same type are ignored.
                var tblDatiInfo1 = testDataFile.TblProve.TblDatiList.Find(x => x.DataType == 53);
                if (tblDatiInfo1 != null)
                {
                    // System is created lazily by whichever of types 53 and 54 is found. When
                    // neither exists it stays null and ShouldSerializeSystem leaves it out.
                    savedTestDataFile.System = savedTestDataFile.System ?? new SystemInfo();
                    savedTestDataFile.System.Fam = tblDatiInfo1.DataValue;
                }

                var tblDatiInfo2 = testDataFile.TblProve.TblDatiList.Find(x => x.DataType == 54);
                if (tblDatiInfo2 != null)
                {
                    savedTestDataFile.System = savedTestDataFile.System ?? new SystemInfo();
                    savedTestDataFile.System.Tit = tblDatiInfo2.DataValue;
                }

                // Every remaining row becomes one TestValuesInfo, in input order.
                foreach (var tblDatiI in testDataFile.TblProve.TblDatiList)
                {
                    // This info is manage above. Let's skip it.
                    if (tblDatiI.DataType == 53 || tblDatiI.DataType == 54)
                    {
                        // Skipping 53 and 54 keeps them out of the values table, since their
                        // values already live in System.
                        continue;
                    }

                    var testValuesInfo = new TestValuesInfo();
                    // Resource key built from the type padded to three digits, e.g. type 7 gives
                    // IDS_TIPODATO_007; it is looked up only when the row has no explicit type
                    // string and is not type 21 or 55.
                    var typeDataStrCode = $"IDS_TIPODATO_{tblDatiI.DataType.ToString(CultureInfo.InvariantCulture).PadLeft(3, '0')}";

                    // An explicit DataTypeStr wins. Otherwise recording rows (21) and session rows
                    // (55) show a dash, and every other type uses the localized description. Only
                    // null falls through the ?? operator, so an empty DataTypeStr stays empty.
                    testValuesInfo.DataType = tblDatiI.DataTypeStr ??
                        ((tblDatiI.DataType == 21 || tblDatiI.DataType == 55)
                            ? "-"
                            : (testValuesInfo.DataType = GlobalResHandler.GetPrintDataString(typeDataStrCode)));
                    testValuesInfo.DataTypeID = tblDatiI.DataType;

                    // A non-empty DataUoMStr takes the place of the value; otherwise the raw value
                    // is used, or a dash when it is null or empty.
                    testValuesInfo.Value = string.IsNullOrEmpty(tblDatiI.DataUoMStr)
                                                ? string.IsNullOrEmpty(tblDatiI.DataValue) ? "-" : tblDatiI.DataValue
                                                : tblDatiI.DataUoMStr;

                    // DataUoM is already a string, so this only pads it: "4" gives IDS_TIPOUM_004,
                    // and a value of three or more characters is left unchanged.
                    var uomStrCode = string.IsNullOrEmpty(tblDatiI.DataUoM)
                                        ? "Undefined"
                                        : $"IDS_TIPOUM_{tblDatiI.DataUoM.ToString(CultureInfo.InvariantCulture).PadLeft(3, '0')}";
                    // A missing unit prints as a dash instead of triggering a lookup.
                    testValuesInfo.UoM = string.IsNullOrEmpty(tblDatiI.DataUoM) || uomStrCode == "Undefined"
                                             ? "-"
                                             : GlobalResHandler.GetPrintDataString(uomStrCode);

                    // Limits are copied verbatim, with a dash standing in for null or empty, so
                    // every column of the printed table has text.
                    testValuesInfo.MinLimit = string.IsNullOrEmpty(tblDatiI.MinLimit)
                                                ? "-"
                                                : tblDatiI.MinLimit;

                    testValuesInfo.MaxLimit = string.IsNullOrEmpty(tblDatiI.MaxLimit)
                                                ? "-"
                                                : tblDatiI.MaxLimit;

                    savedTestDataFile.TestValues.Add(testValuesInfo);
                }

                // Serialization and stylesheet handling are delegate to
                // the extension method.
                string docFileName;
                // The raw invariant date string is passed rather than testDate1, so the file name
                // does not depend on the current culture. If BuildPrintableDoc takes its
                // session-folder path, it returns true with an empty docFileName.
                if (!savedTestDataFile.BuildPrintableDoc(operationID, testDate, out docFileName))
                {
                    return false;
                }

                DestFileName = docFileName;

                // The generated document replaces the input as SrcFileName so that the base
                // class's Process, run last, works on it; its result becomes the result of this
                // call.
                SrcFileName = DestFileName;
                return base.Process();
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false, including date parsing failures
                // and null references in the deserialized data.
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        private readonly long operationID;
        private readonly long vehicleID;
        private readonly VehicleInfo vehicleInfo;
    }
}
