using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using braraVia.Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace braraVia.AutoCAD
{        
    /// <summary>
    /// AutoCAD Anwendungs-Fensters und Umgebungsvariablen
    /// </summary>
    /// <remarks></remarks>
    public static class AcadApp
    {
        #region P R I V A T E   M E M B E R S
        private static string _AcadKey, _AcadVer, _AcadProduct;
        private static double _AcadRel;
        #endregion P R I V A T E   M E M B E R S

        #region s T A T I C   C O N S T R U C T O R S
        /// <summary>
        /// Values are fixed on first use of the class and are not refreshed when the host state
        /// changes.
        /// </summary>
        static AcadApp() {
            _AcadKey = AcadProductKey.Get;
            _AcadVer = AcadProductKey.Version;
            // Uses the first four characters of ACADVER with the invariant culture, so "24.1s (LMS
            // Tech)" gives 24.1 regardless of the local decimal separator.
            _AcadRel = System.Convert.ToDouble(Application.GetSystemVariable("ACADVER").ToString().Substring(0, 4), System.Globalization.CultureInfo.InvariantCulture);
            _AcadProduct = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.Product;
        }
        #endregion


        #region P R O P E R T I E S - 'S Y S T E M V A R I A B L E N '
        public static Autodesk.AutoCAD.Internal.ColorThemeEnum ActiveTheme {
            get {
                // COLORTHEME is only queried from release 20.0 on; older releases always report
                // Light.
                if (AcadApp.AcadRel >= 20.0) {
                    var _s = Application.GetSystemVariable("COLORTHEME");
                    if (_s != null) {
                        // 0 means dark; any other value or a missing variable is treated as light.
                        if (System.Convert.ToInt32(_s) == 0)
                            return ColorThemeEnum.Dark;
                    }
                }
                return ColorThemeEnum.Light;
            }
        }

        /// <summary>
        /// AutoCAD Host Anwendung
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static HostApplicationServices AcadHost {
            get {
                return HostApplicationServices.Current;
            }
        }
        /// <summary>
        /// Fenster Handle als Int32
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static int AcadHWND {
            get {
                // ToInt32 throws an OverflowException on a 64-bit process when the handle does not
                // fit in 32 bits.
                return AcadIntPtr.ToInt32();
            }
        }


        /// <summary>
        /// gibt den Pfad aus der Registry wo AutoCAD auf diesem PC installiert ist
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static string AcadInstallPath {
            // Returns null when the key or its Location value is missing, or when reading the
            // registry throws.
            get {
                string s = null;
                try {
                    var regacad = Registry.LocalMachine.OpenSubKey(_AcadKey);
                    if ((regacad != null)) {
                        var k = regacad.GetValue("Location");
                        if ((k != null))
                            s = FileSystem.AddBackSlash(k.ToString());
                        regacad.Close();
                        regacad = null;
                    }

                }
                catch (Exception ex) {
                    string msg = ex.Message;
                }

                return s;

            }
        }
        /// <summary>
        /// Pointer auf das Window als Intputr
        /// </summary>
        /// <value></value>
        /// <remarks>benötigt für SetForegroundWindow WINAPI</remarks>
        public static IntPtr AcadIntPtr {
            get {
                return Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle;

            }
        }


        /// <summary>
        /// True, wenn icadmap (die erste) geladen wurde
        /// </summary>
        /// <value>Sicht- oder verborgen</value>
        /// <remarks></remarks>
        public static bool AcadIsMap {
            get {
                bool _res = false;
                foreach( ProcessModule _m in AcadApp.AcadProcess.Modules)
                {
                    // Name comparison ignores case; the result is true only if acadmap.arx is
                    // loaded into this process.
                    _res = (_m.ModuleName.ToLower() == "acadmap.arx");
                    if( _res )
                    {
                        break;
                    }
                }
                return _res;
            }
        }

        /// <summary>
        /// gibt den Registry-Key mit Verzeichnis zu Autodesk\AutoCAD wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static string AcadKey {
            get {
                return _AcadKey;
            }
        }

        /// <summary>
        /// gibt die geladenen AutoCAD Module wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static string[] AcadModules {
            get {
                List<string> p = new List<string>();

                foreach (System.Diagnostics.ProcessModule m in AcadApp.AcadProcess.Modules)
                    p.Add(m.ModuleName.ToLower());

                // Sorted without regard to case; the names themselves are already lower case.
                if( p.Count > 0 )
                    p.Sort( (s1, s2) => { return s1.ToUpper().CompareTo(s2.ToUpper()); });

                string[] armods = p.ToArray();
                return armods;
            }
        }

        /// <summary>
        /// Name von AutoCAD oder icadmap
        /// </summary>
        /// <value>Name</value>
        /// <remarks></remarks>
        public static string AcadName {
            // Always returns the host product name from the static constructor; the registry
            // lookup does not affect the result.
            get {
                string s = null;
                try {
                    var regacad = Registry.LocalMachine.OpenSubKey(_AcadKey);
                    if( regacad != null ) 
                    {
                        var k = regacad.GetValue( "ProductName" );
                        if ( k != null )
                            s = FileSystem.AddBackSlash(k.ToString());
                        regacad.Close();
                        regacad = null;
                    }
                        
                }
                catch ( Exception ex ) 
                {
                    string msg = ex.Message;
                    s = "AutoCAD";
                }

                return _AcadProduct ;
            }
        }


        /// <summary>
        /// gibt den aktuellen Prozess da AutoCAD oder icadmap laufen wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static Process AcadProcess {
            get {
                return Process.GetCurrentProcess();
            }
        }

        /// <summary>
        /// gibt den Nutzerprofilnamen wieder
        /// </summary>
        /// <value>Benutzer-Profil</value>
        /// <remarks></remarks>
        public static string AcadProfile {
            get {
                return SysVar.Get("CPROFILE").ToString();
            }
        }

        /// <summary>
        /// gibt den Registry-Key mit Profil-Namen wieder
        /// </summary>
        /// <value>Key-Name des Registry-Eintrages</value>
        /// <remarks></remarks>
        public static string AcadProfileRegKey {
            get {
                // Relative key below the hive, of the form "<product key>\\Profiles\\<profile>";
                // callers prefix the hive themselves.
                return FileSystem.AddBackSlash(AcadApp.AcadKey) + "\\Profiles\\" + AcadApp.AcadProfile;
            }
        }


        /// <summary>
        /// gibt die Versionsnummer wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static double AcadRel {
            get { return _AcadRel; }
        }

        /// <summary>
        /// gibt eine Liste der Suchpfade wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static List<string> AcadSearchPaths {
            // Order: work path first, document folder second, support paths next, install path
            // last; entries already present are not added again.
            get {
                // Gibt eine Liste der Suchpfade zurück
                //   1. Work-Path
                //   2. Dokumentenpfad
                //   3. Support-Pfade
                //   4. Installationspfad
                List<string> pp = AcadApp.AcadSupportPaths;  // der Reihenfolge nach die zuletzt eingefügten
                var strpath = AcadApp.AcadWorkPath;
                if ( (strpath != null) && ContainsNot(pp, strpath) ) pp.Insert(0, strpath);
                strpath = Docs.CurrentDocDir;
                // Inserting at index 1 needs at least one element; with an empty support list and
                // no work path this throws.
                if ( (strpath != null) && ContainsNot(pp, strpath) ) pp.Insert(1, strpath);
                strpath = AcadApp.AcadInstallPath;
                if ( (strpath != null) && (ContainsNot(pp, strpath)) ) pp.Add(strpath);
                return pp;
            }
        }

        /// <summary>
        /// gibt eine Liste der apps/support Verzeichnisse wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static List<string> AcadSupportPaths {
            get {
                // Prefers the profile's registry ACAD value and falls back to the ACAD environment
                // variable only when the registry has none.
                object reg = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\" + AcadApp.AcadProfileRegKey + "\\General", "ACAD", null);
                string s;
                if( reg == null )
                    s = SysVar.GetEnv("ACAD");
                else
                    s = reg.ToString();
                // Split on ';'; blank parts are dropped and duplicates ignored without regard to
                // case, so "C:\\a;;c:\\A" yields one entry.
                string[] spaths = s.Split( new char[] { ';' } );

                List<string> sup = new List<string>();

                for (int i = 0; i <= spaths.Length - 1; i++) {
                    string pp = spaths[i].Trim();

                    if (((pp == "") == false)) {
                        pp = FileSystem.AddBackSlash(pp);
                        if ((pp.Length > 0))
                            if (ContainsNot(sup, pp))
                                sup.Add(pp);
                    }
                }
                return sup;
            }
        }


        private static bool ContainsNot(List<string> lstPaths, string strPath)
        {
            // Case-insensitive comparison; an empty list always counts as not containing the path.
            return (lstPaths.Count == 0) || !lstPaths.Any( strThis => strThis.ToUpper() == strPath.ToUpper() );
        }


        /// <summary>
        /// gibt die Buildnummer wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static string AcadVer {
            get {
                return _AcadVer;
            }
        }

        /// <summary>
        /// Eine Instanz das MainWindow
        /// </summary>
        /// <value>Window</value>
        /// <remarks></remarks>
        public static Autodesk.AutoCAD.Windows.Window AcadWin {
            get {
                return Application.MainWindow;
            }
        }

        /// <summary>
        /// gibt das aktuelle Arbeitsverzeichnis wieder
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        public static string AcadWorkPath {
            get {
                string s = Directory.GetCurrentDirectory();
                return ( s != null ? FileSystem.AddBackSlash(s) : null );
            }
        }

        #region Systemvariablen
        public static bool AcadUsesIsometric {
            get {
                // MEASUREMENT 1 selects metric units; 0 returns false.
                return (short)SysVar.Get("MEASUREMENT") == 1;
            }
        }
        #endregion
        #endregion

        #region P U B L I C   M E T H O D S

        /// <summary>
        /// legt den Input-Focus zu AutoCAD Fenster
        /// </summary>
        /// <remarks></remarks>
        public static void SetFocusToAutoCAD()
        {
            Common.Windows.SetFocusToPointer(AcadApp.AcadIntPtr);
        }

        /// <summary>
        /// setze den Titel des AutoCAD-Fensters
        /// </summary>
        /// <param name="strTitle">neuer Titelname</param>
        /// <remarks></remarks>
        public static void SetAcadCaption( string strTitle )
        {
            AcadApp.AcadWin.Text = strTitle;
        }

        /// <summary>
        /// zeigt eine Sprechblase (Balloon) am Statusleisten-Symbol; das Symbol wird entfernt, wenn sich die Sprechblase schließt
        /// </summary>
        /// <param name="strTitle">Titel</param>
        /// <param name="strText">Meldungstext</param>
        /// <param name="strHyperLink">Link-Adresse</param>
        /// <param name="nType">Symboltyp (Critical, Warning, Information)</param>
        /// <param name="strHyperText">Text des Links</param>
        /// <param name="strText2">zweite Textzeile</param>
        public static void ShowBubble(string strTitle, string strText, string strHyperLink, Autodesk.AutoCAD.Windows.IconType nType, string strHyperText, string strText2)
        {
            var oItem = new Autodesk.AutoCAD.Windows.TrayItem();
            oItem.ToolTipText = strTitle;
            Application.StatusBar.TrayItems.Add(oItem);
            var oBubble = new Autodesk.AutoCAD.Windows.TrayItemBubbleWindow();
            oBubble.Title = strTitle;
            oBubble.Text = strText;
            oBubble.HyperLink = strHyperLink;
            oBubble.HyperText = strHyperText;
            oBubble.Text2 = strText2;
            oBubble.IconType = nType;
            oBubble.Closed += (s, e) => { Application.StatusBar.TrayItems.Remove(oItem); Application.StatusBar.Update(); };
            Application.StatusBar.Update();
            oItem.ShowBubbleWindow(oBubble);
        }
        #endregion P U B L I C   M E T H O D S


        #region 
        /// <summary>
        /// Loads the theme file matching COLORTHEME from the install's Themes folder; Path.Combine
        /// throws when the install path is null.
        /// </summary>
        public static DisplayTheme GetActiveTheme()
        {
            string _s = "LightTheme.xbel";
            if ( AcadApp.AcadRel >= 20.0) {
                var _t = Application.GetSystemVariable("COLORTHEME");
                if ( _t != null) {
                    if (System.Convert.ToInt32(_t) == 0)
                        _s = "DarkTheme.xbel";
                }
            }
            return DisplayTheme.FromFile( Path.Combine(AcadApp.AcadInstallPath, "Themes/" + _s) );
        }

        /// <summary>
        /// Find an external file defined in AutoCAD Search Paths
        /// </summary>
        /// <param name="strFile">Filename + Ext</param>
        /// <returns></returns>
        public static string FindFile(string strFile)
        {
            string strFullPath = null;
            try
            {
                // Any failure, including a file that is not found, is swallowed and gives null.
                strFullPath = AcadHost.FindFile(strFile, Docs.CurrentDb, FindFileHint.Default);
            }
            catch { }
            return strFullPath;
        }
        #endregion

    }
}
