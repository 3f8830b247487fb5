/*
 * Temperature sources numbered 0 to 4, starting with RTD at 0. That puts Analog1 through Modbus at
 * 1 to 4, matching their numbers in PressureSourceEnum.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum TemperatureSourceEnum
    {
        [Description("txt_Function_Config_chooseSource_Items_RTD")]
        RTD,
        [Description("txt_Function_Config_chooseSource_Items_Analog1")]
        Analog1,
        [Description("txt_Function_Config_chooseSource_Items_Analog2")]
        Analog2,
        [Description("txt_Function_Config_chooseSource_Items_Default")]
        Default,
        [Description("txt_Function_Config_chooseSource_Items_Modbus")]
        Modbus
    }
}
