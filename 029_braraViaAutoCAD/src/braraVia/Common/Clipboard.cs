namespace braraVia.Common
{
    /// <summary>
    /// Text in der Zwischenablage.
    /// </summary>
    public static class Clipboard
    {
        /// <summary>
        /// der Text in der Zwischenablage ("" ohne Text)
        /// </summary>
        public static string GetText()
        {
            return System.Windows.Forms.Clipboard.GetText();
        }

        /// <summary>
        /// legt den Text in die Zwischenablage
        /// </summary>
        public static void SetText(string strText)
        {
            System.Windows.Forms.Clipboard.SetText(strText);
        }
    }
}
