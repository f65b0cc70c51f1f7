// Stand-in for the AutoCAD .NET API (AcMgd LayerManager): layer filter trees with property filter expressions
// (NAME=="A*" AND NOT ISOFF=="TRUE" ...), for running the plug-ins without AutoCAD.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.LayerManager
{
    public class LayerFilter
    {
        string expr = "";
        Func<LayerTableRecord, bool> test = l => true;
        public LayerFilter() { NestedFilters = new LayerFilterCollection(this); }
        public string Name { get; set; } = "";
        public LayerFilter Parent { get; internal set; }
        public LayerFilterCollection NestedFilters { get; }
        public string FilterExpression
        {
            get => expr;
            set
            {
                var t = Tokens(value ?? "");
                int i = 0;
                var f = t.Count == 0 ? (l => true) : Or(t, ref i);
                if (i != t.Count) throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.InvalidInput, "Invalid filter expression: " + value);
                expr = value ?? "";
                test = f;
            }
        }
        public bool Filter(LayerTableRecord layer) => (Parent == null || Parent.Filter(layer)) && test(layer);

        static List<string> Tokens(string s)
        {
            var l = new List<string>();
            foreach (Match m in Regex.Matches(s, "\"[^\"]*\"|==|!=|<>|[()]|[A-Za-z_]+|\\S"))
                l.Add(m.Value);
            return l;
        }
        static Exception Bad(string at) => new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.InvalidInput, "Invalid filter expression near " + at);
        static Func<LayerTableRecord, bool> Or(List<string> t, ref int i)
        {
            var a = And(t, ref i);
            while (i < t.Count && t[i].Equals("OR", StringComparison.OrdinalIgnoreCase)) { i++; var l = a; var r = And(t, ref i); a = x => l(x) || r(x); }
            return a;
        }
        static Func<LayerTableRecord, bool> And(List<string> t, ref int i)
        {
            var a = Not(t, ref i);
            while (i < t.Count && t[i].Equals("AND", StringComparison.OrdinalIgnoreCase)) { i++; var l = a; var r = Not(t, ref i); a = x => l(x) && r(x); }
            return a;
        }
        static Func<LayerTableRecord, bool> Not(List<string> t, ref int i)
        {
            if (i >= t.Count) throw Bad("end");
            if (t[i].Equals("NOT", StringComparison.OrdinalIgnoreCase)) { i++; var n = Not(t, ref i); return x => !n(x); }
            if (t[i] == "(")
            {
                i++;
                var g = Or(t, ref i);
                if (i >= t.Count || t[i] != ")") throw Bad("(");
                i++;
                return g;
            }
            if (i + 2 >= t.Count || !(t[i + 1] == "==" || t[i + 1] == "!=" || t[i + 1] == "<>") || !t[i + 2].StartsWith("\"")) throw Bad(t[i]);
            string prop = t[i].ToUpperInvariant(), pattern = t[i + 2].Trim('"');
            bool eq = t[i + 1] == "==";
            Func<LayerTableRecord, string> get;
            switch (prop)
            {
                case "NAME": get = l => l.Name; break;
                case "COLOR": get = l => l.Color.ColorIndex.ToString(); break;
                case "LINETYPE": get = l => l.LinetypeObjectId.IsNull ? "" : ((LinetypeTableRecord)l.LinetypeObjectId.GetObject(OpenMode.ForRead)).Name; break;
                case "LINEWEIGHT": get = l => ((int)l.LineWeight).ToString(); break;
                case "PLOTSTYLENAME": get = l => l.PlotStyleName; break;
                case "ISOFF": get = l => l.IsOff ? "TRUE" : "FALSE"; break;
                case "ISFROZEN": get = l => l.IsFrozen ? "TRUE" : "FALSE"; break;
                case "ISLOCKED": get = l => l.IsLocked ? "TRUE" : "FALSE"; break;
                case "ISPLOTTABLE": get = l => l.IsPlottable ? "TRUE" : "FALSE"; break;
                // Every layer counts as used in this stub; AutoCAD tests whether the layer is
                // actually referenced in the drawing.
                case "ISUSED": get = l => "TRUE"; break;
                default: throw Bad(t[i]);
            }
            i += 3;
            return l => Autodesk.AutoCAD.EditorInput.SelectionFilter.WcMatch(get(l), pattern) == eq;
        }
    }

    public class LayerFilterCollection : IEnumerable
    {
        readonly LayerFilter owner;
        readonly List<LayerFilter> l = new List<LayerFilter>();
        internal LayerFilterCollection(LayerFilter owner) { this.owner = owner; }
        public int Count => l.Count;
        public LayerFilter this[int index] => l[index];
        public void Add(LayerFilter value) { value.Parent = owner; l.Add(value); }
        public void Remove(LayerFilter value) { if (l.Remove(value)) value.Parent = null; }
        public void RemoveAt(int index) => Remove(l[index]);
        public bool Contains(LayerFilter value) => l.Contains(value);
        public IEnumerator GetEnumerator() => l.GetEnumerator();
    }

    public class LayerFilterTree
    {
        public LayerFilterTree() : this(new LayerFilter { Name = "All" }, null) { }
        public LayerFilterTree(LayerFilter root, LayerFilter current) { Root = root; Current = current ?? root; }
        public LayerFilter Root { get; }
        public LayerFilter Current { get; set; }
    }
}
