/*
 * Provides Lisp entry points for analysing SelraTix objects: area lookup, topology filtering,
 * island division, offset direction, overlap and structure-measure table export, and quantity
 * report analysis. The functions that read a single drawing object (area, islands, offset
 * direction) run their work inside a TransactionHandler executed by TransactionHelper.Run. The
 * lambda writes its result into a captured local, which is read after Run returns. Objects are
 * wrapped through ScObj.FromObjList before their properties or topology are read. The report
 * helpers resolve a quantity report either from the current document or from a numeric Id, given
 * as a number or text, through the shared QuantityReports registry.
 */
using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.ADO;
using braraVia.Common;
using braraVia.SelraTix;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Methods

        /// <summary>
        /// Prüft, ob der Wert eine Zahl oder ein Text ist
        /// </summary>
        private static bool IsNumberOrText(TypedValue oVal)
        {
            // Text is accepted along with Int16, Int32 and Double, so an Id may arrive as "12" as
            // well as 12.
            return oVal.TypeCode == (int)LispDataType.Text || oVal.TypeCode == (int)LispDataType.Int16 ||
                oVal.TypeCode == (int)LispDataType.Int32 || oVal.TypeCode == (int)LispDataType.Double;
        }

        /// <summary>
        /// Liefert den Wert als Ganzzahl
        /// </summary>
        private static int GetInt(TypedValue oVal)
        {
            // A value of any other type gives 0; converting text and numbers is left to
            // Common.Convert.ToInt.
            if (IsNumberOrText(oVal))
                return Common.Convert.ToInt(oVal.Value);
            return 0;
        }

        /// <summary>
        /// Liefert den Mengenbericht zum aktuellen Dokument oder zur übergebenen Id
        /// </summary>
        private static QuantityReport GetReport(ResultBuffer rb)
        {
            QuantityReport report = null;
            // Without arguments, the current document's report is used only if one already exists;
            // no report is created here.
            if (rb == null)
            {
                if (QuantityReports.Has(Docs.CurrentDoc))
                    report = QuantityReports.Get(Docs.CurrentDoc);
            }
            else
            {
                TypedValue[] arrVals = rb.AsArray();
                // With arguments, the first value is read as a report Id. A first value that is
                // neither number nor text, or an Id with no registered report, leaves report null.
                if (arrVals.Length >= 1 && IsNumberOrText(arrVals[0]))
                {
                    int scId = GetInt(arrVals[0]);
                    if (QuantityReports.Has(scId))
                        report = QuantityReports.Get(scId);
                }
            }
            return report;
        }
        #endregion

        #region Lisp Functions

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_area
        /// </summary>
        [LispFunction("selratix_scanalyse_area")]
        public static object LispScAnalyseArea(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_area", rb);
            // Stays 0 when no positive area is found, so a valid object without an area returns
            // 0.0 rather than nil.
            double reaArea = 0;
            if (rb != null)
            {
                TransactionHandler tsh = null;
                TypedValue[] arrVals = rb.AsArray();
                // Needs exactly one object id that is not erased; anything else returns nil.
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && 
                    !Objects.Erased((ObjectId)arrVals[0].Value))
                {
                    if (tsh == null)
                        tsh = new TransactionHandler(oTr =>
                            {
                                ScObjDatas oData = default(ScObjDatas);
                                var scObj = ScObj.FromObjList(new[] { (ObjectId)arrVals[0].Value }, ref oData);
                                // Two properties decide which area property applies. If PRR is
                                // positive, the PRF value is used; otherwise, if PRRMM is
                                // positive, the PRFMM value is used; if both are 0 or less, the
                                // area stays 0. Example: PRR 0 and PRRMM 2 read PRFMM.
                                var colDiv1 = scObj[0].getAreaProperty(ScProperty.ScHeadPRR);
                                var colDiv2 = scObj[0].getAreaProperty(ScProperty.ScHeadPRRMM);
                                double ea = 0;
                                if (colDiv1 > 0)
                                    ea = scObj[0].getAreaProperty(ScProperty.ScHeadPRF);
                                else if(colDiv2 > 0)
                                    ea = scObj[0].getAreaProperty(ScProperty.ScHeadPRFMM);
                                // A zero or negative area is not copied, so reaArea keeps its 0.
                                if (ea > 0)
                                    reaArea = ea;
                            }
                        );
                    // The lambda only runs inside Run, so reaArea holds the area once Run has
                    // returned.
                    TransactionHelper.Run(tsh);
                    return reaArea;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_exportoverlaptable
        /// </summary>
        [LispFunction("selratix_scanalyse_exportoverlaptable")]
        public static string LispScAnalyseExportOverlapTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_exportoverlaptable", rb);
            DataRecords records = new DataRecords();
            // GetRecords reads the records from index 0. With no arguments, or when no records can
            // be read, the overlap table is deleted instead and nil is returned.
            if (rb != null && (records = rb.GetRecords(0)) != null)
                return braraVia.Analyse.Export.ExportOverlapTable(records);
            else
                braraVia.Analyse.Export.ExportOverlapTableDelete(null);
            return null;
        }

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_deleteoverlaptable
        /// </summary>
        [LispFunction("selratix_scanalyse_deleteoverlaptable")]
        public static bool LispScAnalyseExportDeleteTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_deleteoverlaptable", rb);
            // Only a call with no arguments deletes the overlap table; any argument returns false
            // without touching it.
            if (rb == null)
                return braraVia.Analyse.Export.ExportOverlapTableDelete(null);
            return false;
        }

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_exportstrucmeasureanalysistable
        /// </summary>
        [LispFunction("selratix_scanalyse_exportstrucmeasureanalysistable")]
        public static string LispScAnalyseExportStrucMeasureAnalysisTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_exportstrucmeasureanalysistable", rb);
            if (rb != null)
            {
                int nIdx = 0;
                string strBasePath = null;
                TypedValue[] arrVals = rb.AsArray();
                // A first value with type code 5005 is taken as the base path for the export, and
                // the records then start at index 1. Otherwise the path stays null and the records
                // start at index 0.
                if (arrVals[0].TypeCode == 5005)
                {
                    strBasePath = arrVals[0].Value.ToString();
                    nIdx = 1;
                }
                DataRecords records = arrVals.GetRecords(nIdx);
                // No records, or an empty set, gives nil; otherwise the string returned by
                // ExportToDbf is passed back.
                if (records != null && records.Count > 0)
                    return Export.ExportToDbf(strBasePath, "nutzwert_overview", records, "_stat_sn");
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_filterfortopology
        /// </summary>
        [LispFunction("selratix_scanalyse_filterfortopology")]
        public static ResultBuffer LispScAnalyseFilterForTopology(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_filterfortopology", rb);
            int nIdxType = 0;
            // Bit mask of topologies to keep: 1 for points, 2 for lines, 4 for polygons; the
            // default of 7 keeps all three.
            int nType = 7; // Punkt, Linie, Flaeche
            TypedValue[] arrArgs = null;
            ObjectId[] arrObjects = null;
            // Falls back to the pick-first selection, but only while no objects have been found
            // yet.
            Action oAcSelFirst = delegate()
            {
                if (arrObjects == null || arrObjects.Length == 0)
                    arrObjects = Document.AcSelectFirstObjects();
            };
            // Takes the object ids of the selection set argument at the given index.
            Action<int> oAcxSelFirst = delegate(int nIdx)
            {
                arrObjects = ((SelectionSet)arrArgs[nIdx].Value).GetObjectIds();
            };
            //  Argumente prüfen
            if (rb != null)
            {
                arrArgs = rb.AsArray();
                // nIdxType holds the number of argument values. A value of 1 means a single
                // argument; anything more means a second argument may follow.
                nIdxType = arrArgs.Length;
                int nIdx = 0;
                // The first argument may be a type mask, a selection set or a list of object ids.
                int nLispType = arrArgs[nIdx].TypeCode;
                // 1. Argument
                if (nLispType == (int)LispDataType.Int16) nType = System.Convert.ToInt32(arrArgs[nIdx].Value);
                else if (nLispType == (int)LispDataType.SelectionSet) oAcxSelFirst(nIdx);
                else if (nLispType == (int)LispDataType.ListBegin) arrObjects = arrArgs.GetObjectIds(nIdx);
                // With a single value, a missing object set, for example when only a mask was
                // given, is filled from the pick-first selection.
                if (nIdxType == 1)
                {
                    //  Objekte vorhanden?
                    if (arrObjects == null || arrObjects.Length == 0)
                        oAcSelFirst();
                }
                else
                {
                    // When the first argument is a list, nIdx walks to its ListEnd so that the
                    // second argument is read after it. Example: (ListBegin id1 id2 ListEnd 5)
                    // stops at index 3, and index 4 then yields mask 5, which keeps points and
                    // polygons.
                    if (nLispType == (int)LispDataType.ListBegin)
                        while (nIdx < arrArgs.Length - 1 && arrArgs[nIdx].TypeCode != (int)LispDataType.ListEnd) nIdx++;
                    // If no value follows, the type is None, and neither the mask nor the objects
                    // change.
                    nLispType = ++nIdx < arrArgs.Length ? arrArgs[nIdx].TypeCode : (int)LispDataType.None;
                    if (nLispType == (int)LispDataType.Int16)
                        nType = System.Convert.ToInt32(arrArgs[nIdx].Value);
                    else if (nLispType == (int)LispDataType.SelectionSet)
                        oAcxSelFirst(nIdx);
                    else if (nLispType == (int)LispDataType.ListBegin)
                        arrObjects = arrArgs.GetObjectIds(nIdx);
                }
            }
            else //  Bisherige Selektion heranholen
                oAcSelFirst();
            // Without objects, for example after an empty pick-first selection, the function
            // returns nil.
            if (arrObjects != null && arrObjects.Length > 0)
            {
                ScObjDatas scObj = default(ScObjDatas);
                // Only objects that ScObjData marks as valid take part; if none are valid, the
                // result is nil.
                var arrPred = ScObj.FromObjList(arrObjects, ref scObj)
                    .FindAll(item => ((ScObjData)item).IsValid);
                if (arrPred.Count > 0)
                {
                    bool lPoints = ((nType & 1) == 1);
                    bool lLines = ((nType & 2) == 2);
                    bool lPolygons = ((nType & 4) == 4);
                    ResultBuffer rbRes = new ResultBuffer();
                    // Once valid objects exist, a list is returned even if no topology matches and
                    // the list stays empty.
                    rbRes.BeginList();
                    //  Objekte nach Topologietyp eingrenzen
                    foreach (ScObj oItem in arrPred)
                    {
                        // A valid object is kept when the bit for its topology is set in the mask;
                        // other topologies are dropped.
                        GeometryType topology = ((ScObjData)oItem).Topology;
                        if ((lPoints && topology == GeometryType.Point) || 
                            (lPolygons && topology == GeometryType.Polygon) || (lLines && topology == GeometryType.Line))
                            rbRes.Add(oItem.ObjectId.ToTypedValue());
                    }
                    rbRes.EndList();
                    return rbRes;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Lisp-Function: selratix_scanalyse_islands
        /// </summary>
        [LispFunction("selratix_scanalyse_islands")]
        public static ResultBuffer LispScAnalyseIslands(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_islands", rb);
            if (rb != null)
            {
                string strError;
                TypedValue[] arrVals = rb.AsArray();
                // Needs exactly one object id that is not erased; anything else returns nil.
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && 
                    !Objects.Erased((ObjectId)arrVals[0].Value))
                {
                    TransactionHandler tsh = null;
                    ResultBuffer rbRes = null;
                    bool hasFinished = false;
                    try
                    {
                        if (tsh == null)
                            tsh = new TransactionHandler(oTr =>
                                {
                                    ScObjDatas oData = default(ScObjDatas);
                                    var oObj = ScObj.FromObjList(new[] { (ObjectId)arrVals[0].Value }, ref oData);
                                    // The object must wrap to exactly one valid ScObj before it is
                                    // divided.
                                    if (oObj != null && oObj.Count == 1 && ((ScObjData)oObj[0]).IsValid)
                                    {
                                        rbRes = ScObj.Divide(oObj[0].ObjectId).ToTypedValue();
                                        // hasFinished records that Divide produced a result, so
                                        // the catch below keeps it.
                                        hasFinished = true;
                                    }
                                }
                            );
                        TransactionHelper.Run(tsh);
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception eAx) // Ausnahme von AutoCAD
                    {
                        strError = eAx.Message;
                        // An AutoCAD exception is caught here; the result is discarded unless
                        // Divide had already completed.
                        if (!hasFinished)
                            rbRes = null;
                    }
                    return rbRes;
                }
            }
            return null;
        }

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_offsetdir
        /// </summary>
        [LispFunction("selratix_scanalyse_offsetdir")]
        public static int LispScAnalyseOffsetDir(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_offsetdir", rb);
            // Returns 0 for wrong arguments, for an id that doesn't yield exactly one object, and
            // when AutoCAD throws.
            int nDir = 0;
            if (rb != null)
            {
                TransactionHandler tsh = null;
                TypedValue[] arrVals = rb.AsArray();
                // Unlike the area and islands functions, this one does not check whether the
                // object is erased.
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    try
                    {
                        if (tsh == null)
                            tsh = new TransactionHandler(oTr =>
                            {
                                ScObjDatas oData = default(ScObjDatas);
                                var oObj = ScObj.FromObjList(new[] { (ObjectId)arrVals[0].Value }, ref oData);
                                if (oObj != null && oObj.Count == 1)
                                    nDir = oObj[0].OffsetDirection();
                            }
                            );
                        TransactionHelper.Run(tsh);
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception eAx) // Ausnahme von AutoCAD
                    {
                        string strError = eAx.Message;
                    }
                }
            }
            return nDir;
        }

        /// <summary>
        /// Lisp-Function: selratix_scanalyse_report_analyse
        /// </summary>
        [LispFunction("selratix_scanalyse_report_analyse")]
        public static object LispScAnalyseReportAnalyse(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_analyse", rb);
            if (rb == null)
            {
                // Without arguments, the current document's report is fetched or created and
                // analysed as a whole, and its Id is returned as text.
                var report = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                report.Analyse();
                return report.Id.ToString();
            }
            else
            {
                TypedValue[] arrVals = rb.AsArray();
                ObjectId[] oids;
                // The branches are tested in order: Id alone, selection set alone, object-id list
                // alone, Id with selection set, Id with object-id list. Any other shape, or an Id
                // with no registered report, returns nil.
                if (arrVals.Length == 1 && IsNumberOrText(arrVals[0]))
                {
                    int scId = GetInt(arrVals[0]);
                    // Unlike the no-argument case, a given Id never creates a report; an unknown
                    // Id gives nil.
                    QuantityReport report = QuantityReports.Get(scId);
                    if (report != null)
                    {
                        report.Analyse();
                        return report.Id.ToString();
                    }
                }
                else if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.SelectionSet)
                {
                    SelectionSet ss = (SelectionSet)arrVals[0].Value;
                    var report = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                    report.Analyse(ss.GetObjectIds());
                    return report.Id.ToString();
                }
                else if (arrVals.Length >= 3 && (oids = arrVals.GetObjectIds(0)) != null)
                {
                    var report = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                    report.Analyse(oids);
                    return report.Id.ToString();
                }
                else if (arrVals.Length == 2 && IsNumberOrText(arrVals[0]) && arrVals[1].TypeCode == (int)LispDataType.SelectionSet)
                {
                    int scId = GetInt(arrVals[0]);
                    SelectionSet ss = (SelectionSet)arrVals[1].Value;
                    QuantityReport report = QuantityReports.Get(scId);
                    if (report != null)
                    {
                        report.Analyse(ss.GetObjectIds());
                        return report.Id.ToString();
                    }
                }
                else if (arrVals.Length > 3 && IsNumberOrText(arrVals[0]) && (oids = arrVals.GetObjectIds(1)) != null)
                {
                    int scId = GetInt(arrVals[0]);
                    QuantityReport report = QuantityReports.Get(scId);
                    if (report != null)
                    {
                        report.Analyse(oids);
                        return report.Id.ToString();
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
