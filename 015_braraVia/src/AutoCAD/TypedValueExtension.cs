/*
 * Converts .NET values into the TypedValue items that BricsCAD LISP calls exchange, and parses
 * TypedValue arrays back into typed arrays, key/value maps and records. The parsers walk a flat
 * sequence in which ListBegin and ListEnd bracket sublists and DottedPair closes a dotted pair.
 * They track nesting depth in a counter and hold a pending key and value until the pair closes.
 * Most of them return null, rather than a partial result, once an item is out of place. GetRecord
 * and GetRecords wrap GetList and GetLists in DataRecord types. The array readers share one rule:
 * a ListBegin at the start index plus a ListEnd as the array's last element means "read between
 * them"; otherwise they read from the start index to the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;
using Bricscad.Runtime;
using Bricscad.EditorInput;
using braraVia.Common;

namespace braraVia.AutoCAD
{
    public static class TypedValueExtension
    {
        /// <summary>
        /// Chooses the LISP type by the value's exact runtime type, so derived or unlisted types
        /// fall through to Nil. null and Nil become Nil, and true becomes T_atom. short, int and
        /// long are tagged Int32, and decimal, double and float are tagged Double, each keeping the
        /// original boxed value. A DateTime becomes text through ToString, so its format follows
        /// the current culture. A DxfCode yields a TypedValue whose type code is that code, with no
        /// value.
        /// </summary>
        public static TypedValue ToTypedValue(this object oVal)
        {
            if (oVal == null || ((oVal.GetType() == typeof(LispDataType)) && ((LispDataType)oVal == LispDataType.Nil)))
                return new TypedValue((int)LispDataType.Nil);

            Type tpType = oVal.GetType();

            if (tpType == typeof(DxfCode))
                return new TypedValue((int)oVal);
            if (tpType == typeof(string))
                return ToTypedValue(LispDataType.Text, oVal);
            if (tpType == typeof(ObjectId))
                return ToTypedValue(LispDataType.ObjectId, oVal);
            if (tpType == typeof(short) || tpType == typeof(int) || tpType == typeof(long))
                return ToTypedValue(LispDataType.Int32, oVal);
            if (tpType == typeof(decimal) || tpType == typeof(double) || tpType == typeof(float))
                return ToTypedValue(LispDataType.Double, oVal);
            if (tpType == typeof(bool) && ((bool)oVal) == true)
                return new TypedValue((int)LispDataType.T_atom);
            if (tpType == typeof(Teigha.Geometry.Point2d))
                return ToTypedValue(LispDataType.Point2d, oVal);
            if (tpType == typeof(Teigha.Geometry.Point3d))
                return ToTypedValue(LispDataType.Point3d, oVal);
            if (tpType == typeof(DateTime))
                return ToTypedValue(LispDataType.Text, oVal.ToString());

            // With one argument this call binds to the object overload again. The boxed Nil then
            // hits the first check, so false and every unknown type end up as a bare Nil item.
            return ToTypedValue(LispDataType.Nil);
        }

        /// <summary>
        /// A null value produces a TypedValue carrying only the type code, which is the form needed
        /// for markers such as Nil or ListBegin.
        /// </summary>
        public static TypedValue ToTypedValue(this LispDataType nType, object oVal)
        {
            if (oVal == null)
                return new TypedValue((int)nType);
            else
                return new TypedValue((int)nType, oVal);
        }

        /// <summary>
        /// True when any item opens a sublist, at any position or depth.
        /// </summary>
        public static bool ContainsList(this TypedValue[] arrArgs)
        {
            return ContainsType(arrArgs, LispDataType.ListBegin);
        }

        public static bool ContainsType(this TypedValue[] arrValues, LispDataType nType)
        {
            return arrValues.Any(oItem => oItem.TypeCode == (short)nType);
        }

        /// <summary>
        /// Reads ( (code . value) ... ) into GCValues. Each dotted pair adds its Int16 code with
        /// its value; a bare item directly inside the outer list adds its own type code with its
        /// value. Example: ListBegin, ListBegin, Int16 1, Text "A", DottedPair, ListEnd adds (1,
        /// "A"). The final ListEnd returns to level 0 and stops the loop, leaving lastPosition at
        /// 5.
        /// </summary>
        public static GCValues GetGCValues(this TypedValue[] arrArgs, out int lastPosition, int nPos = 0)
        {
            GCValues oValues = new GCValues();
            int nLevel = 0;

            short shListBegin = (short)LispDataType.ListBegin;
            short shListEnd = (short)LispDataType.ListEnd;
            // The value -9999 marks "no key read yet", so an Int16 key equal to it is treated as
            // absent.
            int nKeyIdx = -9999;
            int nKey = nKeyIdx;
            object oVal = null;

            // After return, lastPosition is the index where reading stopped: the closing ListEnd,
            // a top-level Nil, the rejected item, or the array length if the input ran out.
            lastPosition = nPos;
            while (lastPosition < arrArgs.Length)
            {
                short shType = arrArgs[lastPosition].TypeCode;

                // Only two levels are allowed; a third nested ListBegin rejects the whole input.
                if (shType == shListBegin)
                {
                    if (nLevel == 2)
                    {
                        oValues = null;
                        break;
                    }
                    else nLevel++;
                }
                else if (shType == shListEnd || (nLevel == 2 && shType == (short)LispDataType.DottedPair))
                {
                    nLevel--;

                    // A close that comes back to level 1 with a key read stores the pair and
                    // clears the pending state for the next pair.
                    if (nLevel == 1 && nKey != nKeyIdx)
                    {
                        oValues.Add(nKey, oVal);

                        nKey = nKeyIdx;
                        oVal = null;
                    }
                    else
                    {
                        // Returning to level 0 means the outer list is complete; closing a sublist
                        // that had no Int16 key rejects the input.
                        if (nLevel != 0)
                            oValues = null;
                        break;
                    }
                }
                else if (nLevel > 1 && nKey == nKeyIdx && shType == (short)LispDataType.Int16)
                {		// INT
                    nKey = Convert.ToInt32(arrArgs[lastPosition].Value);
                }
                else if (nLevel > 1 && nKey != nKeyIdx)
                {
                    oVal = arrArgs[lastPosition].Value;
                }
                else if (nLevel == 1)
                {	// gc index is INT
                    oValues.Add((int)shType, arrArgs[lastPosition].Value);
                }
                else if (nLevel == 0 && shType == (short)LispDataType.Nil)
                {
                    break;
                }
                else
                {
                    oValues = null;
                    break;
                }

                lastPosition++;
            }
            return oValues;
        }

        /// <summary>
        /// Reads ( ("key" . value) ... ) into a Hashtable keyed by string. The loop keeps going
        /// past the closing ListEnd, so every item from nPos to the end must belong to such lists.
        /// Null means a malformed item, no pairs, an unclosed list, or a pair left pending.
        /// </summary>
        public static Hashtable GetAssociatedList(this TypedValue[] arrArgs, int nPos = 0)
        {
            Hashtable colValues = new Hashtable();
            int nLevel = 0;

            string sKey = null;
            object oVal = null;

            int idx = nPos;
            while (idx < arrArgs.Length)
            {
                short shType = arrArgs[idx].TypeCode;

                if (shType == (short)LispDataType.ListBegin)
                    nLevel++;
                else if (shType == (short)LispDataType.DottedPair)
                {
                    nLevel--;
                    // A pair is stored only when it has both a key and a value. For a repeated key
                    // the first value wins.
                    if (nLevel == 1 && sKey != null && oVal != null)
                    {
                        if (!colValues.Contains(sKey)) colValues.Add(sKey, oVal);
                        sKey = null;
                        oVal = null;
                    }
                }
                else if (shType == (short)LispDataType.ListEnd)
                {
                    nLevel--;
                    // A sublist closed by ListEnd instead of DottedPair keeps its key and value
                    // pending. The next item or the final check then rejects the result; a pending
                    // pair at any other depth is rejected at once.
                    if (nLevel != 1 && sKey != null && oVal != null)
                    {
                        colValues = null;
                        break;
                    }

                }
                else if (Enum.IsDefined(typeof(DxfCode), shType))
                {
                    nLevel--;
                    colValues.Add(shType.ToString(), oVal);
                }
                else if (nLevel != 2)
                {
                    colValues = null;
                    break;
                }
                else if (sKey == null && oVal == null &&
                    shType == (short)LispDataType.Text)
                {
                    sKey = arrArgs[idx].Value.ToString();
                }
                else if (sKey != null && oVal == null
                    && (shType == (short)LispDataType.Text || shType == (short)LispDataType.Int16 || shType == (short)LispDataType.Double
                    || shType == (short)LispDataType.ObjectId))
                {
                    // Int16 values are widened to int, so callers see a single integer type.
                    if (shType == (short)LispDataType.Int16)
                        oVal = Convert.ToInt32(arrArgs[idx].Value);
                    else
                        oVal = arrArgs[idx].Value;
                }
                else if (sKey != null && oVal == null
                    && shType == (short)LispDataType.T_atom)
                {
                    oVal = true;
                }
                else if (sKey != null && oVal == null
                    && (arrArgs[idx].Value == null || shType == (short)LispDataType.Nil))
                {
                    oVal = false;
                }
                else
                {
                    colValues = null;
                    break;
                }

                idx++;
            }
            // The result requires at least one pair, no half-read pair, and balanced brackets
            // (level back to 0).
            return colValues != null && colValues.Count > 0 && sKey == null && oVal == null && nLevel == 0
                ? colValues : null;
        }

        /// <summary>
        /// Reads ( (pair pair ...) (pair ...) ) into one Hashtable per inner list. Keys stay as the
        /// raw Text or Int16 value, so the string "1" and the short 1 are different keys. Example:
        /// ListBegin, ListBegin, ListBegin, Text "a", Int16 1, DottedPair, ListEnd, ListEnd yields
        /// one table {"a": 1}. An empty outer list yields an empty list, not null.
        /// </summary>
        public static List<Hashtable> GetAssociatedLists(this TypedValue[] arrRecords, int nPos = 0)
        {
            List<Hashtable> lstRecords = new List<Hashtable>();

            Hashtable colValues = null;
            int nRec = arrRecords.Length;
            int nLevel = 0;

            object sKey = null;
            object oVal = null;

            for (int idx = nPos; idx < nRec; idx++)
            {
                TypedValue tvRec = arrRecords[idx];
                short shType = tvRec.TypeCode;

                if (shType == (short)LispDataType.ListBegin)
                {
                    nLevel++;
                    // Level 2 opens a record and level 3 opens a pair, so the pending key and
                    // value are cleared for each new pair.
                    if (nLevel == 2) colValues = new Hashtable();
                    if (nLevel == 3) { sKey = null; oVal = null; }
                }
                else if (shType == (short)LispDataType.DottedPair)
                {
                    nLevel--;
                    // Hashtable.Add throws ArgumentException when a key repeats within one record.
                    if (nLevel == 2 && sKey != null)
                    {
                        colValues.Add(sKey, oVal);
                        sKey = null;
                        oVal = null;
                    }
                }
                else if (shType == (short)LispDataType.ListEnd)
                {
                    nLevel--;
                    // Closing the outer list ends reading, and anything after it is ignored.
                    if (nLevel == 0) break;  // Hashtable of DataRecord ends
                    else if (colValues != null && nLevel == 1)
                    {
                        // A record with no pairs is dropped instead of being added as an empty
                        // table.
                        if (colValues.Count > 0)
                            lstRecords.Add(colValues);
                        colValues = null;
                    }
                    else
                    {
                        lstRecords = null;
                        break;
                    }
                }
                else if (nLevel != 3)        // it could be i.e. point3d
                {
                    lstRecords = null;
                    break;
                }
                else if (sKey == null && oVal == null &&
                    (shType == (short)LispDataType.Text || shType == (short)LispDataType.Int16))
                {
                    sKey = tvRec.Value;
                }
                else if (sKey != null && oVal == null
                    && (shType == (short)LispDataType.Text || shType == (short)LispDataType.Int16
                    || shType == (short)LispDataType.Int32
                    || shType == (short)LispDataType.Double || shType == (short)LispDataType.ObjectId
                    || shType == (short)LispDataType.SelectionSet || shType == (short)LispDataType.Nil
                    || shType == (short)LispDataType.T_atom || shType == (short)LispDataType.Point2d
                    || shType == (short)LispDataType.Point3d))
                {		// it is : dottedpair - any value
                    // Int16 is widened to int, Nil is stored as a null value and T_atom as true;
                    // every other accepted type keeps its Value unchanged.
                    if (shType == (short)LispDataType.Int16)
                        oVal = Convert.ToInt32(tvRec.Value);
                    else if (shType == (short)LispDataType.Nil)
                        oVal = null;
                    else if (shType == (short)LispDataType.T_atom)
                        oVal = true;
                    else
                        oVal = tvRec.Value;
                }
                else
                {
                    lstRecords = null;
                    break;
                }
            }
            return lstRecords;
        }

        /// <summary>
        /// nStart must be a valid index, because the first check reads that element. Example:
        /// ListBegin, Double 1.5, Int16 2, ListEnd gives [1.5, 2.0]. Double 1, Text "x" gives null.
        /// Brackets with nothing between them give an empty array.
        /// </summary>
        public static double[] GetDoubles(this TypedValue[] arrArgs, int nStart = 0)
        {
            double[] arrDoubles;
            List<double> lstItems = new List<double>();
            bool isCorrect = true;

            // List form is detected from the array's last element, not from a matching bracket, so
            // any nested sublist inside makes the result null.
            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd)
            {
                for (int i = nStart + 1; i < (arrArgs.Length - 1); i++)
                {
                    short shType = arrArgs[i].TypeCode;

                    if (shType == (short)LispDataType.Double || shType == (short)LispDataType.Int16)
                        lstItems.Add(Convert.ToDouble(arrArgs[i].Value));
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }
            else
                foreach (TypedValue oItem in arrArgs.Skip(nStart))
                {
                    short shType = oItem.TypeCode;

                    if (shType == (short)LispDataType.Double || shType == (short)LispDataType.Int16)
                        lstItems.Add(Convert.ToDouble(oItem.Value));
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }

            if (isCorrect)
            {
                arrDoubles = new double[lstItems.Count];
                lstItems.CopyTo(arrDoubles);
            }
            else
                arrDoubles = null;

            return arrDoubles;
        }

        /// <summary>
        /// Reads ( ("key" . value) ("key" value) ... ) into a Dictionary keyed by string. Unlike
        /// GetAssociatedList, it also accepts a two-item list. Example: (("Name" . "A") ("Count"
        /// 3)) gives {"Name": "A", "Count": 3}. Values may be text, double, int, true or false;
        /// ObjectIds are rejected.
        /// </summary>
        public static Dictionary<string, object> GetList(this TypedValue[] arrArgs, int nPos = 0)
        {
            Dictionary<string, object> colValues = new Dictionary<string, object>();
            int nLevel = 0;

            string sKey = null;
            object oVal = null;

            int idx = nPos;
            while (idx < arrArgs.Length)
            {
                short shType = arrArgs[idx].TypeCode;

                if (shType == (short)LispDataType.ListBegin)
                {
                    nLevel++;
                }
                else if (shType == (short)LispDataType.DottedPair)
                {
                    nLevel--;
                    // A dotted pair is stored only once both its key and value are set, and the
                    // first value wins for a repeated key.
                    if (nLevel == 1 && sKey != null && oVal != null)
                    {
                        if (!colValues.ContainsKey(sKey)) colValues.Add(sKey, oVal);
                        sKey = null;
                        oVal = null;
                    }
                }
                else if (shType == (short)LispDataType.ListEnd)
                {
                    nLevel--;
                    // A sublist closed by ListEnd is stored even without a value, so ("Key") maps
                    // to null.
                    if (nLevel == 1 && sKey != null)
                    {
                        if (!colValues.ContainsKey(sKey)) colValues.Add(sKey, oVal);
                        sKey = null;
                        oVal = null;
                    }
                    else if (nLevel != 1 && sKey != null && oVal != null)
                    {
                        colValues = null;
                        break;
                    }

                }
                else if (nLevel != 2)
                {
                    colValues = null;
                    break;
                }
                else if (sKey == null && oVal == null &&
                    shType == (short)LispDataType.Text)
                {
                    sKey = arrArgs[idx].Value.ToString();
                }
                else if (sKey != null && oVal == null
                    && (shType == (short)LispDataType.Text || shType == (short)LispDataType.Int16 || shType == (short)LispDataType.Double))
                {
                    if (shType == (short)LispDataType.Int16)
                        oVal = Convert.ToInt32(arrArgs[idx].Value);
                    else
                        oVal = arrArgs[idx].Value;
                }
                else if (sKey != null && oVal == null
                    && shType == (short)LispDataType.T_atom)
                {
                    oVal = true;
                }
                else if (sKey != null && oVal == null
                    && (arrArgs[idx].Value == null || shType == (short)LispDataType.Nil))
                {
                    oVal = false;
                }
                else
                {
                    colValues = null;
                    break;
                }

                idx++;
            }
            // Same acceptance test as GetAssociatedList: at least one entry, nothing pending and
            // balanced brackets. Items after the outer list must also parse.
            return colValues != null && colValues.Count > 0 && sKey == null && oVal == null && nLevel == 0
                ? colValues : null;
        }
        
        /// <summary>
        /// Reads a list of lists of dotted pairs into one Dictionary per inner list, with string
        /// keys only. Dictionary.Add throws on a key repeated within one record. Nil values are
        /// stored as null and T_atom as true. Inner lists without pairs are skipped, and reading
        /// stops at the outer ListEnd.
        /// </summary>
        public static List<Dictionary<string, object>> GetLists(this TypedValue[] arrRecords, int nPos = 0)
        {
            List<Dictionary<string, object>> lstRecords = new List<Dictionary<string, object>>();

            Dictionary<string, object> colValues = null;
            int nRec = arrRecords.Length;
            int nLevel = 0;

            string sKey = null;
            object oVal = null;

            for (int idx = nPos; idx < nRec; idx++)
            {
                TypedValue tvRec = arrRecords[idx];
                short shType = tvRec.TypeCode;

                if (shType == (short)LispDataType.ListBegin)
                {
                    nLevel++;
                    if (nLevel == 2) colValues = new Dictionary<string, object>();
                    if (nLevel == 3) { sKey = null; oVal = null; }
                }
                else if (shType == (short)LispDataType.DottedPair)
                {
                    nLevel--;
                    if (nLevel == 2 && sKey != null)
                    {
                        colValues.Add(sKey, oVal);
                        sKey = null;
                        oVal = null;
                    }
                }
                else if (shType == (short)LispDataType.ListEnd)
                {
                    nLevel--;
                    // Only at this point does the method return early with the records collected;
                    // other closes either finish a record or reject the input.
                    if (nLevel == 0) break;  // List of lists ends
                    else if (colValues != null && nLevel == 1)
                    {
                        if (colValues.Count > 0)
                            lstRecords.Add(colValues);
                        colValues = null;
                    }
                    else
                    {
                        lstRecords = null;
                        break;
                    }
                }
                else if (nLevel != 3)        // it could be i.e. point3d
                {
                    lstRecords = null;
                    break;
                }
                else if (sKey == null && oVal == null &&
                    shType == (short)LispDataType.Text)
                {
                    sKey = tvRec.Value.ToString();
                }
                else if (sKey != null && oVal == null
                    && (shType == (short)LispDataType.Text || shType == (short)LispDataType.Int16
                    || shType == (short)LispDataType.Int32
                    || shType == (short)LispDataType.Double || shType == (short)LispDataType.Nil
                    || shType == (short)LispDataType.T_atom))
                {     // it is : dottedpair - any value
                    if (shType == (short)LispDataType.Int16)
                        oVal = Convert.ToInt32(tvRec.Value);
                    else if (shType == (short)LispDataType.Nil)
                        oVal = null;
                    else if (shType == (short)LispDataType.T_atom)
                        oVal = true;
                    else
                        oVal = tvRec.Value;
                }
                else
                {
                    lstRecords = null;
                    break;
                }
            }
            return lstRecords;
        }

        /// <summary>
        /// A SelectionSet at nStart short-cuts everything, and its ids are returned directly.
        /// Otherwise every item, either between the brackets or from nStart to the end, must be an
        /// ObjectId, or the result is null.
        /// </summary>
        public static ObjectId[] GetObjectIds(this TypedValue[] arrArgs, int nStart = 0)
        {
            ObjectId[] arrIds;
            List<ObjectId> lstItems = new List<ObjectId>();
            bool isCorrect = true;

            if(arrArgs[nStart].TypeCode == (short)LispDataType.SelectionSet)
            {
                SelectionSet oSet = (SelectionSet)arrArgs[nStart].Value;
                return oSet.GetObjectIds();
            }

            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd)
            {
                for (int i = nStart + 1; i < (arrArgs.Length - 1); i++)
                {
                    if (arrArgs[i].TypeCode == (short)LispDataType.ObjectId)
                        lstItems.Add((ObjectId)arrArgs[i].Value);
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }   
            }
            else
                foreach (TypedValue oItem in arrArgs.Skip(nStart))
                {
                    if (oItem.TypeCode == (short)LispDataType.ObjectId)
                        lstItems.Add((ObjectId)oItem.Value);
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }

            if (isCorrect)
            {
                arrIds = new ObjectId[lstItems.Count];
                lstItems.CopyTo(arrIds);
            }
            else
                arrIds = null;

            return arrIds;
        }

        /// <summary>
        /// Accepts only Point3d items, using the same bracket-or-flat rule as GetDoubles. A Point2d
        /// or any other item makes the result null.
        /// </summary>
        public static Teigha.Geometry.Point3d[] GetPoints(this TypedValue[] arrArgs, int nStart = 0)
        {
            Teigha.Geometry.Point3d[] arrPoints;
            List<Teigha.Geometry.Point3d> lstItems = new List<Teigha.Geometry.Point3d>();
            bool isCorrect = true;

            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd)
            {
                for (int i = nStart + 1; i < (arrArgs.Length - 1); i++)
                {
                    if (arrArgs[i].TypeCode == (short)LispDataType.Point3d)
                        lstItems.Add((Teigha.Geometry.Point3d)arrArgs[i].Value);
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }
            else
                foreach (TypedValue oItem in arrArgs.Skip(nStart))
                {
                    if (oItem.TypeCode == (short)LispDataType.Point3d)
                        lstItems.Add((Teigha.Geometry.Point3d)oItem.Value);
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }

            if (isCorrect)
            {
                arrPoints = new Teigha.Geometry.Point3d[lstItems.Count];
                lstItems.CopyTo(arrPoints);
            }
            else
                arrPoints = null;

            return arrPoints;
        }

        /// <summary>
        /// Builds a DataRecord from GetList's dictionary, and returns null whenever GetList rejects
        /// the input or finds nothing.
        /// </summary>
        public static DataRecord GetRecord(this TypedValue[] arrArgs, int nPos = 0)
        {
            Dictionary<string, object> lstValues = arrArgs.GetList(nPos);
            if (lstValues != null && lstValues.Count > 0)
                return new DataRecord(lstValues);
            return null;
        }

        /// <summary>
        /// Adds each dictionary from GetLists to a new DataRecords in input order. A malformed
        /// input or one with no non-empty record gives null.
        /// </summary>
        public static DataRecords GetRecords(this TypedValue[] arrRecords, int nPos = 0)
        {
            List<Dictionary<string, object>> lstRecords = arrRecords.GetLists(nPos);
            if (lstRecords != null && lstRecords.Count > 0)
            {
                DataRecords oRecords = new DataRecords();
                lstRecords.ForEach(oRecords.Add);
                return oRecords;
            }
            return null;
        }

        /// <summary>
        /// In list form a Nil item becomes an empty string. The flat form accepts Text only, so a
        /// Nil there makes the result null.
        /// </summary>
        public static string[] GetStrings(this TypedValue[] arrArgs, int nStart = 0)
        {
            string[] arrStrings;
            List<string> lstItems = new List<string>();
            bool isCorrect = true;

            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd)
            {
                for (int i = nStart + 1; i < (arrArgs.Length - 1); i++)
                {
                    if (arrArgs[i].TypeCode == (short)LispDataType.Text)
                        lstItems.Add(arrArgs[i].Value.ToString());
                    else if (arrArgs[i].TypeCode == (short)LispDataType.Nil)
                        lstItems.Add(string.Empty);
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }
            }
            else
                foreach (TypedValue oItem in arrArgs.Skip(nStart))
                {
                    if (oItem.TypeCode == (short)LispDataType.Text)
                        lstItems.Add(oItem.Value.ToString());
                    else
                    {
                        isCorrect = false;
                        break;
                    }
                }

            if (isCorrect)
            {
                arrStrings = lstItems.ToArray();
            }
            else
                arrStrings = null;

            return arrStrings;
        }

        /// <summary>
        /// Returns the Value at nPos only when that item has the requested type code; a null array,
        /// an index past the end, or another type gives null. nPos must not be negative.
        /// </summary>
        public static object GetItemValue(this TypedValue[] arrArgs, int nPos, LispDataType uType)
        {
            if (arrArgs != null && nPos < arrArgs.Length)
                if (arrArgs.GetLength(0) > 0 && arrArgs.GetLength(0) > nPos && arrArgs[nPos].TypeCode == (short)uType)
                {
                    TypedValue oVal = arrArgs[nPos];
                    return oVal.Value;
                }
                else
                    return null;
            else
                return null;
        }

        /// <summary>
        /// Casts each matching value directly to T, so T must be the exact boxed type of the value;
        /// shorts taken for Double are converted. Nil items become default(T), keeping their positions.
        /// </summary>
        public static T[] GetValues<T>(this TypedValue[] arrArgs, LispDataType nType, int nStart = 0)
        {
            List<T> lstItems = new List<T>();
            bool isCorrect = true;

            // The handler reports a rejected item through the captured isCorrect flag, and each
            // loop checks the flag after every call so it stops at the first bad item. Example for
            // GetValues<double>(Double): ListBegin, Double 1.5, Int16 2, Nil, ListEnd gives [1.5,
            // 2.0, 0.0].
            TypedValueHandler handler = (nValue) =>
            {
                // Int16 is accepted when Double is asked for, and converted to a double.
                if (nValue.TypeCode == (short)nType)
                    lstItems.Add((T)nValue.Value);
                else if (nValue.TypeCode == (short)LispDataType.Int16 && nType == LispDataType.Double)
                    lstItems.Add((T)(object)Convert.ToDouble(nValue.Value));
                else if (nValue.TypeCode == (short)LispDataType.Nil)
                    lstItems.Add(default(T));
                else isCorrect = false;
            };

            if (arrArgs[nStart].TypeCode == (short)LispDataType.ListBegin && arrArgs[arrArgs.Length - 1].TypeCode == (short)LispDataType.ListEnd)
            {
                for (int i = nStart + 1; i < (arrArgs.Length - 1); i++)
                {
                    handler(arrArgs[i]);
                    if (!isCorrect)
                        break;
                }
            }
            else
                foreach (TypedValue oItem in arrArgs.Skip(nStart))
                {
                    handler(oItem);
                    if (!isCorrect)
                        break;
                }

            // On failure the items already collected are discarded and the result is null.
            return isCorrect ? lstItems.ToArray() : null;
        }

        /// <summary>
        /// Returns the position of the first ListBegin in the whole array, or -1 when there is
        /// none.
        /// </summary>
        public static int IndexOfListBegin(this TypedValue[] arrArgs, int nStart = 0)
        {
            if (arrArgs.Any(uItem => uItem.TypeCode == (short)LispDataType.ListBegin))
            {
                TypedValue oBegin = arrArgs.First(uItem => uItem.TypeCode == (short)LispDataType.ListBegin);
                return arrArgs.ToList().IndexOf(oBegin);
            }
            else
                return -1;
        }

        /// <summary>
        /// Compares the item's type code with the LISP type's numeric value.
        /// </summary>
        public static bool IsTypeOf(this TypedValue value, LispDataType type)
        {
            return value.TypeCode == (short)type;
        }
    }
}
