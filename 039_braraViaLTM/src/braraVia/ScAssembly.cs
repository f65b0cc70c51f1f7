#region ##### USINGS #####

using System;
using System.Reflection;

using Microsoft.Win32;

#endregion

namespace braraVia
{
   /// <summary>
   /// registers and unregisters the assembly as an application of the cad program
   /// </summary>
   internal class ScAssembly
   {
      /// <summary>
      /// writes the registry entries, so the assembly is loaded by the cad program
      /// </summary>
      /// <param name="oAssembly">the assembly to register</param>
      public static void DllRegister(Assembly oAssembly)
      {
         // The cast below throws if the assembly carries no AssemblyDescriptionAttribute, because
         // the attribute is null then.
         Attribute oAttribute = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));
         string strKeyName = braraVia.AutoCAD.AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
         string strDescription = ((AssemblyDescriptionAttribute)oAttribute).Description;
         RegistryKey oRoot = Registry.CurrentUser;
         // Opened writable so existing values are overwritten; a missing key is created instead,
         // so registering twice only refreshes the entries.
         RegistryKey oAppKey = oRoot.OpenSubKey(strKeyName, true);
         if (oAppKey == null)
            oAppKey = oRoot.CreateSubKey(strKeyName);
         oAppKey.SetValue("Description", strDescription, RegistryValueKind.String);
         oAppKey.SetValue("LOADER", oAssembly.Location);
         // Load control value 2 and the managed flag 1 are written as DWORD values; the loader
         // path is written as a string.
         oAppKey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
         oAppKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);
         oAppKey.Close();
      }
      /// <summary>
      /// removes the registry entries of the assembly
      /// </summary>
      /// <param name="oAssembly">the assembly to unregister</param>
      public static void DllUnRegister(Assembly oAssembly)
      {
         RegistryKey oRoot = Registry.CurrentUser;
         string strAcadKey = braraVia.AutoCAD.AcadApp.AcadKey;
         string strAppName = oAssembly.GetName().Name;
         // Probed read-only first, so nothing is opened for writing when the application was never
         // registered.
         RegistryKey oKey = oRoot.OpenSubKey(strAcadKey + "\\Applications\\" + strAppName);
         if (oKey != null)
         {
            oKey.Close();
            // Only the parent key is reopened writable, because a subkey is deleted through its
            // parent.
            oKey = oRoot.OpenSubKey(strAcadKey + "\\Applications", true);
            try
            {
               // A failing delete is swallowed, so unregistering never throws once the key was
               // found.
               oKey.DeleteSubKey(strAppName);
            }
            catch
            {
            }
            oKey.Close();
         }
      }
   }
}
