/*
 * Holds a device's configuration as a plain property bag with no logic of its own. It covers cloud
 * connection settings, string arrays for network addresses, int arrays for three serial ports,
 * mask enums, source and sensor-type selections, the standard algorithm, and the unit chosen for
 * each measured quantity. Nothing validates the values, so callers must check ranges and array
 * lengths themselves.
 */
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Enum.Mask;

namespace GalriTra.Module.DAL.JsonObject
{
    public class DeviceConfigData
    {
        public string CloudIP { get; set; }
        public string CloudPubTopic { get; set; }
        public string CloudSubTopicc { get; set; }
        public int CloudMSGPeriod { get; set; }
        /// <summary>
        /// None of the array properties has an initializer, so each stays null until it is assigned
        /// or filled by deserialization, and code that indexes into them must handle null.
        /// </summary>
        public string[] IP { get; set; }
        public string[] NetMask { get; set; }
        public string[] DefaultGateway { get; set; }
        public string[] DNSServer1 { get; set; }
        public string[] DNSServer2 { get; set; }
        public int[] Serial1 { get; set; }
        public int[] Serial2 { get; set; }
        public int[] Serial3 { get; set; }
        /// <summary>
        /// None of the enum properties has a converter attribute, so their JSON form, number or
        /// name, depends on the serializer settings used. Unset ints and enums stay at their zero
        /// value.
        /// </summary>
        public MCUMaskEnum MeterMask { get; set; }
        public MCUMaskEnum MCUMask { get; set; }
        public APUMaskEnum APUMask { get; set; }
        public FPGAMaskEnum FPGAMask { get; set; }
        public CloudComMaskEnum CloudMask { get; set; }
        public Input1MaskEnum[] InputMask { get; set; }
        public Output1MaskEnum[] OutputMask { get; set; }
        public RTDInputMaskEnum RTDInputMask { get; set; }
        public TemperatureSourceEnum MBTempSource { get; set; }
        public TemperatureSourceEnum ProcessTempSource { get; set; }
        public PressureSourceEnum PressureSource { get; set; }
        public DensitySourceEnum DensitySource { get; set; }
        public DensitySourceEnum ViscositySource { get; set; }
        public CalorificValuesSourceEnum CalorificValuesSource { get; set; }
        public DensitySourceEnum AgaSosSource { get; set; }
        public PressureSensorTypeEnum PressSensorType { get; set; }
        public DensitySensorTypeEnum DensitySensorType { get; set; }
        public StandardAlgorithmEnum StandardAlgorithm { get; set; }
        public UnitSystemEnum FlowUnits { get; set; }
        public TimeUnitEnum TimeUnits { get; set; }
        public TemperatureUnitEnum TemperatureUnits { get; set; }
        public PressureUnitEnum PressureUnits { get; set; }
        public DensityUnitEnum DensityUnits { get; set; }
        public VelosityUnitEnum SOSUnits { get; set; }
        public VelosityUnitEnum VelocityUnits { get; set; }
        public EnergyUnitEnum EnergyUnits { get; set; }
        public MassUnitEnum MassUnits { get; set; }
        public CalorificValuesUnitEnum CalorificValuesUnits { get; set; }
    }
}
