using Teigha.Geometry;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Angle environment in AutoCAD
    /// </summary>
    public static class Angle
    {
        /// <summary>
        /// Both the point and vector tolerance are 1e-7. This is exposed for callers that compare
        /// arc geometry.
        /// </summary>
        private static Tolerance _ArcTol = new Tolerance(1e-7, 1e-7);
        /// <summary>
        /// XY plane of the world system with normal +Z, so the angles below are measured
        /// counter-clockwise from +X.
        /// </summary>
        private static Plane _Plane = new Plane(new Point3d(0, 0, 0), new Vector3d(0, 0, 1));
        public static Tolerance ArcTol { get { return _ArcTol; } }

        public const double Ang000 = 0;
        /// <summary>
        /// One degree in radians (pi/180); Grd2Rad multiplies by it.
        /// </summary>
        public const double Ang001 = 0.017453292519943295;
        public const double Ang030 = 0.5235987755982988;
        public const double Ang045 = 0.7853981633974483;
        public const double Ang060 = 1.0471975511965976;
        public const double Ang090 = 1.5707963267948966;
        public const double Ang135 = 2.356194490192345;
        public const double Ang150 = 2.6179938779914944;
        public const double Ang180 = 3.141592653589793;
        public const double Ang210 = 3.6651914291880923;
        public const double Ang225 = 3.9269908169872414;
        public const double Ang270 = 4.71238898038469;
        public const double Ang315 = 5.497787143782138;
        public const double Ang330 = 5.759586531581287;
        public const double Ang360 = 6.283185307179586;


        /// <summary>
        /// returns the difference between <br></br>
        /// p(1) - p(2) and p(2) - p(3)
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <returns></returns>
        public static double Delta(Point3d p1, Point3d p2, Point3d p3)
        {
            // This is the turn from direction p1→p2 to direction p2→p3.
            return Delta(Get(p1, p2), Get(p2, p3));
        }


        /// <summary>
        /// Returns the difference between two angles
        /// </summary>
        /// <param name="ang1"></param>
        /// <param name="ang2"></param>
        /// <returns></returns>
        public static double Delta(double ang1, double ang2)
        {
            // Shifting by 2π keeps the result within ±π. For example, ang1=350° and ang2=10° give
            // ang2=370°, so the result is +20° instead of -340°.
            if (ang1 > ang2 + Angle.Ang180) { ang2 += Angle.Ang360; }
            else if (ang2 > ang1 + Angle.Ang180) { ang1 += Angle.Ang360; }
            return (ang2 - ang1);
        }


        /// <summary>
        /// Get the angle between the two coordinates
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double Get(Point3d p1, Point3d p2)
        {
            // The angle lies in the range [0, 2π), measured in the world XY plane. The Z component
            // of the vector is ignored.
            return p1.GetVectorTo(p2).AngleOnPlane(_Plane);
        }


        /// <summary>
        /// Converts degrees to radians
        /// </summary>
        /// <param name="nAngleDec"></param>
        /// <returns></returns>
        public static double Grd2Rad(double nAngleDec)
        {
            return Ang001 * nAngleDec;
        }

        public static Plane WCS { get { return _Plane; } }

    }
}
