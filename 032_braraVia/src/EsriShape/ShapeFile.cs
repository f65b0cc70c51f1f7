using System;
using System.Collections.Generic;
using System.Linq;

using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using Esri = NetTopologySuite.IO.Esri;

namespace braraVia.EsriShape
{
    /// <summary>
    /// Schreibt eine Shape-Datei (.shp, .shx und die Attributtabelle .dbf) über NetTopologySuite.IO.Esri.Shapefile:
    /// Open legt Namen und Typ fest, Fields.Add die Felder, WriteFieldDefs erzeugt die Dateien. Für jedes Shape werden
    /// die Stützpunkte (Vertices) und Feldwerte gesetzt, CreateShape schreibt den Datensatz und leert beide wieder.
    /// </summary>
    public class ShapeFile
    {
        /// <summary>Attributfelder</summary>
        public ShapeFields Fields { get; } = new ShapeFields();

        /// <summary>Stützpunkte des nächsten Shapes</summary>
        public Vertices Vertices { get; } = new Vertices();

        private String mvarFileName = null;
        private ShapeType mvarShapeType = ShapeType.shpPoint;
        private ShapefileWriter mvarWriter = null;
        private static readonly GeometryFactory factory = new GeometryFactory();

        /// <summary>Neue Shape-Datei beginnen</summary>
        /// <param name="FileName">Pfad der .shp-Datei; .shx und .dbf kommen daneben</param>
        /// <param name="Type">Geometrietyp</param>
        public void Open( String FileName, ShapeType Type )
        {
            Close();
            mvarFileName = FileName;
            mvarShapeType = Type;
            Fields.Clear();
            Vertices.Clear();
        }

        /// <summary>Feldbeschreibungen festschreiben und die Dateien anlegen</summary>
        public void WriteFieldDefs()
        {
            mvarWriter = Esri.Shapefile.OpenWrite( mvarFileName, new ShapefileWriterOptions( ( Esri.ShapeType ) mvarShapeType, Fields.Select( ToDbfField ).ToArray() ) );
        }

        /// <summary>Shape aus den Stützpunkten und den Feldwerten als Datensatz schreiben</summary>
        public void CreateShape()
        {
            List<Coordinate[]> parts = Vertices.Parts.Where( p => p.Count > 0 ).Select( p => p.Select( v => new Coordinate( v[0], v[1] ) ).ToArray() ).ToList();
            switch ( mvarShapeType )
            {
                case ShapeType.shpPoint:
                    mvarWriter.Geometry = factory.CreatePoint( parts[0][0] );
                    break;
                case ShapeType.shpPolyLine:
                    mvarWriter.Geometry = factory.CreateMultiLineString( parts.Select( factory.CreateLineString ).ToArray() );
                    break;
                case ShapeType.shpPolygon:
                    // Esri: ein Ring im Uhrzeigersinn beginnt ein Polygon, einer dagegen ist eine Insel des vorigen.
                    var polygons = new List<List<LinearRing>>();
                    foreach ( Coordinate[] ring in parts )
                    {
                        if ( polygons.Count == 0 || !Orientation.IsCCW( ring ) ) polygons.Add( new List<LinearRing>() );
                        polygons[polygons.Count - 1].Add( factory.CreateLinearRing( ring ) );
                    }
                    mvarWriter.Geometry = factory.CreateMultiPolygon( polygons.Select( p => factory.CreatePolygon( p[0], p.Skip( 1 ).ToArray() ) ).ToArray() );
                    break;
            }
            mvarWriter.Fields.SetValues( Fields.Select( f => f.Value ).ToList() );
            mvarWriter.Write();

            foreach ( ShapeField f in Fields ) f.Value = null;
            Vertices.Clear();
        }

        /// <summary>Dateien schließen</summary>
        public void Close()
        {
            if ( mvarWriter != null ) mvarWriter.Dispose();
            mvarWriter = null;
        }

        private static DbfField ToDbfField( ShapeField f )
        {
            switch ( f.Type )
            {
                case ShapeFieldType.shpInteger:
                case ShapeFieldType.shpLong:
                    return new DbfNumericInt32Field( f.Name, f.Size );
                case ShapeFieldType.shpDouble:
                case ShapeFieldType.shpSingle:
                    return new DbfNumericDoubleField( f.Name, f.Size, f.Decimal );
                default:
                    return new DbfCharacterField( f.Name, f.Size );
            }
        }
    }
}
