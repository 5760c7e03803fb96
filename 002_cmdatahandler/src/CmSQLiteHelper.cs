/*
 * Creates the application's SQLite database layout on a connection built from the base helper.
 * Constructors pick the database file, which by default comes from PathResolver.SQLiteDbPath, plus
 * the pooling choice. InitializeDatabase opens the connection, reads the list of existing tables
 * once, creates each missing table, and then compacts the file. Any exception is logged and
 * reported as false rather than thrown.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SQLite;

using commondatahandler;

#endregion Using Directives

namespace cmdatahandler
{
	/// <summary>
	/// Database related helper class
    /// <para>Project: CarManager</para>
    /// <para>Version: 1.0</para>
    /// <para>Date: 02.05.14</para>
    /// <para>Revision history: 1.0:CarManager</para>
	/// </summary>
	public class CmSQLiteHelper : SQLiteHelper
	{
        #region CTors

        /// <summary>
        /// Custom CTor.
        /// </summary>
        /// <param name="poolingEnabled">[optional] Pooling option</param>
        public CmSQLiteHelper(bool poolingEnabled = false)
			: base(PathResolver.SQLiteDbPath, "<DB_PASSWORD>", poolingEnabled)
		{
		}

        /// <summary>
        /// Custom CTor.
        /// </summary>
        /// <param name="dataSourceFilePath">Database path</param>
        /// <param name="poolingEnabled">Pooling option</param>
        public CmSQLiteHelper(string dataSourceFilePath, bool poolingEnabled = false)
            : base(dataSourceFilePath, "<DB_PASSWORD>", poolingEnabled)
		{
		}

        #endregion CTors

        #region Public methods

        /// <summary>
        /// Initializes the database, creating needed tables, and compacts it.
        /// </summary>
        /// <returns>Flag indicating operation result</returns>
        public bool InitializeDatabase()
        {
            try
            {
                OpenConnection();
                // The table list is read once before any CREATE runs, so later checks test this
                // snapshot; each name is checked only once, so the snapshot is enough.
                DataTable schema = SQLiteConnection.GetSchema("Tables");

                // Each table is created only when its name is absent; an existing table is left as
                // it is, even if its columns differ from the statement below.
                if (schema.Select("TABLE_NAME = 'tbl_customer'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE tbl_customer (id INTEGER NOT NULL PRIMARY KEY, surname TEXT, name TEXT, " +
                        "business_name TEXT, tax_code_VATIN TEXT, address TEXT, zipcode TEXT, town TEXT, district TEXT, country TEXT, " +
                        "phone_no TEXT, mobile_no TEXT, email TEXT, registration_date TEXT);");
                }
                // SQLite accepts a foreign key to a table that does not exist yet, so
                // tbl_operation can be created before tbl_work.
                if (schema.Select("TABLE_NAME = 'tbl_operation'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE tbl_operation (id INTEGER NOT NULL PRIMARY KEY, operation_type INTEGER, " +
                        "datetime_start TEXT, datetime_end TEXT, operation_reason TEXT, notes TEXT, attachments TEXT, result INTEGER, " +
                        "id_work INTEGER NOT NULL, " +
                        "FOREIGN KEY (id_work) REFERENCES tbl_work (id));");
                }
                if (schema.Select("TABLE_NAME = 'tbl_vehicle'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE tbl_vehicle (id INTEGER NOT NULL PRIMARY KEY, plate TEXT, VIN TEXT, " +
                        "registration_date TEXT, registration_country TEXT, notes TEXT, insertion_date TEXT, category TEXT, " +
                        "brand TEXT, model TEXT, engine TEXT, engine_code TEXT, silhouette TEXT, period TEXT);");
                }
                // id_period is this table's primary key and is the column that
                // tbl_vv_linked.id_period refers to.
                if (schema.Select("TABLE_NAME = 'tbl_vehicle_variant'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE tbl_vehicle_variant (sub_category INTEGER, category INTEGER, id_brand INTEGER, " +
                        "id_model INTEGER, id_engine INTEGER, id_engine_code INTEGER, id_silhouette INTEGER, id_period INTEGER PRIMARY KEY NOT NULL);");
                }
                // Each row links one vehicle variant (by id_period) to one vehicle in tbl_vehicle.
                if (schema.Select("TABLE_NAME = 'tbl_vv_linked'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE tbl_vv_linked (id INTEGER NOT NULL PRIMARY KEY, id_period INTEGER NOT NULL, " +
                        "id_vehicle INTEGER NOT NULL, db_vers TEXT, idc4_vers TEXT, FOREIGN KEY (id_period) REFERENCES tbl_vehicle_variant (id_period), " +
                        "FOREIGN KEY (id_vehicle) REFERENCES tbl_vehicle (id));");
                }
                if (schema.Select("TABLE_NAME = 'tbl_work'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE tbl_work (id INTEGER NOT NULL PRIMARY KEY, registration_date TEXT, km INTEGER, " +
                        "status INTEGER, operator TEXT, work_reason TEXT, notes TEXT);");
                }
                // Links a vehicle to a customer; id_work may stay NULL when no work exists yet,
                // and archived defaults to 0.
                if (schema.Select("TABLE_NAME = 'v_c_w'").Length == 0)
                {
                    ExecuteNonQuery("CREATE TABLE v_c_w (id INTEGER NOT NULL PRIMARY KEY, id_vehicle INTEGER NOT NULL, " +
                        "id_customer INTEGER NOT NULL, id_work INTEGER DEFAULT NULL, archived BOOL NOT NULL DEFAULT 0, " +
                        "FOREIGN KEY (id_vehicle) REFERENCES tbl_vehicle (id), FOREIGN KEY (id_customer) REFERENCES tbl_customer (id), " +
                        "FOREIGN KEY (id_work) REFERENCES tbl_work (id));");
                }

                // VACUUM rebuilds the database file to free unused pages; it runs on every call,
                // even when no table was created.
                ExecuteNonQuery("VACUUM;");
                return true;
            }
            catch (Exception e)
            {
                // Failures in opening, reading the schema, creating tables or compacting all end
                // here, so the caller only sees false.
                pelvozo.TraceLogger.Instance.Error("Initializing cm database failure. {0}{1}", Environment.NewLine, e.ToString());
                return false;
            }
        }

        #endregion Public methods
	}
}
