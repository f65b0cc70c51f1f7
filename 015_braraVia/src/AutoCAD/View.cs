using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System.Collections.Generic;
using System.Linq;
using System;

// Zeichnung
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Zusammenfassung für View.
	/// </summary>
	public static class View
	{
		/// <summary>
		/// Die aktuele Zeichnungsansicht.
		/// </summary>
		/// <returns></returns>
		public static double CurrentSize()
		{
			ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();
			// Returns only the view height in drawing units; the width is not taken into account.
			return oView.Height;
		}

		/// <summary>
		/// Maßstab-angepasste Zeichnungshöhe.
		/// </summary>
		/// <param name="nScale"></param>
		/// <returns></returns>
		public static double CurrentSize(double nScale)
		{
			// Prüfung: Maßstab 0?
			if (nScale == 0) nScale = 1; 
			// A scale of 0 is treated as 1 and a negative scale by its absolute value, so the
			// result is never divided by zero. Example: height 200 at scale -4 gives 50.
			return View.CurrentSize() /  Math.Abs(nScale);
		}

		/// <summary>
		/// Ansicht und einen Punkt angepasst.
		/// </summary>
		/// <param name="ptPoint"></param>
		public static void EnsureVisible(Point2d ptPoint)
		{
			// The target is moved and the centre offset cleared, so the zoom level stays the same and the point lands in
			// the middle of the view.
			if (!View.IsVisible(ptPoint))
			{
					ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();
					oView.Target = ptPoint.To3d(0);
					oView.CenterPoint = Point2d.Origin;
					Docs.CurrentEd.SetCurrentView(oView);
			}
		}
		/// <summary>
		/// Ansicht an Punkte anpassen.
		/// </summary>
		/// <param name="lstPoints"></param>
		public static void EnsureVisible(IEnumerable<Point2d> lstPoints)
		{
			// An empty or null list is ignored, so the extents overload never gets a box built
			// from no points.
			if (lstPoints != null && lstPoints.Count() > 0)
				View.EnsureVisible(Points.Extents(lstPoints));
		}
		/// <summary>
		/// Ansicht an Punkte anpassen.
		/// </summary>
		/// <param name="lstPoints"></param>
		public static void EnsureVisible(Point2dCollection lstPoints)
		{
			if (lstPoints != null && lstPoints.Count > 0)
				View.EnsureVisible(Points.Extents(lstPoints));
		}

		/// <summary>
		/// Ansicht und einen Punkt anpassen.
		/// </summary>
		/// <param name="ptPoint"></param>
		public static void EnsureVisible(Point3d ptPoint)
		{
			if (!View.IsVisible(ptPoint))
			{
				ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();
				oView.Target = ptPoint;
				oView.CenterPoint = Point2d.Origin;

				// Anzeigen an aktuellem Bereich anpassen
				Docs.CurrentEd.SetCurrentView(oView);
			}
		}
		/// <summary>
		/// Ansicht an Punkte anpassen.
		/// </summary>
		/// <param name="lstPoints"></param>
		public static void EnsureVisible(IEnumerable<Point3d> lstPoints)
		{
			if (lstPoints != null && lstPoints.Count() > 0)
				View.EnsureVisible(Points.Extents(lstPoints));
		}
		/// <summary>
		/// Ansicht an Punkte anpassen.
		/// </summary>
		/// <param name="lstPoints"></param>
		public static void EnsureVisible(Point3dCollection lstPoints)
		{
			if (lstPoints != null && lstPoints.Count > 0)
				View.EnsureVisible(Points.Extents(lstPoints));
		}

		/// <summary>
		/// Ansicht an das Rechteck anpassen.
		/// </summary>
		/// <param name="oExt"></param>
		public static void EnsureVisible(Extents3d oExt)
		{
			// Nothing changes when both corners already lie inside the current view.
			if (!View.IsVisible(oExt))
			{
				// Extents2d säubern und Sicherheitsabstand berechnen.
				Point3d ptMin = oExt.MinPoint;
				Point3d ptMax = oExt.MaxPoint;

				ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

				// Ansicht-Anpassung, bedingt zufolge Rechteck-Maße
				if (ptMax.Y - ptMin.Y > oView.Height || ptMax.X - ptMin.X > oView.Width)
				{
					// A 10% margin keeps the edges of the box off the screen border. Example: a
					// box 200 high becomes a view 220 high.
					double nExtPuffer = 1.1;

					// A fresh record is used so that none of the old view's target or height
					// carries over into the zoomed view.
					oView = new ViewTableRecord();

					oView.CenterPoint = Points.Center2d(oExt);
					// A zero width or height, as with a horizontal or vertical line, keeps the
					// default value of the new record.
					if (ptMax.X - ptMin.X > 0) oView.Width = (ptMax.X - ptMin.X)* nExtPuffer;
					if (ptMax.Y - ptMin.Y > 0) oView.Height = (ptMax.Y - ptMin.Y) * nExtPuffer;
				}
				else
				{
					// The box fits into the current height, so only the view is moved and the zoom
					// is kept.
					Point3d ptCenter = Points.Center3d(oExt); // Zentrumspunkt

					// Aussehen ändern
					oView.Target = ptCenter;  // Zentrum der Anzeige verschieben zum Zentrum
					oView.CenterPoint = Point2d.Origin;
				}
				// Anzeigen an aktuellem Bereich anpassen
				Docs.CurrentEd.SetCurrentView(oView);
			}
		}
		/// <summary>
		/// Ansicht an das Rechteck anpassen.
		/// </summary>
		/// <param name="oExt"></param>
		public static void EnsureVisible(Extents2d oExt)
		{
			if (!View.IsVisible(oExt))
			{
				// Extents2d säubern und Sicherheitsabstand berechnen.
				Point2d ptMin = oExt.MinPoint;
				Point2d ptMax = oExt.MaxPoint;

				ViewTableRecord oView = Docs.CurrentEd.GetCurrentView();

				// Ansicht-Anpassung, bedingt zufolge Rechteck-Maße
				if (ptMax.Y - ptMin.Y > oView.Height || ptMax.X - ptMin.X > oView.Width)
				{
					// A 10% margin, the same as in the Extents3d overload.
					double nExtPuffer = 1.1;

					oView = new ViewTableRecord();

					oView.CenterPoint = Points.Center2d(oExt);
					if (ptMax.X - ptMin.X > 0) oView.Width = (ptMax.X - ptMin.X) * nExtPuffer;
					if (ptMax.Y - ptMin.Y > 0) oView.Height = (ptMax.Y - ptMin.Y) * nExtPuffer;
				}
				else
				{
					// Aussehen ändern
					oView.Target = Points.Center3d(oExt);  // Zentrum der Anzeige verschieben zum Zentrum
					oView.CenterPoint = Point2d.Origin;
				}
				// Anzeigen an aktuellem Bereich anpassen
				Docs.CurrentEd.SetCurrentView(oView);
			}
		}

		/// <summary>
		/// Ansicht an das Objekt anpassen.
		/// </summary>
		/// <param name="oEnt"></param>
		public static void EnsureVisible(Entity oEnt)
		{
			// GeometricExtents can throw for entities that have no geometry, such as empty blocks.
			View.EnsureVisible(oEnt.GeometricExtents);
		}
		/// <summary>
		/// Ansicht an die Objekte anpassen.
		/// </summary>
		/// <param name="arrObjects"></param>
		public static void EnsureVisible(ObjectId[] arrObjects)
		{
			// The whole selection is fitted as one bounding box.
			View.EnsureVisible(Objects.GetBoundingBox(arrObjects));
		}
		/// <summary>
		/// Extents in Document-Koordinaten.
		/// </summary>
		/// <returns></returns>
		public static Extents2d GetCurrentViewExtents()
		{
			// View Position und Größe
			ViewTableRecord oCurView = Docs.CurrentEd.GetCurrentView();

			Point3d ptTarget = oCurView.Target;
			Point2d ptCenter = oCurView.CenterPoint; // ist in ViewDir-Koordinaten (.Z fehlt)

			// The view centre is the target plus the centre point, taken without rotation or
			// twist. This is only correct for plan views.
			Point3d ptViewCenter = new Point3d(ptTarget.X + ptCenter.X, ptTarget.Y + ptCenter.Y, 0);

            double nWidth = oCurView.Width * 0.5;
            double nHeight = oCurView.Height * 0.5;

			// The result has half the width and half the height on each side of the centre.
			// Example: centre (100,50), width 40 and height 20 give (80,40) to (120,60).
			Extents2d oCurExt = new Extents2d(ptViewCenter.X - nWidth, ptViewCenter.Y - nHeight, ptViewCenter.X + nWidth, ptViewCenter.Y + nHeight);
			return oCurExt;
		}

		/// <summary>
		/// Alle sichtbaren Viewporte.
		/// </summary>
		/// <returns></returns>
		public static IntegerCollection GetViewportNumbers()
		{
			// Referenzen
			Database _db = Docs.CurrentDb;
			Editor _ed = Docs.CurrentEd;

			IntegerCollection oNum = new IntegerCollection();

			// Model-Space = 0, Layout mit nur einer Ansicht = 1
			if (!_db.TileMode)
			{
				TransactionHelper.RunIn(_db, delegate (Transaction _tr)
				{
					Viewport oView = _tr.GetObject(_ed.ActiveViewportId, OpenMode.ForRead) as Viewport;
					// Viewport 1 is the paper-space viewport of the layout itself. When it is
					// active, it is the only number returned.
					if (oView != null && oView.Number == 1)
						oNum.Add(1);
					else
					{
						ObjectId[] arrView = _db.GetViewports(false);
						foreach (ObjectId oViewId in arrView)
						{
							oView = (Viewport)_tr.GetObject(oViewId, OpenMode.ForRead);
							oNum.Add(oView.Number);
						}
					}
				});
			}
			return oNum;
		}

		/// <summary>
		/// Ist der Punkt in den Document-Extents sichtbar?
		/// </summary>
		/// <param name="ptPoint"></param>
		/// <returns></returns>
		public static bool IsVisible(Point2d ptPoint)
		{
			return View.IsVisible(ptPoint, GetCurrentViewExtents());
		}

		/// <summary>
		/// Ist der Punkt in den Document-Extents sichtbar?
		/// </summary>
		/// <param name="ptPoint"></param>
		/// <returns></returns>
		public static bool IsVisible(Point3d ptPoint)
		{
			return View.IsVisible(ptPoint, GetCurrentViewExtents());
		}

		/// <summary>
		/// Ist der Punkt in den übergebegen Extents sichtbar?
		/// </summary>
		/// <param name="ptPoint"></param>
		/// <returns></returns>
		public static bool IsVisible(Point2d ptPoint, Extents2d oExt)
		{
			// Points on the border count as visible.
			return ptPoint.X >= oExt.MinPoint.X && ptPoint.X <= oExt.MaxPoint.X
				&& ptPoint.Y >= oExt.MinPoint.Y && ptPoint.Y <= oExt.MaxPoint.Y;
		}

		/// <summary>
		/// Ist der Punkt in den übergebegen Extents sichtbar?
		/// </summary>
		/// <param name="ptPoint"></param>
		/// <returns></returns>
		public static bool IsVisible(Point3d ptPoint, Extents2d oExt)
		{
			// Z is ignored; only the XY projection is tested.
			bool bVis = ptPoint.X >= oExt.MinPoint.X && ptPoint.X <= oExt.MaxPoint.X
				&& ptPoint.Y >= oExt.MinPoint.Y && ptPoint.Y <= oExt.MaxPoint.Y;
			return bVis;
		}
		/// <summary>
		/// Ist Extent in Document-Extents sichtbar?
		/// </summary>
		/// <param name="oBound"></param>
		/// <returns></returns>
		public static bool IsVisible(Extents2d oBound)
		{
			Extents2d oExt = GetCurrentViewExtents();
			// Checking both corners is enough because the view is an axis-aligned rectangle.
			return IsVisible(oBound.MinPoint, oExt) && IsVisible(oBound.MaxPoint, oExt);
		}
		/// <summary>
		/// Ist Extent in Document-Extents sichtbar?
		/// </summary>
		/// <param name="oBound"></param>
		/// <returns></returns>
		public static bool IsVisible(Extents3d oBound)
		{
			Extents2d oExt = GetCurrentViewExtents();
			return IsVisible(oBound.MinPoint, oExt) && IsVisible(oBound.MaxPoint, oExt);
		}

		/// <summary>
		/// Ist Extent in Außen-Extents sichtbar?
		/// </summary>
		/// <param name="oBound"></param>
		/// <returns></returns>
		public static bool IsVisible(Extents3d oBound, Extents2d oExt)
		{
			return IsVisible(oBound.MinPoint, oExt) && IsVisible(oBound.MaxPoint, oExt);
		}

		/// <summary>
		/// Ist Entity in Document-Extents sichtbar?
		/// </summary>
		/// <param name="oObj"></param>
		/// <returns></returns>
		public static bool IsVisible(Entity oObj)
		{
			return IsVisible(oObj, GetCurrentViewExtents());
		}
		/// <summary>
		/// Ist Entity in Außen-Extents sichtbar?
		/// </summary>
		/// <param name="oObj"></param>
		/// <returns></returns>
		public static bool IsVisible(Entity oObj, Extents2d oExt)
		{
			bool bVis = IsVisible(oObj.GeometricExtents, oExt);
			return bVis;
		}
		/// <summary>
		/// Ist Menge in Document-Extents sichtbar?
		/// </summary>
		/// <param name="oColl"></param>
		/// <returns></returns>
		public static bool IsVisible(DBObjectCollection oColl)
		{
			return IsVisible(oColl, GetCurrentViewExtents());
		}
		/// <summary>
		/// Ist Menge in Außen-Extents sichtbar?
		/// </summary>
		/// <param name="oColl"></param>
		/// <returns></returns>
		public static bool IsVisible(DBObjectCollection oColl, Extents2d oExt)
		{
			bool bVis = true;

			foreach (DBObject oObj in oColl)
				if (!IsVisible(oObj as Entity, oExt)) { bVis = false; break; }
			return bVis;
		}

		/// <summary>
		/// Pruft, ob ein Objekt im aktuellen Bildauschnitt sichtbar ist.
		/// </summary>
		/// <param name="arrObjects"></param>
		public static bool IsVisible(ObjectId[] arrObjects)
		{
			// Sichtbarkeit
			bool bVis = true;

			// The extents are read once, before the loop, so every object is tested against the
			// same view.
			TransactionHelper.Run(delegate (Transaction _tr)
			{
				// Aktueller Bildauschnitt
				Extents2d oCurExt = GetCurrentViewExtents();

				// Alle Objekte in Menge
				foreach (ObjectId oObjId in arrObjects)
				{
					Entity oEnt = _tr.GetObject(oObjId, OpenMode.ForRead) as Entity;
					if (oEnt != null)
					{
						if (!IsVisible(oEnt, oCurExt))
							bVis = false;
						oEnt.Dispose();
						oEnt = null;
					}
					// The loop stops at the first object that is not visible.
					if (!bVis) break;
				}
			});
			return bVis;
		}

		/// <summary>
		/// Regeneriert den Zeichenvorgang.
		/// </summary>
		public static void Redraw()
		{
			Docs.CurrentEd.Regen();
		}

		/// <summary>
		/// Zoom auf Objekt.
		/// </summary>
		/// <param name="oObj"></param>
		public static void ZoomToObj(ObjectId oObj, double nScale = 1, bool doSelect = false)
		{
			// The viewport table record is changed in the transaction and is only pushed to the
			// screen afterwards by UpdateTiledViewportsFromDatabase.
			TransactionHelper.Run(delegate (Transaction _tr)
			{
				Editor _ed = Docs.CurrentEd;
				// Extents2d aus Objekt
				Entity oEnt = _tr.GetObject(oObj, OpenMode.ForRead) as Entity;
				Extents3d oExt3d = oEnt.GeometricExtents;
				oEnt.Dispose();

				Point2d ptMin = oExt3d.MinPoint.To2d();
				Point2d ptMax = oExt3d.MaxPoint.To2d();

				// Objekt auswählen
				if (doSelect)
					_ed.SetImpliedSelection(new ObjectId[1] { oObj });

				// Rebuild Zeichnungsansicht
				_ed.UpdateTiledViewportsInDatabase();

				ViewportTableRecord oVP;
				oVP = _tr.GetObject(oObj.Database.CurrentViewportTableRecordId, OpenMode.ForWrite) as ViewportTableRecord;

				oVP.CenterPoint = oExt3d.Center2d();

				// Anzeige vergrößern
				if (ptMax.X - ptMin.X > 0) oVP.Width = (ptMax.X - ptMin.X) * nScale;
				// nScale is a pure factor with no minimum margin; 1 makes the object fill the view
				// edge to edge.
				if (ptMax.Y - ptMin.Y > 0) oVP.Height = (ptMax.Y - ptMin.Y) * nScale;
			});

			// Rebuild Zeichnungsansicht --> setz Ausschnitt
			Docs.CurrentEd.UpdateTiledViewportsFromDatabase();
		}

		/// <summary>
		/// Zoom auf Objekt.
		/// </summary>
		/// <param name="arrObjs"></param>
		public static void ZoomToObj(ObjectId[] arrObjs, double nScale = 1, bool doSelect = false)
		{
			TransactionHelper.Run(delegate (Transaction _tr)
            {
                // Objektrahmen
				Extents3d oExt3d = Objects.GetBoundingBox(arrObjs);

                // Punkte in Objektrahmen
                Point2d ptMin = new Point2d(oExt3d.MinPoint.X, oExt3d.MinPoint.Y);
				Point2d ptMax = new Point2d(oExt3d.MaxPoint.X, oExt3d.MaxPoint.Y);

				// Objekte auswählen
				if (doSelect) Docs.CurrentEd.SetImpliedSelection(arrObjs);

				// Neue Ansicht
				ViewTableRecord oView = new ViewTableRecord();

				oView.CenterPoint = new Point2d((ptMin.X + ptMax.X) * 0.5, (ptMin.Y + ptMax.Y) * 0.5);

				// Anzeige vergrößern
				if (ptMax.X - ptMin.X > 0) oView.Width = (ptMax.X - ptMin.X) * nScale;
				if (ptMax.Y - ptMin.Y > 0) oView.Height = (ptMax.Y - ptMin.Y) * nScale;

				// Anzeigen an aktuellem Bereich anpassen
				Docs.CurrentEd.SetCurrentView(oView);
			});
		}
		/// <summary>
		/// Zoom auf Objekt.
		/// </summary>
		/// <param name="lstObjs"></param>
		public static void ZoomToObj(ObjectIdCollection lstObjs, double nScale = 1, bool doSelect = false)
		{
			if (lstObjs != null && lstObjs.Count > 0)
			{
				// The collection is copied into an array because the array overload expects
				// ObjectId[].
				ObjectId[] arrObjs = new ObjectId[lstObjs.Count];
				// Kopie erstellen
				for (int nI = 0; nI < lstObjs.Count; nI++) arrObjs[nI] = lstObjs[nI];
				View.ZoomToObj(arrObjs, nScale, doSelect);
			}
		}

		/// <summary>
		/// Matrix Display-Coordinate-System (DCS) zu World-Coordinate-System (WCS).
		/// </summary>
		/// <returns></returns>
		public static Matrix3d DCS2WCS(this ViewportTableRecord oVP) 
		{
			// DCS to WCS means: project onto the view plane, move by the target, then undo the
			// twist about the view direction.
			Matrix3d oResult = Matrix3d.Rotation(-oVP.ViewTwist, oVP.ViewDirection, oVP.Target)
			* Matrix3d.Displacement(oVP.Target - Point3d.Origin)
			* Matrix3d.PlaneToWorld(oVP.ViewDirection);
			return oResult;
		}

		/// <summary>
		/// Matrix World-Coordinate-System (WCS) zu Display-Coordinate-System (DCS).
		/// </summary>
		/// <returns></returns>
		public static Matrix3d WCS2DCS(this ViewportTableRecord oVP)
		{
			return oVP.DCS2WCS().Inverse();
		}

		/// <summary>
		/// Der ZOOM EXTENTS-Befehl.
		/// </summary>
		public static void ZoomExtents(this Database oDb, double reaFactor = 1d)
		{
			// Seitenverhältnis der Anzeige
			Point2d ptViewSize = (Point2d) Bricscad.ApplicationServices.Application.GetSystemVariable("SCREENSIZE");
			// The aspect ratio of the screen in pixels decides which side of the extents limits
			// the zoom.
			double reaRatio = ptViewSize.X / ptViewSize.Y;

			// Model Extents ohne XRefs berücksichtigen --> Model - Extents
			oDb.UpdateExt(true);

			// Sofort Extents kopieren
			Extents3d oExt = new Extents3d(oDb.Extmin, oDb.Extmax);

			//Starte Transaction zur Buildung der Matrix und der Anpassung
			TransactionHelper.RunIn(oDb, delegate (Transaction oTrans)
			{
				// Aktueller ViewportTableRecord
				ViewportTableRecord oVP = oTrans.GetObject(oDb.CurrentViewportTableRecordId, OpenMode.ForWrite) as ViewportTableRecord;

				// jetzt Extents in DCS transformieren
				oExt.TransformBy(oVP.WCS2DCS());

				double reaHeight = oExt.Height();
				double reaWidth = oExt.Width();

				// If the extents are relatively taller than the screen, the height is the limit
				// and the width follows from the ratio. Example: extents 100×200 on a 16:9 screen
				// give height 200 and width about 356.
				if (reaWidth / reaHeight < reaRatio)
				{
					oVP.Height = reaHeight * reaFactor;
					oVP.Width = reaHeight * reaRatio * reaFactor;
				}
				else
				{
					oVP.Width = reaWidth * reaFactor;
					oVP.Height = reaWidth / reaRatio * reaFactor;
				}
                // Zentrum der Ansicht
                oVP.CenterPoint = oExt.Center2d();
			});
		}
	}
}
