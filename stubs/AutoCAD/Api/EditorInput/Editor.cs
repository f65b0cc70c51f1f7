// Stand-in for the AutoCAD .NET API (AcMgd EditorInput): the command-line editor of a document. Messages go to the host's
// standard output; prompts are answered by the host's next input line; selections work on the in-memory database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.EditorInput
{
    public sealed class Editor
    {
        static readonly CultureInfo CI = CultureInfo.InvariantCulture;
        SelectionSet implied, previous;
        Point3d last;
        internal Editor(Document d) { Document = d; }
        public Document Document { get; }
        public event PointMonitorEventHandler PointMonitor;
        public event SelectionAddedEventHandler SelectionAdded;

        public void WriteMessage(string message) { Console.Write(message); Console.Out.Flush(); }
        public void WriteMessage(string format, params object[] args) => WriteMessage(args == null || args.Length == 0 ? format : string.Format(format, args));

        // ----- prompts: each reads one input line (or a fed argument) -----
        // The input is echoed after the prompt, as on AutoCAD's command line; the next message starts a new line.
        string Ask(string text, bool whole = false)
        {
            WriteMessage(text.StartsWith("\n") || text.StartsWith("\r") ? text : "\n" + text);
            string s = Host.Next(whole);
            if (s != null) WriteMessage(s);
            return s;
        }
        static bool IsCancel(string s) => s == null || s.Equals("*cancel*", StringComparison.OrdinalIgnoreCase) || s == "^C";

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));
        public PromptResult GetString(PromptStringOptions o)
        {
            string s = Ask(o.Text + (o.UseDefaultValue && o.DefaultValue.Length > 0 ? " <" + o.DefaultValue + ">: " : ""), o.AllowSpaces);
            if (IsCancel(s)) return new PromptResult(PromptStatus.Cancel, null);
            if (s.Length == 0 && o.UseDefaultValue) s = o.DefaultValue;
            var k = o.Keywords.Match(s);
            return k != null ? new PromptResult(PromptStatus.Keyword, k.GlobalName) : new PromptResult(PromptStatus.OK, s);
        }

        public PromptResult GetKeywords(string message, params string[] globalKeywords)
        {
            var o = new PromptKeywordOptions(message);
            foreach (var k in globalKeywords) o.Keywords.Add(k);
            return GetKeywords(o);
        }
        public PromptResult GetKeywords(PromptKeywordOptions o)
        {
            while (true)
            {
                // The prompt shows only the default keyword in angle brackets. AutoCAD also
                // appends the bracketed keyword list to the message when AppendKeywordsToMessage
                // is true.
                string s = Ask(o.Text + (o.Keywords.Default != null ? " <" + o.Keywords.Default.LocalName + ">: " : ""));
                if (IsCancel(s)) return new PromptResult(PromptStatus.Cancel, null);
                s = s.Trim();
                if (s.Length == 0)
                {
                    if (o.Keywords.Default != null) return new PromptResult(PromptStatus.OK, o.Keywords.Default.GlobalName);
                    if (o.AllowNone) return new PromptResult(PromptStatus.None, "");
                }
                var k = o.Keywords.Match(s);
                if (k != null) return new PromptResult(PromptStatus.OK, k.GlobalName);
                WriteMessage("\nInvalid option keyword.");
            }
        }

        // Shared loop of the numeric and point prompts: empty input, keywords, cancel, then the parser.
        PromptStatus Read<T>(PromptOptions o, bool allowNone, bool useDefault, string def, Func<string, (bool ok, T v, string err)> parse, out T value, out string str)
        {
            value = default(T); str = null;
            while (true)
            {
                string s = Ask(o.Text + (useDefault ? " <" + def + ">: " : ""));
                if (IsCancel(s)) return PromptStatus.Cancel;
                s = s.Trim();
                if (s.Length == 0)
                {
                    if (useDefault) return PromptStatus.OK;
                    if (allowNone) return PromptStatus.None;
                }
                var k = o.Keywords.Match(s);
                if (k != null) { str = k.GlobalName; return PromptStatus.Keyword; }
                var r = parse(s);
                if (r.ok) { value = r.v; str = s; return PromptStatus.OK; }
                WriteMessage("\n" + r.err);
            }
        }

        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));
        public PromptIntegerResult GetInteger(PromptIntegerOptions o)
        {
            var st = Read(o, o.AllowNone, o.UseDefaultValue, o.DefaultValue.ToString(CI), s =>
            {
                if (!int.TryParse(s, NumberStyles.Integer, CI, out int v)) return (false, 0, "Requires an integer value.");
                if (v < o.LowerLimit || v > o.UpperLimit) return (false, 0, "Value must be between " + o.LowerLimit + " and " + o.UpperLimit + ".");
                if (v == 0 && !o.AllowZero) return (false, 0, "Value must be nonzero.");
                if (v < 0 && !o.AllowNegative) return (false, 0, "Value must be positive.");
                return (true, v, null);
            }, out int val, out string str);
            if (st == PromptStatus.OK && str == null) val = o.DefaultValue;
            return new PromptIntegerResult(st, str, val);
        }

        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));
        public PromptDoubleResult GetDouble(PromptDoubleOptions o) => Number(o, s => double.TryParse(s, NumberStyles.Float, CI, out double v) ? (true, v, null) : (false, 0.0, "Requires numeric value."));
        PromptDoubleResult Number(PromptDoubleOptions o, Func<string, (bool, double, string)> parse)
        {
            var st = Read(o, o.AllowNone, o.UseDefaultValue, o.DefaultValue.ToString(CI), s =>
            {
                var r = parse(s);
                if (r.Item1 && r.Item2 == 0 && !o.AllowZero) return (false, 0.0, "Value must be nonzero.");
                if (r.Item1 && r.Item2 < 0 && !o.AllowNegative) return (false, 0.0, "Value must be positive.");
                return r;
            }, out double val, out string str);
            if (st == PromptStatus.OK && str == null) val = o.DefaultValue;
            return new PromptDoubleResult(st, str, val);
        }

        // A point typed as x,y[,z], (x y [z]) or @dx,dy[,dz] relative to the base (or last) point.
        internal bool TryPoint(string s, Point3d basePoint, out Point3d p)
        {
            p = Point3d.Origin;
            s = s.Trim();
            bool rel = s.StartsWith("@");
            if (rel) s = s.Substring(1);
            var parts = s.Trim('(', ')').Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2 || parts.Length > 3) return false;
            var d = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CI, out d[i])) return false;
            p = rel ? basePoint + new Vector3d(d[0], d[1], d[2]) : new Point3d(d[0], d[1], d[2]);
            return true;
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetPoint(PromptPointOptions o)
        {
            var b = o.UseBasePoint ? o.BasePoint : last;
            var st = Read(o, o.AllowNone, false, null, s => TryPoint(s, b, out var p) ? (true, p, null) : (false, Point3d.Origin, "Invalid point."), out Point3d val, out string str);
            if (st == PromptStatus.OK)
            {
                // Raised once, only after a typed point is accepted, and the computed point equals
                // the raw one. AutoCAD raises PointMonitor as the cursor moves, before input is
                // accepted, and the computed point may include object snaps.
                PointMonitor?.Invoke(this, new PointMonitorEventArgs(new InputPointContext(val, last)));
                last = val;
            }
            return new PromptPointResult(st, str, val);
        }

        // An entity given by its handle (2A or <Entity name: 2A>); the picked point is a point on it.
        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));
        public PromptEntityResult GetEntity(PromptEntityOptions o)
        {
            while (true)
            {
                string s = Ask(o.Text, true);
                if (IsCancel(s)) return new PromptEntityResult(PromptStatus.Cancel, null, ObjectId.Null, Point3d.Origin);
                s = s.Trim();
                if (s.Length == 0)
                {
                    if (o.AllowNone) return new PromptEntityResult(PromptStatus.None, "", ObjectId.Null, Point3d.Origin);
                    continue;
                }
                var k = o.Keywords.Match(s);
                if (k != null) return new PromptEntityResult(PromptStatus.Keyword, k.GlobalName, ObjectId.Null, Point3d.Origin);
                var id = ByHandle(s.Replace("<Entity name:", "").Replace(">", "").Trim());
                if (id.IsNull) { WriteMessage("\nNo object found."); continue; }
                using (var t = Document.Database.TransactionManager.StartOpenCloseTransaction())
                {
                    var ent = t.GetObject(id, OpenMode.ForRead) as Entity;
                    if (ent == null || !o.Allows(ent)) { WriteMessage("\n" + (o.reject ?? "Invalid object.")); continue; }
                    if (!o.AllowObjectOnLockedLayer && IsLocked(ent, t)) { WriteMessage("\n1 was on a locked layer."); continue; }
                    var box = Corners(ent);
                    // No point is clicked, so the pick point is made up. A curve gives its start
                    // point. Any other entity gives the centre of its extents rectangle at z 0;
                    // for corners (0,0) and (4,2) that is (2,1,0). With no extents the origin is
                    // used.
                    Point3d picked = ent is Curve c ? c.StartPoint : box.Length > 0 ? box[0] + (box[2] - box[0]) / 2 : Point3d.Origin;
                    previous = Ids(new[] { id });
                    return new PromptEntityResult(PromptStatus.OK, null, id, picked);
                }
            }
        }
        ObjectId ByHandle(string h)
        {
            if (!long.TryParse(h, NumberStyles.HexNumber, CI, out long v)) return ObjectId.Null;
            return Document.Database.TryGetObjectId(new Handle(v), out var id) && !id.IsErased ? id : ObjectId.Null;
        }

        static SelectionSet Ids(ObjectId[] ids) => new ListSelectionSet(ids.Select(i => new SelectedObject(i, SelectionMethod.NonGraphical, IntPtr.Zero)));
        static bool IsLocked(Entity e, Transaction t) => ((LayerTableRecord)t.GetObject(e.LayerId, OpenMode.ForRead)).IsLocked;

        // ----- selection -----
        // One input line: handles, ALL, W/C p1 p2, WP/CP p1 p2 p3..., F p1 p2..., P(revious); empty input ends.
        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions o) => GetSelection(o, null);
        public PromptSelectionResult GetSelection(PromptSelectionOptions o, SelectionFilter filter)
        {
            // A waiting implied selection is taken here without prompting, for any command, unless
            // SingleOnly is set. AutoCAD takes the pickfirst set this way only for commands
            // flagged with CommandFlags.UsePickSet.
            if (implied != null && implied.Count > 0 && (o.SingleOnly == false))
            {
                var imp = Filter(implied.GetObjectIds(), filter, SelectionMethod.NonGraphical, o.RejectObjectsOnLockedLayers);
                implied = null;
                return Done(imp);
            }
            var ids = new List<SelectedObject>();
            while (true)
            {
                string s = Ask(o.MessageForAdding ?? "Select objects: ", true);
                if (IsCancel(s)) return new PromptSelectionResult(PromptStatus.Cancel, null);
                var tk = s.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (tk.Length == 0) break;
                string op = tk[0].TrimStart('_').ToUpperInvariant();
                var pts = new Point3dCollection();
                foreach (var x in tk.Skip(1)) if (TryPoint(x, last, out var p)) pts.Add(p);
                SelectionSet got = null;
                switch (op)
                {
                    case "ALL": got = SelectAll(filter).Value; break;
                    case "P": got = previous; break;
                    case "W": case "C": if (pts.Count == 2) got = Select(Rect(pts[0], pts[1]), op == "C", false, filter); break;
                    case "WP": case "CP": if (pts.Count > 2) got = Select(Poly(pts), op == "CP", false, filter); break;
                    case "F": if (pts.Count > 1) got = Select(Poly(pts), true, true, filter); break;
                    default:
                        var hs = tk.Select(ByHandle).Where(i => !i.IsNull && (!o.RejectObjectsFromNonCurrentSpace || Space(false).Contains(i))).ToArray();
                        if (hs.Length < tk.Length) WriteMessage("\n" + (tk.Length - hs.Length) + " not found");
                        got = Filter(hs, filter, SelectionMethod.PickPoint, false);
                        break;
                }
                if (got != null)
                {
                    var add = Filter(got.GetObjectIds(), null, SelectionMethod.Window, o.RejectObjectsOnLockedLayers);
                    foreach (SelectedObject so in add) if (o.AllowDuplicates || !ids.Any(x => x.ObjectId == so.ObjectId)) ids.Add(so);
                    WriteMessage("\n" + add.Count + " found");
                }
                if (o.SingleOnly) break;
            }
            if (ids.Count == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            return Done(new ListSelectionSet(ids));
        }

        PromptSelectionResult Done(SelectionSet ss)
        {
            if (ss.Count > 0 && SelectionAdded != null)
            {
                // Raised once, with the whole result passed as both the selection and the added
                // objects. AutoCAD raises SelectionAdded each time objects are added while the
                // prompt runs.
                var e = new SelectionAddedEventArgs(ss, ss);
                SelectionAdded(this, e);
                if (e.removed.Count > 0) ss = new ListSelectionSet(((ListSelectionSet)ss).items.Where((x, i) => !e.removed.Contains(i)));
            }
            if (ss.Count == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            previous = ss;
            return new PromptSelectionResult(PromptStatus.OK, ss);
        }

        SelectionSet Filter(IEnumerable<ObjectId> ids, SelectionFilter f, SelectionMethod m, bool rejectLocked)
        {
            var l = new List<SelectedObject>();
            using (var t = Document.Database.TransactionManager.StartOpenCloseTransaction())
                foreach (var id in ids)
                {
                    if (id.IsErased || !(t.GetObject(id, OpenMode.ForRead) is Entity e)) continue;
                    if (rejectLocked && IsLocked(e, t)) continue;
                    if (f == null || f.Accepts(e, t)) l.Add(new SelectedObject(id, m, IntPtr.Zero));
                }
            return new ListSelectionSet(l);
        }

        IEnumerable<ObjectId> Space(bool allLayouts)
        {
            var db = Document.Database;
            using (var t = db.TransactionManager.StartOpenCloseTransaction())
            {
                var bt = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForRead);
                var spaces = new List<ObjectId>();
                if (allLayouts) { foreach (ObjectId b in bt) if (((BlockTableRecord)t.GetObject(b, OpenMode.ForRead)).IsLayout) spaces.Add(b); }
                else spaces.Add(db.CurrentSpaceId);
                var l = new List<ObjectId>();
                foreach (var s in spaces) foreach (ObjectId id in (BlockTableRecord)t.GetObject(s, OpenMode.ForRead)) if (!id.IsErased) l.Add(id);
                return l;
            }
        }

        static Point3d[] Rect(Point3d a, Point3d b) => new[] { new Point3d(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), 0), new Point3d(Math.Max(a.X, b.X), Math.Min(a.Y, b.Y), 0),
            new Point3d(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), 0), new Point3d(Math.Min(a.X, b.X), Math.Max(a.Y, b.Y), 0) };
        static Point3d[] Poly(Point3dCollection c) => c.Cast<Point3d>().Select(p => new Point3d(p.X, p.Y, 0)).ToArray();

        // Window: the entity lies wholly inside the polygon. Crossing: inside or touching its edges. Fence: touching the open path.
        SelectionSet Select(Point3d[] poly, bool crossing, bool fence, SelectionFilter f)
        {
            var l = new List<SelectedObject>();
            var method = fence ? SelectionMethod.Fence : crossing ? SelectionMethod.Crossing : SelectionMethod.Window;
            using (var t = Document.Database.TransactionManager.StartOpenCloseTransaction())
                foreach (var id in Space(false))
                {
                    if (!(t.GetObject(id, OpenMode.ForRead) is Entity e)) continue;
                    if (f != null && !f.Accepts(e, t)) continue;
                    bool cuts = Cuts(e, poly, !fence);
                    bool hit = fence ? cuts : (!cuts && Inside(e, poly)) || (crossing && cuts);
                    if (hit) l.Add(new SelectedObject(id, method, IntPtr.Zero));
                }
            return new ListSelectionSet(l);
        }

        static Point3d[] Corners(Entity e)
        {
            try
            {
                var x = e.GeometricExtents;
                return new[] { new Point3d(x.MinPoint.X, x.MinPoint.Y, 0), new Point3d(x.MaxPoint.X, x.MinPoint.Y, 0), new Point3d(x.MaxPoint.X, x.MaxPoint.Y, 0), new Point3d(x.MinPoint.X, x.MaxPoint.Y, 0) };
            }
            catch (Autodesk.AutoCAD.Runtime.Exception) { return new Point3d[0]; }
        }

        static bool Inside(Entity e, Point3d[] poly)
        {
            var pts = e is Curve c ? new[] { c.StartPoint } : Corners(e);
            return pts.Length > 0 && pts.All(p => InPolygon(p, poly));
        }

        static bool Cuts(Entity e, Point3d[] poly, bool closed)
        {
            int n = closed ? poly.Length : poly.Length - 1;
            if (e is Curve)
            {
                for (int i = 0; i < n; i++)
                    using (var edge = new Line(poly[i], poly[(i + 1) % poly.Length]))
                    {
                        var hits = new Point3dCollection();
                        e.IntersectWith(edge, Intersect.OnBothOperands, hits, IntPtr.Zero, IntPtr.Zero);
                        if (hits.Count > 0) return true;
                    }
                return false;
            }
            // Entities that are not curves are tested by their extents rectangle in XY, not by
            // their geometry. A crossing window or fence can therefore catch such an entity when
            // it touches only its box, where AutoCAD tests the entity's real shape.
            var box = Corners(e);
            for (int i = 0; i < n; i++)
                for (int j = 0; j < box.Length; j++)
                    if (SegmentsCross(poly[i], poly[(i + 1) % poly.Length], box[j], box[(j + 1) % box.Length])) return true;
            return box.Length > 0 && poly.Take(n).Any(p => InPolygon(p, box));
        }

        static bool InPolygon(Point3d p, Point3d[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X)
                    inside = !inside;
            return inside;
        }

        static bool SegmentsCross(Point3d a, Point3d b, Point3d c, Point3d d)
        {
            double Cross(Point3d o, Point3d p, Point3d q) => (p.X - o.X) * (q.Y - o.Y) - (p.Y - o.Y) * (q.X - o.X);
            double d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            return (d1 * d2 <= 0) && (d3 * d4 <= 0) && !(d1 == 0 && d2 == 0 && d3 == 0 && d4 == 0 && !Overlap(a, b, c, d));
        }
        static bool Overlap(Point3d a, Point3d b, Point3d c, Point3d d) =>
            Math.Max(Math.Min(a.X, b.X), Math.Min(c.X, d.X)) <= Math.Min(Math.Max(a.X, b.X), Math.Max(c.X, d.X)) &&
            Math.Max(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y)) <= Math.Min(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y));

        public PromptSelectionResult SelectAll() => SelectAll(null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Done(Filter(Space(true), filter, SelectionMethod.NonGraphical, false));
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2) => SelectWindow(pt1, pt2, null);
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Done(Select(Rect(pt1, pt2), false, false, filter));
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) => SelectCrossingWindow(pt1, pt2, null);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter) => Done(Select(Rect(pt1, pt2), true, false, filter));
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon) => SelectWindowPolygon(polygon, null);
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection polygon, SelectionFilter filter) => Done(Select(Poly(polygon), false, false, filter));
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon) => SelectCrossingPolygon(polygon, null);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection polygon, SelectionFilter filter) => Done(Select(Poly(polygon), true, false, filter));
        public PromptSelectionResult SelectFence(Point3dCollection fence) => SelectFence(fence, null);
        public PromptSelectionResult SelectFence(Point3dCollection fence, SelectionFilter filter) => Done(Select(Poly(fence), true, true, filter));
        public PromptSelectionResult SelectImplied() => implied == null || implied.Count == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, implied);
        public void SetImpliedSelection(ObjectId[] selectedObjects) => implied = selectedObjects == null ? null : Ids(selectedObjects);
        internal void DropImplied() => implied = null;

        // ----- display: nothing is drawn; the view lives in the active viewport record -----
        public void Regen() { }
        public void UpdateScreen() { }
        public void UpdateTiledViewportsFromDatabase() { }
        public void UpdateTiledViewportsInDatabase() { }
        public void SwitchToModelSpace() => CurrentViewportObjectId = Document.Database.CurrentViewportTableRecordId;
        public void SwitchToPaperSpace() => CurrentViewportObjectId = Document.Database.PaperSpaceVportId;
        public ObjectId ActiveViewportId => Document.Database.CurrentViewportTableRecordId;
        ObjectId cvport;
        public ObjectId CurrentViewportObjectId { get => cvport.IsNull ? Document.Database.CurrentViewportTableRecordId : cvport; set => cvport = value; }
        /// <summary>
        /// Setting this only stores the matrix. In AutoCAD, setting it also makes it the drawing's
        /// current UCS.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public ViewTableRecord GetCurrentView()
        {
            using (var t = Document.Database.TransactionManager.StartOpenCloseTransaction())
            {
                var vp = (ViewportTableRecord)t.GetObject(ActiveViewportId, OpenMode.ForRead);
                return new ViewTableRecord { CenterPoint = vp.CenterPoint, Height = vp.Height, Width = vp.Width, Target = vp.Target, ViewDirection = vp.ViewDirection, ViewTwist = vp.ViewTwist };
            }
        }
        public void SetCurrentView(ViewTableRecord value)
        {
            using (var t = Document.Database.TransactionManager.StartOpenCloseTransaction())
            {
                var vp = (ViewportTableRecord)t.GetObject(ActiveViewportId, OpenMode.ForWrite);
                vp.CenterPoint = value.CenterPoint; vp.Height = value.Height; vp.Width = value.Width;
                vp.Target = value.Target; vp.ViewDirection = value.ViewDirection; vp.ViewTwist = value.ViewTwist;
                t.Commit();
            }
            Document.RaiseViewChanged();
        }
    }

    public delegate void PointMonitorEventHandler(object sender, PointMonitorEventArgs e);
    public class PointMonitorEventArgs : EventArgs
    {
        internal PointMonitorEventArgs(InputPointContext c) { Context = c; }
        public InputPointContext Context { get; }
        /// <summary>
        /// The text only builds up in ToolTipText; no tooltip is shown, unlike AutoCAD.
        /// </summary>
        public void AppendToolTipText(string value) => Context.ToolTipText += value;
    }
    public class InputPointContext
    {
        /// <summary>
        /// ComputedPoint is always the raw point, so PointComputed is always true. AutoCAD's
        /// computed point can differ from the raw one through snaps and tracking.
        /// </summary>
        internal InputPointContext(Point3d p, Point3d lastPoint) { RawPoint = ComputedPoint = p; LastPoint = lastPoint; }
        public Point3d RawPoint { get; }
        public Point3d ComputedPoint { get; }
        public Point3d LastPoint { get; }
        public string ToolTipText { get; internal set; } = "";
        public bool PointComputed => true;
    }
}
