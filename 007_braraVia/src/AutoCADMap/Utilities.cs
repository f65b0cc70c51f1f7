/*
 * Turns the GIS features a user picks in AutoCAD Map into a flat list of PlineGeometry objects.
 * The public GetGeometries resets three static fields, prompts for a pick if no selection set was
 * given, and reads each selected feature's geometry from its layer as AGF bytes. The internal
 * GetGeometries overloads then recurse through multi-geometries down to rings and strings. Each
 * leaf goes through AddGeometry, which labels it with the current layer and adds it to the shared
 * list. Because that state is static, the internal overloads depend on the public entry point
 * having set it first; before that, _Geometries is null and AddGeometry would fail.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;
using OSGeo.MapGuide;
using Autodesk.Gis.Map.Platform.Interop;

namespace braraVia.AutoCADMap
{
	public static partial class Utilities
    {
        /// <summary>
        /// Accumulator that AddGeometry fills; each public GetGeometries call replaces it with a
        /// new list and returns that same list.
        /// </summary>
        private static List<PlineGeometry> _Geometries;
        /// <summary>
        /// Name of the GIS layer whose features are being read; an empty value stops AddGeometry
        /// from renaming geometries.
        /// </summary>
        private static string _CurrentLayer;
        /// <summary>
        /// When true, the polygon overloads emit only the exterior ring and skip holes.
        /// </summary>
        private static bool _ReadExteriorOnly;

        /// <summary>
        /// An explicit strLayer is used verbatim; otherwise the current GIS layer is used with a
        /// prefix; if both are empty the collection's name is left untouched. Example: strLayer
        /// null, _CurrentLayer "Parcels" gives the name "GIS-Layer: Parcels".
        /// </summary>
        internal static void AddGeometry(PlineGeometry oPline, string strLayer = null)
        {
            if (strLayer != null) oPline.Segments.Name = strLayer;
            else if (_CurrentLayer != null && _CurrentLayer != "") oPline.Segments.Name = "GIS-Layer: " + _CurrentLayer;
            _Geometries.Add(oPline);
        }

        #region Geometry Processing
        /// <summary>
        /// Dispatches on the runtime geometry type; a null geometry or a type not listed here, such
        /// as a point, adds nothing.
        /// </summary>
        internal static void GetGeometries(MgGeometry oGeom)
        {
            if (oGeom != null)
            {
                switch (oGeom.GeometryType)
                {
                    case MgGeometryType.MultiGeometry:
                        MgMultiGeometry mgGeo = (MgMultiGeometry)oGeom;
                        // Each member re-enters the dispatcher, so nested collections of mixed
                        // types are flattened into the one list.
                        for (int i = 0, numSubgeoms = mgGeo.Count; i < numSubgeoms; i++)
                            GetGeometries(mgGeo.GetGeometry(i));
                        break;
                    case MgGeometryType.Polygon:
                        GetGeometries((MgPolygon)oGeom);
                        break;
                    case MgGeometryType.MultiPolygon:
                        GetGeometries((MgMultiPolygon)oGeom);
                        break;
                    case MgGeometryType.CurvePolygon:
                        GetGeometries((MgCurvePolygon)oGeom);
                        break;
                    case MgGeometryType.MultiCurvePolygon:
                        GetGeometries((MgMultiCurvePolygon)oGeom);
                        break;
                    case MgGeometryType.LineString:
                        GetGeometries((MgLineString)oGeom);
                        break;
                    case MgGeometryType.MultiLineString:
                        GetGeometries((MgMultiLineString)oGeom);
                        break;
                    case MgGeometryType.CurveString:
                        GetGeometries((MgCurveString)oGeom);
                        break;
                    case MgGeometryType.MultiCurveString:
                        GetGeometries((MgMultiCurveString)oGeom);
                        break;
                }
            }
        }

        /// <summary>
        /// The exterior ring is built and added first so it can be handed to every interior ring as
        /// its outer ring. Example: a polygon with two holes adds three entries, or one when
        /// _ReadExteriorOnly is set.
        /// </summary>
        internal static void GetGeometries(MgPolygon oPolygon)
        {
            MgLinearRing oRing = oPolygon.GetExteriorRing();
            PlineGeometry oPline = new PlineGeometry(GetSegments(oRing));
            AddGeometry(oPline);
            if (!_ReadExteriorOnly)
            {
                int nInner = oPolygon.GetInteriorRingCount();
                if (nInner > 0)
                {
                    for (int i = 0; i < nInner; i++)
                    {
                        MgLinearRing oInterior = oPolygon.GetInteriorRing(i);
                        // Passing oPline links each hole to the exterior ring it belongs to.
                        AddGeometry(new PlineGeometry(GetSegments(oInterior), oPline));
                    }
                }
            }
        }

        internal static void GetGeometries(MgMultiPolygon oMPolygon)
        {
            for (int i = 0, nCount = oMPolygon.Count; i < nCount; i++)
                GetGeometries(oMPolygon.GetPolygon(i));
        }

        /// <summary>
        /// Same flow as the linear polygon overload, but the rings are built from curve segments,
        /// so arcs can be kept.
        /// </summary>
        internal static void GetGeometries(MgCurvePolygon oPolygon)
        {
            MgCurveRing oRing = oPolygon.GetExteriorRing();
            PlineGeometry oPline = new PlineGeometry(GetSegments(oRing));
            AddGeometry(oPline);
            if (!_ReadExteriorOnly)
            {
                int nInner = oPolygon.GetInteriorRingCount();
                if (nInner > 0)
                {
                    for (int i = 0; i < nInner; i++)
                    {
                        MgCurveRing oInterior = oPolygon.GetInteriorRing(i);
                        AddGeometry(new PlineGeometry(GetSegments(oInterior), oPline));
                    }
                }
            }
        }

        internal static void GetGeometries(MgMultiCurvePolygon oMPolygon)
        {
            for (int i = 0, nCount = oMPolygon.Count; i < nCount; i++)
                GetGeometries(oMPolygon.GetCurvePolygon(i));
        }

        internal static void GetGeometries(MgLineString oLine)
        {
            // Closed is not set here, unlike the ring overloads.
            PlineSegmentCollection oLines = new PlineSegmentCollection(GetVertices(oLine.GetCoordinates()));
            AddGeometry(new PlineGeometry(oLines));
        }

        internal static void GetGeometries(MgMultiLineString oMLine)
        {
            for (int i = 0, nCount = oMLine.Count; i < nCount; i++)
                GetGeometries(oMLine.GetLineString(i));
        }

        internal static void GetGeometries(MgCurveString oCurve)
        {
            PlineSegmentCollection oLines = new PlineSegmentCollection();
            // Segments are appended one at a time; AddSegment receives the collection by ref.
            for (int i = 0, nCount = oCurve.Count; i < nCount; i++) AddSegment(oCurve.GetSegment(i), ref oLines);
            AddGeometry(new PlineGeometry(oLines));
        }

        internal static void GetGeometries(MgMultiCurveString oCurve)
        {
            for (int i = 0, nCount = oCurve.Count; i < nCount; i++)
                GetGeometries(oCurve.GetCurveString(i));
        }

        internal static PlineSegmentCollection GetSegments(MgLinearRing oRing)
        {
            PlineSegmentCollection oLines = new PlineSegmentCollection(GetVertices(oRing.Coordinates));
            // Closure comes from the ring's own test rather than being assumed for a ring.
            oLines.Closed = oRing.IsClosed();
            return (oLines);
        }

        internal static PlineSegmentCollection GetSegments(MgCurveRing oRing)
        {
            PlineSegmentCollection oLines = new PlineSegmentCollection();
            // An empty curve ring yields an empty collection that still gets its Closed flag.
            if (oRing.Count >= 1)
            {
                for (int i = 0, numCurves = oRing.GetCount(); i < numCurves; i++)
                    AddSegment(oRing.GetSegment(i), ref oLines);
            }
            oLines.Closed = oRing.IsClosed();
            return (oLines);
        }

        internal static Point3d GetVertex(MgCoordinate oCoord)
        { return new Point3d(oCoord.X, oCoord.Y, 0.0); }

        internal static Point3dCollection GetVertices(MgCoordinateIterator oPoints)
        {
            // MoveNext must succeed before GetCurrent is read; the iterator is consumed by this
            // loop.
            Point3dCollection oList = new Point3dCollection();
            while (oPoints.MoveNext()) oList.Add(GetVertex(oPoints.GetCurrent()));
            return (oList);
        }
        #endregion

        #region Public Methods
        public static List<PlineGeometry> GetGeometries(SelectionSet oPickSet = null, bool readExteriorOnly = false, bool ignoreCADObjects = true)
        {
            Document oDoc = Application.DocumentManager.MdiActiveDocument;
            Editor oEd = oDoc.Editor;
            // Resetting the shared state here is what makes the internal overloads usable; results
            // from earlier calls are not carried over.
            _Geometries = new List<PlineGeometry>();
            _CurrentLayer = "";
            _ReadExteriorOnly = readExteriorOnly;

            if (oPickSet == null)
            {
                oPickSet = null;
                PromptSelectionOptions oOpts = new PromptSelectionOptions
                {
                    MessageForAdding = "\nLineares oder flächenhaftes GIS-Feature wählen: ",
                    SingleOnly = true,
                    AllowSubSelections = true
                };
                PromptSelectionResult oSel = oEd.GetSelection(oOpts);
                // If the prompt is cancelled, oPickSet stays null and an empty list is returned,
                // not null.
                if (oSel.Status == PromptStatus.OK) oPickSet = oSel.Value;
            }
            if (oPickSet != null)
            {
                // Only the first picked object is used for the CAD fallback, so the set must not
                // be empty.
                ObjectId oPickId = oPickSet[0].ObjectId;
                // Maps the AutoCAD selection to a feature selection; a null layer collection sends
                // control to the CAD-entity branch.
                MgSelectionBase oMgSel = AcMapFeatureEntityService.GetSelection(oPickSet);
                MgReadOnlyLayerCollection oLayers = oMgSel.GetLayers();
                if (oLayers != null)
                {
                    int nCount = oLayers.Count;
                    foreach (MgLayerBase oLayer in oLayers)
                    {
                        // Set before reading features so AddGeometry labels every geometry of this
                        // layer.
                        _CurrentLayer = oLayer.Name;
                        if (_CurrentLayer == null) _CurrentLayer = "";
                        string strGeom = oLayer.GetFeatureGeometryName();
                        MgFeatureReader oFeats = oMgSel.GetSelectedFeatures(oLayer, oLayer.FeatureClassName, false);
                        MgGeometry oGeom = null;
                        while (oFeats.ReadNext())
                        {
                            MgByteReader oByteRdr = oFeats.GetGeometry(strGeom);
                            MgAgfReaderWriter oAgfRdrWrtr = new MgAgfReaderWriter();
                            // The AGF bytes are decoded into an MgGeometry and handed to the
                            // dispatcher one feature at a time.
                            oGeom = oAgfRdrWrtr.Read(oByteRdr);
                            GetGeometries(oGeom);
                        }
                        // The reader is closed before moving on to the next layer.
                        oFeats.Close();
                    }
                }
                else if (!ignoreCADObjects && PlineSegmentCollection.Applicable(oPickId))
                    {
                    // Ordinary CAD entities are read only when the caller turns off
                    // ignoreCADObjects and the entity is applicable; their name is given the
                    // "CAD-Layer: " prefix instead of the GIS one.
                    PlineSegmentCollection oLines = new PlineSegmentCollection(oPickId);
                    AddGeometry(new PlineGeometry(oLines), $"CAD-Layer: {oLines.Name}");

                }
            }
            return (_Geometries);
        }

        public static PlineSegmentCollection SelectGeometry(SelectionSet oPickSet = null, string strPrompt = "")
        {
            // Uses the defaults, so holes are included and CAD entities are never offered; only
            // the segment collections reach the on-screen choice.
            List<PlineSegmentCollection> oLines = GetGeometries(oPickSet).Select(oItem => oItem.Segments).ToList();
            PlineSegmentCollection oRetVal = PlineSegmentCollection.SelectOnScreen(oLines, strPrompt);
            return (oRetVal);
        }
        #endregion
    }
}
