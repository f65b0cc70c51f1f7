/*
 * Takes a snapshot of a curve's geometry (id, area, closed flag, length, segments, extents and
 * vertices) and compares two snapshots for containment, equal size and equal vertices.
 * PlineGeometryDataCollection looks snapshots up by ObjectId and falls back to
 * PlineGeometryData.Null when none matches.
 */
using System.Collections.Generic;
using System.Linq;

using acDBEntities = Autodesk.AutoCAD.DatabaseServices;
using acDBMgd = Autodesk.AutoCAD.DatabaseServices;
using acGeom = Autodesk.AutoCAD.Geometry;


namespace braraVia.AutoCAD
{

    /// <summary>
    /// Property setters are private, so values come only from FromCurve or Null. Null gives empty
    /// collections instead of the null ones a default struct would hold.
    /// </summary>
    public struct PlineGeometryData
    {
        #region statics
        public static PlineGeometryData Null
        {
            get
            {
                PlineGeometryData oRes = new PlineGeometryData();
                oRes.Area = 0;
                oRes.Extents = new acDBMgd.Extents3d();
                oRes.Length = 0;
                oRes.ObjectId = acDBMgd.ObjectId.Null;
                oRes.Points = new acGeom.Point3dCollection();
                oRes.Segments = new PlineSegmentCollection();
                return oRes;
            }
        }
        #endregion statics
        
        public acDBMgd.ObjectId ObjectId { get; private set; }

        public double Area { get; private set; }

        public acDBMgd.Extents3d Extents { get; private set; }

        public bool Closed { get; private set; }
        
        public double Length { get; private set; }

        public PlineSegmentCollection Segments { get; private set; }

        public acGeom.Point3dCollection Points { get; private set; }
        
        
        
        
        /// <summary>
        /// Length is the distance along the curve at EndParam, which is its full length from the
        /// start point.
        /// </summary>
        private PlineGeometryData(acDBEntities.Curve oCurve)
            : this()
        {
            this.ObjectId = oCurve.ObjectId;
            this.Area = oCurve.Area;
            this.Closed = oCurve.Closed;
            this.Length = oCurve.GetDistanceAtParameter( oCurve.EndParam);
            this.Segments = new PlineSegmentCollection(oCurve);
            this.Extents = this.Segments.Extents;
            this.Points = Segments.GetVertices(-0.5);
        }
        
        public static PlineGeometryData FromCurve(acDBEntities.Curve oCurve)
        {
            return new PlineGeometryData(oCurve);
        }

        /// <summary>
        /// Cheap tests come first: a smaller area, or extents not inside these extents, rule out
        /// containment. Next, an inner point of the other's vertices and midpoints must lie inside
        /// these segments. If area and length are exactly equal, the vertex sets are compared, and
        /// the smaller set must be a subset of the larger. Otherwise every vertex and midpoint of
        /// the other must lie inside.
        /// </summary>
        public bool Contains(PlineGeometryData oOther)
        {
            if (this.Area < oOther.Area) return false;
            if (!braraVia.AutoCAD.Points.Contains(this.Extents, oOther.Extents)) return false;
            
            
            acGeom.Point3d[] arrPoints;
            bool doContain = false;
            PlineSegmentCollection oColSegs = this.Segments;
            arrPoints = braraVia.AutoCAD.Points.ToArray(this.Points);
            doContain = oColSegs.Contains(braraVia.AutoCAD.Points.Innerpoint(braraVia.AutoCAD.Points.ToArray(oOther.Segments.VerticesAndMids))); 
            if (!doContain) return false;
            if (this.Area == oOther.Area && this.Length == oOther.Length)
            {
                if (this.Points.Count < oOther.Points.Count) 
                    doContain = arrPoints.All(p => oOther.Points.Contains(p));
                else 
                    doContain = braraVia.AutoCAD.Points.ToArray(oOther.Points).All(p => arrPoints.Contains(p));
            }
            else doContain = braraVia.AutoCAD.Points.ToArray(oOther.Segments.VerticesAndMids).All(p => oColSegs.Contains(p));
            return doContain;
        }

        /// <summary>
        /// Rounds both values to 4 decimals before comparing; for example, areas 10.00004 and
        /// 10.00001 both become 10.0000 and count as equal.
        /// </summary>
        public bool SameSizeAs(PlineGeometryData oOther)
        {
            int nPrecision = 4;
            return	 System.Math.Round(this.Area, nPrecision) == System.Math.Round(oOther.Area, nPrecision) 
				  && System.Math.Round(this.Length, nPrecision) == (System.Math.Round(oOther.Length, nPrecision));
        }

        /// <summary>
        /// True when the sizes match, the vertex counts are equal and every vertex of oOther occurs
        /// in this; foundDiff is true when no differing vertex was found. Repeated vertices are not
        /// counted, so this is a set check.
        /// </summary>
        public bool SameGeometryAs(PlineGeometryData oOther)
        {
            if (this.SameSizeAs(oOther) && this.Points.Count == oOther.Points.Count)
            {
                bool foundDiff = true;
                foreach (acGeom.Point3d oPoint in oOther.Points)
                {
                    if (!this.Points.Contains(oPoint))
                    { 
                        foundDiff = false;
                        break;
                    }
                }
                return foundDiff;
            }
            else return false;
        }
    }

    public class PlineGeometryDataCollection : List<PlineGeometryData> 
    {
        /// <summary>
        /// Returns the first snapshot with the given id, or PlineGeometryData.Null when the list is
        /// empty or holds no match.
        /// </summary>
        public PlineGeometryData this[acDBMgd.ObjectId nObj]
        {
            get
            {             
                if (this.Count > 0 && this.Any(oItem => oItem.ObjectId == nObj)) 
                     return this.Cast<PlineGeometryData>().Where(oItem => oItem.ObjectId == nObj).FirstOrDefault();
                return PlineGeometryData.Null;
            }
        }
    }

}
