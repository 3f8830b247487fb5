/*
 * Length units numbered 0 to 3 in declared order, with each unit's symbol held as its Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum LengthUnitEnum
    {
        [Description("m")]
        meter,
        [Description("mm")]
        millimeter,
        [Description("ft")]
        foot,
        [Description("in")]
        inch
    }
}
