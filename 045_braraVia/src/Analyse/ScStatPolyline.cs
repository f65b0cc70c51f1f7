/*
 * Captures a curve's closed flag, length and vertex count once, at construction, so later reads do
 * not open the entity again. The type is set to line, and subclasses such as ScStatPolygon
 * overwrite it after this constructor runs.
 */
using braraVia.AutoCAD;
using braraVia.SelraTix;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using System;

namespace braraVia.Analyse {
    /*
     * a statistic polyline is a statistic geometry with additional polyline specific information for bricscad
     * and an object specific collection of properties
     */

    public class ScStatPolyline : ScStatGeometry {
        private bool _Closed = false;
        private double _Length = 0.0;
        private int _NumberOfVertices = 0;

        public ScStatPolyline(Entity oEnt)
            : base(oEnt) {
            Curve oCurve = oEnt as Curve;
            _Closed = oCurve.Closed;
            // The distance at the end parameter is the length along the whole curve from its
            // start.
            _Length = oCurve.GetDistanceAtParameter(oCurve.EndParam);
            _NumberOfVertices = Pline.NumberOfVertices(oEnt as Curve);
            _Type = GeometryType.ggtLine;
        }

        public bool Closed {
            get { return _Closed; }
        }

        public double Length {
            get { return _Length; }
        }

        public int NumberOfVertices {
            get { return _NumberOfVertices; }
        }
    }
}
