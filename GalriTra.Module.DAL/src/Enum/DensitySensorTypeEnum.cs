/*
 * Density input kinds; values are implicit, Density 0 and RelativeDensity 1, and Description holds
 * a key string.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 密度传感器类型
    /// </summary>
    public enum DensitySensorTypeEnum
    {
        [Description("txt_Function_Config_Senesors_Density_Item_Density")]
        Density,
        [Description("txt_Function_Config_Senesors_Density_Item_Relative")]
        RelativeDensity
    }
}
