/*
 * Same five bits and text keys as Input1MaskEnum, under the mask name Input2Mask. Members combine
 * by OR, so Rejecttoolow | InOverrid gives 0x11, and all five give 0x1F.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("Input2Mask")]
    [Flags]
    public enum Input2MaskEnum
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
