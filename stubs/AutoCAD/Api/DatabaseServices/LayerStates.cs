// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Layer states: saved as Xrecords in the layer table's extension dictionary ACAD_LAYERSTATES.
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
        public bool HasLayerState(string name) => Dict.Contains(name);
        public void SaveLayerState(string name, LayerStateMasks mask, ObjectId viewportId)
        {
            var v = new List<TypedValue> { new TypedValue(1, name), new TypedValue(91, (int)mask), new TypedValue(301, "") };
            foreach (ObjectId id in db.LayerTable)
            {
                var l = (LayerTableRecord)id.O;
                v.Add(new TypedValue(8, l.Name));
                v.Add(new TypedValue(90, (l.IsOff ? 1 : 0) | (l.IsFrozen ? 2 : 0) | (l.IsLocked ? 4 : 0) | (l.IsPlottable ? 8 : 0) | (l.IsHidden ? 32768 : 0)));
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
        public string GetLayerStateDescription(string name) => (string)State(name).data.Find(t => t.TypeCode == 301).Value;
        public LayerStateMasks GetLayerStateMask(string name) => (LayerStateMasks)(int)State(name).data.Find(t => t.TypeCode == 91).Value;
        public void DeleteLayerState(string name) { var x = State(name); Dict.Drop(x.ObjectId); x.IsErased = true; }
        public void RenameLayerState(string oldName, string newName) { var m = Dict.Om; Dict.Om = OpenMode.ForWrite; Dict.SetName(oldName, newName); Dict.Om = m; }
        public void RestoreLayerState(string name, ObjectId viewportId, int restoreFlags, LayerStateMasks mask)
        {
            var d = State(name).data;
            for (int i = 0; i < d.Count; i++)
            {
                if (d[i].TypeCode != 8 || !(db.LayerTable.Get((string)d[i].Value).O is LayerTableRecord l)) continue;
                int f = (int)d[i + 1].Value;
                if ((mask & LayerStateMasks.On) != 0) l.IsOff = (f & 1) != 0;
                if ((mask & LayerStateMasks.Frozen) != 0) l.IsFrozen = (f & 2) != 0;
                if ((mask & LayerStateMasks.Locked) != 0) l.IsLocked = (f & 4) != 0;
                if ((mask & LayerStateMasks.Plot) != 0) l.IsPlottable = (f & 8) != 0;
                if ((mask & LayerStateMasks.Color) != 0) l.color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)d[i + 2].Value);
                if ((mask & LayerStateMasks.LineType) != 0 && db.LinetypeTable.Has((string)d[i + 3].Value)) l.linetype = (string)d[i + 3].Value;
                if ((mask & LayerStateMasks.LineWeight) != 0) l.LineWeight = (LineWeight)(short)d[i + 4].Value;
            }
        }
    }
}
