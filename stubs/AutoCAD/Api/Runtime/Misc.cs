// Stand-in for the AutoCAD .NET API (AcMgd Runtime): progress meter, system variable list and reserved strings, for running the plug-ins without AutoCAD.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    // The status-bar progress meter: reported on the host's output in steps of ten per cent.
    public class ProgressMeter : DisposableWrapper
    {
        /// <summary>
        /// The percentage is cut down to tens before printing, so with SetLimit(3) the three calls
        /// print " 30%", " 60%" and " 100%", and calls past the limit stay at 100; AutoCAD instead
        /// moves a bar in its status bar.
        /// </summary>
        int limit = 100, pos, shown;
        string text = "";
        public ProgressMeter() { }
        public void Start() => Start("");
        public void Start(string displayString) { text = displayString ?? ""; pos = 0; shown = -1; Console.Write("\n" + text); }
        public void SetLimit(int max) => limit = Math.Max(1, max);
        public void MeterProgress()
        {
            pos++;
            int pct = Math.Min(100, pos * 100 / limit) / 10 * 10;
            if (pct != shown) { shown = pct; Console.Write(" " + pct + "%"); }
        }
        public void Stop() { if (shown >= 0 || text.Length > 0) Console.WriteLine(); shown = -1; text = ""; }
        protected override void DeleteUnmanagedObject() => Stop();
    }

    public class Variable
    {
        public enum StorageType { PerSession = 0, PerUser = 1, PerProfile = 2, PerDatabase = 3, PerViewport = 4 }
        public class VariableRange
        {
            internal VariableRange(int low, int high) { LowerBound = low; UpperBound = high; }
            public int LowerBound { get; }
            public int UpperBound { get; }
        }
        readonly SystemVariables.Def def;
        internal Variable(SystemVariables.Def d) { def = d; }
        public string Name => def.Name;
        public bool IsReadOnly => def.ReadOnly;
        public StorageType Storage => def.Storage;
        public object Value => SystemVariables.Get(def.Name);
        public VariableRange Range => def.High > def.Low ? new VariableRange(def.Low, def.High) : null;
        // The resbuf type code of the value (RTREAL, RTPOINT, RTSHORT, RTSTR, RT3DPOINT).
        public short PrimaryType
        {
            get
            {
                var v = def.Value ?? (def.Get != null && Application.DocumentManager.MdiActiveDocument != null ? SystemVariables.Get(def.Name) : null);
                switch (v)
                {
                    case double _: return 5001;
                    case Autodesk.AutoCAD.Geometry.Point2d _: return 5002;
                    case short _: return 5003;
                    case string _: return 5005;
                    case Autodesk.AutoCAD.Geometry.Point3d _: return 5009;
                    case int _: return 5010;
                }
                return 5000;
            }
        }
    }

    public sealed class Variables : IEnumerable<Variable>
    {
        public IEnumerator<Variable> GetEnumerator() => SystemVariables.All.Values.Select(d => new Variable(d)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class SystemObjects
    {
        public static Variables Variables { get; } = new Variables();
    }

    public static class Utilities
    {
        // Global (English) names of the reserved strings; this stand-in is not localized.
        public static string GetReservedString(ReservedStringEnumType type, bool localized)
        {
            switch (type)
            {
                case ReservedStringEnumType.DefPoints: return "Defpoints";
                case ReservedStringEnumType.VS2DWireframe: return "2dWireframe";
                case ReservedStringEnumType.VS3DWireframe: return "Wireframe";
                case ReservedStringEnumType.VS3DHidden: return "Hidden";
                case ReservedStringEnumType.VSRealistic: return "Realistic";
                case ReservedStringEnumType.VSConceptual: return "Conceptual";
                case ReservedStringEnumType.VSShadesOfGray: return "Shades of Gray";
                case ReservedStringEnumType.VSSketchy: return "Sketchy";
                case ReservedStringEnumType.VSXRay: return "X-Ray";
                case ReservedStringEnumType.VSShadedWithEdges: return "Shaded with edges";
                case ReservedStringEnumType.VSShaded: return "Shaded";
            }
            return type.ToString();
        }
    }
}
