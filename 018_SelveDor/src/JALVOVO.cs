using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SelveDor
{
    /// <summary>
    /// Klasse JALVOVO. Wird für die Verwaltung der Verbindung zu sehen.
    /// </summary>
    public partial class JALVOVO : IDisposable
    {
        /// <summary>
        /// Each instance serves one database file and one table. Every query opens and closes its
        /// own connection. Only the last filled DataSet and its adapter are kept between calls, for
        /// Update().
        /// </summary>
        private string _cDataBaseFile;
        private string _cTable;
        private DataSet _oDataSet;
        private SQLiteDataAdapter _oDataAdapter;
        private ConnectionState _ConnectionState;
        private string _cError;

        /// <summary>
        /// Der ConnectionState attached die private Instanz an die public ConnectonState
        /// </summary>
        public ConnectionState ConnectionState
        {
            // State of the connection last opened by GetDataSet or Execute; Closed until the first
            // such call.
            get { return _ConnectionState; }
        }

        /// <summary>
        /// Der ErrorString attached die private Instanz an die public ErrorString
        /// </summary>
        public string ErrorString
        {
            // Empty unless the file was missing at construction, a connection did not open, or
            // Execute threw.
            get { return _cError; }
        }

        //--------- Sichert den Dispose der Datenbankklasse ab ---------------------------
        private bool disposed = false;

        #region Konstruktoren

        //--------- Konstruktoren dieser Klasse -----------------------------------------

        /// <summary>
        /// Konstruktor für den Datenbankzugriff
        /// </summary>
        /// <param name="cDataBaseFile">Kompletten Path und Dateinamen angeben z.B. D:\MyDB\MyDatabase.db, Extension: db</param>
        /// <param name="cTable">Tabellennamen der zu bearbeitenden Tabelle in der Datenbank  z.B. Alter</param>
        public JALVOVO(string cDataBaseFile, string cTable)
        {
            /// Check: ob Name und Pfad mit "\\" beginnt.
            /// Die Klasse SelveDor behandelt nur die \\ von DNS aufgelösten Namen

            cDataBaseFile = ChkDBFileName(cDataBaseFile);

            // The fields are set even when the file is missing. The constructor does not throw for
            // that, so the caller has to read ErrorString.
            _cDataBaseFile = cDataBaseFile;
            _cTable = cTable;
            _cError = string.Empty;

            // Eigentliche Initialisierung erfolgt nur, wenn die Datei vorhanden ist
            if (File.Exists(cDataBaseFile))
            {
                _cDataBaseFile = cDataBaseFile;
                _cTable = cTable;
            }
            else
            {
                // For example "Datei C:\Daten\Kunden.db nicht gefunden!".
                _cError = "Datei " + cDataBaseFile + " nicht gefunden!";
            }
        }

        #endregion Konstruktoren

         //------------------------- static functions --------------------------------

        #region Static functions

        /// <summary>
        /// Check ob Datenbank verfügbar ist, sonst Datenbank neu anlegen.
        /// </summary>
        /// <param name="DataBase">Kompletter Path und Dateiname</param>
        /// <returns>true/false is answer</returns>
        public static bool ChkDataBase(string DataBase)
        {
            DataBase = ChkDBFileName(DataBase);

            // Datenbank wird up on the fly erstellt, wenn nicht vorhanden
            if (!File.Exists(DataBase))
            {
                // CreateFile writes an empty database without tables.
                SQLiteConnection.CreateFile(DataBase);
            }
            // True also when the file existed before the call.
            return File.Exists(DataBase);
        }

        /// <summary>
        /// Get a list of field names and field types in same order that SQLite find them.
        /// All keys subscribed to a string[] with [0]=Field Name, [1]=Field Type
        /// </summary>
        /// <param name="DataBase">Complete Path and Databasename</param>
        /// <param name="Table">Table you are accesing</param>
        /// <param name="IgnoreAutoFields">Ignore autocreated primary keys</param>
        /// <returns></returns>
        public static List<string[]> GetStructure(string DataBase, string Table, bool IgnoreAutoFields)
        {
            // A missing file gives an empty list, not null.
            List<string[]> Structure = new List<string[]>();
            DataBase = ChkDBFileName(DataBase);

            if (File.Exists(DataBase))
            {
                using (SQLiteConnection o = new SQLiteConnection("Data Source=" + ChkDBFileName(DataBase)))
                {
                    o.Open();
                    if (o.State == ConnectionState.Open)
                    {
                        // The restrictions filter catalog, schema, table and column in that order.
                        // Null means no filter, so only the table name narrows the rows.
                        string[] ResStrictDB = { null, null, Table, null };
                        DataTable tTableCol = o.GetSchema("Columns", ResStrictDB);
                        // Values are read by position from the provider's schema rows: [3] as the
                        // name, [11] as the type in upper case, [29] as the auto-field flag. A
                        // schema with another column layout changes what is read.
                        foreach (DataRow oCr in tTableCol.Rows)
                        {
                            // Ignore auto fields
                            if (IgnoreAutoFields && Convert.ToBoolean(oCr[29].ToString()) == true)
                            {
                            }
                            else
                                Structure.Add(new string[] { oCr[3].ToString(), oCr[11].ToString().ToUpper() });
                        }
                    }
                }
            }
            return (Structure);
        }

        /// <summary>
        /// Gibt die Felder der Tabelle mit Kommata separiert.
        /// </summary>
        /// <param name="DataBase">Datenbankname</param>
        /// <param name="Table">Tabellenname</param>
        /// <param name="IgnoreAutoFields">Ignoriere Autofelder (True/False)</param>
        /// <returns>Field1,Field2,Field3</returns>
        public static string GetFieldList(string DataBase, string Table, bool IgnoreAutoFields)
        {
            string cStructure = string.Empty;

            List<string[]> Structure = GetStructure(DataBase, Table, IgnoreAutoFields);

            foreach (string[] Field in Structure)
            {
                // Brackets are stripped, so "[Alter]" becomes "Alter".
                cStructure += Field[0].Replace("[", "").Replace("]", "") + ",";
            }

            // Drops the trailing comma: "Name,Alter," becomes "Name,Alter". With no columns the
            // string is empty and Substring throws ArgumentOutOfRangeException.
            cStructure = cStructure.Substring(0, cStructure.Length - 1);

            return cStructure;
        }

        /// <summary>
        /// Check ob Table in Database verfügbar ist, sonst neu anlegen
        /// ANMERKUNG: Wird durch die Systemdatenbank ergänzt, die die einzelnen
        /// Datenbanken nach Structur aufbaut
        /// </summary>
        /// <param name="DataBase">Kompletter Path und Dateiname</param>
        /// <param name="Table">Tabellenname gibt Liste zurück [Feldname][Feldtyp]</param>
        /// <param name="sysDB">Systemdatenbank als BBBBB.db gibt über Path die Datenkbankstruktur an</param>
        /// <returns>true/false is answer</returns>
        public static bool ChkTable(string sysDB, string DataBase, string Table)
        {
            int TableID = 0;
            sysDB = ChkDBFileName(sysDB);
            DataBase = ChkDBFileName(DataBase);

            if (File.Exists(DataBase))
            {
                try
                {
                    using (SQLiteConnection db = new SQLiteConnection("Data Source=" + ChkDBFileName(DataBase)))
                    {
                        db.Open();

                        using (SQLiteConnection dbSys = new SQLiteConnection("Data Source=" + sysDB))
                        {
                            dbSys.Open();
                            if (db.State == ConnectionState.Open && dbSys.State == ConnectionState.Open)
                            {
                                bool RedoTable = false;
                                using (SQLiteCommand oSQLCmd = new SQLiteCommand(db))
                                {

                                    // Die Ausgangssituation steht !
                                    int oldFldCount = GetStructure(DataBase, Table, true).Count;
                                    // Because this starts equal to the live count, a table with no
                                    // row in TABLES is never rebuilt, and TableID stays 0.
                                    int newFldCount = oldFldCount;

                                    // Ermitteln, ob sich die Strukturen unterscheiden
                                    // Dazu Anzahl actueller Fields zählen!
                                    using (SQLiteCommand dbSysCom = new SQLiteCommand(dbSys))
                                    {

                                        // LIKE makes the lookup ignore case for ASCII letters.
                                        // Only quotes are doubled, so % and _ in the name still
                                        // act as wildcards.
                                        dbSysCom.CommandText = "select ID from TABLES where NAME like '" + SqlValue(Table) + "'";
                                        SQLiteDataReader dbSysReader = dbSysCom.ExecuteReader();
                                        if (dbSysReader.HasRows)
                                        {
                                            dbSysReader.Read();
                                            TableID = Convert.ToInt32(dbSysReader["ID"]);
                                            dbSysReader.Close();

                                            dbSysCom.CommandText = "select count(*) as NewFieldCount from STRUCTURE where TABLE_ID=" + TableID.ToString();
                                            dbSysReader = dbSysCom.ExecuteReader();
                                            if (dbSysReader.HasRows)
                                            {
                                                dbSysReader.Read();
                                                // count(*) always yields one row, so a listed table
                                                // with no STRUCTURE rows gives 0.
                                                newFldCount = Convert.ToInt32(dbSysReader["NewFieldCount"].ToString());
                                                dbSysReader.Close();
                                            }
                                        }
                                    }

                                    // The rebuild is decided by column count alone: the live table
                                    // without its auto fields against the number of STRUCTURE
                                    // rows. A table with ID plus four columns against five
                                    // STRUCTURE rows is rebuilt. A renamed column with an
                                    // unchanged count is not. A missing table (count 0) is never
                                    // renamed; it is only created below.
                                    if (oldFldCount > 0 && oldFldCount != newFldCount)
                                    {
                                        using (JALVOVO MyHPSLE = new JALVOVO(DataBase, Table))
                                        {
                                            // The rename has to come before the existence check
                                            // below. Once the table is called <Table>_OLD, the
                                            // check finds nothing, so the table is created fresh
                                            // from STRUCTURE and then filled from _OLD.
                                            MyHPSLE.Execute("ALTER Table " + Table + " RENAME TO " + Table + "_OLD");
                                            RedoTable = true;
                                        }
                                    }


                                    // Tabelle neu anlegen, wenn sich die Felder unterscheiden
                                    oSQLCmd.CommandText = "select NAME from SQLITE_MASTER where TYPE='table' and NAME='" + SqlValue(Table) + "'";
                                    // Only a table missing from sqlite_master is created. An
                                    // existing table is left as it is here, whatever its columns.
                                    using (SQLiteDataReader db3 = oSQLCmd.ExecuteReader())
                                    {
                                        if (!db3.HasRows)
                                        {
                                            SQLiteCommand oSQLCmdSys = new SQLiteCommand(dbSys);
                                            oSQLCmdSys.CommandText = "select ID from TABLES where NAME like '" + SqlValue(Table) + "'";
                                            SQLiteDataReader db2 = oSQLCmdSys.ExecuteReader();
                                            if (db2.HasRows)
                                            {
                                                db2.Read();

                                                TableID = Convert.ToInt32(db2["ID"]);
                                                db2.Close();

                                                // Alle FremdKeys - Referenzen besorgen für die aktuelle Tabelle
                                                Dictionary<string, string> FKeys = new Dictionary<string, string>();
                                                // The keys are upper-cased field names. Two
                                                // FOREIGNKEY rows for the same field make Add throw
                                                // ArgumentException, which ends the method in the
                                                // catch below.
                                                using (SQLiteCommand dbSysFCC = new SQLiteCommand(dbSys))
                                                {
                                                    dbSysFCC.CommandText = "select * from FOREIGNKEY where TABLE_ID=" + TableID.ToString();
                                                    SQLiteDataReader dbSysFCV = dbSysFCC.ExecuteReader();
                                                    while (dbSysFCV.Read())
                                                    {
                                                        string fkey_field_name = ((string)dbSysFCV["FIELDNAME"]).ToUpper();
                                                        string fkey_table_name = (string)dbSysFCV["FOREIGNTABLE"];
                                                        FKeys.Add(fkey_field_name, fkey_table_name);
                                                    }
                                                }

                                                // Columns are emitted in NAME order, so after ID the
                                                // new table lists them alphabetically, not in the
                                                // order they were entered in STRUCTURE.
                                                oSQLCmdSys.CommandText = "select * from STRUCTURE where TABLE_ID=" + TableID.ToString() + " order by NAME";
                                                db2 = oSQLCmdSys.ExecuteReader();
                                                // ID is always added as the first column. This is
                                                // why the live count above leaves auto fields out.
                                                string cOldSQL = "create table '" + Table + "' ( 'ID' INTEGER PRIMARY KEY AUTOINCREMENT";
                                                while (db2.Read())
                                                {
                                                    string sqltype = (string)db2["TYPE"];
                                                    string sqlname = (string)db2["NAME"];
                                                    cOldSQL += ", '" + (string)db2["NAME"] + "' " + sqltype;
                                                    string sqldefvalue;
                                                    if (db2["DEFAULT_VALUE"].GetType().Name == "DBNull")
                                                        sqldefvalue = string.Empty;
                                                    else
                                                        sqldefvalue = (string)db2["DEFAULT_VALUE"];

                                                    // The type match is case-sensitive, so "text" falls
                                                    // to default. TEXT columns always get a default, an
                                                    // empty literal when DEFAULT_VALUE is null. The
                                                    // other listed types get one only when a value is
                                                    // stored, and it is inserted unquoted. Example: NAME
                                                    // "Ort", TYPE "TEXT", NOT_NULL true gives ", 'Ort'
                                                    // TEXT DEFAULT '' NOT NULL".
                                                    switch (sqltype)
                                                    {
                                                        case "TEXT":
                                                            cOldSQL += " DEFAULT '" + sqldefvalue + "'";
                                                            break;

                                                        case "INTEGER":
                                                            if (sqldefvalue.Length > 0)
                                                                cOldSQL += " DEFAULT " + sqldefvalue;
                                                            break;

                                                        case "DATETIME":
                                                            if (sqldefvalue.Length > 0)
                                                                cOldSQL += " DEFAULT " + sqldefvalue;
                                                            break;

                                                        case "BOOLEAN":
                                                            if (sqldefvalue.Length > 0)
                                                                cOldSQL += " DEFAULT " + sqldefvalue;
                                                            break;

                                                        case "NUMERIC":
                                                            if (sqldefvalue.Length > 0)
                                                                cOldSQL += " DEFAULT " + sqldefvalue;
                                                            break;

                                                        case "REAL":
                                                            if (sqldefvalue.Length > 0)
                                                                cOldSQL += " DEFAULT " + sqldefvalue;
                                                            break;

                                                        default:
                                                            break;
                                                    }

                                                    // The three flags are cast straight to bool, so
                                                    // these STRUCTURE columns must not be NULL. A DBNull
                                                    // here throws InvalidCastException and ends the
                                                    // whole check in the catch below.
                                                    bool PrimaryKey = (bool)db2["IS_PRIMARYKEY"];
                                                    if (PrimaryKey)
                                                        cOldSQL += " PRIMARY KEY";
                                                    bool NullDisAllowed = (bool)db2["NOT_NULL"];
                                                    if (NullDisAllowed)
                                                        cOldSQL += " NOT NULL";
                                                    bool Unique = (bool)db2["IS_UNIQUE"];
                                                    if (Unique)
                                                        cOldSQL += " UNIQUE";

                                                    // The referenced column has the same name as the
                                                    // local one: KUNDE_ID with FOREIGNTABLE Kunden gives
                                                    // " REFERENCES Kunden(KUNDE_ID)". Case is ignored
                                                    // because the keys were upper-cased.
                                                    if (FKeys.ContainsKey(sqlname.ToUpper()))
                                                        cOldSQL += " REFERENCES " + FKeys[sqlname.ToUpper()] + "(" + sqlname + ")";
                                                }
                                                db2.Close();

                                                // Get Unique Foreign Keys
                                                oSQLCmdSys.CommandText = "select * from UNIQUE_FIELDS where TABLE_ID=" + TableID.ToString();
                                                db2 = oSQLCmdSys.ExecuteReader();
                                                if (db2.HasRows)
                                                {
                                                    while (db2.Read())
                                                    {
                                                        string eUnique = (string)db2["UNIQUE_FIELDS"];
                                                        // Each UNIQUE_FIELDS value goes in verbatim as a
                                                        // table constraint: "NAME,ORT" gives ", UNIQUE
                                                        // (NAME,ORT)".
                                                        cOldSQL += ", UNIQUE (" + eUnique + ")";
                                                    }
                                                }
                                                db2.Close();
                                                
                                                cOldSQL += ")";

                                                // The existence reader is closed before the create
                                                // statement runs on the same command.
                                                db3.Close();
                                                oSQLCmd.CommandText = cOldSQL;
                                                oSQLCmd.ExecuteReader();
                                            }
                                        }
                                        else
                                        {
                                            db3.Close();
                                        }

                                        // Wenn ein REDO der Tabelle gestartet wurde
                                        if (RedoTable)
                                        {
                                            // Both lists come without auto fields and without
                                            // brackets. Only columns of the old table that also
                                            // exist in the new one are copied, compared without
                                            // regard to case. Old NAME,ORT,PLZ against new
                                            // NAME,ORT,TEL copies NAME,ORT.
                                            string FieldListToMigrate = GetFieldList(DataBase, Table + "_OLD", true);
                                            string FieldListToTransfer = GetFieldList(DataBase, Table, true);
                                            // Nur Felder übernehmen, die in beiden Tabellen vorhanden sind
                                            List<string> CommonFields = new List<string>();
                                            List<string> NewFields = new List<string>(FieldListToTransfer.ToUpper().Split(','));
                                            foreach (string Field in FieldListToMigrate.Split(','))
                                            {
                                                if (NewFields.Contains(Field.ToUpper()))
                                                    CommonFields.Add(Field);
                                            }
                                            FieldListToMigrate = string.Join(",", CommonFields.ToArray());
                                            // For GRUPPEN the ID column is copied too, so its rows
                                            // keep their IDs. For every other table ID is copied
                                            // only if both field lists contain it.
                                            if (Table.ToUpper() == "GRUPPEN") //Hack in case of Grosschreibung 
                                            {
                                                FieldListToMigrate += ",ID";
                                                FieldListToTransfer += ",ID";
                                            }

                                            using (JALVOVO MyHPSLE = new JALVOVO(DataBase, Table))
                                            {
                                                // If the insert throws, the drop does not run and
                                                // <Table>_OLD stays in the file next to the new
                                                // table. The exception ends up in the catch below.
                                                MyHPSLE.Execute("insert into " + Table + " (" + FieldListToMigrate + ") select " + FieldListToMigrate + " from " + Table + "_OLD");
                                                MyHPSLE.Execute("drop table " + Table + "_OLD");
                                            }
                                        }
                                    }
                                }

                            }
                            db.Close();
                            dbSys.Close();

                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Every error in the check or the rebuild is shown in a message box and
                    // swallowed; nothing reaches the caller.
                    MessageBox.Show(ex.Message);
                }
            }
            // Always true, also when the database file does not exist or an error was shown.
            return (true);
        }
        /// <summary>
        /// Gibt die ID der Tabelle mit dem Namen TableName
        /// </summary>
        /// <param name="dbSys">Kompletter Path und Dateiname der SystemDatenbank</param>
        /// <param name="TableName">Key der Tabelle die ID geben soll</param>
        /// <returns>Tabellen ID</returns>
        private static int GetTableID(SQLiteConnection dbSys, string TableName)
        {
            // Returns 0 when no TABLES row matches. The name is compared with LIKE, so case of
            // ASCII letters is ignored.
            int TableID = 0;

            SQLiteCommand dbSysCom = new SQLiteCommand(dbSys);
            dbSysCom.CommandText = "select ID from TABLES where NAME like '" + SqlValue(TableName) + "'";
            using (SQLiteDataReader dbSysReader = dbSysCom.ExecuteReader())
            {
                if (dbSysReader.HasRows)
                {
                    dbSysReader.Read();
                    TableID = Convert.ToInt32(dbSysReader["ID"]);
                }
                dbSysReader.Close();
            }
            return TableID;
        }
        /// <summary>
        /// Gibt die ID der Datenbank mit dem Namen DataBase
        /// </summary>
        /// <param name="dbSys">Kompletter Path und Dateiname der SystemDatenbank</param>
        /// <param name="DataBase">Key der Tabelle</param>
        /// <returns>Datenbank ID</returns>
        private static int GetDatabaseID(SQLiteConnection dbSys, string DataBase)
        {
            // Returns 0 when no DATABASE row matches. As with tables, LIKE ignores case of ASCII
            // letters.
            int DatabaseID = 0;

            SQLiteCommand dbSysCom = new SQLiteCommand(dbSys);
            dbSysCom.CommandText = "select ID from DATABASE where NAME like '" + SqlValue(DataBase) + "'";

            using (SQLiteDataReader dbSysReader = dbSysCom.ExecuteReader())
            {
                if (dbSysReader.HasRows)
                {
                    dbSysReader.Read();
                    DatabaseID = Convert.ToInt32(dbSysReader["ID"]);
                }
                dbSysReader.Close();
            }
            return (DatabaseID);
        }

        /// <summary>
        /// Check ob Trigger in Database vorhanden ist, sonst neu anlegen
        /// ANMERKUNG: Wird durch die Systemdatenbank ergänzt, die die einzelnen
        /// Datenbanken nach Structur aufbaut
        /// </summary>
        /// <param name="Path">Pfad zu den Datenbanken </param>
        /// <param name="DataBase">Kompletter Path und Dateiname</param>
        /// <param name="sysDB">Systemdatenbank als BBBBB.db gibt über Path die Datenkbankstruktur an</param>
        /// <returns>true/false is answer</returns>
        public static bool ChkTrigger(string Path, string sysDB, string DataBase)
        {
            int DatabaseID;
            if (File.Exists(Path + ChkDBFileName(DataBase)))
            {
                SQLiteConnection db = new SQLiteConnection("Data Source=" + ChkDBFileName(Path + DataBase));
                db.Open();

                SQLiteConnection dbSys = new SQLiteConnection("Data Source=" + ChkDBFileName(Path + sysDB));
                dbSys.Open();

                if (db.State == ConnectionState.Open && dbSys.State == ConnectionState.Open)
                {
                    // The DATABASE row is looked up by DataBase exactly as passed, without Path
                    // and without the .db normalization, so NAME must be stored in that form.
                    DatabaseID = GetDatabaseID(dbSys, DataBase);

                    SQLiteCommand oSQLCmd = new SQLiteCommand(db);
                    SQLiteCommand oSQLCmdSys = new SQLiteCommand(dbSys);
                    oSQLCmdSys.CommandText = "select * from TRIGGER where DATABASE_ID=" + DatabaseID.ToString();
                    SQLiteDataReader oSQLReaderSys = oSQLCmdSys.ExecuteReader();

                    while (oSQLReaderSys.Read())
                    {
                        string cTriggerName = (string)oSQLReaderSys["NAME"];

                        // A trigger counts as present when a trigger of that name exists. Its body
                        // is not compared, so a changed SQLTRIGGER is not applied to an existing
                        // trigger.
                        oSQLCmd.CommandText = "select NAME from SQLITE_MASTER where TYPE like 'trigger' and NAME like '" + SqlValue(cTriggerName) + "'";

                        SQLiteDataReader oSQLReader = oSQLCmd.ExecuteReader();
                        if (!oSQLReader.HasRows)
                        {
                            oSQLReader.Close();
                            // The stored text follows "create trigger <name> ", so it must begin
                            // with the timing and event clause, not with CREATE. NAME "trg_upd"
                            // with "after update on Kunden begin select 1; end" gives "create
                            // trigger trg_upd after update on Kunden begin select 1; end".
                            oSQLCmd.CommandText = "create trigger " + cTriggerName + " " + (string)oSQLReaderSys["SQLTRIGGER"];
                            oSQLReader = oSQLCmd.ExecuteReader();
                        }
                        oSQLReader.Close();
                        oSQLReader = null;
                    }
                }
                dbSys.Close();
                db.Close();
            }
            
            // Always true, whether or not the file was found.
            return (true);
        }

        /// <summary>
        /// Check ob View in Database vorhanden ist, sonst neu anlegen
        /// ANMERKUNG: Wird durch die Systemdatenbank ergänzt, die die einzelnen
        /// Datenbanken nach Structur aufbaut
        /// </summary>
        /// <param name="Path">Pfad zur Datenbank</param>
        /// <param name="DataBase">Kompletter Path und Dateiname</param>
        /// <param name="sysDB">Systemdatenbank als BBBBB.db gibt über Path die Datenkbankstruktur an</param>
        /// <returns>true/false is answer</returns>
        public static bool ChkViews(string Path, string sysDB, string DataBase)
        {
            int DatabaseID;
            if (File.Exists(ChkDBFileName(DataBase)))
            {
                SQLiteConnection db = new SQLiteConnection("Data Source=" + ChkDBFileName(DataBase));
                db.Open();

                SQLiteConnection dbSys = new SQLiteConnection("Data Source=" + ChkDBFileName(Path + sysDB));
                dbSys.Open();

                if (db.State == ConnectionState.Open && dbSys.State == ConnectionState.Open)
                {
                    // Only the file name is used as the key: "D:\Daten\Kunden.db" is looked up as
                    // "Kunden.db". Here DataBase is a full path, while the system database is Path
                    // joined with sysDB.
                    DatabaseID = GetDatabaseID(dbSys, System.IO.Path.GetFileName(DataBase));

                    SQLiteCommand oSQLCmd = new SQLiteCommand(db);
                    SQLiteCommand oSQLCmdSys = new SQLiteCommand(dbSys);
                    oSQLCmdSys.CommandText = "select * from VIEWS where DATABASE_ID=" + DatabaseID.ToString();
                    SQLiteDataReader oSQLReaderSys = oSQLCmdSys.ExecuteReader();

                    while (oSQLReaderSys.Read())
                    {
                        string cViewName = (string)oSQLReaderSys["NAME"];

                        // As with triggers, an existing view of the same name is kept even if
                        // SQLVIEW has changed.
                        oSQLCmd.CommandText = "select NAME from SQLITE_MASTER where TYPE like 'view' and NAME like '" + SqlValue(cViewName) + "'";

                        SQLiteDataReader oSQLReader = oSQLCmd.ExecuteReader();
                        if (!oSQLReader.HasRows)
                        {
                            oSQLReader.Close();

                            string cSQLView = (string)oSQLReaderSys["SQLVIEW"];
                            // Line breaks in the stored text are turned into spaces. SQLVIEW holds
                            // only the select that follows "as".
                            cSQLView = cSQLView.Replace(System.Environment.NewLine," ");
                            oSQLCmd.CommandText = "create view " + cViewName + " as " + cSQLView;
                            oSQLCmd.ExecuteNonQuery();
                        }
                        oSQLReader.Close();
                    }
                }
                dbSys.Close();
                db.Close();
            }  
            return (true);
        }

        #endregion Static functions

        //------------------------- public functions --------------------------------

        #region Get - Selects

        /// <summary>
        /// Entweder alle Records der Tabelle (cTable) oder mit Where filtern 
        /// </summary>
        /// <param name="cFields">Felder</param>
        /// <param name="cWhere">Where-Bedingung</param>
        /// <param name="cOrder">Order-By-Bedingung</param>
        /// <returns></returns>
        public DataSet GetData(string cFields, string cWhere, string cOrder)
        {
            string cSelect;
            cSelect = "select " + cFields + " from " + _cTable;
            // Only an empty string drops the where clause. order by is always appended, so cOrder
            // must name at least one column.
            if (cWhere != "")
                cSelect += " where " + cWhere;
            cSelect += " order by " + cOrder;

            return GetDataSet(cSelect);
        }

        /// <summary>
        /// Entweder alle Records der Tabelle (cTable) oder mit Where filtern 
        /// </summary>
        /// <param name="cFields">Felder</param>
        /// <param name="cWhere">Where-Bedingung</param>
        /// <returns></returns>
        public DataSet GetData(string cFields, string cWhere)
        {
            string cSelect;
            // Here a where condition is required; there is no variant without it.
            cSelect = "select " + cFields + " from " + _cTable + " where " + cWhere;

            return GetDataSet(cSelect);
        }

        /// <summary>
        /// Gets single value from table with a where clause e.g. Select(Field,Where)
        /// </summary>
        /// <param name="Field">Table.Value</param>
        /// <param name="Where">Table.Value=="Where"</param>
        /// <returns>Value from Table</returns>
        public object GetValue(string Field, string Where)
        {
            object retVal = null;
            using (DataSet dSet = GetData(Field, Where))
            {
                if (dSet.Tables[0].Rows.Count > 0)
                {
                    // The row is read by the Field name, so Field must be a single column name as
                    // it appears in the result. Returns null when no row matches; a NULL field
                    // comes back as DBNull.
                    retVal = dSet.Tables[0].Rows[0][Field];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets a string value from field defined
        /// </summary>
        /// <param name="Field">Field to get</param>
        /// <param name="Where">Table.Value=="Where"</param>
        /// <returns>Value from Table as string</returns>
        public string GetString(string Field, string Where)
        {
            // Both null (no row) and DBNull (NULL field) give an empty string.
            object cValue = GetValue(Field, Where);
            if (cValue == null)
            {
                return string.Empty;
            }
            return cValue.ToString();
        }

        /// <summary>
        /// Gibt alle Datensätze der Tabelle mit den Feldern Fields
        /// </summary>
        /// <param name="cFields">Die Felder die selektiert werden</param>
        /// <returns>DataSet gefilterte Tabelle</returns>
        public DataSet GetData(string cFields)
        {
            string cSelect;
            cSelect = "select " + cFields + " from " + _cTable;

            return GetDataSet(cSelect);
        }

        /// <summary>
        /// Gibt alle Datensätze der Tabelle mit den Feldern Fields
        /// </summary>
        /// <param name="Fields">Array von Fieldsnames</param>
        /// <returns>DataSet gefilterte Tabelle</returns>
        public DataSet GetData(string[] Fields)
        {
            string cSelect;
            string cFields = string.Empty;

            foreach (string cField in Fields)
            {
                cFields += cField + ",";
            }
            // {"Name","Ort"} gives "Name,Ort". An empty array throws ArgumentOutOfRangeException
            // here.
            cFields = cFields.Substring(0, cFields.Length - 1);

            cSelect = "select " + cFields + " from " + _cTable;

            return GetDataSet(cSelect);
        }
        
        /// <summary>
        /// Gibt den Ergebnisdatensatz der Tabelle
        /// </summary>
        /// <returns>DataSet komplette Tabelle</returns>
        public DataSet GetAllData()
        {
            string cSelect = "select * from " + _cTable;
            return GetDataSet(cSelect);
        }

        /// <summary>
        /// Gibt den Ergebnisdatensatz der Tabelle
        /// </summary>
        /// <param name="cOrder">Feldnamen Sortierreihenfolge</param>
        /// <returns>DataSet komplette Tabelle</returns>
        public DataSet GetAllData(string cOrder)
        {
            string cSelect = "select * from " + _cTable + " order by " + cOrder;
            return GetDataSet(cSelect);
        }
 
        /// <summary>
        /// Check ob ein Recordcode in der Tabelle schon vorkommt wichtig für INSERTS
        /// </summary>
        /// <param name="Fields">Fieldnames</param>
        /// <param name="Values">Values</param>
        /// <returns>ist true, wenn Record gefunden wird</returns>
        public bool Exists(string[] Fields, string[] Values)
        {
            int Feld = 0;
            string cWhere = string.Empty;

            foreach (string cField in Fields)
            {
                // Fields and Values pair by position, so Values needs at least as many entries as
                // Fields. {"Name","Ort"} with {"O'Neil","Bonn"} gives "Name='O''Neil' and
                // Ort='Bonn'".
                cWhere += cField + "='" + SqlValue(Values[Feld]) + "'";
                if (Feld < (Values.Length - 1))
                    cWhere += " and ";
                Feld++;
            }

            DataSet oDs = GetData(Fields[0], cWhere);

            // GetDataSet fills the result under _cTable, so the lookup by that name finds it.
            bool foundDataSet = oDs.Tables[_cTable].Rows.Count > 0;
            oDs.Dispose();
            return (foundDataSet);
        }

        /// <summary>
        /// Check ob first% einen Recordcode in der Tabelle schon vorkommt wichtig für INSERTS
        /// </summary>
        /// <param name="Field">Fieldname</param>
        /// <param name="Value">Value</param>
        /// <returns>true/false</returns>
        public bool Exists(string Field, string Value)
        {
            // Prefix match: "Mei" also finds "Meier".
            bool BackVal = Exists(Field, Value, false);
            return BackVal;
        }

        /// <summary>
        /// Check ob Exakt ein Recordcode in der Tabelle schon vorkommt wichtig für INSERTS
        /// </summary>
        /// <param name="Field">Fieldname</param>
        /// <param name="Value">Value</param>
        /// <param name="Exact">true/false</param>
        /// <returns>true/false</returns>
        public bool Exists(string Field, string Value, bool Exact)
        {
            string cWhere;
            if (Exact == true)
            {
                cWhere = Field + "='" + SqlValue(Value) + "'";
            }
            else
            {
                // Only quotes are doubled, so % and _ in Value still act as wildcards.
                cWhere = Field + " like '" + SqlValue(Value) + "%'";
            }

            DataSet oDs = GetData(Field, cWhere);

            bool foundDataSet = oDs.Tables[_cTable].Rows.Count > 0;
            oDs.Dispose();
            return (foundDataSet);
        }
        
        #endregion Get

        #region Get Data Table

        /// <summary>
        /// Gibt alle Datensätze der Tabelle als DataTable
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable()
        {
            // This is the kept DataSet's table, the same object Update() writes back.
            DataSet dSet = GetAllData();
            return dSet.Tables[_cTable];
        }
        
        /// <summary>
        /// Gibt alle Datensätze der Tabelle mit den Feldern Fields
        /// </summary>
        /// <param name="cFields">Feldliste</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataTable(string cFields)
        {
            DataSet dSet = GetData(cFields);
            return dSet.Tables[_cTable];
        }

        /// <summary>
        /// Gibt alle Datensätze der Tabelle mit den Feldern Fields
        /// </summary>
        /// <param name="Fields">Array von Fieldsnames</param>
        /// <returns>DataSet gefilterte Tabelle</returns>
        public DataTable GetDataTable(string[] Fields)
        {
            string cFields = string.Empty;

            foreach (string cField in Fields)
            {
                cFields += cField + ",";
            }
            // Same joining as in GetData(string[]): an empty array throws here.
            cFields = cFields.Substring(0, cFields.Length - 1);

            DataSet dSet = GetData(cFields);
            return dSet.Tables[_cTable];
        }
        
        /// <summary>
        /// Gibt gefilterte Datensätze der Tabelle mit den Feldern Fields
        /// </summary>
        /// <param name="Fields">Feldliste in einem String-Array</param>
        /// <param name="WhereClause">Where-Bedingung</param>
        /// <returns>DataTable der Tabelle</returns>
        public DataTable GetDataTable(string[] Fields, string WhereClause)
        {
            string cFields = string.Join(",", Fields);
            return (GetDataTable(cFields, WhereClause));
        }

        /// <summary>
        /// Gibt gefilterte Datensätze der Tabelle mit den Feldern Fields
        /// </summary>
        /// <param name="cFields">Feldliste</param>
        /// <param name="WhereClause">Where-Bedingung</param>
        /// <returns>DataTable der Tabelle</returns>
        public DataTable GetDataTable(string cFields, string WhereClause)
        {
            DataSet dSet = GetData(cFields, WhereClause);
            return dSet.Tables[_cTable];
        }

        /// <summary>
        /// Filtere Tabelle auch noch nach einer speziellen Reihenfolge
        /// </summary>
        /// <param name="cFields">Spaltenliste</param>
        /// <param name="WhereClause">Where-Bedingung</param>
        /// <param name="cOrder">Sortierung</param>
        /// <returns>DataTable mit Treffern</returns>
        public DataTable GetDataTable(string cFields, string WhereClause, string cOrder)
        {
            DataSet dSet = GetData(cFields, WhereClause, cOrder);
            return dSet.Tables[_cTable];
        }
        #endregion Get Data Table

        //------------------------------------------------------------------------------

        #region Execute

        /// <summary>
        /// Get data via an sql select statement.
        /// Type of objects using this function is either DataSet or DataTable
        /// Must be declared before using this function
        /// </summary>
        /// <param name="cSelectStatement">SELECT ..</param>
        /// <returns>DataSet</returns>
        private DataSet GetDataSet(string cSelectStatement)
        {
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + ChkDBFileName(_cDataBaseFile)))
            {
                cn.Open();
                _ConnectionState = cn.State;

                if (cn.State == ConnectionState.Open)
                {
                    // Every call replaces the kept DataSet and adapter, so Update() writes back
                    // only the result of the most recent query.
                    _oDataSet = new DataSet();
                    _oDataAdapter = new SQLiteDataAdapter(cSelectStatement, cn);
                    // The builder attached to the adapter supplies the insert, update and delete
                    // commands that Update() uses.
                    SQLiteCommandBuilder cmb = new SQLiteCommandBuilder(_oDataAdapter);
                    // The table is filled under _cTable, which is why callers read
                    // Tables[_cTable].
                    _oDataAdapter.Fill(_oDataSet, _cTable);
                }
                else
                {
                    // When the connection does not open, the previous DataSet is returned
                    // unchanged; before the first query that is null.
                    _cError = "Fehler beim Aufbau der Datenbankverbindung zu " + _cDataBaseFile;
                }
                cn.Close();
            }
            return _oDataSet;
        }
        
        /// <summary>
        /// Generic SQL Execution w/o data return.
        /// During Execution the completeness of the dataset queue is guaranteed. (e.g. foreign keys)
        /// </summary>
        /// <param name="cSQLCommand">SQL Statement</param>
        public void Execute(string cSQLCommand)
        {
            // add pooling to force the deletion of all references to DB-File
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + ChkDBFileName(_cDataBaseFile) + ";Pooling=True"))
            {
                cn.Open();
                _ConnectionState = cn.State;
                cn.BusyTimeout = 3;

                if (cn.State == ConnectionState.Open)
                {
                    using (SQLiteCommand cm = new SQLiteCommand(cn))
                    {
                        cm.CommandText = cSQLCommand;
                        try
                        {
                            cm.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            // The message is kept in ErrorString, and the exception still reaches
                            // the caller.
                            _cError = ex.Message;
                            throw;
                        }
                    }
                }
                cn.Close();
                // Wird hier benötigt, damit eine DataTable durch Query auch wieder gelöscht werden kann
                SQLiteConnection.ClearAllPools();
                cn.Dispose();
            }
        }
        #endregion Execute

        #region Updates

        /// <summary>
        /// Merged die DataTable der Datenbank
        /// Erstaunlich zügiges Update macht 6000-8000 Zeilen/s
        /// </summary>
        /// <returns>Anzahl der betroffenen Zeilen wichtig wegen Exception auf ROW-UPDATE</returns>
        public int Update()
        {
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + ChkDBFileName(_cDataBaseFile)))
            {
                cn.Open();
                // The adapter's first connection was disposed with the query that filled it.
                // Pointing its select command at the new connection lets the builder's commands
                // run on it. A query must have run on this instance first, otherwise the adapter
                // is null.
                _oDataAdapter.SelectCommand.Connection = cn;
                // Returns the number of rows written. DataAdapter.Update throws
                // DBConcurrencyException when an update or delete affects no row.
                return _oDataAdapter.Update(_oDataSet, _cTable);
            }
        }

        #endregion Updates

        #region Helper

        /// <summary>
        /// Erweitert den Dateinamen um die Endung db, wenn nicht angegeben
        /// </summary>
        /// <param name="DBFileName">dateiname / Pfad</param>
        /// <returns>.db erweiterter Dateiname</returns>
        public static string ChkDBFileName(string DBFileName)
        {

            // Make sure that Path has an db extension, so that renaming of the database has no impacts
            if (!DBFileName.ToUpper().EndsWith(".DB"))
                DBFileName += ".db";

            // Auf Dateisystemen mit Groß-/Kleinschreibung die vorhandene Datei gleichen Namens nehmen
            string cDir = Path.GetDirectoryName(DBFileName);
            // By now the name ends in .db: "C:\Daten\Kunden" has become "C:\Daten\Kunden.db", and
            // "Kunden.DB" is kept as it is. If that name does not exist, a file in the same folder
            // whose name differs only in letter case is used instead. A bare file name has no
            // directory part, so no lookup is made for it.
            if (!File.Exists(DBFileName) && Directory.Exists(cDir))
                DBFileName = Directory.GetFiles(cDir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), Path.GetFileName(DBFileName), StringComparison.OrdinalIgnoreCase)) ?? DBFileName;

            // Prefix für DNS aufgelöste Pfade beibehalten
            if (DBFileName.StartsWith(@"\\") && (DBFileName.Substring(0, 4) != @"\\\\"))
                DBFileName = @"\\" + DBFileName;

            // A path that starts with two backslashes gets two more, so "\\srv\d\Kunden" becomes
            // "\\\\srv\d\Kunden.db". The result then starts with four backslashes, so a second
            // call leaves it unchanged, and the repeated calls in this class do no harm. A null
            // name throws at ToUpper.
            return DBFileName;
        }

        /// <summary>
        /// Verdoppelt Hochkommata, damit ein Wert sicher in einem SQL-Literal steht
        /// </summary>
        /// <param name="Value">Wert</param>
        /// <returns>maskierter Wert</returns>
        private static string SqlValue(string Value)
        {
            // Null stays null, and concatenating it adds nothing. "O'Neil" becomes "O''Neil".
            if (Value == null)
                return null;
            return Value.Replace("'", "''");
        }
        #endregion Helper

        #region Disposing

        /// <summary>
        /// Zur Freigabe externer Resourcen muss die dispose Methode implementiert werden
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Die Verwendung von SuppressFinalize stellt sicher, dass der finalizer für diese 
            // Instanz nie aufgerufen wird, sobald Dispose ausgeführt wurde.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dieser Punkt ist die zentrale Stelle zur Implementation der dispose Pattern Logik
        /// </summary>
        /// <param name="disposing">Flag dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing. There is nothing to release here, since
            // every connection is closed in the method that opened it.
            if (!this.disposed)
            {
                // Wenn disposing auf true gestellt ist, müssen alle managed Module released werden.
                if (disposing)
                {
                    // Alle anderen managed Ressourcen müssen hier released werden.
                    // Wenn die Klasse KEINE untergeordneten IDisposable Klassen hat (true), 
                    // dann kann auch eine nachgeschaltete Klasse direkt auf diesen Punkt 
                    // zugreifen (protected).
                }
                // In disposing können alle unmanaged Recourcen released werden.
                // Dieser Punkt wird hier im Wesentlichen benötigt, wenn User DLL's
                // in der Software verwaltet werden (finalize()).

                //  Flag disposed wird auf true gestellt
                this.disposed = true;
            }
        }
        #endregion Disposing
    }
}
