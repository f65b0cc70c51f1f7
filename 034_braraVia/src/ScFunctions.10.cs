/*
 * Registers an AutoCAD extension and exposes LISP functions that wrap Windows and file helpers:
 * reading and writing text files, bringing a window to the front, finding a window's parent or
 * rectangle, opening files, lowercasing text, making thumbnails and pausing. Each LISP entry point
 * checks the number of arguments and their LISP type codes in the ResultBuffer, then hands plain
 * .NET values to helpers in Common, FileSystem or ImageFile. When the arguments do not fit, it
 * returns null or false, which LISP sees as nil. Every entry point except windows_readtextfile
 * first records its call through WriteLog. The commands remove error markers from the current
 * document, or prompt for a polyline and open it inside a transaction run by TransactionHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

using braraVia.Common;
using braraVia.AutoCAD;
using braraVia.SelraTix;

namespace braraVia
{
    /// <summary>
    /// AutoCAD-Erweiterung mit LISP-Funktionen und Befehlen.
    /// </summary>
    public partial class ScFunctions : IExtensionApplication
    {
        /// <summary>
        /// Set once, when the static fields of the class are first initialized.
        /// </summary>
        static DateTime _Start = DateTime.Now;
        /// <summary>
        /// Copies ScError.DbActive once at type initialization, so later changes to DbActive do not
        /// change this field.
        /// </summary>
        static bool _PrintProtocol = ScError.DbActive;

        #region AutoCAD API Methoden
        /// <summary>
        /// Bibliothek initialisieren
        /// </summary>
        public void Initialize()
        {
            // AutoCAD calls Initialize when the assembly loads; the third message reports how many
            // entries ObjectProfiles.Installed holds at that moment.
            Docs.CurrentEd.WriteMessage("\n" + Properties.Version.Name + "-Funktionsbibliothek wird geladen...");
            Docs.CurrentEd.WriteMessage("\nIch überprüfe die Datenbanken...");
            Docs.CurrentEd.WriteMessage("\nEs stehen " + ObjectProfiles.Installed.Count.ToString() + " Objektprofile zur Verfügung...");
        }

        /// <summary>
        /// Bibliothek schließen
        /// </summary>
        public void Terminate()
        {
        }

        #endregion AutoCAD API Methoden

        #region Klassenmethoden
        /// <summary>
        /// Protokolliert den Aufruf einer Lisp-Funktion
        /// </summary>
        /// <param name="strLisp"></param>
        /// <param name="rb"></param>
        private static void WriteLog(string strLisp, ResultBuffer rb)
        {
            // A null buffer is logged as "<leer>", so every call leaves a text entry and
            // rb.ToString() is never called on null.
            ScError.AddLisp(strLisp, rb == null ? "<leer>" : rb.ToString());
        }
        #endregion

        #region LISP-FUNKTIONEN
        /// <summary>
        /// Liest Zeilen aus einer Textdatei.
        /// Anwendung: (windows_readtextfile "Dateiname")
        /// </summary>
        /// <param name="rb">rb=Dateiname, Startzeile, Anzahl Zeilen</param>
        /// <returns></returns>
        [LispFunction("windows_readtextfile")]
        public static ResultBuffer LispScWindowsReadTextFile(ResultBuffer rb)
        {
            // Stays null, returned as nil, when there are no arguments or they match none of the
            // accepted shapes below.
            ResultBuffer rbRes = null;
            if (rb == null) return rbRes;

            TypedValue[] arrVals = rb.AsArray();
            int nLen = arrVals.Length;
            // Three shapes are accepted: a file name; a file name and an Int16 start line; or a
            // file name, a start line and an Int16 or nil row count. For example, ("a.txt" 5 nil)
            // gives nStart 5 and nRows 0, because Convert.ToInt32 of a null value returns 0.
            if (
                (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.Text) ||
                (nLen == 2 && arrVals[0].TypeCode == (int)LispDataType.Text && arrVals[1].TypeCode == (int)LispDataType.Int16) ||
                (nLen == 3 && arrVals[0].TypeCode == (int)LispDataType.Text && arrVals[1].TypeCode == (int)LispDataType.Int16 && (arrVals[2].TypeCode == (int)LispDataType.Int16 || arrVals[2].TypeCode == (int)LispDataType.Nil))
                )
            {
                // Omitted values stay 0; what a start or row count of 0 means is decided by
                // FileSystem.ReadTextFile.
                int nStart = 0;
                if (nLen > 1) nStart = System.Convert.ToInt32(arrVals[1].Value);
                int nRows = 0;
                if (nLen > 2) nRows = System.Convert.ToInt32(arrVals[2].Value);

                List<string> lstSource = FileSystem.ReadTextFile(arrVals[0].Value.ToString(), nStart, nRows);
                rbRes = new ResultBuffer();
                // The lines are wrapped in BeginList and EndList so LISP receives one list of
                // strings instead of separate values.
                rbRes.BeginList();
                foreach (var oStr in lstSource)
                    rbRes.Add(new TypedValue((int)LispDataType.Text, oStr));
                rbRes.EndList();
            }

            return rbRes;
        }

        /// <summary>
        /// ScWindowToTop - fenster ganz nach vorne holen
        /// Anwendung: (windows_setforegroundwindow "Fensterposition")
        /// </summary>
        /// <param name="rb">rb = Fensterposition</param>
        /// <returns>T</returns>
        [LispFunction("windows_setforegroundwindow")]
        public static bool LispScWindowToTop(ResultBuffer rb)
        {
            // Logging comes before any checks, so malformed calls are recorded too.
            WriteLog("windows_setforegroundwindow", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // Exactly one text argument is required; any other count or type returns false.
                if (arrVals.GetLength(0) == 1)
                {
                    if (arrVals[0].TypeCode == (int)LispDataType.Text)
                    {
                        return Common.Windows.WindowToTop(arrVals[0].Value.ToString());
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Resolves a window from a title text or a numeric handle and returns its parent handle as
        /// a number, or nil if no window was resolved.
        /// </summary>
        [LispFunction("windows_getparentwindow")]
        public static object LispScGetParentWindow(ResultBuffer rb)
        {
            WriteLog("windows_getparentwindow", rb);
            // Only a single argument is accepted; any other count returns nil.
            if (rb.Count() == 1)
            {
                TypedValue tv = rb.AsArray()[0];
                IntPtr wnd = IntPtr.Zero;
                try
                {
                    // Text is looked up with FindWindow, while Int16 and Int32 values are used
                    // directly as the handle. Angle and any other type code leave wnd at zero, so
                    // the result is nil.
                    switch (tv.TypeCode)
                    {
                        case (int)LispDataType.Text:
                            wnd = Common.Windows.FindWindow(tv.Value.ToString());
                            break;
                        case (int)LispDataType.Int16:
                            // An Int16 argument can only carry handles from -32768 to 32767;
                            // larger handles must be passed as Int32.
                            wnd = new IntPtr(System.Convert.ToInt16(tv.Value));
                            break;
                        case (int)LispDataType.Int32:
                            wnd = new IntPtr(System.Convert.ToInt32(tv.Value));
                            break;
                        case (int)LispDataType.Angle:
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    // Any failure while resolving the handle is caught and wnd is reset to zero,
                    // so the caller gets nil instead of an exception.
                    string sMsg = e.Message;
                    wnd = IntPtr.Zero;
                }

                if (wnd != IntPtr.Zero)
                {
                    IntPtr nPtr = Common.Windows.GetParentWindow(wnd);
                    // ToInt64 lets the handle value fit whatever the pointer size; ToTypedValue
                    // turns it into a single LISP value.
                    return nPtr.ToInt64().ToTypedValue();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resolves the window the same way as windows_getparentwindow and returns its rectangle as
        /// four integers.
        /// </summary>
        [LispFunction("windows_getwindowposition")]
        public static ResultBuffer LispScGetWindowPosition(ResultBuffer rb)
        {
            WriteLog("windows_getwindowposition", rb);
            if (rb.Count() == 1)
            {
                TypedValue tv = rb.AsArray()[0];
                IntPtr wnd = IntPtr.Zero;
                try
                {
                    switch (tv.TypeCode)
                    {
                        case (int)LispDataType.Text:
                            wnd = Common.Windows.FindWindow(tv.Value.ToString());
                            break;
                        case (int)LispDataType.Int16:
                            wnd = new IntPtr(System.Convert.ToInt16(tv.Value));
                            break;
                        case (int)LispDataType.Int32:
                            wnd = new IntPtr(System.Convert.ToInt32(tv.Value));
                            break;
                        case (int)LispDataType.Angle:
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    string sMsg = e.Message;
                    wnd = IntPtr.Zero;
                }

                // A title that matches no window, or an unsupported argument type, leaves wnd at
                // zero and the result is nil.
                if (wnd != IntPtr.Zero)
                {
                    // The rectangle comes from Common.Windows.GetWindowPosition; its fields are
                    // reordered in the returned buffer.
                    System.Drawing.Rectangle rct = Common.Windows.GetWindowPosition(wnd);

                    // Width and height, then the X and Y position of the window rectangle go
                    // back to LISP.
                    return new[] { rct.Width, rct.Height, rct.X, rct.Y }.CreateResultBuffer<int>();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// öffnet die angegebene Datei im Notepad
        /// Anwendung: (windows_starteditor "Dateipfad")
        /// </summary>
        /// <param name="rb">Dateipfad</param>
        /// <returns> T wenn erfolgreich, sonst nil</returns>
        [LispFunction("windows_starteditor")]
        public static bool LispScWindowsStartEditor(ResultBuffer rb)
        {
            // Notepad is started only after File.Exists succeeds, so a missing path returns false
            // without launching anything.
            WriteLog("windows_starteditor", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 1)
                {
                    if (arrVals[0].TypeCode == (int)LispDataType.Text && System.IO.File.Exists(arrVals[0].Value.ToString()))
                        return Common.Windows.OpenNotepad(arrVals[0].Value.ToString());
                    else return false;
                }
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// startFile - öffnet die angegebene Datei
        /// Anwendung: (windows_startfile "FilePath")
        /// </summary>
        /// <param name="rb">rb = FilePath</param>
        /// <returns></returns>
        [LispFunction("windows_startfile")]
        public static bool LispScWindowsStartFile(ResultBuffer rb)
        {
            // Same checks as windows_starteditor, but the existing file goes to
            // Common.Windows.OpenFile.
            WriteLog("windows_startfile", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                if (arrVals.Length == 1)
                {
                    if (arrVals[0].TypeCode == (int)LispDataType.Text && System.IO.File.Exists(arrVals[0].Value.ToString()))
                        return Common.Windows.OpenFile(arrVals[0].Value.ToString());
                    else return false;
                }
                else return false;
            }
            else return false;
        }

        /// <summary>
        /// Wandelt einen beliebigen String "in Kleinbuchstaben".
        /// (windows_string_tolower &lt;String&gt;)
        /// </summary>
        /// <param name="rb">&lt;String&gt;</param>
        /// <returns></returns>
        [LispFunction("windows_string_tolower")]
        public static string LispScWindowsStringToLower(ResultBuffer rb)
        {
            WriteLog("windows_string_tolower", rb);
            if (rb == null) return null;

            TypedValue[] arrVals = rb.AsArray();
            if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.Text)
            {
                // An empty string is returned unchanged; other text is lowered with
                // string.ToLower, which follows the current culture.
                return (arrVals[0].Value.ToString() == "" ? "" : arrVals[0].Value.ToString().ToLower());
            }
            else return null;
        }

        /// <summary>
        /// erzeugt ein Thumbnail der angegebenen Datei mit der Kantenlänge nEdge
        /// anFile, nEdge
        /// </summary>
        /// <param name="rb">anFile, nEdge</param>
        /// <returns></returns>
        [LispFunction("windows_thumbnail")]
        public static string LispScWindowsThumbnail(ResultBuffer rb)
        {
            WriteLog("windows_thumbnail", rb);
            if (rb == null) return null;

            TypedValue[] arrVals = rb.AsArray();
            int nLen = arrVals.Length;

            // Three shapes are accepted: (file) uses an edge length of 100; (file edge) uses the
            // given edge; (file text edge) also passes the middle text to CreateThumbnail as its
            // third argument. For example, ("x.png" 200) calls CreateThumbnail("x.png", 200).
            if (nLen == 1 && arrVals[0].TypeCode == (int)LispDataType.Text)
                return ImageFile.CreateThumbnail(arrVals[0].Value.ToString(), 100);
            else if (
                nLen == 2 && arrVals[0].TypeCode == (int)LispDataType.Text &&
                (arrVals[1].TypeCode == (int)LispDataType.Int16 ||
                arrVals[1].TypeCode == (int)LispDataType.Int32))
                return ImageFile.CreateThumbnail(arrVals[0].Value.ToString(), System.Convert.ToInt32(arrVals[1].Value));
            else if (
                nLen == 3 && arrVals[0].TypeCode == (int)LispDataType.Text &&
                arrVals[1].TypeCode == (int)LispDataType.Text &&
                (arrVals[2].TypeCode == (int)LispDataType.Int16 ||
                arrVals[2].TypeCode == (int)LispDataType.Int32))
                return ImageFile.CreateThumbnail(arrVals[0].Value.ToString(), System.Convert.ToInt32(arrVals[2].Value), arrVals[1].Value.ToString());
            else
                return null;
        }

        /// <summary>
        /// Blocks the calling thread for the given number of milliseconds and returns T, or nil if
        /// the argument is missing or has the wrong type.
        /// </summary>
        [LispFunction("windows_wait")]
        public static bool LispScWindowsWait(ResultBuffer rb)
        {
            WriteLog("windows_wait", rb);
            if (rb != null)
            {
                TypedValue[] arrVals = rb.AsArray();
                // Only Int16 is accepted, so the longest wait that can be requested is 32767 ms.
                // Thread.Sleep treats -1 as an unlimited wait and throws for any other negative
                // value.
                if (arrVals.Length == 1 && arrVals[0].TypeCode == (int)LispDataType.Int16)
                {
                    System.Threading.Thread.Sleep(System.Convert.ToInt32(arrVals[0].Value));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Schreibt einen Text oder eine Liste von Strings in eine Textdatei.
        /// Anwendung: (windows_writetextfile &lt;Dateiname&gt; &lt;Methode(0-4)&gt; (&lt;Liste&gt;))
        /// </summary>
        /// <param name="rb">Dateipfad, Methode (0-4), Text oder Liste</param>
        /// <returns></returns>
        [LispFunction("windows_writetextfile")]
        public static bool LispScWindowsWriteTextFile(ResultBuffer rb)
        {
            WriteLog("windows_writetextfile", rb);
            if (rb == null) return false;

            TypedValue[] arrVals = rb.AsArray();
            // Needs at least three values: a text path, an Int16 method, then either a text or the
            // start of a list.
            if (arrVals.Length >= 3 &&
               arrVals[0].TypeCode == (int)LispDataType.Text &&
               arrVals[1].TypeCode == (int)LispDataType.Int16 &&
               (arrVals[2].TypeCode == (int)LispDataType.Text || arrVals[2].TypeCode == (int)LispDataType.ListBegin))
            {
                String sFilePath = arrVals[0].Value.ToString();
                int nMethod = braraVia.Common.Convert.ToInt(arrVals[1].Value);
                String[] sLines = null;
                // Method numbers outside 0 to 4 fall back to 0; for example, 7 becomes 0.
                if (nMethod < 0 || nMethod > 4) nMethod = 0;

                // The single-text path applies only when there are exactly three values. A text
                // followed by further values goes to the list branch instead.
                if (arrVals.Length == 3 && arrVals[2].TypeCode == (int)LispDataType.Text)
                {
                    // Schreiben eines einzelnen Textes:
                    // Beispiel: (windows_writetextfile "E:\Test.txt" 0 "Text")

                    List<string> lst = new List<string>() { arrVals[2].Value.ToString() };

                    return FileSystem.WriteTextFile(sFilePath, nMethod, lst);
                }
                else
                {
                    // Schreiben einer Liste von Zeilen. Die Liste muss mit '( beginnen und mit ') enden.
                    // Beispiel: (windows_writetextfile "E:\Test.txt" 0 '("Text" "Test"))

                    sLines = arrVals.GetStrings(2);
                    // A null or empty string array returns false and nothing is written.
                    if (sLines != null && sLines.Length > 0)
                        return FileSystem.WriteTextFile(sFilePath, nMethod, sLines);
                    else
                        return false;
                }
            }
            else return false;
        }
        #endregion LISP-FUNKTIONEN

        #region Commands
        /// <summary>
        /// Clears both the polyline error markers and the transient markers of the current
        /// document.
        /// </summary>
        [CommandMethod("ScRemoveMarker")]
        public static void CmdScRemoveMarker()
        {
            PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
            TransientMarkers.Remove(Docs.CurrentDoc);
        }

        /// <summary>
        /// zeigt alle Fehler der gewählten Polylinie
        /// </summary>
        [CommandMethod("ScShowPolylineErrors")]
        public static void CmdScShowPolylineErrors()
        {
            // Lets the user pick one polyline and opens it inside a transaction driven by
            // TransactionHelper.
            PromptEntityResult oRes;
            PromptEntityOptions oPeo;
            TransactionHandler trHandler = null;

            oPeo = new PromptEntityOptions("\nMarkieren Sie die zu überprüfende Polylinie: ");
            // Pressing Enter ends the prompt with status None instead of OK, so no transaction is
            // started.
            oPeo.AllowNone = true;
            oPeo.SetRejectMessage("\nIn dieser Auswahl sind nur Polylinien zulässig!");
            // With exactMatch set to true only these exact classes can be picked; subclasses of
            // Polyline or Polyline2d are rejected with the reject message.
            oPeo.AddAllowedClass(typeof(Polyline), true);
            oPeo.AddAllowedClass(typeof(Polyline2d), true);
            oRes = Docs.CurrentEd.GetEntity(oPeo);

            if (oRes.Status == PromptStatus.OK && oRes.ObjectId != ObjectId.Null)
            {
                // trHandler is always null at this point, so a new handler wrapping the local
                // TrProc is built on each run; TrProc reads oRes from the enclosing method.
                if (trHandler == null) trHandler = new TransactionHandler(TrProc);
                TransactionHelper.Run(trHandler);
            }

            // Receives the transaction that TransactionHelper provides and opens the picked entity
            // read-only in it.
            void TrProc(Transaction _tr)
            {
                Curve oPline;

                // The cast with as yields null for any object that is not a Curve.
                oPline = _tr.GetObject(oRes.ObjectId, OpenMode.ForRead) as Curve;

            }
        }

        /// <summary>
        /// Removes only the polyline error markers; unlike ScRemoveMarker, it leaves the transient
        /// markers in place.
        /// </summary>
        [CommandMethod("ScShowNoPolylineErrors")]
        public static void CmdScShowNoPolylineErrors()
        {
            PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
        }

        [CommandMethod("TestSelraTix")]
        public static void TestSelraTix()
        {
        }

        #endregion Commands
    }
}
