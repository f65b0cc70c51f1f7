using System;
using System.IO;
using System.Collections.Generic;

using Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCAD
{
  /// <summary>
  /// Handling Linetype lin Files
  /// </summary>
  public static class Linetypes
  {
    /// <summary>
    /// entscheidet ob der uebergebene Dateiname zum geprueften (true) oder 
    /// und zum gepruften AutoCAD Landes Standard passt
    /// </summary>
    public static bool FileMatchesToSetting(string strFile, bool isIso) {
      // Only ACAD and ACADISO are filtered by the iso setting; every other .lin name always
      // passes.
      string s = Path.GetFileNameWithoutExtension(strFile).ToUpper();
      if (s != "ACAD" && s != "ACADISO")
        return true;  // wenn es keine LandesStandardnamen sind, dann ist der Name egal
      else if (s == "ACAD" && !isIso)
        return true;  // Normaler Begriff ungleich iso, dann ok
      else if (s == "ACADISO" && isIso)
        return true;  // Isobegriff bei iso dann ok
      else
        return false;

    }
    /// <summary>
    /// ermittelte Pfad Liste und daraus eine Liste aller Linetype files holen
    /// wenn es isometrisches AutoCAD Landesformat ist dann auch nur diese liefern
    /// sonstr alle LinFiles ausser... aber davon gibt es eigtl. keine
    /// </summary>
    public static List<string> LinetypeFiles {
      get {
        List<string> lstLinFiles = new List<string>();
        // Read once so every search path is judged with the same setting.
        bool doIso = AcadApp.AcadUsesIsometric;
        foreach (string strDir in AcadApp.AcadSearchPaths) {
          DirectoryInfo dir = new DirectoryInfo(strDir);
          // GetFiles throws when a search path does not exist; such paths are skipped here.
          if (!dir.Exists)
            continue;
          FileInfo[] fis = dir.GetFiles("*.lin");
          if (fis != null && fis.Length > 0) {
            foreach (FileInfo fi in fis)
              if (FileMatchesToSetting(fi.FullName, doIso))
                lstLinFiles.Add(fi.FullName);
          }
        }
        return lstLinFiles;
      }
    }
    /// <summary>
    /// Liest die im AutoCAD Landes Filter geneehmigen Linientypdateien zum aktuellen Landesfilter
    /// bei Iso Landesformat isometrische acad.lin usw gibt es aber nicht, weil es ein normales Linetype File ist
    /// wenn das AutoCAD kein iso AutoCAD ist gibt es hinterher nur das acad.lin
    /// wird von keine Isotypen ausgelesen ...
    /// </summary>
    public static List<LinetypeDefinition> LinetypePatterns {
      get {
        List<LinetypeDefinition> lstPatternDefs = new List<LinetypeDefinition>();
        List<string> lstLinFiles = LinetypeFiles;
        ProgressMeter _oFrs = new ProgressMeter();   // Erstell die Positionsanzeige
        // One progress step per file, not per pattern.
        _oFrs.SetLimit(lstLinFiles.Count);          // Max. Wert festlegen
        _oFrs.Start("Ich suche Linientypen...");     // Anzeige aktivieren
        foreach (string strLin in lstLinFiles) {
          // Patterns keep file order and are not deduplicated, so a name found in several files
          // appears several times.
          lstPatternDefs.AddRange(LinetypeDefinition.FromFile(strLin));
          _oFrs.MeterProgress();
        }
        _oFrs.Stop();                   // Abbruch
        _oFrs.Dispose();
        _oFrs = null;
        return lstPatternDefs;
      }
    }
  }
}
