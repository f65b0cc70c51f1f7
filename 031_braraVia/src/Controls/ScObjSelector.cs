/*
 * Shows a profile drop-down, a tree of SelraTix objects for the chosen profile and a progress
 * label that covers the tree while it loads. Initialize fills the drop-down, stores a code to
 * preselect and selects a profile. Changing the drop-down's selection shows the label and starts
 * an asynchronous tree load. When the tree reports the load finished, the control raises
 * SelectedProfileChanged, tries to select the stored code once, then hides the label. Tree
 * selection and double-clicks are passed on as events that carry the current profile and object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using braraVia.SelraTix;

namespace braraVia.Controls
{
    /// <summary>
    /// Baumansicht zur Auflistung der SelraTix-Objekte eines oder mehrerer Objektprofile
    /// </summary>
    public class ScObjSelector : UserControl
    {
        #region Beschreibung
        /// <summary>
        /// Ruft die Überschrift ab oder weist sie zu
        /// </summary>
        [Category("Darstellung"), Description("Ruft die Überschrift ab oder weist sie zu")]
        public String Caption
        {
            get { return txtProfile.Text; }
            set { txtProfile.Text = value; }
        }
        /// <summary>
        /// Ruft die Baumstruktur ab
        /// </summary>
        [Category("Daten"), Description("Ruft die Baumstruktur ab")]
        public ScCodeTree ScCodeTree { get { return tree; } }

        /// <summary>
        /// Ruft das Steuerelement mit der Liste der Objektprofile ab
        /// </summary>
        [Category("Daten"), Description("Ruft das Steuerelement mit der Liste der Objektprofile ab")]
        public ObjectProfilesCombobox ObjProfileList { get { return cbbProfile; } }
        /// <summary>
        /// Ruft das ausgewählte Objektprofil ab oder weist es zu
        /// </summary>
        [Category("Daten"), Description("Ruft die Liste der Objektprofile ab oder weist sie zu")]
        public ObjectProfile ObjectProfile
        {
            get { return cbbProfile.SelectedProfile; }
            // A null value is ignored, so the previous profile stays selected.
            set { if (value != null) cbbProfile.SelectProfile(value); }
        }

        /// <summary>
        /// Ruft das Steuerelement mit der Bezeichnung des Verlaufsbalkens ab
        /// </summary>
        [Category("Darstellung"), Description("Ruft das Steuerelement mit der Bezeichnung des Verlaufsbalkens ab")]
        public Label ProgressLabel { get { return txtProgress; } }

        /// <summary>
        /// Ruft die markierte Schlüsselnummer ab oder weist sie zu
        /// </summary>
        [Category("Daten"), Description("Ruft die markierte Schlüsselnummer ab oder weist sie zu")]
        public String Code 
        {
            get
            {
                // Returns null when no node is selected; otherwise reads the code from the ScDbObj
                // stored in the node's Tag.
                if (tree.SelectedNode != null) return ((ScDbObj)tree.SelectedNode.Tag).Code;
                return null;
            }
            // The bool result of SelectObject is discarded here, so an unknown code fails without
            // notice.
            set { tree.SelectObject(value); }
        }

        /// <summary>
        /// Ruft das markierte SelraTix-Objekt ab oder weist es zu
        /// </summary>
        [Category("Daten"), Description("Ruft das markierte SelraTix-Objekt ab oder weist es zu")]
        public ScDbObj Object
        {
            get 
            {
                if (tree.SelectedNode != null) return (ScDbObj)tree.SelectedNode.Tag;
                // With no selection an empty ScDbObj is returned instead of null, so event args
                // built from Object always receive an instance.
                return new ScDbObj();
            }
            // value must not be null, because its Code is read directly.
            set { tree.SelectObject(value.Code); }
        }

        /// <summary>
        /// Tritt ein, wenn ein anderes Objektprofil ausgewählt wird
        /// </summary>
        [Category("Daten"), Description("Tritt ein, wenn ein anderes Objektprofil ausgewählt wird")]
        public event ScObjSelectorEventHandler SelectedProfileChanged;

        /// <summary>
        /// Tritt ein, wenn ein anderes SelraTix-Objekt ausgewählt wird
        /// </summary>
        [Category("Daten"), Description("Tritt ein, wenn ein anderes SelraTix-Objekt ausgewählt wird")]
        public event ScObjSelectorEventHandler SelectedObjectChanged;
        /// <summary>
        /// Tritt ein, wenn ein SelraTix-Objekt doppelt geklickt wird
        /// </summary>
        [Category("Daten"), Description("Tritt ein, wenn ein SelraTix-Objekt doppelt geklickt wird")]
        public event ScObjSelectorEventHandler ObjectDblClicked;
        #endregion
        #region Initialisierung
		/// <summary>
		/// Set only after InitializeComponent, so the event handlers ignore anything the designer
		/// setup triggers.
		/// </summary>
		private bool _IsInit = false;
		/// <summary>
		/// Code waiting to be selected once the next profile load completes; it is used once and
		/// then cleared.
		/// </summary>
		private String _Code = null;
		/// <summary>
		/// Initialisiert die Klasse
		/// </summary>
		public ScObjSelector()
		{
            InitializeComponent();
			_IsInit = true;
			txtProgress.Visible = false;
		}

        /// <summary>
        /// Initialisiert die Steuerelemente
        /// </summary>
        /// <param name="strProf">Name des anzuzeigenden Objektprofils</param>
        /// <param name="strCode">Bei der Initialisierung vorausgewählte Schlüsselnummer</param>
        public void Initialize(String strProf, String strCode)
        {
            ObjectProfile oProf = null;
            if (strProf != null) oProf = braraVia.SelraTix.ObjectProfiles.Installed[strProf];
            // Falls back to the active profile if no name was given or the lookup found nothing.
            if (oProf == null) oProf = braraVia.SelraTix.ObjectProfiles.ActiveProfile;
            Initialize(oProf, strCode);
        }

        /// <summary>
        /// Initialisiert die Steuerelemente
        /// </summary>
        /// <param name="oProf">Anzuzeigendes Objektprofil</param>
        /// <param name="strCode">Bei der Initialisierung vorausgewählte Schlüsselnummer</param>
        public void Initialize(ObjectProfile oProf, String strCode)
        {
            cbbProfile.FillList();
            if (oProf == null) oProf = braraVia.SelraTix.ObjectProfiles.ActiveProfile;
            // Stored before the profile is selected, because the load-completed handler reads it.
            _Code = strCode;
            cbbProfile.SelectProfile(oProf);
        }

		/// <summary>
		/// Tritt ein, wenn ein Objektprofil neu ausgewählt wurde
		/// </summary>
		private void cbbProfile_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_IsInit)
			{
				{
					txtProgress.Visible = true;
                    // Returns before loading finishes; the result arrives through
                    // ObjectProfileLoaded, handled in tree_ObjectProfileLoaded.
                    tree.LoadObjectProfileAsync(cbbProfile.SelectedProfile);
				}
			}
		}
		
		/// <summary>
		/// Tritt ein, wenn ein Objektprofil geladen wurde
		/// </summary>
		private void tree_ObjectProfileLoaded(object sender, EventArgs e)
		{
			// The sender is the drop-down. Object is whatever the tree has selected right now, or
			// an empty ScDbObj.
			if (SelectedProfileChanged != null) SelectedProfileChanged(cbbProfile, new ScObjSelectorEventArgs(cbbProfile.SelectedProfile, Object));
			if (!String.IsNullOrEmpty(_Code))
			{
				if (tree.SelectObject(_Code))
				{
					if (SelectedObjectChanged != null) SelectedObjectChanged(this, new ScObjSelectorEventArgs(cbbProfile.SelectedProfile, (ScDbObj)tree.SelectedNode.Tag));
				}
				// Cleared whether or not the code was found, so later profile changes do not try
				// to select it again.
				_Code = null;
			}
			// Hiding the label uncovers the tree.
			txtProgress.Visible = false;
		}

		/// <summary>
		/// Tritt ein, wenn ein SelraTix-Objekt neu ausgewählt wurde
		/// </summary>
		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_IsInit)
			{
				// Unlike the load handler, which passes the control itself, this passes the tree
				// as sender.
				if (SelectedObjectChanged != null) SelectedObjectChanged(tree, new ScObjSelectorEventArgs(cbbProfile.SelectedProfile, Object));
			}
		}
		/// <summary>
		/// Tritt ein, wenn auf ein SelraTix-Objekt doppelt geklickt wird
		/// </summary>
		private void tree_DoubleClick(object sender, EventArgs e)
		{
			if (_IsInit)
			{
				if (ObjectDblClicked != null) ObjectDblClicked(tree, new ScObjSelectorEventArgs(cbbProfile.SelectedProfile, Object));
			}
		}
        #endregion
        #region Komponenten
        private Label txtProfile;
        private ObjectProfilesCombobox cbbProfile;
        private ScCodeTree tree;
        /// <summary>
        /// Added to Controls first, so it lies in front of the tree and hides it during loading.
        /// </summary>
        private Label txtProgress;
        private IContainer components = null;

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when disposing is true and it exists; base.Dispose still
            // frees the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: sample category nodes in the tree, two text items in the drop-down,
        /// anchoring that makes the tree and progress label grow with the control, and the wiring
        /// of the four event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            TreeNode treeNode1 = new TreeNode("Fläche", 2, 2);
            TreeNode treeNode2 = new TreeNode("Kategorie", 0, 0, new TreeNode[] { treeNode1 });
            TreeNode treeNode3 = new TreeNode("Fläche", 2, 2);
            TreeNode treeNode4 = new TreeNode("Kategorie", 0, 0, new TreeNode[] { treeNode3 });
            this.txtProfile = new Label();
            this.txtProgress = new Label();
            this.tree = new ScCodeTree();
            this.cbbProfile = new ObjectProfilesCombobox();
            this.SuspendLayout();
            // 
            // txtProfile
            // 
            this.txtProfile.Location = new Point(0, 11);
            this.txtProfile.Name = "txtProfile";
            this.txtProfile.Size = new Size(111, 16);
            this.txtProfile.TabIndex = 0;
            this.txtProfile.Text = "Objektprofil wählen:";
            // 
            // txtProgress
            // 
            this.txtProgress.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProgress.BackColor = SystemColors.Window;
            this.txtProgress.Location = new Point(3, 38);
            this.txtProgress.Name = "txtProgress";
            this.txtProgress.Size = new Size(258, 222);
            this.txtProgress.TabIndex = 3;
            this.txtProgress.Text = "Ich lade das Objektprofil...";
            this.txtProgress.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tree
            // 
            this.tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tree.FullRowSelect = true;
            this.tree.HideSelection = false;
            this.tree.ImageIndex = 0;
            this.tree.Location = new Point(0, 35);
            this.tree.Name = "tree";
            treeNode1.ImageIndex = 2;
            treeNode1.Name = "Fläche";
            treeNode1.SelectedImageIndex = 2;
            treeNode1.Text = "Fläche";
            treeNode2.ImageIndex = 0;
            treeNode2.Name = "Kategorie";
            treeNode2.SelectedImageIndex = 0;
            treeNode2.Text = "Kategorie";
            treeNode3.ImageIndex = 2;
            treeNode3.Name = "Fläche";
            treeNode3.SelectedImageIndex = 2;
            treeNode3.Text = "Fläche";
            treeNode4.ImageIndex = 0;
            treeNode4.Name = "Kategorie";
            treeNode4.SelectedImageIndex = 0;
            treeNode4.Text = "Kategorie";
            this.tree.Nodes.AddRange(new TreeNode[] { treeNode2, treeNode4 });
            this.tree.Profile = null;
            this.tree.SelectedImageIndex = 0;
            this.tree.ShowNodeToolTips = true;
            this.tree.Size = new Size(264, 229);
            this.tree.TabIndex = 4;
            this.tree.AfterSelect += new TreeViewEventHandler(this.tree_AfterSelect);
            this.tree.DoubleClick += new EventHandler(this.tree_DoubleClick);
            this.tree.ObjectProfileLoaded += new EventHandler(this.tree_ObjectProfileLoaded);
            // 
            // cbbProfile
            // 
            this.cbbProfile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbbProfile.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbbProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbProfile.FormattingEnabled = true;
            this.cbbProfile.Items.AddRange(new object[] { "Liste der Objektprofile", "Liste der Objektprofile" });
            this.cbbProfile.Location = new Point(117, 8);
            this.cbbProfile.Name = "cbbProfile";
            this.cbbProfile.Size = new Size(147, 21);
            this.cbbProfile.TabIndex = 1;
            this.cbbProfile.SelectedIndexChanged += new EventHandler(this.cbbProfile_SelectedIndexChanged);
            // 
            // ScObjSelector
            // 
            this.Controls.Add(this.txtProgress);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.cbbProfile);
            this.Controls.Add(this.txtProfile);
            this.MinimumSize = new Size(264, 100);
            this.Name = "ScObjSelector";
            this.Size = new Size(264, 264);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
