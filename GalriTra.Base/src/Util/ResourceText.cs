using System.IO;
using System.Runtime.CompilerServices;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// Texts of the language dictionary, for messages made outside a view.
    /// </summary>
    internal static class ResourceText
    {
        /// <summary>
        /// The text under the key; the key itself when the dictionary lacks it, when there is no
        /// WPF application, or when WPF is not there at all (as in tests).
        /// </summary>
        public static string Get(string key)
        {
            try
            {
                var text = FromApplication(key);
                return string.IsNullOrEmpty(text) ? key : text;
            }
            catch (FileNotFoundException)
            {
                return key;
            }
        }

        /// <summary>
        /// Kept apart so that only this method needs the WPF assemblies: compiling it throws
        /// FileNotFoundException where they are missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FromApplication(string key)
        {
            return System.Windows.Application.Current == null ? null : GalriTra.Resource.Strings.GetString(key);
        }
    }
}
