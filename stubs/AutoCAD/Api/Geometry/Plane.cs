// Stand-in for the AutoCAD .NET API (AcDbMgd, Geometry): plane, coordinate system, scale.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public class Plane : Entity3d
    {
        Point3d origin = Point3d.Origin;
        Vector3d normal = Vector3d.ZAxis, u = Vector3d.XAxis, v = Vector3d.YAxis;

        public Plane() { }
        public Plane(Point3d origin, Vector3d normal) { Set(origin, normal); }
        public Plane(Point3d origin, Vector3d uAxis, Vector3d vAxis) { Set(origin, uAxis, vAxis); }
        public Plane(Point3d p1, Point3d p2, Point3d p3) { Set(p1, p2 - p1, p3 - p1); }

        public void Set(Point3d origin, Vector3d normal)
        {
            this.origin = origin;
            this.normal = normal.GetNormal();
            u = ArbitraryXAxis(this.normal);
            v = this.normal.CrossProduct(u);
        }
        public void Set(Point3d origin, Vector3d uAxis, Vector3d vAxis)
        {
            this.origin = origin;
            normal = uAxis.CrossProduct(vAxis).GetNormal();
            u = uAxis.GetNormal();
            v = normal.CrossProduct(u);
        }
        // AutoCAD's arbitrary axis algorithm (OCS of an entity with this normal).
        internal static Vector3d ArbitraryXAxis(Vector3d n) =>
            (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? Vector3d.YAxis.CrossProduct(n) : Vector3d.ZAxis.CrossProduct(n)).GetNormal();

        public Vector3d Normal => normal;
        public void GetCoordinateSystem(out Point3d origin, out Vector3d uAxis, out Vector3d vAxis) { origin = this.origin; uAxis = u; vAxis = v; }
        public CoordinateSystem3d GetCoordinateSystem() => new CoordinateSystem3d(origin, u, v);
        double SignedDistanceTo(Point3d p) => (p - origin).DotProduct(normal);
        public double DistanceTo(Point3d p) => Math.Abs(SignedDistanceTo(p));
        public Point3d ClosestPointTo(Point3d p) => p - normal * SignedDistanceTo(p);
        public bool IsOn(Point3d p) => DistanceTo(p) <= Tolerance.Global.EqualPoint;
        public bool IsOn(Point3d p, Tolerance t) => DistanceTo(p) <= t.EqualPoint;
        internal Point3d PointOnPlaneAt(Point2d p) => origin + u * p.X + v * p.Y;
        public Point3d[] IntersectWith(LinearEntity3d line)
        {
            double den = line.RawDirection.DotProduct(normal);
            if (Math.Abs(den) <= Tolerance.Global.EqualVector * line.RawDirection.Length) return new Point3d[0];
            double t = (origin - line.PointOnLine).DotProduct(normal) / den;
            return line.IsOnParam(t) ? new[] { line.EvaluatePoint(t) } : new Point3d[0];
        }
        public override void TransformBy(Matrix3d m) => Set(origin.TransformBy(m), u.TransformBy(m), v.TransformBy(m));
    }

    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis) { Origin = origin; Xaxis = xAxis; Yaxis = yAxis; }
        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public static CoordinateSystem3d Identity => new CoordinateSystem3d(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
    }

    public struct Scale3d
    {
        public Scale3d(double f) : this(f, f, f) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Scale3d(double[] xyz) : this(xyz[0], xyz[1], xyz[2]) { }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int i] => i == 0 ? X : i == 1 ? Y : Z;
        public bool IsEqualTo(Scale3d s) => Math.Abs(X - s.X) <= Tolerance.Global.EqualPoint && Math.Abs(Y - s.Y) <= Tolerance.Global.EqualPoint && Math.Abs(Z - s.Z) <= Tolerance.Global.EqualPoint;
        public Matrix3d GetMatrix() => new Matrix3d(new double[] { X, 0, 0, 0, 0, Y, 0, 0, 0, 0, Z, 0, 0, 0, 0, 1 });
        public double[] ToArray() => new[] { X, Y, Z };
        public static Scale3d operator *(Scale3d s, double f) => new Scale3d(s.X * f, s.Y * f, s.Z * f);
        public static Scale3d operator *(double f, Scale3d s) => s * f;
        public static bool operator ==(Scale3d a, Scale3d b) => a.IsEqualTo(b);
        public static bool operator !=(Scale3d a, Scale3d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Scale3d s && this == s;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        public override string ToString() => Point3d.Format(null, X, Y, Z);
    }
}
