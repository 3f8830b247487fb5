/*
 * Three path length calibration methods, ManualCalibration, SOSCalibration and TSOSCalibration,
 * numbered 0 to 2.
 */
namespace GalriTra.Module.DAL.Enum
{
    public enum PathLenthCalibrationEnum
    {
        ManualCalibration,
        SOSCalibration,
        TSOSCalibration
    }
}
