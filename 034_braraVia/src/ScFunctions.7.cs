/*
 * Exposes object-manager lookups to AutoLISP. Each function reads its argument ResultBuffer, picks
 * a profile ID, a code number and optional field names from it, calls Sc.ObjectManager or
 * Sc.ObjectProfiles, and packs the answer into strings or dotted-pair lists. A missing profile ID
 * usually falls back to Sc.ObjectProfiles.ActiveProfileID. Every function first passes its
 * arguments to WriteLog, and most then call ProtocolInit. ProtocolPrint(rb) runs only on paths
 * that reach a lookup, so it must see the original argument buffer before any reassignment of rb.
 * Layouts that are not recognised return null rather than throwing on purpose.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Acl = Autodesk.AutoCAD.Colors;
using Adb = Autodesk.AutoCAD.DatabaseServices;
using Aed = Autodesk.AutoCAD.EditorInput;
using Ag = Autodesk.AutoCAD.Geometry;
using Ai = Autodesk.AutoCAD.Interop;
using Aic = Autodesk.AutoCAD.Interop.Common;
using Awnd = Autodesk.AutoCAD.Windows;
using Arx = Autodesk.AutoCAD.Runtime;
using Drw = System.Drawing;
using ado = braraVia.ADO;
using Wnd = System.Windows.Forms;
using Sc = braraVia.SelraTix;
using Gis = braraVia.CCS;
using Cmn = braraVia.Common;

using braraVia.AutoCAD;


/// <summary>
/// SELRATIX.NET-Funktionen
/// </summary>
namespace braraVia
{
    /// <summary>
    /// Klasse der SelraTix.NET Funktionen
    /// </summary>
    public partial class ScFunctions : Arx.IExtensionApplication
    {
        /// <summary>
        /// Returns the field-name list only when the function is called with no arguments. Any
        /// argument at all yields null. Unlike its neighbours, it does not call ProtocolInit or
        /// ProtocolPrint.
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_fieldnames")]
        public static Adb.ResultBuffer LispScObjManagerFieldNames(Adb.ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_fieldnames", rb);
            return rb == null ? Sc.ObjectProfiles.FieldNames.CreateResultBuffer() : null;
        }


        /// <summary>
        /// LISP-Funktion (selratix_objmanager_getfields) - GetFields
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_getfields")]
        public static object LispScObjManagerGetFields(Adb.ResultBuffer rb)
        {
            WriteLog("selratix_objmanager_getfields", rb);
            // ProtocolInit runs before the null check, so even an empty call passes through it.
            // ProtocolPrint is reached only on branches that perform a lookup.
            ProtocolInit();

            if (rb == null) return null;

            // Count() counts every flat TypedValue, including ListBegin and ListEnd markers, so a
            // quoted list of two names adds four to the count. The last value is checked for the T
            // atom to select the first layout.
            int intCount = rb.Count();
            Adb.TypedValue[] tvs = rb.AsArray();
            Adb.TypedValue tv = tvs[tvs.Length - 1];
            // Handles two or three values ending in T. For example, ("10125" T) has count 2, so
            // the active profile is used and the code is read at index 0. ("P1" "10125" T) has
            // count 3, so the profile is read at index 0 and the code at index 1.
            if (intCount > 1 && intCount <= 3 && tv.TypeCode == (int)(Arx.LispDataType.T_atom))
            {

                // (selratix_objmanager_getfields 'PROF-ID 'CODE-NR '(fld_1 ... fld_n))
                // (selratix_objmanager_getfields 'CODE-NR '(fld_1 ... fld_n))

                string sProfID = null, sCodeNr = null;

                if (intCount == 2)
                {
                    sProfID = Sc.ObjectProfiles.ActiveProfileID;
                    // From here intCount is reused as the index of the code number (0 or 1), not
                    // as a count.
                    intCount = 0;
                }
                else
                {
                    var o = tvs.GetItemValue(0, Arx.LispDataType.Text);
                    if (o != null) sProfID = o.ToString();
                    intCount = 1;
                }

                // If no Text value is found at that index, sCodeNr stays null and the call returns
                // null without printing the protocol.
                var oV = tvs.GetItemValue(intCount, Arx.LispDataType.Text);
                if (oV != null) sCodeNr = oV.ToString();

                if (sProfID != null && sCodeNr != null)
                {
                    // Without a field list, FieldsGet returns all fields of the record, converted
                    // straight into a ResultBuffer.
                    var rbFields = Sc.ObjectManager.FieldsGet(sProfID, sCodeNr).CreateResultBuffer();

                    ProtocolPrint(rb);

                    return rbFields;
                }
                else return null;
            }
            else if (intCount >= 2)
            {
                // A quoted field list is present. iStart is the position of its first ListBegin: 1
                // means code then list, 2 means profile, code, then list. A list at position 0, or
                // any other shape, leads to the else branch and null.
                if (tvs.ContainsList())
                {
                    int iStart = tvs.IndexOfListBegin(0);


                    // (selratix_objmanager_getfields '(PROF-ID CODE-NR fld_1 ... fld_n))
                    // (selratix_objmanager_getfields ""CODE-NR" '(fld_1 ... fld_n))"

                    // Pruefe 1. Element
                    var tvA = tvs[0];
                    var tvB = tvs[1];

                    string sProfID = null, sCodeNr = null;
                    if (iStart == 1 && tvA.TypeCode == (int)Arx.LispDataType.Text)
                    {
                        sCodeNr = tvA.Value.ToString();
                        sProfID = Sc.ObjectProfiles.ActiveProfileID;
                    }
                    else if (iStart == 2 && tvA.TypeCode == (int)Arx.LispDataType.Text &&
                                            tvB.TypeCode == (int)Arx.LispDataType.Text)
                    {
                        sProfID = tvA.Value.ToString();
                        sCodeNr = tvB.Value.ToString();
                    }
                    else
                    {
                        return null;
                    }

                    if (sProfID != null && sCodeNr != null && iStart > 0)
                    {
                        // Reads the string values from the list position onward. Empty names are
                        // dropped before the lookup, so the result loop below only sees non-empty
                        // names.
                        var sArr = tvs.GetStrings(iStart);

                        if (sArr != null && sArr.Length > 0)
                        {
                            sArr = sArr.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray();

                            Cmn.DataRecord dbs = Sc.ObjectManager.FieldsGet(sProfID, sCodeNr, sArr);

                            ProtocolPrint(rb);

                            // ProtocolPrint has already logged the caller's arguments, which is
                            // why rb can be reused here as the result buffer.
                            if (dbs != null && dbs.Count > 0)
                            {
                                rb = new Adb.ResultBuffer();
                                rb.BeginList();

                                foreach (string sItem in sArr)
                                {
                                    string sField = sItem;
                                    // Field names are upper-cased both for the lookup key and for
                                    // the output key. Each requested field therefore appears once
                                    // per request, in request order, with a null value when the
                                    // record lacks it.
                                    string sFieldUp = sField.ToUpper();
                                    if (dbs.ContainsKey(sFieldUp))
                                        rb.AddDottedPair(sFieldUp, dbs[sFieldUp]);
                                    else
                                        rb.AddDottedPair(sFieldUp, null);
                                }
                                rb.EndList();
                                return rb;
                            }
                            else return null;
                        }
                        else return null;
                    }
                    else return null;
                }
                else
                {
                    // (selratix_objmanager_getfields "PROF-ID" "CODE-NR" "FIELD_01" ... "FIELD_99")
                    // (selratix_objmanager_getfields "CODE-NR" "FIELD_01" ... "FIELD_99")

                    string[] tvArr = tvs.GetStrings(0);
                    object oV = null;
                    if (tvArr.Length == 2)
                        oV = Sc.ObjectManager.FieldGet(null, tvArr[0], tvArr[1]);
                    else if (tvArr.Length == 3)
                        oV = Sc.ObjectManager.FieldGet(tvArr[0], tvArr[1], tvArr[2]);

                    ProtocolPrint(rb);

                    return oV;
                }
            }
            else return null;
        }

        /// <summary>
        /// LISP-Funktion (selratix_objmanager_getfieldsasstring) - 
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_getfieldsasstring")]
        public static object LispScObjManagerGetFieldsAsString(Adb.ResultBuffer rb)
        {
            // Same argument layouts as getfields, but the returned values are converted to
            // strings.
            WriteLog("selratix_objmanager_getfieldsasstring", rb);
            ProtocolInit();

            if (rb == null) return null;

            // tvArr is the flat view used for type checks. The first branch is taken when a T atom
            // appears anywhere or when the only argument is a single string.
            var tvArr = rb.AsArray();

            // (selratix_objmanager_getfieldsasstring '(_PROF-ID _CODE_NR '(fld_1 ... fld_n))
            // Die Funktion kann zwar aufgerufen werden, 
            // wenn innerhalb des Funktionsaufrufes eine Assoziationsliste gebraucht wird, aber dieses ist nicht zwingend.
            // Eigentlich muessen alle genannten Funktionalitaeten verwendet werden koennen, auch ohne Assoziationsliste.
            if (tvArr.ContainsType(Arx.LispDataType.T_atom) ||
               (tvArr.Length == 1 && tvArr[0].TypeCode == (int)Arx.LispDataType.Text))
            {
                // Falls im Argument eine Assoziationsliste, dann nur Sachdaten fuer ein Objekt verwenden
                // (selratix_objmanager_getfieldsasstring "CODE-NR" '(fld_1 ... fld_n))
                // (selratix_objmanager_getfieldsasstring '("CODE-NR" "fld_1" ... "fld_n))
                // (selratix_objmanager_getfieldsasstring '("BE_TYP_99"'s_flfgen)
                // (selratix_objmanager_getfieldsasstring '((9999 . 10125)))
                // (selratix_objmanager_getfieldsasstring "10125")
                string sProfID = null, sCodeNr = null;
                // ("10125") or ("10125" T) use the active profile, with the code at index 0. ("P1"
                // "10125" T) reads the profile and code from indexes 0 and 1. Other shapes
                // containing T leave both null and return null.
                if (tvArr.Length == 1 ||
                   (tvArr.Length == 2 && tvArr[0].TypeCode == (int)Arx.LispDataType.Text &&
                                         tvArr[1].TypeCode == (int)Arx.LispDataType.T_atom))
                {
                    sProfID = Sc.ObjectProfiles.ActiveProfileID;
                    sCodeNr = tvArr[0].Value.ToString();

                }
                else if (tvArr.Length == 3 && tvArr[0].TypeCode == (int)Arx.LispDataType.Text &&
                                              tvArr[1].TypeCode == (int)Arx.LispDataType.Text &&
                                              tvArr[2].TypeCode == (int)Arx.LispDataType.T_atom)
                {
                    sProfID = tvArr[0].Value.ToString();
                    sCodeNr = tvArr[1].Value.ToString();
                }

                if (sProfID != null && sCodeNr != null)
                {
                    // The answer is always a list starting with (PROF_ID . profile). For example,
                    // a record with fields A and B gives ((PROF_ID . "P1") (A . "..") (B . "..")).
                    // With no record found, only (CODE_NR . code) follows the profile pair.
                    var rbFields = new Adb.ResultBuffer();

                    rbFields.BeginList();
                    rbFields.AddDottedPair("PROF_ID", sProfID);

                    Cmn.DataRecord dbs = Sc.ObjectManager.FieldsGet(sProfID, sCodeNr);

                    ProtocolPrint(rb);

                    if (dbs != null && dbs.Count > 0)
                    {
                        foreach (var item in dbs)
                            rbFields.AddDottedPair(item.Key, item.Value.ToString());
                    }
                    else
                    {
                        rbFields.AddDottedPair("CODE_NR", sCodeNr);
                    }

                    rbFields.EndList();
                    return rbFields;
                }
                else return null;
            }
            else
            {
                // (selratix_objmanager_getfieldsasstring (list "CODE_NR" "fld_1" ... "fld_n"))
                // (selratix_objmanager_getfieldsasstring (list "PROF-ID" "CODE-NR" "fld_1" ... "fld_n"))

                string[] sArr = rb.GetStrings(0);
                if (sArr != null && (sArr.Length == 2 || sArr.Length == 3))
                {
                    sArr = sArr.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray();
                    string sProfID = null;
                    string sCodeNr = null;
                    string sField = null;

                    if (sArr.Length == 2)
                    {
                        sProfID = Sc.ObjectProfiles.ActiveProfileID;
                        sCodeNr = sArr[0];
                        sField = sArr[1];
                    }
                    else if (sArr.Length == 3)
                    {
                        sProfID = sArr[0];
                        sCodeNr = sArr[1];
                        sField = sArr[2];
                    }

                    if (sProfID != null && sCodeNr != null && sField != null)
                    {
                        object oV = Sc.ObjectManager.FieldGet(sProfID, sCodeNr, sField);

                        ProtocolPrint(rb);

                        // A missing field yields null; otherwise the value is returned as its
                        // ToString form.
                        return (oV == null ? null : oV.ToString());
                    }
                    else return null;
                }
                else if (rb.ContainsList())
                {
                    // A quoted field list follows the leading strings. iStart 1 means only the
                    // code precedes it, with the active profile used. Any other position reads the
                    // profile and code from indexes 0 and 1.
                    var iStart = tvArr.IndexOfListBegin(0);

                    string sProfID = null;
                    string sCodeNr = null;

                    if (iStart == 1)
                    {
                        sProfID = Sc.ObjectProfiles.ActiveProfileID;
                        var obj = rb.GetItemValue(0, Arx.LispDataType.Text);
                        if (obj != null) sCodeNr = obj.ToString();
                    }
                    else
                    {
                        var obj = rb.GetItemValue(0, Arx.LispDataType.Text);
                        if (obj != null) sProfID = obj.ToString();
                        obj = rb.GetItemValue(1, Arx.LispDataType.Text);
                        if (obj != null) sCodeNr = obj.ToString();
                    }

                    sArr = tvArr.GetStrings(iStart);

                    if (sProfID != null && sCodeNr != null && sArr != null && sArr.Length > 0)
                    {
                        // Empty field names are removed before the lookup, so they produce no
                        // output pairs.
                        sArr = sArr.Where(sItem => !string.IsNullOrEmpty(sItem)).ToArray();

                        Cmn.DataRecord dbs = Sc.ObjectManager.FieldsGet(sProfID, sCodeNr, sArr);

                        ProtocolPrint(rb);

                        if (dbs != null && dbs.Count > 0)
                        {
                            var rbRet = new Adb.ResultBuffer();

                            rbRet.BeginList();

                            foreach (string sItem in sArr)
                            {
                                string sField = sItem;
                                // Here the lookup uses the field name as given, while the output
                                // key is upper-cased. Missing fields become an empty string rather
                                // than null.
                                if (dbs.ContainsKey(sField))
                                    rbRet.AddDottedPair(sField.ToUpper(), dbs[sField].ToString());
                                else
                                    rbRet.AddDottedPair(sField.ToUpper(), "");
                            }

                            rbRet.EndList();
                            return rbRet;
                        }
                        else return null;
                    }
                    else return null;
                }
                else 
                    return null;
            }
        }


        /// <summary>
        /// LISP-Funktion (selratix_objmanager_list) - Liste der Code-Nr einer PROF-ID.
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_list")]
        public static Adb.ResultBuffer LispScObjManagerList(Adb.ResultBuffer rb)
        {
            // Lists the code numbers stored under one profile.
            WriteLog("selratix_objmanager_list", rb);
            ProtocolInit();

            string sProfID = null;
            object oV = null;
            // No arguments means the active profile. Otherwise the first Text value is the
            // profile. A non-text first argument leaves sProfID null and returns null.
            if (rb == null) sProfID = Sc.ObjectProfiles.ActiveProfileID;
            else if ((oV = rb.GetItemValue(0, Arx.LispDataType.Text)) != null) sProfID = oV.ToString();

            if (sProfID != null)
            {
                var sl = Sc.ObjectManager.List(sProfID);

                ProtocolPrint(rb);

                // Each code number becomes one Text item inside a single list. An empty profile
                // returns null instead of an empty list.
                if (sl.Count > 0)
                {
                    Adb.ResultBuffer rbs = new Adb.ResultBuffer();

                    rbs.BeginList();
                    foreach (string sCodeNr in sl)
                        rbs.Add(new Adb.TypedValue((int)Arx.LispDataType.Text, sCodeNr));
                    rbs.EndList();

                    return rbs;
                }
                else return null;
            }
            else return null;
        }

        /// <summary>
        /// LISP-Funktion (selratix_objmanager_name) - Objektbezeichnung fuer ein Code aus einem Profil.
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_name")]
        public static string LispScObjManagerName(Adb.ResultBuffer rb)
        {
            // Returns an object's TYPUS field as its display name.
            WriteLog("selratix_objmanager_name", rb);
            ProtocolInit();

            // Because Count() includes list markers, only one or two flat values get past this
            // check.
            if (rb == null || rb.Count() == 0 || rb.Count() > 2) return null;

            string sProfID, sCodeNr;
            object oVal;
            // Returned whenever a valid profile and code are found but TYPUS is null, so callers
            // get text rather than nil.
            const string cNoName = "Unbekanntes Objekt";

            oVal = null;
            sProfID = null;
            sCodeNr = null;

            if (rb.Count() == 2)
            {
                // Code-Nr + Profil
                // (selratix_objmanager_name '("PROFILNAME" "Code-Nr" ...))
                string[] sArr = rb.GetStrings(0);
                if (sArr == null) return null;
                sProfID = sArr[0];
                sCodeNr = sArr[1];
                oVal = Sc.ObjectManager.FieldGet(sProfID, sCodeNr, "TYPUS");

                ProtocolPrint(rb);

                if (oVal != null) return oVal.ToString();
                else return cNoName;
            }
            else if ((oVal = rb.GetItemValue(0, Arx.LispDataType.Text)) != null)
            {
                // Code-Nr, akt. Profil
                // (selratix_objmanager_name (list "Code-Nr" ...))
                // (selratix_objmanager_name (car '(nil "Code-Nr" ...)))
                sProfID = Sc.ObjectProfiles.ActiveProfileID;
                sCodeNr = oVal.ToString();
                oVal = Sc.ObjectManager.FieldGet(sProfID, sCodeNr, "TYPUS");

                ProtocolPrint(rb);

                if (oVal != null) return oVal.ToString();
                else return cNoName;
            }
            else if ((oVal = rb.GetItemValue(0, Arx.LispDataType.ObjectId)) != null)
            {
                // Objekt
                // (selratix_objmanager_name (handent ...))

                Adb.ResultBuffer rbProf = null;
                Adb.ResultBuffer rbCode = null;

                // AcadEData reads the extended data registered under the two application names
                // inside the transaction. The buffers are captured into the outer variables for
                // use after Run returns.
                TransactionHelper.Run(delegate(Adb.Transaction t) {
                    var ed = new AcadEData();
                    ed.GetEntity((Adb.ObjectId)oVal, new string[] { 
                        AppNames.ProfileName, 
                        AppNames.Erweitert_GC1000 
                    });
                    rbProf = ed.GetDxfItems(AppNames.ProfileName);
                    rbCode = ed.GetDxfItems(AppNames.Erweitert_GC1000);
                });

                // Code-Nr und Profil aus den erweiterten Daten
                sCodeNr = EED.FirstGC1000(rbCode);
                if (sCodeNr == null) return null;

                sProfID = EED.FirstGC1000(rbProf);
                if (sProfID == null) sProfID = Sc.ObjectProfiles.ActiveProfileID;

                if (sProfID != null && sCodeNr != null)
                {
                    oVal = Sc.ObjectManager.FieldGet(sProfID, sCodeNr, "TYPUS");

                    ProtocolPrint(rb);

                    if (oVal != null) return oVal.ToString();
                    else return cNoName;
                }
                else return null;
            }
            else return null;
        }

        /// <summary>
        /// LISP-Funktion (selratix_objmanager_new) liefert die PROF-ID, CODE-NR und ARZ_GP fuer ein neues Objekt.
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_new")]
        public static Adb.ResultBuffer LispScObjManagerNew(Adb.ResultBuffer rb)
        {
            // Asks the object manager for a new code under a parent code and returns profile, code
            // and parent as dotted pairs. This function never calls ProtocolPrint.
            WriteLog("selratix_objmanager_new", rb);
            ProtocolInit();

            Adb.ResultBuffer rbReturn = null;
            string[] sArr = null;

            if (rb != null)
            {
                string sProfID = null;
                // Defaults: an empty parent and bSelectNew true. bConverted records that one of
                // the four accepted layouts matched, and only then is SelectNewCode called.
                string sParentID = "";
                bool bSelectNew = true;
                bool bConverted = false;

                Adb.TypedValue[] tvs = rb.AsArray();
                int iCount = tvs.Length;

                if (iCount == 1 && tvs[0].TypeCode == (int)Arx.LispDataType.Text)
                {
                    // (selratix_objmanager_new "<Code-Nr>")
                    sParentID = tvs[0].Value.ToString();
                    bConverted = true;
                }
                else if (iCount == 2 && tvs[0].TypeCode == (int)Arx.LispDataType.Text &&
                                        (tvs[1].TypeCode == (int)Arx.LispDataType.Nil ||
                                         tvs[1].TypeCode == (int)Arx.LispDataType.T_atom))
                {
                    // (selratix_objmanager_new "<Code-Nr>" [T])
                    sParentID = tvs[0].Value.ToString();
                    // A trailing nil turns bSelectNew off; a trailing T keeps it on.
                    bSelectNew = (tvs[1].TypeCode == (int)Arx.LispDataType.T_atom);
                    bConverted = true;
                }
                else if (iCount == 2 && tvs[0].TypeCode == (int)Arx.LispDataType.Text &&
                                        tvs[1].TypeCode == (int)Arx.LispDataType.Text)
                {
                    // (selratix_objmanager_new "<Prof-ID>" "<Code-Nr>")
                    sProfID = tvs[0].Value.ToString();
                    sParentID = tvs[1].Value.ToString();
                    bConverted = true;
                }
                else if (iCount == 3 && tvs[0].TypeCode == (int)Arx.LispDataType.Text &&
                                        tvs[1].TypeCode == (int)Arx.LispDataType.Text &&
                                        (tvs[2].TypeCode == (int)Arx.LispDataType.Nil ||
                                         tvs[2].TypeCode == (int)Arx.LispDataType.T_atom))
                {
                    // (selratix_objmanager_new "<Prof-ID>" "<Code-Nr>" [T])
                    sProfID = tvs[0].Value.ToString();
                    sParentID = tvs[1].Value.ToString();
                    bSelectNew = (tvs[2].TypeCode == (int)Arx.LispDataType.T_atom);
                    bConverted = true;
                }

                if (bConverted)
                {
                    // A missing or empty profile, from the one- and two-argument layouts, falls
                    // back to the active profile.
                    if (sProfID == null || sProfID == "") sProfID = Sc.ObjectProfiles.ActiveProfileID;
                    sArr = Sc.ObjectManager.SelectNewCode(sProfID, sParentID, bSelectNew);
                }
            }
            else
            {
                // (selratix_objmanager_new)
                sArr = Sc.ObjectManager.SelectNewCode(Sc.ObjectProfiles.ActiveProfileID, "", true);
            }

            // Only an exactly three-element answer is returned, as ((PROFILE . a) (CODE_NR . b)
            // (PARENT_ID . c)). Anything else gives null.
            if (sArr != null && sArr.Length == 3)
            {
                rbReturn = new Adb.ResultBuffer();
                rbReturn.BeginList();
                rbReturn.AddDottedPair("PROFILE", sArr[0]);
                rbReturn.AddDottedPair("CODE_NR", sArr[1]);
                rbReturn.AddDottedPair("PARENT_ID", sArr[2]);
                rbReturn.EndList();
            }

            return rbReturn;
        }

        /// <summary>
        /// LISP-Funktion (selratix_objmanager_next) - ermittelt den naechten frei verfuegbaren Kurzcode zum Codeeintrag eines Profils.
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_next")]
        public static string LispScObjManagerNext(Adb.ResultBuffer rb)
        {
            // Returns the next free code that GetNewCode finds under a code entry.
            WriteLog("selratix_objmanager_next", rb);
            ProtocolInit();

            if (rb != null)
            {
                Adb.TypedValue[] tvs = rb.AsArray();
                int iCount = tvs.Length;
                string sCodeNr = null;

                // ("10125") uses the active profile, and ("P1" "10125") uses the given one. Other
                // layouts leave sCodeNr null, but ProtocolPrint still runs before null is
                // returned.
                if (iCount == 1 && tvs[0].TypeCode == (int)Arx.LispDataType.Text)
                {
                    // (selratix_objmanager_next "<Code-Nr>")
                    sCodeNr = Sc.ObjectManager.GetNewCode(Sc.ObjectProfiles.ActiveProfileID, tvs[0].Value.ToString());
                }
                else if (iCount == 2 && tvs[0].TypeCode == (int)Arx.LispDataType.Text &&
                                        tvs[1].TypeCode == (int)Arx.LispDataType.Text)
                {
                    // (selratix_objmanager_next "<Prof-ID>" "<Code-Nr>")
                    sCodeNr = Sc.ObjectManager.GetNewCode(tvs[0].Value.ToString(), tvs[1].Value.ToString());
                }

                ProtocolPrint(rb);

                return sCodeNr;
            }
            else return null;
        }

        /// <summary>
        /// LISP-Funktion (selratix_objmanager_query) liefert 
        /// die Datensaetze zum Codeeintrag eines Profils gemaess einer Abfrage.
        /// 
        /// Klassische Syntax:
        /// (selratix_objmanager_query "<Prof-ID>" "<Feldname>" "<Feldvalue>" '("<Feld_1>" ... "<Feld_n>"))
        /// (selratix_objmanager_query "<Feldname>" "<Feldvalue>" '("<Feld_1>" ... "<Feld_n>"))
        ///
        /// Verwendung der aktuell aktiven Profile-ID:
        /// (selratix_objmanager_query "<Feldname>" "<Feldvalue>" '("<Feld_1>" ... "<Feld_n>"))
        ///
        /// (selratix_objmanager_query "<Prof-ID>" '("<Feldname>" "<Feldvalue>" "=" ... "<Feldname>" "<Feldvalue>" "<=" '("<Feld_1>" ... "<Feld_n>"))
        /// (selratix_objmanager_query '("<Prof-ID>" "<Feldname>" "<Feldvalue>" "=" ... "<Feldname>" "<Feldvalue>" "<=" '("<Feld_1>" ... "<Feld_n>"))
        ///
        /// Verwendung der aktuell aktiven Profile-ID:
        /// (selratix_objmanager_query '("<Feldname>" "<Feldvalue>" "=" ... "<Feldname>" "<Feldvalue>" "<=" '("<Feld_1>" ... "<Feld_n>"))
        /// </summary>
        [Arx.LispFunction("selratix_objmanager_query")]
        public static Adb.ResultBuffer LispScObjManagerQuery(Adb.ResultBuffer rb)
        {
            // Dispatches on the argument shape to five query forms: whole profile, flat
            // field/value/operator, profile plus column list, field/value plus column list, and a
            // nested list of profile/code pairs.
            WriteLog("selratix_objmanager_query", rb);
            ProtocolInit();

            object oV = null;

            Adb.TypedValue[] tvs = (rb == null ? null : rb.AsArray());
            bool bIsValueList = rb.ContainsList();

            string[] ArrSel = null;
            string sProfID = null;
            string sField = null;
            string sValue = null;
            string sOper = null;

            int iCount = rb.Count();
            // No arguments, or a single string, selects a fixed set of six columns for the whole
            // profile.
            if (rb == null || (iCount == 1 && (oV = rb.GetItemValue(0, Arx.LispDataType.Text)) != null))
            {
                // (selratix_objmanager_query ["<Profile-ID>"]) - ohne Angabe eines Profils den Selectset fuer das aktive Profil erstellen
                if (oV != null) sProfID = oV.ToString();
                else sProfID = Sc.ObjectProfiles.ActiveProfileID;

                ArrSel = new string[] {
                    "CODE_NR",
                    "TYPUS",
                    "SYMB",
                    "PARENT_ID",
                    "FLAECHE",
                    "PREVIEW"
                };


                Cmn.DataRecords dbRecord = null;

                // Abfrage Objektmanger
                if (Sc.DBServer.UseDotNetForQuery == Sc.DBServerType.dotNET)
                {
                    if (Sc.ObjectProfiles.Exists(sProfID))
                        dbRecord = ado.dBase.Select(Sc.ObjectProfiles.Installed[sProfID].FullPath, ArrSel, "CODE_NR");
                }
                else
                    dbRecord = Sc.ObjectManager.Query(sProfID, "FLAECHE", "*", ArrSel);

                ProtocolPrint(rb);

                if (dbRecord != null && dbRecord.Count > 0)
                    return dbRecord.CreateResultBuffer();
                else return null;
            }
            else if ((iCount == 3 || iCount == 4) && !bIsValueList)
            {
                if (iCount == 3)
                {
                    sProfID = Sc.ObjectProfiles.ActiveProfileID;
                    iCount = 0;
                }
                else
                {
                    oV = tvs.GetItemValue(0, Arx.LispDataType.Text);
                    if (oV != null) sProfID = oV.ToString();
                    iCount = 1;
                }

                oV = tvs.GetItemValue(iCount, Arx.LispDataType.Text);
                if (oV != null) sField = oV.ToString();

                oV = tvs.GetItemValue(iCount + 2, Arx.LispDataType.Text);
                if (oV != null) sOper = oV.ToString();

                // Only Text, Int16 and Double values are accepted as the comparison value. Any
                // other type sets oV to null and returns null.
                Adb.TypedValue tv = tvs[iCount + 1];
                switch (tv.TypeCode)
                {
                    case (int)Arx.LispDataType.Text:
                    case (int)Arx.LispDataType.Int16:
                    case (int)Arx.LispDataType.Double:
                        oV = tv.Value;
                        break;
                    default:
                        oV = null;
                        break;
                }

                if (sProfID != null && sField != null && oV != null && sOper != null)
                {
                    // This overload takes an operator, and its result is converted with
                    // CreateResultBuffer<object> without a null or empty check.
                    var rbRecord = Sc.ObjectManager.Query(sProfID, sField, oV, sOper).CreateResultBuffer<object>();
                    ProtocolPrint(rb);
                    return rbRecord;
                }
                else return null;
            }
            else if (bIsValueList && tvs[0].TypeCode != (int)Arx.LispDataType.ListBegin && iCount >= 4)
            {

                int iStart = tvs.IndexOfListBegin(0);
                // ("P1" (col_1 ... col_n)) selects the named columns from the profile's database
                // file with no third argument. If nothing is returned, execution continues below
                // with iStart 1, but sField is still null, so the call ends with null.
                if (bIsValueList && iCount >= 4 && tvs[0].TypeCode == (int)(Arx.LispDataType.Text) &&
                    iStart == 1 && tvs[tvs.Length - 1].TypeCode == (int)(Arx.LispDataType.ListEnd))
                {
                    sProfID = tvs[0].Value.ToString();
                    ArrSel = tvs.GetStrings(1);
                    if (Sc.ObjectProfiles.Exists(sProfID))
                    {
                        ArrSel = ArrSel.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray();
                        string dbFile = Sc.ObjectProfiles.Installed[sProfID].FullPath;
                        Cmn.DataRecords dbRecord = ado.dBase.Select(dbFile, ArrSel, null);
                        if (dbRecord != null && dbRecord.Count > 0)
                            return dbRecord.CreateResultBuffer();
                    }
                }
                else if (iStart == 2)
                {
                    sProfID = Sc.ObjectProfiles.ActiveProfileID;
                    oV = tvs.GetItemValue(0, Arx.LispDataType.Text);
                    if (oV != null) sField = oV.ToString();
                }
                else if (iStart == 3)
                {
                    oV = tvs.GetItemValue(0, Arx.LispDataType.Text);
                    if (oV != null) sProfID = oV.ToString();

                    oV = tvs.GetItemValue(1, Arx.LispDataType.Text);
                    if (oV != null) sField = oV.ToString();

                    oV = tvs.GetItemValue(2, Arx.LispDataType.Text);
                    if (oV != null) sOper = oV.ToString();
                }
                else
                {
                    return null;
                }

                Adb.TypedValue tv = tvs[iStart - 1];
                switch (tv.TypeCode)
                {
                    case (int)Arx.LispDataType.Text:
                    case (int)Arx.LispDataType.Int16:
                    case (int)Arx.LispDataType.Double:
                        oV = tv.Value;
                        break;
                    default:
                        oV = null;
                        break;
                }

                // The column names start at the list's position, and empty names are stripped
                // before the query.
                ArrSel = tvs.GetStrings(iStart);

                if (sProfID != null && sField != null && oV != null && ArrSel != null)
                {
                    ArrSel = ArrSel.Where(sItem => !String.IsNullOrEmpty(sItem)).ToArray();

                    Cmn.DataRecords dbRecord = Sc.ObjectManager.Query(sProfID, sField, oV, ArrSel);

                    ProtocolPrint(rb);

                    if (dbRecord != null && dbRecord.Count > 0)
                        return dbRecord.CreateResultBuffer();
                    else return null;
                }
                else return null;
            }
            else if (iCount > 5 && tvs[0].TypeCode == (int)Arx.LispDataType.ListBegin &&
                                   tvs[1].TypeCode == (int)Arx.LispDataType.ListBegin &&
                                   tvs[tvs.Length - 1].TypeCode == (int)Arx.LispDataType.ListEnd)
            {
                var scCodes = new Sc.ScCodes();
                var List = new List<string>();
                // iGroup is a small state machine. 1 means inside the outer list, 2 inside a pair
                // group, and 3 means the profile has been read and the code is expected. After the
                // outer list closes with codes collected it jumps to 4, then 5 inside the column
                // list, and 6 once that list closes.
                int iGroup = 0;
                int iPos;

                const int cListBegin = (int)Arx.LispDataType.ListBegin;
                const int cListEnd = (int)Arx.LispDataType.ListEnd;
                const int cDottedPairBegin = (int)Arx.LispDataType.DottedPair;
                const int cText = (int)Arx.LispDataType.Text;
                const int cNil = (int)Arx.LispDataType.Nil;

                string sDefProfID = Sc.ObjectProfiles.ActiveProfileID;

                for (iPos = 0; iPos < iCount; iPos++)
                {
                    switch (tvs[iPos].TypeCode)
                    {
                        case cListBegin:
                            iGroup++;
                            sOper = null;
                            sProfID = null;
                            break;
                        case cListEnd:
                        // A DottedPair code closes a group exactly like ListEnd. A group at level
                        // 2 with a profile and non-blank code adds a ScCode, and a duplicate pair
                        // is skipped via Contains.
                        case cDottedPairBegin:
                            if (iGroup == 2 && sProfID != null && sOper != null && sOper.Trim() != "")
                            {
                                if (!scCodes.Contains(sProfID, sOper)) scCodes.Add(new Sc.ScCode(sProfID, sOper));
                            }
                            iGroup--;
                            // Columns are collected only if the outer list yielded at least one
                            // code. Otherwise iGroup stays low, column names are ignored, and the
                            // result is null.
                            if (iGroup == 0 && tvs[iPos].TypeCode == cListEnd && scCodes.Count > 0)
                                iGroup = 4;
                            else if (iGroup == 4)
                                iGroup = 6;
                            break;
                        default:
                            // nil in the profile position means the active profile, read once
                            // before the loop.
                            if (iGroup == 2 && tvs[iPos].TypeCode == cNil)
                            {
                                sProfID = sDefProfID;
                                iGroup++;
                            }
                            else if (tvs[iPos].TypeCode == cText)
                            {
                                // In state 2 the text is the profile. In state 3 the text goes
                                // into sOper, which here holds the code number, and the state
                                // drops back to 2.
                                if (iGroup == 2)
                                {
                                    sProfID = tvs[iPos].Value.ToString().Trim();
                                    iGroup++;
                                }
                                else if (iGroup == 3)
                                {
                                    sOper = tvs[iPos].Value.ToString().Trim();
                                    iGroup--;
                                }
                                else if (iGroup == 5)
                                {
                                    string sCol = tvs[iPos].Value.ToString().Trim();
                                    if (sCol != "") List.Add(sCol);
                                }
                            }
                            else
                            {
                                // Any value that is not a list marker, nil or text, such as a
                                // number, aborts the whole query with null.
                                return null;
                            }
                            break;
                    }
                }
                if (scCodes.Count > 0)
                {
                    // The codes are sorted before the combined query is run.
                    scCodes.Sort();
                    var rbRecord = Sc.ObjectManager.Query(scCodes, List);

                    ProtocolPrint(rb);

                    if (rbRecord != null && rbRecord.Count > 0)
                    {
                        rb = new Adb.ResultBuffer();
                        rb.BeginList();
                        foreach (Cmn.DataRecord rRecord in rbRecord)
                        {
                            rb.BeginList();
                            // Each record becomes its own list, headed by the combined value that
                            // ScCode.GetComb builds from the record's PROF_ID and CODE_NR. It is
                            // followed by every field as a (name . string) pair, converted by
                            // Cmn.Convert.ToString.
                            rb.Add(((object)Sc.ScCode.GetComb(rRecord["PROF_ID"].ToString(),
                                                              rRecord["CODE_NR"].ToString())).ToTypedValue());
                            foreach (var kvField in rRecord)
                                rb.AddDottedPair(kvField.Key, Cmn.Convert.ToString(kvField.Value, false));
                            rb.EndList();
                        }
                        rb.EndList();
                        return rb;
                    }
                    else return null;
                }
                else return null;
            }
            else return null;
        }
    }
}
