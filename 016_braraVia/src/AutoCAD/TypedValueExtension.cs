namespace braraVia.AutoCAD {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.AutoCAD.Runtime;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.EditorInput;
    using Common;

    /// <summary>
    /// Static extension methods for reading and building AutoCAD TypedValue lists passed between
    /// LISP and the plugin. The parsers signal a malformed list by returning null rather than by
    /// throwing.
    /// </summary>
    public static class TypedValueExtension {
        #region Own Method

        /// <summary>
        /// Returns TypedValue from object.
        /// It uses type of object:
        /// - DXF code returns LispDataType = DxfCode
        /// - String returns LispDataType = Text
        /// - ObjectId returns LispDataType = ObjectId
        /// - int, short, long returns LispDataType = Int32
        /// - decimal, double, float returns LispDataType = Double
        /// - bool returns LispDataType = T for true, Nil for false
        /// - Point2d returns LispDataType = Point2d
        /// - Point3d returns LispDataType = Point3d
        /// - list is not supported
        /// - null returns LispDataType = Nil
        /// </summary>
        /// <param name="oVal">Value for conversion.</param>
        /// <returns>Returns TypedValue.</returns>
        public static TypedValue ToTypedValue(this object oVal) {
            // A boxed LispDataType.Nil is treated like null, so callers can pass Nil explicitly
            // and get the same empty Nil value.
            if (oVal == null || (oVal.GetType() == typeof(LispDataType) && (LispDataType)oVal == LispDataType.Nil))
                return new TypedValue((int)LispDataType.Nil);

            // The type is matched exactly, not by assignability. An enum other than DxfCode or
            // LispDataType, a byte or an unsigned integer falls through to Nil.
            Type nType = oVal.GetType();

            // A DxfCode is emitted as a bare type code with no value. The enum's number becomes
            // the TypeCode itself.
            if (nType == typeof(DxfCode))
                return new TypedValue((int)oVal);
            else if (nType == typeof(string))
                return ToTypedValue(LispDataType.Text, oVal);
            else if (nType == typeof(ObjectId))
                return ToTypedValue(LispDataType.ObjectId, oVal);
            else if (nType == typeof(int) || nType == typeof(short) || nType == typeof(long))
                return ToTypedValue(LispDataType.Int32, oVal);
            else if (nType == typeof(double) || nType == typeof(decimal) || nType == typeof(float))
                return ToTypedValue(LispDataType.Double, oVal);
            else if (nType == typeof(bool) && (bool)oVal) // true
                return new TypedValue((int)LispDataType.T_atom);
            else if (nType == typeof(Point2d))               
                return ToTypedValue(LispDataType.Point2d, oVal);
            else if (nType == typeof(Point3d))
                return ToTypedValue(LispDataType.Point3d, oVal);
            else if (nType == typeof(DateTime))
                return ToTypedValue(LispDataType.Text, oVal.ToString());
            else
                return ToTypedValue(LispDataType.Nil);
        }

        /// <summary>
        /// Returns TypedValue object from LispDataType and value.
        /// If value is null, returns type of LispDataType and null.
        /// </summary>
        /// <param name="nType">Type of LISP variable.</param>
        /// <param name="oVal">Value for TypedValue.</param>
        /// <returns>Return TypedValue with type of nType and value oVal.</returns>
        public static TypedValue ToTypedValue(this LispDataType nType, object oVal) {
            // With no value, only the type code is set. This is the form used for markers such as
            // Nil, T_atom, ListBegin and ListEnd.
            if (oVal == null)
                return new TypedValue((int)nType);
            return new TypedValue((int)nType, oVal);
        }

        /// <summary>
        /// Returns true if arrArgs contains LispDataType = ListBegin.
        /// </summary>
        /// <param name="arrArgs">Array of TypedValues.</param>
        /// <returns>True if arrArgs contains LispDataType = ListBegin.</returns>
        public static bool ContainsList(this TypedValue[] arrArgs) {
            // Only the ListBegin marker is checked, so an array holding only a dotted pair or a
            // ListEnd still returns false.
            return arrArgs.ContainsType(LispDataType.ListBegin);
        }

        /// <summary>
        /// Returns true if arrValues contains type nType.
        /// </summary>
        /// <param name="arrValues">Values for searching.</param>
        /// <param name="nType">Type for searching in values.</param>
        /// <returns>True if arrValues contains type nType.</returns>
        public static bool ContainsType(this TypedValue[] arrValues, LispDataType nType) {
            // This is a linear scan, and an empty array returns false.
            return arrValues.Any(oItem => oItem.TypeCode == (short)nType);
        }

        /// <summary>
        /// Gets associated list from arrArgs array with DXFCode keys. 
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <param name="nPos">Position of the ListBegin TypedValue.</param>
        /// <returns>Associated list or null.</returns>
        public static Hashtable GetAssociatedList(this TypedValue[] arrArgs, int nPos = 0) {
            // Pairs are expected as ((key . value) ...), where a text key at level 2 is followed
            // by one value and a DottedPair marker. The first occurrence of a duplicate key wins.
            Hashtable lstResult = new Hashtable();

            int nLevel = 0;
            string pairKey = null;
            object value = null;
            // The loop runs from nPos to the end of the array. Nothing after the outer list closes
            // is read specially, so any trailing value fails the level-0 check.
            for (int i = nPos; i < arrArgs.Length; i++) {
                short nType = arrArgs[i].TypeCode;

                if (nType == (short)LispDataType.ListBegin) {           // its level is greater than 1
                    nLevel++;
                    continue;                       // continue visitor

                } else if (nType == (short)LispDataType.DottedPair) {   // deconstruct level
                    // A DottedPair closes the pair's parenthesis, so the level drops back to 1
                    // before the pair is stored.
                    nLevel--;

                    // A pair whose value is null is never stored. Its key stays pending, and the
                    // final check then rejects the whole list.
                    if (nLevel == 1 && pairKey != null && value != null) {
                        if (!lstResult.Contains(pairKey))    // duplicity resolution
                            lstResult.Add(pairKey, value);      
                        pairKey = null;
                        value = null;

                    } else
                        continue;       // standard deconstruction ...
                } else if (nType == (short)LispDataType.ListEnd) {
                    // A ListEnd with a complete pair still pending at any level other than 1 means
                    // the pair was never closed by a DottedPair, so parsing fails.
                    nLevel--;
                    if (nLevel != 1 && pairKey != null && value != null) {
                        lstResult = null;
                        break;      // error end
                    }

                    continue;
                } else if (System.Enum.IsDefined(typeof(DxfCode), (int)nType)) { // key - DxfCode
                    nLevel--;
                    lstResult.Add(nType.ToString(), value);
                    
                } else if (nLevel == 2) {
                    // 5005 is compared as a raw number and not through LispDataType. Its text
                    // becomes the key.
                    if (pairKey == null && value == null && nType == 5005) { // its supposed to be key
                        pairKey = arrArgs[i].Value.ToString();
                        continue;

                    } else if (pairKey != null && value == null &&      // value
                        (nType == (short)LispDataType.Text || nType == (short)LispDataType.Int16 || nType == (short)LispDataType.Double || nType == (short)LispDataType.ObjectId)) {
                        // Int16 values are widened to int, so callers always see Int32 for small
                        // integers.
                        if (nType == (short)LispDataType.Int16)
                            value = Convert.ToInt32(arrArgs[i].Value);
                        else
                            value = arrArgs[i].Value;

                    } else if (pairKey != null && value == null && nType == (short)LispDataType.T_atom) { // in case of True value
                        value = true;
                    } else if (pairKey != null && value == null && (arrArgs[i].Value == null || nType == (short)LispDataType.Nil)) {     // in case of False value; false or null
                        value = false;
                    } else {        // error in variable TypedValue string
                        // Any other type, a second value, or a value before any key makes the
                        // whole list invalid.
                        lstResult = null;
                        break;
                    }
                } else {        // value outside of pair
                    // A non-marker item at level 1 or 3 and deeper lies outside a pair and is
                    // rejected.
                    lstResult = null;
                    break;
                }
            }

            // everything fine?
            if (lstResult != null && lstResult.Count > 0 && pairKey == null && value == null && nLevel == 0)
                return lstResult;

            // An empty result, a dangling key or value, or unbalanced parens all return null, so a
            // valid result is never empty.
            return null;
        }

        /// <summary>
        /// Gets list of associated list with DXFCodes (LispDataType.Int16) in key. 
        /// </summary>
        /// <param name="arrRecords">List for parsing.</param>
        /// <param name="nPos">Position of the ListBegin TypedValue.</param>
        /// <returns>List of associated list or null.</returns>
        public static List<Hashtable> GetAssociatedLists(this TypedValue[] arrRecords, int nPos = 0) {
            // The expected shape is a list of records, ((( key . value ) ...) ...). Level 2 opens
            // a record and level 3 opens a pair. Empty records are skipped.
            List<Hashtable> lstResult = new List<Hashtable>();

            Hashtable htList = null;
            int nTypedValues = arrRecords.Length;

            int nLevel = 0;
            object pairKey = null;
            object pairValue = null;
            for (int i = nPos; i < nTypedValues; i++) {
                TypedValue nItem = arrRecords[i];
                short nType = nItem.TypeCode;

                if (nType == (short)LispDataType.ListBegin) {
                    nLevel++;
                    // A fresh table is made for each record. Opening a pair clears any half-read
                    // key and value.
                    if (nLevel == 2)
                        htList = new Hashtable();
                    else if (nLevel == 3) {
                        pairKey = null;
                        pairValue = null;
                    }
                    
                    continue;
                } else if (nType == (short)LispDataType.DottedPair) {
                    // A DottedPair closes a pair. At level 2 a keyed pair is stored, even when its
                    // value is null (Nil). A duplicate key in one record makes Hashtable.Add
                    // throw.
                    nLevel--;
                    if (nLevel == 2 && pairKey != null) {
                        htList.Add(pairKey, pairValue);
                        pairKey = null;
                        pairValue = null;
                    }
                    continue;
                } else if (nType == (short)LispDataType.ListEnd) {
                    nLevel--;
                    // Closing the outermost list ends parsing. Items after it are ignored.
                    if (nLevel == 0)        // end of variable
                        break;

                    // Closing a record at level 1 stores it. Any other ListEnd, such as one
                    // reached before a DottedPair, invalidates the result.
                    if (htList != null && nLevel == 1) {   // now save list
                        if (htList.Count > 0)
                            lstResult.Add(htList);
                        htList = null;
                        
                        continue;
                    }

                    lstResult = null;       // error 
                    break;
                } else if (nLevel == 3) {
                    // its supposed to be key
                    if (pairKey == null && pairValue == null && (nType == (short)LispDataType.Text || nType == (short)LispDataType.Int16)) {
                        // The key keeps its boxed type, so text keys and Int16 (short) keys are
                        // distinct entries.
                        pairKey = nItem.Value;
                        continue;

                    } else if (pairKey != null && pairValue == null &&          // value
                        (nType == (short)LispDataType.Text || nType == (short)LispDataType.Int16 || nType == (short)LispDataType.Int32 || nType == (short)LispDataType.Double ||
                         nType == (short)LispDataType.ObjectId || nType == (short)LispDataType.SelectionSet || nType == (short)LispDataType.Nil || nType == (short)LispDataType.T_atom ||
                         nType == (short)LispDataType.Point2d || nType == (short)LispDataType.Point3d)) {

                        // Nil becomes null and T_atom becomes true, which keeps the LISP truth
                        // value. Int16 values are widened to int.
                        if (nType == (short)LispDataType.Int16)
                            pairValue = Convert.ToInt32(nItem.Value);
                        else if (nType == (short)LispDataType.Nil)
                            pairValue = null;
                        else if (nType == (short)LispDataType.T_atom)
                            pairValue = true;
                        else
                            pairValue = nItem.Value;

                    } else {        // error in variable TypedValue string
                        // An unexpected type, a second value, or a value before a key aborts
                        // parsing with null.
                        lstResult = null;
                        break;
                    }
                } else {        // value outside of pair
                    // Plain values at level 1 or 2 that are not inside a pair are rejected.
                    lstResult = null;
                    break;
                }
            }
            // If the input ends before the outer ListEnd, the records completed so far are still
            // returned, and this may be an empty list.
            return lstResult;
        }

        /// <summary>
        /// Gets array of double from LispDataType.Real or LispDataType.Int16. 
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <param name="nStart">Starting position.</param>
        /// <returns>Double array or null.</returns>
        public static double[] GetDoubles(this TypedValue[] arrArgs, int nStart = 0) {
            // The input is either a bracketed list from nStart to the last item, or a flat array
            // of numbers. The flat form reads from index 0 and ignores nStart.
            double[] arrResult;
            List<double> lstItems = new List<double>();
            bool isCorrect = true;

            // The bracketed form requires the last element of the whole array to be ListEnd. A
            // list followed by other arguments falls to the flat branch and fails on the
            // ListBegin.
            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd) {
                // Only Double and Int16 are accepted. An Int32 item makes the result null, and an
                // empty list yields an empty array.
                for (int i = nStart + 1; i < arrArgs.Length - 1; i++) {     // skip Begin & End
                    short nType = arrArgs[i].TypeCode;

                    // real number
                    if (nType == (short)LispDataType.Double || nType == (short)LispDataType.Int16)
                        lstItems.Add(Convert.ToDouble(arrArgs[i].Value));
                    else {
                        isCorrect = false;
                        break;
                    }
                }
            } else {
                // The flat branch scans the whole array from index 0, regardless of nStart.
                foreach (TypedValue nItem in arrArgs) {
                    short nType = nItem.TypeCode;

                    // real number
                    if (nType == (short)LispDataType.Double || nType == (short)LispDataType.Int16)
                        lstItems.Add(Convert.ToDouble(nItem.Value));
                    else {
                        isCorrect = false;
                        break;
                    }
                }
            }

            // Any rejected item discards all values read so far, so the result is all or nothing.
            if (isCorrect) {
                arrResult = new double[lstItems.Count];
                lstItems.CopyTo(arrResult);
            } else
                arrResult = null;

            return arrResult;
        }

        /// <summary>
        /// Gets dictionary of values and DXF keys for generating DataRecord.
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <returns>Associated list or null.</returns>
        public static Dictionary<string, object> GetList(this TypedValue[] arrArgs, int nPos = 0) {
            // This has the same grammar as GetAssociatedList, except that DXF-code items are not
            // special-cased and a pair closed by a ListEnd is also stored. With a ListEnd its
            // value may be null, as in (key) with no value. Only Text, Int16 and Double values are
            // accepted, plus T and Nil as booleans.
            Dictionary<string, object> dicResult = new Dictionary<string, object>();

            int nLevel = 0;
            string pairKey = null;
            object value = null;
            for (int i = nPos; i < arrArgs.Length; i++) {
                short nType = arrArgs[i].TypeCode;

                if (nType == (short)LispDataType.ListBegin) {           // its level is greater than 1
                    nLevel++;
                    continue;

                } else if (nType == (short)LispDataType.DottedPair) {   // deconstruct level
                    nLevel--;
                    // Like the ListEnd branch below, the first duplicate key wins and later ones
                    // are silently dropped.
                    if (nLevel == 1 && pairKey != null && value != null) {
                        if (!dicResult.ContainsKey(pairKey))         // duplicity resolution
                            dicResult.Add(pairKey, value);
                        pairKey = null;
                        value = null;
                    } else
                        continue;       // standard deconstruction ...

                } else if (nType == (short)LispDataType.ListEnd) {
                    nLevel--;
                    // Closing a list at level 1 with a key pending stores the pair, even when no
                    // value was read.
                    if (nLevel == 1 && pairKey != null) {
                        if (!dicResult.ContainsKey(pairKey))         // duplicity resolution
                            dicResult.Add(pairKey, value);
                        pairKey = null;
                        value = null;
                    } else if (nLevel != 1 && pairKey != null && value != null) {
                        dicResult = null;
                        break;      // error end
                    }

                } else if (nLevel == 2) {
                    // 5005 is compared as a raw type code, as in GetAssociatedList.
                    if (pairKey == null && value == null && nType == 5005) { // its supposed to be key
                        pairKey = arrArgs[i].Value.ToString();
                        continue;

                    } else if (pairKey != null && value == null &&      // value
                        (nType == (short)LispDataType.Text || nType == (short)LispDataType.Int16 || nType == (short)LispDataType.Double)) {
                        if (nType == (short)LispDataType.Int16)
                            value = Convert.ToInt32(arrArgs[i].Value);
                        else
                            value = arrArgs[i].Value;

                    } else if (pairKey != null && value == null && nType == (short)LispDataType.T_atom) { // in case of True value
                        value = true;
                    } else if (pairKey != null && value == null && (arrArgs[i].Value == null || nType == (short)LispDataType.Nil)) {     // in case of False value; false or null
                        value = false;
                    } else {        // error in variable TypedValue string
                        // Unsupported value types, such as ObjectId or points, invalidate the
                        // whole list.
                        dicResult = null;
                        break;
                    }
                } else {        // value outside of pair
                    dicResult = null;
                    break;
                }
            }

            // everything fine?
            if (dicResult != null && dicResult.Count > 0 && pairKey == null && value == null && nLevel == 0)
                return dicResult;

            // An empty result, leftover pair state, or unbalanced brackets returns null.
            return null;
        }

        /// <summary>
        /// Gets list of dictionary of values and DXF keys for generating list of DataRecord.
        /// </summary>
        /// <param name="arrRecords">List for parsing.</param>
        /// <param name="nPos">Starting position.</param>
        /// <returns>List of associated list or null.</returns>
        public static List<Dictionary<string, object>> GetLists(this TypedValue[] arrRecords, int nPos = 0) {
            // This is a record list like GetAssociatedLists, but keys must be Text and are stored
            // as strings. Values are limited to Text, Int16, Int32, Double, Nil and T.
            List<Dictionary<string, object>> lstResult = new List<Dictionary<string, object>>();

            Dictionary<string, object> dicList = null;
            int nTypedValues = arrRecords.Length;

            int nLevel = 0;
            string pairKey = null;
            object pairValue = null;
            for (int i = nPos; i < nTypedValues; i++) {
                TypedValue nItem = arrRecords[i];
                short nType = nItem.TypeCode;

                if (nType == (short)LispDataType.ListBegin) {
                    nLevel++;
                    if (nLevel == 2)
                        dicList = new Dictionary<string, object>();
                    else if (nLevel == 3) {
                        pairKey = null;
                        pairValue = null;
                    }
                    
                    continue;
                } else if (nType == (short)LispDataType.DottedPair) {
                    nLevel--;
                    if (nLevel == 2 && pairKey != null) {
                        // Dictionary.Add throws on a duplicate key within one record. It does not
                        // skip it.
                        dicList.Add(pairKey, pairValue);
                        pairKey = null;
                        pairValue = null;
                    }
                    continue;
                } else if (nType == (short)LispDataType.ListEnd) {
                    nLevel--;
                    // Anything after the outer ListEnd is ignored.
                    if (nLevel == 0)        // end of variable
                        break;

                    // Empty records are dropped, so "(())" produces an empty list and not null.
                    if (dicList != null && nLevel == 1) {   // now save list
                        if (dicList.Count > 0)
                            lstResult.Add(dicList);
                        dicList = null;
                        continue;
                    }

                    // A ListEnd at level 2 or deeper means a pair was closed without a DottedPair,
                    // so the whole result is invalid.
                    lstResult = null;       // error 
                    break;
                } else if (nLevel == 3) {
                    // its supposed to be key
                    if (pairKey == null && pairValue == null && nType == (short)LispDataType.Text) {
                        pairKey = nItem.Value.ToString();
                        continue;

                    } else if (pairKey != null && pairValue == null &&          // value
                        (nType == (short)LispDataType.Text || nType == (short)LispDataType.Int16 || nType == (short)LispDataType.Int32 || nType == (short)LispDataType.Double ||
                         nType == (short)LispDataType.Nil || nType == (short)LispDataType.T_atom)) {

                        if (nType == (short)LispDataType.Int16)
                            pairValue = Convert.ToInt32(nItem.Value);
                        else if (nType == (short)LispDataType.Nil)
                            pairValue = null;
                        else if (nType == (short)LispDataType.T_atom)
                            pairValue = true;
                        else
                            pairValue = nItem.Value;

                    } else {        // error in variable TypedValue string
                        lstResult = null;
                        break;
                    }
                } else {        // value outside of pair
                    lstResult = null;
                    break;
                }
            }
            // Truncated input returns the records completed so far, as GetAssociatedLists does.
            return lstResult;
        }

        /// <summary>
        /// Gets object id list from arrArgs array. 
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <returns>Associated list or null.</returns>
        public static ObjectId[] GetObjectIds(this TypedValue[] arrArgs, int nStart = 0) {
            // A selection set at nStart wins over everything else. Otherwise a bracketed list or a
            // flat array is read, with the same rules as GetDoubles.
            ObjectId[] arrObjectIds;
            List<ObjectId> lstItems = new List<ObjectId>();
            bool isCorrect = true;

            // Only the single selection-set item is used. Items after it are ignored.
            if (arrArgs[nStart].TypeCode == (short)LispDataType.SelectionSet) {
                SelectionSet ssValue = (SelectionSet)arrArgs[nStart].Value;
                return ssValue.GetObjectIds();
            } else {
                // The bracketed form requires ListEnd as the last array element. Otherwise the
                // flat form scans from index 0 and rejects the ListBegin marker.
                if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd) {
                    for (int i = nStart + 1; i < arrArgs.Length - 1; i++) {     // skip Begin & End                   
                        if (arrArgs[i].TypeCode == (short)LispDataType.ObjectId)
                            lstItems.Add((ObjectId)arrArgs[i].Value);
                        else {
                            isCorrect = false;
                            break;
                        }
                    }
                } else {
                    foreach (TypedValue nItem in arrArgs) {

                        // object id
                        if (nItem.TypeCode == (short)LispDataType.ObjectId)
                            lstItems.Add((ObjectId)nItem.Value);
                        else {
                            isCorrect = false;
                            break;
                        }
                    }
                }

                // A single non-ObjectId item discards the whole result.
                if (isCorrect) {
                    arrObjectIds = new ObjectId[lstItems.Count];
                    lstItems.CopyTo(arrObjectIds);
                } else
                    arrObjectIds = null;

                return arrObjectIds;
            }
        }

        /// <summary>
        /// Gets array of Point3d from LispDataType.Point3d. 
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <param name="nStart">Start position.</param>
        /// <returns>Point3d array or null.</returns>
        public static Point3d[] GetPoints(this TypedValue[] arrArgs, int nStart = 0) {
            // Only Point3d items are accepted, so Point2d values make the result null. The flat
            // form ignores nStart.
            Point3d[] arrResult;
            List<Point3d> lstItems = new List<Point3d>();
            bool isCorrect = true;

            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd) {
                for (int i = nStart + 1; i < arrArgs.Length - 1; i++) {     // skip Begin & End
                    short nType = arrArgs[i].TypeCode;

                    if (nType == (short)LispDataType.Point3d)
                        lstItems.Add((Point3d)arrArgs[i].Value);
                    else {
                        isCorrect = false;
                        break;
                    }
                }
            } else {
                foreach (TypedValue nItem in arrArgs) {
                    short nType = nItem.TypeCode;

                    if (nType == (short)LispDataType.Point3d)
                        lstItems.Add((Point3d)nItem.Value);
                    else {
                        isCorrect = false;
                        break;
                    }
                }
            }

            // The result is all or nothing. An empty bracketed list gives an empty array.
            if (isCorrect) {
                arrResult = new Point3d[lstItems.Count];
                lstItems.CopyTo(arrResult);
            } else
                arrResult = null;

            return arrResult;
        }

        /// <summary>
        /// Gets data record from array of TypedValues.
        /// </summary>
        /// <param name="arrArgs">Array of TypedValues.</param>
        /// <param name="nPos">Position of the ListBegin TypedValue.</param>
        /// <returns>Data record with values assigned by DXF code or null if error.</returns>
        public static DataRecord GetRecord(this TypedValue[] arrArgs, int nPos = 0) {
            // This relies on GetList returning null instead of throwing for malformed input. The
            // Count check is a second guard, since GetList never returns an empty dictionary.
            Dictionary<string, object> dicValues = GetList(arrArgs, nPos);
            if (dicValues != null && dicValues.Count > 0)
                return new DataRecord(dicValues);

            return null;
        }

        /// <summary>
        /// Gets data records from array of TypedValues.
        /// </summary>
        /// <param name="arrRecords">Array of TypedValues.</param>
        /// <param name="nPos">Position of the ListBegin TypedValue.</param>
        /// <returns>Data records with value assigned by DXF code or null if error.</returns>
        public static DataRecords GetRecords(this TypedValue[] arrRecords, int nPos = 0) {
            // Each dictionary becomes one record through DataRecords.Add. If there are no records,
            // null is returned instead of an empty collection.
            List<Dictionary<string, object>> lstDicValues = GetLists(arrRecords, nPos);
            if (lstDicValues != null && lstDicValues.Count > 0) {
                DataRecords drResult = new DataRecords();
                lstDicValues.ForEach(drResult.Add);

                return drResult;
            }
            return null;
        }

        /// <summary>
        /// Gets array of string. 
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <param name="nStart">Start position.</param>
        /// <returns>String array or null.</returns>
        public static string[] GetStrings(this TypedValue[] arrArgs, int nStart = 0) {
            // Nil maps to an empty string only inside the bracketed form. In the flat form Nil is
            // rejected, and the flat form ignores nStart.
            string[] arrResult;
            List<string> lstItems = new List<string>();
            bool isCorrect = true;

            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd) {
                for (int i = nStart + 1; i < arrArgs.Length - 1; i++) {     // skip Begin & End
                    short nType = arrArgs[i].TypeCode;

                    // string
                    if (nType == (short)LispDataType.Text)
                        lstItems.Add(arrArgs[i].Value.ToString());
                    else if (nType == (short)LispDataType.Nil)
                        lstItems.Add("");
                    else {
                        isCorrect = false;
                        break;
                    }
                }
            } else {
                foreach (TypedValue nItem in arrArgs) {
                    short nType = nItem.TypeCode;

                    // string
                    if (nType == (short)LispDataType.Text)
                        lstItems.Add(nItem.Value.ToString());
                    else {
                        isCorrect = false;
                        break;
                    }
                }
            }

            if (isCorrect) {
                // The result is all or nothing, as in GetDoubles.
                arrResult = lstItems.ToArray();
            } else
                arrResult = null;

            return arrResult;
        }

        /// <summary>
        /// Gets object with type from TypedValue array.
        /// </summary>
        /// <param name="arrArgs">Array of TypedValue.</param>
        /// <param name="nPos">Position of object.</param>
        /// <param name="uType">Type of object.</param>
        /// <returns>Returns object in TypedValue data structure.</returns>
        public static object GetItemValue(this TypedValue[] arrArgs, int nPos, LispDataType uType) {
            // A missing array, an out-of-range position or a type mismatch all give null, and so
            // does a matching item whose Value is null. A negative nPos is not checked and throws.
            if (arrArgs != null && nPos < arrArgs.Length) {
                if (arrArgs.GetLength(0) > 0 && arrArgs.GetLength(0) > nPos && arrArgs[nPos].TypeCode == (short)uType) {
                    TypedValue tValue = arrArgs[nPos];
                    return tValue.Value;
                } else
                    return null;
            } else
                return null;
        }

        /// <summary>
        /// Gets array of T. 
        /// </summary>
        /// <typeparam name="T">Value type.</typeparam>
        /// <param name="arrArgs">List for parsing.</param>
        /// <param name="nStart">Starting position.</param>
        /// <returns>Array of T or null.</returns>
        public static T[] GetValues<T>(this TypedValue[] arrArgs, LispDataType nType, int nStart = 0) {
            // Each item must match nType or be Nil, which becomes default(T). Int16 is also
            // allowed when nType is Double.
            List<T> lstItems = new List<T>();
            bool isCorrect = true;

            // The cast (T)nValue.Value is an unboxing cast. For example, with T=int and a boxed
            // short, it throws InvalidCastException instead of returning null.
            TypedValueHandler tHandler = delegate(TypedValue nValue) {
                if (nValue.TypeCode == (short)nType)
                    lstItems.Add((T)nValue.Value);
                else if (nValue.TypeCode == (short)LispDataType.Int16 && nType == LispDataType.Double)
                    lstItems.Add((T)(object)Convert.ToDouble(nValue.Value));
                else if (nValue.TypeCode == (short)LispDataType.Nil)
                    lstItems.Add(default(T));
                else
                    isCorrect = false;
            };

            // The same bracketed and flat rules as GetDoubles apply. The flat form reads from
            // index 0 regardless of nStart.
            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd) {
                
                // Start processing of TypedValue; skip begin (first) and end (last)
                for (int i = nStart + 1; i < arrArgs.Length - 1; i++) {     
                    tHandler(arrArgs[i]);
                    if (!isCorrect)
                        break;
                }
            } else {
                foreach (TypedValue nItem in arrArgs) {
                    tHandler(nItem);
                    if (!isCorrect)
                        break;
                }
            }
            
            // isCorrect is captured by the delegate and is cleared by the first bad item.
            return isCorrect ? lstItems.ToArray() : null;
        }

        /// <summary>
        /// nStart is not used, so the search always starts at index 0. The result is -1 when there
        /// is no ListBegin.
        /// </summary>
        public static int IndexOfListBegin(this TypedValue[] arrArgs, int nStart = 0) {
            if (arrArgs.Any(uItem => uItem.TypeCode == (short)LispDataType.ListBegin)) {
                // IndexOf compares by value, and every ListBegin carries the same type code, so
                // the index found is the first ListBegin.
                TypedValue tItem = arrArgs.First(uItem => uItem.TypeCode == (short)LispDataType.ListBegin);
                return arrArgs.ToList().IndexOf(tItem);
            }

            return -1;   
        }

        /// <summary>
        /// Returns true if item type is type.
        /// </summary>
        /// <param name="value">TypedValue to check.</param>
        /// <param name="type">Expected type for value.</param>
        /// <returns>True if item type is type.</returns>
        public static bool IsTypeOf(this TypedValue value, LispDataType type) {
            // TypeCode is a short, so LispDataType values outside the short range can never match.
            return value.TypeCode == (short)type;
        }
        #endregion
    }
}
