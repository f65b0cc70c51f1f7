/*
 * Captures a snapshot of one drawing entity for the statistic. The constructor copies the entity's
 * id, hex handle, visibility, layer, layout and runtime type name, and optionally its special
 * type; subclasses then set the geometry type. The instance methods change the entity inside a
 * transaction the caller supplies. They update the matching cached field and return true only when
 * the change succeeds. The constructor reads Statistic.CurrentTransaction, so that static must be
 * set before a snapshot is built, as SetClosed does.
 */
using System;
using System.Linq;

using braraVia.AutoCAD;
using braraVia.SelraTix;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.Analyse {
  public class ScStatGeometry {

    /// <summary>
    /// Fehlerbits der Statistik zusätzlich zu ScDataState (ScStatisticObjDef.ErrorCode)
    /// </summary>
    public static class ErrCodes {
      /// <summary>
      /// Das Profil des Objekts ist nicht installiert (alt oder fremd)
      /// </summary>
      public const ScDataState ProfileOld = (ScDataState)16;
    }

    /// <summary>
    /// The constructor overwrites these initial values; Erase later resets _ObjectId to
    /// ObjectId.Null.
    /// </summary>
    private ObjectId _ObjectId = ObjectId.Null;
    private string _Handle = "";
    private string _Layer = "0";
    private string _Layout = "Model";
    private string _ObjName = "";
    private string _SpecialTypus = "";
    /// <summary>
    /// Protected so derived classes can overwrite it after the base constructor resets it to None,
    /// as ScStatBlock does with Block.
    /// </summary>
    protected GeometryType _Type = GeometryType.None;
    private bool _Visible = true;

    /// <summary>
    /// gets Mutterobjekt ObjectId
    /// </summary>
    public Autodesk.AutoCAD.DatabaseServices.ObjectId ObjectId {
      get { return _ObjectId; }
    }

    /// <summary>
    /// gets Objekt Handle
    /// </summary>
    public string Handle {
      get { return _Handle; }
    }

    /// <summary>
    /// gets, if Polygon is visible
    /// </summary>
    public bool Visible {
      get { return _Visible; }
    }

    /// <summary>
    /// gets or sets Layer
    /// </summary>
    public string Layer {
      get { return _Layer; }
      set {
        // The helper's returned name replaces the cached layer only when it is not null; a null
        // result keeps the previous value.
        string act = AutoCAD.Layer.DrawnOnLayer(_ObjectId, value);
        if (act != null) _Layer = act;
      }
    }

    /// <summary>
    /// gets layout
    /// </summary>
    public string Layout {
      get { return _Layout; }
    }

    /// <summary>
    /// gets ObjectName (ex. "Polyline" for checking Polyline (from Ac8)/Polyline2d)
    /// </summary>
    public string ObjName {
      get { return _ObjName; }
    }

    /// <summary>
    /// gets Sonder
    /// </summary>
    public string SpecialTypus {
      // A null special type is reported as an empty string, so callers can compare it without a
      // null check.
      get { return _SpecialTypus == null ? "" : _SpecialTypus; }
    }

    public GeometryType Type {
      get { return _Type; }
    }

    /// <summary>
    /// gets visible as txt
    /// </summary>
    public string TextVisible {
      get { return Visible ? "ja" : "nein"; }
    }

    /// <summary>
    /// ScStatGeometry ctor
    /// </summary>
    public ScStatGeometry(Autodesk.AutoCAD.DatabaseServices.Entity oEnt) {
      _ObjectId = oEnt.ObjectId;
      // Stored as uppercase hexadecimal without prefix, e.g. a handle value of 255 becomes "FF";
      // SetTypus builds the same string when it writes the special type.
      _Handle = oEnt.Handle.Value.ToString("X");
      _Visible = oEnt.Visible;
      _Layer = oEnt.Layer;
      // Both this call and the special-type read below use Statistic.CurrentTransaction, which
      // must already be set when the constructor runs.
      _Layout = Objects.DrawnOnLayout(Statistic.CurrentTransaction, oEnt);
      _ObjName = oEnt.GetType().Name;
      // When ReadSonder is off the special type is not read and stays empty.
      _SpecialTypus = Statistic.ReadSonder ? LData.SpecialTypeGet(Statistic.CurrentTransaction, oEnt) : "";
      _Type = GeometryType.None;
    }

    /// <summary>
    /// erase entity
    /// </summary>
    public bool Erase(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.Entity oEnt) {
      bool err = false;
      // Returns true when the erase helper reports success; only then is the cached id cleared to
      // ObjectId.Null.
      if (err = braraVia.AutoCAD.Objects.Erase(_tr, oEnt)) _ObjectId = ObjectId.Null;
      return err;
    }

    /// <summary>
    /// set an open Polyline to closed
    /// </summary>
    public static bool SetClosed(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.Entity oEnt, ScStatisticObj oStObj) {
      bool err = false;
      // Only the exact types Polyline or Polyline2d qualify, and only while still open; anything
      // else returns false without touching the drawing.
      if (((oEnt.GetType() == typeof(Polyline)) || (oEnt.GetType() == typeof(Polyline2d))) && !(oEnt as Autodesk.AutoCAD.DatabaseServices.Curve).Closed) {
        ObjectId oLay = oEnt.LayerId;
        // UnLock returns a flag; when it is true, the finally block locks the layer again within
        // _tr, even if closing threw.
        var doLock = AutoCAD.Layer.UnLock(oLay);
        // Write access is requested only if the entity was open read-only, and is downgraded
        // afterwards so the caller gets it back in its original mode.
        bool doOpen = !oEnt.IsWriteEnabled;
        try {
          if (doOpen) oEnt.UpgradeOpen();
          if (oEnt.GetType() == typeof(Polyline)) (oEnt as Polyline).Closed = true;
          else (oEnt as Polyline2d).Closed = true;
          // Any exception while closing leaves err false, so the method reports failure instead of
          // throwing.
          err = true;
        } catch { } finally {
          if (doOpen && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
          if (doLock) {
            LayerTableRecord lockLayer = (LayerTableRecord)_tr.GetObject(oLay, OpenMode.ForWrite);
            lockLayer.IsLocked = true;
            lockLayer.Dispose();
          }
        }
        if (err) {
          // The new snapshot's constructor reads Statistic.CurrentTransaction, so it points at _tr
          // for the rebuild and is cleared afterwards.
          Statistic.CurrentTransaction = _tr;
          // Area definitions (Flaeche) get a polygon snapshot and all others a polyline snapshot,
          // replacing the stored geometry with the now closed shape.
          if(oStObj.ScInfo.GeomDef == GeometryType.Flaeche)
          oStObj.Geometry = new ScStatPolygon(oEnt);
          else oStObj.Geometry = new ScStatPolyline(oEnt);
          Statistic.CurrentTransaction = null;
        }
      }
      return err;
    }

    /// <summary>
    /// set new Layer
    /// </summary>
    public bool SetLayer(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.Entity oEnt, string strLayer) {
      bool err = false;
      if (err = braraVia.AutoCAD.Layer.DrawnOnLayer(_tr, oEnt, strLayer)) _Layer = strLayer;
      return err;
    }

    /// <summary>
    /// set special typus
    /// </summary>
    public bool SetTypus(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.Entity oEnt, string strText = "") {
      bool err = false;
      if (strText == null) strText = "";
      ObjectId oLay = oEnt.LayerId;
      var doLock = AutoCAD.Layer.UnLock(oLay);
      try {
        // Writes by handle in the same hex form the constructor uses; the cached value and the
        // true result follow only if this does not throw.
        braraVia.AutoCAD.LData.SpecialTypeSet(oEnt.Handle.Value.ToString("X"), strText);
        _SpecialTypus = strText;
        err = true;
      } catch { } finally {
        if (doLock) {
          LayerTableRecord lockLayer = (LayerTableRecord)_tr.GetObject(oLay, OpenMode.ForWrite);
          lockLayer.IsLocked = true;
          lockLayer.Dispose();
        }
      }

      return err;
    }

    /// <summary>
    /// set visible, if Polygon has no close-line
    /// </summary>
    public bool SetVisible(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.Entity oEnt) {
      bool err = false;
      ObjectId oLay = oEnt.LayerId;
      var doLock = AutoCAD.Layer.UnLock(oLay);
      bool doOpen = !oEnt.IsWriteEnabled;
      try {
        if (doOpen) oEnt.UpgradeOpen();
        // Both the entity and the cached flag become visible; the layer relocking and open-mode
        // handling mirror SetClosed.
        oEnt.Visible = true;
        _Visible = true;
        err = true;
      } catch {
      } finally {
        if (doOpen && oEnt.IsWriteEnabled) oEnt.DowngradeOpen();
        if (doLock) {
          LayerTableRecord lockLayer = (LayerTableRecord)_tr.GetObject(oLay, OpenMode.ForWrite);
          lockLayer.IsLocked = true;
          lockLayer.Dispose();
        }
      }
      return err;
    }
  }
}
