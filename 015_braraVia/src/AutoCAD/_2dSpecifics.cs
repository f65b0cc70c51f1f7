using braraVia.Common;
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Keeps a ring's segments consistent with its topology and role: polygons with more than two
    /// segments are closed, exterior rings run counter-clockwise and interior rings clockwise.
    /// </summary>
    public class PlineGeometry
    {
        private PlineGeometry _Parent = null;
        /// <summary>
        /// Nadřzený prvek
        /// </summary>
        public PlineGeometry Parent
        {
            get { return _Parent; }
            // Assigning a parent also turns a plain line into a polygon, so setting any parent,
            // even null, re-runs the closing and orientation rules.
            set { SetParent(value); }
        }
        private PlineSegmentCollection _Segments;
        /// <summary>
        /// Segmenty geometrie
        /// </summary>
        public PlineSegmentCollection Segments
        {
            get { return _Segments; }
            // The collection instance is kept and its content replaced, so outside references to
            // Segments stay valid; the new content is then closed and oriented.
            set { _Segments.ReplaceWith(value); CheckSegments(); }
        }
        private PlineGeometryType _Topology;
        /// <summary>
        /// Typ křivky/ploch
        /// </summary>
        public PlineGeometryType Topology
        {
            get { return _Topology; }
            set { _Topology = value; CheckSegments(); }
        }
        private PlineGeometryRingType _Type;
        /// <summary>
        /// Typ prvku
        /// </summary>
        public PlineGeometryRingType Type
        {
            get { return _Type; }
            set { _Type = value; CheckSegments(); }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PlineGeometry()
        {
            _Parent = null;
            _Segments = new PlineSegmentCollection();
            _Topology = PlineGeometryType.Line;
            _Type = PlineGeometryRingType.Exterior;
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="lstSegments"></param>
        public PlineGeometry(IEnumerable<PlineSegment> lstSegments) : this()
        {
            // The segments are normalized at once, but the default topology is Line, so a polygon
            // is only closed and oriented once Topology is set.
            _Segments.ReplaceWith(lstSegments); CheckSegments();
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PlineGeometry(IEnumerable<PlineSegment> lstSegments, PlineGeometry exterior) : this()
        {
            if (exterior == null) _Type = PlineGeometryRingType.Exterior;
            else
            {
                _Topology = PlineGeometryType.Polygon;
                _Parent = exterior; _Type = PlineGeometryRingType.Interior;
            }
            _Segments.ReplaceWith(lstSegments); CheckSegments();
        }
        /// <summary>
        /// Nastavení prvku
        /// </summary>
        /// <param name="exterior">Objekt</param>
        public void SetParent(PlineGeometry exterior)
        {
            // Only a Line is promoted; any other topology is left as it is.
            if (_Topology == PlineGeometryType.Line) _Topology = PlineGeometryType.Polygon;
            _Parent = exterior; _Type = (exterior == null ? PlineGeometryRingType.Exterior : PlineGeometryRingType.Interior);
            CheckSegments();
        }
        /// <summary>
        /// Zajistí, že geometrie je bezproblémová. Uzavřená nebo pootočená v jednom směru. Bez ohledu na to, co ji předá.
        /// </summary>
        private void CheckSegments()
        {
            // Two segments or fewer cannot form a ring, so they are left open and unoriented.
            if (_Segments.Count > 2 && _Topology == PlineGeometryType.Polygon)
            {
                if (!_Segments.Closed) _Segments.Close();

                // Reversal flips direction only after closing, so the closing segment is part of
                // the orientation test.
                if ((_Type == PlineGeometryRingType.Exterior && _Segments.Clockwise) || (_Type == PlineGeometryRingType.Interior && !_Segments.Clockwise)) _Segments.Reverse();
            }
            else if (_Topology == PlineGeometryType.Line && _Type == PlineGeometryRingType.Interior) _Type = PlineGeometryRingType.Exterior;
        }
    }
    public struct PointOnSegment3d
    {
        private Teigha.Geometry.PointOnCurve3d _Curve;
        /// <summary>
        /// Bod na segmentu. K dispose nedochází
        /// </summary>
        public Teigha.Geometry.PointOnCurve3d Curve
        {
            get { return _Curve; }
        }
        private PlineSegment _Segment;
        /// <summary>
        /// Segment, na kterém je bod
        /// </summary>
        public PlineSegment Segment
        {
            get { return _Segment; }
        }
        private bool _ContainsResult;
        /// <summary>
        /// True, pokud result obsahuje bod(y, které byly vybrány)
        /// </summary>
        public bool ContainsResult
        {
            get { return _ContainsResult; }
        }
        /// <summary>
        /// Parametr po segmentech. Jestliže se jedná o křivku, jsou na dílčí křivce ship body.
        /// </summary>
        public double Parameter
        {
            get
            {
                if (_Curve != null)
                {
                    // The end of a curve maps to the start of the next segment, e.g. Id 3 at
                    // parameter 1 gives 4.
                    if (_Curve.Parameter == 1d) return 1d + _Segment.Id;
                    else
                    {
                        double dblRem = 0d;
                        // An arc's native parameter is not proportional to length, so the length
                        // up to the point is divided by the arc length to get a 0..1 fraction; a
                        // zero-length arc falls through to the remainder.
                        if (_Segment.IsArc && _Segment.Length > 0d)
                        {
                            dblRem = _Segment.Curve3d.GetLength(0d, _Curve.Parameter, 0d); dblRem /= _Segment.Length;
                        }
                        else dblRem = braraVia.Common.Convert.GetRemainder(_Curve.Parameter);

                        // Whole part is the segment index, fraction the position on it, e.g. Id 2
                        // at half its length gives 2.5.
                        return _Segment.Id + dblRem;
                    }
                }
                else
                    return 0d;
            }
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="oCurve">Bod na segmentu</param>
        /// <param name="oSegment">Segment</param>
        public PointOnSegment3d(Teigha.Geometry.PointOnCurve3d oCurve, PlineSegment oSegment)
        {
            _ContainsResult = true;
            _Curve = oCurve;
            _Segment = oSegment;
        }
        /// <summary>
        /// Nastavení
        /// </summary>
        /// <param name="oCurve">Bod na segmentu</param>
        /// <param name="oSegment">Segment</param>
        public void SetData(Teigha.Geometry.PointOnCurve3d oCurve, PlineSegment oSegment)
        {
            _ContainsResult = true;
            _Curve = oCurve;
            _Segment = oSegment;
        }
    }
}
