/*
 * Reads linetype definitions from a .lin file, pairing each "*name,description" header with the
 * next definition line that starts with "A,". A single value is filled while reading: a header
 * sets the name, description and file. A matching definition line then completes the value, adds
 * it to the list and clears it for the next header. The properties and the constructor turn null
 * into "", and ToString builds a German label from the name and file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace braraVia.AutoCAD
{
  public struct LinetypeDefinition
  {
    private string _Description;
    private string _FileName;
    private string _PatternName;
    private string _Definition;

    public string Definition
    {
      get { return _Definition ?? ""; }
      set { _Definition = value != null ? value : ""; }
    }

    public string Description
    {
      get { return _Description ?? ""; }
      set { _Description = value != null ? value : ""; }
    }

    public string FileName
    {
      get { return _FileName ?? ""; }
      set { _FileName = value != null ? value : ""; }
    }

    public string PatternName
    {
      get { return _PatternName ?? ""; }
      set { _PatternName = value != null ? value : ""; }
    }

    public LinetypeDefinition(string strFile, string strName, string strDesc, string strDef)
    {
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
    /// Resets every field to "", which the getters would also report for null.
    /// </summary>
    public void Clear()
    {
      _Definition = "";
      _Description = "";
      _FileName = "";
      _PatternName = "";
    }

    public static List<LinetypeDefinition> FromFile(string strFile)
    {
      List<LinetypeDefinition> arr = new List<LinetypeDefinition>();

      if (strFile != null && strFile != "" && File.Exists(strFile))
      {
        FileStream oFS = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        StreamReader oSR = new StreamReader(strFile, System.Text.Encoding.Default); ;

        // One pending entry is reused through the whole file.
        LinetypeDefinition oDef = new LinetypeDefinition();

        do
        {
          string strLine = oSR.ReadLine();
          if (strLine == null) break;

          strLine = strLine.Trim(new char[] { '\t', ' ', '\t' });

          if (strLine.Length < 2) continue;
          if (strLine.Substring(0, 1) == ";") continue;

          if (strLine.Substring(0, 1) == "*")
          {
            // The name ends at the first comma and the rest is the description: "*DASHED,Dashed
            // __" gives name "DASHED" and description "Dashed __". A second header before any
            // definition line overwrites the pending name.
            strLine = strLine.Substring(1);

            if (strLine.Contains(","))
            {
              int nIndex = strLine.IndexOf(',');
              oDef.PatternName = strLine.Substring(0, nIndex);
              if (strLine.Length > nIndex) oDef.Description = strLine.Substring(nIndex + 1);
            }
            else
            {
              oDef.PatternName = strLine;
            }
            oDef.FileName = strFile;
          }
          else if (strLine.Substring(0, 1).ToUpper() == "A" && strLine.Substring(1).Trim().Substring(0, 1) == "," && oDef.PatternName != "")
          {
            // Reached for lines starting with "A" or "a" whose next non-blank character is a
            // comma, and only after a header has set a name; a line such as "A,.5,-.25" is stored
            // whole as the definition.
            oDef.Definition = strLine;
            // The struct is copied into the list, so clearing it next leaves the stored entry
            // intact.
            arr.Add(oDef);
            oDef.Clear();
          }

        }
        while (oSR.EndOfStream == false);
        // A final header with no definition line after it is dropped.
        oDef.Clear();

        oSR.Close(); oSR.Dispose(); oSR = null;
        oFS.Close(); oFS.Dispose(); oFS = null;
      }

      return arr;
    }

    /// <summary>
    /// Picks one of four German labels by which of name and file are non-empty.
    /// </summary>
    public override string ToString()
    {
      if (PatternName != "" && FileName != "") return "Linientyp " + PatternName + " in " + FileName;
      else if (PatternName != "") return "Linientyp " + PatternName;
      else if (FileName != "") return "unbenannter Linientyp in " + FileName;
      else return "unbenannter Linentyp";
    }
  }
}
