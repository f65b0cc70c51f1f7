using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using braraVia.Common;
using braraVia.SelraTix;

namespace braraVia.Controls
{
    /// <summary>
    /// Implements a codetree
    /// </summary>
    public class ScCodeTree : TreeView
    {
        #region Properties

        /// <summary>
        /// <para>Ruft das ausgewählte Objektprofil ab oder weist es zu</para>
        /// </summary>
        [Category("Daten"), Description("Ruft das ausgewählte Objektprofil ab oder weist es zu")]
        public ObjectProfile Profile
        {
            get { return _Profile; }
            // Ignored during construction, so designer-serialized assignments before the
            // constructor ends do not trigger a load.
            set { if (_IsInit) LoadObjectProfile(value); }
        }
        private ObjectProfile _Profile;

        /// <summary>
        /// <para>Ruft die Liste der Objekte des ausgewählten Objektprofils ab</para>
        /// </summary>
        [Category("Daten"), Description("Ruft die Liste der Objekte des ausgewählten Objektprofils ab")]
        public ScDbObjs Objects
        {
            get { return _Objects; }
        }
        /// <summary>
        /// Replaced by each load and cleared when the loaded profile is null.
        /// </summary>
        private ScDbObjs _Objects = new ScDbObjs();

        #endregion

        #region Events
        public event EventHandler ObjectProfileLoaded;
        #endregion

        /// <summary>
        /// Set only at the end of the constructor.
        /// </summary>
        private bool _IsInit = false;

        #region Constructor

        public ScCodeTree()
        {
            // The image indexes are used by the nodes: 0 closed folder, 1 open folder, 2 polygon,
            // 3 line, 4 point. The expand and collapse handlers swap 0 and 1.
            ImageList = new ImageList();
            ImageList.Images.Add(Properties.Resources.icoFolderClosed);
            ImageList.Images.Add(Properties.Resources.icoFolderOpened);
            ImageList.Images.Add(Properties.Resources.icoPolygon);
            ImageList.Images.Add(Properties.Resources.icoLine);
            ImageList.Images.Add(Properties.Resources.icoPoint);

            FullRowSelect = true;
            ShowNodeToolTips = true;
            ShowPlusMinus = true;
            ShowRootLines = true;
            HideSelection = false;

            AfterCollapse += new TreeViewEventHandler(ScCodeTree_AfterCollapse);
            AfterExpand += new TreeViewEventHandler(ScCodeTree_AfterExpand);

            // Placeholder nodes shown until a profile is loaded. Nodes.Clear in
            // LoadObjectProfileIntern removes them.
            if (Nodes.Count == 0)
            {
                TreeNode oRootNode = Nodes.Add("Kategorie", "Kategorie", 0, 0);
                oRootNode.Nodes.Add("Fläche", "Fläche", 2, 2);
            }

            // From here on, Profile assignments trigger loading.
            _IsInit = true;
        }

        #endregion

        #region User methods

        private TreeNode AddItem(TreeNodeCollection oParentColl,
            ScDbObj oNewItem)
        {
            // The node key is the object code, so Find and Contains look nodes up by code.
            TreeNode oNewNode = oParentColl.Add(oNewItem.Code, oNewItem.Code + " - " + oNewItem.Name,
                oNewItem.Icon, oNewItem.Icon);
            oNewNode.Tag = oNewItem;

            return oNewNode;
        }

        /// <summary>
        /// Ruft ab, ob die Liste den Code enthält
        /// </summary>
        /// <param name="strCode">Der zu suchende Code</param>
        /// <returns></returns>
        public bool Contains(string strCode)
        {
            // Null or empty codes return false before any tree search.
            return strCode != null && strCode != "" && Find(strCode) != null;
        }

        /// <summary>
        /// Ruft den Knoten anhand des übergebenen Code-Strings ab
        /// </summary>
        /// <param name="strCode">Der zu suchende Code</param>
        /// <returns></returns>
        private TreeNode Find(string strCode)
        {
            // Searches all levels, and only the first match counts if a code occurs more than
            // once.
            TreeNode[] aNodes = Nodes.Find(strCode, true);

            if (aNodes != null && aNodes.Length > 0)
                return aNodes[0];
            else
                return null;
        }

        /// <summary>
        /// Rebuilds the whole tree from the profile. With a null profile the tree and object list
        /// end up empty.
        /// </summary>
        private void LoadObjectProfileIntern(ObjectProfile oProf, bool asynchron)
        {
            // Painting is suspended only on the background path.
            if (asynchron) BeginUpdate();

            Nodes.Clear();

            if (oProf != null)
            {
                _Objects = ObjectManager.QueryTree(oProf.ID);
                Dictionary<string, TreeNode> oNodes = new Dictionary<string, TreeNode>();
                foreach (ScDbObj oObj in _Objects)
                {
                    // Objects must arrive parents before children. A child whose Parent code has
                    // not been added yet throws KeyNotFoundException. Duplicate codes keep only
                    // the first node.
                    if (!oNodes.ContainsKey(oObj.Code))
                        oNodes.Add(oObj.Code, AddItem((oObj.Count == 0 ? Nodes : oNodes[oObj.Parent].Nodes), oObj));
                }
                oNodes.Clear();
            }
            else
                _Objects.Clear();

            if (asynchron) EndUpdate();
        }

        /// <summary>
        /// <para>Lädt das ausgewählte Objektprofil und initiiert dessen Anzeige in der Objektliste</para>
        /// </summary>
        /// <param name="oProf">Das anzuzeigende Objektprofil</param>
        public void LoadObjectProfile(ObjectProfile oProf = null)
        {
            //wenn Param. null ist - Aktives Profil verwenden
            if (oProf == null) oProf = ObjectProfiles.ActiveProfile;

            // _Profile is set before loading, so it is already updated when the event handlers
            // run.
            _Profile = oProf;
            LoadObjectProfileIntern(oProf, false);

            if (ObjectProfileLoaded != null)
                ObjectProfileLoaded.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// <para>Lädt das ausgewählte Objektprofil und initiiert dessen Anzeige in der Objektliste</para>
        /// </summary>
        /// <param name="oProf">Das anzuzeigende Objektprofil</param>
        public void LoadObjectProfileAsync(ObjectProfile oProf = null)
        {
            //wenn Param. null ist - Aktives Profil verwenden
            if (oProf == null) oProf = ObjectProfiles.ActiveProfile;

            // _Profile changes right away, while the tree still shows the old profile until the
            // queued load runs.
            _Profile = oProf;
            System.ComponentModel.BackgroundWorker oWorker = new System.ComponentModel.BackgroundWorker();
            oWorker.WorkerSupportsCancellation = false;
            oWorker.WorkerReportsProgress = false;
            oWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnLoadObjectProfile);
            oWorker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(OnLoadObjectProfileCompleted);
            // The profile goes to DoWork as e.Argument.
            oWorker.RunWorkerAsync(oProf);
        }

        /// <summary>
        /// Wählt den Knoten mit dem übergebenen Code aus
        /// </summary>
        /// <param name="strCode">Ein Code aus der Objektliste</param>
        /// <returns>True, wenn der Code gefunden und der Knoten somit ausgewählt wurde</returns>
        public bool SelectObject(string strCode)
        {
            if (!string.IsNullOrEmpty(strCode))
            {
                TreeNode oNode = Find(strCode);
                if (oNode != null)
                {
                    // Cause AfterSelect event
                    if (!oNode.Equals(SelectedNode)) SelectedNode = oNode;
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Object Events

        private void ScCodeTree_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Only folder nodes (image 0 or 1) swap icons. Object icons stay unchanged.
            if (e.Node.ImageIndex == 0)
            {
                e.Node.ImageIndex = 1;
                e.Node.SelectedImageIndex = 1;
            }
        }

        private void ScCodeTree_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (e.Node.ImageIndex == 1)
            {
                e.Node.ImageIndex = 0;
                e.Node.SelectedImageIndex = 0;
            }

        }

        private void OnLoadObjectProfile(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // DoWork only queues the rebuild onto the UI thread, because TreeView nodes must be
            // touched there. The rebuild itself runs on the UI thread after this returns, so the
            // Completed event can fire before the tree is filled; ObjectProfileLoaded is raised
            // by the queued rebuild once the tree is filled.
            this.BeginInvoke(new Action(() =>
            {
                LoadObjectProfileIntern((ObjectProfile)e.Argument, true);
                if (ObjectProfileLoaded != null) ObjectProfileLoaded(this, new EventArgs());
            }));

        }

        private void OnLoadObjectProfileCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // ObjectProfileLoaded is not raised here: the queued rebuild may not have run yet.
        }

        #endregion
    }

    /// <summary>
    /// <para>Bietet Informationen über ein ausgewähltes Objekt und dessen Objektprofil</para>
    /// </summary>
    public class ScObjSelectorEventArgs : EventArgs
    {

        #region Properties

        private ScDbObj _ScObj;
        public ScDbObj SelectedObject
        {
            get { return this._ScObj; }
        }

        private ObjectProfile _Profile;
        public ObjectProfile SelectedProfile
        {
            get { return this._Profile; }
        }

        #endregion

        #region Constructor

        public ScObjSelectorEventArgs(ObjectProfile oProfile, ScDbObj oScObj)
        {
            this._Profile = oProfile;
            this._ScObj = oScObj;
        }

        #endregion
    }
}
