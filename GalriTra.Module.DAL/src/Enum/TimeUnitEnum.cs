/*
 * Time units numbered 0 to 3; minutes uses "m", the same Description as LengthUnitEnum.meter.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum TimeUnitEnum
    {
        [Description("s")]
        seconds,
        [Description("m")]
        minutes,
        [Description("h")]
        hours,
        [Description("d")]
        days
    }
}
