/*
 * Finds or creates the storage for layer themes in a drawing: a "ScDbLayerthemes" dictionary in
 * the layer table's extension dictionary, holding a "Themes" dictionary and a "Properties"
 * Xrecord. An instance keeps only the ObjectIds of these three objects. It can be obtained only
 * through Get, or is built inside GetTheme and HasTheme within a transaction. Because Init uses
 * GetOrCreate calls, even a pure lookup such as HasTheme creates these objects when they are
 * absent.
 */
using Bricscad.ApplicationServices;
using System;

using Teigha.DatabaseServices;
using Teigha.Geometry;

using braraVia.AutoCAD;

namespace braraVia.LTM {
    public class LayerThemesManager {

        //****************************
        #region Objekt-Variablen
        private ObjectId _Manager = ObjectId.Null;
        private ObjectId _Themes = ObjectId.Null;
        private ObjectId _Properties = ObjectId.Null;

        public ObjectId Manager { get { return _Manager; } }
        public ObjectId Themes { get { return _Themes; } }
        public ObjectId Properties { get { return _Properties; } }
        #endregion

        //****************************
        public static string StandardLayerGroupName { get { return "nicht zugeordnete Layer"; } }
        public static string StandardLayerThemeName { get { return "LTM-Standard"; } }

        //****************************
        private void Init(Transaction _tr, ObjectId nLayerCollection) {
            // The layer table is opened for write because its extension dictionary may have to be
            // created.
            LayerTable oLayers = _tr.GetObject(nLayerCollection, OpenMode.ForWrite) as LayerTable;
            ObjectId nLayerDic = ExtDic.GetOrCreateExtensionDictionary(oLayers);
            DBDictionary oParentDic = _tr.GetObject(nLayerDic, OpenMode.ForWrite) as DBDictionary;
            DBDictionary oManagerDic = ExtDic.GetOrCreateDictionary(_tr, oParentDic, "ScDbLayerthemes");
            // Untergeordnete Objekte erzeugen oder einlesen
            DBDictionary oThemesDic = ExtDic.GetOrCreateDictionary(_tr, oManagerDic, "Themes");
            Xrecord oProperties = ExtDic.GetOrCreateXrecord(_tr, oManagerDic, "Properties");

            // Only the ids are kept; the objects are disposed below, so an instance holds no open
            // objects.
            _Manager = oManagerDic.ObjectId;
            _Themes = oThemesDic.ObjectId;
            _Properties = oProperties.ObjectId;

            oProperties.Dispose();
            oThemesDic.Dispose();
            oManagerDic.Dispose();
            oParentDic.Dispose();
            oLayers.Dispose();
        }
        //____
        private LayerThemesManager(Database _db, Transaction _tr) {
            // A null database falls back to the current drawing.
            if (_db == null) _db = Docs.CurrentDb;
            Init(_tr, _db.LayerTableId);
        }

        //****************************
        /// <summary>
        /// 
        /// </summary>
        /// <param name="oDb"></param>
        /// <returns></returns>
        public static LayerThemesManager Get(Database oDb = null) {
            LayerThemesManager oLTM = null;
            if (oDb == null) oDb = Docs.CurrentDb;
            // The instance is built inside a transaction on the given database and returned after
            // it ends.
            TransactionHelper.RunIn(oDb, delegate (Transaction _tr) {
                oLTM = new LayerThemesManager(oDb, _tr);
            });
            return oLTM;
        }

        //****************************
        public static ObjectId GetTheme(string strName, Database oDb = null) {
            ObjectId nTheme = ObjectId.Null;
            if (oDb == null) oDb = Docs.CurrentDb;
            TransactionHelper.RunIn(oDb, delegate (Transaction _tr) {
                LayerThemesManager oLTM = new LayerThemesManager(oDb, _tr);
                DBDictionary oThemes = _tr.GetObject(oLTM.Themes, OpenMode.ForRead) as DBDictionary;
                // Returns ObjectId.Null when no theme has that name.
                if ((oThemes.Contains(strName)) && (oThemes[strName] is ObjectId)) nTheme = (ObjectId)oThemes[strName];
                oThemes.Dispose();
            });
            return nTheme;
        }
        public static bool HasTheme(string strName, Database oDb = null) {
            bool isExist = false;
            if (oDb == null) oDb = Docs.CurrentDb;
            TransactionHelper.RunIn(oDb, delegate (Transaction _tr) {
                LayerThemesManager oLTM = new LayerThemesManager(oDb, _tr);
                DBDictionary oThemes = _tr.GetObject(oLTM.Themes, OpenMode.ForRead) as DBDictionary;
                // Tests only the key and does not inspect the stored object.
                isExist = oThemes.Contains(strName);
                oThemes.Dispose();
            });
            return isExist;
        }
    }
}
