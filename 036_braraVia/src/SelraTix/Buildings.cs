/*
 * Finds the model-space buildings, each either a point whose SC_KOOR xdata lists the outline
 * vertices or a closed lightweight polyline, and lets the user pick one on screen. The three
 * filter properties feed Editor.SelectAll, and IsBuilding then narrows each hit by its TYPUS entry
 * and ScObj.HasCode. GetBasePoints, GetBasePolygon and GetBaseAsTransient turn either kind into a
 * new polyline outline. SelectOnScreen draws these outlines as transients, widens the one nearest
 * the cursor from a point-monitor handler, and returns the ObjectId of the building highlighted
 * when the prompt ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
namespace braraVia.SelraTix
{
    /// <summary>
    /// Methoden fr Gebude.
    /// </summary>
    public static class Buildings
    {
        /// <summary>
        /// Pairs a building entity with its outline polyline, so the point monitor can rank
        /// outlines by distance and map the winner back to its entity. Copies of the struct share
        /// the same Building and Base references, so SelectOnScreen can compare Base references to
        /// tell whether the nearest building changed. A default instance has Building null and
        /// counts as IsNull.
        /// </summary>
        private struct BuildingBase
        {
            public Autodesk.AutoCAD.DatabaseServices.Entity Building;
            public Autodesk.AutoCAD.DatabaseServices.Polyline Base;
            private string _Type;
            public bool IsNull { get { return Building == null; } }
            public string Type { get { return _Type; } }
            public BuildingBase(Autodesk.AutoCAD.DatabaseServices.Entity oBuilding,
                                Autodesk.AutoCAD.DatabaseServices.Polyline oBase)
            {
                Building = oBuilding;
                Base = oBase;
                // The type is read once, when the struct is built, from the TYPUS entry stored
                // under the hex handle (handle value 255 becomes "FF"). The tooltip therefore does
                // not query LData on every mouse move.
                _Type = Buildings.BuildingTypeGet(Building.Handle.Value.ToString("X"));
            }
            /// <summary>
            /// Disposes both the outline and the entity object. Because the struct is passed by
            /// value, setting the fields to null changes only the copy this is called on.
            /// SelectOnScreen calls it only after the transients are erased.
            /// </summary>
            public void Dispose()
            {
                Base.Dispose();
                Base = null;
                Building.Dispose();
                Building = null;
            }
            /// <summary>
            /// The score is the distance to the nearest point on the outline, not extended past its
            /// ends, less 0.1 when Pline.Contains reports the point for this outline. Example: a
            /// cursor 2.0 from building A's edge that Contains reports for A scores 1.9. It ranks
            /// ahead of building B, whose outline is 1.95 away.
            /// </summary>
            public double GetDistanceTo(Autodesk.AutoCAD.Geometry.Point3d ptPoint)
            {
                double dDist = Base.GetClosestPointTo(ptPoint, false).DistanceTo(ptPoint);
                return (braraVia.AutoCAD.Pline.Contains(Base, ptPoint)) ? dDist - 0.1 : dDist;
            }
        }

        /// <summary>
        /// Typ eines Gebudes.
        /// </summary>
        public static string BuildingTypeGet(string strHandle)
        {
            // Returns the value stored under key TYPUS for the handle string. IsBuilding treats a
            // null result as "not a building".
            return braraVia.AutoCAD.LData.GetString(strHandle, "TYPUS");
        }

        /// <summary>
        /// Setzt den Typ eines Gebudes.
        /// </summary>
        public static string BuildingTypeSet(string strHandle, string strNewText = null)
        {
            // Stores strNewText under key TYPUS for the handle and passes on whatever
            // LData.SetString returns. With the default argument, null is passed as the new value.
            return braraVia.AutoCAD.LData.SetString(strHandle, "TYPUS", strNewText);
        }

        /// <summary>
        /// Pointfilter fr Gebude.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.TypedValue[] BuildingsAsPointFilter
        {
            get
            {
                // Model-space POINT entities that carry both the SelraTix_NT and the SC_KOOR xdata
                // apps. SC_KOOR holds the outline vertices read in GetBasePoints.
                Autodesk.AutoCAD.DatabaseServices.TypedValue[] oTVs = new Autodesk.AutoCAD.DatabaseServices.TypedValue[]
                {
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.LayoutName, "Model"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Start, "POINT"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.XDataStart),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.XDataStart),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SC_KOOR")
                };
                // Each read builds a new array, so a caller may change the returned filter without
                // affecting later reads.
                return oTVs;
            }
        }

        /// <summary>
        /// Polylinefilter fr Gebude.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.TypedValue[] BuildingsAsPlineFilter
        {
            get
            {
                // Model-space lightweight polylines whose group 70 flags have bit 1 set (closed),
                // carrying SelraTix_NT xdata.
                Autodesk.AutoCAD.DatabaseServices.TypedValue[] oTVs = new Autodesk.AutoCAD.DatabaseServices.TypedValue[]
                {
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.LayoutName, "Model"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Start, "LWPOLYLINE"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "&="),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Int16, 1),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.XDataStart),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SelraTix_NT")
                };
                return oTVs;
            }
        }

        /// <summary>
        /// Filter fr Gebude.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.TypedValue[] BuildingsFilter
        {
            get
            {
                // Union of the point and polyline filters. SelraTix_NT is required for both
                // branches, and the branches add the entity type, the SC_KOOR app for points, and
                // the closed bit for polylines.
                Autodesk.AutoCAD.DatabaseServices.TypedValue[] oTVs = new Autodesk.AutoCAD.DatabaseServices.TypedValue[]
                {
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.LayoutName, "Model"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.XDataStart),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "<OR"),
                        new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "<AND"),
                            new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Start, "POINT"),
                            new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.XDataStart),
                            new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataRegAppName, "SC_KOOR"),
                        new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "AND>"),
                        new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "<AND"),
                            new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Start, "LWPOLYLINE"),
                            new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "&="),
                            new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Int16, 1),
                        new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "AND>"),
                    new Autodesk.AutoCAD.DatabaseServices.TypedValue((int)Autodesk.AutoCAD.DatabaseServices.DxfCode.Operator, "OR>")
                };
                // A match on this filter alone does not make an entity a building. The callers in
                // this class still pass each hit through IsBuilding.
                return oTVs;
            }
        }

        /// <summary>
        /// Runs SelectAll with BuildingsFilter inside a transaction and keeps only the ids whose
        /// entity passes IsBuilding. When the selection fails or finds nothing, the returned
        /// collection is empty rather than null.
        /// </summary>
        private static Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection GetExistingBuildings()
        {
            Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection lstIds = new Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection();
            braraVia.AutoCAD.TransactionHelper.Run
            (
                delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                {
                    Autodesk.AutoCAD.EditorInput.PromptSelectionResult oResult
                        = braraVia.AutoCAD.Docs.CurrentEd.SelectAll(new Autodesk.AutoCAD.EditorInput.SelectionFilter(Buildings.BuildingsFilter));
                    // The selection is used only when SelectAll returned OK with a non-empty set.
                    // Any other status leaves the result empty.
                    if (oResult.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK
                        && oResult.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.None
                        && oResult.Value != null && oResult.Value.Count > 0)
                    {
                        foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId oId in oResult.Value.GetObjectIds())
                        {
                            Autodesk.AutoCAD.DatabaseServices.Entity oEnt = _tr.GetObject(oId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead)
                                as Autodesk.AutoCAD.DatabaseServices.Entity;
                            if (oEnt != null && Buildings.IsBuilding(oEnt)) lstIds.Add(oId);
                        }
                    }
                }
            );
            return lstIds;
        }

        /// <summary>
        /// Existierende Gebude.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection ExistingBuildings
        {
            // Each read repeats the whole selection. Callers that need the ids several times
            // should keep the returned collection.
            get { return GetExistingBuildings(); }
        }

        /// <summary>
        /// Gebude als transiente Polylinie.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.Polyline GetBaseAsTransient(Autodesk.AutoCAD.DatabaseServices.Entity oBaseObj)
        {
            // GetBasePolygon has already closed the collection. An empty collection gives null;
            // otherwise Create builds a new polyline, which SelectOnScreen shows as a transient
            // and later disposes.
            braraVia.AutoCAD.PlineSegmentCollection oPSC = GetBasePolygon(oBaseObj);
            return (oPSC.Empty) ? null : oPSC.Create();
        }

        /// <summary>
        /// Returns the outline vertices of either building kind. The result is null when the entity
        /// is neither exactly a DBPoint nor exactly a Polyline, or when a point has no SC_KOOR
        /// xdata. The runtime types are compared exactly, so derived types also give null.
        /// </summary>
        public static List<Autodesk.AutoCAD.Geometry.Point3d> GetBasePoints(Autodesk.AutoCAD.DatabaseServices.Entity oBaseObj)
        {
            List<Autodesk.AutoCAD.Geometry.Point3d> lstPts = null;

            if (oBaseObj.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.DBPoint))
            {
                Autodesk.AutoCAD.DatabaseServices.DBPoint oPoint = oBaseObj as Autodesk.AutoCAD.DatabaseServices.DBPoint;
                if (braraVia.AutoCAD.EED.Has(oPoint, "SC_KOOR"))
                {
                    Autodesk.AutoCAD.DatabaseServices.ResultBuffer oRB = oPoint.GetXDataForApplication("SC_KOOR");
                    // Each 1011 world-position value in the SC_KOOR buffer becomes one vertex, in
                    // buffer order; other values such as the app name are skipped. A buffer
                    // without such values yields an empty list.
                    lstPts = oRB.AsArray().Cast<Autodesk.AutoCAD.DatabaseServices.TypedValue>()
                                          .Where(oVal => oVal.TypeCode == (int)Autodesk.AutoCAD.DatabaseServices.DxfCode.ExtendedDataWorldXCoordinate)
                                          .Select(oVal => (Autodesk.AutoCAD.Geometry.Point3d)oVal.Value)
                                          .ToList<Autodesk.AutoCAD.Geometry.Point3d>();
                }
                if (lstPts != null && lstPts.Count > 0)
                {
                    // Only the first vertex is flattened to Z 0, and this happens before the
                    // closure test. A closing vertex is therefore dropped only if it equals the
                    // flattened first vertex.
                    if (lstPts[0].Z != 0)
                        lstPts[0] = new Autodesk.AutoCAD.Geometry.Point3d(lstPts[0].X, lstPts[0].Y, 0);
                    // A closing copy of the first vertex is removed because GetBasePolygon closes
                    // the outline itself: [A, B, C, A] becomes [A, B, C].
                    if (lstPts[0].IsEqualTo(lstPts[lstPts.Count - 1]))
                        lstPts.RemoveAt(lstPts.Count - 1);
                }
            }
            else if (oBaseObj.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Polyline))
            {
                Autodesk.AutoCAD.DatabaseServices.Polyline oPoly = oBaseObj as Autodesk.AutoCAD.DatabaseServices.Polyline;
                lstPts = new List<Autodesk.AutoCAD.Geometry.Point3d>();
                // Only vertex positions are read, so the list carries no bulge data.
                // GetBasePolygon does not use this list for polylines and builds from the polyline
                // itself.
                for (int _x = 0, _m = oPoly.NumberOfVertices; _x < _m; ++_x) lstPts.Add(oPoly.GetPoint3dAt(_x));
            }

            return lstPts;
        }

        /// <summary>
        /// Gebude als Polygon.
        /// </summary>
        public static braraVia.AutoCAD.PlineSegmentCollection GetBasePolygon(Autodesk.AutoCAD.DatabaseServices.Entity oBaseObj)
        {
            braraVia.AutoCAD.PlineSegmentCollection oPSC = null;

            // Points are rebuilt from their SC_KOOR vertex list, while a polyline is handed to the
            // collection whole.
            if (oBaseObj is DBPoint) oPSC = new braraVia.AutoCAD.PlineSegmentCollection(GetBasePoints(oBaseObj));
            else if (oBaseObj is Polyline) oPSC = new braraVia.AutoCAD.PlineSegmentCollection(oBaseObj as Autodesk.AutoCAD.DatabaseServices.Polyline);

            // Close is applied to both kinds, which is why GetBasePoints strips a repeated closing
            // vertex.
            oPSC.Close();

            return oPSC;
        }

        /// <summary>
        /// Handelt es sich um ein Gebude?
        /// </summary>
        public static bool IsBuilding(Autodesk.AutoCAD.DatabaseServices.Entity oEnt)
        {
            // All three tests must hold: the entity kind, a non-null TYPUS value under its hex
            // handle, and ScObj.HasCode. The is-checks accept derived types, unlike the exact type
            // tests in GetBasePoints.
            return ((oEnt is Autodesk.AutoCAD.DatabaseServices.DBPoint || oEnt is Autodesk.AutoCAD.DatabaseServices.Polyline)
                        && BuildingTypeGet(oEnt.Handle.Value.ToString("X")) != null
                        && ScObj.HasCode(oEnt));
        }

        /// <summary>
        /// Lets the user pick a building by moving the cursor and returns the ObjectId of the
        /// outline highlighted when the point prompt ends. It returns ObjectId.Null when no
        /// building outline is found, when the prompt is cancelled, or when an AutoCAD runtime
        /// exception occurs during the prompt. An empty sPrompt selects the German default prompt.
        /// </summary>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId SelectOnScreen(string sPrompt = "")
        {
            Autodesk.AutoCAD.DatabaseServices.ObjectId nBuilding = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;

            braraVia.AutoCAD.TransactionHelper.Run
            (
                delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                {
                    List<Buildings.BuildingBase> lstBuildings = new List<Buildings.BuildingBase>();
                    // oCurrent starts as a default struct (IsNull true) and is captured by the
                    // point-monitor delegate. The delegate replaces it whenever the nearest
                    // building changes, and the prompt result is read from it afterwards.
                    Buildings.BuildingBase oCurrent = new Buildings.BuildingBase();

                    // Gebude ermitteln...
                    Autodesk.AutoCAD.EditorInput.PromptSelectionResult oResult
                        = braraVia.AutoCAD.Docs.CurrentEd.SelectAll(new Autodesk.AutoCAD.EditorInput.SelectionFilter(Buildings.BuildingsFilter));
                    Autodesk.AutoCAD.DatabaseServices.Database oDB = braraVia.AutoCAD.Docs.CurrentDb;
                    Autodesk.AutoCAD.Colors.Transparency oTrans = new Autodesk.AutoCAD.Colors.Transparency(255);
                    if (oResult.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK
                        && oResult.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.None
                        && oResult.Value != null && oResult.Value.Count > 0)
                    {
                        foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId oId in oResult.Value.GetObjectIds())
                        {
                            Autodesk.AutoCAD.DatabaseServices.Entity oEnt = _tr.GetObject(oId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead)
                                as Autodesk.AutoCAD.DatabaseServices.Entity;
                            Autodesk.AutoCAD.DatabaseServices.Polyline oPoly;
                            // Entities that are not buildings, or whose outline is empty, are
                            // disposed here. Kept ones are stored with their outline and disposed
                            // after the prompt.
                            if (oEnt != null && Buildings.IsBuilding(oEnt) && (oPoly = GetBaseAsTransient(oEnt)) != null)
                            {
                                // Every outline gets the same colour index 1, width 0, lineweight
                                // and continuous linetype. The only difference between outlines is
                                // then the width the monitor sets on the nearest one.
                                oPoly.ColorIndex = 1;
                                oPoly.ConstantWidth = 0;
                                oPoly.LineWeight = LineWeight.LineWeight000;
                                oPoly.LinetypeId = Autodesk.AutoCAD.DatabaseServices.SymbolUtilityServices.GetLinetypeContinuousId(oDB);
                                oPoly.Transparency = oTrans;
                                lstBuildings.Add(new BuildingBase(oEnt, oPoly));
                            }
                            else
                                oEnt.Dispose();
                        }
                    }

                    // When no building outline was built, nothing is shown or prompted, and the
                    // method returns ObjectId.Null.
                    if (lstBuildings.Count > 0)
                    {
                        // 2ddach ausblenden...
                        Autodesk.AutoCAD.DatabaseServices.LayerTableRecord oLTR_2ddach = null;
                        bool l2ddach = false;
                        Autodesk.AutoCAD.DatabaseServices.LayerTableRecord oLTR_abstand = null;
                        bool labstand = false;
                        Autodesk.AutoCAD.DatabaseServices.LayerTable oLT = _tr.GetObject(braraVia.AutoCAD.Docs.CurrentDb.LayerTableId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead)
                                                                                  as Autodesk.AutoCAD.DatabaseServices.LayerTable;
                        if (oLT.Has("2ddach"))
                        {
                            oLTR_2ddach = _tr.GetObject(oLT["2ddach"], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead)
                                as Autodesk.AutoCAD.DatabaseServices.LayerTableRecord;
                            // The flag records whether this method itself turned the layer off.
                            // Only a layer that was on beforehand is switched back on at the end;
                            // a layer already off stays off. The 2dabstand layer below follows the
                            // same rule.
                            if (l2ddach = (oLTR_2ddach != null && !oLTR_2ddach.IsOff))
                            {
                                oLTR_2ddach.UpgradeOpen();
                                oLTR_2ddach.IsOff = true;
                                oLTR_2ddach.DowngradeOpen();
                            }
                        }
                        if (oLT.Has("2dabstand"))
                        {
                            oLTR_abstand = _tr.GetObject(oLT["2dabstand"], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead)
                                 as Autodesk.AutoCAD.DatabaseServices.LayerTableRecord;
                            if (labstand = (oLTR_abstand != null && !oLTR_abstand.IsOff))
                            {
                                oLTR_abstand.UpgradeOpen();
                                oLTR_abstand.IsOff = true;
                                oLTR_abstand.DowngradeOpen();
                            }
                        }

                        // TransientManager vorbereiten...
                        Autodesk.AutoCAD.GraphicsInterface.TransientManager oTM = Autodesk.AutoCAD.GraphicsInterface.TransientManager.CurrentTransientManager;
                        // The same drawing mode, subdrawing mode 128 and viewport list from
                        // View.GetViewportNumbers are used for every add, update and erase call.
                        // The handler's updates and the final erase therefore match the transients
                        // added here.
                        Autodesk.AutoCAD.GraphicsInterface.TransientDrawingMode iTDM = Autodesk.AutoCAD.GraphicsInterface.TransientDrawingMode.DirectTopmost;
                        Autodesk.AutoCAD.Geometry.IntegerCollection oViews = braraVia.AutoCAD.View.GetViewportNumbers();
                        double nOldsize = braraVia.AutoCAD.View.CurrentSize();
                        // The highlight width is the View.CurrentSize value divided by 60, so it
                        // keeps the same on-screen size at any zoom. A size of 120 gives width
                        // 2.0; zooming out to 240 gives 4.0.
                        double nMeasure = 60;

                        // The OSMODE value is saved before being set to 0, which turns off running
                        // object snaps while choosing. It is written back after the prompt.
                        object oOSMODE = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("OSMODE");

                        // OSNAP auf none setzen...
                        Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("OSMODE", 0);

                        if (sPrompt == "") sPrompt = "\nWählen Sie ein Gebäude: ";
                        foreach (Buildings.BuildingBase oBuilding in lstBuildings)
                        {
                            // Every outline is added before the monitor is attached, so each
                            // UpdateTransient call in the handler refers to a transient already
                            // shown.
                            oTM.AddTransient(oBuilding.Base, iTDM, 128, oViews);
                        }
                        Autodesk.AutoCAD.EditorInput.PointMonitorEventHandler oPointMonitorHandler = delegate(object sender, PointMonitorEventArgs e)
                        {
                            // Uses the point AutoCAD computed when there is one, otherwise the raw
                            // cursor position.
                            Point3d ptPoint = (e.Context.PointComputed) ? e.Context.ComputedPoint : e.Context.RawPoint;
                            BuildingBase oTest
                                = lstBuildings.OrderBy(oBuilding => oBuilding.GetDistanceTo(ptPoint)).First();
                            // Base references are compared, so widths change only when a different
                            // outline becomes nearest. The old outline goes back to width 0 and
                            // the new one gets the zoom-based width.
                            if (oCurrent.IsNull || oCurrent.Base != oTest.Base)
                            {
                                if (!oCurrent.IsNull)
                                {
                                    oCurrent.Base.ConstantWidth = 0;
                                    oTM.UpdateTransient(oCurrent.Base, oViews); // alte Polyline zurcksetzen...
                                }
                                oTest.Base.ConstantWidth = nOldsize / nMeasure;
                                oTM.UpdateTransient(oTest.Base, oViews); // neue Polyline hervorheben...
                                e.AppendToolTipText(oTest.Type);
                                oCurrent = oTest;
                            }
                            else if (!oCurrent.IsNull)
                            {
                                // When the same building stays nearest, a changed view size
                                // rescales its width. nOldsize, captured by the delegate, keeps
                                // the last size used. The tooltip is appended in both branches
                                // because it is supplied per event.
                                double nNewSize = braraVia.AutoCAD.View.CurrentSize();
                                if (nNewSize != nOldsize)
                                {
                                    oCurrent.Base.ConstantWidth = nNewSize / nMeasure;
                                    oTM.UpdateTransient(oCurrent.Base, oViews);
                                    nOldsize = nNewSize;
                                }
                                e.AppendToolTipText(oCurrent.Type);
                            }
                        };
                        braraVia.AutoCAD.Docs.CurrentEd.PointMonitor += oPointMonitorHandler;

                        try
                        {
                            // GetPoint blocks while the handler reacts to cursor movement. The
                            // result is the building highlighted at the last cursor event; no new
                            // hit test is made at the picked point.
                            Autodesk.AutoCAD.EditorInput.PromptPointResult oPPR = braraVia.AutoCAD.Docs.CurrentEd.GetPoint(sPrompt);
                            // A None status is accepted like OK, provided a building is
                            // highlighted.
                            if ((oPPR.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK
                                 || oPPR.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.None)
                                && !oCurrent.IsNull)
                                nBuilding = oCurrent.Building.ObjectId;
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception ex)
                        {
                            // An AutoCAD runtime exception ends the prompt with nBuilding left at
                            // ObjectId.Null. The message is kept only in this local.
                            string strMsg = ex.Message;
                        }
                        finally
                        {
                            // The finally block erases every transient, even after an exception,
                            // before the outlines are disposed below.
                            foreach (Buildings.BuildingBase oBuilding in lstBuildings)
                            {
                                oTM.EraseTransient(oBuilding.Base, oViews);
                            }
                        }

                        // The handler is detached after the transients are erased and before the
                        // outlines are disposed, so it cannot run against a disposed polyline.
                        braraVia.AutoCAD.Docs.CurrentEd.PointMonitor -= oPointMonitorHandler;

                        // OSNAP zurcksetzen...
                        Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("OSMODE", oOSMODE);

                        // oCurrent is reset so it no longer refers to the outlines disposed on the
                        // next line.
                        oCurrent = new Buildings.BuildingBase();
                        lstBuildings.ForEach(oBuildingBase => oBuildingBase.Dispose());
                        lstBuildings.Clear();

                        if (l2ddach)
                        {
                            // The record may still be in read mode after the earlier
                            // DowngradeOpen, so it is upgraded before being switched back on.
                            if (!oLTR_2ddach.IsWriteEnabled) oLTR_2ddach.UpgradeOpen();
                            oLTR_2ddach.IsOff = false;
                        }
                        if (labstand)
                        {
                            if (!oLTR_abstand.IsWriteEnabled) oLTR_abstand.UpgradeOpen();
                            oLTR_abstand.IsOff = false;
                        }
                    }
                }
            );

            return nBuilding;
        }
    }
}
