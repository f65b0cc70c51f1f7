/*
 * Writes a per-user registry key named after the assembly under the Applications path built from
 * AcadApp.AcadKey. The key holds the assembly's description, its file location and two DWORD
 * flags, and DllUnRegister deletes that key again when it exists.
 */
using System;
using System.Reflection;

namespace braraVia
{
    class ScAssembly
    {
        public static void DllRegister(Assembly oAssembly)
        {
            Microsoft.Win32.RegistryKey key;
            Microsoft.Win32.RegistryKey appsKey;
            string strAPPNAME;
            string strDESCRIPTION;

            // The assembly must carry an AssemblyDescriptionAttribute. Without one this is null,
            // the cast below yields null, and reading Description throws.
            Attribute attribute　 = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));

            strAPPNAME = AutoCAD.AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
            strDESCRIPTION = ((AssemblyDescriptionAttribute)attribute).Description;

            key = Microsoft.Win32.Registry.CurrentUser;
            // Opened writable so that registering again overwrites the existing values;
            // CreateSubKey handles the first registration.
            appsKey = key.OpenSubKey(strAPPNAME, true);
            if (appsKey == null)
                appsKey = key.CreateSubKey(strAPPNAME);

            appsKey.SetValue("Description", strDESCRIPTION, Microsoft.Win32.RegistryValueKind.String);
            appsKey.SetValue("LOADER", oAssembly.Location);
            appsKey.SetValue("LOADCTRLS", 2, Microsoft.Win32.RegistryValueKind.DWord);
            appsKey.SetValue("MANAGED", 1, Microsoft.Win32.RegistryValueKind.DWord);
            appsKey.Close();
        }
        public static void DllUnRegister(Assembly oAssembly)
        {
            Microsoft.Win32.RegistryKey key;
            Microsoft.Win32.RegistryKey appsKey;
            string strAPPNAME;

            key = Microsoft.Win32.Registry.CurrentUser;

            strAPPNAME = AutoCAD.AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;

            appsKey = key.OpenSubKey(strAPPNAME);

            if (appsKey != null)
            {
                // The read-only handle only tested whether the key exists; the delete has to go
                // through the parent key opened with write access.
                appsKey.Close();
                appsKey = key.OpenSubKey(AutoCAD.AcadApp.AcadKey + "\\Applications", true);
                try
                {
                    // Any exception from the delete is swallowed, for example when the key has
                    // subkeys of its own.
                    appsKey.DeleteSubKey(oAssembly.GetName().Name);
                }
                catch
                {
                }
                appsKey.Close();
            }
        }
    }
}
