/*
 * Wraps FTP access to one server base address with fixed credentials. Listing, existence, size and
 * text reads run synchronously on the caller's thread, while Download streams a file to disk on a
 * BackgroundWorker behind a modal progress dialog. Every failing call stores its exception message
 * in _cErrorMessage, which is only overwritten and never reset, so it may describe an earlier
 * call. Download hands the file names to the worker through fields, so they must be set before
 * RunWorkerAsync starts it. The worker and the completion handler together decide Success.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace HPClasses
{
    public class HPFtp
    {
        // Daten des anzusprechenden Servers, Proxy
        private string _cUrl;
        private string _cUserID;
        private string _cPassword;
        private string _cProxyIP;
        private string _cProxyPassword;

        // Sonstige
        private string _cErrorMessage;
        /// <summary>
        /// Last recorded error text; null until some operation has failed.
        /// </summary>
        public string CErrorMessage
        {
            get { return _cErrorMessage; }
        }

        // Background-Worker
        BackgroundWorker backgroundWorker;

        // ProgressBar-Dialog
        HPControls.dlgProgress odlgProgress;

        // Hilfsvariablen für den Worker: lokale und entfernte Datei
        private string _cLocalFile;
        private string _cRemoteFile;

        // Download hat geklappt
        private bool _lSuccess;
        /// <summary>
        /// Outcome of the most recent Download. The worker sets it from the byte count, and the
        /// completion handler forces it to false on error or cancellation. It is false before any
        /// download.
        /// </summary>
        public bool Success
        {
            get { return _lSuccess; }
            set { _lSuccess = value; }
        }

        // Der Konstruktor
        public HPFtp(string cUrl, string cUserID, string cPassword)
        {
            // All three constructors funnel into InitVars, passing empty strings for any proxy
            // data that is left out.
            InitVars(cUrl, cUserID, cPassword, string.Empty, string.Empty);
        }

        public HPFtp(string cUrl, string cUserID, string cPassword, string cProxyIP)
        {
            InitVars(cUrl, cUserID, cPassword, cProxyIP, string.Empty);
        }

        public HPFtp(string cUrl, string cUserID, string cPassword, string cProxyIP, string cProxyPassword)
        {
            InitVars(cUrl, cUserID, cPassword, cProxyIP, cProxyPassword);
        }

        // Initialisiert die lokalen Variablen, erstellt die Backgroundworker, die die passenden Aktionen ausführen
        private void InitVars(string cUrl, string cUserID, string cPassword, string cProxyIP, string cProxyPassword)
        {
            if (!cUrl.EndsWith("/"))
            {
                cUrl += "/";
            }
            _cUrl = cUrl;
            _cUserID = cUserID;
            _cPassword = cPassword;
            _cProxyIP = cProxyIP;
            _cProxyPassword = cProxyPassword;

            // BackgroundWorker erstellen
            backgroundWorker = new BackgroundWorker();
            // One worker is created per instance and reused by every Download; its handlers are
            // attached only once, here.
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
        }

        // Liest die Inhalte des aktuellen Ordners auf dem Server
        public string[] GetFileList()
        {
            StringBuilder objResult = new StringBuilder();

            try
            {
                FtpWebRequest objFTPRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + _cUrl));
                objFTPRequest.UseBinary = true;
                objFTPRequest.Credentials = new NetworkCredential(_cUserID, _cPassword);
                // NLST returns bare names, one per line, for the folder at the base address.
                objFTPRequest.Method = "NLST";
                WebResponse objResponse = objFTPRequest.GetResponse();
                StreamReader objStreamReader = new StreamReader(objResponse.GetResponseStream());
                string cLine = objStreamReader.ReadLine();
                while (cLine != null)
                {
                    objResult.Append(cLine);
                    objResult.Append("\n");
                    cLine = objStreamReader.ReadLine();
                }
                // Drops the final separator so that Split yields no empty trailing entry. An empty
                // listing makes LastIndexOf return -1, so Remove throws and the catch returns
                // null, the same as for any other failure.
                objResult.Remove(objResult.ToString().LastIndexOf('\n'), 1);
                objStreamReader.Close();
                objResponse.Close();
                return objResult.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                _cErrorMessage = ex.Message;
                return null;
            }
        }

        // Downloadet eine anzugebende Datei in einen anzugebenden Ordner
        public void Download(string cLocalFileName, string cDownloadFileName)
        {
            try
            {
                // The SIZE result becomes the progress bar maximum and the target that DoWork
                // compares against. If the file is missing or SIZE fails, it is 0.
                long lSize = FileSize(cDownloadFileName);

                _cLocalFile = cLocalFileName;
                _cRemoteFile = cDownloadFileName;

                // Progressdialog erstellen
                odlgProgress = new HPControls.dlgProgress();
                odlgProgress._cCaption = "Download";
                odlgProgress._cInfo = "Ich lade die Datei " + cDownloadFileName + " herunter";
                odlgProgress.progbar.Minimum = 0;
                odlgProgress.progbar.Maximum = (int)lSize;
                // The dialog gets the worker so that its cancel button can request cancellation,
                // which DoWork polls.
                odlgProgress.oWorker = backgroundWorker;
                odlgProgress.EnablePBCancel(true);

                // Worker starten
                backgroundWorker.RunWorkerAsync();
                // Dialog anzeigen
                odlgProgress.StartPosition = FormStartPosition.CenterScreen;
                // ShowDialog blocks until RunWorkerCompleted closes the dialog, so Download
                // returns only after the transfer has finished, failed or been cancelled.
                // Exceptions from the transfer itself surface in RunWorkerCompleted, not in this
                // catch.
                odlgProgress.ShowDialog();
            }
            catch (Exception ex)
            {
                _cErrorMessage = ex.Message;
            }
        }

        // Liefert die Größe einer anzugebenden Datei, wenn diese existiert und die Größe lesen kann
        public long FileSize(string cFile)
        {
            // Returns 0 both when the file is absent and when SIZE fails, so a 0 cannot tell an
            // empty file from an error.
            long lSize = 0;

            // Die Datei muss existieren
            if (FileExists(cFile))
            {
                FtpWebRequest objRequest = (FtpWebRequest)FtpWebRequest.Create("ftp://" + _cUrl + cFile);
                objRequest.Method = "SIZE";
                objRequest.UseBinary = true;
                objRequest.Credentials = new NetworkCredential(_cUserID, _cPassword);
                try
                {
                    FtpWebResponse objResponse = (FtpWebResponse)objRequest.GetResponse();
                    lSize = objResponse.ContentLength;
                    objResponse.Close();
                }
                catch (Exception ex)
                {
                    _cErrorMessage = ex.Message;
                    lSize = 0;
                }
            }
            return lSize;
        }

        // Prüft, ob eine anzugebende Datei auf dem Server existiert
        public bool FileExists(string cFile)
        {
            bool lExists = true;

            FtpWebRequest objRequest = (FtpWebRequest)FtpWebRequest.Create("ftp://" + _cUrl + cFile);
            // MDTM is used only as a probe: any reply means the file exists. Any exception,
            // including connection or login failures, is reported as the file not existing.
            objRequest.Method = "MDTM";
            objRequest.UseBinary = true;
            objRequest.Credentials = new NetworkCredential(_cUserID, _cPassword);
            try
            {
                FtpWebResponse objResponse = (FtpWebResponse)objRequest.GetResponse();
                objResponse.Close();
            }
            catch (Exception ex)
            {
                _cErrorMessage = ex.Message;
                lExists = false;
            }

            return lExists;
        }

        // Liest eine Datei auf dem Server und gibt den Inhalt als String zurück
        public string FileRead(string cFile)
        {
            // An empty string comes back for a missing file, a failed transfer and an empty file
            // alike.
            string cFileContent = string.Empty;
            if (FileExists(cFile))
            {
                FtpWebRequest objRequest = (FtpWebRequest)FtpWebRequest.Create("ftp://" + _cUrl + cFile);
                objRequest.Method = "RETR";
                objRequest.Credentials = new NetworkCredential(_cUserID, _cPassword);
                try
                {
                    FtpWebResponse objResponse = (FtpWebResponse)objRequest.GetResponse();
                    Stream objStream = objResponse.GetResponseStream();
                    // The StreamReader decodes with its default encoding, which is UTF-8 unless a
                    // byte order mark says otherwise.
                    StreamReader objStreamReader = new StreamReader(objStream);
                    cFileContent = objStreamReader.ReadToEnd();
                    objResponse.Close();
                }
                catch (Exception ex)
                {
                    _cErrorMessage = ex.Message;
                    cFileContent = string.Empty;
                }
            }
            return cFileContent;
        }

        #region BackgroundWorker

        // Aktualisiert den Fortschrittsbalken
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ReportProgress is fed a running byte count, not a percentage. The value is therefore
            // clamped to the bar's maximum, which holds the byte size from SIZE; when SIZE gave 0,
            // the bar stays at 0.
            odlgProgress.progbar.Value = Math.Min(e.ProgressPercentage, odlgProgress.progbar.Maximum);
        }

        // Wird ausgeführt, wenn der Worker fertig ist
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions thrown in DoWork arrive here as e.Error. In that case, and on
            // cancellation, Success is forced to false; otherwise the value DoWork computed
            // stands. Closing the dialog ends the blocking ShowDialog in Download.
            if (e.Error != null)
            {
                _cErrorMessage = e.Error.Message;
                _lSuccess = false;
            }
            else if (e.Cancelled)
            {
                _lSuccess = false;
            }
            odlgProgress.Close();
        }

        // Hauptfunktionalität des Backgroundworkers: Kümmert sich um die Aktionen im Worker
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //  Lokale Datei anlegen
            FileStream objStream = new FileStream(_cLocalFile, FileMode.Create);
            // Declared outside the try so that the finally block can close the response even when
            // GetResponse itself threw. The local file is already created at this point.
            FtpWebResponse objResponse = null;
            try
            {
                // Verbindung herstellen
                FtpWebRequest objRequest = 
                    (FtpWebRequest)FtpWebRequest.Create((new Uri("ftp://" + _cUrl + _cRemoteFile)));
                objRequest.Method = "RETR";
                objRequest.UseBinary = true;
                objRequest.Credentials = new NetworkCredential(_cUserID, _cPassword);
                objResponse = (FtpWebResponse)objRequest.GetResponse();
                Stream objReader = objResponse.GetResponseStream();
                long l64Length = objResponse.ContentLength;

                // Lesen in den Buffer jeweils 2KB laden
                int iBufferSize = 2048;
                Int32 iBytesRead;
                Byte[] bBuffer = new Byte[iBufferSize];

                // Gelesene Bytes holen
                iBytesRead = objReader.Read(bBuffer, 0, iBufferSize);

                // Positionsmarker: Wieviel wurde schon gelesen
                int iPos = iBytesRead;

                // Solange noch Bytes gelesen werden können
                while (iBytesRead > 0)
                {
                    // Cancellation is checked once per 2 KB chunk, before that chunk is written,
                    // so a cancelled download leaves a partial local file behind.
                    if (backgroundWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    // Erst mal in die Datei schreiben
                    objStream.Write(bBuffer, 0, iBytesRead);

                    // Neues Lesen ausführen
                    iBytesRead = objReader.Read(bBuffer, 0, iBufferSize);
                    // iPos counts every byte read. Progress is reported only after each subsequent
                    // read, so the first chunk shows on the bar together with the second.
                    iPos += iBytesRead;
                    backgroundWorker.ReportProgress(iPos);
                }

                // Success requires the byte total to match the size read earlier. Example: with
                // SIZE 5000, reads of 2048, 2048, 904 and 0 give iPos 5000 and true. A cancelled
                // run, or a zero size from a failed SIZE, gives false.
                _lSuccess = iPos == odlgProgress.progbar.Maximum; 

                objReader.Close();
            }
            finally
            {
                // Alles schließen
                objStream.Close();
                if (objResponse != null)
                {
                    objResponse.Close();
                }
            }
        }

        #endregion
    }
}
