namespace braraVia.SelraTix
{
    /// <summary>
    /// Topologie eines SelraTix-Objekts. Die Werte sind die der Katalogspalte FLAECHE
    /// (0 Gruppe/Ordner, 1 Fläche, 2 Linie, 3 Punkt).
    /// </summary>
    public enum GeometryType
    {
        Unknown = 0,
        Polygon = 1,
        Line = 2,
        Point = 3,
        /// <summary>wie <see cref="Polygon"/> (ScObj)</summary>
        Area = Polygon,
        /// <summary>wie <see cref="Line"/> (Analyse, XPlanGML)</summary>
        Polyline = Line,
        /// <summary>wie <see cref="Polygon"/> (ScAnalyse)</summary>
        Flaeche = Polygon,
        /// <summary>wie <see cref="Point"/> (ScAnalyse)</summary>
        Punkt = Point,
        /// <summary>wie <see cref="Unknown"/>: Gruppe/Ordner (XPlanGML-Schema)</summary>
        UnknownOrFolder = Unknown,
        /// <summary>Sammelobjekt mehrerer Topologien (Symbol 4 der XPlan-Listen)</summary>
        Collection = 4,
        /// <summary>wie <see cref="Polygon"/>: Flächengeometrie (XPlanGML-Datenmodell, 050)</summary>
        Surface = Polygon,
        /// <summary>wie <see cref="Collection"/>: variable Geometrie (XPlanGML-Datenmodell, 050)</summary>
        Multi = Collection,
        /// <summary>jede Topologie (ObjectManager.SelectObject)</summary>
        _ANY = -1,
        /// <summary>wie <see cref="Unknown"/>: Gruppe/Ordner im Katalog; in der Statistik eine nicht zulässige Objektart</summary>
        Folder = Unknown,
        /// <summary>wie <see cref="Unknown"/>: Geometrie ohne eigene Auswertung (Statistik)</summary>
        None = Unknown,
        /// <summary>wie <see cref="Polygon"/> (Statistik)</summary>
        euFL = Polygon,
        /// <summary>wie <see cref="Polygon"/> (Statistik)</summary>
        ggtArea = Polygon,
        /// <summary>wie <see cref="Line"/> (Statistik)</summary>
        ggtLine = Line,
        /// <summary>wie <see cref="Point"/> (Statistik)</summary>
        ggtPoint = Point,
        /// <summary>Blockreferenz (Statistik)</summary>
        Block = 5
    }

    /// <summary>
    /// Liest die Topologie aus dem Zahlenwert der Katalogspalte FLAECHE und gibt ihn zurück.
    /// </summary>
    public static class GeometryTypeReader
    {
        /// <summary>
        /// Der FLAECHE-Wert der Topologie, z.B. Line ergibt 2.
        /// </summary>
        public static int ToInt(this GeometryType nType)
        {
            return (int)nType;
        }

        /// <summary>
        /// Die Topologie zu einem FLAECHE-Wert, z.B. 3 ergibt Point.
        /// </summary>
        public static GeometryType ToGeometryType(this int nValue)
        {
            return (GeometryType)nValue;
        }

        /// <summary>
        /// Anzeigename der Topologie wie in der Objektverwaltung, z.B. Line ergibt "Linie".
        /// </summary>
        public static string DisplayName(this GeometryType nType)
        {
            switch (nType)
            {
                case GeometryType.Unknown: return "Gruppe";
                case GeometryType.Polygon: return "Fläche";
                case GeometryType.Line: return "Linie";
                case GeometryType.Point: return "Punkt";
                case GeometryType.Collection: return "Sammelobjekt";
                case GeometryType.Block: return "Block";
                default: return "";
            }
        }
    }
}
