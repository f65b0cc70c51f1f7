/*
 * Holds the polyline cleanup options that live in the drawing under the named objects dictionary
 * as "ScDbGlobals" / "Global", one ENT_CLEAN_* key per field. Flags are stored as short 1/0 and
 * exposed as bool; tolerances and the arc angle are doubles whose setters drop the sign. Standard
 * supplies defaults, FromDwg reads the stored values in one transaction with the Standard values
 * passed as the fallback argument, and Save writes all nine fields back through
 * GlobalSettingUtils.Write under the same keys. Being a struct, each copy changes independently
 * until saved.
 */
using Autodesk.AutoCAD.DatabaseServices;
using braraVia.AutoCAD;
using System.Collections.Generic;

namespace braraVia.SelraTix
{
    public struct CleanupSettings
    {
        #region p R I V A T E   F I E L D S  -  (Alte) DB-Namen
        /// <summary>
        /// Flags are short because FromDwg unboxes stored values with a (short) cast and
        /// AsDictionary writes them back as boxed shorts; an unboxing cast only succeeds when the
        /// stored value is exactly that type.
        /// </summary>
        private short _CleanUpPolylines;
        private short _CleanUpDoubleSegments;
        private short _CreateNewPolylines;
        private short _ShowResultOfEach;
        private short _ShowFinalResult;
        /// <summary>
        /// Read back with a (double) unboxing cast, so the stored value must be a boxed double, not
        /// an int.
        /// </summary>
        private double _ToleranceDoubled;
        private double _TolaranceDeviation;
        private double _ToleranceChordToSpline;
        private double _AngleOfArcSegments;
        #endregion


        #region p R O P E R T I E S 
        #region Toleranzen / Winkel
        /// <summary>Toleranz für aufeinander folgende Segmente</summary>
        public double AngleOfArcSegments
        {
            get { return _AngleOfArcSegments; }
            // Setters store the absolute value, e.g. -5 becomes 5. Standard and FromDwg assign the
            // fields directly, so a negative value read from the drawing stays negative.
            set { _AngleOfArcSegments = System.Math.Abs(value); }
        }

        /// <summary>Toleranz Segment Polylinie zu Spline</summary>
        public double ToleranceChordToSpline
        {
            get { return _ToleranceChordToSpline; }
            set { _ToleranceChordToSpline = System.Math.Abs(value); }
        }

        /// <summary>Toleranz Abweichung (vor DB-Revision: ENT_CLEAN_ABW)</summary>
        public double TolaranceDeviation
        {
            get { return _TolaranceDeviation; }
            set { _TolaranceDeviation = System.Math.Abs(value); }
        }

        /// <summary>Toleranz auf ident und doppelt zu prüfen</summary>
        public double ToleranceDoubled
        {
            get { return _ToleranceDoubled; }
            set { _ToleranceDoubled = System.Math.Abs(value); }
        }
        #endregion


        #region Anweisungen
        /// <summary>Bereinigen von in Reihe liegenden Punkten</summary>
        public bool CleanUpPolylines
        {
            // Only exactly 1 reads as true; a stored 2 or -1 reads as false.
            get { return _CleanUpPolylines == 1; }
            // Always writes 1 or 0, the form AsDictionary saves.
            set { _CleanUpPolylines = (short)(value ? 1 : 0); }
        }

        /// <summary>Prüfe auf ident und doppelt liegende Segmente</summary>
        public bool CleanUpDoubleSegments
        {
            get { return _CleanUpDoubleSegments == 1; }
            set { _CleanUpDoubleSegments = (short)(value ? 1 : 0); }
        }

        /// <summary>Neue Polylinien anlegen statt Original verändern</summary>
        public bool CreateNewPolylines
        {
            get { return _CreateNewPolylines == 1; }
            set { _CreateNewPolylines = (short)(value ? 1 : 0); }
        }

        /// <summary>Ausgabe auf Console für jede bereinigte Polyline</summary>
        public bool ShowResultOfEach
        {
            get { return _ShowResultOfEach == 1; }
            set { _ShowResultOfEach = (short)(value ? 1 : 0); }
        }

        /// <summary>Die Statistik auf Console im Application-Window ausgeben</summary>
        public bool ShowFinalResult
        {
            get { return _ShowFinalResult == 1; }
            set { _ShowFinalResult = (short)(value ? 1 : 0); }
        }
        #endregion
        #endregion


        #region p U B L I C   M E T H O D S
        /// <summary>
        /// Builds a fresh value on each access: 5.0 arc angle, 0.01 for the doubled and spline
        /// tolerances, 0 deviation, new polylines off, all other flags on.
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
                    _TolaranceDeviation = 0.0,
                    _ToleranceChordToSpline = 0.01,
                    _ToleranceDoubled = 0.01
                };
            }
        }

        public static CleanupSettings FromDwg
        {
            get
            {
                // Starting from Standard gives each key its default, which is passed to
                // GetFirstValue as the fallback argument.
                CleanupSettings oRes = Standard;

                var _db = Docs.CurrentDb;
                TransactionHelper.RunIn(_db, _tr =>
                {
                    var _ndoc = _tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                    // Same ScDbGlobals / Global path as GlobalSettingUtils, so values written by
                    // Save are found here.
                    var _d1 = ExtDic.GetOrCreateDictionary(_tr, _ndoc, "ScDbGlobals");
                    var _d2 = ExtDic.GetOrCreateDictionary(_tr, _d1, "Global");
                    oRes._AngleOfArcSegments = (double)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_ARC", oRes._AngleOfArcSegments);
                    oRes._CleanUpDoubleSegments = (short)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_DBL", oRes._CleanUpDoubleSegments);
                    oRes._CleanUpPolylines = (short)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_ID", oRes._CleanUpPolylines);
                    oRes._CreateNewPolylines = (short)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_NEW", oRes._CreateNewPolylines);
                    oRes._ShowFinalResult = (short)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_PRT", oRes._ShowFinalResult);
                    oRes._ShowResultOfEach = (short)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_TXT", oRes._ShowResultOfEach);
                    oRes._TolaranceDeviation = (double)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_ABW", oRes._TolaranceDeviation);
                    oRes._ToleranceChordToSpline = (double)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_SPL", oRes._ToleranceChordToSpline);
                    oRes._ToleranceDoubled = (double)ExtDic.GetFirstValue(_tr, _d2, "ENT_CLEAN_TOL", oRes._ToleranceDoubled);
                    // Releases the dictionaries before the transaction delegate returns, inner
                    // ones first.
                    _d2.Dispose();
                    _d1.Dispose();
                    _ndoc.Dispose();

                });
                return oRes;

            }
        }


        /// <summary>
        /// Keys match the ones FromDwg reads, and flags are boxed as short, so a Save followed by
        /// FromDwg returns the same values.
        /// </summary>
        public Dictionary<string, object> AsDictionary()
        {
            return new Dictionary<string, object>
            {
                    { "ENT_CLEAN_ARC"  , _AngleOfArcSegments },
                    { "ENT_CLEAN_DBL"  , _CleanUpDoubleSegments },
                    { "ENT_CLEAN_ID"   , _CleanUpPolylines },
                    { "ENT_CLEAN_NEW"  , _CreateNewPolylines },
                    { "ENT_CLEAN_PRT"  , _ShowFinalResult },
                    { "ENT_CLEAN_TXT"  , _ShowResultOfEach },
                    { "ENT_CLEAN_ABW"  , _TolaranceDeviation },
                    { "ENT_CLEAN_SPL"  , _ToleranceChordToSpline },
                    { "ENT_CLEAN_TOL"  , _ToleranceDoubled }
            };

        }

        /// <summary>
        /// Writes to Docs.CurrentDb, the same database FromDwg reads.
        /// </summary>
        public void Save()
        {
            GlobalSettingUtils.Write(Docs.CurrentDb, this.AsDictionary());
        }
        #endregion

    }

}
