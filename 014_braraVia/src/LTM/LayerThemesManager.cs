using System;
using System.Linq;

using Autodesk.AutoCAD.DatabaseServices;

using braraVia.AutoCAD;

namespace braraVia.LTM
{
  /// <summary>
  ///   LayerThemes collection
  /// </summary>
  public class LayerThemesManager
  {
    #region getters
    /// <summary>
    ///   Manager
    /// </summary>
    public ObjectId Manager { get { return _Manager; } }
    private ObjectId _Manager;

    /// <summary>
    ///   Themes
    /// </summary>
    public ObjectId Themes { get { return _Themes; } }
    private ObjectId _Themes;

    /// <summary>
    ///   Properties
    /// </summary>
    public ObjectId Properties { get { return _Properties; } }
    private ObjectId _Properties;

    /// <summary>
    ///   name of the standard layer group
    /// </summary>
    public static string StandardLayerGroupName { get { return "nicht zugeordnete Layer"; } }

    /// <summary>
    ///   name of the standard layer theme
    /// </summary>
    public static string StandardLayerThemeName { get { return "LTM-Standard"; } }
    #endregion

    // initialize LayerThemesManager
    private void Init (Transaction _tr, ObjectId nLayerCollection) {
      // The layer table is opened for write because its extension dictionary may have to be
      // created.
      var oLC = _tr.GetObject(nLayerCollection, OpenMode.ForWrite, false) as LayerTable;
      var nExtDic = ExtDic.GetOrCreateExtensionDictionary(oLC);
      var oExtDic = _tr.GetObject(nExtDic, OpenMode.ForWrite, false) as DBDictionary;
      // Theme data lives under the layer table's extension dictionary as ScDbLayerthemes, holding
      // a Themes dictionary and a Properties xrecord; each is created on first use.
      var oLTM = ExtDic.GetOrCreateDictionary(_tr, oExtDic, "ScDbLayerthemes");
      var oThemes = ExtDic.GetOrCreateDictionary(_tr, oLTM, "Themes");
      var oProps = ExtDic.GetOrCreateXrecord(_tr, oLTM, "Properties");
      // Only ObjectIds are kept, so they stay usable after this transaction ends, but the objects
      // themselves must be reopened in a later transaction.
      _Manager = oLTM.ObjectId;
      _Themes = oThemes.ObjectId;
      _Properties = oProps.ObjectId;
      oProps.Dispose();
      oThemes.Dispose();
      oLTM.Dispose();
      oExtDic.Dispose();
      oLC.Dispose();
    }

    // LayerThemesManager::constructor
    private LayerThemesManager(Database _db, Transaction _tr) {
      _Manager = ObjectId.Null;
      _Themes = ObjectId.Null;
      _Properties = ObjectId.Null;
      // A null database falls back to the current drawing.
      if (_db == null) _db = Docs.CurrentDb;
      Init(_tr: _tr, nLayerCollection: _db.LayerTableId);
    }

    /// <summary>
    ///   get the LayerThemesManager
    /// </summary>
    /// <param name="oDb">
    ///   the database to check
    /// </param>
    /// <returns>
    ///   the LayerThemesManager
    /// </returns>
    public static LayerThemesManager Get(Database oDb = null) {
      LayerThemesManager oLTM = null;
      if (oDb == null) oDb = Docs.CurrentDb;
      // The constructor runs inside a transaction because Init may create dictionaries; if the
      // transaction fails, the returned manager stays null.
      TransactionHelper.RunIn(oDb, _tr => {
        oLTM = new LayerThemesManager(_tr:_tr, _db:oDb);
      });
      return oLTM;
    }

    /// <summary>
    ///   get ObjectId of layer theme
    /// </summary>
    /// <param name="strName">
    ///   name of layer theme
    /// </param>
    /// <param name="oDb">
    ///   database to search in
    /// </param>
    /// <returns>
    ///   ObjectId of layerTheme or Null
    /// </returns>
    public static ObjectId GetTheme (string strName, Database oDb = null) {
      ObjectId nTheme = ObjectId.Null;
      if (oDb == null) oDb = Docs.CurrentDb;
      TransactionHelper.RunIn(oDb, _tr => {
        // Building the manager here creates the theme dictionaries when they are missing, so even
        // a plain lookup can write to the drawing.
        var oLTM = new LayerThemesManager(_tr:_tr, _db:oDb);
        var oThemes = _tr.GetObject(oLTM.Themes, OpenMode.ForRead, false) as DBDictionary;
        // Returns Null when the name is absent or its entry is not an ObjectId.
        if (oThemes.Contains(strName) && oThemes[strName] is ObjectId)
          nTheme = (ObjectId)oThemes[strName];
        oThemes.Dispose();

      });
      return nTheme;
    }

    /// <summary>
    ///   check if a layer theme exists in the database
    /// </summary>
    /// <param name="strName">
    ///   name of the layer theme
    /// </param>
    /// <param name="oDb">
    ///   the database to check
    /// </param>
    /// <returns>
    ///   true if exist
    /// </returns>
    public static bool HasTheme (string strName, Database oDb = null) {
      bool isExist = false;
      if (oDb == null) oDb = Docs.CurrentDb;
      TransactionHelper.RunIn(oDb, _tr => {
        var oLTM = new LayerThemesManager(_tr:_tr, _db:oDb);
        var oThemes = _tr.GetObject(oLTM.Themes, OpenMode.ForRead, false) as DBDictionary;
        // Contains only checks that the key exists; unlike GetTheme, it does not check the type of
        // the entry.
        isExist = oThemes.Contains(strName);
        oThemes.Dispose();
      });
      return isExist;
    }

  }
}
