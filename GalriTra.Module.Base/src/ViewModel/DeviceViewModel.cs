/*
 * Wraps one device record as a leaf of the device tree so it can sit in a group's Nodes beside
 * sub-groups and be bound in WPF. SN, Title and Icon are read straight from the DeviceInfo model
 * rather than kept here. IsGroup is fixed false and IsNode fixed true, which is how tree code
 * tells this leaf from a group. Parent is left out of JSON output.
 */
using Newtonsoft.Json;
using System.Drawing;
using System.Windows.Media;

namespace GalriTra.Module.Base.ViewModel
{
    [System.ComponentModel.Composition.Export]
    public class DeviceViewModel : GalriTra.Base.ViewModel.ViewModelBase, GalriTra.Base.Model.ITreeNode
    {
        private string sn;
        public string SN
        {
            get
            {
                return DeviceInfo.SN;
            }
        }
        private DAL.Model.DeviceInfoModel deviceInfo;
        /// <summary>
        /// SetProperty is given SN as well as DeviceInfo, since SN has no setter of its own and is
        /// read through DeviceInfo, so swapping the whole model is the only way SN changes from
        /// this class.
        /// </summary>
        public DAL.Model.DeviceInfoModel DeviceInfo { get { return deviceInfo; } set { SetProperty(ref deviceInfo, value, "DeviceInfo", "SN"); } }
        private string title;

        public string Title { get { return DeviceInfo.Name; } set { SetProperty(ref title, value); } }

        private string fullPath;

        public string FullPath
        {
            get { return fullPath; }
        }

        private bool isEnabled;

        public bool IsEnabled { get { return isEnabled; } set { SetProperty(ref isEnabled, value); } }

        private bool isGroup = false;

        public bool IsGroup
        {
            get { return isGroup; }
        }

        private bool isNode = true;

        public bool IsNode
        {
            get { return isNode; }
        }

        private bool isSelected;

        public bool IsSelected { get { return isSelected; } set { SetProperty(ref isSelected, value); } }

        private bool isShowCheckbox;

        public bool IsShowCheckbox { get { return isShowCheckbox; } set { SetProperty(ref isShowCheckbox, value); } }

        private bool? isChecked;

        public bool? IsChecked { get { return isChecked; } set { SetProperty(ref isChecked, value); } }

        private GalriTra.Base.Model.ITreeGroup parent;

        [JsonIgnoreAttribute]
        public GalriTra.Base.Model.ITreeGroup Parent { get { return parent; } set { parent = value; } }
        public DeviceViewModel()
        {
        }
        public DeviceViewModel(DAL.Model.DeviceInfoModel deviceInfoModel)
        {
            DeviceInfo = deviceInfoModel;
        }
        /// <summary>
        /// Builds a fresh model from only SN and name, so every other DeviceInfoModel field keeps
        /// its default; Parent is written to the field directly.
        /// </summary>
        public DeviceViewModel(string sn, string name, GalriTra.Base.Model.ITreeGroup treeGroup)
        {
            this.parent = treeGroup;
            DeviceInfo = new DAL.Model.DeviceInfoModel
            {
                SN = sn,
                Name = name
            };
        }
        public DeviceViewModel(DAL.Model.DeviceInfoModel deviceInfoModel, GalriTra.Base.Model.ITreeGroup treeGroup)
        {
            this.parent = treeGroup;
            DeviceInfo = deviceInfoModel;
        }

        public ImageSource Icon
        {
            get
            {
                return DeviceInfo.Icon;
            }
        }



        /// <summary>
        /// Goes through the IsChecked setter, so change notice is raised; null is passed through
        /// unchanged.
        /// </summary>
        public void SetChecked(bool? isChecked)
        {
            this.IsChecked = isChecked;
        }
    }
}
