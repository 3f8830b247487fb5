/*
 * Flags enum of four Wi-Fi conditions on bits 0x1 to 0x8, named WifiMask by its Description. For
 * example, Restart | Upgrading gives 0x6, and 0 means none is set.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("WifiMask")]
    [Flags]
    public enum WifiMaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_WifiMask_Items_ProbeModuleFailure")]
        ProbeModuleFailure = 0x1,
        [Description("txt_Function_Config_AlarmMask_WifiMask_Items_Restart")]
        Restart = 0x2,
        [Description("txt_Function_Config_AlarmMask_WifiMask_Items_Upgrading")]
        Upgrading = 0x4,
        [Description("txt_Function_Config_AlarmMask_WifiMask_Items_ServerStartFailed")]
        ServerStartFailed = 0x8
    }
}
