/*
 * Flags enum of seven single-bit cloud-communication alarm conditions from 0x1 to 0x40, combined
 * with bitwise OR. The enum's Description names the mask, and each member's Description is a txt_
 * text key.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("CloudMask")]
    [Flags]
    public enum CloudComMaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_Reset")]
        Reset = 0x1,
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_NetworkFailure")]
        NetworkFailure = 0x2,
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_ServerConnectionFailure")]
        ServerConnectionFailure = 0x4,
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_DataSendToCloudFailure")]
        DataSendToCloudFailure = 0x8,
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_HardError")]
        HardError = 0x10,
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_DataSendFailure")]
        DataSendFailure = 0x20,
        /// <summary>
        /// Top bit; all seven members together give 0x7F (127).
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_CloudComMask_Items_ModuleFailure")]
        ModuleFailure=0x40
    }
}
