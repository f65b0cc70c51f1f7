using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using ESG = braraVia.Common;
using ESAPP = braraVia.SelraTix;
using EGF = braraVia.AutoCAD;
using ESAnly = braraVia.Analyse;

namespace braraVia.Forms
{
  public partial class StatisticDetails : UserControl
  {
    #region Public Eigenschaften

    public bool Automatic
    {
      get { return StatisticPalette.Automatic; }
      set
      {
        mnuEditAuto.Checked = value;
        StatisticPalette.AutomaticSet(value);
      }
    }

    public bool ReadSonder
    {
      get { return ESAnly.Statistic.ReadSonder; }
      set
      {
        mnuEditSonder.Checked = value;
        ESAnly.Statistic.ReadSonderSet(value);
      }
    }

    public bool ReadIslands
    {
      get { return ESAnly.Islands.ReadIslands; }
      set
      {
        mnuEditIsl.Checked = value;
        ESAnly.Islands.ReadIslandsSet(value);
      }
    }

    public bool ReadErrors
    {
      get { return ESAnly.Statistic.ReadErrors; }
      set
      {
        mnuEditVal.Checked = value;
        ESAnly.Statistic.ReadErrors = value;
      }
    }

    public bool HighlightErrors
    {
      get { return _HighlightErrors == 1; }
      set
      {
        _HighlightErrors = (value ? 1 : 0);
        mnuViewBack.Checked = value;
        ESAPP.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticHighlightErrors", _HighlightErrors);
      }
    }

    // Ändert den Layer der markierten Elemente
    public void ChangeLayer(string strNewLayer)
    {
      ListView.SelectedListViewItemCollection oColl = lstObjectList.SelectedItems;
      if (oColl != null && oColl.Count > 0)
      {
        if (strNewLayer != null)
        {
          // initialize transaction object
          EGF.TransactionHandler runit = null;
          object oId = null;

          // define local function for transaction
          EGF.TransactionHandlerFunc localfunc = delegate(Transaction tr)
          {
            foreach (ListViewItem lItem in oColl)
            {
              if ((oId = GetObject(lItem)) != null)
              {
                Entity ent = tr.GetObject((ObjectId)oId, OpenMode.ForWrite) as Entity;
                if (ent != null) ent.Layer = strNewLayer;
              }
              pgProgress.Value++;
            }
          };

          // update user interface
          txtInfo.Text = "Ich weise den gewählten Objekten den Layer\"" + strNewLayer + "\" zu...";
          // Progress counts one step per selected row, so Maximum equals the selection size and
          // the delegate increments Value once per row, including rows whose object could not be
          // resolved.
          pgProgress.Minimum = 0;
          pgProgress.Value = 0;
          pgProgress.Maximum = oColl.Count;
          pgProgress.Visible = true;
          statusBar.Refresh();
          // information
          oId = null;
          // The tree must not rebuild while objects are processed one by one inside the
          // transaction; if deleted objects are found, it is rebuilt once afterwards.
          _SuppressRebuildTree = true;
          _HasDeletedObjects = false;
          // now go into new transaction which locks the document
          Autodesk.AutoCAD.ApplicationServices.Document doc = EGF.Docs.CurrentDoc;
          // The document must stay locked for the whole transaction because the panel is not the
          // active command context.
          using (doc.LockDocument())
          {
            Database db = doc.Database;
            if (runit == null) runit = new EGF.TransactionHandler(localfunc);
            EGF.TransactionHelper.RunIn(db, runit);
          }
          // Objects found deleted during the run change the tree counts, so the tree is rebuilt
          // with the list rebuild suppressed, keeping the current list and its selection.
          if (_HasDeletedObjects)
          {
            _SuppressRebuildList = true;
            RebuildTree(true); // to adjust object count
            _SuppressRebuildList = false;
          }
          // back to UI thread
          _SuppressRebuildTree = false;
          _HasDeletedObjects = false;
          pgProgress.Value = 0;
          pgProgress.Visible = false;
          UpdateStatus();
        }
      }
      else ShowNoSelected();
      // Focus is returned to AutoCAD in every case, including the empty selection path.
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    public void Clear()
    {
      txtInfo.Text = "Bitte klicken Sie auf die Schaltfläche Aktualisieren, um die Statistik für diese Zeichnung zu berechnen!";
      lstObjectList.Items.Clear();
      treeStructure.Nodes.Clear();
      // The root node uses the key "*", which SetProfile treats as "no profile selected".
      treeStructure.Nodes.Add("*", "Alle", "DWG", "DWG");
    }

    public void Rebuild()
    {
      // Adds the plural "e" for every count except 1, so 0 objects also reads as plural.
      txtInfo.Text = Current.Objects.Count.ToString() + " " + Properties.Version.Name + "-Objekt" + (Current.Objects.Count == 1 ? "" : "e") + " gefunden";
      RebuildTree(true);
    }

    #endregion

    #region Members des Fenster

    bool _Ascending = true;
    int _LastFilter = 0;
    int _LastColumn = 0;
    /// <summary>
    /// Stored as 1 or 0 so it can be persisted as an integer value; defaults to on.
    /// </summary>
    int _HighlightErrors = 1;

    // when true do not rebuild the list (prevents rebuilding the list when inserting a collection of items into the tree)
    bool _SuppressRebuildList = false;
    // when true do not rebuild the tree (prevents rebuilding the tree when deleting objects selected in the list one by one)
    bool _SuppressRebuildTree = false;
    // when true we have deleted objects so we may have to update the list when it is not suppressed
    //  otherwise when the list IS suppressed we must update the tree when it is not suppressed
    bool _HasDeletedObjects = false;
    // when true we have changed codes so we may have to update the list
    bool _HasChangedCodes = false;
    /// <summary>
    /// Holds profile and code, in that order, as returned by the object selection dialog; it is
    /// only meaningful while _HasChangedCodes is true.
    /// </summary>
    string[] _ChangedCode = new string[2];

    System.Drawing.Point _TreeMousePos = new System.Drawing.Point(0, 0);

    bool _FocusOnSearch = false;
    bool _PreventMnuClose = false;

    private System.ComponentModel.IContainer components = null;

    #endregion

    #region Commands

    private void SetNoSc(List<ListViewItem> lstItems)
    {
      // remove some attributes
      if (lstItems.Count > 0 && ESG.MsgBox.Ask("Wollen Sie wirklich von den gewählten " + Properties.Version.Name + "-Objekten die Sachinformationen entfernen?" + "\nHinweis: die Geometrien bleiben in der Zeichnung erhalten!", Properties.Version.Name + "-Sachdaten entfernen", true))
      {
        // initialize transaction object
        EGF.TransactionHandler runit = null;
        object oId = null;

        // define local function for transaction
        EGF.TransactionHandlerFunc localfunc = delegate(Transaction tr)
        {
          // RemoveSc receives oId as captured when the delegate runs, and oId is null at that
          // point.
          ESAnly.Statistic.RemoveSc(tr, oId, null, pgProgress, txtInfo);
        };

        // update user interface
        txtInfo.Text = "Ich entferne die Sachdaten von den gewählten Objekten ...";
        pgProgress.Minimum = 0;
        pgProgress.Value = 0;
        pgProgress.Maximum = lstItems.Count;
        pgProgress.Visible = true;
        // information
        oId = null;
        // The same suppression and rebuild sequence as in ChangeLayer is used, so the tree is
        // rebuilt only once, after the transaction.
        _SuppressRebuildTree = true;
        _HasDeletedObjects = false;
        // now go into new transaction which locks the document
        using (EGF.Docs.CurrentDoc.LockDocument())
        {
          if (runit == null) runit = new EGF.TransactionHandler(localfunc);
          EGF.TransactionHelper.Run(runit);
        }
        if (_HasDeletedObjects)
        {
          _SuppressRebuildList = true;
          RebuildTree(true); // to adjust object count
          _SuppressRebuildList = false;
        }
        // back to UI thread
        _SuppressRebuildTree = false;
        _HasDeletedObjects = false;
        pgProgress.Value = 0;
        pgProgress.Visible = false;
        UpdateStatus();
      }
      else ShowNoSelected();
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    private void SetOvlKey(int nKey)
    {
      // apply overlay keys

      ListView.SelectedListViewItemCollection lstItems = lstObjectList.SelectedItems;
      if (lstItems.Count > 0)
      {
        // initialize transaction object
        EGF.TransactionHandler runit = null;
        object oId = null;

        // define local function for transaction
        EGF.TransactionHandlerFunc localfunc = delegate(Transaction tr)
        {
          // The captured oId is null when this runs, because it is reset before the transaction.
          ESAnly.Statistic.ApplyKey(nKey, tr, oId, null, pgProgress, txtInfo);
        };

        // update user interface
        string strText = ESAPP.ScObj.GetOvlText(nKey);
        // The key text is looked up only for the status message; nKey itself is what gets applied.
        txtInfo.Text = "Ich den weise gewählten Objekten die Kennung \"" + strText + "\" zu ...";
        pgProgress.Minimum = 0;
        pgProgress.Value = 0;
        pgProgress.Maximum = lstItems.Count;
        pgProgress.Visible = true;
        // information
        oId = null;
        _SuppressRebuildTree = true;
        _HasDeletedObjects = false;
        // now go into new transaction which locks the document
        using (EGF.Docs.CurrentDoc.LockDocument())
        {
          if (runit == null) runit = new EGF.TransactionHandler(localfunc);
          EGF.TransactionHelper.Run(runit);
        }
        if (_HasDeletedObjects)
        {
          _SuppressRebuildList = true;
          RebuildTree(true); // to adjust object count
          _SuppressRebuildList = false;
        }
        // back to UI thread
        _SuppressRebuildTree = false;
        _HasDeletedObjects = false;
        pgProgress.Value = 0;
        pgProgress.Visible = false;
        UpdateStatus();
      }
      else ShowNoSelected();
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    private void SetCode(List<ListViewItem> lstItems)
    {
      if (lstItems.Count > 0)
      {
        // try to retrieve selected profile and code
        ESAnly.ScStatisticObjDef info;
        string[] newCode;
        object oId = null;
        string strProf = null, strCode = null;

        // initialize transaction object
        EGF.TransactionHandler runit = null;

        // define local function for transaction
        EGF.TransactionHandlerFunc localfunc = delegate(Transaction tr)
        {
          ESAnly.Statistic.ChangeCode(strProf, strCode, tr, oId, null, pgProgress, txtInfo);
        };

        // assign "randomly" one object for finding the right type
        oId = GetObject(lstItems[0]);
        strProf = null;
        strCode = null;
        if (oId != null)
        {
          info = Current.Objects[(ObjectId)oId].ScInfo;
          strProf = info.Profile;
          strCode = info.Code;
        }
        else strProf = ESAPP.ObjectProfiles.ActiveProfileID;

        // option to change object type
        newCode = ESAPP.ObjectManager.SelectObject(strProf, strCode, ESAPP.GeometryType.ANY);

        // A null result means the dialog was cancelled. Only a two-element result, profile then
        // code, is applied.
        if (newCode != null && newCode.Length == 2)
        {
          // update user interface
          txtInfo.Text = "Ich tausche die " + Properties.Version.Name + "-Objektdaten ...";
          strProf = newCode[0];
          strCode = newCode[1];
          pgProgress.Minimum = 0;
          pgProgress.Value = 0;
          pgProgress.Maximum = lstItems.Count;
          pgProgress.Visible = true;
          // information
          oId = null;
          using (EGF.Docs.CurrentDoc.LockDocument())
          {
            if (runit == null) runit = new EGF.TransactionHandler(localfunc);
            EGF.TransactionHelper.Run(runit);
          }
          _HasDeletedObjects = false;
          _SuppressRebuildList = false;
          _SuppressRebuildTree = false;
          pgProgress.Value = 0;
          pgProgress.Visible = false;

          // _HasChangedCodes and _ChangedCode are set only for the duration of the rebuild call,
          // so the rebuild can react to the new code; the flag is cleared right after.
          _HasChangedCodes = true;
          _ChangedCode = newCode;
          // the function needs us to have the App focus when called from here
          pbRebuild_Click(null, null);
          _HasChangedCodes = false;
          // done
        }
      }
      else ShowNoSelected();
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    private void SetProfile(List<ListViewItem> lstItems)
    {
      if (lstItems.Count > 0)
      {
        // try to retrieve selected profile and code
        string strNewProf, strOldProf;
        bool hasNoNode;
        TreeNode tvNode, tvParentNode;

        // select profile fallback 
        string strActive = ESAPP.ObjectProfiles.ActiveProfileID;
        // hasNoNode stays true when no subnode is selected. In that case the profile is applied
        // even if it equals the preselected one, because the objects may belong to different
        // profiles.
        hasNoNode = true;
        // if none or '*' was selected then only the existing active remains otherwise take the node name
        // when a subnote was selected that one has only to be changed if the new profile is not the current node name
        tvNode = treeStructure.SelectedNode;
        // An empty name or the root key "*" counts as no selection, so the active profile is
        // offered.
        if (tvNode == null || tvNode.Name == "*" || tvNode.Name == "") strOldProf = strActive;
        else if ((tvParentNode = tvNode.Parent) == null) strOldProf = tvNode.Name;
        else
        {
          // For a subnode, the parent holds the profile name; the change is skipped if the user
          // keeps that same profile.
          hasNoNode = false;
          strOldProf = tvParentNode.Name;
        }

        // option to change object profile
        strNewProf = ESAPP.ObjectProfiles.Select(strOldProf, false);

        // A null return means the selection dialog was cancelled.
        if (strNewProf != null && (hasNoNode || strNewProf != strOldProf))
        {
          // update user interface
          txtInfo.Text = "Ich tausche an den gewählten Objekten das Objektprofil ...";
          pgProgress.Minimum = 0;
          pgProgress.Value = 0;
          pgProgress.Maximum = lstItems.Count;
          pgProgress.Visible = true;

          // initialize transaction object
          EGF.TransactionHandler runit = null;
          object oId = null;
          // define local function for transaction
          EGF.TransactionHandlerFunc localfunc = delegate(Transaction tr)
          {
            ESAnly.Statistic.ChangeProfile(strNewProf, tr, oId, null, pgProgress, txtInfo);
          };

          // information
          oId = null;
          using (EGF.Docs.CurrentDoc.LockDocument())
          {
            if (runit == null) runit = new EGF.TransactionHandler(localfunc);
            EGF.TransactionHelper.Run(runit);
          }
          _HasDeletedObjects = false;
          _SuppressRebuildList = false;
          _SuppressRebuildTree = false;
          pgProgress.Value = 0;
          pgProgress.Visible = false;

          // the function needs us to have the App focus when called from here
          pbRebuild_Click(null, null);
          // done
        }
      }
      else ShowNoSelected();
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    #endregion

    #region Additional commands

    private void ShowNoSelected()
    {
      // inform about problem
      ESG.MsgBox.ShowHint("Leider kann ich die gewünschte Aktion nicht ausführen, da in der gewählten Kategorie entweder keine Objekte enthalten oder ausgewählt sind, "
        + ESAPP.ScProduct.ScUserName + "!" + "\nBitte wählen Sie zunächst ein Objektprofil oder eine " + Properties.Version.Name + "-Objektdefinition bzw. "
        + "markieren die zu bearbeitenden Elemente in der Liste!", "Keine Objekte ausgewählt");
    }

    /// <summary>
    /// Shows three counts: all objects in the drawing, the rows left after filtering, and the
    /// selected rows.
    /// </summary>
    private void UpdateStatus()
    {
      // choose what data for the status bar
      if (Current != null) // wenn Profil da ist, ist auch die Database da
        txtInfo.Text = Current.Objects.Count.ToString() + " " + Properties.Version.Name + "-Objekt" + (Current.Objects.Count == 1 ? "" : "e") + " gefunden; " +
          lstObjectList.Items.Count.ToString() + " ausgefiltert; " + lstObjectList.SelectedIndices.Count.ToString() + " ausgewählt";
      else txtInfo.Text = "";
    }

    /// <summary>
    /// Filter numbers 0 to 11 map to the View and status bar menu items in the same order, so
    /// adding a filter means updating both groups.
    /// </summary>
    private void UpdateFilter()
    {
      // update menu
      mnuViewFilterNone.Checked = (_LastFilter == 0);
      mnuViewFilterData.Checked = (_LastFilter == 1);
      mnuViewFilterProfile.Checked = (_LastFilter == 2);
      mnuViewFilterLayout.Checked = (_LastFilter == 3);
      mnuViewFilterTopol.Checked = (_LastFilter == 4);
      mnuViewFilterOpen.Checked = (_LastFilter == 5);
      mnuViewFilterObject.Checked = (_LastFilter == 6);
      mnuViewFilter2Points.Checked = (_LastFilter == 7);
      mnuViewFilterSmallArea.Checked = (_LastFilter == 8);
      mnuViewFilterSmallLength.Checked = (_LastFilter == 9);
      mnuViewFilterDoubled.Checked = (_LastFilter == 10);
      mnuViewFilterInvalidPolygon.Checked = (_LastFilter == 11);
      // update context menu
      mnuSBNone.Checked = (_LastFilter == 0);
      mnuSBData.Checked = (_LastFilter == 1);
      mnuSBProfile.Checked = (_LastFilter == 2);
      mnuSBLayout.Checked = (_LastFilter == 3);
      mnuSBTopol.Checked = (_LastFilter == 4);
      mnuSBOpen.Checked = (_LastFilter == 5);
      mnuSBObject.Checked = (_LastFilter == 6);
      mnuSB2Points.Checked = (_LastFilter == 7);
      mnuSBSmallArea.Checked = (_LastFilter == 8);
      mnuSBSmallLength.Checked = (_LastFilter == 9);
      mnuSBDoubled.Checked = (_LastFilter == 10);
      mnuSBInvalidPolygon.Checked = (_LastFilter == 11);
      // update status-bar filter button 
      if (_LastFilter == 0) mnuSBFilter.Text = mnuViewFilter.DropDownItems[0].Text;
      else mnuSBFilter.Text = mnuViewFilter.DropDownItems[_LastFilter + 1].Text;
    }

    private void UpdateFilter(int nFilter)
    {
      // see if we have a change
      if (nFilter != _LastFilter)
      {
        _LastFilter = nFilter;
        // The filter is persisted before the list is rebuilt, so it survives even if the rebuild
        // fails.
        ESAPP.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastFilter", nFilter);
        UpdateFilter();
        RebuildList();
      }
    }

    #endregion

    public StatisticDetails()
    {
      InitializeComponent();
    }

    #region Window commands

    /// <summary>
    /// Initialisieren der Dinge
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnLoad(object sender, EventArgs e)
    {
      // read persistent properties 

      // read the sorting preferences 
      object value = ESAPP.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticHighlightErrors");
      // Stored values are used only if they come back as int; anything else keeps the field
      // default.
      if (value != null && value.GetType() == typeof(int)) _HighlightErrors = Convert.ToInt32(value);
      value = ESAPP.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastSort");
      if (value != null && value.GetType() == typeof(int)) _LastColumn = Convert.ToInt32(value);
      value = ESAPP.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastFilter");
      if (value != null && value.GetType() == typeof(int)) _LastFilter = Convert.ToInt32(value);
      value = ESAPP.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastOrder");
      // A stored 0 means descending; any other integer means ascending.
      if (value != null && value.GetType() == typeof(int)) _Ascending = (Convert.ToInt32(value) == 0 ? false : true);

      // initialize images
      pbHelp.Image = ESG.Convert.RessourceImage(Properties.Resources.icoHelp);
      pbHelp.ToolTipText = "Zeigt die Hilfe zur " + Properties.Version.Name + "-Statistik an";
      pbRebuild.Image = ESG.Convert.RessourceImage(Properties.Resources.icoRebuild);
      pbRebuild.ToolTipText = "Aktualisiert die Übersicht";
      mnuSBFilter.Image = ESG.Convert.RessourceImage(Properties.Resources.icoFilter);
      mnuDataCode.Text = "Neues " + Properties.Version.Name + "-Objekt zuweisen";
      mnuDataDel.Text = Properties.Version.Name + "-Sachdaten entfernen";

      // editing support
      mnuText.Image = ESG.Convert.RessourceImage(Properties.Resources.icoText);
      // The spreadsheet export entries are hidden unless the matching application is installed.
      mnuExcel.Visible = Office.Excel.IsInstalled;
      mnuExcel.Image = ESG.Convert.RessourceImage(Properties.Resources.icoExcel);
      mnuOCalc.Visible = Office.OOCalc.IsInstalled;
      mnuOCalc.Image = ESG.Convert.RessourceImage(Properties.Resources.icoOoCalc);

      // initialize placeholder text
      edtSearch.Text = "Objekt suchen";
      edtSearch.ForeColor = SystemColors.ScrollBar;
      edtSearch.Font = new Font(edtSearch.Font, FontStyle.Italic);
      edtSearch.CharacterCasing = CharacterCasing.Normal;

      // initialize menus

      // strings and state for Edit menu
      mnuEdit.DropDown.Opening += DropDown_Opening;
      mnuEdit.DropDown.Closing += DropDown_Closing;
      mnuEditUpdate.Image = ESG.Convert.RessourceImage(Properties.Resources.icoRebuild);
      mnuEditAuto.Checked = Automatic;
      // The toggle items register MouseDown so that clicking them keeps the Edit menu open; see
      // DropDown_Closing.
      mnuEditAuto.MouseDown += DropDown_MouseDown;
      mnuEditSonder.Checked = ReadSonder;
      mnuEditSonder.MouseDown += DropDown_MouseDown;
      mnuEditIsl.Checked = ReadIslands;
      mnuEditIsl.MouseDown += DropDown_MouseDown;
      mnuEditVal.Checked = ReadErrors;
      mnuEditVal.MouseDown += DropDown_MouseDown;

      // Nachfolgende vom Typ ToolStripMenuItem
      mnuViewBack.Checked = HighlightErrors;

      // Syncs the menu check marks with the filter read above, without rebuilding the list.
      UpdateFilter();               // Filter

      string s = "Neues " + Properties.Version.Name + "-&Objekt zuweisen";
      mnuListCode.Text = s;
      mnuDataCode.Text = s;
      mnuTreeCode.Text = s;
      s = Properties.Version.Name + "-Sachdaten &entfernen";
      mnuListDataDel.Text = s;
      mnuDataDel.Text = s;
      mnuTreeDel.Text = s;

      // hide progress bar
      pgProgress.Visible = false;

      // tree images
      imgList.Images.Add("DWG", Properties.Resources.icoDwg);
      imgList.Images.Add("Profile", Properties.Resources.icoProfile);
      imgList.Images.Add("Unknown", Properties.Resources.icoQuest);
      imgList.Images.Add("Error", Properties.Resources.icoError);
      imgList.Images.Add("Folder", Properties.Resources.icoFolderClosed);
      imgList.Images.Add("Polygon", Properties.Resources.icoPolygon);
      imgList.Images.Add("Polyline", Properties.Resources.icoLine);
      imgList.Images.Add("Point", Properties.Resources.icoPoint);
      imgList.Images.Add("Geometry", Properties.Resources.icoMultiClass);

      // define list columns
      ListView.ColumnHeaderCollection cols = lstObjectList.Columns;
      cols.Add("Code", "Schlüssel", 75);
      cols.Add("Handle", "Handle", 50);
      cols.Add("Ist", "Ist", 50);
      cols.Add("Soll", "Soll", 50);
      cols.Add("Typus", "Bezeichnung", 75);
      cols.Add("Sonder", "Abweichende Gebietsbezeichnung", 75);
      cols.Add("Length", "Länge", 60, HorizontalAlignment.Right, null);
      cols.Add("Area", "Fläche", 60, HorizontalAlignment.Right, null);
      cols.Add("Layout", "Bereich", 75);
      cols.Add("Vertices", "Punkte", 50, HorizontalAlignment.Right, null);
      cols.Add("Valid", "Polygon gültig", 75);
      cols.Add("Layer", "Layer", 75);
      cols.Add("Block", "Block", 75);
      cols.Add("RxClass", "Objektart", 75);
      cols.Add("Visible", "Sichtbar", 60, HorizontalAlignment.Center, null);
      cols.Add("Profile", "Profil", 75);
      cols.Add("IslType", "Inseltyp", 75);
      cols.Add("IslArea", "Fläche m. Inseln", 60, HorizontalAlignment.Right, null);
      cols.Add("IslCnt", "Inseln", 75, HorizontalAlignment.Right, null);
      cols.Add("IdentCnt", "Ident. Flächen", 75, HorizontalAlignment.Right, null);
      cols.Add("IslList", "Liste Inseln", 75);
      // Column keys are reused as names for the column menu items below, so OnOpenListViewColumns
      // and ChangeColumnVisibleState can look up items by column name.
      cols.Add("IdentList", "Liste Ident. Flächen", 75);

      // define context menu to hide and show columns
      ToolStripItemCollection mnuDrop = mnuViewCol.DropDownItems;
      mnuDrop.Clear();
      ToolStripMenuItem mnuItem;
      foreach (ColumnHeader col in lstObjectList.Columns)
      {
        mnuItem = new ToolStripMenuItem(col.Text);
        mnuItem.Name = col.Name;
        mnuItem.Click += ChangeColumnVisibleState;
        mnuItem.MouseDown += DropDown_MouseDown;
        mnuDrop.Add(mnuItem);
      }
      mnuViewCol.DropDownOpening += OnOpenListViewColumns;
      mnuViewCol.DropDown.Closing += DropDown_Closing;

      // fix background color
      EGF.DisplayThemeExtension.ApplyTheme(this);
    }

    /// <summary>
    /// resets the flag that keeps the menu open
    /// </summary>
    private void DropDown_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      _PreventMnuClose = false;
    }

    /// <summary>
    /// clicking on a toggle menu item should not close the menu
    /// </summary>
    private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      // The close is cancelled only for item clicks after a left mouse down on a toggle item. The
      // flag is cleared on every close attempt, so a later outside click still closes the menu.
      if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked && _PreventMnuClose) e.Cancel = true;
      _PreventMnuClose = false;
    }

    /// <summary>
    /// clicking on a toggle menu item should not close the menu
    /// </summary>
    private void DropDown_MouseDown(object sender, MouseEventArgs e)
    {
      // Only the left button marks a toggle click; a right click lets the menu close normally.
      if (e.Button == MouseButtons.Left) _PreventMnuClose = true;
    }

    #endregion

    #region Edit Menu

    private void mnuEditRegen_Click(object sender, EventArgs e)
    {
      // update the overview
      Rebuild();

      // done
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    private void mnuEditIslands_Click(object sender, EventArgs e)
    {
      // check inner islands 

      using (EGF.Docs.CurrentDoc.LockDocument())
      {
        // Islands are recomputed without a filter argument; the tree and list are then rebuilt as
        // after a code change.
        Current.Objects.UpdateIslands(null);
        _SuppressRebuildList = false;
        _HasChangedCodes = true;
        RebuildTree(true);
        _HasChangedCodes = false;
      }
    }

    private void mnuEditValid_Click(object sender, EventArgs e)
    {
      // check polygons

      using (EGF.Docs.CurrentDoc.LockDocument())
      {
        Current.Objects.UpdatePolygons(null);
        // The tree creates an error node only while ReadErrors is on. The setting is enabled just
        // for this rebuild and restored afterwards, so the user preference does not change.
        bool errState = ESAnly.Statistic.ReadErrors;
        // temporarily enable so we create an error node in the tree
        if (!errState) ESAnly.Statistic.ReadErrors = true;
        _SuppressRebuildList = false;
        _HasChangedCodes = true;
        RebuildTree(true);
        _HasChangedCodes = false;
        if (!errState) ESAnly.Statistic.ReadErrors = false;
      }
    }

    private void mnuEditAuto_Click(object sender, EventArgs e)
    {
      // rebuild automatically

      // preferences belong to - and are handled by the panel cause it is prepared to work with multiple panels

      // update menu state
      Automatic = !Automatic;
      // Setting this in the click handler keeps the menu open even if MouseDown did not fire, for
      // example on keyboard activation.
      _PreventMnuClose = true;
    }

    private void mnuEditSonder_Click(object sender, EventArgs e)
    {
      // rebuild altering area names

      // reverse the current value
      ReadSonder = !ReadSonder;
      _PreventMnuClose = true;
    }

    private void mnuEditIsl_Click(object sender, EventArgs e)
    {
      // rebuild islands

      // reverse the current value
      ReadIslands = !ReadIslands;
      _PreventMnuClose = true;
    }

    private void mnuEditVal_Click(object sender, EventArgs e)
    {
      // update errors

      // reverse the current value
      ReadErrors = !ReadErrors;
      _PreventMnuClose = true;
    }

    private void mnuEditSelAll_Click(object sender, EventArgs e)
    {
      // select all rows in list and update status bar

      if (lstObjectList.Items.Count > 0)
      {
        foreach (ListViewItem lItem in lstObjectList.Items)
          lItem.Selected = true;
      }
      UpdateStatus();
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    private void mnuEditCopy_Click(object sender, EventArgs e)
    {
      ListView.SelectedListViewItemCollection lstItems = lstObjectList.SelectedItems;
      if (lstItems != null && lstItems.Count > 0)
      {
        StringBuilder sTxt = new StringBuilder();
        foreach (ColumnHeader col in lstObjectList.Columns)
          sTxt.Append(col.Text + "\t");
        // Removes the trailing tab. This assumes at least one column; each row below likewise
        // assumes at least one subitem.
        sTxt.Length -= 1;
        sTxt.Append("\r\n");
        foreach (ListViewItem lItem in lstItems)
        {
          foreach (ListViewItem.ListViewSubItem lSubItem in lItem.SubItems)
            sTxt.Append(lSubItem.Text + "\t");
          sTxt.Length -= 1;
          sTxt.Append("\r\n");
        }
        // Text is tab-separated with CRLF line ends, so it pastes into spreadsheets as a grid with
        // a header row.
        System.Windows.Clipboard.Clear();
        System.Windows.Clipboard.SetText(sTxt.ToString());

        // Get the current data format of the text in the Windows Clipboard.
        // Thus checks to see if the text is present in the format.
        if (System.Windows.Clipboard.ContainsText()) ESG.MsgBox.ShowInfo("Ich habe die ausgewählten Zeilen in die Zwischenablage kopiert, " + ESAPP.ScProduct.ScUserName + "!", "Daten in die Zwischenablage kopieren");

        // create the data format of the text again to be sure that it is fresh
        System.Windows.Clipboard.Clear();
        System.Windows.Clipboard.SetText(sTxt.ToString());
      }
      else ShowNoSelected();
      EGF.AcadApp.SetFocusToAutoCAD();
    }

    private void mnuEditSelObj_Click(object sender, EventArgs e)
    {
      ListView.SelectedListViewItemCollection lstItems = lstObjectList.SelectedItems;
      if (lstItems != null && lstItems.Count > 0)
      {
        object objid = null;
        List<ObjectId> lst = new List<ObjectId>();
        // Resolving rows may detect deleted objects, so the tree rebuild is deferred until after
        // the zoom, in the same way as in ChangeLayer.
        _SuppressRebuildTree = true;
        _HasDeletedObjects = false;
        using (EGF.Docs.CurrentDoc.LockDocument())
        {
          foreach (ListViewItem lItem in lstItems)
            if ((objid = GetObject(lItem)) != null) lst.Add((ObjectId)objid);
          // Zooms only when at least one selected row still resolves to an object.
          if (lst.Count > 0) EGF.View.ZoomToObj(lst.ToArray(), 1.3, true);
        }
        if (_HasDeletedObjects)
        {
          _SuppressRebuildList = true;
          RebuildTree(true); // to adjust object count
          _SuppressRebuildList = false;
          UpdateStatus();
        }
        _SuppressRebuildTree = false;
        _HasDeletedObjects = false;
      }
      else ShowNoSelected();
      EGF.AcadApp.SetFocusToAutoCAD();
    }
    #endregion

    #region View Menu, UI-events

    private void OnOpenListViewColumns(object sender, EventArgs e)
    {
      // update checked state
      ToolStripMenuItem mnuItem = sender as ToolStripMenuItem;
      if (mnuItem != null)
      {
        ToolStripItemCollection mnuDrop = mnuItem.DropDownItems;
        foreach (ColumnHeader col in lstObjectList.Columns)
          ((ToolStripMenuItem)mnuDrop[col.Name]).Checked = (col.Width > 0);
      }
      _PreventMnuClose = true;
    }

    private void ChangeColumnVisibleState(object sender, EventArgs e)
    {
      // find clicked position and (in)visibility
      ToolStripMenuItem mo = sender as ToolStripMenuItem;
      // The menu item name equals the column key set in OnLoad.
      ColumnHeader col = lstObjectList.Columns[mo.Name.ToString()];
      bool show = (col.Width == 0);
      // A column that is shown again is sized to fit its header text, not its contents.
      if (show) col.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
      else col.Width = 0;
      mo.Checked = show;
      _PreventMnuClose = true;
    }
    private void mnuViewBack_Click(object sender, EventArgs e)
    {
      // highlight or not - read and save persistent property       
      HighlightErrors = !HighlightErrors;

      // the function needs us to have the App focus when called from here
      RebuildList();
      EGF.AcadApp.SetFocusToAutoCAD();
    }
    #endregion
  }
}
