/*
 * Registers the plugin's AutoCAD commands and Lisp functions. The commands open folders or
 * dialogs, maintain the object and project databases, toggle logging and the database access mode,
 * and build triangles from selected geometry. The Lisp functions expose block, dictionary, layer,
 * context-menu and annotation-scale operations. Each Lisp function logs its name and arguments
 * through WriteLog first. It then reads the ResultBuffer as a TypedValue array and branches on the
 * argument count and LispDataType codes, returning nil or false when the arguments do not match an
 * accepted shape. Drawing-database work runs inside transactions obtained from TransactionHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using MsgBox = braraVia.Common.MsgBox;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        /// <summary>
        /// Zeigt die Farben der AutoCAD 2017 an
        /// </summary>
        [CommandMethod("AcThemeShowColors")]
        public static void CmdAcThemeShowColors()
        {
            // Passes null as the argument list, so the Lisp function runs as if it were called
            // from Lisp with no arguments.
            LispScAutoCADThemeShowColors(null);
        }

        /// <summary>
        /// Führt den Explorer im Programmverzeichnis aus
        /// </summary>
        [CommandMethod("ScExplorerPrg")]
        public static void CmdScExplorerPrg()
        {
            // Opens an explorer window on the program folder path held by ScProduct; the command
            // ends as soon as the process is started.
            System.Diagnostics.Process.Start("explorer.exe", ScProduct.ScProductPath);
        }

        /// <summary>
        /// Führt den Explorer im Datenverzeichnis aus
        /// </summary>
        [CommandMethod("ScExplorerData")]
        public static void CmdScExplorerData()
        {
            System.Diagnostics.Process.Start("explorer.exe", ScProduct.ScProductDataPath);
        }

        /// <summary>
        /// Start des Dialogs zum Objektvergleich
        /// </summary>
        [CommandMethod("ScObjCompare")]
        public static void CmdScObjCompare()
        {
            // The wait screen is shown before the compare form is built and is handed to its
            // constructor, so it is visible while the form loads; the form is shown modeless, so
            // the command returns at once.
            var oWaitScreen = Forms.ScWaitScreen.Display(braraVia.Properties.Version.Name + "-Objektvergleich wird gestartet...");
            var oObjCompare = new Forms.ScObjCompare(oWaitScreen);
            oObjCompare.Show();
        }

        /// <summary>
        /// Export einer Gruppe nach Excel
        /// </summary>
        [CommandMethod("ScObjExportToExcel")]
        public static void CmdScObjExportToExcel()
        {
            // ObjectProfiles.Select returns null when no profile is chosen, which ends the command
            // without exporting anything.
            var oProfile = ObjectProfiles.Select();
            if (oProfile != null) ObjectManager.ExportToExcel(oProfile);
        }

        /// <summary>
        /// Import von in Excel erstellten Vorschaubildern
        /// </summary>
        [CommandMethod("ScObjImportPreviews")]
        public static void CmdScObjImportPreviews()
        {
            ObjectManager.ImportThumbnails();
        }

        /// <summary>
        /// Reorganisiert die Objekt-Datenbank
        /// </summary>
        [CommandMethod("ScDbVacuum")]
        public static void CmdScDbVacuum()
        {
            string sRueck;
            // Runs the SQLite VACUUM on the object database, then reports through ShowError for
            // that database whatever text the call returned.
            ADO.SQLite.Vacuum(ObjectManager.Database, out sRueck);
            ShowError("ScDbVacuum", ObjectManager.Database);
        }

        #region ScDbReindex | Lisp-Funktion DB-Indizes rebuilden

        /// <summary>
        /// (->GC) Baue Indizes für alle Datenbanktabellen neu auf
        /// </summary>
        [CommandMethod("ScDbReindex")]
        public static void CmdScDbReindex()
        {
            // Rebuilds indexes in a fixed order: the project database, the list of object
            // profiles, then each installed profile, writing success or failure for every step to
            // the command line.
            var ed = Docs.CurrentEd;
            ed.WriteMessage("\nIch erstelle neue Indizes:");
            ed.WriteMessage("\n Projectdatenbank ... ");
            ed.WriteMessage(Projects.ForceCreateIndex() ? "erfolgreich" : "nicht erfolgreich");
            ed.WriteMessage("\n Liste der Objektprofile ... ");
            ed.WriteMessage(ObjectProfiles.ForceCreateIndex() ? "erfolgreich" : "nicht erfolgreich");
            ed.WriteMessage("\n Die einzelnen Objektprofile ... ");
            // Rebuild refreshes the installed-profile list before Count is read, so the progress
            // meter's limit matches the number of profiles the loop below visits.
            ObjectProfiles.Installed.Rebuild();
            var progress = new ProgressMeter();
            progress.SetLimit(ObjectProfiles.Installed.Count);
            progress.Start("Indiziere Objektprofile: ");
            foreach (var objP in ObjectProfiles.Installed)
            {
                progress.MeterProgress();
                ed.WriteMessage("\n  " + objP.Name + " ... ");
                ed.WriteMessage(objP.ForceCreateIndex() ? "erfolgreich" : "nicht erfolgreich");
            }
            // The meter is stopped and disposed after the loop; the closing message box appears
            // even when some index builds reported failure.
            progress.Stop();
            progress.Dispose();

            MsgBox.ShowInfo(@"Ich habe die Reorganisation der Datenbanken abgeschlossen, " +
                            ScProduct.ScUserName + "!", "Datenreorganisation");
        }

        #endregion

        #region ScDbUseDotNet | Funktionen für DB-Zugriff umschalten

        /// <summary>
        /// (->GC) Funktionen für DB-Zugriff umschalten Lisp/AcxDb/AdoNet
        /// </summary>
        [CommandMethod("ScDbUseDotNet")]
        public static void CmdScDbUseDotNet()
        {
            string defaultValue;
            // Maps the current access mode to the keyword shown as the prompt default; any mode
            // other than the two .NET kinds is shown as Lisp.
            switch (DBServer.UseDotNetForQuery)
            {
                case DBServerType.DbfDotNet:
                    defaultValue = @"Net";
                    break;
                case DBServerType.ActiveXDotNet:
                    defaultValue = @"Activex";
                    break;
                default:
                    defaultValue = @"Lisp";
                    break;
            }
            // The three keywords and the integer range 0..2 describe the same three choices, so
            // the user may type either the number or the keyword.
            const string keywords = "Lisp Activex Net";
            const int lowerLimit = 0;
            const int upperLimit = 2;
            var pio = new PromptIntegerOptions("\nGeben Sie eine neue Art des Datenbankzugriffs ein " +
                                               "[Lisp/Activex/Net] <" + defaultValue + @": ", keywords, lowerLimit, upperLimit);
            var pir = Docs.CurrentEd.GetInteger(pio);

            // newValue starts as the typed integer; when a keyword was entered instead, the switch
            // below replaces it, e.g. "Activex" gives 1.
            int newValue = pir.Value;

            if (pir.Status == PromptStatus.Keyword)
            {
                switch (pir.StringResult)
                {
                    case "Lisp":
                        newValue = 0;
                        break;
                    case "Activex":
                        newValue = 1;
                        break;
                    case "Net":
                        newValue = 2;
                        break;
                }
            }

            // The integer is cast straight to DBServerType, so 0, 1 and 2 rely on the enum's
            // numeric values lining up with Lisp, Activex and Net as in the keyword mapping above.
            DBServer.UseDotNetForQuery = (DBServerType) newValue;

            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                @"
Ich habe die Funktionalität für den DB-Zugriff umgeschalten. Die Änderung ist sofort wirksam.
");
        }

        #endregion ScDbUseDotNet

        /// <summary>
        /// Schaltet den Fehler/Protokollbericht für den Datenbankzugriff an oder aus
        /// </summary>
        [CommandMethod("ScDbProtocol")]
        public static void CmdScDbProtocol()
        {
            // Toggles the flag from its current value; the message is built from the old value, so
            // a protocol that was active reports "ausgeschalten".
            bool bIsModeActive = ScError.DbActive;
            ScError.ActivateDb(!bIsModeActive);
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nIch habe das Protokoll für den Datenbankzugriff " + (bIsModeActive ? "ausgeschalten" : "eingeschalten") + ". Die Änderung wird nach einem Neustart von AutoCAD aktiv.\n");
        }

        /// <summary>
        /// Schaltet den Fehler/Protokollbericht für die Lisp-Funktionen an oder aus
        /// </summary>
        [CommandMethod("ScLispProtocol")]
        public static void CmdScLispProtocol()
        {
            // Same toggle as ScDbProtocol, applied to the logging of the Lisp functions; it also
            // takes effect only after a restart.
            bool bIsModeActive = ScError.LispActive;
            ScError.ActivateLisp(!bIsModeActive);
            Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nIch habe das Protokoll der Lisp-Funktionen " + (bIsModeActive ? "ausgeschalten" : "eingeschalten") + ". Die Änderung wird nach einem Neustart von AutoCAD aktiv.\n");
        }

        /// <summary>
        /// Aktuelle Systemvariable in der Datenbank speichern
        /// </summary>
        [CommandMethod("ScSysvarManage")]
        public void CmdScSysvarManage()
        {
            // The manager is shown as a modeless window, so the command returns while the window
            // stays open.
            var oSysVarDbManager = new SysVarDbManager();
            Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessWindow(oSysVarDbManager);
        }

        /// <summary>
        /// Aus selektierten AutoCAD-Objekten ein Modell erzeugen
        /// </summary>
        [CommandMethod("ScTinCreate", CommandFlags.UsePickSet)]
        public static void CmdScTinCreate()
        {
            // Because of UsePickSet, objects selected before the command are used first; only when
            // there are none does the user get the filtered selection prompt.
            PromptSelectionResult oRes = Docs.CurrentEd.SelectImplied();
            if (oRes.Status != PromptStatus.OK || oRes.Value.Count == 0)
            {
                // Daten aus einem AC-Dokument importieren
                var oSelOpt = new PromptSelectionOptions();
                oSelOpt.AllowDuplicates = false;
                oSelOpt.AllowSubSelections = false;
                oSelOpt.MessageForAdding = "Wählen Sie Punkte, Texte, Blöcke oder Polylinien als Datenquelle aus: ";
                oSelOpt.MessageForRemoval = "Entfernen Sie Punkte, Texte, Blöcke oder Polylinien aus der aktuellen Auswahl: ";
                oSelOpt.RejectObjectsFromNonCurrentSpace = true;
                oSelOpt.SingleOnly = false;
                oSelOpt.SinglePickInSpace = false;
                // The filter keeps only model-space points, texts, block references, lines, arcs,
                // polylines of any kind and circles.
                var oFilter = new SelectionFilter(new[] {
                                    new TypedValue((int)DxfCode.LayoutName, "Model"),
                                    new TypedValue((int)DxfCode.Start, "POINT,TEXT,INSERT,LINE,ARC,*POLYLINE,CIRCLE")
                                });
                oRes = Docs.CurrentEd.GetSelection(oSelOpt, oFilter);
            }
            if (oRes.Status == PromptStatus.OK && oRes.Value.Count > 0)
            {
                var oPoints = new Point3dCollection();
                // Points from every selected entity are gathered into one collection inside a
                // single transaction; entities that yield no points add nothing.
                TransactionHelper.Run(delegate(Transaction oTrans)
                {
                    foreach (ObjectId oId in oRes.Value.GetObjectIds())
                    {
                        var oEnt = oTrans.GetObject(oId, OpenMode.ForRead) as Entity;
                        if (oEnt != null)
                        {
                            Point3dCollection oColl = AutoCAD.Objects.GetPoints(oEnt, oTrans);
                            if (oColl != null && oColl.Count > 0) Points.AddRange(oPoints, oColl);
                        }
                    }
                });
                // At least three points are needed before triangles are created; with two or
                // fewer, nothing is built.
                if (oPoints != null && oPoints.Count > 2) AutoCAD.Faces.CreateTriangles(oPoints);
            }
        }

        /// <summary>
        /// Liefert die SortEnts-Liste für Blöcke
        /// </summary>
        /// <param name="rb">Optionaler Parameter!</param>
        /// <returns>SortEnts-Liste</returns>
        [LispFunction("autocad_blocks_getsortentstable")]
        public static object LispScAutoCADBlocksGetSortentsTable(ResultBuffer rb)
        {
            // Returns the draw-order (SortEnts) table id of a block record: no argument uses the
            // current space, a single ObjectId uses that record, a single string looks the block
            // up by name, and any other argument shape returns nil.
            WriteLog("autocad_blocks_getsortentstable", rb);
            ObjectId oSourceObj = ObjectId.Null;
            if (rb != null)
            {
                TypedValue[] arrArgs = rb.AsArray();
                if (arrArgs.Length == 1 && arrArgs[0].TypeCode == (int)LispDataType.ObjectId) oSourceObj = (ObjectId)arrArgs[0].Value;
                else if (arrArgs.Length == 1 && arrArgs[0].TypeCode == (int)LispDataType.Text)
                {
                    string sName = arrArgs[0].Value.ToString();
                    using (Transaction oTrans = TransactionHelper.Create())
                    {
                        var oBlockTable = oTrans.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                        // An unknown block name leaves oSourceObj null, so the function returns
                        // nil further down.
                        if (oBlockTable.Has(sName)) oSourceObj = oBlockTable[sName];
                        oTrans.Commit();
                    }
                } else return null;
            } else oSourceObj = Docs.CurrentDb.CurrentSpaceId; // Dann ist die DrawOrderTable des Layouts gewünschte
            if (oSourceObj != ObjectId.Null)
            {
                ObjectId oRes = ObjectId.Null;
                // Any exception while opening the record or reading DrawOrderTableId is caught and
                // leaves oRes null. For example, an id that is not a BlockTableRecord makes the
                // cast yield null and the property access throw. The caller then gets nil.
                try
                {
                    using (Transaction oTrans = TransactionHelper.Create())
                    {
                        var oBlockTableRecord = oTrans.GetObject(oSourceObj, OpenMode.ForWrite) as BlockTableRecord;
                        oRes = oBlockTableRecord.DrawOrderTableId;
                        oTrans.Commit();
                    }
                } catch(System.Exception oErr)
                {
                    string sMsg = oErr.Message;
                }
                if (oRes != ObjectId.Null) return oRes;
            }
            return null;
        }

        /// <summary>
        /// Liefert die ObjectIDs aller Referenzen eines Block-Definition
        /// </summary>
        /// <param name="rb">Blockname</param>
        /// <returns>Referenzen auf den Block</returns>
        [LispFunction("autocad_blocks_selectreferences")]
        public static ResultBuffer LispScAutoCADBlocksSelectReferences(ResultBuffer rb)
        {
            // Accepted shapes are (name [T|nil] [filter]) and the local form (dwgFile name [T|nil]
            // [filter]). T asks for all references, and a filter is a trailing Lisp list of DXF
            // pairs; a nil argument list or any other shape returns nil.
            WriteLog("autocad_blocks_selectreferences", rb);
            if (rb == null) return null;
            else
            {
                ResultBuffer oRes = null;
                var oCol = new ObjectIdCollection();
                TypedValue[] arrArgs = rb.AsArray();
                TypedValue[] arrFilter = null;
                int nLength = arrArgs.Length;
                int nIndexOfFilterOrGroup = 0;
                string sBlockName = null;
                string sDwgName = null;
                //
                bool bIsTotal = false;
                bool bIsLocal = false;
                // Type codes used to tell the arguments apart: text for names, T and nil for the
                // total flag, ListBegin for the start of a filter list.
                short nCodeSourceName = (short)LispDataType.Text;
                short nCodeBoolean = (short)LispDataType.T_atom;
                short nCodeFilter = (short)LispDataType.ListBegin;
                short nCodeGroup = (short)LispDataType.Nil;
                // Because && binds tighter than ||, the name comes from the first argument when it
                // is the only, text argument or when the second argument is T, nil or a list
                // start; two leading strings select the local form, where the first is the drawing
                // name.
                if (nLength == 1 && arrArgs[0].TypeCode == nCodeSourceName || nLength > 1 && (arrArgs[1].TypeCode == nCodeBoolean || arrArgs[1].TypeCode == nCodeGroup || arrArgs[1].TypeCode == nCodeFilter)) sBlockName = arrArgs[0].Value.ToString();
                else if (nLength > 1 && arrArgs[0].TypeCode == nCodeSourceName && arrArgs[1].TypeCode == nCodeSourceName)
                {
                    bIsLocal = true;
                    sDwgName = arrArgs[0].Value.ToString();
                    sBlockName = arrArgs[1].Value.ToString();
                } else return null;
                //
                if (nLength > 1 && !bIsLocal && (arrArgs[1].TypeCode == nCodeGroup || arrArgs[1].TypeCode == nCodeBoolean)) bIsTotal = (arrArgs[1].TypeCode == nCodeBoolean);
                else if (nLength > 2 &  bIsLocal && (arrArgs[2].TypeCode == nCodeGroup || arrArgs[2].TypeCode == nCodeBoolean)) bIsTotal = (arrArgs[2].TypeCode == nCodeBoolean);
                else if (!bIsLocal && nLength > 1 && arrArgs[1].TypeCode == nCodeFilter || (bIsLocal && nLength > 2 && arrArgs[2].TypeCode == nCodeFilter)) bIsTotal = false;
                else if (nLength == (bIsLocal ? 2 : 1)) bIsTotal = false;
                else return null;

                //
                if (!bIsLocal && nLength > 1 && (arrArgs[1].TypeCode == nCodeFilter || arrArgs[1].TypeCode == nCodeGroup)) nIndexOfFilterOrGroup = 1;
                else if (nLength > 2 && !bIsLocal && (arrArgs[2].TypeCode == nCodeFilter || arrArgs[2].TypeCode == nCodeGroup)) nIndexOfFilterOrGroup = 2;
                else if (nLength > 2 && bIsLocal && (arrArgs[2].TypeCode == nCodeFilter || arrArgs[2].TypeCode == nCodeGroup)) nIndexOfFilterOrGroup = 2;
                else if (nLength > 3 && bIsLocal && (arrArgs[3].TypeCode == nCodeFilter || arrArgs[3].TypeCode == nCodeGroup)) nIndexOfFilterOrGroup = 3;
                else if (nLength == (bIsLocal ? 2 : 1) || nLength == (bIsLocal ? 3 : 2)) nIndexOfFilterOrGroup = 0;
                else return null;

                // The flag and the filter or nil follow the name(s): from index 1 normally, from
                // index 2 in the local form. T sets bIsTotal, while nil, a filter or no further
                // argument leave it false. An index of 0 means no filter or flag was found;
                // position 0 holds a name, so the filter branch is skipped.
                if (arrArgs[nIndexOfFilterOrGroup].TypeCode == nCodeFilter)
                {
                    try
                    {
                        // Copies the elements between ListBegin and the last element. For [text,
                        // ListBegin, a, b, ListEnd] with index 1, the array gets 5 - 3 = 2 slots
                        // and i runs from 2 to 3, copying a and b. A size that comes out negative
                        // throws, and the call returns nil.
                        arrFilter = new TypedValue[arrArgs.Length - (nIndexOfFilterOrGroup + 2)];
                        nLength = arrArgs.Length - 1;
                        for (int i = nIndexOfFilterOrGroup + 1; i < nLength; i++) arrFilter[i - nIndexOfFilterOrGroup - 1] = arrArgs[i];
                    } catch {
                        return null;
                    }
                }

                // sDwgName stays null unless the local form with a drawing name was used.
                oCol = AutoCAD.Blocks.GetReferences(sDwgName, sBlockName, bIsTotal, arrFilter); // Die Referenzen importieren
                // An empty reference collection returns nil rather than an empty list.
                if (oCol.Count > 0)
                {
                    oRes = new ResultBuffer();
                    // Each reference becomes one ObjectId entry of a flat Lisp list.
                    foreach (ObjectId oId in oCol) oRes.Add(new TypedValue((int)LispDataType.ObjectId, oId)); // Liste erstellen
                }
                return oRes;
            }
        }

        /// <summary>
        /// Erstellt ein Wblock 
        /// </summary>
        /// <param name="rb">Eingabeparameter</param>
        /// <returns>Gibt true=ein Wblock erstellt or false=kein Wblock erstellt</returns>
        [LispFunction("autocad_blocks_wblock")]
        public static bool LispScAutoCADBlocksWblock(ResultBuffer rb)
        {
            // Accepted shapes are (name file), (name selectionset), or a name followed by any mix
            // of selection set, base point, T/nil flag and object list. A lone name, or a first
            // argument that is not text, returns false.
            WriteLog("autocad_blocks_wblock", rb);
            if (rb != null)
            {
                TypedValue[] arrArgs = rb.AsArray();
                string sName = string.Empty;
                // Blockname
                if (arrArgs[0].TypeCode == (int)LispDataType.Text) sName = arrArgs[0].Value.ToString();
                else return false;
                //
                if (arrArgs.Length == 2)
                {
                    string sFilePath = string.Empty;
                    // A text second argument is taken as the target file path; a selection set
                    // instead writes the block from those objects without a local definition.
                    if (arrArgs[1].TypeCode == (int)LispDataType.Text) sFilePath = arrArgs[1].Value.ToString();
                    else if (arrArgs[1].TypeCode == (int)LispDataType.SelectionSet)
                    {
                        var oSSet = (SelectionSet)arrArgs[1].Value;
                        if (!string.IsNullOrEmpty(sName)) return AutoCAD.Blocks.Wblock(sName, oSSet.GetObjectIds(), false); // Block in Dateisystem speichern
                        return false;
                    }
                    else return false;
                    // Blockname und Pfad sind angegeben
                    if (!string.IsNullOrEmpty(sName) && !string.IsNullOrEmpty(sFilePath)) return AutoCAD.Blocks.Wblock(sName, sFilePath, false); // Block in Dateisystem speichern
                    return false;
                }
                else if (arrArgs.Length > 2)
                {
                    // Defaults used when the arguments leave them out: base point at the origin,
                    // no local block definition.
                    Point3d oBasePoint = Point3d.Origin;
                    IEnumerable<ObjectId> colIds = null;
                    bool blnCreateLocalBlockDef = false;
                    //
                    for (int i = 1; i < arrArgs.Length; i++)
                    {
                        // The arguments after the name are examined in any order; an object list
                        // ends the scan.
                        if (arrArgs[i].TypeCode == (int)LispDataType.SelectionSet)
                        {
                            // ein Selektionssatz wurde hinzugefügt
                            var oSSet = (SelectionSet)arrArgs[i].Value;
                            // When several selection sets are passed, the last one wins; an object
                            // list later on replaces it as well.
                            colIds = oSSet.GetObjectIds();
                        }
                        else if (arrArgs[i].TypeCode == (int)LispDataType.Point2d)
                        {
                            // ein 2D-Punkt wurde hinzugefügt
                            Point2d oPT = (Point2d)arrArgs[i].Value;
                            // A 2D base point is lifted to Z = 0.
                            oBasePoint = new Point3d(oPT.X, oPT.Y, 0);
                        }
                        else if (arrArgs[i].TypeCode == (int)LispDataType.Point3d)
                        {
                            // ein 3D-Punkt wurde hinzugefügt
                            oBasePoint = (Point3d)arrArgs[i].Value;
                        }
                        else if (arrArgs[i].TypeCode == (int)LispDataType.Nil || arrArgs[i].TypeCode == (int)LispDataType.T_atom)
                        {
                            // T: lokale Block-Definition erstellen
                            blnCreateLocalBlockDef = arrArgs[i].TypeCode == (int)LispDataType.T_atom;
                        }
                        else if (arrArgs[i].TypeCode == (int)LispDataType.ListBegin)
                        {
                            // eine Objektliste wurde erstellt
                            colIds = AutoCAD.TypedValueExtension.GetObjectIds(arrArgs, i);
                            // The object list is read from index i onward, and the scan stops
                            // there, so any argument after the list is ignored.
                            break;
                        }
                    }
                    if (colIds != null && !string.IsNullOrEmpty(sName)) // sName ist der Name der zu erstellenden Block-Definition
                    {
                        // Blockname, Basis-Punkt, Selektionssatz sind angegeben
                        return AutoCAD.Blocks.Wblock(sName, oBasePoint, colIds, blnCreateLocalBlockDef); // Block in Dateisystem speichern
                    }
                    // Without objects from a selection set or list, or with an empty name, nothing
                    // is written and false is returned.
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Zeigt im aktuellen Layout ein Kontextmenü an
        /// </summary>
        /// <param name="rb">Die Einträge des Menüs als Zeichenketten</param>
        /// <returns>True, wenn das Menu angezeigt werden konnte.</returns>
        [LispFunction("selratix_contextmenu_show")]
        public static bool LispScContextMenuShow(ResultBuffer rb)
        {
            WriteLog("selratix_contextmenu_show", rb);
            // GetStrings(0) collects the string arguments; a null or empty result returns false
            // without showing a menu.
            string[] arrArgs = rb.GetStrings(0);
            if (arrArgs != null && arrArgs.Length > 0)
            {
                // Leere Argumente herausfiltern
                arrArgs = arrArgs.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();
                // Kontexmenü zeigen
                AutoCAD.KeywordContextMenu.ShowCurrent(arrArgs);
                // Returns true once at least one string was passed, even when every string was
                // empty and the filtered entry list is therefore empty.
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Prüft, ob im aktuellen Layout ein Kontextmenü sichtbar ist.
        /// </summary>
        /// <param name="rb">Argumentenliste (nil)</param>
        /// <returns>Sichtbarkeit des Menus</returns>
        [LispFunction("selratix_contextmenu_isvisible")]
        public static bool LispScContextMenuIsVisible(ResultBuffer rb)
        {
            WriteLog("selratix_contextmenu_isvisible", rb);
            // Any arguments are ignored; only the visibility state of the current menu is
            // returned.
            return AutoCAD.KeywordContextMenu.IsCurrentVisible;
        }

        /// <summary>
        /// Schließt im aktuellen Layout ein Kontextmenü, so es in der aktuellen Ansicht angezeigt wird.
        /// </summary>
        /// <param name="rb">Argumentenliste (nil)</param>
        /// <returns>True, wenn das Menu geschlossen werden kann</returns>
        [LispFunction("selratix_contextmenu_close")]
        public static bool LispScContextMenuClose(ResultBuffer rb)
        {
            WriteLog("selratix_contextmenu_close", rb);
            // Returns true unconditionally, whether or not a menu was open.
            AutoCAD.KeywordContextMenu.CloseCurrent();
            return true;
        }

        /// <summary>
        /// Liefert den AutoCAD-Dictionary-Eintrag für einen Schlüssel.
        /// Legt den Eintrag bei Bedarf an.
        /// </summary>
        /// <param name="rb">1. Argument: Optionaler Schlüssel zum Ermitteln eines Unter-Dictionaries. (string)</param>
        /// <returns>Die ObjectId des Dictionaries oder nil.</returns>
        [LispFunction("autocad_dict_getorcreate")]
        public static object LispScDictsGetOrCreate(ResultBuffer rb)
        {
            // Accepted shapes are (key), which finds or creates a named dictionary via ExtDic, and
            // (parentKey key), which does the same for a child under a named parent. A third
            // shape, (parentId key), uses an existing dictionary object as the parent. The
            // result's ObjectId is returned, or nil for any other shape.
            WriteLog("autocad_dict_getorcreate", rb);
            object oVal = null;
            try
            {
                if (rb != null)
                {
                    // The document stays locked for the whole call because the dictionaries may be
                    // created, which writes to the drawing database.
                    using (Docs.CurrentDoc.LockDocument()) // Dokument sperren
                    {
                        string strKey = "";
                        // Arbeitsdatenbank
                        Database oDb = Docs.CurrentDb;
                        // Die Datenbank festlegen, in die gelesen werden soll
                        TypedValue[] arrArgs = rb.AsArray();
                        if (arrArgs.Length == 1 && arrArgs[0].TypeCode == (int)LispDataType.Text)
                        { // erstes Argument ist DXF-Code 5005 – Einfache Zeichenkette
                            strKey = arrArgs[0].Value.ToString();
                            // die Erweiterung der aktuellen Datenbank erstellen, wenn der Schlüssel noch nicht vorhanden ist
                            TransactionHelper.RunIn(oDb, delegate(Transaction oTrans)
                            {
                                // When ExtDic returns null, oVal stays null and Lisp receives nil.
                                var oRet = ExtDic.GetOrCreateDictionary(oTrans, strKey);
                                if (oRet != null) oVal = oRet.ObjectId;
                            });
                        }
                        else if (arrArgs.Length == 2 && arrArgs[1].TypeCode == (int)LispDataType.Text)
                        {
                            strKey = arrArgs[1].Value.ToString();
                            if (arrArgs[0].TypeCode == (int)LispDataType.Text)
                            {
                                string strParent = arrArgs[0].Value.ToString();
                                // das angegebene Dictionary erstellen, wenn der Schlüssel noch nicht vorhanden ist
                                TransactionHelper.RunIn(oDb, delegate(Transaction oTrans)
                                {
                                    var oParent = ExtDic.GetOrCreateDictionary(oTrans, strParent);
                                    if (oParent != null)
                                    {
                                        DBDictionary oRet = ExtDic.GetOrCreateDictionary(oTrans, oParent, strKey);
                                        if (oRet != null) oVal = oRet.ObjectId;
                                    }
                                });
                            }
                            else if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                            {
                                // das angegebene Dictionary prüfen, ob es vorhanden ist
                                var nObj = (ObjectId)arrArgs[0].Value;
                                // The class name is checked before the object is opened for write,
                                // so an id pointing to some other object type returns nil instead
                                // of reaching the cast.
                                if (nObj.ObjectClass.Name == "AcDbDictionary")
                                {
                                    // hier das angegebene Dictionary verwenden
                                    TransactionHelper.RunIn(oDb, delegate(Transaction oTrans)
                                    {
                                        var oParent = oTrans.GetObject(nObj, OpenMode.ForWrite) as DBDictionary; // Temporär solange die Transaction läuft
                                        if (oParent != null)
                                        {
                                            DBDictionary oRet = ExtDic.GetOrCreateDictionary(oTrans, oParent, strKey);
                                            if (oRet != null) oVal = oRet.ObjectId;
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception oAcEx)
            {
                // Only AutoCAD runtime exceptions are logged here and answered with nil; other
                // exceptions propagate to the caller.
                WriteLog("Fehler beim Erzeugen eines Dictionaries: " + oAcEx.Message, null);
            }
            return oVal;
        }

        /// <summary>
        /// Erstellt die definierten Layerfilter
        /// </summary>
        /// <param name="rb">Ignoriert</param>
        /// <returns>Ergebnis der Filtererstellung</returns>
        [LispFunction("autocad_layer_createfilters")]
        public static object LispScAutoCADLayerCreateFilters(ResultBuffer rb)
        {
            WriteLog("autocad_layer_createfilters", rb);
            // Arguments are ignored; the result of CreateFilters is returned to Lisp unchanged.
            return LayerFilterDefinitons.CreateFilters();
        }

        /// <summary>
        /// Setzt die Transparenz des angegebenen Layers
        /// </summary>
        /// <param name="rb">Eingabeparameter</param>
        /// <returns>Gibt true=Transparenz gesetzt or false=Transparenz nicht gesetzt</returns>
        [LispFunction("autocad_layer_transparency")]
        public static bool LispScAutoCADLayerTransparency(ResultBuffer rb)
        {
            WriteLog("autocad_layer_transparency", rb);
            if (rb != null)
            {
                TypedValue[] arrArgs = rb.AsArray();
                // Expects (layer percent [flag]), where layer is an ObjectId or a name and percent
                // is a 16-bit integer from 0 to 100. The percent is inverted into an alpha byte as
                // floor(255 * (100 - p) / 100): 0 gives 255, 50 gives 127 and 100 gives 0.
                if (arrArgs.Length == 2 || arrArgs.Length == 3)
                {
                    // 1. Prüfen, ob das 2. Argument passt
                    if (arrArgs[1].TypeCode == (int)LispDataType.Int16 && (short)arrArgs[1].Value <= 100 && (short)arrArgs[1].Value >= 0)
                    {
                        // Prozentwert in den Alpha-Wert umrechnen
                        byte nTrans = Convert.ToByte(Math.Floor(255 * ((100 - (short)arrArgs[1].Value) / 100.0)));
                        bool isSuc = false;
                        // Die Objekte des Layers nur neu zeichnen, wenn das 3. Argument fehlt oder T ist
                        bool isSubEntitiesWipeout = arrArgs.Length == 2 || (arrArgs[2].TypeCode == (int)LispDataType.T_atom);
                        // 2. Prüfen, ob das 1. Argument passt
                        var nLayer = ObjectId.Null;
                        // An ObjectId must belong to the layer table and a name must exist there;
                        // otherwise no layer is found, isSuc stays false and false is returned.
                        if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId || arrArgs[0].TypeCode == (int)LispDataType.Text)
                        {
                            // Layer in AC-Dokument identifizieren
                            Database oDb = Docs.CurrentDb;
                            TransactionHelper.Run(delegate(Transaction oTrans)
                            {
                                var oLT = oTrans.GetObject(oDb.LayerTableId, OpenMode.ForRead) as LayerTable;
                                LayerTableRecord oLtr = null;
                                if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                                {
                                    if (oLT.Has((ObjectId)arrArgs[0].Value)) oLtr = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForWrite) as LayerTableRecord;
                                }
                                if (arrArgs[0].TypeCode == (int)LispDataType.Text)
                                {
                                    if (oLT.Has(arrArgs[0].Value.ToString())) oLtr = oTrans.GetObject(oLT[arrArgs[0].Value.ToString()], OpenMode.ForWrite) as LayerTableRecord;
                                }
                                if (oLtr != null)
                                {
                                    nLayer = oLtr.ObjectId;
                                    oLtr.Color = oLtr.Color;
                                    // The transparency is built from the alpha byte computed above
                                    // and set while the layer is open for write.
                                    oLtr.Transparency = new Autodesk.AutoCAD.Colors.Transparency(nTrans);
                                    isSuc = true;
                                }
                            });
                            // The redraw pass runs only when the layer was changed and the third
                            // argument was missing or T; for example, (layer 50 nil) skips it.
                            if ((isSuc) & isSubEntitiesWipeout && nLayer != ObjectId.Null)
                            {
                                // Objekte im Modellbereich bestimmen, die auf nLayer liegen
                                TransactionHelper.Run(delegate(Transaction oTrans)
                                {
                                    bool isHatchFound = false;
                                    var blTab = oTrans.GetObject(oDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                                    var btr = oTrans.GetObject(blTab[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                                    // Only model-space entities are visited; each one on the layer
                                    // is upgraded to write and marked as graphically modified so
                                    // that it redraws with the new transparency.
                                    foreach (ObjectId nId in btr)
                                    {
                                        var oEnt = oTrans.GetObject(nId, OpenMode.ForRead) as Entity;
                                        if (oEnt != null && oEnt.LayerId == nLayer)
                                        {
                                            if (!isHatchFound) isHatchFound = true;
                                            oEnt.UpgradeOpen();
                                            oEnt.RecordGraphicsModified(true);
                                        }
                                    }
                                    // isHatchFound is set by any entity on the layer, not only by
                                    // hatches; the graphics flush is queued only when at least one
                                    // entity was marked.
                                    if (isHatchFound) oTrans.TransactionManager.QueueForGraphicsFlush();
                                });
                            }
                            // Returns true even when the redraw pass was skipped, as long as the
                            // layer itself was updated.
                            return isSuc;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Liefert eine Liste der Maßstäbe, die im Layoutmanager definiert sind.
        /// </summary>
        /// <param name="rb">Argumentenliste (nil)</param>
        /// <returns>Layout-Maßstäbe</returns>
        [LispFunction("autocad_scalelist_get")]
        public static object LispScScaleListGet(ResultBuffer rb)
        {
            // Answers only a call without arguments. The result is an outer list holding one (name
            // paperUnits drawingUnits) list per annotation scale of the current drawing; any
            // argument gives nil.
            WriteLog("autocad_scalelist_get", rb);
            if (rb == null)
            {
                var oScales = new Scales(Docs.CurrentDb);
                var oRB = new TypedValueCollection();
                oRB.AddListBegin();
                foreach (AnnotationScale oScale in oScales)
                {
                    oRB.AddListBegin();
                    oRB.Add(oScale.Name.ToTypedValue()); // 1. Argument: Name
                    oRB.Add(oScale.PaperUnits.ToTypedValue()); // 2. Argument: Kartenmaßstab
                    oRB.Add(oScale.DrawingUnits.ToTypedValue()); // 3. Argument: Umgebungsmaßstab
                    oRB.AddListEnd();
                }
                oRB.AddListEnd();
                return oRB.ToResultBuffer();
            }
            else return null;
        }

        /// <summary>
        /// Fügt einen neuen Maßstab hinzu oder ändert einen vorhandenen
        /// </summary>
        /// <param name="rb">Argumentenliste</param>
        /// <returns>True, wenn der Maßstab hinzugefügt bzw. verändert wurde.</returns>
        [LispFunction("autocad_scalelist_set")]
        public static bool LispScScaleListSet(ResultBuffer rb)
        {
            WriteLog("autocad_scalelist_set", rb);
            if (rb != null)
            {
                TypedValue[] arrArgs = rb.AsArray();
                // Requires exactly (name paper drawing), with both units given as real, short or
                // long integers that are converted to double; for example, ("1:50" 1 50) passes
                // 1.0 and 50.0 to Scales.Add.
                if (arrArgs.Length == 3 && arrArgs[0].TypeCode == (int)LispDataType.Text && (arrArgs[1].TypeCode == (int)LispDataType.Double || arrArgs[1].TypeCode == (int)LispDataType.Int16 || arrArgs[1].TypeCode == (int)LispDataType.Int32) && (arrArgs[2].TypeCode == (int)LispDataType.Double || arrArgs[2].TypeCode == (int)LispDataType.Int16 || arrArgs[2].TypeCode == (int)LispDataType.Int32)) return Scales.Add(Docs.CurrentDb, arrArgs[0].Value.ToString(), Convert.ToDouble(arrArgs[1].Value), Convert.ToDouble(arrArgs[2].Value));
            }
            // Any other argument shape, or a nil list, returns false without touching the scale
            // list.
            return false;
        }
    }
}
