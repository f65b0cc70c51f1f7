/*
 * Declares two callback signatures, one receiving a TypedValue and one receiving a Transaction.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	public delegate void TypedValueHandler(TypedValue nValue);
	public delegate void TransactionHandler(Transaction oTrans);
}
