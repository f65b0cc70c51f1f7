/*
 * Drives the statistic detail panel. A tree of profiles and object definitions on the left picks a
 * subset of the current statistic's objects. RebuildList narrows that subset with the filter
 * number held in _LastFilter and fills the list view. Menu, context-menu and keyboard handlers act
 * on the list rows, writing to the drawing inside a locked document and a transaction. Each row's
 * Tag carries an ObjectId, which GetObject resolves; it drops rows whose entity was erased and
 * sets _HasDeletedObjects, so a batch handler rebuilds the tree once at its end. The flags
 * _SuppressRebuildList, _SuppressRebuildTree and _HasChangedCodes coordinate RebuildTree,
 * OnTreeSelect and RemoveObj. Sort column, sort order, filter and highlighting are persisted
 * through ScSubKeyValueSet and read back in OnLoad, which also builds the 22 list columns that
 * later code addresses by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using braraVia.Analyse;
using braraVia.AutoCAD;
using braraVia.SelraTix;
using Version = braraVia.Properties.Version;
using ScStGeom = braraVia.Analyse.ScStatGeometry;
using ScStPolygon = braraVia.Analyse.ScStatPolygon;

namespace braraVia.Forms {
    public partial class StatisticDetails : UserControl {
        #region - private fields - 
        /// <summary>
        /// Sort direction passed to Current.Objects.Sort. OnColumnClick flips it when the same
        /// column is clicked again, and it is persisted as 1 or 0 under ScStatisticLastOrder.
        /// </summary>
        private Boolean _Ascending = true;
        /// <summary>
        /// Active list filter, 0 to 11, where 0 shows everything. The same number selects the case
        /// in RebuildList, the checked entries in UpdateFilter and the position of the caption
        /// taken from the View filter menu.
        /// </summary>
        private Int32 _LastFilter = 0;
        /// <summary>
        /// Sort column stored one-based (e.Column + 1), so the initial 0 matches no clicked column
        /// until OnLoad restores a saved value.
        /// </summary>
        private Int32 _LastColumn = 0;
        /// <summary>
        /// Kept as 1 or 0 so it can be written and read back as the Int32 settings value
        /// ScStatisticHighlightErrors. The HighlightErrors property maps it to a bool.
        /// </summary>
        private Int32 _HighlightErrors = 1;
        /// <summary>
        /// While true, OnTreeSelect skips RebuildList. Callers set it around RebuildTree so that
        /// reselecting a node does not refill the list, and RebuildTree itself clears it again at
        /// its end.
        /// </summary>
        private Boolean _SuppressRebuildList = false;
        /// <summary>
        /// While true, RemoveObj only drops the row and the statistic entry and does not rebuild
        /// the tree. Batch handlers set it so that a single RebuildTree runs after their loop
        /// instead of one per erased object.
        /// </summary>
        private Boolean _SuppressRebuildTree = false;
        /// <summary>
        /// Raised by GetObject when a row points to an erased entity, and by SetNoSc and mnuModDel
        /// when they remove rows. Handlers check it after their loop to decide whether the tree
        /// must be rebuilt, then reset it.
        /// </summary>
        private Boolean _HasDeletedObjects = false;
        /// <summary>
        /// True only for the span of a rebuild after codes, islands or polygon checks changed. In
        /// RebuildTree it stops a kept definition node from suppressing the list refill, and it
        /// allows a fallback to the node named in _ChangedCode.
        /// </summary>
        private Boolean _HasChangedCodes = false;
        /// <summary>
        /// Profile id at index 0 and definition code at index 1, as returned by
        /// ObjectManager.SelectObject in SetCode. RebuildTree looks up the parent node by [0] and
        /// then the child by [1].
        /// </summary>
        private String[] _ChangedCode = new String[2];
        /// <summary>
        /// Last right-click position inside the tree, saved by OnMouseDown so that
        /// OnTreeContextOpening can check whether a node lies under it.
        /// </summary>
        private Point _TreeMousePos = new Point(0, 0);
        /// <summary>
        /// True between the Enter and Leave events of the search box. ProcessCmdKey routes Return
        /// to SelectHandle only while it is set.
        /// </summary>
        private Boolean _FocusOnSearch = false;
        /// <summary>
        /// Keeps a drop-down open after a toggle entry is clicked. Toggle handlers and
        /// DropDown_MouseDown set it, DropDown_Closing cancels an ItemClicked close while it is
        /// true, and both DropDown_Opening and DropDown_Closing reset it.
        /// </summary>
        private Boolean _PreventMnuClose = false;
        #endregion

        #region - private properties

        /// <summary>
        /// Every access to the statistic goes through the palette's current statistic, so this can
        /// be null. Only some methods (AllOfSelectedNode, RebuildTree, UpdateStatus, OnTreeSelect)
        /// check for that.
        /// </summary>
        private braraVia.Analyse.Statistic Current {
            get {
                return StatisticPalette.CurrentStatistic;
            }
        }

        #endregion

        #region - private methods -
        /// <summary>
        /// Gibt die aktuelle Sammlung gemäß aktueller Filterauswahl (linker Baum) zurück.
        /// </summary>
        /// <returns></returns>
        private ScStatisticObjs AllOfSelectedNode() {
            // Builds a new collection rather than returning Current.Objects. The filters in
            // RebuildList can then RemoveAll on it without shrinking the statistic itself.
            ScStatisticObjs _result = new ScStatisticObjs();
            TreeNode oParent;
            TreeNode oNode = this.treeStructure.SelectedNode;
            // Without a statistic, the result stays empty.
            if (Current == null) {
                _result.Clear();
            } else if (oNode == null || oNode.Name == "*") {
                _result.AddRange(Current.Objects);
            } else {
                // A top-level node is a profile whose Tag holds the profile id. A null Tag passes
                // null as the key.
                if ((oParent = oNode.Parent) == null) {
                    _result.AddRange(Current.Objects[oNode.Tag == null ? null : oNode.Tag.ToString()]);
                } else {
                    // A child node is an object definition. The indexer gets the parent's profile
                    // id plus the child's Name, which RebuildTree set to the definition code; for
                    // example parent Tag "P1" and child "1000" give Objects["P1", "1000"].
                    _result.AddRange(Current.Objects[oParent.Tag == null ? null : oParent.Tag.ToString(), oNode.Name]);
                }
            }
            return _result;
        }

        /// <summary>
        /// Gibt alle aktuell selektierten Einträge der Liste in einer generischen Liste zurück
        /// </summary>
        /// <param name="isSelectedOnly"></param>
        /// <returns></returns>
        private List<ListViewItem> GetListItems(Boolean isSelectedOnly = false) {
            // Copies the rows into a separate list. Because of that, SetNoSc can remove rows from
            // the ListView while it walks this list without disturbing its indices.
            List<ListViewItem> _result = new List<ListViewItem>();
            // True from the Data menu handlers, which act on the highlighted rows. False from the
            // tree context handlers, which act on every row the list currently shows.
            if (isSelectedOnly) {
                if (this.lstObjectList.SelectedItems.Count > 0) {
                    foreach (ListViewItem oItem in this.lstObjectList.SelectedItems) { _result.Add(oItem); }
                }
            } else {
                if (this.lstObjectList.Items.Count > 0) {
                    foreach (ListViewItem oItem in this.lstObjectList.Items) { _result.Add(oItem); }
                }
            }
            return _result;
        }

        /// <summary>
        /// Erzeugt den Anzeigenamen für ein Element des Index
        /// </summary>
        /// <param name="oDef">Objektdefinitiont</param>
        /// <returns></returns>
        private String GetNameForDef(ScStatisticObjDef oDef) {
            // A definition without a code is labelled by its Typus alone.
            if ((oDef.Code == null) || (oDef.Code == "")) {
                return oDef.Typus;
            } else {
                // For a definition that is not marked old but whose ErrorCode carries the
                // ProfileOld bit, the label shows the profile name instead of the Typus, e.g.
                // "1000 - <profile name>". All other coded definitions read "code - Typus".
                if ((oDef.IsOld == false) && ((oDef.ErrorCode & ScStGeom.ErrCodes.ProfileOld) == ScStGeom.ErrCodes.ProfileOld)) {
                    return oDef.Code + " - " + oDef.ProfileName;
                } else {
                    return oDef.Code + " - " + oDef.Typus;
                }
            }
        }

        /// <summary>
        /// Gibt das AutoCAD-Objekt des Eintrags der Liste zurück
        /// </summary>
        /// <param name="oItem"></param>
        /// <returns>
        /// ObjectId für die MAnipulation des Objekts
        /// </returns>
        private Object GetObject(ListViewItem oItem) {
            // Returns the boxed ObjectId, or null when the row has no usable id or its entity was
            // erased. Callers cast the result back to ObjectId.
            Object _result = null;
            if (oItem.Tag != null) {
                ObjectId _id = ObjectId.Null;
                // A Tag of another type makes the cast throw, and the empty catch leaves _id at
                // ObjectId.Null, so such a row simply yields null.
                try {
                    _id = (ObjectId)oItem.Tag;
                } catch {
                }
                // Only ids whose entity still exists in the drawing are handed out.
                if ((_id != ObjectId.Null) && (AutoCAD.Objects.Erased(_id) == false)) {
                    _result = _id;
                } else if (_id != ObjectId.Null) {
                    RemoveObj(oItem);
                    this._HasDeletedObjects = true;
                }
            }
            return _result;
        }

        /// <summary>
        /// Gibt den Namen des Images für die Parent-Node (= Profil) des Index zurück
        /// </summary>
        /// <param name="strProf"></param>
        /// <returns></returns>
        private String GetParentPicture(String strProf) {
            // The returned strings are image keys registered in OnLoad. A null profile id maps to
            // "Error" and an empty one to "Unknown".
            if (strProf == null) {
                return "Error";
            } else if (strProf == "") {
                return "Unknown";
            } else {
                return "Profile";
            }
        }

        /// <summary>
        /// Gibt den Namen des Images für ein Element des Index zurück
        /// </summary>
        /// <param name="oDef">Objektdefinitiont</param>
        /// <returns></returns>
        private String GetPicForDef(ScStatisticObjDef oDef) {
            // The order of the checks sets priority: an empty code wins over validity, and
            // validity wins over geometry type. A null code does not equal "" and falls through to
            // the later checks.
            if (oDef.Code == "") {
                return "Error";
            } else if (oDef.IsValid == false) {
                return "Unknown";
            } else if (oDef.GeomDef == GeometryType.Polygon) {
                return "Polygon";
            } else if (oDef.GeomDef == GeometryType.Polyline) {
                return "Polyline";
            } else if (oDef.GeomDef == GeometryType.Point) {
                return "Point";
            } else if (oDef.GeomDef == GeometryType.Folder) {
                return "Folder";
            } else {
                return "Unknown";
            }
        }

        /// <summary>
        /// Fügt einen Eintrag zur Liste der Objekte (rechter Bereich)
        /// </summary>
        /// <param name="oObj"></param>
        private void ListViewAddItem(ScStatisticObj oObj) {
            // Advances the bar only while RebuildList has it visible, with Maximum equal to the
            // number of rows to add.
            if (this.pgProgress.Visible) { this.pgProgress.Value += 1; }
            // Column 0 holds the code as text; the row icon comes from the object's image key.
            ListViewItem lstItem = new ListViewItem(Common.Convert.ToString(oObj.ScInfo.Code, false), oObj.TextImageKey);
            ListViewItem.ListViewSubItemCollection _sub = lstItem.SubItems;
            // The order of these sub-items must follow the columns created in OnLoad. Other code
            // writes back by index: 1 handle (SelectHandle), 5 special typus, 10 polygon validity,
            // 11 layer, 14 visibility, 16 overlay type and 17 to 21 the island and identical data.
            _sub.Add(oObj.Geometry.Handle);
            _sub.Add(oObj.TextGeomTypeIs);
            _sub.Add(oObj.TextGeomTypeHasToBe);
            _sub.Add(oObj.ScInfo.Typus);
            _sub.Add(oObj.Geometry.SpecialTypus);
            _sub.Add(oObj.TextLength);
            _sub.Add(oObj.TextArea);
            _sub.Add(oObj.Geometry.Layout);
            _sub.Add(oObj.TextNumberVertices);
            _sub.Add(oObj.TextValidPolygon);
            _sub.Add(oObj.Geometry.Layer);
            _sub.Add(oObj.TextBlockName);
            _sub.Add(oObj.Geometry.ObjName);
            _sub.Add(oObj.Geometry.TextVisible);
            _sub.Add(oObj.ScInfo.ProfileName);
            _sub.Add(oObj.TextOvlType);
            _sub.Add(oObj.TextAreaReal);
            _sub.Add(oObj.TextNumberIslands);
            _sub.Add(oObj.TextNumberIdentical);
            // Tags 20 and 21 mark the island-list and identical-list cells. OnDblClicked reads
            // them to zoom to the listed objects instead of the row's own object.
            ListViewItem.ListViewSubItem lstSubItem = _sub.Add(oObj.TextIslands);
            lstSubItem.Tag = 20;
            lstSubItem = _sub.Add(oObj.TextIdentical);
            lstSubItem.Tag = 21;
            lstSubItem = null;
            // GetObject reads the ObjectId back from this Tag.
            lstItem.Tag = oObj.Geometry.ObjectId;
            // The first matching case sets the colour: invalid data or topology gives salmon, then
            // an old profile seashell, then a negative area gold, then an invalid polygon yellow.
            // Rows that match none keep the default background.
            if (this.HighlightErrors == true) {
                if (oObj.ScInfo.IsValid == false || oObj.ValidTopology == false) {
                    lstItem.BackColor = Color.Salmon;
                } else if (oObj.ScInfo.IsOld == true) {
                    lstItem.BackColor = Color.SeaShell;
                } else if (oObj.IsNegativeArea == true) {
                    lstItem.BackColor = Color.Gold;
                } else if (oObj.IsPolygon == true && oObj.ValidPolygon == false) {
                    lstItem.BackColor = Color.Yellow;
                }
            }
            this.lstObjectList.Items.Add(lstItem);
        }

        /// <summary>
        /// Gibt alle Ereignisse der "Winforms"-Elemente weiter- ...
        /// </summary>
        /// <param name="msgWin"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msgWin, Keys keyData) {
            // F5 refreshes whichever pane has focus: the list is refilled from the current filter,
            // and the tree is rebuilt with its selection kept. Returning true marks the key as
            // handled.
            if ((msgWin.HWnd == lstObjectList.Handle || msgWin.HWnd == treeStructure.Handle) && msgWin.Msg == Const.WM_KEYDOWN && keyData == Keys.F5) {
                if (msgWin.HWnd == lstObjectList.Handle) RebuildList();
                else RebuildTree(doKeepSelection: true);
                return true;
            } else if (msgWin.HWnd == lstObjectList.Handle && msgWin.Msg == Const.WM_KEYDOWN && keyData == Keys.Delete) {
                // Im Hauptfenster das Löschen von Objekten einleiten
                mnuModDel_Click(lstObjectList, null);
                // Delete in the list runs the same confirmed deletion as the menu. Returning true
                // keeps the key from being processed further.
                return true;
            } else if (_FocusOnSearch == true && msgWin.Msg == Const.WM_KEYDOWN && keyData == Keys.Return) {
                // Return in the search box looks up the typed handle.
                this.SelectHandle();
                return true;
            }
            // Every other key first refreshes the status counts and then goes through the normal
            // key processing.
            UpdateStatus();
            return base.ProcessCmdKey(ref msgWin, keyData);
        }

        /// <summary>
        /// Erstellt die Verzeichnisstruktur im linken Baum neu.
        /// </summary>
        /// <param name="doKeepSelection">Gibt an ob das aktuelle ausgewählte Verzeichnis selektiert geglassen werden soll</param>
        private void RebuildTree(Boolean doKeepSelection = false) {
            // Encodes the node to restore. "*" in _SelCode1 means the root. A profile node gives
            // _SelCode2 = its name and _SelCode1 = null. A definition node gives _SelCode2 = the
            // parent profile and _SelCode1 = the definition code.
            String _SelCode1 = "*";
            String _SelCode2 = "";
            TreeNode oNodeRoot, oNodeP1, oNodeC1 = default(TreeNode);
            if (doKeepSelection == true) {
                oNodeC1 = this.treeStructure.SelectedNode;
                if (oNodeC1 == null || oNodeC1.Name == "*") {
                    _SelCode1 = "*";
                } else if ((oNodeP1 = oNodeC1.Parent) == null) {
                    _SelCode2 = oNodeC1.Name;
                    _SelCode1 = null;
                } else {
                    _SelCode2 = oNodeP1.Name;
                    _SelCode1 = oNodeC1.Name;
                    // When the same definition node is about to be selected again and no codes
                    // changed, the list refill is suppressed because its rows are still current.
                    // With _HasChangedCodes the refill goes ahead.
                    if (this._HasChangedCodes == false) { this._SuppressRebuildList = doKeepSelection; }
                }
            }
            // The tree is rebuilt from scratch. The node objects held before this are no longer in
            // it, which is why the selection is carried over as names.
            this.treeStructure.Nodes.Clear();
            // Root key "*" is what AllOfSelectedNode and OnTreeSelect treat as "all objects".
            oNodeRoot = this.treeStructure.Nodes.Add("*", "Alle", "DWG", "DWG");
            // Without a statistic, only the root node is created.
            if (Current != null)
            foreach (ScStatisticProf oProfile in Current.UsedProfiles) {
                String _image = this.GetParentPicture(oProfile.Id);
                oNodeC1 = this.treeStructure.Nodes.Add(oProfile.Id, oProfile.Name, _image, _image);
                oNodeC1.Tag = oProfile.Id;
                // Name is set to the profile id so that Nodes[id] lookups in the restore cascade
                // below and in SetProfile find this node.
                oNodeC1.Name = oProfile.Id;
                foreach (ScStatisticObjDef oDef in Current.UsedDefinitions[oProfile.Id]) {
                    _image = this.GetPicForDef(oDef);
                    // A child is keyed by its definition code. AllOfSelectedNode passes that Name,
                    // together with the parent's Tag, to the statistic's indexer.
                    oNodeC1.Nodes.Add(oDef.Code, this.GetNameForDef(oDef), _image, _image);
                }
            }
            // Restore cascade, first match wins. Example: if "1000" under "P1" was selected and
            // still exists, the fourth branch selects it again. If that definition vanished and no
            // codes changed, the fifth branch falls back to "P1". Otherwise the root is selected.
            if (doKeepSelection == false || (_SelCode1 == "*") || (_SelCode1 == null && _SelCode2 == null && this._HasChangedCodes == false)) {
                this.treeStructure.SelectedNode = oNodeRoot;
            } else if (_SelCode1 == null && _SelCode2 == null && this._HasChangedCodes == true && this._ChangedCode[0] != null && this._ChangedCode[1] != null && (oNodeP1 = this.treeStructure.Nodes[this._ChangedCode[0]]) != null && (oNodeC1 = oNodeP1.Nodes[this._ChangedCode[1]]) != null) {
                this.treeStructure.SelectedNode = oNodeC1;
            } else if (_SelCode2 != null && _SelCode1 == null && (oNodeP1 = this.treeStructure.Nodes[_SelCode2]) != null) {
                this.treeStructure.SelectedNode = oNodeP1;
            } else if (_SelCode2 != null && _SelCode1 != null && (oNodeP1 = this.treeStructure.Nodes[_SelCode2]) != null && (oNodeC1 = oNodeP1.Nodes[_SelCode1]) != null) {
                this.treeStructure.SelectedNode = oNodeC1;
            } else if (this._HasChangedCodes == false && _SelCode2 != null && (oNodeP1 = this.treeStructure.Nodes[_SelCode2]) != null) {
                this.treeStructure.SelectedNode = oNodeP1;
            } else if (this._HasChangedCodes == true && this._ChangedCode[0] != null && this._ChangedCode[1] != null && (oNodeP1 = this.treeStructure.Nodes[this._ChangedCode[0]]) != null && (oNodeC1 = oNodeP1.Nodes[this._ChangedCode[1]]) != null) {
                this.treeStructure.SelectedNode = oNodeC1;
            } else {
                // Setting SelectedNode raises AfterSelect, so OnTreeSelect refills the list here
                // unless _SuppressRebuildList is set.
                this.treeStructure.SelectedNode = oNodeRoot;
            }
            // Cleared unconditionally, so a caller's suppression lasts only for this one rebuild.
            this._SuppressRebuildList = false;
        }

        /// <summary>
        /// Erstellt die Liste im rechten Bereich neu im Hinblick auf die aktuelle Filterung.
        /// </summary>
        private void RebuildList() {            
            // Works on a copy of the tree subset, so removing entries below leaves the statistic
            // untouched.
            ScStatisticObjs oStObjs = AllOfSelectedNode();
            if (this._LastFilter > 0) {
                // Each case removes what does not match, so the list keeps only the objects having
                // the named problem. For example, filter 1 drops valid entries and keeps invalid
                // ones, and filter 3 keeps objects whose Layout is not "Model". The drop-down
                // counters use the inverse of these same predicates.
                switch (this._LastFilter) {
                    case 1:
                        oStObjs.RemoveAll(oStObj => oStObj.ScInfo.IsValid);
                        break;
                    case 2:
                        oStObjs.RemoveAll(oStObj => !oStObj.ScInfo.IsOld);
                        break;
                    case 3:
                        oStObjs.RemoveAll(oStObj => oStObj.Geometry.Layout == "Model");
                        break;
                    case 4:
                        oStObjs.RemoveAll(oStObj => oStObj.ValidTopology);
                        break;
                    case 5:
                        oStObjs.RemoveAll(oStObj => !oStObj.IsOpenPolygon);
                        break;
                    case 6:
                        // Filter 6 keeps objects whose geometry type is Folder, the entry labelled
                        // as not permitted object kinds.
                        oStObjs.RemoveAll(oStObj => !(oStObj.Geometry.Type == GeometryType.Folder));
                        break;
                    case 7:
                        oStObjs.RemoveAll(oStObj => !oStObj.IsTwoVertexPolygon);
                        break;
                    case 8:
                        oStObjs.RemoveAll(oStObj => !oStObj.IsTooSmall);
                        break;
                    case 9:
                        oStObjs.RemoveAll(oStObj => !oStObj.IsTooShort);
                        break;
                    case 10:
                        oStObjs.RemoveAll(oStObj => !oStObj.HasIdenticWitouthOverlay);
                        break;
                    case 11:
                        oStObjs.RemoveAll(oStObj => !oStObj.HasPolygonErrors);
                        break;
                    // A filter number outside 1 to 11, for instance one restored from settings,
                    // leaves the list unfiltered.
                    default:
                        break;
                }
            }
            // Cleared before filling, so an empty result shows an empty list.
            this.lstObjectList.Items.Clear();
            if (oStObjs.Count > 0) {
                this.txtInfo.Text = "Ich fülle die Liste...";
                this.pgProgress.Visible = true;
                this.pgProgress.Value = 0;
                this.pgProgress.Maximum = oStObjs.Count;
                // Repaints the status bar at once, because filling runs on the UI thread and the
                // progress text would otherwise not appear before the loop.
                this.statusBar.Refresh();
                // ListViewAddItem advances the bar for each entry, up to the Maximum set above.
                oStObjs.ForEach(ListViewAddItem);
                this.pgProgress.Visible = false;
            }
            UpdateStatus();
        }

        /// <summary>
        /// Entfernt ein Element aus der Liste
        /// </summary>
        /// <param name="oItem"></param>
        private void RemoveObj(ListViewItem oItem) {
            // Cast without a guard. This is reached from GetObject only after its own cast of the
            // same Tag succeeded.
            ObjectId _oId = (ObjectId)oItem.Tag;
            this.Current.Remove(_oId);
            this.lstObjectList.Items.Remove(oItem);
            // Outside a batch handler, the tree is rebuilt at once with the list refill
            // suppressed, because the row is already gone. Inside a batch, the handler rebuilds
            // the tree after its loop.
            if (this._SuppressRebuildTree == false) {
                this._SuppressRebuildList = true;
                this.RebuildTree(doKeepSelection: true);
                this._SuppressRebuildList = false;
                this.UpdateStatus();
            }
            // Hands keyboard focus back to the drawing editor, as most handlers in this panel do
            // at their end.
            AcadApp.SetFocusToAutoCAD();
        }
        /// <summary>
        /// Scrollt die aktuell selektierten Einträge in der LISTE in den Sichtbereich
        /// </summary>
        private void ScrollToSelected() {
            // Finds the lowest selected index, starting from the row count as a sentinel. For
            // example, selected rows 7 and 3 with 10 rows give 3, which is then scrolled into
            // view.
            Int32 _count = this.lstObjectList.Items.Count;
            if (_count > 0 && lstObjectList.SelectedItems.Count > 0) {
                ListView.SelectedIndexCollection _indices = lstObjectList.SelectedIndices;
                Int32 _index = _count;
                foreach (Object obj in _indices) {
                    if ((int)obj < _index) { _index = (int)obj; }
                }
                if (_index < _count) { lstObjectList.Items[_index].EnsureVisible(); }
            }
        }

        /// <summary>
        /// Selektiert einen Eintrag der LISTE per Handle
        /// </summary>
        private void SelectHandle() {
            // The handle is trimmed and upper-cased before comparing. The search box itself
            // switches to upper casing on its first focus.
            String strHandle = this.edtSearch.Text.Trim().ToUpper();
            if (strHandle != "") {
                // Checks the whole statistic first, so that "not in the statistic" (error) can be
                // told apart from "hidden by the tree node or filter" (hint).
                ScStatisticObj oStObj = Current.Objects.Cast<ScStatisticObj>().Where(oItem => oItem.Geometry.Handle == strHandle).FirstOrDefault();
                if (oStObj != null) {
                    // Finds the row by column 1, the handle column filled in ListViewAddItem.
                    ListViewItem lstFind = lstObjectList.Items.Cast<ListViewItem>().Where(oItem => oItem.SubItems[1].Text == strHandle).FirstOrDefault();
                    if (lstFind != null) {
                        // Makes the found row the only selected one.
                        foreach (ListViewItem lstItem in lstObjectList.Items) {
                            if (lstItem == lstFind) {
                                lstFind.Selected = true;
                            } else {
                                lstItem.Selected = false;
                            }
                        }
                        // Gives focus to the list so the selection is shown highlighted.
                        lstObjectList.Select();
                        ScrollToSelected();
                        UpdateStatus();
                    } else {
                        Common.MsgBox.ShowHint("Das Objekt mit dem angegebenen Handle wird in der aktuellen Liste nicht angezeigt, " + SelraTix.ScProduct.ScUserName + "!\nIch kann es nur in der Liste hervorheben, wenn Sie einen anderen Filter aktivieren, z.B. in der Baumstruktur den Eintrag \"Alle\" und \nin der Liste der Filter \"Alle anzeigen\"");
                    }
                    Object oId = null;
                    // Zooms only when the row was found. GetObject may still remove the row here
                    // if its entity was erased in the meantime.
                    if (lstFind != null && (oId = this.GetObject(lstFind)) != null) { AutoCAD.View.ZoomToObj((ObjectId)oId, 1.3); }
                } else {
                    Common.MsgBox.ShowError("In der aktuellen Statistik gibt es kein Objekt mit dem angegebenen Handle, " + SelraTix.ScProduct.ScUserName + "!");
                }
            }
        }

        /// <summary>
        /// Entfernt die SelraTix-Sachdaten von allen in der Liste selektierten Objekten.
        /// </summary>
        /// <param name="lstItems">Selektierte Items</param>
        private void SetNoSc(List<ListViewItem> lstItems) {
            // Asks for confirmation only when there are rows. If the list of rows is empty or the
            // question is answered no, the else branch shows the ShowNoSelected hint.
            if (lstItems.Count > 0 && Common.MsgBox.Ask("Wollen Sie wirklich von den gewählten " + Version.Name + "-Objekten die Sachinformationen entfernen?\nHinweis: die Geometrien bleiben in der Zeichnung erhalten!", Version.Name + "-Sachdaten entfernen")) {
                this.txtInfo.Text = "Ich entferne die Sachdaten von den gewählten Objekten ...";
                this.pgProgress.Minimum = 0;
                this.pgProgress.Value = 0;
                this.pgProgress.Maximum = lstItems.Count;
                this.pgProgress.Visible = true;
                Object oId = null;
                // Suppresses the per-row tree rebuild in RemoveObj; one rebuild follows after the
                // loop if anything was removed.
                this._SuppressRebuildTree = true;
                this._HasDeletedObjects = false;
                // Writes from this panel happen under a document lock, which AutoCAD requires when
                // a drawing is modified from outside a command.
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                    TransactionHelper.Run((_tr) => {
                        List<ObjectId> oLayer = new List<ObjectId>();
                        List<ObjectId> lckLayer = new List<ObjectId>();
                        // Walks backwards over the copied list, removing matching rows from the
                        // ListView as it goes. The progress bar counts every row, including
                        // skipped ones.
                        for (Int32 nItem = lstItems.Count - 1; nItem >= 0; nItem--) {
                            ListViewItem oItem = lstItems[nItem];
                            this.pgProgress.Value += 1;
                            if ((oId = this.GetObject(oItem)) != null) {
                                Entity _geom = _tr.GetObject((ObjectId)oId, OpenMode.ForWrite) as Entity;
                                if (_geom != null) {
                                    // Each layer is opened only once; oLayer remembers the layers
                                    // already seen. A locked layer is unlocked for the duration of
                                    // the transaction and recorded in lckLayer, so the loop after
                                    // the rows can lock it again.
                                    if (oLayer.Contains(_geom.LayerId)) {
                                    } else {
                                        LayerTableRecord oLayerRec = _tr.GetObject(_geom.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                        if (oLayerRec.IsLocked == true) {
                                            oLayerRec.IsLocked = false;
                                            lckLayer.Add(_geom.LayerId);
                                        }
                                        oLayer.Add(_geom.LayerId);
                                        oLayerRec.DowngradeOpen();
                                        oLayerRec.Dispose();
                                    }
                                    // Only when the data were actually deleted are the statistic
                                    // entry and the row removed and the deletion flag raised. The
                                    // statistic is updated without passing the transaction.
                                    if (braraVia.AutoCAD.EED.DeleteAllOfSc(_geom)) {
                                        this.Current.Remove((ObjectId)oId, null);
                                        this.lstObjectList.Items.Remove(oItem);
                                        this._HasDeletedObjects = true;
                                    }
                                    _geom.Dispose();
                                }
                            }
                        }
                        // Locks again every layer that was unlocked above, inside the same
                        // transaction.
                        foreach (ObjectId oLayerId in lckLayer) {
                            LayerTableRecord oLayerRec = _tr.GetObject(oLayerId, OpenMode.ForWrite) as LayerTableRecord;
                            oLayerRec.IsLocked = true;
                            oLayerRec.DowngradeOpen();
                            oLayerRec.Dispose();
                        }
                    });
                }
                // One tree rebuild for all removals, with the list refill suppressed because the
                // rows were already removed one by one.
                if (this._HasDeletedObjects == true) {
                    this._SuppressRebuildList = true;
                    this.RebuildTree(doKeepSelection: true);
                    this._SuppressRebuildList = false;
                }
                this._SuppressRebuildTree = false;
                this._HasDeletedObjects = false;
                this.pgProgress.Value = 0;
                this.pgProgress.Visible = false;
                UpdateStatus();
            } else {
                ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Weist an den selektierten Objekten der Liste die Überlagerungskennung zu.
        /// </summary>
        /// <param name="nKey">Kennung</param>
        private void SetOvlKey(Int32 nKey) {
            // Works on the live selection, so this path is taken from the Data menu, the list
            // context menu and Ctrl+0 to Ctrl+3 alike.
            ListView.SelectedListViewItemCollection lstItems = this.lstObjectList.SelectedItems;
            if (lstItems.Count > 0) {
                // The display text for the key; it is written to column 16 of every row that was
                // updated.
                String strText = SelraTix.ScObj.GetOvlText(nKey);
                this.txtInfo.Text = "Ich den weise gewählten Objekten die Kennung \"" + strText + "\" zu ...";
                this.pgProgress.Minimum = 0;
                this.pgProgress.Value = 0;
                this.pgProgress.Maximum = lstItems.Count;
                this.pgProgress.Visible = true;
                Object oId = null;
                this._SuppressRebuildTree = true;
                this._HasDeletedObjects = false;
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                    TransactionHelper.Run((_tr) => {
                        List<ObjectId> oLayer = new List<ObjectId>();
                        List<ObjectId> lckLayer = new List<ObjectId>();
                        // The application name must be registered in the drawing before XData
                        // using it can be attached.
                        braraVia.AutoCAD.EED.RegApp("UEBERL");
                        // One buffer is shared by all entities: the application name followed by
                        // the key as text, e.g. key 2 gives ("UEBERL", "2"). Assigning XData
                        // replaces only the data stored under the application names in the buffer.
                        ResultBuffer resbuf = new ResultBuffer();
                        resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataRegAppName, "UEBERL"));
                        resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataAsciiString, nKey.ToString()));
                        for (Int32 nItem = lstItems.Count - 1; nItem >= 0; nItem--) {
                            ListViewItem oItem = lstItems[nItem];
                            this.pgProgress.Value += 1;
                            if ((oId = this.GetObject(oItem)) != null) {
                                ScStatisticObj oStObj = this.Current.Objects[(ObjectId)oId];
                                // Only objects whose definition and actual geometry are both
                                // polygons and whose data are valid receive a key. All other
                                // selected rows are skipped silently.
                                if (oStObj.ScInfo.IsValid == true && oStObj.ScInfo.GeomDef == GeometryType.Polygon && oStObj.Geometry.Type == GeometryType.Polygon) {
                                    Entity _geom = _tr.GetObject((ObjectId)oId, OpenMode.ForWrite) as Entity;
                                    if (_geom != null) {
                                        if (oLayer.Contains(_geom.LayerId)) {
                                        } else {
                                            LayerTableRecord oLayerRec = _tr.GetObject(_geom.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                            if (oLayerRec.IsLocked == true) {
                                                oLayerRec.IsLocked = false;
                                                lckLayer.Add(_geom.LayerId);
                                            }
                                            oLayer.Add(_geom.LayerId);
                                            oLayerRec.DowngradeOpen();
                                            oLayerRec.Dispose();
                                        }
                                        // A failing write is swallowed. The row text follows the
                                        // assignment inside the same try, so it changes only when
                                        // the write succeeded.
                                        try {
                                            _geom.XData = resbuf;
                                            oItem.SubItems[16].Text = strText;
                                        } catch {
                                        }
                                        _geom.Dispose();
                                    }
                                }
                            }
                        }
                        // Locks again, in the same transaction, the layers that were unlocked for
                        // writing.
                        foreach (ObjectId oLayerId in lckLayer) {
                            using (LayerTableRecord oLayerRec = _tr.GetObject(oLayerId, OpenMode.ForWrite) as LayerTableRecord) {
                                oLayerRec.IsLocked = true;
                                oLayerRec.DowngradeOpen();
                            }
                        }
                    });
                }
                if (this._HasDeletedObjects == true) {
                    this._SuppressRebuildList = true;
                    this.RebuildTree(doKeepSelection: true);
                    this._SuppressRebuildList = false;
                }
                this._SuppressRebuildTree = false;
                this._HasDeletedObjects = false;
                this.pgProgress.Value = 0;
                this.pgProgress.Visible = false;
                UpdateStatus();
            } else {
                ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Tauscht den Code (Bezeichnung des Typs/Objekts, also den Schlüssel) für alle selektierten Objekten in der Liste.
        /// </summary>
        /// <param name="lstItems">Selektierte Items</param>
        private void SetCode(List<ListViewItem> lstItems) {
            // The first row seeds the dialog with its current profile and code. If its entity no
            // longer exists, the dialog opens with the active profile and no code.
            if (lstItems.Count > 0) {
                Object oId = this.GetObject(lstItems[0]);
                String strProf = null;
                String strCode = null;
                if (oId != null) {
                    ScStatisticObjDef oDef = this.Current.Objects[(ObjectId)oId].ScInfo;
                    strProf = oDef.Profile;
                    strCode = oDef.Code;
                } else {
                    strProf = ObjectProfiles.ActiveProfileID;
                }
                // Returns the chosen profile and code as a two-element array, or something else
                // (such as null) when nothing was chosen. Only a two-element result leads to any
                // change.
                String[] strNew = ObjectManager.SelectObject(strProf, strCode);
                if (strNew != null && strNew.Length == 2) {
                    this.txtInfo.Text = "Ich tausche die " + Version.Name + "-Objektdaten ...";
                    strProf = strNew[0];
                    strCode = strNew[1];
                    this.pgProgress.Minimum = 0;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = lstItems.Count;
                    this.pgProgress.Visible = true;
                    oId = null;
                    using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                        TransactionHelper.Run((_tr) => {
                            List<ObjectId> oLayer = new List<ObjectId>();
                            List<ObjectId> lckLayer = new List<ObjectId>();
                            ResultBuffer resbuf = new ResultBuffer();
                            resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataRegAppName, "SelraTix_OP"));
                            resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataAsciiString, strProf));
                            ResultBuffer resbuf2 = new ResultBuffer();
                            resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataRegAppName, "SelraTix_NT"));
                            resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataAsciiString, strCode));
                            for (Int32 nItem = lstItems.Count - 1; nItem >= 0; nItem--) {
                                ListViewItem oItem = lstItems[nItem];
                                this.pgProgress.Value += 1;
                                if ((oId = this.GetObject(oItem)) != null) {
                                    // Rows that already carry the chosen profile and code are not
                                    // written.
                                    if (this.Current.Objects[(ObjectId)oId].ScInfo.Profile != strProf || this.Current.Objects[(ObjectId)oId].ScInfo.Code != strCode) {
                                        Entity _geom = _tr.GetObject((ObjectId)oId, OpenMode.ForWrite) as Entity;
                                        if (_geom != null) {
                                            if (oLayer.Contains(_geom.LayerId)) {
                                            } else {
                                                LayerTableRecord oLayerRec = _tr.GetObject(_geom.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                                if (oLayerRec.IsLocked == true) {
                                                    oLayerRec.IsLocked = false;
                                                    lckLayer.Add(_geom.LayerId);
                                                }
                                                oLayer.Add(_geom.LayerId);
                                                oLayerRec.DowngradeOpen();
                                                oLayerRec.Dispose();
                                            }
                                            // A failed XData write is swallowed and the loop
                                            // continues with the next row.
                                            try {
                                                _geom.XData = resbuf;
                                                _geom.XData = resbuf2;
                                            } catch {
                                            }
                                            _geom.Dispose();
                                        }
                                    }
                                }
                            }
                            foreach (ObjectId oLayerId in lckLayer) {
                                using (LayerTableRecord oLayerRec = _tr.GetObject(oLayerId, OpenMode.ForWrite) as LayerTableRecord) {
                                    oLayerRec.IsLocked = true;
                                    oLayerRec.DowngradeOpen();
                                }
                            }
                        });
                    }
                    // Resets the shared flags before the full rebuild, because this path never set
                    // the suppress flags itself.
                    this._HasDeletedObjects = false;
                    this._SuppressRebuildList = false;
                    this._SuppressRebuildTree = false;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Visible = false;
                    // While set, any RebuildTree run during the rebuild below may select the node
                    // of the new profile and code pair from _ChangedCode. The flag is cleared
                    // again as soon as that call returns.
                    this._HasChangedCodes = true;
                    this._ChangedCode = strNew;
                    this.pbRebuild_Click(null, null);
                    this._HasChangedCodes = false;
                }
            } else {
                ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Tauscht das Profil für alle selektierten Objekten in der Liste.
        /// </summary>
        /// <param name="lstItems">Selektierte Items</param>
        private void SetProfile(List<ListViewItem> lstItems) {
            // The source profile comes from the tree selection. The root or no selection uses the
            // active profile. A profile node uses that profile. A definition node uses its parent
            // and clears _sameProfile.
            if (lstItems.Count > 0) {
                String strNewProf = ObjectProfiles.ActiveProfileID;
                String strProf;
                Boolean _sameProfile = true;
                TreeNode oParent;
                TreeNode oNode = this.treeStructure.SelectedNode;
                if (oNode == null || oNode.Name == "*" || oNode.Name == "") {
                    strProf = strNewProf;
                } else if ((oParent = oNode.Parent) == null) {
                    strProf = oNode.Name;
                } else {
                    _sameProfile = false;
                    strProf = oParent.Name;
                }
                strNewProf = null;
                // Opens the profile selection preset to the source profile. A cancelled choice
                // leaves strNewProf null and nothing is changed.
                ObjectProfile oProfile = ObjectProfiles.Select(ObjectProfiles.Installed[strProf], false);
                if (oProfile != null) strNewProf = oProfile.ID;
                // For a definition node, choosing its own parent profile again does nothing.
                // Example: rows under a node of "P1" with "P1" chosen are skipped as a whole;
                // choosing "P2" rewrites them.
                if (strNewProf != null && (_sameProfile == true || strNewProf != strProf)) {
                    this.txtInfo.Text = "Ich tausche an den gewählten Objekten das Objektprofil ...";
                    this.pgProgress.Minimum = 0;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = lstItems.Count;
                    this.pgProgress.Visible = true;
                    Object oId = null;
                    using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                        TransactionHelper.Run((_tr) => {
                            List<ObjectId> oLayer = new List<ObjectId>();
                            List<ObjectId> lckLayer = new List<ObjectId>();
                            // Registers the application name before XData using it is attached.
                            braraVia.AutoCAD.EED.RegApp("SelraTix_OP");
                            ResultBuffer resbuf = new ResultBuffer();
                            resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataRegAppName, "SelraTix_OP"));
                            resbuf.Add(new TypedValue((Int32)DxfCode.ExtendedDataAsciiString, strNewProf));
                            for (Int32 nItem = lstItems.Count - 1; nItem >= 0; nItem--) {
                                ListViewItem oItem = lstItems[nItem];
                                this.pgProgress.Value += 1;
                                if ((oId = this.GetObject(oItem)) != null) {
                                    ScStatisticObj oStObj = Current.Objects[(ObjectId)oId];
                                    // Writes only rows marked old or carrying another profile, so
                                    // rows already on the new profile are left unchanged.
                                    if (oStObj.ScInfo.IsOld || oStObj.ScInfo.Profile != strNewProf) {
                                        Entity _geom = _tr.GetObject((ObjectId)oId, OpenMode.ForWrite) as Entity;
                                        if (_geom != null) {
                                            if (oLayer.Contains(_geom.LayerId)) {
                                            } else {
                                                LayerTableRecord oLayerRec = _tr.GetObject(_geom.LayerId, OpenMode.ForWrite) as LayerTableRecord;
                                                if (oLayerRec.IsLocked == true) {
                                                    oLayerRec.IsLocked = false;
                                                    lckLayer.Add(_geom.LayerId);
                                                }
                                                oLayer.Add(_geom.LayerId);
                                                oLayerRec.DowngradeOpen();
                                                oLayerRec.Dispose();
                                            }
                                            try {
                                                _geom.XData = resbuf;
                                            } catch {
                                            }
                                            _geom.Dispose();
                                        }
                                    }
                                }
                            }
                            foreach (ObjectId oLayerId in lckLayer) {
                                using (LayerTableRecord oLayerRec = _tr.GetObject(oLayerId, OpenMode.ForWrite) as LayerTableRecord) {
                                    oLayerRec.IsLocked = true;
                                    oLayerRec.DowngradeOpen();
                                }
                            }
                        });
                    }
                    this._HasDeletedObjects = false;
                    this._SuppressRebuildList = false;
                    this._SuppressRebuildTree = false;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Visible = false;
                    // Recalculates the statistic so that the tree and list show the new profile
                    // assignment.
                    this.pbRebuild_Click(null, null);
                }
            } else {
                ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Zeigt eine Meldung an, dass nichts selektiert ist.
        /// </summary>
        private void ShowNoSelected() {
            // Shared hint for handlers that find no rows to work on.
            Common.MsgBox.ShowHint(
                "Leider kann ich die gewünschte Aktion nicht ausführen, da in der gewählten Kategorie entweder keine Objekte enthalten oder ausgewählt sind, " + SelraTix.ScProduct.ScUserName + "!\n" +
                "Bitte wählen Sie zunächst ein Objektprofil oder eine " + Version.Name +"-Objektdefinition bzw. markieren die zu bearbeitenden Elemente in der Liste!",
                "Keine Objekte ausgewählt"
            );
        }

        /// <summary>
        /// Aktualisiert die Statusanzeige
        /// </summary>
        private void UpdateStatus() {
            if (Current != null) {
                // Three counts, e.g. "120 …-Objekte gefunden; 15 ausgefiltert; 3 ausgewählt": all
                // objects in the statistic, rows now shown, rows selected. The singular "Objekt"
                // is used when the total is exactly 1.
                this.txtInfo.Text = Current.Objects.Count.ToString() + " " + Version.Name + "-Objekt" + (Current.Objects.Count == 1 ? "" : "e") + " gefunden; " + this.lstObjectList.Items.Count.ToString() + " ausgefiltert; " + this.lstObjectList.SelectedIndices.Count.ToString() + " ausgewählt";
            } else {
                this.txtInfo.Text = "";
            }
        }

        /// <summary>
        /// Aktualisiert die Filteranzeigen
        /// </summary>
        private void UpdateFilter() {
            // The View filter menu and the status-bar filter button are kept in step; exactly one
            // entry in each shows a check for the active filter.
            this.mnuViewFilterNone.Checked = this._LastFilter == 0;
            this.mnuViewFilterData.Checked = this._LastFilter == 1;
            this.mnuViewFilterProfile.Checked = this._LastFilter == 2;
            this.mnuViewFilterLayout.Checked = this._LastFilter == 3;
            this.mnuViewFilterTopol.Checked = this._LastFilter == 4;
            this.mnuViewFilterOpen.Checked = this._LastFilter == 5;
            this.mnuViewFilterObject.Checked = this._LastFilter == 6;
            this.mnuViewFilter2Points.Checked = this._LastFilter == 7;
            this.mnuViewFilterSmallArea.Checked = this._LastFilter == 8;
            this.mnuViewFilterSmallLength.Checked = this._LastFilter == 9;
            this.mnuViewFilterDoubled.Checked = this._LastFilter == 10;
            this.mnuViewFilterInvalidPolygon.Checked = this._LastFilter == 11;
            this.mnuSBNone.Checked = this._LastFilter == 0;
            this.mnuSBData.Checked = this._LastFilter == 1;
            this.mnuSBProfile.Checked = this._LastFilter == 2;
            this.mnuSBLayout.Checked = this._LastFilter == 3;
            this.mnuSBTopol.Checked = this._LastFilter == 4;
            this.mnuSBOpen.Checked = this._LastFilter == 5;
            this.mnuSBObject.Checked = this._LastFilter == 6;
            this.mnuSB2Points.Checked = this._LastFilter == 7;
            this.mnuSBSmallArea.Checked = this._LastFilter == 8;
            this.mnuSBSmallLength.Checked = this._LastFilter == 9;
            this.mnuSBDoubled.Checked = this._LastFilter == 10;
            this.mnuSBInvalidPolygon.Checked = this._LastFilter == 11;
            // The status-bar button shows the caption of the active filter. Filter n maps to
            // DropDownItems[n + 1] because index 1 is the separator; e.g. filter 4 gives index 5,
            // the topology entry, and filter 0 uses index 0.
            if (this._LastFilter == 0) {
                this.mnuSBFilter.Text = this.mnuViewFilter.DropDownItems[0].Text;
            } else {
                this.mnuSBFilter.Text = this.mnuViewFilter.DropDownItems[this._LastFilter + 1].Text;
            }
        }

        /// <summary>
        /// Ändert den Filter und erstellt die LISTE neu!
        /// </summary>
        /// <param name="nFilter"></param>
        private void UpdateFilter(int nFilter) {
            // Choosing the active filter again does nothing. Otherwise the new number is
            // persisted, the checks updated and the list refilled.
            if (nFilter != this._LastFilter) {
                this._LastFilter = nFilter;
                braraVia.SelraTix.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastFilter", nFilter);
                this.UpdateFilter();
                this.RebuildList();
            }
        }

        #endregion

        #region - public methods -
        /// <summary>
        /// Konstruktor
        /// </summary>
        public StatisticDetails() {
            // Builds the designer controls. Columns, images and saved settings are added later in
            // OnLoad.
            InitializeComponent();
        }
        /// <summary>
        /// Die Statistik wird automatisch für jedes Objekt in der aktuellen Zeichnung berechnet
        /// </summary>
        public Boolean Automatic {
            // The value lives in the palette. The setter also mirrors it into the Edit menu check.
            get { return StatisticPalette.Automatic; }
            set {
                this.mnuEditAuto.Checked = value;
                StatisticPalette.AutomaticSet(value);
            }
        }
        /// <summary>
        /// Die Abweichende Gebietsbezeichnung wird bei jedem SC_STDETAILS-Aufruf neu ermittelt.
        /// </summary>
        public Boolean ReadSonder {
            // Stored on the statistic type; the setter keeps the Edit menu entry's check in step.
            get { return braraVia.Analyse.Statistic.ReadSonder; }
            set {
                this.mnuEditSonder.Checked = value;
                braraVia.Analyse.Statistic.ReadSonderSet(value);
            }
        }
        /// <summary>
        /// Ermittelt neu die Inseln jedes Objekts bei jedem SC_STDETAILS-Aufruf
        /// </summary>
        public Boolean ReadIslands {
            // Stored on the island type; the setter keeps the Edit menu entry's check in step.
            get { return braraVia.Analyse.Islands.ReadIslands; }
            set {
                this.mnuEditIsl.Checked = value;
                braraVia.Analyse.Islands.ReadIslandsSet(value);
            }
        }
        /// <summary>
        /// Ermittelt die geometrische Gültigkeit einer Polylinie, wenn sie durch SelraTix berechnet wird
        /// </summary>
        public Boolean ReadErrors {
            // Other handlers switch the underlying flag on temporarily by writing the static
            // directly, which leaves the menu check unchanged.
            get { return braraVia.Analyse.Statistic.ReadErrors; }
            set {
                this.mnuEditVal.Checked = value;
                braraVia.Analyse.Statistic.ReadErrors = value;
            }
        }
        /// <summary>
        /// Hebt die Fehler in den Listen farblich hervor
        /// </summary>
        public Boolean HighlightErrors {
            // Maps the stored 1 or 0 to a bool. The setter also checks the View entry and persists
            // the value.
            get {
                return (this._HighlightErrors == 1 ? true : false);
            }
            set {
                this._HighlightErrors = (value ? 1 : 0);
                this.mnuViewBack.Checked = value;
                SelraTix.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticHighlightErrors", _HighlightErrors);
            }
        }
        /// <summary>
        /// Public entry that applies a layer name to the selected rows. mnuModLayer_Click itself
        /// only posts the ScStatisticChangeLayer command. With no rows selected it does nothing but
        /// return focus; a null name shows the ShowNoSelected hint.
        /// </summary>
        public void ChangeLayer(String strNewLayer) {
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                if (strNewLayer != null) {
                    this.txtInfo.Text = "Ich weise den gewählten Objekten den Layer\"" + strNewLayer + "\" zu...";
                    this.pgProgress.Minimum = 0;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = oColl.Count;
                    this.pgProgress.Visible = true;
                    this.statusBar.Refresh();
                    Object oId = null;
                    this._SuppressRebuildTree = true;
                    this._HasDeletedObjects = false;
                    Document acDoc = AutoCAD.Docs.CurrentDoc;
                    using (acDoc.LockDocument()) {
                        // Runs the transaction explicitly on the locked document's database.
                        TransactionHelper.RunIn(acDoc.Database, _tr => {
                            foreach (ListViewItem lstItem in oColl) {
                                this.pgProgress.Value += 1;
                                if ((oId = this.GetObject(lstItem)) != null) {
                                    ScStatisticObj oStObj = this.Current.Objects[(ObjectId)oId];
                                    if (oStObj != null) {
                                        // The entity is opened for read. SetLayer receives the
                                        // transaction and the entity, and column 11 is refreshed
                                        // from the geometry only when it reports success.
                                        Entity _geom = _tr.GetObject(oStObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                                        if (_geom != null) {
                                            if (oStObj.Geometry.SetLayer(_tr, _geom, strNewLayer)) lstItem.SubItems[11].Text = oStObj.Geometry.Layer;
                                            _geom.Dispose();
                                        }
                                    }
                                }
                            }
                        });
                    }
                    if (this._HasDeletedObjects == true) {
                        this._SuppressRebuildList = true;
                        this.RebuildTree(doKeepSelection: true);
                        this._SuppressRebuildList = false;
                    }
                    this._SuppressRebuildTree = false;
                    this._HasDeletedObjects = false;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Visible = false;
                    this.UpdateStatus();
                } else {
                    this.ShowNoSelected();
                }
            }
            AcadApp.SetFocusToAutoCAD();
        }
        /// <summary>
        /// Verwirft alle Informationen aus der Liste
        /// </summary>
        public void Clear() {
            // Leaves only the root node. The list stays empty until the statistic is calculated
            // again.
            this.txtInfo.Text = "Bitte klicken Sie auf die Schaltfläche Aktualisieren, um die Statistik für diese Zeichnung zu berechnen!";
            this.lstObjectList.Items.Clear();
            this.treeStructure.Nodes.Clear();
            this.treeStructure.Nodes.Add("*", "Alle", "DWG", "DWG");
        }

        /// <summary>
        /// Baut die Statistik komplett neu auf, wenn ein neues Dokument aktiviert wird!
        /// </summary>
        public void Rebuild() {
            // Assumes Current is set; only the total count is shown until RebuildTree refills the
            // list through the reselected node.
            txtInfo.Text = Current.Objects.Count.ToString() + " " + Version.Name + "-Objekt" + (Current.Objects.Count == 1 ? "" : "e") + " gefunden";
            this.RebuildTree(doKeepSelection: true);
        }
        #endregion

        #region - MENU Bearbeiten -
        /// <summary>
        /// Erstellt den Verzeichnisbaum im linken Bereich neu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditRegen_Click(object sender, EventArgs e) {
            // Rebuilds the tree and list from the statistic already in memory, without
            // recalculating it.
            this.Rebuild();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Berechnet die Inseln für alle in der LISTE (und damit auch im BAUM) aufgeführten Objekte neu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditIslands_Click(object sender, EventArgs e) {
            // Recalculates islands under a document lock. _HasChangedCodes is set for the rebuild
            // so that a kept definition node still refills the list, which shows the new island
            // columns.
            using (AutoCAD.Docs.CurrentDoc.LockDocument()) { 
                this.Current.Objects.UpdateIslands();
                this._SuppressRebuildList = false;
                this._HasChangedCodes = true;
                this.RebuildTree(doKeepSelection: true);
                this._HasChangedCodes = false;
            }
        }

        /// <summary>
        /// Berechnet die geometrische Gültigkeit der Polygone für alle in der LISTE (und damit auch im BAUM) aufgeführten Objekte neu..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditValid_Click(object sender, EventArgs e) {
            // Revalidates the polygons, then forces the error flag on for the duration of the tree
            // rebuild and restores its previous value afterwards.
            using (AutoCAD.Docs.CurrentDoc.LockDocument()) { 
                this.Current.Objects.UpdatePolygons();
                Boolean _error = braraVia.Analyse.Statistic.ReadErrors;
                if (_error == false) braraVia.Analyse.Statistic.ReadErrors = true;
                this._SuppressRebuildList = false;
                this._HasChangedCodes = true;
                this.RebuildTree(doKeepSelection: true);
                this._HasChangedCodes = false;
                if (_error == false) braraVia.Analyse.Statistic.ReadErrors = false;
            }
        }

        /// <summary>
        /// Schaltet die automatische Statistikberechnung ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditAuto_Click(object sender, EventArgs e) {
            // Toggles the setting and keeps the Edit menu open so that several toggles can be set
            // in one go.
            this.Automatic = !this.Automatic;
            this._PreventMnuClose = true;
        }

        /// <summary>
        /// Schaltet die Ermittlung der abweichenden Gebietsbezeichnung ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditSonder_Click(object sender, EventArgs e) {
            this.ReadSonder = !this.ReadSonder;
            this._PreventMnuClose = true;
        }

        /// <summary>
        /// Schaltet die automatische Inselberechnung ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditIsl_Click(object sender, EventArgs e) {
            this.ReadIslands = !this.ReadIslands;
            this._PreventMnuClose = true;
        }

        /// <summary>
        /// Schaltet die automatische Polygonprüfung ein/aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditVal_Click(object sender, EventArgs e) {
            this.ReadErrors = !this.ReadErrors;
            this._PreventMnuClose = true;
        }

        /// <summary>
        /// Alle Einträge in der Liste werden selektiert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditSelAll_Click(object sender, EventArgs e) {
            // Selects every shown row, then refreshes the selection count.
            if (lstObjectList.Items.Count > 0) {
                foreach (ListViewItem oItem in lstObjectList.Items) {
                    oItem.Selected = true;
                }
            }
            UpdateStatus();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Kopiert einen tabulatorgetrennten Text in die Zwischenablage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditCopy_Click(object sender, EventArgs e) {
            // Builds tab-separated text: a header line from the column titles, then one line per
            // selected row. The trailing tab of each line is cut off, e.g. "Schlüssel\tHandle\t"
            // becomes "Schlüssel\tHandle".
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                String strText = "";
                foreach (ColumnHeader oCol in this.lstObjectList.Columns) { strText += oCol.Text + "\t"; }
                strText = strText.Substring(0, strText.Length - 1) + "\r\n";
                foreach (ListViewItem oItem in oColl) {
                    foreach (ListViewItem.ListViewSubItem oSubItem in oItem.SubItems) { strText += oSubItem.Text + "\t"; }
                    strText = strText.Substring(0, strText.Length - 1) + "\r\n";
                }
                // Uses the clipboard of System.Windows. The text is set once, confirmed through
                // ContainsText with a message, and then set once more.
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetText(strText);
                if (System.Windows.Clipboard.ContainsText() == true) {
                    Common.MsgBox.ShowInfo("Ich habe die ausgewählten Zeilen in die Zwischenablage kopiert, " + SelraTix.ScProduct.ScUserName + "!", "Daten in die Zwischenablage kopieren");
                }
                System.Windows.Clipboard.Clear();
                System.Windows.Clipboard.SetText(strText);
            } else {
                ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Hebt die selektierten Objekte in der Zeichnung hervor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuEditSelObj_Click(object sender, EventArgs e) {
            // Collects the ids of every selected row still present and zooms to all of them
            // together, with a 1.3 margin factor.
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                Object oId = null;
                this._SuppressRebuildTree = true;
                this._HasDeletedObjects = false;
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) { 
                    List<ObjectId> oList = new List<ObjectId>();
                    foreach (ListViewItem oItem in oColl) {
                        if ((oId = this.GetObject(oItem)) != null) oList.Add((ObjectId)oId);
                    }
                    if (oList.Count > 0) AutoCAD.View.ZoomToObj(oList.ToArray(), 1.3);
                }
                if (this._HasDeletedObjects == true) {
                    this._SuppressRebuildList = true;
                    this.RebuildTree(doKeepSelection: true);
                    this._SuppressRebuildList = false;
                    this.UpdateStatus();
                }
                this._SuppressRebuildTree = false;
                this._HasDeletedObjects = false;
            } else {
                this.ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Soll immer dann aufgerufen werden, wenn ein Menü aufgezogen wird.
        /// Es ist nötig, um das Kontextmenü für den Bereich "Spalten" richtig zu aktualisieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenListViewColumns(object sender, EventArgs e) {
            // Column chooser items are named after the columns (see OnLoad). An item is checked
            // when its column has a width above 0, since hidden columns are kept at width 0.
            ToolStripMenuItem oMnu = sender as ToolStripMenuItem;
            if (oMnu != null) {
                ToolStripItemCollection oMnus = oMnu.DropDownItems;
                foreach (ColumnHeader oCol in this.lstObjectList.Columns) {
                    ((ToolStripMenuItem)oMnus[oCol.Name]).Checked = oCol.Width > 0;
                }
            }
            this._PreventMnuClose = true;
        }

        /// <summary>
        /// Soll immer dann aufgerufen werden, wenn ein Eintrag in der Spaltenauswahl selektiert wird
        /// Schaltet die Sichtbarkeit der im Objektnamen angegebenen Spalte und im Ansichtsmenü
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeColumnVisibleState(object sender, EventArgs e) {
            // Toggles the column by its width: a hidden column is autosized to its header text,
            // and a shown one is set to width 0. The menu stays open for further choices.
            ToolStripMenuItem oMnu = sender as ToolStripMenuItem;
            ColumnHeader oCol = this.lstObjectList.Columns[oMnu.Name.ToString()];
            Boolean _checked = oCol.Width == 0;
            if (_checked == true) {
                oCol.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
            } else {
                oCol.Width = 0;
            }
            oMnu.Checked = _checked;
            this._PreventMnuClose = true;
        }
        #endregion

        #region - MENU Ansicht -
        /// <summary>
        /// Fehler markieren ein / aus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewBack_Click(object sender, EventArgs e) {
            // Changing the setting requires a refill, because the row colours are chosen only when
            // rows are added.
            this.HighlightErrors = !this.HighlightErrors;
            this.RebuildList();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Markiert geometrische Fehler in der Zeichnung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewError_Click(object sender, EventArgs e) {
            // Forces polygon error checking on, clears old markers, prepares new ones and updates
            // every selected polygon with marking enabled. It refreshes column 10 for each and
            // then restores the previous error setting.
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                Object oId = null;
                ScStatisticObjs oStObjs = this.Current.Objects;
                this._SuppressRebuildTree = true;
                this._HasDeletedObjects = false;
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) { 
                    TransactionHelper.Run((_tr) => {
                        Boolean _oldError = braraVia.Analyse.Statistic.ReadErrors;
                        if (_oldError == false) braraVia.Analyse.Statistic.ReadErrors = true;
                        braraVia.Analyse.Statistic.PurgeOldErrors();
                        braraVia.Analyse.Statistic.InitMarkers();
                        ProgressMeter oMeter = new ProgressMeter();
                        oMeter.SetLimit(oColl.Count);
                        oMeter.Start("Ich generiere die Fehlermarkierungen...");
                        foreach (ListViewItem oItem in oColl) {
                            oMeter.MeterProgress();
                            if ((oId = this.GetObject(oItem)) != null) {
                                ScStatisticObj oStObj = oStObjs[(ObjectId)oId];
                                if (oStObj.Geometry is ScStPolygon) {
                                    Curve _curve = _tr.GetObject((ObjectId)oId, OpenMode.ForRead) as Curve;
                                    if (_curve != null) {
                                        ((ScStPolygon)oStObj.Geometry).Update(_curve, true);
                                        oItem.SubItems[10].Text = oStObj.TextValidPolygon;
                                        _curve.Dispose();
                                    }
                                }
                            }
                        }
                        oMeter.Stop();
                        oMeter.Dispose();
                        if (_oldError == false) braraVia.Analyse.Statistic.ReadErrors = false;
                        // Marker auto-scaling is switched on only when markers were actually
                        // created.
                        if (AutoCAD.TransientMarkers.HasMarkers(AutoCAD.Docs.CurrentDoc) == true) AutoCAD.TransientMarkers.SetAutoScale(AutoCAD.Docs.CurrentDoc, true);
                    });
                }
                if (this._HasDeletedObjects == true) {
                    this._SuppressRebuildList = true;
                    this.RebuildTree(doKeepSelection: true);
                    this._SuppressRebuildList = false;
                    this.UpdateStatus();
                }
                this._SuppressRebuildTree = false;
                this._HasDeletedObjects = false;
            } else {
                this.ShowNoSelected();
            }
            // Redraws the editor so the new markers appear without further input.
            this.Current.AcadDoc.Editor.UpdateScreen();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Entfernt Fehlermarkierungen aus der Zeichnung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewNoError_Click(object sender, EventArgs e) {
            // Removes all polyline error markers of the current drawing under a lock and redraws
            // the screen.
            Document acDoc = AutoCAD.Docs.CurrentDoc;
            using (acDoc.LockDocument()) {
                PlineErrorMarkerCollection.RemoveAll(acDoc,true);
            }
            acDoc.Editor.UpdateScreen();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilter_DropDownOpening(object sender, EventArgs e) {
            // Counts are computed over the tree subset, independent of the active filter, with the
            // inverse of the predicates in RebuildList. They appear in the shortcut area, e.g.
            // "(12)".
            ScStatisticObjs oColl = AllOfSelectedNode();
            this.mnuViewFilterNone.ShortcutKeyDisplayString = "(" + oColl.Count + ")";
            this.mnuViewFilterData.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => !oStObj.ScInfo.IsValid) + ")";
            this.mnuViewFilterProfile.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.ScInfo.IsOld) + ")";
            this.mnuViewFilterLayout.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.Geometry.Layout != "Model") + ")";
            this.mnuViewFilterTopol.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => !oStObj.ValidTopology) + ")";
            this.mnuViewFilterOpen.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsOpenPolygon) + ")";
            this.mnuViewFilterObject.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.Geometry.Type == GeometryType.Folder) + ")";
            this.mnuViewFilter2Points.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsTwoVertexPolygon) + ")";
            this.mnuViewFilterSmallArea.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsTooSmall) + ")";
            this.mnuViewFilterSmallLength.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsTooShort) + ")";
            this.mnuViewFilterDoubled.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.HasIdenticWitouthOverlay) + ")";
            this.mnuViewFilterInvalidPolygon.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.HasPolygonErrors) + ")";
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuSBFilter_DropDownOpening(object sender, EventArgs e) {
            // Same counts as the View filter menu, for the status-bar drop-down.
            ScStatisticObjs oColl = AllOfSelectedNode();
            this.mnuSBNone.ShortcutKeyDisplayString = "(" + oColl.Count + ")";
            this.mnuSBData.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => !oStObj.ScInfo.IsValid) + ")";
            this.mnuSBProfile.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.ScInfo.IsOld) + ")";
            this.mnuSBLayout.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.Geometry.Layout != "Model") + ")";
            this.mnuSBTopol.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => !oStObj.ValidTopology) + ")";
            this.mnuSBOpen.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsOpenPolygon) + ")";
            this.mnuSBObject.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.Geometry.Type == GeometryType.Folder) + ")";
            this.mnuSB2Points.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsTwoVertexPolygon) + ")";
            this.mnuSBSmallArea.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsTooSmall) + ")";
            this.mnuSBSmallLength.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.IsTooShort) + ")";
            this.mnuSBDoubled.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.HasIdenticWitouthOverlay) + ")";
            this.mnuSBInvalidPolygon.ShortcutKeyDisplayString = "(" + oColl.Count(oStObj => oStObj.HasPolygonErrors) + ")";
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterNone_Click(object sender, EventArgs e) {
            // The View menu and the status-bar entries share these handlers; the number passed
            // matches the case in RebuildList and the order in UpdateFilter.
            this.UpdateFilter(0);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterData_Click(object sender, EventArgs e) {
            this.UpdateFilter(1);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterProfile_Click(object sender, EventArgs e) {
            this.UpdateFilter(2);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterLayout_Click(object sender, EventArgs e) {
            this.UpdateFilter(3);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterTopol_Click(object sender, EventArgs e) {
            this.UpdateFilter(4);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterOpen_Click(object sender, EventArgs e) {
            this.UpdateFilter(5);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterObject_Click(object sender, EventArgs e) {
            this.UpdateFilter(6);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilter2Points_Click(object sender, EventArgs e) {
            this.UpdateFilter(7);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterSmallArea_Click(object sender, EventArgs e) {
            this.UpdateFilter(8);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterSmallLength_Click(object sender, EventArgs e) {
            this.UpdateFilter(9);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterDoubled_Click(object sender, EventArgs e) {
            this.UpdateFilter(10);
        }

        /// <summary>
        /// Setzt ein Filter zur Anzeige
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuViewFilterInvalidPolygon_Click(object sender, EventArgs e) {
            this.UpdateFilter(11);
        }
        #endregion
        
        #region - MENU Ändern -
        /// <summary>
        /// Ändert den Layer der selektierte Geometrie
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuModLayer_Click(object sender, EventArgs e) {
            // Only posts the layer-change command while rows are selected; nothing in the drawing
            // changes here.
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                Lisp.PostCmd("ScStatisticChangeLayer ");
            }
        }

        /// <summary>
        /// Schaltet die Sichtbarkeit wieder an, sollte die selektierte Geometrie in der Zeichnung auf unsichtbar gesetzt worden sein.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuModVisible_Click(object sender, EventArgs e) {
            // Sets the selected entities visible again and refreshes column 14 from the geometry
            // for each one changed.
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                this.txtInfo.Text = "Ich mache die gewählten Objekte wieder sichtbar...";
                this.pgProgress.Minimum = 0;
                this.pgProgress.Value = 0;
                this.pgProgress.Maximum = oColl.Count;
                this.pgProgress.Visible = true;
                Object oId = null;
                this._SuppressRebuildTree = true;
                this._HasDeletedObjects = false;
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) { 
                    TransactionHelper.Run((_tr) => {
                        foreach (ListViewItem oItem in oColl) {
                            this.pgProgress.Value += 1;
                            if ((oId = this.GetObject(oItem)) != null) {
                                ScStatisticObj oStObj = this.Current.Objects[(ObjectId)oId];
                                if (oStObj != null) {
                                    Entity _geom = _tr.GetObject(oStObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                                    // The entity is released inside this branch only, when
                                    // SetVisible reports success.
                                    if (_geom != null && oStObj.Geometry.SetVisible(_tr, _geom)) {
                                        oItem.SubItems[14].Text = oStObj.Geometry.TextVisible;
                                        _geom.Dispose();
                                    }
                                }
                            }
                        }
                    });
                }
                if (this._HasDeletedObjects == true) {
                    this._SuppressRebuildList = true;
                    this.RebuildTree(doKeepSelection: true);
                    this._SuppressRebuildList = false;
                }
                this._SuppressRebuildTree = false;
                this._HasDeletedObjects = false;
                this.pgProgress.Value = 0;
                this.pgProgress.Visible = false;
                this.UpdateStatus();
            } else {
                this.ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Bereinigt die geometrischen Fehler der ausgewählten Polygone. Dazu wird auf die Objekte gezoomt
        /// und der Befehl PLCLEAN gestartet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuModClean_Click(object sender, EventArgs e) {
            // Runs only if the PLCLEAN command is defined; otherwise it shows a load error.
            if (Lisp.IsSym("C:PLCLEAN")) {
                ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
                if (oColl != null && oColl.Count > 0) {
                    Object oId = null;
                    ScStatisticObjs oStObjs = this.Current.Objects;
                    List<ObjectId> oList = new List<ObjectId>();
                    List<ListViewItem> lstItems = new List<ListViewItem>();
                    this._SuppressRebuildTree = true;
                    this._HasDeletedObjects = false;
                    // Picks the selected rows whose geometry is a polygon. Only those are zoomed
                    // to, handed to PLCLEAN and checked again afterwards.
                    foreach (ListViewItem oItem in oColl) {
                        if ((oId = GetObject(oItem)) != null) {
                            ScStatisticObj oStObj = oStObjs[(ObjectId)oId];
                            if (oStObj.Geometry is ScStPolygon) {
                                oList.Add((ObjectId)oId);
                                lstItems.Add(oItem);
                            }
                        }
                    }
                    if (oList.Count > 0) {
                        AutoCAD.View.ZoomToObj(oList.ToArray(), 1.3);
                        // Posts the cleaning command after zooming to the polygons.
                        Lisp.PostCmd("PLCLEAN ");
                    }
                    using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                        TransactionHelper.Run((_tr) => {
                            // With error checking forced on, each picked polygon is updated from
                            // its curve and its validity text written to column 10.
                            Boolean _oldError = braraVia.Analyse.Statistic.ReadErrors;
                            if (_oldError == false) braraVia.Analyse.Statistic.ReadErrors = true;                                
                            foreach (ListViewItem oItem in lstItems) {
                                if ((oId = GetObject(oItem)) != null) {
                                    ScStatisticObj oStObj = oStObjs[(ObjectId)oId];
                                    if (oStObj.Geometry is ScStPolygon) {
                                        Curve oCurve = _tr.GetObject((ObjectId)oId, OpenMode.ForRead) as Curve;
                                        if (oCurve != null) {
                                            ((ScStPolygon)oStObj.Geometry).Update(oCurve, true);
                                            oItem.SubItems[10].Text = oStObj.TextValidPolygon;
                                            oCurve.Dispose();
                                        }
                                    }
                                }
                            }
                            // Restores through the property, which also clears the Edit menu
                            // check, rather than through the static field set above.
                            if (_oldError == false) this.ReadErrors = false;                                
                        });
                    }
                    if (this._HasDeletedObjects == true) {
                        this._SuppressRebuildList = true;
                        this.RebuildTree(doKeepSelection: true);
                        this._SuppressRebuildList = false;
                        this.UpdateStatus();
                    }
                    this._SuppressRebuildTree = false;
                    this._HasDeletedObjects = false;
                } else {
                    ShowNoSelected();
                }
                AcadApp.SetFocusToAutoCAD();
            } else {
                Common.MsgBox.ShowError(
                    "Ich kann die Funktion nicht ausführen, " + SelraTix.ScProduct.ScUserName + ", da ich eine wichtige Funktion nicht finden kann!\nOffensichtlich ist " + Version.Name + " nicht " +
                    "vollständig geladen! Bitte starten Sie " + Version.Name + " erneut!",
                    "Fehler beim Starten der Bereinigung"
                );
            }
        }

        /// <summary>
        /// Schließt die ausgewählten Polylinien.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuModClose_Click(object sender, EventArgs e) {
            // Only rows whose geometry is a polyline are closed; other selected rows are skipped.
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                this.txtInfo.Text = "Ich schließe die gewählten Polylinien...";
                this.pgProgress.Minimum = 0;
                this.pgProgress.Value = 0;
                this.pgProgress.Maximum = oColl.Count;
                this.pgProgress.Visible = true;
                Object oId = null;
                this._SuppressRebuildTree = true;
                this._HasDeletedObjects = false;
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) { 
                    TransactionHelper.Run((_tr) => {
                        foreach (ListViewItem oItem in oColl) {
                            this.pgProgress.Value += 1;
                            if ((oId = this.GetObject(oItem)) != null) {
                                ScStatisticObj oStObj = this.Current.Objects[(ObjectId)oId];
                                if (oStObj != null && oStObj.Geometry.Type == GeometryType.Polyline) {
                                    Entity _geom = _tr.GetObject(oStObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                                    if (_geom != null) {
                                        // On success, closing can change the kind, length, area,
                                        // validity and island data. Every derived column is
                                        // refreshed by index, and the background returns to the
                                        // window colour.
                                        if (ScStGeom.SetClosed(_tr, _geom, oStObj)) {
                                            oItem.ImageKey = oStObj.TextImageKey;
                                            oItem.SubItems[2].Text = oStObj.TextGeomTypeIs;
                                            oItem.SubItems[6].Text = oStObj.TextLength;
                                            oItem.SubItems[7].Text = oStObj.TextArea;
                                            oItem.SubItems[10].Text = oStObj.TextValidPolygon;
                                            oItem.SubItems[16].Text = oStObj.TextOvlType;
                                            oItem.SubItems[17].Text = oStObj.TextAreaReal;
                                            oItem.SubItems[18].Text = oStObj.TextNumberIslands;
                                            oItem.SubItems[19].Text = oStObj.TextNumberIdentical;
                                            oItem.SubItems[20].Text = oStObj.TextIslands;
                                            oItem.SubItems[21].Text = oStObj.TextIdentical;
                                            oItem.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
                                            _geom.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    });
                }
                if (this._HasDeletedObjects == true) {
                    this._SuppressRebuildList = true;
                    this.RebuildTree(doKeepSelection: true);
                    this._SuppressRebuildList = false;
                }
                this._SuppressRebuildTree = false;
                this._HasDeletedObjects = false;
                this.pgProgress.Value = 0;
                this.pgProgress.Visible = false;
                this.UpdateStatus();
            } else {
                this.ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Löscht die ausgewählten Elemente bis auf Widerspruch aus der Zeichnung.
        /// Die Geometrie wird unwiederbringlich entfernt!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuModDel_Click(object sender, EventArgs e) {
            // Works on the live selection after a confirmation.
            ListView.SelectedListViewItemCollection oColl = lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                if (Common.MsgBox.Ask("Wollen Sie wirklich die gewählten " + Version.Name + "-Objekte aus der Zeichnung löschen?\nHinweis: die Geometrien werden aus der Zeichnung unwiederbringlich entfernt!", Version.Name + "-Objekte löschen")) {
                    this.txtInfo.Text = "Ich lösche die gewählten Objekte ...";
                    this.pgProgress.Minimum = 0;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = oColl.Count;
                    this.pgProgress.Visible = true;
                    Object oId = null;
                    this._SuppressRebuildTree = true;
                    this._HasDeletedObjects = false;
                    using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                        TransactionHelper.Run((_tr) => {
                            // Walks the selection backwards. Removing a row also removes it from
                            // SelectedItems, so the remaining lower indices stay valid; with three
                            // rows selected, index 2 goes first, then 1, then 0.
                            for (Int32 oItem = oColl.Count - 1; oItem >= 0; oItem--) {
                                this.pgProgress.Value += 1;
                                if ((oId = this.GetObject(oColl[oItem])) != null) {
                                    // Removes the object from the statistic, passing the running
                                    // transaction.
                                    this.Current.Remove((ObjectId)oId, _tr);
                                    this.lstObjectList.Items.Remove(oColl[oItem]);
                                    this._HasDeletedObjects = true;
                                }
                            }
                        });
                    }
                    if (this._HasDeletedObjects == true) {
                        this._SuppressRebuildList = true;
                        this.RebuildTree(doKeepSelection: true);
                        this._SuppressRebuildList = false;
                    }
                    this._SuppressRebuildTree = false;
                    this._HasDeletedObjects = false;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Visible = false;
                    this.UpdateStatus();
                }
            } else {
                ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }
        #endregion
        
        #region - MENU Daten -
        /// <summary>
        /// Weist den in der LISTE selektierten Objekten ein neues SelraTix-Objekt zu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataCode_Click(object sender, EventArgs e) {
            // Acts on the selected rows only. The tree context menu passes all shown rows instead.
            SetCode(GetListItems(true));
        }

        /// <summary>
        /// Weist den in der LISTE selektierten Objekten ein anderes Profil zu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataProf_Click(object sender, EventArgs e) {
            SetProfile(GetListItems(true));
        }

        /// <summary>
        /// Weist den selektierten Objekten eine abweichende Gebietsbezeichnung zu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataText_Click(object sender, EventArgs e) {
            ListView.SelectedListViewItemCollection oColl = this.lstObjectList.SelectedItems;
            if (oColl != null && oColl.Count > 0) {
                // The input box is prefilled with column 5 of the first selected row. A null
                // result means the input was cancelled.
                String strNewText = TextInput.GetText("Abweichende Gebietsbezeichnung", "Geben Sie eine neue abweichende Gebietsbezeichnung ein", oColl[0].SubItems[5].Text, "d_BOXSONDER");
                if (strNewText != null) {
                    // The text is trimmed, and an empty result is still passed on to SetTypus.
                    strNewText = strNewText.Trim();
                    this.txtInfo.Text = "Ich weise den gewählten Objekten eine neue abweichende Gebietsbezeichnung zu...";
                    this.pgProgress.Minimum = 0;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = oColl.Count;
                    this.pgProgress.Visible = true;
                    this.statusBar.Refresh();
                    Object oId = null;
                    this._SuppressRebuildTree = true;
                    this._HasDeletedObjects = false;
                    using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                        TransactionHelper.Run((_tr) => {
                            foreach (ListViewItem oItem in oColl) {
                                this.pgProgress.Value += 1;
                                if ((oId = this.GetObject(oItem)) != null) {
                                    ScStatisticObj oStObj = this.Current.Objects[(ObjectId)oId];
                                    if (oStObj != null) {
                                        Entity _geom = _tr.GetObject(oStObj.Geometry.ObjectId, OpenMode.ForRead) as Entity;
                                        if (_geom != null) {
                                            // Column 5 is refreshed from the geometry only when
                                            // SetTypus reports success.
                                            if (oStObj.Geometry.SetTypus(_tr, _geom, strNewText)) oItem.SubItems[5].Text = oStObj.Geometry.SpecialTypus;
                                            _geom.Dispose();
                                        }
                                    }
                                }
                            }
                        });
                    }
                    if (this._HasDeletedObjects == true) {
                        this._SuppressRebuildList = true;
                        this.RebuildTree(doKeepSelection: true);
                        this._SuppressRebuildList = false;
                    }
                    this._SuppressRebuildTree = false;
                    this._HasDeletedObjects = false;
                    this.pgProgress.Value = 0;
                    this.pgProgress.Visible = false;
                    this.UpdateStatus();
                }
            } else {
                this.ShowNoSelected();
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Ueberlagerungskennung 0 zuweisen (Insel)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataUeberl0_Click(object sender, EventArgs e) {
            // Key 0; the other three handlers pass 1, 2 and 3, the same values Ctrl+0 to Ctrl+3
            // use in OnKeyDown.
            SetOvlKey(0);
        }

        /// <summary>
        /// Ueberlagerungskennung 1 zuweisen (Überlagerung)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataUeberl1_Click(object sender, EventArgs e) {
            SetOvlKey(1);
        }

        /// <summary>
        /// Ueberlagerungskennung 2 zuweisen (absolute Insel)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataUeberl2_Click(object sender, EventArgs e) {
            SetOvlKey(2);
        }

        /// <summary>
        /// Ueberlagerungskennung 3 zuweisen (Ausschluss)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataUeberl3_Click(object sender, EventArgs e) {
            SetOvlKey(3);
        }

        /// <summary>
        /// Entfernt die SelraTix-Sachdaten von den in der LISTE selektierten Objekten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuDataDel_Click(object sender, EventArgs e) {
            // Selected rows only; the confirmation is asked inside SetNoSc.
            SetNoSc(GetListItems(true));
        }
        #endregion 
        
        #region - MENU Export -
        /// <summary>
        /// Speichert die komplette LISTE in eine tabulatorgetrennte Textdatei
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuText_Click(object sender, EventArgs e) {
            // The check tests the whole statistic, while the file receives only the rows the list
            // shows now.
            String _title = "Details der " + Version.Name + "-Statistik exportieren";
            if (this.Current.HasScObjects == true) {
                SaveFileDialog dlgSave = new SaveFileDialog();
                dlgSave.AddExtension = true;
                dlgSave.DefaultExt = ".txt";
                dlgSave.FileName = SelraTix.Projects.GetExportFileName(AutoCAD.Docs.CurrentFile, "txt");
                dlgSave.Filter = "Textdateien (*.txt)|*.txt";
                dlgSave.InitialDirectory = SelraTix.Projects.GetProjectFolderByDrawingFolder(AutoCAD.Docs.CurrentFile,"S_PFAD");
                dlgSave.OverwritePrompt = true;
                dlgSave.ShowHelp = true;
                dlgSave.Title = _title;
                DialogResult rslt = dlgSave.ShowDialog();
                if (rslt == DialogResult.OK) {
                    String strFile = dlgSave.FileName;
                    try {
                        // Written in the system's default ANSI code page.
                        StreamWriter oReport = new StreamWriter(strFile, false, Encoding.Default);
                        oReport.WriteLine("Detaillierte " + Version.Name + "-Statistik für die Datei " + AutoCAD.Docs.CurrentFile);
                        oReport.WriteLine("(aktuelles Objektprofil: " + SelraTix.ObjectProfiles.ActiveProfileName + ")");
                        oReport.WriteLine();
                        // The header order must match the column order built in OnLoad, because
                        // rows are written as their sub-items in sequence.
                        oReport.WriteLine("Schlüssel\tHandle\tIst\tSoll\tBezeichnung\tAbweichende Gebietsbezeichnung\tLänge\tFläche\tBereich\tPunkte\tPolygon gültig\tLayer\tBlock\tObjektart\tSichtbar\tProfil\tInseltyp\tFläche m. Inseln\tInseln\tIdent. Flächen\tListe Inseln\tListe Ident. Flächen");
                        oReport.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
                        foreach (ListViewItem _item in this.lstObjectList.Items) {
                            String strRow = "";
                            foreach (ListViewItem.ListViewSubItem _info in _item.SubItems) { strRow += _info.Text + "\t"; }
                            // Each row is tab-joined, with the trailing tab trimmed.
                            oReport.WriteLine(strRow.TrimEnd(new Char[] { '\t' }));
                        }
                        oReport.Close();
                        oReport.Dispose();
                        Common.MsgBox.ShowInfo("Ich habe die Details in die Datei \"" + strFile + "\" exportiert, " + SelraTix.ScProduct.ScUserName + "!", _title);
                    } catch (System.Exception ex) {
                        Common.MsgBox.ShowError("Beim Schreiben der Datei \"" + strFile + "\" ist ein Fehler aufgetreten, " + SelraTix.ScProduct.ScUserName + "!\nFehler: " + ex.Message, _title);
                    }
                }
                dlgSave.Dispose();
            } else {
                Common.MsgBox.ShowHint("In der aktuellen Liste gibt es keine Objekte, die ich exportieren könnte, " + SelraTix.ScProduct.ScUserName + "!\nWählen Sie zunächt einen anderen Filter oder eine Gruppe, die Objekte enthält!", _title);
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Speichert die komplette LISTE in eine MS Office Excel-Tabelle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuExcel_Click(object sender, EventArgs e) {
            String _title = "Details der " + Version.Name + "-Statistik exportieren";
            if (this.Current.HasScObjects == true) {
                // Exits silently when no instance can be obtained.
                Object oApp = Office.Excel.GetOrCreateInstance();
                if (oApp != null) {
                    this.txtInfo.Text = "Ich exportiere die Liste nach Microsoft " + Office.Excel.ProductName + "...";
                    this.pgProgress.Value = 0;
                    this.pgProgress.Minimum = 0;
                    // 30 steps cover the 26 header writes: the title, the profile line, 22 labels
                    // and the split.
                    this.pgProgress.Maximum = 30;
                    this.pgProgress.Visible = true;
                    this.statusBar.Refresh();

                    this.pgProgress.Value += 1;
                    Object oWkbk = Office.Excel.GetOrCreateSingleWorksheet(oApp, "Detaillierte " + braraVia.Properties.Version.Name + "-Statistik");
                    Object oCels = Office.Excel.Get(oWkbk, "Cells");
                    // Layout: title in row 1, profile in row 2, row 3 blank, labels in row 4 from
                    // column 2 on; data start in row 5.
                    Int32 nRow = 1;
                    Int32 nItem = 2;

                    Hashtable _options = Office.Excel.FormatOptions(12, true);

                    this.pgProgress.Value += 1;
                    Office.Excel.SetCellContent(oCels, nRow++, 1, "Detaillierte " + braraVia.Properties.Version.Name + "-Statistik für die Datei " + AutoCAD.Docs.CurrentFile, 3, _options);
                    _options["Size"] = 10.0;

                    this.pgProgress.Value += 1;
                    Office.Excel.SetCellContent(oCels, nRow++, 1, "(aktuelles Objektprofil: " + SelraTix.ObjectProfiles.ActiveProfileName + ")", 3, _options);

                    nRow++;
                    foreach (String _lblItem in new String[] { "Schlüssel", "Handle", "Ist", "Soll", "Bezeichnung", "Abweichende Gebietsbezeichnung", "Länge", "Fläche", "Bereich", "Punkte", "Polygon gültig", "Layer", "Block", "Objektart", "Sichtbar", "Profil", "Inseltyp", "Fläche m. Inseln", "Inseln", "Ident. Flächen", "Liste Inseln", "Liste Ident. Flächen" }) {
                        this.pgProgress.Value += 1;
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _lblItem, 3, _options);
                    }

                    this.pgProgress.Value += 1;
                    Object oWndw = Office.Excel.Get(oApp, "ActiveWindow");
                    // Splits the window below the label row, 4.
                    Office.Excel.Set(oWndw, "SplitRow", 4);

                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = this.lstObjectList.Items.Count;
                    nRow++;
                    _options["Size"] = 10.0;
                    _options["Bold"] = false;
                    foreach (ListViewItem oItem in this.lstObjectList.Items) {
                        this.pgProgress.Value += 1;
                        nItem = 2;
                        ListViewItem.ListViewSubItemCollection _subs = oItem.SubItems;
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[0].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[1].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[2].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[3].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[4].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[5].Text, 3, _options);
                        // The length, area, vertex and island columns (6, 7, 9, 17, 18, 19) are
                        // written as numbers. An empty cell just advances nItem, so later values
                        // stay in their columns.
                        if (_subs[6].Text != "")
                            Office.Excel.SetCellContent(oCels, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[6].Text), 3, _options);
                        else
                            nItem++;
                        if (_subs[7].Text != "")
                            Office.Excel.SetCellContent(oCels, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[7].Text), 3, _options);
                        else
                            nItem++;
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[8].Text, 3, _options);
                        if (_subs[9].Text != "")
                            Office.Excel.SetCellContent(oCels, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[9].Text), 3, _options);
                        else
                            nItem++;
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[10].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[11].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[12].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[13].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[14].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[15].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[16].Text, 3, _options);
                        if (_subs[17].Text != "")
                            Office.Excel.SetCellContent(oCels, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[17].Text), 3, _options);
                        else
                            nItem++;
                        if (_subs[18].Text != "")
                            Office.Excel.SetCellContent(oCels, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[18].Text), 3, _options);
                        else
                            nItem++;
                        if (_subs[19].Text != "")
                            Office.Excel.SetCellContent(oCels, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[19].Text), 3, _options);
                        else
                            nItem++;
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[20].Text, 3, _options);
                        Office.Excel.SetCellContent(oCels, nRow, nItem++, _subs[21].Text, 3, _options);
                        nRow++;
                    }

                    Office.Excel.AutoFitColumns(oCels, 2, 22);

                    // Releases the automation objects, innermost first.
                    Office.Excel.Release(oWndw);
                    Office.Excel.Release(oCels);
                    Office.Excel.Release(oWkbk);
                    Office.Excel.Release(oApp);
                    this.pgProgress.Visible = false;
                    this.UpdateStatus();
                    this.statusBar.Refresh();
                    Common.MsgBox.ShowInfo("Ich habe den Inhalt der " + braraVia.Properties.Version.Name + "-Statistik erfolgreich nach Microsoft " + Office.Excel.ProductName + " exportiert, " + SelraTix.ScProduct.ScUserName + "!\nSie können die Arbeitsmappe jetzt speichern!", _title);
                }
            } else {
                Common.MsgBox.ShowHint("In der aktuellen Liste gibt es keine Objekte, die ich exportieren könnte, " + SelraTix.ScProduct.ScUserName + "!\nWählen Sie zunächt einen anderen Filter oder eine Gruppe, die Objekte enthält!", _title);
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Speichert die komplette LISTE in eine OpenOffice Calc-Tabelle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuOCalc_Click(object sender, EventArgs e) {
            String _title = "Details der " + Version.Name + "-Statistik exportieren";
            if (this.Current.HasScObjects == true) {
                // Creates a new document; exits silently when that fails.
                Object oDocument = Office.OOCalc.New();
                if (oDocument != null) {
                    this.txtInfo.Text = "Ich exportiere die Liste nach " + Office.OOCalc.ProductName + "...";
                    this.pgProgress.Value = 0;
                    this.pgProgress.Minimum = 0;
                    this.pgProgress.Maximum = 30;
                    this.pgProgress.Visible = true;
                    this.statusBar.Refresh();

                    this.pgProgress.Value += 1;
                    Object oSheet = Office.OOCalc.GetOrCreateSingleWorksheet(oDocument, "Detaillierte " + braraVia.Properties.Version.Name + "-Statistik");
                    // Rows and columns here are zero-based: title in row 0, profile in row 1,
                    // labels in row 3 from column 1 on; data from row 4.
                    Int32 nRow = 0;
                    Int32 nItem = 1;
                    Hashtable _options = Office.OOCalc.FormatOptions(12, 150);

                    this.pgProgress.Value += 1;
                    Office.OOCalc.SetCellContent(oSheet, nRow++, 0, "Detaillierte " + braraVia.Properties.Version.Name + "-Statistik für die Datei " + AutoCAD.Docs.CurrentFile, true, _options);
                    _options["CharHeight"] = 10.0;

                    this.pgProgress.Value += 1;
                    Office.OOCalc.SetCellContent(oSheet, nRow++, 0, "(aktuelles Objektprofil: " + SelraTix.ObjectProfiles.ActiveProfileName + ")", true, _options);

                    nRow++;
                    foreach (String _lblItem in new String[] { "Schlüssel", "Handle", "Ist", "Soll", "Bezeichnung", "Abweichende Gebietsbezeichnung", "Länge", "Fläche", "Bereich", "Punkte", "Polygon gültig", "Layer", "Block", "Objektart", "Sichtbar", "Profil", "Inseltyp", "Fläche m. Inseln", "Inseln", "Ident. Flächen", "Liste Inseln", "Liste Ident. Flächen" }) {
                        this.pgProgress.Value += 1;
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _lblItem, true, _options);
                    }

                    this.pgProgress.Value += 1;
                    Office.OOCalc.Split(oDocument, 0, 90);

                    this.pgProgress.Value = 0;
                    this.pgProgress.Maximum = this.lstObjectList.Items.Count;
                    nRow++;
                    _options["CharHeight"] = 10.0;
                    // Headers use the weight set by FormatOptions; data rows get weight 100.
                    _options["CharWeight"] = 100.0;
                    foreach (ListViewItem oItem in this.lstObjectList.Items) {
                        this.pgProgress.Value += 1;
                        nItem = 1;
                        ListViewItem.ListViewSubItemCollection _subs = oItem.SubItems;
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[0].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[1].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[2].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[3].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[4].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[5].Text, true, _options);
                        // As in the Excel export, the six numeric columns are written as numbers,
                        // and empty cells are skipped while keeping alignment.
                        if (_subs[6].Text != "")
                            Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[6].Text), true, _options);
                        else
                            nItem++;
                        if (_subs[7].Text != "")
                            Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[7].Text), true, _options);
                        else
                            nItem++;
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[8].Text, true, _options);
                        if (_subs[9].Text != "")
                            Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[9].Text), true, _options);
                        else
                            nItem++;
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[10].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[11].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[12].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[13].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[14].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[15].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[16].Text, true, _options);
                        if (_subs[17].Text != "")
                            Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[17].Text), true, _options);
                        else
                            nItem++;
                        if (_subs[18].Text != "")
                            Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[18].Text), true, _options);
                        else
                            nItem++;
                        if (_subs[19].Text != "")
                            Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, braraVia.Common.Convert.ToNumber(_subs[19].Text), true, _options);
                        else
                            nItem++;
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[20].Text, true, _options);
                        Office.OOCalc.SetCellContent(oSheet, nRow, nItem++, _subs[21].Text, true, _options);
                        nRow++;
                    }

                    Office.OOCalc.AutoFitColumns(oSheet, 1, 21);

                    this.pgProgress.Visible = false;
                    this.UpdateStatus();
                    this.statusBar.Refresh();
                    Common.MsgBox.ShowInfo("Ich habe den Inhalt der " + braraVia.Properties.Version.Name + "-Statistik erfolgreich nach " + Office.OOCalc.ProductName + " exportiert, " + SelraTix.ScProduct.ScUserName + "!\nSie können die Arbeitsmappe jetzt speichern!", _title);
                }
            } else {
                Common.MsgBox.ShowHint("In der aktuellen Liste gibt es keine Objekte, die ich exportieren könnte, " + SelraTix.ScProduct.ScUserName + "!\nWählen Sie zunächt einen anderen Filter oder eine Gruppe, die Objekte enthält!", _title);
            }
            AcadApp.SetFocusToAutoCAD();
        }
        #endregion
        
        #region - LIST -
        /// <summary>
        /// Sortiert die LISTE nach dem selektierten Titel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColumnClick(object sender, ColumnClickEventArgs e) {
            // Clicking the current sort column again flips the direction; a new column keeps the
            // direction. Example: clicking column index 3 sets _LastColumn to 4, and a second
            // click on it flips _Ascending.
            if (e.Column + 1 == this._LastColumn) {
                this._Ascending = !this._Ascending;
            } else {
                this._LastColumn = (e.Column + 1);
            }
            braraVia.SelraTix.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastSort", this._LastColumn);
            braraVia.SelraTix.ScProduct.ScSubKeyValueSet("\\ScAnalysis", "ScStatisticLastOrder", (this._Ascending ? 1 : 0));
            // Sorts the statistic itself, so the refill and every later refill follow this order.
            this.Current.Objects.Sort(this._LastColumn, this._Ascending);
            this.RebuildList();
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Doppelklick auf Zeile in der LISTE zeigt das Objekt in der Zeichnung an
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDblClicked(object sender, MouseEventArgs e) {
            // Reacts to a left double click while rows are selected.
            if (e.Button == MouseButtons.Left && e.Clicks == 2 && this.lstObjectList.SelectedItems.Count > 0) {
                // Punkt finden
                ListViewHitTestInfo oHtInfo = this.lstObjectList.HitTest(e.Location);
                ListViewItem oItem = oHtInfo.Item;
                ListViewItem.ListViewSubItem oSubItem = oHtInfo.SubItem;
                Object oId = null;
                if (oItem != null && (oId = this.GetObject(oItem)) != null) {
                    Int32 nKind;
                    // Cells tagged 20 or 21 (island list, identical list) zoom to the objects
                    // named in that cell's text, if the count is above zero. Any other cell zooms
                    // to the row's own object.
                    if (oSubItem != null && ((nKind = Common.Convert.ToInt(oSubItem.Tag)) >= 20)) {
                        ObjectIdCollection oIds = null;
                        ScStatisticObj oStObj = this.Current.Objects[(ObjectId)oId];
                        if (nKind == 20 && oStObj.NumberIslands > 0) {
                            oIds = AutoCAD.Objects.ToObjectIdCollection(oStObj.TextIslands);
                        } else if (nKind == 21 && oStObj.NumberIdentical > 0) {
                            oIds = AutoCAD.Objects.ToObjectIdCollection(oStObj.TextIdentical);
                        }
                        if (oIds != null && oIds.Count > 0) AutoCAD.View.ZoomToObj(oIds, 1.3);
                    } else {
                        AutoCAD.View.ZoomToObj((ObjectId)oId, 1.3);
                    }
                }
            }
            AcadApp.SetFocusToAutoCAD();
        }

        /// <summary>
        /// Aktiviert / Deaktiviert Menüpunkte je nach der Selektierung in der LISTE 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnContextOpening(object sender, CancelEventArgs e) {
            // Every menu item except "select all" needs a selection. Separators are skipped by the
            // exact type check.
            Boolean _selected = (this.lstObjectList.SelectedIndices.Count > 0);
            foreach (ToolStripItem oMnu in mnuListContext.Items) {
                if (oMnu.GetType() == typeof(ToolStripMenuItem) && oMnu.Name != "mnuListSelAll") { oMnu.Enabled = _selected; }
            }
            e.Cancel = false;
        }

        /// <summary>
        /// Ersatzweise Behandlung von Strg- Tasten (Kontextmenü)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e) {
            // The menu entries only display their shortcuts as text. The actual Ctrl keys in the
            // list are handled here. Letters without an entry do nothing.
            if (e.Control) {
                switch (e.KeyCode) {
                    case Keys.A:
                        mnuEditSelAll_Click(sender, e);
                        break;
                    case Keys.B:
                        mnuModClean_Click(sender, e);
                        break;
                    case Keys.C:
                        mnuEditCopy_Click(sender, e);
                        break;
                    case Keys.D:
                        mnuDataDel_Click(sender, e);
                        break;
                    case Keys.E:
                        break;
                    case Keys.F:
                        break;
                    case Keys.G:
                        mnuDataText_Click(sender, e);
                        break;
                    case Keys.H:
                        break;
                    case Keys.I:
                        break;
                    case Keys.J:
                        break;
                    case Keys.K:
                        break;
                    case Keys.L:
                        mnuModLayer_Click(sender, e);
                        break;
                    case Keys.M:
                        mnuViewError_Click(sender, e);
                        break;
                    case Keys.N:
                        break;
                    case Keys.O:
                        mnuDataCode_Click(sender, e);
                        break;
                    case Keys.P:
                        this.mnuDataProf_Click(sender, e);
                        break;
                    case Keys.Q:
                        break;
                    case Keys.R:
                        mnuEditRegen_Click(sender, e);
                        break;
                    case Keys.S:
                        mnuModClose_Click(sender, e);
                        break;
                    case Keys.T:
                        break;
                    case Keys.U:
                        // Ctrl+U recalculates the whole statistic.
                        this.pbRebuild_Click(sender, e);
                        break;
                    case Keys.V:
                        mnuModVisible_Click(sender, e);
                        break;
                    case Keys.W:
                        mnuEditSelObj_Click(sender, e);
                        break;
                    case Keys.X:
                        break;
                    case Keys.Y:
                        mnuEditValid_Click(sender, e);
                        break;
                    // Digit keys Ctrl+0 to Ctrl+3 set the overlay key directly.
                    case Keys.D0:
                        this.SetOvlKey(0);
                        break;
                    case Keys.D1:
                        this.SetOvlKey(1);
                        break;
                    case Keys.D2:
                        this.SetOvlKey(2);
                        break;
                    case Keys.D3:
                        this.SetOvlKey(3);
                        break;
                    default:
                        break;
                }
            }
        }
        private void OnMouseUp(object sender, MouseEventArgs e) {
            // Keeps the selection count current after mouse selection.
            UpdateStatus();
        }
        #endregion

        #region - TREE -
        /// <summary>
        /// Selektion im Verzeichnisbaum geändert, LISTE neuaufbauen!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTreeSelect(object sender, TreeViewEventArgs e) {
            // Only a mouse selection stores the node in the statistic: "*", the profile name, or
            // the combined code from GetComb for a definition. Selections set by RebuildTree do
            // not overwrite it.
            if (this.Current != null && e.Action == TreeViewAction.ByMouse) {
                String strNewNode = "*";
                if (e.Node != null && e.Node.Name != "*") {
                    if (e.Node.Parent == null) {
                        strNewNode = e.Node.Name as String;
                    } else {
                        strNewNode = braraVia.SelraTix.ScCode.GetComb(e.Node.Parent.Name, e.Node.Name);
                    }
                }
                this.Current.SelectedNode = strNewNode;
            }
            // Any selection, including one made by code, refills the list unless suppressed.
            if (this._SuppressRebuildList == false) this.RebuildList();
        }

        /// <summary>
        /// Zwischenspeichern der Position im Treeview, bei der zuletzt mit rechts geklickt wurde für ContextMenü
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDown(object sender, MouseEventArgs e) {
            // A right click selects the node under the cursor first. Its rows are then shown, and
            // the context menu acts on them.
            if (e.Button == MouseButtons.Right) {
                _TreeMousePos.X = e.X;
                _TreeMousePos.Y = e.Y;
                TreeViewHitTestInfo info = treeStructure.HitTest(e.X, e.Y);
                if (info.Node != null && info.Node != treeStructure.SelectedNode) treeStructure.SelectedNode = info.Node;
            }
        }
        /// <summary>
        /// Überprüfung on Kontextmenü aufklappt - wird durchgeführt, um zu überprüfen, ob die Mausposition richtig
        /// interpretiert wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTreeContextOpening(object sender, CancelEventArgs e) {
            TreeViewHitTestInfo info = treeStructure.HitTest(_TreeMousePos);
            // Cancels the menu when the right click was not on a node.
            e.Cancel = (info.Node == null);
        }
        /// <summary>
        /// Ruft die Dialogseite auf, mit der in der Baumstruktur selektierten Schlüssel austauschen lassen. Es
        /// können auch die Objekt der LISTE geändert werden, wenn es zuvor per Menü im Verzeichnisbaum selektiert
        /// wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuTreeCode_Click(object sender, EventArgs e) {
            // Uses every row currently shown, i.e. the node's objects after the active filter.
            SetCode(GetListItems(false));
        }

        /// <summary>
        /// Ruft eine Dialogseite auf, in der ein anderes Quellprofil ausgewählt werden kann. Es
        /// können auch die Objekt der LISTE geändert werden, wenn es zuvor per Menü im Verzeichnisbaum selektiert
        /// wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuTreeProf_Click(object sender, EventArgs e) {
            SetProfile(GetListItems(false));
        }

        /// <summary>
        /// Entfernt die Sachinformationen vom selektierten Zweig der Baumstruktur. Es
        /// können auch die Objekt der LISTE geändert werden, wenn es zuvor per Menü im Verzeichnisbaum selektiert
        /// wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuTreeDel_Click(object sender, EventArgs e) {
            SetNoSc(GetListItems(false));
        }
        #endregion
        
        #region - TOOGLE BAR -
        /// <summary>
        /// Das Fenster übernimmt den Fokus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseEnter(object sender, EventArgs e) {
            // Uses exact type matches. Hovering over the list gives it focus so that keyboard
            // shortcuts reach it.
            Type oType = sender.GetType();
            if (oType == typeof(ToolStripButton)) {
                ToolStripButton oBtn = sender as ToolStripButton;
                if (oBtn != null && oBtn.Owner.Focused == false) oBtn.Owner.Focus();
            } else if (oType == typeof(ListView)) {
                Control oCtl = sender as Control;
                if (oCtl != null && oCtl.Focused == false) oCtl.Focus();
            }
        }

        /// <summary>
        /// Rückgabe des Fokus an AutoCAD
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseOff(object sender, EventArgs e) {
            // Leaving the panel clears the palette's KeepFocus flag and returns focus to the
            // drawing.
            if (StatisticPalette.KeepFocus == true) StatisticPalette.KeepFocus = false;
            AcadApp.SetFocusToAutoCAD();
        }
        #endregion
        
        #region - Controls -
        /// <summary>
        /// Hilfe auf SelraTix-Statistik
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbHelp_Click(object sender, EventArgs e) {
            ScHelp.Show(this, "c_SCSTATISTIC");
        }

        /// <summary>
        /// Die LISTE wird neu aufgebaut.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbRebuild_Click(object sender, EventArgs e) {
            // If the statistic belongs to the active drawing, it is recalculated under that
            // drawing's lock. Otherwise the palette is shown for the active drawing instead.
            if (Current.AcadDoc == AutoCAD.Docs.CurrentDoc) {
                using (Current.AcadDoc.LockDocument()) { 
                    StatisticPalette.Rebuild(true);
                }
            } else {
                using (AutoCAD.Docs.CurrentDoc.LockDocument()) {
                    StatisticPalette.Show(AutoCAD.Docs.CurrentDoc);
                }
            }
            AcadApp.SetFocusToAutoCAD();
        }

        private void OnSetFocus(object sender, EventArgs e) {
            // The grey ScrollBar colour marks the placeholder set in OnLoad. On the first focus
            // the placeholder is cleared and the box switches to regular, upper-case input; later
            // focus changes keep the typed text.
            if (this.edtSearch.ForeColor == Color.FromKnownColor(KnownColor.ScrollBar)) {
                this.edtSearch.Text = "";
                this.edtSearch.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
                this.edtSearch.Font = new Font(this.edtSearch.Font, FontStyle.Regular);
                this.edtSearch.CharacterCasing = CharacterCasing.Upper;
            }
            this._FocusOnSearch = true;
        }
        private void OnKillFocus(object sender, EventArgs e) {
            // Ends the routing of Return to SelectHandle in ProcessCmdKey.
            this._FocusOnSearch = false;
        }
        private void edtSearch_KeyPress(object sender, KeyPressEventArgs e) {
            // Character 13 is Enter.
            if (e.KeyChar == Convert.ToChar(13)) this.SelectHandle();
        }
        #endregion

        private void OnLoad(object sender, EventArgs e) {
            // Each saved setting is used only if it comes back as an Int32; otherwise the field
            // default stays.
            Object oLastBack = SelraTix.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticHighlightErrors");
            if (oLastBack != null && oLastBack.GetType() == typeof(Int32)) this._HighlightErrors = Convert.ToInt32(oLastBack);
            oLastBack = SelraTix.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastSort");
            if (oLastBack != null && oLastBack.GetType() == typeof(Int32)) this._LastColumn = Convert.ToInt32(oLastBack);
            oLastBack = SelraTix.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastFilter");
            if (oLastBack != null && oLastBack.GetType() == typeof(Int32)) this._LastFilter = Convert.ToInt32(oLastBack);
            oLastBack = SelraTix.ScProduct.ScSubKeyValueGet("\\ScAnalysis", "ScStatisticLastOrder");
            if (oLastBack != null && oLastBack.GetType() == typeof(Int32)) this._Ascending = (Convert.ToInt32(oLastBack) != 0);
            
            // Sonstige Initialisierungen
            // 1. Werkzeugleiste
            this.pbHelp.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoHelp);
            this.pbHelp.ToolTipText = "Zeigt die Hilfe zur " + Version.Name + "-Statistik an";

            this.pbRebuild.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoRebuild);
            this.pbRebuild.ToolTipText = "Aktualisiert die Übersicht";

            this.mnuSBFilter.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoFilter);

            // 2. Kontextmenu
            this.mnuDataCode.Text = "Neues " + Version.Name + "-Objekt zuweisen";
            this.mnuDataDel.Text = Version.Name + "-Sachdaten entfernen";

            // 3. Menü
            this.mnuText.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoText);

            // Export entries are hidden when the target application is not installed.
            this.mnuExcel.Visible = braraVia.Office.Excel.IsInstalled;
            this.mnuExcel.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoExcel);
            
            this.mnuOCalc.Visible = braraVia.Office.OOCalc.IsInstalled;
            this.mnuOCalc.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoOoCalc);

            //Suchfeld
            this.edtSearch.Text = "Objekt suchen";
            this.edtSearch.ForeColor = Color.FromKnownColor(KnownColor.ScrollBar);
            this.edtSearch.Font = new Font(this.edtSearch.Font, FontStyle.Italic);
            this.edtSearch.CharacterCasing = CharacterCasing.Normal;

            //Bearbeiten
            mnuEdit.DropDown.Opening += DropDown_Opening;
            mnuEdit.DropDown.Closing += DropDown_Closing;
            this.mnuEditUpdate.Image = Common.ImageFile.RessourceImage(braraVia.Properties.Resources.icoRebuild);
            this.mnuEditAuto.Checked = this.Automatic;
            this.mnuEditAuto.MouseDown += DropDown_MouseDown;
            this.mnuEditSonder.Checked = this.ReadSonder;
            this.mnuEditSonder.MouseDown += DropDown_MouseDown;
            this.mnuEditIsl.Checked = this.ReadIslands;
            this.mnuEditIsl.MouseDown += DropDown_MouseDown;
            this.mnuEditVal.Checked = this.ReadErrors;
            this.mnuEditVal.MouseDown += DropDown_MouseDown;

            //Ansicht
            this.mnuViewBack.Checked = this.HighlightErrors;
            this.UpdateFilter();

            // Kontext
            String strText = "Neues " + Version.Name + "-&Objekt zuweisen";
            this.mnuListCode.Text = strText;
            this.mnuDataCode.Text = strText;
            this.mnuTreeCode.Text = strText;
            strText = Version.Name + "-Sachdaten &entfernen";
            this.mnuListDataDel.Text = strText;
            this.mnuDataDel.Text = strText;
            this.mnuTreeDel.Text = strText;

            //Sonstiges
            this.pgProgress.Visible = false;
            // These keys must match the strings returned by GetParentPicture and GetPicForDef and
            // the keys used for row images.
            this.imgList.Images.Add("DWG", braraVia.Properties.Resources.icoDwg);
            this.imgList.Images.Add("Profile", braraVia.Properties.Resources.icoProfile);
            this.imgList.Images.Add("Unknown", braraVia.Properties.Resources.icoQuest);
            this.imgList.Images.Add("Error", braraVia.Properties.Resources.icoError);
            this.imgList.Images.Add("Folder", braraVia.Properties.Resources.icoFolderClosed);
            this.imgList.Images.Add("Polygon", braraVia.Properties.Resources.icoPolygon);
            this.imgList.Images.Add("Polyline", braraVia.Properties.Resources.icoLine);
            this.imgList.Images.Add("Point", braraVia.Properties.Resources.icoPoint);
            this.imgList.Images.Add("Geometry", braraVia.Properties.Resources.icoMultiClass);

            // Column order fixes the sub-item indices used throughout: 0 code through 21 identical
            // list. The column names double as the names of the column chooser items.
            ListView.ColumnHeaderCollection oCols = this.lstObjectList.Columns;
            oCols.Add("Code", "Schlüssel", 75);
            oCols.Add("Handle", "Handle", 50);
            oCols.Add("Ist", "Ist", 50);
            oCols.Add("Soll", "Soll", 50);
            oCols.Add("Typus", "Bezeichnung", 75);
            oCols.Add("Sonder", "Abweichende Gebietsbezeichnung", 75);
            oCols.Add("Length", "Länge", 60, HorizontalAlignment.Right, null);
            oCols.Add("Area", "Fläche", 60, HorizontalAlignment.Right, null);
            oCols.Add("Layout", "Bereich", 75);
            oCols.Add("Vertices", "Punkte", 50, HorizontalAlignment.Right, null);
            oCols.Add("Valid", "Polygon gültig", 75);
            oCols.Add("Layer", "Layer", 75);
            oCols.Add("Block", "Block", 75);
            oCols.Add("RxClass", "Objektart", 75);
            oCols.Add("Visible", "Sichtbar", 60, HorizontalAlignment.Center, null);
            oCols.Add("Profile", "Profil", 75);
            oCols.Add("IslType", "Inseltyp", 75);
            oCols.Add("IslArea", "Fläche m. Inseln", 60, HorizontalAlignment.Right, null);
            oCols.Add("IslCnt", "Inseln", 75, HorizontalAlignment.Right, null);
            oCols.Add("IdentCnt", "Ident. Flächen", 75, HorizontalAlignment.Right, null);
            oCols.Add("IslList", "Liste Inseln", 75);
            oCols.Add("IdentList", "Liste Ident. Flächen", 75);

            // Builds one chooser item per column, named after the column for the lookup in
            // ChangeColumnVisibleState.
            ToolStripItemCollection oMnus = mnuViewCol.DropDownItems;
            oMnus.Clear();
            foreach (ColumnHeader oCol in this.lstObjectList.Columns) {
                ToolStripMenuItem oMnu = new ToolStripMenuItem(oCol.Text);
                oMnu.Name = oCol.Name;
                oMnu.Click += new EventHandler(this.ChangeColumnVisibleState);
                oMnu.MouseDown += DropDown_MouseDown;
                oMnus.Add(oMnu);
            }
            this.mnuViewCol.DropDownOpening += new EventHandler(this.OnOpenListViewColumns);
            this.mnuViewCol.DropDown.Closing += DropDown_Closing;
            
            this.ApplyTheme();
        }

        /// <summary>
        /// Das MENU Bearbeiten wird geöffnet - der Status der Menüeinträge (angehakt) wird vor der Aktualisierung ermittelt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDown_Opening(object sender, CancelEventArgs e) {
            // Starts each opening with the flag cleared.
            this._PreventMnuClose = false;
        }

        /// <summary>
        /// Das MENU Bearbeiten wird geschlossen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e) {
            // Only closing caused by an item click is cancelled. Clicking outside or pressing
            // Escape still closes the menu.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked && this._PreventMnuClose == true) {
                e.Cancel = true;
            }
            this._PreventMnuClose = false;
        }

        /// <summary>
        /// Ein Linksklick auf einen Menüeintrag verhindert das Schließen des Menüs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropDown_MouseDown(object sender, MouseEventArgs e) {
            // A left mouse down on a registered item sets the flag before its Click, so the
            // following close is cancelled.
            if (e.Button == MouseButtons.Left) this._PreventMnuClose = true;
        }



    }
}
