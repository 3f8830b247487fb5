using System;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// Connection state values, numbered 0 to 4 in declared order.
    /// </summary>
    public enum StateEnum
    {
        Online,
        Offline,
        Cloud,
        Null,
        Failed
    }
}
