/*
 * Shows a wait screen, then opens the object comparison form only if the database file from
 * ObjectManager exists; otherwise it shows an error and Main returns, ending the program.
 */
using System;
using System.Windows.Forms;
using System.IO;
using braraVia.SelraTix;
using braraVia.Common;

namespace braraVia.Forms
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The wait screen appears before the readiness check and is passed into the comparison
            // form's constructor.
            ScWaitScreen waitScreen = ScWaitScreen.Display(braraVia.Properties.Version.Name + "-Objektvergleich wird gestartet...");
            if (Program.IsReady())
                Application.Run(new ScObjCompare(waitScreen));
            else
                MsgBox.ShowError("Ich kann die Installation von " + braraVia.Properties.Version.Name + " " + braraVia.Properties.Version.MainRelease + " nicht finden, " + ScProduct.ScUserName + "!\nIch beende das Programm!", "Installation nicht gefunden!");
        }
        static bool IsReady()
        {
            // Readiness means only that the file exists; its contents are not read here.
            return File.Exists(ObjectManager.Database);
        }
    }
}
