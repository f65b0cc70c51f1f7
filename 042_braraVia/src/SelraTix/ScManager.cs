/*
 * Finds the running manager process by matching its executable path, then reads state from its
 * window tree: whether the object manager or project explorer window is visible, which project
 * windows are open, and whether the process is idle. Every property queries the process and
 * windows afresh, except Executable, whose path is cached. The wait methods combine these checks.
 * WaitForManager blocks until the process accepts input, WaitForProject then waits for a named
 * project, and WaitForOV and WaitForPM show a wait screen and hand ScTimer conditions built from
 * OVStarted or PMStarted, IsIdle and IsActive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using braraVia.Common;

namespace braraVia.SelraTix
{
    public static class ScManager
    {
        /// <summary>
        /// Cached full path; an empty value means it has not been built yet, so the getter builds
        /// it on first access.
        /// </summary>
        private static string _Executable = "";
        /// <summary>
        /// ausführbare Datei [Label].exe
        /// </summary>
        public static string Executable
        {
            get
            {
                // ScProductPath is concatenated directly with "BIN\\", so it must already end with
                // a path separator.
                if (string.IsNullOrEmpty(_Executable))
                    _Executable = ScProduct.ScProductPath +
                        "BIN\\" + braraVia.Properties.Version.Name + ".exe";
                return _Executable;
            }
        }//property

        /// <summary>
        /// laufendes Process des Managers
        /// </summary>
        public static Process ExecutingProcess
        {
            get
            {
                Process p = null;
                // Several processes can share the name, so each candidate's module path is
                // compared with Executable, ignoring case; the first match wins and null is
                // returned when none matches.
                Process[] pAll = Process.GetProcessesByName(braraVia.Properties.Version.Name);
                if (pAll != null && pAll.Length > 0)
                {
                    foreach (Process pA in pAll)
                    {
                        try
                        {
                            // Reading MainModule throws when the process has exited in the
                            // meantime; such candidates are skipped.
                            if (pA.MainModule.FileName.ToUpper() == Executable.ToUpper())
                            {
                                p = pA;
                                break;
                            }
                        }
                        catch
                        {
                            //Prozess beendet
                        }
                    }
                }
                return p;
            }
        }//property

        /// <summary>
        /// prüfen, ob der Process im Wartezustand ist
        /// </summary>
        public static bool IsIdle
        {
            get
            {
                Process p = ExecutingProcess;
                if (p == null)
                    return false;

                // Idle means the process used less CPU time than the wall time slept. For example,
                // 3 ms of processor time during the 10 ms sleep gives idle, while 12 ms spread
                // across several cores does not.
                int sleep = 10; //ms

                TimeSpan pTime = p.TotalProcessorTime;
                System.Threading.Thread.Sleep(sleep);
                // Refresh discards cached process information before the second reading.
                p.Refresh();
                TimeSpan existingTime = p.TotalProcessorTime;

                return ((existingTime - pTime) < TimeSpan.FromMilliseconds(sleep));
            }
        }//property

        /// <summary>
        /// prüfen, ob das Manager-Fenster aktiv ist
        /// </summary>
        public static bool IsActive
        {
            get
            {
                Process p = ExecutingProcess;
                if (p == null)
                    return false;
                // A missing process counts as inactive, so the wait conditions below also end when
                // the manager is closed.
                return Windows.IsVisible(p.MainWindowHandle);
            }
        }//property

        /// <summary>
        /// prüfen, ob die Objektverwaltung geöffnet wurde
        /// </summary>
        public static bool OVStarted
        {
            get
            {
                bool ov = false;
                string strText;
                foreach (IntPtr winOV in OpenWindows)
                {
                    strText = Windows.GetWindowTitle(winOV);
                    if (strText != null)
                    {
                        // The title must start with "OBJEKTVERWALTUNG [" (18 characters, any
                        // case), end with "]" and be longer than 18 characters. "Objektverwaltung
                        // [Demo]" matches, while "Objektverwaltung [" alone does not.
                        if (strText != null && strText != "" &&
                            strText.Length > 18 &&
                            strText.Substring(0, 18).ToUpper() == "OBJEKTVERWALTUNG [" &&
                            strText.Substring(strText.Length - 1) == "]" &&
                           Windows.IsVisible(winOV))
                        {
                            ov = true;
                            break;
                        }
                    }
                }
                return ov;
            }
        }//property

        /// <summary>
        /// prüfen, ob der Projekt-Explorer geöffnet wurde
        /// </summary>
        public static bool PMStarted
        {
            get
            {
                bool pm = false;
                string strText;
                foreach (IntPtr winPM in OpenWindows)
                {
                    strText = Windows.GetWindowTitle(winPM);
                    // Only the exact title "PROJEKT-EXPLORER" (16 characters, any case) on a
                    // visible window counts.
                    if (strText != null && strText != "" && strText.Length == 16 &&
                        strText.ToUpper() == "PROJEKT-EXPLORER" &&
                        Windows.IsVisible(winPM))
                        {
                            pm = true;
                            break;
                        }
                }
                return pm;
            }
        }//property

        /// <summary>
        /// alle Handles der offenen Fenster, die zum Manager-Process gehören
        /// </summary>
        public static List<IntPtr> OpenWindows
        {
            get
            {
                List<IntPtr> wins = new List<IntPtr>();

                Process p = ExecutingProcess;
                if (p != null)
                {
                    List<IntPtr> winChilds = Windows.GetChildWindows(p.MainWindowHandle);
                    if (winChilds.Count > 0)
                    {
                        // The first child of the main window is taken as the container. The
                        // remaining children are passed with it to the two-argument
                        // GetChildWindows. With no child, or only that one, an empty list is
                        // returned.
                        IntPtr winBar = winChilds[0];
                        winChilds.RemoveAt(0);
                        if (winChilds.Count > 0)
                            wins = Windows.GetChildWindows(winBar, winChilds);
                    }
                }
                return wins;
            }
        }//property

        /// <summary>
        /// alle geöffneten Projekt-Fenster aus den offenen Fenster des Projekt-Explorer
        /// </summary>
        public static List<IntPtr> OpenProjects
        {
            get
            {
                List<IntPtr> prs = new List<IntPtr>();

                foreach (IntPtr win in OpenWindows)
                { 
                    // A window counts as a project window when any of its sub-item texts is
                    // "Projektinformationen".
                    if(Windows.GetWindowSubItemsTexts(win).Contains("Projektinformationen"))
                        prs.Add(win);
                }

                return prs;
            }
        }//property

        /// <summary>
        /// alle geöffneten Projekt-Titel des Projekt-Explorer
        /// </summary>
        public static List<string> OpenProjectNames
        {
            get
            {
                List<string> prs = new List<string>();

                foreach (IntPtr win in OpenProjects)
                    prs.Add(Windows.GetWindowTitle(win));

                return prs;
            }
        }//property

        /// <summary>
        /// Manager-Fenster im Vordergrund darstellen
        /// </summary>
        /// <returns></returns>
        public static bool ToTop()
        {
            Process p = ExecutingProcess;
            if(p!=null)
            {
                braraVia.Common.Windows.WindowToTop(p.MainWindowHandle);
            }
            return false;
        }//function

        /// <summary>
        /// warten bis der SelraTix-Manager hochgefahren ist
        /// </summary>
        /// <param name="SendToTop">auch in den Vordergrund setzen?</param>
        /// <returns></returns>
        public static bool WaitForManager(bool SendToTop = true)
        {
            Process p = ExecutingProcess;
            if (p == null)
                return false;
            else
            {
                // Blocks until the manager's message loop is idle, so later window queries see a
                // started application.
                p.WaitForInputIdle();
                if (SendToTop)
                    Windows.WindowToTop(p.MainWindowHandle);
                return true;
            }
        }//function

        /// <summary>
        /// warten bis die Objektverwaltung geöffnet oder der Prozess beendet wurde
        /// </summary>
        /// <returns></returns>
        public static bool WaitForOV()
        {
            // The return value only reports whether the window was already open. When the wait
            // screen and timer are started instead, false is returned at once.
            bool ok = OVStarted;
            if (ok)
                ToTop();
            else
            {
                braraVia.Forms.ScWaitScreen ws = braraVia.Forms.ScWaitScreen.Display(
                        "Bitte haben Sie einen Moment Geduld, bis die Objektverwaltung geladen ist.");
                ScTimer t = new ScTimer(ws.Handle, 5,
                    delegate()
                    {
                        // && binds tighter than ||, so this reads (OVStarted && IsIdle) ||
                        // !IsActive: the window is loaded and the process is quiet, or the manager
                        // window is gone.
                        return OVStarted && IsIdle || !IsActive;
                    },
                    delegate()
                    {
                        // Brings the manager forward and reports whether the object manager
                        // actually appeared, which is false if the condition was met because the
                        // manager closed.
                        ToTop();
                        return OVStarted;
                    });
                t.Start();
            }
            return ok;
        }//function

        /// <summary>
        /// warten bis der Projekt-Explorer geöffnet oder der Prozess beendet wurde
        /// </summary>
        /// <returns></returns>
        public static bool WaitForPM()
        {
            bool ok = PMStarted;
            if (ok)
                ToTop();
            else
            {
                braraVia.Forms.ScWaitScreen ws = braraVia.Forms.ScWaitScreen.Display(
                        "Bitte haben Sie einen Moment Geduld, bis der Projekt-Explorer geladen ist.");
                ScTimer t = new ScTimer(ws.Handle, 5,
                    delegate()
                    {
                        // Same grouping as in WaitForOV: (PMStarted && IsIdle) || !IsActive.
                        return PMStarted && IsIdle || !IsActive;
                    },
                    delegate()
                    {
                        ToTop();
                        return PMStarted;
                    });
                t.Start();
            }
            return ok;
        }//function

        /// <summary>
        /// Projekt oeffnen
        /// </summary>
        /// <param name="strProjectName">Projektname</param>
        /// <param name="SendToTop">auch in den Vordergrund setzen?</param>
        /// <returns></returns>
        public static bool WaitForProject(string strProjectName, bool SendToTop = true)
        {
            bool ok = false;
            bool wait = false;

            // If no manager process is found, ok and wait stay false and the method returns false
            // without waiting.
            if (WaitForManager(SendToTop))
            {
                ok = OpenProjectNames.Contains(strProjectName);
                wait = !ok;
            }

            //warten, bis Projekt geöffnet ist
            if (wait)
            {
                int sleep = 10;
                ScTimer.Sleep(sleep,
                    delegate()
                    {
                        // True once the manager window is no longer visible or the project title
                        // is listed.
                        return !IsActive || OpenProjectNames.Contains(strProjectName);
                    });
                // Checked again after the wait, so a closed manager yields false rather than
                // success.
                ok = OpenProjectNames.Contains(strProjectName);
            }

            //sichtbar machen?
            if (ok && SendToTop)
                ToTop();

            return ok;
        }//function
    }//class
}
