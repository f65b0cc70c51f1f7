/*
 * Exposes AutoLISP functions that wrap a SQLite helper, a file dialog, a building picker and an
 * object manager. Each one receives a ResultBuffer of Lisp arguments and returns a Lisp-compatible
 * value or null (nil). Every entry point first checks the argument count and Lisp type codes, and
 * returns nil or false when they do not match. The SQLite wrappers share one pattern: they call
 * the SQLite helper, then ShowError, which reads the helper's shared HasErrors and LastError
 * state, and they hand back the result only when no error is flagged. The object-manager wrappers
 * bracket their work with ProtocolInit and ProtocolPrint, which share the static _Start timestamp
 * to report how long a query took.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;

using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.ADO;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Lisp

        #region AutoCAD

        /// <summary>
        /// Returns the ObjectId of a building picked on screen, or nil when nothing is picked. It
        /// acts only when called with no arguments or with exactly one text argument; any other
        /// argument list gives nil without prompting.
        /// </summary>
        [LispFunction("selratix_building_select")]
        public static object LispScBuilingSelect(ResultBuffer rb)
        {
            WriteLog("selratix_building_select", rb);
            string sMsg = null;

            // A non-null sMsg is what lets the selection below run, so the no-argument case must
            // always set it.
            if (rb == null)
                sMsg = "\nWählen Sie ein Gebäude: ";
            else
            {
                var tv = rb.AsArray();
                if (tv.Length == 1 &&
                    tv[0].TypeCode == (short)LispDataType.Text)
                    sMsg = tv[0].Value.ToString();
            }

            if (sMsg != null)
            {
                // ObjectId.Null from the pick is mapped to nil for Lisp.
                ObjectId id = Buildings.SelectOnScreen("");
                if (id == ObjectId.Null)
                    return null;
                else
                    return id;
            }
            else
                return null;
        }

        #endregion AutoCAD

        #region SQLite

        /// <summary>
        /// Returns true when SQLite.HasErrors is false after the last SQLite call. Otherwise it
        /// records LastError in ScError, prints it with the file name to the command line, and
        /// returns false. It must be called right after the SQLite call, because it reads the
        /// helper's shared error state.
        /// </summary>
        private static bool ShowError(string strMethod, string strFile)
        {
            bool bError = SQLite.HasErrors;

            if (bError)
            {
                ScError.Add(strMethod, SQLite.LastError, "Meldung");
                Docs.CurrentEd.WriteMessage("\r\nFehler! Beim Zugriff auf die SQLite-Datenbank " + strFile +
                    " ist ein Fehler aufgetreten: " + SQLite.LastError + "\r\n");
            }

            return !bError;
        }

        /// <summary>
        /// Inserts one row. The arguments are the file and the table, then either T or nil as a
        /// transaction flag followed by the field list, or the field list directly. Returns the
        /// Insert result, or nil on bad arguments, a null field dictionary or an error.
        /// </summary>
        [LispFunction("sqlite_append")]
        public static object LispSQLiteAppend(ResultBuffer rb)
        {
            WriteLog("sqlite_append", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();
                
                // At least seven items are required, and the third must be T, nil or the start of
                // a list; that third item decides where the field data begins.
                if (tv.Length > 6 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text &&
                    (tv[2].TypeCode == (short)LispDataType.T_atom ||
                     tv[2].TypeCode == (short)LispDataType.Nil ||
                     tv[2].TypeCode == (short)LispDataType.ListBegin))
                {
                    string strFile = tv[0].Value.ToString();
                    string strTable = tv[1].Value.ToString();

                    bool bTransAct = false;
                    // Only an explicit T enables the transaction; nil and the list form both leave
                    // it false.
                    if (tv[2].TypeCode == (short)LispDataType.T_atom ||
                        tv[2].TypeCode == (short)LispDataType.Nil)
                        bTransAct = tv[2].TypeCode == (short)LispDataType.T_atom;

                    // When the third item opens the list, the fields are read from index 2; after
                    // a flag they start at index 3, e.g. ("db" "tab" T (...)) reads from 3.
                    Dictionary<string, object> dict = tv.GetList(tv[2].TypeCode == (short)LispDataType.ListBegin ? 2 : 3);
                    string strError = "";
                    if (dict != null)
                    {
                        int ret = SQLite.Insert(strFile, strTable, dict, ref strError, bTransAct);
                        if (ShowError("sqlite_append", strFile))
                            return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the row count of a table as an integer. It returns 0 when the scalar is not an
        /// integral type, and nil on bad arguments, an error or a null scalar.
        /// </summary>
        [LispFunction("sqlite_count")]
        public static object LispSQLiteCount(ResultBuffer rb)
        {
            WriteLog("sqlite_count", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strTable = tv[1].Value.ToString();

                    string strError = "";
                    // The table name is wrapped in double quotes with inner quotes doubled, so a
                    // name such as my"tab becomes "my""tab" in the statement.
                    object o = SQLite.ExecuteScalar(strFile, "select count(*) from \"" + strTable.Replace("\"", "\"\"") + "\"", ref strError);
                    if (ShowError("sqlite_count", strFile) &&
                        o != null)
                    {
                        // Only Int16, Int32 and Int64 results are converted with Convert.ToInt32;
                        // any other type yields 0.
                        if (o.GetType() == typeof(Int16) || o.GetType() == typeof(Int32) || o.GetType() == typeof(Int64))
                            return Convert.ToInt32(o);
                        else
                            return 0;
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Closes pooled connections. A text argument closes the connection for that file if it is
        /// open, and T clears the whole pool. Returns true only when something was closed or
        /// cleared; a file not in the pool, nil, other types or more than one argument give false.
        /// </summary>
        [LispFunction("sqlite_close")]
        public static bool LispSQLiteClose(ResultBuffer rb)
        {
            WriteLog("sqlite_close", rb);

            if (rb != null)
            {
                TypedValueCollection tvc = new TypedValueCollection(rb);
                if (tvc.Count != 1)
                    return false;
                if (tvc[0].IsTypeOf(LispDataType.Text))
                {
                    if (SQLite.ConnectionOpened(tvc[0].Value.ToString()))
                    {
                        SQLite.RemoveFromPool(tvc[0].Value.ToString());
                        return true;
                    }
                }
                else if (tvc[0].IsTypeOf(LispDataType.T_atom))
                {
                    SQLite.ClearPool();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates a database file and returns the Create result whatever ShowError finds; an error
        /// is printed but does not turn the result into nil.
        /// </summary>
        [LispFunction("sqlite_create")]
        public static object LispSQLiteCreate(ResultBuffer rb)
        {
            WriteLog("sqlite_create", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 1 &&
                    tv[0].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    bool bReturn = SQLite.Create(strFile);
                    ShowError("sqlite_create", strFile);
                    return bReturn;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes rows. The arguments are the file, the table, the where text and a fourth value
        /// that may be text, a 16- or 32-bit integer, nil or T. Returns the Delete result, or nil
        /// on bad arguments or an error.
        /// </summary>
        [LispFunction("sqlite_delete")]
        public static object LispSQLiteDelete(ResultBuffer rb)
        {
            WriteLog("sqlite_delete", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 4 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text &&
                    tv[2].TypeCode == (short)LispDataType.Text &&
                    (tv[3].TypeCode == (short)LispDataType.Text ||
                     tv[3].TypeCode == (short)LispDataType.Int16 ||
                     tv[3].TypeCode == (short)LispDataType.Int32 ||
                     tv[3].TypeCode == (short)LispDataType.Nil ||
                     tv[3].TypeCode == (short)LispDataType.T_atom))
                {
                    string strFile = tv[0].Value.ToString();
                    string strTable = tv[1].Value.ToString();
                    string strWhere = tv[2].Value.ToString();
                    object obj = tv[3].Value;
                    // Lisp nil and T become the booleans false and true; text and integer values
                    // pass through unchanged.
                    if (tv[3].TypeCode == (short)LispDataType.Nil)
                        obj = false;
                    else if (tv[3].TypeCode == (short)LispDataType.T_atom)
                        obj = true;
                    string strError = "";
                    int ret = SQLite.Delete(strFile, strTable, strWhere, obj, ref strError);
                    if (ShowError("sqlite_delete", strFile))
                        return ret;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops a table and returns the Drop result, or nil on bad arguments or an error.
        /// </summary>
        [LispFunction("sqlite_drop")]
        public static object LispSQLiteDrop(ResultBuffer rb)
        {
            WriteLog("sqlite_drop", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strTable = tv[1].Value.ToString();
                    string strError = "";
                    int ret = SQLite.Drop(strFile, strTable, ref strError);
                    if (ShowError("sqlite_drop", strFile))
                        return ret;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the last SQLite error text. It answers only when called without arguments, and
        /// an empty or null message also gives nil.
        /// </summary>
        [LispFunction("sqlite_error")]
        public static string LispSQLiteError(ResultBuffer rb)
        {
            WriteLog("sqlite_error", rb);
            if (rb == null)
            {
                // Gettertypische Funktionen (ohne Parameter)
                string str = SQLite.LastError;
                if (str != null && str != "")
                    return str;
            }
            return null;
        }

        /// <summary>
        /// Runs a statement through Execute and returns its integer result, or nil on bad arguments
        /// or an error.
        /// </summary>
        [LispFunction("sqlite_execute")]
        public static object LispSQLiteExecute(ResultBuffer rb)
        {
            WriteLog("sqlite_execute", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strStatement = tv[1].Value.ToString();

                    string strError = "";
                    int ret = SQLite.Execute(strFile, strStatement, ref strError);
                    if (ShowError("sqlite_execute", strFile))
                        return ret;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs a statement that yields one value and converts that value for Lisp; bad arguments,
        /// an error or a null scalar give nil.
        /// </summary>
        [LispFunction("sqlite_executescalar")]
        public static object LispSQLiteExecuteScalar(ResultBuffer rb)
        {
            WriteLog("sqlite_executescalar", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strStatement = tv[1].Value.ToString();

                    string strError = "";
                    object obj = SQLite.ExecuteScalar(strFile, strStatement, ref strError);
                    if (ShowError("sqlite_executescalar", strFile) &&
                        obj != null)
                    {
                        if (obj.GetType() == typeof(Int16) || obj.GetType() == typeof(Int32) || obj.GetType() == typeof(Int64))
                            return Convert.ToInt32(obj);
                        else if (obj.GetType() == typeof(Decimal) || obj.GetType() == typeof(Double) || obj.GetType() == typeof(Single))
                            return Convert.ToDouble(obj);
                        else
                            return obj.ToString();
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the column names of a table as a Lisp list of strings, or nil on bad arguments
        /// or an error.
        /// </summary>
        [LispFunction("sqlite_fields")]
        public static ResultBuffer LispSQLiteFields(ResultBuffer rb)
        {
            WriteLog("sqlite_fields", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strTable = tv[1].Value.ToString();

                    string strError = "";
                    string[] arr = SQLite.GetFieldNames(strFile, strTable, ref strError);
                    if (ShowError("sqlite_fields", strFile))
                        return arr.CreateResultBuffer<string>();
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a database file to the connection pool and returns AddToPool's result; anything
        /// other than exactly one text argument gives false.
        /// </summary>
        [LispFunction("sqlite_open")]
        public static bool LispSQLiteOpen(ResultBuffer rb)
        {
            WriteLog("sqlite_open", rb);
            if (rb != null)
            {
                TypedValueCollection tvc = new TypedValueCollection(rb);
                if (tvc.Count == 1 && ((TypedValue)tvc[0]).IsTypeOf(LispDataType.Text))
                    return SQLite.AddToPool(tvc[0].Value.ToString());
            }

            return false;
        }

        /// <summary>
        /// Runs a query and converts the resulting DataTable to a ResultBuffer. resbuf stays null,
        /// so Lisp gets nil, for bad arguments, an error or a null table.
        /// </summary>
        [LispFunction("sqlite_select")]
        public static ResultBuffer LispSQLiteSelect(ResultBuffer rb)
        {
            WriteLog("sqlite_select", rb);
            ResultBuffer resbuf = null;
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strStatement = tv[1].Value.ToString();

                    string strError = "";
                    System.Data.DataTable dt = SQLite.Select(strFile, strStatement, ref strError);
                    if (ShowError("sqlite_select", strFile) && dt != null)
                        resbuf = dt.CreateResultBuffer();
                }
            }

            return resbuf;
        }

        /// <summary>
        /// Lists the table names of a database file as a Lisp list of strings, or nil on bad
        /// arguments or an error.
        /// </summary>
        [LispFunction("sqlite_tables")]
        public static ResultBuffer LispSQLiteTables(ResultBuffer rb)
        {
            WriteLog("sqlite_tables", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 1 &&
                    tv[0].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strError = "";
                    string[] arr = SQLite.GetTableNames(strFile, ref strError);
                    if (ShowError("sqlite_tables", strFile))
                        return arr.CreateResultBuffer<string>();
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Updates rows. The arguments are the file, the table, the where text, a fourth value, and
        /// then the field data from index 4. At least seven items are needed; returns the Update
        /// result, or nil on bad arguments, a null dictionary or an error.
        /// </summary>
        [LispFunction("sqlite_update")]
        public static object LispSQLiteUpdate(ResultBuffer rb)
        {
            WriteLog("sqlite_update", rb);
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length > 6 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text &&
                    tv[2].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strTable = tv[1].Value.ToString();
                    string strWhere = tv[2].Value.ToString();
                    // Unlike sqlite_delete, nil and T are not mapped to booleans here; whatever
                    // tv[3].Value holds goes to Update.
                    object obj = tv[3].Value;
                    Dictionary<string, object> dict = tv.GetList(4);
                    string strError = "";
                    if (dict != null)
                    {
                        int ret = SQLite.Update(strFile, strTable, strWhere, obj, dict, ref strError);
                        if (ShowError("sqlite_update", strFile))
                            return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compacts a database file. Returns true only when ShowError finds no error after Vacuum,
        /// and false for bad arguments or an error.
        /// </summary>
        [LispFunction("sqlite_vacuum")]
        public static bool LispSQLiteVacuum(ResultBuffer rb)
        {
            bool bReturn = false;
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 1 &&
                    tv.First().TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv.First().Value.ToString();
                    string strError = "";
                    SQLite.Vacuum(strFile, out strError);
                    if (ShowError("sqlite_vacuum", strFile))
                        return true;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Runs a statement and returns its values as a flat Lisp list. It gives nil for bad
        /// arguments, an error, a null result or an empty array.
        /// </summary>
        [LispFunction("sqlite_values")]
        public static ResultBuffer LispSQLiteValues(ResultBuffer rb)
        {
            WriteLog("sqlite_values", rb);
            ResultBuffer resbuf = null;
            if (rb != null)
            {
                var tv = rb.AsArray();

                if (tv.Length == 2 &&
                    tv[0].TypeCode == (short)LispDataType.Text &&
                    tv[1].TypeCode == (short)LispDataType.Text)
                {
                    string strFile = tv[0].Value.ToString();
                    string strStatement = tv[1].Value.ToString();

                    string strError = "";
                    object[] obj = SQLite.Values(strFile, strStatement, ref strError);
                    if (ShowError("sqlite_values", strFile) && obj != null && obj.Length > 0)
                        resbuf = obj.CreateResultBuffer();
                }
            }

            return resbuf;
        }

        #endregion SQLite

        /// <summary>
        /// Shows an open-file dialog and returns the chosen path; the arguments are read by
        /// GetFile.
        /// </summary>
        [LispFunction("selratix_getfile_open")]
        public static string LispScGetFileOpen(ResultBuffer rb)
        {
            WriteLog("selratix_getfile_open", rb);
            return GetFile(rb);
        }

        /// <summary>
        /// Same argument scheme as selratix_getfile_open, but shows a save dialog.
        /// </summary>
        [LispFunction("selratix_getfile_write")]
        public static string LispScGetFileWrite(ResultBuffer rb)
        {
            WriteLog("selratix_getfile_write", rb);
            return GetFile(rb, true);
        }

        /// <summary>
        /// Builds the dialog title, start path and filter from the string arguments, then returns
        /// the path given back by FileBrowser.Open or Save. The defaults stay in force when there
        /// are no strings, or when the count left after dropping empty strings is not 1 to 4.
        /// </summary>
        private static string GetFile(ResultBuffer rb, bool doWrite = false)
        {
            // 0 - Fenstertitel
            // 1 - Dateipfad / Datename
            // 2 - Filter
            string val = null;
            string ext = "*";
            string dir = @"C:\";
            string fname = "*.*";
            string filter = "Alle Dateien (*.*)|*.*";
            string title = "Datei wählen";

            string[] strs = null;
            if (rb != null && (strs = rb.GetStrings(0)) != null)
            {
                // Empty strings are removed before counting, so positions shift: ("Titel" ""
                // "C:\a\b.txt") is treated as the two-argument form.
                strs = strs.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
                switch (strs.Length)
                {
                    // A single string is a path: its folder becomes dir. When it has a file-name
                    // part, the whole path becomes fname, and since Path.Combine returns a rooted
                    // second argument unchanged, the dialog starts at that path.
                    case 1:
                        dir = System.IO.Path.GetDirectoryName(strs[0]);
                        if (System.IO.Path.GetFileName(strs[0]) != "")
                            fname = strs[0];
                        break;
                    // With a title and a path, the filter is derived from the path's extension,
                    // e.g. C:\a\plan.DWG gives ext "dwg" and the filter "dwg-Dateien
                    // (*.dwg)|*.dwg".
                    case 2:
                        title = strs[0];
                        dir = System.IO.Path.GetDirectoryName(strs[1]);
                        fname = strs[1];
                        ext = System.IO.Path.GetExtension(strs[1]).TrimStart(new char[] { '.' }).ToLower();
                        filter = ext + @"-Dateien (*." + ext + ")|*." + ext;
                        break;
                    // With three strings, the third is used as the filter string verbatim.
                    case 3:
                        title = strs[0];
                        dir = System.IO.Path.GetDirectoryName(strs[1]);
                        fname = strs[1];
                        filter = strs[2];
                        break;
                    // With four strings, the folder comes from the second and the file name from
                    // the third, which Path.Combine joins with that folder unless it is rooted.
                    // The fourth is the filter.
                    case 4:
                        dir = System.IO.Path.GetDirectoryName(strs[1]);
                        fname = strs[2];
                        title = strs[0];
                        filter = strs[3];
                        break;
                }
            }

            if (doWrite)
                val = SelraTix.FileBrowser.Save(title, System.IO.Path.Combine(dir, fname), filter);
            else
                val = SelraTix.FileBrowser.Open(title, System.IO.Path.Combine(dir, fname), filter);

            return val;
        }

        #region Objektmanager

        /// <summary>
        /// Stores the start time that ProtocolPrint measures against; it must run before the timed
        /// work.
        /// </summary>
        private static void ProtocolInit()
        {
            _Start = DateTime.Now;
        }

        /// <summary>
        /// When _PrintProtocol is set, prints the arguments (or &lt;leer&gt; for none) and the time
        /// elapsed since the last ProtocolInit.
        /// </summary>
        private static void ProtocolPrint(ResultBuffer rb)
        {
            if (_PrintProtocol)
                Docs.CurrentEd.WriteMessage("\n - Abfrage (" +
                    (rb == null ? "<leer>" : rb.ToString()) + ")" +
                    "\n   Dauer der Abfrage: " + (DateTime.Now - _Start).ToString() + "\n");
        }

        /// <summary>
        /// Adds or updates one object record. An optional leading text is the profile name; without
        /// it the active profile is used. Returns AppendOrUpdate's result.
        /// </summary>
        [LispFunction("selratix_objmanager_addorupdate")]
        public static bool LispScObjManagerAddOrUpdate(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_addorupdate", rb);
            ProtocolInit();
            DataRecord dr = null;
            string profilename = null;
            if (rb != null)
            {
                int i = 0;
                TypedValue[] arr = rb.AsArray();
                if (arr[0].TypeCode == (short)LispDataType.Text)
                {
                    profilename = arr[0].Value.ToString();
                    i = 1;
                }
                else
                    profilename = ObjectProfiles.ActiveProfileID;

                // The record is read starting after the profile name when one was given, and from
                // index 0 otherwise.
                dr = arr.GetRecord(i);
            }

            // A record without a UNIQUEID key gets one whose value is the profile name.
            if (!dr.ContainsKey("UNIQUEID"))
                dr.Add("UNIQUEID", profilename);

            bool bRet = ObjectManager.AppendOrUpdate(profilename, dr);
            ProtocolPrint(rb);

            return bRet;
        }

        /// <summary>
        /// Removes an object by unique id. One argument is read as the id with a null profile. Two
        /// arguments are read as profile and id, and the profile must exist. Another count gives
        /// false.
        /// </summary>
        [LispFunction("selratix_objmanager_delete")]
        public static bool LispScObjManagerDelete(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_delete", rb);
            ProtocolInit();
            if (rb.Count() == 1)
            {
                object obj = rb.GetItemValue(0, LispDataType.Text);
                // A null value from GetItemValue gives false without calling Delete.
                bool bRet = obj != null ? ObjectManager.Delete(null, obj.ToString()) : false;
                ProtocolPrint(rb);
                return bRet;
            }
            else if (rb.Count() == 2)
            {
                object objProfile = rb.GetItemValue(0, LispDataType.Text);
                object objUniqueID = rb.GetItemValue(1, LispDataType.Text);
                bool bRet = objProfile != null && objUniqueID != null &&
                            ObjectProfiles.Exists(objProfile.ToString()) &&
                            ObjectManager.Delete(objProfile.ToString(), objUniqueID.ToString());
                ProtocolPrint(rb);
                return bRet;
            }
            else
                return false;
        }

        /// <summary>
        /// Deletes a category, with an optional leading profile name; when only one name is left,
        /// the active profile is used.
        /// </summary>
        [LispFunction("selratix_objmanager_deletecategory")]
        public static bool LispScObjManagerDeleteCategory(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_deletecategory", rb);
            ProtocolInit();
            string[] strs = rb.GetStrings(0);
            // The count check runs on the raw strings, before empty ones are removed; one
            // remaining entry after removal is read as a category of the active profile.
            if (strs != null && (strs.Length == 1 || strs.Length == 2))
            {
                strs = strs.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
                string profileName, categoryName;
                if (strs.Length == 1)
                {
                    profileName = ObjectProfiles.ActiveProfileID;
                    categoryName = strs[0];
                }
                else
                {
                    profileName = strs[0];
                    categoryName = strs[1];
                }

                bool bRet = ObjectManager.DeleteCategory(profileName, categoryName);
                ProtocolPrint(rb);

                return bRet;
            }

            return false;
        }

        /// <summary>
        /// Same argument scheme as selratix_objmanager_delete, but it only tests whether the object
        /// exists and changes nothing.
        /// </summary>
        [LispFunction("selratix_objmanager_exists")]
        public static bool LispScObjManagerExists(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_exists", rb);
            ProtocolInit();
            if (rb.Count() == 1)
            {
                object obj = rb.GetItemValue(0, LispDataType.Text);
                bool bRet = obj != null ? ObjectManager.Exists(null, obj.ToString()) : false;
                ProtocolPrint(rb);
                return bRet;
            }
            else if (rb.Count() == 2)
            {
                object objProfile = rb.GetItemValue(0, LispDataType.Text);
                object objUniqueID = rb.GetItemValue(1, LispDataType.Text);
                bool bRet = objProfile != null && objUniqueID != null &&
                            ObjectProfiles.Exists(objProfile.ToString()) &&
                            ObjectManager.Exists(objProfile.ToString(), objUniqueID.ToString());
                ProtocolPrint(rb);
                return bRet;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns the object manager's field info as a Lisp list, timed by the protocol helpers.
        /// It answers only without arguments and gives nil otherwise.
        /// </summary>
        [LispFunction("selratix_objmanager_fieldlist")]
        public static ResultBuffer LispScObjManagerFieldList(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_fieldlist", rb);
            ProtocolInit();
            if (rb == null)
            {
                ResultBuffer resbuf = ObjectManager.FieldInfo().CreateResultBuffer();
                ProtocolPrint(rb);

                return resbuf;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the profile field names as a Lisp list, only when called without arguments and
        /// without any timing output.
        /// </summary>
        [LispFunction("selratix_objmanager_fieldnames")]
        public static ResultBuffer LispScObjManagerFieldNames(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_fieldnames", rb);

            if (rb == null)
                return ObjectProfiles.FieldNames.CreateResultBuffer();
            else
                return null;
        }

        #endregion Objektmanager

        #endregion Lisp
    }
}
