// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Object ids, handles, open modes, the small collections and enums the plug-ins use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    // An id is the number of its object (blittable, as native calls take it by value); the number leads to the live object.
    public struct ObjectId : IComparable<ObjectId>
    {
        readonly long id;
        static readonly Dictionary<long, DBObject> all = new Dictionary<long, DBObject>();
        internal ObjectId(DBObject o) { id = o.Uid; lock (all) all[id] = o; }
        public ObjectId(IntPtr oldId) { id = (long)oldId; }
        internal DBObject O { get { if (id == 0) return null; lock (all) return all.TryGetValue(id, out var o) ? o : null; } }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => id == 0;
        public bool IsValid => O?.Db != null;
        public bool IsErased => O != null && O.IsErased;
        public bool IsEffectivelyErased => O != null && (O.IsErased || O.OwnerId.O != null && O.OwnerId.IsEffectivelyErased);
        public Database Database => O?.Db;
        public Handle Handle => new Handle(O?.H ?? 0);
        public RXClass ObjectClass => O == null ? null : DBObject.ClassOf(O.GetType());
        public IntPtr OldIdPtr => (IntPtr)id;
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            var t = O?.Db?.TransactionManager.TopTransaction ?? throw new Autodesk.AutoCAD.Runtime.Exception(O == null ? ErrorStatus.NullObjectId : ErrorStatus.NoActiveTransactions);
            return t.GetObject(this, mode, openErased, forceOpenOnLockedLayer);
        }
        [Obsolete] public DBObject Open(OpenMode mode) => Open(mode, false, false);
        [Obsolete] public DBObject Open(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (O == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NullObjectId);
            if (O.IsErased && !openErased) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.WasErased);
            O.OpenAs(mode, null);
            return O;
        }
        public override bool Equals(object o) => o is ObjectId i && i.id == id;
        public override int GetHashCode() => id.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.id == b.id;
        public static bool operator !=(ObjectId a, ObjectId b) => a.id != b.id;
        public int CompareTo(ObjectId o) => id.CompareTo(o.id);
        public override string ToString() => "(" + id + ")";
    }

    public class ObjectIdCollection : Collection<ObjectId>, IDisposable
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { foreach (var i in ids) Add(i); }
        /// <summary>
        /// Dispose does nothing in this stub, while AutoCAD's ObjectIdCollection frees a native
        /// array when disposed.
        /// </summary>
        public void Dispose() { }
    }

    public class DBObjectCollection : Collection<DBObject>, IDisposable
    {
        /// <summary>
        /// Dispose does nothing here, while AutoCAD's DBObjectCollection releases its native
        /// collection when disposed.
        /// </summary>
        public void Dispose() { }
    }

    public enum LineWeight
    {
        ByLineWeightDefault = -3, ByBlock = -2, ByLayer = -1, LineWeight000 = 0, LnWt000 = 0, LineWeight025 = 25, LnWt025 = 25
    }

    public enum DwgVersion { AC1009 = 16, AC1015 = 23, AC1032 = 33, Current = 33 }
    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2 }
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }

    public enum ReservedStringEnumType
    {
        ByLayer = 0, ByBlock, None, Continuous, Standard, Normal, DefPoints, Default, Missing, ByColor, Model, Global, VS2DWireframe,
        VS3DWireframe, VS3DHidden, VSRealistic, VSConceptual, Title, VSShadesOfGray, VSSketchy, VSXRay, VSShadedWithEdges, VSShaded, ReservedStringCount
    }
}

namespace Autodesk.AutoCAD.DatabaseServices.Filters
{
    // The namespace is imported by the plug-ins; nothing in it is called.
    public abstract class Filter : DBObject { }
}
