using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using braraVia.SelraTix;
using braraVia.ADO;
using System.Data.SQLite;
using System.Data;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;
using Exception = System.Exception;

namespace braraVia.AutoCAD
{
    /// <summary>Provides method for manipulating the AutoCAD System variables</summary>
    public class SysVar:INotifyPropertyChanged
    {
        /// <summary>System variables which were not available in all releases</summary>
        private Dictionary<string, bool> _Releases;
        #region  Fields
        private int _Id;
        private int _Parent;
        private int _DataType;
        private string _Name;
        private string _Description;
        private string _Html;
        private string _ValueInit;
        private string _ValueDest;
        private string _ValueType;
        private bool _ReadOnly;
        private static string _DatabaseFile;
        private static string _CurrentReleaseFieldName;
        private static string _Header;
        private static string _StyleSheet;
        private const string Footer = "\r\n</p></body></html>";
        private PropertyChangedEventHandler PropertyChangedEvent;
        #endregion
        #region  Interface PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The handler is combined without a lock. If another thread replaced the delegate
            // between the read and the exchange, the loop retries with the newer value, so no
            // concurrent subscription is lost.
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler assumedHandler = PropertyChangedEvent;
                do
                {
                    oldHandler = assumedHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, newHandler, oldHandler);
                } while (assumedHandler != oldHandler);
            }
            // This mirrors the add accessor: the delegate is removed and the exchange is retried
            // until no concurrent change interfered.
            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler assumedHandler = PropertyChangedEvent;
                do
                {
                    oldHandler = assumedHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, newHandler, oldHandler);
                } while (assumedHandler != oldHandler);
            }
        }
        #endregion
        /// <summary>
        /// Creates an empty object
        /// </summary>
        internal SysVar()
        {
            _Releases = new Dictionary<string, bool>();
        }
        /// <summary>
        /// Creates an object from an AutoCAD system variable
        /// </summary>
        /// <param name="oVar">AutoCAD system variable</param>
        internal SysVar(Variable oVar):this()
        {
            // A variable taken from AutoCAD has no database id yet. Id 0 marks it as not stored
            // until UpdateStructure assigns the row id.
            Id = 0;
            Name = oVar.Name;
            Description = "(Nicht dokumentiert)";
            Parent = 0;
            ReadOnly = oVar.IsReadOnly;
            // A variable enumerated by the running AutoCAD is by definition supported by the
            // current release.
            _Releases.Add(CurrentReleaseFieldName, true);
            // Base values
            switch (oVar.Storage)
            {
                case Variable.StorageType.PerDatabase:
                    ValueDest = "Zeichnung";
                    break;
                case Variable.StorageType.PerProfile:
                    ValueDest = "Registrierung";
                    break;
                case Variable.StorageType.PerSession:
                    ValueDest = "Nicht gespeichert";
                    break;
                case Variable.StorageType.PerUser:
                    ValueDest = "Benutzereinstellungen";
                    break;
            }
            // Reading Value can throw for some variables. The start value then becomes an empty
            // string instead of aborting the enumeration.
            try
            {
                ValueInit = oVar.Value == null ? "" : oVar.Value.ToString();
            }
            catch
            {
                ValueInit = "";
            }
            // Read-only variables always get DataType 0 whatever their value type. Writable
            // integers limited to the range 0..1 get their own DataType, separate from other
            // integers.
            switch (oVar.PrimaryType)
            {
                case 1:
                case 4:
                case 8:
                case 5001:
                case 5004:
                case 5008:
                    ValueType = "Realzahl";
                    DataType = ReadOnly ? 0 : 9;
                    break;
                case 2:
                case 9:
                case 11:
                case 5002:
                case 5009:
                case 5011:
                    ValueType = "Punkt als Liste";
                    DataType = ReadOnly ? 0 : 47;
                    break;
                case 3:
                case 10:
                case 5003:
                case 5010:
                    ValueType = "Ganzzahl";
                    if (ReadOnly)
                        DataType = 0;
                    else if (oVar.Range != null && oVar.Range.LowerBound == 0 && oVar.Range.UpperBound == 1)
                        DataType = 45;
                    else
                        DataType = 8;
                    break;
                case 5:
                case 5005:
                    ValueType = "Zeichenfolge";
                    DataType = ReadOnly ? 0 : 6;
                    break;
                // Unsupported by the database structure
                case 6:
                // These types and unknown ones leave ValueType null and DataType 0, so they are
                // stored without a type.
                case 7:
                case 5006:
                case 5007:
                default:
                    break;
            }
        }
        /// <summary>Gets or sets the unique identification number of this SysVar</summary>
        public int Id
        {
            get { return _Id; }
            set { _Id = value; RaisePropertyChanged("Id"); }
        }
        /// <summary>Gets or sets the name of this SysVar</summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChanged("Name"); }
        }
        /// <summary>Gets or sets the description of this SysVar</summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; RaisePropertyChanged("Description"); }
        }
        /// <summary>Gets or sets further information as HTML syntax</summary>
        public string Html
        {
            get { return _Html; }
            set { _Html = value; RaisePropertyChanged("Html"); }
        }
        /// <summary>Gets or sets further the identification number of the parent SysVar</summary>
        public int Parent
        {
            get { return _Parent; }
            set { _Parent = value; RaisePropertyChanged("Parent"); }
        }
        /// <summary>Gets or sets whether the SysVar is read-only</summary>
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; RaisePropertyChanged("ReadOnly"); }
        }
        /// <summary>Gets or sets the input field type for this SysVar</summary>
        /// <remarks>The data type is SelraTix specific</remarks>
        public int DataType
        {
            get { return _DataType; }
            set { _DataType = value; RaisePropertyChanged("DataType"); }
        }
        /// <summary>Gets or sets the type of the value which is stored in this SysVar</summary>
        public string ValueType
        {
            get { return _ValueType; }
            set { _ValueType = value; RaisePropertyChanged("ValueType"); }
        }
        /// <summary>Gets or sets the initial value of this SysVar</summary>
        public string ValueInit
        {
            get { return _ValueInit; }
            set { _ValueInit = value; RaisePropertyChanged("ValueInit"); }
        }
        /// <summary>Gets or sets the permanent storage place of the value of this SysVar</summary>
        public string ValueDest
        {
            get { return _ValueDest; }
            set { _ValueDest = value; RaisePropertyChanged("ValueDest"); }
        }
        /// <summary>Gets or sets other fields which exist only in some releases</summary>
        public Dictionary<string, bool> Releases
        {
            get { return _Releases; }
            // A non-null dictionary is merged: existing keys are overwritten and new keys are
            // added. Keys missing from the argument are kept, never removed.
            set {
                if (value != null)
                {
                    foreach (KeyValuePair<string, bool> kv in value)
                    {
                        if (_Releases.ContainsKey(kv.Key))
                            _Releases[kv.Key] = kv.Value;
                        else
                            _Releases.Add(kv.Key, kv.Value);
                    }
                }
                else
                    _Releases = value;
                RaisePropertyChanged("Releases");
            }
        }
        #region  Windows interactive texts for WPF controls
        /// <summary>Gets a localised text of ReadOnly-Property for a WPF controls</summary>
        private string ReadOnlyWeb { get { return ReadOnly ? "<span class=\"read_only\">Nur Lesen</span>" : "Lesen/Schreiben"; } }
        /// <summary>Gets the description as HTML document fragment for a WPF control</summary>
        private string DescriptionWeb {
            get
            {
                // Stored HTML takes precedence over the plain description. The plain text is
                // wrapped in a paragraph, and an empty string results when both are empty.
                if (!string.IsNullOrEmpty(Html))
                    return Html;
                else if (!string.IsNullOrEmpty(Description))
                    return "<p>" + Description + "</p>";
                else
                    return string.Empty;
            }
        }
        #endregion
        /// <summary>Creates a SysVar object from the current datarow of an sql database</summary>
        /// <param name="oReader">The reader with initialized command text</param>
        /// <returns>A SysVar object or null in case of an error</returns>
        public static SysVar CreateFromReader(IDataReader oReader)
        {
            // Any read error is swallowed. The caller then gets a partly filled object, not null,
            // because the object is created before the first column is read.
            SysVar oVar = null;
            try
            {
                oVar = new SysVar();
                oVar._Id = GetInt(oReader, 0);
                oVar._Parent = GetInt(oReader, 1);
                oVar._Name = GetString(oReader, 2);
                oVar._Description = GetString(oReader, 3);
                oVar._Html = GetString(oReader, 4);
                oVar._ReadOnly = GetBoole(oReader, 5);
                oVar._DataType = GetInt(oReader, 6);
                oVar._ValueType = GetString(oReader, 7);
                oVar._ValueInit = GetString(oReader, 8);
                oVar._ValueDest = GetString(oReader, 9);
                // Optional fields
                for (int nCol = 10; nCol < oReader.FieldCount; nCol++)
                {
                    oVar.Releases.Add(oReader.GetName(nCol), GetBoole(oReader, nCol));
                }
                // Old V-tools data use double column text format
                if (!string.IsNullOrEmpty(oVar._Html))
                {
                    oVar._Html = SQLite.ClearText(oVar._Html);
                }
            }
            catch
            {
            }
            return oVar;
        }
        /// <summary>Returns an Integer value from a datarow in a save way</summary>
        /// <param name="oReader">The reader with initialized command text</param>
        /// <param name="nCol">The column index</param>
        /// <returns>An integer value or a standard value</returns>
        private static int GetInt(IDataReader oReader, int nCol)
        {
            return oReader.IsDBNull(nCol) ? 0 : oReader.GetInt32(nCol);
        }
        /// <summary>Returns a boolean value from a datarow in a save way</summary>
        /// <param name="oReader">The reader with initialized command text</param>
        /// <param name="nCol">The column index</param>
        /// <returns>An boolean value or a standard value</returns>
        private static bool GetBoole(IDataReader oReader, int nCol)
        {
            return oReader.IsDBNull(nCol) ? false : oReader.GetBoolean(nCol);
        }

        private static string GetString(IDataReader oReader, int nCol)
        {
            object oValue = oReader.GetValue(nCol);
            // Non-string values such as numbers are converted with ToString. Only real strings are
            // read through GetString.
            return oValue == null ? null : oValue as string == null ? oValue.ToString() : oReader.GetString(nCol);
        }
        /// <summary>Notifies a system change</summary>
        /// <param name="strProp">The system property which was changed</param>
        protected void RaisePropertyChanged(string strProp)
        {
            // The delegate is copied first so an unsubscribe on another thread cannot null it
            // between the check and the call.
            var handler = this.PropertyChangedEvent;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(strProp));            
        }
        /// <summary>Gets a formated text for the current object</summary>
        /// <returns>A formated text in the current XML-format</returns>
        public string GetExportLine()
        {
            // An empty string is returned when the current value cannot be read, so callers can
            // skip such variables.
            string strValues = string.Empty;
            const string strLine = "<SysVar name=\"{0}\" readonly=\"{1}\" type=\"{2}\"><![CDATA[{3}]]></SysVar>";
            object oValue = GetValue();
            if (oValue != null)
            {
                string strType;
                strType = oValue.GetType().Name;
                // The value goes into a CDATA section and the type name of the .NET value, for
                // example "Int16" or "String", goes into the type attribute.
                return string.Format(strLine, Name, ReadOnly, strType, oValue);
            }
            else
                return strValues;
        }
        /// <summary>Gets the current value of this AutoCAD system variable</summary>
        /// <returns>A built value or double value or string value</returns>
        public object GetValue()
        {
            object oValue = null;
            try
            {
                // Exceptions are swallowed and null is returned, so an unreadable variable looks
                // the same as one without a value.
                oValue = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(Name);
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
            }
            return oValue;
        }
        /// <summary>Gets a Dictionary with the values of a SysVar object to store it into the database</summary>
        /// <returns>A <see cref="Dictionary&lt;string,object&gt;"/> with column names and values</returns>
        public Dictionary<string, object> GetValues()
        {
            // The keys are the database column names. Release flags are appended under their own
            // column names, so the dictionary matches the table layout only when those columns
            // exist.
            Dictionary<string, object> lstValues = new Dictionary<string, object>();
            lstValues.Add("ID", Id);
            lstValues.Add("VARNAME", Name);
            lstValues.Add("PARENT_ID", Parent);
            lstValues.Add("DESCRIPT", Description);
            lstValues.Add("HTML", Html);
            lstValues.Add("READ_ONLY", ReadOnly);
            lstValues.Add("DTYPE", DataType);
            lstValues.Add("VAL_TYPE", ValueType);
            lstValues.Add("VAL_INIT", ValueInit);
            lstValues.Add("VAL_SAVE", ValueDest);
            foreach (KeyValuePair<string, bool> kv in Releases)
                lstValues.Add(kv.Key, kv.Value);
            return lstValues;
        }
        /// <summary>Creates an HTML document for displaying in a WPF control</summary>
        /// <returns>An HTML document</returns>
        public string GetWebDocument()
        {
            string strContent = "<div class=\"sysvar_title\">" + Name + "</div><table cellpadding=\"3\" cellspacing=\"1\">\r\n" +
                "<tr><td class=\"sysVarBlock_title\">Modus:</td><td class=\"sysVarBlock_content\">" + ReadOnlyWeb + "</td></tr>\r\n" +
                "<tr><td class=\"sysVarBlock_title\">Typ:</td><td class=\"sysVarBlock_content\">" + ToString(ValueType) + "</td></tr>\r\n" +
                "<tr><td class=\"sysVarBlock_title\">Gespeichert in:</td><td class=\"sysVarBlock_content\">" + ToString(ValueDest) + "</td></tr>\r\n" +
                "<tr><td class=\"sysVarBlock_title\">Vorgabewert:</td><td class=\"sysVarBlock_content\">" + ToString(ValueInit) + "</td></tr>\r\n" +
                "<tr><td class=\"sysVarBlock_title\">Aktueller Wert:</td><td class=\"sysVarBlock_content\">" + ToString(GetValue()) + "</td></tr></table>\r\n<p>";
            // The header ends inside body and the content ends with an opened paragraph, which the
            // footer closes.
            string strFull = SysVar.Header + strContent + DescriptionWeb + Footer;
            return strFull;
        }
        /// <summary>Creates a comma separated value list for use in an SQLite transaction command</summary>
        public string GetCommonDatabaseValues() {
            // PARENT_ID,VARNAME,DESCRIPT,HTML,READ_ONLY,DTYPE,VAL_TYPE,VAL_INIT,VAL_SAVE
            string[] strValues = { Parent.ToString(), Quote(Name), Quote(Description), Quote(Html), (ReadOnly ? 1 : 0).ToString(), DataType.ToString(), Quote(ValueType), Quote(ValueInit), Quote(ValueDest) };
            // The order must match the column list written in the insert statement of
            // UpdateStructure.
            return string.Join(", ", strValues);
        }
        /// <summary>Quotes a text as an SQL string literal</summary>
        private static string Quote(string strText)
        {
            // Single quotes are doubled so the text stays one SQL literal. Null becomes the empty
            // literal ''.
            return "'" + (strText == null ? string.Empty : strText.Replace("'", "''")) + "'";
        }
        /// <summary>Saves the persistent characteristics of a system variable in a database table</summary>
        public void Save()
        {
            string strError = null;
            // The row is matched by ID. A SysVar that was never stored still has Id 0 from its
            // constructor.
            SQLite.Update(DatabaseFile, SysVarTableName, "ID", Id, GetValues(), out strError);
            if (!string.IsNullOrEmpty(strError))
                throw new InvalidOperationException("Fehler beim Ändern der Daten: " + strError);
        }
        /// <summary>Converts an object to a textual representation</summary>
        private string ToString(object oValue)
        {
            return oValue == null ? "" : oValue.ToString();
        }
        /// <summary>Gets the name of this SysVar</summary>
        /// <returns>The name of this SysVar. If nothing found it is 'unknown'</returns>
        public override string ToString()
        {
            // An empty or null name shows as "unbekannt".
            return string.IsNullOrEmpty(Name) ? "unbekannt" : Name;
        }
        #region Database structure creation methods
        /// <summary>The file name of the SQLite database</summary>
        public const string SysVarFileName = "SysVar.db";
        /// <summary>The name of the data table</summary>
        public const string SysVarTableName = "SYSVAR";
        /// <summary>The name of the data table with the SelraTix control codes</summary>
        public const string SysVarGroupTableName = "SYSKAT";
        /// <summary>Gets the full database file name for the SelraTix SysVar function</summary>
        /// <returns>the file name of the SysVar SQLite database</returns>
        public static string DatabaseFile
        {
            get
            {
                // The path is built once and cached for the whole session.
                if (string.IsNullOrEmpty(_DatabaseFile))
                    _DatabaseFile = Path.Combine(ScProduct.ScProductDb, SysVarFileName);
                return _DatabaseFile;
            }
        }
        /// <summary>Gets the name of the database field for the current release version</summary>
        public static string CurrentReleaseFieldName
        {
            get
            {
                if (string.IsNullOrEmpty(_CurrentReleaseFieldName))
                {
                    // The release number is formatted with one decimal and the separator at index
                    // 2 is removed. For example, 24.1 becomes "24.1", then "R241". Whichever
                    // character the culture uses as separator, it sits at index 2, so a two-digit
                    // major release always gives a four-character name.
                    string strSrAcad = AcadApp.AcadRel.ToString("N1");
                    _CurrentReleaseFieldName = "R" + strSrAcad.Remove(2, 1);
                }
                return _CurrentReleaseFieldName;
            }
        }
        /// <summary>Opens a connection to the SQLite database</summary>
        /// <returns>An open SQLiteConnection after setting the database file name</returns>
        public static SQLiteConnection Connection
        {
            // Each call opens a new connection, so the caller owns it and must dispose it.
            get { return SQLite.Open(SysVar.DatabaseFile); }
        }
        /// <summary>Gets a list with version names which are supported in the current database</summary>
        public static IEnumerable<string> SupportedReleases
        {
            get
            {
                string strError;
                string[] lstCols = SQLite.GetFieldNames(DatabaseFile, SysVarTableName, out strError);
                // A failed column query counts as no releases instead of throwing.
                if (!string.IsNullOrEmpty(strError))
                    lstCols = new string[0];
                // Only columns named like CurrentReleaseFieldName count as releases, meaning 4
                // characters starting with 'R'. The fixed columns such as ID or VARNAME are never
                // returned.
                return lstCols.Where(strCol => strCol.Length == 4 && strCol[0] == 'R');
            }
        }
        /// <summary>Determines the structure is not adjusted to the current AutoCAD version</summary>
        public static bool UpdateStructureRequired
        {
            get
            {
                string strError;
                string[] lstCols = SQLite.GetFieldNames(DatabaseFile, SysVarTableName, out strError);
                if (!string.IsNullOrEmpty(strError))
                    lstCols = new string[0];
                // A read error gives an empty column list, so the result is true and an update is
                // requested.
                return !lstCols.Contains(SysVar.CurrentReleaseFieldName);
            }
        }
        /// <summary>Adjusts the database structure to the current AutoCAD database</summary>
        public static bool UpdateStructure()
        {
            bool isUpdated = false;
            var lstAutoCAD = SysVar.GetVariables().ToList();
            var lstReleases = SysVar.SupportedReleases.ToList();
            var lstAllNames = new List<string>();
            var lstCurNames = new List<string>();
            var lstNewVars = new List<SysVar>();

            var lstAcNames = lstAutoCAD.Select(oVar => oVar.Name).ToList(); lstAcNames.Sort();
            lstReleases.Sort();
            var strCurrentFieldName = SysVar.CurrentReleaseFieldName;
            // Release columns all have the form "R" plus three digits, so the plain string sort
            // above puts the newest release last; for example "R190" sorts before "R241". The copy
            // below starts from that column.
            var strOldFieldName = lstReleases.Count > 0 ? lstReleases[lstReleases.Count - 1] : null;
            if (!lstReleases.Contains(strCurrentFieldName))
            {
                using (SQLiteConnection db = SysVar.Connection)
                {
                    db.Open();
                    using (SQLiteTransaction transaction = db.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(string.Empty, db, transaction))
                        {
                            // Create new release field
                            try
                            {
                                // The new release column is added inside the transaction, so a
                                // failure in any later step rolls back the column as well and
                                // UpdateStructureRequired keeps reporting true.
                                cmd.CommandText = "alter table sysvar add " + strCurrentFieldName + " BOOLEAN DEFAULT 0";
                                cmd.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                transaction.Rollback();
                                db.Close();
                                throw new Exception("Ich kann das Feld " + strCurrentFieldName + " nicht anlegen:\r\n" + cmd.CommandText, ex);
                            }
                            // Mark all existing sysvars is the same like in the latest release version
                            try
                            {
                                // The current release first inherits the flags of the newest
                                // existing release. The two statements below then adjust only the
                                // names whose support has changed.
                                cmd.CommandText = "update sysvar set " + strCurrentFieldName + " = " + strOldFieldName + " where " + strOldFieldName;
                                if (strOldFieldName != null)
                                    cmd.ExecuteNonQuery();
                            }
                            catch (Exception ex)
                            {
                                transaction.Rollback();
                                db.Close();
                                throw new Exception("Ich kann die Einstellungen nicht von " + strOldFieldName + "auf " + strCurrentFieldName + " übertragen:\r\n" + cmd.CommandText, ex);
                            }
                            // Get notified about release related changes
                            try
                            {
                                cmd.CommandText = "select distinct VARNAME from SYSVAR" + " order by VARNAME";
                                using (SQLiteDataReader oReader = cmd.ExecuteReader()) {
                                    while (oReader.Read())
                                        lstAllNames.Add(oReader.GetString(0));
                                    lstAllNames.Sort();
                                }
                            }
                            catch (Exception ex)
                            {
                                transaction.Rollback();
                                db.Close();
                                throw new Exception("Ich kann nicht alle Systemvariablen abfragen:\r\n" + cmd.CommandText, ex);
                            }
                            try
                            {
                                cmd.CommandText = "select distinct VARNAME from SYSVAR where " + strCurrentFieldName + " order by VARNAME";
                                using (SQLiteDataReader oReader = cmd.ExecuteReader())
                                {
                                    while (oReader.Read())
                                        lstCurNames.Add(oReader.GetString(0));
                                    lstCurNames.Sort();
                                }
                            }
                            catch (Exception ex)
                            {
                                transaction.Rollback();
                                db.Close();
                                throw new Exception("Ich kann nicht die Systemvariablen dieser Version abfragen:\r\n" + cmd.CommandText, ex);
                            }
                            // Drop all sysvars which are not supported in this version
                            string strVarnames = string.Join(",", lstAllNames.Where(strVar => !lstAcNames.Contains(strVar) && !IsReadable(strVar))
                                .Select(strVar => Quote(strVar)).ToArray());
                            if (strVarnames.Length > 0)
                            {
                                try
                                {
                                    cmd.CommandText = "update sysvar set " + strCurrentFieldName + "=0 where VARNAME in (" + strVarnames + ") and " + strCurrentFieldName;
                                    cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    transaction.Rollback();
                                    db.Close();
                                    throw new Exception("Ich kann nicht die in dieser Version nicht mehr unterstützten Systemvariablen deaktivieren:\r\n" + cmd.CommandText, ex);
                                }
                            }
                            // Set all new sysvra which are added in this SrAcad version
                            strVarnames = string.Join(",", lstAllNames.Where(strVar => lstAcNames.Contains(strVar) && !lstCurNames.Contains(strVar))
                                .Select(strVar => Quote(strVar)).ToArray());
                            if (strVarnames.Length > 0)
                            {
                                try
                                {
                                    cmd.CommandText = "update sysvar set " + strCurrentFieldName + "=1 where VARNAME in (" + strVarnames + ") and not " + strCurrentFieldName;
                                    cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    transaction.Rollback();
                                    db.Close();
                                    throw new Exception("Ich kann nicht die in dieser Version zusätzlich unterstützten Systemvariablen aktivieren:\r\n" + cmd.CommandText, ex);
                                }
                            }
                            // Insert newly added system variables
                            var lstNotSupported = lstAutoCAD.Where(oVar => !lstAllNames.Contains(oVar.Name)).ToList();
                            foreach (SysVar oVar in lstNotSupported)
                            {
                                int nResult = -1;
                                try
                                {
                                    cmd.CommandText = "insert into SYSVAR (PARENT_ID,VARNAME,DESCRIPT,HTML,READ_ONLY,DTYPE,VAL_TYPE,VAL_INIT,VAL_SAVE," + strCurrentFieldName + ") VALUES (" + oVar.GetCommonDatabaseValues() + ",1)";
                                    nResult = cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    transaction.Rollback();
                                    db.Close();
                                    throw new Exception("Ich kann die neue Systemvariable " + oVar.Name + " nicht anlegen:\r\n" + cmd.CommandText, ex);
                                }
                                // fetch newly recognized variable ids for additional variable table
                                try
                                {
                                    // The row id is read right after each insert on the same
                                    // connection, so the SysVar object takes the id of its own
                                    // row. If no id above 0 comes back, Id keeps its previous
                                    // value.
                                    cmd.CommandText = "SELECT last_insert_rowid()";
                                    using (var oReader = cmd.ExecuteReader())
                                    {
                                        if (oReader != null && oReader.HasRows)
                                            while (oReader.Read())
                                                nResult = oReader.GetInt32(0);
                                    }
                                    if (nResult > 0)
                                        oVar.Id = nResult;
                                }
                                catch (Exception ex)
                                {
                                    transaction.Rollback();
                                    db.Close();
                                    throw new Exception("Ich habe die Id der neuen Systemvariable " + oVar.Name + " nicht zurück erhalten:\r\n" + cmd.CommandText, ex);
                                }
                            }
                        }
                        // The commit is only reached when every step succeeded. Each failing step
                        // rolls back, closes the connection and rethrows with the SQL text
                        // attached.
                        transaction.Commit();
                    }
                    db.Close();
                }
                // The method returns true only when a column for the current release had to be
                // created. If the column already exists, nothing is touched.
                isUpdated = true;
            }
            return isUpdated;
        }
        #endregion
        #region  Methods accessing the AutoCAD system variables
        /// <summary>Gets a list with all AutoCAD system variables</summary>
        /// <returns>A list with SysVar objects</returns>
        public static IEnumerable<SysVar> GetVariables()
        {
            List<SysVar> lstVars = new List<SysVar>();
            List<string> lstRecognized = new List<string>();
            // AutoCAD may list a name more than once. Only the first occurrence is kept, so every
            // name appears once.
            foreach (Variable oVar in SystemObjects.Variables)
            {
                if (!lstRecognized.Contains(oVar.Name))
                {
                    lstVars.Add(new SysVar(oVar));
                    lstRecognized.Add(oVar.Name);
                }
            }
            // Sorted by name so the list order does not depend on the enumeration order.
            lstVars.Sort(delegate(SysVar o1, SysVar o2) { return o1.Name.CompareTo(o2.Name); });
            return lstVars;
        }
        /// <summary>Gets an array with system variables which are supported in the SelraTix SysVar database</summary>
        /// <param name="condition">An SQL condition fragment</param>
        /// <returns>The system variables matching the condition</returns>
        public static string[] GetVarNames(string condition = "")
        {
            var lstReturn = new List<string>();
            try
            {
                using (var db = Connection)
                {
                    db.Open();
                    using (var transaction = db.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                    {
                        using (var cmd = db.CreateCommand())
                        {
                            // The condition is inserted as raw SQL after "where". An empty
                            // condition returns every distinct name.
                            cmd.CommandText = "select distinct VARNAME from SYSVAR" + (string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition) + " order by VARNAME";
                            using (var oReader = cmd.ExecuteReader())
                            {
                                while (oReader.Read())
                                    lstReturn.Add(oReader.GetString(0));
                            }
                        }
                    }
                    db.Close();
                }
            }
            catch (Exception ex)
            {
                // On any error the names collected so far are returned, possibly an empty array.
                string strMessage = ex.Message;
            }
            return lstReturn.ToArray();
        }
        /// <summary>Gets a boolean value which determines whether the content of a named system variable can be
        /// read from AutoCAD. Within a slightly changing AutoCAD environment (especially newer AutoCAD versions)
        /// variants of system variables do exists which have a similar meaning but could not be read from AutoCAD
        /// in the same time</summary>
        public static bool IsReadable(string strVar)
        {
            try
            {
                // Only whether the call throws matters here. The value itself is discarded.
                object Value = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(strVar);
                return (true);
            }
            catch
            {
                return (false);
            }
        }
        /// <summary>Gets the HTML page header to display a sysvar in a WPF control</summary>
        private static string Header
        {
            get
            {
                // The header is built once. It embeds the style sheet path as a file URL.
                if (string.IsNullOrEmpty(_Header))
                    _Header = "<html>\r\n<head>\r\n<title>Systemvariablen</title>\r\n" +
                        "<meta http-equiv=\"Content-Type\" content=\"text/html;charset=UTF-8\">" +
                        "\r\n<link href=\"file:///" + StyleSheet + "\" rel=\"stylesheet\" type=\"text/css\">" +
                        "\r\n</head>" +
                        "\r\n<body>\r\n";
                return _Header;
            }
        }
        /// <summary>Gets the file name of a css style</summary>
        private static string StyleSheet
        {
            get
            {
                if (string.IsNullOrEmpty(_StyleSheet))
                    _StyleSheet = Path.Combine(ScProduct.GetDir("HLP"), "sysvar.css");
                return _StyleSheet;
            }
        }
        /// <summary>Gets the Sysvar predefined enumeration list in form of an array
        /// with 3 items: the name (a zero terminated utf-16 string) followed by type
        /// (a 16-bit integer) followed by flags (another 16-bit integer). The last item
        /// in the list has a zero name, 0 type, and 0 flags</summary>
        public static string[] Get()
        {
            int nRes;
            string[] arrNames = new string[0];
            try
            {
                // On failure the empty array is returned, never null.
                nRes = acedGetSysvarList(out arrNames);
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
            }
            return arrNames;
        }
        /// <summary>Gets the value of one predefined AutoCAD system variable</summary>
        /// <param name="strVar">The name of the system variable. Use the predefined members of the
        /// resbuf_Sysvar enumeration or the Application object’s SystemVariables property</param>
        public static object Get(string strVar)
        {
            object oValue = null;
            try
            {
                oValue = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(strVar);
            }
            catch
            {
            }
            return oValue;
        }
        /// <summary>Gets a string from a local variable for the current session only.
        /// acedGetEnv() can only get local variables</summary>
        /// <remarks>This is a native call stored in acad.exe</remarks>
        /// <param name="strVar">Name of the local variable</param>
        /// <returns>Value of the variable or null if it can not be set</returns>
        public static string GetEnv(string strVar)
        {
            // The native call writes into this fixed buffer of 1024 characters.
            StringBuilder oBuilder = new StringBuilder(1024);
            bool isSuccess = false;
            try
            {
                acedGetEnv(strVar, oBuilder);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
            }
            // Null means the native call threw. A successful call with an unknown name returns
            // whatever is in the buffer.
            return isSuccess ? oBuilder.ToString() : null;
        }
        /// <summary>Creates a value for an  predefined AutoCAD system variable</summary>
        /// <param name="strVar">The name of the system variable. Use the predefined members of the
        /// resbuf_Sysvar enumeration or the Application object’s SystemVariables property</param>
        /// <param name="uValue">An object of type string, short, Point2d or Point3d containing
        /// the new value for the specified system variable</param>
        public static bool Set(string strVar, object uValue)
        {
            bool isSuccess = true;
            try
            {
                // False is returned when AutoCAD rejects the name or the value. The exception
                // itself is not passed on.
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(strVar, uValue);
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
                isSuccess = false;
            }
            return isSuccess;
        }
        /// <summary>Sets an AutoCAD local environment variable for the user</summary>
        /// <remarks>This is a native call stored in acad.exe</remarks>
        /// <param name="strVar">Name of the local variable</param>
        /// <param name="strVal">Value of the variable to set</param>
        /// <returns>True if the variable can be set</returns>
        public static bool SetEnv(string strVar, string strVal)
        {
            bool isSuccess = false;
            try
            {
                // Success means only that the native call did not throw. Its integer result is not
                // checked.
                acedSetEnv(strVar, strVal);
                isSuccess = true;
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message;
            }
            return isSuccess;
        }

        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedGetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetEnv(string envName, StringBuilder strReturnValue);
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedGetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetEnv(string envName, string strReturnValue);
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedSetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedSetEnv(string envName, StringBuilder strNewValue);
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "acedSetEnv")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedSetEnv(string envName, string strNewValue);
        [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acedGetSysvarList@@YAHPEB_WAEAVCStringArray@@@Z")]
        [SuppressUnmanagedCodeSecurity]
        private static extern int acedGetSysvarList(out String[] arrNames);
        #endregion
    }
}
