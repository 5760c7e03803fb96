/*
 * Builds XML documents from test data for archiving and printing. GetPrintInfo maps a test type,
 * operation identifier and date to a data file in the temp folder and a stylesheet in the
 * installed application data folder, and both build methods call it first. BuildArchivableDoc
 * works on a raw TestDataFile and reports the data file plus any related recording or session
 * folders through an AttachmentsInfo. BuildPrintableDoc works on a SavedTestDataFile and returns
 * the written file name. Both classify the test by its data rows: a single recording row (type 21)
 * or session row (type 55) gets path resolution, while anything else is simply serialized.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using pelvozo;

namespace cmdatahandler
{
    /// <summary>
    /// Provides saved test print utility methods.
    /// </summary>
    public static class SavedTestPrintExtension
    {
        /// <summary>
        /// An extension method that build an archivable document starting from
        /// a raw <see cref="TestDataFile"/> class instance.
        /// </summary>
        /// <param name="ms_testDataFile"><see cref="TestDataFile"/> to process</param>
        /// <param name="operationID">Operation identifier</param>
        /// <param name="attachments">out parameter: Returns the list of data
        /// file and related files or folders</param>
        /// <returns>True if it works, false otherwise.</returns>
        public static bool BuildArchivableDoc(
                        this TestDataFile ms_testDataFile,
                        long operationID,
                        out AttachmentsInfo attachments)
        {
            // Created before the try so the out value is non-null on every return, including when
            // an exception is caught.
            attachments = new AttachmentsInfo();

            try
            {
                // Computed before classification, although the session branch below never uses it;
                // the date is the raw number formatted with ToString().
                var printInfo = GetPrintInfo(
                                        ms_testDataFile.TblProve.TestType,
                                        operationID,
                                        ms_testDataFile.TblProve.TestDate.ToString());

                // Base folder for recordings; the subfolder is chosen below from the file
                // extension.
                var data = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data;

                // First, the test is divided in 3 categories:
                // - Oscilloscope and Sound Test.
                // - Matrix sessions.
                // - Other tests

                if ((ms_testDataFile.TblProve.TblDatiList.Count == 1)
                    && (ms_testDataFile.TblProve.TblDatiList[0].DataType == 21))
                {
                    var workingDir = data;
                    // A single type-21 row holds a recording file name, which is resolved against
                    // a data subfolder chosen by its extension.
                    var fileName = ms_testDataFile.TblProve.TblDatiList[0].DataValue;
                    // An audio extension selects AD_REC_DIR; a name matching no configured
                    // extension stays in the data folder itself.
                    if (fileName.EndsWith(
                            GlobalStringSettingsHandler.GetValue("AD_REC_EXT"),
                            StringComparison.OrdinalIgnoreCase))
                    {
                        workingDir = Path.GetFullPath(Path.Combine(data, GlobalStringSettingsHandler.GetValue("AD_REC_DIR")));
                    }

                    // Oscilloscope and TWN recordings share OSC_REC_DIR. Each branch combines from
                    // data, so when both checks match, the later one wins instead of nesting.
                    if (fileName.EndsWith(
                            GlobalStringSettingsHandler.GetValue("OSC_REC_EXT"),
                            StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(
                            GlobalStringSettingsHandler.GetValue("TWN_REC_EXT"),
                            StringComparison.OrdinalIgnoreCase) )
                    {
                        workingDir = Path.GetFullPath(Path.Combine(data, GlobalStringSettingsHandler.GetValue("OSC_REC_DIR")));
                    }

                    // A rooted fileName makes Path.Combine ignore workingDir, so absolute
                    // recording paths pass through unchanged.
                    var filePath = Path.GetFullPath(Path.Combine(workingDir, fileName));
                    // A missing recording only logs a warning; archiving continues and the path is
                    // still attached.
                    if (!File.Exists(filePath))
                    {
                        TraceLogger.Instance.Warning($"Cannot find file \"{filePath}\"");
                    }

                    // Serializes the provided test datafile.
                    if (ms_testDataFile.Serialize(
                            printInfo.DataFileName,
                            printInfo.StylesheetFileName,
                            true))
                    {
                        // The serialized data file and the recording are attached together; if
                        // serialization fails, neither is attached.
                        attachments.AddDataFile(printInfo.DataFileName);
                        attachments.AddRelatedFileOrFolder(filePath);
                        return true;
                    }

                    TraceLogger.Instance.Warning($"Cannot create file \"{printInfo.DataFileName}\"");
                    return false;
                }

                // A single type-55 row names a session, whose folder is looked for under two
                // different session roots.
                if ((ms_testDataFile.TblProve.TblDatiList.Count == 1)
                    && (ms_testDataFile.TblProve.TblDatiList[0].DataType == 55))
                {
                    var sessionName = ms_testDataFile.TblProve.TblDatiList[0].DataValue;

                    var workingDirPath1 = Path.GetFullPath(
                            Path.Combine(
                                PathResolver.MatrixSessionsDirPath,
                                sessionName));
                    // Both candidate folders are attached whether they exist or not, so the
                    // attachments can name folders that are absent.
                    attachments.AddRelatedFileOrFolder(workingDirPath1);

                    var workingDirPath2 = Path.GetFullPath(
                        Path.Combine(
                        PathResolver.RECTxxSessionsDirPath,
                        sessionName));
                    attachments.AddRelatedFileOrFolder(workingDirPath2);

                    // A warning is logged only when neither folder exists; one present folder is
                    // enough.
                    if (!Directory.Exists(workingDirPath1)
                        && !Directory.Exists(workingDirPath2))
                    {
                        TraceLogger.Instance.Warning($"Cannot find folder \"{workingDirPath1}\"");
                        TraceLogger.Instance.Warning($"Cannot find folder \"{workingDirPath2}\"");
                    }

                    // No data file is serialized for sessions, so attachments holds only the two
                    // folders, and true is returned even when both are missing.
                    return true;
                }

                // otherwise:
                if (ms_testDataFile.Serialize(
                        printInfo.DataFileName,
                        printInfo.StylesheetFileName,
                        true))
                {
                    // Every other test is serialized with its stylesheet and attached as a data
                    // file only.
                    attachments.AddDataFile(printInfo.DataFileName);
                    return true;
                }

                // Logged as an error, while the recording branch only logs a warning for the same
                // failure.
                TraceLogger.Instance.Error($"Cannot create test file \"{printInfo.DataFileName}\"");
                return false;
            }
            catch (Exception)
            {
                // Exceptions are neither logged nor rethrown, so the caller sees only false. In
                // the session branch, attachments may already hold a folder by then.
                return false;
            }
        }

        /// <summary>
        /// An extension method that builds a printable document starting from a
        /// <paramref name="savedTestDataFile"/> instance.
        /// </summary>
        /// <param name="savedTestDataFile"><see cref="SavedTestDataFile"/>
        /// instance</param>
        /// <param name="operationID">Operation identifier</param>
        /// <param name="date"><see cref="DateTime"/> formatted as a string</param>
        /// <param name="docFileName">out parameters: Returns the document file
        /// name</param>
        /// <returns>
        /// True if works, false otherwise
        /// </returns>
        public static bool BuildPrintableDoc(
                        this SavedTestDataFile savedTestDataFile,
                        long operationID,
                        string date,
                        out string docFileName)
        {
            // Empty until serialization succeeds, so every false return and the session-folder
            // path leave it empty.
            docFileName = "";

            try
            {
                // TestTypeID drives the name and stylesheet; SavedTestPrint sets it from the
                // input's test type before calling.
                var printInfo = GetPrintInfo(
                                    savedTestDataFile.TestType.TestTypeID,
                                    operationID,
                                    date);

                var data = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Data;
                // Session folders are resolved against the temp folder, while recordings are
                // resolved against data.
                var temp = GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp;

                // Checks if result data file is a relative (or relocated) path.
                // If it is, normalizes the path to an absolute one.
                if ((savedTestDataFile.TestValues.Count == 1)
                    && (savedTestDataFile.TestValues[0].DataTypeID == 21)
                    && !Path.IsPathRooted(savedTestDataFile.TestValues[0].Value))
                {
                    // A relative path has been found, it should be converted
                    // to an absolute one.
                    var workingDir = data;
                    // This block edits TestValues[0] of the caller's object in place and then
                    // falls through to serialization, so the written document carries the absolute
                    // path.
                    var fileName = savedTestDataFile.TestValues[0].Value;
                    // Same extension rules as BuildArchivableDoc: audio goes to AD_REC_DIR,
                    // oscilloscope and TWN go to OSC_REC_DIR, and anything else stays in the data
                    // folder.
                    if (fileName.EndsWith(
                            GlobalStringSettingsHandler.GetValue("AD_REC_EXT"),
                            StringComparison.OrdinalIgnoreCase))
                    {
                        workingDir = Path.GetFullPath( Path.Combine( data, GlobalStringSettingsHandler.GetValue( "AD_REC_DIR" ) ) );
                    }

                    if (fileName.EndsWith(
                            GlobalStringSettingsHandler.GetValue("OSC_REC_EXT"),
                            StringComparison.OrdinalIgnoreCase)
                        || fileName.EndsWith(
                            GlobalStringSettingsHandler.GetValue("TWN_REC_EXT"),
                            StringComparison.OrdinalIgnoreCase))
                    {
                        workingDir = Path.GetFullPath(Path.Combine(data, GlobalStringSettingsHandler.GetValue("OSC_REC_DIR")));
                    }

                    // Rooted values never reach here, so a value is resolved at most once even if
                    // the method runs again on the same object.
                    savedTestDataFile.TestValues[0].Value = Path.GetFullPath(Path.Combine(workingDir, fileName));

                    // A missing file only produces a warning tagged with the operation id; the
                    // document is still written.
                    if (!File.Exists(savedTestDataFile.TestValues[0].Value))
                    {
                        TraceLogger.Instance.Warning(
                            $"tbl_operation.id = {operationID}: cannot find file {savedTestDataFile.TestValues[0].Value}"
                        );
                    }
                }

                // Checks if result oscilloscope folder info is a relative (or
                // relocated) path.
                // If it is, normalizes the path to an absolute one.
                if ((savedTestDataFile.TestValues.Count == 1)
                    && (savedTestDataFile.TestValues[0].DataTypeID == 55)
                    && !Path.IsPathRooted(savedTestDataFile.TestValues[0].Value))
                {
                    // A relative path has been found, it should be converted
                    // to an absolute one.
                    var workingDir = Path.GetFullPath(Path.Combine(temp, savedTestDataFile.TestValues[0].Value));

                    // The resolved folder replaces the value in place.
                    savedTestDataFile.TestValues[0].Value = workingDir;

                    if (!Directory.Exists(workingDir))
                    {
                        TraceLogger.Instance.Warning(
                            $"tbl_operation.id = {operationID}: cannot find folder {workingDir}");
                    }

                    // Returns true without serializing, so docFileName stays empty and no
                    // stylesheet is applied. A rooted type-55 value skips this block and is
                    // serialized like any other test.
                    return true;
                }

                // otherwise:
                if (savedTestDataFile.Serialize(
                        printInfo.DataFileName,
                        printInfo.StylesheetFileName,
                        true))
                {
                    // Only a successful write reports the file name.
                    docFileName = printInfo.DataFileName;
                    return true;
                }

                TraceLogger.Instance.Error($"Cannot build printable document. tbl_operation.id = {operationID}, File = {printInfo.DataFileName}");
                return false;
            }
            catch (Exception)
            {
                // Exceptions, such as a null TestType, are not logged; the caller sees only false
                // with docFileName empty.
                return false;
            }
        }

        /// <summary>
        /// Retrieves the valid print information parameters based on
        /// <paramref name="ms_idTipoProva"/> test type, <paramref name="operationID"/>
        /// identifier and processing <paramref name="insDate"/> date.
        /// </summary>
        /// <param name="ms_idTipoProva">Test type identifier</param>
        /// <param name="operationID">Operation identifier</param>
        /// <param name="insDate">Processing date of operation</param>
        /// <returns>The <see cref="PrintInfo"/> instance</returns>
        internal static PrintInfo GetPrintInfo(
                                        long ms_idTipoProva,
                                        long operationID,
                                        string insDate)
        {
            // The format comes from settings and is filled with three arguments in order: the
            // category prefix, operationID and insDate. With a format such as "{0}_{1}.xml", type
            // 2 and operation 15 give TestGas_15.xml in the temp folder.
            var fileNameValue = GlobalStringSettingsHandler.GetValue("DATA_FILENAME_FORMAT");

            string dataFileName;
            string stylesheetFileName;

            // Every case places the data file in the temp folder and the stylesheet under the
            // installed application data folder, both as full paths; only the prefix and the
            // stylesheet setting key vary.
            switch (ms_idTipoProva)
            {
                // Types 2 and 3 use the TestGas prefix and the default stylesheet.
                case 2:
                case 3:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestGas",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDEFAULT")));
                    break;
                // These are the types SavedTestPrint sends to the external viewer; here they get
                // the TestOscillo name used whenever they are serialized.
                case 26:
                case 27:
                case 77:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestOscillo",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDEFAULT")));
                    break;
                // Six types share the TestAutodia prefix and the default stylesheet.
                case 91:
                case 92:
                case 95:
                case 96:
                case 97:
                case 98:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestAutodia",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDEFAULT")));
                    break;
                // Type 94 uses the same TestAutodia prefix as the group above but the _ERR
                // stylesheet. For the same operation and date its file name matches theirs; only
                // the stylesheet differs.
                case 94:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestAutodia",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDEFAULT_ERR")));
                    break;
                // Types 99 and 100 use the TestAutodiaFile prefix with the PRINT_XSLT_TESTDIAFILE
                // stylesheet.
                case 99:
                case 100:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestAutodiaFile",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDIAFILE")));
                    break;
                // Type 103 uses the TestWinBatt prefix with the PRINT_XSLT_TESTBATT stylesheet.
                case 103:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestWinBatt",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTBATT")));
                    break;
                // Types 101 and 102 get their own TestDiesel prefix but reuse the default
                // stylesheet.
                case 101:
                case 102:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestDiesel",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDEFAULT")));
                    break;
                // Every unlisted type, 93 included, falls here with the TestDefault prefix.
                default:
                    dataFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.Temp,
                            string.Format(
                                fileNameValue,
                                "TestDefault",
                                operationID,
                                insDate)));
                    stylesheetFileName = Path.GetFullPath(
                        Path.Combine(
                            GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_InstallDir_Data_Application_Path,
                            GlobalStringSettingsHandler.GetValue("PRINT_XSLT_TESTDEFAULT")));
                    break;
            }

            // Only paths are computed; nothing is created or checked on disk here.
            return new PrintInfo(
                            dataFileName,
                            stylesheetFileName);
        }
    }
}
