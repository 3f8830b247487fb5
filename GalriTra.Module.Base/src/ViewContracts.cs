/*
 * String keys that identify views: the main application shell, the home page, the device list, a
 * workbench, and the individual workbench panels. All values are distinct, so each key names one
 * view, and code that looks a view up by key must use these exact strings.
 */
namespace GalriTra.Module.Base
{
    /// <summary>
    /// Holds only const strings, which are copied into calling code when it is compiled, so
    /// changing a value requires rebuilding every assembly that uses it.
    /// </summary>
    public class ViewContracts
    {
        /// <summary>
        /// Key of the top-level application view.
        /// </summary>
        public const string APP_MAIN = "app_main";
        public const string HOME_PAGE_MAIN = "home_page_main";

        /// <summary>
        /// Key of the device list view, the only key here without the workbench prefix apart from
        /// the two main ones.
        /// </summary>
        public const string DEVICES_LIST_CONTRACTS = "devices_list_contract";
        /// <summary>
        /// Key of the workbench view itself, distinct from the keys of the panels that follow.
        /// </summary>
        public const string WORKBENCH_CONTRACTS = "workbench_contract";
        public const string WORKBENCH_DEVICEINFORMATION_CONTRACTS = "workbench_deviceinformation_contract";
        public const string WORKBENCH_WAVEFORM_CONTRACTS = "workbench_waveform_contract";
        public const string WORKBENCH_TESTOUTPUT_CONTRACTS = "workbench_testoutput_contract";
        public const string WORKBENCH_ALARMS_CONTRACTS = "workbench_alarms_contract";
        public const string WORKBENCH_DATARECORDER_CONTRACTS = "workbench_datarecorder_contract";
        public const string WORKBENCH_RUNNINGSTATE_CONTRACTS = "workbench_runningstate_contract";
        public const string WORKBENCH_LIVEDATA_CONTRACTS = "workbench_livedata_contract";
        public const string WORKBENCH_HISTORICALDATA_CONTRACTS = "workbench_historicaldata_contract";
        public const string WORKBENCH_SOSCALCULATOR_CONTRACTS = "workbench_soscalculator_contract";
        /// <summary>
        /// This value ends in "contracts", as do the calibration and self-test keys, while most end
        /// in "contract"; a lookup by literal string must match that spelling.
        /// </summary>
        public const string WORKBENCH_FINGERPRINT_CONTRACTS = "workbench_fingerprint_contracts";
        public const string WORKBENCH_LOGS_CONTRACTS = "workbench_logs_contract";
        public const string WORKBENCH_EVENTS_CONTRACTS = "workbench_events_contract";
        public const string WORKBENCH_USERMANAGEMENT_CONTRACTS = "workbench_usermanagement_contract";
        public const string WORKBENCH_CHOSESOURCE_CONTRACTS = "workbench_chosesource_contract";
        public const string WORKBENCH_SENSORS_CONTRACTS = "workbench_sensors_contract";
        public const string WORKBENCH_IOCONFIGURATION_CONTRACTS = "workbench_ioconfiguration_contract";
        public const string WORKBENCH_CHOOSEUNIT_CONTRACTS = "workbench_chooseunit_contract";
        public const string WORKBENCH_ALARMMASKSETTING_CONTRACTS = "workbench_alarmmasksetting_contract";
        public const string WORKBENCH_DEVICESITEINFO_CONTRACTS = "workbench_devicesiteinfo_contract";
        public const string WORKBENCH_INITIALIZATION_CONTRACTS = "workbench_initialization_contract";
        /// <summary>
        /// Ends in "contracts", unlike most keys here.
        /// </summary>
        public const string WORKBENCH_CALIBRATION_CONTRACTS = "workbench_calibration_contracts";
        public const string WORKBENCH_MANUFACTURER_CONTRACTS = "workbench_manufacturer_contract";
        /// <summary>
        /// Ends in "contracts", unlike most keys here.
        /// </summary>
        public const string WORKBENCH_DEVICESELFTEST_CONTRACTS = "workbench_deviceselftest_contracts";
    }
}
