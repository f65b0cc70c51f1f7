/*
 * Reads and writes arbitrary named values in the "Global" sub-dictionary under "ScDbGlobals" of a
 * drawing's named objects dictionary. Each call does its work inside a single
 * TransactionHelper.RunIn callback.
 */
using Teigha.DatabaseServices;
using System.Linq;

namespace braraVia.SelraTix
{
    public static class GlobalSettingUtils
    {
        /// <summary>
        /// Returns only keys that exist and whose first value is not null, so callers must treat a
        /// missing key as unset. If a present key is listed twice, the second Add throws
        /// ArgumentException.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, object> Read(Teigha.DatabaseServices.Database oDb, System.Collections.Generic.IEnumerable<string> lstKeys)
        {
            var lstValues = new System.Collections.Generic.Dictionary<string, object>();
            braraVia.AutoCAD.TransactionHelper.RunIn(oDb, delegate (Teigha.DatabaseServices.Transaction _tr) {
                var hLocals = _tr.GetObject(oDb.NamedObjectsDictionaryId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.DBDictionary;
                var hGlobals = braraVia.AutoCAD.ExtDic.GetOrCreateDictionary(_tr, hLocals, "ScDbGlobals");
                var hThis = braraVia.AutoCAD.ExtDic.GetOrCreateDictionary(_tr, hGlobals, "Global");
                object oValue;
                foreach (var sKey in lstKeys) {
                    if (hThis.Contains(sKey)) {
                        oValue = braraVia.AutoCAD.ExtDic.GetFirstValue(_tr, hThis, sKey, null);
                        if (oValue != null)
                            lstValues.Add(sKey, oValue);
                    }
                }
            });
            return lstValues;
        }

        /// <summary>
        /// Each entry is written with SetFirstValue under its own key, all within the one RunIn
        /// callback. An empty dictionary still calls RunIn but writes nothing.
        /// </summary>
        public static void Write(Teigha.DatabaseServices.Database oDb, System.Collections.Generic.Dictionary<string, object> lstValues)
        {
            braraVia.AutoCAD.TransactionHelper.RunIn(oDb, delegate (Teigha.DatabaseServices.Transaction _tr) {
                var hLocals = _tr.GetObject(oDb.NamedObjectsDictionaryId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.DBDictionary;
                var hGlobals = braraVia.AutoCAD.ExtDic.GetOrCreateDictionary(_tr, hLocals, "ScDbGlobals");
                var hThis = braraVia.AutoCAD.ExtDic.GetOrCreateDictionary(_tr, hGlobals, "Global");
                foreach (var kv in lstValues)
                    braraVia.AutoCAD.ExtDic.SetFirstValue(_tr, hThis, kv.Key, kv.Value);
            });
        }
    }
}
