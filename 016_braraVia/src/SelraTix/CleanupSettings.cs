/*
 * Holds the cleanup options as a value type that can be built from defaults, loaded from the
 * current drawing or saved to it. Loading and saving both go through the Global dictionary inside
 * ScDbGlobals, under the drawing's named objects dictionary, using the same nine ENT_CLEAN_ keys,
 * so AsDictionary and FromDwg must stay in step. Flags are stored as shorts holding 1 or 0 and
 * exposed as bools. Tolerances and the arc angle are doubles whose setters drop the sign.
 */
using Autodesk.AutoCAD.DatabaseServices;

using braraVia.AutoCAD;

using System;
using System.Collections.Generic;

namespace braraVia.SelraTix
{
	public struct CleanupSettings
	{
		private short _CleanUpPolylines;
		private short _CleanUpDoubleSegments;
		private short _CreateNewPolylines;
		private short _ShowResultOfEach;
		private short _ShowFinalResult;
		private double _ToleranceDoubled;
		private double _TolaranceDeviation;
		private double _ToleranceChordToSpline;
		private double _AngleOfArcSegments;
		/// <summary>
		/// Setters store the magnitude, so assigning -5.0 keeps 5.0; the same holds for the three
		/// tolerance properties below.
		/// </summary>
		public double AngleOfArcSegments {
			get {
				return _AngleOfArcSegments;
			}
			set {
				_AngleOfArcSegments = Math.Abs(value);
			}
		}
		public double ToleranceChordToSpline {
			get {
				return _ToleranceChordToSpline;
			}
			set {
				_ToleranceChordToSpline = Math.Abs(value);
			}
		}
		public double TolaranceDeviation {
			get {
				return _TolaranceDeviation;
			}
			set {
				_TolaranceDeviation = Math.Abs(value);
			}
		}
		public double ToleranceDoubled {
			get {
				return _ToleranceDoubled;
			}
			set {
				_ToleranceDoubled = Math.Abs(value);
			}
		}
		public bool CleanUpPolylines {
			get {
				// Only a stored value of exactly 1 reads as true; any other short from the
				// drawing, such as 2 or -1, reads as false.
				return _CleanUpPolylines == 1;
			}
			set {
				_CleanUpPolylines = (short)(value ? 1 : 0);
			}
		}
		public bool CleanUpDoubleSegments {
			get {
				return _CleanUpDoubleSegments == 1;
			}
			set {
				_CleanUpDoubleSegments = (short)(value ? 1 : 0);
			}
		}
		public bool CreateNewPolylines {
			get {
				return _CreateNewPolylines == 1;
			}
			set {
				_CreateNewPolylines = (short)(value ? 1 : 0);
			}
		}
		public bool ShowResultOfEach {
			get {
				return _ShowResultOfEach == 1;
			}
			set {
				_ShowResultOfEach = (short)(value ? 1 : 0);
			}
		}
		public bool ShowFinalResult {
			get {
				return _ShowFinalResult == 1;
			}
			set {
				_ShowFinalResult = (short)(value ? 1 : 0);
			}
		}
		/// <summary>
		/// Builds a fresh struct on every access and sets the backing fields directly, bypassing
		/// the Math.Abs setters.
		/// </summary>
		public static CleanupSettings Standard => new() {
			_AngleOfArcSegments = 5.0,
			_CleanUpDoubleSegments = 1,
			_CleanUpPolylines = 1,
			_CreateNewPolylines = 0,
			_ShowFinalResult = 1,
			_ShowResultOfEach = 1,
			_TolaranceDeviation = 0.0,
			_ToleranceChordToSpline = 0.01,
			_ToleranceDoubled = 0.01
		};
		public static CleanupSettings FromDwg {
			get {
				// Starting from Standard means any key absent from the drawing keeps its default,
				// which is passed as the fallback to each GetFirstValue call.
				var oRes = Standard;
				var _db = Docs.CurrentDb;
				// oRes is captured by the anonymous method, so the field assignments inside it
				// change the same variable returned after RunIn.
				TransactionHelper.RunIn(_db, delegate (Transaction _tr)
				{
					var _dbMainDic = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
					var _dbScDic = ExtDic.GetOrCreateDictionary(_tr, _dbMainDic, "ScDbGlobals");
					var _dbGlobals = ExtDic.GetOrCreateDictionary(_tr, _dbScDic, "Global");
					oRes._AngleOfArcSegments = (double)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_ARC", oRes._AngleOfArcSegments);
					oRes._CleanUpDoubleSegments = (short)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_DBL", oRes._CleanUpDoubleSegments);
					oRes._CleanUpPolylines = (short)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_ID", oRes._CleanUpPolylines);
					oRes._CreateNewPolylines = (short)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_NEW", oRes._CreateNewPolylines);
					oRes._ShowFinalResult = (short)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_PRT", oRes._ShowFinalResult);
					oRes._ShowResultOfEach = (short)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_TXT", oRes._ShowResultOfEach);
					oRes._TolaranceDeviation = (double)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_ABW", oRes._TolaranceDeviation);
					oRes._ToleranceChordToSpline = (double)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_SPL", oRes._ToleranceChordToSpline);
					oRes._ToleranceDoubled = (double)ExtDic.GetFirstValue(_tr, _dbGlobals, "ENT_CLEAN_TOL", oRes._ToleranceDoubled);
					_dbGlobals.Dispose();
					_dbScDic.Dispose();
					_dbMainDic.Dispose();
				});
				return oRes;
			}
		}
		/// <summary>
		/// Exports the raw backing fields, with flags as short 1 or 0, under the keys FromDwg
		/// reads; this is what Save persists.
		/// </summary>
		public Dictionary<string, object> AsDictionary()
		{
			return new Dictionary<string, object>
			{
				{ "ENT_CLEAN_ARC", _AngleOfArcSegments },
				{ "ENT_CLEAN_DBL", _CleanUpDoubleSegments },
				{ "ENT_CLEAN_ID", _CleanUpPolylines },
				{ "ENT_CLEAN_NEW", _CreateNewPolylines },
				{ "ENT_CLEAN_PRT", _ShowFinalResult },
				{ "ENT_CLEAN_TXT", _ShowResultOfEach },
				{ "ENT_CLEAN_ABW", _TolaranceDeviation },
				{ "ENT_CLEAN_SPL", _ToleranceChordToSpline },
				{ "ENT_CLEAN_TOL", _ToleranceDoubled},
			};
		}
		public void Save() => GlobalSettingUtils.Write(Docs.CurrentDb, AsDictionary());
	}
}
