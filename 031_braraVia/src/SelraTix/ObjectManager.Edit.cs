using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using braraVia.Common;

namespace braraVia.SelraTix
{
    public static partial class ObjectManager
    {
        #region Katalog lesen

        /// <summary>
        /// Die Codes aller Objekte des Profils strProf (null: aktives Profil), nach CODE_NR sortiert
        /// </summary>
        public static List<string> List(string strProf)
        {
            return Read("select CODE_NR from " + ObjectTable + " where UNIQUEID=@p0 order by CODE_NR", ProfileOrActive(strProf))
                .Select(r => Text(r["CODE_NR"])).ToList();
        }

        /// <summary>
        /// Vorlage eines neuen Objekts: alle Spalten der Objekttabelle (außer ID) mit ihren Vorgabewerten
        /// </summary>
        public static DataRecord GetTemplate()
        {
            DataRecords lstInfo = FieldInfo();
            List<string> lstExpr = new List<string>();
            foreach (DataRecord oInfo in lstInfo)
                if (Text(oInfo["NAME"]) != "ID")
                    lstExpr.Add((oInfo["DEFAULT"] == null ? "null" : oInfo["DEFAULT"].ToString()) + " as \"" + oInfo["NAME"] + "\"");
            // die Vorgabewerte sind SQL-Ausdrücke des Schemas (z.B. '7', 0, CURRENT_TIMESTAMP)
            DataRecords lstRecords = Read("select " + string.Join(",", lstExpr));
            return lstRecords.Count > 0 ? lstRecords[0] : null;
        }

        /// <summary>
        /// Beschreibung der Spalten der Objekttabelle: je Spalte ein Datensatz mit NAME, TYPE (Datentyp) und DEFAULT (Vorgabe als SQL-Ausdruck)
        /// </summary>
        public static DataRecords FieldInfo()
        {
            DataRecords lstInfo = new DataRecords();
            foreach (DataRecord oCol in Read("pragma table_info(" + ObjectTable + ")"))
            {
                DataRecord oInfo = new DataRecord();
                oInfo["NAME"] = Text(oCol["NAME"]).ToUpper();
                oInfo["TYPE"] = Text(oCol["TYPE"]);
                oInfo["DEFAULT"] = oCol["DFLT_VALUE"];
                lstInfo.Add(oInfo);
            }
            return lstInfo;
        }

        /// <summary>
        /// Ein neuer, freier Code unter der Gruppe strParent ("0000000000": oberste Ebene) im Profil strProf (null: aktives Profil):
        /// der höchste Code der Gruppe, an seiner letzten von 0 verschiedenen Stelle um 1 erhöht (0100010020 -> 0100010030,
        /// 0300000000 -> 0400000000); ohne Untereinträge der Code der Gruppe + 10 (oben 0100000000).
        /// </summary>
        /// <returns>der Code; null, wenn es die Gruppe nicht gibt oder die Codes nicht numerisch sind</returns>
        public static string GetNewCode(string strProf, string strParent)
        {
            strProf = ProfileOrActive(strProf);
            if (string.IsNullOrEmpty(strParent)) strParent = RootParent;
            if (strParent != RootParent && !Exists(strProf, strParent)) return null;
            List<string> lstChildren = Read("select CODE_NR from " + ObjectTable + " where UNIQUEID=@p0 and PARENT_ID=@p1 and CODE_NR<>@p1",
                strProf, strParent).Select(r => Text(r["CODE_NR"])).ToList();
            string strBase = lstChildren.Count > 0 ? lstChildren.Max() : strParent;
            decimal nCode;
            if (!decimal.TryParse(strBase, NumberStyles.None, CultureInfo.InvariantCulture, out nCode)) return null;
            decimal nStep = 10;
            if (lstChildren.Count > 0)
                for (string s = strBase; s.Length > 1 && s.EndsWith("0"); s = s.Substring(0, s.Length - 1)) nStep *= 10;
            if (lstChildren.Count > 0) nStep /= 10;
            else if (strParent == RootParent) nStep = (decimal)Math.Pow(10, Math.Max(strParent.Length - 2, 1));
            string strCode;
            do
            {
                nCode += nStep;
                strCode = nCode.ToString(CultureInfo.InvariantCulture).PadLeft(strBase.Length, '0');
            } while (Exists(strProf, strCode));
            return strCode;
        }

        #endregion

        #region Katalog ändern

        /// <summary>
        /// Schreibt oValue in das Feld strField des Objekts strCode im Profil strProf (null: aktives Profil)
        /// </summary>
        /// <returns>true, wenn das Objekt geändert wurde; false bei unbekanntem Feld oder Objekt</returns>
        public static bool FieldPut(string strProf, string strCode, string strField, object oValue)
        {
            string strColumn = Columns(new string[] { strField }, false);
            if (string.IsNullOrEmpty(strColumn) || strColumn == "\"ID\"" || strColumn == "\"UNIQUEID\"" || strColumn == "\"CODE_NR\"") return false;
            return Execute("update " + ObjectTable + " set " + strColumn + "=@p2 where UNIQUEID=@p0 and CODE_NR=@p1",
                ProfileOrActive(strProf), strCode, oValue ?? DBNull.Value) > 0;
        }

        /// <summary>
        /// Legt das Objekt oRecord["CODE_NR"] im installierten Profil strProf (null: aktives Profil) an oder ändert es:
        /// die bekannten Felder des Datensatzes werden geschrieben, unbekannte übergangen (ID und UNIQUEID nie).
        /// </summary>
        /// <returns>true, wenn das Objekt angelegt oder geändert wurde</returns>
        public static bool AppendOrUpdate(string strProf, DataRecord oRecord)
        {
            strProf = ProfileOrActive(strProf);
            if (oRecord == null || !ObjectProfiles.Exists(strProf)) return false;
            string strCode = null;
            List<string> lstColumns = new List<string>();
            List<object> lstValues = new List<object>();
            string[] arrKnown = ColumnNames;
            foreach (KeyValuePair<string, object> oItem in oRecord)
            {
                string strName = oItem.Key == null ? "" : oItem.Key.Trim().ToUpper();
                if (strName == "CODE_NR") strCode = Text(oItem.Value);
                else if (strName != "ID" && strName != "UNIQUEID" && Array.IndexOf(arrKnown, strName) >= 0 && !lstColumns.Contains("\"" + strName + "\""))
                {
                    lstColumns.Add("\"" + strName + "\"");
                    lstValues.Add(oItem.Value ?? DBNull.Value);
                }
            }
            if (string.IsNullOrEmpty(strCode)) return false;

            List<object> lstArgs = new List<object> { strProf, strCode };
            lstArgs.AddRange(lstValues);
            if (Exists(strProf, strCode))
            {
                if (lstColumns.Count == 0) return true;
                return Execute("update " + ObjectTable + " set " + string.Join(",", lstColumns.Select((c, i) => c + "=@p" + (i + 2))) +
                    " where UNIQUEID=@p0 and CODE_NR=@p1", lstArgs.ToArray()) > 0;
            }
            return Execute("insert into " + ObjectTable + " (UNIQUEID,CODE_NR" + string.Concat(lstColumns.Select(c => "," + c)) + ") values (@p0,@p1" +
                string.Concat(lstValues.Select((v, i) => ",@p" + (i + 2))) + ")", lstArgs.ToArray()) > 0;
        }

        /// <summary>
        /// Löscht das Objekt strCode im Profil strProf (null: aktives Profil)
        /// </summary>
        /// <returns>true, wenn es gelöscht wurde</returns>
        public static bool Delete(string strProf, string strCode)
        {
            return Execute("delete from " + ObjectTable + " where UNIQUEID=@p0 and CODE_NR=@p1", ProfileOrActive(strProf), strCode) > 0;
        }

        /// <summary>
        /// Löscht die Gruppe strCategory im Profil strProf (null: aktives Profil) mit allen Objekten darunter (über PARENT_ID)
        /// </summary>
        /// <returns>true, wenn die Gruppe gelöscht wurde</returns>
        public static bool DeleteCategory(string strProf, string strCategory)
        {
            strProf = ProfileOrActive(strProf);
            if (string.IsNullOrEmpty(strCategory) || strCategory == RootParent || !Exists(strProf, strCategory)) return false;
            List<string> lstCodes = new List<string> { strCategory };
            for (int i = 0; i < lstCodes.Count; i++)
                foreach (DataRecord oRec in Read("select CODE_NR from " + ObjectTable + " where UNIQUEID=@p0 and PARENT_ID=@p1", strProf, lstCodes[i]))
                    if (!lstCodes.Contains(Text(oRec["CODE_NR"]))) lstCodes.Add(Text(oRec["CODE_NR"]));
            int nCount = 0;
            foreach (string strCode in lstCodes) nCount += Execute("delete from " + ObjectTable + " where UNIQUEID=@p0 and CODE_NR=@p1", strProf, strCode);
            return nCount > 0;
        }

        /// <summary>
        /// Legt die Indizes an, falls sie fehlen, und baut sie neu auf: bProfiles die der Profiltabelle (UNIQUEID),
        /// sonst die der Objekttabelle (UNIQUEID+CODE_NR, UNIQUEID+PARENT_ID)
        /// </summary>
        /// <returns>false, wenn die Datenbank es nicht zulässt</returns>
        internal static bool CreateIndex(bool bProfiles)
        {
            try
            {
                if (bProfiles)
                    Execute("create index if not exists IDX_PROFILE_UNIQUEID on PROFILE (UNIQUEID); reindex PROFILE");
                else
                    Execute("create index if not exists IDX_OBJEKTE_CODE on " + ObjectTable + " (UNIQUEID,CODE_NR); " +
                        "create index if not exists IDX_OBJEKTE_PARENT on " + ObjectTable + " (UNIQUEID,PARENT_ID); reindex " + ObjectTable);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
