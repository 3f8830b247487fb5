using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum HTTPDataType
    {
        /// <summary>
        /// Values are positional; reordering changes the number sent for each type.
        /// </summary>
        Record_Hour,
        Record_Minute,
        Record_Day,
        Alarm,
        Event,
        Configuration,
        /// <summary>
        /// The meter's live samples, one per push.
        /// </summary>
        LiveData,
        /// <summary>
        /// Configuration entries pushed under this key.
        /// </summary>
        DATA
    }
}
