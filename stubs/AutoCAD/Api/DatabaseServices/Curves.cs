// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Curves with real geometry: every curve is a chain of line and arc pieces (Seg), on which parameters,
// distances, closest points, areas, offsets and intersections are worked out.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    // One piece of a curve: a line (Bulge 0) or an arc from A to B (bulge = tan(sweep/4), counter-clockwise about N
    // when positive), carrying the curve parameters P0..P1.
    internal struct Seg
    {
        public Point3d A, B; public double Bulge, P0, P1; public Vector3d N;
        public Seg(Point3d a, Point3d b, double bulge, Vector3d n, double p0, double p1) { A = a; B = b; Bulge = bulge; N = n; P0 = p0; P1 = p1; }
        public bool IsArc => Math.Abs(Bulge) > 1e-12 && A.DistanceTo(B) > 1e-12;
        public double Theta => 4 * Math.Atan(Bulge);
        public Point3d Center
        {
            get { var d = B - A; return A + d * 0.5 + N.CrossProduct(d).GetNormal() * (d.Length / 2 / Math.Tan(Theta / 2)); }
        }
        public double Radius => A.DistanceTo(Center);
        public double Length => IsArc ? Radius * Math.Abs(Theta) : A.DistanceTo(B);
        public Point3d At(double t) => IsArc ? Center + (A - Center).RotateBy(t * Theta, N) : A + (B - A) * t;
        // Fraction t of the closest point; for lines, extend allows t outside 0..1.
        public double Closest(Point3d p, bool extend)
        {
            if (!IsArc)
            {
                var d = B - A; double l = d.LengthSqrd;
                double t = l == 0 ? 0 : (p - A).DotProduct(d) / l;
                return extend ? t : Math.Max(0, Math.Min(1, t));
            }
            var c = Center; var v = p - c; v -= N * v.DotProduct(N);
            if (v.Length < 1e-12) return 0;
            double a = Ang(A - c, v);
            double s = Math.Abs(Theta);
            if (a <= s) return a / s;
            return At(0).DistanceTo(p) <= At(1).DistanceTo(p) ? 0 : 1;
        }
        // Angle from u to v about N in the arc's turning direction, 0..2pi.
        public double Ang(Vector3d u, Vector3d v)
        {
            double a = Math.Atan2(N.DotProduct(u.CrossProduct(v)), u.DotProduct(v));
            if (Theta < 0) a = -a;
            return a < -1e-12 ? a + 2 * Math.PI : Math.Max(a, 0);
        }
        public double Param(double t) => P0 + t * (P1 - P0);
    }

    internal static class Ocs
    {
        public static Vector3d XAxis(Vector3d n) => Plane.ArbitraryXAxis(n.GetNormal());
        public static Vector3d YAxis(Vector3d n) => n.GetNormal().CrossProduct(XAxis(n));
        public static Point3d ToWcs(Point2d p, double elev, Vector3d n) => Point3d.Origin + XAxis(n) * p.X + YAxis(n) * p.Y + n.GetNormal() * elev;
        public static Point3d ToOcs(Point3d p, Vector3d n) { var v = p - Point3d.Origin; return new Point3d(v.DotProduct(XAxis(n)), v.DotProduct(YAxis(n)), v.DotProduct(n.GetNormal())); }
        public static double Angle(Vector3d v, Vector3d n) { double a = Math.Atan2(v.DotProduct(YAxis(n)), v.DotProduct(XAxis(n))); return a < 0 ? a + 2 * Math.PI : a; }
        public static Vector3d Dir(double a, Vector3d n) => XAxis(n) * Math.Cos(a) + YAxis(n) * Math.Sin(a);
        public static bool Mirrors(Matrix3d m) => m.Determinant < 0;
    }

    public abstract class Curve : Entity
    {
        internal abstract List<Seg> Segs();
        internal virtual double Param0 => 0;
        internal virtual double Param1 { get { var s = Segs(); return s.Count == 0 ? 0 : s[s.Count - 1].P1; } }
        public virtual bool Closed { get => false; set => throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotApplicable); }
        public double StartParam => Param0;
        public double EndParam => Param1;
        public virtual Point3d StartPoint { get => GetPointAtParameter(Param0); set => throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotApplicable); }
        public virtual Point3d EndPoint { get => GetPointAtParameter(Param1); set => throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotApplicable); }

        Seg SegAt(double p, out double t)
        {
            var s = Segs();
            if (s.Count == 0 || p < Param0 - 1e-9 || p > Param1 + 1e-9) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
            foreach (var g in s)
                if (p <= g.P1 + 1e-12 || g.Equals(s[s.Count - 1])) { t = g.P1 == g.P0 ? 0 : (p - g.P0) / (g.P1 - g.P0); return g; }
            t = 1; return s[s.Count - 1];
        }
        public Point3d GetPointAtParameter(double p) { var g = SegAt(p, out double t); return g.At(t); }
        public double GetDistanceAtParameter(double p)
        {
            double d = 0;
            foreach (var g in Segs())
            {
                if (p >= g.P1) { d += g.Length; continue; }
                if (p > g.P0) d += g.Length * (p - g.P0) / (g.P1 - g.P0);
                break;
            }
            return d;
        }
        internal double GetParameterAtDistance(double d)
        {
            if (d < -1e-9) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
            foreach (var g in Segs())
            {
                double l = g.Length;
                if (d <= l + 1e-12) return g.Param(l == 0 ? 0 : Math.Min(1, d / l));
                d -= l;
            }
            if (d < 1e-9) return Param1;
            throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
        }
        public Point3d GetPointAtDist(double d) => GetPointAtParameter(GetParameterAtDistance(d));
        public double GetParameterAtPoint(Point3d p)
        {
            var s = Segs(); double best = double.MaxValue, r = 0;
            foreach (var g in s)
            {
                double t = g.Closest(p, false), d = g.At(t).DistanceTo(p);
                if (d < best - 1e-12) { best = d; r = g.Param(t); }
            }
            if (best > Math.Max(1e-6, p.GetAsVector().Length * 1e-12)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.PointNotOnEntity);
            return r;
        }
        public double GetDistAtPoint(Point3d p) => GetDistanceAtParameter(GetParameterAtPoint(p));
        public Point3d GetClosestPointTo(Point3d p, bool extend)
        {
            var s = Segs(); Point3d r = p; double best = double.MaxValue;
            for (int i = 0; i < s.Count; i++)
            {
                var g = s[i];
                // With extend, only the straight first or last piece of an open curve is
                // lengthened, so an arc is never continued round its circle as AutoCAD does when
                // asked to extend an arc.
                double t = g.Closest(p, extend && !Closed && !g.IsArc && (i == 0 || i == s.Count - 1));
                if (extend && !Closed) { if (i > 0 && t < 0) t = 0; if (i < s.Count - 1 && t > 1) t = 1; }
                var q = g.At(t); double d = q.DistanceTo(p);
                if (d < best) { best = d; r = q; }
            }
            return r;
        }
        public virtual double Area
        {
            get
            {
                var s = Segs();
                if (s.Count == 0) return 0;
                var n = s[0].N; var x = Ocs.XAxis(n); var y = Ocs.YAxis(n);
                double a = 0;
                var pts = new List<Point3d>();
                foreach (var g in s)
                {
                    Point3d p = g.A, q = g.B;
                    a += (p - Point3d.Origin).DotProduct(x) * (q - Point3d.Origin).DotProduct(y) - (q - Point3d.Origin).DotProduct(x) * (p - Point3d.Origin).DotProduct(y);
                    if (g.IsArc) { double th = g.Theta, r = g.Radius; a += r * r * (th - Math.Sin(th)) * (g.N.DotProduct(n) < 0 ? -1 : 1); }
                }
                var e = s[s.Count - 1].B; var b = s[0].A;
                a += (e - Point3d.Origin).DotProduct(x) * (b - Point3d.Origin).DotProduct(y) - (b - Point3d.Origin).DotProduct(x) * (e - Point3d.Origin).DotProduct(y);
                return Math.Abs(a / 2);
            }
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                var s = Segs();
                if (s.Count == 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidExtents);
                var e = new Extents3d(s[0].A, s[0].A);
                foreach (var g in s)
                {
                    e.AddPoint(g.B);
                    // Each arc piece adds just its ends and 31 sampled points, so the box can lie
                    // slightly inside an arc's true bulge, while AutoCAD returns the exact
                    // extents.
                    if (g.IsArc) for (int i = 1; i < 32; i++) e.AddPoint(g.At(i / 32.0));
                }
                return e;
            }
        }

        // Offsets to the right of the direction of travel (outwards for counter-clockwise loops and arcs) for positive d.
        public virtual DBObjectCollection GetOffsetCurves(double d)
        {
            var r = new DBObjectCollection();
            var s = Segs();
            if (s.Count == 0) return r;
            var n = s[0].N;
            var o = new List<Seg>();
            foreach (var g in s)
            {
                if (g.IsArc)
                {
                    var c = g.Center; double k = (g.Radius + (g.Theta > 0 ? d : -d)) / g.Radius;
                    if (k <= 1e-9) continue;
                    o.Add(new Seg(c + (g.A - c) * k, c + (g.B - c) * k, g.Bulge, g.N, g.P0, g.P1));
                }
                else
                {
                    var v = (g.B - g.A).CrossProduct(n).GetNormal() * d;
                    o.Add(new Seg(g.A + v, g.B + v, 0, g.N, g.P0, g.P1));
                }
            }
            if (o.Count == 0) return r;
            bool closed = Closed || s[0].A.DistanceTo(s[s.Count - 1].B) < 1e-9 && s.Count > 1;
            for (int i = closed ? 0 : 1; i < o.Count; i++)
            {
                int j = (i + o.Count - 1) % o.Count;
                var a = o[j]; var b = o[i];
                if (a.B.DistanceTo(b.A) < 1e-9) continue;
                var hit = Intersections.Meet(a, b, true, a.B);
                if (hit.HasValue) { a.B = hit.Value; b.A = hit.Value; }
                else { var m = a.B + (b.A - a.B) * 0.5; a.B = m; b.A = m; }
                o[j] = Keep(o[j], a); o[i] = Keep(o[i], b);
            }
            r.Add(Rebuild(o, closed));
            return r;
        }
        static Seg Keep(Seg old, Seg moved)
        {
            if (!old.IsArc) return moved;
            var c = old.Center; double th = old.Ang(moved.A - c, moved.B - c);
            moved.Bulge = Math.Tan(th / 4) * Math.Sign(old.Bulge);
            return moved;
        }
        // A new curve of this kind from offset pieces.
        internal virtual Curve Rebuild(List<Seg> o, bool closed)
        {
            var n = o[0].N;
            var p = new Polyline();
            p.SetPropertiesFrom(this); p.Normal = n; p.Elevation = Ocs.ToOcs(o[0].A, n).Z;
            for (int i = 0; i < o.Count; i++) p.AddVertexAt(i, Ocs.ToOcs(o[i].A, n).To2d(), o[i].IsArc ? o[i].Bulge : 0, 0, 0);
            if (!closed) p.AddVertexAt(o.Count, Ocs.ToOcs(o[o.Count - 1].B, n).To2d(), 0, 0, 0);
            p.Closed = closed;
            return p;
        }

        public override void Explode(DBObjectCollection set)
        {
            foreach (var g in Segs())
            {
                Entity e;
                if (g.IsArc)
                {
                    var c = g.Center; var n = g.Theta > 0 ? g.N : g.N.Negate();
                    e = new Arc(c, n, g.Radius, Ocs.Angle(g.A - c, n), Ocs.Angle(g.B - c, n));
                }
                else e = new Line(g.A, g.B);
                e.SetPropertiesFrom(this);
                set.Add(e);
            }
        }
    }

    internal static class P3
    {
        public static Point2d To2d(this Point3d p) => new Point2d(p.X, p.Y);
    }

    public class Line : Curve
    {
        Point3d a, b;
        public Line() { }
        public Line(Point3d start, Point3d end) { a = start; b = end; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public override Point3d StartPoint { get => a; set { W(); a = value; } }
        public override Point3d EndPoint { get => b; set { W(); b = value; } }
        public Vector3d Delta => b - a;
        public double Length => a.DistanceTo(b);
        public double Angle => Ocs.Angle(b - a, Normal);
        internal override List<Seg> Segs() => new List<Seg> { new Seg(a, b, 0, Normal, 0, a.DistanceTo(b)) };
        public override void TransformBy(Matrix3d m) { W(); a = a.TransformBy(m); b = b.TransformBy(m); Normal = Normal.TransformBy(m).GetNormal(); }
        internal override Curve Rebuild(List<Seg> o, bool closed) { var l = (Line)Clone(); l.a = o[0].A; l.b = o[0].B; return l; }
        public override double Area => 0;
    }

    public class Circle : Curve
    {
        Point3d c; double r; Vector3d n = Vector3d.ZAxis;
        public Circle() { }
        public Circle(Point3d center, Vector3d normal, double radius) { c = center; n = normal.GetNormal(); r = radius; }
        public Point3d Center { get => c; set { W(); c = value; } }
        public double Radius { get => r; set { W(); r = value; } }
        public Vector3d Normal { get => n; set { W(); n = value.GetNormal(); } }
        public override bool Closed => true;
        public override double Area => Math.PI * r * r;
        internal override List<Seg> Segs()
        {
            var x = Ocs.XAxis(n) * r;
            return new List<Seg> { new Seg(c + x, c - x, 1, n, 0, Math.PI), new Seg(c - x, c + x, 1, n, Math.PI, 2 * Math.PI) };
        }
        public override void TransformBy(Matrix3d m)
        {
            W(); var q = (c + Ocs.XAxis(n) * r).TransformBy(m);
            c = c.TransformBy(m); r = c.DistanceTo(q); n = n.TransformBy(m).GetNormal();
        }
        public override Extents3d GeometricExtents
        {
            get
            {
                var e = new Extents3d(c, c);
                foreach (var v in new[] { Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis })
                {
                    double k = r * Math.Sqrt(Math.Max(0, 1 - Math.Pow(v.DotProduct(n), 2)));
                    e.AddPoint(c + v * k); e.AddPoint(c - v * k);
                }
                return e;
            }
        }
        public override DBObjectCollection GetOffsetCurves(double d)
        {
            var o = new DBObjectCollection();
            if (r + d > 0) { var k = (Circle)Clone(); k.r = r + d; o.Add(k); }
            return o;
        }
        public override void Explode(DBObjectCollection set) => throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotApplicable);
    }

    public class Arc : Curve
    {
        Point3d c; double r, a0, a1; Vector3d n = Vector3d.ZAxis;
        public Arc() { }
        public Arc(Point3d center, double radius, double startAngle, double endAngle) : this(center, Vector3d.ZAxis, radius, startAngle, endAngle) { }
        public Arc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle) { c = center; n = normal.GetNormal(); r = radius; a0 = Norm(startAngle); a1 = Norm(endAngle); }
        static double Norm(double a) { a %= 2 * Math.PI; return a < 0 ? a + 2 * Math.PI : a; }
        public Point3d Center { get => c; set { W(); c = value; } }
        public double Radius { get => r; set { W(); r = value; } }
        public Vector3d Normal { get => n; set { W(); n = value.GetNormal(); } }
        public double StartAngle { get => a0; set { W(); a0 = Norm(value); } }
        public double EndAngle { get => a1; set { W(); a1 = Norm(value); } }
        internal double TotalAngle => a1 > a0 ? a1 - a0 : a1 - a0 + 2 * Math.PI;
        public double Length => r * TotalAngle;
        internal override double Param0 => a0;
        internal override double Param1 => a0 + TotalAngle;
        internal override List<Seg> Segs()
        {
            double h = TotalAngle / 2;
            Point3d p0 = c + Ocs.Dir(a0, n) * r, pm = c + Ocs.Dir(a0 + h, n) * r, p1 = c + Ocs.Dir(a0 + 2 * h, n) * r;
            double b = Math.Tan(h / 4);
            return new List<Seg> { new Seg(p0, pm, b, n, a0, a0 + h), new Seg(pm, p1, b, n, a0 + h, a0 + 2 * h) };
        }
        public override void TransformBy(Matrix3d m)
        {
            W();
            Point3d s = StartPoint.TransformBy(m), e = EndPoint.TransformBy(m);
            c = c.TransformBy(m); n = n.TransformBy(m).GetNormal(); r = c.DistanceTo(s);
            if (Ocs.Mirrors(m)) { var t = s; s = e; e = t; }
            a0 = Ocs.Angle(s - c, n); a1 = Ocs.Angle(e - c, n);
        }
        internal override Curve Rebuild(List<Seg> o, bool closed)
        {
            var k = (Arc)Clone(); var g = o[0]; var cc = g.Center;
            k.c = cc; k.r = g.Radius; k.a0 = Ocs.Angle(o[0].A - cc, n); k.a1 = Ocs.Angle(o[o.Count - 1].B - cc, n);
            return k;
        }
    }

    // Drawn as 128 line pieces per turn.
    public class Ellipse : Curve
    {
        internal Point3d c; internal Vector3d n = Vector3d.ZAxis, maj = Vector3d.XAxis; internal double ratio = 1, u0, u1 = 2 * Math.PI;
        public Ellipse() { }
        public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
        {
            c = center; n = unitNormal.GetNormal(); maj = majorAxis; ratio = radiusRatio; u0 = startAngle; u1 = endAngle;
            while (u1 <= u0 + 1e-12) u1 += 2 * Math.PI;
        }
        public Point3d Center { get => c; set { W(); c = value; } }
        Vector3d MinorAxis => n.CrossProduct(maj) * ratio;
        public override bool Closed => Math.Abs(u1 - u0 - 2 * Math.PI) < 1e-9;
        internal override double Param0 => u0;
        Point3d At(double u) => c + maj * Math.Cos(u) + MinorAxis * Math.Sin(u);
        internal override List<Seg> Segs()
        {
            // Every ellipse is worked as these chords, so its lengths, distances and closest
            // points come out slightly off from AutoCAD's exact ellipse, and so does the area of
            // an open one, because only a closed ellipse's Area uses the exact formula.
            int k = Math.Max(4, (int)Math.Ceiling((u1 - u0) / (2 * Math.PI) * 128));
            var s = new List<Seg>();
            for (int i = 0; i < k; i++) { double p = u0 + (u1 - u0) * i / k, q = u0 + (u1 - u0) * (i + 1) / k; s.Add(new Seg(At(p), At(q), 0, n, p, q)); }
            return s;
        }
        public override double Area => Closed ? Math.PI * maj.Length * maj.Length * ratio : base.Area;
        public override void TransformBy(Matrix3d m)
        {
            W(); var mi = MinorAxis.TransformBy(m); maj = maj.TransformBy(m); c = c.TransformBy(m); n = n.TransformBy(m).GetNormal();
            ratio = mi.Length / maj.Length;
        }
    }
}
