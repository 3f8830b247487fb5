/*
 * Flags enum of nineteen single-bit MCU alarm conditions from 0x1 to 0x100000, combined with
 * bitwise OR into one mask. The enum's Description names the mask MCUMask, and each member's
 * Description holds a txt_ text key. No member is zero, so 0 is the empty mask.
 */
using System;

using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("MCUMask")]
    [Flags]
    public enum MCUMaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_MemoryFailure")]
        MemoryFailure = 0x1,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_ConfigurationFailure")]
        ConfigurationFailure = 0x2,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_ProgramFailure")]
        ProgramFailure = 0x4,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_Watchdog")]
        Watchdog = 0x8,
        /// <summary>
        /// Bit 0x10 has no member, so the values jump from 0x8 to 0x20. A mask with 0x10 set cannot
        /// be fully named, so it formats as a plain number instead of member names.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_RealTimeClockFailure")]
        RealTimeClockFailur = 0x20,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_eMMCFailure")]
        eMMCFailure = 0x40,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_CommunicationsAPUFailure")]
        CommunicationsAPUFailure = 0x80,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_TouchButtonNoPresent")]
        CommunicationsBluetoothFailure = 0x100,
        /// <summary>
        /// Bit 0x200 is also left without a member; the values jump here from 0x100 to 0x400.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_EthernetFailureComms")]
        EthernetFailureComms = 0x400,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_HARTcomms")]
        HARTcomms = 0x800,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_ExternalRTCFailure")]
        ExternalRTCFailure = 0x1000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_ProcessTemperatureObtainFailure")]
        ProcessTemperatureObtainFailure = 0x2000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_MeterBodyTemperatureObtainFailure")]
        MeterBodyTemperatureObtain = 0x4000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_PressureObtainFailure")]
        PressureObtainFailure = 0x8000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_DensityObtainFailure")]
        DensityObtainFailure = 0x10000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_ViscosityObtainFailure")]
        ViscosityObtainFailure = 0x20000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_AGASOSObtainFailure")]
        AGASOSObtainFailure = 0x40000,
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_CalorificValueFailure")]
        CalorificValueObtainFailure = 0x80000,
        /// <summary>
        /// Highest bit. All nineteen members ORed give 0x1FFDEF, which is 0x1FFFFF less the unused
        /// 0x10 and 0x200.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MCUMask_Items_ZfactorCalculationErrorFailure")]
        ZFactorCalculationError = 0x100000
    }
}
