/*
 * Holds the display units chosen for temperature, flow, velocity, pressure and density as bindable
 * properties, each set through ViewModelBase.SetProperty and starting from a metric default. The
 * volume unit is not stored: it is derived from the selected flow unit each time it is read.
 */
using System;
using GalriTra.Module.DAL.Enum;
using TemperatureUnitEnum = GalriTra.Module.DAL.Enum.TemperatureUnitEnum;
using Newtonsoft.Json;
using GalriTra.Base.ViewModel;
using Resource = GalriTra.Resource;

namespace GalriTra.Module.DAL.Model
{
    public class UnitSettingModel : ViewModelBase
    {
        /// <summary>
        /// Defaults are Celsius here, cubic meters per hour for flow, mPers for velocity, kPa for
        /// pressure and kgPerm3 for density. They hold until a setter replaces them.
        /// </summary>
        private TemperatureUnitEnum temperatureUnit = TemperatureUnitEnum.C;
        public TemperatureUnitEnum TemperatureUnit
        {
            get { return temperatureUnit; }
            set { SetProperty(ref temperatureUnit, value); }
        }

        private FlowUnitEnum flowUnit = FlowUnitEnum.cubicmetersperhour;
        public FlowUnitEnum FlowUnit
        {
            get { return flowUnit; }
            set { SetProperty(ref flowUnit, value); }
        }

        /// <summary>
        /// Has no backing field or setter and follows flowUnit on every read. cubicmetersperhour
        /// gives cubicmeter, and every other flow unit gives cubicfeet, so it changes only through
        /// FlowUnit.
        /// </summary>
        public VolumeUnitEnum VolumeUnit
        {
            get
            {
                VolumeUnitEnum volumeUnit = VolumeUnitEnum.cubicmeter;
                if (flowUnit == FlowUnitEnum.cubicmetersperhour)
                {
                    volumeUnit = VolumeUnitEnum.cubicmeter;
                }
                else
                {
                    volumeUnit = VolumeUnitEnum.cubicfeet;
                }
                return volumeUnit;
            }
        }

        private VelosityUnitEnum velosityUnit = VelosityUnitEnum.mPers;
        public VelosityUnitEnum VelosityUnit
        {
            get { return velosityUnit; }
            set { SetProperty(ref velosityUnit, value); }
        }

        private PressureUnitEnum pressureUnit = PressureUnitEnum.kPa;
        public PressureUnitEnum PressureUnit
        {
            get { return pressureUnit; }
            set { SetProperty(ref pressureUnit, value); }
        }

        private DensityUnitEnum densityUnit = DensityUnitEnum.kgPerm3;
        public DensityUnitEnum DensityUnit
        {
            get { return densityUnit; }
            set { SetProperty(ref densityUnit, value); }
        }


    }
}
