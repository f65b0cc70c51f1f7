/*
 * Writes area objects as polygon shapes, with islands as further rings, and adds area and island
 * columns to the common ones. Each ring is closed by repeating its first point and reoriented so
 * that outer rings run clockwise and islands counterclockwise, as shapefiles require. Rings come
 * either from the analysed geometry or, for objects given by id, from the drawing curve and the
 * islands IslandData finds for it.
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
    class PolygonExporter : CommonExporter
    {
        public PolygonExporter( Document doc )
            : base( doc, ShapeType.shpPolygon )
        {
        }

        /// <summary>
        /// Takes a fixed file name instead of the one derived from the drawing, as
        /// UrbanMeasureExporter does.
        /// </summary>
        public PolygonExporter( Document doc, String filename )
            : base( doc, ShapeType.shpPolygon, filename )
        {
        }

        protected override void AddFields()
        {
            base.AddFields();
            // SHP-Feld mit Auswerteflächengröße im Grundriss
            AddNumericField( "FLAECHEM", 10, 2 );
            // SHP-Feld mit Auswerteflächengröße umgerechnet in Hektar
            AddNumericField( "FLAECHEQ", 10, 4 );
            // Überlagerung
            AddTextField( "UEBERLAGER", 1 );
            // Inseln
            AddTextField( "INSEL_LISTE", 250 );
            // Called only after the extra columns are declared, so that they are part of the
            // written field definitions.
            WriteFields();

        }

        public override void AddObject( QuantityReportGeometry oObj )
        {
            // The rings are written before the values, and base.AddObject at the end creates the
            // shape.
            CreatePolygon( oObj );
            // SHP-Feld mit Auswerteflächengröße im Grundriss 
            SetValue( "FLAECHEM", Math.Round( oObj.AreaByIslands, 2 ) );
            // SHP-Feld mit Auswerteflächengröße umgerechnet in Hektar
            SetValue( "FLAECHEQ", Math.Round( oObj.AreaByIslands / 10000, 4 ) );
            // Überlagerung
            SetValue( "UEBERLAGER", oObj.ScObj.OvlType.ToString() );
            // Inseln
            String sVar = oObj.IslandsHandlesAsString;
            // Cut to 250 characters to fit the width declared for INSEL_LISTE. For the area fields
            // above, an area of 25000 gives FLAECHEM 25000.00 and FLAECHEQ 2.5.
            if ( sVar.Length > 250 ) sVar = sVar.Substring( 0, 250 );
            SetValue( "INSEL_LISTE", sVar );

            base.AddObject( oObj );
        }

        protected void CreatePolygon( QuantityReportGeometry oObj )
        {
            WritePolygon( oObj.Geometry.Segments, false );
            if ( oObj.HasIslands )
            {
                foreach ( QuantityReportGeometry oIsland in oObj.Islands )
                {
                    // Each island after the outer ring starts a new part.
                    AddPart();
                    WritePolygon( oIsland.Geometry.Segments, true );
                }
            }

        }

        /// <summary>
        /// Polygon samt Inseln aus einem Zeichnungsobjekt erzeugen.
        /// </summary>
        protected void CreatePolygon( Transaction trans, ObjectId nObj )
        {
            PlineSegmentCollection lSegs = null;
            #region Äußeres Polygon
            // Objekt holen ...
            using ( Curve oCurve = ( Curve ) trans.GetObject( nObj, OpenMode.ForRead ) )
            {
                // Das äußere Polygon holen.
                lSegs = new PlineSegmentCollection( oCurve );
                WritePolygon( lSegs, false );

                // Islandcheck starten!
                IslandData oIslands = new IslandData( oCurve );

                if ( oIslands.Islands.Count > 0 )
                {
                    foreach ( ObjectId oIsland in oIslands.Islands )
                    {
                        using ( Curve oIslCurve = ( Curve ) trans.GetObject( oIsland, OpenMode.ForRead ) )
                        {
                            // The segments are read while the island curve is open; the curve is
                            // disposed before they are written.
                            lSegs = new PlineSegmentCollection( oIslCurve );
                        }
                        AddPart();
                        WritePolygon( lSegs, true );
                    }
                }
            }
            #endregion Äußeres Polygon
        }

        /// <summary>
        /// Fügt jeden Punkt des Polygons hinzu.
        /// </summary>
        private void WritePolygon( PlineSegmentCollection segments, Boolean asIsland )
        {
            Point3dCollection lstPts = segments.GetVertices( 5.0 );
            // Polygon mit dem Startpunkt schließen
            lstPts.Add( lstPts[0] );

            //Hinweis für ESRI: Polygonwise nach Uhrzeigersinn, Inseln dazu im Gegenuhrzeigersinn
            if ( ( segments.Clockwise && asIsland ) || ( !segments.Clockwise && !asIsland ) )
            {
                // Punkte in umgekehrter Reihenfolge bereitstellen
                Point3dCollection lstPtsX = new Point3dCollection();
                // Example: an outer ring a,b,c,a that runs counterclockwise is stored as a,c,b,a;
                // an island is reversed when it runs clockwise.
                for ( Int32 i = lstPts.Count - 1; i >= 0; i-- )
                    lstPtsX.Add( lstPts[i] );
                lstPts = lstPtsX;
            }

            AddVertices( lstPts );
        }
    }
}
