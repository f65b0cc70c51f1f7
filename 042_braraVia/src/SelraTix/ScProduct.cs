/*
 * Locates the product's folders, registry keys and settings. Folder roots come from the
 * machine-wide ProgramDir and DataDir registry values, with fallbacks under OS.ProgramFilesx86 and
 * PROGRAMDATA. GetDir maps folder names onto one of these roots, and most ScProduct* path
 * properties build on it. The static constructor loads SCStandard.dll from the BIN folder by
 * reflection, and GetUserSettingAsString/SetUserSetting call into it only when that load worked.
 * The Registry region reads and writes values under the product key in HKLM, HKCU and HKCR.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.Collections.Generic;

namespace braraVia.SelraTix
{    
    static public class ScProduct
    {
        public const string      BinFolderName = "BIN";
        public const string      PrgFolderName = "PRG";
        public const string      DbkFolderName = "DBK";
        public const string     DokuFolderName = "DOKU";
        public const string      GfkFolderName = "GFK";
        public const string      HlpFolderName = "HLP";
        public const string      LinFolderName = "LIN";
        public const string      MnuFolderName = "MNU";
        public const string      PatFolderName = "PAT";
        public const string TutoriumFolderName = "TUTORIUM";
        public const string      UsrFolderName = "USR";


        /// <summary>
        /// On 64-bit Windows, the 32-bit view of HKLM\SOFTWARE appears under SOFTWARE\Wow6432Node,
        /// and ScSubKeyValueGetFromHKLM picks that path on a 64-bit OS.
        /// </summary>
        public const string Softwarex64 = "SOFTWARE";
        public const string Softwarex86 = @"SOFTWARE\Wow6432Node";

        private static RegistryKey _HKLM = Registry.LocalMachine;
        private static RegistryKey  _HKCU = Registry.CurrentUser;
        private static RegistryKey _HKCR = Registry.ClassesRoot;

        /// <summary>
        /// _ScProdPath1 has the form Company\NameRelease and is used under the file system roots.
        /// _ScProdPath2 adds a Name level, Company\Name\NameRelease, for the registry paths. For
        /// example, Company A, Name B and release 7 give A\B7 and A\B\B7.
        /// </summary>
        private static string _ScProdPath1;
        private static string _ScProdPath2;

        private static string _ScRegPath;
        private static string _ScRegPathx86;

        /// <summary>
        /// These are lazily filled caches for the DBK, PRG and data folders. Once set they are not
        /// recomputed, unlike ScProductPath, which reads the registry on every access.
        /// </summary>
        private static string _DbDir;
        private static string _PrgDir;
        private static string _DataDir;

        /// <summary>
        /// These are reflection handles into SCStandard.dll. Any that the static constructor
        /// doesn't reach before a failure stay null, and the user-setting methods then do nothing.
        /// </summary>
        private static Assembly _ScStandard = null;
        private static Type _ScStandardType = null;
        private static object _ScStandardInstance = null;

        private static MethodInfo _GetUserSettingAsString = null;
        private static MethodInfo _SetUserSettingAsString = null;

        static ScProduct()
        {
            _ScProdPath1 = System.IO.Path.Combine(Properties.Version.Company, Properties.Version.Name + Properties.Version.MainRelease);
            _ScProdPath2 = System.IO.Path.Combine(Properties.Version.Company, Properties.Version.Name, Properties.Version.Name + Properties.Version.MainRelease);
            _ScRegPath = System.IO.Path.Combine(Softwarex64, _ScProdPath2);
            _ScRegPathx86 = System.IO.Path.Combine(Softwarex86, _ScProdPath2);

            try
            {
                // GetDir(BIN) goes through ScProductPath, so HKLM is read during type
                // initialization. The registry paths above must already be set, because that
                // lookup uses _ScRegPathx86 or _ScRegPath.
                string dll = Path.Combine(GetDir(ScProduct.BinFolderName), "SCStandard.dll");

                _ScStandard = Assembly.LoadFrom(dll);
                // The lookup ignores case and throws if SCStandard.SCStd is missing; any failure
                // lands in the catch and leaves the handles not yet assigned null.
                _ScStandardType = _ScStandard.GetType("SCStandard.SCStd", true, true);
                _ScStandardInstance = Activator.CreateInstance(_ScStandardType);

                // SetUserSetting is bound by its three string parameters. GetMethod returns null
                // when no overload matches, and both callers check for that.
                _GetUserSettingAsString = _ScStandardType.GetMethod("GetUserSettingAsString", new Type[] { typeof(string), typeof(string) });
                _SetUserSettingAsString = _ScStandardType.GetMethod("SetUserSetting", new Type[] { typeof(string), typeof(string), typeof(string) });
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
        }

        public static string GetDir(string strSubFolder)
        {
            string strTestPath = ScProductPath;

            // Names are upper-cased before the switch, so "dbk" maps the same way as "DBK".
            if (strSubFolder != null) strSubFolder = strSubFolder.ToUpper();

            if (strSubFolder != null && strSubFolder != "")
            {
                // Examples: null or "" returns ScProductPath itself, and "DBK" returns
                // ScProductDb. "REG" returns the registry path string ScProductReg, not a folder.
                // "GFK" gives <DataPath>\GFK\, and "BIN" or any unlisted name gives
                // <ProgramPath>\BIN\ or <ProgramPath>\<NAME>\.
                switch (strSubFolder)
                {
                    case ScProduct.DbkFolderName:
                        strTestPath = ScProductDb;
                        break;
                    case "REG":
                        strTestPath = ScProductReg;
                        break;
                    case GfkFolderName:
                    case LinFolderName:
                    case PatFolderName:
                    case MnuFolderName:
                    case DokuFolderName:
                    case HlpFolderName:
                    case UsrFolderName:
                        strTestPath = braraVia.Common.FileSystem.EndWithBackslash(System.IO.Path.Combine(ScProductDataPath, strSubFolder));
                        break;
                    default:
                        strTestPath = braraVia.Common.FileSystem.EndWithBackslash(System.IO.Path.Combine(ScProductPath, strSubFolder));
                        break;
                }
            }

            return strTestPath;
        }

        public static string GetUserSettingAsString(string category, string name)
        {
            // The result is null when SCStandard.dll isn't loaded, when the call throws, or when
            // the setting is null or empty; ScUserName treats all of these as unset.
            if (_ScStandardInstance != null && _GetUserSettingAsString != null)
            {
                try
                {
                    object result = _GetUserSettingAsString.Invoke(_ScStandardInstance, new string[] {category, name});
                    if (result != null && string.IsNullOrEmpty(result.ToString()) == false) return result.ToString();
                }
                catch (Exception e)
                {
                    string msg = e.Message;
                }
            }
            return null;
        }

        /// <summary>
        /// Datei in den angegegebenen Pfaden suchen.
        /// Stadt-Product (DataDir) -> Stadt-Product (ProgramDir)
        /// </summary>
        public static string FindFile(string strFile)
        {
            string strDir = Path.GetDirectoryName(strFile);

            // A bare name acts as a search pattern, so wildcards can match several files. It is
            // searched recursively under the data folder, then under the program folder if that
            // path differs when compared case-insensitively. A name with a directory part is only
            // checked for existence.
            if (string.IsNullOrEmpty(strDir))
            {
                var allFiles = new List<string>(Directory.EnumerateFiles(ScProduct.ScProductDataPath, strFile, SearchOption.AllDirectories));

                if (ScProduct.ScProductDataPath.ToUpper() != ScProduct.ScProductPath.ToUpper())
                {
                    allFiles.AddRange(Directory.EnumerateFiles(ScProduct.ScProductPath, strFile, SearchOption.AllDirectories));
                }

                if (allFiles.Count > 0)
                {
                    // Only hits that still exist when checked are kept.
                    allFiles = allFiles.Where(file => File.Exists(file)).ToList();

                    if (allFiles.Count > 0)
                    {
                        // Sorting by upper-cased full path picks the alphabetically first match,
                        // not the first folder searched. For example, with C:\Data\x.lin and
                        // B:\Prg\x.lin, the B: copy is returned.
                        allFiles.Sort((str1, str2) => str1.ToUpper().CompareTo(str2.ToUpper()));
                        return allFiles[0];                        
                    }
                    else return null;
                }
            }
            else
            {
                if (File.Exists(strFile)) return strFile;
            }

            return null;
        }

        public static void SetUserSetting(string category, string name, string newvalue)
        {
            if (_ScStandardInstance != null && _SetUserSettingAsString != null)
            {
                try
                {
                    object result = _SetUserSettingAsString.Invoke(_ScStandardInstance, new string[] { category, name, newvalue });
                }
                catch (Exception e)
                {
                    string msg = e.Message;
                }
            }
        }

        // Base-Modul "SelraTix\{Produkt-Name}"
        public static string ScProductReg
        {
            get { return _ScRegPath; }
        }

        // Base-Modul "SelraTix\{Produkt-Name}"
        public static string ScProductRegx86
        {
            get { return _ScRegPathx86; }
        }

        /// <summary>
        /// //  PROGRAMPFAD: Wird aus der Registry gelesen
        /// (Wird in der Setup-Klasse, in den DATEN und Programmteil gesetzt)
        /// </summary>
        public static string ScProductPrg
        {
            get
            {
                // PRG resolves through GetDir's default branch to <ProgramPath>\PRG\ and is cached
                // after the first call.
                if (string.IsNullOrEmpty(_PrgDir))
                    _PrgDir = GetDir(ScProduct.PrgFolderName);
                return _PrgDir;
            }
        }
        
        public static string ScProductCaption
        {
            get { return Properties.Version.Name + " " + Properties.Version.MainRelease; }
        }

        // PROGRAMPFAD-Datenbanken
        public static string ScProductDb
        {
            get
            {
                // DBK sits under the data path, not the program path.
                if (string.IsNullOrEmpty(_DbDir))
                    _DbDir = braraVia.Common.FileSystem.EndWithBackslash(System.IO.Path.Combine(ScProductDataPath, ScProduct.DbkFolderName));
                return _DbDir;
            }
        }

        // DATAPATH
        public static string ScProductDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(_DataDir))
                {
                    
                // Only a missing DataDir value triggers the PROGRAMDATA fallback. An empty string
                // is used as it is, whereas ScProductPath also falls back on empty.
                object Pfad = ScSubKeyValueGetFromHKLM("DataDir");
                    if (Pfad == null)
                        _DataDir = braraVia.Common.FileSystem.EndWithBackslash(System.IO.Path.Combine(Environment.GetEnvironmentVariable("PROGRAMDATA"), _ScProdPath1));
                    else
                        _DataDir = braraVia.Common.FileSystem.EndWithBackslash(Pfad.ToString());
                }

                return _DataDir;
                
            }
        }

        /// <summary>
        /// // Installationspfad bzw. ProgramPath: Wird aus der Registry gelesen
        /// (Wird in der Setup-Klasse, in den DATEN und Programmteil gesetzt)
        /// </summary>
        /// 
        public static string ScProductPath
        {
            get
            {
                // This is not cached: each access reads HKLM again, and GetDir, FindFile and the
                // static constructor all reach it.
                object Pfad = ScSubKeyValueGetFromHKLM("ProgramDir");

                if (Pfad == null || string.IsNullOrEmpty(Pfad.ToString()))
                        return braraVia.Common.FileSystem.EndWithBackslash(Path.Combine(braraVia.Common.OS.ProgramFilesx86, _ScProdPath1));
                else
                    return braraVia.Common.FileSystem.EndWithBackslash(Pfad.ToString());
            }
        }

        /// <summary>
        /// Letzte Pxxx-Version.
        /// </summary>
        public static string ScProductVersion
        {
            get
            {
                string sVersion = "unbekannt";
                // Only the first line of version.dat in the PRG folder is read; a missing or empty
                // file yields "unbekannt".
                string sVersionFile = System.IO.Path.Combine(ScProduct.ScProductPrg, "version.dat");

                if (File.Exists(sVersionFile))
                {
                    using (StreamReader sr = new StreamReader(sVersionFile))
                    {
                        if (sr.EndOfStream == false)
                            sVersion = sr.ReadLine();

                        sr.Close();
                    }
                }

                return sVersion;
            }

        }

        /// <summary>
        /// DateizVersion der Datei, in der die Funktion aufgerufen wird.
        /// </summary>
        public static string ScProductDllVersion
        {
            get
            {
                // This is the version of the assembly containing this code, not of the calling or
                // entry assembly.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// USERDATA-Verzeichnis
        /// </summary>
        public static string ScUserData
        {
            get { return GetDir(ScProduct.UsrFolderName); }
        }

        public static string ScUserName
        {
            get
            {
                // The USERNAME setting under ALLGEMEIN from SCStandard is preferred, with the
                // Windows account name used when that is null or empty.
                string strResult = GetUserSettingAsString("ALLGEMEIN", "USERNAME");
                if (string.IsNullOrEmpty(strResult)) strResult = Environment.UserName;
                return strResult;
            }
        }

        public static string ScSystemSettingsDb
        {
            get { return Path.Combine(ScProductDb, "Scsys.db"); }
        }

        /// Datenbank-Datei für die letzten Pxxx-Einstellungen
        public static string ScUserSettingsDb
        {
            get { return Path.Combine(ScProductDb, "SCUsers.db"); }
        }

        #region Registry

        public static object ScSubKeyValueGetFromHKLM(string strItem)
        {
            string strRegx = null;

            // On a 64-bit OS the Wow6432Node path is read, which is where HKLM writes from 32-bit
            // installers are redirected; otherwise the plain SOFTWARE path is read.
            if (braraVia.Common.OS.Is64BitOS)         
                strRegx = ScProductRegx86;
            else
                strRegx = ScProductReg;

            RegistryKey HKLMsk = _HKLM.OpenSubKey(strRegx);
                if (HKLMsk == null) return null;

            object oResult = HKLMsk.GetValue(strItem);
            HKLMsk.Close();

            return oResult;
        }

        // USER ONLY
        public static object ScSubKeyValueGet(string strSubPath, string strKey)
        {
            // HKCU values live under the ScProductReg path, never the Wow6432Node variant.
            // Backslashes are trimmed from strSubPath because Path.Combine would return a rooted
            // second part on its own. Unlike ScSubKeyValueSet, a null strSubPath is not mapped to
            // empty here.
            string strPth = System.IO.Path.Combine(ScProduct.ScProductReg, strSubPath.Trim('\\'));

            RegistryKey HKCUsk = _HKCU.OpenSubKey(strPth);
            if (HKCUsk == null) return null;

            object oResult = HKCUsk.GetValue(strKey);
            HKCUsk.Close();

            return oResult;
        }

        // USER ONLY

        public static object ScSubKeyValueSet(string strSubPath, string strKey, object uValue)
        {
            if (strSubPath == null) strSubPath = "";
            if (strKey == null) strKey = "";
            // Null inputs become empty strings: a null key writes the subkey's default value, and
            // a null value stores an empty string.
            if (uValue == null) uValue = "";

            string strPth = System.IO.Path.Combine(ScProduct.ScProductReg, strSubPath.Trim('\\'));

            RegistryKey HKCUsk = _HKCU.OpenSubKey(strPth, true);

            // A missing subkey path is created and then reopened writable.
            if (HKCUsk == null)
            {
                _HKCU.CreateSubKey(strPth);
                HKCUsk = _HKCU.OpenSubKey(strPth, true);
            }

            HKCUsk.SetValue(strKey, uValue);

            // The value read back after writing is returned as a check of what was stored; for
            // example, an int 1 is stored as a DWORD and reads back as a boxed int.
            object oResult = HKCUsk.GetValue(strKey); //Kontrolle
            HKCUsk.Close();

            return oResult;
        }


        /// <summary>
        /// USER_ONLY
        /// </summary>
        public static SortedList<string, object> ScUserKeyValues(string strSubPath)
        {
            string strPth = System.IO.Path.Combine(ScProduct.ScProductReg, strSubPath.Trim('\\'));

            RegistryKey HKCUsk = _HKCU.OpenSubKey(strPth);

            if (HKCUsk != null)
            {
                string[] saNames = HKCUsk.GetValueNames();

                // Null is returned rather than an empty list when the key is missing or has no
                // values. Value names are ordered by the default string comparer, and an unnamed
                // default value appears under "".
                if (saNames.Length > 0)
                {
                    SortedList<string, object> slValues = new SortedList<string, object>();

                    foreach (string skValueName in saNames)
                        slValues.Add(skValueName, HKCUsk.GetValue(skValueName));

                    return slValues;
                }
                else return null;
            }
            else return null;
        }


        public static bool ClassIsRegistered(string strClass)
        {
            bool bResult = false;

            // A class counts as registered when a key with that name exists directly under
            // HKEY_CLASSES_ROOT; its contents are not checked.
            RegistryKey HKCrsk = _HKCR.OpenSubKey(strClass);
            if (HKCrsk != null) bResult = true;

            if (HKCrsk != null) HKCrsk.Close();

            return bResult;
        }

        public static string ClassCurVer(string strClass)
        {
            string strResult = null;

            RegistryKey HKCrsk = _HKCR.OpenSubKey(strClass);
            if (HKCrsk == null) return null;

            // For a version-independent ProgID, the default value of CurVer names the current
            // versioned ProgID. The result stays null when CurVer is absent.
            RegistryKey HKCrskCurVer = HKCrsk.OpenSubKey("CurVer");
            if (HKCrskCurVer != null)
            {
                strResult = HKCrskCurVer.GetValue("").ToString();

                HKCrskCurVer.Close();
            }

            HKCrsk.Close();

            return strResult;
        }
        #endregion
    }
}
