/*
 * Shows a statistic of drawing objects as a tree of profiles and their definitions, next to a list
 * of the objects that match the selected node. AllOfSelectedNode picks the objects for the tree
 * selection, RebuildList narrows them by the active filter number, and ListViewAddItem turns each
 * into a row whose Tag holds its ObjectId. GetObject and RemoveObj read that Tag back, dropping
 * rows whose objects were erased, and rebuild the tree while list rebuilding is suppressed. Keys
 * F5, Delete and Return (in the search box) drive refresh, deletion and SelectHandle, which finds
 * a row by handle, selects it and zooms to it. The fields _SuppressRebuildList,
 * _SuppressRebuildTree, _HasChangedCodes, _ChangedCode, _LastFilter and _HasDeletedObjects carry
 * state between these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;

using braraVia.AutoCAD;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;

namespace braraVia.Forms {
  public partial class StatisticDetails : UserControl {

    /// <summary>
    /// Read from the palette on every access, so it follows whichever statistic the palette
    /// currently holds; it may be null, and AllOfSelectedNode then returns an empty collection.
    /// </summary>
    private Statistic Current {
      get {
        return StatisticPalette.CurrentStatistic;
      }
    }

    /// <summary>
    /// No node or the root "*" yields all objects; a top-level node indexes the objects by its Tag
    /// (the profile id); a child node indexes them by its parent's Tag plus its own Name (the
    /// definition code). The result is a new collection, so filtering it in RebuildList does not
    /// touch the statistic.
    /// </summary>
    private ScStatisticObjs AllOfSelectedNode() {
      var oRes = new ScStatisticObjs();
      TreeNode oParent;
      var oNode = treeStructure.SelectedNode;
      if (Current == null)
        oRes.Clear();
      else if (oNode == null || oNode.Name == "*")
        oRes.AddRange(Current.Objects);
      else if ((oParent = oNode.Parent) == null)
        oRes.AddRange(Current.Objects[oNode.Tag == null ? null : oNode.Tag.ToString()]);
      else
        oRes.AddRange(Current.Objects[oParent.Tag == null ? null : oParent.Tag.ToString(), oNode.Name]);
      return oRes;
    }

    /// <summary>
    /// Copies the rows into a separate list, so callers can remove rows from the ListView while
    /// walking the result; with isSelectedOnly and nothing selected, the list is empty.
    /// </summary>
    private List<ListViewItem> GetListItems(bool isSelectedOnly = false) {
      var aDoSelect = new List<ListViewItem>();
      ListViewItem oItem;
      if (isSelectedOnly)
        if (lstObjectList.SelectedItems.Count > 0)
          foreach (ListViewItem _ in lstObjectList.SelectedItems) {
            oItem = _;
            aDoSelect.Add(oItem);
          }
        else {}
      else if (lstObjectList.Items.Count > 0)
        foreach (ListViewItem _ in lstObjectList.Items) {
          oItem = _;
          aDoSelect.Add(oItem);
        }
      return aDoSelect;
    }

    /// <summary>
    /// combines the code and the type
    /// </summary>
    private string GetNameForDef(ScStatisticObjDef oDef) {
      // A null or empty code gives the type name alone.
      if (oDef.Code == null || oDef.Code == "")
        return oDef.Typus;
      else {
        // Bit 16 of the error code on a non-old definition switches the label to the profile name,
        // e.g. ErrorCode 17 gives 17 & 16 = 16, so "Code - ProfileName".
        if (!oDef.IsOld && ((int) oDef.ErrorCode & 16) == 16)
          return oDef.Code + " - " + oDef.ProfileName;
        else
          return oDef.Code + " - " + oDef.Typus;
      }
    }

    /// <summary>
    /// return the valid objectid or null
    /// </summary>
    /// <param name="oItem"></param>
    private object GetObject(ListViewItem oItem) {
      // A Tag that is not an ObjectId makes the cast throw, and the id stays Null, so the method
      // returns null without side effects; an id whose object is erased removes the row and sets
      // _HasDeletedObjects. A valid result comes back as a boxed ObjectId.
      object oDef = null;
      if (oItem.Tag != null) {
        var oId = ObjectId.Null;
        try {
          oId = (ObjectId) oItem.Tag;
        }
        catch {}
        if (oId != ObjectId.Null && !Objects.Erased(oId))
          oDef = oId;
        else if (oId != ObjectId.Null) {
          RemoveObj(oItem);
          _HasDeletedObjects = true;
        }
      }
      return oDef;
    }

    /// <summary>
    /// Image key for a profile node: a null id gives "Error", an empty id gives "Unknown", any
    /// other id gives "Profile".
    /// </summary>
    private string GetParentPicture(string strProf) {
      /* profile not in list of profiles */
      if (strProf == null)
        return "Error";
      /* no profile */
      else if (strProf == "")
        return "Unknown";
      else
        /* profile in list of profiles */
        return "Profile";
    }

    private string GetPicForDef(ScStatisticObjDef oDef) {
      // The checks run in order, so an empty code wins over invalidity; a null code does not equal
      // "" and falls through to the validity and geometry checks.
      if (oDef.Code == "") return "Error";
      else if (!oDef.IsValid) return "Unknown";
      else if (oDef.GeomDef == GeometryType.Polygon) return "Polygon";
      else if (oDef.GeomDef == GeometryType.Polyline) return "Polyline";
      else if (oDef.GeomDef == GeometryType.Point) return "Point";
      else if (oDef.GeomDef == GeometryType.Folder) return "Folder";
      else
        return "Unknown";
    }

    /// <summary>
    /// RebuildList sets the progress Maximum to the object count, so each call advances the bar by
    /// one step.
    /// </summary>
    private void ListViewAddItem(ScStatisticObj oObj) {
      if (pgProgress.Visible)
        pgProgress.Value += 1;
      var oNewItem = new ListViewItem(braraVia.Common.Convert.ToString(oObj.ScInfo.Code, false), oObj.TextImageKey);
      var oSub = oNewItem.SubItems;
      // The subitem order must match the column order; SelectHandle reads the handle from
      // SubItems[1], this one.
      oSub.Add(oObj.Geometry.Handle);                      // COL_HANDLE
      oSub.Add(oObj.TextGeomTypeIs);                       // COL_TYPISIST
      oSub.Add(oObj.TextGeomTypeHasToBe);                  // COL_TYPSOLLTE      
      oSub.Add(oObj.ScInfo.Typus);                         // COL_TYPUS          
      oSub.Add(oObj.Geometry.SpecialTypus);                // COL_SPTYPUS
      oSub.Add(oObj.TextLength);                           // COL_LENGTH
      oSub.Add(oObj.TextArea);                             // COL_AREA
      oSub.Add(oObj.Geometry.Layout);                      // COL_LAYOUT
      oSub.Add(oObj.TextNumberVertices);                   // COL_NUMVERT   
      oSub.Add(oObj.TextValidPolygon);                     // COL_VALIDPTY  
      oSub.Add(oObj.Geometry.Layer);                       // COL_LAYER         
      oSub.Add(oObj.TextBlockName);                        // COL_BLOCKNAME     
      oSub.Add(oObj.Geometry.ObjName);                     // COL_OBJNAME       
      oSub.Add(oObj.Geometry.TextVisible);                 // COL_VISIBLE     
      oSub.Add(oObj.ScInfo.ProfileName);                   // COL_PROFILE 
      oSub.Add(oObj.TextOvlType);                          // COL_OVLTYPE
      oSub.Add(oObj.TextAreaReal);                         // COL_AREAREAL
      oSub.Add(oObj.TextNumberIslands);                    // COL_NUMISLAND
      oSub.Add(oObj.TextNumberIdentical);                  // COL_NUMIDENT
      var oErr = oSub.Add(oObj.TextIslands);               // COL_ERROR
      // The error and identical subitems carry the tags 20 and 21, which set them apart from the
      // other subitems.
      oErr.Tag = 20;
      oErr = oSub.Add(oObj.TextIdentical);                 // COL_IDENT
      oErr.Tag = 21;
      /* now create the item and mark it, if it has some errors */
      oNewItem.Tag = oObj.Geometry.ObjectId;
      // The first matching condition picks the colour, so an invalid object that is also old is
      // shown in Salmon, not SeaShell.
      if (HighlightErrors) {
        if (!oObj.ScInfo.IsValid || !oObj.ValidTopology)
          oNewItem.BackColor = System.Drawing.Color.Salmon;
        else if (oObj.ScInfo.IsOld)
          oNewItem.BackColor = System.Drawing.Color.SeaShell;
        else if (oObj.IsNegativeArea)
          oNewItem.BackColor = System.Drawing.Color.Gold;
        else if (oObj.IsPolygon && !oObj.ValidPolygon)
          oNewItem.BackColor = System.Drawing.Color.Yellow;
      }
      lstObjectList.Items.Add(oNewItem);
    }

    /// <summary>
    /// 0x0100 is the Windows WM_KEYDOWN message, so only key presses are handled, not releases.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message oMsg, Keys keyData) {
      // pressing F5 in treeStructure or lstObjectList should refresh the statistic list
      if ((oMsg.HWnd == lstObjectList.Handle || oMsg.HWnd == treeStructure.Handle) && oMsg.Msg == 0x0100 && keyData == Keys.F5) {
        // F5 in the list only refills it; F5 in the tree rebuilds the tree but keeps the selected
        // node.
        if (oMsg.HWnd == lstObjectList.Handle)
          RebuildList();
        else
          RebuildTree(true);
        return true;
      }
      // pressing Del in lstStructure should try to delete the object
      else if (oMsg.HWnd == lstObjectList.Handle && oMsg.Msg == 0x0100 && keyData == Keys.Delete) {
        // Delete reuses the menu handler, passing the list as sender and no event args.
        mnuModDel_Click(lstObjectList, null);
        return true;
      }
      else if (_FocusOnSearch && oMsg.Msg == 0x0100 && keyData == Keys.Return) {
        SelectHandle();
        return true;
      }
      // Keys not handled here still refresh the status text before normal processing.
      UpdateStatus();
      return base.ProcessCmdKey(ref oMsg, keyData);
    }

    /// <summary>
    /// With doKeepSelection the old selection is recorded first: the root maps to "*"; a top-level
    /// node stores its name with a null child key; a child stores its parent's name and its own
    /// code.
    /// </summary>
    private void RebuildTree(bool doKeepSelection = false) {
      string strNewKey = "*";
      string strNewTyp;
      var strOldTyp = "";
      TreeNode oParent, oChild = default(TreeNode);
      if (doKeepSelection) {
        oChild = treeStructure.SelectedNode;
        if (oChild == null || oChild.Name == "*")
          strNewKey = "*";
        else if ((oParent = oChild.Parent) == null) {
          strOldTyp = oChild.Name;
          strNewKey = null;
        }
        else {
          strOldTyp = oParent.Name;
          strNewKey = oChild.Name;
          // Only when codes have not changed is _SuppressRebuildList raised for a child selection;
          // it is lowered again at the end of the method.
          if (!_HasChangedCodes)
            _SuppressRebuildList = doKeepSelection;
        }
      }
      // The tree is rebuilt from scratch: the root keyed "*", one node per used profile keyed by
      // its id (also stored in Tag and Name for AllOfSelectedNode), and one child per definition
      // keyed by its code.
      treeStructure.Nodes.Clear();
      /* profildefinition einlesen */
      var oRoot = treeStructure.Nodes.Add("*", "Alle", "DWG", "DWG");
      if (Current != null)
      foreach (var oProfile in Current.UsedProfiles) {
        strNewTyp = GetParentPicture(oProfile.Id);
        oChild = treeStructure.Nodes.Add(oProfile.Id, oProfile.Name, strNewTyp, strNewTyp);
        oChild.Tag = oProfile.Id;
        oChild.Name = oProfile.Id;
        foreach (var oDefinition in Current.UsedDefinitions[oProfile.Id]) {
          strNewTyp = GetPicForDef(oDefinition);
          oChild.Nodes.Add(oDefinition.Code, GetNameForDef(oDefinition), strNewTyp, strNewTyp);
        }
      }
      /* Strukturbaum anzeigen */
      if (!doKeepSelection || strNewKey == "*" || (strNewKey == null && strOldTyp == null && !_HasChangedCodes))
        treeStructure.SelectedNode = oRoot;
      else if (strNewKey == null && strOldTyp == null && _HasChangedCodes && _ChangedCode[0] != null && _ChangedCode[1] != null && (oParent = treeStructure.Nodes[_ChangedCode[0]]) != null && (oChild = oParent.Nodes[_ChangedCode[1]]) != null)
        treeStructure.SelectedNode = oChild;
      else if (strOldTyp != null && strNewKey == null && (oParent = treeStructure.Nodes[strOldTyp]) != null)
        treeStructure.SelectedNode = oParent;
      else if (strOldTyp != null && strNewKey != null && (oParent = treeStructure.Nodes[strOldTyp]) != null && (oChild = oParent.Nodes[strNewKey]) != null)
        treeStructure.SelectedNode = oChild;
      else if (!_HasChangedCodes && strOldTyp != null && (oParent = treeStructure.Nodes[strOldTyp]) != null)
        treeStructure.SelectedNode = oParent;
      else if (_HasChangedCodes && _ChangedCode[0] != null && _ChangedCode[1] != null && (oParent = treeStructure.Nodes[_ChangedCode[0]]) != null && (oChild = oParent.Nodes[_ChangedCode[1]]) != null)
        treeStructure.SelectedNode = oChild;
      else
        treeStructure.SelectedNode = oRoot;
      // By now the selection is restored, trying in turn the root, the node named by _ChangedCode
      // when codes changed, the old profile or definition node by key, and finally the root; the
      // flag is cleared only after that assignment.
      _SuppressRebuildList = false;
    }

    /// <summary>
    /// Each filter removes the objects that do not show the named fault, e.g. filter 1 keeps only
    /// invalid objects, filter 3 keeps objects outside the "Model" layout, and any unlisted number
    /// keeps them all.
    /// </summary>
    private void RebuildList() {
      var aFindObj = AllOfSelectedNode();
      switch (_LastFilter) {
      // valid
      case 1:
        aFindObj.RemoveAll(oStObj => oStObj.ScInfo.IsValid);
        break;
      // old
      case 2:
        aFindObj.RemoveAll(oStObj => !oStObj.ScInfo.IsOld);
        break;
      // floating
      case 3:
        aFindObj.RemoveAll(oStObj => oStObj.Geometry.Layout == "Model");
        break;
      // invalid topology
      case 4:
        aFindObj.RemoveAll(oStObj => oStObj.ValidTopology);
        break;
      // open polygons
      case 5:
        aFindObj.RemoveAll(oStObj => !oStObj.IsOpenPolygon);
        break;
      // open profile
      case 6:
        aFindObj.RemoveAll(oStObj => oStObj.Geometry.Type != GeometryType.Folder);
        break;
      // 2 vertex polygon
      case 7:
        aFindObj.RemoveAll(oStObj => !oStObj.IsTwoVertexPolygon);
        break;
      // small object
      case 8:
        aFindObj.RemoveAll(oStObj => !oStObj.IsTooSmall);
        break;
      // short object
      case 9:
        aFindObj.RemoveAll(oStObj => !oStObj.IsTooShort);
        break;
      // identical
      case 10:
        aFindObj.RemoveAll(oStObj => !oStObj.HasIdenticWitouthOverlay);
        break;
      case 11:
        aFindObj.RemoveAll(oStObj => !oStObj.HasPolygonErrors);
        break;
      } // switch
      lstObjectList.Items.Clear();
      if (aFindObj.Count > 0) {
        txtInfo.Text = "Ich fülle die Liste...";
        pgProgress.Visible = true;
        pgProgress.Value = 0;
        pgProgress.Maximum = aFindObj.Count;
        // The status bar is refreshed so the progress text and bar appear before the row-filling
        // loop starts.
        statusBar.Refresh();
        aFindObj.ForEach(ListViewAddItem);
        pgProgress.Visible = false;
      } // if
      UpdateStatus();
    } // RebuildList

    /// <summary>
    /// attention, this is the only way to remove items from the ListView
    /// </summary>
    /// <param name="oItem"></param>
    private void RemoveObj(ListViewItem oItem) {
      // The object leaves the statistic first and the row second; the tree needs no direct edit
      // because it is rebuilt from the statistic.
      var oId = (ObjectId) oItem.Tag;
      /* remove the item from statistic, we do not have to revome it from tree */
      Current.Remove(oId, null);
      lstObjectList.Items.Remove(oItem);
      // The tree is rebuilt keeping its selection, with list rebuilding suppressed so the list is
      // not refilled; while _SuppressRebuildTree is set, tree and status are left unchanged.
      if (!_SuppressRebuildTree) {
        _SuppressRebuildList = true;
        RebuildTree(true);
        _SuppressRebuildList = false;
        UpdateStatus();
      } // if
      AcadApp.SetFocusToAutoCAD();
    }

    /// <summary>
    /// scroll down until the first selected element is shown
    /// </summary>
    private void ScrollToSelected() {
      var itemCount = lstObjectList.Items.Count;
      /* only if we have a selection */
      if (itemCount > 0 && lstObjectList.SelectedItems.Count > 0) {
        var selected = lstObjectList.SelectedIndices;
        // minIndex starts at itemCount as a "nothing found" value; selected indices 7 and 3 give
        // 3, and that row is scrolled into view.
        var minIndex = itemCount;
        foreach (int indicesItem in selected)
          if (indicesItem < minIndex)
            minIndex = indicesItem;
        /* if we know the first selected element, scroll to it */
        if (minIndex < itemCount)
          lstObjectList.Items[minIndex].EnsureVisible();
      }
    }

    private void SelectHandle() {
      // Handles are compared trimmed and upper-cased; an empty search does nothing.
      var strHandle = edtSearch.Text.Trim().ToUpper();
      if (strHandle != "") {
        // The handle is looked up in the whole statistic first, so a missing object and an object
        // hidden by the filter give different messages.
        var oItem = (from ScStatisticObj oObj in Current.Objects where oObj.Geometry.Handle == strHandle select oObj).FirstOrDefault();
        if (oItem != null) {
          var lItem = (from ListViewItem _ in lstObjectList.Items where _.SubItems[1].Text == oItem.Geometry.Handle select _).FirstOrDefault();
          if (lItem != null) {
            // Exactly the found row is selected and all others are cleared, then the list gets
            // focus and scrolls to it.
            foreach (ListViewItem _ in lstObjectList.Items)
              if (_ == lItem)
                lItem.Selected = true;
              else
                _.Selected = false;
            lstObjectList.Select();
            ScrollToSelected();
            UpdateStatus();
          }
          else
            MsgBox.ShowHint("Das Objekt mit dem angegebenen Handle wird in der aktuellen Liste nicht angezeigt, " + ScProduct.ScUserName + "!\n" + "Ich kann es nur in der Liste hervorheben, wenn Sie einen anderen Filter aktivieren, z.B. in der Baumstruktur den Eintrag \"Alle\" und \nin der Liste der Filter \"Alle anzeigen\"", "");
          Object oId;
          // GetObject may remove the row if its object was erased, and then no zoom happens;
          // otherwise the view zooms to the object with factor 1.3.
          if (lItem != null && ((oId = GetObject(lItem)) != null))
            braraVia.AutoCAD.View.ZoomToObj((ObjectId) oId, 1.3, true);
        }
        else
          MsgBox.ShowError("In der aktuellen Statistik gibt es kein Objekt mit dem angegebenen Handle, " + ScProduct.ScUserName + "!", "");
      }
    }
  }
}
