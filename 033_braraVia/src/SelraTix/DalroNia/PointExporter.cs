/*
 * Writes point shapes. Each record's single vertex is the object's Center, added before the base
 * AddObject fills the shared fields and writes the record; the field definitions are written right
 * after the base set is declared.
 */
using braraVia.EsriShape;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;
using Bricscad.ApplicationServices;
using Teigha.Geometry;

namespace braraVia.SelraTix.DalroNia
{
	internal class PointExporter : CommonExporter
	{
		#region Constructors (1) 

		public PointExporter(Document doc) : base(doc, ShapeType.shpPoint)
		{
		}
		#endregion Constructors 

		#region Methods (2) 

		// Protected Methods (1) 

		protected override void AddFields()
		{
			base.AddFields();
			WriteFields();
		}

		// Public Methods (1) 

		public override void AddObject(QuantityReportGeometry oObj)
		{
			AddVertex(oObj.Center);
			base.AddObject(oObj);
		}

		#endregion Methods 
	}
}
