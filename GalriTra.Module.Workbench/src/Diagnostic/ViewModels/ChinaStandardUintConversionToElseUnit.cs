/*
 * Converts measurements from fixed base units into a chosen display unit: velocity from m/s,
 * volume from m³, temperature from °C, pressure from kPa, flow from m³/h and length from m, as the
 * identity branches and formulas show. Each method picks a factor or offset with an if-chain on
 * the target enum. It leaves the value as is for the base unit or any unmatched enum value, then
 * rounds it. Temperature rounds to two decimals and every other method to four. The double
 * overloads use matching factors but still pass the result through Convert.ToSingle.
 */
using GalriTra.Module.DAL.Enum;
using System;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    /// <summary>
    /// 中国标准单位换算成其他单位
    /// </summary>
    public class ChinaStandardUintConversionToElseUnit
    {
        /// <summary>
        /// 速度转换
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="new_unit"></param>
        /// <returns></returns>
        public static float VelocityUnitConversion(float velocity, VelosityUnitEnum new_unit)
        {
            float retV = velocity;

            if (new_unit == VelosityUnitEnum.fPers) // ft/s
            {
                // Example: 2 m/s gives 6.5616 ft/s.
                retV = 3.2808f * velocity;
            }
            else if (new_unit == VelosityUnitEnum.inPers) // in/s
            {
                // Example: 2 m/s gives 78.74 in/s.
                retV = 39.37f * velocity;
            }
            else if (new_unit == VelosityUnitEnum.mPers) // m/s
            {
                retV = velocity;
            }
            // Math.Round without a mode rounds exact midpoints to the even digit, working on the
            // value widened to double.
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        public static double VelocityUnitConversion(double velocity, VelosityUnitEnum new_unit)
        {
            double retV = velocity;
            if (new_unit == VelosityUnitEnum.fPers) // ft/s
            {
                retV = 3.2808001041412354 * velocity;
            }
            else if (new_unit == VelosityUnitEnum.inPers) // in/s
            {
                retV = 39.369998931884766 * velocity;
            }
            else if (new_unit == VelosityUnitEnum.mPers) // m/s
            {
                retV = velocity;
            }
            // The double result is narrowed to float on return, so digits beyond about seven
            // significant figures are lost.
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        /// <summary>
        /// 体积转换
        /// </summary>
        /// <param name="volume"></param>
        /// <param name="new_unit"></param>
        /// <returns></returns>
        public static float VolumeUnitConversion(float volume, VolumeUnitEnum new_unit)
        {
            float retV = volume;
            if (new_unit == VolumeUnitEnum.cubicmeter) // m³
            {
                retV = volume;
            }
            else if (new_unit == VolumeUnitEnum.cubicfeet) // ft³
            {
                // Example: 2 m³ gives 70.629448, rounded to 70.6294 ft³.
                retV = 35.314724f * volume;
            }
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        public static double VolumeUnitConversion(double volume, VolumeUnitEnum new_unit)
        {
            double retV = volume;
            // Same target-unit chain as the float overload above; only the operand type differs.
            if (new_unit == VolumeUnitEnum.cubicmeter) // m³
            {
                retV = volume;
            }
            else if (new_unit == VolumeUnitEnum.cubicfeet) // ft³
            {
                retV = 35.314723968505859 * volume;
            }
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        /// <summary>
        /// 温度转换
        /// </summary>
        /// <param name="temperature"></param>
        /// <param name="new_unit"></param>
        /// <returns></returns>
        public static float TemperatureUnitConversion(float temperature, TemperatureUnitEnum new_unit)
        {
            float retV = temperature;
            if (new_unit == TemperatureUnitEnum.F) // 华氏
            {
                // Example: 25 °C gives 25 × 9 = 225, then 225 / 5 + 32 = 77 °F; the multiplication
                // happens before the division.
                retV = temperature * 9 / 5f + 32;
            }
            else if (new_unit == TemperatureUnitEnum.C) // 摄氏
            {
                retV = temperature;
            }
            else if (new_unit == TemperatureUnitEnum.K) // 开尔文
            {
                // Example: 25 °C gives 298.15 K.
                retV = temperature + 273.15f;
            }
            return Convert.ToSingle(Math.Round(retV, 2));
        }
        public static double TemperatureUnitConversion(double temperature, TemperatureUnitEnum new_unit)
        {
            double retV = temperature;
            if (new_unit == TemperatureUnitEnum.F) // 华氏
            {
                // The float literal 5.0f is widened because temperature is double, so the whole
                // expression is evaluated in double.
                retV = temperature * 9 / 5.0f + 32;
            }
            else if (new_unit == TemperatureUnitEnum.C) // 摄氏
            {
                retV = temperature;
            }
            else if (new_unit == TemperatureUnitEnum.K) // 开尔文
            {
                retV = temperature + 273.14999389648438f;
            }
            return Convert.ToSingle(Math.Round(retV, 2));
        }
        /// <summary>
        /// 压力单位换算
        /// </summary>
        /// <param name="Pressure"></param>
        /// <param name="new_unit"></param>
        /// <returns></returns>
        public static float PressureUnitConversion(float Pressure, PressureUnitEnum new_unit)
        {
            float retV = Pressure;
            if (new_unit == PressureUnitEnum.psig) //磅/英寸²
            {
                // Example: 100 kPa gives 14.5 psig.
                retV = 0.145f * Pressure;
            }
            else if (new_unit == PressureUnitEnum.kgfPercm2) // kg/厘米²
            {
                // Example: 100 kPa gives 1.01972 kgf/cm².
                retV = 0.0101972f * Pressure;
            }
            else if (new_unit == PressureUnitEnum.bar) // 巴
            {
                // Example: 100 kPa gives 1 bar, since 1 bar is 100 kPa.
                retV = 0.01f * Pressure;
            }
            else if (new_unit == PressureUnitEnum.kPa) // 千帕
            {
                retV = Pressure;
            }
            else if (new_unit == PressureUnitEnum.Pa)
            {
                // Pa is 1000 times kPa, so 1.5 kPa gives 1500 Pa.
                retV = Pressure * 1000f;
            }
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        public static double PressureUnitConversion(double Pressure, PressureUnitEnum new_unit)
        {
            double retV = Pressure;
            // The branches mirror the float overload, so both return the same units for the same
            // enum value.
            if (new_unit == PressureUnitEnum.psig) //磅/英寸²
            {
                retV = 0.14499999582767487 * Pressure;
            }
            else if (new_unit == PressureUnitEnum.kgfPercm2) // kg/厘米²
            {
                retV = 0.010197199881076813 * Pressure;
            }
            else if (new_unit == PressureUnitEnum.bar) // 巴
            {
                retV = 0.009999999776482582 * Pressure;
            }
            else if (new_unit == PressureUnitEnum.kPa) // 千帕
            {
                retV = Pressure;
            }
            else if (new_unit == PressureUnitEnum.Pa)
            {
                retV = Pressure * 1000f;
            }
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        /// <summary>
        /// 流量单位换算
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="new_unit"></param>
        /// <returns></returns>
        public static float FlowUnitConversion(float flow, FlowUnitEnum new_unit)
        {
            // Input is in m³/h; e.g. 2 gives 70.6294 ft³/h.
            float retV = flow;
            if (new_unit == FlowUnitEnum.cubicfeetperhour)
            {
                retV = 35.3147f * flow;
            }
            else if (new_unit == FlowUnitEnum.cubicmetersperhour)
            {
                retV = flow;
            }
            return Convert.ToSingle(Math.Round(retV, 4));
        }
        /// <summary>
        /// 长度换算
        /// </summary>
        /// <param name="length"></param>
        /// <param name="new_unit"></param>
        /// <returns></returns>
        public static float LengthUnitConversion(float length, LengthUnitEnum new_unit)
        {
            float retV = length;
            if (new_unit == LengthUnitEnum.millimeter)
            {
                // Example: 1.5 m gives 1500 mm.
                retV = 1000 * length;
            }
            else if (new_unit == LengthUnitEnum.foot)
            {
                // Example: 1.5 m gives 4.92126 ft.
                retV = 3.28084f * length;
            }
            else if (new_unit == LengthUnitEnum.inch)
            {
                // Example: 1.5 m gives 59.05512, rounded to 59.0551 in.
                retV = 39.37008f * length;
            }
            else if (new_unit == LengthUnitEnum.meter)
            {
                retV = length;
            }
            return Convert.ToSingle(Math.Round(retV, 4));
        }
    }
}
