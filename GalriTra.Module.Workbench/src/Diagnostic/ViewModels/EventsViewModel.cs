using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.HTTPModel;
using GalriTra.Module.DAL.Model;
using GalriTra.Resource;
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
    /// The event-log page: the meter's events within a time span, read when the page opens or on
    /// refresh; events are cleared on the meter one at a time or all together. For a device whose
    /// data come from the cloud, the cloud's events within the span.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EventsViewModel : ModuleBaseViewModel
    {
        private DateTime startTime = DateTime.Now.AddDays(-1);
        private DateTime endTime = DateTime.Now;
        private bool loaded;

        /// <summary>
        /// 事件日志
        /// </summary>
        public ObservableCollection<EventModel> EventItems { get; } = new ObservableCollection<EventModel>();

        /// <summary>
        /// Start of the span read.
        /// </summary>
        public DateTime StartTime { get => startTime; set => SetProperty(ref startTime, value); }

        /// <summary>
        /// End of the span read.
        /// </summary>
        public DateTime EndTime { get => endTime; set => SetProperty(ref endTime, value); }

        public override void OnLoad()
        {
            base.OnLoad();
            loaded = true;
            if (DeviceInfo.IsCanExecute || DeviceInfo.DataFromCloud)
            {
                ReadEvents();
            }
        }

        /// <summary>
        /// Ticking or unticking cloud data reads the events again from the new source; the call
        /// from the base constructor is left to OnLoad.
        /// </summary>
        public override void AfterGetConfigData()
        {
            if (loaded && (DeviceInfo.IsCanExecute || DeviceInfo.DataFromCloud))
            {
                ReadEvents();
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => (DeviceInfo.IsCanExecute || DeviceInfo.DataFromCloud) && !IsLoading,
            ExecuteCallback = obj => ReadEvents()
        };

        /// <summary>
        /// 清除单个事件
        /// </summary>
        public ICommand ClearOneCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
            ExecuteCallback = async obj =>
            {
                if (obj is EventModel eventModel && WinMessageBox.Warnning(Strings.Txt_dlg_Delete_warnning) == true)
                {
                    if (await DeviceMqttDataFactory.DelectEvent(DeviceInfo, eventModel))
                    {
                        EventItems.Remove(eventModel);
                    }
                }
            }
        };

        /// <summary>
        /// 清除全部事件
        /// </summary>
        public ICommand ClearAllCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading && EventItems.Count > 0,
            ExecuteCallback = async obj =>
            {
                if (WinMessageBox.Warnning(Strings.Txt_Function_Diagnostic_Alarms_Warning_ClearEvent) == true)
                {
                    IsLoading = true;
                    // The whole log, not only the span shown.
                    foreach (var eventModel in await DeviceMqttDataFactory.ReadEvents(DeviceInfo))
                    {
                        await DeviceMqttDataFactory.DelectEvent(DeviceInfo, eventModel);
                    }
                    IsLoading = false;
                    ReadEvents();
                }
            }
        };

        private async void ReadEvents()
        {
            IsLoading = true;
            var events = DeviceInfo.DataFromCloud ? await ReadCloudEvents() : (await DeviceMqttDataFactory.ReadEventsByTime(DeviceInfo, StartTime, EndTime)).EventInfo;
            EventItems.Clear();
            foreach (var item in events)
            {
                EventItems.Add(item);
            }
            IsLoading = false;
        }

        /// <summary>
        /// The cloud keeps each event with the time it was sent; an empty list stands for a failed
        /// request.
        /// </summary>
        private async Task<List<EventModel>> ReadCloudEvents()
        {
            var result = await DeviceHttpDataFactory.CloudGetData<CloudEventLogWithTime>(DeviceInfo, HTTPDataType.Event, StartTime, EndTime);
            return result.ResultBool ? ((List<CloudEventLogWithTime>)result.ResultObject).Select(item => item.value).ToList() : new List<EventModel>();
        }
    }
}
