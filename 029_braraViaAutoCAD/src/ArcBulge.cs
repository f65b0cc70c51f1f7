using braraVia.SelraTix;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using AcMath = Autodesk.AutoCAD.Geometry;
using System;
using Autodesk.AutoCAD.EditorInput;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Umwandlung von Parametern bei Kreisbögen in Ausbuchtung (Bulge) und umgekehrt
    /// </summary>
    /// <remarks></remarks>
    public static class ArcBulge
    {
        /// <summary>
        /// setzt von drei Punkten auf einem Kreisbogen den Bulge-Wert
        /// </summary>
        /// <param name="ptStart">Startpunkt</param>
        /// <param name="ptMid">Mittelpunkt</param>
        /// <param name="ptEnd">Endpunkt</param>
        /// <returns>bulge-Wert</returns>
        /// <remarks></remarks>
        public static double GetBulge(Point3d ptStart, Point3d ptMid, Point3d ptEnd)
        {
            // Three collinear points give no arc, so the bulge is 0 instead of building an arc
            // from them.
            var _l = new LineSegment3d(ptStart, ptEnd);
            if( _l.IsOn( ptMid ) )
                // -> m.M. liegt auf der Sehne zw. S und E (Ausbuchtung Null)
                return 0.0;
            else 
                return GetBulge( new CircularArc3d( ptStart, ptMid, ptEnd ) );
        }


        /// <summary>
        /// setzt aus den Eckpunkten eines Bogens den Ausbuchtungswert wieder
        /// </summary>
        /// <param name="ptStart">Startknoten</param>
        /// <param name="ptEnd">Endknoten</param>
        /// <param name="ptCen">Mitte</param>
        /// <param name="isClockwise">Richtung im Uhrzeigersinn</param>
        /// <returns>Bulgefaktor</returns>
        /// <remarks></remarks>
        public static double GetBulge(Point3d ptStart, Point3d ptEnd, Point3d ptCen, bool isClockwise )
        {
            // Angles measured in the WCS plane from 0 to 2π.
            double ang1 = ptCen.GetVectorTo(ptStart).AngleOnPlane(Angle.WCS);
            double ang2 = ptCen.GetVectorTo(ptEnd).AngleOnPlane(Angle.WCS);

            // Makes the sweep positive: start 350°, end 10° becomes -10° to 10°, a 20° sweep.
            if( isClockwise ) { double t = ang1; ang1 = ang2; ang2 = t; }
            if( ang1 > ang2) ang1 -= Angle.Ang360;

            // Bulge is tan(sweep/4); a half circle (π) gives 1.
            double tg = Math.Tan((ang2 - ang1) / 4.0);
            return tg * (isClockwise ? -1 : 1 );
        }

        /// <summary>
        /// setzt aus Eckpunkt- und Kurveninformation den Ausbuchtungswert wieder
        /// </summary>
        /// <param name="ptStart">Startknoten</param>
        /// <param name="ptEnd">Endknoten</param>
        /// <param name="oCurve">Kurve, auf der der Bogen liegt</param>
        /// <returns>Bulgefaktor</returns>
        /// <remarks></remarks>
        public static double GetBulge( Point3d ptStart, Point3d ptEnd, Curve oCurve )
        {
            var ptMid = Points.Mid( ptStart, ptEnd );
            var ptClosest = oCurve.GetClosestPointTo( ptMid, false );
            // A curve running through the chord midpoint counts as straight, giving 0.
            if( !ptClosest.IsEqualTo(ptMid) )
                return GetBulge( new CircularArc3d( ptStart, ptClosest, ptEnd ) );
            else
                return 0;
        }

        
        /// <summary>
        /// setzt aus Eckpunkt- und Bogeninformation den Ausbuchtungswert wieder
        /// </summary>
        /// <param name="ptStart">Startknoten</param>
        /// <param name="ptEnd">Endknoten</param>
        /// <param name="oArc">Kreisbogen</param>
        /// <returns>Bulgefaktor</returns>
        /// <remarks></remarks>
        public static double GetBulge( Point3d ptStart, Point3d ptEnd, CircularArc3d oArc )
        {
            Plane _pl = oArc.GetPlane();
            double ang1 = oArc.Center.GetVectorTo( ptStart ).AngleOnPlane(_pl);
            double ang2 = oArc.Center.GetVectorTo( ptEnd ).AngleOnPlane(_pl);

            if( ang1 > ang2) ang1 -= Angle.Ang360;

            // Sign taken from the arc normal: negative Z gives a negative bulge (clockwise seen
            // from +Z).
            return Math.Tan((ang2 - ang1) / 4.0) * -( (oArc.Normal.Z< 0) ? 1 : -1 );
        }


        /// <summary>
        /// setzt aus einem Kreisbogen den Ausbuchtungswert wieder
        /// </summary>
        /// <param name="oArc">Kreisbogen</param>
        /// <returns>Bulgefaktor</returns>
        /// <remarks></remarks>
        public static double GetBulge(CircularArc3d oArc)
        {
            double ang1 = oArc.StartAngle;
            double ang2 = oArc.EndAngle;

            // Start and end angles are relative to the arc's own reference vector, so only their
            // difference matters.
            if (ang1 > ang2) ang1 -= Angle.Ang360;

            return Math.Tan((ang2 - ang1) / 4.0) * -((oArc.Normal.Z < 0) ? 1 : -1);
        }


        /// <summary>
        /// setzt aus einem Bogenobjekt den Ausbuchtungswert wieder
        /// </summary>
        /// <param name="oArc">Bogen</param>
        /// <returns>Bulgefaktor</returns>
        /// <remarks>verliert bei nicht XY-Ebene Zuordnung die Richtung</remarks>
        public static double GetBulge( Arc oArc )
        {
            double ang1 = oArc.StartAngle;
            double ang2 = oArc.EndAngle;

            if (ang1 > ang2) ang1 -= Angle.Ang360;

            // Sign taken from the arc normal, as for CircularArc3d: negative Z gives a negative
            // bulge (clockwise seen from +Z).
            return Math.Tan((ang2 - ang1) / 4.0) * -((oArc.Normal.Z < 0) ? 1 : -1);
        }
    }
}
