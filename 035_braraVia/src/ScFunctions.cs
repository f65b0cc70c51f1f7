using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;

using braraVia.ADO;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.AutoCAD;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Lisp-Funktionen (selratix)

        /// <remarks>PROOF OF CONCEPT</remarks>
        [LispFunction("selratix_building_select")]
        public static object LispScBuilingSelect(ResultBuffer rb)
        {
            WriteLog("selratix_building_select", rb);
            string sText = null;

            if (rb == null)
                sText = "\nWählen Sie ein Gebäude: ";
            else
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 1 && itm[0].TypeCode == 5005)
                    sText = itm[0].Value.ToString();
            }
            if (sText != null)
            {
                ObjectId objId = Buildings.SelectOnScreen(sText);
                if (objId == ObjectId.Null) return null;
                return objId;
            }
            return null;

        }

        /// <summary>
        /// Proof the last call for error message
        /// </summary>
        /// <param name="strMethod">Method name</param>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <returns>true, wenn kein Fehler aufgetreten ist</returns>
        private static bool ShowError(string strMethod, string strFile)
        {
            bool bError = SQLite.HasErrors;
            if (bError)
            {
                ScError.Add(strMethod, SQLite.LastError, "Meldung");
                Docs.CurrentEd.WriteMessage("\r\nFehler! Beim Zugriff auf die SQLite-Datenbank " + strFile + " ist ein Fehler aufgetreten: " + SQLite.LastError + "\r\n");
            }
            return !bError;
        }

        /// <summary>
        /// Datensatz (Dictionary) in eine Tabelle (Datei) anfügen.
        /// </summary>
        /// <param name="rb">Lisp-Argumente</param>
        /// <returns>true oder false</returns>
        [LispFunction("sqlite_append")]
        public static object LispSQLiteAppend(ResultBuffer rb)
        {
            WriteLog("sqlite_append", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                // At least seven items are required: file, table, then the flag or list opening
                // and enough items for one key/value pair inside the list.
                if (itm.Length > 6 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005 && (itm[2].TypeCode == 5021 || itm[2].TypeCode == 5019 || itm[2].TypeCode == 5016))
                {
                    string strFile = itm[0].Value.ToString();
                    string strTable = itm[1].Value.ToString();
                    // The third argument is either a flag (T or nil) followed by the record list,
                    // or the record list itself; T forces double typing of numbers, nil and a
                    // missing flag leave it off.
                    var bForceDoubleType = false;
                    if (itm[2].TypeCode == 5021 || itm[2].TypeCode == 5019)
                        bForceDoubleType = itm[2].TypeCode == 5021;

                    // The record list starts at index 2 when no flag was passed and at index 3
                    // after a flag, so both call forms read the same pairs.
                    var dict = itm.GetList(itm[2].TypeCode == 5016 ? 2 : 3);
                    var sErrors = "";
                    if (dict != null)
                    {
                        int iStatus = SQLite.Insert(strFile, strTable, dict, out sErrors, bForceDoubleType);
                        // The insert status is returned only when no SQLite error was recorded; on
                        // error the message is printed and nil is returned, so a caller cannot
                        // tell an error from bad arguments by the result alone.
                        if (ShowError("sqlite_append", strFile)) return iStatus;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Anzahl der Datensätze (Spalten) in einer Tabelle (Datei).
        /// </summary>
        /// <param name="strFile">Name der Datei</param>
        /// <param name="strTable">Name der Tabelle</param>
        /// <returns>Anzahl der Datensätze</returns>
        [LispFunction("sqlite_count")]
        public static object LispSQLiteCount(ResultBuffer rb)
        {
            WriteLog("sqlite_count", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strTable = itm[1].Value.ToString();
                    var sErrors = "";
                    // query:
                    object o = SQLite.ExecuteScalar(strFile, "select count(*) from \"" + strTable.Replace("\"", "\"\"") + "\"", out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_count", strFile) && o != null)
                    {
                        // SQLite count values arrive as a 16, 32 or 64 bit integer; any of them is
                        // narrowed to int for Lisp, and any other type yields 0 rather than nil.
                        if (o.GetType() == typeof(short) || o.GetType() == typeof(int) || o.GetType() == typeof(Int64))
                            return System.Convert.ToInt32(o);
                        else
                            return 0;
                    }
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Datenbank-Pool (<see cref="braraVia.ADO.SQLite.Pool"/>) schließen und von Datenbankverbindungen freigeben.
        /// </summary>
        /// <param name="rb">Lisp-Argumente</param>
        /// <returns>true oder false</returns>
        [LispFunction("sqlite_close")]
        public static bool LispSQLiteClose(ResultBuffer rb)
        {
            WriteLog("sqlite_close", rb);
            if (rb != null)
            {
                TypedValueCollection itm = new TypedValueCollection(rb);
                // Exactly one argument is accepted: a file name closes only that pooled
                // connection, T empties the whole pool.
                if (itm.Count != 1)
                    return false;
                else if (itm[0].IsTypeOf(LispDataType.Text))
                {
                    // A file that is not in the pool gives false, so the result tells the caller
                    // whether anything was closed.
                    if (SQLite.ConnectionOpened(itm[0].Value.ToString()))
                    {
                        SQLite.RemoveFromPool(itm[0].Value.ToString());
                        return true;
                    }
                }
                else if (itm[0].IsTypeOf(LispDataType.T_atom))
                {
                    SQLite.ClearPool();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// SQLite-Datenbankdatei anlegen.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <returns>true oder false</returns>
        [LispFunction("sqlite_create")]
        public static object LispSQLiteCreate(ResultBuffer rb)
        {
            WriteLog("sqlite_create", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 1 && itm[0].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    bool ret = SQLite.Create(strFile);
                    // The error is only printed here; the result of Create is returned regardless
                    // of whether an error was recorded.
                    ShowError("sqlite_create", strFile);
                    return ret;
                }
            }
            return false;
        }

        /// <summary>
        /// Eine Reihe (Zeile/Datensatz) aus einer Tabelle (Datei) löschen.
        /// </summary>
        /// <param name="rb">Lisp-Argumente</param>
        /// <returns>Fehlernummer oder nil</returns>
        [LispFunction("sqlite_delete")]
        public static object LispSQLiteDelete(ResultBuffer rb)
        {
            WriteLog("sqlite_delete", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                // The match value may be text, an integer, a real, nil or T; any other Lisp type
                // makes the call return nil without touching the file.
                if (itm.Length == 4 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005 && itm[2].TypeCode == 5005 && (itm[3].TypeCode == 5005 || itm[3].TypeCode == 5003 || itm[3].TypeCode == 5010 || itm[3].TypeCode == 5019 || itm[3].TypeCode == 5021))
                {
                    string strFile = itm[0].Value.ToString();
                    string strTable = itm[1].Value.ToString();
                    string strCol = itm[2].Value.ToString();
                    object value = itm[3].Value; // nil oder int oder string
                    // Lisp nil and T arrive as type codes, not values, so they are turned into
                    // false and true before being used as the match value for the delete.
                    if (itm[3].TypeCode == 5019) value = false; // nil
                    else if (itm[3].TypeCode == 5021) value = true; // t
                    var sErrors = "";
                    // query:
                    int iStatus = SQLite.Delete(strFile, strTable, strCol, value, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_delete", strFile)) return iStatus;
                }
            }
            return null;
        }

        /// <summary>
        /// Tabelle (Datei) löschen.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strTable">Name der Tabelle</param>
        /// <returns>Fehlernummer oder nil</returns>
        [LispFunction("sqlite_drop")]
        public static object LispSQLiteDrop(ResultBuffer rb)
        {
            WriteLog("sqlite_drop", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strTable = itm[1].Value.ToString();
                    var sErrors = "";
                    // query:
                    int iStatus = SQLite.Drop(strFile, strTable, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_drop", strFile)) return iStatus;
                }
            }
            return null;
        }

        /// <summary>
        /// Letzte Fehlermeldung einer SQLite-Operation.
        /// </summary>
        /// <remarks>
        /// Ausgabe nur der letzten Meldung bzw. des letzten Fehlers. Fehlermeldungen sammeln und als Fehlerprotokoll
        /// ausgeben steht nicht zur Verfügung.
        /// </remarks>
        /// <returns>Fehlermeldung oder nil</returns>
        [LispFunction("sqlite_error")]
        public static string LispSQLiteError(ResultBuffer rb)
        {
            WriteLog("sqlite_error", rb);
            // Only a call without arguments returns the message; an empty message is reported as
            // nil.
            if (rb == null)
            {
                string strError = SQLite.LastError;
                if (strError != null && strError != "")
                    return strError;
            }
            return null;
        }

        /// <summary>
        /// Datenbankoperation (z.B. UPDATE, INSERT DELETE) ausführen und ggf. Fehlermeldungen ausgeben.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strSQL">Auszuführende Datenbankoperation</param>
        /// <returns>Fehlernummer oder nil</returns>
        [LispFunction("sqlite_execute")]
        public static object LispSQLiteExecute(ResultBuffer rb)
        {
            WriteLog("sqlite_execute", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strSql = itm[1].Value.ToString();
                    var sErrors = "";
                    // query:
                    int iStatus = SQLite.Execute(strFile, strSql, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_execute", strFile)) return iStatus;
                }
            }
            return null;
        }

        /// <summary>
        /// Datenbankoperation (z.B. SELECT) ausführen und den ersten Wert der ersten Reihe des Ergebnisses ausgeben.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strSQL">Auszuführende Datenbankoperation</param>
        /// <returns>Fehlernummer oder nil</returns>
        [LispFunction("sqlite_executescalar")]
        public static object LispSQLiteExecuteScalar(ResultBuffer rb)
        {
            WriteLog("sqlite_executescalar", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strSql = itm[1].Value.ToString();
                    var sErrors = "";
                    // query:
                    object o = SQLite.ExecuteScalar(strFile, strSql, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_executescalar", strFile) && o != null)
                    {
                        // Integers are narrowed to int and decimal, double and float become
                        // double; every other value, such as text or a blob, is returned as its
                        // string form.
                        if (o.GetType() == typeof(short) || o.GetType() == typeof(int) || o.GetType() == typeof(Int64))
                            return System.Convert.ToInt32(o);
                        else if (o.GetType() == typeof(decimal) || o.GetType() == typeof(double) || o.GetType() == typeof(float))
                            return System.Convert.ToDouble(o);
                        else
                            return o.ToString();
                    }
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Spaltennamen einer Tabelle (Datei).
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strTable">Name der Tabelle</param>
        /// <returns>Liste der Spaltennamen</returns>
        [LispFunction("sqlite_fields")]
        public static ResultBuffer LispSQLiteFields(ResultBuffer rb)
        {
            WriteLog("sqlite_fields", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strTable = itm[1].Value.ToString();
                    var sErrors = "";
                    // query:
                    string[] sa = SQLite.GetFieldNames(strFile, strTable, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_fields", strFile))
                        return sa.CreateResultBuffer();
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Datenbank-Pool (<see cref="braraVia.ADO.SQLite.Pool"/>) öffnen und Datenbankdatei (die zum ersten Mal angefordert wird) innerhalb des Pools öffnen.
        /// </summary>
        /// <param name="rb">Lisp-Argumente</param>
        /// <returns>true oder false</returns>
        [LispFunction("sqlite_open")]
        public static bool LispSQLiteOpen(ResultBuffer rb)
        {
            WriteLog("sqlite_open", rb);
            if (rb != null)
            {
                TypedValueCollection itm = new TypedValueCollection(rb);
                // Adding to the pool opens the file on first request; later requests for the same
                // file reuse the pooled connection.
                if (itm.Count == 1 && itm[0].IsTypeOf(LispDataType.Text))
                    return SQLite.AddToPool(itm[0].Value.ToString());
            }
            return false;
        }

        /// <summary>
        /// Datenbankabfrage ausführen und alle Werte als Datenwert-Rückgabe (ResultBuffer) ausgeben.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strSQL">Auszuführende Datenbankoperation</param>
        /// <returns>Liste der Werte</returns>
        [LispFunction("sqlite_select")]
        public static ResultBuffer LispSQLiteSelect(ResultBuffer rb)
        {
            WriteLog("sqlite_select", rb);
            ResultBuffer rbResult = null;
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strSql = itm[1].Value.ToString();
                    var sErrors = "";
                    // query:
                    DataTable sa = SQLite.Select(strFile, strSql, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_select", strFile) && sa != null)
                        rbResult = sa.CreateResultBuffer();
                }
            }
            return rbResult;
        }

        /// <summary>
        /// Tabellennamen einer Datenbankdatei (hier keine Tabelle, Datei selbst) wird als Tabella ausgegeben.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <returns>Liste der Tabellennamen</returns>
        [LispFunction("sqlite_tables")]
        public static ResultBuffer LispSQLiteTables(ResultBuffer rb)
        {
            WriteLog("sqlite_tables", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 1 && itm[0].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string sErrors = "";
                    // query:
                    string[] sa = SQLite.GetTableNames(strFile, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_tables", strFile))
                        return sa.CreateResultBuffer();
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Eine Reihe (Zeile/Datensatz) in einer Tabelle (Datei) aktualisieren (ändern). 
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strTable">Name der Tabelle</param>
        /// <param name="strKey">Name der Spalte</param>
        /// <param name="strValue">Wert der Spalte</param>
        /// <returns>true oder false</returns>
        [LispFunction("sqlite_update")]
        public static object LispSQLiteUpdate(ResultBuffer rb)
        {
            WriteLog("sqlite_update", rb);
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                // As with append, at least seven items are needed: file, table, key column, key
                // value and a list with at least one pair beginning at index 4.
                if (itm.Length > 6 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005 && itm[2].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strTable = itm[1].Value.ToString();
                    string strCol = itm[2].Value.ToString();
                    // The key value is taken as it stands, so unlike delete a nil or T here is not
                    // turned into false or true.
                    object value = itm[3].Value; // nil oder int oder string
                    var dict = itm.GetList(4);
                    var sErrors = "";
                    if (dict != null)
                    {
                        int iStatus = SQLite.Update(strFile, strTable, strCol, value, dict, out sErrors);
                        if (ShowError("sqlite_update", strFile)) return iStatus;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Datenbank optimieren (der Versuch, soweit das möglich ist)
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <returns>true oder false</returns>
        [LispFunction("sqlite_vacuum")]
        public static bool LispSQLiteVacuum(ResultBuffer rb)
        {
            // No log entry is written for this function, unlike the others.
            bool bReturn = false;
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 1 && itm.First().TypeCode == 5005)
                {
                    string strFile = itm.First().Value.ToString();
                    string sErrors = "";
                    // query:
                    SQLite.Vacuum(strFile, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_vacuum", strFile))
                        return true;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Datenbankabfrage eine Reihe ausführen und alle Werte als Rückgabelistenwert (ResultBuffer) ausgeben.
        /// </summary>
        /// <param name="strFile">Name der Datenbankdatei</param>
        /// <param name="strSQL">Auszuführende Datenbankoperation</param>
        /// <returns>Liste der Werte</returns>
        [LispFunction("sqlite_values")]
        public static ResultBuffer LispSQLiteValues(ResultBuffer rb)
        {
            WriteLog("sqlite_values", rb);
            ResultBuffer rbResult = null;
            if (rb != null)
            {
                TypedValue[] itm = rb.AsArray();
                if (itm.Length == 2 && itm[0].TypeCode == 5005 && itm[1].TypeCode == 5005)
                {
                    string strFile = itm[0].Value.ToString();
                    string strSql = itm[1].Value.ToString();
                    string sErrors = "";
                    // query:
                    object[] o = SQLite.Values(strFile, strSql, out sErrors);
                    // ausgeben:
                    if (ShowError("sqlite_values", strFile) && o != null && o.Length > 0)
                        rbResult = o.CreateResultBuffer();
                }
            }
            return rbResult;
        }

        /// <summary>
        /// Shared by the open and save functions; the argument count decides which string means
        /// what, after empty strings are removed.
        /// </summary>
        private static string GetFile(ResultBuffer rb, bool doWrite = false)
        {
            string FileName = null;
            string sExtBase = "*";
            string sInitBase = @"C:\";
            string sNameBase = "*.*";
            string sFilterBase = "Alle Dateien (*.*)|*.*";
            string sTextBase = "Datei wählen";
            string[] sa = null;
            if (rb != null && (sa = rb.GetStrings()) != null)
            {
                // Leere Zeichenfolgen löschen (so wird die Anzahl der möglichen Parameter um evtl. leere, nicht verwendete Parameter reduziert)
                sa = sa.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
                // Any other count, including zero after removing empty strings, keeps the
                // defaults: all files starting at C:\.
                switch (sa.Length)
                {
                    // Only a path such as "C:\\Daten\\" keeps the name "*.*"; with a file name the
                    // full path is used as name, and Path.Combine then keeps that absolute path.
                    case 1: // Pfad + Datei
                        sInitBase = Path.GetDirectoryName(sa[0]);
                        if (Path.GetFileName(sa[0]) != "")
                            sNameBase = sa[0];
                        break;
                    case 2: // Text + Pfad + Datei
                        sTextBase = sa[0];
                        sInitBase = Path.GetDirectoryName(sa[1]);
                        sNameBase = sa[1];
                        // The filter is built from the file's extension: "C:\\x\\plan.dwg" gives
                        // "dwg-Dateien (*.dwg)|*.dwg". A name without extension gives an empty
                        // extension in the filter.
                        sExtBase = Path.GetExtension(sa[1]).TrimStart('.').ToLower();
                        sFilterBase = sExtBase + "-Dateien (*." + sExtBase + ")|*." + sExtBase;
                        break;
                    case 3: // Text + Pfad + Datei + Filter
                        sTextBase = sa[0];
                        sInitBase = Path.GetDirectoryName(sa[1]);
                        sNameBase = sa[1];
                        sFilterBase = sa[2];
                        break;
                    // In this form the directory comes from the second string and the file name
                    // from the third; the first string is the dialog text.
                    case 4: // Pfad + Datei + Text + Filter
                        sInitBase = Path.GetDirectoryName(sa[1]);
                        sNameBase = sa[2];
                        sTextBase = sa[0];
                        sFilterBase = sa[3];
                        break;
                }
            }
            if (doWrite)
                FileName = FileBrowser.Save(sTextBase, Path.Combine(sInitBase, sNameBase), sFilterBase);
            else
                FileName = FileBrowser.Open(sTextBase, Path.Combine(sInitBase, sNameBase), sFilterBase);
            return FileName;
        }

        /// <summary>
        /// Datei auswählen, um Daten aus der Datei zu lesen.
        /// </summary>
        /// <remarks>
        /// Die Pfadangabe der Datei wird aus der letzten Angabe des Uses extrahiert. Es sind folgende Parameter zulässig:
        /// - Datei
        /// - Text, Datei
        /// - Text, Datei, Filter
        /// - Pfad, Datei, Text, Filter
        /// </remarks>
        /// <param name="strText">optional Text im Windowsdialog</param>
        /// <param name="strFile">optional erlaubte Dateiendung</param>
        /// <param name="strFilter">optional Filterangabe der Dateiendung im Windowsdialog</param>
        /// <returns>ausgewählte Datei</returns>
        [LispFunction("selratix_getfile_open")]
        public static string LispScGetFileOpen(ResultBuffer rb)
        {
            WriteLog("selratix_getfile_open", rb);
            return GetFile(rb);
        }

        /// <summary>
        /// Datei auswählen, um Daten in Datei zu schreiben.
        /// </summary>
        /// <remarks>
        /// Die Pfadangabe der Datei wird aus der letzten Angabe des Uses extrahiert. Es sind folgende Parameter zulässig:
        /// - Datei
        /// - Text, Datei
        /// - Text, Datei, Filter
        /// - Pfad, Datei, Text, Filter
        /// </remarks>
        /// <param name="strText">optional Text im Windowsdialog</param>
        /// <param name="strFile">optional erlaubte Dateiendung</param>
        /// <param name="strFilter">optional Filterangabe der Dateiendung im Windowsdialog</param>
        /// <returns>ausgewählte Datei</returns>
        [LispFunction("selratix_getfile_write")]
        public static string LispScGetFileWrite(ResultBuffer rb)
        {
            WriteLog("selratix_getfile_write", rb);
            return GetFile(rb, true);
        }

        private static void ProtocolInit()
        {
            // The start time is static, so overlapping calls share one clock; each object manager
            // call resets it first.
            _Start = DateTime.Now;
        }

        private static void ProtocolPrint(ResultBuffer rb)
        {
            // Timing is only written when the protocol switch is on; the duration runs from the
            // last ProtocolInit.
            if (_PrintProtocol)
                Docs.CurrentEd.WriteMessage("\n - Abfrage (" + (rb == null ? "<leer>" : rb.ToString()) + ")\n   Dauer der Abfrage: " + (DateTime.Now - _Start).ToString() + "\n");
        }

        /// <summary>
        /// Datensatz zu einem Objekt hinzufügen oder vorhandenen Datensatz ändern.
        /// </summary>
        /// <remarks>
        /// Wird für den Objekttyp kein Profil angegeben, so wird das aktuelle Profil genommen
        /// </remarks>
        /// <param name="objType">Profilname</param>
        /// <param name="xRecord">Liste der Werte</param>
        [LispFunction("selratix_objmanager_addorupdate")]
        public static bool LispScObjManagerAddOrUpdate(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_addorupdate", rb);
            ProtocolInit();

            DataRecord dict = null;
            object oItemType = null;
            bool pushItemType = true;

            if (rb != null)
            {
                TypedValue[] itms = rb.AsArray();
                // A leading text names the profile; otherwise the active profile is used and the
                // record starts at the first item.
                if (itms[0].TypeCode == 5005)
                {
                    oItemType = itms[0].Value.ToString();
                    pushItemType = false;
                }
                else
                {
                    oItemType = ObjectProfiles.ActiveProfileID;
                }
                dict = itms.GetRecord(pushItemType ? 0 : 1);
            }

            // Records without UNIQUEID get the profile name as its value, so every record passed
            // on carries that key.
            if (!dict.ContainsKey("UNIQUEID"))
                dict.Add("UNIQUEID", oItemType);

            bool bReturn = ObjectManager.AppendOrUpdate(oItemType == null ? null : oItemType.ToString(), dict);

            ProtocolPrint(rb);
            return bReturn;
        }

        /// <summary>
        /// Objekt löschen.
        /// </summary>
        /// <remarks>
        /// Wird für den Objekttyp kein Profil angegeben, so wird das aktuelle Profil genommen
        /// </remarks>
        [LispFunction("selratix_objmanager_delete")]
        public static bool LispScObjManagerDelete(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_delete", rb);
            ProtocolInit();

            // Count() is called on the buffer directly, so a call without arguments reaches it
            // with null; one text is the object with the active profile, two texts are profile and
            // object.
            if (rb.Count() == 1)
            {
                object oItemType = rb.GetItemValue(0, LispDataType.Text);
                bool bReturn = oItemType != null && ObjectManager.Delete(null, oItemType.ToString());
                ProtocolPrint(rb);
                return bReturn;
            }
            else if (rb.Count() == 2)
            {
                object oItemType1 = rb.GetItemValue(0, LispDataType.Text);
                object oItemType2 = rb.GetItemValue(1, LispDataType.Text);
                // With an explicit profile the profile must exist before deletion is tried; an
                // unknown profile gives false without calling Delete.
                bool bReturn = oItemType1 != null && oItemType2 != null && ObjectProfiles.Exists(oItemType1.ToString()) && ObjectManager.Delete(oItemType1.ToString(), oItemType2.ToString());
                ProtocolPrint(rb);
                return bReturn;
            }
            else return false;
        }

        [LispFunction("selratix_objmanager_deletecategory")]
        public static bool LispScObjManagerDeleteCategory(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_deletecategory", rb);
            ProtocolInit();

            // string[] - [DB] oder [Profil, DB]
            string[] strXData = rb.GetStrings();
            // The count is checked before empty strings are removed, so ("" "Kat") passes and is
            // then handled as a category for the active profile.
            if (strXData != null && (strXData.Length == 1 || strXData.Length == 2))
            {
                strXData = strXData.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
                string strProfile = null;
                string strCategory = null;
                // Removing empty strings can leave zero items, in which case index 1 in the else
                // branch has no element.
                if (strXData.Length == 1)
                {
                    strProfile = ObjectProfiles.ActiveProfileID;
                    strCategory = strXData[0];
                }
                else
                {
                    strProfile = strXData[0];
                    strCategory = strXData[1];
                }
                bool bReturn = ObjectManager.DeleteCategory(strProfile, strCategory);
                ProtocolPrint(rb);
                return bReturn;
            }
            else return false;
        }

        [LispFunction("selratix_objmanager_exists")]
        public static bool LispScObjManagerExists(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_exists", rb);
            ProtocolInit();

            if (rb.Count() == 1)
            {
                object oItemType = rb.GetItemValue(0, LispDataType.Text);
                bool bReturn = oItemType != null && ObjectManager.Exists(null, oItemType.ToString());
                ProtocolPrint(rb);
                return bReturn;
            }
            else if (rb.Count() == 2)
            {
                object oItemType1 = rb.GetItemValue(0, LispDataType.Text);
                object oItemType2 = rb.GetItemValue(1, LispDataType.Text);
                // As with delete, a named profile must exist, otherwise the object is reported as
                // missing.
                bool bReturn = oItemType1 != null && oItemType2 != null && ObjectProfiles.Exists(oItemType1.ToString()) && ObjectManager.Exists(oItemType1.ToString(), oItemType2.ToString());
                ProtocolPrint(rb);
                return bReturn;
            }
            else return false;
        }

        [LispFunction("selratix_objmanager_fieldlist")]
        public static ResultBuffer LispScObjManagerFieldList(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_fieldlist", rb);
            ProtocolInit();

            if (rb == null)
            {
                // Field information is only returned for a call without arguments; any argument
                // gives nil.
                ResultBuffer rbReturn = ObjectManager.FieldInfo().CreateResultBuffer();
                ProtocolPrint(rb);
                return rbReturn;
            }

            return null;
        }

        [LispFunction("selratix_objmanager_fieldnames")]
        public static ResultBuffer LispScObjManagerFieldNames(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_fieldnames", rb);
            return rb == null ? ObjectProfiles.FieldNames.CreateResultBuffer() : null;
        }

        #endregion
    }
}
