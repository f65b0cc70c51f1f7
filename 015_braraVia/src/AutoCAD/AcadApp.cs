using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using Bricscad.Windows;
using Teigha.DatabaseServices;

using Microsoft.Win32;

using braraVia.Common;
using System.Linq;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// Bricscad Application globals
    /// </summary>
    public static class AcadApp
    {
        private static string _AcadKey;
        private static string _AcadVer;
        private static double _AcadRel;
        private static string _AcadProduct;

        /// <summary>
        /// Runs once, on first use of any member, so the key, version, release and product are
        /// fixed for the session. Any exception here makes every later access to the class fail.
        /// </summary>
        static AcadApp()
        {
            _AcadKey = AcadProductKey.Get;
            _AcadVer = AcadProductKey.Version;
            // Only the first four characters of ACADVER are parsed, so a value such as "23.1s (LMS
            // Tech)" yields 23.1. The parse uses the invariant culture, so the result does not
            // depend on the decimal separator of the current culture.
            _AcadRel = Convert.ToDouble(Bricscad.ApplicationServices.Application.GetSystemVariable("ACADVER").ToString().Substring(0, 4), CultureInfo.InvariantCulture);
            _AcadProduct = HostApplicationServices.Current.Product;
        }


        /// <summary>
        /// Get the AutoCAD Host
        /// </summary>
        public static HostApplicationServices AcadHost
        {
            get { return HostApplicationServices.Current; }
        }


        /// <summary>
        /// Get the AutoCAD Window Handle
        /// </summary>
        public static int AcadHWND
        {
            // ToInt32 throws OverflowException on a 64-bit process whose window handle does not
            // fit in 32 bits.
            get { return AcadIntPtr.ToInt32(); }
        }

        
        /// <summary>
        /// Gets the path for program's installation policy
        /// </summary>
        public static string AcadInstallPath
        {
            get
            {
                // Stays null when the key or the value is missing or the read throws; callers must
                // test for null.
                string sInstallPath = null;
                try
                {
                    // The key returned by the host is read under HKEY_LOCAL_MACHINE, not the
                    // current user.
                    RegistryKey oParentKey = Registry.LocalMachine.OpenSubKey(_AcadKey);
                    if (oParentKey != null)
                    {
                        object oRegValue = oParentKey.GetValue("Location");
                        if (oRegValue != null)
                            sInstallPath = FileSystem.EndWithBackslash(oRegValue.ToString());
                        oParentKey.Close();
                        oParentKey = null;
                    }
                }
                catch (Exception eEx)
                {
                    string sErr = eEx.Message;
                }
                return sInstallPath;
            }
        }


        /// <summary>
        /// Get the AutoCAD Window Handle as IntPtr
        /// </summary>
        public static IntPtr AcadIntPtr
        {
            get { return Bricscad.ApplicationServices.Application.MainWindow.Handle; }
        }


        /// <summary>
        /// Gets wheiter the ACADMAP is loaded
        /// </summary>
        public static bool AcadIsMap
        {
            get
            {
                bool bIsLoaded = false;
                // The module name is compared in lower case, so the test does not depend on how
                // the file name is cased.
                foreach (ProcessModule oModule in AcadProcess.Modules)
                {
                    bIsLoaded = oModule.ModuleName.ToLower() == "acadmap.arx";
                    if (bIsLoaded) { break; }
                }
                return bIsLoaded;
            }
        }
        

        /// <summary>
        /// Get the AutoCAD registry key string
        /// </summary>
        public static string AcadKey
        {
            get { return _AcadKey; }
        }


        /// <summary>
        /// Get All loaded modules of AutoCAD
        /// </summary>
        public static string[] AcadModules
        {
            get
            {
                List<string> lstModules = new List<string>();

                foreach (ProcessModule oModule in AcadProcess.Modules)
                {
                    lstModules.Add(oModule.ModuleName.ToLower());
                }

                if (lstModules.Count > 0)
                {
                    // The list holds lower-case names already; the sort compares upper-cased
                    // copies, so the order is case-insensitive.
                    lstModules.Sort(
                        delegate (string s1, string s2)
                        {
                            return s1.ToUpper().CompareTo(s2.ToUpper());
                        }
                    );
                }

                string[] saModules = lstModules.ToArray();
                return saModules;
            }
        }


        /// <summary>
        /// Gets the name of the Application
        /// </summary>
        public static string AcadName
        {
            get
            {
                // Whatever is read or caught below, the property always returns the product name
                // taken from the host at startup.
                string sInstallPath = null;
                try
                {
                    RegistryKey oParentKey = Registry.LocalMachine.OpenSubKey(_AcadKey);
                    if (oParentKey != null)
                    {
                        object oRegValue = oParentKey.GetValue("ProductName");
                        if (oRegValue != null)
                            sInstallPath = FileSystem.EndWithBackslash(oRegValue.ToString());
                        oParentKey.Close();
                        oParentKey = null;
                    }
                }
                catch (Exception eEx)
                {
                    string sErr = eEx.Message;
                    sInstallPath = "AutoCAD";
                }
                return _AcadProduct;
            }
        }


        /// <summary>
        /// Gets the process in which the native application runs
        /// </summary>
        public static Process AcadProcess
        {
            get { return Process.GetCurrentProcess(); }
        }


        /// <summary>
        /// Gets the active profile name
        /// </summary>
        public static string AcadProfile
        {
            get { return SysVar.Get("CPROFILE").ToString(); }
        }


        /// <summary>
        /// Gets the  registry key of the current Bricscad Profile name
        /// </summary>
        public static string AcadProfileRegKey
        {
            // Path.Combine is used only to join the parts with backslashes into a registry path
            // such as "<key>\Profiles\<profile>".
            get { return Path.Combine(AcadKey, @"Profiles", AcadProfile); }
        }


        /// <summary>
        /// Get the AutoCAD's version as a double
        /// </summary>
        public static double AcadRel
        {
            get { return _AcadRel; }
        }


        /// <summary>
        /// Gets all SearchPaths.<br></br>
        /// 1. Work Path         (SRCHPATH)<br></br>
        /// 2. Path of the drawing<br></br>
        /// 3. Other Support Paths
        /// 4. Installation Path 
        /// </summary>
        public static List<string> AcadSearchPaths
        {
            // Final order: work directory first, then the drawing's directory, then the SRCHPATH
            // entries, then the install path last. Each is added only if no existing entry matches
            // it case-insensitively.
            get
            {
                //1. SupportPaths (SRCHPATH)
                List<string> lstPaths = AcadSupportPaths;

                //2. Workdirectory
                string strPath = AcadWorkPath;
                if (strPath != null)
                {
                    // Insert(0) and the later Insert(1) rely on this order: the drawing directory
                    // goes right after the work directory only if that was inserted. If it was
                    // skipped, the drawing directory lands after the first support path.
                    if (ContainsNot(lstPaths, strPath))
                        lstPaths.Insert(0, strPath);
                }

                //3. Path of the current drawing
                strPath = Docs.CurrentDocDir;
                if (strPath != null)
                {
                    // The drawing directory is compared as returned, with no trailing backslash
                    // added, so it can be added twice if the other copy ends in a backslash.
                    if (ContainsNot(lstPaths, strPath))
                        lstPaths.Insert(1, strPath);
                }

                //4. Installation path of the CADSYSTEM
                strPath = AcadInstallPath;
                if (strPath != null)
                {
                    if (ContainsNot(lstPaths, strPath))
                        lstPaths.Add(strPath);
                }

                return lstPaths;
            }
        }


        /// <summary>
        /// Gets the actual SearchPaths (SupportPath)
        /// </summary>
        public static List<string> AcadSupportPaths
        {
            get
            {
                string sSrchPath = Bricscad.ApplicationServices.Application.GetSystemVariable("SRCHPATH").ToString();
                // Empty entries from ";;" or a trailing ";" are dropped. Duplicates that differ
                // only in case collapse to the first spelling, and then each entry gets a trailing
                // backslash. Because that backslash is added after grouping, "C:\A" and "C:\A\"
                // both survive.
                return sSrchPath.Split(';')
                    .Where(item => !string.IsNullOrEmpty(item))
                    .GroupBy(path => path.ToUpper())
                    .Select(group => group.FirstOrDefault())
                    .Select(path => FileSystem.EndWithBackslash(path))
                    .ToList();
            }
        }

        /// <summary>
        /// Returns true when no entry in the list equals strPath, ignoring case. An empty list
        /// always gives true.
        /// </summary>
        private static bool ContainsNot(List<string> lstPaths, string strPath)
        { return (lstPaths.Count == 0) || !lstPaths.Any(strThis => strThis.ToUpper() == strPath.ToUpper()); }


        /// <summary>
        /// Gets the AutoCAD's version as a string
        /// </summary>
        public static string AcadVer
        {
            get { return _AcadVer; }
        }


        /// <summary>
        /// Get the Application's window
        /// </summary>
        public static Window AcadWin
        {
            get { return Bricscad.ApplicationServices.Application.MainWindow; }
        }


        /// <summary>
        /// Gets the workpath
        /// </summary>
        public static string AcadWorkPath
        {
            get
            {
                string sPath = Directory.GetCurrentDirectory();
                // An empty or null directory is returned unchanged, so no lone backslash is ever
                // produced.
                return (string.IsNullOrEmpty(sPath) ? sPath : FileSystem.EndWithBackslash(sPath));
            }
        }


        /// <summary>
        /// Gets wheiter the current Application uses Isometric Linetypes/Hatches
        /// </summary>
        public static bool AcadUsesIsometric
        {
            // The unboxing cast assumes the variable comes back as a short; any other boxed type
            // throws InvalidCastException.
            get { return (short)SysVar.Get("MEASUREMENT") == 1; }
        }


        /// <summary>
        /// Gets wheiter the Application is AutoCAD or Bricscad
        /// </summary>
        public static bool IsAcad
        {
            get { return false; }
        }

        public static bool IsBcad
        {
            get { return true; }
        }


        /// <summary>
        /// Sets the focus to the native Application
        /// </summary>
        public static void SetFocusToAutoCAD()
        {
            Windows.SetFocusToPointer(AcadIntPtr);
        }


        /// <summary>
        /// Set the title of the current window
        /// </summary>
        /// <param name="strTitle"></param>
        public static void SetAcadCaption(string strTitle)
        {
            AcadWin.Text = strTitle;
        }
    }
}
