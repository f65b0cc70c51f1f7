// Stand-in for AutoCAD's Visual LISP ActiveX server "VL.Application.16": ActiveDocument.Functions[name].Funcall(arg) for
// the functions a plug-in reaches through it (029 Lisp.VLispExecute: read, eval of a defun, and the defined read-eval),
// evaluating the LISP data forms vlax-ldata-get / -put / -delete on (vlax-ename->vla-object (handent "H")) in the active
// drawing. Like AutoCAD it keeps LISP data in the object's extension dictionary, one VLO-VL object per key holding the
// printed value (group 300).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Interop
{
    [ComVisible(true)]
    [ProgId("VL.Application.16")]
    public class VLApplication
    {
        readonly VLDocument doc = new VLDocument();
        public VLDocument ActiveDocument => doc;
    }

    public class VLDocument
    {
        internal readonly HashSet<string> Defined = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "read", "eval" };
        public VLFunctions Functions => new VLFunctions(this);
    }

    public class VLFunctions
    {
        readonly VLDocument doc;
        internal VLFunctions(VLDocument d) { doc = d; }
        public VLFunction this[string name] => doc.Defined.Contains(name) ? new VLFunction(doc, name) : null;
    }

    public class VLFunction
    {
        readonly VLDocument doc;
        readonly string name;
        internal VLFunction(VLDocument d, string n) { doc = d; name = n; }

        public object Funcall(object arg)
        {
            switch (name.ToLowerInvariant())
            {
                // In Visual LISP read parses the text into a LISP object; here the unparsed text
                // is passed on to the later eval.
                case "read": return arg;   // a form is kept as its text
                case "eval":
                    var form = Parse(arg.ToString());
                    // The body of a defun is not evaluated, and its name is only recorded so that
                    // the Functions indexer returns a function for it, which then runs as the
                    // read-eval default; in Visual LISP eval of a defun defines the function and
                    // returns its symbol.
                    if (form is List<object> l && l.Count > 1 && Equals(l[0], "defun")) { doc.Defined.Add(l[1].ToString()); return l[1]; }
                    return Eval(form);
                default: return Eval(Parse(arg.ToString()));   // read-eval
            }
        }

        // Symbols are strings, string literals are Str.
        sealed class Str { public string V; }

        static object Parse(string s)
        {
            int p = 0;
            return Read(s, ref p);
        }

        static object Read(string s, ref int p)
        {
            while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
            if (s[p] == '(')
            {
                p++;
                var l = new List<object>();
                while (true)
                {
                    while (p < s.Length && char.IsWhiteSpace(s[p])) p++;
                    if (s[p] == ')') { p++; return l; }
                    l.Add(Read(s, ref p));
                }
            }
            if (s[p] == '"')
            {
                var sb = new StringBuilder();
                for (p++; s[p] != '"'; p++) sb.Append(s[p] == '\\' ? s[++p] : s[p]);
                p++;
                return new Str { V = sb.ToString() };
            }
            int st = p;
            while (p < s.Length && !char.IsWhiteSpace(s[p]) && s[p] != '(' && s[p] != ')') p++;
            return s.Substring(st, p - st).ToLowerInvariant();
        }

        static object Eval(object x)
        {
            if (x is Str str) return str.V;
            // Any symbol other than nil evaluates to its own lower-cased name, and number tokens
            // stay strings; in AutoLISP a symbol evaluates to its bound value and a number to
            // itself.
            if (!(x is List<object> l) || l.Count == 0) return x is string sym && sym == "nil" ? null : x;
            var a = new List<object>();
            for (int i = 1; i < l.Count; i++) a.Add(Eval(l[i]));
            var db = Application.DocumentManager.MdiActiveDocument.Database;
            switch ((string)l[0])
            {
                case "handent":
                    return long.TryParse((string)a[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long h) && db.TryGetObjectId(new Handle(h), out ObjectId id) ? (object)id : null;
                // Returns the same ObjectId rather than a VLA object as Visual LISP does; the
                // ldata cases below expect that ObjectId.
                case "vlax-ename->vla-object": return a[0];
                case "vlax-ldata-get": return a[0] is ObjectId g ? LData(g, (string)a[1], false, null, false) : null;
                case "vlax-ldata-put": return a[0] is ObjectId u ? LData(u, (string)a[1], true, a[2], false) : null;
                case "vlax-ldata-delete": return a[0] is ObjectId r ? LData(r, (string)a[1], true, null, true) : null;
            }
            throw new InvalidOperationException("no function definition: " + l[0]);
        }

        // Reads, writes or deletes the LISP data under key: the value (a string or number), true for a deletion, null if none.
        static object LData(ObjectId id, string key, bool write, object value, bool delete)
        {
            using (var tr = id.Database.TransactionManager.StartTransaction())
            {
                var o = tr.GetObject(id, OpenMode.ForRead);
                object result = null;
                if (o.ExtensionDictionary.IsNull && write && !delete) { o.UpgradeOpen(); o.CreateExtensionDictionary(); }
                if (!o.ExtensionDictionary.IsNull)
                {
                    var d = (DBDictionary)tr.GetObject(o.ExtensionDictionary, write ? OpenMode.ForWrite : OpenMode.ForRead);
                    if (d.Contains(key))
                    {
                        var rec = (VloVl)tr.GetObject(d.GetAt(key), OpenMode.ForWrite);
                        if (delete) { d.Remove(key); rec.Erase(); result = true; }
                        else if (!write) result = rec.Value;
                        else rec.Value = value;
                    }
                    if (write && !delete && !d.Contains(key))
                    {
                        var rec = new VloVl { Value = value };
                        d.SetAt(key, rec);
                        tr.AddNewlyCreatedDBObject(rec, true);
                    }
                    if (write && !delete) result = value;
                }
                tr.Commit();
                return result;
            }
        }
    }

    // The object Visual LISP keeps one LISP data value in (DXF class VLO-VL): the printed value as group 300.
    public class VloVl : Xrecord
    {
        internal override string ClassName => "vlo_VL";
        internal override string DxfName => "VLO-VL";
        internal object Value
        {
            get
            {
                string s = data.Count == 0 ? null : data[0].Value as string;
                if (s == null) return null;
                if (s.Length > 1 && s[0] == '"') return s.Substring(1, s.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
                // Any stored text that parses as a number comes back as a double, so an integer
                // that was put is read back as a real; Visual LISP gives back an integer as an
                // integer.
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? (object)n : s;
            }
            set
            {
                string s = value is string str ? "\"" + str.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"" : Convert.ToString(value, CultureInfo.InvariantCulture);
                Data = new ResultBuffer(new TypedValue((int)DxfCode.XTextString, s));
            }
        }
    }
}
