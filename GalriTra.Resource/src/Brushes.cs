/*
 * Exposes named WPF brushes from the running application's resource dictionary as static
 * properties, each reading a fixed key through GetResource on every access. Nothing is cached, so
 * a brush replaced in Application.Current.Resources at run time is picked up on the next read. A
 * key missing from the dictionary yields null instead of an exception.
 */
using System.Windows;
using System.Windows.Media;

namespace GalriTra.Resource
{
    public static class Brushes
    {
        /// <summary>
        /// Returns default(T) when the key is missing; when the key exists but holds an object of
        /// another type, the cast throws InvalidCastException. Application.Current must be set, as
        /// it is in a running WPF application.
        /// </summary>
        static T GetResource<T>(string key)
        {
            T result = default;
            if (Application.Current.Resources.Contains(key))
            {
                result = (T)Application.Current.Resources[key];
            }
            return result;
        }

        #region Cpu status

        /// <summary>
        /// The resource key is its own string literal and need not match the property name, so
        /// renaming a key in XAML means editing the string here.
        /// </summary>
        public static Brush Brush_Cpu_Green
        {
            get { return GetResource<Brush>("brush_cup_normal_green"); }
        }

        public static Brush Brush_Cpu_Yellow
        {
            get { return GetResource<Brush>("brush_cup_high_yellow"); }
        }

        public static Brush Brush_window_bg_white
        {
            get { return GetResource<Brush>("brush_window_bg_white"); }
        }
        public static Brush Brush_Cpu_Red
        {
            get { return GetResource<Brush>("brush_cup_warnning_red"); }
        }

        #endregion
        public static Brush Brush_WinAreaMeasure_Textbrush
        {
            get { return GetResource<Brush>("Brush_LocationMeasurement_winAreaMeasure_textbrush"); }
        }
       #region User Default Buttom Color
        public static Brush Brush_Button_Default_Text_GrayWhite 
        {
            get { return GetResource<Brush>("brush_button_default_text_graywhite"); }
        }
        #endregion
        public static Brush brush_text_edit_border_gry
        {
            get { return GetResource<Brush>("brush_text_edit_border_gry"); }
        }

        #region signal detail 公用A,B plane brush

        public static Brush Brush_LiveData_planeA
        {
            get { return GetResource<Brush>("brush_LiveData_planeA"); }
        }


        public static Brush Brush_LiveData_planeB
        {
            get { return GetResource<Brush>("brush_LiveData_planeB"); }
        }

        public static Brush Brush_LiveData_Snr_Gain_planeA
        {
            get { return GetResource<Brush>("brush_LiveData_Snr_Gain_planeA"); }
        }

        public static Brush Brush_LiveData_Snr_Gain_planeB
        {
            get { return GetResource<Brush>("brush_LiveData_Snr_Gain_planeB"); }
        }
        #endregion
    }
}
