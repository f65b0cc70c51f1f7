/*
 * Exposes polyline, point-list, shape-file, hatch, linetype and application queries to Lisp
 * through methods registered with LispFunction. Each method first passes its raw argument buffer
 * to WriteLog, then unpacks it with AsArray and picks a form by comparing the argument count and
 * each TypedValue's type code with LispDataType values. A buffer that fits no form yields nil or
 * false. Drawing objects are opened read-only inside a TransactionHelper.Run delegate, which
 * writes its findings into locals captured from the enclosing method, and those locals are read
 * after Run returns. Geometry and lookups are handed to Pline, Symbols,
 * PlineErrorMarkerCollection, SHX, Hatches, Linetypes and AcadApp, while nested Lisp lists are
 * built with TypedValueCollection and converted with ToResultBuffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;

namespace braraVia
{
    public partial class ScFunctions : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        // Lisp Functions -------------------------------------------------------------------------
        [LispFunction("polyline_containspoint")]
        public static bool LispScPolylineContainsPoint(ResultBuffer rb)
        {
            // Tests whether a point lies inside a curve. Returns false both for a point outside
            // and for arguments that do not fit, so false alone does not mean "outside".
            bool isIncluded = false;
            // Left unassigned here. The condition below assigns it through AsArray only after the
            // null test has passed, because && evaluates left to right and stops at the first
            // false term.
            TypedValue[] arrVals;

            #region LOGGING
            // The raw buffer is logged before any check, so calls rejected by the tests below are
            // logged as well.
            WriteLog("polyline_containspoint", rb);
            #endregion

            // Exactly two arguments are accepted: an object id, then a 2D or 3D point.
            if (rb != null && (arrVals = rb.AsArray()).Length == 2 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && (arrVals[1].TypeCode == (int)LispDataType.Point2d || arrVals[1].TypeCode == (int)LispDataType.Point3d))
            {
                // The type-code test above ensures that Value holds an ObjectId, so this cast
                // reads the argument that was checked.
                ObjectId oPline = (ObjectId)arrVals[0].Value;
                // Both accepted point forms end up as one Point3d, so Pline.Contains receives the
                // same type whichever form the caller passed. A 2D point goes through To3d.
                Point3d oPoint;
                if (arrVals[1].TypeCode == (int)LispDataType.Point3d)
                    oPoint = (Point3d)arrVals[1].Value;
                else
                    oPoint = ((Point2d)arrVals[1].Value).To3d();

                // The delegate assigns the captured isIncluded. If the object does not open as a
                // Curve, the method returns the initial false.
                TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                {
                    // The `as` cast gives null for non-curve entities, and the result then stays
                    // false.
                    using (Curve e = _tr.GetObject(oPline, OpenMode.ForRead) as Curve)
                    {
                        if (e != null)
                        {
                            // Pline.Contains does the containment test itself, given the opened
                            // curve and the point.
                            isIncluded = Pline.Contains(e, oPoint);
                        }
                    }
                });
            }

            return isIncluded;
        }

        /// <summary>
        /// Samples points along a curve. The arguments are (object, step) or (object, step, T/nil);
        /// the step may be an integer or a real.
        /// </summary>
        [LispFunction("polyline_getpoints")]
        public static ResultBuffer LispScPolylineGetPoints(ResultBuffer rb)
        {
            #region LOGGING
            // The call is logged before the null check, so a call without arguments still produces
            // a log entry.
            WriteLog("polyline_getpoints", rb);
            #endregion
            // A call with no arguments arrives as a null buffer and returns nil here, before
            // AsArray is called on it.
            if (rb == null) return null;
            TypedValue[] arrVals;
            // nLen is the argument count, and the test below accepts only two or three.
            int nLen = (arrVals = rb.AsArray()).Length;

            // The step must be an Int16 or a Double, and a third argument, if present, must be T
            // or nil. For example, (polyline_getpoints obj 2.5 T) passes, while a text step or a
            // fourth argument falls through to nil.
            if ((nLen == 2 || nLen == 3) && arrVals[0].TypeCode == (int)LispDataType.ObjectId && (arrVals[1].TypeCode == (int)LispDataType.Int16 || arrVals[1].TypeCode == (int)LispDataType.Double) && (nLen == 2 || (arrVals[2].TypeCode == (int)LispDataType.T_atom || arrVals[2].TypeCode == (int)LispDataType.Nil)))
            {
                // Stays null unless the delegate assigns it. After Run, null is turned into nil.
                Point3dCollection lstPoints = null;
                TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                {
                    // The id comes straight from the checked first argument. A non-curve object
                    // opens as null through the as cast, and no points are taken.
                    using (Curve e = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Curve)
                    {
                        if (e != null)
                        {
                            // An AutoCAD runtime exception thrown while sampling is caught here.
                            // lstPoints then stays null, so the caller gets nil rather than an
                            // error.
                            try
                            {
                                if (nLen == 2)
                                    lstPoints = Pline.GetPoints(e, Convert.ToDouble(arrVals[1].Value));
                                else
                                    lstPoints = Pline.GetPoints(e, Convert.ToDouble(arrVals[1].Value), arrVals[2].TypeCode == (int)LispDataType.T_atom);
                            }
                            catch (Autodesk.AutoCAD.Runtime.Exception exc)
                            {
                                var msg = exc.Message;
                            }
                        }
                    }
                });

                // An empty point list is returned as nil rather than as an empty list.
                if (lstPoints != null && lstPoints.Count > 0)
                {
                    // All sampled points are added through one AddList call, which gives a single
                    // Lisp list of points.
                    TypedValueCollection coll = new TypedValueCollection();
                    coll.AddList(lstPoints);
                    return coll.ToResultBuffer();
                }
                else
                    return null;
            }

            // Reached when the argument count or a type code does not match.
            return null;
        }

        /// <summary>
        /// Returns segment data for a curve. The argument count and types select one of five forms:
        /// (object), (object start end), (object start end mid), (object start end direction) and
        /// (object T).
        /// </summary>
        [LispFunction("polyline_getsegments")]
        public static ResultBuffer LispScPolylineGetSegments(ResultBuffer rb)
        {
            #region LOGGING
            // The call is logged with its raw arguments before any of the five forms is chosen.
            WriteLog("polyline_getsegments", rb);
            #endregion

            // A null buffer skips every form and returns nil at the end. A non-null buffer of an
            // unknown shape still returns the collection built below, which is then empty.
            if (rb != null)
            {
                // One collection serves all five forms. Each branch appends to it from inside its
                // delegate, and it is converted only after the branch has finished.
                TypedValueCollection coll = new TypedValueCollection();

                TypedValue[] arrVals = rb.AsArray();
                int nLen = arrVals.Length;
                // First form: a single object id with nothing after it lists every segment of the
                // curve. (obj T) has two arguments and is handled by the last form.
                if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    // The id is read here so that erasure can be tested before a transaction is
                    // opened.
                    ObjectId nObj = (ObjectId)arrVals[0].Value;

                    // Erased objects are skipped before opening, and the collection stays empty
                    // for them.
                    if (!nObj.Erased())
                    {
                        TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                        {
                            using (Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve)
                            {
                                if (e != null)
                                {
                                    // oPline is null for curves that are not Polyline objects.
                                    // Only the two polyline cases of the switch use it.
                                    Polyline oPline = e as Polyline;
                                    // Receives the arc direction written by GetArcDirection. Its
                                    // value is used only after a call has returned true.
                                    short nDir;
                                    // Dispatch compares the managed type name with the ObjectClass
                                    // names. Any curve matching neither goes to default and is
                                    // treated as one single piece.
                                    switch (e.GetType().Name)
                                    {
                                        case ObjectClass.LWPolylineClassName:
                                            // For a lightweight polyline, all segments are wrapped
                                            // in one outer list. The PolylineClassName branch
                                            // below emits each segment as its own list with no
                                            // outer wrapper, so the two return different shapes.
                                            coll.AddListBegin();
                                            // Every vertex index is visited. A segment whose type
                                            // is neither Line nor Arc adds nothing.
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                            {
                                                if (oPline.GetSegmentType(i) == SegmentType.Line)
                                                {
                                                    LineSegment2d lSeg = oPline.GetLineSegment2dAt(i);
                                                    // A straight segment becomes a two-element list of
                                                    // the 2D start and end points of its LineSegment2d.
                                                    coll.AddList(lSeg.StartPoint.ToTypedValue(), lSeg.EndPoint.ToTypedValue());
                                                }
                                                else if (oPline.GetSegmentType(i) == SegmentType.Arc)
                                                {
                                                    // An arc whose direction cannot be read is skipped
                                                    // without any entry, so the output can hold fewer
                                                    // entries than there are vertices.
                                                    if (e.GetArcDirection(i, out nDir))
                                                    {
                                                        // The arc's end points are read from its
                                                        // CircularArc2d, so they are 2D like the line
                                                        // entries.
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart = oArc.StartPoint;
                                                        Point2d ptEnd = oArc.EndPoint;
                                                        // A polyline's parameter runs from i at vertex i to
                                                        // i + 1 at the next vertex, so i + 0.5 lies halfway
                                                        // along segment i; for an arc segment this is the
                                                        // arc's midpoint. For example, segment 2 is sampled
                                                        // at parameter 2.5.
                                                        Point2d ptMid = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                        // An arc entry has four elements (start, end, mid,
                                                        // direction) and a line entry has two, so callers
                                                        // tell them apart by length.
                                                        coll.AddList(ptStart.ToTypedValue(), ptEnd.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                                    }
                                                }
                                            }
                                            // Closes the outer list opened before the loop, so a
                                            // lightweight polyline that emits no segment still
                                            // returns one empty list.
                                            coll.AddListEnd();
                                            break;
                                        // Here the points come from GetPoint3dAt, so the entries
                                        // carry 3D coordinates rather than the 2D points of the
                                        // lightweight case.
                                        case ObjectClass.PolylineClassName:
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                            {
                                                // The segment type is read once and reused for the
                                                // filter and for the arc test below.
                                                SegmentType oSegType = oPline.GetSegmentType(i);
                                                if (oSegType == SegmentType.Line || oSegType == SegmentType.Arc)
                                                {
                                                    // Each emitted segment gets its own list. That list
                                                    // holds a sublist of the two vertices and, for an
                                                    // arc, a second sublist with the midpoint.
                                                    coll.AddListBegin();
                                                    int nPos1 = i;
                                                    // The last vertex pairs with vertex 0, which is the
                                                    // closing segment. With 4 vertices, i = 3 gives
                                                    // nPos2 = 0. The segment-type test above decides
                                                    // whether that pair is emitted.
                                                    int nPos2 = i == (oPline.NumberOfVertices - 1) ? 0 : i + 1;
                                                    // For segment i, the pair is vertex i and vertex i +
                                                    // 1. At the last index, the pair wraps to vertex 0
                                                    // as computed above.
                                                    coll.AddList(oPline.GetPoint3dAt(nPos1).ToTypedValue(), oPline.GetPoint3dAt(nPos2).ToTypedValue());
                                                    // Arc entries here carry only the midpoint and no
                                                    // direction value, unlike the lightweight case.
                                                    if (oSegType == SegmentType.Arc)
                                                        coll.AddList(oPline.GetPointAtParameter(i + 0.5).ToTypedValue());
                                                    coll.AddListEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            // In default, the whole curve is treated as one arc,
                                            // and only when a direction can be read at index 0.
                                            // Otherwise nothing is added.
                                            if (e.GetArcDirection(0, out nDir))
                                            {
                                                coll.AddListBegin();
                                                // Start and end are reduced to 2D so that this entry
                                                // has the same shape as the lightweight arc entries.
                                                Point2d ptStart = e.StartPoint.ToPoint2d();
                                                Point2d ptEnd = e.EndPoint.ToPoint2d();
                                                // The midpoint is taken at the average parameter.
                                                // For a curve running from parameter 0 to π, it is
                                                // sampled at π/2.
                                                Point2d ptMid = e.GetPointAtParameter((e.StartParam + e.EndParam) / 2).ToPoint2d();
                                                // The entry holds start, end, midpoint and the
                                                // direction read at index 0.
                                                coll.AddList(ptStart.ToTypedValue(), ptEnd.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                                coll.AddListEnd();
                                            }
                                            break;
                                    }
                                }
                            }
                        });
                    }
                }
                else if (nLen == 3 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.Point3d && arrVals[2].TypeCode == (int)LispDataType.Point3d)
                {
                    // Second form: the object, then start and end, both as 3D points. A 2D point
                    // does not match this form and leads to an empty result.
                    ObjectId nObj = (ObjectId)arrVals[0].Value;
                    Point3d ptStart = (Point3d)arrVals[1].Value;
                    Point3d ptEnd = (Point3d)arrVals[2].Value;

                    // An erased object adds nothing, so the call returns an empty result.
                    if (!nObj.Erased())
                    {
                        TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                        {
                            using (Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve)
                            {
                                if (e != null)
                                {
                                    Polyline oPline = e as Polyline;
                                    short nDir;
                                    switch (e.GetType().Name)
                                    {
                                        case ObjectClass.LWPolylineClassName:
                                            // The direction read at index 0 acts as a gate. If it
                                            // fails, the caller's two points are returned
                                            // unchanged as a straight pair.
                                            if (e.GetArcDirection(0, out nDir))
                                            {
                                                // Each arc segment whose direction can be read is
                                                // compared with the caller's two points.
                                                for (int i = 0; i < oPline.NumberOfVertices; i++)
                                                    if (oPline.GetSegmentType(i) == SegmentType.Arc && e.GetArcDirection(i, out nDir))
                                                    {
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart2d = oArc.StartPoint;
                                                        Point2d ptEnd2d = oArc.EndPoint;
                                                        // The match accepts both orders, start to end and
                                                        // end to start. It compares the caller's points
                                                        // after ToPoint2d, so their Z values play no part in
                                                        // it.
                                                        if ((ptStart2d.Equals(ptStart.ToPoint2d()) && ptEnd2d.Equals(ptEnd.ToPoint2d())) || (ptStart2d.Equals(ptEnd.ToPoint2d()) && ptEnd2d.Equals(ptStart.ToPoint2d())))
                                                        {
                                                            // The midpoint is taken at parameter i + 0.5, the
                                                            // middle of segment i, as in the first form.
                                                            Point2d ptMid = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                            // Each matching arc is appended on its own, without
                                                            // an outer list. Several matches give several
                                                            // entries.
                                                            coll.AddList(ptStart2d.ToTypedValue(), ptEnd2d.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                                        }
                                                    }
                                            }
                                            else
                                            {
                                                // The fallback entry has two elements and no
                                                // direction, so callers can tell it from a matched
                                                // arc by its length.
                                                coll.AddList(ptStart.ToTypedValue(), ptEnd.ToTypedValue());
                                            }
                                            break;
                                        // Unlike the lightweight case, there is no gate at index 0
                                        // and no fallback here. When no arc matches, nothing is
                                        // added.
                                        case ObjectClass.PolylineClassName:
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                                if (oPline.GetSegmentType(i) == SegmentType.Arc)
                                                    if (e.GetArcDirection(i, out nDir))
                                                    {
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart2d = oArc.StartPoint;
                                                        Point2d ptEnd2d = oArc.EndPoint;
                                                        if ((ptStart2d.Equals(ptStart.ToPoint2d()) && ptEnd2d.Equals(ptEnd.ToPoint2d())) || (ptStart2d.Equals(ptEnd.ToPoint2d()) && ptEnd2d.Equals(ptStart.ToPoint2d())))
                                                        {
                                                            Point2d ptMid = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                            // A matching arc is appended directly without a
                                                            // wrapping list, as in the lightweight case, and has
                                                            // the same four elements.
                                                            coll.AddList(ptStart2d.ToTypedValue(), ptEnd2d.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                                        }
                                                    }
                                            break;
                                        default:
                                            // The whole curve counts as one arc only when a
                                            // direction can be read at index 0. Otherwise this
                                            // case produces no entry.
                                            if (e.GetArcDirection(0, out nDir))
                                            {
                                                // The midpoint lies halfway by length between the
                                                // two given points, which are expected to lie on the
                                                // curve. Distances 2 and 10 give the point at
                                                // distance 6.
                                                Point3d ptMid = e.GetPointAtDist((e.GetDistAtPoint(ptStart) + e.GetDistAtPoint(ptEnd)) / 2);

                                                // The caller's original 3D points are echoed here,
                                                // not points read from the curve.
                                                coll.AddList(((Point3d)arrVals[1].Value).ToTypedValue(), ((Point3d)arrVals[2].Value).ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                            }
                                            break;
                                    }
                                }
                            }
                        });
                    }
                }
                else if (nLen == 4 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.Point3d && arrVals[2].TypeCode == (int)LispDataType.Point3d && arrVals[3].TypeCode == (int)LispDataType.Point3d)
                {
                    // Third form: the caller also supplies a 3D midpoint. It is used only by the
                    // lightweight fallback and by the default case.
                    ObjectId nObj = (ObjectId)arrVals[0].Value;
                    Point3d ptStart = (Point3d)arrVals[1].Value;
                    Point3d ptEnd = (Point3d)arrVals[2].Value;
                    Point3d ptMid = (Point3d)arrVals[3].Value;

                    if (!nObj.Erased())
                    {
                        TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                        {
                            using (Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve)
                            {
                                if (e != null)
                                {
                                    Polyline oPline = e as Polyline;
                                    short nDir;
                                    switch (e.GetType().Name)
                                    {
                                        case ObjectClass.LWPolylineClassName:
                                            // The same gate as in the second form applies. If no
                                            // direction can be read at index 0, the caller's
                                            // points are echoed instead of searching the arcs.
                                            if (e.GetArcDirection(0, out nDir))
                                            {
                                                for (int i = 0; i < oPline.NumberOfVertices; i++)
                                                    if (oPline.GetSegmentType(i) == SegmentType.Arc && e.GetArcDirection(i, out nDir))
                                                    {
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart2d = oArc.StartPoint;
                                                        Point2d ptEnd2d = oArc.EndPoint;
                                                        if ((ptStart2d.Equals(ptStart.ToPoint2d()) && ptEnd2d.Equals(ptEnd.ToPoint2d())) || (ptStart2d.Equals(ptEnd.ToPoint2d()) && ptEnd2d.Equals(ptStart.ToPoint2d())))
                                                        {
                                                            // When an arc matches, the midpoint computed here is
                                                            // returned and the caller's midpoint is not used.
                                                            Point2d ptMid2d = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                            // As in the second form, each matching arc is
                                                            // appended as its own four-element entry.
                                                            coll.AddList(ptStart2d.ToTypedValue(), ptEnd2d.ToTypedValue(), ptMid2d.ToTypedValue(), nDir);
                                                        }
                                                    }
                                            }
                                            else
                                            {
                                                // The fallback echoes all three given points. It has
                                                // no direction, so it has three elements instead of
                                                // four.
                                                coll.AddList(ptStart.ToTypedValue(), ptEnd.ToTypedValue(), ptMid.ToTypedValue());
                                            }
                                            break;
                                        // As in the second form, there is no gate or fallback
                                        // here, and the caller's midpoint is not used.
                                        case ObjectClass.PolylineClassName:
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                                if (oPline.GetSegmentType(i) == SegmentType.Arc)
                                                    if (e.GetArcDirection(i, out nDir))
                                                    {
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart2d = oArc.StartPoint;
                                                        Point2d ptEnd2d = oArc.EndPoint;
                                                        if ((ptStart2d.Equals(ptStart.ToPoint2d()) && ptEnd2d.Equals(ptEnd.ToPoint2d())) || (ptStart2d.Equals(ptEnd.ToPoint2d()) && ptEnd2d.Equals(ptStart.ToPoint2d())))
                                                        {
                                                            Point2d ptMid2d = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                            coll.AddList(ptStart2d.ToTypedValue(), ptEnd2d.ToTypedValue(), ptMid2d.ToTypedValue(), nDir);
                                                        }
                                                    }
                                            break;
                                        default:
                                            if (e.GetArcDirection(0, out nDir))
                                            {
                                                // For other curves, nothing is computed: the
                                                // caller's three points are returned with the
                                                // direction read at index 0.
                                                coll.AddList(ptStart.ToTypedValue(), ptEnd.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                            }
                                            break;
                                    }
                                }
                            }
                        });
                    }
                }
                else if (nLen == 4 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.Point3d && arrVals[2].TypeCode == (int)LispDataType.Point3d && arrVals[3].TypeCode == (int)LispDataType.Int16)
                {
                    // Fourth form: a short direction takes the place of the midpoint. In the
                    // lightweight case, the entry's direction comes from the caller.
                    ObjectId nObj = (ObjectId)arrVals[0].Value;
                    Point3d ptStart = (Point3d)arrVals[1].Value;
                    Point3d ptEnd = (Point3d)arrVals[2].Value;
                    // The Int16 type-code test above makes this cast to short match the value
                    // passed.
                    short nDir = (short)arrVals[3].Value;

                    if (!nObj.Erased())
                    {
                        TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                        {
                            using (Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve)
                            {
                                if (e != null)
                                {
                                    Polyline oPline = e as Polyline;
                                    switch (e.GetType().Name)
                                    {
                                        case ObjectClass.LWPolylineClassName:
                                            // A separate variable receives the curve's own
                                            // direction, so the caller's nDir stays intact for the
                                            // output below.
                                            short nArcDir;
                                            // The gate at index 0 applies as before, but this form
                                            // has no fallback, so a failed read leaves the result
                                            // empty.
                                            if (e.GetArcDirection(0, out nArcDir))
                                            {
                                                for (int i = 0; i < oPline.NumberOfVertices; i++)
                                                    if (oPline.GetSegmentType(i) == SegmentType.Arc && e.GetArcDirection(i, out nArcDir))
                                                    {
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart2d = oArc.StartPoint;
                                                        Point2d ptEnd2d = oArc.EndPoint;

                                                        if ((ptStart2d.Equals(ptStart.ToPoint2d()) && ptEnd2d.Equals(ptEnd.ToPoint2d())) || (ptStart2d.Equals(ptEnd.ToPoint2d()) && ptEnd2d.Equals(ptStart.ToPoint2d())))
                                                        {
                                                            Point2d ptMid = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                            // The fourth element is the caller's nDir, not the
                                                            // nArcDir just read from the curve.
                                                            coll.AddList(ptStart2d.ToTypedValue(), ptEnd2d.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                                        }
                                                    }
                                            }
                                            break;
                                        // Arcs are matched against the two given points in either
                                        // order, as in the other forms.
                                        case ObjectClass.PolylineClassName:
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                                if (oPline.GetSegmentType(i) == SegmentType.Arc)
                                                    if (e.GetArcDirection(i, out nDir))
                                                    {
                                                        CircularArc2d oArc = oPline.GetArcSegment2dAt(i);
                                                        Point2d ptStart2d = oArc.StartPoint;
                                                        Point2d ptEnd2d = oArc.EndPoint;
                                                        if ((ptStart2d.Equals(ptStart.ToPoint2d()) && ptEnd2d.Equals(ptEnd.ToPoint2d())) || (ptStart2d.Equals(ptEnd.ToPoint2d()) && ptEnd2d.Equals(ptStart.ToPoint2d())))
                                                        {
                                                            Point2d ptMid = oPline.GetPointAtParameter(i + 0.5).ToPoint2d();

                                                            coll.AddList(ptStart2d.ToTypedValue(), ptEnd2d.ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                                        }
                                                    }
                                            break;
                                        default:
                                            if (e.GetArcDirection(0, out nDir))
                                            {
                                                // The midpoint lies halfway by length between the
                                                // given points, as in the second form.
                                                Point3d ptMid = e.GetPointAtDist((e.GetDistAtPoint(ptStart) + e.GetDistAtPoint(ptEnd)) / 2);

                                                // The caller's 3D points are echoed as given, as in
                                                // the second form.
                                                coll.AddList(((Point3d)arrVals[1].Value).ToTypedValue(), ((Point3d)arrVals[2].Value).ToTypedValue(), ptMid.ToTypedValue(), nDir);
                                            }
                                            break;
                                    }
                                }
                            }
                        });
                    }
                }
                else if (nLen == 2 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && arrVals[1].TypeCode == (int)LispDataType.T_atom)
                {  // <object>, T
                    // Fifth form: the object followed by T lists only the straight segments of the
                    // curve.
                    ObjectId nObj = (ObjectId)arrVals[0].Value;

                    if (!nObj.Erased())
                    {
                        TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                        {
                            using (Curve e = _tr.GetObject(nObj, OpenMode.ForRead) as Curve)
                            {
                                if (e != null)
                                {
                                    Polyline oPline = e as Polyline;
                                    switch (e.GetType().Name)
                                    {
                                        case ObjectClass.LWPolylineClassName:
                                            // As in the first form, the lightweight case wraps its
                                            // entries in one outer list.
                                            coll.AddListBegin();
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                            {
                                                // With the T flag, only straight segments are listed
                                                // and arcs are left out.
                                                if (oPline.GetSegmentType(i) == SegmentType.Line)
                                                {
                                                    LineSegment2d lSeg = oPline.GetLineSegment2dAt(i);
                                                    // The 2D start and end points are taken from the
                                                    // LineSegment2d, as in the first form's line
                                                    // entries.
                                                    coll.AddList(lSeg.StartPoint.ToTypedValue(), lSeg.EndPoint.ToTypedValue());
                                                }
                                            }
                                            coll.AddListEnd();
                                            break;
                                        // Each straight segment gets its own list of two 3D
                                        // vertices, and the last vertex pairs with vertex 0.
                                        case ObjectClass.PolylineClassName:
                                            for (int i = 0; i < oPline.NumberOfVertices; i++)
                                            {
                                                SegmentType oSegType = oPline.GetSegmentType(i);
                                                if (oSegType == SegmentType.Line)
                                                {
                                                    coll.AddListBegin();
                                                    int nPos1 = i;
                                                    int nPos2 = i == (oPline.NumberOfVertices - 1) ? 0 : i + 1;
                                                    // The points come from GetPoint3dAt, so unlike the
                                                    // lightweight case they carry Z values.
                                                    coll.AddList(oPline.GetPoint3dAt(nPos1).ToTypedValue(), oPline.GetPoint3dAt(nPos2).ToTypedValue());
                                                    coll.AddListEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            // For other curves, start and end are added as one
                                            // pair without an enclosing list.
                                            Point3d ptStart = e.StartPoint;
                                            Point3d ptEnd = e.EndPoint;
                                            // The curve's own 3D start and end points are
                                            // returned, whatever shape the curve has between them.
                                            coll.AddList(ptStart.ToTypedValue(), ptEnd.ToTypedValue());
                                            break;
                                    }
                                }
                            }
                        });
                    }
                }

                // Every recognised form ends here. An unknown argument shape, an erased object or
                // a non-curve leaves the collection empty.
                return coll.ToResultBuffer();
            }

            // Reached only for a call without arguments.
            return null;
        }

        /// <summary>
        /// Reports orientation, either for one curve or for a point list passed as T, points…, nil.
        /// Every mismatch yields false.
        /// </summary>
        [LispFunction("polyline_isclockwise")]
        public static bool LispScPolylineIsClockwise(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("polyline_isclockwise", rb);
            #endregion

            // Stays false unless a form below sets it, so an unmatched call and a counterclockwise
            // shape give the same answer.
            bool isClockwise = false;
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                int nLen = arrVals.Length;

                // First form: a single object id, opened as a curve and passed to
                // Pline.IsClockwise.
                if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                    {
                        using (Curve e = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Curve)
                        {
                            if (e != null)
                            {
                                isClockwise = Pline.IsClockwise(e);
                            }
                        }
                    });
                }
                else if (nLen > 2 && arrVals[0].TypeCode == (int)LispDataType.T_atom
                    && arrVals[nLen - 1].TypeCode == (int)LispDataType.Nil)
                {
                    // Becomes false as soon as one item is not a point, and the orientation test
                    // is then skipped.
                    bool bPointList = true;
                    // TypeCode is a short, so the two point codes are converted once here for the
                    // comparisons in the loop.
                    short nPointType2d = (short)LispDataType.Point2d;
                    short nPointType3d = (short)LispDataType.Point3d;
                    // The points are gathered in argument order, which is the order IsClockwise
                    // receives them in.
                    Point3dCollection ptPoints = new Point3dCollection();

                    // Each item between the markers must be a 2D or 3D point. 2D points are lifted
                    // to 3D so one collection holds both.
                    for (int i = 1; i < nLen - 1; i++)
                    {
                        // The loop starts at 1 and stops before nLen - 1, so the leading T and the
                        // trailing nil are never read as points. With (T p1 p2 p3 nil), nLen is 5
                        // and indexes 1 to 3 are read.
                        TypedValue oItem = arrVals[i];

                        if (oItem.TypeCode == nPointType2d)
                            ptPoints.Add(((Point2d)oItem.Value).To3d());
                        else if (oItem.TypeCode == nPointType3d)
                            ptPoints.Add((Point3d)oItem.Value);
                        else
                        {
                            // A single non-point item abandons the list, and the result stays
                            // false.
                            bPointList = false;
                            break;
                        }
                    }

                    // The orientation of the collected points decides the result, once every item
                    // has been accepted.
                    if (bPointList)
                        isClockwise = ptPoints.IsClockwise();
                }
            }

            return isClockwise;
        }

        /// <summary>
        /// Lets the user pick one curve on screen from a set. Accepted forms are (set), (set text)
        /// or (text set), (text ids…) and (ids… [text]).
        /// </summary>
        [LispFunction("polyline_select")]
        public static object LispScPolylineSelect(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("polyline_select", rb);
            #endregion

            if (rb != null)
            {
                // Stays null unless a curve is picked, and Lisp receives null as nil.
                object oRet = null;

                TypedValue[] arrVals = rb.AsArray();
                // Starts empty, so an argument shape that yields no ids goes straight to the nil
                // return.
                ObjectId[] lstObj = new ObjectId[] { };

                // An empty prompt is passed on when no text argument is present.
                string sPrompt = "";

                // A single selection set: its ids are taken and no prompt is set.
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.SelectionSet)
                {
                    lstObj = ((SelectionSet)arrVals[0].Value).GetObjectIds();
                }
                else if (arrVals.Length == 2 && ((arrVals[0].TypeCode == (int)LispDataType.SelectionSet && arrVals[1].TypeCode == (int)LispDataType.Text) || (arrVals[1].TypeCode == (int)LispDataType.SelectionSet && arrVals[0].TypeCode == (int)LispDataType.Text)))
                {
                    // The selection set may come first or second, and the text is taken from the
                    // other slot.
                    var nSelSet = arrVals[0].TypeCode == (int)LispDataType.SelectionSet ? 0 : 1;
                    // For example, (text set) gives nSelSet = 1, so the text is read from slot 0.
                    lstObj = ((SelectionSet)arrVals[nSelSet].Value).GetObjectIds();
                    sPrompt = (arrVals[nSelSet == 1 ? 0 : 1].Value).ToString();
                }
                else if (arrVals[0].TypeCode == (int)LispDataType.Text)
                {
                    // Text comes first: the prompt is read from slot 0, and GetObjectIds reads the
                    // ids starting at index 1.
                    sPrompt = (arrVals[0].Value).ToString();
                    lstObj = TypedValueExtension.GetObjectIds(arrVals, 1);
                }
                else
                {
                    // Otherwise the ids are read from index 0, and a trailing text, if present,
                    // becomes the prompt.
                    lstObj = TypedValueExtension.GetObjectIds(arrVals, 0);
                    if (arrVals[arrVals.Length - 1].TypeCode == (int)LispDataType.Text)
                        sPrompt = (arrVals[arrVals.Length - 1].Value).ToString();
                }

                // With no ids, the document is not locked and nil is returned.
                if (lstObj.Length != 0)
                {
                    // The document is locked for the whole filter-and-pick sequence because it is
                    // driven from a Lisp call.
                    using (Docs.CurrentDoc.LockDocument())
                    {
                        // Only ids accepted by PlineSegmentCollection.Applicable remain. If none
                        // remain, no transaction is started.
                        lstObj = lstObj.ToList().FindAll(delegate(ObjectId nObj)
                        {
                            return PlineSegmentCollection.Applicable(nObj);
                        }).ToArray();

                        if (lstObj != null && lstObj.Length != 0)
                        {
                            TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                            {
                                List<Curve> lstCurves = new List<Curve>();

                                // Each remaining id is opened read-only, and ids that do not open
                                // as a Curve are skipped.
                                foreach (ObjectId nObj in lstObj)
                                {
                                    // These curves are opened without a using block, so they are
                                    // disposed below once the pick is done.
                                    Curve oCurve = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;
                                    if (oCurve != null)
                                        lstCurves.Add(oCurve);
                                }

                                // Pline.SelectOnScreen receives the candidate curves and the
                                // prompt. A null return means nothing was picked.
                                Curve oPline = Pline.SelectOnScreen(lstCurves, sPrompt);

                                // The ObjectId is read before the curves are disposed.
                                if (oPline != null)
                                    oRet = oPline.ObjectId;

                                // Each curve opened above is disposed here, after the pick has
                                // finished.
                                lstCurves.ForEach(delegate(Curve oItem)
                                {
                                    oItem.Dispose();
                                });
                                lstCurves.Clear();

                            });
                        }
                    }
                }

                // Returns the picked curve's ObjectId, or nil when nothing was chosen or nothing
                // passed the filter.
                return oRet;
            }

            return null;
        }

        /// <summary>
        /// With one object id, returns its error points. With T, ids…, nil, it places error markers
        /// for every listed polyline and returns T.
        /// </summary>
        [LispFunction("polyline_showerrors")]
        public static object LispScPolylineShowErrors(ResultBuffer rb)
        {
            // Assigned inside the validation condition of the list form, then added to the
            // collection.
            ObjectId nObj;
            object oVal;

            #region LOGGING
            WriteLog("polyline_showerrors", rb);
            #endregion

            // Single-argument form: GetItemValue reads slot 0 as an ObjectId, and a non-null value
            // selects this branch.
            if (rb != null && rb.Count() == 1 && (oVal = rb.GetItemValue(0, LispDataType.ObjectId)) != null)
            {
                // Stays empty if the object does not open as a Curve, and the caller then gets an
                // empty result.
                TypedValueCollection coll = new TypedValueCollection();
                TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                {
                    using (Curve e = _tr.GetObject((ObjectId)oVal, OpenMode.ForRead) as Curve)
                    {
                        if (e != null)
                        {
                            // Pline.ShowErrors returns both point lists for the curve in one
                            // PlineErrorData.
                            PlineErrorData errs = Pline.ShowErrors(e);

                            // Doubled points come first, then self-intersections, in one flat list
                            // with no separator between the two kinds.
                            coll.AddListBegin();
                            // Each doubled point is added as a single point item inside the outer
                            // list.
                            foreach (Point3d elem in errs.ListOfDoubledPoints)
                                coll.Add(elem.ToTypedValue());
                            foreach (Point3d elem in errs.ListOfSelfIntersectionPoints)
                                coll.Add(elem.ToTypedValue());
                            coll.AddListEnd();
                        }
                    }
                });

                // Returned whether or not the object could be opened as a curve.
                return coll.ToResultBuffer();
            }
            else if (rb != null && rb.Count() > 2)
            {
                // List form: at least three items, which leaves room for T, one id and nil.
                TypedValue[] arrVals = rb.AsArray();

                // Without a leading T and a trailing nil, this form returns nil.
                if (arrVals[0].TypeCode == (int)LispDataType.T_atom && arrVals[arrVals.Length - 1].TypeCode == (int)LispDataType.Nil)
                {
                    ObjectIdCollection lstObj = new ObjectIdCollection();

                    for (int i = 1; i < arrVals.Length - 1; i++)
                    {
                        TypedValue oItem = arrVals[i];

                        // Only non-erased AcDbPolyline or AcDb2dPolyline ids are accepted. A
                        // single other item rejects the whole call with nil.
                        if (oItem.TypeCode == (int)LispDataType.ObjectId && (
                            (nObj = (ObjectId)oItem.Value).ObjectClass.Name == "AcDbPolyline" ||
                            nObj.ObjectClass.Name == "AcDb2dPolyline") && !nObj.Erased())
                            lstObj.Add(nObj);
                        else
                            return null;
                    }

                    // The count test above leaves at least one item between the markers, and each
                    // item is either added or ends the call. The list therefore holds at least one
                    // id when this is reached.
                    if (lstObj.Count > 0)
                    {
                        TransactionHelper.Run(delegate (Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                        {
                            // The marker symbols are looked up or created in the current
                            // document's database.
                            Database db = Docs.CurrentDb;

                            // Both marker ids are fetched or created once before the loop and then
                            // shared by every polyline.
                            ObjectId nErrorDouble = Symbols.GetOrCreateErrorDouble(db);
                            ObjectId nErrorCross = Symbols.GetOrCreateErrorCross(db);

                            foreach (ObjectId nPline in lstObj)
                            {
                                // Each id is opened read-only as a Curve and disposed once its
                                // markers have been added.
                                using (Curve e = _tr.GetObject(nPline, OpenMode.ForRead) as Curve)
                                {
                                    // Markers are added for this polyline, given the cross and
                                    // double marker ids fetched above.
                                    PlineErrorMarkerCollection.Add(e, nErrorCross, nErrorDouble);
                                }
                            }
                        });

                        // T means that markers were placed. Any rejection above returns nil
                        // instead.
                        return true;
                    }
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Takes T, polyline ids…, nil with the same validation as polyline_showerrors and returns
        /// the exported polygon errors.
        /// </summary>
        [LispFunction("polygon_showerrors")]
        public static object LispScPolygonShowErrors(ResultBuffer rb)
        {
            // Receives each id while its class and erasure are checked.
            ObjectId nObj;

            #region LOGGING
            WriteLog("polygon_showerrors", rb);
            #endregion

            // At least three items are required: T, one or more ids, and nil.
            if (rb != null && rb.Count() > 2)
            {
                TypedValue[] arrVals = rb.AsArray();

                if (arrVals[0].TypeCode == (int)LispDataType.T_atom && arrVals[arrVals.Length - 1].TypeCode == (int)LispDataType.Nil)
                {
                    ObjectIdCollection lstObj = new ObjectIdCollection();

                    for (int i = 1; i < arrVals.Length - 1; i++)
                    {
                        TypedValue oItem = arrVals[i];

                        // This is the same filter as in polyline_showerrors: any item that is not
                        // a non-erased polyline id ends the call with nil.
                        if (oItem.TypeCode == (int)LispDataType.ObjectId && (
                            (nObj = (ObjectId)oItem.Value).ObjectClass.Name == "AcDbPolyline" ||
                            nObj.ObjectClass.Name == "AcDb2dPolyline") && !nObj.Erased())
                            lstObj.Add(nObj);
                        else
                            return null;
                    }

                    // Pline.ExportPolygonErrors receives all validated ids in one call, and its
                    // result is passed to Lisp as it is.
                    if (lstObj.Count > 0)
                        return Pline.ExportPolygonErrors(lstObj);
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the shape names of the given shape file as a list of strings, or nil when the
        /// argument is wrong or no names are found.
        /// </summary>
        [LispFunction("shx_get_names")]
        public static ResultBuffer LispScSHXGetNames(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("shx_get_names", rb);
            #endregion
            if (rb != null)
            {
                TypedValue[] oLispParams = rb.AsArray();

                // GetLength(0) of this one-dimensional array is its length, so exactly one
                // argument is required.
                if (oLispParams.GetLength(0) == 1)
                {
                    TypedValue oParShxFile = oLispParams[0];
                    List<string> lstShapeNames;

                    // The text argument is converted to a path string for
                    // SHX.GetShapeNamesFromSHX. A null result and an empty list both return nil.
                    if (oParShxFile.TypeCode == (int)LispDataType.Text && (lstShapeNames = SHX.GetShapeNamesFromSHX(((object)oParShxFile.Value).ToString())) != null && lstShapeNames.Count > 0)
                    {
                        TypedValueCollection coll = new TypedValueCollection();
                        coll.AddListBegin();
                        // Each name becomes a Text item inside the one outer list, in the order
                        // returned.
                        foreach (string strItem in lstShapeNames)
                            coll.Add(new TypedValue((int)LispDataType.Text, strItem));
                        coll.AddListEnd();

                        return coll.ToResultBuffer();
                    }

                    return null;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Sets the main window caption and returns true. A missing, non-text or empty argument
        /// returns false and changes nothing.
        /// </summary>
        [LispFunction("autocad_caption")]
        public static bool LispScAutoCADCaption(ResultBuffer rb)
        {
            TypedValue[] arrVals;

            #region LOGGING
            WriteLog("autocad_caption", rb);
            #endregion

            // The text must be non-empty. An empty string falls through and returns false.
            if (rb != null && (arrVals = rb.AsArray()).Length == 1 && arrVals[0].TypeCode == (int)LispDataType.Text && ((object)arrVals[0].Value).ToString() != "")
            {
                // The caption is set through AcadApp with the argument's string form.
                AcadApp.SetAcadCaption(((object)arrVals[0].Value).ToString());
                // The window is disabled and then re-enabled, so it ends up enabled either way.
                braraVia.Common.Windows.SetWindowEnabled(AcadApp.AcadIntPtr, false);
                braraVia.Common.Windows.SetWindowEnabled(AcadApp.AcadIntPtr, true);

                // Returns true once the caption call and the window toggle have run.
                return true;
            }

            return false;
        }

        /// <summary>
        /// With no argument or nil, this returns the support paths; with T, it returns the search
        /// paths. Anything else gives nil.
        /// </summary>
        [LispFunction("autocad_searchpaths")]
        public static ResultBuffer LispScAutoCADSearchPaths(ResultBuffer rb)
        {
            TypedValue[] arrVals;

            #region LOGGING
            WriteLog("autocad_searchpaths", rb);
            #endregion

            // A null buffer means the function was called with no arguments, which is treated like
            // an explicit nil.
            if (rb == null || ((arrVals = rb.AsArray()).Length == 1 && arrVals[0].TypeCode == (int)LispDataType.Nil))
            {
                // CreateResultBuffer turns the support path collection into the returned list.
                return AcadApp.AcadSupportPaths.CreateResultBuffer();
            }
            else if ((arrVals = rb.AsArray()).Length == 1 && arrVals[0].TypeCode == (int)LispDataType.T_atom)
            {
                // With T, the search paths are returned through CreateResultBuffer in the same
                // way.
                return AcadApp.AcadSearchPaths.CreateResultBuffer();
            }

            // Any other single argument, or more than one argument, gives nil.
            return null;
        }

        /// <summary>
        /// Lists hatch pattern files as strings. This is only answered when called without
        /// arguments.
        /// </summary>
        [LispFunction("autocad_hatchpatternfiles")]
        public static ResultBuffer LispScAutoCADHatchPatternFiles(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("autocad_hatchpatternfiles", rb);
            #endregion

            if (rb == null)
            {
                TypedValueCollection coll = new TypedValueCollection();
                coll.AddListBegin();
                // Each file name from Hatches.HatchFiles is added as a Text item inside one outer
                // list.
                Hatches.HatchFiles.ForEach(delegate (string strFile) { coll.Add(new TypedValue((int)LispDataType.Text, strFile)); });
                coll.AddListEnd();

                return coll.ToResultBuffer();
            }

            return null;
        }

        /// <summary>
        /// Lists all hatch patterns. This is only answered when called without arguments.
        /// </summary>
        [LispFunction("autocad_hatchpatterns")]
        public static ResultBuffer LispScAutoCADHatchPatterns(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("autocad_hatchpatterns", rb);
            #endregion

            if (rb == null)
            {
                TypedValueCollection coll = new TypedValueCollection();
                // The pattern list is read once and used for the meter limit and for the loop.
                List<HatchPatternName> lstPatterns = Hatches.HatchPatterns;
                coll.AddListBegin();

                // The meter's limit equals the pattern count, and it advances once per pattern. It
                // is stopped and disposed after the loop.
                ProgressMeter progress = new ProgressMeter();
                progress.SetLimit(lstPatterns.Count);
                // The meter shows its start message while the list is being built.
                progress.Start("Ich suche Schraffurmuster...");

                foreach (HatchPatternName oPattern in lstPatterns)
                {
                    // The meter advances before each pattern's entry is added, so it moves once
                    // per pattern.
                    progress.MeterProgress();
                    coll.AddListBegin();
                    // Each pattern becomes an association list with key 1 for the name, 2 for the
                    // description and 3 for the file, so callers can read it with assoc.
                    coll.AddDottedPair(1, oPattern.PatternName);
                    coll.AddDottedPair(2, oPattern.Description);
                    coll.AddDottedPair(3, oPattern.FileName);
                    coll.AddListEnd();
                }

                coll.AddListEnd();

                // The meter is stopped and disposed before the list is converted and returned.
                progress.Stop();
                progress.Dispose();
                progress = null;

                return coll.ToResultBuffer();
            }

            return null;
        }

        /// <summary>
        /// Arguments are ignored; only the application's flag is returned.
        /// </summary>
        [LispFunction("autocad_ismap")]
        public static bool LispScAutoCADIsMap(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("autocad_ismap", rb);
            #endregion

            // AcadApp.AcadIsMap supplies the answer directly, whatever arguments were passed.
            return AcadApp.AcadIsMap;
        }

        /// <summary>
        /// Lists linetype files as strings. This is only answered when called without arguments.
        /// </summary>
        [LispFunction("autocad_linetypefiles")]
        public static ResultBuffer LispScAutoCADLinetypeFiles(ResultBuffer rb)
        {
            #region LOGGING
            WriteLog("autocad_linetypefiles", rb);
            #endregion

            // Any argument makes this function return nil.
            if (rb == null)
            {
                TypedValueCollection coll = new TypedValueCollection();
                coll.AddListBegin();
                // Each file from Linetypes.LinetypeFiles becomes a Text item in one outer list.
                Linetypes.LinetypeFiles.ForEach(delegate (string strFile) { coll.Add(new TypedValue((int)LispDataType.Text, strFile)); });
                coll.AddListEnd();

                return coll.ToResultBuffer();
            }

            return null;
        }
    }
}
