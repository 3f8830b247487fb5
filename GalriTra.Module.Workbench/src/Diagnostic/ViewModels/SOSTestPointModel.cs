using GalriTra.Module.DAL.Enum;
using System;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// One comparison of the SOS calculator: the meter's measured speed of sound against the one
    /// AGA 10 gives for the entered gas at the pressure and temperature of the test point. Speeds
    /// of sound, the deviation and the limit are in m/s.
    /// </summary>
    public class SOSTestPointModel
    {
        public TestPointEnum TestPoint { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// The pressure and temperature the gas was calculated at, in the units of the composition.
        /// </summary>
        public double Pressure { get; set; }

        public double Temperature { get; set; }

        /// <summary>
        /// The meter's SOS (LiveDataModel.MeterSOS).
        /// </summary>
        public double MeasuredSOS { get; set; }

        /// <summary>
        /// The AGA 10 SOS (CalculationResultModel.DSOS).
        /// </summary>
        public double CalculatedSOS { get; set; }

        /// <summary>
        /// The allowed deviation: the meter's own limit between its SOS and the AGA SOS
        /// (DeviceConfigModel.MeterVsAgaSosDiff, 0-500 m/s), the one behind its "Meter SOS vs AGA
        /// SOS" alarm.
        /// </summary>
        public double Limit { get; set; }

        public double Deviation => MeasuredSOS - CalculatedSOS;

        public double DeviationPercent => CalculatedSOS == 0 ? 0 : Deviation / CalculatedSOS * 100;

        /// <summary>
        /// The test point passes when the measured SOS lies within the limit of the calculated one,
        /// the limit itself included.
        /// </summary>
        public bool IsOK => Math.Abs(Deviation) <= Limit;
    }
}
