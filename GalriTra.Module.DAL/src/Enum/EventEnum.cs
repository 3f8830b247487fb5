using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 事件
    /// </summary>
    public enum EventEnum
    {
        /// <summary>
        /// 启动状态
        /// </summary>
        DeviceStartupstate100 = 100,
        /// <summary>
        /// 首次打开状态
        /// </summary>
        DeviceStartupstate101=101,
        /// <summary>
        /// 标准打开状态
        /// </summary>
        DeviceStartupstate102=102,
        /// <summary>
        /// 工程偏置打开状态
        /// </summary>
        DeviceStartupstate103=103,
        /// <summary>
        /// 零点偏置打开状态
        /// </summary>
        DeviceStartupstate104=104,
        /// <summary>
        /// 跨度斜率打开状态
        /// </summary>
        DeviceStartupstate105=105,
        /// <summary>
        /// 用户偏置打开状态
        /// </summary>
        DeviceStartupstate106=106,
        /// <summary>
        /// 传感器系数更改状态
        /// </summary>
        DeviceStartupstate107=107,
        /// <summary>
        /// 打开工厂偏置状态
        /// </summary>
        DeviceStartupstate108=108,
    }
}
