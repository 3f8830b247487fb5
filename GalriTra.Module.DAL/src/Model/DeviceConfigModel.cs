/*
 * Holds a device's full configuration in one mutable object that the rest of the program can bind,
 * validate and serialize with Json.NET. Each setting is a property with a default, and many carry
 * range or paired-comparison validation attributes. JSON names that differ from the property names
 * are mapped with JsonProperty. Values that are only derived or local are marked JsonIgnore so
 * they are neither written nor read. The JObject constructor fills every setting from a meter's
 * JSON and then lets a caller-supplied serial number win. A few read-only properties compute
 * display values from the model's enum description, the baud-rate array and the chord positions.
 */
using GalriTra.Base.Util;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Enum.Mask;
using GalriTra.Module.DAL.Factory;
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Inherits ViewModelBase so that selected properties can store through SetProperty; the rest
    /// are plain auto-properties whose changes go straight to the backing value with no base-class
    /// involvement. Validation here is declarative only: the Range, StringLengthRange,
    /// IPDomainValidation and ValidateRelationCompareSize attributes do nothing until some
    /// validator reads them, and the JSON constructor does not read them.
    /// </summary>
    public class DeviceConfigModel : ViewModelBase
    {
        #region 通用设置

        #region 序列号相关
        /// <summary>
        /// SerialNumber has no initializer, so it stays null on a new instance until it is set,
        /// filled from JSON or overridden by the constructor's serialNumber argument.
        /// </summary>
        [StringIsNullOrEmptyValidation]
        public string SerialNumber { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public DeviceModelEnum DeviceModel
        {
            // Stored as the enum itself; the StringEnumConverter makes Json.NET write the member
            // name rather than its number, and DN and Model both read their text from this value's
            // description.
            get; set;

        }
        /// <summary>
        /// 设备型号名称
        /// </summary>
        [JsonIgnore]
        public string DN
        {
            // Computed on every read, never stored: the enum's description is split on commas and
            // the fifth field, index 4, is returned. For a description "a,b,c,d,e,f" this yields
            // "e". A description with fewer than five comma-separated fields makes the indexer
            // throw rather than return an empty string.
            get => DeviceModel.IsNull() ? "" : EnumHelper.GetEnumMyDescription(DeviceModel).Split(',')[4];
        }

        /// <summary>
        /// 设备绑定型号--Json
        /// </summary>
        [JsonIgnore]
        public string Model
        {
            // Chooses a field from the same comma-separated description as DN, using index 7 when
            // GlobalDataParameter.IsAmerican is true and index 0 otherwise. The American path
            // therefore needs at least eight fields, or the read throws. Because the flag is read
            // on each access, the result can change without this object changing.
            get => GlobalDataParameter.IsAmerican ?
                EnumHelper.GetEnumMyDescription(DeviceModel).Split(',')[7] :
                EnumHelper.GetEnumMyDescription(DeviceModel).Split(',')[0];
        }

        /// <summary>
        /// 初始化向量
        /// </summary>
        public string IV { get; set; }

        /// <summary>
        /// When the cloud stored this configuration (Unix ms); not a meter setting.
        /// </summary>
        [JsonIgnore]
        public long ts { get; set; }


        /// <summary>
        /// 服务器域名或IP
        /// </summary>
        [IPDomainValidation]
        public string CloudDomainName { get; set; }

        /// <summary>
        /// 服务器端口
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 65535, ErrorMessage = "0--65535")]
        public int CloudPort { get; set; }


        /// <summary>
        /// device to Cloud
        /// </summary>
        public string CloudPubTopic { get; set; }


        /// <summary>
        /// 登录MQTT并发布订阅主题所使用的账户
        /// </summary>
        public string CloudUserName { get; set; }

        /// <summary>
        /// The meter's clock. It is not sent as a setting: a save whose changed fields name it sets
        /// the clock with SetTime instead.
        /// </summary>
        [JsonIgnore]
        public DateTime DeviceTime { get; set; }




        /// <summary>
        /// 设备名称
        /// </summary>
        [StringLengthRange(1, 100)]
        public string DeviceName { get; set; } = "GCMeter001";


        /// <summary>
        /// 纬度
        /// </summary>
        [StringLengthRange(0, 10)]
        public string Latitude { get; set; } = "";

        /// <summary>
        /// 经度
        /// </summary>
        [StringLengthRange(0, 10)]
        public string Longitude { get; set; } = "";

        /// <summary>
        /// 公司名称
        /// </summary>
        [StringLengthRange(0, 200)]
        public string Company { get; set; } = "";

        /// <summary>
        /// 公司地址
        /// </summary>
        [StringLengthRange(0, 200)]
        public string Address { get; set; } = "";

        /// <summary>
        /// 备注
        /// </summary>
        [StringLengthRange(0, 200)]
        public string Comment { get; set; } = "";
        #endregion



        /// <summary>
        /// 时区
        /// </summary>
        public int TimeZone { get; set; } = 480;



        /// <summary>
        /// Dde定义的时区名称
        /// </summary>
        public string TimeZoneName { get; set; } = "China Standard Time New";


        /// <summary>
        /// 时间格式
        /// </summary>
        public TimeFormatEnum TimeFormat { get; set; } = TimeFormatEnum.Format24;

        /// <summary>
        /// 国际化
        /// </summary>
        public InternationalEnum InternationalSetting { get; set; } = InternationalEnum.Chinese;


        /// <summary>
        /// APN
        /// </summary>
        public string APN { get; set; } = "cmnet";


        /// <summary>
        /// 接收topic
        /// </summary>
        public string CloudSubTopic { get; set; } = "";


        /// <summary>
        /// 客户ID
        /// </summary>
        public string CloudClientId { get; set; } = "dolphinID";


        /// <summary>
        /// 登录MQTT并发布订阅主题时需要提供的验证信息
        /// </summary>
        public string CloudPassword { get; set; } = "";


        /// <summary>
        /// 多久上传一条数据
        /// </summary>
        public int CloudMSGPeriod { get; set; } = 1;


        /// <summary>
        /// 上传数据的类型
        /// </summary>
        public int CloudMSGDefinition { get; set; } = 0;


        /// <summary>
        /// devices IP地址
        /// </summary>
        private string iP = "0.0.0.0";
        /// <summary>
        /// Json.NET reads and writes this setting under the key "LANIPAddress", so incoming meter
        /// JSON must use that key, not "IP", for the value to be picked up.
        /// </summary>
        [JsonProperty(PropertyName = "LANIPAddress")]
        [IPDomainValidation]
        public string IP
        {
            get => iP;
            // Goes through the base class's SetProperty rather than a plain assignment, so
            // whatever that method does on a change applies to IP but not to the neighbouring
            // network auto-properties such as NetMask.
            set => SetProperty(ref iP, value);
        }


        /// <summary>
        /// 掩码
        /// </summary>
        [IPDomainValidation]
        public string NetMask { get; set; } = "255.255.255.0";

        /// <summary>
        /// 默认网关
        /// </summary>
        [IPDomainValidation]
        public string DefaultGateway { get; set; } = "0.0.0.0";

        /// <summary>
        /// DNSServer1
        /// </summary>
        [IPDomainValidation]
        public string DNSServer1 { get; set; } = "0";

        /// <summary>
        /// DNSServer2
        /// </summary>
        [IPDomainValidation]
        public string DNSServer2 { get; set; } = "0";



        /// <summary>
        /// 串口通讯地址
        /// </summary>
        public int[] ModbusAddress { get; set; } = new int[] { 1, 1, 1 };

        /// <summary>
        /// 串口通讯波特率
        /// </summary>
        public int[] BaudRate { get; set; } = new int[] { 64, 64, 64 };

        /// <summary>
        /// 串口校验位
        /// </summary>
        public ParityandStopbitsEnum[] ParityandStopbits { get; set; } = new ParityandStopbitsEnum[3];

        /// <summary>
        /// 电表掩码
        /// </summary>
        public MeterMaskEnum MeterMask { get; set; } = (MeterMaskEnum)int.MaxValue;

        /// <summary>
        /// 控制板掩码
        /// </summary>
        public MCUMaskEnum MCUMask { get; set; } = (MCUMaskEnum)int.MaxValue;

        /// <summary>
        /// 通讯板掩码
        /// </summary>
        public APUMaskEnum APUMask { get; set; } = (APUMaskEnum)int.MaxValue;

        /// <summary>
        /// FPGA掩码
        /// </summary>
        public FPGAMaskEnum FPGAMask { get; set; } = (FPGAMaskEnum)int.MaxValue;

        /// <summary>
        /// MQTT掩码
        /// </summary>
        public CloudComMaskEnum CloudMask { get; set; } = (CloudComMaskEnum)int.MaxValue;

        /// <summary>
        /// 输入1掩码
        /// </summary>
        public Input1MaskEnum Input1Mask { get; set; } = (Input1MaskEnum)int.MaxValue;

        /// <summary>
        /// 输入2掩码
        /// </summary>
        public Input2MaskEnum Input2Mask { get; set; } = (Input2MaskEnum)int.MaxValue;

        /// <summary>
        /// 输出1掩码
        /// </summary>
        public Output1MaskEnum Output1Mask { get; set; } = (Output1MaskEnum)int.MaxValue;

        /// <summary>
        /// 输出2掩码
        /// </summary>
        public Output2MaskEnum Output2Mask { get; set; } = (Output2MaskEnum)int.MaxValue;

        /// <summary>
        /// RTD输入掩码
        /// </summary>
        public RTDInputMaskEnum RTDInputMask { get; set; } = (RTDInputMaskEnum)int.MaxValue;


        /// <summary>
        /// 无线发射模块
        /// </summary>
        public WifiMaskEnum WifiMask { get; set; } = (WifiMaskEnum)int.MaxValue;

        /// <summary>
        /// 通道状态
        /// </summary>
        public PathStateEnum PathStateMask { get; set; } = (PathStateEnum)ushort.MaxValue;

        //体温来源--RTD||MESSAGE
        public TemperatureSourceEnum MBTempSource { get; set; } = TemperatureSourceEnum.RTD;
        //流体温度来体--RTD||MESSAGE
        public TemperatureSourceEnum ProcessTempSource { get; set; } = TemperatureSourceEnum.RTD;

        /// <summary>
        /// 工艺气压力来源
        /// </summary>
        public PressureSourceEnum PressureSource { get; set; } = PressureSourceEnum.Default;

        /// <summary>
        /// 工艺气密度来源
        /// </summary>
        public DensitySourceEnum DensitySource { get; set; } = DensitySourceEnum.Default;
        /// <summary>
        /// 工艺气粘度来源
        /// </summary>
        public DensitySourceEnum ViscositySource { get; set; } = DensitySourceEnum.Default;
        /// <summary>
        /// 工艺气热值来源
        /// </summary>
        public CalorificValuesSourceEnum CalorificValuesInputSource { get; set; } = CalorificValuesSourceEnum.Default;

        //声速输入Out，flow用--MESSAGE
        public AGASourceEnum AgaSosSource { get; set; } = AGASourceEnum.Default;
        /// <summary>
        /// 压力传感器类型
        /// </summary>
        public PressureSensorTypeEnum PressSensorType { get; set; } = PressureSensorTypeEnum.AbsolutePressure;

        /// <summary>
        /// 密度传感器类型
        /// </summary>
        public DensitySensorTypeEnum DensitySensorType { get; set; } = DensitySensorTypeEnum.Density;

        /// <summary>
        /// 标准算法
        /// </summary>
        public StandardAlgorithmEnum StandardAlgorithm { get; set; } = StandardAlgorithmEnum.Gerrg_91MOD;

        /// <summary>
        /// 流量单位
        /// </summary>
        public FlowUnitEnum FlowUnits { get; set; } = FlowUnitEnum.cubicmetersperhour;

        /// <summary>
        /// 时间单位
        /// </summary>
        public TimeUnitEnum TimeUnits { get; set; } = TimeUnitEnum.hours;

        /// <summary>
        /// 温度单位
        /// </summary>
        public TemperatureUnitEnum TemperatureUnits { get; set; } = TemperatureUnitEnum.C;

        /// <summary>
        /// 压力单位
        /// </summary>
        public PressureUnitEnum PressureUnits { get; set; } = PressureUnitEnum.kPa;

        /// <summary>
        /// 密度单位
        /// </summary>
        public DensityUnitEnum DensityUnits { get; set; } = DensityUnitEnum.kgPerm3;

        /// <summary>
        /// SOS单位
        /// </summary>
        public VelosityUnitEnum SOSUnits { get; set; } = VelosityUnitEnum.mPers;

        /// <summary>
        /// 速度单位
        /// </summary>
        public VelosityUnitEnum VelocityUnits { get; set; } = VelosityUnitEnum.mPers;

        /// <summary>
        /// 能量单位
        /// </summary>
        public EnergyUnitEnum EnergyUnits { get; set; } = EnergyUnitEnum.MJ;

        /// <summary>
        /// 质量单位
        /// </summary>
        public MassUnitEnum MassUnits { get; set; } = MassUnitEnum.kg;
        /// <summary>
        /// 热值单位
        /// </summary>
        public CalorificValuesUnitEnum CalorificValuesUnits { get; set; } = CalorificValuesUnitEnum.MJPerm3;
        /// <summary>
        /// 温度输入源
        /// </summary>
        public TemperatureUnitEnum TemperatureInputSourceUnits { get; set; } = TemperatureUnitEnum.C;

        /// <summary>
        /// 压力输入源
        /// </summary>
        public PressureUnitEnum PressureInputSourceUnits { get; set; } = PressureUnitEnum.kPa;

        /// <summary>
        /// 密度输入源
        /// </summary>
        public DensityUnitEnum DensityInputSourceUnits { get; set; } = DensityUnitEnum.kgPerm3;

        /// <summary>
        /// 运动粘度输入源
        /// </summary>
        public ViscosityUnitEnum ViscosityInputSourceUnits { get; set; } = ViscosityUnitEnum.cSt;

        /// <summary>
        /// 声速速度输入源
        /// </summary>
        public VelosityUnitEnum AgaSosInputSourceUnits { get; set; } = VelosityUnitEnum.mPers;

        /// <summary>
        /// 热值输入源
        /// </summary>
        public CalorificValuesUnitEnum CalorificValuesInputSourceUnits { get; set; } = CalorificValuesUnitEnum.MJPerm3;
        /// <summary>
        /// 使能设备固件升级功能
        /// </summary>
        public byte EnableFirmwareUpgrade { get; set; } = 0;

        /// <summary>
        /// 解锁参数设置
        /// </summary>
        public byte ParaLockDis { get; set; } = 0;

        /// <summary>
        /// 使能MCU应用程序的EVC计量协议
        /// </summary>
        public byte McuEvcEnable { get; set; } = 0;
        #endregion


        #region 仪表参数设置
        /// <summary>
        /// The default of 6 together with requiredWorkingPaths = 1 satisfies the paired rule 1 ≤
        /// RequiredWorkingPaths ≤ PathCount on a fresh instance; JSON uses the key "NumberPaths"
        /// for it.
        /// </summary>
        private int pathCount = 6;
        /// <summary>
        /// 通道个数，n
        /// </summary>
        [JsonProperty(PropertyName = "NumberPaths")]
        [ValidateRelationCompareSize(nameof(RequiredWorkingPaths), true, "txt_Function_Config_Manufacturer_PathCountWarning")]
        [System.ComponentModel.DataAnnotations.Range(1, 8, ErrorMessage = "1--8")]
        public int PathCount
        {
            // Plain read of pathCount; only this and RequiredWorkingPaths are tied together by the
            // comparison attributes above.
            get => pathCount;
            // Hands SetProperty both names because the validity of each of the pair depends on the
            // other. Raising PathCount from 2 to 4 can clear an error that was shown on
            // RequiredWorkingPaths = 3, even though that property itself did not change.
            set => SetProperty(ref pathCount, value, nameof(PathCount), nameof(RequiredWorkingPaths));
        }

        /// <summary>
        /// Starts at 1, the smallest value both its Range (1..8) and the comparison against
        /// PathCount accept.
        /// </summary>
        private int requiredWorkingPaths = 1;
        /// <summary>
        /// n,(1≤n≤ <see cref="PathCount"/>; <see cref="PathCount"/>≤ 8）
        /// </summary>
        [ValidateRelationCompareSize(nameof(PathCount), false, "txt_Function_Config_Manufacturer_PathCountWarning")]
        [System.ComponentModel.DataAnnotations.Range(1, 8, ErrorMessage = "1--8")]
        public int RequiredWorkingPaths
        {
            // Plain read of requiredWorkingPaths.
            get => requiredWorkingPaths;
            // Names the same two properties as PathCount's setter, in the other order, so a change
            // on either side refreshes both.
            set => SetProperty(ref requiredWorkingPaths, value, nameof(PathCount), nameof(RequiredWorkingPaths));
        }

        /// <summary>
        /// 脉冲宽度
        /// </summary>
        private int[] pulsewidth = new int[] { 4500, 4500, 4500, 4500, 4500, 4500, 4500, 4500 };
        /// <summary>
        /// The per-path arrays in this region all default to eight entries, the upper bound of
        /// PathCount's range. They are not resized when PathCount changes, so only the first
        /// PathCount entries correspond to configured paths.
        /// </summary>
        public int[] Pulsewidth
        {
            // Returns the array reference itself, so a caller that changes an element edits this
            // model's data in place.
            get => pulsewidth;
            // Only replacing the whole array goes through SetProperty. Assigning Pulsewidth[0] =
            // 5000 mutates the existing array without calling this setter at all.
            set => SetProperty(ref pulsewidth, value);
        }

        /// <summary>
        /// 脉冲个数
        /// </summary>
        public int[] Npulses { get; set; } = new int[] { 2, 2, 2, 2, 2, 2, 2, 2 };

        /// <summary>
        /// 采样速率
        /// </summary>
        public int[] Samplerate { get; set; } = new int[] { 6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000 };

        /// <summary>
        /// 接受窗口延迟
        /// </summary>
        public int[] RGE { get; set; } = new int[] { 500, 500, 500, 500, 500, 500, 500, 500 };

        /// <summary>
        /// 接受窗口
        /// 接受窗口大小
        /// </summary>
        public int[] RGWindow { get; set; } = new int[] { 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000 };

        /// <summary>
        /// 查找数据时，预窗口的尺寸
        /// </summary>
        [JsonProperty(PropertyName = "Xcorr-pre")]
        public int[] Xcorr_pre { get; set; } = new int[] { 2, 2, 2, 2, 2, 2, 2, 2 };

        /// <summary>
        /// 查找数据时，后窗口的尺寸
        /// </summary>
        [JsonProperty(PropertyName = "Xcorr-post")]
        public int[] Xcorr_post { get; set; } = new int[] { 4, 4, 4, 4, 4, 4, 4, 4 };

        /// <summary>
        /// 增益
        /// </summary>
        public int[] Gain { get; set; } = new int[] { 255, 255, 255, 255, 255, 255, 255, 255 };

        /// <summary>
        /// 累加次数
        /// </summary>
        public int[] Stack { get; set; } = new int[] { 3, 3, 3, 3, 3, 3, 3, 3 };

        /// <summary>
        /// 偏移量
        /// </summary>
        public int[] Offset { get; set; } = new int[8];

        /// <summary>
        /// 第一个比较器阈值--第一个比较器
        /// </summary>
        public float[] Thresh1 { get; set; } = new float[] { 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f, 0.3f };


        /// <summary>
        /// 比较器2阈值
        /// </summary>
        public float[] Thresh2 { get; set; } = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };


        /// <summary>
        /// 比较器3阈值
        /// </summary>
        public float[] Thresh3 { get; set; } = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f };

        /// <summary>
        /// 粗糙检测波阈值--超声波阈值
        /// </summary>
        public float[] CoarseThresh { get; set; } = new float[] { 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f, 0.2f };


        /// <summary>
        /// 历史高概率参数--高信号幅值
        /// </summary>
        public float[] HiAmp { get; set; } = new float[] { 0.85f, 0.85f, 0.85f, 0.85f, 0.85f, 0.85f, 0.85f, 0.85f };

        /// <summary>
        /// 历史低概率参数，低信号幅值
        /// </summary>
        public float[] LowAmp { get; set; } = new float[] { 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f };

        /// <summary>
        /// 噪声水平
        /// </summary>
        public float[] Noise { get; set; } = new float[] { 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f };

        /// <summary>
        /// 最小百分比 PercentGoodMin
        /// </summary>
        public float[] PercentGoodMin { get; set; } = new float[] { 50f, 50f, 50f, 50f, 50f, 50f, 50f, 50f };

        /// <summary>
        /// 信噪比阈值
        /// </summary>
        public float[] SNRTest { get; set; } = new float[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f };

        /// <summary>
        /// 最大DT
        /// </summary>
        public float[] MaxDT { get; set; } = new float[] { 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f };

        /// <summary>
        /// 最小DT
        /// </summary>
        public float[] MinDT { get; set; } = new float[] { 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f };

        /// <summary>
        /// Tup偏差
        /// </summary>
        public float[] TupDev { get; set; } = new float[] { 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f };

        /// <summary>
        /// Tdown偏差
        /// </summary>
        public float[] TdownDev { get; set; } = new float[] { 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f };

        /// <summary>
        /// 最小DT偏差
        /// </summary>
        public float[] MinDTDev { get; set; } = new float[] { 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f };

        /// <summary>
        /// 最大DT偏差
        /// </summary>
        public float[] MaxDTDev { get; set; } = new float[] { 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f, 1e-05f };

        /// <summary>
        /// 高密度乘数--标准偏差乘数
        /// </summary>
        public float[] StdDevMult { get; set; } = new float[] { 6f, 6f, 6f, 6f, 6f, 6f, 6f, 6f };

        /// <summary>
        /// 期间增益选择
        /// </summary>
        public float[] MaxGain { get; set; } = new float[] { 80f, 80f, 80f, 80f, 80f, 80f, 80f, 80f };

        /// <summary>
        /// g 增益划分
        /// </summary>
        public float[] GainSplit { get; set; } = new float[] { 10f, 10f, 10f, 10f, 10f, 10f, 10f, 10f };

        /// <summary>
        /// 最低临界能量--最低临界能量
        /// </summary>
        public float[] Lff { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// 频偏
        /// </summary>
        public float[] Zero { get; set; } = new float[8];

        /// <summary>
        /// 通道截弦位置
        /// </summary>
        [JsonProperty(PropertyName = "Y")]
        public float[] PathChordPosition { get; set; } = new float[] { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f };

        /// <summary>
        /// 通道角度
        /// </summary>
        public float[] Theta { get; set; } = new float[] { 1.178097f, 1.178097f, 1.178097f, 1.178097f, 1.178097f, 1.178097f, 1.178097f, 1.178097f };

        /// <summary>
        /// 路径弧长 路径宽度
        /// </summary>
        public float[] PathWeight { get; set; } = new float[] { 0.0691f, 0.1809f, 0.1809f, 0.0691f, 0.0691f, 0.1809f, 0.1809f, 0.0691f };

        /// <summary>
        /// TAU--校准后修正值
        /// </summary>
        public float[] Tau { get; set; } = new float[] { 1.35e-05f, 1.35e-05f, 1.35e-05f, 1.35e-05f, 1.35e-05f, 1.35e-05f, 1.35e-05f, 1.35e-05f };

        /// <summary>
        /// presamp--样本起始位置
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 255, ErrorMessage = "0--255")]
        public int PreSamp { get; set; } = 127;

        /// <summary>
        /// postsamp--末尾
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 255, ErrorMessage = "0--255")]
        public int PostSamp { get; set; } = 128;

        
        /// <summary>
        /// 流速范围
        /// </summary>
        public float[] VelocityRange { get; set; } = new float[] { 0.3f, 1f, 2.75f, 10f, 30f, 0.3f, 1f, 2.75f, 10f, 30f };

        /// <summary>
        /// 速度归一化系数 _ 通道0
        /// </summary>
        public float[] Vnorm0 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Vnorm1 through Vnorm9 repeat Vnorm0's layout: eight floats defaulting to 1. Together
        /// with Vnorm0 they make ten arrays, matching the ten entries of VelocityRange above.
        /// </summary>
        public float[] Vnorm1 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1; each VnormN is a separate property and a separate JSON
        /// key.
        /// </summary>
        public float[] Vnorm2 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm3 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm4 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm5 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm6 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm7 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };

        /// <summary>
        /// Same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm8 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
        
        /// <summary>
        /// Last of the ten Vnorm arrays; same shape and default as Vnorm1.
        /// </summary>
        public float[] Vnorm9 { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };


        /// <summary>
        /// 气体计算使用的组分数据
        /// 1：硬编码数据
        /// 2：气相色谱数据
        /// 3：modbus解析数据
        /// </summary>
        public int GC_Config { get; set; } = 1;

        /// <summary>
        /// Molarity flag
        /// 0: Mole Fraction
        /// 1: Molarity
        /// </summary>
        public int Molarity { get; set; } = 1;

        /// <summary>
        /// 成分分析地址flag
        /// </summary>
        public int[] GC_Addresses { get; set; } = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

        /// <summary>
        /// 默认成分数据--通常只用于测试用
        /// 氮气
        /// 二氧化碳
        /// 硫化氢
        /// 氩气
        /// 氧气
        /// 丙醇
        /// 甲烷
        /// 乙烷
        /// 丙烷
        /// 正丁烷
        /// 异丁烷
        /// 2,2-二甲基丙烷（新戊烷）
        /// 正戊烷
        /// 异戊烷
        /// 正己烷 / 2 - 甲基丙烷（新己烷）
        /// 正庚烷 / 2 - 甲基戊烷（新庚烷）
        /// 正辛烷 / 2 - 甲基己烷（新辛烷）
        /// C9 + / 3 - 甲基己烷（新壬烷）
        /// C10 + /正癸烷
        /// 十一碳烷
        /// 十二碳+
        /// </summary>
        public float[] GC_Data_Default { get; set; } = new float[21];

        /// <summary>
        /// 出厂正向流动剖面因子
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(1e-07, 10d, ErrorMessage = "0.0000001--10")]
        public float PosMFFactory { get; set; } = 1f;

        /// <summary>
        /// 用户正向流动剖面因子
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(1e-07, 10d, ErrorMessage = "0.0000001--10")]
        public float PosMFUser { get; set; } = 1f;

        /// <summary>
        /// A pair of parallel 20-entry tables: PosMFReyN holds the keys (1..80 in the first 15
        /// slots) and PosMF holds the factor at the same index. The final five slots of both are 0
        /// by default, so only 15 pairs are populated out of the box.
        /// </summary>
        public float[] PosMFReyN { get; set; } = new float[] { 1f, 2f, 3f, 4f, 5f, 10f, 15f, 20f, 25f, 30f, 40f, 50f, 60f, 70f, 80f, 0f, 0f, 0f, 0f, 0f };
        /// <summary>
        /// Index-aligned with PosMFReyN. For example, index 5 pairs key 10 with factor 1; changing
        /// one array's length without the other breaks that alignment.
        /// </summary>
        public float[] PosMF { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 0f, 0f, 0f, 0f };


        /// <summary>
        /// Factory counterpart of PosMFReyN with identical default keys; kept as a separate
        /// property so user and factory tables can differ.
        /// </summary>
        public float[] PosFtyMFReyN { get; set; } = new float[] { 1f, 2f, 3f, 4f, 5f, 10f, 15f, 20f, 25f, 30f, 40f, 50f, 60f, 70f, 80f, 0f, 0f, 0f, 0f, 0f };
        /// <summary>
        /// Index-aligned with PosFtyMFReyN, 15 factors of 1 followed by five zeros by default.
        /// </summary>
        public float[] PosFtyMF { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 0f, 0f, 0f, 0f };

        /// <summary>
        /// 用户负向流动剖面因子
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(1e-07, 10d, ErrorMessage = "0.0000001--10")]
        public float NegMFUser { get; set; } = 1f;

        /// <summary>
        /// 出厂负向流动剖面因子
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(1e-07, 10d, ErrorMessage = "0.0000001--10")]
        public float NegMFFactory { get; set; } = 1f;

        /// <summary>
        /// Negative-direction user table keys, the same 20-entry layout and defaults as PosMFReyN.
        /// </summary>
        public float[] NegMFReyN { get; set; } = new float[] { 1f, 2f, 3f, 4f, 5f, 10f, 15f, 20f, 25f, 30f, 40f, 50f, 60f, 70f, 80f, 0f, 0f, 0f, 0f, 0f };
        /// <summary>
        /// Index-aligned with NegMFReyN, the same layout as PosMF.
        /// </summary>
        public float[] NegMF { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 0f, 0f, 0f, 0f };

        /// <summary>
        /// Negative-direction factory table keys, the same layout as the other ReyN arrays.
        /// </summary>
        public float[] NegFtyMFReyN { get; set; } = new float[] { 1f, 2f, 3f, 4f, 5f, 10f, 15f, 20f, 25f, 30f, 40f, 50f, 60f, 70f, 80f, 0f, 0f, 0f, 0f, 0f };

        /// <summary>
        /// Index-aligned with NegFtyMFReyN, the last of the four key/factor pairs.
        /// </summary>
        public float[] NegFtyMF { get; set; } = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 0f, 0f, 0f, 0f, 0f };

        /// <summary>
        /// 管道面积
        /// </summary>
        private float area = 1f;
        /// <summary>
        /// The bounds match π/4·d² at the Diameter bounds: π/4 × 0.001² = 7.85e-7 and π/4 × 10² =
        /// 78.5. The default 1 is close to π/4 × 1.13² ≈ 1.003 for the default Diameter of 1.13.
        /// Nothing here recomputes Area from Diameter, so the two are set independently.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.000000785", "78.5", ErrorMessage = "0.000000785--78.5")]
        public float Area
        {
            // Plain read of area.
            get => area;
            // Stored through SetProperty, unlike Diameter and DesignDiameter, which are
            // auto-properties.
            set => SetProperty(ref area, value);
        }

        /// <summary>
        /// 管道直径 OK
        /// </summary>
        [JsonProperty(PropertyName = "Diam")]
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.001", "10", ErrorMessage = "0.001--10")]
        public float Diameter { get; set; } = 1.13f;

        /// <summary>
        /// 设计管道直径 DesignDiam
        /// </summary>
        [JsonProperty(PropertyName = "DesignDiam")]
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.001", "10", ErrorMessage = "0.001--10")]
        public float DesignDiameter { get; set; } = 1.13f;

        /// <summary>
        /// 线性热膨胀系数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0d, 1d, ErrorMessage = "0--1")]
        public float CTE { get; set; } = 1.4e-05f;

        /// <summary>
        /// 流量比例
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 1000000000000, ErrorMessage = "0--1000000000000")]
        public float FlowScale { get; set; } = 1f;

        /// <summary>
        /// 时间比例
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 1000000000000, ErrorMessage = "0--1000000000000")]
        public float TimeScale { get; set; } = 1f;

        /// <summary>
        /// 频率比例
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 1000000000000, ErrorMessage = "0--1000000000000")]
        public float FreqScale { get; set; } = 17000f;

        /// <summary>
        /// 包裹 visbreak in s
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 1E+29, ErrorMessage = "0--1E+29")]
        public float Wrap { get; set; } = 1e+12f;

        /// <summary>
        /// 流量使能偏置 Enable bias
        /// 以sft为单位
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(-1000000000000, 1000000000000, ErrorMessage = "-1000000000000--1000000000000")]
        private float flowOffset = 0f;
        /// <summary>
        /// The backing field defaults to 0; note that the Range attribute above is attached to the
        /// field flowOffset, not to this property.
        /// </summary>
        public float FlowOffset
        {
            // Plain read of flowOffset.
            get => flowOffset;
            // Stored through the base class's SetProperty.
            set => SetProperty(ref flowOffset, value);
        }

        /// <summary>
        /// Backing value for MinFlow, defaulting to 0, which lies inside its -10000..10000 range.
        /// </summary>
        private float minFlow = 0f;
        /// <summary>
        /// 最小流量
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(-10000d, 10000d, ErrorMessage = "-10000--10000")]
        public float MinFlow
        {
            // Plain read of minFlow.
            get => minFlow;
            // Stored through SetProperty like the other bound scalars in this region.
            set => SetProperty(ref minFlow, value);
        }

        /// <summary>
        /// 流速低流值map sft/sft
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 10000d, ErrorMessage = "0--10000")]
        public float LowFlowLimit { get; set; } = 1f;

        /// <summary>
        /// 流速低流时间常数
        /// 必须大于0
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 10000d, ErrorMessage = "0--10000")]
        public float LowFlowTC { get; set; } = 1f;

        /// <summary>
        /// 重心等效半径 weight center effective radius
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0d, 1d, ErrorMessage = "0--1")]
        public float CPE { get; set; } = 1.3e-10f;

        /// <summary>
        /// 波前修正时间常数 MM
        /// 作为设置满量程比的一部分计算
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0d, 10000d, ErrorMessage = "0--10000")]
        public float TimeTC { get; set; } = 1f;

        /// <summary>
        /// 流修正时间常数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0d, 10000d, ErrorMessage = "0--10000")]
        public float FlowTC { get; set; } = 1f;

        /// <summary>
        /// 前馈时间常数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0d, 100d, ErrorMessage = "0--100")]
        public float FWTC { get; set; } = 30f;

        /// <summary>
        /// 现场激发补偿
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.001", "0.049", ErrorMessage = "0.001--0.049")]
        public float FireTime { get; set; } = 0.02f;

        /// <summary>
        /// 刷新时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(1d, 100d, ErrorMessage = "1--100")]
        public float UpdateTime { get; set; } = 1f;

        /// <summary>
        /// 速度归一化时间常数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0d, 10000d, ErrorMessage = "0--10000")]
        public float VnormTC { get; set; } = 60f;
        #endregion

        #region 输入输出设置
        /// <summary>
        /// The frequency output mode is a single enum value; its default is set explicitly rather
        /// than left at the enum's zero member.
        /// </summary>
        public FrequencyOutputEnum FrequencyMode { get; set; } = FrequencyOutputEnum.Flow1MagnitudeFlow2Magnitude;

        /// <summary>
        /// Two entries, both left at the enum's zero value by the array allocation, since no
        /// members are named in the initializer.
        /// </summary>
        public DigitalOutputEnum[] DigitalOutMode { get; set; } = new DigitalOutputEnum[2];

        /// <summary>
        /// Range limits this int to 0 or 1, used as an on/off flag.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(0, 1, ErrorMessage = "0--1")]
        public int ExternalTrigger { get; set; } = 0;

        /// <summary>
        /// 默认电表体温度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100--300")]
        public float MBDefTemperature { get; set; } = 20f;

        /// <summary>
        /// 工艺气默认体温度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100--300")]
        public float FluidDefTemperature { get; set; } = 20f;

        /// <summary>
        /// 默认压力
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "70", "100000", ErrorMessage = "70--100000")]
        public float PressureDefault { get; set; } = 101f;

        /// <summary>
        /// 默认密度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.1", "2", ErrorMessage = "0.1--2")]
        public float DensityDefault { get; set; } = 0.6997f;

        /// <summary>
        /// 默认粘度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10000000", ErrorMessage = "0--10000000")]
        public float ViscosityDefault { get; set; } = 0.01f;

        /// <summary>
        /// 默认热值
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "10", "100", ErrorMessage = "10--100")]
        public float CalorificValuesDefault { get; set; } = 40.66f;

        /// <summary>
        /// 默认 sos
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "300", "500", ErrorMessage = "300--500")]
        public float AgaSosDefault { get; set; } = 340f;

        /// <summary>
        /// 大气压
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "70", "120", ErrorMessage = "70--120kPa")]
        public float AtmosphericPress { get; set; } = 101.325f;

        /// <summary>
        /// 空气密度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "1.0", "1.4", ErrorMessage = "1.0--1.4kg/m3")]
        public float BaseAirDensity { get; set; } = 1.204449f;

        //气体密度测量温度
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100-300℃")]
        public float BaseTemperture { get; set; } = 20f;

        /// <summary>
        /// 气体密度测量温度来源
        /// </summary>
        [JsonIgnore]
        public BaseTempertureEnum BaseTempertureSource
        {
            // Shares storage with BaseTemperture rather than holding its own value: the float is
            // truncated toward zero, then cast to the enum. For example, 20.7 becomes 20 and -0.5
            // becomes 0. Values with no matching member still cast without error. JsonIgnore keeps
            // only BaseTemperture in the JSON.
            get => (BaseTempertureEnum)(int)BaseTemperture;
            // Writing the source overwrites BaseTemperture with the member's integer value, so
            // setting one property always changes the other.
            set => BaseTemperture = (int)value;
        }

        /// <summary>
        /// 默认热值
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "10", "100", ErrorMessage = "10--100 MJ/m3")]
        public float GrossHeating { get; set; } = 40.66f;

        /// <summary>
        /// 大气压
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "70", "200", ErrorMessage = "70--200kPa")]
        public float BasePressure { get; set; } = 101.325f;

        #region 输入輸出
        /// <summary>
        /// 合同小时
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(ushort), "0", "23", ErrorMessage = "0:00--23:00")]
        public ushort ContractHour { get; set; } = 0;

        /// <summary>
        /// 表体温度上限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100--300")]
        [ValidateRelationCompareSize(nameof(MBInputTempMin), true, "txt_Function_Config_Senesors_MeterBodyTemperatureLimit_Warning")]
        public float MBInputTempMax
        {
            // Reads mBInputTempMax; the backing fields are declared just below, which C# allows
            // anywhere in the class.
            get => mBInputTempMax;
            // Names both limits so the paired "max ≥ min" comparison is refreshed for
            // MBInputTempMin as well when the maximum moves.
            set => SetProperty(ref mBInputTempMax, value, nameof(MBInputTempMax), nameof(MBInputTempMin));
        }

        /// <summary>
        /// Defaults 100 and -100 lie inside the -100..300 range and keep max above min on a fresh
        /// instance.
        /// </summary>
        private float mBInputTempMax = 100f;
        /// <summary>
        /// The lower limit sits at the very bottom of its Range, so it cannot be lowered further
        /// without failing range validation.
        /// </summary>
        private float mBInputTempMin = -100f;
        /// <summary>
        /// 表体温度下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100--300")]
        [ValidateRelationCompareSize(nameof(MBInputTempMax), false, "txt_Function_Config_Senesors_MeterBodyTemperatureLimit_Warning")]
        public float MBInputTempMin
        {
            // Plain read of mBInputTempMin.
            get => mBInputTempMin;
            // Mirrors the maximum's setter, naming itself first and its partner second.
            set => SetProperty(ref mBInputTempMin, value, nameof(MBInputTempMin), nameof(MBInputTempMax));
        }


        /// <summary>
        /// Fluid temperature limits use the same -100/100 defaults and the same pairing pattern as
        /// the meter-body limits above.
        /// </summary>
        private float inputTempMax = 100f;
        /// <summary>
        /// Lower fluid temperature default, at the bottom of its Range.
        /// </summary>
        private float inputTempMin = -100f;
        /// <summary>
        /// 流体温度上限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100--300")]
        [ValidateRelationCompareSize(nameof(InputTempMin), true, "txt_Function_Config_Senesors_FluidTemperatureLimit_Warning")]
        public float InputTempMax
        {
            // Plain read of inputTempMax.
            get => inputTempMax;
            // Refreshes both fluid temperature limits, since the comparison rule spans the pair.
            set => SetProperty(ref inputTempMax, value, nameof(InputTempMax), nameof(InputTempMin));
        }


        /// <summary>
        /// 流体温度下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-100", "300", ErrorMessage = "-100--300")]
        [ValidateRelationCompareSize(nameof(InputTempMax), false, "txt_Function_Config_Senesors_FluidTemperatureLimit_Warning")]
        public float InputTempMin
        {
            // Plain read of inputTempMin.
            get => inputTempMin;
            // Names both limits, like its partner's setter.
            set => SetProperty(ref inputTempMin, value, nameof(InputTempMin), nameof(InputTempMax));
        }


        /// <summary>
        /// The defaults span the whole 70..100000 Range, so any narrower limit set later still
        /// keeps max ≥ min only if both ends are moved consistently.
        /// </summary>
        private float inputPressMax = 100000f;
        /// <summary>
        /// Lower pressure default, equal to the Range minimum.
        /// </summary>
        private float inputPressMin = 70f;
        /// <summary>
        /// 压力上限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "70", "100000", ErrorMessage = "70--100000")]
        [ValidateRelationCompareSize(nameof(InputPressMin), true, "txt_Function_Config_Senesors_PressureLimit_Warning")]
        public float InputPressMax
        {
            // Plain read of inputPressMax.
            get => inputPressMax;
            // Refreshes the pair because InputPressMin's validity depends on this value.
            set => SetProperty(ref inputPressMax, value, nameof(InputPressMax), nameof(InputPressMin));
        }


        /// <summary>
        /// 压力下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "70", "100000", ErrorMessage = "70--100000")]
        [ValidateRelationCompareSize(nameof(InputPressMax), false, "txt_Function_Config_Senesors_PressureLimit_Warning")]
        public float InputPressMin
        {
            // Plain read of inputPressMin.
            get => inputPressMin;
            // Names both pressure limits.
            set => SetProperty(ref inputPressMin, value, nameof(InputPressMin), nameof(InputPressMax));
        }

        

        /// <summary>
        /// Density limits default to the full 0.1..2 Range; DensityDefault (0.6997) sits inside
        /// them.
        /// </summary>
        private float inputDensityMax = 2f;
        /// <summary>
        /// Lower density default, equal to the Range minimum.
        /// </summary>
        private float inputDensityMin = 0.1f;
        /// <summary>
        /// 密度上限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.1", "2", ErrorMessage = "0.1--2")]
        [ValidateRelationCompareSize(nameof(InputDensityMin), true, "txt_Function_Config_Senesors_DensityLimit_Warning")]
        public float InputDensityMax
        {
            // Plain read of inputDensityMax.
            get => inputDensityMax;
            // Refreshes both density limits.
            set => SetProperty(ref inputDensityMax, value, nameof(InputDensityMax), nameof(InputDensityMin));
        }

        


        /// <summary>
        /// 密度下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0.1", "2", ErrorMessage = "0.1--2")]
        [ValidateRelationCompareSize(nameof(InputDensityMax), false, "txt_Function_Config_Senesors_DensityLimit_Warning")]
        public float InputDensityMin
        {
            // Plain read of inputDensityMin.
            get => inputDensityMin;
            // Names both density limits.
            set => SetProperty(ref inputDensityMin, value, nameof(InputDensityMin), nameof(InputDensityMax));
        }

        /// <summary>
        /// Calorific value limits default to the full 10..100 Range; CalorificValuesDefault (40.66)
        /// falls between them.
        /// </summary>
        private float inputCalorificValuesMax = 100f;
        /// <summary>
        /// Lower calorific value default, equal to the Range minimum.
        /// </summary>
        private float inputCalorificValuesMin = 10f;
        /// <summary>
        /// 热值上限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "10", "100", ErrorMessage = "10--100")]
        [ValidateRelationCompareSize(nameof(InputCalorificValuesMin), true, "txt_Function_Config_Senesors_DensityLimit_Warning")]
        public float InputCalorificValuesMax
        {
            // Plain read of inputCalorificValuesMax.
            get => inputCalorificValuesMax;
            // Refreshes both calorific value limits.
            set => SetProperty(ref inputCalorificValuesMax, value, nameof(InputCalorificValuesMax), nameof(InputCalorificValuesMin));
        }


        /// <summary>
        /// 热值下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "10", "100", ErrorMessage = "10--100")]
        [ValidateRelationCompareSize(nameof(InputCalorificValuesMax), false, "txt_Function_Config_Senesors_DensityLimit_Warning")]
        public float InputCalorificValuesMin
        {
            // Plain read of inputCalorificValuesMin.
            get => inputCalorificValuesMin;
            // Names both calorific value limits.
            set => SetProperty(ref inputCalorificValuesMin, value, nameof(InputCalorificValuesMin), nameof(InputCalorificValuesMax));
        }

        /// <summary>
        /// Viscosity limits default to 0 and 1e7, the ends of their Range; ViscosityDefault (0.01)
        /// sits between them.
        /// </summary>
        private float inputViscosityMax = 1e+07f;
        /// <summary>
        /// Lower viscosity default of 0, equal to the Range minimum.
        /// </summary>
        private float inputViscosityMin = 0f;
        /// <summary>
        /// 粘度上限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10000000", ErrorMessage = "0--99999999")]
        [ValidateRelationCompareSize(nameof(InputViscosityMin), true, "txt_Function_Config_Senesors_ViscocityLimit_Warning")]
        public float InputViscosityMax
        {
            // Plain read of inputViscosityMax.
            get => inputViscosityMax;
            // Refreshes both viscosity limits.
            set => SetProperty(ref inputViscosityMax, value, nameof(InputViscosityMax), nameof(InputViscosityMin));
        }


        /// <summary>
        /// 粘度下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10000000", ErrorMessage = "0--99999999")]
        [ValidateRelationCompareSize(nameof(InputViscosityMax), false, "txt_Function_Config_Senesors_ViscocityLimit_Warning")]
        public float InputViscosityMin
        {
            // Plain read of inputViscosityMin.
            get => inputViscosityMin;
            // Names both viscosity limits.
            set => SetProperty(ref inputViscosityMin, value, nameof(InputViscosityMin), nameof(InputViscosityMax));
        }

        
        /// <summary>
        /// 仪表声速与AGA声速允许偏差
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "500", ErrorMessage = "0--500")]
        public float MeterVsAgaSosDiff { get; set; } = 50f;
        
        /// <summary>
        /// SOS补偿限制
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "1", ErrorMessage = "0--1")]
        public float SOSLim { get; set; } = 0.01f;

        /// <summary>
        /// 出厂剖面因子 flow * PosMFFactory
        /// 大于0
        /// </summary>
        private float pFMax = 1.1f;
        /// <summary>
        /// Pairs with pFMax above: defaults 1.1 and 0.5 satisfy max ≥ min, and both lie in 0..10.
        /// </summary>
        private float pFMin = 0.5f;
        /// <summary>
        /// Range 0..10 applies to the maximum; the comparison attribute flags it when it falls
        /// below PFMin.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(PFMin), true, "txt_Function_Config_Manufacturer_PFMaxMin")]
        public float PFMax
        {
            // Plain read of pFMax.
            get => pFMax;
            // Refreshes both profile factor limits.
            set => SetProperty(ref pFMax, value, nameof(PFMax), nameof(PFMin));
        }

        /// <summary>
        /// 剖面因子下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(PFMax), false, "txt_Function_Config_Manufacturer_PFMaxMin")]
        public float PFMin
        {
            // Plain read of pFMin.
            get => pFMin;
            // Names both profile factor limits.
            set => SetProperty(ref pFMin, value, nameof(PFMin), nameof(PFMax));
        }

        /// <summary>
        /// Unlike the other pairs, the two swirl limits have disjoint ranges: the maximum is
        /// limited to 0..10 and the minimum to -10..0. Any pair that passes both Range checks
        /// therefore already satisfies max ≥ min.
        /// </summary>
        private float swirlMax = 0.2f;
        /// <summary>
        /// The default -0.2 is the negative mirror of the 0.2 maximum.
        /// </summary>
        private float swirlMin = -0.2f;
        /// <summary>
        /// 出厂旋黁系数
        /// 大于0
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(SwirlMin), true, "txt_Function_Config_Manufacturer_SwirlMaxMin")]
        public float SwirlMax
        {
            // Plain read of swirlMax.
            get => swirlMax;
            // Refreshes both swirl limits.
            set => SetProperty(ref swirlMax, value, nameof(SwirlMax), nameof(SwirlMin));
        }

        /// <summary>
        /// 旋涡系数下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "-10", "0", ErrorMessage = "-10--0")]
        [ValidateRelationCompareSize(nameof(SwirlMax), false, "txt_Function_Config_Manufacturer_SwirlMaxMin")]
        public float SwirlMin
        {
            // Plain read of swirlMin.
            get => swirlMin;
            // Names both swirl limits.
            set => SetProperty(ref swirlMin, value, nameof(SwirlMin), nameof(SwirlMax));
        }

        /// <summary>
        /// Defaults 1.05 and 0.95 form a band of ±0.05 around 1.
        /// </summary>
        private float aRMax = 1.05f;
        /// <summary>
        /// Lower AR default; both ends share the 0..10 Range.
        /// </summary>
        private float aRMin = 0.95f;
        /// <summary>
        /// 向前和向后漂移方向OK
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(ARMin), true, "txt_Function_Config_Manufacturer_ARMaxMin")]
        public float ARMax
        {
            // Plain read of aRMax.
            get => aRMax;
            // Refreshes both AR limits.
            set => SetProperty(ref aRMax, value, nameof(ARMax), nameof(ARMin));
        }

        /// <summary>
        /// AR下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(ARMax), false, "txt_Function_Config_Manufacturer_ARMaxMin")]
        public float ARMin
        {
            // Plain read of aRMin.
            get => aRMin;
            // Names both AR limits.
            set => SetProperty(ref aRMin, value, nameof(ARMin), nameof(ARMax));
        }

        /// <summary>
        /// Same ±0.05 band around 1 as the AR limits.
        /// </summary>
        private float pBMax = 1.05f;
        /// <summary>
        /// Lower PB default.
        /// </summary>
        private float pBMin = 0.95f;
        /// <summary>
        /// 出厂边界因素
        /// 大于0
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(PBMin), true, "txt_Function_Config_Manufacturer_PBMaxMin")]
        public float PBMax
        {
            // Plain read of pBMax.
            get => pBMax;
            // Refreshes both PB limits.
            set => SetProperty(ref pBMax, value, nameof(PBMax), nameof(PBMin));
        }

        /// <summary>
        /// 边界因素下限
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "10", ErrorMessage = "0--10")]
        [ValidateRelationCompareSize(nameof(PBMax), false, "txt_Function_Config_Manufacturer_PBMaxMin")]
        public float PBMin
        {
            // Plain read of pBMin.
            get => pBMin;
            // Names both PB limits.
            set => SetProperty(ref pBMin, value, nameof(PBMin), nameof(PBMax));
        }


        /// <summary>
        /// 输入模拟校准低(mA)
        /// </summary>
        public float[] InputCalibrationLow { get; set; } = new float[] { 4f, 4f };

        /// <summary>
        /// 输入模拟校准中(mA)
        /// </summary>
        public float[] InputCalibrationMid { get; set; } = new float[] { 12.5f, 12.5f };

        /// <summary>
        /// 输入模拟校准高(mA)
        /// </summary>
        public float[] InputCalibrationHigh { get; set; } = new float[] { 20f, 20f };


        #region RTDInput
        /// <summary>
        /// The reference and measured values default to the same pair of ohm values, 60.283 and
        /// 114.68, so a fresh instance starts with measured equal to reference at both points. Only
        /// the reference pair and the measured pair are tied to each other by the comparison
        /// attributes; reference and measured are not compared.
        /// </summary>
        private float rTDCalRefLow = 60.283f;
        /// <summary>
        /// High reference default; it must stay at or above RTDCalRefLow to pass the comparison.
        /// </summary>
        private float rTDCalRefHigh = 114.68f;
        /// <summary>
        /// Low measured default, equal to the low reference.
        /// </summary>
        private float rTDCalLow = 60.283f;
        /// <summary>
        /// High measured default, equal to the high reference.
        /// </summary>
        private float rTDCalHigh = 114.68f;


        /// <summary>
        /// RTD校准参考电阻低(Ω)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "200", ErrorMessage = "0--200")]
        [ValidateRelationCompareSize(nameof(RTDCalRefHigh), false, "txt_Function_Config_Senesors_CalibrationOhmsinput_Warning")]
        public float RTDCalRefLow
        {
            // Plain read of rTDCalRefLow.
            get => rTDCalRefLow;
            // Names both reference resistances so the low ≤ high check is refreshed on each.
            set => SetProperty(ref rTDCalRefLow, value, nameof(RTDCalRefLow), nameof(RTDCalRefHigh));
        }

        /// <summary>
        /// RTD校准参考电阻高(Ω)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "200", ErrorMessage = "0--200")]
        [ValidateRelationCompareSize(nameof(RTDCalRefLow), true, "txt_Function_Config_Senesors_CalibrationOhmsinput_Warning")]
        public float RTDCalRefHigh
        {
            // Plain read of rTDCalRefHigh.
            get => rTDCalRefHigh;
            // Names both reference resistances.
            set => SetProperty(ref rTDCalRefHigh, value, nameof(RTDCalRefHigh), nameof(RTDCalRefLow));
        }


        /// <summary>
        /// RTD校准测量电阻低(Ω)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "200", ErrorMessage = "0--200")]
        [ValidateRelationCompareSize(nameof(RTDCalHigh), false, "txt_Function_Config_Senesors_CalibrationOhmsmeasured_Warning")]
        public float RTDCalLow
        {
            // Plain read of rTDCalLow.
            get => rTDCalLow;
            // Names both measured resistances so their ordering check is refreshed together.
            set => SetProperty(ref rTDCalLow, value, nameof(RTDCalLow), nameof(RTDCalHigh));
        }

        /// <summary>
        /// RTD校准测量电阻高(Ω)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Range(typeof(float), "0", "200", ErrorMessage = "0--200")]
        [ValidateRelationCompareSize(nameof(RTDCalLow), true, "txt_Function_Config_Senesors_CalibrationOhmsmeasured_Warning")]
        public float RTDCalHigh
        {
            // Plain read of rTDCalHigh.
            get => rTDCalHigh;
            // Names both measured resistances.
            set => SetProperty(ref rTDCalHigh, value, nameof(RTDCalHigh), nameof(RTDCalLow));
        }
        #endregion


        /// <summary>
        /// 输出模拟校准低(mA)
        /// </summary>
        public float[] OutputCalibrationLow{ get; set; } = new float[] { 4f, 4f };

        /// <summary>
        /// 输出模拟校准高(mA)
        /// </summary>
        public float[] OutputCalibrationHigh { get; set; } = new float[] { 20f, 20f };

        /// <summary>
        /// 输入模拟缩放低EU
        /// </summary>
        public float[] InputScalingEULow { get; set; } = new float[] { -1000f, -1000f };

        /// <summary>
        /// 输入模拟缩放低mA
        /// </summary>
        public float[] InputScalingmALow { get; set; } = new float[] { 4f, 4f };

        /// <summary>
        /// 输入模拟缩放低高EU
        /// </summary>
        public float[] InputScalingEUHigh { get; set; } = new float[] { 1000f, 1000f };

        /// <summary>
        /// 输入模拟缩放低高mA
        /// </summary>
        public float[] InputScalingmAHigh { get; set; } = new float[] { 20f, 20f };

        /// <summary>
        /// 输出模拟缩放低EU
        /// </summary>
        public float[] OutputScalingEULow { get; set; } = new float[] { -1000f, -1000f };

        /// <summary>
        /// 输出模拟缩放低mA
        /// </summary>
        public float[] OutputScalingmALow { get; set; } = new float[] { 4f, 4f };

        /// <summary>
        /// 输出模拟缩放高EU
        /// </summary>
        public float[] OutputScalingEUHigh { get; set; } = new float[] { 1000f, 1000f };

        /// <summary>
        /// 输出模拟缩放高mA
        /// </summary>
        public float[] OutputScalingmAHigh { get; set; } = new float[] { 20f, 20f };

        #endregion
        #endregion


        /// <summary>
        /// Computed on each read from BaudRate alone, with no state of its own. BaudRate starts as
        /// a three-element array, so the value only changes when BaudRate is replaced, for example
        /// by meter JSON whose BaudRate is null. JsonIgnore keeps it out of serialization.
        /// </summary>
        [JsonIgnore]
        public bool IsOverTime { get => BaudRate.IsNull(); }

        /// <summary>
        /// Maps each chord position p to round(p × 2 / Diameter, 4). With the defaults, 0.1 × 2 /
        /// 1.13 ≈ 0.17699, which becomes 0.1770. Math.Round uses to-even rounding at an exact
        /// midpoint. A null PathChordPosition yields null rather than an empty array. A Diameter of
        /// 0 gives infinities, because the division is done in float before rounding.
        /// </summary>
        [JsonIgnore]
        public double[] ChordPosition => PathChordPosition?.Select(item => Math.Round(item * 2 / Diameter, 4))?.ToArray();

        /// <summary>
        /// Leaves every property at its field or property initializer, which makes it the source of
        /// the default values listed above.
        /// </summary>
        public DeviceConfigModel()
        {
        }

        /// <summary>
        /// Takes the configuration from a meter's JSON (keys as the property names above);
        /// serialNumber, when not empty, replaces the SerialNumber given there.
        /// </summary>
        public DeviceConfigModel(JObject data, string serialNumber)
        {
            // Wraps the JObject in a token reader so Populate can walk it as if reading JSON text;
            // the using block disposes the reader afterwards.
            using (var reader = data.CreateReader())
            {
                // Writes into this existing instance, so keys missing from the JSON keep their
                // initializer defaults. Replace makes each array or object present in the JSON a
                // new instance assigned through the setter rather than merged into the default.
                // JsonProperty names such as "Diam", "Y" and "Xcorr-pre" are honoured, JsonIgnore
                // members such as ts and DeviceTime are not read, and no validation attribute is
                // checked.
                JsonSerializer.Create(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace }).Populate(reader, this);
            }
            // Checked only after populating, so a non-empty argument always wins over the JSON's
            // SerialNumber. Null or "" keeps whatever the JSON supplied, or null if it supplied
            // none.
            if (!string.IsNullOrEmpty(serialNumber))
            {
                // Overwrites the value Populate may have set from the JSON.
                SerialNumber = serialNumber;
            }
        }
    }
}
