// Stand-in for the AutoCAD .NET API (AcDbMgd, Geometry): 4x4 transformation matrix with real transforms and inverse.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Matrix3d
    {
        readonly double[] m; // row-major 4x4, null = all zero (like AutoCAD's default-constructed struct)

        public Matrix3d(double[] data) { m = (double[])data.Clone(); }
        double E(int r, int c) => m == null ? 0 : m[r * 4 + c];
        public double this[int row, int column] => E(row, column);
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        public double[] ToArray() { var a = new double[16]; for (int i = 0; i < 16; i++) a[i] = E(i / 4, i % 4); return a; }

        internal Point3d Apply(Point3d p)
        {
            double x = E(0, 0) * p.X + E(0, 1) * p.Y + E(0, 2) * p.Z + E(0, 3);
            double y = E(1, 0) * p.X + E(1, 1) * p.Y + E(1, 2) * p.Z + E(1, 3);
            double z = E(2, 0) * p.X + E(2, 1) * p.Y + E(2, 2) * p.Z + E(2, 3);
            double w = E(3, 0) * p.X + E(3, 1) * p.Y + E(3, 2) * p.Z + E(3, 3);
            return w == 1 || w == 0 ? new Point3d(x, y, z) : new Point3d(x / w, y / w, z / w);
        }
        public static Vector3d operator *(Matrix3d a, Vector3d v) => new Vector3d(
            a.E(0, 0) * v.X + a.E(0, 1) * v.Y + a.E(0, 2) * v.Z,
            a.E(1, 0) * v.X + a.E(1, 1) * v.Y + a.E(1, 2) * v.Z,
            a.E(2, 0) * v.X + a.E(2, 1) * v.Y + a.E(2, 2) * v.Z);
        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += a.E(i, k) * b.E(k, j);
            return new Matrix3d(r);
        }
        public static bool operator ==(Matrix3d a, Matrix3d b) => a.IsEqualTo(b);
        public static bool operator !=(Matrix3d a, Matrix3d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Matrix3d x && this == x;
        public override int GetHashCode() => Translation.GetHashCode();
        public bool IsEqualTo(Matrix3d b) { for (int i = 0; i < 16; i++) if (Math.Abs(E(i / 4, i % 4) - b.E(i / 4, i % 4)) > Tolerance.Global.EqualPoint) return false; return true; }

        public Matrix3d Inverse()
        {
            var a = ToArray(); var inv = Identity.ToArray();
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                if (Math.Abs(a[p * 4 + c]) < 1e-300) throw new InvalidOperationException("Matrix3d is singular");
                for (int k = 0; k < 4; k++) { Swap(a, c * 4 + k, p * 4 + k); Swap(inv, c * 4 + k, p * 4 + k); }
                double d = a[c * 4 + c];
                for (int k = 0; k < 4; k++) { a[c * 4 + k] /= d; inv[c * 4 + k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r * 4 + c];
                    if (f == 0) continue;
                    for (int k = 0; k < 4; k++) { a[r * 4 + k] -= f * a[c * 4 + k]; inv[r * 4 + k] -= f * inv[c * 4 + k]; }
                }
            }
            return new Matrix3d(inv);
        }
        static void Swap(double[] a, int i, int j) { double t = a[i]; a[i] = a[j]; a[j] = t; }

        public double Determinant
        {
            get
            {
                var a = ToArray(); double det = 1;
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                    if (a[p * 4 + c] == 0) return 0;
                    if (p != c) { det = -det; for (int k = 0; k < 4; k++) Swap(a, c * 4 + k, p * 4 + k); }
                    det *= a[c * 4 + c];
                    for (int r = c + 1; r < 4; r++) { double f = a[r * 4 + c] / a[c * 4 + c]; for (int k = c; k < 4; k++) a[r * 4 + k] -= f * a[c * 4 + k]; }
                }
                return det;
            }
        }
        public Vector3d Translation => new Vector3d(E(0, 3), E(1, 3), E(2, 3));
        public CoordinateSystem3d CoordinateSystem3d => new CoordinateSystem3d(new Point3d(E(0, 3), E(1, 3), E(2, 3)),
            new Vector3d(E(0, 0), E(1, 0), E(2, 0)), new Vector3d(E(0, 1), E(1, 1), E(2, 1)));
        public double GetScale()
        {
            double s = 0;
            for (int c = 0; c < 3; c++) s = Math.Max(s, new Vector3d(E(0, c), E(1, c), E(2, c)).Length);
            return s;
        }
        static Matrix3d FromAxes(Point3d o, Vector3d x, Vector3d y, Vector3d z) =>
            new Matrix3d(new double[] { x.X, y.X, z.X, o.X, x.Y, y.Y, z.Y, o.Y, x.Z, y.Z, z.Z, o.Z, 0, 0, 0, 1 });
        public static Matrix3d Displacement(Vector3d v) => FromAxes(new Point3d(v.X, v.Y, v.Z), Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis);
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            var k = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Matrix3d(new double[] {
                t * k.X * k.X + c, t * k.X * k.Y - s * k.Z, t * k.X * k.Z + s * k.Y, 0,
                t * k.X * k.Y + s * k.Z, t * k.Y * k.Y + c, t * k.Y * k.Z - s * k.X, 0,
                t * k.X * k.Z - s * k.Y, t * k.Y * k.Z + s * k.X, t * k.Z * k.Z + c, 0,
                0, 0, 0, 1 });
            return Displacement(center.GetAsVector()) * r * Displacement(-center.GetAsVector());
        }
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromXAxis, Vector3d fromYAxis, Vector3d fromZAxis,
            Point3d toOrigin, Vector3d toXAxis, Vector3d toYAxis, Vector3d toZAxis) =>
            FromAxes(toOrigin, toXAxis, toYAxis, toZAxis) * FromAxes(fromOrigin, fromXAxis, fromYAxis, fromZAxis).Inverse();
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(Point3d.Origin, normal));
        public static Matrix3d PlaneToWorld(Plane plane)
        {
            plane.GetCoordinateSystem(out Point3d o, out Vector3d u, out Vector3d v);
            return FromAxes(o, u, v, plane.Normal);
        }
        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();
        public static Matrix3d WorldToPlane(Plane plane) => PlaneToWorld(plane).Inverse();
        public override string ToString()
        {
            var rows = new string[4];
            for (int r = 0; r < 4; r++) rows[r] = Point3d.Format(null, E(r, 0), E(r, 1), E(r, 2), E(r, 3));
            return "(" + string.Join(",", rows) + ")";
        }
    }

}
