using Teigha.DatabaseServices;

namespace braraVia.SelraTix
{
	/// <summary>
	///     Verschiedene Selektionsfilter.
	/// </summary>
	public static class Filter
	{
		/// <summary>
		///     Alle ScObjekte.
		/// </summary>
		public static TypedValue[] AllScObj => new[]
		{
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
		};

		/// <summary>
		///     TypedValue-Array. Alle ScObjekte in ModelSpace.
		/// </summary>
		public static TypedValue[] AllScObjOfModelSpace => new[]
		{
			new TypedValue((int) DxfCode.LayoutName, "Model"), // Nur im Model-Space
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"), // erkannt als ScObj
		};

		/// <summary>
		///     Alle ScObjekte als Block.
		/// </summary>
		public static TypedValue[] AllScBlocks => new[]
		{
			new TypedValue((int) DxfCode.Start, "INSERT"),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
		};

		/// <summary>
		///     Alle ScObjekte als Punkt.
		/// </summary>
		public static TypedValue[] AllScPoints => new[]
		{
			new TypedValue((int) DxfCode.Operator, "<OR"),
			new TypedValue((int) DxfCode.Start, "INSERT"),
			new TypedValue((int) DxfCode.Start, "POINT"),
			new TypedValue((int) DxfCode.Operator, "OR>"),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
		};

		/// <summary>
		///     Alle ScObjekte als Polylines.
		/// </summary>
		public static TypedValue[] AllScPolygonsOfModelspace => new[]
		{
			new TypedValue((int) DxfCode.LayoutName, "Model"), // Nur im Model-Space
			new TypedValue((int) DxfCode.Operator, "<OR"),
			new TypedValue((int) DxfCode.Start, "LWPOLYLINE"),
			new TypedValue((int) DxfCode.Operator, "<AND"),
			new TypedValue((int) DxfCode.Start, "POLYLINE"),
			new TypedValue((int) DxfCode.Operator, "<NOT"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 8),
			new TypedValue((int) DxfCode.Operator, "NOT>"),
			new TypedValue((int) DxfCode.Operator, "<NOT"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 16),
			new TypedValue((int) DxfCode.Operator, "NOT>"),
			new TypedValue((int) DxfCode.Operator, "<NOT"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 32),
			new TypedValue((int) DxfCode.Operator, "NOT>"),
			new TypedValue((int) DxfCode.Operator, "<NOT"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 64),
			new TypedValue((int) DxfCode.Operator, "NOT>"),
			new TypedValue((int) DxfCode.Operator, "AND>"),
			new TypedValue((int) DxfCode.Operator, "OR>"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 1),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
		};
	}
}
