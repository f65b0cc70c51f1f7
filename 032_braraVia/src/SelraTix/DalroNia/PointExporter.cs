/*
 * Writes each object as a point at its Center, with the common attribute columns and no extra
 * ones.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.EsriShape;

namespace braraVia.SelraTix.DalroNia
{
    class PointExporter : CommonExporter
    {
        public PointExporter( Document doc )
            : base( doc, ShapeType.shpPoint )
        {
        }

        protected override void AddFields()
        {
            base.AddFields();
            WriteFields();
        }

        public override void AddObject( QuantityReportGeometry oObj )
        {
            // The vertex is added before the base call, which creates the shape.
            AddVertex( oObj.Center );
            base.AddObject( oObj );
        }
    }
}
