using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Windows.Forms;
using braraVia.Common;

namespace braraVia.SelraTix
{
    public static partial class ObjectManager
    {
        /// <summary>
        /// Ruft ab, ob es das Objekt strCode im Profil strProf (null: aktives Profil) gibt
        /// </summary>
        public static bool Exists(string strProf, string strCode)
        {
            return FieldsGet(strProf, strCode, new string[] { "CODE_NR" }) != null;
        }

        /// <summary>
        /// Auswahl eines Objekts im Dialog, vorausgewählt Profil strProf und Code strCode
        /// </summary>
        /// <returns>{ Profil, Code }; bei Abbruch eine leere Liste</returns>
        public static string[] SelectObject(string strProf, string strCode)
        {
            return SelectObject(strProf, strCode, -1);
        }

        /// <summary>
        /// Auswahl eines Objekts der Topologie nType im Dialog (ein negativer Wert: jedes Objekt)
        /// </summary>
        /// <returns>{ Profil, Code }; bei Abbruch eine leere Liste</returns>
        public static string[] SelectObject(string strProf, string strCode, GeometryType nType)
        {
            return SelectObject(strProf, strCode, (int)nType < 0 ? -1 : new ScDbObj("", "", "", nType, "", 0).Icon);
        }

        private static string[] SelectObject(string strProf, string strCode, int nIcon)
        {
            using (ScObjSelectDialog oDlg = new ScObjSelectDialog(ProfileOrActive(strProf), strCode, nIcon, false))
            {
                if (oDlg.ShowDialog() == DialogResult.OK && oDlg.Selected != null)
                    return new string[] { oDlg.selector.ObjectProfile.ID, oDlg.Selected.Code };
            }
            return new string[0];
        }

        /// <summary>
        /// Ein neues Objekt im Dialog: Gruppe im Baum wählen, neuen Code eingeben; der Code wird im Katalog angelegt (reserviert).
        /// </summary>
        /// <param name="strProf">vorausgewähltes Profil (null: aktives Profil)</param>
        /// <param name="strParent">vorausgewählter Code</param>
        /// <param name="bMakeParentId">true: das gewählte Objekt wird die Gruppe (PARENT_ID) des neuen; false: dessen Gruppe</param>
        /// <returns>{ Profil, Code, PARENT_ID }; bei Abbruch null</returns>
        public static string[] SelectNewCode(string strProf, string strParent, bool bMakeParentId)
        {
            using (ScObjSelectDialog oDlg = new ScObjSelectDialog(ProfileOrActive(strProf), strParent, -1, true))
            {
                if (oDlg.ShowDialog() != DialogResult.OK) return null;
                ScDbObj oSel = oDlg.Selected;
                string strParentID = oSel == null ? RootParent : bMakeParentId ? oSel.Code : oSel.Parent;
                string[] arrNew = new string[] { oDlg.selector.ObjectProfile.ID, oDlg.txtCode.Value, strParentID };
                Execute("insert into " + ObjectTable + " (UNIQUEID,CODE_NR,PARENT_ID) values (@p0,@p1,@p2)", arrNew);
                return arrNew;
            }
        }

        /// <summary>
        /// Führt strSQL mit den Werten arrArgs als Parameter @p0, @p1, ... aus
        /// </summary>
        private static int Execute(string strSQL, params object[] arrArgs)
        {
            using (SQLiteConnection oConn = ADO.SQLite.Open(Database))
            {
                oConn.Open();
                using (SQLiteCommand oCmd = new SQLiteCommand(strSQL, oConn))
                {
                    for (int i = 0; i < arrArgs.Length; i++)
                        oCmd.Parameters.AddWithValue("@p" + i, arrArgs[i]);
                    return oCmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Die Objektliste des Profils (Code, Name, Art) als SYLK-Datei im Temp-Verzeichnis, in Excel geöffnet (wie die Objektverwaltung des SC-Managers)
        /// </summary>
        /// <returns>die Datei</returns>
        public static string ExportToExcel(ObjectProfile oProf)
        {
            string strFile = Path.Combine(Path.GetTempPath(), "scobjectlist" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".slk");
            string[] arrKind = { "Gruppe", "Fläche", "Linie", "Punkt" };
            using (StreamWriter oWriter = new StreamWriter(strFile, false, Encoding.Default))
            {
                oWriter.WriteLine("ID;P;F");
                oWriter.WriteLine("C;Y1;X1;K\"Objektliste für " + oProf.Name + "\"");
                int nRow = 2;
                foreach (ScDbObj oObj in QueryTree(oProf.ID))
                {
                    oWriter.WriteLine("C;Y" + nRow + ";X1;K\"" + oObj.Code + "\"");
                    oWriter.WriteLine("C;Y" + nRow + ";X2;K\"" + oObj.Name.Replace("\"", "'") + "\"");
                    oWriter.WriteLine("C;Y" + nRow++ + ";X3;K\"" + arrKind[oObj.Icon == 0 ? 0 : oObj.Icon - 1] + "\"");
                }
                oWriter.WriteLine("E");
            }
            dynamic oExcel = Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application");
            oExcel.Visible = true;
            oExcel.Workbooks.Open(strFile);
            oExcel.Worksheets[1].Columns.AutoFit();
            return strFile;
        }

        /// <summary>
        /// Übernimmt die Vorschauzeichnungen: ein Objekt ohne Vorschau (PREVIEW leer), zu dem es GFK/PREVIEWS/[Profil]/[Code].DWG gibt, bekommt den Code als PREVIEW.
        /// </summary>
        /// <returns>Anzahl der übernommenen Vorschauen</returns>
        public static int ImportThumbnails()
        {
            int nCount = 0;
            foreach (ObjectProfile oProf in ObjectProfiles.Installed)
            {
                string strDir = Path.Combine(ScProduct.GetDir(ScProduct.GfkFolderName), "PREVIEWS", oProf.ID);
                foreach (DataRecord oRec in Read("select CODE_NR from " + ObjectTable + " where UNIQUEID=@p0 and ifnull(PREVIEW,'')=''", oProf.ID))
                {
                    string strCode = oRec["CODE_NR"].ToString();
                    if (File.Exists(Path.Combine(strDir, strCode + ".DWG")))
                        nCount += Execute("update " + ObjectTable + " set PREVIEW=@p2 where UNIQUEID=@p0 and CODE_NR=@p1", oProf.ID, strCode, strCode);
                }
            }
            return nCount;
        }
    }
}
