/*
 * Holds one named color of an AutoCAD color theme and renders it in several notations: OLE and
 * Win32 integers, an "R,G,B" string, an HTML color string and an HTML table row. Colors come in
 * either as a hex string or as decimal channel strings, and both paths end in a
 * System.Drawing.Color that every output property reads.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime;

using braraVia.Resources;

using Autodesk.AutoCAD;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace braraVia.AutoCAD
{
	#region Struct
	public struct DisplayThemeColor
	{
		#region CTor, et al.
		public DisplayThemeColor(Autodesk.AutoCAD.Internal.ColorThemeEnum theme, String name) : this()
		{
			Theme = theme;
			Name = name;
			Color = System.Drawing.Color.Empty;
		}

		public DisplayThemeColor(Autodesk.AutoCAD.Internal.ColorThemeEnum theme, String name, String color) : this(theme, name)
		{
			Color = System.Drawing.Color.Empty;
			color = color.ToUpper();
			// A string holding X keeps only the digits after it, so "0x80FF0000" becomes
			// "80FF0000"; otherwise any '#' is dropped, so "#1E90FF" becomes "1E90FF".
			if (color.Contains('X')) color = color.Substring(color.IndexOf('X') + 1); // '0FFFFFFF' tb='0BACKGROUND'
			else
				color = color.Replace("#", String.Empty); // '#000000'
			// Eight digits are read as AARRGGBB, so "80FF0000" gives alpha 128 and red 255. Any
			// other length is read as RRGGBB with full alpha, and the string must then hold at
			// least six digits.
			if (color.Length == 8)
				Color = System.Drawing.Color.FromArgb(Parse(color, 0), Parse(color, 2), Parse(color, 4), Parse(color, 6));
			else
				Color = System.Drawing.Color.FromArgb(Parse(color, 0), Parse(color, 2), Parse(color, 4));
		}
		public DisplayThemeColor(Autodesk.AutoCAD.Internal.ColorThemeEnum theme, String name, String red, String green, String blue, String alpha = "255") : this(theme, name)
		{
			// Channels are decimal strings in 0 to 255; alpha defaults to opaque and is passed
			// first to FromArgb.
			Color = System.Drawing.Color.FromArgb(int.Parse(alpha), int.Parse(red), int.Parse(green), int.Parse(blue));
		}
		#endregion

		public override string ToString() {
			return Name + " " + WebColor;
		}
		public Autodesk.AutoCAD.Internal.ColorThemeEnum Theme { get; private set; }
		public String Name { get; private set; }
		public System.Drawing.Color Color { get; private set; }
		public int OLEColor {
			get { return System.Drawing.ColorTranslator.ToOle(Color); }
		}
		public string RGBColor {
			get {
				return Color.R.ToString() + "," + Color.G.ToString() + "," + Color.B.ToString();
			}
		}
		public string WebColor {
			get { return System.Drawing.ColorTranslator.ToHtml(Color); }
		}
		public int WinColor {
			get { return System.Drawing.ColorTranslator.ToWin32(Color); }
		}
		public string WebEntry {
			// Alpha is shown raw and as a percentage with at most one decimal: A=128 gives
			// 128/255*100 = 50.196, printed as "50.2%". The last cell uses WebColor as its
			// background.
			get { return "<tr><td>" + Name + "</td><td>" + Color.A + " (" + string.Format("{0:0.#}", Color.A / 255.0 * 100.0) + "%)</td><td>" + OLEColor + "</td><td>" + RGBColor + "</td><td>" + WebColor + "</td><td bgcolor=\"" + WebColor + "\">&nbsp;</td></tr>"; }
		}
		static string ToString(Int32 nValue) {
			return nValue.ToString("X2");
		}
		static Int32 Parse(string color, int start) {
			return Int32.Parse(color.Substring(start, 2), System.Globalization.NumberStyles.HexNumber);
		}
	}
	#endregion
}
