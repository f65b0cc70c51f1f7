using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using acad = Autodesk.AutoCAD.ApplicationServices;
using ads = Autodesk.AutoCAD.Windows.ColorDialog;
using adb = Autodesk.AutoCAD.DatabaseServices;
using adw = Autodesk.AutoCAD.Windows;
using adu = Autodesk.AutoCAD.Runtime.Utilities;
using adg = Autodesk.AutoCAD.Geometry;
using aed = Autodesk.AutoCAD.EditorInput;

namespace braraVia.AutoCAD {
  /// <summary>
  /// View routines
  /// </summary>
  public static class View {

    #region Define C function
    /// <summary>
    /// Native declaration of acedRedraw function.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("acad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl,
      EntryPoint = "acedRedraw")]
    extern static private int acedRedraw(long[] name, int mode);
    #endregion

    #region Getting Current Size
    /// <summary>
    /// Returns the size of a drawing view.
    /// </summary>
    /// <returns>double - The size of the drawing view.</returns>
    public static double CurrentSize() {
      // Getting the current Editor object
      aed.Editor oEd = Docs.CurrentEd;

      // Getting the size of the view through TargetView table record
      return oEd.GetCurrentView().Height;
    }

    /// <summary>
    /// Returns the corrected size of a drawing view.
    /// </summary>
    /// <remarks>If the map scale is 1, then returns the raw size if the view passed as parameter.</remarks>
    /// <param name="nScale">double - Map scale in terms of 1:nScale</param>
    /// <returns>double - The corrected size</returns>
    public static double CurrentSize(double nScale) {
      // In the corner case where the nScale is 0, there is no change
      nScale = (nScale == 0) ? 1 : nScale;
      // Getting the size of the view through TargetView table record
      double nSize = CurrentSize();
      // Returning the corrected view size
      return nSize / Math.Abs(nScale);
    }
    #endregion
    #region Ensurance methods
    /// <summary>
    /// Checks for a point is visible of the drawing view. If not, ensures. 
    /// </summary>
    /// <param name="ptPoint"></param>
    public static void EnsureVisible(adg.Point2d ptPoint) {

      // The point is only re-targeted, not zoomed, so the view keeps its current height and width.
      if (!IsVisible(ptPoint)) {
        // Getting the actual view
        adb.ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

        // Setting the view target to the target
        oView.Target = braraVia.AutoCAD.Points.To3d(ptPoint);
        oView.CenterPoint = adg.Point2d.Origin;

        // Setting view
        Docs.CurrentEd.SetCurrentView(oView);
      }
    }

    /// <summary>
    /// Checks for a set of points visible of the drawing view. If not, ensures. 
    /// </summary>
    /// <param name="lstPoints"></param>
    public static void EnsureVisible(IEnumerable<adg.Point2d> lstPoints) {

      // An empty sequence is skipped, so the extents helper is never called with no points.
      if (lstPoints != null && lstPoints.Count() > 0)
        EnsureVisible(Points.Extents(lstPoints));
    }

    /// <summary>
    /// Checks for a set of points visible of the drawing view. If not, ensures. 
    /// </summary>
    /// <param name="lstPoints"></param>
    public static void EnsureVisible(adg.Point2dCollection lstPoints) {

      // An empty collection is skipped, so the extents helper is never called with no points.
      if (lstPoints != null && lstPoints.Count > 0)
        EnsureVisible(Points.Extents(lstPoints));
    }

    /// <summary>
    /// Checks for a point is visible of the drawing view. If not, ensures. 
    /// </summary>
    /// <param name="ptPoint"></param>
    public static void EnsureVisible(adg.Point3d ptPoint) {

      // The view is re-centered on the point, so the zoom level stays as it was.
      if (!IsVisible(ptPoint)) {
        // Getting the actual view
        adb.ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

        // Setting the view target to the target
        oView.Target = ptPoint;
        oView.CenterPoint = adg.Point2d.Origin;

        // Setting view
        Docs.CurrentEd.SetCurrentView(oView);
      }
    }

    /// <summary>
    /// Checks for a set of points visible of the drawing view. If not, ensures. 
    /// </summary>
    /// <param name="lstPoints"></param>
    public static void EnsureVisible(IEnumerable<adg.Point3d> lstPoints) {

      // Count() enumerates the whole sequence before the extents helper enumerates it again.
      if (lstPoints != null && lstPoints.Count() > 0)
        EnsureVisible(Points.Extents(lstPoints));
    }

    /// <summary>
    /// Checks for a set of points visible of the drawing view. If not, ensures. 
    /// </summary>
    /// <param name="lstPoints"></param>
    public static void EnsureVisible(adg.Point3dCollection lstPoints) {

      // An empty collection is skipped, so the extents helper is never called with no points.
      if (lstPoints != null && lstPoints.Count > 0)
        EnsureVisible(Points.Extents(lstPoints));
    }

    /// <summary>
    /// Checks for an extent is visible ion the drawing view. If not, ensures.
    /// </summary>
    /// <param name="oExt"></param>
    public static void EnsureVisible(adb.Extents3d oExt) {

      // Checking for visiblity...
      if (!IsVisible(oExt)) {
        // Getting the extents
        adg.Point3d ptMin = oExt.MinPoint, ptMax = oExt.MaxPoint;

        // Getting the actual view
        adb.ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

        // Extents taller or wider than the view are zoomed to; otherwise the view is only moved.
        if (ptMax.Y - ptMin.Y > oView.Height || ptMax.X - ptMin.X > oView.Width) {
          // Setting the view size
          double reaBias = 1.1;
          // A new record replaces the current one, so only center, width and height are set here.
          // For example, extents 100 high give a view height of 110, a ten percent margin.
          oView = new adb.ViewTableRecord();
          oView.CenterPoint = braraVia.AutoCAD.Points.Center2d(oExt);
          // A zero width or height leaves the new record's default size in place, which avoids a
          // degenerate view.
          if (ptMax.X - ptMin.X > 0)
            oView.Width = (ptMax.X - ptMin.X) * reaBias;
          if (ptMax.Y - ptMin.Y > 0)
            oView.Height = (ptMax.Y - ptMin.Y) * reaBias;
        }
        else {
          // Getting the center point of the extents
          adg.Point3d ptCenter = braraVia.AutoCAD.Points.Center3d(oExt);

          // Setting the view target to the target
          oView.Target = ptCenter;
          oView.CenterPoint = adg.Point2d.Origin;
        }
        // Setting view
        Docs.CurrentEd.SetCurrentView(oView);
      }
    }

    /// <summary>
    /// Checks for an extent is visible ion the drawing view. If not, ensures.
    /// </summary>
    /// <param name="oExt"></param>
    public static void EnsureVisible(adb.Extents2d oExt) {

      // Checking for visiblity...
      if (!IsVisible(oExt)) {
        // Getting the extents
        adg.Point2d ptMin = oExt.MinPoint, ptMax = oExt.MaxPoint;

        // Getting the actual view
        adb.ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

        // Extents taller or wider than the view are zoomed to; otherwise the view is only moved.
        if (ptMax.Y - ptMin.Y > oView.Height || ptMax.X - ptMin.X > oView.Width) {
          // Setting the view size
          double reaBias = 1.1;
          // A fresh record with a ten percent margin replaces the view. For example, extents 0 to
          // 40 in Y give a height of 44.
          oView = new adb.ViewTableRecord();
          oView.CenterPoint = braraVia.AutoCAD.Points.Center2d(oExt);
          // A zero width or height leaves the new record's default size in place.
          if (ptMax.X - ptMin.X > 0)
            oView.Width = (ptMax.X - ptMin.X) * reaBias;
          if (ptMax.Y - ptMin.Y > 0)
            oView.Height = (ptMax.Y - ptMin.Y) * reaBias;
        }
        else {
          // Setting the view target to the target
          oView.Target = braraVia.AutoCAD.Points.Center3d(oExt);
          oView.CenterPoint = adg.Point2d.Origin;
        }

        // Setting view
        Docs.CurrentEd.SetCurrentView(oView);
      }
    }

    /// <summary>
    /// Checks for an entity is visible of the drawing view. If not, ensures.
    /// </summary>
    /// <param name="oEnt"></param>
    public static void EnsureVisible(adb.Entity oEnt) {
      // GeometricExtents is read directly, so an entity without extents makes this call fail
      // rather than skip.
      EnsureVisible(oEnt.GeometricExtents);
    }

    /// <summary>
    /// Checks for an drawing objects is visible of the drawing view. If not, ensures.
    /// </summary>
    /// <param name="arrObjects"></param>
    public static void EnsureVisible(adb.ObjectId[] arrObjects) {
      // Ensuring for the bounding box extents of the objects
      EnsureVisible(Objects.GetBoundingBox(arrObjects));
    }
    #endregion
    #region IsVisible methods
    /// <summary>
    /// Returns the visible rectangle as the view center, offset by the target, plus or minus half
    /// of width and height.
    /// </summary>
    public static adb.Extents2d GetCurrentViewExtents() {

      // Getting the actual view
      adb.ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

      adg.Point3d ptTarget = oView.Target;
      adg.Point2d ptCenter = oView.CenterPoint;
      // The center point is relative to the target, so both are added. For example, target (10,0)
      // with center (5,5) gives (15,5).
      adg.Point3d ptPoint = new adg.Point3d(ptTarget.X + ptCenter.X, ptTarget.Y + ptCenter.Y, 0);

      // Computing extents
      double reaW = oView.Width * 0.5, reaH = oView.Height * 0.5;

      // With width 20 and height 10 around (15,5), the result is (5,0) to (25,10).
      return new adb.Extents2d(ptPoint.X - reaW, ptPoint.Y - reaH, ptPoint.X + reaW, ptPoint.Y + reaH);
    }

    /// <summary>
    /// Returns all numbers of viewpors in the current layout.
    /// </summary>
    /// <returns>adg.IntegerCollection - The collection containig all the number of the viewports in the current layout.</returns>
    public static adg.IntegerCollection GetViewportNumbers() {
      // Declaring variables
      adb.Database _db = Docs.CurrentDb;
      aed.Editor _ed = Docs.CurrentEd;
      adg.IntegerCollection oNum = new adg.IntegerCollection();

      // Limiting the method to paper space layouts
      if (!_db.TileMode) {
        // The active viewport is read first. When it is number 1, the paper space viewport, only
        // that number is returned.
        _db.RunIn(delegate(adb.Transaction _tr) {
          adb.Viewport oViewport = _tr.GetObject(_ed.ActiveViewportId, adb.OpenMode.ForRead) as adb.Viewport;
          // The as-cast tolerates an active viewport id that is not a Viewport entity.
          if (oViewport != null && oViewport.Number == 1) {
            // Adding to viewport number list
            oNum.Add(1);
          }
          else
            foreach (adb.ObjectId oId in _db.GetViewports(false)) {
              // A direct cast is used here, so any non-Viewport id from GetViewports throws.
              oViewport = (adb.Viewport)_tr.GetObject(oId, adb.OpenMode.ForRead);
              oNum.Add(oViewport.Number);
            }
        });
      }
      // In model space (TileMode true) the collection is always empty.
      return oNum;
    }

    #region IsVisible method suite for poit entity

    /// <summary>
    /// Returns true if the given poins is visible in the current view port.
    /// </summary>
    /// <param name="ptPoint">adg.Point2d - The point to check.</param>
    /// <returns>bool - true if the point is visible.</returns>
    public static bool IsVisible(adg.Point2d ptPoint) {
      // The view extents are read anew on every call. The overloads that take extents reuse one
      // rectangle for many checks.
      return IsVisible(ptPoint, GetCurrentViewExtents());
    }
    /// <summary>
    /// Only X and Y are tested, so Z never affects visibility.
    /// </summary>
    public static bool IsVisible(adg.Point3d ptPoint) {
      return IsVisible(ptPoint, GetCurrentViewExtents());
    }
    /// <summary>
    /// Bounds are inclusive, so a point on the edge of the view counts as visible.
    /// </summary>
    public static bool IsVisible(adg.Point2d ptPoint, adb.Extents2d oExt) {
      return
        ptPoint.X >= oExt.MinPoint.X && ptPoint.X <= oExt.MaxPoint.X &&
        ptPoint.Y >= oExt.MinPoint.Y && ptPoint.Y <= oExt.MaxPoint.Y;
    }
    /// <summary>
    /// Z is ignored; the test matches the 2D overload.
    /// </summary>
    public static bool IsVisible(adg.Point3d ptPoint, adb.Extents2d oExt) {
      bool doDo = ptPoint.X >= oExt.MinPoint.X && ptPoint.X <= oExt.MaxPoint.X &&
        ptPoint.Y >= oExt.MinPoint.Y && ptPoint.Y <= oExt.MaxPoint.Y;
      return doDo;
    }
    #endregion
    #region IsVisible method suite for extents entity

    /// <summary>
    /// Returns true if the given extents is visible in the current view port.
    /// </summary>
    /// <param name="oBound">adg.Extents2d - The extents to check.</param>
    /// <returns>bool - true if the extents are visible.</returns>
    public static bool IsVisible(adb.Extents2d oBound) {
      // Getting the extents of the current view
      adb.Extents2d oExt = GetCurrentViewExtents();

      // Only the two corners are tested. For axis-aligned extents this means the whole box lies
      // inside the view.
      return IsVisible(oBound.MinPoint, oExt) && IsVisible(oBound.MaxPoint, oExt);
    }
    /// <summary>
    /// The Z of both corners is ignored.
    /// </summary>
    public static bool IsVisible(adb.Extents3d oBound) {
      return IsVisible(oBound, GetCurrentViewExtents());
    }
    public static bool IsVisible(adb.Extents3d oBound, adb.Extents2d oExt) {
      // Calling single point method twice
      return
        IsVisible(oBound.MinPoint, oExt) && IsVisible(oBound.MaxPoint, oExt);

    }
    #endregion
    #region IsVisible method suite for AutoCAD drawing entity

    /// <summary>
    /// Return true if an entity is visible in the curren drawing view.
    /// </summary>
    /// <param name="oObj">adb.Entity - The entity for check</param>
    /// <returns>bool - true if the entity is visible.</returns>
    public static bool IsVisible(adb.Entity oObj) {
      // GeometricExtents is read for the check, so entities without extents throw.
      return IsVisible(oObj, GetCurrentViewExtents());
    }
    public static bool IsVisible(adb.Entity oObj, adb.Extents2d oExt) {
      return IsVisible(oObj.GeometricExtents, oExt);
    }
    #endregion
    #region IsVisible method suite for collection of AutoCAD drawing entities

    /// <summary>
    /// Return true if a collection of entitites are visible in the curren drawing view.
    /// </summary>
    /// <param name="oColl">adb.DBObjectCollection - The entities for check</param>
    /// <returns>bool - true if the all of the entities are visible.</returns>
    public static bool IsVisible(adb.DBObjectCollection oColl) {
      // An empty collection returns true.
      return IsVisible(oColl, GetCurrentViewExtents());
    }
    public static bool IsVisible(adb.DBObjectCollection oColl, adb.Extents2d oExt) {
      // Declaring test variable
      bool isVis = true;

      // Iterate through the collection
      foreach (adb.DBObject oObj in oColl) {
        // A non-Entity member becomes null here and fails inside the entity overload.
        if (!IsVisible(oObj as adb.Entity, oExt)) {
          isVis = false;
          break;
        }
      }
      // Returning vaue
      return isVis;
    }
    #endregion
    #region IsVisible method suite for a bunch of drawing objects

    /// <summary>
    /// A null or empty array returns true, because the loop does not run and the initial value
    /// stands.
    /// </summary>
    public static bool IsVisible(adb.ObjectId[] arrObjects) {

      // Variable declaration
      bool isVis = true;
      // The view extents are taken once, outside the loop, so all objects are tested against the
      // same rectangle.
      TransactionHelper.Run(delegate(adb.Transaction _tr) {
        adb.Extents2d oExt = GetCurrentViewExtents();
        foreach (adb.ObjectId oId in arrObjects) {
          // Non-entity ids are skipped and do not affect the result.
          adb.Entity oObj = _tr.GetObject(oId, adb.OpenMode.ForRead) as adb.Entity;
          if (oObj != null) {
            if (!IsVisible(oObj, oExt))
              isVis = false;
            // Entities are disposed right after the test, while the transaction still holds them.
            oObj.Dispose();
            oObj = null;
          }
          // The loop stops at the first object outside the view.
          if (!isVis)
            break;
        }
      });
      // Returning vaue
      return isVis;
    }
    #endregion
    #endregion
    #region Redraw method
    /// <summary>
    /// A null name with mode 1 asks for a redraw of the whole screen, not of one entity.
    /// </summary>
    public static void Redraw() {
      acedRedraw(null, 1);
    }
    #endregion
    #region Zoom methods
    #region Zoom2Obj
    #region Object id
    /// <summary>
    /// Zoom to some objects in the drawing
    /// </summary>
    /// <param name="oObj">ObjectId - The object id to zoom to</param>
    /// <param name="nScale">double - (optional)Scale size of extents</param>
    /// <param name="doSelect">Boolean - Set true if it is desirable to select the object(s).</param>
    public static void ZoomToObj(adb.ObjectId oObj, double nScale = 1, bool doSelect = false) {
      // Transaction
      TransactionHelper.Run(delegate(adb.Transaction _tr) {
        // Getting needed graphic objects
        aed.Editor oEd = Docs.CurrentEd;

        // A non-entity id makes oEnt null, and the next line throws.
        adb.Entity oEnt = _tr.GetObject(oObj, adb.OpenMode.ForRead) as adb.Entity;
        adb.Extents3d oExt = oEnt.GeometricExtents;
        // Disposal happens after the extents are copied, because Extents3d is a value type.
        oEnt.Dispose();

        // Setting the view
        adg.Point2d ptMin = Points.To2d(oExt.MinPoint), ptMax = Points.To2d(oExt.MaxPoint);

        // Selecting the object (optionally)
        if (doSelect)
          oEd.SetImpliedSelection(new adb.ObjectId[] { oObj });

        // Makration of current viewpport tiling
        oEd.UpdateTiledViewportsInDatabase();

        // The viewport record is changed in the database. The editor only shows the change after
        // the update call that follows the transaction.
        adb.ViewportTableRecord oView = _tr.GetObject(oObj.Database.CurrentViewportTableRecordId, adb.OpenMode.ForWrite) as adb.ViewportTableRecord;
        oView.CenterPoint = braraVia.AutoCAD.Points.Center2d(oExt);
        // nScale multiplies the extents size, so 2 doubles the view and shows the object smaller.
        if (ptMax.X - ptMin.X > 0)
          oView.Width = (ptMax.X - ptMin.X) * nScale;
        if (ptMax.Y - ptMin.Y > 0)
          oView.Height = (ptMax.Y - ptMin.Y) * nScale;
      });
      // This must run after the transaction commits, or the editor would load the old record
      // values.
      Docs.CurrentEd.UpdateTiledViewportsFromDatabase();
    }
    #endregion
    #region Object id array
    /// <summary>
    /// Zoom to some objects in the drawing
    /// </summary>
    /// <param name="arrObjs">adb.ObjectId[] - Object id array of the objects</param>
    /// <param name="nScale">double - (optional)Scale size of extents</param>
    /// <param name="doSelect">Boolean - Set true if it is desirable to select the object(s).</param>
    public static void ZoomToObj(adb.ObjectId[] arrObjs, double nScale = 1, bool doSelect = false) {
      // Transaction
      TransactionHelper.Run(delegate(adb.Transaction _tr) {
        // Getting extents of all objects in the array
        adb.Extents3d oExt = Objects.GetBoundingBox(arrObjs);

        // Setting the view
        adg.Point2d ptMin = new adg.Point2d(oExt.MinPoint.X, oExt.MinPoint.Y), ptMax = new adg.Point2d(oExt.MaxPoint.X, oExt.MaxPoint.Y);

        // Selecting the object (optionally)
        if (doSelect)
          Docs.CurrentEd.SetImpliedSelection(arrObjs);

        // A new view record sets only center and size, so view direction and twist take their
        // defaults.
        adb.ViewTableRecord oView = new adb.ViewTableRecord();
        // The center is the midpoint of the extents, for example (0,0) to (10,4) gives (5,2).
        oView.CenterPoint = new adg.Point2d((ptMin.X + ptMax.X) * 0.5, (ptMin.Y + ptMax.Y) * 0.5);
        // A zero extent leaves that dimension at the record default, so single points do not give
        // a zero-size view.
        if (ptMax.X - ptMin.X > 0)
          oView.Width = (ptMax.X - ptMin.X) * nScale;
        if (ptMax.Y - ptMin.Y > 0)
          oView.Height = (ptMax.Y - ptMin.Y) * nScale;

        // Setting active view
        Docs.CurrentEd.SetCurrentView(oView);
      });
    }
    #endregion
    #region Object id collection
    /// <summary>
    /// Zoom to some objects in the drawing
    /// </summary>
    /// <param name="lstObjs">adb.ObjectIdCollection - Object id array of the objects</param>
    /// <param name="nScale">double - (optional)Scale size of extents</param>
    /// <param name="doSelect">Boolean - Set true if it is desirable to select the object(s).</param>
    public static void ZoomToObj(adb.ObjectIdCollection lstObjs, double nScale = 1, bool doSelect = false) {
      // Fomatting objectid array
      if (lstObjs != null && lstObjs.Count > 0) {
        // The collection is copied into an array for the array overload. Null or empty input does
        // nothing.
        adb.ObjectId[] arrObjs = new adb.ObjectId[lstObjs.Count];
        for (int _i = 0; _i < lstObjs.Count; _i++)
          arrObjs[_i] = lstObjs[_i];

        // call ZoomtoObj
        ZoomToObj(arrObjs, nScale, doSelect);
      }
    }
    #endregion
    #endregion
    #endregion
    #region Transformation method suite
    #region To WCS
    /// <summary>
    /// Order matters: plane to world, then shift by the target, then undo the view twist around the
    /// view direction.
    /// </summary>
    public static adg.Matrix3d DCS2WCS(this adb.ViewportTableRecord oVP) {
      // To WCS
      return
        adg.Matrix3d.Rotation(-oVP.ViewTwist, oVP.ViewDirection, oVP.Target) *
        adg.Matrix3d.Displacement((oVP.Target - adg.Point3d.Origin)) *
        adg.Matrix3d.PlaneToWorld(oVP.ViewDirection);
    }
    #endregion
    #region To DCS
    /// <summary>
    /// The inverse of DCS2WCS. Extents given in WCS are mapped into the view plane with it.
    /// </summary>
    public static adg.Matrix3d WCS2DCS(this adb.ViewportTableRecord oVP) {
      return oVP.DCS2WCS().Inverse();
    }
    #endregion
    #endregion
    #region Extents helper function suite

    /// <summary>
    /// Applies zoom extents to a database
    /// </summary>
    /// <param name="reaFactor">double - The factor of zoom. Usually it should be 1.0.</param>
    public static void ZoomExtents(this adb.Database oDb, double reaFactor = 1) {
      // Getting screen size and computing actual ratio
      adg.Point2d ptScreenSize = (adg.Point2d)acad.Application.GetSystemVariable("SCREENSIZE");
      // SCREENSIZE gives pixels, so for example 1600 by 900 yields an aspect ratio of about 1.78.
      double reaRatio = ptScreenSize.X / ptScreenSize.Y;
      // Extents are refreshed first so Extmin and Extmax match the current geometry.
      oDb.UpdateExt(true);

      // Initializing extmax and extmin extents
      adb.Extents3d oExt = new adb.Extents3d(oDb.Extmin, oDb.Extmax);

      // Run In transaction to get viewport record
      oDb.RunIn(delegate(adb.Transaction oTrans) {
        // Getting current viewport table record for ht size corrections
        adb.ViewportTableRecord oVP = oTrans.GetObject(oDb.CurrentViewportTableRecordId, adb.OpenMode.ForWrite) as adb.ViewportTableRecord;

        // Transforming extents to DCS
        oExt.TransformBy(oVP.WCS2DCS());

        // Calculating view size based on extents
        double reaH = Points.Height(oExt), reaW = Points.Width(oExt);

        // Extents narrower than the screen keep their height, and the width grows to fill the
        // ratio. For example, height 10 at ratio 1.78 gives width 17.8. A zero height divides to
        // infinity or NaN, and the else branch is taken.
        if (reaW / reaH < reaRatio) {
          // Height is correct, width is changed
          oVP.Height = reaH * reaFactor;
          // reaFactor scales both sides equally, so the aspect ratio is kept.
          oVP.Width = reaH * reaRatio * reaFactor;
        }
        else {
          // Width is correct, height is changed
          oVP.Width = reaW * reaFactor;
          // For example, width 20 at ratio 2 gives height 10, then scaled by reaFactor.
          oVP.Height = reaW / reaRatio * reaFactor;
        }

        // Setting the center point
        oVP.CenterPoint = Points.Center2d(oExt);
      });
    }
    #endregion
  }
}
