using System.Windows.Forms;

namespace braraVia.Common
{
    /// <summary>
    /// Meldungsfenster; ein leerer Titel wird durch den Produktnamen ersetzt.
    /// </summary>
    public static class MsgBox
    {
        private static void Show(string strMessage, string strTitle, MessageBoxIcon nIcon)
        {
            // A null or empty title falls back to the product name, so callers may pass null
            // instead of a title.
            MessageBox.Show(strMessage, string.IsNullOrEmpty(strTitle) ? Properties.Version.Name : strTitle, MessageBoxButtons.OK, nIcon);
        }

        public static void ShowError(string strMessage, string strTitle = null)
        {
            Show(strMessage, strTitle, MessageBoxIcon.Error);
        }

        public static void ShowInfo(string strMessage, string strTitle)
        {
            Show(strMessage, strTitle, MessageBoxIcon.Information);
        }

        public static void ShowHint(string strMessage, string strTitle = null)
        {
            Show(strMessage, strTitle, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Ja/Nein-Frage (mit isWarning als Warnung, etwa vor dem Löschen); true bei Ja.
        /// </summary>
        public static bool Ask(string strMessage, string strTitle, bool isWarning = false)
        {
            // Only Yes returns true; No and closing the box both give false. isWarning swaps the
            // question icon for a warning icon.
            return MessageBox.Show(strMessage, string.IsNullOrEmpty(strTitle) ? Properties.Version.Name : strTitle, MessageBoxButtons.YesNo, isWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
