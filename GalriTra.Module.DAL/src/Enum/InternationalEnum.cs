/*
 * Two international-setting choices, Chinese as 0 and American as 1, each carrying a txt_ text key
 * as its Description.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum InternationalEnum
    {
        [Description("txt_Function_Config_Initialization_Custom_InternationalSetting_Chinese")]
        Chinese,
        [Description("txt_Function_Config_Initialization_Custom_InternationalSetting_American")]
        American
    }
}
