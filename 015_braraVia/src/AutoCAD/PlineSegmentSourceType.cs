using System;
using Tg = Teigha;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Wer Polylinien ein Segment erstellt hat.
	/// </summary>
	[Flags]
	public enum PlineSegmentSourceType
	{
		/// <summary>
		/// Standard.
		/// </summary>
		None = 0,
		/// <summary>
		/// Vom neuen Erstellen.
		/// </summary>
		FromPointList = 1,

		/// <summary>
		/// Von Polyline.
		/// </summary>
		FromPolyline = 2,
		/// <summary>
		/// Von 2D-Polyline.
		/// </summary>
		From2dPolyline = 4,
		/// <summary>
		/// Von 3d-Polyline.
		/// </summary>
		From3dPolyline = 8,

		/// <summary>
		/// Von Kreis.
		/// </summary>
		FromCircle = 16,
		/// <summary>
		/// Von Bogen.
		/// </summary>
		FromArc = 32,
		/// <summary>
		/// Von Linie.
		/// </summary>
		FromLine = 64,
		/// <summary>
		/// Von Ellipse.
		/// </summary>
		FromEllipse = 128,
		/// <summary>
		/// Von Spline.
		/// </summary>
		FromSpline = 256,

		/// <summary>
		/// Von Dimension.
		/// </summary>
		FromDimension = 512,
	}
}
