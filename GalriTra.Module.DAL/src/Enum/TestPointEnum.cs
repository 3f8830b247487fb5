/*
 * Test points T0 to T2, each value equal to the digit held in its Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum TestPointEnum
    {
        [Description("0")]
        T0,
        [Description("1")]
        T1,
        [Description("2")]
        T2
    }
}
