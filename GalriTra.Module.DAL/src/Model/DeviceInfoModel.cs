/*
 * Holds one device's identity, connection state, firmware versions, location and credentials as a
 * bindable model, plus a model for one event-log entry. Setters go through
 * ViewModelBase.SetProperty, and several pass extra property names so that derived read-only
 * values such as Duration, IsCanExecute, APUHardNumShow and Icon are re-announced when their
 * source changes. Protocol replies come in through UpDate, which copies a fixed-data reply into
 * the version and location properties, and through EventModel.Parse for each event entry. The
 * hashed and encrypted credential values are computed on every read from PassWord, Random,
 * RandomKey and the plain passwords, so those inputs must be set before the derived values are
 * read; most derived values are marked JsonIgnore and are not serialized.
 */
using GalriTra.Base.ViewModel;
using GC.DolphinProtocol.Application.Command;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using GalriTra.Util.Security;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Media;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// 设备信息模型
    /// </summary>
    public class DeviceInfoModel : ViewModelBase
    {
        private string user;
        private IdentificationEnum identification;
        private DateTime logionTime;
        /// <summary>
        /// Starts as StateEnum.Null rather than Offline, so Duration measures elapsed time from
        /// logionTime even before any state has been assigned.
        /// </summary>
        private StateEnum state = StateEnum.Null;
        private StateEnum loginWay;
        /// <summary>
        /// Also feeds CloudUser, which appends a fixed suffix to SN; a null SN leaves only the
        /// suffix, and CloudUser gets no change notification of its own.
        /// </summary>
        private string sn;
        private string mCUSoftNum;
        private string mCUHardNum;
        private string aPUSoftNum;
        private string aPUHardNum;
        private string fPGASoftNum;
        private string fPGAHardNum;
        private string cOMSoftNum;
        private string cOMHardNum;
        /// <summary>
        /// The Bluetooth and cloud version fields are not filled by UpDate and change only through
        /// their own setters.
        /// </summary>
        private string bluetoothSoftNum;
        private string bluetoothHardNum;
        private string cloudSoftNum;
        private string cloudHardNum;
        private string cSQNum;
        private string iCCIDNum;
        private string iMEINum;
        private string iMSINum;
        private string name;
        private string latitude;
        private string longitude;
        private string company;
        private string address;
        private string comment;
        private DeviceModelEnum model;
        /// <summary>
        /// Backs PassWord, which is joined with Random for EncPassword and MAC_Key and with
        /// RandomKey for Mqtt_Key; those derived keys raise no notification of their own and are
        /// recomputed on each read, so changing the password changes every key derived from it.
        /// </summary>
        private string password;
        /// <summary>
        /// Together with isPlay and state this decides IsCanExecute, which is true only when State
        /// is Online, Isplay is false and DataFromCloud is false; each of the three setters
        /// re-announces IsCanExecute.
        /// </summary>
        private bool dataFromCloud = false;
        /// <summary>
        /// Never holds a negative value, because the Interval setter replaces negatives before
        /// storing.
        /// </summary>
        private int interval;
        private bool isPlay = false;
        private bool isCloudShow = false;
        /// <summary>
        /// Created up front so DeviceConfig is not null on a fresh instance, unlike
        /// cloudDeviceConfig, which stays null until assigned.
        /// </summary>
        private DeviceConfigModel deviceConfig = new DeviceConfigModel();
        private DeviceConfigModel cloudDeviceConfig;

        public string User { get => user; set => SetProperty(ref user, value); }

        /// <summary>
        /// 设备标识
        /// </summary>
        public IdentificationEnum Identification { get => identification; set => SetProperty(ref identification, value); }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LogionTime { get => logionTime; set => SetProperty(ref logionTime, value, nameof(LogionTime), nameof(Duration)); }
        /// <summary>
        /// 连接时间
        /// </summary>
        [JsonIgnore]
        public TimeSpan Duration
        {
            get
            {
                // Only Offline yields a zero span; Online, the initial Null and any other state
                // measure from logionTime, which is DateTime.MinValue if never set and then gives
                // a very large span. Duration is re-announced only when LogionTime is assigned, so
                // a bound display does not advance on its own.
                if (State == StateEnum.Offline)
                {
                    return new TimeSpan(0);
                }
                else
                {
                    // Subtracts from local DateTime.Now; DateTime subtraction ignores Kind, so
                    // logionTime is treated as local time here.
                    return DateTime.Now - logionTime;
                }
            }
        }
        /// <summary>
        /// 登录状态
        /// </summary>
        public StateEnum State { get => state; set => SetProperty(ref state, value, nameof(State), nameof(IsCanExecute)); }
        /// <summary>
        /// 登录方式
        /// </summary>
        public StateEnum LoginWay { get => loginWay; set => SetProperty(ref loginWay, value); }
        /// <summary>
        /// 设备序列号（SN）
        /// </summary>
        public string SN { get => sn; set => SetProperty(ref sn, value); }
        /// <summary>
        /// MCU软件版本
        /// </summary>
        public string MCUSoftNum { get => mCUSoftNum; set => SetProperty(ref mCUSoftNum, value); }
        /// <summary>
        /// MCU硬件版本
        /// </summary>
        public string MCUHardNum { get => mCUHardNum; set => SetProperty(ref mCUHardNum, value); }

        /// <summary>
        /// APU软件版本
        /// </summary>
        public string APUSoftNum { get => aPUSoftNum; set => SetProperty(ref aPUSoftNum, value); }
        /// <summary>
        /// APU硬件版本
        /// </summary>
        public string APUHardNum { get => aPUHardNum; set => SetProperty(ref aPUHardNum, value, nameof(APUHardNum), nameof(APUHardNumShow)); }
        /// <summary>
        /// Display form of APUHardNum in which the second dot-separated part is read as a character
        /// code: "1.65" shows as "1.A" because 65 converts to 'A'. Parts after the second are
        /// dropped, so "1.65.3" also shows "1.A".
        /// </summary>
        public string APUHardNumShow
        {
            get
            {
                // A null APUHardNum gives a part count of 0 through ?. and ??, so null and
                // dot-free values fall through to the raw string; a second part that is empty or
                // not a number makes Convert.ToInt16 throw.
                if ((APUHardNum?.Split('.').Length ?? 0) >= 2)
                {
                    return $"{ APUHardNum.Split('.')[0]}.{ Convert.ToChar(Convert.ToInt16(APUHardNum.Split('.')[1]))}";
                }
                else
                {
                    return APUHardNum;
                }

            }
        }

        /// <summary>
        /// FPGA软件版本
        /// </summary>
        public string FPGASoftNum { get => fPGASoftNum; set => SetProperty(ref fPGASoftNum, value); }
        /// <summary>
        /// FPGA硬件版本
        /// </summary>
        public string FPGAHardNum { get => fPGAHardNum; set => SetProperty(ref fPGAHardNum, value); }

        /// <summary>
        /// COM软件版本
        /// </summary>
        public string COMSoftNum { get => cOMSoftNum; set => SetProperty(ref cOMSoftNum, value); }
        /// <summary>
        /// COM硬件版本
        /// </summary>
        public string COMHardNum { get => cOMHardNum; set => SetProperty(ref cOMHardNum, value); }

        /// <summary>
        /// 蓝牙模块软件版本
        /// </summary>
        public string BluetoothSoftNum { get => bluetoothSoftNum; set => SetProperty(ref bluetoothSoftNum, value); }
        /// <summary>
        /// 蓝牙模块硬件版本
        /// </summary>
        public string BluetoothHardNum { get => bluetoothHardNum; set => SetProperty(ref bluetoothHardNum, value); }

        /// <summary>
        /// 云模块软件版本
        /// </summary>
        public string CloudSoftNum { get => cloudSoftNum; set => SetProperty(ref cloudSoftNum, value); }
        /// <summary>
        /// 云模块硬件版本
        /// </summary>
        public string CloudHardNum { get => cloudHardNum; set => SetProperty(ref cloudHardNum, value); }

        /// <summary>
        /// CSQ
        /// </summary>
        public string CSQNum { get => cSQNum; set => SetProperty(ref cSQNum, value); }
        /// <summary>
        /// ICCID
        /// </summary>
        public string ICCIDNum { get => iCCIDNum; set => SetProperty(ref iCCIDNum, value); }

        /// <summary>
        /// IMEI
        /// </summary>
        public string IMEINum { get => iMEINum; set => SetProperty(ref iMEINum, value); }

        /// <summary>
        /// IMSI
        /// </summary>
        public string IMSINum { get => iMSINum; set => SetProperty(ref iMSINum, value); }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name { get => name; set => SetProperty(ref name, value); }

        /// <summary>
        /// 纬度
        /// </summary>
        public string Latitude { get => latitude; set => SetProperty(ref latitude, value); }
        /// <summary>
        /// 经度
        /// </summary>
        public string Longitude { get => longitude; set => SetProperty(ref longitude, value); }
        /// <summary>
        /// 公司
        /// </summary>
        public string Company { get => company; set => SetProperty(ref company, value); }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get => address; set => SetProperty(ref address, value); }

        /// <summary>
        /// 备注
        /// </summary>
        public string Comment { get => comment; set => SetProperty(ref comment, value); }

        /// <summary>
        /// 仪器型号
        /// </summary>
        public DeviceModelEnum Model { get => model; set => SetProperty(ref model, value, nameof(Model), nameof(Icon)); }

        /// <summary>
        /// 设备识别码
        /// </summary>
        public string PassWord { get => password; set => SetProperty(ref password, value); }


        /// <summary>
        /// 认证密码
        /// </summary>
        [JsonIgnore]
        public string EncPassword => string.IsNullOrWhiteSpace(PassWord + Random) ? string.Empty : Security.SHA256Encrypt(PassWord + Random);

        /// <summary>
        /// 修改设备密码
        /// </summary>
        public string NewPassWord { get; set; }
        /// <summary>
        /// 修改设备密码加密
        /// </summary>
        [JsonIgnore]
        public string EncNewPassWord => string.IsNullOrWhiteSpace(NewPassWord) ? string.Empty : Security.AES128ECBCEncrypt(NewPassWord, MAC_Key);

        /// <summary>
        /// mqtt密码
        /// </summary>
        public string MqttPassWord { get; set; }
        /// <summary>
        /// Mqtt加密
        /// </summary>
        [JsonIgnore]
        public string EncMqttPassWord => string.IsNullOrWhiteSpace(MqttPassWord) ? string.Empty : Security.AES128ECBCEncrypt(MqttPassWord, Mqtt_Key);

        /// <summary>
        /// 登录随机码
        /// </summary>
        public string Random { get; set; }

        /// <summary>
        /// MAC KEY(仪器加密)
        /// </summary>
        [JsonIgnore]
        public string MAC_Key => string.IsNullOrWhiteSpace(PassWord + Random) ? string.Empty : Security.Md5Encrypt(PassWord + Random);

        /// <summary>
        /// 服务器随机码
        /// </summary>
        public string RandomKey { get; set; }

        /// <summary>
        /// 密钥
        /// </summary>
        [JsonIgnore]
        public string Mqtt_Key => string.IsNullOrWhiteSpace(PassWord + RandomKey) ? string.Empty : Security.Md5Encrypt(PassWord + RandomKey);

        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public int Port { get; set; }
        /// <summary>
        /// 云登录TOKEN
        /// </summary>
        [JsonIgnore]
        public string XAuthorization { get; set; }

        /// <summary>
        /// 云登录设备ID
        /// </summary>
        [JsonIgnore]
        public string DeviceID { get; set; }

        /// <summary>
        /// 云端密码
        /// </summary>
        public string CloudPassword { get; set; }

        /// <summary>
        /// 云端账号
        /// </summary>
        public string CloudUser => $"{SN}@cloud.example";

        /// <summary>
        /// 是否数据来自云端
        /// </summary>
        public bool DataFromCloud { get => dataFromCloud; set => SetProperty(ref dataFromCloud, value, nameof(DataFromCloud), nameof(IsCanExecute)); }

        public DateTime OpenTime { get; set; }

        public string GroupID { get; set; }

        /// <summary>
        /// 监测时长
        /// </summary>
        public int Interval { get => interval; set {
                // Zero is accepted as is; only negative values are replaced by
                // GlobalDataParameter.LiveDataIntervalWindow, so -1 or -100 both become that
                // window value.
                if (value < 0)
                {
                    value = GlobalDataParameter.LiveDataIntervalWindow;
                }
                // The possibly replaced value, not the caller's original, is stored and announced.
                SetProperty(ref interval, value); } }
        /// <summary>
        /// 图标
        /// </summary>
        [JsonIgnore]
        public ImageSource Icon => Images.GetResource<ImageSource>(this.Model.GetDescription());
        /// <summary>
        /// 错误说明
        /// </summary>

        public string ErrorString { get; set; }
        /// <summary>
        /// 是否在线回放
        /// </summary>
        public bool Isplay { get => isPlay; set => SetProperty(ref isPlay, value, nameof(Isplay), nameof(IsCanExecute)); }

        /// <summary>
        /// 顶栏使用
        /// </summary>
        public string PlayRecordID { get; set; }

        public string RecordID { get; set; }

        /// <summary>
        /// 允许操作
        /// </summary>
        [JsonIgnore]
        public bool IsCanExecute => State == StateEnum.Online && !Isplay && !DataFromCloud;
        /// <summary>
        /// 在线状态
        /// </summary>
        [JsonIgnore]
        public bool IsOnline => State == StateEnum.Online;

        public bool IsCloudShow { get => isCloudShow; set => SetProperty(ref isCloudShow, value); }

        /// <summary>
        /// Not serialized, so a deserialized instance keeps the DeviceConfigModel created by the
        /// field initializer until this is assigned.
        /// </summary>
        [JsonIgnore]
        public DeviceConfigModel DeviceConfig { get => deviceConfig; set => SetProperty(ref deviceConfig, value); }
        /// <summary>
        /// Not serialized, so it is null after deserialization until assigned.
        /// </summary>
        [JsonIgnore]
        public DeviceConfigModel CloudDeviceConfig { get => cloudDeviceConfig; set => SetProperty(ref cloudDeviceConfig, value); }

        /// <summary>
        /// Plain auto-property without change notification, so bindings do not see it being
        /// reassigned.
        /// </summary>
        [JsonIgnore]
        public LiveDataModel Fingerprint { get; set; }

        /// <summary>
        /// Takes the fixed data the meter reports. Versions are dot-joined ([1, 2, 3] gives
        /// "1.2.3"), except the COM software version, which is the first three numbers padded to
        /// 3, 3 and 2 digits ([1, 2, 3] gives "00100203").
        /// </summary>
        public void UpDate(ReadAllFixedDataResponse.Body fixedData)
        {
            // data.COM must hold at least three elements, or the indexing below throws after the
            // MCU, APU and FPGA software versions are already set and before the hardware versions
            // and location are copied.
            var data = fixedData.Data;
            // string.Join dot-joins each number list; an empty list yields an empty string rather
            // than null.
            MCUSoftNum = string.Join(".", data.MCU);
            APUSoftNum = string.Join(".", data.APU);
            FPGASoftNum = string.Join(".", data.FPGA);
            // PadLeft only adds zeros and never truncates, so a number wider than its width, such
            // as 1234 in the first slot, is kept whole and the result grows beyond eight
            // characters.
            COMSoftNum = data.COM[0].ToString().PadLeft(3, '0') + data.COM[1].ToString().PadLeft(3, '0') + data.COM[2].ToString().PadLeft(2, '0');
            MCUHardNum = string.Join(".", data.MCUHw);
            // Setting APUHardNum also re-announces APUHardNumShow, which reads the second part of
            // this dot-joined value as a character code.
            APUHardNum = string.Join(".", data.APUHw);
            FPGAHardNum = string.Join(".", data.FPGAHw);
            COMHardNum = string.Join(".", data.COMHw);
            // These text fields are copied as received; SN, Name, credentials and the Bluetooth
            // and cloud versions are left unchanged by UpDate.
            CSQNum = data.CSQ;
            ICCIDNum = data.ICCID;
            IMEINum = data.IMEI;
            IMSINum = data.IMSI;
            Latitude = data.Latitude;
            Longitude = data.Longitude;
            Company = data.Company;
            Address = data.Address;
        }
    }

    /// <summary>
    /// 事件
    /// </summary>
    public class EventModel : ViewModelBase
    {
        private int index;
        /// <summary>
        /// Backs EventInt, which Json.NET reads and writes under the name Event rather than
        /// EventInt.
        /// </summary>
        private int eventInt;
        private string description;
        private DateTime time;

        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get => index; set => SetProperty(ref index, value); }

        /// <summary>
        /// 事件
        /// </summary>
        [JsonProperty(PropertyName = "Event")]
        public int EventInt { get => eventInt; set { SetProperty(ref eventInt, value, nameof(EventInt)); } }
        /// <summary>
        /// 事件名称
        /// </summary>
        [JsonIgnore]
        public string EventString => "";
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get => description; set => SetProperty(ref description, value); }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get => time; set => SetProperty(ref time, value); }

        /// <summary>
        /// Takes an entry of the meter's event log.
        /// </summary>
        public void Parse(ReadEventsResponse.Body.EventInfo item)
        {
            // Properties are set in this order, each raising its own change notification; if the
            // time conversion throws, Index and EventInt are already updated while Time and
            // Description keep their previous values.
            Index = item.Index;
            EventInt = item.Event;
            Time = Convert.ToDateTime(item.Time);
            Description = item.Description;
        }
    }
}
