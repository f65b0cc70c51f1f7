using System.IO;
using System.Windows.Forms;

namespace braraVia.SelraTix
{
    /// <summary>
    /// Hilfe des Produkts: die Hilfedatei [Name].chm im HLP-Verzeichnis der Produktdaten (wie StdModal)
    /// </summary>
    public static class ScHelp
    {
        /// <summary>
        /// Das Verzeichnis der Hilfedateien
        /// </summary>
        public static string ScProductHelp
        {
            get { return ScProduct.GetDir(ScProduct.HlpFolderName); }
        }

        /// <summary>
        /// Zeigt das Hilfethema strTopic; ohne Hilfedatei geschieht nichts.
        /// </summary>
        public static void Show(Control oParent, string strTopic)
        {
            string strFile = Path.Combine(ScProductHelp, Properties.Version.Name + ".chm");
            if (File.Exists(strFile))
                Help.ShowHelp(oParent, strFile, HelpNavigator.TopicId, strTopic);
        }
    }
}
