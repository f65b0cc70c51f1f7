// Stand-in for the AutoCAD .NET API (AcCui): customization sections with workspaces and ribbon tab sources, in memory.
// Reading CUIx files is not supported by the stand-in: opening one throws, a missing one throws FileNotFoundException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.Customization
{
    public enum DefaultDisplay { AddedToWorkspace = 0, NotAddedToWorkspace = 1, VisibleHidden = 2 }

    public class CustomizationSection
    {
        public CustomizationSection() { MenuGroup = new MenuGroup(""); }
        public CustomizationSection(string fileName) : this(fileName, null) { }
        public CustomizationSection(string fileName, string menuGroupName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("Customization file not found", fileName);
            throw new NotSupportedException("The AutoCAD stand-in cannot read CUIx files: " + fileName);
        }
        public MenuGroup MenuGroup { get; }
        public string MenuGroupName => MenuGroup.Name;
        public WorkspaceCollection Workspaces { get; } = new WorkspaceCollection();
        public bool IsModified => Workspaces.Any(w => w.WorkspaceRibbonRoot.WorkspaceTabs.Modified);
        public string CUIFileName { get; private set; } = "";
        public bool Save() => throw new NotSupportedException("The AutoCAD stand-in cannot write CUIx files");
    }

    public class MenuGroup
    {
        internal MenuGroup(string name) { Name = name; }
        public string Name { get; set; }
        public RibbonRoot RibbonRoot { get; } = new RibbonRoot();
    }

    public class RibbonRoot
    {
        public List<RibbonTabSource> RibbonTabSources { get; } = new List<RibbonTabSource>();
    }

    public class RibbonTabSource
    {
        public string ElementID { get; set; } = "";
        public string Text { get; set; } = "";
        public string MenuGroupName { get; set; } = "";
        public DefaultDisplay DefaultDisplay { get; set; }
    }

    public class WorkspaceCollection : IEnumerable<Workspace>
    {
        readonly List<Workspace> l = new List<Workspace>();
        public int Count => l.Count;
        public Workspace this[int index] => l[index];
        public int IndexOfWorkspaceName(string name) => l.FindIndex(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase));
        public IEnumerator<Workspace> GetEnumerator() => l.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => l.GetEnumerator();
    }

    public class Workspace
    {
        public string Name { get; set; } = "";
        public WSRibbonRoot WorkspaceRibbonRoot { get; } = new WSRibbonRoot();
    }

    public class WSRibbonRoot
    {
        public WSRibbonTabSourceReferenceCollection WorkspaceTabs { get; } = new WSRibbonTabSourceReferenceCollection();
    }

    public class WSRibbonTabSourceReferenceCollection : IEnumerable
    {
        readonly List<WSRibbonTabSourceReference> l = new List<WSRibbonTabSourceReference>();
        internal bool Modified;
        public int Count => l.Count;
        public void Add(WSRibbonTabSourceReference item) { l.Add(item); Modified = true; }
        public bool Remove(WSRibbonTabSourceReference item) => Modified |= l.Remove(item);
        public IEnumerator GetEnumerator() => l.GetEnumerator();
    }

    public class WSRibbonTabSourceReference
    {
        public string MenuGroup { get; set; } = "";
        public string TabId { get; set; } = "";
        public WSRibbonRoot Parent { get; private set; }
        public void SetParent(WSRibbonRoot parent) => Parent = parent;
        public static WSRibbonTabSourceReference Create(RibbonTabSource source) => new WSRibbonTabSourceReference { MenuGroup = source.MenuGroupName, TabId = source.ElementID };
    }
}
