/*
 * Helpers for block definitions and block references in a drawing database. Dynamic block
 * references are resolved to their defining record, and those ids are what the selection code
 * compares. GetReferences finds the references of a named block in two ways: by selecting every
 * matching entity at once, or by prompting the user. While the user is prompted, it fills the
 * static fields _BlockId and _Editor so that the SelectionAdded handler can drop picked objects
 * belonging to other blocks. The Wblock overloads write a list of objects, or a whole block, to a
 * new DWG file and return false on any failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using braraVia.Common;

using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Block functions
    /// </summary>
    public static class Blocks
    {
        private static ObjectId _BlockId;
        private static Editor _Editor;

        /// <summary>
        /// Get the count of objects in the block
        /// </summary>
        /// <param name="oBlock"></param>
        /// <returns></returns>
        public static int Count(BlockTableRecord oBlock)
        {
            // The count comes from walking the record's enumerator to its end, so it is zero for
            // an empty block.
            int nCount = 0;
            BlockTableRecordEnumerator oEnum = oBlock.GetEnumerator();
            while (oEnum.MoveNext()) { nCount++; }
            return nCount;
        }


        /// <summary>
        /// Drawing previews are not supported on this platform, always returns -1
        /// </summary>
        /// <returns></returns>
        public static int CreateDrawingPreview(Database oDb, bool isUnused)
        {
            // Both parameters are ignored. The Wblock methods call this method and discard the
            // result.
            return -1;
        }


        /// <summary>
        /// Get the name of a effective blockreference
        /// </summary>
        /// <param name="oBlockRef"></param>
        /// <returns></returns>
        public static string GetEffectiveBlockName(BlockReference oBlockRef)
        {
            // A plain reference keeps its own name. For a dynamic reference, the name is read from
            // its dynamic block table record instead, so every variant of one dynamic block
            // reports the same name.
            string sBlockName = oBlockRef.Name;
            if (oBlockRef.IsDynamicBlock)
            {
                ObjectId nBlock = oBlockRef.DynamicBlockTableRecord;
                // If the id does not open as a BlockTableRecord, the name falls back to the fixed
                // text "Unbekannt". The opened record is disposed as soon as its name has been
                // read.
                BlockTableRecord oBlock = nBlock.GetObject(OpenMode.ForRead) as BlockTableRecord;
                if (oBlock != null)
                {
                    sBlockName = oBlock.Name;
                    oBlock.Dispose();
                    oBlock = null;
                }
                else
                    sBlockName = "Unbekannt";
            }
            return sBlockName;
        }

        
        /// <summary>
        /// Get the Id of an effective blockreference
        /// </summary>
        /// <param name="oBlockRef"></param>
        /// <returns></returns>
        public static ObjectId GetEffectiveBlockTableRecord(BlockReference oBlockRef)
        {
            // A dynamic reference resolves to its dynamic block table record, so all variants of
            // one dynamic block map to the same id. GetReferences and SelectionAdded compare
            // against this id.
            ObjectId nBlock = ObjectId.Null;
            if (oBlockRef.IsDynamicBlock)
                nBlock = oBlockRef.DynamicBlockTableRecord;
            else
                nBlock = oBlockRef.BlockTableRecord;
            return nBlock;
        }


        /// <summary>
        /// Get the Id of an effective blockreference
        /// </summary>
        /// <param name="nBlockRef"></param>
        /// <returns></returns>
        public static ObjectId GetEffectiveBlockTableRecord(ObjectId nBlockRef)
        {
            ObjectId nBlock = ObjectId.Null;

            // An id that does not open as a BlockReference, such as a line, gives ObjectId.Null.
            // SelectionAdded treats that as a non-match.
            BlockReference oBlockRef = nBlockRef.GetObject(OpenMode.ForRead) as BlockReference;
            if (oBlockRef != null)
            {
                nBlock = GetEffectiveBlockTableRecord(oBlockRef);
                oBlockRef.Dispose();
                oBlockRef = null;
            }
            return nBlock;
        }


        /// <summary>
        /// Erzeugt einen BlockTableRecord oder gibt diesen zurück, wenn er bereits existiert
        /// </summary>
        /// <param name="sName">Name der BlockTableRecord</param>
        /// <returns></returns>
        public static ObjectId GetOrCreate(string sName)
        {
            // Runs the transaction overload through TransactionHelper.Run and hands back only the
            // id. The id stays ObjectId.Null if the delegate never assigns it.
            ObjectId nBlock = ObjectId.Null;
            TransactionHelper.Run(
                delegate(Transaction _tr)
                {
                    nBlock = GetOrCreate(sName, _tr).ObjectId;
                }
            );
            return nBlock;
        }


        /// <summary>
        /// Erzeugt einen BlockTableRecord oder gibt diesen zurück, wenn er bereits existiert
        /// </summary>
        /// <param name="sName">Name der BlockTableRecord</param>
        /// <param name="oTrans">OpenCloseTransaction</param>
        /// <returns></returns>
        public static BlockTableRecord GetOrCreate(string sName, Transaction oTrans)
        {
            BlockTableRecord oBlock = null;

            // A null transaction returns null. The block table is always taken from
            // Docs.CurrentDb, so the transaction passed in must belong to the current document's
            // database.
            if (oTrans != null)
            {
                // The table is opened for write even when the name already exists. If the name
                // exists, that record is returned opened for write.
                BlockTable oBt = oTrans.GetObject(Docs.CurrentDb.BlockTableId, OpenMode.ForWrite) as BlockTable;

                if (oBt.Has(sName))
                    oBlock = oTrans.GetObject(oBt[sName], OpenMode.ForWrite) as BlockTableRecord;
                else
                {
                    // A new record gets the given name and origin 0,0,0. It is added to the table
                    // first and then registered with the transaction, so it is committed or rolled
                    // back together with that transaction.
                    oBlock = new BlockTableRecord();
                    oBlock.Name = sName;
                    oBlock.Origin = new Point3d(0, 0, 0);
                    oBt.Add(oBlock);
                    oTrans.AddNewlyCreatedDBObject(oBlock, true);
                }
            }
            return oBlock;
        }


        /// <summary>
        /// Gets a list of objectids of references that match strBlockName
        /// </summary>
        /// <param name="strPrompt"></param>
        /// <param name="strBlockName"></param>
        /// <param name="getAllReferences"></param>
        /// <returns></returns>
        public static ObjectIdCollection GetReferences(string strPrompt, string strBlockName, bool getAllReferences, TypedValue[] arrFilter)
        {
            // The result is empty when the block name is not in the table, when the selection
            // fails or is cancelled, or when nothing matches.
            ObjectIdCollection lstObjects = new ObjectIdCollection();
            Database _db = Docs.CurrentDb;
            Editor _ed = Docs.CurrentEd;

            ObjectId _btId = _db.BlockTableId;

            TransactionHelper.RunIn(_db,
                delegate(Transaction _tr)
                {
                    BlockTable oBt = _tr.GetObject(_btId, OpenMode.ForRead) as BlockTable;
                    if (oBt.Has(strBlockName))
                    {
                        _StaticTransaction = _tr;

                        ObjectId nBlock = oBt[strBlockName];

                        // With no filter given, only INSERT entities can be selected. A filter
                        // passed by the caller replaces this default completely.
                        if (arrFilter == null || arrFilter.Length == 0)
                            arrFilter = new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") };
                        SelectionFilter oFilter = new SelectionFilter(arrFilter);

                        // This branch selects all entities that pass the filter without prompting,
                        // then keeps only those whose effective record equals the named block. Any
                        // exception is swallowed, and whatever had been collected so far is
                        // returned.
                        if (getAllReferences)
                        {
                            try
                            {
                                PromptSelectionResult oPsRes = _ed.SelectAll(oFilter);
                                int nCount = 0;
                                if (oPsRes.Status == PromptStatus.OK && oPsRes.Value != null && (nCount = oPsRes.Value.Count) > 0)
                                {
                                    SelectionSet oSs = oPsRes.Value;

                                    for (int i = 0; i < nCount; i++)
                                        if (GetEffectiveBlockTableRecord(oSs[i].ObjectId) == nBlock)
                                            lstObjects.Add(oSs[i].ObjectId);
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                // Duplicates and sub-selections are turned off. A null prompt gets
                                // a default German prompt text that includes the block name.
                                PromptSelectionOptions oPso = new PromptSelectionOptions();
                                oPso.AllowDuplicates = false;
                                oPso.AllowSubSelections = false;

                                if (strPrompt == null)
                                    oPso.MessageForAdding = ("\nBlockreferenzen mit dem Namen \"" + strBlockName + "\" auswählen: ");
                                else
                                    oPso.MessageForAdding = strPrompt;
                                oPso.MessageForRemoval = ("\nBlockreferenzen mit dem Namen \"" + strBlockName + "\" entfernen: ");

                                // The handler reads these two fields while GetSelection is
                                // running, so they must be set before the handler is attached and
                                // the prompt starts.
                                _BlockId = nBlock;
                                _Editor = _ed;

                                // The handler removes non-matching objects as they are picked, so
                                // the final selection contains only references of the named block.
                                _ed.SelectionAdded += new SelectionAddedEventHandler(SelectionAdded);

                                PromptSelectionResult oPsRes = _ed.GetSelection(oPso, oFilter);

                                if (oPsRes.Status == PromptStatus.OK && oPsRes.Value != null && oPsRes.Value.Count > 0)
                                {
                                    for (int j = 0; j < oPsRes.Value.Count; j++)
                                    {
                                        ObjectId nReference = oPsRes.Value[j].ObjectId;
                                        // Null ids are skipped. Every other id in the result has
                                        // already passed the filter and the handler.
                                        if (nReference != ObjectId.Null)
                                            lstObjects.Add(nReference);
                                    }
                                }
                                _Editor = null;
                                _BlockId = ObjectId.Null;
                            }
                            finally
                            {
                                // Detaching in finally keeps a failed or cancelled prompt from
                                // leaving the handler attached. Removal with a new delegate
                                // instance works because event removal matches delegates by target
                                // and method.
                                _ed.SelectionAdded -= new SelectionAddedEventHandler(SelectionAdded);
                            }
                        }
                        _StaticTransaction = null;
                    }
                }
            );
            return lstObjects;
        }


        /// <summary>
        /// SelectionAddedEventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SelectionAdded(object sender, SelectionAddedEventArgs e)
        {
            // prefilter objects on em
            if (e.AddedObjects != null && e.AddedObjects.Count > 0)
            {
                // Entries are walked from the last index down to the first, so e.Remove(i) never
                // shifts the indexes still to be visited. For example, with three entries,
                // removing index 2 and then index 0 leaves index 1 untouched.
                int nExcludedObjects = 0;
                SelectionSet oSS = e.AddedObjects;
                for (int i = oSS.Count - 1; i >= 0; i--)
                {
                    ObjectId nBlock = GetEffectiveBlockTableRecord(oSS[i].ObjectId);
                    // An object whose effective record is null, meaning it is not a block
                    // reference, is excluded just like a reference to a different block.
                    if (nBlock.IsNull || nBlock != _BlockId)
                    {
                        nExcludedObjects++;
                        e.Remove(i);
                    }
                }
                // The German message uses the singular for one object and the count otherwise. For
                // example, three removals print "3 Objekte ausgefiltert...".
                if (nExcludedObjects > 0)
                    _Editor.WriteMessage("\n" + (nExcludedObjects == 1 ? "Ein Objekt" : nExcludedObjects.ToString() + " Objekte") + " ausgefiltert...");
            }
        }


        /// <summary>
        /// Create a block from a list of objects
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="lstObj"></param>
        /// <returns></returns>
        public static bool Wblock(string strFile, IEnumerable<ObjectId> lstObj, bool showUnusedSpace = false)
        { return Wblock(strFile, Point3d.Origin, lstObj, showUnusedSpace); }

        /// <summary>
        /// The ids are copied into an ObjectIdCollection because the collection overload, which
        /// does the work, takes that type.
        /// </summary>
        public static bool Wblock(string strFile, Point3d ptPoint, IEnumerable<ObjectId> lstObj, bool showUnusedSpace = false)
        {
            ObjectIdCollection objIds = new ObjectIdCollection();
            foreach (ObjectId id in lstObj) { objIds.Add(id); }
            return Wblock(strFile, ptPoint, objIds, showUnusedSpace);
        }

        /// <summary>
        /// Create a block from a collection of objectids
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="lstObj"></param>
        /// <returns></returns>
        public static bool Wblock(string strFile, ObjectIdCollection lstObj, bool showUnusedSpace = false)
        { return Wblock(strFile, Point3d.Origin, lstObj, showUnusedSpace); }

        public static bool Wblock(string strFile, Point3d ptPoint, ObjectIdCollection lstObj, bool showUnusedSpace = false)
        {
            // An empty collection returns false at once, and no file is written.
            bool isSuc = false;
            if (lstObj.Count > 0)
            {
                // The source database is taken from the first id, so all ids must come from that
                // same database.
                Database oDb = lstObj[0].Database;
                try
                {
                    // The target database is created with its default contents and is disposed
                    // when the using block ends, whether or not saving succeeds.
                    using (Database oNewDb = new Database(true, false))
                    {
                        // ptPoint becomes the base point of the written drawing. With
                        // DuplicateRecordCloning.Ignore, records that already exist in the target
                        // are kept rather than replaced.
                        oDb.Wblock(oNewDb, lstObj, ptPoint, DuplicateRecordCloning.Ignore);
                        // Before saving, the new database's view is set by View.ZoomExtents with a
                        // factor of 1.05.
                        TransactionHelper.RunIn(oNewDb,
                            delegate(Transaction oTrans) { View.ZoomExtents(oNewDb, 1.05); }
                        );
                        CreateDrawingPreview(oNewDb, showUnusedSpace);

                        // The drawing is saved in AC1027 DWG format. An exception at any step
                        // leaves isSuc false.
                        oNewDb.SaveAs(strFile, DwgVersion.AC1027);
                    }
                    isSuc = true;
                }
                catch { }
            }
            return isSuc;
        }


        /// <summary>
        /// Create a block from a block
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="strBlock"></param>
        /// <returns></returns>
        public static bool Wblock(string strFile, string strBlock, bool showUnusedSpace = false)
        {
            // The name is looked up in the current document's block table. If the name is missing,
            // no file is written and false is returned.
            bool isSuc = false;
            Database oDb = Docs.CurrentDb;
            TransactionHelper.RunIn(oDb,
                delegate(Transaction oTrans)
                {
                    BlockTable oBt = oTrans.GetObject(oDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                    if (oBt.Has(strBlock))
                    {
                        // The id-based overload runs while this read transaction is still open,
                        // and its result becomes the return value.
                        isSuc = Wblock(strFile, oBt[strBlock], showUnusedSpace);
                    }
                }
            );
            return isSuc;
        }


        /// <summary>
        /// Create a block from a block
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="idBlock"></param>
        /// <returns></returns>
        public static bool Wblock(string strFile, ObjectId idBlock, bool showUnusedSpace = false)
        {
            bool isSuc = false;
            try
            {
                // Database.Wblock(idBlock) builds a new database from the block's contents. That
                // database is disposed when the using block ends.
                using (Database oNewDb = idBlock.Database.Wblock(idBlock))
                {
                    TransactionHelper.RunIn(oNewDb,
                        delegate(Transaction oTrans) { View.ZoomExtents(oNewDb, 1.05); }
                    );
                    CreateDrawingPreview(oNewDb, showUnusedSpace);

                    // This save passes the source database's security parameters along with the
                    // AC1027 format. Any exception returns false.
                    oNewDb.SaveAs(strFile, true, DwgVersion.AC1027, idBlock.Database.SecurityParameters);
                }
                isSuc = true;
            }
            catch { }
            return isSuc;
        }


        /// <summary>
        /// The static transaction
        /// </summary>
        private static Transaction _StaticTransaction = null;
    }
}
