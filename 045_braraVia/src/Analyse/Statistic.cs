/*
 * Scans the current drawing for SelraTix entities, builds statistics from them, and keeps two
 * analysis options in the product settings. Each option is stored under "\ScAnalysis" as 1 or 0
 * and cached in a static field, so the getter reads the cache and the setter writes the store and
 * the cache together. Analyse runs inside one transaction, which it puts in the static
 * CurrentTransaction for the duration of the scan. Each matching entity is wrapped by geometry
 * type and added to _Objects, and its definition is registered in _Used. Remove later drops one
 * object from both collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrxMgd = Bricscad.Internal.ManagedGlobal;
using Bricscad.ApplicationServices;
using Bricscad.Internal;
using Bricscad.EditorInput;
using Bricscad.Runtime;
using Tg = Teigha.Runtime;
using Td = Teigha.DatabaseServices;
using braraVia.SelraTix;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Forms;
using BricscadApp = Bricscad.ApplicationServices.Application;


namespace braraVia.Analyse
{
	/// <summary>
	/// Scans every entity in the current document that carries "SelraTix_NT" xdata and collects
	/// them, grouped by definition. The scan runs once in the constructor and again on Recalculate.
	/// </summary>
	public class Statistic
	{
		#region Parameterisierung der Analyse

		/// <summary>
		/// Read from the settings once, when the type is initialised.
		/// </summary>
		private static int _ReadSonder = ReadSonderGet();
		public static bool ReadSonder
		{
			get { return _ReadSonder == 1; }
			set { ReadSonderSet(value); }
		}
		public static int ReadSonderGet()
		{
			int iSettingVal = 0; // 1: True, 0:False
			object oVal = ScProduct.ScSubKeyValueGet(@"\ScAnalysis", "ScStatisticAnalyseSpecialTypus");
			// Only a boxed int is accepted; a missing value or a value of any other type counts as
			// 0, i.e. false.
			if (oVal != null && oVal.GetType() == typeof(int)) iSettingVal = System.Convert.ToInt32(oVal);
			return iSettingVal;
		}
		public static int ReadSonderSet(bool doRead)
		{
			int iSettingVal = (doRead ? 1 : 0); // 1: True, 0:False
			ScProduct.ScSubKeyValueSet(@"\ScAnalysis",
				"ScStatisticAnalyseSpecialTypus", iSettingVal);
			_ReadSonder = iSettingVal;
			return iSettingVal;
		}
		private static int _ReadErrors = ReadErrorsGet();
		public static bool ReadErrors
		{
			get { return _ReadErrors == 1; }
			set { ReadErrorsSet(value); }
		}
		public static int ReadErrorsGet()
		{
			int iSettingVal = 0; // 1: True, 0:False
			object oVal = ScProduct.ScSubKeyValueGet(@"\ScAnalysis", "ScStatisticAnalysePolygonGeometry");
			if (oVal != null && oVal.GetType() == typeof(int)) iSettingVal = System.Convert.ToInt32(oVal);
			return iSettingVal;
		}
		public static int ReadErrorsSet(bool doRead)
		{
			int iSettingVal = 0; // 1: True, 0:False
			if (doRead) iSettingVal = 1;
			ScProduct.ScSubKeyValueSet(@"\ScAnalysis",
				"ScStatisticAnalysePolygonGeometry", iSettingVal);
			_ReadErrors = iSettingVal;
			return iSettingVal;
		}

		public static void InitMarkers()
		{
			Td.Database db = Docs.CurrentDb;
			// Fetches or creates the cross and double marker block definitions in the current
			// database and keeps their ids.
			BlockDefCrosses = Symbols.GetOrCreateErrorCross(db);
			BlockDefDoubles = Symbols.GetOrCreateErrorDouble(db);
		}

		public static void PurgeOldErrors()
		{
			PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
		}
		#endregion

		#region VARIABLES
		/// <summary>
		/// Static, so every Statistic instance shares it; it is left at the last scan's transaction
		/// afterwards.
		/// </summary>
		internal static Td.Transaction CurrentTransaction { get; set; }

		internal static Td.ObjectId BlockDefCrosses { get; set; }
		internal static Td.ObjectId BlockDefDoubles { get; set; }

		private Document _AcadDoc;
		private ScStatisticObjs _Objects = new ScStatisticObjs();
		private ScStatisticObjDefs _Used = new ScStatisticObjDefs();
		private string _SelectedNode = null;
		#endregion

		#region PROPERTIES
		public Document AcadDoc { get { return _AcadDoc; } }
		public bool HasScObjects
		{
			get { return Objects.Count > 0; }
		}

		public ScStatisticObjs Objects { get { return _Objects; } }

		public string SelectedNode
		{
			get { return _SelectedNode; }
			set { _SelectedNode = value; }
		}

		public ScStatisticObjDefs UsedDefinitions { get { return _Used; } }

		public ScStatisticProfs UsedProfiles
		{
			get { return ListOfUsedProfiles(); }
		}
		#endregion

		#region CONSTRUCTOR/DESTRUCTOR
		public Statistic(Document oDoc)
		{
			_AcadDoc = oDoc;
			Analyse();
		}
		#endregion
		#region METHODS

		private void Analyse()
		{
			TransactionHelper.Run((Td.Transaction _tr) =>
			{
				CurrentTransaction = _tr;
				DateTime tStart = DateTime.Now;
				PromptSelectionResult psr = Docs.CurrentEd.SelectAll();
				SelectionSet ss = null;
				int lNumObjs = 0;
				// If the selection fails or is empty, nothing else runs: no purge, no markers, no
				// sort and no timing message.
				if (psr.Status == PromptStatus.OK && (lNumObjs = (ss = psr.Value).Count) > 0)
				{
					Tg.ProgressMeter progressMeter = new Tg.ProgressMeter();
					progressMeter.SetLimit(lNumObjs);
					progressMeter.Start("Ich analysiere die SelraTix-Objekte ...");
					PurgeOldErrors();
					InitMarkers();
					foreach (Td.ObjectId oID in ss.GetObjectIds())
					{
						progressMeter.MeterProgress();
						try
						{
							Td.Entity oEnt;
							// Opens the object for read, skipping erased objects but including
							// those on locked layers. Objects without SelraTix_NT xdata are
							// skipped. A non-entity object becomes null here, and the resulting
							// exception is caught below.
							if ((oEnt = CurrentTransaction.GetObject(oID, Td.OpenMode.ForRead, false, true) as Td.Entity)
								.GetXDataForApplication("SelraTix_NT") == null)
							{
								continue;
							}
							ScStatisticObj oScObj = ObjectInfo(oEnt);
							oEnt.Dispose();
						}
						catch (Exception err)
						{
							// The handle is written in hex, and one bad object does not stop the
							// scan.
							Docs.CurrentEd.WriteMessage("\r\nKann Objekt " + oID.Handle.Value.ToString("X")
								+ " nicht auslesen: " + err.Message);
						}
					}
					if (TransientMarkers.HasMarkers(Docs.CurrentDoc)) TransientMarkers.SetAutoScale(Docs.CurrentDoc, true);
					progressMeter.Stop();
					progressMeter.Dispose();
					progressMeter = null;
					// Islands are updated only when that option is on, still inside the same
					// transaction.
					if (Islands.ReadIslands) _Objects.UpdateIslands(CurrentTransaction);
					int lSel = StatisticPalette.DetailsLastSort;
					// The stored sort column is reused, and the flag is true only for values of 0
					// or more.
					_Objects.Sort(lSel, (lSel >= 0));
					_Used.Sort(0, true);
					// TimeSpan text such as "00:00:03.2514871" is cut to 11 characters, giving
					// "00:00:03.25".
					Docs.CurrentEd.WriteMessage("\nDauer der Analyse: " + (DateTime.Now.Subtract(tStart)).ToString().Substring(0, 11) + "\n");
				}
				ss = null;
				return;
			});
		}

		private ScStatisticObj ObjectInfo(Td.Entity oEnt)
		{
			// The definition is registered first, because its GeomDef decides between polygon and
			// polyline below.
			ScStatisticObjDef oScDef = _Used.Add(oEnt) ;
			ScStatGeometry oScGeo;
			// Dispatch is by runtime type name, so any other entity type falls to the plain
			// ScStatGeometry.
			switch (oEnt.GetType().Name)
			{
				case "Polyline":
				case "Polyline2d":
					// A closed polyline becomes a polygon only when its definition says polygon;
					// otherwise it is treated as a polyline.
					if ((oEnt as Td.Curve).Closed && oScDef.GeomDef == GeometryType.polygon)
						oScGeo = new ScStatPolygon(oEnt);
					else
						oScGeo = new ScStatPolyline(oEnt);
					break;
				case "BlockReference":
					oScGeo = new ScStatBlock(oEnt);
					break;
				case "DBPoint":
					oScGeo = new ScStatPoint(oEnt);
					break;
				default:
					oScGeo = new ScStatGeometry(oEnt);
					break;
			}
			return _Objects.Add(oScGeo, oScDef);
		}

		private ScStatisticProfs ListOfUsedProfiles()
		{
			ScStatisticProfs oScProfs = new ScStatisticProfs();
			if (HasScObjects && _Used.Count > 0)
			{
				// One entry per used definition: null for an old definition, otherwise its
				// profile.
				foreach (ScStatisticObjDef def in UsedDefinitions)
					if (def.IsOld) oScProfs.Add(null); 
					else oScProfs.Add(def.Profile);
			}
			// sort by Profil Name:
			oScProfs.Sort((ScStatisticProf oProf1, ScStatisticProf oProf2) =>
			{
				return Common.Convert.CompareTo(oProf1.Name, oProf2.Name, true);
			});
			return oScProfs;
		}

		public void Recalculate()
		{
			// Both collections are cleared first, so the rescan does not add duplicates.
			_Objects.Clear();
			_Used.Clear();
			Analyse();
		}

		public void Remove(Td.ObjectId oObj, Td.Transaction _tr = null)
		{
			// An unknown id gives null, so only the optional erase below happens.
			ScStatisticObj ssObj = _Objects[oObj];
			if (ssObj != null)
			{
				_Used.Remove(ssObj.ScInfo.Profile, ssObj.ScInfo.Code);
				_Objects.Remove(ssObj);
			}
			// The drawing is changed only when a transaction is passed in.
			if (_tr != null) AutoCAD.Objects.Erase(_tr, oObj);
		}
		#endregion
	}
}
