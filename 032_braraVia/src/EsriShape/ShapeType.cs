namespace braraVia.EsriShape
{
    /// <summary>
    /// Geometrietyp einer Shape-Datei; die Werte sind die Esri-Typnummern im Dateikopf.
    /// </summary>
    public enum ShapeType
    {
        shpPoint = 1,
        shpPolyLine = 3,
        shpPolygon = 5
    }
}
