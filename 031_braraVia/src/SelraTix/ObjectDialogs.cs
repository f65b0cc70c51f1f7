using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using braraVia.Controls;

namespace braraVia.SelraTix
{
    public partial class ObjectProfiles
    {
        /// <summary>
        /// Auswahl eines Objektprofils im Dialog
        /// </summary>
        /// <param name="oProf">vorausgewähltes Profil (null: das aktive)</param>
        /// <param name="bActivate">das gewählte Profil zum aktiven machen</param>
        /// <param name="arrExclude">Kennungen der Profile, die nicht angeboten werden</param>
        /// <returns>das gewählte Profil, null bei Abbruch</returns>
        public static ObjectProfile Select(ObjectProfile oProf = null, bool bActivate = false, string[] arrExclude = null)
        {
            using (ObjectProfileDialog oDlg = new ObjectProfileDialog(oProf ?? ActiveProfile, arrExclude))
            {
                if (oDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK || oDlg.cbbProfile.SelectedProfile == null) return null;
                if (bActivate) Activate(oDlg.cbbProfile.SelectedProfile.ID);
                return oDlg.cbbProfile.SelectedProfile;
            }
        }
    }

    /// <summary>
    /// Auswahl eines Objektprofils (<see cref="ObjectProfiles.Select"/>): die installierten Profile in einer ObjectProfilesCombobox.
    /// </summary>
    internal class ObjectProfileDialog : Forms.StdModal
    {
        internal readonly ObjectProfilesCombobox cbbProfile = new ObjectProfilesCombobox();

        public ObjectProfileDialog(ObjectProfile oProf, string[] arrExclude)
        {
            Text = "Objektprofil wählen";
            cbbProfile.Location = new Point(12, 12);
            cbbProfile.Size = new Size(288, 21);
            cbbProfile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(cbbProfile);
            ClientSize = new Size(312, 80);
            cbbProfile.FillList();
            if (arrExclude != null)
                foreach (ObjectProfile p in cbbProfile.Items.Cast<ObjectProfile>().Where(p => arrExclude.Contains(p.ID, StringComparer.OrdinalIgnoreCase)).ToList())
                    cbbProfile.Items.Remove(p);
            if (cbbProfile.SelectProfile(oProf) < 0 && cbbProfile.Items.Count > 0) cbbProfile.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Auswahl eines Objekts (<see cref="ObjectManager.SelectObject(string, string, GeometryType)"/>) oder eines neuen Codes unter einer Gruppe
    /// (<see cref="ObjectManager.SelectNewCode"/>, mit Eingabefeld): Profil und Objekt im ScObjSelector.
    /// </summary>
    internal class ScObjSelectDialog : Forms.StdModal
    {
        internal readonly ScObjSelector selector = new ScObjSelector();
        internal readonly ScCodeInput txtCode;
        private readonly ObjectProfile _Prof;
        private readonly string _Code;
        private readonly int _Icon;

        /// <param name="nIcon">nur Objekte mit diesem Bildindex (ScDbObj.Icon) wählbar; -1: alle</param>
        /// <param name="bNewCode">mit Eingabefeld für einen neuen Code</param>
        public ScObjSelectDialog(string strProf, string strCode, int nIcon, bool bNewCode)
        {
            Text = bNewCode ? "Neues Objekt" : "Objekt wählen";
            _Prof = ObjectProfiles.Installed[strProf];
            _Code = strCode;
            _Icon = nIcon;
            selector.Location = new Point(12, 12);
            selector.Size = new Size(288, 300);
            selector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(selector);
            if (bNewCode)
            {
                txtCode = new ScCodeInput();
                txtCode.Location = new Point(12, 318);
                txtCode.Size = new Size(288, 20);
                txtCode.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                txtCode.TextChanged += (s, e) => Check();
                Controls.Add(txtCode);
            }
            ClientSize = new Size(312, 380);
            // ohne Abonnenten lädt der ScObjSelector kein Profil
            selector.SelectedProfileChanged += (s, e) => Check();
            selector.SelectedObjectChanged += (s, e) => Check();
            pbAccept.Enabled = false;
        }

        /// <summary>
        /// Der Baum lädt über BeginInvoke, also erst, wenn die Steuerelemente ein Handle haben.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            selector.Initialize(_Prof, _Code);
        }

        /// <summary>
        /// Das gewählte Objekt, null ohne Auswahl (beim Schließen festgehalten, danach hat der Baum keine Auswahl mehr)
        /// </summary>
        internal ScDbObj Selected
        {
            get { return _Selected ?? (selector.ScCodeTree.SelectedNode == null ? null : selector.Object); }
        }
        private ScDbObj _Selected;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            _Selected = Selected;
            base.OnFormClosing(e);
        }

        private void Check()
        {
            ScDbObj oObj = Selected;
            if (txtCode != null)
                pbAccept.Enabled = txtCode.Value != "" && selector.ObjectProfile != null && !ObjectManager.Exists(selector.ObjectProfile.ID, txtCode.Value);
            else
                pbAccept.Enabled = oObj != null && (_Icon < 0 || oObj.Icon == _Icon);
        }
    }
}
