// Stand-in for the AutoCAD .NET API (AcMgd EditorInput): selection sets and selection filters (ssget filter lists), for running the plug-ins without AutoCAD.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum SelectionMethod { NonGraphical = 0, PickPoint = 1, Window = 2, Crossing = 3, Fence = 4, SubEntity = 5, Unavailable = 6 }

    public class SelectedObject
    {
        public SelectedObject(ObjectId id, SelectionMethod method, IntPtr gsMarker) { ObjectId = id; SelectionMethod = method; GraphicsSystemMarker = gsMarker; }
        public ObjectId ObjectId { get; }
        public SelectionMethod SelectionMethod { get; }
        public IntPtr GraphicsSystemMarker { get; }
    }

    public abstract class SelectionSet : IEnumerable, IDisposable
    {
        public abstract int Count { get; }
        public abstract SelectedObject this[int index] { get; }
        public abstract ObjectId[] GetObjectIds();
        public abstract IEnumerator GetEnumerator();
        public void Dispose() { }
        public override string ToString() => "<Selection set: " + Count + ">";
    }

    internal sealed class ListSelectionSet : SelectionSet
    {
        internal readonly List<SelectedObject> items;
        public ListSelectionSet(IEnumerable<SelectedObject> l) { items = l.ToList(); }
        public override int Count => items.Count;
        public override SelectedObject this[int index] => items[index];
        public override ObjectId[] GetObjectIds() => items.Select(s => s.ObjectId).ToArray();
        public override IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class SelectionFilter
    {
        readonly TypedValue[] list;
        public SelectionFilter(TypedValue[] value) { list = value ?? new TypedValue[0]; }
        public TypedValue[] GetFilter() => list;

        // True when the entity passes the filter list: plain groups must all hold, -4 "<OR" ... "OR>" (AND, XOR, NOT)
        // group them, and a -4 relational operator ("=", "!=", "<", ">", "<=", ">=", "*") applies to the next group.
        internal bool Accepts(Entity e, Transaction t)
        {
            int i = 0;
            return Group(e, t, ref i, "AND", null);
        }

        bool Group(Entity e, Transaction t, ref int i, string op, string end)
        {
            var results = new List<bool>();
            string rel = null;
            for (; i < list.Length; i++)
            {
                var tv = list[i];
                if (tv.TypeCode == -4)
                {
                    string s = tv.Value.ToString().Trim().ToUpperInvariant();
                    if (s.StartsWith("<")) { i++; results.Add(Group(e, t, ref i, s.Substring(1), s.Substring(1) + ">")); }
                    else if (s.EndsWith(">") && s.Length > 1 && char.IsLetter(s[0])) { if (s == end) break; throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.InvalidInput, "unbalanced " + s); }
                    else rel = s;
                    continue;
                }
                results.Add(Test(e, t, tv, rel));
                rel = null;
            }
            switch (op)
            {
                case "OR": return results.Any(b => b);
                case "XOR": return results.Count(b => b) == 1;
                case "NOT": return !results.All(b => b);
                default: return results.All(b => b);
            }
        }

        static bool Test(Entity e, Transaction t, TypedValue tv, string rel)
        {
            int code = tv.TypeCode;
            if (code == 1001) return XDataApps(e).Any(a => WcMatch(a, tv.Value.ToString()));
            if (code == -3) return XDataApps(e).Any();
            object v = Value(e, t, code);
            if (v == null) return false;
            if (v is string s) return rel == "!=" || rel == "/=" || rel == "<>" ? !WcMatch(s, tv.Value.ToString()) : WcMatch(s, tv.Value.ToString());
            if (v is Point3d p)
            {
                var q = tv.Value is Point3d p3 ? p3 : tv.Value is Point2d p2 ? new Point3d(p2.X, p2.Y, 0) : Point3d.Origin;
                var r = (rel ?? "=,=,=").Split(',');
                return Cmp(p.X, q.X, r[0]) && Cmp(p.Y, q.Y, r.Length > 1 ? r[1] : r[0]) && Cmp(p.Z, q.Z, r.Length > 2 ? r[2] : "*");
            }
            return Cmp(Convert.ToDouble(v, CultureInfo.InvariantCulture), Convert.ToDouble(tv.Value, CultureInfo.InvariantCulture), rel ?? "=");
        }

        static bool Cmp(double a, double b, string rel)
        {
            switch (rel)
            {
                case "*": return true;
                case "!=": case "/=": case "<>": return a != b;
                case "<": return a < b;
                case ">": return a > b;
                case "<=": return a <= b;
                case ">=": return a >= b;
                case "&": return ((long)a & (long)b) != 0;
                case "&=": return ((long)a & (long)b) == (long)b;
                default: return Math.Abs(a - b) < 1e-10;
            }
        }

        static IEnumerable<string> XDataApps(Entity e)
        {
            var x = e.XData;
            if (x == null) yield break;
            foreach (TypedValue tv in x) if (tv.TypeCode == 1001) yield return tv.Value.ToString();
        }

        static BlockTableRecord Owner(Entity e, Transaction t) => e.OwnerId.IsNull ? null : t.GetObject(e.OwnerId, OpenMode.ForRead) as BlockTableRecord;

        // The DXF value of the entity for a group code the filters use.
        static object Value(Entity e, Transaction t, int code)
        {
            switch (code)
            {
                case 0: return e.GetRXClass().DxfName;
                case 8: return e.Layer;
                case 6: return e.Linetype;
                case 62: return e.ColorIndex;
                case 370: return (int)e.LineWeight;
                case 60: return e.Visible ? 0 : 1;
                case 5: return e.Handle.ToString();
                case 2: return e is BlockReference br ? br.Name : e is Hatch h ? h.PatternName : e is AttributeReference ar ? ar.Tag : null;
                case 1: return e is DBText tx ? tx.TextString : e is MText mt ? mt.Contents : null;
                case 7: return e is DBText t7 ? t7.TextStyleName : null;
                case 40: return e is Circle c ? c.Radius : e is Arc a ? a.Radius : e is DBText t40 ? t40.Height : (object)null;
                case 10: return e is Circle c10 ? c10.Center : e is Arc a10 ? a10.Center : e is Line l10 ? l10.StartPoint : e is DBText t10 ? t10.Position : e is BlockReference b10 ? b10.Position : e is DBPoint p10 ? p10.Position : (object)null;
                case 11: return e is Line l11 ? l11.EndPoint : (object)null;
                case 70: return e is Polyline pl ? (pl.Closed ? 1 : 0) | (pl.Plinegen ? 128 : 0) : (object)null;
                case 90: return e is Polyline p90 ? p90.NumberOfVertices : (object)null;
                case 67: return Owner(e, t) is BlockTableRecord o && o.IsLayout && o.Name.StartsWith("*Paper_Space", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
                case 410:
                    var owner = Owner(e, t);
                    if (owner == null || !owner.IsLayout) return null;
                    return owner.Name.Equals(BlockTableRecord.ModelSpace, StringComparison.OrdinalIgnoreCase) ? "Model" : ((Layout)t.GetObject(owner.LayoutId, OpenMode.ForRead)).LayoutName;
            }
            return null;
        }

        // AutoCAD's wcmatch: comma separated patterns, * ? # @ . ~ [..] and ` escapes, case-insensitive.
        internal static bool WcMatch(string s, string pattern)
        {
            foreach (var p in SplitPatterns(pattern))
            {
                bool not = p.StartsWith("~");
                var rx = new StringBuilder("^");
                string body = not ? p.Substring(1) : p;
                for (int i = 0; i < body.Length; i++)
                {
                    char c = body[i];
                    switch (c)
                    {
                        case '*': rx.Append(".*"); break;
                        case '?': rx.Append('.'); break;
                        case '#': rx.Append("[0-9]"); break;
                        case '@': rx.Append("[A-Za-z]"); break;
                        case '.': rx.Append("[^A-Za-z0-9]"); break;
                        case '`': if (i + 1 < body.Length) rx.Append(Regex.Escape(body[++i].ToString())); break;
                        case '[':
                            int j = body.IndexOf(']', i + 1);
                            if (j < 0) { rx.Append("\\["); break; }
                            string set = body.Substring(i + 1, j - i - 1);
                            rx.Append(set.StartsWith("~") ? "[^" + Regex.Escape(set.Substring(1)).Replace("\\-", "-") + "]" : "[" + Regex.Escape(set).Replace("\\-", "-") + "]");
                            i = j;
                            break;
                        default: rx.Append(Regex.Escape(c.ToString())); break;
                    }
                }
                bool m = Regex.IsMatch(s ?? "", rx.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (m != not) return true;
            }
            return false;
        }

        static IEnumerable<string> SplitPatterns(string pattern)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] == '`' && i + 1 < pattern.Length) { sb.Append(pattern[i]).Append(pattern[++i]); continue; }
                if (pattern[i] == ',') { yield return sb.ToString(); sb.Clear(); continue; }
                sb.Append(pattern[i]);
            }
            yield return sb.ToString();
        }
    }

    public delegate void SelectionAddedEventHandler(object sender, SelectionAddedEventArgs e);
    public class SelectionAddedEventArgs : EventArgs
    {
        internal readonly HashSet<int> removed = new HashSet<int>();
        internal SelectionAddedEventArgs(SelectionSet selection, SelectionSet added) { Selection = selection; AddedObjects = added; }
        public SelectionSet Selection { get; }
        public SelectionSet AddedObjects { get; }
        public void Remove(int index) => removed.Add(index);
        /// <summary>
        /// Add ignores its argument and adds nothing in this stub, unlike AutoCAD, where the given
        /// object is added to the selection being built.
        /// </summary>
        public void Add(SelectedObject o) { }
        /// <summary>
        /// Highlight does nothing in this stub, unlike AutoCAD, which highlights the given
        /// sub-entity of an added object.
        /// </summary>
        public void Highlight(int index, object path) { }
    }
}
