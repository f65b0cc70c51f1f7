/*
 * Wraps AutoCAD queries in small request, result and collector objects so that callers can pass
 * inputs and read outputs through public fields. Most requests take an already open Transaction,
 * open one entity by ObjectId for reading and hand it to helpers such as Pline, Islands,
 * PlineSegmentCollection or ScObj. The outcome is written into a shared result object or into a
 * ResultBuffer, often as nested lists built with BeginList and EndList. Callers must fill the
 * input fields before calling the method and read the output fields afterwards. When the entity is
 * not of the expected type, most outputs keep whatever value they had before the call.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using braraVia.AutoCAD;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.Analyse;
using braraVia.SelraTix;
using System.Collections.Generic;

namespace braraVia
{
    /// <summary>
    /// Klasse <c>ScFunctions</c> für die von braraVia publizierten Funktionen
    /// </summary>

    public partial class ScFunctions : IExtensionApplication
    {
        #region QuadrantFunctions

        /// <summary>
        /// Before calling CollectSegments, the caller sets owner, nObj, both points and nDir. The
        /// result goes into owner.rbRes, so nothing is returned directly.
        /// </summary>
        private sealed class SegmentRangeRequest
        {
            public t owner;
            public ObjectId nObj;
            public Point3d ptStart, ptEnd;
            public Int16 nDir;

            internal void CollectSegments(Transaction _tr)
            {
                using (var c = _tr.GetObject(nObj, OpenMode.ForRead) as Curve)
                {
                    PlineSegmentCollection oPC;
                    // The collection is cut to the part between ptStart and ptEnd in direction
                    // nDir. If the object is not a curve or the cut yields null, owner.rbRes is
                    // left untouched rather than cleared.
                    if (c != null && (oPC = new PlineSegmentCollection(c).GetSegments(ptStart, ptEnd, nDir)) != null)
                        owner.rbRes = oPC.AsResultBuffer();
                }
            }
        }

        /// <summary>
        /// Converts a whole curve with no point range into the owner's rbRes.
        /// </summary>
        private sealed class SegmentsWithoutDoublesRequest
        {
            public t owner;
            public ObjectId nObj;

            internal void CollectSegments(Transaction _tr)
            {
                var c = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
                PlineSegmentCollection oPC;
                if (c != null && (oPC = new PlineSegmentCollection(c)) != null)
                {
                    // CleanDoubles runs before the conversion, so the buffer reflects the
                    // collection after that step.
                    oPC.CleanDoubles();
                    owner.rbRes = oPC.AsResultBuffer();
                }
            }
        }

        #endregion

        private sealed class ClockwiseResult
        {
            public bool isClockwise;
        }

        /// <summary>
        /// The caller keeps a reference to result and reads isClockwise after Check. arrVals[0]
        /// must hold an ObjectId, because the cast throws otherwise. A non-curve leaves isClockwise
        /// at its earlier value, which is false for a fresh result.
        /// </summary>
        private sealed class ClockwiseRequest
        {
            public ClockwiseResult result;
            public TypedValue[] arrVals;

            internal void Check(Transaction _tr)
            {
                var c = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Curve;
                if (c != null)
                {
                    result.isClockwise = Pline.IsClockwise(c);
                    c.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens every id in lstObj, skips those that are not curves, and lets the user pick one of
        /// the rest on screen. Only the picked curve's ObjectId is kept in oRet. If nothing is
        /// picked, oRet stays as it was.
        /// </summary>
        private sealed class PolySelectionRequest
        {
            public object oRet;
            public ObjectId[] lstObj;

            internal void SelectOnScreen(Transaction _tr)
            {
                var lstCurve = new List<Curve>();
                Curve cur;
                ObjectId objId;
                foreach (var tvVal in lstObj)
                {
                    objId = tvVal;
                    if ((cur = _tr.GetObject(objId, OpenMode.ForRead) as Curve) != null) lstCurve.Add(cur);
                }
                cur = Pline.SelectOnScreen(lstCurve, "\nWählen Sie ein Objekt: ");
                if (cur != null) oRet = cur.ObjectId;
                // The opened curves are disposed after the pick, which is why oRet holds an
                // ObjectId and not the Curve itself.
                Action<Curve> oAction = (Curve oItem) => oItem.Dispose();
                lstCurve.ForEach(oAction);
                lstCurve.Clear();
            }
        }

        /// <summary>
        /// rbRes must already exist, because this method only appends to it. oVal must unbox to an
        /// ObjectId.
        /// </summary>
        private sealed class ErrorMarkerRequest
        {
            public object oVal;
            public ResultBuffer rbRes;

            internal void CollectErrorMarkers(Transaction _tr)
            {
                var oCurve = _tr.GetObject((ObjectId)oVal, OpenMode.ForRead) as Curve;
                if (oCurve != null)
                {
                    var oErrorMarkerData = Pline.ShowErrors(oCurve);
                    // Both kinds of marker go into one list, with all doubled points first and
                    // then all self-intersection points.
                    rbRes.BeginList();
                    foreach (Point3d oItem in oErrorMarkerData.ListOfDoubledPoints) rbRes.Add(oItem.ToTypedValue());
                    foreach (Point3d oItem in oErrorMarkerData.ListOfSelfIntersectionPoints) rbRes.Add(oItem.ToTypedValue());
                    rbRes.EndList();
                    oCurve.Dispose();
                }
            }
        }

        /// <summary>
        /// Block definitions for the two marker kinds are fetched or created once in the current
        /// database. Every curve in lstObj is then marked with them.
        /// </summary>
        private sealed class PolyErrorMarkerRequest
        {
            public ErrorMarkerRequest markerRequest;
            public ObjectIdCollection lstObj;

            internal void AddErrorMarkers(Transaction _tr)
            {
                Database dbBase = Docs.CurrentDb;
                ObjectId blkRefDoubles = Symbols.GetOrCreateErrorDouble(dbBase), blkRefSchnitt = Symbols.GetOrCreateErrorCross(dbBase);
                foreach (ObjectId objId in lstObj)
                {
                    using (Curve oCurve = _tr.GetObject(objId, OpenMode.ForRead) as Curve)
                        PlineErrorMarkerCollection.Add(oCurve, blkRefSchnitt, blkRefDoubles);
                }
            }
        }

        /// <summary>
        /// Each of the four collectors appends one string per call to its rbRes. Type code 5005
        /// marks a text value in a LISP result buffer. rbRes must be set before the first call.
        /// </summary>
        private sealed class ProjectCollector
        {

            public ResultBuffer rbRes;

            internal void AddProject(string strPath) => rbRes.Add(new TypedValue(5005, strPath));
        }

        private sealed class ProjectPathCollector
        {
            public ResultBuffer rbRes;

            internal void AddProjectPath(string strPath) => rbRes.Add(new TypedValue(5005, strPath));
        }

        private sealed class LoadedProjectFileCollector
        {
            public ResultBuffer rbRes;

            internal void AddFile(string strFile) => rbRes.Add(new TypedValue(5005, strFile));
        }

        private sealed class ProjectFileCollector
        {
            public ResultBuffer rbRes;

            internal void AddFile(string strFile) => rbRes.Add(new TypedValue(5005, strFile));
        }

        private sealed class AreaResult
        {
            public double reaArea;
        }

        /// <summary>
        /// Only closed entities whose exact type is Polyline or Polyline2d get an area, because
        /// GetType equality excludes derived types. Anything else leaves reaArea unchanged, so an
        /// open polyline with a fresh result gives 0.
        /// </summary>
        private sealed class AreaRequest
        {
            public AreaResult result;
            public TypedValue[] arrVals;

            internal void ComputeArea(Transaction _tr)
            {
                var b = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Entity;
                Curve c;
                if ((b.GetType() == typeof(Polyline) || b.GetType() == typeof(Polyline2d)) && (c = (Curve)b).Closed)
                    result.reaArea = Islands.Get(c).Area;
                b.Dispose();
            }
        }

        /// <summary>
        /// Fills arrObjects either from everything matching the model-space filter or from a
        /// selection set passed as an argument.
        /// </summary>
        private sealed class SelectionRequest
        {
            public TypedValue[] arrArgs;
            public ObjectId[] arrObjects;

            internal void SelectAllObjects()
            {
                try
                {
                    PromptSelectionResult oPsRes = Docs.CurrentEd.SelectAll(new SelectionFilter(Filter.AllScObjOfModelSpace));
                    // arrObjects is assigned only on status OK with at least one object. An empty
                    // or cancelled selection leaves its previous value, which is null on a new
                    // request.
                    if (oPsRes.Status == PromptStatus.OK && oPsRes.Value.Count > 0) arrObjects = oPsRes.Value.GetObjectIds();
                }
                catch (Autodesk.AutoCAD.Runtime.Exception e)
                {
                    string msg = e.Message;
                }
            }

            internal void TakeSelection(int nPos)
            {
                // arrArgs[nPos] must hold a SelectionSet, otherwise the cast throws.
                arrObjects = ((SelectionSet)arrArgs[nPos].Value).GetObjectIds();
            }
        }

        private sealed class IslandArgs
        {
            public TypedValue[] arrVals;
        }

        /// <summary>
        /// rbRes and hasFinished are reset at the start, so a reused request never shows output
        /// from an earlier call. hasFinished becomes true only once the whole buffer is built.
        /// </summary>
        private sealed class IslandRequest
        {
            public IslandArgs args;
            public ResultBuffer rbRes;
            public bool hasFinished;

            internal void CollectIslands(Transaction _tr)
            {
                rbRes = null;
                hasFinished = false;
                using (var b = _tr.GetObject((ObjectId)args.arrVals[0].Value, OpenMode.ForRead) as Entity)
                {
                    Curve c;
                    if ((b.GetType() == typeof(Polyline) || b.GetType() == typeof(Polyline2d)) && (c = (Curve)b).Closed)
                    {
                        // The buffer is one outer list holding dotted pairs AREAOBJ and AREAISL,
                        // followed by three sublists headed by ISLANDS, IGNORED and EXCLUDE. A
                        // null collection still produces its sublist, containing just the tag.
                        IslandData oRes = Islands.Get(c);
                        rbRes = new ResultBuffer();
                        rbRes.BeginList();
                        rbRes.AddDottedPair("AREAOBJ", oRes.AreaGeometry);
                        rbRes.AddDottedPair("AREAISL", oRes.Area);
                        rbRes.BeginList();
                        rbRes.Add("ISLANDS".ToTypedValue());
                        if (oRes.Islands != null) foreach (var oItem in oRes.Islands) rbRes.Add(oItem.ToTypedValue());
                        rbRes.EndList();
                        rbRes.BeginList();
                        rbRes.Add("IGNORED".ToTypedValue());
                        if (oRes.Identic != null) foreach (var oItem in oRes.Identic) rbRes.Add(oItem.ToTypedValue());
                        rbRes.EndList();
                        rbRes.BeginList();
                        rbRes.Add("EXCLUDE".ToTypedValue());
                        if (oRes.Exclude != null) foreach (var oItem in oRes.Exclude) rbRes.Add(oItem.ToTypedValue());
                        rbRes.EndList();
                        rbRes.EndList();
                        hasFinished = true;
                        c.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Matches the parameterless shape of SelectAllObjects.
        /// </summary>
        private delegate void MethodInvoker1();

        private sealed class OrientationResult
        {
            public int nDir;
        }

        /// <summary>
        /// The type test uses is, so types derived from Polyline or Polyline2d also qualify. Other
        /// entities leave nDir unchanged.
        /// </summary>
        private sealed class OrientationRequest
        {
            public OrientationResult result;
            public TypedValue[] arrVals;

            internal void GetOrientation(Transaction _tr)
            {
                using (var e = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead))
                {
                    if (e != null && (e is Polyline || e is Polyline2d))
                    {
                        result.nDir = ScObj.GetOffsetDir(e as Curve);
                        e.Dispose();
                    }
                }
            }
        }

        private sealed class StationValue
        {
            public object oVal;
        }

        /// <summary>
        /// Reads the XData that the object carries under two application names. Either buffer is
        /// null when the object has no XData for that name.
        /// </summary>
        private sealed class ProfilePointRequest
        {
            public StationValue station;
            public ResultBuffer rbProf, rbCode;

            internal void ReadXData(Transaction _tr)
            {
                var objId = (ObjectId)station.oVal;
                using (var oStation = _tr.GetObject(objId, OpenMode.ForRead))
                {
                    rbProf = oStation.GetXDataForApplication("SelraTix_OP");
                    rbCode = oStation.GetXDataForApplication("SelraTix_NT");
                }
            }
        }


        #region InitializeScFunctions

        /// <summary>
        /// Matches the shape of TakeSelection, which takes the argument position.
        /// </summary>
        private delegate void MethodInvoker2(int nPos);

        /// <summary>
        /// Displays the errors of the curve the user picked. Unlike ErrorMarkerRequest, the marker
        /// data returned by ShowErrors is discarded here.
        /// </summary>
        private sealed class ErrorDisplayRequest
        {
            public PromptEntityResult oRes;

            internal void ShowErrors(Transaction _tr)
            {
                try
                {
                    var c = _tr.GetObject(oRes.ObjectId, OpenMode.ForRead) as Curve;
                    if (c != null)
                    {
                        Pline.ShowErrors(c);
                        c.Dispose();
                    }
                }
                catch (Autodesk.AutoCAD.Runtime.Exception e)
                {
                    string msg = e.Message;
                }
            }
        }

        #endregion
    }
}
