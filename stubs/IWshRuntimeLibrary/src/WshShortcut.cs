// Stand-in for the shortcut object of IWshRuntimeLibrary (Windows Script Host, a COM library not
// available here): reads the target out of the Shell Link binary format (.lnk).
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// A shortcut read from a .lnk file: header, optional LinkTargetIDList, then LinkInfo, whose
    /// local base path and common path suffix together give the target.
    /// </summary>
    public class WshShortcut : IWshShortcut
    {
        private const int HeaderSize = 0x4C;
        private const uint HasLinkTargetIDList = 0x1;
        private const uint HasLinkInfo = 0x2;
        private const uint VolumeIDAndLocalBasePath = 0x1;

        public WshShortcut(string fullName)
        {
            FullName = fullName;
            TargetPath = File.Exists(fullName) ? ReadTarget(File.ReadAllBytes(fullName)) : "";
        }

        /// <summary>
        /// The path of the .lnk file.
        /// </summary>
        public string FullName { get; }

        public string TargetPath { get; }

        /// <summary>
        /// The target of a Shell Link, or empty when the data is no link or holds no local path.
        /// </summary>
        private static string ReadTarget(byte[] data)
        {
            if (data.Length < HeaderSize || BitConverter.ToInt32(data, 0) != HeaderSize) return "";
            uint linkFlags = BitConverter.ToUInt32(data, 0x14);
            int offset = HeaderSize;
            if ((linkFlags & HasLinkTargetIDList) != 0)
            {
                offset += 2 + BitConverter.ToUInt16(data, offset);
            }
            if ((linkFlags & HasLinkInfo) == 0 || offset + 0x1C > data.Length) return "";

            int linkInfoHeaderSize = BitConverter.ToInt32(data, offset + 4);
            uint linkInfoFlags = BitConverter.ToUInt32(data, offset + 8);
            if ((linkInfoFlags & VolumeIDAndLocalBasePath) == 0) return "";

            // Headers of 0x24 bytes or more also carry Unicode offsets, which win over the ANSI ones.
            if (linkInfoHeaderSize >= 0x24)
            {
                int basePathUnicode = BitConverter.ToInt32(data, offset + 0x1C);
                int suffixUnicode = BitConverter.ToInt32(data, offset + 0x20);
                return ReadUnicode(data, offset + basePathUnicode) + ReadUnicode(data, offset + suffixUnicode);
            }
            int basePath = BitConverter.ToInt32(data, offset + 0x10);
            int suffix = BitConverter.ToInt32(data, offset + 0x18);
            return ReadAnsi(data, offset + basePath) + ReadAnsi(data, offset + suffix);
        }

        private static string ReadAnsi(byte[] data, int start)
        {
            int end = start;
            while (end < data.Length && data[end] != 0) end++;
            // The ANSI strings are in the code page of the machine that wrote the link.
            var encoding = CodePagesEncodingProvider.Instance.GetEncoding(CultureInfo.InstalledUICulture.TextInfo.ANSICodePage) ?? Encoding.Latin1;
            return encoding.GetString(data, start, end - start);
        }

        private static string ReadUnicode(byte[] data, int start)
        {
            int end = start;
            while (end + 1 < data.Length && (data[end] != 0 || data[end + 1] != 0)) end += 2;
            return Encoding.Unicode.GetString(data, start, end - start);
        }
    }
}
