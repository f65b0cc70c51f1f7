/*
 * Declares the state of the object management dialog, a Windows Forms form. It holds working flags
 * and strings, four comma-separated mode code lists, the SQLite adapter, connection, command
 * builder and tables for object data, and one field for every control on its tabs. No method is
 * declared here, so each field keeps its initializer until the class assigns it: initialized
 * strings start empty, bools false, the count zero, and every other reference, controls included,
 * null. Many control groups come in pairs ending in BW and CO with matching members, so a control
 * added to one side of a pair has no counterpart on the other unless it is declared there too.
 */
using HPControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Windows.Forms;

namespace SCDialogs
{
    public partial class dlgObjectManagment : Form
    {
        /// <summary>
        /// Starts as an empty string, not null, so members such as Length can be read before any
        /// assignment without a null check.
        /// </summary>
        private string OVCommand = "";
        /// <summary>
        /// Its type comes from the AxHATCHPATTERNLib namespace rather than from Windows Forms. Like
        /// every control field below, it is null until assigned, so calling a member on it before
        /// then throws NullReferenceException.
        /// </summary>
        private AxHATCHPATTERNLib.AxHatchPattern ocxHatchPreview;

        /// <summary>
        /// Both flags start false and change only by assignment. Nothing declared here, neither an
        /// initializer nor a binding, ties them to radioButtonGradientBW or radioButtonGradientCO.
        /// </summary>
        private bool m_GradientBW = false;
        private bool m_GradientCO = false;
        /// <summary>
        /// Unlike the lists that follow, this holds a single word rather than comma-separated
        /// codes, so splitting it on ',' yields exactly one entry.
        /// </summary>
        private string m_AllModes = "All";
        /// <summary>
        /// Thirty-two codes separated by commas with no spaces, so a split on ',' gives whole
        /// tokens without trimming. A whole-token test and a substring test on this string give
        /// different answers: searching for SO by substring also hits BSO, SOB and SOC, and GR also
        /// hits GRHA.
        /// </summary>
        private string m_HatchModes = "HAT,CLFL,BSO,ELFL,ER,FL,FP,GR,GRHA,HA,HF,HO,LFL,NHA,RA,RF,RO,RS,SEP,SO,SOB,SOC,SOG,SOM,SOU,SOY,UFL,UM,US,WB,WHA,WS";
        /// <summary>
        /// Five codes. GR2 here and GR in the hatch list share a prefix, so only a whole-token
        /// comparison keeps the two lists apart.
        /// </summary>
        private string m_GradientModes = "CPLY,CPLY2,CPLYN,CPLYN2,GR2";
        /// <summary>
        /// Thirty-four codes. Fourteen of them, such as FLG, SLEA, SSS and TTG2, also appear in
        /// m_COMode, so one code can belong to both lists at once, and a match in one list says
        /// nothing about the other.
        /// </summary>
        private string m_BWMode = "BAND,BAND2,BAND3,BAND4,BW,BWTD,BWTF,DLEA,DTTD,DTTF,FLA,FLA2,FLG,HFG,HFG2,LQ,LQTD,LQTF,LTA,LTA2,LTG,LTG2,LLEA,NFG,NFG2,PTTD,PTTF,SLEA,SSS,SSS2,TTA,TTA2,TTG,TTG2";
        /// <summary>
        /// Nineteen codes. RFG, RFG2, RLEA, SMG and SSN appear only here; the other fourteen are
        /// also in m_BWMode.
        /// </summary>
        private string m_COMode = "FLG,LQTD,LQTF,LTG,LTG2,PTTD,PTTF,RFG,RFG2,RLEA,SLEA,SMG,SSN,SSS,SSS2,TTA,TTA2,TTG,TTG2";
        /// <summary>
        /// A ListView uses a comparer only after it is assigned to the list's ListViewItemSorter
        /// property. Holding it in this field alone sorts nothing.
        /// </summary>
        private ListViewColumnSorter lvXPlanColumnSorter;
        private dlgObjectManagement_XPlanung m_dlgObjectManagement_XPlanung;
        /// <summary>
        /// Unlike the empty-string fields around it, this starts null, so passing it to
        /// Path.Combine before it is assigned throws ArgumentNullException.
        /// </summary>
        private string m_PreviewBaseDir;

        /// <summary>
        /// This field and the three XPlan strings below start as empty strings, and m_ProfileCount
        /// starts at zero. Reading them before assignment yields those values rather than null.
        /// </summary>
        private string m_CurUniqueID = "";
        private int m_ProfileCount = 0;
        private string m_XPlanVersion = "";
        private string m_XPlanPlanArt = "";
        private string m_XPlanFPlanStart = "";

        /// <summary>
        /// A list of pairs rather than a dictionary, so it keeps insertion order and can hold the
        /// same key more than once. Finding a key means scanning the list from the start.
        /// </summary>
        private List<KeyValuePair<string, string>> m_XPlanTransferList;
        /// <summary>
        /// Null until assigned, so reading Length or indexing it before then throws.
        /// </summary>
        private string[] m_SupportPath;
        /// <summary>
        /// Unlike the m_ strings above, this string has no initializer and starts null.
        /// </summary>
        private string Typus;
        /// <summary>
        /// Starts false by default, as does m_RunsInCAD below.
        /// </summary>
        private bool m_SaveState;
        private string m_CADBase;
        private bool m_RunsInCAD;
        private const int MAPSIZE = 128;
        /// <summary>
        /// Declared without an access modifier, so it is private like the fields around it. Like
        /// m_XPlanTransferList, it is an ordered list of pairs that allows repeated keys.
        /// </summary>
        List<KeyValuePair<string, string>> m_ParentIDList;
        /// <summary>
        /// Also private by default. The reference still points to its node after another node is
        /// selected. If that node is removed from the tree, its TreeView property returns null.
        /// </summary>
        TreeNode OldSelectedNode;

        /// <summary>
        /// m_dbObjektprofile and m_dbObjekte are standalone DataTable fields, separate from
        /// m_dbObjekteTable, which sits next to the DataSet below. All three start null.
        /// </summary>
        private DataTable m_dbObjektprofile = null;
        private DataTable m_dbObjekte = null;
        /// <summary>
        /// The adapter moves rows between m_dbObjekteConnection and a DataSet. Fill loads rows into
        /// the DataSet; Update writes back only rows whose RowState is Added, Modified or Deleted
        /// and leaves Unchanged rows alone.
        /// </summary>
        private SQLiteDataAdapter m_dbObjekteAdapter = null;
        private SQLiteConnection m_dbObjekteConnection = null;
        /// <summary>
        /// A command builder derives INSERT, UPDATE and DELETE statements from its adapter's SELECT
        /// command. For UPDATE and DELETE, that SELECT must return a primary key or unique column,
        /// or generating those commands fails.
        /// </summary>
        private SQLiteCommandBuilder m_dbObjekteCommandBuilder = null;
        private DataSet m_dbObjekteDataSet = null;
        private DataTable m_dbObjekteTable = null;
        /// <summary>
        /// Null by default. Changing a field of an Unchanged row marks it Modified in its table,
        /// and that state is what a later adapter Update writes back.
        /// </summary>
        private DataRow m_CurrentRow;
        /// <summary>
        /// DateTime is a value type, so until assigned this holds DateTime.MinValue, not null. Any
        /// elapsed time measured against it before assignment comes out very large.
        /// </summary>
        private DateTime lastDragDestinationTime;
        /// <summary>
        /// A CultureInfo decides number and date formatting, such as the decimal separator used by
        /// Parse and ToString overloads that accept it. This one is null until assigned.
        /// </summary>
        private CultureInfo m_CurrentCulture;

        /// <summary>
        /// From here on every field is a control or component, and each is null until the form
        /// creates it.
        /// </summary>
        private Button buttonClose;
        private ToolTip toolTip1;
        /// <summary>
        /// Its menu is contextMenuStriptreeviewObjects further down. A ContextMenuStrip opens on
        /// right-click only after it is assigned to a control's ContextMenuStrip property.
        /// </summary>
        private TreeView treeViewObjects;
        private ComboBox comboBoxProfiles;
        private Label labelCodeNr;
        private Label labelTypus;
        private HPTextbox hpTextboxCodeNr;
        private HPTextbox hpTextboxTypus;
        private Button buttonPrevious;
        private Button buttonNext;
        private Button buttonSearchCode;
        private Button buttonSearchTypus;
        private Button buttonChangeCode;
        private Button buttonSave;
        private TabControl tabControlObjects;
        private TabPage tabPageTopology;
        private TabPage tabPageArea;
        private GroupBox groupBoxTopology;
        /// <summary>
        /// Radio buttons with AutoCheck exclude each other only among siblings in the same parent
        /// container. So these three act as one choice only if they share a parent, for example
        /// groupBoxTopology.
        /// </summary>
        private RadioButton radioButtonArea;
        private RadioButton radioButtonLine;
        private RadioButton radioButtonPoint;
        private HPTextbox hpTextboxCommand;
        private CheckBox checkBoxCommand;
        private CheckBox checkBoxOverlay;
        private CheckBox checkBoxIsland;
        private Label labelPointInfo;
        private Label labelLineInfo;
        private Label labelAreaInfo;
        private Label labelPoint;
        private Label labelLine;
        private Label labelArea;
        private CheckBox checkBoxFixedSize;
        private GroupBox groupBoxBW;
        private GroupBox groupBoxBWLine;
        private PictureBox pictureBoxBWPreview;
        private CheckBox checkBoxBWNeutral;
        /// <summary>
        /// The BW radio buttons from here to radioButtonBWUM mirror the CO set below with the same
        /// eleven suffixes: RA, FL, PS, US, BS, SO, PO, RS, HF, HA and UM. Each side also has its
        /// own None button.
        /// </summary>
        private RadioButton radioButtonBWRA;
        private RadioButton radioButtonBWFL;
        private RadioButton radioButtonBWPS;
        private RadioButton radioButtonBWUS;
        private RadioButton radioButtonBWBS;
        private RadioButton radioButtonBWSO;
        private RadioButton radioButtonBWPO;
        private RadioButton radioButtonBWRS;
        private RadioButton radioButtonBWHF;
        private RadioButton radioButtonBWHA;
        private RadioButton radioButtonBWUM;
        private GroupBox groupBoxCO;
        /// <summary>
        /// The CO counterpart of radioButtonBWNone. It sits in a different group box field from the
        /// BW buttons, so the two sets keep separate checked states if their parents differ.
        /// </summary>
        private RadioButton radioButtonCONone;
        private GroupBox groupBoxAreaSeparatorCO;
        private PictureBox pictureBoxCOPreview;
        private CheckBox checkBoxCONeutral;
        private RadioButton radioButtonCORA;
        private RadioButton radioButtonCOFL;
        private RadioButton radioButtonCOPS;
        private RadioButton radioButtonCOUS;
        private RadioButton radioButtonCOBS;
        private RadioButton radioButtonCOSO;
        private RadioButton radioButtonCOPO;
        private RadioButton radioButtonCORS;
        private RadioButton radioButtonCOHF;
        private RadioButton radioButtonCOHA;
        private RadioButton radioButtonCOUM;
        private Button buttonLineType;
        private RadioButton radioButtonBWNone;
        private HPControls.HPDWGPreview hpdwgPreview;
        private TabPage tabPageLine;
        private CheckBox checkBoxLinefixedSize;
        private GroupBox groupBoxLines;
        /// <summary>
        /// Eight line marking radio buttons. As everywhere in this form, which of them exclude each
        /// other depends on their parent container, not on their names.
        /// </summary>
        private RadioButton radioButtonLineMARK10;
        private RadioButton radioButtonLineMARK12;
        private RadioButton radioButtonLineMARK11;
        private RadioButton radioButtonLineMARKI6;
        private RadioButton radioButtonLineMARKI3;
        private RadioButton radioButtonLineMARKI9;
        private RadioButton radioButtonLineMARKI2;
        private RadioButton radioButtonLineMARKI;
        private PictureBox pictureBoxLinePreview;
        private GroupBox groupBoxParkingVariants;
        /// <summary>
        /// Two parking variant radio buttons. If they are the only two siblings in one container,
        /// checking one clears the other.
        /// </summary>
        private RadioButton radioButtonParkingFixedSize;
        private RadioButton radioButtonParkingOptimalSize;
        private GroupBox groupBoxParking;
        private GroupBox groupBoxAEBlock;
        private Button buttonLineEndblockIsStartBlock;
        private Button buttonLineSearchEndblock;
        private Button buttonLineSearchStartBlock;
        private HPTextbox hpTextboxStartBlock;
        private Label labelStartBlock;
        private HPTextbox hpTextboxEndBlock;
        private Label labelEndBlock;
        private HPControls.HPDWGPreview hpdwgPreviewParkingBlock;
        /// <summary>
        /// Each of the three polyline groups has a width textbox and a line type button. Only
        /// groups 2 and 3 add left and right radio buttons and an offset textbox; group 1 has
        /// neither.
        /// </summary>
        private GroupBox groupBoxPolyline3;
        private RadioButton radioButtonP3Left;
        private RadioButton radioButtonP3Right;
        private HPTextbox hpTextboxP3Versatz;
        private Label labelP3Versatz;
        private Button buttonP3LTyp;
        private HPTextbox hpTextboxP3Breit;
        private Label labelP3Breit;
        private HPTextbox hpTextboxOptimumSize;
        private GroupBox groupBoxPolyline2;
        private RadioButton radioButtonP2Left;
        private RadioButton radioButtonP2Right;
        private HPTextbox hpTextboxP2Versatz;
        private Label labelP2Versatz;
        private Button buttonP2LTyp;
        private HPTextbox hpTextboxP2Breit;
        private Label labelP2Breite;
        private HPTextbox hpTextboxMaxSize;
        private GroupBox groupBoxPolyline;
        private Button buttonP1LTyp;
        private HPTextbox hpTextboxP1Breit;
        private Label labelP1Breite;
        private HPTextbox hpTextboxMinSize;
        private Label labelOptimumSize;
        private Label labelMaxSize;
        private Label labelMinSize;
        private Button buttonParkingBlock;
        private HPTextbox hpTextboxParkingBlock;
        private Label labelParkingBlock;
        private TabPage tabPageSymbol;
        private GroupBox groupBoxSymbolOptions;
        private CheckBox checkBoxSymbolAddText;
        private CheckBox checkBoxSymbolInsertWithout;
        private HPControls.HPDWGPreview hpdwgPreviewSymbol;
        private Button buttonSymbolBlockSearch;
        private HPTextbox hpTextboxSymbolBlock;
        private Label labelSymbolName;
        private GroupBox groupBoxSymbolScale;
        private HPTextbox hpTextboxSymbolY;
        private Label labelSymbolY;
        private HPTextbox hpTextboxSymbolX;
        private Label labelSymbolX;
        /// <summary>
        /// radioButtonSymbolNumeric, radioButtonSymbolSignothek, radioButtonSymbolScreen and
        /// radioButtonSymbolScale are declared apart from each other. They still form one group if
        /// they share a parent container.
        /// </summary>
        private RadioButton radioButtonSymbolNumeric;
        private GroupBox groupBoxSymbolAngle;
        private ComboBox comboBoxSymbolAngle;
        private Label labelSymbolAngle;
        private CheckBox checkBoxSymbolAngleScreen;
        private RadioButton radioButtonSymbolSignothek;
        private RadioButton radioButtonSymbolScreen;
        private RadioButton radioButtonSymbolScale;
        private TabPage tabPageHatch;
        private GroupBox groupBoxHatchVersion;
        private GroupBox groupBoxHatchIsland;
        /// <summary>
        /// Four version radio buttons: hatch and gradient, each in a BW and a CO form. The two
        /// gradient buttons share their suffixes with the m_GradientBW and m_GradientCO flags,
        /// which are separate fields.
        /// </summary>
        private RadioButton radioButtonGradientCO;
        private RadioButton radioButtonGradientBW;
        private RadioButton radioButtonHatchCO;
        private RadioButton radioButtonHatchBW;
        private GroupBox groupBoxHatchSource;
        private ListView listViewHatchHatches;
        private ListView listViewHatchFiles;
        private GroupBox groupBoxHatch;
        private HPTextbox hpTextboxHatchColorRGB;
        private HPTextbox hpTextboxHatchColor;
        private ComboBox comboBoxHatchAngle;
        private Label labelHatchAngle;
        private HPTextbox hpTextboxHatchFactor;
        private HPTextbox hpTextboxHatchHPNAME;
        private Label labelHatchColorRGB;
        private Label labelHatchColor;
        private Label labelHatchFactor;
        private Label labelHatchName;
        private Button buttonHatchRGBColor;
        private Button buttonHatchCADColorValue;
        /// <summary>
        /// Three island handling radio buttons: normal, outer and ignore. As with the others, they
        /// are exclusive only within a shared parent.
        /// </summary>
        private RadioButton radioButtonHatchNormal;
        private RadioButton radioButtonHatchOuter;
        private RadioButton radioButtonHatchIgnore;
        private TabPage tabPageSignature;
        private TabPage tabPageBand;
        private TabPage tabPageBroadNarrow;
        private TabPage tabPageSignaturewithLine;
        private TabPage tabPageLayer;
        private TabPage tabPageLegend;
        private TabPage tabPageXPlan;
        /// <summary>
        /// A ColorDialog sets its Color property to the picked color only when ShowDialog returns
        /// DialogResult.OK. On Cancel, Color keeps its previous value.
        /// </summary>
        private ColorDialog colorDialogRGB;
        private GroupBox groupBoxHatchGradient;
        private ComboBox comboBoxHatchGradientTransparency;
        private Label labelHatchGradientTransparency;
        private CheckBox checkBoxHatchGradientCentered;
        /// <summary>
        /// Nine gradient shape radio buttons run from here to radioButtonHatchGradientLinear. Only
        /// one of them stays checked per shared parent container.
        /// </summary>
        private RadioButton radioButtonInversCurved;
        private RadioButton radioButtonCurved;
        private RadioButton radioButtonInversHalfSpherical;
        private RadioButton radioButtonHalfSpherical;
        private RadioButton radioButtonInversSpherical;
        private RadioButton radioButtonInversZylindric;
        private RadioButton radioButtonSpherical;
        private RadioButton radioButtonHatchGradientZylindric;
        private RadioButton radioButtonHatchGradientLinear;
        private ComboBox comboBoxHatchGradientAngle;
        private Button buttonHatchGradientColor2;
        private Button buttonHatchGradientColor1;
        private Label labelHatchGradientColor1;
        private Label labelHatchGradientType;
        private HPTextbox hpTextboxHatchGradientColor2;
        private HPTextbox hpTextboxHatchGradientColor1;
        private Label labelHatchGradientAngle;
        /// <summary>
        /// groupBoxSignatureBW and groupBoxSignatureCO declare matching sets. Each has a block
        /// textbox and button, an edge block, size, distance, minimum and ideal textboxes, three
        /// edge-type radio buttons, a rotate checkbox, a 100 button and a copy-block-name button.
        /// </summary>
        private GroupBox groupBoxSignatureBW;
        private HPTextbox hpTextboxSignatureSizeBW;
        private HPTextbox hpTextboxSignatureDistBW;
        private HPTextbox hpTextboxSignatureMinBW;
        private HPTextbox hpTextboxSignatureIdealBW;
        private Label labelSignatureSizeBW;
        private Label labelSignatureDistBorderBW;
        private Label labelSignatureMinDistBW;
        private Label labelSignatureIdealBW;
        private Button buttonSignatureBlockBW;
        private HPTextbox hpTextboxSignatureBlockBW;
        private Label labelSignatureBlockBW;
        private Button buttonSignature100BW;
        private Label labelSignatureLookingSW;
        private Label labelSignatureLookingLineSW;
        private RadioButton radioButtonSignatureWithoutEdgeBW;
        private RadioButton radioButtonSignatureWithEdgeBW;
        private RadioButton radioButtonSignatureClosedBW;
        private Label labelSignatureWithoutEdgeSW;
        private Label labelSignatureWithEdgeSW;
        private Label labelSignatureClosedSW;
        private Button buttonSignatureEdgeBlockBW;
        private HPTextbox hpTextboxSignatureEdgeBlockBW;
        private Label labelSignatureEdgeBlockBW;
        private Button buttonSignatureCopyBlocknameBW;
        private CheckBox checkBoxSignatureRotateBW;
        private GroupBox groupBoxSignatureCO;
        private CheckBox checkBoxSignatureRotateCO;
        private Button buttonSignatureCopyBlocknameCO;
        private Button buttonSignatureEdgeBlockCO;
        private HPTextbox hpTextboxSignatureEdgeBlockCO;
        private Label labelSignatureEdgeBlockCO;
        private RadioButton radioButtonSignatureWithoutEdgeCO;
        private RadioButton radioButtonSignatureWithEdgeCO;
        private RadioButton radioButtonSignatureClosedCO;
        private Label labelSignatureWithoutEdgeCO;
        private Label labelSignatureWithEdgeCO;
        private Label labelSignatureClosedCO;
        private Label labelSignatureLookingCO;
        private Label labelSignatureLookingLineCO;
        private Button buttonSignature100CO;
        private HPTextbox hpTextboxSignatureSizeCO;
        private HPTextbox hpTextboxSignatureDistCO;
        private HPTextbox hpTextboxSignatureMinCO;
        private HPTextbox hpTextboxSignatureIdealCO;
        private Label labelSignatureSizeBCO;
        private Label labelSignatureDistBorderCO;
        private Label labelSignatureMinDistCO;
        private Label labelSignatureIdealCO;
        private Button buttonSignatureBlockCO;
        private HPTextbox hpTextboxSignatureBlockCO;
        private Label labelSignatureBlockCO;
        /// <summary>
        /// Both band groups, CO here and BW below, hold a width textbox, a distance textbox and a
        /// line type button.
        /// </summary>
        private GroupBox groupBoxBandCO;
        private Button buttonBandLineTypeCO;
        private Label labelBandWidthCO;
        private HPTextbox hpTextboxBandWidthCO;
        private HPTextbox hpTextboxBandDistanceCO;
        private Label labelBandDistanceCO;
        private GroupBox groupBoxBandBW;
        private Button buttonBandLineTypeBW;
        private Label labelBandWidthBW;
        private HPTextbox hpTextboxBandWidthBW;
        private HPTextbox hpTextboxBandDistanceBW;
        private Label labelBandDistanceBW;
        /// <summary>
        /// Both broad/wide groups, BW here and CO below, hold a DWG preview, a block textbox and
        /// button, and a linetype textbox and button.
        /// </summary>
        private GroupBox groupBoxBroadWideBW;
        private HPControls.HPDWGPreview hpdwgPreviewBroadWideBW;
        private Button buttonBroadWideLinetypeBW;
        private Button buttonBroadWideBlockBW;
        private Label labelBroadWideLinetypeBW;
        private HPTextbox hpTextboxBroadWideLinetypeBW;
        private HPTextbox hpTextboxBroadWideBlockBW;
        private Label labelBroadWideBlockBW;
        private GroupBox groupBoxBroadWideCO;
        private HPControls.HPDWGPreview hpdwgPreviewBroadWideCO;
        private Button buttonBroadWideLinetypeCO;
        private Button buttonBroadWideBlockCO;
        private Label labelBroadWideLinetypeCO;
        private HPTextbox hpTextboxBroadWideLinetypeCO;
        private HPTextbox hpTextboxBroadWideBlockCO;
        private Label labelBroadWideBlockCO;
        /// <summary>
        /// The signature-with-line groups for BW and CO each have width, ideal and distance
        /// textboxes. Their inner and outer radio buttons are declared much further down.
        /// </summary>
        private GroupBox groupBoxSignaturewithLineBW;
        private Label labelSignaturewithLineWidthBW;
        private HPTextbox hpTextboxSignaturewithLineWidthBW;
        private Label labelSignaturewithLineIdealBW;
        private HPTextbox hpTextboxSignaturewithLineIdealBW;
        private HPTextbox hpTextboxSignaturewithLineDistanceBW;
        private Label labelSignaturewithLineDistanceBW;
        private GroupBox groupBoxSignaturewithLineCO;
        private Label labelSignaturewithLineWidthCO;
        private HPTextbox hpTextboxSignaturewithLineWidthCO;
        private Label labelSignaturewithLineIdealCO;
        private HPTextbox hpTextboxSignaturewithLineIdealCO;
        private HPTextbox hpTextboxSignaturewithLineDistanceCO;
        private Label labelSignaturewithLineDistanceCO;
        /// <summary>
        /// Each of the four layer groups here (area border, neutral, CO and BW) has the same eleven
        /// inputs: a plot checkbox, linetype, RGB and color buttons, linewidth and transparency
        /// combo boxes, and color RGB, linetype factor, linetype, color and name textboxes.
        /// </summary>
        private GroupBox groupBoxLayerAreaborder;
        private CheckBox checkBoxLayerAreaborderPlot;
        private Button buttonLayerAreaborderLinetype;
        private Button buttonLayerAreaColorRGB;
        private Button buttonLayerAreaborderColor;
        private ComboBox comboBoxLayerAreaborderLinewidth;
        private ComboBox comboBoxLayerAreaborderTransparency;
        private Label labelLayerAreaborderLinewidth;
        private HPTextbox hpTextboxLayerAreaborderColorRGB;
        private Label labelLayerAreaborderLinetypefactor;
        private HPTextbox hpTextboxLayerAreaborderLinetypefactor;
        private Label labelLayerAreaborderLinetype;
        private HPTextbox hpTextboxLayerAreaborderLinetype;
        private Label labelLayerAreaborderTransparency;
        private Label labelLayerAreaborderColor;
        private HPTextbox hpTextboxLayerAreaborderColor;
        private HPTextbox hpTextboxLayerAreaborderName;
        private Label labelLayerAreaborderName;
        private GroupBox groupBoxLayerNeutral;
        private CheckBox checkBoxLayerNeutralPlot;
        private Button buttonLayerNeutralLinetype;
        private Button buttonLayerNeutralRGB;
        private Button buttonLayerNeutralColor;
        private ComboBox comboBoxLayerNeutralLinewidth;
        private ComboBox comboBoxLayerNeutralTransparency;
        private Label labelLayerNeutralLinewidth;
        private HPTextbox hpTextboxLayerNeutralColorRGB;
        private Label labelLayerNeutralLinetypefactor;
        private HPTextbox hpTextboxLayerNeutralLinetypefactor;
        private Label labelLayerNeutralLinetype;
        private HPTextbox hpTextboxLayerNeutralLinetype;
        private Label labelLayerNeutralTransparency;
        private Label labelLayerNeutralColor;
        private HPTextbox hpTextboxLayerNeutralColor;
        private HPTextbox hpTextboxLayerNeutralName;
        private Label labelLayerNeutralName;
        private GroupBox groupBoxLayerCO;
        private CheckBox checkBoxLayerCOPlot;
        private Button buttonLayerCOLinetype;
        private Button buttonLayerCORGB;
        private Button buttonCOColor;
        private ComboBox comboBoxLayerCOLinewidth;
        private ComboBox comboBoxLayerCOTransparency;
        private Label labelLayerCOLinewidth;
        private HPTextbox hpTextboxLayerCOColorRGB;
        private Label labelLayerCOLinetypefactor;
        private HPTextbox hpTextboxLayerCOLinetypefactor;
        private Label labelLayerCOLinetype;
        private HPTextbox hpTextboxLayerCOLinetype;
        private Label labelLayerCOTransparency;
        private Label labelLayerCOColor;
        private HPTextbox hpTextboxLayerCOColor;
        private HPTextbox hpTextboxLayerCOName;
        private Label labelLayerCOName;
        private GroupBox groupBoxLayerBW;
        private CheckBox checkBoxLayerBWPlot;
        private Button buttonLayerBWLinetype;
        private Button buttonBWRGB;
        private Button buttonBWColor;
        private ComboBox comboBoxLayerBWLinewidth;
        private ComboBox comboBoxLayerBWTransparency;
        private Label labelLayerBWLinewidth;
        private HPTextbox hpTextboxLayerBWColorRGB;
        private Label labelLayerBWLinetypefactor;
        private HPTextbox hpTextboxLayerBWLinetypefactor;
        private Label labelLayerBWLinetype;
        private HPTextbox hpTextboxLayerBWLinetype;
        private Label labelLayerBWTransparency;
        private Label labelLayerBWColor;
        private HPTextbox hpTextboxLayerBWColor;
        private HPTextbox hpTextboxLayerBWName;
        private Label labelLayerBWName;
        /// <summary>
        /// Three balance value textboxes, each with its own label.
        /// </summary>
        private GroupBox groupBoxBalance;
        private HPTextbox hpTextboxBalanceValue3;
        private HPTextbox hpTextboxBalanceValue2;
        private HPTextbox hpTextboxBalanceValue1;
        private Label labelBalanceValue3;
        private Label labelBalanceValue2;
        private Label labelBalanceValue1;
        /// <summary>
        /// The legend group combines a show checkbox, text and block checkboxes, two legend text
        /// lines plus a legend text field, and a block textbox with search button and DWG preview.
        /// </summary>
        private GroupBox groupBoxLegend;
        private HPControls.HPDWGPreview hpdwgPreviewLegendBlock;
        private Button buttonLegendBlockSearch;
        private HPTextbox hpTextboxLegendBlock;
        private HPTextbox hpTextboxLegendtext;
        private CheckBox checkBoxLegendBlock;
        private CheckBox checkBoxLegendText;
        private HPTextbox hpTextboxLegendtext2;
        private HPTextbox hpTextboxLegendtext1;
        private Label labelLegendtext2;
        private Label labelLegendText1;
        private CheckBox checkBoxLegendShow;
        /// <summary>
        /// Version 3 and version 4 each have their own name and description textboxes, search and
        /// remove buttons, and ListView, so both sets exist side by side.
        /// </summary>
        private Button buttonXPlanV3Remove;
        private Button buttonXPlanV3Search;
        private HPTextbox hpTextboxXPlanV3Name;
        private HPTextbox hpTextboxXPlanV3Description;
        private Label labelXPlanDescription;
        private ListView listViewXPlanV3;
        private ListView listViewXPlanV4;
        private Button buttonXPlanV4Remove;
        private Button buttonXPlanV4Search;
        private HPTextbox hpTextboxXPlanV4Name;
        private HPTextbox hpTextboxXPlanV4Description;
        private Label labelXPlanV4;
        private PictureBox pictureBoxHatchPreview;
        private ComboBox comboBoxHatchTransparency;
        private Label labelHatchTransparency;
        private Button buttonDraw;
        private Button buttonDelete;
        private Button buttonNew;
        private Button buttonInsert;
        private Button buttonCopy;
        private Button buttonDuplicate;
        private Button buttonXPlan;
        /// <summary>
        /// Inner and outer choices for signature with line, two per color mode. They sit apart from
        /// the groups declared above, so their exclusivity depends on where they are parented.
        /// </summary>
        private RadioButton radioButtonSignatureWithLineOuterBW;
        private RadioButton radioButtonSignatureWithLineInnerBW;
        private RadioButton radioButtonSignatureWithLineInnerCO;
        private RadioButton radioButtonSignatureWithLineOuterCO;
        /// <summary>
        /// The tree's context menu. Its items run from neuToolStripMenuItem to
        /// aktualisierenToolStripMenuItem, split by eight ToolStripSeparator fields, numbered 1 to
        /// 8, with 7 and 8 declared further down.
        /// </summary>
        private ContextMenuStrip contextMenuStriptreeviewObjects;
        private ToolStripMenuItem neuToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem duplizierenToolStripMenuItem;
        private ToolStripMenuItem kopierenToolStripMenuItem;
        private ToolStripMenuItem einfügenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem zeichnenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem topologieinformationEntfernenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem objektLöschenToolStripMenuItem;
        private ToolStripMenuItem gruppeLöschenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem objekteExportierenToolStripMenuItem;
        private ToolStripMenuItem objekteImportierenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem objektlisteToolStripMenuItem;
        private ToolStripMenuItem druckenToolStripMenuItem;
        private ToolStripMenuItem nachExcelExportierenToolStripMenuItem;
        private ToolStripMenuItem nachOpenOfficeExportierenToolStripMenuItem;
        /// <summary>
        /// The step hatch group holds name, width, intervals, start factor and end factor textboxes
        /// plus angle and transparency combo boxes. label1 is declared among its labels.
        /// </summary>
        private GroupBox groupBoxStepHatch;
        private Label labelStepHatchWidth;
        private HPTextbox hpTextboxStepHatchWidth;
        private Label label1;
        private HPTextbox hpTextboxStepHatchIntervals;
        private ComboBox comboBoxStepHatchAngle;
        private Label labelStepHatchAngle;
        private Label labelStepHatchName;
        private HPTextbox hpTextboxStepHatchName;
        private Label labelStepHatchEndFactor;
        private HPTextbox hpTextboxStepHatchEndFactor;
        private ComboBox comboBoxStepHatchTransparency;
        private Label labelStepHatchTransparency;
        private Label labelStepHatchStartFactor;
        private HPTextbox hpTextboxStepHatchStartFactor;
        /// <summary>
        /// Version and Planart combo boxes. Their selection is held by the controls themselves,
        /// separate from the m_XPlanVersion and m_XPlanPlanArt strings above.
        /// </summary>
        private ComboBox comboBoxXPlanVersion;
        private Label labelXPlanVersion;
        private Label labelXPlanAttributes;
        private Label labelXPlanName;
        /// <summary>
        /// Both spline sets, CO here and BW after it, have length, angle and alternate angle
        /// textboxes plus an enable checkbox and an alternate checkbox. Their group boxes are
        /// declared after both sets.
        /// </summary>
        private HPTextbox hpTextboxAlternateSplineAngleCO;
        private HPTextbox hpTextboxSplineAngleCO;
        private Label labelAlternateSplineAngleCO;
        private CheckBox checkBoxSplineAlternateCO;
        private Label labelSplineAngleCO;
        private Label labelSplineLengthCO;
        private HPTextbox hpTextboxSplineLengthCO;
        private CheckBox checkBoxSplineCO;
        private HPTextbox hpTextboxAlternateSplineAngleBW;
        private HPTextbox hpTextboxSplineAngleBW;
        private Label labelAlternateSplineAngleBW;
        private CheckBox checkBoxSplineAlternateBW;
        private Label labelSplineAngleBW;
        private Label labelSplineLengthBW;
        private HPTextbox hpTextboxSplineLengthBW;
        private CheckBox checkBoxSplineBW;
        private GroupBox groupBoxSplineBW;
        private GroupBox groupBoxSplineCO;
        private ToolStripMenuItem prüfenToolStripMenuItem;
        private ComboBox comboBoxXPlanPlanart;
        private Label labelXPlanPlanart;
        private GroupBox groupBoxParkingTreeBlock;
        private HPControls.HPDWGPreview hpdwgPreviewTreeBlock;
        private Button buttonParkingTreeBlock;
        private HPTextbox hpTextboxParkingTreeBlock;
        private Label labelTreeBlockName;
        private ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// The filter menu has three display items for area, linear and point objects. Six
        /// presentation object items follow at 549 to 554.
        /// </summary>
        private ToolStripMenuItem filterToolStripMenuItem;
        private ToolStripMenuItem flächenhafteObjekteToolStripMenuItem;
        private ToolStripMenuItem lineareObjekteAnzeigenToolStripMenuItem;
        private ToolStripMenuItem punktförmigeObjekteAnzeigenToolStripMenuItem;
        private Button buttonCopyXPlanDefinition;
        private Label labelXPlanTransfer;
        private PictureBox pictureBoxFilter;
        private Button buttonVisualization;
        private Label labelP2Info;
        private Label labelP3Info;
        private Label labelP1Info;
        /// <summary>
        /// Six presentation-type radio buttons: LTO, PTO, FPO, LPO, PPO and Nutzungsschablone.
        /// Interleaved labels separate them in declaration order, but declaration order does not
        /// affect grouping.
        /// </summary>
        private RadioButton radioButtonXPlanLTO;
        private RadioButton radioButtonNutzungsschablone;
        private RadioButton radioButtonXPlanPTO;
        private Label label4;
        private Label label3;
        private Label label2;
        private RadioButton radioButtonXPlanFPO;
        private RadioButton radioButtonXPlanLPO;
        private RadioButton radioButtonXPlanPPO;
        private ToolStripMenuItem flächenhaftePräsentationsobjekteToolStripMenuItem;
        private ToolStripMenuItem linearePräsentationsobjekteToolStripMenuItem;
        private ToolStripMenuItem punktförmigePräsentationsobjekteToolStripMenuItem;
        private ToolStripMenuItem textförmigePräsenatsionsobjekteMitLniienförmigerTextgeomietrieToolStripMenuItem;
        private ToolStripMenuItem textförmigePräsentationsobjekteMitpunktförmigerTextgeomietrieToolStripMenuItem;
        private ToolStripMenuItem nutzungsschablonenToolStripMenuItem;
        /// <summary>
        /// Two warning picture boxes, one for the object and one for the description. Like every
        /// control here, they are null until created.
        /// </summary>
        private PictureBox pictureBoxWarningXPlanObject;
        private PictureBox pictureBoxWarningXPlanDescription;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem aktualisierenToolStripMenuItem;
        private Label labelHatchPatternHint;
        /// <summary>
        /// A Panel is a container, so radio buttons placed inside it form their own exclusive
        /// group, independent of buttons outside it. radioButtonOverlay and radioButtonIsland are
        /// separate fields from checkBoxOverlay and checkBoxIsland.
        /// </summary>
        private Panel panelIsland;
        private RadioButton radioButtonOverlay;
        private RadioButton radioButtonIsland;
        private Label labelEbene;
        private Label labelRechtsstand;
        private ComboBox comboBoxRechtsstand;
        private CheckBox checkBoxSymbol;
        private HPTextbox hpTextboxEbene;
    }
}
