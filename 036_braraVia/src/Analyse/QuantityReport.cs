/*
 * Reads a selection of objects from one document and builds a geometry record for each inside a
 * single transaction. For polygons, it subtracts nested or overlaid polygons as islands. Objects
 * is filled by SetObjects or Analyse(list), and RunAnalyse then fills AnalyzedObjects,
 * UsedDefinitions and GeometryData. Every filtered view and export reads GeometryData, so they all
 * stay empty until an analyse produces geometry. GetIslands writes numbered extended data onto
 * polygons that have islands and appends tagged clones of those islands to the owning block.
 * Results can be exported as records, as a summary database or as a DXF.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using System.Collections.Generic;
using System.Linq;
using System;

namespace braraVia.Analyse
{
  public class QuantityReport
  {
    /// <summary>
    /// Registered application name for the island numbering written as extended data;
    /// ClearIslandData also selects objects by it.
    /// </summary>
    const string _MapKey = "AcMap_E615D161-C9D7-11d3-839F-0060B0FB6B57";
    /// <summary>
    /// Hash code of the document; the Document property looks the document up through Docs.Get on
    /// every access instead of holding a reference.
    /// </summary>
    int _Id;
    string _Name, _Path;
    /// <summary>
    /// Stays null until the first analyse, where ScObj.FromObjList fills it as an out parameter.
    /// </summary>
    ScObjDatas _UsedDefinitions = null;
    List<ScObj> _AnalyzedObjects = null;
    QuantityReportGeometries _GeometryData = new QuantityReportGeometries();
    /// <summary>
    /// Ids of the island clones appended by GetIslands; clearing this collection leaves the clones
    /// in the drawing.
    /// </summary>
    ObjectIdCollection _Islands = new ObjectIdCollection();
    /// <summary>
    /// Selection to analyse; it is replaced by SetObjects or Analyse(list) and emptied only by
    /// Clear(false).
    /// </summary>
    ObjectId[] _Objects;
    bool _ReadIslands;

    #region Properties

    public List<ScObj> AnalyzedObjects { get { return _AnalyzedObjects; } }

    public Document Document { get { return Docs.Get(_Id); } }
    public QuantityReportGeometries GeometryData { get { return _GeometryData; } }
    /// <summary>
    /// Selects the entries whose IsValid is false; WriteDXF takes its object ids from this view.
    /// </summary>
    public QuantityReportGeometries GraphicObjects { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => !oObj.IsValid)) : new QuantityReportGeometries(); } }
    public int Id { get { return _Id; } }
    public QuantityReportGeometries InvalidObjects { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => !oObj.IsValid)) : new QuantityReportGeometries(); } }
    public string Name
    {
      get { return _Name; }
      // Only the base name is stored, e.g. a value of C:\maps\site.dwg keeps "site".
      set { _Name = System.IO.Path.GetFileNameWithoutExtension(value); }
    }
    public ObjectId[] Objects { get => _Objects; set => _Objects = value; }
    public string Path
    {
      get { return _Path; }
      // Only the directory is stored, e.g. C:\maps\site.dwg keeps C:\maps; GetFileName recombines
      // it with Name.
      set { _Path = System.IO.Path.GetDirectoryName(value); }
    }
    public bool ReadIslands { get => _ReadIslands; set => _ReadIslands = value; }
    public ScObjDatas UsedDefinitions { get { return _UsedDefinitions; } }
    /// <summary>
    /// Each view filters GeometryData afresh on every get and returns an empty collection while
    /// HasResult is false.
    /// </summary>
    public QuantityReportGeometries ValidObjects { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.IsValid)) : new QuantityReportGeometries(); } }
    public QuantityReportGeometries ValidPolygons { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.IsValidPolygon)) : new QuantityReportGeometries(); } }
    public QuantityReportGeometries ValidPolylines { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.IsValidPolyline)) : new QuantityReportGeometries(); } }
    /// <summary>
    /// This view and the next two test flags on the ScObj, not on the geometry record.
    /// </summary>
    public QuantityReportGeometries ValidSymbolsOrPPOs { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.ScObj.IsValidSymbolOrPPO)) : new QuantityReportGeometries(); } }
    public QuantityReportGeometries ValidPPOs { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.ScObj.IsForPresentation)) : new QuantityReportGeometries(); } }
    public QuantityReportGeometries ValidSymbols { get { return HasResult ? new QuantityReportGeometries(GeometryData.FindAll(oObj => oObj.ScObj.IsValidSymbol)) : new QuantityReportGeometries(); } }
    #endregion

    public QuantityReport() : this(Docs.CurrentDoc) { }

    public QuantityReport(Document oDoc)
    {
      // Island subtraction runs by default unless a caller turns ReadIslands off before analysing.
      ReadIslands = true;
      // The instance is registered before any other field is set.
      QuantityReports.Add(this);
      _Id = oDoc.GetHashCode();
      Objects = new ObjectId[] { };
      // Path and Name both come from the document name, and their setters split it into directory
      // and base name.
      Path = oDoc.Name;
      Name = oDoc.Name;
    }

    #region analyse
    /// <summary>
    /// Runs the analyse for all scObj of modelspace.
    /// </summary>
    public void Analyse()
    {
      // If the selection fails, SetObjects calls Clear(false), so RunAnalyse then finds no objects
      // and leaves the results empty.
      SetObjects(Filter.AllScObjOfModelSpace);
      RunAnalyse();
    }


    /// <summary>
    /// Runs the analyse.
    /// </summary>
    /// <param name="lstObjects">The object list.</param>
    public void Analyse(IEnumerable<ObjectId> lstObjects)
    {
      // A null or empty list clears results and selection instead of analysing.
      if (lstObjects != null && lstObjects.Count() > 0)
      {
        Objects = lstObjects.ToArray();
        RunAnalyse();
      }
      else
        Clear(false);
    }

    #endregion

    #region create functions
    public DataRecords AsRecords()
    {
      // Without an argument, only entries whose IsValid is true are turned into records.
      return AsRecords(ValidObjects);
    }

    public DataRecords AsRecords(List<QuantityReportGeometry> lstItems)
    {
      DataRecords oReturn = new DataRecords();
      // Each item contributes one record through its AsRecord; an empty list yields an empty
      // DataRecords.
      if (lstItems.Count > 0)
        oReturn.AddRange(lstItems.Select(oItem => oItem.AsRecord()));
      return oReturn;
    }

    /// <summary>
    /// Clears the lists and islands.
    /// </summary>
    /// <param name="doClearListsOnly">True:Only lists will be cleared.<br></br>False: Lists and islands will be cleared.</param>
    public void Clear(bool doClearListsOnly = true)
    {
      // The selection is dropped only when false is passed; the result lists are cleared in both
      // cases.
      if (!doClearListsOnly)
        Objects = new ObjectId[] { };
      if (_AnalyzedObjects != null) _AnalyzedObjects.Clear();
      if (_UsedDefinitions != null) _UsedDefinitions.Clear();
      if (_GeometryData != null) _GeometryData.Clear();
      // Only the remembered island ids are forgotten; entities already appended to the drawing
      // remain.
      ClearIslands(false);
    }

    /// <summary>
    /// Clears the island data.
    /// </summary>
    public void ClearIslandData()
    {
      // The document is locked so its objects can be opened for write inside the transaction.
      using (DocumentLock oLock = Document.LockDocument())

      {
        Database db = Document.Database;
        TransactionHelper.RunIn(db, delegate (Transaction _tr)
        {
          ClearIslandData(_tr);

        });
      }
    }

    /// <summary>
    /// Clears the island data within <paramref name="oTrans"/>.
    /// </summary>
    /// <param name="oTrans">The o trans.</param>
    void ClearIslandData(Transaction oTrans)
    {
      // The filter matches every entity that carries extended data under _MapKey.
      TypedValue[] arrFilter = new TypedValue[] { new TypedValue((int)DxfCode.XDataStart), new TypedValue((int)DxfCode.ExtendedDataRegAppName, _MapKey) };
      PromptSelectionResult oPSR = Document.Editor.SelectAll(new SelectionFilter(arrFilter));
      if (oPSR.Status == PromptStatus.OK && oPSR.Value.Count > 0)
      {
        // An XData buffer holding only the application name removes that application's data from
        // the object when assigned.
        ResultBuffer oXdata = new ResultBuffer();
        oXdata.BeginList();
        oXdata.Add(new TypedValue((int)DxfCode.XDataStart, _MapKey));
        oXdata.EndList();
        foreach (ObjectId nObj in oPSR.Value.GetObjectIds())
          using (DBObject oObj = oTrans.GetObject(nObj, OpenMode.ForWrite))
          {
            try
            {
              // Objects that reject XData keep their old data, and the loop continues with the
              // next id.
              oObj.XData = oXdata;
            }
            catch { /* some object types doesn't support X-Data, so catch the exceptions when attach. */}
          }
      }
    }

    /// <summary>
    /// Clears the list of island objects.
    /// </summary>
    /// <param name="doPurgeLayer">Not used.</param>
    public void ClearIslands(bool doPurgeLayer = false)
    {
      if (_Islands.Count > 0)
      {
        _Islands.Clear();
      }
    }

    public string CreateReportSummaryDatabase()
    {
      if (HasResult)
        return Export.ReportSummaryDatabase(GetFileName(".dbf"), _UsedDefinitions.Cast<ScObj>().ToList());
      return null;
    }

    public string CreateReportSummaryDatabase(string strDestFile)
    {
      if (HasResult)
        return Export.ReportSummaryDatabase(strDestFile, _UsedDefinitions.Cast<ScObj>().ToList());
      return null;
    }

    /// <summary>
    /// Gets the file name.
    /// </summary>
    /// <param name="strExt">The file extension.</param>
    /// <returns>The complete file name including the extension.</returns>
    public string GetFileName(string strExt = null)
    {
      // Normalises the extension: null or "" becomes ".dwg", and "csv" becomes ".csv". With Path
      // C:\maps and Name site, "dxf" gives C:\maps\site.dxf.
      if (strExt == null || strExt == "")
        strExt = ".dwg";
      else if (!strExt.Contains("."))
        strExt = "." + strExt;
      return System.IO.Path.Combine(Path, Name + strExt);
    }

    /// <summary>
    /// Gets the island data.
    /// </summary>
    /// <param name="nId">The island number.</param>
    /// <param name="isIsland">if set to <c>true</c> the object is a island object.</param>
    /// <returns>ResultBuffer with extended data.</returns>
    ResultBuffer GetIslandsData(int nId, bool isIsland)
    {
      // Layout is the application name followed by three 32-bit integers: 2, the island number,
      // and -1 for an island clone or 1 for its surrounding polygon.
      TypedValue[] oReturn = new TypedValue[]
                      {
                        new TypedValue((int)DxfCode.XDataStart),
                        new TypedValue((int)DxfCode.ExtendedDataRegAppName, _MapKey),
                        new TypedValue((int)DxfCode.ExtendedDataInteger32,2),
                        new TypedValue((int)DxfCode.ExtendedDataInteger32,nId),
                        new TypedValue((int)DxfCode.ExtendedDataInteger32,isIsland?-1:1)
                      };
      return new ResultBuffer(oReturn);
    }

    void SetIslandsData(Transaction oTrans, ObjectId nObj, int nId, bool isIsland)
    {
      using (DBObject oObj = oTrans.GetObject(nObj, OpenMode.ForWrite))
        try
        {
          // If the object rejects XData, the exception is swallowed and the object stays untagged.
          oObj.XData = GetIslandsData(nId, isIsland);
        }
        catch { /* some object types doesn't support X-Data, so catch the exceptions when attach. */}
    }

    void GetIslands(Transaction oTrans, QuantityReportGeometry oPoly, int nId)
    {
      // Island entries are resolved back to their drawing objects through their ScObj ids.
      foreach (ObjectId nObj in oPoly.Islands.Select(oIslObj => oIslObj.ScObj.ObjectId))
      {
        using (DBObject oIsland = oTrans.GetObject(nObj, OpenMode.ForWrite))
          try
          {
            // A non-block owner makes oBlock null; the resulting exception is caught and that
            // island is skipped.
            BlockTableRecord oBlock = oTrans.GetObject(oIsland.OwnerId, OpenMode.ForWrite) as BlockTableRecord;
            // The clone is stripped of its Sc extended data and tagged as an island with the
            // polygon's number, so it shares that number with its polygon.
            Entity oInsula = oIsland.Clone() as Entity;
            EED.DeleteAllOfSc(oInsula);
            oInsula.XData = GetIslandsData(nId, true);
            ObjectId nInsula = oBlock.AppendEntity(oInsula);
            oTrans.AddNewlyCreatedDBObject(oInsula, true);
            // Only clones that were appended successfully are remembered.
            _Islands.Add(nInsula);
          }
          catch { /* ignore objects that are not owned by a BlockTableRecord. */}
      }
    }

    /// <summary>
    /// Gets the follow up objects of a PolygonObj stored in ObjectIds.
    /// </summary>
    /// <returns>ObjectIds of all found islands.</returns>
    public ObjectIdCollection GetIslands()
    {
      // Ids from a previous call are dropped first, so the returned collection holds only this
      // run's clones.
      ClearIslands();
      // Only valid polygons that report islands are numbered.
      QuantityReportGeometries lstPolygons = new QuantityReportGeometries(ValidPolygons.FindAll(oObj => oObj.HasIslands));
      if (lstPolygons.Count > 0)
      {
        // The application must be registered before any XData under _MapKey can be written.
        EED.RegApp(Document, _MapKey);
        using (DocumentLock oLock = Document.LockDocument())
        {
          Database db = Document.Database;
          TransactionHelper.RunIn(db, delegate (Transaction _tr)
          {
            // Existing _MapKey data is stripped first, so numbers from an earlier run do not
            // remain on objects outside this run.
            ClearIslandData(_tr);
            // Numbers start at 1 in ValidPolygons order: the first polygon gets 1 with flag 1, and
            // each of its island clones gets 1 with flag -1.
            int nInsulaId = 0;
            foreach (QuantityReportGeometry oPoly in lstPolygons)
            {
              nInsulaId++;
              SetIslandsData(_tr, oPoly.ScObj.ObjectId, nInsulaId, false);
              GetIslands(_tr, oPoly, nInsulaId);
            }
          });
        }
      }

      return _Islands;
    }

    public QuantityReportGeometry GetObject(ObjectId nObj)
    {
      // Returns the first entry with a matching id, or null when there is no result or no match.
      if (HasResult && _GeometryData.Any(oItem => oItem.ScObj.ObjectId == nObj))
        return _GeometryData.FirstOrDefault(oItem => oItem.ScObj.ObjectId == nObj);
      return null;
    }

    /// <summary>
    /// An analyse that produces no geometry records counts as having no result.
    /// </summary>
    public bool HasResult { get { return _GeometryData.Count > 0; } }

    void RunAnalyse()
    {
      TransactionHandler oTransact = null;
      // Clear() keeps Objects but empties the previous results before they are rebuilt.
      Clear();
      // Erased ids are dropped so they are never opened in the transaction.
      var arrObj = Objects.ToList().FindAll(nObj => !nObj.Erased()).ToArray();

      if (arrObj.Length > 0)
      {
        Database dbW = Document.Database;
        if (oTransact == null)
          oTransact = delegate (Transaction _tr)
          {
            _AnalyzedObjects = ScObj.FromObjList(arrObj, out _UsedDefinitions);
            if (_AnalyzedObjects.Count > 0)
            {
              using (ProgressMeter oPM = new ProgressMeter())
              {
                oPM.SetLimit(3);
                oPM.Start("Ich lese die Geometriedaten aus...");
                oPM.MeterProgress();
                // One geometry record is built per analysed object within the running transaction.
                _AnalyzedObjects.ForEach(oItem => _GeometryData.Add(new QuantityReportGeometry(_tr, oItem)));
                QuantityReportGeometries GeomPolygons = new QuantityReportGeometries(_GeometryData.FindAll(oObj => oObj.IsValidPolygon));
                // sort all by areasize
                GeomPolygons.Sort(delegate (QuantityReportGeometry o1, QuantityReportGeometry o2)
                {
                  // The negated comparison sorts by descending area: areas 50, 200 and 10 are
                  // ordered 200, 50, 10, so larger polygons are handled first.
                  return -o1.AreaByGeometry.CompareTo(o2.AreaByGeometry);
                });
                oPM.MeterProgress();

                // Two candidate pools are built: one for polygons using island detection and one
                // for those using overlay containment.
                QuantityReportGeometries GeomIslandSubtractors = new QuantityReportGeometries(GeomPolygons.FindAll(oItem => oItem.IsSubtractFromIsland));
                QuantityReportGeometries GeomOverlaySubtractors = new QuantityReportGeometries(GeomPolygons.FindAll(oItem => oItem.IsSubtractFromOverlay));

                oPM.MeterProgress();

                QuantityReportGeometries oNested = new QuantityReportGeometries();
                oPM.Stop();

                if (ReadIslands)
                {
                  oPM.SetLimit(GeomPolygons.Count);
                  oPM.Start("Ich berechne die Inselflächen ...");
                  foreach (QuantityReportGeometry oGeom in GeomPolygons)
                  {
                    oPM.MeterProgress();
                    // oNested is reused, so it must be emptied for each polygon.
                    oNested.Clear();
                    QuantityReportGeometries oSubtractors;
                    // IslandDetection chooses the test: ContainsCompetitor against island
                    // subtractors, otherwise ContainsOverlay against overlay subtractors.
                    if (oGeom.ScObj.IslandDetection)
                      oSubtractors = new QuantityReportGeometries(GeomIslandSubtractors.FindAll(oItem => oGeom.ContainsCompetitor(oItem)));
                    else
                      oSubtractors = new QuantityReportGeometries(GeomOverlaySubtractors.FindAll(oItem => oGeom.ContainsOverlay(oItem)));
                    if (oSubtractors.Count > 0)
                    {
                      // Candidates of the same size are recorded as Identic instead of being
                      // subtracted; all others go to RemoveNested together.
                      foreach (QuantityReportGeometry oGeomTarget in oSubtractors)
                        if (oGeom.Geometry.SameSizeAs(oGeomTarget.Geometry))
                          oGeom.Identic.Add(oGeomTarget);
                        else
                          oNested.Add(oGeomTarget);
                      if (oNested.Count > 0)
                        oGeom.RemoveNested(oNested);
                    }
                  }
                }
                oPM.Stop();
              }
            }
          };

        // The whole analysis, including the island subtraction, runs inside this one transaction.
        TransactionHelper.RunIn(dbW, oTransact);
      }
    }

    public void SetObjects(TypedValue[] arrFilter)
    {
      Document oDoc = Document;
      Database dbW = oDoc.Database;
      TransactionHelper.RunIn(dbW, delegate (Transaction _tr)
      {
        Editor oEditor = oDoc.Editor;
        PromptSelectionResult oPSR = oEditor.SelectAll(new SelectionFilter(arrFilter));
        // A failed or empty selection clears both the results and the previous selection.
        if (oPSR.Status == PromptStatus.OK && oPSR.Value != null && oPSR.Value.Count > 0)
          Objects = oPSR.Value.GetObjectIds();
        else
          Clear(false);
      });
    }

    #endregion

    #region Export Functions

    /// <summary>
    /// Writes the export DXF.
    /// </summary>
    /// <returns>Filename if successfully; Otherwise null or empty string.</returns>
    public string WriteDXF()
    {
      return WriteDXF(null);
    }

    /// <summary>
    /// Writes the export DXF.
    /// </summary>
    /// <param name="strFileName">Name of the file.</param>
    /// <returns>Filename if successfully; Otherwise null or empty string.</returns>
    public string WriteDXF(string strFileName)
    {
      // An empty name uses the report's own name; any other name keeps its directory and is forced
      // to .dxf, e.g. C:\out\plan.txt becomes C:\out\plan.dxf.
      if (strFileName == null || strFileName == "")
        strFileName = GetFileName(".dxf");
      else
        strFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(strFileName), System.IO.Path.GetFileNameWithoutExtension(strFileName) + ".dxf");

      if (HasResult)
      {
        // copy map objects into Objectcollection without hatches!
        ObjectIdCollection oCol = new ObjectIdCollection();
        // Hatches are left out of the export.
        foreach (QuantityReportGeometry oObj in GraphicObjects)
          if (!oObj.ScObj.IsHatch)
            oCol.Add(oObj.ScObj.ObjectId);
        if (oCol.Count > 0)
        {
          try
          {
            // An existing file is deleted before writing, so DxfOut can create it anew.
            if (System.IO.File.Exists(strFileName))
              System.IO.File.Delete(strFileName);
            // Wblock copies the ids into a new database with the origin as base point, and DxfOut
            // writes it with 8 decimal places in the AC1009 format.
            Database db = Document.Database.Wblock(oCol, Point3d.Origin);
            db.DxfOut(strFileName, 8, DwgVersion.AC1009);
          }
          catch (System.Exception e)
          {
            // On failure the error is reported in the editor, and the name is nulled so the method
            // returns null.
            Document.Editor.WriteMessage("\nKann die Objekte nicht nach " + strFileName + " schreiben: " + e.Message + "\n");
            strFileName = null;
          }
        }
      }
      // The path is returned whenever a file exists there after the steps above; a null name gives
      // false from File.Exists and so returns null.
      return System.IO.File.Exists(strFileName) ? strFileName : null;
    }
    #endregion
  }

}
