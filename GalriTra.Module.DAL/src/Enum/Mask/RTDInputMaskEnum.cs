/*
 * Flags enum of four RTD input conditions on bits 0x1 to 0x8, combined by OR and named
 * RTDInputMask. For example, RTDOpen | RTDtoohigh is 0x5, and all four give 0xF.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("RTDInputMask")]
    [Flags]
    public enum RTDInputMaskEnum
    {
        [Description("txt_Function_Config_AlarmMask_RTDInputMask_Items_RTDOpen")]
        RTDOpen = 0x1,
        [Description("txt_Function_Config_AlarmMask_RTDInputMask_Items_RTDtoolow")]
        RTDtoolow = 0x2,
        [Description("txt_Function_Config_AlarmMask_RTDInputMask_Items_RTDtoohigh")]
        RTDtoohigh = 0x4,
        [Description("txt_Function_Config_AlarmMask_InputMask_Items_Uncalibrated")]
        Uncalibrated = 0x8
    }
}
