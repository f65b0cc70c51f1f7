/*
 * Reads and writes named values in the Global dictionary nested under ScDbGlobals in a drawing's
 * named objects dictionary, with each call running in one transaction via TransactionHelper.RunIn.
 */
using Autodesk.AutoCAD.DatabaseServices;

using braraVia.AutoCAD;

using System.Collections.Generic;

namespace braraVia.SelraTix
{
	public static class GlobalSettingUtils
	{
		/// <summary>
		/// Keys missing from Global, or whose first value is null, are left out of the result, so
		/// an empty result means none were found; a key listed twice and present makes Add throw.
		/// </summary>
		public static Dictionary<string, object> Read(Database oDb, IEnumerable<string> lstKeys)
		{
			var lstValues = new Dictionary<string, object>();
			TransactionHelper.RunIn(oDb, delegate (Transaction _tr)
			{
				var _dbMainDic = _tr.GetObject(oDb.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
				var _dbScDic = ExtDic.GetOrCreateDictionary(_tr, _dbMainDic, "ScDbGlobals");
				var _dbGlobals = ExtDic.GetOrCreateDictionary(_tr, _dbScDic, "Global");
				object oValue;
				foreach (var strKey in lstKeys) {
					if (_dbGlobals.Contains(strKey)) {
						oValue = ExtDic.GetFirstValue(_tr, _dbGlobals, strKey, null);
						if (oValue is not null)
							lstValues.Add(strKey, oValue);
					}
				}
			});
			return lstValues;
		}
		public static void Write(Database oDb, Dictionary<string, object> lstValues)
		{
			TransactionHelper.RunIn(oDb, delegate (Transaction _tr)
			{
				var _dbMainDic = _tr.GetObject(oDb.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
				var _dbScDic = ExtDic.GetOrCreateDictionary(_tr, _dbMainDic, "ScDbGlobals");
				var _dbGlobals = ExtDic.GetOrCreateDictionary(_tr, _dbScDic, "Global");
				// Each pair is written via ExtDic.SetFirstValue; keys not in lstValues are not
				// touched.
				foreach (var _kv in lstValues) {
					ExtDic.SetFirstValue(_tr, _dbGlobals, _kv.Key, _kv.Value);
				}
			});
		}
	}
}
