/*
 * Adds and removes a per-user registry entry that lists the given assembly under the AutoCAD key's
 * Applications subkey, named after the assembly's simple name. DllRegister creates or reuses that
 * subkey and writes the description, the file path and two numeric values; DllUnRegister deletes
 * the subkey if it exists. Both build the path the same way, so they agree on
 * AutoCAD.AcadApp.AcadKey.
 */
using Microsoft.Win32;
using System;
using System.Reflection;

namespace braraVia
{
    #region braraVia.ScAssembly
    internal class ScAssembly
    {
        public static void DllRegister(Assembly oAssembly)
        {
            Attribute oAttribute = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));

            // The path is relative to HKEY_CURRENT_USER, e.g. AcadKey + "\Applications\MyTools"
            // for an assembly named MyTools.
            string sRegistry = AutoCAD.AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
            string sDescription = ((AssemblyDescriptionAttribute)oAttribute).Description;

            RegistryKey oRegistry = Registry.CurrentUser;
            // The key is opened writable so existing values are overwritten; a missing key is
            // created below.
            RegistryKey oDescription = oRegistry.OpenSubKey(sRegistry, true);

            if (oDescription == null)
                oDescription = oRegistry.CreateSubKey(sRegistry);

            oDescription.SetValue("Description", sDescription, RegistryValueKind.String);
            oDescription.SetValue("LOADER", oAssembly.Location);
            oDescription.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            oDescription.SetValue("MANAGED", 1, RegistryValueKind.DWord);
            oDescription.Close();
        }

        public static void DllUnRegister(Assembly oAssembly)
        {
            RegistryKey oRegistry = Registry.CurrentUser;
            string sRegistry = AutoCAD.AcadApp.AcadKey;
            string sName = oAssembly.GetName().Name;

            // This read-only open only tests whether the subkey exists.
            RegistryKey oDescription = oRegistry.OpenSubKey(sRegistry + "\\Applications\\" + sName);

            if (oDescription != null)
            {
                oDescription.Close();
                // The parent is reopened writable because the subkey is deleted through its
                // parent.
                oDescription = oRegistry.OpenSubKey(sRegistry + "\\Applications", true);

                try
                {
                    // DeleteSubKey throws if the key has subkeys of its own; the exception is
                    // swallowed and the entry stays.
                    oDescription.DeleteSubKey(sName);
                }
                catch
                { };

                oDescription.Close();
            }
        }
    }
    #endregion
}
