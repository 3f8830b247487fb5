using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 数据传输方式
    /// </summary>
    public enum DataTransportEnum
    {
        /// <summary>
        /// 设备
        /// </summary>
        Device,
        /// <summary>
        /// 云端
        /// </summary>
        Gloud,
        /// <summary>
        /// 记录文件
        /// </summary>
        Record
    }
}
