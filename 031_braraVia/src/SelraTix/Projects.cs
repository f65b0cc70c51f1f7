using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using braraVia.Common;

namespace braraVia.SelraTix
{
    // Written from the callers (the project archive 027: GetProjects, GetProjectFolder, GetProjectFolders(bool),
    // Project(name).Infos); further members come with their callers (ScFunctions 008/034 selratix_project_*,
    // Analyse 017 Export, the statistic 009, the file browser 036).

    /// <summary>
    /// Die Projekte des Projektmanagers: Tabelle PROJEKTE der Projektdatenbank SCProjekte.db im DBK-Verzeichnis der
    /// Produktdaten (wie im SC-Manager); je Projekt (NAME) die sechs Projektordner Z_PFAD, R_PFAD, S_PFAD, T_PFAD,
    /// K_PFAD, M_PFAD.
    /// </summary>
    public static class Projects
    {
        /// <summary>
        /// Die Spalten der Projektordner, in der Reihenfolge der Register der Projektmappe
        /// </summary>
        internal static readonly string[] FolderFields = { "Z_PFAD", "R_PFAD", "S_PFAD", "T_PFAD", "K_PFAD", "M_PFAD" };

        /// <summary>
        /// Datenbankdatei der Projekte
        /// </summary>
        public static string Database
        {
            get { return Path.Combine(ScProduct.ScProductDb, "SCProjekte.db"); }
        }

        /// <summary>
        /// Die Projekte: Name in Großbuchstaben -> Name
        /// </summary>
        public static DataRecord GetProjects()
        {
            DataRecord oProjects = new DataRecord();
            foreach (DataRecord oRec in Read(Database, "select NAME from PROJEKTE order by NAME"))
                oProjects[oRec["NAME"].ToString().ToUpper()] = oRec["NAME"];
            return oProjects;
        }

        /// <summary>
        /// Legt die Indizes der Projektdatenbank an bzw. baut sie neu auf (ScDbReindex): Projekte nach Namen, Zeichnungen
        /// nach Projekt; false, wenn das nicht gelingt
        /// </summary>
        public static bool ForceCreateIndex()
        {
            string strError;
            ADO.SQLite.Execute(Database, "create index if not exists IDX_PROJEKTE_NAME on PROJEKTE (NAME); " +
                "create index if not exists IDX_ZEICHNUNGEN_PROJEKT on ZEICHNUNGEN (PROJEKT_ID); reindex", out strError);
            return string.IsNullOrEmpty(strError);
        }

        /// <summary>
        /// Der Ordner strField (Z_PFAD, R_PFAD, S_PFAD, T_PFAD, K_PFAD oder M_PFAD) des Projekts strProject
        /// (Groß-/Kleinschreibung egal); null, wenn es das Projekt oder das Feld nicht gibt.
        /// </summary>
        public static string GetProjectFolder(string strProject, string strField)
        {
            if (!FolderFields.Contains(strField)) return null;
            DataRecords lstRecords = Read(Database, "select " + strField + " from PROJEKTE where upper(NAME)=upper(@p0)", strProject);
            return lstRecords.Count == 0 ? null : lstRecords[0][strField] as string;
        }

        /// <summary>
        /// bTabPageNames: die Namen der sechs Register der Projektmappe (Einstellung PROJEKTMAPPE_NAMEN 01-06);
        /// sonst die Ordner des aktiven Projekts (Einstellung PROJEKTMAPPE/AKTIVESPROJEKT).
        /// </summary>
        public static ProjectFolders GetProjectFolders(bool bTabPageNames)
        {
            if (bTabPageNames)
                return new ProjectFolders(Enumerable.Range(1, FolderFields.Length).Select(i => Setting("PROJEKTMAPPE_NAMEN", i.ToString("00"))).ToArray());
            string strProject = Setting("PROJEKTMAPPE", "AKTIVESPROJEKT");
            return new ProjectFolders(FolderFields.Select(f => strProject == null ? null : GetProjectFolder(strProject, f)).ToArray());
        }

        /// <summary>
        /// Die Ordner des Projekts strProject (Groß-/Kleinschreibung egal); leer (IsEmpty), wenn es das Projekt nicht gibt.
        /// </summary>
        public static ProjectFolders GetProjectFolders(string strProject)
        {
            return new ProjectFolders(FolderFields.Select(f => strProject == null ? null : GetProjectFolder(strProject, f)).ToArray());
        }

        /// <summary>
        /// Der Name des Projekts strFile (ein Projektname) oder des Projekts, zu dessen Ordnern die Datei oder der Ordner
        /// strFile gehört; null, wenn keins.
        /// </summary>
        public static string ProjectName(string strFile)
        {
            if (string.IsNullOrEmpty(strFile)) return null;
            string strDir = Directory.Exists(strFile) ? strFile : Path.GetDirectoryName(strFile);
            foreach (DataRecord oRec in Read(Database, "select * from PROJEKTE order by NAME"))
                if (string.Equals(oRec["NAME"] as string, strFile, StringComparison.OrdinalIgnoreCase)
                    || FolderFields.Any(f => SameFolder(oRec[f] as string, strDir))) return oRec["NAME"] as string;
            return null;
        }

        /// <summary>
        /// Der Datenordner einer Zeichnung (ihr Ordner; ein Ordner ist selbst der Datenordner).
        /// </summary>
        public static string GetDrawingDataDir(string strDrawing)
        {
            return string.IsNullOrEmpty(strDrawing) || Directory.Exists(strDrawing) ? strDrawing : Path.GetDirectoryName(strDrawing);
        }

        /// <summary>
        /// Der Ordner strField (Z_PFAD ... M_PFAD, ohne: Z_PFAD) des Projekts strProject oder des Projekts der Zeichnung
        /// bzw. des Ordners strProject; null, wenn keins.
        /// </summary>
        public static string GetProjectFolderByDrawingFolder(string strProject, string strField)
        {
            string strName = ProjectName(strProject);
            return strName == null ? null : GetProjectFolder(strName, strField ?? FolderFields[0]);
        }

        /// <summary>
        /// Name der Exportdatei einer Zeichnung: ihr Name mit der Endung strExtension (ohne Punkt), z.B. "Plan.dwg", "txt"
        /// ergibt "Plan.txt"; den Ordner bestimmt der Aufrufer.
        /// </summary>
        public static string GetExportFileName(string strDrawing, string strExtension)
        {
            return Path.GetFileNameWithoutExtension(strDrawing) + "." + strExtension;
        }

        private static bool SameFolder(string strDir1, string strDir2)
        {
            return !string.IsNullOrEmpty(strDir1) && !string.IsNullOrEmpty(strDir2)
                && string.Equals(strDir1.TrimEnd('/', '\\'), strDir2.TrimEnd('/', '\\'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Eine Einstellung des Benutzers, sonst die des Systems (SCSys.db, Tabelle SETTINGS); null, wenn keine.
        /// </summary>
        internal static string Setting(string strCategory, string strName)
        {
            string strValue = ScProduct.GetUserSettingAsString(strCategory, strName);
            if (strValue != null) return strValue;
            DataRecords lstRecords = Read(Path.Combine(ScProduct.ScProductDb, "SCSys.db"), "select VALUE from SETTINGS where CATEGORIE=@p0 and NAME=@p1", strCategory, strName);
            return lstRecords.Count == 0 ? null : lstRecords[0]["VALUE"] as string;
        }

        /// <summary>
        /// Führt strSQL auf strFile mit den Werten arrArgs als Parameter @p0, @p1, ... aus; Feldnamen in Großbuchstaben.
        /// </summary>
        internal static DataRecords Read(string strFile, string strSQL, params object[] arrArgs)
        {
            DataRecords lstRecords = new DataRecords();
            using (SQLiteConnection oConn = ADO.SQLite.Open(strFile))
            {
                oConn.ConnectionString += "FailIfMissing=True;"; // liest nur eine vorhandene Datei, legt keine an
                oConn.Open();
                using (SQLiteCommand oCmd = new SQLiteCommand(strSQL, oConn))
                {
                    for (int i = 0; i < arrArgs.Length; i++)
                        oCmd.Parameters.AddWithValue("@p" + i, arrArgs[i]);
                    using (SQLiteDataReader oReader = oCmd.ExecuteReader())
                        while (oReader.Read())
                        {
                            DataRecord oRecord = new DataRecord();
                            for (int i = 0; i < oReader.FieldCount; i++)
                                oRecord[oReader.GetName(i).ToUpper()] = oReader.IsDBNull(i) ? null : oReader.GetValue(i);
                            lstRecords.Add(oRecord);
                        }
                }
            }
            return lstRecords;
        }
    }

    /// <summary>
    /// Die sechs Ordner eines Projekts (Z_PFAD, R_PFAD, S_PFAD, T_PFAD, K_PFAD, M_PFAD) oder die Namen ihrer Register.
    /// </summary>
    public class ProjectFolders
    {
        private readonly string[] _Folders;

        public ProjectFolders(string[] arrFolders)
        {
            _Folders = arrFolders;
        }

        /// <summary>
        /// Die Ordner aus dem Pfad einer Zeichnung: jeder ist der Ordner der Zeichnung.
        /// </summary>
        public ProjectFolders(string strDrawingFile)
            : this(Enumerable.Repeat(Path.GetDirectoryName(strDrawingFile), Projects.FolderFields.Length).ToArray())
        {
        }

        /// <summary>
        /// true, wenn kein Ordner gesetzt ist (kein Projekt)
        /// </summary>
        public bool IsEmpty
        {
            get { return _Folders.All(string.IsNullOrEmpty); }
        }

        /// <summary>Z_PFAD</summary>
        public string Zeichnungen { get { return _Folders[0]; } }
        /// <summary>R_PFAD</summary>
        public string Grundlagen { get { return _Folders[1]; } }
        /// <summary>S_PFAD</summary>
        public string Dokumentation { get { return _Folders[2]; } }
        /// <summary>T_PFAD</summary>
        public string Verfahren { get { return _Folders[3]; } }
        /// <summary>K_PFAD</summary>
        public string JPG_PDF { get { return _Folders[4]; } }
        /// <summary>M_PFAD</summary>
        public string Plot { get { return _Folders[5]; } }

        /// <summary>
        /// Der Ordner (Register) nIndex, 0 = Z_PFAD ... 5 = M_PFAD
        /// </summary>
        public string this[int nIndex]
        {
            get { return _Folders[nIndex]; }
        }
    }

    /// <summary>
    /// Ein Projekt des Projektmanagers.
    /// </summary>
    public class Project
    {
        public Project(string strName)
        {
            Name = strName;
        }

        /// <summary>
        /// Name des Projekts
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Die Angaben zum Projekt (seine Zeile in PROJEKTE; leer, wenn es das Projekt nicht gibt)
        /// </summary>
        public ProjectInfos Infos
        {
            get
            {
                DataRecords lstRecords = Projects.Read(Projects.Database, "select * from PROJEKTE where upper(NAME)=upper(@p0)", Name);
                return lstRecords.Count == 0 ? new ProjectInfos() : new ProjectInfos(lstRecords[0]);
            }
        }
    }

    /// <summary>
    /// Die Angaben zu einem Projekt: Feldname (PROJEKTE) -> Wert.
    /// </summary>
    public class ProjectInfos : DataRecord
    {
        public ProjectInfos() { }

        public ProjectInfos(DataRecord oRecord) : base(oRecord) { }
    }
}
