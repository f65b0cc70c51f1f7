/*
 * Holds a snapshot of a curve's geometry (object id, area, closed flag, length, segment
 * collection, extents and vertices), taken once when built from a curve, and compares two
 * snapshots by containment, rounded size or shared vertices. Extents and vertices come from the
 * segment collection, so they reflect that collection's view of the curve. A list of snapshots can
 * be looked up by object id, falling back to the empty Null snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.Geometry;
using ACets = Teigha;
using ADB = Teigha.DatabaseServices;
using ADE = Teigha.DatabaseServices;

namespace braraVia.AutoCAD
{
    public struct PlineGeometryData
    {
        private PlineGeometryData(ADE.Curve oCurve)
            : this()
        {
            ObjectId = oCurve.ObjectId;
            Area = oCurve.Area;
            Closed = oCurve.Closed;
            // Total curve length, read as the distance from the start to the end parameter.
            Length = oCurve.GetDistanceAtParameter(oCurve.EndParam);
            Segments = new PlineSegmentCollection(oCurve);
            // Segments must be assigned before these two lines, since both read from it.
            Extents = Segments.Extents;
            Points = Segments.GetVertices();
        }
        public static PlineGeometryData Null
        {
            get
            {
                // Empty collections rather than null, so callers can read counts or extents of a
                // missing entry without extra checks.
                return new PlineGeometryData()
                {
                    Area = 0,
                    Extents = new ADB.Extents3d(),
                    Length = 0,
                    ObjectId = ADB.ObjectId.Null,
                    Points = new Point3dCollection(),
                    Segments = new PlineSegmentCollection()
                };
            }
        }
        public ADB.ObjectId ObjectId { get; private set; }
        public double Area { get; private set; }
        public ADB.Extents3d Extents { get; private set; }
        public bool Closed { get; private set; }
        public double Length { get; private set; }
        public PlineSegmentCollection Segments { get; private set; }
        public Point3dCollection Points { get; private set; }

        public static PlineGeometryData FromCurve(ADB.Curve oCurve)
        {
            return new PlineGeometryData(oCurve);
        }
        public Boolean Contains(PlineGeometryData oOther)
        {
            Point3d[] arrPoints;
            PlineSegmentCollection segments;
            // Cheap rejections run first: a smaller area, or extents that do not hold the other's
            // extents, end the test before any point checks.
            if (Area < oOther.Area)
            {
                return false;
            }
            else
            {
                if (!braraVia.AutoCAD.Points.Contains(Extents, oOther.Extents))
                {
                    return false;
                }
                else
                {
                    segments = this.Segments;
                    arrPoints = braraVia.AutoCAD.Points.ToArray(this.Points);
                    // An inner point derived from the other's vertices and segment midpoints must
                    // lie within this outline, or the result is false.
                    bool flag = segments.Contains(braraVia.AutoCAD.Points.Innerpoint(braraVia.AutoCAD.Points.ToArray(oOther.Segments.VerticesAndMids)));
                    bool flag1 = flag;
                    if (!flag1)
                    {
                        return false;
                    }
                    else
                    {
                        // Equal area and length compare vertices exactly: when this has fewer
                        // vertices, each of its vertices must appear in the other; otherwise each
                        // of the other's vertices must appear here.
                        if (Area == oOther.Area && Length == oOther.Length)
                        {
                            if (this.Points.Count < oOther.Points.Count)
                            {
                                flag = arrPoints.All<Point3d>((Point3d p) => oOther.Points.Contains(p));
                            }
                            else
                            {
                                flag = braraVia.AutoCAD.Points.ToArray(oOther.Points).All<Point3d>((Point3d p) => arrPoints.Contains<Point3d>(p));
                            }
                        }
                        else
                        {
                            // Different size: every vertex and segment midpoint of the other must
                            // lie within this outline.
                            flag = (braraVia.AutoCAD.Points.ToArray(oOther.Segments.VerticesAndMids)).All<Point3d>((Point3d p) => segments.Contains(p));
                        }
                        return flag;
                    }
                }
            }
        }
        public Boolean SameSizeAs(PlineGeometryData oOther)
        {
            // Rounding to 4 decimals treats, say, 12.34561 and 12.34564 as equal (both become
            // 12.3456).
            int nRound = 4;
            return Math.Round(this.Area, nRound) == Math.Round(oOther.Area, nRound) && Math.Round(this.Length, nRound) == Math.Round(oOther.Length, nRound);
        }
        public Boolean SameGeometryAs(PlineGeometryData oOther)
        {
            // Requires equal rounded size and equal vertex count, then checks that every vertex of
            // the other appears in this one.
            if (this.SameSizeAs(oOther) && this.Points.Count == oOther.Points.Count)
            {
                Boolean bSame = true;
                foreach (Point3d pt in oOther.Points)
                {
                    if (!this.Points.Contains(pt))
                    {
                        bSame = false;
                        break;
                    }
                }
                return bSame;
            }
            else
            {
                return false;
            }
        }
    }
    public class PlineGeometryDataCollection : List<PlineGeometryData>
    {
        public PlineGeometryData this[ADB.ObjectId nObj]
        {
            get
            {
                // When several entries share the id, the first one in list order is returned; when
                // none match, the Null snapshot is returned.
                if (this.Count > 0
                    && this.Any(oItem => oItem.ObjectId == nObj))
                {
                    return this.Cast<PlineGeometryData>().Where(oItem => oItem.ObjectId == nObj).FirstOrDefault();
                }
                else
                {
                    return PlineGeometryData.Null;
                }
            }
        }
    }
}
