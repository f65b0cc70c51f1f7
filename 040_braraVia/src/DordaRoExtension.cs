/*
 * Exposes feature-to-polyline conversion to AutoCAD users. One command and three LISP functions
 * all call Utilities.GetGeometries, directly or through SelectGeometry, and either draw the
 * results as polylines or return them as result buffers. The LISP functions log their raw
 * arguments first, then read an optional prompt, selection set, point and integer flags from fixed
 * leading positions. A point argument replaces any passed selection set with an object pick at
 * that point, restricted by _Filter to Map feature entities in model space. Drawing happens inside
 * a transaction, opened directly by the command and through TransactionHelper.Run in the LISP
 * functions.
 */
namespace braraVia
{
    using System;
	using System.Collections.Generic;
	using System.Linq;
    using braraVia.SelraTix;
    using braraVia.AutoCAD;
    using braraVia.AutoCADMap;
    using Autodesk.AutoCAD.Geometry;
	using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.ApplicationServices;
	using Autodesk.AutoCAD.DatabaseServices;
	using Autodesk.AutoCAD.Runtime;

	/// <summary>
	/// Erweiterung für AutoCAD Map 3D 2012
	///     LISP-Funktionen:
	///         "autocadmap_fdo_getgeometry",
	///         "autocadmap_fdo_getsegment"
	///         "autocadmap_fdo_getgeometries"
	///     AutoCAD-Befehle:
	///         MapGeomToPoly
	/// </summary>
	public class DordaRoExtension : IExtensionApplication
    {
        #region Properties

        /// <summary>
        /// Records the function name and the argument list with ScError, or "&lt;leer&gt;" when no
        /// arguments were passed.
        /// </summary>
        private static void WriteLog(string strLisp, ResultBuffer rb)
        {
            ScError.AddLisp(strLisp, (rb == null ? "<leer>" : rb.ToString()));
        }

        private static SelectionFilter _Filter
        {
            get
            {
                // Built anew on each access. The layout condition and the OR group are combined
                // with AND, so an object matches only in model space and only if its entity type
                // is one of the three Map types listed.
                return new SelectionFilter( // LayoutName <> Paper
                    new TypedValue[] { 
                        new TypedValue((int)DxfCode.LayoutName, "Model"),
                        new TypedValue((int)DxfCode.Operator, "<OR"),
                        new TypedValue((int)DxfCode.Start, "MAPPOLYGON"),
                        new TypedValue((int)DxfCode.Start, "MAPLINESTRING"),
						new TypedValue((int)DxfCode.Start, "MAPBULKFEATURE"),
                        new TypedValue((int)DxfCode.Operator, "OR>")
                    });
            }
        }
        #endregion

        #region IExtensionApplication Member

        /// <summary>
        /// Wird beim Start der Erweiterung durch AutoCAD aufgerufen.
        /// </summary>
        public void Initialize()
        {
            // Anzeige der Version bei jedem Start:
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            ed.WriteMessage("\n" + Properties.Version.Name + "-Erweiterung für AutoCAD Map 3D wird geladen...");
        }

        /// <summary>
        /// Wird beim Stopp der Erweiterung durch AutoCAD aufgerufen.
        /// </summary>
        public void Terminate()
        {
        }

        /// <summary>
        /// Diese AutoCAD-Befehlsfunktion überführt GIS-Objekte in
        /// MapPolygon/-Linestring-Objekte
        /// </summary>
		[CommandMethod("MapGeomToPoly")]
        public void MgGeomToPoly()
        {
			// Called with all defaults: the user is prompted, interior rings are kept and plain
			// CAD objects are ignored. No transaction is opened when no geometry comes back.
			List<PlineGeometry> lstGeometries = Utilities.GetGeometries();
			if ((lstGeometries != null) && (lstGeometries.Count > 0))
			{
				using (Transaction tr = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
				{
					foreach (PlineGeometry lstGeometry in lstGeometries)
					{
						// Each geometry is drawn in the same transaction, and the single Commit
						// keeps all of them. If an exception escapes first, disposing the
						// uncommitted transaction discards the drawn objects.
						ObjectId oPoly = lstGeometry.Segments.Draw(tr);
					}
					tr.Commit();
				}
			}
		}

		/// <summary>
		/// Diese LISP-Funktion überführt ein GIS-Objekt in eine AutoCAD-Polylinie und extrahiert Teilabschnitte.
		/// </summary>
		/// <param name="rb">Optional, in beliebiger Reihenfolge an den ersten Positionen:
		///						Text (Eingabeaufforderung), Auswahlsatz, Punkt (2D/3D) und Ganzzahl.
		/// Wird ein Punkt mitgegeben, wird das GIS-Objekt an diesem Punkt gewählt.
		///					Die Bits der Ganzzahl haben dabei folgende Bedeutung:
		///						Bit 0 (+ 1): Geometrie anlegen
		///						Bit 1 (+ 2): Teilabschnitte auswählen
		/// </param>
		/// <returns>Die angelegte Polylinie oder die Geometrie als ResultBuffer, sonst nil.</returns>
		[LispFunction("autocadmap_fdo_getgeometry")]
        public object MgGeomToPoly(ResultBuffer rb)
        {
			// Logged before parsing, so even malformed calls are recorded.
			WriteLog("autocadmap_fdo_getgeometry", rb);

			object oRet = null;
            string strPrompt = "\nWählen Sie eine Geometrie: ";
            Point3d? ptSelection = null;
            SelectionSet oSel = null;
            bool doDraw = false;
            bool doSelectSegments = false;
            int intCode = 0;
            if (rb != null)
            {
                // Each kind of value is looked for at fixed positions only: text, selection set
                // and point at index 0 or 1, and the integer at 0, 1 or 2, with the earlier index
                // winning. For (autocadmap_fdo_getgeometry "Pick: " 3), the prompt becomes "Pick:
                // " and intCode 3 sets both doDraw and doSelectSegments. Any later arguments are
                // ignored.
                TypedValue[] oArr = rb.AsArray();
                if ((oArr.Length > 0) && (oArr[0].TypeCode == (int)LispDataType.Text)) strPrompt = oArr[0].Value.ToString();
                else if ((oArr.Length > 1) && (oArr[1].TypeCode == (int)LispDataType.Text)) strPrompt = oArr[1].Value.ToString();
                if ((oArr.Length > 0) && (oArr[0].TypeCode == (int)LispDataType.SelectionSet)) oSel = (SelectionSet)oArr[0].Value;
                else if ((oArr.Length > 1) && (oArr[1].TypeCode == (int)LispDataType.SelectionSet)) oSel = (SelectionSet)oArr[1].Value;
                if ((oArr.Length > 0) && ((oArr[0].TypeCode == (int)LispDataType.Point2d) || (oArr[0].TypeCode == (int)LispDataType.Point3d)))
                {
                    // A 2D point is lifted to Z 0.0 so both forms can feed the point pick.
                    ptSelection = (oArr[0].TypeCode == (int)LispDataType.Point3d) ? (Point3d)oArr[0].Value :
                        new Point3d(((Point2d)oArr[0].Value).X, ((Point2d)oArr[0].Value).Y, 0.0);
                }
                else if ((oArr.Length > 1) && ((oArr[1].TypeCode == (int)LispDataType.Point2d) || (oArr[1].TypeCode == (int)LispDataType.Point3d)))
                {
                    ptSelection = (oArr[1].TypeCode == (int)LispDataType.Point3d) ? (Point3d)oArr[1].Value :
                        new Point3d(((Point2d)oArr[1].Value).X, ((Point2d)oArr[1].Value).Y, 0.0);
                }
                if ((oArr.Length > 0) && ((oArr[0].TypeCode == (int)LispDataType.Int16) || (oArr[0].TypeCode == (int)LispDataType.Int32))) intCode = Convert.ToInt32(oArr[0].Value);
                else if ((oArr.Length > 1) && ((oArr[1].TypeCode == (int)LispDataType.Int16) || (oArr[1].TypeCode == (int)LispDataType.Int32))) intCode = Convert.ToInt32(oArr[1].Value);
                else if ((oArr.Length > 2) && ((oArr[2].TypeCode == (int)LispDataType.Int16) || (oArr[2].TypeCode == (int)LispDataType.Int32))) intCode = Convert.ToInt32(oArr[2].Value);
                // With no integer, intCode stays 0 and the function returns the geometry as a
                // result buffer without drawing it or choosing a section.
                doDraw = ((intCode & 1) == 1);
                doSelectSegments = ((intCode & 2) == 2);
            }
            if (ptSelection.HasValue)
            {
				// A point overrides any selection set passed in the same call.
				oSel = AutoCAD.Selection.AtPoint((Point3d)ptSelection, _Filter);
            }
            AutoCAD.TransactionHelper.Run(delegate(Transaction _tr)
			{
				// strPrompt is used for the on-screen choice among the found geometries. A null
				// oSel makes GetGeometries first prompt for the feature with its own message.
				PlineSegmentCollection oPline = Utilities.SelectGeometry(oSel, strPrompt);
				if (oPline != null && oPline.Count > 0)
				{
					// SelectSection may return null or an empty collection, which the second check
					// turns into a nil result.
					if (doSelectSegments) oPline = oPline.SelectSection();
					if (oPline != null && oPline.Count > 0)
					{
						// The result is either the new polyline's ObjectId, boxed as object, or
						// the vertex data. When nothing was selected, oRet stays null, which
						// AutoCAD returns to LISP as nil.
						oRet = doDraw ? (object)oPline.Draw(_tr) : oPline.AsResultBuffer();
					}
				}
			}
			);
			return oRet;
        }

		/// <summary>
		/// Diese LISP-Funktion überführt alle GIS-Objekte eines gegebenen Punktes bzw. einer gegebenen Auswahl
		/// in AutoCAD-Polylinien.
		/// </summary>
		/// <param name="rb">Optional, in beliebiger Reihenfolge an den ersten Positionen:
		///						Text, Auswahlsatz, Punkt (2D/3D) und Ganzzahl.
		///					Bit 0 (+ 1) der Ganzzahl: nur äußere Ringe lesen.
		/// </param>
		/// <returns>Die angelegten Polylinien als ResultBuffer, sonst nil.</returns>
		[LispFunction("autocadmap_fdo_getgeometries")]
		public object MgGeomToPolys(ResultBuffer rb)
		{
			WriteLog("autocadmap_fdo_getgeometries", rb);

			object oRet = null;
			string strPrompt = "\nGIS-Objekte wählen: ";
			Point3d? ptSelection = null;
			SelectionSet oSel = null;
			bool exteriorOnly = false;
			int intCode = 0;
			// Parsed exactly as in autocadmap_fdo_getgeometry, but only bit 0 of the integer is
			// used, here as the exterior-only switch. For (autocadmap_fdo_getgeometries 1),
			// intCode is 1 and interior rings are skipped.
			if (rb != null)
			{
				TypedValue[] oArr = rb.AsArray();
				if ((oArr.Length > 0) && (oArr[0].TypeCode == (int)LispDataType.Text)) strPrompt = oArr[0].Value.ToString();
				else if ((oArr.Length > 1) && (oArr[1].TypeCode == (int)LispDataType.Text)) strPrompt = oArr[1].Value.ToString();
				if ((oArr.Length > 0) && (oArr[0].TypeCode == (int)LispDataType.SelectionSet)) oSel = (SelectionSet)oArr[0].Value;
				else if ((oArr.Length > 1) && (oArr[1].TypeCode == (int)LispDataType.SelectionSet)) oSel = (SelectionSet)oArr[1].Value;
				if ((oArr.Length > 0) && ((oArr[0].TypeCode == (int)LispDataType.Point2d) || (oArr[0].TypeCode == (int)LispDataType.Point3d)))
				{
					ptSelection = (oArr[0].TypeCode == (int)LispDataType.Point3d) ? (Point3d)oArr[0].Value :
						new Point3d(((Point2d)oArr[0].Value).X, ((Point2d)oArr[0].Value).Y, 0.0);
				}
				else if ((oArr.Length > 1) && ((oArr[1].TypeCode == (int)LispDataType.Point2d) || (oArr[1].TypeCode == (int)LispDataType.Point3d)))
				{
					ptSelection = (oArr[1].TypeCode == (int)LispDataType.Point3d) ? (Point3d)oArr[1].Value :
						new Point3d(((Point2d)oArr[1].Value).X, ((Point2d)oArr[1].Value).Y, 0.0);
				}
				if ((oArr.Length > 0) && ((oArr[0].TypeCode == (int)LispDataType.Int16) || (oArr[0].TypeCode == (int)LispDataType.Int32))) intCode = Convert.ToInt32(oArr[0].Value);
				else if ((oArr.Length > 1) && ((oArr[1].TypeCode == (int)LispDataType.Int16) || (oArr[1].TypeCode == (int)LispDataType.Int32))) intCode = Convert.ToInt32(oArr[1].Value);
				else if ((oArr.Length > 2) && ((oArr[2].TypeCode == (int)LispDataType.Int16) || (oArr[2].TypeCode == (int)LispDataType.Int32))) intCode = Convert.ToInt32(oArr[2].Value);
				exteriorOnly = ((intCode & 1) == 1);
			}
			if (ptSelection.HasValue)
			{
				oSel = AutoCAD.Selection.AtPoint((Point3d)ptSelection, _Filter);
			}
			AutoCAD.TransactionHelper.Run(delegate(Transaction _tr)
			{
				// With a null oSel, GetGeometries prompts with its own fixed message.
				List<PlineGeometry> lstGeometries = Utilities.GetGeometries(oSel, exteriorOnly);
				ObjectIdCollection oCol = new ObjectIdCollection();
				// Every geometry becomes its own polyline, including each interior ring unless
				// exteriorOnly is set. The ids are returned together, and an empty list leaves
				// oRet null.
				if (lstGeometries.Count > 0)
				{
					foreach (PlineGeometry lstGeometry in lstGeometries)
					{
						oCol.Add(lstGeometry.Segments.Draw(_tr));
					}
					oRet = oCol.CreateResultBuffer();
				}
			}
			);
			return oRet;
		}

		/// <summary>
		/// Diese LISP-Funktion ermittelt den Abschnitt eines GIS-Objektes zu einer Punkt-Koordinate
		/// und gibt ihn als ResultBuffer zurück.
		/// </summary>
		/// <param name="rb">Muss sein:
		///							( POINT3D )
		/// </param>
		[LispFunction("autocadmap_fdo_getsegment")]
		public object MgGeomGetSegment(ResultBuffer rb)
		{
			WriteLog("autocadmap_fdo_getsegment", rb);

			ResultBuffer oRet = null;
			if (rb != null)
			{
				TypedValue[] oArr = rb.AsArray();
				// Anything other than exactly one 3D point, including a 2D point or extra
				// arguments, returns nil without prompting.
				if ((oArr.Length == 1) && (oArr[0].TypeCode == (int)LispDataType.Point3d))
				{
					Point3d ptPoint = (Point3d)oArr[0].Value;
					SelectionSet oSel = AutoCAD.Selection.AtPoint(ptPoint, _Filter);
					if ((oSel != null) && (oSel.Count > 0))
					{
						// Interior rings are read too, so a pick on a hole boundary can resolve to
						// that ring.
						List<PlineGeometry> oGeoms = Utilities.GetGeometries(oSel, false);
						if ((oGeoms != null) && (oGeoms.Count > 0))
						{
							// With several candidates, the geometry nearest the point wins: if the
							// exterior ring's closest point is 2.0 away and an inner ring's is
							// 0.5, the inner ring is used. OrderBy is stable, so on a tie the
							// earlier list entry, such as an exterior before its rings, is kept.
							PlineSegmentCollection oPline = (oGeoms.Count == 1) ? oGeoms[0].Segments : oGeoms.OrderBy(oItem => (oItem.Segments.ClosestPointTo(ptPoint).DistanceTo(ptPoint))).First().Segments;
							// Within the chosen geometry, only the single segment closest to the
							// point is returned, not the whole polyline.
							PlineSegment oSeg = oPline.ClosestSegmentTo(ptPoint).Segment;
							oRet = oSeg.AsResultBuffer();
						}
					}
				}
			}
			return oRet;
		}
		#endregion
	}
}
