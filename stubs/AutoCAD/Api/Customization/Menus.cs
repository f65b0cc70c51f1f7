// Stand-in for the AutoCAD host's menu handling: the customization files loaded in the session, the ribbon made from them,
// and the commands that work on them (added to the host's built-in commands by stubs/AutoCAD/Host).
// - The main customization file is MENUNAME + ".cuix". MENUNAME comes from where AutoCAD keeps it, HKCU <product key>\Profiles\
//   <profile>\General value "MenuFile" (the path without extension); without it, Support/acad beside this assembly. A missing
//   main file is written with the host's default (DefaultMain below).
// - The main file and the partial files it names are loaded on first use. CUILOAD loads a file; one that is not the main file
//   is a partial file: it joins the main file's list and, the first time, its tabs marked AddedToWorkspace are added to every
//   workspace of the main file. CUIUNLOAD unloads a menu group (a partial one leaves the main file's list).
// - The ribbon holds the tabs of the workspace WSCURRENT of the main file that a loaded menu group has, with the id
//   <menu group>.<tab id> and the tab's text as title; a tab the workspace does not show is there with IsVisible false.
// - Commands: CUILOAD file, CUIUNLOAD group, WSCURRENT name (switches the workspace), RIBBON (prints the ribbon: a line per
//   tab, "*" marking the active one, with its panels), and each system variable that can be set, typed as a command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;
using Microsoft.Win32;

namespace Autodesk.AutoCAD.Customization
{
    internal static class Menus
    {
        // The host's main customization file: menu group ACAD, the workspace "2D Drafting & Annotation" with the standard tabs
        // (the Layout tab is contextual: hidden until a layout is current) and "AutoCAD Classic" without ribbon tabs.
        const string DefaultMain = @"<CustomizationSection MenuGroup=""ACAD"">
  <RibbonTab Id=""ID_TabHome"" Text=""Home""><RibbonPanel Id=""ID_PanelDraw"" Text=""Draw"" /><RibbonPanel Id=""ID_PanelModify"" Text=""Modify"" /><RibbonPanel Id=""ID_PanelLayers"" Text=""Layers"" /></RibbonTab>
  <RibbonTab Id=""ID_TabInsert"" Text=""Insert""><RibbonPanel Id=""ID_PanelBlock"" Text=""Block"" /><RibbonPanel Id=""ID_PanelReference"" Text=""Reference"" /></RibbonTab>
  <RibbonTab Id=""ID_TabAnnotate"" Text=""Annotate""><RibbonPanel Id=""ID_PanelText"" Text=""Text"" /><RibbonPanel Id=""ID_PanelDimensions"" Text=""Dimensions"" /></RibbonTab>
  <RibbonTab Id=""ID_TabView"" Text=""View""><RibbonPanel Id=""ID_PanelNavigate"" Text=""Navigate"" /><RibbonPanel Id=""ID_PanelViewports"" Text=""Viewports"" /></RibbonTab>
  <RibbonTab Id=""ID_TabManage"" Text=""Manage""><RibbonPanel Id=""ID_PanelCustomization"" Text=""Customization"" /><RibbonPanel Id=""ID_PanelApplications"" Text=""Applications"" /></RibbonTab>
  <RibbonTab Id=""ID_TabOutput"" Text=""Output""><RibbonPanel Id=""ID_PanelPlot"" Text=""Plot"" /><RibbonPanel Id=""ID_PanelPublish"" Text=""Publish"" /></RibbonTab>
  <RibbonTab Id=""RBN_LayoutTools"" Text=""Layout""><RibbonPanel Id=""ID_PanelLayout"" Text=""Layout"" /><RibbonPanel Id=""ID_PanelLayoutViewports"" Text=""Layout Viewports"" /></RibbonTab>
  <Workspace Name=""2D Drafting &amp; Annotation"">
    <RibbonTab MenuGroup=""ACAD"" Id=""ID_TabHome"" /><RibbonTab MenuGroup=""ACAD"" Id=""ID_TabInsert"" /><RibbonTab MenuGroup=""ACAD"" Id=""ID_TabAnnotate"" />
    <RibbonTab MenuGroup=""ACAD"" Id=""ID_TabView"" /><RibbonTab MenuGroup=""ACAD"" Id=""ID_TabManage"" /><RibbonTab MenuGroup=""ACAD"" Id=""ID_TabOutput"" />
    <RibbonTab MenuGroup=""ACAD"" Id=""RBN_LayoutTools"" Show=""false"" />
  </Workspace>
  <Workspace Name=""AutoCAD Classic"" />
</CustomizationSection>";

        static List<CustomizationSection> loaded;

        internal static string MenuFile(object profile)
        {
            string key = HostApplicationServices.Current.RegistryProductRootKey + "\\Profiles\\" + profile + "\\General";
            using (var k = Registry.CurrentUser.OpenSubKey(key))
                return k?.GetValue("MenuFile") as string ?? Path.Combine(Path.GetDirectoryName(typeof(Menus).Assembly.Location), "Support", "acad");
        }

        static string MainFile => Path.GetFullPath(Application.GetSystemVariable("MENUNAME") + ".cuix");
        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        static List<CustomizationSection> Loaded
        {
            get
            {
                if (loaded == null) { loaded = new List<CustomizationSection>(); Load(MainFile); }
                return loaded;
            }
        }
        static CustomizationSection Main => Loaded.FirstOrDefault(s => s.CUIFileName == MainFile);

        internal static void Load(string file)
        {
            file = Path.GetFullPath(file);
            var main = Main;
            if (file == MainFile && !File.Exists(file))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, DefaultMain);
            }
            var cs = new CustomizationSection(file);
            if (loaded.Any(s => Same(s.MenuGroupName, cs.MenuGroupName)))
            {
                Console.Write("\nCustomization group \"" + cs.MenuGroupName + "\" is already loaded.");
                return;
            }
            loaded.Add(cs);
            if (file == MainFile)
            {
                foreach (var p in cs.PartialCuiFiles.Where(File.Exists))
                    if (!loaded.Any(s => s.CUIFileName == Path.GetFullPath(p))) Load(p);
            }
            else if (main != null && !main.PartialCuiFiles.Contains(file))
            {
                main.PartialCuiFiles.Add(file);
                foreach (var t in cs.MenuGroup.RibbonRoot.RibbonTabSources.Where(t => t.DefaultDisplay == DefaultDisplay.AddedToWorkspace))
                    foreach (var w in main.Workspaces) w.WorkspaceRibbonRoot.WorkspaceTabs.Add(WSRibbonTabSourceReference.Create(t));
                main.Save();
            }
            Build(null);
        }

        internal static void Unload(string group)
        {
            var cs = Loaded.FirstOrDefault(s => Same(s.MenuGroupName, group));
            if (cs == null)
            {
                Console.Write("\nCustomization group \"" + group + "\" is not loaded.");
                return;
            }
            var main = Main;
            loaded.Remove(cs);
            if (main != null && main != cs && main.PartialCuiFiles.Remove(cs.CUIFileName)) main.Save();
            Build(null);
        }

        // Makes the ribbon's tabs anew from the current workspace; the active tab stays active if it is still there.
        internal static void Build(RibbonControl ribbon)
        {
            ribbon = ribbon ?? RibbonServices.RibbonPaletteSet?.RibbonControl;
            if (ribbon == null) return;
            var main = Main; // loads the main CUI on first use, which builds the ribbon itself
            string active = ribbon.ActiveTab?.Id;
            ribbon.ActiveTab = null;
            ribbon.Tabs.Clear();
            int n = main?.Workspaces.IndexOfWorkspaceName(Application.GetSystemVariable("WSCURRENT") as string) ?? -1;
            if (n >= 0)
                foreach (WSRibbonTabSourceReference w in main.Workspaces[n].WorkspaceRibbonRoot.WorkspaceTabs)
                {
                    var t = loaded.Where(s => Same(s.MenuGroupName, w.MenuGroup)).SelectMany(s => s.MenuGroup.RibbonRoot.RibbonTabSources).FirstOrDefault(s => Same(s.ElementID, w.TabId));
                    if (t == null) continue;
                    var tab = new RibbonTab { Id = t.MenuGroupName + "." + t.ElementID, Title = t.Text, IsVisible = w.Show };
                    foreach (var p in t.Panels) tab.Panels.Add(new RibbonPanel { Source = new Autodesk.Windows.RibbonPanelSource { Id = p.ElementID, Title = p.Text } });
                    ribbon.Tabs.Add(tab);
                }
            ribbon.ActiveTab = ribbon.FindTab(active) ?? ribbon.Tabs.FirstOrDefault(t => t.IsVisible);
        }

        // ask: the host's prompt (null for an empty answer).
        internal static void AddCommands(IDictionary<string, Action> builtins, Func<string, string> ask)
        {
            foreach (var v in SystemVariables.All.Values.Where(d => !d.ReadOnly && !builtins.ContainsKey(d.Name)).ToList())
            {
                string name = v.Name;
                builtins[name] = () => { string s = ask("Enter new value for " + name + " <" + SystemVariables.Get(name) + ">: "); if (s != null) SystemVariables.Set(name, s); };
            }
            builtins["WSCURRENT"] = () =>
            {
                string s = ask("Enter new value for WSCURRENT <" + Application.GetSystemVariable("WSCURRENT") + ">: ");
                if (s == null) return;
                if ((Main?.Workspaces.IndexOfWorkspaceName(s) ?? -1) < 0) Console.Write("\nWorkspace \"" + s + "\" not found.");
                else
                {
                    Application.SetSystemVariable("WSCURRENT", Main.Workspaces[Main.Workspaces.IndexOfWorkspaceName(s)].Name);
                    Build(null);
                }
            };
            builtins["CUILOAD"] = () => { string f = ask("Enter name of customization file to load: "); if (f != null) Load(f); };
            builtins["CUIUNLOAD"] = () => { string g = ask("Enter name of customization group to unload: "); if (g != null) Unload(g); };
            builtins["RIBBON"] = () =>
            {
                foreach (var t in ComponentManager.Ribbon.Tabs)
                    Console.Write("\n" + (t.IsActive ? "* " : "  ") + t.Title + " [" + t.Id + "]" + (t.IsVisible ? "" : " (hidden)") + ": " + string.Join(", ", t.Panels.Select(p => p.Source?.Title)));
            };
        }
    }
}
