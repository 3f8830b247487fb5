/*
 * Shares one settable screenshot command application-wide through a static property.
 */
using System.Windows.Input;

namespace GalriTra.Module.Base.Util
{
    public static class GlobalCommands
    {
        public static ICommand ScreenshotCommand { get; set; }
    }
}
