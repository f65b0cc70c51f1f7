// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Dictionaries, Xrecords, layouts, groups, draw order, materials, visual styles, annotation scales.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    public class DBDictionary : DBObject, IEnumerable
    {
        internal readonly List<KeyValuePair<string, ObjectId>> E = new List<KeyValuePair<string, ObjectId>>();
        internal override string ClassName => "AcDbDictionary";
        internal override string DxfName => "DICTIONARY";
        int Find(string key) => E.FindIndex(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase) && !p.Value.IsErased);
        List<KeyValuePair<string, ObjectId>> Live => E.FindAll(p => !p.Value.IsErased);
        public int Count => Live.Count;
        public bool Contains(string key) => Find(key) >= 0;
        public bool Contains(ObjectId id) => E.Exists(p => p.Value == id && !id.IsErased);
        public ObjectId GetAt(string key) => Find(key) is int i && i >= 0 ? E[i].Value : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound, key);
        public ObjectId this[string key] => GetAt(key);
        public string NameAt(ObjectId id) => E.Find(p => p.Value == id).Key ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound);
        public ObjectId SetAt(string key, DBObject value)
        {
            W();
            if (Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            if (key == null || key.Length == 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidKey);
            int i = Find(key);
            if (value.Db == null) Db.Register(value, ObjectId); else value.OwnerId = ObjectId;
            if (i >= 0) { E[i].Value.O.IsErased = E[i].Value != value.ObjectId; E[i] = new KeyValuePair<string, ObjectId>(E[i].Key, value.ObjectId); }
            else { E.RemoveAll(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)); E.Add(new KeyValuePair<string, ObjectId>(key, value.ObjectId)); }
            return value.ObjectId;
        }
        // Adds a new object with the database defaults of a freshly built drawing (not opened by any transaction).
        internal ObjectId Put(string key, DBObject value) { var m = Om; Om = OpenMode.ForWrite; SetAt(key, value); Om = m; value.Om = OpenMode.ForRead; return value.ObjectId; }
        public ObjectId Remove(string key)
        {
            W();
            int i = Find(key);
            if (i < 0) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound, key);
            var id = E[i].Value; E.RemoveAt(i);
            return id;
        }
        public void Remove(ObjectId id) { W(); E.RemoveAll(p => p.Value == id); }
        internal void Drop(ObjectId id) => E.RemoveAll(p => p.Value == id);
        public DbDictionaryEnumerator GetEnumerator() => new DbDictionaryEnumerator(Live);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DbDictionaryEnumerator : IDictionaryEnumerator, IDisposable
    {
        readonly List<KeyValuePair<string, ObjectId>> l; int i = -1;
        internal DbDictionaryEnumerator(List<KeyValuePair<string, ObjectId>> l) { this.l = l; }
        public DBDictionaryEntry Current => new DBDictionaryEntry(l[i].Key, l[i].Value);
        object IEnumerator.Current => Current;
        public DictionaryEntry Entry => new DictionaryEntry(l[i].Key, l[i].Value);
        public object Key => l[i].Key;
        public object Value => l[i].Value;
        public bool MoveNext() => ++i < l.Count;
        public void Reset() { i = -1; }
        public void Dispose() { }
    }

    public class Xrecord : DBObject
    {
        internal List<TypedValue> data = new List<TypedValue>();
        internal override string DxfName => "XRECORD";
        public ResultBuffer Data
        {
            get => data.Count == 0 ? null : new ResultBuffer(data.ToArray());
            set { W(); data = value == null ? new List<TypedValue>() : new List<TypedValue>(value.AsArray()); }
        }
    }

    // A drawing's geographic location (AcDbGeoData): holds the coordinate system definition (XML text).
    public class GeoLocationData : DBObject
    {
        string cs = "";
        internal override string ClassName => "AcDbGeoData";
        internal override string DxfName => "GEODATA";
        public string CoordinateSystem { get => cs; set { W(); cs = value ?? ""; } }
    }

    public class Layout : DBObject
    {
        internal ObjectId Btr; internal int TabOrder;
        internal override string DxfName => "LAYOUT";
        /// <summary>
        /// Setting LayoutName here needs no write open mode, unlike AutoCAD, which throws
        /// eNotOpenForWrite when a property of a layout open for read is set.
        /// </summary>
        public string LayoutName { get; set; } = "";
    }

    public class DrawOrderTable : DBObject
    {
        internal ObjectId Block;
        internal readonly List<ObjectId> order = new List<ObjectId>();
        internal override string ClassName => "AcDbSortentsTable";
        internal override string DxfName => "SORTENTSTABLE";
        List<ObjectId> Sync()
        {
            if (Block.O is BlockTableRecord b) { order.RemoveAll(i => !b.Ents.Contains(i)); foreach (var i in b.Ents) if (!order.Contains(i)) order.Add(i); }
            return order;
        }
        public void MoveBelow(ObjectIdCollection ids, ObjectId target)
        {
            W(); Sync();
            foreach (ObjectId i in ids) order.Remove(i);
            int p = Math.Max(0, order.IndexOf(target));
            foreach (ObjectId i in ids) order.Insert(p++, i);
        }
    }

    public class Material : DBObject
    {
        internal string name = "";
        internal override string DxfName => "MATERIAL";
        public string Name { get => name; set { W(); name = value; } }
        /// <summary>
        /// Diffuse and the properties after it can be set without any open-mode check, unlike
        /// AutoCAD, which throws eNotOpenForWrite when a material open for read is changed; only
        /// Name calls W() here.
        /// </summary>
        public MaterialDiffuseComponent Diffuse { get; set; } = new MaterialDiffuseComponent(new MaterialColor(), new MaterialMap());
        public MaterialRefractionComponent Refraction { get; set; } = new MaterialRefractionComponent(1, new MaterialMap());
        public Mode Mode { get; set; }
        public double Reflectivity { get; set; }
        public IlluminationModel IlluminationModel { get; set; }
        public ChannelFlags ChannelFlags { get; set; } = ChannelFlags.UseDiffuse | ChannelFlags.UseSpecular | ChannelFlags.UseReflection | ChannelFlags.UseOpacity | ChannelFlags.UseBump | ChannelFlags.UseRefraction;
    }

    public abstract class ImageTexture : MaterialTexture { }
    public class ImageFileTexture : ImageTexture { public string SourceFileName { get; set; } = ""; }

    public class DBVisualStyle : DBObject
    {
        internal override string DxfName => "VISUALSTYLE";
        internal override string ClassName => "AcDbVisualStyle";
        /// <summary>
        /// Description and InternalUseOnly take no open-mode check, unlike AutoCAD, which throws
        /// eNotOpenForWrite on changes to a visual style open for read.
        /// </summary>
        public string Description { get; set; } = "";
        public bool InternalUseOnly { get; set; }
    }

    public class ObjectContext
    {
        public virtual string Name { get; set; } = "";
    }

    public class AnnotationScale : ObjectContext
    {
        public AnnotationScale() { }
        public double PaperUnits { get; set; } = 1;
        public double DrawingUnits { get; set; } = 1;
    }

    public class ObjectContextCollection : IEnumerable
    {
        readonly List<ObjectContext> l = new List<ObjectContext>();
        public void AddContext(ObjectContext c)
        {
            if (HasContext(c.Name)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.DuplicateKey, c.Name);
            l.Add(c);
        }
        public bool HasContext(string name) => l.Exists(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public ObjectContext GetContext(string name) => l.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        public IEnumerator GetEnumerator() => l.GetEnumerator();
    }

    public class ObjectContextManager
    {
        public const string AnnotationScales = "ACDB_ANNOTATIONSCALES";
        readonly Dictionary<string, ObjectContextCollection> c = new Dictionary<string, ObjectContextCollection>();
        public ObjectContextCollection GetContextCollection(string name) => c.TryGetValue(name, out var r) ? r : null;
        internal ObjectContextCollection Add(string name) => c[name] = new ObjectContextCollection();
    }
}
