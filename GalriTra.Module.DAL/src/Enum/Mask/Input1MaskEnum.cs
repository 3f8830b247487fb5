/*
 * Flags enum of five single-bit conditions, 0x1 to 0x10, with the same values and text keys as the
 * Input2, Output1 and Output2 masks. For example, Alarmtoolow | Alarmtoohigh is 0x2 | 0x8 = 0xA.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("Input1Mask")]
    [Flags]
    public enum Input1MaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_Items_Rejecttoolow")]
        Rejecttoolow = 0x1,
        [Description("txt_Function_Config_AlarmMask_Items_Alarmtoolow")]
        Alarmtoolow = 0x2,
        [Description("txt_Function_Config_AlarmMask_Items_Rejecttoohigh")]
        Rejecttoohigh = 0x4,
        [Description("txt_Function_Config_AlarmMask_Items_Alarmtoohigh")]
        Alarmtoohigh = 0x8,
        [Description("txt_Function_Config_AlarmMask_Items_InOverride")]
        InOverrid = 0x10
    }
}
