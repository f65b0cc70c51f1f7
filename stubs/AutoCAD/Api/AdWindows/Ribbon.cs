// Stand-in for the AutoCAD .NET API (AdWindows, AcWindows): the ribbon as an in-memory model of tabs and panels.
// The host has no menu file, so a newly created ribbon has no tabs until a plug-in adds them.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; internal set; }
    }

    public class RibbonControl
    {
        RibbonTab active;
        public RibbonTabCollection Tabs { get; } = new RibbonTabCollection();
        public RibbonTab ActiveTab
        {
            get => active;
            set { if (value != null && !Tabs.Contains(value)) throw new ArgumentException("Tab is not on the ribbon"); active = value; if (value != null) value.IsActive = true; }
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
        }
    }

    public class RibbonPaletteSet
    {
        internal RibbonPaletteSet() { }
        public RibbonControl RibbonControl { get; } = new RibbonControl();
    }
}
