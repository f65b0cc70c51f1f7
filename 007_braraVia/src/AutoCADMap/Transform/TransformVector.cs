using System.Collections.Generic;
using System.Linq;

namespace braraVia.AutoCADMap.Transform
{
    public struct TransformVector
    {
        public Point Source { get; private set; }
        public Point Target { get; private set; }

        public double Length
        {
            get
            {
                return Source.DistanceTo(Target);
            }
        }

        public TransformVector(Point source, Point target) : this()
        {
            Source = source;
            Target = target;
        }
    }

    public class TransformVectors : List<TransformVector>
    {
        public void Add(Point source, Point target)
        {
            // Only the first vector per source id is kept, and a later pair with the same id is
            // dropped silently. Each call scans the whole list, so adding n vectors costs about
            // n²/2 comparisons.
            if(!HasPoint(source.Id)) Add(new TransformVector(source, target));
        }

        /// <summary>
        /// Prüft, ob es für den gewählten Punktbezeichner bereits einen Transformationsvektor gibt
        /// </summary>
        /// <param name="id">der Bezeichner des Quellpunktes</param>
        /// <returns>true, falls ein Vektor mit diesem Quellpunkt vorhanden ist</returns>
        public bool HasPoint(string id)
        {
            return this.Any(v => v.Source.Id == id);
        }

        /// <summary>
        /// Gibt die Quellpunkte von allen gültigen Transformationsvektoren zurück
        /// </summary>
        public IEnumerable<Point> SourcePoints
        {
            get
            {
                // Lazy query over the list. Item i pairs with item i of TargetPoints as long as
                // the list is unchanged between the two enumerations.
                return this.Select(v => v.Source);
            }
        }

        /// <summary>
        /// Gibt die Zielpunkte von allen gültigen Transformationsvektoren zurück
        /// </summary>
        public IEnumerable<Point> TargetPoints
        {
            get
            {
                return this.Select(v => v.Target);
            }
        }
    }
}
