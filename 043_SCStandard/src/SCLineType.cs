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
      foreach (string cName in SCHatch.GetHeaderNames(FileName))
      {
        rt.Add(new SCLineType { Name = cName, FileName = FileName });
      }
      return rt;
    }
  }
}
