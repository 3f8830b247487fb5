using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// One self-test item. The item's description gives, comma-separated, its name key, the
    /// seconds its warning stays up, the warning text key, the command string that stops the test
    /// and the warning picture key; "null" marks an absent field.
    /// </summary>
    public class DeviceSelfTestModel : ViewModelBase
    {
        private int index;
        private DeviceSelfTestEnum testItem;
        private bool isChecked;
        private bool? result;
        private string errorReason;

        public int Index { get => index; set => SetProperty(ref index, value); }

        public DeviceSelfTestEnum TestItem { get => testItem; set => SetProperty(ref testItem, value); }

        public bool IsChecked { get => isChecked; set => SetProperty(ref isChecked, value); }

        /// <summary>
        /// Null until the item has been tested.
        /// </summary>
        public bool? Result { get => result; set => SetProperty(ref result, value); }

        public string ErrorReason { get => errorReason; set => SetProperty(ref errorReason, value); }

        /// <summary>
        /// True for the items the user must watch (OLED, pulse and digital IO).
        /// </summary>
        public bool IsWarning => Field(2) != null;

        public int TimeOut => Convert.ToInt32(Field(1));

        public string Warning => Strings.GetString(Field(2));

        public string StopFiled => Field(3);

        public string WarningGif => Field(4);

        private string Field(int i)
        {
            string field = TestItem.GetDescription().Split(',')[i];
            return field == "null" ? null : field;
        }
    }
}
