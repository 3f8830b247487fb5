/*
 * Playback speeds numbered 1 to 7, where the Description factor is 2 to the power n minus 4. So
 * Eighth (1) is 1/8 and Normal (4) is 1, and 0 matches no member.
 */
using System.ComponentModel;


namespace GalriTra.Module.DAL.Enum
{
    public enum PlaySpeedEnum
    {
        [Description("1/8")]
        Eighth = 1,
        [Description("1/4")]
        Quarter = 2,
        [Description("1/2")]
        Half = 3,
        [Description("1")]
        Normal = 4,
        [Description("2")]
        Double = 5,
        [Description("4")]
        Quadruple = 6,
        [Description("8")]
        Eightfold = 7
    }
}
