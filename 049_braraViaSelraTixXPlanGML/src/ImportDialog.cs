/*
 * Runs an XPlanGML schema import from a Windows Forms dialog. The user gives three source
 * locations and picks an existing database file; on start they are copied into the read-only
 * properties and handed to a SchemaReader on a BackgroundWorker. The worker finds the schema
 * files, reads them and writes the schema. Messages from the reader and the worker go through
 * ReportProgress with a percentage of -1 and are appended to the log box. IsBusy is set once the
 * worker begins and cleared on completion, and Schema holds the reader only after a run that
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using braraVia.SelraTix.XPlanGML.Schema;

namespace braraVia.SelraTix.XPlanGML
{
    public class ImportDialog : braraVia.Forms.StdModal
    {
        #region Properties

        /// <summary>
        /// Copied from its text box each time an import starts, so later edits to the box do not
        /// affect a running import.
        /// </summary>
        public string Schemafile { get; private set; }

        public string Codelists { get; private set; }

        public string Definitions { get; private set; }

        public string Databasefile { get; private set; }

        /// <summary>
        /// Set to true inside the worker, not when the button is clicked, and reset to false in
        /// OnImportCompleted on every outcome.
        /// </summary>
        public bool IsBusy { get; private set; }
               
        /// <summary>
        /// Cleared to null when a run starts and set again only when a run succeeds, so after a
        /// failed run it stays null.
        /// </summary>
        public SchemaReader Schema { get; private set; }

        #endregion

        #region Konstruktor / Destruktor

        public ImportDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region EVENT-Handler

        /// <summary>
        /// Webseite mit Schemadateien öffnen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenUrl(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.xplanungwiki.de/upload/XPlanGML/");
        }

        /// <summary>
        /// Konvertierungsfälle sollen mit importiert werden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chbCases_CheckedChanged(object sender, EventArgs e)
        {
            // The export and import table options follow the conversion cases option. Disabling
            // them leaves their Checked value unchanged, and OnImportStarted passes that value on
            // as it is.
            this.chbImport.Enabled = this.chbCases.Checked;
            this.chbExport.Enabled = this.chbCases.Checked;
        }

        /// <summary>
        /// Datenbankdatei wählen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectDatabaseFile(object sender, System.EventArgs e)
        {
            using (OpenFileDialog fileDlg = new OpenFileDialog())
            {
                fileDlg.AddExtension = true;
                fileDlg.CheckFileExists = true;
                // With no file chosen yet, the name pattern is the initial file name; otherwise
                // the previous choice is preselected.
                if (String.IsNullOrEmpty(this.edtDatabase.Text)) fileDlg.FileName = "XPlanGML.V*.db"; else fileDlg.FileName = this.edtDatabase.Text;
                fileDlg.Filter = "XPlanGML-Datenbankdateien XPlanGML.V*.db|XPlanGML.V*.db";
                fileDlg.FilterIndex = 0;
                fileDlg.Multiselect = false;
                fileDlg.ShowHelp = false;
                fileDlg.ShowReadOnly = false;
                fileDlg.Title = "Datenbankdatei wählen";
                if (fileDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The path is stored only if the file exists, because the import refuses a
                    // database path that does not exist.
                    if(System.IO.File.Exists(fileDlg.FileName))
                    {
                        this.edtDatabase.Text = fileDlg.FileName;
                    }
                }
            }
        }

        /// <summary>
        /// Import starten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRunImport(object sender, EventArgs e)
        {
            // A second click while a run is active only shows a notice and starts nothing.
            if (!this.IsBusy)
            {
                Schemafile = edtSchema.Text;
                Databasefile = edtDatabase.Text;
                Codelists = edtCodelists.Text;
                Definitions = edtDef.Text;
                // The checks run in the order of the fields, and only the first empty one is
                // reported per click.
                if (String.IsNullOrEmpty(Schemafile))
                {
                    MessageBox.Show(this, "Bitte geben Sie die URL der Basis-Schemadatei an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (String.IsNullOrEmpty(Codelists))
                {
                    MessageBox.Show(this, "Bitte geben Sie die URL der Codelisten an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (String.IsNullOrEmpty(Definitions))
                {
                    MessageBox.Show(this, "Bitte geben Sie die URL der Definitionen an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (String.IsNullOrEmpty(Databasefile) || !File.Exists(Databasefile))
                {
                    MessageBox.Show(this, "Bitte geben Sie den Pfad zur Datenbankdatei an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Clearing Schema first means a caller never sees the result of an earlier run
                    // after a new one fails.
                    Schema = null;
                    edtInfo.Text = "Import gestartet:";
                    //Starte Hintergrundthread
                    BackgroundWorker oWorker = new BackgroundWorker();
                    // All handlers are attached before RunWorkerAsync. ProgressChanged and
                    // RunWorkerCompleted are raised on the thread that started the worker, so they
                    // can write to the log box.
                    oWorker.DoWork += OnImportStarted;
                    oWorker.ProgressChanged += OnImportProgress;
                    oWorker.RunWorkerCompleted += OnImportCompleted;
                    oWorker.WorkerReportsProgress = true;
                    oWorker.WorkerSupportsCancellation = true;
                    oWorker.RunWorkerAsync();
                }
            }
            else
            {
                MessageBox.Show(this, "Der Import läuft bereits!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Thread: Import starten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnImportStarted(object sender, DoWorkEventArgs e)
        {
            // Because this runs on the worker thread, a click in the short gap before this line
            // still passes the IsBusy guard.
            this.IsBusy = true;

            BackgroundWorker oWorker = sender as BackgroundWorker;
            SchemaReader oSchem = null;

            //Schemadateien suchen
            try
            {
                // A percentage of -1 marks a text-only report, which is the only kind
                // OnImportProgress handles.
                oWorker.ReportProgress(-1, "\r\nSuche Schemadateien:");

                oSchem = new SchemaReader();
                oSchem.SchemaUrl = Schemafile;
                oSchem.CodelistUrl = Codelists;
                oSchem.DefinitionsUrl = Definitions;
                oSchem.SourceDatabasefile = Databasefile;
                oSchem.ImportCases = this.chbCases.Checked;
                oSchem.ImportExporttable = this.chbExport.Checked;
                oSchem.ImportImporttable = this.chbImport.Checked;
                // Forwards the reader's own progress messages to the UI thread. Null or empty
                // messages are dropped.
                oSchem.ProgressChanged += delegate(object s, SchemaReaderEventArgs args)
                {
                    if (!String.IsNullOrEmpty(args.Message))
                        oWorker.ReportProgress(-1, args.Message);
                };
                oSchem.GetSchemaFiles();
                // Lists the found schema files in the log, one per line.
                oWorker.ReportProgress(-1, "\r\n" + String.Join("\r\n", oSchem.SchemaFiles.ToArray()));
            }
            catch (ArgumentNullException ex)
            {
                // Both wrapped exceptions reach OnImportCompleted through e.Error, which logs the
                // new message and the stack trace. Other exceptions pass through unwrapped.
                throw new Exception("Bitte wählen Sie zunächst die Basis-Schemadatei und die Zieldatenbank!", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw new Exception("Ich kann die Datei " + ex.FileName + " nicht finden!", ex);
            }

            //Schemadateien lesen
            if (oSchem != null)
            {
                oWorker.ReportProgress(-1, "\r\nLese Schemadateien:");
                oSchem.ReadSchema();
                // The names are copied and sorted, so the log is alphabetical and the reader's own
                // collection is not reordered.
                List<string> names = new List<string>(oSchem.EnumerationNames);
                names.Sort();
                // An empty string is not null, so this adds a blank line to the log.
                oWorker.ReportProgress(-1, string.Empty);
                oWorker.ReportProgress(-1, names.Count + " Enumerationen eingelesen:\r\n" + String.Join("\r\n", names.ToArray()));

                //Schemadatei in Datenbank schreiben
                oSchem.WriteSchema();
            }
            // Hands the reader to OnImportCompleted, which stores it in Schema.
            e.Result = oSchem;
        }

        /// <summary>
        /// Thread: Bericht Ausführungsfortschritt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnImportProgress(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Reports with any other percentage, or with no state object, are ignored.
            if (e.ProgressPercentage == -1)
                if(e.UserState != null)
                    WriteLog(e.UserState.ToString());
        }

        /// <summary>
        /// Thread: Bericht Ausführung komplett
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnImportCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Error is tested before Result is read, because reading Result on a failed worker
            // throws.
            if (e.Error != null)
            {
                WriteLog(e.Error.Message + "\r\n" + e.Error.StackTrace);
            }
            else if (e.Cancelled)
            {
                WriteLog("Abbruch durch Benutzer");
            }
            else if (e.Result != null && e.Result.GetType() == typeof(SchemaReader))
            {
                Schema = e.Result as SchemaReader;
                WriteLog("\r\nImport erfolgreich abgeschlossen!");
            }
            // Runs after every branch, so the next click can start a new import.
            this.IsBusy = false;
        }

        /// <summary>
        /// Anzeigefeld aktualisieren
        /// </summary>
        /// <param name="sLine"></param>
        private void WriteLog(string sLine)
        {
            // Each entry is put on a new line below the text already there, which starts as the
            // line written in OnRunImport.
            this.edtInfo.Text += "\r\n" + sLine;
            // Moves the caret to the end and scrolls there, so the newest entry stays visible.
            this.edtInfo.Select(this.edtInfo.Text.Length, 0);
            this.edtInfo.ScrollToCaret();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Komponenten-Designer

        private System.Windows.Forms.TextBox edtSchema;
        private System.Windows.Forms.TextBox edtDatabase;
        private System.Windows.Forms.Button pbDatabase;
        private System.Windows.Forms.Button pbImport;
        private System.Windows.Forms.TextBox edtInfo;
        private System.Windows.Forms.Label txtSchema;
        private System.Windows.Forms.Label txtDatabase;
        private System.Windows.Forms.Label txtCodelists;
        private System.Windows.Forms.TextBox edtCodelists;
        private System.Windows.Forms.Label txtDef;
        private System.Windows.Forms.TextBox edtDef;
        /// <summary>
        /// Starts checked and is wired to chbCases_CheckedChanged, so the two table options begin
        /// enabled and checked.
        /// </summary>
        private System.Windows.Forms.CheckBox chbCases;
        private System.Windows.Forms.CheckBox chbExport;
        private System.Windows.Forms.CheckBox chbImport;
        private System.Windows.Forms.GroupBox grpSchema;
        private System.Windows.Forms.LinkLabel urlSchema;

       
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.edtSchema = new System.Windows.Forms.TextBox();
            this.edtDatabase = new System.Windows.Forms.TextBox();
            this.pbDatabase = new System.Windows.Forms.Button();
            this.pbImport = new System.Windows.Forms.Button();
            this.edtInfo = new System.Windows.Forms.TextBox();
            this.txtSchema = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.Label();
            this.txtCodelists = new System.Windows.Forms.Label();
            this.edtCodelists = new System.Windows.Forms.TextBox();
            this.txtDef = new System.Windows.Forms.Label();
            this.edtDef = new System.Windows.Forms.TextBox();
            this.chbCases = new System.Windows.Forms.CheckBox();
            this.chbExport = new System.Windows.Forms.CheckBox();
            this.chbImport = new System.Windows.Forms.CheckBox();
            this.grpSchema = new System.Windows.Forms.GroupBox();
            this.urlSchema = new System.Windows.Forms.LinkLabel();
            this.grpSchema.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.Location = new System.Drawing.Point(593, 375);
            this.pbHelp.Visible = false;
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(499, 375);
            this.pbCancel.Visible = false;
            // 
            // pbAccept
            // 
            this.pbAccept.Location = new System.Drawing.Point(405, 375);
            this.pbAccept.Visible = false;
            // 
            // edtSchema
            // 
            this.edtSchema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtSchema.Location = new System.Drawing.Point(182, 30);
            this.edtSchema.Name = "edtSchema";
            this.edtSchema.Size = new System.Drawing.Size(481, 22);
            this.edtSchema.TabIndex = 4;
            this.edtSchema.Text = "http://www.xplanungwiki.de/upload/XPlanGML/5.0/Schema/XPlanGML.xsd";
            // 
            // edtDatabase
            // 
            this.edtDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtDatabase.Location = new System.Drawing.Point(185, 139);
            this.edtDatabase.Name = "edtDatabase";
            this.edtDatabase.ReadOnly = true;
            this.edtDatabase.Size = new System.Drawing.Size(374, 22);
            this.edtDatabase.TabIndex = 6;
            // 
            // pbDatabase
            // 
            this.pbDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDatabase.Location = new System.Drawing.Point(565, 137);
            this.pbDatabase.Name = "pbDatabase";
            this.pbDatabase.Size = new System.Drawing.Size(116, 23);
            this.pbDatabase.TabIndex = 5;
            this.pbDatabase.Text = "Durchsuchen...";
            this.pbDatabase.UseVisualStyleBackColor = true;
            this.pbDatabase.Click += new System.EventHandler(this.OnSelectDatabaseFile);
            // 
            // pbImport
            // 
            this.pbImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbImport.Location = new System.Drawing.Point(565, 375);
            this.pbImport.Name = "pbImport";
            this.pbImport.Size = new System.Drawing.Size(116, 23);
            this.pbImport.TabIndex = 7;
            this.pbImport.Text = "Importieren";
            this.pbImport.UseVisualStyleBackColor = true;
            this.pbImport.Click += new System.EventHandler(this.OnRunImport);
            // 
            // edtInfo
            // 
            this.edtInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtInfo.Location = new System.Drawing.Point(12, 189);
            this.edtInfo.Multiline = true;
            this.edtInfo.Name = "edtInfo";
            this.edtInfo.ReadOnly = true;
            this.edtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.edtInfo.Size = new System.Drawing.Size(669, 180);
            this.edtInfo.TabIndex = 8;
            // 
            // txtSchema
            // 
            this.txtSchema.AutoSize = true;
            this.txtSchema.Location = new System.Drawing.Point(6, 33);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.Size = new System.Drawing.Size(117, 13);
            this.txtSchema.TabIndex = 10;
            this.txtSchema.Text = "URL zur Schemadatei:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.AutoSize = true;
            this.txtDatabase.Location = new System.Drawing.Point(12, 142);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(145, 13);
            this.txtDatabase.TabIndex = 11;
            this.txtDatabase.Text = "Zu kopierende Datenbank:";
            // 
            // txtCodelists
            // 
            this.txtCodelists.AutoSize = true;
            this.txtCodelists.Location = new System.Drawing.Point(6, 61);
            this.txtCodelists.Name = "txtCodelists";
            this.txtCodelists.Size = new System.Drawing.Size(153, 13);
            this.txtCodelists.TabIndex = 13;
            this.txtCodelists.Text = "URL zum Codelisten-Ordner:";
            // 
            // edtCodelists
            // 
            this.edtCodelists.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtCodelists.Location = new System.Drawing.Point(182, 58);
            this.edtCodelists.Name = "edtCodelists";
            this.edtCodelists.Size = new System.Drawing.Size(481, 22);
            this.edtCodelists.TabIndex = 12;
            this.edtCodelists.Text = "http://www.xplanungwiki.de/upload/XPlanGML/5.0/Schema/Codelists/";
            // 
            // txtDef
            // 
            this.txtDef.AutoSize = true;
            this.txtDef.Location = new System.Drawing.Point(6, 89);
            this.txtDef.Name = "txtDef";
            this.txtDef.Size = new System.Drawing.Size(166, 13);
            this.txtDef.TabIndex = 15;
            this.txtDef.Text = "URL zu einzelnen Definitionen:";
            // 
            // edtDef
            // 
            this.edtDef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtDef.Location = new System.Drawing.Point(182, 86);
            this.edtDef.Name = "edtDef";
            this.edtDef.Size = new System.Drawing.Size(481, 22);
            this.edtDef.TabIndex = 14;
            this.edtDef.Text = "http://www.xplanungwiki.de/upload/XPlanGML/5.0/Schema/Definitions/";
            // 
            // chbCases
            // 
            this.chbCases.AutoSize = true;
            this.chbCases.Checked = true;
            this.chbCases.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbCases.Location = new System.Drawing.Point(15, 166);
            this.chbCases.Name = "chbCases";
            this.chbCases.Size = new System.Drawing.Size(195, 17);
            this.chbCases.TabIndex = 16;
            this.chbCases.Text = "Konvertierungsfälle übernehmen";
            this.chbCases.UseVisualStyleBackColor = true;
            this.chbCases.CheckedChanged += new System.EventHandler(this.chbCases_CheckedChanged);
            // 
            // chbExport
            // 
            this.chbExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbExport.AutoSize = true;
            this.chbExport.Checked = true;
            this.chbExport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbExport.Location = new System.Drawing.Point(330, 166);
            this.chbExport.Name = "chbExport";
            this.chbExport.Size = new System.Drawing.Size(163, 17);
            this.chbExport.TabIndex = 17;
            this.chbExport.Text = "Exporttabelle übernehmen";
            this.chbExport.UseVisualStyleBackColor = true;
            // 
            // chbImport
            // 
            this.chbImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbImport.AutoSize = true;
            this.chbImport.Checked = true;
            this.chbImport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbImport.Location = new System.Drawing.Point(517, 166);
            this.chbImport.Name = "chbImport";
            this.chbImport.Size = new System.Drawing.Size(164, 17);
            this.chbImport.TabIndex = 18;
            this.chbImport.Text = "Importtabelle übernehmen";
            this.chbImport.UseVisualStyleBackColor = true;
            // 
            // grpSchema
            // 
            this.grpSchema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSchema.Controls.Add(this.urlSchema);
            this.grpSchema.Controls.Add(this.txtSchema);
            this.grpSchema.Controls.Add(this.edtSchema);
            this.grpSchema.Controls.Add(this.edtCodelists);
            this.grpSchema.Controls.Add(this.txtCodelists);
            this.grpSchema.Controls.Add(this.txtDef);
            this.grpSchema.Controls.Add(this.edtDef);
            this.grpSchema.Location = new System.Drawing.Point(12, 12);
            this.grpSchema.Name = "grpSchema";
            this.grpSchema.Size = new System.Drawing.Size(669, 119);
            this.grpSchema.TabIndex = 19;
            this.grpSchema.TabStop = false;
            this.grpSchema.Text = "Schemadateien";
            // 
            // urlSchema
            // 
            this.urlSchema.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.urlSchema.AutoSize = true;
            this.urlSchema.Location = new System.Drawing.Point(510, 0);
            this.urlSchema.Name = "urlSchema";
            this.urlSchema.Size = new System.Drawing.Size(153, 13);
            this.urlSchema.TabIndex = 16;
            this.urlSchema.TabStop = true;
            this.urlSchema.Text = "XPlanGML-Schema-Webseite";
            this.urlSchema.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.urlSchema.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnOpenUrl);
            // 
            // ImportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 411);
            this.Controls.Add(this.grpSchema);
            this.Controls.Add(this.chbImport);
            this.Controls.Add(this.chbExport);
            this.Controls.Add(this.chbCases);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.edtInfo);
            this.Controls.Add(this.pbImport);
            this.Controls.Add(this.edtDatabase);
            this.Controls.Add(this.pbDatabase);
            this.MinimumSize = new System.Drawing.Size(640, 350);
            this.Name = "ImportDialog";
            this.ShowInTaskbar = true;
            this.Text = "XPlanGML Schema Import";
            this.Controls.SetChildIndex(this.pbDatabase, 0);
            this.Controls.SetChildIndex(this.edtDatabase, 0);
            this.Controls.SetChildIndex(this.pbImport, 0);
            this.Controls.SetChildIndex(this.edtInfo, 0);
            this.Controls.SetChildIndex(this.txtDatabase, 0);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.Controls.SetChildIndex(this.chbCases, 0);
            this.Controls.SetChildIndex(this.chbExport, 0);
            this.Controls.SetChildIndex(this.chbImport, 0);
            this.Controls.SetChildIndex(this.grpSchema, 0);
            this.grpSchema.ResumeLayout(false);
            this.grpSchema.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
