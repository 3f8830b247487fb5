/*
 * Calorific value units; Description holds the printed unit symbol, and values follow declaration
 * order from 0.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 热值单位
    /// </summary>
    public enum CalorificValuesUnitEnum
    {
        [Description("MJ/m³")]
        MJPerm3,
        [Description("J/m³")]
        JPerm3,
        [Description("Btu/m³")]
        BtuPerm3,
    }
}
