/*
 * Exposes AutoLISP functions and AutoCAD commands that check ResultBuffer arguments by count and
 * type code and then pass them to helpers. Transient markers (arrow, cross, flag, triangle) are
 * added, removed, recoloured, rescaled and redrawn through TransientMarkers. Entity transparency
 * is read and written inside TransactionHelper transactions, plot parameter files are compressed
 * or decompressed, facade materials are created and applied, and curves are rebuilt as polylines.
 * Each Lisp entry point logs its name and arguments through WriteLog before parsing. Marker add
 * functions return the new marker id through LongToResultbuffer, and the remove and colour
 * functions take such ids singly, as a list, or packed into a point's coordinates.
 */
namespace braraVia
{
    using braraVia.AutoCAD;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.Colors;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.Publishing;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.Windows;
    using LispDataType = Autodesk.AutoCAD.Runtime.LispDataType;
    using SymbolType = braraVia.AutoCAD.Symbols.SymbolType;
    using System.Diagnostics.CodeAnalysis;
    using DialogResult = System.Windows.Forms.DialogResult;
    using FormStartPosition = System.Windows.Forms.FormStartPosition;
    using ImageData = braraVia.Common.ImageData;
    using Projection = Autodesk.AutoCAD.GraphicsInterface.Projection;
    using ScMappingMatrix = braraVia.Forms.ScMappingMatrix;

    public partial class ScFunctions : IExtensionApplication
    {
        #region Marker Functions

        /// <summary>
        /// Removes markers drawn with the symbol of type nType, and returns true only if a removal
        /// call was made. Nothing happens unless the current document has markers, the symbol id is
        /// not null, and that symbol has markers of its own. The removal form depends on the
        /// argument shape: nil, one point, one string, one integer, or a bracketed list of
        /// integers.
        /// </summary>
        private static bool RemoveMarker(ResultBuffer rb, SymbolType nType)
        {
            Document oDoc = Docs.CurrentDoc;
            bool isSuc = false;

            if (TransientMarkers.HasMarkers(oDoc))
            {
                // GetOrCreateSymbol may create the symbol if it is absent, so this check can pass
                // even before any marker of this kind exists. The HasMarkers test below then
                // filters that case out.
                ObjectId nOid = Symbols.GetOrCreateSymbol(nType, null);

                if (nOid != ObjectId.Null)
                {
                    if (TransientMarkers.HasMarkers(nOid))
                    {
                        // With no arguments, every marker of this symbol is removed.
                        if (rb == null)
                        {
                            TransientMarkers.Remove(nOid);
                            isSuc = true;
                        }
                        else
                        {
                            TypedValue[] oTypedValues = rb.AsArray();

                            if (oTypedValues.Length == 1)
                            {
                                short nType2 = oTypedValues[0].TypeCode;
                                object oValue = oTypedValues[0].Value;

                                // A point removes by position, scoped to this symbol's id. The
                                // text and integer branches below pass the document instead,
                                // removing by name or by marker id.
                                if (nType2 == (short)LispDataType.Point3d)
                                {
                                    TransientMarkers.Remove(nOid, (Point3d)oValue);
                                    isSuc = true;
                                }
                                else if (nType2 == (short)LispDataType.Text)
                                {
                                    TransientMarkers.Remove(oDoc, oValue.ToString());
                                    isSuc = true;
                                }
                                else if (IsLong(nType2))
                                {
                                    TransientMarkers.Remove(oDoc, Convert.ToInt64(oValue));
                                    isSuc = true;
                                }
                            }
                            else if (oTypedValues[0].TypeCode == (short)LispDataType.ListBegin && oTypedValues[oTypedValues.Length - 1].TypeCode == (short)LispDataType.ListEnd)
                            {
                                // The list form must contain only integers between the list
                                // markers. For example, (4 7) removes ids 4 and 7, while (4 "a")
                                // clears the collected ids at "a" and returns false. This branch
                                // returns directly instead of going through isSuc.
                                List<long> lstLong = new List<long>();

                                for (int ii = 1; ii < oTypedValues.Length - 1; ii++)
                                    if (IsLong(oTypedValues[ii].TypeCode))
                                        lstLong.Add(Convert.ToInt64(oTypedValues[ii].Value));
                                    else
                                    {
                                        lstLong.Clear();
                                        break;
                                    }

                                if (lstLong.Count > 0)
                                {
                                    TransientMarkers.Remove(oDoc, lstLong, true);
                                    return true;
                                }
                                return false;
                            }
                        }
                    }
                }
            }

            return isSuc;
        }

        /// <summary>
        /// Removes the given marker ids from the current document, and returns false for an empty
        /// list without calling TransientMarkers.
        /// </summary>
        private static bool RemoveMarker(List<long> lstMarkers)
        {
            bool isSuc = false;

            if (lstMarkers.Count > 0)
            {
                TransientMarkers.Remove(Docs.CurrentDoc, lstMarkers, true);
                isSuc = true;
            }

            return isSuc;
        }

        /// <summary>
        /// Expects start point, end point, a short type, a height (short or real), and an optional
        /// fifth flag. It returns the new marker id, or nil if the shape does not match.
        /// </summary>
        [LispFunction("marker_arrow_add")]
        public static ResultBuffer LispScMarkerArrowAdd(ResultBuffer rb)
        {
            TypedValue[] oParams;
            int nLen;

            WriteLog("marker_arrow_add", rb);

            // The assignments inside the condition fill oParams and nLen before the index checks
            // run. nLen == 4 short-circuits, so oParams[4] is read only when a fifth argument
            // exists.
            if (rb != null && (nLen = (oParams = rb.AsArray()).Length) >= 4 && nLen <= 5 && oParams[0].TypeCode == 5009 && oParams[1].TypeCode == 5009 &&
                oParams[2].TypeCode == 5003 && (oParams[3].TypeCode == 5003 || oParams[3].TypeCode == 5001) && (nLen == 4 || oParams[4].TypeCode == 5019 || oParams[4].TypeCode == 5021))
            {
                Point3d nPos = (Point3d)oParams[0].Value;
                Point3d nPos2 = (Point3d)oParams[1].Value;
                int nType = Convert.ToInt32(oParams[2].Value);
                double nHeight = Convert.ToDouble(oParams[3].Value);
                // Only the code 5021 (RTT) sets isFull. The other accepted fifth code, 5019,
                // leaves it false.
                bool isFull = nLen == 5 && oParams[4].TypeCode == 5021;
                // The arrow uses the open-arrow symbol, and nType is passed to Add as a separate
                // value rather than choosing the symbol.
                ObjectId oOid = Symbols.GetOrCreateArrowOpen(null);

                return LongToResultbuffer(TransientMarkers.Add(nPos, nPos2, oOid, nHeight, nType, isFull, ""));
            }

            return null;
        }

        [LispFunction("marker_arrow_remove")]
        public static bool LispScMarkerArrowRemove(ResultBuffer rb)
        {
            WriteLog("marker_arrow_remove", rb);
            return RemoveMarker(rb, SymbolType.Arrow);
        }

        [LispFunction("marker_cross_add")]
        public static ResultBuffer LispScMarkerCrossAdd(ResultBuffer rb)
        {
            WriteLog("marker_cross_add", rb);

            // The first argument must be a 3D point. The rest are optional, recognised only by
            // type code, and may come in any order.
            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();
                Point3d nPos = Point3d.Origin;
                string sText = null;
                // Defaults used when the matching optional argument is missing: colour 7, height
                // 100, not red.
                int nColor = 7;
                double nHeight = 100.0;
                bool isRed = false;
                int nLen = oParams.Length;

                if (oParams[0].TypeCode == 5009)
                    nPos = (Point3d)oParams[0].Value;
                else return null;

                // If a type code appears twice, the later argument wins; for example, (pt 1 3)
                // ends with colour 3. Codes not listed in the switch are skipped silently.
                for (int ii = 1; ii < nLen; ii++)
                {
                    object oValue = oParams[ii].Value;

                    switch (oParams[ii].TypeCode)
                    {
                        case 5005:  // RTSTR
                            sText = oValue.ToString();
                            break;

                        case 5003:  // RTSHORT
                        case 5010:  // RTLONG
                            nColor = Convert.ToInt32(oValue);
                            break;

                        case 5001:  // RTREAL
                            nHeight = Convert.ToDouble(oValue);
                            break;

                        case 5021:  // RTT
                            isRed = true;
                            break;

                        case 5002:  // RTPOINT
                            break;      // ignored

                        case 5004:  // RTANG
                            break;      // ignored
                    }
                }

                Database oDb = Docs.CurrentDb;
                ObjectId oOid = Symbols.GetOrCreateCross(oDb);

                // Without a text argument, the overload taking a 0.0 value is used instead of the
                // text overload.
                if (sText == null)
                    return LongToResultbuffer(TransientMarkers.Add(nPos, oOid, nHeight, 0.0, nColor, isRed, ""));
                else
                    return LongToResultbuffer(TransientMarkers.Add(nPos, oOid, sText, nHeight, nColor, isRed, ""));
            }

            return null;
        }

        [LispFunction("marker_cross_remove")]
        public static bool LispScMarkerCrossRemove(ResultBuffer rb)
        {
            WriteLog("marker_cross_remove", rb);
            return RemoveMarker(rb, SymbolType.Cross);
        }

        /// <summary>
        /// Places a flag at the given 3D point with fixed height 15 and colour 1. A second argument
        /// T sets isFull, but only when exactly two arguments are given.
        /// </summary>
        [LispFunction("marker_flag_add")]
        public static ResultBuffer LispScMarkerFlagAdd(ResultBuffer rb)
        {
            WriteLog("marker_flag_add", rb);

            if (rb != null)
            {
                // The -1 stays and is returned as the id when the first argument is not a 3D
                // point, so a bad call yields -1 rather than nil.
                long nMID = -1L;
                TypedValue[] oParams = rb.AsArray();

                if (oParams[0].TypeCode == 5009)
                {
                    Point3d nPos = (Point3d)oParams[0].Value;
                    bool isFull = oParams.Length == 2 && oParams[1].TypeCode == 5021;
                    ObjectId oOid = Symbols.GetOrCreateFlag(null);

                    nMID = TransientMarkers.Add(nPos, oOid, 15.0, 0.0, 1, isFull, "");
                }

                return LongToResultbuffer(nMID);
            }

            return null;
        }

        [LispFunction("marker_flag_remove")]
        public static bool LispScMarkerFlagRemove(ResultBuffer rb)
        {
            WriteLog("marker_flag_remove", rb);
            return RemoveMarker(rb, SymbolType.Flag);
        }

        /// <summary>
        /// Expects point, short colour, height (short or real), and an optional flag, and returns
        /// the new marker id or nil.
        /// </summary>
        [LispFunction("marker_triangle_add")]
        public static ResultBuffer LispScMarkerTriangleAdd(ResultBuffer rb)
        {
            TypedValue[] oParams;
            int nLen;

            WriteLog("marker_triangle_add", rb);

            // nLen == 3 short-circuits, so the fourth element is only read when present. Its code
            // 5021 (RTT) sets isFull, while 5019 is accepted and leaves it false.
            if (rb != null && (nLen = (oParams = rb.AsArray()).Length) >= 3 && nLen <= 4 && oParams[0].TypeCode == 5009 && oParams[1].TypeCode == 5003 &&
                (oParams[2].TypeCode == 5003 || oParams[2].TypeCode == 5001) && (nLen == 3 || oParams[3].TypeCode == 5021 || oParams[3].TypeCode == 5019))
            {
                bool isFull = nLen == 4 && oParams[3].TypeCode == 5021;
                Point3d nPos = (Point3d)oParams[0].Value;
                int nColor = Convert.ToInt32(oParams[1].Value);
                double nHeight = Convert.ToDouble(oParams[2].Value);
                Database oDb = Docs.CurrentDb;
                ObjectId oOid = Symbols.GetOrCreateTriangle(oDb);

                return LongToResultbuffer(TransientMarkers.Add(nPos, oOid, nHeight, 0.0, nColor, isFull, ""));
            }

            return null;
        }

        [LispFunction("marker_triangle_remove")]
        public static bool LispScMarkerTriangleRemove(ResultBuffer rb)
        {
            WriteLog("marker_triangle_remove", rb);
            return RemoveMarker(rb, SymbolType.Triangle);
        }

        /// <summary>
        /// Removes markers by id without regard to symbol type. nil delegates to CmdScRemoveMarker
        /// and always returns true.
        /// </summary>
        [LispFunction("marker_remove")]
        public static bool LispScMarkerRemove(ResultBuffer rb)
        {
            WriteLog("marker_remove", rb);
            TypedValue[] oParams;
            int nLen;
            List<long> lstReturn = new List<long>();

            if (rb == null)
            {
                CmdScRemoveMarker();
                return true;
            }

            else if ((nLen = (oParams = rb.AsArray()).Length) == 1 && oParams[0].TypeCode == 5002)
            {
                // Point coordinates are used as marker ids. Convert.ToInt64 rounds each double to
                // the nearest integer, so the 2D point (12.0 15.0) removes ids 12 and 15, and a 3D
                // point adds its Z as a third id.
                Point2d nPos = (Point2d)oParams[0].Value;
                lstReturn.Add(Convert.ToInt64(nPos.X));
                lstReturn.Add(Convert.ToInt64(nPos.Y));
                return RemoveMarker(lstReturn);
            }
            else if (nLen == 1 && oParams[0].TypeCode == 5009)
            {
                Point3d nPos = (Point3d)oParams[0].Value;
                lstReturn.Add(Convert.ToInt64(nPos.X));
                lstReturn.Add(Convert.ToInt64(nPos.Y));
                lstReturn.Add(Convert.ToInt64(nPos.Z));
                return RemoveMarker(lstReturn);
            }
            else if (nLen > 2 && oParams[0].TypeCode == 5016 && oParams[nLen - 1].TypeCode == 5017)
            {
                // Copying into a list and dropping the last and then the first element strips the
                // list-begin (5016) and list-end (5017) codes. Removing the end first keeps index
                // nLen - 1 valid.
                List<TypedValue> _marks = new List<TypedValue>();
                _marks.AddRange(oParams);
                _marks.RemoveAt(nLen - 1);
                _marks.RemoveAt(0);
                foreach (TypedValue _mark in _marks)
                {
                    // A single non-integer element empties the list, so RemoveMarker then returns
                    // false and nothing is removed.
                    if (IsLong(_mark.TypeCode))
                        lstReturn.Add(Convert.ToInt64(_mark.Value));
                    else
                    {
                        lstReturn.Clear();
                        break;
                    }
                }

                return RemoveMarker(lstReturn);
            }

            return false;
        }

        /// <summary>
        /// Switches automatic marker scaling for the current document. Only the first argument is
        /// read.
        /// </summary>
        [LispFunction("marker_setautoscale")]
        public static bool LispScMarkerAutoScale(ResultBuffer rb)
        {
            bool isSuc = false;

            WriteLog("marker_setautoscale", rb);

            if (rb != null)
            {
                TypedValue oParam = rb.AsArray()[0];

                // Accepted values are T, code 5019, or a short equal to 0 or 1. Any other short,
                // such as 2, leaves isSuc false.
                if (oParam.TypeCode == 5021 || oParam.TypeCode == 5019 ||
                    (oParam.TypeCode == 5003 && (Convert.ToInt16(oParam.Value) == 0 || Convert.ToInt16(oParam.Value) == 1)))
                {
                    // isOn is true for T or 1, and false for 5019 or 0.
                    bool isOn = oParam.TypeCode == 5021 || (oParam.TypeCode == 5003 && Convert.ToInt16(oParam.Value) == 1);

                    // When the document has no markers, the call is skipped but the function still
                    // reports success for valid input.
                    if (TransientMarkers.HasMarkers(Docs.CurrentDoc))
                        TransientMarkers.SetAutoScale(Docs.CurrentDoc, isOn);

                    isSuc = true;
                }
            }

            return isSuc;
        }

        /// <summary>
        /// Sets the colour of markers, always with the colour as the last argument (short or long).
        /// The result comes from TransientMarkers.SetColor, or false if no form matches.
        /// </summary>
        [LispFunction("marker_setcolor")]
        public static bool LispScMarkerSetColor(ResultBuffer rb)
        {
            WriteLog("marker_setcolor", rb);

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();
                int nLen = oParams.Length;

                // Form one takes a single marker id followed by a colour.
                if (nLen == 2 && IsLong(oParams[0].TypeCode) && (oParams[1].TypeCode == 5003 || oParams[1].TypeCode == 5010))
                    return TransientMarkers.SetColor(Docs.CurrentDoc, Convert.ToInt64(oParams[0].Value), Convert.ToInt32(oParams[1].Value));
                else if (nLen == 2 && (oParams[0].TypeCode == 5002 || oParams[0].TypeCode == 5009) &&
                    (oParams[nLen - 1].TypeCode == 5003 || oParams[nLen - 1].TypeCode == 5010))
                {
                    // Form two packs ids into point coordinates, as in marker_remove. For example,
                    // ((3 8 0) 2) sets ids 3, 8 and 0 to colour 2, with each coordinate rounded by
                    // Convert.ToInt64.
                    List<long> lstReturn = new List<long>();

                    if (oParams[0].TypeCode == 5002)
                    {
                        Point2d nPos = (Point2d)oParams[0].Value;
                        lstReturn.Add(Convert.ToInt64(nPos.X));
                        lstReturn.Add(Convert.ToInt64(nPos.Y));
                    }
                    else
                    {
                        Point3d nPos = (Point3d)oParams[0].Value;
                        lstReturn.Add(Convert.ToInt64(nPos.X));
                        lstReturn.Add(Convert.ToInt64(nPos.Y));
                        lstReturn.Add(Convert.ToInt64(nPos.Z));
                    }

                    return TransientMarkers.SetColor(Docs.CurrentDoc, lstReturn, Convert.ToInt32(oParams[nLen - 1].Value));
                }
                else if (nLen > 3 && oParams[0].TypeCode == 5016 && oParams[nLen - 2].TypeCode == 5017 && (oParams[nLen - 1].TypeCode == 5003 || oParams[nLen - 1].TypeCode == 5010))
                {
                    // Form three takes a bracketed id list followed by the colour. For
                    // (marker_setcolor '(4 9) 1), the buffer is ListBegin, 4, 9, ListEnd, 1, so
                    // nLen is 5 and the loop reads indices 1 and 2.
                    List<long> lstReturn = new List<long>();

                    for (int ii = 1; ii < nLen - 2; ii++)
                        if (IsLong(oParams[ii].TypeCode))
                            lstReturn.Add(Convert.ToInt64(oParams[ii].Value));
                        else
                        {
                            lstReturn.Clear();
                            break;
                        }

                    // A non-integer in the list clears it, which makes the call return false
                    // without changing any colour.
                    return lstReturn.Count > 0 ? TransientMarkers.SetColor(Docs.CurrentDoc, lstReturn, Convert.ToInt32(oParams[nLen - 1].Value)) : false;
                }
            }

            return false;
        }

        /// <summary>
        /// Redraws the current document's markers. It only acts when called with no arguments and
        /// markers exist, and any argument makes it return false.
        /// </summary>
        [LispFunction("marker_update")]
        public static bool LispScMarkerUpdate(ResultBuffer rb)
        {
            bool isSuc = false;

            WriteLog("marker_update", rb);

            if (rb == null)
            {
                if (TransientMarkers.HasMarkers(Docs.CurrentDoc))
                {
                    TransientMarkers.Update(Docs.CurrentDoc);
                    isSuc = true;
                }
            }

            return isSuc;
        }

        #endregion Marker Functions

        #region AutoCAD Feature Functions

        /// <summary>
        /// Shows the transparency input form and returns the chosen value, or nil on cancel or
        /// invalid input. An optional short sets the initial value and an optional string sets the
        /// window title, in either order.
        /// </summary>
        [LispFunction("autocad_transparency_select")]
        public static object LispScTransparencySelect(ResultBuffer rb)
        {
            WriteLog("autocad_transparency_select", rb);
            // -1 means "no usable default". The dialog is shown only when a parse step raises it
            // to 0 or more.
            int nDefaultValue = -1;
            string sFormTitle = "Neuer Transparenzwert";

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();

                if (oParams.Length == 1)
                {
                    if (oParams[0].TypeCode == 5003)      // RTSHORT
                        nDefaultValue = Convert.ToInt32(oParams[0].Value);
                    else if (oParams[0].TypeCode == 5005) // RTSTR
                    {
                        sFormTitle = oParams[0].Value.ToString();
                        // A title-only call starts the dialog at 0.
                        nDefaultValue = 0;
                    }
                    else return null;
                }
                else if (oParams.Length == 2)
                {
                    // With two arguments, each can be a short or a string. Two strings leave
                    // nDefaultValue at -1, so no dialog opens. ("Titel" 30) opens the dialog
                    // titled "Titel" starting at 30.
                    if (oParams[0].TypeCode == 5003)      // RTSHORT
                        nDefaultValue = Convert.ToInt32(oParams[0].Value);
                    else if (oParams[0].TypeCode == 5005) // RTSTR
                        sFormTitle = oParams[0].Value.ToString();
                    else return null;

                    if (oParams[1].TypeCode == 5003)      // RTSHORT
                        nDefaultValue = Convert.ToInt32(oParams[1].Value);
                    else if (oParams[1].TypeCode == 5005) // RTSTR
                        sFormTitle = oParams[1].Value.ToString();
                    else return null;
                }
            }
            else
                nDefaultValue = 0;

            // A negative short argument also keeps the value below 0 and skips the dialog.
            if (nDefaultValue > -1)
            {
                Forms.TransparencyInput oFrmTransp = new Forms.TransparencyInput();
                oFrmTransp.Transparency = nDefaultValue;
                oFrmTransp.Text = sFormTitle;

                // Only an OK result takes the form's value. Any other result resets it to -1, so
                // the function returns nil.
                System.Windows.Forms.DialogResult oDlgResult = oFrmTransp.ShowDialog();

                if (oDlgResult == System.Windows.Forms.DialogResult.OK)
                    nDefaultValue = oFrmTransp.Transparency;
                else
                    nDefaultValue = -1;

                oFrmTransp.Dispose();

                if (nDefaultValue > -1)
                    return nDefaultValue;
            }

            return null;
        }

        /// <summary>
        /// Returns an entity's transparency as text: "VonLayer", "VonBlock", or a percentage
        /// string. It returns nil when the argument is not a single object id, the object is not an
        /// Entity, or opening it throws.
        /// </summary>
        [LispFunction("autocad_transparency_get")]
        public static string LispScTransparencyGet(ResultBuffer rb)
        {
            WriteLog("autocad_transparency_get", rb);
            string sReturnValue = null;

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();

                if (oParams.Length == 1 && oParams[0].IsTypeOf(LispDataType.ObjectId))
                {
                    bool isSuc = false;
                    Transparency uTrans = new Transparency();
                    ObjectId nObj = (ObjectId)oParams[0].Value;

                    if (nObj != ObjectId.Null)
                    {
                        // Exceptions inside the transaction are swallowed, so a failure only shows
                        // as isSuc staying false.
                        TransactionHelper.RunIn(nObj.Database, delegate (Transaction oTrans)
                        {
                            try
                            {
                                Entity oEntity = oTrans.GetObject(nObj, OpenMode.ForRead) as Entity;

                                if (oEntity != null)
                                {
                                    uTrans = oEntity.Transparency;
                                    isSuc = true;
                                }
                            }
                            catch { }
                        });
                    }

                    // Alpha is converted to a percentage and rounded. Alpha 128 gives (255 - 128)
                    // / 255 * 100 = 49.8, returned as "50". Alpha 255 gives "0" and alpha 0 gives
                    // "100".
                    if (isSuc)
                    {
                        if (uTrans.IsByLayer)
                            return "VonLayer";
                        else if (uTrans.IsByBlock)
                            return "VonBlock";
                        else // AlphaPercentage = 255 - Alpha / 255 * 100
                            return Convert.ToInt32(Math.Round((255 - (double)uTrans.Alpha) / 255.0 * 100.0, 0)).ToString();
                    }
                }
            }

            return sReturnValue;
        }

        /// <summary>
        /// Sets an entity's transparency from two arguments in either order: an object id, and
        /// either a short percentage or a string. Returns true only if the entity was opened for
        /// write and assigned.
        /// </summary>
        [LispFunction("autocad_transparency_set")]
        public static bool LispScTransparencySet(ResultBuffer rb)
        {
            WriteLog("autocad_transparency_set", rb);
            bool isSuc = false;

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();

                if (oParams.Length == 2 && oParams.ContainsType(LispDataType.ObjectId) && (oParams.ContainsType(LispDataType.Int16) || oParams.ContainsType(LispDataType.Text)))
                {
                    // The id's position is found by testing the first argument, so (id 40) and (40
                    // id) both work.
                    ObjectId nObj = (ObjectId)oParams[oParams[0].IsTypeOf(LispDataType.ObjectId) ? 0 : 1].Value;
                    Transparency uTrans = new Transparency();

                    // If a short is present it is used even when a string is also there. Only 0 to
                    // 100 is accepted; 101 returns false.
                    if (oParams.ContainsType(LispDataType.Int16))
                    {
                        int nValue = Convert.ToInt32(oParams[oParams[0].IsTypeOf(LispDataType.ObjectId) ? 1 : 0].Value);

                        if (nValue >= 0 && nValue <= 100)
                            uTrans = AutoCAD.Objects.TransparencyFromPercentage(nValue);
                        else
                            return false;
                    }
                    else
                    {
                        // The text is upper-cased, so "bylayer", "ByLayer" and the German
                        // "VonLayer" all match. Numeric text such as "25" is treated like the
                        // short 25.
                        string sValue = oParams[oParams[0].IsTypeOf(LispDataType.ObjectId) ? 1 : 0].Value.ToString().ToUpper();
                        int nValue;

                        // Blank or whitespace-only text fails before any matching.
                        if (sValue.Trim() == string.Empty)
                            return false;
                        else if (sValue == "VONLAYER" || sValue == "BYLAYER")
                            uTrans = new Transparency(TransparencyMethod.ByLayer);
                        else if (sValue == "VONBLOCK" || sValue == "BYBLOCK")
                            uTrans = new Transparency(TransparencyMethod.ByBlock);
                        else if (int.TryParse(sValue, out nValue) && nValue >= 0 && nValue <= 100)
                            uTrans = AutoCAD.Objects.TransparencyFromPercentage(nValue);
                        else
                            return false;
                    }

                    if (nObj != ObjectId.Null)
                    {
                        // Write failures are swallowed here too, leaving isSuc false.
                        TransactionHelper.RunIn(nObj.Database, delegate (Transaction oTrans)
                        {
                            try
                            {
                                Entity oEntity = oTrans.GetObject(nObj, OpenMode.ForWrite) as Entity;

                                if (oEntity != null)
                                {
                                    oEntity.Transparency = uTrans;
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

        #endregion AutoCAD Feature Functions

        #region AutoCAD Plot

        /// <summary>
        /// With one string, returns the string produced by Plot.DecompressPlotParam for it. With
        /// two strings, calls the overload taking input and output and returns the second string if
        /// that call reports true. Any other input yields nil.
        /// </summary>
        [LispFunction("plotparam_decompress")]
        public static string LispScPlotParamDecompress(ResultBuffer rb)
        {
            WriteLog("plotparam_decompress", rb);

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();

                int nLen = oParams.GetLength(0);
                if (nLen == 1)
                {
                    TypedValue oParam = oParams[0];

                    if (oParam.TypeCode == 5005) // RTSTR
                        return Plot.DecompressPlotParam(oParam.Value.ToString());
                    else
                        return null;
                }
                else if (oParams.GetLength(0) == 2)
                {
                    TypedValue oParam = oParams[0];
                    TypedValue oParam2 = oParams[1];

                    if (oParam.TypeCode == 5005 && oParam2.TypeCode == 5005) // RTSTR
                    {
                        string sIn = oParam.Value.ToString();
                        string sOut = oParam2.Value.ToString();

                        if (Plot.DecompressPlotParam(sIn, sOut))
                            return sOut;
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
        /// Requires two strings, with the first naming an existing file. It returns
        /// Plot.CompressPlotParam's result for that input and the second string, or false
        /// otherwise.
        /// </summary>
        [LispFunction("plotparam_compress")]
        public static bool LispScPlotParamCompress(ResultBuffer rb)
        {
            WriteLog("plotparam_compress", rb);

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();

                int nLen = oParams.GetLength(0);
                if (nLen == 2)
                {
                    TypedValue oParam = oParams[0];
                    TypedValue oParam2 = oParams[1];

                    if (oParam.TypeCode == 5005 && oParam2.TypeCode == 5005 && File.Exists(oParam.Value.ToString())) // RTSTR
                        return Plot.CompressPlotParam(oParam.Value.ToString(), oParam2.Value.ToString());
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        #endregion AutoCAD Plot

        #region Materialereignisse

        /// <summary>
        /// Asks for a JPG file and creates a material from it with planar projection. Nothing is
        /// created when the dialog is cancelled.
        /// </summary>
        [CommandMethod("CreateFacadeMaterial")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Autodesk.AutoCAD.Windows.OpenFileDialog.#ctor(System.String,System.String,System.String,System.String,Autodesk.AutoCAD.Windows.OpenFileDialog+OpenFileDialogFlags)")]
        public static void CreateFacadeMaterial()
        {
            var fileDia = new OpenFileDialog("Select an Image file to wrap", string.Empty, "jpg;",
                                            "Jpg File", OpenFileDialog.OpenFileDialogFlags.DefaultIsFolder);

            if (fileDia.ShowDialog() == DialogResult.OK)
				Materials.Create(fileDia.Filename, Projection.Planar);
		}

        /// <summary>
        /// Lets the user pick an object and an image, creates a planar material from the image, and
        /// applies it through a transaction.
        /// </summary>
        [CommandMethod("ApplyFacade")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Autodesk.AutoCAD.Windows.OpenFileDialog.#ctor(System.String,System.String,System.String,System.String,Autodesk.AutoCAD.Windows.OpenFileDialog+OpenFileDialogFlags)")]
        public static void ApplyFacade()
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            var ent = Docs.CurrentEd.GetEntity("\nObjekt wählen: ");
            if (ent.Status == PromptStatus.OK)
            {
                // nFace stays ObjectId.Null unless the picked entity is a Face, and the Change
                // call below still receives it in that case.
                var nFace = ObjectId.Null;
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var face = tr.GetObject(ent.ObjectId, OpenMode.ForRead) as Face;
                    if (face != null) nFace = face.ObjectId;
                }

                ImageData imgData = ImageData.Empty;
                var fileDia = new OpenFileDialog("Bild für Fassade wählen", string.Empty, "jpg;png;",
                                            "JPEG;PNG", OpenFileDialog.OpenFileDialogFlags.DefaultIsFolder);

                // If the image dialog is cancelled, ImageData.Empty is passed on, and the material
                // is applied only when Materials.Create returns a valid id.
                if (fileDia.ShowDialog() == DialogResult.OK) imgData = new ImageData(fileDia.Filename);

                var materialId = Materials.Create(imgData, Projection.Planar);
                if (materialId.IsValid)
                {
                    TransactionHandler transHandler = null;
                    // transHandler is null at this point, so the ?? assigns and runs the lambda
                    // that links materialId to nFace.
                    TransactionHelper.Run(transHandler ?? (transHandler = (t => t.Change(materialId, nFace))));
                }
            }
        }

        #endregion

        #region SetMapping

        /// <summary>
        /// SetMapping
        /// </summary>
        [CommandMethod("SetMapping")]
        public static void SetMapping()
        {
            // The form is made visible and centered before it is handed to ShowModelessDialog, so
            // the command returns while the dialog stays open.
            var dlg = new ScMappingMatrix {StartPosition = FormStartPosition.CenterScreen, Visible = true};
            Application.ShowModelessDialog(null, dlg, true);
        }

        #endregion

        #region Polyline Functions

        /// <summary>
        /// Takes one object id that is not erased and builds a new polyline from the segments of
        /// the Curve it refers to. Returns the new object id, or nil for bad input or a non-curve
        /// object.
        /// </summary>
        [LispFunction("polyline_createfromcurve")]
        public static object LispScPolylineCreateFromCurve(ResultBuffer rb)
        {
            WriteLog("polyline_createfromcurve", rb);

            if (rb != null)
            {
                TypedValue[] oParams = rb.AsArray();

                if (oParams.Length == 1 && oParams[0].TypeCode == 5006 && !AutoCAD.Objects.Erased((ObjectId)oParams[0].Value))
                {
                    ObjectId nNew = ObjectId.Null;
                    ObjectId nObj = (ObjectId)oParams[0].Value;

                    TransactionHelper.Run(delegate (Transaction _tr)
                    {
                        Curve oEntity = _tr.GetObject(nObj, OpenMode.ForRead) as Curve;

                        if (oEntity != null)
                        {
                            // PlineSegmentCollection reads the curve's segments, and Draw adds the
                            // resulting polyline within the same transaction and returns its id.
                            PlineSegmentCollection oSegCol = new PlineSegmentCollection(oEntity);
                            nNew = oSegCol.Draw(_tr);
                        }
                    });

                    if (nNew != ObjectId.Null)
                        return nNew;
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        #endregion Polyline Functions
    }
}
