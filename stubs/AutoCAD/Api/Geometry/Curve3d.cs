// Stand-in for the AutoCAD .NET API (AcDbMgd, Geometry): 3D geometric entities (lines, segments, circular arcs)
// with real parameters, lengths, closest points and intersections.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    public abstract class Entity3d : IDisposable
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose only sets IsDisposed here, whereas AutoCAD releases the native geometry object
        /// behind the wrapper.
        /// </summary>
        public void Dispose() { IsDisposed = true; }
        /// <summary>
        /// Here TransformBy throws NotSupportedException for any subclass that does not override
        /// it, which includes BoundBlock3d and PointOnCurve3d; AutoCAD transforms its geometric
        /// entities in place.
        /// </summary>
        public virtual void TransformBy(Matrix3d m) { throw new NotSupportedException(); }
    }

    public struct Interval
    {
        public Interval(double lowerBound, double upperBound, double tolerance) { LowerBound = lowerBound; UpperBound = upperBound; Tolerance = tolerance; }
        public double LowerBound { get; }
        public double UpperBound { get; }
        public double Tolerance { get; }
        public double Length => UpperBound - LowerBound;
        public bool IsBounded => !double.IsInfinity(LowerBound) && !double.IsInfinity(UpperBound);
        public bool Contains(double v) => v >= LowerBound - Tolerance && v <= UpperBound + Tolerance;
    }

    public class BoundBlock3d : Entity3d
    {
        Point3d min, max;
        public BoundBlock3d() { }
        public BoundBlock3d(Point3d point1, Point3d point2) { Set(point1, point2); }
        public void Set(Point3d point1, Point3d point2)
        {
            min = new Point3d(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Min(point1.Z, point2.Z));
            max = new Point3d(Math.Max(point1.X, point2.X), Math.Max(point1.Y, point2.Y), Math.Max(point1.Z, point2.Z));
        }
        public BoundBlock3d Extend(Point3d p) { Set(new Point3d(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z)), new Point3d(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z))); return this; }
        public Point3d GetMinimumPoint() => min;
        public Point3d GetMaximumPoint() => max;
        public bool Contains(Point3d p) => p.X >= min.X && p.Y >= min.Y && p.Z >= min.Z && p.X <= max.X && p.Y <= max.Y && p.Z <= max.Z;
    }

    public class PointOnCurve3d : Entity3d
    {
        public PointOnCurve3d() { }
        public PointOnCurve3d(Curve3d curve, double param) { Curve = curve; Parameter = param; }
        public Curve3d Curve { get; set; }
        public double Parameter { get; set; }
        public Point3d Point => Curve.EvaluatePoint(Parameter);
        public Point3d GetPoint() => Point;
        public Point3d GetPoint(double param) { Parameter = param; return Point; }
    }

    public abstract class Curve3d : Entity3d
    {
        // Points are Anchor + Offset(param); distances and tests are done on the (small) offsets, so that
        // large world coordinates (e.g. UTM) do not eat the 1e-10 tolerance.
        internal abstract Point3d Anchor { get; }
        internal abstract Vector3d Offset(double param);
        public Point3d EvaluatePoint(double param) => Anchor + Offset(param);
        public abstract Interval GetInterval();
        internal abstract double ClosestParam(Point3d p);
        internal abstract double Speed { get; } // length per parameter unit
        internal abstract Vector3d Derivative(double param, int order);
        internal virtual IEnumerable<double> ExtremeParams() { yield break; }

        public virtual Point3d StartPoint => EvaluatePoint(GetInterval().LowerBound);
        public virtual Point3d EndPoint => EvaluatePoint(GetInterval().UpperBound);
        public PointOnCurve3d GetClosestPointTo(Point3d point) => new PointOnCurve3d(this, ClosestParam(point));
        /// <summary>
        /// The tolerance is ignored here, so the result is the same as the overload without it;
        /// AutoCAD passes the tolerance on to its native computation.
        /// </summary>
        public PointOnCurve3d GetClosestPointTo(Point3d point, Tolerance tolerance) => GetClosestPointTo(point);
        public PointOnCurve3d GetProjectedClosestPointTo(Point3d point, Vector3d projectDirection)
        {
            var d = projectDirection.GetNormal();
            Vector3d proj(Vector3d v) => v - d * v.DotProduct(d);
            var a = Anchor - point;
            double t = Minimize(x => proj(a + Offset(x)).LengthSqrd);
            // Newton steps on the derivative of the squared projected distance
            for (int i = 0; i < 8; i++)
            {
                Vector3d e = proj(a + Offset(t)), d1 = proj(Derivative(t, 1)), d2 = proj(Derivative(t, 2));
                double den = d1.LengthSqrd + e.DotProduct(d2);
                if (den <= 0) break;
                t = Clamp(t - e.DotProduct(d1) / den);
            }
            return new PointOnCurve3d(this, t);
        }
        public double GetDistanceTo(Point3d point) => ((Anchor - point) + Offset(ClosestParam(point))).Length;
        public double GetLength(double fromParameter, double toParameter) => Math.Abs(toParameter - fromParameter) * Speed;
        /// <summary>
        /// The tolerance argument is ignored here, and the length always comes from parameter span
        /// times Speed; AutoCAD passes the tolerance on to its native length computation.
        /// </summary>
        public double GetLength(double fromParameter, double toParameter, double tolerance) => GetLength(fromParameter, toParameter);
        public bool IsOn(Point3d point) => IsOn(point, Tolerance.Global);
        public bool IsOn(Point3d point, Tolerance tolerance) => GetDistanceTo(point) <= tolerance.EqualPoint;
        public bool IsOn(double param) => GetInterval().Contains(param);
        public bool IsClosed() => GetInterval().IsBounded && StartPoint.IsEqualTo(EndPoint);
        public PointOnCurve3d[] GetSamplePoints(int numSample)
        {
            var iv = GetInterval();
            if (numSample < 2) numSample = 2;
            var r = new PointOnCurve3d[numSample];
            for (int i = 0; i < numSample; i++) r[i] = new PointOnCurve3d(this, iv.LowerBound + iv.Length * i / (numSample - 1));
            return r;
        }
        public BoundBlock3d BoundBlock
        {
            get
            {
                var b = new BoundBlock3d(StartPoint, EndPoint);
                foreach (var t in ExtremeParams()) b.Extend(EvaluatePoint(t));
                return b;
            }
        }

        internal double Clamp(double t) { var iv = GetInterval(); return Math.Max(iv.LowerBound, Math.Min(iv.UpperBound, t)); }

        // Minimises f over the curve's (bounded) interval: sampling, then golden-section refinement.
        internal double Minimize(Func<double, double> f)
        {
            var iv = GetInterval();
            double lo = iv.LowerBound, hi = iv.UpperBound;
            if (!iv.IsBounded) { lo = -1e7; hi = 1e7; }
            const int n = 128;
            int bi = 0; double bf = double.MaxValue;
            for (int i = 0; i <= n; i++) { double v = f(lo + (hi - lo) * i / n); if (v < bf) { bf = v; bi = i; } }
            double a = lo + (hi - lo) * Math.Max(bi - 1, 0) / n, b = lo + (hi - lo) * Math.Min(bi + 1, n) / n, g = (Math.Sqrt(5) - 1) / 2;
            for (int k = 0; k < 100 && b - a > 1e-15 * (1 + Math.Abs(a)); k++)
            {
                double c = b - g * (b - a), d = a + g * (b - a);
                if (f(c) < f(d)) b = d; else a = c;
            }
            return (a + b) / 2;
        }
    }

    public abstract class LinearEntity3d : Curve3d
    {
        protected Point3d p0;
        protected Vector3d dir = Vector3d.XAxis;
        public Point3d PointOnLine => p0;
        public Vector3d Direction => dir.GetNormal();
        internal Vector3d RawDirection => dir;
        internal override double Speed => dir.Length;
        internal override Point3d Anchor => p0;
        internal override Vector3d Offset(double param) => dir * param;
        internal override Vector3d Derivative(double param, int order) => order == 1 ? dir : new Vector3d(0, 0, 0);
        internal override double ClosestParam(Point3d p) => Clamp((p - p0).DotProduct(dir) / dir.LengthSqrd);
        internal bool IsOnParam(double t) => t >= GetInterval().LowerBound - Tolerance.Global.EqualPoint / Speed && t <= GetInterval().UpperBound + Tolerance.Global.EqualPoint / Speed;
        public Point3d[] IntersectWith(LinearEntity3d line) => IntersectWith(line, Tolerance.Global);
        public Point3d[] IntersectWith(LinearEntity3d line, Tolerance tolerance)
        {
            var w = p0 - line.p0;
            double a = dir.DotProduct(dir), b = dir.DotProduct(line.dir), c = line.dir.DotProduct(line.dir), d = dir.DotProduct(w), e = line.dir.DotProduct(w);
            double den = a * c - b * b;
            if (Math.Abs(den) <= tolerance.EqualVector * a * c) return null; // parallel (also colinear: no single point)
            double s = (b * e - c * d) / den, t = (a * e - b * d) / den;
            if ((w + dir * s - line.dir * t).Length > tolerance.EqualPoint || !IsOnParam(s) || !line.IsOnParam(t)) return null;
            return new[] { EvaluatePoint(s) };
        }
        public Point3d[] IntersectWith(Plane plane)
        {
            var r = plane.IntersectWith(this);
            return r.Length == 0 ? null : r;
        }
        public override void TransformBy(Matrix3d m) { var q = (p0 + dir).TransformBy(m); p0 = p0.TransformBy(m); dir = q - p0; }
    }

    public class Line3d : LinearEntity3d
    {
        public Line3d() { }
        public Line3d(Point3d point, Vector3d vector) { Set(point, vector); }
        public Line3d(Point3d point1, Point3d point2) { Set(point1, point2); }
        public void Set(Point3d point, Vector3d vector) { p0 = point; dir = vector; }
        public void Set(Point3d point1, Point3d point2) { p0 = point1; dir = point2 - point1; }
        public override Interval GetInterval() => new Interval(double.NegativeInfinity, double.PositiveInfinity, 0);
    }

    public class LineSegment3d : LinearEntity3d
    {
        public LineSegment3d() { dir = Vector3d.XAxis; }
        public LineSegment3d(Point3d point1, Point3d point2) { Set(point1, point2); }
        public LineSegment3d(Point3d point, Vector3d vector) { p0 = point; dir = vector; }
        public void Set(Point3d point1, Point3d point2) { p0 = point1; dir = point2 - point1; }
        public override Interval GetInterval() => new Interval(0, 1, 0);
        public override Point3d StartPoint => p0;
        public override Point3d EndPoint => p0 + dir;
        public Point3d MidPoint => p0 + dir * 0.5;
        public double Length => dir.Length;
        internal override double ClosestParam(Point3d p) => dir.LengthSqrd == 0 ? 0 : base.ClosestParam(p);
    }

    public class CircularArc3d : Curve3d
    {
        Point3d center;
        Vector3d normal = Vector3d.ZAxis, refVec = Vector3d.XAxis;
        double radius = 1, startAng, endAng = 2 * Math.PI;

        public CircularArc3d() { }
        public CircularArc3d(Point3d center, Vector3d normal, double radius) { Set(center, normal, radius); }
        public CircularArc3d(Point3d center, Vector3d normal, Vector3d referenceVector, double radius, double startAngle, double endAngle)
        { Set(center, normal, referenceVector, radius, startAngle, endAngle); }
        public CircularArc3d(Point3d startPoint, Point3d pointOnArc, Point3d endPoint) { Set(startPoint, pointOnArc, endPoint); }

        public void Set(Point3d center, Vector3d normal, double radius) =>
            Set(center, normal, Plane.ArbitraryXAxis(normal.GetNormal()), radius, 0, 2 * Math.PI);
        public void Set(Point3d center, Vector3d normal, Vector3d referenceVector, double radius, double startAngle, double endAngle)
        {
            this.center = center;
            this.normal = normal.GetNormal();
            refVec = (referenceVector - this.normal * referenceVector.DotProduct(this.normal)).GetNormal();
            this.radius = radius;
            startAng = startAngle;
            endAng = endAngle;
            while (endAng < startAng) endAng += 2 * Math.PI;
        }
        public void Set(Point3d startPoint, Point3d pointOnArc, Point3d endPoint)
        {
            Vector3d a = startPoint - endPoint, b = pointOnArc - endPoint, axb = a.CrossProduct(b);
            if (axb.Length <= Tolerance.Global.EqualVector * a.Length * b.Length)
                throw new ArgumentException("CircularArc3d: the three points are colinear");
            var c = (b * a.LengthSqrd - a * b.LengthSqrd).CrossProduct(axb) / (2 * axb.LengthSqrd); // centre - endPoint
            var n = (pointOnArc - startPoint).CrossProduct(endPoint - pointOnArc);
            Set(endPoint + c, n, a - c, (a - c).Length, 0, 0);
            endAng = AngleOf(-c);
            if (endAng <= 0) endAng += 2 * Math.PI;
        }
        // angle of the direction v (from the centre) in the arc's plane, measured from the reference vector
        double AngleOf(Vector3d v) => Math.Atan2(v.DotProduct(normal.CrossProduct(refVec)), v.DotProduct(refVec));

        public Point3d Center { get => center; set => center = value; }
        public Vector3d Normal => normal;
        public double Radius { get => radius; set => radius = value; }
        public double StartAngle => startAng;
        public double EndAngle => endAng;
        // re-expresses the angles against another reference vector (same arc)
        internal void Rebase(Vector3d reference)
        {
            double d = AngleOf(reference), sweep = endAng - startAng;
            startAng -= d;
            while (startAng < 0) startAng += 2 * Math.PI;
            while (startAng >= 2 * Math.PI) startAng -= 2 * Math.PI;
            endAng = startAng + sweep;
            refVec = (reference - normal * reference.DotProduct(normal)).GetNormal();
        }
        public Plane GetPlane() => new Plane(center, normal);
        public override Interval GetInterval() => new Interval(startAng, endAng, 0);
        internal override double Speed => radius;
        internal override Point3d Anchor => center;
        internal override Vector3d Offset(double param) => refVec * (radius * Math.Cos(param)) + normal.CrossProduct(refVec) * (radius * Math.Sin(param));
        internal override Vector3d Derivative(double param, int order) => order == 1 ? Offset(param + Math.PI / 2) : -Offset(param);
        // the parameter of direction v within [start, end] (tol in radians), or double.MinValue if outside the sweep
        double ParamInRange(Vector3d v, double tol)
        {
            double t = AngleOf(v);
            while (t < startAng - tol) t += 2 * Math.PI;
            while (t > startAng + 2 * Math.PI - tol) t -= 2 * Math.PI;
            return t <= endAng + tol ? Math.Max(startAng, Math.Min(endAng, t)) : double.MinValue;
        }
        internal override double ClosestParam(Point3d p)
        {
            var v = p - center; v -= normal * v.DotProduct(normal);
            if (v.Length > 0)
            {
                double t = ParamInRange(v, 0);
                if (t != double.MinValue) return t;
            }
            return (Offset(startAng) - (p - center)).Length <= (Offset(endAng) - (p - center)).Length ? startAng : endAng;
        }
        internal override IEnumerable<double> ExtremeParams()
        {
            var w = normal.CrossProduct(refVec);
            for (int i = 0; i < 3; i++)
            {
                double t = Math.Atan2(w[i], refVec[i]);
                foreach (var q in new[] { t, t + Math.PI })
                {
                    double r = ParamInRange(Offset(q), 0);
                    if (r != double.MinValue) yield return r;
                }
            }
        }
        // v: point relative to the centre
        bool OnArc(Vector3d v, Tolerance tol) => Math.Abs(v.Length - radius) <= tol.EqualPoint && Math.Abs(v.DotProduct(normal)) <= tol.EqualPoint
            && ParamInRange(v, tol.EqualPoint / Math.Max(radius, 1e-300)) != double.MinValue;

        public Point3d[] IntersectWith(LinearEntity3d line) => IntersectWith(line, Tolerance.Global);
        public Point3d[] IntersectWith(LinearEntity3d line, Tolerance tol)
        {
            var ts = new List<double>(); // line parameters
            Vector3d d = line.RawDirection, w = line.PointOnLine - center;
            double dn = d.DotProduct(normal);
            if (Math.Abs(dn) > tol.EqualVector * d.Length) ts.Add(-w.DotProduct(normal) / dn);
            else if (Math.Abs(w.DotProduct(normal)) <= tol.EqualPoint)
            {
                double a = d.LengthSqrd, b = 2 * w.DotProduct(d), c = w.LengthSqrd - radius * radius, disc = b * b - 4 * a * c;
                if (disc >= -8 * a * radius * tol.EqualPoint)
                {
                    double sq = Math.Sqrt(Math.Max(disc, 0));
                    ts.Add((-b - sq) / (2 * a));
                    if (sq > 0) ts.Add((-b + sq) / (2 * a));
                }
            }
            var r = ts.FindAll(t => line.IsOnParam(t) && OnArc(w + d * t, tol)).ConvertAll(t => line.EvaluatePoint(t));
            return r.Count == 0 ? null : r.ToArray();
        }
        public Point3d[] IntersectWith(CircularArc3d arc) => IntersectWith(arc, Tolerance.Global);
        public Point3d[] IntersectWith(CircularArc3d arc, Tolerance tol)
        {
            var res = new List<Vector3d>(); // relative to this centre
            var cc = arc.center - center;
            if (normal.IsParallelTo(arc.normal, tol))
            {
                double d = cc.Length;
                if (Math.Abs(cc.DotProduct(normal)) > tol.EqualPoint || d <= tol.EqualPoint || d > radius + arc.radius + tol.EqualPoint || d < Math.Abs(radius - arc.radius) - tol.EqualPoint) return null;
                double a = (radius * radius - arc.radius * arc.radius + d * d) / (2 * d), h = Math.Sqrt(Math.Max(radius * radius - a * a, 0));
                var u = cc / d; var perp = normal.CrossProduct(u);
                res.Add(u * a + perp * h);
                if (h > tol.EqualPoint) res.Add(u * a - perp * h);
            }
            else
            {
                // the line where both planes meet, then this circle against it
                var dir = normal.CrossProduct(arc.normal);
                var inPlane = normal.CrossProduct(dir);
                var r = IntersectWith(new Line3d(center + inPlane * (cc.DotProduct(arc.normal) / inPlane.DotProduct(arc.normal)), dir), tol);
                if (r != null) foreach (var p in r) res.Add(p - center);
            }
            var ok = res.FindAll(v => OnArc(v, tol) && arc.OnArc(v - cc, tol)).ConvertAll(v => center + v);
            return ok.Count == 0 ? null : ok.ToArray();
        }
        public override void TransformBy(Matrix3d m)
        {
            var s = EvaluatePoint(startAng).TransformBy(m); var e = EvaluatePoint(endAng).TransformBy(m);
            var c = center.TransformBy(m); var n = normal.TransformBy(m);
            if (m.Determinant < 0) { n = -n; var x = s; s = e; e = x; }
            double sweep = endAng - startAng;
            Set(c, n, s - c, s.DistanceTo(c), 0, sweep);
        }
    }
}
