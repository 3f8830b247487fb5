/*
 * Two pressure sensor types, AbsolutePressure as 0 and MeterPressure as 1, each tagged with a txt_
 * text key.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum PressureSensorTypeEnum
    {
        [Description("txt_Function_Config_Senesors_Pressure_Item_Absolute")]
        AbsolutePressure,
        [Description("txt_Function_Config_Senesors_Pressure_Item_Meter")]
        MeterPressure
    }
}
