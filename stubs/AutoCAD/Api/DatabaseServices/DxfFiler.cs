// Stand-in for the AutoCAD .NET API (AcDbMgd): the DXF filer that DBObject.DxfOutFields/DxfInFields of a class defined
// outside this assembly (e.g. the Civil 3D stand-in's surfaces) write their own groups to and read them back from.
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class DxfFiler
    {
        internal readonly List<TypedValue> Values;
        int next;
        internal DxfFiler(List<TypedValue> values = null) { Values = values ?? new List<TypedValue>(); }

        public void WriteString(DxfCode opCode, string value) => Values.Add(new TypedValue((int)opCode, value));
        public void WriteInt32(DxfCode opCode, int value) => Values.Add(new TypedValue((int)opCode, value));
        public void WritePoint3d(DxfCode opCode, Point3d value) => Values.Add(new TypedValue((int)opCode, value));
        // The next group as a one-value buffer (points as Point3d); null after the last one.
        public ResultBuffer ReadResBuf() => next < Values.Count ? new ResultBuffer(Values[next++]) : null;
    }
}
