// Stand-in for the AutoCAD .NET API (AcMgd/AcDbMgd Runtime): wrappers, classes, errors and attributes for running the plug-ins without AutoCAD.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    public abstract class DisposableWrapper : MarshalByRefObject, IDisposable
    {
        public bool IsDisposed { get; private set; }
        public bool AutoDelete { get; set; }
        // Objects with a native form (ResultBuffer) override these two to build or read it.
        public virtual IntPtr UnmanagedObject => IntPtr.Zero;
        /// <summary>
        /// The pointer is ignored here unless a subclass overrides this, whereas AutoCAD's wrapper
        /// keeps it and returns it from UnmanagedObject.
        /// </summary>
        protected internal virtual void AttachUnmanaged(IntPtr p, bool autoDelete) => AutoDelete = autoDelete;
        protected virtual void DeleteUnmanagedObject() { }
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            // This runs whatever AutoDelete holds, whereas AutoCAD deletes the native object on
            // Dispose only when AutoDelete is true.
            DeleteUnmanagedObject();
            GC.SuppressFinalize(this);
        }
        public static DisposableWrapper Create(Type type, IntPtr unmanagedPointer, bool autoDelete)
        {
            var o = (DisposableWrapper)Activator.CreateInstance(type, true);
            o.AttachUnmanaged(unmanagedPointer, autoDelete);
            return o;
        }
    }

    public static class Interop
    {
        public static void AttachUnmanagedObject(DisposableWrapper wrapper, IntPtr unmanagedPointer, bool autoDelete) => wrapper.AttachUnmanaged(unmanagedPointer, autoDelete);
    }

    public abstract class RXObject : DisposableWrapper
    {
        public virtual RXClass GetRXClass() => RXClass.GetClass(GetType());
    }

    public class RXClass : RXObject
    {
        internal RXClass(string name, string dxfName) { Name = name; DxfName = dxfName; }
        public string Name { get; }
        public string DxfName { get; }
        public static RXClass GetClass(Type t) => Autodesk.AutoCAD.DatabaseServices.DBObject.ClassOf(t);
        public override string ToString() => Name;
    }

    public enum ErrorStatus
    {
        OK = 0, NotImplementedYet, InvalidInput, InvalidKey, KeyNotFound, RegappIdNotFound, DuplicateKey, DuplicateRecordName, NotOpenForWrite,
        WasErased, NullObjectId, NoActiveTransactions, NotApplicable, WrongDatabase, InvalidIndex, NotInDatabase, InvalidDxfCode,
        BadDxfSequence, WrongObjectType, AlreadyInDb, InvalidLayer, EndOfFile, InvalidExtents, DwgNeedsRecovery, FileAccessErr,
        FileNotFound, NullPtr, OutOfRange, InvalidContext, UserBreak, NotInitializedYet, PointNotOnEntity, NoIntersections,
        ContainerNotEmpty, OnLockedLayer, NotTopTransaction, UnknownHandle, InvalidSymbolTableName
    }

    public class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.NotApplicable) { }
        public Exception(ErrorStatus status) : this(status, status.ToString()) { }
        public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }

    public enum LispDataType
    {
        None = 5000, Double = 5001, Point2d = 5002, Int16 = 5003, Angle = 5004, Text = 5005, ObjectId = 5006, SelectionSet = 5007,
        Orientation = 5008, Point3d = 5009, Int32 = 5010, Void = 5014, ListBegin = 5016, ListEnd = 5017, DottedPair = 5018,
        Nil = 5019, T_atom = 5021
    }

    [Flags]
    public enum CommandFlags
    {
        Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, NoPerspective = 8, NoMultiple = 16, NoTileMode = 32,
        NoPaperSpace = 64, NoOem = 256, Undefined = 512, InProgress = 1024, Defun = 2048, NoNewStack = 65536, NoInternalLock = 131072,
        DocReadLock = 524288, DocExclusiveLock = 1048576, Session = 2097152, Interruptible = 4194304, NoHistory = 8388608,
        NoUndoMarker = 16777216, NoBlockEditor = 33554432, NoActionRecording = 67108864, ActionMacro = 134217728, NoInferConstraint = 1073741824
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) : this(null, globalName, null, CommandFlags.Modal) { }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(null, globalName, null, flags) { }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(groupName, globalName, null, flags) { }
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
        {
            GroupName = groupName; GlobalName = globalName; LocalizedNameId = localizedNameId; Flags = flags;
        }
        public string GroupName { get; }
        public string GlobalName { get; }
        public string LocalizedNameId { get; }
        public CommandFlags Flags { get; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class LispFunctionAttribute : Attribute
    {
        public LispFunctionAttribute(string globalName) : this(globalName, null) { }
        public LispFunctionAttribute(string globalName, string localizedNameId) { GlobalName = globalName; LocalizedNameId = localizedNameId; }
        public string GlobalName { get; }
        public string LocalizedNameId { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class CommandClassAttribute : Attribute
    {
        public CommandClassAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionApplicationAttribute : Attribute
    {
        public ExtensionApplicationAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}
