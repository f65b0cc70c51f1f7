namespace braraVia.Analyse
{
	using braraVia.SelraTix;

	/// <summary>
	/// <para type="Description">Definition (Profil und Code) der Statistik-Objekte mit ihren Katalogdaten und der Anzahl
	/// der Objekte in der Zeichnung</para>
	/// </summary>
	///
	public class ScStatisticObjDef
	{
		private int _Count = 1;

		/// <summary>
		/// <para type="Description">Neue Definition; sie zählt bereits das erste Objekt</para>
		/// </summary>
		///
		/// <param name="strProf" type="string">
		/// <para>Strukturprofil, null = Objekt aus alter Version ohne Profilkennung</para>
		/// </param>
		/// <param name="strCode" type="string">
		/// <para>Objektschlüssel</para>
		/// </param>
		///
		public ScStatisticObjDef(string strProf, string strCode)
		{
			Profile = strProf;
			Code = strCode;
			ScStatisticProf oProf = new ScStatisticProf(strProf);
			ProfileName = oProf.Name;
			// Ein Profil, das nicht installiert ist, wird gar nicht erst im Katalog gesucht;
			// ohne Profil (alte Version) wird der Code im aktiven Profil gesucht.
			if (strProf != null && !oProf.IsValid)
				ErrorCode = ScDataState.NotConfiguredProfile | ScStatGeometry.ErrCodes.ProfileOld;
			else
			{
				ScObjData oData = new ScObjData(strProf, strCode);
				ErrorCode = oData.ValidationState;
				Typus = oData.Name;
				GeomDef = oData.Topology;
				SearchForIslands = oData.IslandDetection;
			}
			IsValid = ErrorCode == ScDataState.CorrectData;
			// Alle Objekte ohne Profil und Code laufen in einem Fehlereintrag zusammen
			if (strProf == null && strCode == null) ErrorCode |= ErrorConditions.MultipleOccurrences;
			if (Typus == null)
				Typus = strCode == null || strCode == "" ? "*** Objekt ohne Schlüssel ***" : "*** Unbekannter Schlüssel " + strCode + " ***";
		}

		/// <summary>
		/// <para type="Description">Objektschlüssel, wie am Objekt gespeichert</para>
		/// </summary>
		public string Code { get; private set; }
		/// <summary>
		/// <para type="Description">Strukturprofil, wie am Objekt gespeichert (null = alte Version)</para>
		/// </summary>
		public string Profile { get; private set; }
		/// <summary>
		/// <para type="Description">Anzeigename des Profils (siehe ScStatisticProf)</para>
		/// </summary>
		public string ProfileName { get; private set; }
		/// <summary>
		/// <para type="Description">Bezeichnung aus dem Katalog (TYPUS) oder ein Hinweis auf den fehlenden Eintrag</para>
		/// </summary>
		public string Typus { get; private set; }
		/// <summary>
		/// <para type="Description">Profil und Code in einer Zeichenkette (Sortierschlüssel)</para>
		/// </summary>
		public string Comb
		{
			get { return ScCode.GetComb(Profile, Code); }
		}
		/// <summary>
		/// <para type="Description">Topologie laut Katalog (FLAECHE)</para>
		/// </summary>
		public GeometryType GeomDef { get; private set; } = GeometryType.Unknown;
		/// <summary>
		/// <para type="Description">Objekt ohne Profilkennung (aus alter Version)</para>
		/// </summary>
		public bool IsOld
		{
			get { return Profile == null; }
		}
		/// <summary>
		/// <para type="Description">Profil und Code im Katalog gefunden</para>
		/// </summary>
		public bool IsValid { get; private set; }
		/// <summary>
		/// <para type="Description">Prüfstatus mit den Fehlerbits der Statistik (ScStatGeometry.ErrCodes, ErrorConditions)</para>
		/// </summary>
		public ScDataState ErrorCode { get; private set; }
		/// <summary>
		/// <para type="Description">Flächen dieses Codes ziehen Inseln aller Codes ab (INSEL_KENN = 1)</para>
		/// </summary>
		public bool SearchForIslands { get; private set; }
		/// <summary>
		/// <para type="Description">Anzahl der Objekte</para>
		/// </summary>
		public int Count
		{
			get { return _Count; }
		}
		/// <summary>
		/// <para type="Description">Zählt nAdd Objekte hinzu</para>
		/// </summary>
		public int Inc(int nAdd)
		{
			return _Count += nAdd;
		}
		/// <summary>
		/// <para type="Description">Zählt nSub Objekte ab</para>
		/// </summary>
		public int Dec(int nSub)
		{
			return _Count -= nSub;
		}
	}
}
