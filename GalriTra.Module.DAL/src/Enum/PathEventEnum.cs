/*
 * Flags enum of nine path events on bits 1 through 256, combined with bitwise OR and each tagged
 * with a txt_Function_Log_Alarm_PathState key. Unlike the Mask enums, it has no type-level
 * Description.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    [Flags]
    public enum PathEventEnum
    {
        [Description("txt_Function_Log_Alarm_PathState_Items_NoSignalUp")]
        NoSignalUp = 1,
        [Description("txt_Function_Log_Alarm_PathState_Items_NoSignalDown")]
        NoSignalDown = 2,
        [Description("txt_Function_Log_Alarm_PathState_Items_LowSNRUp")]
        LowSNRUp = 4,
        [Description("txt_Function_Log_Alarm_PathState_Items_LowSNRDown")]
        LowSNRDown = 8,
        [Description("txt_Function_Log_Alarm_PathState_Items_CorrTest")]
        CorrTest = 16,
        [Description("txt_Function_Log_Alarm_PathState_Items_DevTimingUp")]
        DevTimingUp = 32,
        [Description("txt_Function_Log_Alarm_PathState_Items_DevTimingDown")]
        DevTimingDown = 64,
        [Description("txt_Function_Log_Alarm_PathState_Items_TimingLimit")]
        TimimgLimit = 128,
        /// <summary>
        /// Top bit; all nine events together give 511. For instance, NoSignalUp | LowSNRDown is 1 +
        /// 8 = 9.
        /// </summary>
        [Description("txt_Function_Log_Alarm_PathState_Items_DeltaDev")]
        DeltaDev = 256
    }
}
