using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Forms;
using braraVia.Properties;
using braraVia.SelraTix;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Version = braraVia.Properties.Version;

namespace braraVia.Forms
{
	/// <summary>
	/// Klasse für die Palette mit statistischen Informationen für die geöffneten Dokumente
	/// </summary>
	public static class StatisticPalette
	{
		private static Int32						_CurrentId			= 0;				// Index des aktuell angezeigten Fensters
		private static Guid						oGuid				= new Guid("B0847D5A-E9F5-4812-A99B-9008D05C30CF");
		private static PaletteSet				_Palette			= null;				// PaletteSet-Objekt
		private static Int32					_Automatic			= AutomaticGet();	// Automatische SelraTix-Statistik
		private static Palette					_Current			= null;				// Aktuelles Fenster
		private static Boolean					_Init				= false;			// Wird gesetzt, wenn alles initialisiert ist
		private static Document					_ActiveDocument		= null;				// Aktives Dokument			
		private static StatisticOverview		_OverView			= null;				// Übersicht der statistischen Informationen
		private static StatisticDetails			_Details			= null;				// Details der statistischen Informationen
		private static Hashtable				_Statistics			= null;				// Hashtable mit den statistischen Informationen
		private static Statistic				_CurrentStatistic	= null;				// Aktuelles statistisches Objekt
		private static CommandEventHandler		_OnQuitCommand = new CommandEventHandler(OnQuitCommand);	// Zum Abfangen des QUIT-Kommandos

		#region Class Properties
		/// <summary>
		/// Gibt zurück, ob die SelraTix-Statistik automatisch angezeigt wird
		/// </summary>
		public static Boolean Automatic
		{
			get	{ return (_Automatic == 1);	}
			set	{
					AutomaticSet(value);
				}
		}
		/// <summary>
		/// Liest ab, ob die SelraTix-Statistik automatisch angezeigt wird
		/// </summary>
		public static Int32 AutomaticGet()
		{
			int	nDoAuto	= 0;
			object	oRead = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticAnalyseAutomatic");
			if(oRead != null)
			{
				// Only an Int32 value is accepted; a missing or differently typed value leaves
				// automatic mode off (0).
				if(oRead.GetType() == typeof(Int32)) nDoAuto = System.Convert.ToInt32(oRead);
			}
			return nDoAuto;
		}
		/// <summary>
		/// Schreibt die Einstellung der SelraTix-Statistik
		/// </summary>
		/// <param name="doRead">Soll bei Windows-Start eingelesen werden?</param>
		public static Int32 AutomaticSet(Boolean doRead) 
		{
			int				nDoAuto	= (doRead == true) ? 1 : 0;
			ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticAnalyseAutomatic", nDoAuto);
			// The cached value is updated together with the stored one so Automatic matches the
			// settings at once.
			_Automatic	= nDoAuto;
			return nDoAuto;
		}
		/// <summary>
		/// Gibt zurück, ob statistische Informationen vorhanden sind
		/// </summary>
		public static Boolean Active
		{
			get { return (_Statistics != null); }
		}
		/// <summary>
		/// Gibt das aktuelle statistische Objekt zurück
		/// </summary>
		public static Statistic CurrentStatistic
		{
			get { return _CurrentStatistic; }
		}
		/// <summary>
		/// Liest die zuletzt verwendete Sortierung der Detailansicht ab
		/// </summary>
		public static Int32 DetailsLastSort
		{
			get
				{
					int nSort = 0;
					Boolean doAscending = true;
					// Id
					object oDisplay = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastSort");
					if(oDisplay != null)
					{
						if(oDisplay.GetType() == typeof(Int32)) nSort = System.Convert.ToInt32(oDisplay);
					}
					// Sortierreihenfolge
					oDisplay = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastOrder");
					if(oDisplay != null)
					{
						if(oDisplay.GetType() == typeof(Int32)) doAscending = (System.Convert.ToInt32(oDisplay) != 0);
					}
					// The sign carries the order: with column 3 a stored order of 0 gives -3,
					// ascending gives 3. Column 0 loses the order because -0 equals 0.
					return (doAscending == true) ? nSort : nSort * -1;
				} // get
		}
		/// <summary>
		/// Legt fest, ob die Palette den Fokus behalten soll.
		/// </summary>
		public static Boolean KeepFocus
		{
			get	{ return (_Palette == null) ? false : _Palette.KeepFocus;	}
			set	{
					// The value is only applied while KeepFocus is still false, so once it is true
					// this setter no longer changes it.
					if((_Palette != null) && (_Palette.KeepFocus == false))
					{
						_Palette.KeepFocus	= value;
						// unbedingt die Palette neu zeichnen, da nur so die Änderung wirksam wird!
						_Palette.Visible = false;
						_Palette.Visible = true;
					}
				}
		}
		/// <summary>
		/// Legt fest, ob die Palette sichtbar ist
		/// </summary>
		public static Boolean Visible
		{
			get { return (_Palette == null) ? false : _Palette.Visible; }
			set
				{
					if(_Palette != null) _Palette.Visible = value;
				}
		}
		#endregion

		/// <summary>
		/// Ändert den Layer, der in der Tabelle angezeigt wird
		/// </summary>
		/// <param name="strLayer">Anzuzeigender Layer</param>
		public static void ChangeLayer(String strLayer)
		{
			if(_Details != null) _Details.ChangeLayer(strLayer);
		}
		/// <summary>
		/// Schließt die Palette
		/// </summary>
		public static void Close()
		{
			if(_Palette != null)
			{
				_Palette.Visible	= false;
				_Palette.Load		-= OnLoad;
				_Palette.Save		-= OnSave;
				_Palette.Help		-= OnHelp;
				_Palette.PaletteActivated -= OnTabActivated;
				// The document switch handler is detached so a closed palette no longer reacts to
				// drawing changes.
				AcadApplication.DocumentManager.DocumentActivated	-= OnDocActivated;
				if(_Current != null) _Current = null;
				//
				for(Int32 i = _Palette.Count - 1; i >= 0; i --)
				{
					_Palette.Remove(i);
				}
				_Palette.Close();
				_Palette.Dispose();
			}
			// The tab controls are disposed after the palette set so they are no longer hosted
			// when released.
			if(_OverView != null) _OverView.Dispose();
			if(_Details != null) _Details.Dispose();
			_OverView 	= null;
			_Details	= null;
			_Palette	= null;
			_Statistics	= null;
		}
		/// <summary>
		/// Analysiert ein Dokument und erzeugt ein Statistik-Datenobjekt oder gibt ein bestehendes zurück
		/// </summary>
		/// <param name="oDoc">AutoCAD-Dokument</param>
		/// <returns>Statistik-Datenobjekt</returns>
		private static Statistic GetOrCreateStatistic(Document oDoc)
		{
			// A null document means the current drawing, the same rule Has applies.
			if(oDoc == null) oDoc = Docs.CurrentDoc;
			if(_Statistics == null) _Statistics = new Hashtable();
			Statistic	oStatist = null;
			// The table is keyed by the Document object, so every open drawing keeps exactly one
			// Statistic until it closes or QUIT clears the table.
			if(Has(oDoc) == true) oStatist = _Statistics[oDoc] as Statistic;
			else
			{
				oStatist = new Statistic(oDoc);
				_Statistics.Add(oDoc, oStatist);
				// Handlers are attached only when a new statistic is created, so each document
				// gets them once; a second Show for the same document finds it in the table and
				// adds nothing.
				oDoc.BeginDocumentClose	+= OnDocClose;		// Dokument schließt
				// CommandWillStart is used instead of a close event because when the window is
				// closed the document reference can already be null; the handler clears all
				// statistics once QUIT starts.
				oDoc.CommandWillStart	+= _OnQuitCommand;	// Abfangen des QUIT-Befehls: CommandWillStart, da das Fenster schließen schneller geht und oDoc dann null ist!
			}
			return oStatist;
		}
		/// <summary>
		/// Prüft, ob ein Datenobjekt für ein AutoCAD-Dokument gesetzt ist
		/// </summary>
		/// <param name="oDoc">AutoCAD-Dokument</param>
		/// <returns>Boolean</returns>
		public static Boolean Has(Document oDoc)
		{
			if(oDoc == null) oDoc = Docs.CurrentDoc;
			// Returns false while no statistic exists yet, for any document.
			return ((_Statistics != null) && (_Statistics.Count > 0) && (_Statistics.ContainsKey(oDoc) == true));
		}
		/// <summary>
		/// Gibt die aktuelle Position der Palette zurück
		/// </summary>
		/// <returns>Position als Point</returns>
		public static Point GetPos()
		{
			return (_Palette != null) ? _Palette.Location : Point.Empty;
		}
		/// <summary>
		/// Setzt die Position der Palette
		/// </summary>
		/// <param name="x">X-Weltkoordinate</param>
		/// <param name="y">Y-Weltkoordinate</param>
		public static void SetPos(Int32 x, Int32 y)
		{
			if(_Palette != null)
			{
				_Palette.Location = new Point(x, y);
				// unbedingt die Palette neu zeichnen, da nur so die Änderung wirksam wird!
				_Palette.Visible = false;
				_Palette.Visible = true;
			}
		}
		/// <summary>
		/// Legt die Fenstergröße fest
		/// </summary>
		/// <param name="nWidth">Breite</param>
		/// <param name="nHeight">Höhe</param>
		public static void Resize(Int32 nWidth, Int32 nHeight)
		{
			if(_Palette != null)
			{
				_Palette.Size = new Size(nWidth, nHeight);
				// unbedingt die Palette neu zeichnen, da nur so die Änderung wirksam wird!
				_Palette.Visible = false;
				_Palette.Visible = true;
			}
		}
		/// <summary>
		/// Erzeuge die Statistik neu
		/// </summary>
		/// <param name="doRecalculate">Soll die Statistik neu berechnet werden oder nicht?</param>
		public static void Rebuild(Boolean doRecalculate)
		{
			// Without a current statistic there is nothing to show, so the views are left as they
			// are.
			if(_CurrentStatistic != null)
			{
				if(doRecalculate == true) _CurrentStatistic.Recalculate();
				_OverView.Rebuild();
				_Details.Rebuild();
			}
		}
		/// <summary>
		/// Palette neu zeichnen
		/// </summary>
		public static void Redraw()
		{
			if(_Palette != null)
			{
				// Docking is switched off on every redraw so the palette stays floating even if
				// the user docked it meanwhile.
				_Palette.Dock		= DockSides.None;
				_Palette.DockEnabled	= DockSides.None;
				if(_Palette.Dock == DockSides.None) _Palette.AutoRollUp	= false;
				// unbedingt die Palette neu zeichnen, da nur so die Änderung wirksam wird!
				_Palette.Visible = false;
				_Palette.Visible = true;
			}
		}
		/// <summary>
		/// Show the PaletteSet for the document at oDoc
		/// </summary>
		/// <param name="oDoc">Document the PaletteSet should be shown for</param>
		public static void Show(Document oDoc)
		{
			// The palette is shown if the document already has a statistic, if the palette is
			// already visible, or if the extension is not yet initialised; only otherwise is the
			// settings dialog asked, and declining it shows nothing.
			if((Has(oDoc) || ((_Palette != null) && (_Palette.Visible == true)) || ScStatisticExtension.IsInit == false) || StatisticSettings.Show())
			{
				// Get the statistical information
				_CurrentStatistic = GetOrCreateStatistic(oDoc);
				//
				if(_Palette == null)
				{
					// _Init stays false while tabs are added and activated, so OnTabActivated does
					// not write the tab index back to the settings during setup.
					_Init = false;
					// read last id
					object oDisplay 	= ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastTab");
					if(oDisplay != null)
					{
						// A missing or non-integer value keeps the tab index from the previous
						// session or 0.
						if(oDisplay.GetType() == typeof(Int32)) _CurrentId = System.Convert.ToInt32(oDisplay);
					}
					// create and show the palette
					_Palette = new PaletteSet(Version.Name + "-Statistik", "ScStatistic", oGuid);
					_Palette.Load						+= OnLoad;		// called when this PaletteSet is being restored from previous session
					_Palette.Save						+= OnSave;		// called when the property window's location/size is saved
					_Palette.Help						+= OnHelp;		// called when the help button on this PaletteSet  is clicked
					_Palette.PaletteActivated			+= OnTabActivated;
					AcadApplication.DocumentManager.DocumentActivated	+= OnDocActivated;			// DocumentActivated
					//
					_Palette.Icon						= Properties.Resources.icoProduct;		// mit XP-Stil-Icons
					_Palette.Name						= Version.Name + "-Statistik";
					_Palette.Style						= PaletteSetStyles.ShowCloseButton | PaletteSetStyles.ShowPropertiesMenu | PaletteSetStyles.ShowAutoHideButton;
					_Palette.MinimumSize				= new Size(100, 100);
					_Palette.KeepFocus					= false;
					_Palette.TitleBarLocation			= PaletteSetTitleBarLocation.Left;
					_Palette.Dock						= DockSides.None;	// do not dock at all!
					_Palette.DockEnabled					= DockSides.None;	// do not dock at all!
					_Palette.Visible					= true;
					//
					_OverView							= new StatisticOverview();
					_Palette.Add("Übersicht", _OverView);		// add this UserControl as a tabbed page
					//
					_Details							= new StatisticDetails();
					_Palette.Add("Details", _Details);			// add this UserControl as a tabbed page
					//
					Rebuild(false);
					// Restores the last tab read above; 0 is the overview, any other stored value
					// is passed through as it stands.
					_Palette.Activate(_CurrentId);
					Redraw();
					//
					_Init = true;
				}
				else	// vorhanden
				{
					_Palette.Icon	= Properties.Resources.icoProduct;		// mit XP-Stil-Icons
					_Palette.Name	= Version.Name + "-Statistik";
					_Palette.Visible	= true;
					Redraw();
					Rebuild(false);
				}
				// Even a drawing without planning objects keeps its statistic; the hint only
				// appears once the extension is initialised, and focus returns to the drawing.
				if(_CurrentStatistic.HasScObjects == false)
				{
					if(ScStatisticExtension.IsInit == true) MsgBox.ShowHint("In dieser Zeichnung sind keine " + Version.Name + "-Objekte enthalten!", Version.Name + "-Statistik");
					AcadApp.SetFocusToAutoCAD();
				}
			} // if Has(oDoc)
		} // Show(Document)
		/// <summary>
		/// Aktualisiert die Einstellung, wie mit Inseln, Doppel- und Rechenflächen umgegangen wird (über Gemesset-Funktion oder ohne diese)
		/// </summary>
		public static void UpdateReadableData(Boolean doReadSonder, Boolean doReadIslands, Boolean doReadPolygon)
		{
			// With the details tab open the settings go through it; otherwise they are stored
			// directly in the static settings.
			if(_Details != null)
			{
				_Details.ReadSonder		= doReadSonder;
				_Details.ReadIslands	= doReadIslands;
				_Details.ReadErrors		= doReadPolygon;
			} // Details != null
			else
			{
				// Inseln
				Islands.ReadIslandsSet(doReadIslands);
				// Flächenreport
				Statistic.ReadSonderSet(doReadSonder);
				// Rechenflächen
				Statistic.ReadErrorsSet(doReadPolygon);
			} // Details == null
		} // UpdateReadableData(Boolean, Boolean, Boolean)

		#region Event Handler
		/// <summary>
		/// Wird aufgerufen, wenn das QUIT-Kommando von AutoCAD benutzt wird und beginnt
		/// </summary>
		private static void OnQuitCommand(Object sender, CommandEventArgs e)
		{
			if(e.GlobalCommandName == "QUIT")
			{
				// The handler stays attached to the document after Close, which sets _Statistics
				// to null, so a QUIT after closing the palette finds nothing to clear.
				if(_Statistics?.Count > 0)
				{
					_OverView.Clear();
					_Details.Clear();
					_Statistics.Clear();
					_ActiveDocument		= null;
					_CurrentStatistic	= null;
					// Stops following document switches while AutoCAD shuts down, after all views
					// and statistics have been emptied.
					AcadApplication.DocumentManager.DocumentActivated	-= OnDocActivated;
				}
			}
		} // OnQuitCommand(Object, CommandEventArgs)
		/// <summary>
		/// Wird aufgerufen, wenn ein Dokument aktiv wird
		/// </summary>
		private static void OnDocActivated(Object sender, DocumentCollectionEventArgs e)
		{
			Document		oDoc = null;
			Boolean			doUpdate = false;
			// Only handle this if we are visible and the document has changed
			if((_Palette != null) && (_Palette.Visible == true) && (e != null))
			{
				Document	oActDoc		= e.Document;
				oDoc		= oActDoc;
				// Reacts only to a real change to an active document; activating the same document
				// again does nothing.
				if((oActDoc != null) && (oDoc != _ActiveDocument) && (oDoc.IsActive == true))
				{
					// different document
					doUpdate = (Has(oDoc) == true) || (Automatic == true);
				}
			}
			if(doUpdate == true) 
			{
				_ActiveDocument		= oDoc;
				// Get the statistical information
				_CurrentStatistic	= GetOrCreateStatistic(oDoc);
				_OverView.Rebuild();
				_Details.Rebuild();
			}
			else
			{
				// The views are emptied so a drawing without a statistic never shows the data of
				// the previous one.
				if(oDoc != null && Has(oDoc) == false && Automatic == false)
				{
					_OverView.Clear();
					_Details.Clear();
				}
			}
		} // OnDocActivated(Object, DocumentCollectionEventArgs)
        /// <summary>
        /// Event-Handler bei jedem Dokumentschließen
        /// </summary>
        /// <param name="sender">BeginCloseNotification-Objekt</param>
        /// <param name="e">Event-Parameter</param>
        private static void OnDocClose(Object sender, DocumentBeginCloseEventArgs e)
        {
            // Only a Document sender is handled; any other sender is ignored.
            if (sender.GetType() == typeof(Document))
            {
                Document oDoc = sender as Document;
                // aus Hausliste löschen
                if (Has(oDoc) == true)
                {
                    // The entry is set to null before removal so the table no longer holds the
                    // Statistic under that key.
                    _Statistics[oDoc] = null;
                    _Statistics.Remove(oDoc);
                }
                //
                if (Docs.IsLast == true) Close();
            }
        } // OnDocClose(Object, DocumentBeginCloseEventArgs)
        /// <summary>
        /// Event-Handler bei Laden
        /// </summary>
        private static void OnLoad(Object sender, PalettePersistEventArgs e)
        {
            PalettePersistEventArgs x = (PalettePersistEventArgs)e;
        } // OnLoad
        /// <summary>
        /// Event-Handler bei Speichern
        /// </summary>
        private static void OnSave(Object sender, PalettePersistEventArgs e)
        {
            PalettePersistEventArgs x = (PalettePersistEventArgs)e;
        } // OnSave
        /// <summary>
        /// Event-Handler bei Aktivieren
        /// </summary>
        private static void OnTabActivated(Object sender, PaletteActivatedEventArgs e)
        {
            _Current = e.Activated;
            if (_Init == true)
            {
                // Any tab not named "Übersicht" counts as details, so only 0 and 1 are ever stored
                // as the last tab.
                _CurrentId		= (_Current.Name == "Übersicht") ? 0 : 1;
                ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastTab", _CurrentId);
                // Only the overview is rebuilt on activation; the details tab keeps its state
                // until the next Rebuild.
                if (_CurrentId == 0) _OverView.Rebuild();
            }
        } // OnTabActivated
        /// <summary>
        /// Event-Handler bei Hilfe-Taste
        /// </summary>
        private static void OnHelp(Object sender, PaletteSetHelpEventArgs e)
        {
            Control oControl = (sender as Control);
            ScHelp.Show(oControl, "c_SC_STATISTIK");
            return;
        } // OnHelp
        #endregion
    } // StatisticPalette
} // braraVia.Forms
