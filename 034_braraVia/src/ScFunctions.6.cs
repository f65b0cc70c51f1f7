/*
 * Exposes quantity-report queries, building selection, file dialogs and object-manager calls to
 * AutoCAD LISP, each function first passing its name and arguments to WriteLog. The report
 * functions find a report in one of several ways: through the current document, through a numeric
 * or text ID, or through GetReport. They then turn its object IDs, records or map data into
 * ResultBuffers, or return plain strings. The report's objects are set through
 * selratix_scanalyse_report_objects, and most queries answer nil until the report's HasResult is
 * true. The object-manager wrappers share the static _Start with ProtocolInit and ProtocolPrint,
 * so each call must run ProtocolInit before ProtocolPrint to report its own duration.
 */
#region

using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Properties;
using braraVia.SelraTix;

#endregion

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Sc-Analyse

        #region Report

        /// <summary>
        /// Returns the report ID as text, so LISP code can hold it as a string and pass it back to
        /// the other report functions.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_getorcreate")]
        public static object LispScAnalyseReportGetOrCreate(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_getorcreate", rb);
            // Only a call with no arguments reaches GetOrCreate; any argument at all yields nil
            // and creates nothing.
            return (rb == null) ? QuantityReports.GetOrCreate().Id.ToString() : null;
        }

        [LispFunction("selratix_scanalyse_report_invalidobjects")]
        public static object LispScAnalyseReportInvalidObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_invalidobjects", rb);

            // Every lookup through GetReport feeds the same gate below, so a missing report and a
            // report with no result both come back to LISP as nil.
            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // The incoming buffer is replaced by a fresh one, and BeginList/EndList wrap the
                // IDs so LISP receives one list and not loose values.
                rb = new ResultBuffer();
                rb.BeginList();

                foreach (var item in report.InvalidObjects)
                {
                    // Each invalid item contributes the ObjectId of its ScObj, in the order the
                    // report enumerates them.
                    rb.Add(new TypedValue((int) LispDataType.ObjectId, item.ScObj.ObjectId));
                }

                rb.EndList();

                return rb;
            }

            return null;
        }

        /// <summary>
        /// Accepts three call forms: no arguments reads the current document's island flag, a
        /// single T or nil sets that flag, and a single number or text reads the flag of the report
        /// with that ID.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_islands")]
        public static bool LispScAnalyseReportIslands(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_islands", rb);

            var doc = Docs.CurrentDoc;

            // With no arguments and no report for the current document, the answer is false, and
            // no report is created.
            if (rb == null)
            {
                if (QuantityReports.Has(doc))
                {
                    var report = QuantityReports.Get(doc);
                    return report.ReadIslands;
                }

                return false;
            }

            var values = rb.AsArray();

            // Three or more values are rejected at once; two values are not matched by any form
            // below and also end in false.
            if (values.Length > 2)
            {
                return false;
            }

            // T and nil are tested before IsNumberOrText, so a single T or nil is always taken as
            // a setter for the current document's report.
            if (values.Length == 1 && (values[0].TypeCode == (int) LispDataType.T_atom ||
                                       values[0].TypeCode == (int) LispDataType.Nil))
            {
                if (QuantityReports.Has(doc))
                {
                    var report = QuantityReports.Get(doc);
                    // T stores true and nil stores false, and the stored value is returned, so (…
                    // nil) answers false even on success.
                    report.ReadIslands = (values[0].TypeCode == (int) LispDataType.T_atom);
                    return report.ReadIslands;
                }

                return false;
            }

            if (values.Length == 1 && IsNumberOrText(values[0]))
            {
                var id = GetInt(values[0]);

                if (QuantityReports.Has(id))
                {
                    var report = QuantityReports.Get(id);
                    return report.ReadIslands;
                }

                return false;
            }

            return false;
        }

        [LispFunction("selratix_scanalyse_report_islandsobjects")]
        public static ResultBuffer LispScAnalyseReportIslandsObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_islandsobjects", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // An empty island collection returns nil, not an empty list, so LISP callers
                // cannot tell "no islands" from "no report".
                var objectIds = report.GetIslands();

                if (objectIds.Count > 0)
                {
                    rb = new ResultBuffer();
                    rb.BeginList();

                    foreach (ObjectId objectId in objectIds)
                    {
                        rb.Add(objectId.ToTypedValue());
                    }

                    rb.EndList();

                    return rb;
                }

                return null;
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_mapdata")]
        public static object LispScAnalyseReportMapData(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_mapdata", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // Only the valid objects go into the map data; invalid ones are not part of this
                // result.
                return report.ValidObjects.AsMapData().CreateResultBuffer();
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_name")]
        public static string LispScAnalyseReportName(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_name", rb);

            var report = GetReport(rb);

            if (report == null)
            {
                return null;
            }

            // One value only reads the name. A second value of type Text replaces the name and
            // echoes it back. Any other second value returns nil and leaves the name unchanged.
            if (rb.Count() > 1)
            {
                var values = rb.AsArray();

                if (values[1].TypeCode == (int) LispDataType.Text)
                {
                    report.Name = values[1].Value.ToString();
                    return report.Name;
                }

                return null;
            }

            return report.Name;
        }

        [LispFunction("selratix_scanalyse_report_path")]
        public static string LispScAnalyseReportPath(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_path", rb);

            var report = GetReport(rb);

            if (report == null)
            {
                return null;
            }

            // Same read/write pattern as the name function: a Text second value replaces the path,
            // a non-text one returns nil without changing it.
            if (rb.Count() > 1)
            {
                var values = rb.AsArray();

                if (values[1].TypeCode == (int) LispDataType.Text)
                {
                    report.Path = values[1].Value.ToString();
                    return report.Path;
                }

                return null;
            }

            return report.Path;
        }

        /// <summary>
        /// Either lists a report's objects or assigns new ones. A selection set or an ID list
        /// replaces the report's whole object set and returns the report ID as text.
        /// </summary>
        [LispFunction("selratix_scanalyse_report_objects")]
        public static object LispScAnalyseReportObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_objects", rb);

            // No arguments lists the current document's report objects; nil comes back when there
            // is no report or it holds no objects.
            if (rb == null)
            {
                if (QuantityReports.Has(Docs.CurrentDoc))
                {
                    var report = QuantityReports.Get(Docs.CurrentDoc);
                    if (report.Objects.Count() > 0)
                    {
                        rb = new ResultBuffer();
                        rb.BeginList();

                        foreach (var objectId in report.Objects)
                        {
                            rb.Add(new TypedValue((int) LispDataType.ObjectId, objectId));
                        }

                        rb.EndList();

                        return rb;
                    }
                }

                return null;
            }

            var values = rb.AsArray();
            // Starts as an empty array and is overwritten only by the GetObjectIds tests in the
            // conditions below.
            var objectIds = new ObjectId[] {};

            // A single number or text is read as a report ID; this form lists objects and never
            // changes them.
            if (values.Length == 1 && IsNumberOrText(values[0]))
            {
                var id = GetInt(values[0]);

                if (QuantityReports.Has(id))
                {
                    var report = QuantityReports.Get(id);
                    if (report.Objects.Count() > 0)
                    {
                        rb = new ResultBuffer();
                        rb.BeginList();

                        foreach (var objectId in report.Objects)
                        {
                            rb.Add(new TypedValue((int) LispDataType.ObjectId, objectId));
                        }

                        rb.EndList();

                        return rb;
                    }
                }

                return null;


            }

            // A lone selection set goes to the current document's report, which is created if
            // needed.
            if (values.Length == 1 && values[0].TypeCode == (int) LispDataType.SelectionSet)
            {
                var selection = (SelectionSet) values[0].Value;
                var report = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                report.Objects = selection.GetObjectIds();
                // The report ID is returned as text, the same form that
                // selratix_scanalyse_report_getorcreate returns.
                return report.Id.ToString();
            }

            // With an ID first and a selection set second, only an existing report is updated; an
            // unknown ID returns nil and creates nothing.
            if (values.Length == 2 && values[1].TypeCode == (int) LispDataType.SelectionSet)
            {
                var id = GetInt(values[0]);

                if (QuantityReports.Has(id))
                {
                    var report = QuantityReports.Get(id);
                    var selection = (SelectionSet) values[1].Value;
                    report.Objects = selection.GetObjectIds();
                    return report.Id.ToString();
                }

                return null;
            }

            // A LISP list arrives as a list-begin marker, its items and a list-end marker, so
            // three values is the shortest list that can hold one ID. This index-0 test runs
            // before the ID-plus-list form below, which is reached only when reading IDs from
            // index 0 returns null.
            if (values.Length >= 3 && (objectIds = values.GetObjectIds(0)) != null)
            {
                var report = QuantityReports.GetOrCreate(Docs.CurrentDoc);
                report.Objects = objectIds;
                return report.Id.ToString();
            }

            // Here the first value is the report ID and the object list starts at index 1; an
            // unknown ID returns nil.
            if (values.Length > 3 && IsNumberOrText(values[0]) && (objectIds = values.GetObjectIds(1)) != null)
            {
                var id = GetInt(values[0]);

                if (QuantityReports.Has(id))
                {
                    var report = QuantityReports.Get(id);
                    report.Objects = objectIds;
                    return report.Id.ToString();
                }

                return null;
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_validdata")]
        public static object LispScAnalyseReportValidData(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validdata", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // Returns the report's records as a whole, unlike the functions below, which each
                // take one subset of the valid results.
                return report.AsRecords().CreateResultBuffer();
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_validobjects")]
        public static object LispScAnalyseReportValidObjects(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validobjects", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                rb = new ResultBuffer();
                rb.BeginList();

                foreach (var item in report.ValidObjects)
                {
                    rb.Add(new TypedValue((int) LispDataType.ObjectId, item.ScObj.ObjectId));
                }

                rb.EndList();

                return rb;
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_validpolygons")]
        public static object LispScAnalyseReportValidPolygons(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpolygons", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // Only the ValidPolygons subset is turned into records.
                return report.ValidPolygons.AsRecords().CreateResultBuffer();
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_validpolylines")]
        public static object LispScAnalyseReportValidPolylines(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpolylines", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // Only the ValidPolylines subset is turned into records.
                return report.ValidPolylines.AsRecords().CreateResultBuffer();
            }


            return null;
        }

        [LispFunction("selratix_scanalyse_report_validpoints")]
        public static object LispScAnalyseReportValidPoints(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpoints", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // The point query is answered from ValidSymbols.
                return report.ValidSymbols.AsRecords().CreateResultBuffer();
            }


            return null;
        }

        [LispFunction("selratix_scanalyse_report_validpointsorppos")]
        public static object LispScAnalyseReportValidPointsOrPPOs(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validpointsorppos", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // Returns the ValidSymbolsOrPPOs subset, so one call covers both the point and the
                // PPO results.
                return report.ValidSymbolsOrPPOs.AsRecords().CreateResultBuffer();
            }


            return null;
        }

        [LispFunction("selratix_scanalyse_report_validppos")]
        public static object LispScAnalyseReportValidPPOs(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_validppos", rb);

            var report = GetReport(rb);

            if (report != null && report.HasResult)
            {
                // Only the ValidPPOs subset is turned into records.
                return report.ValidPPOs.AsRecords().CreateResultBuffer();
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_summary")]
        [LispFunction("selratix_scanalyse_reportsummary")] //	Old name (still there for downward compatibility)
        public static string LispScAnalyseReportSummary(ResultBuffer rb)
        {
            //	Usage:
            //
            //	For the quantity report (report) (all for the active document):
            //		(selratix_scanalyse_report_summary)
            //		(selratix_scanalyse_report_summary "DEU")
            //
            //	For one quantity report (report):
            //		(selratix_scanalyse_report_summary <report>)
            //		(selratix_scanalyse_report_summary <report> "DEU")
            //
            //	For a list of objects (list of objects):
            //		(selratix_scanalyse_report_summary <objects>)
            //		(selratix_scanalyse_report_summary <objects> "DEU")
            //
            //	For a selection set:
            //		(selratix_scanalyse_report_summary <selection>)
            //		(selratix_scanalyse_report_summary <selection> "DEU")
            //
            //	Where:
            //		<report>					is the ID of a quantity report (see selratix_scanalyse_report_getorcreate)
            //		<objects> (list of objects)	is a list of AutoCAD objects in AScAnalyseAlias
            //		<selection>					is a selection set with AutoCAD objects of AScAnalyseAlias
            WriteLog("selratix_scanalyse_report_summary", rb);

            // No arguments summarizes the whole database with the default language.
            if (rb == (ResultBuffer) null)
            {
                return Export.ReportSummaryDatabase();
            }

            var startIndex = 0;
            string language = null;
            var values = rb.AsArray();

            // A language is taken only when it is the very first value; startIndex then moves past
            // it so the rest is read from index 1.
            if (values[0].TypeCode == (int) LispDataType.Text)
            {
                language = values[0].Value.ToString();
                startIndex = 1;
            }
            else if (IsNumberOrText(values[0]))
            {
                //	Report mit ID
                return !QuantityReports.Has(GetInt(values[0])) ? null : QuantityReports.Get(GetInt(values[0])).CreateReportSummaryDatabase();
            }

            // A language alone, such as ("DEU"), summarizes the whole database in that language,
            // with no object list passed.
            if (startIndex >= values.Length)
            {
                return Export.ReportSummaryDatabase(language, (ObjectId[]) null);
            }

            // After a language only Int32 or Int16 counts as a report ID, so ("DEU" 3) summarizes
            // report 3 in "DEU".
            if (values[startIndex].TypeCode == (int) LispDataType.Int32 ||
                values[startIndex].TypeCode == (int) LispDataType.Int16)
            {
                //	Report mit ID
                return !QuantityReports.Has(GetInt(values[startIndex])) ? null : QuantityReports.Get(GetInt(values[startIndex])).CreateReportSummaryDatabase(language);
            }

            if (values[startIndex].TypeCode == (int) LispDataType.SelectionSet)
            {
                //	SelectionSet
                var date = (SelectionSet) values[startIndex].Value;
                // An empty selection returns nil and no summary is built.
                if (date.Count > 0)
                {
                    return Export.ReportSummaryDatabase(language, date.GetObjectIds());
                }

                return null;
            }

            ObjectId[] objectIds;

            // Object IDs are tried before records; if they cannot be read from startIndex, the
            // same values are tried again as records.
            if (values.Length > 2 && (objectIds = values.GetObjectIds(startIndex)) != null)
            {
                //	Report aus der Auswahl erstellen
                return Export.ReportSummaryDatabase(language, objectIds);
            }

            var records = values.GetRecords(startIndex);

            // Nil comes back when the values yield neither IDs nor a non-empty record list.
            if (records != null && records.Count > 0)
            {
                return Export.ReportSummaryDatabase(language, records);
            }

            return null;
        }

        [LispFunction("selratix_scanalyse_report_writedxf")]
        public static string LispScAnalyseReportWriteDXF(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_report_writedxf", rb);

            // No arguments writes the current document's report, and a document with no report
            // gives nil.
            if (rb == null)
            {
                if (QuantityReports.Has(Docs.CurrentDoc))
                {
                    var report = QuantityReports.Get(Docs.CurrentDoc);
                    return report.WriteDXF();
                }

                return null;
            }

            var values = rb.AsArray();

            if (values.Length == 1 && IsNumberOrText(values[0]))
            {
                var id = GetInt(values[0]);

                if (QuantityReports.Has(id))
                {
                    var report = QuantityReports.Get(id);
                    return report.WriteDXF();
                }

                return null;
            }

            // With an ID and a text value, the text is passed to WriteDXF; any other shape of
            // arguments returns nil.
            if (values.Length == 2 && IsNumberOrText(values[0]) && values[1].TypeCode == (int) LispDataType.Text)
            {
                var id = GetInt(values[0]);

                if (QuantityReports.Has(id))
                {
                    var report = QuantityReports.Get(id);
                    return report.WriteDXF(values[1].Value.ToString());
                }

                return null;
            }
            return null;
        }
        #endregion
        #endregion

        #region Sc-SelraTix

        [LispFunction("selratix_building_select")]
        public static object LispScBuilingSelect(ResultBuffer rb)
        {
            WriteLog("selratix_building_select", rb);

            string message = null;

            // No arguments uses the built-in German prompt. A single Text value replaces it. Any
            // other arguments leave message null, so nothing is selected and nil is returned.
            if (rb == null)
            {
                message = "\nWählen Sie ein Gebäude: ";
            }
            else
            {
                var values = rb.AsArray();

                if (values.Length == 1 && values[0].TypeCode == (int)LispDataType.Text)
                {
                    message = values[0].Value.ToString();
                }
            }

            if (message != null)
            {
                var building = Buildings.SelectOnScreen(message);
                // ObjectId.Null from SelectOnScreen becomes nil. Otherwise the ID is returned
                // boxed as an object.
                return building == ObjectId.Null ? null : (object) building;
            }

            return null;
        }

        #region FileBrowser
        /// <summary>
        /// Builds the title, start directory, file name and filter for a file dialog from up to
        /// four non-empty strings, then opens a save dialog when doWrite is true and an open dialog
        /// otherwise.
        /// </summary>
        private static string GetFile(ResultBuffer rb, bool doWrite = false)
        {
            string file = null;

            string sFilter = "*";
            var sDirectory = @"C:\";

            var sFilename = "*.*";
            var sFileFilter = "Alle Dateien (*.*)|*.*";

            var sTitle = "Datei wählen";

            string[] vParameters = null;

            // When there are no arguments or GetStrings returns null, the defaults above are used
            // unchanged.
            if (rb != null && (vParameters = rb.GetStrings(0)) != null)
            {
	            // Empty strings are dropped before the switch, so ("Titel" "" "C:\a.dxf") is
	            // handled as the two-argument form.
	            vParameters = vParameters.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();

                switch (vParameters.Length)
                {
                    // One path: for "C:\data\a.dwg" the directory is "C:\data" and the file name
                    // is the full path. For "C:\data\" GetFileName is empty, so "*.*" stays as the
                    // file name.
                    case 1:
                        {
                            //	sFilename
                            sDirectory = System.IO.Path.GetDirectoryName(vParameters[0]);
                            if (System.IO.Path.GetFileName(vParameters[0]) != "") sFilename = vParameters[0];

                            break;
                        }
                    // Title and path; the filter comes from the path's extension, so
                    // "C:\x\plan.DXF" gives sFilter "dxf" and "dxf-Dateien (*.dxf)|*.dxf".
                    case 2:
                        {
                            //	sTitle Enthaelt (), d.h. man behandelt es immer als sFilename
                            //	sFilter	in), d.h man behandelt es immer als sTitle
                            sTitle = vParameters[0];

                            sDirectory = System.IO.Path.GetDirectoryName(vParameters[1]);
                            sFilename = vParameters[1];

                            sFilter = System.IO.Path.GetExtension(vParameters[1]).TrimStart(new char[] { '.' }).ToLower();
                            sFileFilter = sFilter + "-Dateien (*." + sFilter + ")|*." + sFilter;
                            break;
                        }
                    // Title, path and a filter string taken verbatim, so the caller must supply
                    // the full "description|pattern" form.
                    case 3:
                        {
                            //	sFilename
                            sTitle = vParameters[0];

                            sDirectory = System.IO.Path.GetDirectoryName(vParameters[1]);
                            sFilename = vParameters[1];

                            sFileFilter = vParameters[2];		//	Inklusive (). Denn man kann keine Dateiendung wiederkennen

                            break;
                        }
                    // Title, directory, file name and filter. The directory is still cut by
                    // GetDirectoryName, so "C:\data\plans" gives "C:\data", while "C:\data\plans\"
                    // keeps "C:\data\plans".
                    case 4:
                        {

                            sDirectory = System.IO.Path.GetDirectoryName(vParameters[1]);
                            sFilename = vParameters[2];

                            sTitle = vParameters[0];
                            sFileFilter = vParameters[3];
                            break;
                        }
                    // Zero or more than four strings after filtering fall back to every default.
                    default:
                        {
                            break;
                        }
                }
            }

            // When sFilename is a rooted path, as in the one- to three-argument forms,
            // Path.Combine returns it unchanged and the directory part is ignored.
            if (doWrite)
                file = FileBrowser.Save(sTitle, System.IO.Path.Combine(sDirectory, sFilename), sFileFilter);
            else
                file = FileBrowser.Open(sTitle, System.IO.Path.Combine(sDirectory, sFilename), sFileFilter);

            return file;
        }

        [LispFunction("selratix_getfile_open")]
        public static string LispScGetFileOpen(ResultBuffer rb)
        {
            WriteLog("selratix_getfile_open", rb);
            return GetFile(rb);
        }

        [LispFunction("selratix_getfile_write")]
        public static string LispScGetFileWrite(ResultBuffer rb)
        {
            WriteLog("selratix_getfile_write", rb);
            return GetFile(rb, true);
        }
        #endregion

        #region Protocol

        #region atomic methods

        /// <summary>
        /// Stores the start time in the shared static _Start, which ProtocolPrint reads; any later
        /// ProtocolInit overwrites it.
        /// </summary>
        private static void ProtocolInit()
        {
            _Start = DateTime.Now;
        }

        /// <summary>
        /// Prints nothing unless _PrintProtocol is set; the duration is measured from the last
        /// ProtocolInit, and a null buffer is shown as "&lt;leer&gt;".
        /// </summary>
        private static void ProtocolPrint(ResultBuffer rb)
        {
            if (_PrintProtocol)
                Docs.CurrentEd.WriteMessage(
                    "\n - Abfrage (" + (rb == (ResultBuffer)null ? "<leer>" : rb.ToString()) + ")\n"
                    + "   Dauer der Abfrage: " + (DateTime.Now - _Start) + "\n");
        }

        #endregion

        #region ObjectManager

        [LispFunction("selratix_objmanager_addorupdate")]
        public static bool LispScObjManagerAddOrUpdate(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_addorupdate", rb);

            ProtocolInit();

            DataRecord record = null;
            string profile = null;

	        // With no arguments, both profile and record stay null and are passed that way to
	        // AppendOrUpdate.
	        if (rb != null)
	        {
		        var values = rb.AsArray();
		        var startIndex = 0;

		        // A Text first value is the profile and the record is read from index 1; otherwise
		        // the active profile is used and the record is read from index 0.
		        if (values[0].TypeCode == (int) LispDataType.Text)
		        {
			        //	Da Text, muss es ein profile sein. Andernfalls kann es ein OA-Record sein - oder gar nichts.				
			        profile = values[0].Value.ToString();
			        startIndex = 1;
		        }
		        else
		        {
			        profile = ObjectProfiles.ActiveProfileID;
		        }

		        record = values.GetRecord(startIndex);
	        }


	        // The protocol line is printed only after AppendOrUpdate returns, so the duration it
	        // shows includes the update.
	        var vbResult = ObjectManager.AppendOrUpdate(profile, record);

            ProtocolPrint(rb);

            return vbResult;
        }

        [LispFunction("selratix_objmanager_delete")]
        public static bool LispScObjManagerDelete(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_delete", rb);

            ProtocolInit();

	        // One Text value deletes by that name with a null profile; a non-Text value, or a null
	        // returned by GetItemValue, gives false.
	        if (rb.Count() == 1)
	        {
		        var item1 = rb.GetItemValue(0, LispDataType.Text);

		        var vbResult = (item1 != null && ObjectManager.Delete(null, item1.ToString()));

		        ProtocolPrint(rb);
		        return vbResult;
	        }

	        // With two values, both must be text and the profile must exist before Delete is
	        // called; the && chain stops at the first failure.
	        if (rb.Count() == 2)
	        {
		        var item1 = rb.GetItemValue(0, LispDataType.Text);
		        var item2 = rb.GetItemValue(1, LispDataType.Text);

		        var vbResult = item1 != null && item2 != null
			        && ObjectProfiles.Exists(item1.ToString()) && ObjectManager.Delete(item1.ToString(), item2.ToString());

		        ProtocolPrint(rb);
		        return vbResult;
	        }

	        // Any other argument count returns false without printing a protocol line.
	        return false;
        }

        [LispFunction("selratix_objmanager_deletecategory")]
        public static bool LispScObjManagerDeleteCategory(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_deletecategory", rb);

            ProtocolInit();

            var args = rb.GetStrings(0);

	        // The 1-or-2 count is checked before empty strings are removed, so ("" "Cat") passes
	        // and is then treated as the one-argument form, deleting "Cat" in the active profile.
	        if (args != null && (args.Length == 1 || args.Length == 2))
	        {
		        args = args.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();

		        string sProfile;
		        string sCategory;

		        if (args.Length == 1)
		        {
			        //	Kein sProfile definiert. Dann soll das aktive Profil gelten.
			        sProfile = ObjectProfiles.ActiveProfileID;
			        sCategory = args[0];
		        }
		        else
		        {
			        //	OK, sProfile vorhanden
			        sProfile = args[0];
			        sCategory = args[1];
		        }

		        var vbResult = ObjectManager.DeleteCategory(sProfile, sCategory);

		        ProtocolPrint(rb);
		        return vbResult;
	        }
	        return false;
        }

        [LispFunction("selratix_objmanager_exists")]
        public static bool LispScObjManagerExists(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_exists", rb);

            ProtocolInit();

	        // Same argument handling as the delete function, but asks ObjectManager.Exists and
	        // changes nothing.
	        if (rb.Count() == 1)
	        {
		        var item1 = rb.GetItemValue(0, LispDataType.Text);

		        var vbResult = (item1 != null && ObjectManager.Exists(null, item1.ToString()));

		        ProtocolPrint(rb);
		        return vbResult;
	        }

	        if (rb.Count() == 2)
	        {
		        var item1 = rb.GetItemValue(0, LispDataType.Text);
		        var item2 = rb.GetItemValue(1, LispDataType.Text);

		        // The profile must exist before the object is looked up; an unknown profile gives
		        // false.
		        var vbResult = item1 != null && item2 != null &&
			        ObjectProfiles.Exists(item1.ToString()) && ObjectManager.Exists(item1.ToString(), item2.ToString());

		        ProtocolPrint(rb);
		        return vbResult;
	        }

	        return false;
        }

        [LispFunction("selratix_objmanager_fieldlist")]
        public static ResultBuffer LispScObjManagerFieldList(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_fieldlist", rb);

            ProtocolInit();

	        // Field information is returned only for a call with no arguments; any argument
	        // returns nil without printing a protocol line.
	        if (rb == null)
	        {
		        var vbResult = ObjectManager.FieldInfo().CreateResultBuffer();

		        ProtocolPrint(rb);
		        return vbResult;
	        }

	        return null;
        }
        #endregion
        #endregion

        #endregion
    }
}
