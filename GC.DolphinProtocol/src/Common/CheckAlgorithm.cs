/*
 * Checksum and keyed-hash helpers: a CRC-16 with reflected polynomial 0xA001 and initial value
 * 0xFFFF, returned byte-swapped, plus HMAC-SHA256 over raw bytes.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GC.DolphinProtocol.Common
{
    public class CheckAlgorithm
    {
        /// <summary>
        /// CRC校验算法，用于校验数据包是否正确
        /// </summary>
        /// <returns>CRC值,高低字节已交换</returns>
        public static ushort Crc16(byte[] data, int startIndex, int len)
        {
            ushort crc = 0xffff;

            // Reading past data.Length throws IndexOutOfRangeException; a len of 0 leaves the
            // value at 0xFFFF.
            for (int i = startIndex; i < startIndex + len; i++)
            {
                crc = (ushort)(crc ^ (data[i] & 0xff));

                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x01) > 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc = (ushort)(crc >> 1);
                }
            }
            // Swaps the two bytes: 0x1234 becomes 0x3412.
            crc = (ushort)(((crc << 8) | (crc >> 8 & 0xff)));
            return crc;
        }
        public static ushort Crc16(byte[] data)
        {
            return Crc16(data, 0, data.Length);
        }

        /// <summary>
        /// HMacSHA256算法计算hash值
        /// </summary>
        public static byte[] HmacSHA256(byte[] data, byte[] macKey)
        {


            // The HMAC object is disposed after the single hash.
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                return hmac.ComputeHash(data);
            }
        }

        public static string GetCheckValue(string dataString)
        {
            // 生成校验值
            var dataBytes = Encoding.UTF8.GetBytes(dataString);
            var check = Crc16(dataBytes);
            // On a little-endian machine GetBytes gives the low byte first, so reversing prints
            // the high byte first: 0x3412 becomes "3412".
            return BitConverter.ToString(BitConverter.GetBytes(check).Reverse().ToArray()).Replace("-", "");
        }
    }
}
