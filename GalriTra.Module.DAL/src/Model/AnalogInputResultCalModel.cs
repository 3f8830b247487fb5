using System;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Calibration points of the two analog inputs: the first half of each array belongs to
    /// input 1, the second half to input 2; a measured value of 0 marks an unused point.
    /// </summary>
    public class AnalogInputResultCalModel
    {
        public float[] InputScalingCalMeas { get; set; } = new float[10];

        public float[] InputScalingCalAccur { get; set; } = new float[10];
    }
}
