/*
 * Hooks the statistic module into BricsCAD: on load it prints a loading message to the current
 * editor, and its commands open or close the statistic palette, pass a chosen layer to it, and add
 * or remove the assembly's entry under the CAD Applications key of the current user's registry.
 * The two Lisp functions ignore their arguments and run the same register and unregister commands.
 */
using System;
using Bricscad.ApplicationServices;
using Teigha.Runtime;
using Teigha.DatabaseServices;

namespace braraVia
{
    public class ScStatisticExtension : IExtensionApplication
    {
        private static bool _IsInit = false;

        public static bool IsInit
        {
            get
            {
                return _IsInit;
            }
        }

        public void Initialize()
        {
            AutoCAD.Docs.CurrentEd.WriteMessage("\n" + Properties.Version.Name + "-Statistik wird geladen...");
        }

        void OnIdle(object sender, EventArgs e)
        {
            _IsInit = true;
        }

        public void Terminate()
        {
        }

        [CommandMethod("ScStatistic")]
        public static void CmdScScStatistic()
        {
            Forms.StatisticPalette.Show(null);
        }

        [CommandMethod("ScStatisticChangeLayer", CommandFlags.NoHistory)]
        public static void CmdScStatisticChangeLayer()
        {
            string strLayer = braraVia.AutoCAD.Layer.Manager(null, false);
            // A null name from the layer manager leaves the palette unchanged.
            if (strLayer != null)
                Forms.StatisticPalette.ChangeLayer(strLayer);
        }

        [CommandMethod("ScStatisticClose")]
        public static void CmdScScStatisticClose()
        {
            Forms.StatisticPalette.Close();
        }

        [CommandMethod("ScStatisticRegister", CommandFlags.NoHistory)]
        public static void CmdScDllRegister()
        {
            // Writes Description, LOADER (this assembly's file path), LOADCTRLS 2 and MANAGED 1,
            // creating the key if absent.
            ScAssembly.DllRegister(System.Reflection.Assembly.GetExecutingAssembly());
        }

        [CommandMethod("ScStatisticUnRegister", CommandFlags.NoHistory)]
        public static void CmdScDllUnRegister()
        {
            // Does nothing if the key is absent; deletion errors are swallowed.
            ScAssembly.DllUnRegister(System.Reflection.Assembly.GetExecutingAssembly());
        }

        [LispFunction("selratix_statistic_register")]
        public static void LispScDllRegister(ResultBuffer rb)
        {
            CmdScDllRegister();
        }

        [LispFunction("selratix_statistic_unregister")]
        public static void LispScDllUnRegister(ResultBuffer rb)
        {
            CmdScDllUnRegister();
        }
    }
}
