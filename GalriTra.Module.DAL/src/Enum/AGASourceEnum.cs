/*
 * Chooses where an AGA input value comes from. Members are implicit 0 to 4, and each Description
 * holds a key string that DensitySourceEnum and CalorificValuesSourceEnum reuse for the same
 * member names.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// AGA源项
    /// </summary>
    public enum AGASourceEnum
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
