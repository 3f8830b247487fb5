/*
 * Holds the application settings as a bindable model. It covers language, database and export
 * paths, the cloud endpoint and ThingsBoard id, the live data upload interval, a test flag, and
 * the display unit for each measured quantity. Stored settings keep private backing fields that
 * are assigned through SetProperty. Two read-only properties, IetfLanguageTag and VolumeUnit, are
 * computed on every read from Language and FlowUnit. ExportPath, CloudIP, CloudPort and
 * LiveDataRefreshInterval carry validation attributes, and the class declares IDataErrorInfo so
 * that a binding can request errors by property name.
 */
using GalriTra.Base.Util;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Resource;
using GalriTra.Util;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace GalriTra.Module.DAL.Model
{
    public class SystemSettingModel : ViewModelBase, IDataErrorInfo
    {
        private LanguageEnum language;
        /// <summary>
        /// 语言
        /// </summary>
        public LanguageEnum Language
        { 
            get { return language; }
            set { SetProperty(ref language, value); }
        }

        private string dataBasePath;
        /// <summary>
        /// 数据库路径
        /// </summary>
        public string DataBasePath
        {
            get { return dataBasePath; }
            set { SetProperty(ref dataBasePath, value); }
        }

        private string exportPath;
        /// <summary>
        /// 导出路径
        /// </summary>
        [PathExistValidation]
        public string ExportPath
        {
            // A null or empty stored path reads back as AppFolderUtil.ExportFolder, while the
            // field itself stays empty, so the fallback is looked up again on each read.
            get { return string.IsNullOrEmpty(exportPath) ? AppFolderUtil.ExportFolder : exportPath; }
            set { SetProperty(ref exportPath, value); }
        }

        /// <summary>
        /// CloudIP starts as a fixed literal. It is checked by the IPDomainValidation attribute,
        /// not by the setter, which stores any string.
        /// </summary>
        private string cloudIP = "127.0.0.0";
        /// <summary>
        /// 云平台IP
        /// </summary>
        [IPDomainValidation]
        public string CloudIP
        {
            get { return cloudIP; }
            set { SetProperty(ref cloudIP, value); }
        }

        /// <summary>
        /// The Range attribute states 0 to 65535, the TCP/UDP port range, but the setter accepts
        /// any int. Keeping the value in range depends on whatever evaluates the attribute.
        /// </summary>
        private int cloudPort = 0;
        /// <summary>
        /// 端口
        /// </summary>
        [Range(0, 65535, ErrorMessage = "0--65535")]
        public int CloudPort
        {
            get { return cloudPort; }
            set { SetProperty(ref cloudPort, value); }
        }

        private string tbId;
        /// <summary>
        /// ThingsBoardId
        /// </summary>
        public string TbId
        {
            get { return tbId; }
            set { SetProperty(ref tbId, value); }
        }

        /// <summary>
        /// Range allows 1 to 30 for the upload refresh interval. As with CloudPort, the setter
        /// itself stores any int.
        /// </summary>
        private int liveDataRefreshInterval = 0;
        /// <summary>
        /// 上传平台实时数据刷新时间间隔
        /// </summary>
        [Range(1, 30, ErrorMessage = "1--30")]
        public int LiveDataRefreshInterval
        {
            get { return liveDataRefreshInterval; }
            set { SetProperty(ref liveDataRefreshInterval, value); }
        }

        /// <summary>
        /// 同IETF语言ID
        /// </summary>
        public string IetfLanguageTag
        {
            get
            {
                // A switch maps Language to a tag, for example Chinese to zh-CN and English to
                // en-US. Any Language value without a case returns the empty string, so callers
                // must handle that.
                string IetfId = "";
                switch(Language)
                {
                    case LanguageEnum.Chinese:
                        IetfId = "zh-CN";
                        break;
                    case LanguageEnum.English:
                        IetfId = "en-US";
                        break;
                    case LanguageEnum.Russian:
                        IetfId = "en-RU";
                        break;
                    case LanguageEnum.Uzbekistan:
                        IetfId = "en-UZ";
                        break;
                }
                return IetfId;
            }
        }

        /// <summary>
        /// 是否测试模式
        /// </summary>
        public bool IsTest { get; set; }

        /// <summary>
        /// The unit settings start with defaults (C, cubicmetersperhour, MJ, kg, MJPerm3) that
        /// apply until they are assigned.
        /// </summary>
        private TemperatureUnitEnum temperatureUnit = TemperatureUnitEnum.C;
        /// <summary>
        /// 温度单位
        /// </summary>
        public TemperatureUnitEnum TemperatureUnit
        {
            get { return temperatureUnit; }
            set { SetProperty(ref temperatureUnit, value); }
        }

        private FlowUnitEnum flowUnit = FlowUnitEnum.cubicmetersperhour;
        /// <summary>
        /// 流量单位
        /// </summary>
        public FlowUnitEnum FlowUnit
        {
            get { return flowUnit; }
            set { SetProperty(ref flowUnit, value); }
        }

        private EnergyUnitEnum energyUnit = EnergyUnitEnum.MJ;
        /// <summary>
        /// 能量单位
        /// </summary>
        public EnergyUnitEnum EnergyUnit
        {
            get { return energyUnit; }
            set { SetProperty(ref energyUnit, value); }
        }

        private MassUnitEnum massUnit = MassUnitEnum.kg;
        /// <summary>
        /// 质量单位
        /// </summary>
        public MassUnitEnum MassUnit
        {
            get { return massUnit; }
            set { SetProperty(ref massUnit, value); }
        }

        private CalorificValuesUnitEnum calorificValuesUnit = CalorificValuesUnitEnum.MJPerm3;
        /// <summary>
        /// 热值单位
        /// </summary>
        public CalorificValuesUnitEnum CalorificValuesUnit
        {
            get { return calorificValuesUnit; }
            set { SetProperty(ref calorificValuesUnit, value); }
        }

        /// <summary>
        /// 体积单位
        /// </summary>
        public VolumeUnitEnum VolumeUnit
        {
            get
            {
                // VolumeUnit has no field of its own. FlowUnit cubicmetersperhour reads as
                // cubicmeter, and any other member, including one added later, reads as cubicfeet.
                VolumeUnitEnum res = VolumeUnitEnum.cubicmeter;
                if (FlowUnit == FlowUnitEnum.cubicmetersperhour)
                {
                    res = VolumeUnitEnum.cubicmeter;
                }
                else
                {
                    res = VolumeUnitEnum.cubicfeet;
                }
                return res;
            }
        }

        /// <summary>
        /// The velocity, pressure and density units default to mPers, kPa and kgPerm3 and do not
        /// depend on FlowUnit.
        /// </summary>
        private VelosityUnitEnum velosityUnit = VelosityUnitEnum.mPers;
        /// <summary>
        /// 速度单位
        /// </summary>
        public VelosityUnitEnum VelosityUnit
        {
            get { return velosityUnit; }
            set { SetProperty(ref velosityUnit, value); }
        }

        private PressureUnitEnum pressureUnit = PressureUnitEnum.kPa;
        /// <summary>
        /// 压强单位
        /// </summary>
        public PressureUnitEnum PressureUnit
        {
            get { return pressureUnit; }
            set { SetProperty(ref pressureUnit, value); }
        }

        private DensityUnitEnum densityUnit = DensityUnitEnum.kgPerm3;
        /// <summary>
        /// 密度单位
        /// </summary>
        public DensityUnitEnum DensityUnit
        {
            get { return densityUnit; }
            set { SetProperty(ref densityUnit, value); }
        }
    }
}
