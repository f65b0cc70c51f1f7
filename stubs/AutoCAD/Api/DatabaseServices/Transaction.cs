// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Transactions: objects live in memory; a transaction remembers what it opened for write and what it added,
// so Abort (or Dispose without Commit) puts them back.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Transaction : IDisposable
    {
        readonly TransactionManager tm;
        readonly Dictionary<DBObject, DBObject> kept = new Dictionary<DBObject, DBObject>();
        readonly List<DBObject> added = new List<DBObject>();
        readonly HashSet<DBObject> opened = new HashSet<DBObject>();
        bool done;
        internal Transaction(TransactionManager tm) { this.tm = tm; }
        public TransactionManager TransactionManager => tm;
        public bool IsDisposed { get; private set; }
        public IntPtr UnmanagedObject => IntPtr.Zero;
        internal void Keep(DBObject o) { if (!added.Contains(o) && !kept.ContainsKey(o)) kept[o] = o.Dup(); opened.Add(o); }
        internal void AddNew(DBObject o) { if (!added.Contains(o)) added.Add(o); opened.Add(o); }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public virtual DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (id.O == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NullObjectId);
            if (id.O.Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            if (id.O.IsErased && !openErased) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite && !forceOpenOnLockedLayer && id.O is Entity e && id.O.Db.LayerTable.Get(e.layer).O is LayerTableRecord l && l.IsLocked)
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.OnLockedLayer);
            opened.Add(id.O);
            id.O.OpenAs(mode, this);
            return id.O;
        }
        public void AddNewlyCreatedDBObject(DBObject o, bool add)
        {
            if (add) { if (o.Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase); AddNew(o); }
            else added.Remove(o);
        }
        public ObjectId[] GetAllObjects() { var r = new List<ObjectId>(); foreach (var o in opened) r.Add(o.ObjectId); return r.ToArray(); }

        public virtual void Commit()
        {
            if (done) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotTopTransaction);
            done = true;
            var outer = tm.Pop(this);
            if (outer != null) { foreach (var o in opened) outer.opened.Add(o); foreach (var k in kept) if (!outer.kept.ContainsKey(k.Key)) outer.kept[k.Key] = k.Value; outer.added.AddRange(added); return; }
            foreach (var o in opened)
            {
                bool w = o.Om == OpenMode.ForWrite && o.Db != null;
                o.Om = OpenMode.ForRead;
                if (w) o.FireModified();
            }
        }
        public virtual void Abort()
        {
            if (done) return;
            done = true;
            tm.Pop(this);
            for (int i = added.Count - 1; i >= 0; i--) added[i].Db?.Unregister(added[i]);
            foreach (var k in kept) if (k.Key.Db != null) k.Key.CopyFrom(k.Value);
            foreach (var o in opened) if (o.Db != null) o.Om = OpenMode.ForRead;
        }
        public void Dispose() { if (!done) Abort(); IsDisposed = true; }
    }

    public class OpenCloseTransaction : Transaction
    {
        internal OpenCloseTransaction(TransactionManager tm) : base(tm) { }
    }

    public class TransactionManager
    {
        readonly List<Transaction> stack = new List<Transaction>();
        internal readonly Database Db;
        internal TransactionManager(Database db) { Db = db; }
        public Transaction StartTransaction() { var t = new Transaction(this); stack.Add(t); return t; }
        public OpenCloseTransaction StartOpenCloseTransaction() { var t = new OpenCloseTransaction(this); stack.Add(t); return t; }
        public Transaction TopTransaction => stack.Count == 0 ? null : stack[stack.Count - 1];
        public int NumberOfActiveTransactions => stack.Count;
        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            var t = TopTransaction ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NoActiveTransactions);
            return t.GetObject(id, mode, openErased, forceOpenOnLockedLayer);
        }
        public void AddNewlyCreatedDBObject(DBObject o, bool add) =>
            (TopTransaction ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NoActiveTransactions)).AddNewlyCreatedDBObject(o, add);
        public void QueueForGraphicsFlush() { }
        public void FlushGraphics() { }
        public void EnableGraphicsFlush(bool b) { }
        internal Transaction Pop(Transaction t)
        {
            int i = stack.LastIndexOf(t);
            if (i >= 0) stack.RemoveRange(i, stack.Count - i);
            return TopTransaction;
        }
    }
}
