// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Symbol tables and their records: blocks, layers, linetypes, text styles, registered applications, views, viewports,
// dimension styles, UCSs.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class SymbolTable : DBObject, IEnumerable
    {
        internal readonly List<ObjectId> Recs = new List<ObjectId>();
        internal ObjectId Get(string name)
        {
            foreach (var id in Recs) if (!id.IsErased && string.Equals(((SymbolTableRecord)id.O).name, name, StringComparison.OrdinalIgnoreCase)) return id;
            return ObjectId.Null;
        }
        internal string NameOf(string name) => Get(name).O is SymbolTableRecord r ? r.name : name;
        public bool Has(string name) => !Get(name).IsNull;
        public bool Has(ObjectId id) => Recs.Contains(id) && !id.IsErased;
        public ObjectId this[string name] => Get(name) is var id && !id.IsNull ? id : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound, name);
        public ObjectId Add(SymbolTableRecord r) { W(); return AddRec(r); }
        internal ObjectId AddRec(SymbolTableRecord r)
        {
            if (string.IsNullOrEmpty(r.name)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput);
            if (Has(r.name)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.DuplicateRecordName, r.name);
            if (Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            Db.Register(r, ObjectId);
            Recs.Add(r.ObjectId);
            return r.ObjectId;
        }
        public IEnumerator GetEnumerator() => Recs.FindAll(i => !i.IsErased).GetEnumerator();
    }

    public abstract class SymbolTableRecord : DBObject
    {
        internal string name = "";
        public string Name
        {
            get => name;
            set
            {
                W();
                if (OwnerId.O is SymbolTable t && !t.Get(value).IsNull && t.Get(value) != ObjectId) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.DuplicateRecordName, value);
                name = value;
            }
        }
        public bool IsDependent => name.IndexOf('|') > 0;
    }

    public sealed class BlockTable : SymbolTable { internal override string DxfName => "BLOCK_TABLE"; }
    public sealed class LayerTable : SymbolTable { internal override string DxfName => "LAYER"; }
    public sealed class LinetypeTable : SymbolTable { internal override string DxfName => "LTYPE"; }
    public sealed class TextStyleTable : SymbolTable { internal override string DxfName => "STYLE"; }
    public sealed class RegAppTable : SymbolTable { internal override string DxfName => "APPID"; }
    public sealed class ViewportTable : SymbolTable { internal override string DxfName => "VPORT"; }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        internal readonly List<ObjectId> Ents = new List<ObjectId>();
        internal ObjectId layout;
        internal override string DxfName => "BLOCK_RECORD";
        internal override string ClassName => "AcDbBlockTableRecord";
        public Point3d Origin { get; set; }
        public string PathName { get; set; } = "";
        public bool IsLayout => !layout.IsNull;
        public ObjectId LayoutId { get => layout; set { W(); layout = value; } }
        internal bool IsAnonymous => name.StartsWith("*") && !IsLayout;
        public bool IsFromExternalReference => PathName.Length > 0;
        /// <summary>
        /// Always false here; AutoCAD reports true for a block that carries dynamic parameters.
        /// </summary>
        public bool IsDynamicBlock => false;
        internal bool HasAttributeDefinitions { get { foreach (var id in Ents) if (!id.IsErased && id.O is AttributeDefinition) return true; return false; } }
        public ObjectId AppendEntity(Entity e) { W(); return Append(e); }
        internal ObjectId Append(Entity e)
        {
            if (Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            Db.Register(e, ObjectId);
            Ents.Add(e.ObjectId);
            return e.ObjectId;
        }
        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(Ents.FindAll(i => !i.IsErased));
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public ObjectId DrawOrderTableId
        {
            get
            {
                if (Db == null) return ObjectId.Null;
                if (ExtDict.IsNull) CreateExtensionDictionary();
                var d = (DBDictionary)ExtDict.O;
                if (!d.Contains("ACAD_SORTENTS")) { var t = new DrawOrderTable(); d.Put("ACAD_SORTENTS", t); t.Block = ObjectId; }
                return d.GetAt("ACAD_SORTENTS");
            }
        }
    }

    public class BlockTableRecordEnumerator : IEnumerator
    {
        readonly List<ObjectId> l; int i = -1;
        internal BlockTableRecordEnumerator(List<ObjectId> l) { this.l = l; }
        public ObjectId Current => l[i];
        object IEnumerator.Current => l[i];
        public bool MoveNext() => ++i < l.Count;
        public void Reset() { i = -1; }
    }

    public enum UnitsValue { Undefined = 0, Inches = 1, Feet = 2, Millimeters = 4, Centimeters = 5, Meters = 6, Kilometers = 7 }

    public class LayerTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "LAYER";
        internal Color color = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public Color Color { get => color; set { W(); color = value; } }
        /// <summary>
        /// These setters, unlike those of Color and LinetypeObjectId, do not call W(). AutoCAD
        /// throws eNotOpenForWrite when such a property is set on a layer opened only for read;
        /// here the change is simply stored.
        /// </summary>
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPlottable { get; set; } = true;
        public string Description { get; set; } = "";
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
        public Transparency Transparency { get; set; }
        public ObjectId MaterialId { get; set; }
        public string PlotStyleName { get; set; } = "Normal";
        internal string linetype = "Continuous";
        public ObjectId LinetypeObjectId
        {
            get => Db?.LinetypeTable.Get(linetype) ?? ObjectId.Null;
            set { W(); linetype = ((LinetypeTableRecord)value.O).Name; }
        }
    }

    // Linetypes and text styles keep what DXF in read, to write it out again.
    public class LinetypeTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "LTYPE";
        internal string desc = ""; internal double length; internal List<double> Dashes = new List<double>();
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "STYLE";
        public string FileName { get; set; } = "txt";
    }

    public class RegAppTableRecord : SymbolTableRecord { internal override string DxfName => "APPID"; }

    public abstract class AbstractViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 100;
        public double Width { get; set; } = 150;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
        public ObjectId VisualStyleId { get; set; }
    }
    public class ViewTableRecord : AbstractViewTableRecord { internal override string DxfName => "VIEW"; }
    public class ViewportTableRecord : AbstractViewTableRecord
    {
        internal override string DxfName => "VPORT";
        /// <summary>
        /// Always 2 here, whatever the record. In AutoCAD this is the record's own viewport number,
        /// which differs between the viewports shown.
        /// </summary>
        public int Number => 2;
    }
}
