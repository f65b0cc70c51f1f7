namespace SCDialogs
{
    partial class dlgObjectManagment
    {
        void InitializeComponentPart4()
        {
            this.groupBoxBW.Controls.Add(this.radioButtonBWSO);
            this.groupBoxBW.Controls.Add(this.radioButtonBWPO);
            this.groupBoxBW.Controls.Add(this.radioButtonBWRS);
            this.groupBoxBW.Controls.Add(this.radioButtonBWHF);
            this.groupBoxBW.Controls.Add(this.radioButtonBWHA);
            this.groupBoxBW.Controls.Add(this.radioButtonBWUM);
            this.groupBoxBW.Location = new System.Drawing.Point(18, 9);
            this.groupBoxBW.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxBW.Name = "groupBoxBW";
            this.groupBoxBW.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxBW.Size = new System.Drawing.Size(422, 531);
            this.groupBoxBW.TabIndex = 0;
            this.groupBoxBW.TabStop = false;
            this.groupBoxBW.Text = "Schwarz-/Weiß-Fassung";
            // 
            // radioButtonBWNone
            // 
            this.radioButtonBWNone.AutoSize = true;
            this.radioButtonBWNone.Location = new System.Drawing.Point(219, 450);
            this.radioButtonBWNone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWNone.Name = "radioButtonBWNone";
            this.radioButtonBWNone.Size = new System.Drawing.Size(72, 24);
            this.radioButtonBWNone.TabIndex = 14;
            this.radioButtonBWNone.TabStop = true;
            this.radioButtonBWNone.Tag = "BW_00";
            this.radioButtonBWNone.Text = "keine";
            this.radioButtonBWNone.UseVisualStyleBackColor = true;
            this.radioButtonBWNone.Visible = false;
            // 
            // groupBoxBWLine
            // 
            this.groupBoxBWLine.Location = new System.Drawing.Point(14, 482);
            this.groupBoxBWLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxBWLine.Name = "groupBoxBWLine";
            this.groupBoxBWLine.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxBWLine.Size = new System.Drawing.Size(375, 2);
            this.groupBoxBWLine.TabIndex = 13;
            this.groupBoxBWLine.TabStop = false;
            this.groupBoxBWLine.Text = "groupBoxAreaSeparatorBW";
            // 
            // pictureBoxBWPreview
            // 
            this.pictureBoxBWPreview.Location = new System.Drawing.Point(288, 29);
            this.pictureBoxBWPreview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBoxBWPreview.Name = "pictureBoxBWPreview";
            this.pictureBoxBWPreview.Size = new System.Drawing.Size(98, 100);
            this.pictureBoxBWPreview.TabIndex = 12;
            this.pictureBoxBWPreview.TabStop = false;
            // 
            // radioButtonBWRA
            // 
            this.radioButtonBWRA.AutoSize = true;
            this.radioButtonBWRA.Location = new System.Drawing.Point(14, 450);
            this.radioButtonBWRA.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWRA.Name = "radioButtonBWRA";
            this.radioButtonBWRA.Size = new System.Drawing.Size(181, 24);
            this.radioButtonBWRA.TabIndex = 10;
            this.radioButtonBWRA.TabStop = true;
            this.radioButtonBWRA.Tag = "BW_RA";
            this.radioButtonBWRA.Text = "abgestufte Schraffur";
            this.radioButtonBWRA.UseVisualStyleBackColor = true;
            this.radioButtonBWRA.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWFL
            // 
            this.radioButtonBWFL.AutoSize = true;
            this.radioButtonBWFL.Location = new System.Drawing.Point(14, 71);
            this.radioButtonBWFL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWFL.Name = "radioButtonBWFL";
            this.radioButtonBWFL.Size = new System.Drawing.Size(138, 24);
            this.radioButtonBWFL.TabIndex = 9;
            this.radioButtonBWFL.TabStop = true;
            this.radioButtonBWFL.Tag = "BW_FL";
            this.radioButtonBWFL.Text = "Flächenfüllung";
            this.radioButtonBWFL.UseVisualStyleBackColor = true;
            this.radioButtonBWFL.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWPS
            // 
            this.radioButtonBWPS.AutoSize = true;
            this.radioButtonBWPS.Location = new System.Drawing.Point(14, 409);
            this.radioButtonBWPS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWPS.Name = "radioButtonBWPS";
            this.radioButtonBWPS.Size = new System.Drawing.Size(307, 24);
            this.radioButtonBWPS.TabIndex = 8;
            this.radioButtonBWPS.TabStop = true;
            this.radioButtonBWPS.Tag = "BW_PS";
            this.radioButtonBWPS.Text = "Randsignatur mit Polylinienabschnitten";
            this.radioButtonBWPS.UseVisualStyleBackColor = true;
            this.radioButtonBWPS.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWUS
            // 
            this.radioButtonBWUS.AutoSize = true;
            this.radioButtonBWUS.Location = new System.Drawing.Point(14, 366);
            this.radioButtonBWUS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWUS.Name = "radioButtonBWUS";
            this.radioButtonBWUS.Size = new System.Drawing.Size(191, 24);
            this.radioButtonBWUS.TabIndex = 7;
            this.radioButtonBWUS.TabStop = true;
            this.radioButtonBWUS.Tag = "BW_US";
            this.radioButtonBWUS.Text = "Umgrenzungssignatur";
            this.radioButtonBWUS.UseVisualStyleBackColor = true;
            this.radioButtonBWUS.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWBS
            // 
            this.radioButtonBWBS.AutoSize = true;
            this.radioButtonBWBS.Location = new System.Drawing.Point(14, 324);
            this.radioButtonBWBS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWBS.Name = "radioButtonBWBS";
            this.radioButtonBWBS.Size = new System.Drawing.Size(222, 24);
            this.radioButtonBWBS.TabIndex = 6;
            this.radioButtonBWBS.TabStop = true;
            this.radioButtonBWBS.Tag = "BW_BS";
            this.radioButtonBWBS.Text = "breite/schmale Darstellung";
            this.radioButtonBWBS.UseVisualStyleBackColor = true;
            this.radioButtonBWBS.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWSO
            // 
            this.radioButtonBWSO.AutoSize = true;
            this.radioButtonBWSO.Location = new System.Drawing.Point(14, 282);
            this.radioButtonBWSO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWSO.Name = "radioButtonBWSO";
            this.radioButtonBWSO.Size = new System.Drawing.Size(213, 24);
            this.radioButtonBWSO.TabIndex = 5;
            this.radioButtonBWSO.TabStop = true;
            this.radioButtonBWSO.Tag = "BW_SO";
            this.radioButtonBWSO.Text = "Begleitband als Schraffur";
            this.radioButtonBWSO.UseVisualStyleBackColor = true;
            this.radioButtonBWSO.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWPO
            // 
            this.radioButtonBWPO.AutoSize = true;
            this.radioButtonBWPO.Location = new System.Drawing.Point(14, 240);
            this.radioButtonBWPO.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWPO.Name = "radioButtonBWPO";
            this.radioButtonBWPO.Size = new System.Drawing.Size(203, 24);
            this.radioButtonBWPO.TabIndex = 4;
            this.radioButtonBWPO.TabStop = true;
            this.radioButtonBWPO.Tag = "BW_PO";
            this.radioButtonBWPO.Text = "Begleitband als Polylinie";
            this.radioButtonBWPO.UseVisualStyleBackColor = true;
            this.radioButtonBWPO.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWRS
            // 
            this.radioButtonBWRS.AutoSize = true;
            this.radioButtonBWRS.Location = new System.Drawing.Point(14, 198);
            this.radioButtonBWRS.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWRS.Name = "radioButtonBWRS";
            this.radioButtonBWRS.Size = new System.Drawing.Size(216, 24);
            this.radioButtonBWRS.TabIndex = 3;
            this.radioButtonBWRS.TabStop = true;
            this.radioButtonBWRS.Tag = "BW_RS";
            this.radioButtonBWRS.Text = "Randsignatur mit Blöcken";
            this.radioButtonBWRS.UseVisualStyleBackColor = true;
            this.radioButtonBWRS.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWHF
            // 
            this.radioButtonBWHF.AutoSize = true;
            this.radioButtonBWHF.Location = new System.Drawing.Point(14, 155);
            this.radioButtonBWHF.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWHF.Name = "radioButtonBWHF";
            this.radioButtonBWHF.Size = new System.Drawing.Size(239, 24);
            this.radioButtonBWHF.TabIndex = 2;
            this.radioButtonBWHF.TabStop = true;
            this.radioButtonBWHF.Tag = "BW_HF";
            this.radioButtonBWHF.Text = "Flächenfüllung und Schraffur";
            this.radioButtonBWHF.UseVisualStyleBackColor = true;
            this.radioButtonBWHF.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWHA
            // 
            this.radioButtonBWHA.AutoSize = true;
            this.radioButtonBWHA.Location = new System.Drawing.Point(14, 114);
            this.radioButtonBWHA.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWHA.Name = "radioButtonBWHA";
            this.radioButtonBWHA.Size = new System.Drawing.Size(220, 24);
            this.radioButtonBWHA.TabIndex = 1;
            this.radioButtonBWHA.TabStop = true;
            this.radioButtonBWHA.Tag = "BW_HA";
            this.radioButtonBWHA.Text = "Schraffur oder Farbverlauf";
            this.radioButtonBWHA.UseVisualStyleBackColor = true;
            this.radioButtonBWHA.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // radioButtonBWUM
            // 
            this.radioButtonBWUM.AutoSize = true;
            this.radioButtonBWUM.Location = new System.Drawing.Point(14, 29);
            this.radioButtonBWUM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonBWUM.Name = "radioButtonBWUM";
            this.radioButtonBWUM.Size = new System.Drawing.Size(153, 24);
            this.radioButtonBWUM.TabIndex = 0;
            this.radioButtonBWUM.TabStop = true;
            this.radioButtonBWUM.Tag = "BW_UM";
            this.radioButtonBWUM.Text = "nur Umgrenzung";
            this.radioButtonBWUM.UseVisualStyleBackColor = true;
            this.radioButtonBWUM.Click += new System.EventHandler(this.radioButtonArea_Clicked);
            // 
            // tabPageLine
            // 
            this.tabPageLine.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLine.Controls.Add(this.groupBoxPolyline);
            this.tabPageLine.Controls.Add(this.groupBoxPolyline3);
            this.tabPageLine.Controls.Add(this.groupBoxPolyline2);
            this.tabPageLine.Controls.Add(this.groupBoxParkingTreeBlock);
            this.tabPageLine.Controls.Add(this.groupBoxParking);
            this.tabPageLine.Controls.Add(this.groupBoxParkingVariants);
            this.tabPageLine.Controls.Add(this.checkBoxLinefixedSize);
            this.tabPageLine.Controls.Add(this.groupBoxLines);
            this.tabPageLine.Controls.Add(this.groupBoxAEBlock);
            this.tabPageLine.Location = new System.Drawing.Point(4, 54);
            this.tabPageLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageLine.Name = "tabPageLine";
            this.tabPageLine.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageLine.Size = new System.Drawing.Size(898, 627);
            this.tabPageLine.TabIndex = 2;
            this.tabPageLine.Text = "linear";
            // 
            // groupBoxPolyline
            // 
            this.groupBoxPolyline.Controls.Add(this.labelP1Info);
            this.groupBoxPolyline.Controls.Add(this.buttonP1LTyp);
            this.groupBoxPolyline.Controls.Add(this.hpTextboxP1Breit);
            this.groupBoxPolyline.Controls.Add(this.labelP1Breite);
            this.groupBoxPolyline.Location = new System.Drawing.Point(464, 9);
            this.groupBoxPolyline.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxPolyline.Name = "groupBoxPolyline";
            this.groupBoxPolyline.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxPolyline.Size = new System.Drawing.Size(422, 138);
            this.groupBoxPolyline.TabIndex = 17;
            this.groupBoxPolyline.TabStop = false;
            this.groupBoxPolyline.Text = "Einfache Polylinie (neutraler Layer)";
            // 
            // labelP1Info
            // 
            this.labelP1Info.Location = new System.Drawing.Point(216, 32);
            this.labelP1Info.Name = "labelP1Info";
            this.labelP1Info.Size = new System.Drawing.Size(188, 90);
            this.labelP1Info.TabIndex = 5;
            this.labelP1Info.Text = "InfoPolylinie";
            // 
            // buttonP1LTyp
            // 
            this.buttonP1LTyp.Location = new System.Drawing.Point(9, 88);
            this.buttonP1LTyp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonP1LTyp.Name = "buttonP1LTyp";
            this.buttonP1LTyp.Size = new System.Drawing.Size(199, 35);
            this.buttonP1LTyp.TabIndex = 4;
            this.buttonP1LTyp.Text = "Linientyp, -farbe und -faktor";
            this.buttonP1LTyp.UseVisualStyleBackColor = true;
            this.buttonP1LTyp.Click += new System.EventHandler(this.buttonP1LTyp_Click);
            // 
            // hpTextboxP1Breit
            // 
            this.hpTextboxP1Breit.DecimalPointAsComma = false;
            this.hpTextboxP1Breit.InValidChars = "";
            this.hpTextboxP1Breit.IsNumeric = true;
            this.hpTextboxP1Breit.Location = new System.Drawing.Point(74, 29);
            this.hpTextboxP1Breit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxP1Breit.MaxLength = 5;
            this.hpTextboxP1Breit.Name = "hpTextboxP1Breit";
            this.hpTextboxP1Breit.Size = new System.Drawing.Size(55, 26);
            this.hpTextboxP1Breit.TabIndex = 1;
            this.hpTextboxP1Breit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxP1Breit.ValidChars = ".0123456789";
            // 
            // labelP1Breite
            // 
            this.labelP1Breite.AutoSize = true;
            this.labelP1Breite.Location = new System.Drawing.Point(9, 34);
            this.labelP1Breite.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelP1Breite.Name = "labelP1Breite";
            this.labelP1Breite.Size = new System.Drawing.Size(51, 20);
            this.labelP1Breite.TabIndex = 0;
            this.labelP1Breite.Text = "Breite";
            // 
            // groupBoxPolyline3
            // 
            this.groupBoxPolyline3.Controls.Add(this.labelP3Info);
            this.groupBoxPolyline3.Controls.Add(this.radioButtonP3Left);
            this.groupBoxPolyline3.Controls.Add(this.radioButtonP3Right);
            this.groupBoxPolyline3.Controls.Add(this.hpTextboxP3Versatz);
            this.groupBoxPolyline3.Controls.Add(this.labelP3Versatz);
            this.groupBoxPolyline3.Controls.Add(this.buttonP3LTyp);
            this.groupBoxPolyline3.Controls.Add(this.hpTextboxP3Breit);
            this.groupBoxPolyline3.Controls.Add(this.labelP3Breit);
            this.groupBoxPolyline3.Location = new System.Drawing.Point(464, 331);
            this.groupBoxPolyline3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxPolyline3.Name = "groupBoxPolyline3";
            this.groupBoxPolyline3.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxPolyline3.Size = new System.Drawing.Size(422, 160);
            this.groupBoxPolyline3.TabIndex = 19;
            this.groupBoxPolyline3.TabStop = false;
            this.groupBoxPolyline3.Text = "Dritte Polylinie (neutraler Layer)";
            // 
            // labelP3Info
            // 
            this.labelP3Info.Location = new System.Drawing.Point(216, 30);
            this.labelP3Info.Name = "labelP3Info";
            this.labelP3Info.Size = new System.Drawing.Size(188, 112);
            this.labelP3Info.TabIndex = 9;
            this.labelP3Info.Text = "Info3fachePolylinie";
            // 
            // radioButtonP3Left
            // 
            this.radioButtonP3Left.AutoSize = true;
            this.radioButtonP3Left.Location = new System.Drawing.Point(140, 44);
            this.radioButtonP3Left.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonP3Left.Name = "radioButtonP3Left";
            this.radioButtonP3Left.Size = new System.Drawing.Size(65, 24);
            this.radioButtonP3Left.TabIndex = 8;
            this.radioButtonP3Left.TabStop = true;
            this.radioButtonP3Left.Text = "links";
            this.radioButtonP3Left.UseVisualStyleBackColor = true;
            this.radioButtonP3Left.Click += new System.EventHandler(this.radioButtonPolyline3_Click);
            // 
            // radioButtonP3Right
            // 
            this.radioButtonP3Right.AutoSize = true;
            this.radioButtonP3Right.Location = new System.Drawing.Point(140, 21);
            this.radioButtonP3Right.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonP3Right.Name = "radioButtonP3Right";
            this.radioButtonP3Right.Size = new System.Drawing.Size(78, 24);
            this.radioButtonP3Right.TabIndex = 7;
            this.radioButtonP3Right.TabStop = true;
            this.radioButtonP3Right.Text = "rechts";
            this.radioButtonP3Right.UseVisualStyleBackColor = true;
            this.radioButtonP3Right.Click += new System.EventHandler(this.radioButtonPolyline3_Click);
            // 
            // hpTextboxP3Versatz
            // 
            this.hpTextboxP3Versatz.DecimalPointAsComma = false;
            this.hpTextboxP3Versatz.InValidChars = "";
            this.hpTextboxP3Versatz.IsNumeric = false;
            this.hpTextboxP3Versatz.Location = new System.Drawing.Point(74, 26);
            this.hpTextboxP3Versatz.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxP3Versatz.MaxLength = 5;
            this.hpTextboxP3Versatz.Name = "hpTextboxP3Versatz";
            this.hpTextboxP3Versatz.Size = new System.Drawing.Size(55, 26);
            this.hpTextboxP3Versatz.TabIndex = 6;
            this.hpTextboxP3Versatz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxP3Versatz.ValidChars = ".0123456789";
            // 
            // labelP3Versatz
            // 
            this.labelP3Versatz.AutoSize = true;
            this.labelP3Versatz.Location = new System.Drawing.Point(9, 31);
            this.labelP3Versatz.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelP3Versatz.Name = "labelP3Versatz";
            this.labelP3Versatz.Size = new System.Drawing.Size(64, 20);
            this.labelP3Versatz.TabIndex = 5;
            this.labelP3Versatz.Text = "Versatz";
            // 
            // buttonP3LTyp
            // 
            this.buttonP3LTyp.Location = new System.Drawing.Point(9, 108);
            this.buttonP3LTyp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonP3LTyp.Name = "buttonP3LTyp";
            this.buttonP3LTyp.Size = new System.Drawing.Size(199, 35);
            this.buttonP3LTyp.TabIndex = 4;
            this.buttonP3LTyp.Text = "Linientyp, -farbe und -faktor";
            this.buttonP3LTyp.UseVisualStyleBackColor = true;
            this.buttonP3LTyp.Click += new System.EventHandler(this.buttonP3LTyp_Click);
            // 
            // hpTextboxP3Breit
            // 
            this.hpTextboxP3Breit.DecimalPointAsComma = false;
            this.hpTextboxP3Breit.InValidChars = "";
            this.hpTextboxP3Breit.IsNumeric = true;
            this.hpTextboxP3Breit.Location = new System.Drawing.Point(74, 68);
            this.hpTextboxP3Breit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxP3Breit.MaxLength = 5;
            this.hpTextboxP3Breit.Name = "hpTextboxP3Breit";
            this.hpTextboxP3Breit.Size = new System.Drawing.Size(55, 26);
            this.hpTextboxP3Breit.TabIndex = 1;
            this.hpTextboxP3Breit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxP3Breit.ValidChars = ".0123456789";
            // 
            // labelP3Breit
            // 
            this.labelP3Breit.AutoSize = true;
            this.labelP3Breit.Location = new System.Drawing.Point(9, 72);
            this.labelP3Breit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelP3Breit.Name = "labelP3Breit";
            this.labelP3Breit.Size = new System.Drawing.Size(51, 20);
            this.labelP3Breit.TabIndex = 0;
            this.labelP3Breit.Text = "Breite";
            // 
            // groupBoxPolyline2
            // 
            this.groupBoxPolyline2.Controls.Add(this.labelP2Info);
            this.groupBoxPolyline2.Controls.Add(this.radioButtonP2Left);
            this.groupBoxPolyline2.Controls.Add(this.radioButtonP2Right);
            this.groupBoxPolyline2.Controls.Add(this.hpTextboxP2Versatz);
            this.groupBoxPolyline2.Controls.Add(this.labelP2Versatz);
            this.groupBoxPolyline2.Controls.Add(this.buttonP2LTyp);
            this.groupBoxPolyline2.Controls.Add(this.hpTextboxP2Breit);
            this.groupBoxPolyline2.Controls.Add(this.labelP2Breite);
            this.groupBoxPolyline2.Location = new System.Drawing.Point(464, 161);
            this.groupBoxPolyline2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxPolyline2.Name = "groupBoxPolyline2";
            this.groupBoxPolyline2.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxPolyline2.Size = new System.Drawing.Size(422, 160);
            this.groupBoxPolyline2.TabIndex = 18;
            this.groupBoxPolyline2.TabStop = false;
            this.groupBoxPolyline2.Text = "Zweite Polylinie (Farblayer)";
            // 
            // labelP2Info
            // 
            this.labelP2Info.Location = new System.Drawing.Point(216, 25);
            this.labelP2Info.Name = "labelP2Info";
            this.labelP2Info.Size = new System.Drawing.Size(188, 118);
            this.labelP2Info.TabIndex = 9;
            this.labelP2Info.Text = "InfoDoppeltePolylinie";
            // 
            // radioButtonP2Left
            // 
            this.radioButtonP2Left.AutoSize = true;
            this.radioButtonP2Left.Location = new System.Drawing.Point(140, 48);
            this.radioButtonP2Left.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonP2Left.Name = "radioButtonP2Left";
            this.radioButtonP2Left.Size = new System.Drawing.Size(65, 24);
            this.radioButtonP2Left.TabIndex = 8;
            this.radioButtonP2Left.TabStop = true;
            this.radioButtonP2Left.Text = "links";
            this.radioButtonP2Left.UseVisualStyleBackColor = true;
            this.radioButtonP2Left.Click += new System.EventHandler(this.radioButtonPolyline2_Click);
            // 
            // radioButtonP2Right
            // 
            this.radioButtonP2Right.AutoSize = true;
            this.radioButtonP2Right.Location = new System.Drawing.Point(140, 25);
            this.radioButtonP2Right.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonP2Right.Name = "radioButtonP2Right";
            this.radioButtonP2Right.Size = new System.Drawing.Size(78, 24);
            this.radioButtonP2Right.TabIndex = 7;
            this.radioButtonP2Right.TabStop = true;
            this.radioButtonP2Right.Text = "rechts";
            this.radioButtonP2Right.UseVisualStyleBackColor = true;
            this.radioButtonP2Right.Click += new System.EventHandler(this.radioButtonPolyline2_Click);
            // 
            // hpTextboxP2Versatz
            // 
            this.hpTextboxP2Versatz.DecimalPointAsComma = false;
            this.hpTextboxP2Versatz.InValidChars = "";
            this.hpTextboxP2Versatz.IsNumeric = false;
            this.hpTextboxP2Versatz.Location = new System.Drawing.Point(74, 26);
            this.hpTextboxP2Versatz.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxP2Versatz.MaxLength = 5;
            this.hpTextboxP2Versatz.Name = "hpTextboxP2Versatz";
            this.hpTextboxP2Versatz.Size = new System.Drawing.Size(55, 26);
            this.hpTextboxP2Versatz.TabIndex = 6;
            this.hpTextboxP2Versatz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxP2Versatz.ValidChars = ".0123456789";
            // 
            // labelP2Versatz
            // 
            this.labelP2Versatz.AutoSize = true;
            this.labelP2Versatz.Location = new System.Drawing.Point(9, 31);
            this.labelP2Versatz.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelP2Versatz.Name = "labelP2Versatz";
            this.labelP2Versatz.Size = new System.Drawing.Size(64, 20);
            this.labelP2Versatz.TabIndex = 5;
            this.labelP2Versatz.Text = "Versatz";
            // 
            // buttonP2LTyp
            // 
            this.buttonP2LTyp.Location = new System.Drawing.Point(9, 108);
            this.buttonP2LTyp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonP2LTyp.Name = "buttonP2LTyp";
            this.buttonP2LTyp.Size = new System.Drawing.Size(199, 35);
            this.buttonP2LTyp.TabIndex = 4;
            this.buttonP2LTyp.Text = "Linientyp, -farbe und -faktor";
            this.buttonP2LTyp.UseVisualStyleBackColor = true;
            this.buttonP2LTyp.Click += new System.EventHandler(this.buttonP2LTyp_Click);
            // 
            // hpTextboxP2Breit
            // 
            this.hpTextboxP2Breit.DecimalPointAsComma = false;
            this.hpTextboxP2Breit.InValidChars = "";
            this.hpTextboxP2Breit.IsNumeric = true;
            this.hpTextboxP2Breit.Location = new System.Drawing.Point(74, 68);
            this.hpTextboxP2Breit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxP2Breit.MaxLength = 5;
            this.hpTextboxP2Breit.Name = "hpTextboxP2Breit";
            this.hpTextboxP2Breit.Size = new System.Drawing.Size(55, 26);
            this.hpTextboxP2Breit.TabIndex = 1;
            this.hpTextboxP2Breit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxP2Breit.ValidChars = ".0123456789";
            // 
            // labelP2Breite
            // 
            this.labelP2Breite.AutoSize = true;
            this.labelP2Breite.Location = new System.Drawing.Point(9, 72);
            this.labelP2Breite.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelP2Breite.Name = "labelP2Breite";
            this.labelP2Breite.Size = new System.Drawing.Size(51, 20);
            this.labelP2Breite.TabIndex = 0;
            this.labelP2Breite.Text = "Breite";
            // 
            // groupBoxParkingTreeBlock
            // 
            this.groupBoxParkingTreeBlock.Controls.Add(this.hpdwgPreviewTreeBlock);
            this.groupBoxParkingTreeBlock.Controls.Add(this.buttonParkingTreeBlock);
            this.groupBoxParkingTreeBlock.Controls.Add(this.hpTextboxParkingTreeBlock);
            this.groupBoxParkingTreeBlock.Controls.Add(this.labelTreeBlockName);
            this.groupBoxParkingTreeBlock.Location = new System.Drawing.Point(464, 360);
            this.groupBoxParkingTreeBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxParkingTreeBlock.Name = "groupBoxParkingTreeBlock";
            this.groupBoxParkingTreeBlock.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxParkingTreeBlock.Size = new System.Drawing.Size(422, 135);
            this.groupBoxParkingTreeBlock.TabIndex = 21;
            this.groupBoxParkingTreeBlock.TabStop = false;
            this.groupBoxParkingTreeBlock.Text = "Block für Baumscheibe";
            // 
            // hpdwgPreviewTreeBlock
            // 
            this.hpdwgPreviewTreeBlock._Size = new System.Drawing.Size(184, 101);
            this.hpdwgPreviewTreeBlock.FileName = null;
            this.hpdwgPreviewTreeBlock.Location = new System.Drawing.Point(228, 91);
            this.hpdwgPreviewTreeBlock.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.hpdwgPreviewTreeBlock.Name = "hpdwgPreviewTreeBlock";
            this.hpdwgPreviewTreeBlock.Size = new System.Drawing.Size(184, 101);
            this.hpdwgPreviewTreeBlock.StretchBitmap = false;
            this.hpdwgPreviewTreeBlock.TabIndex = 34;
            // 
            // hpTextboxParkingTreeBlock
            // 
            this.hpTextboxParkingTreeBlock.DecimalPointAsComma = false;
            this.hpTextboxParkingTreeBlock.InValidChars = "";
            this.hpTextboxParkingTreeBlock.IsNumeric = false;
            this.hpTextboxParkingTreeBlock.Location = new System.Drawing.Point(14, 49);
            this.hpTextboxParkingTreeBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxParkingTreeBlock.Name = "hpTextboxParkingTreeBlock";
            this.hpTextboxParkingTreeBlock.Size = new System.Drawing.Size(346, 26);
            this.hpTextboxParkingTreeBlock.TabIndex = 1;
            this.hpTextboxParkingTreeBlock.ValidChars = "";
            // 
            // labelTreeBlockName
            // 
            this.labelTreeBlockName.AutoSize = true;
            this.labelTreeBlockName.Location = new System.Drawing.Point(9, 25);
            this.labelTreeBlockName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTreeBlockName.Name = "labelTreeBlockName";
            this.labelTreeBlockName.Size = new System.Drawing.Size(51, 20);
            this.labelTreeBlockName.TabIndex = 0;
            this.labelTreeBlockName.Text = "Name";
            // 
            // groupBoxParking
            // 
            this.groupBoxParking.Controls.Add(this.hpdwgPreviewParkingBlock);
            this.groupBoxParking.Controls.Add(this.hpTextboxOptimumSize);
            this.groupBoxParking.Controls.Add(this.hpTextboxMaxSize);
            this.groupBoxParking.Controls.Add(this.hpTextboxMinSize);
            this.groupBoxParking.Controls.Add(this.labelOptimumSize);
            this.groupBoxParking.Controls.Add(this.labelMaxSize);
            this.groupBoxParking.Controls.Add(this.labelMinSize);
            this.groupBoxParking.Controls.Add(this.buttonParkingBlock);
            this.groupBoxParking.Controls.Add(this.hpTextboxParkingBlock);
            this.groupBoxParking.Controls.Add(this.labelParkingBlock);
            this.groupBoxParking.Location = new System.Drawing.Point(464, 9);
            this.groupBoxParking.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxParking.Name = "groupBoxParking";
            this.groupBoxParking.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxParking.Size = new System.Drawing.Size(422, 228);
            this.groupBoxParking.TabIndex = 14;
            this.groupBoxParking.TabStop = false;
            this.groupBoxParking.Text = "Block für Stellplatz";
            // 
            // hpdwgPreviewParkingBlock
            // 
            this.hpdwgPreviewParkingBlock._Size = new System.Drawing.Size(184, 101);
            this.hpdwgPreviewParkingBlock.FileName = null;
            this.hpdwgPreviewParkingBlock.Location = new System.Drawing.Point(228, 100);
            this.hpdwgPreviewParkingBlock.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.hpdwgPreviewParkingBlock.Name = "hpdwgPreviewParkingBlock";
            this.hpdwgPreviewParkingBlock.Size = new System.Drawing.Size(184, 101);
            this.hpdwgPreviewParkingBlock.StretchBitmap = false;
            this.hpdwgPreviewParkingBlock.TabIndex = 34;
            // 
            // hpTextboxOptimumSize
            // 
            this.hpTextboxOptimumSize.DecimalPointAsComma = false;
            this.hpTextboxOptimumSize.InValidChars = "";
            this.hpTextboxOptimumSize.IsNumeric = true;
            this.hpTextboxOptimumSize.Location = new System.Drawing.Point(125, 171);
            this.hpTextboxOptimumSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxOptimumSize.MaxLength = 6;
            this.hpTextboxOptimumSize.Name = "hpTextboxOptimumSize";
            this.hpTextboxOptimumSize.Size = new System.Drawing.Size(64, 26);
            this.hpTextboxOptimumSize.TabIndex = 33;
            this.hpTextboxOptimumSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxOptimumSize.ValidChars = ".0123456789";
            // 
            // hpTextboxMaxSize
            // 
            this.hpTextboxMaxSize.DecimalPointAsComma = false;
            this.hpTextboxMaxSize.InValidChars = "";
            this.hpTextboxMaxSize.IsNumeric = true;
            this.hpTextboxMaxSize.Location = new System.Drawing.Point(125, 131);
            this.hpTextboxMaxSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxMaxSize.MaxLength = 6;
            this.hpTextboxMaxSize.Name = "hpTextboxMaxSize";
            this.hpTextboxMaxSize.Size = new System.Drawing.Size(64, 26);
            this.hpTextboxMaxSize.TabIndex = 32;
            this.hpTextboxMaxSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxMaxSize.ValidChars = "0123456789.";
            // 
            // hpTextboxMinSize
            // 
            this.hpTextboxMinSize.DecimalPointAsComma = false;
            this.hpTextboxMinSize.InValidChars = "";
            this.hpTextboxMinSize.IsNumeric = false;
            this.hpTextboxMinSize.Location = new System.Drawing.Point(125, 88);
            this.hpTextboxMinSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxMinSize.MaxLength = 6;
            this.hpTextboxMinSize.Name = "hpTextboxMinSize";
            this.hpTextboxMinSize.Size = new System.Drawing.Size(64, 26);
            this.hpTextboxMinSize.TabIndex = 31;
            this.hpTextboxMinSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hpTextboxMinSize.ValidChars = ".0123456789";
            // 
            // labelOptimumSize
            // 
            this.labelOptimumSize.AutoSize = true;
            this.labelOptimumSize.Location = new System.Drawing.Point(9, 175);
            this.labelOptimumSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelOptimumSize.Name = "labelOptimumSize";
            this.labelOptimumSize.Size = new System.Drawing.Size(86, 20);
            this.labelOptimumSize.TabIndex = 30;
            this.labelOptimumSize.Text = "Idealgröße";
            // 
            // labelMaxSize
            // 
            this.labelMaxSize.AutoSize = true;
            this.labelMaxSize.Location = new System.Drawing.Point(9, 135);
            this.labelMaxSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMaxSize.Name = "labelMaxSize";
            this.labelMaxSize.Size = new System.Drawing.Size(102, 20);
            this.labelMaxSize.TabIndex = 29;
            this.labelMaxSize.Text = "Höchstgröße";
            // 
            // labelMinSize
            // 
            this.labelMinSize.AutoSize = true;
            this.labelMinSize.Location = new System.Drawing.Point(9, 92);
            this.labelMinSize.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMinSize.Name = "labelMinSize";
            this.labelMinSize.Size = new System.Drawing.Size(107, 20);
            this.labelMinSize.TabIndex = 28;
            this.labelMinSize.Text = "Mindestgröße";
            // 
            // hpTextboxParkingBlock
            // 
            this.hpTextboxParkingBlock.DecimalPointAsComma = false;
            this.hpTextboxParkingBlock.InValidChars = "";
            this.hpTextboxParkingBlock.IsNumeric = false;
            this.hpTextboxParkingBlock.Location = new System.Drawing.Point(14, 49);
            this.hpTextboxParkingBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxParkingBlock.Name = "hpTextboxParkingBlock";
            this.hpTextboxParkingBlock.Size = new System.Drawing.Size(346, 26);
            this.hpTextboxParkingBlock.TabIndex = 1;
            this.hpTextboxParkingBlock.ValidChars = "";
            // 
            // labelParkingBlock
            // 
            this.labelParkingBlock.AutoSize = true;
            this.labelParkingBlock.Location = new System.Drawing.Point(9, 25);
            this.labelParkingBlock.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelParkingBlock.Name = "labelParkingBlock";
            this.labelParkingBlock.Size = new System.Drawing.Size(51, 20);
            this.labelParkingBlock.TabIndex = 0;
            this.labelParkingBlock.Text = "Name";
            // 
            // groupBoxParkingVariants
            // 
            this.groupBoxParkingVariants.Controls.Add(this.radioButtonParkingFixedSize);
            this.groupBoxParkingVariants.Controls.Add(this.radioButtonParkingOptimalSize);
            this.groupBoxParkingVariants.Location = new System.Drawing.Point(465, 246);
            this.groupBoxParkingVariants.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxParkingVariants.Name = "groupBoxParkingVariants";
            this.groupBoxParkingVariants.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxParkingVariants.Size = new System.Drawing.Size(420, 108);
            this.groupBoxParkingVariants.TabIndex = 15;
            this.groupBoxParkingVariants.TabStop = false;
            this.groupBoxParkingVariants.Text = "Varianten";
            // 
            // radioButtonParkingFixedSize
            // 
            this.radioButtonParkingFixedSize.AutoSize = true;
            this.radioButtonParkingFixedSize.Location = new System.Drawing.Point(12, 65);
            this.radioButtonParkingFixedSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonParkingFixedSize.Name = "radioButtonParkingFixedSize";
            this.radioButtonParkingFixedSize.Size = new System.Drawing.Size(151, 24);
            this.radioButtonParkingFixedSize.TabIndex = 1;
            this.radioButtonParkingFixedSize.TabStop = true;
            this.radioButtonParkingFixedSize.Text = "feste Idealgröße";
            this.radioButtonParkingFixedSize.UseVisualStyleBackColor = true;
            this.radioButtonParkingFixedSize.Click += new System.EventHandler(this.radioButtonParking_Click);
            // 
            // radioButtonParkingOptimalSize
            // 
            this.radioButtonParkingOptimalSize.AutoSize = true;
            this.radioButtonParkingOptimalSize.Location = new System.Drawing.Point(12, 29);
            this.radioButtonParkingOptimalSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonParkingOptimalSize.Name = "radioButtonParkingOptimalSize";
            this.radioButtonParkingOptimalSize.Size = new System.Drawing.Size(209, 24);
            this.radioButtonParkingOptimalSize.TabIndex = 0;
            this.radioButtonParkingOptimalSize.TabStop = true;
            this.radioButtonParkingOptimalSize.Text = "Größe optimal anpassen";
            this.radioButtonParkingOptimalSize.UseVisualStyleBackColor = true;
            this.radioButtonParkingOptimalSize.Click += new System.EventHandler(this.radioButtonParking_Click);
            // 
            // groupBoxLines
            // 
            this.groupBoxLines.Controls.Add(this.pictureBoxLinePreview);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARK10);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARK12);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARK11);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARKI6);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARKI3);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARKI9);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARKI2);
            this.groupBoxLines.Controls.Add(this.radioButtonLineMARKI);
            this.groupBoxLines.Location = new System.Drawing.Point(18, 9);
            this.groupBoxLines.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLines.Name = "groupBoxLines";
            this.groupBoxLines.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxLines.Size = new System.Drawing.Size(422, 405);
            this.groupBoxLines.TabIndex = 0;
            this.groupBoxLines.TabStop = false;
            this.groupBoxLines.Text = "Schwarz-/Weiß- und Farbfassung";
            // 
            // pictureBoxLinePreview
            // 
            this.pictureBoxLinePreview.Location = new System.Drawing.Point(309, 46);
            this.pictureBoxLinePreview.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBoxLinePreview.Name = "pictureBoxLinePreview";
            this.pictureBoxLinePreview.Size = new System.Drawing.Size(98, 100);
            this.pictureBoxLinePreview.TabIndex = 13;
            this.pictureBoxLinePreview.TabStop = false;
            // 
            // radioButtonLineMARK10
            // 
            this.radioButtonLineMARK10.AutoSize = true;
            this.radioButtonLineMARK10.Location = new System.Drawing.Point(9, 305);
            this.radioButtonLineMARK10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARK10.Name = "radioButtonLineMARK10";
            this.radioButtonLineMARK10.Size = new System.Drawing.Size(202, 24);
            this.radioButtonLineMARK10.TabIndex = 7;
            this.radioButtonLineMARK10.TabStop = true;
            this.radioButtonLineMARK10.Tag = "MARK10";
            this.radioButtonLineMARK10.Text = "Polylinie mit Stellplätzen";
            this.radioButtonLineMARK10.UseVisualStyleBackColor = true;
            this.radioButtonLineMARK10.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARK12
            // 
            this.radioButtonLineMARK12.AutoSize = true;
            this.radioButtonLineMARK12.Location = new System.Drawing.Point(9, 348);
            this.radioButtonLineMARK12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARK12.Name = "radioButtonLineMARK12";
            this.radioButtonLineMARK12.Size = new System.Drawing.Size(298, 24);
            this.radioButtonLineMARK12.TabIndex = 6;
            this.radioButtonLineMARK12.TabStop = true;
            this.radioButtonLineMARK12.Tag = "MARK12";
            this.radioButtonLineMARK12.Text = "Polylinie mit Begleitband als Schraffur";
            this.radioButtonLineMARK12.UseVisualStyleBackColor = true;
            this.radioButtonLineMARK12.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARK11
            // 
            this.radioButtonLineMARK11.AutoSize = true;
            this.radioButtonLineMARK11.Location = new System.Drawing.Point(9, 261);
            this.radioButtonLineMARK11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARK11.Name = "radioButtonLineMARK11";
            this.radioButtonLineMARK11.Size = new System.Drawing.Size(245, 24);
            this.radioButtonLineMARK11.TabIndex = 5;
            this.radioButtonLineMARK11.TabStop = true;
            this.radioButtonLineMARK11.Tag = "MARK11";
            this.radioButtonLineMARK11.Text = "Doppelte Polylinie mit Blöcken";
            this.radioButtonLineMARK11.UseVisualStyleBackColor = true;
            this.radioButtonLineMARK11.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARKI6
            // 
            this.radioButtonLineMARKI6.AutoSize = true;
            this.radioButtonLineMARKI6.Location = new System.Drawing.Point(9, 219);
            this.radioButtonLineMARKI6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARKI6.Name = "radioButtonLineMARKI6";
            this.radioButtonLineMARKI6.Size = new System.Drawing.Size(176, 24);
            this.radioButtonLineMARKI6.TabIndex = 4;
            this.radioButtonLineMARKI6.TabStop = true;
            this.radioButtonLineMARKI6.Tag = "MARKI6";
            this.radioButtonLineMARKI6.Text = "Polylinie mit Blöcken";
            this.radioButtonLineMARKI6.UseVisualStyleBackColor = true;
            this.radioButtonLineMARKI6.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARKI3
            // 
            this.radioButtonLineMARKI3.AutoSize = true;
            this.radioButtonLineMARKI3.Location = new System.Drawing.Point(9, 175);
            this.radioButtonLineMARKI3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARKI3.Name = "radioButtonLineMARKI3";
            this.radioButtonLineMARKI3.Size = new System.Drawing.Size(285, 24);
            this.radioButtonLineMARKI3.TabIndex = 3;
            this.radioButtonLineMARKI3.TabStop = true;
            this.radioButtonLineMARKI3.Tag = "MARKI3";
            this.radioButtonLineMARKI3.Text = "Polylinie mit Anfangs- und Endblock";
            this.radioButtonLineMARKI3.UseVisualStyleBackColor = true;
            this.radioButtonLineMARKI3.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARKI9
            // 
            this.radioButtonLineMARKI9.AutoSize = true;
            this.radioButtonLineMARKI9.Location = new System.Drawing.Point(9, 132);
            this.radioButtonLineMARKI9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARKI9.Name = "radioButtonLineMARKI9";
            this.radioButtonLineMARKI9.Size = new System.Drawing.Size(163, 24);
            this.radioButtonLineMARKI9.TabIndex = 2;
            this.radioButtonLineMARKI9.TabStop = true;
            this.radioButtonLineMARKI9.Tag = "MARKI9";
            this.radioButtonLineMARKI9.Text = "Dreifache Polylinie";
            this.radioButtonLineMARKI9.UseVisualStyleBackColor = true;
            this.radioButtonLineMARKI9.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARKI2
            // 
            this.radioButtonLineMARKI2.AutoSize = true;
            this.radioButtonLineMARKI2.Location = new System.Drawing.Point(9, 89);
            this.radioButtonLineMARKI2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARKI2.Name = "radioButtonLineMARKI2";
            this.radioButtonLineMARKI2.Size = new System.Drawing.Size(159, 24);
            this.radioButtonLineMARKI2.TabIndex = 1;
            this.radioButtonLineMARKI2.TabStop = true;
            this.radioButtonLineMARKI2.Tag = "MARKI2";
            this.radioButtonLineMARKI2.Text = "Doppelte Polylinie";
            this.radioButtonLineMARKI2.UseVisualStyleBackColor = true;
            this.radioButtonLineMARKI2.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // radioButtonLineMARKI
            // 
            this.radioButtonLineMARKI.AutoSize = true;
            this.radioButtonLineMARKI.Location = new System.Drawing.Point(9, 46);
            this.radioButtonLineMARKI.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonLineMARKI.Name = "radioButtonLineMARKI";
            this.radioButtonLineMARKI.Size = new System.Drawing.Size(90, 24);
            this.radioButtonLineMARKI.TabIndex = 0;
            this.radioButtonLineMARKI.TabStop = true;
            this.radioButtonLineMARKI.Tag = "MARKI";
            this.radioButtonLineMARKI.Text = "Polylinie";
            this.radioButtonLineMARKI.UseVisualStyleBackColor = true;
            this.radioButtonLineMARKI.Click += new System.EventHandler(this.radioButtonLine_Clicked);
            // 
            // groupBoxAEBlock
            // 
            this.groupBoxAEBlock.Controls.Add(this.buttonLineEndblockIsStartBlock);
            this.groupBoxAEBlock.Controls.Add(this.buttonLineSearchEndblock);
            this.groupBoxAEBlock.Controls.Add(this.buttonLineSearchStartBlock);
            this.groupBoxAEBlock.Controls.Add(this.hpTextboxStartBlock);
            this.groupBoxAEBlock.Controls.Add(this.labelStartBlock);
            this.groupBoxAEBlock.Controls.Add(this.hpTextboxEndBlock);
            this.groupBoxAEBlock.Controls.Add(this.labelEndBlock);
            this.groupBoxAEBlock.Location = new System.Drawing.Point(464, 161);
            this.groupBoxAEBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxAEBlock.Name = "groupBoxAEBlock";
            this.groupBoxAEBlock.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxAEBlock.Size = new System.Drawing.Size(422, 126);
            this.groupBoxAEBlock.TabIndex = 20;
            this.groupBoxAEBlock.TabStop = false;
            this.groupBoxAEBlock.Text = "Anfangs- und Endblock";
            // 
            // hpTextboxStartBlock
            // 
            this.hpTextboxStartBlock.DecimalPointAsComma = false;
            this.hpTextboxStartBlock.InValidChars = "";
            this.hpTextboxStartBlock.IsNumeric = false;
            this.hpTextboxStartBlock.Location = new System.Drawing.Point(126, 26);
            this.hpTextboxStartBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxStartBlock.Name = "hpTextboxStartBlock";
            this.hpTextboxStartBlock.Size = new System.Drawing.Size(223, 26);
            this.hpTextboxStartBlock.TabIndex = 6;
            this.hpTextboxStartBlock.ValidChars = "";
            // 
            // labelStartBlock
            // 
            this.labelStartBlock.AutoSize = true;
            this.labelStartBlock.Location = new System.Drawing.Point(9, 31);
            this.labelStartBlock.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelStartBlock.Name = "labelStartBlock";
            this.labelStartBlock.Size = new System.Drawing.Size(106, 20);
            this.labelStartBlock.TabIndex = 5;
            this.labelStartBlock.Text = "Anfangsblock";
            // 
            // hpTextboxEndBlock
            // 
            this.hpTextboxEndBlock.DecimalPointAsComma = false;
            this.hpTextboxEndBlock.InValidChars = "";
            this.hpTextboxEndBlock.IsNumeric = false;
            this.hpTextboxEndBlock.Location = new System.Drawing.Point(126, 68);
            this.hpTextboxEndBlock.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxEndBlock.Name = "hpTextboxEndBlock";
            this.hpTextboxEndBlock.Size = new System.Drawing.Size(170, 26);
            this.hpTextboxEndBlock.TabIndex = 1;
            this.hpTextboxEndBlock.ValidChars = "";
            // 
            // labelEndBlock
            // 
            this.labelEndBlock.AutoSize = true;
            this.labelEndBlock.Location = new System.Drawing.Point(9, 72);
            this.labelEndBlock.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelEndBlock.Name = "labelEndBlock";
            this.labelEndBlock.Size = new System.Drawing.Size(75, 20);
            this.labelEndBlock.TabIndex = 0;
            this.labelEndBlock.Text = "Endblock";
            // 
            // tabPageSymbol
            // 
            this.tabPageSymbol.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSymbol.Controls.Add(this.groupBoxSymbolScale);
            this.tabPageSymbol.Controls.Add(this.groupBoxSymbolAngle);
            this.tabPageSymbol.Controls.Add(this.groupBoxSymbolOptions);
            this.tabPageSymbol.Controls.Add(this.labelSymbolName);
            this.tabPageSymbol.Controls.Add(this.buttonSymbolBlockSearch);
            this.tabPageSymbol.Controls.Add(this.hpdwgPreviewSymbol);
            this.tabPageSymbol.Controls.Add(this.hpTextboxSymbolBlock);
            this.tabPageSymbol.Location = new System.Drawing.Point(4, 54);
            this.tabPageSymbol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageSymbol.Name = "tabPageSymbol";
            this.tabPageSymbol.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tabPageSymbol.Size = new System.Drawing.Size(898, 627);
            this.tabPageSymbol.TabIndex = 3;
            this.tabPageSymbol.Text = "Symbol";
            // 
            // groupBoxSymbolScale
            // 
            this.groupBoxSymbolScale.Controls.Add(this.radioButtonSymbolSignothek);
            this.groupBoxSymbolScale.Controls.Add(this.radioButtonSymbolScreen);
            this.groupBoxSymbolScale.Controls.Add(this.radioButtonSymbolScale);
            this.groupBoxSymbolScale.Controls.Add(this.hpTextboxSymbolY);
            this.groupBoxSymbolScale.Controls.Add(this.labelSymbolY);
            this.groupBoxSymbolScale.Controls.Add(this.hpTextboxSymbolX);
            this.groupBoxSymbolScale.Controls.Add(this.labelSymbolX);
            this.groupBoxSymbolScale.Controls.Add(this.radioButtonSymbolNumeric);
            this.groupBoxSymbolScale.Location = new System.Drawing.Point(14, 348);
            this.groupBoxSymbolScale.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxSymbolScale.Name = "groupBoxSymbolScale";
            this.groupBoxSymbolScale.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxSymbolScale.Size = new System.Drawing.Size(588, 185);
            this.groupBoxSymbolScale.TabIndex = 31;
            this.groupBoxSymbolScale.TabStop = false;
            this.groupBoxSymbolScale.Text = "Skalierung";
            // 
            // radioButtonSymbolSignothek
            // 
            this.radioButtonSymbolSignothek.AutoSize = true;
            this.radioButtonSymbolSignothek.Location = new System.Drawing.Point(14, 140);
            this.radioButtonSymbolSignothek.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonSymbolSignothek.Name = "radioButtonSymbolSignothek";
            this.radioButtonSymbolSignothek.Size = new System.Drawing.Size(231, 24);
            this.radioButtonSymbolSignothek.TabIndex = 7;
            this.radioButtonSymbolSignothek.TabStop = true;
            this.radioButtonSymbolSignothek.Text = "in der Signothek bestimmen";
            this.radioButtonSymbolSignothek.UseVisualStyleBackColor = true;
            this.radioButtonSymbolSignothek.CheckedChanged += new System.EventHandler(this.radioButtonSymbol_CheckedChanged);
            this.radioButtonSymbolSignothek.Click += new System.EventHandler(this.radioButtonSymbol_Click);
            // 
            // radioButtonSymbolScreen
            // 
            this.radioButtonSymbolScreen.AutoSize = true;
            this.radioButtonSymbolScreen.Location = new System.Drawing.Point(14, 102);
            this.radioButtonSymbolScreen.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonSymbolScreen.Name = "radioButtonSymbolScreen";
            this.radioButtonSymbolScreen.Size = new System.Drawing.Size(214, 24);
            this.radioButtonSymbolScreen.TabIndex = 6;
            this.radioButtonSymbolScreen.TabStop = true;
            this.radioButtonSymbolScreen.Text = "am Bildschirm bestimmen";
            this.radioButtonSymbolScreen.UseVisualStyleBackColor = true;
            this.radioButtonSymbolScreen.CheckedChanged += new System.EventHandler(this.radioButtonSymbol_CheckedChanged);
            this.radioButtonSymbolScreen.Click += new System.EventHandler(this.radioButtonSymbol_Click);
            // 
            // radioButtonSymbolScale
            // 
            this.radioButtonSymbolScale.AutoSize = true;
            this.radioButtonSymbolScale.Location = new System.Drawing.Point(14, 66);
            this.radioButtonSymbolScale.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonSymbolScale.Name = "radioButtonSymbolScale";
            this.radioButtonSymbolScale.Size = new System.Drawing.Size(171, 24);
            this.radioButtonSymbolScale.TabIndex = 5;
            this.radioButtonSymbolScale.TabStop = true;
            this.radioButtonSymbolScale.Text = "maßstabsabhängig";
            this.radioButtonSymbolScale.UseVisualStyleBackColor = true;
            this.radioButtonSymbolScale.CheckedChanged += new System.EventHandler(this.radioButtonSymbol_CheckedChanged);
            this.radioButtonSymbolScale.Click += new System.EventHandler(this.radioButtonSymbol_Click);
            // 
            // hpTextboxSymbolY
            // 
            this.hpTextboxSymbolY.DecimalPointAsComma = false;
            this.hpTextboxSymbolY.InValidChars = "";
            this.hpTextboxSymbolY.IsNumeric = false;
            this.hpTextboxSymbolY.Location = new System.Drawing.Point(501, 28);
            this.hpTextboxSymbolY.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxSymbolY.MaxLength = 5;
            this.hpTextboxSymbolY.Name = "hpTextboxSymbolY";
            this.hpTextboxSymbolY.Size = new System.Drawing.Size(68, 26);
            this.hpTextboxSymbolY.TabIndex = 4;
            this.hpTextboxSymbolY.ValidChars = "1234567890.";
            // 
            // labelSymbolY
            // 
            this.labelSymbolY.AutoSize = true;
            this.labelSymbolY.Location = new System.Drawing.Point(424, 32);
            this.labelSymbolY.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSymbolY.Name = "labelSymbolY";
            this.labelSymbolY.Size = new System.Drawing.Size(67, 20);
            this.labelSymbolY.TabIndex = 3;
            this.labelSymbolY.Text = "y-Faktor";
            // 
            // hpTextboxSymbolX
            // 
            this.hpTextboxSymbolX.DecimalPointAsComma = false;
            this.hpTextboxSymbolX.InValidChars = "";
            this.hpTextboxSymbolX.IsNumeric = false;
            this.hpTextboxSymbolX.Location = new System.Drawing.Point(328, 28);
            this.hpTextboxSymbolX.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.hpTextboxSymbolX.MaxLength = 5;
            this.hpTextboxSymbolX.Name = "hpTextboxSymbolX";
            this.hpTextboxSymbolX.Size = new System.Drawing.Size(68, 26);
            this.hpTextboxSymbolX.TabIndex = 2;
            this.hpTextboxSymbolX.ValidChars = "1234567890.";
            // 
            // labelSymbolX
            // 
            this.labelSymbolX.AutoSize = true;
            this.labelSymbolX.Location = new System.Drawing.Point(252, 32);
            this.labelSymbolX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSymbolX.Name = "labelSymbolX";
            this.labelSymbolX.Size = new System.Drawing.Size(67, 20);
            this.labelSymbolX.TabIndex = 1;
            this.labelSymbolX.Text = "x-Faktor";
            // 
            // radioButtonSymbolNumeric
            // 
            this.radioButtonSymbolNumeric.AutoSize = true;
            this.radioButtonSymbolNumeric.Location = new System.Drawing.Point(14, 29);
            this.radioButtonSymbolNumeric.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButtonSymbolNumeric.Name = "radioButtonSymbolNumeric";
            this.radioButtonSymbolNumeric.Size = new System.Drawing.Size(107, 24);
            this.radioButtonSymbolNumeric.TabIndex = 0;
            this.radioButtonSymbolNumeric.TabStop = true;
            this.radioButtonSymbolNumeric.Text = "numerisch";
            this.radioButtonSymbolNumeric.UseVisualStyleBackColor = true;
            this.radioButtonSymbolNumeric.CheckedChanged += new System.EventHandler(this.radioButtonSymbol_CheckedChanged);
            // 
            // groupBoxSymbolAngle
            // 
            this.groupBoxSymbolAngle.Controls.Add(this.comboBoxSymbolAngle);
            this.groupBoxSymbolAngle.Controls.Add(this.labelSymbolAngle);
            this.groupBoxSymbolAngle.Controls.Add(this.checkBoxSymbolAngleScreen);
            this.groupBoxSymbolAngle.Location = new System.Drawing.Point(14, 211);
            this.groupBoxSymbolAngle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxSymbolAngle.Name = "groupBoxSymbolAngle";
            this.groupBoxSymbolAngle.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxSymbolAngle.Size = new System.Drawing.Size(588, 126);
            this.groupBoxSymbolAngle.TabIndex = 30;
            this.groupBoxSymbolAngle.TabStop = false;
            this.groupBoxSymbolAngle.Text = "Einfügewinkel";
            // 
            // labelSymbolAngle
            // 
            this.labelSymbolAngle.AutoSize = true;
            this.labelSymbolAngle.Location = new System.Drawing.Point(9, 86);
            this.labelSymbolAngle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSymbolAngle.Name = "labelSymbolAngle";
            this.labelSymbolAngle.Size = new System.Drawing.Size(45, 20);
            this.labelSymbolAngle.TabIndex = 1;
            this.labelSymbolAngle.Text = "Grad";
            // 
            // checkBoxSymbolAngleScreen
            // 
            this.checkBoxSymbolAngleScreen.AutoSize = true;
            this.checkBoxSymbolAngleScreen.Location = new System.Drawing.Point(9, 39);
            this.checkBoxSymbolAngleScreen.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxSymbolAngleScreen.Name = "checkBoxSymbolAngleScreen";
            this.checkBoxSymbolAngleScreen.Size = new System.Drawing.Size(215, 24);
            this.checkBoxSymbolAngleScreen.TabIndex = 0;
            this.checkBoxSymbolAngleScreen.Text = "am Bildschirm bestimmen";
            this.checkBoxSymbolAngleScreen.UseVisualStyleBackColor = true;
            this.checkBoxSymbolAngleScreen.CheckedChanged += new System.EventHandler(this.checkBoxSymbolAngleScreen_CheckedChanged);
            // 
            // groupBoxSymbolOptions
            // 
            this.groupBoxSymbolOptions.Controls.Add(this.checkBoxSymbolAddText);
            this.groupBoxSymbolOptions.Controls.Add(this.checkBoxSymbolInsertWithout);
            this.groupBoxSymbolOptions.Location = new System.Drawing.Point(14, 75);
            this.groupBoxSymbolOptions.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxSymbolOptions.Name = "groupBoxSymbolOptions";
            this.groupBoxSymbolOptions.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBoxSymbolOptions.Size = new System.Drawing.Size(588, 126);
            this.groupBoxSymbolOptions.TabIndex = 29;
            this.groupBoxSymbolOptions.TabStop = false;
            this.groupBoxSymbolOptions.Text = "Einfügeoptionen";
            // 
            // checkBoxSymbolAddText
            // 
            this.checkBoxSymbolAddText.AutoSize = true;
            this.checkBoxSymbolAddText.Location = new System.Drawing.Point(9, 74);
            this.checkBoxSymbolAddText.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxSymbolAddText.Name = "checkBoxSymbolAddText";
            this.checkBoxSymbolAddText.Size = new System.Drawing.Size(295, 24);
            this.checkBoxSymbolAddText.TabIndex = 1;
            this.checkBoxSymbolAddText.Text = "zusätzliche Texteingabe ermöglichen";
            this.checkBoxSymbolAddText.UseVisualStyleBackColor = true;
            this.checkBoxSymbolAddText.CheckedChanged += new System.EventHandler(this.checkBoxSymbolAddText_CheckedChanged);
        }
    }
}
