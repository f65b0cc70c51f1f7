using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace braraVia.Common
{
    /// <summary>
    /// Packen und Entpacken im zlib-Format (RFC 1950: 2 Byte Kopf, Deflate-Daten, Adler-32-Prüfsumme),
    /// wie es z.B. die Plot-Parameterdateien (PC3/PMP) nach ihrem Kopf und die Passwortdatei enthalten.
    /// </summary>
    public static class ZLIB
    {
        /// <summary>
        /// Kopiert den Rest von input nach output.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8192];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
                output.Write(buffer, 0, len);
            output.Flush();
        }

        private static byte[] Compress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.WriteByte(0x78);
                ms.WriteByte(0x9C);
                using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
                    ds.Write(data, 0, data.Length);
                uint adler = Adler32(data);
                ms.WriteByte((byte)(adler >> 24));
                ms.WriteByte((byte)(adler >> 16));
                ms.WriteByte((byte)(adler >> 8));
                ms.WriteByte((byte)adler);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Entpackt zlib-Daten; null, wenn Kopf oder Prüfsumme nicht stimmen oder die Daten defekt sind.
        /// </summary>
        private static byte[] Decompress(byte[] data)
        {
            if (data.Length < 6 || (data[0] & 0x0F) != 8 || ((data[0] << 8) | data[1]) % 31 != 0) return null;
            try
            {
                byte[] result;
                using (MemoryStream input = new MemoryStream(data, 2, data.Length - 6))
                using (DeflateStream ds = new DeflateStream(input, CompressionMode.Decompress))
                using (MemoryStream output = new MemoryStream())
                {
                    CopyStream(ds, output);
                    result = output.ToArray();
                }
                int n = data.Length - 4;
                uint adler = (uint)(data[n] << 24 | data[n + 1] << 16 | data[n + 2] << 8 | data[n + 3]);
                return adler == Adler32(result) ? result : null;
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        private static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (byte x in data)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        /// <summary>
        /// Packt die Datei in eine temporäre Datei und gibt deren Namen zurück; der Aufrufer löscht sie.
        /// </summary>
        public static string Compress(string strInput)
        {
            string strTemp = Path.GetTempFileName();
            File.WriteAllBytes(strTemp, Compress(File.ReadAllBytes(strInput)));
            return strTemp;
        }

        /// <summary>
        /// Entpackt die Datei nach strOutput und gibt strOutput zurück; null, wenn die Daten nicht
        /// entpackt werden können.
        /// </summary>
        public static string Decompress(string strInput, string strOutput)
        {
            byte[] data = Decompress(File.ReadAllBytes(strInput));
            if (data == null) return null;
            File.WriteAllBytes(strOutput, data);
            return strOutput;
        }

        /// <summary>
        /// Entpackt die Datei in eine temporäre Datei und gibt deren Namen zurück (der Aufrufer
        /// löscht sie); null, wenn die Daten nicht entpackt werden können.
        /// </summary>
        public static string Decompress(string strInput)
        {
            byte[] data = Decompress(File.ReadAllBytes(strInput));
            if (data == null) return null;
            string strTemp = Path.GetTempFileName();
            File.WriteAllBytes(strTemp, data);
            return strTemp;
        }

        /// <summary>
        /// Schreibt den Text gepackt in die Datei; false, wenn die Datei nicht geschrieben werden kann.
        /// </summary>
        public static bool CompressText(string strText, string strFile)
        {
            try
            {
                File.WriteAllBytes(strFile, Compress(Encoding.UTF8.GetBytes(strText)));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Liest den gepackten Text aus der Datei; null, wenn er nicht entpackt werden kann.
        /// </summary>
        public static string DecompressText(string strFile)
        {
            byte[] data = Decompress(File.ReadAllBytes(strFile));
            return data == null ? null : Encoding.UTF8.GetString(data);
        }
    }
}
