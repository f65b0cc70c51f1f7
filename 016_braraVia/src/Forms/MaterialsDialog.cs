/*
 * Lets the user pick an AutoCAD material from an owner-drawn list that shows each material's name,
 * source file and a thumbnail, or add a new material made from a JPEG or PNG image. ReadMaterials
 * fills the list from the drawing's materials, leaves out BYBLOCK, BYLAYER and GLOBAL, and sorts
 * the rest by name. SelectItem may be called before the dialog is shown, and the name it stores is
 * matched again after Load rereads the list. The list box keeps one scaled thumbnail per item and
 * disposes of all of them when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;



namespace braraVia.Forms
{
	public class ScMaterialsDialog : StdModal
	{
		#region Members

		private MaterialListBox MaterialList;
		private Button pbAdd;
		/// <summary>
		/// Null means no preselection; it is set by SelectItem and read in OnInitialize.
		/// </summary>
		private string _SelectedName = null;

		public System.Windows.Forms.ListBox.ObjectCollection Items { get { return MaterialList.Items; } }

        public object SelectedItem { get { return MaterialList.SelectedItem; } }

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Initializing

		public ScMaterialsDialog() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The list is cleared first, so calling this more than once never duplicates entries.
		/// </summary>
		public void ReadMaterials()
		{
			string[] arrDefault = { "BYBLOCK", "BYLAYER", "GLOBAL" }; // avoid error caused by materials not found for: { "BYBLOCK", "BYLAYER", "GLOBAL" }
			MaterialList.Items.Clear();

			// ToUpper makes the exclusion case-insensitive; for example, "ByLayer" becomes
			// "BYLAYER" and is dropped.
			IEnumerable<braraVia.AutoCAD.MappingInfo> qry = braraVia.AutoCAD.Materials.GetMaterials().Where(oData => !arrDefault.Contains(oData.Name.ToUpper()));

			MaterialList.Items.AddRange(qry.Cast<object>().ToArray());

			MaterialList.SortItems();
		}

		public void SelectItem(braraVia.AutoCAD.MappingInfo oInfo)
		{
			// The name is kept, because Load reads the materials again.
			_SelectedName = oInfo.Name;
			MaterialList.SelectedItem = oInfo;
		}

		#endregion

		#region ItemEvents

		private void OnInitialize(object sender, EventArgs e)
		{
			ReadMaterials();
			// FirstOrDefault gives null if no item has exactly that name (the match is
			// case-sensitive), and the list is then left with nothing selected.
			if (_SelectedName != null)
				MaterialList.SelectedItem = MaterialList.Items.Cast<braraVia.AutoCAD.MappingInfo>().FirstOrDefault(oData => oData.Name == _SelectedName);
		}

		/// <summary>
		/// A double-click only closes the dialog with OK when an item is selected.
		/// </summary>
		private void OnDblClicked(object sender, EventArgs e)
		{
			if (MaterialList.SelectedItem != null)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Asks for an image file, then for a material name that defaults to the image's file name.
		/// </summary>
		private void OnAddImage(object sender, EventArgs e)
		{
			string sTitle = "Bild für Fassade wählen";
			const string sFilter = "jpg;png;";
			const string sFilterDesc = "JPEG;PNG";

			Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags iFlags = Autodesk.AutoCAD.Windows.OpenFileDialog.OpenFileDialogFlags.DefaultIsFolder;
			Autodesk.AutoCAD.Windows.OpenFileDialog oOpenDialog = new Autodesk.AutoCAD.Windows.OpenFileDialog(sTitle, string.Empty, sFilter, sFilterDesc, iFlags);

			if (oOpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				var oImageData = new braraVia.Common.ImageData(oOpenDialog.Filename);
				string sName = TextInput.GetText("Neues Material", "Materialname: ", oImageData.Filename);
				// A cancelled or empty name ends here without a message.
				if (string.IsNullOrEmpty(sName)) return;

				// test name already exists
				if (!AutoCAD.Materials.GetMaterials().Select(oMat => oMat.Name.ToUpper()).Contains(sName.ToUpper()))
				{
					// Reached only when no material matches the name case-insensitively; the check
					// runs against the unfiltered materials, so "global" is refused too. A Null id
					// means creation failed.
					var oMatId = braraVia.AutoCAD.Materials.Create(sName, oImageData, Autodesk.AutoCAD.GraphicsInterface.Projection.Planar);
					if (oMatId != Autodesk.AutoCAD.DatabaseServices.ObjectId.Null)
					{
						var oInfo = new braraVia.AutoCAD.MappingInfo(sName, oOpenDialog.Filename, oMatId);
						// The new item is added, re-sorted and selected, so it is the chosen entry
						// when the user accepts.
						MaterialList.Items.Add(oInfo);
						MaterialList.SortItems();
						MaterialList.SelectedItem = oInfo;
					}
					else
					{
						MessageBox.Show("Ich konnte das Material \"" + sName + "\" nicht anlegen, " + SelraTix.ScProduct.ScUserName + "!", "Neues Material", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				else
				{
					MessageBox.Show("Es existiert bereits ein Material mit dem Namen \"" + sName + "\", " + SelraTix.ScProduct.ScUserName + "!", "Neues Material", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.MaterialList = new braraVia.Forms.MaterialListBox();
			this.pbAdd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pbHelp
			// 
			this.pbHelp.Location = new System.Drawing.Point(416, 238);
			// 
			// pbCancel
			// 
			this.pbCancel.Location = new System.Drawing.Point(322, 238);
			// 
			// pbAccept
			// 
			this.pbAccept.Location = new System.Drawing.Point(228, 238);
			// 
			// MaterialList
			// 
			this.MaterialList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.MaterialList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.MaterialList.IntegralHeight = false;
			this.MaterialList.ItemHeight = 50;
			this.MaterialList.Location = new System.Drawing.Point(12, 12);
			this.MaterialList.Name = "MaterialList";
			this.MaterialList.ScrollAlwaysVisible = true;
			this.MaterialList.Size = new System.Drawing.Size(492, 220);
			this.MaterialList.TabIndex = 3;
			this.MaterialList.DoubleClick += new System.EventHandler(this.OnDblClicked);
			// 
			// pbAdd
			// 
			this.pbAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbAdd.Location = new System.Drawing.Point(12, 238);
			this.pbAdd.Name = "pbAdd";
			this.pbAdd.Size = new System.Drawing.Size(119, 24);
			this.pbAdd.TabIndex = 4;
			this.pbAdd.Text = "Hinzufügen";
			this.pbAdd.UseVisualStyleBackColor = true;
			this.pbAdd.Click += new System.EventHandler(this.OnAddImage);
			// 
			// ScMaterialsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(516, 274);
			this.Controls.Add(this.pbAdd);
			this.Controls.Add(this.MaterialList);
			this.Name = "ScMaterialsDialog";
			this.Text = "Material wählen";
			this.Load += new System.EventHandler(this.OnInitialize);
			this.Controls.SetChildIndex(this.pbHelp, 0);
			this.Controls.SetChildIndex(this.pbCancel, 0);
			this.Controls.SetChildIndex(this.pbAccept, 0);
			this.Controls.SetChildIndex(this.MaterialList, 0);
			this.Controls.SetChildIndex(this.pbAdd, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Listbox für die AutoCAD-Materialien
	/// </summary>
	public class MaterialListBox : ListBox
	{
		#region Stuff

		/// <summary>
		/// Thumbnails cached per item; entries are added in OnDrawItem and freed only in
		/// ClearCache, so lookups depend on MappingInfo's equality.
		/// </summary>
		private Dictionary<AutoCAD.MappingInfo, System.Drawing.Image> images = new Dictionary<AutoCAD.MappingInfo, System.Drawing.Image>();

		#endregion

		#region ItemHandling

		/// <summary>
		/// Rebuilds Items in case-insensitive name order by clearing and re-adding them, then tries
		/// to restore the previous SelectedValue.
		/// </summary>
		public void SortItems()
		{
			object oSelectedValue = this.SelectedValue;

			List<braraVia.AutoCAD.MappingInfo> oSortedList = new List<AutoCAD.MappingInfo>();
			oSortedList.AddRange(this.Items.Cast<braraVia.AutoCAD.MappingInfo>());
			oSortedList.Sort((o1, o2) =>
			{
				return o1.Name.ToUpper().CompareTo(o2.Name.ToUpper());
			}
			);

			this.Items.Clear();
			this.Items.AddRange(oSortedList.Cast<object>().ToArray());
			if (oSelectedValue != null) this.SelectedValue = oSelectedValue;
		}
		/// <summary>
		/// Iterates over a copy because removing entries from a Dictionary while enumerating it
		/// throws.
		/// </summary>
		private void ClearCache()
		{
			List<KeyValuePair<AutoCAD.MappingInfo, System.Drawing.Image>> items = images.ToList(); // copy of enumeration for removal purposes
			foreach (KeyValuePair<AutoCAD.MappingInfo, System.Drawing.Image> kvp in items)
			{
				images.Remove(kvp.Key);
				kvp.Value.Dispose();
			}
		}

		#endregion

		#region PoD

		protected override void Dispose(bool disposing)
		{
			ClearCache();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Each row holds a 50-pixel thumbnail at the left, the bold name at x+60, and the source
		/// file 25 pixels lower. An index of -1 or an empty list draws only the background and
		/// focus.
		/// </summary>
		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
		{
			object oItem = null;

			if (Items.Count > 0 && e.Index >= 0) oItem = Items[e.Index];

			if (oItem != null && oItem is AutoCAD.MappingInfo)
			{
				braraVia.AutoCAD.MappingInfo oInfo = (AutoCAD.MappingInfo)oItem;
				System.Drawing.Font drawFont = new System.Drawing.Font(e.Font, System.Drawing.FontStyle.Bold);
				// Draw the background of the ListBox control for each item.
				e.DrawBackground();
				// Draw the current item text
				e.Graphics.DrawString(oInfo.Name, drawFont, new System.Drawing.SolidBrush(e.ForeColor),
					new System.Drawing.PointF(e.Bounds.Left + 60, e.Bounds.Top + 2));
				e.Graphics.DrawString(oInfo.SourceFile, e.Font, new System.Drawing.SolidBrush(e.ForeColor),
					new System.Drawing.PointF(e.Bounds.Left + 60, e.Bounds.Top + 25 + 2));

				System.Drawing.Image oImagedata = null;

				// On an item's first draw, its image is loaded, scaled to fit 50x50 and cached;
				// the using block disposes of the original, so only the scaled copy is kept.
				if (images.ContainsKey(oInfo)) oImagedata = images[oInfo];
				else
				{
					using (System.Drawing.Image oImage = oInfo.GetImage())
					{
						oImagedata = braraVia.Common.ImageFile.ScaleProportionally(oImage, 50, 50);
						images.Add(oInfo, oImagedata);
					}
				}

				e.Graphics.DrawImage(oImagedata, e.Bounds.X, e.Bounds.Top, 50, 50);
				// If the ListBox has focus, draw a focus rectangle around the selected item.
				e.DrawFocusRectangle();
			}
			else
			{
				// Draw the background of the ListBox control for each item.
				e.DrawBackground();
				// If the ListBox has focus, draw a focus rectangle around the selected item.
				e.DrawFocusRectangle();
			}
		}

		#endregion
	}
}
