/*
 * Resolves a profile id into a display name and, where possible, the installed ObjectProfile.
 * IsValid is true only when the id is non-empty and found in ObjectProfiles.Installed.
 */
using braraVia.SelraTix;
using System;

namespace braraVia.Analyse {
    /*
     * a profile knows its name, id and feature count within a statistic
     */

    public class ScStatisticProf {
        public String Id { get; private set; }

        public String Name { get; private set; }

        public ObjectProfile Profile { get; private set; }

        public bool IsValid { get; private set; }

        public ScStatisticProf(String ProfId) {
            Name = "*** Ohne Profilkennung ***";
            Id = ProfId;
            Profile = null;
            IsValid = false;
            // A null id gets the text for an object from an older version, and an empty id gets
            // its own text. An unknown id is named with the id appended, so id "X1" gives
            // "Unbekanntes Objektprofil X1".
            if (Id != null) {
                if (Id == "")
                    Name = "*** Leerstring als Profilkennung ***";
                else {
                    ObjectProfile oProfile = ObjectProfiles.Installed[Id];
                    if (oProfile == null)
                        Name = "Unbekanntes Objektprofil " + Id;
                    else {
                        Name = oProfile.Name;
                        Profile = oProfile;
                        IsValid = true;
                    }
                }
            } else
                Name = "*** Objekt aus alter " + Properties.Version.Name + "-Version ***";
        }

        public override String ToString() {
            return Name;
        }
    }
}
