// Cloud API stand-in: draws the captcha code the login window shows, as a PNG data URI.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace CloudServer
{
    /// <summary>
    /// Renders digits with a 3x5 pixel font into a small grey-scale PNG, with a few noise dots.
    /// </summary>
    public static class CaptchaImage
    {
        private const int Scale = 5;
        private static readonly string[] Glyphs =
        {
            "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
            "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111"
        };

        /// <summary>
        /// Returns "data:image/png;base64,..." showing the given digits.
        /// </summary>
        public static string ToDataUri(string digits)
        {
            int width = (digits.Length * 4 + 1) * Scale, height = 7 * Scale;
            var pixels = new byte[height, width];
            var random = new Random(digits.GetHashCode());
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    pixels[y, x] = (byte)(random.Next(12) == 0 ? 150 : 255);
                }
            }
            for (int i = 0; i < digits.Length; i++)
            {
                string glyph = Glyphs[digits[i] - '0'];
                for (int bit = 0; bit < 15; bit++)
                {
                    if (glyph[bit] != '1')
                    {
                        continue;
                    }
                    int left = (1 + i * 4 + bit % 3) * Scale, top = (1 + bit / 3) * Scale;
                    for (int y = 0; y < Scale; y++)
                    {
                        for (int x = 0; x < Scale; x++)
                        {
                            pixels[top + y, left + x] = 30;
                        }
                    }
                }
            }
            return "data:image/png;base64," + Convert.ToBase64String(Png(pixels, width, height));
        }

        private static byte[] Png(byte[,] pixels, int width, int height)
        {
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        zlib.WriteByte(pixels[y, x]);
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian((uint)width).CopyTo(header, 0);
            BigEndian((uint)height).CopyTo(header, 4);
            // 8-bit grey, no interlace.
            header[8] = 8;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            png.Write(BigEndian((uint)data.Length));
            png.Write(body);
            png.Write(BigEndian(~crc));
        }

        private static byte[] BigEndian(uint value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
