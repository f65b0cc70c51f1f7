/*
 * Layer helpers for the current drawing: moving an entity to another layer, preparing a layer for
 * use and making it current, listing layers, and opening the classic layer dialog. Most of the
 * work runs inside TransactionHelper.Run or in a transaction passed in by the caller. Moving an
 * entity briefly unlocks its current layer through UnLock and locks it again afterwards. Init
 * unlocks a layer, turns it on and, unless it is already current, thaws it before making it the
 * drawing's current layer.
 */
using System;

using Teigha.LayerManager;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using braraVia.AutoCAD;

namespace braraVia.AutoCAD
{
  public static class Layer
  {
    //============================ ADB-Layer-Functions
    public static string DrawnOnLayer(ObjectId oObj, string strLayer = null)
    {
      string strRetLayer = null;

      TransactionHelper.Run((Transaction td) =>
      {
        Entity e = td.GetObject(oObj, OpenMode.ForRead) as Entity;
        if (strLayer != null)
        {
          if (DrawnOnLayer(td, e, strLayer)) strRetLayer = strLayer;
        }
        else strRetLayer = e.Layer;
        e.Dispose();
      });
      return strRetLayer;
    }

    /// <summary>
    /// Layer names are compared case-insensitively; an entity already on the target layer returns
    /// true without any change.
    /// </summary>
    public static bool DrawnOnLayer(Transaction _tr, Entity oEnt, string strLayer)
    {
      if (oEnt.Layer.ToUpper() != strLayer.ToUpper())
      {
        ObjectId nLayerId = oEnt.LayerId;
        bool isOk = false;
        // True only if the entity's current layer was locked and has now been unlocked, so only
        // such a layer is locked again in finally.
        bool doRelock = UnLock(nLayerId);
        // An entity opened for read is upgraded for the change and downgraded afterwards, which
        // leaves it in the open mode the caller gave it.
        bool doDowngrate = oEnt.IsWriteEnabled == false;
        try
        {
          if (doDowngrate) oEnt.UpgradeOpen();
          oEnt.Layer = strLayer;
          isOk = true;
        }
        catch (Exception ex)
        {
          // Any failure while setting the layer is swallowed and shows up only as a false return.
          string strMsg = ex.Message;
        }
        finally
        {
          if (doDowngrate && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
          if (doRelock)
          {
            // The old layer is reopened for write in the caller's transaction to restore its lock.
            LayerTableRecord oLay = _tr.GetObject(nLayerId, OpenMode.ForWrite) as LayerTableRecord;
            oLay.IsLocked = true;
            oLay.Dispose();
          }
        }
        return isOk;
      }
      else return true;
    }

    public static void Init()
    {
      TransactionHelper.Run((Transaction _tr) =>
      {
        LayerTableRecord oLayer = _tr.GetObject(Docs.CurrentDb.Clayer, OpenMode.ForWrite) as LayerTableRecord;
        Init(oLayer);
        oLayer.Dispose();
      });
    }

    /// <summary>
    /// Opens the named layer, or creates it if absent, then prepares it through Init and returns
    /// its id.
    /// </summary>
    public static ObjectId Init(string sLayer)
    {
      ObjectId nLayer = ObjectId.Null;
      TransactionHelper.Run((Transaction _tr) =>
      {
        LayerTable _lt = _tr.GetObject(Docs.CurrentDb.LayerTableId, OpenMode.ForWrite) as LayerTable;
        LayerTableRecord _lr;
        if (_lt.Has(sLayer))
        {
          nLayer = _lt[sLayer];
          _lr = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord;
        }
        else
        {
          _lr = new LayerTableRecord();
          _lr.Name = sLayer;
          nLayer = _lt.Add(_lr);
          _tr.AddNewlyCreatedDBObject(_lr, true);
        }
        Init(_lr);
        _lr.Dispose();
      });
      return nLayer;
    }

    public static void Init(ObjectId nLayer)
    {
      TransactionHelper.Run((Transaction _tr) =>
      {
        LayerTableRecord oLayer = _tr.GetObject(nLayer, OpenMode.ForWrite) as LayerTableRecord;
        Init(oLayer);
        oLayer.Dispose();
      });
    }

    /// <summary>
    /// The record must be open for write. The frozen flag is only touched when the layer is not
    /// current, and it is thawed before the layer becomes current, since a frozen layer cannot be
    /// the current one.
    /// </summary>
    public static void Init(LayerTableRecord oLayer)
    {
      ObjectId nLayer = oLayer.ObjectId;
      bool isCurrent = oLayer.Database.Clayer == nLayer;
      if (!isCurrent && oLayer.IsFrozen) oLayer.IsFrozen = false;
      if (oLayer.IsLocked) oLayer.IsLocked = false;
      if (oLayer.IsOff) oLayer.IsOff = false;
      if (!isCurrent) oLayer.Database.Clayer = nLayer;
    }

    /// <summary>
    /// Skips dependent layers, such as those from external references, and returns ids of the
    /// drawing's own layers only.
    /// </summary>
    public static ObjectIdCollection ListOf(Database _db, Transaction _tr)
    {
      ObjectIdCollection arrIds = new ObjectIdCollection();
      LayerTable _lt = _tr.GetObject(_db.LayerTableId, OpenMode.ForRead) as LayerTable;
      foreach (ObjectId oId in _lt)
      {
        LayerTableRecord _lr = _tr.GetObject(oId, OpenMode.ForRead) as LayerTableRecord;
        if (_lr.IsDependent == false) arrIds.Add(oId);
        _lr.Dispose();
      }
      return arrIds;
    }

    /// <summary>
    /// Optionally selects a layer first, forces LAYERDLGMODE to 0 so the classic dialog runs, and
    /// puts the old mode back afterwards. The CLAYER name is returned only when DIASTAT reads 1,
    /// meaning the dialog ended with OK; otherwise the result is null.
    /// </summary>
    public static string Manager(string strSelected = null, bool doKeepActive = false)
    {
      string strRet = null;
      try
      {
        ObjectId nLayerID = Docs.CurrentDb.Clayer;
        if (strSelected != null) SysVar.Set("CLAYER", strSelected);
        int nDlgMode = 0;
        object oObj = SysVar.Get("LAYERDLGMODE");
        if (oObj != null)
        {
          nDlgMode = Convert.ToInt32(oObj);
          if (nDlgMode != 0) SysVar.Set("LAYERDLGMODE", 0);
        }
        Lisp.StartCmd("_CLASSICLAYER", true);

        if (oObj != null && nDlgMode != 0) SysVar.Set("LAYERDLGMODE", nDlgMode);

        if ((Int16)SysVar.Get("DIASTAT") == 1) strRet = SysVar.Get("CLAYER").ToString();

        // Unless doKeepActive is set, the layer that was current before the call is restored,
        // provided it has not been erased.
        if (doKeepActive == false && Objects.Erased(nLayerID) == false) Docs.CurrentDb.Clayer = nLayerID;
      }
      catch (Teigha.Runtime.Exception ex)
      {
        string strMsg = ex.Message;
      }


      return strRet;
    }

    /// <summary>
    /// Returns whether the layer was locked; a locked layer is unlocked in its own transaction.
    /// </summary>
    public static bool UnLock(ObjectId LayerId)
    {
      bool isRet = false;

      braraVia.AutoCAD.TransactionHelper.Run((Transaction _tr) =>
      {
        LayerTableRecord oLay = _tr.GetObject(LayerId, OpenMode.ForRead) as LayerTableRecord;
        isRet = oLay.IsLocked;
        if (isRet)
        {
          oLay.UpgradeOpen();
          oLay.IsLocked = false;
        }
        oLay.Dispose();
      });

      return isRet;
    }

  }
}
