using Teigha.DatabaseServices;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using System;
using System.Collections.Generic;
using AcG = Teigha.Geometry;

namespace braraVia.Analyse
{
	/// <summary>
	/// Hilfsfunktionen zur Inselanalyse
	/// </summary>
	public static class Islands
	{
		/// <summary>
		/// The registry value is read once when the type is first used; the setter updates both the
		/// registry and the cache.
		/// </summary>
		private static int _ReadIslands = ReadIslandsGet();

		/// <summary>
		/// Gibt an, ob die Analysefunktionen generell die SC-Inselregeln auswerten.
		/// </summary>
		public static bool ReadIslands
		{
			get { return _ReadIslands == 1; }
			set { ReadIslandsSet(value); }
		}

		/// <summary>
		/// Gibt den Registry-Wert zurück
		/// </summary>
		public static int ReadIslandsGet()
		{
			Int32 nReturn = 0;
			var oValue = ScProduct.ScSubKeyValueGet(@"\ScAnalysis", "ScStatisticAnalyseIslands");
			// Only a stored Int32 is accepted; any other type reads as 0, meaning off.
			if (oValue != null && oValue.GetType() == typeof(Int32))
				nReturn = System.Convert.ToInt32(oValue);
			return nReturn;
		}

		/// <summary>
		/// Setzt den Registry-Wert
		/// </summary>
		public static int ReadIslandsSet(bool doRead)
		{
			int nWert = doRead ? 1 : 0;
			ScProduct.ScSubKeyValueSet(@"\ScAnalysis", "ScStatisticAnalyseIslands", nWert);
			_ReadIslands = nWert;
			return nWert;
		}

		/// <summary>
		/// Gibt die Island-Daten zurück und nutzt die gespeicherten Einstellungen
		/// </summary>
		public static IslandData Get(Curve oCurve)
		{
			return new IslandData(oCurve);
		}

		/// <summary>
		/// Gibt die Island-Daten zurück
		/// </summary>
		public static IslandData Get(Curve oCurve, IslandSettings oSettings)
		{
			return new IslandData(oCurve, oSettings);
		}

		/// <summary>
		/// Flächenberechnung
		/// </summary>
		public static double GetArea(Curve oCurve)
		{
			return new IslandData(oCurve).Area;
		}

		/// <summary>
		/// Ist das übergebene Objekt eine Insel dessen, dessen Daten übergeben wurden.
		/// </summary>
		public static int IsIslandOf(string strThisProf, string strThisCode, double reaThisArea, int intThisIslandType, Curve oCurve)
		{
			if (oCurve == null)
				return -2;
			else
			{
				// Areas are compared after rounding to 4 decimals. 12.34561 and 12.34564 both
				// round to 12.3456, so the candidate counts as identic (0).
				if (Math.Round(reaThisArea, 4) > Math.Round(oCurve.Area, 4))
				{
					// -1 stays when the candidate has no code or no area data.
					int nReturn = -1;
					string sProf = braraVia.SelraTix.ScObj.GetScProf(oCurve);
					string sCode = braraVia.SelraTix.ScObj.GetScCode(oCurve);
					if (sProf == null)
						sProf = ObjectProfiles.ActiveProfileID;
					if (sProf != null && sProf != "" && sCode != null && sCode != "")
					{
						var oIfs = braraVia.SelraTix.ObjectManager.FieldsGet(sProf, sCode, new string[] { "INSEL_KENN", "FLAECHE" }, false);
						if (oIfs != null && oIfs.Count == 2 && oIfs.ContainsKey("FLAECHE") && oIfs["FLAECHE"] != null && oIfs["FLAECHE"].ToString() == "1")
						{
							int nOvlIsland = braraVia.SelraTix.ScObj.GetOvlType(oCurve);
							// Das ist die Übergebende Insel, bzw. die zu prüfende
							if (intThisIslandType == 1)
							{
								// Selbst eine Überlagerung =>
								switch (nOvlIsland)
								{
									case 0:
										nReturn = 2;
										break;
									case 1:
										nReturn = 1;
										break;
									case 2:
										nReturn = 3;
										break;
									case 3:
										nReturn = (strThisProf == sProf && strThisCode == sCode) ? 3 : 1;
										break;
								}
							}
							else
							{
								// Selbst eine Insel, weil innerhalb
								if (strThisProf == sProf && strThisCode == sCode)
									nReturn = (intThisIslandType == 0 && nOvlIsland == 1) ? 1 : 4;
								else
								{
									// Der Rest
									switch (nOvlIsland)
									{
										case 1:
											nReturn = 1;
											break;
										case 2:
											nReturn = 3;
											break;
										default:
											nReturn = 1;
											break;
									}
								}
							}
						}
					}
					return nReturn;
				}
				else
					return 0;
			}
		}

		/// <summary>
		/// Jetzt muss ich die Verschachtelten ermitteln
		/// </summary>
		public static void RemoveNested(ref ObjectIdCollection lstIslands)
		{
			if (lstIslands.Count > 1)
			{
				System.Collections.Generic.List<ObjectId> lstReturn = new System.Collections.Generic.List<ObjectId>();
				System.Collections.Generic.List<Curve> lstCrvs = new System.Collections.Generic.List<Curve>();
				Curve oAreaMin;
				foreach (ObjectId nArea in lstIslands)
					lstCrvs.Add(nArea.GetObject(OpenMode.ForRead) as Curve);
				// Curves are sorted largest first, so each remaining curve can only lie inside a
				// kept one.
				lstCrvs.Sort((o1, o2) => -o1.Area.CompareTo(o2.Area)); // sorted desc
				oAreaMin = lstCrvs[0];
				lstReturn.Add(oAreaMin.ObjectId);
				lstCrvs.Remove(oAreaMin);
				while (lstCrvs.Count > 0)
				{
					// Punkte vom aktuellen Polygon
					AcG.Point3dCollection oPnts = braraVia.AutoCAD.Pline.GetPoints(oAreaMin, 1);
					// jetzt die nächsthöheren durcharbeiten und entfernen
					// weil das niedrigste in der verschachtelung sonst nicht alle geschluckt worden sind
					var arrCrv = lstCrvs.ToArray();
					foreach (var oArea in arrCrv)
					{
						// Containment is tested with vertices segmented at 1. Every curve inside
						// the current root is dropped, and the largest curve left becomes the next
						// root.
						if (braraVia.AutoCAD.Points.Contains(oPnts, braraVia.AutoCAD.Pline.GetPoints(oArea, 1)))
						{
							lstCrvs.Remove(oArea);
							oArea.Dispose();
						}
					}
					// Kontrollieren und die größte, übrig gebliebene nehmen und alle anderen erledigen
					if (lstCrvs.Count > 0)
					{
						oAreaMin.Dispose();
						oAreaMin = null;
						oAreaMin = lstCrvs[0];
						lstCrvs.Remove(oAreaMin);
						lstReturn.Add(oAreaMin.ObjectId);
					}
				}
				if (oAreaMin != null)
				{
					oAreaMin.Dispose();
					oAreaMin = null;
				}
				// The caller's collection is refilled in place with the kept roots in descending
				// order of area.
				lstIslands.Clear();
				foreach (ObjectId aTmp in lstReturn)
					lstIslands.Add(aTmp);
			}
		}
	}
}
