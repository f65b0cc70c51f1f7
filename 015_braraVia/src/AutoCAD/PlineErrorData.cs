/*
 * Holds the doubled vertices and self-intersection points found on one polyline. They are taken
 * from a PlineSegmentCollection or passed in directly, and the counts treat a missing list as 0.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
  public struct PlineErrorData
  {
    Point3dCollection _Doubled;
    Point3dCollection _Intersect;

    public int DoubledPoints
    { get { return _Doubled != null ? _Doubled.Count : 0; } }


    public int IntersectionPoints
    { get { return _Intersect != null ? _Intersect.Count : 0; } }


    public Point3dCollection ListOfDoubledPoints
    { get { return _Doubled; } }


    /// <summary>
    /// Builds a new collection on each call, keeping each point once in first-seen order; returns
    /// an empty collection rather than null.
    /// </summary>
    public Point3dCollection ListOfDistinctedDoubledPoints
    {
      get
      {
        if (_Doubled != null && _Doubled.Count > 0)
        {
          Point3dCollection lstPoints = new Point3dCollection();
          foreach (Point3d pt in _Doubled)
            if (!lstPoints.Contains(pt))
              lstPoints.Add(pt);

          return lstPoints;
        }
        else
          return new Point3dCollection();
      }
    }


    public Point3dCollection ListOfSelfIntersectionPoints
    { get { return _Intersect; } }


    /// <summary>
    /// A default instance has both lists null and reports no errors.
    /// </summary>
    public bool HasErrors
    { get { return NumberOfErrors > 0; } }


    public int NumberOfErrors
    { get { return DoubledPoints + IntersectionPoints; } }


    public PlineErrorData (Curve oCurve)
    {
      PlineSegmentCollection Segments = new PlineSegmentCollection (oCurve);
      _Doubled = Segments.DoubledPoints;
      _Intersect = Segments.SelfIntersects;
    }


    public PlineErrorData (Point3dCollection lstDoubled, Point3dCollection lstSelfIntersect)
    {
      _Doubled = lstDoubled;
      _Intersect = lstSelfIntersect;
    }
  }
}
