/*
 * Holds the settings for a polyline cleanup as one value type and moves them to and from a
 * drawing. The values live in the "Global" sub-dictionary under "ScDbGlobals" in the current
 * database's named objects dictionary, each under its own ENT_CLEAN_ key. FromDwg loads them on
 * top of the Standard defaults. Callers then adjust the properties, and Save passes the key/value
 * pairs from AsDictionary to GlobalSettingUtils.Write, which stores them under the same keys and
 * path.
 */
namespace braraVia.SelraTix
{
	/// <summary>
	/// The flags are kept as short 1/0 rather than bool, so the boxed values that AsDictionary
	/// hands out are shorts. A default-constructed instance has every number at 0 and every flag
	/// off, which differs from Standard.
	/// </summary>
	public struct CleanupSettings
	{
		public double AngleOfArcSegments
		{
			get
			{
				return _AngleOfArcSegments;
			}
			set
			{
				// Each numeric setter stores the absolute value, so assigning -2.5 keeps 2.5.
				// FromDwg writes the fields directly and skips this step.
				_AngleOfArcSegments = System.Math.Abs(value);
			}
		}

		public double ToleranceChordToSpline
		{
			get
			{
				return _ToleranceChordToSpline;
			}
			set
			{
				_ToleranceChordToSpline = System.Math.Abs(value);
			}
		}

		public double TolaranceDeviation
		{
			get
			{
				return _TolaranceDeviation;
			}
			set
			{
				_TolaranceDeviation = System.Math.Abs(value);
			}
		}

		public double ToleranceDoubled
		{
			get
			{
				return _ToleranceDoubled;
			}
			set
			{
				_ToleranceDoubled = System.Math.Abs(value);
			}
		}

		public bool CleanUpPolylines
		{
			get
			{
				// Only a stored 1 reads as true, so a 2 loaded by FromDwg would read as false.
				return _CleanUpPolylines == 1;
			}
			set
			{
				_CleanUpPolylines = value ? (short)1 : (short)0;
			}
		}

		public bool CleanUpDoubleSegments
		{
			get
			{
				return _CleanUpDoubleSegments == 1;
			}
			set
			{
				_CleanUpDoubleSegments = value ? (short)1 : (short)0;
			}
		}

		public bool CreateNewPolylines
		{
			get
			{
				return _CreateNewPolylines == 1;
			}
			set
			{
				_CreateNewPolylines = value ? (short)1 : (short)0;
			}
		}

		public bool ShowResultOfEach
		{
			get
			{
				return _ShowResultOfEach == 1;
			}
			set
			{
				_ShowResultOfEach = value ? (short)1 : (short)0;
			}
		}

		public bool ShowFinalResult
		{
			get
			{
				return _ShowFinalResult == 1;
			}
			set
			{
				_ShowFinalResult = value ? (short)1 : (short)0;
			}
		}

		/// <summary>
		/// These are the defaults FromDwg falls back on for any key the drawing does not supply:
		/// 5.0 for the arc angle, 0.01 for both the chord and doubled tolerances, 0 for deviation,
		/// and every flag on except CreateNewPolylines.
		/// </summary>
		public static CleanupSettings Standard
		{
			get
			{
				return new CleanupSettings()
				{
					_AngleOfArcSegments = 5.0,
					_CleanUpDoubleSegments = 1,
					_CleanUpPolylines = 1,
					_CreateNewPolylines = 0,
					_ShowFinalResult = 1,
					_ShowResultOfEach = 1,
					_TolaranceDeviation = 0,
					_ToleranceChordToSpline = 0.01,
					_ToleranceDoubled = 0.01
				};
			}
		}

		public static CleanupSettings FromDwg
		{
			get
			{
				// Starting from Standard lets each field keep its default whenever GetFirstValue
				// returns the fallback passed to it.
				CleanupSettings oRes = Standard;

				var _db = AutoCAD.Docs.CurrentDb;
				AutoCAD.TransactionHelper.RunIn(_db, delegate (Teigha.DatabaseServices.Transaction _tr) {
					using (var hLocals = _tr.GetObject(_db.NamedObjectsDictionaryId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.DBDictionary) {
						using (var hGlobals = AutoCAD.ExtDic.GetOrCreateDictionary(_tr, hLocals, _DICT_GLOBAL_PARENT))
							using (var hThis = AutoCAD.ExtDic.GetOrCreateDictionary(_tr, hGlobals, _DICT_CLEANUP)) {
								oRes._AngleOfArcSegments = (double)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_ARC", oRes._AngleOfArcSegments);
								oRes._CleanUpDoubleSegments = (short)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_DBL", oRes._CleanUpDoubleSegments);
								oRes._CleanUpPolylines = (short)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_ID", oRes._CleanUpPolylines);
								oRes._CreateNewPolylines = (short)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_NEW", oRes._CreateNewPolylines);
								oRes._ShowFinalResult = (short)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_PRT", oRes._ShowFinalResult);
								oRes._ShowResultOfEach = (short)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_TXT", oRes._ShowResultOfEach);
								oRes._TolaranceDeviation = (double)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_ABW", oRes._TolaranceDeviation);
								oRes._ToleranceChordToSpline = (double)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_SPL", oRes._ToleranceChordToSpline);
								oRes._ToleranceDoubled = (double)AutoCAD.ExtDic.GetFirstValue(_tr, hThis, "ENT_CLEAN_TOL", oRes._ToleranceDoubled);
							}
					}
				});

				return oRes;
			}
		}

		/// <summary>
		/// The keys are the same strings FromDwg reads, so what Save writes lands where FromDwg
		/// looks. Flags go in as boxed shorts and numbers as boxed doubles.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, object> AsDictionary()
		{
			var res = new System.Collections.Generic.Dictionary<string, object>();
			res.Add(_DICT_CLEANUP_ARC, _AngleOfArcSegments);
			res.Add(_DICT_CLEANUP_DBL, _CleanUpDoubleSegments);
			res.Add(_DICT_CLEANUP_ID, _CleanUpPolylines);
			res.Add(_DICT_CLEANUP_NEW, _CreateNewPolylines);
			res.Add(_DICT_CLEANUP_PRT, _ShowFinalResult);
			res.Add(_DICT_CLEANUP_TXT, _ShowResultOfEach);
			res.Add(_DICT_CLEANUP_ABW, _TolaranceDeviation);
			res.Add(_DICT_CLEANUP_SPL, _ToleranceChordToSpline);
			res.Add(_DICT_CLEANUP_TOL, _ToleranceDoubled);
			return res;
		}

		public void Save()
		{
            // Save always targets the current document's database, the same one FromDwg reads.
            GlobalSettingUtils.Write(AutoCAD.Docs.CurrentDb, AsDictionary());
		}

		#region Constant values

		/// <summary>
		/// These are the parent and child dictionary names. GlobalSettingUtils repeats the same two
		/// strings as literals, so changing them here alone would make FromDwg read from a
		/// different place than Save writes to.
		/// </summary>
		private const string _DICT_GLOBAL_PARENT = "ScDbGlobals";
		private const string _DICT_CLEANUP = "Global";
		private const string _DICT_CLEANUP_ARC = "ENT_CLEAN_ARC";
		private const string _DICT_CLEANUP_DBL = "ENT_CLEAN_DBL";
		private const string _DICT_CLEANUP_ID = "ENT_CLEAN_ID";
		private const string _DICT_CLEANUP_NEW = "ENT_CLEAN_NEW";
		private const string _DICT_CLEANUP_PRT = "ENT_CLEAN_PRT";
		private const string _DICT_CLEANUP_TXT = "ENT_CLEAN_TXT";
		private const string _DICT_CLEANUP_ABW = "ENT_CLEAN_ABW";
		private const string _DICT_CLEANUP_SPL = "ENT_CLEAN_SPL";
		private const string _DICT_CLEANUP_TOL = "ENT_CLEAN_TOL";
		#endregion Constant values

		#region Members

		private short _CleanUpPolylines;

		private short _CleanUpDoubleSegments;

		private short _CreateNewPolylines;

		private short _ShowResultOfEach;

		private short _ShowFinalResult;

		private double _ToleranceDoubled;

		private double _TolaranceDeviation;

		private double _ToleranceChordToSpline;

		private double _AngleOfArcSegments;

		#endregion Members
	}
}
