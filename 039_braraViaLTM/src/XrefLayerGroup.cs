/*
 * Helpers that link a theme to external references. Each xref group is stored as an Xrecord in a
 * "ScDbLayerthemes" dictionary inside the extension dictionary of an xref block record. GetName
 * and IsXref walk up from an Xrecord through its dictionary and that dictionary's parent to the
 * owner, and check whether the owner is a block record. List creates such an Xrecord under every
 * xref block, keyed by the theme's handle.
 */
using System;

using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

using braraVia.AutoCAD;

namespace braraVia.LTM {
	public static class XrefLayerGroup {
		//_______________________
		public static string GetName(Xrecord oRec, Transaction _tr) {
			string strRes = null;
			DBDictionary oDic = _tr.GetObject(oRec.OwnerId, OpenMode.ForRead) as DBDictionary;
			DBDictionary oParentDic = _tr.GetObject(oDic.OwnerId, OpenMode.ForRead) as DBDictionary;
			DBObject oObj = _tr.GetObject(oParentDic.OwnerId, OpenMode.ForRead);
			using( oObj ) {
				BlockTableRecord oBlockTableRecord = null;
				if( (oObj != null) && (oObj is BlockTableRecord) && (null != (oBlockTableRecord = oObj as BlockTableRecord)) && oBlockTableRecord.IsFromExternalReference ) strRes = oBlockTableRecord.Name;
				if( null != oBlockTableRecord ) oBlockTableRecord.Dispose();
			}
			oParentDic.Dispose();
			oDic.Dispose();
			return strRes;
		}
		public static string GetName(ObjectId nObj, Transaction _tr) {
			string strRes = null;
			// Null ids and objects that are not Xrecords yield null.
			if( (nObj != ObjectId.Null) && (nObj.ObjectClass.Name == "AcDbXrecord") ) {
				Xrecord oXrec = _tr.GetObject(nObj, OpenMode.ForRead) as Xrecord;
				DBDictionary oDic = _tr.GetObject(oXrec.OwnerId, OpenMode.ForRead) as DBDictionary;
				DBDictionary oParentDic = _tr.GetObject(oDic.OwnerId, OpenMode.ForRead) as DBDictionary;
				// NameAt returns the key under which the Xrecord's dictionary is stored in its
				// parent.
				if( (oParentDic.NameAt(oDic.ObjectId) == "ScDbLayerthemes") ) {
					DBObject oObj = _tr.GetObject(oParentDic.OwnerId, OpenMode.ForRead);
					using( oObj ) {
						BlockTableRecord oBlockTableRecord = null;
						if( (oObj is BlockTableRecord) && (null != (oBlockTableRecord = oObj as BlockTableRecord)) && oBlockTableRecord.IsFromExternalReference ) strRes = oBlockTableRecord.Name;
						if( null != oBlockTableRecord ) oBlockTableRecord.Dispose();
					}
				}
				oParentDic.Dispose();
				oDic.Dispose();
				oXrec.Dispose();
			}
			return strRes;
		}
		public static bool IsXref(ObjectId nObj, Transaction _tr) {
			bool isXref = false;
			if( (nObj != ObjectId.Null) && (nObj.ObjectClass.Name == "AcDbXrecord") ) {
				Xrecord oXrec = _tr.GetObject(nObj, OpenMode.ForRead) as Xrecord;
				DBDictionary oDic = _tr.GetObject(oXrec.OwnerId, OpenMode.ForRead) as DBDictionary;
				DBDictionary oParentDic = _tr.GetObject(oDic.OwnerId, OpenMode.ForRead) as DBDictionary;
				string strManager = oParentDic.NameAt(oDic.ObjectId);
				DBObject oObj = _tr.GetObject(oParentDic.OwnerId, OpenMode.ForRead);
				using( oObj ) {
					// Any block record counts here, without the IsFromExternalReference test used
					// by GetName.
					isXref = (oObj is BlockTableRecord);
				}
				oParentDic.Dispose();
				oDic.Dispose();
				oXrec.Dispose();
				isXref = isXref && (strManager == "ScDbLayerthemes");
			}
			return isXref;
		}
		//_______________________
		public static ObjectIdCollection List(ObjectId nTheme, Transaction _tr) {
			Database oRefDb = nTheme.Database;
			// The handle is written in uppercase hex; for example, handle 0x2A1 gives the key
			// "2A1".
			string strLthKey = nTheme.Handle.Value.ToString("X");
			ObjectIdCollection ocLtmGroups = new ObjectIdCollection();
			try {
				BlockTable oBlocks = _tr.GetObject(oRefDb.BlockTableId, OpenMode.ForRead) as BlockTable;
				foreach( ObjectId nBlockTableRecord in oBlocks as SymbolTable ) {
					// The record is opened for write because an extension dictionary may be
					// created on it.
					BlockTableRecord oBlockTableRecord = _tr.GetObject(nBlockTableRecord, OpenMode.ForWrite) as BlockTableRecord;
					if( oBlockTableRecord.IsFromExternalReference ) {
						DBDictionary oExt = _tr.GetObject(ExtDic.GetOrCreateExtensionDictionary(oBlockTableRecord), OpenMode.ForWrite) as DBDictionary;
						DBDictionary oLtmDic = ExtDic.GetOrCreateDictionary(_tr, oExt, "ScDbLayerthemes");
						// GetOrCreate reuses an existing Xrecord for this theme, so repeated calls
						// do not add duplicates.
						Xrecord oXrec = ExtDic.GetOrCreateXrecord(_tr, oLtmDic, strLthKey); // Dies legt eine XrefGruppe an 
						ocLtmGroups.Add(oXrec.ObjectId);
						oXrec.Dispose();
						oLtmDic.Dispose();
						oExt.Dispose();
					}
					oBlockTableRecord.Dispose();
				}
				oBlocks.Dispose();
			} catch (System.Exception ex) {
				string s = ex.Message;
			}
			return ocLtmGroups;
		}
	}
}
