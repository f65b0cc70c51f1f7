/*
 * Reads hatch pattern headers from pattern files into small records that hold the file path, the
 * pattern name and the description. FromFile reads a file line by line and skips blank and comment
 * lines. It turns each line that starts with an asterisk into a record, splitting it at the first
 * comma. For files named ACAD or ACADISO every header is collected, while for any other file
 * reading stops after the first header. The properties return "" in place of null, so even a
 * default-constructed record yields empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace braraVia.AutoCAD
{
	public struct HatchPatternName
	{

		public HatchPatternName(string strFile, string strName, string strDesc)
		{
			if (strFile == null) strFile = "";
			if (strName == null) strName = "";
			if (strDesc == null) strDesc = "";
			_Description = strDesc;
			_FileName = strFile;
			_PatternName = strName;
		}

		static public System.Collections.Generic.List<HatchPatternName> FromFile(string strFile)
		{
			List<HatchPatternName> rv = new List<HatchPatternName>();
			if (strFile != null && strFile != "")
			{
				if (File.Exists(strFile))
				{
					System.IO.FileStream oStr = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					StreamReader oSrRead = new StreamReader(strFile, System.Text.Encoding.Default);
					// The file name is compared without its extension and in upper case, so
					// "C:\x\acadiso.pat" sets the flag while "mine.pat" does not.
					bool doQuitAlways = (Path.GetFileNameWithoutExtension(strFile).ToUpper() == "ACADISO" || Path.GetFileNameWithoutExtension(strFile).ToUpper() == "ACAD");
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
							//jetzt sind noch die Linienmusterzeilen übrig die evtl auch mit * beginnen
							if (strLine.Substring(0, 1) == "*")
							{
								// Example: "*GRID,Square raster" gives name "GRID" and description
								// "Square raster". "*GRID," gives an empty description and "*GRID"
								// gives none. "*,text" gives an empty name, which is not added.
								strLine = strLine.Substring(1);
								string strname = "";
								string strdesc = "";
								if (strLine.Contains(","))
								{
									int intIndex = strLine.IndexOf(',');
									strname = strLine.Substring(0, intIndex);
									if (strLine.Length > intIndex)
										strdesc = strLine.Substring(intIndex + 1);
								}
								else
									strname = strLine;
								if (strname != "")
								{
									rv.Add(new HatchPatternName(strFile, strname, strdesc));
									// A continue in a do-while jumps to the EndOfStream test, so
									// reading goes on. The break leaves the loop after this first
									// header.
									if (doQuitAlways)
										continue;
									else
										break;
								}
							}
						}
					} while (!oSrRead.EndOfStream);

					// File wieder schließen
					oSrRead.Close();
					oSrRead.Dispose();
					oSrRead = null;
					oStr.Close();
					oStr.Dispose();
					oStr = null;
				}
			}
			// A null, empty or missing path returns an empty list, not null.
			return rv;
		}


		public override string ToString()
		{
			if (this.PatternName != "" && this.FileName != "")
				return "Schraffurmuster " + this.PatternName + " in " + this.FileName;
			else if(this.PatternName != "")
				return "Schraffurmuster " + this.PatternName;
			else if (this.FileName != "")
				return "unbenanntes Schraffurmuster in " + this.FileName;
			else
				return "unbenanntes Schraffurmuster";
		}

		#region " attributes "
		private string _Description;
		public string Description
		{
			get
			{
				// The getters also cover default(HatchPatternName), whose fields are null because
				// parameterless struct construction skips the constructor.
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
		#endregion
	}
}
