namespace braraVia.EsriShape
{
    /// <summary>
    /// Feldtyp eines Attributfeldes der DBF-Tabelle (die Standardbreiten setzt ShapeField.Modify).
    /// </summary>
    public enum ShapeFieldType
    {
        shpText,
        shpBoolean,
        shpDate,
        shpDouble,
        shpSingle,
        shpLong,
        shpInteger,
        shpMemo
    }
}
