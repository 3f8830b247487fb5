namespace GC.DolphinProtocol.Application.Enums
{
    /// <summary>
    /// Enum ApplicationCommandType .
    /// </summary>
    public enum ApplicationCommandType
    {
        /// <summary>
        /// The default value, 0, for an unset or unrecognized command.
        /// </summary>
        Unknow,

        /// <summary>
        /// 读取
        /// </summary>
        ReadData,

        /// <summary>
        /// 设置密码
        /// </summary>
        SetCloudPassword,

        /// <summary>
        /// 强制电流
        /// </summary>
        ForceCurrent,

        /// <summary>
        /// 强制频率
        /// </summary>
        ForceFrecency,

        /// <summary>
        /// 删除用户
        /// </summary>
        DeleteUser,

        /// <summary>
        /// 修改用户密码
        /// </summary>
        ChangeUserPassword,

        /// <summary>
        /// 添加用户
        /// </summary>
        AddUser,

        /// <summary>
        /// 复位净质量和累积量
        /// </summary>
        ResetTotalizers,

        /// <summary>
        /// 复位趋势变量
        /// </summary>
        ResetTrendingVariables,

        /// <summary>
        /// 清除报警
        /// </summary>
        ClearAlarms,

        /// <summary>
        /// 零上载
        /// </summary>
        ZeroMeter,

        /// <summary>
        /// 读取进度日志
        /// </summary>
        ReadLogs,

        /// <summary>
        /// 读取事件
        /// </summary>
        ReadEvents,

        /// <summary>
        /// 读取波形
        /// </summary>
        ReadWaveform,

        /// <summary>
        /// 读取历史数据
        /// </summary>
        HistoricalData,

        /// <summary>
        /// 转变组态
        /// </summary>
        ConfigChange,

        /// <summary>
        /// 读取配置
        /// </summary>
        ReadConfig,

        /// <summary>
        /// 心跳
        /// </summary>
        HeartBeat,
    }
}
