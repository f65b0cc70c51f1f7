/*
 * Holds one profile-and-code entry of the object catalog extended by a name, description and id
 * for each of two XPlanGML versions, and caches entries in a static dictionary keyed by
 * ScCode.GetComb. The public constructors check the pair with CheckData, then read the base
 * columns plus the six XPL columns through the inherited database read. GetData serves cached
 * entries or builds and caches new ones until Reset clears them; GetId and GetIdForSchema answer
 * -1 unless the validation state is CorrectData.
 */
using System;
using System.Collections.Generic;
using braraVia.Common;
using braraVia.DM.Info;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Enumeration an Versionen des XPlanGML-Standards
    /// </summary>
    public enum XPlanVersion
    {
        Version3 = 3,
        Version4 = 4
    }

    /// <summary>
    /// Speicherung der Definitonsdaten für ein XPlanGML-Objekt (betrifft ein Code!)
    /// </summary>
    public class ScObjDataXPlan : ScObjData
    {
        /// <summary>
        /// Filled only when the base read returns a record; otherwise the strings stay null and the
        /// ids 0.
        /// </summary>
        private string _Version3Name;
        private string _Version3Desc;
        private int _Version3Id;

        private string _Version4Name;
        private string _Version4Desc;
        private int _Version4Id;

        /// <summary>
        /// Returns the cache dictionary itself, so changes made by callers affect every later
        /// GetData.
        /// </summary>
        public static Dictionary<string, ScObjDataXPlan> ReadedData
        {
            get { return _ReadedData; }
        }

        public static bool UseList
        {
            get { return true; }
        }

        public string Version3Name
        {
            get { return _Version3Name; }
        }

        public string Version3Desc
        {
            get { return _Version3Desc; }
        }

        public int Version3Id
        {
            get { return _Version3Id; }
        }

        public string Version4Name
        {
            get { return _Version4Name; }
        }

        public string Version4Desc
        {
            get { return _Version4Desc; }
        }

        public int Version4Id
        {
            get { return _Version4Id; }
        }

        /// <summary>
        /// Ergebnis der Prüfung von Profil und Code im Objektkatalog.
        /// </summary>
        public ScDataState ValidationState
        {
            get { return _ValidationState; }
        }

        /// <summary>
        /// Id des Konvertierungsfalls, dem der Code in der Exporttabelle (CONV_EXPORT) der XPlanGML-Schemaversion zugeordnet
        /// ist; -1, wenn die Katalogdaten nicht stimmen, es die Version nicht gibt oder der Code keine Zuordnung hat.
        /// </summary>
        public int GetIdForSchema(double version)
        {
            if (_ValidationState != ScDataState.CorrectData || !XPlanGML.SchemaVersion.AvailableVersions.Contains(version))
                return -1;
            // A null from Scalar maps to -1; any other value goes through Convert.ToInt32, which
            // throws for values that are not numeric.
            object uId = XPlanGML.XDb.Scalar(XPlanGML.SchemaVersion.Get(version).DatabaseFile, "select CASE_ID from CONV_EXPORT where SC_PROF = @p0 and SC_CODE = @p1 order by ID", _ScData.Prof, _ScData.Code);
            return uId == null ? -1 : System.Convert.ToInt32(uId);
        }

        /// <summary>
        /// Leaves the object unchecked and unread.
        /// </summary>
        protected ScObjDataXPlan() { }

        public ScObjDataXPlan(ScCode oCode)
            : this(oCode.Prof, oCode.Code)
        {
        }

        /// <summary>
        /// Each construction hits the database; GetData caches instances so this happens once per
        /// pair.
        /// </summary>
        public ScObjDataXPlan(string strProf, string strCode)
        {
            CheckData(strProf, strCode);
            ReadFromDatabase();
        }

        /// <summary>
        /// Extends the base record with the six XPL columns under the same names used for reading.
        /// </summary>
        public override DataRecord AsRecord()
        {
            DataRecord aRecord = base.AsRecord();

            aRecord.Add("XPL3NAME", _Version3Name);
            aRecord.Add("XPL3DESC", _Version3Desc);
            aRecord.Add("XPL3ID", _Version3Id);
            aRecord.Add("XPL4NAME", _Version4Name);
            aRecord.Add("XPL4DESC", _Version4Desc);
            aRecord.Add("XPL4ID", _Version4Id);

            return aRecord;
        }

        public static ScObjDataXPlan GetData(ScCode oCode)
        {
            return GetData(oCode.Prof, oCode.Code);
        }

        /// <summary>
        /// On a miss the new entry is cached even if its data proved invalid, so it keeps answering
        /// -1 until Reset.
        /// </summary>
        public static ScObjDataXPlan GetData(string strProf, string strCode)
        {
            string strComb = ScCode.GetComb(strProf, strCode);
            if (_ReadedData.Count > 0 && _ReadedData.ContainsKey(strComb))
                return _ReadedData[strComb];
            else
            {
                ScObjDataXPlan aData = new ScObjDataXPlan(strProf, strCode);
                _ReadedData.Add(strComb, aData);
                return aData;
            }
        }

        public static int GetId(ScCode oCode, XPlanVersion nVersion)
        {
            return GetId(oCode.Prof, oCode.Code, nVersion);
        }

        /// <summary>
        /// Other enum values, such as one cast from 5, fall through the switch to -1.
        /// </summary>
        public static int GetId(string strProf, string strCode, XPlanVersion nVersion)
        {
            ScObjDataXPlan aData = GetData(strProf, strCode);
            if (aData._ValidationState == ScDataState.CorrectData)
                switch (nVersion)
                {
                    case XPlanVersion.Version3:
                        return aData._Version3Id;
                    case XPlanVersion.Version4:
                        return aData._Version4Id;
                }
            return -1;
        }

        protected override void ReadFromDatabase()
        {
            ReadFromDatabase(_Fields);
        }

        /// <summary>
        /// A null record from the base read leaves the version fields as they were.
        /// </summary>
        protected override DataRecord ReadFromDatabase(string[] arrFields)
        {
            DataRecord aRecord = base.ReadFromDatabase(arrFields);
            if (aRecord != null)
            {
                _Version3Name = Common.Convert.ToString(aRecord["XPL3NAME"], false);
                _Version3Desc = Common.Convert.ToString(aRecord["XPL3DESC"], false);
                _Version3Id = Common.Convert.ToInt(aRecord["XPL3ID"]);
                _Version4Name = Common.Convert.ToString(aRecord["XPL4NAME"], false);
                _Version4Desc = Common.Convert.ToString(aRecord["XPL4DESC"], false);
                _Version4Id = Common.Convert.ToInt(aRecord["XPL4ID"]);
            }
            return aRecord;
        }

        /// <summary>
        /// Base columns first, then the XPL columns; those names must match the keys read in
        /// ReadFromDatabase and written by AsRecord.
        /// </summary>
        private static string[] _Fields = new string[] {"FLAECHE", "TYPUS", "MITSYMB", "UEBERL", "INSEL_KENN",
                                                        "WERT1", "WERT2", "WERT3", "RECHT", "RECHT2", "XPL3NAME", "XPL3DESC",
                                                        "XPL3ID", "XPL4NAME", "XPL4DESC", "XPL4ID"};
        
        /// <summary>
        /// Shared by all callers until Reset clears it.
        /// </summary>
        private static Dictionary<string, ScObjDataXPlan> _ReadedData = new Dictionary<string, ScObjDataXPlan>();

        /// <summary>
        /// Makes the next GetData for every pair read the database again.
        /// </summary>
        public static void Reset()
        {
            _ReadedData.Clear();
        }
    }
}
