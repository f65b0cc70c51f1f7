using braraVia.Common;

namespace braraVia.SelraTix.XPlanGML.City
{
	/// <summary>
	/// Eine Gemeinde (XP_Gemeinde): amtlicher Gemeindeschlüssel, Regionalschlüssel, Name und Ortsteil.
	/// </summary>
	public class CityItem
	{
		public string Ags { get; set; }
		public string Rs { get; set; }
		public string Name { get; set; }
		public string District { get; set; }

		/// <summary>true, wenn Gemeindeschlüssel und Name angegeben sind</summary>
		public bool IsValid
		{
			get { return !string.IsNullOrEmpty(Ags) && !string.IsNullOrEmpty(Name); }
		}

		/// <summary>Die Werte unter den Namen der XPlanGML-Elemente: ags, rs, gemeindeName, ortsteilName</summary>
		public DataRecord AsDictionary()
		{
			var oRec = new DataRecord();
			oRec.Add("ags", Ags ?? "");
			oRec.Add("rs", Rs ?? "");
			oRec.Add("gemeindeName", Name ?? "");
			oRec.Add("ortsteilName", District ?? "");
			return oRec;
		}

		public override string ToString()
		{
			return Name + (string.IsNullOrEmpty(District) ? "" : " - " + District) + " (" + Ags + ")";
		}
	}
}
