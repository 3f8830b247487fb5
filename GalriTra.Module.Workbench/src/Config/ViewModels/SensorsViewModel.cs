/*
 * Supplies the option lists for a configuration page and builds on the shared
 * ModuleConfigBaseViewModel behaviour. The constructor fills the inherited ParamList with a fixed
 * set of parameter names. Everything else is read-only properties that map each member of an enum
 * to display text, with the enum member as key and the text as value. Unit lists show the
 * EnumHelper.GetEnumDescription text as it is, and time units map four named members to resource
 * strings. The source, sensor-type, algorithm and base-temperature lists use the description as a
 * key for Resource.Strings.GetString. The getters share no state.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Text;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    /// <summary>
    /// NonShared creation together with Export gives each importer its own instance, so ParamList
    /// and these lists are not shared between views.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class SensorsViewModel : ModuleConfigBaseViewModel, IDataErrorInfo
    {
        public SensorsViewModel()
        {
            // The entries are plain strings with no compile-time link to any property, so renaming
            // a property or parameter does not update this list.
            ParamList = new List<string> { "MBTempSource" ,"ProcessTempSource" ,"MBDefTemperature" ,                 
                     "CalorificValuesInputSource", "FluidDefTemperature", "MBInputTempMax" ,"MBInputTempMin" ,"InputTempMax" ,"InputTempMin" ,"RTDCalRefLow","RTDCalLow" ,"RTDCalRefHigh" ,"RTDCalHigh",                 
                     "PressureSource" ,"PressureDefault" ,"DensitySource" ,                 
                     "InputPressMax","InputPressMin" ,"DensitySource" ,"ViscositySource","ViscosityInputSourceUnits", "CalorificValuesDefault" ,"ViscosityDefault", "InputViscosityMin",  "InputViscosityMax", "InputCalorificValuesMin" ,"InputCalorificValuesMax" ,                 
                     "TemperatureInputSourceUnits", "PressureInputSourceUnits" ,"CalorificValuesInputSourceUnits" ,"DensityInputSourceUnits" ,"DensityDefault" ,                 
                     "InputDensityMin", "InputDensityMax" ,"AgaSosSource" ,"AgaSosInputSourceUnits" ,"AgaSosDefault" ,                 
                     "MeterVsAgaSosDiff" ,"PressSensorType" ,"DensitySensorType",  
                     "StandardAlgorithm" ,"ContractHour" ,"AtmosphericPress" ,"BaseAirDensity" ,"BaseTemperture" ,"BasePressure" ,"GrossHeating"
            };
        }

        /// <summary>
        /// Each getter builds a new dictionary on every read by walking Enum.GetValues, which
        /// yields members sorted by value, so a binding gets a fresh instance in that order. If two
        /// enum names share one value, GetValues yields it twice and Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        public Dictionary<FlowUnitEnum, String> FlowUnitItems { get { var unitItems = new Dictionary<FlowUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(FlowUnitEnum))) { unitItems.Add((FlowUnitEnum)m, EnumHelper.GetEnumDescription((FlowUnitEnum)m)); } return unitItems; } }
        /// <summary>
        /// Unlike the other unit lists, time units take their text from resource strings picked by
        /// the switch. For example, TimeUnitEnum.minutes maps to the minutes resource string. Any
        /// member other than seconds, minutes, hours or days keeps the empty text instead of a
        /// description.
        /// </summary>
        public Dictionary<TimeUnitEnum, String> TimeUnitItems { get { var unitItems = new Dictionary<TimeUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(TimeUnitEnum))) { var mm = ""; switch ((TimeUnitEnum)m) { case TimeUnitEnum.seconds: mm = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_seconds; break; case TimeUnitEnum.minutes: mm = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_minutes; break; case TimeUnitEnum.hours: mm = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_hours; break; case TimeUnitEnum.days: mm = Resource.Strings.Txt_Function_Config_chooseUnit_TimeUnit_items_days; break; } unitItems.Add((TimeUnitEnum)m, mm); } return unitItems; } }
        public Dictionary<PressureUnitEnum, String> PressureUnitItems { get { var unitItems = new Dictionary<PressureUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(PressureUnitEnum))) { unitItems.Add((PressureUnitEnum)m, EnumHelper.GetEnumDescription((PressureUnitEnum)m)); } return unitItems; } }
        public Dictionary<DensityUnitEnum, String> DensityUnitItems { get { var unitItems = new Dictionary<DensityUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(DensityUnitEnum))) { unitItems.Add((DensityUnitEnum)m, EnumHelper.GetEnumDescription((DensityUnitEnum)m)); } return unitItems; } }
        public Dictionary<CalorificValuesUnitEnum, String> CalorificValuesUnitItems { get { var unitItems = new Dictionary<CalorificValuesUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(CalorificValuesUnitEnum))) { unitItems.Add((CalorificValuesUnitEnum)m, EnumHelper.GetEnumDescription((CalorificValuesUnitEnum)m)); } return unitItems; } }
        public Dictionary<VelosityUnitEnum, String> VelosityUnitItems { get { var unitItems = new Dictionary<VelosityUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(VelosityUnitEnum))) { unitItems.Add((VelosityUnitEnum)m, EnumHelper.GetEnumDescription((VelosityUnitEnum)m)); } return unitItems; } }
        public Dictionary<ViscosityUnitEnum, String> ViscosityUnitItems { get { var unitItems = new Dictionary<ViscosityUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(ViscosityUnitEnum))) { unitItems.Add((ViscosityUnitEnum)m, EnumHelper.GetEnumDescription((ViscosityUnitEnum)m)); } return unitItems; } }
        public Dictionary<TemperatureUnitEnum, String> TemperatureUnitEnumItems { get { var unitItems = new Dictionary<TemperatureUnitEnum, String>(); foreach (var m in Enum.GetValues(typeof(TemperatureUnitEnum))) { unitItems.Add((TemperatureUnitEnum)m, EnumHelper.GetEnumDescription((TemperatureUnitEnum)m)); } return unitItems; } }
        /// <summary>
        /// This list adds a step to the unit pattern: the enum description is passed as a key to
        /// Resource.Strings.GetString. Each description must therefore name a resource entry for
        /// its text to be localized.
        /// </summary>
        public Dictionary<TemperatureSourceEnum, String> TemperatureSourceItems { get 
            { var unitItems = new Dictionary<TemperatureSourceEnum, String>(); 
            foreach (var m in Enum.GetValues(typeof(TemperatureSourceEnum))) 
                {
                    unitItems.Add((TemperatureSourceEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((TemperatureSourceEnum)m))); 
                } 
            return unitItems; 
            } 
        }
        /// <summary>
        /// This list builds the pressure source choices the same way as TemperatureSourceItems and
        /// rebuilds them on every read.
        /// </summary>
        public Dictionary<PressureSourceEnum, String> PressureSourceItems
        {
            get
            {
                var unitItems = new Dictionary<PressureSourceEnum, String>();
                foreach (var m in Enum.GetValues(typeof(PressureSourceEnum)))
                {
                    unitItems.Add((PressureSourceEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((PressureSourceEnum)m)));
                }
                return unitItems;
            }
        }
        /// <summary>
        /// Density source choices use the same lookup, with localized text keyed by each member's
        /// description.
        /// </summary>
        public Dictionary<DensitySourceEnum, String> DensitySourceItems
        {
            get
            {
                var unitItems = new Dictionary<DensitySourceEnum, String>();
                foreach (var m in Enum.GetValues(typeof(DensitySourceEnum)))
                {
                    unitItems.Add((DensitySourceEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((DensitySourceEnum)m)));
                }
                return unitItems;
            }
        }
        /// <summary>
        /// No member is filtered out, so adding a member to CalorificValuesSourceEnum adds an
        /// option here, and that option needs a matching resource entry.
        /// </summary>
        public Dictionary<CalorificValuesSourceEnum, String> CalorificValuesSourceItems
        {
            get
            {
                var unitItems = new Dictionary<CalorificValuesSourceEnum, String>();
                foreach (var m in Enum.GetValues(typeof(CalorificValuesSourceEnum)))
                {
                    unitItems.Add((CalorificValuesSourceEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((CalorificValuesSourceEnum)m)));
                }
                return unitItems;
            }
        }
        /// <summary>
        /// Density sensor types use the description-as-resource-key lookup, so a new
        /// DensitySensorTypeEnum member also needs its resource entry.
        /// </summary>
        public Dictionary<DensitySensorTypeEnum, String> DensitySensorTypeItems
        {
            get
            {
                var unitItems = new Dictionary<DensitySensorTypeEnum, String>();
                foreach (var m in Enum.GetValues(typeof(DensitySensorTypeEnum)))
                {
                    unitItems.Add((DensitySensorTypeEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((DensitySensorTypeEnum)m)));
                }
                return unitItems;
            }
        }
        /// <summary>
        /// Pressure sensor types are built with the same lookup as the density sensor types above.
        /// </summary>
        public Dictionary<PressureSensorTypeEnum, String> PressureSensorTypeItems
        {
            get
            {
                var unitItems = new Dictionary<PressureSensorTypeEnum, String>();
                foreach (var m in Enum.GetValues(typeof(PressureSensorTypeEnum)))
                {
                    unitItems.Add((PressureSensorTypeEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((PressureSensorTypeEnum)m)));
                }
                return unitItems;
            }
        }

        /// <summary>
        /// AGA source choices keep the enum member as the key and the localized text as the value
        /// only, so a selection maps back to the member, not to the text.
        /// </summary>
        public Dictionary<AGASourceEnum, String> AGASourceItems
        {
            get
            {
                var unitItems = new Dictionary<AGASourceEnum, String>();
                foreach (var m in Enum.GetValues(typeof(AGASourceEnum)))
                {
                    unitItems.Add((AGASourceEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((AGASourceEnum)m)));
                }
                return unitItems;
            }
        }
        /// <summary>
        /// The order of the standard algorithm choices follows the enum's underlying values, not
        /// the translated text.
        /// </summary>
        public Dictionary<StandardAlgorithmEnum, String> StandardAlgorithmItems
        {
            get
            {
                var unitItems = new Dictionary<StandardAlgorithmEnum, String>();
                foreach (var m in Enum.GetValues(typeof(StandardAlgorithmEnum)))
                {
                    unitItems.Add((StandardAlgorithmEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((StandardAlgorithmEnum)m)));
                }
                return unitItems;
            }
        }
        /// <summary>
        /// Base temperature choices, like every list above, cost one dictionary per read and throw
        /// if two names share an underlying value.
        /// </summary>
        public Dictionary<BaseTempertureEnum, String> BaseTempertureItems
        {
            get
            {
                var unitItems = new Dictionary<BaseTempertureEnum, String>();
                foreach (var m in Enum.GetValues(typeof(BaseTempertureEnum)))
                {
                    unitItems.Add((BaseTempertureEnum)m, Resource.Strings.GetString(EnumHelper.GetEnumDescription((BaseTempertureEnum)m)));
                }
                return unitItems;
            }
        }
    }
}
