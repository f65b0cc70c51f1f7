/*
 * Exposes LISP-callable functions that let AutoLISP code read face mapping data, pick a material,
 * extract vertices, edges and surfaces of 3D solids, let the user choose one of several marked
 * points, drive a progress indicator, and list or switch visual styles. Each entry point first
 * logs its call through WriteLog, then checks the argument count and type codes, and returns nil
 * or false when the arguments do not match. Drawing data is read inside TransactionHelper
 * delegates into local lists. The results are then written as nested lists through
 * TypedValueCollection begin/end calls and turned into a ResultBuffer. Private helpers at the end
 * wrap a number as a result, classify integer type codes and remove transient markers by point,
 * name, number or list of numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Media;

using EditorInput = Bricscad.EditorInput;
using Windows = System.Windows;
using Data = System.Data;

using Geo = braraVia.AutoCAD.Geo;
using GeoGis = braraVia.AutoCAD.GeoGis;

using Common = braraVia.Common;
using BraraVia.Connection;

using ApplicationServices = Bricscad.ApplicationServices;
using DatabaseServices = Teigha.DatabaseServices;
using Geometry = Teigha.Geometry;
using Runtime = Teigha.Runtime;
using braraVia.AutoCAD;
using braraVia.Projects;
using System.Linq;

namespace braraVia
{
    public partial class ScFunctions : Runtime.IExtensionApplication
    {
        /// <summary>
        /// Gets the mapping info or mapping info by selected face
        /// </summary>
        /// <returns>ResultBuffer</returns>
        [Runtime.LispFunction("autocad_mapping_getdata")]
        public static DatabaseServices.ResultBuffer LispAcGetMapping(DatabaseServices.ResultBuffer rb)
        {
            // Logging happens before any validation, so rejected calls are recorded too.
            WriteLog("autocad_mapping_getdata", rb);
            if (rb == null)
                return null;

            DatabaseServices.TypedValue[] lst = rb.AsArray();
            // Exactly two values are accepted: an ObjectId (5006) with a Point3d (5009) in either
            // order, or two ObjectIds where the first is the face and the second the base curve;
            // any other shape returns nil.
            bool isInput = lst.Length == 2 && (
                                (lst[0].TypeCode == 5009 && lst[1].TypeCode == 5006) ||
                                (lst[1].TypeCode == 5009 && lst[0].TypeCode == 5006) ||
                                (lst[1].TypeCode == 5006 && lst[0].TypeCode == 5006)
                            );
            if (!isInput)
                return null;

            rb = null;
            DatabaseServices.ObjectId faceId = DatabaseServices.ObjectId.Null;
            DatabaseServices.ObjectId baseId = DatabaseServices.ObjectId.Null;
            Geometry.Point3d basePoint = Geometry.Point3d.Origin;
            bool isPoint = false;

            AutoCAD.MappingInfo info = default(AutoCAD.MappingInfo);

            // The two-ObjectId case must be tested first, because the single-ObjectId tests below
            // would also match it and misread the second id as a point.
            if (lst[1].TypeCode == 5006 && lst[0].TypeCode == 5006)
            {
                faceId = (DatabaseServices.ObjectId)lst[0].Value;
                baseId = (DatabaseServices.ObjectId)lst[1].Value;
            }
            else if (lst[0].TypeCode == 5006)
            {
                faceId = (DatabaseServices.ObjectId)lst[0].Value;
                basePoint = (Geometry.Point3d)lst[1].Value;
                isPoint = true;
            }
            else if (lst[1].TypeCode == 5006)
            {
                faceId = (DatabaseServices.ObjectId)lst[1].Value;
                basePoint = (Geometry.Point3d)lst[0].Value;
                isPoint = true;
            }

            // The branch is chosen by what came with the face: a base curve, a base point, or
            // neither. The last branch runs, for example, when two ObjectIds are passed and the
            // second is ObjectId.Null.
            if (faceId != DatabaseServices.ObjectId.Null && baseId != DatabaseServices.ObjectId.Null)
            {
                // The transaction runs on the face's own database rather than on the current
                // document's database.
                AutoCAD.TransactionHelper.RunIn(faceId.Database, delegate(DatabaseServices.Transaction oTrans)
                {
                    // Both casts use "as", so an id that refers to another entity type gives null,
                    // and info is then not assigned.
                    DatabaseServices.Face oFace = oTrans.GetObject(faceId, DatabaseServices.OpenMode.ForRead) as DatabaseServices.Face;
                    DatabaseServices.Curve baseCurve = oTrans.GetObject(baseId, DatabaseServices.OpenMode.ForRead) as DatabaseServices.Curve;
                    if (oFace != null && baseCurve != null)
                        info = AutoCAD.Faces.GetMappingInfo(oFace, baseCurve);
                });
            }
            else if (faceId != DatabaseServices.ObjectId.Null && isPoint)
            {
                AutoCAD.TransactionHelper.RunIn(faceId.Database, delegate(DatabaseServices.Transaction oTrans)
                {
                    DatabaseServices.Face oFace = oTrans.GetObject(faceId, DatabaseServices.OpenMode.ForRead) as DatabaseServices.Face;
                    if (oFace != null)
                        info = AutoCAD.Faces.GetMappingInfo(oFace, basePoint);
                });
            }
            else if (faceId != DatabaseServices.ObjectId.Null)
            {
                AutoCAD.TransactionHelper.RunIn(faceId.Database, delegate(DatabaseServices.Transaction oTrans)
                {
                    DatabaseServices.Face oFace = oTrans.GetObject(faceId, DatabaseServices.OpenMode.ForRead) as DatabaseServices.Face;
                    if (oFace != null)
                        info = AutoCAD.Faces.GetMappingInfo(oFace);
                });
            }

            // The result has the shape (source-or-nil (coordinates...)
            // mapping-coordinates-or-nil); with a source file "a.jpg" and two corners, it is
            // ("a.jpg" (p1 p2) (m1 m2)).
            if (info != AutoCAD.MappingInfo.Null)
            {
                AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                oCol.AddListBegin();

                if (String.IsNullOrEmpty(info.SourceFile))
                    oCol.AddNil();
                else
                    oCol.Add(info.SourceFile.ToTypedValue());

                oCol.AddListBegin();
                // Each coordinate is written as one typed value, in the order the MappingInfo
                // holds them.
                info.Coordinates.ToList().ForEach(p => oCol.Add(p.ToTypedValue()));
                oCol.AddListEnd();

                // The mapping coordinates depend on SourceFile, not on their own content: without
                // a source file nil is written even if MappingCoordinates has entries.
                if (String.IsNullOrEmpty(info.SourceFile))
                    oCol.AddNil();
                else
                {
                    oCol.AddListBegin();
                    info.MappingCoordinates.ToList().ForEach(p => oCol.Add(p.ToTypedValue()));
                    oCol.AddListEnd();
                }

                oCol.AddListEnd();

                return oCol.ToResultBuffer();
            }
            return null;
        }

        /// <summary>
        /// Selects a material from document dictionary
        /// </summary>
        /// <returns>ObjectId</returns>
        [Runtime.LispFunction("autocad_mapping_selectmaterial")]
        public static object LispAcGetMaterial(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_mapping_selectmaterial", rb);
            // Only the call without arguments prompts for a material; any argument returns nil at
            // once.
            if (rb == null)
            {
                AutoCAD.MappingInfo info = AutoCAD.Materials.SelectMaterial();
                // When the selection yields no MaterialId, the function returns nil instead of a
                // null id.
                if (info.MaterialId != DatabaseServices.ObjectId.Null)
                    return info.MaterialId;
            }

            return null;
        }

        /// <summary>
        /// Gets the solid vertices
        /// </summary>
        /// <returns>ResultBuffer</returns>
        [Runtime.LispFunction("autocad_solid_getvertices")]
        public static object LispAcGetSolidVertices(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_solid_getvertices", rb);
            if (rb != null)
            {
                // Ids are read starting at position 0; ids of entities that are not Solid3d are
                // skipped silently below.
                DatabaseServices.ObjectId[] ids = rb.GetObjectIds(0);
                if (ids != null && ids.Length > 0)
                {
                    List<IEnumerable<Geometry.Point3d>> points = new List<IEnumerable<Geometry.Point3d>>();

                    // All solids are opened in one transaction, and each solid's vertex set is
                    // kept as one list entry in input order.
                    AutoCAD.TransactionHelper.Run(delegate(DatabaseServices.Transaction oTrans)
                    {
                        foreach (DatabaseServices.ObjectId id in ids)
                        {
                            DatabaseServices.DBObject oDbObj = oTrans.GetObject(id, DatabaseServices.OpenMode.ForRead);
                            if (oDbObj is DatabaseServices.Solid3d)
                            {
                                DatabaseServices.Solid3d oSolid = (DatabaseServices.Solid3d)oDbObj;
                                points.Add(oSolid.GetVertices());
                            }
                        }
                    });

                    if (points.Count == 0)
                        return null;

                    // The output nesting depends on how many solids were found: for [line, solidA]
                    // it is A's points as a flat list, and for [solidA, line, solidB] it is ((A
                    // points) (B points)). The caller cannot tell from the result which input ids
                    // were dropped.
                    if (points.Count == 1)
                        return ((IEnumerable<Geometry.Point3d>)points[0]).CreateResultBuffer();
                    else
                    {
                        AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                        oCol.AddListBegin();
                        foreach (IEnumerable<Geometry.Point3d> pts in points)
                            oCol.AddList(pts);
                        oCol.AddListEnd();

                        return oCol.ToResultBuffer();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the solid edges
        /// </summary>
        /// <returns>ResultBuffer</returns>
        [Runtime.LispFunction("autocad_solid_getedges")]
        public static object LispAcGetSolidEdges(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_solid_getedges", rb);
            if (rb != null)
            {
                DatabaseServices.ObjectId[] ids = rb.GetObjectIds(0);
                if (ids != null && ids.Length > 0)
                {
                    List<IEnumerable<Geometry.Curve3d>> edges = new List<IEnumerable<Geometry.Curve3d>>();

                    AutoCAD.TransactionHelper.Run(delegate(DatabaseServices.Transaction oTrans)
                    {
                        foreach (DatabaseServices.ObjectId id in ids)
                        {
                            DatabaseServices.DBObject oDbObj = oTrans.GetObject(id, DatabaseServices.OpenMode.ForRead);
                            if (oDbObj is DatabaseServices.Solid3d)
                            {
                                DatabaseServices.Solid3d oSolid = (DatabaseServices.Solid3d)oDbObj;
                                edges.Add(oSolid.GetEdges());
                            }
                        }
                    });

                    // Zero solids found, for example when only lines were passed, returns nil
                    // rather than an empty list.
                    if (edges.Count == 0)
                        return null;

                    // Each edge is reduced to its start and end point, so an arc edge appears only
                    // as its two endpoints. One solid gives ((s e) (s e) ...), and several solids
                    // add one more nesting level per solid.
                    if (edges.Count == 1)
                    {
                        AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                        oCol.AddListBegin();
                        foreach (Geometry.Curve3d crv in edges[0])
                        {
                            oCol.AddListBegin();
                            oCol.Add(crv.StartPoint.ToTypedValue());
                            oCol.Add(crv.EndPoint.ToTypedValue());
                            oCol.AddListEnd();
                        }
                        oCol.AddListEnd();

                        return oCol.ToResultBuffer();
                    }
                    else
                    {
                        AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                        oCol.AddListBegin();
                        foreach (IEnumerable<Geometry.Curve3d> crvs in edges)
                        {
                            oCol.AddListBegin();
                            foreach (Geometry.Curve3d crv in crvs)
                            {
                                oCol.AddListBegin();
                                oCol.Add(crv.StartPoint.ToTypedValue());
                                oCol.Add(crv.EndPoint.ToTypedValue());
                                oCol.AddListEnd();
                            }
                            oCol.AddListEnd();
                        }
                        oCol.AddListEnd();

                        return oCol.ToResultBuffer();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the solid surfaces
        /// </summary>
        /// <returns>ResultBuffer</returns>
        [Runtime.LispFunction("autocad_solid_getsurfaces")]
        public static object LispAcGetSolidSurfaces(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_solid_getsurfaces", rb);
            if (rb != null)
            {
                DatabaseServices.ObjectId[] ids = rb.GetObjectIds(0);
                if (ids != null && ids.Length > 0)
                {
                    List<IEnumerable<Geometry.Point3dCollection>> objects = new List<IEnumerable<Geometry.Point3dCollection>>();

                    AutoCAD.TransactionHelper.Run(delegate(DatabaseServices.Transaction oTrans)
                    {
                        foreach (DatabaseServices.ObjectId id in ids)
                        {
                            DatabaseServices.DBObject oDbObj = oTrans.GetObject(id, DatabaseServices.OpenMode.ForRead);
                            if (oDbObj is DatabaseServices.Solid3d)
                            {
                                DatabaseServices.Solid3d oSolid = (DatabaseServices.Solid3d)oDbObj;
                                objects.Add(oSolid.GetSurfaces());
                            }
                        }
                    });

                    // Each surface is returned as the point list of its Point3dCollection. One
                    // solid gives (face1 face2 ...), and several solids give one such list per
                    // solid.
                    if (objects.Count == 0)
                        return null;

                    if (objects.Count == 1)
                    {
                        AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                        oCol.AddListBegin();
                        foreach (Geometry.Point3dCollection lst in objects[0])
                            oCol.AddList(lst);
                        oCol.AddListEnd();

                        return oCol.ToResultBuffer();
                    }
                    else
                    {
                        AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                        oCol.AddListBegin();
                        foreach (IEnumerable<Geometry.Point3dCollection> lstLst in objects)
                        {
                            oCol.AddListBegin();
                            foreach (Geometry.Point3dCollection lst in lstLst)
                            {
                                oCol.AddList(lst);
                            }
                            oCol.AddListEnd();
                        }
                        oCol.AddListEnd();

                        return oCol.ToResultBuffer();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Selects a point from a given list of points
        /// </summary>
        /// <returns>point</returns>
        [Runtime.LispFunction("autocad_point_fromlist")]
        public static object LispScAutoCADPointFromList(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_point_fromlist", rb);
            object pOut = null;

            if (rb != null)
            {
                // Defaults used when the arguments do not set them: color index 1, marker radius
                // 30 and the German prompt text.
                int colorIndex = 1;
                double radius = 30D;
                string strMessage = "\nWählen Sie den gewünschten Punkt: ";

                // Punkte in Liste
                Geometry.Point3dCollection lstPoints = new Geometry.Point3dCollection();
                DatabaseServices.TypedValue[] values = rb.AsArray();
                int n;
                // Only the first three values are read as options or points, and the loop stops
                // early when fewer are given. An unrecognised type code among them returns nil at
                // once, without prompting.
                for (n = 0; n < 3; n++)
                {
                    if (values.Length > n)
                    {
                        if (values[n].TypeCode == 5003)
                            colorIndex = Common.Convert.ToInt(values[n].Value);
                        else if (values[n].TypeCode == 5010)
                            colorIndex = Common.Convert.ToInt(values[n].Value);
                        else if (values[n].TypeCode == 5001)
                            radius = Common.Convert.ToDouble(values[n].Value);
                        else if (values[n].TypeCode == 5005)
                            strMessage = values[n].Value.ToString();
                        else if (values[n].TypeCode == 5009)
                            lstPoints.Add((Geometry.Point3d)values[n].Value);
                        else if (values[n].TypeCode == 5002)
                            lstPoints.Add(((Geometry.Point2d)values[n].Value).To3d());
                        else if (values[n].TypeCode == 5016)
                        {
                            // A 5016 value starts a nested list, and GetPoints reads the points
                            // that follow it from position n.
                            foreach (Geometry.Point3d pt in values.GetPoints(n))
                                lstPoints.Add(pt);
                        }
                        else
                            return pOut;
                    }
                    else
                        break;
                }

                // n > 2 means all three leading positions were read without a break. A point list
                // in fourth position is then also taken, for example (color radius message (p1 p2
                // p3)), where values[3] opens the list and values[4] is p1.
                if (n > 2 && values.Length > 4 && values[3].TypeCode == 5016
                    && values[4].TypeCode == 5009)
                {
                    foreach (Geometry.Point3d pt in values.GetPoints(3))
                        lstPoints.Add(pt);
                }

                // Two or more points start the interactive pick. Exactly one point is returned
                // without prompting, and no points gives nil.
                if (lstPoints.Count > 1)
                {
                    ApplicationServices.Document oDoc = AutoCAD.Docs.CurrentDoc;

                    Geometry.Point3d pEnd = Geometry.Point3d.Origin;
                    bool isSuc = false;

                    // The document lock and the transaction stay open for the whole prompt. The
                    // transaction is disposed without Commit, so anything written through it is
                    // aborted.
                    using (oDoc.LockDocument())
                    {
                        using (oDoc.Database.TransactionManager.StartTransaction())
                        {
                            EditorInput.Editor oEd = oDoc.Editor;
                            DatabaseServices.ObjectId idSymCross = AutoCAD.Symbols.GetOrCreateCross(oDoc.Database);
                            Teigha.GraphicsInterface.TransientManager oTransMan = Teigha.GraphicsInterface.TransientManager.CurrentTransientManager; 
                            // Each candidate point gets a cross marker named "PointFromList". The
                            // returned marker numbers are kept so that exactly these markers are
                            // removed after the prompt.
                            List<long> lstMarkers = new List<long>();
                            foreach (Geometry.Point3d pt in lstPoints)
                                lstMarkers.Add(AutoCAD.TransientMarkers.Add(pt, idSymCross, radius, 0, colorIndex, true, "PointFromList"));
                            EditorInput.PromptPointOptions oPpo = new EditorInput.PromptPointOptions(strMessage);
                            oPpo.AllowNone = true;
                            oPpo.UseBasePoint = false;
                            oPpo.UseDashedLine = false;
                            Geometry.Point3d start = Geometry.Point3d.Origin;
                            // A zero-length line serves as a transient rubber band; the point
                            // monitor below stretches it from the cursor to the nearest candidate.
                            DatabaseServices.Line oLine = new DatabaseServices.Line(start, start);
                            oLine.ColorIndex = colorIndex;
                            Geometry.IntegerCollection lstViews = AutoCAD.View.GetViewportNumbers();
                            oTransMan.AddTransient(oLine, Teigha.GraphicsInterface.TransientDrawingMode.DirectShortTerm, 128, lstViews);
                            // The monitor runs on every cursor move. A line break is put before
                            // the hint only when tooltip text already exists and does not end in
                            // "\n", so the hint never runs into earlier text.
                            EditorInput.PointMonitorEventHandler pmeh = delegate(object sender, EditorInput.PointMonitorEventArgs e)
                            {
                                oLine.StartPoint = e.Context.ComputedPoint;
                                oLine.EndPoint = AutoCAD.Points.Nearest(lstPoints, oLine.StartPoint);
                                oTransMan.UpdateTransient(oLine, lstViews); //Redraw
                                // Setting the view to the current view is used here to refresh the
                                // display so that the moved transient line is shown.
                                oDoc.Editor.SetCurrentView(oDoc.Editor.GetCurrentView());
                                string strMark = "Wählen Sie einen der markierten Punkte aus!";
                                string strNL = "";
                                if(e.Context.ToolTipText != null && e.Context.ToolTipText != "" && e.Context.ToolTipText.Substring(e.Context.ToolTipText.Length - 1) != "\n")
                                    strNL = "\r\n";

                                e.AppendToolTipText(strNL + strMark);
                            };
                            oEd.PointMonitor += pmeh;
                            SystemSounds.Asterisk.Play();
                            // Because AllowNone is set, pressing Enter ends the prompt with a
                            // non-OK status, and the function then returns nil.
                            EditorInput.PromptPointResult oRes = oEd.GetPoint(oPpo);
                            if (oRes.Status == EditorInput.PromptStatus.OK)
                            {
                                // The clicked location is snapped to the nearest candidate, so a
                                // successful pick always returns one of the listed points and
                                // never the raw click.
                                pEnd = AutoCAD.Points.Nearest(lstPoints, oRes.Value);
                                isSuc = true;
                            }

                            // Markers are removed, the line is erased and disposed, and then the
                            // handler is detached, so later prompts do not move a disposed line.
                            AutoCAD.TransientMarkers.Remove(oDoc, lstMarkers, true);
                            oTransMan.EraseTransient(oLine, lstViews);
                            oLine.Dispose();
                            oEd.PointMonitor -= pmeh;
                        }
                    }

                    if (isSuc)
                        pOut = pEnd;
                    else
                        pOut = null;
                }
                else if (lstPoints.Count == 1)
                    pOut = lstPoints[0];
                else
                    pOut = null;
            }

            return pOut;
        }

        /// <summary>
        /// Prüft ob(1) oder nicht(nil) der Fortschritt aktiv ist.
        /// </summary>
        /// <returns>1 oder nil</returns>
        [Runtime.LispFunction("autocad_progress_active")]
        public static bool LispScAutoCADProgressActive(DatabaseServices.ResultBuffer rb)
        {
            // The progress functions take no arguments; any argument makes them return false
            // without touching the progress state.
            WriteLog("autocad_progress_active", rb);
            if (rb == null)
                return AutoCAD.Progress.Active;

            return false;
        }


        /// <summary>
        /// Startet ein Fortschritt im AutoCAD oder setzt die Eigenschaften zurück
        /// </summary>
        /// <param name="rb">Benötigt Text für Statusleiste als Zeichenkette, Anzahl als positive Ganzzahl. {Status} mit String, {Zahl}.{Nachkomma} mit Double</param>
        /// <returns>true bei gültiger Eingabe</returns>
        [Runtime.LispFunction("autocad_progress_start")]
        public static bool LispScAutoCADProgressStart(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_progress_start", rb);
            if (rb == null)
                return false;

            DatabaseServices.TypedValue[] values = rb.AsArray();
            // Only (string integer) is accepted, status text first and count second; ("Import"
            // 100) starts a progress of 100 steps. A count with type code 5010 instead of 5003 is
            // rejected.
            if (values.Length == 2 && values[0].TypeCode == 5005 && values[1].TypeCode == 5003)
            {
                int nMax = Convert.ToInt32(values[1].Value);
                string strStatus = values[0].Value.ToString();

                AutoCAD.Progress.Start(strStatus, nMax);

                return true;
            }

            return false;
        }


        /// <summary>
        /// Fortsetzungs-Methode des Fortschritts, "Zähler" += 1
        /// </summary>
        /// <returns>1 oder nil</returns>
        [Runtime.LispFunction("autocad_progress_continue")]
        public static bool LispScAutoCADProgressContinue(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_progress_continue", rb);
            if (rb == null)
                return AutoCAD.Progress.Continue();

            return false;
        }


        /// <summary>
        /// Beendet den Fortschritt zwingend
        /// </summary>
        /// <returns>true ohne Argumente</returns>
        [Runtime.LispFunction("autocad_progress_stop")]
        public static bool LispScAutoCADProgressStop(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("autocad_progress_stop", rb);
            if (rb == null)
            {
                AutoCAD.Progress.Stop();
                return true;
            }

            return false;
        }



        #region VisualStyle

        private static bool IsBoolean(DatabaseServices.TypedValue oVal)
        {
            return oVal.TypeCode == 5021 // VLAX true
                || oVal.TypeCode == 5019; // VLAX false
        }

        /// <summary>
        /// Only code 5021 counts as true, so nil, a missing value or any other value is treated as
        /// false.
        /// </summary>
        private static bool IsTrue(DatabaseServices.TypedValue oVal)
        {
            return oVal.TypeCode == 5021; // VLAX true
        }

        [Runtime.LispFunction("visualstyles_listnames")]
        public static DatabaseServices.ResultBuffer LispScVisualStylesListNames(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("visualstyles_listnames", rb);
            List<AutoCAD.VisualStyle> lstAll = AutoCAD.VisualStyles.ListNames();
            // Styles marked InternalUseOnly are listed only when the first argument is T; no
            // argument, nil or any other value filters them out.
            bool isInternal = rb != null && rb.AsArray() is DatabaseServices.TypedValue[] tvs && tvs.Length > 0 && IsTrue(tvs[0]);
            if (lstAll != null)
            {
                if (!isInternal)
                    lstAll = lstAll.Where(oStyle => !oStyle.InternalUseOnly).ToList();

                // Each style becomes a dotted pair (Name . LocalName), in the order ListNames
                // returns them.
                AutoCAD.TypedValueCollection oCol = new AutoCAD.TypedValueCollection();
                foreach (AutoCAD.VisualStyle vs in lstAll)
                    oCol.AddDottedPair(vs.Name, vs.LocalName);

                return oCol.ToResultBuffer();
            }

            // A null list from ListNames gives nil.
            return null;
        }

        [Runtime.LispFunction("visualstyle_set")]
        public static bool LispScVisualStyleSet(DatabaseServices.ResultBuffer rb)
        {
            WriteLog("visualstyle_set", rb);
            bool isSuc = false;

            if (rb != null)
            {
                DatabaseServices.TypedValue[] inputs = rb.AsArray();

                if (inputs.Length == 1 && inputs[0].TypeCode == 5005) // VLAX vbString: Name: To Switch to
                {
                    string strName = inputs[0].Value.ToString();

                    ApplicationServices.Document oDoc = AutoCAD.Docs.CurrentDoc;
                    DatabaseServices.Database oDb = oDoc.Database;

                    using (oDoc.LockDocument())
                    {
                        // The live viewport state is written to the database before the viewport
                        // record is edited. The later UpdateTiledViewportsFromDatabase call
                        // applies the changed record back to the screen.
                        oDoc.Editor.UpdateTiledViewportsInDatabase();

                        AutoCAD.TransactionHelper.Run(delegate (DatabaseServices.Transaction oTrans)
                        {
                            DatabaseServices.DBDictionary oDict = (DatabaseServices.DBDictionary)oTrans.GetObject(
                                        oDb.VisualStyleDictionaryId, DatabaseServices.OpenMode.ForRead);

                            // The name must be a key of the visual style dictionary; an unknown
                            // name leaves the viewport unchanged and returns false.
                            if (oDict.Contains(strName))
                            {
                                // Any exception while opening the active viewport for write or
                                // assigning the style is swallowed and reported as false.
                                try
                                {
                                    DatabaseServices.ViewportTableRecord oCur = (DatabaseServices.ViewportTableRecord)oTrans.GetObject(
                                        oDoc.Editor.ActiveViewportId, DatabaseServices.OpenMode.ForWrite);

                                    oCur.VisualStyleId = oDict.GetAt(strName);

                                    isSuc = true;
                                }
                                catch { }
                            }
                        });

                        oDoc.Editor.UpdateTiledViewportsFromDatabase();
                    }
                }
            }

            return isSuc;
        }

        #endregion

        /// <summary>
        /// Only positive numbers are wrapped, as a single value with type code 5001: 42 gives a
        /// buffer holding 42, while 0 or -5 gives nil.
        /// </summary>
        private static DatabaseServices.ResultBuffer LongToResultbuffer(long nRet)
        {
            if (nRet > 0)
            {
                DatabaseServices.ResultBuffer oRetVal = new DatabaseServices.ResultBuffer();
                oRetVal.Add(new DatabaseServices.TypedValue(5001, nRet));
                return oRetVal;
            }
            else
                return null;
        }

        /// <summary>
        /// The three codes are treated alike as integer input; 5001 values pass through
        /// Convert.ToInt64, which rounds, so 2.7 becomes 3.
        /// </summary>
        private static bool IsLong(short nType)
        {
            return nType == 5003 // int vs short
                || nType == 5010
                || nType == 5001;
        }

        /// <summary>
        /// Nothing is removed, and false is returned, unless the current document has markers and
        /// the symbol for nType has markers. With no argument, all markers of that symbol are
        /// removed. A point removes that symbol's markers at the point, while a string or a number
        /// removes by name or marker number across the document.
        /// </summary>
        private static bool RemoveMarker(DatabaseServices.ResultBuffer rb, AutoCAD.Symbols.SymbolType nType)
        {
            ApplicationServices.Document oDoc = AutoCAD.Docs.CurrentDoc;
            bool retVal = false;

            if (AutoCAD.TransientMarkers.HasMarkers(oDoc))
            {
                DatabaseServices.ObjectId idMarker = AutoCAD.Symbols.GetOrCreateSymbol(nType);
                if (idMarker != DatabaseServices.ObjectId.Null && AutoCAD.TransientMarkers.HasMarkers(idMarker))
                {
                    if (rb == null)
                    {
                        AutoCAD.TransientMarkers.Remove(idMarker);
                        retVal = true;
                    }
                    else
                    {
                        DatabaseServices.TypedValue[] oVals = rb.AsArray();
                        if (oVals.Length == 1)
                        {
                            short nTypeCode = oVals[0].TypeCode;
                            object oVal = oVals[0].Value;

                            if (nTypeCode == 5009)
                            {
                                AutoCAD.TransientMarkers.Remove(idMarker, (Geometry.Point3d)oVal);
                                retVal = true;
                            }
                            else if (nTypeCode == 5005)
                            {
                                AutoCAD.TransientMarkers.Remove(oDoc, oVal.ToString());
                                retVal = true;
                            }
                            else if (IsLong(nTypeCode))
                            {
                                AutoCAD.TransientMarkers.Remove(oDoc, Convert.ToInt64(oVal));
                                retVal = true;
                            }
                        }
                        else if (oVals[0].TypeCode == 5016 && oVals[oVals.Length - 1].TypeCode == 5017)
                        {
                            List<long> lstValues = new List<long>();

                            for (int nPos = 1; nPos < oVals.Length - 1; nPos++)
                            {
                                if (IsLong(oVals[nPos].TypeCode))
                                    lstValues.Add(Convert.ToInt64(oVals[nPos].Value));
                                else
                                {
                                    lstValues.Clear();
                                    break;
                                }
                            }

                            if (lstValues.Count > 0)
                            {
                                AutoCAD.TransientMarkers.Remove(oDoc, lstValues, true);
                                return true;
                            }

                            return false;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Removes the given marker numbers from the current document; an empty list returns false
        /// without calling Remove.
        /// </summary>
        private static bool RemoveMarker(List<long> lstMarkers)
        {
            bool retVal = false;

            if (lstMarkers.Count > 0)
            {
                AutoCAD.TransientMarkers.Remove(AutoCAD.Docs.CurrentDoc, lstMarkers, true);
                retVal = true;
            }

            return retVal;
        }
    }
}
