using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// State of an alarm log entry, as the Ack value of the entry gives it.
    /// </summary>
    public enum EAlarmAck
    {
        Active,
        AutoClear,
        ManualClear
    }
}
