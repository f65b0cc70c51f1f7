/*
 * Exposes polyline, SHX-shape and host-application queries as LISP functions. Each function logs
 * its call, then picks a branch by the count and type codes of the LISP arguments: 5006 is cast to
 * ObjectId, 5009 to Point3d, 5002 to Point2d, 5003 to Int16, 5007 to SelectionSet and 5005 to a
 * string, while 5016 and 5017 bracket a list. Drawing objects are read only inside
 * TransactionHelper.Run callbacks. Results are gathered in a TypedValueCollection, with list
 * brackets and dotted pairs, and then turned into a ResultBuffer; a bool or null means failure or
 * no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using Bricscad.ApplicationServices;
using braraVia.AutoCAD;

using braraVia.Common;

using Bricscad.EditorInput;

namespace braraVia
{
  public partial class ScFunctions : IExtensionApplication
  {

    #region ScPolyline

    /// <summary>
    /// LISP Function to build a list of plinesegements of an input-polyline.
    /// </summary>
    /// <param name="rb">ObjectId of the polyline, optionally followed by start, end and mid point or direction</param>
    /// <returns>Nil on failure otherwise a list of polylinesegements</returns>
    [LispFunction("polyline_getsegments")]
    public static ResultBuffer LispScPolylineGetSegments(ResultBuffer rb)
    {
      // Every call is logged with its raw arguments before any validation, so rejected calls are
      // logged as well.
      WriteLog("polyline_getsegments", rb);
      if (rb != null)
      {

        // Starts empty and is only replaced when a branch succeeds. An argument shape that matches
        // no branch, an erased object or a non-curve therefore returns the conversion of an empty
        // collection, not null.
        TypedValueCollection _coll = new TypedValueCollection();
        var _arrVals = rb.AsArray();
        var _iLen = _arrVals.Length;

        // A lone ObjectId hands the whole choice of section to Pline.SelectSection instead of
        // taking bounds from the caller.
        if (_iLen == 1 && _arrVals[0].TypeCode == 5006)
        {
          var _objId = (ObjectId)_arrVals[0].Value;
          if (!Objects.Erased(_objId))
          {
            TransactionHelper.Run(_tr =>
            {
              var _curve = _tr.GetObject(_objId, OpenMode.ForRead) as Curve;
              if (_curve != null)
              {
                PlineSegmentCollection _plineSegments;
                if ((_plineSegments = Pline.SelectSection(_curve)) != null)
                  _coll = _plineSegments.AsList();
              }
            });
          }
        }
        else if (_iLen == 3 && _arrVals[0].TypeCode == 5006 && _arrVals[1].TypeCode == 5009 && _arrVals[2].TypeCode == 5009)
        {
          var _objId = (ObjectId)_arrVals[0].Value;
          var _ptStart = (Point3d)_arrVals[1].Value;
          var _ptEnd = (Point3d)_arrVals[2].Value;
          if (!Objects.Erased(_objId))
          {
            TransactionHelper.Run(_tr =>
            {
              var _curve = _tr.GetObject(_objId, OpenMode.ForRead) as Curve;
              if (_curve != null)
              {
                PlineSegmentCollection _plineSegments;
                // With start and end points only, null is passed as the third argument, so no mid
                // point limits which way the section runs between the two points.
                if ((_plineSegments = new PlineSegmentCollection(_curve).GetSegments(_ptStart, _ptEnd, null)) != null)
                  _coll = _plineSegments.AsList();
              }
            });
          }
        }
        else if (_iLen == 4 && _arrVals[0].TypeCode == 5006 && _arrVals[1].TypeCode == 5009 && _arrVals[2].TypeCode == 5009 && _arrVals[3].TypeCode == 5009)
        {
          var _objId = (ObjectId)_arrVals[0].Value;
          var _ptStart = (Point3d)_arrVals[1].Value;
          var _ptEnd = (Point3d)_arrVals[2].Value;
          var _ptMid = (Point3d)_arrVals[3].Value;
          if (!Objects.Erased(_objId))
          {
            TransactionHelper.Run(_tr =>
            {
              var _curve = _tr.GetObject(_objId, OpenMode.ForRead) as Curve;
              if (_curve != null)
              {
                PlineSegmentCollection _plineSegments;
                // The extra point goes to the same GetSegments call as the third argument, unlike
                // the direction overload used in the next branch.
                if ((_plineSegments = new PlineSegmentCollection(_curve).GetSegments(_ptStart, _ptEnd, _ptMid)) != null)
                  _coll = _plineSegments.AsList();
              }
            });
          }
        }
        else if (_iLen == 4 && _arrVals[0].TypeCode == 5006 && _arrVals[1].TypeCode == 5009 && _arrVals[2].TypeCode == 5009 && _arrVals[3].TypeCode == 5003)
        {
          var _objId = (ObjectId)_arrVals[0].Value;
          var _ptStart = (Point3d)_arrVals[1].Value;
          var _ptEnd = (Point3d)_arrVals[2].Value;
          var _iDir = (Int16)_arrVals[3].Value;
          if (!Objects.Erased(_objId))
          {
            TransactionHelper.Run(_tr =>
            {
              var _curve = _tr.GetObject(_objId, OpenMode.ForRead) as Curve;
              if (_curve != null)
              {
                PlineSegmentCollection _plineSegments;
                if ((_plineSegments = new PlineSegmentCollection(_curve).GetSegments(_ptStart, _ptEnd, _iDir)) != null)
                  _coll = _plineSegments.AsList();
              }
            });
          }
        }
        else if (_iLen == 2 && _arrVals[0].TypeCode == 5006 && _arrVals[1].TypeCode == 5021)
        {
          var _objId = (ObjectId)_arrVals[0].Value;
          if (!Objects.Erased(_objId))
          {
            TransactionHelper.Run(_tr =>
            {
              var _curve = _tr.GetObject(_objId, OpenMode.ForRead) as Curve;
              if (_curve != null)
              {
                PlineSegmentCollection _plineSegments;
                if ((_plineSegments = new PlineSegmentCollection(_curve)) != null)
                {
                  _plineSegments.CleanDoubles();
                  _coll = _plineSegments.AsList();
                }
              }
            });
          }
        }
        return _coll.ToResultBuffer();
      }
      return null;
    }

    /// <summary>
    /// LISP Function to decide if a given polyline is clockwise or counterclockwise.
    /// </summary>
    /// <param name="rb">Variant - first parameter Objectid of a polyline otherwise a list of 2d or 3d vertices</param>
    /// <returns>bool - true = clockwise, false = counterclockwise</returns>
    [LispFunction("polyline_isclockwise")]
    public static bool LispScPolylineIsClockwise(ResultBuffer rb)
    {
      WriteLog("polyline_isclockwise", rb);

      // Stays false for unknown argument shapes, non-curve objects or a bad point list, so false
      // covers both counterclockwise and failure.
      bool isClockwise = false;
      if (rb != null)
      {
        var arrVals = rb.AsArray();
        var iLen = arrVals.Length;
        if (iLen == 1 && arrVals[0].TypeCode == 5006)
        {
          // The ObjectId is not checked with Objects.Erased here, unlike polyline_getsegments.
          TransactionHelper.Run(_tr =>
          {
            Curve _curve = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Curve;
            if (_curve != null)
            {
              isClockwise = Pline.IsClockwise(_curve);
              _curve.Dispose();
              _curve = null;
            }
          });
        }
        else if (iLen > 2 && arrVals[0].TypeCode == 5016 && arrVals[iLen - 1].TypeCode == 5017)
        {
          bool _bP = true;

          const short iPointPlain = 5002;
          const short iPointWith3d = 5009;
          var _pts = new Point3dCollection();
          for (var _j = 1; _j < iLen - 1; _j++)
          {
            TypedValue _tv = arrVals[_j];
            // 2D points get Z = 0 so that 2D and 3D points can be mixed in one collection. For
            // example (list '(0 0) '(1 0 5)) yields (0,0,0) and (1,0,5).
            if (_tv.TypeCode == iPointPlain)
              _pts.Add(Points.To3d((Point2d)_tv.Value, 0d));
            else if (_tv.TypeCode == iPointWith3d)
              _pts.Add((Point3d)_tv.Value);
            else
            {
              // Any item that is not a point stops the loop and leaves the result false instead of
              // testing a partial list.
              _bP = false;
              break;
            }
          }
          if (_bP)
            isClockwise = Points.IsClockwise(_pts);
        }
      }
      return isClockwise;
    }

    /// <summary>
    /// Lisp Function to select a polyline object
    /// - selection is filtered by input list of objects
    /// </summary>
    [LispFunction("polyline_select")]
    public static object LispScPolylineSelect(ResultBuffer rb)
    {
      WriteLog("polyline_select", rb);
      if (rb != null)
      {
        object oRet = null;
        var arrVals = rb.AsArray();

        // Four argument layouts are accepted: a lone selection set; a selection set and a string
        // in either order; a string followed by ObjectIds; or ObjectIds with an optional trailing
        // string.
        ObjectId[] lstObj = new ObjectId[0];
        string strLayer = "";
        if (arrVals.Length == 1 && arrVals[0].TypeCode == 5007)
        {
          lstObj = ((SelectionSet)arrVals[0].Value).GetObjectIds();
        }
        else if (arrVals.Length == 2 && ((arrVals[0].TypeCode == 5007 && arrVals[1].TypeCode == 5005) || (arrVals[1].TypeCode == 5007 && arrVals[0].TypeCode == 5005)))
        {
          // Finds which of the two positions holds the selection set; the string is taken from the
          // other position.
          var _nIndex = arrVals[0].TypeCode == 5007 ? 0 : 1;
          lstObj = ((SelectionSet)arrVals[_nIndex].Value).GetObjectIds();
          strLayer = arrVals[_nIndex == 1 ? 0 : 1].Value.ToString();
        }
        else if (arrVals[0].TypeCode == 5005)
        {
          strLayer = arrVals[0].Value.ToString();
          // GetObjectIds(1) skips the string at index 0 and collects ids from the rest.
          lstObj = arrVals.GetObjectIds(1);
        }
        else
        {
          lstObj = arrVals.GetObjectIds(0);
          if (arrVals[arrVals.Length - 1].TypeCode == 5005)
            strLayer = arrVals[arrVals.Length - 1].Value.ToString();
        }

        if (lstObj.Length > 0)
        {
          // The document is locked before PlineSegmentCollection.Applicable filters the ids and
          // before the transaction opens the curves.
          using (var _lock = Docs.CurrentDoc.LockDocument())
          {
            lstObj = lstObj.ToList().FindAll(nObj =>
            {
              return PlineSegmentCollection.Applicable(nObj);
            }).ToArray();

            if (lstObj != null && lstObj.Length > 0)
            {
              TransactionHelper.Run(_tr =>
              {
                List<Curve> _lstItems = new List<Curve>();
                foreach (ObjectId _id in lstObj)
                {
                  Curve _curve = _tr.GetObject(_id, OpenMode.ForRead) as Curve;
                  if (_curve != null)
                    _lstItems.Add(_curve);
                }

                // The user picks on screen from the gathered curves; only the ObjectId of the
                // chosen curve leaves the transaction, through oRet.
                var _sel = Pline.SelectOnScreen(_lstItems, "\nWählen Sie ein Objekt: ");
                if (_sel != null)
                  oRet = _sel.ObjectId;

                // The opened curves are disposed inside the transaction once the selection is
                // done. Setting the lambda parameter to null has no effect outside the lambda.
                _lstItems.ForEach(oItem =>
                {
                  oItem.Dispose();
                  oItem = null;
                });
                _lstItems.Clear();
                _lstItems = null;
              });
            }
          }
        }

        // Stays null when no id passes the filter or the user picks nothing.
        return oRet;
      }
      return null;
    }

    [LispFunction("polyline_showerrors")]
    public static object LispScPolylineShowErrors(ResultBuffer rb)
    {
      WriteLog("polyline_showerrors", rb);

      ObjectId _objId;
      object oVal;
      // The single-ObjectId form returns error points. The form with more than two items, starting
      // with 5016 and ending with 5017, draws markers and returns true.
      if (rb != null && rb.Count() == 1 && (oVal = rb.GetItemValue(0, Bricscad.Runtime.LispDataType.ObjectId)) != null)
      {
        TypedValueCollection _coll = new TypedValueCollection();

        TransactionHelper.Run(_tr =>
        {
          var _curve = _tr.GetObject((ObjectId)oVal, OpenMode.ForRead) as Curve;
          if (_curve != null)
          {
            PlineErrorData _er = Pline.ShowErrors(_curve);

            // The doubled points come first, then the self-intersection points, all in one flat
            // list. The caller cannot tell the two groups apart by structure. A non-curve id
            // yields an empty collection.
            _coll.AddListBegin();
            foreach (Point3d p3d in _er.ListOfDoubledPoints)
            {
              _coll.Add(p3d.ToTypedValue());
            }
            foreach (Point3d p3d in _er.ListOfSelfIntersectionPoints)
            {
              _coll.Add(p3d.ToTypedValue());
            }
            _coll.AddListEnd();
            _curve.Dispose();
            _curve = null;
          }

        });

        return _coll.ToResultBuffer();
      }
      else if (rb != null && rb.Count() > 2)
      {
        var arrLD = rb.AsArray();
        if (arrLD[0].TypeCode == 5016 && arrLD[arrLD.Length - 1].TypeCode == 5017)
        {
          var _coll = new ObjectIdCollection();
          for (int _i = 1; _i < arrLD.Length - 1; _i++)
          {
            var tv = arrLD[_i];
            // Only polyline and 2D-polyline class names that are not erased are accepted. The
            // first item that fails this returns null for the whole call, before anything is
            // drawn.
            if (tv.TypeCode == 5006 && (_objId = (ObjectId)tv.Value).ObjectClass.Name is "AcDbPolyline" or "AcDb2dPolyline" && !Objects.Erased(_objId))
              _coll.Add(_objId);
            else
              return null;
          }
          if (_coll.Count > 0)
          {
            TransactionHelper.Run(_tr =>
            {
              var _db = Docs.CurrentDb;
              // Both marker definitions are fetched or created once per call, before the loop, and
              // shared by every polyline passed in.
              ObjectId _idErrDbl = Symbols.GetOrCreateErrorDouble(_db);
              ObjectId _idErrCross = Symbols.GetOrCreateErrorCross(_db);

              foreach (ObjectId _id in _coll)
              {
                // The using block disposes each curve as soon as its markers have been added.
                using (Curve _curve = _tr.GetObject(_id, OpenMode.ForRead) as Curve)
                {
                  PlineErrorMarkerCollection.Add(_curve, _idErrCross, _idErrDbl);
                }
              }
            });
            // True only reports that markers were added for at least one polyline, not whether any
            // errors were found.
            return true;
          }
        }
        return null;
      }
      else
        return null;
    }

    [LispFunction("polygon_showerrors")]
    public static object LispScPolygonShowErrors(ResultBuffer rb)
    {
      WriteLog("polygon_showerrors", rb);

      ObjectId _objId;
      if (rb != null && rb.Count() > 2)
      {
        var arrLD = rb.AsArray();
        if (arrLD[0].TypeCode == 5016 && arrLD[arrLD.Length - 1].TypeCode == 5017)
        {
          var _coll = new ObjectIdCollection();
          for (int _i = 1; _i < arrLD.Length - 1; _i++)
          {
            var tv = arrLD[_i];
            // Uses the same all-or-nothing check as polyline_showerrors: one non-polyline or
            // erased item rejects the whole list.
            if (tv.TypeCode == 5006 && (_objId = (ObjectId)tv.Value).ObjectClass.Name is "AcDbPolyline" or "AcDb2dPolyline" && !Objects.Erased(_objId))
              _coll.Add(_objId);
            else
              return null;
          }
          if (_coll.Count > 0)
            return Pline.ExportPolygonErrors(_coll);
        }
        return null;
      }
      else
        return null;
    }

    #endregion ScPolyline

    #region ScShx

    /// <summary>
    /// create lisp function to find shapes within shx font file
    /// </summary>
    [LispFunction("shx_get_names")]
    public static ResultBuffer LispScSHXGetNames(ResultBuffer rb)
    {
      WriteLog("shx_get_names", rb);

      if (rb != null)
      {
        var args = rb.AsArray();
        if (args.GetLength(0) == 1)
        {
          TypedValue tv = args[0];
          List<string> _lstShape; 
          // Needs exactly one string argument. A null or empty name list returns null, not an
          // empty list, so LISP sees nil for "no shapes".
          if (tv.TypeCode == 5005 && (_lstShape = SHX.GetShapeNamesFromSHX(tv.Value.ToString())) != null && _lstShape.Count > 0)
          {

            // The names come back as one LISP list of strings, in the order
            // SHX.GetShapeNamesFromSHX gives them.
            var _coll = new TypedValueCollection();
            _coll.AddListBegin();
            foreach (string _shape in _lstShape)
              _coll.Add(new TypedValue(5005, _shape));
            _coll.AddListEnd();
            return _coll.ToResultBuffer();
          }
          else
            return null;
        }
        else
          return null;
      }
      return null;
    }

    #endregion ScShx

    #region ScApplication

    [LispFunction("autocad_caption")]
    public static bool LispScAutoCADCaption(ResultBuffer rb)
    {
      WriteLog("autocad_caption", rb);

      TypedValue[] args;
      // An empty string is refused and returns false without touching the caption.
      if (rb != null && (args = rb.AsArray()).Length == 1 && args[0].TypeCode == 5005 &&
          args[0].Value.ToString() != "")
      {
        AcadApp.SetAcadCaption(args[0].Value.ToString());
        // The main window is disabled and then enabled again right after the caption is set, so it
        // ends up enabled.
        Windows.SetWindowEnabled(AcadApp.AcadIntPtr, false);
        Windows.SetWindowEnabled(AcadApp.AcadIntPtr, true);
        return true;
      }
      else
        return false;
    }

    [LispFunction("autocad_searchpaths")]
    public static ResultBuffer LispScAutoCADSearchPaths(ResultBuffer rb)
    {
      WriteLog("autocad_searchpaths", rb);

      TypedValue[] args;
      // With no argument or a single nil (5019), the support paths are returned. Because && binds
      // tighter than ||, a null buffer never reaches AsArray.
      if (rb == null || (args = rb.AsArray()).Length == 1 && args[0].TypeCode == 5019)
      {
        return AcadApp.AcadSupportPaths.CreateResultBuffer();
      }
      else if ((args = rb.AsArray()).Length == 1 && args[0].TypeCode == 5021)
      {
        return AcadApp.AcadSearchPaths.CreateResultBuffer();
      }
      else
        return null;
    }

    [LispFunction("autocad_hatchpatternfiles")]
    public static ResultBuffer LispScAutoCADHatchPatternFiles(ResultBuffer rb)
    {
      WriteLog("autocad_hatchpatternfiles", rb);
      // Only answers a call with no arguments; any argument returns null.
      if (rb == null)
      {
        var csslHatchDirectory = new TypedValueCollection();
        csslHatchDirectory.AddListBegin();
        // Produces one flat LISP list of file-name strings.
        Hatches.HatchFiles.ForEach(strFile => { csslHatchDirectory.Add(new TypedValue(5005, strFile)); });
        csslHatchDirectory.AddListEnd();
        return csslHatchDirectory.ToResultBuffer();
      }
      return null;
    }

    [LispFunction("autocad_hatchpatterns")]
    public static ResultBuffer LispScAutoCADHatchPatterns(ResultBuffer rb)
    {
      WriteLog("autocad_hatchpatterns", rb);
      if (rb == null)
      {
        var csslPatterns = new TypedValueCollection();
        var arrLst = Hatches.HatchPatterns;
        csslPatterns.AddListBegin();
        var _progress = new ProgressMeter();
        // The meter limit equals the number of patterns, and each loop step advances it by one.
        _progress.SetLimit(arrLst.Count);
        _progress.Start("Ich suche Schraffurmuster...");

        foreach (HatchPatternName hpn in arrLst)
        {
          _progress.MeterProgress();
          csslPatterns.AddListBegin();
          // Each pattern becomes its own association list keyed 1 = pattern name, 2 = description,
          // 3 = file name. For example two patterns give ((1 . n)(2 . d)(3 . f)) twice inside an
          // outer list.
          csslPatterns.AddDottedPair(1, hpn.PatternName);
          csslPatterns.AddDottedPair(2, hpn.Description);
          csslPatterns.AddDottedPair(3, hpn.FileName);
          csslPatterns.AddListEnd();
        }
        csslPatterns.AddListEnd();
        // The meter is stopped and disposed only after the loop finishes; an exception thrown
        // inside the loop would skip this.
        _progress.Stop();
        _progress.Dispose();
        _progress = null;
        return csslPatterns.ToResultBuffer();
      }
      return null;
    }

    [LispFunction("autocad_ismap")]
    public static bool LispScAutoCADIsMap(ResultBuffer rb)
    {
      WriteLog("autocad_ismap", rb);
      // Arguments are ignored; only the flag from AcadApp is returned.
      return AcadApp.AcadIsMap;
    }

    [LispFunction("autocad_linetypefiles")]
    public static ResultBuffer LispScAutoCADLinetypeFiles(ResultBuffer rb)
    {
      WriteLog("autocad_linetypefiles", rb);
      if (rb == null)
      {
        var csslLinetypesDirectory = new TypedValueCollection();
        csslLinetypesDirectory.AddListBegin();
        // Same shape as autocad_hatchpatternfiles: a flat list of strings, and only when there are
        // no arguments.
        Linetypes.LinetypeFiles.ForEach(strFile => { csslLinetypesDirectory.Add(new TypedValue(5005, strFile)); });
        csslLinetypesDirectory.AddListEnd();
        return csslLinetypesDirectory.ToResultBuffer();
      }

      return null;
    }

    [LispFunction("autocad_linetypepatterns")]
    public static ResultBuffer LispScAutoCADLinetypePatterns(ResultBuffer rb)
    {
      WriteLog("autocad_linetypepatterns", rb);
      if (rb == null)
      {
        var csslLinetypes = new TypedValueCollection();
        csslLinetypes.AddListBegin();
        var arrLst = Linetypes.LinetypePatterns;
        var _progress = new ProgressMeter();
        _progress.SetLimit(arrLst.Count);
        _progress.Start("Ich suche Linientypen...");
        foreach (LinetypeDefinition ltd in arrLst)
        {
          _progress.MeterProgress();
          csslLinetypes.AddListBegin();
          // Uses the key scheme of autocad_hatchpatterns, plus key 4 for the linetype definition
          // string.
          csslLinetypes.AddDottedPair(1, ltd.PatternName);
          csslLinetypes.AddDottedPair(2, ltd.Description);
          csslLinetypes.AddDottedPair(3, ltd.FileName);
          csslLinetypes.AddDottedPair(4, ltd.Definition);
          csslLinetypes.AddListEnd();
        }
        csslLinetypes.AddListEnd();
        _progress.Stop();
        _progress.Dispose();
        _progress = null;
        return csslLinetypes.ToResultBuffer();
      }

      return null;
    }

    [LispFunction("autocad_modules")]
    public static ResultBuffer LispScAppModules(ResultBuffer rb)
    {
      WriteLog("autocad_modules", rb);
      if (rb == null)
      {
        // The parameter variable is reused for the result. The modules go in as plain values with
        // no list-begin and list-end markers.
        rb = new ResultBuffer();
        foreach (string strModule in AcadApp.AcadModules)
          rb.Add(strModule.ToTypedValue());
        return rb;
      }
      return null;
    }

    [LispFunction("autocad_product_key")]
    public static string LispScAutoCADProductKey(ResultBuffer rb)
    {
      // Neither logs nor checks arguments, unlike the other functions here.
      return AcadApp.AcadKey;
    }

    [LispFunction("autocad_statustext")]
    public static bool LispScAutoCADStatusText(ResultBuffer rb)
    {
      WriteLog("autocad_statustext", rb);
      // Always false, whatever is passed in; only the logging happens.
      return false;
    }

    [LispFunction("autocad_transactioncommitting")]
    public static bool LispScAutoCADTransactionCommitting(ResultBuffer rb)
    {
      // No call is logged. Any argument makes the function return false instead of the flag.
      if (rb == null)
        return TransactionHelper.CommittingInProgress;

      return false;
    }

    [LispFunction("autocad_transactionstarted")]
    public static bool LispScAutoCADTransactionStarted(ResultBuffer rb)
    {
      // Same pattern as autocad_transactioncommitting, but reports whether a transaction has been
      // started.
      if (rb == null)
        return TransactionHelper.TransactionStarted;

      return false;
    }

    [LispFunction("autocad_windowtotop")]
    public static bool LispScAutoCADWindowToTop(ResultBuffer rb)
    {
      WriteLog("autocad_windowtotop", rb);
      if (rb == null)
      {
        // The window is brought to the top before focus is set, and the function only does so when
        // called with no arguments.
        Windows.WindowToTop(AcadApp.AcadIntPtr);
        AcadApp.SetFocusToAutoCAD();
        return true;
      }
      return false;
    }

    #endregion ScApplication
  }
}
