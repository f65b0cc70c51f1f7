/*
 * Exposes a set of AutoLISP functions and one AutoCAD command that connect drawing scripts to the
 * user settings in SCStd, to several dialogs and to the SQL tables in SCProjekte.db and
 * SCObjects.db. The balance export is stateful: SCManager_CreateDB resolves the project and
 * drawing IDs, clears old rows and opens two JALVOVO handles into fields. SCManager_WriteDB then
 * inserts one row per call using those fields, and SCManager_CloseDB disposes them, so the three
 * must run in that order. SC_ProjectRestore unpacks a zip archive described by ArchivInfo.xml and
 * copies its files into project and support folders, logging each step to an XML file.
 * SCManager_OpenArchivDialog fills the archive dialog with files, hatches, line types,
 * dependencies and object profiles; the profile names it collects are kept in m_UsedProfiles.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data;
using System.Xml.Linq;

using System.Windows.Forms;

using System.Security.Principal;

using System.Runtime.InteropServices;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;


using SCDialogs;
using SCStandard;
using SelveDor;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.IO.Compression;

using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Exception = System.Exception;



namespace braraVia.SCManager.CAD
{
    
    /// <summary>
    /// Implementing IExtensionApplication makes AutoCAD call Initialize when the assembly loads and
    /// Terminate when it unloads. Each method marked LispFunction can be called from AutoLISP under
    /// the quoted name and gets its arguments as a ResultBuffer, which is null when Lisp passes
    /// none. The method marked CommandMethod becomes a command typed at the AutoCAD prompt.
    /// </summary>
    public class SCManager4CAD: Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        #region Declarations

        /// <summary>
        /// Set once in Initialize from the document that is active at load time;
        /// SCManager_ShowProject writes its error prompt through it after checking for null.
        /// </summary>
        private Editor m_Editor;
        /// <summary>
        /// Open handle on the BILANZWERTE table; SCManager_CreateDB sets it, SCManager_WriteDB
        /// inserts through it and SCManager_CloseDB disposes it.
        /// </summary>
        private JALVOVO m_dbBalance;
        /// <summary>
        /// Open handle on the PROFILE table of SCObjects.db with the same lifetime as m_dbBalance;
        /// SCManager_WriteDB uses it to turn a profile unique ID into its name.
        /// </summary>
        private JALVOVO m_dbProfiles;
        /// <summary>
        /// Numeric balance kind "1", "2" or "3" mapped from the FL, LI or PU code in
        /// SCManager_CreateDB; it goes into the ART column and limits the delete of old rows to one
        /// kind.
        /// </summary>
        private string m_BalanceType = string.Empty;

        #endregion
        
        #region Win-API Functions

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, UInt32 wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);



        #endregion
        /// <summary>
        /// The one object-management dialog this instance keeps between Lisp calls, so
        /// SCManager_StartObjVW can bring an open dialog forward instead of creating a second one
        /// and SCManager_OVRegen can reload its data.
        /// </summary>
        private dlgObjectManagment m_dlgOV;
        private string m_dlgOVCaption;
        /// <summary>
        /// ID of the ZEICHNUNGEN row found or created by SCManager_CreateDB, stored as text;
        /// SCManager_WriteDB puts it unquoted into ZEICHNUNG_ID and the delete in CreateDB filters
        /// on it.
        /// </summary>
        private string m_DrawingID = String.Empty;
        /// <summary>
        /// Project ID found by SCManager_CreateDB, kept as text for the PROJEKT_ID value that
        /// SCManager_WriteDB inserts.
        /// </summary>
        private string m_ProjectID = String.Empty;
        /// <summary>
        /// Runs once when AutoCAD loads the assembly: it captures the editor, writes a start
        /// message and, on some platforms, loads an extra manager assembly.
        /// </summary>
        public void Initialize()
        {
            // Den aktiven AutoCAD Editor holen - nötig, um Meldungen in der Befehlszeile auszugeben
            m_Editor = Application.DocumentManager.MdiActiveDocument.Editor;
            
            Editor ed;

            ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ed.WriteMessage("\nIch initialisiere SelraTix-Manager-Funktionen...\n");

            // The platform name setting is upper-cased first, so "map", "Map" or "MAP" all match;
            // any other platform skips the extra assembly.
            string _Platform = SCStd.GetUserSettingAsString("CAD", "PLATFORMNAME").ToUpper();
            if (_Platform.Contains("MAP") ||  _Platform.Contains("CIVIL"))
            {
                // Hier noch die Kennung des Manager-Moduls suchen, das in AutoCAD geladen werden soll
                string fileName;
                string appVersion;
                // ACADVER is a text system variable beginning with the major and minor release,
                // for example "24.1s ..."; its first two characters give the file name
                // "SCManager.Map.24.dll".
                appVersion =  Application.GetSystemVariable("ACADVER").ToString();
                appVersion = appVersion.Substring(0, 2);
                fileName = "SCManager.Map." + appVersion +".dll";
                // The file name has no directory, so File.Exists and LoadFrom resolve it against
                // the process's current working directory; when it is not found nothing is loaded
                // and no message appears.
                if (System.IO.File.Exists(fileName))
                {
                    // The Assembly returned by LoadFrom is not stored; the load itself is the
                    // intended effect.
                    System.Reflection.Assembly.LoadFrom(fileName);
                }
            }


        }

        /// <summary>
        /// Nothing is released on unload; the database handles in m_dbBalance and m_dbProfiles are
        /// disposed only by SCManager_CloseDB.
        /// </summary>
        public void Terminate()
        { 
        }

        #region Lisp-Functions



        /// <summary>
        /// Kopieren eines Textes in die Zwischenablage
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_Copy")]
        public object SCManager_Copy(ResultBuffer rb)
        {
            // A call without arguments leaves the clipboard alone and still returns 1.
            if (rb != null)
            {
                
                TypedValue[] _Params =  rb.AsArray();
                
                // 5005 is the type code of a Lisp string (LispDataType.Text); a single argument of
                // any other type, or several arguments, are ignored.
                if (_Params.Length == 1 && _Params[0].TypeCode == 5005 )
                {
                    string _Text = _Params[0].Value.ToString();
                    // A pipe character is the line separator Lisp callers use, so "A|B" reaches
                    // the clipboard as two lines.
                    _Text = _Text.Replace("|", System.Environment.NewLine);
                    System.Windows.Forms.Clipboard.SetText(_Text);
           
                }               
            }
            // 1 is returned whether or not text was copied, so the caller cannot tell from the
            // result whether the clipboard changed.
            return 1;
        }
        /// <summary>
        /// Lisp-Funktion, die die Version zurückgibt
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetTBVersion")]
        public  string  SCManager_GetTBVersion(ResultBuffer rb)
        {
            // Fixed value; the arguments are not read.
            return "2009";
        }

        /// <summary>
        /// Lisp-Function zur Bestimmung des aktuell gesetzten Projekes
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetActiveProject")]
        public string SCManager_GetActiveProject(ResultBuffer rb)
        {
            // Same setting key, PROJEKTMAPPE/AKTIVESPROJEKT, that SCManager_CreateDB,
            // SCManager_ShowFlBil and the AKTIVES-PROJEKT key of SCManager_GetSystemInfo read.
            return SCStd.GetUserSettingAsString("PROJEKTMAPPE", "AKTIVESPROJEKT");
        }
        /// <summary>
        /// Lädt alle Menüs in CAD neu
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("SCManager_ReloadMenu")]
        public void SCManager_ReloadMenu(ResultBuffer rb)
        {
            // Arguments are ignored; the method is void, so Lisp gets no meaningful return value.
            Application.ReloadAllMenus();
          
        }
        /// <summary>
        /// Erzeugen einer neue EMail
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_CreateEmail")]
        public object SCManager_CreateEmail(ResultBuffer rb)
        {
            // Stays false unless exactly three arguments (address, subject, body) arrive.
            bool _Ret = false;
            TypedValue[] _Params = rb.AsArray();
            if (_Params.Length == 3)
            {
                // Die Email-Adresse
                string _Mail = _Params[0].Value.ToString();
                // Der Ausgabe-Text
                string _Subject = _Params[1].Value.ToString();
                string _Body = _Params[2].Value.ToString();
                
                Process start = new Process();
                // The three values are joined into a mailto URL as given, e.g. "a@b", "Hi", "Text"
                // becomes "mailto:a@b?subject=Hi&body=Text"; starting it hands the URL to the
                // program registered for mailto, and true only means the process start was issued.
                start.StartInfo.FileName = "mailto:" + _Mail + "?subject=" + _Subject + "&body=" + _Body;
                start.Start();
                _Ret = true;
            }
            return _Ret;
        }
        /// <summary>
        /// Funktion zur ermittlung des Namen des SCManager
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetName")]
        public object SCManager_GetName(ResultBuffer rb)
        {
            string _Ret = string.Empty;
            // Returns the DESCRIPTION setting of section ALLGEMEIN as stored, which may be an
            // empty string.
            _Ret = SCStd.GetUserSettingAsString("ALLGEMEIN", "DESCRIPTION");
            return _Ret;
        }
        /// <summary>
        /// Caption des SCManagers zurückgeben
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetCaption")]
        public object SCManager_GetCaption(ResultBuffer rb)
        {
            string _Ret = string.Empty;
            // The installed package name from SCStd is placed between a fixed prefix and the word
            // "Manager", e.g. package "Pro" gives "... Pro Manager".
            _Ret = "SelraTix " + SCStd.GetInstalledPackage() + " Manager";
            return _Ret;
        }

        /// <summary>
        /// LISP-Funktion zum ermitteln der aktuell eingestellten Sprache der  Anwendung
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetCurrentLanguage")]
        public object SCManager_GetCurrentLanguage(ResultBuffer rb)
        {
            string _Ret = string.Empty;
            _Ret = SCStd.GetUserSettingAsString("ALLGEMEIN", "SPRACHE");
            // An empty LANGUAGE setting falls back to "Deutsch", so Lisp always receives a
            // non-empty language name.
            if (_Ret.Length == 0)
            {
                _Ret = "Deutsch";
            }
            return _Ret;
        }
        /// <summary>
        /// Anzeigen einer Message-Box mit einem eingestellten Icon
        /// </summary>
        /// <param name="rb">ResultBuffer</param>
        /// <returns>OK=true oder NOK=false</returns>
        [LispFunction("SCManager_ShowMessage")]
        public object SCManager_ShowMessage(ResultBuffer rb)
        {
            bool _Ret = false;
            TypedValue[] _Params = rb.AsArray();
            // Anything other than exactly two arguments returns false and shows no box.
            if (_Params.Length == 2)
            {
                // Welches Symbol anzeigen?
                string _Symbol = _Params[0].Value.ToString().ToUpper();
                // Welcher Text soll angezeigt werden?
                string _Text = _Params[1].Value.ToString();
                System.Windows.Forms.MessageBoxIcon _Icon = MessageBoxIcon.None;
                
                
                string _Caption = "";
                // The symbol chooses icon and caption: INFO gives the information icon, WARNING
                // the warning icon, ERROR the error icon, each with its own caption; SCNT_INFO
                // keeps no icon and an empty caption; any other text, e.g. "HELP", gets no icon
                // and the info caption.
                switch (_Symbol)
	            {
		            case "INFO":
                        _Caption = "SelraTix Info";
                        _Icon = MessageBoxIcon.Information;
                        break;
                    case "WARNING":
                        _Icon = MessageBoxIcon.Warning;

                        _Caption = "SelraTix Hinweis";
                        break;
                    case "ERROR":
                        _Icon = MessageBoxIcon.Error;

                        _Caption = "SelraTix Fehler";
                        break;
                    case "SCNT_INFO":
                        break;
                    default:
                        _Icon = MessageBoxIcon.None;

                        _Caption = "SelraTix Info";
                        break;
	            }
                // Same pipe-to-newline convention as SCManager_Copy, so "Line1|Line2" shows on two
                // lines.
                _Text = _Text.Replace("|", System.Environment.NewLine);
                // The box is modal with one OK button, so the Lisp call does not return until the
                // user closes it.
                System.Windows.Forms.MessageBox.Show(_Text, _Caption, MessageBoxButtons.OK, _Icon);
                _Ret = true;
            }
            return _Ret;
        }
        /// <summary>
        /// Funktion zum ermitteln ob die SelraTix-Textsignothek oder der Block-Editor gestartet werden soll
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_CallSignothekAtStart")]
        public object  SCManager_CallSignothekAtStart(ResultBuffer rb)
        {
        
            int _Ret = 0;
            // The integer setting is returned to Lisp as-is; the method does not interpret its
            // value.
            _Ret = SCStd.GetUserSettingAsInt("CAD", "CALLSIGNOTHEKATSTART");
            return _Ret;
        }
        /// <summary>
        /// Lisp-Function zur Bestimmung des SelraTix-Benutzernamens
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetSCUserName")]
        public object SCManager_GetSCUserName(ResultBuffer rb)
        {
            string _Ret = SCStd.GetUserSettingAsString("ALLGEMEIN", "USERNAME");
            if (_Ret.Length == 0)
            {
                _Ret = WindowsIdentity.GetCurrent().Name;
                if (_Ret.Contains("\\"))
                {
                    _Ret = _Ret.Substring(_Ret.LastIndexOf("\\") + 1);
                }
            }
            return _Ret;
        }
        /// <summary>
        /// Funktion zum Aufruf von ShowFile
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_Showfile")]
        public int SCManager_Showfile(ResultBuffer rb)
        {
            // 1 comes back only for exactly one argument naming an existing file; Process.Start
            // then opens it with the program associated with its type.
            int _Ret = 0;
            TypedValue[] _Params = rb.AsArray();
            if (_Params.Length == 1)
            {
                string _FileName = _Params[0].Value.ToString();
                if (System.IO.File.Exists(_FileName))
                {
                    Process.Start(_FileName);
                    _Ret = 1;
                }
            }
            return _Ret;
        }
        
        /// <summary>
        /// Create a new file by Lisp
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_FileCreate")]
        public bool SCManager_FileCreate(ResultBuffer rb)
        {
            TypedValue[] _Params = rb.AsArray();
            if (_Params.Length == 1)
            {
                string _FileName = _Params[0].Value.ToString();
                // File.Create also truncates an existing file to zero length; disposing the
                // returned stream at once releases the handle so later writes can open the file,
                // and the result is true when the file exists afterwards.
                File.Create(_FileName).Dispose();
                return File.Exists(_FileName);
            }
            else
                return false;
        }
        /// <summary>
        /// Append a line in a file by Lisp
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_FileWriteLine")]
        public bool SCManager_FileWriteLine(ResultBuffer rb)
        {
            TypedValue[] _Params = rb.AsArray();
            if (_Params.Length == 2)
            {
                string _FileName = _Params[0].Value.ToString();
                string _Text = _Params[1].Value.ToString();
                // Creating a missing file first means the final Exists check reports true even
                // when the write below fails.
                if (!File.Exists(_FileName))
                {
                    File.Create(_FileName).Dispose();
                }
                // Write errors are swallowed, so the return value reflects only that the file
                // exists, not that the line was appended.
                try
                {
                    // The second constructor argument true opens the file for appending; WriteLine
                    // adds Environment.NewLine, so each call adds exactly one line at the end.
                    using (StreamWriter _StreamWriter = new StreamWriter(_FileName, true))
                    {
                        _StreamWriter.WriteLine(_Text);
                    }
                }
                catch
                {
                }
                return File.Exists(_FileName);
            }
            else
                return false;
        }
        /// <summary>
        /// Öffnen des gewünschten Gesetzes über Hyperlink
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_ShowGesetz")]
        public int SCManager_ShowGesetz(ResultBuffer rb)
        {
            TypedValue[] _Params = rb.AsArray();
            if (_Params.Length == 1)
            {
                // LBO Berlin hat im Namen einen Blank drin und darum nicht richtig verarbeitet
                // daher die nachfolgende Ersetzung
                string _Gesetz = _Params[0].Value.ToString();
                // The law key is compared in upper case, so "lbo_berlin" and "LBO_BERLIN" both
                // become the settings key "LBO_BERL"; other names are looked up unchanged under
                // LINKS_GESETZE.
                _Gesetz = _Gesetz.ToUpper();
                if (_Gesetz == "LBO_BERLIN")
                {
                    _Gesetz = "LBO_BERL";
                }
                string _Link = SCStd.GetUserSettingAsString("LINKS_GESETZE", _Gesetz);
                if (_Link.Length > 0)
	            {
                    // The stored link is opened through the shell with whatever program handles
                    // it; an empty setting does nothing, and the method returns 0 in every case.
                    Process.Start(_Link);
	            }
            }
            return 0;
        }
        /// <summary>
        /// Shows the object-management dialog or reuses the open one. Two arguments mean profile
        /// and code, one argument means code only, and no or more arguments leave both empty.
        /// </summary>
        [LispFunction("SCManager_StartObjVW")]
        public void SCManager_StartObjVW(ResultBuffer rb)
        {
            string _Profile = String.Empty;
            string _Code = String.Empty;

            if (rb != null)
            {
                TypedValue[] _Params = rb.AsArray();
                if (_Params.Length == 2)
                {
                    // Objektprofile dam bei SelraTix für den OV nicht interessant, da zur Zeichnung gehörend.
                    // Die Codenr wird dann direkt durch den Aufruf der Funktion übergeben
                    _Profile = _Params[0].Value.ToString();
                    _Code = _Params[1].Value.ToString();
                }
                else if (_Params.Length == 1)
                {
                    _Code = _Params[0].Value.ToString();
                }
            }
            try
            {
                // prüfen ob es den Dialog noch gibt
                IntPtr hWindow = m_dlgOV == null || m_dlgOV.IsDisposed ? IntPtr.Zero : m_dlgOV.Handle;
                if (hWindow == IntPtr.Zero)
                {
                    // das Fenster wurde geschlossen, also Form-Objekt auf null
                    m_dlgOV = null;
                }
                // Reuse path: the window is restored from minimized, the profile is switched
                // before the code is selected so the selection happens after the switch, the
                // window is activated, and no new dialog is made.
                if (m_dlgOV != null)
                {
                    m_dlgOV.WindowState = FormWindowState.Normal;
                    // Ist das Profil anders als im Dialog dann zuerst das Profil umsetzen
                    if (_Profile.Length > 0)
                    {
                        m_dlgOV.SelectObjectProfile(_Profile);
                    }
                    m_dlgOV.SelectObjectinTree(_Code);
                    m_dlgOV.Activate();
                    return;
                }
                // First-use path: a fresh dialog is created, the code is selected only when one
                // was given, and the CAD flags are set before Show.
                m_dlgOV = new dlgObjectManagment();
                m_dlgOVCaption = m_dlgOV.Text;
                if (_Code.Length > 0)
                {
                    // Ist das Profil anders als im Dialog dann zuerst das Profil umsetzen
                    if (_Profile.Length > 0)
                    {
                        m_dlgOV.SelectObjectProfile(_Profile);
                    }
                    m_dlgOV.SelectObjectinTree(_Code);
                }
                m_dlgOV.CADBase = "ACAD";
                m_dlgOV.RunsInCAD = true;
                // Show is modeless, so the call returns at once while the dialog stays open and
                // referenced by m_dlgOV for later calls.
                m_dlgOV.Show();
            }
            catch(Exception fehler)
            {
                // Any error during creation or selection is written to the error log through
                // WriteSCErrorLog and is not reported back to Lisp.
                fehler.WriteSCErrorLog("Fehler beim Anzeigen der Objektverwaltung aus CAD");
            }
        }

        /// <summary>
        /// Reloads the data of the open object-management dialog. A disposed dialog, or one whose
        /// caption is empty, is dropped from m_dlgOV; if none was ever opened the call does
        /// nothing.
        /// </summary>
        [LispFunction("SCManager_OVRegen")]
        public void SCManager_OVRegen(ResultBuffer rb)
        {
            if (m_dlgOV != null)
            {
                if (!m_dlgOV.IsDisposed && m_dlgOV.Text != "")
                {
                    m_dlgOV.InitData();
                }
                else
                {
                    m_dlgOV = null;
                }
            }  
        }

        /// <summary>
        /// Starts a balance export run. It expects the drawing name and the balance kind, sets
        /// m_ProjectID, m_DrawingID and m_BalanceType, deletes earlier rows of this kind and opens
        /// the two handles SCManager_WriteDB needs.
        /// </summary>
        [LispFunction("SCManager_CreateDB")]
        public void SCManager_CreateDB(ResultBuffer rb)
        {
            if (rb != null)
            {

                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    // The drawing name is upper-cased and a trailing ".DWG" removed, e.g.
                    // "plan1.dwg" is stored and searched as "PLAN1".
                    string _DrawingName = tValues[0].Value.ToString().ToUpper();
                    if (_DrawingName.EndsWith(".DWG"))
                    {
                        _DrawingName = _DrawingName.Substring(0, _DrawingName.Length - 4);
                    }
                    // Da AutoCAD hier nur die Anzahl Flächen/Linien/Punkte übergibt muss ich das Balancetype umsetzen
                    List<KeyValuePair<string, string>> _BalTypes = new List<KeyValuePair<string, string>> {
                    new KeyValuePair<string, string>("FL", "1"),
                    new KeyValuePair<string, string>("LI", "2"),
                    new KeyValuePair<string, string>("PU", "3")};
                    string BalanceType = tValues[1].Value.ToString().ToUpper();
                    // The kind is upper-cased before matching, so "fl" works; a kind outside FL,
                    // LI and PU makes First throw InvalidOperationException, and this method has
                    // no catch.
                    m_BalanceType  = _BalTypes.First(c => c.Key == BalanceType).Value;
                    string _Project = string.Empty;
                    int _ProjNr = 0;
                    _Project = SCStd.GetUserSettingAsString("PROJEKTMAPPE", "AKTIVESPROJEKT");
                    using (JALVOVO _Projekte = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "PROJEKTE"))
                    {
                        // The active project's name is turned into its numeric ID by a lookup on
                        // PROJEKTE; the name is quoted with EscapeSql.
                        _ProjNr = Convert.ToInt32(_Projekte.GetValue("ID", "NAME='" + EscapeSql(_Project) + "'").ToString());
                        m_ProjectID = _ProjNr.ToString();
                    }
                    using (JALVOVO _Drawings = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "ZEICHNUNGEN"))
                    {
                        // The drawing row is looked up by project ID and upper-cased name; if none
                        // exists one is inserted and read back, so m_DrawingID always names a row
                        // after this block.
                        m_DrawingID = _Drawings.GetString("ID", "PROJEKT_ID=" + _ProjNr.ToString() + " AND Z_NAME='" + EscapeSql(_DrawingName) + "'");
                        if (m_DrawingID == string.Empty)
                        {
                            string _Cmd = "INSERT INTO ZEICHNUNGEN (Z_NAME,PROJEKT_ID) values ('" + EscapeSql(_DrawingName) + "','" + _ProjNr + "')";
                            _Drawings.Execute(_Cmd);
                            m_DrawingID = _Drawings.GetValue("ID", "PROJEKT_ID=" + _ProjNr.ToString() + " AND Z_NAME='" + EscapeSql(_DrawingName) + "'").ToString();
                        }
                    }

                    // The balance handle is left open for the following SCManager_WriteDB calls;
                    // the delete removes earlier rows of the same project, drawing and kind, so a
                    // rerun replaces rows, e.g. rerunning kind "1" clears old area rows while line
                    // and point rows stay.
                    m_dbBalance = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "BILANZWERTE");
                    m_dbBalance.Execute("delete from BILANZWERTE WHERE PROJEKT_ID=" + _ProjNr + " and ZEICHNUNG_ID=" + m_DrawingID + " AND ART='" + m_BalanceType + "'");
                    // Also left open until SCManager_CloseDB so each written row can look up its
                    // profile name.
                    m_dbProfiles = new JALVOVO(SCStd.GetDBKDir() + "SCObjects.db", "PROFILE");
                }
            }
            
        }
        /// <summary>
        /// Writes one balance row per call from 22 positional Lisp values, indices 0 to 21.
        /// SCManager_CreateDB must have run first so the IDs, kind and both handles are set.
        /// </summary>
        [LispFunction("SCManager_WriteDB")]
        public void SCManager_WriteDB(ResultBuffer rb)
        {
            if (rb != null)
            {

                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    try
                    {
                        // Positions: 0 code, 1 name, 2 quantity, 3 object ID, 4 type, 5 status, 6
                        // count, 7-9 three values, 10 profile ID, 11 GRF, 12 BGF, 13-19 seven
                        // uses, 20 perimeter, 21 running number.
                        string _Code = tValues[0].Value.ToString();
                        string _Name = tValues[1].Value.ToString();
                        double _Menge = Convert.ToDouble(tValues[2].Value.ToString());
                        string _OBJID = tValues[3].Value.ToString();
                        string _Art = tValues[4].Value.ToString();
                        string _Status = tValues[5].Value.ToString();
                        int _Anzahl = Convert.ToInt32(tValues[6].Value.ToString());
                        double _Wert1 = Convert.ToDouble(tValues[7].Value.ToString());
                        double _Wert2 = Convert.ToDouble(tValues[8].Value.ToString());
                        double _Wert3 = Convert.ToDouble(tValues[9].Value.ToString());
                        string _Profile = tValues[10].Value.ToString();
                        double _GRF = Convert.ToDouble(tValues[11].Value.ToString());
                        double _BGF = Convert.ToDouble(tValues[12].Value.ToString());
                        string _Fnkt1 = tValues[13].Value.ToString();
                        string _Fnkt2 = tValues[14].Value.ToString();
                        string _Fnkt3 = tValues[15].Value.ToString();
                        string _Fnkt4 = tValues[16].Value.ToString();
                        string _Fnkt5 = tValues[17].Value.ToString();
                        string _Fnkt6 = tValues[18].Value.ToString();
                        string _Fnkt7 = tValues[19].Value.ToString();
                        double _Umfang = Convert.ToDouble(tValues[20].Value.ToString());
                        int _LFDNUM = Convert.ToInt32(tValues[21].Value.ToString());

                        // Aus der Profile-Datenbank den Profilnamen holen
                        string _ProfileName = (string)m_dbProfiles.GetValue("PNAME", "UNIQUEID='" + EscapeSql(_Profile) + "'");


                        // Numeric placeholders are inserted without quotes and text placeholders
                        // inside single quotes; {9} and {10} both receive the running number, so
                        // LFD_NUM and LFD_NUM2 hold the same value.
                        string _Cmd = @"insert into bilanzwerte (PROJEKT_ID, ZEICHNUNG_ID, ANZAHL, ART, BEZEICHNUNG, BGF, CODE_NR, FLAECHE, GRF, LFD_NUM, LFD_NUM2, NUTZUNG1, NUTZUNG2, NUTZUNG3, NUTZUNG4, NUTZUNG5, NUTZUNG6, NUTZUNG7, OBJ_ID, STATUS, UMFANG, UNIQUEID, WERT1, WERT2, WERT3) values ( {0},{1},{2},{3},'{4}',{5},'{6}',{7},{8},{9},{10},'{11}','{12}','{13}','{14}','{15}','{16}','{17}','{18}','{19}',{20},'{21}',{22},{23},{24} )";
                        // en-US forces a decimal point regardless of the user's locale, and
                        // "0.######" keeps at most six decimals and drops trailing zeros: 12.5
                        // gives "12.5", 2.0 gives "2", one third gives "0.333333".
                        System.Globalization.CultureInfo _UI = new System.Globalization.CultureInfo("en-US");
                        _Cmd = string.Format(_Cmd, new object[] {m_ProjectID,
                                                                m_DrawingID,
                                                                _Anzahl.ToString(),
                                                                m_BalanceType,
                                                                EscapeSql(_Name),
                                                                _BGF.ToString("0.######", _UI),
                                                                EscapeSql(_Code),
                                                                _Menge.ToString("0.######", _UI),
                                                                _GRF.ToString("0.######", _UI),
                                                                _LFDNUM.ToString(),
                                                                _LFDNUM.ToString(),
                                                                EscapeSql(_Fnkt1),
                                                                EscapeSql(_Fnkt2),
                                                                EscapeSql(_Fnkt3),
                                                                EscapeSql(_Fnkt4),
                                                                EscapeSql(_Fnkt5),
                                                                EscapeSql(_Fnkt6),
                                                                EscapeSql(_Fnkt7),
                                                                EscapeSql(_OBJID),
                                                                EscapeSql(_Status),
                                                                _Umfang.ToString("0.######", _UI),
                                                                EscapeSql(_ProfileName),
                                                                _Wert1.ToString("0.######", _UI),
                                                                _Wert2.ToString("0.######", _UI),
                                                                _Wert3.ToString("0.######", _UI)
                        });
                        // Each call issues one insert; a failure in parsing or in the insert is
                        // only logged, so that row is missing while later calls still write
                        // theirs.
                        m_dbBalance.Execute(_Cmd);
                    }
                    catch (Exception fehler)
                    {
                        fehler.WriteSCErrorLog("Fehler beim Schreiben der Bilanzdaten");
                    }
                }
            }
        }

        /// <summary>
        /// Ends an export run by disposing both handles; the fields keep the disposed references,
        /// so SCManager_CreateDB must run again before any further SCManager_WriteDB.
        /// </summary>
        [LispFunction("SCManager_CloseDB")]
        public void SCManager_CloseDB(ResultBuffer rb)
        {
            if (m_dbBalance != null)
            {
                m_dbBalance.Dispose();
            }
            if (m_dbProfiles != null)
            {
                m_dbProfiles.Dispose();
            }
        }
        [LispFunction("SCManager_Write2TB")]
        public void SCManager_Write2TB(ResultBuffer rb)
        {
        }
        
        /// <summary>
        /// Window handle of the balance dialog last opened by SCManager_ShowFlBil; zero means no
        /// dialog is tracked.
        /// </summary>
        private IntPtr m_BalanceHandle = IntPtr.Zero;
        static uint WM_CLOSE=0x0010;

        /// <summary>
        /// Schließen des Balance-Dialogs
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("SCManager_HideFlBil")]
        public void  SCManager_HideFlBil(ResultBuffer rb)
        {
            // Control.FromHandle finds the form only while that window still exists in this
            // process; otherwise the null-conditional call skips Close, and the handle is reset
            // either way.
            if (m_BalanceHandle != IntPtr.Zero)
            {
                (Control.FromHandle(m_BalanceHandle) as Form)?.Close();
                m_BalanceHandle = IntPtr.Zero;
            }
        }
        /// <summary>
        /// Shows the Balance-Dialog and send the drawingname to the dlgBalance-Object - if the active project
        /// is found in the projedb
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("SCManager_ShowFlBil")]
        public void SCManager_ShowFlBil(ResultBuffer rb)
        {
            // Opens the balance dialog for the active project and the drawing named in the first
            // argument, but only if both are found in SCProjekte.db.
            if (rb != null)
            {

                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    string _Drawing = tValues[0].Value.ToString();
                    string _Project= string.Empty;
                    int _ProjNr = 0;
                    string _DrawingID = string.Empty;
                    _Project = SCStd.GetUserSettingAsString("PROJEKTMAPPE", "AKTIVESPROJEKT");
                    using (JALVOVO _Projekte = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "PROJEKTE"))
                    {
                        // TryParse leaves the project number at 0 when the lookup gives nothing
                        // numeric, and the check below then prevents the dialog.
                        int.TryParse(_Projekte.GetString("ID", "NAME='" + EscapeSql(_Project) + "'"), out _ProjNr);
                    }
                    using (JALVOVO _Drawings = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "ZEICHNUNGEN"))
                    {
                        // Both sides are compared upper-cased, so "plan1" matches a row stored as
                        // "PLAN1" by SCManager_CreateDB.
                        _DrawingID = _Drawings.GetString("ID", "PROJEKT_ID=" + _ProjNr.ToString() + " AND upper(Z_NAME)='" + EscapeSql(_Drawing.ToUpper()) + "'");
                    }
                    // A second call opens another dialog and overwrites m_BalanceHandle, so
                    // SCManager_HideFlBil then closes only the newest one.
                    if (_ProjNr > 0 && _DrawingID.Length > 0)
                    {
                        dlgBalance _BalanceDlg = new dlgBalance(_ProjNr.ToString(), _DrawingID, true);
                        m_BalanceHandle = _BalanceDlg.Handle;
                        _BalanceDlg.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Zeigt des StadtProjekte-Manager an; dabei kann entweder das Projekt oder das 
        /// aktuelle Verzeichnis als Parameter übergeben werden
        /// </summary>
        /// <param name="rb"></param>
        [LispFunction("SCManager_ShowProject")]
        public void SCManager_ShowProject(ResultBuffer rb)
        {
            // Opens the project dialog. The project name comes from the first argument, with an
            // optional directory as second argument, or, without arguments, from the
            // PROJEKTEXPLORER setting instead of PROJEKTMAPPE.
            string _Project = string.Empty;
            string _Dir = string.Empty;
            if (rb != null)
            {
                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    // Projektnamen nehmen
                    _Project = tValues[0].Value.ToString();
                    // Ist ein zweiter Parameter da dann AutoCAD-Directoryname zum "nachschauen" holen
                    if (tValues.Length > 1)
                    {
                        _Dir = tValues[1].Value.ToString();
                    }
                }
            }
            else
            {
                _Project = SCStd.GetUserSettingAsString("PROJEKTEXPLORER", "AKTIVESPROJEKT");
            }
          
                // When the named project is unknown and a directory was given, the project
                // registered for that directory is used instead; if there is none, a project with
                // the given name is created in that directory.
                if (_Project.Length > 0)
                {
                // Prüfen ob das Projekt übergeben wurde
                if (!SCStd.ProjectExists(_Project))
                {
                    // wenn nicht dann im accumulierten Verzeichnis suchen
                    if (_Dir != string.Empty)
                    {
                        // Projektname aufgrund des Directories holen
                        string _DirProject = SCStd.GetProjectFromDirectory(_Dir);
                        // Wenn nichts gefunden im Verzeichnis dann Projekt dort anlegen
                        if (_DirProject == string.Empty)
                        {
                            SCStd.ProjectCreate(_Project, _Dir);
                        }
                        else _Project = _DirProject;
                    }
                }
            }
            // Existence is checked again because the step above may have created or replaced the
            // project; the dialog opens modeless with "0" as its second argument.
            if (SCStd.ProjectExists(_Project))
            {
                dlgProject _Projekt = new dlgProject(_Project, "0");
                _Projekt.Show();
            }
            else
            {
                if (m_Editor != null)
                {
                    m_Editor.WriteMessage("\nBitte geben Sie einen gültigen Projektnamen an.\n");
                }
            }
            

        }
        /// <summary>
        /// Auslesen der diversen Info´s über SCStd direkt aus AutoCAD
        /// </summary>
        /// <param name="rb"></param>
        /// <returns></returns>
        [LispFunction("SCManager_GetSystemInfo")]
        public object SCManager_GetSystemInfo(ResultBuffer rb)
        {
            // Returns one piece of environment or settings data selected by the first argument's
            // key, upper-cased; an unknown key or a missing argument yields an empty string.
            string _Ret = string.Empty;
            if (rb != null)
            {

                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    string _Key = tValues[0].Value.ToString().ToUpper();
                    // Auslesen des aktuellen Laufwerkes

                    if (_Key == "LAUFWERK")
                    {
                        // LAUFWERK returns the drive letter of the process's current directory,
                        // e.g. "C:\Work" gives "C"; a path starting with a backslash, such as a
                        // UNC share, gives the text "UNC-Pfad".
                        _Ret = Environment.CurrentDirectory;
                        if (_Ret.StartsWith("\\"))
                        {
                            _Ret = "UNC-Pfad";
                        }
                        else
                        {
                            _Ret = _Ret.Substring(0, 1);
                        }
                    }
                    else if (_Key == "AKTIVES-PROJEKT")
                    {
                        _Ret = SCStd.GetUserSettingAsString("PROJEKTMAPPE", "AKTIVESPROJEKT");
                    }
                    else if (_Key.Contains("PFAD"))
                    {
                        // Keys containing PFAD map to folders: "PRG-PFAD" returns the program
                        // folder; any other, e.g. "GFK-PFAD" with a DBK folder "D:\Data\DBK\",
                        // returns "D:\Data\GFK\", since every case-sensitive "DBK" in that path is
                        // replaced.
                        _Key = _Key.Replace("-PFAD", "");
                        if (_Key == "PRG")
                        {

                            _Ret = SCStd.GetPRGDir();
                        }
                        else
                        {
                            string _DBK = SCStd.GetDBKDir();
                            _Ret = _DBK.Replace("DBK", _Key);
                        }

                    }
                    else if (_Key == "REG")
                    {
                        // REG returns the REGISTRYKEY setting of section ALLGEMEIN.
                        _Ret = SCStd.GetUserSettingAsString("ALLGEMEIN", "REGISTRYKEY");
                    }
                }
            }
            return _Ret;
        }
        #region Objektverwaltung NEW
        /// <summary>
        /// Stores the first argument, upper-cased, as the current object profile only if SCStd
        /// knows that profile; returns 1 on success and 0 otherwise. SCManager_OVQuery and
        /// SCManager_FieldGet read this setting.
        /// </summary>
        [LispFunction("SCManager_SetActiveProfileByID")]
        public object SCManager_SetActiveProfileByID(ResultBuffer rb)
        {
            string _ID = string.Empty;
            int _Ret = 0;
            if (rb != null)
            {
                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    // Objekte kommen immer selektiert aus der OV kann also nur unique-ids als Profil geben
                    _ID = tValues[0].Value.ToString().ToUpper();
                    if (SCStd.ProfileExists(_ID))
                    {
                        SCStd.SetUserSetting("OBJEKTVERWALTUNG", "AKTUELLESPROFIL", _ID);
                        _Ret = 1;
                    }
                }
            }
            return _Ret;
        }

        /// <summary>
        /// Zurückgeben der Werte einer spezifizierten Abfrage von Objektdaten
        /// </summary>
        /// <param name="rb">Liste der Felder, die abgefragt werden sollen mit "," getrennt; Parameterliste; erster Parameter ist immer der Objektcode</param>
        /// <returns></returns>
        [LispFunction("SCManager_OVQuery")]
        public ResultBuffer SCManager_OVQuery(ResultBuffer rb)
        {
            // Always returns a buffer; without arguments, rows or on any error it stays empty.
            ResultBuffer _Ret = new ResultBuffer();

            if (rb != null)
            {

                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length > 0)
                {
                    try
                    {
                        // Felder die abgefragt werden sollen
                        string _Felder = (string)tValues[0].Value;
                        string _Where = string.Empty;
                        // Aktuelles Profil holen
                        string _ProfileID = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "AKTUELLESPROFIL");
                        // With one argument the filter stays empty, so the query is not limited to
                        // the current profile; with two, the second argument is appended unchanged
                        // as an SQL condition after the profile test.
                        if (tValues.Length > 1)
                        {
                            _Where = "UNIQUEID='" + EscapeSql(_ProfileID) + "' AND " + (string)tValues[1].Value;
                        }
                        using (JALVOVO _SCObjects = new JALVOVO(SCStd.GetDBKDir() + "SCObjects.db", "OBJEKTE"))
                        {
                            string _FelderFlags = _Felder;
                            // CODE_NR is also passed as the third argument of GetData, so it is
                            // added to the selected columns when the caller's list lacks it; it is
                            // not sent back unless the caller asked for it.
                            if (!_FelderFlags.Contains("CODE_NR"))
                            {
                                _FelderFlags += ",CODE_NR";
                            }
                            using (DataSet _Objekte = _SCObjects.GetData(_FelderFlags, _Where, "CODE_NR"))
                            {
                                if (_Objekte.Tables[0].Rows.Count > 0)
                                {
                                    // Field names must match column names exactly; an unknown name
                                    // gives a null column, the resulting exception ends in the
                                    // catch, and nothing has been added to the buffer yet at that
                                    // point.
                                    string[] _FelderArray = _Felder.Split(new char[] { ',' });

                                    string[] _SCTypes = new string[_FelderArray.Length];
                                    for (int i = 0; i < _FelderArray.Length; i++)
                                    {
                                        _SCTypes[i] = _Objekte.Tables[0].Columns[_FelderArray[i]].DataType.Name.ToUpper();
                                    }
                                    // Dictionary zur Abbildung .Net-Datatypen in Lisp-Datatypen
                                    Dictionary<string, LispDataType> _LispTypes = new Dictionary<string, LispDataType>();
                                    _LispTypes.Add("STRING", LispDataType.Text);
                                    _LispTypes.Add("INT64", LispDataType.Int32);
                                    _LispTypes.Add("BOOLEAN", LispDataType.Int32);
                                    _LispTypes.Add("DOUBLE", LispDataType.Double);
                                    foreach (DataRow _Objekt in _Objekte.Tables[0].Rows)
                                    {
                                        // Each row is wrapped in ListBegin and ListEnd, so fields
                                        // "CODE_NR,NAME" over two rows reach Lisp as ((code1
                                        // name1) (code2 name2)).
                                        _Ret.Add(new TypedValue((int)LispDataType.ListBegin));
                                        LispDataType _LispDataType;
                                        for (int i = 0; i < _FelderArray.Length; i++)
                                        {

                                            // A column type outside the map leaves the Lisp type
                                            // at its default value.
                                            _LispTypes.TryGetValue(_SCTypes[i], out _LispDataType);
                                            _Ret.Add(new TypedValue((int)_LispDataType, _Objekt[_FelderArray[i]]));
                                        }
                                        _Ret.Add(new TypedValue((int)LispDataType.ListEnd));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception fehler)
                    {
                        fehler.WriteSCErrorLog("Fehler bei OVQuery");
                    }
                }
            }
            return _Ret;
        }
        /// <summary>
        /// Liest ein spezifiziertes Feld aus der aktuellen Objektprofil-Datenbank aus
        /// gibt bei Texten nur den entsprechende Text zurück; bei Wahrheitswerten 
        /// wird 1 für true und 0 für false zurückgegeben
        /// </summary>
        /// <param name="rb">Der Feldname und der Objektcode</param>
        /// <returns>Der Feldwert</returns>
        [LispFunction("SCManager_FieldGet")]
        public object SCManager_FieldGet(ResultBuffer rb)
        {
            // Stays null, which Lisp sees as nil, unless exactly two arguments arrive, a row
            // matches and the column type is one of the four handled below.
            object _Ret = null;
            if (rb != null)
            {

                TypedValue[] tValues = rb.AsArray();

                if (tValues.Length == 2)
                {

                    try
                    {
                        string _Feld = (string)tValues[0].Value;
                        string _Code = (string)tValues[1].Value;
                        // Aktuelles Profil holen
                        string _ProfileID = SCStd.GetUserSettingAsString("OBJEKTVERWALTUNG", "AKTUELLESPROFIL");
                        using (JALVOVO _SCObjects = new JALVOVO(SCStd.GetDBKDir() + "SCObjects.db", "OBJEKTE"))
                        {
                            // The row is found by the current profile from the settings and the
                            // object code, both quoted with EscapeSql; only the first matching row
                            // is read.
                            using (DataSet _Objekte = _SCObjects.GetData(_Feld, "UNIQUEID='" + EscapeSql(_ProfileID) + "' AND CODE_NR='" + EscapeSql(_Code) + "'"))
                            {
                                if (_Objekte.Tables[0].Rows.Count > 0)
                                {
                                    string _ObjTyp = _Objekte.Tables[0].Columns[_Feld].DataType.Name.ToUpper();
                                    object _WertObj = _Objekte.Tables[0].Rows[0][_Feld];
                                    // The value is converted by column type: text as is, Int64 to
                                    // int, Boolean to 1 or 0 by its text (anything but "false"
                                    // gives 1), Double to double.
                                    switch (_ObjTyp)
                                    {
                                        case "STRING":
                                            _Ret = _WertObj;
                                            break;
                                        case "INT64":
                                            // An Int64 outside the int range makes Convert.ToInt32
                                            // throw; the catch logs it and the method returns
                                            // null.
                                            _Ret = Convert.ToInt32(_WertObj.ToString());
                                            break;
                                        case "BOOLEAN":
                                            _Ret = _WertObj.ToString().ToLower() == "false" ? 0 : 1;
                                            break;
                                        case "DOUBLE":
                                            _Ret = Convert.ToDouble(_WertObj.ToString());
                                            break;
                                        default:
                                            break;
                                    }

                                }
                            }
                        }
                    }
                    catch (Exception fehler)
                    {
                        fehler.WriteSCErrorLog("Fehler bei OVQuery");
                    }
                }
            }
            return _Ret;

        }
        /// <summary>
        /// Abfrage der SelraTix-Objekte mit der Uniqueid der Objektprofile aus dem 
        /// aktuellen AutoCAD-Projekt
        /// </summary>
        /// <param name="rb">Die Datenbank</param>
        /// <returns>Liste der Uniqueids der Objektprofile</returns>
        [LispFunction("SCManager_GetUsedProfiles")]
        public List<string> SCManager_GetUsedProfiles(ResultBuffer rb)
        {
            // The argument is ignored. It scans the working drawing for entities carrying XData of
            // the profile application and returns each distinct profile ID found.
            List<string> _Ret = new List<string>();



            Database db = HostApplicationServices.WorkingDatabase;

            Editor ed;
            Autodesk.AutoCAD.DatabaseServices.TransactionManager tm =
                  db.TransactionManager;
            ed = Application.DocumentManager.MdiActiveDocument.Editor;


            // XDataStart plus a registered application name selects only entities that have XData
            // for that application.
            TypedValue[] filterlist = new TypedValue[2]{ 
                new TypedValue((int)DxfCode.XDataStart),
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, "SelraTix_OP")
            };

            SelectionFilter sFilter = new SelectionFilter(filterlist);
            // SelectAll covers the whole drawing without user input; any status other than OK,
            // such as no matching entities, returns the empty list.
            PromptSelectionResult _SelectionResult = ed.SelectAll(sFilter);
            if (_SelectionResult.Status == PromptStatus.OK)
            {
                SelectionSet _SS = _SelectionResult.Value;
                // Entities are opened read-only, and the transaction ends without Commit, which is
                // enough because nothing is changed.
                using (Transaction _T = tm.StartTransaction())
                {
                    foreach (ObjectId id in _SS.GetObjectIds())
                    {
                        Entity _Element = _T.GetObject(id, OpenMode.ForRead) as Entity;
                        ResultBuffer rbXdata = _Element.GetXDataForApplication("SelraTix_OP");
                        if (rbXdata != null)
                        {
                            TypedValue[] tValues = rbXdata.AsArray();

                            // In the XData buffer index 0 is the application name, so index 1 is
                            // the first stored value, taken as the profile ID.
                            if (tValues.Length > 1)
                            {

                                string _Profile = (string)tValues[1].Value;
                                // Duplicates are skipped, so the list keeps each ID once in the
                                // order first met.
                                if (!_Ret.Contains(_Profile))
                                {
                                    _Ret.Add(_Profile);
                                }
                            }
                        }
                        _Element.Dispose();

                    }

                }

            }
            return _Ret;
        }
        #endregion
        #endregion

        #region SCManagerClass

        /// <summary>
        /// Queues a command string on the active document's command line. SendStringToExecute runs
        /// it once AutoCAD is idle, not before this method returns; the flags mean: do not activate
        /// the document, do not wrap up an inactive document, echo the command.
        /// </summary>
        public static void ExecuteCADCommand(string Command)
        {
            // Get the current database and start the Transaction Manager
            Editor _CADEditor;
            _CADEditor = Application.DocumentManager.MdiActiveDocument.Editor;
            Document _CADDoc;
            _CADDoc = Application.DocumentManager.MdiActiveDocument;
            _CADEditor.WriteMessage("Rufe " + Command + "auf..." );
            _CADDoc.SendStringToExecute (Command, false,false,true);
            _CADDoc = null;
            _CADEditor = null;
        }

        /// <summary>
        /// SCManager_Projektarchiv
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        [LispFunction("SCManager_ProjectArchiv")]
        public ResultBuffer SCManager_ProjectArchiv(ResultBuffer Name)
        {

            // Only a single string argument (type 5005) is accepted; then the modal archive dialog
            // opens, and the result to Lisp is nil in every case.
            if (Name == null)
                return null;

            string _Project;
            TypedValue[] pParameters = Name.AsArray();
            if (pParameters.Length == 1
                && pParameters[0].TypeCode == 5005)
            {
                _Project = pParameters[0].Value.ToString();
            }
            else
            {
                return null;
            }
            SCManager_OpenArchivDialog(_Project);
            return null ;

        }

        /// <summary>
        /// Restores a project from a zip archive chosen by the user. It unpacks to a new temp
        /// folder, reads ArchivInfo.xml, creates or reuses the project row, copies project files,
        /// adds object profiles with their previews, and copies block, hatch and line type files
        /// into the matching support folders.
        /// </summary>
        [CommandMethod("SC_ProjectRestore")]
        public void SC_ProjectRestore()
        {
            // Maps each project-folder column name such as K_PFAD to its target folder, taken from
            // the existing project row when merging or from the archive when creating.
            Dictionary<string, string> _ProjectDirs = new Dictionary<string, string>();
            OpenFileDialog _Open = new OpenFileDialog();
            _Open.Filter = "Archiv-Dateien (*.zip)|*.zip";
            if (_Open.ShowDialog() == DialogResult.OK)
            {
                // Aus dem Auswahlfenster den Archivnamen holen
                string _Archive = _Open.FileName;
                if (File.Exists(_Archive))
                {
                    Editor _Editor = Application.DocumentManager.MdiActiveDocument.Editor;
                    _Editor.WriteMessage("Archivdatei: " + _Archive + "\n");
                    System.Windows.Forms.Application.DoEvents();
                    // Temp-Path erzeugen im Tempverzeichnis des Users
                    string _TempPath = System.IO.Path.GetTempPath() + "SCArchiv" + DateTime.Today.Year.ToString() +
                                                                DateTime.Today.Month.ToString().PadLeft(2, '0') +
                                                                DateTime.Today.Day.ToString().PadLeft(2, '0') +
                                                                DateTime.Now.Hour.ToString().PadLeft(2, '0') +
                                                                DateTime.Now.Minute.ToString().PadLeft(2, '0') +
                                                                DateTime.Now.Second.ToString().PadLeft(2, '0') +
                                                                "/";
                    // Logfile im DBK-Verzeichnis öffnen
                    using (System.Xml.XmlWriter _Log = System.Xml.XmlWriter.Create(System.IO.Path.Combine(SCStd.GetDBKDir(), "ArchivRestore.xml")))
                    {
                        try
                        {
                            _Log.WriteStartDocument();
                            _Log.WriteStartElement("Projektwiederherstellung");
                            _Log.WriteStartElement("Archivinfo");
                            _Log.WriteElementString("ArchiveName", _Archive);
                            _Log.WriteElementString("TempPath", _TempPath);
                            _Log.WriteEndElement(); // Archivinfo
                            // Temp-Pfad erzeugen
                            System.IO.Directory.CreateDirectory(_TempPath);
                            // Archiv öffnen und unzippen
                            ZipArchive _Unpack = ZipFile.OpenRead(_Archive);
                            _Editor.WriteMessage("Ich extrahiere " + _Unpack.Entries.Count.ToString() + " Dateien aus dem Projektarchiv...\n");
                            _Unpack.ExtractToDirectory(_TempPath);
                            _Editor.WriteMessage("Ich analysiere die Archivdateien...\n");
                            System.Windows.Forms.Application.DoEvents();
                            // Archivinfo liegt immer im Hauptarchiv-Pfad
                            if (System.IO.File.Exists(_TempPath + "ArchivInfo.xml"))
                            {
                                // Archivinfo.xml lesen mit XML!!!
                                System.Xml.Linq.XDocument _XArchiv = System.Xml.Linq.XDocument.Load(_TempPath + "ArchivInfo.xml");
                                _Log.WriteStartElement("ProjectData");
                                // Projektinformationen
                                System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> _XProject = _XArchiv.Descendants("ProjectInfo").Elements("Name");

                                // The first Name under ProjectInfo is the project name; if it is
                                // missing, First throws and the catch below records the error in
                                // the log.
                                string _Project = _XProject.First().Value;
                                _Log.WriteElementString("ProjectName", _Project);
                                bool _CopyFirst = false;

                                using (JALVOVO _Project_DB = new JALVOVO(System.IO.Path.Combine(SCStd.GetProjectDBDir(), "SCPROJEKTE.DB"), "PROJEKTE"))
                                {
                                    // For an existing project the user chooses: No logs the abort
                                    // and returns; Yes merges, so folders come from the existing
                                    // row and no new project row is inserted.
                                    if (_Project_DB.Exists("NAME", _Project))
                                    {
                                        if (MessageBox.Show("Ich habe das Projekt " + _Project + " bereits in der Projektliste gefunden.\n Soll ich die Daten in das bestehende Projekt integrieren?",
                                                            "Projektimport",
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                                        {
                                            _Log.WriteElementString("RestoreInfo", "Daten werden nicht in existierendes Projekt " + _Project + " integriert. Vorgang abgebrochen");
                                            _Log.WriteEndElement(); // ProjectData
                                            _Log.WriteEndDocument(); // Projektwiederherstellung
                                            // WriteEndDocument closes every still-open element, so
                                            // the log file stays well-formed after this early
                                            // return.
                                            return;
                                        }
                                        else
                                        {
                                            _Log.WriteElementString("RestoreInfo", "Daten werden in existierendes Projekt " + _Project + " integriert.");
                                            _CopyFirst = true;
                                        }
                                    }

                                    // Projektverzeichnisse holen
                                    _XProject = _XArchiv.Descendants("ProjectInfo").Elements("ProjectDirectories");
                                    System.Collections.Generic.List<string[]> _ProjectDirectories = new System.Collections.Generic.List<string[]>();
                                    // Each ProjectDirectories entry needs TabName, TabDirectory
                                    // and DBFieldName; a repeated DBFieldName makes Dictionary.Add
                                    // throw, which ends the restore in the outer catch.
                                    foreach (System.Xml.Linq.XElement _Dir in _XProject)
                                    {
                                        System.Xml.Linq.XElement _XTabName = _Dir.Element("TabName");
                                        string _TabName = _XTabName.Value;
                                        _XTabName = _Dir.Element("TabDirectory");
                                        string _TabDir = _XTabName.Value;
                                        _XTabName = _Dir.Element("DBFieldName");
                                        string _DBFieldName = _XTabName.Value;

                                        if (_CopyFirst)
                                        {
                                            string _FromPath = (string)_Project_DB.GetValue(_DBFieldName, "NAME='" + EscapeSql(_Project) + "'");
                                            _ProjectDirectories.Add(new string[] { _DBFieldName, _FromPath });
                                            _ProjectDirs.Add(_DBFieldName, _FromPath);
                                        }
                                        else
                                        {
                                            _ProjectDirectories.Add(new string[] { _DBFieldName, _TabDir });
                                            _ProjectDirs.Add(_DBFieldName, _TabDir);
                                        }
                                    }

                                    // Projektinformation in DB schreiben, falls nicht schon existiert
                                    if (!_CopyFirst)
                                    {
                                        string _Attrib = "insert into projekte (NAME,BEARBEITER,BEARB_NAME,ERZEUGER,ERZ_NAME,K_PFAD,M_PFAD,R_PFAD,S_PFAD,T_PFAD,Z_PFAD) values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}')";
                                        string  tmpPath = _ProjectDirs.FirstOrDefault(x => x.Key == "K_PFAD").Value.ToString();
                                        _Log.WriteStartElement("ProjectCreate");
                                        try
                                        {
                                            _Project_DB.Execute(string.Format(_Attrib, new object[] {EscapeSql(_Project),
                                                EscapeSql(Environment.MachineName),
                                                EscapeSql(Environment.UserName),
                                                EscapeSql(Environment.MachineName),
                                                EscapeSql(Environment.UserName),
                                                EscapeSql(_ProjectDirs.FirstOrDefault(x=>x.Key == "K_PFAD").Value.ToString()),
                                                EscapeSql(_ProjectDirs.FirstOrDefault(x=>x.Key == "M_PFAD").Value.ToString()),
                                                EscapeSql(_ProjectDirs.FirstOrDefault(x=>x.Key == "R_PFAD").Value.ToString()),
                                                EscapeSql(_ProjectDirs.FirstOrDefault(x=>x.Key == "S_PFAD").Value.ToString()),
                                                EscapeSql(_ProjectDirs.FirstOrDefault(x=>x.Key == "T_PFAD").Value.ToString()),
                                                EscapeSql(_ProjectDirs.FirstOrDefault(x=>x.Key == "Z_PFAD").Value.ToString()) }));
                                        }
                                        catch (Exception fehler)
                                        {
                                            fehler.WriteSCErrorLog("Fehler bei Projektwiederherstellung - Einfügen eines neuen Projektes");
                                        }

                                        _Log.WriteElementString("NAME", _Project);
                                        _Log.WriteElementString("BEARBEITER", Environment.MachineName);
                                        _Log.WriteElementString("BEARB_NAME", Environment.UserName);
                                        _Log.WriteElementString("ERZEUGER", Environment.MachineName);
                                        _Log.WriteElementString("ERZ_NAME", Environment.UserName);
                                        foreach (string[] _Dirs in _ProjectDirectories)
                                        {
                                            _Log.WriteElementString(_Dirs[0], _Dirs[1].ToString());
                                        }
                                        _Log.WriteEndElement();
                                    }
                                    _Log.WriteEndElement(); // ProjectData
                                }

                                _Log.WriteStartElement("ProjectFiles");

                                // Each File entry gives the name, a folder key or folder path, an
                                // optional Location that replaces the path, and the full name.
                                _XProject = _XArchiv.Descendants("Files").Elements("File");
                                // Projektzeichnungen und was sonst noch so verändert wird (P-,S-,R-,Z-,T-)
                                System.Collections.Generic.List<string[]> _FilesToCopy = new System.Collections.Generic.List<string[]>();
                                foreach (System.Xml.Linq.XElement _Files in _XProject)
                                {
                                    System.Xml.Linq.XElement _XFileInfo = _Files.Element("FileName");
                                    string _FileName = _XFileInfo.Value;
                                    _XFileInfo = _Files.Element("PathName");
                                    string _PathName = _XFileInfo.Value;
                                    // Eventuell Override mit Location
                                    if ((_XFileInfo = _Files.Element("Location")) != null)
                                    {
                                        _PathName = _XFileInfo.Value;
                                    }
                                    _XFileInfo = _Files.Element("FullFileName");
                                    string _FullFileName = _XFileInfo.Value;
                                    _FilesToCopy.Add(new string[] { _FileName, _PathName, _FullFileName });
                                }
                                foreach (string[] CopyFile in _FilesToCopy)
                                {
                                    string[] _FileInfo;
                                    // If the path text occurs in the list of the six column names,
                                    // e.g. "S_PFAD", the folder comes from the project folders;
                                    // otherwise, e.g. "D:\Plans\", the path is used as the folder
                                    // itself.
                                    if ("K_PFAD S_PFAD R_PFAD M_PFAD Z_PFAD T_PFAD".Contains(CopyFile[1]))
                                    {
                                        _FileInfo = new string[] { _ProjectDirs.FirstOrDefault(x => x.Key == CopyFile[1]).Key.ToString(), _ProjectDirs.FirstOrDefault(x => x.Key == CopyFile[1]).Value.ToString() };
                                    }
                                    else
                                    {
                                        _FileInfo = new string[] { "" , CopyFile[1]};
                                    }

                                    // Directory existiet nicht, daher neu anlegen
                                    if (!System.IO.Directory.Exists(_FileInfo[1]))
                                    {
                                        _Log.WriteElementString("Directory", "Erzeuge " + _FileInfo[1]);
                                        System.IO.Directory.CreateDirectory(_FileInfo[1]);
                                    }
                                    // A file is copied only when the target does not exist yet and
                                    // both source and target stay inside their base folders, so an
                                    // entry like "..\x.dwg" is skipped and nothing is overwritten.
                                    if (System.IO.Directory.Exists(_FileInfo[1]) && !System.IO.File.Exists(_FileInfo[1] + CopyFile[0])
                                        && IsInsideDirectory(_TempPath, System.IO.Path.Combine(_TempPath, CopyFile[0]))
                                        && IsInsideDirectory(_FileInfo[1], System.IO.Path.Combine(_FileInfo[1], CopyFile[0])))
                                    {
                                        _Log.WriteStartElement("ProjectFile");
                                        _Log.WriteElementString("FileName", CopyFile[0]);
                                        _Log.WriteElementString("SourceDirectory", _TempPath);
                                        _Log.WriteElementString("TargetDirectory", _FileInfo[1]);
                                        System.IO.File.Copy(System.IO.Path.Combine(_TempPath, CopyFile[0]), System.IO.Path.Combine(_FileInfo[1], CopyFile[0]));
                                        _Log.WriteEndElement();
                                    }
                                }

                                // Closes the ProjectFiles element opened above.
                                _Log.WriteEndElement(); // ProjectFile

                                // Objektprofile holen
                                _Log.WriteStartElement("Objectprofiles");
                                _XProject = _XArchiv.Descendants("ObjectProfiles").Elements("Profile");
                                System.Collections.Generic.List<string[]> _Profiles = new System.Collections.Generic.List<string[]>();
                                System.Collections.Generic.List<string[]> _PreviewFiles = new System.Collections.Generic.List<string[]>();
                                System.Collections.Generic.List<string[]> _Blocks = new System.Collections.Generic.List<string[]>();
                                System.Collections.Generic.List<string[]> _Hatches = new System.Collections.Generic.List<string[]>();
                                System.Collections.Generic.List<string[]> _LineTypes = new System.Collections.Generic.List<string[]>();
                                // Name, ID and Description must be present for each profile, Table
                                // may be absent; preview, block, hatch and line type files are
                                // collected in lists tagged with the profile's archived ID.
                                foreach (System.Xml.Linq.XElement _Profile in _XProject)
                                {
                                    System.Xml.Linq.XElement _XProfile = _Profile.Element("Name");
                                    string _ProfileName = _XProfile.Value;
                                    _XProfile = _Profile.Element("ID");
                                    string _ProfileId = _XProfile.Value;
                                    _XProfile = _Profile.Element("Table");
                                    string _ProfileTable = _XProfile?.Value;
                                    _XProfile = _Profile.Element("Description");
                                    string _ProfileDescr = _XProfile.Value;
                                    _Profiles.Add(new string[] { _ProfileName, _ProfileId, _ProfileDescr, _ProfileTable });

                                    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> _XPreview = _Profile.Descendants("PreviewFiles").Elements("PreviewFile");
                                    
                                    foreach (System.Xml.Linq.XElement _PreView in _XPreview)
                                    {
                                        _PreviewFiles.Add(new string[] { _ProfileId, _PreView.Element("PreviewFileName").Value });
                                    }
                                    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> _XBlocks = _Profile.Descendants("Blocks").Elements("Block");

                                    foreach (System.Xml.Linq.XElement _Block in _XBlocks)
                                    {
                                        _Blocks.Add(new string[] { _ProfileId, _Block.Element("BlockFileName").Value, _Block.Element("BlockSubPath").Value });
                                    }
                                    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> _XHatches = _Profile.Descendants("Hatches").Elements("Hatch");
                                    foreach (System.Xml.Linq.XElement _Hatch in _XHatches)
                                    {
                                        _Hatches.Add(new string[] { _ProfileId, _Hatch.Element("HatchFileName").Value });
                                    }
                                    System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> _XLinetypes = _Profile.Descendants("Linetypes").Elements("Linetype");
                                    foreach (System.Xml.Linq.XElement _Linetfile in _XLinetypes)
                                    {
                                        _LineTypes.Add(new string[] { _ProfileId, _Linetfile.Element("LinetypeFileName").Value });
                                    }
                                }

                                using (JALVOVO _ProfileDB = new JALVOVO(System.IO.Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "PROFILE"))
                                {
                                    using (JALVOVO _Objects = new JALVOVO(System.IO.Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "OBJEKTE"))
                                    {
                                        foreach (string[] _Profile in _Profiles)
                                        {
                                            bool _Write = true;
                                            _Log.WriteStartElement("ObjectProfile");
                                            _Log.WriteElementString("ObjectProfileName", _Profile[0]);
                                            _Log.WriteElementString("ObjectProfileID", _Profile[1]);
                                            // A profile whose archived ID already exists is either
                                            // deleted after the user answers Yes, so it is written
                                            // anew, or skipped on No.
                                            if (_ProfileDB.Exists("UNIQUEID", _Profile[1]))
                                            {
                                                _Log.WriteElementString("ObjectProfileCheck", _Profile[0] + "(ID: " + _Profile[1] + ") existiert bereits");
                                                if (MessageBox.Show("Ich habe ein Objektprofil mit der Kennung " + _Profile[1] + " (" + _Profile[0] + ") in der Liste der vorhandenen Objektprofile gefunden." + System.Environment.NewLine + "Soll ich das existierende Obektprofil überschreiben?",
                                                    "Projektwiederherstellung",
                                                     MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                                                {
                                                    // Profil löschen
                                                    _ProfileDB.Execute("delete from profile where uniqueid='" + EscapeSql(_Profile[1]) + "'");
                                                }
                                                else
                                                {
                                                    _Write = false;
                                                }
                                            }
                                            if (_Write)
                                            {
                                                _Log.WriteStartElement("ObjectProfileCreation");
                                                // Each written profile gets a newly created unique
                                                // ID rather than the archived one, and its previews
                                                // go into GFK\PREVIEWS\ under that new ID.
                                                string _NewID = SCStd.CreateUniqueID();
                                                try
                                                {
                                                    string InsertProfile = "insert into profile (UNIQUEID,PNAME,INFO) values ('{0}','{1}','{2}')";
                                                    _ProfileDB.Execute(string.Format(InsertProfile, EscapeSql(_NewID), EscapeSql(_Profile[0]), EscapeSql(_Profile[2])));
                                                    _Log.WriteElementString("UNIQEID", _NewID);
                                                    _Log.WriteElementString("NAME", _Profile[0]);
                                                    _Log.WriteElementString("INFO", _Profile[2]);
                                                }
                                                catch (Exception fehler)
                                                {
                                                    fehler.WriteSCErrorLog("Fehler beim Anlegen eines neuen Profils bei der Projektwiederherstellung");
                                                }

                                                // Previews
                                                string _PreviewDir = System.IO.Path.Combine(SCStd.GetDataDir(), "GFK", "PREVIEWS", _NewID);
                                                if (!System.IO.Directory.Exists(_PreviewDir))
                                                {
                                                    System.IO.Directory.CreateDirectory(_PreviewDir);
                                                }
                                                if (System.IO.Directory.Exists(_PreviewDir))
                                                {
                                                    _Log.WriteStartElement("PreviewFiles");
                                                    _Log.WriteElementString("Count",_PreviewFiles.Count.ToString());
                                                    // All collected previews are looped over, but only
                                                    // those tagged with this profile's archived ID and
                                                    // not yet present are copied; all others are logged
                                                    // with "Ja".
                                                    foreach (string[] _Preview in _PreviewFiles)
                                                    {
                                                        _Log.WriteStartElement("PreviewFile");
                                                        _Log.WriteElementString("PreviewFileName", _Preview[1]);
                                                        _Log.WriteElementString("SourceDirectory", _TempPath);
                                                        _Log.WriteElementString("TargetDirectory", _PreviewDir);
                                                        string _CompleteTargetDir = System.IO.Path.Combine(_PreviewDir, _Preview[1]);
                                                        if (_Profile[1] == _Preview[0] && !System.IO.File.Exists(_CompleteTargetDir)
                                                            && IsInsideDirectory(_TempPath, System.IO.Path.Combine(_TempPath, _Preview[1]))
                                                            && IsInsideDirectory(_PreviewDir, _CompleteTargetDir))
                                                        {
                                                            _Log.WriteElementString("AlreadyExists", "No");
                                                            System.IO.File.Copy(System.IO.Path.Combine(_TempPath, _Preview[1]), _CompleteTargetDir);
                                                        }
                                                        else
                                                        {
                                                            _Log.WriteElementString("AlreadyExists", "Ja");
                                                        }
                                                        _Log.WriteEndElement();
                                                    }
                                                    _Log.WriteEndElement();
                                                }

                                                _Log.WriteEndElement();
                                            }
                                            _Log.WriteEndElement();
                                        }
                                    }
                                }

                                // The support folders from AutoCAD's preferences decide where
                                // block, hatch and line type files go.
                                System.Collections.Generic.List<string> _Supports = GetAcadSupportPath();


                                _Log.WriteStartElement("BlockFiles");
                                // Profilblöcke bzw. Objektsymbole/-blöcke kopieren
                                string _SupportDir;
                                // The GFK folder is the first support entry ending in "\GFK\"
                                // after turning slashes into backslashes and ignoring case, so
                                // "c:/data/gfk/" matches but "C:\Data\GFK" without the final
                                // separator does not; with no match the value is null and
                                // CreateDirectory throws into the outer catch.
                                _SupportDir =  _Supports.Find(delegate(string s) { return s.ToUpper().Replace('/', '\\').EndsWith("\\GFK\\"); });

                                if (!System.IO.Directory.Exists(_SupportDir))
                                {
                                    System.IO.Directory.CreateDirectory(_SupportDir);
                                }
                                if (System.IO.Directory.Exists(_SupportDir))
                                {
                                    _Log.WriteElementString("Count",_Blocks.Count.ToString());
                                    foreach (string[] _Block in _Blocks)
                                    {
                                        string _TargetDir = _SupportDir;

                                        // A block sub-path is appended to the support folder; if
                                        // it leads outside that folder, or its folder cannot be
                                        // created, the block goes into the support folder itself.
                                        if (_Block[2].Length > 0)
                                        {
                                            _TargetDir += _Block[2];
                                            if (!IsInsideDirectory(_SupportDir, _TargetDir))
                                            {
                                                _TargetDir = _SupportDir;
                                            }
                                            else if (!System.IO.Directory.Exists(_TargetDir))
                                            {
                                                System.IO.Directory.CreateDirectory(_TargetDir);
                                                if (!System.IO.Directory.Exists(_TargetDir))
                                                {
                                                    _TargetDir = _SupportDir;
                                                }
                                            }
                                        }
                                        _Log.WriteStartElement("BlockFile");
                                        _Log.WriteElementString("BlockFileName",_Block[1]);
                                        _Log.WriteElementString("SourceDirectory", _TempPath);
                                        _Log.WriteElementString("TargetDirectory", _TargetDir);
                                        // Same rule as for project files: copy only new files
                                        // whose source and target paths stay inside their folders.
                                        if (!System.IO.File.Exists(_TargetDir + _Block[1])
                                            && IsInsideDirectory(_TempPath, System.IO.Path.Combine(_TempPath, _Block[1]))
                                            && IsInsideDirectory(_TargetDir, System.IO.Path.Combine(_TargetDir, _Block[1])))
                                        {
                                            _Log.WriteElementString("AlreadyExists","Nein");
                                            System.IO.File.Copy(System.IO.Path.Combine(_TempPath, _Block[1]), System.IO.Path.Combine(_TargetDir, _Block[1]));
                                        }
                                        else
                                        {
                                            _Log.WriteElementString("AlreadyExists", "Ja");
                                        }
                                        _Log.WriteEndElement();
                                    }
                                }
                                _Log.WriteEndElement();

                                _Log.WriteStartElement("HatchFiles");
                                // Profilschraffuren kopieren
                                _SupportDir = _Supports.Find(delegate(string s) { return s.ToUpper().Replace('/', '\\').EndsWith("\\PAT\\"); });
                                if (!System.IO.Directory.Exists(_SupportDir))
                                {
                                    System.IO.Directory.CreateDirectory(_SupportDir);
                                }
                                if (System.IO.Directory.Exists(_SupportDir))
                                {
                                    _Log.WriteElementString("Count", _Hatches.Count.ToString());
                                    foreach (string[] _Hatch in _Hatches)
                                    {
                                        _Log.WriteStartElement("HatchFile");
                                        _Log.WriteElementString("HatchFileName", _Hatch[1]);
                                        _Log.WriteElementString("SourceDirectory", _TempPath);
                                        _Log.WriteElementString("TargetDirectory", _SupportDir);
                                        if (!System.IO.File.Exists(_SupportDir + _Hatch[1])
                                            && IsInsideDirectory(_TempPath, System.IO.Path.Combine(_TempPath, _Hatch[1]))
                                            && IsInsideDirectory(_SupportDir, System.IO.Path.Combine(_SupportDir, _Hatch[1])))
                                        {
                                            _Log.WriteElementString("AlreadyExists", "Nein");
                                            System.IO.File.Copy(System.IO.Path.Combine(_TempPath, _Hatch[1]), System.IO.Path.Combine(_SupportDir, _Hatch[1]));
                                        }
                                        else
                                        {
                                            _Log.WriteElementString("AlreadyExists", "Ja");
                                        }
                                        _Log.WriteEndElement();
                                    }
                                }
                                _Log.WriteEndElement();

                                _Log.WriteStartElement("LineTypeFiles");
                                // Profillinientypen kopieren
                                _SupportDir = _Supports.Find(delegate(string s) { return s.ToUpper().Replace('/', '\\').EndsWith("\\LIN\\"); });
                                if (!System.IO.Directory.Exists(_SupportDir))
                                {
                                    System.IO.Directory.CreateDirectory(_SupportDir);
                                }
                                if (System.IO.Directory.Exists(_SupportDir))
                                {
                                    _Log.WriteElementString("Count", _LineTypes.Count.ToString());
                                    foreach (string[] _Linetype in _LineTypes)
                                    {
                                        _Log.WriteStartElement("LineTypeFile");
                                        _Log.WriteElementString("LineTypeFileName", _Linetype[1]);
                                        _Log.WriteElementString("SourceDirectory", _TempPath);
                                        _Log.WriteElementString("TargetDirectory", _SupportDir);
                                        if (!System.IO.File.Exists(_SupportDir + _Linetype[1])
                                            && IsInsideDirectory(_TempPath, System.IO.Path.Combine(_TempPath, _Linetype[1]))
                                            && IsInsideDirectory(_SupportDir, System.IO.Path.Combine(_SupportDir, _Linetype[1])))
                                        {
                                            _Log.WriteElementString("AlreadyExists", "Nein");
                                            System.IO.File.Copy(System.IO.Path.Combine(_TempPath, _Linetype[1]), System.IO.Path.Combine(_SupportDir, _Linetype[1]));
                                        }
                                        else
                                        {
                                            _Log.WriteElementString("AlreadyExists", "Ja");
                                        }
                                        _Log.WriteEndElement();
                                    }
                                }
                                _Log.WriteEndElement();

                                _Log.WriteEndElement(); // Objectprofiles
                                _Editor.WriteMessage("Projektwiederherstellung abgeschlossen\n");
                                System.Windows.Forms.Application.DoEvents();
                                // Closes the root element after the last section, followed by the
                                // end of the document.
                                _Log.WriteEndElement();
                                _Log.WriteEndDocument();
                            }
                            else
                            {
                                _Editor.WriteMessage("\n");
                                MessageBox.Show("Ich habe keine Archivinformationen gefunden!" + System.Environment.NewLine + "Ich kann das Projekt nicht wiederherstellen!",
                                                "Projektwiederherstellung",
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Warning);
                                return;
                            }
                        }
                        catch (Exception fehler)
                        {
                            // Any exception in the restore is recorded with message, source and
                            // stack trace; WriteEndDocument then closes all open elements so the
                            // partial log can still be parsed.
                            _Log.WriteStartElement("Error");
                            _Log.WriteElementString("ErrorMessage", fehler.Message);
                            _Log.WriteElementString("ErrorSource", fehler.Source);
                            _Log.WriteElementString("ErrorStackTrace", fehler.StackTrace);
                            _Log.WriteEndElement();
                            _Log.WriteEndDocument();
                            _Editor.WriteMessage("Projektwiederherstellung abgebrochen\n");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reads AutoCAD's support path through late binding on the COM application object
        /// (Preferences, then Files, then SupportPath) and splits it at semicolons; a trailing
        /// semicolon yields an empty last entry, and on error the list is empty and the error
        /// logged.
        /// </summary>
        public List<string> GetAcadSupportPath()
        {
            List<string> _Ret = new List<string>();

            try
            {
                Object _AcadApp = Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;
                Object _Pref = _AcadApp.GetType().InvokeMember("Preferences",
                        System.Reflection.BindingFlags.GetProperty, null, _AcadApp, null);

                Object _Files = _Pref.GetType().InvokeMember("Files",
                    System.Reflection.BindingFlags.GetProperty, null, _Pref, null);

                string _SearchPath = (string)_Files.GetType().InvokeMember("SupportPath",
                    System.Reflection.BindingFlags.GetProperty, null, _Files, null);
                _Ret = new List<string>(_SearchPath.Split(new char[] { ';' }));
            }
            catch (Exception fehler)
            {
                fehler.WriteSCErrorLog("Fehler beim Auslesen des AutoCAD-Supportpfades");
            }

            return _Ret;
        }


        /// <summary>
        /// Fills and shows the modal archive dialog for one project: hatch and line type lists, a
        /// root node, six folder nodes with their matching files, each drawing's dependencies and
        /// profiles, and the profile names collected on the way.
        /// </summary>
        public void SCManager_OpenArchivDialog(string ProjectName)
        {
            dlgProjektarchivierung _Archive = new dlgProjektarchivierung();
            _Archive.SupportPath = GetAcadSupportPath();

            List<string[]> _Hatches = new List<string[]>();
            // Every hatch in every hatch file is passed to the dialog as a pair of hatch name and
            // file name.
            List<string> _HatchFiles = SCHatch.GetHatchFiles();
            foreach (string _File in _HatchFiles)
            {
                List<SCHatch> _SCHatches = SCHatch.GetHatchesFromFile(_File);
                foreach (SCHatch _SCHatch in _SCHatches)
                {
                    _Hatches.Add(new string[] {_SCHatch.Name,_SCHatch.FileName} );

                }
            }
            _Archive.Hatches = _Hatches;

            List<string[]> _Linetypes = new List<string[]>();
            List<string> _LineTypeFiles = SCLineType.GetLineTypeFiles();
            foreach (string _File in _LineTypeFiles)
            {
                List<SCLineType> _SCLineTypes = SCLineType.GetLineTypesFromFile(_File);
                foreach (SCLineType _Type in _SCLineTypes)
                {
                    _Linetypes.Add(new string[] {_Type.Name,_Type.FileName} );
                }
            }
            _Archive.Linetypes = _Linetypes;


            // Dialog mit RootNode initialisieren

            _Archive.AddRootNode(ProjectName);

            // Und Nodes für die einzelnen Datenklassen anhängen
            string[] _TabNames = new string[6];
            // The comma-separated setting must list at least six column names, because the loop
            // below reads indices 0 to 5.
            string[] _FieldNames = SCStd.GetUserSettingAsString("FELDER", "PROJEKTVERZEICHNISSE").Split(new char[] { ',' });

            string[] _TabPath = new string[6];
            using (JALVOVO _Project_DB = new JALVOVO(System.IO.Path.Combine(SCStd.GetProjectDBDir(), "SCProjekte.db"), "PROJEKTE"))
            {
                for (int i = 0; i < 6; i++)
                {
                    // Settings keys are the two-digit tab numbers, so i = 0 reads key "01" and i =
                    // 5 reads key "06".
                    _TabNames[i] = SCStd.GetUserSettingAsString("PROJEKTMAPPE_NAMEN", (i + 1).ToString("D2"));
                    _TabPath[i] = (string)_Project_DB.GetValue(_FieldNames[i], "NAME='" + EscapeSql(ProjectName) + "'");
                    _Archive.AddTabNode(_TabNames[i],_TabPath[i],_FieldNames[i]);
                    // Dateien im Ordner anzeigen

                    string _FileTypes = SCStd.GetUserSettingAsString("PROJEKTMAPPE_DATEITYPEN", (i + 1).ToString("D2"));
                    if (Directory.Exists(_TabPath[i]))
                    {
                        // The file types setting holds comma-separated patterns, e.g.
                        // "*.dwg,*.pdf"; the files of each pattern are joined, and each node gets
                        // the text "path#COLUMN" so the dialog knows the tab's column.
                        string[] _Files = _FileTypes.Split(',').SelectMany(p => Directory.GetFiles(_TabPath[i], p)).ToArray();
                        foreach (string _File in _Files)
                        {
                            _Archive.AddFileNode(_TabNames[i], _File + "#" + _FieldNames[i]);
                            // Each drawing is opened in AutoCAD by SCManager_GetXRefs, so folders
                            // with many drawings take a while to load.
                            if (_File.ToUpper().EndsWith(".DWG"))
                            {
                                List<string[]> _XRefs = SCManager_GetXRefs(_File);
                                if (_XRefs.Count > 0)
                                {
                                    foreach (string[] _XRef in _XRefs)
                                    {
                                        // Profile entries are added with the extra flag and the
                                        // profile name; plain file dependencies use the parent
                                        // path as node and the dependent path as text.
                                        if (_XRef[2] == "objectprofile")
                                        {
                                            _Archive.AddFileNode(_XRef[0], _XRef[1], true,_XRef[3]);
                                        }
                                        else
                                        {
                                            _Archive.AddFileNode(_XRef[0], _XRef[1]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Nodes offen lassen
                    _Archive.ExpandAllNodes();
                }
            }
            // Passes the profile names collected by the SCManager_GetXRefs calls above.
            _Archive.UsedProfiles = m_UsedProfiles;
            _Archive.ShowDialog();
        }

        /// <summary>
        /// Lists a drawing's dependencies and used object profiles as string arrays of parent,
        /// item, kind and profile name. It opens the drawing, makes it the current document, walks
        /// the transmittal dependency graph, then reads profiles through SCManager_GetUsedProfiles
        /// and closes the drawing without saving.
        /// </summary>
        public List<string[]> SCManager_GetXRefs(string FileName)
        {

            Editor _CADEditor;
            _CADEditor = Application.DocumentManager.MdiActiveDocument.Editor;
            TRANSMITTALLib.TransmittalFile _File;
            //Hier wird das Dependency-Objekt erzeugt
            TRANSMITTALLib.TransmittalOperation _Depend = new TRANSMITTALLib.TransmittalOperation();
            string _FileName = FileName;
            List<string[]> _Ret = new List<string[]>();
            _CADEditor.WriteMessage("Ich analysiere die Datei " + _FileName + "\n");
            try
            {
                Document _WorkFile = Application.DocumentManager.Open(FileName);
                Application.DocumentManager.CurrentDocument = _WorkFile;
                // The graph is walked only when the drawing was newly added; otherwise only the
                // profiles are gathered.
                if (_Depend.addDrawingFile(_FileName, out _File) == TRANSMITTALLib.AddFileReturnVal.eFileAdded)
                {
                    TRANSMITTALLib.TransmittalFilesGraph _Graph = _Depend.graphInterfacePtr();
                    TRANSMITTALLib.TransmittalFile _CadFile = _Graph.getRoot();

                    List<TRANSMITTALLib.TransmittalFile> _Files = new List<TRANSMITTALLib.TransmittalFile>();
                    _Files.Add(_CadFile);
                    // The list works as a queue: the front file is removed and its dependents are
                    // appended, so the graph is visited level by level from the root.
                    while (_Files.Count > 0)
                    {
                        _File = _Files[0];
                        _Files.RemoveAt(0);

                        for (int i = 0, count = _File.numberOfDependents; i < count; i++)
                        {
                            TRANSMITTALLib.TransmittalFile _Dependent =
                               _File.getDependent(i);
                            _Files.Add(_Dependent);

                            string _RefPath = _Dependent.sourcePath;
                            
                            // A dependency is recorded only when the parent has a path and the
                            // dependent's path differs from it, as {parent, dependent, "file",
                            // ""}.
                            if ((_File.sourcePath.Length > 0) && (_File.sourcePath != _Dependent.sourcePath))
                            {
                                string _Type = _Dependent.sourcePath;

                                // PFAD hinzufügen
                                if (!_Type.Contains("\\"))
                                {
                                   _Type = SCStd.GetSupportPathForFile(_Type) + _Type;
                                }
                                _Ret.Add(new string[] {_File.sourcePath ,_Dependent.sourcePath,"file",""});
                            }
                        }
                    }
                }
                // Noch die verwendeten Objektprofile aus der Zeichnung holen
                List<string> _UsedObjectProfilesId = SCManager_GetUsedProfiles(null);
                using (JALVOVO _SCObjects = new JALVOVO(System.IO.Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "PROFILE"))
                {
                    foreach (string _UsedProfile in _UsedObjectProfilesId)
                    {
                        string _ProfileName = (string)_SCObjects.GetValue("PNAME", "UNIQUEID='" + EscapeSql(_UsedProfile) + "'");
                        // An ID missing from PROFILE still appears in the result with an
                        // explanatory label but is not added to m_UsedProfiles.
                        if (_ProfileName == null || _ProfileName.Length == 0)
                        {
                            _ProfileName = _UsedProfile + " (ID nicht in der Liste der Objektprofile gefunden)";
                        }
                        else
                        {
                            if (!m_UsedProfiles.Contains(_ProfileName))
                            {
                                m_UsedProfiles.Add(_ProfileName);
                            }
                        }
                        _Ret.Add(new string[] {FileName ,_ProfileName,"objectprofile",_ProfileName});
                    }
                }
                // Closes the opened drawing without saving; any exception in this method is
                // swallowed, and whatever entries were gathered up to then are returned.
                _WorkFile.CloseAndDiscard();
            }
            catch
            {
            }



            return _Ret;
        }

        /// <summary>
        /// Verdoppelt Hochkommas, damit ein Wert sicher in ein SQL-Textliteral eingesetzt werden kann
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        private static string EscapeSql(string Value)
        {
            // Doubles each single quote so the value fits inside a quoted SQL text, e.g. "it's"
            // becomes "it''s"; null is returned as null.
            return Value == null ? Value : Value.Replace("'", "''");
        }

        /// <summary>
        /// Prüft, ob ein Pfad innerhalb des angegebenen Verzeichnisses liegt
        /// </summary>
        /// <param name="BaseDir"></param>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        private static bool IsInsideDirectory(string BaseDir, string FilePath)
        {
            // GetFullPath resolves relative parts and "..", so base "C:\Temp\X" with file
            // "C:\Temp\X\..\a.dwg" resolves to "C:\Temp\a.dwg" and gives false.
            string _Base = System.IO.Path.GetFullPath(BaseDir);
            if (!_Base.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops prefix matches on sibling folders, so base "C:\A"
                // does not accept "C:\AB\x"; the comparison ignores case.
                _Base += System.IO.Path.DirectorySeparatorChar;
            }
            return System.IO.Path.GetFullPath(FilePath).StartsWith(_Base, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
        /// <summary>
        /// Names of the profiles found by SCManager_GetXRefs; entries are only ever added, so they
        /// build up over every drawing analysed by this instance.
        /// </summary>
        private List<string> m_UsedProfiles = new List<string>();
    }

}
