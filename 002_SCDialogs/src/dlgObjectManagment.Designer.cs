namespace SCDialogs
{
    /// <summary>
    /// Klasse für den Dialog zur Verwaltung von Objekten
    /// </summary>
    public partial class dlgObjectManagment : System.Windows.Forms.Form
    {
        #region Initialisierung

        /// <summary>
        /// Initialisiert die Oberfläche des Dialogs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            buttonClose = new System.Windows.Forms.Button();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            comboBoxProfiles = new System.Windows.Forms.ComboBox();
            treeViewObjects = new System.Windows.Forms.TreeView();
            contextMenuStriptreeviewObjects = new System.Windows.Forms.ContextMenuStrip(components);
            neuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            duplizierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            kopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            einfügenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            flächenhafteObjekteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            lineareObjekteAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            punktförmigeObjekteAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            flächenhaftePräsentationsobjekteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            linearePräsentationsobjekteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            punktförmigePräsentationsobjekteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            nutzungsschablonenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            zeichnenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            topologieinformationEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            objektLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            gruppeLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            objekteExportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            objekteImportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            objektlisteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            druckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            nachExcelExportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            nachOpenOfficeExportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            prüfenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            aktualisierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            buttonChangeCode = new System.Windows.Forms.Button();
            buttonSave = new System.Windows.Forms.Button();
            checkBoxIsland = new System.Windows.Forms.CheckBox();
            checkBoxOverlay = new System.Windows.Forms.CheckBox();
            comboBoxSymbolAngle = new System.Windows.Forms.ComboBox();
            comboBoxHatchAngle = new System.Windows.Forms.ComboBox();
            listViewHatchHatches = new System.Windows.Forms.ListView();
            listViewHatchFiles = new System.Windows.Forms.ListView();
            comboBoxHatchGradientTransparency = new System.Windows.Forms.ComboBox();
            radioButtonInversCurved = new System.Windows.Forms.RadioButton();
            radioButtonCurved = new System.Windows.Forms.RadioButton();
            radioButtonInversHalfSpherical = new System.Windows.Forms.RadioButton();
            radioButtonHalfSpherical = new System.Windows.Forms.RadioButton();
            radioButtonInversSpherical = new System.Windows.Forms.RadioButton();
            radioButtonInversZylindric = new System.Windows.Forms.RadioButton();
            radioButtonSpherical = new System.Windows.Forms.RadioButton();
            radioButtonHatchGradientZylindric = new System.Windows.Forms.RadioButton();
            radioButtonHatchGradientLinear = new System.Windows.Forms.RadioButton();
            comboBoxHatchGradientAngle = new System.Windows.Forms.ComboBox();
            checkBoxCommand = new System.Windows.Forms.CheckBox();
            checkBoxCONeutral = new System.Windows.Forms.CheckBox();
            checkBoxBWNeutral = new System.Windows.Forms.CheckBox();
            checkBoxFixedSize = new System.Windows.Forms.CheckBox();
            checkBoxLinefixedSize = new System.Windows.Forms.CheckBox();
            buttonDraw = new System.Windows.Forms.Button();
            buttonDelete = new System.Windows.Forms.Button();
            buttonNew = new System.Windows.Forms.Button();
            buttonInsert = new System.Windows.Forms.Button();
            buttonCopy = new System.Windows.Forms.Button();
            buttonDuplicate = new System.Windows.Forms.Button();
            buttonXPlan = new System.Windows.Forms.Button();
            comboBoxStepHatchAngle = new System.Windows.Forms.ComboBox();
            comboBoxXPlanPlanart = new System.Windows.Forms.ComboBox();
            buttonCopyXPlanDefinition = new System.Windows.Forms.Button();
            buttonVisualization = new System.Windows.Forms.Button();
            pictureBoxFilter = new System.Windows.Forms.PictureBox();
            radioButtonXPlanPPO = new System.Windows.Forms.RadioButton();
            radioButtonXPlanLPO = new System.Windows.Forms.RadioButton();
            radioButtonXPlanFPO = new System.Windows.Forms.RadioButton();
            radioButtonNutzungsschablone = new System.Windows.Forms.RadioButton();
            radioButtonXPlanPTO = new System.Windows.Forms.RadioButton();
            radioButtonXPlanLTO = new System.Windows.Forms.RadioButton();
            radioButtonPoint = new System.Windows.Forms.RadioButton();
            radioButtonLine = new System.Windows.Forms.RadioButton();
            radioButtonArea = new System.Windows.Forms.RadioButton();
            buttonParkingTreeBlock = new System.Windows.Forms.Button();
            buttonParkingBlock = new System.Windows.Forms.Button();
            buttonLineEndblockIsStartBlock = new System.Windows.Forms.Button();
            buttonLineSearchEndblock = new System.Windows.Forms.Button();
            buttonLineSearchStartBlock = new System.Windows.Forms.Button();
            buttonSymbolBlockSearch = new System.Windows.Forms.Button();
            buttonHatchRGBColor = new System.Windows.Forms.Button();
            buttonHatchCADColorValue = new System.Windows.Forms.Button();
            buttonHatchGradientColor2 = new System.Windows.Forms.Button();
            buttonHatchGradientColor1 = new System.Windows.Forms.Button();
            buttonSignatureCopyBlocknameCO = new System.Windows.Forms.Button();
            buttonSignatureEdgeBlockCO = new System.Windows.Forms.Button();
            buttonSignature100CO = new System.Windows.Forms.Button();
            buttonSignatureBlockCO = new System.Windows.Forms.Button();
            buttonSignatureCopyBlocknameBW = new System.Windows.Forms.Button();
            buttonSignatureEdgeBlockBW = new System.Windows.Forms.Button();
            buttonSignature100BW = new System.Windows.Forms.Button();
            buttonSignatureBlockBW = new System.Windows.Forms.Button();
            buttonBroadWideLinetypeCO = new System.Windows.Forms.Button();
            buttonBroadWideBlockCO = new System.Windows.Forms.Button();
            buttonBroadWideLinetypeBW = new System.Windows.Forms.Button();
            buttonBroadWideBlockBW = new System.Windows.Forms.Button();
            buttonLayerNeutralLinetype = new System.Windows.Forms.Button();
            buttonLayerNeutralRGB = new System.Windows.Forms.Button();
            buttonLayerNeutralColor = new System.Windows.Forms.Button();
            buttonLayerCOLinetype = new System.Windows.Forms.Button();
            buttonLayerCORGB = new System.Windows.Forms.Button();
            buttonCOColor = new System.Windows.Forms.Button();
            buttonLayerBWLinetype = new System.Windows.Forms.Button();
            buttonBWRGB = new System.Windows.Forms.Button();
            buttonBWColor = new System.Windows.Forms.Button();
            buttonLayerAreaborderLinetype = new System.Windows.Forms.Button();
            buttonLayerAreaColorRGB = new System.Windows.Forms.Button();
            buttonLayerAreaborderColor = new System.Windows.Forms.Button();
            buttonLegendBlockSearch = new System.Windows.Forms.Button();
            pictureBoxWarningXPlanObject = new System.Windows.Forms.PictureBox();
            pictureBoxWarningXPlanDescription = new System.Windows.Forms.PictureBox();
            buttonXPlanV4Remove = new System.Windows.Forms.Button();
            buttonXPlanV4Search = new System.Windows.Forms.Button();
            buttonXPlanV3Remove = new System.Windows.Forms.Button();
            buttonXPlanV3Search = new System.Windows.Forms.Button();
            buttonSearchTypus = new System.Windows.Forms.Button();
            buttonSearchCode = new System.Windows.Forms.Button();
            buttonNext = new System.Windows.Forms.Button();
            buttonPrevious = new System.Windows.Forms.Button();
            pictureBoxHatchPreview = new System.Windows.Forms.PictureBox();
            radioButtonIsland = new System.Windows.Forms.RadioButton();
            radioButtonOverlay = new System.Windows.Forms.RadioButton();
            hpTextboxCommand = new HPControls.HPTextbox();
            hpTextboxSymbolBlock = new HPControls.HPTextbox();
            hpTextboxHatchColorRGB = new HPControls.HPTextbox();
            hpTextboxHatchColor = new HPControls.HPTextbox();
            hpTextboxHatchGradientColor2 = new HPControls.HPTextbox();
            hpTextboxHatchGradientColor1 = new HPControls.HPTextbox();
            hpTextboxLayerNeutralColorRGB = new HPControls.HPTextbox();
            hpTextboxLayerNeutralColor = new HPControls.HPTextbox();
            hpTextboxLayerCOColorRGB = new HPControls.HPTextbox();
            hpTextboxLayerCOColor = new HPControls.HPTextbox();
            hpTextboxLayerBWColorRGB = new HPControls.HPTextbox();
            hpTextboxLayerBWColor = new HPControls.HPTextbox();
            hpTextboxLayerAreaborderColorRGB = new HPControls.HPTextbox();
            hpTextboxLayerAreaborderColor = new HPControls.HPTextbox();
            hpTextboxTypus = new HPControls.HPTextbox();
            checkBoxSymbol = new System.Windows.Forms.CheckBox();
            hpTextboxEbene = new HPControls.HPTextbox();
            labelCodeNr = new System.Windows.Forms.Label();
            labelTypus = new System.Windows.Forms.Label();
            tabControlObjects = new System.Windows.Forms.TabControl();
            tabPageTopology = new System.Windows.Forms.TabPage();
            groupBoxTopology = new System.Windows.Forms.GroupBox();
            panelIsland = new System.Windows.Forms.Panel();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            labelPointInfo = new System.Windows.Forms.Label();
            labelLineInfo = new System.Windows.Forms.Label();
            labelAreaInfo = new System.Windows.Forms.Label();
            labelPoint = new System.Windows.Forms.Label();
            labelLine = new System.Windows.Forms.Label();
            labelArea = new System.Windows.Forms.Label();
            tabPageArea = new System.Windows.Forms.TabPage();
            groupBoxCO = new System.Windows.Forms.GroupBox();
            radioButtonCONone = new System.Windows.Forms.RadioButton();
            groupBoxAreaSeparatorCO = new System.Windows.Forms.GroupBox();
            pictureBoxCOPreview = new System.Windows.Forms.PictureBox();
            radioButtonCORA = new System.Windows.Forms.RadioButton();
            radioButtonCOFL = new System.Windows.Forms.RadioButton();
            radioButtonCOPS = new System.Windows.Forms.RadioButton();
            radioButtonCOUS = new System.Windows.Forms.RadioButton();
            radioButtonCOBS = new System.Windows.Forms.RadioButton();
            radioButtonCOSO = new System.Windows.Forms.RadioButton();
            radioButtonCOPO = new System.Windows.Forms.RadioButton();
            radioButtonCORS = new System.Windows.Forms.RadioButton();
            radioButtonCOHF = new System.Windows.Forms.RadioButton();
            radioButtonCOHA = new System.Windows.Forms.RadioButton();
            radioButtonCOUM = new System.Windows.Forms.RadioButton();
            buttonLineType = new System.Windows.Forms.Button();
            groupBoxBW = new System.Windows.Forms.GroupBox();
            radioButtonBWNone = new System.Windows.Forms.RadioButton();
            groupBoxBWLine = new System.Windows.Forms.GroupBox();
            pictureBoxBWPreview = new System.Windows.Forms.PictureBox();
            radioButtonBWRA = new System.Windows.Forms.RadioButton();
            radioButtonBWFL = new System.Windows.Forms.RadioButton();
            radioButtonBWPS = new System.Windows.Forms.RadioButton();
            radioButtonBWUS = new System.Windows.Forms.RadioButton();
            radioButtonBWBS = new System.Windows.Forms.RadioButton();
            radioButtonBWSO = new System.Windows.Forms.RadioButton();
            radioButtonBWPO = new System.Windows.Forms.RadioButton();
            radioButtonBWRS = new System.Windows.Forms.RadioButton();
            radioButtonBWHF = new System.Windows.Forms.RadioButton();
            radioButtonBWHA = new System.Windows.Forms.RadioButton();
            radioButtonBWUM = new System.Windows.Forms.RadioButton();
            tabPageLine = new System.Windows.Forms.TabPage();
            groupBoxPolyline = new System.Windows.Forms.GroupBox();
            labelP1Info = new System.Windows.Forms.Label();
            buttonP1LTyp = new System.Windows.Forms.Button();
            hpTextboxP1Breit = new HPControls.HPTextbox();
            labelP1Breite = new System.Windows.Forms.Label();
            groupBoxPolyline3 = new System.Windows.Forms.GroupBox();
            labelP3Info = new System.Windows.Forms.Label();
            radioButtonP3Left = new System.Windows.Forms.RadioButton();
            radioButtonP3Right = new System.Windows.Forms.RadioButton();
            hpTextboxP3Versatz = new HPControls.HPTextbox();
            labelP3Versatz = new System.Windows.Forms.Label();
            buttonP3LTyp = new System.Windows.Forms.Button();
            hpTextboxP3Breit = new HPControls.HPTextbox();
            labelP3Breit = new System.Windows.Forms.Label();
            groupBoxPolyline2 = new System.Windows.Forms.GroupBox();
            labelP2Info = new System.Windows.Forms.Label();
            radioButtonP2Left = new System.Windows.Forms.RadioButton();
            radioButtonP2Right = new System.Windows.Forms.RadioButton();
            hpTextboxP2Versatz = new HPControls.HPTextbox();
            labelP2Versatz = new System.Windows.Forms.Label();
            buttonP2LTyp = new System.Windows.Forms.Button();
            hpTextboxP2Breit = new HPControls.HPTextbox();
            labelP2Breite = new System.Windows.Forms.Label();
            groupBoxParkingTreeBlock = new System.Windows.Forms.GroupBox();
            hpdwgPreviewTreeBlock = new HPControls.HPDWGPreview();
            hpTextboxParkingTreeBlock = new HPControls.HPTextbox();
            labelTreeBlockName = new System.Windows.Forms.Label();
            groupBoxParking = new System.Windows.Forms.GroupBox();
            hpdwgPreviewParkingBlock = new HPControls.HPDWGPreview();
            hpTextboxOptimumSize = new HPControls.HPTextbox();
            hpTextboxMaxSize = new HPControls.HPTextbox();
            hpTextboxMinSize = new HPControls.HPTextbox();
            labelOptimumSize = new System.Windows.Forms.Label();
            labelMaxSize = new System.Windows.Forms.Label();
            labelMinSize = new System.Windows.Forms.Label();
            hpTextboxParkingBlock = new HPControls.HPTextbox();
            labelParkingBlock = new System.Windows.Forms.Label();
            groupBoxParkingVariants = new System.Windows.Forms.GroupBox();
            radioButtonParkingFixedSize = new System.Windows.Forms.RadioButton();
            radioButtonParkingOptimalSize = new System.Windows.Forms.RadioButton();
            groupBoxLines = new System.Windows.Forms.GroupBox();
            pictureBoxLinePreview = new System.Windows.Forms.PictureBox();
            radioButtonLineMARK10 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARK12 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARK11 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARKI6 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARKI3 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARKI9 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARKI2 = new System.Windows.Forms.RadioButton();
            radioButtonLineMARKI = new System.Windows.Forms.RadioButton();
            groupBoxAEBlock = new System.Windows.Forms.GroupBox();
            hpTextboxStartBlock = new HPControls.HPTextbox();
            labelStartBlock = new System.Windows.Forms.Label();
            hpTextboxEndBlock = new HPControls.HPTextbox();
            labelEndBlock = new System.Windows.Forms.Label();
            tabPageSymbol = new System.Windows.Forms.TabPage();
            groupBoxSymbolScale = new System.Windows.Forms.GroupBox();
            radioButtonSymbolSignothek = new System.Windows.Forms.RadioButton();
            radioButtonSymbolScreen = new System.Windows.Forms.RadioButton();
            radioButtonSymbolScale = new System.Windows.Forms.RadioButton();
            hpTextboxSymbolY = new HPControls.HPTextbox();
            labelSymbolY = new System.Windows.Forms.Label();
            hpTextboxSymbolX = new HPControls.HPTextbox();
            labelSymbolX = new System.Windows.Forms.Label();
            radioButtonSymbolNumeric = new System.Windows.Forms.RadioButton();
            groupBoxSymbolAngle = new System.Windows.Forms.GroupBox();
            labelSymbolAngle = new System.Windows.Forms.Label();
            checkBoxSymbolAngleScreen = new System.Windows.Forms.CheckBox();
            groupBoxSymbolOptions = new System.Windows.Forms.GroupBox();
            checkBoxSymbolAddText = new System.Windows.Forms.CheckBox();
            checkBoxSymbolInsertWithout = new System.Windows.Forms.CheckBox();
            labelSymbolName = new System.Windows.Forms.Label();
            hpdwgPreviewSymbol = new HPControls.HPDWGPreview();
            tabPageHatch = new System.Windows.Forms.TabPage();
            labelHatchPatternHint = new System.Windows.Forms.Label();
            groupBoxHatch = new System.Windows.Forms.GroupBox();
            comboBoxHatchTransparency = new System.Windows.Forms.ComboBox();
            labelHatchTransparency = new System.Windows.Forms.Label();
            labelHatchColorRGB = new System.Windows.Forms.Label();
            labelHatchColor = new System.Windows.Forms.Label();
            labelHatchFactor = new System.Windows.Forms.Label();
            labelHatchName = new System.Windows.Forms.Label();
            labelHatchAngle = new System.Windows.Forms.Label();
            hpTextboxHatchFactor = new HPControls.HPTextbox();
            hpTextboxHatchHPNAME = new HPControls.HPTextbox();
            groupBoxStepHatch = new System.Windows.Forms.GroupBox();
            labelStepHatchEndFactor = new System.Windows.Forms.Label();
            hpTextboxStepHatchEndFactor = new HPControls.HPTextbox();
            comboBoxStepHatchTransparency = new System.Windows.Forms.ComboBox();
            labelStepHatchTransparency = new System.Windows.Forms.Label();
            labelStepHatchStartFactor = new System.Windows.Forms.Label();
            hpTextboxStepHatchStartFactor = new HPControls.HPTextbox();
            labelStepHatchWidth = new System.Windows.Forms.Label();
            hpTextboxStepHatchWidth = new HPControls.HPTextbox();
            label1 = new System.Windows.Forms.Label();
            hpTextboxStepHatchIntervals = new HPControls.HPTextbox();
            labelStepHatchAngle = new System.Windows.Forms.Label();
            labelStepHatchName = new System.Windows.Forms.Label();
            hpTextboxStepHatchName = new HPControls.HPTextbox();
            groupBoxHatchGradient = new System.Windows.Forms.GroupBox();
            labelHatchGradientTransparency = new System.Windows.Forms.Label();
            checkBoxHatchGradientCentered = new System.Windows.Forms.CheckBox();
            labelHatchGradientColor1 = new System.Windows.Forms.Label();
            labelHatchGradientType = new System.Windows.Forms.Label();
            labelHatchGradientAngle = new System.Windows.Forms.Label();
            groupBoxHatchSource = new System.Windows.Forms.GroupBox();
            groupBoxHatchVersion = new System.Windows.Forms.GroupBox();
            radioButtonGradientCO = new System.Windows.Forms.RadioButton();
            radioButtonGradientBW = new System.Windows.Forms.RadioButton();
            radioButtonHatchCO = new System.Windows.Forms.RadioButton();
            radioButtonHatchBW = new System.Windows.Forms.RadioButton();
            groupBoxHatchIsland = new System.Windows.Forms.GroupBox();
            radioButtonHatchNormal = new System.Windows.Forms.RadioButton();
            radioButtonHatchOuter = new System.Windows.Forms.RadioButton();
            radioButtonHatchIgnore = new System.Windows.Forms.RadioButton();
            tabPageSignature = new System.Windows.Forms.TabPage();
            groupBoxSignatureCO = new System.Windows.Forms.GroupBox();
            checkBoxSignatureRotateCO = new System.Windows.Forms.CheckBox();
            hpTextboxSignatureEdgeBlockCO = new HPControls.HPTextbox();
            labelSignatureEdgeBlockCO = new System.Windows.Forms.Label();
            radioButtonSignatureWithoutEdgeCO = new System.Windows.Forms.RadioButton();
            radioButtonSignatureWithEdgeCO = new System.Windows.Forms.RadioButton();
            radioButtonSignatureClosedCO = new System.Windows.Forms.RadioButton();
            labelSignatureWithoutEdgeCO = new System.Windows.Forms.Label();
            labelSignatureWithEdgeCO = new System.Windows.Forms.Label();
            labelSignatureClosedCO = new System.Windows.Forms.Label();
            labelSignatureLookingCO = new System.Windows.Forms.Label();
            labelSignatureLookingLineCO = new System.Windows.Forms.Label();
            hpTextboxSignatureSizeCO = new HPControls.HPTextbox();
            hpTextboxSignatureDistCO = new HPControls.HPTextbox();
            hpTextboxSignatureMinCO = new HPControls.HPTextbox();
            hpTextboxSignatureIdealCO = new HPControls.HPTextbox();
            labelSignatureSizeBCO = new System.Windows.Forms.Label();
            labelSignatureDistBorderCO = new System.Windows.Forms.Label();
            labelSignatureMinDistCO = new System.Windows.Forms.Label();
            labelSignatureIdealCO = new System.Windows.Forms.Label();
            hpTextboxSignatureBlockCO = new HPControls.HPTextbox();
            labelSignatureBlockCO = new System.Windows.Forms.Label();
            groupBoxSignatureBW = new System.Windows.Forms.GroupBox();
            checkBoxSignatureRotateBW = new System.Windows.Forms.CheckBox();
            hpTextboxSignatureEdgeBlockBW = new HPControls.HPTextbox();
            labelSignatureEdgeBlockBW = new System.Windows.Forms.Label();
            radioButtonSignatureWithoutEdgeBW = new System.Windows.Forms.RadioButton();
            radioButtonSignatureWithEdgeBW = new System.Windows.Forms.RadioButton();
            radioButtonSignatureClosedBW = new System.Windows.Forms.RadioButton();
            labelSignatureWithoutEdgeSW = new System.Windows.Forms.Label();
            labelSignatureWithEdgeSW = new System.Windows.Forms.Label();
            labelSignatureClosedSW = new System.Windows.Forms.Label();
            labelSignatureLookingSW = new System.Windows.Forms.Label();
            labelSignatureLookingLineSW = new System.Windows.Forms.Label();
            hpTextboxSignatureSizeBW = new HPControls.HPTextbox();
            hpTextboxSignatureDistBW = new HPControls.HPTextbox();
            hpTextboxSignatureMinBW = new HPControls.HPTextbox();
            hpTextboxSignatureIdealBW = new HPControls.HPTextbox();
            labelSignatureSizeBW = new System.Windows.Forms.Label();
            labelSignatureDistBorderBW = new System.Windows.Forms.Label();
            labelSignatureMinDistBW = new System.Windows.Forms.Label();
            labelSignatureIdealBW = new System.Windows.Forms.Label();
            hpTextboxSignatureBlockBW = new HPControls.HPTextbox();
            labelSignatureBlockBW = new System.Windows.Forms.Label();
            tabPageBand = new System.Windows.Forms.TabPage();
            groupBoxBandCO = new System.Windows.Forms.GroupBox();
            groupBoxSplineCO = new System.Windows.Forms.GroupBox();
            hpTextboxAlternateSplineAngleCO = new HPControls.HPTextbox();
            hpTextboxSplineAngleCO = new HPControls.HPTextbox();
            labelAlternateSplineAngleCO = new System.Windows.Forms.Label();
            checkBoxSplineAlternateCO = new System.Windows.Forms.CheckBox();
            labelSplineAngleCO = new System.Windows.Forms.Label();
            labelSplineLengthCO = new System.Windows.Forms.Label();
            hpTextboxSplineLengthCO = new HPControls.HPTextbox();
            checkBoxSplineCO = new System.Windows.Forms.CheckBox();
            buttonBandLineTypeCO = new System.Windows.Forms.Button();
            labelBandWidthCO = new System.Windows.Forms.Label();
            hpTextboxBandWidthCO = new HPControls.HPTextbox();
            hpTextboxBandDistanceCO = new HPControls.HPTextbox();
            labelBandDistanceCO = new System.Windows.Forms.Label();
            groupBoxBandBW = new System.Windows.Forms.GroupBox();
            groupBoxSplineBW = new System.Windows.Forms.GroupBox();
            hpTextboxAlternateSplineAngleBW = new HPControls.HPTextbox();
            hpTextboxSplineAngleBW = new HPControls.HPTextbox();
            labelAlternateSplineAngleBW = new System.Windows.Forms.Label();
            checkBoxSplineAlternateBW = new System.Windows.Forms.CheckBox();
            labelSplineAngleBW = new System.Windows.Forms.Label();
            labelSplineLengthBW = new System.Windows.Forms.Label();
            hpTextboxSplineLengthBW = new HPControls.HPTextbox();
            checkBoxSplineBW = new System.Windows.Forms.CheckBox();
            buttonBandLineTypeBW = new System.Windows.Forms.Button();
            labelBandWidthBW = new System.Windows.Forms.Label();
            hpTextboxBandWidthBW = new HPControls.HPTextbox();
            hpTextboxBandDistanceBW = new HPControls.HPTextbox();
            labelBandDistanceBW = new System.Windows.Forms.Label();
            tabPageBroadNarrow = new System.Windows.Forms.TabPage();
            groupBoxBroadWideCO = new System.Windows.Forms.GroupBox();
            hpdwgPreviewBroadWideCO = new HPControls.HPDWGPreview();
            labelBroadWideLinetypeCO = new System.Windows.Forms.Label();
            hpTextboxBroadWideLinetypeCO = new HPControls.HPTextbox();
            hpTextboxBroadWideBlockCO = new HPControls.HPTextbox();
            labelBroadWideBlockCO = new System.Windows.Forms.Label();
            groupBoxBroadWideBW = new System.Windows.Forms.GroupBox();
            hpdwgPreviewBroadWideBW = new HPControls.HPDWGPreview();
            labelBroadWideLinetypeBW = new System.Windows.Forms.Label();
            hpTextboxBroadWideLinetypeBW = new HPControls.HPTextbox();
            hpTextboxBroadWideBlockBW = new HPControls.HPTextbox();
            labelBroadWideBlockBW = new System.Windows.Forms.Label();
            tabPageSignaturewithLine = new System.Windows.Forms.TabPage();
            groupBoxSignaturewithLineCO = new System.Windows.Forms.GroupBox();
            radioButtonSignatureWithLineInnerCO = new System.Windows.Forms.RadioButton();
            radioButtonSignatureWithLineOuterCO = new System.Windows.Forms.RadioButton();
            labelSignaturewithLineWidthCO = new System.Windows.Forms.Label();
            hpTextboxSignaturewithLineWidthCO = new HPControls.HPTextbox();
            labelSignaturewithLineIdealCO = new System.Windows.Forms.Label();
            hpTextboxSignaturewithLineIdealCO = new HPControls.HPTextbox();
            hpTextboxSignaturewithLineDistanceCO = new HPControls.HPTextbox();
            labelSignaturewithLineDistanceCO = new System.Windows.Forms.Label();
            groupBoxSignaturewithLineBW = new System.Windows.Forms.GroupBox();
            radioButtonSignatureWithLineInnerBW = new System.Windows.Forms.RadioButton();
            radioButtonSignatureWithLineOuterBW = new System.Windows.Forms.RadioButton();
            labelSignaturewithLineWidthBW = new System.Windows.Forms.Label();
            hpTextboxSignaturewithLineWidthBW = new HPControls.HPTextbox();
            labelSignaturewithLineIdealBW = new System.Windows.Forms.Label();
            hpTextboxSignaturewithLineIdealBW = new HPControls.HPTextbox();
            hpTextboxSignaturewithLineDistanceBW = new HPControls.HPTextbox();
            labelSignaturewithLineDistanceBW = new System.Windows.Forms.Label();
            tabPageLayer = new System.Windows.Forms.TabPage();
            groupBoxLayerNeutral = new System.Windows.Forms.GroupBox();
            checkBoxLayerNeutralPlot = new System.Windows.Forms.CheckBox();
            comboBoxLayerNeutralLinewidth = new System.Windows.Forms.ComboBox();
            comboBoxLayerNeutralTransparency = new System.Windows.Forms.ComboBox();
            labelLayerNeutralLinewidth = new System.Windows.Forms.Label();
            labelLayerNeutralLinetypefactor = new System.Windows.Forms.Label();
            hpTextboxLayerNeutralLinetypefactor = new HPControls.HPTextbox();
            labelLayerNeutralLinetype = new System.Windows.Forms.Label();
            hpTextboxLayerNeutralLinetype = new HPControls.HPTextbox();
            labelLayerNeutralTransparency = new System.Windows.Forms.Label();
            labelLayerNeutralColor = new System.Windows.Forms.Label();
            hpTextboxLayerNeutralName = new HPControls.HPTextbox();
            labelLayerNeutralName = new System.Windows.Forms.Label();
            groupBoxLayerCO = new System.Windows.Forms.GroupBox();
            checkBoxLayerCOPlot = new System.Windows.Forms.CheckBox();
            comboBoxLayerCOLinewidth = new System.Windows.Forms.ComboBox();
            comboBoxLayerCOTransparency = new System.Windows.Forms.ComboBox();
            labelLayerCOLinewidth = new System.Windows.Forms.Label();
            labelLayerCOLinetypefactor = new System.Windows.Forms.Label();
            hpTextboxLayerCOLinetypefactor = new HPControls.HPTextbox();
            labelLayerCOLinetype = new System.Windows.Forms.Label();
            hpTextboxLayerCOLinetype = new HPControls.HPTextbox();
            labelLayerCOTransparency = new System.Windows.Forms.Label();
            labelLayerCOColor = new System.Windows.Forms.Label();
            hpTextboxLayerCOName = new HPControls.HPTextbox();
            labelLayerCOName = new System.Windows.Forms.Label();
            groupBoxLayerBW = new System.Windows.Forms.GroupBox();
            checkBoxLayerBWPlot = new System.Windows.Forms.CheckBox();
            comboBoxLayerBWLinewidth = new System.Windows.Forms.ComboBox();
            comboBoxLayerBWTransparency = new System.Windows.Forms.ComboBox();
            labelLayerBWLinewidth = new System.Windows.Forms.Label();
            labelLayerBWLinetypefactor = new System.Windows.Forms.Label();
            hpTextboxLayerBWLinetypefactor = new HPControls.HPTextbox();
            labelLayerBWLinetype = new System.Windows.Forms.Label();
            hpTextboxLayerBWLinetype = new HPControls.HPTextbox();
            labelLayerBWTransparency = new System.Windows.Forms.Label();
            labelLayerBWColor = new System.Windows.Forms.Label();
            hpTextboxLayerBWName = new HPControls.HPTextbox();
            labelLayerBWName = new System.Windows.Forms.Label();
            groupBoxLayerAreaborder = new System.Windows.Forms.GroupBox();
            checkBoxLayerAreaborderPlot = new System.Windows.Forms.CheckBox();
            comboBoxLayerAreaborderLinewidth = new System.Windows.Forms.ComboBox();
            comboBoxLayerAreaborderTransparency = new System.Windows.Forms.ComboBox();
            labelLayerAreaborderLinewidth = new System.Windows.Forms.Label();
            labelLayerAreaborderLinetypefactor = new System.Windows.Forms.Label();
            hpTextboxLayerAreaborderLinetypefactor = new HPControls.HPTextbox();
            labelLayerAreaborderLinetype = new System.Windows.Forms.Label();
            hpTextboxLayerAreaborderLinetype = new HPControls.HPTextbox();
            labelLayerAreaborderTransparency = new System.Windows.Forms.Label();
            labelLayerAreaborderColor = new System.Windows.Forms.Label();
            hpTextboxLayerAreaborderName = new HPControls.HPTextbox();
            labelLayerAreaborderName = new System.Windows.Forms.Label();
            tabPageLegend = new System.Windows.Forms.TabPage();
            checkBoxLegendShow = new System.Windows.Forms.CheckBox();
            groupBoxBalance = new System.Windows.Forms.GroupBox();
            hpTextboxBalanceValue3 = new HPControls.HPTextbox();
            hpTextboxBalanceValue2 = new HPControls.HPTextbox();
            hpTextboxBalanceValue1 = new HPControls.HPTextbox();
            labelBalanceValue3 = new System.Windows.Forms.Label();
            labelBalanceValue2 = new System.Windows.Forms.Label();
            labelBalanceValue1 = new System.Windows.Forms.Label();
            groupBoxLegend = new System.Windows.Forms.GroupBox();
            hpdwgPreviewLegendBlock = new HPControls.HPDWGPreview();
            hpTextboxLegendBlock = new HPControls.HPTextbox();
            hpTextboxLegendtext = new HPControls.HPTextbox();
            checkBoxLegendBlock = new System.Windows.Forms.CheckBox();
            checkBoxLegendText = new System.Windows.Forms.CheckBox();
            hpTextboxLegendtext2 = new HPControls.HPTextbox();
            hpTextboxLegendtext1 = new HPControls.HPTextbox();
            labelLegendtext2 = new System.Windows.Forms.Label();
            labelLegendText1 = new System.Windows.Forms.Label();
            tabPageXPlan = new System.Windows.Forms.TabPage();
            labelXPlanTransfer = new System.Windows.Forms.Label();
            labelXPlanPlanart = new System.Windows.Forms.Label();
            labelXPlanAttributes = new System.Windows.Forms.Label();
            labelXPlanName = new System.Windows.Forms.Label();
            comboBoxXPlanVersion = new System.Windows.Forms.ComboBox();
            labelXPlanVersion = new System.Windows.Forms.Label();
            listViewXPlanV4 = new System.Windows.Forms.ListView();
            labelXPlanV4 = new System.Windows.Forms.Label();
            hpTextboxXPlanV4Name = new HPControls.HPTextbox();
            hpTextboxXPlanV4Description = new HPControls.HPTextbox();
            listViewXPlanV3 = new System.Windows.Forms.ListView();
            labelXPlanDescription = new System.Windows.Forms.Label();
            hpTextboxXPlanV3Name = new HPControls.HPTextbox();
            hpTextboxXPlanV3Description = new HPControls.HPTextbox();
            colorDialogRGB = new System.Windows.Forms.ColorDialog();
            hpdwgPreview = new HPControls.HPDWGPreview();
            hpTextboxCodeNr = new HPControls.HPTextbox();
            labelEbene = new System.Windows.Forms.Label();
            labelRechtsstand = new System.Windows.Forms.Label();
            comboBoxRechtsstand = new System.Windows.Forms.ComboBox();
            contextMenuStriptreeviewObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxFilter).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxWarningXPlanObject).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxWarningXPlanDescription).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxHatchPreview).BeginInit();
            tabControlObjects.SuspendLayout();
            tabPageTopology.SuspendLayout();
            groupBoxTopology.SuspendLayout();
            panelIsland.SuspendLayout();
            tabPageArea.SuspendLayout();
            groupBoxCO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxCOPreview).BeginInit();
            groupBoxBW.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxBWPreview).BeginInit();
            tabPageLine.SuspendLayout();
            groupBoxPolyline.SuspendLayout();
            groupBoxPolyline3.SuspendLayout();
            groupBoxPolyline2.SuspendLayout();
            groupBoxParkingTreeBlock.SuspendLayout();
            groupBoxParking.SuspendLayout();
            groupBoxParkingVariants.SuspendLayout();
            groupBoxLines.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxLinePreview).BeginInit();
            groupBoxAEBlock.SuspendLayout();
            tabPageSymbol.SuspendLayout();
            groupBoxSymbolScale.SuspendLayout();
            groupBoxSymbolAngle.SuspendLayout();
            groupBoxSymbolOptions.SuspendLayout();
            tabPageHatch.SuspendLayout();
            groupBoxHatch.SuspendLayout();
            groupBoxStepHatch.SuspendLayout();
            groupBoxHatchGradient.SuspendLayout();
            groupBoxHatchSource.SuspendLayout();
            groupBoxHatchVersion.SuspendLayout();
            groupBoxHatchIsland.SuspendLayout();
            tabPageSignature.SuspendLayout();
            groupBoxSignatureCO.SuspendLayout();
            groupBoxSignatureBW.SuspendLayout();
            tabPageBand.SuspendLayout();
            groupBoxBandCO.SuspendLayout();
            groupBoxSplineCO.SuspendLayout();
            groupBoxBandBW.SuspendLayout();
            groupBoxSplineBW.SuspendLayout();
            tabPageBroadNarrow.SuspendLayout();
            groupBoxBroadWideCO.SuspendLayout();
            groupBoxBroadWideBW.SuspendLayout();
            tabPageSignaturewithLine.SuspendLayout();
            groupBoxSignaturewithLineCO.SuspendLayout();
            groupBoxSignaturewithLineBW.SuspendLayout();
            tabPageLayer.SuspendLayout();
            groupBoxLayerNeutral.SuspendLayout();
            groupBoxLayerCO.SuspendLayout();
            groupBoxLayerBW.SuspendLayout();
            groupBoxLayerAreaborder.SuspendLayout();
            tabPageLegend.SuspendLayout();
            groupBoxBalance.SuspendLayout();
            groupBoxLegend.SuspendLayout();
            tabPageXPlan.SuspendLayout();
            SuspendLayout();
            // 
            // buttonClose
            // 
            buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonClose.Location = new System.Drawing.Point(1176, 868);
            buttonClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(126, 48);
            buttonClose.TabIndex = 23;
            buttonClose.Text = "&Beenden";
            toolTip1.SetToolTip(buttonClose, "Objektverwaltung beenden");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += buttonClose_Click;
            // 
            // toolTip1
            // 
            toolTip1.IsBalloon = true;
            // 
            // comboBoxProfiles
            // 
            comboBoxProfiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            comboBoxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxProfiles.FormattingEnabled = true;
            comboBoxProfiles.Location = new System.Drawing.Point(36, 19);
            comboBoxProfiles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            comboBoxProfiles.Name = "comboBoxProfiles";
            comboBoxProfiles.Size = new System.Drawing.Size(336, 28);
            comboBoxProfiles.TabIndex = 0;
            toolTip1.SetToolTip(comboBoxProfiles, "Lister der verfügbaren Objektprofile");
            comboBoxProfiles.SelectedIndexChanged += comboBoxProfiles_SelectedIndexChanged;
            comboBoxProfiles.Enter += comboBoxProfiles_Enter;
            comboBoxProfiles.Leave += comboBoxProfiles_Leave;
            // 
            // treeViewObjects
            // 
            treeViewObjects.AllowDrop = true;
            treeViewObjects.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            treeViewObjects.ContextMenuStrip = contextMenuStriptreeviewObjects;
            treeViewObjects.HideSelection = false;
            treeViewObjects.Location = new System.Drawing.Point(36, 64);
            treeViewObjects.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            treeViewObjects.Name = "treeViewObjects";
            treeViewObjects.Size = new System.Drawing.Size(336, 582);
            treeViewObjects.TabIndex = 1;
            toolTip1.SetToolTip(treeViewObjects, "Liste aller im Profil enthaltenen Objekte");
            treeViewObjects.AfterCheck += treeViewObjects_AfterCheck;
            treeViewObjects.ItemDrag += treeViewObjects_ItemDrag;
            treeViewObjects.BeforeSelect += treeViewObjects_BeforeSelect;
            treeViewObjects.AfterSelect += treeViewObjects_AfterSelect;
            treeViewObjects.DragDrop += treeViewObjects_DragDrop;
            treeViewObjects.DragEnter += treeViewObjects_DragEnter;
            treeViewObjects.DragOver += treeViewObjects_DragOver;
            // 
            // contextMenuStriptreeviewObjects
            // 
            contextMenuStriptreeviewObjects.ImageScalingSize = new System.Drawing.Size(19, 19);
            contextMenuStriptreeviewObjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { neuToolStripMenuItem, toolStripSeparator1, duplizierenToolStripMenuItem, kopierenToolStripMenuItem, einfügenToolStripMenuItem, toolStripSeparator7, filterToolStripMenuItem, toolStripSeparator2, zeichnenToolStripMenuItem, toolStripSeparator3, topologieinformationEntfernenToolStripMenuItem, toolStripSeparator4, objektLöschenToolStripMenuItem, gruppeLöschenToolStripMenuItem, toolStripSeparator5, objekteExportierenToolStripMenuItem, objekteImportierenToolStripMenuItem, toolStripSeparator6, objektlisteToolStripMenuItem, prüfenToolStripMenuItem, toolStripSeparator8, aktualisierenToolStripMenuItem });
            contextMenuStriptreeviewObjects.Name = "contextMenuStriptreeviewObjects";
            contextMenuStriptreeviewObjects.Size = new System.Drawing.Size(340, 500);
            // 
            // neuToolStripMenuItem
            // 
            neuToolStripMenuItem.Image = Properties.Resources.newfile_32x32;
            neuToolStripMenuItem.Name = "neuToolStripMenuItem";
            neuToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            neuToolStripMenuItem.Text = "Neu...";
            neuToolStripMenuItem.Click += buttonNew_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(336, 6);
            // 
            // duplizierenToolStripMenuItem
            // 
            duplizierenToolStripMenuItem.Image = Properties.Resources.duplicate_32x32;
            duplizierenToolStripMenuItem.Name = "duplizierenToolStripMenuItem";
            duplizierenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            duplizierenToolStripMenuItem.Text = "Duplizieren...";
            duplizierenToolStripMenuItem.Click += duplizierenToolStripMenuItem_Click;
            // 
            // kopierenToolStripMenuItem
            // 
            kopierenToolStripMenuItem.Image = Properties.Resources.copy_16x16;
            kopierenToolStripMenuItem.Name = "kopierenToolStripMenuItem";
            kopierenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            kopierenToolStripMenuItem.Text = "Kopieren";
            kopierenToolStripMenuItem.Click += buttonCopy_Click;
            // 
            // einfügenToolStripMenuItem
            // 
            einfügenToolStripMenuItem.Image = Properties.Resources.paste_32x32;
            einfügenToolStripMenuItem.Name = "einfügenToolStripMenuItem";
            einfügenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            einfügenToolStripMenuItem.Text = "Einfügen...";
            einfügenToolStripMenuItem.Click += buttonInsert_Click;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new System.Drawing.Size(336, 6);
            // 
            // filterToolStripMenuItem
            // 
            filterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { flächenhafteObjekteToolStripMenuItem, lineareObjekteAnzeigenToolStripMenuItem, punktförmigeObjekteAnzeigenToolStripMenuItem, flächenhaftePräsentationsobjekteToolStripMenuItem, linearePräsentationsobjekteToolStripMenuItem, punktförmigePräsentationsobjekteToolStripMenuItem, textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem, textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem, nutzungsschablonenToolStripMenuItem });
            filterToolStripMenuItem.Image = Properties.Resources.filter_24x24;
            filterToolStripMenuItem.Name = "filterToolStripMenuItem";
            filterToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            filterToolStripMenuItem.Text = "Filter";
            // 
            // flächenhafteObjekteToolStripMenuItem
            // 
            flächenhafteObjekteToolStripMenuItem.Checked = true;
            flächenhafteObjekteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            flächenhafteObjekteToolStripMenuItem.Name = "flächenhafteObjekteToolStripMenuItem";
            flächenhafteObjekteToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            flächenhafteObjekteToolStripMenuItem.Text = "flächenhafte Objekte";
            flächenhafteObjekteToolStripMenuItem.Click += flächenhafteObjekteToolStripMenuItem_Click;
            // 
            // lineareObjekteAnzeigenToolStripMenuItem
            // 
            lineareObjekteAnzeigenToolStripMenuItem.Checked = true;
            lineareObjekteAnzeigenToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            lineareObjekteAnzeigenToolStripMenuItem.Name = "lineareObjekteAnzeigenToolStripMenuItem";
            lineareObjekteAnzeigenToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            lineareObjekteAnzeigenToolStripMenuItem.Text = "lineare Objekte";
            lineareObjekteAnzeigenToolStripMenuItem.Click += lineareObjekteAnzeigenToolStripMenuItem_Click;
            // 
            // punktförmigeObjekteAnzeigenToolStripMenuItem
            // 
            punktförmigeObjekteAnzeigenToolStripMenuItem.Checked = true;
            punktförmigeObjekteAnzeigenToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            punktförmigeObjekteAnzeigenToolStripMenuItem.Name = "punktförmigeObjekteAnzeigenToolStripMenuItem";
            punktförmigeObjekteAnzeigenToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            punktförmigeObjekteAnzeigenToolStripMenuItem.Text = "punktförmige Objekte";
            punktförmigeObjekteAnzeigenToolStripMenuItem.Click += punktförmigeObjekteAnzeigenToolStripMenuItem_Click;
            // 
            // flächenhaftePräsentationsobjekteToolStripMenuItem
            // 
            flächenhaftePräsentationsobjekteToolStripMenuItem.Checked = true;
            flächenhaftePräsentationsobjekteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            flächenhaftePräsentationsobjekteToolStripMenuItem.Name = "flächenhaftePräsentationsobjekteToolStripMenuItem";
            flächenhaftePräsentationsobjekteToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            flächenhaftePräsentationsobjekteToolStripMenuItem.Text = "flächenhafte Präsentationsobjekte";
            flächenhaftePräsentationsobjekteToolStripMenuItem.Click += flächenhaftePräsentationsobjekteToolStripMenuItem_Click;
            // 
            // linearePräsentationsobjekteToolStripMenuItem
            // 
            linearePräsentationsobjekteToolStripMenuItem.Checked = true;
            linearePräsentationsobjekteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            linearePräsentationsobjekteToolStripMenuItem.Name = "linearePräsentationsobjekteToolStripMenuItem";
            linearePräsentationsobjekteToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            linearePräsentationsobjekteToolStripMenuItem.Text = "lineare Präsentationsobjekte";
            linearePräsentationsobjekteToolStripMenuItem.Click += linearePräsentationsobjekteToolStripMenuItem_Click;
            // 
            // punktförmigePräsentationsobjekteToolStripMenuItem
            // 
            punktförmigePräsentationsobjekteToolStripMenuItem.Checked = true;
            punktförmigePräsentationsobjekteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            punktförmigePräsentationsobjekteToolStripMenuItem.Name = "punktförmigePräsentationsobjekteToolStripMenuItem";
            punktförmigePräsentationsobjekteToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            punktförmigePräsentationsobjekteToolStripMenuItem.Text = "punktförmige Präsentationsobjekte";
            punktförmigePräsentationsobjekteToolStripMenuItem.Click += punktförmigePräsentationsobjekteToolStripMenuItem_Click;
            // 
            // textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem
            // 
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Checked = true;
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Name = "textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem";
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Text = "textförmige Präsentationsobjekte mit linienförmiger Textgeometrie";
            textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem.Click += textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem_Click;
            // 
            // textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem
            // 
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Checked = true;
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Name = "textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem";
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Text = "textförmige Präsentationsobjekte mit punktförmiger Textgeometrie";
            textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem.Click += textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem1_Click;
            // 
            // nutzungsschablonenToolStripMenuItem
            // 
            nutzungsschablonenToolStripMenuItem.Checked = true;
            nutzungsschablonenToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            nutzungsschablonenToolStripMenuItem.Name = "nutzungsschablonenToolStripMenuItem";
            nutzungsschablonenToolStripMenuItem.Size = new System.Drawing.Size(643, 34);
            nutzungsschablonenToolStripMenuItem.Text = "Nutzungsschablonen";
            nutzungsschablonenToolStripMenuItem.Click += nutzungsschablonenToolStripMenuItem_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(336, 6);
            // 
            // zeichnenToolStripMenuItem
            // 
            zeichnenToolStripMenuItem.Image = Properties.Resources.PU_LI_FL_24x24;
            zeichnenToolStripMenuItem.Name = "zeichnenToolStripMenuItem";
            zeichnenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            zeichnenToolStripMenuItem.Text = "Zeichnen...";
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(336, 6);
            // 
            // topologieinformationEntfernenToolStripMenuItem
            // 
            topologieinformationEntfernenToolStripMenuItem.Name = "topologieinformationEntfernenToolStripMenuItem";
            topologieinformationEntfernenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            topologieinformationEntfernenToolStripMenuItem.Text = "Topologieinformation entfernen";
            topologieinformationEntfernenToolStripMenuItem.Click += topologieinformationEntfernenToolStripMenuItem_Click;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(336, 6);
            // 
            // objektLöschenToolStripMenuItem
            // 
            objektLöschenToolStripMenuItem.Image = Properties.Resources.delete_16x16;
            objektLöschenToolStripMenuItem.Name = "objektLöschenToolStripMenuItem";
            objektLöschenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            objektLöschenToolStripMenuItem.Text = "Objekt löschen";
            objektLöschenToolStripMenuItem.Click += buttonDelete_Click;
            // 
            // gruppeLöschenToolStripMenuItem
            // 
            gruppeLöschenToolStripMenuItem.Image = Properties.Resources.delete_folder_32x32;
            gruppeLöschenToolStripMenuItem.Name = "gruppeLöschenToolStripMenuItem";
            gruppeLöschenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            gruppeLöschenToolStripMenuItem.Text = "Gruppe löschen";
            gruppeLöschenToolStripMenuItem.Click += gruppeLöschenToolStripMenuItem_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(336, 6);
            // 
            // objekteExportierenToolStripMenuItem
            // 
            objekteExportierenToolStripMenuItem.Image = Properties.Resources.pu_li_fl_export_32x32;
            objekteExportierenToolStripMenuItem.Name = "objekteExportierenToolStripMenuItem";
            objekteExportierenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            objekteExportierenToolStripMenuItem.Text = "Objekt(e) exportieren...";
            objekteExportierenToolStripMenuItem.Click += objekteExportierenToolStripMenuItem_Click;
            // 
            // objekteImportierenToolStripMenuItem
            // 
            objekteImportierenToolStripMenuItem.Image = Properties.Resources.pu_li_fl_import_32x32;
            objekteImportierenToolStripMenuItem.Name = "objekteImportierenToolStripMenuItem";
            objekteImportierenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            objekteImportierenToolStripMenuItem.Text = "Objekt(e) importieren...";
            objekteImportierenToolStripMenuItem.Click += objekteImportierenToolStripMenuItem_Click;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new System.Drawing.Size(336, 6);
            // 
            // objektlisteToolStripMenuItem
            // 
            objektlisteToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { druckenToolStripMenuItem, nachExcelExportierenToolStripMenuItem, nachOpenOfficeExportierenToolStripMenuItem });
            objektlisteToolStripMenuItem.Name = "objektlisteToolStripMenuItem";
            objektlisteToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            objektlisteToolStripMenuItem.Text = "Objektliste";
            // 
            // druckenToolStripMenuItem
            // 
            druckenToolStripMenuItem.Image = Properties.Resources.printer_16x16;
            druckenToolStripMenuItem.Name = "druckenToolStripMenuItem";
            druckenToolStripMenuItem.Size = new System.Drawing.Size(341, 34);
            druckenToolStripMenuItem.Text = "drucken";
            druckenToolStripMenuItem.Click += druckenToolStripMenuItem_Click;
            // 
            // nachExcelExportierenToolStripMenuItem
            // 
            nachExcelExportierenToolStripMenuItem.Image = Properties.Resources.excel_16x16;
            nachExcelExportierenToolStripMenuItem.Name = "nachExcelExportierenToolStripMenuItem";
            nachExcelExportierenToolStripMenuItem.Size = new System.Drawing.Size(341, 34);
            nachExcelExportierenToolStripMenuItem.Text = "nach Excel exportieren";
            nachExcelExportierenToolStripMenuItem.Click += nachExcelExportierenToolStripMenuItem_Click;
            // 
            // nachOpenOfficeExportierenToolStripMenuItem
            // 
            nachOpenOfficeExportierenToolStripMenuItem.Image = Properties.Resources.scalc_16x16;
            nachOpenOfficeExportierenToolStripMenuItem.Name = "nachOpenOfficeExportierenToolStripMenuItem";
            nachOpenOfficeExportierenToolStripMenuItem.Size = new System.Drawing.Size(341, 34);
            nachOpenOfficeExportierenToolStripMenuItem.Text = "nach OpenOffice exportieren";
            nachOpenOfficeExportierenToolStripMenuItem.Click += nachOpenOfficeExportierenToolStripMenuItem_Click;
            // 
            // prüfenToolStripMenuItem
            // 
            prüfenToolStripMenuItem.Image = Properties.Resources.check_32x32;
            prüfenToolStripMenuItem.Name = "prüfenToolStripMenuItem";
            prüfenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            prüfenToolStripMenuItem.Text = "Prüfen";
            prüfenToolStripMenuItem.Click += prüfenToolStripMenuItem_Click;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new System.Drawing.Size(336, 6);
            // 
            // aktualisierenToolStripMenuItem
            // 
            aktualisierenToolStripMenuItem.Image = Properties.Resources.refresh_24x24;
            aktualisierenToolStripMenuItem.Name = "aktualisierenToolStripMenuItem";
            aktualisierenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            aktualisierenToolStripMenuItem.Size = new System.Drawing.Size(339, 32);
            aktualisierenToolStripMenuItem.Text = "Aktualisieren";
            aktualisierenToolStripMenuItem.ToolTipText = "Objektliste neu aufbauen";
            aktualisierenToolStripMenuItem.Click += aktualisierenToolStripMenuItem_Click;
            // 
            // buttonChangeCode
            // 
            buttonChangeCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonChangeCode.Location = new System.Drawing.Point(817, 19);
            buttonChangeCode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            buttonChangeCode.Name = "buttonChangeCode";
            buttonChangeCode.Size = new System.Drawing.Size(112, 32);
            buttonChangeCode.TabIndex = 5;
            buttonChangeCode.Text = "Ändern...";
            toolTip1.SetToolTip(buttonChangeCode, "Schlüssel ändern");
            buttonChangeCode.UseVisualStyleBackColor = true;
            buttonChangeCode.Click += buttonChangeCode_Click;
            // 
            // buttonSave
            // 
            buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            buttonSave.Location = new System.Drawing.Point(1034, 868);
            buttonSave.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
            InitializeComponentPart6();
            InitializeComponentPart7();
            InitializeComponentPart8();
        }
        #endregion
    }
}
