using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Resource;
using GalriTra.Util;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// The event-log page: the meter's event log, read when the page opens or on refresh; events
    /// are cleared on the meter one at a time or all together.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EventsViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// 事件日志
        /// </summary>
        public ObservableCollection<EventModel> EventItems { get; } = new ObservableCollection<EventModel>();

        public override void OnLoad()
        {
            base.OnLoad();
            if (DeviceInfo.IsCanExecute)
            {
                ReadEvents();
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand RefreshCommand => new GenericCommand()
        {
            CanExecuteCallback = obj => DeviceInfo.IsCanExecute && !IsLoading,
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
                    foreach (var eventModel in EventItems.ToList())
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
            var events = await DeviceMqttDataFactory.ReadEvents(DeviceInfo);
            EventItems.Clear();
            foreach (var item in events)
            {
                EventItems.Add(item);
            }
            IsLoading = false;
        }
    }
}
