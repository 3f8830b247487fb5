/*
 * Chooses the source of the calorific value. Members and Description keys match AGASourceEnum and
 * DensitySourceEnum one for one, with implicit values Calculation 0 to Modbus 4.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 热值的源
    /// </summary>
    public enum CalorificValuesSourceEnum
    {
        [Description("txt_Function_Config_chooseSource_Items_Calculation")]
        Calculation,//Internal
        [Description("txt_Function_Config_chooseSource_Items_Analog1")]
        Analog1,
        [Description("txt_Function_Config_chooseSource_Items_Analog2")]
        Analog2,
        [Description("txt_Function_Config_chooseSource_Items_Default")]
        Default,//Constants
        [Description("txt_Function_Config_chooseSource_Items_Modbus")]
        Modbus
    }
}
