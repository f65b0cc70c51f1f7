/*
 * PlineGeometry holds a segment collection with a topology (line or polygon), a ring role
 * (exterior or interior) and an optional parent ring, and every setter re-runs CheckSegments to
 * keep them consistent. A polygon with more than two segments is closed and turned so that
 * exterior rings do not run clockwise and interior rings do, while a line is never left interior.
 * PlineGeometryData is a snapshot of a curve's id, area, length, closed flag, segments and
 * vertices, with comparisons that test whether one snapshot contains or matches another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
  public class PlineGeometry
  {
    private PlineGeometry _Parent;
    private PlineSegmentCollection _Segments;
    private PlineGeometryType _Topology;
    private PlineGeometryRingType _Type;

    public PlineGeometry Parent { get { return _Parent; } set { SetParent(value); } }
    /// <summary>
    /// Copies the given segments into the existing collection instead of swapping the reference.
    /// </summary>
    public PlineSegmentCollection Segments { get { return _Segments; } set { _Segments.ReplaceWith(value); CheckSegments(); } }
    public PlineGeometryType Topology { get { return _Topology; } set { _Topology = value; CheckSegments(); } }
    public PlineGeometryRingType Type { get { return _Type; } set { _Type = value; CheckSegments(); } }

    public PlineGeometry()
    {
      _Parent = null;
      _Segments = new PlineSegmentCollection();
      _Topology = PlineGeometryType.Line;
      _Type = PlineGeometryRingType.Exterior;
    }

    public PlineGeometry(IEnumerable<PlineSegment> lstSegments) : this()
    {
      _Segments.ReplaceWith(lstSegments);
      CheckSegments();
    }

    /// <summary>
    /// A null exterior gives the same result as the plain constructor; a non-null one forces an
    /// interior polygon ring.
    /// </summary>
    public PlineGeometry(IEnumerable<PlineSegment> lstSegments, PlineGeometry exterior) : this()
    {
      if (exterior == null)
        _Type = PlineGeometryRingType.Exterior;
      else
      {
        _Parent = exterior;
        _Topology = PlineGeometryType.Polygon;
        _Type = PlineGeometryRingType.Interior;
      }
      _Segments.ReplaceWith(lstSegments);
      CheckSegments();
    }

    /// <summary>
    /// Clearing the parent makes the ring exterior again but keeps a polygon topology.
    /// </summary>
    public void SetParent(PlineGeometry exterior)
    {
      // Giving a parent turns a line into a polygon.
      if (exterior != null && _Topology == PlineGeometryType.Line) _Topology = PlineGeometryType.Polygon;
      _Parent = exterior;
      _Type = exterior == null ? PlineGeometryRingType.Exterior : PlineGeometryRingType.Interior;
      CheckSegments();
    }

    /// <summary>
    /// Example: an interior polygon of four counter-clockwise segments is closed if needed and
    /// reversed to clockwise. Polygons with two or fewer segments are left unchanged.
    /// </summary>
    private void CheckSegments()
    {
      if (_Segments.Count > 2 && _Topology == PlineGeometryType.Polygon)
      {
        if (!_Segments.Closed) _Segments.Close();
        if ((_Type == PlineGeometryRingType.Exterior && _Segments.Clockwise) || (_Type == PlineGeometryRingType.Interior && !_Segments.Clockwise)) _Segments.Reverse();
      }
      else if (_Topology == PlineGeometryType.Line && _Type == PlineGeometryRingType.Interior) _Type = PlineGeometryRingType.Exterior;
    }
  }

  public struct PlineGeometryData
  {
    /// <summary>
    /// Builds a new instance on every read, so each caller gets its own empty collections; Closed
    /// stays false.
    /// </summary>
    public static PlineGeometryData Null
    {
      get
      {
        return new PlineGeometryData() { 
          _Area = 0, 
          _Length = 0, 
          _ObjectId = ObjectId.Null, 
          _Points = new Point3dCollection(), 
          _Segments = new PlineSegmentCollection() 
        };
      }
    }

    private ObjectId _ObjectId;
    private double _Area;
    private double _Length;
    private bool _Closed;
    private PlineSegmentCollection _Segments;
    private Point3dCollection _Points;

    public ObjectId ObjectId { get { return _ObjectId; } }
    public double Area { get { return _Area; } }
    public bool Closed { get { return _Closed; } }
    public double Length { get { return _Length; } }
    public PlineSegmentCollection Segments { get { return _Segments; } }
    public Point3dCollection Points { get { return _Points; } }

    public PlineGeometryData(Curve oCurve)
    {
      _ObjectId = oCurve.ObjectId;
      _Area = oCurve.Area;
      _Closed = oCurve.Closed;
      // The distance at the end parameter is the full length of the curve.
      _Length = oCurve.GetDistanceAtParameter(oCurve.EndParam);
      _Segments = new PlineSegmentCollection(oCurve);
      _Points = _Segments.GetVertices(-0.5);
    }

    public static PlineGeometryData FromCurve(Curve oCurve)
    {
      return new PlineGeometryData(oCurve);
    }

    /// <summary>
    /// Checks area first: a smaller area fails at once. With equal area and length the vertex sets
    /// are compared, testing the shorter list's points against the longer one. Otherwise every
    /// vertex of the other curve must lie on this curve's segments.
    /// </summary>
    public bool Contains(PlineGeometryData oOther)
    {
      if (Area < oOther.Area) return false;
      bool retVal = true;
      if ((Area == oOther.Area) && (Length == oOther.Length))
      {
        if (Points.Count < oOther.Points.Count)
        {
          foreach (Point3d vertex in Points)
          {
            if (!oOther.Points.Contains(vertex))
            {
              retVal = false;
              break;
            }
          }
        }
        else
        {
          foreach (Point3d vertex in oOther.Points)
          {
            if (!Points.Contains(vertex))
            {
              retVal = false;
              break;
            }
          }
        }
      }
      else
      {
        // Tests points against the segments, not the vertex list, so another curve's vertices may
        // fall mid-segment.
        foreach (Point3d vertex in oOther.Points)
        {
          if (!Segments.Contains(vertex))
          {
            retVal = false;
            break;
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// Rounds to four decimals, e.g. areas 10.00004 and 10.00001 both become 10.0000 and count as
    /// equal.
    /// </summary>
    public bool SameSizeAs(PlineGeometryData oOther)
    {
      int iRound = 4;
      return (Math.Round(Area, iRound) == Math.Round(oOther.Area, iRound)) && (Math.Round(Length, iRound) == Math.Round(oOther.Length, iRound));
    }

    /// <summary>
    /// Needs equal rounded size, the same vertex count, and every vertex of the other snapshot
    /// found in this one.
    /// </summary>
    public bool SameGeometryAs(PlineGeometryData oOther)
    {
      if (!SameSizeAs(oOther)) return false;
      if (Points.Count != oOther.Points.Count) return false;
      bool retVal = true;
      foreach (Point3d vertex in oOther.Points)
      {
        if (!Points.Contains(vertex))
        {
          retVal = false;
          break;
        }
      }
      return retVal;
    }
  }

}
