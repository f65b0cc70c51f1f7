/*
 * Creates solid hatches behind boundary entities and gathers the hatch patterns available to the
 * running AutoCAD. CreateSolid adds a predefined SOLID hatch, bounded by the given curves, to a
 * block and moves it beneath the first boundary in draw order. The overload without a transaction
 * wraps it in TransactionHelper.Run and returns only the id. HatchPatterns walks the .pat files
 * that HatchFiles finds in the search paths and parses each one through HatchPatternName.FromFile
 * under a progress meter. FileMatchesToSetting narrows those files to the ISO or the non-ISO base
 * file.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using System.IO;
using System.Linq;


namespace braraVia.AutoCAD
{
	public static class Hatches
	{

		static public Hatch CreateSolid(BlockTableRecord oBlock, ObjectIdCollection oColl, Transaction oTrans)
		{
			Hatch oSolidHatch = null;
			// Without a transaction nothing is created and null is returned.
			if (oTrans != null)
			{
				Hatch oHatch;
				ObjectId nId = ObjectId.Null;
				oHatch = new Hatch();
				// The hatch is appended and registered with the transaction first, so it has the
				// ObjectId that MoveBelow needs further down.
				oBlock.AppendEntity(oHatch);
				oTrans.AddNewlyCreatedDBObject(oHatch, true);
				// Set the hatch defaults
				oHatch.SetDatabaseDefaults();
				oHatch.SetHatchPattern(HatchPatternType.PreDefined, "Solid");
				oHatch.Associative = true;
				// Add an associated hatch loop for the outer boundary
				oHatch.AppendLoop(HatchLoopTypes.Outermost, oColl);
				// Add the hatch below the boundaries
				var oDot = oTrans.GetObject(oBlock.DrawOrderTableId, OpenMode.ForWrite) as DrawOrderTable;
				try
				{
					// A draw-order failure is swallowed; the hatch is still returned, only not
					// reordered.
					oDot.MoveBelow(new ObjectIdCollection() { oHatch.ObjectId }, oColl[0]);
				}
				catch { }
				oSolidHatch = oHatch;
			}

			return oSolidHatch;
		}

		static public ObjectId CreateSolid(BlockTableRecord oBlock, ObjectIdCollection oColl)
		{
			ObjectId nHatch = ObjectId.Null;
			TransactionHelper.Run((Transaction _tr) =>
			{
				nHatch = CreateSolid(oBlock, oColl, _tr).ObjectId;
			});
			return nHatch;
		}

		/// <summary>
		/// Es handelt sich um eine ACAD- oder ACADISO-Datei, die nicht zum
		/// gerade geladenen Zeichnungsstandards passt.
		/// </summary>
		public static bool FileMatchesToSetting(string strFile, bool isIso)
		{
			string str = Path.GetFileNameWithoutExtension(strFile).ToUpper();
			// Example: "acad.pat" passes only when isIso is false, "acadiso.pat" passes only when
			// isIso is true, and any other name passes in both cases.
			if (str != "ACAD" && str != "ACADISO")
				return true;
			else if ((str == "ACAD" && !isIso))
				return true;
			else if ((str == "ACADISO" & isIso))
				return true;
			else
				return false;
		}

		public static List<string> HatchFiles
		{
			get
			{
				List<string> lst_files = new List<string>();
				bool isIso = AcadApp.AcadUsesIsometric;
				
				foreach (string path in AcadApp.AcadSearchPaths)
				{
					if (Directory.Exists(path))
					{
						// Errors while listing one directory are swallowed, so the remaining
						// search paths are still scanned. A file found in several paths is listed
						// once per path.
						try
						{
							var ie = Directory.EnumerateFiles(path, "*.pat", SearchOption.TopDirectoryOnly);
							if (ie != null && Enumerable.Count(ie) > 0)
							{                                
								foreach (string strFile in ie)
								{
									string sFile = Path.Combine(path, strFile);
									if (FileMatchesToSetting(sFile, isIso))
										lst_files.Add(sFile);
								}
							}
						}
						catch { }
					}
				}
				return lst_files;
			}
		}

		public static List<HatchPatternName> HatchPatterns
		{
			get
			{
				List<HatchPatternName> lst_pat = new List<HatchPatternName>();
				List<string> lstFiles = HatchFiles;

				ProgressMeter oMeter = new ProgressMeter();
				// The meter limit equals the file count and advances once per file, so it shows
				// file progress, not pattern progress.
				oMeter.SetLimit(lstFiles.Count);
				oMeter.Start("Ich suche Schraffurmuster...");
				foreach (string strFile in lstFiles)
				{
					lst_pat.AddRange(HatchPatternName.FromFile(strFile));
					oMeter.MeterProgress();
				}
				oMeter.Stop();
				oMeter.Dispose();
				oMeter = null;

				return lst_pat;
			}
		}

	}

}
