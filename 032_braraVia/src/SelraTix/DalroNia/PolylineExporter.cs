/*
 * Writes line objects as polyline shapes and adds a LAENGE column that holds the length rounded to
 * two places.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.EsriShape;

namespace braraVia.SelraTix.DalroNia
{
    class PolylineExporter : CommonExporter
    {
        public PolylineExporter( Document doc )
            : base( doc, ShapeType.shpPolyLine )
        {
        }

        protected override void AddFields()
        {
            base.AddFields();
            AddNumericField( "LAENGE", 10, 2 );
            WriteFields();
        }

        public override void AddObject( QuantityReportGeometry oObj )
        {
            CreatePolyline( oObj );
            SetValue( "LAENGE", Math.Round( oObj.Length, 2 ) );

            base.AddObject( oObj );
        }

        private void CreatePolyline( QuantityReportGeometry oObj )
        {
            // Unlike polygons, the points are neither closed nor reoriented, and all of them go
            // into one part.
            Point3dCollection lstPts = oObj.Geometry.Segments.GetVertices( 5.0 );
            AddVertices( lstPts );
        }
    }
}
