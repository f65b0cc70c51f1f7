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
                if (cKey.StartsWith("."))
                {
                    lstExt.Add("*" + cKey);
                }
            }
            return lstExt;
        }

        // Erstellt eine neue Verknüpfung
        public static void CreateShortCut(string ShortCutName, string ShortCutTarget, string ShortCutArguments, string ShortCutDescription,
            string ShortCutWorkingDirectory, string ShortCutIcon)
        {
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
