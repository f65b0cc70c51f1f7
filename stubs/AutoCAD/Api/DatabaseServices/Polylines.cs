// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Lightweight polylines with bulges and widths, 2D/3D polylines with their vertex objects, and basic splines.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum SegmentType { Line = 0, Arc = 1, Coincident = 2, Point = 3, Empty = 4 }
    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }
    public enum Vertex2dType { Vertex = 0, SimpleVertex = 0, CurveFitVertex = 1, SplineFitVertex = 2, SplineControlVertex = 3 }
    public enum Vertex3dType { SimpleVertex = 0, ControlVertex = 1, FitVertex = 2 }

    public class Polyline : Curve
    {
        internal struct V { public Point2d P; public double B, S, E; }
        internal List<V> vs = new List<V>();
        bool closed; double elev; Vector3d n = Vector3d.ZAxis;
        public Polyline() { }
        public Polyline(int vertices) { }
        internal override string DxfName => "LWPOLYLINE";
        public int NumberOfVertices => vs.Count;
        public override bool Closed { get => closed; set { W(); closed = value; } }
        public double Elevation { get => elev; set { W(); elev = value; } }
        public Vector3d Normal { get => n; set { W(); n = value.GetNormal(); } }
        public double Thickness { get; set; }
        public bool Plinegen { get; set; }
        public bool HasBulges => vs.Exists(v => v.B != 0);
        public bool HasWidth => vs.Exists(v => v.S != 0 || v.E != 0);
        public bool IsOnlyLines => !HasBulges;
        public double Length => GetDistanceAtParameter(EndParam);
        public double ConstantWidth
        {
            get { if (vs.Count == 0) return 0; double w = vs[0].S; return vs.TrueForAll(v => v.S == w && v.E == w) ? w : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput); }
            set { W(); for (int i = 0; i < vs.Count; i++) { var v = vs[i]; v.S = v.E = value; vs[i] = v; } }
        }
        V At(int i) => i >= 0 && i < vs.Count ? vs[i] : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidIndex);
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth)
        {
            W(); if (index < 0 || index > vs.Count) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidIndex);
            vs.Insert(index, new V { P = pt, B = bulge, S = startWidth, E = endWidth });
        }
        public void RemoveVertexAt(int index) { W(); At(index); vs.RemoveAt(index); }
        public Point2d GetPoint2dAt(int i) => At(i).P;
        public Point3d GetPoint3dAt(int i) => Ocs.ToWcs(At(i).P, elev, n);
        public void SetPointAt(int i, Point2d p) { W(); var v = At(i); v.P = p; vs[i] = v; }
        public double GetBulgeAt(int i) => At(i).B;
        public void SetBulgeAt(int i, double b) { W(); var v = At(i); v.B = b; vs[i] = v; }
        public double GetStartWidthAt(int i) => At(i).S;
        public double GetEndWidthAt(int i) => At(i).E;
        public void SetStartWidthAt(int i, double w) { W(); var v = At(i); v.S = w; vs[i] = v; }
        public void SetEndWidthAt(int i, double w) { W(); var v = At(i); v.E = w; vs[i] = v; }
        public SegmentType GetSegmentType(int i)
        {
            if (vs.Count == 0) return SegmentType.Empty;
            if (vs.Count == 1) return SegmentType.Point;
            At(i);
            if (i == vs.Count - 1 && !closed) return SegmentType.Point;
            var p = vs[i].P; var q = vs[(i + 1) % vs.Count].P;
            if (p.GetDistanceTo(q) < 1e-12) return SegmentType.Coincident;
            return vs[i].B == 0 ? SegmentType.Line : SegmentType.Arc;
        }
        Seg SegOf(int i) { var s = Segs(); return i >= 0 && i < s.Count ? s[i] : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidIndex); }
        public LineSegment3d GetLineSegmentAt(int i) { var g = SegOf(i); return new LineSegment3d(g.A, g.B); }
        public CircularArc3d GetArcSegmentAt(int i) { var g = SegOf(i); return new CircularArc3d(g.A, g.At(0.5), g.B); }
        public LineSegment2d GetLineSegment2dAt(int i) => new LineSegment2d(At(i).P, vs[(i + 1) % vs.Count].P);
        public CircularArc2d GetArcSegment2dAt(int i)
        {
            var g = SegOf(i);
            return new CircularArc2d(At(i).P, Ocs.ToOcs(g.At(0.5), n).To2d(), vs[(i + 1) % vs.Count].P);
        }
        public bool OnSegmentAt(int i, Point2d p, double allowance)
        {
            var g = SegOf(i); var q = Ocs.ToWcs(p, elev, n);
            return g.At(g.Closest(q, false)).DistanceTo(q) <= Math.Max(allowance, 1e-9);
        }
        internal override List<Seg> Segs()
        {
            var s = new List<Seg>();
            int k = closed ? vs.Count : vs.Count - 1;
            if (vs.Count == 1) s.Add(new Seg(GetPoint3dAt(0), GetPoint3dAt(0), 0, n, 0, 0));
            for (int i = 0; i < k; i++) s.Add(new Seg(GetPoint3dAt(i), GetPoint3dAt((i + 1) % vs.Count), vs[i].B, n, i, i + 1));
            return s;
        }
        internal override double Param1 => vs.Count == 0 ? 0 : closed ? vs.Count : vs.Count - 1;
        public override void TransformBy(Matrix3d m)
        {
            W();
            var nn = n.TransformBy(m).GetNormal(); bool mir = Ocs.Mirrors(m);
            for (int i = 0; i < vs.Count; i++)
            {
                var v = vs[i]; var q = Ocs.ToOcs(GetPoint3dAt(i).TransformBy(m), nn);
                if (i == 0) elev = q.Z;
                v.P = q.To2d(); if (mir) v.B = -v.B;
                vs[i] = v;
            }
            if (vs.Count == 0) elev = Ocs.ToOcs(Ocs.ToWcs(Point2d.Origin, elev, n).TransformBy(m), nn).Z;
            n = nn;
        }
        internal override Curve Rebuild(List<Seg> o, bool c)
        {
            var p = (Polyline)base.Rebuild(o, c);
            for (int i = 0; i < p.vs.Count && i < vs.Count; i++) { var v = p.vs[i]; v.S = vs[i].S; v.E = vs[i].E; p.vs[i] = v; }
            return p;
        }
        public void ConvertFrom(Entity e, bool transferId)
        {
            W(); vs.Clear();
            if (e is Polyline2d p)
            {
                n = p.Normal; elev = p.Elevation; closed = p.Closed;
                foreach (var v in p.Live()) vs.Add(new V { P = new Point2d(v.Position.X, v.Position.Y), B = v.Bulge, S = v.StartWidth, E = v.EndWidth });
                SetPropertiesFrom(p);
            }
        }
    }

    public class Vertex2d : Entity
    {
        internal Point3d pos; internal double bulge, sw, ew, tangent; internal Vertex2dType type;
        public Vertex2d() { }
        public Vertex2d(Point3d position, double bulge, double startWidth, double endWidth, double tangent)
        { pos = position; this.bulge = bulge; sw = startWidth; ew = endWidth; this.tangent = tangent; }
        internal override string ClassName => "AcDb2dVertex";
        internal override string DxfName => "VERTEX";
        public Point3d Position { get => pos; set { W(); pos = value; } }
        public double Bulge { get => bulge; set { W(); bulge = value; } }
        public double StartWidth { get => sw; set { W(); sw = value; } }
        public double EndWidth { get => ew; set { W(); ew = value; } }
        public double Tangent { get => tangent; set { W(); tangent = value; } }
        public bool TangentUsed { get; set; }
        public Vertex2dType VertexType => type;
        public int VertexIdentifier { get; set; }
        public override void TransformBy(Matrix3d m) { W(); pos = pos.TransformBy(m); }
    }

    public class PolylineVertex3d : Entity
    {
        internal Point3d pos; internal Vertex3dType type;
        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d position) { pos = position; }
        internal override string ClassName => "AcDb3dPolylineVertex";
        internal override string DxfName => "VERTEX";
        public Point3d Position { get => pos; set { W(); pos = value; } }
        public Vertex3dType VertexType => type;
        public override void TransformBy(Matrix3d m) { W(); pos = pos.TransformBy(m); }
    }

    // Shared by 2D and 3D polylines: the vertices are objects of their own, owned by the polyline.
    public abstract class VertexPolyline<TV> : Curve, IEnumerable where TV : Entity
    {
        internal List<TV> Verts = new List<TV>();
        internal bool closed;
        public override bool Closed { get => closed; set { W(); closed = value; } }
        internal List<TV> Live() => Verts.FindAll(v => !v.IsErased);
        public ObjectId AppendVertex(TV v) { W(); Verts.Add(v); if (Db != null) Db.Register(v, ObjectId); v.SetPropertiesFrom(this); return v.ObjectId; }
        public ObjectId InsertVertexAt(TV before, TV v)
        {
            W(); int i = before == null ? 0 : Verts.IndexOf(before) + 1;
            Verts.Insert(i, v); if (Db != null) Db.Register(v, ObjectId); v.SetPropertiesFrom(this); return v.ObjectId;
        }
        public IEnumerator GetEnumerator() { foreach (var v in Live()) yield return v.ObjectId; }
        internal override void OnRegistered() { foreach (var v in Verts) if (v.Db == null) { Db.Register(v, ObjectId); v.Om = Om; } }
        public override DBObject Clone()
        {
            var c = (VertexPolyline<TV>)base.Clone();
            c.Verts = Verts.ConvertAll(v => (TV)v.Clone());
            return c;
        }
        public override void TransformBy(Matrix3d m) { W(); foreach (var v in Verts) { var k = v.Om; v.Om = OpenMode.ForWrite; v.TransformBy(m); v.Om = k; } }
        public override void Erase(bool erasing) { base.Erase(erasing); foreach (var v in Verts) v.IsErased = erasing; }
        public void Straighten() { }
        public double Length => GetDistanceAtParameter(EndParam);
        internal override double Param1 => Segs().Count;
    }

    public class Polyline2d : VertexPolyline<Vertex2d>
    {
        Poly2dType type; double elev; Vector3d n = Vector3d.ZAxis;
        public Polyline2d() { }
        public Polyline2d(Poly2dType type, Point3dCollection vertices, double elevation, bool closed, double startWidth, double endWidth, DoubleCollection bulges)
        {
            this.type = type; elev = elevation; this.closed = closed;
            for (int i = 0; i < vertices.Count; i++)
                Verts.Add(new Vertex2d(vertices[i], bulges != null && i < bulges.Count ? bulges[i] : 0, startWidth, endWidth, 0));
        }
        internal override string ClassName => "AcDb2dPolyline";
        internal override string DxfName => "POLYLINE";
        public Poly2dType PolyType { get => type; set { W(); type = value; } }
        public double Elevation { get => elev; set { W(); elev = value; } }
        public Vector3d Normal { get => n; set { W(); n = value.GetNormal(); } }
        public double Thickness { get; set; }
        public double DefaultStartWidth { get; set; }
        public double DefaultEndWidth { get; set; }
        public bool LinetypeGenerationOn { get; set; }
        public void ConvertToPolyType(Poly2dType t) { W(); type = t; }
        internal override List<Seg> Segs()
        {
            var v = Live().FindAll(x => x.type != Vertex2dType.SplineControlVertex);
            var s = new List<Seg>();
            int k = closed ? v.Count : v.Count - 1;
            for (int i = 0; i < k; i++)
                s.Add(new Seg(Ocs.ToWcs(v[i].pos.To2d(), elev, n), Ocs.ToWcs(v[(i + 1) % v.Count].pos.To2d(), elev, n), v[i].bulge, n, i, i + 1));
            return s;
        }
        public override void TransformBy(Matrix3d m)
        {
            W(); var nn = n.TransformBy(m).GetNormal(); bool mir = Ocs.Mirrors(m); bool first = true;
            foreach (var v in Verts)
            {
                var q = Ocs.ToOcs(Ocs.ToWcs(v.pos.To2d(), elev, n).TransformBy(m), nn);
                if (first) { elev = q.Z; first = false; }
                v.pos = new Point3d(q.X, q.Y, v.pos.Z); if (mir) v.bulge = -v.bulge;
            }
            n = nn;
        }
    }

    public class Polyline3d : VertexPolyline<PolylineVertex3d>
    {
        Poly3dType type;
        public Polyline3d() { }
        public Polyline3d(Poly3dType type, Point3dCollection vertices, bool closed)
        {
            this.type = type; this.closed = closed;
            foreach (Point3d p in vertices) Verts.Add(new PolylineVertex3d(p));
        }
        internal override string ClassName => "AcDb3dPolyline";
        internal override string DxfName => "POLYLINE";
        public Poly3dType PolyType { get => type; set { W(); type = value; } }
        public void ConvertToPolyType(Poly3dType t) { W(); type = t; }
        internal override List<Seg> Segs()
        {
            var v = Live().FindAll(x => x.type != Vertex3dType.ControlVertex);
            var s = new List<Seg>();
            int k = closed ? v.Count : v.Count - 1;
            for (int i = 0; i < k; i++) s.Add(new Seg(v[i].pos, v[(i + 1) % v.Count].pos, 0, Vector3d.ZAxis, i, i + 1));
            return s;
        }
    }

    // Basic spline: a B-spline from control points and knots, or a chain through fit points, drawn as fine line pieces.
    public class Spline : Curve
    {
        internal List<Point3d> cps = new List<Point3d>(), fits = new List<Point3d>();
        internal List<double> knots = new List<double>(), weights = new List<double>();
        internal int degree = 3; internal bool closed;
        public Spline() { }
        public Spline(Point3dCollection fitPoints, int order, double fitTolerance) { fits.AddRange(fitPoints); degree = Math.Max(1, order - 1); }
        public Spline(Point3dCollection fitPoints, Vector3d startTangent, Vector3d endTangent, int order, double fitTolerance) : this(fitPoints, order, fitTolerance) { }
        public Spline(int degree, bool rational, bool closed, bool periodic, Point3dCollection controlPoints, DoubleCollection knots, DoubleCollection weights, double controlPointTolerance, double knotTolerance)
        {
            this.degree = degree; this.closed = closed; cps.AddRange(controlPoints); this.knots.AddRange(knots);
            if (weights != null) this.weights.AddRange(weights);
        }
        public int Degree => degree;
        public override bool Closed => closed || (fits.Count > 2 && fits[0] == fits[fits.Count - 1]);
        public int NumControlPoints => cps.Count > 0 ? cps.Count : fits.Count;
        public int NumFitPoints => fits.Count;
        public bool HasFitData => fits.Count > 0;
        public Point3d GetControlPointAt(int i) => cps.Count > 0 ? cps[i] : fits[i];
        public void SetControlPointAt(int i, Point3d p) { W(); cps[i] = p; }
        public Point3d GetFitPointAt(int i) => fits[i];
        public double GetWeightAt(int i) => i < weights.Count ? weights[i] : 1;
        Point3d Eval(double u)
        {
            int p = degree, k = p;
            while (k < cps.Count - 1 && u >= knots[k + 1]) k++;
            var d = new Point3d[p + 1]; var w = new double[p + 1];
            for (int j = 0; j <= p; j++) { w[j] = GetWeightAt(k - p + j); d[j] = cps[k - p + j] * w[j]; }
            for (int r = 1; r <= p; r++)
                for (int j = p; j >= r; j--)
                {
                    int i = k - p + j; double den = knots[i + p - r + 1] - knots[i];
                    double a = den == 0 ? 0 : (u - knots[i]) / den;
                    d[j] = d[j - 1] * (1 - a) + (d[j] * a).GetAsVector(); w[j] = w[j - 1] * (1 - a) + w[j] * a;
                }
            return d[p] / w[p];
        }
        internal override double Param0 => cps.Count > degree && knots.Count >= cps.Count + degree + 1 ? knots[degree] : 0;
        internal override List<Seg> Segs()
        {
            var s = new List<Seg>();
            if (cps.Count > degree && knots.Count >= cps.Count + degree + 1)
            {
                double u0 = knots[degree], u1 = knots[cps.Count]; int k = 16 * (cps.Count - degree);
                for (int i = 0; i < k; i++) { double a = u0 + (u1 - u0) * i / k, b = u0 + (u1 - u0) * (i + 1) / k; s.Add(new Seg(Eval(a), Eval(b), 0, Vector3d.ZAxis, a, b)); }
            }
            else for (int i = 0; i + 1 < fits.Count; i++) s.Add(new Seg(fits[i], fits[i + 1], 0, Vector3d.ZAxis, i, i + 1));
            return s;
        }
        public override void TransformBy(Matrix3d m)
        {
            W(); cps = cps.ConvertAll(p => p.TransformBy(m)); fits = fits.ConvertAll(p => p.TransformBy(m));
        }
    }
}
