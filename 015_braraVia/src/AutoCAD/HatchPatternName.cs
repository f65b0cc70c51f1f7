/*
 * Reads hatch pattern headers from a pattern file and keeps each one as a value holding the file
 * path, pattern name and description. FromFile reads the file line by line and skips blank,
 * too-short and semicolon lines. Each line starting with "*" becomes one entry, split at its first
 * comma. For files named acad or acadiso (any case) every header is collected; for any other file
 * reading stops after the first named pattern. The properties and the constructor turn null into
 * "", and ToString builds a German label from whichever parts are set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace braraVia.AutoCAD
{
    public struct HatchPatternName
    {
        /// <summary>
        /// A default-constructed value leaves these fields null; the property getters turn that
        /// into "", so callers never see null.
        /// </summary>
        private string _FileName;
        private string _PatternName;
        private string _Description;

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

        /// <summary>
        /// Null arguments are stored as "", so every field holds a string from construction on.
        /// </summary>
        public HatchPatternName(string strFile, string strName, string strDesc)
        {
            if (strFile == null) strFile = "";
            if (strName == null) strName = "";
            if (strDesc == null) strDesc = "";

            _Description = strDesc;
            _FileName = strFile;
            _PatternName = strName;
        }

        public static List<HatchPatternName> FromFile(string strFile)
        {
            List<HatchPatternName> arr = new List<HatchPatternName>();

            if (strFile != null && strFile != "" && File.Exists(strFile))
            {
                FileStream oFS = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader oSR = new StreamReader(strFile, System.Text.Encoding.Default); 

                // True only for acad and acadiso, compared in upper case; below it decides whether
                // the loop keeps going after a match.
                bool doExitOnFirst = (System.IO.Path.GetFileNameWithoutExtension(strFile).ToUpper() == "ACADISO" ||  System.IO.Path.GetFileNameWithoutExtension(strFile).ToUpper() == "ACAD");

                do
                {
                    string strLine = oSR.ReadLine();
                    if (strLine == null) break;

                    // Tabs and spaces are stripped at both ends, so an indented header such as "
                    // *NAME" still matches below.
                    strLine = strLine.Trim(new char[] { '\t', ' ', '\t' });

                    // Lines shorter than two characters are skipped, including a bare "*" with no
                    // name.
                    if (strLine.Length < 2) continue;
                    if (strLine.Substring(0, 1) == ";") continue;

                    if (strLine.Substring(0, 1) == "*")
                    {
                        strLine = strLine.Substring(1);

                        string strPatternName = "";
                        string strDesc = "";

                        // The name ends at the first comma and the rest, leading space included,
                        // is the description: "*ANSI31, Iron" gives name "ANSI31" and description
                        // " Iron", and "*X," gives description "".
                        if (strLine.Contains(","))
                        {
                            int nIndex = strLine.IndexOf(',');
                            strPatternName = strLine.Substring(0, nIndex);
                            if (strLine.Length > nIndex) strDesc = strLine.Substring(nIndex + 1);
                        }
                        else
                        {
                            strPatternName = strLine;
                        }

                        // A header like "*,text" yields an empty name and adds nothing.
                        if (strPatternName != "")
                        {
                            arr.Add(new HatchPatternName(strFile, strPatternName, strDesc));
                            // Other files end the scan at their first named pattern, so their list
                            // holds at most one entry; acad and acadiso are read to the end.
                            if (doExitOnFirst == false) break;
                        }
                    }
                }
                while (oSR.EndOfStream == false);

                oSR.Close(); oSR.Dispose(); oSR = null;
                oFS.Close(); oFS.Dispose(); oFS = null;
            }

            return arr;
        }

        /// <summary>
        /// Picks one of four German labels by which of name and file are non-empty; the description
        /// never appears.
        /// </summary>
        public override string ToString()
        {
            if (PatternName != "" && FileName != "") return "Schraffurmuster " + PatternName + " in " + FileName;
            else if (PatternName != "") return "Schraffurmuster " + PatternName;
            else if (FileName != "") return "unbenanntes Schraffurmuster in " + FileName;
            else return "unbenanntes Schraffurmuster";
        }
    }
}
