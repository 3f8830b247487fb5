/*
 * Chooses the source of the density value. It has the same five members, order and Description
 * keys as AGASourceEnum, so code may treat these enums alike by their numbers.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum DensitySourceEnum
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
