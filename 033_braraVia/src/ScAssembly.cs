/*
 * Adds or removes the registry key under the current user's hive at
 * AcadApp.AcadKey\Applications\<assembly name>, through which the CAD host loads this assembly as
 * a managed application. DllRegister creates or reuses that key and writes the description, loader
 * path and load flags; DllUnRegister deletes the key only if it exists.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using Bricscad.ApplicationServices;
using braraVia.AutoCAD;

namespace braraVia
{
    internal class ScAssembly
    {
        public static void DllRegister(Assembly oAssembly)
        {
            Attribute custAttrib;

            custAttrib = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));

            string strDir = AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
            // The assembly must carry an AssemblyDescriptionAttribute, otherwise reading
            // Description throws.
            string strDesc = ((AssemblyDescriptionAttribute)custAttrib).Description;

            RegistryKey rk = Registry.CurrentUser;
            RegistryKey rkSub = rk.OpenSubKey(strDir, true);
            if (rkSub == null)
                rkSub = rk.CreateSubKey(strDir);
            rkSub.SetValue("Description", strDesc, RegistryValueKind.String);
            rkSub.SetValue("LOADER", oAssembly.Location);
            rkSub.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
            rkSub.SetValue("MANAGED", 1, RegistryValueKind.DWord);
            rkSub.Close();
        }

        public static void DllUnRegister(Assembly oAssembly)
        {
            RegistryKey rk = Registry.CurrentUser;
            string strKeyParent = AcadApp.AcadKey;
            string strKey = oAssembly.GetName().Name;

            RegistryKey rkSub = rk.OpenSubKey(strKeyParent + "\\Applications\\" + strKey);
            if (rkSub != null)
            {
                rkSub.Close();
                // The first handle only checks that the key exists; the parent is reopened
                // writable to delete the child, and errors from that are ignored.
                rkSub = rk.OpenSubKey(strKeyParent + "\\Applications", true);
                try { rkSub.DeleteSubKey(strKey); }
                catch { }
                rkSub.Close();
            }
        }
    }
}
