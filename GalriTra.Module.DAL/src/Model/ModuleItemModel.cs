/*
 * Describes one entry of a module list for binding: its kind, permission identification, region
 * and cloud flag. It also exposes a title and an icon, which are not stored but looked up from the
 * string and image resources by the stored keys each time they are read.
 */
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Base.ViewModel;
using GalriTra.Resource;
using System.Windows.Media;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
	/// 模块项模型
	/// </summary>
	public class ModuleItemModel : ViewModelBase
    {
        private ModuleKind moduleKind;
        /// <summary>
        /// 模块类型
        /// </summary>
        public ModuleKind ModuleKind
        {
            get { return moduleKind; }
            set { SetProperty(ref moduleKind, value); }
        }

        /// <summary>
        /// Setting TitleKey also reports Title. Title has no field of its own and is looked up from
        /// this key on every read.
        /// </summary>
        private string titleKey;

        /// <summary>
        /// 标题 key
        /// </summary>
        public string TitleKey { get => titleKey; set => SetProperty(ref titleKey, value, "TitleKey", "Title"); }


        /// <summary>
		/// 标题
		/// </summary>
		public string Title
        {
            get { return Strings.GetString(TitleKey); }
        }

        private string iconKey;
        /// <summary>
        /// 图标 
        /// </summary>
        public string IconKey
        {
            get { return iconKey; }
            // Passes "Icon" as well as "IconKey", so bindings to the image refresh when the key
            // changes. Icon keeps no cached image.
            set { SetProperty(ref iconKey, value, "IconKey", "Icon"); }
        }
        /// <summary>
		/// 图片 
		/// </summary>
		public ImageSource Icon
        {
            get { return Images.GetResource<ImageSource>(IconKey); }
        }

        private IdentificationEnum identification;
        /// <summary>
        /// 权限标识
        /// </summary>
        public IdentificationEnum Identification { get => identification; set => SetProperty(ref identification, value); }

        private string regionContract;
        /// <summary>
        /// 区域
        /// </summary>
        public string RegionContract { get => regionContract; set => SetProperty(ref regionContract, value, "Region"); }

        /// <summary>
        /// 获取或设置云模块
        /// </summary>
        public bool CloudModule { get; set; }

        /// <summary>
		/// 属性更改标题
		/// </summary>
		public void PropertyChangedTitle()
        {
            // Reports both names without changing the key. A caller can use this to make Title
            // re-read Strings.GetString when the text behind the same key changes.
            this.OnPropertyChanged("TitleKey", "Title");
        }
    }
}
