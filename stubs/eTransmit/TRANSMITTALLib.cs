// Stand-in for AutoCAD's eTransmit COM library (TRANSMITTALLib: TransmittalOperation, TransmittalFilesGraph,
// TransmittalFile), called members only. Like the embedded interop types it replaces, this file is compiled into the
// plug-in that uses it, beside that plug-in's own TRANSMITTALLib.AddFileReturnVal (022's). It reads a drawing through
// the AutoCAD stand-in and builds the graph of the files it depends on: its attached xrefs, followed into their own
// xrefs; an xref path is resolved against the drawing's folder and kept as the drawing names it when no file is there.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;

namespace TRANSMITTALLib
{
    public class TransmittalFile
    {
        readonly List<TransmittalFile> dependents = new List<TransmittalFile>();
        internal TransmittalFile(string path) { sourcePath = path; }
        public string sourcePath { get; }
        public int numberOfDependents => dependents.Count;
        public TransmittalFile getDependent(int index) => dependents[index];
        internal void Add(TransmittalFile f) { if (!dependents.Contains(f)) dependents.Add(f); }
    }

    public class TransmittalFilesGraph
    {
        internal readonly TransmittalFile root = new TransmittalFile("");
        internal readonly Dictionary<string, TransmittalFile> files = new Dictionary<string, TransmittalFile>(StringComparer.OrdinalIgnoreCase);
        // The root stands above the added drawings, as in eTransmit; its source path is empty.
        public TransmittalFile getRoot() => root;
    }

    public class TransmittalOperation
    {
        readonly TransmittalFilesGraph graph = new TransmittalFilesGraph();

        public TransmittalFilesGraph graphInterfacePtr() => graph;

        public AddFileReturnVal addDrawingFile(string fullpathname, out TransmittalFile ppIAddedFile)
        {
            ppIAddedFile = null;
            if (string.IsNullOrEmpty(fullpathname)) return AddFileReturnVal.eFileNotAddedBadArg;
            string path = Path.GetFullPath(fullpathname);
            if (graph.files.TryGetValue(path, out ppIAddedFile)) return AddFileReturnVal.eFileAlreadyAdded;
            if (!File.Exists(path)) return AddFileReturnVal.eFileNotAdded;
            ppIAddedFile = Add(path);
            graph.root.Add(ppIAddedFile);
            return AddFileReturnVal.eFileAdded;
        }

        // A file node and, for a readable drawing, its dependents (each file once, so xref cycles end).
        TransmittalFile Add(string path)
        {
            var file = new TransmittalFile(path);
            graph.files[path] = file;
            using (var db = new Database(false, true))
            {
                try { db.ReadDwgFile(path, FileShare.Read, true, ""); }
                catch (Autodesk.AutoCAD.Runtime.Exception) { return file; }
                string dir = Path.GetDirectoryName(path);
                using (var t = db.TransactionManager.StartOpenCloseTransaction())
                {
                    foreach (ObjectId id in (BlockTable)t.GetObject(db.BlockTableId, OpenMode.ForRead))
                    {
                        var b = (BlockTableRecord)t.GetObject(id, OpenMode.ForRead);
                        if (!b.IsFromExternalReference) continue;
                        string x = Path.GetFullPath(Path.Combine(dir, b.PathName.Replace('\\', Path.DirectorySeparatorChar)));
                        file.Add(graph.files.TryGetValue(x, out var known) ? known : File.Exists(x) ? Add(x) : Leaf(b.PathName));
                    }
                }
            }
            return file;
        }

        TransmittalFile Leaf(string path)
        {
            if (!graph.files.TryGetValue(path, out var f)) graph.files[path] = f = new TransmittalFile(path);
            return f;
        }
    }
}
