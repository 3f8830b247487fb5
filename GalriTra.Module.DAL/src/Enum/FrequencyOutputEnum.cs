/*
 * Frequency output modes with explicit values. Values 0 to 8 are every pairing of a Flow1 and a
 * Flow2 choice. Value is 3 times the Flow2 choice (Magnitude 0, Positive 1, Negative 2) plus the
 * Flow1 choice (Magnitude 0, Negative 1, Positive 2). For example, Flow1NegativeFlow2Positive is 3
 * × 1 + 1 = 4. Values 9 to 11 use Flow1 only.
 */
using System;
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum FrequencyOutputEnum
    {
        /// <summary>
        /// Zero is Flow1MagnitudeFlow2Magnitude, not Notvalid, so an unset field reads as this
        /// mode.
        /// </summary>
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1MagnitudeFlow2Magnitude")]
        Flow1MagnitudeFlow2Magnitude = 0,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1NegativeFlow2Magnitude")]
        Flow1NegativeFlow2Magnitude = 1,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1PositiveFlow2Magnitude")]
        Flow1PositiveFlow2Magnitude = 2,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1MagnitudeFlow2Positive")]
        Flow1MagnitudeFlow2Positive = 3,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1NegativeFlow2Positive")]
        Flow1NegativeFlow2Positive = 4,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1PositiveFlow2Positive")]
        Flow1PositiveFlow2Positive = 5,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1MagnitudeFlow2Negative")]
        Flow1MagnitudeFlow2Negative = 6,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1NegativeFlow2Negative")]
        Flow1NegativeFlow2Negative = 7,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1PositiveFlow2Negative")]
        Flow1PositiveFlow2Negative = 8,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1PositiveFlow1Negative")]
        Flow1PositiveFlow1Negative = 9,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1MagnitudeFlow1Sign")]
        Flow1MagnitudeFlow1Sign = 10,
        [Description("txt_Function_Config_IOConfiguration_FODO_Flow1Flow1QuadratureAFlow1QuadratureB")]
        Flow1Flow1QuadratureAFlow1Quadrature = 11,
        /// <summary>
        /// Notvalid is 12, the highest value, and is not the enum default.
        /// </summary>
        [Description("txt_Function_Config_IOConfiguration_FODO_Notvalid")]
        Notvalid = 12,
    }
}
