/*
 * Keeps the statistic objects as a list and works on them as a whole: sorting by a numbered
 * column, computing islands, checking polygon validity, and filtering by profile, code or object
 * id. UpdateIslands works in stages. It collects closed curves with positive area, caches their
 * geometry in the static _Geometries and orders them by falling area. For each polygon it then
 * finds contained candidates, separates same-size ones, keeps the outermost through RemoveNested
 * and hands the summed area to ScStatPolygon.Update. ContainsCompetitor, ContainsOverlay and
 * RemoveNested read that cache, so they only work during UpdateIslands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Forms;
using Convert = braraVia.Common.Convert;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using MsgBox = braraVia.Common.MsgBox;
using Objects = braraVia.AutoCAD.Objects;
using Properties = braraVia.Properties;

namespace braraVia.Analyse {

    /*
     * A statistic containes features
     */

    public class ScStatisticObjs : List<ScStatisticObj> {
        /// <summary>
        /// Geometry cache keyed by ObjectId, built at the start of UpdateIslands and set to null at
        /// its end. Being static, it is shared by every instance of this list.
        /// </summary>
        private static PlineGeometryDataCollection _Geometries;

        /// <summary>
        /// Wraps the geometry and its definition into a new ScStatisticObj, appends it and returns
        /// it so the caller can keep working with the entry.
        /// </summary>
        public ScStatisticObj Add(ScStatGeometry oGeom, ScStatisticObjDef oInfo) {
            ScStatisticObj oScStatObj = new ScStatisticObj(oGeom, oInfo);
            Add(oScStatObj);
            return oScStatObj;
        }

        /// <summary>
        /// A negative field number is treated as its absolute value, so -7 sorts by length just
        /// like 7. Numbers above 22 leave the order unchanged, but the list is still reversed when
        /// descending order is asked for.
        /// </summary>
        public void Sort(int nField, bool isAscending = true) {
            if (nField < 0)
                nField *= -1;

            if (nField == 0)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.ScInfo.Comb, oObj2.ScInfo.Comb));
            else if (nField == 1)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.ScInfo.Code, oObj2.ScInfo.Code));
            else if (nField == 2)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.Geometry.Handle as object, oObj2.Geometry.Handle));
            else if (nField == 3)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextGeomTypeIs, oObj2.TextGeomTypeIs));
            else if (nField == 4)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextGeomTypeHasToBe, oObj2.TextGeomTypeHasToBe));
            else if (nField == 5)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.ScInfo.Typus, oObj2.ScInfo.Typus));
            else if (nField == 6)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.Geometry.SpecialTypus, oObj2.Geometry.SpecialTypus));
            else if (nField == 7)
                Sort((oObj1, oObj2) => oObj1.Length.CompareTo(oObj2.Length));
            else if (nField == 8)
                Sort((oObj1, oObj2) => oObj1.Area.CompareTo(oObj2.Area));
            else if (nField == 9)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.Geometry.Layout, oObj2.Geometry.Layout));
            else if (nField == 10)
                Sort((oObj1, oObj2) => oObj1.NumberVertices.CompareTo(oObj2.NumberVertices));
            else if (nField == 11)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextValidPolygon, oObj2.TextValidPolygon));
            else if (nField == 12)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.Geometry.Layer, oObj2.Geometry.Layer));
            else if (nField == 13)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextBlockName, oObj2.TextBlockName));
            else if (nField == 14)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.Geometry.ObjName, oObj2.Geometry.ObjName));
            else if (nField == 15)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.Geometry.TextVisible, oObj2.Geometry.TextVisible));
            else if (nField == 16)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.ScInfo.Profile, oObj2.ScInfo.Profile));
            else if (nField == 17)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextOvlType, oObj2.TextOvlType));
            else if (nField == 18)
                Sort((oObj1, oObj2) => oObj1.AreaReal.CompareTo(oObj2.AreaReal));
            else if (nField == 19)
                Sort((oObj1, oObj2) => oObj1.NumberIslands.CompareTo(oObj2.NumberIslands));
            else if (nField == 20)
                Sort((oObj1, oObj2) => oObj1.NumberIdentical.CompareTo(oObj2.NumberIdentical));
            else if (nField == 21)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextIslands, oObj2.TextIslands));
            else if (nField == 22)
                Sort((oObj1, oObj2) => Convert.CompareTo(oObj1.TextIdentical, oObj2.TextIdentical));

            // Descending order is produced by sorting ascending and then reversing the whole list;
            // lists with zero or one entry are left as they are.
            if (Count > 1 && !isAscending)
                Reverse();
        }

        /// <summary>
        /// True when the other object is a different entity, is not larger, and lies inside this
        /// one; both ids must be in _Geometries. The area test comes before Contains, so a larger
        /// candidate is rejected without the containment check. Candidates of equal area still
        /// reach Contains and may later go to the identical list through SameSizeAs.
        /// </summary>
        private static bool ContainsCompetitor(ScStatisticObj oStThis, ScStatisticObj oStOther) {
            ObjectId oObjIdThis = oStThis.Geometry.ObjectId;
            ObjectId oObjIdOther = oStOther.Geometry.ObjectId;
            PlineGeometryData oGeomThis = _Geometries[oObjIdThis];
            PlineGeometryData oGeomOther = _Geometries[oObjIdOther];
            bool ret = oObjIdThis != oObjIdOther && oGeomThis.Area >= oGeomOther.Area && oGeomThis.Contains(oGeomOther);
            return ret;
        }

        /// <summary>
        /// Same test as ContainsCompetitor with one more condition: the other object must have the
        /// same Comb value as this one or be marked IsExclude. Used for polygons whose definition
        /// does not search for islands.
        /// </summary>
        private static bool ContainsOverlay(ScStatisticObj oStThis, ScStatisticObj oStOther) {
            ObjectId oObjIdThis = oStThis.Geometry.ObjectId;
            ObjectId oObjIdOther = oStOther.Geometry.ObjectId;
            PlineGeometryData oGeomThis = _Geometries[oObjIdThis];
            PlineGeometryData oGeomOther = _Geometries[oObjIdOther];
            bool ret = oObjIdThis != oObjIdOther && oGeomThis.Area >= oGeomOther.Area && oGeomThis.Contains(oGeomOther) &&
                (Equals(oStThis.ScInfo.Comb, oStOther.ScInfo.Comb) || oStOther.IsExclude);

            return ret;
        }

        /// <summary>
        /// Reduces the contained candidates to the outermost ones. It relies on lstIslands being
        /// ordered by falling area, an order inherited from the sorted list in UpdateIslands. It
        /// takes the first candidate, drops every remaining one it contains, then takes the next
        /// remaining one, and so on. Example: A (area 50) contains B (10), and C (20) lies apart. A
        /// is taken, B is dropped and C is taken, giving islands A and C, so B's area is not
        /// counted twice. Picked candidates marked IsExclude are also added to lstExclude.
        /// </summary>
        private static ObjectIdCollection RemoveNested(ScStatisticObj oStObj, List<ScStatisticObj> lstIslands, ref ObjectIdCollection lstExclude) {
            ObjectIdCollection oIslands = new ObjectIdCollection();

            if (lstIslands.Count > 0) {
                List<ScStatisticObj> lstSmallerObjs = new List<ScStatisticObj>();
                lstSmallerObjs.AddRange(lstIslands);
                ScStatisticObj oStBigger = lstSmallerObjs[0];
                ObjectId oObjIdBigger = oStBigger.Geometry.ObjectId;

                oIslands.Add(oObjIdBigger);
                lstSmallerObjs.Remove(oStBigger);
                if (oStBigger.IsExclude)
                    lstExclude.Add(oObjIdBigger);

                // Each pass drops the contained candidates and then picks and removes one more if
                // any remain, so the list shrinks every pass and the loop ends.
                while (lstSmallerObjs.Count > 0) {
                    PlineGeometryData oPlGeomData = _Geometries[oObjIdBigger];
                    ScStatisticObj[] oIslandsRemove = lstSmallerObjs.ToArray();
                    foreach (ScStatisticObj oStSmall in oIslandsRemove)
                        if (oPlGeomData.Contains(_Geometries[oStSmall.Geometry.ObjectId]))
                            lstSmallerObjs.Remove(oStSmall);

                    if (lstSmallerObjs.Count > 0) {
                        oStBigger = lstSmallerObjs[0];
                        oObjIdBigger = oStBigger.Geometry.ObjectId;
                        lstSmallerObjs.Remove(oStBigger);
                        oIslands.Add(oObjIdBigger);
                        if (oStBigger.IsExclude)
                            lstExclude.Add(oObjIdBigger);
                    }
                }
            }
            return oIslands;
        }

        public void UpdateIslands(Transaction oTrans = null) {
            if (oTrans != null) {
                ProgressMeter oProcessor = new ProgressMeter();
                oProcessor.SetLimit(Count);
                oProcessor.Start("Ich stelle die auswertbaren Polygone zusammen... ");

                List<ScStatisticObj> lstObjsPreFilter = new List<ScStatisticObj>();
                List<ScStatisticObj> oIslanding, oIsland, oOverlay;
                foreach (ScStatisticObj oStObj in this) {
                    oProcessor.MeterProgress();
                    if (oStObj.ReadyForIslands)
                        lstObjsPreFilter.Add(oStObj);
                }
                oProcessor.SetLimit(lstObjsPreFilter.Count());
                oProcessor.Start("Ich bereite die Inselberechnung vor... ");

                List<ScStatisticObj> lstObjs = new List<ScStatisticObj>();
                _Geometries = new PlineGeometryDataCollection();
                foreach (ScStatisticObj oStObj in lstObjsPreFilter) {
                    oProcessor.MeterProgress();
                    ObjectId oObjId = oStObj.Geometry.ObjectId;
                    // Null or erased ids are removed from StatisticPalette.CurrentStatistic
                    // instead of being processed.
                    if (oObjId != ObjectId.Null && !Objects.Erased(oObjId)) {
                        Curve oCurve = oTrans.GetObject(oObjId, OpenMode.ForRead) as Curve;
                        // Only closed curves with an area above zero take part. An open or
                        // zero-area curve is skipped and keeps its previous island data.
                        if (oCurve.Closed && oCurve.Area > 0) {
                            lstObjs.Add(oStObj);
                            _Geometries.Add(PlineGeometryData.FromCurve(oCurve));
                        }
                        oCurve.Dispose();
                        oCurve = null;
                    } else
                        StatisticPalette.CurrentStatistic.Remove(oObjId, oTrans);
                }
                //Larger Plines
                lstObjs.Sort((ScStatisticObj o1, ScStatisticObj o2) => {
                    // Sorts by falling area through the negated comparison; for example, areas 5,
                    // 20 and 12 become 20, 12, 5. The candidate lists built below keep this order,
                    // which RemoveNested needs.
                    PlineGeometryData oGeom1 = _Geometries[o1.Geometry.ObjectId];
                    double dArea1 = oGeom1.Area;
                    double dArea2 = _Geometries[o2.Geometry.ObjectId].Area;
                    return -dArea1.CompareTo(dArea2);
                });

                //Islands (Subtract)
                oIslanding = (from oObj in lstObjs.Cast<ScStatisticObj>() where oObj.IsSubtractFromIsland select oObj).ToList();
                if (oIslanding == null)
                    oIslanding = new List<ScStatisticObj>();
                //Overlay (Subtract)
                oOverlay = (from oObj in lstObjs.Cast<ScStatisticObj>() where oObj.IsSubtractFromOverlay select oObj).ToList();
                if (oOverlay == null)
                    oOverlay = new List<ScStatisticObj>();
                oProcessor.Stop();

                //Islands
                oProcessor.SetLimit(lstObjs.Count);
                oProcessor.Start("Ich berechne die Inseln für die gültigen Polygone... ");
                foreach (ScStatisticObj oStObj in lstObjs) {
                    oProcessor.MeterProgress();
                    double dArea = 0.0;
                    ObjectIdCollection oIslands = new ObjectIdCollection();
                    ObjectIdCollection oIdentic = new ObjectIdCollection();
                    ObjectIdCollection oExclude = new ObjectIdCollection();

                    ObjectId oObjId = oStObj.Geometry.ObjectId;
                    ScStatPolygon oPl = oStObj.Geometry as ScStatPolygon;
                    List<ScStatisticObj> oIslandingFiltered = new List<ScStatisticObj>();
                    // Definitions that search for islands test the island candidates with
                    // ContainsCompetitor. All others test the overlay candidates with
                    // ContainsOverlay, which also requires the same Comb or an excluded object.
                    if (oStObj.ScInfo.SearchForIslands)
                        oIsland = (from oObj in oIslanding.Cast<ScStatisticObj>() where ContainsCompetitor(oStObj, oObj) select oObj).ToList();
                    else
                        oIsland = (from oObj in oOverlay.Cast<ScStatisticObj>() where ContainsOverlay(oStObj, oObj) select oObj).ToList();

                    if (oIsland.Count() > 0) {
                        foreach (ScStatisticObj oStObj2 in oIsland) {
                            // A contained candidate of the same size as this polygon is listed as
                            // identical and does not count toward the island area. Only the others
                            // go through RemoveNested.
                            if (_Geometries[oObjId].SameSizeAs(_Geometries[oStObj2.Geometry.ObjectId]))
                                oIdentic.Add(oStObj2.Geometry.ObjectId);
                            else
                                oIslandingFiltered.Add(oStObj2);
                        }
                        if (oIslandingFiltered.Count > 0)
                            oIslands = RemoveNested(oStObj, oIslandingFiltered, ref oExclude);
                    }

                    //Island Area
                    if (oIslands.Count > 0) {
                        // Sums only the outermost islands; islands nested inside them were dropped
                        // by RemoveNested.
                        foreach (ObjectId oIdIsland in oIslands)
                            dArea += _Geometries[oIdIsland].Area;
                    }

                    // Replaces the polygon's island data with the cached polygon area, the summed
                    // island area, the code, the profile, the search flag as 1 or 0, and the three
                    // id collections.
                    oPl.Update(new IslandData(_Geometries[oStObj.Geometry.ObjectId].Area, dArea, oStObj.ScInfo.Code, oStObj.ScInfo.Profile, (oStObj.ScInfo.SearchForIslands ? 1 : 0), oIslands, oIdentic, oExclude, true, true));
                }
                // The cache is dropped here, so the helper methods must not be called after this
                // point until the next run rebuilds it.
                _Geometries.Clear();
                _Geometries = null;
                oProcessor.Stop();
                oProcessor.Dispose();
                oProcessor = null;
            } else {
                // Without a transaction, the method calls itself inside TransactionHelper.Run with
                // the transaction that run provides.
                TransactionHelper.Run((Transaction _tr) => {
                    UpdateIslands(_tr);
                });
            }
        }

        /// <summary>
        /// Recounts the geometry errors of every polygon in the list without highlighting. If the
        /// list has no polygons, it only shows a hint asking the user to refresh the statistic
        /// first.
        /// </summary>
        public void UpdatePolygons(Transaction oTrans = null) {
            if (oTrans != null) {
                IEnumerable<ScStatisticObj> oItems = (from oStObj in this.Cast<ScStatisticObj>() where oStObj.Geometry is ScStatPolygon select oStObj);
                if (oItems != null && oItems.Count() > 0) {
                    ProgressMeter oProcessor = new ProgressMeter();
                    oProcessor.SetLimit(oItems.Count());
                    oProcessor.Start("Ich prüfe die geometrische Gültigkeit der Polygone... ");

                    // Old error results are purged and the markers initialised once, before any
                    // polygon is checked.
                    Statistic.PurgeOldErrors();
                    Statistic.InitMarkers();

                    foreach (ScStatisticObj oStObj in oItems) {
                        oProcessor.MeterProgress();
                        ObjectId oObjectId = oStObj.Geometry.ObjectId;
                        if (!Objects.Erased(oObjectId)) {
                            Curve oCurve = oTrans.GetObject(oObjectId, OpenMode.ForRead) as Curve;
                            // Only Autodesk runtime exceptions are caught, because Exception is
                            // aliased to that type, and the polygon then keeps its previous error
                            // count. Any other exception type leaves the method.
                            try {
                                if (oCurve != null) {
                                    (oStObj.Geometry as ScStatPolygon).Update(oCurve);
                                    oCurve.Dispose();
                                }
                            } catch (Exception e) {
                                string s = e.Message;
                            }
                        }
                    }
                    oProcessor.Stop();
                    oProcessor.Dispose();
                    oProcessor = null;
                } else
                    MsgBox.ShowHint("Ich habe keine Polygone gefunden, die ich prüfen könnte, " + Properties.Version.Name + "!\nHaben Sie zwischenzeitlich neue Polygone gezeichnet, aktualisieren Sie zunächst die Statistik!", "");
            } else {
                TransactionHelper.Run((Transaction _tr) => {
                    UpdatePolygons(_tr);
                });
            }
        }

        /*
         * Find features by profile id
         */
        public ScStatisticObjs this[string strProf] {
            // A null profile selects objects flagged IsOld. Any other value, including an empty
            // string, must equal the profile exactly. The result is a new list sharing the entries
            // and is empty when nothing matches.
            get {
                ScStatisticObjs lstRes = new ScStatisticObjs();
                List<ScStatisticObj> lstImpl;
                if (strProf == null)
                    lstImpl = FindAll((ScStatisticObj oObj) => oObj.ScInfo.IsOld);
                else
                    lstImpl = FindAll((ScStatisticObj oObj) => oObj.ScInfo.Profile == strProf);
                if (lstImpl != null) {
                    foreach (ScStatisticObj oStObj in lstImpl)
                        lstRes.Add(oStObj);
                }
                return lstRes;
            }
        }

        /// <summary>
        /// Same profile rule as the single-key indexer, with the code also required to equal
        /// strCode.
        /// </summary>
        public ScStatisticObjs this[string strProf, string strCode] {
            get {
                ScStatisticObjs lstRes = new ScStatisticObjs();
                List<ScStatisticObj> lstImpl;
                if (strProf == null)
                    lstImpl = FindAll((ScStatisticObj oObj) => oObj.ScInfo.IsOld && oObj.ScInfo.Code == strCode);
                else
                    lstImpl = FindAll((ScStatisticObj oObj) => oObj.ScInfo.Profile == strProf && oObj.ScInfo.Code == strCode);
                if (lstImpl != null) {
                    foreach (ScStatisticObj oStObj in lstImpl)
                        lstRes.Add(oStObj);
                }
                return lstRes;
            }
        }

        /// <summary>
        /// Returns the first entry whose geometry has this ObjectId, or null when none has.
        /// </summary>
        public ScStatisticObj this[ObjectId oObj] {
            get {
                return (from oThis in this.Cast<ScStatisticObj>() where oThis.Geometry.ObjectId == oObj select oThis).FirstOrDefault();
            }
        }
    }
}
