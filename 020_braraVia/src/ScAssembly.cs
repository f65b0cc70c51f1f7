/*
 * Creates and removes this assembly's per-user AutoCAD registry entry. DllRegister builds the key
 * from AcadApp.AcadKey, the Applications subkey and the assembly's simple name, then stores the
 * description, the file location and two fixed flags. DllUnRegister deletes that same key, so
 * AcadKey must give the same value at both times.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

using braraVia.AutoCAD;

namespace braraVia
{
    internal class ScAssembly
    {
        public static void DllRegister(Assembly oAssembly)
        {
            Attribute descriptionAttribute = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));
            string strKeyPath = AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
            string strDescription = ((AssemblyDescriptionAttribute)descriptionAttribute).Description;

            RegistryKey userKey = Registry.CurrentUser;
            // Opened writable so values in an existing key are overwritten in place; CreateSubKey
            // covers the first registration.
            RegistryKey appKey = userKey.OpenSubKey(strKeyPath, true);
            if (appKey == null) appKey = userKey.CreateSubKey(strKeyPath);

            appKey.SetValue("Description", strDescription, RegistryValueKind.String);
            appKey.SetValue("LOADER", oAssembly.Location);
            appKey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            appKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);
            appKey.Close();
        }

        public static void DllUnRegister(Assembly oAssembly)
        {
            RegistryKey userKey = Registry.CurrentUser;
            string strAcadKey = AcadApp.AcadKey;
            string strAppName = oAssembly.GetName().Name;

            // Opened read-only just to test that the key exists. Deleting needs the parent opened
            // writable, and any DeleteSubKey failure is swallowed.
            RegistryKey appKey = userKey.OpenSubKey(strAcadKey + "\\Applications\\" + strAppName);
            if (appKey != null)
            {
                appKey.Close();
                appKey = userKey.OpenSubKey(strAcadKey + "\\Applications", true);
                try
                {
                    appKey.DeleteSubKey(strAppName);
                }
                catch
                {
                }
                appKey.Close();
            }
        }
    }
}
