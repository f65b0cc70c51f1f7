// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Database: all objects by handle, the symbol tables, the named objects dictionary, header values, DXF in/out.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database : IDisposable
    {
        readonly SortedDictionary<long, DBObject> objs = new SortedDictionary<long, DBObject>();
        internal long Next = 1;

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            ObjectContextManager = new ObjectContextManager();
            var sc = ObjectContextManager.Add(ObjectContextManager.AnnotationScales);
            foreach (var s in new[] { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 }) sc.AddContext(new AnnotationScale { Name = "1:" + s, PaperUnits = 1, DrawingUnits = s });
            if (buildDefaultDrawing) EnsureDefaults();
        }
        public Database() : this(true, false) { }

        internal IEnumerable<DBObject> Objects => new List<DBObject>(objs.Values);
        public TransactionManager TransactionManager { get; }
        public string Filename { get; internal set; } = "";
        /// <summary>
        /// UnmanagedObject is always IntPtr.Zero here, while AutoCAD gives the pointer to the
        /// native database.
        /// </summary>
        public IntPtr UnmanagedObject => IntPtr.Zero;
        /// <summary>
        /// Dispose has an empty body in this stub, while AutoCAD frees the native database behind
        /// the managed object.
        /// </summary>
        public void Dispose() { }
        /// <summary>
        /// CloseInput does nothing here, because every object is already in memory; AutoCAD loads
        /// all objects still on disk and releases the drawing file.
        /// </summary>
        public void CloseInput(bool closeFile) { }

        public ObjectId BlockTableId { get; private set; }
        public ObjectId LayerTableId { get; private set; }
        internal ObjectId LinetypeTableId { get; private set; }
        internal ObjectId TextStyleTableId { get; private set; }
        public ObjectId RegAppTableId { get; private set; }
        public ObjectId ViewportTableId { get; private set; }
        public ObjectId NamedObjectsDictionaryId { get; private set; }
        internal BlockTable BlockTable => (BlockTable)BlockTableId.O;
        internal LayerTable LayerTable => (LayerTable)LayerTableId.O;
        internal LinetypeTable LinetypeTable => (LinetypeTable)LinetypeTableId.O;
        internal DBDictionary NOD => (DBDictionary)NamedObjectsDictionaryId.O;
        ObjectId Dict(string key)
        {
            if (!NOD.Contains(key)) NOD.Put(key, new DBDictionary());
            return NOD.GetAt(key);
        }
        internal DBDictionary MaterialDictionary => (DBDictionary)MaterialDictionaryId.O;
        internal ObjectId LayoutDictionaryId => Dict("ACAD_LAYOUT");
        public ObjectId MaterialDictionaryId => Dict("ACAD_MATERIAL");
        public ObjectId VisualStyleDictionaryId => Dict("ACAD_VISUALSTYLE");
        public ObjectId GeoDataObject => NOD.Contains("ACAD_GEOGRAPHICDATA") ? NOD.GetAt("ACAD_GEOGRAPHICDATA") : throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound);

        public ObjectId LayerZero => LayerTable.Get("0");
        internal ObjectId ContinuousLinetype => LinetypeTable.Get("Continuous");
        internal ObjectId ByLayerLinetype => LinetypeTable.Get("ByLayer");
        internal ObjectId ByBlockLinetype => LinetypeTable.Get("ByBlock");
        public ObjectId Clayer { get; set; }
        internal ObjectId Celtype, Textstyle;
        public ObjectId CurrentSpaceId => TileMode ? BlockTable.Get(BlockTableRecord.ModelSpace) : BlockTable.Get(BlockTableRecord.PaperSpace);
        public ObjectId CurrentViewportTableRecordId => ((ViewportTable)ViewportTableId.O).Get("*Active");
        /// <summary>
        /// PaperSpaceVportId is always the null id here, while AutoCAD returns the id of the
        /// paper-space viewport of the current layout.
        /// </summary>
        public ObjectId PaperSpaceVportId => ObjectId.Null;
        public bool TileMode { get; set; } = true;
        public Point3d Extmin { get; set; } = new Point3d(1e20, 1e20, 1e20);
        public Point3d Extmax { get; set; } = new Point3d(-1e20, -1e20, -1e20);
        public UnitsValue Insunits { get; set; } = UnitsValue.Meters;
        public double Ltscale { get; set; } = 1;
        public int Measurement { get; set; } = 1;
        public int SecurityParameters => 0;
        public Autodesk.AutoCAD.LayerManager.LayerFilterTree LayerFilters { get; set; } = new Autodesk.AutoCAD.LayerManager.LayerFilterTree(new Autodesk.AutoCAD.LayerManager.LayerFilter { Name = "All" }, null);
        public ObjectContextManager ObjectContextManager { get; }

        // Creates what a new drawing has and the database still lacks (a new drawing: everything; after DXF in: the gaps).
        internal void EnsureDefaults()
        {
            EnsureTables();
            if (NamedObjectsDictionaryId.IsNull) NamedObjectsDictionaryId = Root(new DBDictionary());
            var lt = LinetypeTable;
            foreach (var n in new[] { "ByBlock", "ByLayer", "Continuous" })
                if (!lt.Has(n)) Quiet(lt, new LinetypeTableRecord { name = n, desc = n == "Continuous" ? "Solid line" : "" });
            if (!LayerTable.Has("0")) Quiet(LayerTable, new LayerTableRecord { name = "0" });
            if (Clayer.IsNull || Clayer.IsErased) Clayer = LayerTable.Get("0");
            if (Celtype.IsNull) Celtype = ByLayerLinetype;
            var ts = (TextStyleTable)TextStyleTableId.O;
            if (!ts.Has("Standard")) Quiet(ts, new TextStyleTableRecord { name = "Standard", FileName = "txt" });
            if (Textstyle.IsNull) Textstyle = ts.Get("Standard");
            var ra = (RegAppTable)RegAppTableId.O;
            if (!ra.Has("ACAD")) Quiet(ra, new RegAppTableRecord { name = "ACAD" });
            var vp = (ViewportTable)ViewportTableId.O;
            if (!vp.Has("*Active")) Quiet(vp, new ViewportTableRecord { name = "*Active" });
            foreach (var n in new[] { BlockTableRecord.ModelSpace, BlockTableRecord.PaperSpace })
                if (!BlockTable.Has(n)) Quiet(BlockTable, new BlockTableRecord { name = n });
            foreach (var k in new[] { "ACAD_GROUP", "ACAD_LAYOUT", "ACAD_MATERIAL", "ACAD_MLINESTYLE", "ACAD_PLOTSETTINGS", "ACAD_PLOTSTYLENAME", "ACAD_VISUALSTYLE" })
                Dict(k);
            var lay = (DBDictionary)LayoutDictionaryId.O;
            int tab = 0;
            foreach (var n in new[] { BlockTableRecord.ModelSpace, BlockTableRecord.PaperSpace })
            {
                var b = (BlockTableRecord)BlockTable.Get(n).O; string ln = tab == 0 ? "Model" : "Layout1";
                if (b.layout.IsNull || b.layout.IsErased)
                    b.layout = lay.Contains(ln) ? lay.GetAt(ln) : lay.Put(ln, new Layout { LayoutName = ln, TabOrder = tab, Btr = b.ObjectId });
                ((Layout)b.layout.O).Btr = b.ObjectId;
                tab++;
            }
            var mat = MaterialDictionary;
            foreach (var n in new[] { "ByBlock", "ByLayer", "Global" }) if (!mat.Contains(n)) mat.Put(n, new Material { name = n });
            var vs = (DBDictionary)VisualStyleDictionaryId.O;
            foreach (var n in new[] { "2dWireframe", "Wireframe", "Hidden", "Realistic", "Conceptual" }) if (!vs.Contains(n)) vs.Put(n, new DBVisualStyle { Description = n });
            foreach (var o in objs.Values) o.Om = OpenMode.ForRead;
        }
        internal void Quiet(SymbolTable t, SymbolTableRecord r) { Register(r, t.ObjectId); t.Recs.Add(r.ObjectId); }
        internal Database EnsureTables()
        {
            if (BlockTableId.IsNull) BlockTableId = Root(new BlockTable());
            if (LayerTableId.IsNull) LayerTableId = Root(new LayerTable());
            if (LinetypeTableId.IsNull) LinetypeTableId = Root(new LinetypeTable());
            if (TextStyleTableId.IsNull) TextStyleTableId = Root(new TextStyleTable());
            if (RegAppTableId.IsNull) RegAppTableId = Root(new RegAppTable());
            if (ViewportTableId.IsNull) ViewportTableId = Root(new ViewportTable());
            return this;
        }
        ObjectId Root(DBObject o, long handle = 0) { Register(o, ObjectId.Null, handle); o.Om = OpenMode.ForRead; return o.ObjectId; }
        internal void RegisterRoot(SymbolTable t, long handle)
        {
            var id = Root(t, handle);
            switch (t)
            {
                case BlockTable _: BlockTableId = id; break;
                case LayerTable _: LayerTableId = id; break;
                case LinetypeTable _: LinetypeTableId = id; break;
                case TextStyleTable _: TextStyleTableId = id; break;
                case RegAppTable _: RegAppTableId = id; break;
                case ViewportTable _: ViewportTableId = id; break;
            }
        }
        internal void SetNod(DBDictionary d) { NamedObjectsDictionaryId = d.ObjectId; d.OwnerId = ObjectId.Null; }
        // Used by DXF in: the database is emptied and then built from the file.
        internal void ResetEmpty()
        {
            objs.Clear(); Next = 1;
            BlockTableId = LayerTableId = LinetypeTableId = TextStyleTableId = RegAppTableId = ViewportTableId = NamedObjectsDictionaryId = ObjectId.Null;
            Clayer = Celtype = Textstyle = ObjectId.Null;
        }

        internal void Register(DBObject o, ObjectId owner, long handle = 0)
        {
            if (o.Db != null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.AlreadyInDb);
            if (handle == 0 || objs.ContainsKey(handle)) handle = Next;
            if (handle >= Next) Next = handle + 1;
            o.Db = this; o.H = handle; o.OwnerId = owner; o.Om = OpenMode.ForWrite;
            objs[handle] = o;
            o.OnRegistered();
        }
        internal void Unregister(DBObject o)
        {
            objs.Remove(o.H);
            if (o.OwnerId.O is BlockTableRecord b) b.Ents.Remove(o.ObjectId);
            if (o.OwnerId.O is SymbolTable t) t.Recs.Remove(o.ObjectId);
            if (o.OwnerId.O is DBDictionary d) d.Drop(o.ObjectId);
            o.Db = null; o.H = 0;
        }
        internal void EnsureRegApp(string app)
        {
            var t = (RegAppTable)RegAppTableId.O;
            if (!t.Has(app)) { var r = new RegAppTableRecord { name = app }; Quiet(t, r); r.Om = OpenMode.ForRead; }
        }

        public bool TryGetObjectId(Handle h, out ObjectId id)
        {
            id = objs.TryGetValue(h.Value, out var o) ? o.ObjectId : ObjectId.Null;
            return !id.IsNull;
        }

        public ObjectIdCollection GetViewports(bool bGetPaperspaceVports)
        {
            var r = new ObjectIdCollection();
            foreach (ObjectId id in (ViewportTable)ViewportTableId.O) r.Add(id);
            return r;
        }

        public void UpdateExt(bool bBestFit)
        {
            var e = new Extents3d(); bool any = false;
            foreach (ObjectId id in (BlockTableRecord)CurrentSpaceId.O)
                if (id.O is Entity en && en.Bounds is Extents3d x) { if (any) e.AddExtents(x); else e = x; any = true; }
            if (any) { Extmin = e.MinPoint; Extmax = e.MaxPoint; }
        }

        // Copies entities (and the blocks, layers and linetypes they use) into another database.
        public Database Wblock(ObjectIdCollection ids, Point3d basePoint)
        {
            var d = new Database(true, true);
            Wblock(d, ids, basePoint, DuplicateRecordCloning.Ignore);
            return d;
        }
        public void Wblock(Database target, ObjectIdCollection ids, Point3d basePoint, DuplicateRecordCloning drc)
        {
            var ms = (BlockTableRecord)target.BlockTable.Get(BlockTableRecord.ModelSpace).O;
            var m = Matrix3d.Displacement(Point3d.Origin - basePoint);
            foreach (ObjectId id in ids)
                if (id.O is Entity e && !e.IsErased) { var c = CopyTo(e, target, drc); c.TransformBy(m); ms.Append(c); c.Om = OpenMode.ForRead; }
        }
        public Database Wblock(ObjectId blockId)
        {
            var b = (BlockTableRecord)blockId.O;
            var d = new Database(true, true);
            Wblock(d, new ObjectIdCollection(b.Ents.FindAll(i => !i.IsErased).ToArray()), b.Origin, DuplicateRecordCloning.Ignore);
            return d;
        }
        public Database Wblock() => Wblock(new ObjectIdCollection(((BlockTableRecord)BlockTable.Get(BlockTableRecord.ModelSpace).O).Ents.FindAll(i => !i.IsErased).ToArray()), Point3d.Origin);

        // A copy of e for database t, bringing along the layer, linetype, applications and block it uses.
        internal Entity CopyTo(Entity e, Database t, DuplicateRecordCloning drc)
        {
            CopyRec(LayerTable, e.layer, t.LayerTable, drc);
            CopyRec(LinetypeTable, e.linetype, t.LinetypeTable, drc);
            if (e.Xd != null) foreach (var v in e.Xd) if (v.TypeCode == 1001) t.EnsureRegApp((string)v.Value);
            var c = (Entity)e.Clone();
            if (c is BlockReference r && r.btr.O is BlockTableRecord b && t != this)
            {
                if (!t.BlockTable.Has(b.Name))
                {
                    var nb = new BlockTableRecord { name = b.Name, Origin = b.Origin };
                    t.BlockTable.AddRec(nb);
                    foreach (var id in b.Ents) if (id.O is Entity be && !be.IsErased) { var k = CopyTo(be, t, drc); nb.Append(k); k.Om = OpenMode.ForRead; }
                    nb.Om = OpenMode.ForRead;
                }
                r.btr = t.BlockTable.Get(b.Name);
            }
            return c;
        }
        static void CopyRec(SymbolTable s, string name, SymbolTable t, DuplicateRecordCloning drc)
        {
            if (t.Has(name) || !(s.Get(name).O is SymbolTableRecord r)) return;
            var c = (SymbolTableRecord)r.Clone();
            if (c is LayerTableRecord l && !t.Db.LinetypeTable.Has(l.linetype)) CopyRec(s.Db.LinetypeTable, l.linetype, t.Db.LinetypeTable, drc);
            t.AddRec(c); c.Om = OpenMode.ForRead;
        }

        public void SaveAs(string fileName, DwgVersion version) => SaveAs(fileName, true, version, null);
        /// <summary>
        /// SaveAs writes DXF text at precision 16 whatever the file name, and it ignores
        /// bBakAndRename and security, unlike AutoCAD, which writes a binary DWG file.
        /// </summary>
        public void SaveAs(string fileName, bool bBakAndRename, DwgVersion version, object security)
        {
            DxfOut(fileName, 16, version);
            Filename = fileName;
        }
        public void DxfOut(string fileName, int precision, DwgVersion version) => DxfOut(fileName, precision, version, false);
        public void DxfOut(string fileName, int precision, DwgVersion version, bool saveThumbnailImage) => Dxf.Write(this, fileName, precision, version);
        /// <summary>
        /// DxfIn ignores logFilename in this stub, while AutoCAD writes a log of the import to that
        /// file.
        /// </summary>
        public void DxfIn(string fileName, string logFilename) => Dxf.Read(this, fileName);
        /// <summary>
        /// The share option, allowCPConversion and password are ignored here, and binary DWG files
        /// cannot be read at all, unlike AutoCAD, which reads them.
        /// </summary>
        public void ReadDwgFile(string fileName, FileShare shareOption, bool allowCPConversion, string password)
        {
            if (!File.Exists(fileName)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.FileNotFound, fileName);
            // A .dwg name is read when the file holds DXF text, as SaveAs writes it for every name.
            if (!fileName.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase) && !IsDxfText(fileName))
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.FileAccessErr, "only DXF drawings can be read here: " + fileName);
            Dxf.Read(this, fileName);
            Filename = fileName;
        }
        static bool IsDxfText(string fileName)
        {
            using (var r = new StreamReader(fileName))
            {
                string a = r.ReadLine()?.Trim(), b = r.ReadLine()?.Trim();
                return a == "999" || (a == "0" && b == "SECTION");
            }
        }
        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password) =>
            ReadDwgFile(fileName, FileShare.Read, allowCPConversion, password);
    }

    public enum FileOpenMode { OpenForReadAndAllShare = 1 }

    public class HostApplicationServices
    {
        public static HostApplicationServices Current { get; set; } = new HostApplicationServices();
        public static Database WorkingDatabase { get; set; }
        public virtual string RegistryProductRootKey => "Software\\Autodesk\\AutoCAD\\R18.0\\ACAD-8001:409";
        public virtual string Product => "AutoCAD";
        public virtual string Program => "acad";
        // Looks in the given path, the drawing's folder and the current folder; not found throws eFileNotFound.
        public virtual string FindFile(string fileName, Database database, FindFileHint hint)
        {
            foreach (var dir in new[] { "", System.IO.Path.GetDirectoryName(database?.Filename ?? ""), System.IO.Directory.GetCurrentDirectory() })
            {
                string path = dir == null ? fileName : System.IO.Path.Combine(dir, fileName);
                if (System.IO.File.Exists(path)) return System.IO.Path.GetFullPath(path);
            }
            throw new Autodesk.AutoCAD.Runtime.Exception(Autodesk.AutoCAD.Runtime.ErrorStatus.FileNotFound);
        }
    }

    public enum FindFileHint { Default = 0 }

    public static class SymbolUtilityServices
    {
        public static ObjectId GetLinetypeByBlockId(Database db) => db.ByBlockLinetype;
        public static ObjectId GetLinetypeContinuousId(Database db) => db.ContinuousLinetype;
    }
}
