// Stand-in for the AutoCAD .NET API (AcDbMgd, Geometry): 3D point.
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(double[] xyz) : this(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0) { }
        public Point3d(Plane plane, Point2d p) { this = plane.PointOnPlaneAt(p); }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public static Point3d Origin => new Point3d(0, 0, 0);
        public double DistanceTo(Point3d p) => (p - this).Length;
        public Vector3d GetVectorTo(Point3d p) => p - this;
        public Vector3d GetAsVector() => new Vector3d(X, Y, Z);
        public Point3d Add(Vector3d v) => this + v;
        public Point3d Subtract(Vector3d v) => this - v;
        public Point3d TransformBy(Matrix3d m) => m * this;
        public Point3d RotateBy(double angle, Vector3d axis, Point3d center) => Matrix3d.Rotation(angle, axis, center) * this;
        public Point2d Convert2d(Plane plane)
        {
            plane.GetCoordinateSystem(out Point3d o, out Vector3d u, out Vector3d w);
            var d = this - o;
            return new Point2d(d.DotProduct(u), d.DotProduct(w));
        }
        public bool IsEqualTo(Point3d p) => IsEqualTo(p, Tolerance.Global);
        public bool IsEqualTo(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        public double[] ToArray() => new[] { X, Y, Z };
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator *(Point3d p, double d) => new Point3d(p.X * d, p.Y * d, p.Z * d);
        public static Point3d operator *(double d, Point3d p) => new Point3d(p.X * d, p.Y * d, p.Z * d);
        public static Point3d operator /(Point3d p, double d) => new Point3d(p.X / d, p.Y / d, p.Z / d);
        public static Point3d operator *(Matrix3d m, Point3d p) => m.Apply(p);
        public static bool operator ==(Point3d a, Point3d b) => a.IsEqualTo(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Point3d p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => Format(null, X, Y, Z);
        public string ToString(IFormatProvider p) => Format(p, X, Y, Z);
        public string ToString(string format, IFormatProvider p) => "(" + X.ToString(format, p) + "," + Y.ToString(format, p) + "," + Z.ToString(format, p) + ")";
        internal static string Format(IFormatProvider p, params double[] v)
        {
            p = p ?? CultureInfo.InvariantCulture;
            return "(" + string.Join(",", Array.ConvertAll(v, d => d.ToString(p))) + ")";
        }
    }
}
