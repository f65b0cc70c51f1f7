/*
 * Registers or unregisters an assembly for AutoCAD under the current user hive. DllRegister writes
 * a key named after the assembly below the Applications branch of the AutoCAD registry path, and
 * DllUnRegister deletes that key again.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace braraVia
{
		internal class ScAssembly
		{
				public static void DllRegister(Assembly oAssembly)
				{
						Attribute oAttr = Attribute.GetCustomAttribute(oAssembly, typeof(AssemblyDescriptionAttribute));
						string sKey = braraVia.AutoCAD.AcadApp.AcadKey + "\\Applications\\" + oAssembly.GetName().Name;
						string sDescr = ((AssemblyDescriptionAttribute)oAttr).Description;

						// The existing key is opened writable and created only when it is absent,
						// so registering again overwrites the values instead of failing. The
						// assembly must carry an AssemblyDescriptionAttribute, because its
						// Description is read here.
						RegistryKey rKey1 = Registry.CurrentUser, rKey = rKey1.OpenSubKey(sKey, true);
						if (rKey == null)
								rKey = rKey1.CreateSubKey(sKey);
						rKey.SetValue("Description", sDescr, RegistryValueKind.String);
						rKey.SetValue("LOADER", oAssembly.Location);
						rKey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
						rKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);
						rKey.Close();
				}

				public static void DllUnRegister(Assembly oAssembly)
				{
						RegistryKey oRKey = Registry.CurrentUser;
						string sKey = braraVia.AutoCAD.AcadApp.AcadKey;
						string sName = oAssembly.GetName().Name;

						RegistryKey rKey = oRKey.OpenSubKey(sKey + "\\Applications\\" + sName);
						if (rKey != null)
						{
								rKey.Close();
								// The read-only handle above only tests whether the key exists.
								// The parent Applications key is reopened writable because
								// DeleteSubKey has to be called on the parent.
								rKey = oRKey.OpenSubKey(sKey + "\\Applications", true);
								try
								{
										rKey.DeleteSubKey(sName);
								}
								catch
								{
								}
								rKey.Close();
						}
				}
		}
}
