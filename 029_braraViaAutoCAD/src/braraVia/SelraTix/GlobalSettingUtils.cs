/*
 * Reads and writes named values in the "Global" dictionary under "ScDbGlobals" in a drawing's
 * named objects dictionary, each call inside one TransactionHelper.RunIn. Read returns only keys
 * found there with a non-null first value; Write stores each pair through ExtDic.SetFirstValue.
 */
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using System.Collections.Generic;
using System.Linq;

namespace braraVia.SelraTix
{
    public static class GlobalSettingUtils
    {
        /// <summary>
        /// Ermittelt Werte aus Erweiterungsdictionaries
        /// </summary>
        /// <param name="oDb">Zeichnungsdatenbank</param>
        /// <param name="lstKeys">Liste mit Dictionaykeys</param>
        /// <returns>ID/Values</returns>
        public static Dictionary<string, object> Read( Database oDb, IEnumerable<string> lstKeys )
        {
            // Gets only the keys that were found, so an empty result means none were stored.
            Dictionary<string, object> lstValues = new Dictionary<string, object>();
            TransactionHelper.RunIn(oDb, _tr =>
            {
                var _ndoc = _tr.GetObject( oDb.NamedObjectsDictionaryId, OpenMode.ForRead ) as DBDictionary;
                var _d1 = ExtDic.GetOrCreateDictionary( _tr, _ndoc, "ScDbGlobals" );                    
                var _d2 = ExtDic.GetOrCreateDictionary( _tr, _d1, "Global" );
                object oResult;
                foreach ( string strResult in lstKeys )
                {
                    // Absent keys are skipped before fetching, so they never appear in the result.
                    if ( _d2.Contains( strResult ) )
                    {
                        // The null fallback makes a key with no usable value drop out. A key
                        // listed twice that is present makes Dictionary.Add throw
                        // ArgumentException.
                        oResult = ExtDic.GetFirstValue( _tr, _d2, strResult, null );
                        if ( oResult != null )
                            lstValues.Add( strResult, oResult );
                    }
                }

            });
            return lstValues;

        }

        /// <summary>
        /// Schreibt Werte in entsprechende Erweiterungsdictionaries
        /// </summary>
        /// <param name="oDb">Zeichnungsdatenbank</param>
        /// <param name="lstValues">ID/Values</param>
        public static void Write(Database oDb, Dictionary<string, object> lstValues)
        {
            TransactionHelper.RunIn(oDb, _tr =>
            {
                var _ndoc = _tr.GetObject( oDb.NamedObjectsDictionaryId, OpenMode.ForRead ) as DBDictionary;
                var _d1 = ExtDic.GetOrCreateDictionary( _tr, _ndoc, "ScDbGlobals" );
                var _d2 = ExtDic.GetOrCreateDictionary( _tr, _d1, "Global" );
                foreach (KeyValuePair<string, object> oPair in lstValues)
                {
                    // One call per pair, in the enumeration order of lstValues.
                    ExtDic.SetFirstValue(_tr, _d2, oPair.Key, oPair.Value);
                }

            });

        }


    }

}
