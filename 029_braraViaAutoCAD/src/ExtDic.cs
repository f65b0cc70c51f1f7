/*
 * Finds or creates dictionaries and xrecords inside a caller's transaction and stores a single
 * typed value per xrecord. GetOrCreateXrecord is the shared lookup used by the value readers and
 * writers, so reading a key that does not exist yet creates its xrecord. Values are written
 * through FirstValue, which maps the CLR type to a DXF group code, and are read back from the
 * first entry of the xrecord data. A key holding an object of the wrong class yields null and is
 * not replaced.
 */
using System;
using System.Linq;

using braraVia.Resources;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Collects static methods for working with dictionaries, xrecords and object extension dictionaries.
	/// </summary>
	public static class ExtDic
	{
		#region First(...) helper functions
		private static ResultBuffer FirstValue(object oData) {
			ResultBuffer virb = new ResultBuffer();
			if (oData != null) {
				// Type matches are exact. Null, or any type other than Int16, Int32, Double,
				// String, Point3d and ObjectId, produces an empty buffer. A Point3d is stored
				// under the X-coordinate code.
				if (oData.GetType() == typeof(Int16))
					virb.Add(new TypedValue((int)DxfCode.Int16, oData));
				else if (oData.GetType() == typeof(Int32))
					virb.Add(new TypedValue((int)DxfCode.Int32, oData));
				else if (oData.GetType() == typeof(Double))
					virb.Add(new TypedValue((int)DxfCode.Real, oData));
				else if (oData.GetType() == typeof(String))
					virb.Add(new TypedValue((int)DxfCode.Text, oData));
				else if (oData.GetType() == typeof(Point3d))
					virb.Add(new TypedValue((int)DxfCode.XCoordinate, oData));
				else if (oData.GetType() == typeof(ObjectId))
					virb.Add(new TypedValue((int)DxfCode.SoftPointerId, oData));
			}
			return virb;
		}

		#endregion

		#region GetDictionary(...) functions
		public static DBDictionary GetDictionary(Transaction _tr, DBDictionary oDic, string strKey) {
			if (oDic.Contains(strKey)) {
				var obj = oDic[strKey];
				ObjectId oId;
				// Returns the child only when the entry is a non-null id of a dictionary; a
				// missing key or an entry of another class, such as an xrecord, gives null.
				if (obj != null && obj is ObjectId && (oId = (ObjectId)obj) != ObjectId.Null && oId.ObjectClass.Name == "AcDbDictionary")
					return _tr.GetObject(oId, OpenMode.ForRead) as DBDictionary;
			}
			return null;
		}

		public static string GetName(DBDictionary oDic) {
			string strName = null;
			var _oDoc = oDic.OwnerId.GetObject(OpenMode.ForRead);
			using (_oDoc) {
				// The name is the key under which the owning dictionary stores this object; an
				// owner that is not a dictionary leaves the result null.
				if (_oDoc is DBDictionary)
					strName = ((DBDictionary)_oDoc).NameAt(oDic.ObjectId);
			}
			return strName;
		}
		public static string GetName(Xrecord oRec) {
			string strName = null;
			var _oDoc = oRec.OwnerId.GetObject(OpenMode.ForRead);
			using (_oDoc) {
				if (_oDoc is DBDictionary)
					strName = ((DBDictionary)_oDoc).NameAt(oRec.ObjectId);
			}
			return strName;
		}
		#endregion
		public static DBDictionary GetOrCreateDictionary(Transaction _tr, string strKey) {
			// Works on the named objects dictionary of the current working database, opened for
			// write on every call. An existing dictionary is returned open for write, and a new
			// one is returned after it is added to the transaction.
			DBDictionary oDic = _tr.GetObject(Docs.CurrentDb.NamedObjectsDictionaryId, OpenMode.ForWrite) as DBDictionary;
			if (oDic.Contains(strKey)) {
				if (oDic.GetAt(strKey).ObjectClass.Name == "AcDbDictionary") return _tr.GetObject(oDic.GetAt(strKey), OpenMode.ForWrite) as DBDictionary;
				else return null;
			}
			else {
				DBDictionary oDk = new DBDictionary();
				try {
					ObjectId nObjIdDk = oDic.SetAt(strKey, oDk);
					_tr.AddNewlyCreatedDBObject(oDk, true);
					return oDk;
				}
				catch (Autodesk.AutoCAD.Runtime.Exception _ex) { }
				return null;
			}
		}
		public static DBDictionary GetOrCreateDictionary(Transaction _tr, DBDictionary oDic, string strKey) {
			if (oDic.Contains(strKey)) {
				var obj = oDic[strKey];
				ObjectId oId;
				// An existing child is returned open for read only, so callers must upgrade it
				// before writing. The parent is upgraded only when a new child has to be added.
				if (obj != null && obj is ObjectId && (oId = (ObjectId)obj) != ObjectId.Null && oId.ObjectClass.Name == "AcDbDictionary")
					return _tr.GetObject(oId, OpenMode.ForRead) as DBDictionary;
				else return null;
			}
			else {
				DBDictionary oDk = new DBDictionary();
				if (!oDic.IsWriteEnabled) oDic.UpgradeOpen();
                try
                {
                    ObjectId nObjIdDk = oDic.SetAt(strKey, oDk);
                    _tr.AddNewlyCreatedDBObject(oDk, true);
                }
                catch (Exception ex)
                {
                    String strErr = ex.Message;
                    oDk = null;
                }
                return oDk;
			}
		}

		public static ObjectId GetOrCreateExtensionDictionary(DBObject oObj) {
			ObjectId oIdEd = oObj.ExtensionDictionary;
			// Creating the dictionary needs oObj open for write; an object that already has one is
			// left untouched, and only the id is returned.
			if (oIdEd == ObjectId.Null) {
				oObj.CreateExtensionDictionary();
				oIdEd = oObj.ExtensionDictionary;
			}
			return oIdEd;
		}

		public static Xrecord GetXrecord(Transaction _tr, DBDictionary oDic, string strKey) {
			if (oDic.Contains(strKey)) {
				var obj = oDic[strKey];
				ObjectId oId;
				if (obj != null && obj is ObjectId && (oId = (ObjectId)obj) != ObjectId.Null && oId.ObjectClass.Name == "AcDbXrecord")
					return _tr.GetObject(oId, OpenMode.ForRead) as Xrecord;
			}
			return null;
		}
		/// <summary>
		/// Returns null when the key is used by something other than an xrecord.
		/// </summary>
		public static Xrecord GetOrCreateXrecord(Transaction _tr, DBDictionary oDic, string strKey) {
			if (oDic.Contains(strKey)) {
				var obj = oDic[strKey];
				ObjectId oId;
				if (obj != null && obj is ObjectId && (oId = (ObjectId)obj) != ObjectId.Null && oId.ObjectClass.Name == "AcDbXrecord")
					return _tr.GetObject(oId, OpenMode.ForRead) as Xrecord;
				else return null;
			}
			else {
				Xrecord oXrec = new Xrecord();
				if (!oDic.IsWriteEnabled) oDic.UpgradeOpen();
				try {
					ObjectId nObjIdXrec = oDic.SetAt(strKey, oXrec);
					_tr.AddNewlyCreatedDBObject(oXrec, true);
				}
				catch (Exception ex) {
					String strErr = ex.Message;
					oXrec = null;
				}
				return oXrec;
			}
		}
		public static object GetFirstValue(Xrecord oRec, object oDefault = null) {
			object oVal = null;
			if (oRec.Data != null)
				oVal = oRec.Data.AsArray()[0].Value;
			// With a default given, a stored value of another type is ignored, so a default of 0
			// with "abc" stored returns 0.
			if (oDefault != null && oVal != null) if (oVal.GetType() != oDefault.GetType()) oVal = null;
			return (oVal == null) ? oDefault : oVal;
		}
		public static object GetFirstValue(Transaction _tr, DBDictionary oDic, string strKey, object oDefault = null) {
			object oVal = null;
			Xrecord oXrec = GetOrCreateXrecord(_tr, oDic, strKey);
			if (oXrec == null) return oDefault;
			if (oXrec.Data != null)
				oVal = oXrec.Data.AsArray()[0].Value;
			if (oDefault != null && oVal != null) if (oVal.GetType() != oDefault.GetType()) oVal = null;
			// A missing or mistyped value is overwritten with the default, so the next read finds
			// it there; a null default writes an empty buffer.
			if (oVal == null) {
				SetFirstValue(oXrec, oDefault);
				oXrec.Dispose();
				oXrec = null;
				return oDefault;
			}
			else {
				oXrec.Dispose();
				oXrec = null;
				return oVal;
			}
		}
		public static void SetFirstValue(Xrecord oRec, object oVal) {
			// An AutoCAD runtime exception ends the write without being rethrown, so the caller
			// receives no failure signal.
			try {
				if (!oRec.IsWriteEnabled) oRec.UpgradeOpen();
				oRec.Data = FirstValue(oVal);
			}
			catch (Autodesk.AutoCAD.Runtime.Exception _ex) { String strErr = _ex.Message; }
		}
		public static void SetFirstValue(Transaction _tr, DBDictionary oDic, string strKey, object oVal) {
			Xrecord oXrec = GetOrCreateXrecord(_tr, oDic, strKey);
			if (oXrec == null) return;
			try {
				if (!oXrec.IsWriteEnabled) oXrec.UpgradeOpen();
				oXrec.Data = FirstValue(oVal);
			}
			catch (Autodesk.AutoCAD.Runtime.Exception _ex) { String strErr = _ex.Message; }
			oXrec.Dispose();
			oXrec = null;
		}
	}
}
