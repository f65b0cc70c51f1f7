/*
 * Provides the shared part of writing drawing objects into an ESRI shape file through ShapeFile.
 * The constructor fixes the target path. Open creates and opens the ShapeFile and declares its
 * attribute fields through the virtual AddFields. Each AddObject call sets attribute values and
 * then calls CreateShape. Subclasses add their vertices and extra values before they call the base
 * AddObject. Close ends the file. Dispose closes it as well and drops the ShapeFile, after which
 * the Add...Field helpers and AddVertices do nothing.
 */
using System;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.EsriShape;
using braraVia.Properties;

namespace braraVia.SelraTix.DalroNia
{
    abstract class CommonExporter : IDisposable
    {
        public Document Document { get; private set; }
        public String Filename { get; private set; }
        public ShapeType Type { get; private set; }

        public Boolean IsOpen { get; private set; }
        public Boolean IsDisposed { get; private set; }

        private ShapeFile shpfile = null;

        /// <summary>
        /// Example: for drawing C:\plans\site.dwg and shpPolygon the file becomes
        /// C:\plans\site_flaechen.shp. A drawing name without a directory falls back to the
        /// DWGPREFIX system variable, and any other shape type gets the suffix "shape".
        /// </summary>
        public CommonExporter( Document doc, ShapeType type, String filename = null )
        {
            Document = doc;
            Type = type;

            String dir = System.IO.Path.GetDirectoryName( doc.Name );
            if ( String.IsNullOrEmpty( dir ) ) dir = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable( "DWGPREFIX" ).ToString();
            // Wenn noch kein Dateiname angegeben ist, erzeugen wir einen eigenen, sonst übernehmen wir diesen ...
            if ( String.IsNullOrEmpty( filename ) )
            {
                String sType = "shape";
                switch ( type )
                {
                    case ShapeType.shpPoint:
                        sType = "punkte";
                        break;
                    case ShapeType.shpPolyLine:
                        sType = "linien";
                        break;
                    case ShapeType.shpPolygon:
                        sType = "flaechen";
                        break;
                }
                Filename = System.IO.Path.Combine( dir, System.IO.Path.GetFileNameWithoutExtension( doc.Name ) + "_" + sType + ".shp" );
            }
            else Filename = filename;
        }

        /// <summary>
        /// Freigabe vor dem Löschen
        /// </summary>
        ~CommonExporter()
        {
            Dispose();
        }

        /// <summary>
        /// Later calls do nothing once IsOpen is false.
        /// </summary>
        public void Close()
        {
            if ( IsOpen )
            {
                if ( shpfile != null ) shpfile.Close();
                IsOpen = false;
            }
        }

        /// <summary>
        /// Runs once; later calls, including the one from the finalizer after an explicit Dispose,
        /// do nothing.
        /// </summary>
        public void Dispose()
        {
            if ( !IsDisposed )
            {
                Close();
                shpfile = null;
                IsDisposed = true;
            }
        }

        public void Open()
        {
            // The ShapeFile is created on first use and reused afterwards. AddFields runs on every
            // change from closed to open, before IsOpen turns true.
            if ( shpfile == null ) shpfile = new ShapeFile();
            if ( !IsOpen )
            {
                shpfile.Open( Filename, Type );
                AddFields();
                IsOpen = true;
            }
        }

        /// <summary>
        /// Declares the twelve columns that AddObject(QuantityReportGeometry) fills. It does not
        /// call WriteFields; the overriding subclasses do that after adding their own columns.
        /// </summary>
        protected virtual void AddFields()
        {
            if ( !IsDisposed )
            {
                // ID des Objektes 
                AddTextField( "OBJID", 20 );
                // Nummer des Objektes in der AutoCAD-Zeichnung
                AddTextField( "SC_NUMMER", 250 );
                // Schlüssel des Objektes
                AddTextField( "SCHLUESSEL", 10 );
                // ID der Profil-Layerliste
                AddTextField( "PROF_ID", 20 );
                // Name der Profil-Layerliste
                AddTextField( "PROF_NAME", 250 );
                // Kombinierter Code
                AddTextField( "CODE_SC7", 30 );
                // Typus
                AddTextField( "TYPUS", 250 );
                // Legende 1
                AddTextField( "LEG1", 250 );
                // Legende 2
                AddTextField( "LEG2", 250 );
                // Wert 1
                AddNumericField( "WERT1", 10, 2 );
                // Wert 2
                AddNumericField( "WERT2", 10, 2 );
                // Wert 3
                AddNumericField( "WERT3", 10, 2 );
            }
        }

        /// <summary>
        /// Feldnamen überprüfen
        /// </summary>
        /// <param name="name">Nomen</param>
        /// <returns>Nomen</returns>
        private String CheckField( String name )
        {
            // Names are cut to MaxNameLength characters, e.g. INSEL_LISTE becomes INSEL_LIST.
            // SetValue applies the same cut, so values still reach a field declared under the
            // longer name, and two names sharing their first ten characters map to one field name.
            if ( name.Length > ShapeField.MaxNameLength ) name = name.Substring( 0, ShapeField.MaxNameLength );
            return name;
        }

        ///<summary>Schreibt alle Feldbeschreibungsdaten in den Puffer</summary>
        protected void WriteFields()
        {
            if ( !IsDisposed )
            {
                // Called by the subclasses once all fields are declared.
                shpfile.WriteFieldDefs();
            }
        }

        protected void AddTextField( String name, Int16 size )
        {
            if ( !IsDisposed )
            {
                shpfile.Fields.Add( CheckField( name ), ShapeFieldType.shpText, size );
            }
        }

        protected void AddIntegerField( String name, Int16 size, Int16 dec )
        {
            if ( !IsDisposed )
            {
                shpfile.Fields.Add( CheckField( name ), ShapeFieldType.shpInteger, size );
            }
        }

        protected void AddNumericField( String name, Int16 size, Int16 dec )
        {
            if ( !IsDisposed )
            {
                shpfile.Fields.Add( CheckField( name ), ShapeFieldType.shpDouble, size, dec );
            }
        }

        protected void SetValue( String field, String value )
        {
            // A missing field name throws, while an empty or null value returns without touching
            // the field.
            if ( String.IsNullOrEmpty( field ) ) throw new ArgumentNullException( "field", "Feldname muss angegeben werden" );
            field = CheckField( field );
            // Nullwert nicht schreiben
            if ( String.IsNullOrEmpty( value ) ) return;
            try
            {
                // Any failure in the lookup or assignment is rethrown with the value and field
                // name, keeping the original exception as the inner one.
                shpfile.Fields[field].Value = value;
            }
            catch ( Exception e ) { throw new Exception( "Kann nicht den Wert \"" + value + "\" in das Feld \"" + field + "\" schreiben!", e ); }
        }

        protected void SetValue( String field, Int32 value )
        {
            if ( String.IsNullOrEmpty( field ) ) throw new ArgumentNullException( "field", "Feldname muss angegeben werden" );
            field = CheckField( field );
            try
            {
                shpfile.Fields[field].Value = value;
            }
            catch ( Exception e ) { throw new Exception( "Kann nicht den Wert \"" + value.ToString() + "\" in das Feld \"" + field + "\" schreiben!", e ); }
        }

        protected void SetValue( String field, Double value )
        {
            if ( String.IsNullOrEmpty( field ) ) throw new ArgumentNullException( "field", "Feldname muss angegeben werden" );
            field = CheckField( field );
            try
            {
                shpfile.Fields[field].Value = value;
            }
            catch ( Exception e ) { throw new Exception( "Kann nicht den Wert \"" + value.ToString() + "\" in das Feld \"" + field + "\" schreiben!", e ); }
        }

        /// <summary>
        /// ScObj must be an ScObjData, because most columns are read through that cast. WERT1 to
        /// WERT3 are rounded to two places to match their declared decimals.
        /// </summary>
        public virtual void AddObject( QuantityReportGeometry oObj )
        {
            SetValue( "OBJID", oObj.ScObj.Handle );
            SetValue( "SC_NUMMER", oObj.ScObj.Number );
            SetValue( "SCHLUESSEL", ( ( ScObjData ) oObj.ScObj ).ScData.Code );
            SetValue( "PROF_ID", ( ( ScObjData ) oObj.ScObj ).ScData.Prof );
            SetValue( "PROF_NAME", ( ( ScObjData ) oObj.ScObj ).ScData.ProfName );
            SetValue( "CODE_SC7", ( ( ScObjData ) oObj.ScObj ).ScData.Comb );
            SetValue( "TYPUS", ( ( ScObjData ) oObj.ScObj ).Name );
            SetValue( "LEG1", ( ( ScObjData ) oObj.ScObj ).Legend1 );
            SetValue( "LEG2", ( ( ScObjData ) oObj.ScObj ).Legend2 );
            SetValue( "WERT1", Math.Round( ( ( ScObjData ) oObj.ScObj ).Value1, 2 ) );
            SetValue( "WERT2", Math.Round( ( ( ScObjData ) oObj.ScObj ).Value2, 2 ) );
            SetValue( "WERT3", Math.Round( ( ( ScObjData ) oObj.ScObj ).Value3, 2 ) );

            // Called after all values are set; the subclasses add their vertices before they call
            // this method.
            shpfile.CreateShape();
        }

        /// <summary>
        /// Only values whose runtime type is exactly Int32, Double or String are written, and
        /// others such as Int16 are skipped. This is why LispScNutzwertExport converts integer
        /// values to Int32, and empty strings are dropped by SetValue.
        /// </summary>
        public virtual void AddObject( DataRecord data )
        {
            foreach ( var field in data )
            {
                if ( field.Value.GetType() == typeof( Int32 ) ) SetValue( field.Key, ( Int32 ) field.Value );
                else if ( field.Value.GetType() == typeof( Double ) ) SetValue( field.Key, ( Double ) field.Value );
                else if ( field.Value.GetType() == typeof( String ) ) SetValue( field.Key, field.Value.ToString() );
            }

            shpfile.CreateShape();
        }

        protected void AddPart()
        {
            // Starts a new part, used for each island ring; it is skipped while the file is not
            // open.
            if ( IsOpen ) shpfile.Vertices.NewPart();
        }

        /// <summary>Fügt einen Stützpunkt zur Punktliste</summary>
        /// <param name="ptPoint">Punktkoordinaten</param>
        protected void AddVertex( Point3d ptPoint )
        {
            // Only X and Y are written and Z is dropped. Unlike AddVertices, it neither opens the
            // file nor checks for disposal.
            shpfile.Vertices.Add( ptPoint.X, ptPoint.Y );
        }

        /// <summary>Fügt eine Sammlung von Stützpunkten zur Punktliste</summary>
        /// <param name="lstPoints">Punktkoordinaten</param>
        protected void AddVertices( Point3dCollection lstPoints )
        {
            if ( !IsDisposed )
            {
                // Opens the file on demand, so vertices can be added before an explicit Open.
                if ( !IsOpen ) Open();

                foreach ( Point3d pT in lstPoints )
                    shpfile.Vertices.Add( pT.X, pT.Y );
            }
        }

    }
}
