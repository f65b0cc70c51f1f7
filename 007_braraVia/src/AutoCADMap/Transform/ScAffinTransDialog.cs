/*
 * Lets the user pick a source and a target point file, reads each one asynchronously into a Points
 * set, and starts background vector generation in the shared PointFileReader once both sets hold
 * points. Every read started on load or from the file picker raises pointsreading, and
 * OnReadingFinished lowers it again. Accept is re-enabled when that count is back at zero. Closing
 * with OK is refused while vectors are still being generated, when a file is missing or has fewer
 * than three points, or when no vectors resulted. An accepted close stores both paths under the
 * "Transformation" keys, and ReadExistingFile reads those keys on the next load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using braraVia.SelraTix;
using Aex = Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCADMap.Transform
{
	public class ScAffinTransDialog : Forms.StdModal
	{
		#region Properties

		/// <summary>
		/// Hidden from the designer and IntelliSense. The reader works on these same Points
		/// instances, so the dialog and the reader always see the same data.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Points SourcePoints { get; private set; }

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Points TargetPoints { get; private set; }

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public PointFileReader Reader { get; private set; }

		#endregion

        #region instance variables
        private System.Windows.Forms.GroupBox grpInput;
		private System.Windows.Forms.Label txtSource;
		private System.Windows.Forms.TextBox edtSource;
		private System.Windows.Forms.Button pbSource;
		private System.Windows.Forms.Label txtTarget;
		private System.Windows.Forms.TextBox edtTarget;
		private System.Windows.Forms.Button pbTarget;
		private System.Windows.Forms.ErrorProvider error;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar progress;
        #endregion

        /// <summary>
        /// Counts reads started that have not reported back yet. Accept stays
        /// disabled until it is back at zero.
        /// </summary>
        private int pointsreading;
        /// <summary>
        /// Set to true in OnReadingFinished when generation starts and cleared in
        /// OnGeneratingVectorsCompleted. While it is true, a second generation cannot start and OK
        /// cannot close the dialog.
        /// </summary>
        private bool readvectorsrunning;

        /// <summary>
        /// Creates empty point sets and a reader bound to them. The four handlers subscribed here
        /// are removed again in Dispose.
        /// </summary>
        public ScAffinTransDialog()
        {
            InitializeComponent();

            pointsreading = 0;

            SourcePoints = new Points();
            TargetPoints = new Points();
            Reader = new PointFileReader(SourcePoints, TargetPoints);

            SourcePoints.ReadingCompleted += OnReadingFinished;
            TargetPoints.ReadingCompleted += OnReadingFinished;
            Reader.ReadingProgress += OnReadingProgress;
            Reader.ReadingCompleted += OnGeneratingVectorsCompleted;
        }

        /// <summary>
        /// Takes over an existing reader together with its point sets, so vectors it already holds
        /// are kept. OnLoad then only shows their file names instead of reading again.
        /// </summary>
        public ScAffinTransDialog(PointFileReader reader)
        {
            InitializeComponent();
            pointsreading = 0;

            Reader = reader;
            SourcePoints = Reader.SourcePoints;
            TargetPoints = Reader.TargetPoints;

            SourcePoints.ReadingCompleted += OnReadingFinished;
            TargetPoints.ReadingCompleted += OnReadingFinished;
            Reader.ReadingProgress += OnReadingProgress;
            Reader.ReadingCompleted += OnGeneratingVectorsCompleted;
        }

        /// <summary>
        /// Bereits in der Vergangenheit gültig verwendete Datei einlesen
        /// </summary>
        private void ReadExistingFile(TextBox control, string key, Points points)
        {
            // Restores a remembered file only while the box is still empty and the stored path
            // still exists on disk. Otherwise nothing is read and the counter stays unchanged.
            if (string.IsNullOrEmpty(control.Text))
            {
                object val = ScProduct.ScSubKeyValueGet("Transformation", key);
                if (val != null && File.Exists(val.ToString()))
                {
                    points.ReadAsync(val.ToString());
                    pointsreading++;
                }
            }
        }

		private void SelectFile(TextBox label, string type, Points points)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.AddExtension = true;
				dlg.CheckFileExists = true;
				dlg.CheckPathExists = true;
				dlg.DefaultExt = "txt";
				dlg.FileName = label.Text;
				dlg.Filter = "Textdateien (*.txt)|*.txt|Textdateien (*.asc)|*.asc|Textdateien (*.xyz)|*.xyz|Gauss-Krüger-Koordinaten (*.gkh)|*.gkh|UTM-Koordinaten (*.utm)|*.utm|Alle Dateien (*.*)|*.*";
				dlg.FilterIndex = 0;
				// Opens the picker in the folder of the file currently shown, if there is one.
				if (!string.IsNullOrEmpty(label.Text)) dlg.InitialDirectory = Path.GetDirectoryName(label.Text);
				dlg.Multiselect = false;
				dlg.ShowHelp = false;
				dlg.Title = "Punktdatei des " + type + "s";
				if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Vector generation depends on both point sets, so any run for the previous
                    // pair is cancelled before the new file is read. Accept stays disabled until
                    // every pending read has reported back.
                    Reader.CancelGeneratingVectors();
                    points.ReadAsync(dlg.FileName);
                    pointsreading++;
                    pbAccept.Enabled = false;
                }
			}
		}

		private void OnLoad(object sender, EventArgs e)
		{
            // A reader that already holds vectors came in through the second constructor, so only
            // its file names are shown here.
            if (Reader.Vectors.Count > 0)
            {
                edtSource.Text = Reader.SourcePoints.Filename;
                edtTarget.Text = Reader.TargetPoints.Filename;
            }
            else
            {
                ReadExistingFile(edtSource, "SourceCS", SourcePoints);
                ReadExistingFile(edtTarget, "DestCS", TargetPoints);
            }
		}

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is checked, and a Cancel close always goes through. All checks run
            // one after another, so both boxes can show an error at once. For example, a missing
            // source file and a target file with two points flag both boxes.
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (readvectorsrunning)
                {
                    System.Windows.Forms.MessageBox.Show("Ich berechne gerade noch die Verschiebungsvektoren, bitte haben Sie noch etwas Geduld...", 
                        "Affine Transformation", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    pbAccept.Enabled = false;
                    e.Cancel = true;
                }
                if (string.IsNullOrEmpty(edtSource.Text) || !File.Exists(edtSource.Text))
                {
                    error.SetError(edtSource, "Wählen Sie zunächst eine gültige Punktdatei aus!");
                    e.Cancel = true;
                }
                else if (SourcePoints.Count < 3)
                {
                    error.SetError(edtSource, "Die Punktdatei enthält zuwenig verschiedene Punkte!");
                    e.Cancel = true;
                }
                if (string.IsNullOrEmpty(edtTarget.Text) || !File.Exists(edtTarget.Text))
                {
                    error.SetError(edtTarget, "Wählen Sie zunächst eine gültige Punktdatei aus!");
                    e.Cancel = true;
                }
                else if (TargetPoints.Count < 3)
                {
                    error.SetError(edtTarget, "Die Punktdatei enthält zuwenig verschiedene Punkte!");
                    e.Cancel = true;
                }
                // Runs only if every earlier check passed, so it adds no third message on top of
                // file errors. It also does not run while generation is still busy.
                if (!e.Cancel && Reader.Vectors.Count == 0)
                {
                    error.SetError(edtSource, "Quell- und Zielpunkte ergeben keine gültige Transformation!");
                    error.SetError(edtTarget, "Quell- und Zielpunkte ergeben keine gültige Transformation!");
                    e.Cancel = true;
                }
            }
        }
		#region Eventhandling

		/// <summary>
		/// FormClosed fires only after OnFormClosing allowed the close, so an OK result here means
		/// both paths passed validation.
		/// </summary>
		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				ScProduct.ScSubKeyValueSet("Transformation", "SourceCS", edtSource.Text);
				ScProduct.ScSubKeyValueSet("Transformation", "DestCS", edtTarget.Text);
			}
		}

		private void OnSelectSource(object sender, EventArgs e)
		{
			SelectFile(edtSource, "Quellkoordinatensystem", SourcePoints);
		}

		private void OnSelectTarget(object sender, EventArgs e)
		{
			SelectFile(edtTarget, "Zielkoordinatensystem", TargetPoints);
		}

        /// <summary>
        /// The sender shows which set finished. IsTerminating marks a failed read with an error
        /// icon, and an empty string clears the icon. Generation starts once both sets hold points.
        /// For example, if the source finishes while the target is still empty, nothing starts.
        /// When the target finishes, generation starts.
        /// </summary>
        private void OnReadingFinished(object sender, UnhandledExceptionEventArgs e)
        {
            Points points = (Points)sender;
            TextBox edit = points == SourcePoints ? edtSource : edtTarget;
            edit.Text = points.Filename;
            if (e.IsTerminating)
                error.SetError(edit, "Ich konnte keine Punkte auslesen!");
            else error.SetError(edit, "");

            if (SourcePoints.Count > 0 && TargetPoints.Count > 0 && !readvectorsrunning)
            {
                readvectorsrunning = true;
                progress.Value = 0;
                Reader.GenerateVectorsAsync();
            }
            // The counter is lowered only after the possible start of generation. Accept comes
            // back once the last outstanding read has reported.
            pointsreading--;
            if (pointsreading == 0) pbAccept.Enabled = true;
        }

        /// <summary>
        /// Progress may be reported from a worker thread, so the update is marshalled to the UI
        /// thread when InvokeRequired is true.
        /// </summary>
        private void OnReadingProgress(object sender, ProgressChangedEventArgs e)
        {
            if (InvokeRequired)
                progress.Invoke(new Action(() => {
                    progress.Value = e.ProgressPercentage;
                    progress.Refresh();
                }));
            else
            {
                progress.Value = e.ProgressPercentage;
                progress.Refresh();
            }
        }

        /// <summary>
        /// Accept is re-enabled only if no file reads are still pending. A failure arrives as
        /// ExceptionObject and is shown in a message box. An empty result with no exception is
        /// caught later by the Vectors.Count check in OnFormClosing.
        /// </summary>
        private void OnGeneratingVectorsCompleted(object sender, UnhandledExceptionEventArgs e)
        {
            readvectorsrunning = false;
            if (!pbAccept.Enabled && pointsreading == 0) pbAccept.Enabled = true;
            progress.Value = 0;
            if (e.ExceptionObject != null)
                MessageBox.Show("Ich konnte keine Transformationsvektoren ermitteln: " + ((Exception)e.ExceptionObject).Message,
                    "Affine Transformation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

		#endregion

		#region Reporting

        #endregion

		#region Construction and Destruction

		/// <summary>
		/// The point sets and the reader can come from outside through the second constructor. The
		/// handlers are removed so those objects no longer call into a disposed form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				SourcePoints.ReadingCompleted -= OnReadingFinished;
				TargetPoints.ReadingCompleted -= OnReadingFinished;
				Reader.ReadingProgress -= OnReadingProgress;
				Reader.ReadingCompleted -= OnGeneratingVectorsCompleted;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		/// <summary>
		/// Designer-generated layout. pbHelp, pbCancel and pbAccept are inherited from StdModal and
		/// are only repositioned here.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.grpInput = new System.Windows.Forms.GroupBox();
            this.txtSource = new System.Windows.Forms.Label();
            this.edtSource = new System.Windows.Forms.TextBox();
            this.pbSource = new System.Windows.Forms.Button();
            this.txtTarget = new System.Windows.Forms.Label();
            this.edtTarget = new System.Windows.Forms.TextBox();
            this.pbTarget = new System.Windows.Forms.Button();
            this.error = new System.Windows.Forms.ErrorProvider(this.components);
            this.progress = new System.Windows.Forms.ProgressBar();
            this.grpInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.error)).BeginInit();
            this.SuspendLayout();
            // 
            // pbHelp
            // 
            this.pbHelp.Location = new System.Drawing.Point(430, 107);
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(336, 107);
            // 
            // pbAccept
            // 
            this.pbAccept.Location = new System.Drawing.Point(242, 107);
            // 
            // grpInput
            // 
            this.grpInput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpInput.Controls.Add(this.txtSource);
            this.grpInput.Controls.Add(this.edtSource);
            this.grpInput.Controls.Add(this.pbSource);
            this.grpInput.Controls.Add(this.txtTarget);
            this.grpInput.Controls.Add(this.edtTarget);
            this.grpInput.Controls.Add(this.pbTarget);
            this.grpInput.Location = new System.Drawing.Point(12, 12);
            this.grpInput.Name = "grpInput";
            this.grpInput.Size = new System.Drawing.Size(506, 89);
            this.grpInput.TabIndex = 3;
            this.grpInput.TabStop = false;
            this.grpInput.Text = "Koordinatendateien";
            // 
            // txtSource
            // 
            this.txtSource.AutoSize = true;
            this.txtSource.Location = new System.Drawing.Point(6, 27);
            this.txtSource.Name = "txtSource";
            this.txtSource.Size = new System.Drawing.Size(69, 13);
            this.txtSource.TabIndex = 0;
            this.txtSource.Text = "Quellsystem";
            // 
            // edtSource
            // 
            this.edtSource.Location = new System.Drawing.Point(81, 24);
            this.edtSource.Name = "edtSource";
            this.edtSource.ReadOnly = true;
            this.edtSource.Size = new System.Drawing.Size(366, 22);
            this.edtSource.TabIndex = 2;
            this.edtSource.DoubleClick += new System.EventHandler(this.OnSelectSource);
            // 
            // pbSource
            // 
            this.pbSource.Location = new System.Drawing.Point(476, 21);
            this.pbSource.Name = "pbSource";
            this.pbSource.Size = new System.Drawing.Size(24, 24);
            this.pbSource.TabIndex = 4;
            this.pbSource.Text = "...";
            this.pbSource.UseVisualStyleBackColor = true;
            this.pbSource.Click += new System.EventHandler(this.OnSelectSource);
            // 
            // txtTarget
            // 
            this.txtTarget.AutoSize = true;
            this.txtTarget.Location = new System.Drawing.Point(6, 57);
            this.txtTarget.Name = "txtTarget";
            this.txtTarget.Size = new System.Drawing.Size(59, 13);
            this.txtTarget.TabIndex = 1;
            this.txtTarget.Text = "Zielsystem";
            // 
            // edtTarget
            // 
            this.edtTarget.Location = new System.Drawing.Point(81, 54);
            this.edtTarget.Name = "edtTarget";
            this.edtTarget.ReadOnly = true;
            this.edtTarget.Size = new System.Drawing.Size(366, 22);
            this.edtTarget.TabIndex = 3;
            this.edtTarget.DoubleClick += new System.EventHandler(this.OnSelectTarget);
            // 
            // pbTarget
            // 
            this.pbTarget.Location = new System.Drawing.Point(476, 51);
            this.pbTarget.Name = "pbTarget";
            this.pbTarget.Size = new System.Drawing.Size(24, 24);
            this.pbTarget.TabIndex = 5;
            this.pbTarget.Text = "...";
            this.pbTarget.UseVisualStyleBackColor = true;
            this.pbTarget.Click += new System.EventHandler(this.OnSelectTarget);
            // 
            // error
            // 
            this.error.ContainerControl = this;
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progress.Location = new System.Drawing.Point(12, 134);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(506, 6);
            this.progress.TabIndex = 4;
            // 
            // ScAffinTransDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 143);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.grpInput);
            this.Help = "c_SC_AFFIN";
            this.HelpButton = true;
            this.Name = "ScAffinTransDialog";
            this.Text = "Affine Transformation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Controls.SetChildIndex(this.pbHelp, 0);
            this.Controls.SetChildIndex(this.pbCancel, 0);
            this.Controls.SetChildIndex(this.pbAccept, 0);
            this.Controls.SetChildIndex(this.grpInput, 0);
            this.Controls.SetChildIndex(this.progress, 0);
            this.grpInput.ResumeLayout(false);
            this.grpInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.error)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
