/*
 * Shared helpers for XML documents, two database engines and PDF output. Extension methods put a
 * node into a file-backed XML document and serialize an object to XML text. Two wrappers each hold
 * one connection, to a Jet database over OLE DB or to a SQLite database. Each builds its
 * connection in the constructor and opens it when a query first needs it. A failed open sets the
 * connection to null, so later calls return null, false or -1. For a SQLite insert, a SELECT
 * derived from the INSERT or UPDATE text checks for an existing row before writing. Errors are
 * logged through TraceLogger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using pelvozo;

namespace commondatahandler
{
    public static class Extensions
    {
        /// <summary>
        /// Append node to file. This function is thread-safe.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="node"></param>
        /// <returns>Return true if append node success.</returns>
        public static bool AppendNode(this XmlDocumentEx doc, XmlNode node)
        {
            if (node == null) return false;
            // xmlNode stays null unless a replace or an append succeeds. The finally block saves
            // the file only in that case, so every early return and the catch path leave the file
            // unchanged.
            XmlNode xmlNode = null;
            try
            {
                // ImportNode with deep set copies the node and its whole subtree into this
                // document, because a node owned by another document cannot be inserted here.
                var node1 = doc.ImportNode(node, true);
                if (doc.DocumentElement == null) return false;
                // The XPath //name finds the first element with that name anywhere in the
                // document. ReplaceChild below needs that match to be a direct child of the root
                // element; a deeper match makes ReplaceChild throw, which ends in the catch and
                // returns false.
                var node2 = doc.SelectSingleNode(string.Format("//{0}", node1.Name));
                if (node2 != null)
                {
                    // An existing element of the same name is swapped for the imported one, so a
                    // second call with the same node name leaves one element rather than two.
                    xmlNode = doc.DocumentElement.ReplaceChild(node1, node2);
                    return xmlNode != null;
                }
                // No element of that name exists yet, so the node becomes the last child of the
                // root element.
                xmlNode = doc.DocumentElement.AppendChild(node1);
                return xmlNode != null;
            }
            catch (Exception ex)
            {
                // Logs the node name and the local path taken from the document's BaseURI before
                // logging the exception itself.
                TraceLogger.Instance.Error("Cannot append node {0} to file {1}. Exception follows.", node.Name, new Uri(doc.BaseURI).AbsolutePath);
                TraceLogger.Instance.Error(ex);
                return false;
            }
            finally
            {
                // Runs after the return value is fixed and writes to doc.Filename. An exception
                // from Save leaves the method, because the catch above does not cover the finally
                // block.
                if (xmlNode != null) doc.Save(doc.Filename);
            }
        }

        /// <summary>
        /// Returns true when value occurs in s under the given comparison. An empty value is found
        /// at index 0, so it gives true for any non-null s.
        /// </summary>
        public static bool Contains(this string s, string value, StringComparison comparisonType)
        {
            return s.IndexOf(value, comparisonType) >= 0;
        }

        /// <summary>
        /// Serializes obj with an XmlSerializer for its runtime type. A null obj, or a type
        /// XmlSerializer cannot handle, throws inside the try; the error is logged and the method
        /// returns an empty string.
        /// </summary>
        public static string ToXml(this object obj)
        {
            try
            {
                var namespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd namespace declarations to the root element.
                namespaces.Add(string.Empty, string.Empty);
                var stringBuilder = new StringBuilder();
                // OmitXmlDeclaration drops the leading XML declaration, so the text starts at the
                // root element.
                using (var writer = XmlWriter.Create(stringBuilder, new XmlWriterSettings
                {
                    OmitXmlDeclaration = true,
                }))
                {
                    // The writer is disposed at the end of the using block before the builder is
                    // read, which flushes any buffered output into the builder.
                    new XmlSerializer(obj.GetType()).Serialize(writer, obj, namespaces);
                }
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Wraps a single OLE DB connection to a Jet database file. The path constructor creates the
    /// connection, each query opens it if it is not open yet, and Dispose closes and disposes it.
    /// Only the constructor creates the connection. Once creation or opening fails, the property is
    /// null and the instance returns null or false from every query.
    /// </summary>
    public class MsAccessHelper : IDisposable
    {
        private readonly string _mdbPassword = string.Empty;
        private readonly string _mdbPath = string.Empty;

        /// <summary>
        /// Leaves MdbConnection null, so every query on this instance returns null or false.
        /// </summary>
        public MsAccessHelper()
        {
            _mdbPath = "";
            _mdbPassword = "";
            MdbConnection = null;
        }

        /// <summary>
        /// The connection is created here but not opened. An empty or null path leaves it null.
        /// </summary>
        public MsAccessHelper(string mdbPath, string mdbPassword = "")
        {
            _mdbPath = mdbPath;
            _mdbPassword = mdbPassword;
            if (!string.IsNullOrEmpty(mdbPath))
            {
                GetMdbConnection();
            }
        }

        /// <summary>
        /// Null when no path was given, when creating or opening the connection failed, or after a
        /// failed close.
        /// </summary>
        public System.Data.OleDb.OleDbConnection MdbConnection { get; private set; }

        /// <summary>
        /// OLE DB binds parameters by the position of the ? markers in the command text, so the
        /// order of the array decides the binding, not the name.
        /// </summary>
        public static System.Data.OleDb.OleDbParameter GetParameter(string parameterName, System.Data.DbType parameterType, object parameterValue)
        {
            return new System.Data.OleDb.OleDbParameter
            {
                ParameterName = parameterName,
                DbType = parameterType,
                Value = parameterValue
            };
        }

        /// <summary>
        /// Closes first, then disposes the connection if it is still set. A failed close has
        /// already set it to null, and then nothing is disposed.
        /// </summary>
        public void Dispose()
        {
            CloseConnection();
            if (MdbConnection == null) return;
            MdbConnection.Dispose();
        }

        /// <summary>
        /// Returns an open reader that the caller must dispose; the connection stays open
        /// afterwards. Empty text or a missing connection gives null, and a failing command is
        /// logged and rethrown.
        /// </summary>
        public System.Data.OleDb.OleDbDataReader ExecuteReader(string cmdText, params System.Data.OleDb.OleDbParameter[] cmdParameters)
        {
            if (string.IsNullOrEmpty(cmdText)) return null;
            OpenConnection();
            if (MdbConnection == null) return null;
            using (var cmd = MdbConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = cmdText;
                    // The array is null only when a caller passes null explicitly; a call with no
                    // parameters gets an empty array.
                    if (cmdParameters == null) return cmd.ExecuteReader();
                    foreach (var param in cmdParameters)
                    {
                        cmd.Parameters.Add(param);
                    }
                    return cmd.ExecuteReader();
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike ExecuteReader, a failing command here is logged and turned into null. Null can
        /// therefore mean an error, an empty result or no connection.
        /// </summary>
        public object ExecuteScalar(string cmdText, params System.Data.OleDb.OleDbParameter[] cmdParameters)
        {
            if (string.IsNullOrEmpty(cmdText)) return null;
            OpenConnection();
            if (MdbConnection == null) return null;
            using (var cmd = MdbConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = cmdText;
                    if (cmdParameters == null) return cmd.ExecuteScalar();
                    foreach (var param in cmdParameters)
                    {
                        cmd.Parameters.Add(param);
                    }
                    return cmd.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Get dataset of table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="clause">eg: WHERE XXX</param>
        /// <param name="columnList">eg: SomeColumn1, SomeColumn2, ... Default "*" value means select all column.</param>
        /// <param name="cmdParameters"></param>
        /// <returns></returns>
        public System.Data.DataSet GetDataSet(string tableName, string clause = "", string columnList = "*", params System.Data.OleDb.OleDbParameter[] cmdParameters)
        {
            // The table must exist under exactly this name, including case. With table Car and
            // clause WHERE Id = ?, the text becomes SELECT * FROM [Car] WHERE Id = ? ; and the
            // parameters are bound. Without a clause, the given parameters are dropped and an
            // empty array is passed. columnList and clause go into the SQL text as they are.
            if (!TableExists(tableName)) return null;
            return !string.IsNullOrEmpty(clause)
                    ? ExecuteDataSet(string.Format("SELECT {0} FROM [{1}] {2} {3};",
                        columnList, tableName, clause, string.Empty), cmdParameters)
                    : ExecuteDataSet(string.Format(
                        "SELECT {0} FROM [{1}];", columnList, tableName), new System.Data.OleDb.OleDbParameter[] { });
        }

        /// <summary>
        /// Get reader of table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="clause">eg: WHERE XXX</param>
        /// <param name="columnList">eg: SomeColumn1, SomeColumn2, ... Default "*" value means select all column.</param>
        /// <param name="cmdParameters"></param>
        /// <returns></returns>
        public System.Data.OleDb.OleDbDataReader GetReader(string tableName, string clause = "", string columnList = "*", params System.Data.OleDb.OleDbParameter[] cmdParameters)
        {
            // Builds the text and checks the table the same way as GetDataSet, but returns a live
            // reader that the caller must dispose. A missing table gives null.
            if (!TableExists(tableName)) return null;
            return !string.IsNullOrEmpty(clause)
                    ? ExecuteReader(string.Format("SELECT {0} FROM [{1}] {2} {3};",
                        columnList, tableName, clause, string.Empty), cmdParameters)
                    : ExecuteReader(string.Format(
                        "SELECT {0} FROM [{1}];", columnList, tableName), new System.Data.OleDb.OleDbParameter[] { });
        }

        /// <summary>
        /// Get scalar of table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="clause">eg: WHERE XXX</param>
        /// <param name="columnList">eg: SomeColumn1, SomeColumn2, ... Default "*" value means select all column.</param>
        /// <param name="cmdParameters"></param>
        /// <returns>The first column of the first row in the result set, or a null, or empty reference if the result set is empty.</returns>
        public object GetScalar(string tableName, string clause = "", string columnList = "*", params System.Data.OleDb.OleDbParameter[] cmdParameters)
        {
            // Builds the text the same way as GetDataSet. Because ExecuteScalar turns errors into
            // null, a null result may also come from a failed query.
            if (!TableExists(tableName)) return null;
            return !string.IsNullOrEmpty(clause)
                    ? ExecuteScalar(string.Format("SELECT {0} FROM [{1}] {2} {3};",
                        columnList, tableName, clause, string.Empty), cmdParameters)
                    : ExecuteScalar(string.Format(
                        "SELECT {0} FROM [{1}];", columnList, tableName), new System.Data.OleDb.OleDbParameter[] { });
        }

        /// <summary>
        /// Check if a table exists or not
        /// </summary>
        /// <param name="tableToFind">Table name to find.</param>
        /// <returns>Return true if a table exists. Otherwise false.</returns>
        public bool TableExists(string tableToFind)
        {
            if (string.IsNullOrEmpty(tableToFind)) return false;

            try
            {
                OpenConnection();
                // OpenConnection sets a connection that could not be opened to null, so the check
                // then reports false.
                if (MdbConnection == null) return false;

                // GetSchema("Tables") lists every table-like object. The filter keeps only rows
                // whose TABLE_TYPE is TABLE, so views and other types are skipped. Names are
                // compared ordinally, so case matters.
                object count = MdbConnection.GetSchema("Tables").Select("TABLE_TYPE = 'TABLE'")
                    .Count(dataRow => dataRow["TABLE_NAME"].ToString().Equals(tableToFind, StringComparison.Ordinal));

                // count is a boxed int, and Equals(1) is true only when exactly one table matched.
                return count.Equals(1);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Closes only an open connection. If Close throws, the error is logged and the property is
        /// set to null, which makes Dispose skip disposing it and every later query return null.
        /// </summary>
        private void CloseConnection()
        {
            if (MdbConnection == null || MdbConnection.State != System.Data.ConnectionState.Open) return;
            try
            {
                MdbConnection.Close();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                MdbConnection = null;
            }
        }

        /// <summary>
        /// Fills a new DataSet through a data adapter on the connection already opened above. The
        /// adapter leaves a connection it found open still open. Errors are logged and rethrown.
        /// </summary>
        private System.Data.DataSet ExecuteDataSet(string cmdText, params System.Data.OleDb.OleDbParameter[] cmdParameters)
        {
            if (string.IsNullOrEmpty(cmdText)) return null;
            OpenConnection();
            if (MdbConnection == null) return null;
            using (var cmd = MdbConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = cmdText;
                    if (cmdParameters != null)
                    {
                        foreach (var param in cmdParameters)
                        {
                            cmd.Parameters.Add(param);
                        }
                    }
                    using (var adapter = new System.Data.OleDb.OleDbDataAdapter(cmd))
                    {
                        var dataSet = new System.Data.DataSet();
                        adapter.Fill(dataSet);
                        return dataSet;
                    }
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Chooses between two Jet connection strings. With no password, it logs in as the admin
        /// user with a blank user password; otherwise the password is passed as the database
        /// password. A connection string the constructor rejects leaves the connection null.
        /// </summary>
        private void GetMdbConnection()
        {
            if (!File.Exists(_mdbPath)) MdbConnection = null;
            try
            {
                MdbConnection = string.IsNullOrEmpty(_mdbPassword)
                    ? new System.Data.OleDb.OleDbConnection(string.Format(
                        "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};User Id=admin;Password=;", _mdbPath))
                    : new System.Data.OleDb.OleDbConnection(string.Format(
                        "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1};", _mdbPath, _mdbPassword));
            }
            catch
            {
                MdbConnection = null;
            }
        }

        /// <summary>
        /// Called at the start of every query to open the connection lazily. A failure is logged
        /// and sets the connection to null, and nothing recreates it later, so the instance stays
        /// unusable.
        /// </summary>
        private void OpenConnection()
        {
            try
            {
                if (MdbConnection == null) return;
                if (MdbConnection.State == System.Data.ConnectionState.Open) return;
                MdbConnection.Open();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                MdbConnection = null;
            }
        }
    }

    /// <summary>
    /// Turns an HTML file into a PDF beside it through NReco's wrapper around the wkhtmltopdf
    /// executable.
    /// </summary>
    public sealed class PdfHelper
    {
        /// <summary>
        /// Shared by all calls. Each ConvertHtmlDocToPdf run sets it in its finally block, whether
        /// or not the conversion worked. An AutoResetEvent that is set while nothing waits stays
        /// signaled until one wait consumes it.
        /// </summary>
        private static System.Threading.EventWaitHandle safeWaitHandle = new System.Threading.AutoResetEvent(false);

        /// <summary>
        /// Convert Html document (*.htm, *.html) to pdf document by using dotnetmodules/wkhtmltopdf.exe
        /// </summary>
        /// <param name="htmlFilePath">
        /// Html file path
        /// </param>
        public static string ConvertHtmlDocToPdf(string htmlFilePath)
        {
            try
            {
                // The PDF goes beside the HTML file with the same base name, for example
                // C:\r\job.htm gives C:\r\job.pdf. GetFullPath resolves a relative input against
                // the current directory.
                var pdfFullName = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(htmlFilePath), Path.GetFileNameWithoutExtension(htmlFilePath) + ".pdf"));
                var pdfConverter = new NReco.PdfGenerator.HtmlToPdfConverter();
                // The converter executable is looked up under the program's folder, not the current
                // directory (a host that runs no entry assembly has the same base folder).
                pdfConverter.WkHtmlToPdfExeName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dotnetmodules\\wkhtmltopdf.exe");
                // Renders htmlFilePath into pdfFullName; the second argument is left null.
                pdfConverter.GeneratePdfFromFile(htmlFilePath, null, pdfFullName);

                return pdfFullName;
            }
            catch (Exception ex)
            {
                // A failure returns an empty string rather than throwing, so callers must test the
                // result before using it as a path.
                TraceLogger.Instance.Error("Converting html document " + htmlFilePath + " to pdf error." + Environment.NewLine, ex);
                return string.Empty;
            }
            finally
            {
                if (safeWaitHandle != null) safeWaitHandle.Set();
            }
        }

        /// <summary>
        /// Convert html document to pdf on a background thread and wait until it is done.
        /// </summary>
        /// <param name="htmlFilePath"></param>
        /// <returns></returns>
        [Obsolete]
        public static string ConvertHtmlDocToPdfAsync(string htmlFilePath)
        {
            try
            {
                var pdfFullName = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(htmlFilePath), Path.GetFileNameWithoutExtension(htmlFilePath) + ".pdf"));
                var pdfConverter = new NReco.PdfGenerator.HtmlToPdfConverter();
                // GetEntryAssembly returns null when the process has no managed entry assembly.
                // This line then throws, and the method returns an empty string.
                pdfConverter.WkHtmlToPdfExeName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "dotnetmodules\\wkhtmltopdf.exe");
                // The caller blocks until the background conversion thread ends. The path
                // returned below is computed beforehand and comes back even if the
                // conversion failed.
                var conversionThread = new System.Threading.Thread(() => ConvertHtmlDocToPdf(htmlFilePath)) { IsBackground = true };
                conversionThread.Start();
                conversionThread.Join();

                return pdfFullName;
            }
            catch (Exception ex)
            {
                // This catch covers only work on the calling thread, such as building paths and
                // starting the thread. Errors during the conversion are caught inside
                // ConvertHtmlDocToPdf itself.
                TraceLogger.Instance.Error("Converting html document " + htmlFilePath + " to pdf error." + Environment.NewLine, ex);
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Holds SQL format strings and derives, from an INSERT or UPDATE statement, a SELECT that
    /// finds the row that statement writes.
    /// </summary>
    public class CommandTemplate
    {
        public const string TABLE_SELECT_FORMAT = "SELECT {0} FROM [{1}];";
        /// <summary>
        /// Slots are {0} columns, {1} table, {2} clause and {3} trailing text. Callers here pass an
        /// empty {3}, which leaves a space before the semicolon.
        /// </summary>
        public const string TABLE_SELECT_WITH_CLAUSE_FORMAT = "SELECT {0} FROM [{1}] {2} {3};";
        public const string TABLE_DELETE_FORMAT = "DELETE FROM [{0}];";
        public const string TABLE_DELETE_WITH_CLAUSE_FORMAT = "DELETE FROM [{0}] {1};";
        public const string TABLE_UPDATE_FORMAT = "UPDATE [{0}] SET {1};";
        public const string TABLE_UPDATE_WITH_CLAUSE_FORMAT = "UPDATE [{0}] SET {1} {2};";
        public const string TABLE_INSERT_FORMAT = "INSERT INTO [{0}] ({1}) VALUES ({2});";

        /// <summary>
        /// Accepts only the two statement shapes the regular expressions below describe, each
        /// ending in a semicolon. Anything else, such as DELETE, gives an empty string. The SELECT
        /// it returns has no trailing semicolon, so it can be nested inside RECORD_EXISTS_FORMAT.
        /// </summary>
        public static string GetSelectCmdFromInsertOrUpdateCmd(string insertOrUpdateCmdText, IEnumerable<System.Data.SQLite.SQLiteParameter> paramsList = null)
        {
            // Get rid of params from statement
            if (paramsList != null)
            {
                // Each parameter name in the text is replaced by its value's ToString, for example
                // @id with value 7 becomes 7. Values are not quoted. Callers that bind parameters
                // separately pass no list and keep the names in the text.
                insertOrUpdateCmdText = paramsList.Aggregate(insertOrUpdateCmdText, (current, param) => current.Replace(param.ParameterName, param.Value.ToString()));
            }

            // Matches INSERT INTO [Table] (columns) VALUES (values); where the table name has only
            // word characters and nothing follows the final semicolon. Case is ignored.
            var insert = new Regex(@"^(?<insert_clause>INSERT INTO)\s+\[(?<table_name>\w+)\]\s+\((?<column_list>.+)\)\s+(?<values_clause>VALUES)\s+\((?<values_list>.+)\)\;$", RegexOptions.IgnoreCase);
            // Matches UPDATE [Table] SET col = value with an optional WHERE, ending in a
            // semicolon. The SET part holds exactly one assignment, and its value cannot contain
            // whitespace because the value character class has none.
            var update = new Regex(@"^(?<update_clause>UPDATE)\s+\[(?<table_name>\w+)\]\s+(?<set_clause>SET)\s+(?<set_condition>\w+\s*\=\s*[\w\.\'\;\,@:\$]+)(\s+(?<where_clause>WHERE\s+(?<where_condition>.+)))*\;$", RegexOptions.IgnoreCase);

            if (insert.Match(insertOrUpdateCmdText).Success)
            {
                var columnList = insert.Match(insertOrUpdateCmdText).Groups["column_list"].Value;
                var valueList = insert.Match(insertOrUpdateCmdText).Groups["values_list"].Value;
                var tableName = insert.Match(insertOrUpdateCmdText).Groups["table_name"].Value;

                // The column count must equal the number of pieces the value list splits into at
                // "),(". For example, (Name) VALUES (@name) gives 1 and 1. (Id, Name) VALUES (1,
                // 'a') gives 2 and 1, and returns an empty string.
                var columnCount = columnList.Split(new[] { ',' }).Length;
                if (!columnCount.Equals(valueList.Split(new[] { "),(" }, StringSplitOptions.RemoveEmptyEntries).Length))
                    return string.Empty;

                var whereClause = "WHERE ";
                var columns = columnList.Split(new[] { ',' });
                var values = valueList.Split(new[] { "),(" }, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 0; i < columns.Length; i++)
                {
                    // Pairs each column with its value, stripping parentheses left on either end;
                    // for example, Name and @name add "Name = @name AND ".
                    whereClause += string.Format("{0} = {1} AND ", columns[i].Trim(new[] { '(', ')' }), values[i].Trim(new[] { '(', ')' }));
                }
                // Remove latest occurence of " AND"
                if (!string.IsNullOrEmpty(whereClause))
                    whereClause = whereClause.Substring(0, whereClause.LastIndexOf(" AND", StringComparison.OrdinalIgnoreCase));

                // 'SELECT' COMMAND
                var selectCmdText = string.Format(TABLE_SELECT_WITH_CLAUSE_FORMAT, "*", tableName, whereClause, string.Empty);
                // Example: INSERT INTO [Car] (Name) VALUES (@name); gives the clause WHERE Name =
                // @name. The format gives SELECT * FROM [Car] WHERE Name = @name ; and trimming
                // the semicolon and the space leaves SELECT * FROM [Car] WHERE Name = @name.
                return selectCmdText.TrimEnd(new[] { ';' }).Trim();
            }

            if (update.Match(insertOrUpdateCmdText).Success)
            {
                var setCondition = update.Match(insertOrUpdateCmdText).Groups["set_condition"].Value;
                var whereCondition = update.Match(insertOrUpdateCmdText).Groups["where_condition"].Value;
                var tableName = update.Match(insertOrUpdateCmdText).Groups["table_name"].Value;
                // The SELECT looks for rows that already hold the SET value, plus the original
                // WHERE condition if there is one. For example, UPDATE [Car] SET Name = 'x' WHERE
                // Id = 3; gives SELECT * FROM [Car] WHERE Name = 'x' AND Id = 3.
                var whereClause = string.IsNullOrEmpty(whereCondition)
                    ? string.Format("WHERE {0}", setCondition)
                    : string.Format("WHERE {0} AND {1}", setCondition, whereCondition);

                // 'SELECT' COMMAND
                var selectCmdText = string.Format(TABLE_SELECT_WITH_CLAUSE_FORMAT, "*", tableName, whereClause, string.Empty);
                return selectCmdText.TrimEnd(new[] { ';' }).Trim();
            }

            return string.Empty;
        }
    }

    public class SQLiteCommandTemplate : CommandTemplate
    {
        public const string TABLE_GET_COLUMNS_FORMAT = "PRAGMA table_info({0});";
        /// <summary>
        /// sqlite_sequence is SQLite's internal table for AUTOINCREMENT counters, so it is left out
        /// of the list of user tables.
        /// </summary>
        public const string TABLE_GET_TABLES = "SELECT tbl_name FROM [sqlite_master] WHERE type = 'table' AND name <> 'sqlite_sequence';";
        /// <summary>
        /// Returns the name when a table of that name exists and no row otherwise, so ExecuteScalar
        /// yields null for a missing table.
        /// </summary>
        public const string TABLE_EXISTS = "SELECT name FROM [sqlite_master] WHERE type = 'table' AND tbl_name = @table_name;";
        /// <summary>
        /// Wraps a SELECT that has no trailing semicolon. EXISTS yields 1 when at least one row
        /// matches and 0 otherwise.
        /// </summary>
        public const string RECORD_EXISTS_FORMAT = "SELECT EXISTS({0} LIMIT 1);";
    }

    /// <summary>
    /// Wraps one SQLite connection. The constructor creates it and each query opens it lazily; a
    /// failure sets it to null, as in the OLE DB helper. Here ExecuteScalar and ExecuteReader
    /// rethrow errors. Members are protected so subclasses can reuse the connection handling and
    /// the existing-record check.
    /// </summary>
    public class SQLiteHelper : IDisposable
    {
        protected readonly string password = string.Empty;
        protected readonly string path = string.Empty;

        /// <summary>
        /// The connection is only built here. An empty or null path leaves SQLiteConnection null,
        /// so queries return null or -1. poolingEnabled goes straight into the connection string.
        /// </summary>
        public SQLiteHelper(string path, string password = "", bool poolingEnabled = false)
        {
            this.path = path;
            this.password = password;
            if (!string.IsNullOrEmpty(path))
            {
                GetSQLiteConnection(poolingEnabled);
            }
        }

        /// <summary>
        /// The protected setter lets OpenConnection, CloseConnection, GetSQLiteConnection and any
        /// subclass replace the connection or set it to null.
        /// </summary>
        public System.Data.SQLite.SQLiteConnection SQLiteConnection { get; protected set; }

        /// <summary>
        /// SQLite matches this parameter by name against the @ markers in the command text, so the
        /// name must include the marker exactly as written there.
        /// </summary>
        public static System.Data.SQLite.SQLiteParameter GetParameter(string parameterName, System.Data.DbType parameterType, object parameterValue)
        {
            return new System.Data.SQLite.SQLiteParameter
            {
                ParameterName = parameterName,
                DbType = parameterType,
                Value = parameterValue
            };
        }

        /// <summary>
        /// Copies this connection's main database into destination's main database. Failures are
        /// logged and not rethrown, so the call itself does not tell the caller whether the copy
        /// happened.
        /// </summary>
        public void BackupDatabase(System.Data.SQLite.SQLiteConnection destination)
        {
            try
            {
                // Both ends must be open, as the other queries open theirs lazily.
                OpenConnection();
                if (SQLiteConnection == null) return;
                if (destination.State != System.Data.ConnectionState.Open) destination.Open();
                // A page count of -1 copies the whole database in one step. No progress callback
                // is given, and the last argument is the retry delay.
                SQLiteConnection.BackupDatabase(destination, "main", "main", -1, null, -1);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Backup db to '{0}' failure.{1}{2}", destination.DataSource, Environment.NewLine, ex);
            }
        }

        /// <summary>
        /// Closes, disposes, then forces a garbage collection. If a failed close has set the
        /// connection to null, disposal is skipped.
        /// </summary>
        public void Dispose()
        {
            CloseConnection();
            if (SQLiteConnection == null) return;
            SQLiteConnection.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Fills a new DataSet from the command. Returns null for empty text or no connection;
        /// errors are logged and rethrown.
        /// </summary>
        public System.Data.DataSet ExecuteDataSet(string cmdText, params System.Data.SQLite.SQLiteParameter[] cmdParameters)
        {
            if (string.IsNullOrEmpty(cmdText)) return null;
            OpenConnection();
            if (SQLiteConnection == null) return null;
            using (var cmd = SQLiteConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = cmdText;
                    if (cmdParameters != null)
                    {
                        foreach (var param in cmdParameters)
                        {
                            cmd.Parameters.Add(param);
                        }
                    }
                    using (var adapter = new System.Data.SQLite.SQLiteDataAdapter(cmd))
                    {
                        var dataSet = new System.Data.DataSet();
                        adapter.Fill(dataSet);
                        return dataSet;
                    }
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// This method returns number of rows affected.
        /// </summary>
        /// <param name="cmdText"></param>
        /// <param name="cmdParameters"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string cmdText, params System.Data.SQLite.SQLiteParameter[] cmdParameters)
        {
            // An empty table name skips the table-existence check in the overload below.
            return ExecuteNonQuery(string.Empty, cmdText, cmdParameters);
        }

        /// <summary>
        /// This method returns number of rows affected.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="cmdText"></param>
        /// <param name="cmdParameters"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string tableName, string cmdText, params System.Data.SQLite.SQLiteParameter[] cmdParameters)
        {
            // Returns -1 for a missing table, empty text or no connection, each with a warning. A
            // command that fails while running is logged and rethrown instead.
            if (!string.IsNullOrEmpty(tableName) && !TableExists(tableName))
            {
                TraceLogger.Instance.Warning("Table {0} not found.", tableName);
                return -1;
            }
            if (string.IsNullOrEmpty(cmdText))
            {
                TraceLogger.Instance.Warning("Empty command text.");
                return -1;
            }
            OpenConnection();
            if (SQLiteConnection == null)
            {
                TraceLogger.Instance.Warning("Connection to database not created.");
                return -1;
            }
            var cmd = SQLiteConnection.CreateCommand();
            try
            {
                cmd.CommandText = cmdText;
                if (cmdParameters != null)
                {
                    foreach (var param in cmdParameters)
                    {
                        cmd.Parameters.Add(param);
                    }
                }
                // Returns the number of rows the statement changed.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// This method returns number of rows affected. If there is existing record in DB, it returns its primary key value.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="cmdText"></param>
        /// <param name="existingPKValue"></param>
        /// <param name="cmdParameters"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string tableName, string cmdText, out long existingPKValue, params System.Data.SQLite.SQLiteParameter[] cmdParameters)
        {
            // Stays -1 on the early returns and when the statement runs normally; it changes only
            // when an existing row is found.
            existingPKValue = -1;
            if (!string.IsNullOrEmpty(tableName) && !TableExists(tableName))
            {
                TraceLogger.Instance.Warning("Table {0} not found.", tableName);
                return -1;
            }
            if (string.IsNullOrEmpty(cmdText))
            {
                TraceLogger.Instance.Warning("Empty command text.");
                return -1;
            }
            OpenConnection();
            if (SQLiteConnection == null)
            {
                TraceLogger.Instance.Warning("Connection to database not created.");
                return -1;
            }
            // cmd gets the original parameters but runs only if no existing row is found. The
            // existence check and the lookup use clones, so these parameter objects are not
            // attached to a second command.
            var cmd = SQLiteConnection.CreateCommand();
            try
            {
                cmd.CommandText = cmdText;
                if (cmdParameters != null)
                {
                    foreach (var param in cmdParameters)
                    {
                        cmd.Parameters.Add(param);
                    }
                }

                // If SQLite DB do have this record
                if (CheckForExistingRecord(cmdText, cmdParameters))
                {
                    // 'SELECT' COMMAND
                    var selectCmdText = CommandTemplate.GetSelectCmdFromInsertOrUpdateCmd(cmdText);
                    // Select record in SQLite and apply its primary key value
                    using (var reader = ExecuteReader(selectCmdText, CloneParameters(cmdParameters)))
                    {
                        // The SELECT derived from cmdText keeps the parameter names and binds its
                        // own clones; for example, INSERT INTO [Car] (Name) VALUES (@name); looks
                        // for rows with Name = @name. If no row comes back, control falls through
                        // and the statement runs.
                        if (reader.Read())
                        {
                            var pkColIndex = GetTablePKColumnIndex(tableName);
                            // Returns 1 and the key when the value parses as a long. Otherwise it
                            // returns -1, and TryParse has set existingPKValue to 0. The insert or
                            // update itself does not run on this path.
                            return long.TryParse(reader.GetValue(pkColIndex).ToString(), out existingPKValue) 
                                ? 1   // Number of record affected is 1
                                : -1; // Number of record affected is -1
                        }
                    }
                }
                // No existing row was found, so the statement runs and the count of changed rows
                // is returned.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns a live reader that the caller must dispose, or null for empty text or no
        /// connection. A failing command is logged and rethrown.
        /// </summary>
        public System.Data.SQLite.SQLiteDataReader ExecuteReader(string cmdText, params System.Data.SQLite.SQLiteParameter[] cmdParameters)
        {
            if (string.IsNullOrEmpty(cmdText)) return null;
            OpenConnection();
            if (SQLiteConnection == null) return null;
            using (var cmd = SQLiteConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = cmdText;
                    if (cmdParameters != null)
                    {
                        foreach (var param in cmdParameters)
                        {
                            cmd.Parameters.Add(param);
                        }
                    }
                    return cmd.ExecuteReader();
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when there is no row. Errors are
        /// logged and rethrown, unlike the OLE DB helper's version.
        /// </summary>
        public object ExecuteScalar(string cmdText, params System.Data.SQLite.SQLiteParameter[] cmdParameters)
        {
            if (string.IsNullOrEmpty(cmdText)) return null;
            OpenConnection();
            if (SQLiteConnection == null) return null;
            using (var cmd = SQLiteConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = cmdText;
                    if (cmdParameters != null)
                    {
                        foreach (var param in cmdParameters)
                        {
                            cmd.Parameters.Add(param);
                        }
                    }
                    return cmd.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    TraceLogger.Instance.Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Check if a table exists or not
        /// </summary>
        /// <param name="tableToFind">Table name to find.</param>
        /// <returns>Return true if a table exists. Otherwise false.</returns>
        public bool TableExists(string tableToFind)
        {
            if (string.IsNullOrEmpty(tableToFind)) return false;
            try
            {
                // The name is bound as @table_name and matched by SQLite. The returned name is
                // then compared again under InvariantCulture. An empty name, a missing table or
                // any error gives false.
                var param = GetParameter("@table_name", System.Data.DbType.String, tableToFind);
                var result = ExecuteScalar(SQLiteCommandTemplate.TABLE_EXISTS, param);
                return result != null && result.ToString().Equals(tableToFind, StringComparison.InvariantCulture);
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Tells whether the row an INSERT or UPDATE would write already exists. Text containing
        /// neither INSERT INTO nor UPDATE, in any case, gives false, as does text the SELECT
        /// derivation cannot parse. Otherwise it runs the derived SELECT inside EXISTS with LIMIT
        /// 1, using cloned parameters. Errors are logged and rethrown.
        /// </summary>
        protected bool CheckForExistingRecord(string cmdText, IEnumerable<System.Data.SQLite.SQLiteParameter> cmdParameters = null)
        {
            try
            {
                if (!cmdText.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("INSERT INTO") &&
                    !cmdText.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture).Contains("UPDATE"))
                    return false;

                // No parameter list is passed, so the parameter names stay in the derived SELECT
                // and are bound to the clones below.
                var selectCmdText = CommandTemplate.GetSelectCmdFromInsertOrUpdateCmd(cmdText);
                if (string.IsNullOrEmpty(selectCmdText))
                    return false;

                var commandText = string.Format(SQLiteCommandTemplate.RECORD_EXISTS_FORMAT, selectCmdText);

                int existFlag;
                // EXISTS yields 0 or 1. Only 1 counts as present, and a result that does not parse
                // as an integer counts as absent.
                return int.TryParse(ExecuteScalar(commandText, CloneParameters(cmdParameters)).ToString(), out existFlag)
                    ? existFlag == 1
                    : false;
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Copies each parameter through Clone so the copy can join a new command's collection. A
        /// null input returns null.
        /// </summary>
        private static System.Data.SQLite.SQLiteParameter[] CloneParameters(IEnumerable<System.Data.SQLite.SQLiteParameter> cmdParameters)
        {
            return cmdParameters == null
                ? null
                : cmdParameters.Select(p => (System.Data.SQLite.SQLiteParameter)p.Clone()).ToArray();
        }

        /// <summary>
        /// Closes only an open connection. A failed close is logged and sets the property to null.
        /// </summary>
        protected void CloseConnection()
        {
            try
            {
                if (SQLiteConnection == null) return;
                if (SQLiteConnection.State != System.Data.ConnectionState.Open) return;
                SQLiteConnection.Close();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                SQLiteConnection = null;
            }
        }

        /// <summary>
        /// Builds the connection string and the connection without opening it. SetPassword gives
        /// the password the connection uses when it opens. Any exception here leaves the connection
        /// null.
        /// </summary>
        protected void GetSQLiteConnection(bool poolingEnabled)
        {
            if (!File.Exists(path)) SQLiteConnection = null;
            // With synchronous off and an in-memory journal, a crash or power loss during a write
            // can corrupt the database file. ISO8601 stores DateTime values as text. Foreign keys
            // stay unenforced, as SQLite's default is, also where the native library turns them on
            // (a work of a vehicle with no customer is linked with customer id 0).
            string connectionString = new System.Data.SQLite.SQLiteConnectionStringBuilder
            {
                DataSource = path,
                ForeignKeys = false,
                SyncMode = System.Data.SQLite.SynchronizationModes.Off,
                JournalMode = System.Data.SQLite.SQLiteJournalModeEnum.Memory,
                Pooling = poolingEnabled,
                DateTimeFormat = System.Data.SQLite.SQLiteDateFormats.ISO8601
            }.ConnectionString;
            try
            {
                SQLiteConnection = new System.Data.SQLite.SQLiteConnection(connectionString);
                SQLiteConnection.SetPassword(password);
            }
            catch
            {
                SQLiteConnection = null;
            }
        }

        protected int GetTablePKColumnIndex(string tableName)
        {
            try
            {
                using (var dataSet = ExecuteDataSet(string.Format(SQLiteCommandTemplate.TABLE_GET_COLUMNS_FORMAT, tableName)))
                {
                    // SQLite returns both fields as 64-bit integers, hence Field<Int64> before the
                    // conversion to int.
                    return Convert.ToInt32(dataSet.Tables[0].AsEnumerable()
                        .Where(c => c.Field<Int64>("pk") == 1).Select(c => c.Field<Int64>("cid")).First());
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error(ex);
                return 0;
            }
        }

        /// <summary>
        /// Called at the start of every query. A failure is logged with the path and sets the
        /// connection to null. Nothing recreates it, so later queries return null or -1.
        /// </summary>
        protected void OpenConnection()
        {
            try
            {
                if (SQLiteConnection == null) return;
                if (SQLiteConnection.State == System.Data.ConnectionState.Open) return;
                SQLiteConnection.Open();
            }
            catch (Exception ex)
            {
                TraceLogger.Instance.Error("Open connection to db '{0}' failure.{1}{2}", path, Environment.NewLine, ex);
                SQLiteConnection = null;
            }
        }
    }
}
