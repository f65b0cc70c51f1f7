/*
 * Registers an AutoCAD Map extension whose commands and LISP functions turn picked GIS features
 * into polylines, segment data or object ids, run an affine transform, and build a filled MPolygon
 * from curves. The LISP entry points read a ResultBuffer positionally: a prompt string, a
 * selection set, a point and a bit flag are each looked for in the first two or three slots by
 * type code. A point replaces any passed selection with a filtered pick at that point. Geometry
 * extraction is delegated to Utilities.GetGeometries or SelectGeometry inside
 * TransactionHelper.Run, and each function returns a ResultBuffer, an ObjectId or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using OSGeo.MapGuide;
using braraVia.AutoCAD;
using braraVia.AutoCADMap;
using braraVia.AutoCADMap.Transform;
using Container = System.ComponentModel;
using Utilities = braraVia.AutoCADMap.Utilities;
using PlineSegmentClosest = braraVia.AutoCAD.PointOnSegment3d;
#region Namespace Additions
#endregion

namespace braraVia
{
    /// <summary>
    /// AutoCAD calls Initialize when the assembly loads and Terminate when it unloads.
    /// </summary>
    public class DordaRoExtension : IExtensionApplication
    {
        #region Private Fields
        /// <summary>
        /// Created on the first Sc_Affin call with the document active at that moment, then reused
        /// unchanged for later calls on this instance.
        /// </summary>
        private AffinTransform Transform;
        #endregion

        #region Private Properties
        /// <summary>
        /// Null when no document is open.
        /// </summary>
        private Document ActiveDocument
        { get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument; } }
        #endregion

        #region Private Methods
        #region Logging
        private static void WriteLog(string strLisp, ResultBuffer rb)
        {
            // Records the LISP function name and its arguments, writing "<leer>" when no arguments
            // were passed.
            SelraTix.ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.AsString());
        }
        #endregion

        /// <summary>
        /// A new filter is built on each access. It keeps only model-space entities whose type name
        /// is any of the three map entity types. The &lt;OR / OR&gt; pair groups those three
        /// alternatives, and the group is combined with the layout condition.
        /// </summary>
        private static SelectionFilter _Filter
        {
            get
            {
                TypedValue[] tvValues = new TypedValue[] {
                    new TypedValue((int)DxfCode.LayoutName, "Model")
                    , new TypedValue((int)DxfCode.Operator, "<OR")
                    , new TypedValue((int)DxfCode.Start, "MAPPOLYGON")
                    , new TypedValue((int)DxfCode.Start, "MAPLINESTRING")
                    , new TypedValue((int)DxfCode.Start, "MAPBULKFEATURE")
                    , new TypedValue((int)DxfCode.Operator, "OR>")
                };
                return new SelectionFilter(tvValues);
            }
        }
		#endregion

		#region Public Routines
		#region Interface: IExtensionApplication
		/// <summary>
		/// Only prints a load message, when a document is open.
		/// </summary>
		public void Initialize()
        {
            // The null-conditional skips the message when the extension loads without an open
            // document.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Editor
                .WriteMessage("\n" + Properties.Version.Name + "-Erweiterung für AutoCAD Map 3D wird geladen...");
        }

        public void Terminate()
        {
        }
		#endregion

		[CommandMethod("MapGeomToPoly")]
        public void MgGeomToPoly()
        {
            List<PlineGeometry> oPlines = Utilities.GetGeometries();
            if (oPlines != null && oPlines.Count > 0)
            {
                using (Transaction tr = ActiveDocument.Database.TransactionManager.StartTransaction())
                {
                    // All entities are drawn in one transaction, so they are committed together.
                    foreach (PlineGeometry oPline in oPlines) oPline.Segments.Draw(tr);
                    tr.Commit();
                }
            }
        }

        #region Sc_Transformation
        [CommandMethod("Sc_Affin")]
        public void ScAffin()
        {
            // Later runs reuse the same transform object, so whatever it holds persists between
            // command calls.
            if (Transform == null) Transform = new AffinTransform(ActiveDocument);
            Transform.Run();
        }
		#endregion

		#region ScLisp
		/// <summary>
		/// Arguments in any of the first slots: prompt string, selection set, point and flags. Flag
		/// bit 1 draws the result and bit 2 lets the user narrow it to a section. Returns what Draw
		/// returns, a segment list as a ResultBuffer, or null.
		/// </summary>
		[LispFunction("autocadmap_fdo_getgeometry")]
        public object MgGeomToPoly(ResultBuffer rb)
        {
            WriteLog("autocadmap_fdo_getgeometry", rb);
            object oRet = null;
            string strPrompt = "\nWählen Sie eine Geometrie: ";
            SelectionSet oSel = null;
            bool bHaveStartPoint = false;
            bool doDraw = false;
            bool doSelectSegments = false;
            int nBitflags = 0;
            Point3d ptStart = Point3d.Origin;
            if (rb != null)
            {
                TypedValue[] tva = rb.AsArray();
                // Each kind of argument is searched for in slot 0 and then slot 1, so their order
                // is free within those slots. Example: ("Pick: " 3) takes the prompt from slot 0
                // and flags 3 from slot 1.
                if (tva.Length > 0 && tva[0].TypeCode == 5005)
                {
                    // Element is a prompt string
                    strPrompt = tva[0].Value.ToString();
                }
                else if (tva.Length > 1 && tva[1].TypeCode == 5005)
                {
                    strPrompt = tva[1].Value.ToString();
                }
                if (tva.Length > 0 && tva[0].TypeCode == 5007)
                {
                    // Element is a selectionset
                    oSel = (SelectionSet)tva[0].Value;
                }
                else if (tva.Length > 1 && tva[1].TypeCode == 5007)
                {
                    oSel = (SelectionSet)tva[1].Value;
                }
                // Type code 5009 is cast to Point3d; 5002 is cast to Point2d and lifted to Z = 0.
                if (tva.Length > 0 && (tva[0].TypeCode == 5002 || tva[0].TypeCode == 5009))
                {
                    // Element is a startpoint
                    bHaveStartPoint = true;
                    if (tva[0].TypeCode == 5009)
                        ptStart = (Point3d)tva[0].Value;
                    else
                    {
                        Point2d p2d = (Point2d)tva[0].Value;
                        ptStart = new Point3d(p2d.X, p2d.Y, 0);
                    }
                }
                else if (tva.Length > 1 && (tva[1].TypeCode == 5002 || tva[1].TypeCode == 5009))
                {
                    bHaveStartPoint = true;
                    if (tva[1].TypeCode == 5009)
                        ptStart = (Point3d)tva[1].Value;
                    else
                    {
                        Point2d p2d = (Point2d)tva[1].Value;
                        ptStart = new Point3d(p2d.X, p2d.Y, 0);
                    }
                }
                // Flags are also searched in slot 2, allowing a prompt or selection set plus a
                // point before them.
                if (tva.Length > 0 && (tva[0].TypeCode == 5003 || tva[0].TypeCode == 5010))
                {
                    // Element is a bitflag
                    nBitflags = Convert.ToInt32(tva[0].Value);
                }
                else if (tva.Length > 1 && (tva[1].TypeCode == 5003 || tva[1].TypeCode == 5010))
                {
                    nBitflags = Convert.ToInt32(tva[1].Value);
                }
                else if (tva.Length > 2 && (tva[2].TypeCode == 5003 || tva[2].TypeCode == 5010))
                {
                    nBitflags = Convert.ToInt32(tva[2].Value);
                }
                // Example: flags 3 sets both options, flags 2 only the section choice, and 0
                // returns the segments as data without drawing.
                doDraw = (nBitflags & 0x1) == 0x1;
                doSelectSegments = (nBitflags & 0x2) == 0x2;
            }
            if (bHaveStartPoint)
            {
                SelectionFilter oFilter = _Filter;
                // A start point overrides any selection set passed in; the pick is limited by
                // _Filter.
                oSel = Selection.AtPoint(ptStart, oFilter);
            }
            // oRet is captured by the delegate and read after Run returns.
            TransactionHelper.Run((Transaction _tr) => 
            {
                var oSection = Utilities.SelectGeometry(oSel, strPrompt);
                if (oSection != null && oSection.Count > 0)
                {
                    // SelectSection can shorten or empty the collection, hence the second check.
                    if (doSelectSegments) oSection = oSection.SelectSection();
                    if (oSection != null && oSection.Count > 0)
                    {
                        if (doDraw) oRet = oSection.Draw(_tr);
                        else        oRet = oSection.AsList().ToResultBuffer();
                    }
                }
            });
            return (oRet);
        }

        [LispFunction("autocadmap_fdo_getgeometries")]
        public object MgGeomToPolys(ResultBuffer rb)
        {
            WriteLog("autocadmap_fdo_getgeometries", rb);
            object oRet = null;
            string strPrompt = "\nGIS-Objekte wählen: ";
            SelectionSet oSel = null;
            bool bHaveStartPoint = false;
            bool exteriorOnly = false;
            int nBitflags = 0;
            Point3d ptStart = Point3d.Origin;
            if (rb != null)
            {
                TypedValue[] tva = rb.AsArray();
                if (tva.Length > 0 && tva[0].TypeCode == 5005)
                {
                    // Element is a prompt string
                    strPrompt = tva[0].Value.ToString();
                }
                else if (tva.Length > 1 && tva[1].TypeCode == 5005)
                {
                    strPrompt = tva[1].Value.ToString();
                }
                if (tva.Length > 0 && tva[0].TypeCode == 5007)
                {
                    // Element is a selectionset
                    oSel = (SelectionSet)tva[0].Value;
                }
                else if (tva.Length > 1 && tva[1].TypeCode == 5007)
                {
                    oSel = (SelectionSet)tva[1].Value;
                }
                if (tva.Length > 0 && (tva[0].TypeCode == 5002 || tva[0].TypeCode == 5009))
                {
                    // Element is a startpoint
                    bHaveStartPoint = true;
                    if (tva[0].TypeCode == 5009)
                        ptStart = (Point3d)tva[0].Value;
                    else
                    {
                        Point2d p2d = (Point2d)tva[0].Value;
                        ptStart = new Point3d(p2d.X, p2d.Y, 0);
                    }
                }
                else if (tva.Length > 1 && (tva[1].TypeCode == 5002 || tva[1].TypeCode == 5009))
                {
                    bHaveStartPoint = true;
                    if (tva[1].TypeCode == 5009)
                        ptStart = (Point3d)tva[1].Value;
                    else
                    {
                        Point2d p2d = (Point2d)tva[1].Value;
                        ptStart = new Point3d(p2d.X, p2d.Y, 0);
                    }
                }
                if (tva.Length > 0 && (tva[0].TypeCode == 5003 || tva[0].TypeCode == 5010))
                {
                    // Element is a bitflag
                    nBitflags = Convert.ToInt32(tva[0].Value);
                }
                else if (tva.Length > 1 && (tva[1].TypeCode == 5003 || tva[1].TypeCode == 5010))
                {
                    nBitflags = Convert.ToInt32(tva[1].Value);
                }
                else if (tva.Length > 2 && (tva[2].TypeCode == 5003 || tva[2].TypeCode == 5010))
                {
                    nBitflags = Convert.ToInt32(tva[2].Value);
                }
                // Example: flags 1 skips all polygon holes; 0 draws holes as separate entities.
                exteriorOnly = (nBitflags & 0x1) == 0x1;
            }
            if (bHaveStartPoint)
            {
                SelectionFilter oFilter = _Filter;
                oSel = Selection.AtPoint(ptStart, oFilter);
            }
            TransactionHelper.Run((Transaction _tr) =>
            {
                // Uses the default ignoreCADObjects, so only GIS features are read.
                List<PlineGeometry> oPlines = Utilities.GetGeometries(oSel, exteriorOnly);
                ObjectIdCollection oIDs = new ObjectIdCollection();
                if (oPlines.Count > 0)
                {
                    foreach (PlineGeometry oPline in oPlines)
                    {
                        oIDs.Add(oPline.Segments.Draw(_tr));
                    }
                    // Reached only with at least one geometry; an empty result leaves oRet null.
                    oRet = oIDs.CreateResultBuffer();
                }
            });
            return oRet;
        }

        [LispFunction("autocadmap_fdo_getsegment")]
        public ResultBuffer MgGeomGetSegment(ResultBuffer rb)
        {
            WriteLog("autocadmap_fdo_getsegment", rb);
            if (rb != null)
            {
                TypedValue[] tva = rb.AsArray();
                if (tva.Length == 1 && tva[0].TypeCode == 5009)
                {
                    Point3d ptPoint = (Point3d)tva[0].Value;
                    SelectionFilter oFilter = _Filter;
                    SelectionSet oSet = Selection.AtPoint(ptPoint, oFilter);
                    if (oSet != null && oSet.Count > 0)
                    {
                        List<PlineGeometry> oPlines = Utilities.GetGeometries(oSet, false);
                        if (oPlines != null && oPlines.Count > 0)
                        {
                            PlineSegmentCollection oSegs;
                            // With several geometries, such as an exterior ring and a hole, the
                            // one whose closest point is nearest wins. Example: distances 0.5 and
                            // 2.0 select the first.
                            if (oPlines.Count == 1) oSegs = oPlines[0].Segments;
                            else oSegs = oPlines.OrderBy(oItem => oItem.Segments
                                .ClosestPointTo(ptPoint).DistanceTo(ptPoint)).First().Segments;
                            // The nearest segment is searched only within the chosen geometry.
                            PlineSegmentClosest oClosest = oSegs.ClosestSegmentTo(ptPoint);
                            PlineSegment oSegment = oClosest.Segment;
                            return ((ResultBuffer)oSegment.AsList());
                        }
                    }
                }
            }
            return (null);
        }

        [LispFunction("autocadmap_create_mpolygon")]
        public object CreateMPolygon(ResultBuffer rb)
        {
            WriteLog("autocadmap_create_mpolygon", rb);
            if (rb != null)
            {
                var objects = rb.GetObjectIds();
                if (objects.Length > 0)
                {
                    ObjectId nNewObj = ObjectId.Null;
                    TransactionHelper.Run((Transaction oTrans) =>
                    {
                        List<Curve> oCurves = new List<Curve>();
                        foreach (ObjectId nID in objects)
                        {
                            Curve oCurve = oTrans.GetObject(nID, OpenMode.ForRead) as Curve;
                            if (oCurve != null) oCurves.Add(oCurve);
                        }
                        if (oCurves.Count > 0)
                        {
                            Database oDb = Docs.CurrentDb;
                            BlockTable bt = oTrans.GetObject(oDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                            BlockTableRecord btr = oTrans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                            MPolygonLoopCollection oLoops = new MPolygonLoopCollection();
                            foreach (Curve oCurve in oCurves)
                            {
                                PlineSegmentCollection oPSegs = new PlineSegmentCollection(oCurve);
                                // Exact duplicate vertices are removed first, then those within
                                // tolerance, before the vertices become loop entries.
                                oPSegs.CleanDoubles();
                                oPSegs.CleanDoublesByTolerance();
                                MPolygonLoop oLoop = new MPolygonLoop();

                                // Bulge vertices keep arc segments in the loop.
                                foreach (BulgeVertex oVert in oPSegs.AsVertices()) oLoop.Add(oVert);
                                oLoops.Add(oLoop);
                            }

                            if (oLoops.Count > 0)
                            {
                                MPolygon oMPoly = new MPolygon();
                                // Loops are appended in the order of the passed ids.
                                foreach (MPolygonLoop oLoop in oLoops) oMPoly.AppendMPolygonLoop(oLoop, false, 0.0);
                                oMPoly.SetPattern(HatchPatternType.PreDefined, "SOLID");
                                nNewObj = btr.AppendEntity(oMPoly);
                                // The new entity is registered with the transaction right after it
                                // is appended, so it is committed with the transaction.
                                oTrans.AddNewlyCreatedDBObject(oMPoly, true);
                            }
                        }
                    });
                    // nNewObj stays Null when no curve was found, and the function then falls
                    // through to return null.
                    if (nNewObj != ObjectId.Null) return (nNewObj);
                }
            }
            return (null);
        }
		#endregion

		#endregion
	}
}
