// Stand-in for the Civil 3D managed API (AeccDbMgd): the triangle geometry behind the surfaces (XY plane, Z the elevation):
// point in triangle, plane elevation, Delaunay triangulation, polygon clipping, overlay of two surfaces, cut and fill.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.Civil.DatabaseServices
{
    internal static class Tin
    {
        // Twice the signed area of abc in XY (positive: counter-clockwise).
        static double Cross(Point3d a, Point3d b, double x, double y) => (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X);
        internal static double Area(IList<Point3d> t) => Cross(t[0], t[1], t[2].X, t[2].Y) / 2;

        internal static bool Inside(Point3d[] t, double x, double y)
        {
            double s = Math.Sign(Area(t)), e = -1e-9 * Math.Abs(Area(t));
            return s != 0 && s * Cross(t[0], t[1], x, y) >= e && s * Cross(t[1], t[2], x, y) >= e && s * Cross(t[2], t[0], x, y) >= e;
        }

        // Elevation of the triangle's plane at (x, y).
        internal static double PlaneZ(Point3d[] t, double x, double y)
        {
            double a = Area(t), w1 = Cross(t[1], t[2], x, y) / 2 / a, w2 = Cross(t[2], t[0], x, y) / 2 / a;
            return w1 * t[0].Z + w2 * t[1].Z + (1 - w1 - w2) * t[2].Z;
        }

        // The part of the polygon where f >= 0, f being linear (Z is interpolated along the cut edges).
        static List<Point3d> Clip(List<Point3d> poly, Func<Point3d, double> f)
        {
            var r = new List<Point3d>();
            for (int i = 0; i < poly.Count; i++)
            {
                Point3d a = poly[i], b = poly[(i + 1) % poly.Count];
                double fa = f(a), fb = f(b);
                if (fa >= 0) r.Add(a);
                if (fa < 0 && fb > 0 || fa > 0 && fb < 0) r.Add(a + (b - a) * (fa / (fa - fb)));
            }
            return r;
        }

        // The part of the polygon inside the triangle.
        internal static List<Point3d> Clip(List<Point3d> poly, Point3d[] t)
        {
            if (Area(t) < 0) t = new[] { t[0], t[2], t[1] };
            for (int k = 0; k < 3 && poly.Count > 2; k++)
            {
                Point3d a = t[k], b = t[(k + 1) % 3];
                poly = Clip(poly, p => Cross(a, b, p.X, p.Y));
            }
            return poly;
        }

        // Integral of Z over the polygon (fan of triangles).
        static double Integral(List<Point3d> p)
        {
            double v = 0;
            for (int i = 1; i + 1 < p.Count; i++) v += Math.Abs(Area(new[] { p[0], p[i], p[i + 1] })) * (p[0].Z + p[i].Z + p[i + 1].Z) / 3;
            return v;
        }

        // Fill: the volume above the datum; cut: the volume below it.
        internal static SurfaceVolumeInfo Volumes(IEnumerable<List<Point3d>> pieces, double datum)
        {
            double cut = 0, fill = 0;
            foreach (var piece in pieces.Where(p => p.Count > 2))
            {
                var p = piece.ConvertAll(q => new Point3d(q.X, q.Y, q.Z - datum));
                fill += Integral(Clip(p, q => q.Z));
                cut -= Integral(Clip(p, q => -q.Z));
            }
            return new SurfaceVolumeInfo(cut, fill);
        }

        // A simple polygon cut into triangles (ear clipping).
        internal static List<Point3d[]> Ears(List<Point3d> ring)
        {
            var p = new List<Point3d>(ring);
            double s = 0;
            for (int i = 0; i < p.Count; i++) s += p[i].X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * p[i].Y;
            if (s < 0) p.Reverse();
            var r = new List<Point3d[]>();
            while (p.Count > 3)
            {
                int n = p.Count, ear = -1;
                for (int i = 0; i < n && ear < 0; i++)
                {
                    Point3d a = p[(i + n - 1) % n], b = p[i], c = p[(i + 1) % n];
                    double cr = Cross(a, b, c.X, c.Y);
                    if (cr == 0) { p.RemoveAt(i); ear = n; }
                    else if (cr > 0 && !p.Any(q => q != a && q != b && q != c && Inside(new[] { a, b, c }, q.X, q.Y))) { r.Add(new[] { a, b, c }); p.RemoveAt(i); ear = i; }
                }
                if (ear < 0) break;
            }
            if (p.Count == 3) r.Add(p.ToArray());
            return r;
        }

        // Delaunay triangulation (Bowyer-Watson): three vertex indices per triangle, counter-clockwise.
        internal static List<int> Delaunay(List<Point3d> p)
        {
            int n = p.Count;
            var res = new List<int>();
            if (n < 3) return res;
            double x0 = p.Min(q => q.X), x1 = p.Max(q => q.X), y0 = p.Min(q => q.Y), y1 = p.Max(q => q.Y);
            double d = Math.Max(Math.Max(x1 - x0, y1 - y0), 1), mx = (x0 + x1) / 2, my = (y0 + y1) / 2, eps = 1e-12 * d * d * d * d;
            var v = new List<Point3d>(p) { new Point3d(mx - 20 * d, my - d, 0), new Point3d(mx + 20 * d, my - d, 0), new Point3d(mx, my + 20 * d, 0) };
            var tris = new List<int[]> { new[] { n, n + 1, n + 2 } };
            for (int i = 0; i < n; i++)
            {
                var bad = tris.Where(t => InCircle(v[t[0]], v[t[1]], v[t[2]], v[i]) > eps).ToList();
                var edges = bad.SelectMany(t => new[] { (t[0], t[1]), (t[1], t[2]), (t[2], t[0]) }).ToList();
                tris.RemoveAll(bad.Contains);
                foreach (var (a, b) in edges)
                    if (!edges.Contains((b, a))) tris.Add(new[] { a, b, i });
            }
            foreach (var t in tris) if (t.All(k => k < n) && Area(new[] { v[t[0]], v[t[1]], v[t[2]] }) > 0) res.AddRange(t);
            return res;
        }
        static double InCircle(Point3d a, Point3d b, Point3d c, Point3d d)
        {
            double ax = a.X - d.X, ay = a.Y - d.Y, bx = b.X - d.X, by = b.Y - d.Y, cx = c.X - d.X, cy = c.Y - d.Y;
            return (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay);
        }

        // The overlay of two surfaces where both exist, its elevations comparison minus base.
        internal static void Overlay(Surface b, Surface c, List<Point3d> pts, List<int> tri)
        {
            foreach (var tb in b.Triangles)
                foreach (var tc in c.Triangles)
                {
                    var poly = Clip(tb.ToList(), tc).ConvertAll(q => new Point3d(q.X, q.Y, PlaneZ(tc, q.X, q.Y) - q.Z));
                    for (int i = 1; i + 1 < poly.Count; i++)
                    {
                        var t = new[] { poly[0], poly[i], poly[i + 1] };
                        if (Math.Abs(Area(t)) < 1e-12) continue;
                        tri.AddRange(new[] { pts.Count, pts.Count + 1, pts.Count + 2 });
                        pts.AddRange(t);
                    }
                }
        }
    }
}
