/*
 * Runs a handler inside an AutoCAD transaction, reusing the innermost open transaction when there
 * is one and otherwise starting and committing a new one. The static _CommittingInProgress flag is
 * shared by all calls and is set while Run commits, so a Run reached during that commit skips its
 * handler. Run reports success as a bool and writes other failures to the current editor instead
 * of throwing.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{

    public static class TransactionHelper
    {
        /// <summary>
        /// The flag is static rather than per database, so a commit in one database also makes Run
        /// skip handlers for any other database until that commit finishes.
        /// </summary>
        private static bool _CommittingInProgress = false;
        
        public static bool CommittingInProgress { get { return _CommittingInProgress; } }

        public static TransactionManager CurrentTM { get { return Docs.CurrentDb.TransactionManager; } }
        /// <summary>
        /// Null when no transaction is open, so TopTransaction is never read while nothing is
        /// active.
        /// </summary>
        public static Transaction TopTransaction { get { return CurrentTM.NumberOfActiveTransactions > 0 ? CurrentTM.TopTransaction : null; } }
        public static bool TransactionStarted { get { return CurrentTM.NumberOfActiveTransactions>0; } }

        public static Transaction Create()
        {
            return CurrentTM.StartTransaction();
        }

        public static bool Run(TransactionHandler expFun)
        {
            return Run(CurrentTM, expFun);
        }

        public static bool Run(TransactionManager oTM, TransactionHandler expFun)
        {
            bool bResult = false;
            try
            {
                // Nested call: the handler joins the outer transaction and nothing is committed
                // here, leaving the commit to whoever started that transaction.
                if (oTM.NumberOfActiveTransactions > 0 && !_CommittingInProgress)
                {
                    expFun(oTM.TopTransaction);
                    bResult = true;
                }
                else
                {
                    try
                    {
                        // If the handler throws, the transaction is disposed without Commit, which
                        // aborts its changes in AutoCAD, and the outer catch reports the error.
                        using (Transaction oTrans = oTM.StartTransaction())
                        {
                            // While a commit is running, a re-entrant call does not run its handler
                            // and returns false.
                            bool bWasCommitting = _CommittingInProgress;
                            if (!bWasCommitting)
                                expFun(oTrans);
                            // The flag is reset once the commit finishes, whether or not it succeeds.
                            _CommittingInProgress = true;

                            try
                            {
                                oTrans.Commit();
                            }
                            finally
                            {
                                _CommittingInProgress = bWasCommitting;
                            }
                            bResult = !bWasCommitting;
                        }
                    }
                    catch (NullReferenceException nr)
                    {
                        // A NullReferenceException is swallowed without any message, and Run
                        // returns false.
                        string strMessage = nr.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is written only when at least one document is open, and the result
                // stays false either way.
                if (Docs.Count > 0)
                    Docs.CurrentEd.WriteMessage("\n********** Fehler im Transaction-Handler: " + ex.Message + "\n" + ex.StackTrace);
            }

            return bResult;
        }

        public static bool RunIn(this Database oDb, TransactionHandler expFun)
        {
            // A null database falls back to HostApplicationServices.WorkingDatabase, and that call
            // goes on to Run with the working database's TransactionManager.
            if (oDb == null)
            {
                return RunIn(HostApplicationServices.WorkingDatabase, expFun);
            }
            else
                return Run(oDb.TransactionManager, expFun);
        }
    }
}
