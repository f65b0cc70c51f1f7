using System;
using System.Drawing;
using System.Windows.Forms;
using braraVia.SelraTix;
using braraVia.Common;

namespace braraVia.Controls
{
	/// <summary>
	/// Diese Klasse stellt eine ImageCombobox zur Verfügung, mit der die defininierten
	/// ObjectProfiles selektiert werden können
	/// </summary>
	public class ObjectProfilesCombobox : ImageComboBox
	{
		private static SolidBrush _GrayedText = new SolidBrush(Color.FromKnownColor(KnownColor.GrayText));
		private SolidBrush _ForeColor; // Wurde eingefügt, damit DrawString die Vordergrundfarbe der Combobox darstellen kann
		private static Color _ControlColor = Color.FromKnownColor(KnownColor.ControlText);
        private static Image _ProfileImage = ImageFile.RessourceImage(Properties.Resources.icoProfile);


		//---------- zusätzliche Klasseneigenschaften ----------

		/// <summary>
		/// Ermittelt das ausgewählte ObjectProfile
		/// </summary>
		[System.ComponentModel.Category("Daten")]
		[System.ComponentModel.Description("Ruft das ausgewählte Objektprofil ab")]
		public braraVia.SelraTix.ObjectProfile SelectedProfile
		{
			get
			{
				// Returns null both when nothing is selected and when the selected entry is the
				// placeholder string.
				if (this.Items.Count > 0 && this.SelectedIndex >= 0 && this.SelectedItem is ObjectProfile)
					return (ObjectProfile)this.SelectedItem;
				return null;
			}
		}

		/// <summary>
		/// Ermittelt die ID des selektierten ObjectProfile
		/// </summary>
		[System.ComponentModel.Category("Daten")]
		[System.ComponentModel.Description("Ruft die ID des ausgewählten Objektprofils ab")]
		public string SelectedProfileId
		{
			get
			{
				if (this.Items.Count > 0 && this.SelectedIndex >= 0 && this.SelectedItem is ObjectProfile)
					return ((ObjectProfile)this.SelectedItem).ID;
				return null;
			}
		}


		//---------- Konstruktoren ----------

		/// <summary>
		/// Diese Konstruktormethode initialisiert eine ObjectProfilesCombobox
		/// </summary>
		public ObjectProfilesCombobox() : base()
		{
			// Owner-draw is what routes every entry through OnDrawItem, so each row gets the
			// profile icon and the greyed text; fixed mode gives all rows one height.
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			// Until FillList runs, a placeholder string is shown and selected; the getters return
			// null for it because it is not an ObjectProfile.
			if (this.Items.Count == 0)
			{
				this.Items.Add("Liste der Objektprofile");
				this.SelectedIndex = 0;
			}
			// The brush copies ForeColor once at construction, so a later ForeColor change is not
			// reflected in the drawn text.
			_ForeColor = new SolidBrush(this.ForeColor);
		}


		//---------- Nichtstatische Klassenmethoden ----------

		/// <summary>
		/// Diese Methode füllt die Combobox mit den installierten ObjectProfiles
		/// </summary>
		public void FillList()
		{
			// Clearing also removes the placeholder, and after Clear no entry is selected.
			this.Items.Clear();
			ObjectProfiles prof = ObjectProfiles.Installed;
			prof.SortByName();
			foreach (ObjectProfile p in prof) this.Items.Add(p);
		}

		/// <summary>
		/// Diese Methode setzt das aktive ObjectProfile als selektiertes Objektprofil
		/// </summary>
		/// <returns>Objektprofil selektiert</returns>
		public int SelectProfile()
		{
			ObjectProfile prof = ObjectProfiles.ActiveProfile;
			// When the active profile is missing or not in the list, the selection is cleared and
			// -1 is returned.
			if (prof != null && this.Items.Contains(prof)) this.SelectedItem = prof;
			else this.SelectedIndex = -1;
			return this.SelectedIndex;
		}

		/// <summary>
		/// Diese Methode setzt ein bestimmtes ObjectProfile als selektierter Profil
		/// </summary>
		/// <param name="oProf">Zu selektierendes ObjectProfile</param>
		/// <returns>Objektprofil selektiert</returns>
		public int SelectProfile(ObjectProfile oProf)
		{
			if (this.Items.Count > 0 && oProf != null && this.Items.Contains(oProf)) this.SelectedItem = oProf;
			else this.SelectedIndex = -1;
			return this.SelectedIndex;
		}

		/// <summary>
		/// Diese Methode setzt ein ObjectProfile mit einer bestimmten Profil-ID als selektierter Profil
		/// </summary>
		/// <param name="sProfId">Profil-ID des zu selektierenden ObjectProfile</param>
		/// <returns>Objektprofil selektiert</returns>
		public int SelectProfile(string sProfId)
		{
			// The ID is looked up among the installed profiles and the result must also be in
			// Items, so the list has to have been filled by FillList first.
			ObjectProfile prof = ObjectProfiles.Installed[sProfId];
			if (prof != null && this.Items.Contains(prof)) this.SelectedItem = prof;
			else this.SelectedIndex = -1;
			return this.SelectedIndex;
		}


        //---------- überschreibbare Ereignisauslösermethoden ----------

        /// <summary>
        /// Zeichnet ein Element neu.
        /// </summary>
        /// <param name="e">Ereignisargumente</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // While disabled, background and focus rectangle are skipped and only the greyed icon
            // and text are drawn.
            if (this.Enabled)
            {
                base.OnDrawItem(e);
                e.DrawBackground();
                e.DrawFocusRectangle();
            }

            int index = e.Index;
            if (index >= 0)
            {
                object item = this.Items[index];
                // The icon is drawn two pixels above the row top; the text starts right after the
                // icon width.
                if (this.Enabled) e.Graphics.DrawIcon(Properties.Resources.icoProfile, e.Bounds.Left, e.Bounds.Top - 2);
                else ControlPaint.DrawImageDisabled(e.Graphics, _ProfileImage, e.Bounds.Left, e.Bounds.Top - 2, _ControlColor);
                string txt = "";
                if (item is ObjectProfile) txt = ((ObjectProfile)item).Name;
                else txt = item.ToString();
                if (this.Enabled) e.Graphics.DrawString(txt, this.Font, _ForeColor, (e.Bounds.Left + Properties.Resources.icoProfile.Width), e.Bounds.Top);
                else e.Graphics.DrawString(txt, this.Font, _GrayedText, (e.Bounds.Left + Properties.Resources.icoProfile.Width), e.Bounds.Top);
            }
            
        }
        
    }
}
