/*
 * Report window for the objects of one profile. InitReport reads the rows with the given UNIQUEID
 * from SCObjects.db in the DBK folder, ordered by CODE_NR. It turns each FLAECHE number into a
 * type name and hands the table to the local report as data source DataSet1. InitReport has to be
 * called before the form is shown for the viewer to have data.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using SCStandard;
using SelveDor;

namespace SCDialogs
{
    // Printable list of the objects of one object profile: key, name and object type.
    public class dlgObjectManagementList : Form
    {
        private readonly ReportViewer m_Viewer = new ReportViewer { Dock = DockStyle.Fill };

        public dlgObjectManagementList()
        {
            Text = "Objektliste";
            StartPosition = FormStartPosition.CenterParent;
            Width = 800;
            Height = 600;
            Controls.Add(m_Viewer);
        }

        public void InitReport(string ProfileName, string UniqueID)
        {
            Text = "Objektliste für " + ProfileName;
            DataTable list = new DataTable("Objektliste");
            list.Columns.Add("Schlüssel");
            list.Columns.Add("Bezeichnung");
            list.Columns.Add("Objekttyp");
            // Indexed by FLAECHE: 0 group, 1 area, 2 line, 3 point.
            string[] types = { "Gruppe", "Fläche", "Linie", "Punkt" };
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + JALVOVO.ChkDBFileName(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"))))
            using (SQLiteCommand cm = new SQLiteCommand("select CODE_NR,TYPUS,FLAECHE from OBJEKTE where UNIQUEID=@ID order by CODE_NR", cn))
            {
                cm.Parameters.AddWithValue("@ID", UniqueID);
                cn.Open();
                using (SQLiteDataReader r = cm.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // FLAECHE is the ObjectType exponent plus one; 0 marks a group.
                        int f = r.IsDBNull(2) ? 0 : Convert.ToInt32(r[2]);
                        // Example: f 2 gives "Linie"; f 5 is outside the table and becomes
                        // ObjectType value 1 << 4 = 16, printed by its enum name or, if no member
                        // has that value, as the number.
                        string type = f >= 0 && f < types.Length ? types[f] : ((dlgObjectManagment.ObjectType)(1 << (f - 1))).ToString();
                        // Convert.ToString turns a database null into an empty text, so empty key
                        // or name cells show blank.
                        list.Rows.Add(Convert.ToString(r[0]), Convert.ToString(r[1]), type);
                    }
                }
            }
            // Reset clears the viewer's earlier report state before the data source is added, so
            // repeated calls start from a fresh viewer.
            m_Viewer.Reset();
            m_Viewer.LocalReport.DataSources.Add(new ReportDataSource("DataSet1") { Value = list });
            m_Viewer.RefreshReport();
        }
    }
}
