/*
 * Exposes drawing-view helpers, an island-settings dialog, assembly registration and island,
 * topology and quantity-report analysis to LISP and the command line. Each LISP entry point except
 * the two registration wrappers first passes its name and arguments to WriteLog, then flattens the
 * ResultBuffer into a TypedValue array and chooses a branch from the count and TypeCode of the
 * values. Results go back either as plain values or as TypedValueCollections framed by list-begin
 * and list-end markers and turned into a ResultBuffer. The report functions share state through
 * QuantityReports, keyed by document or by numeric id: report_analyse or report_getorcreate hand
 * out an id string that the other report functions take as their first argument through GetReport.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Bricscad.EditorInput;
using Bricscad.ApplicationServices;

using Document = Bricscad.ApplicationServices.Document;
using Exception = Teigha.Runtime.Exception;
using DialogResult = System.Windows.Forms.DialogResult;
using View = braraVia.AutoCAD.View;
using braraVia.Analyse;
using System.Reflection;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        /// <summary>
        /// Scrolls or zooms the view to a point, an object, a selection set or a list of objects or
        /// points. Input that matches no branch is ignored without any message, and nothing is
        /// returned to LISP.
        /// </summary>
        [LispFunction("view_ensurevisible")]
        public static void LispScViewEnsureVisible(ResultBuffer rb)
        {
            WriteLog("view_ensurevisible", rb);

            if (rb != null)
            {
                var arrVals = rb.AsArray();
                // A single argument goes to the typed branches below. Several values pass only
                // when the first is a list marker, and that marker then matches none of the typed
                // cases, so a list always reaches the final else branch. Several values that don't
                // start with a list are ignored.
                if (arrVals.Length == 1 || arrVals[0].TypeCode == (short)LispDataType.ListBegin)
                {
                    var oVal = arrVals[0];
                    if (oVal.TypeCode == (short)LispDataType.Point3d)
                    {
                        View.EnsureVisible((Point3d)oVal.Value);
                    }
                    else if (oVal.TypeCode == (short)LispDataType.Point2d)
                    {
                        View.EnsureVisible((Point2d)oVal.Value);
                    }
                    else if (oVal.TypeCode == (short)LispDataType.ObjectId)
                    {
                        View.EnsureVisible(new[] { (ObjectId)oVal.Value });
                    }
                    else if (oVal.TypeCode == (short)LispDataType.SelectionSet)
                    {
                        View.EnsureVisible(((SelectionSet)oVal.Value).GetObjectIds());
                    }
                    else if (oVal.TypeCode == (short)LispDataType.Text)
                    {
                        // Text is turned into an ObjectId by Objects.ToObjectId, so callers can
                        // pass an object reference as a string.
                        View.EnsureVisible(new[] { Objects.ToObjectId(oVal.Value.ToString()) });
                    }
                    else
                    {

                        ObjectId[] arrObjIds;
                        // Object ids are tried before points, so a list that yields at least one
                        // id is shown as objects, and it is read as points only when no id comes
                        // out of it.
                        if (arrVals.ContainsList() && (arrObjIds = arrVals.GetObjectIds()) != null && arrObjIds.Length > 0)
                        {
                            View.EnsureVisible(arrObjIds);
                        }
                        else
                        {
                            Point3d[] arrPnts;
                            if (arrVals.ContainsList() && (arrPnts = arrVals.GetPoints()) != null && arrPnts.Length > 0)
                            {
                                View.EnsureVisible(arrPnts);
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Returns a LISP list of two 2D points, the minimum and maximum corners of the current
        /// view. Any argument makes it return null instead.
        /// </summary>
        [LispFunction("view_extents")]
        public static ResultBuffer LispScViewExtents(ResultBuffer rb)
        {
            WriteLog("view_extents", rb);
            if (rb == null)
            {
                var res = new TypedValueCollection();
                var extents = View.GetCurrentViewExtents();
                res.AddListBegin();
                res.Add(new TypedValue((int)LispDataType.Point2d, extents.MinPoint));
                res.Add(new TypedValue((int)LispDataType.Point2d, extents.MaxPoint));
                res.AddListEnd();
                return res.ToResultBuffer();
            }
            return null;
        }

        /// <summary>
        /// True only for exactly one Point2d or Point3d argument that View.IsVisible reports as
        /// visible. Every other input, including several points, gives false.
        /// </summary>
        [LispFunction("view_pointisvisible")]
        public static bool LispScViewIsVisible(ResultBuffer rb)
        {
            WriteLog("view_pointisvisible", rb);
            if (rb != null)
            {
                var arrVals = rb.AsArray();
                TypedValue oVal;
                // The assignment inside the condition binds oVal to the single value so that the
                // branches below can reuse it without indexing again.
                if (arrVals.Length == 1 && ((oVal = arrVals[0]).TypeCode == (int)LispDataType.Point2d || oVal.TypeCode == (int)LispDataType.Point3d))
                {
                    if (oVal.TypeCode == (int)LispDataType.Point3d)
                    {
                        return View.IsVisible((Point3d)oVal.Value);
                    }
                    else
                    {
                        return View.IsVisible((Point2d)oVal.Value);
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Exports the report summary and, if the returned path exists on disk, opens it with
        /// Process.Start, which hands the file to its associated application.
        /// </summary>
        [CommandMethod("ScReportSummary")]
        public static void CmdScReportSummary()
        {
            // This command passes no object list, so the filter argument of the export is always
            // null here.
            ObjectId[] arrFilter = null;
            var strFileName = Export.ReportSummaryDatabase(filter: arrFilter);
            if (strFileName != null && File.Exists(strFileName))
            {
                Process.Start(strFileName);
            }
        }
        /// <summary>
        /// Edits the island settings stored in the drawing's global settings through a modal
        /// dialog.
        /// </summary>
        [CommandMethod("ScIslandSettings")]
        public static void CmdScIslandSettings()
        {
            var db = Docs.CurrentDb;
            var nilIsland = new IslandSettings();
            // A default IslandSettings instance is built only to get the full set of setting keys,
            // so that Read fetches exactly the entries the settings object knows about.
            var arrKeys = nilIsland.AsDictionary().Select(oItem => oItem.Key);
            var settings = new IslandSettings(GlobalSettingUtils.Read(Docs.CurrentDb, arrKeys));
            var dlgIslSet = new IslandSettingsDialog(settings);
            if (dlgIslSet.ShowDialog() == DialogResult.OK)
            {
                // Settings are written back only when the dialog closes with OK, to the database
                // captured before the dialog opened. Cancelling leaves the drawing unchanged.
                GlobalSettingUtils.Write(db, dlgIslSet.Settings.AsDictionary());
            }
        }
        /// <summary>
        /// Registers the executing assembly through ScAssembly. The Session flag makes the command
        /// run in application context rather than within a single document.
        /// </summary>
        [CommandMethod("ScDllRegister", CommandFlags.Session)]
        public static void CmdScDllRegister()
        {
            ScAssembly.DllRegister(Assembly.GetExecutingAssembly());
        }

        [CommandMethod("ScDllUnRegister", CommandFlags.Session)]
        public static void CmdScDllUnRegister()
        {
            ScAssembly.DllUnRegister(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// LISP wrapper that ignores its arguments and runs the registration command. The
        /// unregister wrapper below works the same way.
        /// </summary>
        [LispFunction("selratix_dll_register")]
        public static void LispScDllRegister(ResultBuffer rb)
        {
            CmdScDllRegister();
        }

        [LispFunction("selratix_dll_unregister")]
        public static void LispScDllUnRegister(ResultBuffer rb)
        {
            CmdScDllUnRegister();
        }

        /// <summary>
        /// Recognises the value types that may carry a report id: double, 32-bit or 16-bit integer,
        /// or text.
        /// </summary>
        private static bool IsNumberOrText(TypedValue oVal)
        {
            return oVal.TypeCode == (int)LispDataType.Double || oVal.TypeCode == (int)LispDataType.Int32 || oVal.TypeCode == (int)LispDataType.Int16 || oVal.TypeCode == (int)LispDataType.Text;
        }

        /// <summary>
        /// Converts a numeric or text value with Common.Convert.ToInt. Any other type gives 0.
        /// </summary>
        private static int GetInt(TypedValue oVal)
        {
            if (IsNumberOrText(oVal))
            {
                return Common.Convert.ToInt(oVal.Value);
            }
            return 0;
        }

        /// <summary>
        /// Resolves the report a report function should work on. With no arguments it uses the
        /// current document's report, and with arguments the first value is read as a report id.
        /// The result is null when no such report exists. Further values are left for the caller,
        /// as report_name does.
        /// </summary>
        private static QuantityReport GetReport(ResultBuffer rb)
        {
            QuantityReport rpt = null;
            if (rb == null)
            {
                if (QuantityReports.Has(Docs.CurrentDoc))
                {
                    rpt = QuantityReports.Get(Docs.CurrentDoc);                    
                }
            }
            else
            {
                var arrVals = rb.AsArray();
                if (arrVals.Length >= 1 && IsNumberOrText(arrVals[0]))
                {
                    var nId = GetInt(arrVals[0]);
                    if (QuantityReports.Has(nId))
                    {
                        rpt = QuantityReports.Get(nId);
                    }
                }
            }
            return rpt;
        }

        /// <summary>
        /// Returns the island area of a closed Polyline or Polyline2d as a double. A live id of any
        /// other entity, or of an open curve, gives 0.0. No argument, several arguments, a non-id
        /// argument or an erased object give null.
        /// </summary>
        [LispFunction("selratix_scanalyse_area")]
        public static object LispScAnalyseArea(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_area", rb);
            double reaArea = 0.0;
            if (rb != null)
            {
                var arrVals = rb.AsArray();
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && !Objects.Erased((ObjectId)arrVals[0].Value))
                {
                    TransactionHelper.Run(_tr =>
                    {
                        var entity = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Entity;
                        // The exact type comparison admits only these two classes: subclasses and
                        // other curve types fall through and leave the area at 0.0.
                        if ((entity.GetType() == typeof(Polyline) || entity.GetType() == typeof(Polyline2d)))
                        {
                            var curve = (Curve)entity;
                            if (curve.Closed)
                            {
                                // Uses the Area of the island data, the value
                                // selratix_scanalyse_islands reports as AREAISL next to the
                                // geometry area AREAOBJ.
                                reaArea = Islands.Get(curve).Area;
                            }
                        }
                        entity.Dispose();
                    });
                    return reaArea;
                }
            }
            return null;
        }

        /// <summary>
        /// With readable records, exports the overlap table and returns what Export returns. With
        /// no arguments, or when no records can be read, it deletes the overlap table instead and
        /// returns null.
        /// </summary>
        [LispFunction("selratix_scanalyse_exportoverlaptable")]
        public static string LispScAnalyseExportOverlapTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_exportoverlaptable", rb);
            var recs = new DataRecords();
            if (rb != null && (recs = rb.GetRecords()) != null)
            {
                return Export.ExportOverlapTable(recs);
            }
            else
            {
                Export.ExportOverlapTableDelete();
            }
            return null;
        }

        /// <summary>
        /// Deletes the overlap table only when called with no arguments. Any argument returns false
        /// without deleting.
        /// </summary>
        [LispFunction("selratix_scanalyse_deleteoverlaptable")]
        public static bool LispScAnalyseExportDeleteTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_deleteoverlaptable", rb);
            if (rb == null)
            {
                return Export.ExportOverlapTableDelete();
            }
            return false;
        }

        /// <summary>
        /// An optional leading text value is taken as the project name. The records then start at
        /// index 1, otherwise at index 0. An empty or unreadable record list returns null without
        /// exporting.
        /// </summary>
        [LispFunction("selratix_scanalyse_exportstrucmeasureanalysistable")]
        public static string LispScAnalyseExportStrucMeasureAnalysisTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_exportstrucmeasureanalysistable", rb);
            if (rb != null)
            {
                int nPos = 0;
                string strProj = null;
                var arrVals = rb.AsArray();
                if (arrVals[0].TypeCode == (int)LispDataType.Text)
                {
                    strProj = arrVals[0].Value.ToString();
                    nPos = 1;
                }
                var recs = arrVals.GetRecords(nPos);
                if (recs != null && recs.Count > 0)
                {
                    return Export.UrbanMeasurementDatabase(strProj, recs);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the ids of valid SC objects whose topology is one of the enabled geometry types.
        /// The first two values may give a type mask (Int16) and an object source (a selection set
        /// or an id list), in either order. Without a mask all three types are enabled. Without
        /// objects, a lone argument or no argument selects all SC objects in model space.
        /// </summary>
        [LispFunction("selratix_scanalyse_filterfortopology")]
        public static ResultBuffer LispScAnalyseFilterForTopology(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_filterfortopology", rb);
            int nCountArgs = 0;
            int nTypesMask = (int)(GeometryType.Polyline | GeometryType.Polygon | GeometryType.MultiPolygon);
            TypedValue[] arrArgs = null;
            ObjectId[] arrObjects = null;

            // Fills arrObjects with every SC object in model space. It stays null when nothing is
            // found or when the selection throws, because the exception is caught and only its
            // message is read.
            Action MethodObjects = () =>
            {
                try
                {
                    PromptSelectionResult oSelMs = Docs.CurrentEd.SelectAll(new SelectionFilter(Filter.AllScObjOfModelSpace));
                    if (oSelMs.Status == PromptStatus.OK && oSelMs.Value.Count > 0)
                    {
                        arrObjects = oSelMs.Value.GetObjectIds();
                    }
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                }
            };
            // Reads the selection set at the given position. Both lambdas write to the shared
            // locals arrArgs and arrObjects.
            Action<int> MethodSelSet = nPos =>
            {
                arrObjects = ((SelectionSet)arrArgs[nPos].Value).GetObjectIds();
            };

            if (rb != null)
            {
                arrArgs = rb.AsArray();
                nCountArgs = arrArgs.Length;

                switch (arrArgs[0].TypeCode)
                {
                    // An Int16 value replaces the default mask entirely, so it must contain every
                    // type bit the caller wants kept.
                    case (int)LispDataType.Int16: nTypesMask = System.Convert.ToInt32(arrArgs[0].Value); break;
                    case (int)LispDataType.SelectionSet: MethodSelSet(0); break;
                    case (int)LispDataType.ListBegin: arrObjects = arrArgs.GetObjectIds(); break;
                }

                // Only a single argument falls back to all model-space objects, for example when
                // only a mask was passed. A list alone spans several values, so it reaches the
                // second switch, where its first ObjectId matches no case and the list read above
                // is kept.
                if (nCountArgs == 1)
                {
                    if (arrObjects == null || arrObjects.Length == 0)
                    {
                        MethodObjects();
                    }
                }
                else
                {
                    switch (arrArgs[1].TypeCode)
                    {
                        case (int)LispDataType.Int16: nTypesMask = System.Convert.ToInt32(arrArgs[1].Value); break;
                        case (int)LispDataType.SelectionSet: MethodSelSet(1); break;
                        case (int)LispDataType.ListBegin: arrObjects = arrArgs.GetObjectIds(1); break;
                    }
                }
            }
            else
            {
                MethodObjects();
            }
            // Each flag is true when its type bit is set in the mask.
            bool hasTypePoly = (nTypesMask & (int)GeometryType.Polyline) == (int)GeometryType.Polyline;
            bool hasTypePolyG = (nTypesMask & (int)GeometryType.Polygon) == (int)GeometryType.Polygon;
            bool hasTypePolyGM = (nTypesMask & (int)GeometryType.MultiPolygon) == (int)GeometryType.MultiPolygon;

            if (arrObjects != null && arrObjects.Length > 0)
            {
                ScObjDatas scAllObjs;
                // Only objects whose IsValid is true take part in the topology test.
                var listObjs = ScObj.FromObjList(arrObjects, out scAllObjs).FindAll(item => item.IsValid);
                if (listObjs.Count > 0)
                {
                    var tvc = new TypedValueCollection();
                    tvc.AddListBegin();
                    foreach (var nextObj in listObjs)
                    {
                        GeometryType typeTop = nextObj.Topology;
                        // On bools, & is a logical AND that evaluates both sides and binds tighter
                        // than ||, so each pair tests one topology against its flag.
                        if (typeTop == GeometryType.Polyline & hasTypePoly || typeTop == GeometryType.Polygon & hasTypePolyG || typeTop == GeometryType.MultiPolygon & hasTypePolyGM)
                        {
                            tvc.Add(nextObj.ObjectId.ToTypedValue());
                        }
                    }

                    tvc.AddListEnd();
                    // When valid objects exist but none match, an empty list is returned rather
                    // than null.
                    return tvc.ToResultBuffer();
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// For a closed Polyline or Polyline2d, returns a list holding the dotted pairs AREAOBJ and
        /// AREAISL and three sublists, each headed by its label: ISLANDS, IGNORED (filled from
        /// Identic) and EXCLUDE. Every other input gives null.
        /// </summary>
        [LispFunction("selratix_scanalyse_islands")]
        public static ResultBuffer LispScAnalyseIslands(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_islands", rb);
            if (rb == null)
            {
                return null;
            }
            var arrVals = rb.AsArray();
            if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId && !Objects.Erased((ObjectId)arrVals[0].Value))
            {
                TypedValueCollection coll = null;
                bool hasFinished = false;
                try
                {
                    TransactionHelper.Run(_tr =>
                    {
                        // Resetting the captured results at the start of the callback keeps a
                        // partial result from an earlier run out of the value that is returned.
                        coll = null;
                        hasFinished = false;
                        using (var entity = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead) as Entity)
                        {
                            if ((entity.GetType() == typeof(Polyline) || entity.GetType() == typeof(Polyline2d)))
                            {
                                var curve = (Curve)entity;
                                if (curve.Closed)
                                {
                                    var oIslData = Islands.Get(curve);
                                    coll = new TypedValueCollection();
                                    coll.AddListBegin();
                                    coll.AddDottedPair("AREAOBJ", oIslData.AreaGeometry);
                                    coll.AddDottedPair("AREAISL", oIslData.Area);
                                    coll.AddListBegin();
                                    coll.Add("ISLANDS".ToTypedValue());
                                    if (oIslData.Islands != null)
                                        foreach (var oItem in oIslData.Islands)
                                        {
                                            coll.Add(oItem.ToTypedValue());
                                        }
                                    coll.AddListEnd();
                                    coll.AddListBegin();
                                    coll.Add("IGNORED".ToTypedValue());
                                    if (oIslData.Identic != null)
                                        foreach (var oItem in oIslData.Identic)
                                        {
                                            coll.Add(oItem.ToTypedValue());
                                        }
                                    coll.AddListEnd();
                                    coll.AddListBegin();
                                    coll.Add("EXCLUDE".ToTypedValue());
                                    if (oIslData.Exclude != null)
                                        foreach (var oItem in oIslData.Exclude)
                                        {
                                            coll.Add(oItem.ToTypedValue());
                                        }
                                    coll.AddListEnd();
                                    coll.AddListEnd();
                                    hasFinished = true;
                                    curve.Dispose();
                                }
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    string strMsg = ex.Message;
                    // A list completed before the exception, for example when disposal or the
                    // transaction end fails, is still returned. A list that is only partly built
                    // is dropped.
                    if (!hasFinished)
                    {
                        coll = null;
                    }
                }
                return coll == null ? null : coll.ToResultBuffer();
            }
            return null;
        }
        /// <summary>
        /// Returns ScObj.GetOffsetDir for a Polyline or Polyline2d. Here `is` also accepts
        /// subclasses. Any other input, a null object or an exception gives 0.
        /// </summary>
        [LispFunction("selratix_scanalyse_offsetdir")]
        public static int LispScAnalyseOffsetDir(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_offsetdir", rb);
            int nDir = 0;
            if (rb != null)
            {
                var arrVals = rb.AsArray();
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.ObjectId)
                {
                    try
                    {
                        TransactionHelper.Run(_tr =>
                        {
                            using (var entity = _tr.GetObject((ObjectId)arrVals[0].Value, OpenMode.ForRead))
                            {
                                if (entity != null && (entity is Polyline || entity is Polyline2d))
                                {
                                    nDir = ScObj.GetOffsetDir(entity as Curve);
                                    entity.Dispose();
                                }
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        string strMsg = ex.Message;
                    }
                }
            }
            return nDir;
        }
        /// <summary>
        /// Runs the quantity analysis and returns the report id as a string. With no arguments the
        /// current document's report analyses all objects. Otherwise the arguments are an id, a
        /// selection set, an id list, an id with a selection set, or an id with an id list. An
        /// unknown id or an unmatched form returns null.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_analyse")]
        public static object LispScAnalyseReportAnalyse(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_analyse", rb);
            if (rb == null)
            {
                // use current document/all objects                
                var rpt = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                rpt.Analyse();
                // The id comes back as text, which the other report functions accept because
                // IsNumberOrText admits Text and GetInt converts it.
                return rpt.Id.ToString();
            }
            var arrVals = rb.AsArray();
            ObjectId[] ids;
            if (arrVals.Length == 1 && IsNumberOrText(arrVals[0]))
            {
                // id
                var nId = GetInt(arrVals[0]);
                var rpt = QuantityReports.Get(nId);
                if (rpt != null)
                {
                    rpt.Analyse();
                    return rpt.Id.ToString();
                }
            }
            else if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.SelectionSet)
            {
                // selection set
                var ss = (SelectionSet)arrVals[0].Value;
                var rpt = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                rpt.Analyse(ss.GetObjectIds());
                return rpt.Id.ToString();
            }
            else if (arrVals.Length >= 3 && (ids = arrVals.GetObjectIds()) != null)
            {
                // list with objeects of the same drawing
                var rpt = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                rpt.Analyse(ids);
                return rpt.Id.ToString();
            }
            else if (arrVals.Length == 2 && IsNumberOrText(arrVals[0]) && arrVals[1].TypeCode == (int)LispDataType.SelectionSet)
            {
                // id + selection set
                var nId = GetInt(arrVals[0]);
                var ss = (SelectionSet)arrVals[1].Value;
                var rpt = QuantityReports.Get(nId);
                if (rpt != null)
                {
                    rpt.Analyse(ss.GetObjectIds());
                    return rpt.Id.ToString();
                }
            }
            else if (arrVals.Length > 3 && IsNumberOrText(arrVals[0]) && (ids = arrVals.GetObjectIds(1)) != null)
            {
                // id + idlist with objeects of the same drawing
                var nId = GetInt(arrVals[0]);
                var rpt = QuantityReports.Get(nId);
                if (rpt != null)
                {
                    rpt.Analyse(ids);
                    return rpt.Id.ToString();
                }
            }
            return null;
        }  
        /// <summary>
        /// With no arguments, gets or creates a report through QuantityReports.GetOrCreate(null)
        /// and returns its id as text. Any argument returns null.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_getorcreate")]
        public static object LispScAnalyseReportGetOrCreate(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_getorcreate", rb);
            if (rb == null)
            {
                var rpt = QuantityReports.GetOrCreate(null);
                return rpt.Id.ToString();
            }
            return null;
        }        
        /// <summary>
        /// Lists the ids of the objects the analysis marked invalid. It needs an analysed report
        /// (HasResult), and an analysis with no invalid objects gives an empty list, not null.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_invalidobjects")]
        public static object LispScAnalyseReportInvalidObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_invalidobjects", rb);
            var rpt = GetReport(rb);
            if (rpt != null && rpt.HasResult)
            {
                var tvc = new TypedValueCollection();
                tvc.AddListBegin();
                foreach (var oItem in rpt.InvalidObjects)
                {
                    tvc.Add(new TypedValue((int)LispDataType.ObjectId, oItem.ScObj.ObjectId));
                }
                tvc.AddListEnd();
                return tvc.ToResultBuffer();
            }
            return null;
        }
        /// <summary>
        /// Reads or sets the report's ReadIslands flag. No argument reads the current document's
        /// flag. A single nil or T argument sets that flag, and a number or text argument reads the
        /// flag of the report with that id. A missing report gives false, just like a flag that is
        /// off.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_islands")]
        public static bool LispScAnalyseReportIslands(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_islands", rb);
            var doc = Docs.CurrentDoc;
            if (rb == null)
            {
                if (QuantityReports.Has(doc))
                {
                    var rpt = QuantityReports.Get(doc);
                    return rpt.ReadIslands;
                }                
            }
            else
            {
                var arrVals = rb.AsArray();
                if (arrVals.Length == 1 && (arrVals[0].TypeCode == (int)LispDataType.Nil || arrVals[0].TypeCode == (int)LispDataType.T_atom))
                {
                    if (QuantityReports.Has(doc))
                    {
                        var rpt = QuantityReports.Get(doc);
                        // T switches island reading on and nil switches it off, and the new value
                        // is returned.
                        rpt.ReadIslands = arrVals[0].TypeCode == (int)LispDataType.T_atom;
                        return rpt.ReadIslands;
                    }
                }
                else if (arrVals.Length == 1 && IsNumberOrText(arrVals[0]))
                {
                    // id
                    var nId = GetInt(arrVals[0]);
                    if (QuantityReports.Has(nId))
                    {
                        return QuantityReports.Get(nId).ReadIslands;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the island object ids of an analysed report. Unlike the invalid-objects list, it
        /// gives null rather than an empty list when there are none.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_islandsobjects")]
        public static ResultBuffer LispScAnalyseReportIslandsObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_islandsobjects", rb);
            var rpt = GetReport(rb);
            if (rpt != null && rpt.HasResult)
            {
                var ids = rpt.GetIslands();
                if (ids.Count > 0)
                {
                    var tvc = new TypedValueCollection();
                    tvc.AddListBegin();
                    foreach (ObjectId id in ids)
                        tvc.Add(id.ToTypedValue());
                    tvc.AddListEnd();
                    return tvc.ToResultBuffer();
                }                
            }
            return null;
        }
        [LispFunction("selratix_scanalyse_report_mapdata")]
        public static object LispScAnalyseReportMapData(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_mapdata", rb);
            var rpt = GetReport(rb);
            if (rpt != null && rpt.HasResult)
                return rpt.ValidObjects.AsMapData().CreateResultBuffer();
            return null;
        }
        
        /// <summary>
        /// Gets or sets the report name. The first value selects the report through GetReport, and
        /// an optional text second value becomes the new name and is returned. A second value that
        /// is not text returns null and leaves the name unchanged.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_name")]
        public static string LispScAnalyseReportName(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_name", rb);
            var rpt = GetReport(rb);
            if (rpt != null)
            {
                if (rb.Count() > 1)
                {
                    var arrVals = rb.AsArray();
                    if (arrVals[1].TypeCode == (int)LispDataType.Text)
                    {
                        rpt.Name = arrVals[1].Value.ToString();                        
                        return rpt.Name;
                    }
                    return null;
                }
                return rpt.Name;
            }
            else
            {
                return null;
            }
        }
    }
}
