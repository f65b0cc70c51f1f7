using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;

namespace braraVia.LTM
{
  /// <summary>
  ///   LayerGroup in xrefs
  /// </summary>
  public static class XrefLayerGroup
  {
    /// <summary>
    ///   get the name of LayerGroup xrecord belonging to LayerGroup
    /// </summary>
    /// <param name="oRec">
    ///   the LayerGroup xrecord
    /// </param>
    /// <param name="_tr">
    ///   the running transaction
    /// </param>
    /// <returns>
    ///   null or the name of xref
    /// </returns>
    public static string GetName(Xrecord oRec, Transaction _tr) {
      string strName = null;
      // Walks up the owners: xrecord, then its dictionary, then ScDbLayerthemes, then that
      // dictionary's owner, which is the xref block when this record comes from List.
      var oLGr = _tr.GetObject(oRec.OwnerId, OpenMode.ForRead, false) as DBDictionary;
      var oLTM = _tr.GetObject(oLGr.OwnerId, OpenMode.ForRead, false) as DBDictionary;
      var oObj = _tr.GetObject(oLTM.OwnerId, OpenMode.ForRead, false);
      BlockTableRecord oBTR = null;
      // The name is returned only for a block that is an external reference; any other owner gives
      // null.
      if (oObj != null && oObj is BlockTableRecord && (oBTR = oObj as BlockTableRecord) != null && oBTR.IsFromExternalReference)
        strName = oBTR.Name;
      if (oBTR != null)
        oBTR.Dispose();
      oObj.Dispose();
      oLTM.Dispose();
      oLGr.Dispose();
      return strName;
    }

    /// <summary>
    ///   get the name of LayerGroup xrecord belonging to LayerGroup
    /// </summary>
    /// <param name="nObj">
    ///   the LayerGroup xrecord
    /// </param>
    /// <param name="_tr">
    ///   the running transaction
    /// </param>
    /// <returns>
    ///   null or the name of xref
    /// </returns>
    public static string GetName(ObjectId nObj, Transaction _tr) {
      string strName = null;
      // Only xrecords are examined, so a Null id or any other class returns null without opening
      // anything.
      if (nObj != ObjectId.Null && nObj.ObjectClass.Name == "AcDbXrecord") {
        var oRec = _tr.GetObject(nObj, OpenMode.ForRead, false) as Xrecord;
        var oLGr = _tr.GetObject(oRec.OwnerId, OpenMode.ForRead, false) as DBDictionary;
        var oLTM = _tr.GetObject(oLGr.OwnerId, OpenMode.ForRead, false) as DBDictionary;
        // The xrecord's owner must be stored under ScDbLayerthemes; otherwise the chain is not a
        // theme link and null is returned.
        if (oLTM != null && oLTM.NameAt(oLGr.ObjectId) == "ScDbLayerthemes") {
          var oObj = _tr.GetObject(oLTM.OwnerId, OpenMode.ForRead, false);
          BlockTableRecord oBTR = null;
          if (oObj is BlockTableRecord && (oBTR = oObj as BlockTableRecord) != null && oBTR.IsFromExternalReference)
            strName = oBTR.Name;
          if (oBTR != null)
            oBTR.Dispose();
          oObj.Dispose();
        }
        if (oLTM != null)
          oLTM.Dispose();
        oLGr.Dispose();
        oRec.Dispose();
      }
      return strName;
    }

    /// <summary>
    ///   check if an xrecord is part of an xref layer group
    /// </summary>
    /// <param name="nObj">
    ///   the xrecord to check
    /// </param>
    /// <param name="_tr">
    ///   the running transaction
    /// </param>
    /// <returns>
    ///   true if layer group in xref
    /// </returns>
    public static bool IsXref(ObjectId nObj, Transaction _tr) {
      bool isXref = false;
      if (nObj != ObjectId.Null && nObj.ObjectClass.Name == "AcDbXrecord") {
        var oRec = _tr.GetObject(nObj, OpenMode.ForRead, false) as Xrecord;
        var oLGr = _tr.GetObject(oRec.OwnerId, OpenMode.ForRead, false) as DBDictionary;
        var oLTM = _tr.GetObject(oLGr.OwnerId, OpenMode.ForRead, false) as DBDictionary;
        // The key is read before disposal and tested last; a true result needs both a block owner
        // and the ScDbLayerthemes key.
        var strRecType = oLTM != null ? oLTM.NameAt(oLGr.ObjectId) : null;
        var oObj = oLTM != null && !oLTM.OwnerId.IsNull ? _tr.GetObject(oLTM.OwnerId, OpenMode.ForRead, false) : null;
        // Unlike GetName, any block owner counts here, not just an external reference.
        isXref = oObj is BlockTableRecord;
        if (oObj != null)
          oObj.Dispose();
        if (oLTM != null)
          oLTM.Dispose();
        oLGr.Dispose();
        oRec.Dispose();
        isXref = isXref && strRecType == "ScDbLayerthemes";
      }
      return isXref;
    }

    /// <summary>
    ///   list the xrecord pointing to the Xref LayerGroup          
    /// </summary>
    /// <param name="nTheme">
    ///   the layertheme in question
    /// </param>
    /// <param name="_tr">
    ///   the running transaction
    /// </param>
    /// <returns>
    ///   objectids of the xrecords
    /// </returns>
    public static ObjectIdCollection List(ObjectId nTheme, Transaction _tr) {
      var oDb = nTheme.Database;
      // The xrecord key is the theme's handle in hexadecimal, so the same theme gets the same key
      // in every xref; for example, handle 255 gives "FF".
      var strTheme = nTheme.Handle.Value.ToString("X");
      var listRecords = new ObjectIdCollection();
      try {
        var oBT = _tr.GetObject(oDb.BlockTableId, OpenMode.ForRead, false) as BlockTable;
        foreach(ObjectId nBTR in oBT) {
          // Blocks are opened for write because the extension dictionary and xrecord are created
          // when missing, so listing also adds a link record to each xref.
          var oBTR = _tr.GetObject(nBTR, OpenMode.ForWrite, false) as BlockTableRecord;
          if (oBTR.IsFromExternalReference) {
            var oXrefDict = _tr.GetObject(ExtDic.GetOrCreateExtensionDictionary(oBTR), OpenMode.ForWrite, false) as DBDictionary;
            var oRecDict = ExtDic.GetOrCreateDictionary(_tr, oXrefDict, "ScDbLayerthemes");
            var oRec = ExtDic.GetOrCreateXrecord(_tr, oRecDict, strTheme);
            listRecords.Add(oRec.ObjectId);
            oRec.Dispose();
            oRecDict.Dispose();
            oXrefDict.Dispose();
          }
          oBTR.Dispose();
        }
        oBT.Dispose();
      } catch (System.Exception ex) {
        string strMsg = ex.Message;
      }
      return listRecords;
    }

  }
}
