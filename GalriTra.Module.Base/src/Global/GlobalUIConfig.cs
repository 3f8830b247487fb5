using GalriTra.Module.Base;

namespace GalriTra.BaseModule.Global
{
    /// <summary>
    /// Export contracts of the workbench pages that a module button opens; each equals the
    /// RegionContract that DataFactory seeds for that module.
    /// </summary>
    public static class GlobalUIConfig
    {
        public const string Workbench_LiveData = ViewContracts.WORKBENCH_LIVEDATA_CONTRACTS;
        public const string Workbench_Waveform = ViewContracts.WORKBENCH_WAVEFORM_CONTRACTS;
        public const string Workbench_TestOutput = ViewContracts.WORKBENCH_TESTOUTPUT_CONTRACTS;
        public const string Workbench_SOSCalculator = ViewContracts.WORKBENCH_SOSCALCULATOR_CONTRACTS;
    }
}
