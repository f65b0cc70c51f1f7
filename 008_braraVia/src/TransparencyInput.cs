/*
 * A modal dialog for a transparency percentage, built on StdModal. A track bar and a numeric field
 * are kept in step with each other. The Transparency property reads the numeric field and clamps
 * values on write.
 */
using System;
using System.Windows.Forms;

namespace braraVia.Forms
{
    /// <summary>
    /// Eingabe eines Transparenzwerts in Prozent (0 bis 90, wie bei AutoCAD); der Titel ist der Text des Dialogs
    /// (autocad_transparency_select).
    /// </summary>
    public class TransparencyInput : StdModal
    {
        private Label lblCaption;
        private TrackBar trkValue;
        private NumericUpDown numValue;

        public TransparencyInput()
        {
            this.lblCaption = new Label();
            this.trkValue = new TrackBar();
            this.numValue = new NumericUpDown();
            this.SuspendLayout();
            this.lblCaption.Location = new System.Drawing.Point(12, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(288, 20);
            this.lblCaption.Text = "Transparenz (0 - 90 %):";
            this.trkValue.Location = new System.Drawing.Point(12, 40);
            this.trkValue.Name = "trkValue";
            this.trkValue.Size = new System.Drawing.Size(220, 45);
            // The track bar and the numeric field share the range 0 to 90, so a value passed
            // between them is always valid for the other.
            this.trkValue.Maximum = 90;
            this.trkValue.TickFrequency = 10;
            this.trkValue.TabIndex = 0;
            // Each control sets the other on change. A setter given the current value raises no
            // ValueChanged, so the pair settles after one round instead of looping.
            this.trkValue.ValueChanged += (s, e) => numValue.Value = trkValue.Value;
            this.numValue.Location = new System.Drawing.Point(240, 44);
            this.numValue.Name = "numValue";
            this.numValue.Size = new System.Drawing.Size(60, 20);
            this.numValue.Maximum = 90;
            this.numValue.TabIndex = 1;
            this.numValue.ValueChanged += (s, e) => trkValue.Value = (int)numValue.Value;
            // The OK, Cancel and Help buttons inherited from StdModal come after the two inputs in
            // tab order.
            this.pbAccept.TabIndex = 2;
            this.pbCancel.TabIndex = 3;
            this.pbHelp.TabIndex = 4;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.trkValue);
            this.Controls.Add(this.numValue);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Transparenz in Prozent; Werte über 90 werden auf 90 begrenzt.
        /// </summary>
        public int Transparency
        {
            get { return (int)numValue.Value; }
            // Clamping keeps values inside the numeric field's range, which would reject them
            // otherwise. For example, 120 becomes 90 and -5 becomes 0, and the slider follows
            // through ValueChanged.
            set { numValue.Value = Math.Max(0, Math.Min(90, value)); }
        }
    }
}
