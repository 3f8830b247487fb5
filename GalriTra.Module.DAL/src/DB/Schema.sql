-- Tables of the program database and of the migration files (.slr, .slf, .sld), one for each
-- entity in DAO: table and column names from their [Table] and [Column] attributes, keys from [Key].
CREATE TABLE IF NOT EXISTS tb_system_settings (
    id INTEGER PRIMARY KEY,
    language INT NOT NULL DEFAULT 0,
    database_path TEXT,
    export_path TEXT,
    cloud_ip TEXT,
    cloud_port INT NOT NULL DEFAULT 0,
    tbId TEXT,
    is_test BIT NOT NULL DEFAULT 0,
    livedata_refresh_interval INT NOT NULL DEFAULT 1,
    temperature_unit INT NOT NULL DEFAULT 0,
    flow_unit INT NOT NULL DEFAULT 0,
    velosity_unit INT NOT NULL DEFAULT 0,
    pressure_unit INT NOT NULL DEFAULT 0,
    energy_unit INT NOT NULL DEFAULT 0,
    mass_unit INT NOT NULL DEFAULT 0,
    calorific_values_unit INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tb_generic_settings (
    id INTEGER PRIMARY KEY,
    func_name TEXT,
    func_commnet TEXT,
    func_option INT NOT NULL DEFAULT 0,
    str_value TEXT,
    default_value TEXT
);

CREATE TABLE IF NOT EXISTS tb_shortcut (
    id INTEGER PRIMARY KEY,
    func_option INT NOT NULL DEFAULT 0,
    func_name TEXT,
    ctrl_keys INT NOT NULL DEFAULT 0,
    "key" INT NOT NULL DEFAULT 0,
    default_ctrl_keys INT NOT NULL DEFAULT 0,
    default_key INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tb_apps (
    id INTEGER PRIMARY KEY,
    file_path TEXT,
    pos_index INT NOT NULL DEFAULT 0,
    is_enabled BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tb_modules (
    id INTEGER PRIMARY KEY,
    module_kind INT NOT NULL DEFAULT 0,
    titlekey TEXT,
    iconkey TEXT,
    identification INT NOT NULL DEFAULT 0,
    region TEXT,
    cloud_module BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tb_group (
    id TEXT PRIMARY KEY NOT NULL,
    name TEXT
);

CREATE TABLE IF NOT EXISTS tb_device (
    sn TEXT PRIMARY KEY NOT NULL,
    group_id TEXT,
    name TEXT,
    model TEXT,
    ip TEXT,
    port INT NOT NULL DEFAULT 0,
    "user" TEXT,
    open_time DATETIME NOT NULL,
    "interval" INT NOT NULL DEFAULT 0,
    cloud_password TEXT,
    is_cloud_show BIT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS tb_group_device (
    id TEXT NOT NULL,
    sn TEXT NOT NULL,
    PRIMARY KEY (id, sn)
);

CREATE TABLE IF NOT EXISTS tb_device_configuration (
    device_model INT NOT NULL,
    path INT NOT NULL,
    path_chord REAL NOT NULL DEFAULT 0,
    angle REAL NOT NULL DEFAULT 0,
    lff REAL NOT NULL DEFAULT 0,
    path_weight REAL NOT NULL DEFAULT 0,
    vnorm0 REAL NOT NULL DEFAULT 0,
    PRIMARY KEY (device_model, path)
);

CREATE TABLE IF NOT EXISTS tb_fingerprint (
    id TEXT PRIMARY KEY NOT NULL,
    sn TEXT,
    flow_min REAL NOT NULL DEFAULT 0,
    flow_max REAL NOT NULL DEFAULT 0,
    pressure_min REAL NOT NULL DEFAULT 0,
    pressure_max REAL NOT NULL DEFAULT 0,
    temp_min REAL NOT NULL DEFAULT 0,
    temp_max REAL NOT NULL DEFAULT 0,
    data_points REAL NOT NULL DEFAULT 0,
    isapply BIT NOT NULL DEFAULT 0,
    livedata TEXT,
    comment TEXT
);

CREATE TABLE IF NOT EXISTS tb_historical_data (
    sn TEXT NOT NULL,
    "index" INTEGER NOT NULL,
    data TEXT,
    create_time DATETIME NOT NULL,
    PRIMARY KEY (sn, "index")
);

CREATE TABLE IF NOT EXISTS tb_record (
    id TEXT PRIMARY KEY NOT NULL,
    sn TEXT,
    name TEXT,
    comments TEXT,
    record_count INT NOT NULL DEFAULT 0,
    check_livedata BIT NOT NULL DEFAULT 0,
    check_waveform BIT NOT NULL DEFAULT 0,
    waveform_path INT NOT NULL DEFAULT 0,
    is_all_path BIT NOT NULL DEFAULT 0,
    time DATETIME NOT NULL,
    "interval" INT NOT NULL DEFAULT 0,
    device_info TEXT,
    device_config TEXT
);

CREATE TABLE IF NOT EXISTS tb_record_data (
    id TEXT NOT NULL,
    "index" INT NOT NULL,
    livedata TEXT,
    waveformdata TEXT,
    alarmdata TEXT,
    PRIMARY KEY (id, "index")
);
