using System;
using System.Reflection;
using Microsoft.Win32;

namespace braraVia
{
    class ScAssembly
    {
        public static void DllRegister(Assembly oAssembly)
        {
            // The assembly must carry an AssemblyDescriptionAttribute. Without it oAttr is null
            // and the cast below throws before anything is written.
            object oAttr = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));
            string key = AutoCAD.AcadApp.AcadKey + @"\Applications\" + oAssembly.GetName().Name;
            string strDescription = ((AssemblyDescriptionAttribute)oAttr).Description;

            RegistryKey oCurrentKey = Registry.CurrentUser;
            // Opened writable and created when missing, so registering again overwrites the four
            // values in place.
            RegistryKey oAppKey = oCurrentKey.OpenSubKey(key, true);
            if (oAppKey == null)
                oAppKey = oCurrentKey.CreateSubKey(key);

            oAppKey.SetValue("Description", strDescription, RegistryValueKind.String);
            oAppKey.SetValue("LOADER", oAssembly.Location);
            oAppKey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            oAppKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);
            oAppKey.Close();
        }

        public static void DllUnRegister(Assembly oAssembly)
        {
            RegistryKey oCurrentUserKey = Registry.CurrentUser;

            // Erstelle einmalig den KeyName
            string strAcadKey = AutoCAD.AcadApp.AcadKey;
            string strAssemblyName = oAssembly.GetName().Name;

            // Opened read-only just to see whether the entry exists. Nothing is deleted when it
            // does not.
            RegistryKey oAppKey = oCurrentUserKey.OpenSubKey(strAcadKey + @"\Applications\" + strAssemblyName);
            if (oAppKey != null)
            {
                // Schließe den zu löschendenden Key
                oAppKey.Close();

                // Öffne für Schreibzugriff, lösche den Key und schließe ihn wieder
                oAppKey = oCurrentUserKey.OpenSubKey(strAcadKey + @"\Applications", true);
                try
                {
                    oAppKey.DeleteSubKey(strAssemblyName);
                }
                catch
                {
                    // Hier wird bewusst keine Fehlermeldung abgefangen,
                    // da der Key nur gelöscht werden soll, sofern er existiert.
                    // Existiert er nicht, liegt kein Fehlerfall vor
                }
                oAppKey.Close();
            }
        }
    }
}
