using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// The program's settings: "key=value" lines in AppConfig.ini beside the program. The program
    /// ships the file with its defaults; updates are written back to it at once.
    /// </summary>
    public static class AppConfigUtil
    {
        private static readonly object sync = new object();

        /// <summary>
        /// The settings file.
        /// </summary>
        private static string FilePath
        {
            get { return Path.Combine(AppFolderUtil.AppFolder, "AppConfig.ini"); }
        }

        /// <summary>
        /// The value stored under the key; null when the key or the file is missing.
        /// </summary>
        public static string GetValue(string key)
        {
            lock (sync)
            {
                return Read().TryGetValue(key, out var value) ? value : null;
            }
        }

        /// <summary>
        /// Stores the value under the key, adding the key if it is new, and saves the file.
        /// </summary>
        public static void UpdateAppConfig(string key, string value)
        {
            lock (sync)
            {
                var settings = Read();
                settings[key] = value;
                File.WriteAllLines(FilePath, settings.Select(setting => setting.Key + "=" + setting.Value));
            }
        }

        private static Dictionary<string, string> Read()
        {
            var settings = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var index = line.IndexOf('=');
                    if (index > 0)
                    {
                        settings[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                    }
                }
            }
            return settings;
        }
    }
}
