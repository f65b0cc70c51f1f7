/*
 * Exposes functions that LISP code in BricsCAD can call, through LispFunctionAttribute, for the
 * SelraTix object manager, object profiles, password handling and project lookup. Each function
 * writes its call and arguments to the log with WriteLog, checks the shape of the incoming
 * ResultBuffer, and passes the work to static SelraTix facades. It then turns the records, strings
 * or flags those facades return into result buffers or plain values for LISP. Many functions wrap
 * their work between ProtocolInit and ProtocolPrint. When no profile ID is given, the active
 * profile ID is used, and a badly shaped argument list makes a function return null or false.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;


using Teigha.DatabaseServices;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.GraphicsSystem;
using Teigha.Runtime.ExceptionExtension;
using Teigha.Colors;

using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using Bricscad.Runtime;
using Bricscad.Windows;

using braraVia;
using braraVia.AutoCAD;
using braraVia.BRX;
using AutoCAD = braraVia.AutoCAD;
using BRX = braraVia.BRX;
using Common = braraVia.Common;
using ADO = braraVia.ADO;
using Win = braraVia.Windows;
using Winf = braraVia.Windows.Forms;
using SelraTix = braraVia.SelraTix;

namespace braraVia
{
    public partial class ScFunctions: IExtensionApplication
    {
        #region SELRATIX OBJECT MANAGER

#pragma warning disable 1591

        /// <summary>
        /// Accepts four argument shapes, tried in order: no argument or one non-nil value; three or
        /// four atoms; atoms followed by one field-name list; and a nested list of codes followed
        /// by a list of fields. If a single argument is nil, it matches none of these shapes, so
        /// the function ends at the final return null.
        /// </summary>
        [LispFunctionAttribute("selratix_objmanager_query")]
        public static ResultBuffer LispScObjManagerQuery(ResultBuffer rb)
        {

            WriteLog("selratix_objmanager_query", rb);

            ProtocolInit();

            object value = null;

            TypedValue[] tvArgs = (rb == null) ? null : rb.AsArray();
            bool bList = rb.ContainsList();

            string[] sFields = null;
            string oProfileID = null;
            string sCodeNr = null;
            string sSelect = null;
            string sWhereField = null;
            string sCaption = null;

            // The argument count is taken here, before the null test on the next branch, and every
            // later branch is chosen by it.
            int iCount = rb.Count();

            // The assignment inside the condition stores the single argument in value, and the
            // branch then reads it as the profile ID. With no arguments, value stays null and the
            // active profile is used.
            if ((rb == null) || ((iCount == 1) && (value = rb.GetItemValue(0)) != null))
            { // if no argument or valid first argument provided

                if (value != null)
                    oProfileID = value.ToString();
                else
                    oProfileID = SelraTix.ObjectProfiles.ActiveProfileID;

                // With this shape, the query always asks for these six fixed fields.
                string[] afields = { "CODE_NR", "TYPUS", "SYMB",
                                       "PARENT_ID", "FLAECHE", "PREVIEW" };

                Common.DataRecords drs = SelraTix.ObjectManager.Query(oProfileID, afields);

                ProtocolPrint(rb);

                if ((drs != null) && (drs.Count > 0))
                {
                    ResultBuffer rbResult = drs.CreateResultBuffer();
                    return rbResult;
                }
                else
                    return null;

            }
            else if (((iCount == 3) || (iCount == 4)) && !bList)
            { // if the arguments are 3 or 4 and no list is present

                // iCount is reused here as the offset of the where-field. For ("CODE_NR" "A12"
                // "TYPUS"), the offset is 0, so the where-field is element 0, the where-value
                // element 1 and the select field element 2. With a leading profile ID, as in ("P1"
                // "CODE_NR" "A12" "TYPUS"), the offset is 1.
                if (iCount == 3)
                {
                    oProfileID = SelraTix.ObjectProfiles.ActiveProfileID;
                    iCount = 0;
                }
                else
                {
                    if ((value = tvArgs.GetItemValue(0)) != null)
                        oProfileID = value.ToString();

                    iCount = 1;
                }

                if ((value = tvArgs.GetItemValue(iCount)) != null)
                    sWhereField = value.ToString();

                if ((value = tvArgs.GetItemValue(iCount + 2)) != null)
                    sSelect = value.ToString();

                // The where-value keeps its Lisp type, but only Text, Int16 or Double values are
                // accepted. Any other type leaves oWhere null, and the check below then returns
                // null.
                TypedValue tvWhere = tvArgs[iCount + 1];

                object oWhere = null;
                if (tvWhere.TypeCode == (int)LispDataType.Text || tvWhere.TypeCode == (int)LispDataType.Int16 || tvWhere.TypeCode == (int)LispDataType.Double)
                    oWhere = tvWhere.Value;

                if ((oProfileID != null) && (sWhereField != null) && (oWhere != null) && (sSelect != null))
                {

                    // String
                    ResultBuffer rbResult =
                        ((object[])SelraTix.ObjectManager.Query(oProfileID, sWhereField, oWhere, sSelect)).CreateResultBuffer();

                    ProtocolPrint(rb);

                    return rbResult;

                }
                else
                    return null;

            }
            else if (bList && (tvArgs[0].TypeCode != (int)LispDataType.ListEnd) && (tvArgs[0].TypeCode != (int)LispDataType.ListBegin) && (iCount > 4))
            { // if the arguments are more than 4 and a list is present

                int iListStart = tvArgs.IndexOfListBegin();

                // Matches the shape (profile (field ...)): text at index 0, the only list opening
                // at index 1, and a list end as the last item. If this block does not return,
                // sWhereField stays null, and the check further down ends in return null.
                if (bList && (iCount >= 4) && (tvArgs[0].TypeCode == (int)LispDataType.Text) && (iListStart == 1) && (tvArgs[tvArgs.Length - 1].TypeCode == (int)LispDataType.ListEnd))
                { // if the first argument is a profile ID and the list start at the second element besides the end and
                    // only one list is provided

                    oProfileID = tvArgs[0].Value.ToString();

                    string[] sNames = tvArgs.GetStrings(1);

                    if (SelraTix.ObjectProfiles.Exists(oProfileID))
                    {
                        // Empty or null field names are removed before the query, so ("" "TYPUS")
                        // queries only TYPUS.
                        sNames = (from string sItem in sNames where !string.IsNullOrEmpty(sItem) select sItem).ToArray();

                        Common.DataRecords drs = SelraTix.ObjectManager.Query(oProfileID, sNames);

                        if ((drs != null) && (drs.Count > 0))
                        {
                            ResultBuffer rbResult = drs.CreateResultBuffer();
                            return rbResult;
                        }
                    }

                }
                else if (iListStart == 2)
                { // if the list starts at the second element - assuming that the profile id is  missing

                    oProfileID = SelraTix.ObjectProfiles.ActiveProfileID;

                    if ((value = tvArgs.GetItemValue(0)) != null)
                        sWhereField = value.ToString();

                }
                else if (iListStart == 3)
                { // if the list starts at the third element and all arguments are provided

                    if ((value = tvArgs.GetItemValue(0)) != null)
                        oProfileID = value.ToString();

                    if ((value = tvArgs.GetItemValue(1)) != null)
                        sWhereField = value.ToString();

                    if ((value = tvArgs.GetItemValue(2)) != null)
                        sCaption = value.ToString();

                }
                else // assume valid arguments are not given
                    return null;

                value = null;
                // The where-value is always the element just before the list start, whichever
                // shape was matched. It is again accepted only as Text, Int16 or Double.
                TypedValue tvWhere = tvArgs[iListStart - 1];

                if (tvWhere.TypeCode == (int)LispDataType.Text || tvWhere.TypeCode == (int)LispDataType.Int16 || tvWhere.TypeCode == (int)LispDataType.Double)
                    value = tvWhere.Value;

                sFields = tvArgs.GetStrings(iListStart);

                if ((oProfileID != null) && (sWhereField != null) && (value != null) && (sFields != null))
                {

                    sFields = (from string sItem in sFields where !string.IsNullOrEmpty(sItem) select sItem).ToArray();

                    Common.DataRecords drs = SelraTix.ObjectManager.Query(oProfileID, sWhereField, value, sFields);

                    ProtocolPrint(rb);

                    if ((drs != null) && (drs.Count > 0))
                    {
                        return drs.CreateResultBuffer();

                    }
                    else
                        return null;

                }
                else
                    return null;

            }
            else if ((iCount > 5) && (tvArgs[0].TypeCode == (int)LispDataType.ListBegin) && (tvArgs[1].TypeCode == (int)LispDataType.ListBegin) && (tvArgs[iCount - 1].TypeCode == (int)LispDataType.ListEnd))
            { // 5 args complete

                SelraTix.ScCodes oCodes = new SelraTix.ScCodes();

                List<string> oSelection = new List<string>();

                // iList is a small state counter. It is 1 inside the outer code list, 2 at the
                // start of a code pair, and 3 after the pair's profile text. It is then set to 4
                // once the code list has closed with at least one code, 5 inside the field list,
                // and 6 after the field list ends.
                int iList = 0;


                short tc_ListBegin = (short)LispDataType.ListBegin;
                short tc_ListEnd = (short)LispDataType.ListEnd;
                short tc_DottedPair = (short)LispDataType.DottedPair;
                short tc_Text = (short)LispDataType.Text;
                short tc_Nil = (short)LispDataType.Nil;

                // oProfileId holds the active profile and is kept apart from oProfileID, which
                // holds the profile of the pair being read. The Nil case below copies the first
                // into the second.
                string oProfileId = SelraTix.ObjectProfiles.ActiveProfileID;

                for (int i = 0; i < iCount; i++)
                {

                    short type = tvArgs[i].TypeCode;

                    if (type == tc_ListBegin)
                    {

                        // Each ListBegin opens a new level and clears the profile and code, so
                        // values never carry over from one pair to the next.
                        iList++;

                        sCodeNr = null;
                        oProfileID = null;

                    }
                    else if (type == tc_DottedPair || type == tc_ListEnd)
                    {
                        // A pair closes either as a dotted pair or as a two-item list. At depth 2,
                        // it is added only when both parts are present, the code is not blank and
                        // the same profile/code combination is not already in oCodes, so
                        // duplicates are dropped.
                        if (iList == 2)
                        { // check for valid code from query

                            if (oProfileID != null && sCodeNr != null && sCodeNr.Trim() != "" && !oCodes.Contains(oProfileID, sCodeNr))
                                oCodes.Add(new SelraTix.ScCode(oProfileID, sCodeNr));
                        }

                        iList--;

                        // Trace: when the outer code list closes, iList goes from 1 to 0 and is
                        // lifted to 4 if any code was collected. The field list then opens at 5,
                        // and when it closes, iList drops to 4 and is set to 6. If no code was
                        // collected, iList stays at 0, the field list is never read, and
                        // oCodes.Count is 0 at the end, so the result is null.
                        if (iList == 0 && type == tc_ListEnd && oCodes.Count > 0)
                            iList = 4;                                                          // query was successful

                        else if (iList == 4)
                            iList = 6;                                                          // query was successful

                    }
                    else if (iList == 2 && type == tc_Nil)
                    {                                                                    // takes the parentid (second argument) for the current profileid
                        // A nil in place of the profile, as in (nil . "A12"), takes the active
                        // profile and moves to state 3, so the next text is read as the code.
                        oProfileID = oProfileId;
                        iList++;

                    }
                    else if (type == tc_Text)
                    {    // expect 3 text arguments

                        // Text at state 2 is a profile and at state 3 a code, and reading the code
                        // returns the state to 2 for the closing marker. Text at state 5 is a
                        // field name. Text at any other state is ignored.
                        if (iList == 2)
                        {
                            oProfileID = tvArgs[i].Value.ToString().Trim();
                            iList++;
                        }
                        else if (iList == 3)
                        {
                            sCodeNr = tvArgs[i].Value.ToString().Trim();
                            iList--;
                        }
                        else if (iList == 5)
                        {
                            string sSelection = tvArgs[i].Value.ToString().Trim();
                            if (sSelection != "")                       // ignores empty strings
                                oSelection.Add(sSelection);
                        }

                    }
                    else
                        return null;   // quit if no valid arglist is provided

                }

                if (oCodes.Count > 0)
                {
                    oCodes.Sort();                                         // sort argument array by profile id and field name

                    Common.DataRecords drs = SelraTix.ObjectManager.Query(oCodes, oSelection);

                    ProtocolPrint(rb);

                    if ((drs != null) && (drs.Count > 0))
                    {
                        // Builds a list that holds one list per record. Each record list starts
                        // with a key made by ScCode.GetComb from UNIQUEID and CODE_NR, followed by
                        // a dotted pair for every field, with the value converted to a string.
                        TypedValueCollection tvResult = new TypedValueCollection();

                        tvResult.AddListBegin();

                        foreach (Common.DataRecord x in drs)
                        {

                            tvResult.AddListBegin();
                            tvResult.Add(SelraTix.ScCode.GetComb(x["UNIQUEID"].ToString(), x["CODE_NR"].ToString()).ToTypedValue());          // ID + ScCode as key 
                            foreach (KeyValuePair<string, object> item in x)
                                tvResult.AddDottedPair(item.Key, Common.Convert.ToString(item.Value, false));
                            tvResult.AddListEnd();

                        }

                        tvResult.AddListEnd();

                        return tvResult.ToResultBuffer();

                    }
                    else
                        return null;

                }

            }

            return null;

        }

        /// <summary>
        /// Sets the TYPUS field of one object to a new value. It takes (code newvalue) for a null
        /// profile or (profile code newvalue), and returns what FieldPut reports.
        /// </summary>
        [LispFunctionAttribute("selratix_objmanager_rename")]
        public static bool LispScObjManagerRename(ResultBuffer rb)
        {

            WriteLog("selratix_objmanager_rename", rb);

            ProtocolInit();
            string[] sNames = rb.GetStrings(0);

            if ((sNames != null) && ((sNames.Length == 2) || (sNames.Length == 3)))
            {
                // Empty strings are removed after the length check. So ("P1" "" "X") has three
                // items at first but then only two, and is handled as code "P1" with new value
                // "X".
                sNames = (from string sItem in sNames where !string.IsNullOrEmpty(sItem) select sItem).ToArray();

                bool bReturn = false;
                if (sNames.Length == 2)
                    bReturn = SelraTix.ObjectManager.FieldPut(null, sNames[0], "TYPUS", sNames[1]);
                else if (sNames.Length == 3)
                    bReturn = SelraTix.ObjectManager.FieldPut(sNames[0], sNames[1], "TYPUS", sNames[2]);

                ProtocolPrint(rb);

                return bReturn;

            }
            else
                return false;

        }

        /// <summary>
        /// Returns the root item that ObjectManager.RootOf gives for a code, looked up in the given
        /// profile or in the active profile.
        /// </summary>
        [LispFunctionAttribute("selratix_objmanager_rootitem")]
        public static string LispScObjManagerRootItem(ResultBuffer rb)
        {

            WriteLog("selratix_objmanager_rootitem", rb);

            ProtocolInit();

            string[] sNames = rb.GetStrings(0);

            if ((sNames != null) && ((sNames.Length == 1) || (sNames.Length == 2)))
            {
                // Blank entries are dropped, so ("" "A1") becomes one item and uses the active
                // profile. If every entry was blank, the function returns null.
                sNames = (from string sItem in sNames where !string.IsNullOrEmpty(sItem) select sItem).ToArray();

                if (sNames.Length == 0)
                    return null;

                string oProfileId, oCodeNr;

                if (sNames.Length == 1)
                {
                    oProfileId = SelraTix.ObjectProfiles.ActiveProfileID;
                    oCodeNr = sNames[0];
                }
                else // two items
                {
                    oProfileId = sNames[0];
                    oCodeNr = sNames[1];
                }

                string sReturn = SelraTix.ObjectManager.RootOf(oProfileId, oCodeNr);

                ProtocolPrint(rb);

                return sReturn;

            }

            return null;
        }

        /// <summary>
        /// Unlike most functions here, this one does not call ProtocolInit or ProtocolPrint. With
        /// no strings, only the profile is set and the code stays null. With more than two strings,
        /// profileid stays null and the function returns null.
        /// </summary>
        [LispFunctionAttribute("selratix_objmanager_select")]
        public static ResultBuffer LispScObjManagerSelect(ResultBuffer rb)
        {

            WriteLog("selratix_objmanager_select", rb);

            string profileid = null;
            string codenr = null;

            string[] sNames = rb.GetStrings(0);

            if (sNames == null)
                profileid = SelraTix.ObjectProfiles.ActiveProfileID;

            else if (sNames.Length == 1)
            {
                profileid = SelraTix.ObjectProfiles.ActiveProfileID;
                codenr = sNames[0];

            }
            else if (sNames.Length == 2)
            {
                profileid = sNames[0];
                codenr = sNames[1];
            }

            if (profileid != null)
            {

                string[] answer = SelraTix.ObjectManager.SelectObject(profileid, codenr);

                // Only a two-element answer is turned into one dotted pair, (answer0 . answer1).
                // Any other length returns null.
                if (answer.Length == 2)
                {
                    TypedValueCollection oResult = new TypedValueCollection();
                    oResult.AddDottedPair(answer[0], answer[1]);
                    return oResult.ToResultBuffer();
                }
                else
                    return null;

            }
            else
                return null;

        }

        /// <summary>
        /// Returns the object manager's record template as a result buffer, but only when called
        /// with no arguments and only when the template has at least one entry.
        /// </summary>
        [LispFunctionAttribute("selratix_objmanager_template")]
        public static ResultBuffer LispScObjManagerTemplate(ResultBuffer rb)
        {

            WriteLog("selratix_objmanager_template", rb);

            ProtocolInit();

            if (rb == null)
            {
                Common.DataRecord drTemplate = SelraTix.ObjectManager.GetTemplate();

                ProtocolPrint(rb);

                if ((drTemplate != null) && (drTemplate.Count > 0))
                {
                    ResultBuffer oReturn = drTemplate.CreateResultBuffer();
                    return oReturn;
                }
                else
                    return null;
            }
            else
                return null;

        }

        /// <summary>
        /// Compacts the object manager's SQLite database. It does not call WriteLog, and the reason
        /// text that Vacuum returns is not used.
        /// </summary>
        [LispFunctionAttribute("selratix_objmanager_vacuum")]
        public static bool LispScObjManagerVacuum(ResultBuffer rb)
        {

            bool bReturnValue = false;

            if (rb == null)
            {
                string reason;

                ADO.SQLite.Vacuum(SelraTix.ObjectManager.Database, out reason);

                // The function returns true only when ShowError returns true for the object
                // manager's database. In every other case it returns false.
                if (ShowError("selratix_objmanager_vacuum", SelraTix.ObjectManager.Database))
                    return true;
            }

            return bReturnValue;

        }

        #endregion
        #region SELRATIX OBJECT PROFILE

        /// <summary>
        /// Without arguments, this reads the active profile ID. With one non-empty ID of an
        /// existing profile, it activates that profile first, unless it is already active.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_currentid")]
        public static string LispScObjprofCurrentId(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_currentid", rb);

            object value = null;

            if (rb == null)
            {
                // Informationsabfrage: 
                return SelraTix.ObjectProfiles.ActiveProfileID;
            }
            else if ((rb.Count() == 1) && ((value = rb.GetItemValue(0)) != null) && (value.ToString().Length > 0) && SelraTix.ObjectProfiles.Exists(value.ToString()))
            {

                // Parameterübergabe: 
                if (SelraTix.ObjectProfiles.ActiveProfileID != value.ToString())
                    SelraTix.ObjectProfiles.Activate(value.ToString());

                // The active ID is read again after Activate, so the caller gets the profile that
                // is actually active, not just the string it passed in.
                return SelraTix.ObjectProfiles.ActiveProfileID;

            }
            else
                return null;

        }

        /// <summary>
        /// Returns a profile's Desc: the active profile's when there are no arguments, or the one
        /// looked up by key in Installed when there is one argument. An unknown key or a nil
        /// argument returns null.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_desc")]
        public static string LispScObjprofDesc(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_desc", rb);

            if (rb == null)
            {

                // Aktuellen Profilnamen zurückgeben: 
                return (SelraTix.ObjectProfiles.ActiveProfile == null) ? null : SelraTix.ObjectProfiles.ActiveProfile.Desc;

            }
            else if (rb.Count() == 1)
            {

                SelraTix.ObjectProfile oProfile = (rb.GetItemValue(0) == null) ? null : SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0).ToString()];

                if (oProfile != null)
                    return oProfile.Desc;

                else
                    return null;

            }
            else
                return null;

        }

        [LispFunctionAttribute("selratix_objprof_exists")]
        public static bool LispScObjprofExist(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_exists", rb);

            // The as-string cast turns any value that is not a string into null before Exists is
            // called. For example, an integer ID is passed as null.
            object value = rb.GetItemValue(0);

            return ((rb.Count() == 1) && (value != null) && SelraTix.ObjectProfiles.Exists(value as string));

        }

        /// <summary>
        /// Returns the field information from ObjectManager.FieldInfo as a result buffer, wrapped
        /// in ProtocolInit and ProtocolPrint. It only does this when there are no arguments.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_fieldlist")]
        public static ResultBuffer LispScObjprofFieldList(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_fieldlist", rb);

            ProtocolInit();

            if (rb == null)
            {

                ResultBuffer oReturn = SelraTix.ObjectManager.FieldInfo().CreateResultBuffer();

                ProtocolPrint(rb);

                return oReturn;

            }
            else
                return null;

        }

        /// <summary>
        /// With no arguments, this returns the field names kept by ObjectProfiles, not the fields
        /// of one profile.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_fieldnames")]
        public static ResultBuffer LispScObjprofFieldNames(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_fieldnames", rb);

            if (rb == null)
                return SelraTix.ObjectProfiles.FieldNames.CreateResultBuffer();
            else
                return null;

        }

        /// <summary>
        /// With no arguments, this returns a list of (ID . Name) pairs for the installed profiles.
        /// With a list of strings, it returns the recordsets for the non-empty IDs among them.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_list")]
        public static ResultBuffer LispScObjprofList(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_list", rb);

            string[] ids = null;

            if (rb == null)
            {

                TypedValueCollection oList = new TypedValueCollection();

                oList.AddListBegin();

                // The installed collection is sorted in place before it is read, so the pairs come
                // out in name order.
                SelraTix.ObjectProfiles.Installed.SortByName();                  // sort the list by Name

                foreach (SelraTix.ObjectProfile p in SelraTix.ObjectProfiles.Installed)
                    oList.AddDottedPair(p.ID, p.Name);

                oList.AddListEnd();

                return oList.ToResultBuffer();

            }
            else if ((ids = rb.GetStrings(0)) != null)
            {
                return SelraTix.ObjectProfiles.Installed.GetRecordsets((from string sItem in ids where !string.IsNullOrEmpty(sItem) select sItem)).CreateResultBuffer();
            }
            else
                return null;

        }

        /// <summary>
        /// Login for user.
        /// </summary>
        /// <param name="rb">null</param>
        /// <returns>bool</returns>
        [LispFunctionAttribute("selratix_objprof_login")]
        public static bool LispScObjProfLogin(ResultBuffer rb)
        {

            // The login runs only when no arguments are passed. Any argument returns false without
            // trying to log in.
            WriteLog("selratix_objprof_login", rb);

            if (rb == null)
                return SelraTix.OVPassword.Login();
            else
                return false;
        }

        /// <summary>
        /// Returns the active profile's name when there are no arguments, or the Name of the
        /// profile whose key, taken as text, is the single argument.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_name")]
        public static string LispScObjprofName(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_name", rb);

            if (rb == null)
            {

                // Aktuellen Profilnamen zurückgeben: 
                return SelraTix.ObjectProfiles.ActiveProfileName;

            }
            else if (rb.Count() == 1)
            {

                SelraTix.ObjectProfile oProfile = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0).ToString()];

                if (oProfile != null)
                    return oProfile.Name;

                else
                    return null;

            }
            else
                return null;

        }

        /// <summary>
        /// Without arguments, this returns the stored password. With one text, it sets that
        /// password. With nil, it sets an empty password, so success returns "". With T, it creates
        /// a new password and returns it.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_password")]
        public static string LispScObjprofPassword(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_password", rb);

            if (rb == null)
                return SelraTix.OVPassword.Get();

            else
            {
                TypedValue[] oArguments = rb.AsArray();

                if ((oArguments.Length == 1) && ((oArguments[0].TypeCode == (int)LispDataType.Text) || (oArguments[0].TypeCode == (int)LispDataType.Nil)))
                { // set existing password
                    string sPassWord = (oArguments[0].TypeCode == (int)LispDataType.Text) ? oArguments[0].Value.ToString() : "";

                    // The value that was set is returned only when Set reports success. Otherwise
                    // the result is null.
                    return SelraTix.OVPassword.Set(sPassWord) ? sPassWord : null;

                }
                else if ((oArguments.Length == 1) && (oArguments[0].TypeCode == (int)LispDataType.T_atom))
                    return SelraTix.OVPassword.New();  // return new password

                else
                    return null;
            }

        }

        /// <summary>
        /// Returns a profile's PreviewFolder. In the no-argument form, it first requires a
        /// non-empty ScProductDataPath and an active profile. In the one-argument form, it requires
        /// at least one installed profile.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_previewpath")]
        public static string LispScObjprofPreviewPath(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_previewpath", rb);

            if (rb == null)
            {

                if (string.IsNullOrEmpty(SelraTix.ScProduct.ScProductDataPath) || SelraTix.ObjectProfiles.ActiveProfile == null)
                    return null;
                else
                    return SelraTix.ObjectProfiles.ActiveProfile.PreviewFolder;

            }
            else if ((rb.Count() == 1) && (SelraTix.ObjectProfiles.Installed.Count > 0))
            {

                SelraTix.ObjectProfile oProfile = SelraTix.ObjectProfiles.Installed[rb.GetItemValue(0).ToString()];

                if (oProfile != null)
                    return oProfile.PreviewFolder;
                else
                    return null;

            }
            else
                return null;

        }

        /// <summary>
        /// Turns the active profile, or the one looked up by key, into a single list of nine dotted
        /// pairs in a fixed order, from NAME to WERT3.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_props")]
        public static ResultBuffer LispScObjprofProperties(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_props", rb);

            SelraTix.ObjectProfile oProfile = null;

            if (rb == null)
                oProfile = SelraTix.ObjectProfiles.ActiveProfile;

            else if (rb.Count() == 1)
                oProfile = SelraTix.ObjectProfiles.Installed[((object)rb.GetItemValue(0)).ToString()];

            if (oProfile != null)
            {

                TypedValueCollection oList = new TypedValueCollection();

                oList.AddListBegin();
                oList.AddDottedPair("NAME", oProfile.Name);
                oList.AddDottedPair("ID", oProfile.ID);
                oList.AddDottedPair("DESC", oProfile.Desc);
                oList.AddDottedPair("NUMBER", oProfile.Number);
                oList.AddDottedPair("LEG1", oProfile.Leg1);
                oList.AddDottedPair("LEG2", oProfile.Leg2);
                oList.AddDottedPair("WERT1", oProfile.Wert1);
                oList.AddDottedPair("WERT2", oProfile.Wert2);
                oList.AddDottedPair("WERT3", oProfile.Wert3);
                oList.AddListEnd();

                return oList.ToResultBuffer();

            }
            else
                return null;

        }

        /// <summary>
        /// Rebuilds the installed-profile list and always returns true when called with no
        /// arguments. Any argument returns false without rebuilding.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_rebuildlist")]
        public static bool LispScObjprofRebuildList(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_rebuildlist", rb);

            if (rb == null)
            {

                SelraTix.ObjectProfiles.Installed.Rebuild();

                return true;

            }
            else
                return false;

        }

        /// <summary>
        /// Returns the ID of the profile that ObjectProfiles.Select returns, or null. No argument
        /// selects from the active profile, and T does the same with the flag set to true. A text
        /// ID may be followed by T to set that flag, and more than two arguments return null.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_select")]
        public static string LispScObjprofSelect(ResultBuffer rb)
        {

            WriteLog("selratix_objprof_select", rb);

            SelraTix.ObjectProfile oProfile = null;
            TypedValue[] oArguments;

            if (rb == null)
                oProfile = SelraTix.ObjectProfiles.Select(SelraTix.ObjectProfiles.ActiveProfile);
            else if ((oArguments = rb.AsArray())[0].TypeCode == (int)LispDataType.T_atom)
                oProfile = SelraTix.ObjectProfiles.Select(SelraTix.ObjectProfiles.ActiveProfile, true);
            else if (oArguments[0].TypeCode == (int)LispDataType.Text)
            {
                string id = oArguments[0].Value.ToString();
                bool perform = false;
                if (oArguments.Length == 2)
                {
                    if (oArguments[1].TypeCode == (int)LispDataType.T_atom)
                        perform = true;
                }
                else if (oArguments.Length > 2)
                {
                    return null;
                }

                // Installed[id] is passed to Select as it is, so an unknown ID hands Select a null
                // profile.
                oProfile = SelraTix.ObjectProfiles.Installed[id];
                oProfile = SelraTix.ObjectProfiles.Select(oProfile, perform);
            }
            else
                return null;

            return oProfile == null ? null : oProfile.ID;

        }

        #region [CAD_CC_204_2] Standard SelraTix profile

        /// <summary>
        /// Does not call WriteLog. With no arguments, it returns all StandardProfiles entries as
        /// (key . value) pairs. With one text key, it returns that entry's value, or null if the
        /// key is not present.
        /// </summary>
        [LispFunctionAttribute("selratix_objprof_standardprofile")]
        public static object LispScObjprofStandard(ResultBuffer rb)
        {

            if (rb == null)
            {
                TypedValueCollection oResult = new TypedValueCollection();
                oResult.AddListBegin();
                foreach (KeyValuePair<string, string> item in SelraTix.ObjectProfiles.StandardProfiles)
                    oResult.AddDottedPair(item.Key, item.Value);
                oResult.AddListEnd();    
 
                return oResult.ToResultBuffer();
            }
            else
            {
                TypedValue[] tvArgs = rb.AsArray();
                if (tvArgs.Length == 1 && tvArgs[0].TypeCode == (int)LispDataType.Text)
                {
                    string id = tvArgs[0].Value.ToString();
                    if (SelraTix.ObjectProfiles.StandardProfiles.ContainsKey(id))
                        return SelraTix.ObjectProfiles.StandardProfiles[id];
                }

                return null;
            }

        }

        #endregion

        #endregion
        #region SELRATIX SYSTEM VERWALTUNG
        /// <summary>
        /// Packs the six folder properties of a ProjectFolders object into one list of dotted
        /// pairs, keyed Z_PFAD, R_PFAD, S_PFAD, T_PFAD, K_PFAD and M_PFAD in that order.
        /// </summary>
        private static TypedValueCollection ProjectFolders(SelraTix.ProjectFolders oFolders)
        {
            TypedValueCollection oResult = new TypedValueCollection();

            oResult.AddListBegin();
            oResult.AddDottedPair("Z_PFAD", oFolders.Zeichnungen);
            oResult.AddDottedPair("R_PFAD", oFolders.Grundlagen);
            oResult.AddDottedPair("S_PFAD", oFolders.Dokumentation);
            oResult.AddDottedPair("T_PFAD", oFolders.Verfahren);
            oResult.AddDottedPair("K_PFAD", oFolders.JPG_PDF);
            oResult.AddDottedPair("M_PFAD", oFolders.Plot);
            oResult.AddListEnd();

            return oResult;
        }

        /// <summary>
        /// Returns the project name for a file. It uses the current drawing file when there is no
        /// argument or a single nil argument, and otherwise the single argument's text.
        /// </summary>
        [LispFunctionAttribute("selratix_project_getactive")]
        public static string LispScProjectGetActive(ResultBuffer rb)
        {

            WriteLog("selratix_project_getactive", rb);

            if (rb == null)
                return SelraTix.Projects.ProjectName(AutoCAD.Docs.CurrentFile);
            else if (rb.Count() == 1)
            {
                object o = rb.GetItemValue(0);

                if (o == null)
                    return SelraTix.Projects.ProjectName(AutoCAD.Docs.CurrentFile);
                else
                    return SelraTix.Projects.ProjectName(o.ToString());
            }
            else
                return null;

        }

        /// <summary>
        /// Returns the project list from Projects.GetProjects as a result buffer, only when called
        /// with no arguments.
        /// </summary>
        [LispFunctionAttribute("selratix_projects_list")]
        public static ResultBuffer LispScProjectsList(ResultBuffer rb)
        {

            WriteLog("selratix_projects_list", rb);

            if (rb == null)
                return SelraTix.Projects.GetProjects().CreateResultBuffer();
            else
                return null;

        }
        #endregion

#pragma warning restore 1591
    }

}
