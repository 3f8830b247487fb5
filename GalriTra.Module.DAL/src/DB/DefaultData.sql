-- Rows a new program database starts with: the one system settings row, the generic settings
-- that AppSettings reads and updates, and the workbench modules (the same table as
-- DataFactory.AllModule; GetCloudModuleItem lists the cloud ones from here).
INSERT INTO tb_system_settings (id, language, database_path, export_path, cloud_ip, cloud_port, tbId, is_test,
    livedata_refresh_interval, temperature_unit, flow_unit, velosity_unit, pressure_unit)
VALUES (1, 1, '', '', 'localhost', 8443, '', 0, 1, 1, 0, 0, 3);

INSERT INTO tb_generic_settings (id, func_name, func_commnet, func_option, str_value, default_value) VALUES
    (1, 'StoragePath', '', 0, '', ''),
    (2, 'IsShowThirdApps', '', 1, 'False', 'False'),
    (3, 'Theme', '', 9, '0', '0');

INSERT INTO tb_modules (id, module_kind, titlekey, iconkey, identification, region, cloud_module) VALUES
    (1, 0, 'txt_Modules_Title_Diagnostic_DeviceInformation', 'icon_WorkBench_function_button_DeviceInformation', 0, 'workbench_deviceinformation_contract', 0),
    (2, 0, 'txt_Modules_Title_Diagnostic_Waveform', 'icon_WorkBench_function_button_Waveform', 0, 'workbench_waveform_contract', 0),
    (3, 0, 'txt_Modules_Title_Diagnostic_TestOutput', 'icon_WorkBench_function_button_TestOutput', 1, 'workbench_testoutput_contract', 0),
    (4, 0, 'txt_Modules_Title_Diagnostic_Alarms', 'icon_WorkBench_function_button_Alarms', 0, 'workbench_alarms_contract', 0),
    (5, 0, 'txt_Modules_Title_Diagnostic_DataRecorder', 'icon_WorkBench_function_button_DataRecorder', 0, 'workbench_datarecorder_contract', 0),
    (6, 0, 'txt_Modules_Title_Diagnostic_LiveData', 'icon_WorkBench_function_button_LiveData', 0, 'workbench_livedata_contract', 0),
    (7, 0, 'txt_Modules_Title_Diagnostic_Fingerprint', 'icon_WorkBench_function_button_Fingerprint', 1, 'workbench_fingerprint_contracts', 1),
    (8, 0, 'txt_Modules_Title_Diagnostic_SOSCalculator', 'icon_WorkBench_function_button_SOSCalculator', 0, 'workbench_soscalculator_contract', 0),
    (9, 1, 'txt_Modules_Title_Log_EventLog', 'icon_WorkBench_function_button_Events', 0, 'workbench_events_contract', 1),
    (10, 1, 'txt_Modules_Title_Log_AlarmLog', 'icon_WorkBench_function_button_Logs', 0, 'workbench_runningstate_contract', 1),
    (11, 1, 'txt_Modules_Title_Diagnostic_HistoricalData', 'icon_WorkBench_function_button_HistoricalData', 0, 'workbench_historicaldata_contract', 1),
    (12, 2, 'txt_Modules_Title_Config_UserManagement', 'icon_WorkBench_function_button_UserManagement', 2, 'workbench_usermanagement_contract', 0),
    (13, 2, 'txt_Modules_Title_Config_ChooseUnit', 'icon_WorkBench_function_button_ChooseUnit', 2, 'workbench_chooseunit_contract', 1),
    (14, 2, 'txt_Modules_Title_Config_Sensors', 'icon_WorkBench_function_button_Sensors', 2, 'workbench_sensors_contract', 1),
    (15, 2, 'txt_Modules_Title_Config_IOConfiguration', 'icon_WorkBench_function_button_IOConfiguration', 2, 'workbench_ioconfiguration_contract', 1),
    (16, 2, 'txt_Modules_Title_Config_DeviceSiteInformation', 'icon_WorkBench_function_button_DeviceSiteInformation', 2, 'workbench_devicesiteinfo_contract', 1),
    (17, 2, 'txt_Modules_Title_Config_AlarmMask', 'icon_WorkBench_function_button_AlarmMask', 2, 'workbench_alarmmasksetting_contract', 1),
    (18, 2, 'txt_Modules_Title_Config_Initialization', 'icon_WorkBench_function_button_Initialization', 3, 'workbench_initialization_contract', 0),
    (19, 2, 'txt_Modules_Title_Config_Calibration', 'icon_WorkBench_function_button_Calibration', 2, 'workbench_calibration_contracts', 0),
    (20, 2, 'txt_Modules_Title_Config_Manufacturer', 'icon_WorkBench_function_button_Manufacturer', 3, 'workbench_manufacturer_contract', 1),
    (21, 2, 'txt_Modules_Title_Config_DeviceSelfTest', 'icon_WorkBench_function_button_DeviceSelfTest', 3, 'workbench_deviceselftest_contracts', 0);
