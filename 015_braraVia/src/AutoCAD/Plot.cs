using braraVia.Common;
using System.IO;

namespace braraVia.AutoCAD
{
    /// <summary>
    /// A .pmp file is the fixed header below followed directly by the zlib stream of the plot
    /// settings.
    /// </summary>
    public static class Plot
    {
        // zdroj informací
        //  .plotsettings a             .zlib/.gz
        // 50 49 41 46 49 4C 45 56      45 52 53 49 4F 4E 5F 32      2E 30 2C 50 43 33 56 45      52 31 2C 63 6F 6D 70 72
        // 65 73 73 0D 0A 70 6D 7A      6C 69 62 63 6F 64 65 63      FF FF FF FF FF FF FF 00      AF FF FF 00                                     
        private static string[] PlotParamHeader = {"50", "49", "41", "46", "49", "4C", "45", "56", "45", "52", "53", "49", "4F", "4E", "5F", "32", "2E", "30", "2C", "50", "43", "33", "56", "45",
         "52", "31", "2C", "63", "6F", "6D", "70", "72", "65", "73", "73", "0D", "0A", "70", "6D", "7A", "6C", "69", "62", "63", "6F", "64", "65", "63", "FF", "FF", "FF", "FF", "FF", "FF", "FF",
         "00", "AF", "FF", "FF", "00" };
        /// <summary>
        /// Kompresní algoritmus pro *.pmp
        /// </summary>
        /// <param name="strInput">tmpAC$0000000000.plotsettings</param>
        /// <param name="strOutput">*.pmp</param>
        public static bool CompressPlotParam(string strInput, string strOutput)
        {
            bool result = false;
            if (File.Exists(strInput))
            {
                //nejdříve zkomprimuji svoje odesílaná data
                string zlib = braraVia.Common.ZLIB.Compress(strInput);
                //pokud mám zkomprimováno
                if (File.Exists(zlib))
                {
                    // The temporary zlib file is opened before the output is created, so it can be
                    // deleted once copying ends.
                    FileStream fsRead = File.OpenRead(zlib);
                    //a nyní dám dohromady pomocí streamů cílový soubor
                    FileStream fsWrite = File.Create(strOutput);
                    System.Globalization.NumberStyles hex = System.Globalization.NumberStyles.HexNumber;
                    try
                    {
                        //nejdříve otcísnu hlavičku
                        foreach (string strNext in PlotParamHeader) fsWrite.WriteByte(byte.Parse(strNext, hex));
                        //a ted do streamu stepnouz
                        braraVia.Common.ZLIB.CopyStream(fsRead, fsWrite);
                        result = true;
                    }
                    finally
                    {
                        // Streams are closed even when writing fails, but result stays false then
                        // and the temp zlib file is not deleted.
                        fsRead.Close(); fsWrite.Close();
                    }
                    //a smažu temp soubor
                    File.Delete(zlib);
                }
            }
            return result;
        }
        /// <summary>
        /// Dekomprese *.pmp
        /// </summary>
        /// <param name="strInput">*.pmp</param>
        /// <param name="strOutput">.plotsettings</param>
        public static bool DecompressPlotParam(string strInput, string strOutput)
        {
            bool result = false;
            if (File.Exists(strInput))
            {
                string strTemp = Path.GetTempFileName();
                FileStream fsWrite = File.Create(strTemp), fsRead = File.OpenRead(strInput);
                //přeskočím hlavičku
                fsRead.Position = PlotParamHeader.Length;
                int i;
                try
                {
                    //zkopíruji do temp souboru čistý zlib obsah
                    while ((i = fsRead.ReadByte()) >= 0) fsWrite.WriteByte((byte)i);
                }
                finally
                {
                    fsWrite.Close(); fsRead.Close();
                }

                string strUnzip = Common.ZLIB.Decompress(strTemp, strOutput);
                File.Delete(strTemp);
                // Success is judged only by Decompress returning a path.
                result = strUnzip != null;
            }
            return result;
        }
        /// <summary>
        /// Returns the decompressed text, or null when the input is missing or decompression fails;
        /// the intermediate files are deleted.
        /// </summary>
        public static string DecompressPlotParam(string strInput)
        {
            if (File.Exists(strInput))
            {
                string strTemp = Path.GetTempFileName();
                FileStream fsWrite = File.Create(strTemp), fsRead = File.OpenRead(strInput);
                //přeskočím hlavičku
                fsRead.Position = PlotParamHeader.Length;
                int i;
                try
                {
                    //zkopíruji do temp souboru čistý zlib obsah
                    while ((i = fsRead.ReadByte()) >= 0) fsWrite.WriteByte((byte)i);
                }
                finally
                {
                    fsWrite.Close(); fsRead.Close();
                }

                string strUnzip = Common.ZLIB.Decompress(strTemp);
                File.Delete(strTemp);
                if (strUnzip != null)
                {
                    string result = "";
                    StreamReader sr = new StreamReader(strUnzip);
                    result = sr.ReadToEnd();
                    sr.Close();
                    File.Delete(strUnzip);
                    return result;
                }
                else return null;
            }
            else return null;
        }
    }
}
