/*
 * Represents one system variable row of a SQLite table and links it to the running Bricscad
 * application. CreateFromReader fills an instance from a row whose first ten columns are fixed
 * fields and whose remaining columns are per-release boolean flags. GetValues maps those fields
 * back to column names so that Save can write them. GetValue and the static Get, Set and
 * IsReadable read or write the variable in the live application, and GetWebDocument builds an HTML
 * help page around the current value. Static state caches the database path, the stylesheet path,
 * the page header and the current release column name, and UpdateStructure adds and fills that
 * column in one transaction the first time a release is seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Data.SQLite;

namespace braraVia.AutoCAD
{
  public class SysVar : INotifyPropertyChanged
  {
    /// <summary>
    /// Closes the paragraph that GetWebDocument leaves open after its table, then closes body and
    /// html.
    /// </summary>
    private const string Footer = "\r\n</p></body></html>";

    public const string SysVarFileName = "SysVar.db";
    public const string SysVarTableName = "SYSVAR";
    public const string SysVarGroupTableName = "SYSKAT";

    /// <summary>
    /// Static cache filled on first access by DatabaseFile, so every instance shares one path.
    /// </summary>
    private static string _DatabaseFile;
    /// <summary>
    /// Computed once per process by CurrentReleaseFieldName and reused after that.
    /// </summary>
    private static string _CurrentReleaseFieldName;

    private static string _Header;
    private static string _StyleSheet;

    /// <summary>
    /// Maps a release column name to whether the variable is valid in that release, for example
    /// "R231" to true.
    /// </summary>
    private Dictionary<string, bool> _Releases;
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

    public event PropertyChangedEventHandler PropertyChanged;

    private static int GetInt(System.Data.IDataReader oReader, int nCol)
    {
      // A NULL column is read as 0 instead of throwing.
      return oReader.IsDBNull(nCol) ? 0 : oReader.GetInt32(nCol);
    }

    private static bool GetBoole(System.Data.IDataReader oReader, int nCol)
    {
      // A NULL column is read as false.
      return !oReader.IsDBNull(nCol) && oReader.GetBoolean(nCol);
    }

    private static string GetString(System.Data.IDataReader oReader, int nCol)
    {
      // For a NULL column GetValue returns DBNull.Value, not null. DBNull is neither null nor a
      // string, so it falls through to ToString, which returns an empty string; NULL text columns
      // therefore arrive as "" rather than null.
      object oValue = oReader.GetValue(nCol);
      if (oValue == null) return null;
      else if (oValue is string) return oReader.GetString(nCol);
      else return oValue.ToString();
    }

    private static string ToSqlText(string strValue)
    {
      // Wraps the text in single quotes and doubles any embedded quote, so O'Neil becomes
      // 'O''Neil' and null becomes ''.
      return "'" + (strValue ?? string.Empty).Replace("'", "''") + "'";
    }

    internal SysVar()
    {
      // Starts empty so that CreateFromReader can Add entries and the Releases setter can merge
      // into it.
      _Releases = new Dictionary<string, bool>();
    }

    #region Werte

    public int Id
    {
      get { return _Id; }
      set { _Id = value; RaisePropertyChanged("Id"); }
    }

    public string Name
    {
      get { return _Name; }
      set { _Name = value; RaisePropertyChanged("Name"); }
    }

    public string Description
    {
      get { return _Description; }
      set { _Description = value; RaisePropertyChanged("Description"); }
    }

    public string Html
    {
      get { return _Html; }
      set { _Html = value; RaisePropertyChanged("Html"); }
    }

    public int Parent
    {
      get { return _Parent; }
      set { _Parent = value; RaisePropertyChanged("Parent"); }
    }

    public bool ReadOnly
    {
      get { return _ReadOnly; }
      set { _ReadOnly = value; RaisePropertyChanged("ReadOnly"); }
    }

    public int DataType
    {
      get { return _DataType; }
      set { _DataType = value; RaisePropertyChanged("DataType"); }
    }
    public string ValueType
    {
      get { return _ValueType; }
      set { _ValueType = value; RaisePropertyChanged("ValueType"); }
    }

    public string ValueInit
    {
      get { return _ValueInit; }
      set { _ValueInit = value; RaisePropertyChanged("ValueInit"); }
    }

    public string ValueDest
    {
      get { return _ValueDest; }
      set { _ValueDest = value; RaisePropertyChanged("ValueDest"); }
    }

    public Dictionary<string, bool> Releases
    {
      get { return _Releases; }
      // Merges instead of replacing: keys in the incoming dictionary overwrite or extend the
      // existing entries, and keys it lacks are kept. Changes made directly through the getter
      // raise no PropertyChanged event.
      set
      {
        if (value != null)
        {
          foreach (KeyValuePair<string, bool> oPair in value)
          {
            if (_Releases.ContainsKey(oPair.Key)) _Releases[oPair.Key] = oPair.Value;
            else _Releases.Add(oPair.Key, oPair.Value);
          }
        }
        else _Releases = value;
        RaisePropertyChanged("Releases");
      }
    }
    #endregion

    public static SysVar CreateFromReader(System.Data.IDataReader oReader)
    {
      SysVar oSysVar = null;
      try
      {
        // Created before any column is read, so if a later read throws, the empty catch still
        // returns a partly filled object. Fields are assigned directly rather than through the
        // properties, so no PropertyChanged events fire while loading.
        oSysVar = new SysVar();
        // Positions are fixed: 0 ID, 1 parent, 2 name, 3 description, 4 HTML, 5 read-only, 6 data
        // type, 7 value type, 8 initial value, 9 storage location. The reader's columns must come
        // in this order.
        oSysVar._Id = GetInt(oReader, 0);
        oSysVar._Parent = GetInt(oReader, 1);
        oSysVar._Name = GetString(oReader, 2);
        oSysVar._Description = GetString(oReader, 3);
        oSysVar._Html = GetString(oReader, 4);
        oSysVar._ReadOnly = GetBoole(oReader, 5);
        oSysVar._DataType = GetInt(oReader, 6);
        oSysVar._ValueType = GetString(oReader, 7);
        oSysVar._ValueInit = GetString(oReader, 8);
        oSysVar._ValueDest = GetString(oReader, 9);
        // Every column from index 10 onward becomes a release flag keyed by its column name, so a
        // reader with 12 columns yields two Releases entries.
        for (int nCol = 10; nCol < oReader.FieldCount; nCol++)
          oSysVar.Releases.Add(oReader.GetName(nCol), GetBoole(oReader, nCol));
        if (!string.IsNullOrEmpty(oSysVar._Html))
        {
          oSysVar._Html = ADO.SQLite.ClearText(oSysVar._Html);
        }
      }
      catch
      {
      }
      return oSysVar;
    }

    private string ReadOnlyWeb
    {
      // Text shown in the page's mode row; a read-only variable gets a span styled by the
      // read_only CSS class.
      get { return ReadOnly ? "<span class=\"read_only\">Nur Lesen</span>" : "Lesen/Schreiben"; }
    }

    private string DescriptionWeb
    {
      get
      {
        // Stored HTML takes priority. Otherwise the plain description is wrapped in a paragraph,
        // and with neither the page shows no description.
        if (!string.IsNullOrEmpty(Html)) return Html;
        else if (!string.IsNullOrEmpty(Description)) return "<p>" + Description + "</p>";
        else return string.Empty;
      }
    }

    protected void RaisePropertyChanged(string strProp)
    {
      // The null check covers the case where no handler is subscribed.
      if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(strProp));
    }

    public string GetExportLine()
    {
      string strType = string.Empty;
      string strImport = string.Empty;
      object uValue = GetValue();
      if (uValue != null)
      {
        // Runtime type name of the value, for example Int32 for a boxed int or String for text.
        strType = uValue.GetType().Name;
        return "<SysVar name=\"" + Name + "\" readonly=\"" + ReadOnly.ToString() + "\" type=\"" + strType + "\"><![CDATA[" + uValue.ToString() + "]]></SysVar>";
      }
      // Returns an empty string when the variable cannot be read, so callers get no element for
      // it.
      return strImport;
    }

    public object GetValue()
    {
      object uValue = null;
      try
      {
        // Any exception yields null, so null means the value could not be read as well as no value
        // at all.
        uValue = Bricscad.ApplicationServices.Application.GetSystemVariable(Name);
      }
      catch (System.Exception e)
      {
        string strErr = e.Message;
      }
      return uValue;
    }

    public Dictionary<string, object> GetValues()
    {
      // Keys are the table's column names and serve as the column-to-value map for Save. Release
      // keys are appended after the fixed ones; Dictionary.Add would throw ArgumentException if a
      // release key repeated a fixed name.
      Dictionary<string, object> aValues = new Dictionary<string, object>();
      aValues.Add("ID", Id);
      aValues.Add("VARNAME", Name);
      aValues.Add("PARENT_ID", Parent);
      aValues.Add("DESCRIPT", Description);
      aValues.Add("HTML", Html);
      aValues.Add("READ_ONLY", ReadOnly);
      aValues.Add("DTYPE", DataType);
      aValues.Add("VAL_TYPE", ValueType);
      aValues.Add("VAL_INIT", ValueInit);
      aValues.Add("VAL_SAVE", ValueDest);
      foreach (KeyValuePair<string, bool> oPair in Releases)
        aValues.Add(oPair.Key, oPair.Value);
      return aValues;
    }

    public string GetWebDocument()
    {
      // The current value is fetched live from the application on every call, while the other rows
      // come from the stored fields. The trailing "<p>" is left open for the description and
      // closed by Footer.
      string strHtml = "<div class=\"sysvar_title\">" + Name + "</div>" +
      "<table cellpadding=\"3\" cellspacing=\"1\">\r\n" +
      "<tr><td class=\"sysVarBlock_title\">Modus:</td><td class=\"sysVarBlock_content\">" + ReadOnlyWeb + "</td></tr>\r\n" +
      "<tr><td class=\"sysVarBlock_title\">Typ:</td><td class=\"sysVarBlock_content\">" + ToString(ValueType) + "</td></tr>\r\n" +
      "<tr><td class=\"sysVarBlock_title\">Gespeichert in:</td><td class=\"sysVarBlock_content\">" + ToString(ValueDest) + "</td></tr>\r\n" +
      "<tr><td class=\"sysVarBlock_title\">Vorgabewert:</td><td class=\"sysVarBlock_content\">" + ToString(ValueInit) + "</td></tr>\r\n" +
      "<tr><td class=\"sysVarBlock_title\">Aktueller Wert:</td><td class=\"sysVarBlock_content\">" + ToString(GetValue()) + "</td></tr></table>\r\n<p>";
      // Header is built once and cached; the description goes between the table and the closing
      // Footer.
      strHtml = Header + strHtml + DescriptionWeb + Footer;
      return strHtml;
    }

    public string GetCommonDatabaseValues()
    {
      // The order must match the column list of the INSERT in UpdateStructure: ID and the release
      // flags are excluded, and ReadOnly is written as 1 or 0.
      return string.Join(", ", new object[]{Parent, ToSqlText(Name), ToSqlText(Description), ToSqlText(Html),
      ReadOnly? 1 : 0, DataType , ToSqlText(ValueType), ToSqlText(ValueInit), ToSqlText(ValueDest)});
    }

    public void Save()
    {
      string strErr = null;
      // Updates the row whose ID equals Id with every column from GetValues, including the release
      // flags. Errors come back through the out string and are rethrown.
      ADO.SQLite.Update(DatabaseFile, SysVarTableName, "ID", Id, GetValues(), out strErr);
      if (!string.IsNullOrEmpty(strErr)) throw new System.InvalidOperationException("Fehler beim Ändern der Daten: " + strErr);
    }

    private string ToString(object oValue)
    {
      // Null becomes an empty string, so missing fields show as empty cells.
      if (oValue == null) return "";
      else return oValue.ToString();
    }
    public override string ToString()
    {
      // Falls back to "unbekannt" when the name is null or empty.
      return string.IsNullOrEmpty(Name) ? "unbekannt" : Name;
    }

    #region Datenbankeigenschaften

    public static string DatabaseFile
    {
      get
      {
        // Resolved once and cached in the static field.
        if (string.IsNullOrEmpty(_DatabaseFile)) _DatabaseFile = Path.Combine(SelraTix.ScProduct.ScProductDb, SysVarFileName);
        return _DatabaseFile;
      }
    }

    public static string CurrentReleaseFieldName
    {
      get
      {
        if (string.IsNullOrEmpty(_CurrentReleaseFieldName))
        {
          // "N1" formats with one decimal and Remove(2, 1) drops the character at index 2. For a
          // release of 23.1 this gives "23.1", then "231", then "R231"; the third character is
          // dropped whatever the decimal separator is.
          string strVersion = AcadApp.AcadRel.ToString("N1");
          _CurrentReleaseFieldName = "R" + strVersion.Remove(2, 1);
        }
        return _CurrentReleaseFieldName;
      }
    }

    public static SQLiteConnection Connection
    {
      get
      {
        // Every access returns a new connection object, which the caller must dispose, as the
        // using blocks here do.
        return ADO.SQLite.Open(DatabaseFile);
      }
    }

    /// <summary>
    /// Gibt die in dieser Installation unterstützten Versionsfelder zurück.
    /// </summary>
    public static IEnumerable<string> SupportedReleases
    {
      get
      {
        string strErr;
        string[] aCols = ADO.SQLite.GetFieldNames(DatabaseFile, SysVarTableName, out strErr);
        if (!string.IsNullOrEmpty(strErr)) aCols = new string[0];
        // Keeps four-character columns that start with R. For example "R231" is kept, while "HTML"
        // (starts with H) and "READ_ONLY" (nine characters) are not. An unreadable schema yields
        // an empty sequence.
        return aCols.Where(strCol => (strCol.Length == 4 && strCol[0] == 'R'));
      }
    }

    /// <summary>
    /// Gibt an, ob die Datenbasis aktualisiert werden sollte.
    /// </summary>
    public static bool UpdateStructureRequired
    {
      get
      {
        string strErr;
        string[] aCols = ADO.SQLite.GetFieldNames(DatabaseFile, SysVarTableName, out strErr);
        if (!string.IsNullOrEmpty(strErr)) aCols = new string[0];
        // True when the current release column is missing, which includes the case where the
        // column names cannot be read.
        return !aCols.Contains(CurrentReleaseFieldName);
      }
    }

    /// <summary>
    /// Returns false without touching the database when the current release column already exists.
    /// Otherwise it adds and populates that column inside one transaction and returns true.
    /// </summary>
    public static bool UpdateStructure()
    {
      List<SysVar> aVars = GetVariables().ToList();
      List<string> aReleases = SupportedReleases.ToList();
      List<string> lstAllNames = new List<string>();
      List<string> lstCurNames = new List<string>();
      List<string> aNewVars = new List<string>();
      List<string> lstAcNames = aVars.Select(oVar => oVar.Name).ToList();
      lstAcNames.Sort();
      // Sorted so that Last yields the highest release name; names of equal length compare
      // correctly, for example "R231" before "R241".
      aReleases.Sort();
      string strCurRel = CurrentReleaseFieldName;
      if (!aReleases.Contains(strCurRel))
      {
        // neue Version muss eingerichtet werden
        using (SQLiteConnection oConn = Connection)
        {
          oConn.Open();
          // All schema and data changes share one transaction. Each failing step rolls back,
          // closes the connection and rethrows wrapped with the failing SQL text.
          using (SQLiteTransaction oTran = oConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
          {
            using (SQLiteCommand oCmd = new SQLiteCommand(string.Empty, oConn, oTran))
            {
              #region Spalte einrichten
              try
              {
                // Default 0 makes every existing row start out invalid for the new release until
                // the following steps set it.
                oCmd.CommandText = "alter table sysvar add " + strCurRel + " BOOLEAN DEFAULT 0";
                oCmd.ExecuteNonQuery();
              }
              catch (Exception e)
              {
                oTran.Rollback();
                oConn.Close();
                throw new Exception("Ich kann das Feld " + strCurRel + " nicht anlegen:\r\n" + oCmd.CommandText, e);
              }
              #endregion
              #region Übertragen
              // Last throws InvalidOperationException when no release column exists. That throw
              // happens outside any try, so only the using blocks dispose the uncommitted
              // transaction.
              string strVersion = aReleases.Last();
              try
              {
                // Copies the previous release's flags: with "R231" as the last and "R241" as
                // current, this runs "update sysvar set R241 = R231 where R231", so only rows
                // flagged in R231 become 1.
                oCmd.CommandText = "update sysvar set " + strCurRel + " = " + strVersion + " where " + strVersion;
                oCmd.ExecuteNonQuery();
              }
              catch (Exception e)
              {
                oTran.Rollback();
                oConn.Close();
                throw new Exception("Ich kann die Einstellungen nicht von " + strVersion + "auf " + strCurRel + " übertragen:\r\n" + oCmd.CommandText, e);
              }
              #endregion
              #region Alle gültigen einlesen 
              try
              {
                // Every distinct name in the table, regardless of release.
                oCmd.CommandText = "select distinct VARNAME from SYSVAR order by VARNAME";
                using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                {
                  while (oReader.Read()) lstAllNames.Add(oReader.GetString(0));
                  lstAllNames.Sort();
                }
              }
              catch (Exception e)
              {
                oTran.Rollback();
                oConn.Close();
                throw new Exception("Ich kann nicht alle Systemvariablen abfragen:\r\n" + oCmd.CommandText, e);
              }
              #endregion
              #region Aktuell gültigen einlesen
              try
              {
                // Names already flagged for the current release after the copy step.
                oCmd.CommandText = "select distinct VARNAME from SYSVAR where " + strCurRel + " order by VARNAME";
                using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                {
                  while (oReader.Read()) lstCurNames.Add(oReader.GetString(0));
                  lstCurNames.Sort();
                }
              }
              catch (Exception e)
              {
                oTran.Rollback();
                oConn.Close();
                throw new Exception("Ich kann nicht die Systemvariablen dieser Version abfragen:\r\n" + oCmd.CommandText, e);
              }
              #endregion
              #region Ungültige deaktivieren
              // wiederholt existierende Variablen auf dieser Version ungültig schalten
              string strWhere = string.Join(",",
                lstAllNames.Where(strVar => (!lstAcNames.Contains(strVar) && !IsReadable(strVar))).Select(strVar => ToSqlText(strVar)).ToArray());
              // The update runs only when at least one name qualifies.
              if (strWhere.Length > 0)
              {
                try
                {
                  // Clears the flag of names that are neither in the loaded variable list nor
                  // readable in the running application; "and" plus the column limits it to rows
                  // currently set.
                  oCmd.CommandText = "update sysvar set " + strCurRel + "=0 where VARNAME in (" + strWhere + ") and " + strCurRel;
                  oCmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                  oTran.Rollback();
                  oConn.Close();
                  throw new Exception("Ich kann die in dieser Version nicht mehr unterstützten Systemvariablen nicht deaktivieren:\r\n" + oCmd.CommandText, e);
                }
              }
              #endregion
              #region Neue auf dieser Version anwendbare Systemvariablen aktivieren
              // wiederholt existierende Variablen auf dieser Version aktivieren
              strWhere = string.Join(",",
                lstAllNames.Where(strVar => lstAcNames.Contains(strVar) && !lstCurNames.Contains(strVar)).Select(strVar => ToSqlText(strVar)).ToArray());
              if (strWhere.Length > 0)
              {
                try
                {
                  // Sets the flag for names in the loaded variable list that are not yet valid for
                  // the current release.
                  oCmd.CommandText = "update sysvar set " + strCurRel + "=1 where VARNAME in (" + strWhere + ") and not " + strCurRel;
                  oCmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                  oTran.Rollback();
                  oConn.Close();
                  throw new Exception("Ich kann nicht die in dieser Version zusätzlich unterstützten Systemvariablen aktivieren:\r\n" + oCmd.CommandText, e);
                }
              }
              #endregion
              #region Systemvariablen einlesen, die nicht existieren
              // Variables whose name is not in the table at all are inserted as new rows, flagged
              // valid for the current release only.
              List<SysVar> aNotExisting = aVars.Where(oVar => (!lstAllNames.Contains(oVar.Name))).ToList();
              foreach (SysVar oNewVar in aNotExisting)
              {
                int nNewId = -1;
                try
                {
                  oCmd.CommandText = "insert into SYSVAR (PARENT_ID,VARNAME,DESCRIPT,HTML,READ_ONLY,DTYPE,VAL_TYPE,VAL_INIT,VAL_SAVE," + strCurRel + ") VALUES (" + oNewVar.GetCommonDatabaseValues() + ",1)";
                  // ExecuteNonQuery returns the affected row count, which the rowid query below
                  // replaces.
                  nNewId = oCmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                  oTran.Rollback();
                  oConn.Close();
                  throw new Exception("Ich kann die neue Systemvariable " + oNewVar.Name + " nicht anlegen:\r\n" + oCmd.CommandText, e);
                }
                #region Die neue Id abfragen
                try
                {
                  // last_insert_rowid on the same connection gives the rowid of the insert just
                  // run; it is copied to Id only when positive.
                  oCmd.CommandText = "SELECT last_insert_rowid()";
                  using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                  {
                    if (oReader != null && oReader.HasRows)
                      while (oReader.Read())
                        nNewId = oReader.GetInt32(0);
                  }
                  if (nNewId > 0) oNewVar.Id = nNewId;
                }
                catch (Exception e)
                {
                  oTran.Rollback();
                  oConn.Close();
                  throw new Exception("Ich habe die Id der neuen Systemvariable " + oNewVar.Name + " nicht zurück erhalten:\r\n" + oCmd.CommandText, e);
                }
                #endregion
              }
              #endregion
            }
            // Committed only after every step has succeeded; any earlier throw leaves the
            // transaction uncommitted.
            oTran.Commit();
          }
          oConn.Close();
        }
        return true;
      }
      else return false;
    }

    public static IEnumerable<SysVar> GetVariables()
    {
      List<SysVar> aVars = new List<SysVar>();
      List<string> aReleases = new List<string>();
      aVars.Sort(delegate(SysVar o1, SysVar o2) { return o1.Name.CompareTo(o2.Name); });
      return aVars;
    }

    public static string[] GetVarNames(string condition = "")
    {
      List<string> aNames = new List<string>();
      try
      {
        using (SQLiteConnection oConn = Connection)
        {
          oConn.Open();
          using (SQLiteTransaction oTran = oConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
          {
            using (SQLiteCommand oCmd = oConn.CreateCommand())
            {
              // The condition is appended verbatim as the WHERE text, so "R231" gives "select
              // distinct VARNAME from SYSVAR where R231 order by VARNAME".
              oCmd.CommandText = "select distinct VARNAME from SYSVAR" + (string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition) + " order by VARNAME";
              using (SQLiteDataReader oReader = oCmd.ExecuteReader())
              {
                while (oReader.Read())
                  aNames.Add(oReader.GetString(0));
              }
            }
          }
          oConn.Close();
        }
      }
      catch (Exception e)
      {
        string strErr = e.Message;
      }
      // Errors are swallowed, so a failure returns only the names read before it, possibly none.
      return aNames.ToArray();
    }
    #endregion

    /// <summary>
    /// Gibt an, ob die Systemvariable abgefragt werden kann.
    /// </summary>
    /// <param name="strVar"></param>
    /// <returns></returns>
    public static bool IsReadable(string strVar)
    {
      try
      {
        // The value is discarded; only whether the call throws decides the result.
        object oValue = Bricscad.ApplicationServices.Application.GetSystemVariable(strVar);
        return true;
      }
      catch
      {
        return false;
      }
    }

    private static string Header
    {
      get
      {
        if (string.IsNullOrEmpty(_Header))
          _Header = "<html>\r\n<head>\r\n" +
            "<title>Systemvariablen</title>\r\n" +
            "<meta http-equiv=\"Content-Type\" content=\"text/html;charset=UTF-8\">\r\n" +
            "<link href=\"file:///" + StyleSheet + "\" rel=\"stylesheet\" type=\"text/css\">\r\n" +
            "</head>\r\n<body>\r\n";
        return _Header;
      }
    }

    private static string StyleSheet
    {
      get
      {
        // Resolves sysvar.css in the directory returned by ScProduct.GetDir("HLP") and caches the
        // path.
        if (string.IsNullOrEmpty(_StyleSheet)) _StyleSheet = Path.Combine(SelraTix.ScProduct.GetDir("HLP"), "sysvar.css");
        return _StyleSheet;
      }
    }

    public static string[] Get()
    {
      string[] aAll = new string[0];
      return aAll;
    }

    public static object Get(string strVar)
    {
      object uValue = null;
      try
      {
        // Any exception yields null, indistinguishable from a variable whose value is null.
        uValue = Bricscad.ApplicationServices.Application.GetSystemVariable(strVar);
      }
      catch { }
      return uValue;
    }

    public static string GetEnv(string strVar)
    {
      StringBuilder oSb = new StringBuilder(1024);
      return null;
    }

    /// <summary>
    /// Übergibt den angeforderten Wert an die Systemvariable und gibt bei erfolgreichem Speichern true zurück.
    /// </summary>
    /// <param name="strVar">Name der Systemvariable</param>
    /// <param name="uValue">Wert des Speichernvorganges</param>
    /// <returns>True wird returned wenn das Schreiben erfolgreich war.</returns>
    public static bool Set(string strVar, object uValue)
    {
      bool bolRet = true;
      try
      {
        // The result is true unless SetSystemVariable throws, in which case it is false.
        Bricscad.ApplicationServices.Application.SetSystemVariable(strVar, uValue);
      }
      catch (Exception e)
      {
        string strMsg = e.Message;
        bolRet = false;
      }
      return bolRet;
    }

    public static bool SetEnv(string strVar, string strVal)
    {
      bool bolRet = false;
      return bolRet;
    }
  }
}
