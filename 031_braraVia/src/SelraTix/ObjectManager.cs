using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using braraVia.Common;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Zugriff auf den Objektkatalog: die Datenbank SCObjects.db im DBK-Verzeichnis der Produktdaten
    /// (<see cref="ScProduct.ScProductDb"/>, wie im SC-Manager). Tabelle PROFILE: die Objektprofile
    /// (UNIQUEID = Profil-ID), Tabelle OBJEKTE: je Profil (UNIQUEID) und Code (CODE_NR) ein Objekt mit seinen
    /// Eigenschaften (TYPUS Name, FLAECHE 0 Gruppe/1 Fläche/2 Linie/3 Punkt, PARENT_ID Code der Gruppe,
    /// "0000000000" oben).
    /// </summary>
    public static partial class ObjectManager
    {
        /// <summary>
        /// Tabelle der Objekte
        /// </summary>
        internal const string ObjectTable = "OBJEKTE";

        /// <summary>
        /// PARENT_ID der Objekte der obersten Ebene
        /// </summary>
        internal const string RootParent = "0000000000";

        /// <summary>
        /// Datenbankdatei des Objektkatalogs
        /// </summary>
        public static string Database
        {
            get { return Path.Combine(ScProduct.ScProductDb, "SCObjects.db"); }
        }

        #region Lesen

        /// <summary>
        /// Führt strSQL mit den Werten arrArgs als Parameter @p0, @p1, ... aus; Feldnamen in Großbuchstaben, DBNull wird null.
        /// </summary>
        internal static DataRecords Read(string strSQL, params object[] arrArgs)
        {
            return Projects.Read(Database, strSQL, arrArgs);
        }

        /// <summary>
        /// Die Spalten der Objekttabelle in Großbuchstaben
        /// </summary>
        private static string[] ColumnNames
        {
            get { return ADO.SQLite.GetFieldNames(Database, ObjectTable, out _).Select(s => s.ToUpper()).ToArray(); }
        }

        /// <summary>
        /// Die Spaltenliste für eine Abfrage: die bekannten Feldnamen (Groß-/Kleinschreibung egal), in Anführungszeichen;
        /// null, wenn ein unbekannter Name dabei ist und bIgnoreMissing false ist.
        /// </summary>
        private static string Columns(IEnumerable<string> lstFields, bool bIgnoreMissing)
        {
            string[] arrKnown = ColumnNames;
            List<string> lstColumns = new List<string>();
            foreach (string strField in lstFields)
            {
                string strName = strField == null ? null : strField.Trim().ToUpper();
                if (Array.IndexOf(arrKnown, strName) >= 0) lstColumns.Add("\"" + strName + "\"");
                else if (!bIgnoreMissing) return null;
            }
            return string.Join(",", lstColumns);
        }

        /// <summary>
        /// Ohne Profil (null oder "") gilt das aktive Profil; die Kennung eines installierten Profils in seiner Schreibweise.
        /// </summary>
        private static string ProfileOrActive(string strProf)
        {
            if (string.IsNullOrEmpty(strProf)) strProf = ObjectProfiles.ActiveProfileID;
            ObjectProfile oProf = ObjectProfiles.Installed[strProf];
            return oProf == null ? strProf : oProf.ID;
        }

        /// <summary>
        /// Bedingung für den Vergleich der Spalte strColumn mit dem Parameter @p1: ein Text mit * oder ? wird als Muster verglichen (like).
        /// </summary>
        private static string Condition(string strColumn, ref object oValue)
        {
            string strValue = oValue as string;
            if (strValue != null && (strValue.Contains("*") || strValue.Contains("?")))
            {
                oValue = strValue.Replace('*', '%').Replace('?', '_');
                return strColumn + " like @p1";
            }
            return strColumn + "=@p1";
        }

        #endregion

        #region Felder eines Objekts

        /// <summary>
        /// Alle Felder des Objekts strCode im Profil strProf (null: aktives Profil); null, wenn es das Objekt nicht gibt.
        /// </summary>
        public static DataRecord FieldsGet(string strProf, string strCode)
        {
            DataRecords lstRecords = Read("select * from " + ObjectTable + " where UNIQUEID=@p0 and CODE_NR=@p1", ProfileOrActive(strProf), strCode);
            return lstRecords.Count > 0 ? lstRecords[0] : null;
        }

        /// <summary>
        /// Die Felder arrFields des Objekts strCode im Profil strProf (null: aktives Profil); null, wenn es das Objekt nicht gibt.
        /// Unbekannte Feldnamen fehlen im Datensatz (ignoreMissingFields) oder ergeben null.
        /// </summary>
        public static DataRecord FieldsGet(string strProf, string strCode, string[] arrFields, bool ignoreMissingFields = true)
        {
            string strColumns = Columns(arrFields, ignoreMissingFields);
            if (strColumns == null) return null;
            if (strColumns == "") return FieldsGet(strProf, strCode) == null ? null : new DataRecord();
            DataRecords lstRecords = Read("select " + strColumns + " from " + ObjectTable + " where UNIQUEID=@p0 and CODE_NR=@p1", ProfileOrActive(strProf), strCode);
            return lstRecords.Count > 0 ? lstRecords[0] : null;
        }

        /// <summary>
        /// Der Wert des Feldes strField des Objekts strCode im Profil strProf (null: aktives Profil); null, wenn es Objekt oder Feld nicht gibt.
        /// </summary>
        public static object FieldGet(string strProf, string strCode, string strField)
        {
            DataRecord oRecord = FieldsGet(strProf, strCode, new string[] { strField }, false);
            return oRecord == null ? null : oRecord.Values[0];
        }

        #endregion

        #region Abfragen

        /// <summary>
        /// Die Felder arrFields aller Objekte des Profils strProf (null: aktives Profil), nach CODE_NR sortiert; unbekannte Feldnamen werden übergangen.
        /// </summary>
        public static DataRecords Query(string strProf, string[] arrFields)
        {
            string strColumns = Columns(arrFields, true);
            if (string.IsNullOrEmpty(strColumns)) return new DataRecords();
            return Read("select " + strColumns + " from " + ObjectTable + " where UNIQUEID=@p0 order by CODE_NR", ProfileOrActive(strProf));
        }

        /// <summary>
        /// Die Felder arrFields der Objekte des Profils strProf (null: aktives Profil), deren Feld strWhereField den Wert oWhere hat
        /// (ein Text mit * oder ? als Muster), nach CODE_NR sortiert; null bei unbekanntem strWhereField.
        /// </summary>
        public static DataRecords Query(string strProf, string strWhereField, object oWhere, string[] arrFields)
        {
            string strWhere = Columns(new string[] { strWhereField }, false);
            string strColumns = Columns(arrFields, true);
            if (string.IsNullOrEmpty(strWhere)) return null;
            if (string.IsNullOrEmpty(strColumns)) return new DataRecords();
            return Read("select " + strColumns + " from " + ObjectTable + " where UNIQUEID=@p0 and " + Condition(strWhere, ref oWhere) + " order by CODE_NR",
                ProfileOrActive(strProf), oWhere);
        }

        /// <summary>
        /// Die Werte des Feldes strSelect der Objekte des Profils strProf (null: aktives Profil), deren Feld strWhereField den Wert oWhere hat,
        /// nach CODE_NR sortiert; null bei unbekanntem Feld.
        /// </summary>
        public static object[] Query(string strProf, string strWhereField, object oWhere, string strSelect)
        {
            if (Columns(new string[] { strSelect }, false) == null) return null;
            DataRecords lstRecords = Query(strProf, strWhereField, oWhere, new string[] { strSelect });
            return lstRecords == null ? null : lstRecords.Select(r => r.Values[0]).ToArray();
        }

        /// <summary>
        /// Die Felder lstFields der Objekte oCodes (in deren Reihenfolge, nicht gefundene fehlen), jeder Datensatz mit PROF_ID und CODE_NR.
        /// </summary>
        public static DataRecords Query(ScCodes oCodes, IEnumerable<string> lstFields)
        {
            string strColumns = Columns(lstFields, true);
            DataRecords lstResult = new DataRecords();
            foreach (ScCode oCode in oCodes)
            {
                DataRecords lstRecords = Read("select UNIQUEID as PROF_ID,CODE_NR" + (strColumns == "" ? "" : "," + strColumns) +
                    " from " + ObjectTable + " where UNIQUEID=@p0 and CODE_NR=@p1", oCode.Prof, oCode.Code);
                if (lstRecords.Count > 0) lstResult.Add(lstRecords[0]);
            }
            return lstResult;
        }

        /// <summary>
        /// Der Code des obersten Objekts (PARENT_ID "0000000000"), zu dem das Objekt strCode gehört; null, wenn es das Objekt nicht gibt.
        /// </summary>
        public static string RootOf(string strProf, string strCode)
        {
            strProf = ProfileOrActive(strProf);
            List<string> lstSeen = new List<string>();
            while (strCode != null && !lstSeen.Contains(strCode))
            {
                lstSeen.Add(strCode);
                object oParent = FieldGet(strProf, strCode, "PARENT_ID");
                if (oParent == null) return null;
                if (oParent.ToString() == RootParent || oParent.ToString() == "") return strCode;
                strCode = oParent.ToString();
            }
            return null;
        }

        #endregion
    }
}
