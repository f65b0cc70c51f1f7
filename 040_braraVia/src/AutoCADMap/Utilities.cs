/*
 * Converts features picked in an AutoCAD Map drawing into PlineGeometry objects. The public
 * GetGeometries first resets three static fields. It then gets or prompts for a selection and
 * reads each selected feature's geometry as AGF bytes. The parsed MgGeometry goes to the recursive
 * GetGeometries overloads, which split multi and polygon types down to rings and strings. Those
 * build PlineSegmentCollections from coordinates and arc segments and append them through
 * AddGeometry to the shared static list, which is returned. Because that list and the layer name
 * are static, the internal methods only work during a call of the public method, and overlapping
 * calls would share one list.
 */
namespace braraVia.AutoCADMap
{
	using System.Collections.Generic;
	using System.Linq;
	using Autodesk.Gis.Map.Platform.Interop;
	using Autodesk.AutoCAD.EditorInput;
	using Autodesk.AutoCAD.Geometry;
	using Autodesk.AutoCAD.DatabaseServices;
	using Autodesk.AutoCAD.ApplicationServices;
	using OSGeo.MapGuide;
	using braraVia.AutoCAD;

	public static class Utilities
	{
		#region fields

		/// <summary>
		/// Collects the results of one public GetGeometries call. It is replaced by a new list at
		/// the start of each call, so a list returned earlier is not changed by later calls.
		/// </summary>
		private static List<PlineGeometry> _Geometries = null;
		/// <summary>
		/// Name of the Map layer whose features are being read. It is empty when no layer applies,
		/// which keeps AddGeometry from setting a name.
		/// </summary>
		private static string _CurrentLayer = null;
		/// <summary>
		/// When true, polygons contribute only their exterior ring and interior rings are skipped.
		/// </summary>
		private static bool _ReadExteriorOnly = false;

		#endregion
		#region private methods

		/// <summary>
		/// Precondition: _Geometries must already exist, which the public GetGeometries ensures. An
		/// explicit strLayer wins. Otherwise a non-empty current layer gives a name such as
		/// "GIS-Layer: Roads" for layer Roads. With neither, the segment collection keeps whatever
		/// name it had.
		/// </summary>
		internal static void AddGeometry(PlineGeometry oPline, string strLayer = null)
		{
			if (strLayer != null) oPline.Segments.Name = strLayer;
			else if ((_CurrentLayer != null) && (_CurrentLayer != "")) oPline.Segments.Name = "GIS-Layer: " + _CurrentLayer;
			_Geometries.Add(oPline);
		}
		/// <summary>
		/// Appends one curve segment. A linear segment adds all its coordinates as vertices, and an
		/// arc adds a single PlineSegment built from start, end and control coordinate. Any other
		/// component type adds nothing.
		/// </summary>
		internal static void AddSegment(MgCurveSegment oSeg, ref PlineSegmentCollection lstSegments)
		{
			switch (oSeg.ComponentType)
			{
				case (MgGeometryComponentType.LinearSegment): lstSegments.AddRange(GetVertices(((MgLinearSegment)oSeg).GetCoordinates())); break;
				case (MgGeometryComponentType.ArcSegment): lstSegments.Add(new PlineSegment(GetVertex(oSeg.StartCoordinate), GetVertex(oSeg.EndCoordinate), GetVertex(((MgArcSegment)oSeg).ControlCoordinate))); break;
			}
		}
		/// <summary>
		/// Dispatches on the runtime geometry type to the typed overloads. A MultiGeometry recurses
		/// into each member, so nested collections are flattened. Null and types not listed here,
		/// such as points, add nothing.
		/// </summary>
		internal static void GetGeometries(MgGeometry oGeom)
		{
			if (oGeom != null)
			{
				switch (oGeom.GeometryType)
				{
					case (MgGeometryType.MultiGeometry):
						MgMultiGeometry oMGeom = (MgMultiGeometry)oGeom;
						int intGeomCount = oMGeom.Count;
						for (int intIndex = 0; intIndex < intGeomCount; intIndex++) GetGeometries(oMGeom.GetGeometry(intIndex));
						break;
					case (MgGeometryType.Polygon): GetGeometries((MgPolygon)oGeom); break;
					case (MgGeometryType.MultiPolygon): GetGeometries((MgMultiPolygon)oGeom); break;
					case (MgGeometryType.CurvePolygon): GetGeometries((MgCurvePolygon)oGeom); break;
					case (MgGeometryType.MultiCurvePolygon): GetGeometries((MgMultiCurvePolygon)oGeom); break;
					case (MgGeometryType.LineString): GetGeometries((MgLineString)oGeom); break;
					case (MgGeometryType.MultiLineString): GetGeometries((MgMultiLineString)oGeom); break;
					case (MgGeometryType.CurveString): GetGeometries((MgCurveString)oGeom); break;
					case (MgGeometryType.MultiCurveString): GetGeometries((MgMultiCurveString)oGeom); break;
				}
			}
		}
		/// <summary>
		/// The exterior ring is added first, and its PlineGeometry is then passed to each interior
		/// ring's PlineGeometry. A polygon with two holes therefore yields three list entries,
		/// exterior first.
		/// </summary>
		internal static void GetGeometries(MgPolygon oPolygon)
		{
			MgLinearRing oExtRing = oPolygon.GetExteriorRing();
			PlineGeometry oPline = new PlineGeometry(GetSegments(oExtRing));
			AddGeometry(oPline);
			if (!_ReadExteriorOnly)
			{
				int intInnerCount = oPolygon.GetInteriorRingCount();
				if (intInnerCount > 0)
				{
					for (int intIndex = 0; intIndex < intInnerCount; intIndex++)
					{
						MgLinearRing oInRing = oPolygon.GetInteriorRing(intIndex);
						AddGeometry(new PlineGeometry(GetSegments(oInRing), oPline));
					}
				}
			}
		}
		internal static void GetGeometries(MgMultiPolygon oMPolygon)
		{
			int intGeomCount = oMPolygon.Count;
			for (int intIndex = 0; intIndex < intGeomCount; intIndex++) GetGeometries(oMPolygon.GetPolygon(intIndex));
		}
		/// <summary>
		/// Same order as for MgPolygon, but the rings may contain arc segments and go through the
		/// curve-ring GetSegments.
		/// </summary>
		internal static void GetGeometries(MgCurvePolygon oPolygon)
		{
			MgCurveRing oExtRing = oPolygon.GetExteriorRing();
			PlineGeometry oPline = new PlineGeometry(GetSegments(oExtRing));
			AddGeometry(oPline);
			if (!_ReadExteriorOnly)
			{
				int intInnerCount = oPolygon.GetInteriorRingCount();
				if (intInnerCount > 0)
				{
					for (int iIndex = 0; iIndex < intInnerCount; iIndex++)
					{
						MgCurveRing oInRing = oPolygon.GetInteriorRing(iIndex);
						AddGeometry(new PlineGeometry(GetSegments(oInRing), oPline));
					}
				}
			}
		}
		internal static void GetGeometries(MgMultiCurvePolygon oMPolygon)
		{
			int intGeomCount = oMPolygon.Count;
			for (int intIndex = 0; intIndex < intGeomCount; intIndex++) GetGeometries(oMPolygon.GetCurvePolygon(intIndex));
		}
		/// <summary>
		/// A line string becomes one geometry with one vertex per coordinate and no Closed flag set
		/// here.
		/// </summary>
		internal static void GetGeometries(MgLineString oLine)
		{
			PlineSegmentCollection oSegments = new PlineSegmentCollection(GetVertices(oLine.GetCoordinates()));
			AddGeometry(new PlineGeometry(oSegments));
		}
		internal static void GetGeometries(MgMultiLineString oMLine)
		{
			int intGeomCount = oMLine.Count;
			for (int iIndex = 0; iIndex < intGeomCount; iIndex++) GetGeometries(oMLine.GetLineString(iIndex));
		}
		/// <summary>
		/// Linear and arc segments of the curve string are merged in order into one collection,
		/// giving one geometry per curve string.
		/// </summary>
		internal static void GetGeometries(MgCurveString oCurve)
		{
			PlineSegmentCollection oSegments = new PlineSegmentCollection();
			int intSegmentCount = oCurve.Count;
			for (int intIndex = 0; intIndex < intSegmentCount; intIndex++)
			{
				AddSegment(oCurve.GetSegment(intIndex), ref oSegments);
			}
			AddGeometry(new PlineGeometry(oSegments));
		}
		internal static void GetGeometries(MgMultiCurveString oCurve)
		{
			int intGeomCount = oCurve.Count;
			for (int iIndex = 0; iIndex < intGeomCount; iIndex++) GetGeometries(oCurve.GetCurveString(iIndex));
		}
		internal static PlineSegmentCollection GetSegments(MgLinearRing oRing)
		{
			// Closed is copied from the ring's own IsClosed result rather than assumed.
			return new PlineSegmentCollection(GetVertices(oRing.Coordinates)) { Closed = oRing.IsClosed() };
		}
		internal static PlineSegmentCollection GetSegments(MgCurveRing oRing)
		{
			// An empty ring yields an empty collection whose Closed flag still comes from the
			// ring.
			PlineSegmentCollection oSegments = new PlineSegmentCollection();
			if (oRing.Count >= 1)
			{
				int intSegmentCount = oRing.GetCount();
				for (int intIndex = 0; intIndex < intSegmentCount; intIndex++)
				{
					AddSegment(oRing.GetSegment(intIndex), ref oSegments);
				}
			}
			oSegments.Closed = oRing.IsClosed();
			return oSegments;
		}
		internal static Point3d GetVertex(MgCoordinate oCoord)
		{
			// Z is always set to 0.0, so any elevation in the feature coordinate is dropped and
			// vertices lie in the XY plane.
			return new Point3d(oCoord.X, oCoord.Y, 0.0);
		}
		internal static Point3dCollection GetVertices(MgCoordinateIterator oPoints)
		{
			// Consumes the iterator with MoveNext, keeping coordinate order.
			Point3dCollection lstVertices = new Point3dCollection();
			while (oPoints.MoveNext()) lstVertices.Add(GetVertex(oPoints.GetCurrent()));
			return lstVertices;
		}

		#endregion
		#region public methods

		/// <summary>
		/// Resets the shared state before anything else, so results of an earlier call never mix
		/// in. With no pick set, the user picks a single object, subselections allowed. If that
		/// prompt is cancelled, the empty list is returned. readExteriorOnly drops interior rings,
		/// and ignoreCADObjects decides whether a plain CAD object may be used when the selection
		/// yields no Map layers.
		/// </summary>
		public static List<PlineGeometry> GetGeometries(SelectionSet oPickSet = null, bool readExteriorOnly = false, bool ignoreCADObjects = true)
		{
			Document oDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Editor oEditor = oDoc.Editor;
			_Geometries = new List<PlineGeometry>();
			_CurrentLayer = "";
			_ReadExteriorOnly = readExteriorOnly;

			if (oPickSet == null)
			{
				oPickSet = null;
				PromptSelectionOptions pso = new PromptSelectionOptions();
				pso.MessageForAdding = "\nLineares oder flächenhaftes GIS-Feature wählen: ";
				pso.SingleOnly = true;
				pso.AllowSubSelections = true;
				PromptSelectionResult sel = oEditor.GetSelection(pso);
				if (sel.Status == PromptStatus.OK) oPickSet = sel.Value;
			}
			if (oPickSet != null)
			{
				ObjectId oPurge = oPickSet[0].ObjectId;
				// Map turns the AutoCAD selection into a feature selection grouped by layer. Each
				// layer's selected features are read with that layer's own geometry property name.
				MgSelectionBase oSel = AcMapFeatureEntityService.GetSelection(oPickSet);
				MgReadOnlyLayerCollection oLayers = oSel.GetLayers();
				if (oLayers != null)
				{
					int intLayerCount = oLayers.Count;
					foreach (MgLayerBase oLayer in oLayers)
					{
						// Set per layer so AddGeometry names every geometry after the layer its
						// feature came from.
						_CurrentLayer = oLayer.Name;
						if (_CurrentLayer == null) _CurrentLayer = "";
						string strGeomName = oLayer.GetFeatureGeometryName();
						MgFeatureReader oReader = oSel.GetSelectedFeatures(oLayer, oLayer.FeatureClassName, false);
						// Read all shapes:
						MgGeometry oGeom = null;
						while (oReader.ReadNext())
						{
							// Geometry arrives as AGF bytes and must be parsed into an MgGeometry
							// before the typed overloads can split it.
							MgByteReader byteReader = oReader.GetGeometry(strGeomName);
							MgAgfReaderWriter agfReader = new MgAgfReaderWriter();
							oGeom = agfReader.Read(byteReader);
							GetGeometries(oGeom);
						}
						// The reader is closed after each layer, before the next layer's reader is
						// opened.
						oReader.Close();
					}
				}
				else if (!ignoreCADObjects && PlineSegmentCollection.Applicable(oPurge))
				{
					// Used only when Map reports no layers: the first picked object is converted
					// directly if PlineSegmentCollection accepts it, and named with a "CAD-Layer:
					// " prefix.
					PlineSegmentCollection oSegments = new PlineSegmentCollection(oPurge);
					AddGeometry(new PlineGeometry(oSegments), "CAD-Layer: " + oSegments.Name);
				}
			}
            
			return _Geometries;
		}
		public static PlineSegmentCollection SelectGeometry(SelectionSet oPickSet = null, string strPrompt = "")
		{
			// Always reads interior rings too, then lets the user choose one of the resulting
			// segment collections on screen with the given prompt.
			return PlineSegmentCollection.SelectOnScreen(GetGeometries(oPickSet, false).Select(oItem => oItem.Segments), strPrompt);
		}

		#endregion
	}
}
