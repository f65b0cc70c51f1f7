// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// ASCII DXF out (R2000 layout with handles, owners, BLOCK_RECORD and OBJECTS; or R12 for DwgVersion.AC1009, where
// lightweight polylines become POLYLINE/VERTEX/SEQEND) and DXF in (both layouts) for the objects kept here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static class Dxf
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const double D = 180 / Math.PI;
        static TypedValue T(int c, object v) => new TypedValue(c, v);

        // ---------- writing ----------

        // The groups of one object (points as Point3d/Point2d, references as ObjectId), as DXF out writes them.
        internal static List<TypedValue> Groups(DBObject o) => Groups(o, false);

        static List<TypedValue> Groups(DBObject o, bool r12)
        {
            var g = new List<TypedValue> { T(0, o is Polyline && r12 ? "POLYLINE" : o.DxfName), T(5, o.Handle.ToString()) };
            void Sub(string s) { if (!r12) g.Add(T(100, s)); }
            if (!r12)
            {
                if (!o.ExtDict.IsNull && !o.ExtDict.IsErased) { g.Add(T(102, "{ACAD_XDICTIONARY")); g.Add(T(360, o.ExtDict)); g.Add(T(102, "}")); }
                g.Add(T(330, o.OwnerId));
            }
            if (o is Entity e)
            {
                Sub("AcDbEntity");
                if (e.OwnerId.O is BlockTableRecord ob && ob.Name.Equals(BlockTableRecord.PaperSpace, StringComparison.OrdinalIgnoreCase)) g.Add(T(67, (short)1));
                g.Add(T(8, e.layer));
                if (!string.Equals(e.linetype, "BYLAYER", StringComparison.OrdinalIgnoreCase)) g.Add(T(6, e.linetype));
                if (e.aci != 256) g.Add(T(62, e.aci));
                if (!r12)
                {
                    if (e.trueColor != null) g.Add(T(420, (e.trueColor.Red << 16) | (e.trueColor.Green << 8) | e.trueColor.Blue));
                    if (e.lineWeight != LineWeight.ByLayer) g.Add(T(370, (short)e.lineWeight));
                    if (e.transparency.IsByAlpha) g.Add(T(440, 0x02000000 | e.transparency.Alpha));
                    else if (e.transparency.IsByBlock) g.Add(T(440, 0x01000000));
                }
                if (e.ltScale != 1) g.Add(T(48, e.ltScale));
                if (!e.visible) g.Add(T(60, (short)1));
            }
            switch (o)
            {
                case Line l: Sub("AcDbLine"); g.Add(T(10, l.StartPoint)); g.Add(T(11, l.EndPoint)); N(g, l.Normal); break;
                case Circle c: Sub("AcDbCircle"); g.Add(T(10, c.Center)); g.Add(T(40, c.Radius)); N(g, c.Normal); break;
                case Arc a:
                    Sub("AcDbCircle"); g.Add(T(10, a.Center)); g.Add(T(40, a.Radius)); N(g, a.Normal);
                    Sub("AcDbArc"); g.Add(T(50, a.StartAngle * D)); g.Add(T(51, a.EndAngle * D)); break;
                case Ellipse el:
                    Sub("AcDbEllipse"); g.Add(T(10, el.c)); g.Add(T(11, Point3d.Origin + el.maj)); g.Add(T(210, Point3d.Origin + el.n));
                    g.Add(T(40, el.ratio)); g.Add(T(41, el.u0)); g.Add(T(42, el.u1)); break;
                case DBPoint p: Sub("AcDbPoint"); g.Add(T(10, p.Position)); N(g, p.Normal); break;
                case AttributeDefinition ad:
                    Text(g, ad, r12, "AcDbAttributeDefinition"); g.Add(T(3, ad.Prompt)); g.Add(T(2, ad.Tag)); g.Add(T(70, (short)((ad.Invisible ? 1 : 0) | (ad.Constant ? 2 : 0))));
                    if (!ad.IsDefaultAlignment) g.Add(T(74, (short)ad.vm)); break;
                case AttributeReference ar:
                    Text(g, ar, r12, "AcDbAttribute"); g.Add(T(2, ar.Tag)); g.Add(T(70, (short)((ar.Invisible ? 1 : 0) | (ar.IsConstant ? 2 : 0))));
                    if (!ar.IsDefaultAlignment) g.Add(T(74, (short)ar.vm)); break;
                case DBText t: Text(g, t, r12, "AcDbText"); if (!t.IsDefaultAlignment) g.Add(T(73, (short)t.vm)); break;
                case MText m:
                    Sub("AcDbMText"); g.Add(T(10, m.loc)); g.Add(T(40, m.h)); g.Add(T(41, m.w)); g.Add(T(71, (short)m.att));
                    var s = m.contents;
                    for (; s.Length > 250; s = s.Substring(250)) g.Add(T(3, s.Substring(0, 250)));
                    g.Add(T(1, s)); g.Add(T(7, m.style)); N(g, m.Normal); g.Add(T(50, m.rot)); break;
                case Polyline pl when r12:
                    g.Add(T(66, (short)1)); g.Add(T(10, new Point3d(0, 0, pl.Elevation))); g.Add(T(70, (short)(pl.Closed ? 1 : 0))); N(g, pl.Normal); break;
                case Polyline pl:
                    Sub("AcDbPolyline"); g.Add(T(90, pl.NumberOfVertices)); g.Add(T(70, (short)((pl.Closed ? 1 : 0) | (pl.Plinegen ? 128 : 0))));
                    bool cw = pl.vs.TrueForAll(v => v.S == pl.vs[0].S && v.E == pl.vs[0].S);
                    if (cw && pl.NumberOfVertices > 0) g.Add(T(43, pl.vs[0].S));
                    if (pl.Elevation != 0) g.Add(T(38, pl.Elevation));
                    foreach (var v in pl.vs)
                    {
                        g.Add(T(10, v.P));
                        if (!cw) { g.Add(T(40, v.S)); g.Add(T(41, v.E)); }
                        if (v.B != 0) g.Add(T(42, v.B));
                    }
                    N(g, pl.Normal); break;
                case Polyline2d p2:
                    Sub("AcDb2dPolyline"); g.Add(T(66, (short)1)); g.Add(T(10, new Point3d(0, 0, p2.Elevation)));
                    g.Add(T(70, (short)((p2.Closed ? 1 : 0) | (p2.PolyType == Poly2dType.FitCurvePoly ? 2 : p2.PolyType == Poly2dType.SimplePoly ? 0 : 4))));
                    if (p2.PolyType == Poly2dType.QuadSplinePoly || p2.PolyType == Poly2dType.CubicSplinePoly) g.Add(T(75, (short)(p2.PolyType == Poly2dType.QuadSplinePoly ? 5 : 6)));
                    N(g, p2.Normal); break;
                case Polyline3d p3:
                    Sub("AcDb3dPolyline"); g.Add(T(66, (short)1)); g.Add(T(10, Point3d.Origin));
                    g.Add(T(70, (short)(8 | (p3.Closed ? 1 : 0) | (p3.PolyType == Poly3dType.SimplePoly ? 0 : 4))));
                    if (p3.PolyType != Poly3dType.SimplePoly) g.Add(T(75, (short)(p3.PolyType == Poly3dType.QuadSplinePoly ? 5 : 6))); break;
                case Vertex2d v2:
                    Sub("AcDbVertex"); Sub("AcDb2dVertex"); g.Add(T(10, v2.pos));
                    if (v2.sw != 0) g.Add(T(40, v2.sw));
                    if (v2.ew != 0) g.Add(T(41, v2.ew));
                    if (v2.bulge != 0) g.Add(T(42, v2.bulge));
                    g.Add(T(70, (short)(v2.type == Vertex2dType.SplineFitVertex ? 8 : v2.type == Vertex2dType.SplineControlVertex ? 16 : v2.type == Vertex2dType.CurveFitVertex ? 1 : 0)));
                    if (v2.tangent != 0) g.Add(T(50, v2.tangent * D)); break;
                case PolylineVertex3d v3:
                    Sub("AcDbVertex"); Sub("AcDb3dPolylineVertex"); g.Add(T(10, v3.Position));
                    g.Add(T(70, (short)(32 | (v3.type == Vertex3dType.FitVertex ? 8 : v3.type == Vertex3dType.ControlVertex ? 16 : 0)))); break;
                case BlockReference br:
                    Sub("AcDbBlockReference"); if (br.Atts.Exists(x => !x.IsErased)) g.Add(T(66, (short)1));
                    g.Add(T(2, br.Name)); g.Add(T(10, br.Position));
                    if (br.ScaleFactors.X != 1) g.Add(T(41, br.ScaleFactors.X));
                    if (br.ScaleFactors.Y != 1) g.Add(T(42, br.ScaleFactors.Y));
                    if (br.ScaleFactors.Z != 1) g.Add(T(43, br.ScaleFactors.Z));
                    if (br.Rotation != 0) g.Add(T(50, br.Rotation * D));
                    N(g, br.Normal); break;
                case Hatch h:
                    Sub(h is MPolygon ? "AcDbMPolygon" : "AcDbHatch"); g.Add(T(10, new Point3d(0, 0, h.Elevation))); g.Add(T(210, Point3d.Origin + h.Normal)); g.Add(T(2, h.PatternName));
                    g.Add(T(70, (short)(h.IsSolidFill ? 1 : 0))); g.Add(T(71, (short)(h.Associative ? 1 : 0))); g.Add(T(91, h.loops.Count));
                    foreach (var l in h.loops)
                    {
                        // Every boundary loop goes out as a polyline loop with bulges (type bit 2
                        // added, 72 and 73 both 1), unlike AutoCAD, which writes edge loops as
                        // line, arc, ellipse or spline edges.
                        g.Add(T(92, (int)(l.Type | HatchLoopTypes.Polyline))); g.Add(T(72, (short)1)); g.Add(T(73, (short)1)); g.Add(T(93, l.Count));
                        foreach (var v in l) { g.Add(T(10, v.Vertex)); g.Add(T(42, v.Bulge)); }
                        g.Add(T(97, 0));
                    }
                    g.Add(T(75, (short)0)); g.Add(T(76, (short)h.ptype));
                    // Pattern angle and scale are written as fixed 0 and 1 with no pattern
                    // definition lines, unlike AutoCAD, which writes the hatch's own PatternAngle,
                    // PatternScale and pattern line data.
                    if (!h.IsSolidFill) { g.Add(T(52, 0.0)); g.Add(T(41, 1.0)); g.Add(T(77, (short)0)); g.Add(T(78, (short)0)); }
                    g.Add(T(98, 0)); break;
                case Face f:
                    Sub("AcDbFace"); for (short i = 0; i < 4; i++) g.Add(T(10 + i, f.GetVertexAt(i)));
                    int inv = 0; for (int i = 0; i < 4; i++) if (!f.vis[i]) inv |= 1 << i;
                    g.Add(T(70, (short)inv)); break;
                case Spline sp:
                    Sub("AcDbSpline"); g.Add(T(70, (short)((sp.closed ? 1 : 0) | (sp.weights.Count > 0 ? 4 : 0) | 8))); g.Add(T(71, (short)sp.degree));
                    g.Add(T(72, (short)sp.knots.Count)); g.Add(T(73, (short)sp.cps.Count)); g.Add(T(74, (short)sp.fits.Count));
                    foreach (var k in sp.knots) g.Add(T(40, k));
                    foreach (var w in sp.weights) g.Add(T(41, w));
                    foreach (var p in sp.cps) g.Add(T(10, p));
                    foreach (var p in sp.fits) g.Add(T(11, p)); break;
                case DBDictionary d:
                    Sub("AcDbDictionary"); g.Add(T(281, (short)1));
                    foreach (var p in d.E) if (!p.Value.IsErased) { g.Add(T(3, p.Key)); g.Add(T(350, p.Value)); }
                    break;
                case Xrecord x: Sub("AcDbXrecord"); g.Add(T(280, (short)1)); g.AddRange(x.data); break;
                case Layout lo:
                    // A layout gets an AcDbPlotSettings part holding only an empty group 1, unlike
                    // AutoCAD, which writes the full plot settings of the layout before its
                    // AcDbLayout part.
                    Sub("AcDbPlotSettings"); g.Add(T(1, "")); Sub("AcDbLayout"); g.Add(T(1, lo.LayoutName)); g.Add(T(70, (short)1)); g.Add(T(71, (short)lo.TabOrder)); g.Add(T(330, lo.Btr)); break;
                case Material mt: Sub("AcDbMaterial"); g.Add(T(1, mt.Name)); break;
                default: var fo = new DxfFiler(); o.DxfOutFields(fo); if (fo.Values.Count > 0) { Sub(o.ClassName); g.AddRange(fo.Values); } break;
            }
            if (o.Xd != null) g.AddRange(o.Xd);
            return g;
        }
        static void N(List<TypedValue> g, Vector3d n) { if (!n.IsEqualTo(Vector3d.ZAxis)) g.Add(T(210, Point3d.Origin + n)); }
        static void Text(List<TypedValue> g, DBText t, bool r12, string sub)
        {
            if (!r12) g.Add(T(100, "AcDbText"));
            g.Add(T(10, t.Position)); g.Add(T(40, t.Height)); g.Add(T(1, t.TextString));
            if (t.Rotation != 0) g.Add(T(50, t.Rotation * D));
            if (t.wf != 1) g.Add(T(41, t.wf));
            if (t.oblique != 0) g.Add(T(51, t.oblique * D));
            g.Add(T(7, t.TextStyleName));
            if (!t.IsDefaultAlignment) { g.Add(T(72, (short)t.hm)); g.Add(T(11, t.align)); }
            N(g, t.Normal);
            if (!r12) g.Add(T(100, sub));
        }

        // Objects written to OBJECTS: everything that is neither an entity nor part of the symbol tables.
        static bool IsObject(DBObject o) => !(o is Entity) && !(o is SymbolTable) && !(o is SymbolTableRecord) && !(o is DBVisualStyle) && !(o is DrawOrderTable);

        internal static void Write(Database db, string file, int precision, DwgVersion version)
        {
            bool r12 = version <= DwgVersion.AC1009;
            if (db.Extmin.X > db.Extmax.X) db.UpdateExt(true);
            var w = new Writer(precision, r12, db.Next);
            // The HEADER section carries only $ACADVER, $EXTMIN, $EXTMAX, $CLAYER, $LTSCALE,
            // $INSUNITS, $HANDLING and $HANDSEED, unlike AutoCAD, whose DXF out writes its full
            // set of header variables.
            w.P(0, "SECTION"); w.P(2, "HEADER");
            w.P(9, "$ACADVER"); w.P(1, r12 ? "AC1009" : "AC1015");
            w.P(9, "$EXTMIN"); w.V(10, db.Extmin); w.P(9, "$EXTMAX"); w.V(10, db.Extmax);
            w.P(9, "$CLAYER"); w.P(8, db.Clayer.O is LayerTableRecord cl ? cl.Name : "0");
            w.P(9, "$LTSCALE"); w.V(40, db.Ltscale);
            w.P(9, "$INSUNITS"); w.P(70, ((int)db.Insunits).ToString());
            w.P(9, "$HANDLING"); w.P(70, "1");
            w.P(9, "$HANDSEED"); w.P(5, "{HANDSEED}");
            w.P(0, "ENDSEC");

            // entity classes defined outside this assembly: DXF name, .NET type and assembly, for DXF in to make them again
            var custom = new List<Type>();
            foreach (var o in db.Objects) if (o is Entity && o.GetType().Assembly != typeof(Dxf).Assembly && !custom.Contains(o.GetType())) custom.Add(o.GetType());
            if (!r12 && custom.Count > 0)
            {
                w.P(0, "SECTION"); w.P(2, "CLASSES");
                // Each CLASS record holds the .NET full type name in group 2 and the assembly name
                // in group 3, unlike AutoCAD, which writes the C++ class name and the application
                // name there.
                foreach (var t in custom) { w.P(0, "CLASS"); w.P(1, DBObject.ClassOf(t).DxfName); w.P(2, t.FullName); w.P(3, t.Assembly.GetName().Name); w.P(90, "0"); w.P(280, "0"); w.P(281, "1"); }
                w.P(0, "ENDSEC");
            }

            // applications used by XData must be registered
            foreach (var o in db.Objects) if (o.Xd != null) foreach (var v in o.Xd) if (v.TypeCode == 1001) db.EnsureRegApp((string)v.Value);

            w.P(0, "SECTION"); w.P(2, "TABLES");
            var tables = new List<ObjectId> { db.ViewportTableId, db.LinetypeTableId, db.LayerTableId, db.TextStyleTableId, db.RegAppTableId };
            if (!r12) tables.Add(db.BlockTableId);
            foreach (var tid in tables)
            {
                var t = (SymbolTable)tid.O;
                string tn = t is BlockTable ? "BLOCK_RECORD" : t.DxfName;
                var recs = t.Recs.FindAll(i => !i.IsErased);
                w.P(0, "TABLE"); w.P(2, tn); w.P(5, t.Handle.ToString());
                if (!r12) { XDict(w, t); w.P(330, "0"); w.P(100, "AcDbSymbolTable"); }
                w.P(70, recs.Count.ToString());
                foreach (var id in recs)
                {
                    var r = (SymbolTableRecord)id.O;
                    w.P(0, tn); w.P(5, r.Handle.ToString());
                    if (!r12) { XDict(w, r); w.P(330, t.Handle.ToString()); w.P(100, "AcDbSymbolTableRecord"); w.P(100, "AcDb" + r.GetType().Name); }
                    w.P(2, r.Name);
                    Record(w, r, db);
                    if (r.Xd != null) foreach (var v in r.Xd) w.V(v.TypeCode, v.Value);
                }
                w.P(0, "ENDTAB");
            }
            w.P(0, "ENDSEC");

            w.P(0, "SECTION"); w.P(2, "BLOCKS");
            foreach (ObjectId id in db.BlockTable.Recs)
            {
                if (id.IsErased) continue;
                var b = (BlockTableRecord)id.O;
                bool ms = b.Name.Equals(BlockTableRecord.ModelSpace, StringComparison.OrdinalIgnoreCase), ps = b.Name.Equals(BlockTableRecord.PaperSpace, StringComparison.OrdinalIgnoreCase);
                if (r12 && b.IsLayout && !ms && !ps) continue;
                string bn = r12 && ms ? "$MODEL_SPACE" : r12 && ps ? "$PAPER_SPACE" : b.Name;
                w.P(0, "BLOCK"); w.P(5, w.NewHandle());
                if (!r12) { w.P(330, b.Handle.ToString()); w.P(100, "AcDbEntity"); }
                w.P(8, "0");
                if (!r12) w.P(100, "AcDbBlockBegin");
                w.P(2, bn); w.P(70, ((b.IsAnonymous ? 1 : 0) | (b.HasAttributeDefinitions ? 2 : 0) | (b.IsFromExternalReference ? 4 : 0)).ToString());
                w.V(10, b.Origin); w.P(3, bn); w.P(1, b.PathName);
                // Entities of layout blocks are written only for *Model_Space and *Paper_Space, in
                // ENTITIES below, so entities of any further paper-space layout block appear
                // nowhere in the file, unlike AutoCAD, which writes them inside that layout's
                // BLOCK definition.
                if (!b.IsLayout) foreach (var e in b.Ents) if (!e.IsErased) Entity(w, (Entity)e.O);
                w.P(0, "ENDBLK"); w.P(5, w.NewHandle());
                if (!r12) { w.P(330, b.Handle.ToString()); w.P(100, "AcDbEntity"); }
                w.P(8, "0");
                if (!r12) w.P(100, "AcDbBlockEnd");
            }
            w.P(0, "ENDSEC");

            w.P(0, "SECTION"); w.P(2, "ENTITIES");
            foreach (var n in new[] { BlockTableRecord.ModelSpace, BlockTableRecord.PaperSpace })
                if (db.BlockTable.Get(n).O is BlockTableRecord sp)
                    foreach (var e in sp.Ents) if (!e.IsErased) Entity(w, (Entity)e.O);
            w.P(0, "ENDSEC");

            if (!r12)
            {
                w.P(0, "SECTION"); w.P(2, "OBJECTS");
                w.Obj(Groups(db.NOD, false));
                foreach (var o in db.Objects)
                    if (!o.IsErased && o != db.NOD && IsObject(o) && !o.OwnerId.IsEffectivelyErased) w.Obj(Groups(o, false));
                w.P(0, "ENDSEC");
            }
            w.P(0, "EOF");
            File.WriteAllText(file, w.S.ToString().Replace("{HANDSEED}", w.NewHandle()), r12 ? Encoding.Default : new UTF8Encoding(false));
        }

        static void XDict(Writer w, DBObject o)
        {
            if (!o.ExtDict.IsNull && !o.ExtDict.IsErased) { w.P(102, "{ACAD_XDICTIONARY"); w.V(360, o.ExtDict); w.P(102, "}"); }
        }

        static void Record(Writer w, SymbolTableRecord r, Database db)
        {
            switch (r)
            {
                case LayerTableRecord l:
                    w.P(70, ((l.IsFrozen ? 1 : 0) | (l.IsLocked ? 4 : 0)).ToString());
                    w.P(62, ((l.IsOff ? -1 : 1) * (l.Color.ColorIndex == 0 ? 7 : l.Color.ColorIndex)).ToString());
                    if (l.Color.ColorMethod == ColorMethod.ByColor && !w.R12) w.P(420, ((l.Color.Red << 16) | (l.Color.Green << 8) | l.Color.Blue).ToString());
                    w.P(6, db.LinetypeTable.NameOf(l.linetype));
                    if (!w.R12) { w.P(290, l.IsPlottable ? "1" : "0"); w.P(370, ((int)l.LineWeight).ToString()); }
                    if (l.Description.Length > 0 && !w.R12) { w.P(1001, "AcAecLayerStandard"); w.P(1000, ""); w.P(1000, l.Description); }
                    break;
                case LinetypeTableRecord lt:
                    // Each dash goes out as a plain dash with element flag 74 of 0, so no shape or
                    // text elements are written, unlike AutoCAD, which writes those of complex
                    // linetypes.
                    w.P(70, "0"); w.P(3, lt.desc); w.P(72, "65"); w.P(73, lt.Dashes.Count.ToString()); w.V(40, lt.length);
                    foreach (var d in lt.Dashes) { w.V(49, d); if (!w.R12) w.P(74, "0"); }
                    break;
                // Every text style is written with fixed height 0, width factor 1, oblique angle
                // 0, flags 0, last height 2.5 and an empty big-font file, whatever the record
                // holds, unlike AutoCAD, which writes the record's own values.
                case TextStyleTableRecord ts: w.P(70, "0"); w.V(40, 0.0); w.V(41, 1.0); w.V(50, 0.0); w.P(71, "0"); w.V(42, 2.5); w.P(3, ts.FileName); w.P(4, ""); break;
                case BlockTableRecord b: if (!b.layout.IsNull) w.P(340, b.layout.Handle.ToString()); break;
                case ViewportTableRecord vp:
                    w.P(70, "0"); w.V(10, Point2d.Origin); w.V(11, new Point2d(1, 1)); w.V(12, vp.CenterPoint);
                    w.V(16, Point3d.Origin + vp.ViewDirection); w.V(17, vp.Target); w.V(40, vp.Height); w.V(41, vp.Height == 0 ? 1 : vp.Width / vp.Height); w.V(51, vp.ViewTwist * D); break;
                default: w.P(70, "0"); break;
            }
        }

        static void Entity(Writer w, Entity e)
        {
            // Regions, 3D solids, viewports and aligned dimensions are left out of the file
            // entirely, unlike AutoCAD, which writes each of them as an entity.
            if (e is Region || e is Solid3d || e is Viewport || e is AlignedDimension) return;
            if (e is Polyline pl && w.R12)
            {
                w.Obj(Groups(pl, true));
                foreach (var v in pl.vs)
                {
                    w.P(0, "VERTEX"); w.P(5, w.NewHandle()); w.P(8, pl.layer); w.V(10, new Point3d(v.P.X, v.P.Y, pl.Elevation));
                    if (v.S != 0) w.V(40, v.S);
                    if (v.E != 0) w.V(41, v.E);
                    if (v.B != 0) w.V(42, v.B);
                    w.P(70, "0");
                }
                w.P(0, "SEQEND"); w.P(5, w.NewHandle()); w.P(8, pl.layer);
                return;
            }
            w.Obj(Groups(e, w.R12));
            IEnumerable<Entity> subs = e is Polyline2d p2 ? p2.Verts.ConvertAll(v => (Entity)v) : e is Polyline3d p3 ? p3.Verts.ConvertAll(v => (Entity)v)
                : e is BlockReference br && br.Atts.Exists(a => !a.IsErased) ? br.Atts.ConvertAll(a => (Entity)a) : null;
            if (subs == null) return;
            foreach (var s in subs) if (!s.IsErased) w.Obj(Groups(s, w.R12));
            w.P(0, "SEQEND"); w.P(5, w.NewHandle());
            if (!w.R12) { w.P(330, e.Handle.ToString()); w.P(100, "AcDbEntity"); }
            w.P(8, e.layer);
        }

        class Writer
        {
            public readonly StringBuilder S = new StringBuilder();
            public readonly bool R12; readonly string fmt; long next;
            public Writer(int precision, bool r12, long next) { R12 = r12; fmt = "0.0" + new string('#', Math.Max(0, Math.Min(16, precision) - 1)); this.next = next; }
            public string NewHandle() => (next++).ToString("X");
            public void P(int c, string v) { S.Append(c.ToString().PadLeft(3)).Append("\r\n").Append(v).Append("\r\n"); }
            string F(double d) => d != 0 && Math.Abs(d) < 1e-6 ? d.ToString("R", Inv) : d.ToString(fmt, Inv);
            public void V(int c, object v)
            {
                switch (v)
                {
                    case Point3d p: P(c, F(p.X)); P(c + 10, F(p.Y)); P(c + 20, F(p.Z)); break;
                    case Point2d p: P(c, F(p.X)); P(c + 10, F(p.Y)); break;
                    case double d: P(c, F(d)); break;
                    case ObjectId id: P(c, id.IsNull ? "0" : id.Handle.ToString()); break;
                    case bool b: P(c, b ? "1" : "0"); break;
                    case byte[] bs: P(c, BitConverter.ToString(bs).Replace("-", "")); break;
                    default: P(c, Convert.ToString(v, Inv)); break;
                }
            }
            public void Obj(List<TypedValue> g) { foreach (var t in g) if (!(R12 && (t.TypeCode == 330 || t.TypeCode == 100))) V(t.TypeCode, t.Value); }
        }

        // ---------- reading ----------

        class Rec
        {
            public string Type; public readonly List<KeyValuePair<int, string>> G = new List<KeyValuePair<int, string>>();
            public string S(int c, string d = "") { foreach (var p in G) if (p.Key == c) return p.Value; return d; }
            public bool Has(int c) => G.Exists(p => p.Key == c);
            public double R(int c, double d = 0) => Has(c) ? double.Parse(S(c), NumberStyles.Float, Inv) : d;
            public int I(int c, int d = 0) => Has(c) ? (int)long.Parse(S(c).Trim(), Inv) : d;
            public Point3d P(int c) => new Point3d(R(c), R(c + 10), R(c + 20));
            public Vector3d N() => Has(210) ? P(210).GetAsVector() : Vector3d.ZAxis;
            public long H => Has(5) ? Convert.ToInt64(S(5), 16) : Has(105) ? Convert.ToInt64(S(105), 16) : 0;
            // Own groups: those before the XData.
            public Rec Own() { int x = G.FindIndex(p => p.Key == 1001); if (x < 0) return this; var o = new Rec { Type = Type }; o.G.AddRange(G.GetRange(0, x)); return o; }
        }

        static List<Rec> Parse(string file)
        {
            var lines = File.ReadAllLines(file, Encoding.Default);
            var all = new List<Rec>(); Rec cur = null;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                if (!int.TryParse(lines[i].Trim(), out int c)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidDxfCode, file + ": line " + (i + 1));
                string v = lines[i + 1];
                if (c == 0) { cur = new Rec { Type = v.Trim() }; all.Add(cur); }
                else if (c != 999) cur?.G.Add(new KeyValuePair<int, string>(c, c < 10 || c >= 1000 && c < 1010 || c >= 300 && c < 310 ? v : v.Trim()));
            }
            return all;
        }

        // Typed value of one group as AutoCAD hands it out.
        static object Typed(int c, string v)
        {
            if (c >= 10 && c < 60 || c >= 110 && c < 150 || c >= 210 && c < 240 || c >= 460 && c < 470 || c >= 1010 && c < 1060) return double.Parse(v, NumberStyles.Float, Inv);
            if (c >= 60 && c < 80 || c >= 170 && c < 180 || c >= 270 && c < 290 || c >= 370 && c < 390 || c >= 400 && c < 410 || c >= 1060 && c <= 1070) return short.Parse(v, Inv);
            if (c >= 90 && c < 100 || c >= 420 && c < 430 || c >= 440 && c < 460 || c == 1071) return int.Parse(v, Inv);
            if (c >= 160 && c < 170) return long.Parse(v, Inv);
            if (c >= 290 && c < 300) return v.Trim() == "1";
            if (c >= 310 && c < 320 || c == 1004) { var b = new byte[v.Length / 2]; for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(v.Substring(2 * i, 2), 16); return b; }
            return v;
        }

        // Groups to TypedValues: point groups (x,y[,z]) fold into Point3d; reference groups 330-369/390 become ObjectIds once all is read.
        static List<TypedValue> Values(List<KeyValuePair<int, string>> g, int from, Dictionary<string, DBObject> byHandle, List<Action> later)
        {
            var r = new List<TypedValue>();
            for (int i = from; i < g.Count; i++)
            {
                int c = g[i].Key;
                if (c >= 10 && c < 20 || c >= 110 && c < 120 || c >= 210 && c < 220 || c >= 1010 && c < 1020)
                {
                    double x = double.Parse(g[i].Value, NumberStyles.Float, Inv), y = 0, z = 0;
                    if (i + 1 < g.Count && g[i + 1].Key == c + 10) y = double.Parse(g[++i].Value, NumberStyles.Float, Inv);
                    if (i + 1 < g.Count && g[i + 1].Key == c + 20) z = double.Parse(g[++i].Value, NumberStyles.Float, Inv);
                    r.Add(T(c, new Point3d(x, y, z)));
                }
                else if (c >= 330 && c < 370 || c >= 390 && c < 400)
                {
                    int k = r.Count; string h = g[i].Value;
                    r.Add(T(c, ObjectId.Null));
                    later.Add(() => { if (byHandle.TryGetValue(h, out var o)) r[k] = T(c, o.ObjectId); });
                }
                else r.Add(T(c, Typed(c, g[i].Value)));
            }
            return r;
        }

        internal static void Read(Database db, string file)
        {
            var recs = Parse(file);
            db.ResetEmpty();
            long max = 0;
            foreach (var r in recs) max = Math.Max(max, r.H);
            db.Next = max + 1;
            var byHandle = new Dictionary<string, DBObject>(StringComparer.OrdinalIgnoreCase);
            var later = new List<Action>();
            var header = new Dictionary<string, Rec>();
            var classes = new Dictionary<string, Rec>();
            void Reg(DBObject o, Rec r, ObjectId owner)
            {
                db.Register(o, owner, r.H);
                byHandle[o.Handle.ToString()] = o;
                Common(o, r, byHandle, later);
            }
            string section = null;
            BlockTableRecord block = null;
            SymbolTable table = null;
            Entity parent = null;
            DBDictionary nod = null;
            bool r12 = false;
            foreach (var r in recs)
            {
                if (r.Type == "SECTION") { section = r.S(2); if (section != "HEADER") continue; }
                if (r.Type == "ENDSEC") { section = null; continue; }
                if (section == "HEADER")
                {
                    var cur = new Rec();
                    foreach (var p in r.G) { if (p.Key == 9) header[p.Value] = cur = new Rec(); else cur.G.Add(p); }
                    r12 = header.TryGetValue("$ACADVER", out var av) && string.CompareOrdinal(av.S(1), "AC1012") < 0;
                    continue;
                }
                if (section == "CLASSES") { if (r.Type == "CLASS") classes[r.S(1)] = r; continue; }
                if (section == "TABLES")
                {
                    if (r.Type == "TABLE") { table = NewTable(r.S(2)); if (table != null) { db.RegisterRoot(table, r.H); byHandle[table.Handle.ToString()] = table; Common(table, r, byHandle, later); } continue; }
                    if (r.Type == "ENDTAB") { table = null; continue; }
                    var rec = table == null ? null : TableRecord(r);
                    if (rec == null || table.Has(rec.name)) continue;
                    Reg(rec, r, table.ObjectId);
                    table.Recs.Add(rec.ObjectId);
                    if (rec is BlockTableRecord bt && r.Has(340)) { string h = r.S(340); later.Add(() => { if (byHandle.TryGetValue(h, out var lo)) bt.layout = lo.ObjectId; }); }
                    continue;
                }
                if (section == "BLOCKS" && r.Type == "BLOCK")
                {
                    var bt = db.EnsureTables().BlockTable;
                    string name = r.S(2);
                    if (name.Equals("$MODEL_SPACE", StringComparison.OrdinalIgnoreCase)) name = BlockTableRecord.ModelSpace;
                    if (name.Equals("$PAPER_SPACE", StringComparison.OrdinalIgnoreCase)) name = BlockTableRecord.PaperSpace;
                    if (!bt.Has(name)) db.Quiet(bt, new BlockTableRecord { name = name });
                    block = (BlockTableRecord)bt.Get(name).O;
                    block.Origin = r.P(10); block.PathName = r.S(1);
                    continue;
                }
                if (section == "BLOCKS" && r.Type == "ENDBLK") { block = null; continue; }
                if (section == "BLOCKS" || section == "ENTITIES")
                {
                    if (r.Type == "SEQEND") { parent = null; continue; }
                    var e = NewEntity(r.Own(), db, later, x => Custom(x, classes, byHandle, later));
                    if (parent != null && (r.Type == "VERTEX" || r.Type == "ATTRIB"))
                    {
                        if (parent is Polyline2d p2 && e is Vertex2d v2) { p2.Verts.Add(v2); Reg(v2, r, p2.ObjectId); }
                        else if (parent is Polyline3d p3 && e is PolylineVertex3d v3) { p3.Verts.Add(v3); Reg(v3, r, p3.ObjectId); }
                        else if (parent is BlockReference br && e is AttributeReference ar) { br.Atts.Add(ar); Reg(ar, r, br.ObjectId); }
                        else if (parent is Polyline lw && e is Vertex2d lv) lw.vs.Add(new Polyline.V { P = new Point2d(lv.pos.X, lv.pos.Y), B = lv.bulge, S = lv.sw, E = lv.ew });
                        continue;
                    }
                    if (e == null) continue;
                    // like AutoCAD (PLINETYPE 2), simple 2D polylines of an R12 file become lightweight polylines
                    if (r12 && e is Polyline2d o2 && o2.PolyType == Poly2dType.SimplePoly)
                    {
                        var lp = new Polyline { Normal = o2.Normal, Elevation = o2.Elevation, Closed = o2.closed };
                        lp.SetPropertiesFrom(o2); e = lp;
                    }
                    var bt = db.EnsureTables().BlockTable;
                    string sn = r.I(67) == 1 ? BlockTableRecord.PaperSpace : BlockTableRecord.ModelSpace;
                    if (block == null && !bt.Has(sn)) db.Quiet(bt, new BlockTableRecord { name = sn });
                    var owner = block ?? (BlockTableRecord)bt.Get(sn).O;
                    Reg(e, r, owner.ObjectId);
                    owner.Ents.Add(e.ObjectId);
                    parent = e is Polyline2d || e is Polyline3d || e is BlockReference && r.I(66) == 1 || e is Polyline && r.Type == "POLYLINE" ? e : null;
                    continue;
                }
                if (section == "OBJECTS")
                {
                    DBObject o = NewObject(r, later, byHandle);
                    if (o == null) continue;
                    Reg(o, r, ObjectId.Null);
                    if (nod == null && o is DBDictionary d0) nod = d0;
                    string oh = r.S(330);
                    later.Insert(0, () => { if (byHandle.TryGetValue(oh, out var ow)) o.OwnerId = ow.ObjectId; });
                }
            }
            foreach (var a in later) a();
            if (nod != null) db.SetNod(nod);
            db.EnsureDefaults();
            // layers that entities name but the file does not list are made, as AutoCAD does
            foreach (var o in db.Objects)
                if (o is Entity e && !db.LayerTable.Has(e.layer)) db.Quiet(db.LayerTable, new LayerTableRecord { name = e.layer });
            // Of the header, only $CLAYER, $INSUNITS, $LTSCALE, $EXTMIN with $EXTMAX, and
            // $HANDSEED are applied here, besides $ACADVER choosing the R12 handling; every other
            // header variable is read and dropped, unlike AutoCAD, which takes over the file's
            // header.
            if (header.TryGetValue("$CLAYER", out var hc) && db.LayerTable.Has(hc.S(8))) db.Clayer = db.LayerTable.Get(hc.S(8));
            if (header.TryGetValue("$INSUNITS", out var hu)) db.Insunits = (UnitsValue)hu.I(70);
            if (header.TryGetValue("$LTSCALE", out var hl)) db.Ltscale = hl.R(40, 1);
            if (header.TryGetValue("$EXTMIN", out var h1) && header.TryGetValue("$EXTMAX", out var h2)) { db.Extmin = h1.P(10); db.Extmax = h2.P(10); }
            if (db.Extmin.X > db.Extmax.X) db.UpdateExt(true);
            if (header.TryGetValue("$HANDSEED", out var hs)) db.Next = Math.Max(db.Next, Convert.ToInt64(hs.S(5), 16));
            foreach (var o in db.Objects) o.Om = OpenMode.ForRead;
        }

        // Extension dictionary reference and XData, common to all objects.
        static void Common(DBObject o, Rec r, Dictionary<string, DBObject> byHandle, List<Action> later)
        {
            for (int i = 0; i + 1 < r.G.Count; i++)
                if (r.G[i].Key == 102 && r.G[i].Value == "{ACAD_XDICTIONARY" && r.G[i + 1].Key == 360)
                {
                    string h = r.G[i + 1].Value;
                    later.Add(() => { if (byHandle.TryGetValue(h, out var d)) { o.ExtDict = d.ObjectId; d.OwnerId = o.ObjectId; } });
                }
            int x = r.G.FindIndex(p => p.Key == 1001);
            if (x < 0) return;
            if (o is LayerTableRecord l && r.S(1001) == "AcAecLayerStandard")
            {
                var s = r.G.FindAll(p => p.Key == 1000);
                if (s.Count > 1) l.Description = s[1].Value;
            }
            else o.Xd = Values(r.G, x, byHandle, later);
        }

        static SymbolTable NewTable(string name)
        {
            switch (name)
            {
                case "LAYER": return new LayerTable();
                case "LTYPE": return new LinetypeTable();
                case "STYLE": return new TextStyleTable();
                case "APPID": return new RegAppTable();
                case "VPORT": return new ViewportTable();
                case "BLOCK_RECORD": return new BlockTable();
            }
            return null;
        }

        static SymbolTableRecord TableRecord(Rec r)
        {
            SymbolTableRecord s;
            int f = r.I(70);
            switch (r.Type)
            {
                case "LAYER":
                    var l = new LayerTableRecord { IsFrozen = (f & 1) != 0, IsLocked = (f & 4) != 0, IsOff = r.I(62, 7) < 0, linetype = r.S(6, "Continuous"), IsPlottable = r.I(290, 1) != 0 };
                    l.color = r.Has(420) ? Color.FromRgb((byte)(r.I(420) >> 16), (byte)(r.I(420) >> 8), (byte)r.I(420)) : Color.FromColorIndex(ColorMethod.ByAci, (short)Math.Abs(r.I(62, 7)));
                    if (r.Has(370)) l.LineWeight = (LineWeight)r.I(370);
                    s = l; break;
                case "LTYPE":
                    var lt = new LinetypeTableRecord { desc = r.S(3), length = r.R(40) };
                    foreach (var p in r.G) if (p.Key == 49) lt.Dashes.Add(double.Parse(p.Value, Inv));
                    s = lt; break;
                case "STYLE": s = new TextStyleTableRecord { FileName = r.S(3) }; break;
                case "APPID": s = new RegAppTableRecord(); break;
                case "BLOCK_RECORD": s = new BlockTableRecord(); break;
                case "VPORT":
                    double h = r.R(40, 100);
                    s = new ViewportTableRecord
                    {
                        CenterPoint = new Point2d(r.R(12), r.R(22)), ViewDirection = r.Has(16) ? r.P(16).GetAsVector() : Vector3d.ZAxis,
                        Target = r.P(17), Height = h, Width = h * r.R(41, 1.5), ViewTwist = r.R(51) / D
                    };
                    break;
                default: return null;
            }
            s.name = r.S(2);
            return s;
        }

        static void TextFrom(DBText t, Rec r)
        {
            t.pos = r.P(10); t.height = r.R(40, 2.5); t.text = r.S(1); t.rot = r.R(50) / D; t.wf = r.R(41, 1); t.oblique = r.R(51) / D;
            t.style = r.S(7, "Standard"); t.hm = (TextHorizontalMode)r.I(72); t.vm = (TextVerticalMode)(r.Type == "TEXT" ? r.I(73) : r.I(74));
            t.align = r.Has(11) ? r.P(11) : t.pos; t.Normal = r.N();
        }

        // An entity of a class listed in CLASSES (its type found by name, else in <assembly>.dll in the current folder): made by
        // its parameterless constructor; its own groups, those after its last subclass marker, go to its DxfInFields.
        static Entity Custom(Rec r, Dictionary<string, Rec> classes, Dictionary<string, DBObject> byHandle, List<Action> later)
        {
            if (!classes.TryGetValue(r.Type, out var c)) return null;
            var t = Type.GetType(c.S(2) + ", " + c.S(3));
            string f = Path.Combine(Directory.GetCurrentDirectory(), c.S(3) + ".dll");
            if (t == null && File.Exists(f)) t = System.Reflection.Assembly.LoadFrom(f).GetType(c.S(2));
            if (t == null || !typeof(Entity).IsAssignableFrom(t)) return null;
            var e = (Entity)Activator.CreateInstance(t, true);
            e.DxfInFields(new DxfFiler(Values(r.G, r.G.FindLastIndex(p => p.Key == 100) + 1, byHandle, later)));
            return e;
        }

        static Entity NewEntity(Rec r, Database db, List<Action> later, Func<Rec, Entity> custom)
        {
            Entity e;
            switch (r.Type)
            {
                case "LINE": e = new Line(r.P(10), r.P(11)) { Normal = r.N() }; break;
                case "POINT": e = new DBPoint(r.P(10)) { Normal = r.N() }; break;
                case "CIRCLE": e = new Circle(r.P(10), r.N(), r.R(40)); break;
                case "ARC": e = new Arc(r.P(10), r.N(), r.R(40), r.R(50) / D, r.R(51) / D); break;
                case "ELLIPSE": e = new Ellipse(r.P(10), r.N(), r.P(11).GetAsVector(), r.R(40, 1), r.R(41), r.R(42, 2 * Math.PI)); break;
                case "TEXT": var t = new DBText(); TextFrom(t, r); e = t; break;
                case "ATTRIB":
                    var ar = new AttributeReference(); TextFrom(ar, r); ar.Tag = r.S(2); ar.Invisible = (r.I(70) & 1) != 0; ar.IsConstant = (r.I(70) & 2) != 0; e = ar; break;
                case "ATTDEF":
                    var ad = new AttributeDefinition(); TextFrom(ad, r); ad.Tag = r.S(2); ad.Prompt = r.S(3); ad.Invisible = (r.I(70) & 1) != 0; ad.Constant = (r.I(70) & 2) != 0; e = ad; break;
                case "MTEXT":
                    var m = new MText { loc = r.P(10), h = r.R(40, 2.5), w = r.R(41), att = r.I(71, 1), Normal = r.N(), style = r.S(7, "Standard") };
                    var sb = new StringBuilder(); foreach (var p in r.G) if (p.Key == 3) sb.Append(p.Value); sb.Append(r.S(1));
                    m.contents = sb.ToString();
                    m.rot = r.Has(50) ? r.R(50) : r.Has(11) ? Ocs.Angle(r.P(11).GetAsVector(), m.Normal) : 0;
                    e = m; break;
                case "LWPOLYLINE":
                    var pl = new Polyline { Normal = r.N(), Elevation = r.R(38) };
                    double cw = r.R(43);
                    foreach (var p in r.G)
                    {
                        if (p.Key == 10) { pl.vs.Add(new Polyline.V { P = new Point2d(double.Parse(p.Value, Inv), 0), S = cw, E = cw }); continue; }
                        int n = pl.vs.Count;
                        if (n == 0) continue;
                        var v = pl.vs[n - 1];
                        if (p.Key == 20) v.P = new Point2d(v.P.X, double.Parse(p.Value, Inv));
                        else if (p.Key == 40) v.S = double.Parse(p.Value, Inv);
                        else if (p.Key == 41) v.E = double.Parse(p.Value, Inv);
                        else if (p.Key == 42) v.B = double.Parse(p.Value, Inv);
                        pl.vs[n - 1] = v;
                    }
                    pl.Closed = (r.I(70) & 1) != 0; pl.Plinegen = (r.I(70) & 128) != 0; e = pl; break;
                case "POLYLINE":
                    int pf = r.I(70);
                    if ((pf & 8) != 0) e = new Polyline3d { closed = (pf & 1) != 0, PolyType = (pf & 4) == 0 ? Poly3dType.SimplePoly : r.I(75) == 5 ? Poly3dType.QuadSplinePoly : Poly3dType.CubicSplinePoly };
                    else if ((pf & 80) != 0) return null;
                    else e = new Polyline2d
                    {
                        closed = (pf & 1) != 0, Elevation = r.P(10).Z, Normal = r.N(),
                        PolyType = (pf & 2) != 0 ? Poly2dType.FitCurvePoly : (pf & 4) == 0 ? Poly2dType.SimplePoly : r.I(75) == 5 ? Poly2dType.QuadSplinePoly : Poly2dType.CubicSplinePoly
                    };
                    break;
                case "VERTEX":
                    int vf = r.I(70);
                    if ((vf & 32) != 0) e = new PolylineVertex3d(r.P(10)) { type = (vf & 16) != 0 ? Vertex3dType.ControlVertex : (vf & 8) != 0 ? Vertex3dType.FitVertex : Vertex3dType.SimpleVertex };
                    else e = new Vertex2d(r.P(10), r.R(42), r.R(40), r.R(41), r.R(50) / D)
                    { type = (vf & 16) != 0 ? Vertex2dType.SplineControlVertex : (vf & 8) != 0 ? Vertex2dType.SplineFitVertex : (vf & 1) != 0 ? Vertex2dType.CurveFitVertex : Vertex2dType.SimpleVertex };
                    break;
                case "INSERT":
                    var br = new BlockReference(r.P(10), ObjectId.Null) { Rotation = r.R(50) / D, ScaleFactors = new Scale3d(r.R(41, 1), r.R(42, 1), r.R(43, 1)), Normal = r.N() };
                    string bn = r.S(2);
                    later.Add(() => br.btr = db.BlockTable.Get(bn));
                    e = br; break;
                case "HATCH":
                case "MPOLYGON":
                    var h = r.Type == "HATCH" ? new Hatch() : new MPolygon();
                    h.Elevation = r.P(10).Z; h.Normal = r.N(); h.Associative = r.I(71) == 1;
                    h.SetHatchPattern((HatchPatternType)r.I(76, 1), r.S(2, "SOLID"));
                    ReadLoops(h, r);
                    e = h; break;
                case "3DFACE":
                    int inv = r.I(70);
                    e = new Face(r.P(10), r.P(11), r.P(12), r.Has(13) ? r.P(13) : r.P(12), (inv & 1) == 0, (inv & 2) == 0, (inv & 4) == 0, (inv & 8) == 0); break;
                case "3DSOLID": e = Solid3d.FromDxf(r.G.FindAll(p => p.Key == 1).ConvertAll(p => p.Value)); break;
                case "SPLINE":
                    var sp = new Spline { degree = r.I(71, 3), closed = (r.I(70) & 1) != 0 };
                    for (int i = 0; i < r.G.Count; i++)
                    {
                        var p = r.G[i];
                        if (p.Key == 40) sp.knots.Add(double.Parse(p.Value, Inv));
                        else if (p.Key == 41) sp.weights.Add(double.Parse(p.Value, Inv));
                        else if ((p.Key == 10 || p.Key == 11) && i + 2 < r.G.Count)
                            (p.Key == 10 ? sp.cps : sp.fits).Add(new Point3d(double.Parse(p.Value, Inv), double.Parse(r.G[i + 1].Value, Inv), r.G[i + 2].Key == p.Key + 20 ? double.Parse(r.G[i + 2].Value, Inv) : 0));
                    }
                    e = sp; break;
                default: e = custom(r); if (e == null) return null; break;
            }
            e.layer = r.S(8, "0"); e.linetype = r.S(6, "BYLAYER"); e.aci = (short)r.I(62, 256);
            if (r.Has(420)) { int c = r.I(420); e.trueColor = Color.FromRgb((byte)(c >> 16), (byte)(c >> 8), (byte)c); }
            if (r.Has(370)) e.lineWeight = (LineWeight)r.I(370);
            e.ltScale = r.R(48, 1); e.visible = r.I(60) == 0;
            if (r.Has(440)) { int a = r.I(440); e.transparency = (a & 0x02000000) != 0 ? new Transparency((byte)a) : new Transparency(TransparencyMethod.ByBlock); }
            return e;
        }

        // Boundary loops: polyline loops (92 with bit 2) and edge loops of lines and arcs.
        static void ReadLoops(Hatch h, Rec r)
        {
            var g = r.G; int i = g.FindIndex(p => p.Key == 91);
            if (i < 0) return;
            int n = int.Parse(g[i].Value, Inv); i++;
            double Num(int k) => double.Parse(g[k].Value, Inv);
            void Next(int c) { while (i < g.Count && g[i].Key != c) i++; }
            for (int l = 0; l < n; l++)
            {
                Next(92); if (i >= g.Count) return;
                var loop = new MPolygonLoop { Type = (HatchLoopTypes)int.Parse(g[i].Value, Inv) };
                Next(93); int count = int.Parse(g[i].Value, Inv);
                for (int k = 0; k < count; k++)
                {
                    if (((int)loop.Type & 2) != 0)
                    {
                        Next(10); var pt = new Point2d(Num(i), Num(i + 1)); i += 2;
                        loop.Add(new BulgeVertex(pt, i < g.Count && g[i].Key == 42 ? Num(i) : 0));
                        continue;
                    }
                    Next(72); int type = int.Parse(g[i].Value, Inv);
                    Next(10); var a = new Point2d(Num(i), Num(i + 1));
                    // Only line (type 1) and arc (type 2) edges add a vertex: a line edge its
                    // start point with no bulge, an arc its start point and bulge; elliptic-arc
                    // and spline edges add nothing, unlike AutoCAD, which reads those edge types
                    // as well.
                    if (type == 1) loop.Add(new BulgeVertex(a, 0));
                    else if (type == 2)
                    {
                        // clockwise arcs are stored mirrored: angles count clockwise
                        double rad = Num(i + 2), st = Num(i + 3) / D, en = Num(i + 4) / D, cc = Num(i + 5) != 0 ? 1 : -1;
                        double sw = en - st; while (sw <= 0) sw += 2 * Math.PI;
                        loop.Add(new BulgeVertex(new Point2d(a.X + rad * Math.Cos(cc * st), a.Y + rad * Math.Sin(cc * st)), cc * Math.Tan(sw / 4)));
                    }
                    i++;
                }
                h.loops.Add(loop);
            }
        }

        static DBObject NewObject(Rec r, List<Action> later, Dictionary<string, DBObject> byHandle)
        {
            switch (r.Type)
            {
                case "DICTIONARY":
                case "ACDBDICTIONARYWDFLT":
                    var d = new DBDictionary();
                    string key = null;
                    foreach (var p in r.Own().G)
                    {
                        if (p.Key == 3) key = p.Value;
                        else if ((p.Key == 350 || p.Key == 360) && key != null)
                        {
                            string k = key, h = p.Value;
                            later.Add(() => { if (byHandle.TryGetValue(h, out var o)) d.E.Add(new KeyValuePair<string, ObjectId>(k, o.ObjectId)); });
                            key = null;
                        }
                    }
                    return d;
                case "VLO-VL":
                case "XRECORD":
                    var own = r.Own();
                    int st = own.G.FindIndex(p => p.Key == 280);
                    int from = st >= 0 ? st + 1 : own.G.FindLastIndex(p => p.Key == 100 || p.Key == 330 || p.Key == 5 || p.Key == 102) + 1;
                    { var xr = r.Type == "VLO-VL" ? new Autodesk.AutoCAD.Interop.VloVl() : new Xrecord(); xr.data = Values(own.G, from, byHandle, later); return xr; }
                case "LAYOUT":
                    var ls = r.G.FindAll(p => p.Key == 1);
                    var lo = new Layout { LayoutName = ls.Count > 1 ? ls[1].Value : ls.Count > 0 ? ls[0].Value : "", TabOrder = r.I(71) };
                    var bh = r.G.FindAll(p => p.Key == 330);
                    if (bh.Count > 1) { string h = bh[1].Value; later.Add(() => { if (byHandle.TryGetValue(h, out var b)) lo.Btr = b.ObjectId; }); }
                    return lo;
                case "MATERIAL": return new Material { name = r.S(1) };
            }
            return null;
        }
    }
}
