/*
 * Converts .NET values to AutoCAD TypedValue items, and reads flat or LISP-list-shaped TypedValue
 * arrays back into arrays, dictionaries, hashtables and DXF-keyed collections. The list readers
 * share one technique. They walk the array and count nesting through ListBegin, ListEnd and
 * DottedPair markers, and accept atoms only at the depth where a pair's key or value belongs. They
 * return null as soon as an item is out of place. GetRecord and GetRecords wrap GetList and
 * GetLists. The typed array readers use list form when the start item is ListBegin and the array's
 * last item is ListEnd, and otherwise read flat from the start index.
 */
using System.Linq;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using braraVia.Common;
using System;
using System.Collections;
using Convert = System.Convert;

namespace braraVia.AutoCAD
{
    /// <summary>Расширения для <c>TypedValue</c>.</summary>
    public static class TypedValueExtension
    {
        #region TypedValue

        /// <summary>Преобразование объекта в <c>TypedValue</c>.</summary>
        /// <param name="oVal">Значение.</param>
        /// <returns><c>TypedValue</c>.</returns>
        public static TypedValue ToTypedValue(this object oVal)
        {
            // Each recognised runtime type maps to one LISP type code by exact type match.
            // Subclasses and other numeric types such as Byte or UInt32 therefore fall through to
            // Nil at the end. A null argument becomes a TypedValue with code 5019 and no value.
            if (oVal == null) return new TypedValue(5019);
            Type oType = oVal.GetType();

            // A DxfCode argument becomes a TypedValue with no value, whose type code is the enum's
            // numeric value.
            if (oType == typeof(DxfCode)) return new TypedValue((int)oVal);
            if (oType == typeof(string)) return new TypedValue((int)LispDataType.Text, oVal);
            if (oType == typeof(ObjectId)) return new TypedValue((int)LispDataType.ObjectId, oVal);
            // All three integer widths get the Int32 code, but the boxed value is passed
            // unchanged, so an Int64 keeps its 64-bit value inside the TypedValue.
            if (oType == typeof(Int16) || 
                oType == typeof(Int32) || 
                oType == typeof(Int64)) return new TypedValue((int)LispDataType.Int32, oVal);
            // Decimal and Single likewise keep their original boxed type under the Double code.
            if (oType == typeof(Decimal) || 
                oType == typeof(Double) || 
                oType == typeof(Single)) return new TypedValue((int)LispDataType.Double, oVal);
            // Only true maps to T_atom. False is not matched here and ends as Nil at the bottom,
            // the LISP form of false.
            if (oType == typeof(Boolean) && (Boolean)oVal) return new TypedValue((int)LispDataType.T_atom);
            if (oType == typeof(Point2d)) return new TypedValue((int)LispDataType.Point2d, oVal);
            if (oType == typeof(Point3d)) return new TypedValue((int)LispDataType.Point3d, oVal);
            // DateTime is sent as text through ToString(), so its format follows the current
            // culture.
            if (oType == typeof(DateTime)) return new TypedValue((int)LispDataType.Text, oVal.ToString());

            // Any unmatched type, including false, yields Nil rather than an error.
            return new TypedValue((int)LispDataType.Nil);
        }

        /// <summary>Преобразование объекта в <c>TypedValue</c>.</summary>
        /// <param name="nGC">Группа DXF.</param>
        /// <param name="oVal">Значение.</param>
        /// <returns><c>TypedValue</c>.</returns>
        public static TypedValue ToTypedValue(this DxfCode nGC, object oVal)
        {
            // No type check is made; the value is paired with the group code exactly as given.
            return new TypedValue((int)nGC, oVal);
        }


        /// <summary>Проверяет списку аргументов на наличие списка.</summary>
        /// <param name="arrArgs">Список аргументов.</param>
        /// <returns><c>true</c> - если список содержит список.</returns>
        public static bool ContainsList(this TypedValue[] arrArgs)
        {
            // True when any item at any depth opens a list.
            return arrArgs.ContainsType(LispDataType.ListBegin);
        }

        /// <summary>Проверяет набор значений на наличие значения определённого типа.</summary>
        /// <param name="arrValues">Набор значений.</param>
        /// <param name="nType">Тип значения.</param>
        /// <returns><c>true</c> - если набор содержит значение заданного типа.</returns>
        public static bool ContainsType(this TypedValue[] arrValues, LispDataType nType)
        {
            // Linear scan over raw type codes; an empty array gives false.
            return arrValues.Any(oItem => oItem.TypeCode == (int)nType);
        }


        /// <summary>Выбирает список из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nPos">Начало выборки.</param>
        /// <returns>Список из аргументов.</returns>
        public static Hashtable GetAssociatedList(this TypedValue[] arrArgs, int nPos = 0)
        {
            // Reads one association list of dotted pairs with string keys. Take ("a" . 1.5) ("b" .
            // T) inside an outer list: ListBegin, ListBegin, Text a, Double 1.5, DottedPair,
            // ListBegin, Text b, T_atom, DottedPair, ListEnd. nLevel reaches 2 inside each pair
            // and drops to 1 at its DottedPair, which commits the pair. The closing ListEnd
            // returns the level to 0, giving {a: 1.5, b: true}.
            var hashResult = new Hashtable();
            var nLevel = 0;

            // sKey and sVal hold the pair being read. Both must be null again before the next key
            // can start, and both must be null when the walk ends.
            string sKey = null;
            var sVal = (object)null;

            for (int nPosCount = nPos; nPosCount < arrArgs.Length; nPosCount++)
            {
                TypedValue sArg = arrArgs[nPosCount];

                if (sArg.TypeCode == (int)LispDataType.ListBegin)
                {
                    nLevel++;
                    continue;
                }

                if (sArg.TypeCode == (int)LispDataType.DottedPair)
                {
                    nLevel--;

                    // Only a DottedPair closing back to level 1 with both halves read commits a
                    // pair. For a repeated key the first value is kept and the later one is
                    // dropped silently.
                    if (nLevel == 1 && sKey != null && sVal != null)
                    {
                        if (!hashResult.Contains(sKey)) 
                            hashResult.Add(sKey, sVal);

                        sKey = null;
                        sVal = null;
                    }

                    continue;
                }


                if (sArg.TypeCode == (int)LispDataType.ListEnd)
                {
                    nLevel--;

                    // A ListEnd never commits a pair. A pair still pending when a list closes at
                    // any level other than 1 voids the result. One left pending at level 1 blocks
                    // later keys and fails the final check.
                    if (nLevel != 1 && sKey != null && sVal != null)
                    {
                        hashResult = null;
                        break;
                    }

                    continue;
                }

                if (Enum.IsDefined(typeof(DxfCode), sArg.TypeCode))
                {
                    nLevel--;

                    hashResult.Add(sArg.TypeCode.ToString(), sVal);

                    continue;
                }

                // Atoms are accepted only at depth 2, inside a pair; one at the outer level or
                // nested deeper voids the result.
                if (nLevel != 2)
                {
                    hashResult = null;
                    break;
                }

                // The first Text in a pair becomes its key; any other type in key position falls
                // through to the failure at the end of the loop.
                if (sKey == null && sVal == null && sArg.TypeCode == (int)LispDataType.Text)
                {
                    sKey = ((string)sArg.Value).ToString();
                    continue;
                }

                // For the second item, text, reals and object ids are stored as they are and Int16
                // is widened to Int32. T becomes true, and Nil or a null value becomes false. A
                // nil entry is therefore kept, but it reads the same as a false flag.
                if (sKey != null && sVal == null && (sArg.TypeCode == (int)LispDataType.Text ||
                    sArg.TypeCode == (int)LispDataType.Double || 
                    sArg.TypeCode == (int)LispDataType.ObjectId))
                {
                    sVal = sArg.Value;
                    continue;
                }

                if (sKey != null && sVal == null && sArg.TypeCode == (int)LispDataType.Int16)
                {
                    sVal = Convert.ToInt32(sArg.Value);
                    continue;
                }

                if (sKey != null && sVal == null && sArg.TypeCode == (int)LispDataType.T_atom)
                {
                    sVal = true;
                    continue;
                }

                if (sKey != null && sVal == null && (sArg.Value == null || sArg.TypeCode == (int)LispDataType.Nil))
                {
                    sVal = false;
                    continue;
                }

                // Reached by a third item in a pair, or by a value of an unlisted type such as
                // Int32 or a point; either voids the result.
                hashResult = null;
                break;
            }

            // A result is returned only when it is non-empty, no pair is half read and every
            // opened list has closed. An empty list such as () and truncated input both give null.
            return hashResult != null && hashResult.Count > 0 && sKey == null && sVal == null && nLevel == 0 
                ? hashResult : null;
        }

        /// <summary>Выбирает списки из аргументов.</summary>
        /// <param name="arrRecords">Аргументы.</param>
        /// <param name="nPos">Начало выборки.</param>
        /// <returns>Списки из аргументов.</returns>
        public static List<Hashtable> GetAssociatedLists(this TypedValue[] arrRecords, int nPos = 0)
        {
            // Reads a list of records, each a list of dotted pairs: level 1 is the outer list,
            // level 2 a record and level 3 a pair. Take two records, (("a" . 1)) and (("b" . 2)),
            // inside an outer list. Each pair's DottedPair drops back to level 2 and stores the
            // pair. Each record's ListEnd drops to level 1 and appends its Hashtable. The outer
            // ListEnd reaches level 0 and stops the walk, giving two one-entry tables.
            var listHashResults = new List<Hashtable>();
            Hashtable hashCurrentList = null;

            int nRecordCount = arrRecords.Length;

            int nLevel = 0;

            // A key is kept as its boxed value, so Text keys are strings and Int16 keys stay Int16
            // rather than being widened.
            var sKey = (object)null;
            var sValue = (object)null;


            for (int nPosCount = nPos; nPosCount < nRecordCount; nPosCount++)
            {
                TypedValue tpRecord = arrRecords[nPosCount];
                short nTypeCode = tpRecord.TypeCode;

                if (nTypeCode == (int)LispDataType.ListBegin)
                {
                    nLevel++;

                    // Opening level 2 starts a fresh record; opening level 3 clears any half-read
                    // pair left from before.
                    if (nLevel == 2) 
                        hashCurrentList = new Hashtable();

                    if (nLevel == 3)
                    {
                        sKey = null;
                        sValue = null;
                    }

                    continue;
                }

                if (nTypeCode == (int)LispDataType.DottedPair)
                {
                    nLevel--;

                    // A pair is committed once its key is set, even when its value is null from
                    // Nil. Hashtable.Add throws ArgumentException if a record repeats a key.
                    if (nLevel == 2 && sKey != null)
                    {
                        hashCurrentList.Add(sKey, sValue);
                        sKey = null;
                        sValue = null;
                    }

                    continue;
                }

                if (nTypeCode == (int)LispDataType.ListEnd)
                {
                    nLevel--;

                    if (nLevel == 0) break; // the outer list is closed

                    // A record closing back to level 1 is appended only if it holds at least one
                    // pair, so empty records vanish. Any other ListEnd voids the whole result, for
                    // example one closing a pair written as a proper list at level 2.
                    if (hashCurrentList != null && nLevel == 1)
                    {
                        if (hashCurrentList.Count > 0) 
                            listHashResults.Add(hashCurrentList);

                        hashCurrentList = null;
                        continue;
                    }

                    listHashResults = null;
                    break;
                }

                // Atoms belong only inside a pair at level 3; anywhere else the result is null.
                if (nLevel != 3)
                {
                    listHashResults = null;
                    break;
                }

                // a key can be a string or an integer
                if (sKey == null && sValue == null && (nTypeCode == (int)LispDataType.Text || nTypeCode == (int)LispDataType.Int16))
                {
                    sKey = tpRecord.Value;
                    continue;
                }

                // Int16 is widened to Int32, Nil becomes null rather than false, and T becomes
                // true. Text, Int32, reals, object ids, selection sets and points are kept as they
                // are. A third atom after a non-nil value fails, because the value is already set.
                if (sKey != null && sValue == null && (nTypeCode == (int)LispDataType.Text ||
                    nTypeCode == (int)LispDataType.Int16 ||
                    nTypeCode == (int)LispDataType.Int32 || nTypeCode == (int)LispDataType.Double || 
                    nTypeCode == (int)LispDataType.ObjectId || nTypeCode == (int)LispDataType.SelectionSet ||
                    nTypeCode == (int)LispDataType.Nil ||
                    nTypeCode == (int)LispDataType.T_atom || nTypeCode == (int)LispDataType.Point2d ||
                    nTypeCode == (int)LispDataType.Point3d))
                {
                    if (nTypeCode == (int)LispDataType.Int16) 
                        sValue = Convert.ToInt32(tpRecord.Value);
                    else if (nTypeCode == (int)LispDataType.Nil)
                        sValue = null;
                    else if (nTypeCode == (int)LispDataType.T_atom)
                        sValue = true;
                    else
                        sValue = tpRecord.Value;

                    continue;
                }

                listHashResults = null;
                break;
            }

            // If the array ends before the outer list closes, the records completed so far are
            // still returned. Input with no records gives an empty list, not null.
            return listHashResults;
        }

        /// <summary>Выбирает координаты из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nStart">Начало выборки.</param>
        /// <returns>Координаты.</returns>
        public static double[] GetDoubles(this TypedValue[] arrArgs, int nStart = 0)
        {
            var arrResults = (double[])null;
            var listItems = new List<double>();

            bool bIsCorrext = true;

            // nStart must index an element of a non-empty array. List form reads only the items
            // between the item at nStart and the array's last item, so a nested list fails on its
            // own ListBegin. Example: [ListBegin, 1.5, Int16 2, ListEnd] gives {1.5, 2.0}.
            if (arrArgs[nStart].TypeCode == (int)LispDataType.ListBegin &&
                arrArgs[arrArgs.Length - 1].TypeCode == (int)LispDataType.ListEnd)
            {
                // all array is short as a list
                for (int nPos = nStart + 1; nPos < arrArgs.Length - 1; nPos++)
                {
                    short nTypeCode = arrArgs[nPos].TypeCode;

                    if (nTypeCode == (int)LispDataType.Double || nTypeCode == (int)LispDataType.Int16) 
                        listItems.Add(Convert.ToDouble(arrArgs[nPos].Value));
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }
            else
            {
                // In the flat form every element is read, starting from nStart.
                foreach (TypedValue tpArg in arrArgs.Skip(nStart))
                {
                    var nTypeCode = tpArg.TypeCode;

                    // In flat form a ListBegin or ListEnd is just another non-numeric item and
                    // voids the result.
                    if (nTypeCode == (int)LispDataType.Double || nTypeCode == (int)LispDataType.Int16) 
                        listItems.Add(Convert.ToDouble(tpArg.Value));
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }


            // One item of any other type makes the result null, while a list with no items, such
            // as [ListBegin, ListEnd], gives an empty array.
            if (bIsCorrext)
            {
                arrResults = new double[listItems.Count];
                listItems.CopyTo(arrResults);
            }
            else arrResults = null;


            return arrResults;
        }

        /// <summary>Выбирает список из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nPos">Начало выборки.</param>
        /// <returns>Список из аргументов.</returns>
        public static Dictionary<string, object> GetList(this TypedValue[] arrArgs, int nPos = 0)
        {
            // Same walk as GetAssociatedList, returning a string-keyed Dictionary. Values may be
            // Int16 or Int32, both stored as Int32; ObjectId values void the result. A repeated
            // key keeps its first value, and Nil or null values become false.
            var dctResult = new Dictionary<string, object>();
            var nLevel = 0;

            var sKey = (string)null;
            var sVal = (object)null;

            for (int nPosCount = nPos; nPosCount < arrArgs.Length; nPosCount++)
            {
                TypedValue sArg = arrArgs[nPosCount];

                if (sArg.TypeCode == (int)LispDataType.ListBegin)
                {
                    nLevel++;
                    continue;
                }

                if (sArg.TypeCode == (int)LispDataType.DottedPair)
                {
                    nLevel--;

                    if (nLevel == 1 && sKey != null && sVal != null)
                    {
                        if (!dctResult.ContainsKey(sKey)) 
                            dctResult.Add(sKey, sVal);

                        sKey = null;
                        sVal = null;
                    }

                    continue;
                }


                if (sArg.TypeCode == (int)LispDataType.ListEnd)
                {
                    nLevel--;

                    if (nLevel != 1 && sKey != null && sVal != null)
                    {
                        dctResult = null;
                        break;
                    }

                    continue;
                }

                // Any atom outside a pair at depth 2 voids the result.
                if (nLevel != 2)
                {
                    dctResult = null;
                    break;
                }

                if (sKey == null && sVal == null && sArg.TypeCode == (int)LispDataType.Text)
                {
                    sKey = ((string)sArg.Value).ToString();
                    continue;
                }

                if (sKey != null && sVal == null && (sArg.TypeCode == (int)LispDataType.Text ||
                    sArg.TypeCode == (int)LispDataType.Double))
                {
                    sVal = sArg.Value;
                    continue;
                }

                if (sKey != null && sVal == null && (sArg.TypeCode == (int)LispDataType.Int16 || sArg.TypeCode == (int)LispDataType.Int32))
                {
                    sVal = Convert.ToInt32(sArg.Value);
                    continue;
                }

                if (sKey != null && sVal == null && sArg.TypeCode == (int)LispDataType.T_atom)
                {
                    sVal = true;
                    continue;
                }

                if (sKey != null && sVal == null && (sArg.Value == null || sArg.TypeCode == (int)LispDataType.Nil))
                {
                    sVal = false;
                    continue;
                }

                dctResult = null;
                break;
            }

            // Returned only when non-empty, fully closed and with no half-read pair, so an empty
            // list gives null.
            return dctResult != null && dctResult.Count > 0 && sKey == null && sVal == null && nLevel == 0 
                ? dctResult : null;
        }

        /// <summary>Выбирает списки из массива аргументов.</summary>
        /// <param name="arrRecords">Записи из автокада.</param>
        /// <param name="nPos">Начало выборки.</param>
        /// <returns>Списки из массива аргументов.</returns>
        public static List<Dictionary<string, object>> GetLists(this TypedValue[] arrRecords, int nPos = 0)
        {
            // Same level 1/2/3 walk as GetAssociatedLists, but keys must be Text and become
            // strings. Values are limited to text, Int16 (widened to Int32), Int32, reals, Nil
            // (stored as null) and T (stored as true). Ids, selection sets and points void the
            // result.
            var listDctResults = new List<Dictionary<string, object>>();
            Dictionary<string, object> dctCurrentList = null;

            int nRecordCount = arrRecords.Length;

            int nLevel = 0;

            var sKey = (string)null;
            var sValue = (object)null;


            for (int nPosCount = nPos; nPosCount < nRecordCount; nPosCount++)
            {
                TypedValue tpRecord = arrRecords[nPosCount];
                short nTypeCode = tpRecord.TypeCode;

                if (nTypeCode == (int)LispDataType.ListBegin)
                {
                    nLevel++;

                    if (nLevel == 2) dctCurrentList = new Dictionary<string, object>();
                    if (nLevel == 3)
                    {
                        sKey = null;
                        sValue = null;
                    }

                    continue;
                }

                if (nTypeCode == (int)LispDataType.DottedPair)
                {
                    nLevel--;

                    if (nLevel == 2 && sKey != null)
                    {
                        // Dictionary.Add throws ArgumentException when a record repeats a key.
                        dctCurrentList.Add(sKey, sValue);
                        sKey = null;
                        sValue = null;
                    }

                    continue;
                }

                if (nTypeCode == (int)LispDataType.ListEnd)
                {
                    nLevel--;

                    if (nLevel == 0) break; // the outer list is closed

                    // Empty records are skipped. Any other ListEnd voids the result, such as one
                    // closing a pair written as a proper list at level 2.
                    if (dctCurrentList != null && nLevel == 1)
                    {
                        if (dctCurrentList.Count > 0) 
                            listDctResults.Add(dctCurrentList);

                        dctCurrentList = null;
                        continue;
                    }

                    listDctResults = null;
                    break;
                }

                if (nLevel != 3)
                {
                    listDctResults = null;
                    break;
                }

                if (sKey == null && sValue == null && nTypeCode == (int)LispDataType.Text)
                {
                    sKey = ((string)tpRecord.Value).ToString();
                    continue;
                }

                if (sKey != null && sValue == null && (nTypeCode == (int)LispDataType.Text ||
                    nTypeCode == (int)LispDataType.Int16 ||
                    nTypeCode == (int)LispDataType.Int32 || nTypeCode == (int)LispDataType.Double || 
                    nTypeCode == (int)LispDataType.Nil ||
                    nTypeCode == (int)LispDataType.T_atom))
                {
                    if (nTypeCode == (int)LispDataType.Int16) 
                        sValue = Convert.ToInt32(tpRecord.Value);
                    else if (nTypeCode == (int)LispDataType.Nil)
                        sValue = null;
                    else if (nTypeCode == (int)LispDataType.T_atom)
                        sValue = true;
                    else
                        sValue = tpRecord.Value;

                    continue;
                }

                listDctResults = null;
                break;
            }

            // Truncated input returns the records completed so far; input with no records gives an
            // empty list.
            return listDctResults;
        }

        /// <summary>Выбрать список идентификаторов объектов из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nStart">Начало выборки.</param>
        /// <returns>Список идентификаторов объектов.</returns>
        public static ObjectId[] GetObjectIds(this TypedValue[] arrArgs, int nStart = 0)
        {
            var arrResults = (ObjectId[])null;
            var listItems = new List<ObjectId>();

            bool bIsCorrext = true;


            // A selection set at nStart short-circuits: its ids are returned directly and every
            // later item is ignored.
            if (arrArgs[nStart].TypeCode == (int)LispDataType.SelectionSet)
            {
                var oSelectionSet = (SelectionSet)arrArgs[nStart].Value;

                return oSelectionSet.GetObjectIds();
            }

            // Otherwise the same list-or-flat choice as GetDoubles applies, accepting only
            // ObjectId items.
            if (arrArgs[nStart].TypeCode == (int)LispDataType.ListBegin &&
                arrArgs[arrArgs.Length - 1].TypeCode == (int)LispDataType.ListEnd)
            {
                // all array is short as a list
                for (int nPos = nStart + 1; nPos < arrArgs.Length - 1; nPos++)
                {
                    if (arrArgs[nPos].TypeCode == (int)LispDataType.ObjectId) 
                        listItems.Add((ObjectId)arrArgs[nPos].Value);
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (TypedValue tpArg in arrArgs.Skip(nStart))
                {
                    if (tpArg.TypeCode == (int)LispDataType.ObjectId)
                        listItems.Add((ObjectId)tpArg.Value);
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }


            // Any non-id item gives null; an empty list gives an empty array.
            if (bIsCorrext)
            {
                arrResults = new ObjectId[listItems.Count];
                listItems.CopyTo(arrResults);
            }
            else arrResults = null;


            return arrResults;
        }

        /// <summary>Выбрать список координат из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nStart">Начало выборки.</param>
        /// <returns>Список координат.</returns>
        public static Autodesk.AutoCAD.Geometry.Point3d[] GetPoints(this TypedValue[] arrArgs, int nStart = 0)
        {
            var arrResults = (Autodesk.AutoCAD.Geometry.Point3d[])null;
            var listItems = new List<Autodesk.AutoCAD.Geometry.Point3d>();

            bool bIsCorrext = true;

            // Only Point3d items are accepted; a Point2d, or three reals meant as coordinates,
            // voids the result.
            if (arrArgs[nStart].TypeCode == (int)LispDataType.ListBegin &&
                arrArgs[arrArgs.Length - 1].TypeCode == (int)LispDataType.ListEnd)
            {
                // all array is short as a list
                for (int nPos = nStart + 1; nPos < arrArgs.Length - 1; nPos++)
                {
                    if (arrArgs[nPos].TypeCode == (int)LispDataType.Point3d) 
                        listItems.Add((Autodesk.AutoCAD.Geometry.Point3d)(arrArgs[nPos].Value));
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (TypedValue tpArg in arrArgs.Skip(nStart))
                {
                    if (tpArg.TypeCode == (int)LispDataType.Point3d)
                        listItems.Add((Autodesk.AutoCAD.Geometry.Point3d)(tpArg.Value));
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }


            if (bIsCorrext)
            {
                arrResults = new Autodesk.AutoCAD.Geometry.Point3d[listItems.Count];
                listItems.CopyTo(arrResults);
            }
            else arrResults = null;


            return arrResults;
        }

        /// <summary>Выбирает запись из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nPos">Начало выборки.</param>
        /// <returns>Запись из аргументов.</returns>
        public static DataRecord GetRecord(this TypedValue[] arrArgs, int nPos = 0)
        {
            // GetList already returns null for an empty result, so only a non-empty dictionary
            // reaches the DataRecord constructor.
            Dictionary<string, object> dctResult = arrArgs.GetList(nPos);

            if (dctResult != null && dctResult.Count > 0)
                return new DataRecord(dctResult);

            return null;
        }

        /// <summary>Выбирает записи из массива аргументов.</summary>
        /// <param name="arrRecords">Записи из автокада.</param>
        /// <param name="nPos">Начало выборки.</param>
        /// <returns>Записи из массива аргументов.</returns>
        public static DataRecords GetRecords(this TypedValue[] arrRecords, int nPos = 0)
        {
            // GetLists' empty list is treated like its null here, so input with no complete record
            // returns null. Each dictionary is passed to DataRecords.Add in order.
            List<Dictionary<string, object>> listDctResults = arrRecords.GetLists(nPos);

            if (listDctResults != null && listDctResults.Count > 0)
            {
                var odrRecords = new DataRecords();
                listDctResults.ForEach(odrRecords.Add);

                return odrRecords;
            }

            return null;
        }

        /// <summary>Выбрать список строк из аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nStart">Начало выборки.</param>
        /// <returns>Список строк.</returns>
        public static string[] GetStrings(this TypedValue[] arrArgs, int nStart = 0)
        {
            var arrResults = (string[])null;
            var listItems = new List<string>();

            bool bIsCorrext = true;

            // In list form Nil items become empty strings, so [ListBegin, Text a, Nil, ListEnd]
            // gives {"a", ""}. In flat form only Text is accepted, and a Nil voids the result.
            if (arrArgs[nStart].TypeCode == (int)LispDataType.ListBegin &&
                arrArgs[arrArgs.Length - 1].TypeCode == (int)LispDataType.ListEnd)
            {
                // all array is short as a list
                for (int nPos = nStart + 1; nPos < arrArgs.Length - 1; nPos++)
                {
                    if (arrArgs[nPos].TypeCode == (int)LispDataType.Text) 
                        listItems.Add(arrArgs[nPos].Value.ToString());
                    else if (arrArgs[nPos].TypeCode == (int)LispDataType.Nil) 
                        listItems.Add("");
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }
            else
            {
                foreach (TypedValue tpArg in arrArgs.Skip(nStart))
                {
                    if (tpArg.TypeCode == (int)LispDataType.Text)
                        listItems.Add(tpArg.Value.ToString());
                    else
                    {
                        bIsCorrext = false;
                        break;
                    }
                }
            }


            if (bIsCorrext)
            {
                arrResults = listItems.ToArray();
            }
            else arrResults = null;


            return arrResults;
        }

        #endregion

        /// <summary>Выбирает элемент из массива аргументов.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nPos">Позиция.</param>
        /// <param name="uType">Тип.</param>
        /// <returns>Элемент из массива аргументов.</returns>
        public static object GetItemValue(this TypedValue[] arrArgs, int nPos, LispDataType uType)
        {
            // Returns the stored value only when the array exists, nPos is below its length and
            // the item's type code matches uType. A null result covers a null array, an index past
            // the end and a type mismatch alike.
            if (arrArgs != null && nPos < arrArgs.Length)
            {
                if (arrArgs.GetLength(0) > 0 && arrArgs.GetLength(0) > nPos && 
                    arrArgs[nPos].TypeCode == (int)uType)
                {
                    var tpRecord = arrArgs[nPos];

                    return tpRecord.Value;
                }
            }
            
            
            return null;
        }

        /// <summary>Выбирает значения из массива аргументов.</summary>
        /// <typeparam name="T">Тип значения.</typeparam>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nType">Тип значения в аргументах.</param>
        /// <param name="nStart">Индекс первого элемента для выборки.</param>
        /// <returns>Значения из массива аргументов.</returns>
        public static T[] GetValues<T>(this TypedValue[] arrArgs, LispDataType nType, int nStart = 0)
        {
            // The handler captures lstItems and bIsCorrext and either adds one item or clears the
            // flag. The loops check the flag after each call and stop at the first failure.
            var lstItems = new List<T>();
            var bIsCorrext = true;

            // T must match the runtime type of the stored value exactly, or the cast throws
            // InvalidCastException. Nil items become default(T), for example 0.0 for doubles or
            // null for strings.
            TypedValueHandler hndlCheckItem = (nValue => {
                // An Int16 is let through when doubles are requested, converted to a double.
                if (nValue.TypeCode == (int)nType)
                    lstItems.Add((T)nValue.Value);
                else if (nValue.TypeCode == (int)LispDataType.Int16 && nType == LispDataType.Double)
                    lstItems.Add((T)(object)Convert.ToDouble(nValue.Value));
                else if (nValue.TypeCode == (int)LispDataType.Nil) 
                    lstItems.Add(default(T));
                else
                    bIsCorrext = false;
            });

            // Example with nType Double: [ListBegin, 1.5, Int16 3, Nil, ListEnd] gives {1.5, 3.0,
            // 0.0}. The same three items in flat form, without the brackets, give the same result.
            if (arrArgs[nStart].TypeCode == (int)LispDataType.ListBegin &&
                arrArgs[arrArgs.Length - 1].TypeCode == (int)LispDataType.ListEnd)
            {
                // all array is short as a list
                for (int nPos = nStart + 1; nPos < arrArgs.Length - 1; nPos++)
                {
                    hndlCheckItem(arrArgs[nPos]);

                    if (!bIsCorrext) break;
                }
            }
            else
            {
                foreach (var tpArg in arrArgs.Skip(nStart))
                {
                    hndlCheckItem(tpArg);

                    if (!bIsCorrext) break;
                }
            }


            // Null marks a rejected item; an empty list gives an empty array.
            return bIsCorrext ? lstItems.ToArray() : null;
        }

        /// <summary>Выбирает положение первого списка.</summary>
        /// <param name="arrArgs">Аргументы.</param>
        /// <param name="nStart">Индекс первого элемента для выборки.</param>
        /// <returns>Положение первого списка.</returns>
        public static int IndexOfListBegin(this TypedValue[] arrArgs, int nStart = 0)
        {
            // Searches from index 0 and returns the position of the first ListBegin, or -1 when
            // there is none. IndexOf finds the first element equal to that item, and any earlier
            // equal element would itself be an earlier ListBegin, so the index is that of the
            // first one.
            if (arrArgs.Any(uItem => uItem.TypeCode == (int)LispDataType.ListBegin))
            {
                var tpFirstListBegin = arrArgs.First(uItem => uItem.TypeCode == (int)LispDataType.ListBegin);
                return arrArgs.ToList().IndexOf(tpFirstListBegin);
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
            // Compares the raw type code with the enum value cast to short.
            return value.TypeCode == (short)type;
        }

        /// <summary>
        /// Gets values and DXF keys for generating DataRecord.
        /// </summary>
        /// <param name="arrArgs">List for parsing.</param>
        /// <param name="nPos">Position of the ListBegin TypedValue.</param>
        /// <param name="lastPosition">The last position of list; where is ListEnd, ListBegin invalid.</param>
        /// <returns>Associated list or null.</returns>
        public static GCValues GetGCValues(this TypedValue[] arrArgs, out int lastPosition, int nPos = 0) {
            // Reads a list of DXF-keyed pairs, each opened at level 2 with an Int16 key and its
            // value, and closed by either a DottedPair or a ListEnd. lastPosition advances with
            // the walk and shows where parsing stopped. It rests on the outer closing ListEnd, on
            // a Nil met at level 0, or at the array length if input runs out.
            GCValues lstResult = new GCValues();

            int nLevel = 0;
            short ListBegin = (short)LispDataType.ListBegin;
            short ListEnd = (short)LispDataType.ListEnd;
            // pairKey_Default is a sentinel meaning that no key has been read yet for the current
            // pair.
            int pairKey_Default = -9999, pairKey = pairKey_Default;
            object value = null;

            lastPosition = nPos;
            while (lastPosition < arrArgs.Length) {
                short nType = arrArgs[lastPosition].TypeCode;

                // A ListBegin at level 2 would open a nested list as a key or value, which is
                // rejected with null.
                if (nType == ListBegin) {           // its level is greater than 1
                    if (nLevel == 2)                // it's value instead of key
                        return null;

                    nLevel++;

                } else if (nType == ListEnd || (nLevel == 2 && nType == (short)LispDataType.DottedPair)) { // deconstruct level
                    // Closing a pair (a ListEnd, or the DottedPair that ends a (key . value) pair)
                    // at level 1 with a pending key commits that pair. Any other
                    // close must return to level 0, which ends parsing; otherwise the input is
                    // malformed.
                    nLevel--;
                    // Example from nPos 0: [ListBegin, ListBegin, Int16 8, Text L1, DottedPair,
                    // ListEnd] rises to levels 1 and 2 and reads key 8 and value L1. The
                    // DottedPair drops back to level 1 and commits (8, L1). The final ListEnd
                    // reaches level 0 and stops with lastPosition 5.
                    if (nLevel == 1 && pairKey != pairKey_Default) {
                        lstResult.Add(pairKey, value);
                        pairKey = pairKey_Default;
                        value = null;

                    } else {
                        if (nLevel != 0)
                            return null;

                        break;
                    }

                } else if (nLevel > 1 && pairKey == pairKey_Default && nType == (short)LispDataType.Int16) { // it is key of DataRecord
                    // Inside a pair, the first item, an Int16, sets the DXF key for the DataRecord entry.
                    pairKey = Convert.ToInt32(arrArgs[lastPosition].Value);
                } else if (nLevel > 1 && pairKey != pairKey_Default) { // value of the pair
                    // Every later item before the close replaces the value, so only the last one
                    // is kept.
                    value = arrArgs[lastPosition].Value;

                } else if (nLevel == 0 && nType == (int)LispDataType.Nil) {
                    break;                      // normal variable correct end
                } else
                    return null;
                lastPosition += 1;
            }
            // Reached after a normal stop or when the array runs out before the outer list closes;
            // the pairs read so far are returned in both cases.
            return lstResult;
        }
    }
}
