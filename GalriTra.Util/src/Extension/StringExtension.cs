using System;
using System.Security.Cryptography;
using System.Text;

namespace GalriTra.Util.Extension
{
    /// <summary>
    /// Check values and MACs of protocol text.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// CRC-16 (polynomial 0xA001, initial 0xFFFF) of the UTF-8 text, high and low bytes swapped,
        /// as 4 upper-case hex digits: "123456789" gives "374B".
        /// </summary>
        public static string ToCrc16AsString(this string text)
        {
            ushort crc = 0xffff;
            foreach (var b in Encoding.UTF8.GetBytes(text ?? string.Empty))
            {
                crc ^= b;
                for (int j = 0; j < 8; j++)
                    crc = (crc & 0x01) > 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return ((ushort)((crc << 8) | (crc >> 8))).ToString("X4");
        }

        /// <summary>
        /// Upper-case hex HMAC-SHA256 of the UTF-8 text keyed by the UTF-8 key.
        /// </summary>
        public static string ToHMACSHA256AsString(this string text, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key ?? string.Empty)))
            {
                return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
            }
        }

        public static bool IsNullOrEmpty(this string text)
        {
            return string.IsNullOrEmpty(text);
        }
    }
}
