using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
  /// <summary>
  /// Static helpers for the layer table of the current drawing; every public entry except ListOf
  /// opens its own transaction through TransactionHelper.Run.
  /// </summary>
  public static class Layer
  {
    /// <summary>
    /// Ermittelt den Layer in welchem das Objekt gemalt wurde
    /// wenn der Parameter strLayer ungleich null ist, dann wird das Objekt darauf uebertragen
    /// es wird immer strOrigLayer zurueckgegeben (null im Fehlerfall)
    /// </summary>
    public static string DrawnOnLayer(ObjectId oObj, string strLayer = null) {
      // Stays null when a move to strLayer fails, so a null result means the entity is still on
      // its old layer.
      string strRetLayer = null;
      TransactionHelper.Run(delegate (Transaction _tr) {
        Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity;
        if (strLayer != null) {
          // On success the target name is returned as passed in, not the stored spelling of the
          // layer.
          if (DrawnOnLayer(_tr, oEnt, strLayer))
            strRetLayer = strLayer;
        } else
          strRetLayer = oEnt.Layer;
        oEnt.Dispose();
      });
      return strRetLayer;
    }
    /// <summary>
    /// Diese Funktion prueft ob ein Objekt auf dem angegebenen Layer liegt und ist auch in der Lage
    /// das Objekt auf einen anderen Layer zu Painten.
    /// Gesperrte Layer werden dabei auch vorhuebergehend entsperrt und nach dem malen auch wieder gesperrt.
    /// </summary>
    public static bool DrawnOnLayer(Transaction _tr, Entity oEnt, string strLayer) {
      // Case-insensitive compare because layer names are matched without case; an entity already
      // on the layer counts as success without being opened for write.
      if (oEnt.Layer.ToUpper() != strLayer.ToUpper()) {
        ObjectId layerID = oEnt.LayerId;
        bool retVal = false;
        // UnLock commits in its own transaction before this one writes, so the entity's own layer
        // is writable when the move happens.
        bool doUnLock = UnLock(layerID);
        // Remember whether this method upgraded the entity so the caller's open mode is restored
        // and not changed for it.
        bool doUpgrade = !oEnt.IsWriteEnabled;
        try {
          if (doUpgrade) oEnt.UpgradeOpen();
          oEnt.Layer = strLayer;
          retVal = true;
        } catch (Exception e) {
          // Errors are swallowed on purpose; the false return value is the only signal to the
          // caller.
          string msg = e.Message; // muss eine Meldung geben koennen, soll aber nicht stoeren
        } finally {
          if (doUpgrade && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
          // Relock only a layer that was locked before, so layers that were unlocked stay
          // unlocked.
          if (doUnLock) {
            // layerID was captured before the move, so this relocks the source layer, not the
            // target.
            LayerTableRecord orgLayer = _tr.GetObject(layerID, OpenMode.ForWrite) as LayerTableRecord;
            orgLayer.IsLocked = true;
            orgLayer.Dispose();
          }
        }
        return retVal;
      } else return true;
    }
    /// <summary>
    /// Diese Funktion setzt alle Werte des aktiven Layers so wie es eine CAD Neudatei vorsieht.
    /// </summary>
    public static void Init() {
      // Works on whatever layer is current; Init(LayerTableRecord) leaves Clayer unchanged for it.
      TransactionHelper.Run(delegate (Transaction _tr) {
        LayerTableRecord oRec = _tr.GetObject(Docs.CurrentDb.Clayer, OpenMode.ForWrite) as LayerTableRecord;
        Layer.Init(oRec);
        oRec.Dispose();
      });
    }
    /// <summary>
    /// Diese Funktion prueft ob der Layer sLayer in der CAD Datei existiert
    /// wenn ja, dann werden alle Werte so gesetzt wie sie eine CAD Neudatei vorsieht
    /// fehlt der Layer, dann wird er angelegt
    /// wenn alles gut geht wird der Layer zum aktiven machen, dann der Wert in nLayer zurueck gegeben
    /// sonst weird ObjectID.Null zurueck gegeben
    /// </summary>
    public static ObjectId Init(string sLayer) {
      ObjectId nLayer = ObjectId.Null;
      TransactionHelper.Run(delegate (Transaction _tr) {
        // Opened for write up front because the layer may have to be added.
        LayerTable lt = _tr.GetObject(Docs.CurrentDb.LayerTableId, OpenMode.ForWrite) as LayerTable;
        LayerTableRecord oRec;
        if (lt.Has(sLayer)) {
          nLayer = lt[sLayer];
          oRec = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord;
        } else {
          oRec = new LayerTableRecord();
          oRec.Name = sLayer;
          // Add must come before AddNewlyCreatedDBObject; the record has no ObjectId until it is
          // in the table.
          nLayer = lt.Add(oRec);
          _tr.AddNewlyCreatedDBObject(oRec, true);
        }
        // New or existing, the layer ends up thawed, unlocked, on and current.
        Init(oRec);
        oRec.Dispose();
      });
      return nLayer;
    }
    /// <summary>
    /// Diese Funktion prueft ob der Layer nLayer in der CAD Datei existiert
    /// wenn ja, dann werden alle Werte so gesetzt wie sie eine CAD Neudatei vorsieht
    /// </summary>
    public static void Init(ObjectId nLayer) {
      TransactionHelper.Run(delegate (Transaction _tr) {
        LayerTableRecord oRec = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord;
        Layer.Init(oRec);
        oRec.Dispose();
      });
    }
    /// <summary>
    /// Diese Funktion setzt die Werte dieses Layer so wie es eine CAD Neudatei vorsieht.
    /// wrd ein aktiver Layer uebergeben, so wird der aktive Layer in der CAD Datei veraendert
    /// </summary>
    public static void Init(LayerTableRecord oLayer) {
      ObjectId oLayerId = oLayer.ObjectId;
      // The current layer cannot be frozen, so thawing and reassigning Clayer are skipped for it.
      bool isActive = oLayer.Database.Clayer == oLayerId;
      // Der aktive muss immer Heiss sein ...
      if (!isActive && oLayer.IsFrozen) oLayer.IsFrozen = false;
      if (oLayer.IsLocked) oLayer.IsLocked = false;
      if (oLayer.IsOff) oLayer.IsOff = false;
      // Runs last, after thaw, so the layer being made current is never frozen.
      if (!isActive) oLayer.Database.Clayer = oLayerId;
    }
    
    /// <summary>
    /// Gibt eine Liste aller Layer der CAD Datei unabhaengig ihres Sperr zustandes zurueck
    /// </summary>
    public static ObjectIdCollection ListOf(Database _db, Transaction _tr) {
      // Despite the name the collection holds ObjectIds, not names.
      ObjectIdCollection layerNames = new ObjectIdCollection();
      LayerTable layerTbl = (LayerTable)_tr.GetObject(_db.LayerTableId, OpenMode.ForRead);
      foreach (ObjectId layerId in layerTbl) {
        LayerTableRecord ltr = (LayerTableRecord)_tr.GetObject(layerId, OpenMode.ForRead);
        // Xref-dependent layers are left out; every other layer is listed whether it is locked,
        // frozen or off.
        if (!ltr.IsDependent) {
          layerNames.Add(layerId);
        }
        ltr.Dispose();
      }
      return layerNames;
    }

    /// <summary>
    /// Startet den Layermanager
    /// </summary>
    public static string Manager(string strSelected = null, bool doKeepActive = false) {
      string retVal = null;
      try {
        // Saved before the dialog so the current layer can be put back afterwards.
        ObjectId llayeractive = Docs.CurrentDb.Clayer;
        if (strSelected != null) {
          SysVar.Set("CLAYER", strSelected);
        }
        // Remembers the old LAYERDLGMODE so it can be restored after the classic dialog is forced
        // with 0.
        int iSysvar = 0;
        object oAttr = SysVar.Get("LAYERDLGMODE");
        if (oAttr != null) {
          iSysvar = Convert.ToInt32(oAttr);
          // Layermanager einschalten
          if (iSysvar != 0)
            SysVar.Set("LAYERDLGMODE", 0);
        }
        // Second argument true; LAYERDLGMODE is restored right after and DIASTAT is read after
        // that, so they depend on this call returning once the dialog has closed.
        Lisp.StartCmd("_CLASSICLAYER", true);
        // Layermanager wieder auf den vorigen Wert stellen
        if (oAttr != null && iSysvar != 0)
          SysVar.Set("LAYERDLGMODE", iSysvar);

        // DIASTAT 1 means the dialog was left with OK; only then is the chosen layer returned,
        // otherwise null.
        if ((short)SysVar.Get("DIASTAT") == 1)
          retVal = SysVar.Get("CLAYER").ToString();
        // The saved layer may have been deleted in the dialog, so it is restored only if it still
        // exists.
        if (!doKeepActive && !Objects.Erased(llayeractive))
          Docs.CurrentDb.Clayer = llayeractive;
      } catch (Autodesk.AutoCAD.Runtime.Exception e) {
        string s = e.Message;
      }
      return retVal;
    }

    /// <summary>
    /// Diese Methode hebt die Sperre des angegebenen Layers auf
    /// </summary>
    public static bool UnLock(ObjectId LayerId) {
      // Returns true only when the layer was locked and has now been unlocked; callers use this to
      // decide whether to relock.
      bool isRet = false;
      TransactionHelper.Run(delegate (Transaction _tr) {
        Autodesk.AutoCAD.DatabaseServices.LayerTableRecord layer =
         _tr.GetObject(LayerId, OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.LayerTableRecord;
        isRet = layer.IsLocked;
        if (isRet) {
          layer.UpgradeOpen();
          layer.IsLocked = false;
        }
        layer.Dispose();
      });
      return isRet;
    }


  }
}
