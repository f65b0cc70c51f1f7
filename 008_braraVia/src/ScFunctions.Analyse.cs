/*
 * Exposes AutoCAD Lisp functions for SelraTix analysis: island data and offset direction of a
 * closed polyline, plus creating, filling, analysing and querying quantity reports. Each function
 * logs its call through WriteLog, unpacks the ResultBuffer into a TypedValue array and picks a
 * branch by the number and Lisp type codes of the arguments. Reports are found through
 * QuantityReports, either by the current document or by a report number. The functions return a
 * report id as a string, a plain value, or a Lisp list built with TypedValueCollection, and nil
 * when no argument shape matches. Queries for analysis output need rep.HasResult, so a report has
 * to be analysed before they return data.
 */
using System;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;

using braraVia.AutoCAD;
using braraVia.Analyse;
using braraVia.SelraTix;
using braraVia.Common;

using lF = Autodesk.AutoCAD.Runtime.LispFunctionAttribute;

namespace braraVia
{
    /// <summary>
    /// Lisp-Funktionen für SelraTix
    /// </summary>
    public partial class ScFunctions : IExtensionApplication
    {
        #region Analyse

        #region Delegate Islands

        /// <summary>
        /// Takes exactly one ObjectId argument and returns nil for any other argument shape, for an
        /// erased object, or for an entity that is not a closed Polyline or Polyline2d.
        /// </summary>
        [lF("selratix_scanalyse_islands")]
        public static ResultBuffer LispScAnalyseIslands(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_islands", rb);

            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();

                // Name der Entschneidungsobjekts
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    // darf nicht per Lisp gelöscht worden sein
                    if (((ObjectId)arrVals[0].Value).Erased()) return null;

                    // Both locals are declared outside the transaction lambda so the catch block
                    // and the final return can read what the lambda set.
                    TypedValueCollection coll = null;
                    bool hasFinished = false;

                    try
                    {
                        // The lambda gets the Transaction from TransactionHelper.Run, and all
                        // reads of the entity and its island data happen inside it.
                        TransactionHelper.Run((Transaction _tr) =>
                        {
                            // Resetting the captured results at the start of the lambda means a
                            // pass that does not reach the end leaves no list behind.
                            coll = null;
                            hasFinished = false;

                            // Das Objekt akzeptiert bereits der Demand
                            using (Autodesk.AutoCAD.DatabaseServices.Entity e = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Entity)
                            {
                                Curve c;
                                // The exact GetType comparison accepts only those two classes, not
                                // types derived from them; the Curve cast is needed to read
                                // Closed.
                                if ((e.GetType() == typeof(Polyline) || e.GetType() == typeof(Polyline2d))
                                    && (c = e as Curve) != null
                                    && c.Closed)
                                {
                                    // Islands.Get supplies every value returned below: the area
                                    // values and the three id lists.
                                    IslandData data = Islands.Get(c);

                                    coll = new TypedValueCollection();

                                    // Result shape: ((AREAOBJ . areaGeometry) (AREAISL . area)
                                    // ("ISLANDS" ids...) ("IGNORED" ids...) ("EXCLUDE" ids...)),
                                    // one outer list holding two dotted pairs and three labelled
                                    // sublists.
                                    coll.AddListBegin();
                                    coll.AddDottedPair("AREAOBJ", data.AreaGeometry);
                                    coll.AddDottedPair("AREAISL", data.Area);

                                    coll.AddListBegin();
                                    coll.Add("ISLANDS".ToTypedValue());
                                    // A null id list still gives its sublist with only the label,
                                    // e.g. ("ISLANDS"), so the Lisp side always finds all three
                                    // labelled entries.
                                    if (data.Islands != null)
                                    {
                                        foreach (ObjectId id in data.Islands)
                                            coll.Add(id.ToTypedValue());
                                    }
                                    coll.AddListEnd();

                                    coll.AddListBegin();
                                    coll.Add("IGNORED".ToTypedValue());
                                    // The IGNORED sublist is filled from data.Identic.
                                    if (data.Identic != null)
                                    {
                                        foreach (ObjectId id in data.Identic)
                                            coll.Add(id.ToTypedValue());
                                    }
                                    coll.AddListEnd();

                                    coll.AddListBegin();
                                    coll.Add("EXCLUDE".ToTypedValue());
                                    if (data.Exclude != null)
                                    {
                                        foreach (ObjectId id in data.Exclude)
                                            coll.Add(id.ToTypedValue());
                                    }
                                    coll.AddListEnd();

                                    coll.AddListEnd();

                                    // Set only after the whole list is complete; the catch block
                                    // relies on it to tell a finished list from a partial one.
                                    hasFinished = true;
                                    c.Dispose();
                                }
                            }
                        });
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                        var r = ex.Message;
                        // Only AutoCAD runtime exceptions are caught here. If one is raised after
                        // hasFinished was set, for example while the transaction ends, the
                        // finished list is still returned; before that point the result is
                        // dropped.
                        if (!hasFinished)
                            coll = null;
                    }

                    return coll == null ? null : coll.ToResultBuffer();
                }
            }

            return null;
        }

        #endregion

        #region Delegate OffsetDir

        /// <summary>
        /// Returns the offset direction that ScObj.GetOffsetDir computes for one polyline ObjectId,
        /// and 0 for a wrong argument, another entity type or an AutoCAD runtime error.
        /// </summary>
        [lF("selratix_scanalyse_offsetdir")]
        public static int LispScAnalyseOffsetDir(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_offsetdir", rb);

            // 0 is the result whenever the lambda does not reach GetOffsetDir.
            int nDir = 0;

            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();

                // Name der Entschneidungsobjekts
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    try
                    {
                        TransactionHelper.Run((Transaction _tr) =>
                        {
                            // Das Objekt akzeptiert bereits der Demand
                            using (DBObject e = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead))
                            {
                                // Unlike the island function, this uses the is operator, so
                                // classes derived from Polyline or Polyline2d pass too, and the
                                // object is not required to be closed.
                                if (e != null && (e is Polyline || e is Polyline2d))
                                {
                                    nDir = ScObj.GetOffsetDir(e as Curve);
                                    e.Dispose();
                                }
                            }
                        });
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                        var r = ex.Message;
                    }
                }
            }

            return nDir;
        }

        #endregion

        #region Mengenermittlung: Analyse

        /// <summary>
        /// Runs the analysis on a report and returns its id as a string. The branches are tried in
        /// order: no arguments, a report number, a selection set, an id list, a number with a
        /// selection set, a number with an id list. The first match wins, and if none matches the
        /// result is nil.
        /// </summary>
        [lF("selratix_scanalyse_report_analyse")]
        public static object LispScAnalyseReportAnalyse(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_analyse", rb);

            // Analyse der aktuellen Datenbank

            if (rb == null)
            {
                // Without arguments, the current document's report is fetched or created and
                // analysed without an explicit object list.
                QuantityReport rep = QuantityReports.GetOrCreate(Docs.CurrentDoc);

                rep.Analyse();

                return rep.Id.ToString();
            }

            TypedValue[] arrVals = rb.AsArray();

            // Analyse eines Selection Sets

            // (scanalyse_report_analyse [iReportNum] (ssget))

            // iReportNum

            if (arrVals.Length == 1 && IsNumberOrText(arrVals[0]))
            {
                // A single number or text names an existing report; an unknown number gives nil
                // and creates nothing.
                int reportId = GetInt(arrVals[0]);

                QuantityReport rep = QuantityReports.Get(reportId);

                if (rep != null)
                {
                    rep.Analyse();

                    return rep.Id.ToString();
                }

                return null;
            }

            // A selection set alone is always analysed in the current document's report, which is
            // created when needed.
            if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.SelectionSet)
            {
                SelectionSet ss = (SelectionSet)arrVals[0].Value;

                QuantityReport rep = QuantityReports.GetOrCreate(Docs.CurrentDoc);

                rep.Analyse(ss.GetObjectIds());

                return rep.Id.ToString();
            }

            // A Lisp list arrives as ListBegin, its items and ListEnd, so a list with one id
            // already has three values; that is why the id-list branches test for at least three.
            ObjectId[] ids;

            // Anaylyse auf zu ermittelnde aktuelle Datenbank (beide Formen werden akzeptiert)

            // (progn (setq iReportNum (scanalyse_report_analyse (setq selSet (ssget)))) (scanalyse_report_analyse iReportNum selSet))
            // (setq iReportNum (scanalyse_report_analyse (ssget)))

            // ObjectId geometries
            if (arrVals.Length >= 3 &&
                (ids = arrVals.GetObjectIds(0)) != null)
            {
                // Checked before the numbered forms, so a value sequence that GetObjectIds accepts
                // from index 0 is analysed in the current document's report.
                QuantityReport rep = QuantityReports.GetOrCreate(Docs.CurrentDoc);

                rep.Analyse(ids);

                return rep.Id.ToString();
            }

            // iReportNum, selSet bzw.

            if (arrVals.Length == 2 && IsNumberOrText(arrVals[0]) && arrVals[1].TypeCode == (int)LispDataType.SelectionSet)
            {
                // Number plus selection set: an unknown report number does not return here but
                // falls through to the remaining checks and ends as nil.
                int reportId = GetInt(arrVals[0]);
                SelectionSet ss = (SelectionSet)arrVals[1].Value;

                QuantityReport rep = QuantityReports.Get(reportId);

                if (rep != null)
                {
                    rep.Analyse(ss.GetObjectIds());

                    return rep.Id.ToString();
                }
            }

            // iReportNum, ObjectId 
            if (arrVals.Length > 3 && IsNumberOrText(arrVals[0]) &&
                (ids = arrVals.GetObjectIds(1)) != null)
            {
                // Number followed by an id list needs more than three values, e.g. 5, ListBegin,
                // id, ListEnd makes four, and GetObjectIds reads from index 1.
                int reportId = GetInt(arrVals[0]);
                QuantityReport rep = QuantityReports.Get(reportId);

                if (rep != null)
                {
                    rep.Analyse(ids);

                    return rep.Id.ToString();
                }
            }

            // Reached by every unmatched shape and by numbered forms whose report does not exist.
            return null;
        }

        /// <summary>
        /// Returns the island ids of an analysed report as a flat Lisp list, or nil when there is
        /// no report, no result or no island.
        /// </summary>
        [lF("selratix_scanalyse_report_islandsobjects")]
        public static ResultBuffer LispScAnalyseReportIslandsObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_islandsobjects", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
            {
                ObjectIdCollection ids = rep.GetIslands();

                // An empty collection returns nil rather than an empty list.
                if (ids.Count > 0)
                {
                    TypedValueCollection coll = new TypedValueCollection();

                    coll.AddListBegin();

                    foreach (ObjectId id in ids)
                        coll.Add(id.ToTypedValue());

                    coll.AddListEnd();

                    return coll.ToResultBuffer();
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the island query, this builds the list even when no object is invalid, so the
        /// buffer then holds only ListBegin and ListEnd.
        /// </summary>
        [lF("selratix_scanalyse_report_invalidobjects")]
        public static object LispScAnalyseReportInvalidObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_invalidobjects", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
            {
                TypedValueCollection coll = new TypedValueCollection();

                coll.AddListBegin();

                foreach (QuantityReportGeometry geo in rep.InvalidObjects)
                    coll.Add(new TypedValue((int)LispDataType.ObjectId, geo.ScObj.ObjectId));

                coll.AddListEnd();

                return coll.ToResultBuffer();
            }

            return null;
        }

        /// <summary>
        /// Reads or sets the report's ReadIslands flag. The return is false for every shape it does
        /// not handle, including two arguments, so false also means no report.
        /// </summary>
        [lF("selratix_scanalyse_report_islands")]
        public static bool LispScAnalyseReportIslands(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_islands", rb);

            var doc = Docs.CurrentDoc;

            // (scanalyse_report_islands)
            if (rb == null)
            {
                if (QuantityReports.Has(doc))
                {
                    var rep = QuantityReports.Get(doc);
                    return rep.ReadIslands;
                }
                else
                {
                    return false;
                }
            }

            TypedValue[] vals = rb.AsArray();

            // More than two arguments are rejected at once; exactly two fall through every check
            // and reach the final false.
            if (vals.Length > 2)
                return false;

            // (scanalyse_report_islands 1)
            // (scanalyse_report_islands nil)
            if (vals.Length == 1 && (vals[0].TypeCode == (int)LispDataType.T_atom || vals[0].TypeCode == (int)LispDataType.Nil))
            {
                // T or nil only touches the current document's report and does not create one. A
                // missing report and setting nil both return false.
                if (QuantityReports.Has(doc))
                {
                    QuantityReport rep = QuantityReports.Get(doc);
                    // T sets the flag to true and nil sets it to false; the stored value is then
                    // returned.
                    rep.ReadIslands = vals[0].TypeCode == (int)LispDataType.T_atom;

                    return rep.ReadIslands;
                }
                else
                {
                    return false;
                }

            }

            // (scanalyse_report_islands 5)
            // (scanalyse_report_islands report5)
            if (vals.Length == 1 && IsNumberOrText(vals[0]))
            {
                // With a report number the flag is only read, never changed.
                int reportId = GetInt(vals[0]);

                if (QuantityReports.Has(reportId))
                    return QuantityReports.Get(reportId).ReadIslands;

                return false;
            }

            return false;
        }

        /// <summary>
        /// Returns the valid objects of an analysed report converted with AsMapData.
        /// </summary>
        [lF("selratix_scanalyse_report_mapdata")]
        public static object LispScAnalyseReportMapData(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_mapdata", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.ValidObjects.AsMapData().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// Gets or sets the report name. GetReport picks the report from the arguments, and an
        /// optional second argument supplies the new name.
        /// </summary>
        [lF("selratix_scanalyse_report_name")]
        public static string LispScAnalyseReportName(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_name", rb);

            var rep = GetReport(rb);

            if (rep != null)
            {
                // Count comes from System.Linq over the buffer's values. With a second value only
                // text is accepted; any other type returns nil and leaves the name unchanged.
                if (rb.Count() > 1)
                {
                    TypedValue[] vals = rb.AsArray();

                    if (vals[1].TypeCode == (int)LispDataType.Text)
                    {
                        rep.Name = vals[1].Value.ToString();

                        return rep.Name;
                    }

                    return null;
                }

                return rep.Name;
            }

            return null;
        }

        /// <summary>
        /// Gets or sets the report path in the same way as the name: a text second argument
        /// replaces it, and any other second argument returns nil without a change.
        /// </summary>
        [lF("selratix_scanalyse_report_path")]
        public static string LispScAnalyseReportPath(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_path", rb);

            var rep = GetReport(rb);

            if (rep != null)
            {
                if (rb.Count() > 1)
                {
                    TypedValue[] vals = rb.AsArray();

                    if (vals[1].TypeCode == (int)LispDataType.Text)
                    {
                        rep.Path = vals[1].Value.ToString();

                        return rep.Path;
                    }

                    return null;
                }

                return rep.Path;
            }

            return null;
        }

        /// <summary>
        /// Gets or replaces the object list of a report. Reads return a Lisp list of ids, or nil
        /// when the report is missing or has no objects. Writes replace rep.Objects completely and
        /// return the report id as a string.
        /// </summary>
        [lF("selratix_scanalyse_report_objects")]
        public static object LispScAnalyseReportObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_objects", rb);

            // (scanalyse_report_objects)
            if (rb == null)
            {
                // Bereits vorhanden
                if (QuantityReports.Has(Docs.CurrentDoc))
                {
                    // A read without arguments never creates a report; only the writing forms
                    // below call GetOrCreate.
                    QuantityReport rep = QuantityReports.Get(Docs.CurrentDoc);

                    // Es wurden Objekte zugewiesen
                    if (rep.Objects.Count() > 0)
                    {
                        TypedValueCollection coll = new TypedValueCollection();

                        coll.AddListBegin();

                        foreach (ObjectId id in rep.Objects)
                            coll.Add(new TypedValue((int)LispDataType.ObjectId, id));

                        coll.AddListEnd();

                        return coll.ToResultBuffer();
                    }
                }

                return null;
            }

            TypedValue[] arrVals = rb.AsArray();

            // (scanalyse_report_objects report1)
            // (scanalyse_report_objects 1)
            if (arrVals.Length == 1 && IsNumberOrText(arrVals[0]))
            {
                // A report number reads that report's objects; an unknown number or an empty list
                // gives nil.
                int reportId = GetInt(arrVals[0]);

                if (QuantityReports.Has(reportId))
                {
                    QuantityReport rep = QuantityReports.Get(reportId);

                    // Es wurden Objekte zugewiesen
                    if (rep.Objects.Count() > 0)
                    {
                        TypedValueCollection coll = new TypedValueCollection();

                        coll.AddListBegin();

                        foreach (ObjectId id in rep.Objects)
                            coll.Add(new TypedValue((int)LispDataType.ObjectId, id));

                        coll.AddListEnd();

                        return coll.ToResultBuffer();
                    }
                }

                return null;
            }

            // (scanalyse_report_objects selSet)
            if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.SelectionSet)
            {
                SelectionSet ss = (SelectionSet)arrVals[0].Value;

                // A selection set alone replaces the objects of the current document's report and
                // creates the report when needed.
                QuantityReport rep = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                rep.Objects = ss.GetObjectIds();

                return rep.Id.ToString();
            }

            // (scanalyse_report_objects 1 selSet)
            if (arrVals.Length == 2 && arrVals[1].TypeCode == (int)LispDataType.SelectionSet)
            {
                // Here the first value goes to GetInt without the IsNumberOrText check used
                // elsewhere; an unknown report gives nil.
                int reportId = GetInt(arrVals[0]);

                if (QuantityReports.Has(reportId))
                {
                    QuantityReport rep = QuantityReports.Get(reportId);

                    SelectionSet ss = (SelectionSet)arrVals[1].Value;
                    rep.Objects = ss.GetObjectIds();

                    return rep.Id.ToString();
                }

                return null;
            }

            ObjectId[] ids;

            // (scanalyse_report_objects (ssget))

            // ids
            if (arrVals.Length >= 3 && (ids = arrVals.GetObjectIds(0)) != null)
            {
                // An id list of three or more values, e.g. ListBegin, id, ListEnd, replaces the
                // objects of the current document's report.
                QuantityReport rep = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                rep.Objects = ids;

                return rep.Id.ToString();
            }

            // (scanalyse_report_objects 1 (ssget))

            // num, ids
            if (arrVals.Length > 3 && IsNumberOrText(arrVals[0]) && (ids = arrVals.GetObjectIds(1)) != null)
            {
                // Number followed by an id list writes to an existing report only; GetObjectIds
                // starts at index 1, after the number.
                int reportId = GetInt(arrVals[0]);

                if (QuantityReports.Has(reportId))
                {
                    QuantityReport rep = QuantityReports.Get(reportId);
                    rep.Objects = ids;

                    return rep.Id.ToString();
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Accepts no arguments only and passes null instead of the current document to
        /// GetOrCreate. Any argument gives nil without touching QuantityReports.
        /// </summary>
        [lF("selratix_scanalyse_report_getorcreate")]
        public static object LispScAnalyseReportGetOrCreate(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_getorcreate", rb);

            if (rb == null)
                return QuantityReports.GetOrCreate(null).Id.ToString();

            return null;
        }

        /// <summary>
        /// Returns the report's records through AsRecords once the report has a result.
        /// </summary>
        [lF("selratix_scanalyse_report_validdata")]
        public static object LispScAnalyseReportValidData(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validdata", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.AsRecords().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// Collects the ObjectId of each valid geometry's ScObj into one flat list, in the order of
        /// rep.ValidObjects.
        /// </summary>
        [lF("selratix_scanalyse_report_validobjects")]
        public static object LispScAnalyseReportValidObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validobjects", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
            {
                TypedValueCollection coll = new TypedValueCollection();

                coll.AddListBegin();

                foreach (QuantityReportGeometry geo in rep.ValidObjects)
                    coll.Add(new TypedValue((int)LispDataType.ObjectId, geo.ScObj.ObjectId));

                coll.AddListEnd();
                return coll.ToResultBuffer();
            }

            return null;
        }

        /// <summary>
        /// Like the other record queries, polygons are converted with AsRecords and returned only
        /// for an analysed report.
        /// </summary>
        [lF("selratix_scanalyse_report_validpolygons")]
        public static object LispScAnalyseReportValidPolygons(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpolygons", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.ValidPolygons.AsRecords().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// Returns the valid polylines as records, or nil without a report or result.
        /// </summary>
        [lF("selratix_scanalyse_report_validpolylines")]
        public static object LispScAnalyseReportValidPolylines(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpolylines", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.ValidPolylines.AsRecords().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// The points list is read from rep.ValidSymbols.
        /// </summary>
        [lF("selratix_scanalyse_report_validpoints")]
        public static object LispScAnalyseReportValidPoints(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpoints", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.ValidSymbols.AsRecords().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// The list comes from rep.ValidSymbolsOrPPOs.
        /// </summary>
        [lF("selratix_scanalyse_report_validpointsorppos")]
        public static object LispScAnalyseReportValidPointsOrPPOs(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpointsorppos", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.ValidSymbolsOrPPOs.AsRecords().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// Returns the report's ValidPPOs as records, or nil without a report or result.
        /// </summary>
        [lF("selratix_scanalyse_report_validppos")]
        public static object LispScAnalyseReportValidPPOs(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validppos", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
                return rep.ValidPPOs.AsRecords().CreateResultBuffer();

            return null;
        }

        /// <summary>
        /// Unlike the other record queries, each used definition record is added with AddRecord
        /// inside one explicit outer list.
        /// </summary>
        [lF("selratix_scanalyse_report_useddefs")]
        public static object LispScAnalyseReportUsedDefs(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_useddefs", rb);

            var rep = GetReport(rb);

            if (rep != null && rep.HasResult)
            {
                TypedValueCollection coll = new TypedValueCollection();

                coll.AddListBegin();
                rep.UsedDefinitions.AsRecords().ForEach(coll.AddRecord);
                coll.AddListEnd();

                return coll.ToResultBuffer();
            }

            return null;
        }

        /// <summary>
        /// Report-Summary
        /// </summary>
        [lF("selratix_scanalyse_reportsummary")]
        [lF("selratix_scanalyse_report_summary")]
        public static string LispScAnalyseReportSummary(ResultBuffer rb)
        {
            // Two Lisp names point to this method; the log always shows the second name. An
            // optional leading text becomes the table name and moves the index itp to the next
            // value. What follows is read as a report number, a selection set, an id list or
            // records.
            WriteLog("selratix_scanalyse_report_summary", rb);

            // (selratix_scanalyse_report_summary)
            if (rb == null)
            {
                // The typed null variable picks the ReportSummaryDatabase overload that takes
                // ObjectId[]; a bare null literal could not choose between it and the DataRecords
                // overload.
                ObjectId[] _ids = null;
                return Export.ReportSummaryDatabase(null, _ids);
            }

            // itp is the index of the first value after the optional table name: 0 without one, 1
            // with one.
            int itp = 0;
            string csTableName = null;

            TypedValue[] vals = rb.AsArray();

            // (scanalyse_reportsummary "D" 5)

            if (vals[0].TypeCode == (int)LispDataType.Text)
            {
                // Text is tested first, so a leading string is always taken as a table name, never
                // as a report number. For ("D" 5), csTableName is "D", itp becomes 1, and value 5
                // is handled by the Int16/Int32 branch below.
                csTableName = vals[0].Value.ToString();
                itp++;
            }
            else
            // num
            if (IsNumberOrText(vals[0]))
            {
                // Only a leading number reaches this branch, and it returns the report summary
                // without a table name; an unknown number gives nil.
                if (QuantityReports.Has(GetInt(vals[0])))
                    return QuantityReports.Get(GetInt(vals[0])).CreateReportSummaryDatabase();

                return null;
            }

            // und  (selSet) bzw. (5 selSet)

            // iReportNum bzw. iReportNum selSet

            if (vals[itp].TypeCode == (int)LispDataType.Int16 ||
                vals[itp].TypeCode == (int)LispDataType.Int32)
            {
                // Reached after a table name. It accepts only Int16 or Int32, and the table name
                // is passed on to the report.
                if (QuantityReports.Has(GetInt(vals[itp])))
                    return QuantityReports.Get(GetInt(vals[itp])).CreateReportSummaryDatabase(csTableName);

                return null;
            }

            // selSet

            if (vals[itp].TypeCode == (int)LispDataType.SelectionSet)
            {
                SelectionSet ss = (SelectionSet)vals[itp].Value;

                // An empty selection set gives nil instead of a summary.
                if (ss.Count > 0)
                    return Export.ReportSummaryDatabase(csTableName, ss.GetObjectIds());

                return null;
            }

            // ids
            ObjectId[] ids;
            // An id list needs more than two values in total. With a table name in front, the ids
            // are read from index 1.
            if (vals.Length > 2 && (ids = vals.GetObjectIds(itp)) != null)
                return Export.ReportSummaryDatabase(csTableName, ids);

            // recs
            DataRecords recs = vals.GetRecords(itp);
            // Records are the last form tried; a null or empty record set ends in nil.
            if (recs != null && recs.Count > 0)
                return Export.ReportSummaryDatabase(csTableName, recs);

            return null;
        }

        /// <summary>
        /// Asks an existing report to write DXF and returns the string from WriteDXF. It never
        /// creates a report, and unknown reports and other argument shapes give nil.
        /// </summary>
        [lF("selratix_scanalyse_report_writedxf")]
        public static string LispScAnalyseReportWriteDXF(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_writedxf", rb);

            // (scanalyse_report_writedxf)
            if (rb == null)
            {
                // Without arguments, only a report that already exists for the current document is
                // written.
                if (QuantityReports.Has(Docs.CurrentDoc))
                {
                    QuantityReport rep = QuantityReports.Get(Docs.CurrentDoc);
                    return rep.WriteDXF();
                }

                return null;
            }

            TypedValue[] vals = rb.AsArray();

            // (scanalyse_report_writedxf 3)
            // (scanalyse_report_writedxf report2)

            if (vals.Length == 1 && IsNumberOrText(vals[0]))
            {
                // A single report number writes that report with the parameterless WriteDXF.
                int reportId = GetInt(vals[0]);

                if (QuantityReports.Has(reportId))
                    return QuantityReports.Get(reportId).WriteDXF();

                return null;
            }

            // (scanalyse_report_writedxf report2 "meinSymbolgruppenname")
            if (vals.Length == 2 && IsNumberOrText(vals[0]) && vals[1].TypeCode == (int)LispDataType.Text)
            {
                // With a number and a text, the text is handed to WriteDXF as its string argument.
                int reportId = GetInt(vals[0]);

                if (QuantityReports.Has(reportId))
                    return QuantityReports.Get(reportId).WriteDXF(vals[1].Value.ToString());

                return null;
            }

            return null;
        }
        #endregion

        #endregion

    }
}
