using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace braraVia.AutoCAD
{
  /// <summary>
  /// Enthaelt die Definition eines AutoCAD Pattern
  /// </summary>
  public struct LinetypeDefinition
  {

    private string _Description;
    private string _FileName;
    private string _PatternName;
    private string _Definition;
    /// <summary>
    /// get Definition oder leeren string "" zurueckgeben
    /// set Definition oder leeren string "" zuweisen
    /// </summary>
    public string Definition {
      get {
        // Accessors turn null into "", so callers can compare against "" without null checks.
        return _Definition == null ? "" : _Definition;
      }
      set {
        _Definition = value != null ? value : "";
      }
    }
    /// <summary>
    /// get Description oder leeren string "" zurueckgeben
    /// set Description oder leeren string "" zuweisen
    /// </summary>
    public string Description {
      get {
        return _Description == null ? "" : _Description;
      }
      set {
        _Description = value != null ? value : "";
      }
    }
    /// <summary>
    /// FileName oder leeren string "" zurueckgeben
    /// FileName oder leeren string "" zuweisen
    /// </summary>
    public string FileName {
      get {
        return _FileName == null ? "" : _FileName;
      }
      set {
        _FileName = value != null ? value : "";
      }
    }
    /// <summary>
    /// PatternName oder leeren String "" zurueckgeben
    /// PatternName oder leeren string "" zuweisen
    /// </summary>
    public string PatternName {
      get {
        return _PatternName == null ? "" : _PatternName;
      }
      set {
        _PatternName = value != null ? value : "";
      }
    }
    /// <summary>
    /// Konstruktor
    /// </summary>
    /// <param name="strFile">FullName der Datei in der die Definition steht</param>
    /// <param name="strName">Name des Pattern</param>
    /// <param name="strDesc">Beschreibung</param>
    /// <param name="strDef">A-Definition</param>
    public LinetypeDefinition(string strFile, string strName, string strDesc, string strDef) {
      if (strFile == null) strFile = "";
      if (strName == null) strName = "";
      if (strDesc == null) strDesc = "";
      if (strDef == null) strDef = "";
      _Description = strDesc;
      _FileName = strFile;
      _PatternName = strName;
      _Definition = strDef;
    }
    /// <summary>
    /// Macht aus dem Pattern eine leere Struktur
    /// </summary>
    public void Clear() {
      _Definition = "";
      _Description = "";
      _FileName = "";
      _PatternName = "";
    }
    /// <summary>
    /// liest die angegebene Datei und sucht alle enthaltenen Linientypen
    /// baut einen Vector im die gefundenen Linientypen auf
    /// </summary>
    public static List<LinetypeDefinition> FromFile(string strFile) {
      List<LinetypeDefinition> LinetypenDefs = new List<LinetypeDefinition>();
      // A missing, null or empty file name gives an empty list, not an exception.
      if (strFile != null && strFile != "" && File.Exists(strFile)) {
        // sequentielle Datei eroeffnen
        FileStream fs = new FileStream((string)strFile,
                                      FileMode.Open,
                                      FileAccess.Read,
                                      FileShare.ReadWrite);
        // A second reader opens the file again by name; fs is never read from.
        StreamReader sr = new StreamReader(strFile, Encoding.Default);
        LinetypeDefinition oTypeDef = new LinetypeDefinition();
        do { // so lange wie das EOF noch nicht erreicht ist
          string sLine = sr.ReadLine();
          if (sLine == null)
            break;
          // Lines shorter than two characters after trimming are skipped as empty.
          sLine = sLine.Trim(new char[] { '\t', ' ', '\t' }); // blanks und tabs ignorieren
          if (sLine.Length < 2)           // wirklich nichts da
            continue;
          if (sLine.Substring(0, 1) == ";")  // kommentare ignorieren
            continue;
          else if (sLine.Substring(0, 1) == "*") {
            // beginnend mit "*" gehts ein neuer Linientyp los
            sLine = sLine.Substring(1);
            if (sLine.Contains(",")) {// im Namespring stehen auch noch die bescheibung
              int pos = sLine.IndexOf(',');
              oTypeDef.PatternName = sLine.Substring(0, pos);         // den Namen bis zum ersten , auswerten
              // Always true since pos is an index into sLine; "*DASH," gives an empty description.
              if (sLine.Length > pos) oTypeDef.Description = sLine.Substring(pos + 1); // und den Rest als Beschreibung
            } else
              oTypeDef.PatternName = sLine;        // zeile hat keine beschreibung, nur den namen
            oTypeDef.FileName = strFile;        // und den Filename auch einsammeln
          } else if (sLine.Substring(0, 1).ToUpper() == "A" && 
            sLine.Substring(1).Trim().Substring(0, 1) == "," && oTypeDef.PatternName != "") {
            oTypeDef.Definition = sLine;      //hier stehen A-Angaben
            // The struct is added as a copy, so Clear afterwards does not touch the stored entry.
            LinetypenDefs.Add(oTypeDef);      // der gefundenen Linientyp wird in die Liste eingetragen
            // A header without a following A line is overwritten by the next header and never
            // listed.
            oTypeDef.Clear();                 // nun beginnen wir wieder bei null
          }
        } while (!sr.EndOfStream);              // wenn wir im EOF sind dann ist die datei gelesen
        oTypeDef.Clear();                       // letzte struktur zurücksetzen ist nich strikt notig, aber gibt optisch ein besseres Gefühl
        sr.Close(); sr.Dispose();               // aufraeumen
        sr = null;
        fs.Close(); fs.Dispose();
        fs = null;
      }
      return LinetypenDefs;
    }
    /// <summary>
    /// Nur aus informativen gruenden implementiert
    /// </summary>
    public override string ToString() {
      if (PatternName != "" && FileName != "")
        return "Linientyp " + PatternName + " in " + FileName;
      else if (PatternName != "")
        return "Linientyp " + PatternName;
      else if (FileName != "")
        return "unbenannter Linientyp in " + FileName;
      else return "unbenannter Linentyp";
    }
  }
}
