/*
 * Single-line input dialog, created only through its static methods. GetText returns the edited
 * text. GetPassword asks for a masked entry and accepts it only when it equals a given password.
 * Both return null when the dialog is cancelled, and both dispose the dialog after ShowDialog. The
 * password check is attached after construction: OK's closing result is removed and the
 * OnCheckPassword handler is added.
 */
using System;
using System.Windows.Forms;

namespace braraVia.Forms
{
    /// <summary>
    /// Eingabe eines Textes bzw. eines Passworts.
    /// </summary>
    public class TextInput : StdModal
    {
        private Label lblCaption;
        private TextBox edtText;
        /// <summary>
        /// Expected password; set only by GetPassword and compared by OnCheckPassword.
        /// </summary>
        private string _Password;

        private TextInput(string strTitle, string strCaption, string strText)
        {
            this.lblCaption = new Label();
            this.edtText = new TextBox();
            this.SuspendLayout();
            this.lblCaption.Location = new System.Drawing.Point(12, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(288, 40);
            this.lblCaption.Text = strCaption;
            // Anchored left and right, so the text box widens with the form.
            this.edtText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edtText.Location = new System.Drawing.Point(12, 58);
            this.edtText.Name = "edtText";
            this.edtText.Size = new System.Drawing.Size(288, 20);
            this.edtText.TabIndex = 0;
            this.edtText.Text = strText;
            this.pbAccept.TabIndex = 1;
            this.pbCancel.TabIndex = 2;
            this.pbHelp.TabIndex = 3;
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.edtText);
            this.Text = strTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Text eingeben (strHelp: Hilfethema); null bei Abbruch.
        /// </summary>
        public static string GetText(string strTitle, string strCaption, string strText, string strHelp = null)
        {
            // The initializer sets Help before ShowDialog, so the Help button has its topic. The
            // text is read before the using block disposes the form.
            using (TextInput oDlg = new TextInput(strTitle, strCaption, strText) { Help = strHelp })
                return oDlg.ShowDialog() == DialogResult.OK ? oDlg.edtText.Text : null;
        }

        /// <summary>
        /// Passwort verdeckt eingeben; der Dialog schließt mit OK erst, wenn die Eingabe dem
        /// Passwort strPassword entspricht, und gibt sie dann zurück; null bei Abbruch.
        /// </summary>
        public static string GetPassword(string strTitle, string strCaption, string strPassword)
        {
            using (TextInput oDlg = new TextInput(strTitle, strCaption, ""))
            {
                oDlg._Password = strPassword;
                oDlg.edtText.UseSystemPasswordChar = true;
                // With None, OK keeps the dialog open until OnCheckPassword sets DialogResult.OK.
                // Cancel and Esc still close it with Cancel, which yields null.
                oDlg.pbAccept.DialogResult = DialogResult.None;
                oDlg.pbAccept.Click += oDlg.OnCheckPassword;
                return oDlg.ShowDialog() == DialogResult.OK ? oDlg.edtText.Text : null;
            }
        }

        /// <summary>
        /// An exact, case-sensitive match closes the dialog with OK. Otherwise the caption changes
        /// and the entry is cleared and focused for another try; the number of attempts is not
        /// limited.
        /// </summary>
        private void OnCheckPassword(object sender, EventArgs e)
        {
            if (edtText.Text == _Password)
                DialogResult = DialogResult.OK;
            else
            {
                lblCaption.Text = "Das Passwort ist falsch! Bitte geben Sie es erneut ein:";
                edtText.Text = "";
                edtText.Focus();
            }
        }
    }
}
