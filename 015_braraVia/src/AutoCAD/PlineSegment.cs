using System;
using System.Collections.Generic;
using System.Linq;
using ACets = Autodesk.AutoCAD;
using AcGe = Autodesk.AutoCAD.Geometry;
using ADB = Autodesk.AutoCAD.DatabaseServices;
using ADE = Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace braraVia.AutoCAD
{
    // Description summary:
    //     Represents a polyline segment.
    public class PlineSegment
    {
        private Point3d _Start;
        private Point3d _End;
        /// <summary>
        /// Returns the arc's midpoint: it goes from the chord midpoint, perpendicular to the chord,
        /// by the sagitta |bulge|*chord/2. Bulge 1 on a chord of 10 gives an offset of 5, which is
        /// the top of a semicircle.
        /// </summary>
        private static Point3d _Mid(Point3d _Start, Point3d _End, Double Bulge)
        {
            Point3d ptMidChord = Points.Mid(_Start, _End);
            double nAng = _Start.GetVectorTo(_End).AngleOnPlane(Angle.WCS);
            // The sign is opposite to AngleToMid, so a positive bulge offsets to the right of the
            // start-to-end direction.
            double nAngMid = nAng + (Bulge < 0 ? Math.PI / 2 : -Math.PI / 2);
            double nDistStSt = _Start.DistanceTo(_End);
            double nOffsetDist = Math.Abs(Bulge) * (nDistStSt / 2);
            return Points.Polar(ptMidChord, nAngMid, nOffsetDist);
        }
        /// <summary>
        /// Erzeugt neues PlineSegment:
        /// Segment aus einer (Poly)Line oder Polyline2d oder Polyline3d
        /// </summary>
        public PlineSegment(ADE.Curve oPline, int nIndex)
        {
            this.Bulge = 0;
            this.Id = (int)nIndex;
            ADE.Polyline2d p2dPline;
            // Only simple and fit-curve 2d polylines are walked vertex by vertex. Spline and other
            // types use the parameter branch below.
            if (oPline is ADE.Polyline2d
                && ((p2dPline = (ADE.Polyline2d)oPline).PolyType == ADE.Poly2dType.SimplePoly
                    || p2dPline.PolyType == ADE.Poly2dType.FitCurvePoly))
            {
                ADE.Vertex2d vertex2D;
                int nCount = 0;
                Point3d ptFirst = new Point3d();
                bool bEndSet = false;
                // Iterating a database-resident polyline yields ObjectIds that must be opened,
                // while an in-memory one yields the vertices themselves. Both cases are handled.
                foreach (object item in p2dPline)
                {
                    if (item is ADE.ObjectId)
                    {
                        vertex2D = (ADE.Vertex2d)((ADE.ObjectId)item).GetObject(ADE.OpenMode.ForRead);
                    }
                    else
                    {
                        vertex2D = (ADE.Vertex2d)item;
                    }
                    // Only simple and curve-fit vertices are counted, so nIndex counts those
                    // vertices and skips spline control and frame vertices.
                    if (vertex2D.VertexType == ADE.Vertex2dType.SimpleVertex
                        || vertex2D.VertexType == ADE.Vertex2dType.CurveFitVertex)
                    {
                        if (nCount == 0)
                        {
                            ptFirst = vertex2D.Position;
                        }
                        if (nCount == nIndex)
                        {
                            this._Start = vertex2D.Position;
                            this.Bulge = vertex2D.Bulge;
                        }
                        else if (nCount > nIndex)
                        {
                            this._End = vertex2D.Position;
                            bEndSet = true;
                            break;
                        }
                        nCount++;
                    }
                }
                if (!bEndSet && nCount > nIndex && p2dPline.Closed)
                {
                    this._End = ptFirst;
                }
            }
            else
            {
                // Here parameter n is taken to be vertex n, so segment nIndex runs from parameter
                // nIndex to nIndex+1.
                int nEndParam = System.Convert.ToInt32(oPline.EndParam);
                if (nIndex < nEndParam)
                {
                    this._Start = oPline.GetPointAtParameter(nIndex);
                    this._End = oPline.GetPointAtParameter(nIndex + 1);
                }
                else if (nIndex == nEndParam)
                {
                    this._Start = oPline.GetPointAtParameter(nIndex);
                    this._End = (oPline.Closed ? oPline.StartPoint : this._Start);
                }
                else
                {
                    // An index past the end gives a zero-length segment at the origin and does not
                    // throw.
                    this._Start = new Point3d(0, 0, 0);
                    this._End = _Start;
                }

                // Only lightweight polylines provide a per-vertex bulge. All other curves in this
                // branch become straight segments.
                if (oPline is ADE.Polyline)
                {
                    this.Bulge = ((ADE.Polyline)oPline).GetBulgeAt(nIndex);
                }
            }
        }
        public PlineSegment(Curve3d oCurveSeg, int nIndex)
        {
            if (oCurveSeg is CircularArc3d)
            {
                CircularArc3d c3dArc = (CircularArc3d)oCurveSeg;
                this._Start = c3dArc.StartPoint;
                this._End = c3dArc.EndPoint;
                this.Bulge = ArcBulge.GetBulge(c3dArc);
            }
            else
            {
                LineSegment3d c3dLine = (LineSegment3d)oCurveSeg;
                this._Start = c3dLine.StartPoint;
                this._End = c3dLine.EndPoint;
                this.Bulge = 0;
            }
            this.Id = (int)nIndex;
        }
        public PlineSegment(PlineSegment oSeg)
        {
            this.Id = oSeg.Id;
            this._Start = oSeg.Start;
            this._End = oSeg.End;
            this.Bulge = oSeg.Bulge;
        }
        public PlineSegment(Point3d pStart, Point3d pEnd, PlineSegment oSeg, int nIndex = 0)
        {
            this.Id = nIndex;
            this._Start = pStart;
            this._End = pEnd;
            this.Bulge = 0;
            if (oSeg.IsArc)
            {
                // The new bulge is computed from the original arc, so the sub-segment follows the
                // same circle between the new endpoints.
                this.Bulge = ArcBulge.GetBulge(pStart, pEnd, oSeg.Arc3d);
            }
        }
        /// <summary>
        /// nBulge > 0: Zentrum links -> gegen den Uhrzeigersinn
        /// nBulge < 0: Zentrum rechts -> Uhrzeigersinn
        /// </summary>
        public PlineSegment(Point3d pStart, Point3d pEnd, double nBulge = 0, int nIndex = 0)
        {
            this._Start = pStart;
            this._End = pEnd;
            this.Bulge = nBulge;
            this.Id = nIndex;
        }
        /// <summary>
        /// nBulge > 0: Zentrum links -> gegen den Uhrzeigersinn
        /// nBulge < 0: Zentrum rechts -> Uhrzeigersinn
        /// </summary>
        public PlineSegment(Point2d pStart, Point2d pEnd, double nBulge = 0, int nIndex = 0)
        {
            this._Start = new Point3d(pStart.X, pStart.Y, 0);
            this._End = new Point3d(pEnd.X, pEnd.Y, 0);
            this.Bulge = nBulge;
            this.Id = nIndex;
        }
        public PlineSegment(Point3d pStart, Point3d pEnd, Point3d pMid, int nIndex = 0)
        {
            this._Start = pStart;
            this._End = pEnd;
            this.Bulge = ArcBulge.GetBulge(pStart, pMid, pEnd);
            this.Id = nIndex;
        }
        public PlineSegment(Point2d pStart, Point2d pEnd, Point2d pMid, int nIndex = 0)
        {
            Point3d p3dMid = new Point3d(pMid.X, pMid.Y, 0);
            this._Start = new Point3d(pStart.X, pStart.Y, 0);
            this._End = new Point3d(pEnd.X, pEnd.Y, 0);
            this.Bulge = ArcBulge.GetBulge(_Start, p3dMid, _End);
            this.Id = nIndex;
        }

        // Description summary:
        //     Gets the AngleToEnd of the segment
        public double AngleToEnd
        {
            get
            {
                if (this.IsZeroLength)
                {
                    return 0;
                }
                else
                {
                    return _Start.GetVectorTo(_End).AngleOnPlane(Angle.WCS);
                }
            }
        }
        // Description summary:
        //     Gets the AngleToMid of the segment
        public double AngleToMid
        {
            get
            {
                return this.AngleToEnd + (this.ArcIsClockwise ? Math.PI / 2 : -Math.PI / 2);
            }
        }
        // Description summary:
        //     Gets the included angle of the arc segment
        public double ArcAngle
        {
            get
            {
                if (this.IsArc)
                {
                    // The included angle takes the bulge's sign: bulge 1 gives +PI, and bulge -1
                    // gives -PI.
                    return 4 * Math.Atan(this.Bulge);
                }
                else
                {
                    return 0;
                }
            }
        }
        // Description summary:
        //     Gets a value indicating whether the arc runs clockwise
        public Boolean ArcIsClockwise
        {
            get
            {
                return Bulge < 0;
            }
        }

        // Description summary:
        //     Gets the native 2d arc
        public CircularArc2d Arc2d
        {
            get
            {
                if (this.IsArc)
                {
                    return new CircularArc2d(Points.To2d(_Start), Points.To2d(_End), this.Bulge, false);
                }
                else
                {
                    return null;
                }
            }
        }
        // Description summary:
        //     Gets the native 3d arc
        public CircularArc3d Arc3d
        {
            get
            {
                if (this.IsArc)
                {
                    return new CircularArc3d(_Start, _Mid(_Start, _End, this.Bulge), _End);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gibt die Fläche einschließlich des Vorzeichens zurück
        /// </summary>
        public double Area
        {
            get
            {
                if (this.IsArc == true)
                {
                    double nRadius = this.Radius;
                    double nArcAngle = this.ArcAngle;
                    // This is the circular-segment area r²(θ-sinθ)/2. Because θ keeps the bulge
                    // sign, the result is negative for clockwise arcs.
                    return (nRadius * nRadius) * (nArcAngle - Math.Sin(nArcAngle)) / 2;
                }
                else
                {
                    return 0;
                }
            }
        }
        // Description summary:
        //     Gets or sets the Bulge of the segment
        public double Bulge { get; set; }
        // Description summary:
        //     Gets the Center of the segment
        public Point3d Center
        {
            get
            {
                double chordlength = this.ChordLength;
                if (this.IsArc == true && this.Bulge != 1 && chordlength > 0)
                {
                    double param = Math.Abs(this.Bulge) * (chordlength / 2);
                    // Simplifies to chord²/(8h) - h/2, the signed distance from the chord midpoint
                    // to the centre. For chord 10 and bulge 0.5 (h 2.5) it gives 3.75, and for
                    // bulge 1 it gives 0. Bulge 1 is excluded here as well.
                    double result = ((chordlength * chordlength) / (8 * param)) + (param / 2) - param;
                    // The angle AngleToMid plus PI points the opposite way from AngleToMid, along
                    // the line to the centre.
                    return Points.Polar(this.ChordMid, this.AngleToMid + Math.PI, result);
                }
                else
                {
                    return this.ChordMid;
                }
            }
        }
        // Description summary:
        //     Gets the ChordLength of the segment
        public double ChordLength
        {
            get
            {
                return _Start.DistanceTo(_End);
            }
        }
        // Description summary:
        //     Gets the ChordMid of the segment
        public Point3d ChordMid
        {
            get
            {
                return Points.Mid(_Start, _End);
            }
        }
        // Description summary:
        //     Gets the Curve2d of the segment
        public ACets.Geometry.Curve2d Curve2d
        {
            get
            {
                if (this.IsArc == true)
                {
                    return this.Arc2d;
                }
                else
                {
                    return this.Line2d;
                }
            }
        }
        // Description summary:
        //     Gets the Curve3d of the segment
        public ACets.Geometry.Curve3d Curve3d
        {
            get
            {
                if (this.IsArc == true)
                {
                    return this.Arc3d;
                }
                else
                {
                    return this.Line3d;
                }
            }
        }
        // Description summary:
        //     Gets or sets the Elevation of the segment
        public double Elevation
        {
            get
            {
                return _Start.Z;
            }
            set
            {
                this.Flatten(value);
            }
        }
        // Description summary:
        //     Gets or sets the End of the segment
        public Point3d End
        {
            get
            {
                return _End;
            }
            set
            {
                // The bulge is recomputed on the current arc before the endpoint moves, so the
                // segment keeps lying on the same circle.
                if (this.IsArc == true)
                {
                    this.Bulge = ArcBulge.GetBulge(_Start, value, this.Arc3d);
                }
                _End = value;
            }
        }
        // Description summary:
        //     Gets the End of the segment as Point2d
        public Point2d End2d
        {
            get
            {
                return Points.To2d(_End);
            }
        }
        // Description summary:
        //     Gets the Extents of the segment
        public ADB.Extents3d Extents
        {
            get
            {
                // Curve3d is the arc or line depending on IsArc. It never returns null, because
                // Arc3d is only used when IsArc is true.
                BoundBlock3d bb = this.Curve3d.BoundBlock;
                return new ADB.Extents3d(bb.GetMinimumPoint(), bb.GetMaximumPoint());
            }
        }
        // Description summary:
        //     Gets the point on the segment which is closest to the passed Point for 3d.
        //
        // Arguments
        //
        // ptPoint: The Point from where the closest Point is searched
        //
        // Returns: The Point on the segment being the closest to the ptPoint argument.
        public PointOnCurve3d GetClosestPointTo(Point3d ptPoint)
        {
            return this.Curve3d.GetClosestPointTo(ptPoint);
        }
        // Description summary:
        //     Gets the point on the segment which is closest to the passed
        //     Point for 3d projected along the normal of the WCS.
        //
        // Arguments
        //
        // ptPoint: The Point from where the closest Point is searched
        //
        // Returns: The Point on the segment being the closest to the ptPoint argument.
        public PointOnCurve3d GetClosestPointToProjection(Point3d ptPoint)
        {
            return this.GetClosestPointToProjection(ptPoint, Angle.WCS.Normal);
        }
        // Description summary:
        //     Gets the point on the segment which is closest to the passed
        //     Point for 3d projected along the passed direction.
        //
        // Arguments
        //
        // ptPoint: The Point from where the closest Point is searched
        //          projectDirection: The direction that should be used to project the point
        //          onto the segment.
        //
        // Returns: The Point on the segment being the closest to the ptPoint argument.
        public PointOnCurve3d GetClosestPointToProjection(Point3d ptPoint, Vector3d projectDirection)
        {
            return this.Curve3d.GetProjectedClosestPointTo(ptPoint, projectDirection);
        }
        // Description summary:
        //     Gets the Height of the segment
        public double Height
        {
            get
            {
                double chordlength = this.ChordLength;
                if (this.IsArc == true
                    && chordlength > 0)
                {
                    return Math.Abs(this.Bulge) * (chordlength / 2);
                }
                return 0;
            }
        }
        // Description summary:
        //     Gets the Id of the segment
        public int Id { get; private set; }
        // Description summary:
        //     Gets the IsArc of the segment
        public bool IsArc
        {
            get
            {
                return (this.Bulge != 0);
            }
        }
        // Description summary:
        //     Gets the IsZeroLength of the segment
        public bool IsZeroLength
        {
            get
            {
                return (this.ChordLength == 0);
            }
        }
        // Description summary:
        //     Gets the native line segment 2d
        public LineSegment2d Line2d
        {
            get
            {
                return new LineSegment2d(Points.To2d(_Start), Points.To2d(_End));
            }
        }
        // Description summary:
        //     Gets the native line segment 3d
        public LineSegment3d Line3d
        {
            get
            {
                return new LineSegment3d(_Start, _End);
            }
        }
        // Description summary:
        //     Gets the Length of the segment
        public double Length
        {
            get
            {
                double chordlength = this.ChordLength;
                if (this.IsArc == true
                    && chordlength > 0)
                {
                    // Atan(bulge)*2 is half the included angle, so arcang is the full included
                    // angle (4*atan(bulge)). With bulge 1, ang is PI/2, the radius is chord/2, and
                    // the length is PI*chord/2.
                    double ang = Math.Atan(this.Bulge) * 2;
                    double arcang = ang * 2;
                    double radius = (chordlength / 2) / Math.Sin(ang);
                    // For a negative bulge, ang and Sin(ang) are both negative, so the product
                    // stays positive.
                    return arcang * radius;
                }
                else
                {
                    return chordlength;
                }
            }
        }
        // Description summary:
        //     Gets the Mid of the segment
        public Point3d Mid
        {
            get
            {
                if (this.IsArc == true)
                {
                    return _Mid(this._Start, this._End, this.Bulge);
                }
                else
                {
                    return this.ChordMid;
                }
            }
        }
        // Description summary:
        //     Gets the Radius of the segment
        public double Radius
        {
            get
            {
                double length = this.ChordLength;
                if (this.IsArc == true
                    && length > 0)
                {
                    double ang = Math.Atan(this.Bulge) * 2;
                    // Abs makes the radius positive for clockwise arcs as well. A zero-length
                    // chord returns 0 instead of dividing by zero.
                    return Math.Abs((length / 2) / Math.Sin(ang));
                }
                else
                {
                    return 0;
                }
            }
        }
        // Description summary:
        //     Gets or sets the Start of the segment
        public Point3d Start
        {
            get
            {
                return _Start;
            }
            set
            {
                // As with End, the bulge is recomputed against the unchanged arc first and only
                // then is the start replaced.
                if (this.IsArc == true)
                {
                    this.Bulge = ArcBulge.GetBulge(value, _End, this.Arc3d);
                }
                _Start = value;
            }
        }
        // Description summary:
        //     Gets the Start of the segment as Point2d
        public Point2d Start2d
        {
            get
            {
                return Points.To2d(_Start);
            }
        }

        // Description summary:
        //     Gets the segment as TypedValue list
        public TypedValueCollection AsList()
        {
            TypedValueCollection oList = new TypedValueCollection();
            oList.AddListBegin();
            oList.AddDottedPair(10, this.Start);
            oList.AddDottedPair(11, this.End);
            if (this.IsArc == true)
            {
                oList.AddDottedPair(12, this.Center);
            }
            // Group codes: 10 start, 11 end, 12 center (arcs only), 40 length, 42 bulge, 50 angle
            // to end, 70 id.
            oList.AddDottedPair(40, this.Length);
            oList.AddDottedPair(42, this.Bulge);
            oList.AddDottedPair(50, this.AngleToEnd);
            oList.AddDottedPair(70, this.Id);
            oList.AddListEnd();
            return oList;
        }
        // Description summary:
        //     Gets the segment as native BulgeVertex for a polyline.
        public ADB.BulgeVertex AsVertex()
        {
            // Only the start point goes into the vertex, and Z is dropped. The end comes from the
            // next vertex.
            return new ADB.BulgeVertex(Start2d, Bulge);
        }
        // Description summary:
        //     Clone the current PlineSegment
        public PlineSegment Clone()
        {
            return new PlineSegment(this);
        }
        // Description summary:
        //     Determines if an object is equal to another object.
        //
        // Arguments
        //
        // obj: The Object that should be compared with this
        //
        // Returns: Return True if all Values are the same
        public override bool Equals(object obj)
        {
            bool result = false;
            if (obj is PlineSegment)
            {
                PlineSegment oSeg = (PlineSegment)obj;
                result = ((this.Start.Equals(oSeg.Start) && this.End.Equals(oSeg.End)) ?
                        this.Bulge.Equals(oSeg.Bulge)
                        : false);
            }
            return result;
        }
        // Description summary:
        //     Ändert den Höhenwert (Z) des Segments
        //
        // Arguments
        //
        // nNewHeight: Höhe der neuen Horizontalen auf die der PlineSegment projeziert
        //             werden soll. Default : 0
        public void Flatten(double nNewHeight = 0)
        {
            // Only Z is changed. X, Y and the bulge stay as they are.
            this._Start = this._Start.Add(new Vector3d(0, 0, nNewHeight - this._Start.Z));
            this._End = this._End.Add(new Vector3d(0, 0, nNewHeight - this._End.Z));
        }
        // Description summary:
        //     Serves as a hash function for a particular type.
        //
        // Returns: A hash code for the current
        public override int GetHashCode()
        {
            // Uses reference hashing even though Equals compares values, so equal segments can
            // have different hash codes.
            return base.GetHashCode();
        }
        // Description summary:
        //     Gets the Subsegments to the segment. Count of segments ist depending on the
        //     nAngulardeviation
        //
        // Arguments
        //
        // nAngDif: The maxium angular deviation of the subsegments.
        //
        // Returns: A list of PlineSegments
        public List<PlineSegment> GetSegments(double nAngDif)
        {
            List<PlineSegment> oRet = new List<PlineSegment>();
            // A zero-length segment yields an empty list.
            if (!this.IsZeroLength)
            {
                if (IsArc)
                {
                    // For sampling, the subdivision count is one more than the rounded ratio of
                    // included angle to nAngDif. Example: an arc of PI with nAngDif PI/4 gives 5.
                    int nSubSegments = Math.Abs(System.Convert.ToInt32(Math.Round(this.ArcAngle / nAngDif, 0)))
                                        + 1;
                    PointOnCurve3d[] arrPoints;
                    // If sampling yields two points or fewer, a single straight chord is used.
                    // Sub-segments are always straight and carry Id 0.
                    if (nSubSegments >= 2
                        && (arrPoints = this.Arc3d.GetSamplePoints(nSubSegments)) != null
                        && arrPoints.Length > 2)
                    {
                        for (int nCount = 0; nCount < arrPoints.Length - 1; nCount++)
                        {
                            oRet.Add(new PlineSegment(arrPoints[nCount].Point, arrPoints[nCount + 1].Point));
                        }
                    }
                    else
                    {
                        oRet.Add(new PlineSegment(_Start, _End));
                    }
                }
                else
                {
                    oRet.Add(new PlineSegment(_Start, _End));
                }
            }
            return oRet;
        }
        // Description summary:
        //     Returns all intersecting Points of the PlineSegment with the passed line segment.
        //     If the intersection cannot be computed then returns null.
        //
        // Arguments
        //
        // oSeg: A line segment
        //
        // Returns: Array of intersection Points; null if the intersection failed
        public Point3d[] IntersectWith(LineSegment3d oSeg)
        {
            Point3d[] oRet;
            try
            {
                if (this.IsArc)
                {
                    oRet = this.Arc3d.IntersectWith(oSeg);
                }
                else
                {
                    oRet = this.Line3d.IntersectWith(oSeg);
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                oRet = null;
            }
            return oRet;
        }
        // Description summary:
        //     Returns all intersecting Points of the PlineSegment with the passed segment.
        //     If the intersection cannot be computed then returns null.
        //
        // Arguments
        //
        // oSeg: A PlineSegment
        //
        // Returns: Array of intersection Points; null if the intersection failed
        public Point3d[] IntersectWith(PlineSegment oSeg)
        {
            Point3d[] oRet;
            try
            {
                if (this.IsArc)
                {
                    if (oSeg.IsArc)
                    {
                        oRet = this.Arc3d.IntersectWith(oSeg.Arc3d);
                    }
                    else
                    {
                        oRet = this.Arc3d.IntersectWith(oSeg.Line3d);
                    }
                }
                else
                {
                    if (oSeg.IsArc)
                    {
                        oRet = oSeg.Arc3d.IntersectWith(this.Line3d);
                    }
                    else
                    {
                        oRet = this.Line3d.IntersectWith(oSeg.Line3d);
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception)
            {
                oRet = null;
            }
            return oRet;
        }
        // Description summary:
        //     Gets a value indicating whether the segment, the Start and the End Point
        //     are equal
        //
        // Arguments
        //
        // oSeg: The PlineSegment that should be compared with this
        //
        // Returns: True if the values [Bulge, Start, End] in both segments are equal
        //          or the segments are equal in reversed direction.
        public Boolean IsEqualTo(PlineSegment oSeg)
        {
            // True if the segments match in the same direction, or if they match reversed with the
            // bulge sign flipped.
            return !(!this.Start.Equals(oSeg.Start)
                    || !this.End.Equals(oSeg.End)
                    || !this.Bulge.Equals(oSeg.Bulge))
                    || this.Start.Equals(oSeg.End)
                        && this.End.Equals(oSeg.Start)
                        && this.Bulge.Equals(-oSeg.Bulge);
        }
        // Description summary:
        //     Gets a value indicating that the segment is intersecting the segment
        //
        // Arguments
        //
        // oSeg: PlineSegment that should be comparing to this
        //
        // Returns: True, if the segment is intersecting the passed segment, otherwise
        //          false
        public Boolean IsIntersecting(PlineSegment oSeg)
        {
            // IntersectWith can return null, which is treated as no intersection.
            Point3d[] arrPoints = this.IntersectWith(oSeg);
            return arrPoints != null && arrPoints.Length != 0;
        }
        // Description summary:
        //     Gets a value indicating that the ptPoint is located on the segment (include
        //     the Start and End Point)
        //
        // Arguments
        //
        // ptPoint: Point that should be controlled
        //
        // Returns: True, if the Point is lying on the segment, otherwise false
        public Boolean IsOn(Point2d ptPoint)
        {
            // Start and end points are accepted first by exact IsEqualTo before the curve test is
            // run.
            if (ptPoint.IsEqualTo(this.Start2d)
                || ptPoint.IsEqualTo(this.End2d)
                )
            {
                return true;
            }
            else if (this.IsArc == true)
            {
                return this.Arc2d.IsOn(ptPoint);
            }
            else
            {
                return this.Line2d.IsOn(ptPoint);
            }
        }
        // Description summary:
        //     Gets a value indicating that the ptPoint is located on the segment (include
        //     the Start and End Point) at 3d coordinate system
        //
        // Arguments
        //
        // ptPoint: Point that should be controlled
        //
        // Returns: True, if the Point is lying on the segment, otherwise false
        public Boolean IsOn(Point3d ptPoint)
        {
            if (ptPoint.IsEqualTo(_Start) || ptPoint.IsEqualTo(_End))
            {
                return true;
            }
            else if (this.IsArc == true)
            {
                // Arcs are tested with a fixed tolerance of 1e-7, while lines use the default
                // tolerance.
                return this.Arc3d.IsOn(ptPoint, new Tolerance(1e-7, 1e-7));
            }
            else
            {
                return this.Line3d.IsOn(ptPoint);
            }
        }
        // Description summary:
        //     Returns if the ordinate nY is located between StartY and EndY of the segment Values
        //
        // Arguments
        //
        // nY: Ordinate that should be comparing to the segments StartY and EndY
        //
        // Returns: True, if the ordinate nY is between the segments StartY and EndY values
        //          (greater/smaller as the StartY and smaller/greater as EndY).
        public Boolean MeetsOrdinate(double nY)
        {
            // True if nY lies between the start and end Y values in either direction, ends
            // included.
            return !(!(this._Start.Y >= nY) || !(nY >= this._End.Y))
                    || (this._Start.Y <= nY && nY <= this._End.Y);
        }
        // Description summary:
        //     Moves the PlineSegment in the direction of the vector
        //
        // Arguments
        //
        // oVector: Vector in which direction the segment should be moved
        public void Move(Vector3d oVector)
        {
            this._Start = this._Start.Add(oVector);
            this._End = this._End.Add(oVector);
        }
        // Description summary:
        //     Reverses the segment for 3d and projected to wcs (negative bulge), so start
        //     and end are exchanging
        public void Reverse()
        {
            // Swaps the fields directly, because the Start and End setters would recompute the
            // bulge.
            Point3d ptTemp = this._Start;
            this._Start = this._End;
            this._End = ptTemp;
            // When the direction is reversed, the bulge sign is flipped so the arc keeps bulging
            // to the same side.
            this.Bulge *= -1;
        }
        internal void SetIndex(Int32 NewId)
        {
            this.Id = NewId;
        }
        /// <summary>
        /// set points
        /// </summary>
        public void SetPoints(Point3d pStart, Point3d pEnd)
        {
            // Points are replaced without recomputing the bulge, so an arc keeps its bulge value
            // and its curvature changes.
            this._Start = pStart;
            this._End = pEnd;
        }
        // Description summary:
        //     Converts the segment to a String representation.
        //
        // Returns: A string representation of the segment.
        public override string ToString()
        {
            return "PlineSegment, Length=" + this.Length.ToString("0.00") + "; "
                + (this.IsArc == true ?
                        "IsArc: B(" + this.Bulge.ToString("0.00") + ") R(" + this.Radius.ToString("0.00") + ")"
                        : "linear");
        }
    }
}
