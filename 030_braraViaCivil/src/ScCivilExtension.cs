/*
 * Adds Civil 3D surface tools to AutoCAD: a load message, an interactive command that totals the
 * cut, fill and net volumes of a TIN volume surface over polylines the user picks, and Lisp
 * functions that return surface areas, elevations, surface lists, triangles and volumes. Each Lisp
 * function first logs its name and raw arguments through WriteLog. It then wraps its work in a
 * TransactionHandler delegate and hands it to TransactionHelper.Run. The delegate reads objects
 * through the transaction it is given and stores its results in local variables of the enclosing
 * method, which are returned after Run. When the input fails a check, the area functions return -1
 * and the others return null, which reaches Lisp as nil.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace braraVia.Civil
{
    public class ScCivilExtension : IExtensionApplication
    {
        /// <summary>
        /// Records the Lisp function name and its argument buffer's text with ScError.AddLisp; a
        /// null buffer, as Lisp sends for a call without arguments, is logged as the fixed text
        /// "&lt;leer&gt;" instead of calling ToString on null.
        /// </summary>
        static void WriteLog(string strLisp, ResultBuffer rb)
        {
            ScError.AddLisp(strLisp,
                rb == null ? "<leer>" : rb.ToString());
        }

        #region IExtensionApplication Member

        /// <summary>
        /// Runs once when AutoCAD loads the assembly, because the class implements
        /// IExtensionApplication. It only writes the load message to the editor of the document
        /// active at that moment.
        /// </summary>
        public void Initialize()
        {
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
              "\n" + Properties.Version.Name + "-Erweiterung für AutoCAD Civil 3D wird geladen...");
        }

        public void Terminate()
        {
        }

        #endregion

		/// <summary>
		/// Holds the three unadjusted volumes measured for one polyline; the setters are private,
		/// so a value cannot change after construction. Chaining to this() zero-initialises the
		/// struct first, which C# requires before auto-property setters may be called inside a
		/// struct constructor.
		/// </summary>
		public struct SurfaceVolumeInfo
		{
			public double Cut { get; private set; }
			public double Fill { get; private set; }
			public double Net { get; private set; }

			public SurfaceVolumeInfo(double cut, double fill, double net)
				: this()
			{
				this.Cut = cut;
				this.Fill = fill;
				this.Net = net;
			}

		}

        /// <summary>
        /// Prompts for one TIN volume surface, then for polylines until the user presses Enter or
        /// cancels. It measures the volume bounded by each accepted polyline, unhighlights
        /// everything and prints the totals over all accepted polylines.
        /// </summary>
        [CommandMethod("ScCivilVolume")]
        public void ScCivilVolume()
        {
			// Results are keyed by the polyline's ObjectId, so picking the same polyline again is
			// caught by the ContainsKey test below and counted only once.
			Dictionary<ObjectId, SurfaceVolumeInfo> htRes = new Dictionary<ObjectId, SurfaceVolumeInfo>();

            try
            {
                Document oDoc = Application.DocumentManager.MdiActiveDocument;

                // One point collection is reused for every polyline and is cleared before each new
                // boundary is built.
                Point3dCollection ptColl = new Point3dCollection();

				// Keeps every highlighted polyline so that all of them can be unhighlighted after
				// the picking loop ends.
				List<Curve> lstSelectedPolylines = new List<Curve>();

                PromptEntityOptions pemv = new PromptEntityOptions("\nTrianguliertes Mengenmodell wählen: ");
                // With AllowNone, pressing Enter returns PromptStatus.None instead of an error, so
                // the command skips the OK branch and ends without output.
                pemv.AllowNone = true;
                pemv.SetRejectMessage("Das gewählte Objekt muss ein trianguliertes Mengenmodell sein!");
                // The true argument asks for an exact class match, so only objects whose type is
                // exactly TinVolumeSurface are accepted and derived types are not.
                pemv.AddAllowedClass(typeof(Autodesk.Civil.Land.DatabaseServices.TinVolumeSurface), true);

                PromptEntityResult perv = oDoc.Editor.GetEntity(pemv);

                if (perv.Status == PromptStatus.OK)
                {
                    ObjectId oidSurface = perv.ObjectId;

                    using (Transaction trans = oDoc.Database.TransactionManager.StartTransaction())
                    {
                        Autodesk.Civil.Land.DatabaseServices.TinVolumeSurface oSurface
                            = trans.GetObject(oidSurface, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.TinVolumeSurface;

                        oSurface.Highlight();

                        // The same options object is reused for the polyline prompt, so only the
                        // message, the reject text and the added allowed class change.
                        pemv.Message = "\nPolylinie wählen: ";
                        pemv.AllowNone = true;
                        pemv.SetRejectMessage("Das gewählte Objekt muss eine Polylinie mit mehr als 3 Stützpunkten sein!");
                        pemv.AddAllowedClass(typeof(Polyline), true);



                        ObjectId oidPl;
                        Polyline oPl;

                        // Repeats as long as each pick returns OK; Enter (None) or Escape (Cancel)
                        // ends the loop, and the totals are still printed afterwards.
                        do
                        {
                            perv = oDoc.Editor.GetEntity(pemv);
                            if (perv.Status == PromptStatus.OK)
                            {
                                oidPl = perv.ObjectId;

                                if (!htRes.ContainsKey(oidPl))
                                {
                                    oPl = trans.GetObject(oidPl, OpenMode.ForRead) as Polyline;

                                    // The as-cast yields null for anything that is not a Polyline.
                                    // A zero Area, for example from collinear vertices, also
                                    // rejects the pick with the no-area message.
                                    if (oPl != null && oPl.Area > 0)
                                    {
                                        if (oPl != null && oSurface != null)
                                        {
                                            ptColl.Clear();

                                            // Only the vertex points are taken, so an arc segment
                                            // is replaced by the straight chord between its two
                                            // ends. The Z values come from GetPoint3dAt.
                                            for (int iVert = 0; iVert < oPl.NumberOfVertices; iVert++)
                                                ptColl.Add(oPl.GetPoint3dAt(iVert));

                                            // At least three points are needed to enclose a
                                            // region; a two-vertex polyline is reported and not
                                            // recorded.
                                            if (ptColl.Count > 2)
                                            {
                                                oPl.Highlight();

                                                // Added only after the point check passes, so this
                                                // list and the highlighted polylines stay in step.
                                                lstSelectedPolylines.Add(oPl);

                                                // Closes the boundary explicitly: a square
                                                // (0,0),(10,0),(10,10),(0,10) becomes five points
                                                // ending again at (0,0). If the last vertex already
                                                // lies on the first, nothing is appended.
                                                if (ptColl[ptColl.Count - 1].DistanceTo(ptColl[0]) > 0)
                                                    ptColl.Add(ptColl[0]);

                                                // The volume read here is the unadjusted cut, fill
                                                // and net inside the closed point list built from
                                                // the polyline, so each accepted polyline records
                                                // its own three values.
                                                Autodesk.Civil.Land.DatabaseServices.VolumeSurfaceProperties oVolumeProperties = oSurface.GetBoundedVolumes(ptColl);
                                                // Add cannot meet a duplicate key here, because the
                                                // ContainsKey test above already turned away
                                                // repeated picks.
                                                htRes.Add(oidPl, new SurfaceVolumeInfo(oVolumeProperties.UnadjustedCutVolume, oVolumeProperties.UnadjustedFillVolume, oVolumeProperties.UnadjustedNetVolume));
                                            }
                                            else
                                                oDoc.Editor.WriteMessage("\nDie Polylinie hat nur zwei Punkte!");
                                        }
                                    }
                                    else
                                        oDoc.Editor.WriteMessage("\nDie Polylinie hat keine Fläche!");
                                }
                                else
                                    oDoc.Editor.WriteMessage("\nDiese Polylinie haben Sie bereits gewählt!");
                            }
                        } while (perv.Status == PromptStatus.OK);

                        // Removes the highlight from the accepted polylines before the totals are
                        // printed; rejected picks were never highlighted.
                        if (lstSelectedPolylines.Count > 0)
                            lstSelectedPolylines.ForEach(oCurve => oCurve.Unhighlight());

                        oSurface.Unhighlight();

                        // Sums over all recorded polylines. If none were accepted, each total is 0
                        // and prints as 0.000; the format shows three decimals.
                        double Cut = htRes.Sum(oItem => oItem.Value.Cut);
                        double Fill = htRes.Sum(oItem => oItem.Value.Fill);
                        double Net = htRes.Sum(oItem => oItem.Value.Net);
                        oDoc.Editor.WriteMessage("\nAbtrag: {0:0.000}, Auftrag: {1:0.000}, Netto: {2:0.000}", Cut, Fill, Net);

                        // The transaction only read objects, so committing writes no changes to
                        // the drawing.
                        trans.Commit();
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception err)
            {
                // Only AutoCAD runtime exceptions are caught and shown in the editor; exceptions
                // of any other type leave the command uncaught.
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nFehler: " + err.Message);
            }
            
        }

        #region Lisp

        /// <summary>
        /// Returns the projected 2D area of a TIN or grid surface given by its ObjectId. It returns
        /// -1 when no arguments are passed, when the first argument is not an ObjectId, or when the
        /// object is neither a TinSurface nor a GridSurface.
        /// </summary>
        [LispFunction("autocad_civil_getarea2d")]
        public double ScCivilGetArea2d(ResultBuffer rb)
        {
            ScCivilExtension.WriteLog("autocad_civil_getarea2d", rb);

            double nRes = -1;

            if (rb != null)
            {
                TransactionHandler oRun = null;

                TypedValue[] arrArgs = rb.AsArray();

                if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    if (oRun == null)
                        oRun = new TransactionHandler(oTrans =>
                        {
                            // The as-cast yields null for objects that are not surfaces, and then
                            // nRes keeps -1.
                            Autodesk.Civil.Land.DatabaseServices.Surface oDtm = oTrans.GetObject(
                                (ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;

                            if (oDtm != null)
                            {
                                if (oDtm is Autodesk.Civil.Land.DatabaseServices.TinSurface)
                                    nRes = (oDtm as Autodesk.Civil.Land.DatabaseServices.TinSurface).GetTerrainProperties().SurfaceArea2D;
                                else if (oDtm is Autodesk.Civil.Land.DatabaseServices.GridSurface)
                                    nRes = (oDtm as Autodesk.Civil.Land.DatabaseServices.GridSurface).GetTerrainProperties().SurfaceArea2D;
                            }
                        });

                    // nRes is assigned inside the delegate, so its value is only meaningful after
                    // Run returns.
                    TransactionHelper.Run(oRun);
                }
            }

            return nRes;
        }

        /// <summary>
        /// Same argument handling and -1 results as autocad_civil_getarea2d, but reads
        /// SurfaceArea3D. That area follows the slopes of the terrain, so it is never smaller than
        /// the projected 2D area.
        /// </summary>
        [LispFunction("autocad_civil_getarea3d")]
        public double ScCivilGetArea3d(ResultBuffer rb)
        {
            ScCivilExtension.WriteLog("autocad_civil_getarea3d", rb);

            double nRes = -1;

            if (rb != null)
            {
                TransactionHandler oRun = null;

                TypedValue[] arrArgs = rb.AsArray();

                if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    if (oRun == null)
                        oRun = new TransactionHandler(oTrans =>
                        {
                            Autodesk.Civil.Land.DatabaseServices.Surface oDtm = oTrans.GetObject(
                                (ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;

                            if (oDtm != null)
                            {
                                if (oDtm is Autodesk.Civil.Land.DatabaseServices.TinSurface)
                                    nRes = (oDtm as Autodesk.Civil.Land.DatabaseServices.TinSurface).GetTerrainProperties().SurfaceArea3D;
                                else if (oDtm is Autodesk.Civil.Land.DatabaseServices.GridSurface)
                                    nRes = (oDtm as Autodesk.Civil.Land.DatabaseServices.GridSurface).GetTerrainProperties().SurfaceArea3D;

                            }
                        });

                    TransactionHelper.Run(oRun);
                }
            }

            return nRes;
        }

        /// <summary>
        /// Accepts three call shapes: (id point), which returns a single real; and (id p1 p2 ...)
        /// with 3D or with 2D points, which returns a list of elevations in point order. Any other
        /// shape returns null.
        /// </summary>
        [LispFunction("autocad_civil_getelevation")]
        public object ScCivilGetElevation(ResultBuffer rb)
        {
            ScCivilExtension.WriteLog("autocad_civil_getelevation", rb);

            if (rb != null)
            {
                TypedValue[] arrArgs = rb.AsArray();

                // At least two arguments are needed, a surface id followed by one or more points.
                if (arrArgs.Length > 1 && arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    TransactionHandler oRun = null;
                    TransactionHandler oRun2 = null;

                    ObjectId oidDgm = (ObjectId)arrArgs[0].Value;

                    Autodesk.Civil.Land.DatabaseServices.Surface oDgm = null;

                    IEnumerable<double> lstElev = null;

                    // A single point argument, given in 2D or 3D, selects the scalar path.
                    if (arrArgs.Length == 2 && (arrArgs[1].TypeCode == (int)LispDataType.Point2d || arrArgs[1].TypeCode == (int)LispDataType.Point3d))
                    {
                        // NaN is a sentinel: if no elevation is assigned, the NaN test below lets
                        // the method fall through to return null.
                        double nElev = double.NaN;

                        oRun = new TransactionHandler(oTrans =>
                        {
                            oDgm = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;

                            if (arrArgs[1].TypeCode == (int)LispDataType.Point2d)
                            {
                                Autodesk.AutoCAD.Geometry.Point2d ptPoint = (Autodesk.AutoCAD.Geometry.Point2d)arrArgs[1].Value;
                                // Only X and Y are used to look up the elevation. For a 3D point
                                // the Z value in the argument is ignored just as well.
                                nElev = oDgm.FindElevationAtXY(ptPoint.X, ptPoint.Y);
                            }
                            else
                            {
                                Autodesk.AutoCAD.Geometry.Point3d ptPoint = (Autodesk.AutoCAD.Geometry.Point3d)arrArgs[1].Value;
                                nElev = oDgm.FindElevationAtXY(ptPoint.X, ptPoint.Y);
                            }
                        });

                        TransactionHelper.Run(oRun);

                        if (!Double.IsNaN(nElev))
                            return nElev;
                    }
                    else
                    {
                        // If any argument is a 3D point, the 3D path is taken even when 2D points
                        // are mixed in. ToList forces every elevation to be computed inside the
                        // delegate, while the surface object is still open; a lazy Select would be
                        // evaluated later.
                        if (arrArgs.Length > 2 && arrArgs.Any(oVal => oVal.TypeCode == (int)LispDataType.Point3d))
                        {
                            if (oRun == null)
                                oRun = new TransactionHandler(oTrans =>
                                {
                                    oDgm = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;

                                    if (oDgm != null)
                                        lstElev = arrArgs.GetValues<Autodesk.AutoCAD.Geometry.Point3d>(LispDataType.Point3d, 1)
                                            .Select(ptPoint => oDgm.FindElevationAtXY(ptPoint.X, ptPoint.Y)).ToList();
                                }
                                );

                            TransactionHelper.Run(oRun);

                            return lstElev.CreateResultBuffer();
                        }
                        else if (arrArgs.Length > 2 && arrArgs.Any(oVal => oVal.TypeCode == (int)LispDataType.Point2d))
                        {
                            if (oRun2 == null)
                                oRun2 = new TransactionHandler(oTrans =>
                                {
                                    oDgm = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;

                                    if (oDgm != null)
                                        lstElev = arrArgs.GetValues<Autodesk.AutoCAD.Geometry.Point2d>(LispDataType.Point2d, 1)
                                            .Select(ptPoint => oDgm.FindElevationAtXY(ptPoint.X, ptPoint.Y)).ToList();
                                }
                                );

                            TransactionHelper.Run(oRun2);

                            return lstElev.CreateResultBuffer();
                        }
                    }
                }
            }

            // Returned for every shape not matched above, for example two arguments whose second
            // is not a point.
            return null;
        }

        /// <summary>
        /// Lists every surface in the active Civil document as a dotted pair (name . id). It works
        /// only when called with no arguments; any argument makes it return null.
        /// </summary>
        [LispFunction("autocad_civil_getsurfaces")]
        public ResultBuffer ScCivilGetSurfaces(ResultBuffer rb)
        {
            ScCivilExtension.WriteLog("autocad_civil_getsurfaces", rb);

            ResultBuffer rbRes = null;

            if (rb == null)
            {
                TransactionHandler oRun = null;

                if (oRun == null)
                    oRun = new TransactionHandler(oTrans =>
                    {
                        // The buffer is created inside the delegate. A drawing without surfaces
                        // therefore yields an empty buffer, not null.
                        rbRes = new ResultBuffer();

                        foreach (ObjectId oId in Autodesk.Civil.ApplicationServices.CivilApplication.ActiveDocument.GetSurfaceIds())
                        {
                            Autodesk.Civil.Land.DatabaseServices.Surface oSurface = oTrans.GetObject(oId, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;
                            rbRes.AddDottedPair(oSurface.Name, oId);
                        }
                    }
                    );

                TransactionHelper.Run(oRun);
            }

            return rbRes;
        }

        /// <summary>
        /// Returns all triangles of a TIN surface as a nested list, one list of three 3D points per
        /// triangle. Two triangles give ((p1 p2 p3) (p4 p5 p6)); a non-TIN object returns null.
        /// </summary>
        [LispFunction("autocad_civil_gettriangles")]
        public ResultBuffer ScCivilGetTriangles(ResultBuffer rb)
        {
            ScCivilExtension.WriteLog("autocad_civil_gettriangles", rb);

            ResultBuffer rbRes = null;

            if (rb != null)
            {
                TransactionHandler oRun = null;

                TypedValue[] arrArgs = rb.AsArray();

                if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    if (oRun == null)
                        oRun = new TransactionHandler(oTrans =>
                        {
                            Autodesk.Civil.Land.DatabaseServices.TinSurface oTin = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.TinSurface;

                            if (oTin != null)
                            {
                                rbRes = new ResultBuffer();
                                // The outer BeginList and EndList wrap all triangles, and each
                                // inner pair wraps one triangle's three vertices.
                                rbRes.BeginList();

                                foreach (Autodesk.Civil.Land.DatabaseServices.TinSurfaceTriangle oTriangle in oTin.GetTriangles(false))
                                {
                                    rbRes.BeginList();

                                    rbRes.Add(new TypedValue((int)LispDataType.Point3d, oTriangle.Vertex1.Location));
                                    rbRes.Add(new TypedValue((int)LispDataType.Point3d, oTriangle.Vertex2.Location));
                                    rbRes.Add(new TypedValue((int)LispDataType.Point3d, oTriangle.Vertex3.Location));

                                    rbRes.EndList();
                                }

                                rbRes.EndList();
                            }
                        }
                        );

                    TransactionHelper.Run(oRun);
                }
            }

            return rbRes;
        }

        /// <summary>
        /// Returns the unadjusted cut, fill and net volumes of a TIN or grid volume surface as one
        /// record. Any other object, or a first argument that is not an ObjectId, returns null.
        /// </summary>
        [LispFunction("autocad_civil_getvolumes")]
        public ResultBuffer ScCivilGetVolumes(ResultBuffer rb)
        {
            ScCivilExtension.WriteLog("autocad_civil_getvolumes", rb);

            ResultBuffer rbRes = null;

            if (rb != null)
            {
                TransactionHandler oRun = null;

                TypedValue[] arrArgs = rb.AsArray();

                if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    if (oRun == null)
                        oRun = new TransactionHandler(oTrans =>
                        {
                            Autodesk.Civil.Land.DatabaseServices.Surface oSurface = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForRead) as Autodesk.Civil.Land.DatabaseServices.Surface;

                            if (oSurface != null)
                            {
                                // Stays null for surface types other than the two volume surface
                                // classes, so no buffer is created and null is returned.
                                Autodesk.Civil.Land.DatabaseServices.VolumeSurfaceProperties oVolumes = null;

                                if (oSurface is Autodesk.Civil.Land.DatabaseServices.TinVolumeSurface)
                                    oVolumes = (oSurface as Autodesk.Civil.Land.DatabaseServices.TinVolumeSurface).GetVolumeProperties();
                                else if (oSurface is Autodesk.Civil.Land.DatabaseServices.GridVolumeSurface)
                                    oVolumes = (oSurface as Autodesk.Civil.Land.DatabaseServices.GridVolumeSurface).GetVolumeProperties();

                                if (oVolumes != null)
                                {
                                    rbRes = new ResultBuffer();

                                    // The keys CutVolume, FillVolume and NetVolume are the names
                                    // Lisp callers read back from the returned record.
                                    braraVia.Common.DataRecord oRec = new Common.DataRecord();

                                    oRec.Add("CutVolume", oVolumes.UnadjustedCutVolume);
                                    oRec.Add("FillVolume", oVolumes.UnadjustedFillVolume);
                                    oRec.Add("NetVolume", oVolumes.UnadjustedNetVolume);

                                    rbRes.AddRecord(oRec);
                                }
                            }
                        }
                        );

                    TransactionHelper.Run(oRun);
                }
            }

            return rbRes;
        }
        #endregion
    }
}
