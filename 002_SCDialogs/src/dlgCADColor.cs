/*
 * Lets the user pick a CAD color index. On Load it builds one button-style radio button per index
 * from the list that SCStd.CreateCADColors returns, then fits the window around the grid. Clicking
 * a button updates the new-color preview, writes the index into hpTextboxColor and shows the
 * color's name and RGB. NewColor reads hpTextboxColor, so that text box is the one place the
 * result is kept. Setting OldColor looks up that index in the ACI_COLORS table to fill the
 * old-color preview. ByLayer and ByBlock write 256 and 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SCDialogs;
using SCStandard;
using System.IO;
using SelveDor;

namespace SCDialogs
{
    public partial class dlgCADColor : Form
    {
        /// <summary>
        /// Holds the value last given to OldColor; within this class only the setter reads it.
        /// </summary>
        string m_OldColor = "";

        /// <summary>
        /// übergibt die alte CAD-Farbe
        /// </summary>
        public string OldColor
        {
            set 
            { 
                m_OldColor = value;
                // A non-numeric value makes Convert.ToInt32 in SetOldColorPreview throw. A button
                // can be checked only after Load has created the radio buttons; before that, only
                // the preview, text and label change.
                SetOldColorPreview(m_OldColor);
            }
        }
        /// <summary>
        /// gibt die neu eingestellte CAD-Farbe "zurück"
        /// </summary>
        public string NewColor
        {
            get 
            { 
                // Returns the raw text, e.g. "256" after ByLayer, "0" after ByBlock, or whatever
                // digits were typed.
                return hpTextboxColor.Text; 
            }
        }

        /// <summary>
        /// erstellt das Objekt zur Auswahl von CAD-Farben. ByBlock und ByLayer sind aktiv.
        /// </summary>
        public dlgCADColor()
        {
            InitializeComponent();
        }
        /// <summary>
        /// erstellt das Objekt zur Auswahl von CAD-Farben
        /// </summary>
        /// <param name="HideMetaColors">auf true setzen, falls die Buttons ByLayer und ByBlock (Meta-CAD-Farben) nicht angezeigt 
        /// und demzufolge nicht wählbar sein sollen</param>
        public dlgCADColor(bool HideMetaColors)
        {
            InitializeComponent();
            if (HideMetaColors)
            {
                buttonByBlock.Hide();
                buttonByLayer.Hide();
            }
        }

        private void dlgCADColor_Load(object sender, EventArgs e)
        {
            // Layout is held back while the roughly 255 radio buttons are added, then applied
            // once.
            this.SuspendLayout();
            CreateRadioButtons();
            this.ResumeLayout();
        }

        /// <summary>
        /// erzeugt die RadioButtons
        /// </summary>
        private void CreateRadioButtons()
        {
            int FormWidth = 0;
            List<SCCADColor> CCc = new List<SCCADColor>();
            // The list is indexed directly by color index, up to index 255, so it needs at least
            // 256 entries, with entry i describing index i.
            CCc = SCStd.CreateCADColors();

            Size DotSize = new Size(24, 24);

            int y = labelColor1_9.Location.Y;
            // All rows start 10 pixels to the right of the first label. For example, with the
            // label at x 12 and width 58, x is 80.
            int x = labelColor1_9.Location.X+labelColor1_9.Width+10;
            
            groupBoxPreview.Location = new Point(groupBoxPreview.Location.X, labelColor1_9.Location.Y - 5);
            //Schleife zum Erstellen der RadioButton 1-9
            for (int i = 1; i < 10; i++)
            {
                // Every button is added straight to the form, so they form one radio group and
                // checking one unchecks the others. SelectRadioButton and DeSelectRadioButton find
                // a button by the name "radioButtonColor" plus its index.
                RadioButton rb = new RadioButton()
                {
                    Appearance = Appearance.Button,
                    Size = DotSize,
                    Location = new Point(x + (i - 1) * DotSize.Width, y - 5),
                    Name = "radioButtonColor" + i.ToString(),
                    BackColor = Color.FromArgb(CCc[i].Red, CCc[i].Green, CCc[i].Blue),
                    Tag = CCc[i],
                };
                // The color name appears in the tooltip only when it is not empty.
                toolTip1.SetToolTip(rb, "Indexfarbe "+i.ToString() + (CCc[i].Name.Length > 0 ? " " + CCc[i].Name+" " : "")+" (Rot, Grün, Blau "+ CCc[i].Red.ToString()+", "+ CCc[i].Green.ToString() + ", " + CCc[i].Blue.ToString() + ")" );
                rb.Click += new EventHandler(radioButtonClicked);
                Controls.Add(rb);
            }

            // The grey row goes 29 pixels below the row for colors 1 to 9: the button height plus
            // 5.
            y += DotSize.Height+5;
            labelGreyScale.Location = new Point(labelColor1_9.Location.X, y);
            //RadioButton, die die Grauwerte enthalten
            for (int i = 250; i < 256; i++)
            {
                RadioButton rb = new RadioButton()
                {
                    Appearance = Appearance.Button,
                    Size = DotSize,
                    Location = new Point(x + (i - 250) * DotSize.Width, y - 5),
                    Name = "radioButtonColor" + i.ToString(),
                    BackColor = Color.FromArgb(CCc[i].Red, CCc[i].Green, CCc[i].Blue),
                    Tag = CCc[i]
                };
                toolTip1.SetToolTip(rb, "Indexfarbe " + i.ToString() +" (Rot, Grün, Blau " + CCc[i].Red.ToString() + ", " + CCc[i].Green.ToString() + ", " + CCc[i].Blue.ToString() + ")");
                rb.Click += new EventHandler(radioButtonClicked);
                Controls.Add(rb);

            }
            y +=10;
            labelColorIndex.Location = new Point(labelColor1_9.Location.X, y + DotSize.Height);

            DotSize = new Size(18, 18);
            int cnt = 0;
            //RadioButton für Farbindex 10 -249 erstellen
            for(int i=18; i>9; i-=2)
            {
                y = y+ DotSize.Height+1;
                int rx = 0;
                for(int j=i; j< 230+i+1; j+=10)
                {
                    RadioButton rb = new RadioButton()
                    {
                        Appearance = Appearance.Button,
                        Size = DotSize,
                        Location = new Point(x + rx++ * DotSize.Width, y),
                        Name = "radioButtonColor" + j.ToString(),
                        BackColor = Color.FromArgb(CCc[j].Red, CCc[j].Green, CCc[j].Blue)
                    };
                    toolTip1.SetToolTip(rb, "Indexfarbe " + j.ToString() + " (Rot, Grün, Blau " + CCc[j].Red.ToString() + ", " + CCc[j].Green.ToString() + ", " + CCc[j].Blue.ToString() + ")");
                    rb.Tag = CCc[j];
                    rb.Click += new EventHandler(radioButtonClicked);
                    Controls.Add(rb);
                }
                cnt++;  
            }
            cnt = 0;
            y += 10;
            // This second block holds the odd indexes in rows 11, 21, …, 241 up to 19, 29, …, 249.
            // Together with rows 1 to 9 and 250 to 255, this covers every index from 1 to 255.
            for (int i = 11; i < 20; i += 2)
            {
                y = y + DotSize.Height + 1;
                int rx = 0;
                for (int j = i; j < 230 + i + 1; j += 10)
                {
                    RadioButton rb = new RadioButton()
                    {
                        Appearance = Appearance.Button,
                        Size = DotSize,
                        Location = new Point(x + rx++ * DotSize.Width, y),
                        Name = "radioButtonColor" + j.ToString(),
                        BackColor = Color.FromArgb(CCc[j].Red, CCc[j].Green, CCc[j].Blue)
                    };
                    toolTip1.SetToolTip(rb, "Indexfarbe " + j.ToString() + " (Rot, Grün, Blau " + CCc[j].Red.ToString() + ", " + CCc[j].Green.ToString() + ", " + CCc[j].Blue.ToString() + ")");
                    rb.Tag = CCc[j];
                    rb.Click += new EventHandler(radioButtonClicked);
                    Controls.Add(rb);
                }
                // After the last row, rx is 24, so the grid width is x + 24 × 18 = x + 432.
                FormWidth = x + rx * DotSize.Width;
                cnt++;
            }

            // Controls anchored Bottom or Right keep their distance to those edges. So this resize
            // moves OK, Cancel, the index box and the info labels below the grid, and moves
            // ByLayer, ByBlock and the preview to its right.
            ClientSize = new Size(FormWidth + labelColor1_9.Location.X, y + DotSize.Height + 10 + hpTextboxColor.Size.Height+10 + buttonOK.Size.Height + groupBoxPreview.Location.Y);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// RadioButton wird angeklickt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonClicked(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            SCCADColor CC = (SCCADColor)rb.Tag;
            Color fc ;
            // Picks the preview text color by perceived brightness. For yellow (255,255,0): 76.2 +
            // 149.7 = 225.9 > 186, so black. For blue (0,0,255): 29.1, so white.
            if((CC.Red * 0.299+ CC.Green * 0.587 + CC.Blue * 0.114) > 186)
            {
                fc = Color.Black;
            }
            else
            {
                fc = Color.White;
            }
                       
            textBoxPreview.ForeColor = fc;
            textBoxPreview.BackColor = Color.FromArgb(CC.Red, CC.Green, CC.Blue);
            // This text becomes NewColor.
            hpTextboxColor.Text = CC.ACIIndex.ToString();
            labelColorInfo.Text = CC.Name + " RGB: " + CC.Red.ToString()+", "+CC.Green.ToString()+", "+CC.Blue;

            CC = null;
        }
        private SCCADColor GetColorFromIndex(int Index)
        {
            SCCADColor CC = new SCCADColor();
            DataSet DS = new DataSet();
            // JALVOVO reads the ACI_COLORS table of the SCSys database under SCStd.GetDBKDir() and
            // returns the rows whose ACI column equals Index.
            JALVOVO SQL = new JALVOVO(Path.Combine(SCStd.GetDBKDir(), @"SCSys"), "ACI_COLORS");
            DS = SQL.GetData("RED,GREEN,BLUE,NAME", "ACI=" + Index.ToString());
            System.Data.DataTableReader myReader = DS.CreateDataReader();

            // Only the first matching row is read. When no row matches, the SCCADColor is returned
            // as freshly constructed.
            if (myReader.HasRows)
            {
                myReader.Read();
                CC.Red = Convert.ToInt32(myReader["RED"]);
                CC.Green = Convert.ToInt32(myReader["GREEN"]);
                CC.Blue = Convert.ToInt32(myReader["BLUE"]);
                CC.Name = (string)myReader["NAME"];
            }
            return CC;
        }
        private void SetOldColorPreview(string OldColor)
        {
            // The color is read from the database rather than from the list of buttons, so it
            // works before Load too.
            SCCADColor CC = GetColorFromIndex(Convert.ToInt32(OldColor));
            SelectRadioButton(OldColor);
            textBoxPreviewOld.BackColor = Color.FromArgb(CC.Red, CC.Green, CC.Blue);
            // NewColor therefore equals the old color until the user picks another.
            hpTextboxColor.Text = OldColor;
            labelColorInfo.Text = CC.Name + " RGB: " + CC.Red.ToString() + ", " + CC.Green.ToString() + ", " + CC.Blue;
        }

        private void hpTextboxColor_Validating(object sender, CancelEventArgs e)
        {
            int farbindex;
            // Accepts 0 to 256, the range that includes the ByBlock and ByLayer values. Empty text
            // fails TryParse; 257 is rejected. Cancel keeps the focus in the box.
            if(!int.TryParse(hpTextboxColor.Text, out farbindex)||(farbindex<0)||(farbindex>256))
            {
                MessageBox.Show("Es sind nur Werte von 0 bis 256 zulässig!", "Farbindex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
        }

        private void hpTextboxColor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace (8) get through; every other typed character is dropped.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == 8)
                e.Handled = false;
            else
                e.Handled = true;
        }

        private void hpTextboxColor_Leave(object sender, EventArgs e)
        {
            // Only checks the matching button; no Click is raised, so preview and info label stay
            // unchanged. Text such as "07", "0" or "256" matches no button name, so nothing is
            // checked.
            SelectRadioButton(hpTextboxColor.Text);
        }

        private void DeSelectRadioButton(string ColorIndex)
        {
            // The string indexer of Controls searches the form's direct children by Name and gives
            // null when none matches.
            RadioButton rb = (RadioButton)this.Controls["radioButtonColor" + ColorIndex];
            if (rb != null)
            {
                rb.Checked = false;
            }
        }
        private void SelectRadioButton(string ColorIndex)
        {
            RadioButton rb = (RadioButton)this.Controls["radioButtonColor" + ColorIndex];
            if (rb != null)
            {
                rb.Checked = true;
                rb.Select();
            }
        }

        private void buttonByLayer_Click(object sender, EventArgs e)
        {
            // The button for the previous index is unchecked first; otherwise it would stay
            // checked beside the meta color. No button exists for 256.
            DeSelectRadioButton(hpTextboxColor.Text);
            hpTextboxColor.Text = "256";
            labelColorInfo.Text = "Von Layer";
            // No RGB exists for this meta color, so black stands in as the preview.
            textBoxPreview.BackColor = Color.Black;
        }

        private void buttonByBlock_Click(object sender, EventArgs e)
        {
            // Same steps as ByLayer, with index 0.
            DeSelectRadioButton(hpTextboxColor.Text);
            hpTextboxColor.Text = "0";
            labelColorInfo.Text = "VonBlock";
            textBoxPreview.BackColor = Color.Black;
        }
    }
}
