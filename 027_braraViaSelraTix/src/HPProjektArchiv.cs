/*
 * Two AutoCAD entry points move a project in and out of an archive. The LISP function
 * SC_ProjectArchiv stores the project name and the support paths in this object's properties, and
 * OpenDialog then fills an archiving dialog with the project's folders and files, its hatch and
 * linetype patterns, the drawings each .dwg references and the object profiles it uses. For each
 * drawing, HP_GetXRefs opens it, walks its transmittal dependency graph and asks HP_GetOVProfiles
 * for the profile IDs. GetSupportPath resolves bare reference names through SupportPath, so that
 * property must be filled before any drawing is analysed. The command SC_ProjectRestore unpacks a
 * ZIP archive into a temporary folder and reads ArchivInfo.xml from it. It creates project and
 * object-profile records in dBase tables, numbered through NewID, copies only the files that
 * IsWithin accepts, and logs every step to ArchivRestore.xml.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO.Compression;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using System.Runtime.InteropServices;
using braraVia.AutoCAD;
using braraVia.Common;
using braraVia.Properties;
using Microsoft.Win32;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

#pragma warning disable 1591

namespace braraVia.SelraTix
{
	//-----------------------------------------------------------------------------------
	//-----------------------------------------------------------------------------------

	public class HPProjektArchiv
	{
		/// <summary>
		/// Set by SC_ProjectArchiv from its single LISP argument and used by OpenDialog for the
		/// root node and the per-field directory lookups.
		/// </summary>
		private string ProjectName { get; set; }
		/// <summary>
		/// Support directories, each ending in "/", so GetSupportPath can append a bare file name
		/// directly. It stays null until SC_ProjectArchiv fills it.
		/// </summary>
		private List<string> SupportPath { get; set; }

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		[LispFunction("SC_ProjectArchiv")]
		public ResultBuffer SC_ProjectArchiv(ResultBuffer Name)
		{
			// Called without arguments, the function does nothing and returns nil to LISP.
			if (Name != null)
			{
				TypedValue[] tmp = Name.AsArray();
				// Exactly one string argument is accepted. Any other count or type returns nil
				// before any state is changed.
				if (tmp.Length == 1 && tmp[0].TypeCode == (int) LispDataType.Text)
				{
					ProjectName = tmp[0].Value.ToString();
				}
				else
				{
					return null;
				}

				//Projektverzeichnisse besorgen
				var project = new Project(ProjectName);
				ProjectInfos projectFolders = project.Infos;

				// This must happen before OpenDialog, because HP_GetXRefs resolves bare reference
				// names through SupportPath while the dialog is being filled.
				SupportPath = GetCompleteSupportPath();

				// OpenDialog reads the ProjectName and SupportPath set just above, so the call
				// order matters.
				OpenDialog();
			}
			// Both exits return null, so the LISP caller gets nil whatever the dialog did.
			return null;
		}
		
		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		public void OpenDialog()
		{
			// The dialog is only filled through the Add*Node calls and properties below. What it
			// does with them once shown is outside this method.
			SCDialogs.dlgProjektarchivierung dlg = new SCDialogs.dlgProjektarchivierung();

			dlg.SupportPath = SupportPath;

			// Each hatch pattern is passed as a pair {PatternName, FileName}, and the linetypes
			// below use the same layout.
			List<braraVia.AutoCAD.HatchPatternName> hats = Hatches.HatchPatterns;
			List<string[]> hatches = new List<string[]>();

			foreach (braraVia.AutoCAD.HatchPatternName h in hats)
			{
				hatches.Add(new string[] { h.PatternName, h.FileName });
			}

			dlg.Hatches = hatches;

			List<braraVia.AutoCAD.LinetypeDefinition> lines = Linetypes.LinetypePatterns;
			List<string[]> lineTypes = new List<string[]>();

			foreach (braraVia.AutoCAD.LinetypeDefinition l in lines)
			{
				lineTypes.Add(new string[] { l.PatternName, l.FileName });
			}

			dlg.Linetypes = lineTypes;

			// The root node is added before any tab or file node, which the tab and file nodes
			// below hang under.
			dlg.AddRootNode(ProjectName);

			//Projektverzeichnisse besorgen
			ProjectFolders projectFolders = Projects.GetProjectFolders(true);
			
			// Index i pairs the i-th ProjectFolders entry, used as the tab caption, with the i-th
			// database field name below.
			string[] extTabs = new string[6];

			string[] dbFieldName = new string[] { "Z_PFAD", "R_PFAD", "S_PFAD", "T_PFAD", "K_PFAD", "M_PFAD" };
			
			string[] projectDirs = new string[6];
			
			// The count of six matches the six field names. A ProjectFolders object with fewer
			// entries would fail at the indexer.
			for (int i = 0; i < 6; i++)
			{
				extTabs[i] = projectFolders[i];
				// This is the directory stored for this project in the given field, for example
				// the path held in S_PFAD.
				projectDirs[i] = Projects.GetProjectFolder(ProjectName, dbFieldName[i]);

				// A tab node is added even when its directory does not exist, so every tab appears
				// in the dialog.
				dlg.AddTabNode(extTabs[i], projectDirs[i], dbFieldName[i]);

				//Zu verarbeitende Dateitypen besorgen
				string RegKeyFilter = @"Software\braraVia\SelraTix\" + braraVia.Properties.Version.Name + braraVia.Properties.Version.MainRelease + @"\Projektmanager\Dateityp";
				// The key is opened read-only under HKEY_CURRENT_USER, and its path includes the
				// product version name and main release. When the key is missing, the filter stays
				// empty and falls back to "*.*".
				RegistryKey RegistryAENDER = Registry.CurrentUser.OpenSubKey(RegKeyFilter);

				string myFilter = "";

				if (RegistryAENDER != null)
				{
					// The value is named after the tab caption. A missing value returns null,
					// which the next check treats like an empty string.
					myFilter = (string) RegistryAENDER.GetValue(extTabs[i]);
				}

				if (myFilter == "" || myFilter == null)
				{
					myFilter = "*.*";
				}

				// A missing or empty project directory leaves the tab without file nodes instead
				// of throwing from GetFiles.
				if (System.IO.Directory.Exists(projectDirs[i]))
				{
					// The filter is a single search pattern such as "*.dwg". GetFiles returns full
					// paths, and they are used unchanged below.
					string[] files = System.IO.Directory.GetFiles(projectDirs[i], myFilter);

					foreach (string file in files)
					{
						// The node key carries the field name after a "#", for example
						// "plan.dwg#Z_PFAD" prefixed by its full path, so the dialog can tell
						// which project directory a file came from.
						dlg.AddFileNode(extTabs[i], file + "#" + dbFieldName[i]);

						// The comparison is upper-cased, so both ".dwg" and ".DWG" files are
						// analysed for references and profiles.
						if (file.ToUpper().EndsWith(".DWG"))
						{
							// Each drawing is opened and closed inside HP_GetXRefs, so large
							// folders make filling the dialog slow.
							List<string[]> XRefs = HP_GetXRefs(file);

							if (XRefs.Count > 0)
							{
								foreach (string[] ss in XRefs)
								{
									// Rows marked "objectprofile" carry the profile's file path in
									// ss[3], and the dialog receives it together with the true
									// flag. ss[0] is the parent node and ss[1] the child name.
									if (ss[2] == "objectprofile")
									{
										dlg.AddFileNode(ss[0], ss[1], true, ss[3]);
									}
									else
									{
										// Reference rows are hung under their parent drawing path
										// ss[0].
										dlg.AddFileNode(ss[0], ss[1]);
									}
								}
							}
						}
					}
				}

				// This runs once per tab, inside the loop, so the tree is expanded again after
				// each tab is added.
				dlg.ExpandAllNodes();
			}
			
			// The dialog is shown modally, so the LISP call does not return until it is closed.
			dlg.ShowDialog();
		}
		
		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		public List<string[]> HP_GetXRefs(string FileName)
		{
			// The editor of the document active at call time is captured before the drawing is
			// opened, so all messages go to that document's command line.
			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			TRANSMITTALLib.TransmittalFile TransFile;

			// Create a transmittal operation object
			TRANSMITTALLib.TransmittalOperation oTrans = new TRANSMITTALLib.TransmittalOperation();

			// The same editor also reports the failure message in the catch block below.
			ed.WriteMessage("Ich analysiere die Datei " + FileName + "\n");

			string DwgPath = FileName;

			List<string[]> Files = new List<string[]>();

			try
			{
				// The drawing is opened as a document and made current. The profile lookup below
				// selects through braraVia.AutoCAD.Docs.CurrentEd after this switch.
				Document doc = Application.DocumentManager.Open(FileName);
				Application.DocumentManager.CurrentDocument = doc;

				// The installed object profiles are loaded once per drawing and looked up by ID
				// after the reference walk.
				ObjectProfiles ops = new ObjectProfiles(true);

				// The graph is walked only when the drawing is reported as newly added. Otherwise
				// no reference rows are produced, but the object profiles are still collected.
				if (oTrans.addDrawingFile(DwgPath, out TransFile) == TRANSMITTALLib.AddFileReturnVal.eFileAdded)
				{
					// Get the graph root with COM cast
					TRANSMITTALLib.TransmittalFilesGraph oGraphInterfacePtr = oTrans.graphInterfacePtr();

					TRANSMITTALLib.TransmittalFile oRoot = oGraphInterfacePtr.getRoot();

					// Add the root to the unprocessed list
					List<TRANSMITTALLib.TransmittalFile> unProcessed = new List<TRANSMITTALLib.TransmittalFile>();
					// The list works as a queue: items are taken from index 0 and dependents are
					// appended at the end, so the graph is walked breadth-first from the drawing
					// itself.
					unProcessed.Add(oRoot);

					// step through all the unprocessed files
					while (unProcessed.Count > 0)
					{
						// Get the item from the front of the list 
						TransFile = unProcessed[0];

						// Remove the item
						unProcessed.RemoveAt(0);

						// get the number of dependents for this file
						int nDependentCount = TransFile.numberOfDependents;
						// loop through each dependent file

						for (int i = 0; i < nDependentCount; i++)
						{
							// Each dependent is queued whether or not it produces a row, so
							// references of references are also reached.
							TRANSMITTALLib.TransmittalFile oDepFile = TransFile.getDependent(i);

							// Add the new dependent to the unprocessed list in case it has dependents
							unProcessed.Add(oDepFile);

							string name = oDepFile.sourcePath;

							// A row is produced only for a parent with a non-empty path and for a
							// dependent whose path differs from its parent's.
							if ((TransFile.sourcePath.Length > 0) && (TransFile.sourcePath != oDepFile.sourcePath))
							{
								string xRefFullPath = oDepFile.sourcePath;

								// A name without a backslash is treated as a bare name. For
								// example, "ref.dwg" found in the support path "C:/Support/"
								// becomes "C:/Support/ref.dwg". When no support path holds it,
								// GetSupportPath returns "" and the bare name is kept.
								if (!xRefFullPath.Contains("\\"))
								{
									xRefFullPath = GetSupportPath(xRefFullPath) + xRefFullPath;
								}

								// Row layout is {parent path, dependent path, "file", ""}.
								// OpenDialog only uses the first two entries for rows of this
								// kind.
								Files.Add(new string[] { TransFile.sourcePath, xRefFullPath, "file", "" });
							}
						}
					}
				}
				ObjectProfile o;
				string objectProfilPath;
				string profileName;

				// The profile IDs come from the drawing that was just made current.
				List<string> profileIDs = HP_GetOVProfiles();

				foreach (string s in profileIDs)
				{
					objectProfilPath = "";

					// The indexer yields null for an unknown ID, which selects the fallback text
					// below.
					if ((o = ops[s]) != null)
					{
						profileName = o.Name;
						objectProfilPath = o.FullPath;
					}
					else
					{
						// An unknown ID still produces a row, with an explanatory suffix and an
						// empty profile path.
						profileName = s + " (ID nicht in der Liste der Objektprofile gefunden)";
					}

					// Row layout is {drawing path, profile name, "objectprofile", profile file
					// path}, which OpenDialog reads as ss[0] to ss[3].
					Files.Add(new string[] { FileName, profileName, "objectprofile", objectProfilPath });
				}

				// Closing without saving leaves the analysed drawing unchanged on disk.
				doc.CloseAndDiscard();
			}
			catch (System.Exception ex)
			{
				// A failure anywhere above only writes a message. The rows collected so far are
				// still returned.
				ed.WriteMessage("Fehler beim Analysieren der Datei " + FileName + ": " + ex.Message + "\n");
			}
			
			return Files;
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		public List<string> HP_GetOVProfiles()
		{
			List<string> aProfiles = new List<string>();
			
			// The empty array keeps the length check below valid when the selection fails or
			// throws.
			ObjectId[] aObjectIds = new ObjectId[0];
			PromptSelectionResult aSsGet;
			string msg;
			
			try
			{
				// Selection is limited by Filter.AllScObjOfModelSpace.
				aSsGet = braraVia.AutoCAD.Docs.CurrentEd.SelectAll(new SelectionFilter(Filter.AllScObjOfModelSpace));

				// Any status other than OK, or an empty selection, leaves the ID array empty and
				// the method returns an empty list.
				if (aSsGet.Status == PromptStatus.OK && aSsGet.Value.Count > 0)
					aObjectIds = aSsGet.Value.GetObjectIds();
			}
			catch (System.Exception e)
			{
				msg = e.Message;
			}

			if (aObjectIds.Length > 0)
			{
				ScObjDatas oList = new ScObjDatas();

				// The selected object IDs are converted into data records whose ScData.Prof holds
				// the profile ID.
				ScObj.FromObjList(aObjectIds, out oList);

				// Distinct leaves one entry per profile ID, even when many objects share a
				// profile.
				IEnumerable<string> query = oList.Select(oItem => oItem.ScData.Prof).Distinct();

				foreach (string oItem in query)
				{
					aProfiles.Add(oItem);
				}
			}
			
			// The list may be empty, and HP_GetXRefs then adds no profile rows.
			return aProfiles;
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		string GetSupportPath(string FileName)
		{
			// An empty result means no support directory holds the file, and the caller then keeps
			// the bare name.
			string test = "";

			// Directories are checked in list order and the first hit wins, so an earlier support
			// path shadows later ones holding the same file name.
			foreach (string path in SupportPath)
			{
				// The plain concatenation needs each entry to end in a separator, which
				// GetCompleteSupportPath guarantees.
				if (System.IO.File.Exists(path + FileName))
				{
					test = path;
					break;
				}
			}

			return test;
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		List<string> GetCompleteSupportPath()
		{
			// Entries of the list returned by AcadSupportPaths are changed in place and the same
			// list is returned.
			List<string> supportPath = braraVia.AutoCAD.AcadApp.AcadSupportPaths;

			for (int i = 0; i < supportPath.Count; i++)
			{
				// Only a missing "/" is added. An entry "C:/Lib/PAT" becomes "C:/Lib/PAT/", while
				// "C:/Lib/PAT/" is left as it is.
				if (!supportPath[i].EndsWith("/"))
				{
					supportPath[i] += "/";
				}
			}

			return supportPath;
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		[CommandMethod("SC_ProjectRestore")]

		public void SC_ProjectRestore()
		{
			// Keyed by database field name. A duplicate DBFieldName in the archive makes Add
			// throw, and the catch block logs it as an Error element.
			Dictionary<string, string> ProjectDirs = new Dictionary<string, string>();
			string ArchiveName;
			
			System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			// Only .zip archives are offered in the open dialog.
			dlg.Filter = "Archiv-Dateien (*.zip)|*.zip";
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				ArchiveName = dlg.FileName;
				
				// Cancelling the dialog or choosing a path that no longer exists ends the command
				// silently, without creating a log.
				if (System.IO.File.Exists(ArchiveName))
				{
					Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
					ed.WriteMessage("Archivdatei: " + ArchiveName + "\n");
					// DoEvents lets the command line show the message before the slow extraction
					// starts.
					System.Windows.Forms.Application.DoEvents();

					//temporäres Verzeichnis in dem die Archiv-Datei entpackt wird
					string TempPath = System.IO.Path.GetTempPath() + "SCArchiv" + DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString().PadLeft(2, '0') + DateTime.Today.Day.ToString().PadLeft(2, '0') + DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0') + "/";

					//Vorbereiten der XML-Datei zum Protokollieren des Wiederherstellungsvorganges
					using (XmlWriter writer = XmlWriter.Create(ScProduct.ScProductDataPath + @"DBK/ArchivRestore.xml"))
					{
						try
						{
							// The log is written to a fixed file under the product's DBK folder,
							// so each restore overwrites the previous log.
							writer.WriteStartDocument();
							writer.WriteStartElement("Projektwiederherstellung");
							writer.WriteStartElement("Archivinfo");
							writer.WriteElementString("ArchiveName", ArchiveName);
							// TempPath is built from year, zero-padded month, day, hour, minute
							// and second plus a trailing "/", so restores started in different
							// seconds extract into separate folders and file names can be appended
							// directly.
							writer.WriteElementString("TempPath", TempPath);
							writer.WriteEndElement();

							System.IO.Directory.CreateDirectory(TempPath);

							using (System.IO.Compression.ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(ArchiveName))
							{
								ed.WriteMessage("Ich extrahiere " + archive.Entries.Count.ToString() + " Dateien aus dem Projektarchiv...\n");
								// ExtractToDirectory throws if a target file already exists, which
								// the fresh per-run folder avoids. The folder is not removed
								// afterwards.
								archive.ExtractToDirectory(TempPath);

								ed.WriteMessage("Ich analysiere die Archivdateien...\n");
								System.Windows.Forms.Application.DoEvents();

								// ArchivInfo.xml at the archive root drives all later steps.
								// Without it, only the Archivinfo element is logged.
								if (System.IO.File.Exists(TempPath + "ArchivInfo.xml"))
								{
									XDocument xdocument = XDocument.Load(TempPath + "ArchivInfo.xml");

									writer.WriteStartElement("ProjectData");

									IEnumerable <XElement> nodes = xdocument.Descendants("ProjectInfo").Elements("Name");
									// First throws when ProjectInfo has no Name element, and the
									// catch block logs this as an error.
									string pName = nodes.First().Value;
									writer.WriteElementString("ProjectName", pName);

									//Projektinfo anlegen
									DataRecord projectList = Projects.GetProjects();
									
									bool projectExist = false;
									int AccountingNumber = 0;

									// The lookup uses the upper-cased project name.
									if (projectList.ContainsKey(pName.ToUpper()))
									{
										// Answering No ends the restore before any file is copied
										// or any record is written.
										if (MessageBox.Show("Ich habe das Projekt " + pName + " bereits in der Projektliste gefunden.\n Soll ich die Daten in das bestehende Projekt integrieren?", "Projektimport", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
										{
											writer.WriteElementString("RestoreInfo", "Daten werden nicht in existierendes Projekt " + pName + " integriert. Vorgang abgebrochen");
											// This closes ProjectData, and WriteEndDocument then
											// closes the still open root element before the early
											// return.
											writer.WriteEndElement();
											writer.WriteEndDocument();

											return;
										}
										else
										{
											writer.WriteElementString("RestoreInfo", "Daten werden in existierendes Projekt " + pName + " integriert.");
										}

										// An existing project keeps its own directories, as the
										// loop below shows.
										projectExist = true;
									}

									nodes = xdocument.Descendants("ProjectInfo").Elements("ProjectDirectories");
									List<string[]> ProjectDirectories = new List<string[]>();

									// Each ProjectDirectories entry must have TabName,
									// TabDirectory and DBFieldName, or Value on a null element
									// throws.
									foreach (XElement n in nodes)
									{
										XElement tabNode = n.Element("TabName");
										string tabName = tabNode.Value;
										tabNode = n.Element("TabDirectory");
										string tabDirectory = tabNode.Value;
										tabNode = n.Element("DBFieldName");
										string dbFieldName = tabNode.Value;

										// For an existing project, the directory stored in the
										// database replaces the archived one, so files land where
										// that project already lives.
										if (projectExist)
										{
											string dir = Projects.GetProjectFolder(pName, dbFieldName);

											// Entries are {field name, directory}, the layout that
											// the file copy loop searches by field name.
											ProjectDirectories.Add(new string[] { dbFieldName, dir });
											ProjectDirs.Add(dbFieldName, dir);
										}
										else
										{
											ProjectDirectories.Add(new string[] { dbFieldName, tabDirectory });
											ProjectDirs.Add(dbFieldName, tabDirectory);
										}
									}

									if (!projectExist)
									{
										// The project number is drawn before the database is
										// opened here, because NewID destroys the DBServer
										// instance when it finishes.
										AccountingNumber = NewID("P_NR");

										if (DBServer.CreateInstance())
										{
											writer.WriteStartElement("ProjectCreate");

											// A new record is appended to projekte.dbf and each
											// column is set on that record.
											object c = DBServer.OpenDb(ScProduct.ScProductDataPath + @"DBK/projekte.dbf");

											DBServer.Append(c);
											DBServer.ValueSet(c, "P_NR", AccountingNumber);
											writer.WriteElementString("P_NR", AccountingNumber.ToString());

											DBServer.ValueSet(c, "P_NAME", pName);
											writer.WriteElementString("P_NAME", pName);

											DBServer.ValueSet(c, "BEARBEITER", System.Environment.MachineName);
											writer.WriteElementString("BEARBEITER", System.Environment.MachineName);

											DBServer.ValueSet(c, "BEARB_NAME", System.Environment.UserName);
											writer.WriteElementString("BEARBEITER", System.Environment.MachineName);

											DBServer.ValueSet(c, "ERZEUGER", System.Environment.MachineName);
											writer.WriteElementString("ERZEUGER", System.Environment.MachineName);

											DBServer.ValueSet(c, "ERZ_NAME", System.Environment.UserName);
											writer.WriteElementString("ERZ_NAME", System.Environment.UserName);

											DBServer.ValueSet(c, "FIRSTTIME", DateTime.Now.ToLongTimeString());
											writer.WriteElementString("FIRSTTIME", DateTime.Now.ToLongTimeString());

											DBServer.ValueSet(c, "FIRSTWRITE", DateTime.Now.Date);
											writer.WriteElementString("FIRSTWRITE", DateTime.Now.Date.ToString());

											DBServer.ValueSet(c, "PARENT", "0");
											writer.WriteElementString("PARENT", "0");

											DBServer.ValueSet(c, "LASTTIME", DateTime.Now.ToLongTimeString());
											writer.WriteElementString("LASTTIME", DateTime.Now.ToLongTimeString());

											DBServer.ValueSet(c, "LASTWRITE", DateTime.Now.Date);
											writer.WriteElementString("LASTWRITE", DateTime.Now.Date.ToString());

											// The field names from the archive, such as S_PFAD,
											// are used directly as column names for the directory
											// values.
											foreach (string[] s in ProjectDirectories)
											{
												DBServer.ValueSet(c, s[0], s[1]);
												writer.WriteElementString(s[0], s[1].ToString());
											}

											// Closing the table ends the record. Nothing in this
											// block re-reads it.
											DBServer.Close(c);

											writer.WriteEndElement();
										}
									}

									// This closes ProjectData, which the early return above closed
									// on its own.
									writer.WriteEndElement();

									writer.WriteStartElement("ProjectFiles");

									nodes = xdocument.Descendants("Files").Elements("File");

									List<string[]> Copyfiles = new List<string[]>();

									foreach (XElement n in nodes)
									{
										XElement tabNode = n.Element("FileName");
										string fileName = tabNode.Value;
										tabNode = n.Element("PathName");
										string pathName = tabNode.Value;

										// An optional Location element overrides PathName, so it
										// decides the target directory.
										if (n.Element("Location") != null)
										{
											XElement tNode = n.Element("Location");
											pathName = tNode.Value;
										}

										tabNode = n.Element("FullFileName");
										string fullFileName = tabNode.Value;

										// Entries are {file name inside the archive, field name or
										// directory, full original file name}. The third entry is
										// not read again.
										Copyfiles.Add(new string[] { fileName, pathName, fullFileName });
									}

									foreach (string[] s in Copyfiles)
									{
										string[] TargetDir;
										string[] CopyFile = s;

										// This is a substring test against the space-separated
										// list, so a value such as "S_PFAD" selects the project
										// directory stored under that field name.
										if ("K_PFAD S_PFAD R_PFAD M_PFAD Z_PFAD T_PFAD".Contains(CopyFile[1]))
										{
											TargetDir = ProjectDirectories.Find(x => (x[0] == CopyFile[1]));
										}
										else
										{
											// Any other value is used as a literal directory, with
											// an empty field name.
											TargetDir = new string[] { "", CopyFile[1] };

											// The user is asked only when the directory lies
											// outside every non-empty project directory. Answering
											// No skips just this file.
											if (!ProjectDirectories.Exists(d => !string.IsNullOrEmpty(d[1]) && IsWithin(d[1], CopyFile[1])) && MessageBox.Show("Die Datei " + CopyFile[0] + " soll im Verzeichnis " + CopyFile[1] + " außerhalb der Projektverzeichnisse wiederhergestellt werden.\nSoll ich die Datei dorthin kopieren?", "Projektwiederherstellung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
											{
												continue;
											}
										}

										// The file is skipped unless IsWithin accepts the name
										// both under the temporary folder and under the target
										// directory.
										if (!IsWithin(TempPath, TempPath + CopyFile[0]) || !IsWithin(TargetDir[1], TargetDir[1] + CopyFile[0]))
										{
											continue;
										}

										// A missing target directory is created and logged before
										// copying.
										if (!System.IO.Directory.Exists(TargetDir[1]))
										{
											writer.WriteElementString("Directory", "Erzeuge " + TargetDir[1]);
											System.IO.Directory.CreateDirectory(TargetDir[1]);
										}
										
										// An existing target file is left untouched and not
										// logged, so a restore never overwrites project files.
										if ((System.IO.Directory.Exists(TargetDir[1]))&&(!System.IO.File.Exists(TargetDir[1] + CopyFile[0])))
										{
											writer.WriteStartElement("ProjectFile");
											writer.WriteElementString("FileName", CopyFile[0]);
											writer.WriteElementString("SourceDirectory", TempPath);
											writer.WriteElementString("TargetDirectory", TargetDir[1]);

											// The target path is a plain concatenation, so the
											// directory value must end in a separator.
											System.IO.File.Copy(TempPath + CopyFile[0], TargetDir[1] + CopyFile[0]);

											writer.WriteEndElement();
										}
									}

									writer.WriteEndElement();

									writer.WriteStartElement("Objectprofiles");

									nodes = xdocument.Descendants("ObjectProfiles").Elements("Profile");

									// All five lists are filled for every profile first and then
									// processed in order: profiles, blocks, hatches, linetypes.
									List<string[]> OPData = new List<string[]>();	//Name, ID, Description, Table
									List<string[]> OPPreview = new List<string[]>();	//ID, PreviewFileName
									List<string[]> OPBlocks = new List<string[]>();	//ID, BlockFileName, BlockSubPath
									List<string[]> OHatches = new List<string[]>();	//ID, HatchFileName
									List<string[]> OPLinetypes = new List<string[]>();	//ID, LineTypeFileName

									foreach (XElement n in nodes)
									{
										XElement tabNode = n.Element("Name");
										string name = tabNode.Value;
										tabNode = n.Element("ID");
										string id = tabNode.Value;
										tabNode = n.Element("Table");
										// Only Table is optional here. A missing Name, ID or
										// Description element throws, which aborts the rest of the
										// restore.
										string tabName = tabNode?.Value;
										tabNode = n.Element("Description");
										string description = tabNode.Value;
										
										// OPData entries follow the order of their comment: name,
										// ID, description, table.
										OPData.Add(new string[] { name, id, description, tabName });
										
										IEnumerable<XElement> query1 = n.Descendants("PreviewFiles").Elements("PreviewFile");
										
										foreach (XElement tgf in query1)
										{
											OPPreview.Add(new string[] { id, tgf.Element("PreviewFileName").Value });
										}
										
										IEnumerable<XElement> query2 = n.Descendants("Blocks").Elements("Block");
										
										foreach (XElement tgf in query2)
										{
											OPBlocks.Add(new string[] { id, tgf.Element("BlockFileName").Value, tgf.Element("BlockSubPath").Value });
										}
										
										IEnumerable<XElement> query3 = n.Descendants("Hatches").Elements("Hatch");
										
										foreach (XElement tgf in query3)
										{
											OHatches.Add(new string[] { id, tgf.Element("HatchFileName").Value });
										}
										
										IEnumerable<XElement> query4 = n.Descendants("Linetypes").Elements("Linetype");
										
										foreach (XElement tgf in query4)
										{
											OPLinetypes.Add(new string[] { id, tgf.Element("LinetypeFileName").Value });
										}
									}

									// Each profile gets its own ObjectProfile element inside
									// Objectprofiles.
									foreach (string[] s in OPData)
									{
										string[] OP = s;
										string targetDir;
										string id;
										bool createProfile = true;

										writer.WriteStartElement("ObjectProfile");
										writer.WriteElementString("ObjectProfileName", OP [0]);
										writer.WriteElementString("ObjectProfileID", OP[1]);

										targetDir = "";
									
										// Existence is checked by the ID stored in the archive,
										// not by name.
										if (ObjectProfiles.Exists(OP[1]))
										{
											writer.WriteElementString("ObjectProfileCheck", OP[0]+"(ID: " + OP[1] + ") existiert bereits");

											if (MessageBox.Show("Ich habe ein Objektprofil mit der Kennung "+OP[1]+" ("+OP[0]+") in der Liste der vorhandenen Objektprofile gefunden.\nSoll ich das existierende Obektprofil überschreiben?", "Projektwiederherstellung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
											{
												// Answering Yes keeps the installed profile, so no
												// new record is created and no preview files are
												// copied for it.
												ObjectProfile p = ObjectProfiles.Installed.Find(o => (o.ID == OP[1]));

												targetDir = p.Table;
												id = p.ID;

												// The table name gets a .DBF suffix when it lacks
												// one, comparing case-insensitively.
												if (!targetDir.ToUpper().EndsWith(".DBF"))
												{
													targetDir += ".DBF";
												}

												// Answering No leaves createProfile true, so the
												// archived profile is restored under a new ID next
												// to the existing one.
												createProfile = false;
											}
										}

										if (createProfile)
										{
											writer.WriteStartElement("ObjectProfileCreation");

											// The new ID comes from the OBJPROF counter. NewID
											// destroys the DBServer instance, so CreateInstance
											// below is needed again.
											id = NewID("OBJPROF").ToString();
											string uniqueID = NewUniqueID();
											// The table name is the ID padded to four digits: ID 7
											// gives "SCNT0007.DBF", and the DATEI column stores
											// "SCNT0007".
											targetDir = "SCNT" + id.ToString().PadLeft(4, '0') + ".DBF";

											if (DBServer.CreateInstance())
											{
												object c = DBServer.OpenDb(ScProduct.ScProductDataPath + @"DBK/objprof.dbf");

												DBServer.Append(c);
												DBServer.ValueSet(c, "DATEI", targetDir.ToUpper().Replace(".DBF",""));
												writer.WriteElementString("DATEI", targetDir.ToUpper().Replace(".DBF",""));

												DBServer.ValueSet(c, "PNAME", OP[0]);
												writer.WriteElementString("DATEI", OP[0]);

												DBServer.ValueSet(c, "UNIQUEID", uniqueID);
												writer.WriteElementString("UNIQEID", uniqueID);

												DBServer.ValueSet(c, "INFO", OP[2] + " wiederhergestellt am " + DateTime.Today.ToShortDateString());
												writer.WriteElementString("INFO", OP[2]);

												// NR stores the new ID as a number. Convert.ToInt32
												// works because NewID returned an int.
												DBServer.ValueSet(c, "NR", System.Convert.ToInt32(id));
												writer.WriteElementString("NR", id);

												DBServer.Close(c);
											}

											// Preview files go into a folder named after the new
											// ID under the product's GFK folder.
											string targetPath = ScProduct.ScProductDataPath + @"GFK/" + id.ToString() + @"/";

											if (!System.IO.Directory.Exists(targetPath))
											{
												System.IO.Directory.CreateDirectory(targetPath);
											}

											if (System.IO.Directory.Exists(targetPath))
											{
												writer.WriteStartElement("PreviewFiles");
												writer.WriteElementString("Count", OPPreview.Count.ToString());

												// Previews of all profiles are walked for every
												// restored profile.
												foreach (string[] ss in OPPreview)
												{
													string[] PV = ss;

													if (!IsWithin(TempPath, TempPath + PV[1]) || !IsWithin(targetPath, targetPath + PV[1]))
													{
														continue;
													}

													writer.WriteStartElement("PreviewFile");
													writer.WriteElementString("PreviewFileName", PV[1]);
													writer.WriteElementString("SourceDirectory", TempPath);
													writer.WriteElementString("TargetDirectory", targetPath);

													// Only previews whose archive ID matches this
													// profile are copied, and only when the target file
													// is absent. Any other entry is logged with
													// AlreadyExists "Ja".
													if ((OP[1] == PV[0]) && (!System.IO.File.Exists(targetPath + PV[1])))
													{
														writer.WriteElementString("AlreadyExists","No");
														System.IO.File.Copy(TempPath + PV[1], targetPath + PV[1]);
													}
													else
													{
														writer.WriteElementString("AlreadyExists","Ja");
													}
													
													writer.WriteEndElement();
												}

												writer.WriteEndElement();
											}
											
											writer.WriteEndElement();
										}

										writer.WriteEndElement();
									}

									// The support paths are read again, so each ends in "/" and
									// the Find calls below can match "/GFK/", "/PAT/" and "/LIN/".
									List<string> Support = GetCompleteSupportPath();

									writer.WriteStartElement("BlockFiles");

									// The first support path ending in "/GFK/" in any letter case
									// receives the block files. If none matches, the path is null
									// and CreateDirectory throws, which the catch block logs.
									string BlockTargetPath = Support.Find(s => s.ToUpper().EndsWith(@"/GFK/"));

									if (!System.IO.Directory.Exists(BlockTargetPath))
									{
										System.IO.Directory.CreateDirectory(BlockTargetPath);
									}

									if (System.IO.Directory.Exists(BlockTargetPath))
									{
										writer.WriteElementString("Count", OPBlocks.Count.ToString());

										foreach (string[] ss in OPBlocks)
										{
											string[] PV = ss;

											// The block is skipped unless IsWithin accepts its
											// name and subpath under the temporary folder and
											// under the block folder, for each of the four
											// combinations.
											if (!IsWithin(TempPath, TempPath + PV[1]) || !IsWithin(BlockTargetPath, BlockTargetPath + PV[2]) || !IsWithin(BlockTargetPath, BlockTargetPath + PV[2] + PV[1]) || !IsWithin(BlockTargetPath, BlockTargetPath + PV[1]))
											{
												continue;
											}

											string targetPath = BlockTargetPath;
										
											// A non-empty subpath is appended to the block folder.
											// If that folder cannot be created, the block goes
											// into the block folder itself.
											if (PV[2].Length > 0)
											{
												targetPath += PV[2];

												if (!System.IO.Directory.Exists(targetPath))
												{
													System.IO.Directory.CreateDirectory(targetPath);

													if (!System.IO.Directory.Exists(targetPath))
													{
														targetPath = BlockTargetPath;
													}
												}
											}

											writer.WriteStartElement("BlockFile");
											writer.WriteElementString("BlockFileName", PV[1]);
											writer.WriteElementString("SourceDirectory", TempPath);
											writer.WriteElementString("TargetDirectory", targetPath);

											// An existing block file is kept and only logged, the
											// same rule as for hatches and linetypes.
											if (!System.IO.File.Exists(targetPath + PV[1]))
											{
												writer.WriteElementString("AlreadyExists","Nein");
												System.IO.File.Copy(TempPath + PV[1], targetPath + PV[1]);
											}
											else
											{
												writer.WriteElementString("AlreadyExists","Ja");
											}
											
											writer.WriteEndElement();
										}
									}
									
									writer.WriteEndElement();

									writer.WriteStartElement("HatchFiles");

									// Hatch files go into the first support path ending in
									// "/PAT/". A missing match fails in the same way as the block
									// folder.
									string HatTargetPath = Support.Find(s => s.ToUpper().EndsWith(@"/PAT/"));

									if (!System.IO.Directory.Exists(HatTargetPath))
									{
										System.IO.Directory.CreateDirectory(HatTargetPath);
									}

									if (System.IO.Directory.Exists(HatTargetPath))
									{
										writer.WriteElementString("Count", OHatches.Count.ToString());

										foreach (string[] ss in OHatches)
										{
											string[] PV = ss;

											// Each hatch file name must stay inside both the
											// temporary folder and the hatch folder according to
											// IsWithin.
											if (!IsWithin(TempPath, TempPath + PV[1]) || !IsWithin(HatTargetPath, HatTargetPath + PV[1]))
											{
												continue;
											}

											writer.WriteStartElement("HatchFile");
											writer.WriteElementString("HatchFileName", PV[1]);
											writer.WriteElementString("SourceDirectory", TempPath);
											writer.WriteElementString("TargetDirectory", HatTargetPath);

											if (!System.IO.File.Exists(HatTargetPath + PV[1]))
											{
												writer.WriteElementString("AlreadyExists","Nein");
												System.IO.File.Copy(TempPath + PV[1], HatTargetPath + PV[1]);
											}
											else
											{
												writer.WriteElementString("AlreadyExists","Ja");
											}
											
											writer.WriteEndElement();
										}
									}
									
									writer.WriteEndElement();

									writer.WriteStartElement("LineTypeFiles");

									// Linetype files go into the first support path ending in
									// "/LIN/".
									string LinTargetPath = Support.Find(s => s.ToUpper().EndsWith(@"/LIN/"));

									if (!System.IO.Directory.Exists(LinTargetPath))
									{
										System.IO.Directory.CreateDirectory(LinTargetPath);
									}

									if (System.IO.Directory.Exists(LinTargetPath))
									{
										writer.WriteElementString("Count", OPLinetypes.Count.ToString());

										foreach (string[] ss in OPLinetypes)
										{
											string[] PV = ss;

											// Each linetype file name must stay inside both the
											// temporary folder and the linetype folder according
											// to IsWithin.
											if (!IsWithin(TempPath, TempPath + PV[1]) || !IsWithin(LinTargetPath, LinTargetPath + PV[1]))
											{
												continue;
											}

											writer.WriteStartElement("LineTypeFile");
											writer.WriteElementString("LineTypeFileName", PV[1]);
											writer.WriteElementString("SourceDirectory", TempPath);
											writer.WriteElementString("TargetDirectory", LinTargetPath);

											if (!System.IO.File.Exists(LinTargetPath + PV[1]))
											{
												writer.WriteElementString("AlreadyExists", "Nein");
												System.IO.File.Copy(TempPath +PV[1], LinTargetPath + PV[1]);
											}
											else
											{
												writer.WriteElementString("AlreadyExists","Ja");
											}
											
											writer.WriteEndElement();
										}
									}

									writer.WriteEndElement();

									// This closes Objectprofiles, which therefore also contains
									// the BlockFiles, HatchFiles and LineTypeFiles sections.
									writer.WriteEndElement();
									ed.WriteMessage("Projektwiederherstellung abgeschlossen\n");
									System.Windows.Forms.Application.DoEvents();
									// This closes the root element, so the log is complete before
									// WriteEndDocument.
									writer.WriteEndElement();
									writer.WriteEndDocument();
								}
								else
								{
									// Without ArchivInfo.xml nothing is restored. The extracted
									// files stay in the temporary folder.
									ed.WriteMessage("\n");
									MessageBox.Show("Ich habe keine Archivinformationen gefunden!" + Environment.NewLine + "Ich kann das Projekt nicht wiederherstellen!", "Projektwiederherstellung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

									return;
								}
							}
						}
						catch (System.Exception ex)
						{
							// The Error element is written inside whichever elements are open when
							// the exception occurs, and WriteEndDocument closes them all.
							writer.WriteStartElement("Error");
							writer.WriteElementString("ErrorMessage", ex.Message);
							writer.WriteElementString("ErrorSource", ex.Source);
							writer.WriteElementString("ErrorStackTrace", ex.StackTrace);
							writer.WriteEndElement();
							writer.WriteEndDocument();
							ed.WriteMessage("Projektwiederherstellung abgebrochen\n");
						}
					}
				}
			}
		}
		
		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		private int NewID(string SearchKey)
		{
			// If no row carries the key, the result stays 0 and no counter is changed.
			int R_Result = 0;

			// Keys are compared upper-cased, so callers may pass "p_nr" or "P_NR".
			SearchKey = SearchKey.ToUpper();

			DBServer.CreateInstance();

			object c = DBServer.OpenDb(ScProduct.ScProductDataPath + @"DBK/autoinc.dbf");

			// The table is scanned from the top in the order of the AUTOINC index until the key is
			// found.
			DBServer.SetOrder(c, "AUTOINC");
			DBServer.GoTop(c);

			while (DBServer.NotEOF(c))
			{
				if ((string)DBServer.ValueGet(c, "SEARCHKEY") == SearchKey)
				{
					// The stored counter is incremented and written back, and the new value is
					// returned: a counter of 41 becomes 42 in both places.
					R_Result = (int)DBServer.ValueGet(c, "COUNTER");
					R_Result++;
					DBServer.ValueSet(c, "COUNTER", R_Result);
					break;
				}
				DBServer.Skip(c);
			}

			DBServer.Close(c);

			// The instance is destroyed here, so callers must create a new one before further
			// DBServer calls.
			DBServer.DestroyInstance();

			return R_Result;
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		private static bool IsWithin(string baseDir, string path)
		{
			// Both paths are resolved with GetFullPath, so relative segments such as ".." are
			// applied before the comparison.
			string root = System.IO.Path.GetFullPath(baseDir);
			// A trailing "/" on the base keeps a sibling folder whose name only starts with the
			// base name from matching.
			if (!root.EndsWith("/"))
			{
				root += "/";
			}
			string full = System.IO.Path.GetFullPath(path);
			// The check is case-insensitive. The path counts as inside when it starts with the
			// base or equals the base itself.
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) || (full + "/").Equals(root, StringComparison.OrdinalIgnoreCase);
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------

		private string NewUniqueID()
		{
			string ID = "";

			// The ID joins the hexadecimal forms of the date and time parts and of the free space
			// on the first drive, with no separators. For example, minute 45 contributes "2D" and
			// second 5 contributes "5", so the length varies.
			ID = DateTime.Today.Year.ToString("X") + DateTime.Today.Month.ToString("X") + DateTime.Today.Day.ToString("X") + DateTime.Now.Hour.ToString("X") + DateTime.Now.Minute.ToString("X") + DateTime.Now.Second.ToString("X") + DateTime.Now.Millisecond.ToString("X") + System.IO.DriveInfo.GetDrives()[0].AvailableFreeSpace.ToString("X");

			return ID;
		}

		//-----------------------------------------------------------------------------------
		//-----------------------------------------------------------------------------------
	}
}
