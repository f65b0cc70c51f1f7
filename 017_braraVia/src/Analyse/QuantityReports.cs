/*
 * Keeps one process-wide list of QuantityReport objects, looked up by comparing each report's Id
 * with a document's hash code. GetOrCreate returns the existing report for a document or builds
 * and registers a new one, defaulting to the current document.
 */
using Autodesk.AutoCAD.ApplicationServices;
using braraVia.AutoCAD;
using System.Collections.Generic;
using System.Linq;

namespace braraVia.Analyse
{
    public static class QuantityReports
    {
        private static List<QuantityReport> _Reports = new List<QuantityReport>();

        public static List<QuantityReport> Reports
        {
            get
            {
                return _Reports;
            }
        }

        public static void Add(QuantityReport oNewReport)
        {
            // Replaces any report with the same Id, so the list holds at most one report per Id
            // that passes through here.
            _Reports.RemoveAll(oReport => oReport.Id == oNewReport.Id);
            _Reports.Add(oNewReport);
        }

        public static QuantityReport GetOrCreate(Document oDoc = null)
        {
            // A null argument falls back to the current document.
            if (oDoc == null)
                oDoc = Docs.CurrentDoc;

            if (Has(oDoc))
                return Get(oDoc);
            else
            {
                QuantityReport oReport = new QuantityReport(oDoc);
                Add(oReport);
                return oReport;
            }
        }

        public static QuantityReport Get(Document oDoc)
        {
            // Lookup depends on the document's hash code, so a document whose hash changes will
            // not find its report.
            return Get(oDoc.GetHashCode());
        }

        public static QuantityReport Get(int nHashCode)
        {
            // Returns null when no report matches.
            return _Reports.FirstOrDefault(oReport => oReport.Id == nHashCode);
        }

        public static bool Has(Document oDoc)
        {
            return Has(oDoc.GetHashCode());
        }

        public static bool Has(int nHashCode)
        {
            return _Reports.Any(oReport => oReport.Id == nHashCode);
        }
    }
}
