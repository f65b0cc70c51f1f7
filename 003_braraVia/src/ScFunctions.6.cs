/*
 * These are the LISP-callable functions for BricsCAD. They cover quantity-analysis reports,
 * picking a building, and SQLite database access. Most entries log their call through WriteLog,
 * flatten the ResultBuffer into TypedValues, and check the argument count and type codes. They
 * then pass the work to Analyse.QuantityReports, Analyse.Export or ADO.SQLite and turn the result
 * back into LISP values. Any argument shape that is not recognised returns nil, or false for the
 * bool-typed entries. A report is found either by the current document or by a numeric or text id.
 * The SQLite entries read the shared error state of ADO.SQLite through ShowError right after each
 * database call.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Bricscad.Runtime;
using Teigha.DatabaseServices;

using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix.Gemeinkosten;
using braraVia.SelraTix.Projects;
using braraVia.SelraTix.Settings;
using braraVia.Utilities;

using BricscadApp = Bricscad.ApplicationServices.Application;
using TeighaDb = Teigha.DatabaseServices;
using TeighaGe = Teigha.Geometry;
using TeighaRt = Teigha.Runtime;

namespace braraVia
{
	public partial class ScFunctions : TeighaRt.IExtensionApplication
	{
		#region Analyse
		/// <summary>
		/// Reads or sets the report path. Called with only the report selector, it returns the
		/// current Path. When a second argument is present, it must be text: that text becomes the
		/// new Path and is returned. A non-text second argument returns nil and leaves the path
		/// unchanged.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_path")]
		public static string LispScAnalyseReportPath(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_path", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null)
			{
				// Count() counts the flattened TypedValues, so a second element of any type
				// switches the call from reading to writing.
				if (rb.Count() > 1)
				{
					var args = rb.AsArray();
					if (args[1].TypeCode == (int)LispDataType.Text)
					{
						report.Path = args[1].Value.ToString();
						return report.Path;
					}
					else return null;
				}
				else return report.Path;
			}
			else return null;
		}

		/// <summary>
		/// Reads or replaces the object list of a report. Reading returns a single LISP list of
		/// entity names, or nil when the report is missing or holds no objects. Writing stores the
		/// ids and returns the report id as a string. The id-taking branches accept number or text
		/// through IsNumberOrText, so that string can be passed back in later calls.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_objects")]
		public static object LispScAnalyseReportObjects(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_objects", rb);
			// With no arguments, the report bound to the current document is read. A missing
			// report is not created here.
			if (rb == null)
			{
				if (Analyse.QuantityReports.Has(Docs.CurrentDoc))
				{
					Analyse.QuantityReport report = Analyse.QuantityReports.Get(Docs.CurrentDoc);
					if (report.Objects.Count() > 0)
					{
						var list = new TypedValueCollection();
						list.AddListBegin();
						foreach (var oid in report.Objects) list.Add(new TypedValue((int)LispDataType.ObjectId, oid));
						list.AddListEnd();
						return list.ToResultBuffer();
					}
					else return null;
				}
				else return null;
			}
			var args = rb.AsArray();
			ObjectId[] oids;
			// The branch order decides how ambiguous input is read. A single id is tested before a
			// single selection set. The id-free object-id branch, which needs three or more
			// values, is tested before the id-first branch. So an id-first call reaches the last
			// branch only when GetObjectIds(0) returns null.
			if (args.Length == 1 && IsNumberOrText(args[0]))
			{
				int id = GetInt(args[0]);
				if (Analyse.QuantityReports.Has(id))
				{
					Analyse.QuantityReport report = Analyse.QuantityReports.Get(id);
					if (report.Objects.Count() > 0)
					{
						var list = new TypedValueCollection();
						list.AddListBegin();
						foreach (var oid in report.Objects) list.Add(new TypedValue((int)LispDataType.ObjectId, oid));
						list.AddListEnd();
						return list.ToResultBuffer();
					}
					else return null;
				}
				else return null;
			}
			else if (args.Length == 1 && args[0].TypeCode == (int)LispDataType.SelectionSet)
			{
				Bricscad.EditorInput.SelectionSet iSS = (Bricscad.EditorInput.SelectionSet)args[0].Value;
				// GetOrCreate binds a new report to the current document if none exists yet, so
				// this form never returns nil.
				Analyse.QuantityReport report = Analyse.QuantityReports.GetOrCreate(Docs.CurrentDoc);
				report.Objects = iSS.GetObjectIds();
				return report.Id.ToString();
			}
			else if (args.Length == 2 && args[1].TypeCode == (int)LispDataType.SelectionSet)
			{
				int id = GetInt(args[0]);
				// Unlike the single-selection-set form, an explicit id must name an existing
				// report; an unknown id returns nil.
				if (Analyse.QuantityReports.Has(id))
				{
					Analyse.QuantityReport report = Analyse.QuantityReports.Get(id);
					Bricscad.EditorInput.SelectionSet iSS = (Bricscad.EditorInput.SelectionSet)args[1].Value;
					report.Objects = iSS.GetObjectIds();
					return report.Id.ToString();
				}
				else return null;
			}
			else if (args.Length >= 3 && (oids = args.GetObjectIds(0)) != null)
			{
				Analyse.QuantityReport report = Analyse.QuantityReports.GetOrCreate(Docs.CurrentDoc);
				report.Objects = oids;
				return report.Id.ToString();
			}
			else if (args.Length > 3 && IsNumberOrText(args[0]) && (oids = args.GetObjectIds(1)) != null)
			{
				int id = GetInt(args[0]);
				if (Analyse.QuantityReports.Has(id))
				{
					Analyse.QuantityReport report = Analyse.QuantityReports.Get(id);
					report.Objects = oids;
					return report.Id.ToString();
				}
				else return null;
			}
			else return null;
		}

		/// <summary>
		/// Every report_valid… and used-defs entry below needs an existing report whose HasResult
		/// is true; otherwise it returns nil. This entry wraps all used-definition records inside
		/// one outer LISP list.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_useddefs")]
		public static object LispScAnalyseReportUsedDefs(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_useddefs", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult)
			{
				var list = new TypedValueCollection();
				list.AddListBegin();
				report.UsedDefinitions.AsRecords().ForEach(list.AddRecord);
				list.AddListEnd();
				return list.ToResultBuffer();
			}
			else return null;
		}

		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validdata")]
		public static object LispScAnalyseReportValidData(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validdata", rb);
			Analyse.QuantityReport report = GetReport(rb);
			// The records are converted as they are by CreateResultBuffer, without the extra outer
			// list that useddefs adds.
			if (report != null && report.HasResult) return report.AsRecords().CreateResultBuffer();
			else return null;
		}

		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validobjects")]
		public static object LispScAnalyseReportValidObjects(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validobjects", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult)
			{
				var list = new TypedValueCollection();
				list.AddListBegin();
				// Each valid object is returned as the ObjectId of its ScObj, so the result is a
				// flat list of entity names.
				foreach (var obj in report.ValidObjects) list.Add(new TypedValue((int)LispDataType.ObjectId, obj.ScObj.ObjectId));
				list.AddListEnd();
				return list.ToResultBuffer();
			}
			else return null;
		}

		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validpolygons")]
		public static object LispScAnalyseReportValidPolygons(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validpolygons", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult) return report.ValidPolygons.AsRecords().CreateResultBuffer();
			else return null;
		}

		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validpolylines")]
		public static object LispScAnalyseReportValidPolylines(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validpolylines", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult) return report.ValidPolylines.AsRecords().CreateResultBuffer();
			else return null;
		}

		/// <summary>
		/// The LISP name says points, but the data returned is ValidSymbols.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validpoints")]
		public static object LispScAnalyseReportValidPoints(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validpoints", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult) return report.ValidSymbols.AsRecords().CreateResultBuffer();
			else return null;
		}

		/// <summary>
		/// Returns the combined ValidSymbolsOrPPOs collection, as opposed to the separate
		/// validpoints and validppos entries.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validpointsorppos")]
		public static object LispScAnalyseReportValidPointsOrPPOs(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validpointsorppos", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult) return report.ValidSymbolsOrPPOs.AsRecords().CreateResultBuffer();
			else return null;
		}

		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_validppos")]
		public static object LispScAnalyseReportValidPPOs(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_validppos", rb);
			Analyse.QuantityReport report = GetReport(rb);
			if (report != null && report.HasResult) return report.ValidPPOs.AsRecords().CreateResultBuffer();
			else return null;
		}

		/// <summary>
		/// Registered under two LISP names. An optional leading text is taken as the locale and
		/// shifts the selector to index 1. For example, ("de" 5) gives locale "de", index 1, and
		/// the summary of report 5. A non-text number at index 0 returns that report's summary
		/// without a locale.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_reportsummary")]
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_summary")]
		public static string LispScAnalyseReportSummary(ResultBuffer rb)
		{
			// Wenn rb=nil ist, soll die Datenbank mit allen Modellbereichsclones erzeugt werden.
			WriteLog("selratix_scanalyse_report_summary", rb);
			if (rb == null) return Analyse.Export.ReportSummaryDatabase(null, (ObjectId[])null);
			else
			{
				var index = 0;
				string locale = null;
				var args = rb.AsArray();
				// The text test comes first, so a text such as "3" in first position is always a
				// locale, never a report id.
				if (args[0].TypeCode == (int)LispDataType.Text)
				{
					locale = args[0].Value.ToString();
					index = 1;
				}
				else if (IsNumberOrText(args[0]))
				{
					if (Analyse.QuantityReports.Has(GetInt(args[0])))
						return Analyse.QuantityReports.Get(GetInt(args[0])).CreateReportSummaryDatabase();
					else return null;
				}
				// After a locale, only Int16 or Int32 values count as a report id; a text id at
				// that position falls through to the other branches.
				if (args[index].TypeCode == (int)LispDataType.Int16 || args[index].TypeCode == (int)LispDataType.Int32)
				{
					if (Analyse.QuantityReports.Has(GetInt(args[index])))
						return Analyse.QuantityReports.Get(GetInt(args[index])).CreateReportSummaryDatabase(locale);
					else return null;
				}
				else if (args[index].TypeCode == (int)LispDataType.SelectionSet)
				{
					Bricscad.EditorInput.SelectionSet iSS = (Bricscad.EditorInput.SelectionSet)args[index].Value;
					// An empty selection set skips the export and ends at the final return null.
					if (iSS.Count > 0) return Analyse.Export.ReportSummaryDatabase(locale, iSS.GetObjectIds());
				}
				else
				{
					//(selratix_scanalyse_report_summary '( ((-4 . "<AND") (0 . "POINT") (67 . 0) (-4 . "ANGRELH>=0.0")) 
					//1 ((0 . "POINT") (330 . "COVERINGSTONES")   ((1000 . "Legacy") (1000 . "BBRefNr=710.6.25")) 
					//	((1000 . "EGLegacy") (1070 . 1) (1010 . (13.8944 -4.8119 -3.4358)) (1040 . 51.4968))) ))
					if (args.Length > 2)
					{
						// Object ids are tried only when more than two values are present.
						// Otherwise, or when no ids are found, the values are read as records
						// starting at the same index.
						var oids = args.GetObjectIds(index);
						if (oids != null) return Analyse.Export.ReportSummaryDatabase(locale, oids);
					}
					var records = args.GetRecords(index);
					if (records != null && records.Count > 0) return Analyse.Export.ReportSummaryDatabase(locale, records);
				}
				// Reached when no branch produced a summary, for example an empty selection set or
				// an empty record list.
				return null;
			}
		}

		/// <summary>
		/// Writes a report through WriteDXF and returns its string result. There are three forms:
		/// nil uses the current document's report, an id uses that report, and an id plus text
		/// passes the text on to WriteDXF. Unknown reports and other argument shapes return nil.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_scanalyse_report_writedxf")]
		public static string LispScAnalyseReportWriteDXF(ResultBuffer rb)
		{
			WriteLog("selratix_scanalyse_report_writedxf", rb);
			if (rb == null)
			{
				if (Analyse.QuantityReports.Has(Docs.CurrentDoc))
				{
					Analyse.QuantityReport report = Analyse.QuantityReports.Get(Docs.CurrentDoc);
					return report.WriteDXF();
				}
				else return null;
			}
			else
			{
				var args = rb.AsArray();
				if (args.Length == 1 && IsNumberOrText(args[0]))
				{
					int id = GetInt(args[0]);
					if (Analyse.QuantityReports.Has(id)) return Analyse.QuantityReports.Get(id).WriteDXF();
					else return null;
				}
				else if (args.Length == 2 && IsNumberOrText(args[0]) && args[1].TypeCode == (int)LispDataType.Text)
				{
					int id = GetInt(args[0]);
					if (Analyse.QuantityReports.Has(id)) return Analyse.QuantityReports.Get(id).WriteDXF(args[1].Value.ToString());
					else return null;
				}
				else return null;
			}
		}
		#endregion //Analyse

		#region SelraTix-Building
		/// <summary>
		/// Lets the user pick a building on screen and returns its ObjectId, or nil when the
		/// selection gives ObjectId.Null.
		/// </summary>
		[Teigha.Runtime.LispFunction("selratix_building_select")]
		public static object LispScBuilingSelect(ResultBuffer rb)
		{
			// Es gibt immer ein Gebäude als Rückgabewert, es sei denn der Benutzer bricht den PMPT_SELECT durch ESC ab.
			WriteLog("selratix_building_select", rb);
			string text = null;   //pmpt_select z.B. mit "\nalle Gebäude im Sichtfenster: "
			if (rb == null) text = "\nWählen Sie ein Gebäude: ";
			else
			{
				var args = rb.AsArray();
				// Only a single text argument is accepted. Any other argument shape leaves text as
				// null, and the function returns nil without prompting.
				if (args.Length == 1 && args[0].TypeCode == (int)LispDataType.Text) text = args[0].Value.ToString();
			}
			if (text != null)
			{
				ObjectId oid = SelraTix.Buildings.SelectOnScreen("");
				if (oid == ObjectId.Null) return null;
				else return oid;
			}
			else return null;
		}

		#endregion //SelraTix-Building

		#region SQLite
		/// <summary>
		/// Returns true when the last ADO.SQLite operation left no error. On an error, it records
		/// the message in ScError and prints it with the file name on the command line. It must be
		/// called directly after the database call it checks, because it reads the most recent
		/// error state.
		/// </summary>
		private static bool ShowError(string strMethod, string strFile)
		{
			var Err = ADO.SQLite.HasErrors;
			if (Err)
			{
				SelraTix.ScError.Add(strMethod, ADO.SQLite.LastError, "Meldung");
				Docs.CurrentEd.WriteMessage("\r\nFehler! Beim Zugriff auf die SQLite-Datenbank " + strFile + " ist ein Fehler aufgetreten: " + ADO.SQLite.LastError + "\r\n");
			}
			return !Err;
		}

		/// <summary>
		/// Inserts rows into a table and returns the count from Insert, or nil on error or bad
		/// arguments. The length test counts the flattened list markers and items, not only the
		/// top-level arguments, so a short row list can still fail the "more than six" check.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_append")]
		public static object LispSQLiteAppend(ResultBuffer rb)
		{
			WriteLog("sqlite_append", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				// (sqlite_append ":0" "t oct"(("fernheizung" 2 12 "werte gut")("fernheizung" 12684 13 nil)) T)
				if (args.Length > 6 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text &&
					(args[2].TypeCode == (int)LispDataType.Nil || args[2].TypeCode == (int)LispDataType.T_atom || args[2].TypeCode == (int)LispDataType.ListBegin))
				{
					var strFile = args[0].Value.ToString();
					var strTable = args[1].Value.ToString();
					var DeleteBehind = false;
					// A nil or T flag at index 2 sets DeleteBehind and moves the row list to index
					// 3. For example, (file table T ((…))) gives DeleteBehind true, with the list
					// read from 3. If a list starts directly at index 2, DeleteBehind stays false.
					if (args[2].TypeCode == (int)LispDataType.Nil || args[2].TypeCode == (int)LispDataType.T_atom)
						DeleteBehind = args[2].TypeCode == (int)LispDataType.T_atom;
					var d = args.GetList(args[2].TypeCode == (int)LispDataType.ListBegin ? 2 : 3);
					var SQL = "";
					if (d != null)
					{
						int Ret = ADO.SQLite.Insert(strFile, strTable, d, ref SQL, DeleteBehind);
						
						if (ShowError("sqlite_append", strFile)) return Ret;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the row count of a table as an integer, or nil on an error or a null result.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_count")]
		public static object LispSQLiteCount(ResultBuffer rb)
		{
			WriteLog("sqlite_count", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 2 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var strTable = args[1].Value.ToString();
					var SQL = "";
					// The table name is quoted as an SQL identifier, with any embedded double
					// quotes doubled. For example, my"tab becomes "my""tab".
					object obj = ADO.SQLite.ExecuteScalar(strFile, "select count(*) from \"" + strTable.Replace("\"", "\"\"") + "\"", ref SQL);
					if (ShowError("sqlite_count", strFile) && obj != null)
					{
						// Short, int and long results become Int32; Convert.ToInt32 throws
						// OverflowException above Int32.MaxValue. Any other non-null result type
						// returns 0.
						if ((obj.GetType() == typeof(short) || obj.GetType() == typeof(int)) || obj.GetType() == typeof(Int64)) return Convert.ToInt32(obj);
						else return 0;
					}
					else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// With one text argument, it closes that pooled connection and returns true only if the
		/// connection was open. With T, it clears the whole pool. Any other argument count or type
		/// returns false.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_close")]
		public static bool LispSQLiteClose(ResultBuffer rb)
		{
			WriteLog("sqlite_close", rb);
			if (rb != null)
			{
				var args = new TypedValueCollection(rb);
				if (args.Count != 1) return false;
				if (args[0].IsTypeOf(LispDataType.Text))
				{
					if (ADO.SQLite.ConnectionOpened(args[0].Value.ToString()))
					{
						ADO.SQLite.RemoveFromPool(args[0].Value.ToString());
						return true;
					}
				}
				else if (args[0].IsTypeOf(LispDataType.T_atom))
				{
					ADO.SQLite.ClearPool();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the result of Create even when an error occurred; ShowError here only reports
		/// the error and does not change the return value.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_create")]
		public static object LispSQLiteCreate(ResultBuffer rb)
		{
			WriteLog("sqlite_create", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 1 && args[0].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var bol = ADO.SQLite.Create(strFile);
					ShowError("sqlite_create", strFile);
					return bol;
				}
			}
			return false;
		}

		/// <summary>
		/// Deletes rows and returns the result of Delete, or nil on an error. The fourth argument
		/// may be text, an integer, nil or T.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_delete")]
		public static object LispSQLiteDelete(ResultBuffer rb)
		{
			WriteLog("sqlite_delete", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 4 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text && args[2].TypeCode == (int)LispDataType.Text &&
					(args[3].TypeCode == (int)LispDataType.Text || args[3].TypeCode == (int)LispDataType.Int16 || 
					args[3].TypeCode == (int)LispDataType.Int32 || args[3].TypeCode == (int)LispDataType.Nil || args[3].TypeCode == (int)LispDataType.T_atom))
				{
					var strFile = args[0].Value.ToString();
					var strTable = args[1].Value.ToString();
					var strSQL = args[2].Value.ToString();
					var strUnique = args[3].Value;
					// nil and T are mapped to the booleans false and true; text and integer values
					// are passed on unchanged.
					if (args[3].TypeCode == (int)LispDataType.Nil) strUnique = false;
					else if (args[3].TypeCode == (int)LispDataType.T_atom) strUnique = true;
					var SQL = "";
					var n = ADO.SQLite.Delete(strFile, strTable, strSQL, strUnique, ref SQL);
					if (ShowError("sqlite_delete", strFile)) return n;
					else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Drops the named object from the database file and returns the result of Drop, or nil on
		/// an error.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_drop")]
		public static object LispSQLiteDrop(ResultBuffer rb)
		{
			WriteLog("sqlite_drop", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 2 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var strName = args[1].Value.ToString();
					string SQL = "";
					var n = ADO.SQLite.Drop(strFile, strName, ref SQL);
					if (ShowError("sqlite_drop", strFile)) return n;
					else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Only a call with no arguments reports anything. It returns the last SQLite error text,
		/// or nil when there is none; any arguments also give nil.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_error")]
		public static string LispSQLiteError(ResultBuffer rb)
		{
			WriteLog("sqlite_error", rb);
			if (rb == null)
			{
				var s = ADO.SQLite.LastError;
				if (s != null && s != "") return s;
			}
			return null;
		}

		[Teigha.Runtime.LispFunction("sqlite_execute")]
		public static object LispSQLiteExecute(ResultBuffer rb)
		{
			WriteLog("sqlite_execute", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 2 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var SQL = args[1].Value.ToString();
					var Dummy = "";
					// Runs a statement and returns its result unchanged. The ref argument receives
					// SQL text that is then discarded.
					var Ret = ADO.SQLite.Execute(strFile, SQL, ref Dummy);
					if (ShowError("sqlite_execute", strFile)) return Ret; else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns a single value mapped to a LISP type: integer types become Int32, and Decimal,
		/// Double and Single become Double. For example, a decimal 2.5 becomes the real 2.5.
		/// Everything else is returned as its ToString text; an error or a null result gives nil.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_executescalar")]
		public static object LispSQLiteExecuteScalar(ResultBuffer rb)
		{
			WriteLog("sqlite_executescalar", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 2 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var SQL = args[1].Value.ToString();
					var Dummy = "";
					object obj = ADO.SQLite.ExecuteScalar(strFile, SQL, ref Dummy);
					if (ShowError("sqlite_executescalar", strFile) && obj != null)
					{
						if ((obj.GetType() == typeof(Int16) || obj.GetType() == typeof(Int32)) || obj.GetType() == typeof(Int64)) return Convert.ToInt32(obj);
						else if ((obj.GetType() == typeof(Decimal) || obj.GetType() == typeof(Double)) || obj.GetType() == typeof(Single)) return Convert.ToDouble(obj);
						else return obj.ToString();
					}
					else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the field names of a table as a LISP list, or nil on an error.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_fields")]
		public static ResultBuffer LispSQLiteFields(ResultBuffer rb)
		{
			WriteLog("sqlite_fields", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 2 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var strTable = args[1].Value.ToString();
					var Dummy = "";
					var TableNames = ADO.SQLite.GetFieldNames(strFile, strTable, ref Dummy);
					if (ShowError("sqlite_fields", strFile)) return TableNames.CreateResultBuffer();
					else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the file to the connection pool and returns the result of AddToPool. No ShowError
		/// check follows this call.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_open")]
		public static bool LispSQLiteOpen(ResultBuffer rb)
		{
			WriteLog("sqlite_open", rb);
			if (rb != null)
			{
				var args = new TypedValueCollection(rb);
				if (args.Count == 1 && args[0].IsTypeOf(LispDataType.Text))
					return ADO.SQLite.AddToPool(args[0].Value.ToString());
			}
			return false;
		}

		/// <summary>
		/// Runs a query and converts the result set with CreateResultBuffer. Both an error and a
		/// null result leave re as null, so the caller gets nil.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_select")]
		public static ResultBuffer LispSQLiteSelect(ResultBuffer rb)
		{
			WriteLog("sqlite_select", rb);
			ResultBuffer re = null;
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 2 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var strSQL = args[1].Value.ToString();
					string SQL = "";
					var Res = ADO.SQLite.Select(strFile, strSQL, ref SQL);
					if (ShowError("sqlite_select", strFile) && Res != null)
						re = Res.CreateResultBuffer();
				}
			}
			return re;
		}

		/// <summary>
		/// Returns the names of the tables in the database file as a LISP list, or nil on an error.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_tables")]
		public static ResultBuffer LispSQLiteTables(ResultBuffer rb)
		{
			WriteLog("sqlite_tables", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 1 && args[0].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var SQL = "";
					var TableNames = ADO.SQLite.GetTableNames(strFile, ref SQL);
					if (ShowError("sqlite_tables", strFile)) return TableNames.CreateResultBuffer();
					else return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Updates rows and returns the count from Update, or nil on an error. The fourth value is
		/// passed on raw, with no nil/T mapping as in sqlite_delete. The row list is read from
		/// index 4.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_update")]
		public static object LispSQLiteUpdate(ResultBuffer rb)
		{
			WriteLog("sqlite_update", rb);
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length > 6 && args[0].TypeCode == (int)LispDataType.Text && args[1].TypeCode == (int)LispDataType.Text && args[2].TypeCode == (int)LispDataType.Text)
				{
					var strFile = args[0].Value.ToString();
					var strTable = args[1].Value.ToString();
					var strSQL = args[2].Value.ToString();
					var strUnique = args[3].Value;
					var d = args.GetList(4);
					string strSQLResult = "";
					if (d != null)
					{
						int Ret = ADO.SQLite.Update(strFile, strTable, strSQL, strUnique, d, ref strSQLResult);
						if (ShowError("sqlite_update", strFile)) return Ret;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs Vacuum on one file and returns true only if ShowError finds no error afterwards;
		/// every other case returns false.
		/// </summary>
		[Teigha.Runtime.LispFunction("sqlite_vacuum")]
		public static bool LispSQLiteVacuum(ResultBuffer rb)
		{
			bool re = false;
			if (rb != null)
			{
				var args = rb.AsArray();
				if (args.Length == 1 && args.First().TypeCode == (int)LispDataType.Text)
				{
					var strFile = args.First().Value.ToString();
					ADO.SQLite.Vacuum(strFile, out string SQL);
					if (ShowError("sqlite_vacuum", strFile)) return true;
				}
			}
			return re;
		}
		#endregion //SQLite

	}
}
