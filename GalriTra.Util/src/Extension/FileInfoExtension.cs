/*
 * Asks the Windows shell, through SHGetFileInfo, for a path's large icon handle and display name.
 * The icon is then converted into a frozen WPF bitmap, and the native handle is released in every
 * case. The constants below are OR'd into a single flags argument, and the struct receives the
 * shell's answer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalriTra.Util.Extension
{
    /// <summary>
    /// What the Windows shell shows for a file (SHGetFileInfo).
    /// </summary>
    public static class FileInfoExtension
    {
        private const uint ShgfiIcon = 0x000000100;
        private const uint ShgfiDisplayName = 0x000000200;
        /// <summary>
        /// Large-icon is the zero flag, so the shell's default size is the large one; it is OR'd
        /// only to state the choice.
        /// </summary>
        private const uint ShgfiLargeIcon = 0x000000000;

        /// <summary>
        /// Sequential Unicode layout matching the shell's file-info record, with fixed inline
        /// buffers of 260 and 80 characters for the two strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ShFileInfo
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref ShFileInfo psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The file's large shell icon and display name, or null when the shell knows no such
        /// file (or off Windows).
        /// </summary>
        public static Tuple<ImageSource, string> LoadFileInfoByPath(this string path)
        {
            if (!OperatingSystem.IsWindows())
            {
                return null;
            }
            var info = new ShFileInfo();
            // A zero return means the shell could not resolve the path; a zero icon handle means
            // no icon came back. Either case gives null, and no handle needs releasing.
            if (SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), ShgfiIcon | ShgfiLargeIcon | ShgfiDisplayName) == IntPtr.Zero || info.hIcon == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                BitmapSource icon = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // Freezing makes the bitmap immutable, so it can be used from threads other than
                // the one that created it.
                icon.Freeze();
                return Tuple.Create<ImageSource, string>(icon, info.szDisplayName);
            }
            finally
            {
                // The shell hands the caller ownership of the icon handle, so it is destroyed
                // here, whether or not the conversion throws.
                DestroyIcon(info.hIcon);
            }
        }
    }
}
