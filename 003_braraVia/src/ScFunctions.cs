/*
 * Exposes BricsCAD commands and AutoLISP-callable functions that hand their work to the plugin's
 * helper classes for objects, blocks, dictionaries, layers, scales and triangulation. The commands
 * talk to the user directly. The Lisp functions first log their name and raw arguments through
 * WriteLog. They then read the ResultBuffer arguments by position and type code and return null,
 * which Lisp sees as nil, or false whenever the arguments don't match an accepted form. Most of
 * them work on the active drawing through Docs and run their database access inside transactions
 * from TransactionHelper.
 */
namespace braraVia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using braraVia.ADO;
    using braraVia.AutoCAD;
    using braraVia.SelraTix;
    using Bricscad.ApplicationServices;
    using Bricscad.EditorInput;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    using Teigha.Runtime;
    using braraVia.Forms;
    using braraVia.Properties;

    public partial class ScFunctions : IExtensionApplication
    {
        [CommandMethod("ScExplorerPrg")]
        public static void CmdScExplorerPrg()
        {
            // Starts Windows Explorer as a separate process with the program folder as its
            // argument, so the command returns at once without waiting for the window.
            System.Diagnostics.Process.Start("explorer.exe", ScProduct.ScProductPath);
        }

        [CommandMethod("ScExplorerData")]
        public static void CmdScExplorerData()
        {
            // Same as the program folder command, but opens the data folder held in
            // ScProduct.ScProductDataPath.
            System.Diagnostics.Process.Start("explorer.exe", ScProduct.ScProductDataPath);
        }

        [CommandMethod("ScObjCompare")]
        public static void CmdScObjCompare()
        {
            // The wait screen is shown before the compare window is built and is handed to its
            // constructor, so the window controls when the screen goes away. Show() opens the
            // window modelessly, so the command ends while the window stays open.
            ScWaitScreen oWait = ScWaitScreen.Display(braraVia.Properties.Version.Name + "-Objektvergleich wird gestartet...");
            ScObjCompare oWin = new ScObjCompare(oWait);
            oWin.Show();
        }

        [CommandMethod("ScObjExportToExcel")]
        public static void CmdScObjExportToExcel()
        {
            // The profile picker returns null when no profile is chosen, and in that case nothing
            // is exported.
            ObjectProfile oProfile = ObjectProfiles.Select(null, false, null);
            if (oProfile != null) ObjectManager.ExportToExcel(oProfile);
        }

        [CommandMethod("ScObjImportPreviews")]
        public static void CmdScObjImportPreviews()
        {
            ObjectManager.ImportThumbnails();
        }

        [CommandMethod("ScDbVacuum")]
        public static void CmdScDbVacuum()
        {
            string sException;
            // The exception text from the vacuum is not read here. Reporting goes through
            // ShowError with the command name and the same database that was vacuumed.
            SQLite.Vacuum(ObjectManager.Database, out sException);
            ShowError("ScDbVacuum", ObjectManager.Database);
        }

        [CommandMethod("ScDbProtocol")]
        public static void CmdScDbProtocol()
        {
            // The state is read before it is toggled, so the message reports the new state: if
            // logging was active it says it was switched off, and the other way round. The toggle
            // only takes effect after a restart.
            bool bActive = ScError.DbActive;
            ScError.ActivateDb(!bActive);
            Bricscad.ApplicationServices.Document oDwg = Application.DocumentManager.MdiActiveDocument;
            oDwg.Editor.WriteMessage("\nIch habe das Protokoll für den Datenbankzugriff " + (bActive ? "ausgeschalten" : "eingeschalten") + ". Die Änderung wird nach einem Neustart von AutoCAD aktiv.\n");
        }

        [CommandMethod("ScLispProtocol")]
        public static void CmdScLispProtocol()
        {
            // Works like the database protocol toggle, but flips the Lisp logging flag; the
            // message is built from the state read before the change.
            bool bActive = ScError.LispActive;
            ScError.ActivateLisp(!bActive);
            Bricscad.ApplicationServices.Document oDwg = Application.DocumentManager.MdiActiveDocument;
            oDwg.Editor.WriteMessage("\nIch habe das Protokoll der Lisp-Funktionen " + (bActive ? "ausgeschalten" : "eingeschalten") + ". Die Änderung wird nach einem Neustart von AutoCAD aktiv.\n");
        }

        [CommandMethod("ScTinCreate", CommandFlags.UsePickSet)]
        public static void CmdScTinCreate()
        {
            // An existing pickfirst selection is used first, which the UsePickSet flag allows. The
            // user is prompted only when there is no implied selection or it is empty.
            PromptSelectionResult oRes = Docs.CurrentEd.SelectImplied();

            if (oRes.Status != PromptStatus.OK || oRes.Value.Count == 0)
            {
                PromptSelectionOptions oPso = new PromptSelectionOptions();
                oPso.AllowDuplicates = false;
                oPso.AllowSubSelections = false;
                oPso.MessageForAdding = "Wählen Sie Punkte, Texte, Blöcke oder Polylinien als Datenquelle aus: ";
                oPso.MessageForRemoval = "Entfernen Sie Punkte, Texte, Blöcke oder Polylinien aus der aktuellen Auswahl: ";
                oPso.RejectObjectsFromNonCurrentSpace = true;
                oPso.SingleOnly = false;
                oPso.SinglePickInSpace = false;

                // The filter keeps only objects on the Model layout and limits them to the listed
                // entity types. The wildcard *POLYLINE matches both lightweight and old-style
                // polylines.
                SelectionFilter oFlt = new SelectionFilter(new TypedValue[] 
                                { 
                                    new TypedValue((int)DxfCode.LayoutName, "Model" ),
                                    new TypedValue((int)DxfCode.Start, "POINT,TEXT,INSERT,LINE,ARC,*POLYLINE,CIRCLE")
                                });
                
                oRes = Docs.CurrentEd.GetSelection(oPso, oFlt);
            }

            if (oRes.Status == PromptStatus.OK && oRes.Value.Count > 0)
            {
                // Points from every selected entity go into this one collection, so the
                // triangulation sees the combined point cloud of the whole selection.
                Point3dCollection oPts = new Point3dCollection();

                AutoCAD.TransactionHelper.Run(delegate(Teigha.DatabaseServices.Transaction oTrans)
                {
                    Entity oEnt;

                    foreach (ObjectId oId in oRes.Value.GetObjectIds())
                    {
                        oEnt = oTrans.GetObject(oId, OpenMode.ForRead) as Entity;
                        if (oEnt != null)
                        {
                            // Objects.GetPoints decides which points each entity type contributes.
                            // A null or empty result is skipped, so entities that give no points
                            // don't break the loop.
                            Point3dCollection oPtsEnt = Objects.GetPoints(oEnt, oTrans);
                            if (oPtsEnt != null && oPtsEnt.Count > 0) Points.AddRange(oPts, oPtsEnt);
                        }
                    }
                });

                // At least three points are needed to form a triangle. With two or fewer nothing
                // is created and the command ends silently.
                if (oPts != null && oPts.Count > 2)
                {
                    Faces.CreateTriangles(oPts);
                }
            }
        }

        [LispFunction("autocad_blocks_getsortentstable")]
        public static object LispScAutoCADBlocksGetSortentsTable(ResultBuffer rb)
        {
            // Returns the ObjectId from the block record's DrawOrderTableId. With no arguments the
            // current space is used; otherwise the argument must be a single ObjectId (type code
            // 5006) or a single block name (type code 5005). Any other argument shape returns nil.
            WriteLog("autocad_blocks_getsortentstable", rb);

            ObjectId oBlockId = ObjectId.Null;

            if (rb == null)
                oBlockId = Docs.CurrentDb.CurrentSpaceId;
            else
            {
                TypedValue[] args = rb.AsArray();

                if (args.Length == 1 && args[0].TypeCode == 5006)
                    oBlockId = (ObjectId)args[0].Value;
                else if (args.Length == 1 && args[0].TypeCode == 5005)
                {
                    string sBlockName = args[0].Value.ToString();
                    
                    using (var oTrans = TransactionHelper.Create())
                    {
                        BlockTable oBlockTable = oTrans.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                        // An unknown block name leaves oBlockId as ObjectId.Null, so the function
                        // falls through and returns nil.
                        if (oBlockTable.Has(sBlockName))
                            oBlockId = oBlockTable[sBlockName];

                        oTrans.Commit();
                    }
                }
                else
                    return null;
            }

            if (oBlockId != ObjectId.Null)
            {
                ObjectId oSavedId = ObjectId.Null;

                try
                {
                    using (var oTrans = TransactionHelper.Create())
                    {
                        // If the id is not a block table record, the cast gives null and reading
                        // DrawOrderTableId throws. The catch below absorbs that, and the result is
                        // nil.
                        BlockTableRecord oBlockRec = oTrans.GetObject(oBlockId, OpenMode.ForWrite) as BlockTableRecord;
                        oSavedId = oBlockRec.DrawOrderTableId;

                        oTrans.Commit();
                    }
                }
                catch (System.Exception ex)
                {
                    string m = ex.Message;
                }
 
                // nil is returned both when the id could not be read and when the record reports a
                // null draw order table id.
                if (oSavedId != ObjectId.Null)
                    return oSavedId;
            }

            return null;
        }

        [LispFunction("autocad_blocks_selectreferences")]
        public static ResultBuffer LispScAutoCADBlocksSelectReferences(ResultBuffer rb)
        {
            WriteLog("autocad_blocks_selectreferences", rb);

            // Accepts either (name flag …) or (file name flag …). The flag slot must hold T
            // (iPickAdd) or nil (iModelSpace). An optional list (iFilter) follows as a selection
            // filter. It returns a list of reference ObjectIds, or nil.
            if (rb == null) return null;            

            ResultBuffer oResBuf = null;
            ObjectIdCollection oIds = new ObjectIdCollection();

            TypedValue[] args = rb.AsArray();
            TypedValue[] rbFilter = null; 
            int iNextArg = args.Length;
            int iIndex = 0;

            string sBlockName = null;
            string sBlockFile = null;
            bool bPickAdd = false;
            bool bIgnoreModelSpace = false;

            // These type codes are compared against each argument's TypeCode. iFileDwg marks the
            // string arguments and iFilter marks the opening of the filter list.
            short iFileDwg = 5005;
            short iPickAdd = 5021;
            short iModelSpace = 5019;
            short iFilter = 5016;

            // A second string in slot 1 selects the file form. That form sets bIgnoreModelSpace,
            // and from then on the flag and filter positions are shifted by one.
            if (args.Length == 1 && (args[0].TypeCode == iFileDwg) ||
                args.Length > 1 && (args[1].TypeCode == iPickAdd) ||
                args.Length > 1 && (args[1].TypeCode == iModelSpace) ||
                args.Length > 1 && (args[1].TypeCode == iFilter)
               )
                sBlockName = args[0].Value.ToString();
            else if (args.Length > 1 && args[0].TypeCode == iFileDwg && args[1].TypeCode == iFileDwg)
            {
                bIgnoreModelSpace = true;
                sBlockFile = args[0].Value.ToString();
                sBlockName = args[1].Value.ToString();
            }
            else
                return null;
            
            // bPickAdd is true only when the flag slot holds T. When the flag slot already starts
            // the filter list, bPickAdd is false. Anything else returns nil.
            if (args.Length > 1 && !bIgnoreModelSpace && (args[1].TypeCode == iModelSpace || args[1].TypeCode == iPickAdd))
                bPickAdd = args[1].TypeCode == iPickAdd;
            else if (args.Length > 2 && bIgnoreModelSpace && (args[2].TypeCode == iModelSpace || args[2].TypeCode == iPickAdd))
                bPickAdd = args[2].TypeCode == iPickAdd;
            else if ((!bIgnoreModelSpace && args.Length > 1 && args[1].TypeCode == iFilter) ||
                     (bIgnoreModelSpace && args.Length > 2 && args[2].TypeCode == iFilter))
                bPickAdd = false;
            else
                return null;	    
	        
	        // iIndex points at the slot that must hold nil or the filter list. Example: ("Name" T
	        // nil) gives bPickAdd = true and iIndex = 2. ("Name" nil) gives iIndex = 1. ("Name" T)
	        // matches no branch and returns nil.
	        if (!bIgnoreModelSpace && args.Length > 1 && (args[1].TypeCode == iFilter || args[1].TypeCode == iModelSpace))
                iIndex = 1;
            else if (!bIgnoreModelSpace && args.Length > 2 && (args[2].TypeCode == iFilter || args[2].TypeCode == iModelSpace))
                iIndex = 2;
            else if (bIgnoreModelSpace && args.Length > 2 && (args[2].TypeCode == iFilter || args[2].TypeCode == iModelSpace))
                iIndex = 2;
            else if (bIgnoreModelSpace && args.Length > 3 && (args[3].TypeCode == iFilter || args[3].TypeCode == iModelSpace))
                iIndex = 3;
            else
                return null;

            // Only a list in the iIndex slot produces a filter. With nil in that slot, rbFilter
            // stays null and GetReferences is called without a filter.
            if (args[iIndex].TypeCode == 5016)
            {
                try
                {
                    // The copy leaves out the list opener at iIndex and the last argument, which
                    // is taken to close the list. Example: args [name, (, a, b, )] with iIndex = 1
                    // gives a size of 5 - 3 = 2 and copies indices 2 and 3. An argument array too
                    // short for this gives a negative size, which throws and returns nil.
                    rbFilter = new TypedValue[args.Length - (iIndex + 2)];
                    iNextArg = args.Length - 1;
                    for (int iIndFlt = iIndex + 1; iIndFlt < iNextArg; iIndFlt++)
                    {
                        TypedValue tVal = args[iIndFlt];
                        rbFilter[iIndFlt - iIndex - 1] = tVal;
                    }
                }
                catch
                {
                    return null;
                }
            }

            // sBlockFile is null in the name-only form and holds the drawing path in the file
            // form.
            oIds = Blocks.GetReferences(sBlockFile, sBlockName, bPickAdd, rbFilter);

            // An empty result returns nil rather than an empty list.
            if (oIds.Count > 0)
            {
                oResBuf = new ResultBuffer();
                foreach (ObjectId oId in oIds)
                    oResBuf.Add(new TypedValue((int)LispDataType.ObjectId, oId));
            }
 
            return oResBuf;
        }

        /// <summary>
        /// Schreibt einen Block als DWG-Datei
        /// </summary>
        /// <param name="rb">Die beiden übergebenen Argumente werden so interpretiert, dass sie dem Syntax entsprechen: 
        /// (autocad_blocks_wblock &lt;DWG_PATH&gt; &lt;BLOCK_NAME&gt;)
        /// </param>
        /// <returns>true, wenn der Block geschrieben wurde, false ist zurückzugeben
        /// wenn die Eingabedaten nicht zu interpretieren sind oder einen Fehler produziert haben</returns>
        [LispFunction("autocad_blocks_wblock")]
        public static bool LispScAutoCADBlocksWblock(ResultBuffer rb)
        {
            // With exactly two arguments, the second is either a block name or a selection set.
            // With more arguments, the second and third are read as a selection set, a base point,
            // a T/nil flag or a filter list. A path alone returns false.
            WriteLog("autocad_blocks_wblock", rb);

            if (rb != null)
            {
                TypedValue[] oArgs = rb.AsArray();

                string sDwgPath = string.Empty;

                // The first argument must always be the target drawing path. Any other type ends
                // the call with false.
                if (oArgs[0].TypeCode == (ushort)LispDataType.Text)
                    sDwgPath = oArgs[0].Value.ToString();
                else
                    return false;
			   
                if (oArgs.Length == 2)
                {
                    string sBlockName = string.Empty;

                    if (oArgs[1].TypeCode == (ushort)LispDataType.Text)
                        sBlockName = oArgs[1].Value.ToString();
                    else if ((int)oArgs[1].TypeCode == (int)LispDataType.SelectionSet)
                    {
                        // A selection set is written out directly by its ids. The pick flag passed
                        // here is always false, and no base point is given.
                        var oSelSet = (SelectionSet)oArgs[1].Value;

                        if (!string.IsNullOrEmpty(sDwgPath))
                            return AutoCAD.Blocks.Wblock(sDwgPath, (IEnumerable<ObjectId>)oSelSet.GetObjectIds(), false);
                        else
                            return false;
                    }
                    else
                        return false;
			     
                    if (!string.IsNullOrEmpty(sDwgPath) && !string.IsNullOrEmpty(sBlockName))
                        return AutoCAD.Blocks.Wblock(sDwgPath, sBlockName, false);
                    else
                        return false;			
                }
                else if (oArgs.Length > 2)
                {
                    // The base point defaults to the origin when neither slot holds a 2D or 3D
                    // point. A 2D point is lifted to Z = 0.
                    Point3d oBasePt = Point3d.Origin;
                    IEnumerable<ObjectId> oObjIds = null;
                    bool bPickAdd = false;
                    
                    // Only slots 1 and 2 are examined. If both hold object sources, the later one
                    // wins because oObjIds is overwritten.
                    for (int i = 1; i < 3; i++)
                    {
                        if ((int)oArgs[i].TypeCode == (int)LispDataType.SelectionSet)
                        {
                            var oSelSet = (SelectionSet)oArgs[i].Value;
                            oObjIds = oSelSet.GetObjectIds();
                        }
                        else if ((int)oArgs[i].TypeCode == (int)LispDataType.Point2d)
                        {
                            var oPt = (Point2d)oArgs[i].Value;
                            oBasePt = new Point3d(oPt.X, oPt.Y, 0);
                        }
                        else if ((int)oArgs[i].TypeCode == (int)LispDataType.Point3d)
                        {
                            oBasePt = (Point3d)oArgs[i].Value;
                        }
                        else if ((int)oArgs[i].TypeCode == (int)LispDataType.Nil || (int)oArgs[i].TypeCode == (int)LispDataType.T_atom)
                        {
                            bPickAdd = (int)oArgs[i].TypeCode == (int)LispDataType.T_atom;
                        }
                        else if ((int)oArgs[i].TypeCode == 5016 /* Filter */)
                        {
                            // A filter list takes the ids from the extension GetObjectIds starting
                            // at this slot. The loop stops here, so nothing after the list is read
                            // as a point or flag.
                            oObjIds = oArgs.GetObjectIds(i);
                            break;
                        }
                    }
			     
                    // Without objects from a selection set or filter, nothing is written and false
                    // is returned.
                    if (oObjIds != null && !string.IsNullOrEmpty(sDwgPath))
                    {
                        return AutoCAD.Blocks.Wblock(sDwgPath, oBasePt, oObjIds, bPickAdd);
                    }
                    else
                        return false;
                }
            }

            return false;
        }

        [LispFunction("selratix_contextmenu_show")]
        public static bool LispScContextMenuShow(ResultBuffer rb)
        {
            WriteLog("selratix_contextmenu_show", rb);

            // Strings are read starting at argument 0. false is returned only when no strings come
            // back at all.
            string[] aData = rb.GetStrings(0);
            if (aData != null && aData.Length > 0)
            {
                // Null and empty entries are removed before the menu is shown. The call still
                // returns true even if this leaves no items.
                aData = aData.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();

                KeywordContextMenu.ShowCurrent(aData);
                return true;
            }
            else
                return false;
        }

        [LispFunction("selratix_contextmenu_isvisible")]
        public static bool LispScContextMenuIsVisible(ResultBuffer rb)
        {
            WriteLog("selratix_contextmenu_isvisible", rb);

            // Reports the visibility of the current keyword context menu as T or nil, and ignores
            // any arguments.
            return KeywordContextMenu.IsCurrentVisible;
        }

        [LispFunction("selratix_contextmenu_close")]
        public static bool LispScContextMenuClose(ResultBuffer rb)
        {
            WriteLog("selratix_contextmenu_close", rb);

            // Always returns true, whether or not a menu was open.
            KeywordContextMenu.CloseCurrent();
            return true;
        }

        [LispFunction("autocad_dict_getorcreate")]
        public static object LispScDictsGetOrCreate(ResultBuffer rb)
        {
            WriteLog("autocad_dict_getorcreate", rb);

            object oVal = null;

            try
            {
                // The document is locked because a dictionary may be created, and a Lisp function
                // runs outside a normal command context. A single string (type code 5005) gets or
                // creates that dictionary. Two arguments get or create a sub-dictionary under a
                // parent given by name or by dictionary ObjectId.
                if (rb != null)
                {
                    using (Docs.CurrentDoc.LockDocument())
                    {
                        string strKey = "";
                        Teigha.DatabaseServices.Database oDb = Docs.CurrentDb;
                        TypedValue[] arrArgs = rb.AsArray();

                        // strKey is captured by the delegate. oVal is set inside the delegate and
                        // stays null if no dictionary comes back.
                        if (arrArgs.Length == 1 && arrArgs[0].TypeCode == 5005)
                        {
                            strKey = arrArgs[0].Value.ToString();

                            TransactionHelper.RunIn(oDb, delegate(Teigha.DatabaseServices.Transaction oTrans)
                            {
                                DBDictionary oDic = ExtDic.GetOrCreateDictionary(oTrans, strKey);
                                if (oDic != null)
                                    oVal = oDic.ObjectId;
                            });
                        }
                        else if (arrArgs.Length == 2 && arrArgs[1].TypeCode == 5005)
                        {
                            strKey = arrArgs[1].Value.ToString();
                            Teigha.DatabaseServices.ObjectId nParent = Teigha.DatabaseServices.ObjectId.Null;

                            // A named parent is itself created when it is missing, so a single
                            // call can create both levels.
                            if (arrArgs[0].TypeCode == 5005)
                            {
                                string strParent = arrArgs[0].Value.ToString();

                                TransactionHelper.RunIn(oDb, delegate(Teigha.DatabaseServices.Transaction oTrans)
                                {
                                    DBDictionary oDic = ExtDic.GetOrCreateDictionary(oTrans, strParent);
                                    if (oDic != null)
                                    {
                                        DBDictionary oSubDic = ExtDic.GetOrCreateDictionary(oTrans, oDic, strKey);
                                        if (oSubDic != null)
                                            oVal = oSubDic.ObjectId;
                                    }
                                });

                            }
                            else if (arrArgs[0].TypeCode == 5006)
                            {
                                Teigha.DatabaseServices.ObjectId nObj = (Teigha.DatabaseServices.ObjectId)arrArgs[0].Value;
                                // An ObjectId parent is only used when its class is
                                // AcDbDictionary. Any other id leaves the result nil, and no
                                // transaction is started.
                                if (nObj.ObjectClass.Name == "AcDbDictionary")
                                {
                                    TransactionHelper.RunIn(oDb, delegate(Teigha.DatabaseServices.Transaction oTrans)
                                    {
                                        // The parent is opened for write so that a missing
                                        // sub-dictionary can be added to it.
                                        DBDictionary oDic = oTrans.GetObject(nObj, OpenMode.ForWrite) as DBDictionary;
                                        if (oDic != null)
                                        {
                                            DBDictionary oSubDic = ExtDic.GetOrCreateDictionary(oTrans, oDic, strKey);
                                            if (oSubDic != null)
                                                oVal = oSubDic.ObjectId;
                                        }
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only Teigha exceptions are caught and logged, and the function then returns
                // whatever oVal holds, normally nil. Other exception types are not caught here.
                WriteLog("Fehler beim Erzeugen eines Dictionaries: " + ex.Message, null);
            }

            return oVal;
        }

        [LispFunction("autocad_layer_createfilters")]
        public static object LispScAutoCADLayerCreateFilters(ResultBuffer rb)
        {
            WriteLog("autocad_layer_createfilters", rb);

            return LayerFilterDefinitons.CreateFilters();
        }

        [LispFunction("autocad_layer_transparency")]
        public static bool LispScAutoCADLayerTransparency(ResultBuffer rb)
        {
            WriteLog("autocad_layer_transparency", rb);

            // Expects (layer percent [regen]). The layer is given by ObjectId or by name. The
            // percent is a 16-bit integer, and the optional third argument asks for a redraw when
            // it is T.
            if (rb != null)
            {
                TypedValue[] arrArgs = rb.AsArray();

                if (arrArgs.Length == 2 || arrArgs.Length == 3)
                {
                    if (arrArgs[1].TypeCode == (int)LispDataType.Int16 && (short)arrArgs[1].Value < 256 && (short)arrArgs[1].Value >= 0)
                    {
                        // The percent is turned into an alpha value, where 255 is opaque. For
                        // example, 0 gives 255, 50 gives floor(127.5) = 127, and 100 gives 0.
                        byte nTrans = Convert.ToByte(Math.Floor(255.0 * ((100.0 - (short)arrArgs[1].Value) / 100.0)));
                        bool isSuc = false;
                        // With no third argument a redraw is done by default. With a third
                        // argument, only T triggers it.
                        bool bRegen = arrArgs.Length == 2 || arrArgs[2].TypeCode == (int)LispDataType.T_atom;
                        ObjectId nLayer = ObjectId.Null;

                        if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId ||
                            arrArgs[0].TypeCode == (int)LispDataType.Text)
                        {
                            Database oDb = Docs.CurrentDb;

                            TransactionHelper.Run(delegate(Teigha.DatabaseServices.Transaction oTrans)
                            {
                                LayerTable oLayerTbl = oTrans.GetObject(oDb.LayerTableId, OpenMode.ForRead) as LayerTable;
                                LayerTableRecord oLayerRec = null;

                                // The ObjectId form is checked with the layer table's Has before
                                // it is opened. A foreign or deleted id then leaves oLayerRec null
                                // and the result false.
                                if (arrArgs[0].TypeCode == (int)LispDataType.ObjectId)
                                {
                                    if (oLayerTbl.Has((ObjectId)arrArgs[0].Value))
                                    {
                                        oLayerRec = oTrans.GetObject((ObjectId)arrArgs[0].Value, OpenMode.ForWrite) as LayerTableRecord;
                                    }
                                }
                                if (arrArgs[0].TypeCode == (int)LispDataType.Text)
                                {
                                    if (oLayerTbl.Has(arrArgs[0].Value.ToString()))
                                    {
                                        oLayerRec = oTrans.GetObject(oLayerTbl[arrArgs[0].Value.ToString()], OpenMode.ForWrite) as LayerTableRecord;
                                    }
                                }

                                if (oLayerRec != null)
                                {
                                    nLayer = oLayerRec.ObjectId;

                                    oLayerRec.Color = oLayerRec.Color;
                                    oLayerRec.Transparency = new Teigha.Colors.Transparency(nTrans);

                                    isSuc = true;
                                }
                            });

                            // The redraw runs in a second transaction, after the transparency
                            // change has been committed by the first.
                            if (isSuc && bRegen && nLayer != ObjectId.Null)
                            {
                                TransactionHelper.Run(delegate(Teigha.DatabaseServices.Transaction oTrans)
                                {
                                    bool bCnt = false;
                                    BlockTable oBlocks = oTrans.GetObject(oDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                                    BlockTableRecord oSpaceRec = oTrans.GetObject(oBlocks[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;
                                    // Only entities stored directly in model space are marked.
                                    // Entities inside blocks or on paper space layouts are not
                                    // visited.
                                    foreach (ObjectId nId in oSpaceRec)
                                    {
                                        Entity oEnt = oTrans.GetObject(nId, OpenMode.ForRead) as Entity;
                                        if (oEnt != null && oEnt.LayerId == nLayer)
                                        {
                                            if (!bCnt) bCnt = true;
                                            // Each matching entity is upgraded to write so that
                                            // RecordGraphicsModified can flag its display as
                                            // changed.
                                            oEnt.UpgradeOpen();
                                            oEnt.RecordGraphicsModified(true);
                                        }
                                    }
                                    // A single graphics flush is queued, and only when at least
                                    // one entity was marked.
                                    if (bCnt) oTrans.TransactionManager.QueueForGraphicsFlush();
                                });
                            }

                            // The result tells whether the layer was found and changed. It does
                            // not depend on the redraw.
                            return isSuc;
                        }
                    }
                }
            }
            return false;
        }

        [LispFunction("autocad_scalelist_get")]
        public static object LispScScaleListGet(ResultBuffer rb)
        {
            WriteLog("autocad_scalelist_get", rb);

            // Only a call without arguments is answered. Any argument makes the function return
            // nil.
            if (rb == null)
            {
                Scales oScales = new Scales(Docs.CurrentDb);
                TypedValueCollection oRbCol = new TypedValueCollection();

                // The result is one outer list that holds a three-element list for each annotation
                // scale: name, paper units and drawing units.
                oRbCol.AddListBegin();
                foreach (AnnotationScale oItem in oScales)
                {
                    oRbCol.AddListBegin();
                    oRbCol.Add(oItem.Name.ToTypedValue());
                    oRbCol.Add(oItem.PaperUnits.ToTypedValue());
                    oRbCol.Add(oItem.DrawingUnits.ToTypedValue());
                    oRbCol.AddListEnd();
                }
                oRbCol.AddListEnd();

                return oRbCol.ToResultBuffer();
            }

            return null;
        }

        [LispFunction("autocad_scalelist_set")]
        public static bool LispScScaleListSet(ResultBuffer rb)
        {
            WriteLog("autocad_scalelist_set", rb);

            if (rb != null)
            {
                TypedValue[] args = rb.AsArray();

                // Needs exactly three arguments: the scale name as text and two numbers, which may
                // each be a double, a 32-bit integer or a 16-bit integer. Both numbers are
                // converted to double before Scales.Add is called, and its result is returned. Any
                // other shape returns false.
                if (args.Length == 3 && args[0].TypeCode == (ushort)LispDataType.Text &&
                    (args[1].TypeCode == (ushort)LispDataType.Double || 
                     args[1].TypeCode == (ushort)LispDataType.Int32 ||
                     args[1].TypeCode == (ushort)LispDataType.Int16) &&
                    (args[2].TypeCode == (ushort)LispDataType.Double ||
                     args[2].TypeCode == (ushort)LispDataType.Int32 ||
                     args[2].TypeCode == (ushort)LispDataType.Int16)
                   )
                {
                    return Scales.Add(Docs.CurrentDb, args[0].Value.ToString(), Convert.ToDouble(args[1].Value), Convert.ToDouble(args[2].Value));
                }                
            }

            return false;
        }
    }
}
