// Stand-in for the AutoCAD Map 3D managed API (ManagedMapApi.dll, Autodesk.Gis.Map): the Map application of the
// session with its drive aliases and the active project's drawing set. Called members only.
// A drive alias names a folder; a drawing is attached by its alias path "ALIAS:\sub\file.dwg" (backslashes, one or
// more after the colon), which must resolve through a defined alias to an existing file, else MapException is thrown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Gis.Map.Project;

namespace Autodesk.Gis.Map
{
    public static class HostMapApplicationServices
    {
        public static MapApplication Application { get; } = new MapApplication();
    }

    public sealed class MapApplication
    {
        internal MapApplication() { Projects = new ProjectCollection(); }
        public ProjectCollection Projects { get; }
        public ProjectModel ActiveProject => Projects.Active;
        public Aliases Aliases { get; } = new Aliases();
    }

    public class MapException : Exception
    {
        public MapException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
        public int ErrorCode { get; }
    }
}

namespace Autodesk.Gis.Map.Project
{
    public sealed class ProjectCollection
    {
        internal readonly ProjectModel Active = new ProjectModel();
    }

    public sealed class ProjectModel
    {
        public DrawingSet DrawingSet { get; } = new DrawingSet();
    }

    public sealed class DriveAlias
    {
        internal DriveAlias(string name, string value) { Name = name; Value = value; }
        public string Name { get; }
        public string Value { get; }
    }

    public sealed class Aliases
    {
        readonly List<DriveAlias> list = new List<DriveAlias>();
        public int AliasesCount => list.Count;
        public DriveAlias this[int index] => list[index];

        public DriveAlias AddAlias(string name, string path)
        {
            if (string.IsNullOrEmpty(name) || list.Any(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
                throw new MapException(2001, "Invalid or duplicate alias name: " + name);
            var a = new DriveAlias(name, path);
            list.Add(a);
            return a;
        }

        public void RemoveAlias(string name)
        {
            if (list.RemoveAll(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) == 0)
                throw new MapException(2002, "Alias not defined: " + name);
        }

        // "ALIAS:\sub\file.dwg" to the file path under the alias's folder; null when the alias is not defined.
        internal string Resolve(string aliasPath)
        {
            int colon = aliasPath.IndexOf(':');
            var a = colon < 0 ? null : list.FirstOrDefault(x => x.Name.Equals(aliasPath.Substring(0, colon), StringComparison.OrdinalIgnoreCase));
            if (a == null) return null;
            var rest = aliasPath.Substring(colon + 1).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            return Path.Combine(new[] { a.Value }.Concat(rest).ToArray());
        }
    }

    public sealed class AttachedDrawing
    {
        internal AttachedDrawing(string aliasPath, string actualPath) { AliasPath = aliasPath; ActualPath = actualPath; }
        public string AliasPath { get; }
        public string ActualPath { get; }
    }

    public sealed class DrawingSet
    {
        readonly List<AttachedDrawing> direct = new List<AttachedDrawing>();
        public IReadOnlyList<AttachedDrawing> DirectAttachedDrawings => direct;

        public AttachedDrawing AttachDrawing(string aliasPath)
        {
            string path = HostMapApplicationServices.Application.Aliases.Resolve(aliasPath);
            if (path == null || !File.Exists(path)) throw new MapException(2002, "Cannot attach drawing " + aliasPath);
            if (direct.Any(d => d.ActualPath == path)) throw new MapException(2003, "Drawing already attached: " + aliasPath);
            var d = new AttachedDrawing(aliasPath, path);
            direct.Add(d);
            return d;
        }
    }
}
