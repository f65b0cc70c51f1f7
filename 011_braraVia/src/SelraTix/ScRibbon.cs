/*
 * Reads and changes the state of the ribbon control held by RibbonServices: the active tab, tab
 * visibility and lists of tab names. Tabs are identified by the name from GetTabName and compared
 * case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Windows;

namespace braraVia.SelraTix
{
  public static class ScRibbon
  {
    /// <summary>
    /// Falls back from Name to Title to Id and returns an empty string when all three are null, so
    /// callers can upper-case the result without a null check.
    /// </summary>
    private static string GetTabName(RibbonTab oTab)
    {
      var sResult = "";
      if (oTab.Name != null)
        sResult = oTab.Name;
      else if (oTab.Title != null)
        sResult = oTab.Title;
      else if (oTab.Id != null)
        sResult = oTab.Id;
      return sResult;
    }

    /// <summary>
    /// When no palette set or control exists yet, the palette set is created first and its control
    /// is returned.
    /// </summary>
    private static RibbonControl GetRibbonControl()
    {
      if (RibbonServices.RibbonPaletteSet != null && RibbonServices.RibbonPaletteSet.RibbonControl != null)
        return RibbonServices.RibbonPaletteSet.RibbonControl;
      RibbonServices.CreateRibbonPaletteSet();
      var oRPS = RibbonServices.RibbonPaletteSet;
      var oRibbon = oRPS.RibbonControl;
      return oRibbon;
    }

    public static string ActiveTab
    {
      get
      {
        var oRibbon = GetRibbonControl();
        if (oRibbon != null && oRibbon.ActiveTab != null)
          return GetTabName(oRibbon.ActiveTab);
        else
        {
          return null;
        }
      }
      set
      {
        var oRibbon = GetRibbonControl();
        if (oRibbon != null)
        {
          // The first case-insensitive match wins. An unknown name leaves the active tab
          // unchanged.
          var oActive = oRibbon.Tabs.FirstOrDefault(oTab => GetTabName(oTab).ToUpper() == value.ToUpper());
          if (oActive != null)
            oRibbon.ActiveTab = oActive;
        }
      }
    }

    public static bool Activate(string strTabName)
    {
      bool bResult = false;
      strTabName = strTabName.ToUpper();
      var oRibbon = GetRibbonControl();
      if (oRibbon != null)
      {
        var oTab = oRibbon.Tabs.FirstOrDefault(oItem => GetTabName(oItem).ToUpper() == strTabName);
        if (oTab == null)
          return false;
        // A tab that is already active returns true without any change. A hidden tab is made
        // visible before it is activated.
        if (oTab.Equals(oRibbon.ActiveTab))
          return true;
        bResult = true;
        if (!oTab.IsVisible)
          oTab.IsVisible = true;
        oRibbon.ActiveTab = oTab;
      }
      return bResult;
    }

    public static List<string> GetList()
    {
      List<string> lstResult = new List<string>();
      var oRibbon = GetRibbonControl();
      if (oRibbon != null)
      {
        foreach (RibbonTab item in oRibbon.Tabs)
          lstResult.Add(GetTabName(item));
      }
      return lstResult;
    }

    public static List<string> GetList(bool isVisible)
    {
      List<string> lstResult = new List<string>();
      var oRibbon = GetRibbonControl();
      if (oRibbon != null)
      {
        // Keeps tabs whose IsVisible equals the argument, so true lists visible tabs and false
        // lists hidden ones.
        foreach (RibbonTab item in oRibbon.Tabs)
          if (item.IsVisible == isVisible)
            lstResult.Add(GetTabName(item));
      }
      return lstResult;
    }

    /// <summary>
    /// True when any tab name matches, ignoring case. False also when no ribbon control exists.
    /// </summary>
    public static bool OnRibbonControl(string strTabName)
    {
      strTabName = strTabName.ToUpper();
      var oRibbon = GetRibbonControl();
      var bOnRibbon = oRibbon != null && oRibbon.Tabs.Any(oItem => GetTabName(oItem).ToUpper() == strTabName);
      return bOnRibbon;
    }
  }
}
