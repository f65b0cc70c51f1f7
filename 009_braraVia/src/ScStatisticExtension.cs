/*
 * AutoCAD extension entry point for the statistic module. On load it prints a message and
 * subscribes a one-shot Idle handler, which sets IsInit once AutoCAD first goes idle. Commands
 * open and close the statistic palette, change its layer through the layer manager, and register
 * or unregister the assembly. The two LISP functions ignore their arguments and reuse the register
 * and unregister commands.
 */
using Autodesk.AutoCAD.Runtime;
using System;

namespace braraVia
{
    public class ScStatisticExtension : IExtensionApplication
    {
        #region Initialisierung / Terminierung

        /// <summary>
        /// Stays false until the first Idle event after Initialize, so callers can test IsInit to
        /// see whether startup has completed.
        /// </summary>
        static private bool _IsInit = false;

        static public bool IsInit
        {
            get { return _IsInit; }
        }

        /// <summary>
        /// Initialisierungs-Methode (i.d.R. für den Aufruf von AutoCAD-Prozeduren).
        /// </summary>
        public void Initialize()
        {
            // Initialize runs while the assembly is loading, so setting the ready flag is deferred
            // until AutoCAD reports idle.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += OnIdle;

            AutoCAD.Docs.CurrentEd.WriteMessage("\n" + braraVia.Properties.Version.Name + "-Statistik wird geladen...");
        }

        private void OnIdle(object sender, EventArgs e)
        {
            _IsInit = true;

            // Unsubscribes right away, so later idle events cost nothing and the flag is set only
            // once.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnIdle;
        }

        /// <summary>
        /// Terminierungs-Methode (i.d.R. für den Abbau von Einstellungen)
        /// </summary>
        public void Terminate()
        {
            // Removing a handler that is no longer subscribed has no effect, so this is harmless
            // even after OnIdle has already run.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= OnIdle;
        }

        #endregion

        #region <Kommandos>

        [CommandMethod("ScStatistic")]
        public static void CmdScScStatistic()
        {
            braraVia.Forms.StatisticPalette.Show(null);
        }

        [CommandMethod("ScStatisticChangeLayer", CommandFlags.NoHistory)]
        public static void CmdScStatisticChangeLayer()
        {
            // A null result is treated as no layer chosen, and the palette is left unchanged in
            // that case.
            string strLayer = AutoCAD.Layer.Manager(null, false);
            if (strLayer != null)
                braraVia.Forms.StatisticPalette.ChangeLayer(strLayer);
        }

        [CommandMethod("ScStatisticClose")]
        public static void CmdScScStatisticClose()
        {
            braraVia.Forms.StatisticPalette.Close();
        }

        [CommandMethod("ScStatisticRegister", CommandFlags.NoHistory)]
        public static void CmdScDllRegister()
        {
            // The executing assembly is this extension's own DLL, so registration always targets
            // the module that defines these commands.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            ScAssembly.DllRegister(asm);
        }

        [CommandMethod("ScStatisticUnRegister", CommandFlags.NoHistory)]
        public static void CmdScDllUnRegister()
        {
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            ScAssembly.DllUnRegister(asm);
        }

        #endregion

        #region <LISP-Funktionen>

        [LispFunction("selratix_statistic_register")]
        public static void LispScDllRegister(Autodesk.AutoCAD.DatabaseServices.ResultBuffer rb)
        {
            // The result buffer from LISP is ignored, and no value is returned to the caller.
            CmdScDllRegister();
        }

        [LispFunction("selratix_statistic_unregister")]
        public static void LispScDllUnRegister(Autodesk.AutoCAD.DatabaseServices.ResultBuffer rb)
        {
            CmdScDllUnRegister();
        }

        #endregion
    }
}
