// Stand-in for the AutoCAD .NET API (AcMgd/AcCoreMgd): the application, its documents and system variables, for running the plug-ins without AutoCAD.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using WF = System.Windows.Forms;

[assembly: InternalsVisibleTo("acad")]

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>
    /// Only a small part of AutoCAD's application is modelled here, so unlike AutoCAD, reads of
    /// unknown system variables and every call on Idle, documents and dialogs go through the
    /// members below.
    /// </summary>
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static event EventHandler Idle;
        internal static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
        public static object GetSystemVariable(string name) => SystemVariables.Get(name);
        public static void SetSystemVariable(string name, object value) => SystemVariables.Set(name, value);
        public static void ShowAlertDialog(string message)
        {
            // Unlike AutoCAD's alert, which only shows a message box, this stub also writes the
            // message to the console.
            Console.Write("\n" + message);
            WF.MessageBox.Show(message, "AutoCAD");
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    using CoreApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

    public static class Application
    {
        public static DocumentCollection DocumentManager => CoreApp.DocumentManager;
        public static event EventHandler Idle { add => CoreApp.Idle += value; remove => CoreApp.Idle -= value; }
        public static object GetSystemVariable(string name) => CoreApp.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => CoreApp.SetSystemVariable(name, value);
        public static void ShowAlertDialog(string message) => CoreApp.ShowAlertDialog(message);
        public static Autodesk.AutoCAD.Windows.StatusBar StatusBar { get; } = new Autodesk.AutoCAD.Windows.StatusBar();
        public static Autodesk.AutoCAD.Windows.Window MainWindow { get; } = new Autodesk.AutoCAD.Windows.Window();
        /// <summary>
        /// Fixed at 18.0 in this stub, while AutoCAD returns the version of the product that is
        /// running.
        /// </summary>
        public static Version Version => new Version(18, 0);
        // The COM automation object: only Preferences.Files.SupportPath, reached late-bound.
        public static object AcadApplication { get; } = new AcadApplicationObject();
        /// <summary>
        /// Empty in this stub, so nothing is reloaded, while AutoCAD reloads the menu files that
        /// are loaded.
        /// </summary>
        public static void ReloadAllMenus() { }
        public static WF.DialogResult ShowModalDialog(WF.Form form) => form.ShowDialog();
        /// <summary>
        /// The persist argument is ignored here, while AutoCAD uses it to keep and restore the
        /// dialog's size and position between showings.
        /// </summary>
        public static WF.DialogResult ShowModalDialog(WF.IWin32Window owner, WF.Form form, bool persist) => owner == null ? form.ShowDialog() : form.ShowDialog(owner);
        public static void ShowModelessDialog(WF.Form form) => form.Show();
        /// <summary>
        /// As in the modal overload, persist is ignored here, so a modeless dialog always opens at
        /// the position the form itself chooses.
        /// </summary>
        public static void ShowModelessDialog(WF.IWin32Window owner, WF.Form form, bool persist) { if (owner == null) form.Show(); else form.Show(owner); }
        // WPF windows cannot be shown under Mono; their Show is called where it exists.
        public static void ShowModelessWindow(object window) => window.GetType().GetMethod("Show", Type.EmptyTypes)?.Invoke(window, null);
    }

    public sealed class DocumentLock : IDisposable
    {
        /// <summary>
        /// Empty in this stub, so disposing releases nothing; in AutoCAD, disposing the lock
        /// releases the document for other users.
        /// </summary>
        public void Dispose() { }
    }

    internal sealed class AcadApplicationObject { public AcadPreferencesObject Preferences { get; } = new AcadPreferencesObject(); }
    internal sealed class AcadPreferencesObject { public AcadPreferencesFiles Files { get; } = new AcadPreferencesFiles(); }
    internal sealed class AcadPreferencesFiles
    {
        // ';'-separated, from where AutoCAD keeps it: HKCU <product key>\Profiles\<CPROFILE>\General, value "ACAD".
        public string SupportPath
        {
            get
            {
                string key = HostApplicationServices.Current.RegistryProductRootKey + "\\Profiles\\" + Application.GetSystemVariable("CPROFILE") + "\\General";
                using (var k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
                    return k?.GetValue("ACAD") as string ?? "";
            }
        }
    }

    public delegate void DocumentBeginCloseEventHandler(object sender, DocumentBeginCloseEventArgs e);
    public class DocumentBeginCloseEventArgs : EventArgs
    {
        internal bool vetoed;
        public void Veto() => vetoed = true;
    }
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(string name) { GlobalCommandName = name; }
        public string GlobalCommandName { get; }
    }
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document d) { Document = d; }
        public Document Document { get; }
    }

    public sealed class Document
    {
        internal readonly Dictionary<Type, object> commandObjects = new Dictionary<Type, object>();
        internal Document(Database db, string name) { Database = db; Name = name; Editor = new Editor(this); }
        public Database Database { get; }
        public string Name { get; internal set; }
        public Editor Editor { get; }
        public bool IsActive => Application.DocumentManager.MdiActiveDocument == this;

        public event DocumentBeginCloseEventHandler BeginDocumentClose;
        public event CommandEventHandler CommandWillStart, CommandEnded, CommandCancelled, CommandFailed;
        public event EventHandler ViewChanged;
        // what: 0 will start, 1 ended, 2 cancelled, 3 failed.
        internal void RaiseCommand(int what, string name) =>
            (what == 0 ? CommandWillStart : what == 1 ? CommandEnded : what == 2 ? CommandCancelled : CommandFailed)?.Invoke(this, new CommandEventArgs(name));
        internal void RaiseViewChanged() => ViewChanged?.Invoke(this, EventArgs.Empty);
        internal bool RaiseBeginClose()
        {
            var e = new DocumentBeginCloseEventArgs();
            BeginDocumentClose?.Invoke(this, e);
            return !e.vetoed;
        }

        // There is one thread and no other document user: a lock is always granted.
        public DocumentLock LockDocument() => new DocumentLock();
        // Runs the text as typed at the command line once the current command has finished, like AutoCAD.
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => Host.Post(command);
        public void CloseAndDiscard() => Application.DocumentManager.Close(this);
    }

    public sealed class DocumentCollection : IEnumerable
    {
        readonly List<Document> docs = new List<Document>();
        Document active;
        public int Count => docs.Count;
        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                if (value == active) return;
                active = value;
                HostApplicationServices.WorkingDatabase = value?.Database;
                if (value != null) DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }
        public Document CurrentDocument { get => active; set => MdiActiveDocument = value; }
        public IEnumerator GetEnumerator() => docs.ToList().GetEnumerator();
        public Document GetDocument(Database db) => docs.FirstOrDefault(d => d.Database == db);
        public event DocumentCollectionEventHandler DocumentActivated;

        internal Document Add(Database db, string path)
        {
            var d = new Document(db, path);
            docs.Add(d);
            MdiActiveDocument = d;
            return d;
        }
        static int untitled;
        public Document Add(string templateFileName)
        {
            bool template = !string.IsNullOrEmpty(templateFileName);
            var db = new Database(!template, false);
            if (template) db.ReadDwgFile(templateFileName, FileShare.Read, true, "");
            return Add(db, Path.Combine(Environment.CurrentDirectory, "Drawing" + ++untitled + ".dwg"));
        }
        public Document Open(string fileName) => Open(fileName, false, null);
        public Document Open(string fileName, bool forReadOnly) => Open(fileName, forReadOnly, null);
        public Document Open(string fileName, bool forReadOnly, string password)
        {
            var path = Path.GetFullPath(fileName);
            var doc = docs.FirstOrDefault(d => string.Equals(d.Name, path, StringComparison.OrdinalIgnoreCase));
            if (doc == null)
            {
                var db = new Database(false, false);
                db.ReadDwgFile(path, forReadOnly ? FileShare.Read : FileShare.ReadWrite, true, password);
                doc = Add(db, path);
            }
            MdiActiveDocument = doc;
            return doc;
        }
        internal bool Close(Document d)
        {
            if (!d.RaiseBeginClose()) return false;
            docs.Remove(d);
            if (active == d) { active = null; MdiActiveDocument = docs.LastOrDefault(); }
            return true;
        }
    }

    // The system variables with their AutoCAD types: short for integers, double, string, Point2d/Point3d.
    // Drawing variables are read from and written to the active document's database.
    internal static class SystemVariables
    {
        internal sealed class Def
        {
            public string Name; public object Value; public bool ReadOnly; public Variable.StorageType Storage; public short Low, High;
            public Func<object> Get; public Action<object> Set;
        }
        internal static readonly Dictionary<string, Def> All = new Dictionary<string, Def>(StringComparer.OrdinalIgnoreCase);
        static Document Doc => Application.DocumentManager.MdiActiveDocument;
        static Database Db => Doc?.Database ?? HostApplicationServices.WorkingDatabase;
        const Variable.StorageType S = Variable.StorageType.PerSession, U = Variable.StorageType.PerUser, P = Variable.StorageType.PerProfile, D = Variable.StorageType.PerDatabase;

        static void V(string name, object value, Variable.StorageType st, short low = 0, short high = 0, bool ro = false)
            => All[name] = new Def { Name = name, Value = value, Storage = st, Low = low, High = high, ReadOnly = ro };
        static void Db_(string name, Func<object> get, Action<object> set = null)
            => All[name] = new Def { Name = name, Get = get, Set = set, ReadOnly = set == null, Storage = D };

        static string Name(ObjectId id)
        {
            using (var t = id.Database.TransactionManager.StartOpenCloseTransaction()) return ((SymbolTableRecord)t.GetObject(id, OpenMode.ForRead)).Name;
        }
        static ObjectId Rec(ObjectId table, object name)
        {
            using (var t = table.Database.TransactionManager.StartOpenCloseTransaction())
            {
                var st = (SymbolTable)t.GetObject(table, OpenMode.ForRead);
                if (!st.Has(name.ToString())) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, name.ToString());
                return st[name.ToString()];
            }
        }

        static SystemVariables()
        {
            V("ACADVER", "18.0s (LMS Tech)", S, ro: true);
            V("PRODUCT", "AutoCAD", S, ro: true);
            V("LOCALE", "ENU", S, ro: true);
            V("LOGINNAME", Environment.UserName, S, ro: true);
            V("ACADPREFIX", AppDomain.CurrentDomain.BaseDirectory, S, ro: true);
            V("TEMPPREFIX", Path.GetTempPath(), S, ro: true);
            V("CPROFILE", "<<Unnamed Profile>>", P, ro: true);
            V("MENUNAME", Autodesk.AutoCAD.Customization.Menus.MenuFile(All["CPROFILE"].Value), P, ro: true);
            V("WSCURRENT", "2D Drafting & Annotation", U);
            V("COLORTHEME", (short)1, U, 0, 1);
            // Fixed at 1280 by 800 in this stub, while AutoCAD reports the current viewport's size
            // in pixels.
            V("SCREENSIZE", new Point2d(1280, 800), S, ro: true);
            V("CMDECHO", (short)1, S, 0, 1);
            V("FILEDIA", (short)1, U, 0, 1);
            V("CMDDIA", (short)1, U, 0, 1);
            V("DIASTAT", (short)1, S, ro: true);
            // The AutoCAD variables are modelled only as stored values here, so changing OSMODE or
            // similar settings has no effect on picking or snapping.
            V("OSMODE", (short)4133, U, 0, 32767);
            V("PICKSTYLE", (short)1, D, 0, 3);
            V("PICKFIRST", (short)1, U, 0, 1);
            V("LAYERDLGMODE", (short)1, U, 0, 1);
            V("CVPORT", (short)2, D, 1, 32767);
            Db_("DWGNAME", () => Path.GetFileName(Doc?.Name ?? ""));
            Db_("DWGPREFIX", () => { var d = Path.GetDirectoryName(Doc?.Name ?? ""); return string.IsNullOrEmpty(d) ? "" : d + Path.DirectorySeparatorChar; });
            Db_("CLAYER", () => Name(Db.Clayer), v => Db.Clayer = Rec(Db.LayerTableId, v));
            Db_("TILEMODE", () => (short)(Db.TileMode ? 1 : 0), v => Db.TileMode = Convert.ToInt32(v) != 0);
            Db_("EXTMIN", () => Db.Extmin);
            Db_("EXTMAX", () => Db.Extmax);
            Db_("INSUNITS", () => (short)Db.Insunits, v => Db.Insunits = (UnitsValue)Convert.ToInt32(v));
            Db_("LTSCALE", () => Db.Ltscale, v => Db.Ltscale = Convert.ToDouble(v));
            Db_("MEASUREMENT", () => (short)Db.Measurement, v => Db.Measurement = Convert.ToInt32(v));
            Db_("VIEWCTR", () => { var c = Doc.Editor.GetCurrentView().CenterPoint; return new Point3d(c.X, c.Y, 0); });
            Db_("VIEWSIZE", () => Doc.Editor.GetCurrentView().Height);
        }

        public static object Get(string name)
        {
            // An unknown name gives null in this stub, unlike AutoCAD, which throws an exception
            // with the status eInvalidInput.
            if (name == null || !All.TryGetValue(name, out var d)) return null;
            return d.Get == null ? d.Value : Db == null ? null : d.Get();
        }

        public static void Set(string name, object value)
        {
            if (name == null || !All.TryGetValue(name, out var d)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, "Unknown system variable " + name);
            if (d.ReadOnly) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, name + " is read-only");
            if (d.Set != null) { d.Set(value); return; }
            object v;
            try { v = d.Value is short ? Convert.ToInt16(value) : d.Value is string ? value.ToString() : value; }
            catch (System.Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, name);
            }
            if (v == null || v.GetType() != d.Value.GetType()) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.InvalidInput, name);
            if (v is short s && d.High > d.Low && (s < d.Low || s > d.High)) throw new Autodesk.AutoCAD.Runtime.Exception(ErrorStatus.OutOfRange, name);
            d.Value = v;
        }
    }
}
