using System;
using System.Collections.Generic;
using System.Linq;
using braraVia.Common;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Ein Objektprofil des Katalogs: eine Zeile der Tabelle PROFILE in <see cref="ObjectManager.Database"/>;
    /// seine Objekte sind die Zeilen von OBJEKTE mit UNIQUEID = <see cref="ID"/>.
    /// </summary>
    public class ObjectProfile
    {
        public ObjectProfile(DataRecord oRecord)
        {
            ID = System.Convert.ToString(oRecord["UNIQUEID"]);
            Name = System.Convert.ToString(oRecord["PNAME"]);
            Desc = System.Convert.ToString(oRecord["INFO"]);
            Number = System.Convert.ToInt32(oRecord["ID"]);
            Leg1 = System.Convert.ToString(oRecord["LEG1"]);
            Leg2 = System.Convert.ToString(oRecord["LEG2"]);
            Wert1 = System.Convert.ToString(oRecord["WERT1"]);
            Wert2 = System.Convert.ToString(oRecord["WERT2"]);
            Wert3 = System.Convert.ToString(oRecord["WERT3"]);
            Record = oRecord;
        }

        /// <summary>
        /// Überschriften der Legende (LEG1, LEG2)
        /// </summary>
        public string Leg1 { get; private set; }
        public string Leg2 { get; private set; }

        /// <summary>
        /// Werte des Profils (WERT1 bis WERT3)
        /// </summary>
        public string Wert1 { get; private set; }
        public string Wert2 { get; private set; }
        public string Wert3 { get; private set; }

        /// <summary>
        /// Die Zeile der Tabelle PROFILE
        /// </summary>
        public DataRecord Record { get; private set; }

        /// <summary>
        /// Verzeichnis der Vorschauzeichnungen: GFK/PREVIEWS/[ID] der Produktdaten (wie ObjectManager.ImportThumbnails);
        /// null, wenn es nicht vorhanden ist
        /// </summary>
        public string PreviewFolder
        {
            get
            {
                string strDir = System.IO.Path.Combine(ScProduct.GetDir(ScProduct.GfkFolderName), "PREVIEWS", ID);
                return System.IO.Directory.Exists(strDir) ? strDir : null;
            }
        }

        /// <summary>
        /// Legt die Indizes der Objekttabelle an bzw. baut sie neu auf (ScDbReindex)
        /// </summary>
        public bool ForceCreateIndex()
        {
            return ObjectManager.CreateIndex(false);
        }

        /// <summary>
        /// Kennung (PROFILE.UNIQUEID), unter der die Objekte und die Zeichnungsobjekte (XData SelraTix_OP) das Profil führen
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// Anzeigename (PNAME)
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Beschreibung (INFO)
        /// </summary>
        public string Desc { get; private set; }

        /// <summary>
        /// laufende Nummer des Profils (PROFILE.ID)
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Datenbankdatei, die die Objekte des Profils hält
        /// </summary>
        public string FullPath
        {
            get { return ObjectManager.Database; }
        }

        /// <summary>
        /// Tabelle der Objekte in <see cref="FullPath"/>
        /// </summary>
        public string Table
        {
            get { return ObjectManager.ObjectTable; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Profile sind gleich, wenn ihre Kennungen gleich sind (auch nach einem Neuaufbau der Liste).
        /// </summary>
        public override bool Equals(object obj)
        {
            ObjectProfile oOther = obj as ObjectProfile;
            return oOther != null && string.Equals(ID, oOther.ID, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return ID == null ? 0 : ID.ToUpperInvariant().GetHashCode();
        }
    }

    /// <summary>
    /// Liste von Objektprofilen; <see cref="Installed"/> sind die Profile des Katalogs.
    /// </summary>
    public partial class ObjectProfiles : List<ObjectProfile>
    {
        private static ObjectProfiles _Installed;
        private static string _ActiveProfileID;

        public ObjectProfiles() { }

        /// <summary>
        /// bRead: die Liste mit den Profilen des Katalogs füllen
        /// </summary>
        public ObjectProfiles(bool bRead)
        {
            if (bRead) Rebuild();
        }

        /// <summary>
        /// Das Profil mit der Kennung strID (Groß-/Kleinschreibung egal) oder null
        /// </summary>
        public ObjectProfile this[string strID]
        {
            get { return strID == null ? null : Find(o => string.Equals(o.ID, strID, StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>
        /// Liest die Profile neu aus dem Katalog (Tabelle PROFILE, in der Reihenfolge ihrer ID).
        /// </summary>
        public void Rebuild()
        {
            Clear();
            foreach (DataRecord oRec in ObjectManager.Read("select * from PROFILE order by ID"))
                Add(new ObjectProfile(oRec));
        }

        /// <summary>
        /// Sortiert die Liste nach dem Namen der Profile
        /// </summary>
        public void SortByName()
        {
            Sort((o1, o2) => string.Compare(o1.Name, o2.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Die installierten Profile (beim ersten Zugriff aus dem Katalog gelesen)
        /// </summary>
        public static ObjectProfiles Installed
        {
            get
            {
                if (_Installed == null) _Installed = new ObjectProfiles(true);
                return _Installed;
            }
        }

        /// <summary>
        /// Ruft ab, ob ein Profil mit der Kennung installiert ist
        /// </summary>
        public static bool Exists(string strID)
        {
            return Installed[strID] != null;
        }

        /// <summary>
        /// Kennung des aktiven Profils: die Benutzereinstellung OBJEKTVERWALTUNG/AKTUELLESPROFIL (wie im SC-Manager),
        /// ohne sie das zuletzt mit <see cref="Activate"/> gesetzte Profil
        /// </summary>
        public static string ActiveProfileID
        {
            get { return ScProduct.GetUserSettingAsString("OBJEKTVERWALTUNG", "AKTUELLESPROFIL") ?? _ActiveProfileID; }
        }

        /// <summary>
        /// Das aktive Profil oder null, wenn es nicht installiert ist
        /// </summary>
        public static ObjectProfile ActiveProfile
        {
            get { return Installed[ActiveProfileID]; }
        }

        /// <summary>
        /// Name des aktiven Profils oder null, wenn es nicht installiert ist
        /// </summary>
        public static string ActiveProfileName
        {
            get { return NameOf(ActiveProfileID); }
        }

        /// <summary>
        /// Tabelle der Objekte des aktiven Profils oder null, wenn es nicht installiert ist
        /// </summary>
        public static string ActiveProfileTable
        {
            get { return ActiveProfile == null ? null : ActiveProfile.Table; }
        }

        /// <summary>
        /// Name des installierten Profils mit der Kennung strID oder null
        /// </summary>
        public static string NameOf(string strID)
        {
            ObjectProfile oProf = Installed[strID];
            return oProf == null ? null : oProf.Name;
        }

        /// <summary>
        /// Die Feldnamen der Objekte (Spalten der Objekttabelle)
        /// </summary>
        public static string[] FieldNames
        {
            get { return ObjectManager.FieldInfo().Select(r => r["NAME"].ToString()).ToArray(); }
        }

        /// <summary>
        /// Die Standardprofile: Kennung -> Name der installierten Profile, die die Benutzereinstellung ALLGEMEIN/STANDARDPROFIL_ID
        /// nennt (wie im SC-Manager; mehrere durch ";" getrennt)
        /// </summary>
        public static Dictionary<string, string> StandardProfiles
        {
            get
            {
                Dictionary<string, string> dctProfiles = new Dictionary<string, string>();
                string strIDs = ScProduct.GetUserSettingAsString("ALLGEMEIN", "STANDARDPROFIL_ID");
                foreach (string strID in (strIDs ?? "").Split(';'))
                {
                    ObjectProfile oProf = Installed[strID.Trim()];
                    if (oProf != null && !dctProfiles.ContainsKey(oProf.ID)) dctProfiles.Add(oProf.ID, oProf.Name);
                }
                return dctProfiles;
            }
        }

        /// <summary>
        /// Die Zeilen der Tabelle PROFILE der Profile mit den Kennungen arrIDs (in deren Reihenfolge; unbekannte fehlen)
        /// </summary>
        public DataRecords GetRecordsets(string[] arrIDs)
        {
            DataRecords lstRecords = new DataRecords();
            foreach (string strID in arrIDs)
                if (this[strID] != null) lstRecords.Add(this[strID].Record);
            return lstRecords;
        }

        /// <summary>
        /// Legt die Indizes der Profiltabelle und der Objekttabelle an bzw. baut sie neu auf (ScDbReindex)
        /// </summary>
        public static bool ForceCreateIndex()
        {
            return ObjectManager.CreateIndex(true);
        }

        /// <summary>
        /// Macht das installierte Profil strID zum aktiven Profil
        /// </summary>
        public static bool Activate(string strID)
        {
            ObjectProfile oProf = Installed[strID];
            if (oProf == null) return false;
            _ActiveProfileID = oProf.ID;
            ScProduct.SetUserSetting("OBJEKTVERWALTUNG", "AKTUELLESPROFIL", oProf.ID);
            return true;
        }
    }
}
