/*
 * Gives AutoCAD geometry types static and extension helpers: copying and converting point
 * collections, averaging and centring points and extents, bounding extents, point-in-polygon
 * tests, orientation checks, polar offsets and parsing points from text. Point-in-polygon comes in
 * three forms. Contains runs a half-open crossing test against the vertical line through the
 * point. ContainsBySegment counts distinct intersections of a helper segment with the polygon's
 * edges. Encloses runs an even-odd test on a horizontal ray to the left. Innerpoint combines
 * Centroid, Contains and Mid, and several Contains and ContainsBySegment overloads append the
 * first point to a collection passed in when it isn't already closed, so the caller's collection
 * can grow by one point.
 */
namespace braraVia.AutoCAD
{
    using global::Autodesk.AutoCAD.DatabaseServices;
    using global::Autodesk.AutoCAD.Geometry;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Holds no fields; members work only on their arguments, apart from the ShowAsCross overloads,
    /// which hand drawing to GrDraw.
    /// </summary>
    public static class Points
    {
        /// <summary>
        /// Appends each point in enumeration order; duplicates are kept, so the target grows by
        /// exactly the sequence's length.
        /// </summary>
        public static void AddRange(this Point2dCollection points, IEnumerable<Point2d> additionalPoints)
        {
            foreach (var point in additionalPoints) points.Add(point);
        }

        public static void AddRange(this Point2dCollection points, Point2dCollection additionalPoints)
        {
            // The source collection is walked with its own enumerator, and points are appended in
            // their stored order.
            var thePoints = additionalPoints.GetEnumerator();
            while (thePoints.MoveNext()) points.Add(thePoints.Current);
        }

        public static void AddRange(this Point3dCollection points, IEnumerable<Point3d> additionalPoints)
        {
            foreach (var point in additionalPoints) points.Add(point);
        }

        public static void AddRange(this Point3dCollection points, Point3dCollection additionalPoints)
        {
            foreach (Point3d point in additionalPoints) points.Add(point);
        }

        /// <summary>
        /// Copies the points into a new list in collection order, so adding to or removing from one
        /// afterwards leaves the other as it was.
        /// </summary>
        public static List<Point2d> AsList(this Point2dCollection lstPoints)
        {
            var output = new List<Point2d>();

            var thePoints = lstPoints.GetEnumerator();
            while (thePoints.MoveNext()) output.Add(thePoints.Current);

            return output;
        }

        public static List<Point3d> AsList(this Point3dCollection lstPoints)
        {
            var output = new List<Point3d>();

            foreach (Point3d point in lstPoints) output.Add(point);

            return output;
        }

        /// <summary>
        /// Midpoint of the box in XY; the Z bounds are ignored. For Min (0,0,5) and Max (10,4,9) it
        /// returns (5,2).
        /// </summary>
        public static Point2d Center2d(this Extents3d oExtents)
        {
            return Mid(oExtents.MinPoint.X, oExtents.MinPoint.Y, oExtents.MaxPoint.X, oExtents.MaxPoint.Y);
        }

        public static Point2d Center2d(this Extents2d oExtents)
        {
            return Mid(oExtents.MinPoint.X, oExtents.MinPoint.Y, oExtents.MaxPoint.X, oExtents.MaxPoint.Y);
        }

        public static Point3d Center3d(this Extents3d oExtents)
        {
            return Mid(oExtents.MinPoint.X, oExtents.MinPoint.Y, oExtents.MinPoint.Z, oExtents.MaxPoint.X, oExtents.MaxPoint.Y, oExtents.MaxPoint.Z);
        }

        /// <summary>
        /// Takes the 2D midpoint and lifts it to Z = 0, since 2D extents carry no height.
        /// </summary>
        public static Point3d Center3d(this Extents2d oExtents)
        {
            var pt2d = Mid(oExtents.MinPoint.X, oExtents.MinPoint.Y, oExtents.MaxPoint.X, oExtents.MaxPoint.Y);

            return new Point3d(pt2d.X, pt2d.Y, 0);
        }

        /// <summary>
        /// Area centroid of the polygon given by the points in order, found by fanning triangles
        /// from the first point. Zero points give the origin, one gives that point, and two give
        /// their midpoint.
        /// </summary>
        public static Point2d Centroid(this IEnumerable<Point2d> points)
        {
            if (points.Count() == 0) return Point2d.Origin;
            if (points.Count() == 1) return points.First();
            if (points.Count() == 2) return points.Mid();

            int i, n = points.Count();
            double a;
            double area = 0.0f;

            Point2d p1;
            // p2 stays fixed at the first point as the shared apex of every fan triangle, while p1
            // and p3 walk consecutive pairs of the remaining points.
            var p2 = points.First();
            Point2d p3;

            double cx = 0.0f, cy = 0.0f;

            for (i = 1; i < n - 1; i++)
            {
                p1 = points.ElementAt(i);
                p3 = points.ElementAt(i + 1);
                // a is the cross product of (p1 - p2) and (p3 - p2), twice the triangle's signed
                // area. A repeated closing point makes p3 equal p2 on the last pass, so that
                // triangle adds nothing.
                a = (p1.X - p2.X) * (p3.Y - p2.Y) - (p3.X - p2.X) * (p1.Y - p2.Y);
                cx += a * (p2.X + p1.X + p3.X);
                cy += a * (p2.Y + p1.Y + p3.Y);
                area += a;
            }
            // Dividing by 3 * area turns the weighted sums into the area-weighted mean of triangle
            // centroids, and the sign cancels, so either winding works. Square
            // (0,0),(10,0),(10,10),(0,10): both triangles give a = 100, cx = 3000, cy = 3000, area
            // = 200, result (5,5). Collinear points give area 0 and fall back to the plain
            // average.
            if (area != 0.0f)
            {
                cx /= (3 * area);
                cy /= (3 * area);
                return new Point2d(cx, cy);
            }
            else return points.Mid(); //Wenn die Fläche null ist, ist der Mittelpunkt der Mittelpunkt aller Punkte.
        }

        /// <summary>
        /// Same fan computation in the XY plane as the 2D overload; the result's Z is the plain
        /// mean of all Z values, not area-weighted.
        /// </summary>
        public static Point3d Centroid(this IEnumerable<Point3d> points)
        {
            if (points.Count() == 0) return Point3d.Origin;
            if (points.Count() == 1) return points.First();
            if (points.Count() == 2) return points.Mid();

            int i, n = points.Count();
            double a;
            double area = 0.0f;

            Point3d p1;
            var p2 = points.First();
            Point3d p3;

            double cx = 0.0f, cy = 0.0f;

            // Z is averaged over every point before the loop and used only when the area is
            // non-zero; the zero-area fallback averages all three coordinates through Mid.
            var cz = points.Average(p => p.Z);

            for (i = 1; i < n - 1; i++)
            {
                p1 = points.ElementAt(i);
                p3 = points.ElementAt(i + 1);
                a = (p1.X - p2.X) * (p3.Y - p2.Y) - (p3.X - p2.X) * (p1.Y - p2.Y);
                cx += a * (p2.X + p1.X + p3.X);
                cy += a * (p2.Y + p1.Y + p3.Y);
                area += a;
            }
            if (area != 0.0f)
            {
                cx /= (3 * area);
                cy /= (3 * area);
                return new Point3d(cx, cy, cz);
            }
            else return points.Mid(); //Wenn die Fläche null ist, ist der Mittelpunkt der Mittelpunkt aller Punkte.
        }

        /// <summary>
        /// Check, if point is within the selected extents.
        /// </summary>
        /// <param name="extents">2D extents</param>
        /// <param name="ptPoint">2D point</param>
        /// <returns></returns>
        public static Boolean Contains(this Extents2d extents, Point2d ptPoint)
        {
            // Every bound is inclusive, so a point on an edge or corner counts as inside.
            if (
                ptPoint.X >= extents.MinPoint.X &&
                ptPoint.X <= extents.MaxPoint.X &&
                ptPoint.Y >= extents.MinPoint.Y &&
                ptPoint.Y <= extents.MaxPoint.Y)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a point is within the selected extents.
        /// </summary>
        /// <param name="extents">The extents.</param>
        /// <param name="ptPoint">The point.</param>
        /// <returns>
        /// True if the point is within the selected extents.
        /// </returns>
        /// <remarks>
        /// The method returns, if the selected point is within the extents. It makes no difference, if the point 
        /// is a edge or inside the extents.
        /// </remarks>
        public static Boolean Contains(this Extents3d extents, Point3d ptPoint)
        {
            if (
                ptPoint.X >= extents.MinPoint.X &&
                ptPoint.X <= extents.MaxPoint.X &&
                ptPoint.Y >= extents.MinPoint.Y &&
                ptPoint.Y <= extents.MaxPoint.Y &&
                ptPoint.Z >= extents.MinPoint.Z &&
                ptPoint.Z <= extents.MaxPoint.Z)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check, if a extent is within an other extent.
        /// </summary>
        /// <param name="outer"></param>
        /// <param name="inner"></param>
        /// <returns></returns>
        public static Boolean Contains(this Extents2d outer, Extents2d inner)
        {
            // Compared bound by bound and inclusively, so an extents contains itself, and an inner
            // box touching the outer edge still counts.
            if (
                inner.MinPoint.X >= outer.MinPoint.X &&
                inner.MaxPoint.X <= outer.MaxPoint.X &&
                inner.MinPoint.Y >= outer.MinPoint.Y &&
                inner.MaxPoint.Y <= outer.MaxPoint.Y
                )
            {
                return true;
            }

            return false;
        }

        public static Boolean Contains(this Extents3d outer, Extents3d inner)
        {
            // Same inclusive bound-by-bound test as the 2D overload, with Z added.
            if (
                inner.MinPoint.X >= outer.MinPoint.X &&
                inner.MaxPoint.X <= outer.MaxPoint.X &&
                inner.MinPoint.Y >= outer.MinPoint.Y &&
                inner.MaxPoint.Y <= outer.MaxPoint.Y &&
                inner.MinPoint.Z >= outer.MinPoint.Z &&
                inner.MaxPoint.Z <= outer.MaxPoint.Z
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Half-open crossing test against the polygon, with no role for Z. The collection passed
        /// in is closed in place, so it gains its first point at the end when it wasn't closed. At
        /// least one point is required, since the first and last entries are read before any count
        /// check.
        /// </summary>
        public static Boolean Contains(Point2dCollection lstPoints, Point2d ptPoint)
        {
            Point2d p1;
            Point2d p2;
            bool inside = false;

            if (!lstPoints[0].Equals(lstPoints[lstPoints.Count - 1]))
                lstPoints.Add(lstPoints[0]);

            if (lstPoints.Count > 2)
            {
                // check all rays
                var p2temp = lstPoints[lstPoints.Count - 1];
                // p2temp trails p1temp, so each pass tests the edge from the previous point to the
                // current one. The first pass sees the zero-length edge from the closing point to
                // the first point, which can never register a crossing.
                for (var i = 0; i < lstPoints.Count; i++)
                {
                    var p1temp = lstPoints[i];
                    // p1 and p2 hold the same edge ordered by X, so the slope comparison below
                    // always has a non-negative X span.
                    if (p1temp.X > p2temp.X)
                    {
                        p1 = p2temp;
                        p2 = p1temp;
                    }
                    else
                    {
                        p1 = p1temp;
                        p2 = p2temp;
                    }
                    // The first part holds when the edge straddles the vertical line through the
                    // point, open at the left end and closed at the right, so a vertex shared by
                    // two edges counts once and vertical edges never count. The second part holds
                    // when the point lies below the edge. Square (0,0),(10,0),(10,10),(0,10) with
                    // point (5,5): only the top edge passes, with -50 < 0, so the result is true.
                    if (p1temp.X < ptPoint.X == ptPoint.X <= p2temp.X
                        // compare ray slopes
                        && ((ptPoint.Y - p1.Y) * (p2.X - p1.X) < (p2.Y - p1.Y) * (ptPoint.X - p1.X)))
                        inside = !inside;
                    p2temp = p1temp;
                }
            }

            return inside;
        }

        /// <summary>
        /// Same test as the Point2dCollection overload, run on a private list copy so the caller's
        /// sequence is left unchanged. An empty sequence throws when the first element is read.
        /// </summary>
        public static Boolean Contains(IEnumerable<Point2d> lstPoints, Point2d ptPoint)
        {
            Point2d p1;
            Point2d p2;
            bool inside = false;

            List<Point2d> pLstPoints = new List<Point2d>(lstPoints);

            if (!pLstPoints[0].Equals(pLstPoints[pLstPoints.Count - 1]))
                pLstPoints.Add(pLstPoints[0]);

            if (pLstPoints.Count > 2)
            {
                // check all rays
                var p2temp = pLstPoints[pLstPoints.Count - 1];
                for (var i = 0; i < pLstPoints.Count; i++)
                {
                    var p1temp = pLstPoints[i];
                    if (p1temp.X > p2temp.X)
                    {
                        p1 = p2temp;
                        p2 = p1temp;
                    }
                    else
                    {
                        p1 = p1temp;
                        p2 = p2temp;
                    }
                    // This uses the same crossing test as the Point2dCollection
                    // overload. Only X and Y are tested, and Z is ignored.
                    if (p1temp.X < ptPoint.X == ptPoint.X <= p2temp.X
                        // compare ray slopes
                        && ((ptPoint.Y - p1.Y) * (p2.X - p1.X) < (p2.Y - p1.Y) * (ptPoint.X - p1.X)))
                        inside = !inside;
                    p2temp = p1temp;
                }
            }

            return inside;
        }

        /// <summary>
        /// True only when every inner point passes the point test against the outer polygon. An
        /// empty inner collection gives true, and the loop stops at the first point found outside.
        /// The outer collection is closed in place before the loop.
        /// </summary>
        public static Boolean Contains(Point2dCollection lstOuter, Point2dCollection lstInner)
        {
            var inside = true;

            if (!lstOuter[0].Equals(lstOuter[lstOuter.Count - 1]))
                lstOuter.Add(lstOuter[0]);

            for (var i = 0; i < lstInner.Count; i++)
            {
                if (!Contains(lstOuter, lstInner[i]))
                {
                    inside = false;
                    break;
                }

            }

            return inside;
        }

        /// <summary>
        /// Copying to an array makes the call bind to the IEnumerable&lt;Point3d&gt; overload, so
        /// the test runs on a copy and also accepts a point equal to a vertex.
        /// </summary>
        public static Boolean Contains(Point3dCollection lstPoints, Point3d ptPoint)
        {
            return Contains(lstPoints.ToArray(), ptPoint);
        }

        public static Boolean Contains(IEnumerable<Point3d> lstPoints, Point3d ptPoint)
        {
            Point3d p1;
            Point3d p2;
            bool inside = false;

            List<Point3d> pLstPoints = new List<Point3d>(lstPoints);

            if (!pLstPoints[0].Equals(pLstPoints[pLstPoints.Count - 1]))
                pLstPoints.Add(pLstPoints[0]);

            // A point equal to any vertex, with Z compared as Point3d.Equals does it, returns true
            // before the crossing test; the 2D overloads have no such shortcut.
            if (pLstPoints.Contains(ptPoint)) return true;

            if (pLstPoints.Count > 2)
            {
                // check all rays
                var p2temp = pLstPoints[pLstPoints.Count - 1];
                for (var i = 0; i < pLstPoints.Count; i++)
                {
                    var p1temp = pLstPoints[i];
                    if (p1temp.X > p2temp.X)
                    {
                        p1 = p2temp;
                        p2 = p1temp;
                    }
                    else
                    {
                        p1 = p1temp;
                        p2 = p2temp;
                    }
                    // Same half-open straddle and below-the-edge test as the 2D overloads, on X
                    // and Y only.
                    if (p1temp.X < ptPoint.X == ptPoint.X <= p2temp.X
                        // compare ray slopes
                        && ((ptPoint.Y - p1.Y) * (p2.X - p1.X) < (p2.Y - p1.Y) * (ptPoint.X - p1.X)))
                        inside = !inside;
                    p2temp = p1temp;
                }
            }

            return inside;
        }

        /// <summary>
        /// Each inner point goes through the Point3dCollection point overload, so a vertex match
        /// counts as inside there. The outer collection is closed in place first.
        /// </summary>
        public static Boolean Contains(Point3dCollection lstOuter, Point3dCollection lstInner)
        {
            var inside = true;

            if (!lstOuter[0].Equals(lstOuter[lstOuter.Count - 1]))
                lstOuter.Add(lstOuter[0]);

            for (var i = 0; i < lstInner.Count; i++)
            {
                if (!Contains(lstOuter, lstInner[i]))
                {
                    inside = false;
                    break;
                }

            }

            return inside;
        }

        /// <summary>
        /// Decides inside from the parity of the distinct points where a segment from the test
        /// point meets the polygon's edges. A point equal to a vertex returns true at once, and
        /// fewer than three points give false. oLine may be supplied by the caller, who then keeps
        /// ownership of it.
        /// </summary>
        public static Boolean ContainsBySegment(Point2dCollection lstPoints, Point2d ptPoint, LineSegment2d oLine)
        {
            var inside = false;

            if (lstPoints.Contains(ptPoint)) return true;

            if (lstPoints.Count>2)
            {
                // Closing happens in the caller's collection and after the vertex check, so the
                // loop below also tests the edge from the last point back to the first.
                if (!lstPoints[0].Equals(lstPoints[lstPoints.Count - 1]))
                    lstPoints.Add(lstPoints[0]);

                var bDisposeLine = oLine == null;
                // Without a caller segment, a horizontal segment runs left from the point to one
                // unit past the polygon's smallest X, so it always ends outside. Only a segment
                // created here is disposed at the end.
                if (bDisposeLine) oLine = new LineSegment2d(ptPoint, new Point2d(Extents(lstPoints).MinPoint.X - 1, ptPoint.Y));


                // One segment object is reused for every edge through Set and disposed once the
                // crossings are counted.
                var lineSeg = new LineSegment2d();
                Point2dCollection iPoints = new Point2dCollection();

                for (var i = 0; i < lstPoints.Count - 1; i++)
                {
                    lineSeg.Set(lstPoints[i], lstPoints[i + 1]);

                    var pCross =
                        ((LinearEntity2d)oLine).IntersectWith((LinearEntity2d)lineSeg);
                    // Only the first intersection per edge is kept, and a point already collected
                    // isn't added again, so a crossing through a vertex shared by two edges counts
                    // once.
                    if (pCross != null && pCross.Length > 0)
                        if (!iPoints.Contains(pCross[0]))
                            iPoints.Add(pCross[0]);
                }

                // The result is the negation of Convert.IsEven applied to the number of distinct
                // crossing points.
                inside = !braraVia.Common.Convert.IsEven(iPoints.Count);

                lineSeg.Dispose();
                lineSeg = null;

                if (bDisposeLine)
                {
                    oLine.Dispose();
                    oLine = null;
                }
            }

            return inside;
        }

        /// <summary>
        /// Tests every inner point with a segment from one unit below and left of the outer
        /// extents' minimum corner to that point. It returns false at the first point that fails,
        /// and true for an empty inner set or an outer polygon of fewer than three points.
        /// </summary>
        public static Boolean ContainsBySegment(Point2dCollection lstOuter, Point2dCollection lstInner)
        {
            var inside = true;

            if (lstOuter.Count > 2 && lstInner.Count > 0)
            {
                var center = Extents(lstOuter).MinPoint.Add(new Vector2d(-1, -1));
                // lineCenter is created once and re-pointed with Set for each inner point; because
                // it is passed in, the point overload doesn't dispose it.
                var lineCenter = new LineSegment2d();

                var points = lstInner.GetEnumerator();
                while (points.MoveNext())
                {
                    var testPoint = points.Current;

                    lineCenter.Set(center, testPoint);
                    if (!ContainsBySegment(lstOuter, testPoint, lineCenter))
                    {
                        inside = false;
                        break;
                    }
                }



            }

            return inside;
        }

        /// <summary>
        /// 3D counterpart of the segment test. The default segment runs left at the point's own Y
        /// and Z to one unit past the smallest X, and crossings come from
        /// LinearEntity3d.IntersectWith, so the segment and an edge must meet in space, not only in
        /// plan.
        /// </summary>
        public static Boolean ContainsBySegment(Point3dCollection lstPoints, Point3d ptPoint, LineSegment3d oLine)
        {
            var inside = false;

            if (lstPoints.Contains(ptPoint)) return true;

            if (lstPoints.Count > 2)
            {
                if (!lstPoints[0].Equals(lstPoints[lstPoints.Count - 1]))
                    lstPoints.Add(lstPoints[0]);

                var bDisposeLine = oLine == null;
                if (bDisposeLine) oLine = new LineSegment3d(ptPoint, new Point3d(Extents(lstPoints).MinPoint.X - 1, ptPoint.Y, ptPoint.Z));

                var lineSeg = new LineSegment3d();

                Point3dCollection iPoints = new Point3dCollection();

                for (var i = 0; i < lstPoints.Count - 1; i++)
                {
                    lineSeg.Set(lstPoints[i], lstPoints[i + 1]);

                    var pCross =
                       ((LinearEntity3d)oLine).IntersectWith((LinearEntity3d)lineSeg);
                    if (pCross != null && pCross.Length > 0)
                        if (!iPoints.Contains(pCross[0]))
                            iPoints.Add(pCross[0]);
                }

                // The parity of distinct 3D crossing points decides the result, as in the 2D
                // overload.
                inside = !braraVia.Common.Convert.IsEven(iPoints.Count);

                lineSeg.Dispose();
                lineSeg = null;

                if (bDisposeLine)
                {
                    oLine.Dispose();
                    oLine = null;
                }
            }

            return inside;
        }

        /// <summary>
        /// Works like the 2D overload; the segment start sits one unit below and left of the outer
        /// minimum corner, at the smallest Z of the outer points.
        /// </summary>
        public static Boolean ContainsBySegment(Point3dCollection lstOuter, Point3dCollection lstInner)
        {
            var inside = true;

            if (lstOuter.Count > 2 && lstInner.Count > 0)
            {
                var center = Extents(lstOuter).MinPoint.Add(new Vector3d(-1, -1, 0));
                var lineCenter = new LineSegment3d();

                foreach (Point3d testPoint in lstInner)
                {
                    lineCenter.Set(center, testPoint);
                    if (!ContainsBySegment(lstOuter, testPoint, lineCenter))
                    {
                        inside = false;
                        break;
                    }

                }
            }

            return inside;
        }

        /// <summary>
        /// Even-odd test with a ray running left from the point. The polygon needs no closing point
        /// because j starts at the last vertex, and an empty collection returns false.
        /// </summary>
        public static bool Encloses(this Point2dCollection points, Point2d point)
        {
            var oddNodes = false;

            int j = points.Count - 1;

            for (int i = 0; i < points.Count; i++)
            {

                // Edge i-j counts only when it spans the point's Y half-open, one end strictly
                // below and the other at or above. This skips horizontal edges and keeps the
                // division below from meeting a zero Y difference.
                if ((points[i].Y < point.Y && points[j].Y >= point.Y) || (points[j].Y < point.Y && points[i].Y >= point.Y))
                {
                    // Interpolates the edge's X at the point's Y and toggles when that lies left
                    // of the point. Square (0,0),(10,0),(10,10),(0,10) with point (5,5): the left
                    // edge gives X = 0 < 5 and the right edge X = 10, so there is one toggle and
                    // the result is true.
                    if (points[i].X + (point.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < point.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }

                j = i;

            }
            return oddNodes;
        }

        /// <summary>
        /// Same test over any sequence. Count() and ElementAt are evaluated at every step, which
        /// walks the sequence again unless it is a list or array, so the sequence must yield the
        /// same points each time.
        /// </summary>
        public static bool Encloses(this IEnumerable<Point2d> points, Point2d point)
        {
            var oddNodes = false;
            int j = points.Count() - 1;

            for (int i = 0; i < points.Count(); i++)
            {
                if ((points.ElementAt(i).Y < point.Y && points.ElementAt(j).Y >= point.Y) || (points.ElementAt(j).Y < point.Y && points.ElementAt(i).Y >= point.Y))
                {
                    if (points.ElementAt(i).X + (point.Y - points.ElementAt(i).Y) / (points.ElementAt(j).Y - points.ElementAt(i).Y) * (points.ElementAt(j).X - points.ElementAt(i).X) < point.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }
            return oddNodes;
        }

        /// <summary>
        /// The 3D forms run the same test in the XY plane and ignore Z.
        /// </summary>
        public static bool Encloses(this Point3dCollection points, Point3d point)
        {
            var oddNodes = false;

            int j = points.Count - 1;

            for (int i = 0; i < points.Count; i++)
            {

                if ((points[i].Y < point.Y && points[j].Y >= point.Y) || (points[j].Y < point.Y && points[i].Y >= point.Y))
                {
                    if (points[i].X + (point.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < point.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }

                j = i;

            }
            return oddNodes;
        }

        public static bool Encloses(this IEnumerable<Point3d> points, Point3d point)
        {
            var oddNodes = false;
            int j = points.Count() - 1;

            for (int i = 0; i < points.Count(); i++)
            {
                if ((points.ElementAt(i).Y < point.Y && points.ElementAt(j).Y >= point.Y) || (points.ElementAt(j).Y < point.Y && points.ElementAt(i).Y >= point.Y))
                {
                    if (points.ElementAt(i).X + (point.Y - points.ElementAt(i).Y) / (points.ElementAt(j).Y - points.ElementAt(i).Y) * (points.ElementAt(j).X - points.ElementAt(i).X) < point.X)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }
            return oddNodes;
        }

        /// <summary>
        /// Calculates the extents of a list of points.
        /// </summary>
        /// <param name="lstPoints">Point List</param>
        /// <returns></returns>
        public static Extents2d Extents(Point2dCollection lstPoints)
        {
            // Collects every X and Y and takes their minimum and maximum. One point gives
            // zero-size extents at that point, and an empty collection gives a default-constructed
            // Extents2d.
            if (lstPoints.Count > 1)
            {
                List<double> lstX = new List<double>();
                List<double> lstY = new List<double>();

                Point2dCollectionEnumerator thePoints = lstPoints.GetEnumerator();
                while (thePoints.MoveNext())
                {
                    lstX.Add(thePoints.Current.X);
                    lstY.Add(thePoints.Current.Y);
                }

                return new Extents2d(new Point2d(lstX.Min(), lstY.Min()), new Point2d(lstX.Max(), lstY.Max()));
            }
            else if (lstPoints.Count == 1) return new Extents2d(lstPoints[0], lstPoints[0]);
            else return new Extents2d();
        }

        /// <summary>
        /// Same bounds from any sequence, which is counted and enumerated separately and so must
        /// yield the same points each time.
        /// </summary>
        public static Extents2d Extents(IEnumerable<Point2d> lstPoints)
        {
            if (lstPoints.Count() > 1)
            {
                List<double> lstX = new List<double>();
                List<double> lstY = new List<double>();


                foreach (var point in lstPoints)
                {
                    lstX.Add(point.X);
                    lstY.Add(point.Y);
                }

                return new Extents2d(new Point2d(lstX.Min(), lstY.Min()), new Point2d(lstX.Max(), lstY.Max()));
            }
            else if (lstPoints.Count() == 1) return new Extents2d(lstPoints.ElementAt(0), lstPoints.ElementAt(0));
            else return new Extents2d();
        }

        /// <summary>
        /// Calculates the extents of a list of points.
        /// </summary>
        /// <param name="lstPoints">Point List</param>
        /// <returns></returns>
        public static Extents3d Extents(Point3dCollection lstPoints)
        {
            // Bounds on all three axes; one point and empty input are handled as in the 2D
            // overloads.
            if (lstPoints.Count > 1)
            {
                List<double> lstX = new List<double>();
                List<double> lstY = new List<double>();
                List<double> lstZ = new List<double>();

                foreach (Point3d point in lstPoints)
                {
                    lstX.Add(point.X);
                    lstY.Add(point.Y);
                    lstZ.Add(point.Z);
                }

                return new Extents3d(new Point3d(lstX.Min(), lstY.Min(), lstZ.Min()), new Point3d(lstX.Max(), lstY.Max(), lstZ.Max()));
            }
            else if (lstPoints.Count == 1) return new Extents3d(lstPoints[0], lstPoints[0]);
            else return new Extents3d();
        }

        public static Extents3d Extents(IEnumerable<Point3d> lstPoints)
        {
            if (lstPoints.Count() > 1)
            {
                List<double> lstX = new List<double>();
                List<double> lstY = new List<double>();
                List<double> lstZ = new List<double>();

                foreach (var point in lstPoints)
                {
                    lstX.Add(point.X);
                    lstY.Add(point.Y);
                    lstZ.Add(point.Z);
                }

                return new Extents3d(new Point3d(lstX.Min(), lstY.Min(), lstZ.Min()), new Point3d(lstX.Max(), lstY.Max(), lstZ.Max()));
            }
            else if (lstPoints.Count() == 1) return new Extents3d(lstPoints.ElementAt(0), lstPoints.ElementAt(0));
            else return new Extents3d();
        }

        /// <summary>
        /// Keeps X and Y and sets Z to 0 while staying a Point3d, whereas To2d changes the type.
        /// </summary>
        public static Point3d Flatten(this Point3d ptPoint)
        {
            return new Point3d(ptPoint.X, ptPoint.Y, 0);
        }

        /// <summary>
        /// Calculates the height of the selected extents.
        /// </summary>
        /// <param name="oExt"></param>
        /// <returns></returns>
        public static Double Height(this Extents2d oExt)
        {
            return oExt.MaxPoint.Y - oExt.MinPoint.Y;
        }
        public static Double Height(this Extents3d oExt)
        {
            // Only the Y span; the Z range of 3D extents plays no part.
            return oExt.MaxPoint.Y - oExt.MinPoint.Y;
        }

        /// <summary>
        /// Returns a point meant to lie inside the polygon: the area centroid when Contains accepts
        /// it, otherwise the midpoint of the longest inside chord found along rays from the
        /// centroid. Empty input gives the origin, and one or two points give their average.
        /// </summary>
        public static Point2d Innerpoint(this IEnumerable<Point2d> points)
        {
            if (points.Count() == 0) return Point2d.Origin;
            if (points.Count() < 3) return points.Mid();

            var cen = Centroid(points);
            if (!Contains(points, cen))
            {
                // The bounds are widened by one unit so every ray ends outside the polygon and can
                // reach all edges in its direction.
                var minX = points.Select(p => p.X).Min() - 1;
                var avgX = points.Select(p => p.X).Average();
                var maxX = points.Select(p => p.X).Max() + 1;

                var minY = points.Select(p => p.Y).Min() - 1;
                var avgY = points.Select(p => p.Y).Average();
                var maxY = points.Select(p => p.Y).Max() + 1;

                var dLstPoints = new Dictionary<LineSegment2d, List<Point2d>>();
                var vLines = new List<LineSegment2d>();
                // Rays go from the centroid to the corners of the widened box and to points on its
                // sides at the average X or Y.
                vLines.Add(new LineSegment2d(cen, new Point2d(minX, minY)));
                vLines.Add(new LineSegment2d(cen, new Point2d(minX, avgY)));
                vLines.Add(new LineSegment2d(cen, new Point2d(minX, maxY)));

                vLines.Add(new LineSegment2d(cen, new Point2d(avgX, maxY)));

                vLines.Add(new LineSegment2d(cen, new Point2d(maxX, maxY)));
                vLines.Add(new LineSegment2d(cen, new Point2d(maxX, maxY)));
                vLines.Add(new LineSegment2d(cen, new Point2d(maxX, avgY)));
                vLines.Add(new LineSegment2d(cen, new Point2d(maxX, minY)));

                vLines.Add(new LineSegment2d(cen, new Point2d(avgX, minY)));


                foreach (var line in vLines)
                {
                    dLstPoints.Add(line, new List<Point2d>());
                }

                // A copy is closed with the first point only when the last differs, so the edge
                // from the last point back to the first is also intersected.
                var cPoints = new List<Point2d>(points);
                if (cPoints.Last().GetDistanceTo(cPoints.First()) > 0) cPoints.Add(cPoints.First());

                for (var i = 0; i < cPoints.Count - 1; i++)
                {
                    var thisLine = new LineSegment2d(cPoints[i], cPoints[i + 1]);

                    foreach (var line in dLstPoints.Keys)
                    {
                        Point2d[] ip = null;
                        ip=line.IntersectWith(thisLine);

                        // Only the first intersection of each ray with each edge is kept, and
                        // exact repeats on the same ray are skipped.
                        if (ip != null && ip.Length > 0 && !dLstPoints[line].Contains(ip[0])) dLstPoints[line].Add(ip[0]);
                    }
                }

                var lstLines = new List<LineSegment2d>();
                foreach (var pList in dLstPoints)
                {
                    // Sorting by distance from the centroid makes consecutive entries the ends of
                    // the ray pieces between successive edge crossings.
                    pList.Value.Sort((a, b) => cen.GetDistanceTo(a).CompareTo(cen.GetDistanceTo(b)));

                    for (var i = 0; i < pList.Value.Count - 1; i++)
                    {
                        var mp = Mid(pList.Value[i], pList.Value[i + 1]);
                        // A piece whose midpoint passes Contains lies inside the polygon and
                        // becomes a candidate chord.
                        if (Contains(points, mp))
                            lstLines.Add(new LineSegment2d(pList.Value[i], pList.Value[i + 1]));
                    }
                }

                // Longest chord first, and its midpoint becomes the result; if no chord was found,
                // the centroid outside the polygon is returned unchanged.
                if (lstLines.Count > 1) lstLines.Sort((a, b) => b.Length.CompareTo(a.Length));
                if (lstLines.Count > 0) cen = lstLines[0].MidPoint;
            }


            return cen;
        }

        /// <summary>
        /// Same search in 3D. Ray ends are placed at Z = 0 while the centroid keeps the Z from
        /// Centroid, and segments are intersected with LinearEntity3d.IntersectWith.
        /// </summary>
        public static Point3d Innerpoint(this IEnumerable<Point3d> points)
        {
            if (points.Count() == 0) return Point3d.Origin;
            if (points.Count() < 3) return points.Mid();

            var cen = Centroid(points);
            if (!Contains(points, cen))
            {
                var minX = points.Select(p => p.X).Min() - 1;
                var avgX = points.Select(p => p.X).Average();
                var maxX = points.Select(p => p.X).Max() + 1;

                var minY = points.Select(p => p.Y).Min() - 1;
                var avgY = points.Select(p => p.Y).Average();
                var maxY = points.Select(p => p.Y).Max() + 1;

                var dLstPoints = new Dictionary<LineSegment3d, List<Point3d>>();
                var vLines = new List<LineSegment3d>();
                vLines.Add(new LineSegment3d(cen, new Point3d(minX, minY, 0)));
                vLines.Add(new LineSegment3d(cen, new Point3d(minX, avgY, 0)));
                vLines.Add(new LineSegment3d(cen, new Point3d(minX, maxY, 0)));

                vLines.Add(new LineSegment3d(cen, new Point3d(avgX, maxY, 0)));

                vLines.Add(new LineSegment3d(cen, new Point3d(maxX, maxY, 0)));
                vLines.Add(new LineSegment3d(cen, new Point3d(maxX, maxY, 0)));
                vLines.Add(new LineSegment3d(cen, new Point3d(maxX, avgY, 0)));
                vLines.Add(new LineSegment3d(cen, new Point3d(maxX, minY, 0)));

                vLines.Add(new LineSegment3d(cen, new Point3d(avgX, minY, 0)));


                foreach (var line in vLines)
                {
                    dLstPoints.Add(line, new List<Point3d>());
                }

                var cPoints = new List<Point3d>(points);
                if (cPoints.Last().DistanceTo(cPoints.First()) > 0) cPoints.Add(cPoints.First());

                for (var i = 0; i < cPoints.Count - 1; i++)
                {
                    var thisLine = new LineSegment3d(cPoints[i], cPoints[i + 1]);

                    foreach (var line in dLstPoints.Keys)
                    {
                        Point3d[] ip = null;

                        ip = ((LinearEntity3d)line).IntersectWith(((LinearEntity3d)thisLine));

                        if (ip != null && ip.Length > 0 && !dLstPoints[line].Contains(ip[0])) dLstPoints[line].Add(ip[0]);
                    }
                }

                var lstLines = new List<LineSegment3d>();
                foreach (var pList in dLstPoints)
                {
                    pList.Value.Sort((a, b) => cen.DistanceTo(a).CompareTo(cen.DistanceTo(b)));

                    for (var i = 0; i < pList.Value.Count - 1; i++)
                    {
                        var mp = Mid(pList.Value[i], pList.Value[i + 1]);
                        if (Contains(points, mp))
                            lstLines.Add(new LineSegment3d(pList.Value[i], pList.Value[i + 1]));
                    }
                }

                if (lstLines.Count > 1) lstLines.Sort((a, b) => b.Length.CompareTo(a.Length));
                if (lstLines.Count > 0) cen = lstLines[0].MidPoint;
            }


            return cen;
        }

        /// <summary>
        /// Sums y_i * x_(i+1) - x_i * y_(i+1) over all edges, the negated shoelace sum, so a
        /// positive total means clockwise. Points (0,0),(0,10),(10,10),(10,0) give 0 + 100 + 100 +
        /// 0 = 200, so the result is true. At least one point is required.
        /// </summary>
        public static Boolean IsClockwise(Point2d[] lstPoints)
        {
            var n = lstPoints.Length - 1;
            var area = 0.0;
            for (int i = 0; i < n; i++) area += lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y;
            // The closing edge from the last point back to the first is added separately; if the
            // list already repeats its first point, this term is zero and the result is unchanged.
            area += lstPoints[n].Y * lstPoints[0].X - lstPoints[n].X * lstPoints[0].Y;

            return area > 0.0; //Rechnung inkl. letzter Kante n-1 -> 0; Richtung stimmt
        }

        public static Boolean IsClockwise(List<Point2d> lstPoints)
        {
            var n = lstPoints.Count - 1;
            var area = 0.0;
            for (int i = 0; i < n; i++) area += lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y;
            area += lstPoints[n].Y * lstPoints[0].X - lstPoints[n].X * lstPoints[0].Y;

            return area > 0.0; //Rechnung inkl. letzter Kante n-1 -> 0; Richtung stimmt
        }

        public static Boolean IsClockwise(Point2dCollection lstPoints)
        {
            var n = lstPoints.Count - 1;
            var area = 0.0;
            for (int i = 0; i < n; i++) area += lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y;
            area += lstPoints[n].Y * lstPoints[0].X - lstPoints[n].X * lstPoints[0].Y;

            return area > 0.0; //Rechnung inkl. letzter Kante n-1 -> 0; Richtung stimmt
        }

        /// <summary>
        /// The 3D overloads use only X and Y, so orientation is judged in the XY plane.
        /// </summary>
        public static Boolean IsClockwise(Point3d[] lstPoints)
        {
            var n = lstPoints.Length - 1;
            var area = 0.0;
            for (int i = 0; i < n; i++) area += lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y;
            area += lstPoints[n].Y * lstPoints[0].X - lstPoints[n].X * lstPoints[0].Y;

            return area > 0.0; //Rechnung inkl. letzter Kante n-1 -> 0; Richtung stimmt
        }

        public static Boolean IsClockwise(List<Point3d> lstPoints)
        {
            var n = lstPoints.Count - 1;
            var area = 0.0;
            for (int i = 0; i < n; i++) area += lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y;
            area += lstPoints[n].Y * lstPoints[0].X - lstPoints[n].X * lstPoints[0].Y;

            return area > 0.0; //Rechnung inkl. letzter Kante n-1 -> 0; Richtung stimmt
        }

        public static Boolean IsClockwise(this Point3dCollection lstPoints)
        {
            var n = lstPoints.Count - 1;
            var area = 0.0;
            for (int i = 0; i < n; i++) area += lstPoints[i].Y * lstPoints[i + 1].X - lstPoints[i].X * lstPoints[i + 1].Y;
            area += lstPoints[n].Y * lstPoints[0].X - lstPoints[n].X * lstPoints[0].Y;

            return area > 0.0; //Rechnung inkl. letzter Kante n-1 -> 0; Richtung stimmt
        }

        /// <summary>
        /// Arithmetic mean of the coordinates; an empty collection divides 0 by 0 and gives NaN
        /// coordinates.
        /// </summary>
        public static Point2d Mid(this Point2dCollection lstPoints)
        {
            double newX = 0;
            double newY = 0;

            var points = lstPoints.Count;

            var thePoints = lstPoints.GetEnumerator();
            while (thePoints.MoveNext())
            {
                newX += thePoints.Current.X;
                newY += thePoints.Current.Y;
            }

            return new Point2d(newX / points, newY / points);
        }

        /// <summary>
        /// Mean through LINQ Average, which throws on an empty sequence; Centroid and Innerpoint
        /// call it only with at least one point.
        /// </summary>
        public static Point2d Mid(this IEnumerable<Point2d> lstPoints)
        {
            return new Point2d(lstPoints.Select(p => p.X).Average(), lstPoints.Select(p => p.Y).Average());
        }


        /// <summary>
        /// Midpoint of two points, e.g. (0,0) and (4,6) give (2,3).
        /// </summary>
        public static Point2d Mid(Point2d ptP1, Point2d ptP2)
        {
            return new Point2d(
                (ptP1.X + ptP2.X) / 2,
                (ptP1.Y + ptP2.Y) / 2
                );
        }

        /// <summary>
        /// Centre of a box given by its bounds; the Center overloads are built on this and its 3D
        /// form.
        /// </summary>
        public static Point2d Mid(double xMin, double yMin, double xMax, double yMax)
        {
            return new Point2d((xMin + xMax) / 2, (yMin + yMax) / 2);
        }

        /// <summary>
        /// 3D mean as in the 2D collection overload; an empty collection gives NaN coordinates.
        /// </summary>
        public static Point3d Mid(this Point3dCollection lstPoints)
        {
            double newX = 0;
            double newY = 0;
            double newZ = 0;

            var points = lstPoints.Count;

            foreach (Point3d thePoints in lstPoints)
            {
                newX += thePoints.X;
                newY += thePoints.Y;
                newZ += thePoints.Z;
            }

            return new Point3d(newX / points, newY / points, newZ / points);
        }

        public static Point3d Mid(this IEnumerable<Point3d> lstPoints)
        {
            return new Point3d(lstPoints.Select(p => p.X).Average(), lstPoints.Select(p => p.Y).Average(), lstPoints.Select(p => p.Z).Average());
        }

        public static Point3d Mid(Point3d ptP1, Point3d ptP2)
        {
            return new Point3d(
                (ptP1.X + ptP2.X) / 2,
                (ptP1.Y + ptP2.Y) / 2,
                (ptP1.Z + ptP2.Z) / 2
                );
        }

        public static Point3d Mid(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            return new Point3d((xMin + xMax) / 2, (yMin + yMax) / 2, (zMin + zMax) / 2);
        }

        /// <summary>
        /// Linear scan for the point closest to ptPoint. The strict comparison keeps the earliest
        /// of equally near points, and an empty collection throws when the first element is read.
        /// </summary>
        public static Point2d Nearest(Point2dCollection lstPoints, Point2d ptPoint)
        {
            Point2d ptResult = lstPoints[0];

            Point2dCollectionEnumerator thePoints = lstPoints.GetEnumerator();
            while (thePoints.MoveNext())
            {
                Point2d pt = thePoints.Current;

                if (pt.GetDistanceTo(ptPoint) < ptResult.GetDistanceTo(ptPoint)) ptResult = pt;
            }

            return ptResult;
        }

        public static Point3d Nearest(this Point3dCollection lstPoints, Point3d ptPoint)
        {
            Point3d ptResult = lstPoints[0];

            foreach (Point3d pt in lstPoints)
                if (pt.DistanceTo(ptPoint) < ptResult.DistanceTo(ptPoint)) ptResult = pt;

            return ptResult;
        }

        /// <summary>
        /// Offsets the point by reaDistance along reaAngle, in radians counter-clockwise from +X as
        /// Math.Cos and Math.Sin take it. Base (1,1), angle π/2, distance 2 gives (1,3) up to
        /// rounding.
        /// </summary>
        public static Point2d Polar(this Point2d ptBase, Double reaAngle, Double reaDistance)
        {
            return new Point2d(
                ptBase.X + reaDistance * Math.Cos(reaAngle),
                ptBase.Y + reaDistance * Math.Sin(reaAngle)
                );
        }

        /// <summary>
        /// Same offset in XY; Z is carried over unchanged.
        /// </summary>
        public static Point3d Polar(this Point3d ptBase, Double reaAngle, Double reaDistance)
        {
            return new Point3d(
                ptBase.X + reaDistance * Math.Cos(reaAngle),
                ptBase.Y + reaDistance * Math.Sin(reaAngle),
                ptBase.Z
                );
        }

        /// <summary>
        /// Passes the point, nCol and nSize straight to GrDraw.ShowCross; the collection overloads
        /// below call it once per point.
        /// </summary>
        public static void ShowAsCross(Point2d ptPoint, int nCol = 1, double nSize = 1) { GrDraw.ShowCross(ptPoint, nCol, nSize); }

        public static void ShowAsCross(Point2dCollection oPoints, int nCol = 1, double nSize = 1)
        {
            Point2dCollectionEnumerator thePoints = oPoints.GetEnumerator();
            while (thePoints.MoveNext()) ShowAsCross(thePoints.Current, nCol, nSize);
        }

        public static void ShowAsCross(Point3d ptPoint, int nCol = 1, double nSize = 1) { GrDraw.ShowCross(ptPoint, nCol, nSize); }

        public static void ShowAsCross(Point3dCollection oPoints, int nCol = 1, double nSize = 1)
        {
            foreach (Point3d point in oPoints) ShowAsCross(point, nCol, nSize);
        }

        public static Point2d To2d(this Point3d oPoint) { return new Point2d(oPoint.X, oPoint.Y); }
        public static Point2d ToPoint2d(this Point3d oPoint) { return oPoint.To2d(); }

        /// <summary>
        /// Builds a new collection of XY projections in the same order and leaves the input
        /// unchanged.
        /// </summary>
        public static Point2dCollection To2d(Point3dCollection lstPoints)
        {
            Point2dCollection lstReturn = new Point2dCollection();

            foreach (Point3d p in lstPoints)
                lstReturn.Add(To2d(p));

            return lstReturn;
        }

        /// <summary>
        /// Lifts a 2D point to 3D at the given Z, zero by default; the collection overload applies
        /// the same height to every point.
        /// </summary>
        public static Point3d To3d(this Point2d oPoint, Double nNewHeight = 0) { return new Point3d(oPoint.X, oPoint.Y, nNewHeight); }

        public static Point3dCollection To3d(Point2dCollection lstPoints, Double nNewHeight = 0)
        {
            Point3dCollection lstReturn = new Point3dCollection();

            Point2dCollectionEnumerator thePoints = lstPoints.GetEnumerator();
            while (thePoints.MoveNext()) lstReturn.Add(To3d(thePoints.Current, nNewHeight));

            return lstReturn;
        }

        /// <summary>
        /// Copies into a new array of exactly Count elements; this lets Contains(Point3dCollection,
        /// Point3d) reach the IEnumerable overload.
        /// </summary>
        public static Point3d[] ToArray(this Point3dCollection lstPoints)
        {
            Point3d[] points = new Point3d[lstPoints.Count];
            lstPoints.CopyTo(points, 0);

            return points;
        }

        /// <summary>
        /// Returns a 2D-Point with the data from a string. If no valid data is given, the point is defined by 0,0.
        /// </summary>
        /// <param name="strPoint">2 values, separates by a comma or a blank</param>
        /// <returns></returns>
        public static Point2d ToPoint2d(this String strPoint)
        {
            // Space is the default separator; a semicolon anywhere takes precedence over a comma,
            // so text with both splits on semicolons only.
            String strSep = " ";

            if (strPoint.Contains(';')) strSep = ";";
            else if (strPoint.Contains(',')) strSep = ",";

            // Empty entries are dropped, so repeated separators such as "3,,4" still give two
            // parts.
            var oData = strPoint.Split(new String[] { strSep }, StringSplitOptions.RemoveEmptyEntries);

            // Two or three parts are accepted, so a 3D text also yields its XY; any other count
            // returns the origin.
            if (oData.Length == 3 || oData.Length == 2)
            {
                // Parsing uses the invariant culture, so the decimal mark is a period. A part that
                // fails TryParse leaves that coordinate at 0 instead of rejecting the point. "3,4"
                // gives (3,4) and "1.5 2.5 7" gives (1.5,2.5).
                Double.TryParse(oData[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var X);
                Double.TryParse(oData[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var Y);

                return new Point2d(X, Y);
            }

            //Bei ungültigen Daten wird die Nullposition übergeben
            return Point2d.Origin;
        }

        /// <summary>
        /// Returns a 3D-Point with the data from a string. If no valid data is given, the point is defined by 0,0,0.
        /// </summary>
        /// <param name="strPoint">3 values, separates by a comma or a blank</param>
        /// <returns></returns>
        public static Point3d ToPoint3d(this String strPoint)
        {
            String strSep = " ";

            if (strPoint.Contains(';')) strSep = ";";
            else if (strPoint.Contains(',')) strSep = ",";

            var oData = strPoint.Split(new String[] { strSep }, StringSplitOptions.RemoveEmptyEntries);

            // Exactly three parts are required; two-part text returns the origin here, unlike
            // ToPoint2d.
            if (oData.Length == 3)
            {
                // Each coordinate falls back to 0 on its own when its part doesn't parse with the
                // invariant culture.
                Double.TryParse(oData[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var X);
                Double.TryParse(oData[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var Y);
                Double.TryParse(oData[2], NumberStyles.Number, CultureInfo.InvariantCulture, out var Z);

                return new Point3d(X, Y, Z);
            }

            //Bei ungültigen Daten wird die Nullposition übergeben
            return Point3d.Origin;
        }

        /// <summary>
        /// Calculates the width of the extents.
        /// </summary>
        /// <param name="oExt"></param>
        /// <returns></returns>
        public static Double Width(this Extents2d oExt)
        {
            // Span along X, MaxPoint minus MinPoint; the 3D overload likewise ignores Y and Z.
            return oExt.MaxPoint.X - oExt.MinPoint.X;
        }

        public static Double Width(this Extents3d oExt)
        {
            return oExt.MaxPoint.X - oExt.MinPoint.X;
        }
    }
}
