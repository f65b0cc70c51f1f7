/*
 * Holds the polyline cleanup options: five on/off switches stored as short flags and four
 * non-negative tolerances. Standard supplies built-in defaults, FromDwg starts from those defaults
 * and replaces each one with the entry stored in the drawing's "ScDbGlobals"/"Global" dictionary,
 * and Save sends the raw field values through AsDictionary to GlobalSettingUtils.Write. The same
 * ENT_CLEAN_* keys are used for reading and writing, so a saved struct can be read back by
 * FromDwg. GlobalSettingUtils is the shared access layer: Read returns only the requested keys
 * that exist, and Write stores every pair it is given.
 */
using braraVia.AutoCAD;
using System;
using System.Collections.Generic;
using Tg = Teigha.DatabaseServices;

namespace braraVia.SelraTix
{
    #region Struct CleanupSettings
    /// <summary>
    /// Einstellungen für das Bereinigen von Polylinien.
    /// </summary>
    public struct CleanupSettings
    {
        /// <summary>
        /// Switches are kept as short 0/1 rather than bool because these raw values are what
        /// AsDictionary hands to the drawing and what FromDwg unboxes with a (short) cast.
        /// </summary>
        private short _CleanUpPolylines;
        private short _CleanUpDoubleSegments;
        private short _CreateNewPolylines;
        private short _ShowResultOfEach;
        private short _ShowFinalResult;

        /// <summary>
        /// Tolerances and the arc angle; their public setters store absolute values, so they are
        /// non-negative when set through the properties.
        /// </summary>
        private double _ToleranceDoubled;
        private double _TolaranceDeviation;
        private double _ToleranceChordToSpline;
        private double _AngleOfArcSegments;

        /// <summary>
        /// Maximaler Winkel eines Arc-Segments.
        /// </summary>
        public double AngleOfArcSegments
        {
            get { return this._AngleOfArcSegments; }
            // A negative input is mirrored, e.g. -5 becomes 5; FromDwg writes the field directly
            // and does not pass through this setter.
            set { this._AngleOfArcSegments = Math.Abs(value); }
        }
        /// <summary>
        /// Fehlertoleranz für die Trennung von Spline.
        /// </summary>
        public double ToleranceChordToSpline
        {
            get { return this._ToleranceChordToSpline; }
            set { this._ToleranceChordToSpline = Math.Abs(value); }
        }
        /// <summary>
        /// Chord-Abweichung für Bogen und Ellipse.
        /// </summary>
        public double TolaranceDeviation
        {
            get { return this._TolaranceDeviation; }
            set { this._TolaranceDeviation = Math.Abs(value); }
        }
        /// <summary>
        /// Linien die weniger weit als der angegebene Längenwert voneinander abweichen, vereinigen.
        /// </summary>
        public double ToleranceDoubled
        {
            get { return this._ToleranceDoubled; }
            set { this._ToleranceDoubled = Math.Abs(value); }
        }

        /// <summary>
        /// Linien mit gleichen Anfangs- und Endpunkten sowie einem E/A-Punkt auflösen?
        /// </summary>
        public bool CleanUpPolylines
        {
            // Only exactly 1 counts as true; a stored 0, 2 or -1 all read as false.
            get { return this._CleanUpPolylines == 1; }
            set { this._CleanUpPolylines = value ? (short)1 : (short)0; }
        }
        /// <summary>
        /// Doppelte Bearbeitungsflächen entfernen
        /// </summary>
        public bool CleanUpDoubleSegments
        {
            get { return this._CleanUpDoubleSegments == 1; }
            set { this._CleanUpDoubleSegments = value ? (short)1 : (short)0; }
        }
        /// <summary>
        /// Einzelne Bearbeitungsflächen als komplett neue Polylinien kopieren?
        /// </summary>
        public bool CreateNewPolylines
        {
            get { return this._CreateNewPolylines == 1; }
            set { this._CreateNewPolylines = value ? (short)1 : (short)0; }
        }
        /// <summary>
        /// Zwischenergebnisse anzeigen?
        /// </summary>
        public bool ShowResultOfEach
        {
            get { return this._ShowResultOfEach == 1; }
            set { this._ShowResultOfEach = value ? (short)1 : (short)0; }
        }
        /// <summary>
        /// Endergebnisse anzeigen?
        /// </summary>
        public bool ShowFinalResult
        {
            get { return this._ShowFinalResult == 1; }
            set { this._ShowFinalResult = value ? (short)1 : (short)0; }
        }
        /// <summary>
        /// Standard - Einstellungen.
        /// </summary>
        public static CleanupSettings Standard
        {
            get
            {
                // Fields are set directly rather than through the properties; every default is
                // already non-negative, so the Math.Abs in the setters is not needed here.
                CleanupSettings oRes = new CleanupSettings();
                oRes._AngleOfArcSegments = 5; //WKO_ENT_CLEAN_ARC
                oRes._CleanUpDoubleSegments = 1; //WKO_ENT_CLEAN_DBL
                oRes._CleanUpPolylines = 1; //WKO_ENT_CLEAN_ID
                oRes._CreateNewPolylines = 0; //WKO_ENT_CLEAN_NEW
                oRes._ShowFinalResult = 1; //WKO_ENT_CLEAN_PRT
                oRes._ShowResultOfEach = 1; //WKO_ENT_CLEAN_TXT
                oRes._TolaranceDeviation = 0; //WKO_ENT_CLEAN_ABW
                oRes._ToleranceChordToSpline = 0.01; //WKO_ENT_CLEAN_SPL
                oRes._ToleranceDoubled = 0.01; //WKO_ENT_CLEAN_TOL
                
                return oRes;
            }
        }
        
        /// <summary>
        /// Sie Einstellungen aus der aktuellen Zeichnung lesen.
        /// </summary>
        public static CleanupSettings FromDwg
        {
            get
            {
                // Starting from Standard means each GetFirstValue call receives the default value
                // for its key alongside the key itself.
                CleanupSettings oRes = CleanupSettings.Standard;
                Tg.Database _db = Docs.CurrentDb;

                TransactionHelper.RunIn(_db, delegate (Tg.Transaction _tr)
                {
                    // DWG_DICT_NAME_ROOT und DWG_DICT_NAME_APP
                    Tg.DBDictionary dbRoot = _tr.GetObject(_db.NamedObjectsDictionaryId, Tg.OpenMode.ForRead) as Tg.DBDictionary;
                    // The same two-level path, "ScDbGlobals" under the named objects dictionary
                    // and then "Global", is used by GlobalSettingUtils.Read and Write, so all
                    // three see the same entries.
                    Tg.DBDictionary dbGlobal = _tr.GetOrCreateDictionary(dbRoot, "ScDbGlobals");
                    Tg.DBDictionary dbSections = _tr.GetOrCreateDictionary(dbGlobal, "Global");

                    // Each value is unboxed to the field's exact type, double for the tolerances
                    // and the angle, short for the switches, matching the types AsDictionary
                    // stores.
                    oRes._AngleOfArcSegments = (double)_tr.GetFirstValue(dbSections, "ENT_CLEAN_ARC", oRes._AngleOfArcSegments);
                    oRes._CleanUpDoubleSegments = (short)_tr.GetFirstValue(dbSections, "ENT_CLEAN_DBL", oRes._CleanUpDoubleSegments);
                    oRes._CleanUpPolylines = (short)_tr.GetFirstValue(dbSections, "ENT_CLEAN_ID", oRes._CleanUpPolylines);
                    oRes._CreateNewPolylines = (short)_tr.GetFirstValue(dbSections, "ENT_CLEAN_NEW", oRes._CreateNewPolylines);
                    oRes._ShowFinalResult = (short)_tr.GetFirstValue(dbSections, "ENT_CLEAN_PRT", oRes._ShowFinalResult);
                    oRes._ShowResultOfEach = (short)_tr.GetFirstValue(dbSections, "ENT_CLEAN_TXT", oRes._ShowResultOfEach);
                    oRes._TolaranceDeviation = (double)_tr.GetFirstValue(dbSections, "ENT_CLEAN_ABW", oRes._TolaranceDeviation);
                    oRes._ToleranceChordToSpline = (double)_tr.GetFirstValue(dbSections, "ENT_CLEAN_SPL", oRes._ToleranceChordToSpline);
                    oRes._ToleranceDoubled = (double)_tr.GetFirstValue(dbSections, "ENT_CLEAN_TOL", oRes._ToleranceDoubled);

                    // The dictionaries are disposed in reverse order of opening, after every value
                    // has been read.
                    dbSections.Dispose();
                    dbGlobal.Dispose();
                    dbRoot.Dispose();
                });
                
                return oRes;
            }
        }
        
        /// <summary>
        /// Ausgabe als Dictionary.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> AsDictionary()
        {
            // Values are the raw fields, so switches go out as short 0/1 and not as bool; the nine
            // keys are distinct, so Add never meets a duplicate here.
            Dictionary<string, object> oRes = new Dictionary<string,object>();

            oRes.Add("ENT_CLEAN_ARC", this._AngleOfArcSegments);
            oRes.Add("ENT_CLEAN_DBL", this._CleanUpDoubleSegments);
            oRes.Add("ENT_CLEAN_ID", this._CleanUpPolylines);
            oRes.Add("ENT_CLEAN_NEW", this._CreateNewPolylines);
            oRes.Add("ENT_CLEAN_PRT", this._ShowFinalResult);
            oRes.Add("ENT_CLEAN_TXT", this._ShowResultOfEach);
            oRes.Add("ENT_CLEAN_ABW", this._TolaranceDeviation);
            oRes.Add("ENT_CLEAN_SPL", this._ToleranceChordToSpline);
            oRes.Add("ENT_CLEAN_TOL", this._ToleranceDoubled);

            return oRes;
        }
        /// <summary>
        /// Speichert die Einstellungen in der Zeichnung.
        /// </summary>
        public void Save()
        {
            // Always targets the current drawing, not a database chosen by the caller.
            GlobalSettingUtils.Write(Docs.CurrentDb, this.AsDictionary());
        }
    }
    #endregion

    #region Methods für den Zugriff auf die globalen Einstellungen in der Datei
    /// <summary>
    /// Werkzeug zum Zugriff auf die globalen Einstellungen in der Datei.
    /// </summary>
    public static class GlobalSettingUtils
    {
        /// <summary>
        /// Schnittstellen-Funktion z um Lesen von Schlüsseln.
        /// </summary>
        /// <param name="lstKeys"></param>
        /// <returns></returns>
        public static Dictionary<string, object> Read(Tg.Database oDb, IEnumerable<string> lstKeys)
        {
            // The result holds only keys that exist in the "Global" dictionary and whose first
            // value is not null; an empty key list gives an empty dictionary.
            Dictionary<string, object> lstValues = new Dictionary<string, object>();

            TransactionHelper.RunIn(oDb, delegate (Tg.Transaction _tr)
            {
                Tg.DBDictionary dbRoot = _tr.GetObject(oDb.NamedObjectsDictionaryId, Tg.OpenMode.ForRead) as Tg.DBDictionary;
                Tg.DBDictionary dbGlobal = _tr.GetOrCreateDictionary(dbRoot, "ScDbGlobals");
                Tg.DBDictionary dbSections = _tr.GetOrCreateDictionary(dbGlobal, "Global");

                object oVal;

                // If lstKeys names the same existing key twice, the second Add throws, because
                // Dictionary.Add does not accept duplicate keys.
                foreach (string sKey in lstKeys)
                {
                    if (dbSections.Contains(sKey))
                    {
                        oVal = _tr.GetFirstValue(dbSections, sKey, null);
                        if (oVal != null)
                            lstValues.Add(sKey, oVal);
                    }
                }
            });
            
            return lstValues;
        }

        /// <summary>
        /// Hinterlegt / ändert Einträge in der Datei.
        /// </summary>
        /// <param name="lstValues"></param>
        /// <returns></returns>
        public static void Write(Tg.Database oDb, Dictionary<string, object> lstValues)
        {
            // Every pair in lstValues is passed to SetFirstValue in enumeration order inside a
            // single RunIn call on the given database.
            TransactionHelper.RunIn(oDb, delegate (Tg.Transaction _tr)
            {
                // DWG_DICT_NAME_ROOT und DWG_DICT_NAME_APP
                Tg.DBDictionary dbRoot = _tr.GetObject(oDb.NamedObjectsDictionaryId, Tg.OpenMode.ForRead) as Tg.DBDictionary;
                Tg.DBDictionary dbGlobal = _tr.GetOrCreateDictionary(dbRoot, "ScDbGlobals");
                Tg.DBDictionary dbSections = _tr.GetOrCreateDictionary(dbGlobal, "Global");

                foreach (KeyValuePair<string, object> pItem in lstValues)
                {
                    _tr.SetFirstValue(dbSections, pItem.Key, pItem.Value);
                }
            });
        }
    }
    #endregion
}
