using System.Security.Cryptography;
using System.Text;
using Bellavex.Restaurant.Business.Config;

namespace Bellavex.Restaurant.Business.Helpers {
    /// <summary>
    /// Keys are read from AppConfig on every call, not in the constructor, because an instance can
    /// be created before AppConfig.PullConfig has set them.
    /// </summary>
    public class Crypto {
        private readonly AppConfig _config;

        public Crypto(AppConfig config) {
            _config = config;
        }

        /// <summary>
        /// AES-256 in CBC mode with a key derived from EncryptSecretKey. A fresh IV is drawn for
        /// every call and written in front of the cipher text, so the same text encrypts
        /// differently each time; compare decrypted values, never encrypted ones. The result is
        /// Base64.
        /// </summary>
        public string Encrypt(string plainText) {
            ArgumentNullException.ThrowIfNull(plainText);
            using var aes = Aes.Create();
            aes.Key = EncryptKey();
            aes.GenerateIV();
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);

            var result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// Reverses Encrypt. Text that is not Base64 or was not encrypted with the same key throws
        /// (FormatException or CryptographicException).
        /// </summary>
        public string Decrypt(string cipherText) {
            ArgumentNullException.ThrowIfNull(cipherText);
            var data = Convert.FromBase64String(cipherText);
            using var aes = Aes.Create();
            var ivLength = aes.BlockSize / 8;
            if (data.Length <= ivLength) {
                throw new CryptographicException("The encrypted text is too short.");
            }

            aes.Key = EncryptKey();
            var plain = aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
            return Encoding.UTF8.GetString(plain);
        }

        /// <summary>
        /// HMAC-SHA256 of the text with HashSecretKey, as upper-case hex. The same text always
        /// gives the same hash, so a stored hash (User.Pin) is checked by hashing the input again
        /// and comparing.
        /// </summary>
        public string CreateHash(string value) {
            ArgumentNullException.ThrowIfNull(value);
            var key = Encoding.UTF8.GetBytes(_config.HashSecretKey);
            return Convert.ToHexString(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(value)));
        }

        /// <summary>
        /// 32 random bytes from the system's cryptographic generator, as upper-case hex.
        /// </summary>
        public string GenerateSecurityStamp() {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        }

        public string GetGuid() {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// SHA-256 of the configured secret, so a secret of any length gives a 256-bit AES key.
        /// </summary>
        private byte[] EncryptKey() {
            return SHA256.HashData(Encoding.UTF8.GetBytes(_config.EncryptSecretKey));
        }
    }
}
