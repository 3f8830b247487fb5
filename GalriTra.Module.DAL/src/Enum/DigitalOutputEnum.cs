/*
 * Picks the condition that drives a digital output. Values are written out explicitly as 0 to 7,
 * so reordering the members keeps the numbers stored or sent for each one, and each Description is
 * a key string.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    /// <summary>
    /// 数字输出
    /// </summary>
    public enum DigitalOutputEnum
    {
        /// <summary>
        /// AnyError is 0, so an unset DigitalOutputEnum field reads as AnyError.
        /// </summary>
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_AnyError")]
        AnyError = 0,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_AnyWarningorError")]
        AnyWarningorError = 1,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_Measurementvalid")]
        Measurementvalid = 2,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_Maintenancerequired")]
        Maintenancerequired = 3,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_Reverseflow")]
        Reverseflow = 4,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_Configurationmode")]
        Configurationmode = 5,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_KeepHigh")]
        KeepHigh = 6,
        [Description("txt_Function_Config_IOConfiguration_FODO_DigitalOutput_KeepLow")]
        KeepLow = 7
    }
}
