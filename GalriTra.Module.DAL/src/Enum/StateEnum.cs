using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// Connection state values, numbered from 0 in declared order.
    /// </summary>
    public enum StateEnum
    {
        Online,
        Offline,
        Cloud,
        Null,
        Failed,
        /// <summary>
        /// The device's own model and name override those in its stored configuration.
        /// </summary>
        Conflict
    }
}
