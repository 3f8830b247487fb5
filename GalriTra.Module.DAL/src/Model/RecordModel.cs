/*
 * Holds one recording entry as a bindable model. It covers the entry's identity (ID, SN, Name,
 * Comments), which data to capture (CheckLiveData, CheckWaveform, a single PathID or IsAllPath),
 * timing and count values, text snapshots of the device configuration and information, and a
 * playback Speed. Every property keeps a private backing field and assigns it only through
 * SetProperty inherited from ViewModelBase, so a change from a binding and a change from code take
 * the same path. The class has no logic of its own and stores values exactly as given, with no
 * range checks on the integer fields.
 */
using GalriTra.Base.Util;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using System;

namespace GalriTra.Module.DAL.Model
{
    public class RecordModel : ViewModelBase
    {
        /// <summary>
        /// IsChecked is a selection flag kept apart from the recorded data; setting it changes no
        /// other property.
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        private string id;
        /// <summary>
        /// ID
        /// </summary>
        public string ID
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string sn;
        /// <summary>
        /// SN
        /// </summary>
        public string SN
        {
            get { return sn; }
            set { SetProperty(ref sn, value); }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private string comments;
        /// <summary>
        /// 备注
        /// </summary>
        public string Comments
        {
            get { return comments; }
            set { SetProperty(ref comments, value); }
        }

        private bool checkLiveData;
        /// <summary>
        /// 记录实时数据
        /// </summary>
        public bool CheckLiveData
        {
            get { return checkLiveData; }
            set { SetProperty(ref checkLiveData, value); }
        }

        private bool checkWaveform;
        /// <summary>
        /// 记录波形
        /// </summary>
        public bool CheckWaveform
        {
            get { return checkWaveform; }
            set { SetProperty(ref checkWaveform, value); }
        }

        /// <summary>
        /// PathID and IsAllPath are stored independently: setting IsAllPath neither clears nor
        /// changes PathID, so code that reads both must decide which one applies.
        /// </summary>
        private PathID pathID;
        /// <summary>
        /// 路径ID
        /// </summary>
        public PathID PathID
        {
            get { return pathID; }
            set { SetProperty(ref pathID, value); }
        }

        private bool isAllPath;
        /// <summary>
        /// 选中所有Path
        /// </summary>
        public bool IsAllPath
        {
            get { return isAllPath; }
            set { SetProperty(ref isAllPath, value); }
        }

        /// <summary>
        /// Time is stored as given, including its DateTimeKind; no conversion between local time
        /// and UTC happens here.
        /// </summary>
        private DateTime time;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime Time
        {
            get { return time; }
            set { SetProperty(ref time, value); }
        }

        /// <summary>
        /// Interval, Duration and RecordCount are plain ints with no lower bound here, so zero or
        /// negative values pass through unchanged to whatever reads them.
        /// </summary>
        private int interval;
        /// <summary>
        /// 间隔时间
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set { SetProperty(ref interval, value); }
        }

        private int duration;
        /// <summary>
        /// 持续时间
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set { SetProperty(ref duration, value); }
        }

        private int recordCount;
        /// <summary>
        /// 记录个数
        /// </summary>
        public int RecordCount
        {
            get { return recordCount; }
            set { SetProperty(ref recordCount, value); }
        }

        /// <summary>
        /// DeviceConfig and DeviceInfo hold the device data as strings; this model neither parses
        /// them nor checks their format.
        /// </summary>
        private string deviceConfig;
        /// <summary>
        /// 流量计配置
        /// </summary>
        public string DeviceConfig
        {
            get { return deviceConfig; }
            set { SetProperty(ref deviceConfig, value); }
        }

        private string deviceInfo;
        /// <summary>
        /// 流量计信息
        /// </summary>
        public string DeviceInfo
        {
            get { return deviceInfo; }
            set { SetProperty(ref deviceInfo, value); }
        }

        /// <summary>
        /// Until it is assigned, Speed holds the PlaySpeedEnum value 0, which is the default for an
        /// enum field.
        /// </summary>
        private PlaySpeedEnum speed;
        /// <summary>
        /// 播放速度
        /// </summary>
        public PlaySpeedEnum Speed
        {
            get { return speed; }
            set { SetProperty(ref speed, value); }
        }
    }
}
