/*
 * Static helpers that take AutoCAD curves, mostly polylines, and answer geometric questions about
 * them or report their defects. Most methods wrap the curve in a PlineSegmentCollection or
 * PlineGeometryData and delegate the work to it. Vertex counting, closest-point lookup and region
 * creation work on the AutoCAD objects directly. Error checks produce a PlineErrorData holding the
 * doubled-vertex and self-intersection point lists. ShowErrors reports those lists to the user,
 * and ExportPolygonErrors writes one line per checked object to a text file.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.Common;

using Exception = Autodesk.AutoCAD.Runtime.Exception;
using braraVia.SelraTix;

namespace braraVia.AutoCAD
{
    public static class Pline
    {
        #region AsRegion
        /// <summary>
        /// Returns null for an open curve, or when region creation yields nothing or throws.
        /// </summary>
        public static Region AsRegion(Curve oCurve)
        {
            if (oCurve.Closed)
            {
                DBObjectCollection lstTemp = new DBObjectCollection();
                lstTemp.Add(oCurve);
                // Only the Autodesk runtime exception is caught here, through the alias declared
                // above, so other exception types still propagate to the caller.
                try
                {
                    // CreateFromCurves may return several regions; only the first one is returned.
                    lstTemp = Region.CreateFromCurves(lstTemp);
                    if (lstTemp.Count > 0)
                        return lstTemp[0] as Region;
                }
                catch(Exception ex)
                {
                    string temp = ex.Message;
                }
                return null;
            }
            return null;
        }
        #endregion


        #region public static bool Contains (Point3d oPoint)
        /// <summary>
        /// The point test is delegated entirely to a segment collection built from the curve.
        /// </summary>
        public static bool Contains(Curve oCurve, Point3d oPoint)
        {
            PlineSegmentCollection lstSegments = new PlineSegmentCollection(oCurve);

            return lstSegments.Contains(oPoint);
        }
        /// <summary>
        /// Both curves are converted to PlineGeometryData, and the outer one decides whether it
        /// contains the inner one.
        /// </summary>
        public static bool Contains(Curve oOuter, Curve oInner)
        {
            return Contains ( new PlineGeometryData(oOuter), new PlineGeometryData(oInner) );

        }
        public static bool Contains ( PlineGeometryData oThis, PlineGeometryData oOther )
        {
            return oThis.Contains(oOther);
        }
        #endregion


        #region public static Point3d GetClosestPointTo ()
        /// <summary>
        /// The curve is opened read-only inside the caller's transaction. isExtend is passed
        /// straight to Curve.GetClosestPointTo.
        /// </summary>
        public static Autodesk.AutoCAD.Geometry.Point3d GetClosestPointTo(Autodesk.AutoCAD.DatabaseServices.Transaction _tr, Autodesk.AutoCAD.DatabaseServices.ObjectId nCurve, Autodesk.AutoCAD.Geometry.Point3d ptPoint, bool isExtend)
        {
            Autodesk.AutoCAD.Geometry.Point3d ptResult = Autodesk.AutoCAD.Geometry.Point3d.Origin;
            try
            {
                // If the id is not a curve, the 'as' cast gives null and the call below throws.
                // That exception is caught, like any failure to open the object.
                using (Autodesk.AutoCAD.DatabaseServices.Curve oCurve = _tr.GetObject(nCurve, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.Curve)
                {
                    ptResult = oCurve.GetClosestPointTo(ptPoint, isExtend);
                }
            }
            catch (System.Exception ex)
            {
                string temp = ex.Message;
                // On any failure the input point itself is returned, so callers cannot tell a
                // failure from a point that already lies on the curve.
                ptResult = ptPoint;
            }
            return ptResult;
        }
        #endregion


        #region public GetErrors/ShowErrors

        /// <summary>
        /// When doHighlight is true the data comes from PlineErrorMarkerCollection.Add; otherwise
        /// it is computed directly from the curve.
        /// </summary>
        public static PlineErrorData GetErrors(Curve oCurve, bool doHighlight = false)
        {
            PlineErrorData oResult;

            if (doHighlight)
                oResult = PlineErrorMarkerCollection.Add(oCurve);
            else
                oResult = new PlineErrorData(oCurve);

            return oResult;
        }
        #endregion


        #region public GetPoints()
        /// <summary>
        /// nArcAngle is only used when the curve has bulges; a straight-segment polyline returns
        /// its vertices unchanged by it.
        /// </summary>
        public static Point3dCollection GetPoints(Curve oCurve, double nArcAngle = 0)
        {
            Point3dCollection lstResult;

            PlineSegmentCollection lstSegments = new PlineSegmentCollection(oCurve);
            // CleanDoubles runs before the bulge check, so both branches see the cleaned segment
            // list.
            lstSegments.CleanDoubles();

            if (lstSegments.HasBulges)
                lstResult = lstSegments.GetSegments(nArcAngle).Vertices;
            else
                lstResult = lstSegments.GetVertices(-1);

            return lstResult;
        }

        public static Point3dCollection GetPoints(Curve oCurve, double nArcAngle, bool isClockwise)
        {
            Point3dCollection lstResult;

            PlineSegmentCollection lstSegments = new PlineSegmentCollection(oCurve);
            // Reversing before CleanDoubles makes the returned point order follow the requested
            // orientation. For example, a counter-clockwise curve requested with isClockwise true
            // has its points returned in reverse.
            if (lstSegments.Clockwise != isClockwise)
                lstSegments.Reverse();
            lstSegments.CleanDoubles();

            if (lstSegments.HasBulges)
                lstResult = lstSegments.GetSegments(nArcAngle).Vertices;
            else
                lstResult = lstSegments.GetVertices(-1);

            return lstResult;
        }
        #endregion


        #region public bool IsClockwise()
        public static bool IsClockwise(Curve oCurve)
        {
            return new PlineSegmentCollection(oCurve).Clockwise;
        }
        #endregion


        #region public static int NumberOfVertices()
        /// <summary>
        /// Returns 0 for null and for any curve that is not a Polyline, Polyline2d or Polyline3d.
        /// </summary>
        public static int NumberOfVertices(Curve oEnt)
        {
            int nNum = 0;
            if (oEnt != null)
            {
                Polyline oPLine = oEnt as Polyline;
                if (oPLine != null)
                    nNum = oPLine.NumberOfVertices;
                else if (oEnt is Polyline2d)
                {
                    Polyline2d o2D = oEnt as Polyline2d;
                    Vertex2dType nType;
                    // Simple and fit-curve 2D polylines count simple vertices; every other 2D type
                    // counts spline control vertices. Vertices of any other type are skipped.
                    if (o2D.PolyType == Poly2dType.SimplePoly || o2D.PolyType == Poly2dType.FitCurvePoly)
                        nType = Vertex2dType.SimpleVertex;
                    else
                        nType = Vertex2dType.SplineControlVertex;

                    // Old-style polyline vertices are separate database objects, so they must be
                    // read inside a transaction on the entity's own database.
                    TransactionHelper.RunIn(oEnt.Database, delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                    {
                        foreach (object oObj in o2D)
                        {
                            // Enumeration can yield either ObjectIds or vertex objects. Ids are
                            // opened read-only, and each vertex is disposed after its type is
                            // checked.
                            using (Vertex2d oVtx = (oObj is ObjectId) ? _tr.GetObject((ObjectId)oObj, OpenMode.ForRead) as Vertex2d : (Vertex2d)oObj)
                                if (oVtx.VertexType == nType)
                                    nNum++;
                        }
                    });
                }
                else if (oEnt is Polyline3d)
                {
                    Polyline3d o3D = oEnt as Polyline3d;
                    Vertex3dType nType;
                    // Non-simple 3D polylines count control vertices only.
                    if (o3D.PolyType == Poly3dType.SimplePoly)
                        nType = Vertex3dType.SimpleVertex;
                    else
                        nType = Vertex3dType.ControlVertex;

                    TransactionHelper.RunIn(oEnt.Database, delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                    {
                        foreach (object oObj in o3D)
                        {
                            using (PolylineVertex3d oVtx = (oObj is ObjectId) ? _tr.GetObject((ObjectId)oObj, OpenMode.ForRead) as PolylineVertex3d : (PolylineVertex3d)oObj)
                                if (oVtx.VertexType == nType)
                                    nNum++;
                        }
                    });
                }
            }
            return nNum;
        }
        #endregion


        #region public SelectOnScreen()

        /// <summary>
        /// Each curve is wrapped in a segment collection. The curve is kept in Tag so the selected
        /// wrapper can be mapped back to it.
        /// </summary>
        public static Curve SelectOnScreen(IEnumerable<Curve> lstCurves, string sPrompt="")
        {
            List<PlineSegmentCollection> lstSegmentCollection = new List<PlineSegmentCollection>();
            Curve oFindedCurve = null;

            foreach (Curve oCurve in lstCurves)
            {
                // The Name shows the curve's layer, for example "CAD-Layer: 0" for a curve on
                // layer 0.
                var oCol = new PlineSegmentCollection(oCurve) { Name =  "CAD-Layer: " + ((Entity)oCurve).Layer, Tag = oCurve};

                lstSegmentCollection.Add(oCol);
            }

            // A null or empty prompt is replaced by the default prompt.
            if (sPrompt == null || sPrompt == "")
                sPrompt = "\nWählen Sie ein Objekt: ";

            PlineSegmentCollection oSelected = PlineSegmentCollection.SelectOnScreen(lstSegmentCollection, sPrompt);
            // Returns null when nothing was picked.
            if (oSelected != null)
                oFindedCurve = (Curve)oSelected.Tag;

            
            // Clearing every Tag drops the wrappers' references to the caller's curves before the
            // list is discarded.
            lstSegmentCollection.ForEach(oItem => oItem.Tag = null);
            lstSegmentCollection.Clear();

            return oFindedCurve;
        }

        #endregion


        #region public SelectSection()

        public static PlineSegmentCollection SelectSection(Curve oCurve)
        {
            PlineSegmentCollection oSelected = null;
            // The curve's document stays locked while the collection is built and the section is
            // chosen; the lock is released when the using block ends.
            using (Docs.Get(oCurve.Database).LockDocument())
            {
                PlineSegmentCollection oCol = new PlineSegmentCollection(oCurve);
                oSelected = oCol.SelectSection();
            }
            return oSelected;
        }

        #endregion


        // Hervorhebung von Object
        public static PlineErrorData ShowErrors(Curve oCurve)
        {
            // Adding the curve to PlineErrorMarkerCollection also computes its error data, which
            // is returned whichever message is shown.
            PlineErrorData oData =  PlineErrorMarkerCollection.Add(oCurve);
            int nCountDoubled = oData.ListOfDoubledPoints.Count;
            int nCountIntersect = oData.ListOfSelfIntersectionPoints.Count;

            // The four branches pick singular or plural wording. For example, 1 doubled point and
            // 0 crossings gives the doubled-vertex editor message only, while 0 and 0 gives an
            // info box instead.
            if ( nCountDoubled + nCountIntersect == 0)
                MsgBox.ShowInfo("Die gewählte Polylinie hat keine geometrischen Fehler, " + ScProduct.ScUserName + "!", "");

            else if ( oData.ListOfSelfIntersectionPoints.Count == 0)
                Docs.CurrentEd.WriteMessage("\nDiese Polylinie hat " + ((nCountDoubled == 1) ? "einen doppelten Stützpunkt" : (nCountDoubled.ToString() + " doppelte Stützpunkte")) + "\n");
            else if ( oData.ListOfDoubledPoints.Count == 0)
                Docs.CurrentEd.WriteMessage("\nDiese Polylinie überschneidet sich an " + ((nCountIntersect == 1) ? "einer Stelle" : (nCountIntersect.ToString() + " Stellen")) + " mit sich selbst\n");
            else
                Docs.CurrentEd.WriteMessage("\nDiese Polylinie hat " + ((nCountDoubled == 1) ? "einen doppelten Stützpunkt" : (nCountDoubled.ToString() + " doppelte Stützpunkte")) + "\n" +
                                "und überschneidet sich an " + ((nCountIntersect == 1) ? "einer Stelle" : (nCountIntersect.ToString() + " Stellen")) + " mit sich selbst\n");
            return oData;
        }

        /// <summary>
        /// Returns the written file name, or null when the id list is empty or any step throws.
        /// </summary>
        public static string ExportPolygonErrors(ObjectIdCollection lstObjects)
        {
            if (lstObjects.Count > 0)
            {
                // The report goes next to the current drawing, named by FileNameReplaceExtension
                // with the "_PolygonErrors.err" suffix.
                string sFileName = Docs.CurrentFile.FileNameReplaceExtension("_PolygonErrors.err");
                try
                {

                    using (System.IO.FileStream oFs = new System.IO.FileStream(sFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                    {
                        using (System.IO.StreamWriter oFile = new System.IO.StreamWriter(oFs))
                        {
                            // All objects are read in one transaction while the file is open;
                            // erased ids are skipped without writing a line.
                            TransactionHelper.Run(delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                            {
                                foreach (ObjectId nRow in lstObjects)
                                {
                                    if (!Objects.Erased(nRow))
                                    {
                                        string sClassName = nRow.ObjectClass.Name;
                                        // The handle is written in hexadecimal, for example 255
                                        // becomes "FF".
                                        string sHandle = nRow.Handle.Value.ToString("X");

                                        // Only lightweight and old-style 2D polylines are checked;
                                        // every other class gets a "not a polyline" line.
                                        if (sClassName == "AcDbPolyline" || sClassName == "AcDb2dPolyline")
                                        {
                                            using (Curve oPlyLine = _tr.GetObject(nRow, OpenMode.ForRead) as Curve)
                                            {
                                                string sLayerName = oPlyLine.Layer;
                                                // Substring(4) drops the first four characters of
                                                // the class name, so "AcDb2dPolyline" becomes
                                                // "2dPolyline".
                                                string sBaseInfo = sClassName.Substring(4) + "\t\t" + sLayerName + "\t\t";
                                                // The checks run in order: open curves and zero-area
                                                // curves are reported without any geometry check.
                                                if (!oPlyLine.Closed)
                                                    oFile.WriteLine(sBaseInfo + "Polylinie ist nicht geschlossen");
                                                else if (oPlyLine.Area == 0.0)
                                                    oFile.WriteLine(sBaseInfo + "Polylinie hat einen Flächeninhalt von 0.0 m²");
                                                else
                                                {
                                                    PlineErrorData oData;
                                                    // Add registers a marker entry; when it finds no
                                                    // errors the entry is removed again, so only faulty
                                                    // polylines keep one.
                                                    if ((oData = PlineErrorMarkerCollection.Add(oPlyLine)).HasErrors)
                                                        oFile.WriteLine(sBaseInfo + "Ungültige Geometrie: " + oData.ListOfSelfIntersectionPoints.Count.ToString() + " Kreuzung(en) " + oData.ListOfDoubledPoints.Count.ToString() + " doppelte(r) Punkt(e)");
                                                    else
                                                        PlineErrorMarkerCollection.Remove(oPlyLine);

                                                }
                                            }
                                        }
                                        else
                                            oFile.WriteLine("Objekt " + sHandle + " ist keine Polylinie: " + sClassName);
                                    }
                                }
                            });

                            oFile.Close();
                        }
                        oFs.Close();
                    }
                    // The report is opened in Notepad before the name is returned.
                    Windows.OpenNotepad(sFileName);

                    return sFileName;
                }
                catch
                {
                    //  if falscher Filename
                }
            }
            return null;
        }
    }


    #region class PlineErrorData

    /// <summary>
    /// Value type holding the doubled-vertex and self-intersection point lists. Either list may be
    /// null, for example in a default instance.
    /// </summary>
    public struct PlineErrorData
    {
        private Point3dCollection _Doubled;
        private Point3dCollection _Intersect;

        /// <summary>
        /// Both count properties treat a null list as 0, so NumberOfErrors and HasErrors never
        /// throw.
        /// </summary>
        public int DoubledPoints { get { return (_Doubled != null) ? _Doubled.Count : 0; } }
        public int IntersectionPoints { get { return (_Intersect != null) ? _Intersect.Count : 0; } }
        /// <summary>
        /// Returns the raw list, which may be null.
        /// </summary>
        public Point3dCollection ListOfDoubledPoints { get { return _Doubled; } }
        /// <summary>
        /// Unlike the raw list, this property never returns null. Duplicates are removed in
        /// first-seen order, so A, B, A gives A, B.
        /// </summary>
        public Point3dCollection ListOfDistinctedDoubledPoints
        {
            get
            {
                if (_Doubled != null && _Doubled.Count > 0)
                {
                    Point3dCollection lstTemp = new Point3dCollection();
                    foreach (Point3d oItem in _Doubled)
                    {
                        if (!lstTemp.Contains(oItem))
                            lstTemp.Add(oItem);
                    }

                    return lstTemp;
                }
                else
                    return new Point3dCollection();
            }
        }
        public Point3dCollection ListOfSelfIntersectionPoints { get { return _Intersect; } }
        /// <summary>
        /// True as soon as either list has at least one point.
        /// </summary>
        public bool HasErrors { get { return NumberOfErrors > 0; } }
        public int NumberOfErrors { get { return DoubledPoints + IntersectionPoints; } }

        /// <summary>
        /// Both lists come from one segment collection built from the curve.
        /// </summary>
        public PlineErrorData(Curve oCurve)
        {
            PlineSegmentCollection lstSegments = new PlineSegmentCollection(oCurve);
            this._Doubled = lstSegments.DoubledPoints;
            this._Intersect = lstSegments.SelfIntersects;
        }
        /// <summary>
        /// Stores the given lists as they are; nulls are allowed and counted as empty.
        /// </summary>
        public PlineErrorData(Point3dCollection lstDoubled, Point3dCollection lstSelfIntersect)
        {
            _Doubled = lstDoubled;
            _Intersect = lstSelfIntersect;
        }
    }

    #endregion

}
