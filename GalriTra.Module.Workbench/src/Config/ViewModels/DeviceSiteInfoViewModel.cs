/*
 * Edits a device's site information (name, position, company, address, comment, time zone, time
 * format) and can set the device clock. The time-zone list is built from the system zones, with
 * China Standard Time replaced by a custom entry and Taipei Standard Time left out. Choosing a
 * zone writes its offset and id into DeviceConfigNew. While the time is not being changed,
 * live-data frames for this SN keep DeviceTime and deviceTimeRecord current. Save runs on a
 * background task: it confirms large clock jumps, sends the changed properties over MQTT, rereads
 * the config, sets the time if requested, and then copies the saved fields into DeviceInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalriTra.Base.ViewModel;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;
using Newtonsoft.Json.Linq;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeviceSiteInfoViewModel : ModuleConfigBaseViewModel
    {
        public DeviceSiteInfoViewModel()
        {
            // These property names match the fields this view edits, including the TimeZone and
            // TimeZoneName values that SelectedTimeZoneInfo writes.
            ParamList = new List<string>() { "DeviceName", "Latitude", "Longitude", "Company", "Address", "Comment", "TimeZone", "TimeZoneName", "TimeFormat" };
            // The zone list and the initial selection are built once, in the constructor.
            UpdateData();

        }

        public override void OnLoad()
        {
            base.OnLoad();
            // OnLoad subscribes and Unload unsubscribes, so the device time updates only while the
            // view is loaded.
            Subscribe<LiveDataParameter>(UpdateLiveData);//接收数据函数

        }
        public override void Unload()
        {
            Unsubscribe<LiveDataParameter>(UpdateLiveData);//取消接收数据函数
        }

        #region Binding属性

        private DateTime deviceTime;
        public DateTime DeviceTime
        {
            get { return deviceTime; }
            set { SetProperty(ref deviceTime, value); }
        }

        private bool isChangeTime;
        public bool IsChangeTime
        {
            get { return isChangeTime; }
            set { SetProperty(ref isChangeTime, value); }
        }

        private bool isLocalTime;

        public bool IsLocalTime
        {
            get { return isLocalTime; }
            set
            {
                SetProperty(ref isLocalTime, value);
                if (isLocalTime)
                {
                    // Turning local time on takes a single snapshot of the clock; DeviceTime does
                    // not keep ticking afterwards.
                    DeviceTime = DateTime.Now;
                }
            }
        }

        private ObservableCollection<int> timeZoneItems = new ObservableCollection<int>();
        public ObservableCollection<int> TimeZoneItems
        {
            get { return timeZoneItems; }
            set { timeZoneItems = value; }
        }

        private TimeZoneInfo selectedTimeZoneInfo;
        public TimeZoneInfo SelectedTimeZoneInfo
        {
            get
            {
                return selectedTimeZoneInfo;
            }
            set
            {
                SetProperty(ref selectedTimeZoneInfo, value);
                if (!selectedTimeZoneInfo.IsNull())
                {
                    // The stored offset is the zone's base offset in whole minutes, so UTC+08:00
                    // gives 480. A null selection leaves DeviceConfigNew unchanged.
                    DeviceConfigNew.TimeZone = (int)selectedTimeZoneInfo.BaseUtcOffset.TotalMinutes;
                    DeviceConfigNew.TimeZoneName = selectedTimeZoneInfo.Id;
                }
            }
        }

        private ObservableCollection<TimeZoneInfo> timeZoneInfoItems = new ObservableCollection<TimeZoneInfo>();
        public ObservableCollection<TimeZoneInfo> TimeZoneInfoItems
        {
            get { return timeZoneInfoItems; }
            set { timeZoneInfoItems = value; }
        }


        public Dictionary<TimeFormatEnum, string> TimeFormatItems
        {
            get
            {
                // A new dictionary is built on every get, mapping each TimeFormatEnum value to its
                // description.
                var items = new Dictionary<TimeFormatEnum, string>();
                Array arr = Enum.GetValues(typeof(TimeFormatEnum));//获取一个枚举类型数组，然后遍历它
                foreach (TimeFormatEnum timeFormat in arr)
                {
                    items.Add(timeFormat, timeFormat.GetEnumDescription());
                }

                return items;
            }
        }

        #endregion

        #region Binding命令

        public ICommand LocalTimeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj =>
                    {
                        // The button is enabled only while a time change is being edited.
                        return IsChangeTime;
                    },
                    ExecuteCallback = obj =>
                    {
                        DeviceTime = DateTime.Now;
                    },

                };
            }
        }

        #endregion

        #region 自制函数
        private static string ChinaTimeZoneID = "China Standard Time";//中国时区（北京时间）
        private static string TaipeiTimeZoneID = "Taipei Standard Time";//中国台湾时区
        private static string ChinaTimeZoneNewID = "China Standard Time New";//中国时区（北京时间） 修改过后的id
        private void UpdateData()
        {
            foreach (var item in TimeZoneInfo.GetSystemTimeZones())
            {
                // The China zone is replaced by a custom zone with a new id. It keeps the offset,
                // names and adjustment rules, and its display name adds the second space-separated
                // word of the Taipei zone's display name.
                if (item.Id == ChinaTimeZoneID)//本地系统时区信息为中国时区
                {
                    string splitSign = "";
                    // The separator matches the display name: a full-width comma if the name
                    // already contains one, otherwise a plain comma.
                    if (item.DisplayName.Contains("，"))
                    {
                        splitSign = "，";
                    }
                    else
                    {
                        splitSign = ",";
                    }
                    var displayName = item.DisplayName + splitSign + TimeZoneInfo.FindSystemTimeZoneById(TaipeiTimeZoneID).DisplayName.Split(' ')[1];
                    var item2 = TimeZoneInfo.CreateCustomTimeZone(ChinaTimeZoneNewID, item.BaseUtcOffset, displayName, item.StandardName, item.DaylightName, item.GetAdjustmentRules());
                    TimeZoneInfoItems.Add(item2);
                }
                else
                {
                    // Taipei is left out of the list because the China entry already carries its
                    // name.
                    if (item.Id == TaipeiTimeZoneID)
                    {
                        continue;
                    }
                    TimeZoneInfoItems.Add(item);
                }
            }

            if (!DeviceConfig.TimeZoneName.IsNullOrEmpty())
            {
                // The match is by Id. A stored "China Standard Time" matches nothing, because the
                // list holds the custom id, so FirstOrDefault returns null and nothing is written
                // to DeviceConfigNew.
                SelectedTimeZoneInfo = TimeZoneInfoItems.Where(i => i.Id == DeviceConfig.TimeZoneName).FirstOrDefault();
            }

        }

        public override bool VerifyIsChanged()
        {
            var isChanged = base.VerifyIsChanged();

            if (IsChangeTime)
            {
                // A pending time change counts as a change even when no configuration field
                // differs.
                isChanged = true;
            }

            return isChanged;
        }

        protected override void Save()
        {
            IsLoading = true;
            Task.Run(async () =>
            {
                //判断是否相差2天
                if (JudegeOver2Days())
                {
                    // The save is abandoned when the user declines the large clock-change warning.
                    IsLoading = false;
                    return;
                }
                try
                {
                    await SaveConfig();
                }
                catch (Exception)
                {
                    // Only exceptions are caught here. A false result or the offline return in
                    // SaveConfig still goes on to the copies below.
                    IsLoading = false;
                    RunOnUIThread(() => WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed));
                    return;
                }

                // These copies run after SaveConfig, which rereads the device config when
                // properties were sent.
                DeviceInfo.Name = DeviceConfig.DeviceName;
                DeviceInfo.Latitude = DeviceConfig.Latitude;
                DeviceInfo.Longitude = DeviceConfig.Longitude;
                DeviceInfo.Company = DeviceConfig.Company;
                DeviceInfo.Address = DeviceConfig.Address;
                DeviceInfo.Comment = DeviceConfig.Comment;

                IsLoading = false;
                // Clearing the flag lets UpdateLiveData overwrite DeviceTime again.
                IsChangeTime = false;
            });

        }

        protected override async Task SaveConfig()
        {
            IsLoading = true;
            bool result = true;
            // Nothing is written while the device is offline, and no message is shown. IsLoading
            // stays true until Save clears it.
            if (DeviceInfo.State == StateEnum.Offline)
            {
                return;
            }
            //写入配置值
            if (props.Count > 0)
            {
                // The serializer is limited to the names in props, so only those properties of
                // DeviceConfigNew go into the JSON sent by ConfigChange.
                var jsetting = new Newtonsoft.Json.JsonSerializerSettings();
                jsetting.ContractResolver = new GalriTra.Util.JsonHelper.LimitPropsContractResolver(props, true);
                var data = JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(DeviceConfigNew, Newtonsoft.Json.Formatting.None, jsetting));
                result = await DeviceMqttDataFactory.ConfigChange(DeviceInfo, data);

                //加载配置
                if (result)
                {
                    // The "Load" step runs only after a successful change. The config is reread
                    // and GetConfigData is called in either case.
                    await DeviceMqttDataFactory.ConfigLoad(DeviceInfo, "Load");
                }
                //读取最新的配置
                DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
                GetConfigData();
            }
            // With no properties to send, result stays true, so only the time step can fail. When
            // the config change fails, the time is not set.
            if (result && IsChangeTime)
            {
                if (IsLocalTime)
                {
                    // Local time uses the clock at save time, not the DeviceTime snapshot shown in
                    // the view.
                    result = await SetTime(DateTime.Now);
                }
                else
                {
                    result = await SetTime(DeviceTime);
                }
            }


            // One message reports the combined result of the config step and the time step.
            RunOnUIThread(() =>
            {
                if (result)
                {
                    WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully);
                }
                else
                {
                    WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed);
                }
            });


        }

        private async Task<bool> SetTime(DateTime dateTime)
        {
            return await DeviceMqttDataFactory.SetTime(DeviceInfo, dateTime);
        }

        private bool JudegeOver2Days()
        {
            bool flag = false;
            if (this.isChangeTime == true)
            {
                DateTime curTime;
                if (IsLocalTime)
                {
                    curTime = DateTime.Now;

                }
                else
                {
                    curTime = DeviceTime;
                }
                // The target time is compared with the last device time from live data. A target
                // 60 hours away gives 2.5 days, which is more than 2 and triggers a prompt. If no
                // frame has arrived, deviceTimeRecord is still the DateTime default, so any target
                // triggers the prompt.
                if (Math.Abs((curTime - deviceTimeRecord).TotalDays) > new TimeSpan(2, 0, 0, 0).TotalDays)
                {
                    bool isChangeTime = true;
                    RunOnUIThread(() =>
                    {
                        // The dialog's answer is written into the captured local, and only a true
                        // answer keeps the change.
                        isChangeTime = WinMessageBox.Warnning(Strings.Txt_Function_Config_Initialization_ChangeTime_Warning) == true;
                    });
                    if (!isChangeTime)
                    {
                        flag = true;
                    }

                }
            }

            return flag;
        }

        /// <summary>
        /// This holds the last device time from a live-data frame, recorded while the time was not
        /// being edited. It is the reference for the two-day check.
        /// </summary>
        private DateTime deviceTimeRecord;

        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {

            // Frames are ignored while a time change is pending, so the user's DeviceTime is not
            // overwritten.
            if (SN == liveDataParameter.SN && !isChangeTime)
            {
                DeviceTime = deviceTimeRecord = liveDataParameter.LiveData.Time;
            }

        }


        #endregion
    }
}
