/*
 * Keeps a polyline as either an open line or a polygon ring built from segments, and keeps its
 * segment list consistent with its topology and ring type. The property setters and the
 * constructors that take segments all end by calling CheckSegments. CheckSegments closes polygon
 * rings and orients them: exterior rings end up not clockwise, interior rings clockwise. Giving a
 * geometry a parent makes it an interior ring, and turns a line into a polygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace braraVia.AutoCAD
{
    public class PlineGeometry
    {
        #region Fields

        /// <summary>
        /// The exterior ring that contains this one; null means this geometry is itself exterior.
        /// </summary>
        private PlineGeometry _Parent = null;
        private PlineSegmentCollection _Segments = null;
        private PlineGeometryType _Topology = PlineGeometryType.Line;
        private PlineGeometryRingType _Type = PlineGeometryRingType.Exterior;

        #endregion

        #region Properties

        public PlineGeometry Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                // Goes through SetParent so that the ring type, the topology and the orientation
                // follow the new parent.
                SetParent(value);
            }
        }
        public PlineSegmentCollection Segments
        {
            get
            {
                return _Segments;
            }
            set
            {
                // _Segments is never reassigned; the value is handed to ReplaceWith on the
                // existing collection and the result is checked again.
                _Segments.ReplaceWith(value);
                CheckSegments();
            }
        }
        public PlineGeometryType Topology
        {
            get
            {
                return _Topology;
            }
            set
            {
                _Topology = value;
                CheckSegments();
            }
        }
        public PlineGeometryRingType Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
                CheckSegments();
            }
        }

        #endregion

        #region Constructors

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
        public PlineGeometry(IEnumerable<PlineSegment> lstSegments, PlineGeometry exterior) : this()
        {
            // A null exterior leaves the topology as Line, so this behaves like the
            // single-argument constructor.
            if (exterior == null) _Type = PlineGeometryRingType.Exterior;
            else
            {
                _Parent = exterior;
                // An interior ring only makes sense as a polygon, so the topology is forced here
                // before the segments are checked.
                _Type = PlineGeometryRingType.Interior;
                _Topology = PlineGeometryType.Polygon;
            }
            _Segments.ReplaceWith(lstSegments);
            CheckSegments();
        }

        #endregion

        #region Methods

        public void SetParent(PlineGeometry exterior)
        {
            // Only Line is upgraded to Polygon. Clearing the parent later leaves the topology as
            // it is, while the type goes back to Exterior.
            if (exterior != null && _Topology == PlineGeometryType.Line) _Topology = PlineGeometryType.Polygon;
            _Parent = exterior;
            _Type = exterior == null ? PlineGeometryRingType.Exterior : PlineGeometryRingType.Interior;
            CheckSegments();
        }
        private void CheckSegments()
        {
            // Example: an interior polygon of 4 segments that are not clockwise is closed if
            // needed and then reversed. A polygon of 2 or fewer segments is left untouched. A line
            // marked Interior reverts to Exterior, so setting Type to Interior on a line does not
            // stick.
            if (_Segments.Count > 2 && _Topology == PlineGeometryType.Polygon)
            {
                if (!_Segments.Closed) _Segments.Close();
                if ((_Type == PlineGeometryRingType.Exterior && _Segments.Clockwise) ||
                    (_Type == PlineGeometryRingType.Interior && !_Segments.Clockwise)) _Segments.Reverse();
            }
            else if (_Topology == PlineGeometryType.Line && _Type == PlineGeometryRingType.Interior) 
                _Type = PlineGeometryRingType.Exterior;
        }

        #endregion

    }
}
