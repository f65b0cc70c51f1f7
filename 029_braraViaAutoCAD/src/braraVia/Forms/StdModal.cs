/*
 * Base form for the modal dialogs. It creates OK, Cancel and Help buttons anchored to the bottom
 * right, and maps Enter and Esc to OK and Cancel. Derived dialogs add their own controls and
 * enlarge ClientSize. They may take over OK by setting its DialogResult to None and handling Click
 * themselves. The Help button opens the topic named by Help in the product's compiled help file
 * without closing the dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace braraVia.Forms
{
    /// <summary>
    /// Grundform der modalen Dialoge: OK (pbAccept), Abbrechen (pbCancel) und Hilfe (pbHelp)
    /// unten rechts; die Hilfe zeigt das Thema <see cref="Help"/> aus der Hilfedatei des Produkts.
    /// Abgeleitete Dialoge setzen Lage und Texte der Schaltflächen in ihrem InitializeComponent.
    /// </summary>
    public class StdModal : Form
    {
        /// <summary>
        /// Protected so that derived dialogs can change the tab order, text and closing behaviour
        /// of the buttons.
        /// </summary>
        protected Button pbAccept;
        protected Button pbCancel;
        protected Button pbHelp;

        /// <summary>
        /// Hilfethema des Dialogs
        /// </summary>
        public string Help { get; set; }

        public StdModal()
        {
            this.pbAccept = new Button();
            this.pbCancel = new Button();
            this.pbHelp = new Button();
            this.SuspendLayout();
            // 
            // pbAccept
            // 
            this.pbAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Because DialogResult is set on the button, a click makes ShowDialog return OK
            // without any handler; pbCancel does the same for Cancel.
            this.pbAccept.DialogResult = DialogResult.OK;
            // The three 88-pixel buttons sit at x 24, 118 and 212, 6 pixels apart, ending at 300.
            // That leaves a 12-pixel margin in the 312-pixel width. The y of 106 plus the height
            // of 24 leaves 12 pixels to the bottom edge at 142.
            this.pbAccept.Location = new System.Drawing.Point(24, 106);
            this.pbAccept.Name = "pbAccept";
            this.pbAccept.Size = new System.Drawing.Size(88, 24);
            this.pbAccept.TabIndex = 0;
            this.pbAccept.Text = "OK";
            this.pbAccept.UseVisualStyleBackColor = true;
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.pbCancel.DialogResult = DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(118, 106);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(88, 24);
            this.pbCancel.TabIndex = 1;
            this.pbCancel.Text = "Abbrechen";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // pbHelp
            // 
            this.pbHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Help has no DialogResult, so clicking it only runs OnHelp and the dialog stays open.
            this.pbHelp.Location = new System.Drawing.Point(212, 106);
            this.pbHelp.Name = "pbHelp";
            this.pbHelp.Size = new System.Drawing.Size(88, 24);
            this.pbHelp.TabIndex = 2;
            this.pbHelp.Text = "Hilfe";
            this.pbHelp.UseVisualStyleBackColor = true;
            this.pbHelp.Click += new EventHandler(this.OnHelp);
            // 
            // StdModal
            // 
            this.AcceptButton = this.pbAccept;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(312, 142);
            this.Controls.Add(this.pbAccept);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbHelp);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Looks for Version.Name plus ".chm", that is SelraTix.chm, in the product's help folder.
        /// If the file is missing, the click does nothing and no message appears.
        /// </summary>
        private void OnHelp(object sender, EventArgs e)
        {
            string strFile = Path.Combine(SelraTix.ScProduct.GetDir(SelraTix.ScProduct.HlpFolderName), Properties.Version.Name + ".chm");
            if (File.Exists(strFile))
                System.Windows.Forms.Help.ShowHelp(this, strFile, HelpNavigator.TopicId, Help);
        }
    }
}
