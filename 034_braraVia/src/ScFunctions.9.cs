/*
 * Exposes product, project, survey and Windows helpers to AutoLISP: each static method carries a
 * LispFunction attribute, so AutoCAD calls it with the Lisp arguments packed into a ResultBuffer
 * and turns its return value back into a Lisp value, with a null result showing up as nil. Every
 * method first passes its Lisp name and raw arguments to ScFunctions.WriteLog, then reads the
 * buffer itself. A null buffer is treated as a call without arguments, and many getters answer
 * only that form. The methods share no state among themselves: settings come from ScProduct,
 * Projects, Docs and Properties.Version, and the point export hands its parsed records to the
 * SQLite helper.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using braraVia.Common;
using braraVia.Forms;
using braraVia.AutoCAD;
using braraVia.Analyse;
using braraVia.ADO;
using braraVia.SelraTix;
using braraVia.Properties;
using ACAD = Autodesk.AutoCAD.ApplicationServices.Application;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        //******************************************************

        [LispFunction("selratix_projects_list")]
        public static ResultBuffer LispScProjectsList(ResultBuffer rb)
        {
            // Logging comes before any argument check, so even calls that end up returning nil are
            // recorded with what they were given.
            ScFunctions.WriteLog("selratix_projects_list", rb);
            // Answers only the no-argument call; any argument at all yields nil instead of the
            // project list.
            if (rb == null)
                return ResultBufferExtension.CreateResultBuffer(Projects.GetProjects());
            else
                return null;
        }

        //******************************************************

        [LispFunction("selratix_project_folders")]
        public static ResultBuffer LispScProjectFolders(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_project_folders", rb);
            object project = rb.GetItemValue(0, LispDataType.Text);
            string p = (project == null ? null : project.ToString());
            // Three cases: a single argument that yields no text resolves to the project of the
            // current drawing; no text with any other count asks Projects for folders with the
            // flag false; a text argument is taken as a project name.
            if (p == null && rb.Count() == 1)
            {
                // The project name is derived from the path of the current drawing.
                ProjectFolders pfs = Projects.GetProjectFolders(Projects.ProjectName(Docs.CurrentFile));
                // When that project has no folders, a folder set is built from the current file
                // itself, so the caller still gets an answer for a drawing outside any project.
                if (pfs.IsEmpty)
                    pfs = new ProjectFolders(Docs.CurrentFile);
                return ProjectFoldersAsResultBuffer(pfs);
            }
            else
                if (p == null)
                    return ProjectFoldersAsResultBuffer(Projects.GetProjectFolders(false));
                else
                    return ProjectFoldersAsResultBuffer(Projects.GetProjectFolders(p));
        }

        //******************************************************

        [LispFunction("selratix_project_datafolder")]
        public static string LispScProjectDataFolder(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_project_datafolder", rb);
            // The argument count picks the lookup: none uses the current drawing, one gives a
            // drawing folder, two give a project and a subfolder, and more returns nil.
            switch (rb.Count())
            {
                case 0:
                    return Projects.GetDrawingDataDir(Docs.CurrentFile);
                case 1:
                    object drawingFolder = rb.GetItemValue(0, LispDataType.Text);
                    // A non-text argument falls back to the current drawing path.
                    return Projects.GetDrawingDataDir((drawingFolder == null ? Docs.CurrentFile : drawingFolder.ToString()));
                case 2:
                    {
                        object project = rb.GetItemValue(0, LispDataType.Text);
                        object subFolder = rb.GetItemValue(1, LispDataType.Text);
                        // A non-text first argument falls back to the current drawing path, while
                        // a non-text second argument is passed on as null.
                        return Projects.GetProjectFolderByDrawingFolder((project == null ? Docs.CurrentFile : project.ToString()), (subFolder == null ? null : subFolder.ToString()));
                    }
                default:
                    return null;
            }
        }

        //******************************************************

        [LispFunction("selratix_project_tabpagenames")]
        public static ResultBuffer LispScProjectTabPageNames(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_project_tabpagenames", rb);
            // Same folder lookup as selratix_project_folders without a project name, but with the
            // flag true; any argument makes it return nil.
            if (rb == null)
                return ProjectFoldersAsResultBuffer(Projects.GetProjectFolders(true));
            else
                return null;
        }

        //******************************************************

        [LispFunction("selratix_product_caption")]
        public static void LispScProductCaption(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_caption", rb);
            // The caption is the product name and main release joined by one space; any argument
            // skips the call.
            if (rb == null)
                AcadApp.SetAcadCaption(Properties.Version.Name + " " + Properties.Version.MainRelease);
        }

        //******************************************************

        [LispFunction("selratix_product_dataonnetwork")]
        public static bool LispScProductDataOnNetwork(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_dataonnetwork", rb);
            string folder;
            TypedValue[] tvs;
            // Only a single text argument overrides the folder; no argument, several, or a
            // non-text one test the product data path instead. The assignment to tvs sits inside
            // the condition and is skipped when rb is null because of short-circuit evaluation.
            if (rb == null || (tvs = rb.AsArray()).Length != 1 || tvs[0].TypeCode != (short)LispDataType.Text)
                folder = ScProduct.ScProductDataPath;
            else
                folder = tvs[0].Value.ToString();
            // A path starting with two backslashes, such as \\server\share, counts as network
            // without looking at any drive; the length check keeps Substring in range.
            bool unc = (folder.Length > 2 && folder.Substring(0, 2) == @"\\");
            if (!unc)
            {
                DirectoryInfo di = new DirectoryInfo(folder);
                string root = di.Root.FullName;
                // For a local path the drive type decides, so a mapped drive letter reports
                // Network and the method returns true.
                DriveInfo drive = new DriveInfo(folder);
                unc = (drive.DriveType == DriveType.Network);
            }
            return unc;
        }

        //******************************************************

        [LispFunction("selratix_product_db")]
        public static string LispScProductDb(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_db", rb);
            // Only the no-argument call returns the database folder; with arguments it returns
            // nil.
            if (rb == null)
                return ScProduct.ScProductDb;
            else
                return null;
        }

        //******************************************************

        [LispFunction("selratix_product_help")]
        public static string LispScProductHelp(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_help", rb);
            // Only the no-argument call returns the help path; with arguments it returns nil.
            if (rb == null)
                return ScHelp.ScProductHelp;
            else
                return null;
        }

        //******************************************************

        [LispFunction("selratix_product_hkcu")]
        public static string LispScProductHKCU(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_hkcu", rb);
            // Arguments are ignored; the product's relative registry key is prefixed with the
            // current-user hive, so a key of Software\A becomes HKEY_CURRENT_USER\Software\A.
            return @"HKEY_CURRENT_USER\" + ScProduct.ScProductReg;
        }

        //******************************************************

        [LispFunction("selratix_product_hklm")]
        public static string LispScProductHKLM(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_hklm", rb);
            // Same as the current-user variant but for the local-machine hive, again ignoring
            // arguments.
            return @"HKEY_LOCAL_MACHINE\" + ScProduct.ScProductReg;
        }

        //******************************************************

        [LispFunction("selratix_product_inst")]
        public static string LispScProductInst(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_inst", rb);
            // The install folder is the answer for no argument and the fallback for every call
            // with unusable arguments.
            string path = ScProduct.ScProductPath;
            if (rb != null)
            {
                TypedValue[] tvs = rb.AsArray();
                // Exactly one argument is honoured; two or more return the install folder.
                switch (tvs.Length)
                {
                    case 1:
                        TypedValue tv = tvs[0];
                        if (tv.TypeCode == (short)LispDataType.Text)
                            path = ScProduct.GetDir(tv.Value.ToString().ToUpper());
                        else
                            return ScProduct.ScProductPath;
                        break;
                    default:
                        return ScProduct.ScProductPath;
                }
            }
            return path;
        }

        //******************************************************

        [LispFunction("selratix_product_name")]
        public static string LispScProductName(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_name", rb);
            // Arguments are ignored here, as in the registry-key and release getters below.
            return Properties.Version.Name;
        }

        //******************************************************

        [LispFunction("selratix_product_reg")]
        public static string LispScProductReg(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_reg", rb);
            return ScProduct.ScProductReg;
        }

        //******************************************************

        [LispFunction("selratix_product_rel")]
        public static string LispScProductRelease(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_rel", rb);
            return Properties.Version.MainRelease;
        }

        //******************************************************

        [LispFunction("selratix_product_username")]
        public static string LispScUsername(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_username", rb);
            // The Windows login name is the answer when the argument is blank or not text.
            string result = Environment.UserName;
            // Without arguments the stored product user name is returned instead of the login
            // name.
            if (rb == null)
                return ScProduct.ScUserName;
            else
            {
                TypedValue[] tvs = rb.AsArray();
                TypedValue tv = tvs[0];
                // Non-blank text is trimmed and written under Allgemein-Username in the Extras
                // subkey, and whatever ScSubKeyValueSet returns is handed back as a string; only
                // the first argument is read.
                if (tv.TypeCode == (short)LispDataType.Text && tv.Value.ToString().Trim().Length > 0)
                    result = ScProduct.ScSubKeyValueSet("Extras", "Allgemein-Username", tv.Value.ToString().Trim()).ToString();
                return result;
            }
        }

        //******************************************************

        [LispFunction("selratix_product_version")]
        public static string LispScProductVersion(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_product_version", rb);
            if (rb == null)
                return ScProduct.ScProductVersion;
            else
                return null;
        }

        //******************************************************

        [LispFunction("selratix_signothek_callatstart")]
        public static bool LispScSignothekCallAtStart(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_signothek_callatstart", rb);
            bool result = false;
            if (rb == null)
            {
                // Reading: the flag is on only when the stored value is exactly the string "1"; a
                // missing value or anything else reads as false.
                object wert = ScProduct.ScSubKeyValueGet("Extras", "CallSignothekAtStart");
                if (wert != null && wert.ToString() == "1")
                    result = true;
            }
            else
            {
                // Writing: the value starts as "0", so an argument of an unrecognised type or
                // content switches the flag off.
                string newWert = "0";
                TypedValue[] tvs = rb.AsArray();
                TypedValue tv = tvs[0];
                // T sets "1"; none of the checks that follow match a T atom, so that choice
                // stands.
                if (tv.TypeCode == (short)LispDataType.T_atom)
                    newWert = "1";
                // Accepted forms: nil, text "0" or integer 0 give "0"; text "1" or integer 1 give
                // "1". For example an argument of 1 stores "1" and the call returns T.
                if (tv.TypeCode == (short)LispDataType.Nil)
                    newWert = "0";
                else
                    if (tv.TypeCode == (short)LispDataType.Text && tv.Value.ToString() == "1")
                        newWert = "1";
                    else
                        if (tv.TypeCode == (short)LispDataType.Text && tv.Value.ToString() == "0")
                            newWert = "0";
                        else
                            if (tv.TypeCode == (short)LispDataType.Int16 && Convert.ToInt16(tv.Value) == 1)
                                newWert = "1";
                            else
                                if (tv.TypeCode == (short)LispDataType.Int16 && Convert.ToInt16(tv.Value) == 0)
                                    newWert = "0";
                if (newWert == "1")
                    result = true;
                else
                    result = false;
                // The new value is stored on every call with an argument, even when it equals the
                // old one, and the returned flag mirrors what was written.
                ScProduct.ScSubKeyValueSet("Extras", "CallSignothekAtStart", newWert);
            }
            return result;
        }

        //******************************************************

        [LispFunction("autocad_survey_getcrs")]
        public static object LispAcSurveyGetCrs(ResultBuffer rb)
        {
            ScFunctions.WriteLog("autocad_survey_getcrs", rb);
            if (rb == null)
            {
                string crsId = null, crsEpsg = null;
                // GetCrs fills the identifier and EPSG code by reference and reports whether the
                // drawing has a coordinate system; without one, nil is returned.
                if (CoordinateSystem.GetCrs(Docs.CurrentDb, ref crsId, ref crsEpsg))
                {
                    // The result list keeps only the parts that are non-empty, identifier first,
                    // so it can hold zero, one or two strings.
                    rb = new ResultBuffer();
                    if (!string.IsNullOrEmpty(crsId))
                        rb.Add(new TypedValue((int)LispDataType.Text, crsId));
                    if (!string.IsNullOrEmpty(crsEpsg))
                        rb.Add(new TypedValue((int)LispDataType.Text, crsEpsg));
                    return rb;
                }
            }
            return null;
        }

        //******************************************************

        [LispFunction("autocad_survey_getsrs")]
        public static object LispAcSurveyGetSrs(ResultBuffer rb)
        {
            ScFunctions.WriteLog("autocad_survey_getsrs", rb);
            if (rb == null)
            {
                string crsId = null, crsEpsg = null;
                // Same source as autocad_survey_getcrs; a drawing without a coordinate system
                // yields nil.
                if (!CoordinateSystem.GetCrs(Docs.CurrentDb, ref crsId, ref crsEpsg))
                    return null;

                // An EPSG code wins over the identifier and needs no database lookup, giving for
                // example srsName="EPSG:1234".
                if (!string.IsNullOrEmpty(crsEpsg))
                    return "srsName=\"EPSG:" + crsEpsg + "\"";

                if (!string.IsNullOrEmpty(crsId))
                {
                    // Without EPSG the identifier becomes a LIKE pattern: its parts, split at
                    // dots, slashes, hyphens and underscores, are rejoined with wildcards, so
                    // UTM-83_10 becomes %UTM%83%10% and matches text holding these parts in order
                    // with anything between them.
                    string pat = "%" + string.Join("%", crsId.Split('.', '/', '-', '_')) + "%";
                    // The pattern is embedded between double quotes in the SQL text, so any double
                    // quote inside it is doubled to stay part of the literal.
                    pat = pat.Replace("\"", "\"\"");
                    string error = "";
                    // CRS.db in the product database folder is searched on both description and
                    // code; the error text filled by reference is not examined here.
                    DataTable dt = global::braraVia.ADO.SQLite.Select(
                        System.IO.Path.Combine(ScProduct.ScProductDb, "CRS.db"),
                        "select srs from qry_crs where desc like \"" + pat + "\" or code like \"" + pat + "\"",
                        ref error);
                    // Only the first matching row counts; no rows or no table give nil.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        object obj = dt.Rows[0][0];
                        if (obj != null)
                            return obj.ToString();
                    }
                }

            }
            return null;
        }

        //******************************************************

        [LispFunction("selratix_survey_importpoints")]
        public static void LispScSurveyImportPoints(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_survey_importpoints", rb);
            if (rb == null)
            {
                // The helper program is looked up in the product's BIN folder; if the file is
                // missing nothing happens.
                string sClickPath = System.IO.Path.Combine(ScProduct.GetDir("BIN"), "EG_Imppoints.exe");
                if (System.IO.File.Exists(sClickPath))
                {
                    System.Diagnostics.Process.Start(sClickPath);
                    // After the process is started, this window title is passed to
                    // Windows.WindowToTop.
                    Windows.WindowToTop("Punktimport");
                }
            }
        }

        //******************************************************

        [LispFunction("selratix_survey_exportpointstosqlite")]
        public static bool LispSQLiteExportPoints(ResultBuffer rb)
        {
            ScFunctions.WriteLog("selratix_survey_exportpointstosqlite", rb);
            // Without arguments there is nothing to export and the method returns false.
            if (rb != null)
            {
                int nStart = 0;
                string sTable = null;
                TypedValue[] tvs = rb.AsArray();
                // An optional leading text names the target table and parsing starts after it;
                // without one the table name stays null when passed to ExportPoints.
                if (tvs[0].TypeCode == (int)LispDataType.Text)
                {
                    sTable = tvs[0].Value.ToString();
                    nStart = 1;
                }
                DataRecords records = new DataRecords();
                DataRecord record = null;
                Dictionary<int, double[]> points = null;

                // The parser tracks list depth: level 1 is the outer list, level 2 one record,
                // level 3 one field written as (key . value) or (key (n x y z) ...), level 4 one
                // point. key and val hold the field in progress, points the point table of the
                // current field.
                int tvcnt = tvs.Length; int level = 0; string key = null; object val = null;
                for (int j = nStart; j < tvcnt; j++)
                {
                    TypedValue tv = tvs[j];
                    switch (tv.TypeCode)
                    {
                        case (short)LispDataType.ListBegin:
                            level++;
                            // Entering depth 2 starts a record, depth 3 clears the field in
                            // progress, and depth 4 creates the point table only if the field has
                            // none yet.
                            if (level == 2)
                                record = new DataRecord();
                            else
                                if (level == 3)
                                {
                                    key = null; val = null;
                                }
                                else
                                    if (level == 4)
                                        if (points == null)
                                            points = new Dictionary<int, double[]>();
                            break;
                        // A dotted pair arrives as ListBegin, its items, then a DottedPair code in
                        // place of ListEnd, so the depth drops here and the finished key and value
                        // go into the record.
                        case (short)LispDataType.DottedPair:
                            level--;
                            if (level == 2 && key != null)
                                if (record != null)
                                {
                                    record.Add(key, val);
                                    key = null; val = null;
                                }
                            break;
                        case (short)LispDataType.ListEnd:
                            level--;
                            // Closing the outer list ends parsing even if more values follow.
                            if (level == 0)
                                goto BreakPos;
                            // Closing a record keeps it only if it got at least one field; an
                            // empty record is dropped.
                            if (record != null && level == 1)
                            {
                                if (record.Count > 0) records.Add(record);
                                record = null;
                            }
                            else if (record != null && level == 2 && points != null)
                            {
                                // Closing a field with points stores the whole point table under
                                // its key and resets the field; an empty table is neither stored
                                // nor reset.
                                if (points.Count > 0)
                                {
                                    record.Add(key, points);
                                    key = null; val = null; points = null;
                                }
                            }
                            else
                                if (record != null && level == 3 && points != null)
                                {
                                    // Closing one point list gives the field a value, so later
                                    // plain values in that field are ignored.
                                    if (points.Count > 0)
                                        val = points;
                                }
                            break;
                        default:
                            if (key == null && val == null && tv.TypeCode == (int)LispDataType.Text)
                            {
                                // The first text seen while no field is in progress becomes the
                                // key; a following text in the same field becomes its value.
                                key = tv.Value.ToString();
                            }
                            else if (level == 4)
                            {
                                // Within a point list the first item is the point number and the
                                // next three are x, y and z; for example (7 1.0 2.0 3.0) adds 7
                                // with {1.0, 2.0, 3.0}, and j skips the three coordinates. A
                                // number repeated in one field makes Dictionary.Add throw.
                                points.Add(Convert.ToInt32(tv.Value),
                                    new double[] { Convert.ToDouble(tvs[j + 1].Value),
                                        Convert.ToDouble(tvs[j + 2].Value), Convert.ToDouble(tvs[j + 3].Value) });
                                j += 3;
                            }
                            else
                                if (key != null && val == null && (tv.TypeCode == (int)LispDataType.Text
                                || tv.TypeCode == (int)LispDataType.Int16 || tv.TypeCode == (int)LispDataType.Int32
                                || tv.TypeCode == (int)LispDataType.Double || tv.TypeCode == (int)LispDataType.Nil
                                || tv.TypeCode == (int)LispDataType.T_atom))
                                {
                                    // Values are normalised: 16-bit integers widen to int, nil
                                    // becomes null, T becomes true, and text, 32-bit integers and
                                    // reals are kept as they are; other types are skipped.
                                    if (tv.TypeCode == (int)LispDataType.Int16)
                                        val = Convert.ToInt32(tv.Value);
                                    else
                                        if (tv.TypeCode == (int)LispDataType.Nil)
                                            val = null;
                                        else
                                            if (tv.TypeCode == (int)LispDataType.T_atom)
                                                val = true;
                                            else
                                                val = tv.Value;
                                }
                            break;
                    }
                }
            // Export runs only when at least one record was collected and its result is returned;
            // every other path gives false.
            BreakPos:
                if (records != null && records.Count > 0)
                    return global::braraVia.ADO.SQLite.ExportPoints(sTable, records);
            }
            return false;
        }

        //******************************************************

        [LispFunction("clipboard_text_get")]
        public static string LispScClipboardTextGet(ResultBuffer rb)
        {
            ScFunctions.WriteLog("clipboard_text_get", rb);
            // Returns the clipboard text only for the no-argument call.
            if (rb == null)
                return Clipboard.GetText();
            else
                return null;
        }

        //******************************************************

        [LispFunction("clipboard_text_set")]
        public static string LispScClipboardTextSet(ResultBuffer rb)
        {
            ScFunctions.WriteLog("clipboard_text_set", rb);
            string result = null;
            object s = null;
            // Exactly one text argument is copied to the clipboard and echoed back; any other call
            // returns nil and leaves the clipboard alone.
            if (rb.Count() == 1 && (s = rb.GetItemValue(0, LispDataType.Text)) != null)
            {
                result = s.ToString();
                Clipboard.SetText(result);
            }
            return result;
        }

        //******************************************************

        [LispFunction("windows_fontpath")]
        public static string LispScWindowsFontPath(ResultBuffer rb)
        {
            ScFunctions.WriteLog("windows_fontpath", rb);
            // No argument returns the fonts folder; a single text argument is looked up as a font
            // name and its file name is returned; anything else gives nil.
            if (rb == null)
                return Fonts.Path;
            else
            {
                object font;
                if (rb.Count() == 1 && (font = rb.GetItemValue(0, LispDataType.Text)) != null)
                    return Fonts.GetFontFileName(font.ToString());
                else
                    return null;
            }
        }

        //******************************************************

        [LispFunction("windows_fontinstalled")]
        public static bool LispScWindowsFontInstalled(ResultBuffer rb)
        {
            ScFunctions.WriteLog("windows_fontinstalled", rb);
            object font;
            // Exactly one text argument is checked; any other call reports false.
            if (rb.Count() == 1 && (font = rb.GetItemValue(0, LispDataType.Text)) != null)
                return Fonts.IsInstalled(font.ToString());
            else
                return false;
        }

        //******************************************************

        [LispFunction("windows_playsound")]
        public static void LispScWindowsPlaySound(ResultBuffer rb)
        {
            ScFunctions.WriteLog("windows_playsound", rb);
            // Anything other than exactly one argument plays the default beep.
            if (rb.Count() == 1)
            {
                object o;
                if ((o = rb.GetItemValue(0, LispDataType.Text)) != null)
                {
                    // Text keys are matched case-sensitively; unknown text falls back to the beep.
                    switch (o.ToString())
                    {
                        case "OK":
                            System.Media.SystemSounds.Beep.Play();
                            break;
                        case "INFO":
                            System.Media.SystemSounds.Asterisk.Play();
                            break;
                        case "WARNING":
                            System.Media.SystemSounds.Exclamation.Play();
                            break;
                        case "ERROR":
                            System.Media.SystemSounds.Hand.Play();
                            break;
                        case "QUESTION":
                            System.Media.SystemSounds.Question.Play();
                            break;
                        default:    // OK
                            System.Media.SystemSounds.Beep.Play();
                            break;
                    }
                }
                else if ((o = rb.GetItemValue(0, LispDataType.Int16)) != null)
                {
                    // Numeric codes use their own order: 1 exclamation, 2 asterisk, 3 question, 4
                    // hand, anything else the beep, so the number 1 plays a warning sound rather
                    // than the OK beep.
                    switch (Convert.ToInt16(o))
                    {
                        case 1:
                            System.Media.SystemSounds.Exclamation.Play();
                            break;
                        case 2:
                            System.Media.SystemSounds.Asterisk.Play();
                            break;
                        case 3:
                            System.Media.SystemSounds.Question.Play();
                            break;
                        case 4:
                            System.Media.SystemSounds.Hand.Play();
                            break;
                        default:    // OK
                            System.Media.SystemSounds.Beep.Play();
                            break;
                    }
                }
                else
                    System.Media.SystemSounds.Beep.Play();
            }
            else
                System.Media.SystemSounds.Beep.Play();
        }

        //******************************************************

        [LispFunction("windows_navigatetourl")]
        public static bool LispScWindowsNavigateToUrl(ResultBuffer rb)
        {
            ScFunctions.WriteLog("windows_navigatetourl", rb);
            // Only a single text argument is opened; everything else returns false without calling
            // OpenURL.
            if (rb == null)
                return false;
            else
            {
                TypedValue[] tvs = rb.AsArray();
                if (tvs.Length == 1 && tvs[0].TypeCode == (short)LispDataType.Text)
                    return Windows.OpenURL(tvs[0].Value.ToString());
                else
                    return false;
            }
        }

        //******************************************************

        [LispFunction("windows_newguid")]
        public static string LispScWindowsNewGUID(ResultBuffer rb)
        {
            ScFunctions.WriteLog("windows_newguid", rb);
            // With no argument a fresh GUID in its default hyphenated 36-character form is
            // returned; arguments give nil.
            if (rb == null)
                return Guid.NewGuid().ToString();
            else
                return null;
        }

        //******************************************************

    }
}
