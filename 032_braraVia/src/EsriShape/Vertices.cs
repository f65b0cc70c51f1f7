using System;
using System.Collections.Generic;

namespace braraVia.EsriShape
{
    /// <summary>
    /// Stützpunkte des Shapes, das gerade aufgebaut wird: eine Liste von Teilen (Ringe oder Linienzüge) aus X/Y-Paaren.
    /// </summary>
    public class Vertices
    {
        internal readonly List<List<Double[]>> Parts = new List<List<Double[]>> { new List<Double[]>() };

        /// <summary>Stützpunkt an den aktuellen Teil anhängen</summary>
        public void Add( Double X, Double Y )
        {
            Parts[Parts.Count - 1].Add( new[] { X, Y } );
        }

        /// <summary>Neuen Teil beginnen; die folgenden Punkte gehören zu ihm</summary>
        public void NewPart()
        {
            if ( Parts[Parts.Count - 1].Count > 0 ) Parts.Add( new List<Double[]>() );
        }

        /// <summary>Alle Punkte verwerfen (nach dem Schreiben eines Shapes)</summary>
        internal void Clear()
        {
            Parts.Clear();
            Parts.Add( new List<Double[]>() );
        }
    }
}
