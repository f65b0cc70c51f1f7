using System;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
    public static class ArcBulge
    {
        /// <summary>
        /// Gets the bulge of in an arc between the start- and endpoint
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptMid"></param>
        /// <param name="ptEnd"></param>
        /// <returns></returns>
        public static double GetBulge(Point3d ptStart, Point3d ptMid, Point3d ptEnd)
        {
            // arc from start to end
            LineSegment3d ls = new LineSegment3d(ptStart, ptEnd);

            // Collinear points give bulge 0, a straight segment. This also avoids building a
            // CircularArc3d through three points in a line.
            if (ls.IsOn(ptMid))
            {
                return 0;
            }

            return GetBulge(new CircularArc3d(ptStart, ptMid, ptEnd));
        }


        /// <summary>
        /// Gets the bulge of in an arc between the start- and endpoint
        /// and the circle centers orientation
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="ptCen"></param>
        /// <param name="isClockwise"></param>
        /// <returns></returns>
        public static double GetBulge(Point3d ptStart, Point3d ptEnd, Point3d ptCen, bool isClockwise)
        {
            double ang, ang2;
            // Both angles are taken in the world XY plane, so the points are assumed to lie in or
            // parallel to it.
            ang = ptCen.GetVectorTo(ptStart).AngleOnPlane(Angle.WCS);
            ang2 = ptCen.GetVectorTo(ptEnd).AngleOnPlane(Angle.WCS);

            // A clockwise arc uses the clockwise sweep from start to end, with a negative bulge.
            if (isClockwise)
            {
                if (ang < ang2)
                    ang += Math.PI * 2;
                return -Math.Tan((ang - ang2) / 4);
            }

            // Forces a counter-clockwise sweep from start to end. For example, 270° to 90° becomes
            // -90° to 90°, a 180° sweep.
            if (ang > ang2)
                ang -= Math.PI * 2;
            // Bulge = tan(sweep/4). A half circle gives tan(45°)=1 and a quarter arc gives about
            // 0.414.
            double tan = Math.Tan((ang2 - ang) / 4);
            return tan * (isClockwise ? -1 : 1);
        }


        /// <summary>
        /// Gets the bulge of in an arc between the start- und endpoint
        /// and an od curve as reference
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="oCurve"></param>
        /// <returns></returns>
        public static double GetBulge(Point3d ptStart, Point3d ptEnd, Curve oCurve)
        {
            // Winkelberechnung nach Zwischenpunkt
            Point3d ptMid = Points.Mid(ptStart, ptEnd);

            // The closest point on the curve to the chord's midpoint stands in for the arc's
            // middle point.
            Point3d ptCir;

            // Passing false means the curve is not extended, so the result always lies on the
            // curve itself.
            ptCir = oCurve.GetClosestPointTo(ptMid, false);

            // A curve running through the chord midpoint counts as straight, giving 0.
            if (!ptCir.IsEqualTo(ptMid))
            {
                return GetBulge(new CircularArc3d(ptStart, ptCir, ptEnd));
            }

            return 0;
        }


        /// <summary>
        /// Gets the bulge of in an arc between the start- and endpoint
        /// using an arc as reference
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="oArc"></param>
        /// <returns></returns>
        public static double GetBulge(Point3d ptStart, Point3d ptEnd, CircularArc3d oArc)
        {         
            Plane plArc = oArc.GetPlane();
            Point3d ptCen = oArc.Center;

            double ang, ang2;
            // Angles are measured in the arc's own plane, so arcs lying outside the world XY plane
            // also work.
            ang  = ptCen.GetVectorTo(ptStart).AngleOnPlane(plArc);
            ang2 = ptCen.GetVectorTo(ptEnd  ).AngleOnPlane(plArc);

            if (ang > ang2)
                ang -= Math.PI * 2;

            double tan = Math.Tan((ang2 - ang) / 4);

            // A normal pointing down (Z < 0) means the arc runs clockwise when viewed from +Z, so
            // the sign of the bulge is flipped.
            bool isClockwise = oArc.Normal.Z < 0;
            return tan * (isClockwise ? -1 : 1);
        }


        /// <summary>
        /// Gets the Bulge
        /// </summary>
        /// <param name="oArc"></param>
        /// <returns></returns>
        public static double GetBulge(CircularArc3d oArc)
        {
            // get start- and endangle
            double ang = oArc.StartAngle;
            double ang2 = oArc.EndAngle;

            // after 360 deg - AND if interval needs to be ccw
            if (ang > ang2)
                ang -= Math.PI * 2;

            double tan = Math.Tan((ang2 - ang) / 4);

            bool isClockwise = oArc.Normal.Z < 0;
            return tan * (isClockwise ? -1 : 1);
        }


        /// <summary>
        /// Gets the Bulge
        /// </summary>
        /// <param name="oArc"></param>
        /// <returns></returns>
        public static double GetBulge(Arc oArc)
        {
            // get start- and endangle
            double ang = oArc.StartAngle;
            // An Arc entity's angles are taken in its own system. As in the CircularArc3d
            // overload, a normal pointing down flips the sign of the bulge.
            double ang2 = oArc.EndAngle;

            // after 360 deg - AND if interval needs to be ccw
            if (ang > ang2)
                ang -= Math.PI * 2;

            double tan = Math.Tan((ang2 - ang) / 4);

            bool isClockwise = oArc.Normal.Z < 0;
            return tan * (isClockwise ? -1 : 1);
        }
    }
}
