using braraVia.AutoCAD;
using braraVia.SelraTix;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Exception = Autodesk.AutoCAD.Runtime.Exception;
using System;

namespace braraVia.Analyse {
    /*
     * a statistic point is a statistic geometry with additional point specific information for bricscad
     */

    public class ScStatPoint : ScStatGeometry {

        /// <summary>
        /// Adds no data of its own and only sets the geometry type to point.
        /// </summary>
        public ScStatPoint(Entity oEnt)
            : base(oEnt) {
            _Type = GeometryType.ggtPoint;
        }
    }
}
