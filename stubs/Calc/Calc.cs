// Stand-in for OpenOffice / LibreOffice Calc reached through its UNO automation bridge (COM
// "com.sun.star.ServiceManager", called late-bound; found by Microsoft.VisualBasic.Interaction.CreateObject
// through its ProgId): only the members the project calls. The service manager makes the Desktop, whose
// loadComponentFromURL("private:factory/scalc") opens a new spreadsheet document in a Calc window
// (three sheets, as a new OpenOffice document); each sheet is a grid on a tab. Cells keep their string or
// value and the properties set on them (HoriJustify, CharHeight, CharWeight: the grid's cell style),
// columns with OptimalWidth fit their contents, the controller's splitAtPosition freezes the rows and
// columns above / left of the pixel position. The document stays in its window, unsaved, as in Calc.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace StandIn.Calc
{
    [ProgId("com.sun.star.ServiceManager")]
    public class ServiceManager
    {
        // Unknown services give null, as UNO's createInstance does.
        public object createInstance(string ServiceSpecifier)
        {
            return ServiceSpecifier == "com.sun.star.frame.Desktop" ? new Desktop() : null;
        }
    }

    public class Desktop
    {
        private static int s_Untitled;

        public SpreadsheetDocument loadComponentFromURL(string URL, string TargetFrameName, int SearchFlags, object[] Arguments)
        {
            if (URL != "private:factory/scalc") throw new ArgumentException("loadComponentFromURL: " + URL + " is not known here");
            return new SpreadsheetDocument("Unbenannt " + ++s_Untitled);
        }
    }

    public class SpreadsheetDocument
    {
        internal readonly Form Window;
        internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly Spreadsheets m_Sheets;

        internal SpreadsheetDocument(string title)
        {
            Window = new Form { Text = title + " - OpenOffice Calc", Width = 800, Height = 600 };
            Window.Controls.Add(Tabs);
            m_Sheets = new Spreadsheets(this);
            for (int i = 1; i <= 3; i++) m_Sheets.insertNewByName("Tabelle" + i, (short)(i - 1));
            Window.Show();
        }

        public Spreadsheets getSheets() { return m_Sheets; }
        public Controller getCurrentController() { return new Controller(this); }
    }

    public class Spreadsheets
    {
        private readonly SpreadsheetDocument m_Doc;

        internal Spreadsheets(SpreadsheetDocument doc) { m_Doc = doc; }

        private IEnumerable<Spreadsheet> All => m_Doc.Tabs.TabPages.Cast<TabPage>().Select(p => (Spreadsheet)p.Tag);

        internal void insertNewByName(string Name, short Position)
        {
            if (hasByName(Name)) throw new ArgumentException("a sheet " + Name + " exists");
            m_Doc.Tabs.TabPages.Insert(Position, new Spreadsheet(Name).Page);
        }
        public bool hasByName(string Name) { return All.Any(s => s.getName() == Name); }
        public Spreadsheet getByName(string Name) { return All.Single(s => s.getName() == Name); }
        public Spreadsheet getByIndex(int Index) { return All.ElementAt(Index); }
        public object[] getElementNames() { return All.Select(s => (object)s.getName()).ToArray(); }
        public void removeByName(string Name) { m_Doc.Tabs.TabPages.Remove(getByName(Name).Page); }
    }

    public class Spreadsheet
    {
        internal readonly TabPage Page;
        internal readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        internal Spreadsheet(string name)
        {
            Page = new TabPage(name) { Tag = this };
            Page.Controls.Add(Grid);
        }

        internal string getName() { return Page.Text; }
        public void setName(string aName) { Page.Text = aName; }

        // Column, row, 0-based.
        public Cell getCellByPosition(int nColumn, int nRow)
        {
            Grow(nColumn + 1, nRow + 1);
            return new Cell(Grid[nColumn, nRow]);
        }
        public CellRange getCellRangeByPosition(int nLeft, int nTop, int nRight, int nBottom) { return new CellRange(this, nLeft, nRight); }
        // The sheet's columns (Calc has 1024).
        public TableColumns getColumns() { return new TableColumns(this, 0, 1023); }

        internal void Grow(int cols, int rows)
        {
            while (Grid.ColumnCount < cols) Grid.Columns.Add("C" + Grid.ColumnCount, Name(Grid.ColumnCount));
            while (Grid.RowCount < rows) Grid.Rows.Add();
        }

        private static string Name(int col) { return col >= 26 ? Name(col / 26 - 1) + (char)('A' + col % 26) : ((char)('A' + col)).ToString(); }
    }

    public class CellRange
    {
        private readonly Spreadsheet m_Sheet;
        private readonly int m_Left, m_Right;

        internal CellRange(Spreadsheet sheet, int left, int right) { m_Sheet = sheet; m_Left = left; m_Right = right; }

        public TableColumns getColumns() { return new TableColumns(m_Sheet, m_Left, m_Right); }
    }

    public class Cell
    {
        private readonly DataGridViewCell m_Cell;

        internal Cell(DataGridViewCell cell) { m_Cell = cell; }

        public void setString(string aString) { m_Cell.Value = aString; }
        public void setValue(double nValue) { m_Cell.Value = nValue; }

        // CellHoriJustify: 1 LEFT, 2 CENTER, 3 RIGHT, others STANDARD.
        public int HoriJustify
        {
            set
            {
                m_Cell.Style.Alignment = value == 1 ? DataGridViewContentAlignment.MiddleLeft : value == 2 ? DataGridViewContentAlignment.MiddleCenter
                    : value == 3 ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.NotSet;
            }
        }
        // Points.
        public double CharHeight { set { m_Cell.Style.Font = new Font(Font.FontFamily, (float)value, Font.Style); } }
        // FontWeight: 150 BOLD, 100 NORMAL.
        public double CharWeight { set { m_Cell.Style.Font = new Font(Font, value > 100 ? Font.Style | FontStyle.Bold : Font.Style & ~FontStyle.Bold); } }

        private Font Font => m_Cell.Style.Font ?? m_Cell.InheritedStyle.Font;
    }

    public class TableColumns
    {
        private readonly Spreadsheet m_Sheet;
        private readonly int m_First, m_Last;

        internal TableColumns(Spreadsheet sheet, int first, int last) { m_Sheet = sheet; m_First = first; m_Last = last; }

        public int getCount() { return m_Last - m_First + 1; }
        public TableColumn getByIndex(int Index) { return new TableColumn(m_Sheet, m_First + Index); }
    }

    public class TableColumn
    {
        private readonly Spreadsheet m_Sheet;
        private readonly int m_Col;

        internal TableColumn(Spreadsheet sheet, int col) { m_Sheet = sheet; m_Col = col; }

        // True fits the column to its contents (a column with nothing written stays as it is).
        public bool OptimalWidth
        {
            set { if (value && m_Col < m_Sheet.Grid.ColumnCount) m_Sheet.Grid.AutoResizeColumn(m_Col, DataGridViewAutoSizeColumnMode.AllCells); }
        }
    }

    public class Controller
    {
        private readonly SpreadsheetDocument m_Doc;

        internal Controller(SpreadsheetDocument doc) { m_Doc = doc; }

        // Splits the view of the sheet on show at the pixel position (from the first cell): the rows above
        // nPixelY and the columns left of nPixelX stay put (frozen).
        public void splitAtPosition(int nPixelX, int nPixelY)
        {
            DataGridView g = ((Spreadsheet)m_Doc.Tabs.SelectedTab.Tag).Grid;
            int y = 0, x = 0;
            foreach (DataGridViewRow r in g.Rows) if ((y += r.Height) <= nPixelY) r.Frozen = true;
            foreach (DataGridViewColumn c in g.Columns) if ((x += c.Width) <= nPixelX) c.Frozen = true;
        }
    }
}
