/*
 * Modal dialog with a caption label and two text boxes for a name and a description. The static
 * GetText builds it, shows it and copies the edited texts back into the caller's ref arguments
 * only when the user confirms with OK. The accept, cancel and help buttons and the Help property
 * come from the StdModal base.
 */
using System.Windows.Forms;

namespace braraVia.Forms
{
    /// <summary>
    /// Eingabe eines Namens und seiner Beschreibung (z.B. einer Gruppe im Systemvariablen-Manager).
    /// </summary>
    public class TextDescriptionInput : StdModal
    {
        private Label lblCaption;
        private TextBox edtName;
        private TextBox edtDescription;

        /// <summary>
        /// Private, so instances come only from GetText. Layout is suspended while the controls are
        /// placed and then resumed; the anchors let both text boxes stretch with the form's width.
        /// </summary>
        private TextDescriptionInput(string strTitle, string strCaption, string strName, string strDescription)
        {
            this.lblCaption = new Label();
            this.edtName = new TextBox();
            this.edtDescription = new TextBox();
            this.SuspendLayout();
            this.lblCaption.Location = new System.Drawing.Point(12, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(288, 20);
            this.lblCaption.Text = strCaption;
            this.edtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edtName.Location = new System.Drawing.Point(12, 38);
            this.edtName.Name = "edtName";
            this.edtName.Size = new System.Drawing.Size(288, 20);
            this.edtName.TabIndex = 0;
            this.edtName.Text = strName;
            this.edtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edtDescription.Location = new System.Drawing.Point(12, 66);
            this.edtDescription.Name = "edtDescription";
            this.edtDescription.Size = new System.Drawing.Size(288, 20);
            this.edtDescription.TabIndex = 1;
            this.edtDescription.Text = strDescription;
            // Tab order runs name, description, then the inherited accept, cancel and help
            // buttons.
            this.pbAccept.TabIndex = 2;
            this.pbCancel.TabIndex = 3;
            this.pbHelp.TabIndex = 4;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.edtName);
            this.Controls.Add(this.edtDescription);
            this.Text = strTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Name und Beschreibung eingeben bzw. ändern; strHelp ist das Hilfethema, isNameReadOnly
        /// sperrt den Namen. false bei Abbruch (strName und strDescription bleiben dann unverändert).
        /// </summary>
        public static bool GetText(string strTitle, string strCaption, ref string strName, ref string strDescription, string strHelp, bool isNameReadOnly)
        {
            // The using block disposes the dialog and its controls once the texts have been read
            // out.
            using (TextDescriptionInput oDlg = new TextDescriptionInput(strTitle, strCaption, strName, strDescription))
            {
                oDlg.Help = strHelp;
                // With a read-only name the user cannot edit it, so the returned name equals the
                // one passed in.
                oDlg.edtName.ReadOnly = isNameReadOnly;
                // Any result other than OK, including closing the window, returns false before the
                // ref arguments are touched.
                if (oDlg.ShowDialog() != DialogResult.OK) return false;
                strName = oDlg.edtName.Text;
                strDescription = oDlg.edtDescription.Text;
                return true;
            }
        }
    }
}
