/*
 * Flags enum of six single-bit path-state conditions from 0x1 to 0x20, named PathStateMask by its
 * Description and tagged with txt_Function_Log_Alarm keys. All six together give 0x3F (63), and 0
 * means no condition is set.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("PathStateMask")]
    [Flags]
    public enum PathStateEnum
    {
        [Description("txt_Function_Log_Alarm_PathState_Items_LowPercentGood")]
        LowPercentGood = 0x1,
        [Description("txt_Function_Log_Alarm_PathState_Items_Calculationerror")]
        Calculationerror = 0x2,
        [Description("txt_Function_Log_Alarm_PathState_Items_SOSError")]
        SOSError = 0x4,
        [Description("txt_Function_Log_Alarm_PathState_Items_GainHigh")]
        GainHigh = 0x8,
        [Description("txt_Function_Log_Alarm_PathState_Items_GainSplit")]
        GainSplit = 0x10,
        [Description("txt_Function_Log_Alarm_PathState_Items_PathSettling")]
        PathSettling = 0x20
    }
}
