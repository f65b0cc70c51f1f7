using System;
using System.Drawing;
using System.Windows.Forms;
using HPControls;

namespace SCDialogs
{
  public partial class dlgObjectManagment : Form
  {
    private void InitializeComponentPart3()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgObjectManagment));
      //
      // buttonCOColor
      //
      buttonCOColor.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonCOColor.BackgroundImageLayout = ImageLayout.Center;
      buttonCOColor.Location = new System.Drawing.Point(198, 72);
      buttonCOColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonCOColor.Name = "buttonCOColor";
      buttonCOColor.Size = new System.Drawing.Size(44, 32);
      buttonCOColor.TabIndex = 46;
      this.toolTip1.SetToolTip(this.buttonCOColor, "Farbe für Farbdarstellung auswählen");
      buttonCOColor.UseVisualStyleBackColor = true;
      buttonCOColor.Click += new System.EventHandler(this.buttonCOColor_Click);
      //
      // buttonLayerBWLinetype
      //
      buttonLayerBWLinetype.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonLayerBWLinetype.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonLayerBWLinetype.BackgroundImageLayout = ImageLayout.Center;
      buttonLayerBWLinetype.Location = new System.Drawing.Point(366, 158);
      buttonLayerBWLinetype.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonLayerBWLinetype.Name = "buttonLayerBWLinetype";
      buttonLayerBWLinetype.Size = new System.Drawing.Size(44, 32);
      buttonLayerBWLinetype.TabIndex = 48;
      toolTip1.SetToolTip(buttonLayerBWLinetype, "Linientyp für S/W-Darstellung auswählen");
      buttonLayerBWLinetype.UseVisualStyleBackColor = true;
      buttonLayerBWLinetype.Click += new System.EventHandler(buttonLayerBWLinetype_Click);
      //
      // buttonBWRGB
      //
      buttonBWRGB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonBWRGB.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonBWRGB.BackgroundImageLayout = ImageLayout.Center;
      buttonBWRGB.Location = new System.Drawing.Point(366, 72);
      buttonBWRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonBWRGB.Name = "buttonBWRGB";
      buttonBWRGB.Size = new System.Drawing.Size(44, 32);
      buttonBWRGB.TabIndex = 47;
      this.toolTip1.SetToolTip(this.buttonBWRGB, "Farbe für S/W-Darstellung auswählen");
      buttonBWRGB.UseVisualStyleBackColor = true;
      buttonBWRGB.Click += new System.EventHandler(this.buttonBWRGB_Click);
      //
      // buttonBWColor
      //
      buttonBWColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonBWColor.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonBWColor.BackgroundImageLayout = ImageLayout.Center;
      buttonBWColor.Location = new System.Drawing.Point(198, 72);
      buttonBWColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonBWColor.Name = "buttonBWColor";
      buttonBWColor.Size = new System.Drawing.Size(44, 32);
      buttonBWColor.TabIndex = 46;
      this.toolTip1.SetToolTip(this.buttonBWColor, "Farbe für S/W-Darstellung auswählen");
      buttonBWColor.UseVisualStyleBackColor = true;
      buttonBWColor.Click += new System.EventHandler(this.buttonBWColor_Click);
      //
      // buttonLayerAreaborderLinetype
      //
      buttonLayerAreaborderLinetype.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonLayerAreaborderLinetype.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonLayerAreaborderLinetype.BackgroundImageLayout = ImageLayout.Center;
      buttonLayerAreaborderLinetype.Location = new System.Drawing.Point(366, 158);
      buttonLayerAreaborderLinetype.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonLayerAreaborderLinetype.Name = "buttonLayerAreaborderLinetype";
      buttonLayerAreaborderLinetype.Size = new System.Drawing.Size(44, 32);
      buttonLayerAreaborderLinetype.TabIndex = 48;
      toolTip1.SetToolTip(buttonLayerAreaborderLinetype, "Linientyp für Flächenbegrenzungen auswählen");
      buttonLayerAreaborderLinetype.UseVisualStyleBackColor = true;
      buttonLayerAreaborderLinetype.Click += new System.EventHandler(buttonLayerAreaLinetype_Click);
      //
      // buttonLayerAreaColorRGB
      //
      buttonLayerAreaColorRGB.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonLayerAreaColorRGB.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonLayerAreaColorRGB.BackgroundImageLayout = ImageLayout.Center;
      buttonLayerAreaColorRGB.Location = new System.Drawing.Point(366, 72);
      buttonLayerAreaColorRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonLayerAreaColorRGB.Name = "buttonLayerAreaColorRGB";
      buttonLayerAreaColorRGB.Size = new System.Drawing.Size(44, 32);
      buttonLayerAreaColorRGB.TabIndex = 47;
      toolTip1.SetToolTip(buttonLayerAreaColorRGB, "Farbe für Flächenbegrenzungen auswählen");
      buttonLayerAreaColorRGB.UseVisualStyleBackColor = true;
      buttonLayerAreaColorRGB.Click += new System.EventHandler(buttonLayerAreaColorRGB_Click);
      //
      // buttonLayerAreaborderColor
      //
      buttonLayerAreaborderColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonLayerAreaborderColor.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonLayerAreaborderColor.BackgroundImageLayout = ImageLayout.Center;
      buttonLayerAreaborderColor.Location = new System.Drawing.Point(198, 72);
      buttonLayerAreaborderColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonLayerAreaborderColor.Name = "buttonLayerAreaborderColor";
      buttonLayerAreaborderColor.Size = new System.Drawing.Size(44, 32);
      buttonLayerAreaborderColor.TabIndex = 46;
      toolTip1.SetToolTip(buttonLayerAreaborderColor, "Farbe für Flächenbegrenzungen auswählen");
      buttonLayerAreaborderColor.UseVisualStyleBackColor = true;
      buttonLayerAreaborderColor.Click += new System.EventHandler(buttonLayerAreaColor_Click);
      //
      // buttonLegendBlockSearch
      //
      buttonLegendBlockSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonLegendBlockSearch.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonLegendBlockSearch.BackgroundImageLayout = ImageLayout.Center;
      buttonLegendBlockSearch.Location = new System.Drawing.Point(558, 318);
      buttonLegendBlockSearch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonLegendBlockSearch.Name = "buttonLegendBlockSearch";
      buttonLegendBlockSearch.Size = new System.Drawing.Size(44, 32);
      buttonLegendBlockSearch.TabIndex = 27;
      toolTip1.SetToolTip(buttonLegendBlockSearch, "Block für Legende auswählen");
      buttonLegendBlockSearch.UseVisualStyleBackColor = true;
      buttonLegendBlockSearch.Click += new System.EventHandler(buttonLegendBlockSearch_Click);
      //
      // pictureBoxWarningXPlanObject
      //
      pictureBoxWarningXPlanObject.Image = SCDialogs.Properties.Resources.achtung_16x16;
      pictureBoxWarningXPlanObject.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxWarningXPlanObject.InitialImage")));
      pictureBoxWarningXPlanObject.Location = new System.Drawing.Point(192, 121);
      pictureBoxWarningXPlanObject.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      pictureBoxWarningXPlanObject.Name = "pictureBoxWarningXPlanObject";
      pictureBoxWarningXPlanObject.Size = new System.Drawing.Size(18, 20);
      pictureBoxWarningXPlanObject.TabIndex = 47;
      pictureBoxWarningXPlanObject.TabStop = false;
      toolTip1.SetToolTip(pictureBoxWarningXPlanObject, "Anzeige \"Alle Planarten\", Definitionen für B-Plan und F-Plan stimmen aber nicht überein");
      //
      // pictureBoxWarningXPlanDescription
      //
      pictureBoxWarningXPlanDescription.Image = SCDialogs.Properties.Resources.achtung_16x16;
      pictureBoxWarningXPlanDescription.Location = new System.Drawing.Point(192, 74);
      pictureBoxWarningXPlanDescription.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      pictureBoxWarningXPlanDescription.Name = "pictureBoxWarningXPlanDescription";
      pictureBoxWarningXPlanDescription.Size = new System.Drawing.Size(18, 20);
      pictureBoxWarningXPlanDescription.TabIndex = 46;
      pictureBoxWarningXPlanDescription.TabStop = false;
      toolTip1.SetToolTip(pictureBoxWarningXPlanDescription, "Anzeige \"Alle Planarten\", Definitionen für B-Plan und F-Plan stimmen aber nicht überein");
      //
      // buttonXPlanV4Remove
      //
      buttonXPlanV4Remove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonXPlanV4Remove.BackgroundImageLayout = ImageLayout.Center;
      buttonXPlanV4Remove.Image = SCDialogs.Properties.Resources.delete_16x16;
      buttonXPlanV4Remove.Location = new System.Drawing.Point(834, 342);
      buttonXPlanV4Remove.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonXPlanV4Remove.Name = "buttonXPlanV4Remove";
      buttonXPlanV4Remove.Size = new System.Drawing.Size(44, 32);
      buttonXPlanV4Remove.TabIndex = 34;
      toolTip1.SetToolTip(buttonXPlanV4Remove, "XPlanGML V4 Zuordnung entfernen");
      buttonXPlanV4Remove.UseVisualStyleBackColor = true;
      buttonXPlanV4Remove.Visible = false;
      buttonXPlanV4Remove.Click += new System.EventHandler(buttonXPlanV4Remove_Click);
      //
      // buttonXPlanV4Search
      //
      buttonXPlanV4Search.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonXPlanV4Search.BackgroundImageLayout = ImageLayout.Center;
      buttonXPlanV4Search.Image = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonXPlanV4Search.Location = new System.Drawing.Point(774, 342);
      buttonXPlanV4Search.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonXPlanV4Search.Name = "buttonXPlanV4Search";
      buttonXPlanV4Search.Size = new System.Drawing.Size(44, 32);
      buttonXPlanV4Search.TabIndex = 33;
      toolTip1.SetToolTip(buttonXPlanV4Search, "XPlanGML V4 auswählen");
      buttonXPlanV4Search.UseVisualStyleBackColor = true;
      buttonXPlanV4Search.Visible = false;
      buttonXPlanV4Search.Click += new System.EventHandler(buttonXPlanV4Search_Click);
      //
      // buttonXPlanV3Remove
      //
      buttonXPlanV3Remove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonXPlanV3Remove.BackgroundImageLayout = ImageLayout.Center;
      buttonXPlanV3Remove.Image = SCDialogs.Properties.Resources.delete_16x16;
      buttonXPlanV3Remove.Location = new System.Drawing.Point(845, 68);
      buttonXPlanV3Remove.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonXPlanV3Remove.Name = "buttonXPlanV3Remove";
      buttonXPlanV3Remove.Size = new System.Drawing.Size(33, 31);
      buttonXPlanV3Remove.TabIndex = 28;
      toolTip1.SetToolTip(buttonXPlanV3Remove, "XPlanGML Zuordnung entfernen");
      buttonXPlanV3Remove.UseVisualStyleBackColor = true;
      buttonXPlanV3Remove.Click += new System.EventHandler(buttonXPlanV3Remove_Click);
      //
      // buttonXPlanV3Search
      //
      buttonXPlanV3Search.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonXPlanV3Search.BackgroundImageLayout = ImageLayout.Center;
      buttonXPlanV3Search.Image = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonXPlanV3Search.Location = new System.Drawing.Point(775, 68);
      buttonXPlanV3Search.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonXPlanV3Search.Name = "buttonXPlanV3Search";
      buttonXPlanV3Search.Size = new System.Drawing.Size(50, 32);
      buttonXPlanV3Search.TabIndex = 27;
      toolTip1.SetToolTip(buttonXPlanV3Search, "XPlanGML auswählen");
      buttonXPlanV3Search.UseVisualStyleBackColor = true;
      buttonXPlanV3Search.Click += new System.EventHandler(buttonXPlanV3Search_Click);
      //
      // buttonSearchTypus
      //
      buttonSearchTypus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonSearchTypus.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonSearchTypus.BackgroundImageLayout = ImageLayout.Center;
      buttonSearchTypus.Location = new System.Drawing.Point(1253, 58);
      buttonSearchTypus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonSearchTypus.Name = "buttonSearchTypus";
      buttonSearchTypus.Size = new System.Drawing.Size(44, 32);
      buttonSearchTypus.TabIndex = 7;
      toolTip1.SetToolTip(buttonSearchTypus, "Bezeichnung der Visualisierungstypen bearbeiten");
      buttonSearchTypus.UseVisualStyleBackColor = true;
      buttonSearchTypus.Click += new System.EventHandler(buttonSearchTypus_Click);
      //
      // buttonSearchCode
      //
      buttonSearchCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      buttonSearchCode.BackgroundImage = SCDialogs.Properties.Resources.searchfile_16x16;
      buttonSearchCode.BackgroundImageLayout = ImageLayout.Center;
      buttonSearchCode.Location = new System.Drawing.Point(764, 19);
      buttonSearchCode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonSearchCode.Name = "buttonSearchCode";
      buttonSearchCode.Size = new System.Drawing.Size(44, 32);
      buttonSearchCode.TabIndex = 4;
      toolTip1.SetToolTip(buttonSearchCode, "SelraTix-Objekt über Schlüssel suchen");
      buttonSearchCode.UseVisualStyleBackColor = true;
      buttonSearchCode.Click += new System.EventHandler(buttonSearchCode_Click);
      //
      // buttonNext
      //
      buttonNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      buttonNext.Image = ((System.Drawing.Image)(resources.GetObject("buttonNext.Image")));
      buttonNext.Location = new System.Drawing.Point(333, 652);
      buttonNext.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonNext.Name = "buttonNext";
      buttonNext.Size = new System.Drawing.Size(44, 35);
      buttonNext.TabIndex = 26;
      toolTip1.SetToolTip(buttonNext, "nächstes Objekt markieren");
      buttonNext.UseVisualStyleBackColor = true;
      buttonNext.Click += new System.EventHandler(buttonNext_Click);
      //
      // buttonPrevious
      //
      buttonPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      buttonPrevious.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrevious.Image")));
      buttonPrevious.Location = new System.Drawing.Point(36, 652);
      buttonPrevious.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonPrevious.Name = "buttonPrevious";
      buttonPrevious.Size = new System.Drawing.Size(44, 35);
      buttonPrevious.TabIndex = 25;
      toolTip1.SetToolTip(buttonPrevious, "Vorheriges Objekt markieren");
      buttonPrevious.UseVisualStyleBackColor = true;
      buttonPrevious.Click += new System.EventHandler(buttonPrevious_Click);
      //
      // pictureBoxHatchPreview
      //
      pictureBoxHatchPreview.Location = new System.Drawing.Point(420, 455);
      pictureBoxHatchPreview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      pictureBoxHatchPreview.Name = "pictureBoxHatchPreview";
      pictureBoxHatchPreview.Size = new System.Drawing.Size(458, 155);
      pictureBoxHatchPreview.TabIndex = 30;
      pictureBoxHatchPreview.TabStop = false;
      toolTip1.SetToolTip(pictureBoxHatchPreview, "Klicken, um Vorschau anzuzeigen/zu aktualisieren");
      //
      // radioButtonIsland
      //
      radioButtonIsland.AutoSize = true;
      radioButtonIsland.Location = new System.Drawing.Point(3, 4);
      radioButtonIsland.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      radioButtonIsland.Name = "radioButtonIsland";
      radioButtonIsland.Size = new System.Drawing.Size(111, 24);
      radioButtonIsland.TabIndex = 0;
      radioButtonIsland.TabStop = true;
      radioButtonIsland.Tag = "0";
      radioButtonIsland.Text = "Inselfläche";
      toolTip1.SetToolTip(radioButtonIsland, resources.GetString("radioButtonIsland.ToolTip"));
      radioButtonIsland.UseVisualStyleBackColor = true;
      radioButtonIsland.CheckedChanged += new System.EventHandler(this.radioButtonIsland_CheckedChanged);
      //
      // radioButtonOverlay
      //
      radioButtonOverlay.AutoSize = true;
      radioButtonOverlay.Location = new System.Drawing.Point(3, 30);
      radioButtonOverlay.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      radioButtonOverlay.Name = "radioButtonOverlay";
      radioButtonOverlay.Size = new System.Drawing.Size(182, 24);
      radioButtonOverlay.TabIndex = 1;
      radioButtonOverlay.TabStop = true;
      radioButtonOverlay.Tag = "1";
      radioButtonOverlay.Text = "Überlagerungsfläche";
      toolTip1.SetToolTip(radioButtonOverlay, resources.GetString("radioButtonOverlay.ToolTip"));
      radioButtonOverlay.UseVisualStyleBackColor = true;
      radioButtonOverlay.CheckedChanged += new System.EventHandler(radioButtonOverlay_CheckedChanged);
      //
      // hpTextboxCommand
      //
      hpTextboxCommand.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      hpTextboxCommand.DecimalPointAsComma = false;
      hpTextboxCommand.InValidChars = "";
      hpTextboxCommand.IsNumeric = false;
      hpTextboxCommand.Location = new System.Drawing.Point(1025, 108);
      hpTextboxCommand.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxCommand.MaxLength = 50;
      hpTextboxCommand.Name = "hpTextboxCommand";
      hpTextboxCommand.Size = new System.Drawing.Size(272, 26);
      hpTextboxCommand.TabIndex = 13;
      toolTip1.SetToolTip(hpTextboxCommand, "Befehls- oder Funktionsaufruf (z.B. Aufruf einer LISP-Routine)");
      hpTextboxCommand.ValidChars = "";
      hpTextboxCommand.TextChanged += new System.EventHandler(hpTextboxCommand_TextChanged);
      //
      // hpTextboxSymbolBlock
      //
      hpTextboxSymbolBlock.BackColor = System.Drawing.Color.Yellow;
      hpTextboxSymbolBlock.DecimalPointAsComma = false;
      hpTextboxSymbolBlock.InValidChars = "";
      hpTextboxSymbolBlock.IsNumeric = false;
      hpTextboxSymbolBlock.Location = new System.Drawing.Point(71, 20);
      hpTextboxSymbolBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxSymbolBlock.Name = "hpTextboxSymbolBlock";
      hpTextboxSymbolBlock.Size = new System.Drawing.Size(476, 26);
      hpTextboxSymbolBlock.TabIndex = 1;
      toolTip1.SetToolTip(hpTextboxSymbolBlock, "Symbolname");
      hpTextboxSymbolBlock.ValidChars = "";
      hpTextboxSymbolBlock.TextChanged += new System.EventHandler(hpTextboxSymbolBlock_TextChanged);
      //
      // hpTextboxHatchColorRGB
      //
      hpTextboxHatchColorRGB.DecimalPointAsComma = false;
      hpTextboxHatchColorRGB.InValidChars = "";
      hpTextboxHatchColorRGB.IsNumeric = false;
      hpTextboxHatchColorRGB.Location = new System.Drawing.Point(297, 121);
      hpTextboxHatchColorRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxHatchColorRGB.Name = "hpTextboxHatchColorRGB";
      hpTextboxHatchColorRGB.Size = new System.Drawing.Size(108, 26);
      hpTextboxHatchColorRGB.TabIndex = 12;
      hpTextboxHatchColorRGB.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxHatchColorRGB, "RGB-Farbwert (falls dieser definiert ist, wird er an Stelle der Indexfarbe verwendet)");
      hpTextboxHatchColorRGB.ValidChars = "";
      hpTextboxHatchColorRGB.Leave += new System.EventHandler(hpTextboxHatchColorRGB_Leave);
      //
      // hpTextboxHatchColor
      //
      hpTextboxHatchColor.DecimalPointAsComma = false;
      hpTextboxHatchColor.InValidChars = "";
      hpTextboxHatchColor.IsNumeric = false;
      hpTextboxHatchColor.Location = new System.Drawing.Point(73, 121);
      hpTextboxHatchColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxHatchColor.Name = "hpTextboxHatchColor";
      hpTextboxHatchColor.Size = new System.Drawing.Size(76, 26);
      hpTextboxHatchColor.TabIndex = 11;
      hpTextboxHatchColor.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxHatchColor, "Farbindexwert (falls ein Wert für die RGB-Farbe definiert ist, wird dieser verwendet)");
      hpTextboxHatchColor.ValidChars = "";
      hpTextboxHatchColor.Leave += new System.EventHandler(hpTextBoxHatchColor_Leave);
      //
      // hpTextboxHatchGradientColor2
      //
      hpTextboxHatchGradientColor2.DecimalPointAsComma = false;
      hpTextboxHatchGradientColor2.InValidChars = "";
      hpTextboxHatchGradientColor2.IsNumeric = false;
      hpTextboxHatchGradientColor2.Location = new System.Drawing.Point(288, 78);
      hpTextboxHatchGradientColor2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxHatchGradientColor2.Name = "hpTextboxHatchGradientColor2";
      hpTextboxHatchGradientColor2.Size = new System.Drawing.Size(113, 26);
      hpTextboxHatchGradientColor2.TabIndex = 12;
      hpTextboxHatchGradientColor2.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxHatchGradientColor2, "Endfarbe");
      hpTextboxHatchGradientColor2.ValidChars = "";
      //
      // hpTextboxHatchGradientColor1
      //
      hpTextboxHatchGradientColor1.DecimalPointAsComma = false;
      hpTextboxHatchGradientColor1.InValidChars = "";
      hpTextboxHatchGradientColor1.IsNumeric = false;
      hpTextboxHatchGradientColor1.Location = new System.Drawing.Point(109, 78);
      hpTextboxHatchGradientColor1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxHatchGradientColor1.Name = "hpTextboxHatchGradientColor1";
      hpTextboxHatchGradientColor1.Size = new System.Drawing.Size(118, 26);
      hpTextboxHatchGradientColor1.TabIndex = 11;
      hpTextboxHatchGradientColor1.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxHatchGradientColor1, "Startfarbe");
      hpTextboxHatchGradientColor1.ValidChars = "";
      //
      // hpTextboxLayerNeutralColorRGB
      //
      hpTextboxLayerNeutralColorRGB.DecimalPointAsComma = false;
      hpTextboxLayerNeutralColorRGB.InValidChars = "";
      hpTextboxLayerNeutralColorRGB.IsNumeric = false;
      hpTextboxLayerNeutralColorRGB.Location = new System.Drawing.Point(252, 74);
      hpTextboxLayerNeutralColorRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerNeutralColorRGB.Name = "hpTextboxLayerNeutralColorRGB";
      hpTextboxLayerNeutralColorRGB.Size = new System.Drawing.Size(103, 26);
      hpTextboxLayerNeutralColorRGB.TabIndex = 42;
      hpTextboxLayerNeutralColorRGB.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerNeutralColorRGB, "RGB-Farbwert (falls dieser definiert ist, wird er an Stelle der Indexfarbe verwendet)");
      hpTextboxLayerNeutralColorRGB.ValidChars = "";
      hpTextboxLayerNeutralColorRGB.Leave += new System.EventHandler(this.hpTextboxColorRGB_Leave);
      //
      // hpTextboxLayerNeutralColor
      //
      hpTextboxLayerNeutralColor.DecimalPointAsComma = false;
      hpTextboxLayerNeutralColor.InValidChars = "";
      hpTextboxLayerNeutralColor.IsNumeric = false;
      hpTextboxLayerNeutralColor.Location = new System.Drawing.Point(127, 74);
      hpTextboxLayerNeutralColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerNeutralColor.Name = "hpTextboxLayerNeutralColor";
      hpTextboxLayerNeutralColor.Size = new System.Drawing.Size(59, 26);
      hpTextboxLayerNeutralColor.TabIndex = 34;
      hpTextboxLayerNeutralColor.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerNeutralColor, "Farbindexwert (falls ein Wert für die RGB-Farbe definiert ist, wird dieser verwendet)");
      hpTextboxLayerNeutralColor.ValidChars = "";
      hpTextboxLayerNeutralColor.Leave += new System.EventHandler(this.hpTextBoxColorACI_Leave);
      //
      // hpTextboxLayerCOColorRGB
      //
      hpTextboxLayerCOColorRGB.DecimalPointAsComma = false;
      hpTextboxLayerCOColorRGB.InValidChars = "";
      hpTextboxLayerCOColorRGB.IsNumeric = false;
      hpTextboxLayerCOColorRGB.Location = new System.Drawing.Point(252, 74);
      hpTextboxLayerCOColorRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerCOColorRGB.Name = "hpTextboxLayerCOColorRGB";
      hpTextboxLayerCOColorRGB.Size = new System.Drawing.Size(103, 26);
      hpTextboxLayerCOColorRGB.TabIndex = 42;
      hpTextboxLayerCOColorRGB.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerCOColorRGB, "RGB-Farbwert (falls dieser definiert ist, wird er an Stelle der Indexfarbe verwendet)");
      hpTextboxLayerCOColorRGB.ValidChars = "";
      hpTextboxLayerCOColorRGB.Leave += new System.EventHandler(this.hpTextboxColorRGB_Leave);
      //
      // hpTextboxLayerCOColor
      //
      hpTextboxLayerCOColor.DecimalPointAsComma = false;
      hpTextboxLayerCOColor.InValidChars = "";
      hpTextboxLayerCOColor.IsNumeric = false;
      hpTextboxLayerCOColor.Location = new System.Drawing.Point(127, 74);
      hpTextboxLayerCOColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerCOColor.Name = "hpTextboxLayerCOColor";
      hpTextboxLayerCOColor.Size = new System.Drawing.Size(59, 26);
      hpTextboxLayerCOColor.TabIndex = 34;
      hpTextboxLayerCOColor.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerCOColor, "Farbindexwert (falls ein Wert für die RGB-Farbe definiert ist, wird dieser verwendet)");
      hpTextboxLayerCOColor.ValidChars = "";
      hpTextboxLayerCOColor.Leave += new System.EventHandler(this.hpTextBoxColorACI_Leave);
      //
      // hpTextboxLayerBWColorRGB
      //
      hpTextboxLayerBWColorRGB.DecimalPointAsComma = false;
      hpTextboxLayerBWColorRGB.InValidChars = "";
      hpTextboxLayerBWColorRGB.IsNumeric = false;
      hpTextboxLayerBWColorRGB.Location = new System.Drawing.Point(252, 74);
      hpTextboxLayerBWColorRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerBWColorRGB.Name = "hpTextboxLayerBWColorRGB";
      hpTextboxLayerBWColorRGB.Size = new System.Drawing.Size(103, 26);
      hpTextboxLayerBWColorRGB.TabIndex = 42;
      hpTextboxLayerBWColorRGB.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerBWColorRGB, "RGB-Farbwert (falls dieser definiert ist, wird er an Stelle der Indexfarbe verwendet)");
      hpTextboxLayerBWColorRGB.ValidChars = "";
      hpTextboxLayerBWColorRGB.Leave += new System.EventHandler(this.hpTextboxColorRGB_Leave);
      //
      // hpTextboxLayerBWColor
      //
      hpTextboxLayerBWColor.DecimalPointAsComma = false;
      hpTextboxLayerBWColor.InValidChars = "";
      hpTextboxLayerBWColor.IsNumeric = false;
      hpTextboxLayerBWColor.Location = new System.Drawing.Point(127, 74);
      hpTextboxLayerBWColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerBWColor.Name = "hpTextboxLayerBWColor";
      hpTextboxLayerBWColor.Size = new System.Drawing.Size(59, 26);
      hpTextboxLayerBWColor.TabIndex = 34;
      hpTextboxLayerBWColor.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerBWColor, "Farbindexwert (falls ein Wert für die RGB-Farbe definiert ist, wird dieser verwendet)");
      hpTextboxLayerBWColor.ValidChars = "";
      hpTextboxLayerBWColor.Leave += new System.EventHandler(this.hpTextBoxColorACI_Leave);
      //
      // hpTextboxLayerAreaborderColorRGB
      //
      hpTextboxLayerAreaborderColorRGB.DecimalPointAsComma = false;
      hpTextboxLayerAreaborderColorRGB.InValidChars = "";
      hpTextboxLayerAreaborderColorRGB.IsNumeric = false;
      hpTextboxLayerAreaborderColorRGB.Location = new System.Drawing.Point(252, 74);
      hpTextboxLayerAreaborderColorRGB.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerAreaborderColorRGB.Name = "hpTextboxLayerAreaborderColorRGB";
      hpTextboxLayerAreaborderColorRGB.Size = new System.Drawing.Size(103, 26);
      hpTextboxLayerAreaborderColorRGB.TabIndex = 42;
      hpTextboxLayerAreaborderColorRGB.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerAreaborderColorRGB, "RGB-Farbwert (falls dieser definiert ist, wird er an Stelle der Indexfarbe verwendet)");
      hpTextboxLayerAreaborderColorRGB.ValidChars = "";
      hpTextboxLayerAreaborderColorRGB.Leave += new System.EventHandler(this.hpTextboxColorRGB_Leave);
      //
      // hpTextboxLayerAreaborderColor
      //
      hpTextboxLayerAreaborderColor.DecimalPointAsComma = false;
      hpTextboxLayerAreaborderColor.InValidChars = "";
      hpTextboxLayerAreaborderColor.IsNumeric = false;
      hpTextboxLayerAreaborderColor.Location = new System.Drawing.Point(127, 74);
      hpTextboxLayerAreaborderColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxLayerAreaborderColor.Name = "hpTextboxLayerAreaborderColor";
      hpTextboxLayerAreaborderColor.Size = new System.Drawing.Size(59, 26);
      hpTextboxLayerAreaborderColor.TabIndex = 34;
      hpTextboxLayerAreaborderColor.TextAlign = HorizontalAlignment.Right;
      this.toolTip1.SetToolTip(this.hpTextboxLayerAreaborderColor, "Farbindexwert (falls ein Wert für die RGB-Farbe definiert ist, wird dieser verwendet)");
      hpTextboxLayerAreaborderColor.ValidChars = "";
      hpTextboxLayerAreaborderColor.Leave += new System.EventHandler(this.hpTextBoxColorACI_Leave);
      //
      // hpTextboxTypus
      //
      hpTextboxTypus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      hpTextboxTypus.DecimalPointAsComma = false;
      hpTextboxTypus.InValidChars = "";
      hpTextboxTypus.IsNumeric = false;
      hpTextboxTypus.Location = new System.Drawing.Point(624, 60);
      hpTextboxTypus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxTypus.Name = "hpTextboxTypus";
      hpTextboxTypus.Size = new System.Drawing.Size(600, 26);
      hpTextboxTypus.TabIndex = 7;
      toolTip1.SetToolTip(hpTextboxTypus, "Objektbeschreibung");
      hpTextboxTypus.ValidChars = "";
      hpTextboxTypus.Enter += new System.EventHandler(this.hpTextboxTypus_Enter);
      hpTextboxTypus.Leave += new System.EventHandler(this.hpTextboxTypus_Leave);
      //
      // checkBoxSymbol
      //
      checkBoxSymbol.AutoSize = true;
      checkBoxSymbol.Location = new System.Drawing.Point(18, 588);
      checkBoxSymbol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      checkBoxSymbol.Name = "checkBoxSymbol";
      checkBoxSymbol.Size = new System.Drawing.Size(227, 24);
      checkBoxSymbol.TabIndex = 16;
      checkBoxSymbol.Tag = "MITSYMB";
      checkBoxSymbol.Text = "Symbol zusätzlich einfügen";
      toolTip1.SetToolTip(checkBoxSymbol, "Markieren, wenn nach dem Zeichnnen des Objektes ein Symbol eingefügt werden soll");
      checkBoxSymbol.UseVisualStyleBackColor = true;
      checkBoxSymbol.CheckedChanged += new System.EventHandler(this.checkBoxSymbol_CheckedChanged);
      //
      // hpTextboxEbene
      //
      hpTextboxEbene.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      hpTextboxEbene.DecimalPointAsComma = false;
      hpTextboxEbene.InValidChars = "";
      hpTextboxEbene.IsNumeric = false;
      hpTextboxEbene.Location = new System.Drawing.Point(684, 108);
      hpTextboxEbene.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      hpTextboxEbene.MaxLength = 50;
      hpTextboxEbene.Name = "hpTextboxEbene";
      hpTextboxEbene.Size = new System.Drawing.Size(50, 26);
      hpTextboxEbene.TabIndex = 11;
      hpTextboxEbene.TextAlign = HorizontalAlignment.Right;
      hpTextboxEbene.ValidChars = " 0123456789-";
      hpTextboxEbene.TextChanged += new System.EventHandler(hpTextboxEbene_TextChanged);
      //
      // labelCodeNr
      //
      labelCodeNr.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      labelCodeNr.AutoSize = true;
      labelCodeNr.Location = new System.Drawing.Point(392, 22);
      labelCodeNr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelCodeNr.Name = "labelCodeNr";
      labelCodeNr.Size = new System.Drawing.Size(77, 20);
      labelCodeNr.TabIndex = 2;
      labelCodeNr.Text = "Schlüssel";
      //
      // labelTypus
      //
      labelTypus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      labelTypus.AutoSize = true;
      labelTypus.Location = new System.Drawing.Point(392, 64);
      labelTypus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelTypus.Name = "labelTypus";
      labelTypus.Size = new System.Drawing.Size(224, 20);
      labelTypus.TabIndex = 6;
      labelTypus.Text = "SelraTix-Objektbezeichnung";
      //
      // tabControlObjects
      //
      tabControlObjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
      tabControlObjects.Controls.Add(tabPageTopology);
      tabControlObjects.Controls.Add(tabPageArea);
      tabControlObjects.Controls.Add(tabPageLine);
      tabControlObjects.Controls.Add(tabPageSymbol);
      tabControlObjects.Controls.Add(tabPageHatch);
      tabControlObjects.Controls.Add(tabPageSignature);
      tabControlObjects.Controls.Add(tabPageBand);
      tabControlObjects.Controls.Add(tabPageBroadNarrow);
      tabControlObjects.Controls.Add(tabPageSignaturewithLine);
      tabControlObjects.Controls.Add(tabPageLayer);
      tabControlObjects.Controls.Add(tabPageLegend);
      tabControlObjects.Controls.Add(tabPageXPlan);
      tabControlObjects.Location = new System.Drawing.Point(395, 160);
      tabControlObjects.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      tabControlObjects.Multiline = true;
      tabControlObjects.Name = "tabControlObjects";
      tabControlObjects.SelectedIndex = 0;
      tabControlObjects.Size = new System.Drawing.Size(906, 685);
      tabControlObjects.TabIndex = 14;
      tabControlObjects.SelectedIndexChanged += new System.EventHandler(tabControlObjects_SelectedIndexChanged);
      //
      // tabPageTopology
      //
      tabPageTopology.Controls.Add(groupBoxTopology);
      tabPageTopology.Location = new System.Drawing.Point(4, 54);
      tabPageTopology.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      tabPageTopology.Name = "tabPageTopology";
      tabPageTopology.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
      tabPageTopology.Size = new System.Drawing.Size(898, 627);
      tabPageTopology.TabIndex = 0;
      tabPageTopology.Text = "Topologie";
      //
      // groupBoxTopology
      //
      groupBoxTopology.Controls.Add(panelIsland);
      groupBoxTopology.Controls.Add(radioButtonXPlanPPO);
      groupBoxTopology.Controls.Add(radioButtonXPlanLPO);
      groupBoxTopology.Controls.Add(radioButtonXPlanFPO);
      groupBoxTopology.Controls.Add(label4);
      groupBoxTopology.Controls.Add(label3);
      groupBoxTopology.Controls.Add(label2);
      groupBoxTopology.Controls.Add(radioButtonNutzungsschablone);
      groupBoxTopology.Controls.Add(radioButtonXPlanPTO);
      groupBoxTopology.Controls.Add(radioButtonXPlanLTO);
      groupBoxTopology.Controls.Add(checkBoxOverlay);
      groupBoxTopology.Controls.Add(checkBoxIsland);
      groupBoxTopology.Controls.Add(labelPointInfo);
      groupBoxTopology.Controls.Add(labelLineInfo);
      groupBoxTopology.Controls.Add(labelAreaInfo);
      groupBoxTopology.Controls.Add(labelPoint);
      groupBoxTopology.Controls.Add(labelLine);
      groupBoxTopology.Controls.Add(labelArea);
      groupBoxTopology.Controls.Add(radioButtonPoint);
      groupBoxTopology.Controls.Add(radioButtonLine);
      groupBoxTopology.Controls.Add(radioButtonArea);
      groupBoxTopology.Location = new System.Drawing.Point(18, 21);
      groupBoxTopology.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      groupBoxTopology.Name = "groupBoxTopology";
      groupBoxTopology.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
      groupBoxTopology.Size = new System.Drawing.Size(850, 591);
      groupBoxTopology.TabIndex = 0;
      groupBoxTopology.TabStop = false;
      groupBoxTopology.Text = "Objekttyp";
      //
      // panelIsland
      //
      panelIsland.Controls.Add(radioButtonOverlay);
      panelIsland.Controls.Add(radioButtonIsland);
      panelIsland.Location = new System.Drawing.Point(591, 64);
      panelIsland.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
      panelIsland.Name = "panelIsland";
      panelIsland.Size = new System.Drawing.Size(251, 72);
      panelIsland.TabIndex = 24;
      //
      // label4
      //
      label4.Location = new System.Drawing.Point(320, 395);
      label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size(503, 49);
      label4.TabIndex = 18;
      label4.Text = "textförmiges Präsentationsobjekt mit punktförmiger Textgeometrie";
      //
      // label3
      //
      label3.Location = new System.Drawing.Point(320, 312);
      label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(502, 42);
      label3.TabIndex = 16;
      label3.Text = "textförmiges Präsentationsobjekt mit linienförmiger Textgeometrie";
      //
      // label2
      //
      label2.Location = new System.Drawing.Point(320, 485);
      label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(155, 31);
      label2.TabIndex = 20;
      label2.Text = "Nutzungsschablone";
      //
      // labelPointInfo
      //
      labelPointInfo.Location = new System.Drawing.Point(318, 226);
      labelPointInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelPointInfo.Name = "labelPointInfo";
      labelPointInfo.Size = new System.Drawing.Size(523, 45);
      labelPointInfo.TabIndex = 14;
      labelPointInfo.Text = "alle Objekte, die an einem bestimmten Punkt eingefügt werden, z.B. Symbole";
      //
      // labelLineInfo
      //
      labelLineInfo.Location = new System.Drawing.Point(318, 140);
      labelLineInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelLineInfo.Name = "labelLineInfo";
      labelLineInfo.Size = new System.Drawing.Size(447, 60);
      labelLineInfo.TabIndex = 10;
      labelLineInfo.Text = "alle Objekte, die keine geschlossenen Konturen erfordern, z.B. Baulinien, Baugrenzen etc.";
      //
      // labelAreaInfo
      //
      labelAreaInfo.Location = new System.Drawing.Point(318, 22);
      labelAreaInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelAreaInfo.Name = "labelAreaInfo";
      labelAreaInfo.Size = new System.Drawing.Size(503, 41);
      labelAreaInfo.TabIndex = 3;
      labelAreaInfo.Text = "alle Objekte, die durch eine geschlossene Kontur definiert werden, z.B. Wohngebiete, Grünflächen etc.";
      //
      // labelPoint
      //
      labelPoint.AutoSize = true;
      labelPoint.Location = new System.Drawing.Point(184, 226);
      labelPoint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelPoint.Name = "labelPoint";
      labelPoint.Size = new System.Drawing.Size(93, 20);
      labelPoint.TabIndex = 13;
      labelPoint.Text = "punktförmig";
      //
      // labelLine
      //
      labelLine.AutoSize = true;
      labelLine.Location = new System.Drawing.Point(184, 140);
      labelLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelLine.Name = "labelLine";
      labelLine.Size = new System.Drawing.Size(47, 20);
      labelLine.TabIndex = 9;
      labelLine.Text = "linear";
      //
      // labelArea
      //
      labelArea.AutoSize = true;
      labelArea.Location = new System.Drawing.Point(184, 54);
      labelArea.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      labelArea.Name = "labelArea";
      labelArea.Size = new System.Drawing.Size(89, 20);
      labelArea.TabIndex = 2;
      labelArea.Text = "flächenhaft";
      //
      // tabPageArea
      //
      tabPageArea.Controls.Add(checkBoxSymbol);
      tabPageArea.Controls.Add(groupBoxCO);
      tabPageArea.Controls.Add(buttonLineType);
      tabPageArea.Controls.Add(checkBoxFixedSize);
      tabPageArea.Controls.Add(groupBoxBW);
      tabPageArea.Location = new System.Drawing.Point(4, 54);
      tabPageArea.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      tabPageArea.Name = "tabPageArea";
      tabPageArea.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
      tabPageArea.Size = new System.Drawing.Size(898, 627);
      tabPageArea.TabIndex = 1;
      tabPageArea.Text = "flächenhaft";
      //
      // groupBoxCO
      //
      groupBoxCO.Controls.Add(radioButtonCONone);
      groupBoxCO.Controls.Add(groupBoxAreaSeparatorCO);
      groupBoxCO.Controls.Add(pictureBoxCOPreview);
      groupBoxCO.Controls.Add(checkBoxCONeutral);
      groupBoxCO.Controls.Add(radioButtonCORA);
      groupBoxCO.Controls.Add(radioButtonCOFL);
      groupBoxCO.Controls.Add(radioButtonCOPS);
      groupBoxCO.Controls.Add(radioButtonCOUS);
      groupBoxCO.Controls.Add(radioButtonCOBS);
      groupBoxCO.Controls.Add(radioButtonCOSO);
      groupBoxCO.Controls.Add(radioButtonCOPO);
      groupBoxCO.Controls.Add(radioButtonCORS);
      groupBoxCO.Controls.Add(radioButtonCOHF);
      groupBoxCO.Controls.Add(radioButtonCOHA);
      groupBoxCO.Controls.Add(radioButtonCOUM);
      groupBoxCO.Location = new System.Drawing.Point(451, 9);
      groupBoxCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      groupBoxCO.Name = "groupBoxCO";
      groupBoxCO.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
      groupBoxCO.Size = new System.Drawing.Size(422, 531);
      groupBoxCO.TabIndex = 15;
      groupBoxCO.TabStop = false;
      groupBoxCO.Text = "Farbfassung";
      //
      // radioButtonCONone
      //
      radioButtonCONone.AutoSize = true;
      radioButtonCONone.Location = new System.Drawing.Point(233, 450);
      radioButtonCONone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCONone.Name = "radioButtonCONone";
      radioButtonCONone.Size = new System.Drawing.Size(72, 24);
      radioButtonCONone.TabIndex = 14;
      radioButtonCONone.TabStop = true;
      radioButtonCONone.Tag = "BW_00";
      radioButtonCONone.Text = "keine";
      radioButtonCONone.UseVisualStyleBackColor = true;
      radioButtonCONone.Visible = false;
      //
      // groupBoxAreaSeparatorCO
      //
      groupBoxAreaSeparatorCO.Location = new System.Drawing.Point(14, 482);
      groupBoxAreaSeparatorCO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      groupBoxAreaSeparatorCO.Name = "groupBoxAreaSeparatorCO";
      groupBoxAreaSeparatorCO.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
      groupBoxAreaSeparatorCO.Size = new System.Drawing.Size(375, 2);
      groupBoxAreaSeparatorCO.TabIndex = 13;
      groupBoxAreaSeparatorCO.TabStop = false;
      //
      // pictureBoxCOPreview
      //
      pictureBoxCOPreview.Location = new System.Drawing.Point(288, 29);
      pictureBoxCOPreview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      pictureBoxCOPreview.Name = "pictureBoxCOPreview";
      pictureBoxCOPreview.Size = new System.Drawing.Size(98, 100);
      pictureBoxCOPreview.TabIndex = 12;
      pictureBoxCOPreview.TabStop = false;
      //
      // radioButtonCORA
      //
      radioButtonCORA.AutoSize = true;
      radioButtonCORA.Location = new System.Drawing.Point(14, 450);
      radioButtonCORA.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCORA.Name = "radioButtonCORA";
      radioButtonCORA.Size = new System.Drawing.Size(181, 24);
      radioButtonCORA.TabIndex = 10;
      radioButtonCORA.TabStop = true;
      radioButtonCORA.Tag = "CO_RA";
      radioButtonCORA.Text = "abgestufte Schraffur";
      radioButtonCORA.UseVisualStyleBackColor = true;
      radioButtonCORA.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOFL
      //
      radioButtonCOFL.AutoSize = true;
      radioButtonCOFL.Location = new System.Drawing.Point(14, 71);
      radioButtonCOFL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOFL.Name = "radioButtonCOFL";
      radioButtonCOFL.Size = new System.Drawing.Size(138, 24);
      radioButtonCOFL.TabIndex = 9;
      radioButtonCOFL.TabStop = true;
      radioButtonCOFL.Tag = "CO_FL";
      radioButtonCOFL.Text = "Flächenfüllung";
      radioButtonCOFL.UseVisualStyleBackColor = true;
      radioButtonCOFL.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOPS
      //
      radioButtonCOPS.AutoSize = true;
      radioButtonCOPS.Location = new System.Drawing.Point(12, 409);
      radioButtonCOPS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOPS.Name = "radioButtonCOPS";
      radioButtonCOPS.Size = new System.Drawing.Size(307, 24);
      radioButtonCOPS.TabIndex = 8;
      radioButtonCOPS.TabStop = true;
      radioButtonCOPS.Tag = "CO_PS";
      radioButtonCOPS.Text = "Randsignatur mit Polylinienabschnitten";
      radioButtonCOPS.UseVisualStyleBackColor = true;
      radioButtonCOPS.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOUS
      //
      radioButtonCOUS.AutoSize = true;
      radioButtonCOUS.Location = new System.Drawing.Point(14, 366);
      radioButtonCOUS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOUS.Name = "radioButtonCOUS";
      radioButtonCOUS.Size = new System.Drawing.Size(191, 24);
      radioButtonCOUS.TabIndex = 7;
      radioButtonCOUS.TabStop = true;
      radioButtonCOUS.Tag = "CO_US";
      radioButtonCOUS.Text = "Umgrenzungssignatur";
      radioButtonCOUS.UseVisualStyleBackColor = true;
      radioButtonCOUS.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOBS
      //
      radioButtonCOBS.AutoSize = true;
      radioButtonCOBS.Location = new System.Drawing.Point(14, 324);
      radioButtonCOBS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOBS.Name = "radioButtonCOBS";
      radioButtonCOBS.Size = new System.Drawing.Size(222, 24);
      radioButtonCOBS.TabIndex = 6;
      radioButtonCOBS.TabStop = true;
      radioButtonCOBS.Tag = "CO_BS";
      radioButtonCOBS.Text = "breite/schmale Darstellung";
      radioButtonCOBS.UseVisualStyleBackColor = true;
      radioButtonCOBS.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOSO
      //
      radioButtonCOSO.AutoSize = true;
      radioButtonCOSO.Location = new System.Drawing.Point(12, 282);
      radioButtonCOSO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOSO.Name = "radioButtonCOSO";
      radioButtonCOSO.Size = new System.Drawing.Size(213, 24);
      radioButtonCOSO.TabIndex = 5;
      radioButtonCOSO.TabStop = true;
      radioButtonCOSO.Tag = "CO_SO";
      radioButtonCOSO.Text = "Begleitband als Schraffur";
      radioButtonCOSO.UseVisualStyleBackColor = true;
      radioButtonCOSO.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOPO
      //
      radioButtonCOPO.AutoSize = true;
      radioButtonCOPO.Location = new System.Drawing.Point(14, 240);
      radioButtonCOPO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOPO.Name = "radioButtonCOPO";
      radioButtonCOPO.Size = new System.Drawing.Size(203, 24);
      radioButtonCOPO.TabIndex = 4;
      radioButtonCOPO.TabStop = true;
      radioButtonCOPO.Tag = "CO_PO";
      radioButtonCOPO.Text = "Begleitband als Polylinie";
      radioButtonCOPO.UseVisualStyleBackColor = true;
      radioButtonCOPO.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCORS
      //
      radioButtonCORS.AutoSize = true;
      radioButtonCORS.Location = new System.Drawing.Point(14, 198);
      radioButtonCORS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCORS.Name = "radioButtonCORS";
      radioButtonCORS.Size = new System.Drawing.Size(216, 24);
      radioButtonCORS.TabIndex = 3;
      radioButtonCORS.TabStop = true;
      radioButtonCORS.Tag = "CO_RS";
      radioButtonCORS.Text = "Randsignatur mit Blöcken";
      radioButtonCORS.UseVisualStyleBackColor = true;
      radioButtonCORS.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOHF
      //
      radioButtonCOHF.AutoSize = true;
      radioButtonCOHF.Location = new System.Drawing.Point(14, 155);
      radioButtonCOHF.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOHF.Name = "radioButtonCOHF";
      radioButtonCOHF.Size = new System.Drawing.Size(239, 24);
      radioButtonCOHF.TabIndex = 2;
      radioButtonCOHF.TabStop = true;
      radioButtonCOHF.Tag = "CO_HF";
      radioButtonCOHF.Text = "Flächenfüllung und Schraffur";
      radioButtonCOHF.UseVisualStyleBackColor = true;
      radioButtonCOHF.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOHA
      //
      radioButtonCOHA.AutoSize = true;
      radioButtonCOHA.Location = new System.Drawing.Point(14, 114);
      radioButtonCOHA.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOHA.Name = "radioButtonCOHA";
      radioButtonCOHA.Size = new System.Drawing.Size(220, 24);
      radioButtonCOHA.TabIndex = 1;
      radioButtonCOHA.TabStop = true;
      radioButtonCOHA.Tag = "CO_HA";
      radioButtonCOHA.Text = "Schraffur oder Farbverlauf";
      radioButtonCOHA.UseVisualStyleBackColor = true;
      radioButtonCOHA.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // radioButtonCOUM
      //
      radioButtonCOUM.AutoSize = true;
      radioButtonCOUM.Location = new System.Drawing.Point(14, 29);
      radioButtonCOUM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      radioButtonCOUM.Name = "radioButtonCOUM";
      radioButtonCOUM.Size = new System.Drawing.Size(153, 24);
      radioButtonCOUM.TabIndex = 0;
      radioButtonCOUM.TabStop = true;
      radioButtonCOUM.Tag = "CO_UM";
      radioButtonCOUM.Text = "nur Umgrenzung";
      radioButtonCOUM.UseVisualStyleBackColor = true;
      radioButtonCOUM.Click += new System.EventHandler(radioButtonArea_Clicked);
      //
      // buttonLineType
      //
      buttonLineType.Location = new System.Drawing.Point(451, 560);
      buttonLineType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      buttonLineType.Name = "buttonLineType";
      buttonLineType.Size = new System.Drawing.Size(417, 35);
      buttonLineType.TabIndex = 3;
      buttonLineType.Text = "Linientyp, -farbe und -faktor bestimmen...";
      buttonLineType.UseVisualStyleBackColor = true;
      buttonLineType.Click += new System.EventHandler(buttonLineType_Click);
      //
      // groupBoxBW
      //
      groupBoxBW.Controls.Add(radioButtonBWNone);
      groupBoxBW.Controls.Add(groupBoxBWLine);
      groupBoxBW.Controls.Add(pictureBoxBWPreview);
      groupBoxBW.Controls.Add(checkBoxBWNeutral);
      groupBoxBW.Controls.Add(radioButtonBWRA);
      groupBoxBW.Controls.Add(radioButtonBWFL);
      groupBoxBW.Controls.Add(radioButtonBWPS);
      groupBoxBW.Controls.Add(radioButtonBWUS);
      groupBoxBW.Controls.Add(radioButtonBWBS);
    }
  }
}
