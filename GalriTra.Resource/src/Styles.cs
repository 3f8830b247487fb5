using System.Windows;

namespace GalriTra.Resource
{
    /// <summary>
    /// Switches the brand-dependent application resources.
    /// </summary>
    public static class Styles
    {
        /// <summary>
        /// Puts the American version of the brand-dependent images in place: the main window's
        /// home background "icon_win_main_home_bg" takes the "icon_win_main_home_bg_american"
        /// image. The entry is written to the top-level application resources, so it wins over the
        /// merged dictionaries and stays when a language dictionary is swapped.
        /// </summary>
        public static void AmericanVersion()
        {
            Application.Current.Resources["icon_win_main_home_bg"] = Images.Icon_win_main_home_bg_american;
        }
    }
}
