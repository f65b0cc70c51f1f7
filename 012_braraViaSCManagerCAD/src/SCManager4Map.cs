using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Gis.Map;
using Autodesk.Gis.Map.Project;
using System;
using System.IO;
using SCStandard;

namespace braraVia.SCManager.CAD
{
    public class SCManager4Map : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        public void Initialize()
        {
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Editor;
            ed?.WriteMessage("\nIch initialisiere SelraTix-Manager-GIS-Funktionen...\n");
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// Zeichnung als Datenquelle einem GIS-Projekt zuordnen
        /// </summary>
        /// <param name="rb">DWG-Name</param>
        [LispFunction("SCManager_AttachDWG")]
        public void SCManager_AttachDWG(ResultBuffer rb)
        {
            if (rb != null)
            {
                TypedValue[] args = rb.AsArray();
                // With no argument or more than one, the command does nothing and reports nothing.
                if (args.Length == 1)
                {
                    // The argument must be a string, or this cast throws.
                    string filename = (string)args[0].Value;
                    Autodesk.Gis.Map.MapApplication MapApp = HostMapApplicationServices.Application;  // Handle in Map-Anwendung holen
                    ProjectModel PrjModel = MapApp.ActiveProject;       // Bearbeitetes Projekt (im Speicher)
                    ProjectCollection projColl = MapApp.Projects;       // Sammlung der bek. Projekte
                    DrawingSet PrjDrawingSet = PrjModel.DrawingSet;     // Aktuelles Zeichnungsset

                    string pfad = Path.GetDirectoryName(filename);
                    string dateiname = Path.GetFileName(filename);
                    string aliasname = SCStd.GetUserSettingAsString("GIS", "ALIASNAME");
                    // An empty setting falls back to the fixed alias name.
                    if (aliasname.Length == 0)
                    {
                        aliasname = "SelraTix";
                    }

                    // Zeichnung dem Projekt zuordnen
                    try
                    {
                        Aliases aliases = MapApp.Aliases;                // Alle definierten Aliase holen
                        bool aliaslisted = true;                        // muss Alias für die Zeichnung definiert werden?
                        for (int n = 0; n < aliases.AliasesCount; n++)
                        {
                            DriveAlias alias = aliases[n];
                            // The name match ignores case; an existing alias is reused only if
                            // it points to this file's folder, otherwise it is redefined.
                            if (alias.Name.ToUpper() == aliasname.ToUpper())
                            {
                                if (string.Equals(alias.Value.TrimEnd('\\'), pfad.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                                {
                                    aliaslisted = false;
                                }
                                else
                                {
                                    aliases.RemoveAlias(alias.Name);
                                }
                                break;
                            }
                        }
                        if (aliaslisted)
                        {
                            // The alias is added when no alias of that name points to this folder.
                            aliases.AddAlias(aliasname, pfad);          // Alias definieren
                        }

                        // The attach path is the alias plus ":" and two backslashes plus the bare
                        // file name, e.g. alias SelraTix and C:\Plan\a.dwg give
                        // "SelraTix:\\a.dwg"; the folder comes only from the alias.
                        AttachedDrawing PrjDrawing = PrjDrawingSet.AttachDrawing(aliasname + ":\\\\" + dateiname);
                    }
                    catch (MapException ex)
                    {
                        // Only MapException is logged here; any other exception goes on to the
                        // caller.
                        SCStd.WriteSCErrorLog(ex, "Fehler beim Zuordnen einer Zeichnung");
                    }
                }
            }
        }
    }
}
