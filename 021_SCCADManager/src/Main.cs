using System;
using System.Windows.Forms;

namespace SCCADManager
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung; die Befehlszeilenparameter gehen an das Hauptfenster.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new SCCADManager_Mainwindow(args));
        }
    }
}
