/*
 * Stores and reads single typed values in Xrecords kept in dictionaries, both the drawing's named
 * objects dictionary and per-object extension dictionaries. Lookups return null when a key is
 * missing or holds an object of the wrong class. The GetOrCreate helpers add a new dictionary or
 * Xrecord under a missing key, making the parent writable first and adding the new object to the
 * caller's transaction. Values are written through FirstValue, which picks a DXF group code from
 * the runtime type. They are read back as the first data element, with a caller-supplied default
 * used on absence or type mismatch.
 */
namespace braraVia.AutoCAD
{
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ExtDic
	{
		/// <summary>
		/// Maps the runtime type to a group code: a short 7 becomes group 70, an int 7 group 90, a
		/// double group 40. Null or any other type gives an empty buffer, which clears the
		/// Xrecord's data when assigned.
		/// </summary>
		private static ResultBuffer FirstValue(Object oData)
		{
			ResultBuffer erg = new ResultBuffer();
			if (oData != null)
			{
				if (oData.GetType() == typeof(Int16))
					erg.Add(new TypedValue((Int32)DxfCode.Int16, oData));
				else if (oData.GetType() == typeof(Int32))
					erg.Add(new TypedValue((Int32)DxfCode.Int32, oData));
				else if (oData.GetType() == typeof(Double))
					erg.Add(new TypedValue((Int32)DxfCode.Real, oData));
				else if (oData.GetType() == typeof(String))
					erg.Add(new TypedValue((Int32)DxfCode.Text, oData));
				else if (oData.GetType() == typeof(Point3d))
					erg.Add(new TypedValue((Int32)DxfCode.XCoordinate, oData));
				else if (oData.GetType() == typeof(ObjectId))
					erg.Add(new TypedValue((Int32)DxfCode.SoftPointerId, oData));
			}
			return erg;
		}

		public static DBDictionary GetDictionary(Transaction _tr, DBDictionary oDic, String strKey)
		{
			ObjectId oChild;

			if (oDic.Contains(strKey))
			{
				// The class name check confirms the entry is a dictionary, so an Xrecord stored
				// under the same key yields null instead of a failed cast.
				if (oDic[strKey] is ObjectId && (oChild = (ObjectId)oDic[strKey]) != ObjectId.Null && oChild.ObjectClass.Name == "AcDbDictionary")
					return _tr.GetObject(oChild, OpenMode.ForRead) as DBDictionary;
			}

			return null;
		}

		public static String GetName(DBDictionary oDic)
		{
			String strRad = null;
			// The owner is opened through the ObjectId rather than a passed transaction, so a top
			// transaction must already be active; an owner that is not a dictionary gives null.
			DBObject oDbObj = oDic.OwnerId.GetObject(OpenMode.ForRead);
			try
			{
				if (oDbObj is DBDictionary)
					strRad = ((DBDictionary)oDbObj).NameAt(oDic.ObjectId);
				oDbObj.Dispose();
			}
			finally
			{
				if (oDbObj != null)
					oDbObj.Dispose();
			}
			return strRad;
		}

		public static String GetName(Xrecord oRec)
		{
			String strRad = null;
			DBObject oDbObj = oRec.OwnerId.GetObject(OpenMode.ForRead);
			try
			{
				if (oDbObj is DBDictionary)
					strRad = ((DBDictionary)oDbObj).NameAt(oRec.ObjectId);
				oDbObj.Dispose();
			}
			finally
			{
				if (oDbObj != null)
					oDbObj.Dispose();
			}
			return strRad;
		}

		public static DBDictionary GetOrCreateDictionary(Transaction _tr, String strKey)
		{
			DBDictionary oChild;
			// Works on the named objects dictionary of the current database, opened for write so a
			// missing key can be added at once.
			DBDictionary oParent = _tr.GetObject(Docs.CurrentDb.NamedObjectsDictionaryId, OpenMode.ForWrite) as DBDictionary;
			if (oParent.Contains(strKey))
			{
				//Dictionary ist bereits vorhanden
				//1. muss gültig sein
				//2. muss von Dictionary sein
				if (oParent.GetAt(strKey).ObjectClass.Name == "AcDbDictionary")
					oChild = _tr.GetObject(oParent.GetAt(strKey), OpenMode.ForWrite) as DBDictionary;
				else
					oChild = null;
			}
			else
			{
				//Dictionary muss erstellt werden
				oChild = new DBDictionary();
				try
				{
					ObjectId oObj = oParent.SetAt(strKey, oChild);
					_tr.AddNewlyCreatedDBObject(oChild, true);
				}
				catch (Autodesk.AutoCAD.Runtime.Exception oIex)
				{
					String strMess = oIex.Message;
					// A failed add gives null, the same result as a key that holds a
					// non-dictionary.
					oChild = null;
				}
			}
			return oChild;
		}

		public static DBDictionary GetOrCreateDictionary(Transaction _tr, DBDictionary oDic, String strKey)
		{
			ObjectId oChild;

			if (oDic.Contains(strKey))
			{
				if (oDic[strKey] is ObjectId && (oChild = (ObjectId)oDic[strKey]) != ObjectId.Null && oChild.ObjectClass.Name == "AcDbDictionary")
					return _tr.GetObject(oChild, OpenMode.ForRead) as DBDictionary;
				else
					return null;
			}
			else
			{
				DBDictionary oNewDic = new DBDictionary();
				// An existing child comes back open for read; a new child is added only after the
				// parent is made writable.
				if (!oDic.IsWriteEnabled)
					oDic.UpgradeOpen();
				try
				{
					ObjectId oChildDicId = oDic.SetAt(strKey, oNewDic);
					_tr.AddNewlyCreatedDBObject(oNewDic, true);
				}
				catch (Exception oex)
				{
					String strMess = oex.Message;
					oNewDic = null;
				}
				return oNewDic;
			}
		}

		public static ObjectId GetOrCreateExtensionDictionary(DBObject oObj)
		{
			// When no extension dictionary exists, oObj must be open for write to create one; the
			// id is then read again because the first read was null.
			ObjectId oExtId = oObj.ExtensionDictionary;
			if (oExtId == ObjectId.Null)
			{
				oObj.CreateExtensionDictionary();
				oExtId = oObj.ExtensionDictionary;
			}
			return oExtId;
		}

		public static Xrecord GetXrecord(Transaction _tr, DBDictionary oDic, String strKey)
		{
			ObjectId oChild;
			if (oDic.Contains(strKey))
			{
				if (oDic[strKey] is ObjectId && (oChild = (ObjectId)oDic[strKey]) != ObjectId.Null && oChild.ObjectClass.Name == "AcDbXrecord")
					return _tr.GetObject(oChild, OpenMode.ForRead) as Xrecord;
			}

			return null;
		}

		public static Xrecord GetOrCreateXrecord(Transaction _tr, DBDictionary oDic, String strKey)
		{
			ObjectId oChild;
			if (oDic.Contains(strKey))
			{
				// A key holding a non-Xrecord gives null, which callers that use the result
				// directly must check.
				if (oDic[strKey] is ObjectId && (oChild = (ObjectId)oDic[strKey]) != ObjectId.Null && oChild.ObjectClass.Name == "AcDbXrecord")
					return _tr.GetObject(oChild, OpenMode.ForRead) as Xrecord;
				else
					return null;
			}
			else
			{
				Xrecord oChildXR = new Xrecord();
				if (!oDic.IsWriteEnabled)
					oDic.UpgradeOpen();
				try
				{
					ObjectId oChildXrId = oDic.SetAt(strKey, oChildXR);
					_tr.AddNewlyCreatedDBObject(oChildXR, true);
				}
				catch (Exception oEx)
				{
					String strMess = oEx.Message;
					oChildXR = null;
				}
				return oChildXR;
			}
		}

		/// <summary>
		/// A stored value whose type differs from the default is discarded: a stored int 5 read
		/// with default 0.0 returns 0.0. With no default, any stored value is returned unchanged.
		/// </summary>
		public static Object GetFirstValue(Xrecord oRec, Object oDefault = null)
		{
			Object oGes = null;
			if (oRec.Data != null)
				oGes = oRec.Data.AsArray()[0].Value;

			if (oDefault != null && oGes != null)
				//Wenn der Daten Typ als oOes nicht passt wird auch der oGes ungültig
				if (oGes.GetType() != oDefault.GetType())
					oGes = null;

			return oGes == null ? oDefault : oGes;
		}

		public static Object GetFirstValue(Transaction _tr, DBDictionary oDic, String strKey, Object oDefault = null)
		{
			Object oGes = null;
			// Reading has side effects. A missing key creates an empty Xrecord, and the default is
			// written into it below. With the key absent and default 3, the record ends up holding
			// int 3 under group 90, and 3 is returned.
			Xrecord oRecord = GetOrCreateXrecord(_tr, oDic, strKey);
			if (oRecord == null)
				return oDefault;

			if (oRecord.Data != null)
				oGes = oRecord.Data.AsArray()[0].Value;

			if (oDefault != null && oGes != null)
				//Wenn der Daten Typ als oOes nicht passt wird auch der oGes ungültig
				if (oGes.GetType() != oDefault.GetType())
					oGes = null;

			if (oGes == null)
			{
				// Overwriting a missing or mismatched value with the default makes later reads of
				// this key return the default's type.
				SetFirstValue(oRecord, oDefault);
				oRecord.Dispose();
				oRecord = null;
				return oDefault;
			}
			else
			{
				oRecord.Dispose();
				oRecord = null;
				return oGes;
			}
		}

		public static void SetFirstValue(Xrecord oRec, Object oVal)
		{
			try
			{
				if (!oRec.IsWriteEnabled)
					oRec.UpgradeOpen();
				// Replaces all of the record's data with one value. AutoCAD errors are caught
				// here, so a failed write keeps the old data and the caller gets no signal.
				oRec.Data = FirstValue(oVal);
			}
			catch (Autodesk.AutoCAD.Runtime.Exception oiEx)
			{
				String strMess = oiEx.Message;
			}
		}

		public static void SetFirstValue(Transaction _tr, DBDictionary oDic, String strKey, Object oVal)
		{
			// Going through GetOrCreateXrecord means setting a new key creates its Xrecord, while
			// a key holding another object class is left untouched.
			Xrecord oRecord = GetOrCreateXrecord(_tr, oDic, strKey);
			if (oRecord == null)
				return;
			try
			{
				if (!oRecord.IsWriteEnabled)
					oRecord.UpgradeOpen();
				oRecord.Data = FirstValue(oVal);
			}
			catch (Autodesk.AutoCAD.Runtime.Exception oiEx)
			{
				String strMess = oiEx.Message;
			}
			//Da es hier vorher kein Transaktions using gibt muss hier disposed werden
			oRecord.Dispose();
			oRecord = null;
		}
	}
}
