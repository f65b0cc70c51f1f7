/*
 * Changes the AutoCAD ribbon for the product in two ways. AppendLayoutGroup moves the product's
 * layout panel onto a built-in layout or output tab at runtime. ReAppendRibbons edits the main
 * customisation file so the current workspace again references the product's tabs, then saves and
 * reloads it through SaveMainCUI. While _IsInit is false, both only set a flag in ScMenuExtension
 * and return true, leaving the real work to its first Idle event. Exceptions inside either are
 * caught and yield false.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace braraVia.SelraTix
{
  public static class ScMenu
  {
    private const string MnuExtension = ".cuix";

    /// <summary>
    /// Saves the section, then queues commands that unload and reload the menu group and switch
    /// back to workspace sWS. The queued strings run after this code returns. So FILEDIA and
    /// CMDECHO are set to 0 here for those prompts, and the queued commands restore them: FILEDIA
    /// inside the CUILOAD line, CMDECHO last. A trailing space or newline ends each input like
    /// Enter.
    /// </summary>
    private static void SaveMainCUI(CustomizationSection oAcadCust, string sWS)
    {
      oAcadCust.Save();
      var cuifilename = oAcadCust.CUIFileName;
      var filedia = Application.GetSystemVariable("FILEDIA");
      Application.SetSystemVariable("FILEDIA", 0);
      var cmdecho = Application.GetSystemVariable("CMDECHO");
      Application.SetSystemVariable("CMDECHO", 0);
      var doc = Application.DocumentManager.MdiActiveDocument;
      doc.SendStringToExecute($"_CUIUNLOAD {oAcadCust.MenuGroupName} ", false, false, false);
      doc.SendStringToExecute($"_CUILOAD \"{cuifilename}\" FILEDIA {filedia} ", false, false, false);
      var s = $"WSCURRENT {sWS}\n";
      doc.SendStringToExecute(s, false, false, false);
      doc.SendStringToExecute($"CMDECHO {cmdecho} ", false, false, false);
    }

    public static string MainMenuFile { get => $"{Application.GetSystemVariable("MENUNAME")}{MnuExtension}"; }

    public static string ProductMenuFile
    {
      get
      {
        // The directory is used as a prefix without adding a separator, so it must end in one.
        var strAcadPath = ScProduct.GetDir("MNU");
        var strAlias = $"{braraVia.Properties.Version.Name}{MnuExtension}";
        return $"{strAcadPath}{strAlias}";
      }
    }

    public static string ProductMenuGroupName { get => braraVia.Properties.Version.Name.ToUpper(); }

    /// <summary>
    /// Ribbon-Gruppe "Layout" in bestehende Tab integrieren
    /// </summary>
    public static bool AppendLayoutGroup()
    {
      bool bResult = false;
      if (braraVia.ScMenuExtension._IsInit)
      {
        try
        {
          RibbonControl oRibbon = ComponentManager.Ribbon;
          RibbonTabCollection oTabs = oRibbon.Tabs;
          RibbonTab oSelraTixTab = oRibbon.FindTab("SELRATIX.MFL_SELRATIX");
          if (oSelraTixTab != null)
          {
            RibbonPanel oPanelCAD = null;
            if (oSelraTixTab.Panels.Count == 0)
            {
              // Panels muessen "initialisiert" werden - ansonsten ist Panel.FindPanel() immer null
              RibbonTab oTmp = oRibbon.ActiveTab;
              oRibbon.ActiveTab = oSelraTixTab;
              oRibbon.ActiveTab = oTmp;
            }
            oPanelCAD = oSelraTixTab.FindPanel("MFG_LAYOUT");
            if (oPanelCAD != null)
            {
              RibbonTab oCADTab = null;
              // Target tabs are tried in this order and the first one found is used. If none
              // exists, nothing is moved and false is returned.
              oCADTab = oRibbon.FindTab("ACAD.RBN_LayoutTools");
              if (oCADTab == null) oCADTab = oRibbon.FindTab("CIVIL.RBN_LayoutTools");
              if (oCADTab == null) oCADTab = oRibbon.FindTab("CIVIL.ID_Civil3DOutput");
              if (oCADTab == null) oCADTab = oRibbon.FindTab("ACAD.ID_TabOutput");
              if (oCADTab != null)
              {
                if (oCADTab.Panels.Count == 0)
                {
                  // Panels muessen "initialisiert" werden - ansonsten ist Panel.FindPanel() immer null
                  RibbonTab oTmp = oRibbon.ActiveTab;
                  oRibbon.ActiveTab = oCADTab;
                  oRibbon.ActiveTab = oTmp;
                }
                // The same panel object is added to the built-in tab. The Contains check keeps
                // repeated calls from adding it twice, and the result is also true when it was
                // already there.
                if (!oCADTab.Panels.Contains(oPanelCAD))
                  oCADTab.Panels.Add(oPanelCAD);
                bResult = true;
              }
            }
          }
        }
        catch (Exception)
        {
        }
      }
      else
        bResult = ScMenuExtension._AppendLayoutBatch = true;
      return bResult;
    }

    public static bool ReAppendRibbons()
    {
      bool bResult = false;
      if (braraVia.ScMenuExtension._IsInit)
      {
        try
        {
          var sMnu = ProductMenuGroupName.ToUpper();
          var sWS = $"{Application.GetSystemVariable("WSCURRENT")}";
          var oSec = new CustomizationSection(MainMenuFile);
          var nWS = oSec.Workspaces.IndexOfWorkspaceName(sWS);
          if (nWS >= 0)
          {
            var oWS = oSec.Workspaces[nWS];
            var oRoot = oWS.WorkspaceRibbonRoot;
            var oTabs = oRoot.WorkspaceTabs;
            // Matching references are collected first and removed afterwards, because removing
            // inside the foreach would change the collection being enumerated.
            var lstTabsOld = new System.Collections.Generic.List<WSRibbonTabSourceReference>();
            foreach (WSRibbonTabSourceReference item in oTabs)
              if (item.MenuGroup.ToUpper() == sMnu)
                lstTabsOld.Add(item);
            if (lstTabsOld.Count > 0)
              foreach (var item in lstTabsOld)
                oTabs.Remove(item);
            // The list is reused to hold the new references.
            lstTabsOld.Clear();
            var oSecNew = new CustomizationSection(ProductMenuFile, sMnu);
            var oTabsNew = oSecNew.MenuGroup.RibbonRoot.RibbonTabSources;
            foreach (RibbonTabSource item in oTabsNew)
              if (item.DefaultDisplay == DefaultDisplay.VisibleHidden)
              {
                var itemNew = WSRibbonTabSourceReference.Create(item);
                lstTabsOld.Add(itemNew);
              }
            if (lstTabsOld.Count > 0)
            {
              foreach (var item in lstTabsOld)
              {
                item.SetParent(oRoot);
                oTabs.Add(item);
              }
              bResult = true;
            }
            // The file is saved and reloaded only when the section reports changes, independently
            // of bResult.
            if (oSec.IsModified)
              SaveMainCUI(oSec, sWS);
          }
        }
        catch (Exception)
        {
        }
      }
      else
        bResult = ScMenuExtension._ReAppendTabs = true;
      return bResult;
    }
  }
}
