/*
 * Exposes LISP-callable functions for transient markers (arrow, cross, flag and triangle), entity
 * transparency, plot parameter files and polyline helpers. Each function first logs its name and
 * arguments through WriteLog, then checks the ResultBuffer's element count and type codes. When
 * the arguments do not have the expected shape, it returns nil, either as null or as false. Marker
 * add functions get a symbol from AutoCAD.Symbols, pass it to AutoCAD.TransientMarkers and wrap
 * the returned long id with LongToResultbuffer. Remove, color, autoscale and update calls act on
 * the current document's markers using those ids. Database work runs inside TransactionHelper
 * callbacks, and results are written to local variables captured by the lambda and read after the
 * callback returns.
 */
using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using braraVia.AutoCAD;
using Bricscad.Runtime;
using Exception = Teigha.Runtime.Exception;

namespace braraVia
{
    /// <summary>
    /// Application wide and static functions that are accessible globally.
    /// </summary>
    public partial class ScFunctions : IExtensionApplication
    {                                                      
        #region Lisp Functions - markers  

        /// <summary>
        /// Adding an arrow marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>the objectid of marker</returns>
        [LispFunction("marker_arrow_add")]
        public static ResultBuffer LispScMarkerArrowAdd(ResultBuffer rb)
        {
            // Logging happens before any validation, so calls that are later rejected are still
            // recorded with their raw arguments.
            WriteLog("marker_arrow_add", rb);
            // Accepted shape is (start point, end point, plot mode as short, width as short or
            // real [, T or nil]), and any length or type mismatch returns nil. The check on
            // element 4 is only evaluated when the length is 5, so that index stays in range.
            if( 
                rb != null && 
                (rb.AsArray().Length == 4 || rb.AsArray().Length == 5) &&
                rb.AsArray()[0].TypeCode == (int)LispDataType.Point3d &&
                rb.AsArray()[1].TypeCode == (int)LispDataType.Point3d &&
                rb.AsArray()[2].TypeCode == (int)LispDataType.Int16 &&
                (rb.AsArray()[3].TypeCode == (int)LispDataType.Int16 || rb.AsArray()[3].TypeCode==(int)LispDataType.Double) &&
                (rb.AsArray().Length==4 || (rb.AsArray()[4].TypeCode== (int)LispDataType.T_atom || rb.AsArray()[4].TypeCode == (int)LispDataType.Nil)))              
            {
                TypedValue[] tps = rb.AsArray();
                var pt = (Point3d)(tps[0].Value);
                var pt2 = (Point3d)(tps[1].Value);
                int nPlotMode = Convert.ToInt32(tps[2].Value);
                double nArrowWidth = Convert.ToDouble(tps[3].Value);
                // Highlight is on only when a fifth element exists and is T. An explicit nil in
                // that slot gives false, the same as leaving it out.
                bool bHighlight = tps.Length == 5 && tps[4].TypeCode == (int)LispDataType.T_atom;

                // The arrow symbol is fetched without a database argument. The cross and triangle
                // symbols are built against the current database instead.
                var oSym = AutoCAD.Symbols.GetOrCreateArrowOpen();

                // The two points go to the Add overload that takes a start and an end point. The
                // long id it returns is the key that the remove and color functions later expect.
                return LongToResultbuffer(AutoCAD.TransientMarkers.Add(pt, pt2, oSym, nArrowWidth, nPlotMode, bHighlight));

            }
            // An argument list that fails the shape check yields nil instead of raising an error
            // in LISP.
            return null;
        }

        /// <summary>
        /// Removing an arrow marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_arrow_remove")]
        public static bool LispScMarkerArrowRemove(ResultBuffer rb)
        {
            WriteLog("marker_arrow_remove", rb);
            // The raw buffer and SymbolType.Arrow go to the shared RemoveMarker helper, which the
            // cross, flag and triangle removers also call, each with its own type.
            return RemoveMarker(rb, AutoCAD.Symbols.SymbolType.Arrow);
        }

        /// <summary>
        /// Adding a cross marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>the objectid of marker</returns>
        [LispFunction("marker_cross_add")]
        public static ResultBuffer LispScMarkerCrossAdd(ResultBuffer rb)
        {
            WriteLog("marker_cross_add", rb);
            // Only the first element has a fixed meaning (the point). Every later element is
            // classified by its type code alone, so the optional values may appear in any order.
            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                Point3d pt = Point3d.Origin;
                string sNumber = null;
                // These defaults apply when the caller omits a value: plot mode 7, length 100, no
                // number text and no highlight.
                int nPlotMode = 7;
                double nBLength = 100;
                bool bHighlight = false;

                int nPosArg = tps.Length;
                // A first element that is not a 3D point returns nil before any symbol or marker
                // is created.
                if (tps[0].TypeCode == (int)LispDataType.Point3d)
                    pt = (Point3d)(tps[0].Value);
                else
                    return null;
                // When several elements share a type, the last one wins; for example, (pt 3 5)
                // ends with plot mode 5. Nil and any type without a case are skipped, so passing
                // nil cannot switch highlight off.
                for (int i = 1; i < nPosArg; i++)
                {
                    var oVal = tps[i].Value;
                    switch (tps[i].TypeCode)
                    {
                        case (int)LispDataType.Text:
                            sNumber = oVal.ToString();
                            break;
                        case (int)LispDataType.Int16:
                        case (int)LispDataType.Int32:
                            nPlotMode = Convert.ToInt32(oVal);
                            break;
                        case (int)LispDataType.Double:
                            nBLength = Convert.ToDouble(oVal);
                            break;
                        case (int)LispDataType.T_atom:
                            bHighlight = true;
                            break;
                        // 2D points and angles are accepted but ignored, so passing them does not
                        // abort the call.
                        case (int)LispDataType.Point2d:
                            break;
                        case (int)LispDataType.Angle:
                            break;
                    }

                }

                var oDb = AutoCAD.Docs.CurrentDb;
                var oSym = AutoCAD.Symbols.GetOrCreateCross(oDb);
                // Without a text, the marker is added with a 0 in the same argument position the
                // flag and triangle calls use. With a text, the overload that takes the number
                // string is used instead.
                if (sNumber == null)
                    return LongToResultbuffer(AutoCAD.TransientMarkers.Add(pt, oSym, nBLength, 0, nPlotMode, bHighlight));
                else
                    return LongToResultbuffer(AutoCAD.TransientMarkers.Add(pt, oSym, sNumber, nBLength, nPlotMode, bHighlight));

            }
            return null;
        }

        /// <summary>
        /// Removing a cross marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_cross_remove")]
        public static bool LispScMarkerCrossRemove(ResultBuffer rb)
        {
            WriteLog("marker_cross_remove", rb);
            return RemoveMarker(rb, AutoCAD.Symbols.SymbolType.Cross);
        }

        /// <summary>
        /// Adding a flag marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>the objectid of marker</returns>
        [LispFunction("marker_flag_add")]
        public static ResultBuffer LispScMarkerFlagAdd(ResultBuffer rb)
        {
            WriteLog("marker_flag_add", rb);
            if (rb != null)
            {
                // The id starts at -1 and keeps that value when the first element is not a 3D
                // point. In that case a wrapped -1 is returned, and nil comes back only for a
                // missing buffer.
                long nId = -1;
                TypedValue[] tps = rb.AsArray();
                if (tps[0].TypeCode == (int)LispDataType.Point3d)
                {
                    var pt = (Point3d)(tps[0].Value);
                    // Highlight requires exactly two elements with T as the second. A longer list
                    // is still accepted, but its extra elements are ignored and highlight stays
                    // off.
                    bool bHighlight = (tps.Length == 2 && tps[1].TypeCode == (int)LispDataType.T_atom);

                    var oSym = AutoCAD.Symbols.GetOrCreateFlag();
                    // Flags always use size 15.0 and plot mode 1, because no argument reaches
                    // these values.
                    nId = AutoCAD.TransientMarkers.Add(pt, oSym, 15.0, 0, 1, bHighlight);
                }

                return LongToResultbuffer(nId);
            }
            return null;
        }

        /// <summary>
        /// Removing a flag marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_flag_remove")]
        public static bool LispScMarkerFlagRemove(ResultBuffer rb)
        {
            WriteLog("marker_flag_remove", rb);
            return RemoveMarker(rb, AutoCAD.Symbols.SymbolType.Flag);
        }

        /// <summary>
        /// Adding a triangle marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>the objectid of marker</returns>
        [LispFunction("marker_triangle_add")]
        public static ResultBuffer LispScMarkerTriangleAdd(ResultBuffer rb)
        {
            WriteLog("marker_triangle_add", rb);
            // Accepted shape is (point, plot mode as short, size as short or real [, T or nil]),
            // and any other shape returns nil.
            if (rb != null && 
                (rb.AsArray().Length == 3 || rb.AsArray().Length == 4) &&
                rb.AsArray()[0].TypeCode == (int)LispDataType.Point3d &&
                rb.AsArray()[1].TypeCode == (int)LispDataType.Int16 &&
                (rb.AsArray()[2].TypeCode == (int)LispDataType.Int16 || rb.AsArray()[2].TypeCode == (int)LispDataType.Double) &&
                (rb.AsArray().Length == 3 || (rb.AsArray()[3].TypeCode == (int)LispDataType.T_atom || rb.AsArray()[3].TypeCode == (int)LispDataType.Nil)))
            {
                TypedValue[] tps = rb.AsArray();

                bool bHighlight = (tps.Length==4 && tps[3].TypeCode == (int)LispDataType.T_atom);
                var pt = (Point3d)(tps[0].Value);
                int nPlotMode = Convert.ToInt32(tps[1].Value);
                double nSize = Convert.ToDouble(tps[2].Value);

                var db = AutoCAD.Docs.CurrentDb;
                // The triangle symbol is looked up or created in the current database before the
                // marker is added with the same zero-filled argument layout as the cross.
                var oSym = AutoCAD.Symbols.GetOrCreateTriangle(db);

                return LongToResultbuffer(AutoCAD.TransientMarkers.Add(pt, oSym, nSize, 0, nPlotMode, bHighlight));

            }
            return null;
        }

        /// <summary>
        /// Removing a triangle marker
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_triangle_remove")]
        public static bool LispScMarkerTriangleRemove(ResultBuffer rb)
        {
            WriteLog("marker_triangle_remove", rb);
            return RemoveMarker(rb, AutoCAD.Symbols.SymbolType.Triangle);
        }

        /// <summary>
        /// Removing markers
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_remove")]
        public static bool LispScMarkerRemove(ResultBuffer rb)
        {
            WriteLog("marker_remove", rb);
            List<long> lstId = new List<long>();

            // With no arguments, the call is handed to CmdScRemoveMarker and true is returned
            // without checking whether anything was removed.
            if (rb == null)
            {
                CmdScRemoveMarker();
                return true;
            }

            TypedValue[] tps = rb.AsArray();
            int nLength = tps.Length;
            // A single 2D or 3D point is read as a packed list of two or three ids. Each
            // coordinate goes through Convert.ToInt64, which rounds to the nearest whole number,
            // so (12.0 15.0) gives ids 12 and 15.
            if (nLength == 1 && tps[0].TypeCode == (int)LispDataType.Point2d)
            {
                Point2d pt = (Point2d)(tps[0].Value);
                lstId.Add(Convert.ToInt64(pt.X));
                lstId.Add(Convert.ToInt64(pt.Y));
                return RemoveMarker(lstId);
            }
            else if (nLength == 1 && tps[0].TypeCode == (int)LispDataType.Point3d)
            {
                Point3d pt = (Point3d)(tps[0].Value);
                lstId.Add(Convert.ToInt64(pt.X));
                lstId.Add(Convert.ToInt64(pt.Y));
                lstId.Add(Convert.ToInt64(pt.Z));
                return RemoveMarker(lstId);
            }
            else if (nLength > 2 && tps[0].TypeCode == (int)LispDataType.ListBegin && tps[nLength - 1].TypeCode == (int)LispDataType.ListEnd)
            {
                var lstTemp = new List<TypedValue>();
                lstTemp.AddRange(tps);
                lstTemp.RemoveAt(nLength - 1);
                // ListEnd is removed first while index nLength - 1 is still valid. Removing index
                // 0 first would shift every later index down by one.
                lstTemp.RemoveAt(0);
                foreach (TypedValue tp in lstTemp)
                {
                    // A single non-integer item clears the whole list, so RemoveMarker receives an
                    // empty list rather than a partial one.
                    if (IsLong(tp.TypeCode))
                        lstId.Add(Convert.ToInt64(tp.Value));
                    else
                    {
                        lstId.Clear();
                        break;
                    }
                }
                return RemoveMarker(lstId);
            }
            else
                return false;
        }

        /// <summary>
        /// Setting the setting for autoscale for long lasting markers
        /// </summary>   
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_setautoscale")]
        public static bool LispScMarkerAutoScale(ResultBuffer rb)
        {
            WriteLog("marker_setautoscale", rb);
            if (rb != null)
            {
                bool bOk = false;
                // Only the first argument is read, and any further arguments are ignored.
                TypedValue tp = rb.AsArray()[0];
                // Accepted values are T, nil, short 0 and short 1. Any other value, such as 2,
                // leaves bOk false.
                if (tp.TypeCode == (int)LispDataType.T_atom ||
                    tp.TypeCode == (int)LispDataType.Nil ||
                    (tp.TypeCode == (int)LispDataType.Int16 && (Convert.ToInt16(tp.Value) == 0 || Convert.ToInt16(tp.Value) == 1)))
                {
                    // T and 1 turn autoscale on, while nil and 0 turn it off.
                    bool bAutoScale = tp.TypeCode == (int)LispDataType.T_atom || (tp.TypeCode == (int)LispDataType.Int16 && Convert.ToInt16(tp.Value) == 1);
                    // SetAutoScale runs only when the current document has markers, but true is
                    // still returned when it has none, because the argument itself was valid.
                    if (AutoCAD.TransientMarkers.HasMarkers(AutoCAD.Docs.CurrentDoc))
                        AutoCAD.TransientMarkers.SetAutoScale(AutoCAD.Docs.CurrentDoc, bAutoScale);
                    bOk = true;
                }

                return bOk;
            }

            return false;
        }

        /// <summary>
        /// Sets the color for markers
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_setcolor")]
        public static bool LispScMarkerSetColor(ResultBuffer rb)
        {
            WriteLog("marker_setcolor", rb);

            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                int nLen = tps.Length;
                // Form one is (id color), which sets the color of a single marker by its id.
                if ((nLen == 2) &&
                    IsLong(tps[0].TypeCode) &&
                    (tps[1].TypeCode == (int)LispDataType.Int16 || tps[1].TypeCode == (int)LispDataType.Int32))
                {
                    return AutoCAD.TransientMarkers.SetColor(AutoCAD.Docs.CurrentDoc, Convert.ToInt64(tps[0].Value), Convert.ToInt32(tps[1].Value));
                }
                else if (nLen == 2 &&
                    (tps[0].TypeCode == (int)LispDataType.Point2d || tps[0].TypeCode == (int)LispDataType.Point3d) &&
                    (tps[nLen - 1].TypeCode == (int)LispDataType.Int16 || tps[nLen - 1].TypeCode == (int)LispDataType.Int32))
                {
                    //Setzt farben nach Punkt
                    List<long> lstPos = new List<long>();
                    if (tps[0].TypeCode == (int)LispDataType.Point2d)
                    {
                        Point2d pt = (Point2d)(tps[0].Value);
                        lstPos.Add(Convert.ToInt64(pt.X));
                        lstPos.Add(Convert.ToInt64(pt.Y));
                    }
                    else
                    {
                        Point3d pt = (Point3d)(tps[0].Value);
                        lstPos.Add(Convert.ToInt64(pt.X));
                        lstPos.Add(Convert.ToInt64(pt.Y));
                        lstPos.Add(Convert.ToInt64(pt.Z));
                    }
                    return AutoCAD.TransientMarkers.SetColor(AutoCAD.Docs.CurrentDoc, lstPos, Convert.ToInt32(tps[nLen - 1].Value));
                }
                else if (nLen > 3 && tps[0].TypeCode == (int)LispDataType.ListBegin && tps[nLen - 2].TypeCode == (int)LispDataType.ListEnd &&
                    (tps[nLen - 1].TypeCode == (int)LispDataType.Int16 || tps[nLen - 1].TypeCode == (int)LispDataType.Int32))
                {
                    //'komplettes set mit platzhaltern und farbe
                    List<long> lst = new List<long>();
                    // The loop bounds skip ListBegin at index 0 and stop before ListEnd. A
                    // non-integer item empties the list, and an empty list makes the function
                    // return false.
                    for (int i = 1; i < (nLen - 2); i++)
                    {
                        if (IsLong(tps[i].TypeCode))
                            lst.Add(Convert.ToInt64(tps[i].Value));
                        else
                        {
                            lst.Clear();
                            break;
                        }
                    }
                    if (lst.Count > 0)
                        return AutoCAD.TransientMarkers.SetColor(AutoCAD.Docs.CurrentDoc, lst, Convert.ToInt32(tps[nLen - 1].Value));
                }
            }
            return false;
        }

        /// <summary>
        /// Updating markers
        /// </summary>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("marker_update")]
        public static bool LispScMarkerUpdate(ResultBuffer rb)
        {
            WriteLog("marker_update", rb);

            // Update runs only when the function is called with no arguments; any argument returns
            // false.
            if (rb == null)
            {
                bool bOk = false;
                // False is also returned when the current document has no markers to update.
                if (AutoCAD.TransientMarkers.HasMarkers(AutoCAD.Docs.CurrentDoc))
                {
                    AutoCAD.TransientMarkers.Update(AutoCAD.Docs.CurrentDoc);
                    bOk = true;
                }
                return bOk;
            }

            return false;
        }
       
        #endregion

        #region Lisp Functions - transparency

        /// <summary>
        /// Asks for the transparency (Dcl)
        /// </summary>
        /// <returns>the selected transparency or nil</returns>
        [LispFunction("autocad_transparency_select")]
        public static object LispScTransparencySelect(ResultBuffer rb)
        {
            WriteLog("autocad_transparency_select", rb);
            // A value of -1 means no dialog will be shown. The dialog opens only when argument
            // parsing leaves a value of 0 or more, so a negative short start value also skips it.
            int nTransparency = -1;
            string sMessage = "Neuer Transparenzwert";
            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                // A single argument is either a start value or a prompt text. A prompt on its own
                // starts the dialog at 0.
                if (tps.Length == 1)
                {
                    if (tps[0].TypeCode == (int)LispDataType.Int16)
                        nTransparency = Convert.ToInt32(tps[0].Value);
                    else if (tps[0].TypeCode == (int)LispDataType.Text)
                    {
                        sMessage = tps[0].Value.ToString();
                        nTransparency = 0;
                    }
                    else
                        return null;
                }
                else if (tps.Length == 2)
                {
                    // Two arguments may come in either order as one integer and one text. If both
                    // are integers, the second wins. If both are texts, the value stays -1 and nil
                    // is returned without showing the dialog.
                    if (tps[0].TypeCode == (int)LispDataType.Int16)
                        nTransparency = Convert.ToInt32(tps[0].Value);
                    else if (tps[0].TypeCode == (int)LispDataType.Text)
                        sMessage = tps[0].Value.ToString();
                    else
                        return null;

                    if (tps[1].TypeCode == (int)LispDataType.Int16)
                        nTransparency = Convert.ToInt32(tps[1].Value);
                    else if (tps[1].TypeCode == (int)LispDataType.Text)
                        sMessage = tps[1].Value.ToString();
                    else
                        return null;
                }
            }
            else
                nTransparency = 0;

            // With no arguments the value was set to 0 earlier, so the dialog opens at 0 with the
            // default prompt.
            if (nTransparency > -1)
            {               
                using (var oForm = new braraVia.Forms.TransparencyInput())
                {
                    // The starting value is preset and the prompt becomes the form's title. The
                    // user's value is taken only when the dialog ends with OK.
                    oForm.Transparency = nTransparency;
                    oForm.Text = sMessage;
                    var oRes = oForm.ShowDialog();

                    // Any other dialog result maps to -1, which becomes nil, so LISP can tell a
                    // cancelled dialog from a chosen value of 0.
                    if (oRes == System.Windows.Forms.DialogResult.OK)
                        nTransparency = oForm.Transparency;
                    else
                        nTransparency = -1;
                    oForm.Dispose();
                    if (nTransparency > -1)
                        return nTransparency;
                    else
                        return null;
                } 
            }

            return null;
        }

        /// <summary>
        /// Returns the transparency value of an object as string. 
        /// Parameters of the resultbuffer define the used object or layername.
        /// </summary>
        /// <returns>transparency as string</returns>
        [LispFunction("autocad_transparency_get")]
        public static string LispScTransparencyGet(ResultBuffer rb)
        {
            WriteLog("autocad_transparency_get", rb);
            string sReturn = null;
            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                // Only a single ObjectId argument is accepted. Anything else falls through to the
                // null result.
                if (tps.Length == 1 && tps[0].IsTypeOf((LispDataType)LispDataType.ObjectId))
                {
                    Teigha.Colors.Transparency uTrans;
                    bool isSuc = false;
                    uTrans = new Teigha.Colors.Transparency();

                    var nObj = (ObjectId)(tps[0].Value);
                    if (nObj != ObjectId.Null)
                    {
                        // isSuc and uTrans are captured by the lambda, so the values set inside
                        // the transaction are visible after RunIn returns.
                        TransactionHelper.RunIn(nObj.Database, (oTrans) =>
                        {
                            try
                            {
                                // The entity is only read here, so it is opened ForRead. Any
                                // failure is swallowed and leads to a nil result.
                                var oEnt = oTrans.GetObject(nObj, OpenMode.ForRead) as Entity;
                                if (oEnt != null)
                                {
                                    uTrans = oEnt.Transparency;
                                    isSuc = true;
                                }
                            }
                            catch { }
                        });
                    }

                    if (isSuc)
                    {
                        // ByLayer and ByBlock return fixed words. Any other value returns a
                        // percentage string computed as (255 - Alpha) / 255 * 100, rounded. Alpha
                        // 255 gives "0" and Alpha 0 gives "100". Alpha 127 gives 128 / 255 * 100 =
                        // 50.2, which is returned as "50".
                        if (uTrans.IsByLayer)
                            return "VonLayer";
                        else if (uTrans.IsByBlock)
                            return "VonBlock";
                        else
                            return Convert.ToInt32(Math.Round(((255 - uTrans.Alpha) / 255.0) * 100, 0)).ToString();
                    }                     
                }
            }
            
            return sReturn;
        }

        /// <summary>
        /// Sets the transparency of an object. 
        /// Parameters of the resultbuffer define the used object and the transparency value.
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true for success, false otherwise</returns>
        [LispFunction("autocad_transparency_set")]
        public static bool LispScTransparencySet(ResultBuffer rb)
        {
            WriteLog("autocad_transparency_set", rb);
            bool isSuc = false;
            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                // Exactly two elements are needed: an ObjectId plus either a short or a text, in
                // either order.
                if (tps.Length == 2 &&
                    tps.ContainsType((LispDataType)LispDataType.ObjectId) &&
                    (tps.ContainsType((LispDataType)LispDataType.Int16) || tps.ContainsType((LispDataType)LispDataType.Text)))
                {

                    Teigha.Colors.Transparency uTrans;
                    // The ObjectId's index is chosen by testing element 0, and the transparency
                    // value is then read from the other index.
                    var nObj = (ObjectId)(tps[tps[0].IsTypeOf((LispDataType)LispDataType.ObjectId) ? 0 : 1].Value);
                    uTrans = new Teigha.Colors.Transparency();
                    // When a short is present, it is used. Values outside 0..100 return false
                    // before the database is touched.
                    if (tps.ContainsType((LispDataType)LispDataType.Int16)) //Zahlenwert
                    {
                        int nTransparency = Convert.ToInt32(tps[tps[0].IsTypeOf((LispDataType)LispDataType.ObjectId) ? 1 : 0].Value);
                        if (nTransparency >= 0 && nTransparency <= 100)
                            uTrans = Objects.TransparencyFromPercentage(nTransparency);
                        else
                            return false;
                    }
                    else  //String
                    {
                        // The text is upper-cased so the comparisons ignore case. Both the English
                        // and the "VON" words map to ByLayer and ByBlock. Any other text must
                        // parse as an integer in 0..100; for example, "40" passes 40 to
                        // TransparencyFromPercentage.
                        string sTransparency = tps[tps[0].IsTypeOf((LispDataType)LispDataType.ObjectId) ? 1 : 0].Value.ToString().ToUpper();
                        if (sTransparency.Trim() == string.Empty)
                            return false;
                        if (sTransparency == "VONLAYER" || sTransparency == "BYLAYER")
                            uTrans = new Teigha.Colors.Transparency(TransparencyMethod.ByLayer);
                        else if (sTransparency == "VONBLOCK" || sTransparency == "BYBLOCK")
                            uTrans = new Teigha.Colors.Transparency(TransparencyMethod.ByBlock);
                        else
                        {
                            int nTransparency;
                            if (int.TryParse(sTransparency, out nTransparency) && nTransparency >= 0 && nTransparency <= 100)
                                uTrans = Objects.TransparencyFromPercentage(nTransparency);
                            else
                                return false;
                        }                                                
                    }

                    // The entity is opened ForWrite, and isSuc is set only after the assignment. A
                    // null id, a failed open or a non-entity object therefore all return false,
                    // because exceptions are swallowed inside the callback.
                    if (nObj != ObjectId.Null)
                    {
                        TransactionHelper.RunIn(nObj.Database, (oTrans) =>
                        {
                            try
                            {
                                var oEnt = oTrans.GetObject(nObj, OpenMode.ForWrite) as Entity;
                                if (oEnt != null)
                                {
                                    oEnt.Transparency = uTrans;
                                    isSuc = true;
                                }
                            }
                            catch { }
                        });
                    }
                }
            }

            return isSuc;
        }

        #endregion

        #region Lisp Functions - plotparameter

        /// <summary>
        /// DecompressPlotParam
        /// </summary>
        /// <returns></returns>
        [LispFunction("plotparam_decompress")]
        public static string LispScPlotParamDecompress(ResultBuffer rb)
        {
            WriteLog("plotparam_decompress", rb);
            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                // One text argument returns the decompressed text directly. Two texts are treated
                // as input file and output path, and the output path is returned only when
                // DecompressPlotParam reports success.
                int nLen = tps.GetLength(0);
                if (nLen == 1)
                {
                    TypedValue tval = tps[0];
                    if (tval.TypeCode == (int)LispDataType.Text)
                        return AutoCAD.Plot.DecompressPlotParam(tval.Value.ToString());
                    else
                        return null;
                }
                else if (tps.GetLength(0) == 2)
                {
                    TypedValue tvIn = tps[0];
                    TypedValue tvOut = tps[1];
                    if (tvIn.TypeCode == (int)LispDataType.Text && tvOut.TypeCode == (int)LispDataType.Text)
                    {
                        string sFile = tvIn.Value.ToString();
                        string sPath = tvOut.Value.ToString();
                        if (AutoCAD.Plot.DecompressPlotParam(sFile, sPath))
                            return sPath;
                        else
                            return null;
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }


        /// <summary>
        /// CompressPlotParam
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("plotparam_compress")]
        public static bool LispScPlotParamCompress(ResultBuffer rb)
        {
            WriteLog("plotparam_compress", rb);
            if (rb != null)
            {
                TypedValue[] tps = rb.AsArray();
                int nLen = tps.GetLength(0);
                if (nLen == 2)
                {
                    TypedValue tvIn = tps[0];
                    TypedValue tvOut = tps[1];
                    // The input file must exist before CompressPlotParam is called. A missing file
                    // or a non-text argument returns false.
                    if (tvIn.TypeCode == (int)LispDataType.Text && tvOut.TypeCode == (int)LispDataType.Text && System.IO.File.Exists(tvIn.Value.ToString()))
                    {
                        string sFile = tvIn.Value.ToString();
                        string sPath = tvOut.Value.ToString();
                        return AutoCAD.Plot.CompressPlotParam(sFile, sPath);
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        #endregion

        #region Lisp Functions - polyline
        
        /// <summary>
        /// Creating a polyline by a Curve. The input can be a Circle, Arc, Ellipse or a Spline.
        /// </summary>   
        /// <returns>the new created polyline or nil</returns>
        [LispFunction("polyline_createfromcurve")]
        public static object LispScPolylineCreateFromCurve(ResultBuffer rb)
        {
            WriteLog("polyline_createfromcurve", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // The single argument must be an ObjectId that AutoCAD.Objects.Erased reports as
                // not erased. This check runs before any transaction starts.
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && !AutoCAD.Objects.Erased((ObjectId)arrVals[0].Value))
                {
                    ObjectId oNew = ObjectId.Null;
                    var oObjId = (ObjectId)arrVals[0].Value;
                    TransactionHelper.Run((_tr) =>
                    {
                        var oCurve = _tr.GetObject(oObjId, OpenMode.ForRead) as Curve;
                        if (oCurve != null)
                        {
                            // A PlineSegmentCollection is built from the curve and drawn in the
                            // same transaction, and the id returned by Draw becomes the result. A
                            // non-curve object leaves oNew null and gives nil.
                            var oPlSegment = new PlineSegmentCollection(oCurve);
                            oNew = oPlSegment.Draw(_tr);
                        }
                    });

                    if (oNew != ObjectId.Null)
                        return oNew;
                }
            }
            return null;
        }

        /// <summary>
        /// Checking if a pline contains a given point
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>true when pline contains the point, false otherwise</returns>
        [LispFunction("polyline_containspoint")]
        public static bool LispScPolylineContainsPoint(ResultBuffer rb)
        {
            WriteLog("polyline_containspoint", rb);

            bool isIncluded = false;
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // The arguments must be (ObjectId point). A 2D point is converted with To3d before
                // the test.
                if (arrVals.Length == 2 && arrVals[0].TypeCode == (int)LispDataType.ObjectId &&
                    (arrVals[1].TypeCode == (int)LispDataType.Point2d || arrVals[1].TypeCode == (int)LispDataType.Point3d))
                {
                    Point3d oPoint;
                    ObjectId oPline = (ObjectId)arrVals[0].Value;

                    if (arrVals[1].TypeCode == (int)LispDataType.Point3d)
                        oPoint = (Point3d)arrVals[1].Value;
                    else
                    {
                        var oPoint2 = (Point2d)arrVals[1].Value;
                        oPoint = oPoint2.To3d();
                    }

                    TransactionHelper.Run((_tr) =>
                    {
                        // An object that is not a curve leaves the result false, the same as a
                        // point that lies outside.
                        if (_tr.GetObject(oPline, OpenMode.ForRead) is Curve oCurve)
                        {
                            isIncluded = oCurve.Contains(oPoint);
                            oCurve.Dispose();
                        }
                    });
                }
            }
            return isIncluded;
        }

        /// <summary>
        /// Returns the points of the pline. Length 1 gives the original points. 
        /// Length > 1 gives the points of an approximation
        /// </summary>
        /// <param name="rb">the resultbuffer</param>
        /// <returns>the resultbuffer with the points</returns>
        [LispFunction("polyline_getpoints")]
        public static ResultBuffer LispScPolylineGetPoints(ResultBuffer rb)
        {
            WriteLog("polyline_getpoints", rb);

            if (rb == null)
                return null;

            var arrVals = rb.AsArray();
            var nLen = arrVals.Length;
            // Accepted shape is (ObjectId number [, T or nil]). Two elements use the
            // single-argument GetPoints overload. With three, the third is passed as a flag that
            // is true only for T.
            if ((nLen == 2 || nLen == 3) && arrVals[0].TypeCode == (int)LispDataType.ObjectId && (arrVals[1].TypeCode == (int)LispDataType.Double || arrVals[1].TypeCode == (int)LispDataType.Int16) &&
                (nLen == 2 || (arrVals[2].TypeCode == (int)LispDataType.T_atom || arrVals[2].TypeCode == (int)LispDataType.Nil)))
            {
                Point3dCollection lstPoints = null;
                TransactionHelper.Run((_tr) =>
                {
                    if (_tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) is Curve oCurve)
                    {
                        // Exceptions from GetPoints are caught, so lstPoints stays null and the
                        // function returns nil rather than failing in LISP.
                        try
                        {
                            if (nLen == 2)
                                lstPoints = oCurve.GetPoints(Convert.ToDouble(arrVals[1].Value));
                            else
                                lstPoints = oCurve.GetPoints(Convert.ToDouble(arrVals[1].Value), arrVals[2].TypeCode == (int)LispDataType.T_atom);
                        }
                        catch (Exception Ex)
                        {
                            string dd = Ex.Message;
                        }
                        finally
                        {
                            oCurve.Dispose();
                            oCurve = null;
                        }
                    }
                });

                // An empty collection is treated like a failure. Otherwise, the points are added
                // as a list with AddList and converted to a ResultBuffer for LISP.
                if (lstPoints != null && lstPoints.Count > 0)
                {
                    TypedValueCollection oCol = new TypedValueCollection();
                    oCol.AddList(lstPoints);
                    return oCol.ToResultBuffer();
                }
                else
                    return null;
            }

            return null;
        }

        #endregion
    }
}
