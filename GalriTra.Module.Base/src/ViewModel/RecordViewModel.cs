/*
 * Records live data from a single device into storage and plays stored records back by publishing
 * paced messages. Recording starts once a dialog returns a new record and saving it succeeds. From
 * then on, each live data message for this device's SN becomes one numbered stored item, until the
 * user stops or the duration limit passes. Playback runs a background loop that walks the record's
 * item numbers, waits one scaled interval per step and publishes each item as a PlayDataParameter.
 * The UI commands move CurrentPlayIndex and raise isCurrentPlayIndexReset; the loop reads both and
 * replays the skipped range before it continues. CancelTokenSource ties each playback loop to the
 * call that started it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Base.Windows;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;
using GalriTra.Util.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// With the NonShared policy, MEF builds a new instance of this view model for each import.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RecordViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Backing fields for the playback and recording state flags. The UI binds to them through
        /// the properties below.
        /// </summary>
        private bool isPlay = false;
        private bool isRecord = false;
        private bool isRecording = false;
        private bool recordVisibility = true;
        /// <summary>
        /// Counts the live messages accepted during a recording. StopRecord stores it as the
        /// record's RecordCount and then resets it to 0.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// Maps Speed to a multiplier on the stored interval: 4 plays at recorded pace, 7 waits 1/8
        /// as long per step, 1 waits 8 times as long. Example: with Interval 0.5 and Speed 5, each
        /// step waits 0.5 × 0.5 = 0.25 s.
        /// </summary>
        private Dictionary<int, double> SpeedDic = new Dictionary<int, double>() {
            { 7,1.0/8},
            { 6,1.0/4},
            { 5,1.0/2},
            { 4,1},
            { 3,2},
            { 2,4},
            { 1,8},
        }; 
        /// <summary>
        /// Exists before any playback, so OnClose and BeginPlay can cancel it without a null check.
        /// </summary>
        private CancellationTokenSource CancelTokenSource = new CancellationTokenSource();

        private int currentPlayIndex = 0;
        private double sliderValue = 1;
        /// <summary>
        /// Set by the Backward, Forward and slider commands and cleared by the playback loop after
        /// it replays the jumped range. This is the only signal the loop gets that the position
        /// changed.
        /// </summary>
        public bool isCurrentPlayIndexReset = false;

        /// <summary>
        /// Starts at 4, the key whose multiplier is 1.
        /// </summary>
        private int speed = 4;

        /// <summary>
        /// Both come from DataFactory in BeginPlay. CurrentTime is measured from BeginTime, and
        /// TotalTime is shown after it in Progress.
        /// </summary>
        private DateTime BeginTime { get; set; }
        private TimeSpan TotalTime { get; set; }
        private int waveformCount = 0;///记录实时心电数据通道共集合多少次数据，集满5次读取下一通道数据
        /// <summary>
        /// Raised by BeginPlay just before the playback loop starts, and only if someone has
        /// subscribed.
        /// </summary>
        public event Action PlayEvent;

        /// <summary>
        /// Stops an active recording first, so the item count is saved and the live data
        /// subscription is dropped. Then it cancels any running playback loop.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            if (IsRecording)
            {
                StopRecord();
            }
            CancelTokenSource?.Cancel();

        }

        /// <summary>
        /// 设备是否处于回放状态
        /// </summary>
        public bool IsPlay { get => isPlay; set => SetProperty(ref isPlay, value); }
        /// <summary>
        /// 点击录波按钮
        /// </summary>
        public bool IsRecord { get => isRecord; set => SetProperty(ref isRecord, value); }
        /// <summary>
        /// 设备是否正在录波
        /// </summary>
        public bool IsRecording { get => isRecording; set => SetProperty(ref isRecording, value); }
        /// <summary>
        /// 设备播放界面是否显示
        /// </summary>
        public bool RecordVisibility { get => recordVisibility; set => SetProperty(ref recordVisibility, value); }


        /// <summary>
        /// Holds the record being recorded or played back. Most members read it without a null
        /// check, so they assume NewRecordCommand or BeginPlay has set it.
        /// </summary>
        private RecordModel currentRecord;
        public RecordModel CurrentRecord { get => currentRecord; set => SetProperty(ref currentRecord, value); }

        /// <summary>
        /// 录波时长
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // Elapsed wall-clock time since the record's start Time. Record compares it with
                // the record's Duration limit.
                return CurrentRecord.IsNull() ? new TimeSpan() : (DateTime.Now - CurrentRecord.Time);
            }
        }
        /// <summary>
        /// 录波下标
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                SetProperty(ref index, value);
            }
        }

        /// <summary>
        /// 当前播放时间   录波总时间
        /// </summary>
        public string Progress => CurrentRecord.IsNull() ? "" : $"{CurrentTime}/{TotalTime}";
        /// <summary>
        /// Set in GetPlayData from each item's live data time minus BeginTime. Its setter also
        /// refreshes Progress.
        /// </summary>
        private TimeSpan currentTime;
        /// <summary>
        /// 当前播放时间
        /// </summary>
        public TimeSpan CurrentTime { get => currentTime; set => SetProperty(ref currentTime, value, new string[] { "CurrentTime", "Progress" }); }
        /// <summary>
        /// 当前播放下标
        /// </summary>
        public int CurrentPlayIndex { get => currentPlayIndex; set => SetProperty(ref currentPlayIndex, value, new string[] { "CurrentPlayIndex", "Progress" }); }
        /// <summary>
        /// 滑动侧边栏的值
        /// </summary>
        public double SliderValue { get => sliderValue; set => SetProperty(ref sliderValue, value); }
        /// <summary>
        /// 播放速度描述
        /// </summary>
        public string SpeedString => "X" + ((PlaySpeedEnum)Speed).GetDescription();
        /// <summary>
        /// 播放速度
        /// </summary>
        public int Speed { get => speed; set => SetProperty(ref speed, value, new string[] { "Speed", "SpeedString" }); }

        /// <summary>
        /// 录波历史回放按钮点击事件
        /// </summary>
        public ICommand DataRecordShowCommand
        {
            get
            {
                // The execute callback is empty, so running this command changes nothing.
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                    }
                };
            }
        }
        /// <summary>
        /// 录波按钮点击事件
        /// </summary>
        public ICommand NewRecordCommand
        {
            get
            {
                // Can always run while recording, so a recording can be stopped even when the
                // device would not allow a new command.
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => DeviceInfo.IsCanExecute || IsRecording,
                    ExecuteCallback = (obj) =>
                    {
                        // When IsRecord is true the command starts a recording; when it is false
                        // it stops one.
                        if (IsRecord)
                        {
                            GetConfigData();
                            string id = SN + DateTime.Now.GetTimeID();
                            WindowAddRecord windowAddRecord = new WindowAddRecord(id, 300);
                            windowAddRecord.PathCount = DeviceConfig.PathCount;// 添加导联数
                            // If the dialog is cancelled, or saving the record fails, IsRecord is
                            // set back to false so the toggle matches the idle state.
                            if (windowAddRecord.ShowDialog() == true)
                            {
                                windowAddRecord.ReturnValue.SN = SN;
                                windowAddRecord.ReturnValue.ID = DateTime.Now.GetTimeID();
                                windowAddRecord.ReturnValue.Time = DateTime.Now;
                                windowAddRecord.ReturnValue.Interval = GlobalDataParameter.LiveDataInterval;
                                CurrentRecord = windowAddRecord.ReturnValue;
                                // Stores snapshots of the device configuration and device info
                                // with the record. Play later restores the device info fields from
                                // this JSON.
                                CurrentRecord.DeviceConfig = JsonConvert.SerializeObject(DeviceConfig);
                                CurrentRecord.DeviceInfo = JsonConvert.SerializeObject(DeviceInfo);
                                // Subscribes to live data only after the record row is saved, so
                                // stored items always belong to an existing record.
                                if (DataFactory.SaveRecord(CurrentRecord))
                                {
                                    BeginRecord();
                                }
                                else
                                {
                                    WinMessageBox.Info(Strings.Txt_Function_Diagnostic_DataRecorder_Record_Failed);
                                    IsRecord = false;
                                }
                            }
                            else
                            {
                                IsRecord = false;
                            }
                        }
                        else
                        {
                            StopRecord();
                        }
                    }
                };
            }
        }
        /// <summary>
        /// 停止播放按钮
        /// </summary>
        public ICommand StopPlayCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        StopPlay();
                    }
                };
            }
        }
        /// <summary>
        /// 回放设备播放速度左按钮
        /// </summary>
        public ICommand BackwardCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // Moves back 3 steps, but never below 1. Example: at 2 the index becomes
                        // 1; at 10 it becomes 7.
                        CurrentPlayIndex = CurrentPlayIndex - 3 < 1 ? 1 : CurrentPlayIndex - 3;
                        isCurrentPlayIndexReset = true;
                    }
                };
            }
        }
        /// <summary>
        /// 回放设备播放速度右按钮
        /// </summary>
        public ICommand ForwardCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // Steps forward 3 items, capped at RecordCount, the last item played.
                        CurrentPlayIndex = CurrentPlayIndex + 3 > CurrentRecord.RecordCount ? CurrentRecord.RecordCount : CurrentPlayIndex + 3;
                        // Tells the playback loop to replay the items between the old and new
                        // position before it continues.
                        isCurrentPlayIndexReset = true;
                    }
                };
            }
        }
        /// <summary>
        /// 设备播放拖动滑动栏
        /// </summary>
        public ICommand SliderPreviewMouseLeftButtonUp
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // The flag is set before the index changes. The loop, which runs on
                        // another thread, treats the new index as a jump.
                        isCurrentPlayIndexReset = true;
                        // Turns the slider's 0–100 percentage into an item number. Example:
                        // RecordCount 200 and SliderValue 25 give 50. Convert.ToInt32 rounds
                        // halves to even, and any result below 1 is raised to 1.
                        CurrentPlayIndex = Convert.ToInt32(CurrentRecord.RecordCount * (SliderValue/100.0));
                        if (CurrentPlayIndex < 1)
                        {
                            CurrentPlayIndex = 1;
                        }
                    }
                };
            }
        }
        /// <summary>
        /// 开始设备回放
        /// </summary>
        public void BeginPlay(RecordModel recordModel)
        {
            // Cancels the previous playback loop before its state is overwritten. Otherwise two
            // loops would publish items at the same time.
            CancelTokenSource.Cancel();
            CurrentRecord = recordModel;
            RecordVisibility = false;
            DeviceInfo.Isplay = true;
            IsPlay = true;
            SliderValue = 1;
            // Index 0 tells Play to restore the device info and makes the loop step to 1 without
            // waiting.
            CurrentPlayIndex = 0;
            DeviceInfo.PlayRecordID = CurrentRecord.ID;
            BeginTime = DataFactory.GetRecordBeginTime(CurrentRecord.ID);
            TotalTime = DataFactory.GetRecordTimeSpan(CurrentRecord.ID);
            // A new source is needed because the cancelled one cannot be reused. Play reads its
            // token for the new loop.
            CancelTokenSource = new CancellationTokenSource();
            if (!PlayEvent.IsNull())
            {
                PlayEvent();
            }
            Play();
        }
        /// <summary>
        /// 停止设备回放
        /// </summary>
        private void StopPlay()
        {
            // Clears the playback markers on the shared DeviceInfo and cancels the loop. The end
            // message follows later.
            DeviceInfo.Isplay = false;
            RecordVisibility = true;
            DeviceInfo.PlayRecordID = "";
            CancelTokenSource.Cancel();
            Task.Run(async () =>
            {
                // Waits two playback steps before publishing the end message. Example: Interval 1
                // and Speed 4 give 10,000,000 × 1 × 1 × 2 ticks = 2 s.
                await Task.Delay(new TimeSpan(Convert.ToInt64(10000000 * CurrentRecord.Interval * SpeedDic[Speed] * 2)));
                PlayDataParameter playDataParameter = new PlayDataParameter();
                playDataParameter.SN = SN;
                // Subscribers see IsEnd for this SN and can treat the playback as finished.
                playDataParameter.IsEnd = true;
                Publish(playDataParameter);
            });
        }
        /// <summary>
        /// 播放设备界面数据
        /// </summary>
        private void Play()
        {
            // Runs only on a fresh start at index 0 while the device is online. It copies the
            // stored device info snapshot onto the live DeviceInfo fields.
            if (DeviceInfo.State == DAL.Enum.StateEnum.Online && CurrentPlayIndex == 0)
            {
                DeviceInfoModel deviceInfoModel = JObject.Parse(CurrentRecord.DeviceInfo)?.ToObject<DeviceInfoModel>();
                DeviceInfo.MCUSoftNum = deviceInfoModel.MCUSoftNum;
                DeviceInfo.APUSoftNum = deviceInfoModel.APUSoftNum;
                DeviceInfo.FPGASoftNum = deviceInfoModel.FPGASoftNum;
                DeviceInfo.COMSoftNum = deviceInfoModel.COMSoftNum;
                DeviceInfo.MCUHardNum = deviceInfoModel.MCUHardNum;
                DeviceInfo.APUHardNum = deviceInfoModel.APUHardNum;
                DeviceInfo.FPGAHardNum = deviceInfoModel.FPGAHardNum;
                DeviceInfo.COMHardNum = deviceInfoModel.COMHardNum;
                DeviceInfo.CSQNum = deviceInfoModel.CSQNum;
                DeviceInfo.ICCIDNum = deviceInfoModel.ICCIDNum;
                DeviceInfo.IMEINum = deviceInfoModel.IMEINum;
                DeviceInfo.IMSINum = deviceInfoModel.IMSINum;
                DeviceInfo.Latitude = deviceInfoModel.Latitude;
                DeviceInfo.Longitude = deviceInfoModel.Longitude;
                DeviceInfo.Company = deviceInfoModel.Company;
                DeviceInfo.Address = deviceInfoModel.Address;
            }
            // Marks where the last normal step played, so a jump can replay the range from there
            // to the new index.
            int LastPlayIndex = 1;
            // The loop keeps this playback's token: BeginPlay cancels it and then replaces
            // CancelTokenSource for the next playback.
            CancellationToken cancelToken = CancelTokenSource.Token;
            // The loop runs on a pool thread and reaches the device through Publish. StopPlay at
            // the end runs only when the loop passes RecordCount; a cancel ends it early without
            // calling StopPlay.
            Task.Factory.StartNew(async () =>
            {
                Queue<RecordDataItem> RecordDatas = new Queue<RecordDataItem>();
                // Inclusive bound, because item numbers run from 1 to RecordCount.
                while (CurrentPlayIndex <= CurrentRecord.RecordCount)
                {
                    // Skips index 0 without a delay, so the first item plays after only one
                    // interval.
                    if (CurrentPlayIndex == 0)
                    {
                        CurrentPlayIndex++;
                        continue;
                    }
                    if (cancelToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // 10,000,000 ticks make one second, so each step waits Interval seconds scaled
                    // by SpeedDic. A cancel during the wait throws out of the loop instead of
                    // returning.
                    await Task.Delay(new TimeSpan(Convert.ToInt64(10000000 * CurrentRecord.Interval * SpeedDic[Speed])), cancelToken);
                    // Spins without a delay while IsPlay is false. It leaves only when IsPlay
                    // turns true again or the token is cancelled.
                    while (!IsPlay)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            return;
                        }
                        continue;
                    }
                    if (cancelToken.IsCancellationRequested)
                    {
                        return;
                    }
                    if (isCurrentPlayIndexReset)//播放进度切换判断
                    {
                        RecordDatas.Clear();

                        // Loads the items between CurrentPlayIndex and LastPlayIndex and publishes
                        // them at once, with no delay between them. Items that fail to parse are
                        // skipped.
                        List<RecordDataItem> updateRecords = DataFactory.GetRecordIpdateDataItems(CurrentRecord.ID, CurrentPlayIndex, LastPlayIndex);
                        foreach (var item in updateRecords)
                        {
                            PlayDataParameter playUpdateDataParameter = GetPlayData(item);
                            if (playUpdateDataParameter.IsNull()) { continue; }
                            Publish(playUpdateDataParameter);
                            if (cancelToken.IsCancellationRequested)
                            {
                                return;
                            }
                        }
                        isCurrentPlayIndexReset = false;
                    }
                    else
                        LastPlayIndex = CurrentPlayIndex;
                    //避免下一数据插入到新线性集合中
                    if (RecordDatas.Count <= 0)
                    {
                        // The queue is refilled only when it is empty. Items left from an earlier
                        // fetch are played first, while CurrentPlayIndex still advances by one
                        // each step.
                        List<RecordDataItem> records = DataFactory.GetRecordDataItems(CurrentRecord.ID, CurrentPlayIndex);
                        foreach (var item in records)
                        {
                            RecordDatas.Enqueue(item);
                        }
                    }
                    PlayDataParameter playDataParameter = GetPlayData(RecordDatas.Dequeue());
                    // An item that fails to parse still uses up its step, so playback does not
                    // stall on bad data.
                    if(playDataParameter.IsNull()) { CurrentPlayIndex++; continue; }
                    Publish(playDataParameter);
                    // Moves the slider to the share of items played. Example: index 50 of 200
                    // gives 25.
                    SliderValue = (CurrentPlayIndex *1.0/ CurrentRecord.RecordCount)*100;
                        CurrentPlayIndex++;
                }
                StopPlay();
            }, cancelToken);
        }

        /// <summary>
        /// Builds one playback message from a stored item. Missing live data stays null (its
        /// subscribers skip it), another missing part an empty default, and a parse failure in any
        /// part returns null for the whole item.
        /// </summary>
        private PlayDataParameter GetPlayData(RecordDataItem recordDataItem)
        {
            PlayDataParameter playDataParameter = new PlayDataParameter() ;
            LiveDataModel liveDataModelInfom = null;
            List<AlarmModel> alarms = new List<AlarmModel>();
            WaveFormModel waveFormModel = new WaveFormModel();
            try
            {
                if (!recordDataItem.LiveData.IsNull())
                {
                    liveDataModelInfom = JObject.Parse(recordDataItem.LiveData)?.ToObject<LiveDataModel>();
                    // Playback time is measured from the record's begin time, which Progress
                    // shows.
                    CurrentTime = liveDataModelInfom.Time - BeginTime;
                }
                if (!recordDataItem.AlarmData.IsNull())
                {
                    alarms = JArray.Parse(recordDataItem.AlarmData)?.ToObject<List<AlarmModel>>();
                }
                if (!recordDataItem.WaveFormData.IsNull())
                {
                    waveFormModel = DeviceMqttDataFactory.StringToWavefom(recordDataItem.WaveFormData);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Warning($"RecordDataItem JObject Parse Failed，{e}", e);
               return null;
            }
            playDataParameter.SN = SN;
            playDataParameter.LiveData = liveDataModelInfom;
            playDataParameter.Alarms = alarms;
            playDataParameter.WaveForm = waveFormModel;
            // Takes the path from the waveform. An item without waveform data gets the path held
            // by the empty default model.
            playDataParameter.PathID = (PathID)waveFormModel.Path;
            return playDataParameter;
        }

        /// <summary>
        /// 开始设备录波
        /// </summary>
        private async void BeginRecord()
        {
            IsRecording = true;
            DeviceInfo.RecordID = CurrentRecord.ID;
            int path = (int)CurrentRecord.PathID;
            // Selects the record's channel and the channel 8 above it before subscribing, so the
            // first stored items already carry that waveform.
            if (CurrentRecord.CheckWaveform)
            {
                List<int> pathList = new List<int>() { path, path + 8 };
                await DeviceMqttDataFactory.SelectWaveform(DeviceInfo, pathList);/////////////切换波形////////////
            }
            // Resets the per-channel read counter, so channel rotation starts fresh for each
            // recording.
            waveformCount = 0;
            Subscribe<LiveDataParameter>(Record);
        }
        /// <summary>
        /// 停止设备录波
        /// </summary>
        private async void StopRecord()
        {
            IsRecording = false;
            IsRecord = false;
            DeviceInfo.RecordID = "";
            // Unsubscribing first stops new items from being counted while the final count is
            // saved.
            Unsubscribe<LiveDataParameter>(Record);
            // The number of accepted live messages becomes the record's item count, which playback
            // later uses as its upper bound.
            CurrentRecord.RecordCount = index;
            DataFactory.UpdateRecord(CurrentRecord);
            RecordParameter recordParameter = new RecordParameter();
            recordParameter.SN = SN;
            // Publishes a RecordParameter with this SN after the record is updated.
            Publish(recordParameter);
            List<int> pathList = new List<int>();
            if (CurrentRecord.CheckWaveform)
            {
                // Passes an empty channel list when the recording used waveforms.
                await DeviceMqttDataFactory.SelectWaveform(DeviceInfo, pathList);/////////////切换波形////////////
            }
            // Resets the field directly, so no change notification is raised for Index.
            index = 0;
        }

        private void Record(LiveDataParameter liveDataParameter)
        {
            // Live data for other devices is ignored.
            if (liveDataParameter.SN == SN)
            {
                // A Duration of 0 or less means no time limit. Example: with Duration 60, the
                // first message after 60 s stops the recording and is not stored.
                if (CurrentRecord.Duration > 0 && Duration.TotalSeconds >= CurrentRecord.Duration)
                {
                    StopRecord();
                }
                else
                {
                    // Counts the message on the subscriber's thread before the background save.
                    // This count later becomes RecordCount.
                    Index++;
                    // Reading the waveform and saving run in the background, so the live data
                    // handler returns at once.
                    Task.Run(async () =>
                    {
                        RecordDataItem recordDataItem = new RecordDataItem();
                        recordDataItem.Id = CurrentRecord.ID;
                        // Uses the record-wide counter as this item's number. Playback fetches
                        // items by this number.
                        recordDataItem.Index = index;
                        if (CurrentRecord.CheckLiveData)
                        {
                            recordDataItem.LiveData = JsonConvert.SerializeObject(liveDataParameter.LiveData);
                        }
                        if (CurrentRecord.CheckWaveform)
                        {
                            recordDataItem.WaveFormData = await DeviceMqttDataFactory.ReadWaveformString(DeviceInfo);
                            // In all-channel mode the recorder cycles through channels, so a
                            // recording covers every path in turn.
                            if (CurrentRecord.IsAllPath)
                            {
                                waveformCount++;
                                if (waveformCount >= 5)
                                {
                                    // After 5 waveform reads on a channel, moves to the next
                                    // channel. Once the next channel's number reaches PathCount it
                                    // wraps back to Path1.
                                    CurrentRecord.PathID = (int)CurrentRecord.PathID.Next() >= DeviceConfig.PathCount ? PathID.Path1 : CurrentRecord.PathID.Next();
                                    int path = (int)CurrentRecord.PathID;
                                    List<int> pathList = new List<int>() { (int)CurrentRecord.PathID, path + 8 };
                                    await DeviceMqttDataFactory.SelectWaveform(DeviceInfo, pathList);/////////////切换波形////////////
                                    waveformCount = 0;
                                }
                            }
                        }

                        // Alarms are stored with every item, whichever data options the record has
                        // checked.
                        recordDataItem.AlarmData = JsonConvert.SerializeObject(liveDataParameter.Alarms);
                        DataFactory.SaveRecordData(recordDataItem);
                        // Refreshes the bound elapsed time once each item is saved.
                        OnPropertyChanged("Duration");
                    });
                }
            }
        }
    }
}
