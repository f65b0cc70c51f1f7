using System;
using System.Linq;
using System.Windows.Forms;
using braraVia.Forms;

namespace braraVia.SelraTix.XPlanGML.City
{
	/// <summary>
	/// Wählt eine Gemeinde aus der Liste der eingelesenen Gemeinden; die Eingabe oben filtert nach Name oder Schlüssel.
	/// </summary>
	public class CityItemSelectionDialog : StdModal
	{
		private readonly CityRowItems _Items = CityRowItems.Load();
		private readonly TextBox txtFilter = new TextBox { Name = "txtFilter", Dock = DockStyle.Top };
		private readonly ListBox lstCities = new ListBox { Name = "lstCities", Location = new System.Drawing.Point(0, 24), Size = new System.Drawing.Size(312, 76) };

		public CityItemSelectionDialog()
		{
			Text = "Gemeinde wählen";
			Controls.Add(lstCities);
			Controls.Add(txtFilter);
			txtFilter.TextChanged += (s, e) => Fill();
			lstCities.DoubleClick += (s, e) => { if (lstCities.SelectedItem != null) DialogResult = DialogResult.OK; };
			Fill();
		}

		/// <summary>Die gewählte Gemeinde; eine leere (IsValid false), wenn keine gewählt ist</summary>
		public CityItem SelectedCity
		{
			get { return lstCities.SelectedItem as CityItem ?? new CityItem(); }
		}

		private void Fill()
		{
			string strFilter = txtFilter.Text.Trim();
			lstCities.BeginUpdate();
			lstCities.Items.Clear();
			lstCities.Items.AddRange(_Items.Where(c => strFilter == "" || c.ToString().IndexOf(strFilter, StringComparison.OrdinalIgnoreCase) >= 0).ToArray());
			if (lstCities.Items.Count > 0) lstCities.SelectedIndex = 0;
			lstCities.EndUpdate();
		}
	}
}
