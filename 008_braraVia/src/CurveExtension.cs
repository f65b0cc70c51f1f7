using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Typnamen (Type.Name) der Polylinien, nach denen die LISP-Funktionen polyline_* Kurven unterscheiden.
    /// </summary>
    public static class ObjectClass
    {
        /// <summary>leichte Polylinie (AcDbPolyline)</summary>
        public const string LWPolylineClassName = "Polyline";
        /// <summary>2D-Polylinie alter Art (AcDb2dPolyline)</summary>
        public const string PolylineClassName = "Polyline2d";
    }

    public static class CurveExtension
    {
        /// <summary>
        /// Drehsinn eines Bogens: bei einer Polylinie der des Segments nIndex, bei einem Bogen (Arc) der des Bogens
        /// (nur Index 0); nDir 1 = gegen den Uhrzeigersinn, -1 = im Uhrzeigersinn. false (nDir 0), wenn dort kein Bogen ist.
        /// </summary>
        public static bool GetArcDirection(this Curve oCurve, int nIndex, out short nDir)
        {
            nDir = 0;
            Polyline oPline = oCurve as Polyline;
            Arc oArc = oCurve as Arc;
            if (oPline != null && nIndex >= 0 && nIndex < oPline.NumberOfVertices && oPline.GetSegmentType(nIndex) == SegmentType.Arc)
                nDir = (short)(oPline.GetBulgeAt(nIndex) > 0 ? 1 : -1);
            else if (oArc != null && nIndex == 0)
                nDir = (short)(oArc.Normal.Z < 0 ? -1 : 1);
            return nDir != 0;
        }
    }
}
