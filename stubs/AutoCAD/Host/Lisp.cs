// Stand-in for the AutoCAD host program: the small AutoLISP reader, evaluator and printer behind the host's command line.
// It calls the registered [LispFunction]s; nil is null, T is Lisp.T, integers are int, reals double, lists List<object>,
// dotted pairs Pair, entity names ObjectId, selection sets SelectionSet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcadHost
{
    sealed class Pair
    {
        public object Car, Cdr;
    }

    sealed class Symbol
    {
        public readonly string Name;
        Symbol(string n) { Name = n; }
        static readonly Dictionary<string, Symbol> all = new Dictionary<string, Symbol>(StringComparer.OrdinalIgnoreCase);
        public static Symbol Of(string n) { if (!all.TryGetValue(n, out var s)) all[n] = s = new Symbol(n.ToUpperInvariant()); return s; }
    }

    sealed class Lisp
    {
        static readonly CultureInfo CI = CultureInfo.InvariantCulture;
        public static readonly object T = Symbol.Of("T");
        static readonly List<SelectionSet> sets = new List<SelectionSet>();
        readonly string s;
        int p;
        public Lisp(string text) { s = text; Skip(); }
        public bool AtEnd => p >= s.Length;

        void Skip()
        {
            while (p < s.Length && (char.IsWhiteSpace(s[p]) || s[p] == ';'))
                if (s[p] == ';') while (p < s.Length && s[p] != '\n') p++; else p++;
        }

        // ----- reader -----
        public object Read()
        {
            Skip();
            if (p >= s.Length) throw new FormatException("malformed list on input");
            char c = s[p];
            if (c == '\'') { p++; return new List<object> { Symbol.Of("QUOTE"), Read() }; }
            if (c == '(')
            {
                p++;
                var l = new List<object>();
                while (true)
                {
                    Skip();
                    if (p >= s.Length) throw new FormatException("malformed list on input");
                    if (s[p] == ')') { p++; Skip(); return l; }
                    if (s[p] == '.' && p + 1 < s.Length && char.IsWhiteSpace(s[p + 1]))
                    {
                        p++;
                        var cdr = Read();
                        Skip();
                        if (p >= s.Length || s[p] != ')') throw new FormatException("bad dotted pair");
                        p++; Skip();
                        return new Pair { Car = l.Count == 1 ? l[0] : l, Cdr = cdr };
                    }
                    l.Add(Read());
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                for (p++; p < s.Length && s[p] != '"'; p++)
                {
                    if (s[p] == '\\' && p + 1 < s.Length)
                    {
                        char e = s[++p];
                        // Only \n, \t, \r and \e are translated, and any other escaped character
                        // is kept as itself. The octal escapes AutoLISP reads, a backslash with
                        // three octal digits, therefore come out as the digits themselves in this
                        // stub.
                        sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'e' ? '\x1b' : e);
                    }
                    else sb.Append(s[p]);
                }
                if (p >= s.Length) throw new FormatException("unterminated string");
                p++; Skip();
                return sb.ToString();
            }
            if (c == '<')
            {
                int end = s.IndexOf('>', p);
                if (end < 0) throw new FormatException("bad <...> atom");
                string inner = s.Substring(p + 1, end - p - 1);
                p = end + 1; Skip();
                if (inner.StartsWith("Entity name:", StringComparison.OrdinalIgnoreCase)) return Handent(inner.Substring(12).Trim());
                if (inner.StartsWith("Selection set:", StringComparison.OrdinalIgnoreCase)) return sets[int.Parse(inner.Substring(14).Trim(), CI) - 1];
                throw new FormatException("bad <...> atom");
            }
            int st = p;
            while (p < s.Length && !char.IsWhiteSpace(s[p]) && s[p] != '(' && s[p] != ')' && s[p] != '\'' && s[p] != ';') p++;
            string tok = s.Substring(st, p - st);
            Skip();
            if (int.TryParse(tok, NumberStyles.AllowLeadingSign, CI, out int i)) return i;
            if (double.TryParse(tok, NumberStyles.Float, CI, out double d)) return d;
            if (tok.Equals("nil", StringComparison.OrdinalIgnoreCase)) return null;
            return Symbol.Of(tok);
        }

        static ObjectId Handent(string h)
        {
            var db = AcApp.DocumentManager.MdiActiveDocument.Database;
            return long.TryParse(h, NumberStyles.HexNumber, CI, out long v) && db.TryGetObjectId(new Handle(v), out var id) ? id : ObjectId.Null;
        }

        // ----- evaluator: data evaluate to themselves; a list headed by a symbol is a call -----
        public object Eval(object x)
        {
            if (x is Symbol sym)
            {
                if (sym == T) return T;
                return Host.Symbols.TryGetValue(sym.Name, out var v) ? FromTyped(v, false) : null;
            }
            // A list whose head is not a symbol evaluates here to a list of its evaluated items,
            // so (1 2 3) gives (1 2 3), whereas AutoLISP fails with a bad function error.
            if (!(x is List<object> l) || l.Count == 0 || !(l[0] is Symbol f)) return x is List<object> data ? data.Select(Eval).ToList() : x;
            string name = f.Name;
            switch (name)
            {
                case "QUOTE": return l.Count > 1 ? l[1] : null;
                case "SETQ":
                    object last = null;
                    for (int i = 1; i + 1 < l.Count; i += 2)
                    {
                        last = Eval(l[i + 1]);
                        string n = ((Symbol)l[i]).Name;
                        if (last == null) Host.Symbols.Remove(n); else Host.Symbols[n] = ToTyped(last);
                    }
                    return last;
                case "LIST": return l.Skip(1).Select(Eval).ToList();
                case "HANDENT": var id = Handent((string)Eval(l[1])); return id.IsNull ? null : (object)id;
                case "COMMAND":
                    var tokens = l.Skip(1).Select(Eval).Select(v => v == null ? "" : v is string str ? str : Print(v).Trim('(', ')').Replace(' ', ',')).ToList();
                    Host.Command(tokens);
                    return null;
            }
            // Only QUOTE, SETQ, LIST, HANDENT and COMMAND are built in. Any other name, including
            // AutoLISP's own functions such as car, + or defun, must be a registered
            // [LispFunction], or the call fails with no function definition; AutoLISP would run
            // its built-in instead.
            var args = l.Skip(1).Select(Eval).SelectMany(ToTyped).ToArray();
            if (!Host.TryCallLisp(name, args, out object r)) throw new InvalidOperationException("no function definition: " + name);
            return FromTyped(Host.ToLisp(r), r is ResultBuffer);
        }

        // ----- conversion to and from the typed values that .NET LISP functions see -----
        static bool IsNum(object o) => o is int || o is double;
        static TypedValue[] ToTyped(object o)
        {
            switch (o)
            {
                case null: return new[] { new TypedValue((int)LispDataType.Nil) };
                case int i: return new[] { i >= short.MinValue && i <= short.MaxValue ? new TypedValue((int)LispDataType.Int16, (short)i) : new TypedValue((int)LispDataType.Int32, i) };
                case double d: return new[] { new TypedValue((int)LispDataType.Double, d) };
                case string str: return new[] { new TypedValue((int)LispDataType.Text, str) };
                case ObjectId id: return new[] { new TypedValue((int)LispDataType.ObjectId, id) };
                case SelectionSet ss: return new[] { new TypedValue((int)LispDataType.SelectionSet, ss) };
                case Pair pr:
                    var pl = new List<TypedValue> { new TypedValue((int)LispDataType.ListBegin) };
                    pl.AddRange(pr.Car is List<object> cl ? cl.SelectMany(ToTyped) : ToTyped(pr.Car));
                    pl.AddRange(ToTyped(pr.Cdr));
                    pl.Add(new TypedValue((int)LispDataType.DottedPair));
                    return pl.ToArray();
                case List<object> l:
                    if ((l.Count == 2 || l.Count == 3) && l.All(IsNum))
                    {
                        var v = l.Select(n => Convert.ToDouble(n, CI)).ToArray();
                        return new[] { l.Count == 2 ? new TypedValue((int)LispDataType.Point2d, new Point2d(v[0], v[1])) : new TypedValue((int)LispDataType.Point3d, new Point3d(v[0], v[1], v[2])) };
                    }
                    var r = new List<TypedValue> { new TypedValue((int)LispDataType.ListBegin) };
                    foreach (var x in l) r.AddRange(ToTyped(x));
                    r.Add(new TypedValue((int)LispDataType.ListEnd));
                    return r.ToArray();
            }
            if (o == T) return new[] { new TypedValue((int)LispDataType.T_atom) };
            return new[] { new TypedValue((int)LispDataType.Text, ((Symbol)o).Name) };
        }

        // A ResultBuffer comes back as a list of its items, unless it holds exactly one list.
        static object FromTyped(TypedValue[] tv, bool isList)
        {
            int i = 0;
            var items = new List<object>();
            while (i < tv.Length) { var o = Item(tv, ref i, out bool skip); if (!skip) items.Add(o); }
            if (!isList) return items.Count == 1 ? items[0] : items.Count == 0 ? null : items;
            return items.Count == 1 && items[0] is List<object> ? items[0] : items.Count == 0 ? null : items;
        }

        static object Item(TypedValue[] tv, ref int i, out bool skip)
        {
            skip = false;
            var v = tv[i++];
            switch ((LispDataType)v.TypeCode)
            {
                case LispDataType.Int16: case LispDataType.Int32: return Convert.ToInt32(v.Value, CI);
                case LispDataType.Double: case LispDataType.Angle: case LispDataType.Orientation: return Convert.ToDouble(v.Value, CI);
                case LispDataType.Text: return v.Value?.ToString() ?? "";
                case LispDataType.Point2d: var p2 = (Point2d)v.Value; return new List<object> { p2.X, p2.Y };
                case LispDataType.Point3d: var p3 = (Point3d)v.Value; return new List<object> { p3.X, p3.Y, p3.Z };
                case LispDataType.ObjectId: return v.Value;
                case LispDataType.SelectionSet: return v.Value;
                case LispDataType.T_atom: return T;
                case LispDataType.Nil: return null;
                case LispDataType.None: case LispDataType.Void: skip = true; return null;
                case LispDataType.ListEnd: case LispDataType.DottedPair: throw new FormatException("unbalanced list");
                case LispDataType.ListBegin:
                    var l = new List<object>();
                    while (i < tv.Length)
                    {
                        var code = (LispDataType)tv[i].TypeCode;
                        if (code == LispDataType.ListEnd) { i++; return l; }
                        if (code == LispDataType.DottedPair)
                        {
                            i++;
                            // also (car . cdr) written as ListBegin, car, DottedPair, cdr, ListEnd
                            if (l.Count == 1 && i + 1 < tv.Length && (LispDataType)tv[i + 1].TypeCode == LispDataType.ListEnd) { var d = Item(tv, ref i, out _); i++; return new Pair { Car = l[0], Cdr = d }; }
                            if (l.Count < 2) throw new FormatException("bad dotted pair");
                            var cdr = l[l.Count - 1];
                            l.RemoveAt(l.Count - 1);
                            return new Pair { Car = l.Count == 1 ? l[0] : l, Cdr = cdr };
                        }
                        var o = Item(tv, ref i, out bool sk);
                        if (!sk) l.Add(o);
                    }
                    throw new FormatException("unbalanced list");
            }
            // A DXF group code, as in entget lists: (code . value).
            var val = v.Value is Point3d q ? new List<object> { q.X, q.Y, q.Z } : v.Value is Point2d q2 ? new List<object> { q2.X, q2.Y } : v.Value is short sh ? (int)sh : v.Value;
            return new Pair { Car = v.TypeCode, Cdr = val };
        }

        // ----- printer -----
        public static string Print(object o)
        {
            switch (o)
            {
                case null: return "nil";
                case int i: return i.ToString(CI);
                case double d:
                    string r = d.ToString("G6", CI);
                    if (r.Contains("E")) { var m = r.Split('E'); return (m[0].Contains(".") ? m[0] : m[0] + ".0") + "e" + m[1]; }
                    return r.Contains(".") ? r : r + ".0";
                case string str: return "\"" + str.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\t", "\\t").Replace("\r", "\\r") + "\"";
                case ObjectId id: return "<Entity name: " + id.Handle.Value.ToString("x") + ">";
                case SelectionSet ss:
                    int n = sets.IndexOf(ss);
                    if (n < 0) { sets.Add(ss); n = sets.Count - 1; }
                    return "<Selection set: " + (n + 1) + ">";
                case Symbol sym: return sym.Name;
                case Pair pr: return "(" + (pr.Car is List<object> cl ? string.Join(" ", cl.Select(Print)) : Print(pr.Car)) + " . " + Print(pr.Cdr) + ")";
                case List<object> l: return l.Count == 0 ? "nil" : "(" + string.Join(" ", l.Select(Print)) + ")";
            }
            return o.ToString();
        }
    }
}
