/*
 * Temperature units F, C and K as 0 to 2, each with its symbol as Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum TemperatureUnitEnum
    {
        [Description("℉")]
        F,
        [Description("℃")]
        C,
        [Description("K")]
        K
    }
}
