namespace GalriTra.Module.Workbench.Config.ViewModels
{
    using GalriTra.Module.Base.ViewModel;
    using GalriTra.Util;
    using GalriTra.Util.Extension;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using GalriTra.Module.DAL.Enum;
    using GalriTra.Module.DAL.Factory;
    using GalriTra.Module.DAL.Model;
    using GalriTra.Util.JsonHelper;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Linq;

    /// <summary>
    /// 选择计量来源vm
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChooseSourceViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// 计量管道温度来源
        /// </summary>
        /// <value>
        /// The source temperature.
        /// </value>
        private TemperatureSourceEnum meterBodyTemperatureSource;

        /// <summary>
        /// 过程气体温度来源
        /// </summary>
        /// <value>
        /// The temperature source.
        /// </value>
        private TemperatureSourceEnum processTemperatureSource;

        /// <summary>
        /// 压力来源
        /// </summary>
        /// <value>
        /// The pressure source.
        /// </value>
        private PressureSourceEnum pressureSource;

        /// <summary>
        /// 压力传感器类型
        /// </summary>
        /// <value>
        /// The type of the press sensor.
        /// </value>
        private PressureSensorTypeEnum pressSensorType;

        /// <summary>
        /// 密度传感器类型
        /// </summary>
        /// <value>
        /// The type of the density sensor.
        /// </value>
        private DensitySensorTypeEnum densitySensorType;

        /// <summary>
        /// 标准计算法则
        /// </summary>
        /// <value>
        /// The standard algorithm.
        /// </value>
        private StandardAlgorithmEnum standardAlgorithm;

        /// <summary>
        /// 密度来源
        /// </summary>
        /// <value>
        /// The density source.
        /// </value>
        private DensitySourceEnum densitySourceEnum;

        /// <summary>
        /// 粘度来源
        /// </summary>
        private DensitySourceEnum viscocitySource;

        /// <summary>
        /// Gets the MeterBodyTemperatureSource.
        /// </summary>
        /// <value>
        /// The source temperature.
        /// </value>
        public TemperatureSourceEnum MeterBodyTemperatureSource
        {
            get
            {
                return meterBodyTemperatureSource;
            }

            set
            {
                // The name string must match the property for bound controls to refresh.
                this.SetProperty(ref meterBodyTemperatureSource, value, "MeterBodyTemperatureSource");
            }
        }

        /// <summary>
        /// Gets the temperature source.
        /// </summary>
        /// <value>
        /// The temperature source.
        /// </value>
        public TemperatureSourceEnum ProcessTemperatureSource
        {
            get
            {
                return processTemperatureSource;
            }

            set
            {
                this.SetProperty(ref processTemperatureSource, value, "ProcessTemperatureSource");
            }
        }

        /// <summary>
        /// Gets the pressure source.
        /// </summary>
        /// <value>
        /// The pressure source.
        /// </value>
        public PressureSourceEnum PressureSource
        {
            get
            {
                return pressureSource;
            }

            set
            {
                this.SetProperty(ref pressureSource, value, "PressureSource");
            }
        }

        /// <summary>
        /// Gets the type of the press sensor.
        /// </summary>
        /// <value>
        /// The type of the press sensor.
        /// </value>
        public PressureSensorTypeEnum PressSensorType
        {
            get
            {
                return pressSensorType;
            }

            set
            {
                this.SetProperty(ref pressSensorType, value, "PressSensorType");
            }
        }

        /// <summary>
        /// Gets the type of the density sensor.
        /// </summary>
        /// <value>
        /// The type of the density sensor.
        /// </value>
        public DensitySensorTypeEnum DensitySensorType
        {
            get
            {
                return densitySensorType;
            }

            set
            {
                this.SetProperty(ref densitySensorType, value, "DensitySensorType");
            }
        }

        /// <summary>
        /// Gets the standard algorithm.
        /// </summary>
        /// <value>
        /// The standard algorithm.
        /// </value>
        public StandardAlgorithmEnum StandardAlgorithm
        {
            get
            {
                return standardAlgorithm;
            }

            set
            {
                this.SetProperty(ref standardAlgorithm, value, "StandardAlgorithm");
            }
        }

        /// <summary>
        /// 密度来原
        /// </summary>
        /// <value>
        /// The density source enum.
        /// </value>
        public DensitySourceEnum DensitySourceEnum
        {
            get
            {
                return densitySourceEnum;
            }

            set
            {
                this.SetProperty(ref densitySourceEnum, value, "DensitySourceEnum");
            }
        }

        /// <summary>
        /// Gets or sets the viscocity source.
        /// </summary>
        /// <value>
        /// The viscocity source.
        /// </value>
        public DensitySourceEnum ViscocitySource
        {
            get
            {
                return viscocitySource;
            }

            set
            {
                // Viscosity source is typed as DensitySourceEnum, so it offers the same choices as
                // the density source.
                this.SetProperty(ref viscocitySource, value, "ViscocitySource");
            }
        }

        /// <summary>
        /// 温度来源
        /// </summary>
        /// <value>
        /// The temperature source items.
        /// </value>
        public Dictionary<TemperatureSourceEnum, string> TemperatureSourceItems
        {
            // A new dictionary is built on each read, with one entry per value of the enum in
            // declaration order, keyed by value and labelled with its description.
            get
            {
                Dictionary<TemperatureSourceEnum, string> items = new Dictionary<TemperatureSourceEnum, string>();
                // Enum.GetValues returns each distinct value once; two enum names sharing one
                // numeric value would make Add throw on the duplicate key.
                foreach (var item in Enum.GetValues(typeof(TemperatureSourceEnum)))
                {
                    items.Add((TemperatureSourceEnum)item, ((TemperatureSourceEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the pressure source items.
        /// </summary>
        /// <value>
        /// The pressure source items.
        /// </value>
        public Dictionary<PressureSourceEnum, string> PressureSourceItems
        {
            get
            {
                // Built afresh on each read in the same way as the temperature list, so a binding
                // that reads it twice gets two separate dictionaries.
                Dictionary<PressureSourceEnum, string> items = new Dictionary<PressureSourceEnum, string>();
                foreach (var item in Enum.GetValues(typeof(PressureSourceEnum)))
                {
                    items.Add((PressureSourceEnum)item, ((PressureSourceEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// 密度来源
        /// </summary>
        /// <value>
        /// The density source items.
        /// </value>
        public Dictionary<DensitySourceEnum, string> DensitySourceItems
        {
            get
            {
                // Also serves as the item list for the viscosity selection, since ViscocitySource
                // uses the same DensitySourceEnum type.
                Dictionary<DensitySourceEnum, string> items = new Dictionary<DensitySourceEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DensitySourceEnum)))
                {
                    items.Add((DensitySourceEnum)item, ((DensitySourceEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the calorific values source items.
        /// </summary>
        /// <value>
        /// The calorific values source items.
        /// </value>
        public Dictionary<CalorificValuesSourceEnum, string> CalorificValuesSourceItems
        {
            get
            {
                // Listed for a calorific value source choice, though this class holds no property
                // that stores that choice.
                Dictionary<CalorificValuesSourceEnum, string> items = new Dictionary<CalorificValuesSourceEnum, string>();
                foreach (var item in Enum.GetValues(typeof(CalorificValuesSourceEnum)))
                {
                    items.Add((CalorificValuesSourceEnum)item, ((CalorificValuesSourceEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// 密度传感器类型
        /// </summary>
        /// <value>
        /// The type of the density sensor items.
        /// </value>
        public Dictionary<DensitySensorTypeEnum, string> DensitySensorTypeItems
        {
            get
            {
                Dictionary<DensitySensorTypeEnum, string> items = new Dictionary<DensitySensorTypeEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DensitySensorTypeEnum)))
                {
                    items.Add((DensitySensorTypeEnum)item, ((DensitySensorTypeEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// 压力传感器类型
        /// </summary>
        /// <value>
        /// The type of the pressure sensor items.
        /// </value>
        public Dictionary<PressureSensorTypeEnum, string> PressureSensorTypeItems
        {
            get
            {
                Dictionary<PressureSensorTypeEnum, string> items = new Dictionary<PressureSensorTypeEnum, string>();
                foreach (var item in Enum.GetValues(typeof(PressureSensorTypeEnum)))
                {
                    items.Add((PressureSensorTypeEnum)item, ((PressureSensorTypeEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the standard algorithm items.
        /// </summary>
        /// <value>
        /// The standard algorithm items.
        /// </value>
        public Dictionary<StandardAlgorithmEnum, string> StandardAlgorithmItems
        {
            get
            {
                Dictionary<StandardAlgorithmEnum, string> items = new Dictionary<StandardAlgorithmEnum, string>();
                foreach (var item in Enum.GetValues(typeof(StandardAlgorithmEnum)))
                {
                    items.Add((StandardAlgorithmEnum)item, ((StandardAlgorithmEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the base tempertureItems.
        /// </summary>
        /// <value>
        /// The base tempertureItems.
        /// </value>
        public Dictionary<BaseTempertureEnum, string> BaseTempertureItems
        {
            get
            {
                // Listed for a base temperature choice; this class holds no property that stores
                // the selection.
                Dictionary<BaseTempertureEnum, string> items = new Dictionary<BaseTempertureEnum, string>();
                foreach (var item in Enum.GetValues(typeof(BaseTempertureEnum)))
                {
                    items.Add((BaseTempertureEnum)item, ((BaseTempertureEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>
        /// The save command.
        /// </value>
        public ICommand SaveCommand
        {
            get
            {
                // A new command object is returned on every read of the property, and it can
                // always execute.
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => DeviceInfo.IsCanExecute,
                    ExecuteCallback = async (obj) =>
                    {
                        // The chosen sources are written as the config screens write theirs: only
                        // these fields are changed, loaded and read back.
                        var config = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
                        config.MBTempSource = MeterBodyTemperatureSource;
                        config.ProcessTempSource = ProcessTemperatureSource;
                        config.PressureSource = PressureSource;
                        config.PressSensorType = PressSensorType;
                        config.DensitySensorType = DensitySensorType;
                        config.StandardAlgorithm = StandardAlgorithm;
                        config.DensitySource = DensitySourceEnum;
                        config.ViscositySource = ViscocitySource;
                        var props = new List<string> { "MBTempSource", "ProcessTempSource", "PressureSource", "PressSensorType", "DensitySensorType", "StandardAlgorithm", "DensitySource", "ViscositySource" }.Select(i => DeviceConfig.GetJsonDescription(i)).ToList();
                        var jsetting = new JsonSerializerSettings { ContractResolver = new LimitPropsContractResolver(props, true) };
                        bool result = await DeviceMqttDataFactory.ConfigChange(DeviceInfo, JObject.Parse(JsonConvert.SerializeObject(config, jsetting)))
                            && await DeviceMqttDataFactory.ConfigLoad(DeviceInfo, "Load");
                        DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
                        GetConfigData();
                        if (result)
                        {
                            GalriTra.Base.Windows.WinMessageBox.Info(Resource.Strings.Txt_Dlg_SaveSuccessfully);
                        }
                        else
                        {
                            GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Dlg_SaveFailed);
                        }
                    },
                };
            }
        }

        /// <summary>
        /// The choices start from the sources the device configuration holds.
        /// </summary>
        public override void AfterGetConfigData()
        {
            MeterBodyTemperatureSource = DeviceConfig.MBTempSource;
            ProcessTemperatureSource = DeviceConfig.ProcessTempSource;
            PressureSource = DeviceConfig.PressureSource;
            PressSensorType = DeviceConfig.PressSensorType;
            DensitySensorType = DeviceConfig.DensitySensorType;
            StandardAlgorithm = DeviceConfig.StandardAlgorithm;
            DensitySourceEnum = DeviceConfig.DensitySource;
            ViscocitySource = DeviceConfig.ViscositySource;
        }
    }
}
