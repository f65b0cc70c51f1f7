/*
 * A TextBox that turns yellow while it has focus and restores its earlier background when focus
 * leaves. It also filters typed characters in OnKeyPress, optionally turning '.' into ',' and then
 * checking the allowed list and the forbidden list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HPControls
{
  public class HPTextbox : TextBox
    {
        private Color _BackColor;
        private Font _Font;

        private char[] m_InValidChars;
        private char[] m_ValidChars;
        private bool m_IsNumeric = false;
        public bool IsNumeric
        {
            get { return m_IsNumeric; }
            set { m_IsNumeric = value; }
        }
        public string InValidChars
        {
            get { return new string(m_InValidChars); }
            set { m_InValidChars = value.ToCharArray(); }
        }
        public string ValidChars
        {
            get { return new string(m_ValidChars); }
            set { m_ValidChars = value.ToCharArray(); }
        }

        // ein eingetippter Punkt wird als Komma eingetragen
        public bool DecimalPointAsComma { get; set; }

        public HPTextbox()
            : base()
        {
            this.Enter += new EventHandler(HPTextbox_Enter);
            this.Leave += new EventHandler(HPTextbox_Leave);
            _Font = this.Font;
        }

        protected void HPTextbox_Enter(object sender, EventArgs e)
        {
            // The color is saved anew on each Enter, so Leave restores whatever was set just
            // before focus arrived.
            _BackColor = this.BackColor;
            this.BackColor = Color.Yellow;
        }

        protected void HPTextbox_Leave(object sender, EventArgs e)
        {
            this.BackColor = _BackColor;
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // This mapping runs before the filters, so with IsNumeric alone a typed '.' becomes
            // ',' and is rejected unless ',' is in ValidChars.
            if (DecimalPointAsComma && e.KeyChar == '.') e.KeyChar = ',';

            if (m_IsNumeric &&( m_ValidChars == null || m_ValidChars.Length == 0))
            {
                // Digits are stored into the allowed list itself, so ValidChars then reads
                // "0123456789" and stays so even if IsNumeric is later set false.
                m_ValidChars = "0123456789".ToCharArray();                
            }

            if (m_ValidChars != null && m_ValidChars.Length != 0)
            {
                // Backspace ('\b') always passes both filters.
                if (e.KeyChar != (char)Keys.Back && Array.IndexOf(m_ValidChars, e.KeyChar) == -1)
                {
                    e.Handled = true;
                }
            }
            if (m_InValidChars != null && m_InValidChars.Length != 0)
            {
                // Both lists apply, so a character listed in both is rejected.
                if (e.KeyChar != (char)Keys.Back && Array.IndexOf(m_InValidChars, e.KeyChar) > -1)
                {
                    e.Handled = true;
                }
            }

        }       
   }
}
