/*
 * Pressure units with explicit values 0 to 4 in declared order, each member's Description holding
 * its display symbol.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum PressureUnitEnum
    {
        [Description("psig")]
        psig=0,
        [Description("kgf/cm²")]
        kgfPercm2=1,
        [Description("bar")]
        bar=2,
        [Description("kPa")]
        kPa=3,
        [Description("Pa")]
        Pa=4
    }
}
