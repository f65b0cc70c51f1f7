using System;
using System.Linq;
using Teigha.Runtime;
using Bricscad.ApplicationServices;
using Bricscad.Windows;
using Bricscad.Ribbon;

namespace braraVia.SelraTix {
	public static class ScMenu {

		private const string MnuExtension = ".cui";

		/// <summary>
		/// Der Name der Haupt-Menüdatei (aus MENUNAME, mit Erweiterung).
		/// </summary>
		public static string MainMenuFile {
			get {
				// MENUNAME holds the name without extension, so ".cui" is appended; for example
				// "main" becomes "main.cui".
				return Bricscad.ApplicationServices.Application.GetSystemVariable("MENUNAME").ToString() + ScMenu.MnuExtension;
			}
		}


		/// <summary>
		/// Der Name der Produktmenüdatei(SelraTix, mit Pfad).
		/// </summary>
		public static string ProductMenuFile {
			get {
				string strDir = ScProduct.GetDir("MNU");
				string strFile = Properties.Version.Name + ScMenu.MnuExtension;
				// Plain concatenation, so the directory from GetDir must already end with a
				// separator.
				return strDir + strFile;
			}
		}


		/// <summary>
		/// Der Name der Menugruppe der Produktmenüdatei(SelraTix).
		/// </summary>
		public static string ProductMenuGroupName {
			get {
				return Properties.Version.Name.ToUpper();
			}
		}


		/// <summary>
		/// Das Layout-Panel der SelraTix-Tab wird an die Layout-Tab des Ribbons angehängt.
		/// Das geht aber erst bei IsInit == true, sonst wird es für das Idle-Ereignis vorgemerkt.
		/// </summary>
		/// <remarks>
		/// Kann<bold> nicht im Initialize()-Ereignis ausgeführt werden</bold>! Das Ribbon
		/// ist dann noch nicht fertig aufgebaut.
		/// Idle und IsInit.
		/// </remarks>
		public static bool AppendLayoutGroup() {
			bool boRet = false;

			// Before the first idle event the ribbon cannot be changed, so the request is only
			// flagged for OnIdle and the return value is true.
			if (ScMenuExtension._IsInit) {
				try {
					// Zugriff auf das Ribbon.
					RibbonControl rbn = ComponentManager.Ribbon;

					RibbonTabCollection coll = rbn.Tabs;
					RibbonTab tabSelraTix = rbn.FindTab("SELRATIX.MFL_SELRATIX");

					if (tabSelraTix != null) {
						// Die Panels von SELRATIX sind im GUI nicht vorhanden, daher der nachfolgende Aufruf auf Tab SELRATIX.
						if (tabSelraTix.Panels.Count == 0) {
							// Aufrufende der Tab wird gemerkt und spätere wieder aktiviert.
							RibbonTab calledTab = rbn.ActiveTab;
							// Activating the tab once makes its panels available; switching back
							// afterwards keeps the user's current tab.
							rbn.ActiveTab = tabSelraTix;
							rbn.ActiveTab = calledTab;
						}

						// Das Layout-Panel der SelraTix-Tab suchen.
						RibbonPanel mnu = tabSelraTix.FindPanel("MFG_LAYOUT");

						if (mnu != null) {
							RibbonTab tabLayout = null;
							// The layout tab is searched under several IDs in turn; the first
							// found gets the panel.
							tabLayout = rbn.FindTab("ACAD.RBN_LayoutTools"); // -> Layout-Ansicht
							if (tabLayout == null) tabLayout = rbn.FindTab("CIVIL.RBN_LayoutTools");
							if (tabLayout == null) tabLayout = rbn.FindTab("CIVIL.ID_Civil3DOutput");
							if (tabLayout == null) tabLayout = rbn.FindTab("ACAD.ID_TabOutput");

							if (tabLayout != null) {
								RibbonPanelCollection tabLayoutPanels = tabLayout.Panels;

								if (tabLayoutPanels.Count == 0) { // Panelnamen sind nicht ermittelbar
									// Aufrufende der Tab wird gemerkt und spätere wieder aktiviert.
									RibbonTab calledTab = rbn.ActiveTab;
									// Same activate-and-restore trick so that the layout tab's
									// panel list becomes available for the Contains check.
									rbn.ActiveTab = tabLayout;
									rbn.ActiveTab = calledTab;
								}

								// Das Menü gegebenenfalls nachanhängen.
								if (!tabLayoutPanels.Contains(mnu)) tabLayoutPanels.Add(mnu);

								boRet = true;
							}
						}
					}
				} catch (System.Exception exp) {
					// A failure here leaves boRet false; the ribbon may not be fully built yet.
					string strMsg = exp.Message;
					// Es sind noch nicht alle Elemente -> Gib Zeit!
				}
			} else boRet = ScMenuExtension._AppendLayoutBatch = true;

			return boRet;
		}


		/// <summary>
		/// Das Ribbon ist beim Starten noch nicht fertig aufgebaut oder bereit (isInit = true).
		/// Man kann also dann kein Ribbon verändern. Also muss man sich später noch einmal "melden".
		/// Darum passiert der Tabs-ReAppend in diesem Fall im Idle(-Ereignis).
		/// </summary>
		public static bool ReAppendRibbons() {

			bool boRet = false;

			// After init this returns false, since nothing is done inside the try block.
			if (ScMenuExtension._IsInit) {
				try {
				} catch (System.Exception exp) {
					string strMsg = exp.Message;
					// Es sind noch nicht alle Elemente -> Gib Zeit!
				}
			}
                        else boRet=ScMenuExtension._ReAppendTabs = true;
 
			return boRet;
		}

	}
}
