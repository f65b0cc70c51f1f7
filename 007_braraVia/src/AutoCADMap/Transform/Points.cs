using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Linq;
using acad = Autodesk.AutoCAD.DatabaseServices;

using point = Autodesk.AutoCAD.Geometry.Point2d;

namespace braraVia.AutoCADMap.Transform
{
    /// <summary>
    /// Liste mit 2D-Punkten
    /// hierarauf können Operationen ausgeführt werden
    /// IDs der Punkte müssen eindeutig sein
    /// </summary>
    public class Points : List<Point>
    {
        /// <summary>
        /// generiere die nächste ID (basierend auf der Anzahl der vorhandenen IDs
        /// </summary>
        private string NextId
        {
            // The next id starts at the count plus one and is increased until no point in the
            // list has that id yet.
            get
            {
                int n = this.Count + 1;
                while (this.Contains(n.ToString())) n++;
                return n.ToString();
            }
        }

        /// <summary>
        /// Filepath if read from file
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Gibt die Punkte mit der entsprechenden ID zurück
        /// </summary>
        /// <param name="id">ID des Punktes</param>
        public Point this[string id] { get { return this.First(p => p.Id == id); } }

        /// <summary>
        /// Event for async reading
        /// </summary>
        public event EventHandler<UnhandledExceptionEventArgs> ReadingCompleted;

        /// <summary>
        /// Erzeugt eine neue, leere Punktliste
        /// </summary>
        public Points() :
            base()
        {
            Filename = null;
        }

        /// <summary>
        /// Erzeugt eine neue Punktliste mit den Punkten aus pts
        /// </summary>
        /// <param name="pts">Startwert für Punktliste</param>
        public Points(IEnumerable<Point> pts) :
            base(pts)
        { 
            Filename = null;
        }

        /// <summary>
        /// Füge eine neue Id_point hinzu
        /// </summary>
        /// <param name="id">id des punkts</param>
        /// <param name="point">zu transformierender Punkt</param>
        public void Add(string id, point point)
        {
            // The id overloads reject duplicate ids. The Match overload and the NextId overloads
            // add without checking.
            if (!this.Contains(id)) base.Add(new Point(id, point));
            else throw new ArgumentException("In der Liste ist bereits ein Punkt mit dieser Id enthalten!", "id");
        }

        /// <summary>
        /// Füge eine neue Id_point hinzu
        /// </summary>
        /// <param name="id">id des punkts</param>
        /// <param name="point">zu transformierender Punkt</param>
        public void Add(string id, Autodesk.AutoCAD.Geometry.Point3d point)
        {
            if (!this.Contains(id)) base.Add(new Point(id, point.X, point.Y));
            else throw new ArgumentException("In der Liste ist bereits ein Punkt mit dieser Id enthalten!", "id");
        }

        /// <summary>
        /// Füge einen neuen Punkt mit der angegebenen Id hinzu
        /// </summary>
        /// <param name="id">id des punkts</param>
        /// <param name="x">x-Wert des Punkts</param>
        /// <param name="y">y-Wert des Punkts</param>
        public void Add(string id, double x, double y)
        {
            Add(id, new point(x, y));
        }

        /// <summary>
        /// Add pointdata created from match result in regexp: ^[\\s]*(?<p>[0-9a-zA-Z_-]+)[\\s]+(?<x>\\d+(\\.\\d+)?)[\\s]+(?<y>\\d+(\\.\\d+)?)
        /// </summary>
        /// <param name="match">Treffer des regulären Ausdrucks</param>
        public void Add(Match match)
        {
            // Only the named groups p, x and y are used, so a match from any other pattern has to
            // provide them.
            base.Add(new Point(match));
        }

        /// <summary>
        /// generate point from values
        /// </summary>
        /// <param name="point">cord values</param>
        public void Add(point point)
        {
            base.Add(new Point(NextId, point));
        }

        /// <summary>
        /// generate point from values
        /// </summary>
        /// <param name="point">cord values</param>
        public void Add(Point3d point)
        {
            base.Add(new Point(NextId, point.X, point.Y));
        }

        /// <summary>
        /// Generate point from values
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        public void Add(double x, double y)
        {
            Add(new point(x, y));
        }

        /// <summary>
        /// gibt zurück, ob die Liste den Schlüssel enthält
        /// </summary>
        /// <param name="id">zu suchender Schlüssel</param>
        public bool Contains(string id)
        {
            // Both lookups scan the whole list, so pairing is quadratic in the number of points.
            return this.Count > 0 && this.Any(p => p.Id == id);
        }

        public bool Contains(Point point, double accuracy)
        {
            return this.Count > 0 && this.Any(p => p.Equals(point, accuracy));
        }

        /// <summary>
        /// Alle Punkte in der Liste um dx, dy verschieben
        /// </summary>
        /// <param name="dx">Verschiebung in x-Richtung</param>
        /// <param name="dy">Verschiebung in y-Richtung</param>
        public void Offset(double dx, double dy)
        {
            for (int i = 0; i < Count; i++)
            {
                // Point is a struct, so each element is replaced with a new offset copy rather
                // than changed in place.
                this[i] = this[i].Offset(dx, dy);
            }
        }

        /// <summary>
        /// Reads pudata from file for transformation
        /// </summary>
        /// <param name="filename">pointlist to read</param>
        public void Read(string filename)
        {
            Filename = filename;
            Clear();
            MatchCollection matches = null;
            using (var tr = new StreamReader(filename, true))
            {
                // Only unsigned decimals with a dot are matched. A line with a minus sign, a comma
                // or an exponent is skipped silently instead of raising an error.
                matches = Regex.Matches(tr.ReadToEnd(), @"^[\s]*(?<p>[0-9a-zA-Z_-]+)[\s]+(?<x>\d+(\.\d+)?)[\s]+(?<y>\d+(\.\d+)?)", RegexOptions.Multiline);
                // The file is read whole before matching; detectEncodingFromByteOrderMarks lets a
                // BOM choose the encoding.
                tr.Close();
            }

            if (matches != null && matches.Count > 0)
            {
                foreach (Match match in matches)
                    this.Add(match);
            }
        }

        /// <summary>
        /// Reads pudata from file for transformation
        /// </summary>
        /// <param name="filename">pointlist to read</param>
        public void ReadAsync(string filename)
        {
            var worker = new BackgroundWorker();
            worker.WorkerReportsProgress = false;
            worker.WorkerSupportsCancellation = false;
            worker.DoWork += OnReadingStarted;
            worker.RunWorkerCompleted += OnReadingCompleted;
            worker.RunWorkerAsync(filename);
        }

        /// <summary>
        /// Result stays false if Read throws; the worker then reports the exception in Error
        /// instead.
        /// </summary>
        private void OnReadingStarted(object sender, DoWorkEventArgs e)
        {
            e.Result = false;
            Read(e.Argument.ToString());
            e.Result = true;
        }

        private void OnReadingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null && ReadingCompleted != null) ReadingCompleted(this, new UnhandledExceptionEventArgs(e.Error, true));
            else
            {
                if (e.Error != null) throw new Exception("Ich konnte die Punktdatei nicht vollständig auslesen!", e.Error);
                if (ReadingCompleted != null) ReadingCompleted(this, new UnhandledExceptionEventArgs(null, !(bool)e.Result));
            }
        }

        /// <summary>
        /// Write Pointdata for transformation
        /// </summary>
        /// <param name="filename">filename where to write</param>
        public bool Write(string filename)
        {
            // Filename is set even if the write then fails.
            Filename = filename;
            bool result = false;
            try
            {
                // FileMode.Create truncates an existing file. Any error is swallowed and shows up
                // only as a false return.
                using (var fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    using (TextWriter tw = new StreamWriter(fs, System.Text.Encoding.Default))
                    {
                        foreach (var item in this)
                            tw.WriteLine(item.TextLine);
                        tw.Close();
                    }
                    fs.Close();
                    result = true;
                }
            }
            catch { }
            return result;
        }
    }
}
