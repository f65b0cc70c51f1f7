/*
 * Nested helper classes each carry their inputs and a result target, and fill that target when
 * their Collect method runs inside a transaction the caller supplies. Each segment class opens its
 * object as a Curve, builds a PlineSegmentCollection from it and stores the collection as a list
 * in result.coll. The classes differ only in the third argument they give to GetSegments, or in
 * calling CleanDoubles instead. ScObjectSelection fills arrObjects either from a filtered
 * select-all or from a selection set in arrArgs.
 */
using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia;
using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace braraVia
{
  public partial class ScFunctions : Autodesk.AutoCAD.Runtime.IExtensionApplication
  {
    /// <summary>
    /// Collect passes null as the third GetSegments argument, while SegmentsThroughPoint passes
    /// ptMid and SegmentsInDirection passes nDir.
    /// </summary>
    private sealed class SegmentsBetweenPoints
    {
      public ObjectId nObj;
      public Point3d ptStart;
      public Point3d ptEnd;
      public ScFunctions.SegmentsResult result;

      internal void Collect(Transaction _tr)
      {
        // The object is read through the caller's transaction, so Collect must run while that
        // transaction is open; an id that is not a Curve leaves result unchanged.
        Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
        PlineSegmentCollection p;
        if (e != null && (p = new PlineSegmentCollection(e).GetSegments(ptStart, ptEnd, null)) != null)
          result.coll = p.AsList();
      }
    }

    private sealed class SegmentsThroughPoint
    {
      public ObjectId nObj;
      public Point3d ptStart;
      public Point3d ptEnd;
      public Point3d ptMid;
      public ScFunctions.SegmentsResult result;

      internal void Collect(Transaction _tr)
      {
        Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
        PlineSegmentCollection p;
        if (e != null && (p = new PlineSegmentCollection(e).GetSegments(ptStart, ptEnd, ptMid)) != null)
          result.coll = p.AsList();
      }
    }

    private sealed class SegmentsInDirection
    {
      public ObjectId nObj;
      public Point3d ptStart;
      public Point3d ptEnd;
      public short nDir;
      public ScFunctions.SegmentsResult result;

      internal void Collect(Transaction _tr)
      {
        Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
        PlineSegmentCollection p;
        if (e != null && (p = new PlineSegmentCollection(e).GetSegments(ptStart, ptEnd, nDir)) != null)
          result.coll = p.AsList();
      }
    }

    private sealed class CleanedSegments
    {
      public ObjectId nObj;
      public ScFunctions.SegmentsResult result;

      internal void Collect(Transaction _tr)
      {
        Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
        PlineSegmentCollection p;
        if (e != null && (p = new PlineSegmentCollection(e)) != null)
        {
          // No start or end points are given, so coll holds segments of the whole curve after
          // CleanDoubles.
          p.CleanDoubles();
          result.coll = p.AsList();
        }
      }
    }

    private sealed class ScObjectSelection
    {
      public ObjectId[] arrObjects;
      public TypedValue[] arrArgs;

      internal void SelectAllScObjects()
      {
        try
        {
          PromptSelectionResult e = Docs.CurrentEd.SelectAll(new SelectionFilter(Filter.AllScObjOfModelSpace));
          // A status other than OK or an empty selection leaves arrObjects as it was, which is
          // null if it was never set.
          if (e.Status == PromptStatus.OK && e.Value.Count > 0)
            arrObjects = e.Value.GetObjectIds();
        }
        catch (Autodesk.AutoCAD.Runtime.Exception)
        {
        }
      }

      internal void TakeFromArgument(int nPos)
      {
        // nPos must index arrArgs, and that value must be a SelectionSet, or the indexing or the
        // cast throws.
        arrObjects = ((SelectionSet)arrArgs[nPos].Value).GetObjectIds();
      }
    }

    /// <summary>
    /// These signatures match SelectAllScObjects and TakeFromArgument respectively.
    /// </summary>
    delegate void MethodInvoker1();
    delegate void MethodInvoker2(int nPos);
  }
}
