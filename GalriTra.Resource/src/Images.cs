/*
 * Gives code typed access to image resources in the running WPF application's resource dictionary,
 * with one static ImageSource property per fixed key. Every getter forwards to GetResource, which
 * checks for the key in Application.Current.Resources and casts the stored object. Each read
 * repeats the lookup, so it reflects the dictionary at that moment. Missing keys give null, which
 * callers that bind or assign these images must tolerate.
 */
using System.Windows;
using System.Windows.Media;

namespace GalriTra.Resource
{
    public static class Images
    {
        /// <summary>
        /// Public, unlike the brush helper, so other code can fetch any resource by key with its
        /// own type argument, e.g. GetResource&lt;Brush&gt;(key). The Contains check keeps a
        /// missing key from throwing and yields default(T), which is null for reference types. A
        /// stored value of an incompatible type still makes the cast throw InvalidCastException.
        /// </summary>
        public static T GetResource<T>(string key)
        {
            T result = default;
            if (Application.Current.Resources.Contains(key))
            {
                result = (T)Application.Current.Resources[key];
            }
            return result;
        }
        #region int window logo

        /// <summary>
        /// Resolved on each access, so a value assigned once, for example to a window icon, does
        /// not follow later changes to the resource.
        /// </summary>
        public static ImageSource Icon_app_logo
        {
            get => GetResource<ImageSource>("icon_app_logo");
        }
        #endregion
        public static ImageSource Icon_natinal_flag_china
        {
            get => GetResource<ImageSource>("icon_natinal_flag_china");
        }
        public static ImageSource Icon_natinal_flag_russian
        {
            get => GetResource<ImageSource>("icon_natinal_flag_russian");
        }
        public static ImageSource Icon_natinal_flag_america
        {
            get => GetResource<ImageSource>("icon_natinal_flag_america");
        }
        public static ImageSource Icon_natinal_flag_uzbekistan
        {
            get => GetResource<ImageSource>("icon_natinal_flag_uzbekistan");
        }
        public static ImageSource Icon_win_main_home_bg
        {
            get => GetResource<ImageSource>("icon_win_main_home_bg");
        }
        public static ImageSource Icon_win_main_home_bg_american
        {
            get => GetResource<ImageSource>("icon_win_main_home_bg_american");
        }





        /// <summary>
        /// Keys here do not follow the property names; for example, Arrow_Left reads
        /// "icon_arrow_left". The string literal is what must match the XAML resource key.
        /// </summary>
        public static ImageSource Arrow_Left
        {
            get { return GetResource<ImageSource>("icon_arrow_left"); }
        }
        public static ImageSource img_win_helper
        {
            get { return GetResource<ImageSource>("img_win_helper"); }
        }
        public static ImageSource Arrow_Up
        {
            get { return GetResource<ImageSource>("icon_arrow_up"); }
        }

        public static ImageSource Arrow_Right
        {
            get { return GetResource<ImageSource>("icon_arrow_right"); }
        }

        public static ImageSource Arrow_Down
        {
            get { return GetResource<ImageSource>("icon_arrow_down"); }
        }

        #region eye button image

        /// <summary>
        /// The open and closed states use separate keys, so either can be missing on its own and
        /// come back null.
        /// </summary>
        public static ImageSource Icon_EyeOpened
        {
            get { return GetResource<ImageSource>("icon_eye_opened"); }
        }

        public static ImageSource Icon_EyeClosed
        {
            get { return GetResource<ImageSource>("icon_eye_closed"); }
        }

        #endregion


        #region media controls

        public static ImageSource Img_CoverDefault
        {
            get => GetResource<ImageSource>("img_cover_default");
        }

        public static ImageSource Icon_Medialist_Defalt_Cover
        {
            get => GetResource<ImageSource>("icon_medialist_defalt_cover");
        }

        #endregion

        #region devicelist group controls

        /// <summary>
        /// The normal, over and pressed variants are three distinct keys, each resolved
        /// independently on its own read.
        /// </summary>
        public static ImageSource Icon_App_Add_Normal
        {
            get => GetResource<ImageSource>("icon_app_add_normal");
        }

        public static ImageSource Icon_App_Add_Over
        {
            get => GetResource<ImageSource>("icon_app_add_over");
        }

        public static ImageSource Icon_App_Add_Pressed
        {
            get => GetResource<ImageSource>("icon_app_add_pressed");
        }

        public static ImageSource Icon_Devicelist_Group_AllDevice
        {
            get => GetResource<ImageSource>("icon_devicelist_group_alldevice");
        }

        public static ImageSource Icon_Devicelist_Group_Recently
        {
            get => GetResource<ImageSource>("icon_devicelist_group_recently");
        }

        public static ImageSource Icon_Devicelist_Group
        {
            get => GetResource<ImageSource>("icon_devicelist_group");
        }

        #endregion

        #region devicelist controls

        public static ImageSource Img_device
        {
            get => GetResource<ImageSource>("img_device");
        }

        /// <summary>
        /// Each device status has its own key, and the literal's spelling must match the dictionary
        /// entry exactly because the lookup is by string key.
        /// </summary>
        public static ImageSource Icon_WorkBench_Device_Status_Noraml
        {
            get => GetResource<ImageSource>("icon_WorkBench_device_status_noraml");
        }

        public static ImageSource Icon_WorkBench_Device_Status_warning
        {
            get => GetResource<ImageSource>("icon_WorkBench_device_status_warning");
        }

        public static ImageSource Icon_WorkBench_Device_Status_Offline
        {
            get => GetResource<ImageSource>("icon_WorkBench_device_status_offline");
        }

        public static ImageSource Icon_WorkBench_green
        {
            get => GetResource<ImageSource>("icon_WorkBench_green");
        }

        public static ImageSource Icon_WorkBench_red
        {
            get => GetResource<ImageSource>("icon_WorkBench_red");
        }

        #endregion
    }
}
