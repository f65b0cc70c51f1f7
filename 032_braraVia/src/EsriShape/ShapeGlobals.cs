using System;

namespace braraVia.EsriShape
{
    /// <summary>
    /// Gemeinsamer Zustand der Shape-Klassen.
    /// </summary>
    internal static class ShapeGlobals
    {
        /// <summary>Hat die letzte Zuweisung eines Feldwertes den Wert geändert?</summary>
        internal static Boolean mvarFieldChange = false;
    }
}
