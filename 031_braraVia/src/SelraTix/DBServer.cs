/*
 * Gives static, late-bound access to an external DBF database server reached through COM: one
 * shared server object is attached to or created by ProgID, tables are opened through it, and each
 * table operation is a reflection call by member name. Do, Get and Set route every call through
 * Invoke, which catches errors and returns a boxed false, so callers judge results with IsTrue or
 * exact type checks rather than exceptions. CreateInstance has to succeed before OpenDb or
 * OpenDbEx, because both call on the shared Instance field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using braraVia.Common;
using braraVia.DM.Info;
using System.Reflection;
using braraVia.Properties;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Enummeration zur Bestimmung des Verfahrens zum Zugriff auf DBF-Tabellen
    /// </summary>
    public enum DBServerType
    {
        /// <summary>
        /// Über externen DBServer (Objekt IGLibDBDbf.cls)
        /// </summary>
        ActiveXOverLisp,
        /// <summary>
        /// Über externen DBServer (DBServer.Application.8)
        /// </summary>
        ActiveXDotNet,
        /// <summary>
        /// Über eigenes Fileobjekt (FileObject.cs)
        /// </summary>
        DbfDotNet
    }

    public static class DBServer
    {
        public static string StructureSource
        {
            get { return Path.Combine(ScProduct.ScProductDb, "Structure.dbf"); }
        }

        /// <summary>
        /// Reads the integer setting "UseDortNetForQuery" under "Planzeichenkatalog": 1 gives
        /// ActiveXDotNet, 2 gives DbfDotNet and any other value gives ActiveXOverLisp. The setter
        /// stores the enum's integer, which round-trips because the members are implicitly 0, 1 and
        /// 2.
        /// </summary>
        public static DBServerType UseDotNetForQuery
        {
            get
            {
                switch (Common.Convert.ToInt(ScProduct.ScSubKeyValueGet("Planzeichenkatalog", "UseDortNetForQuery")))
                {
                    case 1:
                        return DBServerType.ActiveXDotNet;
                    case 2:
                        return DBServerType.DbfDotNet;
                    default:
                        return DBServerType.ActiveXOverLisp;
                }
            }
            set
            {
                ScProduct.ScSubKeyValueSet("Planzeichenkatalog", "UseDortNetForQuery", (int)value);
            }
        }

        /// <summary>
        /// The ProgID is resolved at each creation in CreateInstance. If it is not registered,
        /// creation fails.
        /// </summary>
        private static string _DBServer = Properties.Version.Name + ".DBServer.Application." + Properties.Version.MainRelease;
        /// <summary>
        /// Shared server object used by Available, OpenDb and OpenDbEx; null until CreateInstance
        /// obtains one, and set back to null by DestroyInstance.
        /// </summary>
        private static object Instance = null;

        /// <summary>
        /// True only when Instance is set and reading its FullNameDirectory property yields a
        /// string. Get already turns member errors into a boxed false, which just makes the probe
        /// false; the catch, which destroys the instance, handles only exceptions that escape Get.
        /// </summary>
        public static bool Available
        {
            get
            {
                bool bRes = false;
                if (Instance != null)
                {
                    try
                    {
                        object oVal = Get(Instance, "FullNameDirectory");
                        bRes = oVal is string;
                    }
                    catch (Exception ex)
                    {
                        string strMsg = ex.Message;
                        if (Instance != null) DestroyInstance();
                    }
                }
                return bRes;
            }
        }
        private static bool _AvoidDestroy = false;
        //Sonderfall Anpassung des Planzeichenkatalogs:  Instanz muss global zugreifbar und evtl. gehalten werden.
        public static bool AvoidDestroy
        {
            get { return _AvoidDestroy; }
            set { _AvoidDestroy = value; }
        }

        /// <summary>
        /// Acts only when the current instance does not answer. A failed GetActiveObject is
        /// ignored. CreateObject runs regardless, and if it succeeds its object replaces any
        /// attached one; if it fails, an error box asks the user to run NetCfg.exe and Instance
        /// keeps what it held. The result is a fresh Available probe.
        /// </summary>
        public static bool CreateInstance()
        {
            if (!Available)
            {
                try { Instance = Marshal.GetActiveObject(_DBServer); }
                catch (Exception ex) { string strMsg = ex.Message; }
                try { Instance = Microsoft.VisualBasic.Interaction.CreateObject(_DBServer); }
                catch
                {
                    MsgBox.ShowError("Ich kann kein Objekt der Klasse \"" + _DBServer + "\" instanzieren, " + ScProduct.ScUserName
                                    + "!\nBitte führen Sie die NetCfg.exe im Installationsverzeichnis "
                                    + ScProduct.ScProductPath + " aus.\nFür diesen Vorgang sind Administratorrechte erforderlich.", "Fehler beim Zugriff auf die Datenbanken");
                }
            }
            return Available;
        }

        /// <summary>
        /// A missing file gives null without a server call. A failed OpenDB call comes back as a
        /// boxed false rather than null; Used then reads false, Close's calls on it fail inside
        /// Invoke, and null is returned. Exceptions also become null.
        /// </summary>
        public static object OpenDb(string strFile)
        {
            try
            {
                if (File.Exists(strFile))
                {
                    object oDb = Do(Instance, "OpenDB", strFile);
                    if (oDb != null && Used(oDb))
                        return oDb;
                    Close(oDb);
                    return null;
                }

                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Same flow as OpenDb, through OpenDBEx with two false flags and the string "DBFCDX" as
        /// extra arguments.
        /// </summary>
        public static object OpenDbEx(string strFile)
        {
            try
            {
                if (File.Exists(strFile))
                {
                    object oDb = Do(Instance, "OpenDBEx", strFile, false, false, "DBFCDX");
                    if (oDb != null && Used(oDb))
                        return oDb;
                    Close(oDb);
                    return null;
                }
                return null;
            }
            catch { return null; }
        }

        public static void DestroyInstance()
        {
            if (!_AvoidDestroy)
            {
                DestroyComObject(Instance);
                Instance = null;
            }
        }
        /// <summary>
        /// Releases the runtime callable wrapper (a managed server object has none); the caller's
        /// reference must not be used for server calls afterwards.
        /// </summary>
        public static void DestroyComObject(object ComObject)
        {
            if (ComObject != null && Marshal.IsComObject(ComObject))
            {
                try { Marshal.ReleaseComObject(ComObject); }
                finally
                {
                    // This clears only the parameter, not the caller's variable, so
                    // DestroyInstance and callers of Close must drop their own reference.
                    ComObject = null;
                }
            }
        }
        /// <summary>
        /// True only for a boxed bool holding true; a non-bool result or the false Invoke returns
        /// on failure both count as false. A null argument throws, since GetType is called on it.
        /// </summary>
        public static bool IsTrue(object oRes)
        {
            return ((oRes.GetType() == typeof(bool)) && ((bool)oRes));
        }

        /// <summary>
        /// These conversions match the exact runtime type: a boxed short or decimal yields 0
        /// instead of its value.
        /// </summary>
        public static int ToInt(object oRes)
        {
            if (oRes.GetType() == typeof(int))
                return System.Convert.ToInt32(oRes);
            return 0;
        }

        public static double ToDouble(object oRes)
        {
            if (oRes.GetType() == typeof(double))
                return System.Convert.ToDouble(oRes);
            return 0;
        }

        public static string ToString(object oRes)
        {
            if (oRes.GetType() == typeof(string))
                return oRes.ToString().Trim();
            return "";
        }

        /// <summary>
        /// The field variants read through ValueGet, so an N field with decimals arrives as double
        /// and ToInt on it returns 0 rather than a truncated number.
        /// </summary>
        public static int ToInt(object oDb, string strField)
        {
            object oRes = ValueGet(oDb, strField);
            if (oRes.GetType() == typeof(int))
                return System.Convert.ToInt32(oRes);
            return 0;
        }

        public static double ToDouble(object oDb, string strField)
        {
            object oRes = ValueGet(oDb, strField);
            if (oRes.GetType() == typeof(double))
                return System.Convert.ToDouble(oRes);
            return 0;
        }

        public static string ToString(object oDb, string strField)
        {
            object oRes = ValueGet(oDb, strField);
            if (oRes.GetType() == typeof(string))
                return oRes.ToString().Trim();
            return "";
        }

        /// <summary>
        /// Uses DateTime's default value when the date read gives null; a failed read gives a boxed
        /// false, which Convert.ToDateTime rejects with an InvalidCastException. A time text is
        /// split on ':' into hour, minute and second, missing parts staying 0, and replaces any
        /// time in the date; "14:30" gives 14, 30 and 0.
        /// </summary>
        public static DateTime ToDateTime(object oDb, string DateField, string TimeField = "")
        {
            DateTime oTime;
            object oRes = ValueGet(oDb, DateField);
            if (oRes != null)
                oTime = System.Convert.ToDateTime(oRes);
            else
                oTime = new DateTime();
            if (TimeField != null && TimeField != "")
            {
                string strTime = ToString(oDb, TimeField);
                string[] arrTime = strTime.Split(new char[] { ':' });
                int nHour = 0;
                int nMinute = 0;
                int nSec = 0;
                if (arrTime.Length > 0)
                {
                    nHour = braraVia.Common.Convert.ToInt(arrTime[0]);
                    if (arrTime.Length > 1)
                    {
                        nMinute = braraVia.Common.Convert.ToInt(arrTime[1]);
                        if (arrTime.Length > 2)
                            nSec = braraVia.Common.Convert.ToInt(arrTime[2]);
                    }
                }
                oTime = new DateTime(oTime.Year, oTime.Month, oTime.Day, nHour, nMinute, nSec);
            }
            return oTime;
        }

        /// <summary>
        /// Every exception becomes a boxed false, so a failure cannot be told apart from a member
        /// that really returned false.
        /// </summary>
        private static object Invoke(object oObj,
                                     string strMember,
                                     BindingFlags nFlags,
                                     Binder oBinder,
                                     params object[] arrParams)
        {
            string strMsg = "";
            try
            {
                return oObj.GetType().InvokeMember(strMember, nFlags, null, oObj, arrParams);
            }
            catch (TargetInvocationException ex)
            {
                strMsg = ex.InnerException.Message;
                return false;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return false;
            }
        }

        public static bool Append(object oDb)
        {
            return IsTrue(Do(oDb, "Append"));
        }

        /// <summary>
        /// True only if appending, writing all values and returning to the first record all
        /// succeed. The steps stop at the first failure, but the appended record stays, possibly
        /// with only part of the values written.
        /// </summary>
        public static bool Append(object oDb, DataRecord lstValues)
        {
            if (Append(oDb))
                if (ValueSet(oDb, lstValues))
                    if (GoTop(oDb))
                        return true;
            return false;
        }

        /// <summary>
        /// Null is ignored; otherwise the table is closed on the server before its wrapper is
        /// released.
        /// </summary>
        public static void Close(object oDb)
        {
            if (oDb != null)
            {
                Do(oDb, "Close");
                DestroyComObject(oDb);
            }
        }

        /// <summary>
        /// A failed call returns a boxed false and so gives 0.
        /// </summary>
        public static int Count(object oDb)
        {
            object oRet = Do(oDb, "Count");
            if (oRet.GetType() == typeof(int))
                return System.Convert.ToInt32(oRet);
            else
                return 0;
        }

        public static bool Delete(object oDb)
        {
            return IsTrue(Do(oDb, "Delete"));
        }

        public static bool Deleted(object oDb)
        {
            return IsTrue(Get(oDb, "Deleted"));
        }

        public static object Do(object oDb, string strMethod, params object[] arrParams)
        {
            return Invoke(oDb, strMethod, BindingFlags.InvokeMethod, null, arrParams);
        }

        public static void Error(Exception ex)
        {
        }

        /// <summary>
        /// Walks the 1-based field positions up to FCount, asking FieldInfo with selectors 1 to 4
        /// for NAME, TYPE, LEN and DEC. If FCount fails, the boxed false converts to 0 and the
        /// result is empty.
        /// </summary>
        public static DataRecords FieldInfo(object oDb)
        {
            DataRecords ret = new DataRecords();
            int nCount = System.Convert.ToInt16(Do(oDb, "FCount"));
            for (int i = 1; i <= nCount; i++)
            {
                DataRecord ri = new DataRecord();
                ri.Add("NAME", Do(oDb, "FieldInfo", (int)1, i));
                ri.Add("TYPE", Do(oDb, "FieldInfo", (int)2, i));
                ri.Add("LEN", Do(oDb, "FieldInfo", (int)3, i));
                ri.Add("DEC", Do(oDb, "FieldInfo", (int)4, i));
                ret.Add(ri);
            }
            return ret;
        }

        public static string FieldName(object oDb, int nField)
        {
            return Do(oDb, "FieldInfo", (int)1, nField).ToString();
        }

        public static object Get(object oDb, string strProp, params object[] arrParams)
        {
            return Invoke(oDb, strProp, BindingFlags.GetProperty, null, arrParams);
        }

        public static bool GoTop(object oDb)
        {
            return IsTrue(Do(oDb, "GoTop"));
        }

        /// <summary>
        /// A failed EOF read yields false, so NotEOF then returns true.
        /// </summary>
        public static bool NotEOF(object oDb)
        {
            return !IsTrue(Get(oDb, "EOF"));
        }


        public static object Query(object oDb, string SearchField, object Condition, string[] Fields)
        {
            return Do(oDb, "OvQueryEx", Fields, SearchField, Condition);
        }

        public static bool Save(object oDb)
        {
            return IsTrue(Do(oDb, "SaveRecord"));
        }

        public static bool Seek(object oDb, string strValue)
        {
            // A space is appended to the key, so "ABC" is sought as "ABC ".
            return IsTrue(Do(oDb, "Seek", strValue + " "));
        }

        public static object Set(object oDb, string strProp, params object[] arrParams)
        {
            return Invoke(oDb, strProp, BindingFlags.SetProperty, null, arrParams);
        }

        public static bool Skip(object oDb)
        {
            return IsTrue(Do(oDb, "Skip"));
        }

        /// <summary>
        /// GoTop runs whatever the outcome and its result is ignored. Unlike IsTrue,
        /// Convert.ToBoolean also counts a non-bool result such as a nonzero number as true.
        /// </summary>
        public static bool SetOrder(object oDb, string strIndexName)
        {
            object ret = Do(oDb, "SetOrder", strIndexName);
            GoTop(oDb);
            return System.Convert.ToBoolean(ret);
        }

        public static bool SetFilter(object oDb, string strFilter)
        {
            object oRet = Do(oDb, "SetFilter", strFilter);
            GoTop(oDb);
            return IsTrue(oRet);
        }

        /// <summary>
        /// A failed read comes back as a boxed false, so the table then counts as not in use.
        /// </summary>
        public static bool Used(object oDb)
        {
            object ret = Get(oDb, "Used");
            return System.Convert.ToBoolean(ret);
        }

        /// <summary>
        /// Costs three server calls: the raw value, then the type code (selector 2) and decimal
        /// count (selector 4) by field name. C and M become trimmed strings; L is cast to bool,
        /// throwing if the raw value is not one; N becomes Common.Convert.ToInt's result with zero
        /// decimals, otherwise a double parsed from its text in the current culture. Other type
        /// codes keep the raw value.
        /// </summary>
        public static object ValueGet(object oDb, string strField)
        {
            object oRes = Do(oDb, "Fieldget", strField);
            string strType = Do(oDb, "FieldInfo", (int)2, strField).ToString();
            string strDec = Do(oDb, "FieldInfo", (int)4, strField).ToString();
            if ((strType == "C") || (strType == "M"))
                oRes = oRes.ToString().Trim();
            else if (strType == "L")
                oRes = (bool)oRes;
            else if (strType == "N")
                if (strDec == "0")
                    oRes = Common.Convert.ToInt(oRes);
                else
                    oRes = System.Convert.ToDouble(oRes.ToString());
            return oRes;
        }

        /// <summary>
        /// Int16 values are widened to Int32 before Fieldput. Success means Fieldput returned true
        /// or a value Common.Convert.IsEqual finds equal to the one written; a null result fails,
        /// and a null oValue throws.
        /// </summary>
        public static bool ValueSet(object oDb, string strField, object oValue)
        {
            object ret;
            if (oValue.GetType() == typeof(Int16))
                ret = Do(oDb, "Fieldput", strField, System.Convert.ToInt32(oValue));

            else
                ret = Do(oDb, "Fieldput", strField, oValue);
            bool res = (ret != null)
                    && (((ret.GetType() == typeof(bool)) && ((bool)ret))
                        || Common.Convert.IsEqual(oValue, ret));
            return res;
        }

        /// <summary>
        /// Writes every pair even after a failure; true only if all writes succeed, and true for an
        /// empty record.
        /// </summary>
        public static bool ValueSet(object oDb, DataRecord lstValues)
        {
            bool res = true;
            foreach (KeyValuePair<string, object> pair in lstValues)
                if (!ValueSet(oDb, pair.Key, pair.Value))
                    res = false;
            return res;
        }
    }
}
