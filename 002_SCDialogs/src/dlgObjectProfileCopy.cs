/*
 * Copies an object profile: the user picks a source profile in the list, enters a new unique name
 * and a description, and Save starts a background worker that does the copy. The worker inserts a
 * copy of the profile row under a freshly created id, copies the source's objekte rows under that
 * id, and copies the source's preview DWG files into a folder named by the new id. Names are
 * checked against a DataSet of existing profiles, which is loaded at construction and reloaded
 * after each copy. When the worker finishes, the list and that DataSet are refreshed and both text
 * boxes are cleared.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Drawing;

using SCStandard;
using SelveDor;

using SCManagerResources;

namespace SCDialogs {
	public class dlgObjectProfileCopy : Form {
		/// <summary>
		/// Set only by the name text box's TextChanged handler and starts false, so Save stays
		/// disabled until a valid name has been typed.
		/// </summary>
		private bool m_NameValid;
		/// <summary>
		/// Existing profiles, used only for the duplicate-name check in
		/// hpTextboxNewName_TextChanged through Tables[0].
		/// </summary>
		private DataSet m_DSProfiles;
		private BackgroundWorker m_BW;
		/// <summary>
		/// Written on the UI thread when the selection changes and read by CopyProfile on the
		/// worker thread to find the source row; it is empty when nothing is selected.
		/// </summary>
		private string m_SelectedProfile;
		private ListViewColumnSorter lvColumnSorter;

		private System.ComponentModel.IContainer components = null;
		private Label labelNewName;
		private HPControls.HPTextbox hpTextboxNewName;
		private HPControls.HPTextbox hpTextboxProfileInfo;
		private Label labelProfileInfo;
		private Button buttonCancel;
		private Button buttonSave;
		private ListView listViewProfiles;
		private Label labelProfileList;
		private PictureBox picOKError;
		private Label ftNameInfo;
		private ProgressBar progressBarCopy;

		public dlgObjectProfileCopy() {
			InitializeComponent();

			BuildListViewColumns();
			BuildListViewItems();

			JALVOVO myFile = new JALVOVO( SCStd.GetDBKDir()+"scobjects.db" , "profile");
			m_DSProfiles = myFile.GetData("pname");

			// Nothing is selected yet after the list is filled, so the name box starts disabled.
			this.hpTextboxNewName.Enabled = listViewProfiles.SelectedItems.Count > 0;
			ChkButtonSave();
			progressBarCopy.Visible = false;
			progressBarCopy.MarqueeAnimationSpeed = 30;
			m_BW = new BackgroundWorker();
			m_BW.DoWork += new DoWorkEventHandler(CopyProfile);
			m_BW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwRunWorkerCompleted);
			m_BW.WorkerReportsProgress = true;
		}

		/// <summary>
		/// Doubles single quotes so a value stays inside a '...' literal in both SQL text and
		/// DataTable.Select filters, for example O'Neil becomes O''Neil. A null value yields an
		/// empty string.
		/// </summary>
		private static string QuoteValue(string value) {
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		private void BuildListViewColumns() {
			ColumnHeader myColumn = new ColumnHeader();
			myColumn.Text = "Name";
			listViewProfiles.Columns.Add(myColumn);
			myColumn = new ColumnHeader();
			myColumn.Text = "Beschreibung";
			listViewProfiles.Columns.Add(myColumn);
            myColumn = new ColumnHeader();
            myColumn.Text = "ID";
            listViewProfiles.Columns.Add(myColumn);

            lvColumnSorter = new ListViewColumnSorter();
			this.listViewProfiles.ListViewItemSorter = lvColumnSorter;
		}

		private void BuildListViewItems() {
            JALVOVO mySqlDb = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects"), "PROFILE");
            DataTable dt = mySqlDb.GetDataTable("*", "", "UPPER(PNAME)");

			listViewProfiles.Items.Clear();
			foreach (DataRow row in dt.Rows) {
                ListViewItem lvItem = new ListViewItem((string)row["PNAME"]);
				lvItem.SubItems.Add((string)row["INFO"]);
                var uid = (string)row["UNIQUEID"];
                lvItem.SubItems.Add(uid);

				listViewProfiles.Items.Add(lvItem);
			}
			listViewProfiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewProfiles.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

            dt.Dispose();
            dt = null;
            mySqlDb = null;
        }

		private void ChkButtonSave() {
			// Save needs all three: a selected source, a non-empty name, and a name that passed
			// the duplicate check.
			buttonSave.Enabled = listViewProfiles.SelectedItems.Count > 0 && hpTextboxNewName.Text.Length > 0 && m_NameValid;
		}

		private void listViewProfiles_SelectedIndexChanged(object sender, EventArgs e) {
			this.hpTextboxNewName.Enabled = listViewProfiles.SelectedItems.Count > 0;
			this.hpTextboxProfileInfo.Enabled = listViewProfiles.SelectedItems.Count > 0;
			if (listViewProfiles.SelectedItems.Count > 0) {
				// MultiSelect is false in the designer, so at most one item is selected and the
				// first item is the choice.
				m_SelectedProfile = listViewProfiles.SelectedItems[0].Text;
			} else {
				m_SelectedProfile = string.Empty;
			}
			ChkButtonSave();
		}

		private void hpTextboxNewName_TextChanged(object sender, EventArgs e) {
			// The duplicate test runs before the empty test, and each branch sets the message, its
			// colour and m_NameValid together, so the icon below always matches the flag.
			if (m_DSProfiles.Tables[0].Select("pname='" + QuoteValue(hpTextboxNewName.Text) + "'").Length != 0) {
				ftNameInfo.Text = "Der Objektprofilname " + hpTextboxNewName.Text + " ist bereits vorhanden!";
				ftNameInfo.ForeColor = Color.Red;
				m_NameValid = false;
			} else if (hpTextboxNewName.Text.Length == 0) {
				ftNameInfo.Text = "Der Objektprofilname darf nicht leer sein!";
				ftNameInfo.ForeColor = Color.Red;
				m_NameValid = false;
			} else {
				ftNameInfo.Text = "Der Objektprofilname " + hpTextboxNewName.Text + " ist gültig!";
				ftNameInfo.ForeColor = Color.Green;
				m_NameValid = true;
			}
			if( m_NameValid ) {
                this.picOKError.Image = Properties.Resources.ok_16x16;
			} else {
                this.picOKError.Image = Properties.Resources.error_16x16;
			}
			ChkButtonSave();
		}

		private void buttonCancel_Click(object sender, EventArgs e) {
			if (m_DSProfiles != null) {
				m_DSProfiles.Dispose();
				m_DSProfiles = null;
			}
            Close();
		}

		private void buttonSave_Click(object sender, EventArgs e) {
			// RunWorkerAsync throws while the worker is still running, so a second click during a
			// copy is ignored.
			if (m_BW.IsBusy) {
				return;
			}
			this.progressBarCopy.Show();
			// The worker thread may not read the text boxes, so their values go in as the argument.
			m_BW.RunWorkerAsync(new string[] { hpTextboxNewName.Text, hpTextboxProfileInfo.Text });
		}

		private void CopyProfile(object sender, DoWorkEventArgs doWorkEventArgs) {
			string srcId = string.Empty;
			// One id is generated per copy and shared by the profile row, the copied objekte rows
			// and the preview folder.
			string newId = SCStd.CreateUniqueID();
			string[] texts = (string[])doWorkEventArgs.Argument;
			//using SQL
			using (JALVOVO mySqlDb = new JALVOVO(SCStd.GetDBKDir()+"scobjects.db", "profile")) {
				// Only the first row whose name matches is used as the source. If no row matches,
				// no profile row is inserted and srcId stays empty.
				DataRow[] sRows = mySqlDb.GetDataTable().Select("PNAME='" + QuoteValue(m_SelectedProfile) + "'");
				if (sRows.Length > 0) {
					DataRow _row = sRows[0];
					if (_row != null) {
						srcId = (string)_row["UNIQUEID"];
						string leg1 = (string)_row["LEG1"];
						string leg2 = (string)_row["LEG2"];
						string wert1 = (string)_row["WERT1"];
						string wert2 = (string)_row["WERT2"];
						string wert3 = (string)_row["WERT3"];

                        // Every data column comes from the source row; only UNIQUEID, PNAME and
                        // INFO take the new values passed in from the UI thread.
                        string _sqlExec = "insert into profile (UNIQUEID,PNAME,INFO,LEG1,LEG2,WERT1,WERT2,WERT3) " +
                            "values ('" + QuoteValue(newId) + "','" + QuoteValue(texts[0]) + "','" + QuoteValue(texts[1]) + "','" + QuoteValue(leg1) + "','" + QuoteValue(leg2) + "','" + QuoteValue(wert1) + "','" + QuoteValue(wert2) + "','" + QuoteValue(wert3) + "')";
						mySqlDb.Execute(_sqlExec);
						_row = null;
					}
				}
				sRows = null;
			}
			using (JALVOVO mySqlDb = new JALVOVO(SCStd.GetDBKDir()+"scobjects.db", "objekte")) {
				// The column list comes from the table schema and is upper-cased so the Replace
				// calls below match the column names exactly.
				string fieldList = JALVOVO.GetFieldList(SCStd.GetDBKDir()+"scobjects.db", "objekte", true).ToUpper();
				// Dropping ",UNIQUEID," lets the insert supply newId in its place, and dropping
				// ",ID," leaves that column out of both the insert and the select.
				fieldList = fieldList.Replace(",UNIQUEID,", ",");
                fieldList = fieldList.Replace(",ID,", ",");
                string _sqlExec = "insert into objekte (UNIQUEID," + fieldList + ") select '" + QuoteValue(newId) + "'," + fieldList + " from objekte where UNIQUEID='" + QuoteValue(srcId) + "'";
				mySqlDb.Execute(_sqlExec);
			}

            // Preview drawings are stored in one subfolder per profile id.
            string previews = Path.Combine(SCStd.GetDataDir(), "GFK/PREVIEWS");
            var src = Path.Combine(previews, srcId);
            var dst = Path.Combine(previews, newId);
            try {
                if (Directory.Exists(src)) {
                    if (!Directory.Exists(dst)) {
                        Directory.CreateDirectory(dst);
                    } 
                    if (Directory.Exists(dst)) {
                        var dwgs = Directory.GetFiles(src, "*.DWG", SearchOption.AllDirectories);
                        // Replacing the source folder with the target folder in each path keeps
                        // every file's relative location, and existing files are overwritten.
                        foreach (var dwg in dwgs) File.Copy(dwg, dwg.Replace(src, dst), true);
                    }
                }
            } catch (Exception e) {
                // Preview errors are logged and not rethrown, so the database copy stands and the
                // completion handler still runs.
                SCStd.WriteSCErrorLog(e, "Fehler beim Kopieren der Previews");
            }
        }

		private void ResetLabels() {
			hpTextboxNewName.Text = "";
			hpTextboxProfileInfo.Text = "";
		}

		/// <summary>
		/// Runs on the UI thread after the worker ends. Reloading m_DSProfiles makes the new name
		/// count as a duplicate from now on.
		/// </summary>
		private void BwRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			this.progressBarCopy.Hide();
			BuildListViewItems();
			if (m_DSProfiles != null) {
				m_DSProfiles.Dispose();
			}
			JALVOVO myFile = new JALVOVO( SCStd.GetDBKDir()+"scobjects.db" , "profile");
			m_DSProfiles = myFile.GetData("pname");
			// Clearing the name box raises TextChanged, which marks the empty name invalid and
			// disables Save again.
			ResetLabels();
		}

		/// <summary>
		/// Clicking the sorted column again flips the direction, and clicking another column sorts
		/// it ascending.
		/// </summary>
		private void listViewProfiles_ColumnClick(object sender, ColumnClickEventArgs e) {
			// Determine if clicked column is already the column that is being sorted.
			if (e.Column == lvColumnSorter.SortColumn) {
				// Reverse the current sort direction for this column.
				if (lvColumnSorter.Order == SortOrder.Ascending)
					lvColumnSorter.Order = SortOrder.Descending;
				else
					lvColumnSorter.Order = SortOrder.Ascending;
			} else {
				// Set the column number that is to be sorted; default to ascending.
				lvColumnSorter.SortColumn = e.Column;
				lvColumnSorter.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.listViewProfiles.ListViewItemSorter = lvColumnSorter;
			this.listViewProfiles.Sort();
		}

		/// <summary>
		/// Disposes the designer container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. It also attaches the TextChanged, Click, ColumnClick and
		/// SelectedIndexChanged handlers that drive the dialog.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectProfileCopy));
            this.labelNewName = new System.Windows.Forms.Label();
            this.hpTextboxNewName = new HPControls.HPTextbox();
            this.hpTextboxProfileInfo = new HPControls.HPTextbox();
            this.labelProfileInfo = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.listViewProfiles = new System.Windows.Forms.ListView();
            this.labelProfileList = new System.Windows.Forms.Label();
            this.picOKError = new System.Windows.Forms.PictureBox();
            this.ftNameInfo = new System.Windows.Forms.Label();
            this.progressBarCopy = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.picOKError)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNewName
            // 
            this.labelNewName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNewName.AutoSize = true;
            this.labelNewName.Location = new System.Drawing.Point(400, 15);
            this.labelNewName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelNewName.Name = "labelNewName";
            this.labelNewName.Size = new System.Drawing.Size(196, 16);
            this.labelNewName.TabIndex = 2;
            this.labelNewName.Text = "Name des neuen Objektprofiles";
            // 
            // hpTextboxNewName
            // 
            this.hpTextboxNewName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxNewName.DecimalPointAsComma = false;
            this.hpTextboxNewName.InValidChars = "";
            this.hpTextboxNewName.IsNumeric = false;
            this.hpTextboxNewName.Location = new System.Drawing.Point(404, 49);
            this.hpTextboxNewName.Margin = new System.Windows.Forms.Padding(4);
            this.hpTextboxNewName.Name = "hpTextboxNewName";
            this.hpTextboxNewName.Size = new System.Drawing.Size(328, 22);
            this.hpTextboxNewName.TabIndex = 3;
            this.hpTextboxNewName.ValidChars = "";
            this.hpTextboxNewName.TextChanged += new System.EventHandler(this.hpTextboxNewName_TextChanged);
            // 
            // hpTextboxProfileInfo
            // 
            this.hpTextboxProfileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hpTextboxProfileInfo.DecimalPointAsComma = false;
            this.hpTextboxProfileInfo.InValidChars = "";
            this.hpTextboxProfileInfo.IsNumeric = false;
            this.hpTextboxProfileInfo.Location = new System.Drawing.Point(404, 175);
            this.hpTextboxProfileInfo.Margin = new System.Windows.Forms.Padding(4);
            this.hpTextboxProfileInfo.Multiline = true;
            this.hpTextboxProfileInfo.Name = "hpTextboxProfileInfo";
            this.hpTextboxProfileInfo.Size = new System.Drawing.Size(369, 201);
            this.hpTextboxProfileInfo.TabIndex = 6;
            this.hpTextboxProfileInfo.ValidChars = "";
            // 
            // labelProfileInfo
            // 
            this.labelProfileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelProfileInfo.AutoSize = true;
            this.labelProfileInfo.Location = new System.Drawing.Point(400, 144);
            this.labelProfileInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProfileInfo.Name = "labelProfileInfo";
            this.labelProfileInfo.Size = new System.Drawing.Size(242, 16);
            this.labelProfileInfo.TabIndex = 5;
            this.labelProfileInfo.Text = "Beschreibung des neuen Objektprofiles";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(649, 396);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(125, 32);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "&Beenden";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Location = new System.Drawing.Point(499, 396);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(127, 32);
            this.buttonSave.TabIndex = 7;
            this.buttonSave.Text = "&Speichern";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // listViewProfiles
            // 
            this.listViewProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewProfiles.FullRowSelect = true;
            this.listViewProfiles.HideSelection = false;
            this.listViewProfiles.Location = new System.Drawing.Point(16, 49);
            this.listViewProfiles.Margin = new System.Windows.Forms.Padding(4);
            this.listViewProfiles.MultiSelect = false;
            this.listViewProfiles.Name = "listViewProfiles";
            this.listViewProfiles.Size = new System.Drawing.Size(357, 326);
            this.listViewProfiles.TabIndex = 1;
            this.listViewProfiles.UseCompatibleStateImageBehavior = false;
            this.listViewProfiles.View = System.Windows.Forms.View.Details;
            this.listViewProfiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewProfiles_ColumnClick);
            this.listViewProfiles.SelectedIndexChanged += new System.EventHandler(this.listViewProfiles_SelectedIndexChanged);
            // 
            // labelProfileList
            // 
            this.labelProfileList.AutoSize = true;
            this.labelProfileList.Location = new System.Drawing.Point(12, 15);
            this.labelProfileList.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProfileList.Name = "labelProfileList";
            this.labelProfileList.Size = new System.Drawing.Size(275, 16);
            this.labelProfileList.TabIndex = 0;
            this.labelProfileList.Text = "Markieren Sie das zu kopierende Objektprofil";
            // 
            // picOKError
            // 
            this.picOKError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picOKError.Image = global::SCDialogs.Properties.Resources.error_16x16;
            this.picOKError.Location = new System.Drawing.Point(743, 44);
            this.picOKError.Margin = new System.Windows.Forms.Padding(4);
            this.picOKError.Name = "picOKError";
            this.picOKError.Size = new System.Drawing.Size(32, 30);
            this.picOKError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picOKError.TabIndex = 36;
            this.picOKError.TabStop = false;
            // 
            // ftNameInfo
            // 
            this.ftNameInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ftNameInfo.Location = new System.Drawing.Point(400, 78);
            this.ftNameInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ftNameInfo.Name = "ftNameInfo";
            this.ftNameInfo.Size = new System.Drawing.Size(375, 54);
            this.ftNameInfo.TabIndex = 4;
            this.ftNameInfo.Text = "Der Objektprofilname darf nicht leer sein!";
            // 
            // progressBarCopy
            // 
            this.progressBarCopy.Location = new System.Drawing.Point(16, 384);
            this.progressBarCopy.Margin = new System.Windows.Forms.Padding(4);
            this.progressBarCopy.Name = "progressBarCopy";
            this.progressBarCopy.Size = new System.Drawing.Size(359, 28);
            this.progressBarCopy.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarCopy.TabIndex = 9;
            // 
            // dlgObjectProfileCopy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(791, 443);
            this.Controls.Add(this.progressBarCopy);
            this.Controls.Add(this.ftNameInfo);
            this.Controls.Add(this.picOKError);
            this.Controls.Add(this.labelProfileList);
            this.Controls.Add(this.listViewProfiles);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.hpTextboxProfileInfo);
            this.Controls.Add(this.labelProfileInfo);
            this.Controls.Add(this.hpTextboxNewName);
            this.Controls.Add(this.labelNewName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgObjectProfileCopy";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Objektprofil kopieren";
            ((System.ComponentModel.ISupportInitialize)(this.picOKError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
