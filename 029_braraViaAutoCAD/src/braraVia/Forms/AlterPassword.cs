/*
 * A dialog for setting a new password, built on StdModal's OK, Cancel and Help buttons. The
 * constructor lays out a caption and three masked fields. OnLoad disables the old-password field
 * when OldPassword is empty, and OnAccept keeps the dialog open until its checks pass. The caller
 * must set OldPassword, and usually Title and Caption, before ShowDialog, because OnLoad reads
 * OldPassword once when the form loads. After DialogResult.OK, NewPassword holds the new text, and
 * an empty value means no password.
 */
using System;
using System.Windows.Forms;

namespace braraVia.Forms
{
    /// <summary>
    /// Neues Passwort festlegen: ist ein altes Passwort gesetzt, muss es zuerst richtig eingegeben
    /// werden; das neue wird zweimal gleich eingegeben (leer heißt: kein Passwort).
    /// </summary>
    public class AlterPassword : StdModal
    {
        private Label lblCaption;
        private Label lblOld;
        private Label lblNew;
        private Label lblRepeat;
        private TextBox edtOld;
        private TextBox edtNew;
        private TextBox edtRepeat;

        public AlterPassword()
        {
            this.lblCaption = new Label();
            this.lblOld = new Label();
            this.lblNew = new Label();
            this.lblRepeat = new Label();
            this.edtOld = new TextBox();
            this.edtNew = new TextBox();
            this.edtRepeat = new TextBox();
            this.SuspendLayout();
            this.lblCaption.Location = new System.Drawing.Point(12, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(288, 32);
            // Rows are 28 pixels apart (50, 78, 106) and get tab indices 0 to 2, so the buttons
            // follow with 3 to 5.
            AddField(this.lblOld, "Altes Passwort:", this.edtOld, "edtOld", 50, 0);
            AddField(this.lblNew, "Neues Passwort:", this.edtNew, "edtNew", 78, 1);
            AddField(this.lblRepeat, "Wiederholung:", this.edtRepeat, "edtRepeat", 106, 2);
            // With None, a click on OK no longer closes the dialog by itself; only OnAccept sets
            // DialogResult.OK, and only after validation.
            this.pbAccept.DialogResult = DialogResult.None;
            this.pbAccept.TabIndex = 3;
            this.pbCancel.TabIndex = 4;
            this.pbHelp.TabIndex = 5;
            this.pbAccept.Click += new EventHandler(this.OnAccept);
            // The height grows from the base 142 to 178. The buttons are anchored to the bottom,
            // so they keep their 12-pixel bottom margin and move below the last field, which ends
            // at 126.
            this.ClientSize = new System.Drawing.Size(312, 178);
            this.Controls.Add(this.lblCaption);
            this.Load += new EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Places a label and a masked text box on one row at nTop. The label sits 3 pixels lower
        /// so its text lines up with the text box contents.
        /// </summary>
        private void AddField(Label oLabel, string strLabel, TextBox oEdit, string strName, int nTop, int nTab)
        {
            oLabel.Location = new System.Drawing.Point(12, nTop + 3);
            oLabel.Size = new System.Drawing.Size(110, 20);
            oLabel.Text = strLabel;
            oEdit.Location = new System.Drawing.Point(128, nTop);
            oEdit.Name = strName;
            oEdit.Size = new System.Drawing.Size(172, 20);
            oEdit.TabIndex = nTab;
            oEdit.UseSystemPasswordChar = true;
            this.Controls.Add(oLabel);
            this.Controls.Add(oEdit);
        }

        /// <summary>
        /// bisheriges Passwort; null oder leer, wenn keines gesetzt ist
        /// </summary>
        public string OldPassword { get; set; }

        /// <summary>
        /// Fenstertitel
        /// </summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Hinweistext über den Eingabefeldern
        /// </summary>
        public string Caption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        /// <summary>
        /// das neue Passwort nach OK
        /// </summary>
        public string NewPassword
        {
            get { return edtNew.Text; }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // ohne altes Passwort gibt es nichts zu bestätigen
            lblOld.Enabled = edtOld.Enabled = !string.IsNullOrEmpty(OldPassword);
        }

        /// <summary>
        /// Checks run in order. First, if an old password is set, the entry must match it exactly
        /// and case-sensitively. Second, both new entries must be equal. A failure writes the
        /// reason into the caption, focuses the field to correct and leaves the dialog open.
        /// </summary>
        private void OnAccept(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(OldPassword) && edtOld.Text != OldPassword)
            {
                Caption = "Das alte Passwort ist falsch!";
                edtOld.Focus();
            }
            else if (edtNew.Text != edtRepeat.Text)
            {
                Caption = "Die Wiederholung stimmt nicht mit dem neuen Passwort überein!";
                edtRepeat.Focus();
            }
            else
                DialogResult = DialogResult.OK;
        }
    }
}
