using System;
using System.Security.Cryptography;
using System.Text;

namespace GalriTra.Util.Security
{
    /// <summary>
    /// Hashes and ciphers of the meter login: upper-case hex digests of UTF-8 text.
    /// </summary>
    public static class Security
    {
        public static string Md5Encrypt(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        public static string SHA256Encrypt(string text)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        /// <summary>
        /// AES-128 ECB with PKCS7 padding; the key is the 16 bytes of an MD5 digest given as 32 hex
        /// digits. Returns upper-case hex of the cipher text.
        /// </summary>
        public static string AES128ECBCEncrypt(string text, string key)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Convert.FromHexString(key);
                return Convert.ToHexString(aes.EncryptEcb(Encoding.UTF8.GetBytes(text ?? string.Empty), PaddingMode.PKCS7));
            }
        }

        /// <summary>
        /// A random 128-bit value as 32 upper-case hex digits.
        /// </summary>
        public static string Get32DigitHEXString()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        }
    }
}
