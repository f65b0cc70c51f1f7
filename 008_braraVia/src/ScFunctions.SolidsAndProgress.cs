/*
 * Exposes AutoCAD features to LISP through LispFunction entry points on the partial ScFunctions
 * class: face mapping data, material selection, solid vertices, edges and surfaces, picking one of
 * several candidate points, a progress display and visual styles. Each entry point logs its call
 * with WriteLog, checks the argument count and type codes of the incoming ResultBuffer, and
 * returns null or false when they do not match. Database objects are read inside TransactionHelper
 * delegates. Results are built in a TypedValueCollection with explicit list begin and end markers
 * and then converted to a ResultBuffer. The progress functions share state only through the
 * Progress class, so a caller has to start a progress before continuing or stopping it.
 */
using System;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Collections.Generic;

using WinApp = System.Windows.Forms.Application;
using Task     = System.Threading.Tasks.Task;
using TaskCore = System.Threading.CancellationTokenSource;

using Cnvrt = braraVia.Common.Convert;
using View = braraVia.AutoCAD.View;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using braraVia.AutoCAD;

namespace braraVia
{
  public partial class ScFunctions : IExtensionApplication
  {
    #region Mapping

    /// <summary>
    /// Returns the mapping data of a face as a nested list: (file (face points...) (image
    /// points...)). The file slot is nil when the mapping has no source file, and the image list is
    /// then replaced by nil as well. When the arguments are rejected, or no mapping is found, the
    /// function returns null.
    /// </summary>
    [LispFunction("autocad_mapping_getdata")]
    public static ResultBuffer LispAcGetMapping(ResultBuffer rb)
    {
      WriteLog("autocad_mapping_getdata", rb);

      if (rb == null)
        return null;

      var oArgs = rb.AsArray();

      // This accepts only two arguments: a face id with a point, in either order, or two ids. The
      // code treats type code 5006 as an ObjectId and 5009 as a Point3d. For example, (point id)
      // passes through the second clause, while (point point) or three arguments return null.
      if (oArgs.Length != 2 || (oArgs[0].TypeCode != 5006 || oArgs[1].TypeCode != 5009) && (oArgs[1].TypeCode != 5006 || oArgs[0].TypeCode != 5009) && (oArgs[1].TypeCode != 5006 || oArgs[0].TypeCode != 5006))
        return null;

      rb = null;

      var nFace = ObjectId.Null;
      var nBase = ObjectId.Null;
      var ptBase = Point3d.Origin;
      var uPoint = false;

      MappingInfo oInfo = new MappingInfo();

      // Two ids are tested first, so in that case the second id is always taken as the base curve
      // and never as a point.
      if (oArgs[1].TypeCode == 5006 && oArgs[0].TypeCode == 5006)
      {
        nFace = (ObjectId)oArgs[0].Value;
        nBase = (ObjectId)oArgs[1].Value;
      }
      else if (oArgs[0].TypeCode == 5006)
      {
        nFace = (ObjectId)oArgs[0].Value;
        ptBase = (Point3d)oArgs[1].Value;
        uPoint = true;
      }
      else if (oArgs[1].TypeCode == 5006)
      {
        nFace = (ObjectId)oArgs[1].Value;
        ptBase = (Point3d)oArgs[0].Value;
        uPoint = true;
      }

      // The three branches mirror the argument forms. Each reads the face in a transaction on the
      // face's own database. An object that is not a Face, or a base that is not a Curve, leaves
      // oInfo at its initial value.
      if (nFace != ObjectId.Null && nBase != ObjectId.Null)
      { /// select surface with base polyline
        TransactionHelper.RunIn(nFace.Database, delegate (Transaction oTrans)
        {
          var oFace = oTrans.GetObject(nFace, OpenMode.ForRead) as Face;
          var oLine = oTrans.GetObject(nBase, OpenMode.ForRead) as Curve;

          if (oFace != null && oLine != null)
            oInfo = Faces.GetMappingInfo(oFace, oLine);
        });
      }
      else if (nFace != ObjectId.Null && uPoint)
      { /// select surface with XYZ point
        TransactionHelper.RunIn(nFace.Database, delegate (Transaction oTrans)
        {
          var oFace = oTrans.GetObject(nFace, OpenMode.ForRead) as Face;

          if (oFace != null)
            oInfo = Faces.GetMappingInfo(oFace, ptBase);
        });
      }
      else if (nFace != ObjectId.Null)
      { /// only surface selected
        TransactionHelper.RunIn(nFace.Database, delegate (Transaction oTrans)
        {
          var oFace = oTrans.GetObject(nFace, OpenMode.ForRead) as Face;

          if (oFace != null)
            oInfo = Faces.GetMappingInfo(oFace);
        });
      }

      // Only a result that differs from MappingInfo.Null is converted; any other outcome falls
      // through to the final null.
      if (oInfo != MappingInfo.Null)
      {
        var coll = new TypedValueCollection();

        /// Datei
        coll.AddListBegin();
        // The outer list opened above is closed only after all three slots have been added, so
        // each slot stays inside one list.
        if (string.IsNullOrEmpty(oInfo.SourceFile))
          coll.AddNil();
        else
          coll.Add(oInfo.SourceFile.ToTypedValue());

        /// Face Koordinaten
        coll.AddListBegin();
        oInfo.Coordinates.ToList().ForEach(p => coll.Add(p.ToTypedValue()));
        coll.AddListEnd();

        /// Image-Koordinaten
        if (string.IsNullOrEmpty(oInfo.SourceFile))
          coll.AddNil();
        else
        {
          // The image coordinates are emitted only when a source file exists, which keeps the
          // third slot nil exactly when the first one is nil.
          coll.AddListBegin();
          oInfo.MappingCoordinates.ToList().ForEach(p => coll.Add(p.ToTypedValue()));
          coll.AddListEnd();
        }

        coll.AddListEnd();

        return coll.ToResultBuffer();
      }

      return null;
    }

    #endregion

    #region Materials

    /// <summary>
    /// Works only when called without arguments. It lets the user pick a material and returns its
    /// ObjectId. Passing arguments, or getting a null id back, yields null.
    /// </summary>
    [LispFunction("autocad_mapping_selectmaterial")]
    public static object LispAcGetMaterial(ResultBuffer rb)
    {
      WriteLog("autocad_mapping_selectmaterial", rb);

      /// select and copy Material
      if (rb == null)
      {
        var oInfo = Materials.SelectMaterial();

        if (oInfo.MaterialId != ObjectId.Null)
          return oInfo.MaterialId;
      }

      return null;
    }

    #endregion

    #region 3D-Solids

    /// <summary>
    /// Returns the vertices of the Solid3d objects among the given ids. One solid gives a flat list
    /// of points, and several solids give a list of per-solid point lists, so callers must handle
    /// both shapes.
    /// </summary>
    [LispFunction("autocad_solid_getvertices")]
    public static object LispAcGetSolidVertices(ResultBuffer rb)
    {
      WriteLog("autocad_solid_getvertices", rb);

      if (rb != null)
      {
        var ids = rb.GetObjectIds(0);

        if (ids != null && ids.Length > 0)
        {
          var points = new List<IEnumerable<Point3d>>();

          TransactionHelper.Run(delegate (Transaction oTrans)
          {
            foreach (var uid in ids)
            {
              var oObject = oTrans.GetObject(uid, OpenMode.ForRead);

              // Ids of other entity types are skipped silently rather than rejected. If no id is a
              // solid, the count stays 0 and the function returns null.
              if (oObject is Solid3d)
              {
                var oSolid3d = oObject as Solid3d;

                points.Add(oSolid3d.GetVertices());
              }
            }
          });

          if (points.Count == 0)
            return null;

          // The count here is the number of solids, not points. A single solid is returned without
          // an outer wrapping list.
          if (points.Count == 1)
            return points[0].CreateResultBuffer();

          // For several solids, each AddList call writes one solid's points as its own sublist
          // inside the outer list.
          var collRet = new TypedValueCollection();

          collRet.AddListBegin();
          foreach (var lst in points)
            collRet.AddList(lst);
          collRet.AddListEnd();

          return collRet.ToResultBuffer();
        }
      }

      return null;
    }

    /// <summary>
    /// Returns each solid edge as a (start end) pair of points. Edges are not evaluated between
    /// their ends, so a curved edge is reduced to its two endpoints.
    /// </summary>
    [LispFunction("autocad_solid_getedges")]
    public static object LispAcGetSolidEdges(ResultBuffer rb)
    {
      WriteLog("autocad_solid_getedges", rb);

      if (rb != null)
      {
        var ids = rb.GetObjectIds(0);

        if (ids != null && ids.Length > 0)
        {
          var edges = new List<IEnumerable<Curve3d>>();

          TransactionHelper.Run(delegate (Transaction oTrans)
          {
            foreach (var uid in ids)
            {
              var oObject = oTrans.GetObject(uid, OpenMode.ForRead);

              if (oObject is Solid3d)
              {
                var oSolid3d = oObject as Solid3d;

                edges.Add(oSolid3d.GetEdges());
              }
            }
          });

          if (edges.Count == 0)
            return null;

          // The single-solid result is ((s e) (s e) ...). The multi-solid result below adds one
          // more level: (((s e) ...) ((s e) ...)).
          if (edges.Count == 1)
          {
            var collRet = new TypedValueCollection();

            collRet.AddListBegin();
            foreach (var obj in edges[0])
            {
              collRet.AddListBegin();
              collRet.Add(obj.StartPoint.ToTypedValue());
              collRet.Add(obj.EndPoint.ToTypedValue());
              collRet.AddListEnd();
            }
            collRet.AddListEnd();

            return collRet.ToResultBuffer();
          }

          var collRetS = new TypedValueCollection();

          collRetS.AddListBegin();
          foreach (var lst in edges)
          {
            collRetS.AddListBegin();
            foreach (var obj in lst)
            {
              collRetS.AddListBegin();
              collRetS.Add(obj.StartPoint.ToTypedValue());
              collRetS.Add(obj.EndPoint.ToTypedValue());
              collRetS.AddListEnd();
            }
            collRetS.AddListEnd();
          }
          collRetS.AddListEnd();

          return collRetS.ToResultBuffer();
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the surfaces of the given solids, each surface as a list of points taken from a
    /// Point3dCollection. Non-solid ids are skipped, as in the vertex and edge functions.
    /// </summary>
    [LispFunction("autocad_solid_getsurfaces")]
    public static object LispAcGetSolidSurfaces(ResultBuffer rb)
    {
      WriteLog("autocad_solid_getsurfaces", rb);

      if (rb != null)
      {
        var ids = rb.GetObjectIds(0);

        if (ids != null && ids.Length > 0)
        {
          var objects = new List<IEnumerable<Point3dCollection>>();

          TransactionHelper.Run(delegate (Transaction oTrans)
          {
            foreach (var uid in ids)
            {
              var oObject = oTrans.GetObject(uid, OpenMode.ForRead);

              if (oObject is Solid3d)
              {
                var oSolid3d = oObject as Solid3d;

                objects.Add(oSolid3d.GetSurfaces());
              }
            }
          });

          if (objects.Count == 0)
            return null;

          // One solid gives ((pts) (pts) ...). Several solids give a list of such lists, one per
          // solid, built in the loop below.
          if (objects.Count == 1)
          {
            var collLR = new TypedValueCollection();

            collLR.AddListBegin();
            foreach (var pts in objects[0])
              collLR.AddList(pts);
            collLR.AddListEnd();

            return collLR.ToResultBuffer();
          }

          var collRet = new TypedValueCollection();

          collRet.AddListBegin();
          foreach (var lst in objects)
          {
            collRet.AddListBegin();
            foreach (var pts in lst)
            {
              collRet.AddList(pts);
            }
            collRet.AddListEnd();
          }
          collRet.AddListEnd();

          return collRet.ToResultBuffer();
        }
      }

      return null;
    }

    #endregion

    #region Points

    /// <summary>
    /// Lets the user pick one of several candidate points by clicking near it. It returns the
    /// listed point nearest to the pick, the only point when just one is given, or null when there
    /// are none or the prompt is cancelled.
    /// </summary>
    [LispFunction("autocad_point_fromlist")]
    public static object LispScAutoCADPointFromList(ResultBuffer rb)
    {
      WriteLog("autocad_point_fromlist", rb);

      var oRet = new Point3d();

      if (rb != null)
      {
        // These are the defaults for marker colour index, marker size and prompt text, which the
        // first three arguments may override.
        var nColor    = 1;
        var nSize     = 30.0;
        var strPrompt = "\nWählen Sie den gewünschten Punkt: ";

        var lstPoints = new Point3dCollection();

        var oArgs = rb.AsArray();

        int i;
        // The first three arguments are read by type code: 5003 or 5010 set the colour, 5001 the
        // size, 5005 the prompt, and 5009 or 5002 add a single point. Any other type code makes
        // the whole call return null.
        for (i = 0; i < 3; i++)
        {
          if (oArgs.Length > i)
          {
            if (oArgs[i].TypeCode == 5003)
              nColor = Cnvrt.ToInt(oArgs[i].Value);
            else if (oArgs[i].TypeCode == 5010)
              nColor = Cnvrt.ToInt(oArgs[i].Value);
            else if (oArgs[i].TypeCode == 5001)
              nSize = Cnvrt.ToDouble(oArgs[i].Value);
            else if (oArgs[i].TypeCode == 5005)
              strPrompt = oArgs[i].Value.ToString();
            else if (oArgs[i].TypeCode == 5009)
              lstPoints.Add((Point3d)oArgs[i].Value);
            else if (oArgs[i].TypeCode == 5002)
              lstPoints.Add(((Point2d)oArgs[i].Value).To3d());
            else if (oArgs[i].TypeCode == 5016)
            {
              // A list argument supplies all its points at once and ends the loop, leaving i below
              // 3. For example, (1 20.0 (p1 p2)) stops with i == 2.
              var lst = oArgs.GetPoints(i);

              foreach (var p in lst)
                lstPoints.Add(p);
              // The list's items are not read again as arguments.
              break;
            }
            else
              return null;
          }
          else
            break;
        }

        // i reaches 3 only when three scalar arguments were read without a list. A point list may
        // then follow in fourth position, as in (1 20.0 "prompt" (p1 p2 ...)).
        if (i > 2)
        {
          // Here oArgs[4] is the first element of that list. Only a list that starts with a 3D
          // point is read; a list of 2D points in this position is ignored.
          if (oArgs.Length > 4 && oArgs[3].TypeCode == 5016 && oArgs[4].TypeCode == 5009)
          {
            var lst = oArgs.GetPoints(3);

            foreach (var p in lst)
              lstPoints.Add(p);
          }
        }

        // Fewer than two points need no interaction. One point is returned directly and zero
        // points give null.
        if (lstPoints.Count > 1)
        {
          var oDoc = Docs.CurrentDoc;

          var isSuc = false;

          // The document lock is held for the whole prompt, so the marker symbol lookup and the
          // transient graphics run against a locked document.
          using (oDoc.LockDocument())
          using (oDoc.Database.TransactionManager.StartTransaction())
          {
            var oEd = oDoc.Editor;

            var idMarker = Symbols.GetOrCreateCross(oDoc.Database);

            /// Screen Refresh
            var _TM = TransientManager.CurrentTransientManager;

            var onScreen = new List<long>();

            // Each marker's handle is kept in onScreen so that exactly these markers can be
            // removed after the prompt.
            foreach (Point3d pnt in lstPoints)
              onScreen.Add(TransientMarkers.Add(pnt, idMarker, nSize, 0.0, nColor, true, "PointFromList"));

            var oPointOption = new PromptPointOptions(strPrompt);
            oPointOption.AllowNone    = true;
            oPointOption.UseBasePoint = false;
            oPointOption.UseDashedLine = false;

            var ptFrom = Point3d.Origin;
            // This zero-length line becomes a rubber band from the cursor to the nearest
            // candidate. Its ends are set only by the point monitor below.
            Line oLine = new Line(ptFrom, ptFrom);
            oLine.ColorIndex = nColor;

            var lstViews = View.GetViewportNumbers();

            // The line is drawn as a short-term transient in every viewport from
            // GetViewportNumbers, and UpdateTransient and EraseTransient use the same list.
            _TM.AddTransient(oLine, TransientDrawingMode.DirectShortTerm, 128, lstViews);

            // This runs on every cursor move. It redirects the rubber band to the nearest listed
            // point and appends a hint to any tooltip that is already shown.
            PointMonitorEventHandler fncMonitor = delegate (object sender, PointMonitorEventArgs e)
            {
              oLine.StartPoint = e.Context.ComputedPoint;
              oLine.EndPoint   = lstPoints.Nearest(oLine.StartPoint);

              _TM.UpdateTransient(oLine, lstViews);

              var strTip = "Wählen Sie einen der markierten Punkte aus!";

              var l = String.Empty;
              // A line break is added only when an existing tooltip does not already end in "\n",
              // so the hint starts on its own line. The empty-string check keeps Substring from
              // being given a negative index.
              if (e.Context.ToolTipText != null && e.Context.ToolTipText != "" && e.Context.ToolTipText.Substring(e.Context.ToolTipText.Length - 1) != "\n") l = "\r\n";

              e.AppendToolTipText(l + strTip);
            };

            oEd.PointMonitor += fncMonitor;

            SystemSounds.Asterisk.Play();

            // Because AllowNone is set, pressing Enter returns PromptStatus.None rather than OK,
            // so it ends the prompt with a null result.
            var oPointRes = oEd.GetPoint(oPointOption);

            if (oPointRes.Status == PromptStatus.OK)
            {
              // The picked coordinate is snapped to the nearest listed point, so the caller always
              // receives one of the candidates and never the raw click.
              oRet  = lstPoints.Nearest(oPointRes.Value);
              isSuc = true;
            }

            // The markers and the rubber band are removed, the line is disposed and the monitor is
            // detached, so nothing keeps drawing after the prompt ends.
            TransientMarkers.Remove(oDoc, onScreen, true);

            _TM.EraseTransient(oLine, lstViews);
            oLine.Dispose();

            oEd.PointMonitor -= fncMonitor;
          }

          if (isSuc)
            return oRet;
          else
            return null;
        }
        else if (lstPoints.Count == 1)
          return lstPoints[0];
      }

      return null;
    }

    #endregion

    #region Progress

    /// <summary>
    /// Reports Progress.Active when called without arguments. Any argument makes it return false
    /// instead.
    /// </summary>
    [LispFunction("autocad_progress_active")]
    public static bool LispScAutoCADProgressActive(ResultBuffer rb)
    {
      WriteLog("autocad_progress_active", rb);

      if (rb == null)
        return Progress.Active;

      return false;
    }

    /// <summary>
    /// Starts a progress display from a message and a step count. A call such as ("Loading" 10)
    /// returns true, and any other argument shape returns false without starting one.
    /// </summary>
    [LispFunction("autocad_progress_start")]
    public static bool LispScAutoCADProgressStart(ResultBuffer rb)
    {
      WriteLog("autocad_progress_start", rb);

      if (rb == null)
        return false;

      var oArgs = rb.AsArray();

      // The step count must carry type code 5003. An integer sent with another numeric type code
      // is rejected here.
      if (oArgs.Length == 2 && oArgs[0].TypeCode == 5005 && oArgs[1].TypeCode == 5003)
      {
        var nSteps = Convert.ToInt32(oArgs[1].Value);
        var strMSG = oArgs[0].Value.ToString();

        Progress.Start(strMSG, nSteps);

        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// Advances the running progress and passes on the boolean from Progress.Continue. Arguments
    /// make it return false without advancing.
    /// </summary>
    [LispFunction("autocad_progress_continue")]
    public static bool LispScAutoCADProgressContinue(ResultBuffer rb)
    {
      WriteLog("autocad_progress_continue", rb);

      if (rb == null)
        return Progress.Continue();

      return false;
    }

    /// <summary>
    /// Stops the progress and returns true when called without arguments; with arguments it does
    /// nothing and returns false.
    /// </summary>
    [LispFunction("autocad_progress_stop")]
    public static bool LispScAutoCADProgressStop(ResultBuffer rb)
    {
      WriteLog("autocad_progress_stop", rb);

      if (rb == null)
      {
        Progress.Stop();
        return true;
      }

      return false;
    }

    #endregion

    #region Visual Styles

    /// <summary>
    /// Checks if incoming value is T or nil
    /// </summary>
    /// <param name="oVal"></param>
    /// <returns></returns>
    private static bool IsBoolean(TypedValue oVal)
    {
      return oVal.TypeCode == (int) LispDataType.T_atom || oVal.TypeCode == (int) LispDataType.Nil;
    }

    /// <summary>
    /// Checks if incoming value is T
    /// </summary>
    /// <param name="oVal"></param>
    /// <returns></returns>
    private static bool IsTrue(TypedValue oVal)
    {
      // Nil, or any value other than the T atom, counts as false.
      return oVal.TypeCode == (int) LispDataType.T_atom;
    }

    /// <summary>
    /// Returns the visual styles as dotted pairs (Name . LocalName). Styles marked InternalUseOnly
    /// are left out unless the first argument is T.
    /// </summary>
    [LispFunction("visualstyles_listnames")]
    public static ResultBuffer LispScVisualStylesListNames(ResultBuffer rb)
    {
      WriteLog("visualstyles_listnames", rb);

      var lstVS = VisualStyles.ListNames();

      // The flag is true only when the first argument is T. No argument, nil or any other value
      // keeps the internal styles filtered out.
      var isAll = (rb != null && rb.AsArray() is var ary && ary.Length > 0 && IsTrue(ary[0]));

      if (lstVS != null)
      {
        if (!isAll)
          lstVS = lstVS.Where(oStyle => oStyle.InternalUseOnly == false).ToList();

        var coll = new TypedValueCollection();

        foreach (var oStyle in lstVS)
          coll.AddDottedPair(oStyle.Name, oStyle.LocalName);

        return coll.ToResultBuffer();
      }

      return null;
    }

    /// <summary>
    /// Assigns the named visual style to the active viewport. Returns true only when the style
    /// exists and the assignment did not throw.
    /// </summary>
    [LispFunction("visualstyle_set")]
    public static bool LispScVisualStyleSet(ResultBuffer rb)
    {
      WriteLog("visualstyle_set", rb);

      var isSuc = false;

      // Exactly one text argument is accepted. Anything else skips all work and returns false.
      if (rb is var rbn && rbn != null && rbn.AsArray() is var args && args.Length == 1 && args[0].TypeCode == (int) LispDataType.Text)
      {
        var strName = args[0].Value.ToString();

        var oDoc = Docs.CurrentDoc;
        var oDb  = oDoc.Database;

        using (oDoc.LockDocument())
        {
          // The current tiled view is first written to the database so the viewport record holds
          // the on-screen view before it is changed. UpdateTiledViewportsFromDatabase afterwards
          // applies the new style on screen.
          oDoc.Editor.UpdateTiledViewportsInDatabase();

          TransactionHelper.Run(delegate (Transaction oTrans)
          {
            var oDict = (DBDictionary)oTrans.GetObject(oDb.VisualStyleDictionaryId, OpenMode.ForRead);

            if (oDict.Contains(strName))
            {
              // An exception while opening the viewport record for write, or while setting the
              // style, is swallowed, so the call simply returns false.
              try
              {
                var oVPT = (ViewportTableRecord)oTrans.GetObject(oDoc.Editor.ActiveViewportId, OpenMode.ForWrite);
                oVPT.VisualStyleId = oDict.GetAt(strName);

                isSuc = true;
              }
              catch
              { /// nix tun ...
              }
            }
          });

          // This runs even when the name was not found, which only refreshes the viewports with
          // their unchanged settings.
          oDoc.Editor.UpdateTiledViewportsFromDatabase();
        }
      }

      return isSuc;
    }

    #endregion

    #region Mix

    /// <summary>
    /// Provides conversion from integer number to resultbuffer
    /// </summary>
    /// <param name="nRet"></param>
    /// <returns></returns>
    private static ResultBuffer LongToResultbuffer(long nRet)
    {
      // Zero and negative values give null. A positive value is stored under the Double type code,
      // so LISP receives a real, for example 42 becomes 42.0.
      if (nRet > 0)
      {
        var oRes = new ResultBuffer();
        oRes.Add(new TypedValue((int)LispDataType.Double, nRet));
        return oRes;
      }
      else
        return null;
    }

    /// <summary>
    /// Double is accepted as well as the two integer type codes, so a real argument also passes
    /// this check.
    /// </summary>
    private static bool IsLong(short nType)
    {
      return nType == (short) LispDataType.Int32 || nType == (short) LispDataType.Int16 || nType == (short) LispDataType.Double;
    }

    #endregion
  }
}
