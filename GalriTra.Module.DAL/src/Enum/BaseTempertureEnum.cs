/*
 * Base temperatures carry explicit values equal to the number in their names, so reordering is
 * harmless; default(BaseTempertureEnum) is Base0Dec, although it is listed last.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 基础温度
    /// </summary>
    public enum BaseTempertureEnum
    {
        [Description("txt_Function_Config_Senesors_Standard_Temperature_20")]
        Base20Dec = 20,
        [Description("txt_Function_Config_Senesors_Standard_Temperature_15")]
        Base15Dec = 15,
        [Description("txt_Function_Config_Senesors_Standard_Temperature_0")]
        Base0Dec = 0
    }
}
