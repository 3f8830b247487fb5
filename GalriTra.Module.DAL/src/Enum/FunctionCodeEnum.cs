/*
 * Lists the Modbus operations offered for configuration, with implicit values. Unknow is 0, and
 * values 1 to 6 match the Modbus function code numbers for the same operations. The two
 * multiple-write members take 7 and 8, whereas Modbus numbers those functions 15 and 16, so those
 * two values cannot be cast to a code directly.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 功能代码
    /// </summary>
    public enum FunctionCodeEnum
    {
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_Unknow")]
        Unknow,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_ReadCoilRegister")]
        ReadCoilRegister,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_ReadDiscreteInputRegister")]
        ReadDiscreteInputRegister,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_ReadHoldingRegister")]
        ReadHoldingRegister,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_ReadInputRegister")]
        ReadInputRegister,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_WriteSingleCoilRegister")]
        WriteSingleCoilRegister,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_WriteSingleHoldingRegister")]
        WriteSingleHoldingRegister,
        /// <summary>
        /// Implicit value 7; WriteMultipleHoldingRegisters after it is 8.
        /// </summary>
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_WriteMultipleCoilRegisters")]
        WriteMultipleCoilRegisters,
        [Description("txt_Function_Config_IOConfiguration_Modbus_FunctionCode_WriteMultipleHoldingRegisters")]
        WriteMultipleHoldingRegisters
    }
}
