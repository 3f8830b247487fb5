/*
 * Flags enum of twenty-eight meter-level alarm conditions occupying every bit from 0x1 to
 * 0x8000000 without gaps, combined with bitwise OR into one mask. The enum's Description names the
 * mask MeterMask, and each member's Description holds a txt_ text key. No member is zero, so 0
 * stands for an empty mask.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum.Mask
{
    [Description("MeterMask")]
    [Flags]
    public enum MeterMaskEnum
    {
        /// <summary>
        /// Anyalarm is a single bit of its own, not the union of the other members, so setting it
        /// leaves every other bit clear.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_Anyalarm")]
        Anyalarm = 0x1,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_MeterPathFailure")]
        MeterPathFailure = 0x2,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_MeterSOSvsAGASOS")]
        MeterVOSvsAGAVOS = 0x4,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_SwirlHigh")]
        SwirlHigh = 0x8,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_SwirlLow")]
        Low = 0x10,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_FlatnessHigh")]
        FlatnessPFHigh = 0x20,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_FlatnessLow")]
        FlatnessPFLow = 0x40,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_AsymmetryHigh")]
        AsymmetryHigh = 0x80,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_AsymmetryLow")]
        AsymmetryLow = 0x100,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_PlaneBalanceHigh")]
        PlaneBalanceHigh = 0x200,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_PlaneBalanceLow")]
        PlaneBalanceLow = 0x400,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_PathLowPctGood")]
        PathLowPctGood = 0x800,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_Calculationerror")]
        Calculationerror = 0x1000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_SOSpathDifference")]
        VOSpathDifference = 0x2000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_Gaintoohigh")]
        Gaintoohigh = 0x4000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_GainSplit")]
        GainSplit = 0x8000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_PathSettling")]
        PathSettling = 0x10000,
        /// <summary>
        /// For example, MCUAlarm | APUAlarm gives 0x20000 | 0x40000 = 0x60000 (393216).
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_MCUAlarm")]
        MCUAlarm = 0x20000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_APUAlarm")]
        APUAlarm = 0x40000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_CommAlarm")]
        CommAlarm = 0x80000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_WifiAlarm")]
        WifiAlarm = 0x100000,
        /// <summary>
        /// The four analog bits run consecutively from 0x200000 to 0x1000000, so AnalogInput1 |
        /// AnalogOutput2 is 0x1200000.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_AnalogInput1")]
        AnalogInput1 = 0x200000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_AnalogInput2")]
        AnalogInput2 = 0x400000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_AnalogOutput1")]
        AnalogOutput1 = 0x800000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_AnalogOutput2")]
        AnalogOutput2 = 0x1000000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_RTD")]
        RTD = 0x2000000,
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_FPGAAlarm")]
        FPGAAlarm = 0x4000000,
        /// <summary>
        /// Bit 27 is the highest bit used. The full mask is 0xFFFFFFF (268435455), well inside the
        /// 32-bit int range, which leaves bits 28 to 31 unused.
        /// </summary>
        [Description("txt_Function_Config_AlarmMask_MeterMask_Items_APUNoPresent")]
        APUNoPresent = 0x8000000
    }
}
