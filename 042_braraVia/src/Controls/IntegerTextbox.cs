/*
 * A text box that holds an integer. Key presses other than digits, and a leading minus when
 * allowed, are suppressed. Every text change and every loss of focus reparses the text into Value,
 * turning anything unparsable into 0.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace braraVia.Controls
{
	/// <summary>
	/// IntegerTextbox
	/// </summary>
	public class IntegerTextbox : TextBox 
	{
		private bool _AllowNegative = false;
		private int _Value = 0;

		[Category("Darstellung")]
		[Description("Ruft den aktuellen Textwert ab")]
		public override string Text
		{
			get { return base.Text;}
		}

		/// <summary>
		/// Text that is not a valid Int32, including values that overflow, throws inside Convert
		/// and ends up as 0. Valid text is written back in normal form, so "007" becomes "7".
		/// </summary>
		private void AssignText(string strVal)
		{
			int nVal = 0;
			try
			{
				nVal = Convert.ToInt32(strVal);
			}
			catch {}
			base.Text = nVal.ToString();
			_Value = nVal;
		}

		[Category("Darstellung")]
		[Description("Gibt an, dass auch negative Werte zulässig sind")]
		public bool AllowNegative
		{
			get { return _AllowNegative; }
			set
			{
				if (value != _AllowNegative)
				{
					if (_AllowNegative) {this.KeyDown -= new KeyEventHandler(OnKeyDown);}
					else {this.KeyDown += new KeyEventHandler(OnKeyDown);}
					_AllowNegative = value;
				}
			}
		}

		[Category("Darstellung")]
		[Description("Ruft den Ganzzahlenwert ab oder weist ihn zu")]
		public int Value
		{
			get { return _Value; }
			set
			{
				_Value = value;
				base.Text = value.ToString();
			}
		}

		public IntegerTextbox()
		{
			this.KeyDown += new KeyEventHandler(OnKeyDown);
			this.Leave +=new EventHandler(OnKillFocus);
			this.TextChanged +=new EventHandler(OnTextChanged);

		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// allow minus sign if negatives are allowed and insertion point is at the beginning of the line or a line has already been selected and no minus sign exists so far
			if(_AllowNegative && e.KeyValue == 189) 
			{
				string s = base.Text;
				// The minus is rejected unless the caret is at position 0 and either the box is
				// empty, a selection exists, or the text does not already start with "-".
				if (this.SelectionStart != 0 || (s.Length != 0 && this.SelectionLength <=0 && s.Substring(0,1) == "-")) e.SuppressKeyPress = true;
			}
			else if((48 > e.KeyValue || e.KeyValue > 57) && (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9) && (int)e.KeyCode >= 47)
			{
				// Reached for keys outside 48–57 and outside the numeric pad digits. Codes below
				// 47, such as Back, Delete and the arrow keys, still pass.
				e.SuppressKeyPress = true;
			}
		}

		private void OnKillFocus(object sender, EventArgs e)
		{
			AssignText(base.Text);
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			// A lone "-" is kept so a negative number can be typed. Leaving the box with it still
			// runs AssignText, which turns it into 0.
			if (_AllowNegative && base.Text == "-") return;
			AssignText(base.Text);
		}
	}
}
