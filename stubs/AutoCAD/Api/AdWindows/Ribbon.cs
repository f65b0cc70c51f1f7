// Stand-in for the AutoCAD .NET API (AdWindows, AcWindows): the ribbon as an in-memory model of tabs and panels.
// The host shows the ribbon from the start: it is made on first use, with the tabs of the current workspace of the loaded
// customization files (see Customization/Menus.cs), and made anew when they or the workspace change.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        static RibbonControl ribbon;
        public static RibbonControl Ribbon
        {
            get { if (ribbon == null) Autodesk.AutoCAD.Ribbon.RibbonServices.CreateRibbonPaletteSet(); return ribbon; }
            internal set => ribbon = value;
        }
    }

    public class RibbonControl
    {
        RibbonTab active;
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
        public RibbonTab ActiveTab
        {
            get => active;
            set { if (value != null && !Tabs.Contains(value)) throw new ArgumentException("Tab is not on the ribbon"); if (active != null) active.IsActive = false; active = value; if (value != null) value.IsActive = true; }
        }
        public RibbonTab FindTab(string id) => Tabs.FirstOrDefault(t => string.Equals(t.Id, id, StringComparison.OrdinalIgnoreCase));
    }

    public class RibbonTabCollection : ObservableCollection<RibbonTab> { }
    public class RibbonPanelCollection : ObservableCollection<RibbonPanel> { }

    public class RibbonTab
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsActive { get; set; }
        public RibbonPanelCollection Panels { get; } = new RibbonPanelCollection();
        public RibbonPanel FindPanel(string id) => Panels.FirstOrDefault(p => string.Equals(p.Source?.Id, id, StringComparison.OrdinalIgnoreCase));
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
    }

    public class RibbonPanelSource
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
    }
}

namespace Autodesk.AutoCAD.Ribbon
{
    using Autodesk.Windows;

    public static class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; private set; }
        public static void CreateRibbonPaletteSet()
        {
            if (RibbonPaletteSet != null) return;
            RibbonPaletteSet = new RibbonPaletteSet();
            ComponentManager.Ribbon = RibbonPaletteSet.RibbonControl;
            Autodesk.AutoCAD.Customization.Menus.Build(RibbonPaletteSet.RibbonControl);
        }
    }

    public class RibbonPaletteSet
    {
        internal RibbonPaletteSet() { }
        public RibbonControl RibbonControl { get; } = new RibbonControl();
    }
}
