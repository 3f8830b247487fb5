/*
 * Six standard calculation algorithms, numbered 0 to 5 in declared order and each tagged with a
 * txt_ text key. Inserting a member before the end shifts the number of every member after it.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum StandardAlgorithmEnum
    {
        [Description("txt_Function_Config_Senesors_Standard_Algorithm_GERG_91Mod")]
        Gerrg_91MOD,
        [Description("txt_Function_Config_Senesors_Standard_Algorithm_AGA8_92DC")]
        AGA8_92DC,
        [Description("txt_Function_Config_Senesors_Standard_Algorithm_SGERG_88")]
        SGERG_88,
        [Description("txt_Function_Config_Senesors_Standard_Algorithm_AGA8_G1")]
        AGA8_G1,
        [Description("txt_Function_Config_Senesors_Standard_Algorithm_AGA8_G2")]
        AGA8_G2,
        [Description("txt_Function_Config_Senesors_Standard_Algorithm_AGA_NX_19")]
        AGA_NX_19
    }
}
