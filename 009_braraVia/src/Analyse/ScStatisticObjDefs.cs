namespace braraVia.Analyse
{
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Linq;
	using Autodesk.AutoCAD.DatabaseServices;
	using Autodesk.AutoCAD.Geometry;
	using Autodesk.AutoCAD.Runtime;
	using Autodesk.AutoCAD.ApplicationServices;
	using EColors = Autodesk.AutoCAD.Colors;
	using braraVia.Common;
	using braraVia.SelraTix;

	/// <summary>
	/// <para type="Description">Definitionsliste für Statistik-Objektliste</para>
	/// </summary>
	///
	public class ScStatisticObjDefs : List<ScStatisticObjDef>
	{
		/// <summary>
		/// <para type="Description">Lesender Indexer ermittelt Definitionen über Profil</para>
		/// </summary>
		///
		/// <param name="strProf" type="string">
		/// <para>Strukturprofil</para>
		/// </param>
		///
		/// <returns>
		/// <para type="ScStatisticObjDefs">Objektdefinitionen</para>
		/// <para>leere Liste = nicht gefunden</para>
		/// </returns>
		///
		public ScStatisticObjDefs this[string strProf] {
			// A null profile selects all old entries regardless of profile. The result is never
			// null; an empty list means nothing was found.
			get {
				ScStatisticObjDefs	oResult	= new ScStatisticObjDefs();
				List<ScStatisticObjDef> oDefs;

				// Hauptschleife - Profil/Code suchen
				if (strProf != null)
					oDefs	= this.FindAll(oDef => oDef.Profile == strProf);
				else oDefs = this.FindAll(oDef => oDef.IsOld == true);
				if (oDefs != null && oDefs.Count > 0)
				{
					// The list is a copy made up of the found entries, so sorting it leaves this
					// list's order untouched. Distinct only drops repeated references to the same
					// entry unless the entry type defines its own equality.
					if (oDefs.Count > 1) oResult.AddRange(oDefs.Distinct());
					else oResult.Add(oDefs[0]);
					if (oResult != null) oResult.Sort((oDef1, oDef2) => Convert.CompareTo(oDef1.Code, oDef2.Code, false));
				}
				return oResult;
			}
		}
		/// <summary>
		/// <para type="Description">Lesender Indexer ermittelt Definition über Profil, Code</para>
		/// </summary>
		///
		/// <param name="strProf" type="string">
		/// <para>Strukturprofil</para>
		/// </param>
		/// <param name="strCode" type="string">
		/// <para>Objektschlüssel</para>
		/// </param>
		///
		/// <returns>
		/// <para type="ScStatisticObjDef">Objektdefinition</para>
		/// <para>null = nicht gefunden</para>
		/// </returns>
		///
		public ScStatisticObjDef this[string strProf, string strCode] {
			get {
				if (Count == 0) return null;
				// With both keys null, only old entries flagged for multiple occurrences are
				// returned. The first match wins.
				if (strProf == null && strCode == null)						return this.Where(oObj => oObj.IsOld == true && (oObj.ErrorCode & ErrorConditions.MultipleOccurrences) == ErrorConditions.MultipleOccurrences).FirstOrDefault();	// nur Fehlerobjkte
				// A null profile with a code searches old entries by code alone, ignoring the
				// profile. New entries are never returned here.
				if (strProf == null && strCode != null)						return this.Where(oObj => oObj.IsOld == true && oObj.Code == strCode).FirstOrDefault();			// nur alte Objkte
				// Only entries not marked old are matched, so an old entry with the same profile
				// and code is never counted up or removed through this path.
				return this.Where(oObj => oObj.IsOld == false && oObj.Profile == strProf && oObj.Code == strCode).FirstOrDefault();								// nur neue Objekte
			}
		}

		/// <summary>
		/// <para type="Description">Ermittelt ggf. neue Definition, inkrementiert Zähler</para>
		/// </summary>
		///
		/// <param name="oEnt" type="Entity">
		/// <para>Entity</para>
		/// </param>
		///
		/// <returns>
		/// <para type="ScStatisticObjDef">Definition</para>
		/// </returns>
		///
		public ScStatisticObjDef Add(Entity oEnt)
		{
			// The profile and code read from the entity form the key of the tally. A null profile
			// here sends the lookup to old entries only.
			string		strProf	= ScObj.GetScProf(oEnt);
			string		strCode	= ScObj.GetScCode(oEnt);
			ScStatisticObjDef	oDef;

			// Objekt nachschlagen
			if ((oDef = this[strProf, strCode]) != null)	oDef.Inc(1);
			else	// neu einfügen
			{
				// A new entry is added without Inc, so the constructor is relied on to start its
				// count for this first object.
				oDef	= new ScStatisticObjDef(strProf, strCode);
				base.Add(oDef);
			}
			// fertig
			return oDef;
		}
		/// <summary>
		/// <para type="Description">Ermittelt, ob eine Objektinstanz vorhanden ist</para>
		/// </summary>
		///
		/// <param name="strProf" type="string">
		/// <para>Strukturprofil</para>
		/// </param>
		/// <param name="strCode" type="string">
		/// <para>Code</para>
		/// </param>
		///
		/// <returns>
		/// <para>ob vorhanden</para>
		/// </returns>
		///
		public bool Contains(string strProf, string strCode)	{ return this[strProf, strCode] != null; }
		/// <summary>
		/// <para type="Description">Dekrementiert ggf. Zähler, Löschung</para>
		/// </summary>
		///
		/// <param name="strProf" type="string">
		/// <para>Profilkürzel</para>
		/// </param>
		/// <param name="strCode" type="string">
		/// <para>Code</para>
		/// </param>
		///
		/// <returns>
		/// <para type="bool">
		/// <para>Objekt gefunden?</para>
		/// </para>
		/// </returns>
		///
		public bool Remove(string strProf, string strCode)
		{
			ScStatisticObjDef	oDef	= this[strProf, strCode];

			// nachschlagen
			if (oDef == null)
				return false;
			// An entry with a count of one or less is removed instead of counted down, so no entry
			// stays in the list at zero.
			if (oDef.Count > 1) oDef.Dec(1);
			else base.Remove(oDef);
			return true;
		}
		/// <summary>
		/// <para type="Description">Sortierung der Liste</para>
		/// </summary>
		///
		/// <param name="nField" type="int">
		/// <para>zu sortierendes Sortierfeld</para>
		/// </param>
		/// <param name="isAscending" type="bool">
		/// <para>aufsteigend/absteigend</para>
		/// <para>Default: <c>true</c> = aufsteigend</para>
		/// </param>
		///
		public void Sort(int nField, bool isAscending = true)
		{
			if (this.Count < 1) return;
			if (nField == 0)	// Sortierung nach fortlaufender Nummer
			{
				// Ordering is by Comb only; entries with equal values keep no guaranteed order,
				// because List.Sort is not stable.
				this.Sort((oDef1, oDef2) =>		// 1. Klassifizierung
					Convert.CompareTo(oDef1.Comb, oDef2.Comb, false));
			}
			else if (nField == 1)	// Sortierung nach Objektschlüssel
			{
				this.Sort((oDef1, oDef2) =>		// 1. Klassifizierung
					Convert.CompareTo(oDef1.Code, oDef2.Code, false));
			}
			else if (nField == 2)	// Sortierung nach Profilname
			{
				this.Sort((oDef1, oDef2) =>		// 1. Klassifizierung
					Convert.CompareTo(oDef1.ProfileName, oDef2.ProfileName, true));
			}
			else if (nField == 3)	// Sortierung nach Typus
			{
				this.Sort((oDef1, oDef2) =>		// 1. Klassifizierung
					Convert.CompareTo(oDef1.Typus, oDef2.Typus, true));
			}
			else if (nField == 4)	// Sortierung nach Objekthäufigkeit
			{
				// Sorts by count, with the smallest count first before any reversal.
				this.Sort((oDef1, oDef2) =>		// 1. Klassifizierung
					oDef1.Count.CompareTo(oDef2.Count));
			}
			// Reversing after an ascending sort gives descending order, but entries that compare
			// equal also end up in reverse order. An unknown nField leaves the order unchanged and
			// only the reversal applies.
			if (this.Count > 1 && !isAscending) this.Reverse();	// absteigende Sortierung
		}
	}
}
