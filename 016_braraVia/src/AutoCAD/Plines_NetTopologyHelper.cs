/*
 * Declares enums tagging a polyline segment's source, a ring's role and a geometry's kind.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;


namespace braraVia.AutoCAD
{
	/// <summary>
	/// Every non-zero member is a distinct single bit, so several sources can be OR-ed into one
	/// value.
	/// </summary>
	public enum PlineSegmentSourceType
	{
		None = 0,
		FromPointList = 0b1,
		FromPolyline = 0b10,
		From2dPolyline = 0b100,
		From3dPolyline = 0b1000,
		FromCircle = 0b10000,
		FromArc = 0b100000,
		FromLine = 0b1000000,
		FromEllipse = 0b10000000,
		FromSpline = 0b100000000,
		FromDimension = 0b1000000000
	}

	/// <summary>
	/// 0 = Exterior
	/// 1 = Interior
	/// </summary>
	public enum PlineGeometryRingType
	{
		Exterior = 0,
		Interior = 1
	}

	/// <summary>
	/// 0 = Line String
	/// 1 = Polygon
	/// </summary>
	public enum PlineGeometryType
	{
		Line = 0,
		Polygon = 1
	}
}
