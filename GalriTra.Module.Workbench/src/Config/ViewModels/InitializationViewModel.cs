/*
 * Edits the configuration of a meter that times sound along several paths. It keeps an editable
 * copy, DeviceConfigNew, beside the device's loaded DeviceConfig, and mirrors the per-path arrays
 * into Paths rows with UploadPaths and back with UpdateDeviceConfigNew. A new device walks an
 * eight-step wizard driven by SelectOrder, where each step compares and saves only its own
 * parameter group, while an existing device compares every group at once. Helpers derive timing
 * limits from geometry and derive gains, zero offsets, path lengths and thresholds from live data.
 * SaveCommand then sets the clock, registers with the cloud, resets totalizers and sends
 * parameters, in that order.
 */
using C1.WPF.Excel;
using GalriTra.Base.Util.ExcelReport;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Helper;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.Protocol;
using GalriTra.Resource;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Events;
using System.Windows.Threading;
using static System.Net.Mime.MediaTypeNames;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util.JsonHelper;
using GalriTra.Module.DAL.Factory;
using GalriTra.Util.Extension;
using GalriTra.Util;
using System.Collections.Concurrent;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    /// <summary>
    /// 初始化配置
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InitializationViewModel : ModuleConfigBaseViewModel
    {
        /// <summary>
        /// These names are the parameter groups that the base change check compares through
        /// ParamList.
        /// </summary>
        public List<string> InitializationList = new List<string>{
            "ModbusAddress",
            "BaudRate",
            "ParityandStopbits",
            "MeterMask",
            "MCUMask",
            "APUMask",
            "FPGAMask",
            "CloudMask",
            "Input1Mask",
            "Input2Mask",
            "Output1Mask",
            "Output2Mask",
            "RTDInputMask",
            "WifiMask",
            "PathStateMask",
            "MBTempSource",
            "ProcessTempSource",
            "CalorificValuesInputSource",
            "PressureSource",
            "ViscositySource",
            "AgaSosSource",
            "FlowUnits",
            "TimeUnits",
            "TemperatureUnits",
            "EnergysUint",
            "MassUint",
            "CalorificValuesUint",
            "PressureUnits",
            "DensityUnits",
            "SOSUnits",
            "VelocityUnits",
            "TemperatureInputSourceUnits",
            "CalorificValuesInputSourceUnits",
            "PressureInputSourceUnits",
            "DensityInputSourceUnits",
            "ViscosityInputSourceUnits",
            "AgaSosInputSourceUnits",
            "EnableFirmwareUpgrade",
            "ParaLockDis",
            "McuEvcEnable",
            "RequiredWorkingPaths",
            "Samplerate",
            "RGWindow",
            "Xcorr_pre",
            "Xcorr_post",
            "Gain",
            "Stack",
            "Offset",
            "CoarseThresh",
            "HiAmp",
            "LowAmp",
            "Noise",
            "PercentGoodMin",
            "SNRTest",
            "StdDevMult",
            "GainSplit",
            "PreSamp",
            "PostSamp",
            "VelocityRange",
            "GC_Config",
            "Molarity",
            "GC_Addresses",
            "GC_Data_Default",
            "PosMFFactory",
            "PosMFUser",
            "PosMF",
            "NegMFUser",
            "NegMFFactory",
            "NegMFReyN",
            "NegMF",
            "FlowScale",
            "TimeScale",
            "Wrap",
            "FlowOffset",
            "LowFlowLimit",
            "LowFlowTC",
            "TimeTC",
            "FlowTC",
            "FWTC",
            "FireTime",
            "UpdateTime",
            "VnormTC",
            "FrequencyMode",
            "DigitalOutMode",
            "ExternalTrigger",
            "MBDefTemperature",
            "FluidDefTemperature",
            "PressureDefault",
            "DensityDefault",
            "ViscosityDefault",
            "CalorificValuesDefault",
            "AgaSosDefault",
            "MBInputTempMax",
            "MBInputTempMin",
            "InputTempMax",
            "InputTempMin",
            "InputPressMax",
            "InputPressMin",
            "AtmosphericPress",
            "BaseAirDensity",
            "BaseTemperture",
            "BasePressure",
            "GrossHeating",
            "PressSensorType",
            "DensitySensorType",
            "StandardAlgorithm",
            "ContractHour",
            "InputDensityMax",
            "InputDensityMin",
            "InputViscosityMax",
            "InputViscosityMin",
            "InputCalorificValuesMin",
            "InputCalorificValuesMax",
            "MeterVsAgaSosDiff",
            "SOSLim",
            "PFMax",
            "PFMin",
            "SwirlMax",
            "SwirlMin",
            "ARMax",
            "ARMin",
            "PBMax",
            "PBMin",
            "InputCalibrationLow",
            "InputCalibrationMid",
            "InputCalibrationHigh",
            "OutputCalibrationLow",
            "OutputCalibrationHigh",
            "InputScalingEULow",
            "InputScalingmALow",
            "InputScalingEUHigh",
            "InputScalingmAHigh",
            "OutputScalingEULow",
            "OutputScalingmALow",
            "OutputScalingEUHigh",
            "OutputScalingmAHigh",
        };
        /// <summary>
        /// Network setting names, held by their model names. IniDeviceParameter appends the JSON
        /// names of the parameter groups below and hands the whole list to
        /// LimitPropsContractResolver with false. When the device is first initialised, those
        /// entries shape what is serialised from the fresh model that carries the serial number and
        /// cloud fields.
        /// </summary>
        public List<string> PropsExclude = new List<string>{
            "LANIPAddress",
            "NetMask",
            "DefaultGateway",
            "DNSServer1",
            "DNSServer2",
            "APN"
        };
        /// <summary>
        /// Wizard step 0, the meter's size and geometry. The entries are model property names, and
        /// GetJsonList turns them into JSON names with GetJsonDescription on DeviceConfig.
        /// DeviceModelChange fills most of these from the model's comma-separated description, and
        /// the Paths rows supply the per-path arrays Theta, PathChordPosition, Lff and PathWeight.
        /// </summary>
        public List<string> SizeDataList = new List<string>{
            "DeviceModel",
            "PathCount",
            "Diameter",
            "Area",
            "CTE",
            "Theta",
            "PathChordPosition",
            "Lff",
            "PathWeight",
            "MinFlow",
            "CPE",
            "FreqScale"
        };
        /// <summary>
        /// Wizard step 1, the per-path timing and delta-T limits. FactorChange computes every entry
        /// except Npulses and Tau, and UpdateDeviceConfigNew copies them from Paths into
        /// DeviceConfigNew while SelectOrder is 1 or the device is not new.
        /// </summary>
        public List<string> PathList = new List<string>{
            "Pulsewidth",
            "Npulses",
            "Tau",
            "RGE",
            "MaxDT",
            "MinDT",
            "MaxDTDev",
            "MinDTDev",
            "TupDev",
            "TdownDev"
        };
        /// <summary>
        /// Wizard step 5, the ten velocity-normalisation slots and the gain alarm. GetAlarmValue
        /// fills MaxGain from live gain, and DeviceModelChange seeds every Vnorm slot from Vnorm0.
        /// </summary>
        public List<string> VnormList = new List<string>{
            "Vnorm0",
            "Vnorm1",
            "Vnorm2",
            "Vnorm3",
            "Vnorm4",
            "Vnorm5",
            "Vnorm6",
            "Vnorm7",
            "Vnorm8",
            "Vnorm9",
            "MaxGain",
        };
        /// <summary>
        /// Wizard step 3. Zero is the mean delta-T that UpdateLiveDataZeroMeter measures for each
        /// ticked path.
        /// </summary>
        public List<string> ZeroMeterList = new List<string>{
            "Zero"
        };
        /// <summary>
        /// Wizard step 4. Lff is also in SizeDataList, so it appears twice when an existing
        /// device's lists are joined in VerifyIsChanged. At this step it holds the value that
        /// UpdateLiveCalibrationPathLenth corrects from the measured sound speed.
        /// </summary>
        public List<string> PathLenthList = new List<string>{
            "Lff"
        };
        /// <summary>
        /// Wizard step 7, the serial number and cloud connection fields. SaveCommand writes IV,
        /// CloudDomainName, CloudPort, CloudUserName and CloudPubTopic into DeviceConfigNew after
        /// cloud registration succeeds.
        /// </summary>
        public List<string> CustomWithCloudList = new List<string>{
            "SerialNumber",
            "IV",
            "CloudDomainName",
            "CloudPort",
            "CloudUserName",
            "CloudPubTopic",
            "InternationalSetting"
        };
        /// <summary>
        /// Wizard step 2. WaveformThreshold fills the three thresholds per path from the peak
        /// percentages of a captured waveform.
        /// </summary>
        public List<string> WaveformThresholdList = new List<string>{
            "Thresh1",
            "Thresh2",
            "Thresh3",
        };
        /// <summary>
        /// Wizard step 6, the temperature sources and RTD calibration points. DeviceModelChange
        /// writes defaults for all seven entries, and these fields live directly on
        /// DeviceConfigNew, so UpdateDeviceConfigNew copies nothing for this step.
        /// </summary>
        public List<string> RTDList = new List<string>{
            "MBTempSource",
            "ProcessTempSource",
            "TemperatureInputSourceUnits",
            "RTDCalRefLow",
            "RTDCalRefHigh",
            "RTDCalLow",
            "RTDCalHigh"
        };

        /// <summary>
        /// Index of the last wizard step. SelectOrder accepts 0 to 7, so the wizard has eight
        /// steps, which match the eight cases in VerifyIsChanged. On this step Next is hidden and
        /// Save is shown.
        /// </summary>
        private const int MaxTab = 7;
        //设备时间
        private DateTime deviceTime = DateTime.Now;
        private int hours;
        private int minutes;
        //用户密码
        private string password;

        //路径声参数
        private ObservableCollection<PathModel> paths = new ObservableCollection<PathModel>();
        /// <summary>
        /// Starts as one-way. The initial values of maxFlow, minFlow, minDtDeviation and
        /// minSTDDtDeviation equal what the one-way branch of MeasureWayChange sets: 50, −5, 10 %
        /// stored as 0.1, and 5 % stored as 0.05. The screen therefore starts consistent before
        /// that method has ever run.
        /// </summary>
        private bool isOneWay = true;
        //最大流量
        private float maxFlow = 50;
        //最小流量
        private float minFlow = -5;
        //声速最大
        private float maxSOS = 440;
        //声速最小
        private float minSOS = 330;
        //噪音采集时间
        private float noiseAcquisitionTime = 21;
        //Dt最大偏差
        private float maxDtDeviation = 0.3f;
        //Dt最小偏差
        private float minDtDeviation = 0.1f;
        //σDt最大偏差
        private float maxSTDDtDeviation = 0.1f;
        //σDt最小偏差
        private float minSTDDtDeviation = 0.05f;
        //正逆之间时间上偏差
        private float timeDeviation = 0.02f;
        /// <summary>
        /// Stored as a fraction like the other percent fields, so the 0.7 default appears as 70 in
        /// the UI, and IniParameter resets it to 70.
        /// </summary>
        private float dtdevDivideMaxDt = 0.7f;
        //声速变化量
        private float percentChangeInSOS = 0.1f;
        //调整系数
        private int adjustmentCoefficient = 50;
        //增益告警值增加量
        private float alarmValueAdded = 25f;
        //增益浮动范围
        private float gainFloatingRange = 1;
        //零流量的次数
        private float zeroTimes = 60;

        //声参数路径长度标定
        //路径长度标定方法
        private PathLenthCalibrationEnum pathLenthCalibration = PathLenthCalibrationEnum.SOSCalibration;
        //标定气体
        private SOSCompositionModel SOSComposition = new SOSCompositionModel
        {
            Nitrogen = 78.084,
            O2 = 20.947,
            CO2 = 0.035,
            Argon = 0.934
        };
        //测量温度
        private float temperaTure;
        //测量压力
        private float pressure = 101.325f;
        //理论声速
        private float theoreticalSOS = 340;

        /// <summary>
        /// Each remembers the last value that raised a warning in DesignValuePassCheck. The check
        /// is polled through CanExecute, so without these fields the same dialog would reappear on
        /// every poll. LastAngle, LastPathChordPosition and LastLff are single fields shared by all
        /// paths, not one per path.
        /// </summary>
        private float LastDiameterValue = 0;
        private float LastAngle = 0;
        private float LastPathChordPosition = 0;
        private float LastLff = 0;

        /// <summary>
        /// Samples collected by the zero-meter handler. The list also serves as the lock object for
        /// the path-length and temperature handlers, so those three handlers never run their bodies
        /// at the same time.
        /// </summary>
        List<LiveDataModel> liveDatasZeroMeter = new List<LiveDataModel>();

        /// <summary>
        /// After the base load, the password box is filled from the password stored on the device
        /// record, the same value that a failed cloud login restores.
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            Password = DeviceInfo.CloudPassword;
        }

        /// <summary>
        /// Closing runs the base close first and then detaches every live-data handler this screen
        /// can subscribe, including any measurement still waiting for samples.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            // All four live-data handlers are detached so that none keeps running after the screen
            // closes.
            Unsubscribe<LiveDataParameter>(UpdateLiveDataGetAlarm);
            Unsubscribe<LiveDataParameter>(UpdateLiveDataZeroMeter);
            Unsubscribe<LiveDataParameter>(UpdateLiveCalibrationPathLenth);
            Unsubscribe<LiveDataParameter>(UpdateLiveGetTemperture);
        }

        /// <summary>
        /// 设备时间
        /// </summary>
        public DateTime DeviceTime
        {
            get { return deviceTime; }
            set { SetProperty(ref deviceTime, value); }
        }

        public int Hours
        {
            get { return hours; }
            set { SetProperty(ref hours, value); }
        }

        public int Minutes
        {
            get { return minutes; }
            set { SetProperty(ref minutes, value); }
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }

        /// <summary>
        /// 路径声参数
        /// </summary>
        public ObservableCollection<PathModel> Paths
        {
            get { return paths; }
            set { paths = value; }
        }

        public bool IsOneWay
        {
            get { return isOneWay; }
            set
            {
                // The property is stored before MeasureWayChange runs, so the branch reads the new
                // way. MeasureWayChange also runs when the value is unchanged, which reapplies the
                // flow and minimum-deviation defaults and discards any hand edits to them.
                SetProperty(ref isOneWay, value);
                MeasureWayChange();
            }
        }

        /// <summary>
        /// 最大流量
        /// </summary>
        public float MaxFlow
        {
            get { return maxFlow; }
            set { SetProperty(ref maxFlow, value); }
        }

        /// <summary>
        /// 最小流量
        /// </summary>
        public float MinFlow
        {
            get { return minFlow; }
            set { SetProperty(ref minFlow, value); }
        }

        /// <summary>
        /// 声速最大
        /// </summary>
        public float MaxSOS
        {
            get { return maxSOS; }
            set { SetProperty(ref maxSOS, value); }
        }

        /// <summary>
        /// 声速最小
        /// </summary>
        public float MinSOS
        {
            get { return minSOS; }
            set { SetProperty(ref minSOS, value); }
        }

        /// <summary>
        /// 噪音采集时间
        /// </summary>
        public float NoiseAcquisitionTime
        {
            get { return noiseAcquisitionTime; }
            set { SetProperty(ref noiseAcquisitionTime, value); }
        }

        /// <summary>
        /// Dt最大偏差(%)
        /// </summary>
        public float MaxDtDeviation
        {
            // The percent properties store a fraction and convert on every get and set: entering
            // 30 stores 0.3. FactorChange reads the fields directly, so it sees the fractions.
            get { return maxDtDeviation * 100; }
            set { SetProperty(ref maxDtDeviation, value / 100); }
        }

        /// <summary>
        /// Dt最小偏差(%)
        /// </summary>
        public float MinDtDeviation
        {
            get { return minDtDeviation * 100; }
            set { SetProperty(ref minDtDeviation, value / 100); }
        }

        /// <summary>
        /// σDt最大偏差(%)
        /// </summary>
        public float MaxSTDDtDeviation
        {
            get { return maxSTDDtDeviation * 100; }
            set { SetProperty(ref maxSTDDtDeviation, value / 100); }
        }

        /// <summary>
        /// σDt最小偏差(%)
        /// </summary>
        public float MinSTDDtDeviation
        {
            get { return minSTDDtDeviation * 100; }
            set { SetProperty(ref minSTDDtDeviation, value / 100); }
        }

        /// <summary>
        /// 正逆之间时间上偏差(%)
        /// </summary>
        public float TimeDeviation
        {
            get { return timeDeviation * 100; }
            set { SetProperty(ref timeDeviation, value / 100); }
        }

        public float DtdevDivideMaxDt
        {
            get { return dtdevDivideMaxDt * 100; }
            set { SetProperty(ref dtdevDivideMaxDt, value / 100); }
        }

        /// <summary>
        /// 声速变化量(%)
        /// </summary>
        public float PercentChangeInSOS
        {
            get { return percentChangeInSOS * 100; }
            set { SetProperty(ref percentChangeInSOS, value / 100); }
        }

        /// <summary>
        /// 调整系数
        /// </summary>
        [Range(-255, 255)]
        public int AdjustmentCoefficient
        {
            get { return adjustmentCoefficient; }
            set { SetProperty(ref adjustmentCoefficient, value); }
        }

        /// <summary>
        /// 增益告警值增加量
        /// </summary>
        public float AlarmValueAdded
        {
            get { return alarmValueAdded; }
            set { SetProperty(ref alarmValueAdded, value); }
        }

        /// <summary>
        /// 增益浮动范围
        /// </summary>
        public float GainFloatingRange
        {
            get { return gainFloatingRange; }
            set { SetProperty(ref gainFloatingRange, value); }
        }

        /// <summary>
        /// 零流量的次数
        /// </summary>
        [Range(typeof(float), "0", "300")]
        public float ZeroTimes
        {
            get { return zeroTimes; }
            set { SetProperty(ref zeroTimes, value); }
        }

        /// <summary>
        /// 路径长度标定方法
        /// </summary>
        public PathLenthCalibrationEnum PathLenthCalibration
        {
            get { return pathLenthCalibration; }
            set { SetProperty(ref pathLenthCalibration, value); }
        }

        /// <summary>
        /// 测量温度
        /// </summary>
        public float TemperaTure
        {
            get { return temperaTure; }
            set
            {
                SetProperty(ref temperaTure, value);
                // The theoretical sound speed follows temperature and pressure only when
                // calibrating by sound speed.
                if (PathLenthCalibration == PathLenthCalibrationEnum.SOSCalibration)
                {
                    TheoreticalSOS = GetSOS();
                }
            }
        }

        /// <summary>
        /// 测量压力
        /// </summary>
        public float Pressure
        {
            get { return pressure; }
            set
            {
                SetProperty(ref pressure, value);
                // Same rule as for TemperaTure. UpdateLiveGetTemperture sets Pressure before
                // TemperaTure, so in sound-speed mode GetSOS runs twice per reading, and only the
                // second result uses both new values.
                if (PathLenthCalibration == PathLenthCalibrationEnum.SOSCalibration)
                {
                    TheoreticalSOS = GetSOS();
                }
            }
        }

        /// <summary>
        /// 理论声速
        /// </summary>
        public float TheoreticalSOS
        {
            // CalibrationPathLenth reads this value as the reference speed. It comes from GetSOS,
            // from the user, or from IniParameter, which resets it to 340.
            get { return theoreticalSOS; }
            set { SetProperty(ref theoreticalSOS, value); }
        }

        /// <summary>
        /// When true, SaveCommand registers the meter with the cloud and writes the returned
        /// connection fields before sending parameters. InitializesTheNewDeviceCommand sets it,
        /// SettingTheOldDeviceCommand clears it, and SerialNumberChangeCommand sets it for an
        /// existing device whose serial number differs.
        /// </summary>
        bool initializeCloudData = false;
        /// <summary>
        /// 云端数据有效
        /// </summary>
        public bool InitializeCloudData
        {
            get { return initializeCloudData; }
            set { SetProperty(ref initializeCloudData, value); }
        }

        /// <summary>
        /// When true, SaveCommand first sets the device clock to the PC's current time, and a
        /// failure there stops the whole save.
        /// </summary>
        bool initializeDeviceTime = false;

        public bool InitializeDeviceTime
        {
            get { return initializeDeviceTime; }
            set { SetProperty(ref initializeDeviceTime, value); }
        }

        /// <summary>
        /// 选中次序
        /// </summary>
        private int selectOrder = 0;
        public int SelectOrder
        {
            get { return selectOrder; }
            set
            {
                // Values outside 0..MaxTab are ignored. Entering step 1 recomputes timing limits,
                // and entering step 4 reads temperature and pressure for the theoretical sound
                // speed.
                if (value >= 0 && value <= MaxTab)
                {
                    // The extra property names make Previous, Next and Save re-evaluate together
                    // with the step, because all three visibilities depend on SelectOrder.
                    SetProperty(ref selectOrder, value, new string[] { "SelectOrder", "PreviousVisibility", "NextVisibility", "SaveVisibility" });
                    if (SelectOrder == 1)
                    {
                        FactorChange();
                    }                    
                    // GetTemperture only subscribes. Pressure and temperature arrive with the next
                    // live-data message from this meter, so the theoretical speed updates a little
                    // after the step opens.
                    if (SelectOrder == 4 && DeviceInfo.IsCanExecute)
                    {
                        GetTemperture();
                    }
                }
            }
        }

        /// <summary>
        /// 显示前项按钮
        /// </summary>
        public Visibility PreviousVisibility
        {
            // For example, a new device on step 3 shows Previous and Next but not Save, and on
            // step 7 it shows Previous and Save. For an existing device only Save is shown,
            // whatever the step.
            get { return IsNewDevice && SelectOrder != 0 ? Visibility.Visible : Visibility.Collapsed; }
        }
        /// <summary>
        /// 显示后项按钮
        /// </summary>
        public Visibility NextVisibility
        {
            get { return IsNewDevice && SelectOrder != MaxTab ? Visibility.Visible : Visibility.Collapsed; }
        }
        /// <summary>
        /// 显示保存按钮
        /// </summary>
        public Visibility SaveVisibility
        {
            get { return !IsNewDevice || SelectOrder == MaxTab ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// 新增设备遮罩显隐
        /// </summary>
        private bool shadowIsShow = true;
        /// <summary>
        /// Starts true and is cleared by both the new-device and the existing-device command, so
        /// the user must pick one of the two before editing.
        /// </summary>
        public bool ShadowIsShow
        {
            get { return shadowIsShow; }
            set { SetProperty(ref shadowIsShow, value); }
        }
        /// <summary>
        /// 是否新设备
        /// </summary>
        private bool isNewDevice = false;
        public bool IsNewDevice
        {
            get { return isNewDevice; }
            // IsNewDevice also drives the three button visibilities, so their names are raised
            // along with it.
            set { SetProperty(ref isNewDevice, value, new string[] { "IsNewDevice", "PreviousVisibility", "NextVisibility", "SaveVisibility" }); }
        }
        /// <summary>
        /// 切断流量
        /// </summary>
        private float cutoffFlow;
        /// <summary>
        /// Shown in place of MinFlow. The two are linked through field 5 of the model description:
        /// CutoffFlowChangeCommand multiplies by that factor to get MinFlow, and UploadPaths
        /// divides MinFlow by it to get this value back.
        /// </summary>
        public float CutoffFlow
        {
            get { return cutoffFlow; }
            set { SetProperty(ref cutoffFlow, value); }
        }
        /// <summary>
        /// 阈值差异比率
        /// </summary>
        private float thresholdDifferenceRatio = 45;
        /// <summary>
        /// A percentage. WaveformThreshold divides it by 100, so the default 45 places each
        /// threshold 45 % of the way between two peaks.
        /// </summary>
        public float ThresholdDifferenceRatio
        {
            get { return thresholdDifferenceRatio; }
            set { SetProperty(ref thresholdDifferenceRatio, value); }
        }

        #region 累积量

        //累积量类型，有正负向，势能和错误正负向
        private bool isResetTotalizers;
        /// <summary>
        /// Each of the four reset flags adds one type name to ResetTotalizerType when SaveCommand
        /// runs. Any one of them set is enough to count as a pending change, even when no parameter
        /// differs.
        /// </summary>
        public bool IsResetTotalizers
        {
            get { return isResetTotalizers; }
            set { SetProperty(ref isResetTotalizers, value); }
        }

        private bool isResetBaseTotalizers;
        public bool IsResetBaseTotalizers
        {
            get { return isResetBaseTotalizers; }
            set { SetProperty(ref isResetBaseTotalizers, value); }
        }
        private bool isResetEnergyTotalizers;
        public bool IsResetEnergyTotalizers
        {
            get { return isResetEnergyTotalizers; }
            set { SetProperty(ref isResetEnergyTotalizers, value); }
        }
        private bool isResetMassTotalizers;
        public bool IsResetMassTotalizers
        {
            get { return isResetMassTotalizers; }
            set { SetProperty(ref isResetMassTotalizers, value); }
        }

        //累积量 正向总累积量
        private float totalizerPositive;
        [Range(typeof(float), "-999999999", "999999999",
           ErrorMessage = "-999999999--999999999")]
        public float TotalizerPositive
        {
            get { return totalizerPositive; }
            set { SetProperty(ref totalizerPositive, value); }
        }
        //反向总累计量
        private float totalizerNegative;
        [Range(typeof(float), "-999999999", "999999999",
          ErrorMessage = "-999999999--999999999")]
        public float TotalizerNegative
        {
            get { return totalizerNegative; }
            set { SetProperty(ref totalizerNegative, value); }
        }
        //错误正向总累积量
        private float totalizerPositiveError;
        [Range(typeof(float), "-999999999", "999999999",
          ErrorMessage = "-999999999--999999999")]
        public float TotalizerPositiveError
        {
            get { return totalizerPositiveError; }
            set { SetProperty(ref totalizerPositiveError, value); }
        }
        //错误反向总累积量
        private float totalizerNegativeError;
        [Range(typeof(float), "-999999999", "999999999",
          ErrorMessage = "-999999999--999999999")]
        public float TotalizerNegativeError
        {
            get { return totalizerNegativeError; }
            set { SetProperty(ref totalizerNegativeError, value); }
        }
        /// <summary>
        /// Eight slots. TotalizersChangeCommand writes indices 0 to 6 and leaves index 7 at its
        /// initial value. The whole list is sent with a totalizer reset.
        /// </summary>
        private List<double> totalizers = new List<double> { 0, 0, 0, 0, 0, 0, 0, 0 };
        public List<double> Totalizers
        {
            get { return totalizers; }
            set { SetProperty(ref totalizers, value); }
        }

        /// <summary>
        /// SaveCommand clears and rebuilds this list on every save, so it only ever holds the types
        /// flagged for the current save.
        /// </summary>
        public List<string> ResetTotalizerType = new List<string>();

        #endregion

        #region 基础量

        //基础量 正向总累积量
        private float baseTotalizerPositive;
        [Range(typeof(float), "-999999999", "999999999",
           ErrorMessage = "-999999999--999999999")]
        public float BaseTotalizerPositive
        {
            get { return baseTotalizerPositive; }
            set { SetProperty(ref baseTotalizerPositive, value); }
        }
        //反向总累计量
        private float baseTotalizerNegative;
        [Range(typeof(float), "-999999999", "999999999",
          ErrorMessage = "-999999999--999999999")]
        public float BaseTotalizerNegative
        {
            get { return baseTotalizerNegative; }
            set { SetProperty(ref baseTotalizerNegative, value); }
        }
        //错误正向总累积量
        private float baseTotalizerPositiveError;
        [Range(typeof(float), "-999999999", "999999999",
          ErrorMessage = "-999999999--999999999")]
        public float BaseTotalizerPositiveError
        {
            get { return baseTotalizerPositiveError; }
            set { SetProperty(ref baseTotalizerPositiveError, value); }
        }
        //错误反向总累积量
        private float baseTotalizerNegativeError;
        [Range(typeof(float), "-999999999", "999999999",
          ErrorMessage = "-999999999--999999999")]
        public float BaseTotalizerNegativeError
        {
            get { return baseTotalizerNegativeError; }
            set { SetProperty(ref baseTotalizerNegativeError, value); }
        }
        /// <summary>
        /// Same eight-slot layout and arithmetic as Totalizers, filled by
        /// BaseTotalizersChangeCommand.
        /// </summary>
        private List<double> baseTotalizers = new List<double> { 0, 0, 0, 0, 0, 0, 0, 0 };
        public List<double> BaseTotalizers
        {
            get { return baseTotalizers; }
            set { SetProperty(ref baseTotalizers, value); }
        }

        private List<double> energys = new List<double> { 0, 0, 0, 0, 0, 0, 0, 0 };
        public List<double> Energys
        {
            get { return energys; }
            set { SetProperty(ref energys, value); }
        }

        private List<double> mass = new List<double> { 0, 0, 0, 0, 0, 0, 0, 0 };
        public List<double> Mass
        {
            get { return mass; }
            set { SetProperty(ref mass, value); }
        }

        #endregion

        /// <summary>
        /// 全选
        /// </summary>
        private bool isAllChecked = true;
        /// <summary>
        /// Starts true, but SetAllIsChecked only runs through the setter. Toggling it marks or
        /// unmarks every row now in Paths. Rows added later by UploadPaths or DeviceModelChange
        /// keep whatever IsChangeZero value PathModel gives them.
        /// </summary>
        public bool IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                SetProperty(ref isAllChecked, value);
                SetAllIsChecked(value);
            }
        }

        /// <summary>
        /// 声参数路径长度修改勾选
        /// </summary>
        private bool isPathLengthAllChecked = true;
        /// <summary>
        /// Works like IsAllChecked, but for the IsChangePathLength mark that
        /// UpdateLiveCalibrationPathLenth checks before correcting a path's length.
        /// </summary>
        public bool IsPathLengthAllChecked
        {
            get { return isPathLengthAllChecked; }
            set
            {
                SetProperty(ref isPathLengthAllChecked, value);
                SetPathLengthAllIsChecked(value);
            }
        }

        /// <summary>
        /// 是否点击管理员登录
        /// </summary>
        private bool isIniDevice = false;
        /// <summary>
        /// Set true by InitializesTheNewDeviceCommand and false by SettingTheOldDeviceCommand.
        /// Nothing else in this class reads it.
        /// </summary>
        public bool IsIniDevice
        {
            get { return isIniDevice; }
            set { SetProperty(ref isIniDevice, value); }
        }


        /// <summary>
        /// While true, SaveCommand skips the final MQTT publish of the configuration for a new
        /// device, even after a successful initialisation.
        /// </summary>
        private bool isCloudCOM = true;
        public bool IsCloudCOM
        {
            get { return isCloudCOM; }
            set { SetProperty(ref isCloudCOM, value); }
        }

        /// <summary>
        /// Shared by SaveCommand, SaveConfig and IniDeviceParameter. SaveCommand sets it to true at
        /// the start, the two save methods overwrite it with their outcome, and the final dialog
        /// reads it.
        /// </summary>
        private bool SaveConfigResult = true;
        #region 命令

        /// <summary>
        /// 零表量命令
        /// </summary>
        public ICommand ZeroMeterCommand
        {
            get
            {
                // Each read of a command property builds a new GenericCommand with its own
                // delegates. CanExecute here only requires the device to be able to take commands.
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return DeviceInfo.IsCanExecute;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        ZeroMeterValue();
                    }
                };
            }
        }

        /// <summary>
        /// 云端密码配置命令
        /// </summary>
        public ICommand CloudPasswordConfigCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        // Reads the field rather than the property. An empty password keeps the
                        // command disabled, so a login is never tried without one.
                        return !string.IsNullOrEmpty(password);
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // The password is stored only if the cloud login accepts it. Otherwise the
                        // field reverts to the saved password.
                        var resultParameter = DeviceHttpDataFactory.CloudUserLogin(DeviceInfo.CloudUser, Password, DeviceInfo.SN);
                        if (resultParameter.ResultBool)
                        {
                            DeviceInfo.CloudPassword = Password;
                            NodeFactory.UpdateDevice(DeviceInfo);
                            // On success the result object is cast to LoginRespond, and its token
                            // and device ID replace those on the device record for later cloud
                            // calls.
                            var lr = (LoginRespond)resultParameter.ResultObject;
                            DeviceInfo.XAuthorization = lr.XAuthorization;
                            DeviceInfo.DeviceID = lr.deviceId;
                            WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully);
                        }
                        else
                        {
                            Password = DeviceInfo.CloudPassword;
                            WinMessageBox.Warnning(Strings.Txt_dlg_CloudPassword_error_warnning);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 型号切换命令
        /// </summary>
        public ICommand DeviceModelChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return true;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // The model selection can change at any time. DeviceModelChange then
                        // either reloads design defaults and paths or refuses the model and
                        // reverts it.
                        DeviceModelChange();
                    }
                };
            }
        }

        /// <summary>
        /// 因子改变命令
        /// </summary>
        public ICommand TextChangedChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return true;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Any edit to a factor field recomputes every path's timing and delta-T
                        // limits from the current Paths values and limit fields.
                        FactorChange();
                    }
                };
            }
        }

        /// <summary>
        /// 直径改变命令
        /// </summary>
        public ICommand DiameterChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return true;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Area = πD²/4. A diameter of 0.1 gives ≈ 0.007854.
                        DeviceConfigNew.Area = Convert.ToSingle(Math.PI * DeviceConfigNew.Diameter * DeviceConfigNew.Diameter / 4);
                    }
                };
            }
        }

        /// <summary>
        /// 切断流量改变命令
        /// </summary>
        public ICommand CutoffFlowChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return true;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // The model's description is a comma-separated record. Field 5 scales
                        // cutoff flow into MinFlow, field 2 is the design diameter, field 3 the
                        // area, field 6 FreqScale, and fields 0 and 7 are the display names.
                        DeviceConfigNew.MinFlow = Convert.ToSingle(CutoffFlow * Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[5]));
                    }
                };
            }
        }

        /// <summary>
        /// 性能验证命令
        /// </summary>
        public ICommand GetAlarmValueCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return DeviceInfo.IsCanExecute;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Starts a live-data measurement that sets each path's MaxGain once the
                        // gains settle. The measurement itself runs in UpdateLiveDataGetAlarm.
                        GetAlarmValue();
                    }
                };
            }
        }

        /// <summary>
        /// 声参数路径长度标定命令
        /// </summary>
        public ICommand CalibrationPathLenthCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return DeviceInfo.IsCanExecute;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Starts a one-sample measurement that corrects the length of each ticked
                        // path from its measured sound speed against TheoreticalSOS.
                        CalibrationPathLenth();
                    }
                };
            }
        }

        /// <summary>
        /// 波形阈值配置命令
        /// </summary>
        public ICommand WaveformThresholdCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return DeviceInfo.IsCanExecute;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Runs the waveform threshold procedure as an async void method, so the
                        // command returns before any waveform has been read.
                        WaveformThreshold();
                    }
                };
            }
        }

        /// <summary>
        /// 返回前项命令
        /// </summary>
        public ICommand PreviousCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        // Going back does not run DesignValuePassCheck, so the user can leave a
                        // step whose geometry fails it. Edits on the current step are not saved.
                        return DeviceInfo.IsCanExecute && CheckCanExecuteSave();
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // The SelectOrder setter ignores values below zero, and going back to step
                        // 1 recomputes the timing limits with FactorChange, which overwrites any
                        // hand edits made there.
                        SelectOrder--;
                    }
                };
            }
        }
        /// <summary>
        /// 继续下一项命令
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        // The design check runs inside CanExecute, so it is polled whenever
                        // command state is re-queried, and each poll can raise one of its warning
                        // dialogs.
                        return DeviceInfo.IsCanExecute && CheckCanExecuteSave()&& DesignValuePassCheck();
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Next saves when the step's parameters differ, and SaveConfig advances
                        // the step once it succeeds. With no change it just moves on.
                        if (Verify())
                        {
                            // The snapshot of the device config taken before the save is what
                            // Restore brings back.
                            DeviceConfigLast = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
                            Save();
                        }
                        else
                        {
                            SelectOrder++;
                        }
                    }
                };
            }
        }



        /// <summary>
        /// Compares the edited geometry with the selected model's design values. It first takes the
        /// design diameter from field 2 of the model's description, and then checks each configured
        /// path's angle, chord position and length against the design values kept on its row.
        /// </summary>
        private bool DesignValuePassCheck()
        {
            // The design diameter is rewritten from the model description on every call, so it
            // always follows the model selected in DeviceConfigNew.
            DeviceConfigNew.DesignDiameter = Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[2]);
            // Diameter is compared in metres, so 0.0004 is the ±0.4 mm in the message. This runs
            // inside CanExecute and is polled repeatedly, so the Last* fields show each warning
            // only once per distinct wrong value. The check still fails every time.
            if (Math.Abs(DeviceConfigNew.Diameter - DeviceConfigNew.DesignDiameter) > 0.0004)
            {
                if (LastDiameterValue != DeviceConfigNew.Diameter)
                {
                    LastDiameterValue = DeviceConfigNew.Diameter;
                    RunOnUIThread(() =>
                    {
                        WinMessageBox.Warnning($"直径配置超出该设备型号范围±0.4mm，请重新配置，设计值:{DeviceConfigNew.DesignDiameter}");
                    });
                }              
                return false;
            }
            // Only the first failing path is reported. Later paths are not checked until it
            // passes.
            for (int i = 0; i < DeviceConfigNew.PathCount; i++)
            {
                // Paths is indexed up to PathCount, so Paths must hold at least PathCount rows
                // whenever Next or Save is queried.
                var path = Paths[i];
                // Rows are renamed here so the warning text names the path by its position.
                path.Name = "Path " + (i + 1);
                // Angle and DesignAngle are in degrees, so 0.2 is the ±0.2° tolerance. Chord
                // position is checked to ±0.4 mm and Lff to ±4 mm, all in metres.
                if (Math.Abs(path.Angle - path.DesignAngle) > 0.2)
                {
                    if (LastAngle != path.Angle)
                    {
                        LastAngle = path.Angle;
                        RunOnUIThread(() =>
                        {
                            WinMessageBox.Warnning($"[{path.Name}]声道角角度超出该设备型号范围±0.2°，请重新配置，设计值:{path.DesignAngle}");
                        });
                    }
                    return false;
                }
                if (Math.Abs(path.PathChordPosition - path.DesignPathChordPosition) > 0.0004)
                {
                    if (LastPathChordPosition != path.PathChordPosition)
                    {
                        LastPathChordPosition = path.PathChordPosition;
                        RunOnUIThread(() =>
                        {
                            WinMessageBox.Warnning($"[{path.Name}]弦向位置超出该设备型号范围±0.4mm，请重新配置，设计值:{path.DesignPathChordPosition}");
                        });
                    }
                    return false;
                }
                if (Math.Abs(path.Lff - path.DesignLff) > 0.004)
                {
                    if (LastLff != path.Lff)
                    {
                        LastLff = path.Lff;
                        RunOnUIThread(() =>
                        {
                            WinMessageBox.Warnning($"[{path.Name}]声长超出该设备型号范围±4mm，请重新配置，设计值:{path.DesignLff}");
                        });
                    }
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 保存命令
        /// </summary>
        public override ICommand SaveCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        // Save uses the same three conditions as Next. For a new device, only step
                        // 7 shows the Save button.
                        return DeviceInfo.IsCanExecute && CheckCanExecuteSave() && DesignValuePassCheck();
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // The no-change warning appears only when nothing is pending: not a new
                        // device, no clock set, no cloud registration, no totalizer reset and no
                        // parameter difference.
                        if (!IsNewDevice && !InitializeDeviceTime && !InitializeCloudData && IsResetTotalizers == false && IsResetBaseTotalizers == false && IsResetEnergyTotalizers == false && IsResetMassTotalizers==false && !Verify())
                        {
                            WinMessageBox.Warnning(Strings.Txt_dlg_NoChange);
                        }
                        else
                        {
                            // Steps run in a fixed order: clock, cloud registration, totalizer
                            // reset, parameters, then the cloud publish for a new device. Any
                            // failure before the parameter step shows a warning and skips
                            // everything after it.
                            Task.Run(async () =>
                            {
                                // This block runs on a thread-pool thread, so every dialog inside
                                // it goes through RunOnUIThread. IsLoading also serves as the
                                // cancel signal later in the block.
                                IsLoading = true;
                                SaveConfigResult = true;
                                if (InitializeDeviceTime)
                                {
                                    // The device clock is set to the PC's time at the moment this
                                    // step runs.
                                    var result = await DeviceMqttDataFactory.SetTime(DeviceInfo, DateTime.Now);
                                    if (!result)
                                    {
                                        RunOnUIThread(() =>
                                        {
                                            WinMessageBox.Warnning(Strings.Txt_dlg_SettingTime_warnning);
                                        });
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                if (InitializeCloudData)
                                {
                                    // The serial number sent here is the edited one in
                                    // DeviceConfigNew, so a serial number changed in this session
                                    // is registered under its new value.
                                    var resultParameter = DeviceHttpDataFactory.CloudDeviceInitialize(DeviceConfigNew.SerialNumber);

                                    // The meter is already registered. A new device fetches a
                                    // dynamic password straight away, while an existing one asks
                                    // the user first.
                                    if (!resultParameter.ResultBool && resultParameter.Error == "device is reg")
                                    {
                                        RunOnUIThread(() =>
                                        {
                                            if (IsNewDevice)
                                            {
                                                resultParameter = DeviceHttpDataFactory.CloudGetDynamicPassword(DeviceConfigNew.SerialNumber);
                                            }
                                            else
                                            {
                                                bool? result = WinMessageBox.Warnning(Strings.Txt_dlg_CloudInitialization_use_warnning);
                                                if (result == true)
                                                {
                                                    resultParameter = DeviceHttpDataFactory.CloudGetDynamicPassword(DeviceConfigNew.SerialNumber);
                                                }
                                                else
                                                {
                                                    IsLoading = false;
                                                }
                                            }
                                        });
                                        // IsLoading doubles as the cancel signal. The dialog
                                        // branch clears it when the user declines, and the save
                                        // stops here.
                                        if (IsLoading == false)
                                        {
                                            return;
                                        }
                                    }                                   
                                    // After the already-registered branch, resultParameter holds
                                    // the dynamic-password result, so a successful re-fetch
                                    // follows the same path as a fresh registration.
                                    if (resultParameter.ResultBool)
                                    {
                                        // The result object is read as DeviceCloudInitialModel.
                                        // Its iv and mqttAccount become the device's IV and cloud
                                        // user name, and the global MQTT settings supply the
                                        // domain, port and topic.
                                        var deviceCloudInitial = resultParameter.ResultObject as DeviceCloudInitialModel;
                                        // The cloud fields written into DeviceConfigNew here are
                                        // the ones IniDeviceParameter sends to the device.
                                        DeviceConfigNew.IV = deviceCloudInitial.iv;
                                        DeviceConfigNew.CloudDomainName = GlobalDataParameter.MqttDomain;
                                        DeviceConfigNew.CloudPort = GlobalDataParameter.MqttPort;
                                        DeviceConfigNew.CloudUserName = deviceCloudInitial.mqttAccount;
                                        DeviceConfigNew.CloudPubTopic = GlobalDataParameter.MqttPortTopic;
                                        // The customer password from the cloud replaces the stored
                                        // cloud password on the device record in memory.
                                        DeviceInfo.CloudPassword = deviceCloudInitial.customerPassword;
                                    }
                                    else
                                    {
                                        RunOnUIThread(() =>
                                        {
                                            WinMessageBox.Warnning(Strings.Txt_dlg_CloudData_warnning);
                                        });
                                        IsLoading = false;
                                        return;
                                    }
                                }
                                //累积量
                                if (IsResetTotalizers == true || IsResetBaseTotalizers == true || IsResetEnergyTotalizers == true || IsResetMassTotalizers == true)
                                {

                                    // The list is rebuilt from the flags in a fixed order:
                                    // totalizers, base, energy, then mass. For example, with the
                                    // base and mass flags set it holds ResetBaseTotalizers and
                                    // ResetMassTotalizers.
                                    ResetTotalizerType.Clear();
                                    if (IsResetTotalizers) ResetTotalizerType.Add("ResetTotalizers");
                                    if (IsResetBaseTotalizers) ResetTotalizerType.Add("ResetBaseTotalizers");
                                    if (IsResetEnergyTotalizers) ResetTotalizerType.Add("ResetEnergyTotalizers");
                                    if (IsResetMassTotalizers) ResetTotalizerType.Add("ResetMassTotalizers");

                                    // The current Totalizers values, as edited through
                                    // TotalizersChangeCommand, are sent along with the reset
                                    // types.
                                    var result = await DeviceMqttDataFactory.ResetTotalizers(DeviceInfo, Totalizers, ResetTotalizerType);
                                    if (!result)
                                    {
                                        RunOnUIThread(() =>
                                        {
                                            WinMessageBox.Warnning(Strings.Txt_Function_Config_Initialization_ResetTotalizers_Failed);
                                        });
                                        IsLoading = false;
                                        return;
                                    }

                                }
                                //设备参数
                                if (IsNewDevice)
                                {
                                    // A new device sends only the serial number and cloud fields
                                    // here. Its parameter groups were sent step by step through
                                    // Next.
                                    SaveConfigResult = await IniDeviceParameter();
                                }
                                else if(SaveConfigResult && Verify())
                                {
                                    DeviceConfigLast = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
                                    await SaveConfig();
                                }

                                

                                //新设备同步云端
                                if (IsNewDevice && SaveConfigResult && !IsCloudCOM)
                                {
                                    // The MQTT client connects with the cloud user name, an empty
                                    // password and the certificate built from the global
                                    // certificate bytes.
                                    MqttSLClient mQttClient = new MqttSLClient(GlobalDataParameter.MqttDomain,
                                        GlobalDataParameter.MqttPort,
                                        DeviceConfigNew.CloudUserName, "",
                                        new X509Certificate(GlobalDataParameter.CerBytes));
                                    await mQttClient.Start();
                                    // If the connection fails, nothing is published, and the save
                                    // result shown afterwards is unaffected.
                                    if (mQttClient.IsConnected)
                                    {

                                        await mQttClient.PublishAsync(GlobalDataParameter.MqttPortTopic,
                            MQTTHelper.BuildPayload(new ConfigurationJson { Configuration = DeviceConfig }, "4G"));
                                        await mQttClient.Stop();
                                    }
                                }
                                 

                                // The final dialog reports only SaveConfigResult. A save that only
                                // set the clock or reset totalizers therefore reports success,
                                // because the flag was set to true at the start.
                                RunOnUIThread(() =>
                                {
                                    if (SaveConfigResult)
                                    {
                                        WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully);
                                    }
                                    else
                                    {
                                        WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed);
                                    }
                                });
                                IsLoading = false;
                            });
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 恢复命令
        /// </summary>
        public override ICommand RestoreCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        // Restore becomes available once a snapshot exists, which Next and Save
                        // take just before sending parameters.
                        return DeviceInfo.IsCanExecute && !DeviceConfigLast.IsNull();
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // A JSON round trip produces an independent copy, so later edits do not
                        // alter the snapshot.
                        DeviceConfigNew = JObject.FromObject(DeviceConfigLast).ToObject<DeviceConfigModel>();
                        // The rows are rebuilt from the restored copy, with design values equal to
                        // the restored geometry. IniParameter then resets the calculation inputs
                        // to their defaults.
                        UploadPaths();
                        
                        IniParameter();

                    }
                };
            }
        }

        /// <summary>
        /// 还原命令
        /// </summary>
        public override ICommand BackoutCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return DeviceInfo.IsCanExecute && !DeviceConfig.IsNull();
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // Discards the edits by copying the device's loaded config again and
                        // rebuilding the rows on the UI thread, then resets the calculation
                        // inputs.
                        SetCongigValue();
                        
                        IniParameter();

                    }
                };
            }
        }


        /// <summary>
        /// 新设备初始化命令
        /// </summary>
        public ICommand InitializesTheNewDeviceCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return true;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // A new device starts the wizard with clock setting and cloud registration
                        // switched on, and loads model defaults.
                        ShadowIsShow = false;
                        IsNewDevice = true;
                        InitializeDeviceTime = true;
                        InitializeCloudData = true;
                        IsIniDevice = true;
                        // Model defaults are loaded for whichever model DeviceConfigNew already
                        // holds, so the wizard starts with geometry for the meter's current model.
                        DeviceModelChange();
                    }
                };
            }
        }

        /// <summary>
        /// 老设备配置命令
        /// </summary>
        public ICommand SettingTheOldDeviceCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return true;
                    },
                    ExecuteCallback = delegate (object obj)
                    {
                        // An existing device uses a single page. Clearing the clock and cloud
                        // flags means Save sends only the changed parameters and any totalizer
                        // resets.
                        ShadowIsShow = false;
                        IsNewDevice = false;
                        InitializeDeviceTime = false;
                        InitializeCloudData = false;
                        IsIniDevice = false;
                    }
                };
            }
        }


        public ICommand ExportCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        // Export writes DeviceConfig, the configuration loaded from the device,
                        // not the unsaved edits in DeviceConfigNew.
                        return !DeviceConfig.IsNull();
                    },

                    ExecuteCallback = delegate (object obj)
                    {
                        ExportExcel();
                    }
                };
            }
        }

        public ICommand SerialNumberChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return !DeviceConfig.IsNull();
                    },

                    ExecuteCallback = delegate (object obj)
                    {
                        // For a new device the flag is left alone, because the wizard already set
                        // it to true.
                        if (!IsNewDevice)
                        {
                            // A changed serial number on an existing device triggers cloud
                            // registration again.
                            InitializeCloudData = DeviceConfig.SerialNumber != DeviceConfigNew.SerialNumber;
                        }
                    }
                };
            }
        }

        public ICommand TotalizersChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return !DeviceConfig.IsNull();
                    },

                    ExecuteCallback = delegate (object obj)
                    {
                        // Totalizer layout: index 2 is forward and 3 is reverse, with index 1
                        // their difference. Index 5 is error forward and 6 is error reverse, with
                        // index 4 their difference. Index 0 is the sum of 1 and 4. For example,
                        // 100, 30, 5 and 1 give 70, 4 and 74.
                        Totalizers[2] = TotalizerPositive;
                        Totalizers[3] = TotalizerNegative;
                        Totalizers[5] = TotalizerPositiveError;
                        Totalizers[6] = TotalizerNegativeError;
                        Totalizers[1] = Totalizers[2] - Totalizers[3];
                        Totalizers[4] = Totalizers[5] - Totalizers[6];
                        Totalizers[0] = Totalizers[1] + Totalizers[4];
                        // Changing list elements does not raise a notification, so one is sent by
                        // hand.
                        OnPropertyChanged("Totalizers");
                    }
                };
            }
        }

        public ICommand BaseTotalizersChangeCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = delegate (object obj)
                    {
                        return !DeviceConfig.IsNull();
                    },

                    ExecuteCallback = delegate (object obj)
                    {
                        // Same layout and arithmetic as the totalizer command. For example, 200,
                        // 50, 4 and 2 give 150, 2 and 152 at indices 1, 4 and 0.
                        BaseTotalizers[2] = BaseTotalizerPositive;
                        BaseTotalizers[3] = BaseTotalizerNegative;
                        BaseTotalizers[5] = BaseTotalizerPositiveError;
                        BaseTotalizers[6] = BaseTotalizerNegativeError;
                        BaseTotalizers[1] = BaseTotalizers[2] - BaseTotalizers[3];
                        BaseTotalizers[4] = BaseTotalizers[5] - BaseTotalizers[6];
                        BaseTotalizers[0] = BaseTotalizers[1] + BaseTotalizers[4];
                        OnPropertyChanged("BaseTotalizers");
                    }
                };
            }
        }
        #endregion

        /// <summary>
        /// 设备型号
        /// </summary>
        public Dictionary<DeviceModelEnum, string> DeviceModelEnumItems
        {
            get
            {
                // A new dictionary is built on each read, with the display name taken from the
                // model's comma-separated description.
                var items = new Dictionary<DeviceModelEnum, string>();
                foreach (DeviceModelEnum item in Enum.GetValues(typeof(DeviceModelEnum)))
                {
                    string name;
                    if (GlobalDataParameter.IsAmerican)
                    {
                        // The American build uses field 7 of the description as the model name,
                        // and other builds use field 0.
                        name = EnumHelper.GetEnumMyDescription<DeviceModelEnum>(item).Split(',')[7];
                    }
                    else
                    {
                        name = EnumHelper.GetEnumMyDescription<DeviceModelEnum>(item).Split(',')[0];
                    }
                    items.Add(item, name);
                }
                return items;
            }
        }

        /// <summary>
        /// 温度单位下拉列表
        /// </summary>
        public Dictionary<TemperatureUnitEnum, string> TemperatureUnitEnumItems
        {
            get
            {
                var items = new Dictionary<TemperatureUnitEnum, string>();
                foreach (TemperatureUnitEnum item in Enum.GetValues(typeof(TemperatureUnitEnum)))
                {
                    // Temperature units show the raw description text, while the source and
                    // language lists below pass the description through Strings.GetString for a
                    // localised label.
                    items.Add(item, EnumHelper.GetEnumDescription<TemperatureUnitEnum>(item));
                }
                return items;
            }
        }

        /// <summary>
        /// 温度源下拉列表
        /// </summary>
        public Dictionary<TemperatureSourceEnum, string> TemperatureSourceItems
        {
            get
            {
                var items = new Dictionary<TemperatureSourceEnum, string>();
                foreach (TemperatureSourceEnum item in Enum.GetValues(typeof(TemperatureSourceEnum)))
                {
                    items.Add(item, Strings.GetString(EnumHelper.GetEnumDescription<TemperatureSourceEnum>(item)));
                }
                return items;
            }
        }


        /// <summary>
        /// 新设备 同步云端 国际化
        /// </summary>
        public Dictionary<InternationalEnum, string> InternationalEnums
        {
            get
            {
                var items = new Dictionary<InternationalEnum, string>();
                foreach (InternationalEnum item in Enum.GetValues(typeof(InternationalEnum)))
                {
                    items.Add(item, Strings.GetString(EnumHelper.GetEnumDescription<InternationalEnum>(item)));
                }
                return items;
            }
        }

        #region 映射的方法

        /// <summary>
        /// 重置累积量
        /// </summary>
        private async void ResetTotalizers()
        {
            // Sends whatever ResetTotalizerType currently holds with the current Totalizers and
            // reports the outcome in a dialog. The reset itself is carried out by
            // DeviceMqttDataFactory.
            var result = await DeviceMqttDataFactory.ResetTotalizers(DeviceInfo, Totalizers, ResetTotalizerType);
            if (result)
            {
                WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully);
            }
            else
            {
                WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed);
            }
        }

        /// <summary>
        /// 更新路径参数
        /// </summary>
        private void UploadPaths()
        {
            // CutoffFlow is derived back from MinFlow with the same field-5 factor that
            // CutoffFlowChangeCommand multiplies by.
            CutoffFlow = DeviceConfigNew.MinFlow / Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[5]);
            // Rows are rebuilt from the configuration arrays. Each per-path array must hold at
            // least PathCount entries, and every row's design values start equal to its current
            // values, so the geometry checks in DesignValuePassCheck pass until the user edits
            // them.
            Paths.Clear();
            for (int i = 0; i < DeviceConfigNew.PathCount; i++)
            {                
                var path = new PathModel();
                path.Name = "Path " + (i + 1);
                // Theta is stored in radians and shown as Angle in degrees.
                path.Angle = Convert.ToSingle(DeviceConfigNew.Theta[i] * 180 / (Math.PI));
                path.PathChordPosition = DeviceConfigNew.PathChordPosition[i];
                path.Lff = DeviceConfigNew.Lff[i];
                path.PathWeight = DeviceConfigNew.PathWeight[i];
                // The design angle uses the same radian-to-degree conversion as Angle. For
                // example, 0.7854 rad gives 45°.
                path.DesignAngle= Convert.ToSingle(DeviceConfigNew.Theta[i] * 180 / (Math.PI));
                path.DesignPathChordPosition = DeviceConfigNew.PathChordPosition[i];
                path.DesignLff = DeviceConfigNew.Lff[i];
                path.DesignPathWeight = DeviceConfigNew.PathWeight[i];
                // This is the inverse of the Pulsewidth formula: 2500 ns gives 200 kHz.
                path.Frequency = Convert.ToSingle(Math.Round(1d / DeviceConfigNew.Pulsewidth[i] / 1e3 / 2 * 1e9, 0));
                path.Pulsewidth = DeviceConfigNew.Pulsewidth[i];
                path.Npulses = DeviceConfigNew.Npulses[i];
                path.Tau = DeviceConfigNew.Tau[i];
                path.RGE = DeviceConfigNew.RGE[i];
                path.MaxDT = DeviceConfigNew.MaxDT[i];
                path.MinDT = DeviceConfigNew.MinDT[i];
                path.MaxDTDev = DeviceConfigNew.MaxDTDev[i];
                path.MinDTDev = DeviceConfigNew.MinDTDev[i];
                path.TupDev = DeviceConfigNew.TupDev[i];
                path.TdownDev = DeviceConfigNew.TdownDev[i];
                path.Vnorm0 = DeviceConfigNew.Vnorm0[i];
                path.Vnorm1 = DeviceConfigNew.Vnorm1[i];
                path.Vnorm2 = DeviceConfigNew.Vnorm2[i];
                path.Vnorm3 = DeviceConfigNew.Vnorm3[i];
                path.Vnorm4 = DeviceConfigNew.Vnorm4[i];
                path.Vnorm5 = DeviceConfigNew.Vnorm5[i];
                path.Vnorm6 = DeviceConfigNew.Vnorm6[i];
                path.Vnorm7 = DeviceConfigNew.Vnorm7[i];
                path.Vnorm8 = DeviceConfigNew.Vnorm8[i];
                path.Vnorm9 = DeviceConfigNew.Vnorm9[i];
                path.MaxGain = DeviceConfigNew.MaxGain[i];
                path.Zero = DeviceConfigNew.Zero[i];
                path.Thresh1 = DeviceConfigNew.Thresh1[i];
                path.Thresh2 = DeviceConfigNew.Thresh2[i];
                path.Thresh3 = DeviceConfigNew.Thresh3[i];
                Paths.Add(path);
            }
        }

        /// <summary>
        /// 设备型号改变
        /// </summary>
        private void DeviceModelChange()
        {
            // The enum name is split on underscores, and the part after the first underscore gives
            // the path count.
            var modelParts = DeviceConfigNew.DeviceModel.ToString().Split('_');
            var paths = DataFactory.GetPathModels(DeviceConfigNew.DeviceModel).ToList();
            // The path count is the part of the model's enum name after the first underscore; the
            // plain TUS names none and has one path per row of its design geometry.
            int pathCount = modelParts.Length > 1 ? Convert.ToInt16(modelParts[1]) : paths.Count;
            // The design geometry of each path comes from the program database
            // (tb_device_configuration). A model without a row for every path is refused, and the
            // editor keeps the meter's model and paths.
            if (pathCount == 0 || paths.Count < pathCount)
            {
                WinMessageBox.Warnning(string.Format(Strings.GetString("txt_Function_Config_Initialization_DeviceModel_NoPathWarning"), DeviceConfigNew.DeviceModel), WinMessageBoxButtons.OK);
                // The model is reverted to the device's loaded model, and the property change
                // notice pushes that back to the model selector.
                DeviceConfigNew.DeviceModel = DeviceConfig.DeviceModel;
                OnPropertyChanged("DeviceConfigNew");
                return;
            }
            DeviceConfigNew.PathCount = pathCount;
            DeviceConfigNew.Area = Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[3]);
            DeviceConfigNew.Diameter = Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[2]);
            DeviceConfigNew.DesignDiameter = DeviceConfigNew.Diameter;
            DeviceConfigNew.CTE = 0.000014f;
            // A cutoff of 0.33 is scaled by field 5 of the description into MinFlow, the same
            // conversion that CutoffFlowChangeCommand uses.
            CutoffFlow = 0.33f;
            DeviceConfigNew.MinFlow = Convert.ToSingle(CutoffFlow * Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[5]));
            DeviceConfigNew.CPE = 0.00000000013f;
            DeviceConfigNew.FreqScale = Convert.ToSingle(EnumHelper.GetEnumMyDescription<DeviceModelEnum>(DeviceConfigNew.DeviceModel).Split(',')[6]);
            DeviceConfigNew.MBTempSource = TemperatureSourceEnum.RTD;
            DeviceConfigNew.ProcessTempSource = TemperatureSourceEnum.RTD;
            DeviceConfigNew.TemperatureInputSourceUnits = TemperatureUnitEnum.C;
            // The RTD reference and calibration points, and the temperature sources and unit, are
            // reset on every model change, not only for a new device.
            DeviceConfigNew.RTDCalRefLow = 88.22f;
            DeviceConfigNew.RTDCalRefHigh = 132.8f;
            DeviceConfigNew.RTDCalLow= 88.842f;
            DeviceConfigNew.RTDCalHigh = 133.828f;
            OnPropertyChanged("DeviceConfigNew");
            Paths.Clear();
            // The loop runs over every default path that DataFactory returns, which can exceed
            // pathCount, and indexes the configuration arrays by the same position. Those arrays
            // must be at least that long.
            for (int i = 0; i < paths.Count; i++)
            {
                // 200 kHz and 2500 ns agree with the conversion in FactorChange, so recomputing on
                // step 1 leaves Pulsewidth unchanged.
                paths[i].Frequency = 200;
                paths[i].Pulsewidth = 2500;
                paths[i].Npulses = DeviceConfigNew.Npulses[i];
                paths[i].Tau = DeviceConfigNew.Tau[i];
                paths[i].RGE = DeviceConfigNew.RGE[i];
                paths[i].MaxDT = DeviceConfigNew.MaxDT[i];
                paths[i].MinDT = DeviceConfigNew.MinDT[i];
                paths[i].MaxDTDev = DeviceConfigNew.MaxDTDev[i];
                paths[i].MinDTDev = DeviceConfigNew.MinDTDev[i];
                paths[i].TupDev = DeviceConfigNew.TupDev[i];
                paths[i].TdownDev = DeviceConfigNew.TdownDev[i];
                // Every velocity-normalisation slot starts from the path's Vnorm0.
                paths[i].Vnorm8 = paths[i].Vnorm9 = paths[i].Vnorm7 = paths[i].Vnorm6 = paths[i].Vnorm5 = paths[i].Vnorm4 = paths[i].Vnorm3 = paths[i].Vnorm2 = paths[i].Vnorm1 = paths[i].Vnorm0;
                paths[i].MaxGain = DeviceConfigNew.MaxGain[i];
                paths[i].Zero = DeviceConfigNew.Zero[i];
                paths[i].Thresh1 = DeviceConfigNew.Thresh1[i];
                paths[i].Thresh2 = DeviceConfigNew.Thresh2[i];
                paths[i].Thresh3 = DeviceConfigNew.Thresh3[i];
                Paths.Add(paths[i]);
            }
            // On a model change, the design values used by DesignValuePassCheck are taken from the
            // model's default path geometry.
            for (int i = 0; i < DeviceConfigNew.PathCount; i++)
            {
                var path = Paths[i];
                path.DesignAngle = path.Angle;
                path.DesignPathChordPosition = path.PathChordPosition;
                path.DesignLff = path.Lff;
                path.DesignPathWeight = path.PathWeight;
            }
        }

        /// <summary>
        /// 测量方式改变
        /// </summary>
        private void MeasureWayChange()
        {
            // One-way measurement allows only a small reverse flow (−5). Two-way allows −50, with
            // wider minimum deviations.
            if (IsOneWay)
            {
                MaxFlow = 50;
                MinFlow = -5;
                MinDtDeviation = 10;
                MinSTDDtDeviation = 5;
            }
            else
            {
                MaxFlow = 50;
                MinFlow = -50;
                MinDtDeviation = 30;
                MinSTDDtDeviation = 10;
            }
        }

        /// <summary>
        /// 计算因子改变
        /// </summary>
        private void FactorChange()
        {
            // Theta is read in radians here, because it goes straight into Math.Cos and Math.Sin,
            // while the UI edits Angle in degrees.
            foreach (var path in Paths)
            {
                // Frequency is taken in kHz and Pulsewidth in ns of a half period. 200 kHz gives
                // 1/200/1e3/2·1e9 = 2500, which matches the defaults that DeviceModelChange
                // assigns.
                path.Pulsewidth = Convert.ToInt32(Math.Round(1 / path.Frequency / 1e3f / 2 * 1e9f, 0));
                // Range gate start in microseconds: the fastest one-way flight time (top sound
                // speed plus top flow component) minus the noise acquisition time, plus Tau, minus
                // the adjustment coefficient, and never below 50. For example, Lff 0.3 m, MaxSOS
                // 440, MaxFlow 50 and Theta 45° give 0.3/(440+35.36)·1e6 ≈ 631; with Tau 0 that is
                // 631 − 21 − 50 ≈ 560.
                path.RGE = Math.Max(50, Convert.ToInt32(Math.Round(Math.Max(50, path.Lff / (MaxSOS + MaxFlow * Math.Cos(path.Theta)) * 1e6 - NoiseAcquisitionTime + path.Tau * 1e6f), 0)) - AdjustmentCoefficient);
                // h is the chord length across the pipe at the path's offset from the axis,
                // divided by sin(Theta). The offset must stay below Diameter/2 and Theta must be
                // non-zero for h to be a finite positive number.
                double h = 2 * Math.Sqrt(Math.Pow(DeviceConfigNew.Diameter / 2, 2) - Math.Pow(path.PathChordPosition, 2)) / Math.Sin(path.Theta);
                // For example, a diameter of 0.1 m, chord position 0, Theta 45° and Lff 0.3 m give
                // h = 0.1/0.7071 ≈ 0.1414 and k = 0.09/2/0.1414/0.7071 ≈ 0.45.
                double k = Math.Pow(path.Lff, 2) / 2 / h / Math.Cos(path.Theta);
                // The four flight times take the sound speed plus or minus the flow component
                // along the path, at the maximum and the minimum flow. Both delta-T limits are
                // then built from them.
                double t10 = path.Lff / (MaxSOS - MaxFlow * Math.Cos(path.Theta));
                double t01 = path.Lff / (MaxSOS + MaxFlow * Math.Cos(path.Theta));
                double t11 = path.Lff / (MaxSOS - MinFlow * Math.Cos(path.Theta));
                double t00 = path.Lff / (MaxSOS + MinFlow * Math.Cos(path.Theta));
                // The expected delta-T at a flow is flow / k times the product of the upstream and
                // downstream times. MinAbs is negative whenever MinFlow is negative.
                double MaxAbs = MaxFlow / k * t10 * t01;
                // In that example, t10 ≈ 0.3/404.64 ≈ 7.414e-4 s and t01 ≈ 0.3/475.36 ≈ 6.311e-4
                // s. MaxAbs is therefore 50/0.45 × their product ≈ 5.20e-5, and MaxDT ≈ 1.3 ×
                // 5.20e-5 ≈ 6.76e-5.
                double MinAbs = MinFlow / k * t11 * t00;
                // The limits widen the theoretical delta-T by the stored fractions, not by the
                // percent values the UI shows. MaxDtDeviation 30 (%) is stored as 0.3, so MaxDT =
                // 1.3·MaxAbs.
                path.MaxDT = Convert.ToSingle((1 + maxDtDeviation) * MaxAbs);
                // MinDT widens MinAbs by the minimum deviation fraction, so with a negative
                // MinFlow the result moves further below zero.
                path.MinDT = Convert.ToSingle((1 + minDtDeviation) * MinAbs);
                // With the default fraction 0.1 and the example's MaxDT of 6.76e-5, MaxDTDev is
                // about 6.76e-6.
                path.MaxDTDev = maxSTDDtDeviation * path.MaxDT;
                // Both deviation limits are scaled from MaxDT. The floors keep MinDTDev and TupDev
                // from reaching zero when the inputs are small.
                path.MinDTDev = Convert.ToSingle(Math.Max(0.00000001, minSTDDtDeviation * path.MaxDT));
                // With the default 0.02 and t10 of 7.414e-4 s, TupDev is about 1.48e-5. The 1e-6
                // floor applies only when that product is smaller.
                path.TupDev = Convert.ToSingle(Math.Max(0.000001, timeDeviation * t10));
                // Upstream and downstream deviation limits are always kept equal.
                path.TdownDev = path.TupDev;
            }

        }

        /// <summary>
        /// 获得告警数值
        /// </summary>
        private void GetAlarmValue()
        {
            // The loading flag must be set before subscribing, because the handler ignores every
            // message while IsLoading is false.
            IsLoading = true;
            LoadString = $"{0:P1}";
            // The attempt counter and the sample window start empty for each run, so a previous
            // run's samples never count toward this one.
            LiveDataGetAlarmCount = 0;
            liveDatas.Clear();
            // The handler runs on the publisher's thread and is removed by the handler itself when
            // it finishes or aborts.
            Subscribe<LiveDataParameter>(UpdateLiveDataGetAlarm, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// The number of messages handled in the current run. It drives both the progress text and
        /// the 30-message cut-off.
        /// </summary>
        int LiveDataGetAlarmCount = 0;
        List<LiveDataModel> liveDatas = new List<LiveDataModel>();
        /// <summary>
        /// 更新实时数据
        /// </summary>
        private void UpdateLiveDataGetAlarm(LiveDataParameter liveDataParameter)
        {
            // The window list is also the lock, so two messages arriving together cannot both
            // change it.
            lock (liveDatas)
            {
                // Messages from other meters are skipped, and so is any message that arrives after
                // the run has ended and cleared IsLoading.
                if (SN == liveDataParameter.SN && IsLoading)
                {
                    LiveDataGetAlarmCount = LiveDataGetAlarmCount + 1;
                    // For example, the 15th message shows 50.0 %.
                    LoadString = $"{LiveDataGetAlarmCount * 1.0 / 30:P1}";
                    // The check gives up after more than 30 samples without a stable window. The
                    // progress text counts toward 30.
                    if (LiveDataGetAlarmCount > 30)
                    {
                        Unsubscribe<LiveDataParameter>(UpdateLiveDataGetAlarm);
                        IsLoading = false;
                        RunOnUIThread(() =>
                        {
                            WinMessageBox.Warnning(Strings.Txt_Function_Config_Initialization_Gain_PathWarning);
                        });
                        return;
                    }
                    // Path faults are checked over the device's loaded path count, while gains are
                    // read over the edited count.
                    for (int i = 0; i < DeviceConfig.PathCount; i++)
                    {
                        // Any path state or event other than zero aborts the measurement, because
                        // a faulted path would spoil the gain averages.
                        if (liveDataParameter.LiveData.PathState[i] != 0 || liveDataParameter.LiveData.Events[i] != 0)
                        {
                            Unsubscribe<LiveDataParameter>(UpdateLiveDataGetAlarm);
                            IsLoading = false;
                            RunOnUIThread(() =>
                            {
                                WinMessageBox.Warnning(Strings.Txt_Function_Config_Initialization_ZeroMeter_PathWarning);
                            });
                            return;
                        }
                    }
                    for (int i = 0; i < DeviceConfigNew.PathCount; i++)
                    {
                        // CurrentGain is refreshed on every message, so the value in use when the
                        // window settles is the latest sample.
                        Paths[i].CurrentGain = liveDataParameter.LiveData.GainAvg[i];
                    }
                    liveDatas.Add(liveDataParameter.LiveData);


                    // The first stability test runs on the fifth message. From then on each new
                    // sample enters and the oldest leaves, so the window always holds four
                    // samples.
                    if (liveDatas.Count >= 5)
                    {
                        liveDatas.RemoveAt(0);
                    }
                    else
                    {
                        return;
                    }

                    for (int i = 0; i < DeviceConfigNew.PathCount; i++)
                    {
                        // Four samples remain after the oldest is dropped. The gain alarm is only
                        // set once every path's average gain has varied by no more than
                        // GainFloatingRange across them. Otherwise the handler waits for the next
                        // sample.
                        if (Math.Abs(liveDatas.Max(j => j.GainAvg[i]) - liveDatas.Min(j => j.GainAvg[i])) > GainFloatingRange)
                        {
                            return;
                        }
                    }

                    for (int i = 0; i < DeviceConfigNew.PathCount; i++)
                    {
                        // The gain alarm is the current gain plus the configured margin, capped at
                        // 80. For example, gain 60 with margin 25 gives 80, not 85.
                        Paths[i].MaxGain = Math.Min(Paths[i].CurrentGain + AlarmValueAdded, 80);
                    }
                    // The handler removes itself and clears the loading flag once every path's
                    // MaxGain is set.
                    Unsubscribe<LiveDataParameter>(UpdateLiveDataGetAlarm);
                    IsLoading = false;
                }
            }
        }


        /// <summary>
        /// 零表量
        /// </summary>
        private void ZeroMeterValue()
        {
            // Unlike the gain measurement, zeroing does not check path state or events. It
            // averages whatever delta-T the device reports.
            IsLoading = true;
            LoadString = $"{0:P1}";
            // Samples from any earlier zeroing run are discarded, so the count starts from zero
            // against ZeroTimes.
            liveDatasZeroMeter.Clear();
            Subscribe<LiveDataParameter>(UpdateLiveDataZeroMeter, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// 更新实时数据
        /// </summary>
        private void UpdateLiveDataZeroMeter(LiveDataParameter liveDataParameter)
        {
            // This list is the lock shared with the path-length and temperature handlers.
            lock (liveDatasZeroMeter)
            {
                // Once collection has finished, IsLoading is false and later messages are ignored
                // until the handler is removed.
                if (SN == liveDataParameter.SN && IsLoading)
                {
                    liveDatasZeroMeter.Add(liveDataParameter.LiveData);
                    // Collection stops once ZeroTimes samples are gathered. Only paths ticked for
                    // zeroing get new zero statistics, and the others keep their Zero value.
                    if (liveDatasZeroMeter.Count >= ZeroTimes)
                    {
                        for (int i = 0; i < DeviceConfigNew.PathCount; i++)
                        {
                            if (Paths[i].IsChangeZero)
                            {
                                // For example, with ZeroTimes 60 the new Zero is the mean DELTAT
                                // of the 60 samples for that path. ZeroMax and ZeroMin record its
                                // spread.
                                Paths[i].Zero = liveDatasZeroMeter.Average(j => j.DELTAT[i]);
                                Paths[i].ZeroMax = liveDatasZeroMeter.Max(j => j.DELTAT[i]);
                                Paths[i].ZeroMin = liveDatasZeroMeter.Min(j => j.DELTAT[i]);
                                // Sample standard deviation with an n−1 divisor, taken around the
                                // new mean zero.
                                Paths[i].ZeroStandardDeviation = (float)Math.Sqrt(liveDatasZeroMeter.Sum(j => Math.Pow(j.DELTAT[i] - Paths[i].Zero, 2)) / (liveDatasZeroMeter.Count - 1));
                            }
                        }
                        // The handler removes itself once the sample count is reached. Paths not
                        // ticked keep their Zero and statistics.
                        Unsubscribe<LiveDataParameter>(UpdateLiveDataZeroMeter);
                        IsLoading = false;
                    }
                    // Progress is written on every message, including the last one, so the
                    // finished run shows 100.0 %.
                    LoadString = $"{liveDatasZeroMeter.Count * 1.0 / ZeroTimes:P1}";
                }
            }
        }

        /// <summary>
        /// 路径选择改变时设置序列
        /// </summary>
        /// <param name="isChecked"></param>
        private void SetAllIsChecked(bool isChecked)
        {
            // Applies to the rows in Paths at the moment the check box changes.
            foreach (var path in Paths)
            {
                path.IsChangeZero = isChecked;
            }
        }

        /// <summary>
        /// 路径长度修改改变时设置序列
        /// </summary>
        /// <param name="isChecked"></param>
        private void SetPathLengthAllIsChecked(bool isChecked)
        {
            foreach (var path in Paths)
            {
                path.IsChangePathLength = isChecked;
            }
        }

        /// <summary>
        /// One live-data message is enough for this calibration, so no sample list is kept.
        /// </summary>
        private void CalibrationPathLenth()
        {
            IsLoading = true;
            LoadString = Strings.Txt_Loading_Msg;
            // The handler runs on the publisher's thread and unsubscribes itself after the first
            // message from this meter.
            Subscribe<LiveDataParameter>(UpdateLiveCalibrationPathLenth, ThreadOption.PublisherThread);
        }
        /// <summary>
        /// 更新实时数据
        /// </summary>
        private void UpdateLiveCalibrationPathLenth(LiveDataParameter liveDataParameter)
        {
            // The same lock object is shared with the zero-meter and temperature handlers, so only
            // one of these live-data handlers runs its body at a time.
            lock (liveDatasZeroMeter)
            {
                if (SN == liveDataParameter.SN && IsLoading)
                {
                    // Only rows marked for a path-length change receive a sound speed and a
                    // CalibrationLff. UpdateDeviceConfigNew copies CalibrationLff into Lff on step
                    // 4, unless it is zero.
                    for (int i = 0; i < DeviceConfigNew.PathCount; i++)
                    {
                        if (Paths[i].IsChangePathLength)
                        {
                            Paths[i].SOS = liveDataParameter.LiveData.SOS[i];

                            // Corrected length = Lff · theoretical SOS / measured SOS. With Lff
                            // 0.3, theoretical 340 and measured 343 this gives ≈ 0.29738. A zero
                            // reading keeps the current Lff so the division never runs.
                            Paths[i].CalibrationLff = Paths[i].SOS == 0 ? Paths[i].Lff : Paths[i].Lff * TheoreticalSOS / Paths[i].SOS;
                        }
                    }
                    // The calibration uses that one message, then detaches and clears the loading
                    // flag.
                    Unsubscribe<LiveDataParameter>(UpdateLiveCalibrationPathLenth);
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Paths are processed one after another. For each, the method selects waveforms, waits,
        /// reads until the device reports that path, and then derives three thresholds from the
        /// peak percentages.
        /// </summary>
        private async void WaveformThreshold()
        {
            IsLoading = true;
            LoadString = $"{0:P1}";
            // A single live-data read decides whether any configured path is faulted before
            // waveforms are requested.
            var liveData = await DeviceMqttDataFactory.ReadAllLiveData(DeviceInfo);
            // State and event entries beyond the configured path count are cleared so that unused
            // channels cannot block the check.
            for (int j = DeviceConfigNew.PathCount; j < liveData.PathState.Length; j++)
            {
                liveData.PathState[j] = 0;
                liveData.Events[j] = 0;
            }
            // The fault check runs over the device's loaded path count. One faulted path stops the
            // whole procedure, and no thresholds change.
            for (int i = 0; i < DeviceConfig.PathCount; i++)
            {
                if (liveData.PathState[i] != 0 || liveData.Events[i] != 0)
                {
                    IsLoading = false;
                    RunOnUIThread(() =>
                    {
                        WinMessageBox.Warnning(Strings.Txt_Function_Config_Initialization_ZeroMeter_PathWarning);
                    });
                    return;
                }
            }
            for (int i = 0; i < DeviceConfigNew.PathCount; i++)
            {
                // Waveforms i and i+8 are requested together for path i.
                var indexs = new List<int>() { i, i + 8 };
                // The selection request is awaited before the first read.
                await DeviceMqttDataFactory.SelectWaveform(DeviceInfo, indexs);
                // The wait of one live-data interval gives the device time to switch waveforms.
                // Reads then repeat, one interval apart and at most 10 more times, until a
                // waveform for path i arrives.
                await Task.Delay(new TimeSpan(GlobalDataParameter.LiveDataInterval * TimeSpan.TicksPerSecond));
                // If the device has not reported path i after ten more reads, the waveform is
                // still processed, but the path check below skips the threshold update.
                var waveFormModel = await DeviceMqttDataFactory.ReadWaveform(DeviceInfo);
                for (int reads = 0; waveFormModel.Path != i && reads < 10; reads++)
                {
                    await Task.Delay(new TimeSpan(GlobalDataParameter.LiveDataInterval * TimeSpan.TicksPerSecond));
                    waveFormModel = await DeviceMqttDataFactory.ReadWaveform(DeviceInfo);
                }
                // UpdateData receives the device's current Thresh1 for this path, and after it
                // runs the peak percentage lists are read.
                waveFormModel.UpdateData(DeviceConfig.Thresh1[i]);
                // At least five peaks are needed in each direction, because indices 0 to 4 are
                // read. Otherwise, or when the device never reported this path, the path keeps
                // its thresholds.
                if (waveFormModel.Path == i && waveFormModel.UpPeakPercentitems.Count >= 5 && waveFormModel.DownPeakPercentitems.Count >= 5)
                {
                    // For example, a ratio of 45 becomes 0.45.
                    float thresholdDifferenceRatioDecimal = ThresholdDifferenceRatio / 100;
                    // Each threshold lies between two peak percentages, ThresholdDifferenceRatio
                    // of the way from the lower-index peak. With peaks 10 and 30 and a ratio of
                    // 45, the threshold is 10 + 0.45·20 = 19. The final value is the mean of the
                    // upstream and downstream results.
                    double up_sig_det_thresh_1 = (waveFormModel.UpPeakPercentitems[2].Percent - waveFormModel.UpPeakPercentitems[0].Percent) * thresholdDifferenceRatioDecimal
                        + waveFormModel.UpPeakPercentitems[0].Percent;
                    double up_sig_det_thresh_2 = (waveFormModel.UpPeakPercentitems[3].Percent - waveFormModel.UpPeakPercentitems[1].Percent) * thresholdDifferenceRatioDecimal
                        + waveFormModel.UpPeakPercentitems[1].Percent;
                    double up_sig_det_thresh_3 = (waveFormModel.UpPeakPercentitems[4].Percent - waveFormModel.UpPeakPercentitems[2].Percent) * thresholdDifferenceRatioDecimal
                        + waveFormModel.UpPeakPercentitems[2].Percent;

                    double dn_sig_det_thresh_1 = (waveFormModel.DownPeakPercentitems[2].Percent - waveFormModel.DownPeakPercentitems[0].Percent) * thresholdDifferenceRatioDecimal
                        + waveFormModel.DownPeakPercentitems[0].Percent;
                    double dn_sig_det_thresh_2 = (waveFormModel.DownPeakPercentitems[3].Percent - waveFormModel.DownPeakPercentitems[1].Percent) * thresholdDifferenceRatioDecimal
                        + waveFormModel.DownPeakPercentitems[1].Percent;
                    double dn_sig_det_thresh_3 = (waveFormModel.DownPeakPercentitems[4].Percent - waveFormModel.DownPeakPercentitems[2].Percent) * thresholdDifferenceRatioDecimal
                        + waveFormModel.DownPeakPercentitems[2].Percent;

                    // Each threshold is the mean of its upstream and downstream results. For
                    // example, 19 upstream and 21 downstream give 20.
                    Paths[i].Thresh1 = Convert.ToSingle(up_sig_det_thresh_1 / 2 + dn_sig_det_thresh_1 / 2);
                    Paths[i].Thresh2 = Convert.ToSingle(up_sig_det_thresh_2 / 2 + dn_sig_det_thresh_2 / 2);
                    Paths[i].Thresh3 = Convert.ToSingle(up_sig_det_thresh_3 / 2 + dn_sig_det_thresh_3 / 2);

                }

                // Progress counts finished paths. For example, path 2 of 4 shows 50.0 %.
                LoadString = $"{(i + 1) * 1.0 / DeviceConfigNew.PathCount:P1}";
            }
            // The loading flag is cleared only at the end of the loop, unless a path fault ended
            // the procedure earlier.
            IsLoading = false;
        }

        /// <summary>
        /// 更新DeviceConfigNew
        /// </summary>
        private void UpdateDeviceConfigNew()
        {
            // In the new-device wizard only the current step's group is copied back from Paths.
            // For an existing device every group is copied.
            for (int i = 0; i < DeviceConfigNew.PathCount; i++)
            {
                // Step 0 copies Theta from the row, so the geometry that DesignValuePassCheck
                // accepted is what gets compared and sent.
                if (!IsNewDevice || SelectOrder == 0)
                {
                    DeviceConfigNew.Theta[i] = Paths[i].Theta;
                    DeviceConfigNew.PathChordPosition[i] = Paths[i].PathChordPosition;
                    DeviceConfigNew.Lff[i] = Paths[i].Lff;
                    DeviceConfigNew.PathWeight[i] = Paths[i].PathWeight;
                }
                if (!IsNewDevice || SelectOrder == 1)
                {
                    DeviceConfigNew.Pulsewidth[i] = Paths[i].Pulsewidth;
                    DeviceConfigNew.Npulses[i] = Paths[i].Npulses;
                    DeviceConfigNew.Tau[i] = Paths[i].Tau;
                    DeviceConfigNew.RGE[i] = Paths[i].RGE;
                    DeviceConfigNew.MaxDT[i] = Paths[i].MaxDT;
                    DeviceConfigNew.MinDT[i] = Paths[i].MinDT;
                    DeviceConfigNew.MaxDTDev[i] = Paths[i].MaxDTDev;
                    DeviceConfigNew.MinDTDev[i] = Paths[i].MinDTDev;
                    DeviceConfigNew.TupDev[i] = Paths[i].TupDev;
                    DeviceConfigNew.TdownDev[i] = Paths[i].TdownDev;

                }
                if (!IsNewDevice || SelectOrder == 2)
                {
                    DeviceConfigNew.Thresh1[i] = Paths[i].Thresh1;
                    DeviceConfigNew.Thresh2[i] = Paths[i].Thresh2;
                    DeviceConfigNew.Thresh3[i] = Paths[i].Thresh3;
                }
                if (!IsNewDevice || SelectOrder == 3)
                {
                    // On step 3 only Zero is copied back. ZeroMax, ZeroMin and
                    // ZeroStandardDeviation stay on the rows for display.
                    DeviceConfigNew.Zero[i] = Paths[i].Zero;
                }
                if (!IsNewDevice || SelectOrder == 4)
                {
                    // A CalibrationLff of 0 means the path was not calibrated, so the configured
                    // Lff is left untouched.
                    if (Paths[i].CalibrationLff != 0)
                    {
                        DeviceConfigNew.Lff[i] = Paths[i].CalibrationLff;
                    }

                }
                // Steps 6 and 7 have no block here, because their fields are edited directly on
                // DeviceConfigNew.
                if (!IsNewDevice || SelectOrder == 5)
                {
                    DeviceConfigNew.Vnorm0[i] = Paths[i].Vnorm0;
                    DeviceConfigNew.Vnorm1[i] = Paths[i].Vnorm1;
                    DeviceConfigNew.Vnorm2[i] = Paths[i].Vnorm2;
                    DeviceConfigNew.Vnorm3[i] = Paths[i].Vnorm3;
                    DeviceConfigNew.Vnorm4[i] = Paths[i].Vnorm4;
                    DeviceConfigNew.Vnorm5[i] = Paths[i].Vnorm5;
                    DeviceConfigNew.Vnorm6[i] = Paths[i].Vnorm6;
                    DeviceConfigNew.Vnorm7[i] = Paths[i].Vnorm7;
                    DeviceConfigNew.Vnorm8[i] = Paths[i].Vnorm8;
                    DeviceConfigNew.Vnorm9[i] = Paths[i].Vnorm9;
                    DeviceConfigNew.MaxGain[i] = Paths[i].MaxGain;
                }
            }
        }

        
        /// <summary>
        /// Gets the temperture.
        /// </summary>
        private void GetTemperture()
        {
            // No progress text is set, because the reading arrives with the next live-data
            // message.
            IsLoading = true;
            Subscribe<LiveDataParameter>(UpdateLiveGetTemperture, ThreadOption.PublisherThread);
        }
        /// <summary>
        /// 更新实时数据
        /// </summary>
        private void UpdateLiveGetTemperture(LiveDataParameter liveDataParameter)
        {
            lock (liveDatasZeroMeter)
            {
                if (SN == liveDataParameter.SN && IsLoading)
                {
                    // Setting these properties triggers GetSOS when sound-speed calibration is
                    // selected, so TheoreticalSOS follows the live reading.
                    Pressure = liveDataParameter.LiveData.Pressure;
                    TemperaTure = liveDataParameter.LiveData.Temperature;
                    Unsubscribe<LiveDataParameter>(UpdateLiveGetTemperture);
                    IsLoading = false;
                }
            }
        }


        private void ExportExcel()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The dialog offers .xls and .xlsx files.
            saveFileDialog.Filter = "Excel|*.xls;*xlsx";
            // The default file name joins "Configuration", the serial number and a time ID, with
            // no separators.
            saveFileDialog.FileName = "Configuration" + SN + DateTime.Now.GetTimeID();
            saveFileDialog.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
            // ShowDialog returns a nullable bool, and only true (the user confirmed) continues.
            if ((bool)saveFileDialog.ShowDialog())
            {
                var path = saveFileDialog.FileName;
                var exportPath = Path.GetDirectoryName(saveFileDialog.FileName);
                // The chosen folder is remembered in memory and in the app config, so the next
                // export opens there.
                GlobalDataParameter.SystemSetting.ExportPath = exportPath;
                GalriTra.Base.Util.AppConfigUtil.UpdateAppConfig("exportPath", GlobalDataParameter.SystemSetting.ExportPath);
                // The export runs in the background, and its dialog is sent back to the UI thread.
                Task.Run(() =>
                {
                    IsLoading = true;
                    var ret = ExportConfig(path);
                    IsLoading = false;
                    RunOnUIThreadAsync(() =>
                    {
                        if (!ret)
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.OK);
                        }
                        else
                        {
                            WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully, WinMessageBoxButtons.OK);
                        }
                    });
                });
            }
        }

        private bool ExportConfig(string fileName)
        {
            return ExcelUtil.SaveBook((book) =>
            {
                XLSheet sheet = book.Sheets[0];
                // DeviceConfig is turned into a JSON object, so each row holds a top-level JSON
                // property, and array values are written as JSON tokens.
                JObject data = JObject.FromObject(DeviceConfig);
                int i = 0;
                // Properties are written in alphabetical order, one per row, with the name in
                // column 0 and the value in column 1.
                foreach (var item in data.Properties().OrderBy(j => j.Name))
                {
                    sheet[i, 0].Value = item.Name;
                    sheet[i, 1].Value = item.Value;
                    i++;
                }
            }
            , fileName, "");
        }


        #endregion


        /// <summary>
        /// 获取上位机配置数据
        /// </summary>
        public override void SetCongigValue()
        {
            // A JSON round trip gives DeviceConfigNew its own copy of the loaded config, so edits
            // never touch DeviceConfig.
            DeviceConfigNew = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
            RunOnUIThread(() =>
            {
                // Paths is an observable collection bound to the UI, so it is rebuilt on the UI
                // thread.
                UploadPaths();
            });
        }

        /// <summary>
        /// 验证是否改变
        /// </summary>
        /// <returns></returns>
        public override bool VerifyIsChanged()
        {
            // The rows are copied back first, so the comparison in the base class sees edits made
            // in the path grid.
            UpdateDeviceConfigNew();
            if (IsNewDevice)
            {
                switch (SelectOrder)
                {
                    // Each wizard step compares only its own parameter group. Steps 6 and 7 cover
                    // the RTD and cloud/serial-number settings.
                    case 0:
                        ParamList = SizeDataList;
                        break;
                    case 1:
                        ParamList = PathList;
                        break;
                    case 2:
                        ParamList = WaveformThresholdList;
                        break;
                    case 3:
                        ParamList = ZeroMeterList;
                        break;
                    case 4:
                        ParamList = PathLenthList;
                        break;
                    case 5:
                        ParamList = VnormList;
                        break;
                    case 6:
                        ParamList = RTDList;
                        break;
                    case 7:
                        ParamList = CustomWithCloudList;
                        break;
                    default:
                        ParamList = new List<string>();
                        break;
                }
            }
            else
            {
                // For an existing device every group is compared at once.
                ParamList = new List<string>(SizeDataList);
                ParamList.AddRange(PathList);
                ParamList.AddRange(VnormList);
                ParamList.AddRange(ZeroMeterList);
                ParamList.AddRange(PathLenthList);
                ParamList.AddRange(WaveformThresholdList);
                ParamList.AddRange(RTDList);
                ParamList.AddRange(CustomWithCloudList);
            }
            // The base comparison uses the ParamList chosen above, and its result decides whether
            // Next or Save sends anything.
            return base.VerifyIsChanged();
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        protected override async Task SaveConfig()
        {
            // IsLoading is set before the try, and the finally block clears it on every path,
            // including the early offline return.
            IsLoading = true;
            try
            {
                var result = false;
                // An offline device returns before anything is sent, leaving SaveConfigResult
                // unchanged.
                if (DeviceInfo.State == StateEnum.Offline)
                {
                    return;
                }
                JsonSerializerSettings jsetting = new JsonSerializerSettings();
                // Only the properties in props are serialised and sent.
                jsetting.ContractResolver = new LimitPropsContractResolver(props, true);
                JObject data = JObject.Parse(JsonConvert.SerializeObject(DeviceConfigNew, Formatting.None, jsetting));

                // Only after the device accepts the change is a load command sent, and only then
                // does the save count as successful.
                if (await DeviceMqttDataFactory.ConfigChange(DeviceInfo, data, -1))
                {
                    result = true;
                    await DeviceMqttDataFactory.ConfigLoad(DeviceInfo, "Load");

                }
                // The config is read back from the device after every attempt, whether it failed
                // or not, so the view reflects what the device actually holds.
                DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
                // GetConfigData refreshes this view from the config that was just read back.
                // AfterGetConfigData skips the reload during wizard steps 0 to 5.
                GetConfigData();
                RunOnUIThread(() =>
                    {
                        if (result)
                        {
                            // A saved model change is also written to the device record through
                            // NodeFactory, so the record's model matches the meter.
                            if (props.Contains("DeviceModel"))
                            {
                                DeviceInfo.Model = DeviceConfigNew.DeviceModel;
                                NodeFactory.UpdateDevice(DeviceInfo);
                            }
                            if (props.Contains("SerialNumber"))
                            {
                                // A new serial number is announced with ChangeSNParameter,
                                // carrying the old and new numbers, after the message dialog.
                                WinMessageBox.Info(Strings.Txt_Function_Config_Manufacturer_SaveSN,WinMessageBoxButtons.OKCancel);
                                Publish(new ChangeSNParameter { OldSN = SN, NewSN = DeviceConfigNew.SerialNumber });
                                IsLoading = false;
                            }                           
                        }
                    });
                // The outcome goes into SaveConfigResult, which SaveCommand's final dialog reads.
                SaveConfigResult = result;
                // In the wizard a successful save moves on to the next step.
                if (SaveConfigResult && IsNewDevice)
                {
                    SelectOrder++;

                }

            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 参数初始化
        /// </summary>
        private void IniParameter()
        {
            // Restores the calculation inputs to the same defaults as the field initialisers. The
            // percent properties take percents, so 30 becomes a stored 0.3.
            MaxSOS = 440;
            MinSOS = 330;
            NoiseAcquisitionTime = 21;
            AdjustmentCoefficient = 50;
            MaxDtDeviation = 30;
            MaxSTDDtDeviation = 10;
            TimeDeviation = 2;
            DtdevDivideMaxDt = 70;
            PercentChangeInSOS = 10;
            AlarmValueAdded = 25;
            GainFloatingRange = 1;
            // The field is set directly, so no change notification is raised for ZeroTimes.
            zeroTimes = 60;
            TheoreticalSOS = 340;
            ThresholdDifferenceRatio = 45;
            // This resets the flow and minimum-deviation limits to match the current measurement
            // way.
            MeasureWayChange();
        }


        /// <summary>
        /// 保存配置
        /// </summary>
        private async Task<bool> IniDeviceParameter()
        {
            // Same send, load and read-back sequence as SaveConfig. Here the outcome is also
            // returned to SaveCommand.
            IsLoading = true;
            try
            {
                var result = false;
                if (DeviceInfo.State == StateEnum.Offline)
                {
                    return result;
                }

                // This resolver is built from the excluded-name list with false, unlike
                // SaveConfig's resolver, which uses the changed props with true.
                JsonSerializerSettings jsetting = new JsonSerializerSettings();
                // The sent model carries only the serial number and cloud fields. The groups
                // listed here, plus the network fields, go to the resolver.
                this.PropsExclude.AddRange(GetJsonList(SizeDataList));
                this.PropsExclude.AddRange(GetJsonList(PathList));
                this.PropsExclude.AddRange(GetJsonList(VnormList));
                this.PropsExclude.AddRange(GetJsonList(ZeroMeterList));
                this.PropsExclude.AddRange(GetJsonList(PathLenthList));
                this.PropsExclude.AddRange(GetJsonList(WaveformThresholdList));
                this.PropsExclude.AddRange(GetJsonList(RTDList));


                // The list holds the network names plus the JSON names of every parameter group,
                // mapped through GetJsonList.
                jsetting.ContractResolver = new LimitPropsContractResolver(this.PropsExclude, false);
                // A fresh model is used so that nothing else from DeviceConfigNew is included.
                var configModel = new DeviceConfigModel();
                configModel.SerialNumber = DeviceConfigNew.SerialNumber;
                configModel.IV = DeviceConfigNew.IV;
                configModel.CloudDomainName = DeviceConfigNew.CloudDomainName;
                configModel.CloudPort = DeviceConfigNew.CloudPort;
                configModel.CloudUserName = DeviceConfigNew.CloudUserName;
                configModel.CloudPubTopic = DeviceConfigNew.CloudPubTopic;
                JObject data = JObject.Parse(JsonConvert.SerializeObject(configModel, Formatting.None, jsetting));

                // ConfigChange gets 10 here, where SaveConfig passes −1.
                if (await DeviceMqttDataFactory.ConfigChange(DeviceInfo, data, 10))
                {
                    result = true;
                    await DeviceMqttDataFactory.ConfigLoad(DeviceInfo, "Load");

                }
                // The config is read back whether or not the change was accepted, and
                // GetConfigData then refreshes the view.
                DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
                GetConfigData();
                RunOnUIThread(() =>
                {
                    if (result)
                    {
                        // These checks look at the serialised data rather than props, so they
                        // depend on which keys the resolver let through.
                        if (data.ContainsKey("DeviceModel"))
                        {
                            DeviceInfo.Model = DeviceConfigNew.DeviceModel;
                            NodeFactory.UpdateDevice(DeviceInfo);
                        }
                        if (data.ContainsKey("SerialNumber"))
                        {
                            WinMessageBox.Info(Strings.Txt_Function_Config_Manufacturer_SaveSN, WinMessageBoxButtons.OKCancel);
                            Publish(new ChangeSNParameter { OldSN = SN, NewSN = DeviceConfigNew.SerialNumber });
                            IsLoading = false;
                        }

                    }
                });
                // The result is stored for SaveCommand as well as returned, and the cloud publish
                // runs only when it is true.
                SaveConfigResult = result;
                return result;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// 获取Json属性列表
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        private List<string> GetJsonList(List<string> props)
        {
            // The property names are mapped to their JSON names through GetJsonDescription on
            // DeviceConfig, so DeviceConfig must already be loaded.
            var result = new List<string>();
            foreach (var item in props)
            {
                result.Add(DeviceConfig.GetJsonDescription(item));
            }
            return result;
        }



        /// <summary>
        /// 获取配置数据后调用
        /// </summary>
        public override void AfterGetConfigData()
        {
            // During wizard steps 0–5, reloading the device config would overwrite edits that are
            // still in progress, so the reload is skipped.
            if(!IsNewDevice || SelectOrder >= 6)
            {
                // For an existing device, or wizard steps 6 and 7, each config read replaces
                // DeviceConfigNew and rebuilds the rows.
                SetCongigValue();
            }            
        }

        /// <summary>
        /// 计算SOS
        /// </summary>
        /// <returns></returns>
        private float GetSOS()
        {
            // AGA10 is fed °C and absolute kPa, matching the 101.325 default pressure. The
            // composition is a fixed air mix.
            SOSComposition.TfTemperatureUnit = TemperatureUnitEnum.C;
            SOSComposition.PfPressureUnit = PressureUnitEnum.kPa;
            SOSComposition.Tf = this.TemperaTure;
            SOSComposition.Pf = this.Pressure;
            // AGA10Helper evaluates the air mix set up at construction, and its DSOS result is
            // narrowed to float for TheoreticalSOS.
            return (float)AGA10Helper.AGA10Execute(SOSComposition).DSOS;
        }
    }
}
