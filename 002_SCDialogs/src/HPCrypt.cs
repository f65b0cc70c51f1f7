using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace HPCrypt
{
    // Symmetric Rijndael (AES block size, CBC, PKCS7) encryption of short texts such as the proxy
    // password. The key is derived from the passphrase and salt with PasswordDeriveBytes (hash
    // algorithm and iterations as given), the IV is the UTF-8/ASCII bytes of a 16-character text,
    // KeySize is in bits. The cipher text is Base64.
    public static class HP_Crypt
    {
        public static string Encrypt(string PlainText, string PassPhrase, string SaltValue, string HashAlgorithm, int PasswordIterations, string InitVector, int KeySize)
        {
            byte[] plain = Encoding.UTF8.GetBytes(PlainText ?? string.Empty);
            using (ICryptoTransform enc = CreateCipher(PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize).CreateEncryptor())
            {
                return Convert.ToBase64String(enc.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        // An empty cipher text (a setting never saved) gives an empty text.
        public static string Decrypt(string CipherText, string PassPhrase, string SaltValue, string HashAlgorithm, int PasswordIterations, string InitVector, int KeySize)
        {
            if (string.IsNullOrEmpty(CipherText)) return string.Empty;
            byte[] cipher = Convert.FromBase64String(CipherText);
            using (ICryptoTransform dec = CreateCipher(PassPhrase, SaltValue, HashAlgorithm, PasswordIterations, InitVector, KeySize).CreateDecryptor())
            {
                return Encoding.UTF8.GetString(dec.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static SymmetricAlgorithm CreateCipher(string PassPhrase, string SaltValue, string HashAlgorithm, int PasswordIterations, string InitVector, int KeySize)
        {
            byte[] key;
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(PassPhrase, Encoding.ASCII.GetBytes(SaltValue), HashAlgorithm, PasswordIterations))
            {
                key = password.GetBytes(KeySize / 8);
            }
            RijndaelManaged cipher = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, KeySize = KeySize };
            cipher.Key = key;
            cipher.IV = Encoding.ASCII.GetBytes(InitVector);
            return cipher;
        }
    }
}
