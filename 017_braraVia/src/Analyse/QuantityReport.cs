/*
 * Runs a quantity analysis over AutoCAD drawing entities and exposes the results as filtered
 * geometry lists, data records, a summary database file and a DXF export. The caller chooses the
 * input ids, through a selection filter or an explicit list, and Analyse then runs RunAnalyse.
 * RunAnalyse clears the previous result, wraps each live object in a QuantityReportGeometry and,
 * when ReadIslands is set, removes smaller contained polygons from each larger one. All filtered
 * views, exports and GetObject read the shared _GeometryData list and return nothing while it is
 * empty. GetIslands works on a finished analysis: it tags outer polygons and cloned islands with
 * numbered XData under _MapKey.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Geo = Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using ac = Autodesk.AutoCAD.ApplicationServices.Application;
using braraVia.AutoCAD;
using braraVia.Common;
using System.ComponentModel;
using Autodesk.AutoCAD.Runtime;
using braraVia.SelraTix;
using System.Linq;

namespace braraVia.Analyse
{
    /// <summary>
    /// Holds one analysis result per document and gives filtered views, exports and island tagging
    /// over it.
    /// </summary>
    public class QuantityReport
    {
        #region VARIABLES

        /// <summary>
        /// Set from the document's hash code; the Document property looks the document up again
        /// through Docs.Get with this value.
        /// </summary>
        private int _Id = 0;
        private string _Name = null;
        private string _Path = null;
        /// <summary>
        /// Assigned through the out parameter of ScObj.FromObjList in RunAnalyse; stays null until
        /// the first analysis that has live objects.
        /// </summary>
        private ScObjDatas _UsedDefinitions = null;
        /// <summary>
        /// Null until the first analysis that has live objects, so Clear checks it before clearing.
        /// </summary>
        private List<ScObj> _AnalyzedObjects = null;
        /// <summary>
        /// Created once and only cleared afterwards; HasResult and every filtered view depend on
        /// its count.
        /// </summary>
        private QuantityReportGeometries _GeometryData = new QuantityReportGeometries();
        /// <summary>
        /// Collects the ids of island clones that GetIslands appends to the drawing; clearing it
        /// does not erase those entities.
        /// </summary>
        private ObjectIdCollection _Islands = new ObjectIdCollection();
        /// <summary>
        /// Registered application name used both to write and to find the island marker XData.
        /// </summary>
        private const string _MapKey = "AcMap_E615D161-C9D7-11d3-839F-0060B0FB6B57";
        
        #endregion


        #region PROPERTIES

        public List<ScObj> AnalyzedObjects
        {
            get { return _AnalyzedObjects; }
        }

        public Document Document
        {
            get { return Docs.Get(_Id); }
        }

        public QuantityReportGeometries GeometryData
        {
            get { return _GeometryData; }
        }

        /// <summary>
        /// Like InvalidObjects, this keeps the items whose IsValid is false; WriteDXF exports them.
        /// </summary>
        public QuantityReportGeometries GraphicObjects
        {
            get
            {
                // Each read builds a new list, so changing the returned list leaves _GeometryData
                // unchanged.
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => !oObj.IsValid)) : (new QuantityReportGeometries());
            }
        }

        public int Id
        {
            get { return _Id; }
        }

        public QuantityReportGeometries InvalidObjects
        {
            get
            {
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => !oObj.IsValid)) : (new QuantityReportGeometries());
            }
        }

        public string Name
        {
            get { return _Name; }
            // Keeps only the file name without extension, so a document named Site.dwg gives Name
            // "Site".
            set { _Name = System.IO.Path.GetFileNameWithoutExtension(value); }
        }

        /// <summary>
        /// Input ids for the next RunAnalyse; ids of erased objects are dropped there, not here.
        /// </summary>
        public ObjectId[] Objects { get; set; }

        public string Path
        {
            get { return _Path; }
            // Keeps only the directory part of the given file path.
            set { _Path = System.IO.Path.GetDirectoryName(value); }
        }

        /// <summary>
        /// When false, RunAnalyse skips the phase that removes nested polygons and fills Identic.
        /// </summary>
        public bool ReadIslands { get; set; }
        
        public ScObjDatas UsedDefinitions
        {
            get { return _UsedDefinitions; }
        }

        public QuantityReportGeometries ValidObjects
        {
            get
            {
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.IsValid)) : (new QuantityReportGeometries());
            }
        }

        public QuantityReportGeometries ValidPolygons
        {
            get
            {
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.IsValidPolygon)) : (new QuantityReportGeometries());
            }
        }

        public QuantityReportGeometries ValidPolylines
        {
            get
            {
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.IsValidPolyline)) : (new QuantityReportGeometries());
            }
        }

        public QuantityReportGeometries ValidSymbolsOrPPOs
        {
            get
            {
                // Filters on flags of the wrapped ScObj rather than on the geometry's own
                // validity.
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.ScObj.IsValidSymbolOrPPO)) : (new QuantityReportGeometries());
            }
        }

        public QuantityReportGeometries ValidPPOs
        {
            get
            {
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.ScObj.IsForPresentation)) : (new QuantityReportGeometries());
            }
        }

        public QuantityReportGeometries ValidSymbols
        {
            get
            {
                return (HasResult) ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.ScObj.IsValidSymbol)) : (new QuantityReportGeometries());
            }
        }
        #endregion CUSTOM PROPERTIES


        #region CONSTRUCTOR
        public QuantityReport() : this(Docs.CurrentDoc) { }

        public QuantityReport(Document oDoc)
        {
            ReadIslands = true;
            // The report registers itself in QuantityReports before its own fields are set.
            QuantityReports.Add(this);
            _Id = oDoc.GetHashCode();
            // Starts with an empty array, so an analysis before any selection finds no objects.
            Objects = new ObjectId[0];
            // Path and Name both come from the document's full name, and GetFileName later joins
            // them back with a new extension.
            Path = oDoc.Name;
            Name = oDoc.Name;
        }
        #endregion CONSTRUCTOR


        #region PUBLIC METHODS
        /// <summary>
        /// Durchsucht das gesamte Doc
        /// </summary>
        public void Analyse()
        {
            // Fills Objects with every entity matching Filter.AllScObjOfModelSpace, then analyses
            // them; an empty selection clears the result.
            SetObjects(Filter.AllScObjOfModelSpace);
            RunAnalyse();
        }

        public void Analyse(IEnumerable<ObjectId> lstObjects)
        {
            // A null or empty list resets Objects as well as the result lists, so a previous
            // result does not linger.
            if (lstObjects != null && lstObjects.Count() > 0)
            {
                Objects = lstObjects.ToArray();
                RunAnalyse();
            }
            else
                Clear(false);
        }

        public DataRecords AsRecords()
        {
            return AsRecords(ValidObjects);
        }

        public DataRecords AsRecords(List<QuantityReportGeometry> lstItems)
        {
            DataRecords lstRecords = new DataRecords();

            // An empty input list gives an empty DataRecords.
            if (lstItems.Count > 0)
                lstRecords.AddRange(lstItems.Select(oItem => oItem.AsRecord()));

            return lstRecords;
        }

        /// <summary>
        /// The default keeps Objects so a new analysis can reuse the same input; passing false also
        /// empties Objects.
        /// </summary>
        public void Clear(bool doClearListsOnly = true)
        {
            if (!doClearListsOnly)
                Objects = new ObjectId[0];

            if (_AnalyzedObjects != null)
                _AnalyzedObjects.Clear();

            if (_UsedDefinitions != null)
                _UsedDefinitions.Clear();

            if (_GeometryData != null)
                _GeometryData.Clear();

            // Only forgets the tracked island ids; tagged clones stay in the drawing.
            ClearIslands(false);
        }

        /// <summary>
        /// Löscht alle gespeicherten Insel-Daten / Eingeschlossene Flächen aus der Database
        /// </summary>
        public void ClearIslandData()
        {
            using (Document.LockDocument())
            {
                // Runs the removal in its own transaction under a document lock.
                TransactionHelper.RunIn(Document.Database, delegate(Transaction _tr)
                {
                    ClearIslandData(_tr);
                });
            }
        }

        private void ClearIslandData(Autodesk.AutoCAD.DatabaseServices.Transaction oTrans)
        {
            // Group code -3 starts the XData part of the filter and 1001 names the application, so
            // only entities that carry _MapKey XData are selected.
            TypedValue[] arrFilter = new TypedValue[]
                {
                    new TypedValue(-3),
                    new TypedValue(1001, _MapKey)
                };

            PromptSelectionResult psr = Document.Editor.SelectAll(new SelectionFilter(arrFilter));

            if (psr.Status == PromptStatus.OK && psr.Value.Count > 0)
            {
                // Builds a buffer that holds only the application key and no values. Setting it
                // removes the marker XData of each selected object.
                var xd = new TypedValueCollection();
                xd.Add(new TypedValue(1001, _MapKey));

                foreach (ObjectId nObj in psr.Value.GetObjectIds())
                {
                    using (var oObj = oTrans.GetObject(nObj, OpenMode.ForWrite))
                    {
                        try
                        {
                            // Entities that cannot take the new XData are skipped silently, so one
                            // failure does not abort the rest.
                            oObj.XData = (ResultBuffer)xd;
                        }
                        catch { }
                    }
                }
            }
        }

        public void ClearIslands(bool doPurgeLayer = false)
        {
            if (_Islands.Count > 0)
            {
                _Islands.Clear();
            }
        }

        /// <summary>
        /// Writes the used definitions to a .dbf beside the drawing, for example Site.dbf next to
        /// Site.dwg, and returns what Export.ReportSummaryDatabase returns, or null without a
        /// result.
        /// </summary>
        public string CreateReportSummaryDatabase()
        {
            if (HasResult)
                return Export.ReportSummaryDatabase(GetFileName(".dbf"), _UsedDefinitions.Cast<ScObj>().ToList());
            else
                return null;
        }

        public string CreateReportSummaryDatabase(string strDestFile)
        {
            if (HasResult)
                return Export.ReportSummaryDatabase(strDestFile, _UsedDefinitions.Cast<ScObj>().ToList());
            else
                return null;
        }

        public string GetFileName(string strExt = null)
        {
            // An empty or null extension falls back to .dwg, and a bare "dbf" becomes ".dbf".
            if (strExt == null || strExt == "")
                strExt = ".dwg";
            else if (!strExt.Contains("."))
                strExt = "." + strExt;

            return System.IO.Path.Combine(Path, Name + strExt);
        }

        private ResultBuffer GetIslandsData(int nId, bool isIsland)
        {
            // Marker layout after the application name: the integer 2, the group number shared by
            // an outer polygon and its islands, then -1 for an island or 1 for the outer polygon.
            ResultBuffer xd = new ResultBuffer
                (
                    new TypedValue(1001, _MapKey),
                    new TypedValue((int)DxfCode.ExtendedDataInteger32, 2),
                    new TypedValue((int)DxfCode.ExtendedDataInteger32, nId),
                    new TypedValue((int)DxfCode.ExtendedDataInteger32, (isIsland) ? -1 : 1)
                );
            return xd;
        }

        private void SetIslandsData(Transaction oTrans, ObjectId nObj, int nId, bool isIsland)
        {
            using (var oObj = oTrans.GetObject(nObj, OpenMode.ForWrite))
            {
                try
                {
                    // Overwrites the entity's XData with the marker; failures are ignored.
                    oObj.XData = GetIslandsData(nId, isIsland);
                }
                catch { }
            }
        }

        private void GetIslands(Transaction oTrans, QuantityReportGeometry oPoly, int nId)
        {
            // Works on the island entities of one polygon, not on the polygon itself.
            foreach (ObjectId nObj in oPoly.Islands.Select(oIslObj => oIslObj.ScObj.ObjectId))
            {
                using (var oObj = oTrans.GetObject(nObj, OpenMode.ForWrite))
                {
                    try
                    {
                        // Opens the island's owner block record so the clone lands in the same
                        // space as its source.
                        var oBlock = oTrans.GetObject(oObj.OwnerId, OpenMode.ForWrite) as BlockTableRecord; // ist Layoutobject
                        var oClone = oObj.Clone() as Entity;
                        // Strips the EED handled by EED.DeleteAllOfSc from the clone before the
                        // island marker is set.
                        EED.DeleteAllOfSc(oClone);
                        oClone.XData = GetIslandsData(nId, true);

                        ObjectId nIslandId = oBlock.AppendEntity(oClone);
                        // Registers the appended clone with the transaction so it is kept when the
                        // transaction commits.
                        oTrans.AddNewlyCreatedDBObject(oClone, true);
                        _Islands.Add(nIslandId);
                    }
                    catch { }
                }
            }
        }
        
        /// <summary>
        /// Berechnet alle Flächen, die von andere Flächen eingeschlossen werden und schreibt diese Info in die Objekte selbst
        /// </summary>
        public ObjectIdCollection GetIslands()
        {
            // Forgets earlier clone ids first; clones created by earlier calls are not erased.
            ClearIslands(false);
            // Needs a finished analysis, because ValidPolygons is empty without a result.
            QuantityReportGeometries lstPolygons = new QuantityReportGeometries(ValidPolygons.FindAll(oObj => oObj.HasIslands));

            if (lstPolygons.Count > 0)
            {
                // The application name must be registered in the drawing before XData using it can
                // be written.
                EED.RegApp(Document, _MapKey);

                using (Document.LockDocument())
                {
                    TransactionHelper.RunIn(Document.Database, delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                    {
                        // Removes markers left by a previous run, so stale group numbers cannot
                        // mix with the new ones.
                        ClearIslandData(_tr);

                        int nId = 0;
                        foreach (var oObj in lstPolygons)
                        {
                            // Groups are numbered from 1 in list order: the second polygon gets 2,
                            // and its outer tag and all its island clones carry 2.
                            nId++;
                            SetIslandsData(_tr, oObj.ScObj.ObjectId, nId, false);
                            GetIslands(_tr, oObj, nId);
                        }
                    });
                }
            }
            // Returns the field itself, so a later Clear or ClearIslands also empties the
            // collection the caller holds.
            return _Islands;
        }

        public QuantityReportGeometry GetObject(ObjectId nObj)
        {
            // Returns the geometry whose ScObj has the given id, or null when there is no result
            // or no match.
            if (HasResult && _GeometryData.Any(oItem => oItem.ScObj.ObjectId == nObj))
                return _GeometryData.FirstOrDefault(oItem => oItem.ScObj.ObjectId == nObj);
            else
                return null;
        }

        public bool HasResult { get { return _GeometryData.Count > 0; } }

        private void RunAnalyse()
        {
            // Clears only the result lists, keeping Objects as the input for this run.
            Clear();

            // Drops ids for which Erased() reports true; when none remain, the result stays empty.
            ObjectId[] arrObj = Objects.ToList().FindAll(nObj => !nObj.Erased()).ToArray();

            if (arrObj.Length > 0)
            {
                TransactionHelper.RunIn(Document.Database, delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
                {
                    _AnalyzedObjects = ScObj.FromObjList(arrObj, out _UsedDefinitions);

                    if (_AnalyzedObjects.Count > 0)
                    {
                        using (var oPM = new Autodesk.AutoCAD.Runtime.ProgressMeter())
                        {
                            oPM.SetLimit(3);
                            oPM.Start("Ich lese die Geometriedaten aus...");
                            oPM.MeterProgress();
                            // First phase of three: wraps every analysed object, valid or not, in
                            // a QuantityReportGeometry.
                            _AnalyzedObjects.ForEach(oItem => _GeometryData.Add(new QuantityReportGeometry(_tr, oItem)));

                            QuantityReportGeometries lstPolygons = new QuantityReportGeometries(_GeometryData.FindAll(oObj => oObj.IsValidPolygon));
                            lstPolygons.Sort(delegate(QuantityReportGeometry o1, QuantityReportGeometry o2)
                            {
                                // The negated comparison sorts by area descending, so areas 5, 20
                                // and 12 are visited as 20, 12, 5 and larger polygons are handled
                                // first.
                                return -o1.AreaByGeometry.CompareTo(o2.AreaByGeometry);
                            });
                            oPM.MeterProgress();
                            // Candidates for subtraction are split once by their own flags, before
                            // any containment test.
                            QuantityReportGeometries lstInlands = new QuantityReportGeometries(lstPolygons.FindAll(oItem => oItem.IsSubtractFromIsland));
                            QuantityReportGeometries lstOverlays = new QuantityReportGeometries(lstPolygons.FindAll(oItem => oItem.IsSubtractFromOverlay));
                            oPM.MeterProgress();
                            var lstIds = new QuantityReportGeometries();
                            oPM.Stop();
                            

                            if (ReadIslands)
                            {
                                oPM.SetLimit(lstPolygons.Count);
                                oPM.Start("Ich berechne die Inselflächen ...");

                                foreach (var oGeom in lstPolygons)
                                {
                                    oPM.MeterProgress();

                                    // The temporary list is reused for every polygon, so it is
                                    // emptied first.
                                    lstIds.Clear();
                                    // IslandDetection on the outer object decides the test:
                                    // ContainsCompetitor against island candidates, otherwise
                                    // ContainsOverlay against overlay candidates.
                                    QuantityReportGeometries lstSubtract = (oGeom.ScObj.IslandDetection) ? new QuantityReportGeometries(lstInlands.FindAll(oItem => oGeom.ContainsCompetitor(oItem))) : new QuantityReportGeometries(lstOverlays.FindAll(oItem => oGeom.ContainsOverlay(oItem)));

                                    if (lstSubtract.Count > 0)
                                    {
                                        foreach (var oItem in lstSubtract)
                                        {
                                            // A contained polygon with the same geometry size is
                                            // recorded as identical rather than removed; only
                                            // differing ones go to RemoveNested.
                                            if (oGeom.Geometry.SameSizeAs(oItem.Geometry))
                                                oGeom.Identic.Add(oItem);
                                            else
                                                lstIds.Add(oItem);
                                        }

                                        if (lstIds.Count > 0)
                                            oGeom.RemoveNested(lstIds);
                                    }
                                }
                            }

                            oPM.Stop();
                        }
                    }
                });
            }
        }

        public void SetObjects(TypedValue[] arrFilter)
        {
            TransactionHelper.RunIn(Document.Database, delegate(Autodesk.AutoCAD.DatabaseServices.Transaction _tr)
           {
               var oEditor = Document.Editor;
               PromptSelectionResult objScPSR = oEditor.SelectAll(new SelectionFilter(arrFilter)); // alle SelraTix Objekte in Zeichnung

               // Any failed or empty selection resets Objects and the result, so a later Analyse
               // finds nothing.
               if (objScPSR.Status == PromptStatus.OK && objScPSR.Value != null && objScPSR.Value.Count > 0)
                   Objects = objScPSR.Value.GetObjectIds();
               else
                   Clear(false);
           });
        }

        public string WriteDXF()
        {
            return WriteDXF(null);
        }

        public string WriteDXF(string strFileName)
        {
            // A given name keeps its folder and base name but always gets .dxf, so out.txt becomes
            // out.dxf.
            if (strFileName == null || strFileName == "")
                strFileName = GetFileName(".dxf");
            else
                strFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(strFileName), System.IO.Path.GetFileNameWithoutExtension(strFileName) + ".dxf");

            if (HasResult)
            {

                ObjectIdCollection coll = new ObjectIdCollection();
                // Only items that are not valid are exported, and hatches among them are skipped.
                foreach (QuantityReportGeometry oItem in GraphicObjects)
                    if (!oItem.ScObj.IsHatch)
                        coll.Add(oItem.ScObj.ObjectId);

                if (coll.Count > 0)
                {
                    try
                    {
                        // An existing file is deleted first so the export writes a new file.
                        if (System.IO.File.Exists(strFileName))
                            System.IO.File.Delete(strFileName);

                        Database db = Document.Database.Wblock(coll, Geo.Point3d.Origin);
                        // Writes the block-copied database as DXF in the R12 (AC1009) format with
                        // 8 decimal places.
                        db.DxfOut(strFileName, 8, DwgVersion.AC1009);
                    }
                    catch (System.Exception exc)
                    {
                        Document.Editor.WriteMessage("\nKann die Objekte nicht nach " + strFileName + " schreiben: " + exc.Message + "\n");
                        strFileName = null;
                    }
                }
            }
            // The path is returned whenever a file exists there; on a failed write it was set to
            // null, which makes the result null.
            return (System.IO.File.Exists(strFileName)) ? strFileName : null;
        }
        #endregion PUBLIC METHODS
    }
}
