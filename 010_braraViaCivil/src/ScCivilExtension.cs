/*
 * Exposes Civil 3D surface data inside AutoCAD through one interactive command and six Lisp
 * functions. The command sums the cut, fill and net volumes of a TIN volume surface inside closed
 * boundaries taken from picked polylines. The Lisp functions return 2D or 3D area, elevations at
 * points, surface names with their ids, triangle vertices and volume properties. Each Lisp
 * function first logs its call through WriteLog, then opens objects read-only inside a
 * TransactionHelper.Run lambda that writes into captured locals. Those locals are read or
 * converted to a return value after the lambda returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Civil.ApplicationServices;
using CivilSurf = Autodesk.Civil.DatabaseServices;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;

namespace braraVia.Civil {
  public class ScCivilExtension : IExtensionApplication {
    /// <summary>
    /// A null buffer is logged as the placeholder "&lt;leer&gt;" instead of its argument text.
    /// </summary>
    private static void WriteLog(string strLisp, ResultBuffer rb) {
      ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
    }

    /// <summary>
    /// Runs when the assembly loads; the null-conditional skips the load message when no drawing is
    /// active.
    /// </summary>
    public void Initialize() {
      Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + Properties.Version.Name + "-Erweiterung für AutoCAD Civil 3D wird geladen...");
    }
    public void Terminate() {
    }

    /// <summary>
    /// Prompts for a TIN volume surface, then for polylines until the user presses Enter or
    /// cancels. Each accepted polyline's vertices form one boundary for GetBoundedVolumes, and the
    /// results are summed and printed.
    /// </summary>
    [CommandMethod("ScCivilVolume")]
    public void ScCivilVolume() {
      try {
        // Keyed by the polyline's ObjectId, so picking the same polyline again is rejected rather
        // than counted twice.
        Dictionary<ObjectId, CivilSurf.SurfaceVolumeInfo> cutfillVolumes = new Dictionary<ObjectId, CivilSurf.SurfaceVolumeInfo>();
        Autodesk.AutoCAD.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
        Point3dCollection pts = new Point3dCollection();
        List<Curve> surfBound = new List<Curve>();
        PromptEntityOptions peo = new PromptEntityOptions("\nTrianguliertes Mengenmodell wählen: ");
        // With AllowNone, pressing Enter returns PromptStatus.None, which ends the prompt without
        // an error.
        peo.AllowNone = true;
        peo.SetRejectMessage("Das gewählte Objekt muss ein trianguliertes Mengenmodell sein!");
        // The true argument makes this an exact match, so only TinVolumeSurface itself is
        // accepted, not derived classes.
        peo.AddAllowedClass(typeof(CivilSurf.TinVolumeSurface), true);
        PromptEntityResult per = doc.Editor.GetEntity(peo);
        if (per.Status == PromptStatus.OK) {
          ObjectId surfBase = per.ObjectId;
          using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
          {
            CivilSurf.TinVolumeSurface base_surface;
            base_surface = tr.GetObject(surfBase, OpenMode.ForRead) as CivilSurf.TinVolumeSurface;
            base_surface.Highlight();
            // The same options object is reused for the polyline prompt; its message and reject
            // text are replaced here.
            peo.Message = "\nPolylinie wählen: ";
            peo.AllowNone = true;
            peo.SetRejectMessage("Das gewählte Objekt muss eine Polylinie mit mehr als 3 Stützpunkten sein!");
            peo.AddAllowedClass(typeof(Polyline), true);
            // Loops until the first status other than OK, so any number of polylines can be added
            // one after another.
            do {
              per = doc.Editor.GetEntity(peo);
              if (per.Status == PromptStatus.OK) {
                ObjectId curveId = per.ObjectId;
                if (!cutfillVolumes.ContainsKey(curveId)) {
                  Polyline curve;
                  curve = tr.GetObject(curveId, OpenMode.ForRead) as Polyline;
                  // The polyline is checked for null before its Area is read; only polylines with
                  // a positive area are used.
                  if (curve != null && curve.Area > 0) {
                    if (curve != null && base_surface != null) {
                      // pts is shared across iterations and must be emptied before it is refilled
                      // with the next polyline's vertices.
                      pts.Clear();
                      for (int i = 0; i < curve.NumberOfVertices; i++)
                        pts.Add(curve.GetPoint3dAt(i));
                      // At least three vertices are needed to enclose an area.
                      if (pts.Count > 2) {
                        curve.Highlight();
                        surfBound.Add(curve);
                        // Closes the boundary by repeating the first vertex when the last one
                        // differs. For example, vertices (0,0),(10,0),(10,10),(0,10) become five
                        // points ending again at (0,0).
                        if (pts[pts.Count - 1].DistanceTo(pts[0]) > 0)
                          pts.Add(pts[0]);
                        cutfillVolumes.Add(curveId, base_surface.GetBoundedVolumes(pts));
                      } else
                        doc.Editor.WriteMessage("\nDie Polylinie hat nur zwei Punkte!");
                    }
                  } else
                    doc.Editor.WriteMessage("\nDie Polylinie hat keine Fläche!");
                } else
                  doc.Editor.WriteMessage("\nDiese Polylinie haben Sie bereits gewählt!");
              }
            } while (per.Status == PromptStatus.OK);
            // Highlights stay on until picking ends, so every chosen boundary remains visible
            // while further polylines are selected.
            if (surfBound.Count > 0)
              surfBound.ForEach(oCurve => oCurve.Unhighlight());
            base_surface.Unhighlight();
            // Volumes are summed per boundary, so a region lying inside two chosen polylines
            // contributes to both totals.
            double cut = cutfillVolumes.Sum(oItem => oItem.Value.Cut);
            double fill = cutfillVolumes.Sum(oItem => oItem.Value.Fill);
            double net = cutfillVolumes.Sum(oItem => oItem.Value.Net);
            doc.Editor.WriteMessage("\nAbtrag: {0:0.000}, Auftrag: {1:0.000}, Netto: {2:0.000}", cut, fill, net);
            tr.Commit();
          }
        }
      } catch (Autodesk.AutoCAD.Runtime.Exception ex) {
        // Only AutoCAD runtime exceptions are caught and printed on the command line; other
        // exception types propagate.
        Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nFehler: " + ex.Message);
      }
    }

    #region Lisp-Funktionen

    /// <summary>
    /// Expects a surface entity name as the first argument. Returns the planimetric area of a TIN
    /// or grid surface.
    /// </summary>
    [LispFunction("autocad_civil_getarea2d")]
    public double ScCivilGetArea2d(ResultBuffer rb) {
      ScCivilExtension.WriteLog("autocad_civil_getarea2d", rb);
      // -1 is returned in four cases: no arguments, a first argument that is not an ObjectId, an
      // object that is not a surface, or a surface that is neither TIN nor grid.
      double nArea = -1;
      if (rb != null) {
        TypedValue[] arrArgs = rb.AsArray();
        if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
          TransactionHelper.Run((oTrans) => {
            var surface = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.Surface;
            if (surface != null) {
              if (surface is CivilSurf.TinSurface)
                nArea = (surface as CivilSurf.TinSurface).GetTerrainProperties().SurfaceArea2D;
              else if (surface is CivilSurf.GridSurface)
                nArea = (surface as CivilSurf.GridSurface).GetTerrainProperties().SurfaceArea2D;
            }
          });
      }
      return nArea;
    }

    /// <summary>
    /// Same checks and -1 result as the 2D variant, but it reads the sloped 3D surface area.
    /// </summary>
    [LispFunction("autocad_civil_getarea3d")]
    public double ScCivilGetArea3d(ResultBuffer rb) {
      ScCivilExtension.WriteLog("autocad_civil_getarea3d", rb);
      double nArea = -1;
      if (rb != null) {
        TypedValue[] arrArgs = rb.AsArray();
        if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
          TransactionHelper.Run((oTrans) => {
            var surface = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.Surface;
            if (surface != null) {
              if (surface is CivilSurf.TinSurface)
                nArea = (surface as CivilSurf.TinSurface).GetTerrainProperties().SurfaceArea3D;
              else if (surface is CivilSurf.GridSurface)
                nArea = (surface as CivilSurf.GridSurface).GetTerrainProperties().SurfaceArea3D;
            }
          });
      }
      return nArea;
    }

    /// <summary>
    /// Takes a surface id followed by points and evaluates only their X and Y. With one point it
    /// returns a real; with two or more it returns a list of elevations; otherwise it returns nil.
    /// </summary>
    [LispFunction("autocad_civil_getelevation")]
    public object ScCivilGetElevation(ResultBuffer rb) {
      ScCivilExtension.WriteLog("autocad_civil_getelevation", rb);
      if (rb != null) {
        TypedValue[] arrArgs = rb.AsArray();
        if (arrArgs.Length > 1 && arrArgs[0].TypeCode == (int)LispDataType.ObjectId) {
          CivilSurf.Surface oDgm;
          ObjectId oid = (ObjectId)arrArgs[0].Value;
          IEnumerable<double> lstElev = null;
          // Single-point form: exactly two arguments, and the second is a 2D or 3D point.
          if (arrArgs.Length == 2 && (arrArgs[1].TypeCode == (int)LispDataType.Point2d || arrArgs[1].TypeCode == (int)LispDataType.Point3d)) {
            // NaN marks "no elevation computed". If it is still NaN after the transaction,
            // execution falls through to the final null.
            double nElev = double.NaN;
            TransactionHelper.Run((oTrans) => {
              oDgm = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.Surface;
              if (arrArgs[1].TypeCode == (int)LispDataType.Point2d) {
                Point2d pt = (Point2d)arrArgs[1].Value;
                nElev = oDgm.FindElevationAtXY(pt.X, pt.Y); }
              else {
                Point3d pt = (Point3d)arrArgs[1].Value;
                nElev = oDgm.FindElevationAtXY(pt.X, pt.Y);
              }
            });
            if (!double.IsNaN(nElev))
              return nElev;
          } else if (arrArgs.Length > 2 && arrArgs.Skip(1).Any(oVal => oVal.TypeCode == (int)LispDataType.Point3d)) {
            // Three or more arguments with any 3D point among them take this branch. Only the
            // Point3d values from index 1 onward are gathered, so any 2D points in a mixed list
            // are not evaluated here.
            TransactionHelper.Run((oTrans) => {
              oDgm = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.Surface;
              if (oDgm != null)
                lstElev = arrArgs.GetValues<Point3d>(LispDataType.Point3d, 1).Select(ptPoint => oDgm.FindElevationAtXY(ptPoint.X, ptPoint.Y)).ToList();
            });
            // The captured list is turned into the result buffer after the transaction lambda has
            // finished.
            return lstElev.CreateResultBuffer();
          } else if (arrArgs.Length > 2 && arrArgs.Skip(1).Any(oVal => oVal.TypeCode == (int)LispDataType.Point2d)) {
            // Reached only when no 3D point is present, so the list is read as 2D points.
            TransactionHelper.Run((oTrans) => {
              oDgm = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.Surface;
              if (oDgm != null)
                lstElev = arrArgs.GetValues<Point2d>(LispDataType.Point2d, 1).Select(ptPoint => oDgm.FindElevationAtXY(ptPoint.X, ptPoint.Y)).ToList();
            });
            return lstElev.CreateResultBuffer();
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Works only when called without arguments. Returns one dotted pair of surface name and
    /// ObjectId for every surface id reported by the active Civil document; any argument yields
    /// nil.
    /// </summary>
    [LispFunction("autocad_civil_getsurfaces")]
    public ResultBuffer ScCivilGetSurfaces(ResultBuffer rb) {
      ScCivilExtension.WriteLog("autocad_civil_getsurfaces", rb);
      if (rb == null) {
        var coll = new TypedValueCollection();
        TransactionHelper.Run((oTrans) => {
          foreach (ObjectId oid in CivilApplication.ActiveDocument.GetSurfaceIds()) {
            var surface = oTrans.GetObject(oid, OpenMode.ForRead) as CivilSurf.Surface;
            coll.AddDottedPair(surface.Name, oid);
          }
        });
        return coll.ToResultBuffer();
      }
      return null;
    }

    /// <summary>
    /// Returns one outer list holding a three-point list per triangle. For example, a surface with
    /// two triangles gives ((p1 p2 p3) (p4 p5 p6)).
    /// </summary>
    [LispFunction("autocad_civil_gettriangles")]
    public ResultBuffer ScCivilGetTriangles(ResultBuffer rb) {
      ScCivilExtension.WriteLog("autocad_civil_gettriangles", rb);
      if (rb != null) {
        TypedValue[] arrArgs = rb.AsArray();
        if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId) {
          // If the id is not a TIN surface, coll stays empty and the empty collection is converted
          // and returned.
          var coll = new TypedValueCollection();
          TransactionHelper.Run((oTrans) => {
            var tinSurface = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.TinSurface;
            if (tinSurface != null) {
              coll.AddListBegin();
              // The false argument leaves hidden triangles out of the result.
              foreach (var oTriangle in tinSurface.GetTriangles(false)) {
                coll.AddListBegin();
                coll.Add(new TypedValue((int)LispDataType.Point3d, oTriangle.Vertex1.Location));
                coll.Add(new TypedValue((int)LispDataType.Point3d, oTriangle.Vertex2.Location));
                coll.Add(new TypedValue((int)LispDataType.Point3d, oTriangle.Vertex3.Location));
                coll.AddListEnd();
              }
              coll.AddListEnd();
            }
          });
          return coll.ToResultBuffer();
        }
      }
      return null;
    }

    /// <summary>
    /// Accepts a TIN or grid volume surface; other surfaces leave the collection empty.
    /// </summary>
    [LispFunction("autocad_civil_getvolumes")]
    public ResultBuffer ScCivilGetVolumes(ResultBuffer rb) {
      ScCivilExtension.WriteLog("autocad_civil_getvolumes", rb);
      if (rb != null) {
        TypedValue[] arrArgs = rb.AsArray();
        if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId) {
          var coll = new TypedValueCollection();
          TransactionHelper.Run((oTrans) => {
            var surface = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as CivilSurf.Surface;
            if (surface != null) {
              CivilSurf.VolumeSurfaceProperties props = null;
              if (surface is CivilSurf.TinVolumeSurface)
                props = (surface as CivilSurf.TinVolumeSurface).GetVolumeProperties();
              else if (surface is CivilSurf.GridVolumeSurface)
                props = (surface as CivilSurf.GridVolumeSurface).GetVolumeProperties();
              if (props != null) {
                // The unadjusted values are the volumes before cut and fill factors are applied.
                // They are stored under fixed key names for the Lisp caller.
                DataRecord record = new DataRecord();
                record.Add("CutVolume", props.UnadjustedCutVolume);
                record.Add("FillVolume", props.UnadjustedFillVolume);
                record.Add("NetVolume", props.UnadjustedNetVolume);
                coll.AddRecord(record);
              }
            }
          });
          return coll.ToResultBuffer();
        }
      }
      return null;
    }
    #endregion
  }
}
