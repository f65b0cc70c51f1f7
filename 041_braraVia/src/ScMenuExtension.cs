using System;
using System.Linq;
using System.Collections.Generic;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;

namespace braraVia {

	public class ScMenuExtension : IExtensionApplication {

		/// <summary>
		/// Stays false until the first Idle event; while false, AppendLayoutGroup and
		/// ReAppendRibbons only set the pending flags below instead of touching the ribbon.
		/// </summary>
		internal  static bool _IsInit = false;
		/// <summary>
		/// Set by AppendLayoutGroup when called before _IsInit; OnIdle runs the append once and
		/// clears it.
		/// </summary>
		internal  static bool _AppendLayoutBatch = false;
		internal  static bool _ReAppendTabs = false;

		// Lisp, wie sie in der Mnu aufgerufen werden, schreiben eine Zeile in ein ScError.Log, ein Lisp-Logfile.
		private static void WriteLog(string strLisp, ResultBuffer rb) {
			SelraTix.ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.ToString());
		}


		public void Initialize() {
			// Schreibt die Meldung in die Befehlszeile.
			Bricscad.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage
				("\n" + braraVia.Properties.Version.Name + "-Menüfunktionen werden geladen...");
			Bricscad.ApplicationServices.Application.Idle += OnIdle;
		}


		// Das erste Idle-Ereignis nach dem Start führt die ausstehenden Aktionen einmalig aus.
		private void OnIdle(object sender, EventArgs e) {

			// wird jetzt erst gesetzt, weil es einen Lisp-Block(selratix_menu_ribbon_layout) im BricsCAD-Menu gibt, der
			// im _IsInit-Status ausgeführt wird, wenn das Menuprofil geladen bzw. reloadet wurde !!!
			_IsInit = true; // am Anfang der Routine setzen

			// Unsubscribing here makes OnIdle run only once per session, so the pending actions
			// are executed at most once.
			Bricscad.ApplicationServices.Application.Idle -= OnIdle; // Ereignishandler entfernen, also nur einmalig

			// Anhängen je nachdem, was nach dem Start "aussteht".
			if (_ReAppendTabs) SelraTix.ScMenu.ReAppendRibbons();
			// _IsInit is already true here, so these calls act on the ribbon instead of just
			// setting the flags again.
			if (_AppendLayoutBatch) SelraTix.ScMenu.AppendLayoutGroup();

			// Cleared after the calls so a request made before idle is not repeated later.
			_ReAppendTabs = false;
			_AppendLayoutBatch = false;
		}


		public void Terminate() {
		}


		// =============================================================================
		// Kleine Commands für Testsituationen

		[CommandMethod("ScRibbonLayout")]
		public static void CmdScScRibbonLayout() {
			LispScMenuRibbonLayout(null);
		}


		[CommandMethod("ScRibbons")]
		public static void CmdScScRibbons() {
			SelraTix.ScMenu.ReAppendRibbons();
			SelraTix.ScMenu.AppendLayoutGroup();
		}


		// Der Name der Menügruppe (Produkt und Großschreibung).
		[LispFunction("selratix_menu_menugroup")]
		public static string LispScMenuGroup(ResultBuffer rb) {

			// Abgang speichern.
			WriteLog("selratix_menu_menugroup", rb);

			// Any argument from Lisp gives nil; only a call without arguments returns the group
			// name.
			return rb == null ? SelraTix.ScMenu.ProductMenuGroupName : null;
		}


		// Der Name der Menüdatei(cui) mit Pfad.
		[LispFunction("selratix_menu_file")]
		public static string LispScMenuFile(ResultBuffer rb) {

			// Abgang speichern.
			WriteLog("selratix_menu_file", rb);

			// Like selratix_menu_menugroup, an argument makes the result nil.
			return rb == null ? SelraTix.ScMenu.ProductMenuFile : null;
		}


		[LispFunction("selratix_menu_ribbon_activetab")]
		public static string LispScMenuRibbonActiveTab(ResultBuffer rb) {

			// Abgang speichern.
			WriteLog("selratix_menu_ribbon_activetab", rb);

			string strRet = null;
			TypedValue[] arr;

			// Without arguments the active tab name is returned; with exactly one string the tab
			// is switched, and any other argument list gives nil.
			if (rb == null) strRet = SelraTix.ScRibbon.ActiveTab;
			else if ((arr = rb.AsArray()).Length == 1 && arr[0].TypeCode == (int)LispDataType.Text) {
				// Mit Argumenten?
				strRet = arr[0].Value.ToString();
				// An empty string selects the product's own tab, named after
				// Properties.Version.Name.
				strRet = strRet != "" ? strRet : Properties.Version.Name; // Default: Eigene Tab
				// Returns the requested name only if a tab with that name was found; otherwise
				// nil.
				strRet = SelraTix.ScRibbon.Activate(strRet) ? strRet : null; // Tab suchen
			}
			return strRet;
		}


		/// <summary>
		/// Das Ribbon ist beim Starten noch nicht fertig aufgebaut oder bereit (isInit = true).
		/// Man kann also dann kein Ribbon verändern. Also muss man sich später noch einmal "melden".
		/// Darum passiert der Layout-Batch in diesem Fall im Idle(-Ereignis).
		/// </summary>
		[LispFunction("selratix_menu_ribbon_layout")]
		public static bool LispScMenuRibbonLayout(ResultBuffer rb) {
			
			// Abgang speichern.
			WriteLog("selratix_menu_ribbon_layout", rb);

			// Any argument gives false; without one the layout append is run or, before idle, set
			// up as pending.
			return rb == null ? SelraTix.ScMenu.AppendLayoutGroup() : false;
		}


		[LispFunction("selratix_menu_ribbons_list")]
		public static ResultBuffer LispScMenuRibbonsList(ResultBuffer rb) {

			// Abgang speichern.
			WriteLog("selratix_menu_ribbons_list", rb);

			// string-Typ
			int nText = (int)LispDataType.Text;
			TypedValue[] arr;

			// With no argument every tab name is returned; an empty tab list gives nil rather than
			// an empty list.
			if (rb == null) { // ohne Parameter
				List<string> list = SelraTix.ScRibbon.GetList();
				if (list.Count > 0) {
					// List<string> to ResultBuffer:
					List<TypedValue> coll = new List<TypedValue>();
					list.ForEach(strName => coll.Add(new TypedValue(nText, strName)));
					return new ResultBuffer(coll.ToArray());
				}

			} else if ((arr = rb.AsArray()).Length == 1 && // mit Argument
				(arr[0].TypeCode == (int)LispDataType.Nil || arr[0].TypeCode == (int)LispDataType.T_atom))
			{
				// T means visible tabs, nil means all; any other argument gives nil.
				bool boVisible = arr[0].TypeCode == (int)LispDataType.T_atom;

				List<string> list = new List<string>();
				list.AddRange(SelraTix.ScRibbon.GetList(boVisible));

				if (list.Count > 0) {
					// List<string> to ResultBuffer:
					List<TypedValue> coll = new List<TypedValue>();
					list.ForEach(strName => coll.Add(new TypedValue(nText, strName)));
					return new ResultBuffer(coll.ToArray());
				}
			}

			return null;
		}


		/// <summary>
		/// Das Ribbon ist beim Starten noch nicht fertig aufgebaut oder bereit (isInit = true).
		/// Man kann also dann kein Ribbon verändern. Also muss man sich später noch einmal "melden".
		/// Darum passiert der Tabs-ReAppend in diesem Fall im Idle(-Ereignis).
		/// </summary>
		[LispFunction("selratix_menu_ribbons_regen")]
		public static bool LispScMenuRibbonsRegen(ResultBuffer rb) {

			// Abgang speichern.
			WriteLog("selratix_menu_ribbons_regen", rb);

			// Any argument gives false; without one the regen is run or, before idle, set up as
			// pending.
			return rb == null ? SelraTix.ScMenu.ReAppendRibbons() : false;
		}

	}
}
