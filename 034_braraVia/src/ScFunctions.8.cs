/*
 * Exposes object-manager and object-profile operations to AutoLISP as functions registered through
 * LispFunction, each taking the raw ResultBuffer of Lisp arguments. Every entry point except the
 * standard-profile lookup first records its call with WriteLog. Several then bracket their work
 * between ProtocolInit and ProtocolPrint. Arguments are unpacked, mostly via GetStrings(0) or
 * AsArray, and dispatched to the static SelraTix classes. Results go back to Lisp as strings,
 * booleans or ResultBuffers of dotted pairs. A missing argument list generally means the currently
 * active profile, which is shared static state that selratix_objprof_currentid can switch.
 */
using System;
using System.Data;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using braraVia.AutoCAD;
using braraVia.Common;

namespace braraVia
{
    public partial class ScFunctions : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        #region " Object Manager "

        /// <summary>
        ///  Objekte in der Datenbank umbenennen.
        /// </summary>
        /// <remarks>zu ändernde TABELLE TYPUS neu</remarks>
        [LispFunction("selratix_objmanager_rename")]
        public static bool LispScObjManagerRename(ResultBuffer rb)
        {
            // Logging and protocol setup run before any validation, but ProtocolPrint is reached
            // only when two or three strings were passed.
            WriteLog("selratix_objmanager_rename", rb);
            ProtocolInit();
            string[] sTemp = rb.GetStrings(0);
            // The count is checked before empty strings are filtered out. For ("" "A" "B") the
            // filtered array is ("A" "B"), so the two-string branch runs as FieldPut(null, "A",
            // "TYPUS", "B"). If filtering leaves fewer than two strings, neither branch runs and
            // false is returned.
            if (sTemp != null && (sTemp.Length == 2 || sTemp.Length == 3))
            {
                sTemp = sTemp.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray(); // null und leere Strings raus.

                bool bRet = false;
                // In both branches the field written is always TYPUS and the last string is the
                // new value; only the three-string form fills the first parameter.
                if (sTemp.Length == 2)
                    bRet = braraVia.SelraTix.ObjectManager.FieldPut(null, sTemp[0], "TYPUS", sTemp[1]);
                else if (sTemp.Length == 3)
                    bRet = braraVia.SelraTix.ObjectManager.FieldPut(sTemp[0], sTemp[1], "TYPUS", sTemp[2]);
                ProtocolPrint(rb);
                return bRet;
            }
            else
                return false;
        }

        /// <remarks>liefert SelraTix-Typus</remarks>
        [LispFunction("selratix_objmanager_rootitem")]
        public static string LispScObjManagerRootItem(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_rootitem", rb);
            ProtocolInit();
            string[] sTemp = rb.GetStrings(0);
            // One string is a code looked up in the active profile; two strings are profile and
            // code.
            if (sTemp != null && (sTemp.Length == 1 || sTemp.Length == 2))
            {
                sTemp = sTemp.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray(); // null und leere Strings raus.

                // Reached when every passed string was null or empty, for example a single "".
                // This returns nil without calling ProtocolPrint.
                if (sTemp.Length == 0)
                    return null;
                string sProfile, sCode;
                if (sTemp.Length == 1)
                {
                    sProfile = braraVia.SelraTix.ObjectProfiles.ActiveProfileID;
                    sCode = sTemp[0];
                }
                else
                {
                    sProfile = sTemp[0];
                    sCode = sTemp[1];
                }
                string sRet = braraVia.SelraTix.ObjectManager.RootOf(sProfile, sCode);
                ProtocolPrint(rb);
                return sRet;
            }
            else
                return null;
        }

        /// <summary>
        /// Objekt aus der Karte wählen und Objektprofilnummer sowie Kennzahl zurück liefern.
        /// </summary>
        [LispFunction("selratix_objmanager_select")]
        public static ResultBuffer LispScObjManagerSelect(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_select", rb);
            string sProfile = null;
            string sNumber = null;
            // No ProtocolInit/ProtocolPrint pair here, and empty strings are not filtered. With no
            // strings the active profile is used and the number stays null. Any count other than
            // none, one or two leaves sProfile null, so nil is returned.
            string[] sTemp = rb.GetStrings(0);
            if (sTemp == null)
                sProfile = braraVia.SelraTix.ObjectProfiles.ActiveProfileID;
            else
                if (sTemp.Length == 1)
                {
                    sProfile = braraVia.SelraTix.ObjectProfiles.ActiveProfileID;
                    sNumber = sTemp[0];
                }
                else
                    if (sTemp.Length == 2)
                    {
                        sProfile = sTemp[0];
                        sNumber = sTemp[1];
                    }

            if (sProfile != null)
            {
                // SelectObject is given GeometryType.ALL, so the selection is not restricted to
                // one geometry kind.
                string[] sRes = braraVia.SelraTix.ObjectManager.SelectObject(sProfile, sNumber, braraVia.SelraTix.GeometryType.ALL);
                // Only a two-element result is accepted. It becomes a single dotted pair (first .
                // second), per the summary the profile number and the code; anything else yields
                // nil.
                if (sRes.Length == 2)
                {
                    ResultBuffer rbout = new ResultBuffer();
                    rbout.AddDottedPair(sRes[0], sRes[1]);
                    return rbout;
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Liefert die Feldliste als ResultBuffer.
        /// </summary>
        [LispFunction("selratix_objmanager_template")]
        public static ResultBuffer LispScObjManagerTemplate(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_template", rb);
            ProtocolInit();
            // Any argument makes this return nil; the template is only produced for a call without
            // arguments.
            if (rb == null)
            {
                Common.DataRecord dRecord = SelraTix.ObjectManager.GetTemplate();
                ProtocolPrint(rb);
                // Returns nil rather than an empty list when no template or an empty one comes
                // back.
                return (dRecord != null && dRecord.Count > 0) ? dRecord.CreateResultBuffer() : null;
            }
            else
                return null;
        }

        #endregion

        #region " Object Profiles "

        /// <summary>
        /// Packs the six project folder paths into one Lisp list of dotted pairs under fixed keys
        /// Z_PFAD, R_PFAD, S_PFAD, T_PFAD, K_PFAD and M_PFAD, in that order.
        /// </summary>
        private static ResultBuffer ProjectFoldersAsResultBuffer(SelraTix.ProjectFolders oFolders)
        {
            ResultBuffer rb = new ResultBuffer();
            rb.BeginList();
            rb.AddDottedPair("Z_PFAD", oFolders.Zeichnungen);
            rb.AddDottedPair("R_PFAD", oFolders.Grundlagen);
            rb.AddDottedPair("S_PFAD", oFolders.Dokumentation);
            rb.AddDottedPair("T_PFAD", oFolders.Verfahren);
            rb.AddDottedPair("K_PFAD", oFolders.JPG_PDF);
            rb.AddDottedPair("M_PFAD", oFolders.Plot);
            rb.EndList();
            return rb;
        }

        [LispFunction("selratix_objprof_currentid")]
        public static string LispScObjprofCurrentId(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_currentid", rb);
            object oid;
            if (rb == null)
            {
                return SelraTix.ObjectProfiles.ActiveProfileID;
            }
            else
            {
                // The single argument must be non-empty text naming an installed profile. Anything
                // else, including two arguments, returns nil and leaves the active profile
                // unchanged.
                if (rb.Count() == 1 && (oid = rb.GetItemValue(0, LispDataType.Text)) != null && oid.ToString() != "" && SelraTix.ObjectProfiles.Exists(oid.ToString()))
                {
                    // Activate is only called when the requested profile differs from the active
                    // one. Either way the ID returned is read back from ActiveProfileID after the
                    // switch.
                    if (SelraTix.ObjectProfiles.ActiveProfileID != oid.ToString())
                        SelraTix.ObjectProfiles.Activate(oid.ToString());
                    return SelraTix.ObjectProfiles.ActiveProfileID;
                }
                else return null;
            }
        }

        [LispFunction("selratix_objprof_desc")]
        public static string LispScObjprofDesc(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_desc", rb);
            if (rb == null)
            {
                return braraVia.SelraTix.ObjectProfiles.ActiveProfile.Desc;
            }
            else
            {
                if (rb.Count() == 1)
                {
                    // The argument is looked up by its text value in the Installed collection; an
                    // unknown key that yields null is returned to Lisp as nil.
                    SelraTix.ObjectProfile prof = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                    if (prof != null)
                        return prof.Desc;
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        [LispFunction("selratix_objprof_exists")]
        public static bool LispScObjprofExist(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_exists", rb);
            // The first value is read before the count is checked. True is returned only for
            // exactly one argument whose text names an existing profile.
            object profile = rb.GetItemValue(0, LispDataType.Text);
            return (rb.Count() == 1 && (profile != null && SelraTix.ObjectProfiles.Exists(profile.ToString())) ? true : false);
        }

        [LispFunction("selratix_objprof_fieldlist")]
        public static ResultBuffer LispScObjprofFieldList(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_fieldlist", rb);
            ProtocolInit();
            if (rb == null)
            {
                // FieldInfo is called with null, and its record is converted straight to a
                // ResultBuffer; only a call without arguments gets here.
                ResultBuffer rbout = SelraTix.ObjectManager.FieldInfo(null).CreateResultBuffer();
                ProtocolPrint(rb);
                return rbout;
            }
            else
                return null;
        }

        [LispFunction("selratix_objprof_fieldnames")]
        public static ResultBuffer LispScObjprofFieldNames(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_fieldnames", rb);
            // The field name collection is copied to a list before conversion; any argument yields
            // nil.
            return rb == null ? SelraTix.ObjectProfiles.FieldNames.ToList().CreateResultBuffer() : null;
        }

        /// <summary>
        /// Liefert die Namen aller Objektprofile.
        /// </summary>
        /// <example>
        /// (setq profs (selratix_objprof_list '("KBP" "BPLAN" "ALKIS")))          ... (("KBP" . "Katasterbasisprofil") ("BPLAN" . "Prifilname" oder "") ("ALKIS" . "Profilname" oder ""))
        /// (setq profs (selratix_objprof_list '("KBP" "XYZ" "ALKIS")))            ... (("KBP" . "Katasterbasisprofil") ("XYZ" . "") ("ALKIS" . "Profilname" oder ""))
        /// (setq profs (selratix_objprof_list '("KBP" "XYZ")))                    ... (("KBP" . "Katasterbasisprofil") ("XYZ" . ""))
        /// (setq profs (selratix_objprof_list '("XYZ")))                          ... (("XYZ" . ""))
        /// </example>
        [LispFunction("selratix_objprof_list")]
        public static ResultBuffer LispScObjprofList(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_list", rb);
            ResultBuffer rbout = new ResultBuffer();
            string[] a = null;
            if (rb == null)
            {
                rbout.BeginList();
                // Sorting happens in place on the shared Installed collection, so later iterations
                // elsewhere also see it ordered by name.
                SelraTix.ObjectProfiles.Installed.SortByName();
                foreach (SelraTix.ObjectProfile i in SelraTix.ObjectProfiles.Installed)
                    rbout.AddDottedPair(i.ID, i.Name);
                rbout.EndList();
                return rbout;
            }
            else if ((a = rb.GetStrings(0)) != null)
                return SelraTix.ObjectProfiles.Installed.GetRecordsets(a.Where(sItem => !String.IsNullOrEmpty(sItem))).CreateResultBuffer();
            else
                return null;
        }

        [LispFunction("selratix_objprof_login")]
        public static bool LispScObjProfLogin(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_login", rb);
            // Login is attempted only when no arguments were passed.
            return rb == null ? SelraTix.OVPassword.Login() : false;
        }

        [LispFunction("selratix_objprof_name")]
        public static string LispScObjprofName(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_name", rb);
            if (rb == null)
            {
                return SelraTix.ObjectProfiles.ActiveProfileName;
            }
            else
            {
                if (rb.Count() == 1)
                {
                    SelraTix.ObjectProfile prof = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                    if (prof != null)
                        return prof.Name;
                    else
                        return null;
                }
                else
                    return null;
            }
        }


        [LispFunction("selratix_objprof_password")]
        public static string LispScObjprofPassword(ResultBuffer rb)
        {
            // The argument list is deliberately not passed to the log, so a password given here is
            // not written to it.
            WriteLog("selratix_objprof_password", null);
            if (rb == null)
                return SelraTix.OVPassword.Get();
            else
            {
                TypedValue[] tva = rb.AsArray();
                // A single text argument sets that password; a single nil sets an empty one. In
                // both cases the string set is returned if Set reports success, otherwise nil. For
                // example, "abc" returns "abc" on success.
                if (tva.Length == 1 && (tva[0].TypeCode == (int)LispDataType.Text || tva[0].TypeCode == (int)LispDataType.Nil))
                {
                    string s = tva[0].TypeCode == (int)LispDataType.Text ? tva[0].Value.ToString() : "";
                    return SelraTix.OVPassword.Set(s) ? s : null;
                }
                else if (tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.T_atom)
                    return SelraTix.OVPassword.New();
                else
                    return null;
            }

        }

        [LispFunction("selratix_objprof_previewpath")]
        public static string LispScObjprofPreviewPath(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_previewpath", rb);
            if (rb == null)
                return braraVia.SelraTix.ScProduct.ScProductDataPath + "GFK\\" + SelraTix.ObjectProfiles.ActiveProfile.Number.ToString() + "\\";
            else
                if (rb.Count() == 1)
                {
                    SelraTix.ObjectProfile prof = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                    if (prof != null)
                        return braraVia.SelraTix.ScProduct.ScProductDataPath + "GFK\\" + prof.Number.ToString() + "\\";
                    else
                        return null;
                }
                else
                    return null;
        }

        [LispFunction("selratix_objprof_props")]
        public static ResultBuffer LispScObjprofProperties(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_props", rb);
            // With no arguments the active profile is used, with one argument the named installed
            // profile; any other count leaves prof null and returns nil.
            SelraTix.ObjectProfile prof = null;
            if (rb == null)
                prof = SelraTix.ObjectProfiles.ActiveProfile;
            else
                if (rb.Count() == 1)
                    prof = braraVia.SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
            if (prof != null)
            {
                ResultBuffer rbout = new ResultBuffer();
                // All ten properties are returned as one list of dotted pairs with fixed
                // upper-case keys, so Lisp callers can use assoc on them.
                rbout.BeginList();
                rbout.AddDottedPair("NAME", prof.Name);
                rbout.AddDottedPair("ID", prof.ID);
                rbout.AddDottedPair("DESC", prof.Desc);
                rbout.AddDottedPair("TABLE", prof.Table);
                // NUMBER is the same value that names the preview folder returned by
                // selratix_objprof_previewpath.
                rbout.AddDottedPair("NUMBER", prof.Number);
                rbout.AddDottedPair("LEG1", prof.Leg1);
                rbout.AddDottedPair("LEG2", prof.Leg2);
                rbout.AddDottedPair("WERT1", prof.Wert1);
                rbout.AddDottedPair("WERT2", prof.Wert2);
                rbout.AddDottedPair("WERT3", prof.Wert3);
                rbout.EndList();
                return rbout;
            }
            else
                return null;
        }

        [LispFunction("selratix_objprof_rebuildlist")]
        public static bool LispScObjprofRebuildList(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_rebuildlist", rb);
            if (rb == null)
            {
                // The collection is rebuilt and true returned unconditionally; passing any
                // argument skips the rebuild and returns false.
                SelraTix.ObjectProfiles.Installed.Rebuild();
                return true;
            }
            else
                return false;
        }

        [LispFunction("selratix_objprof_select")]
        public static string LispScObjprofSelect(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_select", rb);
            // Without arguments the selection starts from the active profile with the flag false.
            if (rb == null)
                return SelraTix.ObjectProfiles.Select(SelraTix.ObjectProfiles.ActiveProfileID, false);
            else
            {
                TypedValue[] tva = rb.AsArray();
                TypedValue tv = tva[0];
                // A leading T means the active profile with the flag true; any further elements
                // are ignored in this case.
                if (tv.TypeCode == (int)LispDataType.T_atom)
                    return SelraTix.ObjectProfiles.Select(SelraTix.ObjectProfiles.ActiveProfileID, true);
                else if (tv.TypeCode == (int)LispDataType.Text)
                {
                    string s = tv.Value.ToString();
                    bool bset = false;
                    // An optional second element turns the flag on only if it is T; any other
                    // second value keeps it false. More than two elements returns nil.
                    if (tva.Length == 2)
                    {
                        tv = tva[1];
                        if (tv.TypeCode == (int)LispDataType.T_atom)
                            bset = true;
                    }
                    else if (tva.Length > 2)
                        return null;
                    return SelraTix.ObjectProfiles.Select(s, bset);
                }
                else
                    return null;

            }
        }

        [LispFunction("selratix_objprof_standardprofile")]
        public static object LispScObjprofStandard(ResultBuffer rb)
        {
            // This entry point writes no log entry. Without arguments every standard profile is
            // returned as a (key . value) pair in one list.
            if (rb == null)
            {
                rb = new ResultBuffer();
                rb.BeginList();
                foreach (var item in SelraTix.ObjectProfiles.StandardProfiles)
                    rb.AddDottedPair(item.Key, item.Value);
                rb.EndList();
                return rb;
            }
            else
            {
                TypedValue[] tva = rb.AsArray();
                // A single text argument is used as a key into the Profile_ID section of the
                // standard profiles INF data, and the stored value is returned. Any other argument
                // shape returns nil.
                return tva.Length == 1 && tva[0].TypeCode == (int)LispDataType.Text ? SelraTix.ObjectProfiles.StandardProfilesINFFile["Profile_ID"][tva[0].Value.ToString()] : null;
            }
        }

        [LispFunction("selratix_project_getactive")]
        public static string LispScProjectGetActive(ResultBuffer rb)
        {
            WriteLog("selratix_project_getactive", rb);

            // Without arguments the project name is derived from the file of the current drawing.
            if (rb == null)
                return braraVia.SelraTix.Projects.ProjectName(Docs.CurrentFile);
            else
            {
                if (rb.Count() == 1)
                {
                    object o = rb.GetItemValue(0, LispDataType.Text);
                    // With one argument whose text value comes back null, the current drawing file
                    // is used; otherwise the given string is passed to ProjectName. More arguments
                    // return nil.
                    return o == null ? braraVia.SelraTix.Projects.ProjectName(Docs.CurrentFile) : braraVia.SelraTix.Projects.ProjectName(o.ToString());
                }
                else
                    return null;
            }
        }
        #endregion
    }
}
