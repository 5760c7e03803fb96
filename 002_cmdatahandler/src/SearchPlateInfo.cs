/*
 * Looks up stored vehicles by licence plate in the local SQLite database and writes a chosen
 * vehicle back to the current data XML file. Each search method clears the shared Vehicles list,
 * runs a four-level joined query over vehicle, link, customer/work and variant tables, and maps
 * every row to a vehicles object. SearchByPlate does a case-insensitive substring match and
 * returns a count or -1, while SearchByPlateExact does a case-insensitive equality match and
 * returns a flag. SavePlateInfo takes one element of the result list and serializes it, wrapped in
 * a data object, to the path that TestInfo.AddOperation also rewrites.
 */
using System;
using System.Collections.Generic;
using pelvozo;
using commondatahandler;

namespace cmdatahandler
{
	public sealed class SearchPlateInfo
	{
		public SearchPlateInfo(bool isMatrix)
		{
			this.IsMatrix = isMatrix;
		}

		public bool IsMatrix { get; private set; }

		/// <summary>
		/// Replaced with a fresh list at the start of every search, so it only ever holds the rows
		/// of the latest call; after a failed SearchByPlateExact it is null, so callers must check
		/// it before use.
		/// </summary>
		public List<vehicles> Vehicles { get; private set; }

		/// <summary>
		/// Returns true only when serialization reports success; both a false result from Serialize
		/// and any thrown exception give false, with a warning or error logged.
		/// </summary>
		public bool SavePlateInfo(vehicles selectedVehicle)
		{
			bool result;
			try
			{
				// Every system field is set to an empty string, so the written file carries
				// vehicle information only through the vehicles element.
				data obj = new data
				{
					system = new system
					{
						brand = "",
						fam = "",
						id = "",
						idgrimp = "",
						idimp = "",
						model = "",
						note = "",
						period = "",
						tit = "",
						type = "",
						version = ""
					},
					vehicles = selectedVehicle
				};
				// The target file is the current brand data directory's DataXml path, resolved
				// again for each log call from the same global variable.
				if (!SerializationExtension.Serialize<data>(obj, GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml, "", false))
				{
					TraceLogger.Instance.Warning("Cannot save vehicle data to file {0}", new object[]
					{
						GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml
					});
					result = false;
				}
				else
				{
					TraceLogger.Instance.Info("Vehicle data saved to file {0}", new object[]
					{
						GlobalBrandyLiteManager.Instance.Variable.BRAND_Current_DataDir_Paths.DataXml
					});
					result = true;
				}
			}
			catch (Exception arg)
			{
				TraceLogger.Instance.Error("Save plate info failure." + Environment.NewLine, arg);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns the number of distinct vehicles found, 0 when nothing matches, or -1 when the
		/// query or the row mapping throws; in the -1 case Vehicles is left as the empty list
		/// created at the start.
		/// </summary>
		public int SearchByPlate(string plate)
		{
			// Reset before the try block so a failure still leaves an empty list rather than the
			// previous search's results.
			this.Vehicles = new List<vehicles>();
			int result;
			try
			{
				using (CmSQLiteHelper cmSQLiteHelper = new CmSQLiteHelper(false))
				{
					// The plate is wrapped in % so LIKE finds it anywhere in the stored plate:
					// "AB1" becomes "%AB1%" and matches "XAB123". A null plate formats to "%%",
					// which matches every non-null plate.
					System.Data.SQLite.SQLiteParameter parameter = SQLiteHelper.GetParameter("@plate", System.Data.DbType.String, string.Format("%{0}%", plate));
					// The joins are all INNER, so a vehicle appears only if it has a tbl_vv_linked
					// period, a v_c_w row and a tbl_vehicle_variant row for that period. A vehicle
					// linked to several periods yields one row per period. COLLATE NOCASE makes
					// the match ignore ASCII letter case.
					using (System.Data.SQLite.SQLiteDataReader sQLiteDataReader = cmSQLiteHelper.ExecuteReader("SELECT * FROM (SELECT tbl_tmp.id_vehicle AS id_vehicle, tbl_tmp.id_customer AS id_customer, tbl_tmp.plate AS plate, tbl_tmp.VIN AS VIN, tbl_tmp.registration_date AS registration_date, tbl_tmp.registration_country AS registration_country, tbl_tmp.notes AS notes, tbl_tmp.insertion_date AS insertion_date, tbl_tmp.category AS category, tbl_tmp.brand AS brand, tbl_tmp.model AS model, tbl_tmp.engine AS engine, tbl_tmp.engine_code AS engine_code, tbl_tmp.silhouette AS silhouette, tbl_tmp.period AS period, tbl_tmp.id_period AS id_period, tbl_vehicle_variant.sub_category AS id_sub_category, tbl_vehicle_variant.category AS id_category, tbl_vehicle_variant.id_brand AS id_brand, tbl_vehicle_variant.id_model AS id_model, tbl_vehicle_variant.id_engine AS id_engine, tbl_vehicle_variant.id_engine_code AS id_engine_code, tbl_vehicle_variant.id_silhouette AS id_silhouette FROM (SELECT DISTINCT tbl_tmp_1.id_vehicle AS id_vehicle, v_c_w.id_customer AS id_customer, tbl_tmp_1.plate AS plate, tbl_tmp_1.VIN AS VIN, tbl_tmp_1.registration_date AS registration_date, tbl_tmp_1.registration_country AS registration_country, tbl_tmp_1.notes AS notes, tbl_tmp_1.insertion_date AS insertion_date, tbl_tmp_1.category AS category, tbl_tmp_1.brand AS brand, tbl_tmp_1.model AS model, tbl_tmp_1.engine AS engine, tbl_tmp_1.engine_code AS engine_code, tbl_tmp_1.silhouette AS silhouette, tbl_tmp_1.period AS period, tbl_tmp_1.id_period AS id_period FROM (SELECT tbl_vehicle.id AS id_vehicle, tbl_vehicle.plate AS plate, tbl_vehicle.VIN AS VIN, tbl_vehicle.registration_date AS registration_date, tbl_vehicle.registration_country AS registration_country, tbl_vehicle.notes AS notes, tbl_vehicle.insertion_date AS insertion_date, tbl_vehicle.category AS category, tbl_vehicle.brand AS brand, tbl_vehicle.model AS model, tbl_vehicle.engine AS engine, tbl_vehicle.engine_code AS engine_code, tbl_vehicle.silhouette AS silhouette, tbl_vehicle.period AS period, tbl_vv_linked.id_period AS id_period FROM tbl_vehicle INNER JOIN tbl_vv_linked ON tbl_vehicle.id = tbl_vv_linked.id_vehicle) AS tbl_tmp_1 INNER JOIN v_c_w ON tbl_tmp_1.id_vehicle = v_c_w.id_vehicle) AS tbl_tmp INNER JOIN tbl_vehicle_variant ON tbl_tmp.id_period = tbl_vehicle_variant.id_period) WHERE plate LIKE @plate COLLATE NOCASE;", new System.Data.SQLite.SQLiteParameter[]
					{
						parameter
					}))
					{
						while (sQLiteDataReader.Read())
						{
							// pathid joins the variant ids with a comma after the first and "/ID"
							// before each later one: sub-category 3, category 1, brand 10, model
							// 20, engine 30, engine code 40, silhouette 50 and period 60 give
							// "3,1/ID10/ID20/ID30/ID40/ID50/ID60". id and the last path segment
							// are both the period id.
							vehicles vehicles = new vehicles
							{
								id = sQLiteDataReader["id_period"].ToString(),
								pathid = string.Format("{0},{1}/ID{2}/ID{3}/ID{4}/ID{5}/ID{6}/ID{7}", new object[]
								{
									sQLiteDataReader["id_sub_category"].ToString(),
									sQLiteDataReader["id_category"].ToString(),
									sQLiteDataReader["id_brand"].ToString(),
									sQLiteDataReader["id_model"].ToString(),
									sQLiteDataReader["id_engine"].ToString(),
									sQLiteDataReader["id_engine_code"].ToString(),
									sQLiteDataReader["id_silhouette"].ToString(),
									sQLiteDataReader["id_period"].ToString()
								}),
								category = sQLiteDataReader["category"].ToString(),
								brand = sQLiteDataReader["brand"].ToString(),
								model = sQLiteDataReader["model"].ToString(),
								motor = sQLiteDataReader["engine"].ToString(),
								silhouette = sQLiteDataReader["silhouette"].ToString(),
								motorcode = sQLiteDataReader["engine_code"].ToString(),
								period = sQLiteDataReader["period"].ToString(),
								sil_id = "",
								targa = sQLiteDataReader["plate"].ToString(),
								nazione = GeoLocationHelper.Instance.GetCountryNameByISO2(sQLiteDataReader["registration_country"].ToString()),
								data_immatricolazione = sQLiteDataReader["registration_date"].ToString(),
								telaio = null,
								vin = sQLiteDataReader["VIN"].ToString(),
								idintervento = "",
								idcliente = sQLiteDataReader["id_customer"].ToString(),
								idveicolo = sQLiteDataReader["id_vehicle"].ToString(),
								kilometri = "0",
								matrix_vehicle = "0"
							};
							// Duplicates are dropped only as far as the vehicles type's own
							// equality detects them; with reference equality every new object
							// counts as distinct.
							if (!this.Vehicles.Contains(vehicles))
							{
								this.Vehicles.Add(vehicles);
							}
						}
						// The count is taken after the reader has been fully consumed, so it
						// reflects all rows kept by the duplicate check.
						result = this.Vehicles.Count;
						return result;
					}
				}
			}
			catch (Exception arg)
			{
				TraceLogger.Instance.Error("Search plate failure." + Environment.NewLine, arg);
				// -1 keeps a failed query apart from a successful search that found 0 vehicles.
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Same query and row mapping as SearchByPlate, but with an equality filter. It returns
		/// true whenever the query runs, even with no rows, so callers must read Vehicles.Count to
		/// learn whether anything matched.
		/// </summary>
		public bool SearchByPlateExact(string plate)
		{
			this.Vehicles = new List<vehicles>();
			bool result;
			try
			{
				using (CmSQLiteHelper cmSQLiteHelper = new CmSQLiteHelper(false))
				{
					// The plate is passed unchanged with no wildcards, so only whole plates match,
					// still ignoring ASCII case through COLLATE NOCASE.
					System.Data.SQLite.SQLiteParameter parameter = SQLiteHelper.GetParameter("@plate", System.Data.DbType.String, plate);
					using (System.Data.SQLite.SQLiteDataReader sQLiteDataReader = cmSQLiteHelper.ExecuteReader("SELECT * FROM (SELECT tbl_tmp.id_vehicle AS id_vehicle, tbl_tmp.id_customer AS id_customer, tbl_tmp.plate AS plate, tbl_tmp.VIN AS VIN, tbl_tmp.registration_date AS registration_date, tbl_tmp.registration_country AS registration_country, tbl_tmp.notes AS notes, tbl_tmp.insertion_date AS insertion_date, tbl_tmp.category AS category, tbl_tmp.brand AS brand, tbl_tmp.model AS model, tbl_tmp.engine AS engine, tbl_tmp.engine_code AS engine_code, tbl_tmp.silhouette AS silhouette, tbl_tmp.period AS period, tbl_tmp.id_period AS id_period, tbl_vehicle_variant.sub_category AS id_sub_category, tbl_vehicle_variant.category AS id_category, tbl_vehicle_variant.id_brand AS id_brand, tbl_vehicle_variant.id_model AS id_model, tbl_vehicle_variant.id_engine AS id_engine, tbl_vehicle_variant.id_engine_code AS id_engine_code, tbl_vehicle_variant.id_silhouette AS id_silhouette FROM (SELECT DISTINCT tbl_tmp_1.id_vehicle AS id_vehicle, v_c_w.id_customer AS id_customer, tbl_tmp_1.plate AS plate, tbl_tmp_1.VIN AS VIN, tbl_tmp_1.registration_date AS registration_date, tbl_tmp_1.registration_country AS registration_country, tbl_tmp_1.notes AS notes, tbl_tmp_1.insertion_date AS insertion_date, tbl_tmp_1.category AS category, tbl_tmp_1.brand AS brand, tbl_tmp_1.model AS model, tbl_tmp_1.engine AS engine, tbl_tmp_1.engine_code AS engine_code, tbl_tmp_1.silhouette AS silhouette, tbl_tmp_1.period AS period, tbl_tmp_1.id_period AS id_period FROM (SELECT tbl_vehicle.id AS id_vehicle, tbl_vehicle.plate AS plate, tbl_vehicle.VIN AS VIN, tbl_vehicle.registration_date AS registration_date, tbl_vehicle.registration_country AS registration_country, tbl_vehicle.notes AS notes, tbl_vehicle.insertion_date AS insertion_date, tbl_vehicle.category AS category, tbl_vehicle.brand AS brand, tbl_vehicle.model AS model, tbl_vehicle.engine AS engine, tbl_vehicle.engine_code AS engine_code, tbl_vehicle.silhouette AS silhouette, tbl_vehicle.period AS period, tbl_vv_linked.id_period AS id_period FROM tbl_vehicle INNER JOIN tbl_vv_linked ON tbl_vehicle.id = tbl_vv_linked.id_vehicle) AS tbl_tmp_1 INNER JOIN v_c_w ON tbl_tmp_1.id_vehicle = v_c_w.id_vehicle) AS tbl_tmp INNER JOIN tbl_vehicle_variant ON tbl_tmp.id_period = tbl_vehicle_variant.id_period) WHERE plate = @plate COLLATE NOCASE;", new System.Data.SQLite.SQLiteParameter[]
					{
						parameter
					}))
					{
						while (sQLiteDataReader.Read())
						{
							vehicles vehicles = new vehicles
							{
								id = sQLiteDataReader["id_period"].ToString(),
								pathid = string.Format("{0},{1}/ID{2}/ID{3}/ID{4}/ID{5}/ID{6}/ID{7}", new object[]
								{
									sQLiteDataReader["id_sub_category"].ToString(),
									sQLiteDataReader["id_category"].ToString(),
									sQLiteDataReader["id_brand"].ToString(),
									sQLiteDataReader["id_model"].ToString(),
									sQLiteDataReader["id_engine"].ToString(),
									sQLiteDataReader["id_engine_code"].ToString(),
									sQLiteDataReader["id_silhouette"].ToString(),
									sQLiteDataReader["id_period"].ToString()
								}),
								category = sQLiteDataReader["category"].ToString(),
								brand = sQLiteDataReader["brand"].ToString(),
								model = sQLiteDataReader["model"].ToString(),
								motor = sQLiteDataReader["engine"].ToString(),
								silhouette = sQLiteDataReader["silhouette"].ToString(),
								motorcode = sQLiteDataReader["engine_code"].ToString(),
								period = sQLiteDataReader["period"].ToString(),
								sil_id = "",
								targa = sQLiteDataReader["plate"].ToString(),
								nazione = GeoLocationHelper.Instance.GetCountryNameByISO2(sQLiteDataReader["registration_country"].ToString()),
								data_immatricolazione = sQLiteDataReader["registration_date"].ToString(),
								telaio = null,
								vin = sQLiteDataReader["VIN"].ToString(),
								idintervento = "",
								idcliente = sQLiteDataReader["id_customer"].ToString(),
								idveicolo = sQLiteDataReader["id_vehicle"].ToString(),
								kilometri = "0",
								matrix_vehicle = "0"
							};
							if (!this.Vehicles.Contains(vehicles))
							{
								this.Vehicles.Add(vehicles);
							}
						}
						result = true;
						return result;
					}
				}
			}
			catch (Exception arg)
			{
				// Unlike SearchByPlate, a failure here leaves Vehicles null rather than empty.
				this.Vehicles = null;
				TraceLogger.Instance.Error("Search plate failure.{0}{1}", new object[]
				{
					Environment.NewLine,
					arg.ToString()
				});
				result = false;
			}
			return result;
		}
	}
}
