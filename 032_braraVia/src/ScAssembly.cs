/*
 * Adds or removes the registry entries under the current user's AutoCAD key that AutoCAD reads to
 * load this assembly, stored below Applications under the assembly's short name.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace braraVia
{
    class ScAssembly
    {
        /// <summary>
        /// The assembly must carry an AssemblyDescriptionAttribute, because its Description is read
        /// without a null check.
        /// </summary>
        public static void DllRegister(Assembly oAssembly)
        {
            // Beschreibungsattribut holen
            Attribute att = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));
            //Registry Applications Pfad zusammenbauen
            string reg_path = AutoCAD.AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
            //Assembly-Beschreibung holen
            string strDesc = ((AssemblyDescriptionAttribute)att).Description;
            //Registry öffnen, ggf. anlegen
            RegistryKey oKey = Registry.CurrentUser;
            // Opened writable so existing values are overwritten, or created when absent.
            RegistryKey _oKey = oKey.OpenSubKey(reg_path, true);
            if (_oKey == null) _oKey = oKey.CreateSubKey(reg_path);
            //Einträge schreiben
            _oKey.SetValue("Description", strDesc, RegistryValueKind.String);
            // LOADER holds the full path of the assembly file at registration time.
            _oKey.SetValue("LOADER", oAssembly.Location);
            _oKey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            _oKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);
            _oKey.Close();
        }


        /// <summary>
        /// Does nothing when the application key does not exist.
        /// </summary>
        public static void DllUnRegister(Assembly oAssembly)
        {
            //Registry öffnen
            RegistryKey oKey = Registry.CurrentUser;
            string sBasePath = AutoCAD.AcadApp.AcadKey;
            string sApp = oAssembly.GetName().Name;
            //Schlüssel vorhanden?
            RegistryKey _oKey = oKey.OpenSubKey(sBasePath + "\\Applications\\" + sApp);
            if (_oKey != null)
            {
                //Schlüssel schließen
                _oKey.Close();
                //Schlüssel öffnen
                _oKey = oKey.OpenSubKey(sBasePath + "\\Applications", true);
                //Schlüssel löschen
                try
                {
                    // Any failure while deleting, such as the key still holding subkeys, is
                    // ignored.
                    _oKey.DeleteSubKey(sApp);
                }
                catch { }
                //Schlüssel schließen
                _oKey.Close();
            }
        }
    }
}
