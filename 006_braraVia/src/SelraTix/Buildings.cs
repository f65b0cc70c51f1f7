/*
 * Finds and picks buildings in the current drawing. A building is a model-space point with
 * coordinate xdata, or a closed lightweight polyline, that carries SelraTix_NT xdata, a TYPUS
 * entry and a code. The filter arrays narrow a SelectAll, and IsBuilding confirms each hit.
 * GetBasePoints and GetBasePolygon turn either shape into one closed outline. SelectOnScreen draws
 * those outlines as transients, uses a point monitor to highlight the one nearest the cursor, and
 * returns the picked building's ObjectId, switching two layers off and OSMODE to 0 during the pick
 * and putting them back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Teigha;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;
using Teigha.Runtime;

namespace braraVia.SelraTix
{
	/// <summary>
	///     Verwaltung von Gebäuden.
	/// </summary>
	public static class Buildings
	{
		/// <summary>
		/// Runs the selection filter first, then checks each hit with IsBuilding, so an entity
		/// needs the SelraTix_NT xdata, a TYPUS entry and a code to count. An empty or cancelled
		/// selection returns an empty collection, never null.
		/// </summary>
		private static ObjectIdCollection GetExistingBuildings()
		{
			ObjectIdCollection lstIds = new ObjectIdCollection();

			TransactionHelper.Run(_tr =>
			{
				// The filter only narrows candidates by entity type and xdata; the TYPUS and code
				// checks still happen per entity in IsBuilding.
				PromptSelectionResult res = Docs.CurrentEd.SelectAll(new SelectionFilter(BuildingsFilter));
				if ((res.Status == PromptStatus.OK)
				    && (res.Status != PromptStatus.None)
				    && (res.Value != null)
				    && (res.Value.Count > 0))
				{
					foreach (ObjectId oId in res.Value.GetObjectIds())
					{
						// A failed cast leaves null, which skips the entity instead of throwing.
						Entity oEnt = _tr.GetObject(oId, OpenMode.ForRead) as Entity;
						if ((oEnt != null) && IsBuilding(oEnt))
							lstIds.Add(oId);
					}
				}
			});

			return lstIds;
		}

		/// <summary>
		///     Filter für Bauwerke als Punkt.
		/// </summary>
		public static TypedValue[] BuildingsAsPointFilter => new[]
		{
			new TypedValue((int) DxfCode.LayoutName, "Model"),
			new TypedValue((int) DxfCode.Start, "POINT"),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SC_KOOR"),
		};

		/// <summary>
		///     Filter für Bauwerke als Polygon.
		/// </summary>
		public static TypedValue[] BuildingsAsPlineFilter => new[]
		{
			new TypedValue((int) DxfCode.LayoutName, "Model"),
			new TypedValue((int) DxfCode.Start, "LWPOLYLINE"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 1),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
		};

		/// <summary>
		///     Filter für alle Bauwerke.
		/// </summary>
		public static TypedValue[] BuildingsFilter => new[]
		{
			new TypedValue((int) DxfCode.LayoutName, "Model"),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SelraTix_NT"),
			new TypedValue((int) DxfCode.Operator, "<OR"),
			new TypedValue((int) DxfCode.Operator, "<AND"),
			new TypedValue((int) DxfCode.Start, "POINT"),
			new TypedValue((int) DxfCode.ExtendedDataAsciiString),
			new TypedValue((int) DxfCode.ExtendedDataRegAppName, "SC_KOOR"),
			new TypedValue((int) DxfCode.Operator, "AND>"),
			new TypedValue((int) DxfCode.Operator, "<AND"),
			new TypedValue((int) DxfCode.Start, "LWPOLYLINE"),
			new TypedValue((int) DxfCode.Operator, "&="),
			new TypedValue((int) DxfCode.PolylineFlag, 1),
			new TypedValue((int) DxfCode.Operator, "AND>"),
			new TypedValue((int) DxfCode.Operator, "OR>"),
		};

		/// <summary>
		///     TYPUS eines Gebäudes lesen.
		/// </summary>
		/// <param name="strHandle">Handle des Objekts als string.</param>
		/// <returns>Text oder null, wenn nicht vorhanden.</returns>
		public static string BuildingTypeGet(string strHandle)
		{
			// A null result means no TYPUS entry, which IsBuilding treats as not a building.
			return LData.GetString(strHandle, "TYPUS");
		}

		/// <summary>
		///     TYPUS eines Gebäudes schreiben.
		/// </summary>
		/// <param name="strHandle">Handle des Objekts als string.</param>
		/// <param name="strNewText">Optionaler neuer Text. Wenn null, wird der Text gelöscht.</param>
		/// <returns>Alter Text.</returns>
		public static string BuildingTypeSet(string strHandle, string strNewText = null)
		{
			return LData.SetString(strHandle, "TYPUS", strNewText);
		}

		/// <summary>
		///     Liste der vorhandenen Gebäude.
		/// </summary>
		public static ObjectIdCollection ExistingBuildings => GetExistingBuildings();

		/// <summary>
		///     Polyline aus dem Gebäude erzeugen.
		/// </summary>
		/// <param name="oBaseObj">Punkt oder Polyline als Objekt.</param>
		/// <returns>Polyline als transient.</returns>
		public static Polyline GetBaseAsTransient(Entity oBaseObj)
		{
			PlineSegmentCollection oPline = GetBasePolygon(oBaseObj);
			// Returning null rather than an empty polyline lets SelectOnScreen skip buildings that
			// yield no outline.
			return oPline.Empty ? null : oPline.Create();
		}

		/// <summary>
		///     Punkte aus dem Gebäude hervor holen.
		/// </summary>
		/// <param name="oBaseObj">Punkt oder Polyline als Objekt.</param>
		/// <returns>Liste von Point3d-Objekten.</returns>
		public static List<Point3d> GetBasePoints(Entity oBaseObj)
		{
			List<Point3d> lstPoints = new List<Point3d>();

			// These are exact type checks, so a subclass of DBPoint or Polyline gets an empty list
			// here even though GetBasePolygon's is-checks accept it.
			if (oBaseObj.GetType() == typeof(DBPoint)) // Punkt-Base
			{
				DBPoint oPoint = oBaseObj as DBPoint;
				if (EED.Has(oPoint, "SC_KOOR"))
				{
					// Only world-X-coordinate entries are kept, and each holds a whole Point3d, so
					// stored P1, P2, P3, P1 becomes four points.
					ResultBuffer oRb = oPoint.GetXDataForApplication("SC_KOOR");
					lstPoints = oRb.AsArray().Cast<TypedValue>()
					               .Where(oVal => oVal.TypeCode == (int) DxfCode.ExtendedDataWorldXCoordinate)
					               .Select(oVal => (Point3d) oVal.Value).ToList();
				}

				if (lstPoints.Count > 0)
				{
					// Only the first point is flattened to Z 0; the others keep their stored Z.
					if (lstPoints[0].Z != 0d)
						lstPoints[0] = new Point3d(lstPoints[0].X, lstPoints[0].Y, 0d);
					// A trailing copy of the first point is dropped, so P1, P2, P3, P1 becomes P1,
					// P2, P3; GetBasePolygon closes the ring itself.
					if (lstPoints[0].IsEqualTo(lstPoints[lstPoints.Count - 1]))
						lstPoints.RemoveAt(lstPoints.Count - 1);
				}
			} else if (oBaseObj.GetType() == typeof(Polyline)) // Polyline-Base
			{
				// Vertices are copied in order without repeating the first; closing is left to
				// GetBasePolygon.
				Polyline oPoly = oBaseObj as Polyline;
				int nVertexCount = oPoly.NumberOfVertices;
				for (int n = 0; n < nVertexCount; n++)
					lstPoints.Add(oPoly.GetPoint3dAt(n));
			}

			return lstPoints;
		}

		/// <summary>
		///     PlineSegmentCollection aus der Base des Gebäudes erzeugen.
		/// </summary>
		/// <param name="oBaseObj">Punkt oder Polyline als Objekt.</param>
		/// <returns>PlineSegmentCollection.</returns>
		public static PlineSegmentCollection GetBasePolygon(Entity oBaseObj)
		{
			PlineSegmentCollection oPline = null;

			if (oBaseObj is DBPoint)
			{
				// Point bases go through GetBasePoints, while polylines are wrapped directly.
				oPline = new PlineSegmentCollection(GetBasePoints(oBaseObj));
			} else if (oBaseObj is Polyline)
			{
				oPline = new PlineSegmentCollection(oBaseObj as Polyline);
			}

			// Closing here makes every outline a ring, whichever shape it came from.
			oPline.Close();
			return oPline;
		}

		/// <summary>
		///     Prüfen, ob das Objekt ein Gebäude ist.
		/// </summary>
		/// <param name="oEnt">Objekt.</param>
		/// <returns>True, wenn ja.</returns>
		public static bool IsBuilding(Entity oEnt)
		{
			// All three tests must pass; the handle is formatted as uppercase hex, the same key
			// form BuildingBase uses for the type lookup.
			if (((oEnt is DBPoint) || (oEnt is Polyline))
			    && (BuildingTypeGet(oEnt.Handle.Value.ToString("X")) != null)
			    && ScObj.HasCode(oEnt))
				return true;
			return false;
		}

		/// <summary>
		///     Gebäude am Bildschirm auswählen.
		/// </summary>
		/// <param name="sPrompt">Optionaler Prompt.</param>
		/// <returns>ObjectId des Gebäudes oder ObjectId.Null.</returns>
		public static ObjectId SelectOnScreen(string sPrompt = "")
		{
			ObjectId nBuilding = ObjectId.Null;

			TransactionHelper.Run(_tr =>
			{
				List<BuildingBase> lstBuildings = new List<BuildingBase>();

				// A default struct has a null Building, so IsNull stays true until the monitor
				// highlights something; the lambda captures this local, so its assignments are
				// visible after GetPoint returns.
				BuildingBase oCurrent = new BuildingBase();

				PromptSelectionResult res = Docs.CurrentEd.SelectAll(new SelectionFilter(BuildingsFilter));
				Document oDoc = Docs.CurrentDoc;
				Database oDb = oDoc.Database;

				Transparency oTransparency = new Transparency(255);

				if ((res.Status == PromptStatus.OK)
				    && (res.Status != PromptStatus.None)
				    && (res.Value != null)
				    && (res.Value.Count > 0))
				{
					foreach (ObjectId oId in res.Value.GetObjectIds())
					{
						Entity oEnt = _tr.GetObject(oId, OpenMode.ForRead) as Entity;
						Polyline oBaseTransient;

						if ((oEnt != null) && IsBuilding(oEnt)
						                   && ((oBaseTransient = GetBaseAsTransient(oEnt)) != null))
						{
							// Each outline starts as a continuous line in color index 1 with width
							// 0; only the highlighted one is widened later.
							oBaseTransient.ColorIndex = 1;
							oBaseTransient.ConstantWidth = 0d;
							oBaseTransient.LineWeight = LineWeight.LineWeight000;
							oBaseTransient.LinetypeId = SymbolUtilityServices.GetLinetypeContinuousId(oDb);
							oBaseTransient.Transparency = oTransparency;

							lstBuildings.Add(new BuildingBase(oEnt, oBaseTransient));
						} else
						{
							oEnt.Dispose();
						}
					}
				}

				// Und los:
				if (lstBuildings.Count > 0)
				{
					// Each layer is hidden only if it exists and is on, and the flags record that
					// so only those layers are switched back on afterwards.
					LayerTableRecord oDachLayer = null;
					bool bWasDachOn = false;
					LayerTableRecord oZeitplanLayer = null;
					bool bWasZeitplansOn = false;

					LayerTable oLt = _tr.GetObject(Docs.CurrentDb.LayerTableId, OpenMode.ForRead) as LayerTable;
					if (oLt.Has("2ddach"))
					{
						oDachLayer = _tr.GetObject(oLt["2ddach"], OpenMode.ForRead) as LayerTableRecord;
						if ((oDachLayer != null) && !oDachLayer.IsOff)
						{
							bWasDachOn = true;
							// The record was opened for read, so it is upgraded for the change and
							// then downgraded again.
							oDachLayer.UpgradeOpen();
							oDachLayer.IsOff = true;
							oDachLayer.DowngradeOpen();
						}
					}

					if (oLt.Has("2dabstand"))
					{
						oZeitplanLayer = _tr.GetObject(oLt["2dabstand"], OpenMode.ForRead) as LayerTableRecord;
						if ((oZeitplanLayer != null) && !oZeitplanLayer.IsOff)
						{
							bWasZeitplansOn = true;
							oZeitplanLayer.UpgradeOpen();
							oZeitplanLayer.IsOff = true;
							oZeitplanLayer.DowngradeOpen();
						}
					}

					TransientManager oTM = TransientManager.CurrentTransientManager;
					TransientDrawingMode oDrawingMode = TransientDrawingMode.DirectTopmost;

					// All viewport numbers are passed, so the outlines show in every viewport.
					IntegerCollection oViews = View.GetViewportNumbers();

					// The highlight width is the view size divided by 60, e.g. a view size of 300
					// gives width 5, so the highlight keeps roughly the same on-screen thickness
					// when zooming.
					double nOldsize = View.CurrentSize();
					double nMeasure = 60d;

					// The old OSMODE is saved and object snap is switched off for the pick; the
					// saved value is restored after the prompt.
					object oOSMODE = Application.GetSystemVariable("OSMODE");
					Application.SetSystemVariable("OSMODE", 0);

					if (sPrompt == "") sPrompt = "\nWählen Sie ein Gebäude: ";

					foreach (BuildingBase oBuildingBase in lstBuildings)
					{
						oTM.AddTransient(oBuildingBase.Base, oDrawingMode, 128, oViews);
					}

					PointMonitorEventHandler PointMonitorHandler = (sender, e) =>
					{
						Point3d ptPoint = e.Context.PointComputed ? e.Context.ComputedPoint : e.Context.RawPoint;
						// The building whose outline is nearest the cursor wins; lstBuildings is
						// non-empty here, so First cannot fail.
						BuildingBase oFound =
							lstBuildings.OrderBy(oBuilding => oBuilding.GetDistanceTo(ptPoint)).First();

						// The highlight moves only when the nearest building changes: the old
						// outline drops back to width 0, the new one is widened, and its type is
						// shown as a tooltip.
						if (oCurrent.IsNull || (oCurrent.Base != oFound.Base))
						{
							if (!oCurrent.IsNull)
							{
								oCurrent.Base.ConstantWidth = 0d;
								oTM.UpdateTransient(oCurrent.Base, oViews);
							}

							oFound.Base.ConstantWidth = nOldsize / nMeasure;
							oTM.UpdateTransient(oFound.Base, oViews);

							e.AppendToolTipText(oFound.Type);

							oCurrent = oFound;
						} else
						{
							// When the building stays the same, its width is recomputed only if
							// the view size changed, and nOldsize is kept in step.
							if (!oCurrent.IsNull)
							{
								double nSize = View.CurrentSize();
								if (nSize != nOldsize)
								{
									oCurrent.Base.ConstantWidth = nSize / nMeasure;
									oTM.UpdateTransient(oCurrent.Base, oViews);
									nOldsize = nSize;
								}

								e.AppendToolTipText(oCurrent.Type);
							}
						}

						// Re-applies the unchanged current view after each cursor update.
						oDoc.Editor.SetCurrentView(oDoc.Editor.GetCurrentView());
					};

					Docs.CurrentEd.PointMonitor += PointMonitorHandler;

					try
					{
						PromptPointResult ppr = Docs.CurrentEd.GetPoint(sPrompt);

						// Enter (None) also accepts the last highlighted building; without a
						// highlight the result stays ObjectId.Null.
						if (((ppr.Status == PromptStatus.OK) || (ppr.Status == PromptStatus.None))
						    && !oCurrent.IsNull)
							nBuilding = oCurrent.Building.ObjectId;
					}
					catch (Teigha.Runtime.Exception)
					{
					}
					finally
					{
						// Erasing in finally removes the outlines even when GetPoint throws.
						foreach (BuildingBase oBuildingBase in lstBuildings)
						{
							oTM.EraseTransient(oBuildingBase.Base, oViews);
						}
					}

					Docs.CurrentEd.PointMonitor -= PointMonitorHandler;

					Application.SetSystemVariable("OSMODE", oOSMODE);

					// oCurrent is reset first so it no longer points at the entities disposed on
					// the next line.
					oCurrent = new BuildingBase();
					// Each Dispose frees both the transient outline and the building entity
					// object.
					lstBuildings.ForEach(oBuildingBase => oBuildingBase.Dispose());
					lstBuildings.Clear();

					// IsWriteEnabled is checked so UpgradeOpen is called only on a record that is
					// not already open for write.
					if (bWasDachOn)
					{
						if (!oDachLayer.IsWriteEnabled)
							oDachLayer.UpgradeOpen();
						oDachLayer.IsOff = false;
					}

					if (bWasZeitplansOn)
					{
						if (!oZeitplanLayer.IsWriteEnabled)
							oZeitplanLayer.UpgradeOpen();
						oZeitplanLayer.IsOff = false;
					}
				}
			});

			return nBuilding;
		}

		/// <summary>
		/// Pairs a building entity with its transient outline and caches its TYPUS text for the
		/// tooltip. As a struct it is copied on assignment, but the copies share the same Building
		/// and Base objects.
		/// </summary>
		private struct BuildingBase
		{
			public Entity Building;

			public Polyline Base;

			private string _Type;

			public bool IsNull => Building == null;

			public string Type => _Type;

			public BuildingBase(Entity oBuilding, Polyline oBase)
			{
				Building = oBuilding;
				Base = oBase;
				// The type is read once here, so the point monitor does no data lookup on each
				// mouse move.
				_Type = BuildingTypeGet(Building.Handle.Value.ToString("X"));
			}

			public void Dispose()
			{
				Base.Dispose();
				Base = null;
				Building.Dispose();
				Building = null;
			}

			/// <summary>
			/// Returns the distance from the cursor to the nearest point on the outline. A cursor
			/// inside the outline gets 0.1 less, so if it lies 2 from two edges but inside only one
			/// outline, that one scores 1.9 and wins.
			/// </summary>
			public double GetDistanceTo(Point3d ptPoint)
			{
				double nDistance = Base.GetClosestPointTo(ptPoint, false).DistanceTo(ptPoint);

				if (Pline.Contains(Base, ptPoint))
					return nDistance - 0.1d;
				return nDistance;
			}
		}
	}
}
