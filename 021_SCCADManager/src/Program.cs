/*
 * Windows Forms window that finds installed AutoCAD and Bricscad products in the machine registry,
 * shows them in a tree and turns an existing CAD user profile into a SelraTix profile with added
 * support paths, template and plot style settings. The constructor runs setup in a fixed order:
 * data directory, settings database check, optional command-line reset, registry scans into
 * m_AcadVersions and m_BricscadVersions, then the tree, combo box, profile list and stored values.
 * Each product is an eight-string list, and each product node in the tree carries its index into
 * the matching list as Tag. AfterSelect and buttonConfig_Click turn that Tag back into the product
 * list. Selecting a product fills the list of source profiles. Save copies the chosen profile in
 * the current user's registry, writes CAD user settings through SCStd, and can mark the product as
 * the one the manager uses and create a desktop shortcut.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using HPControls;
using System.Security;
using HPRegistry;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using SCStandard;

namespace SCCADManager
{
    /// <summary>
    /// Main window; its state lives in the fields below and in the SCStd user settings it reads and
    /// writes.
    /// </summary>
    public class SCCADManager_Mainwindow : Form
    {
        /// <summary>
        /// Positions of the fields in each inner list built by GetACADNames: name, location,
        /// release, version, language, release subkey name, icon path, product subkey name.
        /// GetBricscadNames keeps the same positions, except that index 2 holds the FullVersion
        /// value and index 4 the two-character release.
        /// </summary>
        private const int constProductName = 0;
        private const int constProductLocation = 1;
        private const int constProductRelease = 2;
        private const int constProductVersion = 3;
        private const int constProductLanguage = 4;
        private const int constRegKey = 5;
        private const int constProductIcon = 6;
        private const int constRegProductKey = 7;

        private Button buttonOK;
        private ToolTip toolTip1;
        private TreeView treeViewCADVersions;
        private TextBox textBoxSCProfil;
        private Label labelCADVersion;
        private PictureBox pictureBoxCADIcon;
        private Label labelSCProfile;
        private Button buttonConfig;
        private GroupBox groupBoxConfig;
        private Button buttonTemplate;
        private TextBox textBoxTemplate;
        private Label labelTemplate;
        private GroupBox groupBoxPlotstyle;
        private RadioButton radioButtonFixedDirectory;
        private RadioButton radioButtonProjectDirectory;
        private RadioButton radioButtonSelraTixDirectory;
        private Button buttonPlotstyle;
        private TextBox textBoxPlotstyle;
        private ComboBox comboBoxPlotstyle;
        private ListView listViewExistingProfiles;
        private HelpProvider helpProvider;
        private CheckBox checkBoxStandard;
        private CheckBox checkBoxDesktop;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelVersion;
        private ToolStripStatusLabel toolStripStatusLabelDirectory;
        private CheckBox checkBoxStartTab;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// StartParams are the command-line arguments; an empty array skips CheckStartParams.
        /// </summary>
        public SCCADManager_Mainwindow(string[] StartParams)
        {
            try
            {
                InitializeComponent();

                // m_DataDir must be set before ChkUserDB and SetStatusBarDirectory, which both
                // read it.
                SetDataDir();

                ChkUserDB();
                
                SetVersion();

                SetCADImage("");

                SetStatusBarVersion();
                
                SetStatusBarDirectory();

                // Command-line resets run before the registry scan and the tree build, so settings
                // such as CAD/PRODUCT are already deleted when RefreshManagerNode reads them.
                if (StartParams.Length != 0)
                {
                    CheckStartParams(StartParams);
                }

                // Both lists must be filled before CreateTreeViewItems, which builds nodes from
                // them and stores list indexes in the node tags.
                m_AcadVersions = GetACADNames();

                m_BricscadVersions = GetBricscadNames();

                CreateTreeViewItems();

                // The combo box items must exist before InitValues sets SelectedIndex from the
                // stored setting.
                CreateComboboxItems();

                InitListViewProfiles();

                // InitValues checks one radio button, which raises CheckedChanged and so sets
                // groupBoxPlotstyle.Tag, the value buttonConfig_Click saves.
                InitValues();
                
                InitHelp();

                // The start-tab option defaults to checked; nothing in this class reads it back
                // from settings.
                checkBoxStartTab.Checked = true;

                // Hides the configuration controls and disables Save, so the window opens showing
                // only the tree.
                CheckControls(false);
            }
            catch (Exception ex)
            {
                // A failure in any step above ends setup at that step with only the message shown;
                // the constructor still completes and later steps stay undone.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Data directory from SCStd.GetDataDir. It is used for the DBK folder, the status bar text
        /// and the start folder of the plot style dialog.
        /// </summary>
        private string m_DataDir { get; set; }

        private string m_VersionAsString { get; set; }
        
        /// <summary>
        /// Saves pending changes first when Save is enabled. The window then closes only once a
        /// platform name is stored, which Save does only when checkBoxStandard is checked;
        /// otherwise a warning appears and the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if(buttonConfig.Enabled) buttonConfig_Click(sender, e);
            
            if (ChkCADVersion4SCManager()) Close();
            else System.Windows.Forms.MessageBox.Show("Sie haben noch keine CAD-Plattform für den SelraTix-Manager ausgewählt. " +
                                                      "Bitte aktivieren Sie bei einer CAD-Plattform den Zustandsschalter >" + checkBoxStandard.Text + 
                                                      "< und drücken Sie die Schaltfläche >" + buttonConfig.Text.Replace("&", "") + "<.",
                                                      "CAD-Plattform konfigurieren", System.Windows.Forms.MessageBoxButtons.OK,
                                                      System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Filled once in the constructor. Tree product tags index into it, so its order must not
        /// change afterwards.
        /// </summary>
        private List<List<string>> m_AcadVersions { get; set; }

        /// <summary>
        /// Scans HKLM under the ACADREGISTRYKEY setting, and under its WOW6432NODE variant when the
        /// process is 64-bit. It visits release subkeys, then product subkeys that pass the
        /// CreateAcadRegKeys filter. For each product with a ProductName it builds one eight-field
        /// list, reading location, release, language and icon from the product key and deriving the
        /// version year from the key name.
        /// </summary>
        private List<List<string>> GetACADNames()
        {
            var ACadVersions = new List<List<string>>();

            var ValidRegKeys = new List<string>();

            ValidRegKeys = CreateAcadRegKeys();

            var ACadRegKey = new List<string>();

            // Example of the 64-bit variant: "Software\Vendor\Product" becomes
            // "SOFTWARE\WOW6432NODE\VENDOR\PRODUCT". The whole path is uppercased, and every
            // "SOFTWARE" in it is replaced.
            var SettingACADRegistryKey = SCStd.GetUserSettingAsString("CAD", "ACADREGISTRYKEY");

            ACadRegKey.Add(SettingACADRegistryKey);

            if (Environment.Is64BitProcess)
            {
                ACadRegKey.Add(SettingACADRegistryKey.ToUpper().Replace("SOFTWARE", @"SOFTWARE\WOW6432NODE"));
            }

            foreach (var RegKey in ACadRegKey)
            {
                var RootRegKey = RegKey;
                
                if (RootRegKey.EndsWith(@"\")) RootRegKey = RootRegKey.Substring(0, RootRegKey.Length - 1);

                var KeyRootAcad = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RootRegKey);
                
                if (KeyRootAcad != null)
                {
                    var Releases = KeyRootAcad.GetSubKeyNames();

                    // Releases are visited in descending string order, so entries of one registry
                    // root come out grouped by release name; the ordering is textual, not numeric.
                    var ReleasesOrder = Releases.OrderByDescending(s => s);

                    foreach (var ReleaseName in ReleasesOrder)
                    {
                        var keyRelease = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(RootRegKey, ReleaseName));

                        if (keyRelease != null)
                        {
                            // Product subkey names are uppercased. Registry key names are
                            // case-insensitive, so opening the uppercased name below still works,
                            // and the stored product key is uppercase.
                            var ProductNames = keyRelease.GetSubKeyNames().Select(s => s.ToUpper());

                            // A product qualifies only if its name contains a colon and contains
                            // one of the CreateAcadRegKeys entries. The Contains check is
                            // case-sensitive, so those entries only match if they are written in
                            // uppercase too.
                            foreach (var RegProductKey in ProductNames.Where(RegProductKey => RegProductKey.Contains(":") &&
                                                                                               (ValidRegKeys.Find(Key => RegProductKey.Contains(Key)) != null)))
                            {
                                var productKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(RootRegKey, ReleaseName, RegProductKey));

                                if (productKey != null)
                                {
                                    var ProductName = (string) productKey.GetValue("ProductName");

                                    // Products without a ProductName value are skipped; a key that
                                    // cannot be opened is skipped as well.
                                    if ((ProductName != null) && (ProductName.Length > 0))
                                    {
                                        var ProductLocation = string.Empty;

                                        var Temp = productKey.GetValue("AcadLocation");

                                        if (Temp != null)
                                        {
                                            ProductLocation = (string) Temp;
                                        }

                                        Temp = productKey.GetValue("Release");

                                        var ProductRelease = string.Empty;

                                        if (Temp != null)
                                        {
                                            ProductRelease = (string) Temp;
                                        }

                                        Temp = productKey.GetValue("Language");

                                        var ProductLanguage = string.Empty;

                                        if (Temp != null)
                                        {
                                            ProductLanguage = (string) Temp;
                                        }
                                        
                                        Temp = productKey.GetValue("ProductIcon");

                                        var ProductIcon = string.Empty;

                                        if (Temp != null)
                                        {
                                            ProductIcon = (string) Temp;
                                        }

                                        // The character after "ACAD-" gives the version year. "0"
                                        // gives 2017 and "1" gives 2018. Any other character gives
                                        // its ASCII code plus 1946; for example "A" (65) gives
                                        // 2011.
                                        var VersionNumber = RegProductKey.Substring(5, 1);

                                        string ProductVersion;
                                        
                                        if (VersionNumber == "0")
                                        {
                                            ProductVersion = "2017";
                                        }
                                        else if (VersionNumber == "1")
                                        {
                                            ProductVersion = "2018";
                                        }
                                        else
                                        {
                                            ProductVersion = Convert.ToString(Encoding.ASCII.GetBytes(RegProductKey.Substring(5, 1))[0] + 1946);
                                        }

                                        // Icon fallback, first step: when the ProductIcon value is
                                        // empty or missing on disk, a path is built under the
                                        // Windows Installer folder from the ProductCode value.
                                        if ((ProductIcon == null) || (ProductIcon.Length == 0) || (!File.Exists(ProductIcon)))
                                        {
                                            Temp = productKey.GetValue("ProductCode");

                                            var ProductCode = string.Empty;
                                            
                                            if (Temp != null)
                                            {
                                                ProductCode = (string) Temp;
                                            }

                                            ProductIcon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Installer", ProductCode);

                                            // A key with neither marker keeps the bare Installer
                                            // folder path, which File.Exists rejects, so the
                                            // settings fallback below runs.
                                            if (RegProductKey.Contains("001:")) ProductIcon = Path.Combine(ProductIcon, "ACAD162_icon.exe");

                                            if (RegProductKey.Contains("002:")) ProductIcon = Path.Combine(ProductIcon, "MAP162_icon.exe");
                                        }

                                        if (!File.Exists(ProductIcon))
                                        {
                                            // Last fallback is the ICON_ setting named by the four
                                            // characters after "ACAD-"; for example "ACAD-ABCD:12"
                                            // reads ICON_ABCD.
                                            ProductIcon = SCStd.GetUserSettingAsString("CAD", "ICON_" + RegProductKey.Substring(5, 4));
                                    
                                            // Only the first %name% pair is expanded. The name
                                            // must be a member of Environment.SpecialFolder,
                                            // because Enum.Parse throws otherwise;
                                            // "%Windows%\x.ico" becomes the Windows folder
                                            // followed by \x.ico.
                                            if (ProductIcon.Contains("%"))
                                            {
                                                var KeyIconToPath = ProductIcon.Substring(ProductIcon.IndexOf("%") + 1);
                                            
                                                KeyIconToPath = KeyIconToPath.Substring(0, KeyIconToPath.IndexOf("%"));
                                            
                                                ProductIcon = ProductIcon.Replace("%" + KeyIconToPath + "%", Environment.GetFolderPath((Environment.SpecialFolder) Enum.Parse(typeof(Environment.SpecialFolder), KeyIconToPath)));
                                            }

                                            // Only the first <...> pair is looked at. Only
                                            // PRODUCTLOCATION, in any case, is replaced, using the
                                            // AcadLocation value read above.
                                            if (ProductIcon.Contains("<"))
                                            {
                                                var KeyIconToPath = ProductIcon.Substring(ProductIcon.IndexOf("<") + 1);
                                            
                                                KeyIconToPath = KeyIconToPath.Substring(0, KeyIconToPath.IndexOf(">"));

                                                if (KeyIconToPath.ToUpper() == "PRODUCTLOCATION")
                                                {
                                                    ProductIcon = ProductIcon.Replace("<" + KeyIconToPath + ">", ProductLocation);
                                                }
                                            }
                                        }

                                        // The field order matches the index constants at the top
                                        // of the class.
                                        ACadVersions.Add(new List<string> {ProductName, ProductLocation, ProductRelease, ProductVersion, ProductLanguage, ReleaseName, ProductIcon, RegProductKey});
                                    }

                                    productKey.Close();
                                }
                            }

                            keyRelease.Close();
                        }
                    }
                }
            }

            return ACadVersions;
        }
        
        /// <summary>
        /// Filled once in the constructor. Bricscad product node tags index into it.
        /// </summary>
        private List<List<string>> m_BricscadVersions { get; set; }
        
        /// <summary>
        /// Scans HKLM under the BRICSCADREGISTRYKEY setting, plus its WOW6432NODE variant on a
        /// 64-bit process. It keeps release subkeys whose first three characters appear in a
        /// CreateBricscadRegKeys entry. From each product subkey whose InstallDir exists it builds
        /// one eight-field list; the FullVersion value comes from the matching per-user key when
        /// that key exists.
        /// </summary>
        private List<List<string>> GetBricscadNames()
        {
            var BricscadVersions = new List<List<string>>();
            
            var ValidRegKeys = new List<string>();

            ValidRegKeys = CreateBricscadRegKeys();
            
            var BricsysCadRegKeys = new List<string>();

            var SettingBricadRegistrykey = SCStd.GetUserSettingAsString("CAD", "BRICSCADREGISTRYKEY");

            BricsysCadRegKeys.Add(SettingBricadRegistrykey);

            // On a 64-bit process the second root is scanned too, so a product registered under
            // both roots is listed twice.
            if (Environment.Is64BitProcess)
            {
                SettingBricadRegistrykey = SettingBricadRegistrykey.ToUpper().Replace("SOFTWARE", @"SOFTWARE\WOW6432NODE");

                BricsysCadRegKeys.Add(SettingBricadRegistrykey);
            }

            foreach (var RegKey in BricsysCadRegKeys)
            {
                var RootRegKey = RegKey; 

                if (RootRegKey.EndsWith(@"\")) RootRegKey = RootRegKey.Substring(0, RootRegKey.Length - 1);

                var KeyRootBricscad = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RootRegKey);

                if (KeyRootBricscad != null)
                {
                    var Releases = KeyRootBricscad.GetSubKeyNames().Select(s => s.ToUpper());

                    var ReleasesOrder = Releases.OrderByDescending(s => s);

                    // A release is used only if some valid key contains its first three
                    // characters, compared case-sensitively. With BRICSCADVERSIONS "V21_V22" the
                    // keys are V21, V21x64, V22 and V22x64, and a release named "V22X64" passes
                    // through "V22".
                    foreach (var ReleaseName in ReleasesOrder)
                        if (ValidRegKeys.Find(key => key.Contains(ReleaseName.Substring(0, 3))) != null)
                        {
                            var keyRelease = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(RootRegKey, ReleaseName));

                            if (keyRelease != null)
                            {
                                var ProductNames = keyRelease.GetSubKeyNames();

                                foreach (var RegProduct in ProductNames)
                                {
                                    var productKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Path.Combine(RootRegKey, ReleaseName, RegProduct));
                                    // The per-user key has the same path with any "WOW6432NODE\"
                                    // segment removed from the root. Its FullVersion takes
                                    // precedence over the machine key's.
                                    var personalKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path.Combine(RootRegKey.Replace(@"WOW6432NODE\", ""), ReleaseName, RegProduct));

                                    if (productKey != null)
                                    {
                                        var ProductName = "Bricscad";

                                        var ProductLocation = string.Empty;

                                        var Temp = productKey.GetValue("InstallDir");

                                        if (Temp != null)
                                        {
                                            ProductLocation = (string) Temp;
                                        }

                                        // Products without an InstallDir, or whose directory is
                                        // missing, are skipped before any other field is read.
                                        if (ProductLocation == string.Empty) continue;

                                        if (!Directory.Exists(ProductLocation)) continue;

                                        // The first two characters of the product subkey name;
                                        // they are stored at index 4.
                                        var ProductRelease = RegProduct.Substring(0, 2);

                                        var ProductLanguage = "";

                                        if (personalKey != null)
                                        {
                                            Temp = personalKey.GetValue("FullVersion");

                                            if (Temp != null)
                                            {
                                                ProductLanguage = (string) Temp;
                                            }
                                        }
                                        else
                                        {
                                            Temp = productKey.GetValue("FullVersion");

                                            if (Temp != null)
                                            {
                                                ProductLanguage = (string) Temp;
                                            }
                                        }
                                        
                                        // The icon path is always bricscad.ico in the install
                                        // folder. GetIconFromFile and SetCADImage fall back when
                                        // that file is absent.
                                        var ProductIcon = Path.Combine(ProductLocation, "bricscad.ico");

                                        // The first three characters of the release subkey name.
                                        // They name the version node in the tree and, after
                                        // "Bricscad", the CADSTART setting used for start
                                        // parameters.
                                        var ProductVersion = ReleaseName.Substring(0, 3);

                                        // Index 2 holds the FullVersion value and index 4 the
                                        // release, the reverse of the Autodesk lists.
                                        BricscadVersions.Add(new List<string> {ProductName, ProductLocation, ProductLanguage, ProductVersion, ProductRelease, ReleaseName, ProductIcon, RegProduct});

                                        productKey.Close();
                                    }
                                }

                                keyRelease.Close();
                            }
                        }
                }
            }

            return BricscadVersions;
        }

        private void SetDataDir()
        {
            m_DataDir = SCStd.GetDataDir();
        }

        private void SetVersion()
        {
            m_VersionAsString = SCStd.GetUserSettingAsString("ALLGEMEIN", "VERSION");
        }

        /// <summary>
        /// Returns the ACADVERSIONS setting, or string.Empty when that setting is empty.
        /// </summary>
        private string GetValidAcadVersions()
        {
            var AcadVersions = SCStd.GetUserSettingAsString("ALLGEMEIN", "ACADVERSIONS");

            if (AcadVersions.Length > 0) return AcadVersions;

            return string.Empty;
        }
        
        /// <summary>
        /// Builds every "ACAD-" + version + name combination from two underscore-separated
        /// settings. An empty setting splits into one empty string; an empty names setting, for
        /// example, yields just "ACAD-" plus each version.
        /// </summary>
        private List<string> CreateAcadRegKeys()
        {
            var AcadRegKeys = new List<string>();
            
            var ProductVersions = SCStandard.SCStd.GetUserSettingAsString("CAD", "ACADPRODUCTIDVERSIONS").Split('_');

            var ProductNames = SCStandard.SCStd.GetUserSettingAsString("CAD", "ACADPRODUCTIDNAMES").Split('_');

            foreach (var ProductVersion in ProductVersions)
                foreach (var ProductName in ProductNames)
                {
                    AcadRegKeys.Add("ACAD-" + ProductVersion + ProductName);
                }

            return AcadRegKeys;
        }

        /// <summary>
        /// Each release from the underscore-separated BRICSCADVERSIONS setting is listed twice, as
        /// given and with "x64" appended; "V21_V22" gives V21, V21x64, V22 and V22x64.
        /// </summary>
        private List<string> CreateBricscadRegKeys()
        {
            var BricadRegKeys = new List<string>();

            var ValidReleases = SCStandard.SCStd.GetUserSettingAsString("CAD", "BRICSCADVERSIONS").Split('_');

            foreach (var ValideRelease in ValidReleases)
            {
                BricadRegKeys.Add(ValideRelease);
                BricadRegKeys.Add( ValideRelease + "x64");
            }
            
            return BricadRegKeys;
        }

        /// <summary>
        /// Builds the tree Root &gt; platform &gt; version &gt; product. Group nodes have tags
        /// containing "_XX", which AfterSelect treats as not configurable. Each product node's tag
        /// is its index in its platform list, counted from zero per platform in list order.
        /// </summary>
        private void CreateTreeViewItems()
        {
            var Counter = 0;

            var SingleNodeVersion = default(TreeNode);

            var ImageList = new ImageList();

            // Images 0 to 2 are the fixed root and platform images; product icons follow, keyed by
            // product name. All Bricscad products share the key "Bricscad", so they share one
            // image.
            treeViewCADVersions.ImageList = ImageList;

            ImageList.Images.Add(Properties.Resources.sc18_16x16);
            ImageList.Images.Add(Properties.Resources.autodesk_16x16);
            ImageList.Images.Add(Properties.Resources.bricsys_16x16);
            
            foreach (var ProductNode in m_AcadVersions)
            {
                // GetIconFromFile returns null unless the file exists and ends in .ico or .exe;
                // such a product gets no image of its own.
                var ProductIcon = GetIconFromFile(ProductNode[6]);

                if (ProductIcon != null) ImageList.Images.Add(ProductNode[0], ProductIcon);
            }

            foreach (var ProductNode in m_BricscadVersions)
            {
                var ProductIcon = GetIconFromFile(ProductNode[6]);

                if (ProductIcon != null) ImageList.Images.Add(ProductNode[0], ProductIcon);
            }

            var NodeRoot = new TreeNode();

            NodeRoot.Text = "CAD-Plattformen       ";

            NodeRoot.Tag = "Root_XX";

            NodeRoot.NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Bold);

            NodeRoot.ImageIndex = 0;

            NodeRoot.SelectedImageIndex = NodeRoot.ImageIndex;

            treeViewCADVersions.Nodes.Add(NodeRoot);

            // The Autodesk group exists only when at least one product was found; the same holds
            // for the Bricscad group below.
            if (m_AcadVersions.Count > 0)
            {
                var NodeAutoCAD = new TreeNode();

                NodeAutoCAD.Text = "Autodesk     ";

                NodeAutoCAD.Tag = "ACAD_XX";

                NodeAutoCAD.NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Bold);

                NodeAutoCAD.ImageIndex = 1;

                NodeAutoCAD.SelectedImageIndex = NodeAutoCAD.ImageIndex;

                NodeRoot.Nodes.Add(NodeAutoCAD);

                var Version = string.Empty;

                var NodeACADVersion = new TreeNode();

                var Counter2 = 0;

                foreach (var ProductNode in m_AcadVersions)
                {
                    // A new version node is made only when the version differs from the previous
                    // entry, so entries of one version that are not adjacent get separate nodes.
                    if (Version != ProductNode[3])
                    {
                        Version = ProductNode[3];

                        NodeACADVersion = new TreeNode();

                        NodeACADVersion.Text = Version;

                        NodeACADVersion.Name = Version;

                        NodeACADVersion.Tag = "ACAD_" + Version + "_XX";

                        NodeACADVersion.ImageIndex = 99;

                        NodeACADVersion.SelectedImageIndex = NodeACADVersion.ImageIndex;

                        NodeACADVersion.NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Bold);

                        NodeAutoCAD.Nodes.Add(NodeACADVersion);
                    }

                    var NodeProduct = new TreeNode();

                    NodeProduct.Text = ProductNode[0];

                    NodeProduct.Name = ProductNode[0];

                    // Counter2 restarts for each platform, so tag "3" means index 3 of
                    // m_AcadVersions here and index 3 of m_BricscadVersions below.
                    NodeProduct.Tag = Convert.ToString(Counter2++);

                    NodeProduct.ImageKey = ProductNode[0];

                    NodeProduct.SelectedImageKey = NodeProduct.ImageKey;

                    // Counter counts products of both platforms. With exactly one product, that
                    // product is selected and checkBoxStandard is ticked at the end.
                    Counter++;

                    SingleNodeVersion = NodeProduct;

                    NodeACADVersion.Nodes.Add(NodeProduct);
                }    
            }

            if (m_BricscadVersions.Count > 0)
            {
                var NodeBricscad = new TreeNode();

                NodeBricscad.Text = "Bricsys     ";

                NodeBricscad.Tag = "BRICSCAD_XX";
                
                NodeBricscad.NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Bold);

                NodeBricscad.ImageIndex = 2;

                NodeBricscad.SelectedImageIndex = NodeBricscad.ImageIndex;

                NodeRoot.Nodes.Add(NodeBricscad);

                var Version = string.Empty;

                var NodeBricscadYear = new TreeNode();

                var Counter2 = 0;

                foreach (var ProductNode in m_BricscadVersions)
                {
                    if (Version != ProductNode[3])
                    {
                        Version = ProductNode[3];

                        // Unlike the Autodesk branch, an existing version node is reused. It is
                        // found under the name "BRICSCAD_" + version, which the second Name
                        // assignment below sets.
                        if (NodeBricscad.Nodes.Find("BRICSCAD_" + Version, true).Length > 0)
                        {
                            NodeBricscadYear = NodeBricscad.Nodes.Find("BRICSCAD_" + Version, true)[0];
                        }
                        else
                        {
                            NodeBricscadYear = new TreeNode();

                            NodeBricscadYear.Text = Version;

                            NodeBricscadYear.Name = Version;

                            NodeBricscadYear.Tag = "BRICSCAD_" + Version + "_XX";

                            NodeBricscadYear.Name = "BRICSCAD_" + Version;

                            NodeBricscadYear.ImageIndex = 99;

                            NodeBricscadYear.SelectedImageIndex = NodeBricscadYear.ImageIndex;

                            NodeBricscadYear.NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Bold);

                            NodeBricscad.Nodes.Add(NodeBricscadYear);
                        }
                    }

                    var NodeProduct = new TreeNode();

                    // Text and Name combine the product name, the FullVersion value and the
                    // release; GetCADExeName matches against the same string.
                    NodeProduct.Text = ProductNode[0] + " " + ProductNode[2] + " " + ProductNode[4];

                    NodeProduct.Name = ProductNode[0] + " " + ProductNode[2] + " " + ProductNode[4];

                    NodeProduct.Tag = Convert.ToString(Counter2++);

                    NodeProduct.ImageKey = ProductNode[0];

                    NodeProduct.SelectedImageKey = NodeProduct.ImageKey;

                    Counter++;

                    SingleNodeVersion = NodeProduct;


                    NodeBricscadYear.Nodes.Add(NodeProduct);
                }
            }

            // Marks and selects the product stored in CAD/PRODUCT before the tree is expanded.
            RefreshManagerNode();

            treeViewCADVersions.ExpandAll();

            // Runs after RefreshManagerNode, so a single product is selected even if another node
            // was marked.
            if ((Counter == 1) && (SingleNodeVersion != null))
            {
                treeViewCADVersions.SelectedNode = SingleNodeVersion;

                checkBoxStandard.Checked = true;
            }
        }

        /// <summary>
        /// Recursively gives every descendant the given check state. Setting Checked raises
        /// AfterCheck for the child, which recurses again; the inequality test keeps the repeated
        /// pass from setting values again.
        /// </summary>
        private void SetChildrenChecked(TreeNode treeNode, bool checkedState)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.Checked != checkedState)
                {
                    node.Checked = checkedState;
                }

                SetChildrenChecked(node, node.Checked);
            }
        }

        /// <summary>
        /// Cascades a check-box change from a node to its whole subtree.
        /// </summary>
        private void treeViewCADVersions_AfterCheck(object sender, TreeViewEventArgs e)
        {
            SetChildrenChecked(e.Node, e.Node.Checked);
        }

        /// <summary>
        /// For group nodes, hides the configuration controls. For a product node, it looks up the
        /// product list by tag, shows its icon and name, and fills the source profiles. If no
        /// profile is found, it offers to start the CAD program and then selects the root node.
        /// </summary>
        private void treeViewCADVersions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var Version = treeViewCADVersions.SelectedNode;

            var Tag = (string) Version.Tag;

            // The root, platform and version nodes all carry tags containing "_XX".
            if (Tag.ToUpper().Contains("_XX"))
            {
                SetCADImage("");

                CheckControls(false);

                // Set after CheckControls(false), which writes a different prompt into the same
                // label.
                labelCADVersion.Text = @"bitte wählen Sie eine CAD-Plattform für die Konfiguration aus";
            }
            else
            {
                // Product nodes sit three levels deep, so Parent.Parent is the platform node. Its
                // text, trimmed and uppercased, is AUTODESK or BRICSYS.
                if (Version.Parent.Parent != null)
                {
                    var CADList = new List<string>();

                    var CADPlatform = Version.Parent.Parent.Text.TrimEnd().ToUpper();

                    if (CADPlatform.Contains("AUTODESK"))
                    {
                        CADList = m_AcadVersions[Convert.ToInt32((string) Version.Tag)];

                        // The start-tab option is offered only for Autodesk products; Save writes
                        // it only into AutoCAD profiles.
                        checkBoxStartTab.Visible = true;
                    }

                    if (CADPlatform.Contains("BRICSYS"))
                    {
                        CADList = m_BricscadVersions[Convert.ToInt32((string) Version.Tag)];

                        checkBoxStartTab.Visible = false;
                    }

                    var IconFile = CADList[6];

                    SetCADImage(IconFile);

                    CheckControls(true);

                    // Removes the "* " marker that RefreshManagerNode adds to the node text.
                    labelCADVersion.Text = Version.Text.Replace("*", "").TrimStart();

                    // Index 5 is the release subkey name and index 7 the product subkey name;
                    // together they locate the per-user Profiles key.
                    FillProfiles(CADPlatform, CADList[5], CADList[7]);

                    if (listViewExistingProfiles.Items.Count == 0)
                    {
                        var CADExeName = GetCADExeName(CADPlatform);

                        var Message = @"Ich habe kein CAD-Benutzerprofil gefunden, das als Quellprofil verwendet werden kann." + "\r\n" + 
                                      @"Bitte starten Sie erst " + Version.Text.Replace("*", "").TrimStart() + @" und legen Sie dort ein Benutzerprofil an." + "\r\n" +
                                      @"Soll ich das Programm jetzt starten?";

                        const string Caption = @"Benutzerprofile";

                        if (MessageBox.Show(Message, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            // Nothing is started when the executable is missing, including when
                            // GetCADExeName found no match and returned an empty path.
                            if(File.Exists(CADExeName))
                            {
                                var p = new Process();

                                p.StartInfo.FileName = CADExeName;

                                p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

                                p.Start();
                            }
                        }

                        // Selecting the root runs this handler again, which hides the
                        // configuration controls.
                        treeViewCADVersions.SelectedNode = treeViewCADVersions.Nodes[0];
                    }
                }
            }
        }

        /// <summary>
        /// Shows the product icon at the configuration panel's top, or the built-in image when the
        /// file is missing or yields no icon.
        /// </summary>
        private void SetCADImage(string ImageFile)
        {
            if (File.Exists(ImageFile))
            {
                pictureBoxCADIcon.Image = GetIconFromFile(ImageFile)?.ToBitmap() ?? Properties.Resources.sc18_48x48;
            }
            else
            {
                pictureBoxCADIcon.Image = Properties.Resources.sc18_48x48;
            }
        }

        /// <summary>
        /// Loads .ico files directly and takes the associated icon of .exe files; extensions are
        /// compared case-insensitively.
        /// </summary>
        private System.Drawing.Icon GetIconFromFile(string ImageFile)
        {
            System.Drawing.Icon ReturnIcon = default(System.Drawing.Icon);

            if (File.Exists(ImageFile) && ImageFile.ToUpper().EndsWith(".ICO"))
            {
                ReturnIcon = new System.Drawing.Icon(ImageFile);
            }

            if (File.Exists(ImageFile) && ImageFile.ToUpper().EndsWith(".EXE"))
            {
                ReturnIcon = System.Drawing.Icon.ExtractAssociatedIcon(ImageFile);
            }

            return ReturnIcon;
        }

        /// <summary>
        /// Shows or hides the configuration controls together. Showing them re-evaluates Save;
        /// hiding them disables Save and resets the platform label.
        /// </summary>
        private void CheckControls(bool Show)
        {
            textBoxSCProfil.Visible = Show;

            listViewExistingProfiles.Visible = Show;

            labelSCProfile.Visible = Show;

            labelTemplate.Visible = Show;

            textBoxTemplate.Visible = Show;

            buttonTemplate.Visible = Show;

            groupBoxPlotstyle.Visible = Show;

            buttonConfig.Visible = Show;

            checkBoxDesktop.Visible = Show;

            checkBoxStandard.Visible = Show;

            if(Show)
            {
                ChkButtonConfig();
            }
            else
            {
                buttonConfig.Enabled = false;

                labelCADVersion.Text = @"bitte wählen Sie eine CAD-Plattform aus";
            }
        }

        /// <summary>
        /// Lists the profile subkeys of the selected product from HKCU. For Bricscad it keeps only
        /// profiles with a non-empty SRCHPATH, and it preselects a source profile unless the
        /// SelraTix profile already exists.
        /// </summary>
        private void FillProfiles(string Platform, string Release, string Version)
        {
            string[] ListOfProfiles;
            
            var ProfileKey = string.Empty;
            
            if(Platform == "AUTODESK")
            {
                ProfileKey = SCStd.GetUserSettingAsString("CAD", "ACADREGISTRYKEY");
            }

            if (Platform == "BRICSYS")
            {
                ProfileKey = SCStd.GetUserSettingAsString("CAD", "BRICSCADREGISTRYKEY");
            }

            // Path example: ProfileKey "Software\V\P", release "R1" and product "K1" give
            // HKCU\Software\V\P\R1\K1\Profiles. When that key is missing, the list stays empty.
            var KeyUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path.Combine(ProfileKey, Release, Version, "Profiles"));

            listViewExistingProfiles.Items.Clear();

            // Runs while the list is empty, so Save stays disabled until an item is selected and
            // SelectedIndexChanged calls ChkButtonConfig again.
            ChkButtonConfig();
            
            if (KeyUser != null)
            {
                ListOfProfiles = KeyUser.GetSubKeyNames();

                foreach (var Profile in ListOfProfiles)
                {
                    var ListItem = new ListViewItem();

                    ListItem.Text = Profile;

                    // Tag is the full key path, including the HKEY_CURRENT_USER prefix, ending in
                    // the profile name. buttonConfig_Click cuts off both ends to get the Profiles
                    // key path.
                    ListItem.Tag = KeyUser.Name + "\\" + Profile;
                    
                    var IsValid = true;

                    // A Bricscad profile without a Config key, or with an empty or missing
                    // SRCHPATH, is left out; so is one whose key cannot be read.
                    if(Platform == "BRICSYS")
                    {
                        try
                        {
                            var KeyProfile = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path.Combine(ProfileKey, Release, Version, "Profiles", Profile, "Config"), false);

                            if (KeyProfile != null)
                            {
                                var SrchPath = (string)KeyProfile.GetValue("SRCHPATH");

                                IsValid = (SrchPath != null) && (SrchPath.Length > 0);
                            }
                            else
                            {
                                IsValid = false;
                            }
                        }
                        catch
                        {
                            IsValid = false;
                        }
                    }

                    if (IsValid)
                    {
                        listViewExistingProfiles.Items.Add(ListItem);
                    }
                }

                // Checked against all subkey names, including Bricscad profiles filtered out above
                // and ignoring case. When no such name exists, the configured base profile is
                // selected, or the first listed profile when the base profile is not listed.
                if (!ListOfProfiles.Contains(textBoxSCProfil.Text, StringComparer.OrdinalIgnoreCase))
                {
                    string DefaultProfile;

                    if (Platform == "AUTODESK")
                    {
                        DefaultProfile = "ACADBASEPROFILE";
                    }
                    else
                    {
                        DefaultProfile = "BRICSCADBASEPROFILE";
                    }

                    var DefaultBaseProfile = SCStandard.SCStd.GetUserSettingAsString("CAD", DefaultProfile);

                    var SelectItem = listViewExistingProfiles.FindItemWithText(DefaultBaseProfile);

                    if (SelectItem != null)
                    {
                        SelectItem.Selected = true;
                    }
                    else
                    {
                        if (listViewExistingProfiles.Items.Count > 0)
                        {
                            listViewExistingProfiles.Items[0].Selected = true;
                        }
                    }
                }

                KeyUser.Close();
            }
        } 

        private void listBoxExistingProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChkButtonConfig();
        }

        private void listViewExistingProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChkButtonConfig();
        }
        
        /// <summary>
        /// Save is enabled only when a source profile is selected, the profile name and template
        /// are non-empty, and a fixed plot style directory, if chosen, is non-empty. The two-part
        /// condition reduces to "not (fixed and empty)".
        /// </summary>
        private void ChkButtonConfig()
        {
            if ((listViewExistingProfiles.SelectedItems.Count > 0) && (textBoxSCProfil.Text.Length > 0) && (textBoxTemplate.Text.Length > 0) &&
                (!(radioButtonFixedDirectory.Checked && (textBoxPlotstyle.Text.Length <= 0)) ||
                 (!radioButtonFixedDirectory.Checked))) 
            {
                buttonConfig.Enabled = true;
            }
            else
            {
                buttonConfig.Enabled = false;
            }
        }

        /// <summary>
        /// Cancelling leaves the text unchanged. A new choice raises TextChanged, which enables
        /// Save.
        /// </summary>
        private void buttonTemplate_Click(object sender, EventArgs e)
        {
            var strTemplate = string.Empty;

            var TemplateDialog = new OpenFileDialog();

            TemplateDialog.Filter = @"Zeichnungsvorlagendateien (*.dwt)|*.dwt";

            if(textBoxTemplate.Text.Length > 0) TemplateDialog.FileName = textBoxTemplate.Text;

            if (TemplateDialog.ShowDialog() == DialogResult.OK)
            {
                strTemplate = TemplateDialog.FileName;
                
                textBoxTemplate.Text = strTemplate;
            }
        }
        
        /// <summary>
        /// Adds six entries named by the PROJEKTMAPPE_NAMEN settings "01" to "06"; InitValues and
        /// Save use their indexes 0 to 5.
        /// </summary>
        private void CreateComboboxItems()
        {
            for (var Counter = 0; Counter < 6; Counter++)
            {
                comboBoxPlotstyle.Items.Add(SCStandard.SCStd.GetUserSettingAsString("PROJEKTMAPPE_NAMEN", Convert.ToString(Counter + 1).PadLeft(2, '0')));
            }
        }

        /// <summary>
        /// Shared by all three radio buttons. The sender's tag ("0", "1" or "2") is copied to the
        /// group box for buttonConfig_Click to store as PLOTSTYLEDIRECTORY.
        /// </summary>
        private void radioButtonDirectory_CheckedChanged(object sender, EventArgs e)
        {
            CheckPlotStyleControls();

            buttonConfig.Enabled = true;

            groupBoxPlotstyle.Tag = ((RadioButton) sender).Tag;
        }

        /// <summary>
        /// Only the fixed option enables the path box and browse button, and only the project
        /// option enables the combo box.
        /// </summary>
        private void CheckPlotStyleControls()
        {
            textBoxPlotstyle.Enabled = radioButtonFixedDirectory.Checked;

            buttonPlotstyle.Enabled = radioButtonFixedDirectory.Checked;
            
            comboBoxPlotstyle.Enabled = radioButtonProjectDirectory.Checked;
        }

        /// <summary>
        /// Adds one column sized to the list width minus 45 pixels and switches to details view.
        /// </summary>
        private void InitListViewProfiles()
        {
            var ColumnHeader1 = new ColumnHeader();

            ColumnHeader1.Text = @"Quellprofil";

            ColumnHeader1.Width = listViewExistingProfiles.Width - 45;

            ColumnHeader1.TextAlign = HorizontalAlignment.Left;

            listViewExistingProfiles.Columns.Add(ColumnHeader1);

            listViewExistingProfiles.View = View.Details;
        }

        /// <summary>
        /// Loads stored values with defaults: the template under the data directory's USR folder,
        /// and the profile name "SelraTix" followed by the version.
        /// </summary>
        private void InitValues()
        {
            var TemplateFile = SCStd.GetUserSettingAsString("CAD", "TEMPLATE");

            if (TemplateFile.Length == 0)
            {
                TemplateFile = Path.Combine(SCStd.GetDataDir(), "USR", "SelraTix.DWT"); 
            }

            textBoxTemplate.Text = TemplateFile;

            var SelraTixProfile = SCStd.GetUserSettingAsString("CAD", "CADUSERPROFILE");
            
            if (SelraTixProfile.Length == 0)
            {
                SelraTixProfile = "SelraTix" + SCStd.GetUserSettingAsString("ALLGEMEIN", "VERSION");
            }

            textBoxSCProfil.Text = SelraTixProfile;

            var PlotDirectoryType = SCStd.GetUserSettingAsInt("CAD", "PLOTSTYLEDIRECTORY");

            // Case values match the radio button tags; unknown values fall back to the SelraTix
            // directory.
            switch (PlotDirectoryType)
            {
                case 0:
                    radioButtonSelraTixDirectory.Checked = true;
                    break;

                case 1:
                    radioButtonProjectDirectory.Checked = true;
                    break;

                case 2:
                    radioButtonFixedDirectory.Checked = true;
                    break;

                default:
                    radioButtonSelraTixDirectory.Checked = true;
                    break;
            }

            var PlotDirectory = SCStd.GetUserSettingAsInt("CAD", "PLOTSTYLEPROJECTDIRECTORY");

            // The stored value is used directly as an index. It must lie between -1 and 5, or
            // setting SelectedIndex throws ArgumentOutOfRangeException.
            comboBoxPlotstyle.SelectedIndex = PlotDirectory;

            var FixDirectory = SCStd.GetUserSettingAsString("CAD", "PLOTSTYLEFIXEDDIRECTORY");

            textBoxPlotstyle.Text = FixDirectory;
        }

        /// <summary>
        /// Stores the form values as CAD settings. With a source profile selected, it copies that
        /// profile under the SelraTix name and adjusts its AutoCAD or Bricscad values. With
        /// checkBoxStandard checked, it records the product as the manager's platform. It then
        /// stores the start command and can create a desktop shortcut.
        /// </summary>
        private void buttonConfig_Click(object sender, EventArgs e)
        {
            SCStd.SetUserSetting("CAD", "PLOTSTYLEFIXEDDIRECTORY", textBoxPlotstyle.Text);

            SCStd.SetUserSetting("CAD", "PLOTSTYLEPROJECTDIRECTORY", comboBoxPlotstyle.SelectedIndex);

            SCStd.SetUserSetting("CAD", "TEMPLATE", textBoxTemplate.Text);

            SCStd.SetUserSetting("CAD", "CADUSERPROFILE", textBoxSCProfil.Text);
            
            // Tag holds the selected radio button's tag, copied by
            // radioButtonDirectory_CheckedChanged.
            SCStd.SetUserSetting("CAD", "PLOTSTYLEDIRECTORY", (string) groupBoxPlotstyle.Tag);



            // The node name is stored as CAD/PRODUCT below; RefreshManagerNode and
            // ResetOldManagerNode find the node again by this name.
            var CADVersion =  treeViewCADVersions.SelectedNode.Name;

            var CADProductList = new List<string>();

            // A product node's parent is its version node, tagged "ACAD_..._XX" or
            // "BRICSCAD_..._XX". "BRICSCAD" does not contain "ACAD", so at most one branch
            // applies.
            if (((string)treeViewCADVersions.SelectedNode.Parent.Tag).Contains("ACAD"))
            {
                CADProductList = m_AcadVersions[Convert.ToInt32((string)treeViewCADVersions.SelectedNode.Tag)];
            }
            
            if (((string)treeViewCADVersions.SelectedNode.Parent.Tag).Contains("BRICSCAD"))
            {
                CADProductList = m_BricscadVersions[Convert.ToInt32((string)treeViewCADVersions.SelectedNode.Tag)];
            }

            string ProfileKeyName;

            // Without a selection, it uses the list item whose text matches the SelraTix profile
            // name; the copy below still needs a selection.
            if (listViewExistingProfiles.SelectedItems.Count > 0)
            {
                ProfileKeyName = (string) listViewExistingProfiles.SelectedItems[0].Tag;
            }
            else
            {
                var SelectedItem = listViewExistingProfiles.FindItemWithText(textBoxSCProfil.Text);

                if (SelectedItem != null)
                {
                    ProfileKeyName = (string) SelectedItem.Tag;
                }
                else
                {
                   ProfileKeyName = "";                           
                }
            }

            var ProfileRegEntry = string.Empty;

            // Example: "HKEY_CURRENT_USER\Software\V\Profiles\Base" gives "Software\V\Profiles",
            // the Profiles key relative to HKCU that holds both the source profile and the new
            // profile.
            if (ProfileKeyName.Contains(@"\"))
            {
                ProfileRegEntry = ProfileKeyName.Substring(ProfileKeyName.IndexOf(@"\") + 1);
                ProfileRegEntry = ProfileRegEntry.Substring(0, ProfileRegEntry.LastIndexOf(@"\"));
            }

            var RegUtilities = new RegistryUtilities();

            // Copying happens only with a selected source profile. Without one, the CAD settings
            // and shortcut below are still written.
            if (listViewExistingProfiles.SelectedItems.Count > 0)
            {
                var NewProfileItem = listViewExistingProfiles.FindItemWithText(textBoxSCProfil.Text);

                // Asks before replacing an existing profile of the same name. On No, the copy
                // below still runs onto the existing key.
                if (NewProfileItem != null)
                {
                    const string MessageBoxText = @"Das Benutzerprofil " + "<name>" + @" ist bereits vorhanden!" + "\r\n" + "Soll ich das Profil neu schreiben?";

                    const string caption = @"SelraTix-Benutzerprofil";

                    if (System.Windows.Forms.MessageBox.Show(MessageBoxText.Replace("<name>", textBoxSCProfil.Text), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        var KeyDelete = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProfileRegEntry, true);

                        if (KeyDelete != null)
                        {
                            KeyDelete.DeleteSubKeyTree(textBoxSCProfil.Text, false);
                        }

                        KeyDelete.Close();
                    }
                }

                // The source profile name is the last segment of the tag.
                var ProfileName = ProfileKeyName.Substring(ProfileKeyName.LastIndexOf(@"\") + 1);

                var KeyUser2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProfileRegEntry, true);

                if (KeyUser2 != null)
                {
                    RegUtilities.CopyKey(KeyUser2, ProfileName, textBoxSCProfil.Text);

                    KeyUser2.Close();
                }

                var DataDir = SCStd.GetDataDir();

                var ProgramDir = SCStd.GetProgramDir();

                // The branch is chosen by the registry path of the source profile, not by the tree
                // node. A path containing AUTOCAD gets the AutoCAD values and one containing
                // BRICSCAD the Bricscad values.
                if (ProfileKeyName.ToUpper().Contains("AUTOCAD"))
                {
                    KeyUser2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProfileRegEntry + @"\" + textBoxSCProfil.Text + @"\General", true);

                    if (KeyUser2 != null)
                    {
                        var SupportPath = (string) KeyUser2.GetValue("ACAD");

                        // Entries containing SELRATIX are removed before the add-on path is
                        // prepended. Saving the same profile again therefore does not stack
                        // duplicate add-on entries.
                        SupportPath = RemoveSelraTixFromSupportPath(SupportPath);

                        SupportPath = SCStd.GetSelraTixSupportPath() + SupportPath;

                        KeyUser2.SetValue("ACAD", SupportPath, Microsoft.Win32.RegistryValueKind.String);

                        // The template is written as an expandable string, so environment
                        // variables in it stay unexpanded in the registry.
                        KeyUser2.SetValue("QNEWTEMPLATE", textBoxTemplate.Text, Microsoft.Win32.RegistryValueKind.ExpandString);

                        // TEMPLATEPATH is written only when the template path contains a separator
                        // after its first character.
                        if (textBoxTemplate.Text.LastIndexOf(Path.DirectorySeparatorChar) > 0)
                        {
                            KeyUser2.SetValue("TEMPLATEPATH", Path.GetDirectoryName(textBoxTemplate.Text), Microsoft.Win32.RegistryValueKind.ExpandString);
                        }

                        // The project-directory option leaves this empty, so no plot style path is
                        // written and the value copied from the source profile stays.
                        var PlotStyleDirectory = string.Empty;

                        if (radioButtonFixedDirectory.Checked)
                        {
                            PlotStyleDirectory = textBoxPlotstyle.Text;
                        }

                        if (radioButtonSelraTixDirectory.Checked)
                        {
                            PlotStyleDirectory = Path.Combine(DataDir, "USR");
                        }

                        if (PlotStyleDirectory.Length > 0)
                        {
                            KeyUser2.SetValue("PRINTERSTYLESHEETDIR", PlotStyleDirectory, Microsoft.Win32.RegistryValueKind.String);
                        }

                        KeyUser2.Close();
                    }

                    KeyUser2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProfileRegEntry + @"\" + textBoxSCProfil.Text + @"\Variables", true);

                    if (KeyUser2 != null)
                    {
                        var TrustedPath = (string) KeyUser2.GetValue("TRUSTEDPATHS");

                        // A lone ";" counts as empty, so the result does not end in ";;".
                        if (TrustedPath == ";")
                        {
                            TrustedPath = string.Empty;
                        }

                        // The data and program directories, each passed through MakeCompletePath
                        // and followed by "..." and ";", are put in front of the existing trusted
                        // paths.
                        TrustedPath = SCStd.MakeCompletePath(DataDir) + "...;" + SCStd.MakeCompletePath(ProgramDir) + "...;" + TrustedPath;

                        KeyUser2.SetValue("TRUSTEDPATHS", TrustedPath);

                        // A checked start-tab option writes "0", an unchecked one "1".
                        KeyUser2.SetValue("STARTMODE", checkBoxStartTab.Checked ? "0" : "1");

                        KeyUser2.Close();
                    }
                }

                if (ProfileKeyName.ToUpper().Contains("BRICSCAD"))
                {
                    KeyUser2 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProfileRegEntry + @"\" + textBoxSCProfil.Text + @"\Config", true);

                    if (KeyUser2 != null)
                    {
                        // The SelraTix support path is prepended to the copied SRCHPATH. A missing
                        // value gives just the support path, since concatenating null adds
                        // nothing.
                        var SrchPath = (string) KeyUser2.GetValue("SRCHPATH");

                        SrchPath = SCStd.GetSelraTixSupportPath() + SrchPath;

                        KeyUser2.SetValue("SRCHPATH", SrchPath, Microsoft.Win32.RegistryValueKind.String);

                        KeyUser2.SetValue("TEMPLATEPATH", Path.GetDirectoryName(textBoxTemplate.Text), Microsoft.Win32.RegistryValueKind.String);

                        KeyUser2.SetValue("BASEFILE", Path.GetFileName(textBoxTemplate.Text), Microsoft.Win32.RegistryValueKind.String);

                        // Both DWORD values are set to 0 on every save.
                        KeyUser2.SetValue("GETSTARTED", 0, Microsoft.Win32.RegistryValueKind.DWord);

                        KeyUser2.SetValue("STARTUP", 0, Microsoft.Win32.RegistryValueKind.DWord);

                        var PlotStyleDirectory = string.Empty;

                        if (radioButtonFixedDirectory.Checked)
                        {
                            PlotStyleDirectory = textBoxPlotstyle.Text;
                        }

                        if (radioButtonSelraTixDirectory.Checked)
                        {
                            PlotStyleDirectory = Path.Combine(SCStd.GetDataDir(), "USR");
                        }

                        if (PlotStyleDirectory.Length > 0)
                        {
                            KeyUser2.SetValue("PLOTSTYLEPATH", PlotStyleDirectory, Microsoft.Win32.RegistryValueKind.String);
                        }
                        
                        KeyUser2.Close();
                    }
                }
            }
            
            // Only this branch records the product as the manager's platform, which
            // ChkCADVersion4SCManager later checks through PLATFORMNAME.
            if (checkBoxStandard.Checked)
            {
                var oldCADProduct = SCStd.GetUserSettingAsString("CAD", "PRODUCT");

                // Clears the marker on the previously used product's node before the new PRODUCT
                // is stored and marked, so only one node carries the "* " mark.
                ResetOldManagerNode(oldCADProduct);

                SCStd.SetUserSetting("CAD", "PRODUCT", CADVersion);

                SCStd.SetUserSetting("CAD", "PROFILE_REGISTRYKEY", ProfileRegEntry);

                // Indexes follow the list layout. For Bricscad entries, RELEASE receives the
                // FullVersion value and LANGUAGE the two-character release.
                SCStd.SetUserSetting("CAD", "PLATFORMNAME", CADProductList[0]);

                SCStd.SetUserSetting("CAD", "LOCATION", CADProductList[1]);

                SCStd.SetUserSetting("CAD", "RELEASE", CADProductList[2]);

                SCStd.SetUserSetting("CAD", "VERSION", CADProductList[3]);

                SCStd.SetUserSetting("CAD", "LANGUAGE", CADProductList[4]);

                SCStd.SetUserSetting("CAD", "REGKEY", CADProductList[5]);

                SCStd.SetUserSetting("CAD", "ICON", CADProductList[6]);

                SCStd.SetUserSetting("CAD", "PRODUCTKEY", CADProductList[7]);
            
                RefreshManagerNode();
            }

            var Version = SCStd.GetUserSettingAsString("ALLGEMEIN", "VERSION");

            // The shortcut is named "SelraTix<version> auf Basis von <platform name>". For
            // Bricscad, " <version>" is added below, then ".lnk".
            var FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SelraTix" + Version + " auf Basis von " + CADProductList[0]);

            var Name = "SelraTix " + Version;

            var FilePath = CADProductList[1];

            var Working = CADProductList[1];

            var Icon = CADProductList[6];

            var StartParam = string.Empty;

            // The text is not trimmed here, but Contains still matches the padded "AUTODESK     "
            // text.
            var CADPlatform = treeViewCADVersions.SelectedNode.Parent.Parent.Text.ToUpper();

            var WorkingExtension = "";

            if(CADPlatform.Contains("AUTODESK"))
            {
                FilePath = Path.Combine(FilePath, @"acad.exe");

                // The CADSTART setting named by the first nine characters of the product key
                // supplies the start parameters, followed by a space.
                StartParam = SCStd.GetUserSettingAsString("CADSTART", CADProductList[7].Substring(0, 9)) + " ";
                
                WorkingExtension += SCStd.GetUserSettingAsString("CADSTART", "ACADWORKINGDIREXTENSION");
            }

            if (CADPlatform.Contains("BRICSYS"))
            {
                FileName = FileName + @" " + CADProductList[3];
                
                FilePath = Path.Combine(FilePath, @"bricscad.exe");

                // For Bricscad the CADSTART name is the product name "Bricscad" followed by the
                // three-character version.
                StartParam = SCStd.GetUserSettingAsString("CADSTART", CADProductList[0] + CADProductList[3]) + " ";

                WorkingExtension += SCStd.GetUserSettingAsString("CADSTART", "BRICSCADWORKINGDIREXTENSION");
            }

            FileName += @".lnk";

            // Placeholders in the stored start parameters are replaced with the profile name and
            // the install folder.
            StartParam = StartParam.Replace("<profilname>", textBoxSCProfil.Text);

            StartParam = StartParam.Replace("<productlocation>", CADProductList[1]);

            // The program path and parameters are stored even when no shortcut is created.
            SCStd.SetUserSetting("CAD", "PROGRAMMSTART", FilePath);

            SCStd.SetUserSetting("CAD", "STARTPARAMETER", StartParam);

            var CADProgramPath = Path.GetDirectoryName(CADProductList[1]);

            if (checkBoxDesktop.Checked)
            {
                // The working directory of the shortcut is the install folder joined with the
                // platform's WORKINGDIREXTENSION setting.
                HPClasses.HPGeneral.CreateShortCut(FileName, FilePath, StartParam, Name, Path.Combine(Working, WorkingExtension), Icon);
            }
            
            // Stays disabled until a control change enables it again.
            buttonConfig.Enabled = false;
        }

        private void textBoxSCProfil_TextChanged(object sender, EventArgs e)
        {
            ChkButtonConfig();
        }
        
        /// <summary>
        /// Enables Save directly, without the checks in ChkButtonConfig.
        /// </summary>
        private void textBoxTemplate_TextChanged(object sender, EventArgs e)
        {
            buttonConfig.Enabled = true;
        }

        private void textBoxPlotstyle_TextChanged(object sender, EventArgs e)
        {
            ChkButtonConfig();
        }
        
        /// <summary>
        /// Sets the help file only when the HILFEDATEI setting, resolved under the program
        /// directory, names an existing file.
        /// </summary>
        private void InitHelp()
        {
            var HelpFile = SCStd.GetUserSettingAsString("ALLGEMEIN", "HILFEDATEI");
            
            HelpFile = Path.Combine(SCStd.GetPRGDir(), HelpFile);

            if (System.IO.File.Exists(HelpFile))
            {
                helpProvider.HelpNamespace = HelpFile;
            }
        }

        /// <summary>
        /// Drops every entry containing SELRATIX, ignoring case, and rebuilds with ";" after each
        /// item. For example, "C:\a;D:\SelraTix\s;C:\b" gives "C:\a;C:\b;". A null input throws.
        /// </summary>
        private string RemoveSelraTixFromSupportPath(string OldSupportPath)
        {
            var SelraTixPath = string.Empty;
            
            var SourcePath = OldSupportPath.Split(';');

            foreach (var PathItem in SourcePath)
            {
                if (!PathItem.ToUpper().Contains("SELRATIX"))
                {
                    SelraTixPath = SelraTixPath + PathItem + ";";
                }
            }

            // Collapses the doubles left by empty items; for example "C:\a;" splits into "C:\a"
            // and "", giving "C:\a;;", which becomes "C:\a;".
            SelraTixPath = SelraTixPath.Replace(";;", ";");

            return SelraTixPath;
        }

        private void buttonPlotstyle_Click(object sender, EventArgs e)
        {
            var Folderdialog = new FolderBrowserDialog();

            Folderdialog.Description = @"Verzeichnis für Plotstiltabellen";

            // The dialog starts in the current fixed path, or in the data directory when the box
            // is empty.
            if(textBoxPlotstyle.Text.Length > 0) Folderdialog.SelectedPath = textBoxPlotstyle.Text; else Folderdialog.SelectedPath = m_DataDir;

            var Result = Folderdialog.ShowDialog(this);
            
            if(Result == DialogResult.OK) textBoxPlotstyle.Text = Folderdialog.SelectedPath;
        }

        /// <summary>
        /// True once a platform name is stored, which this window does only in the checkBoxStandard
        /// branch of Save; the value may also come from an earlier run.
        /// </summary>
        private bool ChkCADVersion4SCManager()
        {
            return SCStd.GetUserSettingAsString("CAD", "PLATFORMNAME").Length > 0;
        }

        /// <summary>
        /// Any change to the desktop option enables Save.
        /// </summary>
        private void checkBoxDesktop_CheckedChanged(object sender, EventArgs e)
        {
            buttonConfig.Enabled = true;
        }

        /// <summary>
        /// Unchecking does not disable Save.
        /// </summary>
        private void checkBoxStandard_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxStandard.Checked) buttonConfig.Enabled = true;
        }

        /// <summary>
        /// Finds the node named by CAD/PRODUCT anywhere in the tree, prefixes its text with "* ",
        /// sets italics and selects it. Only the first match is marked; an empty setting or no
        /// match leaves the tree as it is.
        /// </summary>
        private void RefreshManagerNode()
        {
            var CADProduct = SCStd.GetUserSettingAsString("CAD", "PRODUCT");

            if (CADProduct.Length > 0)
            {
                var FoundKeys = treeViewCADVersions.Nodes.Find(CADProduct, true);

                if (FoundKeys.Length > 0)
                {
                    FoundKeys[0].Text = "* " + FoundKeys[0].Text;
                    
                    FoundKeys[0].NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Italic);

                    treeViewCADVersions.SelectedNode = FoundKeys[0];
                }
            }
        }

        /// <summary>
        /// Undoes RefreshManagerNode's marking for the node with the given name by removing "* "
        /// and restoring the regular font.
        /// </summary>
        private void ResetOldManagerNode(string OldManagerVersion)
        {
            if (OldManagerVersion.Length > 0)
            {
                var FoundKeys = treeViewCADVersions.Nodes.Find(OldManagerVersion, true);

                if (FoundKeys.Length > 0)
                {
                    FoundKeys[0].Text = FoundKeys[0].Text.Replace("* ", "");
                    
                    FoundKeys[0].NodeFont = new Font(treeViewCADVersions.Font, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// Arguments are compared in uppercase. /RESETCAD deletes the CAD settings and /RESETALL
        /// deletes all settings, each together with the SelraTix CAD profile. /SILENT skips the
        /// confirmation. Help is shown otherwise.
        /// </summary>
        private void CheckStartParams(string[] StartParams)
        {
            var bResetCAD = false;

            StartParams = StartParams.Select(s => s.ToUpper()).ToArray();

            var Device = "";

            // Help is shown for any help flag, and also whenever neither reset flag is given, for
            // example for /SILENT alone.
            if (StartParams.Contains("/?") || StartParams.Contains("/HELP") || StartParams.Contains("/HILFE") ||
                (!StartParams.Contains("/RESETCAD") && !StartParams.Contains("/RESETALL")))
            {
                var Text = "Gültige Befehlszeilenparameter sind:\n";

                Text += "/RESETCAD - setzt die CAD-Einstellungen des aktuellen Benutzers zurück\n";

                Text += "/RESETALL - setzt alle Einstellungen des aktuellen Benutzers zurück\n";

                Text += "/SILENT - setzt die Einstellungen ohne Sicherheitsabfrage zurück\n";

                Text += "/?, /HILFE oder /HELP - zeigt diese Hilfe an";

                MessageBox.Show(Text, "Befehlszeilenparameter");
            }
            else
            {
                if (StartParams.Contains("/RESETCAD"))
                {
                    Device = "CAD";

                    bResetCAD = true;
                }

                // Checked after /RESETCAD, so with both flags Device ends as ALL.
                if (StartParams.Contains("/RESETALL"))
                {
                    Device = "ALL";

                    bResetCAD = true;
                }

                var Dialog = true;

                if (!StartParams.Contains("/SILENT"))
                {
                    var strDevice = Device == "ALL" ? " alle " : " die " + Device + "-";

                    Dialog = MessageBox.Show("Soll ich" + strDevice + "Einstellungen für den Benutzer " + SCStd.ShortUserName() + " zurücksetzen?", "Benutzereinstellungen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }

                if (Dialog)
                {
                    // Both reset flags set bResetCAD, so the profile subtree is always deleted
                    // here. This must happen before DeleteUserSettings, because its key path comes
                    // from the settings being deleted.
                    if (bResetCAD)
                    {
                        var strProfil = SCStd.GetUserSettingAsString("CAD", "PROFILE_REGISTRYKEY");

                        var strCADUserProfil = SCStd.GetUserSettingAsString("CAD", "CADUSERPROFILE");

                        // The false argument means a missing key raises no exception.
                        Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(strProfil + @"\" + strCADUserProfil, false);
                    }

                    SCStd.DeleteUserSettings(Device);
                }
            }
        }

        private void SetStatusBarDirectory()
        {
            var ToolStrip = statusStrip.Items["toolStripStatusLabelDirectory"];

            if (ToolStrip != null)
            {
                ToolStrip.Text = m_DataDir != null ? m_DataDir : "";
            }
        }

        /// <summary>
        /// Shows Major.Minor.Build.Revision and an information icon redrawn at the system
        /// small-icon size.
        /// </summary>
        private void SetStatusBarVersion()
        {
            var ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version;

            var ToolStrip = statusStrip.Items["toolStripStatusLabelVersion"];

            if (ToolStrip != null)
            {
                ToolStrip.Text = ApplicationVersion.Major + @"." + ApplicationVersion.Minor + @"." + ApplicationVersion.Build + @"." + ApplicationVersion.Revision;

                var Size = SystemInformation.SmallIconSize;

                var Icon = new Bitmap(Size.Width, Size.Height);

                using (var graphics = Graphics.FromImage(Icon))
                {
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    
                    graphics.DrawImage(SystemIcons.Information.ToBitmap(), new Rectangle(Point.Empty, Size));
                }
                
                var myIcon = System.Drawing.Icon.FromHandle(Icon.GetHicon());

                ToolStrip.Image = Bitmap.FromHicon(myIcon.Handle);
            }
        }

        /// <summary>
        /// Derives the build time from the version: Build counts days from 1 January 2000, and
        /// Revision counts two-second steps from midnight. For example, Revision 21600 adds 43200
        /// seconds, that is 12:00.
        /// </summary>
        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {
            var ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version;

            DateTime BuildDate;

            var Datum = new DateTime(2000, 1, 1);

            Datum = Datum.AddDays(ApplicationVersion.Build);

            BuildDate = Datum.AddSeconds(ApplicationVersion.Revision * 2);

            MessageBox.Show("SelraTix CAD-Plattform-Manager" + "\n" +
                            "Version: " + ApplicationVersion.Major + @"." + ApplicationVersion.Minor + "\n" +
                            "Build: " + ApplicationVersion.Build + "\n" +
                            "Revision: " + ApplicationVersion.Revision + "\n" +
                            "vom " + BuildDate.ToShortDateString() + " " + BuildDate.ToShortTimeString(),
                            @"Systeminformation", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Needs m_DataDir; both calls receive paths under its DBK folder.
        /// </summary>
        private void ChkUserDB()
        {
            var DBK_Dir = Path.Combine(m_DataDir, "DBK");
            
            SelveDor.JALVOVO.ChkDataBase(Path.Combine(DBK_Dir, "SCUsers"));
            
            SelveDor.JALVOVO.ChkTable(Path.Combine(DBK_Dir, "SCSys"), Path.Combine(DBK_Dir, "SCUsers"), "SETTINGS");
        }

        /// <summary>
        /// Builds the executable path from the install folder and the ACADEXENAME or
        /// BRICSCADEXENAME setting for the product whose name matches the selected node. When
        /// several products match, the last one wins; with no match it returns an empty string.
        /// </summary>
        private string GetCADExeName(string Platform)
        {
            var strCADExe = string.Empty;
            
            if (Platform == "AUTODESK")
            {
                foreach (var ProductNode in m_AcadVersions.Where(ProductNode => ProductNode[0] == treeViewCADVersions.SelectedNode.Name))
                {
                    strCADExe = Path.Combine(ProductNode[1], SCStd.GetUserSettingAsString("CAD", "ACADEXENAME"));
                }
            }
            else
            {
                foreach (var ProductNode in m_BricscadVersions.Where(ProductNode => ProductNode[0] + " " + ProductNode[2] + " " + ProductNode[4] == treeViewCADVersions.SelectedNode.Name))
                {
                    strCADExe = Path.Combine(ProductNode[1], SCStd.GetUserSettingAsString("CAD", "BRICSCADEXENAME"));
                }
            }

            return strCADExe;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the event handlers. The radio button tags
        /// "0", "1" and "2" match the PLOTSTYLEDIRECTORY values in InitValues. The status strip
        /// runs right to left, so the version label is shown at its right end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SCCADManager_Mainwindow));
            buttonOK = new Button();
            treeViewCADVersions = new TreeView();
            toolTip1 = new ToolTip(components);
            textBoxSCProfil = new TextBox();
            buttonConfig = new Button();
            textBoxTemplate = new TextBox();
            buttonTemplate = new Button();
            buttonPlotstyle = new Button();
            radioButtonFixedDirectory = new RadioButton();
            radioButtonProjectDirectory = new RadioButton();
            radioButtonSelraTixDirectory = new RadioButton();
            listViewExistingProfiles = new ListView();
            labelCADVersion = new Label();
            pictureBoxCADIcon = new PictureBox();
            labelSCProfile = new Label();
            groupBoxConfig = new GroupBox();
            checkBoxStandard = new CheckBox();
            checkBoxDesktop = new CheckBox();
            groupBoxPlotstyle = new GroupBox();
            textBoxPlotstyle = new TextBox();
            comboBoxPlotstyle = new ComboBox();
            labelTemplate = new Label();
            helpProvider = new HelpProvider();
            statusStrip = new StatusStrip();
            toolStripStatusLabelVersion = new ToolStripStatusLabel();
            toolStripStatusLabelDirectory = new ToolStripStatusLabel();
            checkBoxStartTab = new CheckBox();
            ((System.ComponentModel.ISupportInitialize) pictureBoxCADIcon).BeginInit();
            groupBoxConfig.SuspendLayout();
            groupBoxPlotstyle.SuspendLayout();
            statusStrip.SuspendLayout();
            SuspendLayout();

            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(624, 523);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(94, 24);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "Fertig";
            toolTip1.SetToolTip(buttonOK, "Programm beenden");
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += buttonOK_Click;

            treeViewCADVersions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeViewCADVersions.FullRowSelect = true;
            treeViewCADVersions.HideSelection = false;
            treeViewCADVersions.Location = new Point(12, 22);
            treeViewCADVersions.Name = "treeViewCADVersions";
            treeViewCADVersions.Size = new Size(364, 485);
            treeViewCADVersions.TabIndex = 1;
            toolTip1.SetToolTip(treeViewCADVersions, "Liste der gefundenen und verwendbaren CAD-Plattformen");
            treeViewCADVersions.AfterCheck += treeViewCADVersions_AfterCheck;
            treeViewCADVersions.AfterSelect += treeViewCADVersions_AfterSelect;

            textBoxSCProfil.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBoxSCProfil.Location = new Point(6, 97);
            textBoxSCProfil.Name = "textBoxSCProfil";
            textBoxSCProfil.Size = new Size(300, 20);
            textBoxSCProfil.TabIndex = 2;
            toolTip1.SetToolTip(textBoxSCProfil, "Name des CAD-Benutzerprofils für SelraTix");
            textBoxSCProfil.TextChanged += textBoxSCProfil_TextChanged;

            buttonConfig.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            helpProvider.SetHelpKeyword(buttonConfig, "Hardware");
            helpProvider.SetHelpNavigator(buttonConfig, HelpNavigator.TableOfContents);
            helpProvider.SetHelpString(buttonConfig, "");
            buttonConfig.Location = new Point(505, 523);
            buttonConfig.Name = "buttonConfig";
            helpProvider.SetShowHelp(buttonConfig, true);
            buttonConfig.Size = new Size(102, 24);
            buttonConfig.TabIndex = 8;
            buttonConfig.Text = "&Speichern";
            toolTip1.SetToolTip(buttonConfig, "Konfiguration speichern");
            buttonConfig.UseVisualStyleBackColor = true;
            buttonConfig.Click += buttonConfig_Click;

            textBoxTemplate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            textBoxTemplate.Location = new Point(6, 298);
            textBoxTemplate.Name = "textBoxTemplate";
            textBoxTemplate.Size = new Size(269, 20);
            textBoxTemplate.TabIndex = 5;
            toolTip1.SetToolTip(textBoxTemplate, "Vorlagendatei bei Erzeugung einer neuen Zeichnung");
            textBoxTemplate.TextChanged += textBoxTemplate_TextChanged;

            buttonTemplate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonTemplate.Image = (Image) resources.GetObject("buttonTemplate.Image");
            buttonTemplate.Location = new Point(280, 295);
            buttonTemplate.Name = "buttonTemplate";
            buttonTemplate.Size = new Size(25, 25);
            buttonTemplate.TabIndex = 6;
            buttonTemplate.Text = "...";
            toolTip1.SetToolTip(buttonTemplate, "Vorlagendatei suchen");
            buttonTemplate.UseVisualStyleBackColor = true;
            buttonTemplate.Click += buttonTemplate_Click;

            buttonPlotstyle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonPlotstyle.Image = (Image) resources.GetObject("buttonPlotstyle.Image");
            buttonPlotstyle.Location = new Point(268, 68);
            buttonPlotstyle.Name = "buttonPlotstyle";
            buttonPlotstyle.Size = new Size(25, 25);
            buttonPlotstyle.TabIndex = 5;
            buttonPlotstyle.Text = "...";
            toolTip1.SetToolTip(buttonPlotstyle, "Verzeichnis für Ploststiltabellen wählen");
            buttonPlotstyle.UseVisualStyleBackColor = true;
            buttonPlotstyle.Click += buttonPlotstyle_Click;

            radioButtonFixedDirectory.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioButtonFixedDirectory.AutoSize = true;
            radioButtonFixedDirectory.Location = new Point(6, 71);
            radioButtonFixedDirectory.Name = "radioButtonFixedDirectory";
            radioButtonFixedDirectory.Size = new Size(107, 17);
            radioButtonFixedDirectory.TabIndex = 3;
            radioButtonFixedDirectory.TabStop = true;
            radioButtonFixedDirectory.Tag = "2";
            radioButtonFixedDirectory.Text = "freies Verzeichnis";
            toolTip1.SetToolTip(radioButtonFixedDirectory, "Plotstiltabellen befinden sich in einem bestimmten Verzeichnis");
            radioButtonFixedDirectory.UseVisualStyleBackColor = true;
            radioButtonFixedDirectory.CheckedChanged += radioButtonDirectory_CheckedChanged;

            radioButtonProjectDirectory.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioButtonProjectDirectory.AutoSize = true;
            radioButtonProjectDirectory.Location = new Point(6, 44);
            radioButtonProjectDirectory.Name = "radioButtonProjectDirectory";
            radioButtonProjectDirectory.Size = new Size(111, 17);
            radioButtonProjectDirectory.TabIndex = 1;
            radioButtonProjectDirectory.TabStop = true;
            radioButtonProjectDirectory.Tag = "1";
            radioButtonProjectDirectory.Text = "Projektverzeichnis";
            toolTip1.SetToolTip(radioButtonProjectDirectory, "Plotstiltabellen befinden sich in einem Unterordner des aktiven Projektes");
            radioButtonProjectDirectory.UseVisualStyleBackColor = true;
            radioButtonProjectDirectory.CheckedChanged += radioButtonDirectory_CheckedChanged;

            radioButtonSelraTixDirectory.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioButtonSelraTixDirectory.AutoSize = true;
            radioButtonSelraTixDirectory.Location = new Point(6, 21);
            radioButtonSelraTixDirectory.Name = "radioButtonSelraTixDirectory";
            radioButtonSelraTixDirectory.Size = new Size(129, 17);
            radioButtonSelraTixDirectory.TabIndex = 0;
            radioButtonSelraTixDirectory.TabStop = true;
            radioButtonSelraTixDirectory.Tag = "0";
            radioButtonSelraTixDirectory.Text = "SelraTix-Verzeichnis";
            toolTip1.SetToolTip(radioButtonSelraTixDirectory, "Plotstiltabellen befinden sich im SelraTix-Verzeichnis");
            radioButtonSelraTixDirectory.UseVisualStyleBackColor = true;
            radioButtonSelraTixDirectory.CheckedChanged += radioButtonDirectory_CheckedChanged;

            listViewExistingProfiles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            listViewExistingProfiles.FullRowSelect = true;
            listViewExistingProfiles.GridLines = true;
            listViewExistingProfiles.HideSelection = false;
            listViewExistingProfiles.Location = new Point(5, 118);
            listViewExistingProfiles.MultiSelect = false;
            listViewExistingProfiles.Name = "listViewExistingProfiles";
            listViewExistingProfiles.Size = new Size(300, 117);
            listViewExistingProfiles.TabIndex = 3;
            toolTip1.SetToolTip(listViewExistingProfiles, "vorhandene Benutzerprofile - bitte wählen Sie eines als Quelle aus");
            listViewExistingProfiles.UseCompatibleStateImageBehavior = false;
            listViewExistingProfiles.View = View.Details;
            listViewExistingProfiles.SelectedIndexChanged += listViewExistingProfiles_SelectedIndexChanged;

            labelCADVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelCADVersion.Location = new Point(76, 20);
            labelCADVersion.Name = "labelCADVersion";
            labelCADVersion.Size = new Size(230, 48);
            labelCADVersion.TabIndex = 0;
            labelCADVersion.Text = "bitte wählen Sie eine CAD-Plattform aus";

            pictureBoxCADIcon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxCADIcon.Location = new Point(6, 20);
            pictureBoxCADIcon.Name = "pictureBoxCADIcon";
            pictureBoxCADIcon.Size = new Size(48, 48);
            pictureBoxCADIcon.TabIndex = 2;
            pictureBoxCADIcon.TabStop = false;

            labelSCProfile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelSCProfile.AutoSize = true;
            labelSCProfile.Location = new Point(3, 81);
            labelSCProfile.Name = "labelSCProfile";
            labelSCProfile.Size = new Size(121, 13);
            labelSCProfile.TabIndex = 1;
            labelSCProfile.Text = "SelraTix-Benutzerprofil";

            groupBoxConfig.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            groupBoxConfig.Controls.Add(checkBoxStartTab);
            groupBoxConfig.Controls.Add(checkBoxStandard);
            groupBoxConfig.Controls.Add(checkBoxDesktop);
            groupBoxConfig.Controls.Add(listViewExistingProfiles);
            groupBoxConfig.Controls.Add(groupBoxPlotstyle);
            groupBoxConfig.Controls.Add(buttonTemplate);
            groupBoxConfig.Controls.Add(textBoxTemplate);
            groupBoxConfig.Controls.Add(labelTemplate);
            groupBoxConfig.Controls.Add(pictureBoxCADIcon);
            groupBoxConfig.Controls.Add(labelCADVersion);
            groupBoxConfig.Controls.Add(labelSCProfile);
            groupBoxConfig.Controls.Add(textBoxSCProfil);
            groupBoxConfig.Location = new Point(395, 22);
            groupBoxConfig.Name = "groupBoxConfig";
            groupBoxConfig.Size = new Size(323, 485);
            groupBoxConfig.TabIndex = 2;
            groupBoxConfig.TabStop = false;
            groupBoxConfig.Text = "CAD-Plattform-Konfiguration";

            checkBoxStandard.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            checkBoxStandard.AutoSize = true;
            checkBoxStandard.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            checkBoxStandard.Location = new Point(6, 456);
            checkBoxStandard.Name = "checkBoxStandard";
            checkBoxStandard.Size = new Size(298, 17);
            checkBoxStandard.TabIndex = 9;
            checkBoxStandard.Text = "Diese Version im SelraTix-Manager verwenden";
            checkBoxStandard.UseVisualStyleBackColor = true;
            checkBoxStandard.CheckedChanged += checkBoxStandard_CheckedChanged;

            checkBoxDesktop.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            checkBoxDesktop.AutoSize = true;
            checkBoxDesktop.Location = new Point(6, 431);
            checkBoxDesktop.Name = "checkBoxDesktop";
            checkBoxDesktop.Size = new Size(145, 17);
            checkBoxDesktop.TabIndex = 8;
            checkBoxDesktop.Text = "Desktopsymbol erzeugen";
            checkBoxDesktop.UseVisualStyleBackColor = true;
            checkBoxDesktop.CheckedChanged += checkBoxDesktop_CheckedChanged;

            groupBoxPlotstyle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            groupBoxPlotstyle.Controls.Add(buttonPlotstyle);
            groupBoxPlotstyle.Controls.Add(textBoxPlotstyle);
            groupBoxPlotstyle.Controls.Add(comboBoxPlotstyle);
            groupBoxPlotstyle.Controls.Add(radioButtonFixedDirectory);
            groupBoxPlotstyle.Controls.Add(radioButtonProjectDirectory);
            groupBoxPlotstyle.Controls.Add(radioButtonSelraTixDirectory);
            groupBoxPlotstyle.Location = new Point(6, 324);
            groupBoxPlotstyle.Name = "groupBoxPlotstyle";
            groupBoxPlotstyle.Size = new Size(299, 99);
            groupBoxPlotstyle.TabIndex = 7;
            groupBoxPlotstyle.TabStop = false;
            groupBoxPlotstyle.Text = "Verzeichnis für Plotstiltabellen";

            textBoxPlotstyle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            textBoxPlotstyle.Location = new Point(123, 69);
            textBoxPlotstyle.Name = "textBoxPlotstyle";
            textBoxPlotstyle.Size = new Size(139, 20);
            textBoxPlotstyle.TabIndex = 4;
            textBoxPlotstyle.TextChanged += textBoxPlotstyle_TextChanged;

            comboBoxPlotstyle.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            comboBoxPlotstyle.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPlotstyle.FormattingEnabled = true;
            comboBoxPlotstyle.Location = new Point(123, 42);
            comboBoxPlotstyle.Name = "comboBoxPlotstyle";
            comboBoxPlotstyle.Size = new Size(170, 21);
            comboBoxPlotstyle.TabIndex = 2;

            labelTemplate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelTemplate.AutoSize = true;
            labelTemplate.Location = new Point(3, 278);
            labelTemplate.Name = "labelTemplate";
            labelTemplate.Size = new Size(177, 13);
            labelTemplate.TabIndex = 4;
            labelTemplate.Text = "SelraTix-Zeichnungsvorlagendatei";

            statusStrip.Items.AddRange(new ToolStripItem[] {toolStripStatusLabelVersion, toolStripStatusLabelDirectory});
            statusStrip.Location = new Point(0, 564);
            statusStrip.Name = "statusStrip";
            statusStrip.RightToLeft = RightToLeft.Yes;
            statusStrip.Size = new Size(730, 22);
            statusStrip.TabIndex = 9;
            statusStrip.Text = "statusStrip1";

            toolStripStatusLabelVersion.Name = "toolStripStatusLabelVersion";
            toolStripStatusLabelVersion.Size = new Size(151, 17);
            toolStripStatusLabelVersion.Text = "toolStripStatusLabelVersion";
            toolStripStatusLabelVersion.TextAlign = ContentAlignment.MiddleRight;
            toolStripStatusLabelVersion.TextImageRelation = TextImageRelation.TextBeforeImage;
            toolStripStatusLabelVersion.Click += toolStripStatusLabel1_Click;

            toolStripStatusLabelDirectory.Image = (Image) resources.GetObject("toolStripStatusLabelDirectory.Image");
            toolStripStatusLabelDirectory.Name = "toolStripStatusLabelDirectory";
            toolStripStatusLabelDirectory.Padding = new Padding(20, 0, 0, 0);
            toolStripStatusLabelDirectory.RightToLeft = RightToLeft.No;
            toolStripStatusLabelDirectory.Size = new Size(196, 17);
            toolStripStatusLabelDirectory.Text = "toolStripStatusLabelDirectory";
            toolStripStatusLabelDirectory.TextAlign = ContentAlignment.MiddleLeft;

            checkBoxStartTab.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            checkBoxStartTab.AutoSize = true;
            checkBoxStartTab.Location = new Point(6, 241);
            checkBoxStartTab.Name = "checkBoxStartTab";
            checkBoxStartTab.Size = new Size(185, 17);
            checkBoxStartTab.TabIndex = 10;
            checkBoxStartTab.Text = "Registerkarte \"Start\" deaktivieren";
            toolTip1.SetToolTip(checkBoxStartTab, "Deaktiviert die Registerkarte Start in AutoCAD");
            checkBoxStartTab.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(730, 586);
            Controls.Add(statusStrip);
            Controls.Add(groupBoxConfig);
            Controls.Add(treeViewCADVersions);
            Controls.Add(buttonOK);
            Controls.Add(buttonConfig);
            this.Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
            this.Name = "SCCADManager_Mainwindow";
            this.Text = "SelraTix CAD-Plattform-Manager";
            ((System.ComponentModel.ISupportInitialize) pictureBoxCADIcon).EndInit();
            groupBoxConfig.ResumeLayout(false);
            groupBoxConfig.PerformLayout();
            groupBoxPlotstyle.ResumeLayout(false);
            groupBoxPlotstyle.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
