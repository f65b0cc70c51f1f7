// Stand-in for the AutoCAD .NET API (AcDbMgd, Geometry): 2D geometric entities (lines, segments, circular arcs).
// Each one is its 3D counterpart lying in the XY plane, so the math lives in Curve3d.cs.
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public abstract class Entity2d : IDisposable
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose only sets IsDisposed here, whereas AutoCAD releases the native geometry object
        /// behind the wrapper, so the entity cannot be used afterwards.
        /// </summary>
        public void Dispose() { IsDisposed = true; }
    }

    public class PointOnCurve2d : Entity2d
    {
        public PointOnCurve2d() { }
        public PointOnCurve2d(Curve2d curve, double param) { Curve = curve; Parameter = param; }
        public Curve2d Curve { get; set; }
        public double Parameter { get; set; }
        public Point2d Point => Curve.EvaluatePoint(Parameter);
        public Point2d GetPoint() => Point;
    }

    public abstract class Curve2d : Entity2d
    {
        internal abstract Curve3d C { get; }
        internal static Point3d P3(Point2d p) => new Point3d(p.X, p.Y, 0);
        internal static Point2d P2(Point3d p) => new Point2d(p.X, p.Y);
        internal static Point2d[] P2(Point3d[] p) => p == null ? null : Array.ConvertAll(p, P2);

        public Point2d EvaluatePoint(double param) => P2(C.EvaluatePoint(param));
        public Interval GetInterval() => C.GetInterval();
        public Point2d StartPoint => P2(C.StartPoint);
        public Point2d EndPoint => P2(C.EndPoint);
        public PointOnCurve2d GetClosestPointTo(Point2d point) => new PointOnCurve2d(this, C.ClosestParam(P3(point)));
        /// <summary>
        /// The tolerance is ignored here, so the result is the same as the overload without it;
        /// AutoCAD passes the tolerance on to its native computation.
        /// </summary>
        public PointOnCurve2d GetClosestPointTo(Point2d point, Tolerance tolerance) => GetClosestPointTo(point);
        public double GetDistanceTo(Point2d point) => C.GetDistanceTo(P3(point));
        public double GetLength(double fromParameter, double toParameter) => C.GetLength(fromParameter, toParameter);
        /// <summary>
        /// The tolerance argument is ignored here, and the length comes straight from the exact
        /// formula in Curve3d; AutoCAD passes the tolerance on to its native length computation.
        /// </summary>
        public double GetLength(double fromParameter, double toParameter, double tolerance) => C.GetLength(fromParameter, toParameter);
        public bool IsOn(Point2d point) => C.IsOn(P3(point));
        public bool IsOn(Point2d point, Tolerance tolerance) => C.IsOn(P3(point), tolerance);
        public bool IsClosed() => C.IsClosed();
        public PointOnCurve2d[] GetSamplePoints(int numSample) => Array.ConvertAll(C.GetSamplePoints(numSample), p => new PointOnCurve2d(this, p.Parameter));
    }

    public abstract class LinearEntity2d : Curve2d
    {
        internal abstract LinearEntity3d L { get; }
        internal override Curve3d C => L;
        public Vector2d Direction { get { var d = L.Direction; return new Vector2d(d.X, d.Y); } }
        public Point2d[] IntersectWith(LinearEntity2d line) => P2(L.IntersectWith(line.L));
        public Point2d[] IntersectWith(LinearEntity2d line, Tolerance tolerance) => P2(L.IntersectWith(line.L, tolerance));
    }

    public class LineSegment2d : LinearEntity2d
    {
        readonly LineSegment3d l = new LineSegment3d();
        internal override LinearEntity3d L => l;
        public LineSegment2d() { }
        public LineSegment2d(Point2d point1, Point2d point2) { Set(point1, point2); }
        public LineSegment2d(Point2d point, Vector2d vector) { Set(point, point + vector); }
        public void Set(Point2d point1, Point2d point2) => l.Set(P3(point1), P3(point2));
        public Point2d MidPoint => P2(l.MidPoint);
        public double Length => l.Length;
    }

    public class CircularArc2d : Curve2d
    {
        readonly CircularArc3d a = new CircularArc3d();
        internal override Curve3d C => a;
        public CircularArc2d() { }
        public CircularArc2d(Point2d center, double radius) { a.Set(P3(center), Vector3d.ZAxis, radius); }
        public CircularArc2d(Point2d center, double radius, double startAngle, double endAngle, Vector2d referenceVector, bool isClockWise)
        { a.Set(P3(center), isClockWise ? -Vector3d.ZAxis : Vector3d.ZAxis, new Vector3d(referenceVector.X, referenceVector.Y, 0), radius, startAngle, endAngle); }
        public CircularArc2d(Point2d startPoint, Point2d point, Point2d endPoint) { Set(startPoint, point, endPoint); }
        // bulgeFlag false: bulge is tan(sweep/4); true: bulge is the arc height over the chord
        public CircularArc2d(Point2d startPoint, Point2d endPoint, double bulge, bool bulgeFlag)
        {
            var d = endPoint - startPoint;
            double b = bulgeFlag ? 2 * bulge / d.Length : bulge;
            if (b == 0) throw new ArgumentException("CircularArc2d: zero bulge");
            Set(startPoint, startPoint + d * 0.5 + new Vector2d(d.Y, -d.X) * (b / 2), endPoint);
        }
        public void Set(Point2d startPoint, Point2d point, Point2d endPoint) { a.Set(P3(startPoint), P3(point), P3(endPoint)); a.Rebase(Vector3d.XAxis); }
        public Point2d Center => P2(a.Center);
        public double Radius => a.Radius;
        public double StartAngle => a.StartAngle;
        public double EndAngle => a.EndAngle;
        public Point2d[] IntersectWith(LinearEntity2d line) => P2(a.IntersectWith(line.L));
        public Point2d[] IntersectWith(LinearEntity2d line, Tolerance tolerance) => P2(a.IntersectWith(line.L, tolerance));
        public Point2d[] IntersectWith(CircularArc2d arc) => P2(a.IntersectWith(arc.a));
        public Point2d[] IntersectWith(CircularArc2d arc, Tolerance tolerance) => P2(a.IntersectWith(arc.a, tolerance));
    }
}
