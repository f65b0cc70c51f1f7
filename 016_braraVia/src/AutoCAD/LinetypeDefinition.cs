/*
 * Parses linetype files into records that pair a header line with its definition line. FromFile
 * keeps one working record. A line starting with an asterisk fills the record's name, description
 * and file. A following line that starts with A and a comma completes it, after which the record
 * is added to the result and cleared. Lines shorter than two characters and comment lines starting
 * with a semicolon are skipped. All string properties return "" in place of null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;


namespace braraVia.AutoCAD
{
	public struct LinetypeDefinition
	{

		static public System.Collections.Generic.List<LinetypeDefinition> FromFile(string strFile)
		{
			List<LinetypeDefinition> rv = new List<LinetypeDefinition>();
			if (strFile != null && strFile != "")
			{
				if (File.Exists(strFile))
				{
					System.IO.FileStream oStr = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					StreamReader oSrRead = new StreamReader(strFile,System.Text.Encoding.Default);
					// oNew is a struct, so rv.Add stores a copy, and the Clear that follows resets
					// only the working record, not the stored entry.
					LinetypeDefinition oNew = new LinetypeDefinition();
					do
					{
						string strLine = oSrRead.ReadLine();
						if (strLine != null)
						{
							//Trailing und Leading spaces bereinigen
							//da wir auf 0 basierte Indizes haben sind ' ' = 32 und \t = 9
							strLine = strLine.Trim(new Char[] { '\t', ' ', '\x009' });
							// die Leerzeilen überspringen
							if (strLine.Length < 2) { continue; }
							// die Kommentarzeilen überspringen
							if (strLine.Substring(0, 1) == ";") { continue; }
							//jetzt sind noch die Linienmusterzeilen übrig, die mit * beginnen
							if (strLine.Substring(0, 1) == "*")
							{
								// Example: "*DASHED,Dashed __ __" gives name DASHED and
								// description "Dashed __ __". A header without a comma sets only
								// the name, so a description left from an earlier header that had
								// no A line carries over.
								strLine = strLine.Substring(1);
								if (strLine.Contains(","))
								{
									int intIndex = strLine.IndexOf(',');
									oNew.PatternName = strLine.Substring(0, intIndex);
									if (strLine.Length > intIndex)
										oNew.Description = strLine.Substring(intIndex + 1);
								}
								else
									oNew.PatternName = strLine;

								oNew.FileName = strFile;
							}
							else if (strLine.Substring(0, 1).ToUpper() == "A" && strLine.Substring(1).Trim().Substring(0, 1) == "," &&
							oNew.PatternName != "")
							{
								// This branch is reached for lines such as "A,.5,-.25" or "a ,.5":
								// the first character is A in either case, the next non-blank
								// character is a comma, and a header is pending. The whole line is
								// stored, A included. An A line with no pending header is ignored.
								oNew.Definition = strLine;
								rv.Add(oNew);
								oNew.Clear();
							}
						}
					} while(!oSrRead.EndOfStream);

					// A header still pending at end of file, one without a definition line, is
					// discarded.
					oNew.Clear();
					// File wieder schließen
					oSrRead.Close();
					oSrRead.Dispose();
					oSrRead = null;
					oStr.Close();
					oStr.Dispose();
					oStr = null;
				}
			}
			// A null, empty or missing path gives an empty list.
			return rv;
		}

		#region " attributes "
		private string _Description;
		public string Definition
		{
			get
			{
				return (_Definition == null ? "" : _Definition);
			}
			set
			{
				_Definition = (value != null ? value : "");
			}
		}

		public string Description
		{
			get
			{
				return (_Description == null ? "" : _Description);
			}
			set
			{
				_Description = (value != null ? value : "");
			}
		}

		private string _FileName;
		public string FileName
		{
			get
			{
				return (_FileName == null ? "" : _FileName);
			}
			set
			{
				_FileName = (value != null ? value : "");
			}
		}

		private string _PatternName;
		public string PatternName
		{
			get
			{
				return (_PatternName == null ? "" : _PatternName);
			}
			set
			{
				_PatternName = (value != null ? value : "");
			}
		}

		private string _Definition;

		public LinetypeDefinition(string strFile, string strName, string strDesc, string strDef)
		{
			if (strFile == null) strFile = "";
			if (strName == null) strName = "";
			if (strDesc == null) strDesc = "";
			if (strDef == null) strDef = "";
			_Description = strDesc;
			_FileName = strFile;
			_PatternName = strName;
			_Definition = strDef;
		}

		public void Clear()
		{
			// Clearing every field to "" also empties PatternName, so A lines are ignored until
			// the next header.
			_Definition = "";
			_Description = "";
			_FileName = "";
			_PatternName = "";
		}

		public override string ToString()
		{
			if (this.PatternName != "" && this.FileName != "")
				return "Linientyp " + this.PatternName + " in " + this.FileName;
			else if (this.PatternName != "")
				return "Linientyp " + this.PatternName;
			else if (this.FileName != "")
				return "unbenannter Linientyp in " + this.FileName;
			else
				return "unbenannter Linentyp";
		}

		#endregion
	}
}
