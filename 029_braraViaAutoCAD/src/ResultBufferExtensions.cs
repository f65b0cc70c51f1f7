using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using braraVia.Common;

namespace braraVia.AutoCAD
{
	public static partial class ResultBufferExtension
	{
		/// <summary>
		/// Starts a typed value list. 
		/// all data added to the result up to and including 
		/// the matching call to EndList are part of a single list value.
		/// </summary>
		/// <param name="rb">Result buffer</param>
		public static void BeginList(this ResultBuffer rb) => rb.Add(new TypedValue((int)LispDataType.ListBegin));

		/// <summary>
		/// Ends a typed value list.
		/// </summary>
		/// <param name="rb"></param>
		public static void EndList(this ResultBuffer rb) =>	rb.Add(new TypedValue((int)LispDataType.ListEnd));

		/// <summary>
		/// Denotes the the next two typed value entries are to be treated as a list.
		/// </summary>
		/// <param name="rb"></param>
		public static void DottedPair(this ResultBuffer rb) =>	rb.Add(new TypedValue((int)LispDataType.DottedPair));
		public static void AddDottedPair(this ResultBuffer rbRes, DictionaryEntry oItem) => AddDottedPair(rbRes, oItem.Key, oItem.Value);
		public static void AddDottedPair(this ResultBuffer rbRes, KeyValuePair<string, object> oItem) => AddDottedPair(rbRes, oItem.Key, oItem.Value);
		public static void AddDottedPair(this ResultBuffer rbRes, object oKey, object oValue)
		{
			// Layout is (key . value) for a single value and (key v1 v2 ...) for an
			// IEnumerable (ObjectIds too); an empty enumerable leaves just (key).
			rbRes.BeginList( );
			rbRes.Add(oKey.ToTypedValue());
			// A string always takes the dotted-pair branch.
			if (oValue is IEnumerable && !(oValue is string))
			{
				IEnumerable<object> oList = ((IEnumerable)oValue).Cast<object>();
				if (oList.Count() > 0)
					oList.ToList().ForEach(nObj => rbRes.Add(nObj.ToTypedValue()));
			}
			else
			{
				// The dotted-pair marker goes between key and value, which turns the list into a
				// cons pair rather than a two-item list.
				rbRes.DottedPair();
				rbRes.Add(oValue.ToTypedValue());
			}
			rbRes.EndList();
		}

		/// <summary>
		/// Adds the Id and Table name associated with a DataRecord to a ResultBuffer.
		/// The Id is added as an ObjectId when it is greater than zero,
		/// the Table name as a string when it is not empty.
		/// </summary>
		/// <param name="rbRes">The target ResultBuffer</param>
		/// <param name="oRec">The source DataRecord</param>
		private static void AddId(this ResultBuffer rbRes, DataRecord oRec)
		{
			if (oRec.Id > 0)
			{
				// The record Id is taken as a raw object pointer; zero or negative ids are left
				// out so no null ObjectId is added.
				ObjectId oObj = new ObjectId(new IntPtr(oRec.Id));
				rbRes.Add(oObj.ToTypedValue());
			}

			// A record may yield an id, a table name, both or neither, so the number of added
			// values varies.
			if (oRec.Table != null && oRec.Table != "")
				rbRes.Add(oRec.Table.ToTypedValue());
		}

		/// <summary>
		/// Adds a Dictionary to a ResultBuffer
		/// </summary>
		/// <param name="rbRes">The source ResultBuffer</param>
		/// <param name="lstItems">The source Dictionary</param>
		public static void AddList(this ResultBuffer rbRes, IDictionary lstItems)
		{
			// Gives ((k1 . v1) (k2 . v2) ...); an empty dictionary still gives an empty list.
			rbRes.BeginList();
			foreach (DictionaryEntry oItem in lstItems)
				rbRes.AddDottedPair(oItem);
			rbRes.EndList();
		}

		/// <summary>
		/// Adds a DataRecord to a ResultBuffer
		/// </summary>
		/// <param name="rbRes">The source ResultBuffer</param>
		/// <param name="oRec">The source DataRecord</param>
		public static void AddRecord(this ResultBuffer rbRes, DataRecord oRec)
		{
			rbRes.BeginList();
			foreach (KeyValuePair<string, object> oItem in oRec)
				rbRes.AddDottedPair(oItem);
			rbRes.EndList();
		}

		/// <summary>
		/// Adds the rows of a DataTable to a ResultBuffer
		/// </summary>
		/// <param name="rbRes">The source ResultBuffer</param>
		/// <param name="lstRecords">The source DataTable</param>
		public static void AddRecords(this ResultBuffer rbRes, System.Data.DataTable lstRecords)
		{
			// A null or row-less table adds nothing at all, not even an empty list.
			if (lstRecords != null &&
				lstRecords.Rows.Count > 0)
			{
				rbRes.BeginList();
				// Column names are captured once so every row is written in the same column order.
				int intCol = lstRecords.Columns.Count;
				string[] strCol = new string[intCol];
				for (int i = 0; i < intCol; i++)
					strCol[i] = lstRecords.Columns[i].ColumnName;
				foreach (DataRow oRow in lstRecords.Rows)
				{
					rbRes.BeginList();
					foreach (string s in strCol)
						rbRes.AddDottedPair(s, oRow[s]);
					rbRes.EndList();
				}
				rbRes.EndList();
			}
		}

		/// <summary>
		/// Adds the DataRecords to a ResultBuffer, each record as a list inside one outer list
		/// </summary>
		public static void AddRecords(this ResultBuffer rbRes, DataRecords lstRecords)
		{
			rbRes.BeginList();
			foreach (DataRecord oRec in lstRecords)
				rbRes.AddRecord(oRec);
			rbRes.EndList();
		}

		/// <summary>
		/// Die Werte des ResultBuffers als Array.
		/// </summary>
		public static TypedValue[] AsArray(this ResultBuffer rb) => rb.AsArray();

		/// <summary>
		/// The values as LISP-like text for the argument log (ScError.AddLisp), e.g. ("a" 1 (70 2)); a dotted pair is closed like a list.
		/// </summary>
		public static string AsString(this ResultBuffer rb)
		{
			return string.Join(" ", rb.AsArray().Select(tv =>
			{
				switch ((LispDataType)tv.TypeCode)
				{
					case LispDataType.ListBegin: return "(";
					case LispDataType.ListEnd:
					case LispDataType.DottedPair: return ")";
					case LispDataType.T_atom: return "T";
					case LispDataType.Nil: return "nil";
				}
				return tv.Value is string ? "\"" + tv.Value + "\"" : System.Convert.ToString(tv.Value);
			})).Replace("( ", "(").Replace(" )", ")");
		}

		/// <summary>
		/// Adds a DataRecord to a ResultBuffer with its values as strings
		/// </summary>
		/// <param name="rbRes">The source ResultBuffer</param>
		/// <param name="oRec">The source DataRecord</param>
		public static void AddRecordStringValues(this ResultBuffer rbRes, DataRecord oRec)
		{
			rbRes.BeginList();
			foreach (KeyValuePair<string, object> oItem in oRec)
				rbRes.AddDottedPair(oItem.Key, oItem.Value != null ? oItem.Value.ToString() : string.Empty);
			rbRes.EndList();
		}

		/// <summary>
		/// Creates a ResultBuffer for a List
		/// </summary>
		/// <param name="lstVals">The source List</param>
		public static ResultBuffer CreateResultBuffer<T>(this IEnumerable<T> lstVals)
		{
			// Returns null, not an empty list buffer, for null or empty input; Count() walks the
			// whole sequence once before the values are added.
			if (lstVals != null && lstVals.Count() > 0)
			{
				ResultBuffer rb = new ResultBuffer();
				rb.BeginList();
				foreach (T oObj in lstVals)
					rb.Add(oObj.ToTypedValue());
				rb.EndList();
				return rb;
			}
			else
				return null;
		}

		/// <summary>
		/// Creates a ResultBuffer for a ObjectIdCollection
		/// </summary>
		/// <param name="lstObjects">The source ObjectIdCollection</param>
		public static ResultBuffer CreateResultBuffer(this ObjectIdCollection lstObjects)
		{
			if (lstObjects != null && lstObjects.Count > 0)
			{
				ResultBuffer rb = new ResultBuffer();
				rb.BeginList();
				foreach (ObjectId oObj in lstObjects)
					rb.Add(oObj.ToTypedValue());
				rb.EndList();
				return rb;
			}
			else
				return null;
		}

		/// <summary>
		/// Creates a ResultBuffer for a List of Dictionaries
		/// </summary>
		/// <param name="lstRecords">The source List</param>
		public static ResultBuffer CreateResultBuffer(this IEnumerable<IDictionary> lstRecords)
		{
			if (lstRecords != null && lstRecords.Count() > 0)
			{
				ResultBuffer rb = new ResultBuffer();
				rb.BeginList();
				foreach (IDictionary lstRecord in lstRecords)
					rb.AddList(lstRecord);
				rb.EndList();
				return rb;
			}
			else
				return null;
		}

		/// <summary>
		/// Creates a ResultBuffer for a DataTable
		/// </summary>
		/// <param name="lstRecords">The source DataTable</param>
		public static ResultBuffer CreateResultBuffer(this DataTable lstRecords)
		{
			// Unlike the other overloads this always returns a buffer, which is empty when the
			// table is null or has no rows.
			ResultBuffer rb = new ResultBuffer();
			rb.AddRecords(lstRecords);
			return rb;
		}
		/// <summary>
		/// Creates a ResultBuffer for a List of DataRecord
		/// </summary>
		/// <param name="lstRecords">The source List</param>
		public static ResultBuffer CreateResultBuffer(this DataRecords lstRecords)
		{
			if (lstRecords != null && lstRecords.Count > 0)
			{
				ResultBuffer rb = new ResultBuffer();
				// Not a DataTable, so this resolves to an AddRecords overload for DataRecords.
				rb.AddRecords(lstRecords);
				return rb;
			}
			else
				return null;
		}

		/// <summary>
		/// Creates a ResultBuffer for a DataRecord
		/// </summary>
		/// <param name="lstRecord">The source DataRecord</param>
		public static ResultBuffer CreateResultBuffer(this DataRecord lstRecord)
		{
			if (lstRecord != null && lstRecord.Count > 0)
			{
				ResultBuffer rb = new ResultBuffer();
				rb.AddRecord(lstRecord);
				return rb;
			}
			else
				return null;
		}

		/// <summary>
		/// Returns weather a ResultBuffer contains a List
		/// </summary>
		public static bool ContainsList(this ResultBuffer rb)
		{
			// True if any list starts anywhere in the buffer, not only at its first entry.
			return (rb != null) && rb.AsArray().ContainsType(LispDataType.ListBegin);
		}

		/// <summary>
		/// Returns weather a ResultBuffer contains a Data Type
		/// </summary>
		/// <param name="nType">Data Type</param>
		public static bool ContainsType(this ResultBuffer rb, LispDataType nType)
		{
			return (rb != null) && rb.AsArray().ContainsType(nType);
		}

		/// <summary>
		/// Returns the number of typed values in the ResultBuffer.
		/// </summary>
		public static int Count(this ResultBuffer rb)
		{
			if (rb == null)
				return 0;
			else
			{
				TypedValue[] arr = rb.AsArray();
				// Counts every typed value, list begin and end markers included, so (1 2) counts
				// as 4.
				return arr.GetLength(0);
			}
		}

		/// <summary>
		/// Returns the first Associative List containing DottedPairs in the ResultBuffer
		/// </summary>
		/// <param name="nPos">The starting position of the Associative List</param>
		public static Hashtable GetAssociatedList(this ResultBuffer rb, int nPos = 0)
		{
			return (rb == null) ? null : rb.AsArray().GetAssociatedList(nPos);
		}

		/// <summary>
		/// Returns all Associative Lists containing DottedPairs in the ResultBuffer
		/// </summary>
		/// <param name="nPos">The starting position of the Associative List</param>
		public static List<Hashtable> GetAssociatedLists(this ResultBuffer rb, int nPos = 0)
		{
			return (rb == null) ? null : rb.AsArray().GetAssociatedLists(nPos);
		}

		/// <summary>
		/// Returns all the double values in the ResultBuffer
		/// </summary>
		/// <param name="nStart">The starting position</param>
		public static double[] GetDoubles(this ResultBuffer rb, int nStart = 0)
		{
			return (rb == null) ? null : rb.AsArray().GetDoubles(nStart);
		}

		/// <summary>
		/// Returns all the ObjectIds in the ResultBuffer
		/// </summary>
		/// <param name="nStart">The starting position</param>
		public static ObjectId[] GetObjectIds(this ResultBuffer rb, int nStart = 0)
		{
			return (rb == null) ? null : rb.AsArray().GetObjectIds(nStart);
		}

		/// <summary>
		/// Returns all the Points in the ResultBuffer
		/// </summary>
		/// <param name="nStart">The starting position</param>
		public static Point3d[] GetPoints(this ResultBuffer rb, int nStart = 0)
		{
			return (rb == null) ? null : rb.AsArray().GetPoints(nStart);
		}

		/// <summary>
		/// Returns the first Records in the ResultBuffer
		/// </summary>
		public static DataRecords GetRecords(this ResultBuffer rb, int nPos = 0)
		{
			return (rb != null) ? rb.AsArray().GetRecords(nPos) : null;
		}

		/// <summary>
		/// Returns all the string values in the ResultBuffer
		/// </summary>
		/// <param name="nStart">The starting position</param>
		public static string[] GetStrings(this ResultBuffer rb, int nStart = 0)
		{
			return (rb == null) ? null : rb.AsArray().GetStrings(nStart);
		}

		/// <summary>
		/// Returns value of an item at position
		/// </summary>
		/// <param name="nPos">The position</param>
		/// <param name="uType">The data type</param>
		public static object GetItemValue(this ResultBuffer rb, int nPos, LispDataType uType)
		{
			return (rb == null) ? null : rb.AsArray().GetItemValue(nPos, uType);
		}

		/// <summary>
		/// Returns all values of a data type in the ResultBuffer
		/// </summary>
		/// <param name="nType">The data type</param>
		/// <param name="nStart">The starting position</param>
		public static T[] GetValues<T>(this ResultBuffer rb, LispDataType nType, int nStart = 0)
		{
			// Unlike the other getters this has no null check, so a null buffer throws.
			return rb.AsArray().GetValues<T>(nType, nStart);
		}
	}
}
