// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Extents, points, texts, block references with attributes, hatches, regions, faces, solids, viewports.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Entities hold their geometry in plain fields and compute extents and transforms from it
    /// directly. Where AutoCAD relies on dynamic block data, hatch edge loops or region modelling,
    /// this stub gives simpler results, noted at the points where it differs.
    /// </summary>
    public struct Extents3d
    {
        Point3d a, b;
        public Extents3d(Point3d min, Point3d max) { a = min; b = max; }
        public Point3d MinPoint => a;
        public Point3d MaxPoint => b;
        public void AddPoint(Point3d p)
        {
            a = new Point3d(Math.Min(a.X, p.X), Math.Min(a.Y, p.Y), Math.Min(a.Z, p.Z));
            b = new Point3d(Math.Max(b.X, p.X), Math.Max(b.Y, p.Y), Math.Max(b.Z, p.Z));
        }
        public void AddExtents(Extents3d e) { AddPoint(e.a); AddPoint(e.b); }
        public void TransformBy(Matrix3d m)
        {
            var c = Corners(); a = b = c[0].TransformBy(m);
            foreach (var p in c) AddPoint(p.TransformBy(m));
        }
        internal Point3d[] Corners()
        {
            var r = new Point3d[8];
            for (int i = 0; i < 8; i++) r[i] = new Point3d((i & 1) == 0 ? a.X : b.X, (i & 2) == 0 ? a.Y : b.Y, (i & 4) == 0 ? a.Z : b.Z);
            return r;
        }
        public override string ToString() => "(" + a + "," + b + ")";
    }

    public struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Extents2d(double minX, double minY, double maxX, double maxY) : this(new Point2d(minX, minY), new Point2d(maxX, maxY)) { }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }

    public class DBPoint : Entity
    {
        Point3d p;
        public DBPoint() { }
        public DBPoint(Point3d position) { p = position; }
        internal override string ClassName => "AcDbPoint";
        internal override string DxfName => "POINT";
        public Point3d Position { get => p; set { W(); p = value; } }
        internal Vector3d Normal = Vector3d.ZAxis;
        public override Extents3d GeometricExtents => new Extents3d(p, p);
        public override void TransformBy(Matrix3d m) { W(); p = p.TransformBy(m); }
    }

    internal enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    internal enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }
    public enum AttachmentPoint
    {
        TopLeft = 1, TopCenter = 2, TopRight = 3, MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6, BottomLeft = 7, BottomCenter = 8, BottomRight = 9,
        BaseLeft = 10, BaseCenter = 11, BaseRight = 12, BaseAlign = 13, BottomAlign = 14, MiddleAlign = 15, TopAlign = 16, BaseFit = 17,
        BottomFit = 18, MiddleFit = 19, TopFit = 20, BaseMid = 21, BottomMid = 22, MiddleMid = 23, TopMid = 24
    }

    public class DBText : Entity
    {
        internal Point3d pos, align; internal double height = 2.5, rot, wf = 1, oblique; internal string text = "", style = "Standard";
        internal TextHorizontalMode hm; internal TextVerticalMode vm;
        internal override string ClassName => "AcDbText";
        internal override string DxfName => "TEXT";
        public Point3d Position { get => pos; set { W(); pos = value; } }
        public Point3d AlignmentPoint { get => IsDefaultAlignment ? pos : align; set { W(); align = value; } }
        public double Height { get => height; set { W(); height = value; } }
        public double Rotation { get => rot; set { W(); rot = value; } }
        public string TextString { get => text; set { W(); text = value ?? ""; } }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public string TextStyleName => style;
        internal bool IsDefaultAlignment => hm == TextHorizontalMode.TextLeft && vm == TextVerticalMode.TextBase;
        public AttachmentPoint Justify
        {
            get
            {
                if (hm == TextHorizontalMode.TextAlign) return AttachmentPoint.BaseAlign;
                if (hm == TextHorizontalMode.TextFit) return AttachmentPoint.BaseFit;
                if (hm == TextHorizontalMode.TextMid) return AttachmentPoint.BaseMid;
                int v = vm == TextVerticalMode.TextTop ? 0 : vm == TextVerticalMode.TextVerticalMid ? 1 : vm == TextVerticalMode.TextBottom ? 2 : 3;
                return (AttachmentPoint)(v * 3 + (int)hm + 1);
            }
            set
            {
                W(); int j = (int)value;
                if (j <= 12) { hm = (TextHorizontalMode)((j - 1) % 3); vm = new[] { TextVerticalMode.TextTop, TextVerticalMode.TextVerticalMid, TextVerticalMode.TextBottom, TextVerticalMode.TextBase }[(j - 1) / 3]; }
                else { hm = j <= 16 ? TextHorizontalMode.TextAlign : j <= 20 ? TextHorizontalMode.TextFit : TextHorizontalMode.TextMid; vm = TextVerticalMode.TextBase; }
            }
        }
        // The width of a text is not known without its font: 0.8 x height per character is taken.
        public override Extents3d GeometricExtents
        {
            get
            {
                double w = text.Length * height * 0.8 * wf;
                double dx = hm == TextHorizontalMode.TextCenter || hm == TextHorizontalMode.TextMid ? -w / 2 : hm == TextHorizontalMode.TextRight ? -w : 0;
                double dy = vm == TextVerticalMode.TextTop ? -height : vm == TextVerticalMode.TextVerticalMid ? -height / 2 : 0;
                var o = IsDefaultAlignment ? pos : align;
                var m = Matrix3d.Displacement(o.GetAsVector()) * Matrix3d.Rotation(rot, Normal, Point3d.Origin);
                var e = new Extents3d(new Point3d(dx, dy, 0).TransformBy(m), new Point3d(dx, dy, 0).TransformBy(m));
                e.AddPoint(new Point3d(dx + w, dy, 0).TransformBy(m)); e.AddPoint(new Point3d(dx, dy + height, 0).TransformBy(m)); e.AddPoint(new Point3d(dx + w, dy + height, 0).TransformBy(m));
                return e;
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            W();
            var d = Ocs.Dir(rot, Normal).TransformBy(m); var up = Normal.CrossProduct(Ocs.Dir(rot, Normal)).TransformBy(m);
            pos = pos.TransformBy(m); align = align.TransformBy(m);
            Normal = Normal.TransformBy(m).GetNormal(); rot = Ocs.Angle(d, Normal);
            height *= up.Length; wf *= d.Length / Math.Max(up.Length, 1e-12);
        }
    }

    public class MText : Entity
    {
        internal Point3d loc; internal string contents = "", style = "Standard"; internal double h = 2.5, w, rot; internal int att = 1;
        internal override string ClassName => "AcDbMText";
        internal override string DxfName => "MTEXT";
        public Point3d Location { get => loc; set { W(); loc = value; } }
        public string Contents { get => contents; set { W(); contents = value ?? ""; } }
        public string Text => System.Text.RegularExpressions.Regex.Replace(contents.Replace("\\P", "\n"), @"\\[A-Za-z][^;\\]*;|[{}]", "");
        public double Height { get => h; set { W(); h = value; } }
        public double Width { get => w; set { W(); w = value; } }
        public double Rotation { get => rot; set { W(); rot = value; } }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public string TextStyleName => style;
        // Extents from 0.8 x height per character and 1.666 x height per line, placed by the attachment point.
        public override Extents3d GeometricExtents
        {
            get
            {
                var lines = Text.Split('\n'); double aw = 0, ah = lines.Length * h * 1.666; int a = att - 1;
                foreach (var l in lines) aw = Math.Max(aw, l.Length * h * 0.8);
                if (w > 0) aw = Math.Min(w, aw);
                double dx = -(a % 3) * aw / 2, dy = -ah + (a / 3) * ah / 2;
                var m = Matrix3d.Displacement(loc.GetAsVector()) * Matrix3d.Rotation(rot, Normal, Point3d.Origin);
                var e = new Extents3d(new Point3d(dx, dy, 0).TransformBy(m), new Point3d(dx, dy, 0).TransformBy(m));
                e.AddPoint(new Point3d(dx + aw, dy + ah, 0).TransformBy(m)); e.AddPoint(new Point3d(dx + aw, dy, 0).TransformBy(m)); e.AddPoint(new Point3d(dx, dy + ah, 0).TransformBy(m));
                return e;
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            W(); var d = Ocs.Dir(rot, Normal).TransformBy(m); loc = loc.TransformBy(m); Normal = Normal.TransformBy(m).GetNormal();
            rot = Ocs.Angle(d, Normal); h *= d.Length; w *= d.Length;
        }
    }

    public class AttributeDefinition : DBText
    {
        internal override string ClassName => "AcDbAttributeDefinition";
        internal override string DxfName => "ATTDEF";
        public AttributeDefinition() { }
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        { pos = position; this.text = text ?? ""; Tag = tag; Prompt = prompt ?? ""; if (style.O is TextStyleTableRecord t) this.style = t.Name; }
        public string Tag { get; set; } = "";
        internal string Prompt = ""; internal bool Constant, Invisible;
    }

    public class AttributeReference : DBText
    {
        internal override string ClassName => "AcDbAttribute";
        internal override string DxfName => "ATTRIB";
        public AttributeReference() { }
        public AttributeReference(Point3d position, string text, string tag, ObjectId style)
        { pos = position; this.text = text ?? ""; Tag = tag; if (style.O is TextStyleTableRecord t) this.style = t.Name; }
        public string Tag { get; set; } = "";
        internal bool Invisible, IsConstant;
    }

    public class AttributeCollection : IEnumerable
    {
        readonly BlockReference br;
        internal AttributeCollection(BlockReference b) { br = b; }
        List<AttributeReference> Live => br.Atts.FindAll(a => !a.IsErased);
        public int Count => Live.Count;
        public ObjectId this[int i] => Live[i].ObjectId;
        public IEnumerator GetEnumerator() { foreach (var a in Live) yield return a.ObjectId; }
    }

    public class BlockReference : Entity
    {
        internal ObjectId btr; internal List<AttributeReference> Atts = new List<AttributeReference>();
        Point3d pos; double rot; Scale3d scale = new Scale3d(1); Vector3d n = Vector3d.ZAxis;
        public BlockReference() { }
        public BlockReference(Point3d position, ObjectId blockTableRecord) { pos = position; btr = blockTableRecord; }
        internal override string DxfName => "INSERT";
        public Point3d Position { get => pos; set { W(); pos = value; } }
        public double Rotation { get => rot; set { W(); rot = value; } }
        public Scale3d ScaleFactors { get => scale; set { W(); scale = value; } }
        public Vector3d Normal { get => n; set { W(); n = value.GetNormal(); } }
        public ObjectId BlockTableRecord { get => btr; set { W(); btr = value; } }
        public ObjectId DynamicBlockTableRecord => btr;
        /// <summary>
        /// IsDynamicBlock is fixed at false in this stub, so DynamicBlockTableRecord is always the
        /// same id as BlockTableRecord. In AutoCAD, a reference to a dynamic block reports true,
        /// and its DynamicBlockTableRecord names the dynamic definition rather than the anonymous
        /// block it inserts.
        /// </summary>
        public bool IsDynamicBlock => false;
        public string Name => btr.O is BlockTableRecord b ? b.Name : "";
        public AttributeCollection AttributeCollection => new AttributeCollection(this);
        public Matrix3d BlockTransform
        {
            get
            {
                var o = btr.O is BlockTableRecord b ? b.Origin : Point3d.Origin;
                return Matrix3d.Displacement(pos.GetAsVector()) * Matrix3d.PlaneToWorld(n) * Matrix3d.Rotation(rot, Vector3d.ZAxis, Point3d.Origin)
                    * scale.GetMatrix() * Matrix3d.Displacement(Point3d.Origin - o);
            }
        }
        internal override void OnRegistered() { foreach (var a in Atts) if (a.Db == null) Db.Register(a, ObjectId); }
        public override DBObject Clone() { var c = (BlockReference)base.Clone(); c.Atts = Atts.ConvertAll(a => (AttributeReference)a.Clone()); return c; }
        public override void Erase(bool erasing) { base.Erase(erasing); foreach (var a in Atts) a.IsErased = erasing; }
        public override Extents3d GeometricExtents
        {
            get
            {
                Extents3d? e = null; var m = BlockTransform;
                if (btr.O is BlockTableRecord b)
                    foreach (var id in b.Ents)
                        if (!id.IsErased && !(id.O is AttributeDefinition) && id.O is Entity en && en.Bounds is Extents3d x)
                        { x.TransformBy(m); if (e is Extents3d y) { y.AddExtents(x); e = y; } else e = x; }
                foreach (var a in Atts) if (!a.IsErased && !a.Invisible && a.Bounds is Extents3d x) { if (e is Extents3d y) { y.AddExtents(x); e = y; } else e = x; }
                return e ?? new Extents3d(pos, pos);
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            W();
            var x = Ocs.Dir(rot, n) * scale.X; var np = pos.TransformBy(m);
            var nx = x.TransformBy(m); var nn = n.TransformBy(m); double k = nn.Length;
            pos = np; n = nn.GetNormal(); rot = Ocs.Angle(nx, n);
            scale = new Scale3d(nx.Length * Math.Sign(scale.X), scale.Y * k, scale.Z * k);
            foreach (var a in Atts) { var md = a.Om; a.Om = OpenMode.ForWrite; a.TransformBy(m); a.Om = md; }
        }
        public override void Explode(DBObjectCollection set)
        {
            var m = BlockTransform;
            if (btr.O is BlockTableRecord b)
                foreach (var id in b.Ents)
                    if (!id.IsErased && id.O is Entity en && !(en is AttributeDefinition ad && !ad.Constant))
                    {
                        var c = (Entity)en.Clone(); c.TransformBy(m);
                        if (c.layer == "0") c.layer = layer;
                        set.Add(c);
                    }
        }
    }

    public enum HatchLoopTypes { Default = 0, External = 1, Polyline = 2, Outermost = 16 }
    public enum HatchPatternType { UserDefined = 0, PreDefined = 1, CustomDefined = 2 }

    public struct BulgeVertex
    {
        public BulgeVertex(Point2d vertex, double bulge) { Vertex = vertex; Bulge = bulge; }
        public Point2d Vertex { get; set; }
        public double Bulge { get; set; }
    }
    public class BulgeVertexCollection : System.Collections.ObjectModel.Collection<BulgeVertex>, IDisposable
    {
        public void Dispose() { }
    }

    // A boundary loop: bulge vertices and the loop type.
    public class MPolygonLoop : BulgeVertexCollection
    {
        internal HatchLoopTypes Type;
    }

    public class MPolygonLoopCollection : System.Collections.ObjectModel.Collection<MPolygonLoop>, IDisposable
    {
        public void Dispose() { }
    }

    public class Hatch : Entity
    {
        internal List<MPolygonLoop> loops = new List<MPolygonLoop>();
        internal string pattern = "SOLID"; internal HatchPatternType ptype = HatchPatternType.PreDefined;
        internal override string DxfName => "HATCH";
        public string PatternName => pattern;
        public bool Associative { get; set; }
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        internal bool IsSolidFill => string.Equals(pattern, "SOLID", StringComparison.OrdinalIgnoreCase);
        public void SetHatchPattern(HatchPatternType type, string name) { W(); ptype = type; pattern = name; }
        public void AppendLoop(HatchLoopTypes type, ObjectIdCollection ids)
        {
            // Every appended loop is stored as bulge vertices with the Polyline flag added, even
            // when the boundary objects are lines or arcs. AutoCAD keeps boundaries that are not
            // polylines as edge loops, so code reading loop types or edges can see a difference
            // here.
            W(); var l = new MPolygonLoop { Type = type | HatchLoopTypes.Polyline };
            foreach (ObjectId id in ids)
                foreach (var s in Intersections.SegsOf((Entity)id.O, false))
                    l.Add(new BulgeVertex(Ocs.ToOcs(s.A, Normal).To2d(), s.IsArc ? s.Bulge : 0));
            if (l.Count == 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
            loops.Add(l);
        }
        internal Polyline AsPolyline(MPolygonLoop l)
        {
            var p = new Polyline { Normal = Normal, Elevation = Elevation };
            foreach (var v in l) p.AddVertexAt(p.NumberOfVertices, v.Vertex, v.Bulge, 0, 0);
            p.Closed = true;
            return p;
        }
        // Outer loops count, the others are holes.
        public double Area
        {
            get
            {
                double a = 0;
                foreach (var l in loops) a += ((l.Type & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0 || l == loops[0] ? 1 : -1) * AsPolyline(l).Area;
                return Math.Abs(a);
            }
        }
        public override Extents3d GeometricExtents
        {
            get
            {
                if (loops.Count == 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidExtents);
                var e = AsPolyline(loops[0]).GeometricExtents;
                foreach (var l in loops) e.AddExtents(AsPolyline(l).GeometricExtents);
                return e;
            }
        }
        public override void TransformBy(Matrix3d m)
        {
            W(); var nn = Normal.TransformBy(m).GetNormal(); double z = Ocs.ToOcs(Ocs.ToWcs(Point2d.Origin, Elevation, Normal).TransformBy(m), nn).Z;
            foreach (var l in loops)
                for (int i = 0; i < l.Count; i++)
                {
                    var q = Ocs.ToOcs(Ocs.ToWcs(l[i].Vertex, Elevation, Normal).TransformBy(m), nn);
                    l[i] = new BulgeVertex(q.To2d(), Ocs.Mirrors(m) ? -l[i].Bulge : l[i].Bulge);
                    z = q.Z;
                }
            Elevation = z; Normal = nn;
        }
        public override DBObject Clone()
        {
            var c = (Hatch)base.Clone();
            c.loops = loops.ConvertAll(l => { var k = new MPolygonLoop { Type = l.Type }; foreach (var v in l) k.Add(v); return k; });
            return c;
        }
        public override void Explode(DBObjectCollection set) { foreach (var l in loops) { var p = AsPolyline(l); p.SetPropertiesFrom(this); set.Add(p); } }
    }

    // Kept like a hatch: the loops appended and the fill pattern.
    public class MPolygon : Hatch
    {
        internal override string ClassName => "AcDbMPolygon";
        internal override string DxfName => "MPOLYGON";
        /// <summary>
        /// In this stub, excludeCrossing and tolerance are ignored and the loop is added exactly as
        /// given. AutoCAD uses them to decide how a loop that crosses existing loops is handled.
        /// </summary>
        public void AppendMPolygonLoop(MPolygonLoop loop, bool excludeCrossing, double tolerance) { W(); loops.Add(loop); }
        public void SetPattern(HatchPatternType type, string name) => SetHatchPattern(type, name);
    }

    // A region is kept as its outer loop.
    public class Region : Entity
    {
        internal Polyline Loop = new Polyline();
        internal override string DxfName => "REGION";
        public double Area => Loop.Area;
        public static DBObjectCollection CreateFromCurves(DBObjectCollection curves)
        {
            var r = new DBObjectCollection();
            foreach (DBObject o in curves)
            {
                if (!(o is Curve c)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
                var s = c.Segs();
                // Here each curve must be closed by itself or InvalidInput is thrown, and one
                // region is made per curve. AutoCAD's CreateFromCurves can also join several open
                // curves that meet end to end into one region.
                if (s.Count == 0 || !(c.Closed || s[0].A.DistanceTo(s[s.Count - 1].B) < 1e-9)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
                var g = new Region(); g.SetPropertiesFrom(c);
                g.Loop = (Polyline)c.Rebuild(s, true);
                if (s.Count > 1 && s[0].A.DistanceTo(s[s.Count - 1].B) < 1e-9 && !c.Closed) g.Loop.RemoveVertexAt(g.Loop.NumberOfVertices - 1);
                r.Add(g);
            }
            return r;
        }
        public override Extents3d GeometricExtents => Loop.GeometricExtents;
        public override void TransformBy(Matrix3d m) { W(); Loop.TransformBy(m); }
        public override DBObject Clone() { var c = (Region)base.Clone(); c.Loop = (Polyline)Loop.Clone(); return c; }
        public override void Explode(DBObjectCollection set) => Loop.Explode(set);
    }

    public class Face : Entity
    {
        Point3d[] v = new Point3d[4]; internal bool[] vis = { true, true, true, true };
        internal override string ClassName => "AcDbFace";
        internal override string DxfName => "3DFACE";
        public Face() { }
        public Face(Point3d a, Point3d b, Point3d c, Point3d d, bool e0, bool e1, bool e2, bool e3) { v[0] = a; v[1] = b; v[2] = c; v[3] = d; vis[0] = e0; vis[1] = e1; vis[2] = e2; vis[3] = e3; }
        public Point3d GetVertexAt(short i) => v[i];
        public Plane GetPlane() => new Plane(v[0], v[1], v[2]);
        public Autodesk.AutoCAD.GraphicsInterface.Mapper MaterialMapper { get; set; }
        public override Extents3d GeometricExtents { get { var e = new Extents3d(v[0], v[0]); foreach (var p in v) e.AddPoint(p); return e; } }
        public override void TransformBy(Matrix3d m) { W(); for (int i = 0; i < 4; i++) v[i] = v[i].TransformBy(m); }
        public override void Explode(DBObjectCollection set) { for (int i = 0; i < 4; i++) if (v[i] != v[(i + 1) % 4]) set.Add(new Line(v[i], v[(i + 1) % 4])); }
    }

    public class Viewport : Entity
    {
        internal override string DxfName => "VIEWPORT";
        public int Number { get; internal set; } = 1;
        public Point3d CenterPoint { get; set; }
        public double Width { get; set; } = 297;
        public double Height { get; set; } = 210;
        public Point2d ViewCenter { get; set; }
        public bool Locked { get; set; }
        public ObjectId VisualStyleId { get; set; }
        public override Extents3d GeometricExtents => new Extents3d(CenterPoint - new Vector3d(Width / 2, Height / 2, 0), CenterPoint + new Vector3d(Width / 2, Height / 2, 0));
        public override void TransformBy(Matrix3d m) { W(); CenterPoint = CenterPoint.TransformBy(m); }
    }

    // Only a type here: 004 hands dimensions on as a geometry source.
    public class AlignedDimension : Entity
    {
        internal override string DxfName => "DIMENSION";
        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
    }
}
