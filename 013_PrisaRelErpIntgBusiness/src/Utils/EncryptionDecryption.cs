using System.Security.Cryptography;
using System.Text;

namespace PrisaRel.ErpIntg.Business.Utils
{
    /// <summary>
    /// Encrypts the settings password (UserConfig:Password) as the API's Crypto does: AES-256 in
    /// CBC mode with the key SHA-256(key), a fresh IV written in front of the cipher text, all as
    /// Base64. EncryptString makes the value to put into appsettings.json; DecryptString reads it.
    /// </summary>
    public static class EncryptionDecryption
    {
        public static string EncryptString(string key, string plainText)
        {
            using var aes = Aes.Create();
            aes.Key = Key(key);
            using var encryptor = aes.CreateEncryptor();
            var plain = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
        }

        /// <summary>
        /// Reverses EncryptString; an empty value stays empty (the settings check reports it). Text
        /// that is not Base64 or was encrypted with another key throws.
        /// </summary>
        public static string DecryptString(string key, string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return cipherText;
            var data = Convert.FromBase64String(cipherText);
            using var aes = Aes.Create();
            aes.Key = Key(key);
            aes.IV = data.Take(aes.BlockSize / 8).ToArray();
            using var decryptor = aes.CreateDecryptor();
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, aes.IV.Length, data.Length - aes.IV.Length));
        }

        private static byte[] Key(string key)
        {
            using var sha = SHA256.Create();
            return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }
    }
}
