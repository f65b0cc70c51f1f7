/*
 * Wraps an SQLite database file in static helpers that build SQL text from field lists and values,
 * run it, and return rows, single values, row counts or new row ids. Each data method passes a
 * delegate to RunInConnection. That uses an open connection from the pool if AddToPool has placed
 * the file there, and otherwise opens a temporary connection for that one call. Errors are not
 * thrown to callers; they are stored in the shared _LastError field, copied into each method's
 * strErrorMessage, and can be checked through HasErrors and LastError. Literals are written into
 * the SQL through ToString rather than bound as parameters, except in the DataTable overload of
 * CreateInsertCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using braraVia.Common;
using System.IO;
using System.Data.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows.Forms;

namespace braraVia.ADO
{
    /// <summary>
    /// All members are static, so the pool, the type map and the last error message are shared by
    /// every caller in the process.
    /// </summary>
    public static class SQLite
    {
        #region static stuff
        /// <summary>
        /// Byte codes of the characters that ToString rewrites as char(n) pieces inside a quoted
        /// literal. The apostrophe must stay first: each later replacement inserts new apostrophes
        /// such as '||char(9)||', and these must not be rewritten again.
        /// </summary>
        private static byte[] CharsToConvert;
        /// <summary>
        /// Runs once before the first use of any member, so CharsToConvert and TypeMapping are
        /// filled before ToString or ToDbType can read them, even though TypeMapping is declared
        /// further down.
        /// </summary>
        static SQLite()
        {
            CharsToConvert = new byte[] 
            {
                0x27,   // '
                0x22,   // "
                0x09,   // Tab
                0x0a,   // LineFeed
                0x0b,   // Vertifal Tab
                0x0c,   // Form Feed (? new Page)
                0x0d    // Carriage Return
            };
            // Maps CLR column types to the DbType used for insert parameters. Each nullable form
            // maps to the same DbType as its plain type, and both byte[] and
            // System.Data.Linq.Binary map to Binary.
            TypeMapping = new Dictionary<Type, DbType>();
            TypeMapping[typeof(Byte)] = DbType.Byte;
            TypeMapping[typeof(SByte)] = DbType.SByte;
            TypeMapping[typeof(Int16)] = DbType.Int16;
            TypeMapping[typeof(UInt16)] = DbType.UInt16;
            TypeMapping[typeof(Int32)] = DbType.Int32;
            TypeMapping[typeof(UInt32)] = DbType.UInt32;
            TypeMapping[typeof(Int64)] = DbType.Int64;
            TypeMapping[typeof(UInt64)] = DbType.UInt64;
            TypeMapping[typeof(Single)] = DbType.Single;
            TypeMapping[typeof(Double)] = DbType.Double;
            TypeMapping[typeof(Decimal)] = DbType.Decimal;
            TypeMapping[typeof(Boolean)] = DbType.Boolean;
            TypeMapping[typeof(String)] = DbType.String;
            TypeMapping[typeof(Char)] = DbType.StringFixedLength;
            TypeMapping[typeof(Guid)] = DbType.Guid;
            TypeMapping[typeof(DateTime)] = DbType.DateTime;
            TypeMapping[typeof(DateTimeOffset)] = DbType.DateTimeOffset;
            TypeMapping[typeof(Byte[])] = DbType.Binary;
            TypeMapping[typeof(Byte?)] = DbType.Byte;
            TypeMapping[typeof(SByte?)] = DbType.SByte;
            TypeMapping[typeof(Int16?)] = DbType.Int16;
            TypeMapping[typeof(UInt16?)] = DbType.UInt16;
            TypeMapping[typeof(Int32?)] = DbType.Int32;
            TypeMapping[typeof(UInt32?)] = DbType.UInt32;
            TypeMapping[typeof(Int64?)] = DbType.Int64;
            TypeMapping[typeof(UInt64?)] = DbType.UInt64;
            TypeMapping[typeof(Single?)] = DbType.Single;
            TypeMapping[typeof(Double?)] = DbType.Double;
            TypeMapping[typeof(Decimal?)] = DbType.Decimal;
            TypeMapping[typeof(Boolean?)] = DbType.Boolean;
            TypeMapping[typeof(Char?)] = DbType.StringFixedLength;
            TypeMapping[typeof(Guid?)] = DbType.Guid;
            TypeMapping[typeof(DateTime?)] = DbType.DateTime;
            TypeMapping[typeof(DateTimeOffset?)] = DbType.DateTimeOffset;
            TypeMapping[typeof(Binary)] = DbType.Binary;
        }
        #endregion
        #region Pool
        /// <summary>
        /// Splits a declared column type into name, length and precision. For example
        /// "NUMBER(20,8)" gives type NUMBER, len 20, prec 8; "VARCHAR2(15)" gives len 15 and no
        /// prec; "INTEGER" matches only the type group.
        /// </summary>
        private const string TypePattern = @"^(?<type>[a-zA-Z0-9]+)(\((?<len>[0-9]+)(,(?<prec>[0-9]+))?\))?";
        /// <summary>
        /// Connections that stay open between calls, keyed by the upper-cased file path.
        /// RunInConnection looks here first, so a pooled file is never reopened per call.
        /// </summary>
        private static Dictionary<String, SQLiteConnection> ConnectionPool = new Dictionary<String, SQLiteConnection>();
        /// <summary>
        /// Die Datenbank wird in den Pool der geöfneten Datenbanken aufgenommen, da sie danach dauetnhaft geöffnet bleiben soll.
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static bool AddToPool(string strFile)
        {
            // Upper-casing the path makes "C:\Data\a.db" and "c:\data\A.DB" share one entry;
            // RunInConnection and ConnectionOpened build the key the same way.
            string strHash = strFile.ToUpper();
            SQLiteConnection conn = null;
            if (ConnectionPool.ContainsKey(strHash))
            {
                conn = ConnectionPool[strHash];
                if (conn != null)
                {
                    try
                    {
                        // A pooled connection that is Closed or Broken is reopened in place, so a
                        // file that is already pooled does not get a second connection.
                        if ((conn != null && conn.State == ConnectionState.Closed) ||
                            conn.State == ConnectionState.Broken)
                            conn.Open();
                    }
                    catch (Exception x)
                    {
                        // If reopening fails, the entry is removed and conn becomes null, so the
                        // block below tries a brand-new connection for the same file.
                        _LastError = x.Message;
                        conn.Dispose();
                        conn = null;
                        ConnectionPool.Remove(strHash);
                    }
                }
            }
            // Reached when the file was not pooled or its old connection could not be revived.
            if (conn == null)
            {
                conn = Open(strFile);
                try
                {
                    // The connection is added to the pool only after Open succeeds, so the pool
                    // never gains an entry for a file that could not be opened.
                    conn.Open();
                    ConnectionPool.Add(strHash, conn);
                }
                catch (Exception x)
                {
                    _LastError = x.Message;
                    conn = null;
                }
            }
            // True means a connection for this file is now in the pool; the failure text is in
            // LastError.
            return conn != null;
        }
        /// <summary>
        /// Prüft die Datenbank ist bereits im Pool vorhanden.
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>

        public static bool ConnectionOpened(string strFile)
        {
            // Only an entry in the Open state counts. A pooled but Closed or Broken connection
            // returns false here, so RunInConnection opens a temporary connection instead of using
            // it.
            string strHash = strFile.ToUpper();
            return ConnectionPool.ContainsKey(strHash) && ConnectionPool[strHash] != null && ConnectionPool[strHash].State == ConnectionState.Open;
        }
        /// <summary>
        /// Von allen geöffneten Datenbanken die den Pool bilden wird die Verbindung geschlossen.
        /// </summary>
        public static void ClearPool()
        {
            if (ConnectionPool.Count > 0)
            {
                // The keys are copied to a list first because RemoveFromPool removes entries, and
                // removing from the dictionary while enumerating its live Keys collection would
                // throw.
                var lKeys = ConnectionPool.Keys.ToList();
                lKeys.ForEach(RemoveFromPool);
            }
        }
        /// <summary>
        /// Versucht die Verbindung für die Datenbank im Pool zu schliessen.
        /// </summary>
        /// <param name="strFile"></param>
        public static void RemoveFromPool(string strFile)
        {
            // Must use the same upper-cased key as AddToPool, or the entry would not be found.
            string strHash = strFile.ToUpper();
            SQLiteConnection conn = null;
            if (ConnectionPool.ContainsKey(strHash))
            {
                conn = ConnectionPool[strHash];
                try
                {
                    // Close is skipped for connections that are already Closed or Broken; Dispose
                    // runs in every case.
                    if (conn != null && conn.State != ConnectionState.Closed && !(conn.State == ConnectionState.Broken))
                        conn.Close();
                    conn.Dispose();
                }
                catch (Exception x)
                {
                    _LastError = x.Message;
                }
                // The entry is removed even when closing or disposing failed; the failure text
                // stays in _LastError.
                conn = null;
                ConnectionPool.Remove(strHash);
            }
        }

        /// <summary>
        /// Shared runner for every database operation. It takes a pooled open connection when there
        /// is one, otherwise opens a temporary one that is disposed after the delegate returns. Any
        /// exception from the delegate is caught and stored in _LastError, so callers read their
        /// result and then _LastError.
        /// </summary>
        private static void RunInConnection(string strFile, Action<SQLiteConnection> method)
        {
            // The file must already exist; this path never creates a database. Create does that.
            if (File.Exists(strFile))
            {
                SQLiteConnection conn = null;
                try
                {
                    // Not pooled or not open: Open(strFile) resets _LastError to "" before the
                    // delegate runs, so a stale error from an earlier call is not reported again.
                    if (!ConnectionOpened(strFile))
                    {
                        // The using block disposes the temporary connection even when the delegate
                        // throws, and the catch below then records the message.
                        using (conn = Open(strFile))
                        {
                            conn.Open();
                            method(conn);
                            conn.Close();
                        }
                    }
                    else
                    {
                        // The pooled connection is shared and stays open after the delegate.
                        // _LastError is cleared by hand here because this path does not call Open.
                        conn = ConnectionPool[strFile.ToUpper()];
                        _LastError = "";
                        method(conn);

                    }
                }
                catch (Exception x)
                {
                    // A delegate failure ends here, so values the delegate set before the throw,
                    // such as a partial count, are still returned to the caller together with the
                    // message.
                    _LastError = x.Message;

                }
            }
            else
                _LastError = "Databasefile not found";
        }

        /// <summary>
        /// Erstellt eine neue, noch nicht geöffnete Verbindung zur Datenbank-Datei
        /// </summary>
        /// <param name="strFile"></param>
        /// <returns></returns>
        public static SQLiteConnection Open(string strFile)
        {
            _LastError = "";
            // Backslashes become forward slashes in the Data Source. The connection is only
            // created here; callers must call Open on it.
            return new SQLiteConnection("Data Source=" + strFile.Replace('\\', '/') + ";Version=3;");
        }
        #endregion
        #region Datatypes
        /// <summary>
        /// Extension used when building typed insert parameters. A type missing from TypeMapping,
        /// such as object, throws instead of falling back to a default DbType.
        /// </summary>
        public static DbType ToDbType(this Type type)
        {
            if (TypeMapping.ContainsKey(type))
                return TypeMapping[type];
            else
                throw new Exception("Type nicht gefunden: " + type.ToString());
        }
        /// <summary>
        /// Maps an upper-case SQL type name to a one-letter code. The match is exact and
        /// case-sensitive, so "integer" or "VARCHAR2" return an empty string.
        /// </summary>
        public static string ToShortType(string type)
        {
            switch (type)
            {
                case "BINARY":
                    return "B";
                case "CHAR":
                    return "C";
                case "DATE":
                    return "D";
                case "DATETIME":
                    return "D";
                case "DOUBLE":
                    return "O";
                case "FLOAT":
                    return "F";
                case "BOOLEAN":
                    return "L";
                case "INTEGER":
                    return "I";
                case "LONG":
                    return "I";
                case "MEMO":
                    return "M";
                case "NUMBER":
                    return "N";
                case "NUMERIC":
                    return "N";
                case "REAL":
                    return "N";
                case "TIMESTAMP":
                    return "@";
                case "VARCHAR":
                    return "C";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Gibt den Inhalt als SQLite String zurück
        /// </summary>          
        /// <param name="uVal"></param>          
        /// <returns></returns>         
        public static string ToString(object uVal)
        {
            // Formats a value as an SQL literal for direct placement in statement text. null and
            // any type not handled below (for example DateTime or Guid) yield the text NULL.
            string strRes = "NULL";
            if (uVal != null)
            {
                Type tType = uVal.GetType();
                // The type check is exact, so a string passes but other objects are never treated
                // as text through their ToString.
                if (tType == typeof(string))
                {
                    strRes = uVal.ToString();
                    // Each special character is cut out of the quoted text and spliced back in
                    // with SQLite's char() function. For example O'Neil becomes
                    // 'O'||char(39)||'Neil', and a tab becomes '||char(9)||'.
                    foreach (var c in CharsToConvert)
                    {
                        // c is a byte, so the concatenation writes its decimal value; the
                        // apostrophe 0x27 appears as char(39).
                        strRes = strRes.Replace(((char)c).ToString(), "'||char(" + c + ")||'");
                    }
                    // The outer quotes close the pieces opened by the replacements above. A string
                    // with no special characters simply becomes 'text'.
                    strRes = "'" + strRes + "'";
                }
                else if (tType == typeof(short) ||
                              tType == typeof(int) ||
                              tType == typeof(long) ||
                              tType == typeof(byte))
                    strRes = uVal.ToString();
                else if (tType == typeof(decimal) ||
                         tType == typeof(double) ||
                         tType == typeof(float))
                    strRes = System.Convert.ToString(uVal, CultureInfo.InvariantCulture);
                else if (tType == typeof(bool))
                    strRes = (bool)uVal ? "1" : "0";
            }
            // Integers keep their own ToString; decimal, double and float use the invariant
            // culture so 1.5 is never written as 1,5; bool becomes 1 or 0.
            return strRes;
        }
        /// <summary>
        /// Returns 0 when the group did not take part in the match, as with prec for
        /// "VARCHAR2(15)". The pattern allows only digits in the group, so int.Parse gets
        /// digit-only text.
        /// </summary>
        private static int GetInt(this System.Text.RegularExpressions.Match match, string group)
        {
            if (match.Groups[group] != null && !string.IsNullOrEmpty(match.Groups[group].Value))
                return int.Parse(match.Groups[group].Value);
            else
                return 0;
        }
        #endregion


        #region Members
        /// <summary>
        /// Last error text shared by all operations. Most methods set it, and HasErrors and
        /// LastError read it.
        /// </summary>
        private static string _LastError;

        /// <summary>
        /// Filled in the static constructor and read only by ToDbType.
        /// </summary>
        private static Dictionary<Type, DbType> TypeMapping;
        public static string ClearText(string strText)
        {
            foreach (var c in CharsToConvert)
            {
                strText = strText.Replace("||chr(" + c + ")||", ((char)c).ToString());
            }
            return strText;
        }
        /// <summary>
        /// Zählt die Datensätze in einer SQLITE Datenbank
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCondition"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Count(string strFile, string strTable, string strCondition, out string strErrorMessage)
        {
            #region Initialisation
            // strCondition is appended after WHERE without change; an empty condition counts every
            // row of the table.
            string strStatement = "select count(*) from " + strTable + (string.IsNullOrEmpty(strCondition) ? "" : " where " + strCondition);
            #endregion

            // ExecuteScalar returns null when the call failed, so the method then returns 0 and
            // the error is in strErrorMessage.
            object uRes = ExecuteScalar(strFile, strStatement, out strErrorMessage);
            // SQLite's count(*) normally comes back as Int64. Parsing its text into int turns, for
            // example, 42L into 42; any other result type gives 0.
            if (uRes != null && (
                uRes.GetType() == typeof(int) ||
                uRes.GetType() == typeof(short) ||
                uRes.GetType() == typeof(Int64)
                ))
                return int.Parse(uRes.ToString()); ;
            return 0;

        }
        /// <summary>
        /// Erstellt die Datenbank-Datei
        /// </summary>
        /// <param name="strFile"></param>
        public static bool Create(string strFile)
        {
            // Despite its name, bErr is true on success: it holds whether the file exists after
            // creation.
            bool bErr = false;
            try
            {
                // An existing file at this path is deleted first, so Create always starts with an
                // empty database.
                if (File.Exists(strFile))
                    File.Delete(strFile);
                SQLiteConnection.CreateFile(strFile);
                // Without an exception, the result is whether CreateFile actually left a file
                // behind.
                bErr = File.Exists(strFile);
            }
            catch(Exception x)
            {
                _LastError = x.Message;
            }
            return bErr;
        }
        /// <summary>
        /// Field names are joined as given and each value goes through ToString. For example fields
        /// {A, B} and values {1, "x"} give INSERT INTO T (A, B) VALUES (1, 'x').
        /// </summary>
        public static string CreateInsertCommand(string table, IEnumerable<string> fields, IEnumerable<object> values)
        {
            return "INSERT INTO " + table + " (" + string.Join(", ", fields.ToArray()) + ") " +
                               "VALUES (" + string.Join(", ", values.Select(oItem => ToString(oItem)).ToArray()) + ")";
        }
        /// <summary>
        /// Builds a parameterized insert for every column of the DataTable, unlike the string
        /// overload. Parameter i is named param{i}, typed through ToDbType, sized by MaxLength and
        /// bound to the column as its source, so a data adapter can fill it from each row.
        /// </summary>
        public static SQLiteCommand CreateInsertCommand(SQLiteConnection oConn, DataTable oTable)
        {
            StringBuilder insertCommand = new StringBuilder();

            insertCommand.Append("INSERT INTO [main].[sqlite_default_schema].[");
            insertCommand.Append(oTable.TableName);
            insertCommand.Append("] (");

            insertCommand.Append(string.Join(", ", oTable.Columns.Cast<DataColumn>().Select(c => "[" + c.ColumnName + "]")));
            insertCommand.Append(") VALUES (");
            // Placeholders use the column index, so a table with columns ONR and IDX yields
            // @param0, @param1 in the same order as the column list.
            insertCommand.Append(string.Join(", ", oTable.Columns.Cast<DataColumn>().Select(c => "@param" + oTable.Columns.IndexOf(c))));
            insertCommand.Append(")");

            var command = new SQLiteCommand(insertCommand.ToString(), oConn);

            foreach (DataColumn column in oTable.Columns)
            {
                // A column whose DataType is not in TypeMapping makes ToDbType throw, and no
                // command is returned.
                command.Parameters.Add("param" + oTable.Columns.IndexOf(column), column.DataType.ToDbType(), column.MaxLength, column.ColumnName);
            }
            return command;
        }
        /// <summary>
        /// Pairs fields and values by position. For fields {A, B} and values {1, "x"} and condition
        /// ID=5 it returns UPDATE T SET A=1,B='x' WHERE ID=5.
        /// </summary>
        public static string CreateUpdateCommand(string table, string condition, IEnumerable<string> fields, IEnumerable<object> values)
        {
            List<string> collections = new List<string>();

            // ElementAt is called per index, so values must have at least as many items as fields.
            // The public Update checks that the counts are equal; InsertOrUpdate passes its lists
            // without checking.
            for (int i = 0; i < fields.Count(); i++)
                collections.Add(fields.ElementAt(i) + "=" + ToString(values.ElementAt(i)));

            return "UPDATE " + table + " SET " + string.Join(",", collections) + " WHERE " + condition;
        }
        public static int Delete(string strFile, string strTable, string strCondition, out string strErrorMessage)
        {
            strErrorMessage = "";
            int nCnt = 0;
            // Without a condition every row of the table is deleted.
            if (!string.IsNullOrEmpty(strCondition))
                nCnt = Execute(strFile, "DELETE FROM " + strTable + " WHERE " + strCondition, out strErrorMessage);
            else
                nCnt = Execute(strFile, "DELETE FROM " + strTable, out strErrorMessage);
            _LastError = strErrorMessage;
            return nCnt;
        }

        public static int Delete(string strFile, string strTable, string strColumn, object oValue, out string strErrorMessage)
        {
            strErrorMessage = "";
            int nCnt = 0;
            // A null value becomes "column IS NULL", because "column = NULL" never matches a row
            // in SQL; other values go through ToString.
            if (oValue != null)
                nCnt = Delete(strFile, strTable, strColumn + "=" + ToString(oValue), out strErrorMessage);
            else
                nCnt = Delete(strFile, strTable, strColumn + " IS NULL", out strErrorMessage);
            _LastError = strErrorMessage;
            return nCnt;
        }

        /// <summary>
        /// Löschen der Tabelle aus der Datenbank
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Drop(string strFile, string strTable, out string strErrorMessage)
        {
            strErrorMessage = "";
            // IF EXISTS makes a missing table no error; the return value is whatever
            // ExecuteNonQuery reports.
            int nCnt = Execute(strFile, "DROP TABLE IF EXISTS " + strTable, out strErrorMessage);
            _LastError = strErrorMessage;
            return nCnt;
        }
        /// <summary>
        /// Führt die SQL-Anweisung auf der Datenbank aus.
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strSQL"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Execute(string strFile, string strSQL, out string strErrorMessage)
        {
            // Runs one statement or script on the file and returns the affected row count, or 0
            // when nothing ran.
            int nCnt = 0;
            strErrorMessage = "";
            // An empty statement is rejected before any connection is opened.
            if (string.IsNullOrEmpty(strSQL))
            {
                strErrorMessage = _LastError = "SQL-Statement is empty";
                return 0;
            }
            else
            {
                // A leading @ means the rest is a file path whose text is run instead. For example
                // "@C:\sql\init.sql" reads and executes that file.
                if (strSQL[0] == '@') // enthält Datei
                {
                    string strStatementFile = strSQL.Substring(1);
                    if (File.Exists(strStatementFile))
                        strSQL = File.ReadAllText(strStatementFile);
                    else
                    {
                        strErrorMessage = _LastError = "File not found: " + strStatementFile;
                        return 0;
                    }
                }
                // nCnt is captured by the delegate, so it holds ExecuteNonQuery's result only when
                // the statement ran without an exception.
                RunInConnection(strFile, delegate(SQLiteConnection oConn)
                {
                    using (SQLiteCommand oCmd = oConn.CreateCommand())
                    {
                        oCmd.CommandText = strSQL;
                        nCnt = oCmd.ExecuteNonQuery();
                    }

                });
                // Reads the error that RunInConnection may have recorded during the delegate.
                strErrorMessage = _LastError;
                return nCnt;
            }
        }

        /// <summary>
        /// Runs a statement on a reused command and returns -1 instead of throwing, so ExportPoints
        /// can issue its schema statements one after another; a failing step leaves its message in
        /// _LastError and the next step still runs.
        /// </summary>
        private static int Execute(SQLiteCommand oCmd, string strSQL)
        {
            try
            {
                oCmd.CommandText = strSQL;
                return oCmd.ExecuteNonQuery();
            }
            catch (Exception x)
            {
                _LastError = x.Message;
                return -1;
            }

        }

        /// <summary>
        /// Führt die SQL-Anweisung auf der Datenbank aus.
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strSQL"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string strFile, string strSQL, out string strErrorMessage)
        {
            // Stays null when the query fails or returns nothing; the caller tells these apart
            // through strErrorMessage.
            object oRes = null;
            strErrorMessage = "";
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteCommand oCmd = oConn.CreateCommand())
                {
                    oCmd.CommandText = strSQL;
                    oRes = oCmd.ExecuteScalar();
                }
            });
            // Copied after the delegate so the caller sees the error of this call, if any.
            strErrorMessage = _LastError;
            return oRes;
        }
        /// <summary>
        /// Writes records to a new database file with two tables, OBJECTS (one row per record) and
        /// POINTS (one row per coordinate). Any existing file at strFile is replaced. The result is
        /// true only when the inserts and the commit complete without an exception.
        /// </summary>
        public static bool ExportPoints(string strFile, DataRecords lstRecords)
        {
            bool isSuc = false;
            // Create deletes and recreates the file, so RunInConnection below finds it and works
            // on an empty schema.
            if (Create(strFile))
            {
                // If strFile is pooled and open, the pooled connection is used; otherwise a
                // temporary one is opened for the whole export.
                RunInConnection(strFile, delegate(SQLiteConnection oConn)
                {
                    using (SQLiteCommand oCmd = oConn.CreateCommand())
                    {
                        // The schema is created step by step through the private Execute, which
                        // does not throw, so a failed step only leaves a message in _LastError.
                        Execute(oCmd, "CREATE TABLE OBJECTS ( ONR INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, OTYPE VARCHAR2(15) NOT NULL, LAYER VARCHAR2(250) NOT NULL, CLOSED INTEGER NOT NULL);");
                        Execute(oCmd, "CREATE INDEX idx_OBJECTS_OBJECTSONR ON OBJECTS(ONR);");
                        // Blocks deleting an OBJECTS row while any POINTS row still refers to its
                        // ONR.
                        Execute(oCmd, "CREATE TRIGGER fkd_ONR_OBJ_ONR BEFORE DELETE ON OBJECTS FOR EACH ROW BEGIN SELECT RAISE(ABORT, 'Fehler beim Löschen') WHERE (SELECT ONR FROM POINTS WHERE ONR=OLD.ONR) IS NOT NULL;END;");
                        Execute(oCmd, "CREATE TABLE [POINTS] ([PNR] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [X] NUMBER(20,8) NOT NULL, [Y] NUMBER(20,8) NOT NULL, [Z] NUMBER(20,8) NOT NULL DEFAULT 0, [ONR] INTEGER NOT NULL REFERENCES [OBJECTS]([ONR]) ON DELETE CASCADE ON UPDATE CASCADE DEFAULT 0, [IDX] INTEGER NOT NULL);");
                        Execute(oCmd, "CREATE INDEX [idx_POINTS_IDX] ON [POINTS] ([IDX]);");
                        Execute(oCmd, "CREATE INDEX [idx_POINTS_OBJECTSPOINTS] ON [POINTS] ([ONR]);");
                        Execute(oCmd, "CREATE INDEX [idx_POINTS_POINTSONR] ON [POINTS] ([ONR]);");
                        // These two triggers reject a POINTS insert or update whose ONR does not
                        // exist in OBJECTS, so OBJECTS rows must be written before their points.
                        Execute(oCmd, "CREATE TRIGGER [fki_ONR_OBJ_ONR] BEFORE INSERT ON [POINTS] FOR EACH ROW BEGIN SELECT RAISE(ABORT, 'Fehler beim Einfügen') WHERE NEW.ONR IS NOT NULL AND (SELECT ONR FROM OBJECTS WHERE ONR=NEW.ONR) IS NULL;END;");
                        Execute(oCmd, "CREATE TRIGGER [fku_ONR_OBJ_ONR] BEFORE UPDATE ON [POINTS] FOR EACH ROW BEGIN SELECT RAISE(ABORT, 'Fehler beim Update') WHERE NEW.ONR IS NOT NULL AND (SELECT ONR FROM OBJECTS WHERE ONR=NEW.ONR) IS NULL;END;");
                        // The view joins every point with its object's type, layer and closed
                        // flag.
                        Execute(oCmd, "CREATE VIEW qry_All as SELECT POINTS.PNR, POINTS.X, POINTS.Y, POINTS.Z, POINTS.ONR, POINTS.IDX, OBJECTS.OTYPE, OBJECTS.LAYER, OBJECTS.CLOSED FROM OBJECTS INNER JOIN POINTS ON OBJECTS.ONR = POINTS.ONR;");
                        // All inserts share one transaction; if anything in it throws before
                        // Commit, the using block disposes the transaction without committing.
                        using (SQLiteTransaction oTrans = oConn.BeginTransaction())
                        {
                            // "where 1=0" returns no rows but gives the adapter the column schema,
                            // which yields an empty DataTable with the right columns to add rows
                            // to.
                            SQLiteDataAdapter obda = new SQLiteDataAdapter("select * from OBJECTS where 1=0;", oConn);
                            DataSet objDs = new DataSet("OBJECTS");
                            obda.Fill(objDs, "OBJECTS");
                            DataTable objTable = objDs.Tables["OBJECTS"];
                            SQLiteDataAdapter pda = new SQLiteDataAdapter("select * from POINTS where 1=0;", oConn);
                            DataSet pDs = new DataSet("POINTS");
                            pda.Fill(pDs, "POINTS");
                            DataTable pTable = pDs.Tables["POINTS"];
                            // Each record must carry ONR, OTYPE, LAYER, CURVECLOSED and a POINTS
                            // entry; CURVECLOSED is stored in the CLOSED column.
                            foreach (DataRecord dr in lstRecords)
                            {
                                DataRow objRow = objTable.NewRow();
                                // The record's own ONR is written, not left to AUTOINCREMENT, so
                                // the points below can refer to it before anything reaches the
                                // database.
                                int ONR = System.Convert.ToInt32(dr["ONR"]);
                                objRow["ONR"] = ONR;
                                objRow["OTYPE"] = dr["OTYPE"];
                                objRow["LAYER"] = dr["LAYER"];
                                objRow["CLOSED"] = dr["CURVECLOSED"];
                                objTable.Rows.Add(objRow);
                                //read key value pairs idx <-> x,y,z
                                Dictionary<int, double[]> d = dr["POINTS"] as Dictionary<int, double[]>;
                                // Each dictionary entry maps a point index to its coordinates; the
                                // array needs at least three items, used as X, Y and Z.
                                foreach (var item in d)
                                {
                                    DataRow pRow = pTable.NewRow();
                                    pRow["ONR"] = ONR;
                                    pRow["IDX"] = item.Key;
                                    pRow["X"] = item.Value[0];
                                    pRow["Y"] = item.Value[1];
                                    pRow["Z"] = item.Value[2];
                                    pTable.Rows.Add(pRow);
                                }
                            }
                            // Each command builder makes an insert command from its adapter's
                            // select. The true argument asks for parameter names taken from the
                            // column names.
                            var builder = new SQLiteCommandBuilder(obda);
                            obda.InsertCommand = builder.GetInsertCommand(true);
                            builder = new SQLiteCommandBuilder(pda);
                            pda.InsertCommand = builder.GetInsertCommand(true);
                            // OBJECTS is written before POINTS so the insert triggers find each
                            // referenced ONR.
                            obda.Update(objDs, "OBJECTS");
                            pda.Update(pDs, "POINTS");
                            // isSuc is set only after Commit returns; an exception before it is
                            // caught by RunInConnection and leaves isSuc false.
                            oTrans.Commit();
                            isSuc = true;
                        }

                    }

                });
            }
            else
                _LastError = "Databasefile not created";
            return isSuc;
        }
        /// <summary>
        /// Ermittelt die Feldnamen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static string[] GetFieldNames(string strFile, string strTable, out string strErrorMessage)
        {
            strErrorMessage = "";
            DataRecords oRecords = SelectWithUpperKeys(strFile, "pragma table_info(" + strTable + ")", out strErrorMessage);
            // A failed query or a table with no columns yields an empty array, never null.
            string[] strRes = (string[])(oRecords != null && oRecords.Count > 0 ? oRecords.Select(oItem => ((object)oItem["NAME"]).ToString()).ToArray() : new string[0]);
            _LastError = strErrorMessage;
            return strRes;
        }

        /// <summary>
        /// Ermittelt die Felder einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static DataRecords GetFieldInfos(string strFile, string strTable, out string strErrorMessage)
        {
            #region Initialisation
            // Returns one record per column with NAME, TYPE, LEN, DEC and DEFAULT, the type split
            // by TypePattern and the default turned into a typed value.
            strErrorMessage = string.Empty;
            DataRecords lst = new DataRecords();
            // table_info keys are upper-cased by SelectWithUpperKeys, so TYPE and DFLT_VALUE are
            // read in upper case.
            DataRecords lstInfos = SelectWithUpperKeys(strFile, "pragma table_info(" + strTable + ")", out strErrorMessage);
            #endregion

            if (lstInfos != null && lstInfos.Count > 0)
            {
                #region Felder

                foreach (DataRecord rec in lstInfos)
                {
                    // A column whose declared type does not match the pattern, such as one with an
                    // empty type, is left out of the result.
                    Match m = Regex.Match(rec["TYPE"].ToString(), TypePattern);
                    if (m.Success)
                    {
                        string strType = m.Groups["type"].Value;
                        // For a declared type of NUMBER(20,8), LEN is 20 and DEC is 8; for a plain
                        // INTEGER both are 0.
                        int nLen = m.GetInt("len");
                        int nPrecision = m.GetInt("prec");
                        DataRecord f = new DataRecord();
                        f.Add("NAME", rec["NAME"]);
                        f.Add("TYPE", strType);
                        f.Add("LEN", nLen);
                        f.Add("DEC", nPrecision);

                        object value = rec["DFLT_VALUE"];
                        // die einfachen Quotes am Anfang und am Ende des Werts entfernen
                        object oDefault = null;

                        // SelectWithUpperKeys turns DBNull into null, so a column with no default
                        // keeps DEFAULT null.
                        if (value != null && !string.IsNullOrEmpty(value.ToString()))
                        {
                            // Stored defaults keep their SQL quotes, so '0' becomes 0 and 'abc'
                            // becomes abc before parsing.
                            string s = value.ToString().Trim().Trim('\'');
                            // The switch uses the upper-cased type, so declared types in any case
                            // are handled. A default text that does not fit the type makes Parse
                            // throw out of this method.
                            switch (strType.ToUpper())
                            {
                                case "INTEGER":
                                    oDefault = int.Parse(s);
                                    break;
                                case "BOOLEAN":
                                    oDefault = int.Parse(s);
                                    break;
                                case "NUMBER":
                                    // NUMBER without a precision gives an int default, with a
                                    // precision a double; for NUMBER(20,8) and a default of 0 the
                                    // value is 0.0 as a double.
                                    oDefault = nPrecision == 0 ? (object)int.Parse(s) : double.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
                                    break;
                                case "REAL":
                                    oDefault = double.Parse(s, NumberStyles.Number, CultureInfo.InvariantCulture);
                                    break;
                                default:
                                    oDefault = s;
                                    break;
                            }
                        }
                        f.Add("DEFAULT", oDefault);
                        lst.Add(f);
                    }
                }

                #endregion
            }
            _LastError = strErrorMessage;
            return lst;
        }
        /// <summary>
        /// get the table names from the sqlite-file
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static string[] GetTableNames(string strFile, out string strErrorMessage)
        {
            strErrorMessage = "";
            // Reads user tables from sqlite_master, sorted by name without regard to case.
            object[] lstTables = Values(strFile, "SELECT NAME FROM sqlite_master WHERE type='table' order by upper(NAME)", out strErrorMessage);
            // Values never returns null, so a failed query gives an empty array; each NAME value
            // is cast to string.
            string[] strRes = (string[])(lstTables.Length > 0?lstTables.Cast<string>().ToArray():new string[0]);
            _LastError = strErrorMessage;
            return strRes;
        }
        /// <summary>
        /// gibt zurück, ob ein letzter Fehler aufgetreten ist
        /// </summary>
        public static bool HasErrors
        {
            get
            {
                // True while the last stored error is non-empty; every operation sets _LastError,
                // so this reflects only the most recent one.
                return (!string.IsNullOrEmpty(_LastError));
            }
        }



        /// <summary>
        /// Fügt einen neuen Datensatz in die Datenbank ein
        /// </summary>       
        /// <param name="strFile"></param>       
        /// <param name="strTable"></param>       
        /// <param name="lstNewValues"></param>       
        /// <param name="strErrorMessage"></param>       
        /// <returns></returns>         
        public static int Insert(string strFile, string strTable, IEnumerable<KeyValuePair<string, object>> lstNewValues, out string strErrorMessage, bool getNewId = false)
        {
            strErrorMessage = "";
            // Splits the pairs into a key sequence and a value sequence; both are enumerated from
            // lstNewValues, so they stay in the same order.
            return Insert(strFile, strTable, lstNewValues.Select(oItem => oItem.Key), lstNewValues.Select(oItem => oItem.Value), out strErrorMessage, getNewId);
        }
        /// <summary>
        /// Einfügen der Datensätze in die Datenbank
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable">Feldbezeichner und Feldwerte sind gleich lang</param>
        /// <param name="lstRecords"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns>Bei true, ist das einfügen problemlos verlaufen</returns>
        public static bool Insert(string strFile, string strTable, DataRecords lstRecords, out string strErrorMessage, out IEnumerable<int> ids, bool getNewId = false)
        {
            // keys is returned through ids and filled inside the delegate, so the caller sees
            // every id collected before a failure.
            var keys = new List<int>();
            ids = keys;
            strErrorMessage = "";
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                // With getNewId each record gets its own transaction, committed by the private
                // Insert, and its new rowid is collected; an earlier record stays committed if a
                // later one fails.
                if (getNewId)
                {
                    foreach (DataRecord rec in lstRecords)
                    {
                        using (SQLiteTransaction trans = oConn.BeginTransaction())
                        {
                            // The private Insert commits this transaction itself before it reads
                            // last_insert_rowid.
                            keys.Add(Insert(trans, oConn, CreateInsertCommand(strTable, rec.Keys, rec.Values), getNewId));
                        }
                    }
                }
                else
                {
                    // Without getNewId all records go into one transaction, so either all are
                    // inserted or none.
                    using (SQLiteTransaction trans = oConn.BeginTransaction())
                    {
                        try
                        {
                            foreach (DataRecord lstValues in lstRecords)
                            {
                                using (SQLiteCommand oCommand = new SQLiteCommand(CreateInsertCommand(strTable, lstValues.Keys, lstValues.Values), oConn, trans))
                                {
                                    oCommand.ExecuteNonQuery();
                                }
                            }
                            trans.Commit();
                        }
                        catch (Exception e)
                        {
                            // After the rollback the wrapped exception reaches RunInConnection, so
                            // _LastError becomes "Whole insertion operation aborted" and not the
                            // inner message.
                            trans.Rollback();
                            throw new Exception("Whole insertion operation aborted", e);
                        }
                    }
                }
            });
            strErrorMessage = _LastError;
            // Success needs no error and every collected id above 0. Without getNewId keys stays
            // empty, so All is true and only the error decides.
            return string.IsNullOrEmpty(strErrorMessage) && keys.All(i => i > 0);
        }
        /// <summary>
        /// Fügt einen neuen Datensatz in die Datenbank ein
        /// </summary>       
        /// <param name="strFile"></param>       
        /// <param name="strTable"></param>       
        /// <param name="lstNewValues"></param>       
        /// <param name="strErrorMessage"></param>       
        /// <returns></returns>     
        public static int Insert(string strFile, string strTable, DataRecord lstNewValues, out string strErrorMessage, bool getNewId = false)
        {
            // The record is read through its SortedList<string, object> view, whose Keys and
            // Values are in the same sorted order and stay aligned for the insert.
            return Insert(strFile, strTable, ((SortedList<string, object>)lstNewValues).Keys.ToArray(), ((SortedList<string, object>)lstNewValues).Values.ToArray(), out strErrorMessage, getNewId);

        }
        /// <summary>
        /// Fügt einen neuen Datensatz in die Datenbank ein
        /// </summary>       
        /// <param name="strFile"></param>       
        /// <param name="strTable"></param>       
        /// <param name="arrFields"></param>       
        /// <param name="arrValues"></param>       
        /// <param name="strErrorMessage"></param>       
        /// <returns></returns>         
        public static int Insert(string strFile, string strTable, IEnumerable<string> arrFields, IEnumerable<object> arrValues, out string strErrorMessage, bool getNewId = false)
        {
            #region Initialisation
            strErrorMessage = "";
            #endregion

            // Builds the literal insert text and hands it to the string-command overload, which
            // does the transaction and id handling.
            return Insert(strFile, strTable, CreateInsertCommand(strTable, arrFields, arrValues), out strErrorMessage, getNewId);
        }
        /// <summary>
        /// Runs strCmd inside oTrans and commits that transaction itself. Callers must not commit
        /// it again and must not use it afterwards.
        /// </summary>
        private static int Insert(SQLiteTransaction oTrans, SQLiteConnection oConn, string strCmd, bool getNewId)
        {
            int nCnt = 0;
            using (SQLiteCommand oCommand = new SQLiteCommand(strCmd, oConn, oTrans))
            {
                nCnt = oCommand.ExecuteNonQuery();
            }
            // Commit comes before reading the rowid; last_insert_rowid is kept per connection, so
            // the value below still belongs to this insert.
            oTrans.Commit();
            // With getNewId the return is the new rowid instead of the row count, for example 17
            // instead of 1.
            if (getNewId)
            {
                using (SQLiteCommand oCommand = oConn.CreateCommand())
                {
                    oCommand.CommandText = "SELECT last_insert_rowid()";
                    using (SQLiteDataReader dr = oCommand.ExecuteReader())
                    {
                        // last_insert_rowid returns one row, so the loop keeps that single value
                        // read as Int32.
                        if (dr != null && dr.HasRows)
                            while (dr.Read())
                                nCnt = dr.GetInt32(0);
                    }
                }
            }
            return nCnt;

        }
        /// <summary>
        ///  Fügt einen neuen Datensatz in die Datenbank ein
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCmd"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Insert(string strFile, string strTable, string strCmd, out string strErrorMessage, bool getNewId = false)
        {
            // Returns the row count, or the new rowid when getNewId is set; 0 means nothing ran
            // and the cause is in strErrorMessage.
            int nCnt = 0;
            strErrorMessage = "";
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteTransaction oTrans = oConn.BeginTransaction())
                {
                    // The using block only disposes the transaction; the private Insert has
                    // already committed it.
                    nCnt = Insert(oTrans, oConn, strCmd, getNewId);
                }
            });

            strErrorMessage = _LastError;
            return nCnt;
        }

        /// <summary>
        /// Inserts or updates an record in the database.
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCondition"></param>
        /// <param name="arrFields"></param>
        /// <param name="arrValues"></param>
        /// <param name="strErrorMessage"></param>
        /// <param name="addedNew">a value indicating whether a new record has been added
        /// or if an existing one has been updated</param>
        /// <returns></returns>
        public static int InsertOrUpdate(string strFile, string strTable, string strCondition,
            IEnumerable<string> arrFields, IEnumerable<object> arrValues, out bool addedNew,
            out string strErrorMessage, bool getNewId = false)
        {
            #region Initialisation
            // An empty condition becomes 1=1, so the update is tried on every row of the table and
            // an insert happens only when the table is empty.
            if (string.IsNullOrEmpty(strCondition))
                strCondition = "1=1";
            int nCnt = 0;
            strErrorMessage = "";
            bool added = false;
            #endregion

            // Update and possible insert run in one transaction on one connection.
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteTransaction oTrans = oConn.BeginTransaction())
                {
                    // The update is tried first; a non-zero count means matching rows existed and
                    // were changed.
                    using (SQLiteCommand oCommand = new SQLiteCommand(CreateUpdateCommand(strTable, strCondition, arrFields, arrValues), oConn, oTrans))
                    {
                        nCnt = oCommand.ExecuteNonQuery();
                        // Zero changed rows means nothing matched, so the same fields and values
                        // are inserted instead.
                        if (nCnt == 0)
                        {
                            // The private Insert commits oTrans, which is why Commit is called
                            // only in the update branch below.
                            nCnt = Insert(oTrans, oConn, CreateInsertCommand(strTable, arrFields, arrValues), getNewId);
                            added = true;
                        }
                        else
                            oTrans.Commit();
                    }
                }
            });

            // The return is the number of updated rows, or for an insert the row count or new
            // rowid depending on getNewId; addedNew tells which case happened.
            strErrorMessage = _LastError;
            addedNew = added;
            return nCnt;
        }

        /// <summary>
        /// Inserts or updates an record in the database.
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCondition"></param>
        /// <param name="lstNewValues"></param>
        /// <param name="addedNew">a value indicating whether a new record has been added
        /// or if an existing one has been updated</param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int InsertOrUpdate(string strFile, string strTable, string strCondition,
            DataRecord lstNewValues, out bool addedNew,
            out string strErrorMessage, bool getNewId = false)
        {
            // Uses the SortedList view of the record so field names and values stay paired in key
            // order.
            return InsertOrUpdate(strFile, strTable, strCondition, ((SortedList<string, object>)lstNewValues).Keys.ToArray(),
                ((SortedList<string, object>)lstNewValues).Values.ToArray(),
                out addedNew, out strErrorMessage, getNewId);
        }

        public static string LastError
        {
            get
            {
                // Never returns null: before any operation has run, _LastError is null and an
                // empty string comes back.
                return _LastError == null ? "" : _LastError;
            }
        }
        /// <summary>
        /// Data select with fieldnames as UPPERCASE Keys in the Record.
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strSQL"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static DataRecords SelectWithUpperKeys(string strFile, string strSQL, out string strErrorMessage)
        {
            #region Initialisation
            // Returns an empty collection, never null, when the query fails or yields no rows.
            DataRecords oRecords = new DataRecords();
            strErrorMessage = "";
            #endregion

            // Each row becomes a record keyed by its column name in upper case, so a column named
            // Name is read as "NAME".
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteCommand rCmd = new SQLiteCommand(strSQL, oConn))
                {
                    using (SQLiteDataReader oReader = rCmd.ExecuteReader())
                    {
                        if (oReader != null && oReader.HasRows)
                        {
                            int nFields = oReader.FieldCount;
                            // Data read
                            while (oReader.Read())
                            {
                                DataRecord oRecord = new DataRecord();
                                object[] oValues = new object[nFields];
                                oReader.GetValues(oValues);
                                for (int i = 0; i < nFields; i++)
                                {
                                    object uval = oReader.GetValue(i);
                                    // DBNull is turned into null so callers can test records with
                                    // a plain null check.
                                    if(uval == System.DBNull.Value)uval = null;
                                    // Keys come from the result columns, so an alias in the SELECT
                                    // sets the key, for example select x as px gives "PX".
                                    oRecord.Add(oReader.GetName(i).ToUpper(), uval);
                                }
                                oRecords.Add(oRecord);
                            }
                        }
                    }
                }
            });

            strErrorMessage = _LastError;

            // Return data
            return oRecords;
        }

        /// <summary>
        /// Ausführen einer Selektion
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static DataTable Select(string strFile, string strSQL, out string strErrorMessage)
        {
            #region Initialisation
            // Stays null when the query returns no rows or fails, so callers must check for null
            // and not only for an empty table.
            DataTable oTable = null;
            strErrorMessage = "";
            #endregion

            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {

                using (SQLiteCommand oSelectCommand = oConn.CreateCommand())
                {
                    oSelectCommand.CommandText = strSQL;
                    using (SQLiteDataReader oReader = oSelectCommand.ExecuteReader())
                    {
                        // Columns are created only when rows exist, which is why an empty result
                        // gives null and not a table with columns.
                        if (oReader != null && oReader.HasRows)
                        {
                            int nFields = oReader.FieldCount;
                            // Column names and .NET types come from the reader, so the table
                            // mirrors the result set.
                            oTable = new DataTable();
                            for (int i = 0; i < nFields; i++)
                                oTable.Columns.Add(oReader.GetName(i), oReader.GetFieldType(i));
                            // Data read
                            while (oReader.Read())
                            {
                                object[] oValues = new object[nFields];
                                oReader.GetValues(oValues);
                                // Each row is copied as an object array, so DBNull values stay
                                // DBNull here, unlike in SelectWithUpperKeys.
                                oTable.Rows.Add(oValues);
                            }
                        }
                    }
                }
            });

            // The error is read after the delegate, so a failure midway returns the rows read so
            // far together with the message.
            strErrorMessage = _LastError;

            // Return data
            return oTable;
        }



        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCondition"></param>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strCondition, string field, object value, out string strErrorMessage)
        {
            // Wraps one field and one value into arrays for the main Update.
            return Update(strFile, strTable, strCondition, new string[] { field }, new object[] { value }, out strErrorMessage);
        }

        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCondition"></param>
        /// <param name="rec"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strCondition, DataRecord rec, out string strErrorMessage)
        {
            // The record's SortedList view yields field names and values in the same key order.
            return Update(strFile, strTable, strCondition, ((SortedList<string, object>)rec).Keys, ((SortedList<string, object>)rec).Values, out strErrorMessage);
        }

        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strCondition"></param>
        /// <param name="arrFields">Feldnamen der zu ändernden Werte</param>
        /// <param name="arrValues">Feldwerte der zu ändernden Werte</param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strCondition, IEnumerable<string> arrFields, IEnumerable<object> arrValues, out string strErrorMessage)
        {
            #region Prüfung
            // The counts must match before any SQL is built; on a mismatch the result is -1 and
            // nothing is changed.
            if (arrValues.Count() != arrFields.Count())
            {
                strErrorMessage = _LastError = "Anzahl der Feldbezeichner muss gleich der Anzahl der Werte sein!";
                return -1;
            }
            #endregion
            #region Initialisation
            int nCnt = 0;
            strErrorMessage = "";
            #endregion

            // Update runs in its own transaction, committed only when ExecuteNonQuery did not
            // throw.
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteTransaction oTrans = oConn.BeginTransaction())
                {
                    using (SQLiteCommand oCommand = new SQLiteCommand(CreateUpdateCommand(strTable, strCondition, arrFields, arrValues), oConn, oTrans))
                    {
                        nCnt = oCommand.ExecuteNonQuery();
                    }
                    // If the command threw, this line is skipped, the transaction is disposed
                    // uncommitted, and the error goes to _LastError.
                    oTrans.Commit();
                }

            });

            strErrorMessage = _LastError;
            return nCnt;
        }

        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strKeyField"></param>
        /// <param name="uKeyValue"></param>
        /// <param name="arrFields"></param>
        /// <param name="arrValues"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strKeyField, object uKeyValue,
            IEnumerable<string> arrFields, IEnumerable<object> arrValues,
            out string strErrorMessage)
        {
            // The condition becomes key = literal, for example ID = 5 or CODE = 'A1', with the key
            // value formatted by ToString.
            return Update(strFile, strTable, strKeyField + " = " + ToString(uKeyValue), arrFields, arrValues, out strErrorMessage);
        }

        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strKeyField"></param>
        /// <param name="uKeyValue"></param>
        /// <param name="strField"></param>
        /// <param name="uFieldvalue"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strKeyField, object uKeyValue, string strField, object uFieldvalue, out string strErrorMessage)
        {
            // Updates one field of the rows selected by the key.
            return Update(strFile, strTable, strKeyField, uKeyValue, new string[] { strField }, new object[] { uFieldvalue }, out strErrorMessage);
        }
        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strKeyField"></param>
        /// <param name="uKeyValue"></param>
        /// <param name="lstNewValues"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strKeyField, object uKeyValue,
            IEnumerable<KeyValuePair<string, object>> lstNewValues, out string strErrorMessage)
        {
            #region Initialisation
            // Keys and values are both taken from lstNewValues, so they stay in the same order.
            return Update(strFile, strTable, strKeyField, uKeyValue, lstNewValues.Select(item => item.Key), lstNewValues.Select(item => item.Value), out strErrorMessage);
            #endregion
        }

        /// <summary>
        /// Ändern von Datensätzen einer Tabelle
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strTable"></param>
        /// <param name="strKeyField"></param>
        /// <param name="uKeyValue"></param>
        /// <param name="oRow"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static int Update(string strFile, string strTable, string strKeyField, object uKeyValue,
                DataRow oRow,
                out string strErrorMessage)
        {
            #region Initialisation
            // Every column of the row's table is written, including the key column itself.
            List<string> arrFields = new List<string>();
            List<object> arrValues = new List<object>();
            foreach (DataColumn oCol in oRow.Table.Columns)
            {
                arrFields.Add(oCol.ColumnName);
                // DBNull values reach ToString as DBNull, which is not a handled type, so they are
                // written as NULL.
                arrValues.Add(oRow[oCol]);
            }
            #endregion
            return Update(
                strFile,
                strTable,
                strKeyField,
                uKeyValue,
                arrFields,
                arrValues,
                out strErrorMessage);
        }
        /// <summary>
        /// Komprimiert die Datenbank im Speicher
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns>Bei Erfolg wird true returniert, bei einem Fehler false</returns>
        public static bool Vacuum(string strFile, out string strErrorMessage)
        {
            #region Initialisation
            // True only when the VACUUM statement ran without an exception.
            bool isRet = false;
            strErrorMessage = "";
            #endregion
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteCommand oCommand = oConn.CreateCommand())
                {
                    // VACUUM rebuilds the database file to release unused space; it cannot run
                    // inside an open transaction on the same connection.
                    oCommand.CommandText = "vacuum;";
                    oCommand.ExecuteNonQuery();
                    // Set after ExecuteNonQuery returns, so a thrown error leaves isRet false.
                    isRet = true;
                }
            });

            strErrorMessage = _LastError;

            return isRet;
        }
        /// <summary>
        /// First Value of the select
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strSQL"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static object Value(string strFile, string strSQL, out string strErrorMessage)
        {
            #region Initialisation
            strErrorMessage = "";
            #endregion

            // Reads every row of the first column and keeps only the first, so the whole result is
            // read even when one value is needed.
            object[] arrValues = Values(strFile, strSQL, out strErrorMessage);
            // No rows or a failed query gives null; a NULL in the first row comes back as DBNull,
            // not null.
            object uData = arrValues.Length > 0 ? arrValues[0] : null;
            _LastError = strErrorMessage;
            return uData;
        }
        /// <summary>
        /// All records of the first( and only) field
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strSQL"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public static object[] Values(string strFile, string strSQL, out string strErrorMessage)
        {
            #region Initialisation
            // Starts empty, so the method returns an empty array and not null when nothing is
            // read.
            List<object> lstValues = new List<object>();
            strErrorMessage = "";
            #endregion
            RunInConnection(strFile, delegate(SQLiteConnection oConn)
            {
                using (SQLiteCommand oSelectCommand = oConn.CreateCommand())
                {
                    oSelectCommand.CommandText = strSQL;
                    using (SQLiteDataReader oReader = oSelectCommand.ExecuteReader())
                    {
                        if (oReader != null && oReader.HasRows)
                        {
                            while (oReader.Read())
                            {
                                // Only column 0 is taken, and NULL values are kept as DBNull.
                                lstValues.Add(oReader[0]);
                            }
                        }
                    }
                }
            });

            strErrorMessage = _LastError;
            // Values read before a failure are still returned, together with the message in
            // strErrorMessage.
            return lstValues.ToArray();
        }
        #endregion
    }
}
