/*
 * Static helpers that share no state. They cover registry lookups of file extensions and their
 * descriptions, and a case-insensitive closest-match search over a string list. They also create
 * shortcut files through the Windows Script Host COM library and provide an Encrypt/Decrypt pair,
 * where text encrypted with one passphrase decrypts only with that same passphrase.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using IWshRuntimeLibrary;

namespace HPClasses
{
    public class HPGeneral
    {
        // Liefert eine Liste aller Dateiendungen zurück, die registriert wurden (basierend auf den Registry-ClassesRoot-Einträgen)
        public static List<string> GetRegisteredFileTypes()
        {
            RegistryKey objRegistry = Registry.ClassesRoot;
            string[] cSubKeys = objRegistry.GetSubKeyNames();
            List<string> lstExt = new List<string>();
            foreach (string cKey in cSubKeys)
            {
                if (cKey == string.Empty)
                    continue;
                // Only extension keys such as ".txt" are kept, and they are returned with a
                // wildcard as "*.txt"; class keys like "txtfile" are skipped.
                if (cKey.StartsWith("."))
                {
                    lstExt.Add("*" + cKey);
                }
            }
            return lstExt;
        }

        // Beschreibung eines Dateityps für Dateidialoge, z.B. ".dwg" -> Text der in HKCR\.dwg eingetragenen Klasse,
        // ohne Registry-Eintrag "DWG-Datei"
        public static string GetFileDescription(string Extension)
        {
            string cDescription = null;
            using (RegistryKey objExt = Registry.ClassesRoot.OpenSubKey(Extension))
            {
                // The default value of HKCR\<ext> names a class key, and that key's own default
                // value holds the readable description. A missing key or value at either step
                // leaves the description null, which triggers the fallback.
                string cClass = objExt?.GetValue("") as string;
                if (!string.IsNullOrEmpty(cClass))
                    using (RegistryKey objClass = Registry.ClassesRoot.OpenSubKey(cClass))
                        cDescription = objClass?.GetValue("") as string;
            }
            return string.IsNullOrEmpty(cDescription) ? Extension.TrimStart('.').ToUpper() + "-Datei" : cDescription;
        }

        // Liefert den Eintrag aus List, der Value am ähnlichsten ist (kleinste Levenshtein-Distanz, ohne
        // Groß-/Kleinschreibung), als "Eintrag#Distanz", bei leerer Liste einen Leerstring
        public static string GetNearestString(string Value, List<string> List)
        {
            string cNearest = string.Empty;
            int nMin = int.MaxValue;
            foreach (string cEntry in List)
            {
                // Both strings are upper-cased, so "abc" and "ABC" are at distance 0.
                string a = Value.ToUpper(), b = cEntry.ToUpper();
                // Single-row Levenshtein table: d[j] holds the distance between the first i
                // characters of Value and the first j characters of the entry. diag keeps the
                // previous row's value one column to the left.
                int[] d = new int[b.Length + 1];
                for (int j = 0; j <= b.Length; j++) d[j] = j;
                for (int i = 1; i <= a.Length; i++)
                {
                    int diag = d[0];
                    d[0] = i;
                    for (int j = 1; j <= b.Length; j++)
                    {
                        int up = d[j];
                        // Takes the smallest cost of deletion, insertion and substitution; a
                        // substitution costs 0 when the characters match.
                        d[j] = Math.Min(Math.Min(d[j] + 1, d[j - 1] + 1), diag + (a[i - 1] == b[j - 1] ? 0 : 1));
                        diag = up;
                    }
                }
                // The strict less-than keeps the first entry among equal distances. Example: Value
                // "kitten" against ["sitting", "mitten"] gives distances 3 and 1, so the result is
                // "mitten#1".
                if (d[b.Length] < nMin)
                {
                    nMin = d[b.Length];
                    cNearest = cEntry + "#" + nMin.ToString();
                }
            }
            return cNearest;
        }

        // Erstellt eine neue Verknüpfung
        public static void CreateShortCut(string ShortCutName, string ShortCutTarget, string ShortCutArguments, string ShortCutDescription,
            string ShortCutWorkingDirectory, string ShortCutIcon)
        {
            // Any failure is swallowed, so the caller cannot tell whether the shortcut was
            // written.
            try
            {
                // Shell-Objekt erstellen
                WshShell objWshShell = new WshShell();

                // Neue Verknüpfung
                IWshShortcut objShortCut = (IWshShortcut)objWshShell.CreateShortcut(ShortCutName);

                // Die notwendigen Parameter
                objShortCut.TargetPath = ShortCutTarget;
                objShortCut.Arguments = ShortCutArguments;
                objShortCut.Description = ShortCutDescription;
                objShortCut.WorkingDirectory = ShortCutWorkingDirectory;
                objShortCut.IconLocation = ShortCutIcon;

                // Speichern
                objShortCut.Save();
            }
            catch
            {
            }
        }

        // Verschlüsselt einen Eingabestring
        //  EncryptString: Die Eingabe, die verschlüsselt werden soll
        //  Hash: Der Verschlüsselungsstring
        public static string Encrypt(string EncryptString, string Hash)
        {
            string cMessage = string.Empty;
            byte[] bData = UTF8Encoding.UTF8.GetBytes(EncryptString);
            using (MD5CryptoServiceProvider objMD5 = new MD5CryptoServiceProvider())
            {
                // The passphrase is hashed with MD5 into 16 bytes, which TripleDES takes as a
                // two-part key. ECB mode uses no IV, so the same input and passphrase always
                // produce the same Base64 output.
                byte[] bKeys = objMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(Hash));
                using (TripleDESCryptoServiceProvider objTripleDes = new TripleDESCryptoServiceProvider() 
                { Key = bKeys, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
                {
                    ICryptoTransform obj = objTripleDes.CreateEncryptor();
                    byte[] bBinary = obj.TransformFinalBlock(bData, 0, bData.Length);
                    cMessage = Convert.ToBase64String(bBinary, 0, bBinary.Length);
                }
            }
            return cMessage;
        }

        // Entschlüsselt einen Eingabestring
        //  EncryptedString: Die Eingabe, die entschlüsselt werden soll
        //  Hash: Der Verschlüsselungsstring
        public static string Decrypt(string EncryptedString, string Hash)
        {
            string Result = string.Empty;
            // Input that is not valid Base64 throws here. A wrong passphrase typically fails the
            // PKCS7 padding check in TransformFinalBlock and throws as well; no exception is
            // caught.
            byte[] bBinary = Convert.FromBase64String(EncryptedString);
            using (MD5CryptoServiceProvider objMD5 = new MD5CryptoServiceProvider())
            {
                byte[] bKeys = objMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(Hash));
                using (TripleDESCryptoServiceProvider objTripleDes = new TripleDESCryptoServiceProvider()
                { Key = bKeys, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
                {
                    ICryptoTransform obj = objTripleDes.CreateDecryptor();
                    byte[] bData = obj.TransformFinalBlock(bBinary, 0, bBinary.Length);
                    Result = UTF8Encoding.UTF8.GetString(bData);
                }
            }
            return Result;
        }
    }
}
