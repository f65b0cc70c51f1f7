using System;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Ergebnis der Prüfung der Katalogdaten eines SelraTix-Objekts (Profil und Code); Flags, da mehrere
    /// Fehler zugleich vorliegen können. CorrectData (0): Profil und Code sind im Katalog gefunden.
    /// </summary>
    [Flags]
    public enum ScDataState
    {
        CorrectData = 0,
        /// <summary>wie <see cref="CorrectData"/></summary>
        Ok = CorrectData,
        /// <summary>wie <see cref="CorrectData"/></summary>
        OK = CorrectData,
        /// <summary>wie <see cref="CorrectData"/> (XPlanGML)</summary>
        Normal = CorrectData,
        /// <summary>Das Objektprofil ist nicht installiert</summary>
        NotConfiguredProfile = 1,
        /// <summary>Der Code ist im Objektprofil nicht vorhanden</summary>
        NotConfiguredIcadClass = 2
    }

    /// <summary>
    /// Fehlerbedingungen eines Objekts der Statistik, als Bits von <see cref="ScDataState"/>
    /// (ScStatisticObjDef.ErrorCode verknüpft sie mit dem Prüfstatus)
    /// </summary>
    public static class ErrorConditions
    {
        /// <summary>Sammeleintrag der Statistik für alle Objekte ohne Profil und Code</summary>
        public const ScDataState MultipleOccurrences = (ScDataState)32;
    }
}
