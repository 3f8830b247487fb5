/*
 * Density units; Description holds the printed symbol, and values run 0 to 3 in declaration order.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum DensityUnitEnum
    {
        [Description("g/cc")]
        gPercc,
        [Description("kg/m³")]
        kgPerm3,
        [Description("API")]
        API,
        [Description("lb/ft³")]
        ibPerCF
    }
}
