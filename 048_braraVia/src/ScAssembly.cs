/*
 * Registers and unregisters an assembly with AutoCAD through a per-user registry key whose path is
 * AcadApp.AcadKey plus "\Applications\" and the assembly's simple name. DllRegister writes the
 * description, file location and two load flags there, and DllUnRegister deletes that key again.
 */
using braraVia.AutoCAD;
using System;

using System.Reflection;
using Microsoft.Win32;

namespace braraVia
{
    class ScAssembly
    {
        /// <summary>
        /// C#-Methode, die in die Windows-Registry schreibt (REGEDIT), damit die Anwendung schon beim Start von AutoCAD geladen werden
        /// kann.
        /// </summary>
        public static void DllRegister( Assembly oAssembly )
        {
            Attribute oAttribute = Attribute.GetCustomAttribute( oAssembly, typeof( AssemblyDescriptionAttribute ) );
            string sKey = AcadApp.AcadKey + @"\Applications\" + oAssembly.GetName().Name;
            string sValue = ((AssemblyDescriptionAttribute)oAttribute).Description;
            RegistryKey oRegHive = Registry.CurrentUser;
            // Opened writable so existing values are overwritten; the key is created only when it
            // is absent.
            RegistryKey oApplication = oRegHive.OpenSubKey( sKey, true );
            if( oApplication == null )
            {
                oApplication = oRegHive.CreateSubKey( sKey );
            }
            oApplication.SetValue( "Description", sValue, RegistryValueKind.String );
            oApplication.SetValue( "LOADER", oAssembly.Location );
            // In AutoCAD's demand-load keys, LOADCTRLS 2 requests loading at startup and MANAGED 1
            // marks a .NET assembly.
            oApplication.SetValue( "LOADCTRLS", 2, Microsoft.Win32.RegistryValueKind.DWord );
            oApplication.SetValue( "MANAGED", 1, Microsoft.Win32.RegistryValueKind.DWord );
            oApplication.Close();
        }
        /// <summary>
        /// C#-Methode, die die Einträge in der Windows-Registry entfernt (REGEDIT).
        /// </summary>
        public static void DllUnRegister( Assembly oAssembly )
        {
            RegistryKey oRegHive = Registry.CurrentUser;
            string sAcadKey = AcadApp.AcadKey;
            string sArxName = oAssembly.GetName().Name;
            // Opened read-only just to test existence; deleting needs the parent key opened
            // writable.
            RegistryKey oArxKey = oRegHive.OpenSubKey( sAcadKey + @"\Applications\" + sArxName );
            if( oArxKey != null )
            {
                oArxKey.Close();
                oArxKey = oRegHive.OpenSubKey( sAcadKey + @"\Applications", true );
                try
                {
                    // Any exception is swallowed, so unregistering never throws from here.
                    oArxKey.DeleteSubKey( sArxName );
                }
                catch{}
                oArxKey.Close();
            }
        }
    } // End of Class
} // End of Namespace
