using System.ComponentModel;

namespace GalriTra.Module.Workbench.Chart.Models
{
    /// <summary>
    /// Values are numbered implicitly in declaration order, so inserting a member shifts every
    /// later value. The ratio view model handles SwirlFlatnessRatio and PBAsymmetryRatio; the
    /// profile view model handles VelocityProfile, VnormProfile and StdDevPercentProfile.
    /// </summary>
    public enum ChartsEnum
    {
        /// <summary>
        /// Value 0, and so the default of an unset field.
        /// </summary>
        None,
        /// <summary>
        /// 历史配置参数列表
        /// </summary>
        HistoryConfigParameterList,
        /// <summary>
        /// 测量数据汇总
        /// </summary>
        LiveDataSummary,
        /// <summary>
        /// 路径状况，正常、警告、错误
        /// </summary>
        PathState,
        /// <summary>
        /// 路径事件，正常表示成功 失败表示失败次数
        /// </summary>
        PathEvent,
        /// <summary>
        /// 圆安定℅ 比 流量剖面优良比
        /// </summary>
        SwirlFlatnessRatio,
        /// <summary>
        /// PB/RMS比率 比 不对称比 图表
        /// </summary>
        PBAsymmetryRatio,
        /// <summary>
        /// 流量分布图
        /// </summary>
        VelocityProfile,
        /// <summary>
        /// 漩涡分布图
        /// </summary>
        VnormProfile,
        /// <summary>
        /// 标准偏差百分比分布图 Std Dev Percent Profile
        /// </summary>
        StdDevPercentProfile,
        /// <summary>
        /// 漩涡比分布图
        /// </summary>
        SwirlProfile,
        /// <summary>
        /// 声速分布图
        /// </summary>
        SOS,
        /// <summary>
        /// 流速分布图
        /// </summary>
        Velocity,
        /// <summary>
        /// 漩涡速度分布图
        /// </summary>
        Vnorm,
        Snr,
        Gain,
        /// <summary>
        /// 趋势图
        /// </summary>
        Trend,
        GCData
    }

    /// <summary>
    /// Values are fixed explicitly so they stay stable if members are reordered. Each Description
    /// holds a text key, not display text.
    /// </summary>
    public enum TrendTypeEnum
    {
        /// <summary>
        /// VOG
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_VOG")]
        VOG = 0,
        /// <summary>
        /// SOS
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_SOS")]
        SOS = 1,
        /// <summary>
        /// 性能
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveDataSummary_Performance")]
        Performance = 2,
        /// <summary>
        /// 信噪比
        /// </summary>
        [Description("txt_Function_Diagnostic_SOSCalculator_Report_Chart_SNR")]
        SNR = 3,
        /// <summary>
        /// AGC
        /// </summary>
        [Description("txt_Function_Diagnostic_SOSCalculator_Report_Chart_AGC")]
        AGC = 4,
        /// <summary>
        /// Qm
        /// </summary>
        [Description("txt_LiveData_Dashboard_Qm")]
        Qm = 5,
        /// <summary>
        /// 总量
        /// </summary>
        [Description("txt_Totalizers")]
        Total = 6,
        /// <summary>
        /// 温度
        /// </summary>
        [Description("txt_Function_Diagnostic_SOSCalculator_Report_Temperature")]
        Temperature = 7,
        /// <summary>
        /// 压力
        /// </summary>
        [Description("txt_Function_Diagnostic_SOSCalculator_Report_Pressure")]
        Pressure = 8,
        /// <summary>
        /// Qb
        /// </summary>
        [Description("txt_LiveData_Dashboard_Qb")]
        Qb = 9,
        /// <summary>
        /// 基础总量
        /// </summary>
        [Description("txt_Base_Totalizers")]
        BaseTotal = 10,
        /// <summary>
        /// 能量
        /// </summary>
        [Description("txt_Energys")]
        Energy = 11,
        /// <summary>
        /// 质量
        /// </summary>
        [Description("txt_Mass")]
        Mass = 12,
        /// <summary>
        /// 密度
        /// </summary>
        [Description("txt_Function_Config_Senesors_Density_Item_Density")]
        Density = 13,
        /// <summary>
        /// ZFactor
        /// </summary>
        [Description("txt_LiveData_Dashboard_ZFactor")]
        ZFactor = 14,
        /// <summary>
        /// 热值
        /// </summary>
        [Description("txt_Function_Config_Senesors_CalorificValues")]
        HeatValues = 15,
    }
}
