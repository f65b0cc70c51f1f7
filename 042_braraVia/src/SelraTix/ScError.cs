/*
 * Appends timestamped lines to Fehler.txt in the product's user data folder and writes each line
 * on a BackgroundWorker thread, so callers don't wait on file I/O. Two switches, database and Lisp
 * logging, are kept as 0/1 values under the Planzeichenkatalog subkey of the current user's
 * product key. Init copies them into fields during type initialization, and
 * ActivateDb/ActivateLisp write them and then read them back. AddDb and AddLisp check the cached
 * flags before calling Add, which itself logs unconditionally.
 */
using braraVia.Common;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace braraVia.SelraTix
{
    static public class ScError
    {
        private const string _DbKey = "DbProtocol";
        private const string _LispKey = "LispProtocol";
        private const string _RegFolder = "Planzeichenkatalog";
        
        private static string _ScErrorFile = null;
        private static bool _DbActive = false;
        private static bool _LispActive = false;

        /// <summary>
        /// This field initializer runs Init during type initialization, so the file path and cached
        /// flags are set before any member is used.
        /// </summary>
        static bool isInit = Init();

        private static bool IsDbActive
        {
            get 
            {
                // Only a stored value that converts to 1 counts as active.
                return (braraVia.Common.Convert.ToInt(ScProduct.ScSubKeyValueGet(_RegFolder, _DbKey)) == 1);
            }
        }

        private static bool IsLispActive
        {
            get
            {
                return (braraVia.Common.Convert.ToInt(ScProduct.ScSubKeyValueGet(_RegFolder, _LispKey)) == 1);
            }
        }

        private static bool Init()
        {
            _ScErrorFile = Path.Combine(ScProduct.ScUserData, "Fehler.txt");
            _DbActive = IsDbActive;
            _LispActive = IsLispActive;
            return true;
        }

        private static void OnStartWriting(object sender, DoWorkEventArgs e)
        {
            // Result starts false and turns true only after the line is written. Any exception
            // from opening or writing is swallowed, and Result then stays false.
            e.Result = false;
            string sMsg = null;

            if (e.Argument != null)
            {
                try
                {
                    // The file is opened in append mode with Encoding.Default, so each call adds
                    // one line and earlier entries are kept.
                    using (StreamWriter sw = new StreamWriter(_ScErrorFile, true, Encoding.Default))
                    {
                        sMsg = e.Argument.ToString();
                        sw.WriteLine(sMsg);
                        sw.Close();
                        sw.Dispose();

                        e.Result = true;
                    }
                }
                catch { }
            }
        }

        public static void ActivateDb(bool isActive)
        {
            ScProduct.ScSubKeyValueSet(_RegFolder, _DbKey, isActive ? 1 : 0);
            // The registry is read again rather than trusting isActive, so the cached flag
            // reflects what was actually stored.
            _DbActive = IsDbActive;
        }

        public static void ActivateLisp(bool isActive)
        {
            ScProduct.ScSubKeyValueSet(_RegFolder, _LispKey, isActive ? 1 : 0);
            _LispActive = IsLispActive;
        }

        public static bool Add(string strMethod, string strMsg, string strType = "Meldung")
        {
            bool _methodResult = false;

            // The timestamp has the form day.month.year - hours:minutes:seconds in 24-hour time,
            // and each entry reads version.dat from disk through ScProductVersion. An empty strMsg
            // drops the type and message part. A null strMsg is not treated as empty and leaves a
            // trailing "; Meldung: " with nothing after it.
            string strMessage = "Datum: " + DateTime.Now.ToString("dd.MM.yyyy - HH:mm:ss") + ": " +
                Properties.Version.Name + " " + ScProduct.ScProductVersion + " (DLL: " + ScProduct.ScProductDllVersion + ") " +
                "Funktion: " + strMethod +
                (strMsg != "" ? "; " + strType + ": " + strMsg : "");

            // Each call starts its own worker on a thread-pool thread, so the order of lines in
            // the file follows completion, not call order.
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = false;
            worker.WorkerSupportsCancellation = false;

            worker.DoWork += new DoWorkEventHandler(OnStartWriting);
            worker.RunWorkerAsync(strMessage);

            return _methodResult;
        }

        public static bool AddDb(string strMethod, string strMsg)
        {
            // This cached flag is set at type initialization or by ActivateDb; registry changes
            // made elsewhere are not seen until ActivateDb runs.
            if (_DbActive == false) return false;
            return Add(strMethod, strMsg, "Meldung");
        }

        public static bool AddLisp(string strMethod, string strMsg)
        {
            if (_LispActive == false) return false;
            // Lisp entries label the message part "Argumente" instead of "Meldung".
            return Add(strMethod, strMsg, "Argumente");
        }

        /// <summary>
        /// return DbProtocol-Active-State
        /// </summary>
        public static bool DbActive
        {
            get { return _DbActive; }
        }

        /// <summary>
        /// Error-File exists.
        /// </summary>
        public static bool Exists
        {
            get { return System.IO.File.Exists(_ScErrorFile); }
        }

        /// <summary>
        /// Filename of Error-File.
        /// </summary>
        public static string File
        {
            get { return _ScErrorFile; }
        }

        /// <summary>
        /// return LispProtocol-Active-State
        /// </summary>
        public static bool LispActive
        {
            get { return _LispActive; }
        }

        /// <summary>
        /// Open Error-File.
        /// </summary>
        public static bool Open()
        {
            // The file is opened through Windows.OpenFile only if it exists, and the method
            // returns whether it did.
            bool _methodResult = Exists;

            if (_methodResult)
            {
                Windows.OpenFile(_ScErrorFile);
            }

            return _methodResult;
        }
    }
}
