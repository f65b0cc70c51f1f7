// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// DBObject (ids, owners, open state, XData, extension dictionary) and Entity (layer, colour, linetype, geometry hooks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class DBObject : Autodesk.AutoCAD.GraphicsInterface.Drawable
    {
        static long seq;
        internal long Uid = System.Threading.Interlocked.Increment(ref seq);
        internal Database Db;
        internal long H;
        internal OpenMode Om = OpenMode.ForWrite;
        internal List<TypedValue> Xd;
        internal ObjectId ExtDict;
        public event EventHandler Modified;

        public ObjectId ObjectId => Db == null ? ObjectId.Null : new ObjectId(this);
        public Database Database => Db;
        public ObjectId OwnerId { get; internal set; }
        public Handle Handle => new Handle(H);
        public bool IsErased { get; internal set; }
        /// <summary>
        /// IsReadEnabled is fixed at true in this stub, even after Close, while AutoCAD reports
        /// whether the object is actually open.
        /// </summary>
        public bool IsReadEnabled => true;
        public bool IsWriteEnabled => Db == null || Om == OpenMode.ForWrite;
        public ObjectId ExtensionDictionary => ExtDict;
        /// <summary>
        /// Close here only drops the object to read mode and leaves it usable, unlike AutoCAD,
        /// where a closed object may not be accessed until it is opened again.
        /// </summary>
        public void Close() { if (Db != null) Om = OpenMode.ForRead; }

        protected internal void W()
        {
            if (!IsWriteEnabled) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotOpenForWrite);
        }
        internal void OpenAs(OpenMode m, Transaction t)
        {
            if (m == OpenMode.ForWrite && Om != OpenMode.ForWrite) t?.Keep(this);
            if (m == OpenMode.ForWrite || Om != OpenMode.ForWrite) Om = m;
        }
        /// <summary>
        /// UpgradeOpen on an object already open for write does nothing in this stub, while AutoCAD
        /// throws eWasOpenForWrite.
        /// </summary>
        public void UpgradeOpen() => OpenAs(OpenMode.ForWrite, Db?.TransactionManager.TopTransaction);
        public void DowngradeOpen() { if (Db != null) Om = OpenMode.ForRead; }
        internal virtual void OnRegistered() { }
        internal void FireModified() => Modified?.Invoke(this, EventArgs.Empty);

        public void Erase() => Erase(true);
        public virtual void Erase(bool erasing)
        {
            if (Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            W();
            if (IsErased == erasing) return;
            IsErased = erasing;
        }

        public void CreateExtensionDictionary()
        {
            if (!ExtDict.IsNull && !ExtDict.IsErased) return;
            if (Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            W();
            var d = new DBDictionary();
            Db.Register(d, ObjectId);
            ExtDict = d.ObjectId;
            Db.TransactionManager.TopTransaction?.AddNew(d);
        }
        // XData: setting replaces the groups of the applications named in the buffer; an application with no data is removed.
        // On an object in a database each application must be registered (RegAppTable), as in AutoCAD.
        public ResultBuffer XData
        {
            get => Xd == null || Xd.Count == 0 ? null : new ResultBuffer(Xd.ToArray());
            set
            {
                W();
                if (value == null) return;
                var add = value.AsArray();
                if (add.Length > 0 && add[0].TypeCode != (int)DxfCode.ExtendedDataRegAppName)
                    throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.BadDxfSequence);
                var groups = Groups(Xd);
                foreach (var g in Groups(new List<TypedValue>(add)))
                {
                    string app = (string)g[0].Value;
                    int i = groups.FindIndex(x => string.Equals((string)x[0].Value, app, StringComparison.OrdinalIgnoreCase));
                    if (g.Count == 1) { if (i >= 0) groups.RemoveAt(i); }
                    else if (i >= 0) groups[i] = g; else groups.Add(g);
                    if (Db != null && !((RegAppTable)Db.RegAppTableId.O).Has(app)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.RegappIdNotFound, app);
                }
                Xd = new List<TypedValue>();
                foreach (var g in groups) Xd.AddRange(g);
            }
        }
        public ResultBuffer GetXDataForApplication(string app)
        {
            foreach (var g in Groups(Xd))
                if (string.Equals((string)g[0].Value, app, StringComparison.OrdinalIgnoreCase)) return new ResultBuffer(g.ToArray());
            return null;
        }
        static List<List<TypedValue>> Groups(List<TypedValue> l)
        {
            var r = new List<List<TypedValue>>();
            if (l != null)
                foreach (var t in l)
                {
                    if (t.TypeCode == (int)DxfCode.ExtendedDataRegAppName) r.Add(new List<TypedValue>());
                    if (r.Count > 0) r[r.Count - 1].Add(t);
                }
            return r;
        }

        public virtual DBObject Clone()
        {
            var c = Dup();
            c.Uid = System.Threading.Interlocked.Increment(ref seq);
            c.Db = null; c.H = 0; c.OwnerId = ObjectId.Null; c.ExtDict = ObjectId.Null; c.IsErased = false;
            c.Om = OpenMode.ForWrite; c.Modified = null;
            return c;
        }

        // Copy with its own lists, used for cloning and for undoing an aborted transaction.
        internal DBObject Dup()
        {
            var c = (DBObject)MemberwiseClone();
            for (var t = GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Array a) f.SetValue(c, a.Clone());
                    else if (v != null && v.GetType().IsGenericType && v is ICollection) f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
                }
            return c;
        }
        internal void CopyFrom(DBObject s)
        {
            for (var t = GetType(); t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    f.SetValue(this, f.GetValue(s));
        }

        // The object's own DXF groups: a class defined outside this assembly writes and reads them (DXF out/in lists it in CLASSES).
        public virtual void DxfOutFields(DxfFiler filer) { }
        public virtual void DxfInFields(DxfFiler filer) { }

        internal virtual string ClassName => "AcDb" + GetType().Name;
        internal virtual string DxfName => GetType().Name.ToUpperInvariant();
        static readonly Dictionary<Type, RXClass> classes = new Dictionary<Type, RXClass>();
        internal static RXClass ClassOf(Type t)
        {
            lock (classes)
            {
                if (classes.TryGetValue(t, out var c)) return c;
                string n = "AcDb" + t.Name, d = t.Name.ToUpperInvariant();
                if (!t.IsAbstract && typeof(DBObject).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var o = (DBObject)Activator.CreateInstance(t);
                    n = o.ClassName; d = o.DxfName;
                }
                return classes[t] = new RXClass(n, d);
            }
        }
    }

    public abstract class Entity : DBObject
    {
        internal string layer = "0", linetype = "BYLAYER", material = "BYLAYER";
        internal short aci = 256;
        internal Color trueColor;
        internal Transparency transparency;
        internal LineWeight lineWeight = LineWeight.ByLayer;
        internal double ltScale = 1;
        internal bool visible = true;

        Database Ref => Db ?? HostApplicationServices.WorkingDatabase;
        public string Layer
        {
            get => layer;
            set { W(); var d = Ref; if (d != null && !d.LayerTable.Has(value)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound); layer = d?.LayerTable.NameOf(value) ?? value; }
        }
        public ObjectId LayerId
        {
            get => Ref?.LayerTable.Get(layer) ?? ObjectId.Null;
            set { W(); layer = ((LayerTableRecord)value.O).Name; }
        }
        public string Linetype
        {
            get => linetype;
            set { W(); var d = Ref; if (d != null && !d.LinetypeTable.Has(value)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.KeyNotFound); linetype = d?.LinetypeTable.NameOf(value) ?? value; }
        }
        public ObjectId LinetypeId
        {
            get => Ref?.LinetypeTable.Get(linetype) ?? ObjectId.Null;
            set { W(); linetype = ((LinetypeTableRecord)value.O).Name; }
        }
        public string Material { get => material; set { W(); material = value; } }
        public ObjectId MaterialId
        {
            get { var d = Ref; return d != null && d.MaterialDictionary.Contains(material) ? d.MaterialDictionary.GetAt(material) : ObjectId.Null; }
            set { W(); material = value.O is Material m ? m.Name : "ByLayer"; }
        }
        public Color Color
        {
            get => trueColor ?? Color.FromColorIndex(aci == 256 ? ColorMethod.ByLayer : aci == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci, aci);
            set { W(); if (value.ColorMethod == ColorMethod.ByColor) { trueColor = value; aci = value.ColorIndex; } else { trueColor = null; aci = value.ColorIndex; } }
        }
        public int ColorIndex { get => aci; set { W(); aci = (short)value; trueColor = null; } }
        public Transparency Transparency { get => transparency; set { W(); transparency = value; } }
        public LineWeight LineWeight { get => lineWeight; set { W(); lineWeight = value; } }
        public bool Visible { get => visible; set { W(); visible = value; } }
        public string BlockName => OwnerId.O is BlockTableRecord b ? b.Name : "";

        public void SetDatabaseDefaults() => SetDatabaseDefaults(Ref);
        public virtual void SetDatabaseDefaults(Database d)
        {
            if (d == null) return;
            layer = d.LayerTable.NameOf(((LayerTableRecord)d.Clayer.O).Name);
            linetype = d.Celtype.O is LinetypeTableRecord l ? l.Name : "BYLAYER";
            aci = 256; trueColor = null; lineWeight = LineWeight.ByLayer; ltScale = 1;
        }
        internal void SetPropertiesFrom(Entity e)
        {
            layer = e.layer; linetype = e.linetype; aci = e.aci; trueColor = e.trueColor; transparency = e.transparency;
            lineWeight = e.lineWeight; ltScale = e.ltScale; material = e.material; visible = e.visible;
        }

        public virtual Extents3d GeometricExtents => throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidExtents);
        public Extents3d? Bounds { get { try { return GeometricExtents; } catch (Autodesk.AutoCAD.Runtime.Exception) { return null; } } }
        public virtual void TransformBy(Matrix3d m) { throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotApplicable); }
        public virtual void Explode(DBObjectCollection entitySet) { throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotApplicable); }
        /// <summary>
        /// Highlight and Unhighlight have empty bodies here, whereas AutoCAD draws the entity
        /// highlighted on screen and then restores it.
        /// </summary>
        public void Highlight() { }
        public void Unhighlight() { }
        // No display to regenerate: only the write-open check of AutoCAD (eNotOpenForWrite on an entity opened for read).
        public void RecordGraphicsModified(bool setModified) { W(); }

        // Intersections between this entity's line and arc pieces and another's, in the XY plane (the plane variant projects onto XY too).
        public void IntersectWith(Entity e, Intersect mode, Point3dCollection points, IntPtr thisGsMarker, IntPtr otherGsMarker) => Intersections.Of(this, e, mode, points);
        public void IntersectWith(Entity e, Intersect mode, Point3dCollection points, long thisGsMarker, long otherGsMarker) => Intersections.Of(this, e, mode, points);
        public void IntersectWith(Entity e, Intersect mode, Point3dCollection points, int thisGsMarker, int otherGsMarker) => Intersections.Of(this, e, mode, points);
        public void IntersectWith(Entity e, Intersect mode, Plane plane, Point3dCollection points, int thisGsMarker, int otherGsMarker) => Intersections.Of(this, e, mode, points);
        public void IntersectWith(Entity e, Intersect mode, Plane plane, Point3dCollection points, long thisGsMarker, long otherGsMarker) => Intersections.Of(this, e, mode, points);
    }
}
