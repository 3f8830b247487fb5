/*
 * Pressure sources are numbered from 1, so the default value 0 matches no member. Analog1 to
 * Modbus take 1 to 4, the same numbers those names hold in TemperatureSourceEnum.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum PressureSourceEnum
    {
        [Description("txt_Function_Config_chooseSource_Items_Analog1")]
        Analog1 = 1,
        [Description("txt_Function_Config_chooseSource_Items_Analog2")]
        Analog2 = 2,
        [Description("txt_Function_Config_chooseSource_Items_Default")]
        Default = 3,
        [Description("txt_Function_Config_chooseSource_Items_Modbus")]
        Modbus = 4
    }
}
