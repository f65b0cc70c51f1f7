/*
 * Shows a dialog that lists the object profiles from SCStandard.SCStd.GetSCObjectProfiles and lets
 * the user check profiles and pick a target folder. It then writes each checked profile to its own
 * .OEDX zip archive. The constructor fills the list and takes the folder from a stored user
 * setting, or from a default folder under the roaming application data path. ChkButtonOK enables
 * OK only while rows are checked and the folder exists. On OK, ExportProfile runs once per checked
 * row: it collects the profile's records, ID, info, preview drawings and, with Pack and Go,
 * referenced block, hatch and line type files in a temporary directory, zips that directory and
 * then deletes it.
 */
using System;
using System.Windows.Forms;

namespace SCDialogs
{
    /// <summary>
    /// Dialog for exporting object profiles
    /// </summary>
    public class dlgObjectProfileExport : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created and attached to the list by BuildListViewColumns; listViewProfiles_ColumnClick
        /// changes its column and order on this same instance before each re-sort.
        /// </summary>
        ListViewColumnSorter lvColumnSorter;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.ListView listViewProfiles;
		private System.Windows.Forms.Label labelProfiles;
		/// <summary>
		/// Read only by ExportProfile; when checked, every archive written in that OK click also
		/// gets the block, hatch and line type files its records refer to.
		/// </summary>
		private System.Windows.Forms.CheckBox checkBoxPackAndGo;
		private System.Windows.Forms.Button buttonSelectAll;
		private System.Windows.Forms.Button buttonSelectNone;
		private System.Windows.Forms.Button buttonSelectionInvert;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label labelDirectory;
		/// <summary>
		/// Holds the export folder; the constructor and buttonDirectory_Click write it, ChkButtonOK
		/// and ExportProfile read it, so all archives of one OK click land in the same folder.
		/// </summary>
		private HPControls.HPTextbox hpTextboxDirectory;
		private System.Windows.Forms.Button buttonDirectory;
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public dlgObjectProfileExport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Columns are built before items because each item's sub-items line up with columns
            // purely by position.
            BuildListViewColumns();
            BuildListViewItems();
            //Falls nichts geprüft ist, keine Aktion möglich
            buttonOK.Enabled = false;
			//Aktuelles Verzeichnis auf Applikationsverzeichnis setzen
			var Directory = SCStandard.SCStd.GetUserSettingAsString("FILEOPEN", "EXPORTPROFILE");
            // Errors while checking or creating the default folder are logged and swallowed, so
            // the dialog still opens.
            try
            {
                // An empty setting or one that points to a vanished folder is replaced by the
                // default folder; the replacement is not written back to the setting here.
                if (Directory.Length == 0 || !System.IO.Directory.Exists(Directory))
                {
                    //Applikationsverzeichnis zuweisen
                    Directory = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelraTix");
                    if (!System.IO.Directory.Exists(Directory))
                    {
                        System.IO.Directory.CreateDirectory(Directory);
                    }
                }

            }
            catch(Exception eX)
			{
                SCStandard.SCStd.WriteSCErrorLog(eX, "Fehler beim Anlegend des ApplicationDirectories zum Objektprofilexport");
			}
			//Directory zuweisen
			if (Directory.Length>0 && System.IO.Directory.Exists(Directory))
			{
				// If no usable folder came out of the steps above, the textbox stays empty and
				// ChkButtonOK keeps OK disabled.
				hpTextboxDirectory.Text = Directory;
			}
		
		}

		/// <summary>
		/// Spaltenüberschriften erstellen
		/// </summary>
		private void BuildListViewColumns()
		{
			//Name
			System.Windows.Forms.ColumnHeader newColumn = 
				new System.Windows.Forms.ColumnHeader() {Text ="Name"};
				// Column order fixes the sub-item indexes: 0 name, 1 object count, 2 last change,
				// 3 info, 4 ID; buttonOK_Click reads indexes 0 and 4, so reordering here or in
				// BuildListViewItems means changing it too.
				listViewProfiles.Columns.Add(newColumn);
			//Anzahl Objekte
			newColumn = 
				new System.Windows.Forms.ColumnHeader(){Text = "Anzahl Objekte", TextAlign = System.Windows.Forms.HorizontalAlignment.Right};
				listViewProfiles.Columns.Add(newColumn);
			//LastChanged
			newColumn = 
				new System.Windows.Forms.ColumnHeader(){Text ="Letzte Änderung", TextAlign = System.Windows.Forms.HorizontalAlignment.Right};
				listViewProfiles.Columns.Add(newColumn);
			//Info
			newColumn = 
				new System.Windows.Forms.ColumnHeader(){Text ="Info"};
			 listViewProfiles.Columns.Add(newColumn);
			//ID
			newColumn = 
				new System.Windows.Forms.ColumnHeader(){Text ="ID"} ;
			listViewProfiles.Columns.Add(newColumn);
			// The sorter is kept in a field so the column-click handler can change its settings
			// and reuse it.
			lvColumnSorter = new ListViewColumnSorter();
			listViewProfiles.ListViewItemSorter = lvColumnSorter;
		}

		/// <summary>
		/// Listenelemente erstellen
		/// </summary>
		private void BuildListViewItems()
		{
			//Datasets aus SC-Bibliotheken holen (SCStandard)
			SCStandard.SCObjectProfile[] SCObjectProfiles = SCStandard.SCStd.GetSCObjectProfiles();
			// One row per returned profile; an empty array leaves the list empty, so nothing can
			// be checked and OK stays disabled.
			foreach (SCStandard.SCObjectProfile pSCObjectProfile in SCObjectProfiles)
			{
				System.Windows.Forms.ListViewItem newListViewItem 
                    = new System.Windows.Forms.ListViewItem(pSCObjectProfile.Name);
                newListViewItem.SubItems.Add(pSCObjectProfile.Count.ToString());
                // DateTime.MinValue marks a profile without a change date; it is shown as a blank
                // date mask rather than the year-1 date ToShortDateString would give.
                if (pSCObjectProfile.LastChanged == DateTime.MinValue)
                {
                    newListViewItem.SubItems.Add("  .  .  ");
                }
                else
                {
                    newListViewItem.SubItems.Add(pSCObjectProfile.LastChanged.ToShortDateString());
                }
                newListViewItem.SubItems.Add(pSCObjectProfile.Info);
                // The ID goes last, into sub-item 4, where buttonOK_Click reads it back.
                newListViewItem.SubItems.Add(pSCObjectProfile.UniqueID);
				listViewProfiles.Items.Add(newListViewItem);
			}
			//Spalten optimal ausrichten
			listViewProfiles.AutoResizeColumns(System.Windows.Forms.ColumnHeaderAutoResizeStyle.ColumnContent);
			listViewProfiles.AutoResizeColumns(System.Windows.Forms.ColumnHeaderAutoResizeStyle.HeaderSize);

		}

		/// <summary>
		/// OK geklickt
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			//Geprüft?
			var ExportedProfilesCount = 0;
            // Only checked rows are exported; a row that is merely selected is ignored.
            System.Windows.Forms.ListView.CheckedListViewItemCollection checkItems = listViewProfiles.CheckedItems;
			foreach (System.Windows.Forms.ListViewItem listViewItem in  checkItems)
			{
                var UniqueID = listViewItem.SubItems[4].Text;
				// A false result only leaves that profile out of the count; the loop still goes on
				// with the next checked row.
				if (ExportProfile(UniqueID, listViewItem.SubItems[0].Text))
					ExportedProfilesCount++;
			}
			// The plural e is added only above one: 1 gives Objektprofil, 3 gives Objektprofile;
			// with no success no message appears.
			if (ExportedProfilesCount> 0)
                MessageBox.Show("Ich habe " + ExportedProfilesCount.ToString() + " Objektprofil" + (ExportedProfilesCount > 1 ? "e" : "") + " exportiert.",
                    "Objektprofilexport", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The dialog closes with OK even when nothing was exported.
            DialogResult = DialogResult.OK;
			this.Close();		
		}


		/// <summary>
		/// Objektprofil exportieren
		/// </summary>
		private bool ExportProfile(string UniqueID, string Name)
		{
			// Stays false if the temporary directory is unusable, in which case nothing else is
			// done.
			bool ProfileExported = false;
			//Temporäres Verzeichnis holen
			string TmpDir = SCStandard.SCStd.CreateTmpDir();
			//exit if temporary directory could'nt be created
			if (TmpDir.Length > 0 & System.IO.Directory.Exists(TmpDir))
			{
                //Objekte exportieren
                //Datenbankobjekt erzeugen
                SelveDor.JALVOVO jalvovo = new SelveDor.JALVOVO(System.IO.Path.Combine(SCStandard.SCStd.GetDBKDir(), "SCObjects"), "OBJEKTE");
                // Doubles single quotes so the ID stays inside the quoted filter literal: A'B
                // becomes A''B; a null ID becomes an empty value. The escaped form is reused for
                // the Pack and Go query.
                var SqlUniqueID = (UniqueID ?? string.Empty).Replace("'", "''");
				System.Data.DataSet dsData= jalvovo.GetData("*", "UNIQUEID='" + SqlUniqueID + @"'","CODE_NR");
				//XML speichern
				dsData.Tables[0].WriteXml(System.IO.Path.Combine(TmpDir, "OED_OBJECTS.XML"));
				//ID exportieren
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter((System.IO.Path.Combine(TmpDir, "OED_ID.TXT"))))
				{
					// The ID file gets the raw, unescaped ID.
					sw.WriteLine(UniqueID);
				}
				//Infofile
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter((System.IO.Path.Combine(TmpDir, "OED_INFO.TXT")),false, System.Text.Encoding.GetEncoding(1252)))
				{
					//Überschriften
					sw.WriteLine("LEG1=");
					sw.WriteLine("LEG2=");
					sw.WriteLine("WERT1=");
					sw.WriteLine("WERT2=");
					sw.WriteLine("WERT3=");
					// Only the first two entries, indexes 0 and 1, are written to the info file.
					var VisualNames= SCStandard.SCStd.GetVisualizationNames(UniqueID);
					sw.WriteLine("VISUALISIERUNG1=" + VisualNames[0]);
					sw.WriteLine("VISUALISIERUNG2=" + VisualNames[1]);
					var Description=SCStandard.SCStd.GetProfileDescription(UniqueID);
					sw.WriteLine("BESCHREIBUNG=" + Description);
				}
				//Vorschaubilder zuweisen
				using (System.IO.StreamWriter sw = new System.IO.StreamWriter((System.IO.Path.Combine(TmpDir, "OED_PREVIEW.TXT")),false, System.Text.Encoding.GetEncoding(1252)))
				{
					// Previews live in a per-profile folder named after the ID; if it is missing,
					// OED_PREVIEW.TXT is still written, just empty.
					var PreviewDir=System.IO.Path.Combine(SCStandard.SCStd.GetDataDir(), "GFK/PREVIEWS",UniqueID);
					if (System.IO.Directory.Exists(PreviewDir))
					{
						var PreviewFiles= System.IO.Directory.GetFiles(PreviewDir,"*.DWG");
						foreach (var PreviewFile in PreviewFiles)
						{
							var PreviewBase=System.IO.Path.GetFileName(PreviewFile);
							System.IO.File.Copy(PreviewFile , System.IO.Path.Combine(TmpDir, PreviewBase));
							// Each entry is the bare file name, matching the copied file's name in
							// the temporary directory and so in the archive.
							sw.WriteLine(PreviewBase);
						}
					}
				}
				//Pack and go
				if (checkBoxPackAndGo.Checked)
				{
                    // Pack&Go
                    string HatchField = SCStandard.SCStd.GetUserSettingAsString("FELDER", "SCHRAFFURMUSTER");
                    // Each setting names record columns, possibly several separated by commas,
                    // because all three are joined into the query's column list and later split on
                    // commas.
                    string LTPField = SCStandard.SCStd.GetUserSettingAsString("FELDER", "LINIENTYPEN");
                    string BlockField = SCStandard.SCStd.GetUserSettingAsString("FELDER", "BLOECKE");
                    //Kombination ist unabhängig
                    var DT = jalvovo.GetDataTable("CODE_NR," + HatchField + "," + LTPField + "," + BlockField, "UNIQUEID='" + SqlUniqueID + @"'", "CODE_NR");
                    // These three list files are created even if nothing gets copied, so every
                    // Pack and Go archive contains all three lists.
                    System.IO.StreamWriter swResultBlock = new System.IO.StreamWriter((System.IO.Path.Combine(TmpDir, "OED_BLOCKS.TXT")));
                    System.IO.StreamWriter swResultHatch = new System.IO.StreamWriter((System.IO.Path.Combine(TmpDir, "OED_HATCHES.TXT")));
                    System.IO.StreamWriter swResultLTP = new System.IO.StreamWriter((System.IO.Path.Combine(TmpDir, "OED_LINETYPES.TXT")));

                    // Example: a setting of F1,F2 yields the two column names F1 and F2, each read
                    // from every record below.
                    string[] HatchFactor = HatchField.Split(new char[] { ',' });
                    string[] LTPFactor = LTPField.Split(new char[] { ',' });
                    string[] BlockFactor = BlockField.Split(new char[] { ',' });
                    //*****************
                    //Schraffuren holen
                    //Alle Hatchfiles holen
                    var HatchFile = SCStandard.SCHatch.GetHatchFiles();
                    //Alle Schraffurmuster holen
                    var alleHatches = new System.Collections.Generic.List<SCStandard.SCHatch>();
                    // All patterns from all hatch files are loaded once per exported profile into
                    // one list; when two files define the same name, the lookup below returns the
                    // one from the file enumerated first.
                    foreach (var pFile in HatchFile)
                    {
                        var Hatches = SCStandard.SCHatch.GetHatchesFromFile(pFile);
                        foreach (var pHatch in Hatches)
                        {
                            alleHatches.Add(pHatch);
                        }
                    }
                    //Alle Linientypen holen
                    var LTPFile = SCStandard.SCLineType.GetLineTypeFiles();
                    //Alle LTypen holen
                    var alleLTypes = new System.Collections.Generic.List<SCStandard.SCLineType>();
                    // Same gathering for line types, so the line type lookup below also searches
                    // every file.
                    foreach (var pFile in LTPFile)
                    {
                        var LTypes = SCStandard.SCLineType.GetLineTypesFromFile(pFile);
                        foreach (var pLType in LTypes)
                        {
                            alleLTypes.Add(pLType);
                        }
                    }
                    //*****************
                    //Alle Datensätze durchgehen
                    foreach (System.Data.DataRow dr in DT.Rows)
                    {
                        //Alle Blockfeldern iterieren
                        foreach (string fbField in BlockFactor)
                        {
                            //Blockname holen
                            var BlockName = dr.IsNull(fbField) ? string.Empty : (string)dr[fbField];
                            // A null or empty block column adds nothing; otherwise .DWG is
                            // appended, e.g. DOOR becomes DOOR.DWG, and that name is searched on
                            // the support path.
                            if (BlockName.Length > 0)
                            {
                                //Append DWG
                                BlockName += ".DWG";
                                //SupportPath holen
                                var BlockSupportPath = SCStandard.SCStd.GetSupportPathForFile(BlockName);
                                // A block that is not found on the support path is skipped and not
                                // listed.
                                if (BlockSupportPath.Length > 0)
                                {
                                    //Kopieren, falls noch nicht vorhanden
                                    if (!System.IO.File.Exists(System.IO.Path.Combine(TmpDir, BlockName)))
                                    {
                                        // The existence check keeps a block used by several
                                        // records or fields from being copied or listed twice; a
                                        // preview file of the same name copied earlier also blocks
                                        // it, leaving it out of OED_BLOCKS.TXT.
                                        System.IO.File.Copy(System.IO.Path.Combine(BlockSupportPath, BlockName), System.IO.Path.Combine(TmpDir, BlockName));
                                        swResultBlock.WriteLine(BlockName);
                                    }
                                }
                            }
                        }
                        //Alle Schraffurfelder iterieren
                        foreach (string fhField in HatchFactor)
                        {
                            //Holen
                            var HatchName = dr.IsNull(fhField) ? string.Empty : (string)dr[fhField];
                            if (HatchName.Length > 0)
                            {
                                //Hatch vorhanden?
                                //Anglepattern entfernen
                                if (HatchName.IndexOf(",") > 0)
                                {
                                    // Cuts the value at the first comma: ANSI31,45 becomes ANSI31.
                                    // A comma at index 0 is not cut, because the test needs an
                                    // index above 0.
                                    HatchName = HatchName.Substring(0, HatchName.IndexOf(","));
                                }
                                HatchName = HatchName.ToUpper();
                                // Both sides are upper-cased so the name match ignores case; Find
                                // returns the first match.
                                var HatchFound = alleHatches.Find(SCHatch => SCHatch.Name.ToUpper()==HatchName);
                                if (HatchFound != null)
                                {
                                    var HatchFileName = HatchFound.FileName;
                                    var HatchFileBase = System.IO.Path.GetFileName(HatchFileName);
                                    //Kopieren, falls noch nicht vorhanden
                                    if (HatchFileName.Length > 0 && !System.IO.File.Exists(System.IO.Path.Combine(TmpDir, HatchFileBase)))
                                    {
                                        // A hatch file is copied and listed once even if several
                                        // of its patterns are used; the copy keeps the file name's
                                        // original case.
                                        System.IO.File.Copy(HatchFileName, System.IO.Path.Combine(TmpDir, HatchFileBase));
                                        swResultHatch.WriteLine(HatchFileBase);
                                    }
                                }
                            }
                        }
                        //Alle Linientypfelder iterieren
                        foreach (string fbField in LTPFactor)
                        {
                            //Holen
                            var LineType = dr.IsNull(fbField) ? string.Empty : (string)dr[fbField];
                            if (LineType.Length > 0)
                            {
                                LineType = LineType.ToUpper();
                                // Same case-insensitive, first-match lookup as for hatches.
                                var LTypeFound = alleLTypes.Find(SCLTP => SCLTP.Name.ToUpper()== LineType);
                                if (LTypeFound != null)
                                {
                                    var LTPFileName = LTypeFound.FileName;
                                    var LTPFileBase = System.IO.Path.GetFileName(LTPFileName).ToUpper();
                                    // Files with these four base names are never packed; the base
                                    // name was upper-cased, so the test ignores case, and the copy
                                    // and its list entry also get the upper-cased name.
                                    if (LTPFileBase != "ACAD.LIN" && LTPFileBase != "ACADISO.LIN" && LTPFileBase != "DEFAULT.LIN" && LTPFileBase != "ISO.LIN")
                                    {
                                        //Kopieren, falls noch nicht vorhanden
                                        if (LTPFileName.Length > 0 && !System.IO.File.Exists(System.IO.Path.Combine(TmpDir, LTPFileBase)))
                                        {
                                            System.IO.File.Copy(LTPFileName, System.IO.Path.Combine(TmpDir, LTPFileBase));
                                            swResultLTP.WriteLine(LTPFileBase);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The list writers are closed only after all records, which flushes their
                    // contents before the directory is zipped.
                    swResultBlock.Close();
                    swResultHatch.Close();
                    swResultLTP.Close();
                    swResultBlock.Dispose();
                    swResultHatch.Dispose();
                    swResultLTP.Dispose();
                    DT.Dispose();
                    DT = null;
                }
				//File Name
				Name = SCStandard.SCStd.CheckFileName(Name) ;
				// The cleaned name plus .OEDX is placed in the folder shown in the textbox.
				var FileName = System.IO.Path.Combine(hpTextboxDirectory.Text , Name + ".OEDX");
				//Exists
				if (System.IO.File.Exists(FileName))
				{
					var Counter = 0;
					// Finds the first free numbered name: if P.OEDX and P_0.OEDX exist, the result
					// is P_1.OEDX.
					while (System.IO.File.Exists(FileName))
					{
						FileName = System.IO.Path.Combine(hpTextboxDirectory.Text , Name + "_" + Counter.ToString() + ".OEDX");
						Counter++;
					}
				}
                //Zip-File anlegen
                System.IO.Compression.ZipFile.CreateFromDirectory(TmpDir, FileName);
                //Prüfen ob zip erstellt wurde
                ProfileExported = System.IO.File.Exists(FileName);
                //Temporäres Verzeichnis löschen
                try
                {
                    // A cleanup failure is only logged; the return value was already set from the
                    // archive's existence.
                    System.IO.Directory.Delete(TmpDir, true);
                }
				catch (Exception eX)
				{
                    SCStandard.SCStd.WriteSCErrorLog(eX, "Fehler beim Export von Objektprofilen");
				}
			}
			return ProfileExported;
		}

		/// <summary>
		/// Abbrechen geklickt
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without exporting anything.
			DialogResult = DialogResult.Cancel;
			this.Close();		
		}

		/// <summary>
		/// Prüfung eines Checkboxfeldes in der Liste
		/// </summary>
		private void listViewProfiles_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			// Runs on every check change, including the changes made by the select-all,
			// select-none and invert buttons.
			ChkButtonOK();			
		}

		/// <summary>
		/// Button OK freigeben
		/// </summary>
		private void ChkButtonOK()
		{
			// All three must hold: at least one checked row, a non-empty folder path, and that
			// folder existing at this moment.
			buttonOK.Enabled = (listViewProfiles.CheckedItems.Count > 0) && (hpTextboxDirectory.Text.Length > 0) && (System.IO.Directory.Exists(hpTextboxDirectory.Text));
		}

		/// <summary>
		/// Alle entprüfen
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			// Unchecks every row; each change raises ItemChecked, so OK becomes disabled once
			// nothing is checked.
			foreach (System.Windows.Forms.ListViewItem listViewItem in  listViewProfiles.Items)
			{
			  listViewItem.Checked = false;
			}
		}

		/// <summary>
		/// Alle prüfen
		/// </summary>
		private void buttonSelectAll_Click(object sender, System.EventArgs e)
		{
			// Checks every row; through ItemChecked, OK becomes enabled if the folder is valid.
			foreach (System.Windows.Forms.ListViewItem listViewItem in  listViewProfiles.Items)
			{
				listViewItem.Checked = true;
			}						
		}

		/// <summary>
		/// Auswahl umkehren
		/// </summary>
		private void buttonSelectionInvert_Click(object sender, System.EventArgs e)
		{
			foreach (System.Windows.Forms.ListViewItem listViewItem in  listViewProfiles.Items)
			{
				// Flips each row on its own: with A checked and B unchecked, the result is A
				// unchecked and B checked.
				listViewItem.Checked = !listViewItem.Checked;
			}
		}

		/// <summary>
		/// Pfad wählen
		/// </summary>
		private void buttonDirectory_Click(object sender, System.EventArgs e)
		{
			//Neuer Folderdialogbox
			string PathName = string.Empty;
			// Opens at the current textbox folder; a confirmed choice is shown and saved under the
			// same setting the constructor reads, so the next dialog starts there.
			System.Windows.Forms.FolderBrowserDialog dlgFolder = 
				new System.Windows.Forms.FolderBrowserDialog();
			//UI: Folder erstellen
			dlgFolder.ShowNewFolderButton = true;
			//Aktuelles Verzeichnis
			dlgFolder.SelectedPath = hpTextboxDirectory.Text ;
			dlgFolder.Description ="Bitte wählen Sie ein Verzeichnis aus";
			//Dialogbox zeigen
			if (dlgFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				PathName =  dlgFolder.SelectedPath ;
				// A trailing separator is added before the folder is stored; Path.Combine later
				// accepts either form.
				if (!dlgFolder.SelectedPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
					PathName = PathName + System.IO.Path.DirectorySeparatorChar ;
				//Feder zuweisen
				hpTextboxDirectory.Text = PathName;
				//Verzeichnis speichern
				SCStandard.SCStd.SetUserSetting("FILEOPEN", "EXPORTPROFILE", PathName);
			}
		}

		/// <summary>
		/// Goodies
		/// </summary>
		private void hpTextboxDirectory_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Für Sortierung
		/// </summary>
		private void listViewProfiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Determine if the clicked column is already the column that is being sorted.
			if (e.Column == lvColumnSorter.SortColumn)
			{
				// Reverse the current sort direction for this column.
				if (lvColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending)
				{
					// A repeated click on the sorted column toggles direction: Ascending becomes
					// Descending, any other order becomes Ascending.
					lvColumnSorter.Order = System.Windows.Forms.SortOrder.Descending;
				}
				else
				{
					lvColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
				}
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				lvColumnSorter.SortColumn = e.Column;
				// A newly clicked column always starts ascending.
				lvColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			listViewProfiles.ListViewItemSorter = lvColumnSorter;
			// Reassigning the same sorter and calling Sort applies the column and order just
			// changed.
			listViewProfiles.Sort();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only on explicit disposal are the designer components released, among them the
			// tooltip created with this container; base.Dispose then handles the form itself.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectProfileExport));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.listViewProfiles = new System.Windows.Forms.ListView();
			this.labelProfiles = new System.Windows.Forms.Label();
			this.checkBoxPackAndGo = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonSelectionInvert = new System.Windows.Forms.Button();
			this.buttonSelectNone = new System.Windows.Forms.Button();
			this.buttonSelectAll = new System.Windows.Forms.Button();
			this.buttonDirectory = new System.Windows.Forms.Button();
			this.labelDirectory = new System.Windows.Forms.Label();
			this.hpTextboxDirectory = new HPControls.HPTextbox();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Location = new System.Drawing.Point(687, 614);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(141, 40);
			this.buttonCancel.TabIndex = 10;
			this.buttonCancel.Text = "&Abbrechen";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(518, 614);
			this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(143, 40);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "&OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// listViewProfiles
			// 
			this.listViewProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewProfiles.CheckBoxes = true;
			this.listViewProfiles.FullRowSelect = true;
			this.listViewProfiles.HideSelection = false;
			this.listViewProfiles.Location = new System.Drawing.Point(18, 72);
			this.listViewProfiles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.listViewProfiles.MultiSelect = false;
			this.listViewProfiles.Name = "listViewProfiles";
			this.listViewProfiles.Size = new System.Drawing.Size(808, 418);
			this.listViewProfiles.TabIndex = 4;
			this.listViewProfiles.UseCompatibleStateImageBehavior = false;
			this.listViewProfiles.View = System.Windows.Forms.View.Details;
			this.listViewProfiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewProfiles_ColumnClick);
			this.listViewProfiles.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewProfiles_ItemChecked);
			// 
			// labelProfiles
			// 
			this.labelProfiles.AutoSize = true;
			this.labelProfiles.Location = new System.Drawing.Point(18, 31);
			this.labelProfiles.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelProfiles.Name = "labelProfiles";
			this.labelProfiles.Size = new System.Drawing.Size(441, 20);
			this.labelProfiles.TabIndex = 0;
			this.labelProfiles.Text = "Wählen Sie ein oder mehrere Objektprofile für den Export aus";
			// 
			// checkBoxPackAndGo
			// 
			this.checkBoxPackAndGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBoxPackAndGo.AutoSize = true;
			this.checkBoxPackAndGo.Location = new System.Drawing.Point(18, 516);
			this.checkBoxPackAndGo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxPackAndGo.Name = "checkBoxPackAndGo";
			this.checkBoxPackAndGo.Size = new System.Drawing.Size(511, 24);
			this.checkBoxPackAndGo.TabIndex = 5;
			this.checkBoxPackAndGo.Text = "Schraffurmuster, Linientypen und Blöcke integrieren (Pack and Go) ";
			this.checkBoxPackAndGo.UseVisualStyleBackColor = true;
			// 
			// buttonSelectionInvert
			// 
			this.buttonSelectionInvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectionInvert.Image = global::SCDialogs.Properties.Resources.select_invert_32x32;
			this.buttonSelectionInvert.Location = new System.Drawing.Point(780, 15);
			this.buttonSelectionInvert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSelectionInvert.Name = "buttonSelectionInvert";
			this.buttonSelectionInvert.Size = new System.Drawing.Size(48, 49);
			this.buttonSelectionInvert.TabIndex = 3;
			this.toolTip1.SetToolTip(this.buttonSelectionInvert, "Auswahl umkehren");
			this.buttonSelectionInvert.UseVisualStyleBackColor = true;
			this.buttonSelectionInvert.Click += new System.EventHandler(this.buttonSelectionInvert_Click);
			// 
			// buttonSelectNone
			// 
			this.buttonSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectNone.Image = global::SCDialogs.Properties.Resources.select_none_32x32;
			this.buttonSelectNone.Location = new System.Drawing.Point(723, 15);
			this.buttonSelectNone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSelectNone.Name = "buttonSelectNone";
			this.buttonSelectNone.Size = new System.Drawing.Size(48, 49);
			this.buttonSelectNone.TabIndex = 2;
			this.toolTip1.SetToolTip(this.buttonSelectNone, "Keine auswählen");
			this.buttonSelectNone.UseVisualStyleBackColor = true;
			this.buttonSelectNone.Click += new System.EventHandler(this.button2_Click);
			// 
			// buttonSelectAll
			// 
			this.buttonSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSelectAll.Image = global::SCDialogs.Properties.Resources.select_all_32x32;
			this.buttonSelectAll.Location = new System.Drawing.Point(666, 15);
			this.buttonSelectAll.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.Size = new System.Drawing.Size(48, 49);
			this.buttonSelectAll.TabIndex = 1;
			this.toolTip1.SetToolTip(this.buttonSelectAll, "Alle auswählen");
			this.buttonSelectAll.UseVisualStyleBackColor = true;
			this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
			// 
			// buttonDirectory
			// 
			this.buttonDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDirectory.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonDirectory.Location = new System.Drawing.Point(784, 555);
			this.buttonDirectory.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonDirectory.Name = "buttonDirectory";
			this.buttonDirectory.Size = new System.Drawing.Size(44, 31);
			this.buttonDirectory.TabIndex = 8;
			this.toolTip1.SetToolTip(this.buttonDirectory, "Verzeichnis auswählen");
			this.buttonDirectory.UseVisualStyleBackColor = true;
			this.buttonDirectory.Click += new System.EventHandler(this.buttonDirectory_Click);
			// 
			// labelDirectory
			// 
			this.labelDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelDirectory.AutoSize = true;
			this.labelDirectory.Location = new System.Drawing.Point(14, 561);
			this.labelDirectory.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelDirectory.Name = "labelDirectory";
			this.labelDirectory.Size = new System.Drawing.Size(199, 20);
			this.labelDirectory.TabIndex = 6;
			this.labelDirectory.Text = "Verzeichnis für Exportdatei";
			// 
			// hpTextboxDirectory
			// 
			this.hpTextboxDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.hpTextboxDirectory.DecimalPointAsComma = false;
			this.hpTextboxDirectory.InValidChars = "";
			this.hpTextboxDirectory.IsNumeric = false;
			this.hpTextboxDirectory.Location = new System.Drawing.Point(225, 558);
			this.hpTextboxDirectory.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.hpTextboxDirectory.Name = "hpTextboxDirectory";
			this.hpTextboxDirectory.ReadOnly = true;
			this.hpTextboxDirectory.Size = new System.Drawing.Size(544, 26);
			this.hpTextboxDirectory.TabIndex = 7;
			this.hpTextboxDirectory.ValidChars = "";
			this.hpTextboxDirectory.TextChanged += new System.EventHandler(this.hpTextboxDirectory_TextChanged);
			// 
			// dlgObjectProfileExport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(846, 672);
			this.Controls.Add(this.buttonDirectory);
			this.Controls.Add(this.hpTextboxDirectory);
			this.Controls.Add(this.labelDirectory);
			this.Controls.Add(this.buttonSelectionInvert);
			this.Controls.Add(this.buttonSelectNone);
			this.Controls.Add(this.buttonSelectAll);
			this.Controls.Add(this.checkBoxPackAndGo);
			this.Controls.Add(this.labelProfiles);
			this.Controls.Add(this.listViewProfiles);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgObjectProfileExport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Objektprofil(e) exportieren";
			this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
