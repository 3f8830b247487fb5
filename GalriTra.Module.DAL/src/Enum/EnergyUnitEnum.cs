/*
 * Energy units; Description holds the printed symbol, and values run 0 to 3 in declaration order.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 能量单位
    /// </summary>
    public enum EnergyUnitEnum
    {
        [Description("MJ")]
        MJ,
        [Description("J")]
        J,
        [Description("Btu")]
        Btu,
        [Description("kW·h")]
        kWh
    }
}
