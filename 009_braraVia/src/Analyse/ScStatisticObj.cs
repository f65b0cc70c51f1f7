namespace braraVia.Analyse
{
	using braraVia.SelraTix;

	/// <summary>
	/// <para type="Description">Ein Objekt der Statistik: die beim Einlesen aufgenommene Geometrie und seine Definition,
	/// dazu die Prüfregeln der Filter und die Texte der Detailliste</para>
	/// </summary>
	///
	public class ScStatisticObj
	{
		public ScStatisticObj(ScStatGeometry oGeom, ScStatisticObjDef oInfo)
		{
			Geometry = oGeom;
			ScInfo = oInfo;
		}

		/// <summary>
		/// <para type="Description">Geometrie (ScStatPolygon, ScStatPolyline, ScStatBlock, ScStatPoint oder ScStatGeometry)</para>
		/// </summary>
		public ScStatGeometry Geometry { get; set; }
		/// <summary>
		/// <para type="Description">Definition (Profil, Code, Katalogdaten)</para>
		/// </summary>
		public ScStatisticObjDef ScInfo { get; set; }

		private ScStatPolyline Pline
		{
			get { return Geometry as ScStatPolyline; }
		}
		private ScStatPolygon Polygon
		{
			get { return Geometry as ScStatPolygon; }
		}

		#region Werte
		public bool IsPolygon
		{
			get { return Polygon != null; }
		}
		public double Length
		{
			get { return Pline == null ? 0.0 : Pline.Length; }
		}
		public double Area
		{
			get { return IsPolygon ? Polygon.Area : 0.0; }
		}
		/// <summary>
		/// <para type="Description">Fläche abzüglich der Inseln</para>
		/// </summary>
		public double AreaReal
		{
			get { return IsPolygon ? Polygon.AreaReal : 0.0; }
		}
		public int NumberVertices
		{
			get { return Pline == null ? 0 : Pline.NumberOfVertices; }
		}
		public int NumberIslands
		{
			get { return IsPolygon ? Polygon.NumberOfIslands : 0; }
		}
		public int NumberIdentical
		{
			get { return IsPolygon ? Polygon.NumberOfIdentical : 0; }
		}
		#endregion

		#region Prüfregeln
		/// <summary>
		/// <para type="Description">Die Geometrie passt zur Topologie der Definition: Flächen sind Polylinien (oder Blöcke
		/// zur Darstellung), Linien offene oder geschlossene Polylinien, Punkte Punkte oder Blöcke. Ohne gültige Definition
		/// gibt es nichts zu vergleichen.</para>
		/// </summary>
		public bool ValidTopology
		{
			get
			{
				if (!ScInfo.IsValid) return true;
				switch (ScInfo.GeomDef)
				{
					case GeometryType.Polygon:
						return Pline != null || Geometry.Type == GeometryType.Block;
					case GeometryType.Line:
						return Geometry.Type == GeometryType.Line;
					case GeometryType.Point:
						return Geometry.Type == GeometryType.Point || Geometry.Type == GeometryType.Block;
					default:
						return false;
				}
			}
		}
		/// <summary>
		/// <para type="Description">Flächenobjekt mit nicht geschlossener Umgrenzung</para>
		/// </summary>
		public bool IsOpenPolygon
		{
			get { return ScInfo.GeomDef == GeometryType.Polygon && Pline != null && !Pline.Closed; }
		}
		/// <summary>
		/// <para type="Description">Flächenobjekt mit weniger als 3 Stützpunkten</para>
		/// </summary>
		public bool IsTwoVertexPolygon
		{
			get { return ScInfo.GeomDef == GeometryType.Polygon && Pline != null && Pline.NumberOfVertices < 3; }
		}
		/// <summary>
		/// <para type="Description">Flächenobjekt mit einem Flächeninhalt kleiner als 1 m²</para>
		/// </summary>
		public bool IsTooSmall
		{
			get { return IsPolygon && Area < 1.0; }
		}
		/// <summary>
		/// <para type="Description">Polylinie mit einer Gesamtlänge unter 1 m</para>
		/// </summary>
		public bool IsTooShort
		{
			get { return Pline != null && !IsPolygon && Length < 1.0; }
		}
		/// <summary>
		/// <para type="Description">Polygon mit geometrischen Fehlern (doppelte Punkte, Selbstüberschneidungen)</para>
		/// </summary>
		public bool HasPolygonErrors
		{
			get { return IsPolygon && Polygon.NumberOfErrors > 0; }
		}
		public bool ValidPolygon
		{
			get { return !HasPolygonErrors; }
		}
		/// <summary>
		/// <para type="Description">Inseln sind größer als die Fläche</para>
		/// </summary>
		public bool IsNegativeArea
		{
			get { return AreaReal < 0.0; }
		}
		/// <summary>
		/// <para type="Description">Identische Flächen, ohne dass diese Fläche als Überlagerung gekennzeichnet ist</para>
		/// </summary>
		public bool HasIdenticWitouthOverlay
		{
			get { return NumberIdentical > 0 && !IsSubtractFromOverlay; }
		}
		#endregion

		#region Inselberechnung (Überlagerungskennung wie ScObj)
		/// <summary>
		/// <para type="Description">Polygon mit gültiger Definition, das in die Inselberechnung eingeht</para>
		/// </summary>
		public bool ReadyForIslands
		{
			get { return IsPolygon && ScInfo.IsValid; }
		}
		/// <summary>
		/// <para type="Description">Insel (Standard), Insel und absolute Insel werden von umgebenden Flächen abgezogen</para>
		/// </summary>
		public bool IsSubtractFromIsland
		{
			get { return IsPolygon && (Polygon.OvlType == -1 || Polygon.OvlType == 0 || Polygon.OvlType == 2); }
		}
		/// <summary>
		/// <para type="Description">Überlagerung, absolute Insel und Ausschlussfläche</para>
		/// </summary>
		public bool IsSubtractFromOverlay
		{
			get { return IsPolygon && Polygon.OvlType >= 1; }
		}
		/// <summary>
		/// <para type="Description">Absolute Insel und Ausschlussfläche</para>
		/// </summary>
		public bool IsExclude
		{
			get { return IsPolygon && (Polygon.OvlType == 2 || Polygon.OvlType == 3); }
		}
		#endregion

		#region Texte der Detailliste
		/// <summary>
		/// <para type="Description">Bildschlüssel der Liste: Unknown (ungültige Definition), Error (unzulässige Topologie),
		/// sonst nach Geometrie</para>
		/// </summary>
		public string TextImageKey
		{
			get
			{
				if (!ScInfo.IsValid) return "Unknown";
				if (!ValidTopology) return "Error";
				switch (Geometry.Type)
				{
					case GeometryType.Polygon: return "Polygon";
					case GeometryType.Line: return "Polyline";
					case GeometryType.Point:
					case GeometryType.Block: return "Point";
					default: return "Geometry";
				}
			}
		}
		public string TextGeomTypeIs
		{
			get { return Geometry.Type == GeometryType.None ? "Objekt" : GeometryTypeReader.DisplayName(Geometry.Type); }
		}
		public string TextGeomTypeHasToBe
		{
			get { return ScInfo.IsValid ? GeometryTypeReader.DisplayName(ScInfo.GeomDef) : ""; }
		}
		public string TextLength
		{
			get { return Pline == null ? "" : Length.ToString("0.00"); }
		}
		public string TextArea
		{
			get { return IsPolygon ? Area.ToString("0.00") : ""; }
		}
		public string TextAreaReal
		{
			get { return IsPolygon ? AreaReal.ToString("0.00") : ""; }
		}
		public string TextNumberVertices
		{
			get { return Pline == null ? "" : NumberVertices.ToString(); }
		}
		public string TextValidPolygon
		{
			get { return IsPolygon ? Polygon.TextValidPolygon : ""; }
		}
		public string TextBlockName
		{
			get { return Geometry is ScStatBlock ? ((ScStatBlock)Geometry).DisplayName : ""; }
		}
		public string TextOvlType
		{
			get { return IsPolygon ? Polygon.TextIslandType : ""; }
		}
		public string TextNumberIslands
		{
			get { return IsPolygon ? NumberIslands.ToString() : ""; }
		}
		public string TextNumberIdentical
		{
			get { return IsPolygon ? NumberIdentical.ToString() : ""; }
		}
		/// <summary>
		/// <para type="Description">Handles der Inseln, durch Leerzeichen getrennt</para>
		/// </summary>
		public string TextIslands
		{
			get { return IsPolygon ? Polygon.ListOfIslands : ""; }
		}
		/// <summary>
		/// <para type="Description">Handles der identischen Flächen, durch Leerzeichen getrennt</para>
		/// </summary>
		public string TextIdentical
		{
			get { return IsPolygon ? Polygon.ListOfIdentical : ""; }
		}
		#endregion
	}
}
