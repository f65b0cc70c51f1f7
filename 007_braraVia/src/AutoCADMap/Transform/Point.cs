using Autodesk.AutoCAD.Geometry;

using System.Globalization;
using System.Text.RegularExpressions;

using point = Autodesk.AutoCAD.Geometry.Point2d;

namespace braraVia.AutoCADMap.Transform
{
    /// <summary>
    /// Einfacher Punkt für Transformation
    /// jeder Punkt hat einen Schlüssel um zugeordnet zu werden
    /// der Schlüssel ist eindeutig
    /// enthält globale Methoden für Punktdateien
    /// </summary>
    public struct Point
    {
        /// <summary>
        /// Regulärer Ausdruck für eine Zeile der Punktdatei (Punktnummer, x, y)
        /// </summary>
        public const string Pattern = @"^[\s]*(?<p>[0-9a-zA-Z_-]+)[\s]+(?<x>\d+(\.\d+)?)[\s]+(?<y>\d+(\.\d+)?)";
        
        /// <summary>
        /// Zahlenformat der Koordinaten
        /// </summary>
        static string format = "F4";

        static CultureInfo _culture;

        /// <summary>
        /// The invariant culture keeps the dot as the decimal mark, which the pattern and the
        /// command line both expect.
        /// </summary>
        CultureInfo Culture
        {
            get
            {
                if (_culture == null) _culture = CultureInfo.InvariantCulture;
                return _culture;
            }
        }

        /// <summary>
        /// Eindeutiger Schlüssel für die Zuordnung zwischen den Punktlisten
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// die 2D-Punkt Instanz
        /// </summary>
        public point Position { get; private set; }

        /// <summary>
        /// gibt die Koordinaten als formatierter string zurück
        /// Format: x,y
        /// </summary>
        public string AcadInput
        {
            // The trailing space ends each point when it is sent as a command-line string.
            get { return Position.X.ToString(format, Culture) + "," + Position.Y.ToString(format, Culture) + " "; }
        }

        /// <summary>
        /// returns the pointdef as text line: id x y
        /// </summary>
        public string TextLine
        {
            get
            {
                return Id + " " + Position.X.ToString(format, Culture) + " " + Position.Y.ToString(format, Culture);
            }
        }

        /// <summary>
        /// Erzeuge einen neuen Punkt mit einem gewünschten Schlüssel
        /// </summary>
        /// <param name="id">Der gewünschte Schlüssel</param>
        /// <param name="pos">Die Position des Punkts</param>
        public Point(string id, point pos)
            : this()
        {
            this.Id = id;
            this.Position = pos;
        }

        /// <summary>
        /// Erzeuge einen neuen Punkt mit einem gewünschten Schlüssel
        /// </summary>
        /// <param name="id">Der gewünschte Schlüssel</param>
        /// <param name="x">Die x-Position des Punkts</param>
        /// <param name="y">Die y-Position des Punkts</param>
        public Point(string id, double x, double y)
            : this(id, new point(x, y))
        { }

        public Point(Match match)
            : this()
        {
            Id = match.Groups["p"].Value;
            // Parsing uses the invariant culture so a system set to comma decimals still reads the
            // dot values.
            double x = double.Parse(match.Groups["x"].Value, NumberStyles.Number, Culture);
            double y = double.Parse(match.Groups["y"].Value, NumberStyles.Number, Culture);
            Position = new point(x, y);
        }

        /// <summary>
        /// liefert die entfernung zu einem anderen Punkt
        /// </summary>
        /// <param name="other">der andere punkt</param>
        public double DistanceTo(Point other)
        {
            return this.Position.GetDistanceTo(other.Position);
        }

        /// <summary>
        /// returns a new point by offset x,y
        /// </summary>
        /// <param name="dx">offset in x-direction</param>
        /// <param name="dy">offset in y-direction</param>
        public Point Offset(double dx, double dy)
        {
            return new Point(Id, new point(Position.X + dx, Position.Y + dy));
        }

        /// <summary>
        /// returns new point with id 0
        /// </summary>
        /// <param name="x">x-value</param>
        /// <param name="y">y-value</param>
        public static Point Create(double x, double y)
        {
            // Every point made here has id "0", so several of them cannot share one list through
            // the checked Add overloads.
            return new Point("0", x, y);
        }

        /// <summary>
        /// returns pointdef als text
        /// </summary>
        public override string ToString()
        {
            return TextLine;
        }

        /// <summary>
        /// compares two points, without id
        /// </summary>
        /// <param name="other">der andere punkt</param>
        /// <param name="accuracy">maximale Entfernung</param>
        public bool Equals(Point other, double accuracy)
        {
            double dist = Position.GetDistanceTo(other.Position);
            return dist < accuracy;
        }
    }
}
