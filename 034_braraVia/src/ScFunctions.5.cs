/*
 * Defines AutoCAD commands for editing the island settings stored in the drawing and for
 * registering or unregistering this assembly, plus Lisp wrappers that run the two registration
 * commands.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Colors;

using braraVia.AutoCAD;
using braraVia.ADO;
using braraVia.Analyse;
using braraVia.Common;
using braraVia.SelraTix;

namespace braraVia
{
    public partial class ScFunctions : IExtensionApplication
    {
        #region Commands
		/// <summary>
		/// SelraTix-Befehl: ScIslandSettings
		/// </summary>
		[CommandMethod("ScIslandSettings")]
        public static void CmdScIslandSettings()
        {
            // The keys of a default IslandSettings decide which global settings are read from the
            // current drawing database; the values found there seed the settings shown in the
            // dialog.
            var settings = new IslandSettings(GlobalSettingUtils.Read(Docs.CurrentDb, new IslandSettings().AsDictionary().Select(oItem => oItem.Key)));
            // The database is taken before the dialog opens, so the write goes to the drawing that
            // was current when the command started.
            var oDb = Docs.CurrentDb;

            using (var dialog = new IslandSettingsDialog(settings))
            {
                // Settings are written back only when the dialog closes with OK; cancelling leaves
                // the stored values unchanged.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    GlobalSettingUtils.Write(oDb, dialog.Settings.AsDictionary());
                }
            }
        }

        /// <summary>
        /// SelraTix-Befehl: ScDllRegister
        /// </summary>
        [CommandMethod("ScDllRegister", CommandFlags.NoHistory)]
        public static void CmdScDllRegister()
        {
            // Passes the assembly containing this code to ScAssembly for registration.
            ScAssembly.DllRegister(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// SelraTix-Befehl: ScDllUnRegister
        /// </summary>
        [CommandMethod("ScDllUnRegister", CommandFlags.NoHistory)]
        public static void CmdScDllUnRegister()
        {
            // Passes the same assembly to ScAssembly to undo the registration.
            ScAssembly.DllUnRegister(Assembly.GetExecutingAssembly());
        }
        #endregion

        #region Lisp Functions

        /// <summary>
        /// Lisp-Function: selratix_dll_register
        /// </summary>
        [LispFunction("selratix_dll_register")]
        public static void LispScDllRegister(ResultBuffer rb)
        {
            // The Lisp arguments are ignored; the call simply runs the command method.
            CmdScDllRegister();
        }

        /// <summary>
        /// Lisp-Function: selratix_dll_unregister
        /// </summary>
        [LispFunction("selratix_dll_unregister")]
        public static void LispScDllUnRegister(ResultBuffer rb)
        {
            CmdScDllUnRegister();
        }
        #endregion
    }
}
