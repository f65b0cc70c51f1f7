// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// Transactions: objects live in memory; a transaction remembers what it opened for write and what it added,
// so Abort (or Dispose without Commit) puts them back. Open-close transactions stay off the transaction stack.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Transaction : IDisposable
    {
        readonly TransactionManager tm;
        readonly bool openClose;
        readonly Dictionary<DBObject, DBObject> kept = new Dictionary<DBObject, DBObject>();
        readonly List<DBObject> added = new List<DBObject>();
        readonly HashSet<DBObject> opened = new HashSet<DBObject>();
        bool done;
        internal Transaction(TransactionManager tm, bool openClose) { this.tm = tm; this.openClose = openClose; }
        public TransactionManager TransactionManager => tm;
        public bool IsDisposed { get; private set; }
        internal void Keep(DBObject o) { if (!added.Contains(o) && !kept.ContainsKey(o)) kept[o] = o.Dup(); opened.Add(o); }
        internal void AddNew(DBObject o) { if (!added.Contains(o)) added.Add(o); opened.Add(o); }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            var o = id.O ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NullObjectId);
            if (o.Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            if (o.IsErased && !openErased) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite && !forceOpenOnLockedLayer && o is Entity e && o.Db.LayerTable.Get(e.layer).O is LayerTableRecord l && l.IsLocked)
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.OnLockedLayer);
            opened.Add(o);
            o.OpenAs(mode, this);
            return o;
        }
        public void AddNewlyCreatedDBObject(DBObject o, bool add)
        {
            if (!add) added.Remove(o);
            else if (o.Db == null) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotInDatabase);
            else AddNew(o);
        }

        // A nested transaction hands its objects to the outer one; the outermost closes them.
        public void Commit()
        {
            if (done) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NotTopTransaction);
            done = true;
            var outer = openClose ? null : tm.Pop(this);
            if (outer != null) { outer.opened.UnionWith(opened); foreach (var k in kept) if (!outer.kept.ContainsKey(k.Key)) outer.kept[k.Key] = k.Value; outer.added.AddRange(added); return; }
            foreach (var o in Closing())
            {
                bool w = o.Om == OpenMode.ForWrite && o.Db != null;
                o.Om = OpenMode.ForRead;
                if (w) o.FireModified();
            }
        }
        public void Abort()
        {
            if (done) return;
            done = true;
            if (!openClose) tm.Pop(this);
            for (int i = added.Count - 1; i >= 0; i--) added[i].Db?.Unregister(added[i]);
            foreach (var k in kept) if (k.Key.Db != null) k.Key.CopyFrom(k.Value);
            foreach (var o in Closing()) if (o.Db != null) o.Om = OpenMode.ForRead;
        }
        // An open-close transaction closes only what it opened for write itself.
        IEnumerable<DBObject> Closing() { if (!openClose) return opened; var r = new List<DBObject>(kept.Keys); r.AddRange(added); return r; }
        public void Dispose() { if (!done) Abort(); IsDisposed = true; }
    }

    public class TransactionManager
    {
        readonly List<Transaction> stack = new List<Transaction>();
        internal TransactionManager() { }
        public Transaction StartTransaction() { var t = new Transaction(this, false); stack.Add(t); return t; }
        public Transaction StartOpenCloseTransaction() => new Transaction(this, true);
        public Transaction TopTransaction => stack.Count == 0 ? null : stack[stack.Count - 1];
        public int NumberOfActiveTransactions => stack.Count;
        public void AddNewlyCreatedDBObject(DBObject o, bool add) =>
            (TopTransaction ?? throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.NoActiveTransactions)).AddNewlyCreatedDBObject(o, add);
        /// <summary>
        /// Does nothing here. AutoCAD queues graphics updates for the objects changed in the
        /// transaction.
        /// </summary>
        public void QueueForGraphicsFlush() { }
        internal Transaction Pop(Transaction t)
        {
            int i = stack.LastIndexOf(t);
            if (i >= 0) stack.RemoveRange(i, stack.Count - i);
            return TopTransaction;
        }
    }
}
