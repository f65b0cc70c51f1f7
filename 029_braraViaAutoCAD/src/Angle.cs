using Autodesk.AutoCAD.Geometry;
using AcMath = Autodesk.AutoCAD.Geometry;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Winkelumrechnung /Mathematik zwischen Radian und Grad
    /// </summary>
    /// <remarks></remarks>
    public static class Angle
    {
        #region  A N G L E  -  R A D I A N



        /// <summary>
        /// Winkel zwischen drei Punkten 
        /// </summary>
        /// <param name="p1">Punkt Start</param>
        /// <param name="p2">Punkt Mid</param>
        /// <param name="p3">Punkt End</param>
        /// <returns>Winkel in Rad</returns>
        /// <remarks></remarks>
        public static double Delta(Point3d p1, Point3d p2, Point3d p3)
        {
            // Turning angle at p2, from direction p1->p2 to direction p2->p3; positive means a
            // left turn.
            return Angle.Delta(Angle.Get(p1, p2), Angle.Get(p2, p3));
        }



        /// <summary>
        /// Winkeldifferenz zwischen zwei Winkeln in Radian
        /// </summary>
        /// <param name="ang1"> Startwinkel</param>
        /// <param name="ang2">Endwinkel</param>
        /// <returns>Winkel im Bereich -π bis π</returns>
        /// <remarks></remarks>
        public static double Delta( double ang1, double ang2 )
        {

            // Moves one angle up a full turn when they differ by more than π, so the difference is
            // the short way round: Delta(350°, 10°) gives +20°, not -340°.
            if (ang1 > (ang2 + Angle.Ang180))
                ang2 = ang2 + Angle.Ang360;
            else if (ang2 > (ang1 + Angle.Ang180))
                ang1 = ang1 + Angle.Ang360;
            return ang2 - ang1;

        }

        /// <summary>
        /// Winkel von Punkt1 zu Punkt2
        /// </summary>
        /// <param name="p1">Punkt 1</param>
        /// <param name="p2">Punkt 2</param>
        /// <returns>Winkel in Rad</returns>
        /// <remarks></remarks>
        public static double Get(Point3d p1, Point3d p2)
        {

            // Measured in the WCS XY plane; Z components do not count.
            return p1.GetVectorTo(p2).AngleOnPlane(Angle._Plane);

        }



        /// <summary>
        /// Winkel von Grad nach Radiant
        /// </summary>
        /// <param name="nAngleDec">Winkelangabe als Dez</param>
        /// <returns>Radiant</returns>
        /// <remarks></remarks>
        public static double Grd2Rad(double nAngleDec)
        {
            // Degrees times π/180, e.g. 90 gives 1.5708.
            return Angle.Ang001 * nAngleDec;
        }

        public const double Ang000 = 0.0;
        /// <summary>
        /// 1 Grad in Rad
        /// </summary>
        public const double Ang001 = 1.7453292519943295E-02;
        public const double Ang030 = 0.52359877559829882;
        public const double Ang045 = 0.78539816339744828;
        public const double Ang060 = 1.0471975511965976;
        public const double Ang090 = 1.5707963267948966;
        public const double Ang135 = 2.3561944901923448;
        public const double Ang150 = 2.6179938779914944;
        public const double Ang180 = 3.1415926535897931;
        public const double Ang210 = 3.6651914291880923;
        public const double Ang225 = 3.9269908169872414;
        public const double Ang270 = 4.71238898038469;
        public const double Ang315 = 5.4977871437821382;
        public const double Ang330 = 5.7595865315812873;
        public const double Ang360 = 6.2831853071795862;

        #endregion  A N G L E  -  R A D I A N


        #region p R I V A T E   M E M B E R S

        /// <summary>
        /// Shared 1e-7 tolerance for both points and vectors.
        /// </summary>
        private static Autodesk.AutoCAD.Geometry.Tolerance _ArcTol = new Autodesk.AutoCAD.Geometry.Tolerance(1E-07, 1E-07);
        private static Plane _Plane = new Plane(new Point3d(0.0, 0.0, 0.0), new Vector3d(0.0, 0.0, 1.0));

        #endregion p R I V A T E   M E M B E R S


        #region p U B L I C   M E M B E R S

        /// <summary>
        /// Toleranz-Objekt
        /// </summary>
        /// <value>Tolerance-Objekt</value>
        /// <remarks></remarks>
        public static Autodesk.AutoCAD.Geometry.Tolerance ArcTol
        {
            get { return _ArcTol; }
        }

        /// <summary>
        /// Welt-Koordinaten Plane
        /// </summary>
        /// <value>Plane</value>
        /// <remarks></remarks>
        public static Plane WCS
        {
            get { return _Plane; }
        }

        #endregion
    }
}
