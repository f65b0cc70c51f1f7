using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Bricscad.Runtime;

using Teigha.DatabaseServices;
using Teigha.Geometry;

using braraVia.Common;

namespace braraVia.AutoCAD {
	/// <summary>
	/// Колекція типізованих значень.
	/// </summary>
	public class TypedValueCollection : List<TypedValue> {
		/// <summary>
		/// Ініціалізація нової колекції типізованих значень.
		/// </summary>
		public TypedValueCollection() : base() {}

		/// <summary>
		/// Ініціалізація нової колекції типізованих значень, яка додає передані типізовані значення.
		/// </summary>
		/// <param name="coll">Набір типізованих значень.</param>
		public TypedValueCollection(IEnumerable<TypedValue> coll) : base(coll) {}
		
		/// <summary>
		/// Ініціалізація нової колекції типізованих значень на підставі буферу результатів запиту. Ця колекція додає до себе результат запиту.
		/// </summary>
		/// <param name="rb">Буфер результатів запиту.</param>
		public TypedValueCollection(ResultBuffer rb) {
			// A null buffer yields an empty collection.
			if(rb != null) {
				AddRange(rb.AsArray());
			}
		}

		/// <summary>
		/// Ініціалізація нової колекції типізованих значень на підставі словника даних. Ця колекція додає до себе заповнений словник даних.
		/// </summary>
		/// <param name="items">Заповнений словник.</param>
		public TypedValueCollection(IDictionary items) {
			if(items != null){
				// A null dictionary yields an empty collection, while an empty one still yields
				// the list markers, giving an empty list.
				AddListBegin();
				// Keys and values are read by matching position, so both sequences must enumerate
				// in the same order; ElementAt makes this loop quadratic in the dictionary size.
				IEnumerable<object> oKeys = items.Keys.Cast<object>();
				IEnumerable<object> oValues = items.Values.Cast<object>();

				for(int i=0; i < items.Count; i++)
					AddDottedPair(oKeys.ElementAt(i), oValues.ElementAt(i));
				AddListEnd();
			}
		}

		/// <summary>См. <see cref="TypedValue(int,object)"/>.</summary>
		/// <param name="value">String value.</param>
		public new void Add(string value) {
			// A null string is stored as nil rather than as an empty text value.
			if(value != null)	base.Add(new TypedValue((int)LispDataType.Text, value));
			else AddNil();
		}

		/// <summary>См. <see cref="TypedValue(int,object)"/>.</summary>
		/// <param name="value">Integer value.</param>
		public new void Add(int value) {
			base.Add(new TypedValue((int)LispDataType.Int32, value));
		}

		/// <summary>См. <see cref="TypedValue(int,object)"/>.</summary>
		/// <param name="value">Short value.</param>
		public new void Add(short value) {
			base.Add(new TypedValue((int)LispDataType.Int16, value));
		}

		/// <summary>См. <see cref="TypedValue(int,object)"/>.</summary>
		/// <param name="value">Double value.</param>
		public new void Add(double value) {
			base.Add(new TypedValue((int)LispDataType.Double, value));
		}

		/// <summary>См. <see cref="TypedValue(int,object)"/>.</summary>
		/// <param name="value">ObjectId value.</param>
		public new void Add(ObjectId value) {
			// ObjectId.Null is stored as nil, so a script sees nil, not an id.
			if(value == ObjectId.Null)
				AddNil();
			else
				base.Add(new TypedValue((int)LispDataType.ObjectId, value));
		}

		/// <summary>См. <see cref="TypedValue(int,object)"/>.</summary>
		/// <param name="value">Point3d value.</param>
		public new void Add(Point3d value) {
			base.Add(new TypedValue((int)LispDataType.Point3d, value));
		}

		/// <summary>Додає до колекції типізованих значень маркер початку списку значень.</summary>
		public void AddListBegin() {
			base.Add(new TypedValue((int)LispDataType.ListBegin));
		}

		/// <summary>Додає до колекції типізованих значень маркер кінця списку значень.</summary>
		public void AddListEnd() {
			base.Add(new TypedValue((int)LispDataType.ListEnd));
		}

		/// <summary>Додає до колекції типізованих значень маркер пари з крапкою.</summary>
		public void AddDottedPair() {
			base.Add(new TypedValue((int)LispDataType.DottedPair));
		}

		/// <summary>Додає до колекції типізованих значень пусту пару.</summary>
		public void AddNil() {
			base.Add(new TypedValue((int)LispDataType.Nil));
		}

		/// <summary>
		/// Додає до колекції типізованих значень пару "ключ"-"значення".
		/// Пара "ключ"-"значення" - пара, в якій ключ - рядок, значення - будь-яке.
		/// </summary>
		/// <param name="oItem">Значення, що відповідає словнику.</param>
		public void AddDottedPair(DictionaryEntry oItem) {
			AddDottedPair(oItem.Key, oItem.Value);
		}

		/// <summary>
		/// Додає до колекції типізованих значень пару "ключ"-"значення".
		/// Пара "ключ"-"значення" - пара, в якій ключ - рядок, значення - будь-яке.
		/// </summary>
		/// <param name="oItem">Значення, що відповідає словнику.</param>
		public void AddDottedPair(KeyValuePair<string, object> oItem) {
			AddDottedPair(oItem.Key, oItem.Value);
		}

		/// <summary>
		/// Додає до колекції типізованих значень пару "ключ"-"значення".
		/// Пара "ключ"-"значення" - пара, в якій ключ - будь-який, значення - будь-яке.
		/// </summary>
		/// <param name="oKey">Ключ.</param>
		/// <param name="oValue">Значення.</param>
		public void AddDottedPair(object oKey, object oValue) {
			AddListBegin();
			// The key goes through ToTypedValue like the value, so non-string keys are accepted
			// here.
			base.Add(oKey.ToTypedValue());
			// A value that is a sequence of reference objects becomes a plain list (key v1 v2 ...)
			// with no dot marker; any other value becomes (key . value). An empty sequence leaves
			// just (key).
			if(oValue is IEnumerable<object>) {
				IEnumerable<object> lstValue = (IEnumerable<object>)oValue;
				// Each element is converted separately; a sequence of value types such as int[] is
				// not an IEnumerable<object>, so it takes the dotted-pair branch as a single
				// value.
				if(lstValue.Count() > 0) lstValue.ToList().ForEach(nObj => base.Add(nObj.ToTypedValue()));
			} else {
				AddDottedPair();
				base.Add(oValue.ToTypedValue());
			}
			AddListEnd();			
		}

		/// <summary>
		/// Додає у колекцію список пар "ключ" - "значення".
		/// <param name="lstItems">Словник для додавання пар "ключ" - "значення".</param>
		/// </summary>
		public void AddList(IDictionary lstItems) {
			AddListBegin();
			foreach(DictionaryEntry oItem in lstItems)
				AddDottedPair(oItem);
			AddListEnd();
		}

		/// <summary>
		/// Додає у колекцію список значень, переданих у параметрі.
		/// <param name="values">Значення для додавання.</param>
		/// </summary>
		public void AddList<T>(IEnumerable<T> values) {
			AddListBegin();
			foreach(T value in values)
				base.Add(((object)value).ToTypedValue());
			AddListEnd();
		}

		/// <summary>
		/// Додає у колекцію список координат, переданих у параметрі.
		/// <param name="coll">Колекція координат для додавання.</param>
		/// </summary>
		public void AddList(Point3dCollection coll) {
			AddListBegin();
			foreach(Point3d value in coll)
				base.Add(((object)value).ToTypedValue());
			AddListEnd();
		}
		
		/// <summary>
		/// Додає запис до повідомлення.
		/// </summary>
		/// <param name="oRec">Запис для додавання.</param>
		public void AddRecord(DataRecord oRec) {
			AddListBegin();
			foreach(KeyValuePair<string, object> oItem in oRec)
				AddDottedPair(oItem);
			AddListEnd();
		}

		/// <summary>
		/// Додає всі записи у повідомлення.
		/// </summary>
		/// <param name="lstRecords">Записи для додавання у повідомлення.</param>
		public void AddRecords(DataRecords lstRecords) {
			AddListBegin();
			// Records are nested one level: an outer list holding one list of pairs per record.
			lstRecords.ForEach(AddRecord);
			AddListEnd();
		}

		/// <summary>
		/// Додає таблицю до повідомлення.
		/// </summary>
		/// <param name="lstRecords">Таблиця для додавання у повідомлення.</param>
		public void AddRecords(DataTable lstRecords) {
			// A null or row-less table adds nothing at all, not even an empty list, unlike the
			// other AddRecords overload.
			if(lstRecords != null && lstRecords.Rows.Count > 0) {
				AddListBegin();
				int iColCount = lstRecords.Columns.Count;
				// Column names are captured once so every row emits its pairs in the same column
				// order.
				String[] asColNames = new string[iColCount];
				for(int i = 0; i < iColCount; i++)
					asColNames[i] = lstRecords.Columns[i].ColumnName;
				// Each row becomes its own list of (column . value) pairs inside the outer list.
				foreach(DataRow Rec in lstRecords.Rows) {
					AddListBegin();
					foreach(string sColName in asColNames)
						AddDottedPair(sColName, Rec[sColName]);
					AddListEnd();
				}
				AddListEnd();
			}
		}

		/// <summary>
		/// Додає значення запису до повідомлення.
		/// </summary>
		/// <param name="oRec">Запис для перетворення його значень на рядки як нові значення.</param>
		public void AddRecordStringValues(DataRecord oRec) {
			AddListBegin();
			foreach(KeyValuePair<string, object> oItem in oRec)
				AddDottedPair(oItem.Key, Convert.ToString(oItem.Value));
			AddListEnd();
		}
		
		/// <summary>Повертає значення елемента колекції за вказаним індексом, якщо він містить ціле число і в колекції присутній відповідний індекс, в протилежному випадку - повертає <see langword="null"/>.</summary>
		/// <param name="pos">Ціле число - індекс (position).</param>
		/// <returns>Ціле число-значення.</returns>
		public int? GetInt(int pos) {
			// Both Int16 and Int32 entries are widened to int; an index past the end, a negative
			// one aside, returns null instead of throwing.
			if((Count > pos) && ((base[pos].IsTypeOf(LispDataType.Int16) || base[pos].IsTypeOf(LispDataType.Int32))))
				return Convert.ToInt32(base[pos].Value);
			return null;
		}

		/// <summary>Визначає, що за вказаним індексом (position) в колекції зберігається значення <see langword="nil"/>.</summary>
		/// <param name="pos">Ціле число - індекс (position).</param>
		/// <returns>Значення <see langword="true"/>, якщо за вказаним індексом (position) в колекції зберігається значення <see langword="nil"/>, значення <see langword="false"/> - В протилежному випадку.</returns>
		public bool IsNil(int pos) {
			// An index past the end counts as not nil, so IsNil and IsNotNil can both return false
			// for the same position.
			return (Count > pos) && base[pos].IsTypeOf(LispDataType.Nil);
		}

		/// <summary>Визначає, що за вказаним індексом (position) в колекції не зберігається значення <see langword="nil"/>.</summary>
		/// <param name="pos">Ціле число - індекс (position).</param>
		/// <returns>Значення <see langword="true"/>, якщо за вказаним індексом (position) в колекції не зберігається значення <see langword="nil"/>, значення <see langword="false"/> - В протилежному випадку.</returns>
		public bool IsNotNil(int pos) {
			return (Count > pos) && !base[pos].IsTypeOf(LispDataType.Nil);
		}

		/// <summary>Визначає, що за вказаним індексом (position) в колекції зберігається значення типу number.</summary>
		/// <param name="pos">Ціле число - індекс (position).</param>
		/// <returns>Значення <see langword="true"/>, якщо за вказаним індексом (position) в колекції зберігається значення типу number, значення <see langword="false"/> - В протилежному випадку.</returns>
		public bool IsNumber(int pos) {
			// Only Int16, Int32 and Double count as numbers here.
			return (Count > pos) && (base[pos].IsTypeOf(LispDataType.Int16) || base[pos].IsTypeOf(LispDataType.Int32) || base[pos].IsTypeOf(LispDataType.Double));
		}

		/// <summary>Перетворює колекцію типізованих значень на <see cref="T:Teigha.DatabaseServices.ResultBuffer"/>.</summary>
		/// <returns><see cref="ResultBuffer"/>, створена з масиву об'єктів <see cref="T:Teigha.DatabaseServices.TypedValue"/>.</returns>
		public ResultBuffer ToResultBuffer() {
			return new ResultBuffer(ToArray());
		}

		/// <summary>Перетворює <see cref="TypedValueCollection"/> на <see cref="T:Bricscad.EditorInput.SelectionFilter"/>.</summary>
		/// <param name="src"><see cref="TypedValueCollection"/>, для перетворення.</param>
		/// <returns><see cref="T:Bricscad.EditorInput.SelectionFilter"/>, перетворена з колекції типізованих значень.</returns>
		public static implicit operator Bricscad.EditorInput.SelectionFilter(TypedValueCollection src) {
			// A null collection maps to a null filter instead of an empty one; the other
			// conversions follow the same null-in, null-out rule.
			return src != null ? new Bricscad.EditorInput.SelectionFilter(src) : null;
		}

		/// <summary>Перетворює <see cref="TypedValueCollection"/> на <see cref="T:Teigha.DatabaseServices.ResultBuffer"/>.</summary>
		/// <param name="src"><see cref="TypedValueCollection"/>, для перетворення.</param>
		/// <returns><see cref="ResultBuffer"/>, перетворений з колекції типізованих значень.</returns>
		public static implicit operator ResultBuffer(TypedValueCollection src) {
			return src != null ? new ResultBuffer(src) : null;
		}

		/// <summary>Перетворює <see cref="TypedValueCollection"/> на масив об'єктів <see cref="T:Teigha.DatabaseServices.TypedValue"/>.</summary>
		/// <param name="src"><see cref="TypedValueCollection"/>, для перетворення.</param>
		/// <returns>Масив об'єктів <see cref="T:Teigha.DatabaseServices.TypedValue"/>, перетворений з колекції типізованих значень.</returns>
		public static implicit operator TypedValue[](TypedValueCollection src) {
			return src != null ? src.ToArray() : null;
		}

		/// <summary>Перетворює масив об'єктів <see cref="T:Teigha.DatabaseServices.TypedValue"/> на <see cref="TypedValueCollection"/>.</summary>
		/// <param name="src">Масив об'єктів <see cref="T:Teigha.DatabaseServices.TypedValue"/>, для перетворення.</param>
		/// <returns><see cref="TypedValueCollection"/>, перетворена з масиву об'єктів <see cref="T:Teigha.DatabaseServices.TypedValue"/>.</returns>
		public static implicit operator TypedValueCollection(TypedValue[] src) {
			return src != null ? new TypedValueCollection(src) : null;
		}

		/// <summary>Перетворює <see cref="T:Bricscad.EditorInput.SelectionFilter"/> на <see cref="TypedValueCollection"/>.</summary>
		/// <param name="src"><see cref="T:Bricscad.EditorInput.SelectionFilter"/>, для перетворення.</param>
		/// <returns><see cref="TypedValueCollection"/>, перетворена з <see cref="T:Bricscad.EditorInput.SelectionFilter"/>.</returns>
		public static implicit operator TypedValueCollection(Bricscad.EditorInput.SelectionFilter src) {
			// The filter's typed values are copied into a new collection, so later edits do not
			// affect the source filter.
			return src != null ? new TypedValueCollection(src.GetFilter()) : null;
		}

		/// <summary>Перетворює <see cref="T:Teigha.DatabaseServices.ResultBuffer"/> на <see cref="TypedValueCollection"/>.</summary>
		/// <param name="src"><see cref="T:Teigha.DatabaseServices.ResultBuffer"/>, для перетворення.</param>
		/// <returns><see cref="TypedValueCollection"/>, перетворена з <see cref="T:Teigha.DatabaseServices.ResultBuffer"/>.</returns>
		public static implicit operator TypedValueCollection(ResultBuffer src) {
			return src != null ? new TypedValueCollection(src.AsArray()) : null;
		}
	}
}    
