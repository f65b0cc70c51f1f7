using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using braraVia.Common;

namespace braraVia.Analyse
{
    // Gap piece of Export (017_braraVia/src/Analyse/Export.cs), written from its callers in ScFunctions
    // (selratix_survey_exportpointstodbf: "PUNEX"; selratix_scanalyse_exportstrucmeasureanalysistable: "nutzwert_overview", "_stat_sn").
    public static partial class Export
    {
        /// <summary>
        /// Schreibt die Datensätze als dBase-III-Tabelle (Felder nach den Schlüsseln des ersten Datensatzes, höchstens 10
        /// Zeichen; Zahlen als N, alles andere als C). Die Datei: ist strDbfFile angegeben, dessen Ordner und Name (ohne
        /// Endung) mit strSuffix, sonst strTable mit strSuffix im Datenordner der Zeichnung, immer mit der Endung .dbf.
        /// Gibt die geschriebene Datei zurück, null im Fehlerfall.
        /// </summary>
        public static string ExportToDbf(string strDbfFile, string strTable, DataRecords lstRecords, string strSuffix)
        {
            if (lstRecords == null || lstRecords.Count == 0) return null;
            if (string.IsNullOrEmpty(strDbfFile))
                strDbfFile = Path.Combine(braraVia.SelraTix.Projects.GetDrawingDataDir(braraVia.AutoCAD.Docs.CurrentFile), strTable + strSuffix + ".dbf");
            else
                strDbfFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(strDbfFile)), Path.GetFileNameWithoutExtension(strDbfFile) + strSuffix + ".dbf");
            try
            {
                Encoding oEnc = Encoding.GetEncoding(1252);
                string[] arrKeys = lstRecords[0].Keys.ToArray();
                bool[] arrNum = arrKeys.Select(k => lstRecords.All(r => !r.ContainsKey(k) || r[k] == null || r[k] is DBNull || IsNumber(r[k]))).ToArray();
                string[][] arrText = lstRecords.Select(r => arrKeys.Select((k, i) => !r.ContainsKey(k) || r[k] == null || r[k] is DBNull ? "" : arrNum[i] ? System.Convert.ToDouble(r[k]).ToString("0.######", CultureInfo.InvariantCulture) : r[k].ToString()).ToArray()).ToArray();
                int[] arrLen = arrKeys.Select((k, i) => Math.Min(254, Math.Max(arrNum[i] ? 18 : 1, arrText.Max(t => oEnc.GetByteCount(t[i]))))).ToArray();
                using (BinaryWriter w = new BinaryWriter(File.Create(strDbfFile)))
                {
                    DateTime d = DateTime.Today;
                    w.Write((byte)3); w.Write((byte)(d.Year - 1900)); w.Write((byte)d.Month); w.Write((byte)d.Day);
                    w.Write(lstRecords.Count);
                    w.Write((ushort)(32 + 32 * arrKeys.Length + 1));
                    w.Write((ushort)(1 + arrLen.Sum()));
                    w.Write(new byte[17]); w.Write((byte)0x57); w.Write(new byte[2]);
                    for (int i = 0; i < arrKeys.Length; i++)
                    {
                        byte[] aName = new byte[11];
                        Encoding.ASCII.GetBytes(arrKeys[i].ToUpperInvariant(), 0, Math.Min(10, arrKeys[i].Length), aName, 0);
                        w.Write(aName); w.Write((byte)(arrNum[i] ? 'N' : 'C')); w.Write(new byte[4]);
                        w.Write((byte)arrLen[i]); w.Write((byte)(arrNum[i] ? 6 : 0)); w.Write(new byte[14]);
                    }
                    w.Write((byte)0x0D);
                    foreach (string[] t in arrText)
                    {
                        w.Write((byte)' ');
                        for (int i = 0; i < arrKeys.Length; i++)
                        {
                            byte[] aVal = oEnc.GetBytes(arrNum[i] ? t[i].PadLeft(arrLen[i]) : t[i].PadRight(arrLen[i]));
                            w.Write(aVal, 0, arrLen[i]);
                        }
                    }
                    w.Write((byte)0x1A);
                }
                return strDbfFile;
            }
            catch { return null; }
        }

        private static bool IsNumber(object o) => o is int || o is long || o is short || o is double || o is float || o is decimal;
    }
}
