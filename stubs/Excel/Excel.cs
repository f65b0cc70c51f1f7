// Stand-in for the Microsoft Excel automation server (COM "Excel.Application", reached late-bound
// through dynamic; found by Microsoft.VisualBasic.Interaction.CreateObject through its ProgId): only
// the members the project calls. Workbooks.Open reads the file (.xlsx through ClosedXML, other files
// as SYLK "C;Y<row>;X<col>;K<value>" records), each sheet becomes a table on a tab of the Excel
// window, Visible shows that window and Columns.AutoFit sizes the sheet's columns to their contents.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ClosedXML.Excel;

namespace Excel
{
    [ProgId("Excel.Application")]
    public class Application
    {
        internal readonly Form Window = new Form { Text = "Microsoft Excel", Width = 800, Height = 600 };
        internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };

        public Application()
        {
            Window.Controls.Add(Tabs);
            Workbooks = new Workbooks(this);
        }

        public bool Visible { get { return Window.Visible; } set { Window.Visible = value; } }
        public Workbooks Workbooks { get; }
        // The sheets of the active workbook, i.e. the one opened last.
        public Sheets Worksheets => Workbooks.Active?.Worksheets;
        // COM names are case-insensitive; dlgBalance spells this one so.
        public Sheets WorkSheets => Worksheets;
    }

    public class Workbooks
    {
        private readonly Application m_App;
        internal Workbook Active;

        internal Workbooks(Application app) { m_App = app; }

        public Workbook Open(string Filename)
        {
            Active = new Workbook(Filename);
            m_App.Window.Text = "Microsoft Excel - " + Path.GetFileName(Filename);
            foreach (Worksheet ws in Active.Worksheets) m_App.Tabs.TabPages.Add(ws.Page);
            return Active;
        }
    }

    public class Workbook
    {
        public Workbook(string file)
        {
            if (Path.GetExtension(file).ToLower() == ".xlsx")
            {
                using (XLWorkbook wb = new XLWorkbook(file))
                    foreach (IXLWorksheet s in wb.Worksheets)
                    {
                        Worksheet ws = Worksheets.Add(s.Name);
                        foreach (IXLCell c in s.CellsUsed()) ws.Set(c.Address.RowNumber, c.Address.ColumnNumber, c.GetFormattedString());
                    }
                return;
            }
            Worksheet sylk = Worksheets.Add(Path.GetFileNameWithoutExtension(file));
            int row = 0, col = 0;
            foreach (string line in File.ReadAllLines(file, Encoding.Default))
            {
                if (!line.StartsWith("C;")) continue;
                foreach (string f in line.Split(';'))
                {
                    if (f.StartsWith("Y")) int.TryParse(f.Substring(1), out row);
                    else if (f.StartsWith("X")) int.TryParse(f.Substring(1), out col);
                    else if (f.StartsWith("K")) sylk.Set(row, col, f.Substring(1).Trim('"'));
                }
            }
        }

        public Sheets Worksheets { get; } = new Sheets();
    }

    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> m_Sheets = new List<Worksheet>();

        internal Worksheet Add(string name)
        {
            Worksheet ws = new Worksheet(name);
            m_Sheets.Add(ws);
            return ws;
        }

        // 1-based like Excel's collections.
        public Worksheet this[int index] => m_Sheets[index - 1];
        public int Count => m_Sheets.Count;
        public IEnumerator GetEnumerator() => m_Sheets.GetEnumerator();
    }

    public class Worksheet
    {
        internal readonly TabPage Page;
        private readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        internal Worksheet(string name)
        {
            Page = new TabPage(name);
            Page.Controls.Add(m_Grid);
            Columns = new Range(m_Grid);
        }

        public string Name => Page.Text;
        public Range Columns { get; }

        internal void Set(int row, int col, string value)
        {
            while (m_Grid.ColumnCount < col) m_Grid.Columns.Add("C" + m_Grid.ColumnCount, ((char)('A' + m_Grid.ColumnCount)).ToString());
            while (m_Grid.RowCount < row) m_Grid.Rows.Add();
            m_Grid[col - 1, row - 1].Value = value;
        }
    }

    public class Range
    {
        private readonly DataGridView m_Grid;

        internal Range(DataGridView grid) { m_Grid = grid; }

        public object AutoFit()
        {
            m_Grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            return true;
        }
    }
}
