/*
 * Provides AutoLISP functions and AutoCAD commands that report host state (linetype patterns,
 * loaded modules, product key, theme colours, transaction flags), change the host UI (status text,
 * balloon, window focus), work with the current view, and run report, export and topology-filter
 * steps of the analysis. Most Lisp entry points first pass their name and arguments to WriteLog,
 * then treat a null ResultBuffer as a call without arguments. An argument shape they do not accept
 * usually gives nil or false instead of an error. Nested Lisp lists are built in a
 * TypedValueCollection between AddListBegin and AddListEnd and only then turned into a
 * ResultBuffer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using braraVia.AutoCAD;

namespace braraVia
{
    // *******************************************************************
    public partial class ScFunctions : IExtensionApplication
    {
        //------------------------------------------------------------------
        /// <summary>
        /// Alle vorhandenen Pattern auflisten
        /// </summary>
        /// <param name="rb"></param>
        /// <returns>Typedvaluelist: Listbegin + Pattern + Listend</returns>
        [LispFunction("autocad_linetypepatterns")]
        public static ResultBuffer LispScAutoCADLinetypePatterns(ResultBuffer rb)
        {
            // WriteLog runs before the argument check, so calls that end up returning nil are
            // passed to it as well.
            WriteLog("autocad_linetypepatterns", rb);

            // Only a call without arguments builds the list; any argument makes the function
            // return nil.
            if (rb == null)
            {
                var _tvs = new TypedValueCollection();
                _tvs.AddListBegin();
                var _lstLine = Linetypes.LinetypePatterns;
                var _pm = new ProgressMeter();
                // The limit equals the number of patterns, so each MeterProgress call in the loop
                // moves the meter forward by one pattern.
                _pm.SetLimit(_lstLine.Count);
                _pm.Start("Ich suche Linientypen...");
                foreach (var _oneLine in _lstLine)
                {
                    _pm.MeterProgress();
                    // Each pattern becomes its own sublist of four dotted pairs keyed 1 to 4, so
                    // the result looks like (((1 . name) (2 . description) (3 . file) (4 .
                    // definition)) ...).
                    _tvs.AddListBegin();
                    _tvs.AddDottedPair(1, _oneLine.PatternName);
                    _tvs.AddDottedPair(2, _oneLine.Description);
                    _tvs.AddDottedPair(3, _oneLine.FileName);
                    _tvs.AddDottedPair(4, _oneLine.Definition);
                    _tvs.AddListEnd();
                }
                // The outer list is closed after the last pattern so that begin and end markers
                // stay balanced, even when there are no patterns at all.
                _tvs.AddListEnd();
                // The meter is stopped and disposed before the buffer is returned.
                _pm.Stop();
                _pm.Dispose();
                _pm = null;
                return _tvs.ToResultBuffer();
            }
            else return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Alle geladenen Module in einem ResultBuffer zurückgeben
        /// </summary>
        /// <param name="rb">Passt nicht (Null)</param>
        /// <returns>ResultBuffer: TypedValue (Ist <paramref name="rb"/> nicht NULL, dann gib <code>NULL</code> zurück)</returns>
        [LispFunction("autocad_modules")]
        public static ResultBuffer LispScAppModules(ResultBuffer rb)
        {
            WriteLog("autocad_modules", rb);

            if (rb == null)
            {
                // The null parameter is replaced by a fresh buffer that becomes the return value.
                rb = new ResultBuffer();
                foreach (var item in AcadApp.AcadModules)
                    rb.Add(item.ToTypedValue());
                return rb;
            }
            return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Den AutoCAD-Produkt-Schlüssel zurückgeben
        /// </summary>
        /// <param name="rb">Passt nicht (Null)</param>
        /// <returns>String</returns>
        [LispFunction("autocad_product_key")]
        public static string LispScAutoCADProductKey(ResultBuffer rb)
        {
            // Any argument is ignored and no WriteLog call is made; the key is returned for every
            // call.
            return AcadApp.AcadKey;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Inhalt im Statusbalken von AutoCAD anzeigen
        /// </summary>
        /// <param name="rb">Text, der im Statusbalken angezeigt werden soll</param>
        /// <returns>bool: True = Erfolg, sonst False</returns>
        [LispFunction("autocad_statustext")]
        public static bool LispScAutoCADStatusText(ResultBuffer rb)
        {
            WriteLog("autocad_statustext", rb);

            if (rb == null)
            {
                // Without arguments the status text is cleared and the call still counts as a
                // success.
                AppStatusBar.StatusText.Show("");
                return true;
            }
            else if (rb != null && rb.Count() == 1)
            {
                var _args = rb.AsArray();
                // 5005 is LispDataType.Text; a single argument of any other type clears the text
                // instead of showing it.
                if (_args[0].TypeCode == 5005)
                    AppStatusBar.StatusText.Show(_args[0].Value.ToString());
                else
                    AppStatusBar.StatusText.Show("");

                // Two or more arguments skip this branch, leave the status bar unchanged and give
                // false.
                return true;
            }
            else return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Balloon-Nachricht anzeigen.
        /// </summary>
        /// <param name="rb">ResultBuffer mit bis zu sechs Texten; der vierte bestimmt den Symboltyp (Error, Warning, Info)</param>
        /// <remarks>
        /// Lisp:<code>
        ///(autocad_showballoon
        /// "Titel"
        /// "Meldungstext"
        /// "http://intranet.example/"
        /// "Info" ; Warning,Error,Info
        /// "ping"
        /// "Zeile anpingen"
        /// )
        /// </code>
        /// </remarks>
        /// <returns>ResultBuffer</returns>
        [LispFunction("autocad_showballoon")]
        public static ResultBuffer LispScAutoCADShowBalloon(ResultBuffer rb)
        {
            WriteLog("autocad_showballoon", rb);

            if (rb != null)
            {
                // The strings are taken from the buffer's Text values, and the list is padded
                // below so that positions 0 to 5 can always be indexed.
                var _strs = rb.GetValues<string>(LispDataType.Text).ToList();
                while (_strs.Count < 6) _strs.Add(string.Empty);
                // The fourth string is compared in upper case, so "info", "Info" and "INFO" all
                // match; any other value, including an empty string, leaves IconType.None.
                Autodesk.AutoCAD.Windows.IconType _type = Autodesk.AutoCAD.Windows.IconType.None;
                if (_strs[3].ToUpper() == "ERROR") _type = Autodesk.AutoCAD.Windows.IconType.Critical;
                else if (_strs[3].ToUpper() == "WARNING") _type = Autodesk.AutoCAD.Windows.IconType.Warning;
                else if (_strs[3].ToUpper() == "INFO") _type = Autodesk.AutoCAD.Windows.IconType.Information;

                // Title and message come from the first two strings, the icon from the fourth, and
                // strings five and six are passed after it; values beyond the sixth are ignored.
                AcadApp.ShowBubble(_strs[0], _strs[1], _strs[2], _type, _strs[4], _strs[5]);
            }

            // The function gives nil whether or not a balloon was shown, so the caller cannot
            // detect failure from the result.
            return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Alle möglichen aktuellen Farben werden als HTML angezeigt!
        /// </summary>
        /// <param name="rb">MUSS NULL sein</param>
        [LispFunction("autocad_theme_showcolors")]
        public static string LispScAutoCADThemeShowColors(ResultBuffer rb)
        {
            WriteLog("autocad_theme_showcolors", rb);

            if (rb == null)
            {
                var _theme = AcadApp.GetActiveTheme();
                // The string produced by CreateWebDocument is both opened and returned, so the
                // Lisp caller gets exactly what was passed to OpenURL.
                string _s = _theme.CreateWebDocument();
                Common.Windows.OpenURL(_s);
                return _s;
            }
            else return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Alle möglichen aktuellen Farben als ResultBuffer zurückgeben
        /// </summary>
        /// <param name="rb">MUSS NULL sein</param>
        [LispFunction("autocad_theme_getnames")]
        public static ResultBuffer LispScAutoCADThemeNames(ResultBuffer rb)
        {
            WriteLog("autocad_theme_getnames", rb);

            if (rb == null)
            {
                var _theme = AcadApp.GetActiveTheme();
                // Only the theme's key names are returned, not their colours.
                return _theme.Keys.CreateResultBuffer();
            }
            return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Die definierte Zeichenfarbe aus dem aktuellen Theme holen
        /// </summary>
        ///<param name="rb">Text - Name der Farbe</param>
        /// <returns>(Lisp-)Farbe im RGB-Format</returns>
        [LispFunction("autocad_theme_getcolor")]
        public static object LispScAutoCADThemeColor(ResultBuffer rb)
        {
            WriteLog("autocad_theme_getcolor", rb);

            if (rb != null)
            {
                // Only the first string is looked up; further names are ignored.
                var _strs = rb.GetStrings();
                if (_strs != null && _strs.Length > 0)
                {
                    var _theme = AcadApp.GetActiveTheme();

                    // A name the theme does not know gives nil rather than a colour value.
                    if (_theme.Has(_strs[0])) return _theme[_strs[0]].ToArgb();
                }
            }
            return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Die Zeichenfarben des aktuellen Themes holen
        /// </summary>
        /// <param name="rb">Falls NULL, dann werden alle Farben zurückgegeben. Falls Text oder Liste von Texten. dann werden nur diese Farben zurückgegeben. 
        /// <br/>Ist der übergeben Parameter ungültig, dann wird <c>NULL</c> zurückgegeben!</param>
        /// <returns>Liste von dotted pairs: (name . color)</returns>
        [LispFunction("autocad_theme_getcolors")]
        public static object LispScAutoCADThemeColors(ResultBuffer rb)
        {
            WriteLog("autocad_theme_getcolors", rb);

            if (rb == null)
            {
                // Without arguments every entry of the theme is returned as a (name . colour)
                // pair, with the colour as its ToArgb value.
                var _theme = AcadApp.GetActiveTheme();
                var tvs = new TypedValueCollection();
                foreach (var item in _theme.Values)
                {
                    // The pair key is the theme entry's name and the value its ToArgb colour.
                    tvs.AddDottedPair(item.Key, item.Value.ToArgb());
                }
                return tvs.ToResultBuffer();
            }
            else
            {
                // With arguments only the named colours are returned, in the order the names were
                // given.
                var _strs = rb.GetStrings();
                if (_strs != null && _strs.Length > 0)
                {
                    var _theme = AcadApp.GetActiveTheme();
                    var tvs = new TypedValueCollection();
                    foreach (var item in _strs)
                    {
                        // Unknown names are skipped silently; if none match, the returned buffer
                        // carries no pairs.
                        if (_theme.Has(item)) tvs.AddDottedPair(item, _theme[item].ToArgb());
                    }
                    return tvs.ToResultBuffer();
                }
            }

            // Arguments that contain no strings fall through to nil.
            return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Überprüft, ob gerade ein Commit für die Änderungen im aktuellen Dokument läuft.
        /// </summary>
        /// <param name="rb">NULL</param>
        /// <returns></returns>
        [LispFunction("autocad_transactioncommitting")]
        public static bool LispScAutoCADTransactionCommitting(ResultBuffer rb)
        {
            // Neither transaction query calls WriteLog; with any argument the answer is false,
            // which cannot be told apart from the flag being false.
            if (rb == null)
                return TransactionHelper.CommittingInProgress;
            return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Überprüft, ob eine Transaktion gestartet ist.
        /// </summary>
        /// <param name="rb">NULL</param>
        /// <returns></returns>
        [LispFunction("autocad_transactionstarted")]
        public static bool LispScAutoCADTransactionStarted(ResultBuffer rb)
        {
            if (rb == null)
                return TransactionHelper.TransactionStarted;
            return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Anwendung in den Vordergrund holen.
        /// </summary>
        /// <param name="rb">NULL</param>
        [LispFunction("autocad_windowtotop")]
        public static bool LispScAutoCADWindowToTop(ResultBuffer rb)
        {
            WriteLog("autocad_windowtotop", rb);

            if (rb == null)
            {
                // The host window is raised first and then given focus.
                Common.Windows.WindowToTop(AcadApp.AcadIntPtr);
                AcadApp.SetFocusToAutoCAD();
                return true;
            }
            return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Ansicht auf bestimmte(s) Objekt(e) zoomen
        /// </summary>
        /// <param name="rb">Punkt, Flaechenpunkt,<br/>Liste von Punkten,<br/>ObjectId,<br/>Selection, <br/>Liste von ObjectIds</param>
       [LispFunction("view_ensurevisible")]
        public static void LispScViewEnsureVisible(ResultBuffer rb)
        {
            WriteLog("view_ensurevisible", rb);

            if (rb != null)
            {
                // 5009 is Point3d, 5002 Point2d, 5006 ObjectId, 5007 SelectionSet, 5005 Text and
                // 5016 ListBegin; these codes choose how the single argument is turned into
                // something to zoom to.
                var _args = rb.AsArray();
                TypedValue dxfItem;
                // More than one top-level argument does nothing unless the arguments are a list.
                if (_args.Length == 1 || _args[0].TypeCode == 5016)
                {
                    dxfItem = _args[0];
                    if (dxfItem.TypeCode == 5009) View.EnsureVisible((Point3d)dxfItem.Value);
                    else if (dxfItem.TypeCode == 5002) View.EnsureVisible((Point2d)dxfItem.Value);
                    else if (dxfItem.TypeCode == 5006) View.EnsureVisible(new ObjectId[] { (ObjectId)dxfItem.Value });
                    else if (dxfItem.TypeCode == 5007) View.EnsureVisible(((SelectionSet)dxfItem.Value).GetObjectIds());
                    else if (dxfItem.TypeCode == 5005) View.EnsureVisible(new ObjectId[] { Objects.ToObjectId(dxfItem.Value.ToString()) });
                    else
                    {
                        ObjectId[] _objs;
                        // A list is read as object ids first; only when that gives no ids is it
                        // read as points, so a list yielding both is always treated as objects.
                        if (_args.ContainsList() && (_objs = _args.GetObjectIds()) != null && _objs.Length > 0) View.EnsureVisible(_objs);
                        else
                        {
                            Point3d[] _pts;
                            // A single argument of any other type, such as an integer, matches no
                            // branch and the view stays unchanged.
                            if (_args.ContainsList() && (_pts = _args.GetPoints()) != null && _pts.Length > 0) View.EnsureVisible(_pts);
                        }
                    }
                }
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Maximale Ausdehnung des aktuellen Bildschirmausschnitts
        /// <br/>[0]: Minimum links unten
        /// <br/>[1]: Maximum rechts oben
        /// </summary>
        [LispFunction("view_extents")]
        public static ResultBuffer LispScViewExtents(ResultBuffer rb)
        {
            WriteLog("view_extents", rb);

            if (rb == null)
            {
                var _tvs = new TypedValueCollection();
                // The result is one list of two 2d points, min then max, e.g. ((0.0 0.0) (420.0
                // 297.0)).
                Extents2d _ext = View.GetCurrentViewExtents();
                _tvs.AddListBegin();
                _tvs.Add(new TypedValue((int)LispDataType.Point2d, _ext.MinPoint));
                _tvs.Add(new TypedValue((int)LispDataType.Point2d, _ext.MaxPoint));
                _tvs.AddListEnd();
                return _tvs.ToResultBuffer();
            }
            else return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Prüft, ob ein Punkt innerhalb des aktuellen Bildschirmausschnitts liegt.
        /// </summary>
        /// <param name="rb">Point (2d/3d) </param>
        [LispFunction("view_pointisvisible")]
        public static bool LispScViewIsVisible(ResultBuffer rb)
        {
            WriteLog("view_pointisvisible", rb);

            if (rb != null)
            {
                var _args = rb.AsArray();
                TypedValue dxfItem;
                // The assignment inside the condition keeps the argument in dxfItem for the type
                // test below; only exactly one 2d or 3d point is accepted.
                if (_args.Length == 1 && (((dxfItem = _args[0]).TypeCode == 5002) || dxfItem.TypeCode == 5009))
                {
                    // A 3d point is checked as Point3d and a 2d point as Point2d against the
                    // current view.
                    if (dxfItem.TypeCode == 5009) return View.IsVisible((Point3d)dxfItem.Value);
                    else return View.IsVisible((Point2d)dxfItem.Value);

                }
                else return false;

            }
            // A false result means either that the point lies outside the view or that no usable
            // point was passed.
            return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Zusammenfassung des Reports erstellen und öffnen
        /// </summary>
        [CommandMethod("ScReportSummary")] // Erstellung der ScReport-Zusammenfassung
        public static void CmdScReportSummary()
        {
            ObjectId[] _arrEntIdias = null;
            // The summary is built with a null first argument and a null id array.
            var _strFileName = Analyse.Export.ReportSummaryDatabase(null, _arrEntIdias);

            // The process is only started when a file name came back and that file exists on disk.
            if (_strFileName != null && File.Exists(_strFileName))
            {
                Process _prExcel = new Process();
                _prExcel.StartInfo.FileName = _strFileName;
                _prExcel.Start();
                // Disposing the Process object only frees the handle; it does not end the program
                // that was started.
                _prExcel.Dispose();
                _prExcel = null;
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Einstellungen der Inselerkennung.
        /// </summary>
        [CommandMethod("ScIslandSettings")]
        public static void CmdScIslandSettings()
        {
            // The key names of a default IslandSettings instance decide which global settings are
            // read from the current database, and the values read back are used to build the
            // settings shown in the dialog.
            var _settings = new Analyse.IslandSettings(SelraTix.GlobalSettingUtils.Read(Docs.CurrentDb, new Analyse.IslandSettings().AsDictionary().Select(oItem => oItem.Key)));
            var _db = Docs.CurrentDb;
            var _dlg = new Analyse.IslandSettingsDialog(_settings);

            // Stored settings are written back only when the dialog closes with OK; cancelling
            // leaves the database unchanged.
            if (_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SelraTix.GlobalSettingUtils.Write(_db, _dlg.Settings.AsDictionary());
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Lädt die Module neu.
        /// </summary>
        [CommandMethod("ScDllRegister", CommandFlags.NoHistory)]
        public static void CmdScDllRegister()
        {
            // The assembly passed is the one containing this code, so registration covers these
            // functions.
            ScAssembly.DllRegister(System.Reflection.Assembly.GetExecutingAssembly());
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Entfernt die Module.
        /// </summary>
        [CommandMethod("ScDllUnRegister", CommandFlags.NoHistory)]
        public static void CmdScDllUnRegister()
        {
            // Unregistering is likewise applied to the assembly containing this code.
            ScAssembly.DllUnRegister(System.Reflection.Assembly.GetExecutingAssembly());
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Reloads Assembly and reinitialize its functions.
        /// </summary>
        /// <param name="rb">Should be NULL!</param>
        /// <remarks>
        /// <code>SELRATIX_DLL_REGISTER</code>
        /// </remarks>
        [LispFunction("selratix_dll_register")]
        public static void LispScDllRegister(ResultBuffer rb)
        {
            // The Lisp argument is ignored and not logged; the call is the same as running the
            // ScDllRegister command.
            ScFunctions.CmdScDllRegister();
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Entfernt alle Funktionen des .NET-Assemblys aus AutoCAD
        /// </summary>
        /// <param name="rb">NULL</param>
        [LispFunction("selratix_dll_unregister")]
        public static void LispScDllUnRegister(ResultBuffer rb)
        {
            // The Lisp argument is ignored and not logged; the call is the same as running
            // ScDllUnRegister.
            ScFunctions.CmdScDllUnRegister();
        }

        /// <summary>
        /// Accepts Text, Int16, Int32 and Double values as candidates for a numeric id.
        /// </summary>
        static bool IsNumberOrText(TypedValue oVal)
        {
            return (oVal.TypeCode == (int)LispDataType.Text || oVal.TypeCode == (int)LispDataType.Int16 || oVal.TypeCode == (int)LispDataType.Int32)
                || oVal.TypeCode == (int)LispDataType.Double;
        }

        //------------------------------------------------------------------
        static int GetInt(TypedValue oVal)
        {
            // Any other type becomes 0, the same value a literal 0 argument produces.
            if (IsNumberOrText(oVal)) return Common.Convert.ToInt(oVal.Value);
            else return 0;
        }

        //------------------------------------------------------------------
        static Analyse.QuantityReport GetReport(ResultBuffer rb)
        {
            // Without arguments the report of the current document is used if one is registered;
            // otherwise the first argument is read as a report id; in every other case the result
            // is null.
            Analyse.QuantityReport oRep = null;

            if (rb == null)
            {
                if (Analyse.QuantityReports.Has(Docs.CurrentDoc)) oRep = Analyse.QuantityReports.Get(Docs.CurrentDoc);
            }
            else
            {
                var _args = rb.AsArray();
                // _arrArgs is the same array as _args, not a copy.
                TypedValue[] _arrArgs = _args;
                if (_args.Length >= 1 && IsNumberOrText(_arrArgs[0]))
                {
                    var _nID = GetInt(_arrArgs[0]);
                    if (Analyse.QuantityReports.Has(_nID)) oRep = Analyse.QuantityReports.Get(_nID);
                }
            }

            return oRep;
        }

        //------------------------------------------------------------------
        [LispFunction("selratix_scanalyse_area")]
        public static object LispScAnalyseArea(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_area", rb);

            // Starting at 0 means that an entity that is not a closed polyline gives 0, while an
            // erased id or a wrong argument shape gives nil.
            double _area = 0;

            if (rb != null)
            {
                var _args = rb.AsArray();
                // Exactly one argument of type ObjectId (5006) is accepted.
                if (_args.Length == 1 && _args[0].TypeCode == 5006)
                {
                    if (!Objects.Erased((ObjectId)_args[0].Value))
                    {
                        // The delegate writes _area through the closure, and the value is read
                        // only after Run has returned.
                        TransactionHelper.Run(delegate (Transaction _tr)
                        {
                            var _ent = _tr.GetObject((ObjectId)_args[0].Value, OpenMode.ForRead) as Entity;

                            // The exact type is compared, so subclasses of these two types are not
                            // matched and Polyline3d is not accepted.
                            if ((_ent.GetType() == typeof(Polyline) || _ent.GetType() == typeof(Polyline2d))
                            && ((Curve)_ent).Closed)
                            {
                                // The area comes from the island built by Analyse.Islands.Get for
                                // the curve, not from the curve's own Area property.
                                _area = Analyse.Islands.Get((Curve)_ent).Area;
                            }
                            // The entity is disposed inside the delegate, before the transaction
                            // ends.
                            _ent.Dispose();
                        }
                        );

                        return _area;
                    }
                    else return null;
                }
                else return null;
            }
            else return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Überschneidungen einer Datensammlung in einer neuen Tabelle exportieren
        /// </summary>
        /// <param name="rb">Gültiger <b>ResultBuffer</b></param>
        /// <returns>String (Dateiname mit Pfad)</returns>
        [LispFunction("selratix_scanalyse_exportoverlaptable")]
        public static string LispScAnalyseExportOverlapTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_exportoverlaptable", rb);

            var _dats = new Common.DataRecords();

            // When records are present the table is exported and its file name returned; nil or a
            // buffer without records deletes the overlap table instead, so a call without
            // arguments behaves like a delete.
            if (rb != null && (_dats = rb.GetRecords()) != null) return Analyse.Export.ExportOverlapTable(_dats);
            else
            {
                Analyse.Export.ExportOverlapTableDelete(null);
                return null;
            }
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Löschte die Überschneidungen-Tabelle
        /// </summary>
        /// <param name="rb">NULL</param>
        /// <returns>bool</returns>
        [LispFunction("selratix_scanalyse_deleteoverlaptable")]
        public static bool LispScAnalyseExportDeleteTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_deleteoverlaptable", rb);

            // Only a call without arguments deletes the table; any argument gives false without
            // deleting.
            if (rb == null) return Analyse.Export.ExportOverlapTableDelete(null);
            else return false;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Übersicht der Flächenabschätzung exportieren
        /// </summary>
        /// <param name="rb">{optional} Pfad/Dateiname + Datensätze</param>
        /// <returns>string</returns>
        [LispFunction("selratix_scanalyse_exportstrucmeasureanalysistable")]
        public static string LispScAnalyseExportStrucMeasureAnalysisTable(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_exportstrucmeasureanalysistable", rb);

            if (rb != null)
            {
                int _nCount = 0;
                string _strFileName = null;

                var _args = rb.AsArray();

                // A leading text argument is taken as the file name and records are then read from
                // position 1, so both ("name" records...) and (records...) are accepted; without a
                // name null is passed to the export.
                if (_args[0].TypeCode == 5005)
                {
                    _strFileName = ((string)_args[0].Value);
                    _nCount = 1;
                }

                var _oRecord = _args.GetRecords(_nCount);
                // Without records the export is not called and nil is returned.
                if (_oRecord != null && _oRecord.Count > 0)
                    return Analyse.Export.UrbanMeasurementDatabase(_strFileName, _oRecord);
            }

            return null;
        }

        //------------------------------------------------------------------
        /// <summary>
        /// Objektliste filtern auf Topologie. Nur Objekte, die eine eindeutige Topologie haben.
        /// </summary>
        /// <param name="rb">Ein bis zwei Argumente (Liste/Selection, Filter) </param>
        /// <returns>ResultBuffer (ObjectIds)</returns>
        [LispFunction("selratix_scanalyse_filterfortopology")]
        public static ResultBuffer LispScAnalyseFilterForTopology(ResultBuffer rb)
        {
            WriteLog("selratix_scanalyse_filterfortopology", rb);

            // Parameter
            int _nArgCount = 0;
            // 7 is 1 + 2 + 4, so by default area, line and point objects are all kept.
            int _nTopology = 7;
            TypedValue[] _arrArgs = null;
            ObjectId[] _arrObjects = null;

            // The fallback selects every object matching the AllScObjOfModelSpace filter; an
            // AutoCAD runtime exception is caught and leaves _arrObjects null, which makes the
            // function return nil.
            var _initObj = new MethodInvoker1(delegate ()
            {
                try
                {
                    var _selRes = Docs.CurrentEd.SelectAll(new SelectionFilter(SelraTix.Filter.AllScObjOfModelSpace));
                    if ((PromptStatus)_selRes.Status == PromptStatus.OK && _selRes.Value.Count > 0) _arrObjects = _selRes.Value.GetObjectIds();
                }
                catch (Autodesk.AutoCAD.Runtime.Exception _eEx)
                {
                    var _s = _eEx.Message;
                }
            }
            );

            var _setObj = new MethodInvoker2(
            delegate (int nPos)
            {
                // Reads the selection set at the given argument position into the object array.
                _arrObjects = ((SelectionSet)_arrArgs[nPos].Value).GetObjectIds();
            }
            );

            if (rb != null)
            {
                // Auslesen
                _arrArgs = ResultBufferExtension.AsArray(rb);
                _nArgCount = _arrArgs.Length;

                var _nTypeCode = _arrArgs[0].TypeCode;
                // A list in first place ends at its ListEnd; the second argument follows it.
                var _nSecond = 1;
                // Example: for (ListBegin id id ListEnd 3) the index moves 1, 2, 3, 4 and stops
                // because position 3 is ListEnd, so the second argument is the 3 at index 4.
                // Nested lists stop at the first ListEnd.
                if (_nTypeCode == 5016)
                    while (_nSecond < _nArgCount && _arrArgs[_nSecond - 1].TypeCode != 5017) _nSecond++;
                // 5003 is Int16, so an integer in first place sets the topology mask and objects
                // must come from the second argument or the fallback.
                if (_nTypeCode == 5003) _nTopology = System.Convert.ToInt32(_arrArgs[0].Value);
                else if (_nTypeCode == 5007) _setObj(0);
                else if (_nTypeCode == 5016) _arrObjects = _arrArgs.Take(_nSecond).ToArray().GetObjectIds();

                if (_nArgCount == 1)
                {
                    // A single argument that gave no objects, such as a mask alone or an empty
                    // list, falls back to all matching model space objects with the given mask.
                    if (_arrObjects == null || _arrObjects.Length == 0) _initObj();
                }
                else
                {
                    // The second argument is read the same way as the first, so mask and objects
                    // can come in either order.
                    if (_nSecond < _nArgCount)
                        switch (_arrArgs[_nSecond].TypeCode)
                        {
                            // A mask in second place replaces one given in first place; with two
                            // masks and no objects, nothing falls back and the result is nil.
                            case 5003: _nTopology = System.Convert.ToInt32(_arrArgs[_nSecond].Value); break;
                            case 5007: _setObj(_nSecond); break;
                            // Object ids are read from the list that starts at the second
                            // argument's position.
                            case 5016: _arrObjects = _arrArgs.GetObjectIds(_nSecond); break;
                        }
                }
            }
            else _initObj();

            if (_arrObjects != null && _arrObjects.Length > 0)
            {
                // Each bit of the mask enables one geometry type, e.g. 5 keeps areas and points
                // but drops lines.
                var _bArea = (_nTopology & 1) == 1;
                var _bLine = (_nTopology & 2) == 2;
                var _bPoint = (_nTopology & 4) == 4;
                SelraTix.ScObjDatas _datas = default(SelraTix.ScObjDatas);
                // Only objects whose converted form reports IsValid take part in the filtering.
                var _scs = SelraTix.ScObj.FromObjList(_arrObjects, out _datas).FindAll(oItem => oItem.IsValid);
                if (_scs.Count > 0)
                {
                    var _cVals = new TypedValueCollection();
                    _cVals.AddListBegin();

                    for (int i = 0; i < _scs.Count; i++)
                    {
                        var _topo = _scs[i].Topology;
                        if (((_topo == SelraTix.GeometryType.Flaeche) & _bArea)
                            || ((_topo == SelraTix.GeometryType.Line) & _bLine)
                            || ((_topo == SelraTix.GeometryType.Punkt) & _bPoint))
                            _cVals.Add(_scs[i].ObjectId.ToTypedValue());
                    }

                    _cVals.AddListEnd();

                    // If valid objects exist but none match the mask, an empty list is returned
                    // rather than nil.
                    return _cVals.ToResultBuffer();
                }
                else return null;
            }
            else return null;
        }

    }
}
