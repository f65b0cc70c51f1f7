using System;
using System.Windows.Forms;

namespace braraVia.SelraTix.XPlanGML
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The dialog is the main form; the application exits when it is closed.
            Application.Run(new ImportDialog());
        }
    }
}
