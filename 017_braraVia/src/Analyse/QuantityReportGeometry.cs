/*
 * Wraps one validated drawing object (ScObj) together with the polyline geometry read from the
 * drawing, and works out its length, gross area and net area after subtracting islands. The
 * constructor opens the object through the caller's transaction and fills either the geometry and
 * centroid or only the insertion point. Containment tests and RemoveNested work together:
 * candidate geometries that this one contains are reduced to its outermost islands. AsRecord and
 * AsMapData then flatten the result into DataRecords.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using braraVia.Common;

namespace braraVia.Analyse
{
    public class QuantityReportGeometry
    {
        #region member defs
        /// <summary>
        /// Assigned only in the constructor's polyline branch, so symbols and objects with a failed
        /// validation keep it null, and members that read it without checking IsPolyline expect a
        /// polyline.
        /// </summary>
        private PlineGeometryData _Geometry;
        private ScObj _ScObj;
        #endregion

        #region properties
        /// <summary>
        /// Geometric area
        /// </summary>
        public double AreaByGeometry
        {
            get
            {
                // Non-polylines report zero without reading _Geometry.
                if (_ScObj.IsPolyline)
                {
                    return _Geometry.Area;
                }

                return 0d;
            }
        }

        public double AreaByIslands
        {
            get
            {
                // Subtracts each island's own net area, so nested islands alternate: an outer area
                // of 100 with an island of 30 that itself has an island of 10 gives 30 - 10 = 20
                // for the island and 100 - 20 = 80 here.
                return _Geometry.Area - AreaOfIslands;
            }
        }

        public double AreaOfIslands
        {
            get
            {
                // Sums the islands' net areas, not their gross areas; with no islands the result
                // is zero.
                if (HasIslands)
                    return Islands.Sum(oItem => oItem.AreaByIslands);

                return 0d;
            }
        }

        /// <summary>
        /// The centroid of the curve for polylines, or the position of a point or block reference
        /// for symbols; any other object leaves the default Point3d.
        /// </summary>
        public Point3d Center
        {
            get;
            private set;
        }

        public bool Closed
        {
            get
            {
                return _Geometry.Closed;
            }
        }

        public override bool Equals(object obj)
        {
            // Two wrappers are equal when they refer to the same drawing ObjectId, whatever their
            // computed state.
            return obj is QuantityReportGeometry && _ScObj.ObjectId == ((QuantityReportGeometry)obj)._ScObj.ObjectId;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public QuantityReportGeometries Exclude
        {
            get
            {
                return _Exclude;
            }
        }
        public PlineGeometryData Geometry
        {
            get
            {
                return _Geometry;
            }
        }

        public bool HasIslands
        {
            get
            {
                return _Islands.Count > 0;
            }
        }

        public QuantityReportGeometries Identic
        {
            get
            {
                return _Identic;
            }
        }

        public QuantityReportGeometries Islands
        {
            get
            {
                return _Islands;
            }
        }

        public string IslandsHandlesAsString
        {
            get
            {
                // Handles are written in hexadecimal and separated by single spaces, for example
                // "1A3 2F0"; with no islands the result is an empty string.
                return HasIslands ? string.Join(" ", Islands.Select(oItem => oItem.ScObj.ObjectId.Handle.Value.ToString("X")).ToArray()) : "";
            }
        }

        public bool IsSubtractFromIsland
        {
            get
            {
                return IsValidPolygon && _ScObj.OvlSubtractFromIsland;
            }
        }

        public bool IsSubtractFromOverlay
        {
            get
            {
                return IsValidPolygon && _ScObj.OvlSubtractFromOverlay;
            }
        }

        public bool IsValid
        {
            get
            {
                // Needs a successful validation plus one usable shape: a valid polygon, a valid
                // polyline, or a valid symbol or PPO.
                return ScObj.ValidationState == ScDataState.Ok &&
                        ((IsValidPolygon || IsValidPolyline) ||
                        _ScObj.IsValidSymbolOrPPO);
            }
        }

        public bool IsValidPolygon
        {
            get
            {
                // A polygon must have positive length and area, be closed and carry polygon
                // topology; an open curve with area still fails.
                return _Geometry.Length > 0d && _Geometry.Area > 0d && _Geometry.Closed && _ScObj.Topology == GeometryType.Polygon;
            }
        }
        public bool IsValidPolyline
        {
            get
            {
                // At least two vertices are needed, so a single-vertex polyline is rejected.
                return _ScObj.Topology == GeometryType.Polyline && _ScObj.IsPolyline && _Geometry.Segments.NumberOfVertices > 1;
            }
        }

        public double Length
        {
            get
            {
                if (_ScObj.IsPolyline)
                {
                    return _Geometry.Length;
                }

                return 0d;
            }
        }

        public ScObj ScObj
        {
            get
            {
                return _ScObj;
            }
        }

        #endregion

        #region internal members
        /// <summary>
        /// RemoveNested fills Islands and Exclude; Identic is only created here and exposed for
        /// other code to fill.
        /// </summary>
        private QuantityReportGeometries _Islands = new QuantityReportGeometries();
        private QuantityReportGeometries _Identic = new QuantityReportGeometries();
        private QuantityReportGeometries _Exclude = new QuantityReportGeometries();
        #endregion

        #region ctor's
        public QuantityReportGeometry(Transaction _Trans, ScObj oScObj)
        {
            _ScObj = oScObj;

            // Only objects that passed validation are read. Polylines take precedence over
            // symbols, and anything else is left with no geometry.
            if (oScObj.ValidationState == ScDataState.Ok && oScObj.IsPolyline)
            {
                using (DBObject oDBObject = _Trans.GetObject(oScObj.ObjectId, OpenMode.ForRead))
                {
                    // A non-curve object yields null here, and that null is what gets handed to
                    // FromCurve.
                    Curve oCurve = oDBObject as Curve;
                    _Geometry = PlineGeometryData.FromCurve(oCurve);
                    Center = _Geometry.Segments.Centroid;
                }
            }
            else if (oScObj.ValidationState == ScDataState.Ok && oScObj.IsSymbol)
            {
                using (DBObject oDBObject = _Trans.GetObject(oScObj.ObjectId, OpenMode.ForRead))
                {
                    // Only points and block references supply a position; other symbol entities
                    // keep the default Center.
                    if (oDBObject is DBPoint)
                        Center = ((DBPoint)oDBObject).Position;
                    else if (oDBObject is BlockReference)
                        Center = ((BlockReference)oDBObject).Position;
                }
            }
        }
        #endregion

        #region public methodes
        public DataRecord AsRecord()
        {
            DataRecord oRecord = new DataRecord();
            // The record holds the ObjectId, codes, length, gross and net area, island ids and
            // overlay type under short keys.
            oRecord.Add("OBJ", ScObj.ObjectId);
            oRecord.Add("CODE", ScObj.ScData.Code);
            oRecord.Add("PROF", ScObj.ScData.Prof);
            oRecord.Add("LEN", Geometry.Length);
            oRecord.Add("ARE", AreaByGeometry);
            oRecord.Add("ARI", AreaByIslands);
            oRecord.Add("ISL", Islands.Select(oItem => oItem.ScObj.ObjectId));
            oRecord.Add("OVL", ScObj.OvlType);
            return oRecord;
        }
        public DataRecord AsMapData()
        {
            DataRecord oRecord = new DataRecord();
            // The Id is always set, so an invalid object still yields a record, but one with no
            // fields and no table.
            oRecord.Id = _ScObj.ObjectId.OldIdPtr.ToInt64();

            if (IsValid)
            {
                oRecord.Add("OBJID", ScObj.Handle);
                oRecord.Add("SC_NUMMER", _ScObj.Number);
                oRecord.Add("SCHLUESSEL", ScObj.ScData.Code);
                oRecord.Add("PROF_ID", ScObj.ScData.Prof);
                oRecord.Add("PROF_NAME", ScObj.ScData.ProfName);
                oRecord.Add("CODE_SC7", ScObj.ScData.Comb);
                oRecord.Add("TYPUS", ScObj.Name);
                oRecord.Add("LEG1", ScObj.Legend1);
                oRecord.Add("LEG2", ScObj.Legend2);
                oRecord.Add("WERT1", ScObj.Value1);
                oRecord.Add("WERT2", ScObj.Value2);
                oRecord.Add("WERT3", ScObj.Value3);

                // The table is chosen by successive assignment: symbols first, then a valid
                // polyline or polygon overrides it, because those checks come later.
                if (_ScObj.IsValidSymbolOrPPO)
                {
                    oRecord.Table = "SCNT_SYMBOLE";
                }
                if (IsValidPolyline)
                {
                    oRecord.Table = "SCNT_MARKIERUNGEN";
                    oRecord.Add("LAENGE", Geometry.Length);
                }
                else if (IsValidPolygon)
                {
                    oRecord.Table = "SCNT_FLAECHEN";
                    oRecord.Add("FLAECHEM", AreaByIslands);
                    // The same net area is also stored divided by 10000, so 25000 gives 2.5.
                    oRecord.Add("FLAECHEQ", AreaByIslands / 10000d);
                    oRecord.Add("UEBERLAGERUNG", ScObj.OvlType.ToString());
                   
                    // Islands are listed by their hexadecimal handles.
                    oRecord.Add("INSEL_LISTE", _Islands.Select(oItem => oItem.ScObj.ObjectId.Handle.Value.ToString("X")));
                }
            }
            return oRecord;
        }
        #endregion

        #region private methodes
        private bool CheckForAnalyse(QuantityReportGeometry oOther)
        {
            // Rules out comparing an object with itself and requires this gross area to be at
            // least the other's; non-polylines count as zero area here.
            return ScObj.ObjectId != oOther.ScObj.ObjectId && AreaByGeometry >= oOther.AreaByGeometry;
        }
        public bool ContainsCompetitor(QuantityReportGeometry oOther)
        {
            // Cheap id and area checks run first, so the geometric containment test is skipped
            // when they fail.
            return CheckForAnalyse(oOther) && Geometry.Contains(oOther.Geometry);
        }
        public bool ContainsOverlay(QuantityReportGeometry oOther)
        {
            // An overlay also needs the same Comb code, unless the contained object is an
            // exclusion, which always qualifies.
            return ContainsCompetitor(oOther) && (ScObj.ScData.Comb == oOther.ScObj.ScData.Comb || oOther.ScObj.IsExclusion);
        }

        public void RemoveNested(QuantityReportGeometries lstIslands)
        {
            if (lstIslands.Count > 0)
            {
                // Sorts the caller's list in place, largest first, so every pick below is the
                // largest remaining candidate.
                lstIslands.Sort((o1, o2) => { return o2.AreaByGeometry.CompareTo(o1.AreaByGeometry); });
                QuantityReportGeometry oCurrent = lstIslands[0];
                lstIslands.Remove(oCurrent);
                Islands.Add(oCurrent);
                if (oCurrent.ScObj.IsExclusion)
                    Exclude.Add(oCurrent);

                
                    while (lstIslands.Count > 0)
                    {
                        // Drops every candidate that the island just taken contains, leaving only
                        // candidates outside it. For candidates A(50) containing B(20), and a
                        // separate C(10): A is taken, B is dropped, then C is taken, so the
                        // islands are A and C.
                        lstIslands.Replace(lstIslands.FindAll(oSubItem => !oCurrent.Geometry.Contains(oSubItem.Geometry)));
                        if (lstIslands.Count > 0)
                        {
                            oCurrent = lstIslands[0];
                            lstIslands.Remove(oCurrent);
                            Islands.Add(oCurrent);
                            if (oCurrent.ScObj.IsExclusion)
                                Exclude.Add(oCurrent);
                        }
                    }
            }
        }
        #endregion
    }
}
