using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using acad = Autodesk.AutoCAD.ApplicationServices;
using adb = Autodesk.AutoCAD.DatabaseServices;
using adg = Autodesk.AutoCAD.Geometry;
using adr = Autodesk.AutoCAD.Runtime;
using aut = Autodesk.AutoCAD.Runtime.Utilities;
namespace braraVia.AutoCAD {
  /// <summary>
  /// Convenience methods for VisualStyle objects.
  /// </summary>
  public static class VisualStyles {
    /// <summary>
    /// Collects the reserved string entries whose enum names begin with "VS". The list is rebuilt
    /// on every access.
    /// </summary>
    private static List<adb.ReservedStringEnumType> VisualStyleTypes {
      get {
        List<adb.ReservedStringEnumType> lstResult = new List<adb.ReservedStringEnumType>();

        // Enum.GetValues also returns aliased values, so duplicates can occur here.
        foreach (adb.ReservedStringEnumType oValue in Enum.GetValues(typeof(adb.ReservedStringEnumType))) {
          string oName = oValue.ToString();
          if (oName.Length > 2 && oName.Substring(0, 2) == "VS")
            lstResult.Add(oValue);
        }
        return lstResult;
      }
    }

    /// <summary>
    /// Maps each global reserved name to its localized name. A duplicate global name overwrites
    /// the earlier entry.
    /// </summary>
    private static Hashtable VisualStyleNames {
      get {
        Hashtable hshDict = new Hashtable();
        foreach (adb.ReservedStringEnumType oName in VisualStyleTypes)
          hshDict[aut.GetReservedString(oName, false)] = aut.GetReservedString(oName, true);
        return hshDict;
      }
    }

    /// <summary>
    /// Lists the names of all VisualStyles contained in a Database.
    /// </summary>
    /// <param name="oDb">The Database to examine.</param>
    public static List<VisualStyle> ListNames(adb.Database oDb = null) {

      List<VisualStyle> lstStyles = new List<VisualStyle>();
      if (oDb == null)
        oDb = Docs.CurrentDb;

      // Every entry that is not a DBVisualStyle is skipped.
      oDb.RunIn(delegate(adb.Transaction _tr) {
        // Loading visual styles from database
        using (adb.DBDictionary oDbDict = _tr.GetObject(oDb.VisualStyleDictionaryId, adb.OpenMode.ForRead) as adb.DBDictionary) {
          if (oDbDict != null) {
            int nMemCount = oDbDict.Count;
            if (nMemCount > 0) {
              // The name table is built only when the dictionary has entries.
              Hashtable hshDict = VisualStyleNames;
              foreach (adb.DBDictionaryEntry oEntr in oDbDict) {
                using (adb.DBVisualStyle oVis = _tr.GetObject(oEntr.Value, adb.OpenMode.ForRead) as adb.DBVisualStyle) {
                  if (oVis != null) {
                    string sKey = oEntr.Key;
                    // Names with no reserved entry fall back to the dictionary key as their local
                    // name.
                    lstStyles.Add(new VisualStyle(sKey, hshDict.ContainsKey(sKey) ? hshDict[sKey].ToString() : sKey, oVis.InternalUseOnly));
                  }
                }
              }
            }
          }
        }
      });
      return lstStyles;
    }

  }

  /// <summary>
  /// Represents a visual style
  /// </summary>
  public struct VisualStyle {
    /// <summary>
    /// Defines the name of the visual style
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Defines the local name of the visual style
    /// </summary>
    public string LocalName { get; private set; }

    /// <summary>
    /// Defines whether the visual style is internal use only
    /// </summary>
    public bool InternalUseOnly { get; private set; }

    /// <summary>
    /// Creates VisualStyle object.
    /// </summary>
    /// <param name="sName">The name of the visual style.</param>
    public VisualStyle(string sName, bool intern = false)
      : this() {
      // LocalName stays null with this constructor.
      Name = sName;
      InternalUseOnly = intern;
    }

    /// <summary>
    /// The two-name constructor chains to the first one, then adds the local name.
    /// </summary>
    public VisualStyle(string sName, string sLocal, bool intern = false)
      : this(sName, intern) {
      LocalName = sLocal;
    }

    /// <summary>
    /// Applies the visual style.
    /// </summary>
    public void Apply() {
      // Uses the global Name, which is also the dictionary key in the lookup below.
      Apply(Name);
    }

    /// <summary>
    /// Applies a visual style
    /// </summary>
    /// <param name="sVisualStyleName">string - Name of visual style</param>
    public static void Apply(string sVisualStyleName) {

      // Opening database and viewport table records
      adb.Database oDb = Docs.CurrentDb;

      oDb.RunIn(delegate(adb.Transaction oTrans) {
        // Getting myself
        adb.DBDictionary oDict = (adb.DBDictionary)oTrans.GetObject(oDb.VisualStyleDictionaryId, adb.OpenMode.ForRead);
        // An unknown name is ignored and no exception is thrown.
        if (oDict.Contains(sVisualStyleName)) {
          // Getting the active viewport and the *Active viewport table record
          adb.ViewportTable oVPT = (adb.ViewportTable)oTrans.GetObject(oDb.ViewportTableId, adb.OpenMode.ForRead);
          // *Active is the viewport table record of the current view. It is opened for write so
          // the style can be assigned.
          adb.ViewportTableRecord oVPTR = (adb.ViewportTableRecord)oTrans.GetObject(oVPT["*Active"], adb.OpenMode.ForWrite);

          // The matching is by dictionary key, so the global name is needed here, not LocalName.
          oVPTR.VisualStyleId = oDict.GetAt(sVisualStyleName);
        }
      });
      // This runs after the transaction so the editor reflects the committed style.
      Docs.CurrentEd.UpdateTiledViewportsFromDatabase();
    }
  }
}
