/*
 * Shows a balance report for area, line or count data in a ReportViewer. The constructor stores a
 * balance type and a source table. On Load, the dialog resolves a report definition file from user
 * settings, sets title and date parameters, copies the source rows into a typed table chosen by
 * the balance type, and binds that table to the report. If no definition file is found, a message
 * is shown and the viewer stays empty.
 */
using System;
using System.Data;
using System.Windows.Forms;
using SCStandard;
using System.IO;

using Microsoft.Reporting.WinForms;

namespace SCDialogs
{
    public partial class dlgBalancePrint : Form
    {
        private DataTable m_dtSource;
        private string m_BalanceType;

        /// <summary>
        /// On Load, BalanceType is compared exactly against "Flächen", "Linien" and "Mengen", and
        /// any other value fills no table. dtSource must hold the German column names read there.
        /// </summary>
        public dlgBalancePrint(string BalanceType,DataTable dtSource)
        {
            InitializeComponent();
            m_dtSource = dtSource;
            m_BalanceType = BalanceType; // Flächen Linien Mengen 
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dlgBalancePrint_Load(object sender, EventArgs e)
        {
            // Reportparameter erstellen

            ReportParameter rpTitle = new ReportParameter("rpTitle", "SelraTix-Bilanz");
            ReportParameter rpDate = new ReportParameter("rpDate", DateTime.Now.ToShortDateString());
            

            ReportParameter[] RptParaArr = new ReportParameter[] { rpTitle , rpDate};


            // Reset clears the earlier report state before a new path, parameters and data sources
            // are set.
            reportViewerBalance.Reset();

            #region Drucksettings

            // The setting key is the upper-cased balance type plus "REPORT", so "Linien" reads
            // "LINIENREPORT" from the "BILANZ" section. The file name is looked for first in the
            // GetDBKDir directory and otherwise under a fixed directory.
            String AreaReport = string.Empty;
            // Flächenbericht
            AreaReport = SCStd.GetUserSettingAsString("BILANZ", m_BalanceType.ToUpper() + "REPORT");
            // pürfen, ob Verzeichnis ohne Pfad richtig ist, dann ansonsten Pfad in Datenpool verwenden
            if (!File.Exists(SCStd.GetDBKDir() + AreaReport))
            {   // kein Pfad im Datenpool
                AreaReport = @"E:\_DOTNet\SelraTix\SCDialogs\" + AreaReport;
            }
            else
            {
                AreaReport = SCStd.GetDBKDir() + AreaReport;
            }

            #endregion Drucksettings

            if (!File.Exists(AreaReport))
            {
                MessageBox.Show("Ich habe die Berichtsdefinition (" + AreaReport + ") nicht gefunden. Die Funktion wird abgebrochen.", "Bilanzdruck", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else
            {
                reportViewerBalance.LocalReport.ReportPath = AreaReport;
                // Parameters are set after ReportPath because they are checked against the
                // definition loaded from it, so that definition must declare rpTitle and rpDate.
                reportViewerBalance.LocalReport.SetParameters(RptParaArr);
                reportViewerBalance.LocalReport.DataSources.Clear();

                // These names must match the dataset names inside the report definition.
                ReportDataSource areaDataSource1 = new ReportDataSource("DataSet1");
                ReportDataSource areaDataSource2 = new ReportDataSource("DataSet2");

                // schauen über welche Labelmethode bilanziert wird und die passende tabelle im Dataset aktualisieren

                // Flächenbilanz
                if (m_BalanceType == "Flächen")
                {

                    DataSetBalanceArea CurrentSet = new DataSetBalanceArea() ;
                   
                    foreach (DataRow Areadw in m_dtSource.Rows)
                    {
                        // The last value is the area divided by 10000, which turns square metres
                        // into hectares, so 25000 qm gives 2.5. The string casts and the number
                        // parsing throw on DBNull or on non-numeric values.
                        CurrentSet.DataTableBalanceArea.Rows.Add((string)Areadw["Schlüssel"],
                           (string)Areadw["Bezeichnung"], Areadw["Fläche (qm)"], Areadw["Lfd. Nummer"],
                            Convert.ToDouble(Areadw["Fläche (qm)"].ToString()) / 10000
                            );
                    }

                    areaDataSource1.Value = CurrentSet.DataTableBalanceArea;
                    areaDataSource2.Value = CurrentSet.DataTableBalanceArea;
                    // For area balances the same table is bound under both DataSet2 and DataSet1,
                    // and DataSet1 is added further down.
                    reportViewerBalance.LocalReport.DataSources.Add(areaDataSource2);


                }

                // Längenbilanz
                if (m_BalanceType == "Linien")
                {

                    DataSetBalanceLine CurrentLineSet = new DataSetBalanceLine();
                    foreach (DataRow dw in m_dtSource.Rows)
                    {
                        // The length is divided by 1000 to give kilometres, so 1500 m becomes 1.5.
                        CurrentLineSet.DataTableBalanceLine.Rows.Add((string)dw["Schlüssel"],
                           (string)dw["Bezeichnung"], dw["Länge (m)"] ,
                            Convert.ToDouble(dw["Länge (m)"].ToString()) / 1000
                            );
                    }

                    areaDataSource1.Value = CurrentLineSet.DataTableBalanceLine;
                    
                }

                // Mengenbilanz
                if (m_BalanceType == "Mengen")
                {

                    DataSetBalancePoint CurrentPointSet = new DataSetBalancePoint();
                    foreach (DataRow dw in m_dtSource.Rows)
                    {
                        CurrentPointSet.DataTableBalancePoint.Rows.Add((string)dw["Schlüssel"],
                           (string)dw["Bezeichnung"], dw["Anzahl"]) ;
                    }

                    areaDataSource1.Value = CurrentPointSet.DataTableBalancePoint;

                }


                // DataSet1 is added for every balance type and holds whichever table was filled
                // above.
                reportViewerBalance.LocalReport.DataSources.Add(areaDataSource1);

                reportViewerBalance.RefreshReport();
                reportViewerBalance.RefreshReport();

            }

        }
    }
}
