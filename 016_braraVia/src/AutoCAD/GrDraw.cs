using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// These draws are temporary vectors in the current viewport. They are not database entities,
    /// so a regen or redraw removes them.
    /// </summary>
    public static class GrDraw
    {
        /// <summary>
        /// Draws a vector in the current viewport of AutoCAD.
        /// </summary>
        /// <param name="ptPoint1">Start- oder Anfangspunkt</param>
        /// <param name="ptPoint2">End- oder Endpunkt</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 7</param>
        /// <param name="doHighlight">[optional] Hervorhebung des Vektors: default = true</param>
        public static void Line(Point3d ptPoint1, Point3d ptPoint2, int nColor = 7, bool doHighlight = true)
        {
            // A colour outside 0..255 is ignored by GrVector's setter, which leaves colour 0.
            GrVector oVector = new GrVector(nColor, ptPoint1, ptPoint2, doHighlight);
            oVector.Draw();
        }
        /// <summary>
        /// Zeichnet einen Pline-Segment-Vektor mit vorgegebener Farbe in den aktuellen Viewport
        /// </summary>
        /// <param name="oSeg">PlineSegment zum Zeichnen</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 7</param>
        /// <param name="doHighlight">[optional] Hervorhebung des Vektors: default = true</param>
        public static void Line(PlineSegment oSeg, int nColor = 7, bool doHighlight = true)
        {
            GrDraw.Line(oSeg.Start, oSeg.End, nColor, doHighlight);
        }
        /// <summary>
        /// Zeichnet eine Linie zwischen den Punkten in der angegebenen Farbe in den aktuellen Viewport
        /// </summary>
        /// <param name="oPoints">Collection von Autocad-3D-Punkten</param>
        /// <param name="isClosed">[optional] soll die Linie geschlossen werden (über den letzten hinaus mit dem ersten Punkt verbunden; default = false</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 7</param>
        /// <param name="doHighlight">[optional] Hervorhebung des Vektors: default = true</param>
        /// <returns>GrVectorCollection</returns>
        public static GrVectorCollection Polyline(Point3dCollection oPoints, bool isClosed = false, int nColor = 7, bool doHighlight = true)
        {
            GrVectorCollection oGrVectors = new GrVectorCollection(nColor, oPoints, isClosed, doHighlight);
            oGrVectors.Draw();
            return oGrVectors;
        }
        /// <summary>
        /// Zeichnet die Segmente in den aktuellen Viewport
        /// </summary>
        /// <param name="oSegs">PlineSegmentCollection (Erweiterung von SegmentCollection aus AC_PARCEL)</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 1</param>
        /// <param name="doHighlight">[optional] Hervorhebung des Vektors: default = true</param>
        /// <returns>GrVectorCollection</returns>
        public static GrVectorCollection Polyline(PlineSegmentCollection oSegs, int nColor = 1, bool doHighlight = true)
        {
            GrVectorCollection oGrVectors = new GrVectorCollection(nColor, oSegs, doHighlight);
            oGrVectors.Draw();
            return oGrVectors;
        }
        /// <summary>
        /// Zeichnet eine Linie zwischen den Punkten in der angegebenen Farbe in den aktuellen Viewport
        /// </summary>
        /// <param name="oPoly">Autocad-Polyline (Curve, Polyline2D, Polyline3D)</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 1</param>
        /// <param name="doHighlight">[optional] Hervorhebung des Vektors: default = true</param>
        /// <returns>GrVectorCollection</returns>
        public static GrVectorCollection Polyline(Curve oPoly, int nColor = 1, bool doHighlight = true)
        {
            // GetPoints(0d) is an extension from this add-in. The closed flag adds the segment
            // from the last point back to the first.
            GrVectorCollection oGrVectors = new GrVectorCollection(nColor, oPoly.GetPoints(0d), oPoly.Closed, doHighlight);
            oGrVectors.Draw();
            return oGrVectors;
        }
        /// <summary>
        /// Zeichnet ein Kreuz in den angegebenen Autocad-Punkt
        /// </summary>
        /// <param name="ptPoint">Autocad-Point2d: der Einfügepunkt</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 1</param>
        /// <param name="nSize">[optional] Skalierungsfaktor im Bezug zur aktuellen Sichthöhe: default = 1</param>
        public static void ShowCross(Point2d ptPoint, int nColor = 1, double nSize = 1d)
        {
            // The 2D point is placed at Z = 0.
            ShowCross(ptPoint.To3d(0d), nColor, nSize);
        }
        /// <summary>
        /// Zeichnet ein Kreuz in den angegebenen Autocad-Punkt
        /// </summary>
        /// <param name="ptPoint">Autocad-Point3d: der Einfügepunkt</param>
        /// <param name="nColor">[optional] Zahl zwischen 0 und 255: default = 1</param>
        /// <param name="nSize">[optional] Skalierungsfaktor im Bezug zur aktuellen Sichthöhe: default = 1</param>
        public static void ShowCross(Point3d ptPoint, int nColor = 1, double nSize = 1d)
        {
            GrVectorCollection oCrossVectors = new GrVectorCollection();
            // The size is negated so AddCross treats it as a factor of the view height rather than
            // an absolute length. For example, nSize 1 gives an arm of one fiftieth of the view
            // height.
            oCrossVectors.AddCross(ptPoint, nColor, nSize * -1.0);
            oCrossVectors.Draw();
        }
    }
}
