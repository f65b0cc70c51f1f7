using System.Drawing;

namespace braraVia.SelraTix
{
	/// <summary>
	/// Topologie-Vergleich und Symbol der XPlanGML-Listen.
	/// </summary>
	public static class GeometryTypeExtension
	{
		/// <summary>
		/// true, wenn ein Konvertierungsfall dieser Topologie einem SelraTix-Objekt der Topologie objType zugeordnet werden
		/// kann: gleiche Topologie.
		/// </summary>
		public static bool IsMatching(this GeometryType caseType, GeometryType objType)
		{
			return caseType == objType;
		}

		/// <summary>
		/// Das Listensymbol: Fläche, Linie, Punkt, Sammelobjekt, sonst Ordner.
		/// </summary>
		public static Icon GetIcon(this GeometryType type)
		{
			switch (type)
			{
				case GeometryType.Polygon: return braraVia.Properties.Resources.icoPolygon;
				case GeometryType.Line: return braraVia.Properties.Resources.icoLine;
				case GeometryType.Point: return braraVia.Properties.Resources.icoPoint;
				case GeometryType.Collection: return braraVia.Properties.Resources.icoMultiClass;
				default: return braraVia.Properties.Resources.icoFolderClosed;
			}
		}
	}
}
