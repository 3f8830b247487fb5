/*
 * Volume units, cubic meter as 0 and cubic feet as 1, with their symbols as Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum VolumeUnitEnum
    {
        [Description("m³")]
        cubicmeter,
        [Description("ft³")]
        cubicfeet
    }
}
