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
        public bool Plinegen { get; set; }
        public bool HasBulges => vs.Exists(v => v.B != 0);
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
        /// <summary>
        /// Unlike AutoCAD's public RemoveVertexAt, this one is internal and skips the
        /// open-for-write check.
        /// </summary>
        internal void RemoveVertexAt(int index) => vs.RemoveAt(index);
        public Point3d GetPoint3dAt(int i) => Ocs.ToWcs(At(i).P, elev, n);
        public double GetBulgeAt(int i) => At(i).B;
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
        public LineSegment2d GetLineSegment2dAt(int i) => new LineSegment2d(At(i).P, vs[(i + 1) % vs.Count].P);
        public CircularArc2d GetArcSegment2dAt(int i)
        {
            var g = SegOf(i);
            return new CircularArc2d(At(i).P, Ocs.ToOcs(g.At(0.5), n).To2d(), vs[(i + 1) % vs.Count].P);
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
        public Vertex2dType VertexType => type;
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
        internal override List<Seg> Segs()
        {
            var v = Live().FindAll(x => x.type != Vertex3dType.ControlVertex);
            var s = new List<Seg>();
            int k = closed ? v.Count : v.Count - 1;
            for (int i = 0; i < k; i++) s.Add(new Seg(v[i].pos, v[(i + 1) % v.Count].pos, 0, Vector3d.ZAxis, i, i + 1));
            return s;
        }
    }

    // Basic spline: the chain through its fit points, or else through its control points (no NURBS evaluation).
    public class Spline : Curve
    {
        internal List<Point3d> cps = new List<Point3d>(), fits = new List<Point3d>();
        internal List<double> knots = new List<double>(), weights = new List<double>();
        internal int degree = 3; internal bool closed;
        public Spline() { }
        /// <summary>
        /// Only the fit points and the degree are kept, and the fit tolerance is ignored. No
        /// control points or knots are computed, so NumControlPoints stays 0 here, whereas AutoCAD
        /// builds the control points from the fit points.
        /// </summary>
        public Spline(Point3dCollection fitPoints, int order, double fitTolerance) { fits.AddRange(fitPoints); degree = Math.Max(1, order - 1); }
        public override bool Closed => closed || (fits.Count > 2 && fits[0] == fits[fits.Count - 1]);
        public int NumControlPoints => cps.Count;
        public int NumFitPoints => fits.Count;
        internal override List<Seg> Segs()
        {
            var p = fits.Count > 1 ? fits : cps; var s = new List<Seg>();
            for (int i = 0; i + 1 < p.Count; i++) s.Add(new Seg(p[i], p[i + 1], 0, Vector3d.ZAxis, i, i + 1));
            return s;
        }
        public override void TransformBy(Matrix3d m)
        {
            W(); cps = cps.ConvertAll(p => p.TransformBy(m)); fits = fits.ConvertAll(p => p.TransformBy(m));
        }
    }
}
