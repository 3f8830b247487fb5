// Stand-in for IWshRuntimeLibrary.WshShell (Windows Script Host, a COM library not available here).
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Opens shell shortcuts without COM, by reading the .lnk file itself.
    /// </summary>
    public class WshShell
    {
        /// <summary>
        /// Returns the shortcut stored at the path, as an <see cref="IWshShortcut"/>.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }
}
