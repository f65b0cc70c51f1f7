/*
 * Shows a dialog that lists the projects from the project database and deletes the ones the user
 * selects after a yes/no prompt. The constructor loads the GRUPPEN_PROJEKTE data into DbProjekte,
 * builds the columns and then one row per record. Each row's Tag holds its PROJEKT_ID. The
 * selection and OK handlers use that ID against the PROJEKTE table, each opening a new JALVOVO
 * that replaces SQLDB. OK always closes with DialogResult.OK, whether or not anything was deleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using SCStandard;
using System.IO.Compression;

 
namespace SCDialogs
{
	/// <summary>
	/// Dialog zum Löschen eines oder mehrerer Projekte.
	/// </summary>
	public class dlgProjectDelete : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Datenbankinstanz der Projektdatenbank
		/// </summary>
		private SelveDor.JALVOVO m_SQLDB;

		/// <summary>
		/// Filled by InitDB. BuildListViewItems reads only Tables[0], so this must be set before
		/// the rows are built.
		/// </summary>
		private System.Data.DataSet m_DbProjekte;

		private System.Windows.Forms.GroupBox groupBoxProjektliste;
		private System.Windows.Forms.RadioButton radioButtonListe;
		private System.Windows.Forms.RadioButton radioButtonSymbole;
		private System.Windows.Forms.ListView listViewProjektliste;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox groupBoxInfo;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		#region Properties

		/// <summary>
		/// Property für die Datenbankinstanz der Projektdatenbank
		/// </summary>
		public SelveDor.JALVOVO SQLDB
		{
			get
			{
				return m_SQLDB;
			}
			set
			{
				m_SQLDB = value;
			}
		}

		public System.Data.DataSet  DbProjekte
		{
			get
			{
				return m_DbProjekte;
			}
			set
			{
				m_DbProjekte = value;
			}
		}

		#endregion

		#region Konstruktor etc.

		public dlgProjectDelete()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run before BuildListViewItems, otherwise DbProjekte is still null when the rows
			// are read.
			InitDB();
			BuildListViewColumns();
			listViewProjektliste.View = View.Details;

			BuildListViewItems();

			// The list holds a single image, which every item uses through ImageIndex 0.
			ImageList images = new ImageList();
			images.Images.Add(new Bitmap(this.GetType(),"projectclosed.png"));
			listViewProjektliste.SmallImageList = images;
			listViewProjektliste.LargeImageList = images;

			// Setting Checked raises CheckedChanged, so CheckListViewView runs and keeps the
			// Details view.
			radioButtonListe.Checked = true;
			labelInfo.Text = "Bitte wählen Sie ein oder mehrere Projekte zum Löschen aus!";
		}

		private void InitDB()
		{
			// This GRUPPEN_PROJEKTE instance is used only for the initial load. The handlers later
			// overwrite SQLDB with instances for the PROJEKTE table.
			SQLDB = new SelveDor.JALVOVO(Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte"), "GRUPPEN_PROJEKTE");
			DbProjekte = SQLDB.GetData("*");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Control-Handler

		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckListViewView();
		}

		private void radioButtonListe_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckListViewView();
		}

		/// <summary>
		/// The two checks are independent, so if neither button is checked the current view stays
		/// unchanged.
		/// </summary>
		private void CheckListViewView()
		{
			if (radioButtonListe.Checked)
				listViewProjektliste.View = View.Details;
			if (radioButtonSymbole.Checked)
				listViewProjektliste.View = View.List;
		}

		/// <summary>
		/// Listview-Spalten
		/// </summary>
		private void BuildListViewColumns()
		{
			//Projektname
			var column = new ColumnHeader { Text = "Projektname", Width = 75 };
			listViewProjektliste.Columns.Add(column);

			//Projektgruppe
			column = new ColumnHeader { Text = "Projektgruppe", Width = 75 };
			listViewProjektliste.Columns.Add(column);

			//Verzeichnis
			column = new ColumnHeader { Text = "Verzeichnis für Planung", Width = 95 };
			listViewProjektliste.Columns.Add(column);

			//Bearbeiter
			column = new ColumnHeader { Text = "Bearbeiter", Width = 55};
			listViewProjektliste.Columns.Add(column);

		}
        
		private void BuildListViewItems()
		{

			listViewProjektliste.Items.Clear();

			if (DbProjekte.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow row in DbProjekte.Tables[0].Rows)
				{
					var item = new ListViewItem { Text = (string)row["PROJEKTNAME"] };
					// A DBNull group name turns into "" through ToString, so the cast is reached
					// only for non-empty values.
					item.SubItems.Add(row["GRUPPENNAME"].ToString() == ""? "" : (string)row["GRUPPENNAME"]);
					item.SubItems.Add(row["ZEICHNUNGSPFAD"].ToString());
					item.SubItems.Add(row["BEARBEITER"].ToString());
					// This fifth value has no matching column, so the Details view does not show
					// it; labelInfo loads INFO from the database instead.
					item.SubItems.Add(row["INFO"].ToString());
					// The raw PROJEKT_ID object is stored here. button1_Click joins its ToString
					// into the delete command, and the selection handler uses it in its ID filter.
					item.Tag = row["PROJEKT_ID"];
					item.ImageIndex = 0;

					listViewProjektliste.Items.Add(item);
					// Both resizes run again after each row is added, not once after the loop.
					listViewProjektliste.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
					listViewProjektliste.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				}
			}
		}

        
		#endregion

		#region Designer code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProjectDelete));
			this.groupBoxProjektliste = new System.Windows.Forms.GroupBox();
			this.radioButtonListe = new System.Windows.Forms.RadioButton();
			this.radioButtonSymbole = new System.Windows.Forms.RadioButton();
			this.listViewProjektliste = new System.Windows.Forms.ListView();
			this.groupBoxInfo = new System.Windows.Forms.GroupBox();
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxProjektliste.SuspendLayout();
			this.groupBoxInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxProjektliste
			// 
			this.groupBoxProjektliste.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxProjektliste.Controls.Add(this.radioButtonListe);
			this.groupBoxProjektliste.Controls.Add(this.radioButtonSymbole);
			this.groupBoxProjektliste.Controls.Add(this.listViewProjektliste);
			this.groupBoxProjektliste.Location = new System.Drawing.Point(12, 12);
			this.groupBoxProjektliste.Name = "groupBoxProjektliste";
			this.groupBoxProjektliste.Size = new System.Drawing.Size(520, 244);
			this.groupBoxProjektliste.TabIndex = 0;
			this.groupBoxProjektliste.TabStop = false;
			this.groupBoxProjektliste.Text = "Projektliste";
			// 
			// radioButtonListe
			// 
			this.radioButtonListe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonListe.AutoSize = true;
			this.radioButtonListe.Location = new System.Drawing.Point(6, 214);
			this.radioButtonListe.Name = "radioButtonListe";
			this.radioButtonListe.Size = new System.Drawing.Size(47, 17);
			this.radioButtonListe.TabIndex = 1;
			this.radioButtonListe.TabStop = true;
			this.radioButtonListe.Text = "Liste";
			this.radioButtonListe.UseVisualStyleBackColor = true;
			this.radioButtonListe.CheckedChanged += new System.EventHandler(this.radioButtonListe_CheckedChanged);
			// 
			// radioButtonSymbole
			// 
			this.radioButtonSymbole.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonSymbole.AutoSize = true;
			this.radioButtonSymbole.Location = new System.Drawing.Point(89, 214);
			this.radioButtonSymbole.Name = "radioButtonSymbole";
			this.radioButtonSymbole.Size = new System.Drawing.Size(65, 17);
			this.radioButtonSymbole.TabIndex = 2;
			this.radioButtonSymbole.TabStop = true;
			this.radioButtonSymbole.Text = "Symbole";
			this.radioButtonSymbole.UseVisualStyleBackColor = true;
			this.radioButtonSymbole.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// listViewProjektliste
			// 
			this.listViewProjektliste.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewProjektliste.FullRowSelect = true;
			this.listViewProjektliste.GridLines = true;
			this.listViewProjektliste.HideSelection = false;
			this.listViewProjektliste.Location = new System.Drawing.Point(6, 19);
			this.listViewProjektliste.Name = "listViewProjektliste";
			this.listViewProjektliste.Size = new System.Drawing.Size(508, 189);
			this.listViewProjektliste.TabIndex = 0;
			this.toolTip1.SetToolTip(this.listViewProjektliste, "Liste aller Projekte");
			this.listViewProjektliste.UseCompatibleStateImageBehavior = false;
			this.listViewProjektliste.SelectedIndexChanged += new System.EventHandler(this.listViewProjektliste_SelectedIndexChanged);
			// 
			// groupBoxInfo
			// 
			this.groupBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxInfo.Controls.Add(this.labelInfo);
			this.groupBoxInfo.Location = new System.Drawing.Point(12, 268);
			this.groupBoxInfo.Name = "groupBoxInfo";
			this.groupBoxInfo.Size = new System.Drawing.Size(520, 100);
			this.groupBoxInfo.TabIndex = 1;
			this.groupBoxInfo.TabStop = false;
			this.groupBoxInfo.Text = "Information";
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(6, 18);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(508, 71);
			this.labelInfo.TabIndex = 0;
			this.labelInfo.Text = "label1";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(367, 379);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 32);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "&OK";
			this.toolTip1.SetToolTip(this.buttonOK, "Markierte Projekte löschen");
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.button1_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(457, 379);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 32);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Abbrechen";
			this.toolTip1.SetToolTip(this.buttonCancel, "Dialog ohne Löschen beenden");
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.button2_Click);
			// 
			// dlgProjectDelete
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(544, 423);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxInfo);
			this.Controls.Add(this.groupBoxProjektliste);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgProjectDelete";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Projekt(e) löschen";
			this.groupBoxProjektliste.ResumeLayout(false);
			this.groupBoxProjektliste.PerformLayout();
			this.groupBoxInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			//Löschen
			ListView.SelectedListViewItemCollection items =  listViewProjektliste.SelectedItems;
			// With nothing selected the dialog closes with OK and deletes nothing.
			int i = listViewProjektliste.SelectedItems.Count;
			if (i <= 0)
			{
				DialogResult = DialogResult.OK;
				Close();
				return;
			}
			
			DialogResult result;
			result = MessageBox.Show("Wollen Sie "+ (i==1 ? "das markierte Projekt ":"die markierten Projekte ") +  " wirklich löschen?", "Projekt(e) löschen",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				string tag = string.Empty;
				foreach (ListViewItem item in items)
				{
					// For example, tags 3 and 7 give "3,7,". Substring then removes the trailing
					// comma, which yields "delete from PROJEKTE WHERE ID in (3,7)".
					tag = tag + item.Tag.ToString()+",";
				}
				
				
				// At least one item is selected at this point, so tag ends with a comma and has a
				// length of at least 2.
				tag = tag.Substring(0, tag.Length-1);
				string befehl = "delete from PROJEKTE WHERE ID in ("+ tag +")";

				SQLDB = new SelveDor.JALVOVO(Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte"), "PROJEKTE");
				SQLDB.Execute(befehl) ;
			}
			


			// OK is returned even when the user answered No to the prompt.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		private void listViewProjektliste_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewProjektliste.SelectedItems.Count > 0)
			{
				// Only the first selected item's info is shown, even when several are selected.
				var item = listViewProjektliste.SelectedItems[0]; 

				SQLDB = new SelveDor.JALVOVO(Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte"), "PROJEKTE");
				DataSet myDb = SQLDB.GetData("INFO", "ID=" + item.Tag.ToString()  );
				// The label is cleared when no PROJEKTE row matches the ID.
				labelInfo.Text = myDb.Tables[0].Rows.Count > 0 ? myDb.Tables[0].Rows[0]["INFO"].ToString() : string.Empty;
			}
			else
			{
				labelInfo.Text = string.Empty;
			}

		
		}
		
	}
}
