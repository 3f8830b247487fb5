/*
 * Runs one device tab: it hosts a Prism region named after the device's serial number, and its
 * commands load modules, the data recorder or recorded playback into that region. While the device
 * is Online, a long-running loop reads live data and alarms at a fixed interval. It turns them
 * into a tri-state Status and publishes them as a LiveDataParameter. Playback frames, language
 * changes and manual refreshes arrive as subscribed events. OnClose cancels the loop, closes the
 * hosted module and drops the subscriptions. DeviceInfo, the cancellation source and Status are
 * shared by the loop, the commands and the event handlers.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.NativeAPI;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalriTra.Util.Extension;
using GalriTra.Resource;
using GalriTra.Base.ViewModel;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// With MEF's NonShared policy, each import creates a new instance, so every device tab gets
    /// its own view model, region name and polling loop.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeviceTabItemViewModel : RegionViewModel
    {

       
        /// <summary>
        /// Holds the recorder used for recording and playback. PlayDataRecordCommand reads it
        /// without a null check.
        /// </summary>
        private Base.ViewModel.RecordViewModel currentRecordViewModel;
        /// <summary>
        /// Holds the module item last opened through ModuleShowCommand. It stays null until then,
        /// which HasCloudData and ChangeLanguage both check for.
        /// </summary>
        private ModuleItemModel CurrentModuleItem;

        /// <summary>
        /// These three subscriptions are paired with the three Unsubscribe calls in OnClose.
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            Subscribe<PlayDataParameter>(UpdatePlaydata);
            Subscribe<ChangeLanguageParameter>(ChangeLanguage);
            Subscribe<ManualRefreshParameter>(ManualRefresh);
        }

        public override void Unload()
        {
            base.Unload();
        }

        public override void OnClose()
        {
            base.OnClose();
            // A tab closed before GetDevice's background task set its recorder has none yet.
            CurrentRecordViewModel?.OnClose();
            // Cancelling stops the polling loop started by PublicLiveData. It also interrupts its
            // pending Task.Delay, so the loop ends without waiting a full interval.
            cancellationTokenSource.Cancel();
            Unsubscribe<PlayDataParameter>(UpdatePlaydata);
            Unsubscribe<ChangeLanguageParameter>(ChangeLanguage);
            Unsubscribe<ManualRefreshParameter>(ManualRefresh);
            // This indexes the region named by the serial number, so that region must still be
            // registered, as IniPrismControl set it up.
            NoticeModuleclose();
        }
        #region 属性字段
        private ContentControl prismControl;
        public ContentControl PrismControl

        {
            get { return prismControl; }

            set { SetProperty(ref prismControl, value); }
        }
        private DeviceInfoModel deviceInfo = null;
        public DeviceInfoModel DeviceInfo
        {
            get { return deviceInfo; }

            set { SetProperty(ref deviceInfo, value); }
        }
        /// <summary>
        /// Tri-state value: false while any alarm is present, true when Online without alarms, and
        /// null in Cloud state.
        /// </summary>
        private bool? status;
        /// <summary>
        /// 状态 true 正常  false 故障
        /// </summary>
        public bool? Status
        {
            get { return status; }

            set { SetProperty(ref status, value); }
        }
        private bool isTabSelected;
        /// <summary>
        /// 页面是否显示
        /// </summary>
        public bool IsTabSelected
        {
            get { return isTabSelected; }

            set { SetProperty(ref isTabSelected, value); }
        }
        private bool isModuleVisibility = false;
        public bool IsModuleVisibility
        {
            get { return isModuleVisibility; }

            set { SetProperty(ref isModuleVisibility, value); }
        }
        private string moduleName;
        public string ModuleName
        {
            get { return moduleName; }

            // Also raises a change for HasCloudData, because that value depends on
            // CurrentModuleItem, which ModuleShowCommand sets just before ModuleName.
            set { SetProperty(ref moduleName, value, "ModuleName", "HasCloudData"); }
        }

        /// <summary>
        /// Makes buttons at least 100 high even when the width formula gives less. For example, a
        /// 1024-wide screen gives width 70 and height 100.
        /// </summary>
        public int ButtonHeight
        {
            get
            {
                return ButtonWidth < 100 ? 100 : ButtonWidth;
            }
        }
        public int ButtonWidth
        {
            get
            {   //当前屏幕宽度
                var screenWith = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                //左侧菜单宽度
                var iniWindthWith = 208;
                // Integer arithmetic on the primary screen width. At 1920 it gives
                // (1920-208-104-150)/8 = 182, which is capped to 130. At 1280 it gives 818/8 =
                // 102.
                var buttonLength = (screenWith - iniWindthWith - 104 - 150) / 8;
                return buttonLength > 130 ? 130 : buttonLength;
            }
        }

        public ObservableCollection<ModuleItemModel> DiagnositicItems
        {
            get => diagnositicItems;

            set => diagnositicItems = value;
        }
        public ObservableCollection<ModuleItemModel> LogbookItems
        {
            get => logbookItems;

            set => logbookItems = value;
        }
        public ObservableCollection<ModuleItemModel> ConfigItems
        {
            get => configItems;

            set => configItems = value;
        }
        public LiveDataModel CurrentLiveDataModel
        {
            get => currentLiveDataModel;

            set { SetProperty(ref currentLiveDataModel, value); }
        }

        public RecordViewModel CurrentRecordViewModel
        {
            get => currentRecordViewModel;

            set { SetProperty(ref currentRecordViewModel, value); }
        }
        /// <summary>
        /// This is false until a module item has been chosen. After that it follows that item's
        /// CloudModule flag.
        /// </summary>
        public bool HasCloudData
        {
            get
            {
                return CurrentModuleItem.IsNull() ? false : CurrentModuleItem.CloudModule;
            }
        }
        #endregion
        #region 属性方法

        private ObservableCollection<ModuleItemModel> diagnositicItems = new ObservableCollection<ModuleItemModel>();
        private ObservableCollection<ModuleItemModel> logbookItems = new ObservableCollection<ModuleItemModel>();
        private ObservableCollection<ModuleItemModel> configItems = new ObservableCollection<ModuleItemModel>();
        private LiveDataModel currentLiveDataModel = new LiveDataModel();
        /// <summary>
        /// PublicLiveData replaces this source each time it starts a loop, so OnClose cancels only
        /// the most recently started loop.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

      


        /// <summary>
        /// Each read of a command property builds a new GenericCommand that can always execute.
        /// </summary>
        public ICommand CloseModuleCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => true,
                    ExecuteCallback = obj => {
                        var isJump = VerifyIsChanged();
                        // Closing continues without a prompt when nothing changed. When the hosted
                        // config module reports changes, only an OK in the discard dialog lets the
                        // close go on.
                        if (isJump==true && WinMessageBox.Info(Strings.Txt_dlg_Discardchanges, WinMessageBoxButtons.OKCancel)!=true)
                        {
                            return;
                        }
                        // Closing a module returns an Online device to reading from the device
                        // itself rather than the cloud.
                        if(DeviceInfo.State==StateEnum.Online)
                        {
                            DeviceInfo.DataFromCloud = false;
                        }
                        IsModuleVisibility = false;
                        NoticeModuleclose();
                    }
                };
            }
        }
        /// <summary>
        /// ModuleShowCommand ignores parameters that are not a ModuleItemModel. Otherwise it
        /// navigates the region named by the serial number to the item's RegionContract.
        /// </summary>
        public ICommand ModuleShowCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => true,
                    ExecuteCallback = obj => {
                        if (obj is ModuleItemModel)
                        {
                            CurrentModuleItem = (ModuleItemModel)obj;
                            ModuleName = (obj as ModuleItemModel).Title;
                            IsModuleVisibility = true;
                            RequestNavigate(DeviceInfo.SN, (obj as ModuleItemModel).RegionContract);
                        }
                    }
                };
            }
        }
        public ICommand DataRecordShowCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => true,
                    ExecuteCallback = obj => {
                        ModuleName = Strings.Txt_Modules_Title_Diagnostic_DataRecorder;
                        IsModuleVisibility = true;
                        RequestNavigate(DeviceInfo.SN, ViewContracts.WORKBENCH_DATARECORDER_CONTRACTS);
                    }
                };
            }
        }
        public ICommand PlayDataRecordCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => true,
                    ExecuteCallback = obj => {
                        // Playback is refused while a recording is running: the user gets a
                        // warning and nothing is navigated. Otherwise obj must be a RecordModel.
                        if (CurrentRecordViewModel.IsRecord)
                        {
                            WinMessageBox.Info(Strings.txt_Function_Diagnostic_DataRecorder_Record_Warnning, WinMessageBoxButtons.OKCancel);
                            return;
                        }
                        CurrentRecordViewModel.BeginPlay((RecordModel)obj);
                        ModuleName = Strings.Txt_Modules_Title_Diagnostic_LiveData;
                        IsModuleVisibility = true;
                        RequestNavigate(DeviceInfo.SN, ViewContracts.WORKBENCH_LIVEDATA_CONTRACTS);
                    }
                };
            }
        }
        public ICommand CheckDataSourceCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => true,
                    ExecuteCallback = obj => {
                        NoticeModuleChangeSource();
                    }
                };
            }
        }

        /// <summary>
        /// Creates the ContentControl that hosts this device's region. A region already registered
        /// under the same serial number is removed first, so the new control can register that name
        /// again.
        /// </summary>
        public void IniPrismControl()
        {
            ContentControl content = new ContentControl();
            IRegionManager regionManager = RegionManager.Value;
            if (regionManager.Regions.ContainsRegionWithName(deviceInfo.SN))
            {
                regionManager.Regions.Remove(deviceInfo.SN);
            }
            Prism.Regions.RegionManager.SetRegionName(content, deviceInfo.SN);
            Prism.Regions.RegionManager.SetRegionManager(content, regionManager);

            PrismControl = content;
        }
        /// <summary>
        /// Call this after DeviceInfo is set. The loop reads deviceInfo on every pass.
        /// </summary>
        public void PublicLiveData()
        {
            cancellationTokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(async () =>
            {
                // The loop ends on its own once UpdataState moves the device out of Online (for
                // example to Cloud) or once OnClose cancels the token, and after it ends
                // ResotreSleep runs once. Each pass calls PreventSleep again.
                while (deviceInfo.State == StateEnum.Online && !cancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        SystemSleepManagementHelper.PreventSleep(false);
                        // The wait is LiveDataInterval seconds, so an interval of 5 waits
                        // 50,000,000 ticks. When OnClose cancels during the wait, the delay throws
                        // a cancellation exception. The catch below logs it, and the loop
                        // condition then exits.
                        await Task.Delay(new TimeSpan(TimeSpan.TicksPerSecond * GlobalDataParameter.LiveDataInterval), cancellationTokenSource.Token);
                        // Polling skips the read during playback or manual-refresh mode but keeps
                        // waiting, so it resumes once both flags clear. ManualRefresh handles the
                        // opposite case.
                        if (!DeviceInfo.Isplay && !ShowJsonViewModel.Instance.IsManualRefresh)
                        {
                            await UpdataLivedata();
                            UpdataState();
                            OnPropertyChanged("DeviceInfo");
                        }
                    }
                    catch (AggregateException ae)
                    {
                        Logger.Instance.Error("UpdataLivedata Error" + ae.Message);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error("UpdataLivedata Error" + ex.Message);
                    }
                }
                SystemSleepManagementHelper.ResotreSleep();
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Reads live data and then the alarm log, one after the other. Only AggregateException is
        /// handled here. Any other exception goes to the caller, which in the polling loop is the
        /// general catch.
        /// </summary>
        private async Task UpdataLivedata()
        {
            try
            {
                var liveDataModel = await DeviceMqttDataFactory.ReadAllLiveData(DeviceInfo);
                var alarms = await DeviceMqttDataFactory.ReadAlarmLogsInfo(DeviceInfo);
                // Isplay is checked again because playback may have started during the two awaited
                // reads. Recorded frames are then not overwritten by device data.
                if (!liveDataModel.IsNull() && !alarms.IsNull() && !DeviceInfo.Isplay)
                {
                    PublishLivedata(liveDataModel, alarms);
                }
            }
            catch (AggregateException ae)
            {
               
                    foreach (Exception innerException in ae.InnerExceptions)
                    {
                        Logger.Instance.Error("Read Livedata>>Error", innerException);
                    }             
            }
        }


        /// <summary>
        /// Keeps the timestamp of the last published live-data model, whether it came from the
        /// device or from playback.
        /// </summary>
        private DateTime currentLivedataTime { get; set; }
        private void PublishLivedata(LiveDataModel liveDataModel, List<AlarmModel> alarms)
        {
            // Alarm state is applied before publishing, so Status already reflects these alarms
            // when subscribers handle the parameter.
            UpdateAlarmState(alarms);
            LiveDataParameter liveDataParameter = new LiveDataParameter();
            liveDataParameter.SN = DeviceInfo.SN;
            liveDataParameter.LiveData = liveDataModel;
            liveDataParameter.Alarms = alarms;
            CurrentLiveDataModel = liveDataModel;
            Publish<LiveDataParameter>(liveDataParameter);
            currentLivedataTime = liveDataModel.Time;
        }
        /// <summary>
        /// Any alarm in the list marks a fault, and an empty list means normal. The list must not
        /// be null, because Count is called on it.
        /// </summary>
        private void UpdateAlarmState(List<AlarmModel> alarms)
        {
            if (alarms.Count() > 0)
            {
                Status = false;
            }
            else
            {
                Status = true;
            }
        }

        /// <summary>
        /// Runs after each live-data read and at the end of playback. It recomputes Status from the
        /// connection state on top of the alarm result.
        /// </summary>
        private void UpdataState()
        {
            // A serial number missing from LastReceiveTimeList makes an Online device switch to
            // Cloud. That switch also stops the polling loop.
            if (!DeviceMqttDataFactory.LastReceiveTimeList.ContainsKey(deviceInfo.SN))
            {
                ShowJsonViewModel.Instance.AddCloudData("UpdataState >>" + DeviceMqttDataFactory.LastReceiveTimeList.Count().ToString());
                if (deviceInfo.State == StateEnum.Online)
                {
                    deviceInfo.State = StateEnum.Cloud;
                }
            }
            // Cloud state always shows an unknown (null) status. Online shows true only when
            // alarms have not already set false, so the alarm result from PublishLivedata is kept.
            if (deviceInfo.State == StateEnum.Cloud)
            {
                Status = null;
            }
            else
            if (deviceInfo.State == StateEnum.Online && status != false)
            {
                Status = true;
            }
        }

        /// <summary>
        /// 对当前正在使用中的module进行关闭
        /// </summary>
        private void NoticeModuleclose()
        {
            try
            {
                // The region can hold this tab's own view. OnClose is passed only to a hosted view
                // whose DataContext is some other view model, and only if that is an
                // ActionViewModelBase.
                if (RegionManager.Value.Regions[DeviceInfo.SN].Views.Count() > 0 && !((RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).DataContext is DeviceTabItemViewModel))
                {
                    ((RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).DataContext as ActionViewModelBase)?.OnClose();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("module关闭异常", ex);
            }
            // Runs outside the try, so the region is emptied even when closing the module view
            // model failed.
            RegionManager.Value.Regions[DeviceInfo.SN].RemoveAll();
        }
        /// <summary>
        /// Switches the hosted module between device and cloud data, then has it reload its
        /// configuration.
        /// </summary>
        private void NoticeModuleChangeSource()
        {
            try
            {
                if (DeviceInfo.DataFromCloud)
                {
                    // With no stored password, GetCloudData is skipped and the dialog opens at
                    // once. With a password, the dialog opens only if the login or the
                    // configuration fetch fails.
                    if (string.IsNullOrEmpty(DeviceInfo.CloudPassword) || !GetCloudData())
                    {
                        GalriTra.Module.Base.Windows.WindowCloudPassword window = new Module.Base.Windows.WindowCloudPassword();
                        window.DeviceInfo = DeviceInfo;
                        window.ShowDialog();
                        // Cancelling the dialog turns cloud mode back off and returns before the
                        // module reloads. After any other result, the fetch is retried with
                        // whatever the dialog left in DeviceInfo, and its outcome is not checked.
                        if (window.DialogResult == false)
                        {
                            DeviceInfo.DataFromCloud = false;
                            return;
                        }
                        GetCloudData();

                    }
                }

                // Reloads configuration only when the hosted view is a module, not this tab's own
                // view. The cast assumes that module's view model is a ModuleBaseViewModel.
                if (RegionManager.Value.Regions[DeviceInfo.SN].Views.Count() > 0 && !((RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).DataContext is DeviceTabItemViewModel))
                {
                    ((RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).DataContext as ModuleBaseViewModel).GetConfigData();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("module切换数据源异常", ex);
            }
        }


        /// <summary>
        /// Returns true only when the cloud login succeeds, the configuration fetch succeeds and
        /// the returned model is a non-null DeviceConfigModel. Login also stores the authorization
        /// token and device id on DeviceInfo for later cloud calls.
        /// </summary>
        private bool GetCloudData()
        {
            var success = true;
            var loginResult = DeviceHttpDataFactory.CloudUserLogin(DeviceInfo.CloudUser, DeviceInfo.CloudPassword, DeviceInfo.SN);

            if (loginResult.ResultBool)
            {
                var loginRespond = (LoginRespond)loginResult.ResultObject;
                DeviceInfo.XAuthorization = loginRespond.XAuthorization;
                DeviceInfo.DeviceID = loginRespond.deviceId;
                // The configuration fetch runs on the thread pool. The caller then blocks on
                // task.Result until the task completion source receives the fetch result.
                var tcs = new TaskCompletionSource<ResultParameter>();
                var task = tcs.Task;
                Task.Run(async () =>
                {
                    var res = await DeviceHttpDataFactory.CloudGetConfigurationLastest(DeviceInfo);
                    tcs.SetResult(res);
                });
                var result = task.Result;
                if (result.ResultBool)
                {
                    var model = result.ResultObject as DeviceConfigModel;
                    if (!model.IsNull())
                    {
                        DeviceInfo.CloudDeviceConfig = model;
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }
            return success;
        }


        /// <summary>
        /// Although declared as bool?, the result is never null. It is true only when the hosted
        /// view model is a ModuleConfigBaseViewModel whose Verify returns true. Any exception is
        /// logged and gives false.
        /// </summary>
        private bool? VerifyIsChanged()
        {
            var result = false;
            try
            {
                // Before asking the view model, the hosted view's control named SaveButton is
                // focused, if the view has one.
                if (RegionManager.Value.Regions[DeviceInfo.SN].Views.Count() > 0 && !((RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).DataContext is DeviceTabItemViewModel))
                {
                    ((RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).FindName("SaveButton") as System.Windows.Controls.Button)?.Focus();

                    var viewModel = (RegionManager.Value.Regions[DeviceInfo.SN].Views.First() as UserControl).DataContext as ModuleBaseViewModel;
                    if (viewModel is ModuleConfigBaseViewModel)
                    {
                        result= (viewModel as ModuleConfigBaseViewModel).Verify();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("module关闭异常", ex);
            }
            return result;
        }


        /// <summary>
        /// Playback events are sent for every device, so this tab handles only those matching its
        /// own serial number.
        /// </summary>
        private void UpdatePlaydata(PlayDataParameter playDataParameter)
        {
            if (playDataParameter.SN == DeviceInfo.SN)
            {
                var liveData = playDataParameter.LiveData;
                var alarms = playDataParameter.Alarms;
                // The end-of-playback marker restores Status from the connection state. Other
                // frames are published like device live data, and frames with null data are
                // ignored.
                if (playDataParameter.IsEnd)
                {
                    UpdataState();
                }
                else if (!liveData.IsNull())
                {
                    PublishLivedata(liveData, alarms);
                }
            }
        }

        /// <summary>
        /// Raises title changes on every module item in all three lists so the bound labels pick up
        /// the new language.
        /// </summary>
        private void ChangeLanguage(ChangeLanguageParameter changeLanguageParameter)
        {
            foreach (var item in DiagnositicItems)
            {
                item.PropertyChangedTitle();
            }
            foreach (var item in LogbookItems)
            {
                item.PropertyChangedTitle();
            }
            foreach (var item in ConfigItems)
            {
                item.PropertyChangedTitle();
            }
            // Reassigns the header from the current item so its title reflects the new language.
            if (!CurrentModuleItem.IsNull())
            {
                ModuleName = CurrentModuleItem.Title;
            }
        }

        private void ManualRefresh(ManualRefreshParameter manualRefreshParameter)
        {
            // Runs only while manual-refresh mode is on, the reverse of the polling loop's
            // condition, so the two paths do not both read in one mode. The live-data read is
            // started but not awaited, so UpdataState runs before it completes.
            if (!DeviceInfo.Isplay && ShowJsonViewModel.Instance.IsManualRefresh)
            {
                UpdataLivedata();
                UpdataState();
                OnPropertyChanged("DeviceInfo");
            }
        }
        #endregion


    }
}
