/*
 * Continues the form's designer setup, giving buttons, checkboxes, combo boxes and radio buttons
 * their layout, tooltips, Tag values and event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Linq.Expressions;
using SCDialogs;
using System.Xml.XPath;

namespace SCDialogs
{
    /// <summary>
    /// Formular zur Verwaltung von Objekt
    /// </summary>
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// The gradient radio buttons share one CheckedChanged handler and the object-type radio
        /// buttons share one Click handler, and each button carries its own Tag string.
        /// </summary>
        private void InitializeComponentPart2()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectManagment));
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonSave.TabIndex = 22;
			this.buttonSave.Text = "&Übernehmen";
			this.toolTip1.SetToolTip(this.buttonSave, "Änderungen speichern");
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.EnabledChanged += new System.EventHandler(this.buttonSave_EnabledChanged);
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// checkBoxIsland
			// 
			this.checkBoxIsland.AutoSize = true;
			this.checkBoxIsland.Location = new System.Drawing.Point(322, 69);
			this.checkBoxIsland.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxIsland.Name = "checkBoxIsland";
			this.checkBoxIsland.Size = new System.Drawing.Size(149, 24);
			this.checkBoxIsland.TabIndex = 5;
			this.checkBoxIsland.Tag = "INSEL_KENN";
			this.checkBoxIsland.Text = "Inseln erkennen";
			this.toolTip1.SetToolTip(this.checkBoxIsland, "Ermöglicht die automatische Erkennung von innenliegenden SelraTix-Flächen als Ins" +
					"el");
			this.checkBoxIsland.UseVisualStyleBackColor = true;
			this.checkBoxIsland.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBoxOverlay
			// 
			this.checkBoxOverlay.AutoSize = true;
			this.checkBoxOverlay.Location = new System.Drawing.Point(647, 107);
			this.checkBoxOverlay.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxOverlay.Name = "checkBoxOverlay";
			this.checkBoxOverlay.Size = new System.Drawing.Size(183, 24);
			this.checkBoxOverlay.TabIndex = 6;
			this.checkBoxOverlay.Tag = "UEBERL";
			this.checkBoxOverlay.Text = "Überlagerungsfläche";
			this.toolTip1.SetToolTip(this.checkBoxOverlay, "Die Fläche des Objekt wird nicht von der umgebenden Fläche subtrahiert");
			this.checkBoxOverlay.UseVisualStyleBackColor = true;
			this.checkBoxOverlay.Visible = false;
			this.checkBoxOverlay.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// comboBoxSymbolAngle
			// 
			this.comboBoxSymbolAngle.FormattingEnabled = true;
			this.comboBoxSymbolAngle.Location = new System.Drawing.Point(75, 81);
			this.comboBoxSymbolAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.comboBoxSymbolAngle.Name = "comboBoxSymbolAngle";
			this.comboBoxSymbolAngle.Size = new System.Drawing.Size(108, 28);
			this.comboBoxSymbolAngle.TabIndex = 2;
			this.toolTip1.SetToolTip(this.comboBoxSymbolAngle, "Einfügewinkel auswählen oder eingeben");
			this.comboBoxSymbolAngle.SelectedIndexChanged += new System.EventHandler(this.comboBoxSymbolAngle_SelectedIndexChanged);
			this.comboBoxSymbolAngle.TextChanged += new System.EventHandler(this.comboBoxSymbolAngle_SelectedIndexChanged);
			// 
			// comboBoxHatchAngle
			// 
			this.comboBoxHatchAngle.FormattingEnabled = true;
			this.comboBoxHatchAngle.Location = new System.Drawing.Point(74, 75);
			this.comboBoxHatchAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.comboBoxHatchAngle.Name = "comboBoxHatchAngle";
			this.comboBoxHatchAngle.Size = new System.Drawing.Size(133, 28);
			this.comboBoxHatchAngle.TabIndex = 10;
			this.toolTip1.SetToolTip(this.comboBoxHatchAngle, "Einfügewinkel auswählen oder eingeben");
			this.comboBoxHatchAngle.SelectedIndexChanged += new System.EventHandler(this.comboBoxHatchAngle_SelectedIndexChanged);
			this.comboBoxHatchAngle.Leave += new System.EventHandler(this.comboBoxHatchAngle_Leave);
			// 
			// listViewHatchHatches
			// 
			this.listViewHatchHatches.HideSelection = false;
			this.listViewHatchHatches.Location = new System.Drawing.Point(18, 306);
			this.listViewHatchHatches.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.listViewHatchHatches.MultiSelect = false;
			this.listViewHatchHatches.Name = "listViewHatchHatches";
			this.listViewHatchHatches.Size = new System.Drawing.Size(2 * 169, 150);
			this.listViewHatchHatches.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewHatchHatches.TabIndex = 6;
			this.toolTip1.SetToolTip(this.listViewHatchHatches, "Liste der enthaltenen Schraffurmuster");
			this.listViewHatchHatches.UseCompatibleStateImageBehavior = false;
			this.listViewHatchHatches.View = System.Windows.Forms.View.Details;
			this.listViewHatchHatches.SelectedIndexChanged += new System.EventHandler(this.listViewHatchHatches_SelectedIndexChanged);
			this.listViewHatchHatches.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewHatchHatches_MouseClick);
			// 
			// listViewHatchFiles
			// 
			this.listViewHatchFiles.HideSelection = false;
			this.listViewHatchFiles.Location = new System.Drawing.Point(18, 34);
			this.listViewHatchFiles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.listViewHatchFiles.MultiSelect = false;
			this.listViewHatchFiles.Name = "listViewHatchFiles";
			this.listViewHatchFiles.Size = new System.Drawing.Size(2 * 169, 259);
			this.listViewHatchFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewHatchFiles.TabIndex = 5;
			this.toolTip1.SetToolTip(this.listViewHatchFiles, "Liste aller Schraffurmusterdateien im Supportpfad");
			this.listViewHatchFiles.UseCompatibleStateImageBehavior = false;
			this.listViewHatchFiles.View = System.Windows.Forms.View.Details;
			this.listViewHatchFiles.SelectedIndexChanged += new System.EventHandler(this.listViewHatchFiles_SelectedIndexChanged);
			// 
			// comboBoxHatchGradientTransparency
			// 
			this.comboBoxHatchGradientTransparency.FormattingEnabled = true;
			this.comboBoxHatchGradientTransparency.Location = new System.Drawing.Point(342, 179);
			this.comboBoxHatchGradientTransparency.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.comboBoxHatchGradientTransparency.Name = "comboBoxHatchGradientTransparency";
			this.comboBoxHatchGradientTransparency.Size = new System.Drawing.Size(102, 28);
			this.comboBoxHatchGradientTransparency.TabIndex = 31;
			this.toolTip1.SetToolTip(this.comboBoxHatchGradientTransparency, "Transparenz auswählen");
			this.comboBoxHatchGradientTransparency.SelectedIndexChanged += new System.EventHandler(this.comboBoxHatchGradientTransparency_SelectedIndexChanged);
			// 
			// radioButtonInversCurved
			// 
			this.radioButtonInversCurved.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonInversCurved.Location = new System.Drawing.Point(410, 29);
			this.radioButtonInversCurved.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonInversCurved.Name = "radioButtonInversCurved";
			this.radioButtonInversCurved.Size = new System.Drawing.Size(36, 38);
			this.radioButtonInversCurved.TabIndex = 28;
			this.radioButtonInversCurved.TabStop = true;
			this.radioButtonInversCurved.Tag = "invcurved";
			this.toolTip1.SetToolTip(this.radioButtonInversCurved, "umgekehrt gekrümmt");
			this.radioButtonInversCurved.UseVisualStyleBackColor = true;
			this.radioButtonInversCurved.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonCurved
			// 
			this.radioButtonCurved.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonCurved.Location = new System.Drawing.Point(368, 29);
			this.radioButtonCurved.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonCurved.Name = "radioButtonCurved";
			this.radioButtonCurved.Size = new System.Drawing.Size(36, 38);
			this.radioButtonCurved.TabIndex = 27;
			this.radioButtonCurved.TabStop = true;
			this.radioButtonCurved.Tag = "curved";
			this.toolTip1.SetToolTip(this.radioButtonCurved, "gekrümmt");
			this.radioButtonCurved.UseVisualStyleBackColor = true;
			this.radioButtonCurved.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonInversHalfSpherical
			// 
			this.radioButtonInversHalfSpherical.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonInversHalfSpherical.Location = new System.Drawing.Point(325, 29);
			this.radioButtonInversHalfSpherical.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonInversHalfSpherical.Name = "radioButtonInversHalfSpherical";
			this.radioButtonInversHalfSpherical.Size = new System.Drawing.Size(36, 38);
			this.radioButtonInversHalfSpherical.TabIndex = 26;
			this.radioButtonInversHalfSpherical.TabStop = true;
			this.radioButtonInversHalfSpherical.Tag = "invhemispherical";
			this.toolTip1.SetToolTip(this.radioButtonInversHalfSpherical, "umgekehrt halbkugelförmig");
			this.radioButtonInversHalfSpherical.UseVisualStyleBackColor = true;
			this.radioButtonInversHalfSpherical.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonHalfSpherical
			// 
			this.radioButtonHalfSpherical.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonHalfSpherical.Location = new System.Drawing.Point(284, 29);
			this.radioButtonHalfSpherical.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonHalfSpherical.Name = "radioButtonHalfSpherical";
			this.radioButtonHalfSpherical.Size = new System.Drawing.Size(36, 38);
			this.radioButtonHalfSpherical.TabIndex = 25;
			this.radioButtonHalfSpherical.TabStop = true;
			this.radioButtonHalfSpherical.Tag = "hemispherical";
			this.toolTip1.SetToolTip(this.radioButtonHalfSpherical, "halbkugelförmig");
			this.radioButtonHalfSpherical.UseVisualStyleBackColor = true;
			this.radioButtonHalfSpherical.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonInversSpherical
			// 
			this.radioButtonInversSpherical.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonInversSpherical.Location = new System.Drawing.Point(242, 29);
			this.radioButtonInversSpherical.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonInversSpherical.Name = "radioButtonInversSpherical";
			this.radioButtonInversSpherical.Size = new System.Drawing.Size(36, 38);
			this.radioButtonInversSpherical.TabIndex = 24;
			this.radioButtonInversSpherical.TabStop = true;
			this.radioButtonInversSpherical.Tag = "invspherical";
			this.toolTip1.SetToolTip(this.radioButtonInversSpherical, "umgekehrt kugelförmig");
			this.radioButtonInversSpherical.UseVisualStyleBackColor = true;
			this.radioButtonInversSpherical.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonInversZylindric
			// 
			this.radioButtonInversZylindric.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonInversZylindric.Location = new System.Drawing.Point(158, 29);
			this.radioButtonInversZylindric.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonInversZylindric.Name = "radioButtonInversZylindric";
			this.radioButtonInversZylindric.Size = new System.Drawing.Size(36, 38);
			this.radioButtonInversZylindric.TabIndex = 23;
			this.radioButtonInversZylindric.TabStop = true;
			this.radioButtonInversZylindric.Tag = "invcylinder";
			this.toolTip1.SetToolTip(this.radioButtonInversZylindric, "umgekehrt zylindrisch");
			this.radioButtonInversZylindric.UseVisualStyleBackColor = true;
			this.radioButtonInversZylindric.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonSpherical
			// 
			this.radioButtonSpherical.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonSpherical.Location = new System.Drawing.Point(199, 29);
			this.radioButtonSpherical.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonSpherical.Name = "radioButtonSpherical";
			this.radioButtonSpherical.Size = new System.Drawing.Size(36, 38);
			this.radioButtonSpherical.TabIndex = 22;
			this.radioButtonSpherical.TabStop = true;
			this.radioButtonSpherical.Tag = "spherical";
			this.toolTip1.SetToolTip(this.radioButtonSpherical, "kugelförmig");
			this.radioButtonSpherical.UseVisualStyleBackColor = true;
			this.radioButtonSpherical.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonHatchGradientZylindric
			// 
			this.radioButtonHatchGradientZylindric.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonHatchGradientZylindric.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.radioButtonHatchGradientZylindric.Location = new System.Drawing.Point(116, 29);
			this.radioButtonHatchGradientZylindric.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonHatchGradientZylindric.Name = "radioButtonHatchGradientZylindric";
			this.radioButtonHatchGradientZylindric.Size = new System.Drawing.Size(36, 38);
			this.radioButtonHatchGradientZylindric.TabIndex = 21;
			this.radioButtonHatchGradientZylindric.TabStop = true;
			this.radioButtonHatchGradientZylindric.Tag = "cylinder";
			this.toolTip1.SetToolTip(this.radioButtonHatchGradientZylindric, "zylindrisch");
			this.radioButtonHatchGradientZylindric.UseVisualStyleBackColor = true;
			this.radioButtonHatchGradientZylindric.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// radioButtonHatchGradientLinear
			// 
			this.radioButtonHatchGradientLinear.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonHatchGradientLinear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.radioButtonHatchGradientLinear.Location = new System.Drawing.Point(73, 29);
			this.radioButtonHatchGradientLinear.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonHatchGradientLinear.Name = "radioButtonHatchGradientLinear";
			this.radioButtonHatchGradientLinear.Size = new System.Drawing.Size(36, 38);
			this.radioButtonHatchGradientLinear.TabIndex = 20;
			this.radioButtonHatchGradientLinear.TabStop = true;
			this.radioButtonHatchGradientLinear.Tag = "linear";
			this.toolTip1.SetToolTip(this.radioButtonHatchGradientLinear, "linear");
			this.radioButtonHatchGradientLinear.UseVisualStyleBackColor = true;
			this.radioButtonHatchGradientLinear.CheckedChanged += new System.EventHandler(this.radioButtonGradient_CheckedChanged);
			// 
			// comboBoxHatchGradientAngle
			// 
			this.comboBoxHatchGradientAngle.FormattingEnabled = true;
			this.comboBoxHatchGradientAngle.Location = new System.Drawing.Point(84, 179);
			this.comboBoxHatchGradientAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.comboBoxHatchGradientAngle.Name = "comboBoxHatchGradientAngle";
			this.comboBoxHatchGradientAngle.Size = new System.Drawing.Size(108, 28);
			this.comboBoxHatchGradientAngle.TabIndex = 19;
			this.toolTip1.SetToolTip(this.comboBoxHatchGradientAngle, "Einfügewinkel auswählen oder eingeben");
			this.comboBoxHatchGradientAngle.SelectedIndexChanged += new System.EventHandler(this.comboBoxHatchGradientAngle_SelectedIndexChanged);
			// 
			// checkBoxCommand
			// 
			this.checkBoxCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxCommand.AutoSize = true;
			this.checkBoxCommand.Location = new System.Drawing.Point(764, 110);
			this.checkBoxCommand.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxCommand.Name = "checkBoxCommand";
			this.checkBoxCommand.Size = new System.Drawing.Size(253, 24);
			this.checkBoxCommand.TabIndex = 12;
			this.checkBoxCommand.Tag = "OBJBEF";
			this.checkBoxCommand.Text = "durch Befehl definiertes Objekt";
			this.toolTip1.SetToolTip(this.checkBoxCommand, "das Objekt wird durch einen benutzerdefinierten Befehl erzeugt");
			this.checkBoxCommand.UseVisualStyleBackColor = true;
			this.checkBoxCommand.CheckedChanged += new System.EventHandler(this.checkBoxCommand_CheckedChanged);
			// 
			// checkBoxCONeutral
			// 
			this.checkBoxCONeutral.AutoSize = true;
			this.checkBoxCONeutral.Location = new System.Drawing.Point(14, 498);
			this.checkBoxCONeutral.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxCONeutral.Name = "checkBoxCONeutral";
			this.checkBoxCONeutral.Size = new System.Drawing.Size(312, 24);
			this.checkBoxCONeutral.TabIndex = 11;
			this.checkBoxCONeutral.Text = "Elemente auf neutralen Layer zeichnen";
			this.toolTip1.SetToolTip(this.checkBoxCONeutral, "Elemente, die auf dem neutralen Layer gezeichnet werden, sind in der SW- und Farb" +
					"fassung sichtbar");
			this.checkBoxCONeutral.UseVisualStyleBackColor = true;
			this.checkBoxCONeutral.CheckedChanged += new System.EventHandler(this.checkBoxArea_CheckedChanged);
			// 
			// checkBoxBWNeutral
			// 
			this.checkBoxBWNeutral.AutoSize = true;
			this.checkBoxBWNeutral.Location = new System.Drawing.Point(14, 498);
			this.checkBoxBWNeutral.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxBWNeutral.Name = "checkBoxBWNeutral";
			this.checkBoxBWNeutral.Size = new System.Drawing.Size(303, 24);
			this.checkBoxBWNeutral.TabIndex = 11;
			this.checkBoxBWNeutral.Text = "Element auf neutralen Layer zeichnen";
			this.toolTip1.SetToolTip(this.checkBoxBWNeutral, "Elemente, die auf dem neutralen Layer gezeichnet werden, sind in der SW- und Farb" +
					"fassung sichtbar");
			this.checkBoxBWNeutral.UseVisualStyleBackColor = true;
			this.checkBoxBWNeutral.CheckedChanged += new System.EventHandler(this.checkBoxArea_CheckedChanged);
			// 
			// checkBoxFixedSize
			// 
			this.checkBoxFixedSize.AutoSize = true;
			this.checkBoxFixedSize.Location = new System.Drawing.Point(18, 558);
			this.checkBoxFixedSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxFixedSize.Name = "checkBoxFixedSize";
			this.checkBoxFixedSize.Size = new System.Drawing.Size(402, 24);
			this.checkBoxFixedSize.TabIndex = 1;
			this.checkBoxFixedSize.Text = "feste Größe (keine maßstabsabhängige Skalierung)";
			this.toolTip1.SetToolTip(this.checkBoxFixedSize, "Element erhält eine feste Größe unabhängig vom Maßstab");
			this.checkBoxFixedSize.UseVisualStyleBackColor = true;
			this.checkBoxFixedSize.CheckedChanged += new System.EventHandler(this.checkBoxFixedSize_CheckedChanged);
			// 
			// checkBoxLinefixedSize
			// 
			this.checkBoxLinefixedSize.AutoSize = true;
			this.checkBoxLinefixedSize.Location = new System.Drawing.Point(18, 445);
			this.checkBoxLinefixedSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.checkBoxLinefixedSize.Name = "checkBoxLinefixedSize";
			this.checkBoxLinefixedSize.Size = new System.Drawing.Size(402, 24);
			this.checkBoxLinefixedSize.TabIndex = 1;
			this.checkBoxLinefixedSize.Text = "feste Größe (keine maßstabsabhängige Skalierung)";
			this.toolTip1.SetToolTip(this.checkBoxLinefixedSize, "Element erhält eine feste Größe unabhängig vom Maßstab");
			this.checkBoxLinefixedSize.UseVisualStyleBackColor = true;
			this.checkBoxLinefixedSize.CheckedChanged += new System.EventHandler(this.checkBoxLinefixedSize_CheckedChanged);
			// 
			// buttonDraw
			// 
			this.buttonDraw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDraw.Location = new System.Drawing.Point(891, 868);
			this.buttonDraw.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonDraw.Name = "buttonDraw";
			this.buttonDraw.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonDraw.TabIndex = 21;
			this.buttonDraw.Text = "&Zeichnen";
			this.toolTip1.SetToolTip(this.buttonDraw, "Objekt zeichnen");
			this.buttonDraw.UseVisualStyleBackColor = true;
			this.buttonDraw.Click += new System.EventHandler(this.buttonDraw_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Location = new System.Drawing.Point(748, 868);
			this.buttonDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonDelete.TabIndex = 20;
			this.buttonDelete.Text = "&Löschen";
			this.toolTip1.SetToolTip(this.buttonDelete, "Aktuell markiertes Objekt löschen");
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNew.Location = new System.Drawing.Point(606, 868);
			this.buttonNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonNew.TabIndex = 19;
			this.buttonNew.Text = "&Neu...";
			this.toolTip1.SetToolTip(this.buttonNew, "Neues Objekt erzeugen (eine Ebene unter dem aktuell markierten Objekt)");
			this.buttonNew.UseVisualStyleBackColor = true;
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonInsert
			// 
			this.buttonInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonInsert.Location = new System.Drawing.Point(464, 868);
			this.buttonInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonInsert.Name = "buttonInsert";
			this.buttonInsert.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonInsert.TabIndex = 18;
			this.buttonInsert.Text = "Einfügen...";
			this.toolTip1.SetToolTip(this.buttonInsert, "Objekt aus Zwischenablage einfügen");
			this.buttonInsert.UseVisualStyleBackColor = true;
			this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
			// 
			// buttonCopy
			// 
			this.buttonCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCopy.Location = new System.Drawing.Point(321, 868);
			this.buttonCopy.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonCopy.Name = "buttonCopy";
			this.buttonCopy.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonCopy.TabIndex = 17;
			this.buttonCopy.Text = "Kopieren";
			this.toolTip1.SetToolTip(this.buttonCopy, "Aktuell markiertes Objekt kopieren");
			this.buttonCopy.UseVisualStyleBackColor = true;
			this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
			// 
			// buttonDuplicate
			// 
			this.buttonDuplicate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDuplicate.Location = new System.Drawing.Point(179, 868);
			this.buttonDuplicate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonDuplicate.Name = "buttonDuplicate";
			this.buttonDuplicate.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonDuplicate.TabIndex = 16;
			this.buttonDuplicate.Text = "Duplizieren...";
			this.toolTip1.SetToolTip(this.buttonDuplicate, "Aktuell markiertes Objekt duplizieren");
			this.buttonDuplicate.UseVisualStyleBackColor = true;
			this.buttonDuplicate.Click += new System.EventHandler(this.buttonDuplicate_Click);
			// 
			// buttonXPlan
			// 
			this.buttonXPlan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonXPlan.Location = new System.Drawing.Point(36, 868);
			this.buttonXPlan.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonXPlan.Name = "buttonXPlan";
			this.buttonXPlan.Size = new System.Drawing.Size(2 * 63, 2 * 24);
			this.buttonXPlan.TabIndex = 15;
			this.buttonXPlan.Text = "XPlanung";
			this.toolTip1.SetToolTip(this.buttonXPlan, "XPlan-Informationen zuweisen");
			this.buttonXPlan.UseVisualStyleBackColor = true;
			this.buttonXPlan.Click += new System.EventHandler(this.buttonXPlan_Click);
			// 
			// comboBoxStepHatchAngle
			// 
			this.comboBoxStepHatchAngle.FormattingEnabled = true;
			this.comboBoxStepHatchAngle.Location = new System.Drawing.Point(127, 65);
			this.comboBoxStepHatchAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.comboBoxStepHatchAngle.Name = "comboBoxStepHatchAngle";
			this.comboBoxStepHatchAngle.Size = new System.Drawing.Size(91, 28);
			this.comboBoxStepHatchAngle.TabIndex = 17;
			this.toolTip1.SetToolTip(this.comboBoxStepHatchAngle, "Einfügewinkel auswählen oder eingeben");
			// 
			// comboBoxXPlanPlanart
			// 
			this.comboBoxXPlanPlanart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxXPlanPlanart.FormattingEnabled = true;
			this.comboBoxXPlanPlanart.Location = new System.Drawing.Point(487, 26);
			this.comboBoxXPlanPlanart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.comboBoxXPlanPlanart.Name = "comboBoxXPlanPlanart";
			this.comboBoxXPlanPlanart.Size = new System.Drawing.Size(265, 28);
			this.comboBoxXPlanPlanart.TabIndex = 43;
			this.toolTip1.SetToolTip(this.comboBoxXPlanPlanart, "Planart auswählen");
			this.comboBoxXPlanPlanart.DropDown += new System.EventHandler(this.comboBoxXPlanPlanArt_DropDown);
			this.comboBoxXPlanPlanart.SelectedIndexChanged += new System.EventHandler(this.comboBoxXPlanPlanart_SelectedIndexChanged);
			// 
			// buttonCopyXPlanDefinition
			// 
			this.buttonCopyXPlanDefinition.Location = new System.Drawing.Point(775, 115);
			this.buttonCopyXPlanDefinition.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonCopyXPlanDefinition.Name = "buttonCopyXPlanDefinition";
			this.buttonCopyXPlanDefinition.Size = new System.Drawing.Size(2 * 51, 2 * 16);
			this.buttonCopyXPlanDefinition.TabIndex = 44;
			this.buttonCopyXPlanDefinition.Text = "Übertragen...";
			this.toolTip1.SetToolTip(this.buttonCopyXPlanDefinition, "XPlan-Defnition auf andere Objekte übertragen");
			this.buttonCopyXPlanDefinition.UseVisualStyleBackColor = true;
			this.buttonCopyXPlanDefinition.Click += new System.EventHandler(this.buttonCopyXPlanDefinition_Click);
			// 
			// buttonVisualization
			// 
			this.buttonVisualization.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonVisualization.Location = new System.Drawing.Point(1109, 19);
			this.buttonVisualization.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonVisualization.Name = "buttonVisualization";
			this.buttonVisualization.Size = new System.Drawing.Size(2 * 94, 2 * 16);
			this.buttonVisualization.TabIndex = 24;
			this.buttonVisualization.Text = "Visualisierungstypen...";
			this.toolTip1.SetToolTip(this.buttonVisualization, "Bezeichnungen der Visualisierungstypen bearbeiten");
			this.buttonVisualization.UseVisualStyleBackColor = true;
			this.buttonVisualization.Click += new System.EventHandler(this.buttonVisualization_Click);
			// 
			// pictureBoxFilter
			// 
			this.pictureBoxFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBoxFilter.Image = global::SCDialogs.Properties.Resources.filter_24x24;
			this.pictureBoxFilter.Location = new System.Drawing.Point(179, 654);
			this.pictureBoxFilter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.pictureBoxFilter.Name = "pictureBoxFilter";
			this.pictureBoxFilter.Size = new System.Drawing.Size(36, 38);
			this.pictureBoxFilter.TabIndex = 1;
			this.pictureBoxFilter.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBoxFilter, "Objektfilter aktiv");
			// 
			// radioButtonXPlanPPO
			// 
			this.radioButtonXPlanPPO.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonXPlanPPO.Image = global::SCDialogs.Properties.Resources.PPOG;
			this.radioButtonXPlanPPO.Location = new System.Drawing.Point(108, 201);
			this.radioButtonXPlanPPO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonXPlanPPO.Name = "radioButtonXPlanPPO";
			this.radioButtonXPlanPPO.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonXPlanPPO.TabIndex = 12;
			this.radioButtonXPlanPPO.TabStop = true;
			this.radioButtonXPlanPPO.Tag = "5";
			this.toolTip1.SetToolTip(this.radioButtonXPlanPPO, "XPlan - punktförmiges Präsentationsobjekt");
			this.radioButtonXPlanPPO.UseVisualStyleBackColor = true;
			this.radioButtonXPlanPPO.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonXPlanLPO
			// 
			this.radioButtonXPlanLPO.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonXPlanLPO.Image = global::SCDialogs.Properties.Resources.LPOG;
			this.radioButtonXPlanLPO.Location = new System.Drawing.Point(108, 115);
			this.radioButtonXPlanLPO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonXPlanLPO.Name = "radioButtonXPlanLPO";
			this.radioButtonXPlanLPO.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonXPlanLPO.TabIndex = 8;
			this.radioButtonXPlanLPO.TabStop = true;
			this.radioButtonXPlanLPO.Tag = "4";
			this.toolTip1.SetToolTip(this.radioButtonXPlanLPO, "XPlan - lineares Präsentationsobjekt");
			this.radioButtonXPlanLPO.UseVisualStyleBackColor = true;
			this.radioButtonXPlanLPO.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonXPlanFPO
			// 
			this.radioButtonXPlanFPO.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonXPlanFPO.Image = global::SCDialogs.Properties.Resources.FPOG;
			this.radioButtonXPlanFPO.Location = new System.Drawing.Point(108, 29);
			this.radioButtonXPlanFPO.Margin = new System.Windows.Forms.Padding(0);
			this.radioButtonXPlanFPO.Name = "radioButtonXPlanFPO";
			this.radioButtonXPlanFPO.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonXPlanFPO.TabIndex = 1;
			this.radioButtonXPlanFPO.TabStop = true;
			this.radioButtonXPlanFPO.Tag = "3";
			this.toolTip1.SetToolTip(this.radioButtonXPlanFPO, "XPlan - flächenhaftes Präsentationsobjekt");
			this.radioButtonXPlanFPO.UseVisualStyleBackColor = true;
			this.radioButtonXPlanFPO.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonNutzungsschablone
			// 
			this.radioButtonNutzungsschablone.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonNutzungsschablone.Image = global::SCDialogs.Properties.Resources.NS;
			this.radioButtonNutzungsschablone.Location = new System.Drawing.Point(108, 460);
			this.radioButtonNutzungsschablone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonNutzungsschablone.Name = "radioButtonNutzungsschablone";
			this.radioButtonNutzungsschablone.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonNutzungsschablone.TabIndex = 19;
			this.radioButtonNutzungsschablone.TabStop = true;
			this.radioButtonNutzungsschablone.Tag = "8";
			this.toolTip1.SetToolTip(this.radioButtonNutzungsschablone, "Nutzungsschablone");
			this.radioButtonNutzungsschablone.UseVisualStyleBackColor = true;
			this.radioButtonNutzungsschablone.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonXPlanPTO
			// 
			this.radioButtonXPlanPTO.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonXPlanPTO.Image = global::SCDialogs.Properties.Resources.PTO;
			this.radioButtonXPlanPTO.Location = new System.Drawing.Point(108, 374);
			this.radioButtonXPlanPTO.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.radioButtonXPlanPTO.Name = "radioButtonXPlanPTO";
			this.radioButtonXPlanPTO.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonXPlanPTO.TabIndex = 17;
			this.radioButtonXPlanPTO.TabStop = true;
			this.radioButtonXPlanPTO.Tag = "7";
			this.toolTip1.SetToolTip(this.radioButtonXPlanPTO, "textförmiges Präsentationsobjekt mit punktförmiger Textgeometrie");
			this.radioButtonXPlanPTO.UseVisualStyleBackColor = true;
			this.radioButtonXPlanPTO.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonXPlanLTO
			// 
			this.radioButtonXPlanLTO.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonXPlanLTO.Image = global::SCDialogs.Properties.Resources.LTO;
			this.radioButtonXPlanLTO.Location = new System.Drawing.Point(108, 288);
			this.radioButtonXPlanLTO.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.radioButtonXPlanLTO.Name = "radioButtonXPlanLTO";
			this.radioButtonXPlanLTO.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonXPlanLTO.TabIndex = 15;
			this.radioButtonXPlanLTO.TabStop = true;
			this.radioButtonXPlanLTO.Tag = "6";
			this.toolTip1.SetToolTip(this.radioButtonXPlanLTO, "textförmiges Präsentationsobjekt mit linienförmiger Textgeometrie");
			this.radioButtonXPlanLTO.UseVisualStyleBackColor = true;
			this.radioButtonXPlanLTO.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonPoint
			// 
			this.radioButtonPoint.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonPoint.Image = global::SCDialogs.Properties.Resources.PUNKT_48x48;
			this.radioButtonPoint.Location = new System.Drawing.Point(12, 201);
			this.radioButtonPoint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonPoint.Name = "radioButtonPoint";
			this.radioButtonPoint.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonPoint.TabIndex = 11;
			this.radioButtonPoint.TabStop = true;
			this.radioButtonPoint.Tag = "2";
			this.toolTip1.SetToolTip(this.radioButtonPoint, "Objekt als punktförmig definieren");
			this.radioButtonPoint.UseVisualStyleBackColor = true;
			this.radioButtonPoint.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonLine
			// 
			this.radioButtonLine.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonLine.Image = global::SCDialogs.Properties.Resources.LINIE_48x48;
			this.radioButtonLine.Location = new System.Drawing.Point(12, 115);
			this.radioButtonLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonLine.Name = "radioButtonLine";
			this.radioButtonLine.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonLine.TabIndex = 7;
			this.radioButtonLine.TabStop = true;
			this.radioButtonLine.Tag = "1";
			this.toolTip1.SetToolTip(this.radioButtonLine, "Objekt als linear definieren");
			this.radioButtonLine.UseVisualStyleBackColor = true;
			this.radioButtonLine.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// radioButtonArea
			// 
			this.radioButtonArea.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonArea.Image = global::SCDialogs.Properties.Resources.FLAECHE_48x48;
			this.radioButtonArea.Location = new System.Drawing.Point(12, 29);
			this.radioButtonArea.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.radioButtonArea.Name = "radioButtonArea";
			this.radioButtonArea.Size = new System.Drawing.Size(63, 2 * 35);
			this.radioButtonArea.TabIndex = 0;
			this.radioButtonArea.TabStop = true;
			this.radioButtonArea.Tag = "0";
			this.toolTip1.SetToolTip(this.radioButtonArea, "Objekt als flächenhaft definieren");
			this.radioButtonArea.UseVisualStyleBackColor = true;
			this.radioButtonArea.Click += new System.EventHandler(this.radioButtonClicked);
			// 
			// buttonParkingTreeBlock
			// 
			this.buttonParkingTreeBlock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonParkingTreeBlock.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonParkingTreeBlock.Location = new System.Drawing.Point(369, 49);
			this.buttonParkingTreeBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonParkingTreeBlock.Name = "buttonParkingTreeBlock";
			this.buttonParkingTreeBlock.Size = new System.Drawing.Size(44, 32);
			this.buttonParkingTreeBlock.TabIndex = 27;
			this.toolTip1.SetToolTip(this.buttonParkingTreeBlock, "Block für Baumscheibe wählen");
			this.buttonParkingTreeBlock.UseVisualStyleBackColor = true;
			this.buttonParkingTreeBlock.Click += new System.EventHandler(this.buttonParkingTreeBlock_Click);
			// 
			// buttonParkingBlock
			// 
			this.buttonParkingBlock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonParkingBlock.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonParkingBlock.Location = new System.Drawing.Point(369, 49);
			this.buttonParkingBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonParkingBlock.Name = "buttonParkingBlock";
			this.buttonParkingBlock.Size = new System.Drawing.Size(44, 32);
			this.buttonParkingBlock.TabIndex = 27;
			this.toolTip1.SetToolTip(this.buttonParkingBlock, "Block für Stellplatz wählen");
			this.buttonParkingBlock.UseVisualStyleBackColor = true;
			this.buttonParkingBlock.Click += new System.EventHandler(this.buttonParkingBlock_Click);
			// 
			// buttonLineEndblockIsStartBlock
			// 
			this.buttonLineEndblockIsStartBlock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLineEndblockIsStartBlock.Image = ((System.Drawing.Image)(resources.GetObject("buttonLineEndblockIsStartBlock.Image")));
			this.buttonLineEndblockIsStartBlock.Location = new System.Drawing.Point(316, 66);
			this.buttonLineEndblockIsStartBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLineEndblockIsStartBlock.Name = "buttonLineEndblockIsStartBlock";
			this.buttonLineEndblockIsStartBlock.Size = new System.Drawing.Size(44, 32);
			this.buttonLineEndblockIsStartBlock.TabIndex = 13;
			this.toolTip1.SetToolTip(this.buttonLineEndblockIsStartBlock, "Anfangs- als Endblock übernehmen");
			this.buttonLineEndblockIsStartBlock.UseVisualStyleBackColor = true;
			this.buttonLineEndblockIsStartBlock.Click += new System.EventHandler(this.buttonLineEndblockIsStartBlock_Click);
			// 
			// buttonLineSearchEndblock
			// 
			this.buttonLineSearchEndblock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLineSearchEndblock.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLineSearchEndblock.Location = new System.Drawing.Point(369, 66);
			this.buttonLineSearchEndblock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLineSearchEndblock.Name = "buttonLineSearchEndblock";
			this.buttonLineSearchEndblock.Size = new System.Drawing.Size(44, 32);
			this.buttonLineSearchEndblock.TabIndex = 12;
			this.toolTip1.SetToolTip(this.buttonLineSearchEndblock, "Endblock suchen");
			this.buttonLineSearchEndblock.UseVisualStyleBackColor = true;
			this.buttonLineSearchEndblock.Click += new System.EventHandler(this.buttonLineSearchEndBlock_Click);
			// 
			// buttonLineSearchStartBlock
			// 
			this.buttonLineSearchStartBlock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLineSearchStartBlock.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLineSearchStartBlock.Location = new System.Drawing.Point(369, 25);
			this.buttonLineSearchStartBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLineSearchStartBlock.Name = "buttonLineSearchStartBlock";
			this.buttonLineSearchStartBlock.Size = new System.Drawing.Size(44, 32);
			this.buttonLineSearchStartBlock.TabIndex = 11;
			this.toolTip1.SetToolTip(this.buttonLineSearchStartBlock, "Anfangsblock suchen");
			this.buttonLineSearchStartBlock.UseVisualStyleBackColor = true;
			this.buttonLineSearchStartBlock.Click += new System.EventHandler(this.buttonLineSearchStartBlock_Click);
			// 
			// buttonSymbolBlockSearch
			// 
			this.buttonSymbolBlockSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSymbolBlockSearch.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonSymbolBlockSearch.Location = new System.Drawing.Point(558, 20);
			this.buttonSymbolBlockSearch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSymbolBlockSearch.Name = "buttonSymbolBlockSearch";
			this.buttonSymbolBlockSearch.Size = new System.Drawing.Size(44, 32);
			this.buttonSymbolBlockSearch.TabIndex = 27;
			this.toolTip1.SetToolTip(this.buttonSymbolBlockSearch, "Symbol suchen");
			this.buttonSymbolBlockSearch.UseVisualStyleBackColor = true;
			this.buttonSymbolBlockSearch.Click += new System.EventHandler(this.buttonSymbolBlockSearch_Click);
			// 
			// buttonHatchRGBColor
			// 
			this.buttonHatchRGBColor.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonHatchRGBColor.Location = new System.Drawing.Point(410, 119);
			this.buttonHatchRGBColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonHatchRGBColor.Name = "buttonHatchRGBColor";
			this.buttonHatchRGBColor.Size = new System.Drawing.Size(40, 35);
			this.buttonHatchRGBColor.TabIndex = 18;
			this.toolTip1.SetToolTip(this.buttonHatchRGBColor, "RGB-Farbe wählen");
			this.buttonHatchRGBColor.UseVisualStyleBackColor = true;
			this.buttonHatchRGBColor.Click += new System.EventHandler(this.buttonHatchRGBColor_Click);
			// 
			// buttonHatchCADColorValue
			// 
			this.buttonHatchCADColorValue.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonHatchCADColorValue.Location = new System.Drawing.Point(168, 119);
			this.buttonHatchCADColorValue.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonHatchCADColorValue.Name = "buttonHatchCADColorValue";
			this.buttonHatchCADColorValue.Size = new System.Drawing.Size(40, 35);
			this.buttonHatchCADColorValue.TabIndex = 17;
			this.toolTip1.SetToolTip(this.buttonHatchCADColorValue, "Farbindex wählen");
			this.buttonHatchCADColorValue.UseVisualStyleBackColor = true;
			this.buttonHatchCADColorValue.Click += new System.EventHandler(this.buttonHatchCADColorValue_Click);
			// 
			// buttonHatchGradientColor2
			// 
			this.buttonHatchGradientColor2.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonHatchGradientColor2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonHatchGradientColor2.Location = new System.Drawing.Point(405, 75);
			this.buttonHatchGradientColor2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonHatchGradientColor2.Name = "buttonHatchGradientColor2";
			this.buttonHatchGradientColor2.Size = new System.Drawing.Size(40, 35);
			this.buttonHatchGradientColor2.TabIndex = 18;
			this.toolTip1.SetToolTip(this.buttonHatchGradientColor2, "Farbe 2 wählen");
			this.buttonHatchGradientColor2.UseVisualStyleBackColor = true;
			this.buttonHatchGradientColor2.Click += new System.EventHandler(this.buttonHatchGradientColor2_Click);
			// 
			// buttonHatchGradientColor1
			// 
			this.buttonHatchGradientColor1.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonHatchGradientColor1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonHatchGradientColor1.Location = new System.Drawing.Point(238, 75);
			this.buttonHatchGradientColor1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonHatchGradientColor1.Name = "buttonHatchGradientColor1";
			this.buttonHatchGradientColor1.Size = new System.Drawing.Size(40, 35);
			this.buttonHatchGradientColor1.TabIndex = 17;
			this.toolTip1.SetToolTip(this.buttonHatchGradientColor1, "Farbe 1 wählen");
			this.buttonHatchGradientColor1.UseVisualStyleBackColor = true;
			this.buttonHatchGradientColor1.Click += new System.EventHandler(this.buttonHatchGradientColor1_Click);
			// 
			// buttonSignatureCopyBlocknameCO
			// 
			this.buttonSignatureCopyBlocknameCO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSignatureCopyBlocknameCO.Image = global::SCDialogs.Properties.Resources.arrowdown_16x16;
			this.buttonSignatureCopyBlocknameCO.Location = new System.Drawing.Point(316, 435);
			this.buttonSignatureCopyBlocknameCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignatureCopyBlocknameCO.Name = "buttonSignatureCopyBlocknameCO";
			this.buttonSignatureCopyBlocknameCO.Size = new System.Drawing.Size(44, 32);
			this.buttonSignatureCopyBlocknameCO.TabIndex = 49;
			this.toolTip1.SetToolTip(this.buttonSignatureCopyBlocknameCO, "Blockname von Randsignatur übernehmen");
			this.buttonSignatureCopyBlocknameCO.UseVisualStyleBackColor = true;
			this.buttonSignatureCopyBlocknameCO.Click += new System.EventHandler(this.buttonSignatureCopyBlocknameCO_Click);
			// 
			// buttonSignatureEdgeBlockCO
			// 
			this.buttonSignatureEdgeBlockCO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSignatureEdgeBlockCO.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonSignatureEdgeBlockCO.Location = new System.Drawing.Point(369, 435);
			this.buttonSignatureEdgeBlockCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignatureEdgeBlockCO.Name = "buttonSignatureEdgeBlockCO";
			this.buttonSignatureEdgeBlockCO.Size = new System.Drawing.Size(44, 32);
			this.buttonSignatureEdgeBlockCO.TabIndex = 48;
			this.toolTip1.SetToolTip(this.buttonSignatureEdgeBlockCO, "Symbol suchen");
			this.buttonSignatureEdgeBlockCO.UseVisualStyleBackColor = true;
			this.buttonSignatureEdgeBlockCO.Click += new System.EventHandler(this.buttonSignatureEdgeBlockCO_Click);
			// 
			// buttonSignature100CO
			// 
			this.buttonSignature100CO.Image = global::SCDialogs.Properties.Resources.percent_16x16;
			this.buttonSignature100CO.Location = new System.Drawing.Point(271, 202);
			this.buttonSignature100CO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignature100CO.Name = "buttonSignature100CO";
			this.buttonSignature100CO.Size = new System.Drawing.Size(44, 35);
			this.buttonSignature100CO.TabIndex = 37;
			this.toolTip1.SetToolTip(this.buttonSignature100CO, "auf 100% zurücksetzen");
			this.buttonSignature100CO.UseVisualStyleBackColor = true;
			this.buttonSignature100CO.Click += new System.EventHandler(this.buttonSignature100CO_Click);
			// 
			// buttonSignatureBlockCO
			// 
			this.buttonSignatureBlockCO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSignatureBlockCO.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonSignatureBlockCO.Location = new System.Drawing.Point(369, 34);
			this.buttonSignatureBlockCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignatureBlockCO.Name = "buttonSignatureBlockCO";
			this.buttonSignatureBlockCO.Size = new System.Drawing.Size(44, 32);
			this.buttonSignatureBlockCO.TabIndex = 28;
			this.toolTip1.SetToolTip(this.buttonSignatureBlockCO, "Symbol suchen");
			this.buttonSignatureBlockCO.UseVisualStyleBackColor = true;
			this.buttonSignatureBlockCO.Click += new System.EventHandler(this.buttonSignatureBlockCO_Click);
			// 
			// buttonSignatureCopyBlocknameBW
			// 
			this.buttonSignatureCopyBlocknameBW.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSignatureCopyBlocknameBW.Image = global::SCDialogs.Properties.Resources.arrowdown_16x16;
			this.buttonSignatureCopyBlocknameBW.Location = new System.Drawing.Point(316, 435);
			this.buttonSignatureCopyBlocknameBW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignatureCopyBlocknameBW.Name = "buttonSignatureCopyBlocknameBW";
			this.buttonSignatureCopyBlocknameBW.Size = new System.Drawing.Size(44, 32);
			this.buttonSignatureCopyBlocknameBW.TabIndex = 49;
			this.toolTip1.SetToolTip(this.buttonSignatureCopyBlocknameBW, "Blockname von Randsignatur übernehmen");
			this.buttonSignatureCopyBlocknameBW.UseVisualStyleBackColor = true;
			this.buttonSignatureCopyBlocknameBW.Click += new System.EventHandler(this.buttonSignatureCopyBlocknameBW_Click);
			// 
			// buttonSignatureEdgeBlockBW
			// 
			this.buttonSignatureEdgeBlockBW.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSignatureEdgeBlockBW.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonSignatureEdgeBlockBW.Location = new System.Drawing.Point(369, 435);
			this.buttonSignatureEdgeBlockBW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignatureEdgeBlockBW.Name = "buttonSignatureEdgeBlockBW";
			this.buttonSignatureEdgeBlockBW.Size = new System.Drawing.Size(44, 32);
			this.buttonSignatureEdgeBlockBW.TabIndex = 48;
			this.toolTip1.SetToolTip(this.buttonSignatureEdgeBlockBW, "Symbol suchen");
			this.buttonSignatureEdgeBlockBW.UseVisualStyleBackColor = true;
			this.buttonSignatureEdgeBlockBW.Click += new System.EventHandler(this.buttonSignatureEdgeBlockBW_Click);
			// 
			// buttonSignature100BW
			// 
			this.buttonSignature100BW.Image = global::SCDialogs.Properties.Resources.percent_16x16;
			this.buttonSignature100BW.Location = new System.Drawing.Point(271, 202);
			this.buttonSignature100BW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignature100BW.Name = "buttonSignature100BW";
			this.buttonSignature100BW.Size = new System.Drawing.Size(44, 35);
			this.buttonSignature100BW.TabIndex = 37;
			this.toolTip1.SetToolTip(this.buttonSignature100BW, "auf 100% zurücksetzen");
			this.buttonSignature100BW.UseVisualStyleBackColor = true;
			this.buttonSignature100BW.Click += new System.EventHandler(this.buttonSignature100BW_Click);
			// 
			// buttonSignatureBlockBW
			// 
			this.buttonSignatureBlockBW.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonSignatureBlockBW.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonSignatureBlockBW.Location = new System.Drawing.Point(369, 34);
			this.buttonSignatureBlockBW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonSignatureBlockBW.Name = "buttonSignatureBlockBW";
			this.buttonSignatureBlockBW.Size = new System.Drawing.Size(44, 32);
			this.buttonSignatureBlockBW.TabIndex = 28;
			this.toolTip1.SetToolTip(this.buttonSignatureBlockBW, "Symbol suchen");
			this.buttonSignatureBlockBW.UseVisualStyleBackColor = true;
			this.buttonSignatureBlockBW.Click += new System.EventHandler(this.buttonSignatureBlockBW_Click);
			// 
			// buttonBroadWideLinetypeCO
			// 
			this.buttonBroadWideLinetypeCO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBroadWideLinetypeCO.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonBroadWideLinetypeCO.Location = new System.Drawing.Point(369, 306);
			this.buttonBroadWideLinetypeCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonBroadWideLinetypeCO.Name = "buttonBroadWideLinetypeCO";
			this.buttonBroadWideLinetypeCO.Size = new System.Drawing.Size(44, 32);
			this.buttonBroadWideLinetypeCO.TabIndex = 38;
			this.toolTip1.SetToolTip(this.buttonBroadWideLinetypeCO, "Linientyp auswählen");
			this.buttonBroadWideLinetypeCO.UseVisualStyleBackColor = true;
			this.buttonBroadWideLinetypeCO.Click += new System.EventHandler(this.buttonBroadWideLinetypeCO_Click);
			// 
			// buttonBroadWideBlockCO
			// 
			this.buttonBroadWideBlockCO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBroadWideBlockCO.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonBroadWideBlockCO.Location = new System.Drawing.Point(369, 65);
			this.buttonBroadWideBlockCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonBroadWideBlockCO.Name = "buttonBroadWideBlockCO";
			this.buttonBroadWideBlockCO.Size = new System.Drawing.Size(44, 32);
			this.buttonBroadWideBlockCO.TabIndex = 37;
			this.toolTip1.SetToolTip(this.buttonBroadWideBlockCO, "Block suchen");
			this.buttonBroadWideBlockCO.UseVisualStyleBackColor = true;
			this.buttonBroadWideBlockCO.Click += new System.EventHandler(this.buttonBroadWideBlockCO_Click);
			// 
			// buttonBroadWideLinetypeBW
			// 
			this.buttonBroadWideLinetypeBW.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBroadWideLinetypeBW.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonBroadWideLinetypeBW.Location = new System.Drawing.Point(369, 306);
			this.buttonBroadWideLinetypeBW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonBroadWideLinetypeBW.Name = "buttonBroadWideLinetypeBW";
			this.buttonBroadWideLinetypeBW.Size = new System.Drawing.Size(44, 32);
			this.buttonBroadWideLinetypeBW.TabIndex = 38;
			this.toolTip1.SetToolTip(this.buttonBroadWideLinetypeBW, "Linientyp auswählen");
			this.buttonBroadWideLinetypeBW.UseVisualStyleBackColor = true;
			this.buttonBroadWideLinetypeBW.Click += new System.EventHandler(this.buttonBroadWideLinetypeBW_Click);
			// 
			// buttonBroadWideBlockBW
			// 
			this.buttonBroadWideBlockBW.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBroadWideBlockBW.Image = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonBroadWideBlockBW.Location = new System.Drawing.Point(369, 65);
			this.buttonBroadWideBlockBW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonBroadWideBlockBW.Name = "buttonBroadWideBlockBW";
			this.buttonBroadWideBlockBW.Size = new System.Drawing.Size(44, 32);
			this.buttonBroadWideBlockBW.TabIndex = 37;
			this.toolTip1.SetToolTip(this.buttonBroadWideBlockBW, "Block suchen");
			this.buttonBroadWideBlockBW.UseVisualStyleBackColor = true;
			this.buttonBroadWideBlockBW.Click += new System.EventHandler(this.buttonBroadWideBlockBW_Click);
			// 
			// buttonLayerNeutralLinetype
			// 
			this.buttonLayerNeutralLinetype.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLayerNeutralLinetype.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLayerNeutralLinetype.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonLayerNeutralLinetype.Location = new System.Drawing.Point(366, 158);
			this.buttonLayerNeutralLinetype.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLayerNeutralLinetype.Name = "buttonLayerNeutralLinetype";
			this.buttonLayerNeutralLinetype.Size = new System.Drawing.Size(44, 32);
			this.buttonLayerNeutralLinetype.TabIndex = 48;
			this.toolTip1.SetToolTip(this.buttonLayerNeutralLinetype, "Linientyp für neutrale Darstellung auswählen");
			this.buttonLayerNeutralLinetype.UseVisualStyleBackColor = true;
			this.buttonLayerNeutralLinetype.Click += new System.EventHandler(this.buttonLayerNeutralLinetype_Click);
			// 
			// buttonLayerNeutralRGB
			// 
			this.buttonLayerNeutralRGB.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLayerNeutralRGB.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLayerNeutralRGB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonLayerNeutralRGB.Location = new System.Drawing.Point(366, 72);
			this.buttonLayerNeutralRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLayerNeutralRGB.Name = "buttonLayerNeutralRGB";
			this.buttonLayerNeutralRGB.Size = new System.Drawing.Size(44, 32);
			this.buttonLayerNeutralRGB.TabIndex = 47;
			this.toolTip1.SetToolTip(this.buttonLayerNeutralRGB, "Farbe für neutrale Darstellung auswählen");
			this.buttonLayerNeutralRGB.UseVisualStyleBackColor = true;
			this.buttonLayerNeutralRGB.Click += new System.EventHandler(this.buttonLayerNeutralRGB_Click);
			// 
			// buttonLayerNeutralColor
			// 
			this.buttonLayerNeutralColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLayerNeutralColor.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLayerNeutralColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonLayerNeutralColor.Location = new System.Drawing.Point(198, 72);
			this.buttonLayerNeutralColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLayerNeutralColor.Name = "buttonLayerNeutralColor";
			this.buttonLayerNeutralColor.Size = new System.Drawing.Size(44, 32);
			this.buttonLayerNeutralColor.TabIndex = 46;
			this.toolTip1.SetToolTip(this.buttonLayerNeutralColor, "Farbe für neutrale Darstellung auswählen");
			this.buttonLayerNeutralColor.UseVisualStyleBackColor = true;
			this.buttonLayerNeutralColor.Click += new System.EventHandler(this.buttonLayerNeutralColor_Click);
			// 
			// buttonLayerCOLinetype
			// 
			this.buttonLayerCOLinetype.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLayerCOLinetype.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLayerCOLinetype.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonLayerCOLinetype.Location = new System.Drawing.Point(366, 158);
			this.buttonLayerCOLinetype.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLayerCOLinetype.Name = "buttonLayerCOLinetype";
			this.buttonLayerCOLinetype.Size = new System.Drawing.Size(44, 32);
			this.buttonLayerCOLinetype.TabIndex = 48;
			this.toolTip1.SetToolTip(this.buttonLayerCOLinetype, "Linientyp für Farbdarstellung auswählen");
			this.buttonLayerCOLinetype.UseVisualStyleBackColor = true;
			this.buttonLayerCOLinetype.Click += new System.EventHandler(this.buttonLayerCOLinetype_Click);
			// 
			// buttonLayerCORGB
			// 
			this.buttonLayerCORGB.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonLayerCORGB.BackgroundImage = global::SCDialogs.Properties.Resources.searchfile_16x16;
			this.buttonLayerCORGB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.buttonLayerCORGB.Location = new System.Drawing.Point(366, 72);
			this.buttonLayerCORGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.buttonLayerCORGB.Name = "buttonLayerCORGB";
			this.buttonLayerCORGB.Size = new System.Drawing.Size(44, 32);
			this.buttonLayerCORGB.TabIndex = 47;
			this.toolTip1.SetToolTip(this.buttonLayerCORGB, "Farbe für Farbdarstellung auswählen");
			this.buttonLayerCORGB.UseVisualStyleBackColor = true;
			this.buttonLayerCORGB.Click += new System.EventHandler(this.buttonLayerCORGB_Click);
			// 
			// buttonCOColor
			// 
			this.buttonCOColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		}
	}
}
