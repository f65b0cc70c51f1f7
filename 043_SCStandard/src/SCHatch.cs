using System;
using System.Collections.Generic;
using System.IO;

namespace SCStandard
{
  /// <summary>
  /// Ein Schraffurmuster aus einer .pat-Datei des CAD-Supportpfades.
  /// </summary>
  public class SCHatch
  {
    /// <summary>Name des Musters (Text zwischen '*' und dem ersten Komma der Kopfzeile)</summary>
    public string Name { get; set; }
    /// <summary>vollständiger Pfad der .pat-Datei, in der das Muster steht</summary>
    public string FileName { get; set; }
    // Beschreibung des Musters (Text nach dem ersten Komma der Kopfzeile)
    public string Comment { get; set; }

    // liefert alle Muster aus allen .pat-Dateien des CAD-Supportpfades
    public static List<SCHatch> ReadHatches()
    {
      List<SCHatch> rt = new List<SCHatch>();
      foreach (string f in GetHatchFiles())
      {
        rt.AddRange(GetHatchesFromFile(f));
      }
      return rt;
    }

    /// <summary>
    /// liefert alle .pat-Dateien aus den Ordnern des CAD-Supportpfades (vollständige Pfade)
    /// </summary>
    public static List<string> GetHatchFiles()
    {
      return GetSupportFiles(".pat");
    }

    /// <summary>
    /// liest die Kopfzeilen "*NAME,Beschreibung" einer .pat-Datei
    /// </summary>
    public static List<SCHatch> GetHatchesFromFile(string FileName)
    {
      List<SCHatch> rt = new List<SCHatch>();
      foreach (string[] cName in GetHeaderNames(FileName))
      {
        rt.Add(new SCHatch { Name = cName[0], Comment = cName[1], FileName = FileName });
      }
      return rt;
    }

    /// <summary>
    /// sucht in allen Ordnern des CAD-Supportpfades die Dateien mit der Endung Extension (Groß-/Kleinschreibung egal)
    /// </summary>
    internal static List<string> GetSupportFiles(string Extension)
    {
      List<string> rt = new List<string>();
      foreach (string iPath in SCStd.GetSupportPath().Split(new Char[] { ';' }))
      {
        if (Directory.Exists(iPath))
        {
          string[] cFiles = Directory.GetFiles(iPath);
          Array.Sort(cFiles, StringComparer.OrdinalIgnoreCase);
          foreach (string f in cFiles)
          {
            if (Path.GetExtension(f).ToLower() == Extension)
            {
              rt.Add(f);
            }
          }
        }
      }
      return rt;
    }

    /// <summary>
    /// liefert Name und Beschreibung aller Kopfzeilen "*NAME[,Beschreibung]" einer .pat- oder .lin-Datei
    /// </summary>
    internal static List<string[]> GetHeaderNames(string FileName)
    {
      List<string[]> rt = new List<string[]>();
      foreach (string cLine in File.ReadAllLines(FileName))
      {
        string s = cLine.Trim();
        if (s.StartsWith("*"))
        {
          int iComma = s.IndexOf(',');
          string cName = (iComma < 0 ? s.Substring(1) : s.Substring(1, iComma - 1)).Trim();
          if (cName.Length > 0)
          {
            rt.Add(new string[] { cName, iComma < 0 ? "" : s.Substring(iComma + 1).Trim() });
          }
        }
      }
      return rt;
    }
  }
}
