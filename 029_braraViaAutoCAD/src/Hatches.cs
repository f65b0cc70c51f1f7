using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace braraVia.AutoCAD
{
    public static class Hatches
    {
		/// <summary>
		///	  Erzeugt eine volle Schraffur
		/// </summary>
		/// <param name="oBlock">Zielblock für die neue Schraffur.</param>
		/// <param name="oColl">Sammlung von OBjektId-Objekten, die die Ränder der Schraffur repräsentieren.</param>
		/// <param name="oTrans">aktuelle Zeichnungstransaktion.</param>
		public static Hatch CreateSolid(BlockTableRecord oBlock, ObjectIdCollection oColl, Transaction oTrans)
        {
            
            // Stays null when no transaction is given, so callers get null instead of a hatch.
            Hatch _function_return_value = null;
            if (!(oTrans == null))
            {
                ObjectId oID = ObjectId.Null;
                Hatch oHatch = new Hatch();

                // The hatch is added to the block and the transaction before it is configured,
                // because associativity and boundary loops need a hatch that already belongs to
                // the database.
                oBlock.AppendEntity(oHatch);
                oTrans.AddNewlyCreatedDBObject(oHatch, true);

                oHatch.SetDatabaseDefaults();
                oHatch.SetHatchPattern(HatchPatternType.PreDefined, "Solid");
                oHatch.Associative = true;
                oHatch.AppendLoop(HatchLoopTypes.Outermost, oColl);
                DrawOrderTable oDB = oTrans.GetObject(oBlock.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
                // Puts the fill directly under the first boundary object so the outline stays
                // visible. This needs oColl to hold at least one id.
                oDB.MoveBelow(new ObjectIdCollection(new ObjectId[] { oHatch.ObjectId }), oColl[0]);
                _function_return_value = oHatch;
            }
            return _function_return_value;
            
        }

		/// <summary>
		///	  Erzeugt und liefert die ObjectId einer neuen, vollen Schraffur.
		/// </summary>
		/// <param name="oBlock">Zielblock für die ngae schraffur.</param>
		/// <param name="oColl">Sammlung de OjbectId-Objekte, die zum Umriss der Schraffur gehören.</param>
		public static ObjectId CreateSolid(BlockTableRecord oBlock, ObjectIdCollection oColl)
        {
            
            ObjectId nHatch = ObjectId.Null;
            TransactionHandler _th = new TransactionHandler(delegate(Transaction _tr)
            {
                // Runs the transaction overload inside a transaction from TransactionHelper and
                // keeps only the id. That id stays ObjectId.Null until the delegate runs.
                nHatch = CreateSolid(oBlock, oColl, _tr).ObjectId;
            }
            );
            TransactionHelper.Run(_th);
            return nHatch;
            
        }
        /// <summary>
        /// Any file not named ACAD or ACADISO always matches. ACAD matches only when isIso is
        /// false, and ACADISO only when it is true. For example, "C:\x\acadiso.pat" with isIso true
        /// gives true, and with isIso false gives false.
        /// </summary>
        public static bool FileMatchesToSetting(string strFile, bool isIso)
		{
			string strName = Path.GetFileNameWithoutExtension(strFile).ToUpper();

			if (strName != "ACAD" & strName != "ACADISO")
				return true;
			else if (strName == "ACAD" & !isIso)
				return true;
			else if (strName == "ACADISO" & isIso)
				return true;
			else
				return false;
		}

		/// <summary>
		///	  Sucht mit Hilfe der gespeicherten AutoCAD-Suchpfrade nach PAT-Dateien
		///	  und gibt die Liste der gefundenen Dateien zurück.
		/// </summary>
		public static List<string> HatchFiles
		{
			get
			{
				List<string> o = new List<string>();
				// Read once, before the loop, so every search path is filtered against the same
				// setting.
				bool isIsoArt = AcadApp.AcadUsesIsometric;

                // Files are listed in search-path order. A folder that appears twice in the paths
                // lists its files twice.
                foreach (string pPath in AcadApp.AcadSearchPaths)
                {
					DirectoryInfo oDir = new DirectoryInfo(pPath);
					if (!oDir.Exists)
						continue;
					FileInfo[] oFiles = oDir.GetFiles("*.pat");

                    if (oFiles != null && oFiles.Length > 0)
                    {
                        foreach (FileInfo oFile in oFiles)
                            if (FileMatchesToSetting(oFile.FullName, isIsoArt))
                                o.Add(oFile.FullName);
                    }
                }

				return o;
			}
		}

		/// <summary>
		///	  Sucht mit Hilfe der gespeicherten AutoCAD-Suchpfrade nach PAT-Dateien
		///	  und liest die enthaltenen Schraffurmuster. 
		///	  Das Ergebnis wird als Sammlung von HatchPatternName-Struktureinträgen
		///	  zurückgegeben.
		/// </summary>
		public static List<HatchPatternName> HatchPatterns
		{
			get
			{
				List<HatchPatternName> o = new List<HatchPatternName>();
				List<string> fHatchFiles = HatchFiles;

				//Lese alle gefundenen Dateien ein.
				using (ProgressMeter PM = new ProgressMeter())
				{
					// The meter counts files, not patterns, so it advances once per PAT file.
					PM.SetLimit(fHatchFiles.Count);
					PM.Start("Ich suche Schraffurmuster...");

					foreach (string fHatchFile in fHatchFiles)
					{
						o.AddRange(HatchPatternName.FromFile(fHatchFile));
						PM.MeterProgress();
					}

					PM.Stop();
				}

				return o;
			}
		}
	}

	public struct HatchPatternName
	{
		string _Description;
		/// <summary>
		/// Each getter and setter turns null into "". A default struct, whose fields are null,
		/// therefore reports "" for every property.
		/// </summary>
		public string Description
		{
			get { return (_Description == null ? "" : _Description); }
			set { _Description = (value == null ? "" : value); }
		}
        string _FileName;
		public string FileName
		{
			get { return (_FileName == null ? "" : _FileName); }
			set { _FileName = (value == null ? "" : value); }
		}
        string _PatternName;
		public string PatternName
		{
			get { return (_PatternName == null ? "" : _PatternName); }
			set { _PatternName = (value == null ? "" : value); }
		}

		/// <summary>
		///	  Übernimmt die einzelnen Werte der Struktur-Eigenschaften aus den ihr übergebenen Parametern.
		/// </summary>
		/// <param name="strFile">siehe FileName</param>
		/// <param name="strName">siehe PatternName</param>
		/// <param name="strDesc">siehe Description</param>
		public HatchPatternName(string strFile, string strName, string strDesc)
		{
			if (strFile == null)
				strFile = "";
			if (strName == null)
				strName = "";
			if (strDesc == null)
				strDesc = "";

			_Description = strDesc;
			_FileName = strFile;
			_PatternName = strName;
		}

		/// <summary>
		///	  Liest die verschiedenen HatchPatternName-Werte aus einer PAT-Datei.
		///	  Die Methode gibt dafür eine Sammlung der einzelnen HatchPatternName-Struktur-Einträge zurück.
		///	  Ist die angegebene Datei keine PAT-Datei, liefert die Methode eine (ggF. Leere) Sammlung.
		/// </summary>
		public static List<HatchPatternName> FromFile(string strFile)
		{
			List<HatchPatternName> o = new List<HatchPatternName>();

			if (!(strFile == null) && strFile != "" && File.Exists(strFile))
			{
				FileStream oStream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				StreamReader oReader = new StreamReader(strFile, Encoding.Default);

				// ACAD and ACADISO are both treated as multi-pattern files and read to the end.
				// Any other PAT file yields only its first named pattern.
				bool isIsoFile = Path.GetFileNameWithoutExtension(strFile).ToUpper() == "ACADISO" | Path.GetFileNameWithoutExtension(strFile).ToUpper() == "ACAD";

				do
				{
					string strLine = oReader.ReadLine();
					if (strLine == null) continue;
					// Leading and trailing tabs and blanks are removed before the first character
					// is checked for ";" or "*".
					strLine = strLine.Trim(new char[] { '\t', ' ', '\t' });

					// Blank lines and one-character lines are skipped. Lines starting with neither
					// ";" nor "*" are skipped too, since they hold the pattern definitions, not
					// names.
					if (strLine.Length < 2)
					{
						continue;
					}

					if (strLine.Substring(0, 1) == ";")
					{	//Kommentarzeile
						continue;
					}
					else if (strLine.Substring(0, 1) == "*")
					{   //Werte-Satz steht hinte dem * bis hinter dem ersten Komma
						strLine = strLine.Substring(1);
						string strName = "";
						string strexDesc = "";

						// "*ANSI31, ANSI Iron" gives the name "ANSI31" and the description " ANSI
						// Iron", with the blank after the comma kept. Without a comma the whole
						// rest of the line becomes the name.
						if (strLine.Contains(","))
						{
							int lngComma = strLine.IndexOf(',');
							strName = strLine.Substring(0, lngComma);
							if (strLine.Length > lngComma)
								strexDesc = strLine.Substring(lngComma + 1);
						}
						else
							strName = strLine;

						// A header of just "*" or "*,text" has an empty name and is not added.
						if (strName != "")
						{
							o.Add(new HatchPatternName(strFile, strName, strexDesc));

							if (isIsoFile)
							{
								continue;
							}
							else
							{
								// For single-pattern files, reading stops at the first named
								// pattern.
								break;
							}
						}
					}
				} while (!oReader.EndOfStream);

				oReader.Close();
				oReader.Dispose();
				oReader = null;
				oStream.Close();
				oStream.Dispose();
				oStream = null;
			}

			return o;
		}

		public override string ToString()
		{
			// Picks the wording from whichever of name and file is non-empty.
			if (PatternName != "" && FileName != "")
				return "Schraffurmuster " + PatternName + " in " + FileName;
			else if (PatternName != "")
				return "Schraffurmuster " + PatternName;
			else if (FileName != "")
				return "unbenanntes Schraffurmuster in " + FileName;
			else
				return "unbenanntes Schraffurmuster";
		}
	}
}
