using System;
using System.Collections.Generic;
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
