/*
 * Manages a single palette window with an overview tab and a details tab that show one Statistic
 * per drawing. The statistics are kept in a Hashtable keyed by document. Show builds the palette
 * on first use. GetOrCreateStatistic adds a document's statistic and hooks that document's close
 * and command events, and document activation either switches the displayed statistic or clears
 * the tabs. Close tears everything down, and Active reports whether _Statistics is non-null. The
 * automatic flag, last tab and last sort are kept in product sub-keys under \ScAnalysis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Bricscad.Windows;

using braraVia.AutoCAD;
using braraVia.SelraTix;
using braraVia.Analyse;
using System.Windows.Forms;
using braraVia.Common;

namespace braraVia.Forms {
  public static class StatisticPalette {

    /// <summary>
    /// Index of the tab to activate: 0 for the overview, 1 for details; restored from and saved to
    /// the ScStatisticLastTab setting.
    /// </summary>
    private static int _CurrentId = 0;
    private static Guid oGuid = new Guid("B0847D5A-E9F5-4812-A99B-9008D05C30CF");
    /// <summary>
    /// Stays false while the palette is being built, so tab events raised during construction
    /// neither persist the tab nor rebuild.
    /// </summary>
    private static bool _Init = false;
    private static PaletteSet _Palette;
    private static Palette _Current;
    private static Bricscad.ApplicationServices.Document _ActiveDocument;
    private static StatisticOverview _OverView;
    private static StatisticDetails _Details;
    private static Hashtable _Statistics;
    private static Statistic _CurrentStatistic;
    private static Bricscad.ApplicationServices.CommandEventHandler _OnQuitCommand = new Bricscad.ApplicationServices.CommandEventHandler(StatisticPalette.OnQuitCommand);
    /// <summary>
    /// Read once when the class is initialised; AutomaticSet keeps it in step with the stored
    /// setting.
    /// </summary>
    private static int _Automatic = AutomaticGet();

    /// <summary>
    /// gets or sets, wether to use automatic in _Active
    /// </summary>
    public static bool Automatic {
      // Only a stored value of exactly 1 counts as enabled.
      get { return _Automatic == 1 ? true : false; }
      set { AutomaticSet(value); }
    }

    /// <summary>
    /// get registered  Automatic
    /// </summary>
    public static int AutomaticGet() {
      int ret = 0;
      object o = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticAnalyseAutomatic");
      // A missing setting, or one not stored as an int, yields 0.
      if ((o != null) && (o.GetType() == typeof(int))) ret = Convert.ToInt32(o);
      return ret;
    }

    /// <summary>
    /// set registered  Automatic
    /// </summary>
    public static int AutomaticSet(bool doRead) {
      // Persists the flag as 1 or 0 and updates the cached value so Automatic reflects it at once.
      int doEntry = doRead ? 1 : 0;
      ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticAnalyseAutomatic", doEntry);
      _Automatic = doEntry;
      return doEntry;
    }

    /// <summary>
    /// gets, if Palette is _Active
    /// </summary>
    public static bool Active {
      get { return _Statistics != null; }
    }

    /// <summary>
    /// gets current _Statistics
    /// </summary>
    public static Statistic CurrentStatistic {
      get { return _CurrentStatistic; }
    }

    /// <summary>
    /// gets last Tablesort (smaller 0 is descending, otherwise ascending)
    /// </summary>
    public static int DetailsLastSort {
      get {
        object o;
        int ret = 0;
        bool doOrder = true;
        o = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastSort");
        if ((o != null) && (o.GetType() == typeof(int))) ret = Convert.ToInt32(o);
        o = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastOrder");
        if ((o != null) && (o.GetType() == typeof(int))) doOrder = Convert.ToInt32(o) == 0 ? false : true;
        // The stored order flag only flips the sign: sort column 3 with order 0 returns -3, and
        // with order 1 or no order stored it returns 3. Column 0 comes back as 0 either way.
        return doOrder ? ret : ret * -1;
      }
    }

    /// <summary>
    /// gets or sets, if Palette keeps Focus (Windows seems to be bugged)
    /// </summary>
    public static bool KeepFocus {
      get {
        return _Palette == null ? false : _Palette.KeepFocus;
      }
      set {
        // The assignment is applied only while KeepFocus is currently false; once it is true,
        // further assignments are ignored.
        if ((_Palette != null) && !_Palette.KeepFocus) {
          _Palette.KeepFocus = value;
          _Palette.Visible = false;
          _Palette.Visible = true;
        }
      }
    }

    /// <summary>
    /// gets or sets, if Palette is visible
    /// </summary>
    public static bool Visible {
      get { return _Palette == null ? false : _Palette.Visible; }
      set { if (_Palette != null) _Palette.Visible = value; }
    }

    /// <summary>
    /// change Layer for all selected Objects
    /// </summary>
    public static void ChangeLayer(string strLayer) {
      if (_Details != null) _Details.ChangeLayer(strLayer);
    }

    /// <summary>
    /// close _Statistics and dispose all controls
    /// </summary>
    public static void Close() {
      // Handlers are detached with new delegate instances; these match the attached ones because
      // delegates for the same static method compare equal.
      if (_Palette != null) {
        _Palette.Visible = false;
        _Palette.Load -= new PalettePersistEventHandler(OnLoad);
        _Palette.Save -= new PalettePersistEventHandler(OnSave);
        _Palette.PaletteActivated -= new PaletteActivatedEventHandler(OnTabActivated);
        Bricscad.ApplicationServices.Application.DocumentManager.DocumentActivated -= new Bricscad.ApplicationServices.DocumentCollectionEventHandler(OnDocActivated);
        if (_Current != null) _Current = null;
        // Tabs are removed from the last index down, so the indices still to be removed stay
        // valid.
        for (int i = _Palette.Count - 1; i >= 0; i--) _Palette.Remove(i);
        _Palette.Close();
        _Palette.Dispose();
      }
      if (_OverView != null) _OverView.Dispose();
      if (_Details != null) _Details.Dispose();
      _OverView = null;
      _Details = null;
      _Palette = null;
      // Clearing _Statistics makes Active false and makes the next GetOrCreateStatistic start a
      // new table.
      _Statistics = null;
    }

    private static Statistic GetOrCreateStatistic(Bricscad.ApplicationServices.Document oDoc) {
      // A null document means the current one. The document's close and command handlers are
      // attached only when its statistic is first created, since Has prevents a second entry.
      if (oDoc == null) oDoc = Docs.CurrentDoc;
      if (_Statistics == null) _Statistics = new Hashtable();
      Statistic oSt;
      if (Has(oDoc)) {
        oSt = _Statistics[oDoc] as Statistic;
      } else {
        oSt = new Statistic(oDoc);
        _Statistics.Add(oDoc, oSt);
        oDoc.BeginDocumentClose += new Bricscad.ApplicationServices.DocumentBeginCloseEventHandler(OnDocClose);
        oDoc.CommandWillStart += new Bricscad.ApplicationServices.CommandEventHandler(_OnQuitCommand);
      }
      return oSt;
    }

    /// <summary>
    /// gets, if current Document is defined for _Statistics
    /// </summary>
    public static bool Has(Bricscad.ApplicationServices.Document oDoc) {
      if (oDoc == null) oDoc = Docs.CurrentDoc;
      // False when the table is null or empty; ContainsKey is only reached on a populated table.
      return ((_Statistics != null) && (_Statistics.Count > 0) && _Statistics.ContainsKey(oDoc)) ? true : false;
    }

    /// <summary>
    /// get position of _Statistics Palette
    /// </summary>
    public static Point GetPos() {
      return _Palette == null ? Point.Empty : _Palette.Location;
    }

    /// <summary>
    /// set position of _Statistics Palette
    /// </summary>
    public static void SetPos(int x, int y) {
      if (_Palette != null) {
        _Palette.Location = new Point(x, y);
        _Palette.Visible = false;
        _Palette.Visible = true;
      }
    }

    /// <summary>
    /// Resize
    /// </summary>
    public static void Resize(int nWidth, int nHeight) {
      if (_Palette != null) {
        _Palette.Size = new Size(nWidth, nHeight);
        _Palette.Visible = false;
        _Palette.Visible = true;
      }
    }

    public static void Rebuild(bool doRecalculate) {
      // Does nothing until a statistic is selected; otherwise both tabs are rebuilt, after an
      // optional recalculation of the current statistic.
      if (_CurrentStatistic != null) {
        if (doRecalculate) _CurrentStatistic.Recalculate();
        _OverView.Rebuild();
        _Details.Rebuild();
      }
    }

    /// <summary>
    /// redraw Statistic (ex. Docking problems)
    /// </summary>
    public static void Redraw() {
      if (_Palette != null) {
        // Undocking and disabling docking return the palette to floating; auto roll-up is turned
        // off only once the dock state reads None.
        _Palette.Dock = Bricscad.Windows.DockSides.None;
        _Palette.DockEnabled = Bricscad.Windows.DockSides.None;
        if (_Palette.Dock == Bricscad.Windows.DockSides.None) _Palette.AutoRollUp = 0;
        _Palette.Visible = false;
        _Palette.Visible = true;
      }
    }

    /// <summary>
    /// show Statistic / add next Document
    /// </summary>
    public static void Show(Bricscad.ApplicationServices.Document oDoc) {
      // The conditions are checked left to right. StatisticSettings.Show is called only when the
      // document has no statistic, the palette is not visible and the extension is initialised,
      // and then the statistic is shown only if that call returns true.
      if ((Has(oDoc)) || ((_Palette != null) && _Palette.Visible) || !ScStatisticExtension.IsInit || (StatisticSettings.Show())) {
        _CurrentStatistic = GetOrCreateStatistic(oDoc);
        if (_Palette == null) {
          // Construction order matters: the tabs must exist before Rebuild, which uses them, and
          // _Init becomes true only after Activate so that its tab event is not persisted.
          _Init = false;
          object o = ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastTab");
          if ((o != null) && (o.GetType() == typeof(int))) _CurrentId = Convert.ToInt32(o);
          _Palette = new PaletteSet(Properties.Version.Name + "-Statistik", oGuid);
          _Palette.Load += new PalettePersistEventHandler(OnLoad);
          _Palette.Save += new PalettePersistEventHandler(OnSave);
          _Palette.PaletteActivated += new PaletteActivatedEventHandler(OnTabActivated);
          Bricscad.ApplicationServices.Application.DocumentManager.DocumentActivated += new Bricscad.ApplicationServices.DocumentCollectionEventHandler(OnDocActivated);
          _Palette.Name = Properties.Version.Name + "-Statistik";
          _Palette.Style = Bricscad.Windows.PaletteSetStyles.ShowPropertiesMenu | Bricscad.Windows.PaletteSetStyles.ShowAutoHideButton | Bricscad.Windows.PaletteSetStyles.ShowCloseButton;
          _Palette.MinimumSize = new Size(100, 100);
          _Palette.KeepFocus = false;
          _Palette.TitleBarLocation = Bricscad.Windows.PaletteSetTitleBarLocation.Left;
          _Palette.Dock = Bricscad.Windows.DockSides.None;
          _Palette.DockEnabled = Bricscad.Windows.DockSides.None;
          _Palette.Visible = true;
          _OverView = new StatisticOverview();
          _Palette.Add("Übersicht", _OverView);
          _Details = new StatisticDetails();
          _Palette.Add("Details", _Details);
          Rebuild(false);
          // Reopens the tab last selected, or the overview when no int setting is stored.
          _Palette.Activate(_CurrentId);
          Redraw();
          _Init = true;
        } else {
          // An existing palette is only renamed, shown, redrawn and rebuilt for the newly selected
          // statistic.
          _Palette.Name = Properties.Version.Name + "-Statistik";
          _Palette.Visible = true;
          Redraw();
          Rebuild(false);
        }
        // The hint is suppressed while the extension is not initialised, but focus goes back to
        // the drawing in either case.
        if (!_CurrentStatistic.HasScObjects) {
          if (ScStatisticExtension.IsInit) MsgBox.ShowHint("In dieser Zeichnung sind keine " + Properties.Version.Name + "-Objekte enthalten!", Properties.Version.Name + "-Statistik");
          AcadApp.SetFocusToAutoCAD();
        }
      }
    }

    /// <summary>
    /// just read data and set _Statistics global fields
    /// </summary>
    public static void UpdateReadableData(bool doReadSonder, bool doReadIslands, bool doReadPolygon) {
      // With the details tab present, the flags are set through its properties; without it, they
      // are written straight to the static Islands and Statistic settings.
      if (_Details != null) {
        _Details.ReadSonder = doReadSonder;
        _Details.ReadIslands = doReadIslands;
        _Details.ReadErrors = doReadPolygon;
      } else {
        Islands.ReadIslandsSet(doReadIslands);
        Statistic.ReadSonderSet(doReadSonder);
        Statistic.ReadErrorsSet(doReadPolygon);
      }
    }

    private static void OnQuitCommand(object sender, Bricscad.ApplicationServices.CommandEventArgs e) {
      // _OverView and _Details are used without a null check; after Close _Statistics is null, so
      // a QUIT while the palette is closed skips this path.
      if (e.GlobalCommandName == "QUIT" && (_Statistics != null) && (_Statistics.Count > 0)) {
        _OverView.Clear();
        _Details.Clear();
        _Statistics.Clear();
        _ActiveDocument = null;
        _CurrentStatistic = null;
        // Only the document-activation handler is detached here; the palette and its controls stay
        // alive with empty content.
        Bricscad.ApplicationServices.Application.DocumentManager.DocumentActivated -= new Bricscad.ApplicationServices.DocumentCollectionEventHandler(OnDocActivated);
      }
    }

    /// <summary>
    /// DocumentActivated
    /// </summary>
    private static void OnDocActivated(object sender, Bricscad.ApplicationServices.DocumentCollectionEventArgs e) {
      Bricscad.ApplicationServices.Document oDoc = null;
      // Switching needs a visible palette, an active document that differs from the last one
      // handled, and either an existing statistic or Automatic on. The statistic is then created
      // if needed and both tabs are rebuilt.
      if ((_Palette != null) && _Palette.Visible && (e != null)) {
        Bricscad.ApplicationServices.Document oLast = e.Document;
        oDoc = oLast;
        if ((oLast != null) && (oDoc != _ActiveDocument) && oDoc.IsActive) {
          if (Has(oDoc) || Automatic) {
            _ActiveDocument = oDoc;
            _CurrentStatistic = GetOrCreateStatistic(oDoc);
            _OverView.Rebuild();
            _Details.Rebuild();
            return;
          }
        }
      }
      // Reached when no switch happened. For example, with the palette visible, a newly activated
      // drawing without a statistic and Automatic off, the tabs are cleared and _ActiveDocument
      // keeps its previous document. oDoc stays null while the palette is hidden, so nothing is
      // cleared then.
      if ((oDoc != null) && (!Has(oDoc) && (!Automatic))) {
        _OverView.Clear();
        _Details.Clear();
      }
    }

    private static void OnDocClose(object sender, Bricscad.ApplicationServices.DocumentBeginCloseEventArgs e) {
      // Only senders of the exact Document type are handled. The closing document's statistic is
      // dropped, and when Docs.IsLast is true the whole palette is closed.
      if (sender.GetType() == typeof(Bricscad.ApplicationServices.Document)) {
        Bricscad.ApplicationServices.Document oDoc = sender as Bricscad.ApplicationServices.Document;
        if (Has(oDoc)) {
          _Statistics[oDoc] = null;
          _Statistics.Remove(oDoc);
        }
        if (Docs.IsLast) Close();
      }
    }

    private static void OnLoad(object sender, Bricscad.Windows.PalettePersistEventArgs e) {
      Bricscad.Windows.PalettePersistEventArgs roll = e;
    }

    private static void OnSave(object sender, Bricscad.Windows.PalettePersistEventArgs e) {
      Bricscad.Windows.PalettePersistEventArgs roll = e;
    }

    private static void OnTabActivated(object sender, PaletteActivatedEventArgs e) {
      // _Current is tracked even during construction; only the saving and the rebuild below wait
      // for _Init.
      _Current = e.Activated;
      if (_Init) {
        // The tab name decides the index: "Übersicht" gives 0 and any other tab gives 1. The
        // choice is stored for the next Show, and the overview is rebuilt when it becomes active.
        _CurrentId = _Current.Name == "Übersicht" ? 0 : 1;
        ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastTab", _CurrentId);
        if (_CurrentId == 0) _OverView.Rebuild();
      }
    }
  }
}
