/*
 * Turns two point lists, a source list and a target list, into transformation vectors by pairing
 * points that share an id. The lists are either read from two files by `Read` or passed in
 * ready-made. Pairing is done synchronously by the static `GenerateVectors`, or on a background
 * worker by `GenerateVectorsAsync`, which fills `Vectors`, reports whole-percent progress and
 * signals the outcome through the two events. Both paths apply the same filter: the id must exist
 * in the target, the pair must be at least `mindist` apart, and no already accepted source point
 * may lie within `mindist`.
 */
using System;

using System.ComponentModel;
using System.IO;
using System.Linq;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

using point = Autodesk.AutoCAD.Geometry.Point2d;

namespace braraVia.AutoCADMap.Transform
{
    /// <summary>
    /// Liest zwei Punktdateien aus und erzeugt TransformVector - Objekte
    /// </summary>
    public class PointFileReader
    {
        /// <summary>
        /// Dateipfad der ausgangspunktdatei
        /// </summary>
        public string SourceFile { get; private set; }

        /// <summary>
        /// Dateipfad der endpunktdatei
        /// </summary>
        public string TargetFile { get; private set; }

        /// <summary>
        /// Status
        /// </summary>
        public bool ReadingStarted { get; private set; }

        /// <summary>
        /// Tolerance in drawing units, used twice: pairs whose points are less than 0.001 apart are
        /// skipped, and so is a source point within 0.001 of an accepted one. For example, (10,10)
        /// and (10.0005,10) count as one position, and the one listed first wins.
        /// </summary>
        static double mindist = 0.001;

        /// <summary>
        /// Punktliste von source
        /// </summary>
        public Points SourcePoints { get; private set; }

        /// <summary>
        /// Punktliste von target
        /// </summary>
        public Points TargetPoints { get; private set; }

        #region Events
        public event EventHandler<ProgressChangedEventArgs> ReadingProgress;
        /// <summary>
        /// `ExceptionObject` carries the worker's error or null, and `IsTerminating` is true for an
        /// error or a cancellation and false for success.
        /// </summary>
        public event EventHandler<UnhandledExceptionEventArgs> ReadingCompleted;
        #endregion

        public Document ActiveDocument
        {
            // Looked up on each access, so messages go to whichever document is active at that
            // moment.
            get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; }
        }

        /// <summary>
        /// stack von transform vektoren
        /// </summary>
        public TransformVectors Vectors { get; private set; }

        public PointFileReader(string source, string target)
        {
            // The files must exist when the reader is created; the lists stay empty until `Read`
            // is called.
            if (string.IsNullOrEmpty(source) || !File.Exists(source)) throw new ArgumentNullException("Quelldatei nicht angegeben, ist leer oder nicht vorhanden!", "source");
            if (string.IsNullOrEmpty(target) || !File.Exists(target)) throw new ArgumentNullException("Zieldatei nicht angegeben, ist leer oder nicht vorhanden!", "target");

            SourceFile = source;
            TargetFile = target;

            SourcePoints = new Points();
            TargetPoints = new Points();

            Vectors = new TransformVectors();
        }

        public PointFileReader(Points source, Points target)
        {
            if (source == null) throw new ArgumentNullException("Liste der Quellpunkte nicht angegeben!", "source");
            if (target == null) throw new ArgumentNullException("Liste der Zielpunkte nicht angegeben!", "target");

            // File names are taken from the lists and are null unless those lists were read from
            // or written to a file.
            SourceFile = source.Filename;
            TargetFile = target.Filename;

            SourcePoints = source;
            TargetPoints = target;

            Vectors = new TransformVectors();
        }

        /// <summary>
        /// Reads source, target and adds transformVectors with equaly ids
        /// </summary>
        public void Read()
        {
            // Everything is cleared first, so calling `Read` again replaces the previous points
            // and vectors instead of adding to them.
            SourcePoints.Clear();
            TargetPoints.Clear();
            Vectors.Clear();
            ActiveDocument.Editor.WriteMessage("\r\nIch lese die Punkte des Quellkoordinatensystems ein...\r\n");
            SourcePoints.Read(SourceFile);
            ActiveDocument.Editor.WriteMessage("\r\nIch lese die Punkte des Zielkoordinatensystems ein...\r\n");
            TargetPoints.Read(TargetFile);

            // With fewer than three points in either file, `Vectors` stays empty, and
            // `AffinTransform.Run` then rejects the reader.
            if (SourcePoints.Count < 3)
            {
                ActiveDocument.Editor.WriteMessage("\r\nDie Punktdatei des Quellkoordinatensystems enthält zu wenig Punkte\r\n.");
                return;
            }
            if (TargetPoints.Count < 3)
            {
                ActiveDocument.Editor.WriteMessage("\r\nDie Punktdatei des Zielkoordinatensystems enthält zu wenig Punkte\r\n.");
                return;
            }

            // add vectors
            Vectors.AddRange(GenerateVectors(SourcePoints, TargetPoints));
        }

        /// <summary>
        /// Walks the source list in order. A target point is looked up by id, and the indexer takes
        /// the first match.
        /// </summary>
        public static TransformVectors GenerateVectors(Points source, Points target)
        {
            // add points
            var result = new TransformVectors();

            // progressbar
            using (var pm = new ProgressMeter())
            {
                pm.SetLimit(source.Count);
                pm.Start("Ich filtere doppelte Punkte...");
                // find same key points
                var usedPoints = new Points();
                foreach (var item in source)
                {
                    pm.MeterProgress();
                    // The `Contains` check comes first because the id indexer uses `First` and
                    // would throw for an id missing from the target.
                    if (target.Contains(item.Id) && item.DistanceTo(target[item.Id]) >= mindist && !usedPoints.Contains(item, mindist))
                    {
                        usedPoints.Add(item);
                        result.Add(item, target[item.Id]);
                    }
                }
                pm.Stop();
            }
            return result;
        }

        /// <summary>
        /// Stops background-reading
        /// </summary>
        public void CancelGeneratingVectors()
        {
            // Only requests a stop; the worker checks `CancellationPending` once per source point.
            if (ReadingStarted && worker != null) worker.CancelAsync();
        }

        /// <summary>
        /// background worker
        /// </summary>
        BackgroundWorker worker = null;

        public void GenerateVectorsAsync()
        {
            // Does nothing if either list is empty or a run is already in progress, so a second
            // call cannot start a parallel worker.
            if (SourcePoints.Count > 0 && TargetPoints.Count > 0 && !ReadingStarted)
            {
                ReadingStarted = true;
                if (worker != null)
                {
                    worker.Dispose();
                    worker = null;
                }
                worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += OnReadingStarted;
                worker.ProgressChanged += OnReadingProgress;
                worker.RunWorkerCompleted += OnReadingCompleted;
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread and fills this instance's `Vectors` in place after clearing
        /// it.
        /// </summary>
        private void OnReadingStarted(object sender, DoWorkEventArgs e)
        {
            if (!ReadingStarted) ReadingStarted = true;

            var usedPoints = new Points();
            int count = SourcePoints.Count;
            int index = 0, current_progress = 0;
            
            Vectors.Clear();

            // find same key points
            foreach (var item in SourcePoints)
            {
                if (!worker.CancellationPending)
                {
                    index++;

                    // Progress is reported only when the whole percentage rises. With three source
                    // points, the reports are 33, 66 and 100.
                    var new_progress = Math.Floor((double)index / (double)count * 100);
                    if (new_progress > current_progress) worker.ReportProgress(current_progress = Convert.ToInt32(new_progress));

                    if (TargetPoints.Contains(item.Id) && item.DistanceTo(TargetPoints[item.Id]) >= mindist && !usedPoints.Contains(item, mindist))
                    {
                        // point with same id already exists
                        usedPoints.Add(item);
                        Vectors.Add(item, TargetPoints[item.Id]);
                    }
                }
                else
                {
                    // After a cancellation, `Vectors` keeps the pairs found up to that point.
                    e.Cancel = true;
                    break;
                }
            }
            e.Result = Vectors;
        }

        private void OnReadingProgress(object sender, ProgressChangedEventArgs e)
        {
            // Only the percentage is forwarded, with the sender replaced by this reader.
            if (ReadingProgress != null) ReadingProgress(this, new ProgressChangedEventArgs(e.ProgressPercentage, null));
        }

        private void OnReadingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before the outcome is signalled, so a subscriber may start a new run at
            // once.
            if (ReadingStarted) ReadingStarted = false;

            if (e.Error != null && ReadingCompleted != null) ReadingCompleted(this, new UnhandledExceptionEventArgs(e.Error, true));
            else
            {
                // If no one listens to `ReadingCompleted`, an error from the worker is rethrown
                // wrapped in a new exception.
                if (e.Error != null) throw new System.Exception("Ich konnte die Punktdatei nicht vollständig auslesen!", e.Error);

                if (e.Cancelled && ReadingCompleted != null) ReadingCompleted(this, new UnhandledExceptionEventArgs(null, true));
                else if (ReadingCompleted != null) ReadingCompleted(this, new UnhandledExceptionEventArgs(null, false));
            }
        }
    }
}
