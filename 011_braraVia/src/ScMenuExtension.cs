/*
 * Exposes ribbon and menu helpers to AutoCAD as two commands and five LISP functions. Each LISP
 * function logs its call and then hands the work to ScMenu or ScRibbon. Ribbon changes requested
 * before the first Idle event do not run at once: ScMenu records them in the static flags here,
 * and that Idle event replays them. Each LISP function acts only on the argument shapes it checks
 * and returns nil (null or false) for anything else.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace braraVia
{
  public class ScMenuExtension : IExtensionApplication
  {
    /// <summary>
    /// Set by the first Idle event. Until then ScMenu only queues its work through the two flags
    /// below.
    /// </summary>
    internal static bool _IsInit = false;
    internal static bool _AppendLayoutBatch = false;
    internal static bool _ReAppendTabs = false;

    /// <summary>
    /// A null argument list is logged with the placeholder text instead of the buffer contents.
    /// </summary>
    private static void WriteLog(string strLisp, ResultBuffer rb)
    {
      braraVia.SelraTix.ScError.AddLisp(strLisp, (rb == null ? "<leer>" : rb.ToString()));
    }

    public void Initialize()
    {
      Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + braraVia.Properties.Version.Name + "-Menüfunktionen werden geladen...");
      // Ribbon work waits for the first Idle event. The handler unsubscribes itself there, so it
      // runs only once per load.
      Application.Idle += new EventHandler(OnIdle);
    }

    private void OnIdle(object sender, EventArgs e)
    {
      // Must be set before the replay below. Otherwise ScMenu would still see the application as
      // uninitialised and only set the flags again, which are cleared right after, so the work
      // would be lost.
      _IsInit = true;
      Application.Idle -= OnIdle;
      if (_ReAppendTabs)
        braraVia.SelraTix.ScMenu.ReAppendRibbons();
      if (_AppendLayoutBatch)
        braraVia.SelraTix.ScMenu.AppendLayoutGroup();
      // The flags are cleared only after both replays, so each queued request runs at most once.
      _ReAppendTabs = false;
      _AppendLayoutBatch = false;
    }

    public void Terminate()
    {
    }

    [CommandMethod("ScRibbonLayout")]
    public static void CmdScScRibbonLayout()
    {
      // Does the same as calling the LISP function with no arguments.
      LispScMenuRibbonLayout(null);
    }

    [CommandMethod("ScRibbons")]
    public static void CmdScScRibbons()
    {
      braraVia.SelraTix.ScMenu.ReAppendRibbons();
      braraVia.SelraTix.ScMenu.AppendLayoutGroup();
    }

    [LispFunction("selratix_menu_menugroup")]
    public static string LispScMenuGroup(ResultBuffer rb)
    {
      WriteLog("selratix_menu_menugroup", rb);
      if (rb == null)
        return braraVia.SelraTix.ScMenu.ProductMenuGroupName;
      return null;
    }

    [LispFunction("selratix_menu_file")]
    public static string LispScMenuFile(ResultBuffer rb)
    {
      WriteLog("selratix_menu_file", rb);
      if (rb == null)
        return braraVia.SelraTix.ScMenu.ProductMenuFile;
      return null;
    }

    [LispFunction("selratix_menu_ribbon_activetab")]
    public static string LispScMenuRibbonActiveTab(ResultBuffer rb)
    {
      WriteLog("selratix_menu_ribbon_activetab", rb);
      string strResult = null;
      if (rb == null)
        strResult = braraVia.SelraTix.ScRibbon.ActiveTab;
      else
      {
        TypedValue[] arg = rb.AsArray();
        // Only a single string argument is handled, and an empty string stands for the product's
        // own tab. For example, (selratix_menu_ribbon_activetab "") activates the tab matching
        // Properties.Version.Name, ignoring case. The name is returned on success, also when the
        // tab was already active, and null when no tab matches.
        if (arg.Length == 1 && arg[0].TypeCode == (int)LispDataType.Text)
        {
          strResult = arg[0].Value.ToString();
          strResult = (strResult != string.Empty ? strResult : braraVia.Properties.Version.Name);
          strResult = (braraVia.SelraTix.ScRibbon.Activate(strResult) ? strResult : null);
        }
      }
      return strResult;
    }

    [LispFunction("selratix_menu_ribbon_layout")]
    public static bool LispScMenuRibbonLayout(ResultBuffer rb)
    {
      WriteLog("selratix_menu_ribbon_layout", rb);
      // Before initialisation AppendLayoutGroup queues the work for OnIdle.
      if (rb == null)
        return braraVia.SelraTix.ScMenu.AppendLayoutGroup();
      return false;
    }

    [LispFunction("selratix_menu_ribbons_list")]
    public static ResultBuffer LispScMenuRibbonsList(ResultBuffer rb)
    {
      WriteLog("selratix_menu_ribbons_list", rb);
      int nText = (int)LispDataType.Text;
      if (rb == null)
      {
        List<string> lstTabNames = braraVia.SelraTix.ScRibbon.GetList();
        if (lstTabNames.Count > 0)
        {
          List<TypedValue> coll = new List<TypedValue>();
          lstTabNames.ForEach(strName => coll.Add(new TypedValue(nText, strName)));
          return new ResultBuffer(coll.ToArray());
        }
        return null;
      }
      TypedValue[] arg = rb.AsArray();
      // With one nil or T argument, only hidden (nil) or visible (T) tab names are listed. With no
      // arguments, all tabs are listed. An empty result comes back as null, not as an empty
      // buffer.
      if (arg.Length == 1 && (arg[0].TypeCode == (int)LispDataType.Nil || arg[0].TypeCode == (int)LispDataType.T_atom))
      {
        bool bVisible = (arg[0].TypeCode == (int)LispDataType.T_atom);
        List<string> lstTabNames = new List<string>();
        lstTabNames.AddRange(braraVia.SelraTix.ScRibbon.GetList(bVisible));
        if (lstTabNames.Count > 0)
        {
          List<TypedValue> coll = new List<TypedValue>();
          lstTabNames.ForEach(strName => coll.Add(new TypedValue(nText, strName)));
          return new ResultBuffer(coll.ToArray());
        }
        return null;
      }
      return null;
    }

    [LispFunction("selratix_menu_ribbons_regen")]
    public static bool LispScMenuRibbonsRegen(ResultBuffer rb)
    {
      WriteLog("selratix_menu_ribbons_regen", rb);
      if (rb == null)
        return braraVia.SelraTix.ScMenu.ReAppendRibbons();
      return false;
    }
  }
}
