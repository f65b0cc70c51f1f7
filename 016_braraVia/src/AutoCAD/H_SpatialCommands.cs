using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using System.Windows.Forms;
using System.Windows.Data;
using System.ComponentModel;
using System.Data.SQLite;

namespace braraVia.AutoCAD
{
#region ********************** SCAPE Resources ************************




    #region General Types

    public class SysVarGroup : INotifyPropertyChanged
    {
        private static SysVarGroup _Root;

        private int _Id;
        private int _Parent;
        private string _Name;
        private string _Description;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get { return _Id; } set { _Id = value; RaisePropertyChanged("Id"); } }
        public string Name { get { return _Name; } set { _Name = value; RaisePropertyChanged("Name"); } }
        public string Description { get { return _Description; } set { _Description = value; RaisePropertyChanged("Description"); } }
        public int Parent { get { return _Parent; } set { _Parent = value; RaisePropertyChanged("Parent"); } }
        /// <summary>
        /// Any group with Id 0 counts as root, not only the shared Root instance.
        /// </summary>
        public bool IsRoot { get { return Id == 0; } }

        protected void RaisePropertyChanged(string strProp)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strProp));
        }

        private static int GetInt(System.Data.IDataReader oReader, int nCol)
        {
            // A null column reads as 0.
            return oReader.IsDBNull(nCol) ? 0 : oReader.GetInt32(nCol);
        }

        private static string GetString(System.Data.IDataReader oReader, int nCol)
        {
            var oVal = oReader.GetValue(nCol);
            if (oVal == null)
                return null;
            // Values that are not strings, such as numbers, come back as their ToString text.
            if (oVal is String)
                return oReader.GetString(nCol);
            return oVal.ToString();
        }

        public SysVarGroup(int id, int parent, string name, string description)
        {
            _Id = id;
            _Parent = parent;
            _Name = name;
            _Description = description;
        }

        public static SysVarGroup CreateFromReader(SQLiteDataReader oReader)
        {
            SysVarGroup SysVar = null;
            // Any read error yields null instead of an exception, so callers must check the
            // result.
            try
            {
                // Columns are read by position: 0 is Id, 1 is Name, 2 is Description. Parent is
                // always 0 for groups read here.
                SysVar = new SysVarGroup(GetInt(oReader, 0),
                       0,
                       GetString(oReader, 1),
                       GetString(oReader, 2));
            }
            catch { }

            return SysVar;
        }

        /// <summary>
        /// Gibt einen globalen "Wurzel" SV zurück. Damit wird beim Durchfragen der Werte direkt ein 
        /// Stamm- Knoten angezeigt
        /// </summary>
        public static SysVarGroup Root
        {
            get
            {
                // The root is created on first access and then shared. Its Id of 0 makes IsRoot
                // true.
                if (_Root == null)
                    _Root = new SysVarGroup(0, 0, "Alle Systemvarieblen", "Listet alle verfügbaren Systemvariablen auf");

                return _Root;
            }
        }

        public override string ToString()
        {
            // A null or empty name shows as "unbenannt".
            return Name != null && Name.Length > 0 ? Name : @"unbenannt";
        }
    }
    #endregion

    public static class TransactionHelper
    {
        #region Member
        private static bool _CommittingInProgress = false;
        #endregion

        #region Allgemeine Funktionen

        /// <summary>
        /// Gibt TRUE zurück, wenn im Moment ein Commit abgesetzt wird.
        /// Wenn TRUE, dann bedeutet dies für den Entwickler - KEINEN Zugriff auf die Datenbank.
        /// </summary>
        public static bool CommittingInProgress
        {
            get { return _CommittingInProgress; }
        }


        /// <summary>
        /// TransactionsManager der aktuellen Zeichnung
        /// </summary>
        public static TransactionManager CurrentTM
        {
            get { return Docs.CurrentDb.TransactionManager; }
        }

        /// <summary>
        /// Top - Transaction / letzte offene Transaction. Gibt NULL zurück, wenn keine aktuellen Transaktionen vorliegen
        /// </summary>
        public static Transaction TopTransaction
        {
            get { return CurrentTM.NumberOfActiveTransactions > 0 ? CurrentTM.TopTransaction : null; }
        }

        /// <summary>
        /// Mit dieser Property kann festgestellt werden, ob eine Transaktion angelegt ist
        /// </summary>
        public static bool TransactionStarted
        {
            get { return CurrentTM.NumberOfActiveTransactions > 0; }
        }

        /// <summary>
        /// Diese Funktion erstellt eine neue eigene Transaktion in der aktuellen Zeichnung.
        /// Diese Methode wird keine Abfrage vornehmen in der Art
        /// ob bereits eine Transaktion vorhanden ist oder nicht. Um einen  Mehrfach-Anlagen bei Kommandos zu verhindern, kann
        /// die Eigenschaft <c>TransactionStarted</c> verwendet werden.
        /// </summary>
        /// <returns>Neue Instanz von Transaction</returns>
        public static Transaction Create()
        {
            // The caller owns the returned transaction and must commit and dispose it.
            return CurrentTM.StartTransaction();
        }



        /// <summary>
        /// Führt den übergebenen TransactionHandler in einer Transaktion der aktuellen Zeichnung aus.
        /// Ist bereits eine Transaktion offen, wird diese verwendet, sonst wird eine neue gestartet und committed.
        /// </summary>
        /// <param name="expFun">Expression, die <c>TransactionHandler</c> entspricht</param>
        /// <returns>TRUE, wenn der TransactionHandler aufgerufen wurde, also die Transaktion bzw. der Commit durchgeführt wurde</returns>
        public static bool Run(TransactionHandler expFun)
        {
            return Run(CurrentTM, expFun);
        }

        /// <summary>
        /// Führt den übergebenen TransactionHandler in einer Transaktion des übergebenen TransactionManagers aus.
        /// Ist bereits eine Transaktion offen, wird diese verwendet, sonst wird eine neue gestartet und committed.
        /// </summary>
        /// <param name="oTM">Transaktionsmanager, z.B. nicht die aktuelle Datenbank sondern ein anderes Dokument, wird i.A. nicht benötigt.</param>
        /// <param name="expFun">Expression, die <c>TransactionHandler</c> entspricht</param>
        /// <returns>TRUE, wenn der TransactionHandler aufgerufen wurde, also die Transaktion bzw. der Commit durchgeführt wurde</returns>
        public static bool Run(TransactionManager oTM, TransactionHandler expFun)
        {
            bool bCalled = false;       // Rückgabewert
            try
            {
                // An open transaction is joined only while no commit of this helper is running.
                // The handler then works inside the caller's transaction, and this method neither
                // commits nor ends it.
                if (oTM.NumberOfActiveTransactions > 0 && !_CommittingInProgress)
                {
                    // Nimmt an der offenen Transaktion einfach nur "Teil"
                    expFun(oTM.TopTransaction);
                    bCalled = true;
                }
                else
                {
                    // A NullReferenceException from the handler or the commit ends the call
                    // quietly with false. Other exceptions reach the outer catch.
                    try
                    {
                        // If the handler throws, the using block disposes the transaction without
                        // Commit, so its changes are rolled back and the method returns false.
                        using (Transaction oTran = oTM.StartTransaction())
                        {
                            // While a commit is running, the handler is not called here, so it
                            // never runs inside a transaction that is being committed.
                            bool bWasCommitting = _CommittingInProgress;
                            if (!bWasCommitting)
                                expFun(oTran);

                            // The flag spans the commit. Run calls made during Commit then start
                            // their own transaction instead of joining the one being committed.
                            _CommittingInProgress = true;

                            try
                            {
                                oTran.Commit();
                            }
                            finally
                            {
                                _CommittingInProgress = bWasCommitting;
                            }

                            bCalled = !bWasCommitting;
                        } // unter using wird automatisch dispose aufgerufen
                    }
                    catch (NullReferenceException)
                    {
                        // Vorsätzlich nichts tun.
                    }
                }

            }
            catch (System.Exception exp)
            {
                // The error is written only while a document is open, because the editor belongs
                // to the current document. The result stays false.
                if (Docs.Count > 0)
                    Docs.CurrentEd.WriteMessage("\n********** Fehler im Transaction-Handler: " + exp.Message + "\n" + exp.StackTrace);
            }

            return bCalled;
        }

        /// <summary>
        /// Führt den übergebenen TransactionHandler in einer Transaktion der übergebenen (z.B. im Hintergrund offenen) Datenbank aus.
        /// Wenn bereits eine Transaktion offen ist, dann wird darauf automatisch "aufgesetzt" (siehe <see cref="Run(TransactionManager, TransactionHandler)"/>).
        /// </summary>
        /// <param name="oDb">Besondere Datenbank, offen im Hintergrund</param>
        /// <param name="expFun">Expression, die <c>TransactionHandler</c> entspricht</param>
        /// <returns>TRUE, wenn der TransactionHandler aufgerufen wurde, also die Transaktion bzw. der Commit durchgeführt wurde</returns>
        public static bool RunIn(Database oDb, TransactionHandler expFun)
        {
            // Default ist, dass keine separate Datenbank vorhanden (NULL) => nehme die WorkingDb
            if (oDb == null)
            {
                if (HostApplicationServices.WorkingDatabase == null)
                    return false;

                // The recursive call passes a non-null database, so it goes straight to the else
                // branch. With no working database, the handler is never called.
                return RunIn(HostApplicationServices.WorkingDatabase, expFun);
            }
            else
                return Run(oDb.TransactionManager, expFun);
        }
        #endregion

    }

#endregion
}
