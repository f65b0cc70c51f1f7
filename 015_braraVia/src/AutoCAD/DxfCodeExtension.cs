using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Extension-Basis für erleichterte Nutzung von DxfCodes.
    /// </summary>
    public static class DxfCodeExtension
    {
        public static TypedValue ToTypedValue(this DxfCode nGC, object oVal)
        {
            // A null value produces a TypedValue carrying only the group code.
            if (oVal == null)
                return new TypedValue((int)nGC);
            return new TypedValue((int)nGC, oVal);
        }

        #region DxfCodeValue
        /// <summary>
        /// Tut ein Paar mit DxfCode.
        /// </summary>
        /// <param name="code">С каким DxfCode.</param>
        /// <param name="value"></param>
        /// <returns>Erstellt ein Paar.</returns>
        public static DxfCodeValue<int> CreateValue(this DxfCode code, int value)
        {
            return new DxfCodeValue<int>(code, value);
        }
        /// <summary>
        /// Tut ein Paar mit DxfCode.
        /// </summary>
        /// <param name="code">С каким DxfCode.</param>
        /// <param name="value"></param>
        /// <returns>Erstellt ein Paar.</returns>
        public static DxfCodeValue<double> CreateValue(this DxfCode code, double value)
        {
            return new DxfCodeValue<double>(code, value);
        }
        /// <summary>
        /// Tut ein Paar mit DxfCode.
        /// </summary>
        /// <param name="code">С каким DxfCode.</param>
        /// <param name="value"></param>
        /// <returns>Erstellt ein Paar.</returns>
        public static DxfCodeValue<ObjectId> CreateValue(this DxfCode code, ObjectId value)
        {
            return new DxfCodeValue<ObjectId>(code, value);
        }
        /// <summary>
        /// Tut ein Paar mit DxfCode.
        /// </summary>
        /// <param name="code">С каким DxfCode.</param>
        /// <param name="value"></param>
        /// <returns>Erstellt ein Paar.</returns>
        public static DxfCodeValue<string> CreateValue(this DxfCode code, string value)
        {
            return new DxfCodeValue<string>(code, value);
        }
        #endregion
    }

    #region DxfCodeValue
    /// <summary>
    /// Базовый класс для пар DxfCode и значение.
    /// </summary>
    public abstract class DxfCodeValue : GCValue
    {
        /// <summary>
        /// DxfCode.
        /// </summary>
        public new DxfCode Code
        {
            // Hides the integer Code of the base pair and exposes it as a DxfCode; the setter
            // stores the integer form.
            get { return (DxfCode)base.Code; }
            protected set { base.Code = (Int32)value; }
        }

        /// <summary>
        /// Создает объект.
        /// </summary>
        /// <param name="code">DxfCode.</param>
        /// <param name="value">Значение.</param>
        public DxfCodeValue(DxfCode code, Object value) : base(code, value) { }

        /// <summary>
        /// Создает объект.
        /// </summary>
        /// <param name="code">DxfCode.</param>
        /// <param name="value">Значение.</param>
        public DxfCodeValue(Int32 code, Object value) : base(code, value) { }
    }

    /// <summary>
    /// Пара DxfCode и значение.
    /// </summary>
    public class DxfCodeValue<T> : DxfCodeValue
    {
        /// <summary>
        /// Возвращает значение.
        /// </summary>
        public new T Value
        {
            // The cast throws if the stored value is not of type T, which the typed constructor
            // rules out.
            get { return (T)base.Value; }
        }

        /// <summary>
        /// Создает объект.
        /// </summary>
        /// <param name="code">код DxfCode.</param>
        /// <param name="value">Значение.</param>
        public DxfCodeValue(DxfCode code, T value) : base(code, value) { }

        /// <summary>
        /// Преобразует пару в TypedValue.
        /// </summary>
        /// <returns></returns>
        public TypedValue ToTypedValue()
        {
            // Converts back using the integer group code and the typed value.
            return new TypedValue((Int32)this.Code, this.Value);
        }
    }
    #endregion
}
