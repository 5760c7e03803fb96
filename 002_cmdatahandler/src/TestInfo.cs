/*
 * Turns one serialized test data file into an operation record and attaches it to a work entry in
 * the SQLite database. The constructor loads the current data XML and reads the work id from its
 * vehicles element. It then parses the test file into TestData, with dates, times, a localized
 * reason and optional attachment text. AddOperation parses the file again, checks that the work
 * exists in v_c_w, adds the archivable documents to a per-work zip file, inserts a tbl_operation
 * row and writes the customer, vehicle and work ids back into the data XML. Any failure in that
 * chain sets WorkID to -1.
 */
using System;
using commondatahandler;
using pelvozo;

namespace cmdatahandler
{
	public sealed class TestInfo
	{
		/// <summary>
		/// Property assignments follow a fixed order: SrcFileName must be set before GetTestData
		/// runs at the end, because GetTestData reads the file name from the property.
		/// </summary>
		public TestInfo(string srcFileName)
		{
			data dataXml;
			// A failed read is logged but not fatal: DataXml stays null, SearchKey becomes "" and
			// WorkID becomes -1.
			if (!dataxmlInfo.Retrieve(out dataXml, ""))
			{
				dataXml = null;
				TraceLogger.Instance.Warning("Retrieving info from data.xml error.");
			}
			this.SrcFileName = srcFileName;
			this.DataXml = dataXml;
			// SearchKey is built only when brand, model and motor are all non-empty; each has the
			// platform's newline characters trimmed from both ends, so "BrandA\r\n", "ModelB" and
			// "1.4" give "BrandA ModelB 1.4".
			this.SearchKey = (dataXml != null && dataXml.vehicles != null && !string.IsNullOrEmpty(dataXml.vehicles.brand) && !string.IsNullOrEmpty(dataXml.vehicles.model) && !string.IsNullOrEmpty(dataXml.vehicles.motor)) ? string.Format("{0} {1} {2}", dataXml.vehicles.brand.Trim(Environment.NewLine.ToCharArray()), dataXml.vehicles.model.Trim(Environment.NewLine.ToCharArray()), dataXml.vehicles.motor.Trim(Environment.NewLine.ToCharArray())) : "";
			long num = -1L;
			if (dataXml != null && dataXml.vehicles != null)
			{
				// TryParse sets num to 0 when idintervento is null or not numeric, so WorkID is -1
				// only when there is no data or vehicles element, and 0 when the id is unreadable.
				long.TryParse(dataXml.vehicles.idintervento, out num);
			}
			this.WorkID = num;
			this.TestData = this.GetTestData();
		}

		public data DataXml { get; private set; }

		/// <summary>
		/// Both -1 and 0 count as unassigned, so only a positive id parsed from the data XML or set
		/// by a successful AddOperation makes this true.
		/// </summary>
		public bool IsWorkAssigned
		{
			get
			{
				return this.WorkID > 0L;
			}
		}

		public OperationData TestData { get; private set; }

		public string SearchKey { get; private set; }

		public string SrcFileName { get; private set; }

		public long WorkID { get; private set; }

		public bool AddOperation()
		{
			return this.AddOperation(this.WorkID);
		}

		/// <summary>
		/// Returns true only when the work row exists, the archive documents are built, the zip
		/// entries are added and the insert affects at least one row. A null TestData makes the id
		/// assignments throw, which the catch turns into false with WorkID -1.
		/// </summary>
		public bool AddOperation(long workID)
		{
			bool result;
			try
			{
				string srcFileName = this.SrcFileName;
				TestDataFile testDataFile;
				// The source file is parsed again here because BuildArchivableDoc needs the full
				// TestDataFile, and the constructor keeps only the derived OperationData.
				if (!SerializationExtension.Deserialize<TestDataFile>(new System.IO.FileInfo(srcFileName), out testDataFile))
				{
					TraceLogger.Instance.Error("Cannot get test data to add new operation. Data file: " + srcFileName + ".");
					result = false;
				}
				else
				{
					long num = -1L;
					long num2 = -1L;
					using (CmSQLiteHelper cmSQLiteHelper = new CmSQLiteHelper(false))
					{
						long newOperationID = Common.GetNewOperationID();
						this.TestData.id = newOperationID;
						this.TestData.id_work = workID;
						System.Data.SQLite.SQLiteParameter parameter = SQLiteHelper.GetParameter("@id_work", System.Data.DbType.Int64, workID);
						System.Data.SQLite.SQLiteParameter parameter2 = SQLiteHelper.GetParameter("@id_operation", System.Data.DbType.Int64, newOperationID);
						System.Data.SQLite.SQLiteParameter parameter3 = SQLiteHelper.GetParameter("@operation_type", System.Data.DbType.Int64, this.TestData.operation_type);
						System.Data.SQLite.SQLiteParameter parameter4 = SQLiteHelper.GetParameter("@datetime_start", System.Data.DbType.DateTime, this.TestData.datetime_start);
						System.Data.SQLite.SQLiteParameter parameter5 = SQLiteHelper.GetParameter("@datetime_end", System.Data.DbType.DateTime, this.TestData.datetime_end);
						System.Data.SQLite.SQLiteParameter parameter6 = SQLiteHelper.GetParameter("@operation_reason", System.Data.DbType.String, this.TestData.operation_reason);
						System.Data.SQLite.SQLiteParameter parameter7 = SQLiteHelper.GetParameter("@notes", System.Data.DbType.String, this.TestData.notes);
						System.Data.SQLite.SQLiteParameter parameter8 = SQLiteHelper.GetParameter("@attachments", System.Data.DbType.String, this.TestData.attachments);
						using (System.Data.SQLite.SQLiteDataReader sQLiteDataReader = cmSQLiteHelper.ExecuteReader("SELECT id_customer, id_vehicle FROM v_c_w WHERE id_work = @id_work;", new System.Data.SQLite.SQLiteParameter[]
						{
							parameter
						}))
						{
							// A work id with no v_c_w row is rejected before anything is archived
							// or inserted.
							if (!sQLiteDataReader.Read())
							{
								this.WorkID = -1L;
								result = false;
								return result;
							}
							// The direct casts require both columns to hold integers; a NULL or
							// non-integer value throws and ends in the catch with WorkID -1.
							num = (long)sQLiteDataReader["id_customer"];
							num2 = (long)sQLiteDataReader["id_vehicle"];
							AttachmentsInfo attachmentsInfo;
							if (!testDataFile.BuildArchivableDoc(newOperationID, out attachmentsInfo))
							{
								result = false;
							}
							else
							{
								// The zip file name comes from a configurable format string filled
								// with the work id, so every operation for the same work adds to
								// the same archive.
								string arg = string.Format(GlobalStringSettingsHandler.GetValue("ZIP_FILENAME_FORMAT"), workID);
								string worksStorageDir = PathResolver.WorksStorageDir;
								if (!System.IO.Directory.Exists(worksStorageDir))
								{
									System.IO.Directory.CreateDirectory(worksStorageDir);
								}
								string zipFilePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(worksStorageDir, arg));
								// Each data file and each related file or folder is added in its
								// own AddItem call, before the database insert, so the archive
								// already holds these entries when a later insert fails.
								attachmentsInfo.DataFiles.ForEach(delegate(string xml)
								{
									ZipHelper.AddItem(zipFilePath, "ZIP_PASSWORD_PLACEHOLDER", false, new string[]
									{
										xml
									});
								});
								attachmentsInfo.RelatedFilesOrFolders.ForEach(delegate(string fileOrFolder)
								{
									ZipHelper.AddItem(zipFilePath, "ZIP_PASSWORD_PLACEHOLDER", false, new string[]
									{
										fileOrFolder
									});
								});
								// The result column is written as a literal 0, so TestData.result
								// is not used by the insert.
								int num3 = cmSQLiteHelper.ExecuteNonQuery("tbl_operation", "INSERT INTO tbl_operation (id, operation_type, datetime_start, datetime_end, operation_reason, notes, attachments, result, id_work) VALUES(@id_operation, @operation_type, @datetime_start, @datetime_end, @operation_reason, @notes, @attachments, 0, @id_work);", new System.Data.SQLite.SQLiteParameter[]
								{
									parameter,
									parameter2,
									parameter3,
									parameter4,
									parameter5,
									parameter6,
									parameter7,
									parameter8
								});
								if (num3 <= 0)
								{
									this.WorkID = -1L;
									TraceLogger.Instance.Error("Adding test to work {0} error.", new object[]
									{
										workID
									});
									result = false;
								}
								else
								{
									this.WorkID = workID;
									// Without a loaded data XML the operation is still counted as
									// added; only the id write-back is skipped.
									if (this.DataXml == null || this.DataXml.vehicles == null)
									{
										result = true;
									}
									else
									{
										this.DataXml.vehicles.idintervento = workID.ToString();
										if (num >= 0L)
										{
											this.DataXml.vehicles.idcliente = num.ToString();
										}
										if (num2 >= 0L)
										{
											this.DataXml.vehicles.idveicolo = num2.ToString();
										}
										// The serializer's return value is ignored, so a failed
										// write to the data XML still returns true.
										SerializationExtension.Serialize<data>(this.DataXml, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false);
										result = true;
									}
								}
							}
						}
						return result;
					}
				}
			}
			catch (Exception arg2)
			{
				this.WorkID = -1L;
				TraceLogger.Instance.Error("Adding test to work " + workID + " error." + Environment.NewLine, arg2);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Builds a display row from TestData alone. It returns null when there is no test data,
		/// uses operation type 1 when the stored type is null, and always sets the row's WorkID to
		/// -1.
		/// </summary>
		public OperationRow GetOperationRow()
		{
			OperationRow result;
			try
			{
				result = ((this.TestData == null) ? null : new OperationRow
				{
					DateTimeEndValue = this.TestData.datetime_end,
					Operation = this.TestData.operation_reason,
					OperationType = ((this.TestData.operation_type != null) ? this.TestData.operation_type.Value : 1L),
					WorkID = -1L
				});
			}
			catch (Exception arg)
			{
				this.WorkID = -1L;
				TraceLogger.Instance.Error("Cannot get new operation row." + Environment.NewLine, arg);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns null when no file name is given or the file cannot be parsed. Date and time
		/// strings that do not match their formats throw, and the exception propagates to the
		/// constructor.
		/// </summary>
		private OperationData GetTestData()
		{
			OperationData result;
			if (string.IsNullOrEmpty(this.SrcFileName))
			{
				result = null;
			}
			else
			{
				TestDataFile testDataFile;
				if (!SerializationExtension.Deserialize<TestDataFile>(new System.IO.FileInfo(this.SrcFileName), out testDataFile))
				{
					TraceLogger.Instance.Error("Cannot get test data from file \"" + this.SrcFileName + "\".");
					result = null;
				}
				else
				{
					OperationData operationData = new OperationData();
					// The test type is padded to three digits with invariant digits to form the
					// resource key: type 7 gives "IDS_TIPOPROVA_007", while 1234 stays four
					// digits.
					string key = string.Format("IDS_TIPOPROVA_{0}", testDataFile.TblProve.TestType.ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(3, '0'));
					operationData.operation_reason = GlobalResHandler.GetPrintDataString(key);
					long testDate = testDataFile.TblProve.TestDate;
					DateTime dateTime = DateTime.ParseExact(testDate.ToString(), "yyyyMMdd", null);
					// Times from TestTypeInfo win over the TblProve times; when neither is present
					// the time defaults to midnight. Only the time of day of these parsed values
					// is used later.
					DateTime dateTime2 = (testDataFile.TestTypeInfo != null) ? DateTime.ParseExact(testDataFile.TestTypeInfo.EndTime, "HH:mm", null) : ((testDataFile.TblProve.TestEndTime != null) ? DateTime.ParseExact(testDataFile.TblProve.TestEndTime, "HH:mm", null) : DateTime.Parse("00:00"));
					DateTime value = DateTime.ParseExact(testDataFile.TblProve.TestDate.ToString(), "yyyyMMdd", null);
					DateTime dateTime3 = (testDataFile.TestTypeInfo != null) ? DateTime.ParseExact(testDataFile.TestTypeInfo.StartTime, "HH:mm", null) : ((testDataFile.TblProve.TestStartTime != null) ? DateTime.ParseExact(testDataFile.TblProve.TestStartTime, "HH:mm", null) : DateTime.Parse("00:00"));
					// Start and end share the single TestDate day with no rollover: start "22:30"
					// and end "01:15" give an end earlier than the start.
					DateTime dateTime4 = dateTime.Date + dateTime2.TimeOfDay;
					DateTime dateTime5 = value.Date + dateTime3.TimeOfDay;
					operationData.datetime_start = new DateTime?(dateTime5);
					operationData.datetime_end = new DateTime?(dateTime4);
					// Attachment text is taken only when the test has exactly one data entry whose
					// DataType is 21 or 55; every other case stores an empty string.
					operationData.attachments = ((testDataFile.TblProve.TblDatiList.Count != 1 || (testDataFile.TblProve.TblDatiList[0].DataType != 21 && testDataFile.TblProve.TblDatiList[0].DataType != 55)) ? "" : testDataFile.TblProve.TblDatiList[0].DataValue);
					operationData.notes = "";
					operationData.operation_type = new long?(1L);
					operationData.result = new long?(0L);
					result = operationData;
				}
			}
			return result;
		}
	}
}
