/*
 * Velocity units numbered 0 to 2, each with its per-second symbol as Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum VelosityUnitEnum
    {
        [Description("m/s")]
        mPers,
        [Description("in/s")]
        inPers,
        [Description("f/s")]
        fPers
    }
}
