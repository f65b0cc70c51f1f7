using System;
using System.Linq;

using braraVia.AutoCAD;

using _Db = Autodesk.AutoCAD.DatabaseServices;
using _Rx = Autodesk.AutoCAD.Runtime;
using _Ed = Autodesk.AutoCAD.EditorInput;
using _Gi = Autodesk.AutoCAD.GraphicsInterface;
using _Ge = Autodesk.AutoCAD.Geometry;

namespace braraVia.LTM
{
  /// <summary>
  ///   Autocad LayerState support
  /// </summary>
  public static class LayerState
  {
    /// <summary>
    ///   mask for layer states capturing
    /// </summary>
    public static _Db.LayerStateMasks Mask {
      get {
        return GetMask();
      }
    }

    /// <summary>
    ///   Capture layer states 
    /// </summary>
    /// <param name="strThemeName">
    ///   thematic name
    /// </param>
    /// <returns>
    ///   ObjectId of layer state
    /// </returns>
    public static _Db.ObjectId Create(string strThemeName, _Db.Database _db, _Db.Transaction _tr) {
      _Db.ObjectId nState = _Db.ObjectId.Null;
      // The layer state name is the theme name with a fixed prefix, so every theme gets its own
      // state and saving the same theme again reuses that name.
      var strState = "IXVATRO_" + strThemeName;
      var oLSM = new _Db.LayerStateManager(_db);
      // Passing true creates the layer states dictionary when it is missing, so the lookup below
      // always has a dictionary to open.
      var nDict = oLSM.LayerStatesDictionaryId(true);
      oLSM.SaveLayerState(strState, Mask, _Db.ObjectId.Null);
      oLSM.SetLayerStateDescription(strState, "Layerstatus aus Layerthemen-Manager");
      var oDict = _tr.GetObject(nDict, _Db.OpenMode.ForRead, false) as _Db.DBDictionary;
      // Returns Null when the saved state cannot be found under its name in the dictionary.
      if (oDict.Contains(strState) && oDict[strState] is _Db.ObjectId)
        nState = (_Db.ObjectId)oDict[strState];
      oDict.Dispose();
      oLSM.Dispose();
      return nState;

    }

    /// <summary>
    ///   determine the mask for layer state
    /// </summary>
    /// <param name="isHidden">
    ///   state of the layers shall remain hidden
    /// </param>
    /// <returns>
    ///   mask for LayerState.save()
    /// </returns>
    public static _Db.LayerStateMasks GetMask(bool isHidden = true) {
      // All is the starting mask; the hidden flag is added by default, so Mask always includes it.
      var nMask = _Db.LayerStateMasks.All;
      return isHidden ? nMask | _Db.LayerStateMasks.Hidden : nMask;
    }

  }
}
