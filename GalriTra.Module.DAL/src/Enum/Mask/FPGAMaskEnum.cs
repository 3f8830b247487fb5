/*
 * Flags enum of seven single-bit FPGA alarm conditions from 0x1 to 0x40, combined with bitwise OR
 * into one mask named FPGAMask by the type's Description.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("FPGAMask")]
    [Flags]
    public enum FPGAMaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_MemoryFailure")]
        MemoryFailure = 0x1,
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_ConfigurationFailure")]
        ConfigurationFailure = 0x2,
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_SRAMCRCFailure")]
        SRAMCRCFailure = 0x4,
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_WatchdogReset")]
        WatchdogReset = 0x8,
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_PowerUp")]
        PowerUp = 0x10,
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_ClockIntegrityFailure")]
        ClockIntegrityFailure = 0x20,
        /// <summary>
        /// With every member set the mask is 0x7F (127); a mask of 0 means no condition is set and
        /// has no named member.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_FPGAMask_Items_APUCommCRCFailure")]
        APUCommCRCFailure = 0x40
    }
}
