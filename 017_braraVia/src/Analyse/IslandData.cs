namespace braraVia.Analyse
{
    using ASDb = Autodesk.AutoCAD.DatabaseServices;
    using ASGeo = Autodesk.AutoCAD.Geometry;
    using ASEd = Autodesk.AutoCAD.EditorInput;
    using ASRt = Autodesk.AutoCAD.Runtime;
    using AutoCAD = braraVia.AutoCAD;
    using Common = braraVia.Common;
    using SelraTix = braraVia.SelraTix;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Container for results calculated by a islands object. 
    /// </summary>
    public class IslandData
    {
        #region Fields
        /// <summary>
        /// AreaGeometry is the outline area, and AreaIslands is the sum of the kept islands after
        /// nested ones are removed. For example, 500 minus islands of 80 and 20 gives an Area of
        /// 400.
        /// </summary>
        private double _AreaGeometry = 0, _AreaIslands = 0;
        private string _Code = null, _Profile = null;
        private int _IslandType = 0;
        private ASDb.ObjectIdCollection _Islands, _Identic, _Exclude;
        private bool _ValidData = false, _ValidTopology = false;
        private IslandSettings _Settings = null;
        private ASEd.SelectionFilter _Filter;
        #endregion


        /// <summary>
        /// Gets the combined area of all identified islands.
        /// </summary>
        /// <value>
        /// The area of all identified islands.
        /// </value>
        public double AreaIslands => _AreaIslands;
        /// <summary>
        /// Gets the area of the given curve.
        /// </summary>
        /// <value>
        /// The area of the given curve.
        /// </value>
        public double AreaGeometry => _AreaGeometry;
        /// <summary>
        /// Gets the effective area (area of geometry minus the area of all identified islands).
        /// </summary>
        /// <value>
        /// The effective area.
        /// </value>
        public double Area => AreaGeometry - AreaIslands;
        /// <summary>
        /// Gets the type of the island.
        /// </summary>
        /// <value>
        /// The type of the island.
        /// </value>
        public int IslandType => _IslandType;
        /// <summary>
        /// Gets the islands.
        /// </summary>
        /// <value>
        /// The islands.
        /// </value>
        public ASDb.ObjectIdCollection Islands => _Islands;
        /// <summary>
        /// Gets the become identic areas.
        /// </summary>
        /// <value>
        /// The identic.
        /// </value>
        public ASDb.ObjectIdCollection Identic => _Identic;
        /// <summary>
        /// Gets the exclude areas.
        /// </summary>
        /// <value>
        /// The exclude.
        /// </value>
        public ASDb.ObjectIdCollection Exclude => _Exclude;
        /// <summary>
        /// Gets a value indicating whether this instance has valid data. The data is valid if the geometrie is a valid SelraTix 
        /// geometry and all settings are plausible.
        /// </summary>
        /// <value>
        /// true if this instance has valid data; otherwise, false.
        /// </value>
        public bool ValidData => _ValidData;
        /// <summary>
        /// Gets a value indicating whether this instance has valid topology.
        /// </summary>
        /// <value>
        /// true if this instance has valid topology; otherwise, false.
        /// </value>
        public bool ValidTopology => _ValidTopology;

        /// <summary>
        /// Every constructor chains here, so the three id collections are never null, even for the
        /// area-only constructors.
        /// </summary>
        IslandData()
        {
            _Islands = new ASDb.ObjectIdCollection();
            _Identic = new ASDb.ObjectIdCollection();
            _Exclude = new ASDb.ObjectIdCollection();
            // Both selection methods restrict their results to SelraTix polygons in model space.
            _Filter = new ASEd.SelectionFilter(SelraTix.Filter.AllScPolygonsOfModelspace);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IslandData"/> class. 
        /// </summary>
        /// <param name="oCurve">Determines islands of this curve using SelraTix global island settings to set algorithm and settings.</param>
        public IslandData(ASDb.Curve oCurve) : this()
        {
            // Reads only the keys that a default IslandSettings defines from the drawing's global
            // settings, then builds the settings from those values.
            _Settings = new IslandSettings((Dictionary<string, object>)SelraTix.GlobalSettingUtils.Read(oCurve.Database, new IslandSettings().AsDictionary().Select(oItem => oItem.Key)));
            GetIslands(oCurve);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IslandData"/> class.
        /// </summary>
        /// <param name="oCurve">Determines islands of this curve , using given settings.</param>
        /// <param name="oSettings">The settings for islands algorithm.</param>
        public IslandData(ASDb.Curve oCurve, IslandSettings oSettings) : this()
        {
            _Settings = oSettings;
            GetIslands(oCurve);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IslandData"/> class.
        /// </summary>
        /// <param name="AreaOuter">The area of geometry of the islands container.</param>
        /// <param name="AreaInner">The already known area of all islands in the container.</param>
        public IslandData(double AreaOuter, double AreaInner) : this()
        {
            // Data built this way has no object collections filled, and both validity flags stay
            // false.
            _AreaGeometry = AreaOuter;
            _AreaIslands = AreaInner;
            _Code = null;
            _Profile = null;
            _IslandType = 0;
            _ValidTopology = false;
            _ValidData = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IslandData"/> class.
        /// </summary>
        /// <param name="nAreaGeometry">The geometrie area.</param>
        /// <param name="nAreaIslands">The islands area.</param>
        /// <param name="sCode">The code.</param>
        /// <param name="sProfile">The profile.</param>
        /// <param name="nIslandType">Type of the islands.</param>
        /// <param name="oIslands">The identified islands.</param>
        /// <param name="oIdentic">The identified identic areas.</param>
        /// <param name="oExclude">The identified exclude areas.</param>
        /// <param name="lValidData">if set to <c>true</c> data is valid.</param>
        /// <param name="lValidTopology">if set to <c>true</c> topology is valid.</param>
        public IslandData(double nAreaGeometry, double nAreaIslands, string sCode, string sProfile, int nIslandType, ASDb.ObjectIdCollection oIslands, ASDb.ObjectIdCollection oIdentic, ASDb.ObjectIdCollection oExclude, bool lValidData, bool lValidTopology) : this()
        {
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
        /// Removes all identified islands and delete all collected area and topology data.
        /// </summary>
        public void Clear()
        {
            _AreaGeometry = 0d;
            _AreaIslands = 0d;
            _Code = null;
            _Profile = null;
            _IslandType = 0;
            _ValidTopology = false;
            _ValidData = false;
            _Islands.Clear();
            _Exclude.Clear();
            _Identic.Clear();
        }

        #region Islands


        /// <summary>
        /// Gets the islands of the given curve.
        /// </summary>
        /// <param name="oCurve">The curve.</param>
        private void GetIslands(ASDb.Curve oCurve)
        {
            // Fills all results for the curve. Open, null or zero-area curves leave the cleared
            // state, with ValidTopology false. The data counts as valid only when the profile/code
            // record has FLAECHE = "1".
            Common.DataRecord lData;

            // Clear comes first so a repeated call never adds to earlier results.
            Clear();
            if (oCurve != null && oCurve.Closed)
            {
                _AreaGeometry = oCurve.Area;
                if (_AreaGeometry > 0)
                {
                    _ValidTopology = true;
                    _Profile = SelraTix.ScObj.GetScProf(oCurve);
                    _Code = SelraTix.ScObj.GetScCode(oCurve);
                    // The outline falls back to the active profile when its own profile is empty,
                    // matching the fallback used in IsIslandOf.
                    if (_Profile == null || _Profile == "") _Profile = SelraTix.ObjectProfiles.ActiveProfileID;
                    // Exactly the two fields INSEL_KENN and FLAECHE must be returned, and FLAECHE
                    // must equal "1" (area feature). Otherwise only the geometry area is set.
                    if (_Profile != null && _Profile != "" && _Code != null && _Code != "" && (lData = SelraTix.ObjectManager.FieldsGet(_Profile, _Code, new string[] { "INSEL_KENN", "FLAECHE" }, false)) != null && lData.Count == 2 && lData.ContainsKey("FLAECHE") && lData["FLAECHE"] != null && lData["FLAECHE"].ToString() == "1")
                    {
                        _IslandType = Common.Convert.ToInt(lData["INSEL_KENN"]);
                        _ValidData = true;
                        IEnumerable<ASDb.ObjectId> nIslands = null;
                        ASGeo.Point3dCollection oRelevant = null;
                        switch (_Settings.Method)
                        {
                            case IslandSettingsType.UsingWindow:
                                // On-screen window selection only finds objects that are in view,
                                // so the outline is brought into view first.
                                AutoCAD.View.EnsureVisible(oCurve);
                                nIslands = GetPolygons(AutoCAD.Pline.GetPoints(oCurve, _Settings.AngleForSegmentation));
                                break;
                            case IslandSettingsType.UsingOffset:
                                ASDb.DBObject oExtend = null;
                                try
                                {
                                    // The sign flip depends on the winding, so the offset always
                                    // goes to the same side of the outline whichever way it was
                                    // drawn.
                                    ASDb.DBObjectCollection oOffset = oCurve.GetOffsetCurves(AutoCAD.Pline.IsClockwise(oCurve) ? -_Settings.Offset : _Settings.Offset);
                                    if (oOffset.Count > 0)
                                    {
                                        // Only the first offset curve is used; if the offset
                                        // splits into several pieces, the rest are ignored.
                                        oExtend = oOffset[0];
                                        AutoCAD.View.EnsureVisible(oOffset[0] as ASDb.Entity);
                                        if (_Settings.CreateOffsetPlinesForDebug)
                                        {
                                            foreach (ASDb.DBObject o in oOffset)
                                            {
                                                AutoCAD.PlineSegmentCollection col = new AutoCAD.PlineSegmentCollection(o as ASDb.Curve);
                                                col.Closed = true;
                                                col.Draw();
                                            }
                                        }
                                    }
                                    // Disposing the collection here comes before oExtend is used
                                    // below; oExtend still has to be readable there, which the
                                    // IsReadEnabled check tests.
                                    oOffset.Dispose(); oOffset = null;
                                }
                                catch (System.Exception nException)
                                {
                                    string strExeption = nException.Message;
                                    _ValidData = false;
                                }
                                if (oExtend != null && oExtend.IsReadEnabled)
                                {
                                    oRelevant = AutoCAD.Pline.GetPoints(oExtend as ASDb.Curve, _Settings.AngleForSegmentation);
                                    if (_Settings.CreateOffsetPlinesForDebug)
                                    {
                                        AutoCAD.PlineSegmentCollection col = new AutoCAD.PlineSegmentCollection(oRelevant);
                                        col.Closed = true;
                                        col.Draw();
                                    }
                                    oExtend.Dispose(); oExtend = null;
                                }
                                // If the offset fails, oRelevant stays null and GetPolygons
                                // returns an empty array, so no islands are found.
                                nIslands = GetPolygons(oRelevant);
                                break;
                            case IslandSettingsType.UsingFence:
                                try
                                {
                                    List<ASDb.ObjectId> nObjects = new List<ASDb.ObjectId>();
                                    oRelevant = AutoCAD.Pline.GetPoints(oCurve, _Settings.AngleForSegmentation);
                                    AutoCAD.View.EnsureVisible(oCurve);
                                    // Objects fully inside the outline are taken first; the fence
                                    // below only adds objects that cross the outline.
                                    ASEd.PromptSelectionResult oWindow = AutoCAD.Docs.CurrentEd.SelectWindowPolygon(oRelevant, _Filter);
                                    if (oWindow.Status == ASEd.PromptStatus.OK && oWindow.Value.Count > 0) nObjects.AddRange(oWindow.Value.GetObjectIds());
                                    AutoCAD.PlineSegmentCollection col = new AutoCAD.PlineSegmentCollection(oCurve);
                                    oWindow = AutoCAD.Docs.CurrentEd.SelectFence(oRelevant, _Filter);
                                    if (oWindow.Status == ASEd.PromptStatus.OK && oWindow.Value.Count > 0)
                                    {
                                        bool lOk = false;
                                        foreach (ASDb.ObjectId nId in oWindow.Value.GetObjectIds())
                                        {
                                            // The outline itself and ids already found by the
                                            // window selection are skipped.
                                            if (nId != oCurve.ObjectId && !nObjects.Contains(nId))
                                            {
                                                lOk = true;
                                                // Every sampled point of the candidate is tested
                                                // against a collection built from the outline.
                                                ASDb.Curve oCandidate = nId.GetObject(ASDb.OpenMode.ForRead) as ASDb.Curve;
                                                if (oCandidate == null) lOk = false;
                                                else foreach (ASGeo.Point3d oPoint in AutoCAD.Pline.GetPoints(oCandidate, _Settings.AngleForSegmentation))
                                                {
                                                    if (!col.Contains(oPoint))
                                                    {
                                                        lOk = false;
                                                        break;
                                                    }
                                                }
                                                if (lOk) nObjects.Add(nId);
                                            }
                                        }
                                    }
                                    nIslands = nObjects;
                                }
                                catch { }
                                break;
                        }
                        // Count() evaluates the sequence; the outline's own id is skipped in the
                        // loop even if the selection returned it.
                        if (nIslands != null && nIslands.Count() > 0)
                        {
                            AutoCAD.PolygonAreaCollections boundaries = new AutoCAD.PolygonAreaCollections();
                            _AreaIslands = 0;
                            foreach (ASDb.ObjectId nId in nIslands)
                            {
                                if (nId != oCurve.ObjectId)
                                {
                                    ASDb.Curve oCurveIsland = nId.GetObject(ASDb.OpenMode.ForRead) as ASDb.Curve;
                                    if (oCurveIsland != null)
                                    {
                                        // IsIslandOf returns 0 for objects at least as large as
                                        // the outline (identic). Objects returning 3 or more
                                        // become both islands and exclusions, 2 becomes an island
                                        // only, and 1 or less is ignored.
                                        int nCheck = Analyse.Islands.IsIslandOf(_Profile, _Code, _AreaGeometry, _IslandType, oCurveIsland);
                                        if (nCheck == 0) _Identic.Add(nId);
                                        else if (nCheck >= 3)
                                        {
                                            _Islands.Add(nId);
                                            _Exclude.Add(nId);
                                            // The areas are cached per id so they can be summed
                                            // after RemoveNested, once the curve objects have been
                                            // disposed.
                                            boundaries.Add(nId, oCurveIsland.Area);
                                        }
                                        else if (nCheck > 1)
                                        {
                                            _Islands.Add(nId);
                                            boundaries.Add(nId, oCurveIsland.Area);
                                        }
                                    }
                                    // This runs even when the cast gave null, so an id that is not
                                    // a curve reaches Dispose on a null reference.
                                    oCurveIsland.Dispose(); oCurveIsland = null;
                                }
                            }
                            // Nested islands are dropped so that an area lying inside a larger
                            // island is not subtracted twice.
                            if (_Islands.Count > 1) Analyse.Islands.RemoveNested(ref _Islands);
                            if (_Islands.Count > 0)
                            {
                                if (_Islands.Count == 1) AutoCAD.Docs.CurrentEd.WriteMessage("\nEine Insel gefunden\n");
                                else if (_Islands.Count > 1) AutoCAD.Docs.CurrentEd.WriteMessage("\n" + _Islands.Count.ToString() + " Inseln gefunden\n");
                                // Only islands that survived the nesting check are summed.
                                // Exclusions removed as nested do not count either.
                                foreach (ASDb.ObjectId nId in _Islands) _AreaIslands += boundaries[nId];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Selects all SelraTix polygons within the given point collection.
        /// </summary>
        /// <param name="oPoints">The point collection where the SelraTix polygons will be selected.</param>
        private ASDb.ObjectId[] GetPolygons(ASGeo.Point3dCollection oPoints)
        {
            // A null point list, a cancelled or empty selection, or an exception all give an empty
            // array, never null.
            if (oPoints != null)
            {
                try
                {
                    ASEd.PromptSelectionResult oSelection = AutoCAD.Docs.CurrentEd.SelectWindowPolygon(oPoints, _Filter);
                    if (oSelection.Status == ASEd.PromptStatus.OK && oSelection.Value.Count > 0) return oSelection.Value.GetObjectIds();
                }
                catch { }
            }
            return new ASDb.ObjectId[0];
        }

        #endregion
    }

    /// <summary>
    /// Provides island calculation functionality.
    /// </summary>
    public static class Islands
    {
        /// <summary>
        /// Gets or sets a value indicating whether SelraTix Studio should read islands when loading the file.
        /// </summary>
        /// <value>
        /// <c>true</c> if islands are read; otherwise, <c>false</c>.
        /// </value>
        public static bool ReadIslands {
            get => _ReadIslands == 1;
            set => ReadIslandsSet(value);
        }

        /// <summary>
        /// Gets a value indicating whether SelraTix Studio should read islands when loading a file.
        /// </summary>
        /// <returns>1 if islands are read; otherwise, 0.</returns>
        public static int ReadIslandsGet()
        {
            int nReturn = 0;
            // Only a registry value of type int is accepted; any other type or a missing value
            // reads as 0.
            object oValue = SelraTix.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticAnalyseIslands");
            if (oValue != null && oValue.GetType() == typeof(int)) nReturn = System.Convert.ToInt32(oValue);
            return nReturn;
        }

        /// <summary>
        /// Sets whether SelraTix Studio should read islands when loaded.
        /// </summary>
        /// <param name="doRead">if set to <c>true</c> islands are set to be read.</param>
        /// <returns>The state of islands read: 1 for read, 0 for not read.</returns>
        public static int ReadIslandsSet(bool doRead)
        {
            int nReturn = doRead ? 1 : 0;
            // Writes to the registry first and then updates the cached field, so ReadIslands
            // reflects the new state at once.
            SelraTix.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticAnalyseIslands", nReturn);
            _ReadIslands = nReturn;
            return nReturn;
        }

        /// <summary>
        /// Gets the islands of the given curve.
        /// </summary>
        /// <param name="oCurve">The curve to analyse for islands.</param>
        /// <returns>The result as island data object.</returns>
        public static IslandData Get(ASDb.Curve oCurve)
        {
            return new IslandData(oCurve);
        }
 
        /// <summary>
        /// Gets the islands of the given curve, using a specified IslandSettings object.
        /// </summary>
        /// <param name="oCurve">The curve to analyse for islands.</param>
        /// <param name="oSettings">The settings for islands algorithm.</param>
        /// <returns>
        /// The result as island data object.
        /// </returns>
        public static IslandData Get(ASDb.Curve oCurve, IslandSettings oSettings)
        {
            return new IslandData(oCurve, oSettings);
        }

        /// <summary>
        /// Gets the area value of the given curve. If SelraTix settings for calculating islands are set to true, the returned value
        /// will be the difference of area minus the area of all islands.
        /// </summary>
        /// <param name="oCurve">The curve.</param>
        /// <returns>The area of the effective geometry.</returns>
        public static double GetArea(ASDb.Curve oCurve)
        {
            // Uses the global settings. Invalid outlines give 0, and invalid data gives the plain
            // geometry area.
            return new IslandData(oCurve).Area;
        }
        
        /// <summary>
        /// Compares the specified curve with the specified values to determine which area the island has: 0 = undefined,identic area, 
        /// 1 = island of this area, 2 = island to absolute area, 3 = exclusion area, -1 = possible error, -2 = curve is invalid  
        /// </summary>
        /// <param name="strThisProf">The SelraTix profile of the comparing area.</param>
        /// <param name="strThisCode">The SelraTix code of the comparing area.</param>
        /// <param name="reaThisArea">The area of the geometry to compare with oCurve.</param>
        /// <param name="intThisIslandType">The island type of the polygon with the given profile and code ( -1 = default island (inherit from SelraTix profile), 0 = repair island, 1 = island).</param>
        /// <param name="oCurve">The curve to check.</param>
        /// <returns>
        /// The result
        /// </returns>
        public static int IsIslandOf(string strThisProf, string strThisCode, double reaThisArea, int intThisIslandType, ASDb.Curve oCurve)
        {
            // Areas are compared after rounding to 4 decimals. An object that is not strictly
            // smaller than the outline, for example 100.00001 against 100.00002, returns 0 and is
            // treated as identic.
            if (oCurve == null) return -2;
            else if (System.Math.Round(reaThisArea, 4) > System.Math.Round(oCurve.Area, 4))
            {
                int nReturn = -1;
                string strProf = SelraTix.ScObj.GetScProf(oCurve), strCode = SelraTix.ScObj.GetScCode(oCurve);
                // Unlike the outline in GetIslands, only a null profile falls back; an empty
                // profile then fails the check below and returns -1.
                if (strProf == null) strProf = SelraTix.ObjectProfiles.ActiveProfileID;
                Common.DataRecord lData;
                if (strProf != null && strProf != "" && strCode != null && strCode != "" && (lData = SelraTix.ObjectManager.FieldsGet(strProf, strCode, new string[] { "INSEL_KENN", "FLAECHE" }, false)) != null && lData.Count == 2 && lData.ContainsKey("FLAECHE") && lData["FLAECHE"] != null && lData["FLAECHE"].ToString() == "1")
                {
                    int nOvlType = SelraTix.ScObj.GetOvlType(oCurve);
                    // For island type 1, overlay 0 gives 2 and overlay 2 gives 3. Overlay 3 gives
                    // 3 only for the same profile and code, otherwise 1. Any other overlay type,
                    // including -1, keeps -1.
                    if (intThisIslandType == 1) switch (nOvlType)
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
                                nReturn = strThisProf == strProf && strThisCode == strCode ? 3 : 1;
                                break;
                        }
                    else
                    {
                        // For the same profile and code, island type 0 with overlay 1 gives 1;
                        // everything else gives 4, which callers treat like 3 (island and
                        // exclusion).
                        if (strThisProf == strProf && strThisCode == strCode) nReturn = intThisIslandType == 0 && nOvlType == 1 ? 1 : 4;
                        else switch (nOvlType)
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
                return nReturn;
            }
            else return 0;
        }

        /// <summary>
        /// Removes objects from the given collection that are nested in other objects or a part of the corresponding portfolio of other objects.
        /// Nested objects (where one geometry inside the other geometry) shouldn´t exist because SelraTix defines holes from nested islands.
        /// </summary>
        /// <param name="lstIslands">The islands analysis object.</param>
        public static void RemoveNested(ref ASDb.ObjectIdCollection lstIslands)
        {
            // Keeps the largest curve and drops every curve whose sampled points lie inside it. It
            // repeats with the next largest remaining curve, so only the outermost curves are
            // kept, in order of decreasing area.
            if (lstIslands.Count > 1)
            {
                List<ASDb.ObjectId> nResults = new List<ASDb.ObjectId>();
                List<ASDb.Curve> oCurves = new List<ASDb.Curve>();
                foreach (ASDb.ObjectId nIsland in lstIslands) oCurves.Add(nIsland.GetObject(ASDb.OpenMode.ForRead) as ASDb.Curve);
                // Sorted by descending area, because only a larger curve can contain a smaller
                // one.
                oCurves.Sort((o1, o2) => -o1.Area.CompareTo(o2.Area));
                ASDb.Curve oComplete = oCurves[0];
                nResults.Add(oComplete.ObjectId);
                oCurves.Remove(oComplete);
                while (oCurves.Count > 0)
                {
                    // Both outlines are sampled with an angle step of 1 for the containment test.
                    ASGeo.Point3dCollection oPoints = AutoCAD.Pline.GetPoints(oComplete, 1);
                    ASDb.Curve[] oRemovable = oCurves.ToArray();
                    foreach (ASDb.Curve isl in oRemovable)
                        if (AutoCAD.Points.Contains(oPoints, AutoCAD.Pline.GetPoints(isl, 1)))
                        {
                            oCurves.Remove(isl);
                            isl.Dispose();
                        }
                    if (oCurves.Count > 0)
                    {
                        oComplete.Dispose(); oComplete = null;
                        oComplete = oCurves[0];
                        oCurves.Remove(oComplete);
                        nResults.Add(oComplete.ObjectId);
                    }
                }
                if (oComplete != null)
                {
                    oComplete.Dispose(); oComplete = null;
                }
                lstIslands.Clear();
                foreach (ASDb.ObjectId nId in nResults) lstIslands.Add(nId);
            }
        }

        #region fields

        /// <summary>
        /// Initialised once from the registry when the class is first used; later changes go
        /// through ReadIslandsSet.
        /// </summary>
        private static int _ReadIslands = ReadIslandsGet();

        #endregion fields

    }
}
