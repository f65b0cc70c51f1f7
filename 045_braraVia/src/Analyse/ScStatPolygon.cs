/*
 * Holds the statistic data for one closed area geometry: its overlay type, its island data and its
 * count of geometry errors. The constructor starts the island data from the curve's own area with
 * no islands. It counts errors only when Statistic.ReadErrors is set.
 * ScStatisticObjs.UpdateIslands later replaces the island data through Update(IslandData), and
 * UpdatePolygons recounts errors through Update(Curve). The text properties turn these values into
 * display strings.
 */
using braraVia.AutoCAD;
using braraVia.SelraTix;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using System;

namespace braraVia.Analyse {
    /*
     * a statistic polygon is a statistic polyline with additional polygon specific information for
     * islands and error count
     */

    public class ScStatPolygon : ScStatPolyline {
        private IslandData _Islands;
        private int _NumberOfErrors = 0;
        private int _OvlType = 0;

        public ScStatPolygon(Entity oEnt)
            : base(oEnt) {
            // Runs after the ScStatPolyline constructor, so it overwrites the line type set there.
            _Type = GeometryType.ggtArea;
            _OvlType = ScObj.GetOvlType(oEnt);
            // The second value is the island area; it stays zero until UpdateIslands supplies the
            // real islands.
            _Islands = new IslandData((oEnt as Curve).Area, 0.0);
            if (Statistic.ReadErrors)
                Update(oEnt as Curve);
        }

        public double Area {
            get { return _Islands.AreaGeometry; }
        }

        public double AreaReal {
            get { return _Islands.Area; }
        }

        public int NumberOfIslands {
            get { return _Islands.Islands == null ? 0 : _Islands.Islands.Count; }
        }

        public int NumberOfIdentical {
            get { return _Islands.Identic == null ? 0 : _Islands.Identic.Count; }
        }

        public int NumberOfErrors {
            get { return _NumberOfErrors; }
        }

        public string ListOfIslands {
            get {
                string ret = "";
                if (_Islands.Islands != null && _Islands.Islands.Count > 0) {
                    // Each handle is written in upper-case hex followed by a space, so handles
                    // 0x2A and 0x1F0 give "2A 1F0 ". With no islands the result is an empty
                    // string.
                    foreach (ObjectId oObj in _Islands.Islands)
                        ret += oObj.Handle.Value.ToString("X") + " ";
                }
                return ret;
            }
        }

        public string ListOfIdentical {
            get {
                string ret = "";
                if (_Islands.Identic != null && _Islands.Identic.Count > 0) {
                    foreach (ObjectId oObj in _Islands.Identic)
                        ret += oObj.Handle.Value.ToString("X") + " ";
                }
                return ret;
            }
        }

        public int OvlType {
            get { return _OvlType; }
        }

        public string TextIslandType {
            get {
                if (_Type != GeometryType.ggtArea)
                    return "";
                else
                    return ScObj.GetOvlText(_OvlType);
            }
        }

        public string TextValidPolygon {
            get {
                // An error count above zero is reported even when error reading is off. The
                // not-checked text appears only with zero errors and ReadErrors false.
                if (_NumberOfErrors > 0)
                    return _NumberOfErrors.ToString() + " Fehler";
                else if (!Statistic.ReadErrors)
                    return "nicht geprüft";
                else
                    return "gültig";
            }
        }

        public void Update(IslandData oData) {
            _Islands = oData;
        }

        public void Update(Curve oCurve, bool doHighlight = false) {
            // Both branches keep only the error count. The highlighting branch goes through
            // PlineErrorMarkerCollection.Add with the statistic's cross and double block
            // definitions.
            if (doHighlight)
                _NumberOfErrors = PlineErrorMarkerCollection.Add(oCurve, Statistic.BlockDefCrosses, Statistic.BlockDefDoubles).NumberOfErrors;
            else
                _NumberOfErrors = new PlineErrorData(oCurve).NumberOfErrors;
        }
    }
}
