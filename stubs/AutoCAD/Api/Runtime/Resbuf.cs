// Stand-in for the AutoCAD .NET API (AcMgd): the native resbuf chain behind ResultBuffer.UnmanagedObject, used by the native entry points.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
    // Layout of one node (both bitnesses): next pointer at 0, short restype at 8, value union (24 bytes) at 16.
    internal static class Resbuf
    {
        const int Size = 40, Type = 8, Val = 16;
        // Selection sets handed to native code as ads_name (index into this list).
        static readonly List<SelectionSet> sets = new List<SelectionSet>();

        enum Kind { None, Str, Real, Point, Short, Int, Long, Name, Set }

        static Kind KindOf(int c)
        {
            switch (c)
            {
                case 5001: case 5004: case 5008: return Kind.Real;
                case 5002: case 5009: return Kind.Point;
                case 5003: return Kind.Short;
                case 5005: return Kind.Str;
                case 5006: case -1: case -2: return Kind.Name;
                case 5007: return Kind.Set;
                case 5010: return Kind.Int;
            }
            if (c >= 5000) return Kind.None;
            if (c < 0) return c == -4 || c == -3 ? Kind.Str : Kind.None;
            if (c < 10 || c >= 100 && c < 110 || c >= 300 && c < 330 || c >= 410 && c < 420 || c >= 430 && c < 440 || c >= 470 && c < 480
                || c >= 999 && c < 1010) return Kind.Str;
            if (c < 40 || c >= 110 && c < 140 || c >= 210 && c < 240 || c >= 1010 && c < 1040) return Kind.Point;
            if (c < 60 || c >= 140 && c < 150 || c >= 460 && c < 470 || c >= 1040 && c < 1060) return Kind.Real;
            if (c >= 90 && c < 100 || c >= 420 && c < 430 || c >= 440 && c < 460 || c == 1071) return Kind.Int;
            if (c >= 160 && c < 170) return Kind.Long;
            if (c >= 330 && c < 370 || c >= 390 && c < 400) return Kind.Name;
            return Kind.Short;
        }

        public static IntPtr ToNative(TypedValue[] values, IntPtr previous)
        {
            Free(previous);
            IntPtr head = IntPtr.Zero, last = IntPtr.Zero;
            foreach (var tv in values)
            {
                IntPtr n = Marshal.AllocHGlobal(Size);
                for (int i = 0; i < Size; i += 8) Marshal.WriteInt64(n, i, 0);
                Marshal.WriteInt16(n, Type, (short)tv.TypeCode);
                IntPtr v = n + Val;
                object o = tv.Value;
                switch (o)
                {
                    case null: break;
                    case string s: Marshal.WriteIntPtr(v, Marshal.StringToHGlobalUni(s)); break;
                    case Point3d p: WriteDoubles(v, p.X, p.Y, p.Z); break;
                    case Point2d p: WriteDoubles(v, p.X, p.Y, 0); break;
                    case ObjectId id: Marshal.WriteIntPtr(v, id.OldIdPtr); break;
                    // The number stored is the list count after adding, a one-based position that
                    // only FromNative in this process turns back into the set, whereas an AutoCAD
                    // ads_name for a selection set refers to the native set itself.
                    case SelectionSet ss: lock (sets) { sets.Add(ss); Marshal.WriteInt64(v, sets.Count); } break;
                    case double d: WriteDoubles(v, d); break;
                    case bool b: Marshal.WriteInt16(v, (short)(b ? 1 : 0)); break;
                    case long l: Marshal.WriteInt64(v, l); break;
                    case IConvertible c:
                        if (KindOf(tv.TypeCode) == Kind.Short) Marshal.WriteInt16(v, Convert.ToInt16(c));
                        else if (KindOf(tv.TypeCode) == Kind.Real) WriteDoubles(v, Convert.ToDouble(c));
                        else Marshal.WriteInt32(v, Convert.ToInt32(c));
                        break;
                }
                if (head == IntPtr.Zero) head = n; else Marshal.WriteIntPtr(last, n);
                last = n;
            }
            return head;
        }

        static void WriteDoubles(IntPtr p, params double[] d) => Marshal.Copy(d, 0, p, d.Length);

        public static TypedValue[] FromNative(IntPtr chain, bool free)
        {
            var list = new List<TypedValue>();
            for (IntPtr n = chain; n != IntPtr.Zero; n = Marshal.ReadIntPtr(n))
            {
                int code = Marshal.ReadInt16(n, Type);
                IntPtr v = n + Val;
                object o = null;
                switch (KindOf(code))
                {
                    case Kind.Str: o = Marshal.PtrToStringUni(Marshal.ReadIntPtr(v)); break;
                    case Kind.Real: o = ReadDouble(v, 0); break;
                    case Kind.Point:
                        o = code == 5002 ? (object)new Point2d(ReadDouble(v, 0), ReadDouble(v, 8)) : new Point3d(ReadDouble(v, 0), ReadDouble(v, 8), ReadDouble(v, 16));
                        break;
                    case Kind.Short: o = Marshal.ReadInt16(v); break;
                    case Kind.Int: o = Marshal.ReadInt32(v); break;
                    case Kind.Long: o = Marshal.ReadInt64(v); break;
                    case Kind.Name: o = new ObjectId(Marshal.ReadIntPtr(v)); break;
                    case Kind.Set: lock (sets) o = sets[(int)Marshal.ReadInt64(v) - 1]; break;
                }
                list.Add(new TypedValue(code, o));
            }
            if (free) Free(chain);
            return list.ToArray();
        }

        static double ReadDouble(IntPtr p, int offset) => BitConverter.Int64BitsToDouble(Marshal.ReadInt64(p, offset));

        public static void Free(IntPtr chain)
        {
            while (chain != IntPtr.Zero)
            {
                IntPtr next = Marshal.ReadIntPtr(chain);
                if (KindOf(Marshal.ReadInt16(chain, Type)) == Kind.Str) Marshal.FreeHGlobal(Marshal.ReadIntPtr(chain, Val));
                Marshal.FreeHGlobal(chain);
                chain = next;
            }
        }
    }
}
