// Stand-in for the AutoCAD .NET API (AcMgd EditorInput): prompt options, results and keywords, for running the plug-ins without AutoCAD.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None = 5000, Modeless = 5027, Other = 5028, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }

    public class Keyword
    {
        internal Keyword(string global, string local) { GlobalName = global; LocalName = local; }
        public string GlobalName { get; }
        public string LocalName { get; }
    }

    public class KeywordCollection : IEnumerable
    {
        readonly List<Keyword> l = new List<Keyword>();
        public void Add(string globalName) => Add(globalName, globalName);
        public void Add(string globalName, string localName) => l.Add(new Keyword(globalName, localName));
        public void Clear() => l.Clear();
        public int Count => l.Count;
        /// <summary>
        /// Default is a Keyword in this stub, unlike AutoCAD, where it is the string name of the
        /// default keyword.
        /// </summary>
        public Keyword Default { get; set; }
        public IEnumerator GetEnumerator() => l.GetEnumerator();
        internal string Display => "[" + string.Join("/", l.Select(k => k.LocalName)) + "]";
        // The keyword an input stands for: its whole name (local or global) or a unique abbreviation, in any case.
        internal Keyword Match(string input)
        {
            if (string.IsNullOrEmpty(input)) return null;
            string s = input.TrimStart('_');
            var exact = l.FirstOrDefault(k => string.Equals(k.LocalName, s, StringComparison.OrdinalIgnoreCase) || string.Equals(k.GlobalName, s, StringComparison.OrdinalIgnoreCase));
            var pre = l.Where(k => k.LocalName.StartsWith(s, StringComparison.OrdinalIgnoreCase)).ToList();
            return exact ?? (pre.Count == 1 ? pre[0] : null);
        }
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        bool append = true;
        // "Text [A/B]" with the global names listed in the same order.
        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            var locals = messageAndKeywords.Contains("[") ? messageAndKeywords.Substring(messageAndKeywords.IndexOf('[') + 1).Split(']')[0].Split('/') : new string[0];
            var globals = globalKeywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Keywords.Clear();
            for (int i = 0; i < globals.Length; i++) Keywords.Add(globals[i], i < locals.Length ? locals[i] : globals[i]);
            append = false;
        }
        internal string Text => append && Keywords.Count > 0 ? (Message ?? "").TrimEnd(' ', ':') + " " + Keywords.Display + ": " : (Message ?? "") + ((Message ?? "").EndsWith(":") ? " " : "");
    }

    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; } = "";
        public bool UseDefaultValue { get; set; }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
    }

    public abstract class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public bool UseDefaultValue { get; set; }
    }

    public class PromptIntegerOptions : PromptNumericalOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        public PromptIntegerOptions(string message, int defaultValue, int lowerLimit, int upperLimit) : base(message)
        { DefaultValue = defaultValue; UseDefaultValue = true; LowerLimit = lowerLimit; UpperLimit = upperLimit; }
        public PromptIntegerOptions(string messageAndKeywords, string globalKeywords, int lowerLimit, int upperLimit) : base(messageAndKeywords)
        { SetMessageAndKeywords(messageAndKeywords, globalKeywords); LowerLimit = lowerLimit; UpperLimit = upperLimit; }
        public int DefaultValue { get; set; }
        public int LowerLimit { get; set; } = int.MinValue;
        public int UpperLimit { get; set; } = int.MaxValue;
    }

    public class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public double DefaultValue { get; set; }
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public PromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords) { SetMessageAndKeywords(messageAndKeywords, globalKeywords); }
        public bool AllowNone { get; set; }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
        public bool UseDashedLine { get; set; }
    }

    public class PromptEntityOptions : PromptOptions
    {
        readonly List<Tuple<Type, bool>> allowed = new List<Tuple<Type, bool>>();
        internal string reject;
        public PromptEntityOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowObjectOnLockedLayer { get; set; }
        public void SetRejectMessage(string message) => reject = message;
        public void AddAllowedClass(Type type, bool match)
        {
            if (reject == null) throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.NotApplicable, "SetRejectMessage first");
            allowed.Add(Tuple.Create(type, match));
        }
        internal bool Allows(DBObject o) => allowed.Count == 0 || allowed.Any(t => t.Item2 ? o.GetType() == t.Item1 : t.Item1.IsInstanceOfType(o));
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
        public string MessageForRemoval { get; set; }
        public bool SingleOnly { get; set; }
        public bool SinglePickInSpace { get; set; }
        public bool AllowDuplicates { get; set; }
        public bool AllowSubSelections { get; set; }
        public bool RejectObjectsOnLockedLayers { get; set; }
        public bool RejectObjectsFromNonCurrentSpace { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string s) { Status = status; StringResult = s; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
    }
    public class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus status, string s, int v) : base(status, s) { Value = v; }
        public int Value { get; }
    }
    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, string s, double v) : base(status, s) { Value = v; }
        public double Value { get; }
    }
    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, string s, Point3d v) : base(status, s) { Value = v; }
        public Point3d Value { get; }
    }
    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, string s, ObjectId id, Point3d p) : base(status, s) { ObjectId = id; PickedPoint = p; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }
    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }
}
