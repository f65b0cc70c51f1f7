/*
 * Static helpers for polyline curves. Most of them wrap the curve in a PlineSegmentCollection and
 * read containment, winding, points or an on-screen pick from it. Error checks either build a
 * plain PlineErrorData or go through PlineErrorMarkerCollection.Add, which also draws transient
 * markers and keeps them current. Methods that read objects by ObjectId do so inside a
 * Transaction, either passed in by the caller or opened through TransactionHelper.
 * ExportPolygonErrors ties these together: it checks each selected object, writes a tab-separated
 * line for each problem it finds into a report file beside the current drawing, and leaves markers
 * only on polylines that really have geometric errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alg = System.Linq.Enumerable;
using List = System.Collections.Generic.List<long>;
using List2d = System.Collections.Generic.List<Teigha.DatabaseServices.ObjectId>;
using List3d = System.Collections.Generic.List<Teigha.DatabaseServices.PolylineVertex3d>;
using List3dEx = System.Collections.Generic.List<Teigha.Geometry.Point3d>;
using braraVia.Common;
using braraVia.SelraTix;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace braraVia.AutoCAD
{
  public static class Pline
  {
    #region AsRegion

    /// <summary>
    /// Erstelle eine Region aus einem geschlossenen PLine-Ring
    /// </summary>
    /// <param name="oCurve"></param>
    /// <returns></returns>
    public static Region AsRegion (Curve oCurve)
    {
      // Only a closed curve can bound a region, so an open curve returns null without calling
      // CreateFromCurves.
      if (oCurve.Closed)
      {
        DBObjectCollection Polys = new DBObjectCollection ();
        Polys.Add (oCurve);
        try
        {
          // CreateFromCurves replaces the input collection with the regions it built. Only the
          // first region is returned and any others are ignored; a Teigha exception during
          // creation is swallowed and ends in the null below.
          Polys = Region.CreateFromCurves (Polys);
          if (Polys.Count > 0)
            return Polys [0] as Region;
        }
        catch (Teigha.Runtime.Exception Ex)
        { string Dummy = Ex.Message; }
        // Reached when no region came out of the closed curve or when creation threw.
        return null;
      }
      else
        return null;
    }

    #endregion

    #region Contains

    /// <summary>
    /// Prüfe, ob oPoint innerhalb des geschlossenem PLine-Ringes liegt
    /// </summary>
    /// <param name="oCurve"></param>
    public static bool Contains (Curve oCurve, Point3d oPoint)
    { return
        new PlineSegmentCollection (oCurve).Contains (oPoint); }


    /// <summary>
    /// Prüfe, ob PLine-Ring 2 innerhalb von PLine-Ring 1 liegt
    /// </summary>
    /// <param name="oOuter"></param>
    /// <param name="oInner"></param>
    /// <returns></returns>
    public static bool Contains (Curve oOuter, Curve oInner)
    { return
        Contains (PlineGeometryData.FromCurve (oOuter), PlineGeometryData.FromCurve (oInner)); }


    /// <summary>
    /// Both curve-based overloads end here or in PlineSegmentCollection, so what counts as inside
    /// is decided by those types, not by this class.
    /// </summary>
    public static bool Contains (PlineGeometryData oThis, PlineGeometryData oOther)
    { return oThis.Contains (oOther); }


    #endregion

    #region GetClosestPointTo

    /// <summary>
    /// Opens the curve by id in the caller's transaction, which stays open afterwards. isExtend
    /// lets the closest point lie on the curve's extension past its ends. Any exception, including
    /// the one raised when the id is not a Curve, returns the input point unchanged.
    /// </summary>
    public static Point3d GetClosestPointTo (Transaction _tr, ObjectId nCurve, Point3d ptPoint, bool isExtend)
    {
      Point3d pt = Point3d.Origin;
      try
      {
        using (Curve oPLine = _tr.GetObject (nCurve, OpenMode.ForRead) as Curve)
        {
          pt = oPLine.GetClosestPointTo (ptPoint, isExtend);
        }
      }
      catch (System.Exception Ex)
      { string Dummy = Ex.Message; pt = ptPoint; }
      return pt;
    }


    #endregion

    #region GetErrors

    #region Helper methods

    /// <summary>
    /// With doHighlight the curve is registered in PlineErrorMarkerCollection, so its markers are
    /// drawn and rebuilt after later edits. Without it the errors are only computed and nothing is
    /// kept.
    /// </summary>
    public static PlineErrorData GetErrors (Curve oCurve, bool doHighlight = false)
    { return doHighlight ? PlineErrorMarkerCollection.Add (oCurve) : new PlineErrorData (oCurve); }


    #endregion

    #endregion

    #region GetPoints

    #region Helper methods

    /// <summary>
    /// Duplicate vertices are removed before sampling, so repeated points never reach the result.
    /// Curves with bulges are split into arc points using nArcAngle; straight-only curves return
    /// just their vertices.
    /// </summary>
    public static Point3dCollection GetPoints (Curve oCurve, double nArcAngle = 0)
    {
      PlineSegmentCollection Segments = new PlineSegmentCollection (oCurve);
      Segments.CleanDoubles ();
      return Segments.HasBulges ? Segments.GetSegments (nArcAngle).Vertices : Segments.GetVertices (-1.0);
    }


    /// <summary>
    /// Same as the overload above, except the segment order is first reversed when the ring's
    /// winding differs from isClockwise, so the points come out in the requested direction.
    /// </summary>
    public static Point3dCollection GetPoints (Curve oCurve, double nArcAngle, bool isClockwise)
    {
      PlineSegmentCollection Segments = new PlineSegmentCollection (oCurve);
      // Reversing happens before CleanDoubles and before arc sampling, so the generated arc points
      // follow the new order.
      if (Segments.Clockwise != isClockwise)
        Segments.Reverse ();
      Segments.CleanDoubles ();
      return Segments.HasBulges ? Segments.GetSegments (nArcAngle).Vertices : Segments.GetVertices (-1.0);
    }


    #endregion

    #endregion

    #region IsClockwise

    /// <summary>
    /// Prüfe, ob die Punkte im Uhrzeigersinn angeordnet sind
    /// </summary>
    public static bool IsClockwise (Curve oCurve)
    { return
        new PlineSegmentCollection (oCurve).Clockwise; }


    #endregion

    #region NumberOfVergtices

    /// <summary>
    /// Anzahl der Eckpunkte einer Polylinie. Abgerundete Bögen werden jedoch nicht abgezählt. 
    /// </summary>
    /// <param name="oEnt">Polylinie, leichte oder 2D-positiv-Polylinie</param>
    /// <returns></returns>
    public static int NumberOfVertices (Curve oEnt)
    {
      // Stays 0 for null and for any curve that is not a Polyline, Polyline2d or Polyline3d.
      int Num = 0;
      if (oEnt != null)
      {
        // A lightweight polyline reports its count directly, so no transaction is opened.
        Polyline o2D = oEnt as Polyline;
        if (o2D != null)
          Num = o2D.NumberOfVertices;
        else if (oEnt is Polyline2d)
        {
          Vertex2dType VType;
          Polyline2d o2DPoly = oEnt as Polyline2d;
          // Simple and fit-curve polylines count only standard vertices, which skips points
          // generated by curve fitting; any other type counts only spline control vertices.
          // Example: a fit-curve polyline drawn through 4 points counts 4, however many fit
          // vertices were added.
          if (o2DPoly.PolyType == Poly2dType.SimplePoly || o2DPoly.PolyType == Poly2dType.FitCurvePoly)
            VType = Vertex2dType.StandardVertex;
          else
            VType = Vertex2dType.SplineControlVertex;

          // Enumerating the polyline may yield ObjectIds or already opened vertices, so both are
          // handled. Each vertex is disposed once its type has been checked.
          TransactionHelper.RunIn (oEnt.Database, (Transaction _tr) =>
            {
              Vertex2d oVertex2d;

              foreach (var oItem in o2DPoly)
              {
                if (oItem is ObjectId)
                  oVertex2d = _tr.GetObject ((ObjectId) oItem, OpenMode.ForRead) as Vertex2d;
                else
                  oVertex2d = (Vertex2d) oItem;

                if (oVertex2d.VertexType == VType)
                  ++Num;
                oVertex2d.Dispose ();
                oVertex2d = null;
              }
            });
        }
        else if (oEnt is Polyline3d)
        {
          Polyline3d o3DPoly = oEnt as Polyline3d;
          // Simple 3D polylines count simple vertices; every other 3D type counts control vertices
          // only.
          Vertex3dType VType = o3DPoly.PolyType == Poly3dType.SimplePoly ? Vertex3dType.SimpleVertex : Vertex3dType.ControlVertex;

          TransactionHelper.RunIn (oEnt.Database, (Transaction _tr) =>
            {
              PolylineVertex3d oVertex;

              foreach (var oItem in o3DPoly)
              {
                if (oItem is ObjectId)
                  oVertex = _tr.GetObject ((ObjectId) oItem, OpenMode.ForRead) as PolylineVertex3d;
                else
                  oVertex = (PolylineVertex3d) oItem;

                if (oVertex.VertexType == VType)
                  ++Num;
                oVertex.Dispose ();
                oVertex = null;
              }
            });
        }
      }
      return Num;
    }

    #endregion

    #region SelectOnScreen

    /// <summary>
    /// Each curve is wrapped in a segment collection whose Name shows its layer and whose Tag
    /// refers back to the curve, so the picked collection maps back to its source curve. Returns
    /// null when nothing is picked.
    /// </summary>
    public static Curve SelectOnScreen (IEnumerable<Curve> lstCurves, string sPrompt = "")
    {
      List<PlineSegmentCollection> lstSegments = new List<PlineSegmentCollection> ();
      Curve oSelected = null;
      foreach (Curve oCurve in lstCurves)
      {
        PlineSegmentCollection Segments = new PlineSegmentCollection (oCurve);
        Segments.Name = "CAD-Layer: " + oCurve.Layer;
        Segments.Tag = oCurve;
        lstSegments.Add (Segments);
      }
      // A null or empty prompt is replaced by the default German prompt.
      if (string.IsNullOrEmpty (sPrompt))
        sPrompt = "\nWählen Sie ein Objekt: ";
      PlineSegmentCollection Picked = PlineSegmentCollection.SelectOnScreen (lstSegments, sPrompt);
      if (Picked != null)
        oSelected = (Curve) Picked.Tag;
      // Tags are cleared so the temporary collections keep no references to the curves.
      lstSegments.ForEach ((PlineSegmentCollection oItem) => oItem.Tag = null);
      lstSegments.Clear ();
      return oSelected;
    }


    #endregion

    #region SelectSection

    public static PlineSegmentCollection SelectSection (Curve oCurve)
    {
      PlineSegmentCollection Section = null;
      // The curve's document stays locked while the interactive section pick runs, and is released
      // before the result is returned.
      using (Docs.Get (oCurve.Database).LockDocument ())
      {
        PlineSegmentCollection Segments = new PlineSegmentCollection (oCurve);
        Section = Segments.SelectSection ();
      }
      return Section;
    }


    #endregion

    #region ShowErrors

    /// <summary>
    /// Always registers markers on the curve, then reports. No doubled points and no crossings
    /// gives an info box; otherwise one command-line message names doubled points only, crossings
    /// only, or both. A count of 1 uses singular wording, e.g. 2 doubled points and 1 crossing give
    /// "2 doppelte Stützpunkte" and "einer Stelle".
    /// </summary>
    public static PlineErrorData ShowErrors (Curve oCurve)
    {
      PlineErrorData Errors = PlineErrorMarkerCollection.Add (oCurve);

      int nDoubles = Errors.ListOfDoubledPoints.Count;
      int nCrosses = Errors.ListOfSelfIntersectionPoints.Count;
      if (nDoubles + nCrosses == 0)
        MsgBox.ShowInfo ("Die gewählte Polylinie hat keine geometrischen Fehler, " + ScProduct.ScUserName + "!");
      else
        if (Errors.ListOfSelfIntersectionPoints.Count == 0)
        Docs.CurrentEd.WriteMessage ("\nDiese Polylinie hat " + (nDoubles == 1 ? "einen doppelten Stützpunkt" : nDoubles + " doppelte Stützpunkte") + "\n");
      else
          if (Errors.ListOfDoubledPoints.Count == 0)			Docs.CurrentEd.WriteMessage ("\nDiese Polylinie überschneidet sich an " + (nCrosses == 1 ? "einer Stelle" : nCrosses + " Stellen") + " mit sich selbst\n");
      else
        Docs.CurrentEd.WriteMessage ("\nDiese Polylinie hat " + (nDoubles == 1 ? "einen doppelten Stützpunkt" : nDoubles + " doppelte Stützpunkte") + "\nund überschneidet sich an " + (nCrosses == 1 ? "einer Stelle" : nCrosses + " Stellen") + " mit sich selbst\n");

      return Errors;
    }


    #endregion

    #region ExportPolygonErrors
    /// <summary>
    /// Returns the report path, or null when the list is empty or anything in the export throws.
    /// </summary>
    public static string ExportPolygonErrors (ObjectIdCollection lstObjects)
    {
      if (lstObjects.Count > 0)
      {
        // The report takes the current drawing's file name with its extension replaced by
        // _PolygonErrors.err.
        string sFileName = Common.FileSystem.FileNameReplaceExtension (Docs.CurrentFile, "_PolygonErrors.err");
        try
        {
          // FileMode.Create overwrites a report from an earlier run.
          System.IO.FileStream fs = new System.IO.FileStream (sFileName,
            System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
          System.IO.StreamWriter oFile = new System.IO.StreamWriter (fs);

          TransactionHelper.Run ((Transaction _tr) =>
          {
            foreach (ObjectId nObjectId in lstObjects)
            {
              // Erased ids are skipped and get no line in the report.
              if (!Objects.Erased (nObjectId))
              {
                string sObjectType = nObjectId.ObjectClass.Name;
                string hHandle = nObjectId.Handle.Value.ToString ("X");
                // Only lightweight and 2D polylines are checked; any other class, 3D polylines
                // included, gets a line with its hex handle and class name.
                if (sObjectType == "AcDbPolyline" || sObjectType == "AcDb2dPolyline")
                {
                  Curve oPline = _tr.GetObject (nObjectId, OpenMode.ForWrite) as Curve;

                  PlineErrorData Errors;
                  string sLayer = oPline.Layer;

                  // Substring(4) strips the leading "AcDb", so each line starts with "Polyline" or
                  // "2dPolyline", followed by the layer.
                  string s = sObjectType.Substring (4) + "\t\t" + sLayer + "\t\t";
                  // Checks run in order (open, zero area, geometry), and only the first one that
                  // fails is written for a polyline.
                  if (!oPline.Closed)
                    oFile.WriteLine (s + "Polylinie ist nicht geschlossen");
                  else
                    if (oPline.Area == 0)
                    oFile.WriteLine (s + "Polylinie hat einen Flächeninhalt von 0.0 m²");
                  else
                  {
                    // Add leaves markers on the drawing, so a polyline without errors has its
                    // marker removed again right away; only faulty polylines stay highlighted.
                    Errors = PlineErrorMarkerCollection.Add (oPline);
                    if (Errors.HasErrors)
                      oFile.WriteLine (s + "Ungültige Geometrie: " +
                        Errors.ListOfSelfIntersectionPoints.Count.ToString () + " Kreuzung(en) " +
                        Errors.ListOfDoubledPoints.Count.ToString () + " doppelte(r) Punkt(e)");
                    else
                      PlineErrorMarkerCollection.Remove (oPline);
                  }
                  oPline.Dispose ();
                }
                else
                  oFile.WriteLine ("Objekt " + hHandle + " ist keine Polylinie: " + sObjectType);
              }
            }
          });

          // Closing the writer flushes the buffered lines before the file is opened for viewing.
          oFile.Close ();
          oFile.Dispose ();
          fs.Close ();
          fs.Dispose ();

          Windows.OpenNotepad (sFileName);

          return sFileName;
        }
        catch { }
      }
      return null;
    }
    #endregion
  }
}
