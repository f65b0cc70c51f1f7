/*
 * Dialog for choosing the line type, line color, line type scale and line width of an object, each
 * optionally taken from the layer. Callers fill it through the public properties, show it, and
 * read the same properties back after OK. The line type list is loaded once in the constructor
 * from SCLineType.ReadLineTypes. The color has two linked text boxes: a CAD index in the range 1
 * to 255 and an "R,G,B" string. The SearchRGB flag keeps the index box's TextChanged handler from
 * clearing the RGB box while an RGB pick writes the matching index.
 */
using Microsoft.Win32;
using SCStandard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgObjectManagement_LinTypFarbe : Form
    {
        public bool LTypByLayer
        {
            get { return checkBoxLineTypeByLayer.Checked; }
            set { checkBoxLineTypeByLayer.Checked = value; }
        }
        public bool ColorByLayer
        {
            get { return checkBoxColorByLayer.Checked; }
            set { checkBoxColorByLayer.Checked = value; }
        }
        public bool LineScaleByLayer
        {
            get { return checkBoxLinescaleByLayer.Checked; }
            set { checkBoxLinescaleByLayer.Checked = value; }
        }
        public string LineScale
        {
            get { return hpTextboxLinescale.Text; }
            set { hpTextboxLinescale.Text = value; }
        }
        public string LTyp
        {
            get
            {
                if (listViewLineTypes.SelectedItems.Count > 0)
                {
                    return listViewLineTypes.SelectedItems[0].Text;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                ListViewItem item = listViewLineTypes.FindItemWithText(value);
                if (item != null) 
                {
                    item.Selected = true;
                    item.EnsureVisible();
                }
            }
        }
        public string CADColor
        {
            get { return hpTextboxCADColorValue.Text; }
            set { hpTextboxCADColorValue.Text = value; }
        }

        public string RGBColor
        {
            get { return hpTextboxRGBColorValue.Text; }
            set { hpTextboxRGBColorValue.Text = value; }
        }
        public string LTScale
        {
            get { return hpTextboxLinescale.Text; }
            set { hpTextboxLinescale.Text = value; }
        }
        public double LineWidth
        {
            get { return Convert.ToDouble(hpTextboxLinewidth.Text); }
            set { hpTextboxLinewidth.Text = value.ToString(); }
        }

        #region Init
        public dlgObjectManagement_LinTypFarbe()
        {
            InitializeComponent();
            BuildListViewColumns();
            BuildListViewItems();
        }
        public void HideLineWidthControls()
        {
            groupBoxLineWidth.Hide();
        }
        private void BuildListViewColumns()
        {
            // Linientyp
            ColumnHeader columnLineType = new ColumnHeader();
            columnLineType.Text = "Linientyp";
            columnLineType.Width = 120;
            listViewLineTypes.Columns.Add(columnLineType);
            // Beschreibung
            columnLineType = new ColumnHeader();
            columnLineType.Text = "Beschreibung";
            columnLineType.Width = 120;
            listViewLineTypes.Columns.Add(columnLineType);
            columnLineType = new ColumnHeader();
            columnLineType.Text = "Datei";
            // No Width is set, so the file column keeps the ListView default.
            listViewLineTypes.Columns.Add(columnLineType);
        }
        private void BuildListViewItems()
        {
            List<SCLineType> LineTypes = new List<SCLineType>();
            LineTypes = SCLineType.ReadLineTypes();
            foreach (SCLineType LT in LineTypes)
            {
                ListViewItem item = new ListViewItem(LT.Name);
                item.SubItems.Add(LT.Comment);
                item.SubItems.Add(LT.FileName);
                listViewLineTypes.Items.Add(item);
            }
        }
        #endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void checkBoxLineTypeByLayer_CheckedChanged(object sender, EventArgs e)
        {
            listViewLineTypes.Enabled = !checkBoxLineTypeByLayer.Checked;
        }

        private void checkBoxLinescaleByLayer_CheckedChanged(object sender, EventArgs e)
        {
            labelLinescale.Enabled = !checkBoxLinescaleByLayer.Checked;
            hpTextboxLinescale.Enabled = !checkBoxLinescaleByLayer.Checked;
        }

        private void checkBoxColorByLayer_CheckedChanged(object sender, EventArgs e)
        {
            labelRGBColorValue.Enabled = !checkBoxColorByLayer.Checked;
            labelCADColorValue.Enabled = !checkBoxColorByLayer.Checked;
            hpTextboxCADColorValue.Enabled = !checkBoxColorByLayer.Checked;
            hpTextboxRGBColorValue.Enabled = !checkBoxColorByLayer.Checked;
            buttonCADColorValue.Enabled = !checkBoxColorByLayer.Checked;
            buttonRGBColorValue.Enabled = !checkBoxColorByLayer.Checked;
        }

        private void dlgObjectManagement_LinTypFarbe_Load(object sender, EventArgs e)
        {

        }

        private void buttonCADColorValue_Click(object sender, EventArgs e)
        {
            try
            {
                dlgCADColor dlg = new dlgCADColor(true);
                dlg.OldColor = hpTextboxCADColorValue.Text;
                dlg.ShowDialog(this);
                if (dlg.DialogResult == DialogResult.OK)
                {
                    // Writing the index fires TextChanged, which warns and resets a value outside
                    // 1 to 255 to "1".
                    hpTextboxCADColorValue.Text = dlg.NewColor;
                    // Clearing the RGB box keeps it from showing the color it held before the
                    // index was picked.
                    hpTextboxRGBColorValue.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void buttonRGBColorValue_Click(object sender, EventArgs e)
        {
            DialogResult result;
            string[] rgb;
            try
            { 
                // While set, the index written below does not cause TextChanged to clear the RGB
                // box; finally resets it even when an exception occurs.
                SearchRGB = true;
                if (hpTextboxRGBColorValue.Text.Length > 0)
                {
                    // The text must hold three comma-separated parts such as "255,128,0"; fewer
                    // parts or non-numbers throw, and the exception is caught and logged below.
                    rgb = hpTextboxRGBColorValue.Text.Split(new char[] { ',' });
                    colorDialogRGB.Color = System.Drawing.Color.FromArgb(Convert.ToInt16(rgb[0]) , Convert.ToInt16(rgb[1]), Convert.ToInt16(rgb[2]));
                }
                colorDialogRGB.FullOpen = true;
                result = colorDialogRGB.ShowDialog(this);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // Example: picking R=10, G=20, B=30 stores "10,20,30" and then derives the CAD
                    // index from that string.
                    hpTextboxRGBColorValue.Text = colorDialogRGB.Color.R.ToString() + "," + 
                                                   colorDialogRGB.Color.G.ToString() + "," + colorDialogRGB.Color.B.ToString() ;
                    hpTextboxCADColorValue.Text = SCStd.GetColorIndexFromRGB(hpTextboxRGBColorValue.Text).ToString();
                }
            }
            catch (Exception ex)
            {
                SCStd.WriteSCErrorLog(ex, "Fehler bei der Zuweisung einer RGB-Farbe");
            }
            finally
            {
                SearchRGB = false;
            }
        }

        private void hpTextboxCADColorValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void hpTextboxCADColorValue_Validating(object sender, CancelEventArgs e)
        {
            int value = 0;
            int.TryParse(hpTextboxCADColorValue.Text, out value);
            if (value < 1 || value > 255)
            {
                MessageBox.Show("Es sind nur Werte von 1 bis 255 zulässig!", "Farbindex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void hpTextboxLinewidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, '.' and backspace (char 8) pass through; any other key is swallowed by
            // setting Handled.
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == '.' || e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void hpTextboxLinescale_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == '.' || e.KeyChar == 8)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        bool SearchRGB = false;

        private void hpTextboxCADColorValue_TextChanged(object sender, EventArgs e)
        {
            int value = 0;
            int.TryParse(hpTextboxCADColorValue.Text, out value);
            if (value < 1 || value > 255)
            {
                MessageBox.Show("Es sind nur Werte von 1 bis 255 zulässig!", "Farbindex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                hpTextboxCADColorValue.Text = "1";
            }
            else
            {
                // A typed or picked index no longer matches the RGB text, so that text is cleared
                // unless an RGB pick is writing the index.
                if (!SearchRGB)
                {
                    hpTextboxRGBColorValue.Text = "";
                }
            }
        }
    }
}
