// Utilities.AddSegment, which 007's Utilities calls, as 040's copy of the class holds it (040 stays out of the build).
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using OSGeo.MapGuide;

namespace braraVia.AutoCADMap
{
	public static partial class Utilities
	{
		internal static void AddSegment(MgCurveSegment oSeg, ref PlineSegmentCollection lstSegments)
		{
			switch (oSeg.ComponentType)
			{
				// A linear segment contributes all its vertices; an arc contributes start, end and
				// control point as one arc segment.
				case (MgGeometryComponentType.LinearSegment): lstSegments.AddRange(GetVertices(((MgLinearSegment)oSeg).GetCoordinates())); break;
				// Segment types other than linear and arc are ignored silently.
				case (MgGeometryComponentType.ArcSegment): lstSegments.Add(new PlineSegment(GetVertex(oSeg.StartCoordinate), GetVertex(oSeg.EndCoordinate), GetVertex(((MgArcSegment)oSeg).ControlCoordinate))); break;
			}
		}
	}
}
