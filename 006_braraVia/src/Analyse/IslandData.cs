/*
 * Computes the usable area of a closed curve by subtracting the areas of the polygons that lie
 * inside it. The curve constructors load settings and call GetIslands. GetIslands checks the
 * geometry and its profile and code metadata, then collects candidate polygons by one of three
 * selection methods. Islands.IsIslandOf sorts each candidate into Identic, Islands or Exclude.
 * Islands.RemoveNested removes islands that sit inside other islands, and the areas of the
 * remaining islands become AreaIslands, so Area is AreaGeometry minus AreaIslands.
 */
using Teigha.DatabaseServices;
using Bricscad.EditorInput;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using System;
using System.Linq;
using AcG = Teigha.Geometry;

namespace braraVia.Analyse
{
	/// <summary>
	/// Inselanalyse einer geschlossenen Fläche
	/// </summary>
	public class IslandData
	{
		#region read-only

		/// <summary>
		/// Holds the curve's own area, which the Area property reduces by _AreaIslands; for
		/// example, an outer area of 100 with islands of 10 and 5 gives an Area of 85.
		/// </summary>
		private double _AreaGeometry;
		private double _AreaIslands;
		private string _Code;
		private string _Profile;
		/// <summary>
		/// Comes from the INSEL_KENN field and is passed to IsIslandOf, where the value 1 selects a
		/// different classification table.
		/// </summary>
		private int _IslandType;
		private ObjectIdCollection _Islands;
		private ObjectIdCollection _Identic;
		private ObjectIdCollection _Exclude;
		private bool _ValidData;
		private bool _ValidTopology;
		private IslandSettings _Settings;
		/// <summary>
		/// Limits every editor selection in this class, in both GetPolygons and the fence method,
		/// to the modelspace polygon filter.
		/// </summary>
		private SelectionFilter _Filter;

		/// <summary>
		/// Fläche der Inseln
		/// </summary>
		public double AreaIslands => _AreaIslands;

		/// <summary>
		/// Gesamtfläche der Geometrie
		/// </summary>
		public double AreaGeometry => _AreaGeometry;

		/// <summary>
		/// Fläche
		/// </summary>
		public double Area => AreaGeometry - AreaIslands;

		/// <summary>
		/// InselKenn
		/// </summary>
		public int IslandType => _IslandType;

		/// <summary>
		/// ObjectId-Liste der Inseln
		/// </summary>
		public ObjectIdCollection Islands => _Islands;

		/// <summary>
		/// ObjectId-Liste von identischen Objekten
		/// </summary>
		public ObjectIdCollection Identic => _Identic;

		/// <summary>
		/// ObjectId-Liste von Ausschlussobjekten
		/// </summary>
		public ObjectIdCollection Exclude => _Exclude;

		/// <summary>
		/// Sind die Metadaten (Profil, Code, IslandKey...) gültig?
		/// </summary>
		public bool ValidData => _ValidData;

		/// <summary>
		/// Ist die Geometrie geschlossen?
		/// </summary>
		public bool ValidTopology => _ValidTopology;

		#endregion read-only

		/// <summary>
		/// Konstruktor
		/// </summary>
		private IslandData()
		{
			// Every public constructor chains here, so the three collections and the filter exist
			// before Clear or Add touch them.
			_Islands = new ObjectIdCollection();
			_Identic = new ObjectIdCollection();
			_Exclude = new ObjectIdCollection();
			_Filter = new SelectionFilter(braraVia.SelraTix.Filter.AllScPolygonsOfModelspace);
		}

		/// <summary>
		/// Konstruktor mit Polyline und gespeicherten Einstellungen
		/// </summary>
		public IslandData(Curve oCurve) : this()
		{
			// Reads the stored values only for the keys a default IslandSettings exposes, taken
			// from the curve's database, and builds the settings from them.
			_Settings = new IslandSettings((System.Collections.Generic.Dictionary<string, object>)GlobalSettingUtils.Read(oCurve.Database, new IslandSettings().AsDictionary().Select(oItem => oItem.Key)));
			GetIslands(oCurve);
		}

		/// <summary>
		/// Konstruktor mit Polyline und eigenen Einstellungen
		/// </summary>
		public IslandData(Curve oCurve, IslandSettings oSettings) : this()
		{
			_Settings = oSettings;
			GetIslands(oCurve);
		}

		/// <summary>
		/// Konstruktor mit Flächen
		/// </summary>
		public IslandData(double AreaOuter, double AreaInner) : this()
		{
			_AreaGeometry = AreaOuter;
			_AreaIslands = AreaInner;
			_Code = null;
			_Profile = null;
			_IslandType = 0;
			_ValidTopology = false;
			_ValidData = false;
		}

		/// <summary>
		/// Konstruktor mit allen Daten
		/// </summary>
		public IslandData(double nAreaGeometry, double nAreaIslands, string sCode, string sProfile, int nIslandType, ObjectIdCollection oIslands, ObjectIdCollection oIdentic, ObjectIdCollection oExclude, bool lValidData, bool lValidTopology) : this()
		{
			// Stores the passed collections themselves in place of the ones from this(), so this
			// instance and the caller share them.
			_AreaGeometry = nAreaGeometry;
			_AreaIslands = nAreaIslands;
			_Code = sCode;
			_Profile = sProfile;
			_IslandType = nIslandType;
			_Islands = oIslands;
			_Identic = oIdentic;
			_Exclude = oExclude;
			_ValidTopology = lValidTopology;
			_ValidData = lValidData;
		}

		/// <summary>
		/// Löscht alle Daten
		/// </summary>
		public void Clear()
		{
			// Clears the collections instead of replacing them, so references handed out earlier
			// see the reset.
			_AreaGeometry = 0;
			_AreaIslands = 0;
			_Code = null;
			_Profile = null;
			_IslandType = 0;
			_ValidTopology = false;
			_ValidData = false;
			_Islands.Clear();
			_Exclude.Clear();
			_Identic.Clear();
		}

		/// <summary>
		/// GetIslands
		/// </summary>
		private void GetIslands(Curve oCurve)
		{
			DataRecord oIfs = default;

			// Resetting first means an early exit at any check leaves zero areas and false flags.
			// Because the fields fill in step by step, ValidTopology can be true while ValidData
			// stays false.
			Clear();
			if (!(oCurve == null))
			{
				if (oCurve.Closed)
				{
					// An open curve, or a closed curve with an area of 0 or less, stops here with
					// ValidTopology still false.
					_AreaGeometry = oCurve.Area;
					if (_AreaGeometry > 0)
					{
						_ValidTopology = true;
						_Profile = braraVia.SelraTix.ScObj.GetScProf(oCurve);
						_Code = braraVia.SelraTix.ScObj.GetScCode(oCurve);
						// An empty profile falls back to the active profile ID. An empty code
						// still ends the analysis in the next check.
						if (_Profile == null || _Profile == "")
							_Profile = ObjectProfiles.ActiveProfileID;
						if (_Profile != null && _Profile != "" && _Code != null && _Code != "")
						{
							oIfs = braraVia.SelraTix.ObjectManager.FieldsGet(_Profile, _Code, new string[] { "INSEL_KENN", "FLAECHE" }, false);
							// Continues only if exactly the two requested fields came back and the
							// text of FLAECHE is "1".
							if (oIfs != null && oIfs.Count == 2 && oIfs.ContainsKey("FLAECHE") && oIfs["FLAECHE"] != null && oIfs["FLAECHE"].ToString() == "1")
							{
								_IslandType = braraVia.Common.Convert.ToInt(oIfs["INSEL_KENN"]);
								_ValidData = true;
								// Geschlossen
								// Mit Umringung
								System.Collections.Generic.IEnumerable<ObjectId> lstObjIdWindow = null;
								AcG.Point3dCollection lstPoints = null;
								// Any method not handled here leaves lstObjIdWindow null, so
								// AreaIslands stays 0.
								switch (_Settings.Method)
								{
									case IslandSettingsType.UsingWindow:
										// The editor's window selection works on the displayed
										// view, so the curve is brought into view before it is
										// selected.
										braraVia.AutoCAD.View.EnsureVisible(oCurve);
										lstObjIdWindow = GetPolygons(braraVia.AutoCAD.Pline.GetPoints(oCurve, _Settings.AngleForSegmentation));
										break;
									case IslandSettingsType.UsingOffset:
										DBObject oObj = null;
										// Offset
										try
										{
											// The sign follows the winding, so one Offset setting
											// moves to the same side of a clockwise curve as of a
											// counter-clockwise one.
											var oCol = oCurve.GetOffsetCurves(braraVia.AutoCAD.Pline.IsClockwise(oCurve) ? -_Settings.Offset : _Settings.Offset);
											if (oCol.Count > 0)
											{
												// Only the first offset curve drives the selection.
												// Any others are only drawn when debug drawing is
												// on.
												oObj = oCol[0];
												braraVia.AutoCAD.View.EnsureVisible(oCol[0] as Entity);
												if (_Settings.CreateOffsetPlinesForDebug)
												{
													foreach (DBObject oItem in oCol)
													{
														var oPsc = new braraVia.AutoCAD.PlineSegmentCollection((Curve)oItem);
														oPsc.Closed = true;
														oPsc.Draw();
													}
												}
											}
											oCol.Dispose();
											oCol = null;
										}
										catch (Exception oEx)
										{
											var sEx = oEx.Message;
											// If the offset fails, oObj stays null and lstPoints
											// stays null, and GetPolygons then returns an empty
											// array.
											_ValidData = false;
										}
										if (oObj != null && oObj.IsReadEnabled)
										{
											lstPoints = braraVia.AutoCAD.Pline.GetPoints(oObj as Curve, _Settings.AngleForSegmentation);
											if (_Settings.CreateOffsetPlinesForDebug)
											{
												var oPsc = new braraVia.AutoCAD.PlineSegmentCollection(lstPoints);
												oPsc.Closed = true;
												oPsc.Draw();
											}
											oObj.Dispose();
											oObj = null;
										}
										lstObjIdWindow = GetPolygons(lstPoints);
										break;
									case IslandSettingsType.UsingFence:
										try
										{
											System.Collections.Generic.List<ObjectId> objIdsFence = new System.Collections.Generic.List<ObjectId>();
											lstPoints = braraVia.AutoCAD.Pline.GetPoints(oCurve, _Settings.AngleForSegmentation);
											braraVia.AutoCAD.View.EnsureVisible(oCurve);
											// The first pass takes every filtered polygon inside
											// the boundary polygon.
											PromptSelectionResult oSelRes = Docs.CurrentEd.SelectWindowPolygon(lstPoints, _Filter);
											if (oSelRes.Status == PromptStatus.OK && oSelRes.Value.Count > 0)
												objIdsFence.AddRange(oSelRes.Value.GetObjectIds());
											// Ich schaue mich das umringende Polygon an und schaue, ob es Dopplungen gibt
											var oPsc1 = new braraVia.AutoCAD.PlineSegmentCollection(oCurve);
											// The second pass takes polygons that cross the
											// boundary. Each one is accepted only if every sampled
											// point satisfies oPsc1.Contains, for example a
											// polygon that shares an edge with the outer curve.
											oSelRes = Docs.CurrentEd.SelectFence(lstPoints, _Filter);
											bool lOk;
											if (oSelRes.Status == PromptStatus.OK && oSelRes.Value.Count > 0)
											{
												foreach (ObjectId oId in oSelRes.Value.GetObjectIds())
												{
													// Skips the outer curve itself and any ID the window
													// pass already found, so no polygon is added twice.
													if (oId != oCurve.ObjectId && !objIdsFence.Contains(oId))
													{
														lOk = true;
														foreach (AcG.Point3d p3d in braraVia.AutoCAD.Pline.GetPoints(oId.GetObject(OpenMode.ForRead) as Curve, _Settings.AngleForSegmentation))
														{
															if (!oPsc1.Contains(p3d))
															{
																lOk = false;
																break;
															}
														}
														if (lOk)
															objIdsFence.Add(oId);
													}
												}
											}
											lstObjIdWindow = objIdsFence;
										}
										catch { }
										break;
								}
								if (lstObjIdWindow != null)
								{
									if (lstObjIdWindow.Count() > 0)
									{
										// Beinhaltete Inseln holen und in nummerierter Liste ablegen
										PolygonAreaCollections nestedAreaList = new PolygonAreaCollections();
										_AreaIslands = 0;
										foreach (ObjectId nRef in lstObjIdWindow)
										{
											if (nRef != oCurve.ObjectId)
											{
												Curve crv = nRef.GetObject(OpenMode.ForRead) as Curve;
												if (crv != null)
												{
													// 0 means the candidate's area, rounded to 4
													// decimals, is not smaller than the outer area, and
													// it goes to Identic. 3 or 4 counts as an island and
													// also an exclusion, and 2 as an island only. Other
													// codes are ignored; for example, an outer type of 1
													// with a candidate UEBERL of "2" gives 3.
													int nReturn = Analyse.Islands.IsIslandOf(_Profile, _Code, _AreaGeometry, _IslandType, crv);
													if (nReturn == 0)
														_Identic.Add(nRef);
													else if (nReturn >= 3)
													{
														_Islands.Add(nRef);
														_Exclude.Add(nRef);
														// Stores each island's area under its ID, so the
														// later sum can read only the IDs that RemoveNested
														// keeps.
														nestedAreaList.Add(nRef, crv.Area);
													}
													else if (nReturn > 1)
													{
														_Islands.Add(nRef);
														nestedAreaList.Add(nRef, crv.Area);
													}
												}
												crv.Dispose();
												crv = null;
											}
										}
										// jetzt muss ich die Verschachtelten ermitteln
										if (_Islands.Count > 1)
											Analyse.Islands.RemoveNested(ref _Islands);
										if (_Islands.Count > 0)
										{
											if (_Islands.Count == 1)
												Docs.CurrentEd.WriteMessage("\nEine Insel gefunden\n");
											else if (_Islands.Count > 1)
												Docs.CurrentEd.WriteMessage("\n" + _Islands.Count + " Inseln gefunden\n");
											// Sums the areas of the islands that survived
											// RemoveNested, not of every candidate found.
											foreach (ObjectId nRef in _Islands)
												_AreaIslands += nestedAreaList[nRef];
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// GetPolygons
		/// </summary>
		private ObjectId[] GetPolygons(AcG.Point3dCollection oPoints)
		{
			// Returns an empty array when there are no points, when the selection status is not OK
			// or finds nothing, or when the selection throws, so callers never receive null.
			if (oPoints != null)
			{
				try
				{
					PromptSelectionResult oPsr = Docs.CurrentEd.SelectWindowPolygon(oPoints, _Filter);
					if (oPsr.Status == PromptStatus.OK)
					{
						if (oPsr.Value.Count > 0)
							return oPsr.Value.GetObjectIds();
					}
				}
				catch { }
			}
			return new ObjectId[0];
		}
	}
}
