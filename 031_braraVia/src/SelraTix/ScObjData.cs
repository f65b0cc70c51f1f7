using System.Collections.Generic;
using braraVia.Common;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Definitionsdaten eines SelraTix-Objekts (Profil und Code) aus dem Objektkatalog; Basis von ScObj.
    /// Ablauf: CheckData prüft Profil und Code, ReadFromDatabase liest die Katalogspalten.
    /// </summary>
    public class ScObjData
    {
        protected ScCode _ScData;
        protected ScDataState _ValidationState;
        protected string _Name;
        protected GeometryType _Topology = GeometryType.Unknown;
        protected bool _HasSymbol;
        protected bool _IsOverlayObject;
        protected string _IslandId;
        protected double _Value1;
        protected double _Value2;
        protected double _Value3;
        protected string _Legend1;
        protected string _Legend2;

        /// <summary>
        /// Profil und Code; Count zählt, solange UseList gilt, die gelesenen Objekte mit diesem Code.
        /// </summary>
        public ScCode ScData
        {
            get { return _ScData; }
        }

        /// <summary>
        /// Bezeichnung (Katalogspalte TYPUS).
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Topologie (Katalogspalte FLAECHE).
        /// </summary>
        public GeometryType Topology
        {
            get { return _Topology; }
        }

        /// <summary>
        /// true, wenn zum Code ein Symbol gehört (Katalogspalte MITSYMB).
        /// </summary>
        public bool HasSymbol
        {
            get { return _HasSymbol; }
        }

        /// <summary>
        /// Ergebnis der Prüfung von Profil und Code.
        /// </summary>
        public ScDataState ValidationState
        {
            get { return _ValidationState; }
        }

        /// <summary>
        /// true, wenn Profil und Code im Katalog gefunden sind.
        /// </summary>
        public bool IsValid
        {
            get { return _ValidationState == ScDataState.Ok; }
        }

        /// <summary>
        /// true, wenn die Fläche Inseln aller Codes abzieht (Katalogspalte INSEL_KENN = 1); sonst nur
        /// Überlagerungen desselben Codes und Ausschlussflächen.
        /// </summary>
        public bool IslandDetection
        {
            get { return Common.Convert.ToInt(_IslandId) == 1; }
        }

        /// <summary>
        /// Legendentext 1 und 2 (Katalogspalten RECHT und RECHT2).
        /// </summary>
        public string Legend1
        {
            get { return _Legend1; }
        }

        public string Legend2
        {
            get { return _Legend2; }
        }

        /// <summary>
        /// Die Werte 1 bis 3 (Katalogspalten WERT1 bis WERT3).
        /// </summary>
        public double Value1
        {
            get { return _Value1; }
        }

        public double Value2
        {
            get { return _Value2; }
        }

        public double Value3
        {
            get { return _Value3; }
        }

        /// <summary>
        /// Solange true, liest ReadFromDatabase jeden Code nur einmal und sammelt die Daten in ReadedData.
        /// Jedes Setzen leert ReadedData.
        /// </summary>
        public static bool UseList
        {
            get { return _UseList; }
            set
            {
                _UseList = value;
                _ReadedData.Clear();
            }
        }

        /// <summary>
        /// Die gelesenen Daten je ScCode.GetComb(Profil, Code), gesammelt solange UseList gilt.
        /// </summary>
        public static Dictionary<string, ScObjData> ReadedData
        {
            get { return _ReadedData; }
        }

        protected ScObjData() { }

        public ScObjData(string strProf, string strCode)
        {
            CheckData(strProf, strCode);
            ReadFromDatabase();
        }

        public ScObjData(ScCode oCode)
            : this(oCode.Prof, oCode.Code)
        {
        }

        /// <summary>
        /// Setzt Profil und Code; ohne Profil gilt das aktive Profil. Ein Profil, das nicht installiert ist,
        /// oder ein leerer Code wird im Prüfstatus vermerkt.
        /// </summary>
        protected void CheckData(string strProf, string strCode)
        {
            if (string.IsNullOrEmpty(strProf)) strProf = ObjectProfiles.ActiveProfileID;
            _ScData = new ScCode(strProf, strCode == null ? "" : strCode);
            if (ObjectProfiles.Installed[_ScData.Prof] == null) _ValidationState = ScDataState.NotConfiguredProfile;
            else if (_ScData.Code == "") _ValidationState = ScDataState.NotConfiguredIcadClass;
            else _ValidationState = ScDataState.CorrectData;
        }

        protected virtual void ReadFromDatabase()
        {
            ReadFromDatabase(_Fields);
        }

        /// <summary>
        /// Liest die Felder des Codes aus dem Katalog; null, wenn die Prüfung fehlschlug oder der Code fehlt.
        /// Count zählt die Objekte mit diesen Daten: solange UseList gilt, übernimmt ein schon gelesener Code die Daten aus ReadedData und zählt dort mit, sonst 1.
        /// </summary>
        protected virtual DataRecord ReadFromDatabase(string[] arrFields)
        {
            ScObjData oRead;
            if (_UseList && _ReadedData.TryGetValue(_ScData.Comb, out oRead))
            {
                oRead._ScData.Count++;
                _ScData = oRead._ScData;
                _ValidationState = oRead._ValidationState;
                _Name = oRead._Name;
                _Topology = oRead._Topology;
                _HasSymbol = oRead._HasSymbol;
                _IsOverlayObject = oRead._IsOverlayObject;
                _IslandId = oRead._IslandId;
                _Value1 = oRead._Value1;
                _Value2 = oRead._Value2;
                _Value3 = oRead._Value3;
                _Legend1 = oRead._Legend1;
                _Legend2 = oRead._Legend2;
                _Record = oRead._Record;
                return _Record;
            }
            if (_ValidationState == ScDataState.CorrectData)
            {
                _Record = ObjectManager.FieldsGet(_ScData.Prof, _ScData.Code, arrFields, true);
                if (_Record != null)
                {
                    _Name = Common.Convert.ToString(_Record["TYPUS"], false);
                    _Topology = Common.Convert.ToInt(_Record["FLAECHE"]).ToGeometryType();
                    _HasSymbol = Common.Convert.ToInt(_Record["MITSYMB"]) != 0;
                    _IsOverlayObject = Common.Convert.ToInt(_Record["UEBERL"]) != 0;
                    _IslandId = Common.Convert.ToString(_Record["INSEL_KENN"], false);
                    _Value1 = Common.Convert.ToDouble(_Record["WERT1"]);
                    _Value2 = Common.Convert.ToDouble(_Record["WERT2"]);
                    _Value3 = Common.Convert.ToDouble(_Record["WERT3"]);
                    _Legend1 = Common.Convert.ToString(_Record["RECHT"], false);
                    _Legend2 = Common.Convert.ToString(_Record["RECHT2"], false);
                }
                else _ValidationState = ScDataState.NotConfiguredIcadClass;
            }
            _ScData.Count = 1;
            if (_UseList) _ReadedData.Add(_ScData.Comb, this);
            return _Record;
        }

        /// <summary>
        /// Profil, Code und die gelesenen Katalogspalten unter ihren Spaltennamen.
        /// </summary>
        public virtual DataRecord AsRecord()
        {
            DataRecord aRecord = new DataRecord();
            aRecord.Add("PROF", _ScData.Prof);
            aRecord.Add("CODE", _ScData.Code);
            aRecord.Add("FLAECHE", _Topology.ToInt());
            aRecord.Add("TYPUS", _Name);
            aRecord.Add("MITSYMB", _HasSymbol);
            aRecord.Add("UEBERL", _IsOverlayObject);
            aRecord.Add("INSEL_KENN", _IslandId);
            aRecord.Add("WERT1", _Value1);
            aRecord.Add("WERT2", _Value2);
            aRecord.Add("WERT3", _Value3);
            return aRecord;
        }

        private DataRecord _Record;
        private static bool _UseList = false;
        private static Dictionary<string, ScObjData> _ReadedData = new Dictionary<string, ScObjData>();
        private static string[] _Fields = new string[] { "FLAECHE", "TYPUS", "MITSYMB", "UEBERL", "INSEL_KENN", "WERT1", "WERT2", "WERT3", "RECHT", "RECHT2" };
    }

    /// <summary>
    /// Liste von Objektdefinitionen, z.B. die Codes einer Auswahl (ScObj.FromObjList).
    /// </summary>
    public class ScObjDatas : List<ScObjData>
    {
        public ScObjDatas() { }

        public ScObjDatas(IEnumerable<ScObjData> lstItems)
            : base(lstItems)
        {
        }

        /// <summary>
        /// Ein Datensatz (AsRecord) je Objektdefinition.
        /// </summary>
        public DataRecords AsRecords()
        {
            DataRecords lstRecords = new DataRecords();
            ForEach(oItem => lstRecords.Add(oItem.AsRecord()));
            return lstRecords;
        }
    }
}
