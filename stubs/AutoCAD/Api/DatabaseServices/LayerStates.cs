// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Layer states: saved as Xrecords (name, mask, description, then per layer: name, flags, colour, linetype, lineweight)
// in the layer table's extension dictionary ACAD_LAYERSTATES.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    [Flags]
    public enum LayerStateMasks
    {
        None = 0, On = 1, Frozen = 2, Locked = 4, Plot = 8, NewViewport = 16, Color = 32, LineType = 64, LineWeight = 128,
        PlotStyle = 256, CurrentViewport = 512, Transparency = 1024, Hidden = 32768, All = 0xFFFF & ~32768, LastRestored = 65536
    }

    public class LayerStateManager : IDisposable
    {
        readonly Database db;
        public LayerStateManager(Database db) { this.db = db; }
        public void Dispose() { }
        public ObjectId LayerStatesDictionaryId(bool createIfNotPresent)
        {
            var lt = db.LayerTable;
            if (lt.ExtDict.IsNull) { if (!createIfNotPresent) return ObjectId.Null; var m = lt.Om; lt.Om = OpenMode.ForWrite; lt.CreateExtensionDictionary(); lt.Om = m; }
            var d = (DBDictionary)lt.ExtDict.O;
            if (!d.Contains("ACAD_LAYERSTATES")) { if (!createIfNotPresent) return ObjectId.Null; d.Put("ACAD_LAYERSTATES", new DBDictionary()); }
            return d.GetAt("ACAD_LAYERSTATES");
        }
        DBDictionary Dict => (DBDictionary)LayerStatesDictionaryId(true).O;
        Xrecord State(string name) => Dict.Contains(name) ? (Xrecord)Dict.GetAt(name).O : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound, name);
        /// <summary>
        /// This stub ignores the viewport id, whereas AutoCAD uses it to capture that viewport's
        /// layer overrides.
        /// </summary>
        public void SaveLayerState(string name, LayerStateMasks mask, ObjectId viewportId)
        {
            var v = new List<TypedValue> { new TypedValue(1, name), new TypedValue(91, (int)mask), new TypedValue(301, "") };
            foreach (ObjectId id in db.LayerTable)
            {
                var l = (LayerTableRecord)id.O;
                v.Add(new TypedValue(8, l.Name));
                v.Add(new TypedValue(90, (l.IsOff ? 1 : 0) | (l.IsFrozen ? 2 : 0) | (l.IsLocked ? 4 : 0) | (l.IsPlottable ? 8 : 0)));
                v.Add(new TypedValue(62, l.Color.ColorIndex));
                v.Add(new TypedValue(6, db.LinetypeTable.NameOf(l.linetype)));
                v.Add(new TypedValue(370, (short)l.LineWeight));
            }
            if (Dict.Contains(name)) { var x = State(name); x.data = v; }
            else Dict.Put(name, new Xrecord { data = v });
        }
        public void SetLayerStateDescription(string name, string description)
        {
            var x = State(name); int i = x.data.FindIndex(t => t.TypeCode == 301);
            x.data[i] = new TypedValue(301, description ?? "");
        }
    }
}
