/*
 * Writes zone polygons with caller-defined columns instead of the common ones, into
 * <drawing>_nutzwerte.shp in the current drawing's directory. The dictionary given to the
 * constructor maps column names to type codes. AddObjects turns each zone object and its data
 * record into one shape.
 */
using System;
using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.EsriShape;

namespace braraVia.SelraTix.DalroNia
{
    class UrbanMeasureExporter : PolygonExporter
    {
        private Dictionary<String, Int32> Fields { get; set; }

        public UrbanMeasureExporter( Dictionary<String, Int32> fields )
            : base( Docs.CurrentDoc, System.IO.Path.Combine( Docs.CurrentDocDir, System.IO.Path.GetFileNameWithoutExtension( Docs.CurrentDoc.Name ) + "_nutzwerte.shp" ) )
        {
            Fields = fields;
        }

        /// <summary>
        /// Replaces the base columns entirely: code 1 makes text of width 255, code 2 an integer,
        /// and code 3 a number with 8 decimals. Any other code adds no column.
        /// </summary>
        protected override void AddFields()
        {
            foreach ( var f in Fields )
            {
                switch ( f.Value )
                {
                    // Text
                    case 1:
                        AddTextField( f.Key, 255 );
                        break;
                    // Integer
                    case 2:
                        AddIntegerField( f.Key, 10, 0);
                        break;
                    // Fließkommazahl
                    case 3:
                        AddNumericField( f.Key, 20, 8 );
                        break;
                }
            }

            WriteFields();
        }

        public void AddObjects( Dictionary<ObjectId, DataRecord> objects )
        {
            // One transaction covers all zones, because CreatePolygon reads each curve and its
            // islands through it.
            TransactionHelper.RunIn( Document.Database, trans =>
            {
                foreach ( var element in objects )
                {
                    // Polygon aus dem Zeichnungsobjekt erzeugen
                    CreatePolygon( trans, element.Key );
                    // Polygon-Record
                    AddObject( element.Value );
                }
            } );
        }
    }
}
