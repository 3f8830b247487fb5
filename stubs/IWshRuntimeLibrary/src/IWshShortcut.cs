// Stand-in for IWshRuntimeLibrary.IWshShortcut (Windows Script Host, a COM library not available here).
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// A shell shortcut (.lnk) as read from its file.
    /// </summary>
    public interface IWshShortcut
    {
        /// <summary>
        /// The path the shortcut points at; empty when the file is missing or names no local path.
        /// </summary>
        string TargetPath { get; }
    }
}
