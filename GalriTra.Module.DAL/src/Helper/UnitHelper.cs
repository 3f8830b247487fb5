/*
 * Converts flow, pressure and temperature values between a base unit and the unit chosen by an
 * enum value; the base units are cubic metres per hour, kPa and degrees Celsius. Each quantity has
 * a pair of methods: the "ToStandard" method converts out of the base unit, and the "StandardTo"
 * method applies the inverse, so a value can round-trip. No state is shared, and each method
 * depends only on its two arguments. Any enum value that matches no branch returns the input
 * unchanged.
 */
using GalriTra.Module.DAL.Enum;
using static System.Collections.Specialized.BitVector32;

namespace GalriTra.Module.DAL.Helper
{
    public static class UnitHelper
    {
        /// <summary>
        /// The input is in cubic metres per hour, and the result is in the unit the enum selects.
        /// </summary>
        public static float FlowUnitCubicmeterToStandard(FlowUnitEnum unitEnum,float flow)
        {
            float flowtemp = flow;
            if (unitEnum == FlowUnitEnum.cubicfeetperhour)//标准转换为立方英尺小时
            {
                // For example, 2 m³/h becomes 2 × 35.3147 = 70.6294 ft³/h.
                flowtemp = (float)(35.3147f * flow);
            }
            else if (unitEnum == FlowUnitEnum.cubicmetersperhour)
            {
                flowtemp = flow;
            }
            return flowtemp;
        }
        /// <summary>
        /// Inverse of FlowUnitCubicmeterToStandard: it divides by the same factor, so 70.6294 ft³/h
        /// returns to 2 m³/h.
        /// </summary>
        public static float FlowUnitStandardToCubicmeter(FlowUnitEnum unitEnum, float flow)
        {

            float flowtemp = flow;
            if (unitEnum == FlowUnitEnum.cubicfeetperhour)
            {
                flowtemp = (float)(flow / 35.3147f);
            }
            else if (unitEnum == FlowUnitEnum.cubicmetersperhour)
            {
                flowtemp = flow;
            }
            return flowtemp;
        }

        /// <summary>
        /// 压力单位转换
        /// </summary>
        /// <param name="unitEnum"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static float PressureUnitkPaToStandard(PressureUnitEnum unitEnum, float pressure)
        {
            // The input is in kPa, and each branch multiplies it by the size of one kPa in the
            // target unit. For example, 100 kPa gives 14.50377 psig, 1.01972 kgf/cm², 1 bar or
            // 100000 Pa.
            float pressuretemp = pressure;
            if (unitEnum == PressureUnitEnum.psig)//kpa转换为psg
            {
                pressuretemp = (float)(0.1450377f * pressure);
            }
            else if (unitEnum == PressureUnitEnum.kgfPercm2)
            {
                pressuretemp = (float)(0.0101972f * pressure);
            }
            else if (unitEnum == PressureUnitEnum.bar)
            {
                pressuretemp = (float)(0.01f * pressure);
            }
            else if (unitEnum == PressureUnitEnum.kPa)
            {
                pressuretemp = pressure;
            }
            else if (unitEnum == PressureUnitEnum.Pa)
            {
                // 1 kPa is 1000 Pa, so 2.5 kPa becomes 2500 Pa.
                pressuretemp = (float)(pressure*1000);
            }
            return pressuretemp;
        }
        /// <summary>
        /// 压力单位转换
        /// </summary>
        /// <param name="unitEnum"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static float PressureUnitStandardTokPa(PressureUnitEnum unitEnum, float pressure)
        {
            // Divides by the same factors as PressureUnitkPaToStandard, so the two methods invert
            // each other. For example, 1 bar / 0.01 = 100 kPa.
            float pressuretemp = pressure;
            if (unitEnum == PressureUnitEnum.psig)
            {
                pressuretemp = (float)(pressure / 0.1450377f);
            }
            else if (unitEnum == PressureUnitEnum.kgfPercm2)
            {
                pressuretemp = (float)(pressure / 0.0101972f );
            }
            else if (unitEnum == PressureUnitEnum.bar)
            {
                pressuretemp = (float)(pressure / 0.01f);
            }
            else if (unitEnum == PressureUnitEnum.kPa)
            {
                pressuretemp = pressure;
            }
            else if (unitEnum == PressureUnitEnum.Pa)
            {
                pressuretemp = (float)(pressure/1000);
            }
            return pressuretemp;
        }

        /// <summary>
        /// This double overload uses double-precision literals and arithmetic, so callers that hold
        /// double values do not lose precision to float rounding.
        /// </summary>
        public static double PressureUnitStandardTokPa(PressureUnitEnum unitEnum, double pressure)
        {
            double pressuretemp = pressure;
            if (unitEnum == PressureUnitEnum.psig)
            {
                pressuretemp = (double)(pressure / 0.1450377);
            }
            else if (unitEnum == PressureUnitEnum.kgfPercm2)
            {
                pressuretemp = (double)(pressure / 0.0101972);
            }
            else if (unitEnum == PressureUnitEnum.bar)
            {
                pressuretemp = (double)(pressure / 0.01);
            }
            else if (unitEnum == PressureUnitEnum.kPa)
            {
                pressuretemp = pressure;
            }
            else if (unitEnum == PressureUnitEnum.Pa)
            {
                pressuretemp = (double)(pressure / 1000);
            }
            return pressuretemp;
        }

        /// <summary>
        /// The input is in degrees Celsius. Fahrenheit needs a scale and an offset, Kelvin needs
        /// only an offset.
        /// </summary>
        public static float TemperatureUnitCToStandard(TemperatureUnitEnum unitEnum, float temperature)
        {
            float temperaturetemp = temperature;
            if (unitEnum == TemperatureUnitEnum.F)//C转换为F
            {
                // For example, 25 °C becomes 25 × 9 / 5 + 32 = 77 °F.
                temperaturetemp = (float)(temperature * 9.0f / 5.0f + 32.0f);
            }
            else if (unitEnum == TemperatureUnitEnum.C)
            {
                temperaturetemp = temperature;
            }
            else if (unitEnum == TemperatureUnitEnum.K)
            {
                // For example, 25 °C becomes 298.15 K.
                temperaturetemp = (float)(temperature + 273.15f);
            }
            return temperaturetemp;
        }

        /// <summary>
        /// Inverse of TemperatureUnitCToStandard, which returns the value in degrees Celsius.
        /// </summary>
        public static float TemperatureUnitStandardToC(TemperatureUnitEnum unitEnum, float temperature)
        {
            float temperaturetemp = temperature;
            if (unitEnum == TemperatureUnitEnum.F)
            {
                // The 32 is subtracted before scaling to undo the forward order; for example, (77
                // − 32) × 5 / 9 = 25 °C.
                temperaturetemp = (float)((temperature  - 32.0f)* 5.0f / 9.0f );
            }
            else if (unitEnum == TemperatureUnitEnum.C)
            {
                temperaturetemp = temperature;
            }
            else if (unitEnum == TemperatureUnitEnum.K)
            {
                temperaturetemp = (float)(temperature - 273.15f);
            }
            return temperaturetemp;
        }

    }
}
