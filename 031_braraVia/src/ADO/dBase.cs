using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Common = braraVia.Common;
using DBFProvider = braraVia.ADO.DBFProvider;

namespace braraVia.ADO
{
    /// <summary>
    /// Static wrappers that open a dBase file, run one reader operation and close it again. A
    /// missing file gives the default result: false, an empty list or array, or null, depending on
    /// the method.
    /// </summary>
    public static class dBase
    {
        /// <summary>
        /// <para>Prüft, ob ein Wert in der Datetabelle vorhanden ist</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strField">Feld in dem zu suchen ist</param>
        /// <param name="uValue">Zu suchender Wert</param>
        /// <returns>Gibt true, wenn der zu suchende Wert im angegebenen Feld gefunden wurde, anderenfalls false</returns>
        /// <remarks>Der Vergleich wird Case-Insensitive durchgeführt. Es wird nicht Case-Sensitive verglichen, aus Performance-Gründen.</remarks>
        public static bool Any(String strDBF, String strField, Object uValue)
        {
            bool ret = false;
            if (File.Exists(strDBF))
            {
                try
                {
                    // The reader is closed explicitly and also disposed by using.
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        ret = oReader.Any(strField, uValue);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Read errors are swallowed, so a failed read looks the same as "not found".
                    string strMsg = ex.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// Ermittelt alle Feldinformationen von tatsächlich vorhandenen Datenbanken
        /// </summary> 
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <returns><see cref="Common.DataRecords"/></returns>
        public static Common.DataRecords GetFieldInfos(String strDBF)
        {
            // Also returned empty when the file is missing or unreadable.
            Common.DataRecords lstRet = new Common.DataRecords();

            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        foreach (DBFProvider.DBFField x in oReader.Fields) lstRet.Add(x.GetFieldInfo());
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
            }
            return lstRet;
        }

        /// <summary>
        /// Ermittelt alle Felder von tatsächlich vorhandenen Datenbanken
        /// </summary> 
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <returns><see cref="string[]"/></returns>
        public static String[] GetFieldNames(String strDBF)
        {
            // Returns an empty array, never null, on a missing file or an error.
            String[] aRet = new String[] { };

            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        aRet = oReader.FieldNames;
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
            }
            return aRet;
        }

        /// <summary>
        /// Ermittelt alle Werte eines Feldes innerhalb einer Tabelle
        /// </summary>
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <param name="strField">Das abzufragende Datenbankfeld</param>
        /// <returns><see cref="object[]"/></returns>
        public static Object[] GetFieldValues(String strDBF, String strField)
        {
            object[] aRet = new object[] { };
            // Field names are matched in upper case. The null check comes after this call, so a
            // null field name throws NullReferenceException here, outside the try.
            strField = strField.ToUpper();
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        String[] aFields = oReader.FieldNames;
                        // An unknown field returns the empty array rather than an error.
                        if (aFields.Contains(strField))
                        {
                            oReader.SetSelectFields(new string[] { strField });
                            // Sized to NumRows. If records end early, the trailing slots stay
                            // null.
                            aRet = new object[oReader.NumRows];
                            int Count = 0;
                            for (int i = 0; i < oReader.NumRows; i++)
                            {
                                object[] values = oReader.NextRecord();
                                if (values != null)
                                {
                                    aRet[Count] = values[0];
                                }
                                else break;
                                ++Count;
                            }
                        }
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
            }
            return aRet;
        }

        /// <summary>
        /// <para>Ermittelt eine Tabelle anhand der angegebenen Datei</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <returns>Gibt ein <see cref="DataTable"/>-Objekt zurück</returns>
        public static System.Data.DataTable GetTable(String strDBF)
        {
            // Null when the file is missing or when reading fails.
            System.Data.DataTable oTable = null;
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        oTable = oReader.GetTable();
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
                return oTable;
            }
            else
                return null;
        }

        /// <summary>
        /// <para>Gibt den Wert aus der im strDataField angegebenen Spalte zurück, wenn der Suhcwert 'strSearchValue' 
        /// in der Spalte 'strSearchField' gefunden wird.</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="strSearchValue">Suchwert</param>
        /// <param name="asUpper">Legt eine Case-Sensitivität fest. 'True', wenn der Suchwert nicht Case-SENSITIVE verglichen wird.</param>
        /// <param name="strDataField">Datenspalte, aus der der Wert ausgelesen werden soll</param>
        /// <returns>Gibt ein 'Object' zurück, welches den Wert aus der Datenbank enthält</returns>
        public static object GetValue(string strDBF, string strSearchField, string strSearchValue, bool asUpper, string strDataField)
        {
            object oRet = null;
            // Unlike the methods above, the GetValue and GetValues wrappers rethrow read errors as
            // DBFException. They still return null for a missing file.
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                       // The value comes back through the out parameter and stays null if nothing
                       // matches.
                       oReader.GetValue(strSearchField, strSearchValue, asUpper, strDataField, out oRet);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new DBFProvider.DBFException("Error reading database", ex);
                }
            }
            return oRet;
        }

        /// <summary>
        /// <para>Gibt den Wert der ersten gefundenen Datenzeile aus der im strDataField angegebenen Spalte zurück, 
        /// wenn das Feld 'strSearchField' einen der Suhcwert 'lstSearchValues' beinhaltet.</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="lstSearchValues">Liste der möglichen Suchwerte</param>
        /// <param name="asUpper">Legt eine Case-Sensitivität fest. 'True', wenn der Suchwert nicht Case-SENSITIVE verglichen wird.</param>
        /// <param name="strDataField">Datenspalte, aus der der Wert ausgelesen werden soll</param>
        /// <returns>Gibt ein <see cref="object"/> zurück, welches den Wert aus der Datenbank enthält</returns>
        public static object GetValue(string strDBF, string strSearchField, IEnumerable<string> lstSearchValues, bool asUpper, string strDataField)
        {
            object oRet = null;
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        // Matches when the search field holds any of the listed values. The
                        // comparison is case-insensitive when asUpper is true.
                        oReader.GetValue(strSearchField, lstSearchValues, asUpper, strDataField, out oRet);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new DBFProvider.DBFException("Error reading database", ex);
                }
            }
            return oRet;
        }

        /// <summary>
        /// <para>Gibt den Wert der ersten gefundenen Datenzeile aus der im strDataField angegebenen Spalte zurück, 
        /// wenn das Feld 'strSearchField' identisch mit dem angegebenen Suchwert ist.</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="oSearchValue">Der Suchwert</param>
        /// <param name="strDataField">Datenspalte, aus der der Wert ausgelesen werden soll</param>
        /// <returns>Gibt ein <see cref="object"/> zurück, welches den Wert aus der Datenbank enthält</returns>
        public static object GetValue(string strDBF, string strSearchField, object oSearchValue, string strDataField)
        {
            object oRet = null;
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        // The search value is an object, so it is matched without a case option.
                        oReader.GetValue(strSearchField, oSearchValue, strDataField, out oRet);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new DBFProvider.DBFException("Error reading database", ex);
                }
            }
            return oRet;
        }

        /// <summary>
        /// <para>Gibt die Werte der ersten gefundenen Datenzeile zurück, wenn das Feld 'strSearchField' 
        /// einen der Suchwerten 'lstSearchValues' beinhaltet.</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="strSearchValue">Der Suchwert</param>
        /// <param name="asUpper">Legt eine Case-Sensitivität fest. 'True', wenn der Suchwert nicht Case-SENSITIVE verglichen wird.</param>
        /// <param name="lstFields">Liste der auszugebenden Feldnamen</param>
        /// <returns>Gibt ein <see cref="Common.DataRecord"/> zurück, welches alle mit der Liste angeforderten Datenbankfelder enthält</returns>
        public static Common.DataRecord GetValues(string strDBF, string strSearchField, string strSearchValue, bool asUpper,
            IEnumerable<string> lstFields = null)
        {
            Common.DataRecord oRet = null;
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        // A null lstFields is passed straight to the reader.
                        oRet = oReader.GetValues(strSearchField, strSearchValue, asUpper, lstFields);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new DBFProvider.DBFException("Error reading database", ex);
                }
            }
            return oRet;
        }

        /// <summary>
        /// <para>Gibt die Werte der ersten gefundenen Datenzeile zurück, wenn das Feld 'strSearchField' 
        /// einen der Suchwerten 'lstSearchValues' beinhaltet.</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="lstSearchValues">Liste der möglichen Suchwerte</param>
        /// <param name="asUpper">Legt eine Case-Sensitivität fest. 'True', wenn der Suchwert nicht Case-SENSITIVE verglichen wird.</param>
        /// <param name="lstFields">Liste der auszugebenden Feldnamen</param>
        /// <returns>Gibt ein <see cref="Common.DataRecord"/> zurück, welches alle mit der Liste angeforderten Datenbankfelder enthält</returns>
        public static Common.DataRecord GetValues(string strDBF, string strSearchField, IEnumerable<string> lstSearchValues, bool asUpper,
            IEnumerable<string> lstFields = null)
        {
            Common.DataRecord oRet = null;
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        oRet = oReader.GetValues(strSearchField, lstSearchValues, asUpper, lstFields);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new DBFProvider.DBFException("Error reading database", ex);
                }
            }
            return oRet;
        }

        /// <summary>
        /// <para>Gibt die Werte der ersten gefundenen Datenzeile aus der im strDataField angegebenen Spalte zurück, 
        /// wenn das Feld 'strSearchField' identisch mit dem angegebenen Suchwert ist.</para>
        /// </summary>
        /// <param name="strDBF">Datei der Datentabelle</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="oSearchValue">Der Suchwert</param>
        /// <param name="lstFields">Liste der auszugebenden Feldnamen</param>
        /// <returns>Gibt ein <see cref="Common.DataRecord"/> zurück, welches alle mit der Liste angeforderten Datenbankfelder enthält</returns>
        public static Common.DataRecord GetValues(string strDBF, string strSearchField, object oSearchValue,
            IEnumerable<string> lstFields = null)
        {
            Common.DataRecord oRet = null;
            if (File.Exists(strDBF))
            {
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        oRet = oReader.GetValues(strSearchField, oSearchValue, lstFields);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new DBFProvider.DBFException("Error reading database", ex);
                }
            }
            return oRet;
        }

        /// <summary>
        /// Ermittelt alle Werte von tatsächlich vorhandenen Datenbanken
        /// </summary> 
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <returns><see cref="Common.DataRecords"/></returns>
        public static Common.DataRecords Select(string strDBF)
        {
            Common.DataRecords lstRet = null;
            if (File.Exists(strDBF))
            {
                // Null for a missing file. An existing but unreadable file gives an empty list or
                // one cut short by the error.
                lstRet = new Common.DataRecords();
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        string[] aFields = oReader.FieldNames;
                        for (int i = 0; i < oReader.NumRows; i++)
                        {
                            object[] values = oReader.NextRecord();
                            // Each record is paired with every field name of the file in column
                            // order.
                            if (values != null)
                                lstRet.Add(new Common.DataRecord(aFields, values));
                            else break;
                        }
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
            }
            return lstRet;
        }

        /// <summary>
        /// <para>Ermittelt alle Werte von tatsächlich vorhandenen Datenbanken</para>
        /// </summary> 
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <param name="strFilter"><para>Der Filterstring der Select-Klausel, z.B. "<c>auftrnr='200003632'</c>"</para></param>
        /// <returns><see cref="Common.DataRecords"/></returns>
        /// <remarks>Verwendet wird hier das .Net Datatable.Select(Filter)</remarks>
        public static Common.DataRecords Select(string strDBF, string strFilter)
        {
            System.Data.DataTable oTable = GetTable(strDBF);
            // An empty table returns null rather than an empty list.
            if (oTable != null && oTable.Rows.Count > 0)
            {
                // Uses DataTable.Select filter syntax, so a bad filter throws EvaluateException
                // here, since this overload has no try/catch.
                System.Data.DataRow[] data = oTable.Select(strFilter);
                if (data.Length > 0)
                    return new Common.DataRecords(data);
            }
            return null;
        }

        /// <summary>
        /// Ermittelt alle Werte von tatsächlich vorhandenen Datenbanken
        /// </summary> 
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <param name="lstFields">Die Liste der gewünschten Spalten</param>
        /// <param name="strOrderBy">Die Sortierspalte des Ergebnisdatensatzes</param>
        /// <returns><see cref="Common.DataRecords"/></returns>
        public static Common.DataRecords Select(string strDBF, IEnumerable<string> lstFields, string strOrderBy)
        {
            // An empty list is reported with ArgumentNullException, just as null is.
            if (lstFields == null || !lstFields.Any())
                throw new ArgumentNullException("lstFields");

            if (!string.IsNullOrEmpty(strOrderBy))
            {
                // The sort column is upper-cased before the check and matched against the output
                // field names regardless of case. The matching field name is then used for sorting.
                strOrderBy = strOrderBy.ToUpper();
                string strMatch = lstFields.FirstOrDefault(f => f != null && f.ToUpper() == strOrderBy);
                if (strMatch == null)
                    throw new ArgumentException("Die Sortierspalte muss in der Liste der Ausgabefelder enthalten sein!",
                        "strOrderBy");
                strOrderBy = strMatch;
            }

            // Empty, not null, when the file is missing. Unlike the other Select overloads, this
            // one never returns null.
            Common.DataRecords lstRet = new Common.DataRecords();
            if (File.Exists(strDBF))
            {
                lstRet = new Common.DataRecords();
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        string[] aFields = lstFields.ToArray();
                        // The reader returns values in the order of aFields, which the records
                        // depend on.
                        oReader.SetSelectFields(aFields);

                        for (int i = 0; i < oReader.NumRows; i++)
                        {
                            object[] values = oReader.NextRecord();
                            if (values == null) break;
                            lstRet.Add(new Common.DataRecord(aFields, values));
                        }
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
                // Sorting also runs after a read error, on whatever rows were read.
                if (!string.IsNullOrEmpty(strOrderBy))
                    lstRet.Sort(strOrderBy);
            }
            return lstRet;
        }

        /// <summary>
        /// Ermittelt alle Werte anhand der beiden Übergaben
        /// ?<code>
        /// Select(str,"OId", new String[] {"FL100234", "FL100235", null, "FL100335"}, new String[] {"HauNr"});
        /// </code>
        /// </summary> 
        /// <param name="strDBF">Die Datenbankdatei</param>
        /// <param name="strSearchField">Spalte, in der zu suchen ist</param>
        /// <param name="lstSearchValues">Die Liste der Werte</param>
        /// <param name="lstFields">Die Liste der gewünschten Spalten</param>
        /// <returns><see cref="Common.DataRecords"/></returns>
        public static Common.DataRecords Select(string strDBF, string strSearchField, IEnumerable<object> lstSearchValues,
            IEnumerable<string> lstFields = null)
        {
            Common.DataRecords lstRet = null;
            if (File.Exists(strDBF))
            {
                // Stays an empty list if the reader throws before it returns a result.
                lstRet = new Common.DataRecords();
                try
                {
                    using (DBFProvider.DBFReader oReader = new DBFProvider.DBFReader(strDBF))
                    {
                        // The null in the example search list is passed to the reader as it is.
                        lstRet = oReader.GetValuesOfMany(strSearchField, lstSearchValues, lstFields);
                        oReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
            }
            return lstRet;
        }
    }
}
