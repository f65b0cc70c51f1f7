/*
 * Reads balance values for one project and drawing from the project database and shows area, line
 * and point rows in three grids, plus a tree that groups area rows under a selectable balance
 * scheme. The constructor fills the three grids, sets up the export buttons, loads the scheme list
 * into the combo box and then builds the tree; if the list fails to load or is empty, the fourth
 * tab is hidden. The tree keeps the scheme elements that lead to matched area codes and sums each
 * data element's area into all of its ancestors. Copy and print use the grid on the selected tab,
 * while the Excel and OpenOffice/LibreOffice buttons share one temporary XLSX file built from
 * every tab by CreateXLSXFile. The fields m_CurrentScheme, m_IsScheme and m_PrintScheme carry
 * state between these steps.
 */
using ClosedXML.Excel;
using SelveDor;
using Microsoft.Win32;
using SCManagerResources.Properties;
using SCStandard;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgBalance : Form
    {
        #region private Variablen
        /// <summary>
        /// Inserted unquoted into every BILANZWERTE filter string below, next to PROJEKT_ID.
        /// </summary>
        private string m_ProjectID;
        private string m_DrawingID;
        /// <summary>
        /// Starts true in the constructor and turns false when the scheme list throws or has no
        /// rows. It decides whether the tree is built and whether the schema tab is hidden.
        /// </summary>
        private bool m_IsScheme;
        /// <summary>
        /// BILANZ_ID of the scheme whose BILANZDEFINITION rows form the tree. It starts at 0 and is
        /// overwritten from the combo box value by comboBoxScheme_SelectedIndexChanged.
        /// </summary>
        private int m_CurrentScheme;
        /// <summary>
        /// Holds entries of the form "&lt;column char code&gt;-&lt;node text&gt;" from
        /// CreatePrintScheme. It is rebuilt from scratch on each export of the schema tab.
        /// </summary>
        private List<string> m_PrintScheme;
        /// <summary>
        /// Kept so ChkPrintCopyButton can keep the print button hidden on every tab change when the
        /// caller asked for no printing.
        /// </summary>
        private bool m_ShowPrintButton;
        #endregion

        #region Formular- und Initialisierungsfunktionen
        /// <summary>
        /// The grids are filled before the scheme list. m_IsScheme is set true before
        /// FillBalanceCombo because that method may set it false. Selecting an entry inside
        /// FillBalanceCombo raises comboBoxScheme_SelectedIndexChanged, which stores the scheme ID
        /// but skips the tree while no window handle exists, so the tree is built only once, at the
        /// later FillBalanceScheme call.
        /// </summary>
        public dlgBalance(string ProjectID, string DrawingID, bool ShowPrintButton)
        {
            InitializeComponent();
            InitImageList();
            InitTabImages();
            this.m_ProjectID = ProjectID;
            this.m_DrawingID = DrawingID;
            this.FillAreaBalance();
            this.FillLineBalance();
            this.FillPointBalance();
            this.InitExcelButton();
            this.InitOpenOfficeButton();
            this.m_IsScheme = true;
            this.m_CurrentScheme = 0;
            this.m_ShowPrintButton = ShowPrintButton;
            this.buttonPrint.Visible = ShowPrintButton;
            try
            {
                this.FillBalanceCombo();
            }
            catch (Exception ex)
            {
                // Only the schema tab is given up here. The three grids were already filled and
                // stay usable.
                SCStd.WriteSCErrorLog(ex, "Fehler beim Erstellen der Bilanzschemaliste");
                this.m_IsScheme = false;
            }
            if (this.m_IsScheme == true)
            {
                this.FillBalanceScheme();
            }
            if (this.m_IsScheme == false)
            {
                this.tabControlBalance.TabPages[3].Hide();
            }
        }
        /// <summary>
        /// Text und Bild im Excel-Button setzen 
        /// </summary>
        private void InitExcelButton()
        {
            string excelButtonText = SCStd.GetExcelName();
            // An empty name from SCStd.GetExcelName hides the button. Otherwise that name becomes
            // the caption, shown next to the XLS icon.
            if (excelButtonText.Length > 0)
            {
                this.buttonExcel.Text = excelButtonText;
                this.buttonExcel.Image = (Image)SCStd.GetStdIcon("XLS", true).ToBitmap();
            }
            else
            {
                this.buttonExcel.Hide();
            }
        }
        /// <summary>
        /// OpenOffice-Button text und Icon Setzen
        /// </summary>
        private void InitOpenOfficeButton()
        {
            string oooExe = SCStd.GetOpenOfficeExeName();
            if (oooExe.Length > 0)
            {
                // The caption is "LibreOffice" when the executable name contains "Libre"
                // (case-sensitive), otherwise "OpenOffice". buttonOpenOffice_Click reuses this
                // caption in its messages.
                this.buttonOpenOffice.Text = (oooExe.Contains("Libre") ? "LibreOffice" : "OpenOffice");
                this.buttonOpenOffice.Image = (Image)SCStd.GetStdIcon("ODS", true).ToBitmap();
            }
            else
            {
                this.buttonOpenOffice.Hide();
            }
        }
        private void InitImageList()
        {
            ImageList il = new ImageList
            {
                ImageSize = new Size(16, 16)
            };
        }
        private void InitTabImages()
        {
        }
        private void FillAreaBalance()
        {
            try
            {
                using (JALVOVO DB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "BILANZWERTE"))
                {
                    string fieldList = SCStd.GetUserSettingAsString("BILANZ", "FLAECHENFELDER");
                    DataTable bilanz = DB.GetDataTable(fieldList, "ART=1 AND PROJEKT_ID=" + this.m_ProjectID + " AND ZEICHNUNG_ID=" + this.m_DrawingID, "CODE_NR");
                    this.dataGridViewArea.AutoGenerateColumns = true;
                    this.dataGridViewArea.DataSource = bilanz;
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau der Flächenbilanz");
            }
        }
        /// <summary>
        /// Builds treeViewScheme for m_CurrentScheme in three phases. First it collects parent IDs
        /// of scheme rows whose CODE_NR matches an area row. Next it widens that set with ancestors
        /// until nothing new appears. Last it walks the scheme rows and attaches each kept row
        /// under the node named by its PARENT_ID. Any exception hides the schema tab and is logged.
        /// </summary>
        private void FillBalanceScheme()
        {
            try
            {
                using (JALVOVO DB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "BILANZWERTE"))
                {
                    using (JALVOVO Scheme = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "BILANZDEFINITION"))
                    {
                        string fieldList = SCStd.GetUserSettingAsString("BILANZ", "SCHEMAFELDER");
                        DataTable bilanz = DB.GetDataTable(fieldList, "ART=1 AND PROJEKT_ID=" + this.m_ProjectID + " AND ZEICHNUNG_ID=" + this.m_DrawingID, "CODE_NR", "CODE_NR"); //exportierte Flächen, Sortierung nach CODE_NR wegen der Duplikate
                        DataTable scheme = Scheme.GetDataTable("*", "BILANZ_ID=" + this.m_CurrentScheme.ToString(), "PARENT_ID,POSITION"); //Alle Elemente des Schema, Sortierung erforderlich
                        List<int> foundIDs = new List<int>();
                        //Suche der gebrauchten Elemente innerhalb der Flächenbilanz incl. der Metaelemente
                        foreach (DataRow drBilanz in bilanz.Rows)
                        {
                            if (double.TryParse(drBilanz["SUMFLAECHE"].ToString(), out double _) == true)//andere ergänzende Infos zb. Anzahl etc.
                            {
                                // SUMFLAECHE has passed the numeric check at this point, so only
                                // real area rows reach the scheme lookup.
                                string schemeCode = (string)drBilanz["CODE_NR"];
                                // Quotes are doubled so a code containing an apostrophe keeps
                                // the filter string intact. Only rows of the current scheme are searched.
                                DataRow[] schemeRows = scheme.Select("CODE_NR='" + schemeCode.Replace("'", "''") + "'");
                                if(schemeRows.Length > 0)
                                {
                                    // The first matching scheme row decides. Its PARENT_ID is
                                    // collected rather than its own ID, because data rows are
                                    // later kept by their code, while the meta elements above them
                                    // are kept by ID.
                                    int reciveID = Convert.ToInt32(schemeRows[0]["PARENT_ID"].ToString());
                                    if (foundIDs.Contains(reciveID) == false)
                                    {
                                        foundIDs.Add(reciveID);
                                    }
                                }
                            }
                        }
                        //bisher gefundene Elemente mit den MetaElementen vergleichen
                        bool foundedNewRecord = true;
                        // Each pass looks up the PARENT_ID of every collected positive ID and
                        // queues parents not yet known; the loop ends after a pass that queues
                        // nothing. Example: foundIDs {12}, parent of 12 is 5, parent of 5 is 0.
                        // Pass one adds 5, pass two adds 0, and pass three finds nothing new,
                        // because 0 is skipped.
                        while(foundedNewRecord == true)
                        {
                            foundedNewRecord = false;
                            List<int> addedIDs = new List<int>();
                            foreach(int i in foundIDs)
                            {
                                if(i > 0) //evtl. noch weitere IDs, die hier nicht relevant sind
                                {
                                    int newPID = Convert.ToInt32(Scheme.GetValue("PARENT_ID", "ID=" + i.ToString()).ToString());
                                    if (addedIDs.Contains(newPID) == false && foundIDs.Contains(newPID) == false)
                                    {
                                        addedIDs.Add(newPID);
                                        foundedNewRecord = true;
                                    }
                                }
                            }
                            if(addedIDs.Count > 0)
                            {
                                // New parents are merged only after the foreach has finished, so
                                // the list is never changed while it is being enumerated.
                                foundIDs = foundIDs.Concat(addedIDs).ToList();
                            }
                        }
                        //ImageList
                        ImageList il = new ImageList
                        {
                            ImageSize = new Size(16, 16)
                        };
                        // These indices are used below: 0 for the root, 1 for meta elements and 2
                        // for data elements.
                        il.Images.Add(SCManagerResources.Properties.Resources.flaechenbilanz_16x16); //0
                        il.Images.Add(SCManagerResources.Properties.Resources.flaechen_16x16);//1
                        il.Images.Add(SCManagerResources.Properties.Resources.flaeche_16x16);//2
                        this.treeViewScheme.ImageList = il;
                        //Aufbau des Baums
                        this.treeViewScheme.Nodes.Clear();
                        TreeNode tvMaster = new TreeNode //Hauptelement - entspricht dem Schema mit der ID=0
                        {
                            NodeFont = new Font(this.treeViewScheme.Font, FontStyle.Bold)
                        };
                        // A missing selection is replaced by the first entry so the root caption
                        // can be read from the combo box.
                        if (this.comboBoxScheme.SelectedItem == null)
                        {
                            this.comboBoxScheme.SelectedIndex = 0;
                        }
                        tvMaster.Text = ((HPComboboxItem)this.comboBoxScheme.SelectedItem).Text;
                        tvMaster.Tag = 0;
                        // The name "0" lets scheme rows with PARENT_ID 0 find the root through
                        // Nodes.Find.
                        tvMaster.Name = "0";
                        tvMaster.ImageIndex = 0;
                        this.treeViewScheme.Nodes.Add(tvMaster);
                        // Rows arrive in PARENT_ID,POSITION order. A row is attached only if a
                        // node named after its parent already exists when the row is reached;
                        // otherwise it is skipped without notice. Siblings therefore keep their
                        // POSITION order.
                        foreach (DataRow drScheme in scheme.Rows) 
                        {
                            int nodeID = Convert.ToInt32(drScheme["ID"].ToString());
                            string nodeCode = (string)drScheme["CODE_NR"];
                            string parentID = drScheme["PARENT_ID"].ToString(); 
                            // A row is kept when its ID was collected as an ancestor, or when
                            // DB.Exists finds its CODE_NR in BILANZWERTE. Meta rows with an empty
                            // code rely on the first test.
                            if (foundIDs.Contains(nodeID) == true || DB.Exists("CODE_NR", nodeCode) == true)
                            {
                                TreeNode tvChild = new TreeNode
                                {
                                    Text = (string)drScheme["NAME"],
                                    Name = nodeID.ToString(),
                                    Tag = 0
                                };
                                // Nodes.Find with searchAllChildren true matches on Name, which
                                // holds the scheme ID, so it searches the whole tree.
                                TreeNode[] tns = this.treeViewScheme.Nodes.Find(parentID, true);
                                if (tns.Length > 0)
                                {
                                    // A non-empty CODE_NR marks a data element and an empty one
                                    // marks a meta element. This decides both the icon and whether
                                    // an area is read.
                                    if(nodeCode.Length > 0) //Definition eines Datenelements
                                    {
                                        tvChild.ImageIndex = 2;
                                        //Summenfläche aus den Bilanzdaten holen
                                        DataRow[] rows = bilanz.Select("CODE_NR='" + nodeCode.Replace("'", "''") + "'");
                                        double area = 0;
                                        if (rows.Length > 0)
                                        {
                                            area = Convert.ToDouble(rows[0]["SUMFLAECHE"].ToString());
                                        }
                                        // Zero or negative areas leave Tag at 0, so they add
                                        // nothing to the ancestors.
                                        if (area > 0)
                                        {
                                            tvChild.Tag = area;
                                        }
                                    }
                                    else //Definition eines Metaelements
                                    {
                                        tvChild.Tag = 0;
                                        tvChild.ImageIndex = 1;
                                    }
                                    //dem Parent das Element hinzufügen
                                    tns[0].Nodes.Add(tvChild);
                                    //neues Element aufaddieren
                                    double value2Add = Convert.ToDouble(tvChild.Tag);
                                    if(value2Add > 0) //Metaelement wird gar nicht aktualisiert
                                    {
                                        //diese Fläche bis zum Root aufsummieren
                                        TreeNode referenceNode = tvChild.Parent;
                                        // Adds the area to every ancestor up to and including the
                                        // root. Example: data nodes of 120 and 30 under meta node
                                        // M give M a Tag of 150 and the root 150 as well. This
                                        // works because a parent always exists before its child is
                                        // attached.
                                        while(referenceNode != null)
                                        {
                                            referenceNode.Tag = Convert.ToDouble(referenceNode.Tag) + value2Add;
                                            referenceNode = referenceNode.Parent;
                                        }
                                    }
                                }
                            }
                        }
                        //Textinformation im Baum aktualisieren
                        UpdateTreeNodeText(tvMaster);
                        tvMaster.Text += "        ";
                        this.treeViewScheme.SelectedNode = tvMaster;
                        tvMaster.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                this.tabControlBalance.TabPages[3].Hide();
                SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau des Bilanzschemas");
            }
        }
        /// <summary>
        /// Appends " (&lt;sum&gt;m²)" to this node and to all of its descendants, formatted "N" in
        /// the current culture. In a German culture, Tag 1234.5 turns "Name" into "Name
        /// (1.234,50m²)". The text is appended, not replaced, so the tree must be freshly built, as
        /// FillBalanceScheme does after clearing the nodes.
        /// </summary>
        private void UpdateTreeNodeText(TreeNode Node)
        {
            Node.Text = Node.Text + " (" + Convert.ToDouble(Node.Tag.ToString()).ToString("N", CultureInfo.CurrentCulture) + "m²)";
            foreach (TreeNode tw in Node.Nodes)
            {
                UpdateTreeNodeText(tw);
            }
        }
        /// <summary>
        /// Fills the combo box from BILANZEN in SCObjects.db, with NAME as text and ID as value. A
        /// row that fails conversion is logged and skipped. No try block wraps the whole method: on
        /// an empty list, setting index 0 throws, and the constructor catches this and drops the
        /// schema tab.
        /// </summary>
        private void FillBalanceCombo()
        {
            using (JALVOVO DB = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), "SCObjects.db"), "BILANZEN"))
            {
                DataTable bilanzen = DB.GetDataTable();
                if(bilanzen.Rows.Count > 0)
                {
                    foreach(DataRow dr in bilanzen.Rows)
                    {
                        try
                        {
                            HPComboboxItem hpcbi = new HPComboboxItem
                            {
                                Text = (string)dr["NAME"],
                                Value = Convert.ToInt32(dr["ID"].ToString())
                            };
                            this.comboBoxScheme.Items.Add(hpcbi);
                        }
                        catch (Exception ex)
                        {
                            SCStd.WriteSCErrorLog(ex, "Fehler beim Füllen der Schema-Combo");
                        }
                    }
                }
                else
                {
                    this.m_IsScheme = false;
                }
            }
            string lastusedScheme = SCStd.GetUserSettingAsString("FLAECHENBILANZ", "AKTUELLESSCHEMA");
            // The entry is matched by its caption and the first of any duplicates wins. The
            // caption is the value that comboBoxScheme_SelectedIndexChanged stores under
            // FLAECHENBILANZ/AKTUELLESSCHEMA.
            HPComboboxItem lastItem = this.comboBoxScheme.Items.OfType<HPComboboxItem>().FirstOrDefault(i => i.Text == lastusedScheme);
            if (lastusedScheme.Length > 0 && lastItem != null)
            {
                this.comboBoxScheme.SelectedItem = lastItem;
            }
            else
            {
                this.comboBoxScheme.SelectedIndex = 0;
            }
            
        }
        /// <summary>
        /// Same steps as FillAreaBalance, but with ART=2 rows and the BILANZ/LINIENFELDER field
        /// list.
        /// </summary>
        private void FillLineBalance()
        {
            try
            {
                using (JALVOVO DB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "BILANZWERTE"))
                {
                    string fieldList = SCStd.GetUserSettingAsString("BILANZ", "LINIENFELDER");
                    DataTable bilanz = DB.GetDataTable(fieldList, "ART=2 AND PROJEKT_ID=" + this.m_ProjectID + " AND ZEICHNUNG_ID=" + this.m_DrawingID, "CODE_NR");
                    this.dataGridViewLine.AutoGenerateColumns = true;
                    this.dataGridViewLine.DataSource = bilanz;

                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau der Linienbilanz");
            }
        }
        /// <summary>
        /// Same steps as FillAreaBalance, but with ART=3 rows and the BILANZ/PUNKTFELDER field
        /// list.
        /// </summary>
        private void FillPointBalance()
        {
            try
            {
                using (JALVOVO DB = new JALVOVO(SCStd.GetProjectDBDir() + "SCProjekte.db", "BILANZWERTE"))
                {
                    string fieldList = SCStd.GetUserSettingAsString("BILANZ", "PUNKTFELDER");
                    DataTable bilanz = DB.GetDataTable(fieldList, "ART=3 AND PROJEKT_ID=" + this.m_ProjectID + " AND ZEICHNUNG_ID=" + this.m_DrawingID, "CODE_NR");
                    this.dataGridViewPoint.AutoGenerateColumns = true;
                    this.dataGridViewPoint.DataSource = bilanz;

                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Aufbau der Mengenbilanz");
            }
        }


        #endregion

        #region Button-Events
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region DataGridView Events
        /// <summary>
        /// All three grids share this handler. Columns whose value type name is "Double" or
        /// contains "Int" are right-aligned and formatted with de-DE. Doubles use "N", so 1234.5
        /// shows as 1.234,50, and integer types use "N0", so 1234 shows as 1.234. Other types keep
        /// the default style.
        /// </summary>
        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            foreach (DataGridViewColumn dgvc in dataGridView.Columns)
            {
                Type vType = dgvc.ValueType;
                if (vType.Name == "Double" || vType.Name.Contains("Int"))
                {
                    dgvc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvc.DefaultCellStyle.FormatProvider = CultureInfo.GetCultureInfo("de-DE");
                    dgvc.DefaultCellStyle.Format = "N";
                    if (vType.Name.Contains("Int") == true)
                    {
                        dgvc.DefaultCellStyle.Format = "N0";
                    }
                }
            }
        }
        #endregion

        #region ToolStripMenu-Events

        /// <summary>
        /// Builds tab-separated text for the clipboard. It starts with a title of the tab caption
        /// plus "bilanz" (for example "Flächenbilanz") and a blank line. Then come a header line
        /// and one line per grid row, where every cell is followed by a tab and null values give
        /// empty fields. It expects the selected tab's first control to be a DataGridView, and
        /// ChkPrintCopyButton hides the button on the schema tab, which has none.
        /// </summary>
        private void buttonCopy_Click(object sender, EventArgs e)
        {
            TabPage tp = this.tabControlBalance.SelectedTab;
            DataGridView dgv = (DataGridView)tp.Controls[0];
            string openthis = string.Empty;
            openthis += tp.Text + "bilanz" + Environment.NewLine + Environment.NewLine;
            //Header
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                openthis += col.HeaderText + "\t";
            }
            openthis += Environment.NewLine;
            //Inhalt
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row != null)
                {
                    foreach(DataGridViewCell cell in row.Cells)
                    {
                        if(cell != null && cell.Value != null)
                        {
                            openthis += cell.Value.ToString() + "\t";
                        }
                        else
                        {
                            openthis += "\t";
                        }
                    }
                    openthis += Environment.NewLine;
                }
            }
            Clipboard.SetText(openthis);
            MessageBox.Show("Ich habe die Werte der Bilanz in die Zwischenablage kopiert.", "SelraTix-Bilanz", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Excel starts only when CreateXLSXFile returned a path that exists. Excel is started
        /// through COM late binding, made visible and told to open the file. Columns are then
        /// autofitted on each sheet enumerated through the application's Worksheets.
        /// </summary>
        private void buttonExcel_Click(object sender, EventArgs e)
        {
            string datei = this.CreateXLSXFile();
            if(datei.Length > 0 && File.Exists(datei))
            {
                dynamic xlApp = Microsoft.VisualBasic.Interaction.CreateObject("Excel.Application");
                xlApp.Visible = true;
                xlApp.Workbooks.Open(datei);
                foreach (dynamic item in xlApp.WorkSheets)
                {
                    item.Columns.AutoFit();
                }
            }
        }
        /// <summary>
        /// Adds one worksheet per tab, named after the tab caption. Grid tabs get headers in row 1
        /// and data from row 2. The schema tab gets the flattened tree, one node per row, with the
        /// column chosen by depth. The file goes to the temp directory as SCBilanz plus a
        /// yyyyMMddHHmmss timestamp plus ".xlsx". Any exception is logged and "" is returned, which
        /// both callers check for.
        /// </summary>
        private string CreateXLSXFile()
        {
            try
            {
                var workbook = new XLWorkbook();
                foreach (TabPage tabpage in this.tabControlBalance.TabPages)
                {
                    if (tabpage.Name.ToUpper() != "TABSCHEMA")
                    {
                        DataGridView dgv = (DataGridView)tabpage.Controls[0];
                        var worksheet = workbook.Worksheets.Add(tabpage.Text);

                        int ZeilenIndex = 1; //Header und Inhalt
                                             //Header
                        int SpaltenInteger = Convert.ToChar("A");
                        foreach (DataGridViewColumn wCol in dgv.Columns)
                        {
                            string CoordString = Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString();
                            var cell = worksheet.Cell(CoordString);
                            cell.Value = (XLCellValue)(wCol.HeaderText);
                            SpaltenInteger++;
                        }
                        ZeilenIndex++;
                        //Inhalt
                        foreach (DataGridViewRow wRow in dgv.Rows)
                        {
                            if (wRow != null)
                            {
                                SpaltenInteger = 65;
                                foreach (DataGridViewCell wCell in wRow.Cells)
                                {
                                    if (wCell != null && wCell.Value != null)
                                    {
                                        switch (wCell.OwningColumn.ValueType.Name.ToUpper()) //Datentyp in EIgenschaften versch. als Tagstring interpretiert
                                        {
                                            // Double and Int16/32/64 columns are written as
                                            // numbers. String and every other type, such as dates
                                            // or decimals, are written as ToString text.
                                            case "DOUBLE":
                                                worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)Convert.ToDouble(wCell.Value);
                                                break;
                                            case "STRING":
                                                worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)(wCell.Value.ToString());
                                                break;
                                            case "INT16":
                                                worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)Convert.ToInt16(wCell.Value);
                                                break;
                                            case "INT32":
                                                worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)Convert.ToInt32(wCell.Value);
                                                break;
                                            case "INT64":
                                                worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)Convert.ToInt64(wCell.Value);
                                                break;
                                            default:
                                                worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)(wCell.Value.ToString());
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // A null cell is written as an empty string and the column
                                        // counter still advances, so later cells stay under their
                                        // headers.
                                        worksheet.Cell(Convert.ToChar(SpaltenInteger).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)("");
                                    }
                                    SpaltenInteger++;
                                }
                                ZeilenIndex++;
                            }
                        }
                    }
                    else if (tabpage.Name.ToUpper() == "TABSCHEMA")
                    {
                        var worksheet = workbook.Worksheets.Add(tabpage.Text);

                        int ZeilenIndex = 1; //Header und Inhalt
                                             //Header
                        this.m_PrintScheme = new List<string>();
                        // Only Nodes[0] and its descendants are exported; the tree built by
                        // FillBalanceScheme has that single root.
                        if (this.treeViewScheme.Nodes.Count > 0)
                        {
                            TreeNode tvr = this.treeViewScheme.Nodes[0];
                            this.CreatePrintScheme(tvr);
                            if(this.m_PrintScheme.Count > 0)
                            {
                                foreach(string sItem in this.m_PrintScheme)
                                {
                                    // Splits at the first '-' so the node text after it may itself
                                    // contain dashes. Example: "66-Name (150,00m²)" goes to column
                                    // 'B' as "Name (150,00m²)".
                                    int trenner = sItem.IndexOf("-");
                                    int column = Convert.ToInt32(sItem.Substring(0,trenner));
                                    worksheet.Cell(Convert.ToChar(column).ToString() + ZeilenIndex.ToString()).Value = (XLCellValue)(sItem.Substring(trenner+1));
                                    ZeilenIndex++;
                                }
                            }
                        }
                    }
                }
                string filename = System.IO.Path.GetTempPath() + "SCBilanz" + DateTime.Now.ToString("yyyy") + DateTime.Now.ToString("MM") + DateTime.Now.ToString("dd") + DateTime.Now.ToString("HH") + DateTime.Now.ToString("mm") + DateTime.Now.ToString("ss") + ".xlsx";
                workbook.SaveAs(filename);
                return filename;
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler beim Export der Bilanz");
            }
            return "";
        }
        /// <summary>
        /// Walks the tree depth-first, parent before children, and adds
        /// "&lt;65+level&gt;-&lt;text&gt;" for each node. The root at level 0 gets 65 ('A') and its
        /// children get 66 ('B'). The text already carries the area suffix from UpdateTreeNodeText.
        /// </summary>
        private void CreatePrintScheme(TreeNode Node2Print)
        {
            int lev = Node2Print.Level;
            this.m_PrintScheme.Add((65+lev).ToString() + "-" + Node2Print.Text );
            foreach (TreeNode tvr in Node2Print.Nodes)
            {
                this.CreatePrintScheme(tvr);
            }
        }

        /// <summary>
        /// The XLSX file is built first. The CLSID of com.sun.Star.Servicemanager is then read from
        /// HKEY_CLASSES_ROOT. Its LocalServer32 command line is looked up under CLSID and then, if
        /// absent, under WOW6432Node\CLSID. Each failed step shows a warning that names the caption
        /// set by InitOpenOfficeButton.
        /// </summary>
        private void buttonOpenOffice_Click(object sender, EventArgs e)
        {
            //Datei erzeugen
            string datei = this.CreateXLSXFile();
            string oofName = this.buttonOpenOffice.Text; 
            if (datei.Length > 0 && File.Exists(datei))
            {
                //Pfad zur OOffice-Exe aus der Registry abfragen
                using (RegistryKey swKey = Registry.ClassesRoot.OpenSubKey("com.sun.Star.Servicemanager\\CLSID", false))
                {
                    if (swKey != null)
                    {
                        string keyvalue = (string)swKey.GetValue("");
                        RegistryKey swKey1 = Registry.ClassesRoot.OpenSubKey("CLSID\\" + keyvalue + "\\LocalServer32", false); //für 32-bit
                        if (swKey1 == null)
                        {
                            swKey1 = Registry.ClassesRoot.OpenSubKey("WOW6432Node\\CLSID\\" + keyvalue + "\\LocalServer32", false); //für 64-bit
                        }
                        if (swKey1 != null)
                        {
                            string exePath = (string)swKey1.GetValue("");
                            string sofficeString = "soffice.exe";
                            // Cuts the command line right after "soffice.exe" to drop quotes and
                            // arguments. Example: "C:\Prog\soffice.exe" -nodefault becomes
                            // C:\Prog\soffice.exe.
                            exePath = exePath.Substring(0, exePath.IndexOf(sofficeString) + sofficeString.Length);
                            if (exePath != null && File.Exists(exePath) == true)
                            {
                                // The file path is quoted so paths with spaces arrive as one
                                // argument.
                                Process.Start(exePath, "\"" + datei + "\"");
                            }
                            else
                            {
                                MessageBox.Show("In der Windows-Registrierungsdatenbank ist ein fehlerhafter Verweis auf " 
                                                + oofName + " enthalten." + Environment.NewLine
                                                + "(" + (exePath.Length == 0 ? "<Wert ist leer>" : exePath) + ")", 
                                                "Export nach " + oofName, 
                                                MessageBoxButtons.OK, 
                                                MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Ich habe keine Informationen über " + oofName + " in der Windows-Registierungsdatenbank gefunden." 
                                            + Environment.NewLine
                                            + "(der Schlüssel CLSID\\" + keyvalue + "\\LocalServer32 konnte nicht geöffnet werden", 
                                            "Export nach " + oofName,
                                            MessageBoxButtons.OK, 
                                            MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Ich habe keine Informationen über " + oofName + " in der Windows-Registierungsdatenbank gefunden." 
                                        + Environment.NewLine
                                        + "(der Schlüssel com.sun.Star.Servicemanager\\CLSID konnte nicht geöffnet werden",
                                        "Export nach " + oofName, 
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the tab caption and the grid's bound DataTable to dlgBalancePrint, which is shown
        /// modeless. If the fill for this tab failed, the grid has no DataSource and null is
        /// passed.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            TabPage tp = this.tabControlBalance.SelectedTab;
            DataGridView dgv = (DataGridView)tp.Controls[0];
            DataTable ds = (DataTable)dgv.DataSource;
            dlgBalancePrint pdf = new dlgBalancePrint(tp.Text, ds);
            pdf.Show();
        }

        private void comboBoxScheme_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxScheme.SelectedItem != null)
            {
                HPComboboxItem hpItem = (HPComboboxItem)this.comboBoxScheme.SelectedItem;
                // The value goes through ToString before Convert.ToInt32. The caption is saved so
                // FillBalanceCombo selects the same scheme next time.
                this.m_CurrentScheme = Convert.ToInt32(hpItem.Value.ToString());
                SCStd.SetUserSetting("FLAECHENBILANZ", "AKTUELLESSCHEMA", this.comboBoxScheme.Text);
                // During construction the constructor builds the tree itself.
                if (this.IsHandleCreated)
                {
                    this.FillBalanceScheme();
                }
            }
        }
        /// <summary>
        /// Both tab events call the same check, so the buttons follow the tab however it changes.
        /// </summary>
        private void tabControlBalance_TabIndexChanged(object sender, EventArgs e)
        {
            this.ChkPrintCopyButton();
        }
        private void tabControlBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.ChkPrintCopyButton();
        }
        private void ChkPrintCopyButton()
        {
            // Index 3 is the schema tab, which has no grid. On that tab both buttons are hidden,
            // and the print button stays hidden on every tab when the constructor was told not to
            // show it.
            this.buttonPrint.Visible = this.m_ShowPrintButton == true && this.tabControlBalance.SelectedIndex != 3;
            this.buttonCopy.Visible = this.tabControlBalance.SelectedIndex != 3;
        }
        #endregion

    }
}
