/*
 * History query granularity; implicit values Minute 0, Hour 1, Day 2, so inserting or reordering
 * members renumbers them.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 历史数据查询类型
    /// </summary>
    public enum HistoricalQueryTypeEnum
    {
        [Description("txt_Function_Diagnostic_HistoricalData_Minute")]
        Minute,
        [Description("txt_Function_Diagnostic_HistoricalData_Hour")]
        Hour,
        [Description("txt_Function_Diagnostic_HistoricalData_Day")]
        Day
    }
}
