namespace GC.DolphinProtocol.Application.Enums
{
    /// <summary>
    /// 历史数据-数据类型.
    /// </summary>
    public enum HistoricalDataType
    {
        /// <summary>
        /// 秒存储
        /// </summary>
        Second,

        /// <summary>
        /// 分钟存储
        /// </summary>
        Minute,

        /// <summary>
        /// 时存储
        /// </summary>
        Hour,

        /// <summary>
        /// 天存储
        /// </summary>
        Day,

        /// <summary>
        /// 月存储
        /// </summary>
        Month,
    }
}
