/*
 * Lets the user pick a material from the drawing or create a new one from a JPEG or PNG image.
 * Each row shows a 50-pixel thumbnail beside the material's name and source file. On load,
 * ReadMaterials fills the owner-drawn MaterialListBox from Materials.GetMaterials, leaving out
 * BYBLOCK, BYLAYER and GLOBAL, and sorts it. OnAddImage creates a material, then inserts and
 * selects it in place. Double-clicking a selected row closes the dialog with OK, and callers read
 * SelectedItem afterward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using braraVia.AutoCAD;
using Bricscad.Windows;
using braraVia.Common;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using braraVia.SelraTix;
using Image = System.Drawing.Image;
using OpenFileDialog = Bricscad.Windows.OpenFileDialog;

namespace braraVia.Forms
{
  public partial class ScMaterialsDialog : StdModal
  {
    public ScMaterialsDialog()
    {
      InitializeComponent();
    }

    public void ReadMaterials()
    {
      string[] arrDefault = { "BYBLOCK", "BYLAYER", "GLOBAL" };
      MaterialList.Items.Clear();
      // Names are upper-cased before the check, so "ByLayer" is filtered as well.
      IEnumerable<MappingInfo> arrMats = Materials.GetMaterials(null).Where(oData => !arrDefault.Contains(oData.Name.ToUpper()));
      object[] arrItems = arrMats.Cast<object>().ToArray();
      MaterialList.Items.AddRange(arrItems);
      MaterialList.SortItems();
    }

    public void SelectItem(MappingInfo oInfo)
    {
      MaterialList.SelectedItem = oInfo;
    }

    public ListBox.ObjectCollection Items
    {
      get { return MaterialList.Items; }
    }

    public object SelectedItem
    {
      get { return MaterialList.SelectedItem; }
    }

    private void OnInitialize(object sender, EventArgs e)
    {
      ReadMaterials();
    }

    private void OnDblClicked(object sender, EventArgs e)
    {
      // A double-click with nothing selected leaves the dialog open.
      if (MaterialList.SelectedItem != null)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    private void OnAddImage(object sender, EventArgs e)
    {
      OpenFileDialog.OpenFileDialogFlags flags = OpenFileDialog.OpenFileDialogFlags.DefaultIsFolder;
      OpenFileDialog oDlg = new OpenFileDialog("Bild für Fassade wählen", String.Empty, "jpg;png;", "JPEG;PNG", flags);
      if (oDlg.ShowDialog() == DialogResult.OK)
      {
        ImageData oImg = new ImageData(oDlg.Filename);
        // The proposed name is the image's file name; a null or empty answer ends the command
        // without changes.
        string sName = TextInput.GetText("Neues Material", "Materialname: ", oImg.Filename, "", false);
        if (String.IsNullOrEmpty(sName)) return;

        IEnumerable<string> arrMatNames = Materials.GetMaterials(null).Select(oMat => oMat.Name.ToUpper());
        // The duplicate check ignores case, like the filter in ReadMaterials and the sort order.
        if (!arrMatNames.Contains(sName.ToUpper()))
        {
          ObjectId oMatId = Materials.Create(sName, oImg, Projection.Planar);
          // ObjectId.Null is how Materials.Create reports failure; the else branch warns the user.
          if (oMatId != ObjectId.Null)
          {
            // The new entry is added directly, so the materials are not read again.
            MappingInfo oInfo = new MappingInfo(sName, oDlg.Filename, oMatId);
            MaterialList.Items.Add(oInfo);
            MaterialList.SortItems();
            MaterialList.SelectedItem = oInfo;
          }
          else MessageBox.Show("Ich konnte das Material \"" + sName + "\" nicht anlegen, " + ScProduct.ScUserName + "!",
                               "Neues Material", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else MessageBox.Show("Es existiert bereits ein Material mit dem Namen \"" + sName + "\", " + ScProduct.ScUserName + "!",
                             "Neues Material", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }
  }

  public class MaterialListBox : ListBox
  {
    public void SortItems()
    {
      // Items.Clear drops the selection, so it is saved here and set again after refilling.
      object oSelected = this.SelectedItem;
      List<MappingInfo> arrItems = new List<MappingInfo>();
      arrItems.AddRange(Items.Cast<MappingInfo>());
      // The sort ignores case, so "beton" comes before "Holz", although ordinal order would put
      // "Holz" first.
      arrItems.Sort((o1, o2) => o1.Name.ToUpper().CompareTo(o2.Name.ToUpper()));
      Items.Clear();
      Items.AddRange(arrItems.Cast<object>().ToArray());
      if (oSelected != null)
        this.SelectedItem = oSelected;
    }

    #region images cache

    private void ClearCache()
    {
      // The entries are copied first because removing keys while enumerating the dictionary would
      // throw.
      List<KeyValuePair<MappingInfo, Image>> arrPairs = images.ToList();
      foreach (KeyValuePair<MappingInfo, Image> oPair in arrPairs)
      {
        images.Remove(oPair.Key);
        oPair.Value.Dispose();
      }
    }

    protected override void Dispose(bool disposing)
    {
      ClearCache();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Thumbnails are built on first draw and kept until the control is disposed, even for items
    /// removed from the list.
    /// </summary>
    private Dictionary<MappingInfo, Image> images = new Dictionary<MappingInfo, Image>();

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      object oItem = null;
      // Index is -1 when there is nothing to draw, and then only the background and focus frame
      // are painted.
      if ((Items.Count > 0) && (e.Index >= 0))
        oItem = Items[e.Index];
      if ((oItem != null) && (oItem is MappingInfo))
      {
        MappingInfo oInfo = (MappingInfo)oItem;
        Font oBold = new Font(e.Font, FontStyle.Bold);
        e.DrawBackground();
        // Text starts 60 px in to clear the 50 px thumbnail; the second line is 25 px lower,
        // within the 50 px ItemHeight.
        e.Graphics.DrawString(oInfo.Name, oBold, new SolidBrush(e.ForeColor), new PointF(e.Bounds.Left + 60, e.Bounds.Top + 2));
        e.Graphics.DrawString(oInfo.SourceFile, e.Font, new SolidBrush(e.ForeColor), new PointF(e.Bounds.Left + 60, e.Bounds.Top + 25 + 2));

        Image oImage = null;
        if (images.ContainsKey(oInfo))
          oImage = images[oInfo];
        else
        {
          // The full-size image is disposed after scaling; only the scaled copy is cached.
          using (Image oOriginal = oInfo.GetImage())
          {
            oImage = ImageFile.ScaleProportionally(oOriginal, 50, 50);
            images.Add(oInfo, oImage);
          }
        }
        // The cached image is drawn into a 50×50 square at the row's left edge.
        e.Graphics.DrawImage(oImage, e.Bounds.X, e.Bounds.Top, 50, 50);
        e.DrawFocusRectangle();
      }
      else
      {
        e.DrawBackground();
        e.DrawFocusRectangle();
      }
    }

    #endregion
  }
}
