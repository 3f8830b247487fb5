/*
 * Data-access layer over a local SQLite database through Entity Framework, plus a fixed in-memory
 * catalog of workbench modules. Each method opens its own SqliteDBContext in a using block, does
 * one query or one batch of changes, and disposes the context before returning. No tracked entity
 * or open connection is therefore shared between calls, and callers need no particular call order.
 * Write methods call SaveChanges inside try/catch, log failures through Logger.Instance.Info and
 * report success as a bool instead of throwing. Records and their data rows, fingerprints,
 * historical samples, groups, devices and group memberships are keyed by string IDs and device
 * serial numbers (SN), and the delete methods remove dependent rows by those keys.
 */
using GalriTra.Base.Util;
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Holds no instance state: every member is static, and the only in-memory state is the
    /// AllModule list, which is built once when the class is first used and afterwards only read by
    /// GetModuleItem.
    /// </summary>
    public class DataFactory
    {
        #region 构造模块的实例
        /// <summary>
        /// Each entry holds a module's kind, localisation keys for its title and icon, the
        /// Identification level it is assigned to, the region contract string it belongs to and a
        /// CloudModule flag. GetModuleItem returns matching entries in this list's order, since
        /// Where keeps source order. An entry added here reaches GetModuleItem only;
        /// GetCloudModuleItem reads the ModuleItems table and never sees this list.
        /// </summary>
        private static List<ModuleItemModel> AllModule = new List<ModuleItemModel>()
        {
            //诊断模块
            new ModuleItemModel()
            {
                // ModuleKind is the first filter key in GetModuleItem, so an entry is returned
                // only for queries of its own kind, whatever its Identification.
                ModuleKind = ModuleKind.Diagnositic,
                TitleKey = "txt_Modules_Title_Diagnostic_DeviceInformation",
                IconKey = "icon_WorkBench_function_button_DeviceInformation",
                Identification = IdentificationEnum.Casual,
                RegionContract = "workbench_deviceinformation_contract",
                CloudModule = false
            },
            new ModuleItemModel()
            {
                ModuleKind = ModuleKind.Diagnositic,
                TitleKey = "txt_Modules_Title_Diagnostic_Waveform",
                IconKey ="icon_WorkBench_function_button_Waveform",
                Identification = IdentificationEnum.Casual,
                RegionContract = "workbench_waveform_contract",
                CloudModule = false
            },
            new ModuleItemModel()
            {
                ModuleKind = ModuleKind.Diagnositic,
                TitleKey = "txt_Modules_Title_Diagnostic_TestOutput",
                IconKey = "icon_WorkBench_function_button_TestOutput",
                Identification = IdentificationEnum.Maintenance,
                RegionContract = "workbench_testoutput_contract",
                CloudModule = false
            },
            new ModuleItemModel()
            {
                ModuleKind = ModuleKind.Diagnositic,
                TitleKey = "txt_Modules_Title_Diagnostic_Alarms",
                IconKey = "icon_WorkBench_function_button_Alarms",
                Identification = IdentificationEnum.Casual,
                RegionContract = "workbench_alarms_contract",
                CloudModule = false
            },
            new ModuleItemModel()
            {
                ModuleKind = ModuleKind.Diagnositic,
                TitleKey = "txt_Modules_Title_Diagnostic_DataRecorder",
                IconKey = "icon_WorkBench_function_button_DataRecorder",
                Identification = IdentificationEnum.Casual,
                RegionContract = "workbench_datarecorder_contract",
                CloudModule = false
            },
            new ModuleItemModel()
            {
                 ModuleKind=ModuleKind.Diagnositic,
                 TitleKey = "txt_Modules_Title_Diagnostic_LiveData",
                 IconKey = "icon_WorkBench_function_button_LiveData",
                 Identification = IdentificationEnum.Casual,
                 RegionContract = "workbench_livedata_contract",
                 CloudModule=false
            },
            new ModuleItemModel()
            {
                 ModuleKind=ModuleKind.Diagnositic,
                 TitleKey = "txt_Modules_Title_Diagnostic_Fingerprint",
                 IconKey = "icon_WorkBench_function_button_Fingerprint",
                 Identification = IdentificationEnum.Maintenance,
                 RegionContract = "workbench_fingerprint_contracts",
                 CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind=ModuleKind.Diagnositic,
                TitleKey = "txt_Modules_Title_Diagnostic_SOSCalculator",
                IconKey = "icon_WorkBench_function_button_SOSCalculator",
                Identification = IdentificationEnum.Casual,
                RegionContract = "workbench_soscalculator_contract",
                CloudModule=false
            },
            //日志系统模块
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Logbook,
                TitleKey = "txt_Modules_Title_Log_EventLog",
                IconKey = "icon_WorkBench_function_button_Events",
                Identification = IdentificationEnum.Casual,
                RegionContract = "workbench_events_contract",
                CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Logbook,
                TitleKey = "txt_Modules_Title_Log_AlarmLog",
                IconKey = "icon_WorkBench_function_button_Logs",
                Identification =IdentificationEnum.Casual,
                RegionContract = "workbench_runningstate_contract",
                CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Logbook,
                TitleKey = "txt_Modules_Title_Diagnostic_HistoricalData",
                IconKey = "icon_WorkBench_function_button_HistoricalData",
                Identification =IdentificationEnum.Casual,
                RegionContract = "workbench_historicaldata_contract",
                CloudModule=true
            },
            //通用配置模块
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_UserManagement",
                IconKey = "icon_WorkBench_function_button_UserManagement",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_usermanagement_contract",
                CloudModule=false
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_ChooseUnit",
                IconKey = "icon_WorkBench_function_button_ChooseUnit",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_chooseunit_contract",
                CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_Sensors",
                IconKey = "icon_WorkBench_function_button_Sensors",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_sensors_contract",
                CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_IOConfiguration",
                IconKey = "icon_WorkBench_function_button_IOConfiguration",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_ioconfiguration_contract",
                CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_DeviceSiteInformation",
                IconKey = "icon_WorkBench_function_button_DeviceSiteInformation",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_devicesiteinfo_contract",
                CloudModule=true
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_AlarmMask",
                IconKey = "icon_WorkBench_function_button_AlarmMask",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_alarmmasksetting_contract",
                CloudModule=true
            },
            //生产者配置模块
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_Initialization",
                IconKey = "icon_WorkBench_function_button_Initialization",
                Identification =IdentificationEnum.Manufacturer,
                RegionContract = "workbench_initialization_contract",
                CloudModule=false
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_Calibration",
                IconKey = "icon_WorkBench_function_button_Calibration",
                Identification = IdentificationEnum.Administrator,
                RegionContract = "workbench_calibration_contracts",
                CloudModule=false
            },
            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_Manufacturer",
                IconKey = "icon_WorkBench_function_button_Manufacturer",
                Identification = IdentificationEnum.Manufacturer,
                RegionContract = "workbench_manufacturer_contract",
                CloudModule=true
            },

            new ModuleItemModel()
            {
                ModuleKind =ModuleKind.Config,
                TitleKey = "txt_Modules_Title_Config_DeviceSelfTest",
                IconKey = "icon_WorkBench_function_button_DeviceSelfTest",
                Identification = IdentificationEnum.Manufacturer,
                RegionContract = "workbench_deviceselftest_contracts",
                CloudModule=false
            },
        };

        #endregion

        #region 获取模块集合
        /// <summary>
        /// 获取模块集合
        /// </summary>
        /// <returns></returns>
        ///<param name="identification"></param>
        /// <param name="moduleKind"></param>
        public static IList<ModuleItemModel> GetModuleItem(IdentificationEnum identification, ModuleKind moduleKind)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Keeps entries of the requested kind whose Identification compares less than or
                // equal to the caller's, so a level sees its own modules plus those assigned to
                // every level that orders below it. The result therefore depends on the numeric
                // order of IdentificationEnum's values, and reordering that enum changes which
                // modules each level receives.
                return AllModule.Where(item => item.ModuleKind == moduleKind && item.Identification <= identification).ToList();
            }
        }
        /// <summary>
        /// 获取云端模块集合
        /// </summary>
        /// <returns></returns>
        /// <param name="moduleKind"></param>
        public static IList<ModuleItemModel> GetCloudModuleItem( ModuleKind moduleKind)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Unlike GetModuleItem, this reads module rows from the database and applies no
                // Identification filter, so every stored cloud module of the kind is returned
                // regardless of the caller's level.
                var moduleItems = dbContext.ModuleItems.Where(item => item.ModuleKind == moduleKind&&item.CloudModule==true);
                // The query is handed to MapToList inside the using block, before the context is
                // disposed.
                return moduleItems.MapToList<ModuleItem, ModuleItemModel>();
            }
        }
        #endregion



        #region 统一版本
        /// <summary>
        /// Adds the is_cloud_show column to tb_device when the database at the given connection
        /// string lacks it, using raw SQL through SqliteDBExecuteCommand rather than a
        /// SqliteDBContext.
        /// </summary>
        public static void UnifiedVersion(string constring,bool updateData=false)
        {
            // sqlite_master keeps each table's CREATE statement text in its sql column; the LIKE
            // test counts tb_device rows whose statement mentions is_cloud_show, giving 1 when the
            // column exists and 0 when it does not.
            string sql_CloudShow = "select count(name) from sqlite_master where name = 'tb_device' and sql like '%is_cloud_show%'";
            var result_CloudShow=SqliteDBExecuteCommand.ExecuteScalar(sql_CloudShow, constring);
            // The scalar's string form is parsed as an integer, so a count of 1 sets IsCloudShow
            // to true and skips the ALTER below.
            var IsCloudShow = int.Parse(result_CloudShow?.ToString()??"") > 0;
            if (!IsCloudShow)
            {
                // SQLite appends an added column to the table's stored CREATE text, so once this
                // has run the check above finds is_cloud_show and the ALTER is not issued again;
                // DEFAULT 0 gives every existing device row the value 0.
                string sql_add_CloudShow = "alter table tb_device add COLUMN is_cloud_show integer DEFAULT 0";
                SqliteDBExecuteCommand.ExecuteScalar(sql_add_CloudShow, constring);
            }
        }
        #endregion

        #region 获取系统设置
        /// <summary>
        /// 获取系统设置
        /// </summary>
        /// <returns>系统设置Model</returns>
        public static SystemSettingModel GetSystemSetting()
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                SystemSettingItem systemSettingItem;
                try
                {
                    // Settings live in a single row; FirstOrDefault takes the first row the table
                    // yields, and SaveSystemSetting creates that row with Id 1 when none exists.
                    systemSettingItem = dbContext.SystemSettingItems.FirstOrDefault();
                }
                catch (Exception)
                {
                    // Any exception from the query is swallowed and replaced by an empty entity,
                    // so mapping still yields a settings model whose fields hold their default
                    // values.
                    systemSettingItem = new SystemSettingItem();
                }

                var systemSettingModel = systemSettingItem.MapTo<SystemSettingItem, SystemSettingModel>();
                // Language comes from the app config key "language", parsed as an integer and cast
                // to LanguageEnum, and overrides whatever the database row held. SaveSystemSetting
                // writes this key after each successful save, which keeps the config value and the
                // stored row in step.
                systemSettingModel.Language = (LanguageEnum)int.Parse(AppConfigUtil.GetValue("language"));
                // The export path is also read from the config file rather than from the database
                // row, and is then checked and possibly replaced by the branches below.
                systemSettingModel.ExportPath = AppConfigUtil.GetValue("exportPath");
                // The export folder is created only when its drive root exists. Otherwise the path
                // falls back to the program's export folder, and that folder is written back to the
                // config so later calls use it.
                if (!Directory.Exists(systemSettingModel.ExportPath)
                    && Directory.Exists(Path.GetPathRoot(systemSettingModel.ExportPath)))
                {
                    Directory.CreateDirectory(systemSettingModel.ExportPath);
                }
                else if (!Directory.Exists(systemSettingModel.ExportPath))
                {
                    var folder = AppFolderUtil.ExportFolder;
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    AppConfigUtil.UpdateAppConfig("exportPath", folder);
                    systemSettingModel.ExportPath = folder;
                }

                return systemSettingModel;
            }
        }
        #endregion

        #region 保存系统设置

        /// <summary>
        /// 保存系统设置
        /// </summary>
        public static bool SaveSystemSetting(SystemSettingModel systemSettingModel)
        {

            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // In the update branch the tracked row is changed in place, so EF's change
                // tracking writes only the columns whose values differ on SaveChanges; the mapped
                // entity serves only as the source of values.
                var systemSettingItemOld = dbContext.SystemSettingItems.FirstOrDefault();
                var systemSettingItemNew = systemSettingModel.MapTo<SystemSettingModel, SystemSettingItem>();
                if (!systemSettingItemOld.IsNull())
                {
                    // Only the fields assigned in this block are copied, so any other property of
                    // the model is not persisted by this method when a row already exists.
                    systemSettingItemOld.Language = systemSettingItemNew.Language;
                    systemSettingItemOld.DataBasePath=systemSettingItemNew.DataBasePath;
                    systemSettingItemOld.ExportPath = systemSettingItemNew.ExportPath;
                    systemSettingItemOld.CloudIP = systemSettingItemNew.CloudIP;
                    systemSettingItemOld.CloudPort = systemSettingItemNew.CloudPort;
                    systemSettingItemOld.LiveDataRefreshInterval = systemSettingItemNew.LiveDataRefreshInterval;
                    systemSettingItemOld.TbId = systemSettingItemNew.TbId;
                    systemSettingItemOld.FlowUnit = systemSettingItemNew.FlowUnit;
                    systemSettingItemOld.PressureUnit = systemSettingItemNew.PressureUnit;
                    systemSettingItemOld.VelosityUnit = systemSettingItemNew.VelosityUnit;
                    systemSettingItemOld.TemperatureUnit = systemSettingItemNew.TemperatureUnit;
                    systemSettingItemOld.EnergyUnit = systemSettingItemNew.EnergyUnit;
                    systemSettingItemOld.MassUnit = systemSettingItemNew.MassUnit;
                    systemSettingItemOld.CalorificValuesUnit = systemSettingItemNew.CalorificValuesUnit;
                    systemSettingItemOld.IsTest=systemSettingItemNew.IsTest;
                }
                else
                {
                    // When no row exists yet, the new entity is inserted with the fixed key 1, so
                    // the table ends up with one settings row that later calls update.
                    systemSettingItemNew.Id = 1;
                    dbContext.SystemSettingItems.Add(systemSettingItemNew);
                }

                try
                {
                    dbContext.SaveChanges();
                    // The config file is written only after SaveChanges succeeds, so a failed
                    // database save leaves both stores holding the old language; result becomes
                    // true only when both steps complete.
                    AppConfigUtil.UpdateAppConfig("language", ((int)systemSettingItemNew.Language).ToString());
                    result = true;
                }
                catch (Exception ex)
                {
                    // Failures are logged at Info level together with the exception and reported
                    // as false; nothing is rethrown, which is the pattern of every write method
                    // below.
                    Logger.Instance.Info($"Save System Setting failed，{ex}",ex);
                }
                return result;
            }
        }

        #endregion

        #region 保存记录

        /// <summary>
        /// 保存记录
        /// </summary>
        /// <param name="recordModel"></param>
        public static bool SaveRecord(RecordModel recordModel)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // The model is mapped to a new RecordItem and inserted; a key that already exists
                // makes SaveChanges throw, which is logged and returned as false.
                var recordItem = recordModel.MapTo<RecordModel, RecordItem>();
                dbContext.RecordItems.Add(recordItem);
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save RecordModel失败，{ex}",ex);
                }
                return result;
            }
        }

        #endregion

        #region 更新记录

        /// <summary>
        /// 更新记录
        /// </summary>
        /// <param name="recordModel"></param>
        public static bool UpdateRecord(RecordModel recordModel)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                var recordItem = recordModel.MapTo<RecordModel, RecordItem>();
                // Marking the mapped entity Modified attaches it without loading and makes EF6
                // write every mapped column from it, so properties left unset on the model
                // overwrite stored values. If no row has its key, EF6 raises an exception on save,
                // which is caught below and returned as false.
                dbContext.Entry(recordItem).State = EntityState.Modified;
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save RecordModel失败，{ex}", ex);
                }
                return result;
            }
        }

        #endregion

        #region 保存记录数据

        /// <summary>
        /// 保存记录数据
        /// </summary>
        /// <param name="recordDataItem"></param>
        public static bool SaveRecordData(RecordDataItem recordDataItem)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // The caller's own RecordDataItem instance is added without mapping, so its Id
                // (the owning record's ID) and Index, which the readers below filter on, must be
                // set before the call.
                dbContext.RecordDataItems.Add(recordDataItem);
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save RecordDataItem failed，{ex}",ex);
                }
                return result;
            }
        }

        #endregion

        #region 获取记录数据

        /// <summary>
        /// 获取记录数据
        /// </summary>
        /// <param name="id">记录Id</param>
        public static RecordDataItem GetRecordDataItem(string id, int Index)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Fetches one data row of a record by position; returns null when the record has
                // no row at that Index.
                return dbContext.RecordDataItems.Where(item=>item.Id==id && item.Index== Index).FirstOrDefault();
            }
        }

        /// <summary>
        /// 获取记录数据列表
        /// </summary>
        /// <param name="id">记录Id</param>
        public static List<RecordDataItem> GetRecordDataItems(string id,int startIndex)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Returns one page of at most 50 rows starting at startIndex: for startIndex 100
                // the filter keeps Index values 100 through 149, and the next page starts at 150.
                return dbContext.RecordDataItems.Where(item => item.Id == id && item.Index >= startIndex&& item.Index < startIndex+50).ToList();
            }
        }
        /// <summary>
        /// 获取指定范围的记录数据列表
        /// </summary>
        /// <param name="id">记录Id</param>
        public static List<RecordDataItem> GetRecordIpdateDataItems(string id, int startIndex,int currentIndex=0)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Returns rows strictly between a lower bound and startIndex, reaching back at
                // most 100 positions. With startIndex 250 and currentIndex 0 the gap 250 exceeds
                // 100, so the bound is 150 and Index 151 to 249 come back; with startIndex 80 and
                // currentIndex 20 the gap 60 does not, so the bound is 20 and Index 21 to 79 come
                // back.
                return dbContext.RecordDataItems.Where(item => item.Id == id && item.Index <startIndex && item.Index > ((startIndex - currentIndex) > 100 ? startIndex - 100 : currentIndex)).ToList();
            }
        }
        #endregion


        #region 取得记录时间跨度

        /// <summary>
        /// 取得记录时间跨度
        /// </summary>
        /// <returns>时间跨度</returns>
        public static TimeSpan GetRecordTimeSpan(string id)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                //取得首尾记录数据时间
                var firstLiveDataTime = JsonConvert.DeserializeObject<LiveDataModel>(dbContext.RecordDataItems.Where(item => item.Id == id).FirstOrDefault()?.LiveData ?? "")?.Time;
                // The begin time above comes from the first row the query yields for the record,
                // with no ordering applied, while the end time comes from the row with the highest
                // Index; both are parsed from the row's LiveData JSON, and an empty string from a
                // missing row or missing LiveData deserialises to null.
                var endLiveDataTime = JsonConvert.DeserializeObject<LiveDataModel>(dbContext.RecordDataItems.Where(item => item.Id == id).OrderByDescending(i => i.Index).FirstOrDefault()?.LiveData ?? "")?.Time;
                // A record without rows or without live data has no time on either end, so this is
                // null and the method returns a zero TimeSpan.
                var timeSpan = (endLiveDataTime - firstLiveDataTime);
                // Subtracting two nullable DateTimes gives a nullable TimeSpan that is null when
                // either side is null; otherwise the difference is returned, e.g. a begin of
                // 10:00:00 and an end of 10:05:30 yield 5 minutes 30 seconds.
                return (timeSpan.IsNull()) ? new TimeSpan() : (endLiveDataTime - firstLiveDataTime).Value;
            }
        }


        /// <summary>
        /// 取得首行记录数据时间
        /// </summary>
        /// <returns>首行记录数据时间</returns>
        public static DateTime GetRecordBeginTime(string id)
        {
            // Reads the begin time the same way GetRecordTimeSpan does: the first row the query
            // yields for the record, deserialised from its LiveData JSON.
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                //取得首条记录数据时间
                var firstLiveDataTime = JsonConvert.DeserializeObject<LiveDataModel>(dbContext.RecordDataItems.Where(item => item.Id == id).FirstOrDefault()?.LiveData ?? "")?.Time;

                // A record without rows or without live data begins at DateTime's default.
                return firstLiveDataTime.GetValueOrDefault();
            }
        }

        #endregion

        #region 删除记录

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="recordModels">记录集合</param>
        public static bool DeleteRecord(IEnumerable<RecordModel> recordModels)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                try
                {
                    foreach (var item in recordModels)
                    {
                        // For each record, its data rows are deleted before the record row itself,
                        // both by query deletes keyed on the record ID; an empty collection
                        // deletes nothing and the method still returns true.
                        dbContext.RecordDataItems.Where(i => i.Id == item.ID).DeleteFromQuery();
                        dbContext.RecordItems.Where(i => i.ID == item.ID).DeleteFromQuery();
                    }

                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete RecordModel failed，{ex}",ex);
                }

                return result;
            }
        }
        #endregion
        #region 修复记录

        /// <summary>
        /// 修复记录
        /// </summary>
        /// <param name="recordModels">记录集合</param>
        public static bool ReviseRecordAsync(IEnumerable<RecordModel> recordModels)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                try
                {
                    foreach (var item in recordModels)
                    {
                        // Each record is saved through UpdateRecord, which opens its own context,
                        // saves at once and logs its own failure; the context opened in this
                        // method tracks none of those changes.
                        UpdateRecord(item);
                    }
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete RecordModel failed，{ex}", ex);
                }

                return result;
            }
        }
        #endregion
        #region 异步删除记录

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="recordModels">记录集合</param>
        public static async Task<bool> DeleteRecordAsync(IEnumerable<RecordModel> recordModels)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                try
                {
                    foreach (var item in recordModels)
                    {
                       // Deletes are awaited one at a time, a record's data rows before its record
                       // row, so the next record is handled only after the previous one's deletes
                       // finish.
                       await dbContext.RecordDataItems.Where(i => i.Id == item.ID).DeleteFromQueryAsync();
                       await dbContext.RecordItems.Where(i => i.ID == item.ID).DeleteFromQueryAsync();
                    }

                    // SaveChanges here is the synchronous call and runs only after every awaited
                    // delete in the loop has completed.
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete RecordModel failed，{ex}",ex);
                }

                return result;
            }
        }

        #endregion
        #region 获取记录模型
        public static RecordModel GetRecordItem(string id)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // The record is looked up by ID; RecordCount is then filled by a separate query
                // counting the data rows whose Id equals the record's ID.
                var recordItem = dbContext.RecordItems.Where(r => r.ID == id).FirstOrDefault();
                var recordModel= recordItem.MapTo<RecordItem,RecordModel>();
                recordModel.RecordCount = dbContext.RecordDataItems.Where(i => i.Id == recordModel.ID).Count();
                return recordModel;
            }
        }
        #endregion

        #region 获取记录集合

        /// <summary>
        /// 获取记录集合
        /// </summary>
        /// <returns>记录集合</returns>
        public static IEnumerable<RecordModel> GetRecordItems(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Selects every record of one device by its SN; the query runs when MapToList maps
                // it, still inside the using block.
                var dbRecords = dbContext.RecordItems.Where(item => item.SN == sn);

                var recordModels = dbRecords.MapToList<RecordItem, RecordModel>();

                foreach (var item in recordModels)
                {
                    // One count query runs per record to fill RecordCount, so the number of
                    // queries grows with the number of records the device has.
                    item.RecordCount = dbContext.RecordDataItems.Where(i => i.Id == item.ID).Count();
                }

                return recordModels;
            }
        }

        #endregion

        #region 获取指纹

        /// <summary>
        /// 获取指纹集合
        /// </summary>
        /// <returns>指纹集合</returns>
        public static IEnumerable<FingerprintModel> GetFingerprintItems(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Returns every fingerprint stored for the device, whether or not it is marked as
                // applied.
                var dbFingerprint = dbContext.FingerprintItems.Where(item => item.SN == sn);
                return dbFingerprint.MapToList<FingerprintItem, FingerprintModel>();
            }
        }

        public static FingerprintModel GetFingerprintItem(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Picks the device's fingerprint marked IsApply; if several are marked, the first
                // one the query yields is used, and none marked gives a null row to map.
                var dbFingerprint = dbContext.FingerprintItems.Where(item => item.SN == sn && item.IsApply == true).FirstOrDefault();
                return dbFingerprint.MapTo<FingerprintItem, FingerprintModel>();
            }
        }

        #endregion

        #region 更新指纹信息
        /// <summary>
        /// 更新指纹信息
        /// </summary>
        /// <param name="fingerprintModel"></param>
        public static bool UpdateFingerprint(FingerprintModel fingerprintModel)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                var fingerprintItem = fingerprintModel.MapTo<FingerprintModel, FingerprintItem>();
                // Same attach-as-Modified pattern as UpdateRecord: every column is written from
                // the model, and a key with no matching row makes the save fail and return false.
                dbContext.Entry(fingerprintItem).State = EntityState.Modified;
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Update Fingerprint Failed，{ex}", ex);
                }
                return result;
            }
        }
        #endregion

        #region 保存指纹信息
        /// <summary>
        /// 保存指纹信息
        /// </summary>
        /// <param name="fingerprintModel"></param>
        public static bool SaveFingerprint(FingerprintModel fingerprintModel)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                var fingerprintItem = fingerprintModel.MapTo<FingerprintModel, FingerprintItem>();
                // Inserted as a new row; a key that already exists fails the save and returns
                // false.
                dbContext.FingerprintItems.Add(fingerprintItem);
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save Fingerprint Failed，{ex}", ex);
                }
                return result;
            }
        }
        #endregion

        #region 删除指纹

        /// <summary>
        /// 删除指纹
        /// </summary>
        /// <param name="fingerprintModels">指纹集合</param>
        public static bool DeleteFingerprint(IEnumerable<FingerprintModel> fingerprintModels)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                foreach (var item in fingerprintModels)
                {
                    // Removals for all IDs are queued first and written by the single SaveChanges
                    // below, which EF6 runs in one transaction, so a failure leaves every
                    // fingerprint in place; IDs with no row simply queue nothing.
                    dbContext.FingerprintItems.RemoveRange(dbContext.FingerprintItems.Where(i => i.ID == item.ID));
                }
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete FingerprintModel Failed，{ex}",ex);
                }

                return result;
            }
        }

        #endregion


        #region 保存历史数据

        /// <summary>
        /// 保存历史数据
        /// </summary>
        /// <param name="historicalItems"></param>
        public static bool SaveHistoricalitems(IEnumerable<HistoricalItem> historicalItems)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // The whole batch goes through one SaveChanges, which EF6 runs in a single
                // transaction, so one failing item stores none of the batch; an empty sequence
                // saves nothing and returns true.
                dbContext.HistoricalItems.AddRange(historicalItems);
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save HistoricalItem失败，{ex}",ex);
                }
                return result;
            }
        }
        #endregion


        #region 获取历史数据

        /// <summary>
        /// 获取历史数据
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<HistoricalItem> GetHistoricalitems(string sn, DateTime beginTime, DateTime endTime)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                try
                {
                    // Both time bounds are exclusive, so a sample created exactly at beginTime or
                    // endTime is left out. A failed query returns null while a query with no
                    // matches returns an empty list, and callers need to handle both results.
                    return dbContext.HistoricalItems.Where(item => item.SN == sn && item.CreateTime > beginTime && item.CreateTime < endTime).ToList();

                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Get HistoricalItem失败，{ex}",ex);
                    return null;
                }
            }
        }

        #endregion
        #region 获取分组集合
        /// <summary>
        /// 获取分组集合
        /// </summary>
        /// <returns>分组集合</returns>
        public static IEnumerable<GroupItem> GetGroupItems()
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                var dbGroupItems = dbContext.GroupItemItems;
                // Returns every group row, passed through MapToList with the same source and
                // target type.
                return dbGroupItems.MapToList<GroupItem, GroupItem>();
            }
        }
        #endregion

        #region 保存分组

        /// <summary>
        /// 保存分组
        /// </summary>
        /// <param name="groupItem"></param>
        public static bool SaveGroup(GroupItem groupItem)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;

                // The caller's GroupItem is inserted as given; titles are not checked for
                // uniqueness here, and GetGroup is the title lookup.
                dbContext.GroupItemItems.Add(groupItem);
                
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save Group failed，{ex}", ex);
                }

                return result;
            }
        }

        #endregion

        #region 修改分组

        /// <summary>
        /// 更新分组
        /// </summary>
        /// <param name="groupItem"></param>
        public static bool UpdateGroup(GroupItem groupItem)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // Only Title is changed on the tracked row; if no group has this ID nothing is
                // modified, and the empty SaveChanges still returns true.
                var groupItemOld = dbContext.GroupItemItems.Where(d => d.ID == groupItem.ID).FirstOrDefault();
                if (!groupItemOld.IsNull())
                {
                    groupItemOld.Title = groupItem.Title;
                    
                }
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save Device failed，{ex}", ex);
                }
                return result;
            }
        }
        #endregion
        #region 查看分组名是否已经存在
        /// <summary>
        /// 查看分组名是否已经存在
        /// </summary>
        /// <param name="title"></param>
        public static bool GetGroup(string title)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;

                // A title that exactly matches an existing group row counts as taken.
                var groupItem = dbContext.GroupItemItems.Where(d => d.Title == title).FirstOrDefault();

                if (!groupItem.IsNull())
                {
                    result = true;
                }
                else
                {
                    // The four built-in titles, English and Chinese names of the default groups,
                    // are reported as taken even though no row holds them. The comparison is exact
                    // and case-sensitive, so "all devices" in lower case does not match this
                    // check.
                    if (title == "All Devices" || title == "所有设备" || title == "Recently Opened" || title == "最近打开")      //云端默认分组
                    {
                        result = true;
                    }
                }
                return result;
            }
        }
        #endregion




        #region 删除分组
        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="id"></param>
        public static bool DeleteGroup(string id)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // Only the group row is removed; GroupDeviceItems rows that list devices under
                // this ID are left as they are.
                dbContext.GroupItemItems.RemoveRange(dbContext.GroupItemItems.Where(i => i.ID == id));
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete Group failed，{ex}", ex);
                }

                return result;
            }
        }
        #endregion



        #region 获取设备集合
        /// <summary>
        /// 获取设备集合
        /// </summary>
        /// <param name="groupEnum">组枚举</param>
        /// <param name="groupID">分组ID</param>
        /// <returns>设备集合</returns>
        public static IEnumerable<DeviceItem> GetDeviceItems(GroupEnum groupEnum =GroupEnum.Normal, string groupID = "")
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                IEnumerable<DeviceItem> dbDevice = null;
                // Normal and Recently both return devices whose GroupID equals groupID, while All
                // ignores groupID and returns every device. With the default groupID "" the
                // filtering branches select devices whose GroupID is the empty string.
                if (groupEnum == GroupEnum.Normal)
                {
                     dbDevice = dbContext.DeviceItemItems.Where(item => item.GroupID==groupID );
                }
               else if (groupEnum == GroupEnum.All)
                {
                     dbDevice = dbContext.DeviceItemItems;
                }
                else  if (groupEnum == GroupEnum.Recently)
                {
                     dbDevice = dbContext.DeviceItemItems.Where(item => item.GroupID == groupID);
                }
                return dbDevice.MapToList<DeviceItem, DeviceItem>();
            }
        }
        #endregion

        #region 获取设备信息
        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="sn">SN</param>
        /// <returns>设备信息</returns>
        public static DeviceItem GetDeviceItem(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Returns the first device with this SN, or null when none exists.
                return dbContext.DeviceItemItems.Where(item => item.SN == sn).FirstOrDefault();
            }
        }
        #endregion

        #region 保存设备

        /// <summary>
        /// 保存设备
        /// </summary>
        /// <param name="deviceItem"></param>
        public static bool SaveDevice(DeviceItem deviceItem, string GroupID)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;

                // Insert or update is chosen by whether any device row already has this SN: none
                // means the entity is Added, otherwise the caller's entity is attached as Modified
                // and all its columns overwrite the stored row.
                if (dbContext.DeviceItemItems.Where(i => i.SN == deviceItem.SN).Count() == 0)
                {
                    dbContext.Entry(deviceItem).State = EntityState.Added;
                    
                }
                else
                {
                    dbContext.Entry(deviceItem).State = EntityState.Modified;
                    
                }
                // Independently of the device branch, a membership row pairing GroupID with the SN
                // is added only when that exact pair is missing, so saving the same device into
                // the same group twice leaves one membership.
                if (dbContext.GroupDeviceItems.Where(i => (i.SN == deviceItem.SN) && (i.Id == GroupID)).Count() == 0)
                {
                    dbContext.Entry(new GroupDeviceItem() { Id = GroupID, SN = deviceItem.SN }).State = EntityState.Added;
                }
                
                try
                {
                    // Device and membership changes are written by one SaveChanges, which EF6 runs
                    // in a single transaction, so both are stored or neither is.
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save Device failed，{ex}",ex);
                }
                return result;
            }
        }

        #endregion

        #region 修改设备

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="deviceItem"></param>
        public static bool UpdateDevice(DeviceItem deviceItem)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                // If no device has this SN nothing is changed, and the save below still reports
                // true.
                var deviceItemOld = dbContext.DeviceItemItems.Where(d => d.SN == deviceItem.SN).FirstOrDefault();
                if (!deviceItemOld.IsNull())
                {
                    // Fields are copied onto the tracked row, so only the columns assigned here
                    // can change; SN is the lookup key and is never altered by this method.
                    deviceItemOld.GroupID = deviceItem.GroupID;
                    deviceItemOld.Name = deviceItem.Name;
                    deviceItemOld.IP = deviceItem.IP;
                    deviceItemOld.Port = deviceItem.Port;
                    deviceItemOld.OpenTime = deviceItem.OpenTime;
                    deviceItemOld.User = deviceItem.User;
                    deviceItemOld.Interval = deviceItem.Interval;
                    deviceItemOld.IsCloudShow = deviceItem.IsCloudShow;
                    // A null or empty CloudPassword keeps the stored password, so callers can
                    // update the other fields without resending it.
                    if (!deviceItem.CloudPassword.IsNullOrEmpty())
                    {
                        deviceItemOld.CloudPassword = deviceItem.CloudPassword;
                    }
                }
                try
                {
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Save Device failed，{ex}",ex);
                }
                return result;
            }
        }
        #endregion

        #region 删除设备

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="sn">SN</param>
        public static bool DeleteDevice(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                try
                {
                    // Each of the device's records has its data rows and its record row queued for
                    // removal; the device row and its fingerprints follow, and the single
                    // SaveChanges writes all of it in one EF6 transaction.
                    foreach (var item in dbContext.RecordItems.Where(i => i.SN == sn))
                    {
                        dbContext.RecordDataItems.RemoveRange(dbContext.RecordDataItems.Where(i => i.Id == item.ID));
                        dbContext.RecordItems.RemoveRange(dbContext.RecordItems.Where(i => i.ID == item.ID));
                    }

                    // GroupDeviceItems rows for this SN are not removed here; among these methods
                    // only DeleteGroupDevice removes memberships.
                    dbContext.DeviceItemItems.RemoveRange(dbContext.DeviceItemItems.Where(i => i.SN == sn));
                    dbContext.FingerprintItems.RemoveRange(dbContext.FingerprintItems.Where(i => i.SN == sn));

                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete Device failed，{ex}",ex);
                }

                return result;
            }
        }

        /// <summary>
        /// Removes a device's group membership, either from all of its groups or from one group,
        /// and leaves the device row and its records in place.
        /// </summary>
        public static bool DeleteGroupDevice(string id,string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;
                try
                {
                    // For the fixed group ID compared here, every membership row of the SN is
                    // removed, whatever group each belongs to; any other ID removes only the
                    // single (id, sn) pair.
                    if (id== "0164E3B593D7491CB10579298042AB6C" || id == "0164E3B593D7491CB10579298042AB6C")        //所有设备  最近打开
                    {
                        dbContext.GroupDeviceItems.RemoveRange(dbContext.GroupDeviceItems.Where(i => i.SN == sn));
                    }
                    else
                    {
                        // A stub GroupDeviceItem holding only Id and SN is attached as Deleted, so
                        // EF issues the delete without loading the row first; when no stored row
                        // matches, EF6 throws on save, which is logged and returned as false.
                        dbContext.Entry(new GroupDeviceItem() { Id = id, SN = sn }).State = EntityState.Deleted;
                    }
                    
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete Device failed，{ex}",ex);
                }

                return result;
            }
        }
        public static int GetGroupDeviceCount(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                try
                {
                    // Counts how many membership rows still list the SN; 0 means the device
                    // belongs to no group.
                    return dbContext.GroupDeviceItems.Where(i => i.SN == sn).Count();
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete Device failed，{ex}",ex);

                    // -1 marks a failed query, so callers can tell it apart from a real count of
                    // zero.
                    return -1;
                }
                
            }
        }


        #endregion

        #region 异步删除设备

        /// <summary>
        /// 异步删除设备
        /// </summary>
        /// <param name="sn">SN</param>
        public static async Task<bool> DeleteDeviceAsync(string sn)
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                bool result = false;

                try
                {
                    foreach (var item in dbContext.RecordItems.Where(i => i.SN == sn))
                    {
                        // Same deletion order as DeleteDevice, but each record's rows are removed
                        // by awaited query deletes instead of being queued; the device row and
                        // fingerprints are still queued and written by the SaveChanges at the end.
                        await dbContext.RecordDataItems.Where(i => i.Id == item.ID).DeleteFromQueryAsync();
                        await dbContext.RecordItems.Where(i => i.ID == item.ID).DeleteFromQueryAsync();
                    }

                    dbContext.DeviceItemItems.RemoveRange(dbContext.DeviceItemItems.Where(i => i.SN == sn));
                    dbContext.FingerprintItems.RemoveRange(dbContext.FingerprintItems.Where(i => i.SN == sn));
                    dbContext.SaveChanges();
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Info($"Delete Device failed，{ex}",ex);
                }

                return result;
            }
        }

        #endregion

        #region 获取设备SN

        /// <summary>
        /// 获取设备SN
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetGroupDeviceSN(string groupID = "")
        {
            using (SqliteDBContext dbContext = new SqliteDBContext())
            {
                // Returns the serial numbers from every membership row of the group; the default
                // "" matches rows whose group Id is the empty string.
                return dbContext.GroupDeviceItems.Where(item => item.Id == groupID).Select(i => i.SN).ToList();
            }
        }
        #endregion

        #region 获取路径集合
        public static IEnumerable<PathModel> GetPathModels(DeviceModelEnum deviceModel)
        {
            // Builds its own SQLite connection and hands it to the context, so device
            // configuration paths are always read from this one database file, independent of the
            // connection the parameterless SqliteDBContext uses.
            DbConnection dbConnection = SQLiteProviderFactory.Instance.CreateConnection();
            // The file is DB.db in the DB subfolder of AppFolderUtil.AppFolder; the relative part
            // is written with a backslash, the Windows path separator.
            dbConnection.ConnectionString = "Data Source="+   Path.Combine(AppFolderUtil.AppFolder, @"DB\"+ "DB.db");
            using (SqliteDBContext dbContext = new SqliteDBContext(dbConnection))
            {
                // Returns every configuration path stored for the given device model, mapped to
                // PathModel while the context is still open.
                var dbPaths = dbContext.DeviceConfigurationItems.Where(item=>item.DeviceModel==deviceModel);
                return dbPaths.MapToList<DeviceConfigurationItem, PathModel>();
            }
        }
        #endregion
    }
}
