/*
 * Makes the object manager, object profiles, XPlan lookups, projects and product settings callable
 * from AutoCAD LISP, with one static method per LISP function name. Each method receives the LISP
 * arguments as a ResultBuffer. A null buffer is the call with no arguments and is mostly the query
 * or default form. One or two text arguments usually name a profile ID, or fall back to
 * ObjectProfiles.ActiveProfileID. Answers go back as strings, booleans, integers or ResultBuffers,
 * which are often association lists built from TypedValueCollection dotted pairs. Most methods log
 * the call with WriteLog first, and a few wrap their work in ProtocolInit and ProtocolPrint.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.SelraTix;
using braraVia.ADO;
using braraVia.Forms;
using braraVia.Properties;
using System.IO;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {

        #region selratix_objmanager_root

        /// <summary>
        /// Gibt für ein Objekt das erste übergeordnete Objekt zurück, das eine eigenständige Datenbanktabelle besitzt.
        /// 
        /// Die Profilspezifische Information über die die Parent-Child-Beziehung der Objekte wird in einem 
        /// Config-Feld &lt;disconnectOnInheritate> abgelegt.
        /// 
        /// es muss der normalen Clipkommunikation folgen.
        /// 
        /// (setq pBuffer (append ResultBufferList(list  String(Profilname) String(ObjektID) )))
        /// Return ResultBufferList(list String(ProfilName) String(ObjektID) )
        /// 
        /// </summary>
        /// <param name="rb">Clipkommunikation</param>
        /// <returns></returns>
        [LispFunction("selratix_objmanager_rootitem")]
        public static string LispScObjManagerRootItem(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_rootitem", rb);
            ProtocolInit();
            // The string list is accepted only when it has one or two elements. Three or more
            // strings, or arguments that GetStrings does not return as strings, end in nil without
            // reaching the object manager.
            string[] args = rb.GetStrings(0);
            if (null != args && (args.Length == 1 || args.Length == 2))
            {
                // Empty strings are dropped only after the length check, so ("" "ID") arrives here
                // as one element and is read as an ID under the active profile. A list made only
                // of empty strings leaves args empty and gives nil.
                args = (from sItem in args where !string.IsNullOrEmpty(sItem) select sItem).ToArray();
                // del Leerstrings
                if (args.Length == 0) return null;
                string sProfileID;
                string sID;
                // After filtering, one element is the object ID under the active profile and two
                // elements are profile then ID. For example ("P1" "42") resolves to RootOf("P1",
                // "42").
                if (args.Length == 1)
                {
                    sProfileID = ObjectProfiles.ActiveProfileID;
                    sID = args[0];
                }
                else
                {
                    sProfileID = args[0];
                    sID = args[1];
                }
                // The protocol is printed only after RootOf has run, so the printed record covers
                // the lookup itself.
                string sRoot = ObjectManager.RootOf(sProfileID, sID);
                ProtocolPrint(rb);
                return sRoot;
            }
            return null;
        }
        #endregion

        #region selratix_objmanager_select
        /// <summary>
        /// Öffnet den Dialog ueber ARX
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_objmanager_select")]
        public static ResultBuffer LispScObjManagerSelect(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_select", rb);
            string sProfileId = null;
            string sId = null;
            // No arguments select with the active profile and a null ID. One string is the ID
            // under the active profile, and two strings are profile and ID. Three or more strings
            // leave sProfileId null, so the method returns nil without opening any selection.
            string[] param = rb.GetStrings(0);
            if (null == param)
                sProfileId = ObjectProfiles.ActiveProfileID;
            else
                if (param.Length == 1)
                {
                    sProfileId = ObjectProfiles.ActiveProfileID;
                    sId = param[0];
                }
                else if (param.Length == 2)
                {
                    sProfileId = param[0];
                    sId = param[1];
                }
            if (sProfileId != null)
            {
                // GeometryType._ANY puts no geometry restriction on the selection.
                string[] objectid = ObjectManager.SelectObject(sProfileId, sId, braraVia.SelraTix.GeometryType._ANY);
                // Only a result with exactly two elements is passed back. Its first and second
                // elements become the car and cdr of one dotted pair, and any other length gives
                // nil.
                if (objectid.Length == 2)
                {
                    TypedValueCollection tv = new TypedValueCollection();
                    tv.AddDottedPair(objectid[0], objectid[1]);
                    return tv.ToResultBuffer();
                }
            }
            return null;
        }
        #endregion

        #region selratix_objmanager_template

        [LispFunction("selratix_objmanager_template")]
        public static ResultBuffer LispScObjManagerTemplate(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_template", rb);
            ProtocolInit();
            // Only the call without arguments fetches the template. Any argument skips the lookup
            // and returns nil.
            if (rb == null)
            {
                DataRecord dr = ObjectManager.GetTemplate();
                /* ---------- Log für den Lisp-Entwickler ---------- */
                ProtocolPrint(rb);
                // A template record with no entries is answered with nil rather than an empty
                // list.
                if (dr != null && dr.Count > 0)
                {
                    return dr.CreateResultBuffer();
                }
            }
            return null;
        }
        #endregion 

        #region selratix_objmanager_vacuum

        [LispFunction("selratix_objmanager_vacuum")]
        public static bool LispScObjManagerVacuum(ResultBuffer rb)
        {
            bool ret = false;
            /* rb = nil */
            if (rb == null)
            {
                string sMessage;
                // The message filled in by Vacuum is not passed on. Only the ShowError check below
                // decides the result.
                SQLite.Vacuum(ObjectManager.Database, out sMessage);
                // T is returned only when ShowError yields true for the object manager database.
                // Every other path, including any call with arguments, gives nil.
                if (ShowError("selratix_objmanager_vacuum", ObjectManager.Database)) return true;
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Schaltet die .Net-Schnittstelle ein oder aus
        /// </summary>
        [LispFunction("selratix_objmanager_usedotnet")]
        public static int LispScObjManagerUseDotNet(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_usedotnet", rb);
            int iReturn = -1;
            // With no arguments the current mode is returned as its integer value and nothing is
            // changed.
            if (rb == null)
                return (int)SelraTix.DBServer.UseDotNetForQuery;
            else
                if (rb.AsArray().Length == 1)
                {
                    TypedValue tvalue = rb.AsArray()[0];
                    switch (tvalue.TypeCode)
                    {
                        case (int)LispDataType.Int16:
                            iReturn = Common.Convert.ToInt(tvalue.Value);
                            break;
                        // LISP nil and T become 0 and 1, so (selratix_objmanager_usedotnet T)
                        // selects mode 1 and nil selects mode 0. Any other argument type also
                        // falls back to 0.
                        case (int)LispDataType.Nil:
                            iReturn = 0;
                            break;
                        case (int)LispDataType.T_atom:
                            iReturn = 1;
                            break;
                        default:
                            iReturn = 0;
                            break;
                    }
                    // The double negation means the mode is stored only when the value equals
                    // ActiveXOverLisp, ActiveXDotNet or DbfDotNet (0, 1, 2). Any other value is still returned to
                    // LISP, but the current setting is left as it was.
                    if (!(iReturn != (int)SelraTix.DBServerType.ActiveXOverLisp && iReturn != (int)SelraTix.DBServerType.ActiveXDotNet && iReturn != (int)SelraTix.DBServerType.DbfDotNet))
                        SelraTix.DBServer.UseDotNetForQuery = (SelraTix.DBServerType)iReturn;
                    return iReturn;
                }
                else
                    return -1;
        }

        [LispFunction("selratix_objmanager_xplanid")]
        public static object LispScObjManagerXPlanId(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_xplanid", rb);
            // These defaults fail the check before the lookup, which needs a non-empty profile, a
            // non-empty code and version 3 or 4. Any argument pattern that matches no branch below
            // therefore ends in nil.
            int iVersion = 0;
            string sCode = "";
            string sProfile = "";
            TypedValue[] tvets;
            // Without arguments the user picks an entity. Exact matching limits the pick to
            // polylines, 2D polylines, points and block references, and objects on locked layers
            // may be picked.
            if (rb == null)
            {
                PromptEntityOptions peo;
                PromptEntityResult per;
                peo = new PromptEntityOptions("\nWählen Sie ein SelraTix-Objekt: ");
                peo.AllowNone = true;
                peo.AllowObjectOnLockedLayer = true;
                peo.SetRejectMessage("Ungültiges Objekt!");
                peo.AddAllowedClass(typeof(Polyline), true);
                peo.AddAllowedClass(typeof(Polyline2d), true);
                peo.AddAllowedClass(typeof(DBPoint), true);
                peo.AddAllowedClass(typeof(BlockReference), true);
                per = Docs.CurrentEd.GetEntity(peo);
                // Because AllowNone is set, pressing Enter gives a status other than OK. The
                // defaults then stay in place and the call returns nil.
                if (per.Status == PromptStatus.OK && per.ObjectId != ObjectId.Null)
                {
                    // The XPlanGML settings supply the version whenever the caller gives none.
                    SelraTix.XPlanGMLSettings set = new SelraTix.XPlanGMLSettings();
                    braraVia.SelraTix.ScCode sc = new braraVia.SelraTix.ScObj(per.ObjectId).ScData;
                    sProfile = sc.Prof;
                    sCode = sc.Code;
                    iVersion = (int)set.Version;
                }
            }
            else
            {
                // The accepted forms are (ename), ("code"), ("prof" "code"), ("code" version),
                // (ename version) and ("prof" "code" version). A text code alone is read under the
                // active profile, and an entity supplies profile and code from its own data.
                tvets = rb.AsArray();
                ObjectId oid;
                if (tvets.Length == 1)
                {
                    SelraTix.XPlanGMLSettings set = new SelraTix.XPlanGMLSettings();
                    // LispDataType.ObjectId is an entity name passed from LISP. Its profile and
                    // code are read from the object's stored data.
                    if (tvets[0].TypeCode == (int)LispDataType.ObjectId)
                    {
                        oid = (ObjectId)tvets[0].Value;
                        braraVia.SelraTix.ScCode sc = new braraVia.SelraTix.ScObj(oid).ScData;
                        sProfile = sc.Prof;
                        sCode = sc.Code;
                        iVersion = (int)set.Version;
                    }
                    else
                        if (tvets[0].TypeCode == (int)LispDataType.Text)
                        {
                            sProfile = braraVia.SelraTix.ObjectProfiles.ActiveProfileID;
                            sCode = tvets[0].Value.ToString();
                            iVersion = (int)set.Version;
                        }
                }
                else if (tvets.Length == 2)
                {
                    if (tvets[0].TypeCode == (int)LispDataType.Text && tvets[1].TypeCode == (int)LispDataType.Text)
                    {
                        SelraTix.XPlanGMLSettings set = new SelraTix.XPlanGMLSettings();
                        sProfile = tvets[0].Value.ToString();
                        sCode = tvets[1].Value.ToString();
                        iVersion = (int)set.Version;
                    }
                    else if (tvets[0].TypeCode == (int)LispDataType.Text && (tvets[1].TypeCode == (int)LispDataType.Int16 || tvets[1].TypeCode == (int)LispDataType.Int32))
                    {
                        sProfile = braraVia.SelraTix.ObjectProfiles.ActiveProfileID;
                        sCode = tvets[0].Value.ToString();
                        iVersion = Common.Convert.ToInt(tvets[1].Value);
                    }
                    else if (tvets[0].TypeCode == (int)LispDataType.ObjectId && (tvets[1].TypeCode == (int)LispDataType.Int16 || tvets[1].TypeCode == (int)LispDataType.Int32))
                    {
                        oid = (ObjectId)tvets[0].Value;
                        braraVia.SelraTix.ScCode sc = new braraVia.SelraTix.ScObj(oid).ScData;
                        sProfile = sc.Prof;
                        sCode = sc.Code;
                        iVersion = Common.Convert.ToInt(tvets[1].Value);
                    }
                }
                else if (tvets.Length == 3)
                {
                    if (tvets[0].TypeCode == (int)LispDataType.Text && tvets[1].TypeCode == (int)LispDataType.Text && (tvets[2].TypeCode == (int)LispDataType.Int16 || tvets[2].TypeCode == (int)LispDataType.Int32))
                    {
                        sProfile = tvets[0].Value.ToString();
                        sCode = tvets[1].Value.ToString();
                        iVersion = Common.Convert.ToInt(tvets[2].Value);
                    }
                }
                else return null;
            }

            // Only versions 3 and 4 are supported. For example, ("P1" "C7" 5) passes the text
            // checks but ends in nil here.
            if (sProfile != "" && sCode != "" && (iVersion == 3 || iVersion == 4))
            {
                SelraTix.ScObjDataXPlan data = SelraTix.ScObjDataXPlan.GetData(sProfile, sCode);
                rb = new ResultBuffer();
                // The answer is one association list with six dotted pairs. VALID and MITSYMB are
                // 1 or 0, FLAECHE is the topology converted by GeometryTypeReader.ToInt, and
                // CASE_ID is the Version3Id or Version4Id that matches the chosen version.
                rb.BeginList();
                rb.AddDottedPair("PROF", sProfile);
                rb.AddDottedPair("CODE", sCode);
                rb.AddDottedPair("VALID", data.ValidationState == SelraTix.ScDataState.OK ? 1 : 0);
                rb.AddDottedPair("FLAECHE", SelraTix.GeometryTypeReader.ToInt(data.Topology));
                rb.AddDottedPair("MITSYMB", data.HasSymbol ? 1 : 0);
                rb.AddDottedPair("CASE_ID", iVersion == 3 ? data.Version3Id : data.Version4Id);
                rb.EndList();
                return rb;
            }
            else
                return null;

        }

        [LispFunction("selratix_objmanager_xplanreset")]
        public static object LispScObjManagerXPlanReset(ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_xplanreset", rb);
            // Only the call without arguments resets the XPlan data. Every form returns nil, so
            // the result cannot report success.
            if (rb == null)
                SelraTix.ScObjDataXPlan.Reset();
            return null;
        }

        #region selratix_objprof_currentid
        /// <summary>
        /// ID des aktuell verwendeten Profils schreiben bzw. abfragen
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_currentid")]
        public static string LispScObjprofCurrentId(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_currentid", rb);
            // With no arguments this is a plain query of the active profile ID.
            if (rb == null)
            {
                return ObjectProfiles.ActiveProfileID;
            }
            else
            {
                if (rb.Count() == 1)
                {
                    object profile;
                    // A non-text argument makes GetItemValue yield null, which gives nil and
                    // leaves the active profile unchanged.
                    if ((profile = rb.GetItemValue(0, LispDataType.Text)) != null)
                    {
                        string _ID = profile.ToString();
                        // An empty ID or an ID that ObjectProfiles.Exists rejects returns nil
                        // without activating anything.
                        if ((_ID != "") && ObjectProfiles.Exists(_ID))
                        {
                            // Activate is called only when the profile actually changes. Naming
                            // the profile that is already active just returns its ID.
                            if (ObjectProfiles.ActiveProfileID != profile.ToString())
                                ObjectProfiles.Activate(profile.ToString());
                            return ObjectProfiles.ActiveProfileID;
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        #region selratix_objprof_desc
        [LispFunction("selratix_objprof_desc")]
        public static string LispScObjprofDesc(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_desc", rb);
            if (rb == null)
            {
                // With no active profile the answer is nil instead of a description.
                return ObjectProfiles.ActiveProfile == null ? null : ObjectProfiles.ActiveProfile.Desc;
            }
            else if (rb.Count() == 1)
            {
                // A non-text argument makes GetItemValue yield null, which gives nil.
                object oProfId = rb.GetItemValue(0, LispDataType.Text);
                ObjectProfile oprof = oProfId == null ? null : ObjectProfiles.Installed[oProfId.ToString()];
                if (oprof != null)
                {
                    return oprof.Desc;
                }
            }
            return null;
        }
        #endregion

        #region selratix_objprof_exists
        /// <summary>
        /// Test, ob ein ObjektTyp-Profil mit der ID existiert
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_exists")]
        public static bool LispScObjprofExist(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_exists", rb);
            object oProfId = rb.GetItemValue(0, LispDataType.Text);
            // The answer is true only for exactly one text argument that names an existing
            // profile. A missing or non-text argument gives false.
            return rb.Count() == 1 && oProfId != null && ObjectProfiles.Exists((string)oProfId);
        }
        #endregion

        #region selratix_objprof_fieldlist
        /// <summary>
        /// (selratix_objprof_fieldlist) -> (("OV_TYP" "SYMBOL" "Symbol" :ov_char 20)
        ///                                  ("OV_TEMPLATE" "VARIANT" "WinPlan" :ov_variant)  
        ///                                  ("OV_LAYER" "CHAR" "ABC" :ov_char 30)  
        ///                                  ("OV_NODETYPE" "CHAR" "Netzbezug" :ov_char 20))
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_fieldlist")]
        public static ResultBuffer LispScObjprofFieldList(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_fieldlist", rb);
            ProtocolInit();
            /* rb = nil */
            if (rb == null)
            {
                // The field description list comes from ObjectManager.FieldInfo and has the shape
                // shown in the summary. Any argument returns nil and skips the lookup.
                ResultBuffer objprofFields= ObjectManager.FieldInfo().CreateResultBuffer();
                /* ---------- Log für den Lisp-Entwickler ---------- */
                ProtocolPrint(rb);
                return objprofFields;
            }
            return null;
        }


        /// <summary>
        /// <para>Liste aller in der Projektdatenbank verwendeten Feldnamen</para>
        /// <para>(selratix_objprof_fieldnames) -> ReturnBuffer (LispDataType.Text)</para>
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_fieldnames")]
        public static ResultBuffer LispScObjprofFieldNames(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_fieldnames", rb);
            if (rb == null)
            {
                // Only the call without arguments lists the field names. Any argument gives nil.
                return ObjectProfiles.FieldNames.CreateResultBuffer();
            }
            return null;
        }
        #endregion

        #region selratix_objprof_list

        [LispFunction("selratix_objprof_list")]
        public static ResultBuffer LispScObjprofList(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_list", rb);

            string[] objprofFilter = null;

            if (rb == null)
            {
                var tv = new TypedValueCollection {{LispDataType.ListBegin}};

                // Sorting happens before the loop, so the (ID . Name) pairs come back ordered by
                // profile name.
                ObjectProfiles.Installed.SortByName();
                foreach (ObjectProfile objprof in ObjectProfiles.Installed)
                {
                    tv.AddDottedPair(objprof.ID, objprof.Name);
                }
                tv.AddListEnd();

                return tv.ToResultBuffer();
            }
            // With arguments, the string list serves as a filter. Empty strings are dropped before
            // it goes to GetRecordsets, and the filtered records are returned as one ResultBuffer.
            if ((objprofFilter = rb.GetStrings(0)) != null)
            {
                return ObjectProfiles.Installed.GetRecordsets((from sItem in objprofFilter where !string.IsNullOrEmpty(sItem) select sItem).ToArray()).CreateResultBuffer();
            }
            return null;
        }
        #endregion

        #region selratix_objprof_login

        /// <summary>
        /// <para>Login auf ein benötigtes Editierpaket (entweder über einen Abfragedialog oder direkt über Profil</para>
        /// <para>Bei Erfolg: True / Bei Nichterfolg: False</para>
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_login")]
        public static bool LispScObjProfLogin(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_login", rb);
            // Only the call without arguments runs the login and returns its result. Any argument
            // returns false without trying.
            if (rb == null) return OVPassword.Login();
            return false;
        }
        #endregion

        #region selratix_objprof_name

        /// <summary>
        /// <para>Der Objektname des mit der Projektdatenbank verknüpften ObjektTyp Profil für Anzeigezwecke</para>
        /// <para>(selratix_objprof_name) -> String / (selratix_objprof_name "ID") -> String</para>
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_objprof_name")]
        public static string LispScObjprofName(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_name", rb);
            if (rb == null)
            {
                // With no arguments the display name of the active profile is returned.
                return ObjectProfiles.ActiveProfileName;
            }
            if (rb.Count() == 1)
            {
                // A single argument is read as a profile ID, and an ID the installed list does not
                // resolve gives nil. Two or more arguments also give nil.
                ObjectProfile oprof = ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                if (oprof != null)
                {
                    return oprof.Name;
                }
            }
            return null;
        }
        #endregion

        #region selratix_objprof_password

        [LispFunction("selratix_objprof_password")]
        public static string LispScObjprofPassword(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_password", rb);
            // With no arguments the stored password is returned.
            if (rb == null) return OVPassword.Get();

            TypedValue[] tv = rb.AsArray();
            // A text argument sets that password, and nil sets the empty string. The password is
            // echoed back only when OVPassword.Set reports success; otherwise the answer is nil.
            if (tv.Length == 1 && (tv[0].TypeCode == (int)LispDataType.Text || tv[0].TypeCode == (int)LispDataType.Nil))
            {
                string pw;
                if (tv[0].TypeCode == (int) LispDataType.Text)
                    pw = tv[0].Value.ToString();
                else
                    pw = "";
                return OVPassword.Set(pw) ? pw : null;
            }
            // T asks OVPassword.New for a password and returns its result. Any other argument
            // type, or more than one argument, gives nil.
            if (tv.Length == 1 && tv[0].TypeCode == (int)LispDataType.T_atom)
                return OVPassword.New();

            return null;
        }
        #endregion

        #region selratix_objprof_previewpath

        /// <summary>
        /// <para>Previewverzeichnis zu einem Objektprofil</para>
        /// <para>(selratix_objprof_previewpath) -> String bzw. nil wenn Verzeichnis nicht vorhanden</para>
        /// <para>(selratix_objprof_previewpath TEXT) -> String bzw. nil Pfad</para>
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_previewpath")]
        public static string LispScObjprofPreviewPath(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_previewpath", rb);
            if (rb == null)
            {
                // With no arguments, a missing product data path or a missing active profile gives
                // nil before PreviewFolder is read.
                if (string.IsNullOrEmpty(ScProduct.ScProductDataPath) || ObjectProfiles.ActiveProfile == null)
                    return null;
                return ObjectProfiles.ActiveProfile.PreviewFolder;
            }
            // The lookup by ID runs only when at least one profile is installed and exactly one
            // argument is given.
            if (rb.Count() == 1 && ObjectProfiles.Installed.Count > 0)
            {
                ObjectProfile oprof = ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                if (oprof != null)
                {
                    return oprof.PreviewFolder;
                }
            }
            return null;
        }
        #endregion

        #region selratix_objprof_props

        /// <summary>
        /// ObjektTyp-Profil eines Profils zurückgeben
        /// </summary>
        /// <param name="rb"></param>
        /// <returns>
        ///     <para>Resultbuffer: ((NAME "s") (ID "s") (DESC "") (NUMBER "") (LEG1 "s") (LEG2 "s") (WERT1 "") (WERT2 "") (WERT3 ""))</para>
        ///     <para>(selratix_objprof_props)      | Aktuelles Profil</para>
        ///     <para>(selratix_objprof_props ID)   | Profil mit ID</para>
        ///</returns>
        [LispFunction("selratix_objprof_props")]
        public static ResultBuffer LispScObjprofProperties(ResultBuffer rb)  
        {
            WriteLog("selratix_objprof_props", rb);
            ObjectProfile oProfile = null;
            // With no arguments the active profile is used, and one argument is read as a profile
            // ID. More arguments leave oProfile null, which gives nil.
            if (rb == null)
                oProfile = ObjectProfiles.ActiveProfile;
            else if (rb.Count() == 1)
                oProfile = ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
            if (oProfile != null)
            {
                // The association list always has the same nine keys in the same order, so LISP
                // code can rely on the position of each key as well as its name.
                TypedValueCollection tv = new TypedValueCollection { { LispDataType.ListBegin } };
                tv.AddDottedPair("NAME", oProfile.Name);
                tv.AddDottedPair("ID", oProfile.ID);
                tv.AddDottedPair("DESC", oProfile.Desc);
                tv.AddDottedPair("NUMBER", oProfile.Number);
                tv.AddDottedPair("LEG1", oProfile.Leg1);
                tv.AddDottedPair("LEG2", oProfile.Leg2);
                tv.AddDottedPair("WERT1", oProfile.Wert1);
                tv.AddDottedPair("WERT2", oProfile.Wert2);
                tv.AddDottedPair("WERT3", oProfile.Wert3);
                tv.AddListEnd();
                return tv.ToResultBuffer();
            }
            return null;
        }
        #endregion

        #region selratix_objprof_rebuildlist

        [LispFunction("selratix_objprof_rebuildlist")]
        public static bool LispScObjprofRebuildList(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_rebuildlist", rb);
            // The list is rebuilt only for the call without arguments, and that call always
            // returns true. Any argument returns false without rebuilding.
            if (rb == null)
            {
                ObjectProfiles.Installed.Rebuild();
                return true;
            }
            return false;
        }
        #endregion

        #region selratix_objprof_select
        /// <summary>
        /// ObjektTyp-Profil auswählen
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_select")]
        public static string LispScObjprofSelect(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_select", rb);
            ObjectProfile sel = null;
            if (rb == null)
            {
                // With no arguments the active profile goes to Select with false as the second
                // argument.
                sel = ObjectProfiles.Select(ObjectProfiles.ActiveProfile, false, null);
            }
            else
            {

                // The first argument decides the form. T passes true with the active profile, and
                // text names a profile. Any other first type returns nil.
                TypedValue[] avals = rb.AsArray();
                var tv = avals[0];

                if (tv.TypeCode == (int)LispDataType.T_atom)
                {
                    sel = ObjectProfiles.Select(ObjectProfiles.ActiveProfile, true, null);
                }
                else if (tv.TypeCode == (int)LispDataType.Text)
                {
                    string sprofile = tv.Value.ToString();
                    bool bForceNew = false;
                    // An optional second argument of T passes true, and any other second value
                    // passes false. Three or more arguments return nil before Select runs.
                    if (avals.Length == 2)
                    {
                        tv = avals[1];
                        if (tv.TypeCode == (int)LispDataType.T_atom)
                            bForceNew = true;
                    }
                    else if (avals.Length > 2)
                        return null;
                    // The named profile is looked up in the installed list and handed to Select.
                    // The answer is the ID of the profile Select returns, or nil when it returns
                    // none.
                    ObjectProfile oprof = ObjectProfiles.Installed[sprofile];
                    sel = ObjectProfiles.Select(oprof, bForceNew, null);
                }
                else return null;
            }
            return sel == null ? null : sel.ID;
        }
        #endregion

        #region selratix_objprof_standardprofile
        /// <summary>
        /// Profilobjekt standardmaessig
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_objprof_standardprofile")]
        public static object LispScObjprofStandard(ResultBuffer rb)
        {
            if (rb == null)
            {
                // With no arguments every entry of StandardProfiles comes back as a (key . value)
                // pair in one list.
                TypedValueCollection tv = new TypedValueCollection() {{LispDataType.ListBegin}};
                foreach (var keyval in ObjectProfiles.StandardProfiles)
                    tv.AddDottedPair(keyval.Key, keyval.Value);
                tv.AddListEnd();
                return tv.ToResultBuffer();
            }

            TypedValue[] args = rb.AsArray();
            // One text key returns its value. An unknown key, a non-text argument or more
            // arguments give nil.
            if (args.Length == 1 && args[0].TypeCode == (int) LispDataType.Text)
            {
                var key = args[0].Value.ToString();
                if (ObjectProfiles.StandardProfiles.ContainsKey(key))
                    return ObjectProfiles.StandardProfiles[key];
            }

            return null;
        }
        #endregion

        [LispFunction("selratix_objprof_tablename")]
        public static string LispScObjprofTableName(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_tablename", rb);
            if (rb == null)
            {
                // With no arguments the table of the active profile is returned. One argument
                // names a profile; an unresolved ID or more arguments give nil.
                return SelraTix.ObjectProfiles.ActiveProfileTable;
            }
            else
            {
                if (rb.Count() == 1)
                {
                    SelraTix.ObjectProfile prof = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                    if (prof != null)
                        return prof.Table;
                    else
                        return null;
                }
                else
                    return null;
            }
        }

        [LispFunction("selratix_objprof_tablefile")]
        public static string LispScObjprofTableFile(ResultBuffer rb)
        {
            WriteLog("selratix_objprof_tablefile", rb);
            // With no arguments the full path of the active profile is returned. One argument
            // names a profile; an unresolved ID or more arguments give nil.
            if (rb == null)
                return SelraTix.ObjectProfiles.ActiveProfile.FullPath;
            else
                if (rb.Count() == 1)
                {
                    SelraTix.ObjectProfile prof = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0, LispDataType.Text).ToString()];
                    if (prof != null)
                        return prof.FullPath;
                    else
                        return null;
                }
                else
                    return null;
        }

        #region ProjectFolders verteilt an 6 ResultBuffers

        /// <summary>
        /// Builds the association list of six folder keys shared by selratix_project_folders and
        /// selratix_project_tabpagenames. The keys map, in order, to the drawing, base data,
        /// documentation, procedure, JPG/PDF and plot folders of the given ProjectFolders.
        /// </summary>
        private static TypedValueCollection ProjectFolders(braraVia.SelraTix.ProjectFolders oFolders)
        {
            TypedValueCollection tv = new TypedValueCollection() { {LispDataType.ListBegin} };
            tv.AddDottedPair("Z_PFAD", oFolders.Zeichnungen);
            tv.AddDottedPair("R_PFAD", oFolders.Grundlagen);
            tv.AddDottedPair("S_PFAD", oFolders.Dokumentation);
            tv.AddDottedPair("T_PFAD", oFolders.Verfahren);
            tv.AddDottedPair("K_PFAD", oFolders.JPG_PDF);
            tv.AddDottedPair("M_PFAD", oFolders.Plot);
            tv.AddListEnd();
            return tv;
        }


        /// <summary>
        /// Aktuelles Projekt
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_project_getactive")]
        public static string LispScProjectGetActive(ResultBuffer rb)
        {
            WriteLog("selratix_project_getactive", rb);
            // With no arguments the project is found from the path of the current drawing.
            if (rb == null)
                return Projects.ProjectName(Docs.CurrentFile);

            if (rb.Count() == 1)
            {
                // One text argument is used as the path to resolve, and a non-text argument falls
                // back to the current drawing. Two or more arguments give nil.
                object oValue = rb.GetItemValue(0, LispDataType.Text);
                return oValue == null ? Projects.ProjectName(Docs.CurrentFile) : Projects.ProjectName(oValue.ToString());
            }
            return null;
        }


        #endregion

        #region selratix_projects_list
        /// <summary>
        /// alle Projektnamen des aktuellen Produkts zurückgeben
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_projects_list")]
        public static ResultBuffer LispScProjectsList(ResultBuffer rb)
        {
            WriteLog("selratix_projects_list", rb);
            if (rb == null)
            {
                // Only the call without arguments lists the projects. Any argument gives nil.
                return Projects.GetProjects().CreateResultBuffer();
            }
            return null;
        }
        #endregion

        #region selratix_project_folders

        /// <summary>
        /// Gibt alle Projektparameter zurück
	    /// </summary>
	    /// <param name="rb">Clip</param>
        /// <returns></returns>
        [LispFunction("selratix_project_folders")]
        public static ResultBuffer LispScProjectFolders(ResultBuffer rb)
        {
            WriteLog("selratix_project_folders", rb);
            // The first argument is read as text before the count is checked. Three cases follow:
            // a text value names a project, a single non-text argument means the current drawing,
            // and every other case asks Projects.GetProjectFolders(false).
            object oValue = rb.GetItemValue(0, LispDataType.Text);
            string sValue = oValue == null ? null : oValue.ToString();
            if (sValue == null && rb.Count() == 1)
            {
                braraVia.SelraTix.ProjectFolders oFolders = Projects.GetProjectFolders(Projects.ProjectName(Docs.CurrentFile));
                // When the current drawing's project has no folders recorded, a ProjectFolders is
                // built from the drawing file path instead, so the caller still gets all six keys.
                if (oFolders.IsEmpty) oFolders = new braraVia.SelraTix.ProjectFolders(Docs.CurrentFile);
                return ProjectFolders(oFolders).ToResultBuffer();
            }
            if (sValue == null)
            {
                return ProjectFolders(Projects.GetProjectFolders(false)).ToResultBuffer();
            }
            return ProjectFolders(Projects.GetProjectFolders(sValue)).ToResultBuffer();
        }


        #endregion

        #region selratix_project_datafolder
        /// <summary>
        /// Datenordner zum aktuellen Projekt bzw. zu einem Projekt
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_project_datafolder")]
        public static string LispScProjectDataFolder(ResultBuffer rb)
        {
            WriteLog("selratix_project_datafolder", rb);
            // The argument count selects the form. None or a non-text single argument uses the
            // current drawing, one text argument uses that path, and two arguments resolve a
            // drawing folder within a project. Three or more give nil.
            switch (rb.Count())
            {
                case 0:

                    return Projects.GetDrawingDataDir(Docs.CurrentFile);
                case 1:
                {
                    object oValue = rb.GetItemValue(0, LispDataType.Text);
                    return Projects.GetDrawingDataDir(oValue == null ? Docs.CurrentFile : oValue.ToString());
                }
                case 2:
                {
                    object oProjectFolder = rb.GetItemValue(0, LispDataType.Text);
                    object oDrawingFolder = rb.GetItemValue(1, LispDataType.Text);
                    // A non-text first argument falls back to the current drawing file. A non-text
                    // second argument is passed on as null.
                    return Projects.GetProjectFolderByDrawingFolder(
                        oProjectFolder == null ? Docs.CurrentFile : oProjectFolder.ToString(),
                        oDrawingFolder == null ? null : oDrawingFolder.ToString()
                        );
                }
                default:
                    return null;
            }
        }
        #endregion

        #region selratix_project_tabpagenames

        [LispFunction("selratix_project_tabpagenames")]
        public static ResultBuffer LispScProjectTabPageNames(ResultBuffer rb)
        {
            WriteLog("selratix_project_tabpagenames", rb);
            if (rb == null)
            {
                // The same six-key list as selratix_project_folders, but built from
                // Projects.GetProjectFolders(true) instead of false.
                return ProjectFolders(Projects.GetProjectFolders(true)).ToResultBuffer();
            }
            return null;
        }
        #endregion

        #region selratix_product_caption
        /// <summary>
        /// AutoCAD-Titel neu setzen
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_product_caption")]
        public static void LispScProductCaption(ResultBuffer rb)
        {
            WriteLog("selratix_product_caption", rb);
            if (rb == null)
            {
                // The caption is the product name and the main release joined by one space. Any
                // argument leaves the caption unchanged.
                AcadApp.SetAcadCaption(Properties.Version.Name + " " + Properties.Version.MainRelease);
            }
        }
        #endregion

        #region selratix_product_dataonnetwork

        /// <summary>
        /// <para>Produktdatenordner im Netzwerk</para>
        /// <para>(selratix_product_dataonnetwork) -> True / False</para>
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_product_dataonnetwork")]
        public static bool LispScProductDataOnNetwork(ResultBuffer rb)
        {
            WriteLog("selratix_product_dataonnetwork", rb);
            string scProductDataPath;
            // A single text argument is checked in place of the configured product data path.
            if (rb != null && rb.AsArray().Length == 1 && rb.AsArray().First().TypeCode == (short) LispDataType.Text)
                scProductDataPath = rb.AsArray().First().Value.ToString();
            else
                scProductDataPath = ScProduct.ScProductDataPath;

            // A path longer than two characters that begins with two backslashes, such as
            // \\host\share, is taken as network at once, without asking the file system.
            bool isItOnNetwork = scProductDataPath.Length > 2 && scProductDataPath.Substring(0, 2) == "\\\\";

            if (!isItOnNetwork)
            {
                DirectoryInfo di = new DirectoryInfo(scProductDataPath);
                string prodPath = di.Root.FullName;
                // For any other path the drive type decides. A drive letter mapped to a network
                // share reports DriveType.Network and so yields true.
                isItOnNetwork = new DriveInfo(scProductDataPath).DriveType == DriveType.Network;
            }

            return isItOnNetwork;
        }
        #endregion

        #region selratix_product_db
        /// <summary>
        /// Datenbankpfad der Site-Datenbank abrufen
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("selratix_product_db")]
        public static string LispScProductDb(ResultBuffer rb)
        {
            WriteLog("selratix_product_db", rb);
            // Only the call without arguments returns the database path. Any argument gives nil.
            if (rb == null) return ScProduct.ScProductDb;
            return null;
        }
        #endregion

        #region selratix_product_help

        /// <summary>
        /// Das Verzeichnis der Hilfedateien zurückgeben
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_product_help")]
        public static string LispScProductHelp(ResultBuffer rb)
        {
            WriteLog("selratix_product_help", rb);
            // Only the call without arguments returns the help directory. Any argument gives nil.
            if (rb == null) return ScHelp.ScProductHelp;
            return null;
        }
        #endregion

        #region selratix_product_hkcu
        [LispFunction("selratix_product_hkcu")]
        public static string LispScProductHKCU(ResultBuffer rb)
        {
            WriteLog("selratix_product_hkcu", rb);
            // Arguments are ignored. The product registry key is prefixed with the hive name and a
            // backslash.
            return "HKEY_CURRENT_USER\\" + ScProduct.ScProductReg;
        }
        #endregion

        #region selratix_product_hklm
        [LispFunction("selratix_product_hklm")]
        public static string LispScProductHKLM(ResultBuffer rb)
        {
            WriteLog("selratix_product_hklm", rb);
            // Arguments are ignored. The key is the same as in selratix_product_hkcu, but under
            // HKEY_LOCAL_MACHINE.
            return "HKEY_LOCAL_MACHINE\\" + ScProduct.ScProductReg;
        }
        #endregion

        #region selratix_product_inst

        /// <summary>
        /// Programmverzeichnis gemäß registry zurückgeben
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_product_inst")]
        public static string LispScProductInst(ResultBuffer rb)
        {
            WriteLog("selratix_product_inst", rb);
            // The product path is the default answer for no arguments, a non-text argument or more
            // than one argument.
            string value = ScProduct.ScProductPath;
            if (rb != null)
            {
                TypedValue[] args = rb.AsArray();
                if (args.Length == 1)
                {
                    TypedValue sString = args[0];
                    if (sString.TypeCode == (short)LispDataType.Text)
                        value = ScProduct.GetDir(sString.Value.ToString().ToUpper());
                    else
                        return ScProduct.ScProductPath;
                }
                else
                    return ScProduct.ScProductPath;
            }
            return value;
        }
        #endregion

        #region selratix_product_name
        [LispFunction("selratix_product_name")]
        public static string LispScProductName(ResultBuffer rb)
        {
            WriteLog("selratix_product_name", rb);
            // Arguments are ignored and the product name is always returned.
            return Properties.Version.Name;
        }
        #endregion

        #region selratix_product_reg
        [LispFunction("selratix_product_reg")]
        public static string LispScProductReg(ResultBuffer rb)
        {
            WriteLog("selratix_product_reg", rb);
            // Arguments are ignored and the registry key is always returned.
            return ScProduct.ScProductReg;
        }
        #endregion

        #region selratix_product_rel
        /// <summary>
        /// Mainrelease der Anwendung
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_product_rel")]
        public static string LispScProductRelease(ResultBuffer rb)
        {
            WriteLog("selratix_product_rel", rb);
            // Arguments are ignored and the main release is always returned.
            return Properties.Version.MainRelease;
        }
        #endregion

        #region selratix_product_username
        /// <summary>
        /// Username >> HKCU (SelraTix/AutoCAD/USERNAME)
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("selratix_product_username")]
        public static string LispScUsername(ResultBuffer rb)
        {
            WriteLog("selratix_product_username", rb);
            // The login name of the Windows session is the answer whenever the argument is blank
            // or not text. In that case nothing is stored.
            string sUsername = System.Environment.UserName;
            if (rb == null)
            {
                // With no arguments the stored user name from ScProduct is returned, not the
                // Windows login name.
                return ScProduct.ScUserName;
            }

            TypedValue[] args = rb.AsArray();
            var tv = args[0];
            // Only the first argument counts. A non-blank text value is trimmed, stored under the
            // ALLGEMEIN/USERNAME user setting and returned, so "  abc " is saved and answered as
            // "abc".
            if (tv.TypeCode == (int) LispDataType.Text && tv.Value.ToString().Trim().Length > 0)
            {
                sUsername = tv.Value.ToString().Trim();
                ScProduct.SetUserSetting("ALLGEMEIN", "USERNAME", sUsername);
            }
            return sUsername;
        }
        #endregion

        #region selratix_product_version
        [LispFunction("selratix_product_version")]
        public static string LispScProductVersion(ResultBuffer rb)
        {
            WriteLog("selratix_product_version", rb);
            if (rb == null)
            {
                // Only the call without arguments returns the product version. Any argument gives
                // nil.
                return ScProduct.ScProductVersion;
            }
            return null;
        }
        #endregion
    }
}
