/*
 * A modal form collects three locations (the base schema file, the codelist folder and the
 * definitions folder) and runs the schema import on a BackgroundWorker, off the UI thread. The
 * Import button handler checks the fields and starts the worker. The worker builds a SchemaReader,
 * finds and reads the schema files, and sends its messages back as progress reports. Those reports
 * are appended to the read-only info box on the UI thread. The completion handler publishes the
 * reader through Schema, sets DialogResult, and then either closes the form or asks whether to
 * close it. IsBusy, raised by the worker and cleared on completion, makes the button handler
 * refuse a new run while one is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using braraVia.SelraTix.XPlanGML.Schema;

namespace braraVia.SelraTix.XPlanGML
{
    /// <summary>
    /// Formular für den Import des XPlanGML-Schema.
    /// </summary>
    class ImportDialog: Forms.StdModal
    {
        private System.Windows.Forms.TextBox edtSchema;
        private System.Windows.Forms.Button pbImport;
        private TextBox edtInfo;
        private Label txtSchema;
        private Label txtCodelists;
        private TextBox edtCodelists;
        private Label txtDef;
        private TextBox edtDef;
        private GroupBox grpSchema;
        private LinkLabel urlSchema;

        /// <summary>
        /// Dateiname der Datei, die die XML-Schemas enthält.
        /// </summary>
        public string Schemafile { get; private set; }
        /// <summary>
        /// Pfad des Ordners, in dem sich die Codelisten befinden.
        /// </summary>
        public string Codelists { get; private set; }
        /// <summary>
        /// Pfad des Ordners, in dem sich die weiteren Definitionen befinden.
        /// </summary>
        public string Definitions { get; private set; }

        /// <summary>
        /// Kennzeichnung, ob ein Importlauf gerade aktiv ist.
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Reader für das eingelesene XPlanGML-Schema.
        /// </summary>
        public SchemaReader Schema { get; private set; }

        /// <summary>
        /// Stays null here because nothing is added to it, which is why Dispose checks it before
        /// disposing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ImportDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the UI thread when Import is clicked. The three fields are copied into the
        /// public properties first, so the worker reads those properties instead of the controls.
        /// An empty field stops the run with an error box before anything else changes.
        /// </summary>
        private void OnRunImport(object sender, EventArgs e)
        {
            if (!IsBusy)
            {
                Schemafile = edtSchema.Text;
                Codelists = edtCodelists.Text;
                Definitions = edtDef.Text;

                if (string.IsNullOrEmpty(Schemafile))
                {
                    MessageBox.Show(this, "Bitte geben Sie die URL der Basis-Schemadatei an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (string.IsNullOrEmpty(Codelists))
                {
                    MessageBox.Show(this, "Bitte geben Sie die URL der Codelisten an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (string.IsNullOrEmpty(Definitions))
                {
                    MessageBox.Show(this, "Bitte geben Sie die URL der Definitionen an!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Drops the reader from an earlier run, so Schema stays null unless this run
                // completes successfully.
                Schema = null;

                edtInfo.Text = "Import gestartet:";

                // A new worker is made for each run. WorkerReportsProgress must be enabled before
                // RunWorkerAsync, otherwise ReportProgress in the worker throws
                // InvalidOperationException.
                var bwImport = new BackgroundWorker();
                bwImport.DoWork += OnImportStarted;
                bwImport.ProgressChanged += OnImportProgress;
                bwImport.RunWorkerCompleted += OnImportCompleted;
                bwImport.WorkerReportsProgress = true;
                bwImport.WorkerSupportsCancellation = true;
                bwImport.RunWorkerAsync();
            }
            else
            {
                MessageBox.Show(this, "Der Import läuft bereits!", "XPlanGML-Schemaimport", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Hintergrund-Thread für den Schemaimport.
        /// </summary>
        private void OnImportStarted(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Cleared again in OnImportCompleted, whatever the outcome.
            IsBusy = true;

            // Arbeitsthread
            var oWorker = (BackgroundWorker)sender;

            // ausgewählte Schemadateien bestimmen
            SchemaReader schema = null;
            try
            {
                // Progress value -1 marks a log message, and OnImportProgress only writes reports
                // that carry this value.
                oWorker.ReportProgress(-1, "\r\nSuche Schemadateien:");
                schema = new SchemaReader();

                schema.SchemaUrl = Schemafile;
                schema.CodelistUrl = Codelists;
                schema.DefinitionsUrl = Definitions;

                // Reader messages are routed through ReportProgress, which raises ProgressChanged
                // on the thread that started the worker (here the UI thread), where the text box
                // may be changed. Empty messages are dropped.
                schema.ProgressChanged += (s, args) =>
                {
                    if (!string.IsNullOrEmpty(args.Message))
                        oWorker.ReportProgress(-1, args.Message);
                };
                schema.GetSchemaFiles();

                oWorker.ReportProgress(-1, "\r\n" + string.Join("\r\n", schema.SchemaFiles.ToArray()));
            }
            catch (ArgumentNullException e1)
            {
                // These two failures are rethrown with a readable message. The worker hands any
                // exception to OnImportCompleted as e.Error, where its message and stack trace are
                // logged.
                throw new Exception("Bitte wählen Sie zunächst die Basis-Schemadatei und die Zieldatenbank!", e1);
            }
            catch (System.IO.FileNotFoundException e2)
            {
                throw new Exception("Ich kann die Datei " + e2.FileName + " nicht finden!", e2);
            }


            // XPlanGML-Datentypen einlesen
            if (schema != null)
            {
                oWorker.ReportProgress(-1, "\r\nLese Schemadateien:");
                schema.ReadSchema();

                // Copied into a list so the names can be sorted for the log. With three names, for
                // example, the log gets a line with 3 followed by the German header, then one name
                // per line.
                var aEnum = new List<string>(schema.EnumerationNames);
                aEnum.Sort();
                // An empty report still adds a blank line, because WriteLog prepends a line break.
                oWorker.ReportProgress(-1, string.Empty);
                oWorker.ReportProgress(-1, aEnum.Count.ToString() + " Enumerationen eingelesen:\r\n" + string.Join("\r\n", aEnum.ToArray()));

                schema.ToString();
            }

            // Handed to OnImportCompleted through e.Result, which is the only place Schema is set.
            e.Result = schema;
        }

        /// <summary>
        /// Anzeige der Importfortschritts
        /// </summary>
        private void OnImportProgress(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Any other percentage is ignored, and so is a report without a state object.
            if (e.ProgressPercentage == -1)
            {
                if (e.UserState != null)
                    WriteLog(e.UserState.ToString());
            }
        }

        /// <summary>
        /// Hintergrund-Thread wurde beendet.
        /// </summary>
        private void OnImportCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The order of the branches matters: an error wins over cancellation. Success needs a
            // result whose type is exactly SchemaReader, so a subclass would not match.
            if (e.Error != null)
            {
                WriteLog(e.Error.Message + "\r\n" + e.Error.StackTrace);
                // None keeps the modal form open so the logged message and stack trace stay
                // readable.
                DialogResult = DialogResult.None;
            }
            else if (e.Cancelled)
            {
                WriteLog("Abbruch durch Benutzer");
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            else if ((e.Result != null) && (e.Result.GetType() == typeof(SchemaReader)))
            {
                Schema = (SchemaReader)e.Result;
                WriteLog("\r\nImport erfolgreich abgeschlossen!");
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }

            IsBusy = false;

            // Wenn das Schema erfolgreich eingelesen wurde, wird der Dialog automatisch geschlossen,
            // wenn die Methode fehlgeschlagen ist, wird dies im Infofenster angezeigt.
            // In diesem Fall wird gefragt, ob der Dialog dennoch geschlossen werden soll.
            if ((DialogResult == System.Windows.Forms.DialogResult.OK) || (MessageBox.Show(this, "Der Import war nicht erfolgreich, soll ich den Dialog beenden?", "XPlanGML-Schema importieren", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                Close();
        }

        /// <summary>
        /// Gibt Information im Infofenster aus.
        /// </summary>
        private void WriteLog(string sLine)
        {
            // Appends instead of replacing, then puts the caret at the end and scrolls there so
            // the newest line is visible.
            edtInfo.Text += "\r\n" + sLine;
            edtInfo.Select(edtInfo.Text.Length, 0);
            edtInfo.ScrollToCaret();
        }

        private void OnOpenUrl(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the fixed schema web page to the shell, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start("http://www.xplanungwiki.de/upload/XPlanGML/");
        }

        // Release unmanaged resources. If disposing is true, release managed resources too.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// The inherited Help, Cancel and Accept buttons are hidden, and Import, wired to
        /// OnRunImport, sits at the bottom right in their place. The three path fields start with
        /// preset values that the user can overwrite.
        /// </summary>
        private void InitializeComponent()
        {
            this.edtSchema = new System.Windows.Forms.TextBox();
            this.pbImport = new System.Windows.Forms.Button();
            this.edtInfo = new System.Windows.Forms.TextBox();
            this.txtSchema = new System.Windows.Forms.Label();
            this.txtCodelists = new System.Windows.Forms.Label();
            this.edtCodelists = new System.Windows.Forms.TextBox();
            this.txtDef = new System.Windows.Forms.Label();
            this.edtDef = new System.Windows.Forms.TextBox();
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
            this.edtSchema.Location = new System.Drawing.Point(182, 27);
            this.edtSchema.Name = "edtSchema";
            this.edtSchema.Size = new System.Drawing.Size(474, 22);
            this.edtSchema.TabIndex = 4;
            this.edtSchema.TabStop = false;
            this.edtSchema.Text = "D:\\Daten\\braraVia\\Programmierung\\XPlanung\\XPlanGML5.0\\XPlanGML.xsd";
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
            this.edtInfo.Location = new System.Drawing.Point(12, 133);
            this.edtInfo.Multiline = true;
            this.edtInfo.Name = "edtInfo";
            this.edtInfo.ReadOnly = true;
            this.edtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.edtInfo.Size = new System.Drawing.Size(669, 236);
            this.edtInfo.TabIndex = 8;
            // 
            // txtSchema
            // 
            this.txtSchema.AutoSize = true;
            this.txtSchema.Location = new System.Drawing.Point(6, 30);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.Size = new System.Drawing.Size(117, 13);
            this.txtSchema.TabIndex = 10;
            this.txtSchema.Text = "URL zur Schemadatei:";
            // 
            // txtCodelists
            // 
            this.txtCodelists.AutoSize = true;
            this.txtCodelists.Location = new System.Drawing.Point(6, 58);
            this.txtCodelists.Name = "txtCodelists";
            this.txtCodelists.Size = new System.Drawing.Size(153, 13);
            this.txtCodelists.TabIndex = 13;
            this.txtCodelists.Text = "URL zum Codelisten-Ordner:";
            // 
            // edtCodelists
            // 
            this.edtCodelists.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtCodelists.Location = new System.Drawing.Point(182, 55);
            this.edtCodelists.Name = "edtCodelists";
            this.edtCodelists.Size = new System.Drawing.Size(474, 22);
            this.edtCodelists.TabIndex = 12;
            this.edtCodelists.Text = "D:\\Daten\\braraVia\\Programmierung\\XPlanung\\XPlanGML5.0\\Codelists\\";
            // 
            // txtDef
            // 
            this.txtDef.AutoSize = true;
            this.txtDef.Location = new System.Drawing.Point(6, 86);
            this.txtDef.Name = "txtDef";
            this.txtDef.Size = new System.Drawing.Size(166, 13);
            this.txtDef.TabIndex = 15;
            this.txtDef.Text = "URL zu einzelnen Definitionen:";
            // 
            // edtDef
            // 
            this.edtDef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtDef.Location = new System.Drawing.Point(182, 83);
            this.edtDef.Name = "edtDef";
            this.edtDef.Size = new System.Drawing.Size(474, 22);
            this.edtDef.TabIndex = 14;
            this.edtDef.Text = "D:\\Daten\\braraVia\\Programmierung\\XPlanung\\XPlanGML5.0\\Definitions\\";
            // 
            // grpSchema
            // 
            this.grpSchema.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSchema.Controls.Add(this.urlSchema);
            this.grpSchema.Controls.Add(this.txtSchema);
            this.grpSchema.Controls.Add(this.txtDef);
            this.grpSchema.Controls.Add(this.edtSchema);
            this.grpSchema.Controls.Add(this.edtDef);
            this.grpSchema.Controls.Add(this.edtCodelists);
            this.grpSchema.Controls.Add(this.txtCodelists);
            this.grpSchema.Location = new System.Drawing.Point(12, 12);
            this.grpSchema.Name = "grpSchema";
            this.grpSchema.Size = new System.Drawing.Size(669, 115);
            this.grpSchema.TabIndex = 16;
            this.grpSchema.TabStop = false;
            this.grpSchema.Text = "Schemadateien";
            // 
            // urlSchema
            // 
            this.urlSchema.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.urlSchema.AutoSize = true;
            this.urlSchema.Location = new System.Drawing.Point(503, 0);
            this.urlSchema.Name = "urlSchema";
            this.urlSchema.Size = new System.Drawing.Size(153, 13);
            this.urlSchema.TabIndex = 17;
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
            this.Controls.Add(this.edtInfo);
            this.Controls.Add(this.pbImport);
            this.MinimumSize = new System.Drawing.Size(640, 295);
            this.Name = "ImportDialog";
            this.ShowInTaskbar = true;
            this.Text = "XPlanGML Schema Import";
            this.Controls.SetChildIndex(this.pbImport, 0);
            this.Controls.SetChildIndex(this.edtInfo, 0);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.Controls.SetChildIndex(this.grpSchema, 0);
            this.grpSchema.ResumeLayout(false);
            this.grpSchema.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
