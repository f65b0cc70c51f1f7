/*
 * Defines the callback shape for work done inside one AutoCAD transaction.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    public delegate void TransactionHandler(Transaction oTrans);
}
