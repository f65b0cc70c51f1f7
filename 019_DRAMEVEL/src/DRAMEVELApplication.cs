/*
 * Drives a desktop CAD program (BricsCAD or AutoCAD, chosen by a user setting) through a
 * late-bound COM object. Initialize works out the COM ProgID from settings, starts the configured
 * executable when no matching process runs, and then polls until the COM object can be fetched.
 * The object is kept in m_CadApplication, and every later operation reaches the CAD through
 * reflection calls on it; most of them do nothing when it is null. Starting, opening and creating
 * a drawing each run a list of follow-up commands read from a settings category through
 * SendCommand. COM failures are retried with pauses and logged instead of thrown. The borderless
 * form shows a single centered message line.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace DRAMEVEL
{
    /// <summary>
    /// Borderless, semi-transparent (Opacity 0.7) message window without control box or taskbar
    /// entry, centered on screen, holding one bold label.
    /// </summary>
    public class dlgCADStartMessage : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelMessage;

        public dlgCADStartMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first because it creates labelMessage; calling SetMessage
        /// before it would dereference a null label.
        /// </summary>
        public dlgCADStartMessage(string Message)
        {
            InitializeComponent();
            SetMessage(Message);
        }

        /// <summary>
        /// Replaces the label text and can be called again after construction to update the shown
        /// message.
        /// </summary>
        public void SetMessage(string Message)
        {
            this.labelMessage.Text = Message;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMessage.Location = new System.Drawing.Point(21, 17);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(539, 23);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "Info";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dlgCADStartMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 57);
            this.ControlBox = false;
            this.Controls.Add(this.labelMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCADStartMessage";
            this.Opacity = 0.7;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "dlgCADStartMessage";
            this.ResumeLayout(false);

        }
        #endregion
    }

    /// <summary>
    /// Wraps one CAD application instance, reached only through IDispatch-style InvokeMember calls,
    /// so no CAD interop types are needed at compile time.
    /// </summary>
    public class DRAMEVELApplication
    {
        /// <summary>
        /// Upper-cased platform name from the settings; containing "BRICS" selects the BricsCAD
        /// settings, anything else selects the AutoCAD ones.
        /// </summary>
        private string m_CADBase;
        /// <summary>
        /// COM application object from Marshal.GetActiveObject; it stays null when starting or
        /// attaching fails, which the public methods check before use.
        /// </summary>
        private object m_CadApplication;

        public DRAMEVELApplication(bool FindActive)
        {
            //start CAD (if not already active)
            Initialize(FindActive); 
        }

        public DRAMEVELApplication()
        {
            //start CAD (if not already active)
            Initialize(false);
        }

        /// <summary>
        /// Resolves the ProgID, then either starts the CAD and polls for its COM object, or
        /// attaches to an already running process; all errors end up in the error log, never with
        /// the caller.
        /// </summary>
        public void Initialize(bool FindActive)
        {
            // ToUpper makes the later Contains checks independent of how the setting is cased.
            m_CADBase = SCStandard.SCStd.GetUserSettingAsString("CAD", "PLATFORMNAME").ToUpper();
            try 
            {
                string CadAppName;
                if (m_CADBase.Contains("BRICS"))
                {
                    // ProgID example: if the application name is "A", VERSION is "20" and setting
                    // "BCAD20" holds "1", the ProgID becomes "A.1"; an empty VERSION or empty
                    // suffix leaves plain "A".
                    CadAppName = SCStandard.SCStd.GetUserSettingAsString("CAD", "BRICSCADAPPLICATIONNAME");
                    string CadVersion = SCStandard.SCStd.GetUserSettingAsString("CAD", "VERSION");
                    if (CadVersion.Length > 0)
                    {
                        string UserName = SCStandard.SCStd.GetUserSettingAsString("CAD", "BCAD" + CadVersion);
                        if (UserName.Length > 0)
                        {
                            CadAppName += "." + UserName;
                        }
                    }
                }
                else
                {
                    // Same scheme as the BricsCAD branch, but the suffix key is "ACD" plus the
                    // version.
                    CadAppName = SCStandard.SCStd.GetUserSettingAsString("CAD", "ACADAPPLICATIONNAME");
                    string CadVersion = SCStandard.SCStd.GetUserSettingAsString("CAD", "VERSION");
                    if (CadVersion.Length > 0)
                    {
                        string UserName = SCStandard.SCStd.GetUserSettingAsString("CAD", "ACD" + CadVersion);
                        if (UserName.Length > 0)
                        {
                            CadAppName += "." + UserName;
                        }
                    }
                }

                // Because the second half is parenthesized, the test reads (BRICS and no
                // "bricscad" process) or (AUTOCAD/ACAD and no "acad" process); a platform name
                // matching neither goes to the attach branch.
                if ((m_CADBase.ToUpper().Contains("BRICS") && (Process.GetProcessesByName("bricscad")).Length == 0) || 
                    (m_CADBase.ToUpper().Contains("AUTOCAD") || m_CADBase.ToUpper().Contains("ACAD")) && (Process.GetProcessesByName("acad")).Length == 0)
                {
                    //Kein AutoCAD aktiv -> Start erzwingen
                    Process proc = new Process();
                    ProcessStartInfo procInfo = new ProcessStartInfo();
                    // With an empty or nonexistent start path nothing is launched and no attach is
                    // tried, so m_CadApplication stays null.
                    string filename = SCStandard.SCStd.GetUserSettingAsString("CAD", "PROGRAMMSTART");
                    if ((filename.Length > 0) && (System.IO.File.Exists(filename)))
                    {
                        procInfo.FileName = SCStandard.SCStd.GetUserSettingAsString("CAD", "PROGRAMMSTART");
                        if (System.IO.File.Exists(procInfo.FileName ))
                        {
                            procInfo.Arguments = SCStandard.SCStd.GetUserSettingAsString("CAD", "STARTPARAMETER");
                            
                            // procInfo is the same object held by proc, so the working directory
                            // and window style set below still take effect at Start.
                            proc.StartInfo = procInfo;

                            if (m_CADBase.ToUpper().Contains("BRICS"))
                            {
                                //wir müssen in den Ordner des BRICSCAD wechseln, sonst kommt eine seltsame Fehlermedung
                                string filepath = Path.GetDirectoryName(filename);
                                procInfo.WorkingDirectory = filepath;
                            }

                            // Only the value 1 maximizes; any other value keeps the default window
                            // style.
                            if (SCStandard.SCStd.GetUserSettingAsInt("CAD", "MAXIMIZESCREEN") == 1)
                            {
                                procInfo.WindowStyle = ProcessWindowStyle.Maximized;
                            }

                            proc.Start();
                            // Input-idle only means the main window's message loop runs; the COM
                            // object may not be registered yet, which is why the loop below polls.
                            proc.WaitForInputIdle();

                            //kurze Verzögerung für den Start der CAD-Maschine
                            int i = 0;
                            // Each failed attempt sleeps 300 ms, so up to 10000 failures wait
                            // about 3000 seconds (50 minutes) before giving up with a null object.
                            while ((m_CadApplication == null) && (i < 10000))
                            {
                                try
                                {
                                    m_CadApplication = Marshal.GetActiveObject(CadAppName);
                                }
                                catch (Exception)
                                {
                                    i++;
                                    System.Threading.Thread.Sleep(300);
                                }
                            }

                            // Runs the startup command list; ExecuteCommands returns at once if
                            // the polling never produced an object.
                            ExecuteCommands("CADSTARTCOMMAND");
                        }
                    }
                }
                else
                {
                    //CAD aktiv, AcadApplication setzen
                    try
                    {
                        // Attach case: a failure is logged with the ProgID and leaves the field
                        // null.
                        m_CadApplication = Marshal.GetActiveObject(CadAppName);
                    }
                    catch (Exception err)
                    {
                        //Keine Anwendung aktiv
                        SCStandard.SCStd.WriteSCErrorLog(err, "Instantiere " + CadAppName);
                    }
                }
            }
            catch (Exception Finder)
            {
                SCStandard.SCStd.WriteSCErrorLog(Finder, "Fehler bei Initialiserung m_CadApplication");
            }
        }

        /// <summary>
        /// Sends each command from the settings category, in list order, to the active document.
        /// Kommando holds the current command so the log can name it; an exception here ends the
        /// loop and skips the remaining commands.
        /// </summary>
        private void ExecuteCommands(string Categorie)
        {
            if (m_CadApplication != null)
            {
                string Kommando = string.Empty;
                try
                {
                    string[] Commands = SCStandard.SCStd.GetUserSettingsAsList(Categorie);
                    foreach (string Comm in Commands)
                    {
                        Kommando = Comm;
                        SendCommand(Comm);
                    }
                }
                catch (System.Exception err)
                {
                    SCStandard.SCStd.WriteSCErrorLog(err, "Fehler beim Ausführen des Befehls " + Kommando);
                }
            }
        }

        /// <summary>
        /// Sets the COM "visible" property, trying up to 10 times with no pause between attempts;
        /// after the tenth failure it returns without error.
        /// </summary>
        public void SetVisibility(bool Visible)
        {
            //ein korrekter Start ist nicht unbedingt garantiert, deshalb ein Retry mit kurzer Pausen
            if (m_CadApplication != null)
            {
                int retry = 0;
                while (retry < 10)
                {
                    try
                    {
                        object[] InvokeParams = new object[] {Visible};
                         m_CadApplication.GetType().InvokeMember("visible", System.Reflection.BindingFlags.SetProperty, null, m_CadApplication, InvokeParams);
                        break;                     
                    }
                    catch (Exception cadstart_error)
                    {
                        retry++;
                        // The logged count runs from 1 to 10, one entry per failed attempt.
                        SCStandard.SCStd.WriteSCErrorLog(cadstart_error, "Setze Visible (" + retry.ToString() + ")");
                        continue;
                    }
                }
            }            
        }

        /// <summary>
        /// Activates an already open drawing whose name matches the file name part of DrawingName,
        /// ignoring case, or opens it from the full path. Example: "C:\\p\\Plan.dwg" matches an
        /// open document named "PLAN.DWG", and then nothing is reopened and no open commands run.
        /// </summary>
        public void Open (string DrawingName)
        {               
            if (m_CadApplication != null)
            {
                try
                {
                    //Lese Dokumentenobjekt
                    object obj_docs = m_CadApplication.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, m_CadApplication, null);
                    //akt. Anzahl der Dokumente
                    int count_docs = Convert.ToInt32(obj_docs.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, obj_docs, null).ToString());            
                    // -1 marks "not open yet" and decides below whether the file must be opened.
                    int pos = -1;
                    string fileName = Path.GetFileName(DrawingName);

                    for (int i = 0; i < count_docs; i++)
                    {
                        // Documents are looked up by zero-based index 0 to Count - 1.
                        object[] Parameters = new object[] {i};
                        object obj_doc = obj_docs.GetType().InvokeMember("item", BindingFlags.InvokeMethod, null, obj_docs, Parameters);
                        string doc_name = (string)obj_doc.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, obj_doc, null);                

                        if (doc_name.ToUpper() == fileName.ToUpper())
                        {
                            obj_doc.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, obj_doc, null);
                        
                            pos = i; 
                            break;
                        }
                    }

                    if (pos == -1)
                    {
                        //Neues Öffnen involviert einen Transfer zur CAD-Maschien - kann Fehler liefern, deshalb Intervall mit re-try

                        int retry = 0;
                        // Opening hands the file to the CAD and can fail transiently, so it is
                        // retried up to 10 times with 500 ms pauses.
                        while (retry < 10)
                        {
                            //Öffnen von DrawingName
                            try
                            {
                                object[] Parameters = new object[] { DrawingName };
                                object obj_doc = obj_docs.GetType().InvokeMember("open", BindingFlags.InvokeMethod, null, obj_docs, Parameters);
                                break;
                            }
                            catch (System.Exception file_error)
                            {
                                SCStandard.SCStd.WriteSCErrorLog(file_error, "Warte zum Öffnen der Zeichnung " + DrawingName);
                                retry++;
                                Thread.Sleep(500);
                                continue;
                            }
                        }

                        // The open command list runs only after a new open, and it runs even when
                        // all 10 attempts failed.
                        ExecuteCommands("CADOEFFNENCOMMAND");
                    }
                }
                catch (System.Exception IO_Error)
                {
                    SCStandard.SCStd.WriteSCErrorLog(IO_Error, "Fehler beim Öffnen eine Zeichnung");
                }
            }           
        }

        /// <summary>
        /// Same search as Open, but compares DrawingName itself to the document name, so callers
        /// must pass the name as the CAD reports it, without a path. Returns the zero-based index
        /// of the activated document, or -1. It has no null check or try, so a null application
        /// object or a failing COM call throws to the caller.
        /// </summary>
        public int FindDrawing(string DrawingName)
        {  
            //Lese Dokumentenobjekt
            object obj_docs = m_CadApplication.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, m_CadApplication, null);
            //akt. Anzahl der Dokumente
            int count_docs = Convert.ToInt32(obj_docs.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, obj_docs, null).ToString());            
            int pos = -1;

            for (int i = 0; i < count_docs; i++)
            {
                object[] Parameters = new object[] {i};
                object obj_doc = obj_docs.GetType().InvokeMember("item", BindingFlags.InvokeMethod, null, obj_docs, Parameters);
                string doc_name = (string)obj_doc.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, obj_doc, null);                

                if (doc_name.ToUpper() == DrawingName.ToUpper())
                {
                    obj_doc.GetType().InvokeMember("Activate", BindingFlags.InvokeMethod, null, obj_doc, null);

                    pos = i; 
                    break;
                }                
            }

            return pos;
        }

        // Anzahl der in der CAD geöffneten Zeichnungen, 0 ohne CAD
        public int GetOpenDrawingCount()
        {
            // Stays 0 when no application is attached or the count cannot be read; the failure is
            // only logged.
            int count_docs = 0;
            if (m_CadApplication != null)
            {
                try
                {
                    object obj_docs = m_CadApplication.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, m_CadApplication, null);
                    // Going through ToString lets Convert.ToInt32 accept whatever numeric type the
                    // COM Count property returns.
                    count_docs = Convert.ToInt32(obj_docs.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, obj_docs, null).ToString());
                }
                catch (System.Exception error)
                {
                    SCStandard.SCStd.WriteSCErrorLog(error, "Fehler beim Zählen der geöffneten Zeichnungen");
                }
            }
            return count_docs;
        }

        /// <summary>
        /// Makes the CAD visible, adds a document based on Template, saves it as FileName, then
        /// runs the "CADNEUCOMMAND" list.
        /// </summary>
        public void CreateNew(string FileName, string Template)
        {   
            if (m_CadApplication != null)
            {
                try
                {
                    int retry = 0;
                    while (retry < 10)
                    {
                        try
                        {
                            // SetVisibility does its own retries and logs its own errors.
                            this.SetVisibility(true);
                            break;
                        }
                        catch (System.Exception err)
                        {
                            SCStandard.SCStd.WriteSCErrorLog(err, "Setze Visible auf true");
                            retry++;
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                    }

                    retry = 0;
                    while (retry < 10)
                    {
                        try
                        {
                            //Lese Dokumentenobjekt
                            object objDocs = this.m_CadApplication.GetType().InvokeMember("Documents", BindingFlags.GetProperty, null, this.m_CadApplication, null);
                            if (objDocs != null)
                            {
                                //erzeugen des neuen Dokuments
                                object[] Parameters = new object[] { Template };
                                object objDoc = objDocs.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, objDocs, Parameters);
                                // If Add returns null, SaveAs is skipped, but the loop still ends.
                                if (objDoc != null)
                                {
                                    Parameters = new object[] { FileName };
                                    objDoc.GetType().InvokeMember("SaveAs", BindingFlags.InvokeMethod, null, objDoc, Parameters);
                                }
                                break;
                            }
                        }
                        catch (System.Exception err)
                        {
                            // The log entry names the file and the zero-based attempt number.
                            SCStandard.SCStd.WriteSCErrorLog(err, "Erzeuge Zeichnung " + FileName + "(" + retry.ToString() + ")");
                            retry++;
                            System.Threading.Thread.Sleep(500);
                            continue;
                        }
                    }
                    // Runs after the retry loop whether or not the drawing was created and saved.
                    ExecuteCommands("CADNEUCOMMAND");
                }
                catch (System.Exception error)
                {
                    SCStandard.SCStd.WriteSCErrorLog(error, "Fehler beim Erzeugen der neuen Datei " + FileName + " auf Basis von " + Template);
                }
            }
        }

        /// <summary>
        /// Sends the text to the active document's command line; with no active document nothing is
        /// sent, and errors are logged rather than thrown.
        /// </summary>
        public void SendCommand(string Command)
        {
            //nahezu universelle Methode zum Senden von BefehlsStrings an Acad
            //erlaubt auch die Ausführung von normalen AutoCAD Befehlen
            if (m_CadApplication != null)
            {
                try
                {
                    //Lese ActiveDocument
                    object objDoc = m_CadApplication.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty, null, m_CadApplication, null);
                    if (objDoc != null)
                    {
                        //check ob der Befehl mit einem "space" endet, denn ansonsten muß man bei jedem Befehel
                        //den Leerschritt eingeben
                        if (!Command.EndsWith(" "))
                        {
                            // Example: "ZOOM E" becomes "ZOOM E ", and the trailing space ends the
                            // input the way a space typed at the CAD command line would; text
                            // already ending in a space is left as it is.
                            Command = Command + " ";
                        }

                        //Parameter sind immer als Array notwendig
                        object[] Parameters = new object[] {Command};
                        //und starten des Bef-Strings
                        objDoc.GetType().InvokeMember("SendCommand", BindingFlags.InvokeMethod, null, objDoc, Parameters);
                    }
                }
                catch (System.Exception error)
                {
                    // The logged command includes the appended space when one was added.
                    SCStandard.SCStd.WriteSCErrorLog(error, "Fehler beim Aufruf von " + Command);
                }   
            }
        }
    }
}
