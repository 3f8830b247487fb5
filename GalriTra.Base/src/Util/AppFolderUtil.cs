using System;
using System.IO;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// The program's folders. All lie in the folder the program runs from, beside the files it
    /// ships (DB, Doc); the export and template folders are created on first use.
    /// </summary>
    public static class AppFolderUtil
    {
        /// <summary>
        /// The folder the program runs from.
        /// </summary>
        public static string AppFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// The default folder for exported files.
        /// </summary>
        public static string ExportFolder
        {
            get { return GetOrCreateFolder(AppFolder, "Export"); }
        }

        /// <summary>
        /// Holds one folder per device (named by its SN) of live-data layout templates.
        /// </summary>
        public static string LiveDataTemplateFodler
        {
            get { return GetOrCreateFolder(AppFolder, Path.Combine("Template", "LiveData")); }
        }

        /// <summary>
        /// Holds one folder per device (named by its SN) of historical-data layout templates.
        /// </summary>
        public static string HistoricalDataTemplateFodler
        {
            get { return GetOrCreateFolder(AppFolder, Path.Combine("Template", "HistoricalData")); }
        }

        /// <summary>
        /// The folder under root, created (with any missing parents) if it does not exist.
        /// </summary>
        public static string GetOrCreateFolder(string root, string folder)
        {
            var path = Path.Combine(root, folder);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
