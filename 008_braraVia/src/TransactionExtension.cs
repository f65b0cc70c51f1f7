using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    public static class TransactionExtension
    {
        /// <summary>
        /// weist dem Objekt nObj in der Transaktion das Material nMaterial zu; ohne Objekt (ObjectId.Null) geschieht nichts
        /// (ApplyFacade).
        /// </summary>
        public static void Change(this Transaction oTrans, ObjectId nMaterial, ObjectId nObj)
        {
            if (nObj.IsNull) return;
            Entity oEntity = (Entity)oTrans.GetObject(nObj, OpenMode.ForWrite);
            oEntity.MaterialId = nMaterial;
        }
    }
}
