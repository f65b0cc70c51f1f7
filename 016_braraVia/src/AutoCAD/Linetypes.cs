/*
 * Collects the linetype definitions available to the running AutoCAD from the .lin files in its
 * search paths. LinetypeFiles lists those files and uses FileMatchesToSetting to drop the ACAD or
 * ACADISO base file that doesn't fit the current ISO setting. LinetypePatterns parses each listed
 * file with LinetypeDefinition.FromFile under a progress meter and concatenates the results.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.LayerManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.EditorInput;


namespace braraVia.AutoCAD
{
	public static class Linetypes
	{

		/// <summary>
		/// Es handelt sich um eine ACAD- oder ACADISO-Datei, die nicht zum
		/// gerade geladenen Zeichnungsstandards passt.
		/// </summary>
		public static bool FileMatchesToSetting(string strFile, bool isIso)
		{
			string str = Path.GetFileNameWithoutExtension(strFile).ToUpper();
			// Example: with isIso true, "acad.lin" is rejected, while "acadiso.lin" and
			// "custom.lin" are kept. Names are compared in upper case.
			if (str != "ACAD" && str != "ACADISO")
				return true;
			else if ((str == "ACAD" && !isIso))
				return true;
			else if ((str == "ACADISO" & isIso))
				return true;
			else
				return false;
		}

		public static List<string> LinetypeFiles
		{
			get
			{
				List<string> lst_files = new List<string>();
				bool isIso = AcadApp.AcadUsesIsometric;
				
				foreach (string path in AcadApp.AcadSearchPaths)
				{
					if (!Directory.Exists(path))
						continue;
					// No exception is caught here, so a directory that exists but can't be read
					// aborts the whole property with that exception.
					DirectoryInfo dir = new DirectoryInfo(path);
					FileInfo[] airOfFileinfo = dir.GetFiles("*.lin");
					if (airOfFileinfo != null && airOfFileinfo.Length > 0)
					{                        
						foreach (System.IO.FileInfo file in airOfFileinfo)
							if (FileMatchesToSetting(file.FullName, isIso))
								lst_files.Add(file.FullName);
					}
				}
				
				return lst_files;
			}
		}

		public static List<LinetypeDefinition> LinetypePatterns
		{
			get
			{
				List<LinetypeDefinition> lst_pat = new List<LinetypeDefinition>();
				List<string> lstFiles = LinetypeFiles;

				ProgressMeter oMeter = new ProgressMeter();
				// The meter counts files, one step per file, not linetypes.
				oMeter.SetLimit(lstFiles.Count);
				oMeter.Start("Ich suche Linientypen...");
				foreach (string strFile in lstFiles)
				{
					lst_pat.AddRange(LinetypeDefinition.FromFile(strFile));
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
