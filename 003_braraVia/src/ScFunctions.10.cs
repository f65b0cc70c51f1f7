/*
 * Exposes a LISP function that writes text files and several editor commands that show or clear
 * error markers on polylines. The class is the plug-in's extension application, so the host calls
 * Initialize on load to print startup messages. Each command and the LISP function work on the
 * current document and editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Teigha.Runtime;
using Bricscad.Runtime;
using Bricscad.EditorInput;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;

using braraVia.AutoCAD;
using ScCommon = braraVia.Common;
using braraVia.SelraTix;
using braraVia.SelraTix.Controls;

namespace braraVia
{
    public partial class ScFunctions : Teigha.Runtime.IExtensionApplication
    {
		private static DateTime _Start        = DateTime.Now;
		private static bool     _PrintProtocol = ScError.DbActive;

        /// <summary>
        /// Takes a file path string, an encoding option integer, and content given as either one
        /// string or a list of strings. It returns false for null input, fewer than three
        /// arguments, wrong types, or empty content; otherwise it returns WriteTextFile's result.
        /// Example: ("a.txt" 9 "x") resets the option to 0 and writes one line.
        /// </summary>
        [LispFunction("windows_writetextfile")] 
        public static bool LispScWindowsWriteTextFile(ResultBuffer rb) 
        { 
            // The call is logged before any validation, so rejected calls are recorded too.
            ScFunctions.WriteLog("windows_writetextfile", rb);

            if (rb == null) { return false; }
            TypedValue[] arrArgs = rb.AsArray();
            if (arrArgs.Length >= 3 && 
                arrArgs[0].TypeCode == ScLispDataType.Str &&
                arrArgs[1].TypeCode == ScLispDataType.Int &&
                (arrArgs[2].TypeCode == ScLispDataType.Str || arrArgs[2].TypeCode == ScLispDataType.List)
               )
            {
                string strFile         = arrArgs[0].Value.ToString();
                int    nEncodingOption = ScCommon.Convert.ToInt(arrArgs[1].Value); 
				      string[] arrContent = null;

                // Only options 0 to 4 pass; for example 7 or -1 both become 0.
                if (nEncodingOption < 0 || nEncodingOption > 4) { nEncodingOption = 0; }

                // A single string takes this path only when there are exactly three arguments;
                // extra arguments or a list fall through to GetStrings from index 2.
                if (arrArgs.Length == 3 && arrArgs[2].TypeCode == ScLispDataType.Str)
                {
                    List<string> oContent = new List<string> { arrArgs[2].Value.ToString() };
                    return ScCommon.FileSystem.WriteTextFile(strFile, nEncodingOption, oContent);
                }
                else if ((arrContent = arrArgs.GetStrings(2)) != null && arrContent.Length > 0)
                {
                    return ScCommon.FileSystem.WriteTextFile(strFile, nEncodingOption, arrContent);
                }
                else { return false; }
            }
            else { return false; }
        }

		/// <summary>
		/// Writes three load messages to the current editor, including the number of installed
		/// object profiles.
		/// </summary>
		public void Initialize()
		{
			Docs.CurrentEd.WriteMessage("\n" + Properties.Version.Name + "-Funktionsbibliothek wird geladen...");
			Docs.CurrentEd.WriteMessage("\nIch überprüfe die Datenbanken...");
			Docs.CurrentEd.WriteMessage("\nEs stehen " + ObjectProfiles.Installed.Count.ToString() + " Objektprofile zur Verfügung...");
		}

		public void Terminate()
		{
		}


        private delegate void MethodInvoker1();
        private delegate void MethodInvoker2(int nPos);

        private static void WriteLog(string strLisp, ResultBuffer rb)
        {
            // A null buffer is logged as "<leer>" so the entry is never empty.
            ScError.AddLisp(strLisp, (rb == null ? "<leer>" : rb.AsString()));
        }
        
        /// <summary>
        /// Clears both the polyline error markers and the transient markers of the current
        /// document.
        /// </summary>
        [Teigha.Runtime.CommandMethod("ScRemoveMarker")]
        public static void CmdScRemoveMarker()
        {
            PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
            TransientMarkers.Remove(Docs.CurrentDoc);
        }

        [Teigha.Runtime.CommandMethod("ScShowPolylineErrors")]
        public static void CmdScShowPolylineErrors()
        {
            PromptEntityOptions    peoEnt = new PromptEntityOptions("\nMarkieren Sie die zu überprüfende Polylinie: ");
            // Pressing Enter without picking gives a non-OK status, so nothing happens.
            peoEnt.AllowNone = true;
            peoEnt.SetRejectMessage("\nIn dieser Auswahl sind nur Polylinien zulässig!");
            // The true argument requires an exact class match, so classes derived from these types
            // are rejected.
            peoEnt.AddAllowedClass(typeof(Polyline), true);
            peoEnt.AddAllowedClass(typeof(Polyline2d), true);

            PromptEntityResult oRes = Docs.CurrentEd.GetEntity(peoEnt);

            if (oRes.Status == PromptStatus.OK && oRes.ObjectId != ObjectId.Null)
            {
                TransactionHelper.Run(delegate(Transaction _tr)
                    {
                        try
                        {
                            // The 'as' cast gives null for a non-curve, which skips ShowErrors.
                            Curve     oCurve = _tr.GetObject(oRes.ObjectId, OpenMode.ForRead) as Curve;
                            if (oCurve != null) { Pline.ShowErrors(oCurve); oCurve.Dispose(); }
                        }
                        catch(Teigha.Runtime.Exception ex)
                        {
                            string strTest = ex.Message;
                        }
                    });
            }
        }

        /// <summary>
        /// Removes only the polyline error markers and leaves transient markers in place, unlike
        /// ScRemoveMarker.
        /// </summary>
        [Teigha.Runtime.CommandMethod("ScShowNoPolylineErrors")]
        public static void CmdScShowNoPolylineErrors()
        {
            PlineErrorMarkerCollection.RemoveAll(Docs.CurrentDoc, true);
        }

        [Teigha.Runtime.CommandMethod("TestSelraTix")]
        public static void TestSelraTix()
        {
        }
    }
}
