// Stand-in for the Civil 3D managed API (AeccDbMgd, Autodesk.Civil.ApplicationServices): the civil document of the active
// AutoCAD drawing. Its surfaces are the Civil surface entities in the drawing's model space.
using Autodesk.AutoCAD.DatabaseServices;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Civil.ApplicationServices
{
    public static class CivilApplication
    {
        public static CivilDocument ActiveDocument => CivilDocument.GetCivilDocument(AcApp.DocumentManager.MdiActiveDocument?.Database);
    }

    public sealed class CivilDocument
    {
        readonly Database db;
        CivilDocument(Database db) { this.db = db; }
        public static CivilDocument GetCivilDocument(Database db) => db == null ? null : new CivilDocument(db);

        // TIN, grid and volume surfaces, in drawing order.
        public ObjectIdCollection GetSurfaceIds()
        {
            var ids = new ObjectIdCollection();
            using (var t = db.TransactionManager.StartOpenCloseTransaction())
            {
                var bt = (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in (BlockTableRecord)t.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                    if (t.GetObject(id, OpenMode.ForRead) is DatabaseServices.Surface) ids.Add(id);
            }
            return ids;
        }
    }
}
