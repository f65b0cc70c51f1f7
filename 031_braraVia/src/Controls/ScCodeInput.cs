/*
 * A text box that holds only digits. OnKeyDown stops most non-digit keystrokes. Any text that
 * still arrives, through the Text property, pasting or other changes, is filtered again by
 * AssignText on TextChanged and Leave, which keeps _Value and the shown text equal.
 */
using System;
using System.Windows.Forms;

namespace braraVia.Controls
{
    using System.ComponentModel;

    public class ScCodeInput : TextBox
    {
        #region Properties

        #region Property Text

        /// <summary>
        /// Ruft den aktuellen Textwert ab oder weist ihn zu
        /// </summary>
        [Category("Darstellung"), Description("Ruft den aktuellen Textwert ab oder weist ihn zu")]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                AssignText(value);
            }
        }

        /// <summary>
        /// Keeps each character for which Char.IsNumber is true, so "12-ab3" becomes "123". A null
        /// value leaves text and _Value unchanged, and an empty string clears both.
        /// </summary>
        private void AssignText(string strVal)
        {
            if (strVal == null)
                return;
            _Value = "";
            if (strVal != "")
            {
                string s = "";
                foreach (char c in strVal.ToCharArray())
                {
                    if (Char.IsNumber(c))
                        s += c.ToString();
                }
                _Value = s;
            }
            base.Text = _Value;
        }

        #endregion

        #region Property Value

        [Category("Daten"), Description("Ruft den aktuellen Textwert ab oder weist ihn zu")]
        public string Value
        {
            get { return _Value; }
            // Writing base.Text raises TextChanged, whose handler runs the text through
            // AssignText.
            set { _Value = value; base.Text = value; }
        }

        private string _Value = "";

        #endregion

        #endregion

        #region Constructor

        public ScCodeInput()
        {
            KeyDown += new KeyEventHandler(OnKeyDown);
            Leave += new EventHandler(OnKillFocus);
            TextChanged += new EventHandler(OnTextChanged);
        }

        #endregion

        #region Private Methods

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Suppresses a key unless it is a top-row digit (key value 48 to 57) or a numpad
            // digit. Key codes below 47, such as Backspace (8), arrows (37 to 40) and Delete (46),
            // pass through, while 'A' (65) is suppressed.
            if ((e.KeyValue < 48 || e.KeyValue > 57) &&
                ((int)e.KeyCode >= 47 && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)))
                e.SuppressKeyPress = true;
        }

        private void OnKillFocus(object sender, EventArgs e)
        {
            AssignText(base.Text);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            AssignText(base.Text);
        }

        #endregion
    }
}
