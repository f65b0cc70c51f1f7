/*
 * Moves entities between layers and prepares layers for drawing in the current database. The Init
 * overloads find a layer by the current setting, by name or by id, opening or creating its record
 * for write. They pass the record to Init(LayerTableRecord), which thaws, unlocks, turns on and
 * makes it current. DrawnOnLayer changes an entity's layer, using UnLock to lift a lock on the
 * source layer for the change and relocking it afterwards. Manager runs the classic layer dialog
 * and returns the chosen layer, and ListOf lists the layers that are not reference-dependent.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCAD
{
	public static class Layer
	{

		/// <summary>
		/// With strLayer given, the result is strLayer when the move succeeded and null otherwise.
		/// Without it, the result is the entity's current layer name.
		/// </summary>
		static public string DrawnOnLayer(ObjectId oObj, string strLayer = null)
		{
			string strRetLayer = null;
			TransactionHelper.Run((Transaction _tr) =>
			{
				Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity;
				if (strLayer != null) {
					if (DrawnOnLayer(_tr, oEnt, strLayer))
						strRetLayer = strLayer;
				} else strRetLayer = oEnt.Layer;
				oEnt.Dispose();
			});
			return strRetLayer;
		}

		static public bool DrawnOnLayer(Transaction _tr, Entity oEnt, string strLayer)
		{
			// bei Gleichheit wird nichts getan, da im Folgenden immer der Layer sowieso gesetzt wird
			// deshalb ist der Rückgabewert hier true
			if (oEnt.Layer.ToUpper() != strLayer.ToUpper())
			{
				ObjectId nLayer = oEnt.LayerId;
				// The source layer is unlocked because entities on a locked layer can't be
				// modified. doLock records whether it was locked, so the finally block can restore
				// the lock.
				bool doLock = Layer.UnLock(nLayer);
				bool doClose = (!oEnt.IsWriteEnabled);
				bool rv = false;
				try
				{
					if (doClose) oEnt.UpgradeOpen();					                        
					oEnt.Layer = strLayer;
					rv = true;
				}
				catch (System.Exception ex) {
					string strError = ex.Message;
				}
				finally
				{
					// Only an entity upgraded here is downgraded again, so a caller that passed it
					// open for write keeps write access.
					if (doClose && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
					if (doLock) { LayerTableRecord oLyr = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord; oLyr.IsLocked = true; oLyr.Dispose(); }
				}
				return rv;
			}
			else
				return true;
		}

		static public void Init()
		{
			TransactionHelper.Run((Transaction _tr) =>
			{
				LayerTableRecord oLayer = _tr.GetObject(Docs.CurrentDb.Clayer, OpenMode.ForWrite) as LayerTableRecord;
				Layer.Init(oLayer);
				oLayer.Dispose();
			});
		}

		static public ObjectId Init(string sLayer)
		{
			ObjectId nLayer = ObjectId.Null;
			TransactionHelper.Run((Transaction _tr) =>
			{
				// The table is opened for write up front so that a missing layer can be added. An
				// existing layer is reused, and its id is returned either way.
				LayerTable lt = _tr.GetObject(Docs.CurrentDb.LayerTableId, OpenMode.ForWrite) as LayerTable;
				LayerTableRecord oLayer = null;
				if (lt.Has(sLayer)) {
					nLayer = lt[sLayer];
					oLayer = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord;
				} else {
					oLayer = new LayerTableRecord();
					oLayer.Name = sLayer;
					nLayer = lt.Add(oLayer);
					_tr.AddNewlyCreatedDBObject(oLayer, true);
				}
				Layer.Init(oLayer);
				oLayer.Dispose();
			});
			return nLayer;
		}

		static public void Init(ObjectId nLayer)
		{
			TransactionHelper.Run((Transaction _tr) =>
			{
				LayerTableRecord oLayer = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord;
				Layer.Init(oLayer);
				oLayer.Dispose();
			});
		}

		static public void Init(LayerTableRecord oLayer)
		{
			// The record must be open for write, as every caller here opens it, because the flags
			// are changed in place.
			ObjectId nLayer = oLayer.ObjectId;
			// The current layer is not thawed, since AutoCAD does not let the current layer be
			// frozen. Clayer is only reassigned when it points elsewhere.
			bool isCurrent = (oLayer.Database.Clayer == nLayer);
			if (!isCurrent && oLayer.IsFrozen)
				oLayer.IsFrozen = false;
			if (oLayer.IsLocked)
				oLayer.IsLocked = false;
			if (oLayer.IsOff)
				oLayer.IsOff = false;
			if (!isCurrent)
				oLayer.Database.Clayer = nLayer;
		}

		static public ObjectIdCollection ListOf(Database _db, Transaction _tr)
		{
			ObjectIdCollection nIds = new ObjectIdCollection();
			LayerTable lt = _tr.GetObject(_db.LayerTableId, OpenMode.ForRead) as LayerTable;
			foreach (ObjectId nId in lt)
			{
				LayerTableRecord lyr = _tr.GetObject(nId, OpenMode.ForRead) as LayerTableRecord;
				// Layers from attached references report IsDependent and are left out. The
				// caller's transaction owns the records opened here.
				if (!lyr.IsDependent)
					nIds.Add(nId);
				lyr.Dispose();
			}
			return nIds;
		}

		/// <summary>
		/// Ruft den AutoCAD_Layermanager auf bzw stoppt die Ausführung
		/// bis das geschlossen wird 
		/// </summary>
		/// <param name="strSelected">evtl auszuwählender Layer - über Sysvar CLAYER</param>
		/// <param name="doKeepActive">der bisher aktive Layer wird geschont, nur Auswahl in Manager aktualisiert</param>
		static public string Manager(string strSelected = null, bool doKeepActive = false)
		{
			string strRet = null;
			try
			{
				ObjectId nCurrentLayer = Docs.CurrentDb.Clayer;
				if (strSelected != null)
					AutoCAD.SysVar.Set("CLAYER", strSelected);
				
				// LAYERDLGMODE is set to 0 only around the dialog call, and its earlier non-zero
				// value is put back afterwards. A null read leaves the variable alone.
				int nListThisTimeBecauseDemand = 0;
				object oLayerDlgModeValue = SysVar.Get("LAYERDLGMODE");
				if (oLayerDlgModeValue != null) 
				{
					// eine neue Version und der Init wurde schon durchlaufen
					nListThisTimeBecauseDemand = Convert.ToInt32(oLayerDlgModeValue);
					if (nListThisTimeBecauseDemand != 0)
						SysVar.Set("LAYERDLGMODE", 0);
				}

				Lisp.StartCmd("_CLASSICLAYER", true);

				if (oLayerDlgModeValue != null && nListThisTimeBecauseDemand != 0)
					SysVar.Set("LAYERDLGMODE", nListThisTimeBecauseDemand);

				// DIASTAT 1 means the dialog was closed with OK; otherwise the result stays null.
				if((short)SysVar.Get("DIASTAT") == 1) // in OK geschlossen
					strRet = SysVar.Get("CLAYER").ToString(); // gib den aktuellen Layer zurück
				// The layer that was current before the call is restored unless doKeepActive is
				// set or that layer was erased meanwhile, so a preselection made through CLAYER
				// does not persist.
				if (!doKeepActive && !Objects.Erased(nCurrentLayer))
					Docs.CurrentDb.Clayer = nCurrentLayer; // stelle den früher aktuellen Layer wieder her
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex) { 
				string strError = ex.Message; 
			}
			return strRet;
		}


		static public bool UnLock(ObjectId LayerId)
		{
			bool isRet = false;
			TransactionHelper.Run((Transaction _tr) =>
			{
				LayerTableRecord oLayer = _tr.GetObject(LayerId, OpenMode.ForRead) as LayerTableRecord;
				isRet = oLayer.IsLocked;
				// The return value reports the earlier lock state, not success, which lets
				// DrawnOnLayer decide whether to relock.
				if (isRet) {
					oLayer.UpgradeOpen();
					oLayer.IsLocked = false;
				}
				oLayer.Dispose();
			});
			return isRet;
		}
	}
}
