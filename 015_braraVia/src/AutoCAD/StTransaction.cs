using System;
using Acad = Bricscad;
using Tg = Teigha;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace braraVia.AutoCAD
{
    #region Delegates für den TransactionHandler
    /// <summary>
    /// Delegate überstehende Transaction-Events.
    /// </summary>
    public delegate void TransactionHandler(Transaction oTrans);

    /// <summary>
    /// Delegate überstehende TypedValue-Events.
    /// </summary>
    /// <param name="nValue"></param>
    public delegate void TypedValueHandler(TypedValue nValue);
    #endregion
}
