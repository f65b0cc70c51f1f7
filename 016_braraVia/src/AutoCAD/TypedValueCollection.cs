using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.Common;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Коллекция типов данных AutoCAD
    /// </summary>
    public class TypedValueCollection : List<TypedValue>
    {
        /// <summary>
        /// ctor
        /// </summary>
        public TypedValueCollection() { }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="coll"></param>
        public TypedValueCollection(IEnumerable<TypedValue> coll) : base(coll) { }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="rb"></param>
        public TypedValueCollection(ResultBuffer rb)
        {
            if (rb != null) AddRange(rb.AsArray());
        }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="items"></param>
        public TypedValueCollection(IDictionary items)
        {
            // A null dictionary leaves the collection empty, not an empty list.
            if (items != null)
            {
                this.AddListBegin();
                IEnumerable<object> keys = items.Keys.Cast<object>();
                IEnumerable<object> vals = items.Values.Cast<object>();

                // ElementAt walks the sequence from the start on every step, so the cost grows
                // with the square of the count; keys and values are matched by position.
                for (int i = 0; i < items.Count; i++) { this.AddDottedPair(keys.ElementAt(i), vals.ElementAt(i)); }

                this.AddListEnd();
            }
        }
        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="value"></param>
        public void Add(string value)
        {
            // A null string is stored as Nil, so the host sees no value rather than empty text.
            if (value != null) Add(new TypedValue((int)LispDataType.Text, value));
            else AddNil();
        }

        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="value"></param>
        public void Add(int value)
        {
            Add(new TypedValue((int)LispDataType.Int32, value));
        }

        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="value"></param>
        public void Add(short value)
        {
            Add(new TypedValue((int)LispDataType.Int16, value));
        }

        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="value"></param>
        public void Add(double value)
        {
            Add(new TypedValue((int)LispDataType.Double, value));
        }

        /// <summary>
        /// Добавить значение
        /// </summary>
        /// <param name="value"></param>
        public void Add(ObjectId value)
        {
            // A null ObjectId is stored as Nil for the same reason.
            if (value == ObjectId.Null)
                AddNil();
            else
                Add(new TypedValue((int)LispDataType.ObjectId, value));
        }

        /// <summary>
        /// Добавить точку
        /// </summary>
        /// <param name="value"></param>
        public void Add(Point3d value)
        {
            Add(new TypedValue((int)LispDataType.Point3d, value));
        }

        /// <summary>
        /// Добавить значение без данных (ListBegin, ListEnd, Nil, T_atom ...)
        /// </summary>
        /// <param name="type"></param>
        public void Add(LispDataType type)
        {
            base.Add(new TypedValue((int)type));
        }

        /// <summary>
        /// Начало списка
        /// </summary>
        public void AddListBegin()
        {
            Add(new TypedValue((int)LispDataType.ListBegin));
        }

        /// <summary>
        /// Конец списка
        /// </summary>
        public void AddListEnd()
        {
            Add(new TypedValue((int)LispDataType.ListEnd));
        }

        /// <summary>
        /// Начало пары
        /// </summary>
        public void AddDottedPair()
        {
            Add(new TypedValue((int)LispDataType.DottedPair));
        }

        /// <summary>
        /// Null-тип
        /// </summary>
        public void AddNil()
        {
            Add(new TypedValue((int)LispDataType.Nil));
        }

        /// <summary>
        /// Добавить пару из словаря
        /// </summary>
        /// <remarks>
        /// Добавляет фрейм из словаря Dictionary&lt;string, object&gt;
        /// </remarks>
        /// <param name="oItem"></param>
        public void AddDottedPair(DictionaryEntry oItem)
        {
            AddDottedPair(oItem.Key, oItem.Value);
        }

        /// <summary>
        /// Добавить фрейм из KeyValuePair
        /// </summary>
        /// <param name="oItem"></param>
        public void AddDottedPair(KeyValuePair<string, object> oItem)
        {
            AddDottedPair(oItem.Key, oItem.Value);
        }

        /// <summary>
        /// Добавить фрейм
        /// </summary>
        /// <param name="oKey"></param>
        /// <param name="oValue"></param>
        public void AddDottedPair(object oKey, object oValue)
        {
            // Each pair is wrapped in its own list: ListBegin, key, DottedPair marker, value,
            // ListEnd.
            AddListBegin();
            Add(oKey.ToTypedValue());
            // A value that is a sequence of objects becomes the tail of the key's list instead of
            // a dotted pair; an empty sequence leaves just the key.
            if (oValue is IEnumerable && !(oValue is string))
            {
                IEnumerable<object> val = ((IEnumerable)oValue).Cast<object>();
                if (val.Count() > 0) val.ToList().ForEach(nObj => Add(nObj.ToTypedValue()));
            }
            else
            {
                AddDottedPair();
                Add(oValue.ToTypedValue());
            }
            AddListEnd();
        }

        /// <summary>
        /// Список-словарь
        /// </summary>
        /// <param name="lstItems"></param>
        public void AddList(IDictionary lstItems)
        {
            AddListBegin();
            foreach (DictionaryEntry item in lstItems) AddDottedPair(item);
            AddListEnd();
        }

        /// <summary>
        /// Список-список
        /// </summary>
        /// <param name="values"></param>
        public void AddList<T>(IEnumerable<T> values)
        {
            AddListBegin();
            foreach (T value in values) Add(((object)value).ToTypedValue());
            AddListEnd();
        }

        /// <summary>
        /// Список из отдельных значений (TypedValue добавляются как есть)
        /// </summary>
        /// <param name="values"></param>
        public void AddList(params object[] values)
        {
            AddListBegin();
            foreach (object value in values) Add(value is TypedValue ? (TypedValue)value : value.ToTypedValue());
            AddListEnd();
        }

        /// <summary>
        /// Список-Point3dCollection
        /// </summary>
        /// <param name="coll"></param>
        public void AddList(Point3dCollection coll)
        {
            AddListBegin();
            foreach (Point3d value in coll) Add(((object)value).ToTypedValue());
            AddListEnd();
        }

        /// <summary>
        /// Добавить запись из DataRecord to ResultBuffer
        /// </summary>
        /// <param name="oRec"></param>
        public void AddRecord(DataRecord oRec)
        {
            AddListBegin();
            foreach (KeyValuePair<string, object> item in oRec)
                AddDottedPair(item);
            AddListEnd();
        }

        /// <summary>
        /// Добавить записи из DataRecords to ResultBuffer
        /// </summary>
        /// <param name="lstRecords"></param>
        public void AddRecords(DataRecords lstRecords)
        {
            AddListBegin();
            // Each record becomes a nested list inside one outer list.
            lstRecords.ForEach(AddRecord);
            AddListEnd();
        }
        /// <summary>
        /// Добавить записи из DataTable to ResultBuffer
        /// </summary>
        /// <param name="lstRecords"></param>
        public void AddRecords(System.Data.DataTable lstRecords)
        {
            // A null or row-less table adds nothing at all, not even an empty list.
            if (lstRecords != null && lstRecords.Rows.Count > 0)
            {
                AddListBegin();
                var cols = lstRecords.Columns.Count;
                string[] names = new string[cols];
                // Column names are read once so every row emits its pairs in the same column
                // order.
                for (int i = 0; i < cols; i++) { names[i] = lstRecords.Columns[i].ColumnName; }

                foreach (System.Data.DataRow rec in lstRecords.Rows)
                {
                    AddListBegin();
                    // A database null in a cell still goes through ToTypedValue like any other
                    // value.
                    foreach (string name in names) AddDottedPair(name, rec[name]);
                    AddListEnd();
                }
                AddListEnd();
            }
        }
        /// <summary>
        /// Добавить запись DataRecord to ResultBuffer одной строкой. 
        /// Для отображения в свойствах слоя/объекта.
        /// Все значения полей приводятся к строковому типу.
        /// </summary>
        /// <param name="oRec"></param>
        public void AddRecordStringValues(DataRecord oRec)
        {
            AddListBegin();
            foreach (KeyValuePair<string, object> item in oRec)
                AddDottedPair(item.Key, item.Value != null ? item.Value.ToString() : string.Empty);
            AddListEnd();
        }

        /// <summary>
        /// Получить значение по индексу
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public int? GetInt(int pos)
        {
            // Both Int16 and Int32 are accepted and widened to int; any other type or an index
            // past the end gives null.
            return (Count > pos && (this[pos].IsTypeOf(LispDataType.Int16) || this[pos].IsTypeOf(LispDataType.Int32)))
                ? System.Convert.ToInt32(this[pos].Value)
                : (int?)null;
        }
        /// <summary>
        /// Проверка на null-значение
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool IsNil(int pos)
        {
            // An index past the end counts as not Nil.
            return Count > pos && this[pos].IsTypeOf(LispDataType.Nil);

        }
        /// <summary>
        /// проверка, что значение не null
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool IsNotNil(int pos)
        {
            // An index past the end also counts as not non-Nil, so IsNil and IsNotNil can both be
            // false.
            return Count > pos && !this[pos].IsTypeOf(LispDataType.Nil);

        }
        /// <summary>
        /// Проверка на числовое значение
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool IsNumber(int pos)
        {
            // Only Double, Int16 and Int32 count as numbers; an index past the end gives false.
            return (Count > pos) && (this[pos].IsTypeOf(LispDataType.Double) || this[pos].IsTypeOf(LispDataType.Int16) || this[pos].IsTypeOf(LispDataType.Int32));
        }
        /// <summary>
        /// Получить ResultBuffer
        /// </summary>
        /// <returns></returns>
        public ResultBuffer ToResultBuffer() { return new ResultBuffer(ToArray()); }
        /// <summary>
        /// Неявное преобразование TypedValueCollection in SelectionFilter
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator SelectionFilter(TypedValueCollection src)
        {
            // Null maps to null so the conversion can be applied to an unset collection without a
            // check.
            return (src != null) ? new SelectionFilter(src) : null;
        }
        /// <summary>
        /// Неявное преобразование TypedValueCollection in ResultBuffer
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator ResultBuffer(TypedValueCollection src)
        {
            return (src != null) ? new ResultBuffer(src) : null;
        }

        /// <summary>
        /// Неявное преобразование TypedValueCollection in TypedValue[]
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator TypedValue[](TypedValueCollection src)
        {
            return (src != null) ? src.ToArray() : null;
        }
        /// <summary>
        /// Неявное преобразование TypedValue[] in TypedValueCollection
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator TypedValueCollection(TypedValue[] src)
        {
            return (src != null) ? new TypedValueCollection(src) : null;
        }

        /// <summary>
        /// Неявное преобразование SelectionFilter to TypedValueCollection
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator TypedValueCollection(SelectionFilter src)
        {
            return (src != null) ? new TypedValueCollection(src.GetFilter()) : null;
        }

        /// <summary>
        /// Неявное преобразование ResultBuffer to TypedValueCollection
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static implicit operator TypedValueCollection(ResultBuffer src)
        {
            return (src != null) ? new TypedValueCollection(src.AsArray()) : null;
        }
    }
}
