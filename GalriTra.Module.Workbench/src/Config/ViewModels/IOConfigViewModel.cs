/*
 * Backs the IO configuration page: network, serial, output and flow settings edited on
 * DeviceConfigNew, plus a Modbus master register list and an analog-input calibration table kept
 * as separate models. The Modbus list and the calibration table each exist as a device copy, an
 * edited New copy and a Last snapshot. AfterGetConfigData fills the device and New copies.
 * VerifyIsChanged adds a group name to props when a New copy differs, and SaveConfig sends each
 * named group to the device in turn, then rereads the configuration. SaveCommand snapshots the
 * device copies into Last, RestoreCommand copies Last into New, and BackoutCommand resets the New
 * copies from the device copies.
 */
using GalriTra.Base.Model;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;
using GalriTra.Util.JsonHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    /// <summary>
    /// IO configuration
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IOConfigurationViewModel : ModuleConfigBaseViewModel
    {
        #region Fields

        /// <summary>
        /// First Modbus row counted as a gas component; it also absorbs the rounding remainder when
        /// the components are normalised.
        /// </summary>
        private const UInt16 gas_baseline_index = 6;

        /// <summary>
        /// Exclusive end, so rows 6 through 26 (21 rows) form the gas component block.
        /// </summary>
        private const UInt16 gas_comp_end_index = 27;

        /// <summary>
        /// Written by the IsStaticIP setter only for change notification; the getter ignores it and
        /// reads DeviceConfigNew.IP.
        /// </summary>
        private bool isStaticIP;

        /// <summary>
        /// Remembers the last unit chosen, so a FlowScale matching neither known value still shows
        /// a unit.
        /// </summary>
        private FlowUnitEnum flow2Units;

        /// <summary>
        /// Snapshot taken on save and used by RestoreCommand; it starts empty until the first save.
        /// </summary>
        private ObservableCollection<ModbusModel> modbusModelsLast = new ObservableCollection<ModbusModel>();

        /// <summary>
        /// Rows as last read from the device; VerifyIsChanged compares the edited copy against
        /// these.
        /// </summary>
        private ObservableCollection<ModbusModel> modbusModels = new ObservableCollection<ModbusModel>();

        /// <summary>
        /// Edited copy bound to the view; it is always replaced by a JSON-round-tripped copy, so
        /// edits never reach ModbusModels.
        /// </summary>
        private ObservableCollection<ModbusModel> modbusModelsNew = new ObservableCollection<ModbusModel>();

        /// <summary>
        /// Same three-copy pattern as the Modbus lists, for the analog-input calibration table.
        /// </summary>
        private AnalogInputResultCalModel analogInputResultCalModelsLast = new AnalogInputResultCalModel();

        /// <summary>
        /// Its two arrays receive the device values element by element in AfterGetConfigData,
        /// keeping this baseline apart from the New object.
        /// </summary>
        private AnalogInputResultCalModel analogInputResultCalModels = new AnalogInputResultCalModel();


        private AnalogInputResultCalModel analogInputResultCalModelNew = new AnalogInputResultCalModel();

        #endregion

        #region Constructors

        public IOConfigurationViewModel()
        {
            // Only these rates are offered in the baud rate list.
            BaudRateItems = new List<int> { 4800, 9600, 19200, 38400, 57600, 115200 };

            // Names of the DeviceConfigModel settings this page edits; FlowScale and TimeScale are
            // written through Flow2Units rather than directly.
            ParamList = new List<string>()
            {
                "IP", "NetMask", "DefaultGateway", "DNSServer1", "DNSServer2", "ModbusAddress", "BaudRate", "ParityandStopbits", "FrequencyMode","DigitalOutMode",
                "InputCalibrationLow","InputCalibrationMid","InputCalibrationHigh","OutputCalibrationLow","OutputCalibrationHigh","InputScalingEULow","InputScalingmALow","InputScalingEUHigh","InputScalingmAHigh","OutputScalingEULow","OutputScalingmALow","OutputScalingEUHigh","OutputScalingmAHigh","FlowScale","TimeScale"
            };
            // A new DeviceConfigNew (undo, restore, save, cloud) also refreshes the values read from it.
            PropertyChanged += (s, e) => { if (e.PropertyName == nameof(DeviceConfigNew)) OnPropertyChanged("ModbusAddress1", "ModbusAddress2", "ModbusAddress3", "IsStaticIP", "Flow2Units"); };
        }

        #endregion

        #region Properties

        public ObservableCollection<ModbusModel> ModbusModelsLast
        {
            get { return modbusModelsLast; }
            set { modbusModelsLast = value; }
        }

        public ObservableCollection<ModbusModel> ModbusModels
        {
            get { return modbusModels; }
            set { modbusModels = value; }
        }

        public ObservableCollection<ModbusModel> ModbusModelsNew
        {
            get { return modbusModelsNew; }
            // SetProperty notifies the view, which the whole-collection replacements in
            // AfterGetConfigData, RestoreCommand and BackoutCommand depend on.
            set { SetProperty<ObservableCollection<ModbusModel>>(ref modbusModelsNew, value); }
        }

        public AnalogInputResultCalModel AnalogInputResultCalModelsLast
        {
            get { return analogInputResultCalModelsLast; }
            set { analogInputResultCalModelsLast = value; }
        }

        public AnalogInputResultCalModel AnalogInputResultCalModels
        {
            get { return analogInputResultCalModels; }
            set { analogInputResultCalModels = value; }
        }


        public AnalogInputResultCalModel AnalogInputResultCalModelNew
        {
            get { return analogInputResultCalModelNew; }
            set { SetProperty<AnalogInputResultCalModel>(ref analogInputResultCalModelNew, value); }
        }

        /// <summary>
        /// The three address properties read and write DeviceConfigNew.ModbusAddress directly, so
        /// the array must hold at least three entries; the Range attribute limits each to 1 through
        /// 247.
        /// </summary>
        [Range(minimum: 1, maximum: 247, ErrorMessage = "1--247")]
        public int ModbusAddress1
        {
            get { return DeviceConfigNew.ModbusAddress[0]; }
            set
            {
                DeviceConfigNew.ModbusAddress[0] = value;
                OnPropertyChanged("ModbusAddress1");
            }
        }

        [Range(minimum: 1, maximum: 247, ErrorMessage = "1--247")]
        public int ModbusAddress2
        {
            get { return DeviceConfigNew.ModbusAddress[1]; }
            set
            {
                DeviceConfigNew.ModbusAddress[1] = value;
                OnPropertyChanged("ModbusAddress2");
            }
        }

        [Range(minimum: 1, maximum: 247, ErrorMessage = "1--247")]
        public int ModbusAddress3
        {
            get { return DeviceConfigNew.ModbusAddress[2]; }
            set
            {
                DeviceConfigNew.ModbusAddress[2] = value;
                OnPropertyChanged("ModbusAddress3");
            }
        }

        public bool IsStaticIP
        {
            get
            {
                return DeviceConfigNew.IP == "0.0.0.0" ? false : true;
            }
            set
            {
                SetProperty<bool>(ref isStaticIP, value);
                if (!value)
                {
                    DeviceConfigNew.IP = "0.0.0.0";
                }
                else
                {
                    DeviceConfigNew.IP = "";
                }
            }
        }

        public FlowUnitEnum Flow2Units
        {
            get
            {
                // Only these exact float values are recognised; any other FlowScale leaves the
                // previous selection in flow2Units.
                if (DeviceConfigNew.FlowScale == 35.3147f)
                {
                    flow2Units = FlowUnitEnum.cubicfeetperhour;
                }
                else if (DeviceConfigNew.FlowScale == 1f)
                {
                    flow2Units = FlowUnitEnum.cubicmetersperhour;
                }

                return flow2Units;
            }
            set
            {
                SetProperty<FlowUnitEnum>(ref flow2Units, value);
                // Both units use a TimeScale of 3600; only FlowScale distinguishes them, and the
                // getter above decodes it back.
                if (flow2Units == FlowUnitEnum.cubicfeetperhour)
                {
                    DeviceConfigNew.FlowScale = 35.3147f;
                    DeviceConfigNew.TimeScale = 3600f;
                }
                else if (flow2Units == FlowUnitEnum.cubicmetersperhour)
                {
                    DeviceConfigNew.FlowScale = 1f;
                    DeviceConfigNew.TimeScale = 3600f;
                }
            }
        }

        public Dictionary<ParityandStopbitsEnum, string> ParityandStopbitsEnumItems
        {
            get
            {
                // Each of these lists is rebuilt on every read, pairing each enum value with its
                // description looked up in Strings for display.
                var list = new Dictionary<ParityandStopbitsEnum, string>();
                foreach (var item in Enum.GetValues(typeof(ParityandStopbitsEnum)))
                {
                    string name = Strings.GetString(((ParityandStopbitsEnum)item).GetDescription());
                    list.Add((ParityandStopbitsEnum)item, name);
                }

                return list;
            }
        }

        public List<int> BaudRateItems { get; set; }

        public Dictionary<FrequencyOutputEnum, string> FrequencyOutputEnumItems
        {
            get
            {
                var list = new Dictionary<FrequencyOutputEnum, string>();
                foreach (var item in Enum.GetValues(typeof(FrequencyOutputEnum)))
                {
                    string name = Strings.GetString(((FrequencyOutputEnum)item).GetDescription());
                    list.Add((FrequencyOutputEnum)item, name);
                }

                return list;
            }
        }

        public Dictionary<DigitalOutputEnum, string> DigitalOutputEnumItems
        {
            get
            {
                var list = new Dictionary<DigitalOutputEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DigitalOutputEnum)))
                {
                    string name = Strings.GetString(((DigitalOutputEnum)item).GetDescription());
                    list.Add((DigitalOutputEnum)item, name);
                }

                return list;
            }
        }

        public Dictionary<FunctionCodeEnum, string> FunctionCodeEnumItems
        {
            get
            {
                var list = new Dictionary<FunctionCodeEnum, string>();
                foreach (var item in Enum.GetValues(typeof(FunctionCodeEnum)))
                {
                    string name = Strings.GetString(((FunctionCodeEnum)item).GetDescription());
                    list.Add((FunctionCodeEnum)item, name);
                }

                return list;
            }
        }

        public Dictionary<DataTypeEnum, string> DataTypeEnumItems
        {
            get
            {
                var list = new Dictionary<DataTypeEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DataTypeEnum)))
                {
                    // Data types are shown by their raw enum names, without a Strings lookup.
                    string name = ((DataTypeEnum)item).ToString();
                    list.Add((DataTypeEnum)item, name);
                }

                return list;
            }
        }

        public Dictionary<FlowUnitEnum, string> FlowUnitItems
        {
            get
            {
                var list = new Dictionary<FlowUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(FlowUnitEnum)))
                {
                    // Flow units use EnumHelper's description directly, without a Strings lookup.
                    list.Add((FlowUnitEnum)item, EnumHelper.GetEnumDescription((FlowUnitEnum)item));
                }

                return list;
            }
        }

        public override ICommand SaveCommand
        {
            get
            {
                // CanExecute is checked against CheckCanExecuteSave as well as the device's
                // IsCanExecute flag.
                return new GenericCommand
                {
                    CanExecuteCallback = (obj) => DeviceInfo.IsCanExecute && CheckCanExecuteSave(),
                    ExecuteCallback = (obj) =>
                    {
                        // When Verify returns false, the user is told nothing changed and no
                        // snapshot is taken.
                        if (!Verify())
                        {
                            WinMessageBox.Warnning(Strings.Txt_dlg_NoChange);
                        }
                        else
                        {
                            // Snapshots the pre-save device values before Save, so RestoreCommand
                            // can return to them; the JObject or JArray round trip yields
                            // instances separate from the live models.
                            DeviceConfigLast = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
                            ModbusModelsLast = JArray.FromObject(ModbusModels).ToObject<ObservableCollection<ModbusModel>>();
                            AnalogInputResultCalModelsLast = JObject.FromObject(AnalogInputResultCalModels).ToObject<AnalogInputResultCalModel>();
                            Save();
                        }
                    }
                };
            }
        }

        public override ICommand RestoreCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (obj) => DeviceInfo.IsCanExecute && !DeviceConfigLast.IsNull(),
                    ExecuteCallback = (obj) =>
                    {
                        // Assigning DeviceConfigNew triggers the constructor's handler, which
                        // refreshes the Modbus address, static IP and flow unit bindings.
                        DeviceConfigNew = JObject.FromObject(DeviceConfigLast).ToObject<DeviceConfigModel>();
                        ModbusModelsNew = JArray.FromObject(ModbusModelsLast).ToObject<ObservableCollection<ModbusModel>>();
                        AnalogInputResultCalModelNew = JObject.FromObject(AnalogInputResultCalModelsLast).ToObject<AnalogInputResultCalModel>();
                    }
                };
            }
        }

        public override ICommand BackoutCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = (obj) => DeviceInfo.IsCanExecute && !DeviceConfig.IsNull(),
                    ExecuteCallback = (obj) =>
                    {
                        // The Modbus and calibration edits are then dropped by copying fresh
                        // duplicates of the device copies into New.
                        SetCongigValue();
                        ModbusModelsNew = JArray.FromObject(ModbusModels).ToObject<ObservableCollection<ModbusModel>>();
                        AnalogInputResultCalModelNew = JObject.FromObject(AnalogInputResultCalModels).ToObject<AnalogInputResultCalModel>();
                    }
                };
            }
        }

        #endregion

        #region Methods

        public override void AfterGetConfigData()
        {
            SetCongigValue();
            // Offline devices keep whatever Modbus and calibration models they already hold, and
            // IsLoading is not set.
            if (DeviceInfo.State == StateEnum.Online)
            {
                IsLoading = true;
                Task.Run(async () =>
                {
                    // Both reads run off the UI thread; the collections bound to the view are
                    // touched only inside RunOnUIThread.
                    var list = await DeviceMqttDataFactory.ReadModbusMasterDeviceConfigList(DeviceInfo);
                    var AICalInfoGet = await DeviceMqttDataFactory.ReadAnalogInputResultScalingCalList(DeviceInfo);//整个校准对象
                    RunOnUIThread(() =>
                    {
                        // Clear then Add keeps the same ModbusModels instance, while New gets a
                        // deep copy so edits stay separate.
                        ModbusModels.Clear();
                        foreach (var item in list)
                        {
                            ModbusModels.Add(item);
                        }
                        ModbusModelsNew = JArray.FromObject(ModbusModels).ToObject<ObservableCollection<ModbusModel>>();

                        // The loop is bounded by the baseline's array lengths, so the fetched
                        // arrays must be at least as long.
                        for (int i = 0; i < AnalogInputResultCalModels.InputScalingCalMeas.Length; i++)
                        {
                            AnalogInputResultCalModels.InputScalingCalMeas[i] = AICalInfoGet.InputScalingCalMeas[i];
                            AnalogInputResultCalModels.InputScalingCalAccur[i] = AICalInfoGet.InputScalingCalAccur[i];
                        }
                        // The fetched object itself becomes the edited copy; the baseline holds
                        // its values in its own arrays.
                        AnalogInputResultCalModelNew = AICalInfoGet;

                    });
                    IsLoading = false;
                });
                
            }
        }

        /// <summary>
        /// Flags Modbus rows whose register ranges overlap and returns true if any pair does.
        /// </summary>
        private bool VerifyRepetitive()
        {
            bool Result = false;
            ModbusModels.ToList().ForEach(m => m.IsRepetitive = false);
            List<NumMaxMin> modMaxMin = new List<NumMaxMin>();
            foreach(var mod in ModbusModels)
            {
                // Each range is inclusive: start 10 with 5 registers gives 10 to 14. Math.Max
                // keeps a count of 0 or less at the single start address.
                modMaxMin.Add(new NumMaxMin { MinNum =  mod.StartAddr,
                                             MaxNum =  Math.Max( mod.StartAddr,mod.StartAddr+mod.RegCount-1)
                                             } );
            }

            for(int i=0;i< modMaxMin.Count-1; i++)
            {
                for (int j = i+1; j < modMaxMin.Count; j++)
                {
                    // Two inclusive ranges overlap when each starts no later than the other ends;
                    // 10 to 14 and 14 to 15 share register 14.
                    if(modMaxMin[i].MaxNum >= modMaxMin[j].MinNum && modMaxMin[i].MinNum <= modMaxMin[j].MaxNum)
                    {
                        // Rows are matched by start address, so every row sharing an overlapping
                        // row's start is flagged too.
                        ModbusModels.Where(m => m.StartAddr == modMaxMin[i].MinNum).ToList().ForEach(m=> m.IsRepetitive=true);
                        ModbusModels.Where(m => m.StartAddr == modMaxMin[j].MinNum).ToList().ForEach(m => m.IsRepetitive=true);
                        Result=true;
                        
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Returns the sum of DefaultValue over rows 6 through 26; the list must hold at least 27
        /// rows.
        /// </summary>
        private float ModbusGasComponentDefaultIsInvalid(List<ModbusModel> ModbusModels)
        {
            float result=0;
            for (UInt16 i = gas_baseline_index; i < gas_comp_end_index; i++)
            {
                result+=ModbusModels[i].DefaultValue;
            }
            return result;
        }
        /// <summary>
        /// Scales rows 6 through 26 so their defaults sum to 1, writing into the list it is given
        /// and returning that same list.
        /// </summary>
        private List<ModbusModel> ModbusGasComponentDefaultNormalize(List<ModbusModel> ModbusModels, float total)
        {
            var temp_modbus = ModbusModels;
            UInt16 i = 0;
            var factor = (1.0f / total);
            // The factor is truncated to three decimals: total 0.95 gives 1/0.95 = 1.05263, which
            // becomes 1.052.
            factor = (UInt16)(factor * 1000) / 1000.0f;
            for (i = gas_baseline_index; i < gas_comp_end_index; i++)
            {
                temp_modbus[i].DefaultValue = (float)(ModbusModels[i].DefaultValue * factor);
            }
            float total_comp = 0.0f;
            // The scaled values are summed again; with the factor 1.052 from a total of 0.95 they
            // come to 0.9994.
            for (i = gas_baseline_index; i < gas_comp_end_index; i++)
            {
                total_comp += ModbusModels[i].DefaultValue;
            }
            // Adding the remainder to row 6 (0.0006 in that example) brings the sum to 1.
            temp_modbus[gas_baseline_index].DefaultValue += 1 - total_comp;
            return temp_modbus;
        }
        public override bool VerifyIsChanged()
        {
            // Change detection compares JSON serialisations, so any field difference, order
            // included, counts as a change.
            bool Result = base.VerifyIsChanged();
            if (JsonConvert.SerializeObject(ModbusModelsNew) != JsonConvert.SerializeObject(ModbusModels))
            {
                // The group names added to props tell SaveConfig which extra sends to make;
                // SaveConfig removes each one once its send succeeds.
                props.Add("Modbus");
                Result = true;
            }
            if (JsonConvert.SerializeObject(AnalogInputResultCalModelNew) != JsonConvert.SerializeObject(AnalogInputResultCalModels))
            {
                props.Add("AnalogInputResultCal");
                Result = true;
            }
            return Result;
        }

        /// <summary>
        /// Sorts each half of the calibration arrays ascending by measured value, in place,
        /// swapping the matching accuracy entry with each move so the pairs stay aligned.
        /// </summary>
        private AnalogInputResultCalModel CalValueReorder(AnalogInputResultCalModel CalModels)
        {
            var temp_CalModels = CalModels;
            // A bubble sort over the first half; with 8 entries, i runs from 0 to 2 and each pass
            // compares one fewer pair.
            for (int i = 0; i < temp_CalModels.InputScalingCalMeas.Length /2 - 1; i++)
            {
                for (int j = 0; j < temp_CalModels.InputScalingCalMeas.Length /2- 1 - i; j++)
                {
                    // A zero in the next slot ends the pass, so the entries from the first zero
                    // onward are left in place. With a half of 3,1,2,0 the first pass gives
                    // 1,2,3,0.
                    if(temp_CalModels.InputScalingCalMeas[j + 1] == 0)
                    {
                        break;
                    }
                    if (temp_CalModels.InputScalingCalMeas[j] > temp_CalModels.InputScalingCalMeas[j + 1])
                    {
                        var temp = temp_CalModels.InputScalingCalMeas[j];
                        temp_CalModels.InputScalingCalMeas[j] = temp_CalModels.InputScalingCalMeas[j + 1];
                        temp_CalModels.InputScalingCalMeas[j + 1] = temp;
                        
                        temp = temp_CalModels.InputScalingCalAccur[j];
                        temp_CalModels.InputScalingCalAccur[j] = temp_CalModels.InputScalingCalAccur[j + 1];
                        temp_CalModels.InputScalingCalAccur[j + 1] = temp;
                    }
                }
            }
            // The second half is sorted in the same way, with indices offset by half the array
            // length; with 8 entries, j starts at 4.
            for (int i = temp_CalModels.InputScalingCalMeas.Length / 2; i < temp_CalModels.InputScalingCalMeas.Length - 1; i++)
            {
                for (int j = temp_CalModels.InputScalingCalMeas.Length / 2; j < temp_CalModels.InputScalingCalMeas.Length - 1 - i + temp_CalModels.InputScalingCalMeas.Length / 2; j++)
                {
                    if (temp_CalModels.InputScalingCalMeas[j + 1] == 0)
                    {
                        break;
                    }
                    if (temp_CalModels.InputScalingCalMeas[j] > temp_CalModels.InputScalingCalMeas[j + 1])
                    {
                        var temp = temp_CalModels.InputScalingCalMeas[j];
                        temp_CalModels.InputScalingCalMeas[j] = temp_CalModels.InputScalingCalMeas[j + 1];
                        temp_CalModels.InputScalingCalMeas[j + 1] = temp;

                        temp = temp_CalModels.InputScalingCalAccur[j];
                        temp_CalModels.InputScalingCalAccur[j] = temp_CalModels.InputScalingCalAccur[j + 1];
                        temp_CalModels.InputScalingCalAccur[j + 1] = temp;
                    }
                }
            }
            return temp_CalModels;
        }

        protected override async Task SaveConfig()
        {
            // The finally block clears IsLoading on every exit, including the early returns below.
            IsLoading = true;
            try
            {

                bool result = false;

                if (DeviceInfo.State == StateEnum.Offline)
                {
                    // Nothing is sent, and no message is shown, while the device is offline.
                    return;
                }

                if (props.Contains("Modbus"))
                {
                    // A total of 0 means no gas defaults are set, and the list is sent unchanged.
                    float gas_comp_total = ModbusGasComponentDefaultIsInvalid(ModbusModelsNew.ToList());
                    // Totals above 1.0001, or at most 0.9, stop the whole save. Totals between
                    // those bounds but not exactly 1 lead to the normalisation offer.
                    if (((gas_comp_total > 1.0001f) 
                        || (gas_comp_total <= 0.9f) )
                        && gas_comp_total != 0f)
                    {
                        RunOnUIThread(() =>
                        {
                            WinMessageBox.Warnning(string.Format(Strings.Txt_Function_Config_IOConfiguration_Modbus_Gas_Default_Warning, gas_comp_total));
                        });
                        return;
                    }
                    else if(gas_comp_total != 1.0f && gas_comp_total!=0f)
                    {
                        // RunOnUIThread blocks until the dialog is answered, so the rows are
                        // normalised before the send below.
                        RunOnUIThread(() =>
                        {
                            bool? res = WinMessageBox.Warnning(string.Format(Strings.Txt_Function_Config_IOConfiguration_Modbus_Gas_Normalization_Warning, gas_comp_total));
                            if (res == true)
                            {
                                // If the offer is declined, the rows are sent with their original
                                // total.
                                ModbusModelsNew = ModbusGasComponentDefaultNormalize(ModbusModelsNew.ToList(), gas_comp_total).ToObservableCollection();
                            }
                        });
                        
                    }

                    // On failure the return also skips the calibration and configuration sends and
                    // the reread.
                    if (await DeviceMqttDataFactory.ChangeModbusMasterDeviceConfigList(DeviceInfo, ModbusModelsNew.ToList()))
                    {
                        result = true;
                        props.Remove("Modbus");
                    }
                    else
                    {
                        WinMessageBox.Warnning(Strings.Txt_Function_Config_IOConfiguration_Modbus_Warning);
                        return;
                    }
                }


                if (props.Contains("AnalogInputResultCal"))
                {
                    // The sort works in place, so AnalogInputResultCalModelNew itself ends up
                    // reordered.
                    var reorder_new = CalValueReorder(AnalogInputResultCalModelNew);
                    if (await DeviceMqttDataFactory.ChangeAnalogInputResultScalingCalList(DeviceInfo, reorder_new))
                    {
                        result = true;
                        props.Remove("AnalogInputResultCal");
                    }
                    else
                    {
                        WinMessageBox.Warnning(Strings.Txt_Function_Config_IOConfiguration_AIResulCal_Warning);
                        return;
                    }
                    // Runs only after a successful calibration send, before the configuration is
                    // written and reread.
                    await Task.Delay(2000);
                }



                // Whatever remains in props is an ordinary configuration setting.
                if (props.Count > 0)
                {
                    JsonSerializerSettings jsetting = new JsonSerializerSettings();
                    // The resolver is built from the remaining names, so the JSON sent is shaped
                    // by props rather than by the whole model.
                    jsetting.ContractResolver = new LimitPropsContractResolver(props, true);
                    JObject data = JObject.Parse(JsonConvert.SerializeObject(DeviceConfigNew, Newtonsoft.Json.Formatting.None, jsetting));
                    if (await DeviceMqttDataFactory.ConfigChange(DeviceInfo, data, -1))
                    {
                        result = true;
                        // Load runs only after ConfigChange succeeds.
                        await DeviceMqttDataFactory.ConfigLoad(DeviceInfo, "Load");
                    }
                }
                // The reread and GetConfigData run even when nothing was sent successfully, so the
                // page reflects the device afterwards.
                DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
                GetConfigData();

                RunOnUIThread(() =>
                {
                    // Success means at least one send went through; a failed configuration change
                    // with no other group sent shows SaveFailed.
                    if (result)
                    {
                        WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully);
                        // The configuration names are never removed from props, so they are still
                        // present here. Publishing the unchanged SN signals a network setting
                        // change.
                        if (props.Contains("LANIPAddress") || props.Contains("NetMask") || props.Contains("DefaultGateway") || props.Contains("DNSServer1") || props.Contains("DNSServer2"))
                        {
                            Publish(new ChangeSNParameter { OldSN = SN, NewSN = SN });
                        }
                    }
                    else
                    {
                        WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed);
                    }
                });
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion

    }

    /// <summary>
    /// Inclusive register range used by VerifyRepetitive's overlap check.
    /// </summary>
    public class NumMaxMin
    {
        public int MinNum { get; set; }
        public int MaxNum { get; set; }
    }


}
