// Stand-in for the AutoCAD .NET API (AcDbMgd): in-memory database for running the plug-ins without AutoCAD.
// TypedValue, ResultBuffer and the DXF group codes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct TypedValue
    {
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
        public override bool Equals(object o) => o is TypedValue t && t.TypeCode == TypeCode && Equals(t.Value, Value);
        public override int GetHashCode() => TypeCode ^ (Value?.GetHashCode() ?? 0);
        public static bool operator ==(TypedValue a, TypedValue b) => a.Equals(b);
        public static bool operator !=(TypedValue a, TypedValue b) => !a.Equals(b);
        public override string ToString() => "(" + TypeCode + "," + Convert.ToString(Value, CultureInfo.InvariantCulture) + ")";
    }

    public sealed class ResultBuffer : DisposableWrapper, IEnumerable
    {
        internal List<TypedValue> L = new List<TypedValue>();
        IntPtr native;
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { if (values != null) L.AddRange(values); }
        public void Add(TypedValue v) => L.Add(v);
        public void Add(object v) => L.Add((TypedValue)v);
        public TypedValue[] AsArray() => L.ToArray();
        public IEnumerator GetEnumerator() => L.GetEnumerator();
        // The native resbuf chain (built on demand for native calls; see Runtime/Resbuf.cs).
        public override IntPtr UnmanagedObject => native = Resbuf.ToNative(L.ToArray(), native);
        protected internal override void AttachUnmanaged(IntPtr p, bool autoDelete) { base.AttachUnmanaged(p, autoDelete); L = new List<TypedValue>(Resbuf.FromNative(p, false)); }
        protected override void DeleteUnmanagedObject() { Resbuf.Free(native); native = IntPtr.Zero; }
        public override string ToString() => "(" + string.Join("", L) + ")";
    }

    /// <summary>
    /// Only some of the DXF group codes are defined in this stub; the AutoCAD enum has many more,
    /// such as the Y and Z coordinate codes of extended data.
    /// </summary>
    public enum DxfCode
    {
        Operator = -4, XDataStart = -3, End = -1, Start = 0, Text = 1, BlockName = 2, AttributeTag = 2, SymbolTableName = 2,
        AttributePrompt = 3, Description = 3, Handle = 5, LinetypeName = 6, TextStyleName = 7, LayerName = 8, XCoordinate = 10,
        YCoordinate = 20, ZCoordinate = 30, Elevation = 38, Thickness = 39, Real = 40, TxtSize = 40, Angle = 50, Visibility = 60,
        Color = 62, Int16 = 70, Int32 = 90, Subclass = 100, ControlString = 102, XReal = 140, Int64 = 160, XInt16 = 170,
        NormalX = 210, Int8 = 280, Bool = 290, XTextString = 300, BinaryChunk = 310, SoftPointerId = 330, HardPointerId = 340,
        SoftOwnershipId = 350, HardOwnershipId = 360, LineWeight = 370, LayoutName = 410, ColorRgb = 420, Alpha = 440, Comment = 999,
        ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001, ExtendedDataControlString = 1002, ExtendedDataLayerName = 1003,
        ExtendedDataBinaryChunk = 1004, ExtendedDataHandle = 1005, ExtendedDataXCoordinate = 1010, ExtendedDataWorldXCoordinate = 1011,
        ExtendedDataWorldXDisp = 1012, ExtendedDataWorldXDir = 1013, ExtendedDataReal = 1040, ExtendedDataDist = 1041,
        ExtendedDataScale = 1042, ExtendedDataInteger16 = 1070, ExtendedDataInteger32 = 1071
    }
}
