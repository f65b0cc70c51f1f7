// Stand-in for the Microsoft Excel automation server (COM "Excel.Application", reached late-bound
// through dynamic; found by Microsoft.VisualBasic.Interaction.CreateObject through its ProgId): only
// the members the project calls. Workbooks.Open reads the file (.xlsx through ClosedXML, other files
// as SYLK "C;Y<row>;X<col>;K<value>" records), each sheet becomes a table on a tab of the Excel
// window, Visible shows that window and Columns.AutoFit sizes the sheet's columns to their contents.
// Workbooks.Add makes a new workbook with one sheet (xlWBATWorksheet); Cells.Item(row, col) / Range("A1", "E9")
// give ranges whose Value, HorizontalAlignment and Font (Size, Bold) go into the sheet's grid cells;
// ActiveWindow.SplitRow freezes the rows above the split. The workbook stays in the window, unsaved, as in Excel.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ClosedXML.Excel;

// Not a top-level namespace "Excel": that would hide braraVia.Office.Excel from code that imports braraVia.Office.
namespace StandIn.Excel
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
        // The window of the sheet on show.
        public Window ActiveWindow => new Window(Tabs.SelectedTab?.Tag as Worksheet);
    }

    public class Window
    {
        private readonly Worksheet m_Sheet;

        internal Window(Worksheet sheet) { m_Sheet = sheet; }

        // Rows 1..SplitRow stay above the split: frozen in the grid.
        public int SplitRow
        {
            set { m_Sheet.Grow(value, 1); m_Sheet.Grid.Rows[value - 1].Frozen = true; }
        }
    }

    public class Workbooks
    {
        private readonly Application m_App;
        internal Workbook Active;

        internal Workbooks(Application app) { m_App = app; }

        public Workbook Open(string Filename)
        {
            Active = new Workbook(Filename);
            return Show(Path.GetFileName(Filename));
        }

        // A new workbook; the template xlWBATWorksheet (-4167) gives it one worksheet.
        public Workbook Add(object Template)
        {
            if (!(-4167).Equals(Template)) throw new COMException("Workbooks.Add: template not supported: " + Template);
            Active = new Workbook();
            Active.Worksheets.Add("Tabelle1");
            return Show("Mappe" + ++m_Added);
        }
        private int m_Added;

        private Workbook Show(string name)
        {
            m_App.Window.Text = "Microsoft Excel - " + name;
            foreach (Worksheet ws in Active.Worksheets) m_App.Tabs.TabPages.Add(ws.Page);
            m_App.Tabs.SelectedTab = Active.Worksheets[1].Page;
            return Active;
        }
    }

    public class Workbook
    {
        internal Workbook() { }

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

        // 1-based like Excel's collections (COM: Item).
        public Worksheet this[int index] => m_Sheets[index - 1];
        public int Count => m_Sheets.Count;
        public IEnumerator GetEnumerator() => m_Sheets.GetEnumerator();
    }

    public class Worksheet
    {
        internal readonly TabPage Page;
        internal readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        internal Worksheet(string name)
        {
            Page = new TabPage(name) { Tag = this };
            Page.Controls.Add(Grid);
        }

        public string Name { get { return Page.Text; } set { Page.Text = value; } }
        // All cells of the sheet (Excel's limits).
        public CellRange Cells => new CellRange(this, 1, 1, 1048576, 16384, false);
        public CellRange Columns => Cells.Columns;

        internal void Set(int row, int col, object value)
        {
            Grow(row, col);
            Grid[col - 1, row - 1].Value = value;
        }

        internal void Grow(int row, int col)
        {
            while (Grid.ColumnCount < col) Grid.Columns.Add("C" + Grid.ColumnCount, CellRange.ColumnName(Grid.ColumnCount + 1));
            while (Grid.RowCount < row) Grid.Rows.Add();
        }
    }

    // Excel's Range: the cells Row..LastRow x Col..LastCol of a sheet (1-based); a Columns range counts its items by column.
    public class CellRange
    {
        private readonly Worksheet m_Sheet;
        private readonly int m_Row, m_Col, m_LastRow, m_LastCol;
        private readonly bool m_ByColumn;

        internal CellRange(Worksheet sheet, int row, int col, int lastRow, int lastCol, bool byColumn)
        {
            m_Sheet = sheet; m_Row = row; m_Col = col; m_LastRow = lastRow; m_LastCol = lastCol; m_ByColumn = byColumn;
        }

        // Item(row, col), relative to the range's first cell; Item(n) of a Columns range is its n-th column.
        public CellRange this[int row, int col] => new CellRange(m_Sheet, m_Row + row - 1, m_Col + col - 1, m_Row + row - 1, m_Col + col - 1, false);
        public CellRange this[int index]
        {
            get
            {
                if (!m_ByColumn) throw new COMException("Range.Item(n) is only known for columns here");
                return new CellRange(m_Sheet, m_Row, m_Col + index - 1, m_LastRow, m_Col + index - 1, true);
            }
        }

        // Range("A1", "E9") from the range's sheet.
        public CellRange Range(object Cell1, object Cell2)
        {
            int r1, c1, r2, c2;
            Parse((string)Cell1, out r1, out c1);
            Parse((string)Cell2, out r2, out c2);
            return new CellRange(m_Sheet, r1, c1, r2, c2, false);
        }

        public CellRange Columns => new CellRange(m_Sheet, m_Row, m_Col, m_LastRow, m_LastCol, true);

        public object Value
        {
            set { foreach (DataGridViewCell c in Each()) c.Value = value; }
        }

        // xlLeft, xlRight, xlCenter; others (xlGeneral) as the grid's default.
        public int HorizontalAlignment
        {
            set
            {
                DataGridViewContentAlignment a = value == -4131 ? DataGridViewContentAlignment.MiddleLeft : value == -4152 ? DataGridViewContentAlignment.MiddleRight
                    : value == -4108 ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.NotSet;
                foreach (DataGridViewCell c in Each()) c.Style.Alignment = a;
            }
        }

        public Font Font => new Font(this);

        public object AutoFit()
        {
            for (int col = m_Col; col <= m_LastCol && col <= m_Sheet.Grid.ColumnCount; col++)
                m_Sheet.Grid.AutoResizeColumn(col - 1, DataGridViewAutoSizeColumnMode.AllCells);
            return true;
        }

        // The cells written to: those of a single cell or small range are made, the sheet-wide ones only where they exist.
        internal IEnumerable<DataGridViewCell> Each()
        {
            if (m_LastRow < 1048576 && m_LastCol < 16384) m_Sheet.Grow(m_LastRow, m_LastCol);
            for (int row = m_Row; row <= m_LastRow && row <= m_Sheet.Grid.RowCount; row++)
                for (int col = m_Col; col <= m_LastCol && col <= m_Sheet.Grid.ColumnCount; col++)
                    yield return m_Sheet.Grid[col - 1, row - 1];
        }

        internal static string ColumnName(int col)
        {
            return col > 26 ? ColumnName((col - 1) / 26) + (char)('A' + (col - 1) % 26) : ((char)('A' + col - 1)).ToString();
        }

        private static void Parse(string address, out int row, out int col)
        {
            int i = 0;
            col = 0;
            for (; i < address.Length && char.IsLetter(address[i]); i++) col = col * 26 + char.ToUpper(address[i]) - 'A' + 1;
            row = int.Parse(address.Substring(i));
        }
    }

    // The font of a range's cells: Size and Bold set the grid cells' font.
    public class Font
    {
        private readonly CellRange m_Range;

        internal Font(CellRange range) { m_Range = range; }

        public double Size
        {
            set { foreach (DataGridViewCell c in m_Range.Each()) c.Style.Font = new System.Drawing.Font(Of(c).FontFamily, (float)value, Of(c).Style); }
        }

        public bool Bold
        {
            set { foreach (DataGridViewCell c in m_Range.Each()) c.Style.Font = new System.Drawing.Font(Of(c), value ? Of(c).Style | System.Drawing.FontStyle.Bold : Of(c).Style & ~System.Drawing.FontStyle.Bold); }
        }

        private static System.Drawing.Font Of(DataGridViewCell c) => c.Style.Font ?? c.InheritedStyle.Font;
    }
}
