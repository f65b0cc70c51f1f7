/*
 * Guards editing with a password kept in the file OVINFO.INI in the product database folder,
 * written through Common.ZLIB.CompressText and read back through DecompressText. Get returns the
 * stored text, and the two Login overloads compare a typed or given password against it. New asks
 * for a new password in a dialog and hands it to Set, which writes the file or, for an empty
 * password, deletes it. A missing file means no password is set.
 */
using System.IO;
using System.Windows.Forms;

namespace braraVia.SelraTix
{
    static public class OVPassword
    {
        public static string PasswordFile
        {
            // Plain concatenation works because ScProductDb is built with EndWithBackslash, so the
            // file lands inside the DBK folder.
            get { return ScProduct.ScProductDb + "OVINFO" + ".INI"; }
        }

        public static bool PasswordFileExists
        {
            get { return File.Exists(PasswordFile); }
        }

        public static string Get()
        {
            string strPasswordFile = PasswordFile;
            if (File.Exists(strPasswordFile))
            {
                return Common.ZLIB.DecompressText(strPasswordFile);
            }

            return null;
        }

        public static bool Login()
        {
            // With no file, access is granted without a prompt, and a file holding empty text also
            // grants access below.
            if (PasswordFileExists == false) return true;

            string strPasswordFile = Get();

            if (strPasswordFile != null && strPasswordFile != "")
            {
                string strOldPassword = braraVia.Forms.TextInput.GetPassword("Objektprofil bearbeiten", "Bitte geben Sie das Passwort ein:", strPasswordFile);
                // Access is granted only when the entered text equals the stored one exactly, case
                // included; a null answer from the dialog is refused.
                return (strOldPassword != null && strOldPassword == strPasswordFile);
            }

            return true;
        }

        public static bool Login(string strPassword)
        {
            bool _methodResult = false;

            if (PasswordFileExists)
            {
                string strCurrentPassword = Get();

                // Null and empty are treated alike. Stored "" with argument null gives true, while
                // stored "abc" with argument "ABC" gives false, since string == is an ordinal,
                // case-sensitive compare.
                if (((strCurrentPassword == null) || (strCurrentPassword == "")) &&
                    ((strPassword == null) || (strPassword == "")))
                {
                    _methodResult = true;
                }
                else
                {
                    if (strCurrentPassword == null) strCurrentPassword = "";
                    if (strPassword == null) strPassword = "";

                    _methodResult = (strCurrentPassword == strPassword);
                }
            }
            else
            {
                // Without a password file, only a null or empty password matches.
                _methodResult = (strPassword == null || strPassword == "");
            }

            return _methodResult;
        }

        public static string New()
        {
            string strNewPassword = null;

            braraVia.Forms.AlterPassword oChange = new braraVia.Forms.AlterPassword();
            // The current password is passed to the dialog. The new one is returned only if the
            // dialog ends with OK and Set succeeds; otherwise the result is null.
            oChange.OldPassword = Get();
            oChange.Title = "Objektverwaltung sichern";
            oChange.Caption = "Definieren Sie ein neues Passwort:";

            if (oChange.ShowDialog() == DialogResult.OK)
            {
                if (Set(oChange.NewPassword))
                {
                    strNewPassword = oChange.NewPassword;
                }
            }

            oChange.Dispose();
            oChange = null;
            return strNewPassword;
        }

        public static bool Set(string strNewPass)
        {
            if (strNewPass == null || strNewPass == "")
            {
                // An empty new password removes protection by deleting the file. A failed delete
                // is swallowed, and the result comes from checking again whether the file still
                // exists.
                if (PasswordFileExists)
                {
                    try
                    {
                        File.Delete(PasswordFile);
                    }
                    catch { }

                    return (!PasswordFileExists);
                }
                else
                {
                    return true;
                }
            }
            else if (Common.ZLIB.CompressText(strNewPass, PasswordFile))
            {
                return true;
            }

            return false;
        }

    }
}
