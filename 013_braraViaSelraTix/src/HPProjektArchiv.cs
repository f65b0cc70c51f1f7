/*
 * A LISP-callable command takes a project name, gathers the AutoCAD support folders and fills an
 * archiving dialog with hatch and linetype patterns and a tree of the project's six folder kinds.
 * For each folder it lists the files that match a pattern read from the current user's registry.
 * For each DWG it opens the drawing, walks its reference graph breadth-first with the transmittal
 * library and adds every dependency and object profile as a node. ProjectName and SupportPath are
 * shared state that SC_ProjectArchiv sets before OpenDialog runs, and GetSupportPath needs
 * SupportPath to resolve bare xref names.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using braraVia.AutoCAD;
using braraVia.SelraTix.Logging;
using braraVia.SelraTix;
using System.Windows.Forms;
using SCDialogs;
using ScObjectTable;
using TRANSMITTALLib;


namespace braraVia.SelraTix
{
    #region HP

    public partial class HPProjektArchiv
    {
        private string ProjectName { get; set; }
        private List<string> SupportPath { get; set; }

        /// <summary>
        /// Accepts exactly one text argument. Null, several arguments or a non-text value return
        /// nil without opening the dialog, and a successful call also returns nil.
        /// </summary>
        [LispFunction("SC_ProjectArchiv")]
        public ResultBuffer SC_ProjectArchiv(ResultBuffer Name)
        {
            if (Name == null)
                return null;

            TypedValue[] tb = Name.AsArray();

            if (tb.Length == 1 && tb[0].TypeCode == (Int32)LispDataType.Text)
                ProjectName = tb[0].Value.ToString();
            else
                return null;

            Project project = new Project(ProjectName);
            ScObjectTable.ProjectInfos PI = project.Infos;
            // Must be filled before OpenDialog, because HP_GetXRefs calls GetSupportPath, which
            // iterates this list.
            SupportPath = GetCompleteSupportPath();
            this.OpenDialog();
            return null;
        }

        public void OpenDialog()
        {
            dlgProjektarchivierung dlg = new dlgProjektarchivierung();
            dlg.SupportPath = this.SupportPath;

            // Schraffuren, Linientypen und Texttypen werden dem Dialogfeld zugeordnet
            List<HatchPatternName> Hatches = braraVia.AutoCAD.Hatches.HatchPatterns;
            // Each hatch becomes a two-element array of pattern name and file name, and linetypes
            // below use the same shape.
            List<string[]> HatchPatterns = new List<string[]>();
            foreach (HatchPatternName HPN in Hatches)
                HatchPatterns.Add(new string[] { HPN.PatternName, HPN.FileName });
            dlg.Hatches = HatchPatterns;

            List<LinetypeDefinition> Linetypes = braraVia.AutoCAD.Linetypes.LinetypePatterns;
            List<string[]> LinetypePatterns = new List<string[]>();
            foreach (LinetypeDefinition LD in Linetypes)
                LinetypePatterns.Add(new string[] { LD.PatternName, LD.FileName });
            dlg.Linetypes = LinetypePatterns;

            dlg.AddRootNode(ProjectName);
            ProjectFolders folders = Projects.GetProjectFolders(true);
            // The three arrays are parallel by index: g holds the folder group names, p the folder
            // keys and s the resolved folder paths. The loop reads six entries from folders.
            string[] g = new string[6];
            string[] p = new string[] { "Z_PFAD", "R_PFAD", "S_PFAD", "T_PFAD", "K_PFAD", "M_PFAD" };
            string[] s = new string[6];

            for (int i = 0; i < 6; i++)
            {
                g[i] = folders[i];
                s[i] = Projects.GetProjectFolder(ProjectName, p[i]);
                dlg.AddTabNode(g[i], s[i], p[i]);
                // The registry path depends on the program version, and the value name is the
                // group name g[i]. A missing key or an absent or empty value falls back to "*.*".
                string reg = @"Software\braraVia\SelraTix\" + braraVia.Properties.Version.Name + braraVia.Properties.Version.MainRelease + @"\Projektmanager\Dateityp";
                RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(reg);
                string DateiMuster = "";
                if (key != null)
                {
                    DateiMuster = (string)key.GetValue(g[i]);
                }
                if (DateiMuster == "" || DateiMuster == null)
                    DateiMuster = "*.*";
                if (System.IO.Directory.Exists(s[i]))
                {
                    // GetFiles without a SearchOption searches only the top directory, so files in
                    // subfolders are not listed.
                    string[] DWGFiles = System.IO.Directory.GetFiles(s[i], DateiMuster);
                    foreach (string f in DWGFiles)
                    {
                        dlg.AddFileNode(g[i], f);
                        // The upper-casing makes the extension test case-insensitive, so both
                        // plan.dwg and PLAN.DWG are analysed.
                        if (f.ToUpper().EndsWith(".DWG"))
                        {
                            List<string[]> XRefs = HP_GetXRefs(f);
                            if (XRefs.Count > 0)
                            {
                                foreach (string[] XREF in XRefs)
                                {
                                    // Object-profile entries pass the flag true and the profile
                                    // path. File entries pass only the parent and child names.
                                    if (XREF[2] == "objectprofile")
                                        dlg.AddFileNode(XREF[0], XREF[1], true, XREF[3]);
                                    else
                                        dlg.AddFileNode(XREF[0], XREF[1]);
                                }
                            }
                        }
                    }
                }
                dlg.ExpandAllNodes();
            }
            dlg.ShowDialog();
        }

        /// <summary>
        /// Ermittelt alle verwendeten XRefs einer DWG-Datei und füllt das 2-dim Array XRefLists auf
        /// wogbei 
        ///     RefInfo[0,0]      : X-Ref, in der eine Referenz gefunden wurde (= Parameter)
        ///     RefInfo[0,1]      : Dateiname der verweisenden Datei (z.B.: Sielnetz2011.xref)
        ///     RefInfo[0,2]      : Art der Referenz, kann sein: file, objectprofile (str)
        ///     RefInfo[0,3]      : Pfad des OV-Profils
        /// </summary>
        /// <param name="FileName">Name der X-Ref-Datei</param>
        public List<string[]> HP_GetXRefs(string FileName)
        {
            Editor pEditor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            TransmittalOperation TOP = new TransmittalOperation();
            TransmittalFile TF;
            string pszPath = FileName;

            List<string[]> XRefList = new List<string[]>();
            pEditor.WriteMessage("Ich analysiere die Datei " + pszPath + "\n");

            try
            {
                // The drawing is made the active document so that the ObjectProfiles collection
                // and HP_GetOVProfiles read from it. The drawing is discarded after analysis.
                Document ActDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(FileName);
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = ActDoc;
                ObjectProfiles OVProfiles = new ObjectProfiles(true);
                
                if (TOP.addDrawingFile(pszPath, out TF) == AddFileReturnVal.eFileAdded)
                {
                    TransmittalFilesGraph tfGraph = TOP.graphInterfacePtr();
                    TransmittalFile tfRoot = (TransmittalFile)tfGraph.getRoot();
                    List<TransmittalFile> tfList = new List<TransmittalFile>();
                    
                    // tfList acts as a queue: children are appended at the end and the head is
                    // removed, which gives a breadth-first walk over nested references.
                    tfList.Add(tfRoot);
                    while (tfList.Count > 0)
                    {
                        TF = (TransmittalFile)tfList[0];
                        tfList.Remove(tfList[0]);
                        // Über alle abhängigen XXRefs laufen ...
                        int iNumDepend = TF.numberOfDependents;
                        for (int i = 0; i < iNumDepend; i++)
                        {
                            TransmittalFile TFChild = (TransmittalFile)TF.getDependent(i);
                            tfList.Add(TFChild);
                            // A child is still queued when its pair is skipped. Only pairs with a
                            // non-empty parent path and a child path different from the parent are
                            // recorded.
                            if (TF.sourcePath.Length > 0 && TF.sourcePath != TFChild.sourcePath)
                            {
                                string XrefPath = TFChild.sourcePath;
                                // A bare name without a backslash gets the first support folder
                                // that holds it as a prefix. With folder lib\ containing base.dwg,
                                // the result is lib\base.dwg. If no folder holds it, the prefix is
                                // empty and the name stays unchanged.
                                if (!XrefPath.Contains("\\"))
                                {
                                    XrefPath = GetSupportPath(XrefPath) + XrefPath;
                                }
                                XRefList.Add(new string[] { TF.sourcePath, XrefPath, "file", "" });
                            }
                        }
                    }
                }
                List<string> ObjectProfileList = HP_GetOVProfiles();
                foreach (string ProfileID in ObjectProfileList)
                {
                    string Path = "";
                    // An ID unknown to the collection still produces an entry, with a note
                    // appended to the ID as its name and an empty path.
                    ObjectProfile OVProfile = OVProfiles[ProfileID];
                    string ProfileName;
                    if (OVProfile != null)
                    {
                        ProfileName = OVProfile.Name;
                        Path = OVProfile.FullPath;
                    }
                    else
                    { ProfileName = ProfileID + " (ID nicht in der Liste der Objektprofile gefunden)"; }
                    // The parent of every profile entry is the analysed DWG itself and not one of
                    // its references.
                    XRefList.Add(new string[] { FileName, ProfileName, "objectprofile", Path });
                }
                ActDoc.CloseAndDiscard();
            }
            catch (System.Exception ex)
            {
                // Any failure is only reported to the editor. The caller receives the entries
                // collected before the error, which may be an empty list.
                pEditor.WriteMessage("Fehler beim Analysieren der Datei " + pszPath + ": " + ex.Message + "\n");
            }
            return XRefList;
        }

        /// <summary>
        /// Returns the first folder, in support-path order, in which the file exists, or "" if none
        /// has it. The simple concatenation relies on the trailing backslash that
        /// GetCompleteSupportPath adds.
        /// </summary>
        private string GetSupportPath(string FileName)
        {
            string SPPath = "";
            foreach (string s in SupportPath)
            {
                if (System.IO.File.Exists(s + FileName))
                {
                    SPPath = s;
                    break;
                } 
            }
            return SPPath;
        }

        private List<string> GetCompleteSupportPath()
        {
            List<string> SupportPath;
            SupportPath = AcadApp.AcadSupportPaths;
            // Each entry is given a trailing backslash, so folder "lib" becomes "lib\" and can be
            // joined directly with a file name in GetSupportPath.
            for (int i = 0; i < SupportPath.Count; i++)
            {
                if (!SupportPath[i].EndsWith(@"\"))
                    SupportPath[i] += @"\";
            }
            return SupportPath;
        }
    }
    #endregion
}
