/*
 * Kinematic viscosity units numbered 0 to 2; St is cm²/s and cSt is mm²/s, a factor of 100 apart.
 */
using System.ComponentModel;


namespace GalriTra.Module.DAL.Enum
{
    public enum ViscosityUnitEnum
    {
        [Description("m²/s")]
        M2PerSec,
        [Description("cm²/s")]
        St,
        [Description("mm²/s")]
        cSt
    }
}
