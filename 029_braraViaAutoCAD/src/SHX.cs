using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace braraVia.AutoCAD
{
	/// <summary>
	/// Summary description for SHX.
	/// </summary>
	public static class SHX
	{
		private static bool IsValidSymbolName(string strName)
		{
			bool blnRet = true;
			char[] ac = strName.ToCharArray();
			int n;
			int i = 0;
			int c = ac.Length;
			while (blnRet && i < c)
			{
				n = ac[i];
				// Only characters 0-9 and A-Z are accepted; lowercase letters, spaces and
				// punctuation reject the name.
				if ((n < 48 || n > 57) && (n < 65 || n > 90))
					blnRet = false;
				i++;
			}
			return blnRet;
		}

		/// <summary>
		/// Finds the Shape Names in a SHX file
		/// 
		/// There may be a smarter way to do this using AutoCAD methods
		/// ShapeStyleManager is a way to access shape names through the Data base
		/// This requires them to have been loaded into Autocad
		/// </summary>
		/// <param name="strFile">SHX file</param>
		public static List<string> GetShapeNamesFromSHX(string strFile)
		{
			if (File.Exists(strFile))
			{
				// Read with the default encoding, so the byte values seen in the text may not
				// match the raw file bytes.
				StreamReader sr = new StreamReader(strFile);
				string str = sr.ReadToEnd();
				sr.Close();
				int i;
				string s;
				char c = '\u00ff';
				List<string> RetVal = new List<string>();
				// Nul bytes are turned into the separator so a single split breaks the text at
				// both nul bytes and existing separator characters.
				str = str.Replace('\u0000', c);
				i = str.IndexOf(c);
				if (i >= 0)
				{
					string[] ss = str.Split(new char[] { '\u00ff' });
					// The last piece is skipped because no separator follows it.
					for (i = 0; i < ss.Length - 1; i++)
					{
						s = ss[i];
						// A length over 1 drops single-character pieces that pass the test only by
						// chance in binary data.
						if (s.Length > 1 && IsValidSymbolName(s))
							RetVal.Add(s);
					}
				}
				// Returns an empty list for a file with no separators and null only when the file
				// does not exist.
				return RetVal;
			}
			else
				return null;
		} // end GetShapesFromSHX
	} // end SHX
} // end namespace
