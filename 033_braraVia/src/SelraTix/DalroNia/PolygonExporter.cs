using System;
using braraVia.EsriShape;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.AutoCAD;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.SelraTix.DalroNia
{
	internal class PolygonExporter : CommonExporter
	{
		#region Constructors (2) 

		public PolygonExporter(Document doc) : base(doc, ShapeType.shpPolygon)
		{ }

		public PolygonExporter(Document doc, string filename) : base(doc, ShapeType.shpPolygon, filename)
		{ }
		#endregion Constructors 

		#region Methods (4)

		// Protected Methods (3) 

		protected override void AddFields()
		{
			base.AddFields();
			// FLAECHEQ is FLAECHEM / 10000, e.g. 12345.678 gives 12345.68 and 1.2346.
			AddNumericField("FLAECHEM", 10, 2);
			AddNumericField("FLAECHEQ", 10, 4);
			AddTextField("UEBERLAGER", 1);
			AddTextField("INSEL_LISTE", 250);
			WriteFields();
		}

		protected void CreatePolygon(QuantityReportGeometry oObj)
		{
			// Outer ring first, then each island as an extra part of the same shape.
			WritePolygon(oObj.Geometry.Segments, false);

			if (oObj.HasIslands)
			{
				foreach (QuantityReportGeometry isl in oObj.Islands)
				{
					AddPart();
					WritePolygon(isl.Geometry.Segments, true);
				}
			}
		}

		protected void CreatePolygon(Transaction trans, ObjectId nObj)
		{
			PlineSegmentCollection segmentliste = null;
			// Zuerst habe ich das Objekt analysiert. Mit der entsprechenden Klasse habe ich dann die
			// Geometrie erstellt. Aber die Polygone sind anders, deswegen muss ich die Vertices wirklich von Hand
			// erzeugen, weil sonst die Geometriedaten verlorengehen.
			using (Curve oCrv = (Curve)trans.GetObject(nObj, OpenMode.ForRead))
			{
				// Zuerst den Hauptring, der kann nicht einzeln existieren. Irgendwo muss eine Grenze sein.
				segmentliste = new PlineSegmentCollection(oCrv);
				WritePolygon(segmentliste, false);

				// Jetzt die Inseln einzeln. Dafür verwende ich die Logik aus IslandData. Dafür spare ich
				// mir die Logik, deswegen habe ich eine eigene Funktion WritePolygon gemacht.
				IslandData islands = new IslandData(oCrv);
				if (islands.Islands.Count > 0)
				{
					foreach (ObjectId nInsel in islands.Islands)
					{
						// The island curve is disposed here. Only its segment list is used
						// afterwards.
						using (Curve oInsel = (Curve)trans.GetObject(nInsel, OpenMode.ForRead))
						{
							segmentliste = new PlineSegmentCollection(oInsel);
						}
						AddPart();
						WritePolygon(segmentliste, true);
					}
				}
			}
		}

		private void WritePolygon(PlineSegmentCollection segments, bool asIsland)
		{
			Point3dCollection pts = segments.GetVertices(5);
			// Closes the ring by repeating the first point, e.g. A,B,C becomes A,B,C,A.
			pts.Add(pts[0]);

			// Auch das noch: jede Fläche muss gegen den Uhrzeigersinn ausgespuckt, aber die Inseln genau andersrum,
			// deswegen prüfen wir die Umlaufsrichtung und kehren sie um, falls sie nicht stimmt.
			if ((segments.Clockwise == true && asIsland) || (segments.Clockwise == false && asIsland == false))
			{
				Point3dCollection pts2 = new Point3dCollection();
				for (int i = pts.Count - 1; i >= 0; i--)
					pts2.Add(pts[i]);
				pts = pts2;
			}
			AddVertices(pts);
		}

		#endregion Methods 

		#region Export (2) 

		// Public Methods (2) 

		public override void AddObject(QuantityReportGeometry oObj)
		{
			CreatePolygon(oObj);
			SetValue("FLAECHEM", Math.Round(oObj.AreaByIslands, 2));
			SetValue("FLAECHEQ", Math.Round(oObj.AreaByIslands / 10000.0, 4));
			SetValue("UEBERLAGER", oObj.ScObj.OvlType.ToString());
			string liste = oObj.IslandsHandlesAsString;
			// Cut to 250 characters to fit the width of INSEL_LISTE.
			if (liste.Length > 250)
				liste = liste.Substring(0, 250);
			SetValue("INSEL_LISTE", liste);
			// Called last, because it creates the shape from the fields set above.
			base.AddObject(oObj);
		}

		#endregion Export 
	}
}
