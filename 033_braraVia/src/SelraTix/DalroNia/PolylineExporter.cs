/*
 * Writes polyline shapes with the base fields plus a LAENGE length column. For each object the
 * vertices come from its segments first, then LAENGE rounded to two places, then the base fields
 * and the record write.
 */
using System;
using braraVia.EsriShape;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.SelraTix.DalroNia
{
	internal class PolylineExporter : CommonExporter
	{
		#region Constructors (1) 

		public PolylineExporter(Document doc) : base(doc, ShapeType.shpPolyLine)
		{ }
		#endregion Constructors 

		#region Methods (4) 

		// Protected Methods (1) 

		protected override void AddFields()
		{
			base.AddFields();
			AddNumericField("LAENGE", 10, 2);
			WriteFields();
		}

		// Private Methods (2) 

		private void CreatePolyline(QuantityReportGeometry oObj)
		{
			// Unlike the polygon export, this point list is neither closed nor reversed.
			Point3dCollection pts = oObj.Geometry.Segments.GetVertices(5);
			AddVertices(pts);
		}

		// Public Methods (1) 

		public override void AddObject(QuantityReportGeometry oObj)
		{
			CreatePolyline(oObj);
			SetValue("LAENGE", Math.Round(oObj.Length, 2));
			base.AddObject(oObj);
		} // public void AddObject(...)

		#endregion Methods 
	}
}
