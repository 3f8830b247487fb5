/*
 * Flags enum of ten single-bit APU alarm conditions, 0x1 through 0x200, which combine with bitwise
 * OR into one mask value. The enum's own Description holds the mask name, and each member's
 * Description holds a txt_ text key.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    /// <summary>
    /// No member is zero, so an empty mask is the value 0 and formats as "0" rather than as a name.
    /// </summary>
    [Description("APUMask")]
    [Flags]
    public enum APUMaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_MemoryFailure")]
        MemoryFailure = 0x1,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_ConfigurationFailure")]
        ConfigurationFailure = 0x2,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_ProgramFailure")]
        ProgramFailure = 0x4,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_Watchdog")]
        Watchdog = 0x8,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_PowerReset")]
        PowerReset = 0x10,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_CommunicationsMCUFailure")]
        CommunicationsMCUFailure = 0x20,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_AccuracyClockFailure")]
        AccuracyClockFailure = 0x40,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_FPGAComms")]
        FPGAComms = 0x80,
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_DataProcessingConfigError")]
        DataProcessingConfigError = 0x100,
        /// <summary>
        /// Highest bit; all ten members together make 0x3FF (1023), and a mask with any higher bit
        /// set formats as a plain number.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_APUMask_Items_FPGANoResponseError")]
        FPGANoResponseError = 0x200
    }
}
