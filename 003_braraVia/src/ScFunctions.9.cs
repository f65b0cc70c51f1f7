/*
 * Exposes product, project, coordinate-system, survey-export and Windows helper functions to
 * BricsCAD Lisp through LispFunction attributes, as one part of the partial ScFunctions class.
 * Nearly every function first passes its Lisp name and raw arguments to WriteLog. It then checks
 * how many arguments arrived and of which type, hands the work to helpers such as Projects,
 * ScProduct, SQLite, Fonts, ImageFile or Common.Windows, and converts the answer to a string,
 * bool, typed value or ResultBuffer. When the argument shape is not recognised, a function usually
 * returns null or false instead of throwing. The only persistent state touched here is the user
 * and start-up settings written through ScProduct.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using Bricscad.Runtime;
using braraVia.ADO;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Forms;
using braraVia.Properties;
using braraVia.SelraTix;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using AcadApp = braraVia.AutoCAD.AcadApp;
using Fonts = braraVia.Common.Fonts;
using Version = braraVia.Properties.Version;
using System.Diagnostics;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Projektverwaltung

        /// <summary>
        /// Datenverzeichnisse des Projektes mit Präfix abrufen
        /// </summary>
        /// <param name="rb">Dateipfad des Projektes</param>
        /// <returns>Datenverzeichnisse des Projektes als String</returns>
        [LispFunction("selratix_project_folders")]
        public static ResultBuffer LispScProjectFolders(ResultBuffer rb)
        {
            WriteLog("selratix_project_folders", rb);
            // A missing first argument, or one that GetItemValue does not yield as text, leaves
            // filePath null and selects one of the fallbacks below.
            var filePath = rb.GetItemValue(0, LispDataType.Text)?.ToString();

            if (filePath == null)
            {
                // A single argument that did not yield text lands here. The current drawing's
                // project is looked up by name; when it has no folders, the folders are built from
                // the current file itself.
                if (rb.Count() == 1)
                {
                    // Datei-Verzeichnisse der aktuellen Datei-Projektzugehörigkeit
                    ProjectFolders prjfolders = Projects.GetProjectFolders(Projects.ProjectName(Docs.CurrentFile));
                    if (prjfolders.IsEmpty)
                    {
                        prjfolders = new ProjectFolders(Docs.CurrentFile);
                    }

                    return ProjectFolders(prjfolders).ToResultBuffer();
                }

                // Any other argument count without a text path falls back to
                // GetProjectFolders(false). The tab-page function below passes true instead.
                return ProjectFolders(Projects.GetProjectFolders(false)).ToResultBuffer();
            }

            return ProjectFolders(Projects.GetProjectFolders(filePath)).ToResultBuffer();
        }

        /// <summary>
        /// Datenverzeichnis der Projektdatei abrufen
        /// </summary>
        /// <param name="rb">Dateipfad der Projektdatei</param>
        /// <returns>Datenverzeichnis der Projektdatei als String</returns>
        [LispFunction("selratix_project_datafolder")]
        public static string LispScProjectDataFolder(ResultBuffer rb)
        {
            WriteLog("selratix_project_datafolder", rb);

            // The argument count picks the lookup. No arguments uses the current drawing. One
            // argument is a drawing path, and a null in that slot also means the current drawing.
            // Two arguments are a drawing plus a project file, resolved by
            // GetProjectFolderByDrawingFolder. Three or more return null.
            switch (rb.Count())
            {
                case 0:
                    return Projects.GetDrawingDataDir(Docs.CurrentFile);
                case 1:
                    var drawing = rb.GetItemValue(0, LispDataType.Text)?.ToString();
                    return Projects.GetDrawingDataDir(drawing ?? Docs.CurrentFile);
                case 2:
                    var drawing2 = rb.GetItemValue(0, LispDataType.Text)?.ToString();
                    var projfile = rb.GetItemValue(1, LispDataType.Text)?.ToString();
                    return Projects.GetProjectFolderByDrawingFolder(drawing2 ?? Docs.CurrentFile, projfile);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Datenverzeichnisse des Projektes für Reiter in Dialogen abrufen
        /// </summary>
        /// <param name="rb">Kein Wert wird übergeben</param>
        /// <returns>Datenverzeichnisse des Projektes als String</returns>
        [LispFunction("selratix_project_tabpagenames")]
        public static ResultBuffer LispScProjectTabPageNames(ResultBuffer rb)
        {
            WriteLog("selratix_project_tabpagenames", rb);
            // Folders are only produced when no argument is passed. Any argument yields null.
            if (rb is null)
            {
                return ProjectFolders(Projects.GetProjectFolders(true)).ToResultBuffer();
            }

            return null;
        }

        #endregion

        #region Produkt

        /// <summary>
        /// Caption der Bricscad-Applikation setzen
        /// </summary>
        [LispFunction("selratix_product_caption")]
        public static void LispScProductCaption(ResultBuffer rb)
        {
            WriteLog("selratix_product_caption", rb);
            if (rb is null)
            {
                // The caption is the product name and the main release joined by one space.
                AcadApp.SetAcadCaption(Version.Name + " " + Version.MainRelease);
            }
        }

        /// <summary>
        /// Übergebenen Datenpfad des Produktes daraufhin überprüfen ob Netzwerkverzeichnis oder lokal
        /// </summary>
        /// <param name="rb">Datenpfad des Produktes</param>
        /// <returns>Trifft der Datenpfad auf ein Netzwerkverzeichnis zu?</returns>
        [LispFunction("selratix_product_dataonnetwork")]
        public static bool LispScProductDataOnNetwork(ResultBuffer rb)
        {
            WriteLog("selratix_product_dataonnetwork", rb);
            TypedValue[] tva;
            string path;
            // The stored product data path is used unless exactly one text argument is passed.
            // That covers no arguments, several arguments and a non-text argument.
            if (rb is null || (tva = rb.AsArray()).Length != 1 || tva[0].TypeCode != (int)LispDataType.Text)
            {
                path = ScProduct.ScProductDataPath;
            }
            else
            {
                path = tva[0].Value.ToString();
            }

            // A UNC path such as \\server\share is recognised by its two leading backslashes
            // without touching the file system. The length check stops Substring from failing on
            // paths shorter than two characters.
            var isNetwork = (path.Length > 2) && (path.Substring(0, 2) == @"\\");
            if (!isNetwork)
            {
                var di = new DirectoryInfo(path);
                var rootPath = di.Root.FullName;
                // Other paths are classified by the drive they sit on, so a mapped letter drive
                // backed by a share also counts as network.
                var driveInfo = new DriveInfo(path);
                isNetwork = (driveInfo.DriveType == DriveType.Network);
            }

            return isNetwork;
        }

        /// <summary>
        /// Produktdatenbankverzeichnis des aktuellen Produktes abrufen (im Projektverzeichnis oder sonst global)
        /// </summary>
        /// <returns>Produktdatenbankverzeichnis als String</returns>
        [LispFunction("selratix_product_db")]
        public static string LispScProductDb(ResultBuffer rb)
        {
            WriteLog("selratix_product_db", rb);
            if (rb is null)
            {
                // ScProductDb is also the folder that autocad_survey_getsrs searches for CRS.db.
                return ScProduct.ScProductDb;
            }

            return null;
        }

        /// <summary>
        /// Hilfe-Datei-Name abrufen (im Produktverzeichnis gesucht)
        /// </summary>
        /// <returns>.chm-File als String</returns>
        [LispFunction("selratix_product_help")]
        public static string LispScProductHelp(ResultBuffer rb)
        {
            WriteLog("selratix_product_help", rb);
            if (rb is null)
            {
                return ScHelp.ScProductHelp;
            }

            return null;
        }

        /// <summary>
        /// HKCU-Verzeichnis des ProductVerzeichnisse als String abrufen
        /// </summary>
        /// <returns>HKCU-Productverzeichnis als String</returns>
        [LispFunction("selratix_product_hkcu")]
        public static string LispScProductHKCU(ResultBuffer rb)
        {
            WriteLog("selratix_product_hkcu", rb);
            // The registry key of the product is prefixed with the current-user hive. For
            // ScProductReg = A\B the result is HKEY_CURRENT_USER\A\B.
            return $@"HKEY_CURRENT_USER\{ScProduct.ScProductReg}";
        }

        /// <summary>
        /// HKLM-Verzeichnis des Productverzeichnisse als String abrufen
        /// </summary>
        /// <returns>HKLM-Pfad als String</returns>
        [LispFunction("selratix_product_hklm")]
        public static string LispScProductHKLM(ResultBuffer rb)
        {
            WriteLog("selratix_product_hklm", rb);
            // Same key as selratix_product_hkcu, but under the local-machine hive.
            return $@"HKEY_LOCAL_MACHINE\{ScProduct.ScProductReg}";
        }

        /// <summary>
        /// Produktverzeichnisse des Produktes als String abrufen
        /// </summary>
        /// <returns>Produktverzeichnisse als String</returns>
        [LispFunction("selratix_product_inst")]
        public static string LispScProductInst(ResultBuffer rb)
        {
            WriteLog("selratix_product_inst", rb);
            var result = ScProduct.ScProductPath;
            // No arguments returns the main product path. A single text argument names a
            // sub-directory and is upper-cased before lookup, so "bin" and "BIN" both query
            // GetDir("BIN"). Any other shape also returns the main product path.
            if (rb is not null)
            {
                var tva = rb.AsArray();
                if (tva.Length == 1)
                {
                    var tv = tva[0];
                    if (tv.TypeCode == (int)LispDataType.Text)
                    {
                        result = ScProduct.GetDir(tv.Value.ToString().ToUpper());
                    }
                    else
                    {
                        return ScProduct.ScProductPath;
                    }
                }
                else
                {
                    return ScProduct.ScProductPath;
                }
            }

            return result;
        }

        /// <summary>
        /// Produktnamen abrufen
        /// </summary>
        /// <returns>Produktnamen als String</returns>
        [LispFunction("selratix_product_name")]
        public static string LispScProductName(ResultBuffer rb)
        {
            WriteLog("selratix_product_name", rb);
            return Version.Name;
        }

        /// <summary>
        /// Produktregirstrierung abrufen
        /// </summary>
        /// <returns>Produktregistrierung als String</returns>
        [LispFunction("selratix_product_reg")]
        public static string LispScProductReg(ResultBuffer rb)
        {
            WriteLog("selratix_product_reg", rb);
            return ScProduct.ScProductReg;
        }

        /// <summary>
        /// Release-Nummer der Produkt-Main-Release
        /// </summary>
        /// <returns>Release-Nummer des Produktes als String</returns>
        [LispFunction("selratix_product_rel")]
        public static string LispScProductRelease(ResultBuffer rb)
        {
            WriteLog("selratix_product_rel", rb);
            return Version.MainRelease;
        }

        /// <summary>
        /// Nutzername des aktuellen Benutzers abrufen oder setzen
        /// </summary>
        /// <returns>Nutzername des aktuellen Benutzers als String</returns>
        [LispFunction("selratix_product_username")]
        public static string LispScUsername(ResultBuffer rb)
        {
            WriteLog("selratix_product_username", rb);
            // The Windows login name is only the fallback result when the argument is not usable
            // text. In that case it is returned without being stored.
            var username = System.Environment.UserName;
            if (rb is null)
            {
                // Without arguments the name stored in the product settings is returned, not the
                // login name.
                return ScProduct.ScUserName;
            }

            var tva = rb.AsArray();
            var item = tva[0];
            // Only non-blank text is accepted as a new name. It is trimmed before being saved
            // under ALLGEMEIN/USERNAME and returned, so "  Ann " is stored as "Ann".
            if (item.TypeCode == (int)LispDataType.Text && item.Value.ToString().Trim().Length > 0)
            {
                username = item.Value.ToString().Trim();
                ScProduct.SetUserSetting("ALLGEMEIN", "USERNAME", username);
            }

            return username;
        }

        /// <summary>
        /// Versionssnummer des Produktes als String
        /// </summary>
        /// <returns>Versionssnummer des Produktes als String</returns>
        [LispFunction("selratix_product_version")]
        public static string LispScProductVersion(ResultBuffer rb)
        {
            WriteLog("selratix_product_version", rb);
            if (rb is null)
            {
                return ScProduct.ScProductVersion;
            }

            return null;
        }

        /// <summary>
        /// Gibt an ob die Signothek beim Start der Anwendung aufgerufen werden soll.
        /// </summary>
        /// <param name="rb">Neuer Wert (T/nil, 1/0 oder "1"/"0")</param>
        /// <returns>Signothek beim Start aufrufen?</returns>
        [LispFunction("selratix_signothek_callatstart")]
        public static bool LispScSignothekCallAtStart(ResultBuffer rb)
        {
            WriteLog("selratix_signothek_callatstart", rb);
            var callAtStart = false;
            // Read mode: without arguments the stored setting is read, and only the exact string
            // "1" counts as true. A missing value reads as false.
            if (rb is null)
            {
                var value = ScProduct.ScSubKeyValueGet("Extras", "CallSignothekAtStart");
                if (value is not null && value.ToString() == "1")
                    callAtStart = true;
            }
            else
            {
                // Write mode: any first argument writes the setting. Type codes that match none of
                // the checks below leave the default "0", so unrecognised input switches the start
                // call off.
                var value = "0";
                var tva = rb.AsArray();
                var item = tva[0];
                if (item.TypeCode == 5021) value = "1"; // True
                if (item.TypeCode == 5019) value = "0"; // False
                else if (item.TypeCode == 5005 && item.Value.ToString() == "1") value = "1"; // Wert 1
                else if (item.TypeCode == 5005 && item.Value.ToString() == "0") value = "0"; // Wert 0
                else if (item.TypeCode == 5003 && Convert.ToInt16(item.Value) == 1) value = "1"; // Wert 1
                else if (item.TypeCode == 5003 && Convert.ToInt16(item.Value) == 0) value = "0"; // Wert 0
                if (value == "1")
                    callAtStart = true;
                else
                    callAtStart = false;
                // The value is stored as the strings "1" or "0", which is the form the read branch
                // above compares against.
                ScProduct.ScSubKeyValueSet("Extras", "CallSignothekAtStart", value);
            }

            return callAtStart;
        }

        #endregion

        #region ACO-Funktionen

        /// <summary>
        /// Liefert die im Datensatz verwendete CRS Informationen
        /// </summary>
        /// <param name="rb">Kein Wert wird übergeben</param>
        /// <returns>CRS Information(en) als Listenobject [Teigha.DatabaseServices.ResultBuffer]</returns>
        [LispFunction("autocad_survey_getcrs")]
        public static object LispAcSurveyGetCrs(ResultBuffer rb)
        {
            WriteLog("autocad_survey_getcrs", rb);

            if (rb is null)
            {
                // CRS data is only read without arguments and only while the current database has
                // a CRS set.
                var crs = Docs.CurrentDb.GetCrs();
                if (crs.IsSet)
                {
                    // Name and number are added as separate text items and only when non-empty. A
                    // set CRS with both fields empty yields an empty list rather than null.
                    rb = new ResultBuffer();
                    if (!string.IsNullOrEmpty(crs.CrsName))
                        rb.Add(new TypedValue(5005, crs.CrsName));
                    if (!string.IsNullOrEmpty(crs.CrsNumber))
                        rb.Add(new TypedValue(5005, crs.CrsNumber));
                    return rb;
                }
            }

            return null;
        }

        /// <summary>
        /// Liefert den im Datensatz verwendeten SRS (Spatial Reference Scheme)
        /// </summary>
        /// <param name="rb">Kein Wert wird übergeben</param>
        /// <returns>SRS als srsName="EPSG:4839" (String) oder NIL</returns>
        [LispFunction("autocad_survey_getsrs")]
        public static object LispAcSurveyGetSrs(ResultBuffer rb)
        {
            WriteLog("autocad_survey_getsrs", rb);
            if (rb is null)
            {
                var crs = Docs.CurrentDb.GetCrs();
                if (!crs.IsSet) return null;

                // A known CRS number wins and is formatted directly. Number 4839 gives
                // srsName="EPSG:4839".
                if (!string.IsNullOrEmpty(crs.CrsNumber))
                    return $@"srsName=""EPSG:{crs.CrsNumber}""";
                if (!string.IsNullOrEmpty(crs.CrsName))
                {
                    // Die Tabelle der Bezugssysteme durchsuchen falls srsName noch nicht bekannt ist
                    var desc = $@"%{string.Join("%", crs.CrsName.Split(new[] { '.', '/', '-', '_' }))}%";
                    // Single quotes are doubled because the pattern is concatenated into the SQL
                    // text as a quoted literal.
                    var escapedDesc = desc.Replace("'", "''");
                    var info = "";
                    // The pattern is matched against both the description and the code columns of
                    // qry_crs in CRS.db, which lives in the product database folder.
                    var dataTable = SQLite.Select(Path.Combine(ScProduct.ScProductDb, "CRS.db"),
                        "select srs from qry_crs where desc like '" + escapedDesc + "' or code like '" + escapedDesc + "'",
                        out info);
                    if (dataTable is not null && dataTable.Rows.Count > 0)
                    {
                        // Only the first matching row is used. Its first column is already the
                        // complete srs string that gets returned.
                        var val = dataTable.Rows[0][0];
                        if (val is not null) return val.ToString();
                    }
                }
            }

            return null;
        }

        #endregion

        #region Import-Export

        #region Vermessung

        /// <summary>
        /// Messpunktimport aufrufen
        /// </summary>
        [LispFunction("selratix_survey_importpoints")]
        public static void LispScSurveyImportPoints(ResultBuffer rb)
        {
            WriteLog("selratix_survey_importpoints", rb);
            if (rb is null)
            {
                // The importer executable is expected in the product BIN directory. If it is
                // missing, nothing happens and Lisp receives no signal.
                var impr = Path.Combine(ScProduct.GetDir("BIN"), "EG_Imppoints.exe");
                if (File.Exists(impr))
                {
                    var prcImport = Process.Start(impr);
                    // After starting the process, the window titled "Punktimport" is brought to
                    // the foreground. The process itself is not waited on.
                    Common.Windows.WindowToTop("Punktimport");
                }
            }
        }

        /// <summary>
        /// Parses a nested Lisp list of point records into DataRecords and writes them to SQLite
        /// via SQLite.ExportPoints. It returns that result, or false when no arguments arrive or no
        /// records are collected.
        /// </summary>
        [LispFunction("selratix_survey_exportpointstosqlite")]
        public static bool LispSQLiteExportPoints(ResultBuffer rb)
        {
            WriteLog("selratix_survey_exportpointstosqlite", rb);
            if (!(rb is null))
            {
                var pos = 0;
                string exportDB = null;
                var arr = rb.AsArray();
                // An optional leading item with type code 5005 is taken as the database file.
                // Parsing then starts after it; otherwise exportDB stays null and parsing starts
                // at index 0.
                if (arr[0].TypeCode == 5005) // FileSpec of Sqlite DB
                {
                    exportDB = arr[0].Value.ToString();
                    pos = 1;
                }

                var survey = new DataRecords();
                DataRecord record = null;
                Dictionary<int, double[]> geometry = null;
                var count = arr.Length;
                // position tracks nesting depth. Depth 1 is the outer list, 2 a record, 3 a
                // key/value pair and 4 a geometry list inside a pair.
                var position = 0;
                string key = null;
                object value = null;
                for (var i = pos; i < count; i++)
                {
                    var tv = arr[i];
                    switch (tv.TypeCode)
                    {
                        case (short)LispDataType.ListBegin:
                        {
                            position++;
                            // Entering depth 2 starts a new record. Depth 3 starts a new pair with
                            // key and value cleared. Depth 4 reuses an open geometry dictionary or
                            // creates one.
                            if (position == 2)
                                record = new DataRecord();
                            else if (position == 3)
                            {
                                key = null;
                                value = null;
                            }
                            else if (position == 4) geometry ??= new Dictionary<int, double[]>();

                            break;
                        }

                        // Ende eines gepunkteten Paares
                        case (short)LispDataType.DottedPair:
                        {
                            position--;
                            // A closing dotted pair returns from depth 3 to 2, and the collected
                            // key/value goes into the current record. A pair whose key never
                            // arrived is dropped.
                            if (position == 2)
                                if (!(key is null))
                                {
                                    record.Add(key, value);
                                    key = null;
                                    value = null;
                                }

                            break;
                        }

                        // schließende Klammer
                        case (short)LispDataType.ListEnd:
                        {
                            position--;
                            // Closing the outermost list ends the loop by pushing i to count, so
                            // any items after it are ignored.
                            if (position == 0) // list is closed_ break out
                            {
                                i = count;
                                break;
                            }

                            // Closing a record returns to depth 1. A record is kept only if it
                            // received at least one field; empty records are discarded.
                            if (!(record is null) && position == 1)
                            {
                                if (record.Count > 0)
                                    survey.Add(record);
                                record = null;
                            }
                            else if (!(record is null) && position == 2 && !(geometry is null))
                            {
                                if (geometry.Count > 0)
                                {
                                    record.Add(key, geometry);
                                    key = null;
                                    value = null;
                                    geometry = null;
                                }
                            }
                            else if (!(record is null) && position == 3 && !(geometry is null))
                            {
                                // A geometry list closed back to pair level becomes the pair's
                                // value. The pair is then added when its dotted pair closes.
                                if (geometry.Count > 0) value = geometry;
                            }

                            break;
                        }
                        default:
                        {
                            // The first text atom seen while key and value are both empty becomes
                            // the field name.
                            if (key is null && value is null && tv.TypeCode == (short)LispDataType.Text)
                            {
                                key = tv.Value.ToString();
                                continue;
                            }

                            // Inside a geometry list, each entry is four atoms: an integer index
                            // and three coordinates. (1 10.0 20.0 30.0) becomes geometry[1] = {10,
                            // 20, 30}, and i skips the three consumed coordinates.
                            if (position == 4)
                            {
                                geometry.Add(Convert.ToInt32(tv.Value),
                                    new[]
                                    {
                                        Convert.ToDouble(arr[i + 1].Value), Convert.ToDouble(arr[i + 2].Value),
                                        Convert.ToDouble(arr[i + 3].Value)
                                    });
                                i = i + 3;
                                continue;
                            }

                            // A value is taken only after a key and before any value, and only for
                            // the listed type codes. Other atoms are skipped.
                            var bValue = (key is not null && value is null) &&
                                        (tv.TypeCode == (short)LispDataType.Text || tv.TypeCode is 5003 or 5010 or 5001
                                         || tv.TypeCode == 5019 || tv.TypeCode == 5021);
                            if (!bValue) continue;
                            switch (tv.TypeCode)
                            {
                                case (short)LispDataType.Int16:
                                    // Short integers are widened to Int32, T becomes true and nil
                                    // stays null. Every other accepted type is stored as
                                    // delivered.
                                    value = Convert.ToInt32(tv.Value);
                                    break;
                                case (short)LispDataType.Nil:
                                    value = null;
                                    break;
                                case (short)LispDataType.T_atom:
                                    value = true;
                                    break;
                                default:
                                    value = tv.Value;
                                    break;
                            }

                            break;
                        }
                    }
                }

                // The export runs only when at least one non-empty record was parsed.
                if (!(survey is null) && survey.Count > 0) return SQLite.ExportPoints(exportDB, survey);
            }

            return false;
        }

        #endregion

        #endregion

        #region WindowsAPI

        /// <summary>
        /// Inhalt der Zwischenablage abrufen
        /// </summary>
        /// <returns>Zwischenlagen-Item als String</returns>
        [LispFunction("clipboard_text_get")]
        public static string LispScClipboardTextGet(ResultBuffer rb)
        {
            WriteLog("clipboard_text_get", rb);
            if (rb is null)
            {
                // Clipboard text is read only when the function is called without arguments.
                return Common.Clipboard.GetText();
            }

            return null;
        }

        /// <summary>
        /// Inhalt der Zwischenablage setzen
        /// </summary>
        [LispFunction("clipboard_text_set")]
        public static string LispScClipboardTextSet(ResultBuffer rb)
        {
            WriteLog("clipboard_text_set", rb);
            object obj;
            string txt = null;
            // Exactly one text argument is required. The text written to the clipboard is
            // returned; otherwise the result is null and the clipboard stays unchanged.
            if (rb.Count() == 1 && (obj = rb.GetItemValue(0, LispDataType.Text)) is not null)
            {
                txt = obj.ToString();
                Common.Clipboard.SetText(txt);
            }

            return txt;
        }

        /// <summary>
        /// Pfad zu den Windows Schriftarten ermitteln
        /// </summary>
        /// <returns>Sytemverzeichnis</returns>
        [LispFunction("windows_fontpath")]
        public static string LispScWindowsFontPath(ResultBuffer rb)
        {
            WriteLog("windows_fontpath", rb);
            // Without arguments the Windows font directory is returned. With one text argument,
            // that font name is resolved to its file name.
            if (rb is null)
            {
                return Fonts.Path;
            }

            object obj;
            if (rb.Count() == 1 && (obj = rb.GetItemValue(0, LispDataType.Text)) is not null)
            {
                return Fonts.GetFontFileName(obj.ToString());
            }

            return null;
        }

        /// <summary>
        /// Test auf installierte Schriftart
        /// </summary>
        /// <returns>Die Schriftart ist installiert</returns>
        [LispFunction("windows_fontinstalled")]
        public static bool LispScWindowsFontInstalled(ResultBuffer rb)
        {
            WriteLog("windows_fontinstalled", rb);
            object obj;
            // Exactly one text argument, the font name, is required. Any other input answers
            // false.
            if (rb.Count() == 1 && (obj = rb.GetItemValue(0, LispDataType.Text)) is not null)
            {
                return Fonts.IsInstalled(obj.ToString());
            }

            return false;
        }

        /// <summary>
        /// Gibt Windows-Systemsounds wieder
        /// </summary>
        [LispFunction("windows_playsound")]
        public static void LispScWindowsPlaySound(ResultBuffer rb)
        {
            WriteLog("windows_playsound", rb);
            // Every call produces a sound. Unknown names, unknown numbers, other argument types or
            // a wrong argument count all fall back to the default beep.
            if (rb.Count() == 1)
            {
                object sound;
                if ((sound = rb.GetItemValue(0, LispDataType.Text)) is not null)
                {
                    // Named sounds map to system sounds. OK gives Beep, INFO gives Asterisk,
                    // WARNING gives Exclamation, ERROR gives Hand and QUESTION gives Question.
                    switch (sound.ToString())
                    {
                        case "OK":
                            SystemSounds.Beep.Play();
                            break;
                        case "INFO":
                            SystemSounds.Asterisk.Play();
                            break;
                        case "WARNING":
                            SystemSounds.Exclamation.Play();
                            break;
                        case "ERROR":
                            SystemSounds.Hand.Play();
                            break;
                        case "QUESTION":
                            SystemSounds.Question.Play();
                            break;
                        default:
                            SystemSounds.Beep.Play();
                            break;
                    }
                }
                else if ((sound = rb.GetItemValue(0, LispDataType.Int16)) is not null)
                {
                    // Numeric codes use a separate mapping. 1 gives Exclamation, 2 Asterisk, 3
                    // Question, 4 Hand, and any other number the beep.
                    switch (Convert.ToInt16(sound))
                    {
                        case 1:
                            SystemSounds.Exclamation.Play();
                            break;
                        case 2:
                            SystemSounds.Asterisk.Play();
                            break;
                        case 3:
                            SystemSounds.Question.Play();
                            break;
                        case 4:
                            SystemSounds.Hand.Play();
                            break;
                        default:
                            SystemSounds.Beep.Play();
                            break;
                    }
                }
                else
                {
                    SystemSounds.Beep.Play();
                }
            }
            else
            {
                SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Internet-Browser starten
        /// </summary>
        /// <returns>Erfolgsmeldung</returns>
        [LispFunction("windows_navigatetourl")]
        public static bool LispScWindowsNavigateToUrl(ResultBuffer rb)
        {
            WriteLog("windows_navigatetourl", rb);
            if (rb is null)
            {
                return false;
            }

            var tva = rb.AsArray();
            // Only a single text argument is passed on as the URL. The result is whatever
            // Common.Windows.OpenURL reports.
            if (tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.Text)
            {
                return Common.Windows.OpenURL(tva[0].Value.ToString());
            }

            return false;
        }

        /// <summary>
        /// Neue GUID generieren
        /// </summary>
        /// <returns>GUID als String, z.B. {bbbd11d1-a1bf-f9e4-e2b1-1b14a1aa8ecf}</returns>
        [LispFunction("windows_newguid")]
        public static string LispScWindowsNewGUID(ResultBuffer rb)
        {
            WriteLog("windows_newguid", rb);
            if (rb is null)
            {
                // Each call produces a fresh random GUID in the default Guid.ToString() format.
                return Guid.NewGuid().ToString();
            }

            return null;
        }

        /// <summary>
        /// Lesen einer Textdatei
        /// </summary>
        /// <param name="rb">Dateipfad, optional Startzeile und Zeilenanzahl</param>
        /// <returns>Liste der Textzeilen</returns>
        [LispFunction("windows_readtextfile")]
        public static ResultBuffer LispScWindowsReadTextFile(ResultBuffer rb)
        {
            // This is the only function here that does not call WriteLog.
            if (rb is null) return (null);
            var tva = rb.AsArray();
            var count = tva.Length;
            // Three argument shapes are accepted: (path), (path start) and (path start count). The
            // count may also be nil. Any other combination returns null.
            if ((count == 1 && tva[0].TypeCode == (int)LispDataType.Text)
                || (count == 2 && tva[0].TypeCode == (int)LispDataType.Text && tva[1].TypeCode == (int)LispDataType.Int16)
                || (count == 3 && tva[0].TypeCode == (int)LispDataType.Text && tva[1].TypeCode == (int)LispDataType.Int16 &&
                    (tva[2].TypeCode == (int)LispDataType.Int16 || tva[2].TypeCode == (int)LispDataType.Nil)))
            {
                // Omitted start and count stay 0 and are passed to FileSystem.ReadTextFile
                // unchanged, which decides what 0 means.
                var start = 0;
                if (count > 1)
                    start = Convert.ToInt32(tva[1].Value);
                var lenght = 0;
                if (count > 2)
                    lenght = Convert.ToInt32(tva[2].Value);
                var lines = FileSystem.ReadTextFile(tva[0].Value.ToString(), start, lenght);
                var rbText = new TypedValueCollection();
                // The lines are wrapped in list begin and end markers, so Lisp receives one list
                // of strings rather than loose atoms.
                rbText.AddListBegin();
                foreach (var line in lines)
                    rbText.Add(new TypedValue((int)LispDataType.Text, line));
                rbText.AddListEnd();
                return rbText.ToResultBuffer();
            }

            return (null);
        }

        /// <summary>
        /// Setzt das Fenster anhand des Titels in den Vordergrund
        /// </summary>
        [LispFunction("windows_setforegroundwindow")]
        public static bool LispScWindowToTop(ResultBuffer rb)
        {
            WriteLog("windows_setforegroundwindow", rb);
            if (rb is not null)
            {
                var tva = rb.AsArray();
                // A single text argument is treated as the window title. The result is whatever
                // WindowToTop reports.
                if (tva.GetLength(0) == 1 && tva[0].TypeCode == (int)LispDataType.Text)
                {
                    return Common.Windows.WindowToTop(tva[0].Value.ToString());
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Liefert das Parent-Fenster zum jeweils übergebenen Fenster
        /// </summary>
        /// <param name="rb">AutoCAD-Lisp-Funktionssegment</param>
        /// <returns>Handle des Parentfensters des aktuellen Fensters</returns>
        [LispFunction("windows_getparentwindow")]
        public static object LispScGetParentWindow(ResultBuffer rb)
        {
            WriteLog("windows_getparentwindow", rb);
            // The window can be given as a title, found with FindWindow, or as a 16- or 32-bit
            // integer handle. Other types leave the handle at zero.
            if (rb.Count() == 1)
            {
                var tv = rb.AsArray()[0];
                IntPtr wndHandle = IntPtr.Zero;
                // Bestimmung des Fenster-Handles
                try
                {
                    switch (tv.TypeCode)
                    {
                        case (int)LispDataType.Text: // Fenstertitel wurde übergeben
                            wndHandle = Common.Windows.FindWindow(tv.Value.ToString());
                            break;
                        case (int)LispDataType.Int16:
                            wndHandle = new IntPtr(Convert.ToInt16(tv.Value));
                            break;
                        case (int)LispDataType.Int32:
                            wndHandle = new IntPtr(Convert.ToInt32(tv.Value));
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    // ok ignorieren
                    var message = e.Message;
                    wndHandle = IntPtr.Zero;
                }

                if (wndHandle != IntPtr.Zero)
                {
                    // ermittelt das Handle des Parent-Fensters
                    IntPtr parentWndHandle = Common.Windows.GetParentWindow(wndHandle);
                    // The parent handle is returned as a 64-bit integer typed value, so handles
                    // above the 32-bit range are not cut off.
                    return parentWndHandle.ToInt64().ToTypedValue();
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Liefert die letzte Position und Abmessung eines Fensters als Width Height X Y
        /// </summary>
        /// <param name="rb">AutoCAD-Lisp-Funktionssegment</param>
        /// <returns>Liste der latzten Positionsdaten des jeweils übergebenen Fensters</returns>
        [LispFunction("windows_getwindowposition")]
        public static ResultBuffer LispScGetWindowPosition(ResultBuffer rb)
        {
            WriteLog("windows_getwindowposition", rb);
            // The window is identified the same way as in windows_getparentwindow. An unresolved
            // title or a conversion failure returns null.
            if (rb.Count() == 1)
            {
                var tv = rb.AsArray()[0];
                IntPtr wndHandle = IntPtr.Zero;
                // Bestimmung des Fenster-Handles
                try
                {
                    switch (tv.TypeCode)
                    {
                        case (int)LispDataType.Text: // Fenstertitel wurde übergeben
                            wndHandle = Common.Windows.FindWindow(tv.Value.ToString());
                            break;
                        case (int)LispDataType.Int16:
                            wndHandle = new IntPtr(Convert.ToInt16(tv.Value));
                            break;
                        case (int)LispDataType.Int32:
                            wndHandle = new IntPtr(Convert.ToInt32(tv.Value));
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    // ok ignorieren
                    var message = e.Message;
                    wndHandle = IntPtr.Zero;
                }

                if (wndHandle != IntPtr.Zero)
                {
                    WindowRectangle wndRect = Common.Windows.GetWindowPosition(wndHandle);
                    // Width and height, then the X and Y position of the window rectangle.
                    return wndRect.Size.Concat(new[] { wndRect.Left, wndRect.Top }).CreateResultBuffer();
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Notepad starten mit Textdatei
        /// </summary>
        /// <returns>Erfolgsmeldung</returns>
        [LispFunction("windows_starteditor")]
        public static bool LispScWindowsStartEditor(ResultBuffer rb)
        {
            WriteLog("windows_starteditor", rb);
            if (rb is not null)
            {
                var tva = rb.AsArray();
                // The file must exist before the editor is opened. Missing files, several
                // arguments or non-text arguments all answer false.
                if (tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.Text && File.Exists(tva[0].Value.ToString()))
                {
                    return Common.Windows.OpenNotepad(tva[0].Value.ToString());
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Programm mit Datei starten
        /// </summary>
        /// <returns>Erfolgsmeldung</returns>
        [LispFunction("windows_startfile")]
        public static bool LispScWindowsStartFile(ResultBuffer rb)
        {
            WriteLog("windows_startfile", rb);
            if (rb is not null)
            {
                var tva = rb.AsArray();
                // Same checks as windows_starteditor, but the file is opened through
                // Common.Windows.OpenFile instead of the editor.
                if (tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.Text && File.Exists(tva[0].Value.ToString()))
                {
                    return Common.Windows.OpenFile(tva[0].Value.ToString());
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Convertiert String in LowerCase
        /// </summary>
        /// <returns>LowerCase-String</returns>
        [LispFunction("windows_string_tolower")]
        public static string LispScWindowsStringToLower(ResultBuffer rb)
        {
            WriteLog("windows_string_tolower", rb);
            if (rb is null)
            {
                return null;
            }

            var tva = rb.AsArray();
            if (tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.Text)
            {
                // An empty string is answered directly with an empty string.
                if (tva[0].Value.ToString() == "")
                {
                    return "";
                }

                return tva[0].Value.ToString().ToLower();
            }

            return null;
        }

        /// <summary>
        /// Vorschaubild zur Grafik erzeugen
        /// </summary>
        /// <returns>Ergebnis als String</returns>
        [LispFunction("windows_thumbnail")]
        public static string LispScWindowsThumbnail(ResultBuffer rb)
        {
            WriteLog("windows_thumbnail", rb);
            if (rb is null)
            {
                return null;
            }

            var tva = rb.AsArray();
            var anz = tva.Length;
            // The argument count selects the form. (path) uses size 100. (path size) takes the
            // given size. (path text size) also passes the text argument on as the third
            // CreateThumbnail parameter.
            if (anz == 1 && tva[0].TypeCode == (int)LispDataType.Text)
            {
                return ImageFile.CreateThumbnail(tva[0].Value.ToString(), 100, null);
            }

            if (anz == 2 && tva[0].TypeCode == (int)LispDataType.Text && (tva[1].TypeCode == (int)LispDataType.Int16 ||
                                                                          tva[1].TypeCode == (int)LispDataType.Int32))
            {
                return ImageFile.CreateThumbnail(tva[0].Value.ToString(), Convert.ToInt32(tva[1].Value), null);
            }

            if (anz == 3 && tva[0].TypeCode == (int)LispDataType.Text && tva[1].TypeCode == (int)LispDataType.Text &&
                (tva[2].TypeCode == (int)LispDataType.Int16 || tva[2].TypeCode == (int)LispDataType.Int32))
            {
                return ImageFile.CreateThumbnail(tva[0].Value.ToString(), Convert.ToInt32(tva[2].Value), tva[1].Value.ToString());
            }

            return null;
        }

        /// <summary>
        /// Task für x Millisekunden sleepen
        /// </summary>
        /// <returns>Erfolgsmeldung</returns>
        [LispFunction("windows_wait")]
        public static bool LispScWindowsWait(ResultBuffer rb)
        {
            WriteLog("windows_wait", rb);
            if (rb is not null)
            {
                var tva = rb.AsArray();
                // The delay must be a 16-bit integer, which caps it at 32767 ms. The calling
                // thread is blocked for that time and true is returned.
                if (tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.Int16)
                {
                    Thread.Sleep(Convert.ToInt32(tva[0].Value));
                    return true;
                }
            }

            return false;
        }

        #endregion

    }
}
