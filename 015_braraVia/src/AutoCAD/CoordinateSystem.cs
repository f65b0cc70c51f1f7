/*
 * Reads a drawing's map coordinate system name from the extended data that the named objects
 * dictionary holds under the application name "ADE_PROJECTION". The first string value in that
 * data becomes the name. The result reports whether the name or the EPSG code holds any text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Details for Map Coordinate Systems (MCS).
    /// </summary>
    public static class CoordinateSystem
    {
        /// <summary>
        /// For the given drawing, obtain the MCS's name and EPSG code.
        /// </summary>
        /// <param name="oDb"></param>
        /// <param name="strName"></param>
        /// <param name="strEpsg"></param>
        /// <returns></returns>
        public static bool GetCrs(Database oDb, out string strName, out string strEpsg)
        {
            // Both outputs start as null, so a false return leaves them both null.
            strName = strEpsg = null;
            // Locals are needed because C# does not allow out parameters inside the anonymous
            // delegate below.
            string strTempName = null;
            string strTempEpsg = null;

            // A null database falls back to the current working database.
            if (oDb == null)
                oDb = Docs.CurrentDb;

            TransactionHelper.RunIn(
                oDb,
                delegate (Transaction oTrans)
                {
                    if (string.IsNullOrEmpty(strTempName))
                    {
                        // Any exception while reading the dictionary or its XData leaves the name
                        // null, which makes the method return false.
                        try
                        {
                            DBDictionary oDict = oTrans.GetObject(oDb.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                            if (oDict != null)
                            {
                                ResultBuffer oRb = oDict.GetXDataForApplication("ADE_PROJECTION");
                                if (oRb != null)
                                {
                                    TypedValue[] aVals = oRb.AsArray();
                                    if (aVals.Length > 0)
                                    {
                                        // Group code 1000 marks an XData string, and only the
                                        // first such value is used.
                                        IEnumerable<TypedValue> vResult = aVals.Where(oItem => oItem.TypeCode == 1000);
                                        if (vResult.Count() > 0)
                                            strTempName = vResult.ElementAt(0).Value.ToString();
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }
                });

            // Either value being non-empty is enough to return true.
            if (!string.IsNullOrEmpty(strTempName) || !string.IsNullOrEmpty(strTempEpsg))
            {
                strName = strTempName;
                strEpsg = strTempEpsg;
                return true;
            }

            return false;
        }
    }
}
