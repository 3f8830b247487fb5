/*
 * Mass units kg, g, lb and t as values 0 to 3, each with its symbol as Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum MassUnitEnum
    {
        [Description("kg")]
        kg,
        [Description("g")]
        g,
        [Description("lb")]
        lb,
        [Description("t")]
        t
    }
}
