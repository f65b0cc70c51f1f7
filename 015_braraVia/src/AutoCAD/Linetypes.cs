using System;
using System.Collections.Generic;
using System.IO;

namespace braraVia.AutoCAD
{
  public static class Linetypes
  {

    /// <summary>
    /// Other .lin files always pass. acad.lin is allowed only when isIso is false, and acadiso.lin
    /// only when isIso is true.
    /// </summary>
    public static bool FileMatchesToSetting(string strFile, bool isIso)
    {
      string strFilename = Path.GetFileNameWithoutExtension(strFile).ToUpper();
      if (strFilename != "ACAD" && strFilename != "ACADISO") return true; //-->Zulässige File
      else if (strFilename == "ACAD" && isIso == false) return true; //--> acad ist bei iso ausgeschaltet -->Zulässige File
      else if (strFilename == "ACADISO" & isIso == true) return true; //--> acadiso ist bei !iso ausgeschaltet -->Zulässige File
      else return false;
    }

    /// <summary>
    /// Scans every search path for *.lin files that fit the ISO setting. A missing search directory
    /// is skipped.
    /// </summary>
    public static List<string> LinetypeFiles
    {
      get
      {
        List<string> arr = new List<string>();

        bool isIso = AcadApp.AcadUsesIsometric;

        //schaue alle lin-Files in den SearchPaths
        foreach(string strPath in AcadApp.AcadSearchPaths)
        {
          DirectoryInfo oDir = new DirectoryInfo(strPath);
          if (!oDir.Exists)
            continue;
          FileInfo[] arrFiles = oDir.GetFiles("*.lin");
          if (arrFiles != null && arrFiles.Length > 0)
          {
            foreach (FileInfo oFile in arrFiles)
              if (FileMatchesToSetting(oFile.FullName, isIso) == true)
                arr.Add(oFile.FullName);
          }
        }

        return arr;
      }
    }

    /// <summary>
    /// Reads all matching files with a progress meter that moves one step per file.
    /// </summary>
    public static List<LinetypeDefinition> LinetypePatterns
    {
      get
      {
        List<LinetypeDefinition> arr = new List<LinetypeDefinition>();
        List<string> arrFiles = LinetypeFiles;
        Teigha.Runtime.ProgressMeter _pm = new Teigha.Runtime.ProgressMeter();
        _pm.SetLimit(arrFiles.Count);
        _pm.Start("Ich suche Linientypen...");
        foreach (string strFile in arrFiles)
        {
          arr.AddRange(LinetypeDefinition.FromFile(strFile));
          _pm.MeterProgress();
        }

        _pm.Stop();
        _pm.Dispose();
        _pm = null;
        return arr;
      }
    }
  }
}
