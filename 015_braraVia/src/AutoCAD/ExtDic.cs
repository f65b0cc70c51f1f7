using System;
using System.Linq;
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Implements an extension dictionary family
    /// </summary>
    public static class ExtDic
    {
        #region Methods
        /// <summary>
        /// Das Resultbuffer wird mit einem Objekt versorgt, je nach Datentyp
        /// </summary>
        /// <param name="oData"></param>
        /// <returns></returns>
        private static ResultBuffer FirstValue(object oData)
        {
            // An empty buffer is returned for null or any type not listed below, so the Xrecord
            // ends up with no values.
            ResultBuffer oResult = new ResultBuffer();
            if (oData != null)
            {
                // Types are compared exactly, so for example a long or float is not stored.
                if (oData.GetType() == typeof(short))
                    oResult.Add(new TypedValue((int)DxfCode.Int16, oData));
                else if (oData.GetType() == typeof(int))
                    oResult.Add(new TypedValue((int)DxfCode.Int32, oData));
                else if (oData.GetType() == typeof(double))
                    oResult.Add(new TypedValue((int)DxfCode.Real, oData));
                else if (oData.GetType() == typeof(string))
                    oResult.Add(new TypedValue((int)DxfCode.Text, oData));
                else if (oData.GetType() == typeof(Point3d))
                    oResult.Add(new TypedValue((int)DxfCode.XCoordinate, oData));
                else if (oData.GetType() == typeof(ObjectId))
                    oResult.Add(new TypedValue((int)DxfCode.SoftPointerId, oData));
            }
            return oResult;
        }

        /// <summary>
        /// Das mit den angegebenen Parametern spezifizierte Dictionary zurückliefern
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="oDic"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static DBDictionary GetDictionary(Transaction _tr, DBDictionary oDic, string strKey)
        {
            // Returns null both when the key is missing and when the entry is not a dictionary;
            // the result is opened for read.
            if (oDic.Contains(strKey))
            {
                object oIdx = oDic[strKey];
                ObjectId nId;
                if (oIdx != null && oIdx is ObjectId && (nId = (ObjectId)oIdx) != ObjectId.Null && nId.ObjectClass.Name == "AcDbDictionary")
                    return _tr.GetObject(nId, OpenMode.ForRead, false) as DBDictionary;
            }
            return null;
        }

        /// <summary>
        /// Liefert den Namen des angegebenen DBDictionary's
        /// </summary>
        /// <param name="oDic"></param>
        /// <returns></returns>
        public static string GetName(DBDictionary oDic)
        {
            string _result = null;
            // The owner must be a dictionary for a name to exist; otherwise null is returned.
            using (var oDboTemp = oDic.OwnerId.GetObject(OpenMode.ForRead))
            {
                if (oDboTemp is DBDictionary)
                    _result = ((DBDictionary)oDboTemp).NameAt(oDic.ObjectId);
            }
            return _result;
        }

        /// <summary>
        /// Liefert den Namen des angegebenen Xrecord's
        /// </summary>
        /// <param name="oRec"></param>
        /// <returns></returns>
        public static string GetName(Xrecord oRec)
        {
            string _result = null;
            using (var oDboTemp = oRec.OwnerId.GetObject(OpenMode.ForRead))
            {
                if (oDboTemp is DBDictionary)
                    _result = ((DBDictionary)oDboTemp).NameAt(oRec.ObjectId);
            }
            return _result;
        }

        /// <summary>
        /// Das mit den angegebenen Parametern spezifizierte Dictionary zurückliefern, anlegen falls nicht vorhanden
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static DBDictionary GetOrCreateDictionary(Transaction _tr, string strKey)
        {
            // Always works on the current database, not the transaction's, and opens its named
            // objects dictionary for write.
            DBDictionary oDic = _tr.GetObject(Docs.CurrentDb.NamedObjectsDictionaryId, OpenMode.ForWrite, false) as DBDictionary;
            if (oDic.Contains(strKey))
            {
                // An existing entry of another class under this key gives null rather than being
                // replaced.
                if (oDic.GetAt(strKey).ObjectClass.Name == "AcDbDictionary")
                    return _tr.GetObject(oDic.GetAt(strKey), OpenMode.ForWrite, false) as DBDictionary;
                else
                    return null;
            }
            else
            {
                DBDictionary oNewDic = new DBDictionary();
                try
                {
                    // The dictionary takes ownership of the new object before it is registered
                    // with the transaction.
                    ObjectId nDicId = oDic.SetAt(strKey, oNewDic);
                    _tr.AddNewlyCreatedDBObject(oNewDic, true);
                    return oNewDic;
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    string strMessage = ex.Message;
                }
                // Reached only when adding failed; the error is swallowed and null returned.
                return null;
            }
        }

        /// <summary>
        /// Das mit den angegebenen Parametern spezifizierte Dictionary zurückliefern, anlegen falls nicht vorhanden
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="oDic"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static DBDictionary GetOrCreateDictionary(Transaction _tr, DBDictionary oDic, string strKey)
        {
            if (oDic.Contains(strKey))
            {
                object oIdx = oDic[strKey];
                ObjectId nId;
                if (oIdx != null && oIdx is ObjectId && (nId = (ObjectId)oIdx) != ObjectId.Null && nId.ObjectClass.Name == "AcDbDictionary")
                    return _tr.GetObject(nId, OpenMode.ForRead, false) as DBDictionary;
                else
                    return null;
            }
            else
            {
                DBDictionary oNewDic = new DBDictionary();
                // The parent is upgraded only for creation, so a lookup never needs write access.
                if (!oDic.IsWriteEnabled)
                    oDic.UpgradeOpen();

                try
                {
                    ObjectId nDicId = oDic.SetAt(strKey, oNewDic);
                    _tr.AddNewlyCreatedDBObject(oNewDic, true);
                }
                catch (Exception ex)
                {
                    string strMessage = ex.Message;
                    // On failure null is returned instead of an object not in the database.
                    oNewDic = null;
                }
                return oNewDic;
            }
        }

        /// <summary>
        /// Gets ExtensionDictionary of the specified object. If object doesn't have ExtensionDictionary, then new one is created.
        /// </summary>
        /// <param name="oObj">Objekt.</param>
        /// <returns>ExtensionsDictionary-Id</returns>
        public static ObjectId GetOrCreateExtensionDictionary(DBObject oObj)
        {
            ObjectId id = oObj.ExtensionDictionary;
            // Creating the extension dictionary needs the object open for write.
            if (id == ObjectId.Null)
            {
                oObj.CreateExtensionDictionary();
                id = oObj.ExtensionDictionary;
            }
            return id;
        }

        /// <summary>
        /// Den mit den angegebenen Parametern spezifizierter Xrecord zurückliefern
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="oDic"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static Xrecord GetXrecord(Transaction _tr, DBDictionary oDic, string strKey)
        {
            if (oDic.Contains(strKey))
            {
                object oIdx = oDic[strKey];
                ObjectId nId;
                // Only an entry of class AcDbXrecord is returned, opened for read.
                if (oIdx != null && oIdx is ObjectId && (nId = (ObjectId)oIdx) != ObjectId.Null && nId.ObjectClass.Name == "AcDbXrecord")
                    return _tr.GetObject(nId, OpenMode.ForRead, false) as Xrecord;
            }
            return null;
        }

        /// <summary>
        /// Den mit den angegebenen Parametern spezifizierter Xrecord zurückliefern, sollte keiner vorhanden sein, wird er angelegt.
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="oDic"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static Xrecord GetOrCreateXrecord(Transaction _tr, DBDictionary oDic, string strKey)
        {
            if (oDic.Contains(strKey))
            {
                object oIdx = oDic[strKey];
                ObjectId nId;
                // A non-Xrecord entry under this key gives null and is not replaced.
                if (oIdx != null && oIdx is ObjectId && (nId = (ObjectId)oIdx) != ObjectId.Null && nId.ObjectClass.Name == "AcDbXrecord")
                    return _tr.GetObject(nId, OpenMode.ForRead, false) as Xrecord;
                else
                    return null;
            }
            else
            {
                Xrecord oNewRec = new Xrecord();
                if (!oDic.IsWriteEnabled)
                    oDic.UpgradeOpen();

                try
                {
                    // The new Xrecord is owned by the dictionary before being registered with the
                    // transaction.
                    oDic.SetAt(strKey, oNewRec);
                    _tr.AddNewlyCreatedDBObject(oNewRec, true);
                }
                catch (Exception ex)
                {
                    string strMessage = ex.Message;
                    oNewRec = null;
                }
                return oNewRec;
            }
        }

        /// <summary>
        /// Den im angegebenen Xrecord gespeicherten ersten Wert liefern
        /// </summary>
        /// <param name="oRec"></param>
        /// <param name="oDefault"></param>
        /// <returns></returns>
        public static object GetFirstValue(Xrecord oRec, object oDefault = null)
        {
            // Only the first typed value is read; an empty buffer would make index 0 throw.
            object oResult = null;
            if (oRec.Data != null)
                oResult = oRec.Data.AsArray()[0].Value;
            // When a default is given, a stored value of another type is treated as missing, so
            // the default is returned.
            if (oDefault != null && oResult != null)
                if (oResult.GetType() != oDefault.GetType())
                    oResult = null;

            return oResult == null ? oDefault : oResult;
        }

        /// <summary>
        /// Den mit den angegebenen Parametern im spezifizierten Xrecord gespeicherten ersten Wert liefern
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="oDic"></param>
        /// <param name="strKey"></param>
        /// <param name="oDefault"></param>
        /// <returns></returns>
        public static object GetFirstValue(Transaction _tr, DBDictionary oDic, string strKey, object oDefault = null)
        {
            object oResult = null;
            // Reading also creates the Xrecord when missing, so the dictionary may be upgraded to
            // write here.
            Xrecord oRec = GetOrCreateXrecord(_tr, oDic, strKey);
            if (oRec.Data != null)
                oResult = oRec.Data.AsArray()[0].Value;
            if (oDefault != null && oResult != null)
                if (oResult.GetType() != oDefault.GetType())
                    oResult = null;

            // A missing or mistyped value is overwritten with the default, so the next read finds
            // it.
            if (oResult == null)
            {
                SetFirstValue(oRec, oDefault);
                // The record is disposed here although it was obtained through the transaction.
                oRec.Dispose();
                oRec = null;
                return oDefault;
            }
            else
            {
                oRec.Dispose();
                oRec = null;
                return oResult;
            }
        }

        /// <summary>
        /// Setzt den angegebenen Value im spezifizierten Xrecord
        /// </summary>
        /// <param name="oRec"></param>
        /// <param name="oVal"></param>
        public static void SetFirstValue(Xrecord oRec, object oVal)
        {
            try
            {
                if (!oRec.IsWriteEnabled)
                    oRec.UpgradeOpen();
                // Replaces all data with a single value; an unsupported type or null leaves the
                // Xrecord empty.
                oRec.Data = ExtDic.FirstValue(oVal);
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Write errors are swallowed; the caller gets no sign that nothing was stored.
                string strMessage = ex.Message;
            }
        }

        /// <summary>
        /// Setzt den angegebenen Value im Xrecord des angegebenen Dictionary's
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="oDic"></param>
        /// <param name="strKey"></param>
        /// <param name="oVal"></param>
        public static void SetFirstValue(Transaction _tr, DBDictionary oDic, string strKey, object oVal)
        {
            // Creates the Xrecord when missing, so a later read finds the same key.
            Xrecord oRec = GetOrCreateXrecord(_tr, oDic, strKey);
            try
            {
                if (!oRec.IsWriteEnabled)
                    oRec.UpgradeOpen();
                oRec.Data = ExtDic.FirstValue(oVal);
            }
            catch (Teigha.Runtime.Exception ex)
            {
                string strMessage = ex.Message;
            }
            oRec.Dispose();
            oRec = null;
        }
        #endregion
    }
}
