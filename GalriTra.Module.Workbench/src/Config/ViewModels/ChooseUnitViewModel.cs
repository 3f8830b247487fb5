/*
 * A view model for picking measurement units. It exposes a unit-system choice plus one
 * key-to-label dictionary per unit enum for the pickers, and writes the chosen units straight onto
 * DeviceConfigNew, which comes from ModuleConfigBaseViewModel. Picking Imperial or Metric, through
 * the UnitSystem setter or SelectionChangedCommand, overwrites a fixed set of unit fields with
 * that system's presets. Before the base change check runs, VerifyIsChanged ties SOSUnits to
 * VelocityUnits and fixes TimeUnits to hours. ParamList names the config fields this screen
 * covers, for the base class to use.
 */
namespace GalriTra.Module.Workbench.Config.ViewModels
{
    using GalriTra.Module.DAL.Enum;
    using GalriTra.Module.Base.ViewModel;
    using GalriTra.Util;
    using GalriTra.Util.Extension;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using Resource;

    /// <summary>
    /// 单位选择viewmodel
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChooseUnitViewModel : ModuleConfigBaseViewModel
    {
        #region Fields

        /// <summary>
        /// The unit system
        /// </summary>
        private UnitSystemEnum unitSystem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseUnitViewModel" /> class.
        /// </summary>
        public ChooseUnitViewModel()
        {
            // These are property names on the device configuration model. The base view model
            // reads this list, so a unit field missing from it is outside what this screen covers.
            ParamList = new System.Collections.Generic.List<string>() { 
                "TemperatureUnits",
                "PressureUnits",
                "SOSUnits",
                "VelocityUnits",
                "FlowUnits",
                "DensityUnits",
                "SOSUnits",
                "TimeUnits",
                "EnergyUnits",
                "MassUnits",
                "CalorificValuesUnits",
            };
        }
        #endregion

        #region Properties

        #region UnitSystem

        /// <summary>
        /// Gets or sets the unit system.
        /// </summary>
        /// <value>
        /// The unit system.
        /// </value>
        public UnitSystemEnum UnitSystem
        {
            // Choosing a system replaces every preset unit field at once and discards any unit the
            // user picked one by one. For example, picking Metric sets TemperatureUnits to C,
            // PressureUnits to kPa and FlowUnits to cubicmetersperhour.
            set
            {
                // SetProperty's result is not checked, so the presets below are written on every
                // set, even when the same system is chosen again.
                this.SetProperty(ref this.unitSystem, value, "UnitSystem");
                // This reads back the field stored just above, so the branch follows the new
                // value. A UnitSystemEnum member other than these two leaves DeviceConfigNew
                // unchanged.
                if (this.UnitSystem == UnitSystemEnum.Imperial)
                {
                    //英制单位
                    this.DeviceConfigNew.TemperatureUnits = TemperatureUnitEnum.F;
                    // Speed of sound and velocity share VelosityUnitEnum, so both get the same
                    // preset.
                    this.DeviceConfigNew.PressureUnits = PressureUnitEnum.psig;
                    this.DeviceConfigNew.SOSUnits = VelosityUnitEnum.fPers;
                    this.DeviceConfigNew.VelocityUnits = VelosityUnitEnum.fPers;
                    this.DeviceConfigNew.FlowUnits = FlowUnitEnum.cubicfeetperhour;
                    this.DeviceConfigNew.DensityUnits = DensityUnitEnum.kgPerm3;
                    // The Imperial branch also sets the energy, mass and calorific-value units,
                    // which SelectionChangedCommand leaves alone.
                    this.DeviceConfigNew.EnergyUnits = EnergyUnitEnum.Btu;
                    this.DeviceConfigNew.MassUnits = MassUnitEnum.lb;
                    this.DeviceConfigNew.CalorificValuesUnits = CalorificValuesUnitEnum.BtuPerm3;
                }
                else if (this.UnitSystem == UnitSystemEnum.Metric)
                {
                    //公制单位
                    this.DeviceConfigNew.TemperatureUnits = TemperatureUnitEnum.C;
                    // The Metric branch sets the same nine fields as the Imperial branch, so
                    // switching systems in either direction replaces all of them.
                    this.DeviceConfigNew.PressureUnits = PressureUnitEnum.kPa;
                    this.DeviceConfigNew.SOSUnits = VelosityUnitEnum.mPers;
                    this.DeviceConfigNew.VelocityUnits = VelosityUnitEnum.mPers;
                    this.DeviceConfigNew.FlowUnits = FlowUnitEnum.cubicmetersperhour;
                    this.DeviceConfigNew.DensityUnits = DensityUnitEnum.kgPerm3;
                    this.DeviceConfigNew.EnergyUnits = EnergyUnitEnum.MJ;
                    this.DeviceConfigNew.MassUnits = MassUnitEnum.kg;
                    this.DeviceConfigNew.CalorificValuesUnits = CalorificValuesUnitEnum.MJPerm3;
                }

                // The unit fields were changed on DeviceConfigNew itself rather than through this
                // view model's properties, so one notice for the whole object makes bindings that
                // run through it read the new units.
                OnPropertyChanged("DeviceConfigNew");
            }

            get
            {
                return this.unitSystem;
            }
        }

        /// <summary>
        /// Gets the unit system items.
        /// </summary>
        /// <value>
        /// The unit system items.
        /// </value>
        public Dictionary<UnitSystemEnum, string> UnitSystemItems
        {
            // The labels come from the resource strings rather than from GetEnumDescription, so
            // they follow the current resource language. A new dictionary is built on every read.
            get
            {
                Dictionary<UnitSystemEnum, string> items = new Dictionary<UnitSystemEnum, string>();
                foreach (var item in Enum.GetValues(typeof(UnitSystemEnum)))
                {
                    // Any member not matched by the switch is still added to the dictionary,
                    // keeping this initial text as its label.
                    string des = "";
                    switch ((UnitSystemEnum)item)
                    {
                        case UnitSystemEnum.Metric:
                            des = Resource.Strings.Txt_Function_Config_chooseUnit_UnitSystem_Metric;
                            break;
                        case UnitSystemEnum.Imperial:
                            des = Resource.Strings.Txt_Function_Config_chooseUnit_UnitSystem_Imperial;
                            break;
                    }

                    // Add throws if a key repeats. That would happen if UnitSystemEnum had two
                    // names with the same value, because Enum.GetValues would then return that
                    // value twice.
                    items.Add((UnitSystemEnum)item, des);
                }

                return items;
            }
        }
        #endregion
       
        #region FlowUnit
        /// <summary>
        /// Gets the flow unit items.
        /// </summary>
        /// <value>
        /// The flow unit items.
        /// </value>
        public Dictionary<FlowUnitEnum, string> FlowUnitItems
        {
            // Each access enumerates FlowUnitEnum and returns a fresh dictionary of each value and
            // its description. The other unit-item getters below follow the same pattern with
            // their own enums.
            get
            {
                Dictionary<FlowUnitEnum, string> items = new Dictionary<FlowUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(FlowUnitEnum)))
                {
                    items.Add((FlowUnitEnum)item, ((FlowUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }
        #endregion

        #region TimeUnit

        /// <summary>
        /// Gets the time unit items.
        /// </summary>
        /// <value>
        /// The time unit items.
        /// </value>
        public Dictionary<TimeUnitEnum, string> TimeUnitItems
        {
            // Like UnitSystemItems, the time labels come from resource strings, and any member
            // outside the four cases is added with its label left at the initial text.
            get
            {
                Dictionary<TimeUnitEnum, string> items = new Dictionary<TimeUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(TimeUnitEnum)))
                {
                    string des = "";
                    switch ((TimeUnitEnum)item)
                    {
                        case TimeUnitEnum.seconds:
                            des = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_seconds;
                            break;
                        case TimeUnitEnum.minutes:
                            des = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_minutes;
                            break;
                        case TimeUnitEnum.hours:
                            des = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_hours;
                            break;
                        case TimeUnitEnum.days:
                            des = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_days;
                            break;
                    }

                    // The labels shown here matter little on save, because VerifyIsChanged sets
                    // TimeUnits to hours no matter what was picked.
                    items.Add((TimeUnitEnum)item, des);
                }

                return items;
            }
        }
        #endregion

        #region PreassureUnit

        /// <summary>
        /// Gets the pressure unit items.
        /// </summary>
        /// <value>
        /// The pressure unit items.
        /// </value>
        public Dictionary<PressureUnitEnum, string> PressureUnitItems
        {
            get
            {
                Dictionary<PressureUnitEnum, string> items = new Dictionary<PressureUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(PressureUnitEnum)))
                {
                    items.Add((PressureUnitEnum)item, ((PressureUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }
        #endregion

        #region CalorificValuesUnit
        /// <summary>
        /// Gets the calorific values unit items.
        /// </summary>
        /// <value>
        /// The calorific values unit items.
        /// </value>
        public Dictionary<CalorificValuesUnitEnum, string> CalorificValuesUnitItems
        {
            get
            {
                Dictionary<CalorificValuesUnitEnum, string> items = new Dictionary<CalorificValuesUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(CalorificValuesUnitEnum)))
                {
                    items.Add((CalorificValuesUnitEnum)item, ((CalorificValuesUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }
        #endregion


        #region EnergyUnit
        /// <summary>
        /// Gets the energy unit enum items.
        /// </summary>
        /// <value>
        /// The energy unit enum items.
        /// </value>
        public Dictionary<EnergyUnitEnum, string> EnergyUnitEnumItems
        {
            get
            {
                Dictionary<EnergyUnitEnum, string> items = new Dictionary<EnergyUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(EnergyUnitEnum)))
                {
                    items.Add((EnergyUnitEnum)item, ((EnergyUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }
        #endregion

        #region MassUnit
        /// <summary>
        /// Gets the mass unit enum items.
        /// </summary>
        /// <value>
        /// The mass unit enum items.
        /// </value>
        public Dictionary<MassUnitEnum, string> MassUnitEnumItems
        {
            get
            {
                Dictionary<MassUnitEnum, string> items = new Dictionary<MassUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(MassUnitEnum)))
                {
                    items.Add((MassUnitEnum)item, ((MassUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }
        #endregion
        /// <summary>
        /// Gets the unit enum items.
        /// </summary>
        /// <value>
        /// The unit enum items.
        /// </value>
        public Dictionary<CalorificValuesUnitEnum, string> CalorificValuesUnitEnumItems
        {
            // This builds the same content as CalorificValuesUnitItems, so the two properties
            // return equal dictionaries.
            get
            {
                Dictionary<CalorificValuesUnitEnum, string> items = new Dictionary<CalorificValuesUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(CalorificValuesUnitEnum)))
                {
                    items.Add((CalorificValuesUnitEnum)item, ((CalorificValuesUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }

        /// <summary>
        /// 密度计单位
        /// </summary>
        /// <value>
        /// The density unit items.
        /// </value>
        public Dictionary<DensityUnitEnum, string> DensityUnitItems
        {
            get
            {
                Dictionary<DensityUnitEnum, string> items = new Dictionary<DensityUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DensityUnitEnum)))
                {
                    items.Add((DensityUnitEnum)item, ((DensityUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }


        /// <summary>
        /// 速度单位
        /// </summary>
        /// <value>
        /// The velosity unit items.
        /// </value>
        public Dictionary<VelosityUnitEnum, string> VelosityUnitItems
        {
            get
            {
                Dictionary<VelosityUnitEnum, string> items = new Dictionary<VelosityUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(VelosityUnitEnum)))
                {
                    items.Add((VelosityUnitEnum)item, ((VelosityUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }        

        /// <summary>
        /// Gets the temperature unit enum items.
        /// </summary>
        /// <value>
        /// The temperature unit enum items.
        /// </value>
        public Dictionary<TemperatureUnitEnum, string> TemperatureUnitEnumItems
        {
            get
            {
                Dictionary<TemperatureUnitEnum, string> items = new Dictionary<TemperatureUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(TemperatureUnitEnum)))
                {
                    items.Add((TemperatureUnitEnum)item, ((TemperatureUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }        

        /// <summary>
        /// 长度单位
        /// </summary>
        /// <value>
        /// The length unit enum enum items.
        /// </value>
        public Dictionary<LengthUnitEnum, string> LengthUnitEnumEnumItems
        {
            get
            {
                Dictionary<LengthUnitEnum, string> items = new Dictionary<LengthUnitEnum, string>();
                foreach (var item in Enum.GetValues(typeof(LengthUnitEnum)))
                {
                    items.Add((LengthUnitEnum)item, ((LengthUnitEnum)item).GetEnumDescription());
                }

                return items;
            }
        }        

        /// <summary>
        /// Gets the selection changed command.
        /// </summary>
        /// <value>
        /// The selection changed command.
        /// </value>
        public ICommand SelectionChangedCommand
        {
            // The command can always run, and it re-applies the current UnitSystem's presets. It
            // covers only six fields: temperature, pressure, speed of sound, velocity, flow and
            // density. Energy, mass and calorific-value units keep their current values.
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // This uses the stored UnitSystem, not the command parameter, so the
                        // selection must already have been written to UnitSystem when the command
                        // runs.
                        if (this.UnitSystem == UnitSystemEnum.Imperial)
                        {
                            //英制单位
                            this.DeviceConfigNew.TemperatureUnits = TemperatureUnitEnum.F;
                            this.DeviceConfigNew.PressureUnits = PressureUnitEnum.psig;
                            this.DeviceConfigNew.SOSUnits = VelosityUnitEnum.fPers;
                            this.DeviceConfigNew.VelocityUnits = VelosityUnitEnum.fPers;
                            this.DeviceConfigNew.FlowUnits = FlowUnitEnum.cubicfeetperhour;
                            // Density stays at kgPerm3 in both branches, as it does in the
                            // UnitSystem setter.
                            this.DeviceConfigNew.DensityUnits = DensityUnitEnum.kgPerm3;
                        }
                        else if (this.UnitSystem == UnitSystemEnum.Metric)
                        {
                            //公制单位
                            this.DeviceConfigNew.TemperatureUnits = TemperatureUnitEnum.C;
                            this.DeviceConfigNew.PressureUnits = PressureUnitEnum.kPa;
                            this.DeviceConfigNew.SOSUnits = VelosityUnitEnum.mPers;
                            this.DeviceConfigNew.VelocityUnits = VelosityUnitEnum.mPers;
                            this.DeviceConfigNew.FlowUnits = FlowUnitEnum.cubicmetersperhour;
                            this.DeviceConfigNew.DensityUnits = DensityUnitEnum.kgPerm3;
                        }

                        // The fields were set directly on DeviceConfigNew, so one notice for the
                        // whole object refreshes every binding that runs through it.
                        this.OnPropertyChanged("DeviceConfigNew");
                    },
                };
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// 保存
        /// </summary>
        protected override void Save()
        {
            // Saving adds nothing here; the base class does the whole save, working from ParamList
            // and DeviceConfigNew.
            base.Save();
        }


        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override bool VerifyIsChanged()
        {
            // The speed-of-sound unit is copied from the velocity unit instead of being picked on
            // its own. For example, choosing velocity fPers also makes SOSUnits fPers.
            this.DeviceConfigNew.SOSUnits = this.DeviceConfigNew.VelocityUnits;
            // The time unit is fixed to hours whatever was picked in TimeUnitItems.
            this.DeviceConfigNew.TimeUnits = TimeUnitEnum.hours;
            // Both assignments above happen before the base check runs, so that check and any save
            // that follows see these forced values, not what the screen showed.
            return base.VerifyIsChanged();
        }
        #endregion
    }
}
