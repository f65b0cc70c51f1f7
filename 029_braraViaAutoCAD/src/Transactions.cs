using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD.Transactions
{
    /// <summary>
    /// The transaction helper under the name Objects.cs calls; runs work through braraVia.AutoCAD.TransactionHelper.
    /// </summary>
    public static class TransactionHelper
    {
        public static bool Run(TransactionHandler expFun) { return braraVia.AutoCAD.TransactionHelper.Run(expFun); }

        public static bool RunIn(Database oDb, TransactionHandler expFun) { return braraVia.AutoCAD.TransactionHelper.RunIn(oDb, expFun); }
    }
}
