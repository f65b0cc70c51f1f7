using System;
using System.Linq;
using Teigha.Runtime;
using Bricscad.ApplicationServices;
using Bricscad.Windows;
using Bricscad.Ribbon;
using System.Collections.Generic;


namespace braraVia.SelraTix {
	public static class ScRibbon {

		/// <summary>
		/// Liefert den Namen der übergebenen Tab (Name, Title oder Id).
		/// </summary>
		/// <param name="oTab">RibbonTab-Element</param>
		private static string GetTabName(RibbonTab oTab) {
			string name = "";
            // The first non-null value among Name, Title and Id is used; if all are null the
            // result is an empty string.
            if (oTab.Name != null) name = oTab.Name;
            else if (oTab.Title != null) name = oTab.Title;
            else if (oTab.Id != null) name = oTab.Id;
			return name;
		}


		/// <summary>
		/// Liefert das zugehörige RibbonControl und holt und initialisiert es gegebenenfalls.
		/// </summary>
		private static RibbonControl GetRibbonControl() {
			// Creates the ribbon palette set on first use, so reading tabs can create the ribbon
			// as a side effect.
			if ( RibbonServices.RibbonPaletteSet != null && RibbonServices.RibbonPaletteSet.RibbonControl != null) return RibbonServices.RibbonPaletteSet.RibbonControl;

			// Sonst muss erst das Ribbon-PaletteSet angelegt werden.
			RibbonServices.CreateRibbonPaletteSet();
			RibbonPaletteSet set = RibbonServices.RibbonPaletteSet;
			RibbonControl ribbon = set.RibbonControl;
			return ribbon;
		}



		/// <summary>
		/// Tab-Name der Ribbonleiste READ/WRITE
		/// </summary>
		public static string ActiveTab {
			get {
				RibbonControl rbn = GetRibbonControl();

				if (rbn != null && rbn.ActiveTab != null)
					return GetTabName(rbn.ActiveTab);
                else
				    return null;
			}
			set {
				RibbonControl rbn = GetRibbonControl();

				if (rbn != null) {
					// Both sides are uppercased, so matching ignores case.
					RibbonTab oTab = rbn.Tabs.FirstOrDefault(
						(oItem) => GetTabName(oItem).ToUpper() == value.ToUpper()
					);

					if (oTab != null) rbn.ActiveTab = oTab;
				}
			}
		}



		/// <summary>
		/// Aktiviert die gewünschte Tab.
		/// </summary>
		public static bool Activate(string strTabName) {
			bool boRet = false;
			// Both sides are uppercased, so matching ignores case, as in the ActiveTab setter.
			strTabName = strTabName.ToUpper();
			RibbonControl rbn = GetRibbonControl();

			if (rbn != null) {
				RibbonTab oTab = rbn.Tabs.FirstOrDefault(
					(oItem) => GetTabName(oItem).ToUpper() == strTabName
				);
				if (oTab == null) {
					return false;
				} else if (oTab.Equals(rbn.ActiveTab)) return true;
				boRet = true;
				rbn.ActiveTab = oTab;
			}

			return boRet;
		}


		/// <summary>
		/// Liefert die Liste der verfügbaren Ribbons.
		/// </summary>
		public static List<string> GetList() {
			List<string> list = new List<string>();

			RibbonControl rbn = GetRibbonControl();

			if (rbn != null) {
				foreach (RibbonTab oTab in rbn.Tabs) list.Add(GetTabName(oTab));
			}

			return list;
		}


		/// <summary>
		/// Liefert die Liste der verfügbaren Ribbons.
		/// </summary>
		public static List<string> GetList(bool isVisible) {
			List<string> list = new List<string>();

			RibbonControl rbn = GetRibbonControl();

			if (rbn != null) {
				// The isVisible argument is not evaluated, so this returns the same list as
				// GetList().
				foreach (RibbonTab oTab in rbn.Tabs) list.Add(GetTabName(oTab));
			}

			return list;
		}


		/// <summary>
		/// Prüft, ob die Tab im Ribbon vorhanden ist.
		/// </summary>
		public static bool OnRibbonControl(string strTabName) {
			strTabName = strTabName.ToUpper();
			RibbonControl rbn = GetRibbonControl();

			bool exists = rbn != null && rbn.Tabs.Any(
				(oItem) => GetTabName(oItem).ToUpper() == strTabName
			);

			return exists;
		}
	}
}
