// Stand-in for AutoCAD Map 3D's rubber-sheet command ADERSHEET (registered by the host when this assembly is loaded).
// Prompts (answered from the command line, a script or text sent by SendStringToExecute):
//   Specify source point or [Select objects]:   a point, then "Specify target point:" -- one displacement vector; repeats
//                                                until Enter or the keyword Select
//   Select objects [All/Last]:                  All takes every model-space object (and ends the selection), Last adds the
//                                                last object made; Enter ends
// Unlike Map, which sheets by triangles between the control points, the stand-in fits one affine transformation to the
// vectors (least squares; exact for three) and applies it to the selected objects; it needs three points not on a line.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.Gis.Map.Platform
{
    public class RubberSheetCommands
    {
        [CommandMethod("ADERSHEET")]
        public void RubberSheet()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var src = new List<Point3d>(); var dst = new List<Point3d>();
            while (true)
            {
                var o = new PromptPointOptions("\nSpecify source point or [Select objects]: ", "Select") { AllowNone = true };
                var r = ed.GetPoint(o);
                if (r.Status == PromptStatus.Cancel) return;
                if (r.Status != PromptStatus.OK) break;
                var t = ed.GetPoint(new PromptPointOptions("\nSpecify target point: "));
                if (t.Status != PromptStatus.OK) return;
                src.Add(r.Value); dst.Add(t.Value);
            }
            var m = Fit(src, dst);
            if (m == null) { ed.WriteMessage("\nRubber sheeting needs at least three control points not on one line."); return; }

            var ids = new List<ObjectId>();
            var db = doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                var ms = ((BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead)).Cast<ObjectId>().Where(i => !i.IsErased).ToList();
                while (true)
                {
                    var k = new PromptKeywordOptions("\nSelect objects [All/Last]: ") { AllowNone = true };
                    k.SetMessageAndKeywords("\nSelect objects [All/Last]: ", "All Last");
                    var r = ed.GetKeywords(k);
                    if (r.Status == PromptStatus.Cancel) return;
                    if (r.Status != PromptStatus.OK) break;
                    if (r.StringResult == "All") { ids = ms; break; }
                    if (ms.Count > 0 && !ids.Contains(ms.Last())) ids.Add(ms.Last());
                }
                int n = 0;
                foreach (var id in ids)
                    try { ((Entity)tr.GetObject(id, OpenMode.ForWrite)).TransformBy(m.Value); n++; }
                    catch (Autodesk.AutoCAD.Runtime.Exception) { }
                tr.Commit();
                ed.WriteMessage("\n" + n + " object(s) transformed by " + src.Count + " vectors.");
            }
        }

        // Least-squares affine map x' = a x + b y + c, y' = d x + e y + f; null with fewer than three points or points on a line.
        internal static Matrix3d? Fit(IList<Point3d> src, IList<Point3d> dst)
        {
            if (src.Count < 3) return null;
            var n = new double[3, 3]; var rx = new double[3]; var ry = new double[3];
            for (int k = 0; k < src.Count; k++)
            {
                var v = new[] { src[k].X, src[k].Y, 1.0 };
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++) n[i, j] += v[i] * v[j];
                    rx[i] += v[i] * dst[k].X; ry[i] += v[i] * dst[k].Y;
                }
            }
            double det = Det(n, null, -1);
            double scale = Math.Max(1, src.Max(p => Math.Abs(p.X) + Math.Abs(p.Y)));
            if (Math.Abs(det) < 1e-9 * Math.Pow(scale, 4) * src.Count) return null;
            var a = new double[3]; var d = new double[3];
            for (int c = 0; c < 3; c++) { a[c] = Det(n, rx, c) / det; d[c] = Det(n, ry, c) / det; }
            return new Matrix3d(new[] { a[0], a[1], 0, a[2], d[0], d[1], 0, d[2], 0, 0, 1, 0, 0, 0, 0, 1 });
        }

        // Determinant of n with column col replaced by r (Cramer's rule); col = -1 for n itself.
        static double Det(double[,] n, double[] r, int col)
        {
            double E(int i, int j) => j == col ? r[i] : n[i, j];
            return E(0, 0) * (E(1, 1) * E(2, 2) - E(1, 2) * E(2, 1)) - E(0, 1) * (E(1, 0) * E(2, 2) - E(1, 2) * E(2, 0)) + E(0, 2) * (E(1, 0) * E(2, 1) - E(1, 1) * E(2, 0));
        }
    }
}
