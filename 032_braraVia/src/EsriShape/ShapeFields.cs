using System;
using System.Collections.ObjectModel;

namespace braraVia.EsriShape
{
    /// <summary>
    /// Die Attributfelder einer Shape-Datei, über ihren Namen ohne Rücksicht auf Groß- und Kleinschreibung erreichbar
    /// (ShapeField speichert ihn groß). Ein unbekannter Name wirft KeyNotFoundException.
    /// </summary>
    public class ShapeFields : KeyedCollection<String, ShapeField>
    {
        public ShapeFields() : base( StringComparer.OrdinalIgnoreCase ) { }

        protected override String GetKeyForItem( ShapeField item ) => item.Name;

        /// <summary>Feld anlegen; ein schon vorhandener Name ändert dieses Feld</summary>
        public ShapeField Add( String Name, ShapeFieldType Type, Int16 Size )
        {
            return Add( Name, Type, Size, -1 );
        }

        /// <summary>Feld anlegen; ein schon vorhandener Name ändert dieses Feld (-1: Nachkommastellen des Typs)</summary>
        public ShapeField Add( String Name, ShapeFieldType Type, Int16 Size, Int16 Decimal )
        {
            ShapeField f = Contains( Name ) ? this[Name] : new ShapeField();
            f.Modify( Name, Type, Size, Decimal );
            if ( !Contains( Name ) ) Add( f );
            return f;
        }
    }
}
