/*
 * Shows a dialog that lists every .dwg file found in the folders of the semicolon-separated
 * support path and lets the user pick one, with a grid of twelve drawing previews beside the list.
 * On load it builds the columns and rows, sorts by name, re-selects any name preset through
 * SelectedFile, then fills the previews starting at the selected row. Selecting a row, clicking a
 * preview or moving the scroll bar refills or reframes the previews, and m_CurrentPreview tracks
 * the single preview drawn with a border. Double-clicking a row or a preview stores the file name
 * and closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using HPControls;
using SCStandard;
namespace SCDialogs
{
	public class dlgBlockSearch : Form
	{
		/// <summary>
		/// The preview currently drawn with a FixedSingle border; every handler that frames another
		/// preview first resets this one to None.
		/// </summary>
		private HPDWGPreview m_CurrentPreview;
		/// <summary>
		/// Holds a bare file name without folder, usually still carrying its .dwg extension as
		/// taken from the list or a preview.
		/// </summary>
		private string m_SelectedFile;
		public string SelectedFile
		{
			get
			{
				// Trims the extension in the field itself, e.g. "Door.dwg" becomes "Door", so
				// later reads see the trimmed name; a null field yields an empty string.
				if (m_SelectedFile != null && m_SelectedFile.ToUpper().EndsWith(".DWG"))
				{
					m_SelectedFile = m_SelectedFile.Substring(0, m_SelectedFile.Length - 4);
				}
				return m_SelectedFile ?? string.Empty;
			}
			set
			{
				m_SelectedFile = value;
				// FindItemWithText matches a row whose text begins with the value, so "Door" finds
				// "Door.dwg"; before Load the list is empty, which is why Load applies the name
				// again.
				ListViewItem listViewItem = listViewBlocks.FindItemWithText(value);
				if (listViewItem != null)
				{
					listViewItem.Selected = true;
					listViewItem.EnsureVisible();
				}
			}
		}
		private ListViewColumnSorter lvColumnSorter;
		private Button buttonCancel;
		private ToolTip toolTip1;
		private Button buttonOK;
		private ListView listViewBlocks;
		private Panel panel1;
		private HPDWGPreview hpdwgPreview1;
		private Panel panel3;
		private HPDWGPreview hpdwgPreview3;
		private Panel panel5;
		private HPDWGPreview hpdwgPreview5;
		private Panel panel2;
		private HPDWGPreview hpdwgPreview2;
		private Panel panel8;
		private HPDWGPreview hpdwgPreview8;
		private Panel panel4;
		private HPDWGPreview hpdwgPreview4;
		private Panel panel11;
		private HPDWGPreview hpdwgPreview11;
		private Panel panel7;
		private HPDWGPreview hpdwgPreview7;
		private Panel panel10;
		private HPDWGPreview hpdwgPreview10;
		private Panel panel6;
		private HPDWGPreview hpdwgPreview6;
		private Panel panel9;
		private HPDWGPreview hpdwgPreview9;
		private Panel panel12;
		private HPDWGPreview hpdwgPreview12;
		private VScrollBar vScrollBar1;
		private GroupBox groupBoxPreview;
		private IContainer components = null;
		public dlgBlockSearch()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// The order matters: rows must exist before the scroll bar range is taken from their count
		/// and before sorting, and the previews are filled last from whichever row ends up
		/// selected.
		/// </summary>
		private void dlgBlockSearch_Load(object sender, EventArgs e)
		{
			this.CreateListViewColumns();
			this.CreateListViewItems();
			this.InitScrollBar();
			this.lvColumnSorter = new ListViewColumnSorter();
			this.listViewBlocks.ListViewItemSorter = this.lvColumnSorter;
			this.lvColumnSorter.SortColumn = 0;
			this.lvColumnSorter.Order = SortOrder.Ascending;
			this.listViewBlocks.Sort();
			// A name given before the dialog opened is selected now that the list is filled.
			if (m_SelectedFile != null) this.SelectedFile = m_SelectedFile;
			this.UpdatePreviews();
		}
		private void CreateListViewColumns()
		{
			ColumnHeader columnHeader = new ColumnHeader();
			columnHeader.Text = "Name";
			columnHeader.Width = 150;
			this.listViewBlocks.Columns.Add(columnHeader);
			columnHeader = new ColumnHeader();
			columnHeader.Text = "Verzeichnis";
			// The folder column takes whatever width of the list remains after the 150-pixel name
			// column.
			columnHeader.Width = this.listViewBlocks.Width - 150;
			this.listViewBlocks.Columns.Add(columnHeader);
		}
		private void CreateListViewItems()
		{
			// Folders that do not exist are skipped; a file name present in two folders gives two
			// rows, told apart only by the folder column.
			string supportPath = SCStd.GetSupportPath();
			string[] array = supportPath.Split(new char[]
			{
				';'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				if (Directory.Exists(text))
				{
					string[] files = Directory.GetFiles(text, "*.dwg");
					for (int j = 0; j < files.Length; j++)
					{
						string text2 = files[j];
						string text3 = Path.GetFileName(text2);
						ListViewItem listViewItem = new ListViewItem(text3);
						listViewItem.SubItems.Add(text);
						this.listViewBlocks.Items.Add(listViewItem);
					}
				}
			}
		}
		private void InitScrollBar()
		{
			this.vScrollBar1.Minimum = 0;
			// The scroll value serves directly as the list index of the row shown in the first
			// preview.
			this.vScrollBar1.Maximum = this.listViewBlocks.Items.Count;
			this.vScrollBar1.LargeChange = 12;
			this.vScrollBar1.SmallChange = 3;
		}
		private void listViewBlocks_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.listViewBlocks.SelectedItems.Count > 0)
				{
					bool flag = false;
					// The full path is rebuilt from the folder column plus the name column.
					string text = Path.Combine(this.listViewBlocks.SelectedItems[0].SubItems[1].Text, this.listViewBlocks.SelectedItems[0].Text);
					m_SelectedFile = this.listViewBlocks.SelectedItems[0].Text;
					// Checks panels 2 to 12 for the selected file; if it is already shown there,
					// that preview is only framed and nothing is reloaded.
					for (int i = 1; i < 12; i++)
					{
						Panel panel = (Panel)this.groupBoxPreview.Controls["panel" + (i + 1).ToString()];
						HPDWGPreview hPDWGPreview = (HPDWGPreview)panel.Controls["hpdwgPreview" + (i + 1).ToString()];
						if (hPDWGPreview.FileName != null && hPDWGPreview.FileName.ToUpper() == text.ToUpper())
						{
							if (this.m_CurrentPreview != null)
							{
								this.m_CurrentPreview.BorderStyle = BorderStyle.None;
							}
							hPDWGPreview.BorderStyle = BorderStyle.FixedSingle;
							this.m_CurrentPreview = hPDWGPreview;
							flag = true;
							break;
						}
					}
					// Otherwise panel 1 gets the selected file and panels 2 to 12 the next eleven
					// rows, e.g. selected row 5 fills panels with rows 5 to 16. Near the end of
					// the list the index passes the last row, the exception ends the loop in the
					// catch, and later panels keep their old drawing.
					if (!flag)
					{
						if (File.Exists(text))
						{
							this.hpdwgPreview1.FileName = text;
							if (this.m_CurrentPreview != null)
							{
								this.m_CurrentPreview.BorderStyle = BorderStyle.None;
							}
							this.hpdwgPreview1.BorderStyle = BorderStyle.FixedSingle;
							this.m_CurrentPreview = this.hpdwgPreview1;
						}
						int index = this.listViewBlocks.SelectedIndices[0];
						for (int j = 1; j < 12; j++)
						{
							ListViewItem listViewItem = this.listViewBlocks.Items[index + j];
							if (listViewItem != null)
							{
								Panel panel = (Panel)this.groupBoxPreview.Controls["panel" + (j + 1).ToString()];
								HPDWGPreview hPDWGPreview = (HPDWGPreview)panel.Controls["hpdwgPreview" + (j + 1).ToString()];
								text = Path.Combine(listViewItem.SubItems[1].Text, listViewItem.Text);
								if (File.Exists(text))
								{
									hPDWGPreview.FileName = text;
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		private void buttonOK_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			base.Close();
		}
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}
		/// <summary>
		/// Selecting the row here raises SelectedIndexChanged, which may refill the panels;
		/// afterwards the clicked preview is framed regardless.
		/// </summary>
		private void hpdwgPreview_Click(object sender, EventArgs e)
		{
			HPDWGPreview hPDWGPreview = (HPDWGPreview)sender;
			string fileName = hPDWGPreview.FileName;
			if (fileName == null)
			{
				return;
			}
			string value = Path.GetFileName(fileName);
			// Keeps only the text after the last backslash, giving the name as it appears in the
			// list.
			if (fileName.Contains("\\"))
			{
				value = fileName.Substring(fileName.LastIndexOf("\\") + 1);
			}
			ListViewItem listViewItem = this.listViewBlocks.FindItemWithText(value);
			if (listViewItem != null)
			{
				listViewItem.Selected = true;
				listViewItem.EnsureVisible();
			}
			if (this.m_CurrentPreview != null)
			{
				this.m_CurrentPreview.BorderStyle = BorderStyle.None;
			}
			hPDWGPreview.BorderStyle = BorderStyle.FixedSingle;
			this.m_CurrentPreview = hPDWGPreview;
		}
		/// <summary>
		/// With an empty list Items[0] throws and the catch leaves every preview blank.
		/// </summary>
		private void UpdatePreviews()
		{
			try
			{
				if (this.listViewBlocks.SelectedItems.Count == 0)
				{
					this.listViewBlocks.Items[0].Selected = true;
				}
				int num = this.listViewBlocks.SelectedIndices[0];
				// Panel i shows row num + i - 1, e.g. with row 3 selected panel 1 shows row 3 and
				// panel 12 shows row 14.
				for (int i = 1; i < 13; i++)
				{
					ListViewItem listViewItem = this.listViewBlocks.Items[num + i - 1];
					if (listViewItem != null)
					{
						Panel panel = (Panel)this.groupBoxPreview.Controls["panel" + i.ToString()];
						HPDWGPreview hPDWGPreview = (HPDWGPreview)panel.Controls["hpdwgPreview" + i.ToString()];
						string text = Path.Combine(listViewItem.SubItems[1].Text, listViewItem.Text);
						if (File.Exists(text))
						{
							hPDWGPreview.FileName = text;
						}
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Stores the name with its extension; SelectedFile strips it when read.
		/// </summary>
		private void hpdwgPreview_DoubleClick(object sender, EventArgs e)
		{
			HPDWGPreview hPDWGPreview = (HPDWGPreview)sender;
			string fileName = hPDWGPreview.FileName;
			if (fileName == null)
			{
				return;
			}
			string selectedFile = Path.GetFileName(fileName);
			if (fileName.Contains("\\"))
			{
				selectedFile = fileName.Substring(fileName.LastIndexOf("\\") + 1);
			}
			this.m_SelectedFile = selectedFile;
			this.buttonOK_Click(sender, e);
		}
		private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{
				// The scroll bar moves its Value only after this event, so the new position comes from
				// the event.
				int value = e.NewValue;
				for (int i = 1; i < 13; i++)
				{
					// With NewValue 10 the panels show rows 10 to 21; the list selection is not
					// changed, and the frame is cleared because the framed drawing may have
					// scrolled away.
					ListViewItem listViewItem = this.listViewBlocks.Items[i + value - 1];
					if (listViewItem != null)
					{
						Panel panel = (Panel)this.groupBoxPreview.Controls["panel" + i.ToString()];
						HPDWGPreview hPDWGPreview = (HPDWGPreview)panel.Controls["hpdwgPreview" + i.ToString()];
						string text = Path.Combine(listViewItem.SubItems[1].Text, listViewItem.Text);
						if (File.Exists(text))
						{
							hPDWGPreview.FileName = text;
						}
					}
				}
				if (this.m_CurrentPreview != null)
				{
					this.m_CurrentPreview.BorderStyle = BorderStyle.None;
				}
			}
			catch
			{
			}
		}
		private void listViewBlocks_DoubleClick(object sender, EventArgs e)
		{
			string selectedFile = this.listViewBlocks.SelectedItems[0].Text;
			this.m_SelectedFile = selectedFile;
			this.buttonOK_Click(sender, e);
		}
		/// <summary>
		/// Clicking the sorted column flips its order; clicking another column sorts it ascending.
		/// </summary>
		private void listViewBlocks_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column == this.lvColumnSorter.SortColumn)
			{
				if (this.lvColumnSorter.Order == SortOrder.Ascending)
				{
					this.lvColumnSorter.Order = SortOrder.Descending;
				}
				else
				{
					this.lvColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				this.lvColumnSorter.SortColumn = e.Column;
				this.lvColumnSorter.Order = SortOrder.Ascending;
			}
			this.listViewBlocks.Sort();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Lays out panels 1 to 12 in three columns and four rows, numbered left to right then
		/// downward; the handlers look panels and previews up by the names "panelN" and
		/// "hpdwgPreviewN", so those names must stay in step with the numbering.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(dlgBlockSearch));
			this.buttonCancel = new Button();
			this.buttonOK = new Button();
			this.toolTip1 = new ToolTip(this.components);
			this.listViewBlocks = new ListView();
			this.panel1 = new Panel();
			this.hpdwgPreview1 = new HPDWGPreview();
			this.panel3 = new Panel();
			this.hpdwgPreview3 = new HPDWGPreview();
			this.panel5 = new Panel();
			this.hpdwgPreview5 = new HPDWGPreview();
			this.panel2 = new Panel();
			this.hpdwgPreview2 = new HPDWGPreview();
			this.panel8 = new Panel();
			this.hpdwgPreview8 = new HPDWGPreview();
			this.panel4 = new Panel();
			this.hpdwgPreview4 = new HPDWGPreview();
			this.panel11 = new Panel();
			this.hpdwgPreview11 = new HPDWGPreview();
			this.panel7 = new Panel();
			this.hpdwgPreview7 = new HPDWGPreview();
			this.panel10 = new Panel();
			this.hpdwgPreview10 = new HPDWGPreview();
			this.panel6 = new Panel();
			this.hpdwgPreview6 = new HPDWGPreview();
			this.panel9 = new Panel();
			this.hpdwgPreview9 = new HPDWGPreview();
			this.panel12 = new Panel();
			this.hpdwgPreview12 = new HPDWGPreview();
			this.vScrollBar1 = new VScrollBar();
			this.groupBoxPreview = new GroupBox();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel8.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel11.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel10.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel9.SuspendLayout();
			this.panel12.SuspendLayout();
			this.groupBoxPreview.SuspendLayout();
			base.SuspendLayout();
			this.buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonCancel.Location = new Point(670, 406);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(94, 26);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Abbrechen";
			this.toolTip1.SetToolTip(this.buttonCancel, "Dialog abbrechen");
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			this.buttonOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonOK.Location = new Point(559, 406);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(95, 26);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "&OK";
			this.toolTip1.SetToolTip(this.buttonOK, "Auswahl übernehmen");
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.listViewBlocks.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.listViewBlocks.HideSelection = false;
			this.listViewBlocks.Location = new Point(12, 12);
			this.listViewBlocks.MultiSelect = false;
			this.listViewBlocks.Name = "listViewBlocks";
			this.listViewBlocks.Size = new Size(307, 373);
			this.listViewBlocks.TabIndex = 0;
			this.toolTip1.SetToolTip(this.listViewBlocks, "Liste aller Blöcke im Supportpfad");
			this.listViewBlocks.UseCompatibleStateImageBehavior = false;
			this.listViewBlocks.View = View.Details;
			this.listViewBlocks.ColumnClick += new ColumnClickEventHandler(this.listViewBlocks_ColumnClick);
			this.listViewBlocks.SelectedIndexChanged += new EventHandler(this.listViewBlocks_SelectedIndexChanged);
			this.listViewBlocks.DoubleClick += new EventHandler(this.listViewBlocks_DoubleClick);
			this.panel1.BackColor = SystemColors.Control;
			this.panel1.Controls.Add(this.hpdwgPreview1);
			this.panel1.Location = new Point(6, 19);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(124, 68);
			this.panel1.TabIndex = 0;
			this.hpdwgPreview1._Size = new Size(120, 64);
			this.hpdwgPreview1.FileName = null;
			this.hpdwgPreview1.Location = new Point(2, 2);
			this.hpdwgPreview1.Name = "hpdwgPreview1";
			this.hpdwgPreview1.Size = new Size(120, 64);
			this.hpdwgPreview1.StretchBitmap = false;
			this.hpdwgPreview1.TabIndex = 0;
			this.hpdwgPreview1.TabStop = false;
			this.hpdwgPreview1.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview1.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel3.Controls.Add(this.hpdwgPreview3);
			this.panel3.Location = new Point(280, 19);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(124, 68);
			this.panel3.TabIndex = 1;
			this.hpdwgPreview3._Size = new Size(122, 66);
			this.hpdwgPreview3.FileName = null;
			this.hpdwgPreview3.Location = new Point(1, 1);
			this.hpdwgPreview3.Name = "hpdwgPreview3";
			this.hpdwgPreview3.Size = new Size(122, 66);
			this.hpdwgPreview3.StretchBitmap = false;
			this.hpdwgPreview3.TabIndex = 0;
			this.hpdwgPreview3.TabStop = false;
			this.hpdwgPreview3.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview3.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel5.Controls.Add(this.hpdwgPreview5);
			this.panel5.Location = new Point(143, 113);
			this.panel5.Name = "panel5";
			this.panel5.Size = new Size(124, 68);
			this.panel5.TabIndex = 3;
			this.hpdwgPreview5._Size = new Size(122, 66);
			this.hpdwgPreview5.FileName = null;
			this.hpdwgPreview5.Location = new Point(1, 1);
			this.hpdwgPreview5.Name = "hpdwgPreview5";
			this.hpdwgPreview5.Size = new Size(122, 66);
			this.hpdwgPreview5.StretchBitmap = false;
			this.hpdwgPreview5.TabIndex = 0;
			this.hpdwgPreview5.TabStop = false;
			this.hpdwgPreview5.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview5.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel2.Controls.Add(this.hpdwgPreview2);
			this.panel2.Location = new Point(143, 19);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(124, 68);
			this.panel2.TabIndex = 1;
			this.hpdwgPreview2._Size = new Size(122, 66);
			this.hpdwgPreview2.FileName = null;
			this.hpdwgPreview2.Location = new Point(1, 1);
			this.hpdwgPreview2.Name = "hpdwgPreview2";
			this.hpdwgPreview2.Size = new Size(122, 66);
			this.hpdwgPreview2.StretchBitmap = false;
			this.hpdwgPreview2.TabIndex = 0;
			this.hpdwgPreview2.TabStop = false;
			this.hpdwgPreview2.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview2.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel8.Controls.Add(this.hpdwgPreview8);
			this.panel8.Location = new Point(143, 205);
			this.panel8.Name = "panel8";
			this.panel8.Size = new Size(124, 68);
			this.panel8.TabIndex = 3;
			this.hpdwgPreview8._Size = new Size(122, 66);
			this.hpdwgPreview8.FileName = null;
			this.hpdwgPreview8.Location = new Point(1, 1);
			this.hpdwgPreview8.Name = "hpdwgPreview8";
			this.hpdwgPreview8.Size = new Size(122, 66);
			this.hpdwgPreview8.StretchBitmap = false;
			this.hpdwgPreview8.TabIndex = 0;
			this.hpdwgPreview8.TabStop = false;
			this.hpdwgPreview8.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview8.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel4.Controls.Add(this.hpdwgPreview4);
			this.panel4.Location = new Point(6, 113);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(124, 68);
			this.panel4.TabIndex = 4;
			this.hpdwgPreview4._Size = new Size(122, 66);
			this.hpdwgPreview4.FileName = null;
			this.hpdwgPreview4.Location = new Point(1, 1);
			this.hpdwgPreview4.Name = "hpdwgPreview4";
			this.hpdwgPreview4.Size = new Size(122, 66);
			this.hpdwgPreview4.StretchBitmap = false;
			this.hpdwgPreview4.TabIndex = 0;
			this.hpdwgPreview4.TabStop = false;
			this.hpdwgPreview4.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview4.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel11.Controls.Add(this.hpdwgPreview11);
			this.panel11.Location = new Point(143, 298);
			this.panel11.Name = "panel11";
			this.panel11.Size = new Size(124, 68);
			this.panel11.TabIndex = 3;
			this.hpdwgPreview11._Size = new Size(122, 66);
			this.hpdwgPreview11.FileName = null;
			this.hpdwgPreview11.Location = new Point(1, 1);
			this.hpdwgPreview11.Name = "hpdwgPreview11";
			this.hpdwgPreview11.Size = new Size(122, 66);
			this.hpdwgPreview11.StretchBitmap = false;
			this.hpdwgPreview11.TabIndex = 0;
			this.hpdwgPreview11.TabStop = false;
			this.hpdwgPreview11.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview11.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel7.Controls.Add(this.hpdwgPreview7);
			this.panel7.Location = new Point(6, 205);
			this.panel7.Name = "panel7";
			this.panel7.Size = new Size(124, 68);
			this.panel7.TabIndex = 4;
			this.hpdwgPreview7._Size = new Size(122, 66);
			this.hpdwgPreview7.FileName = null;
			this.hpdwgPreview7.Location = new Point(1, 1);
			this.hpdwgPreview7.Name = "hpdwgPreview7";
			this.hpdwgPreview7.Size = new Size(122, 66);
			this.hpdwgPreview7.StretchBitmap = false;
			this.hpdwgPreview7.TabIndex = 0;
			this.hpdwgPreview7.TabStop = false;
			this.hpdwgPreview7.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview7.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel10.Controls.Add(this.hpdwgPreview10);
			this.panel10.Location = new Point(6, 298);
			this.panel10.Name = "panel10";
			this.panel10.Size = new Size(124, 68);
			this.panel10.TabIndex = 4;
			this.hpdwgPreview10._Size = new Size(122, 66);
			this.hpdwgPreview10.FileName = null;
			this.hpdwgPreview10.Location = new Point(1, 1);
			this.hpdwgPreview10.Name = "hpdwgPreview10";
			this.hpdwgPreview10.Size = new Size(122, 66);
			this.hpdwgPreview10.StretchBitmap = false;
			this.hpdwgPreview10.TabIndex = 0;
			this.hpdwgPreview10.TabStop = false;
			this.hpdwgPreview10.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview10.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel6.Controls.Add(this.hpdwgPreview6);
			this.panel6.Location = new Point(280, 113);
			this.panel6.Name = "panel6";
			this.panel6.Size = new Size(124, 68);
			this.panel6.TabIndex = 2;
			this.hpdwgPreview6._Size = new Size(122, 66);
			this.hpdwgPreview6.FileName = null;
			this.hpdwgPreview6.Location = new Point(1, 1);
			this.hpdwgPreview6.Name = "hpdwgPreview6";
			this.hpdwgPreview6.Size = new Size(122, 66);
			this.hpdwgPreview6.StretchBitmap = false;
			this.hpdwgPreview6.TabIndex = 0;
			this.hpdwgPreview6.TabStop = false;
			this.hpdwgPreview6.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview6.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel9.Controls.Add(this.hpdwgPreview9);
			this.panel9.Location = new Point(280, 205);
			this.panel9.Name = "panel9";
			this.panel9.Size = new Size(124, 68);
			this.panel9.TabIndex = 2;
			this.hpdwgPreview9._Size = new Size(122, 66);
			this.hpdwgPreview9.FileName = null;
			this.hpdwgPreview9.Location = new Point(1, 1);
			this.hpdwgPreview9.Name = "hpdwgPreview9";
			this.hpdwgPreview9.Size = new Size(122, 66);
			this.hpdwgPreview9.StretchBitmap = false;
			this.hpdwgPreview9.TabIndex = 0;
			this.hpdwgPreview9.TabStop = false;
			this.hpdwgPreview9.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview9.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.panel12.Controls.Add(this.hpdwgPreview12);
			this.panel12.Location = new Point(280, 298);
			this.panel12.Name = "panel12";
			this.panel12.Size = new Size(124, 68);
			this.panel12.TabIndex = 2;
			this.hpdwgPreview12._Size = new Size(122, 66);
			this.hpdwgPreview12.FileName = null;
			this.hpdwgPreview12.Location = new Point(1, 1);
			this.hpdwgPreview12.Name = "hpdwgPreview12";
			this.hpdwgPreview12.Size = new Size(122, 66);
			this.hpdwgPreview12.StretchBitmap = false;
			this.hpdwgPreview12.TabIndex = 0;
			this.hpdwgPreview12.TabStop = false;
			this.hpdwgPreview12.Click += new EventHandler(this.hpdwgPreview_Click);
			this.hpdwgPreview12.DoubleClick += new EventHandler(this.hpdwgPreview_DoubleClick);
			this.vScrollBar1.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.vScrollBar1.Location = new Point(421, 21);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new Size(17, 344);
			this.vScrollBar1.TabIndex = 0;
			this.vScrollBar1.Scroll += new ScrollEventHandler(this.vScrollBar1_Scroll);
			this.groupBoxPreview.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.groupBoxPreview.Controls.Add(this.vScrollBar1);
			this.groupBoxPreview.Controls.Add(this.panel12);
			this.groupBoxPreview.Controls.Add(this.panel9);
			this.groupBoxPreview.Controls.Add(this.panel6);
			this.groupBoxPreview.Controls.Add(this.panel10);
			this.groupBoxPreview.Controls.Add(this.panel7);
			this.groupBoxPreview.Controls.Add(this.panel11);
			this.groupBoxPreview.Controls.Add(this.panel4);
			this.groupBoxPreview.Controls.Add(this.panel8);
			this.groupBoxPreview.Controls.Add(this.panel2);
			this.groupBoxPreview.Controls.Add(this.panel5);
			this.groupBoxPreview.Controls.Add(this.panel3);
			this.groupBoxPreview.Controls.Add(this.panel1);
			this.groupBoxPreview.Location = new Point(325, 12);
			this.groupBoxPreview.Name = "groupBoxPreview";
			this.groupBoxPreview.Size = new Size(439, 373);
			this.groupBoxPreview.TabIndex = 1;
			this.groupBoxPreview.TabStop = false;
			this.groupBoxPreview.Text = "Voransicht";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(776, 444);
			base.Controls.Add(this.groupBoxPreview);
			base.Controls.Add(this.listViewBlocks);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonOK);
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "dlgBlockSearch";
			this.Text = "Datei für Block wählen...";
			base.Load += new EventHandler(this.dlgBlockSearch_Load);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel11.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel10.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.panel12.ResumeLayout(false);
			this.groupBoxPreview.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
