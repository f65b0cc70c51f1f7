// Stand-in for Microsoft Report Viewer (Microsoft.Reporting.WinForms, not served): only the members
// that the project calls. The viewer does not interpret the report definition (.rdlc); it shows the
// report's data source as a table and prints that table through a PrintDocument.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Values.Add(value); }
        public string Name { get; set; }
        public StringCollection Values { get; } = new StringCollection();
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name) { Name = name; }
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class LocalReport
    {
        public string ReportPath { get; set; }
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        // The values handed over, by parameter name; the viewer does not show them.
        internal readonly Dictionary<string, StringCollection> Parameters = new Dictionary<string, StringCollection>();

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            // Parameters are stored under their names without any check against the report
            // definition, unlike the real LocalReport, which throws when a parameter is not
            // defined in the report; a later value for the same name replaces the earlier one.
            foreach (ReportParameter p in parameters) Parameters[p.Name] = p.Values;
        }
    }

    public class ServerReport
    {
        /// <summary>
        /// The token is only stored in this stub and no request uses it, whereas the real
        /// ServerReport sends it to authenticate against the report server.
        /// </summary>
        public string BearerToken { get; set; }
    }

    public class ReportViewer : UserControl
    {
        private readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
        private readonly ToolStripLabel m_Title = new ToolStripLabel();
        private int m_PrintRow;

        public ReportViewer()
        {
            ToolStrip bar = new ToolStrip { Dock = DockStyle.Top };
            bar.Items.Add(new ToolStripButton("Drucken", null, (s, e) => Print()));
            bar.Items.Add(m_Title);
            Controls.Add(m_Grid);
            Controls.Add(bar);
        }

        public LocalReport LocalReport { get; private set; } = new LocalReport();
        public ServerReport ServerReport { get; } = new ServerReport();

        public void Reset()
        {
            LocalReport = new LocalReport();
            m_Grid.DataSource = null;
            m_Title.Text = "";
        }

        // Shows the first data source that has a value (a DataTable, DataView or list).
        public void RefreshReport()
        {
            m_Title.Text = string.IsNullOrEmpty(LocalReport.ReportPath) ? "" : Path.GetFileNameWithoutExtension(LocalReport.ReportPath);
            m_Grid.DataSource = null;
            foreach (ReportDataSource ds in LocalReport.DataSources)
            {
                if (ds.Value != null) { m_Grid.DataSource = ds.Value; break; }
            }
        }

        private void Print()
        {
            using (PrintDocument doc = new PrintDocument { DocumentName = m_Title.Text })
            using (PrintDialog dlg = new PrintDialog { Document = doc })
            {
                doc.BeginPrint += (s, e) => m_PrintRow = 0;
                doc.PrintPage += PrintPage;
                if (dlg.ShowDialog(this) == DialogResult.OK) doc.Print();
            }
        }

        // Title, column headers and then as many rows as fit; the rest goes on the next pages.
        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle r = e.MarginBounds;
            int cols = Math.Max(1, m_Grid.Columns.Count);
            float w = r.Width / (float)cols, y = r.Top;
            using (Font f = new Font(FontFamily.GenericSansSerif, 9f), fb = new Font(f, FontStyle.Bold))
            {
                float h = fb.GetHeight(e.Graphics) + 2;
                e.Graphics.DrawString(m_Title.Text, fb, Brushes.Black, r.Left, y); y += 2 * h;
                for (int c = 0; c < m_Grid.Columns.Count; c++)
                    e.Graphics.DrawString(m_Grid.Columns[c].HeaderText, fb, Brushes.Black, new RectangleF(r.Left + c * w, y, w, h));
                y += h;
                while (m_PrintRow < m_Grid.Rows.Count && y + h <= r.Bottom)
                {
                    for (int c = 0; c < m_Grid.Columns.Count; c++)
                        e.Graphics.DrawString(Convert.ToString(m_Grid.Rows[m_PrintRow].Cells[c].FormattedValue), f, Brushes.Black, new RectangleF(r.Left + c * w, y, w, h));
                    y += h; m_PrintRow++;
                }
                e.HasMorePages = m_PrintRow < m_Grid.Rows.Count;
            }
        }
    }
}
