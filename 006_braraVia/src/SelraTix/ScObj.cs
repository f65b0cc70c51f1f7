using System;
using System.Collections.Generic;
using System.Linq;
using braraVia.AutoCAD;

namespace braraVia.SelraTix
{
	/// <summary>
	/// Repräsentiert ein SelraTix-Objekt
	/// </summary>
	public class ScObj : ScObjData
	{
		private string _ObjectName = "";
		private string _Number = "";
		private string _SpecialName = null;
		private int _OvlType = -1;
		private bool _IsExclusion = false;
		private Teigha.DatabaseServices.ObjectId _ObjectId = Teigha.DatabaseServices.ObjectId.Null;

		/// <summary>
		/// Objektprofil
		/// </summary>
		public static string GetScProf(Teigha.DatabaseServices.Entity oEnt)
		{
			// Reads the object profile from the first 1000-group string in the SelraTix_OP XData.
			return braraVia.AutoCAD.EED.FirstGC1000(oEnt, "SelraTix_OP");
		}

		/// <summary>
		/// Objektcode
		/// </summary>
		public static string GetScCode(Teigha.DatabaseServices.Entity oEnt)
		{
			return braraVia.AutoCAD.EED.FirstGC1000(oEnt, "SelraTix_NT");
		}

		/// <summary>
		/// Objekt
		/// </summary>
		public static ScCode GetScCode(Teigha.DatabaseServices.ObjectId nObject)
		{
			if (!(nObject.IsNull) && nObject.IsValid)
			{
				Teigha.DatabaseServices.ResultBuffer rbCode = null;
				Teigha.DatabaseServices.ResultBuffer rbProf = null;
				braraVia.AutoCAD.TransactionHelper.RunIn(nObject.Database, (_tr) =>
				{
					// The last argument forces the object open even on a locked layer, so codes
					// are still read from locked objects.
					using (Teigha.DatabaseServices.DBObject oObj = _tr.GetObject(nObject, Teigha.DatabaseServices.OpenMode.ForRead, false, true))
					{
						rbCode = oObj.GetXDataForApplication("SelraTix_NT");
						rbProf = oObj.GetXDataForApplication("SelraTix_OP");
					}
				});
				// The XData is parsed after the transaction has finished; only the result buffers
				// leave the lambda.
				string sCode = braraVia.AutoCAD.EED.FirstGC1000(rbCode);
				string sProf = braraVia.AutoCAD.EED.FirstGC1000(rbProf);
				// A missing profile falls back to the active profile, and a missing code becomes
				// "", so a valid id always yields an ScCode.
				if (sProf == null)
					sProf = ObjectProfiles.ActiveProfileID;
				return new ScCode(sProf, sCode == null ? "" : sCode);
			}
			else
				return null;
		}

		/// <summary>
		/// OffsetDirection
		/// </summary>
		public static int GetOffsetDir(Teigha.DatabaseServices.Curve oCurve)
		{
			int nReturn = 0;
			int nOverlay = GetOvlType(oCurve);
			bool lIsClockwise = braraVia.AutoCAD.Pline.IsClockwise(oCurve);
			// Types 2 and 3 get the opposite sign from types 0 and 1. For example, a clockwise
			// curve gives 1 with type 0 and -1 with type 2.
			if (nOverlay > 1)
				nReturn = lIsClockwise ? -1 : 1;
			else
				nReturn = lIsClockwise ? 1 : -1;
			return nReturn;
		}

		/// <summary>
		/// OvlType (Type of overlay -area)
		/// </summary>
		public static int GetOvlType(Teigha.DatabaseServices.Entity oEnt)
		{
			int nReturn = 0;
			string sUeberL = braraVia.AutoCAD.EED.FirstGC1000(oEnt, "UEBERL");
			if (sUeberL != null || sUeberL != "" || sUeberL.Length == 1)
			{
				switch (sUeberL)
				{
					case "1":
						nReturn = 1;
						break;
					case "2":
						nReturn = 2;
						break;
					case "3":
						nReturn = 3;
						break;
					default:
						nReturn = 0;
						break;
				}
			}
			else
				nReturn = -1;
			return nReturn;
		}

		/// <summary>
		/// OvlText (Type of overlay -area as text)
		/// </summary>
		public static string GetOvlText(int nKey)
		{
			switch (nKey)
			{
				// -1 is the value used when no valid UEBERL entry was stored, so it shows as the
				// default island.
				case -1:
					return "Insel (Standard)";
				case 0:
					return "Insel";
				case 1:
					return "Überlagerung";
				case 2:
					return "Absolute Insel";
				case 3:
					return "Ausschlussfläche";
				default:
					return "";
			}
		}

		/// <summary>
		/// OvlText (Type of overlay -area as text)
		/// </summary>
		public static string GetOvlText(string sKey)
		{
			// Convert.ToInt32 turns a null string into 0 ("Insel"). A non-numeric string throws
			// and gives "".
			int nKey = -2;
			try
			{
				nKey = System.Convert.ToInt32(sKey);
				return GetOvlText(nKey);
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Hat das Objekt einen Objektcode
		/// </summary>
		public static bool HasCode(Teigha.DatabaseServices.Entity oEnt)
		{
			return braraVia.AutoCAD.EED.Has(oEnt, "SelraTix_NT");
		}

		/// <summary>
		/// Erstellt ein ScObj aus einem Code
		/// </summary>
		public ScObj(string strCode) : this(null, strCode)
		{
		}

		/// <summary>
		/// Erstellt ein ScObj aus Profil und Code
		/// </summary>
		public ScObj(string strProf, string strCode) : base(strProf, strCode)
		{
		}

		/// <summary>
		/// Erstellt ein ScObj aus einem ScCode
		/// </summary>
		public ScObj(ScCode oScCode) : base(oScCode)
		{
		}

		/// <summary>
		/// Create SCObj
		/// </summary>
		public ScObj(Teigha.DatabaseServices.ObjectId nObj)
		{
			// All four XData entries are read in one transaction, and the class name and special
			// type are read with them.
			Teigha.DatabaseServices.ResultBuffer rbCode = null, rbProf = null, rbOvId = null, rbNumb = null;
			_ObjectId = nObj;
			if (!nObj.IsNull && nObj.IsValid)
			{
				braraVia.AutoCAD.TransactionHelper.RunIn(nObj.Database, (_tr) =>
				{
					using (Teigha.DatabaseServices.DBObject oObj = _tr.GetObject(nObj, Teigha.DatabaseServices.OpenMode.ForRead))
					{
						rbCode = oObj.GetXDataForApplication("SelraTix_NT");
						rbProf = oObj.GetXDataForApplication("SelraTix_OP");
						rbNumb = oObj.GetXDataForApplication("SC_NUMMER");
						rbOvId = oObj.GetXDataForApplication("UEBERL");
						_ObjectName = oObj.GetRXClass().Name;
						_SpecialName = braraVia.AutoCAD.LData.SpecialTypeGet(_tr, oObj);
					}
				});
				// Profile and code go through CheckData before ReadFromDatabase runs, and
				// _Topology is tested only after both.
				CheckData(braraVia.AutoCAD.EED.FirstGC1000(rbProf), braraVia.AutoCAD.EED.FirstGC1000(rbCode));
				ReadFromDatabase();
				string sUeber = braraVia.AutoCAD.EED.FirstGC1000(rbOvId);

				// Overlay data counts only for polygon topology. For any other object _OvlType
				// stays -1 and both flags stay false.
				if (_Topology == GeometryType.Polygon)
				{
					// Values outside "0".."3" leave _OvlType at -1.
					if (sUeber != null && _OvlAllowed.Contains(sUeber))
						_OvlType = Common.Convert.ToInt(sUeber);
					// "3" sets both flags, so an exclusion area is also an overlay object.
					_IsOverlayObject = sUeber != null && (sUeber == "1" || sUeber == "3");
					_IsExclusion = sUeber != null && (sUeber == "2" || sUeber == "3");
				}
				_Number = braraVia.AutoCAD.EED.FirstGC1000(rbNumb);
				if (_Number == null)
					_Number = "";
			}
		}
		private readonly static string[] _OvlAllowed = new string[] { "0", "1", "2", "3" };

		/// <summary>
		/// Display-Name von Objekt
		/// </summary>
		public string DisplayName => _SpecialName == null || _SpecialName == "" ? Name : _SpecialName;

		/// <summary>
		/// Handle von Objekt
		/// </summary>
		public string Handle => _ObjectId.Handle.Value.ToString("X");

		/// <summary>
		/// IsBlock
		/// </summary>
		public bool IsBlock => ObjectName == "AcDbBlockReference";

		/// <summary>
		/// Flag, wenn das Objekt eine Ausschlussfläche ist
		/// </summary>
		public bool IsExclusion => _IsExclusion;

		/// <summary>
		/// IsHatch
		/// </summary>
		public bool IsHatch => ObjectName == "AcDbHatch";

		/// <summary>
		/// Flag, wenn das Objekt ein Block eines Polygonobjekts mit Symbol ist
		/// </summary>
		public bool IsForPresentation => IsBlock && Topology == GeometryType.Polygon && HasSymbol;

		/// <summary>
		/// IsPoint
		/// </summary>
		public bool IsPoint => ObjectName == "AcDbPoint";

		/// <summary>
		/// IsPolyline
		/// </summary>
		public bool IsPolyline => ObjectName == "AcDbPolyline" || ObjectName == "AcDb2dPolyline";

		/// <summary>
		/// IsSymbol
		/// </summary>
		public bool IsSymbol => IsBlock || IsPoint;

		/// <summary>
		/// Flag, wenn das Objekt ein gültiges Symbol oder ein Präsentationsobjekt ist
		/// </summary>
		public bool IsValidSymbolOrPPO => _Topology == GeometryType.Point && IsSymbol || IsForPresentation;

		/// <summary>
		/// Flag, wenn das Objekt ein Punktobjekt und ein Symbol ist
		/// </summary>
		public bool IsValidSymbol => _Topology == GeometryType.Point && IsSymbol;

		/// <summary>
		/// Nummer von Objekt
		/// </summary>
		public string Number => _Number == null ? "" : _Number;

		/// <summary>
		/// Id von Objekt oder ObjectId.Null
		/// </summary>
		public Teigha.DatabaseServices.ObjectId ObjectId => _ObjectId;

		/// <summary>
		/// Objektname von Objekt
		/// </summary>
		public string ObjectName => _ObjectName;

		/// <summary>
		/// Überlagerung für den OvlType -1, 0 und 2
		/// </summary>
		public bool OvlSubtractFromIsland => _Topology == GeometryType.Polygon && (_OvlType == -1 || _OvlType == 0 || _OvlType == 2);

		/// <summary>
		/// Überlagerung für den OvlType 1-3
		/// </summary>
		public bool OvlSubtractFromOverlay => _Topology == GeometryType.Polygon && _OvlType >= 1;

		/// <summary>
		/// Überlagerung
		/// </summary>
		public int OvlType => _OvlType;

		/// <summary>
		/// Spezialname von Objekt
		/// </summary>
		public string SpecialName => _SpecialName;
		/// <summary>
		/// Erstellt eine SCObj-Liste
		/// </summary>
		public static List<ScObj> FromObjList(IEnumerable<Teigha.DatabaseServices.ObjectId> lstObjects, out ScObjDatas lstScCodes)
		{
			List<ScObj> lstReturn = new List<ScObj>();
			// The static UseList flag is on only while the objects are built, so that ReadedData
			// collects their data for lstScCodes.
			UseList = true;
			using (Teigha.Runtime.ProgressMeter oPm = new Teigha.Runtime.ProgressMeter())
			{
				// lstObjects is enumerated twice, once to count and once to build.
				oPm.SetLimit(lstObjects.Count());
				oPm.Start("Ich lese die Daten aus der Datenbank...");
				foreach (Teigha.DatabaseServices.ObjectId nObj in lstObjects)
				{
					oPm.MeterProgress();
					ScObj oScObj = new ScObj(nObj);
					lstReturn.Add(oScObj);
				}
				oPm.Stop();
			}
			lstScCodes = new ScObjDatas(ReadedData.Values);
			UseList = false;
			// Both lists are sorted by Comb, so they come back in the same order.
			lstScCodes.Sort((o1, o2) => o1.ScData.Comb.CompareTo(o2.ScData.Comb));
			lstReturn.Sort((o1, o2) => o1.ScData.Comb.CompareTo(o2.ScData.Comb));
			return lstReturn;
		}
	}
}
