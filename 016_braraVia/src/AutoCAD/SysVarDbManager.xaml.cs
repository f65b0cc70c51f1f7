/*
 * A WPF window for browsing and editing a SQLite table of system variables, grouped into
 * categories. Groups and variables are loaded lazily the first time the Groups and Variables
 * properties are read, and one checkbox column is added for each release key found on the first
 * variable. Choosing a group filters the grid in memory through VariablesView and nLastGroup. The
 * search box, the free filter text and the editable-only checkbox instead rebuild the SQL where
 * clause and reload the rows. Selecting a row renders its HTML help, the HTML buttons splice tags
 * into the text and store it at once, and dragging rows onto a group rewrites their PARENT_ID.
 */
using Autodesk.AutoCAD.Geometry;
using braraVia.SelraTix;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;

namespace braraVia.AutoCAD
{
    public partial class SysVarDbManager : Window
    {
        /// <summary>
        /// Stays true until OnShow has selected the root group. While it is true, ReadVariables
        /// ignores the filter controls, so the constructor's first load reads every row with no
        /// where clause.
        /// </summary>
        private bool _Initializing = true;
        /// <summary>
        /// Set between a cell's begin-edit and end-edit events. OnMouseMove starts no drag while it
        /// is true, so mouse moves inside an editing cell are not turned into a drag.
        /// </summary>
        private bool _Editing = false;
        /// <summary>
        /// Grid-relative position of the last left-button press, used by DataGrid_MouseIsDragging
        /// as the start point of a drag.
        /// </summary>
        private System.Windows.Point _LastMouseDown;
        /// <summary>
        /// Backing field of UpdateNeeded, taken from SysVar.UpdateStructureRequired when the window
        /// is built.
        /// </summary>
        private bool _UpdateNeeded;
        /// <summary>
        /// Created and filled on first access by the Groups getter. Index 0 always holds
        /// SysVarGroup.Root.
        /// </summary>
        private ObservableCollection<SysVarGroup> _Groups;
        private ObservableCollection<SysVar> _Variables;
        /// <summary>
        /// Default view over _Variables, whose filter is set once to FilterMethod.
        /// </summary>
        private ICollectionView _VariablesView;

        #region Funktionen

        #region Initialisierung
        public SysVarDbManager()
        {
            // Stored before InitializeComponent builds the XAML, so any binding to UpdateNeeded
            // that is evaluated there already sees the value.
            _UpdateNeeded = SysVar.UpdateStructureRequired;
            InitializeComponent();

            // Reading Variables here triggers the first ReadVariables. The release columns come
            // from the keys of the first row's Releases, so an empty table or a row with no
            // releases yields no release columns. For example, keys A and B give two checkbox
            // columns.
            if (Variables.Count > 0 && Variables[0].Releases.Count > 0)
                foreach (string strRel in Variables[0].Releases.Keys)
                    AddRelease(strRel);
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Liste der Datentypen.
        /// </summary>
        public static IEnumerable<SysVarDataType> DataTypes
        {
            // Builds a new list on every read, using one short-lived connection. On any database
            // error the message is shown and whatever was read so far, possibly nothing, is
            // returned.
            get
            {
                List<SysVarDataType> oList = new List<SysVarDataType>();
                try
                {
                    // The connection is disposed at the end of the block. The read transaction is
                    // never committed and is rolled back on dispose, which has nothing to undo
                    // after a select.
                    using (SQLiteConnection sqlConn = SysVar.Connection)
                    {
                        sqlConn.Open();
                        using (SQLiteTransaction tSql = sqlConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                        {
                            using (var sqlCmd = sqlConn.CreateCommand())
                            {
                                // Sorted by name, so the data types are offered alphabetically.
                                sqlCmd.CommandText = "select ID,NAME from SYSTYP order by NAME";
                                using (var sqlRdr = sqlCmd.ExecuteReader())
                                    while (sqlRdr.Read())
                                        oList.Add(new SysVarDataType(sqlRdr.GetInt32(0), sqlRdr.GetString(1)));
                            }
                        }
                        sqlConn.Close();
                    }
                }
                catch (Exception e) { MessageBox.Show(e.Message); }
                return oList;
            }
        }

        /// <summary>
        /// Liste der Zielkategorien.
        /// </summary>
        public static IEnumerable<string> ValueDest
        {
            get
            {
                List<string> oList = new List<string>();
                try
                {
                    using (SQLiteConnection sqlConn = SysVar.Connection)
                    {
                        sqlConn.Open();
                        using (SQLiteTransaction tSql = sqlConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                        {
                            using (var sqlCmd = sqlConn.CreateCommand())
                            {
                                // distinct collects each value already used in VAL_SAVE. A NULL
                                // column arrives as DBNull, whose ToString gives an empty string
                                // rather than null.
                                sqlCmd.CommandText = "select distinct VAL_SAVE from SYSVAR order by VAL_SAVE";
                                using (var sqlRdr = sqlCmd.ExecuteReader())
                                    while (sqlRdr.Read())
                                    {
                                        object oVal = sqlRdr.GetValue(0);
                                        oList.Add(oVal != null ? oVal.ToString() : null);
                                    }
                            }
                        }
                        sqlConn.Close();
                    }
                }
                catch (Exception e) { MessageBox.Show(e.Message); }
                return oList;
            }
        }

        /// <summary>
        /// Liste der Wertetypen.
        /// </summary>
        public static IEnumerable<string> ValueTypes
        {
            get
            {
                List<string> oList = new List<string>();
                try
                {
                    using (SQLiteConnection sqlConn = SysVar.Connection)
                    {
                        sqlConn.Open();
                        using (SQLiteTransaction tSql = sqlConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                        {
                            using (var sqlCmd = sqlConn.CreateCommand())
                            {
                                // Same pattern as ValueDest, but over VAL_TYPE. NULL values also
                                // become empty strings here.
                                sqlCmd.CommandText = "select distinct VAL_TYPE from SYSVAR order by VAL_TYPE";
                                using (var sqlRdr = sqlCmd.ExecuteReader())
                                    while (sqlRdr.Read())
                                    {
                                        object oVal = sqlRdr.GetValue(0);
                                        oList.Add(oVal != null ? oVal.ToString() : null);
                                    }
                            }
                        }
                        sqlConn.Close();
                    }
                }
                catch (Exception e) { MessageBox.Show(e.Message); }
                return oList;
            }
        }

        private string CommandText
        {
            // The fixed columns occupy ordinals 0 to 9, and the release columns follow in the
            // order of SupportedReleases. For example, releases A and B give
            // "...VAL_INIT,VAL_SAVE,A, B from SYSVAR".
            get { return "select ID,PARENT_ID,VARNAME,DESCRIPT,HTML,READ_ONLY,DTYPE,VAL_TYPE,VAL_INIT,VAL_SAVE," + string.Join(", ", SysVar.SupportedReleases) + " from SYSVAR"; }
        }

        /// <summary>
        /// Zeigt an, ob die Datenbankstruktur aktuell ist.
        /// </summary>
        public bool UpdateNeeded
        {
            get { return _UpdateNeeded; }
            set { _UpdateNeeded = value; }
        }

        public SysVarGroup SelectedGroup
        {
            // With nothing selected, the root pseudo-group is returned, so callers always receive
            // a group.
            get { return lstGroups.SelectedItem != null ? (SysVarGroup)lstGroups.SelectedItem : SysVarGroup.Root; }
            // Assigning a group that is not in the list clears the selection instead of throwing.
            set { lstGroups.SelectedItem = (lstGroups.Items.Contains(value) ? (object)value : (object)null); }
        }

        public string SelectedDescription
        {
            get
            {
                var item = lstGroups.SelectedItem;
                // Returns an empty string rather than null when there is no group or no
                // description.
                if (item != null && item is SysVarGroup && !string.IsNullOrEmpty(((SysVarGroup)item).Description))
                    return ((SysVarGroup)item).Description;
                else return string.Empty;
            }
        }

        [Browsable(false)]
        public ObservableCollection<SysVarGroup> Groups
        {
            get
            {
                // _Groups is assigned before ReadGroups runs, because ReadGroups works directly on
                // the field.
                if (_Groups == null)
                {
                    _Groups = new ObservableCollection<SysVarGroup>();
                    ReadGroups();
                }
                return _Groups;
            }
        }

        public ObservableCollection<SysVar> Variables
        {
            get
            {
                if (_Variables == null)
                {
                    // _Variables is assigned before ReadVariables runs, because ReadVariables
                    // clears and fills the field itself.
                    _Variables = new ObservableCollection<SysVar>();
                    ReadVariables();
                }
                return _Variables;
            }
        }

        public ICollectionView VariablesView
        {
            get
            {
                if (_VariablesView == null)
                {
                    // The default view is shared by every binding to Variables, so this filter
                    // applies to the grid. Filtering happens in memory and never queries the
                    // database.
                    _VariablesView = CollectionViewSource.GetDefaultView(Variables);
                    _VariablesView.Filter = FilterMethod;
                }
                return _VariablesView;
            }
        }
        #endregion

        private void AddRelease(string strRel)
        {
            // Each release gets a checkbox column bound to the whole Releases property. The
            // release name is passed as the converter parameter, so one converter type serves
            // every column.
            DataGridCheckBoxColumn colRel = new DataGridCheckBoxColumn();
            colRel.Header = strRel;

            Binding myBinding = new Binding("Releases");
            myBinding.Converter = new ReleaseSupportedConverter();
            myBinding.ConverterParameter = strRel;
            myBinding.Mode = BindingMode.TwoWay;
            // TwoWay with PropertyChanged pushes each checkbox click to the SysVar at once, rather
            // than waiting for the cell to lose focus.
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            colRel.Binding = myBinding;
            colRel.Width = 50;

            grdVars.Columns.Add(colRel);
        }

        /// <summary>
        /// Filtert den Anzeigebereich.
        /// </summary>
        /// <param name="oVal">Item vom Datentyp SysVar.</param>
        bool FilterMethod(object oVal)
        {
            // The root group (Groups[0]) shows every variable, and any other group shows only
            // variables whose Parent equals its Id. For example, nLastGroup 3 keeps rows with
            // Parent 3. Reading Groups[0] loads the groups if they are not loaded yet.
            return oVal is SysVar && (nLastGroup == Groups[0].Id || ((SysVar)oVal).Parent == nLastGroup);
        }

        #region Datenbankzugriff
        private void ReadGroups()
        {
            // Root is inserted before the sorted rows, so it stays at index 0 whatever the names
            // are. OnShow and FilterMethod rely on that.
            _Groups.Clear();
            _Groups.Add(SysVarGroup.Root);
            try
            {
                using (SQLiteConnection sqlConn = SysVar.Connection)
                {
                    sqlConn.Open();
                    using (SQLiteTransaction tSql = sqlConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                    {
                        using (var sqlCmd = sqlConn.CreateCommand())
                        {
                            // upper(name) makes the order case-insensitive for ASCII letters.
                            sqlCmd.CommandText = "select id, name, description from syskat order by upper(name)";
                            using (var sqlRdr = sqlCmd.ExecuteReader())
                                while (sqlRdr.Read())
                                {
                                    SysVarGroup oGroup = SysVarGroup.CreateFromReader(sqlRdr);
                                    // Rows for which CreateFromReader returns null are skipped.
                                    if (oGroup != null)
                                        _Groups.Add(oGroup);
                                }
                        }
                    }
                    sqlConn.Close();
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message); }
        }

        private void ReadVariables()
        {
            // The collection is cleared in place rather than replaced, so VariablesView and the
            // grid binding stay attached to the same instance.
            _Variables.Clear();

            System.Text.StringBuilder strWhere = new System.Text.StringBuilder();
            string[] oSVals = new string[0];

            if(!_Initializing)
            {
                // The filter box text is inserted as SQL into the where clause, so it may hold any
                // condition on SYSVAR columns, as OnFilterLastItems does.
                if (!string.IsNullOrEmpty(edtFilter.Text))
                    strWhere.Append(edtFilter.Text);
                if (!string.IsNullOrEmpty(edtSearch.Text))
                {
                    // Search words are upper-cased and split on space, plus and ampersand. Each
                    // word becomes a parameter @s0, @s1 and so on, matched against both name and
                    // description, and the words are joined by OR. For example, "osmode snap"
                    // matches rows containing either word in either column.
                    oSVals = edtSearch.Text.ToUpper().Split(new char[] { ' ', '+', '&' }, StringSplitOptions.RemoveEmptyEntries);
                    string strFlt = string.Join(" OR ", oSVals.Select((sval, nIdx) => "upper(VARNAME) like @s" + nIdx + " or upper(DESCRIPT) like @s" + nIdx));
                    if (strWhere.Length > 0) strWhere.Append(" AND ");
                    // Parentheses keep the OR chain together, so an AND with the other conditions
                    // applies to the whole search.
                    strWhere.Append("(" + strFlt + ")");
                }
                if (chbEditable.IsChecked.HasValue && chbEditable.IsChecked.Value)
                {
                    if (strWhere.Length > 0) strWhere.Append(" AND ");
                    // READ_ONLY is used as a truth value: zero passes, and a NULL value makes the
                    // condition NULL and drops the row.
                    strWhere.Append("not READ_ONLY");
                }
            }

            try
            {
                using (SQLiteConnection sqlConn = SysVar.Connection)
                {
                    sqlConn.Open();
                    using (SQLiteTransaction tSql = sqlConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                    {
                        using (var sqlCmd = sqlConn.CreateCommand())
                        {
                            // Sorting by ID after VARNAME gives rows with the same name a stable
                            // order.
                            sqlCmd.CommandText = CommandText + (strWhere.Length == 0 ? string.Empty : " where " + strWhere) + " order by VARNAME,ID";
                            // The percent signs make each LIKE a substring match. The loop adds no
                            // parameters when the search box is empty or during initialization,
                            // since oSVals then stays empty.
                            for (int nIdx = 0; nIdx < oSVals.Length; nIdx++)
                                sqlCmd.Parameters.AddWithValue("@s" + nIdx, "%" + oSVals[nIdx] + "%");
                            using (var sqlRdr = sqlCmd.ExecuteReader())
                            {
                                while (sqlRdr.Read())
                                {
                                    SysVar oVar = SysVar.CreateFromReader(sqlRdr);
                                    if (oVar != null)
                                        _Variables.Add(oVar);
                                }
                            }
                        }
                    }
                    sqlConn.Close();
                }
            }
            catch (Exception e) { MessageBox.Show(e.Message); }
        }
        #endregion

        public void UpdatePreview(SysVar oVar = null)
        {
            // Without an argument the grid's current selection is previewed. With no selection at
            // all, the browser shows a blank page.
            if (oVar == null && grdVars.SelectedItem != null)
                oVar = (SysVar)grdVars.SelectedItem;
            if (oVar != null)
                wbHtml.NavigateToString(oVar.GetWebDocument());
            else wbHtml.Navigate("about:blank");
        }
        #endregion

        #region Ereignisbehandlung
        private void OnShow(object sender, RoutedEventArgs e)
        {
            // The root group is selected while _Initializing is still true, so any reload
            // triggered by this selection ignores the filter controls. Only later reloads use
            // them.
            _Initializing = true;
            lstGroups.SelectedItem = Groups[0];
            _Initializing = false;
        }

        private void NewItemAdded(object sender, AddingNewItemEventArgs e)
        {
            // Runs when the grid adds a new row. A placeholder SYSVAR row with an empty VARNAME is
            // inserted and committed, then last_insert_rowid on the same connection returns its
            // ID. nId first holds the affected row count, which the rowid query replaces.
            int nId = -1;
            try
            {
                using (SQLiteConnection sqlConn = SysVar.Connection)
                {
                    sqlConn.Open();
                    using (SQLiteTransaction tSql = sqlConn.BeginTransaction())
                    {
                        using (SQLiteCommand oCmd1 = new SQLiteCommand("insert into SYSVAR (VARNAME) VALUES ('')", sqlConn, tSql))
                            nId = oCmd1.ExecuteNonQuery();
                        tSql.Commit();
                        using (var sqlCmd = sqlConn.CreateCommand())
                        {
                            // last_insert_rowid is tracked per connection, so it still reports the
                            // insert after the commit as long as the same connection is used.
                            sqlCmd.CommandText = "SELECT last_insert_rowid()";
                            using (var sqlRdr = sqlCmd.ExecuteReader())
                                if (sqlRdr != null && sqlRdr.HasRows)
                                    while (sqlRdr.Read())
                                        nId = sqlRdr.GetInt32(0);
                        }
                    }
                    sqlConn.Close();
                }

                // Only a positive ID produces a SysVar for the grid. With nId at -1 or 0,
                // e.NewItem is left unset.
                if (nId > 0)
                {
                    SysVar oVar = new SysVar() { Id = nId };
                    e.NewItem = oVar;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void ItemEdited(object sender, DataGridRowEditEndingEventArgs e)
        {
            // Only committed row edits are written through SysVar.Save. Cancelled edits save
            // nothing.
            if (e.EditAction == DataGridEditAction.Commit)
            {
                SysVar oVar = (SysVar)e.Row.Item;
                oVar.Save();
            }
        }

        /// <summary>
        /// Id of the variable shown in the preview. Selecting the same row again does not reload
        /// the browser.
        /// </summary>
        int nLastVar = 0;
        private void SelectedSysVarChanged(object sender, SelectionChangedEventArgs e)
        {
            if (grdVars.SelectedItem != null)
            {
                SysVar oVar = (SysVar)grdVars.SelectedItem;
                if (nLastVar != oVar.Id)
                {
                    nLastVar = oVar.Id;
                    UpdatePreview(oVar);
                }
            }
        }

        private void OnBeginEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            _Editing = true;
        }

        private void OnEndEdit(object sender, DataGridCellEditEndingEventArgs e)
        {
            _Editing = false;
        }

        /// <summary>
        /// Id of the group that FilterMethod compares against. It starts at 0 until a group is
        /// selected.
        /// </summary>
        int nLastGroup = 0;
        private void OnSelectedFilterChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view is refreshed only when the group Id actually changes, which reruns
            // FilterMethod over the loaded rows.
            if (nLastGroup != SelectedGroup.Id)
            {
                nLastGroup = SelectedGroup.Id;
                VariablesView.Refresh();
            }
        }

        /// <summary>
        /// Writes only the HTML column of the selected row, then renders the preview again. A
        /// reported error is raised as an exception. InsertTag and OnHtmlTA call this with null
        /// arguments, which are never read.
        /// </summary>
        private void SaveVariable(object sender, RoutedEventArgs e)
        {
            if (grdVars.SelectedItem != null)
            {
                SysVar oVar = (SysVar)grdVars.SelectedItem;
                string strError;
                braraVia.ADO.SQLite.Update(SysVar.DatabaseFile, "SYSVAR", "ID", oVar.Id, "HTML", oVar.Html, out strError);
                if (!string.IsNullOrEmpty(strError))
                    throw new InvalidOperationException("Update war nicht erfolgreich: " + strError);
                UpdatePreview();
            }
        }

        private void PreviewHelp(object sender, RoutedEventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// F5 re-renders the preview and is marked handled.
        /// </summary>
        private void OnRefresh(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                PreviewHelp(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// When UpdateStructure returns true, the current release gets its checkbox column, the
        /// rows are reread so they carry the new field, and the progress bar is hidden. Exceptions
        /// are shown in an error box.
        /// </summary>
        private void OnStructureUpdate(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SysVar.UpdateStructure())
                {
                    AddRelease(SysVar.CurrentReleaseFieldName);
                    ReadVariables();
                    grdVars.Items.Refresh();
                    pbUpdate.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message, "Strukturupdate", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error); }
        }

        /// <summary>
        /// Opens a web search built from the product name, version and the selected variable's
        /// name.
        /// </summary>
        private void OnSearchSysvar(object sender, RoutedEventArgs e)
        {
            if (grdVars.SelectedItem != null)
            {
                SysVar oVar = (SysVar)grdVars.SelectedItem;
                braraVia.Common.Windows.OpenURL("https://www.google.de/?gws_rd=ssl#q=+" + AcadApp.AcadName + "+" + AcadApp.AcadVer + "+Systemvariable+" + oVar.Name + "&tbs=lr:lang_1de");
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts the search and is marked handled so the key goes no further.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                e.Handled = true;
                OnSearch(sender, e);
            }
        }

        /// <summary>
        /// ReadVariables refills the same collection from the database, and Items.Refresh then
        /// rebuilds the grid rows from it.
        /// </summary>
        private void OnSearch(object sender, RoutedEventArgs e)
        {
            ReadVariables();
            grdVars.Items.Refresh();
        }

        /// <summary>
        /// Shows variables that are flagged in the current release but not in the release sorted
        /// just before it, skipping names that start with '*'. For example, sorted releases A, B, C
        /// with current C give "C and not B and substr(VARNAME,1,1)!='*'".
        /// </summary>
        private void OnFilterLastItems(object sender, RoutedEventArgs e)
        {
            List<string> oValues = SysVar.SupportedReleases.ToList();
            // Sorting is by string, not by number. An index below 1 means the current release is
            // missing or sorts first, so there is no earlier release to compare with.
            oValues.Sort();
            string strRel = SysVar.CurrentReleaseFieldName;
            int nRelIdx = oValues.IndexOf(strRel);
            if (nRelIdx < 1) return;
            string strRelPrev = oValues[nRelIdx - 1];
            edtFilter.Text = strRel + " and not " + strRelPrev + " and substr(VARNAME,1,1)!='*'";
            OnSearch(sender, e);
        }
        
        /// <summary>
        /// A SYSKAT row is created only when the dialog is confirmed. The new group is added with
        /// the returned ID and parent 0 at the end of the list, outside the name order used by
        /// ReadGroups.
        /// </summary>
        private void OnKatNew(object sender, RoutedEventArgs e)
        {
            string strName = "Neue Gruppe";
            string strDesc = string.Empty;
            if (braraVia.Forms.TextDescriptionInput.GetText("Neue Gruppe anlegen", "Name und Beschreibung der neuen Gruppe", ref strName, ref strDesc, string.Empty, false))
            {
                string strError = string.Empty;
                braraVia.Common.DataRecord oData = new braraVia.Common.DataRecord(new string[] { "NAME", "DESCRIPTION" }, new object[] { strName, strDesc });
                int nId = braraVia.ADO.SQLite.Insert(SysVar.DatabaseFile, "SYSKAT", oData, out strError);
                Groups.Add(new SysVarGroup(nId, 0, strName, strDesc));
            }
        }

        private void OnKatUpd(object sender, RoutedEventArgs e)
        {
            SysVarGroup oGroup = SelectedGroup;
            // The root group and any group with an Id of 0 or below are not editable. The
            // in-memory group is changed before the database update.
            if (oGroup != null && oGroup.Id > 0)
            {
                string strName = oGroup.Name;
                string strDesc = oGroup.Description;
                if (braraVia.Forms.TextDescriptionInput.GetText("Gruppe umbenennen", "Name und Beschreibung der Gruppe", ref strName, ref strDesc, string.Empty, false))
                {
                    oGroup.Name = strName;
                    oGroup.Description = strDesc;
                    string strError = string.Empty;
                    braraVia.Common.DataRecord oData = new braraVia.Common.DataRecord(new string[] { "NAME", "DESCRIPTION" }, new object[] { strName, strDesc });
                    braraVia.ADO.SQLite.Update(SysVar.DatabaseFile, "SYSKAT", "ID", oGroup.Id, oData, out strError);
                }
            }
        }

        private void OnKatDel(object sender, RoutedEventArgs e)
        {
            SysVarGroup oGroup = SelectedGroup;
            // Deletion needs a positive Id and a confirmed question.
            if (oGroup != null && oGroup.Id > 0 && braraVia.Common.MsgBox.Ask("Wollen Sie wirklich die Gruppe \"" + oGroup.Name + "\" löschen, " + ScProduct.ScUserName + "?\r\nDie zugeordneten Systemvariablen sind anschließend keiner Gruppe mehr zugeordnet.", "Gruppe löschen", true))
            {
                string strError = string.Empty;
                // The group's variables are first moved to PARENT_ID 0, which the question
                // describes as no group, and only then is the SYSKAT row deleted.
                braraVia.ADO.SQLite.Update(SysVar.DatabaseFile, "SYSVAR", "PARENT_ID", oGroup.Id, "PARENT_ID", 0, out strError);
                braraVia.ADO.SQLite.Delete(SysVar.DatabaseFile, "SYSKAT", "ID", oGroup.Id, out strError);
                // The selection moves to Root before the group leaves the list, so it never points
                // at a removed item.
                SelectedGroup = SysVarGroup.Root;
                Groups.Remove(oGroup);
            }
        }

        /// <summary>
        /// Without an end tag, the start tag is inserted at the caret and any selected text is
        /// kept. With an end tag, the selection is wrapped and stays selected. For example, caret 5
        /// with "abc" selected and p tags gives "&lt;p&gt;abc&lt;/p&gt;" at 5 with a selection
        /// length of 3+3+4=10. Nothing happens in an empty editor, and every change is saved at
        /// once.
        /// </summary>
        private void InsertTag(string strStartTag, string strEndTag = null)
        {
            if (!string.IsNullOrEmpty(edtHtml.Text) && edtHtml.SelectionStart >= 0)
            {
                int nIndex = edtHtml.SelectionStart;
                string strText = edtHtml.Text;
                if (string.IsNullOrEmpty(strEndTag))
                {
                    edtHtml.Text = strText.Substring(0, nIndex) + strStartTag + strText.Substring(nIndex);
                    // The caret moves to just after the inserted tag.
                    edtHtml.Select(nIndex + strStartTag.Length, 0);
                }
                else
                {
                    int nLen = edtHtml.SelectionLength;
                    // SelectedText is read while building the new string, before Text is replaced
                    // and the selection is lost.
                    edtHtml.Text = strText.Substring(0, nIndex) + strStartTag + edtHtml.SelectedText + strEndTag + strText.Substring(nIndex + nLen);
                    edtHtml.Select(nIndex, nLen + strStartTag.Length + strEndTag.Length);
                }
                SaveVariable(null, null);
            }
        }
        private void OnHtmlPG(object sender, RoutedEventArgs e)
        {
            InsertTag("<p>", "</p>");
        }
        private void OnHtmlBR(object sender, RoutedEventArgs e)
        {
            InsertTag("<br>", null);
        }
        private void OnHtmlCM(object sender, RoutedEventArgs e)
        {
            InsertTag("<span class=\"command\">", "</span>");
        }
        private void OnHtmlHI(object sender, RoutedEventArgs e)
        {
            InsertTag("<span class=\"hint\">", "</span>");
        }
        private void OnHtmlUL(object sender, RoutedEventArgs e)
        {
            InsertTag("<ul>", "</ul>");
        }
        private void OnHtmlLI(object sender, RoutedEventArgs e)
        {
            InsertTag("<li>", "</li>");
        }
        private void OnHtmlTB(object sender, RoutedEventArgs e)
        {
            InsertTag("<table cellpadding=\"0\" cellspacing=\"0\" class=\"Ruled\">", "</table>");
        }
        private void OnHtmlTR(object sender, RoutedEventArgs e)
        {
            InsertTag("<tr>", "</tr>");
        }
        private void OnHtmlTH(object sender, RoutedEventArgs e)
        {
            InsertTag("<td class=\"head\">", "</td>");
        }
        private void OnHtmlTD(object sender, RoutedEventArgs e)
        {
            InsertTag("<td>", "</td>");
        }
        /// <summary>
        /// Turns a pasted two-column block into a table. The selection is split on tabs and line
        /// breaks, empty pieces are dropped, and the cells are paired row by row. For example, "A",
        /// tab, "B", line break, "C", tab, "D" gives cells A, B, C, D and two rows.
        /// </summary>
        private void OnHtmlTA(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(edtHtml.Text) && edtHtml.SelectionStart >= 0)
            {
                int nIndex = edtHtml.SelectionStart;
                string strText = edtHtml.Text;
                List<string> oCells = edtHtml.SelectedText.Split(new char[] { '\t', '\r', '\n' }).ToList();
                oCells = oCells.Where(strItem => strItem.Length > 0).ToList();
                // At least two cells and an even count are required. Otherwise a warning is shown
                // and the text stays unchanged.
                if(oCells.Count >= 2 && oCells.Count % 2 == 0)
                {
                    string strTable = "<table cellpadding=\"0\" cellspacing=\"0\" class=\"Ruled\">\r\n";
                    for (int nIdx = 0; nIdx < oCells.Count; nIdx += 2)
                    {
                        strTable += "<tr><td>";
                        strTable += oCells[nIdx];
                        strTable += "</td><td>";
                        strTable += oCells[nIdx + 1];
                        strTable += "</td></tr>\r\n";
                    }
                    strTable += "</table>\r\n";
                    int nLen = edtHtml.SelectionLength;
                    edtHtml.Text = strText.Substring(0, nIndex) + strTable + strText.Substring(nIndex + nLen);
                    // The whole generated table is selected after the replacement.
                    edtHtml.Select(nIndex, strTable.Length);
                    SaveVariable(null, null);
                }
                else MessageBox.Show("Ich habe keine gerade Anzahl Zellen gefunden!", "Tabelle extrahieren", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void OnHtmlUndo(object sender, RoutedEventArgs e)
        {
            if (edtHtml.CanUndo) edtHtml.Undo();
        }

        private void OnHtmlRedo(object sender, RoutedEventArgs e)
        {
            if (edtHtml.CanRedo) edtHtml.Redo();
        }

        /// <summary>
        /// Exports the loaded variables, which is the current search result regardless of the group
        /// filter. Rows with an empty export line are skipped. The suggested name is the current
        /// file with the .svar extension.
        /// </summary>
        private void OnSave(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.DefaultExt = "svar";
            dlg.Filter = "Systemvariablen (*.svar)|*.svar";
            dlg.InitialDirectory = Docs.CurrentDocDir;
            dlg.FileName = System.IO.Path.ChangeExtension(Docs.CurrentFile, ".svar");
            dlg.Title = "Systemvariablen sichern";

            bool? blnResult = dlg.ShowDialog();
            if (blnResult.HasValue && blnResult.Value)
            {
                using (var stream = new System.IO.FileStream(dlg.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
                {
                    using (var oWriter = new System.IO.StreamWriter(stream, Encoding.Default))
                    {
                        oWriter.WriteLine("<?xml version=\"1.0\" encoding=\"iso-8859-1\" standalone=\"yes\"?>");
                        oWriter.WriteLine("<SystemVariables version=\"2.0\" created=\"" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\" source=\"" + Docs.FullName(Docs.CurrentDoc) + "\">");
                        foreach (var oSysVar in Variables)
                        {
                            var strEl = oSysVar.GetExportLine();
                            if (!string.IsNullOrEmpty(strEl))
                                oWriter.WriteLine(strEl);
                        }
                        oWriter.WriteLine("</SystemVariables>");
                        oWriter.Close();
                    }
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Reads each SysVar element, converts its text according to the type attribute, and
        /// applies the values through SysVar.Set. oUpd collects the names that were set.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = "svar";
            dlg.Filter = "Systemvariablen (*.svar)|*.svar";
            dlg.InitialDirectory = Docs.CurrentDocDir;
            dlg.FileName = System.IO.Path.ChangeExtension(Docs.CurrentFile, ".svar");
            dlg.Title = "Systemvariablen laden";

            bool? blnResult = dlg.ShowDialog();
            if (blnResult.HasValue && blnResult.Value)
            {
                Dictionary<string, object> oChanges = new Dictionary<string, object>();
                using (var stream = new System.IO.FileStream(dlg.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    using (var oReader = XmlReader.Create(stream, braraVia.Common.XmlBase.CreateNoDtd()))
                    {
                        XmlDocument oDoc = new XmlDocument();
                        oDoc.Load(oReader);
                        foreach (XmlNode oNode in oDoc.GetElementsByTagName("SysVar"))
                        {
                            object oVal = null;

                            string strTyp = oNode.Attributes["type"].Value;
                            switch (strTyp)
                            {
                                case "Point2d":
                                    // The point text is given with its surrounding parentheses
                                    // trimmed.
                                    Point2d pt2d = Points.ToPoint2d(oNode.InnerText.Trim('(', ')'));
                                    oVal = pt2d;
                                    break;
                                case "Point3d":
                                    Point3d pt3d = Points.ToPoint3d(oNode.InnerText.Trim('(', ')'));
                                    oVal = pt3d;
                                    break;
                                case "Int16":
                                    int nVal = 0;
                                    // Int16 values are parsed as int. Text that does not parse, or
                                    // a type not listed here, leaves oVal null, and that element
                                    // is ignored.
                                    if (int.TryParse(oNode.InnerText, out nVal)) oVal = nVal;
                                    break;
                                case "Double":
                                    double dVal = 0.0;
                                    // Parsed with the current culture's number format.
                                    if (double.TryParse(oNode.InnerText, out dVal)) oVal = dVal;
                                    break;
                                case "String":
                                    oVal = oNode.InnerText;
                                    break;
                            }
                            string strName = oNode.Attributes["name"].Value;
                            // The first element for a name wins, and later duplicates are ignored.
                            if (oVal != null && !oChanges.ContainsKey(strName))
                                oChanges.Add(strName, oVal);
                        }
                        oReader.Close();
                    }
                    stream.Close();
                }

                List<string> oUpd = new List<string>();
                if (oChanges.Count > 0)
                {
                    foreach (var oItem in oChanges)
                    {
                        // Only variables that currently return a non-null value are set.
                        object oVal = SysVar.Get(oItem.Key);
                        if (oVal != null && oVal != oItem.Value)
                            if (SysVar.Set(oItem.Key, oItem.Value))
                                oUpd.Add(oItem.Key);
                    }
                }
            }
        }
        #endregion

        #region Ereignisbehandlung für Filter
        /// <summary>
        /// Walks up the visual tree starting at current itself and returns the first element of
        /// type T. It returns null once the top is passed.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current)
           where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        private bool DataGrid_MouseIsDragging(Point ptPoint)
        {
            if (_LastMouseDown != null)
            {
                // A drag counts once the pointer has moved further than the system's minimum drag
                // distance on either axis. For example, with a 4-pixel horizontal minimum, a
                // 5-pixel move counts.
                Vector diff = _LastMouseDown - ptPoint;
                return Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                       Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance;
            }
            else return false;
        }
        /// <summary>
        /// Auswahl ohne Drag and Drop
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Captured in the preview phase, before the grid processes the click. This stores the
            // press point and the rows selected before the click changes the selection.
            if ((e.LeftButton & MouseButtonState.Pressed) == MouseButtonState.Pressed)
            {
                _LastMouseDown = e.GetPosition(grdVars);
                _LastSelection.Clear();
                if (grdVars.SelectedItems.Count > 0)
                    _LastSelection.AddRange(grdVars.SelectedItems.Cast<SysVar>());
            }
        }

        List<SysVar> _LastSelection = new List<SysVar>();
        /// <summary>
        /// Auswahl ohne Drag and Drop
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // If the press landed on a row from the remembered selection, the missing rows are
            // selected again, so several rows can be dragged together.
            FrameworkElement fe = (FrameworkElement)e.OriginalSource;
            if (_LastSelection != null && _LastSelection.Contains(fe.DataContext))
            {
                foreach(SysVar oItem in _LastSelection)
                    if(!grdVars.SelectedItems.Contains(oItem))
                        grdVars.SelectedItems.Add(oItem);
            }
        }

        /// <summary>
        /// Data format name for the dragged rows. OnDrag and OnDrop react only to data in this
        /// format.
        /// </summary>
        const string _DataKey = "SysVarManager";
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // A drag needs the left button held, movement past the threshold, no cell in edit
            // mode, and the pointer over a grid row.
            if (e.LeftButton == MouseButtonState.Pressed && DataGrid_MouseIsDragging(e.GetPosition(grdVars)))
                if (!_Editing)
                {
                    FrameworkElement fe = (FrameworkElement)e.OriginalSource;
                    DependencyObject container = grdVars.ItemContainerGenerator.ContainerFromItem(fe.DataContext);
                    if (container != null)
                    {
                        DataObject data = new DataObject(_DataKey, grdVars.SelectedItems);
                        // DoDragDrop blocks until the drop completes or is cancelled, and allows
                        // only a link effect.
                        DragDrop.DoDragDrop(grdVars, data, DragDropEffects.Link);
                    }
                }
        }

        /// <summary>
        /// Ziehen der Systemvariablen
        /// </summary>
        private void OnDrag(object sender, DragEventArgs e)
        {
            // Over a group list item the effect is Link and the item's content is shown in
            // edtGroup. Elsewhere the effect is None and the text is cleared. The event is marked
            // handled in every case.
            if (e.Source != null && e.Data.GetDataPresent(_DataKey))
            {
                ListBoxItem targetContainer = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                e.Effects = targetContainer != null ? DragDropEffects.Link : DragDropEffects.None;
                if (targetContainer != null)
                    edtGroup.Text = targetContainer.Content.ToString();
                else edtGroup.Text = string.Empty;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Ereignisbehandlung beim Ablegen
        /// </summary>
        private void OnDrop(object sender, DragEventArgs e)
        {
            FrameworkElement fe = (FrameworkElement)e.OriginalSource;
            DependencyObject container = lstGroups.ItemContainerGenerator.ContainerFromItem(fe.DataContext);
            ListBoxItem targetContainer = FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);

            // The drop is accepted only onto a SysVarGroup item and only with data in this
            // window's format.
            if (e.Data.GetDataPresent(_DataKey) && targetContainer != null && targetContainer.Content != null && targetContainer.Content is SysVarGroup)
            {
                SysVarGroup oGroupTo = (SysVarGroup)targetContainer.Content;
                IList rawObjects = e.Data.GetData(_DataKey) as IList;
                int nCnt = 0;
                if (rawObjects != null && rawObjects.Count > 0 && targetContainer != null)
                {
                    IEnumerable<SysVar> oVars = rawObjects.Cast<SysVar>();
                    try
                    {
                        using (SQLiteConnection sqlConn = SysVar.Connection)
                        {
                            sqlConn.Open();
                            using (SQLiteTransaction tSql = sqlConn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                            {
                                using (var sqlCmd = sqlConn.CreateCommand())
                                {
                                    // All dragged IDs go into one update. For example, group 7
                                    // with variables 3 and 9 gives "update SYSVAR set PARENT_ID=7
                                    // where id in (3, 9)".
                                    sqlCmd.CommandText = "update SYSVAR set PARENT_ID=" + oGroupTo.Id + " where id in (" + string.Join(", ", oVars.Select<SysVar, int>(oVar => oVar.Id)) + ")";
                                    nCnt = sqlCmd.ExecuteNonQuery();
                                    tSql.Commit();
                                }
                            }
                            sqlConn.Close();
                        }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message); }
                    // The in-memory Parent values change only when rows were updated. The refresh
                    // then hides moved rows if another group is shown.
                    if (nCnt > 0)
                    {
                        edtGroup.Text = nCnt + " Variablen verschoben";
                        foreach (SysVar oVar in oVars)
                            oVar.Parent = oGroupTo.Id;
                        VariablesView.Refresh();
                    }
                }

                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
            // The stored press point is set back to (0,0) after every drop event.
            _LastMouseDown = new Point();
        }
        #endregion
    }
}
