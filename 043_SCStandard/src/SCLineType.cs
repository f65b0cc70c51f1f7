using System.Collections.Generic;

namespace SCStandard
{
  /// <summary>
  /// Ein Linientyp aus einer .lin-Datei des CAD-Supportpfades.
  /// </summary>
  public class SCLineType
  {
    /// <summary>Name des Linientyps (Text zwischen '*' und dem ersten Komma der Kopfzeile)</summary>
    public string Name { get; set; }
    /// <summary>vollständiger Pfad der .lin-Datei, in der der Linientyp steht</summary>
    public string FileName { get; set; }
    // Beschreibung des Linientyps (Text nach dem ersten Komma der Kopfzeile)
    public string Comment { get; set; }

    // liefert alle Linientypen aus allen .lin-Dateien des CAD-Supportpfades
    public static List<SCLineType> ReadLineTypes()
    {
      List<SCLineType> rt = new List<SCLineType>();
      foreach (string f in GetLineTypeFiles())
      {
        rt.AddRange(GetLineTypesFromFile(f));
      }
      return rt;
    }

    /// <summary>
    /// liefert alle .lin-Dateien aus den Ordnern des CAD-Supportpfades (vollständige Pfade)
    /// </summary>
    public static List<string> GetLineTypeFiles()
    {
      return SCHatch.GetSupportFiles(".lin");
    }

    /// <summary>
    /// liest die Kopfzeilen "*NAME,Beschreibung" einer .lin-Datei
    /// </summary>
    public static List<SCLineType> GetLineTypesFromFile(string FileName)
    {
      List<SCLineType> rt = new List<SCLineType>();
      foreach (string[] cName in SCHatch.GetHeaderNames(FileName))
      {
        rt.Add(new SCLineType { Name = cName[0], Comment = cName[1], FileName = FileName });
      }
      return rt;
    }
  }
}
