// Stand-in for the AutoCAD .NET API (AcCui): customization files with their menu group, ribbon tabs (with their panels),
// workspaces and the partial files the main file names. A real CUIx file is a zip of XML parts; the stand-in reads and
// writes one plain XML file of the same content (a missing file throws FileNotFoundException):
//   <CustomizationSection MenuGroup="ACAD">
//     <PartialCuiFile>/path/to/partial.cuix</PartialCuiFile>
//     <RibbonTab Id="ID_TabHome" Text="Home" DefaultDisplay="AddedToWorkspace">
//       <RibbonPanel Id="ID_PanelDraw" Text="Draw" />
//     </RibbonTab>
//     <Workspace Name="2D Drafting &amp; Annotation">
//       <RibbonTab MenuGroup="ACAD" Id="ID_TabHome" Show="true" />
//     </Workspace>
//   </CustomizationSection>
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutoCAD.Customization
{
    public enum DefaultDisplay { AddedToWorkspace = 0, NotAddedToWorkspace = 1, VisibleHidden = 2 }

    public class CustomizationSection
    {
        // The paths of the partial customization files the main file loads.
        internal readonly List<string> PartialCuiFiles = new List<string>();
        internal bool modified;

        public CustomizationSection() { MenuGroup = new MenuGroup(""); }
        public CustomizationSection(string fileName) : this(fileName, null) { }
        // menuGroupName names the group when the file names none.
        public CustomizationSection(string fileName, string menuGroupName)
        {
            if (!File.Exists(fileName)) throw new FileNotFoundException("Customization file not found", fileName);
            CUIFileName = Path.GetFullPath(fileName);
            var root = XDocument.Load(CUIFileName).Root;
            MenuGroup = new MenuGroup((string)root.Attribute("MenuGroup") ?? menuGroupName ?? "");
            PartialCuiFiles.AddRange(root.Elements("PartialCuiFile").Select(e => e.Value));
            foreach (var t in root.Elements("RibbonTab"))
            {
                var tab = new RibbonTabSource { ElementID = (string)t.Attribute("Id"), Text = (string)t.Attribute("Text") ?? "", MenuGroupName = MenuGroupName };
                tab.DefaultDisplay = (DefaultDisplay)Enum.Parse(typeof(DefaultDisplay), (string)t.Attribute("DefaultDisplay") ?? "AddedToWorkspace");
                tab.Panels.AddRange(t.Elements("RibbonPanel").Select(p => new RibbonPanelSource { ElementID = (string)p.Attribute("Id"), Text = (string)p.Attribute("Text") ?? "" }));
                MenuGroup.RibbonRoot.RibbonTabSources.Add(tab);
            }
            foreach (var w in root.Elements("Workspace"))
            {
                var ws = new Workspace { Name = (string)w.Attribute("Name") };
                foreach (var r in w.Elements("RibbonTab"))
                    ws.WorkspaceRibbonRoot.WorkspaceTabs.Add(new WSRibbonTabSourceReference { MenuGroup = (string)r.Attribute("MenuGroup"), TabId = (string)r.Attribute("Id"), Show = (bool?)r.Attribute("Show") ?? true });
                ws.WorkspaceRibbonRoot.WorkspaceTabs.Modified = false;
                Workspaces.Add(ws);
            }
        }
        public MenuGroup MenuGroup { get; }
        public string MenuGroupName => MenuGroup.Name;
        public WorkspaceCollection Workspaces { get; } = new WorkspaceCollection();
        public bool IsModified => modified || Workspaces.Any(w => w.WorkspaceRibbonRoot.WorkspaceTabs.Modified);
        public string CUIFileName { get; private set; } = "";

        // Writes the section back to its file.
        public bool Save()
        {
            new XElement("CustomizationSection", new XAttribute("MenuGroup", MenuGroupName),
                PartialCuiFiles.Select(p => new XElement("PartialCuiFile", p)),
                MenuGroup.RibbonRoot.RibbonTabSources.Select(t => new XElement("RibbonTab", new XAttribute("Id", t.ElementID), new XAttribute("Text", t.Text), new XAttribute("DefaultDisplay", t.DefaultDisplay),
                    t.Panels.Select(p => new XElement("RibbonPanel", new XAttribute("Id", p.ElementID), new XAttribute("Text", p.Text))))),
                Workspaces.Select(w => new XElement("Workspace", new XAttribute("Name", w.Name),
                    w.WorkspaceRibbonRoot.WorkspaceTabs.Cast<WSRibbonTabSourceReference>().Select(r => new XElement("RibbonTab", new XAttribute("MenuGroup", r.MenuGroup), new XAttribute("Id", r.TabId), new XAttribute("Show", r.Show)))))
            ).Save(CUIFileName);
            modified = false;
            foreach (var w in Workspaces) w.WorkspaceRibbonRoot.WorkspaceTabs.Modified = false;
            return true;
        }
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
        internal readonly List<RibbonPanelSource> Panels = new List<RibbonPanelSource>();
        public string ElementID { get; set; } = "";
        public string Text { get; set; } = "";
        public string MenuGroupName { get; set; } = "";
        public DefaultDisplay DefaultDisplay { get; set; }
    }

    // A ribbon panel of a tab (in a CUIx file panels are kept beside the tabs and referenced by them).
    internal class RibbonPanelSource
    {
        public string ElementID = "", Text = "";
    }

    public class WorkspaceCollection : IEnumerable<Workspace>
    {
        readonly List<Workspace> l = new List<Workspace>();
        internal void Add(Workspace w) => l.Add(w);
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
        // Whether the tab is shown on the ribbon (a hidden tab is on the ribbon with IsVisible false).
        internal bool Show = true;
        public string MenuGroup { get; set; } = "";
        public string TabId { get; set; } = "";
        public WSRibbonRoot Parent { get; private set; }
        public void SetParent(WSRibbonRoot parent) => Parent = parent;
        public static WSRibbonTabSourceReference Create(RibbonTabSource source) => new WSRibbonTabSourceReference { MenuGroup = source.MenuGroupName, TabId = source.ElementID };
    }
}
