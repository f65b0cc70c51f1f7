// Stand-in for the AutoCAD .NET API (AcDbMgd, Geometry): point, integer and double collections.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.Geometry
{
    public class GeCollection<T> : Collection<T>, IDisposable
    {
        public GeCollection() { }
        public GeCollection(IEnumerable<T> items) { foreach (var i in items) Add(i); }
        public void AddRange(IEnumerable<T> items) { foreach (var i in items) Add(i); }
        public T[] ToArray() { var a = new T[Count]; CopyTo(a, 0); return a; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose only sets IsDisposed and leaves the items usable, whereas AutoCAD's disposable
        /// wrapper releases the native collection behind it.
        /// </summary>
        public void Dispose() { IsDisposed = true; }
    }

    public class Point3dCollection : GeCollection<Point3d>
    {
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] points) : base(points) { }
    }

    public class Point2dCollection : GeCollection<Point2d>
    {
        public Point2dCollection() { }
        public Point2dCollection(Point2d[] points) : base(points) { }
        public new Point2dCollectionEnumerator GetEnumerator() => new Point2dCollectionEnumerator(this);
    }

    public sealed class Point2dCollectionEnumerator : System.Collections.IEnumerator
    {
        readonly Point2dCollection c;
        int i = -1;
        internal Point2dCollectionEnumerator(Point2dCollection c) { this.c = c; }
        public Point2d Current => c[i];
        object System.Collections.IEnumerator.Current => Current;
        public bool MoveNext() => ++i < c.Count;
        public void Reset() { i = -1; }
    }

    public class IntegerCollection : GeCollection<int>
    {
        public IntegerCollection() { }
        public IntegerCollection(int[] values) : base(values) { }
    }

    public class DoubleCollection : GeCollection<double>
    {
        public DoubleCollection() { }
        public DoubleCollection(double[] values) : base(values) { }
    }
}
