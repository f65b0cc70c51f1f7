using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  // 011 menu and ribbon extension, from the AutoCAD host stand-in: its main CUI (MENUNAME from HKCU ...\General MenuFile,
  // written with the host's default), the product's CUI in <DataDir>/MNU loaded with CUILOAD, the ribbon printed by RIBBON.
  public class BraraViaMenuTests : IDisposable
  {
    const string Prof = @"Software\Autodesk\AutoCAD\R18.0\ACAD-8001:409\Profiles", Sc = @"Software\Wow6432Node\braraVia\SelraTix\SelraTix18";
    readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "menu" + Guid.NewGuid().ToString("N"), "MNU")).Parent.FullName;
    readonly bool _prof;

    public BraraViaMenuTests()
    {
      using (var k = Registry.CurrentUser.OpenSubKey(Prof)) _prof = k != null;
      using (var k = Registry.CurrentUser.CreateSubKey(Prof + @"\<<Unnamed Profile>>\General")) k.SetValue("MenuFile", Path.Combine(_dir, "acad"));
      using (var k = Registry.LocalMachine.CreateSubKey(Sc)) k.SetValue("DataDir", _dir);
    }

    public void Dispose()
    {
      if (_prof) using (var k = Registry.CurrentUser.OpenSubKey(Prof + @"\<<Unnamed Profile>>\General", true)) k.DeleteValue("MenuFile");
      else Registry.CurrentUser.DeleteSubKeyTree(Prof, false);
      Registry.LocalMachine.DeleteSubKeyTree(Sc, false);
      Directory.Delete(_dir, true);
    }

    // The product's CUI: tab MFL_SELRATIX (panels Objekte and the layout panel Plan) with the given DefaultDisplay, and a
    // tab MFL_ALT that loading adds to the workspaces.
    string Host(string ld, string display, params string[] lines)
    {
      string mnu = Path.Combine(_dir, "MNU", "SelraTix.cuix");
      File.WriteAllText(mnu, "<CustomizationSection MenuGroup='SELRATIX'><RibbonTab Id='MFL_SELRATIX' Text='SelraTix' DefaultDisplay='" + display +
        "'><RibbonPanel Id='MFG_OBJEKTE' Text='Objekte' /><RibbonPanel Id='MFG_LAYOUT' Text='Plan' /></RibbonTab><RibbonTab Id='MFL_ALT' Text='Alt' /></CustomizationSection>");
      return AcadHost.Run(_dir, ld, new[] { "CUILOAD " + mnu }.Concat(lines).ToArray());
    }

    // Asked for before the first Idle (NETLOAD and the call on one line), the rebuild is queued (T) and done at that Idle.
    [Fact]
    public void Idle_RunsRibbonWorkAskedBefore()
    {
      string o = Host("", "VisibleHidden", "(command \"NETLOAD\" \"braraVia.dll\")(selratix_menu_ribbons_regen)(command \"RIBBON\")", "RIBBON");
      int queued = o.IndexOf("\nT\n* Home"), done = o.IndexOf("SelraTix [SELRATIX.MFL_SELRATIX]: Objekte, Plan");
      Assert.True(queued > 0 && done > o.IndexOf("Command: RIBBON", queued), o);
    }

    // Asked for by the LISP function before the first Idle, the layout panel is queued (T) and added at that Idle. Known
    // fault: the call gave nil and the panel was never added.
    [Fact]
    public void Idle_PutsLayoutPanelAskedBefore()
    {
      string o = Host("", "AddedToWorkspace", "(command \"NETLOAD\" \"braraVia.dll\")(selratix_menu_ribbon_layout)(command \"RIBBON\")", "RIBBON");
      int queued = o.IndexOf("\nT\n* Home"), done = o.IndexOf("[ACAD.RBN_LayoutTools] (hidden): Layout, Layout Viewports, Plan\n");
      Assert.True(queued > 0 && done > o.IndexOf("Command: RIBBON", queued), o);
    }

    // The panel joins the host's layout tab once; a second call finds it there and gives T as well.
    [Fact]
    public void ScRibbonLayout_PutsLayoutPanelIntoHostLayoutTab()
    {
      string o = Host("/ld braraVia.dll", "AddedToWorkspace", "ScRibbonLayout", "RIBBON", "(selratix_menu_ribbon_layout)", "(selratix_menu_ribbon_layout 1)");
      Assert.Contains("[ACAD.RBN_LayoutTools] (hidden): Layout, Layout Viewports, Plan\n", o);
      Assert.Contains("(selratix_menu_ribbon_layout)\nT\n", o);
      Assert.Contains("(selratix_menu_ribbon_layout 1)\nnil", o);
    }

    // The product's tabs in the current workspace are replaced by its VisibleHidden ones, the main CUI saved and reloaded.
    [Fact]
    public void ScRibbons_RebuildsProductTabsAndReloadsCui()
    {
      string o = Host("/ld braraVia.dll", "VisibleHidden", "ScRibbons", "RIBBON", "(selratix_menu_ribbons_regen)");
      Assert.Contains("Enter name of customization file to load: " + Path.Combine(_dir, "acad.cuix"), o);
      Assert.Contains("  SelraTix [SELRATIX.MFL_SELRATIX]: Objekte, Plan\nCommand: (selratix_menu_ribbons_regen)\nT", o);
      Assert.DoesNotContain("MFL_ALT]", o);
      Assert.Contains("<RibbonTab MenuGroup=\"SELRATIX\" Id=\"MFL_SELRATIX\" Show=\"true\" />", File.ReadAllText(Path.Combine(_dir, "acad.cuix")));
    }

    [Fact]
    public void MenuGroupAndFile_NameTheProductMenu()
    {
      string o = Host("/ld braraVia.dll", "AddedToWorkspace", "(selratix_menu_menugroup)", "(selratix_menu_file)", "(selratix_menu_file 1)");
      Assert.Contains("(selratix_menu_menugroup)\n\"SELRATIX\"", o);
      Assert.Contains("(selratix_menu_file)\n\"" + Path.Combine(_dir, "MNU", "SelraTix.cuix") + "\"", o);
      Assert.Contains("(selratix_menu_file 1)\nnil", o);
    }

    // An empty name activates the product's tab; a hidden tab is shown; an unknown one gives nil.
    [Fact]
    public void RibbonActiveTab_GetsAndSwitches()
    {
      string o = Host("/ld braraVia.dll", "AddedToWorkspace", "(selratix_menu_ribbon_activetab)", "(selratix_menu_ribbon_activetab \"\")",
        "(selratix_menu_ribbon_activetab \"Nix\")", "(selratix_menu_ribbon_activetab \"layout\")", "RIBBON");
      Assert.Contains("activetab)\n\"Home\"", o);
      Assert.Contains("activetab \"\")\n\"SelraTix\"", o);
      Assert.Contains("activetab \"Nix\")\nnil", o);
      Assert.Contains("\n* Layout [ACAD.RBN_LayoutTools]: ", o);
    }

    [Fact]
    public void RibbonsList_AllVisibleOrHidden()
    {
      string o = Host("/ld braraVia.dll", "AddedToWorkspace", "(selratix_menu_ribbons_list)", "(selratix_menu_ribbons_list nil)", "(selratix_menu_ribbons_list T)", "(selratix_menu_ribbons_list 1)");
      Assert.Contains("list)\n(\"Home\" \"Insert\" \"Annotate\" \"View\" \"Manage\" \"Output\" \"Layout\" \"SelraTix\" \"Alt\")", o);
      Assert.Contains("list nil)\n(\"Layout\")", o);
      Assert.Contains("list T)\n(\"Home\" \"Insert\" \"Annotate\" \"View\" \"Manage\" \"Output\" \"SelraTix\" \"Alt\")", o);
      Assert.Contains("list 1)\nnil", o);
    }
  }
}
