/*
 * Offers a pick list that can be filtered. The full list passed to the constructor is kept in
 * _cBaseList, and each edit of sleSearch refills lbSearch with the entries that match. A match is
 * a case-insensitive prefix, or any position in the text when chkFulltext is checked. The chosen
 * entry is kept in _cSelection and exposed through cSelection, and OK is enabled only while a
 * selection exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace SCDialogs
{
    public partial class dlgSearch : System.Windows.Forms.Form
    {
        #region Fields

        private List<string> _cBaseList;
        private string _cSelection;

        #endregion

        #region Properties

        /// <summary>
        /// Empty after cancel or after a reset; otherwise it holds the last entry selected in the
        /// list.
        /// </summary>
        public string cSelection
        {
            get { return _cSelection; }
        }

        #endregion

        public dlgSearch(string cCaption, string cSearchInfo, List<string> lstSearch)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = cCaption;
            ftInfo.Text = cSearchInfo;
            _cBaseList = lstSearch;
            FillListBox(lstSearch);
            pbOK.Enabled = false;
            this.ActiveControl = this.sleSearch;
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            _cSelection = String.Empty;
            Close();
        }

        private void FillListBox(List<string> lstItems)
        {
            lbSearch.BeginUpdate();
            lbSearch.Items.Clear();
            foreach (string cNu in lstItems)
            {
                lbSearch.Items.Add(cNu);
            }
            lbSearch.EndUpdate();
        }

        /// <summary>
        /// When the typed text matches nothing, its last character is removed. Assigning Text
        /// raises this handler again, so the shorter text is filtered anew. Example: with entries
        /// "Bonn" and "Berlin", typing "Bx" beeps and falls back to "B", which lists both. A change
        /// to chkFulltext only takes effect on the next edit.
        /// </summary>
        private void sleSearch_TextChanged(object sender, EventArgs e)
        {
            if (sleSearch.Text.Length > 0)
            {
                List<string> lstResult = new List<string>();
                string cSearch = sleSearch.Text.ToUpper();
                foreach (string cNu in _cBaseList)
                {
                    if (chkFulltext.Checked)
                    {
                        if (cNu.ToUpper().Contains(cSearch)) lstResult.Add(cNu);
                    }
                    else
                    {
                        if (cNu.ToUpper().StartsWith(cSearch)) lstResult.Add(cNu);
                    }
                }

                if (lstResult.Count > 0)
                {
                    FillListBox(lstResult);
                    // lbSearch is sorted, so index 0 is the alphabetically first match.
                    lbSearch.SelectedIndex = 0;
                    _cSelection = (string)lbSearch.SelectedItem;
                    pbOK.Enabled = true;
                }
                else
                {
                    System.Media.SystemSounds.Exclamation.Play();
                    if (sleSearch.Text.Length > 1)
                    {
                        sleSearch.Text = sleSearch.Text.Substring(0, sleSearch.Text.Length - 1);
                        sleSearch.SelectionLength = 0;
                        sleSearch.SelectionStart = sleSearch.Text.Length;
                    }
                    else
                    {
                        // Clearing the text also re-enters this handler through its empty-text
                        // branch.
                        sleSearch.Text = string.Empty;
                        ResetDialog();
                    }
                }
            }
            else
            {
                ResetDialog();
            }
        }

        private void ResetDialog()
        {
            // Shows the whole list again with nothing selected and OK disabled.
            FillListBox(_cBaseList);
            lbSearch.ClearSelected();
            _cSelection = String.Empty;
            pbOK.Enabled = false;
        }

        private void lbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            _cSelection = (string)lbSearch.SelectedItem;
            pbOK.Enabled = true;
        }

        private void pbOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void lbSearch_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            pbOK_Click(sender, e);
        }

    }
}
