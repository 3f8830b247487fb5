/*
 * Flow units; Description holds the printed symbol; values are 0 and 1.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 流量单位
    /// </summary>
    public enum FlowUnitEnum
    {
        [Description("m³/h")]
        cubicmetersperhour,
        [Description("ft³/h")]
        cubicfeetperhour
    }
}
