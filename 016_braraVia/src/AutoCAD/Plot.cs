/*
 * Writes and reads plot parameter files made of a fixed 60-entry byte header followed by data
 * compressed by the ZLIB helper. Compression goes input → ZLIB temp file → header plus copied
 * bytes → output, and the temp file is deleted afterwards. Both decompress overloads copy
 * everything after the first 60 bytes into a temp file and hand it to ZLIB.Decompress. One
 * overload writes the result to a given path and reports success; the other returns the
 * decompressed text, or null.
 */
using System;
using System.IO;
using System.Globalization;
using braraVia.Common;

namespace braraVia.AutoCAD
{
    public static class Plot
    {
        #region Variables

        /// <summary>
        /// Written byte for byte in front of the compressed data. Its 60 entries are the bytes that
        /// DecompressPlotParam skips with Position = 60.
        /// </summary>
        private static string[] PlotParamHeader =
        {
            "50", "49", "41", "46", "49", "4C", "45", "56", "45", "52", "53", "49", "4F", "4E",
            "5F", "32", "2E", "30", "2C", "50", "43", "33", "56", "45", "52", "31", "2C", "63",
            "6F", "6D", "70", "72", "65", "73", "73", "0D", "0A", "70", "6D", "7A", "6C", "69",
            "62", "63", "6F", "64", "65", "63", "FF", "FF", "FF", "FF", "FF", "FF", "FF", "00",
            "AF", "FF", "FF", "00"
        };

        #endregion

        #region Methods

        public static bool CompressPlotParam(string strInput, string strOutput)
        {
            bool blnResult = false;
            if (File.Exists(strInput))
            {
                // A missing input or a missing temp file yields false without creating the output.
                string strTempFile = ZLIB.Compress(strInput);
                if (File.Exists(strTempFile))
                {
                    FileStream stream = File.OpenRead(strTempFile);
                    FileStream output = File.Create(strOutput);
                    NumberStyles style = NumberStyles.HexNumber;
                    try
                    {
                        // Each two-character entry is parsed as a hexadecimal byte, so the header
                        // is written before any compressed data.
                        foreach (string str in PlotParamHeader) output.WriteByte(Byte.Parse(str, style));
                        ZLIB.CopyStream(stream, output);
                        blnResult = true;
                    }
                    finally
                    {
                        stream.Close();
                        output.Close();
                    }
                    // Deleted only after both streams are closed in the finally block; an
                    // exception from the copy propagates before this line runs.
                    File.Delete(strTempFile);
                }
            }
            return blnResult;
        }
        public static bool DecompressPlotParam(string strInput, string strOutput)
        {
            bool blnResult = false;
            if (File.Exists(strInput))
            {
                string strTemp = Path.GetTempFileName();
                FileStream output = File.Create(strTemp);
                FileStream stream = File.OpenRead(strInput);
                // Skips the header so that only the compressed payload reaches the temp file.
                stream.Position = 60;
                try
                {
                    int read;
                    while ((read = stream.ReadByte()) >= 0) output.WriteByte((byte)read);
                }
                finally
                {
                    output.Close();
                    stream.Close();
                }
                // A non-null return is treated as success. The temp copy is deleted either way.
                string strTempFile = ZLIB.Decompress(strTemp, strOutput);
                File.Delete(strTemp);
                blnResult = strTempFile != null;
            }
            return blnResult;
        }
        public static string DecompressPlotParam(string strInput)
        {
            if (File.Exists(strInput))
            {
                string strTemp = Path.GetTempFileName();
                FileStream output = File.Create(strTemp);
                FileStream stream = File.OpenRead(strInput);
                stream.Position = 60;
                try
                {
                    int read;
                    while ((read = stream.ReadByte()) >= 0) output.WriteByte((byte)read);
                }
                finally
                {
                    output.Close();
                    stream.Close();
                }
                // This overload gets back the path of a further temp file, which is read and then
                // deleted.
                string strTempFile = ZLIB.Decompress(strTemp);
                File.Delete(strTemp);
                if (strTempFile != null)
                {
                    string strResult = "";
                    // StreamReader with no encoding argument reads as UTF-8, switching only if a
                    // byte order mark says otherwise.
                    StreamReader f = new StreamReader(strTempFile);
                    strResult = f.ReadToEnd();
                    f.Close();
                    File.Delete(strTempFile);
                    return strResult;
                }
                else return null;
            }
            else return null;
        }

        #endregion
    }
}
