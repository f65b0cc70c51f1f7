/*
 * Exposes SQLite database operations to AutoLISP. Each Lisp function logs its call, checks the
 * argument count and type codes in the result buffer, takes the file name and further strings from
 * fixed positions, calls the matching SQLite method and turns its result into a Lisp value.
 * ShowError is consulted after every database call: it reads the SQLite class's shared error
 * state, records and prints any error, and lets the caller return nil when an error is pending.
 * Argument lists that don't match the expected shape give nil (false for sqlite_create) without
 * touching the database. sqlite_error reads the same shared last-error text, so Lisp code can
 * inspect it after a nil result.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

using braraVia.Common;
using braraVia.AutoCAD;
using braraVia.ADO;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Methods

        /// <summary>
        /// Meldet einen Fehler beim Zugriff auf die SQLite-Datenbank
        /// </summary>
        private static bool ShowError(string strMethod, string strFile)
        {
            // Returns true when SQLite reports no pending error, so callers can write "if
            // (ShowError(...)) return result;" and fall through to nil otherwise. On an error it
            // adds the method name and message to SelraTix.ScError under the category "Meldung"
            // and echoes the file and message on the command line.
            bool hasErrors = SQLite.HasErrors;
            if (hasErrors)
            {
                SelraTix.ScError.Add(strMethod, SQLite.LastError, "Meldung");
                Docs.CurrentEd.WriteMessage("\r\nFehler! Beim Zugriff auf die SQLite-Datenbank " + strFile + " ist ein Fehler aufgetreten: " + SQLite.LastError + "\r\n");
            }
            return !hasErrors;
        }
        #endregion

        #region Lisp Functions

        /// <summary>
        /// Lisp-Function: sqlite_append
        /// </summary>
        [LispFunction("sqlite_append")]
        public static object LispSQLiteAppend(ResultBuffer rb)
        {
            // Every entry point logs its name and raw arguments before any validation, so calls
            // with invalid arguments are logged too.
            WriteLog("sqlite_append", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // Expects at least seven values: file name and table name as text, then either a
                // T/nil flag followed by the value list, or the value list starting directly at
                // index 2.
                if (arrVals.Length > 6 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text && arrVals[1].TypeCode == (int)LispDataType.Text &&
                    (arrVals[2].TypeCode == (int)LispDataType.T_atom || arrVals[2].TypeCode == (int)LispDataType.Nil || arrVals[2].TypeCode == (int)LispDataType.ListBegin))
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strTable = arrVals[1].Value.ToString();
                    bool lModifiedOnly = false;
                    // T switches on modified-only mode and nil switches it off; when index 2
                    // already opens the list, the flag keeps its default of false.
                    if (arrVals[2].TypeCode == (int)LispDataType.T_atom || arrVals[2].TypeCode == (int)LispDataType.Nil)
                        lModifiedOnly = (arrVals[2].TypeCode == (int)LispDataType.T_atom);
                    // The values are read from where the list starts: index 2 without a flag,
                    // index 3 after one. Example: ("a.db" "tab" T (...)) reads from index 3 with
                    // lModifiedOnly true.
                    var values = arrVals.GetList(arrVals[2].TypeCode == (int)LispDataType.ListBegin ? 2 : 3);
                    string strError = "";
                    // If GetList yields no values, nothing is written and the function returns
                    // nil.
                    if (values != null)
                    {
                        // The count returned by SQLite.Append goes back to Lisp only when
                        // ShowError finds no error.
                        int appended = SQLite.Append(strFilename, strTable, values, ref strError, lModifiedOnly);
                        if (ShowError("sqlite_append", strFilename))
                            return appended;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Lisp-Function: sqlite_count
        /// </summary>
        [LispFunction("sqlite_count")]
        public static object LispSQLiteCount(ResultBuffer rb)
        {
            WriteLog("sqlite_count", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strTable = arrVals[1].Value.ToString();
                    string strError = "";
                    // The table name is wrapped in double quotes and any embedded quote is
                    // doubled, so a name like my"tab becomes "my""tab" in the SQL and stays one
                    // identifier.
                    object count = SQLite.ExecuteScalar(strFilename, "select count(*) from \"" + strTable.Replace("\"", "\"\"") + "\"", ref strError);
                    if (ShowError("sqlite_count", strFilename) && count != null)
                    {
                        // Integer results of 16, 32 or 64 bits are returned as a 32-bit Lisp
                        // integer. Any other result type yields 0, while a null result or a
                        // pending error yields nil.
                        if (count.GetType() == typeof(Int16) || count.GetType() == typeof(Int32) || count.GetType() == typeof(Int64))
                            return System.Convert.ToInt32(count);
                        return 0;
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_create
        /// </summary>
        [LispFunction("sqlite_create")]
        public static object LispSQLiteCreate(ResultBuffer rb)
        {
            WriteLog("sqlite_create", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 1 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    // Unlike the other functions, the boolean from SQLite.Create is returned even
                    // when ShowError reports an error.
                    bool success = SQLite.Create(strFilename);
                    ShowError("sqlite_create", strFilename);
                    return success;
                }
            }
            // A wrong argument shape returns false rather than null.
            return false;
        }

        /// <summary>
        /// Lisp-Function: sqlite_delete
        /// </summary>
        [LispFunction("sqlite_delete")]
        public static object LispSQLiteDelete(ResultBuffer rb)
        {
            WriteLog("sqlite_delete", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // Four values are required: file, table and field name as text, and a match value
                // that may be text, a 16- or 32-bit integer, nil or T.
                if (arrVals.Length == 4 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text &&
                    arrVals[2].TypeCode == (int)LispDataType.Text &&
                    (arrVals[3].TypeCode == (int)LispDataType.Text || arrVals[3].TypeCode == (int)LispDataType.Int16 || arrVals[3].TypeCode == (int)LispDataType.Int32 || arrVals[3].TypeCode == (int)LispDataType.Nil || arrVals[3].TypeCode == (int)LispDataType.T_atom))
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strTable = arrVals[1].Value.ToString();
                    string strField = arrVals[2].Value.ToString();
                    object value = arrVals[3].Value;
                    // nil and T are passed to SQLite.Delete as the booleans false and true instead
                    // of their raw TypedValue contents.
                    if (arrVals[3].TypeCode == (int)LispDataType.Nil) value = false;
                    else if (arrVals[3].TypeCode == (int)LispDataType.T_atom) value = true;
                    string strError = "";
                    // The count from this four-argument SQLite.Delete overload goes back to Lisp,
                    // or nil if ShowError sees an error.
                    int deleted = SQLite.Delete(strFilename, strTable, strField, value, ref strError);
                    if (ShowError("sqlite_delete", strFilename))
                        return deleted;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_drop
        /// </summary>
        [LispFunction("sqlite_drop")]
        public static object LispSQLiteDrop(ResultBuffer rb)
        {
            WriteLog("sqlite_drop", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strTable = arrVals[1].Value.ToString();
                    string strError = "";
                    // Uses the SQLite.Delete overload that takes only the file and table, with no
                    // field or match value. Its count is returned unless an error is pending.
                    int deleted = SQLite.Delete(strFilename, strTable, ref strError);
                    if (ShowError("sqlite_drop", strFilename))
                        return deleted;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_error
        /// </summary>
        [LispFunction("sqlite_error")]
        public static string LispSQLiteError(ResultBuffer rb)
        {
            WriteLog("sqlite_error", rb);
            // Only a call with no arguments reads the error; passing any argument makes the
            // function return nil.
            if (rb == null)
            {
                string error = SQLite.LastError;
                // Both a null and an empty message yield nil, so Lisp can test the result
                // directly.
                if (error != null && error != "")
                    return error;
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_execute
        /// </summary>
        [LispFunction("sqlite_execute")]
        public static object LispSQLiteExecute(ResultBuffer rb)
        {
            WriteLog("sqlite_execute", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strCommand = arrVals[1].Value.ToString();
                    string strError = "";
                    // The command text is passed unchanged to SQLite.Execute, and its count goes
                    // back as an integer.
                    int affected = SQLite.Execute(strFilename, strCommand, ref strError);
                    if (ShowError("sqlite_execute", strFilename))
                        return affected;
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_executescalar
        /// </summary>
        [LispFunction("sqlite_executescalar")]
        public static object LispSQLiteExecuteScalar(ResultBuffer rb)
        {
            WriteLog("sqlite_executescalar", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strCommand = arrVals[1].Value.ToString();
                    string strError = "";
                    object result = SQLite.ExecuteScalar(strFilename, strCommand, ref strError);
                    // A null scalar yields nil even when no error is pending.
                    if (ShowError("sqlite_executescalar", strFilename) && result != null)
                    {
                        // Result types are mapped to Lisp types: integers of any width become a
                        // 32-bit integer, decimal, double and single become a real, and everything
                        // else becomes its string form. Example: a Decimal 2.5 comes back as the
                        // real 2.5, and a DateTime comes back as text.
                        if (result.GetType() == typeof(Int16) || result.GetType() == typeof(Int32) || result.GetType() == typeof(Int64))
                            return System.Convert.ToInt32(result);
                        else if (result.GetType() == typeof(Decimal) || result.GetType() == typeof(Double) || result.GetType() == typeof(Single))
                            return System.Convert.ToDouble(result);
                        else
                            return result.ToString();
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_fields
        /// </summary>
        [LispFunction("sqlite_fields")]
        public static ResultBuffer LispSQLiteFields(ResultBuffer rb)
        {
            WriteLog("sqlite_fields", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strTable = arrVals[1].Value.ToString();
                    string strError = "";
                    // The table's field names are turned into a Lisp list by CreateResultBuffer
                    // once no error is pending.
                    string[] names = SQLite.GetFieldNames(strFilename, strTable, ref strError);
                    if (ShowError("sqlite_fields", strFilename))
                        return names.CreateResultBuffer();
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_select
        /// </summary>
        [LispFunction("sqlite_select")]
        public static ResultBuffer LispSQLiteSelect(ResultBuffer rb)
        {
            WriteLog("sqlite_select", rb);
            // rbRes stays null, so the function returns nil, unless the arguments match, no error
            // is pending and a table came back.
            ResultBuffer rbRes = null;
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strCommand = arrVals[1].Value.ToString();
                    string strError = "";
                    // The second argument is a full SQL command, not a table name. The resulting
                    // DataTable is converted as a whole by its CreateResultBuffer extension.
                    DataTable table = SQLite.Select(strFilename, strCommand, ref strError);
                    if (ShowError("sqlite_select", strFilename) && table != null)
                        rbRes = table.CreateResultBuffer();
                }
            }
            return rbRes;
        }

        /// <summary>
        /// Lisp-Function: sqlite_tables
        /// </summary>
        [LispFunction("sqlite_tables")]
        public static ResultBuffer LispSQLiteTables(ResultBuffer rb)
        {
            WriteLog("sqlite_tables", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strError = "";
                    // Only the file name is needed; the table names of that file are returned as a
                    // Lisp list.
                    var tablenames = SQLite.GetTableNames(strFilename, ref strError);
                    if (ShowError("sqlite_tables", strFilename))
                        return tablenames.CreateResultBuffer();
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_update
        /// </summary>
        [LispFunction("sqlite_update")]
        public static object LispSQLiteUpdate(ResultBuffer rb)
        {
            WriteLog("sqlite_update", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // At least seven values are required: file, table and field name as text, a match
                // value at index 3, then the value list starting at index 4.
                if (arrVals.Length > 6 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text && arrVals[1].TypeCode == (int)LispDataType.Text &&
                    arrVals[2].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strTable = arrVals[1].Value.ToString();
                    string strField = arrVals[2].Value.ToString();
                    // The match value is passed as its raw TypedValue contents; unlike
                    // sqlite_delete, nil and T are not mapped to booleans here.
                    object value = arrVals[3].Value;
                    var values = arrVals.GetList(4);
                    string strError = "";
                    if (values != null)
                    {
                        // Returns the count from SQLite.Update, or nil when GetList yields nothing
                        // or ShowError reports an error.
                        int affected = SQLite.Update(strFilename, strTable, strField, value, values, ref strError);
                        if (ShowError("sqlite_update", strFilename))
                            return affected;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: sqlite_values
        /// </summary>
        [LispFunction("sqlite_values")]
        public static ResultBuffer LispSQLiteValues(ResultBuffer rb)
        {
            WriteLog("sqlite_values", rb);
            ResultBuffer rbRes = null;
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 2 &&
                    arrVals[0].TypeCode == (int)LispDataType.Text &&
                    arrVals[1].TypeCode == (int)LispDataType.Text)
                {
                    string strFilename = arrVals[0].Value.ToString();
                    string strCommand = arrVals[1].Value.ToString();
                    string strError = "";
                    // A null or empty array yields nil rather than an empty list.
                    object[] values = SQLite.Values(strFilename, strCommand, ref strError);
                    if (ShowError("sqlite_values", strFilename) && values != null && values.Length > 0)
                        rbRes = values.CreateResultBuffer();
                }
            }
            return rbRes;
        }
        #endregion
    }
}
