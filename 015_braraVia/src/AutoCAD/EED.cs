using System;
using System.Collections.Generic;
using System.Linq;

using Bricscad.EditorInput;
using Bricscad.ApplicationServices;

using Teigha.Runtime;
using Teigha.DatabaseServices;
using Teigha.Colors;
using Teigha.Geometry;

using braraVia.BRX17.BoundaryManager;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Class for easy use of extended entity data.
    /// </summary>
    public static class EED
    {
        /// <summary>
        /// Liefert das 1. Api-Data
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        public static string FirstGC1000(ResultBuffer rb)
        {
            if (rb != null)
            {
                // FirstOrDefault on a struct returns a default TypedValue when nothing matches, so
                // the type code is checked again below.
                TypedValue tv = rb.Cast<TypedValue>().Where(oVal => { TypedValue tvTemp = (TypedValue)oVal; return tvTemp.TypeCode == 1000; }).FirstOrDefault();
                // A default TypedValue has type code 0, so this test tells a real match from an
                // empty result.
                if (tv.TypeCode == 1000)
                    return tv.Value.ToString();
                return null;
            }
            return null;
        }

        /// <summary>
        ///  Liefert das 1. Api-Data vom Entity mit angesprochener Application
        /// </summary>
        /// <param name="oEnt"></param>
        /// <param name="strAppId"></param>
        /// <returns></returns>
        public static string FirstGC1000(Entity oEnt, string strAppId)
        {
            // oEnt must not be null; a missing application yields a null buffer and thus null.
            return FirstGC1000(oEnt.GetXDataForApplication(strAppId));
        }

        /// <summary>
        /// Die aktuelle Drawing auf angegebene AppId prüfen und falls nicht vorhanden eintragen
        /// </summary>
        /// <param name="strAppId"></param>
        public static void RegApp(string strAppId)
        {
            RegApp(Docs.CurrentDoc, strAppId);
        }

        /// <summary>
        /// Prüfen auf ob RegApp vom angegebenen Doc euthält strAppId, wenn nicht, diesen eintragen
        /// </summary>
        /// <param name="oDoc"></param>
        /// <param name="strAppId"></param>
        public static void RegApp(Document oDoc, string strAppId)
        {
            TransactionHelper.Run(
                delegate(Transaction _tr)
                {
                    // The table is opened for read first and only upgraded when a record has to be
                    // added.
                    using (RegAppTable ratRegAppTable = _tr.GetObject(oDoc.Database.RegAppTableId, OpenMode.ForRead, false) as RegAppTable)
                    {
                        if (!ratRegAppTable.Has(strAppId))
                        {
                            ratRegAppTable.UpgradeOpen();
                            using (RegAppTableRecord rtrRegAppTableRecord = new RegAppTableRecord())
                            {
                                rtrRegAppTableRecord.Name = strAppId;
                                ratRegAppTable.Add(rtrRegAppTableRecord);
                                // The new record must be registered with the transaction so it is
                                // committed or rolled back with it.
                                _tr.AddNewlyCreatedDBObject(rtrRegAppTableRecord, true);
                            }
                            // Returns the table to read mode so later code in the same transaction
                            // sees it as first opened.
                            ratRegAppTable.DowngradeOpen();
                        }
                    }
                }
                );
        }

        /// <summary>
        /// Löscht bestehende XData mit angegebener AppId
        /// </summary>
        /// <param name="oEnt"></param>
        /// <param name="strApp"></param>
        /// <returns></returns>
        public static bool Delete(Entity oEnt, string strApp)
        {
            bool bResult = false;

            // The flag holds true when the entity was opened read-only and therefore had to be
            // upgraded here.
            bool bIsWriteEnabled = !oEnt.IsWriteEnabled;
            if (bIsWriteEnabled)
                oEnt.UpgradeOpen();

            try
            {
                TypedValueCollection tvcList = new TypedValueCollection();
                #region Build the actual extented entity data for this line 
                // Add the registered application name
                tvcList.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, strApp));
                #endregion
                // Assigning xdata containing only the application name removes that application's
                // data from the entity.
                oEnt.XData = tvcList;
                bResult = true;
            }
            catch
            {
                ;
            }

            // Only an entity upgraded here is downgraded, leaving caller-opened write access
            // untouched.
            if (bIsWriteEnabled)
                if (oEnt.IsWriteEnabled)
                    oEnt.DowngradeOpen();

            return bResult;
        }

        /// <summary>
        /// Deletes all EED, starting with 'SelraTix_', 'SC_' or 'UEBERL'.
        /// </summary>
        /// <param name="oEnt"></param>
        /// <returns></returns>
        public static bool DeleteAllOfSc(Entity oEnt)
        {
            bool bResult = false;

            bool bIsWriteEnabled = !oEnt.IsWriteEnabled;
            if (bIsWriteEnabled)
                oEnt.UpgradeOpen();

            try
            {
                // Each listed application present on the entity is cleared by assigning a buffer
                // holding only its name; absent ones are skipped.
                List<string> oList = new List<string> { "SelraTix_NT", "SelraTix_OP", "SelraTix_GF", "SelraTix_OV", "SelraTix_TB", "UEBERL", "SC_FASSUNG", "SC_NUMMER" };
                foreach (string item in oList)
                    if (oEnt.GetXDataForApplication(item) != null)
                        oEnt.XData = new ResultBuffer(new TypedValue[] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, item) });
                // True means no exception occurred, not that any data was found.
                bResult = true;
            }
            catch
            {
                ;
            }

            if (bIsWriteEnabled)
                if (oEnt.IsWriteEnabled)
                    oEnt.DowngradeOpen();

            return bResult;
        }

        /// <summary>
        /// Prüfen, ob XData für angegebene AppId vorhanden ist
        /// </summary>
        /// <param name="oEnt"></param>
        /// <param name="strAppId"></param>
        /// <returns></returns>
        public static bool Has(Entity oEnt, string strAppId)
        {
            return oEnt.GetXDataForApplication(strAppId) != null;
        }
    }
}
