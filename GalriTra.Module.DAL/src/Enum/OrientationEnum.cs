/*
 * Two calibration orientations, Positive as 0 and Negative as 1, each tagged with a txt_ text key.
 */
using System.ComponentModel;

namespace GalriTra.Module.DAL.Enum
{
    public enum OrientationEnum
    {
        [Description("txt_Function_Config_Calibration_Orientation_Positive")]
        Positive,
        [Description("txt_Function_Config_Calibration_Orientation_Negative")]
        Negative
    }
}
