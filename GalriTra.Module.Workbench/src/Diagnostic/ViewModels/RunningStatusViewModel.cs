using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.HTTPModel;
using GalriTra.Module.DAL.Model;
using GalriTra.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The alarm-log page: the meter's whole alarm log when the page opens, or the entries raised
    /// within a time span; for a device whose data come from the cloud, the cloud's alarm entries
    /// of that span.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RunningStatusViewModel : ModuleBaseViewModel
    {
        private DateTime startTime = DateTime.Now.AddDays(-1);
        private DateTime endTime = DateTime.Now;
        private bool loaded;

        /// <summary>
        /// 报警日志
        /// </summary>
        public ObservableCollection<AlarmModel> AlarmItems { get; } = new ObservableCollection<AlarmModel>();

        /// <summary>
        /// Start of the span a query asks for.
        /// </summary>
        public DateTime StartTime { get => startTime; set => SetProperty(ref startTime, value); }

        /// <summary>
        /// End of the span a query asks for.
        /// </summary>
        public DateTime EndTime { get => endTime; set => SetProperty(ref endTime, value); }

        public override void OnLoad()
        {
            base.OnLoad();
            loaded = true;
            if (DeviceInfo.IsCanExecute)
            {
                Load(() => DeviceMqttDataFactory.ReadAlarmLogs(DeviceInfo));
            }
            else if (DeviceInfo.DataFromCloud)
            {
                Load(ReadCloudAlarms);
            }
        }

        /// <summary>
        /// 按时间查询报警日志
        /// </summary>
        public ICommand QueryCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => !IsLoading && StartTime < EndTime && (DeviceInfo.IsCanExecute || DeviceInfo.DataFromCloud),
            ExecuteCallback = obj =>
            {
                if (DeviceInfo.DataFromCloud)
                {
                    Load(ReadCloudAlarms);
                }
                else
                {
                    Load(async () => (await DeviceMqttDataFactory.ReadAlarmLogsByTime(DeviceInfo, StartTime, EndTime)).AlarmInfo);
                }
            }
        };

        /// <summary>
        /// Ticking or unticking cloud data queries the span again from the new source; the call
        /// from the base constructor is left to OnLoad.
        /// </summary>
        public override void AfterGetConfigData()
        {
            if (loaded && (DeviceInfo.IsCanExecute || DeviceInfo.DataFromCloud))
            {
                QueryCommand.Execute(null);
            }
        }

        private async void Load(Func<Task<List<AlarmModel>>> read)
        {
            IsLoading = true;
            var alarms = await read();
            AlarmItems.Clear();
            foreach (var item in alarms)
            {
                AlarmItems.Add(item);
            }
            IsLoading = false;
        }

        /// <summary>
        /// The cloud keeps each alarm with the time it was sent; an empty list stands for a failed
        /// request.
        /// </summary>
        private async Task<List<AlarmModel>> ReadCloudAlarms()
        {
            var result = await DeviceHttpDataFactory.CloudGetData<CloudAlarmLogWithTime>(DeviceInfo, HTTPDataType.Alarm, StartTime, EndTime);
            return result.ResultBool ? ((List<CloudAlarmLogWithTime>)result.ResultObject).Select(item => item.value).ToList() : new List<AlarmModel>();
        }
    }
}
