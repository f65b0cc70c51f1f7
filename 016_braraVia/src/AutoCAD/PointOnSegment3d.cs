/*
 * Pairs a point found on a 3D curve with the polyline segment it lies on, and turns that pair into
 * a polyline-wide parameter: the segment Id plus the fraction along the segment. The constructor
 * and SetData both set ContainsResult, so a default instance reads false and has a Parameter of 0.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using braraVia.Common;

namespace braraVia.AutoCAD
{
    public struct PointOnSegment3d
    {
        #region Fields

        private PointOnCurve3d _Curve;
        private PlineSegment _Segment;
        private bool _ContainsResult;

        #endregion

        #region Properties

        public PointOnCurve3d Curve { get { return _Curve; } }
        public PlineSegment Segment { get { return _Segment; } }
        public bool ContainsResult { get { return _ContainsResult; } }
        /// <summary>
        /// Returns 0 when no curve point is held.
        /// </summary>
        public double Parameter
        {
            get
            {
                if (_Curve != null)
                {
                    // A curve parameter of exactly 1 is the segment's end, so the result is the
                    // next whole value, Id + 1.
                    if (_Curve.Parameter == 1) return 1 + _Segment.Id;
                    else
                    {
                        double dblResult = 0;
                        // For arcs, the fraction is measured by length. Example: Id 3, arc length
                        // 10, length 2.5 from the start to the point gives 3 + 2.5 / 10 = 3.25.
                        // Zero-length arcs fall through to the GetRemainder branch.
                        if (_Segment.IsArc && _Segment.Length > 0)
                        {
                            dblResult = _Segment.Curve3d.GetLength(0, _Curve.Parameter, 0);
                            dblResult /= _Segment.Length;
                        }
                        else dblResult = Common.Convert.GetRemainder(_Curve.Parameter);
                        return _Segment.Id + dblResult;
                    }
                }
                else return 0;
            }
        }

        #endregion

        #region Constructors
        
        public PointOnSegment3d(PointOnCurve3d oCurve, PlineSegment oSegment)
        {
            _ContainsResult = true;
            _Curve = oCurve;
            _Segment = oSegment;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overwrites all three fields in the same way as the constructor, so an instance can be
        /// reused for a new result.
        /// </summary>
        public void SetData(PointOnCurve3d oCurve, PlineSegment oSegment)
        {
            _ContainsResult = true;
            _Curve = oCurve;
            _Segment = oSegment;
        }

        #endregion

    }
}
