using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Extension for Group Codes
    /// </summary>
    public static class GCExtension
    {
        /// <summary>
        /// A null value produces a TypedValue carrying only the code, with no value.
        /// </summary>
        public static TypedValue ToTypedValue(this int nGC, object oVal)
        {
            if (oVal == null)
                return new TypedValue(nGC);
            else
                return new TypedValue(nGC, oVal);
        }
    }
    /// <summary>
    /// wrapper class for assigning a group code to a value
    /// </summary>
    public abstract class GCValue
    {
        #region private Members
        /// <summary>
        /// -1 marks a code that was never assigned. The constructors always overwrite it.
        /// </summary>
        private int _nGC = -1;
        private object _oVal = null;
        #endregion
        #region public Properties
        public int Code
        {
            get
            {
                return _nGC;
            }
            protected set
            {
                _nGC = value;
            }
        }

        public object Value
        {
            get
            {
                return _oVal;
            }
            protected set
            {
                _oVal = value;
            }
        }
        #endregion
        public GCValue(DxfCode code, object value) : this((int)code, value)
        { }
        public GCValue(int code, object value)
        {
            Code = code;
            Value = value;
        }
        public override string ToString()
        {
            string s = Code.ToString();
            s += Value == null ? "" : ": " + Value.ToString();
            return "{ " + s + " }";
        }
    }
    /// <summary>
    /// Typed wrapper class for assigning a specified group code to a value
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class GCValue<T> : GCValue
    {
        #region public Properties
        /// <summary>
        /// This hides the base Value with a typed cast. It throws if the stored object is not a T,
        /// and for value types it throws on null.
        /// </summary>
        public new T Value
        {
            get
            {
                return (T)base.Value;
            }
        }
        #endregion
        public GCValue(DxfCode code, T value) : base(code, (object)value)
        { }
        public GCValue(int code, T value) : base(code, (object)value)
        { }
        public TypedValue ToTypedValue()
        {
            // This uses the typed Value, so a GCValue<T> whose value is null and whose T is a
            // value type throws here.
            return new TypedValue(Code, Value);
        }
    }
    /// <summary>
    /// This is an ordered list of group code and value pairs. Order matters because it is written
    /// unchanged into the ResultBuffer.
    /// </summary>
    public class GCValues
    {
        #region private Members
        private List<GCValue> items = new List<GCValue>();
        #endregion
        #region Properties
        public int Count
        {
            get
            {
                return items.Count;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Add a GroupCode with a concrete type
        /// </summary>
        /// <typeparam name="T">type of the value</typeparam>
        /// <param name="code">GroupCode</param>
        /// <param name="value">the typed value, which shall be stored</param>
        public void Add<T>(Autodesk.AutoCAD.DatabaseServices.DxfCode code, T value)
        {
            if (value == null)
            {
                // A null value is stored as ObjectId.Null for the object-id codes listed (-2, -1,
                // 330, 340, 350, 360), and as a null string for any other code.
                switch ((int)code)
                {
                    // object ids
                    case -2:
                    case -1:
                    case 330:
                    case 340:
                    case 350:
                    case 360:
                        // DxfCodeValue<T> is used here, while the int overload below uses
                        // GCValue<T>.
                        items.Add(new DxfCodeValue<ObjectId>(code, ObjectId.Null));
                        break;
                    default:
                        items.Add(new DxfCodeValue<string>(code, null));
                        break;
                }
            }
            else if (value.GetType() == typeof(string) ||
                value.GetType() == typeof(int) ||
                value.GetType() == typeof(short) ||
                value.GetType() == typeof(double) ||
                value.GetType() == typeof(long) ||
                value.GetType() == typeof(bool) ||
                value.GetType() == typeof(Autodesk.AutoCAD.Geometry.Point2d) ||
                value.GetType() == typeof(Autodesk.AutoCAD.Geometry.Point3d) ||
                value.GetType() == typeof(ObjectId))
                items.Add(new DxfCodeValue<T>(code, value));
        }
        /// <summary>
        /// Add a GroupCode with a concrete type
        /// </summary>
        /// <typeparam name="T">type of the value</typeparam>
        /// <param name="code">GroupCode</param>
        /// <param name="value">the typed value, which shall be stored</param>
        public void Add<T>(int code, T value)
        {
            if (value == null)
            {
                switch (code)
                {
                    // object ids
                    case -2:
                    case -1:
                    case 330:
                    case 340:
                    case 350:
                    case 360:
                        items.Add(new GCValue<ObjectId>(code, ObjectId.Null));
                        break;
                    default:
                        items.Add(new GCValue<string>(code, null));
                        break;
                }
            }
            else if (value.GetType() == typeof(string) ||
                value.GetType() == typeof(int) ||
                value.GetType() == typeof(short) ||
                value.GetType() == typeof(double) ||
                value.GetType() == typeof(long) ||
                value.GetType() == typeof(bool) ||
                value.GetType() == typeof(Autodesk.AutoCAD.Geometry.Point2d) ||
                value.GetType() == typeof(Autodesk.AutoCAD.Geometry.Point3d) ||
                value.GetType() == typeof(ObjectId))
                items.Add(new GCValue<T>(code, value));
        }
        /// <summary>
        /// Returns a Boolean information whether a Graphic Code is part of this instance
        /// </summary>
        /// <param name="value">Graphic Code with GroupCode and Value</param>
        /// <returns></returns>
        public bool Contains(GCValue value)
        {
            // Values are compared with object.Equals, so boxed values and strings match by value.
            return items.Any(item => item.Code == value.Code && object.Equals(item.Value, value.Value));
        }
        /// <summary>
        /// Returns a Boolean information whether the Graphic Code is part of this instance
        /// </summary>
        /// <param name="code">GroupCode to be checked</param>
        /// <returns></returns>
        public bool ContainsCode(Autodesk.AutoCAD.DatabaseServices.DxfCode code)
        {
            // The Count check is redundant with Any, and the result is the same on an empty list.
            return items.Count > 0 && items.Any(item => item.Code == (int)code);
        }
        /// <summary>
        /// Returns a Boolean information whether the Graphic Code is part of this instance
        /// </summary>
        /// <param name="code">GroupCode to be checked</param>
        /// <returns></returns>
        public bool ContainsCode(int code)
        {
            return items.Count > 0 && items.Any(item => item.Code == code);
        }
        /// <summary>
        /// Returns the Index of the first Graphic Code of this instance
        /// </summary>
        /// <param name="value">GraphicCode</param>
        /// <returns></returns>
        public int IndexOf(GCValue value)
        {
            int nIdx = -1;
            if (this.Contains(value))
            {
                // This repeats the value comparison from Contains, so it finds the same item
                // Contains matched.
                GCValue item = items.First(item2 => item2.Code == value.Code && object.Equals(item2.Value, value.Value));
                nIdx = items.IndexOf(item);
            }
            return nIdx;
        }
        /// <summary>
        /// Returns the Index of the first Graphic Code of this instance
        /// </summary>
        /// <param name="code">GroupCode</param>
        /// <param name="nStart">Starting Point for searching</param>
        /// <returns></returns>
        public int IndexOf(Autodesk.AutoCAD.DatabaseServices.DxfCode code, int nStart = 0)
        {
            int nIdx = -1;
            if (this.ContainsCode(code))
            {
                // nStart is not range-checked. A negative start throws, and a start past the end
                // returns -1.
                for (int i = nStart; i < items.Count; i++)
                {
                    if (items[i].Code == (int)code)
                    {
                        nIdx = i;
                        break;
                    }
                }
            }
            return nIdx;
        }
        /// <summary>
        /// Returns the Index of the first Graphic Code of this instance
        /// </summary>
        /// <param name="code">GroupCode</param>
        /// <param name="nStart">Starting Point for searching</param>
        /// <returns></returns>
        public int IndexOf(int code, int nStart = 0)
        {
            int nIdx = -1;
            if (this.ContainsCode(code))
            {
                for (int i = nStart; i < items.Count; i++)
                {
                    if (items[i].Code == code)
                    {
                        nIdx = i;
                        break;
                    }
                }
            }
            return nIdx;
        }
        /// <summary>
        /// Removes the items from the GC List by index
        /// </summary>
        /// <param name="start">Starting Point for removing</param>
        /// <param name="cnt">Number of items to be removed</param>
        public void RemoveItems(int start, int cnt = 1)
        {
            for (int i = 0; i < cnt; i++)
            {
                // Removing at the same index shifts the next item into place. The guard stops once
                // fewer than start+1 items remain, so an overlong cnt is harmless.
                if (items.Count > start)
                    items.RemoveAt(start);
            }
        }
        /// <summary>
        /// Removes Null values in the collection
        /// </summary>
        public void RemoveNullObjectIds()
        {
            // This removes both null entries and ObjectId.Null entries, including those
            // substituted in Add for null object-id values.
            items.RemoveAll(i =>
                i.Value == null ||
                (i.Value.GetType() == typeof(ObjectId) && (ObjectId)i.Value == ObjectId.Null));
        }
        /// <summary>
        /// Converts the Graphic Code List to a ResultBuffer
        /// </summary>
        /// <returns></returns>
        public ResultBuffer ToResultBuffer()
        {
            // The list is permanently changed by this call. Null entries are gone from this
            // instance afterwards, not only from the buffer.
            RemoveNullObjectIds();
            ResultBuffer rb = new ResultBuffer(
                items.Select(i =>
                i.Code.ToTypedValue(i.Value)).ToArray());
            return rb;
        }
        public override string ToString()
        {
            // The text is German: "Wert" is singular and "Werte" plural.
            return Count + " Wert" + (items.Count == 1 ? "" : "e");
        }
        #endregion
    }
}
