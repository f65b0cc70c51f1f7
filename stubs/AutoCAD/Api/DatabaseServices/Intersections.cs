// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Intersections of line and arc pieces (worked out in the XY plane, heights taken from the first entity).
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static class Intersections
    {
        internal static List<Seg> SegsOf(Entity e, bool extend)
        {
            var r = new List<Seg>();
            // Extending a line only stretches it a million times its length each way, and
            // extending an arc uses its full circle; AutoCAD treats an extended line as unbounded.
            if (extend && e is Line l) { var d = (l.EndPoint - l.StartPoint) * 1e6; r.Add(new Seg(l.StartPoint - d, l.EndPoint + d, 0, l.Normal, 0, 1)); }
            else if (extend && e is Arc a) r.AddRange(new Circle(a.Center, a.Normal, a.Radius).Segs());
            else if (e is Curve c) r.AddRange(c.Segs());
            else if (e is Region g) r.AddRange(g.Loop.Segs());
            else if (e is BlockReference || e is Face)
            {
                var parts = new DBObjectCollection();
                e.Explode(parts);
                foreach (Entity p in parts) r.AddRange(SegsOf(p, false));
            }
            return r;
        }

        public static void Of(Entity a, Entity b, Intersect mode, Point3dCollection pts)
        {
            var sa = SegsOf(a, mode == Intersect.ExtendThis || mode == Intersect.ExtendBoth);
            var sb = SegsOf(b, mode == Intersect.ExtendArgument || mode == Intersect.ExtendBoth);
            foreach (var x in sa)
                foreach (var y in sb)
                    foreach (var p in Cut(x, y, false))
                    {
                        bool dup = false;
                        foreach (Point3d q in pts) if (q.DistanceTo(p) < 1e-9) dup = true;
                        if (!dup) pts.Add(p);
                    }
        }

        // The meeting point of the (extended) pieces nearest to 'near'.
        public static Point3d? Meet(Seg a, Seg b, bool extend, Point3d near)
        {
            Point3d? r = null;
            foreach (var p in Cut(a, b, extend)) if (r == null || p.DistanceTo(near) < r.Value.DistanceTo(near)) r = p;
            return r;
        }

        static bool On(Seg s, Point3d p, bool extend, out double t)
        {
            if (!s.IsArc)
            {
                var d = s.B - s.A; double l = d.X * d.X + d.Y * d.Y;
                t = l == 0 ? 0 : ((p.X - s.A.X) * d.X + (p.Y - s.A.Y) * d.Y) / l;
                return extend || t >= -1e-9 && t <= 1 + 1e-9;
            }
            t = s.Closest(p, false);
            return extend || s.At(t).DistanceTo(p) < 1e-6;
        }

        static IEnumerable<Point3d> Cut(Seg a, Seg b, bool extend)
        {
            var c = new List<Point2d>();
            if (!a.IsArc && !b.IsArc)
            {
                double rx = a.B.X - a.A.X, ry = a.B.Y - a.A.Y, sx = b.B.X - b.A.X, sy = b.B.Y - b.A.Y, den = rx * sy - ry * sx;
                if (Math.Abs(den) > 1e-15 * Math.Max(1, rx * rx + ry * ry + sx * sx + sy * sy))
                {
                    double t = ((b.A.X - a.A.X) * sy - (b.A.Y - a.A.Y) * sx) / den;
                    c.Add(new Point2d(a.A.X + t * rx, a.A.Y + t * ry));
                }
            }
            else if (a.IsArc && b.IsArc) Circles(a.Center, a.Radius, b.Center, b.Radius, c);
            else
            {
                var l = a.IsArc ? b : a; var k = a.IsArc ? a : b;
                var m = k.Center; double r = k.Radius;
                double dx = l.B.X - l.A.X, dy = l.B.Y - l.A.Y, fx = l.A.X - m.X, fy = l.A.Y - m.Y;
                double qa = dx * dx + dy * dy, qb = 2 * (fx * dx + fy * dy), qc = fx * fx + fy * fy - r * r, disc = qb * qb - 4 * qa * qc;
                if (qa > 0 && disc >= -1e-12 * qa * r * r)
                {
                    disc = Math.Sqrt(Math.Max(0, disc));
                    foreach (var t in disc < 1e-12 ? new[] { -qb / (2 * qa) } : new[] { (-qb - disc) / (2 * qa), (-qb + disc) / (2 * qa) })
                        c.Add(new Point2d(l.A.X + t * dx, l.A.Y + t * dy));
                }
            }
            foreach (var p in c)
            {
                var p3 = new Point3d(p.X, p.Y, 0);
                if (On(a, p3, extend, out double ta) && On(b, p3, extend, out double tb))
                    yield return new Point3d(p.X, p.Y, a.IsArc ? a.A.Z : a.A.Z + (a.B.Z - a.A.Z) * ta);
            }
        }

        static void Circles(Point3d c1, double r1, Point3d c2, double r2, List<Point2d> o)
        {
            double dx = c2.X - c1.X, dy = c2.Y - c1.Y, d = Math.Sqrt(dx * dx + dy * dy);
            if (d < 1e-12 || d > r1 + r2 + 1e-9 || d < Math.Abs(r1 - r2) - 1e-9) return;
            double a = (r1 * r1 - r2 * r2 + d * d) / (2 * d), h = Math.Sqrt(Math.Max(0, r1 * r1 - a * a));
            double mx = c1.X + a * dx / d, my = c1.Y + a * dy / d;
            o.Add(new Point2d(mx + h * dy / d, my - h * dx / d));
            if (h > 1e-12) o.Add(new Point2d(mx - h * dy / d, my + h * dx / d));
        }
    }
}
