using Tg = Teigha;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Geometrie-Typ polygonal/linear von SegmentVertex.
    /// </summary>
    public enum PlineGeometryType
    {
        /// <summary>
        /// Spur- oder Achslinie.
        /// </summary>
        Line,
        /// <summary>
        /// Fläche.
        /// </summary>
        Polygon,
    }

    /// <summary>
    /// Geometrie-Typ Innen/Aussen von SegmentVertex.
    /// </summary>
    public enum PlineGeometryRingType
    {
        /// <summary>
        /// Exterior.
        /// </summary>
        Exterior,
        /// <summary>
        /// Interior.
        /// </summary>
        Interior,
    }
}
